/*
 * Reacts to three named triggers. IsDogTrigger_1 saves the event animation and path speed, then
 * applies nowAnim and huaSpeed. IsDogTrigger_2 restores the saved pair. DogPath_Trigger moves the
 * model onto that trigger's PathCtrl path.
 */
using UnityEngine;

public class TriggerChange : MonoBehaviour {

	public string nowAnim;
	public float huaSpeed;
	public MagicModelSystem m_MagicModelSystem;

	private string lastEventName;
	private float lastSpeed;

	void OnTriggerEnter(Collider triggerObj)
	{
		if (triggerObj.name == "IsDogTrigger_1") 
		{
			lastEventName = m_MagicModelSystem.AnimationSystem.EventAniName;
			lastSpeed = m_MagicModelSystem.PathSystem.Path.pathSpeed;
			m_MagicModelSystem.AnimationSystem.EventAniName = nowAnim;
			m_MagicModelSystem.PathSystem.Path.pathSpeed = huaSpeed;
			transform.GetComponent<Animation> ().CrossFade (nowAnim);
		}
		else if (triggerObj.name == "IsDogTrigger_2")
		{
			// Restores whatever the first trigger saved, so the first trigger must have been
			// entered earlier.
			m_MagicModelSystem.AnimationSystem.EventAniName = lastEventName;
			m_MagicModelSystem.PathSystem.Path.pathSpeed = lastSpeed;
			transform.GetComponent<Animation> ().CrossFade (lastEventName);
		}
		else if (triggerObj.name == "DogPath_Trigger")
		{
			// The old path is captured before the swap so it can be stopped after the new one
			// starts.
			CameraPathBezierAnimator oldPath = m_MagicModelSystem.PathSystem.Path;
			PathCtrl pathCtrl = triggerObj.transform.GetComponent <PathCtrl> ();
			m_MagicModelSystem.PathSystem.Path = pathCtrl.nowPath;
			if (pathCtrl.isNeedPlay) 
			{
				pathCtrl.nowPath.Play ();
			}
			oldPath.Stop ();
		}
	}
}
