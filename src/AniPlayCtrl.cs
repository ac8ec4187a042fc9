/*
 * Steps through the inspector-set entries, one per SetPlayAnimation call, and pushes each entry's
 * animation name, play time, radius and rotation onto the MagicModelSystem's animation and
 * rotate-around subsystems. Start fills any unset references from the parent object, so it must
 * run before the first SetPlayAnimation call. Audio clips and trigger indexes are applied only
 * when the entry has them.
 */
using UnityEngine;

public class AniPlayCtrl : MonoBehaviour {

	[System.Serializable]
	public class PlayAnimData
	{
		public string m_Anim;
		public AudioClip m_ActionClip;
		public AudioClip m_TeachClip;
		public float m_PlayTime;
		public float m_Radius;
		public float m_RotateCirle;
		public int[] showIndexs;
	}

	public PlayAnimData[] m_PlayAnimDatas;
	private int animationCount;
	private int currentCount;

	public MagicModelSystem m_MagicModelSystem;
	public AudioSource m_EventAudio;
	public AudioSource m_TeachAudio;

	// Use this for initialization
	void Start () 
	{
		if (m_PlayAnimDatas != null) 
		{
			animationCount = m_PlayAnimDatas.Length;
		}
		// Starts at -1 so that the first SetPlayAnimation call lands on index 0.
		currentCount = -1;
		if (m_MagicModelSystem == null) 
		{
			m_MagicModelSystem = transform.parent.GetComponent<MagicModelSystem> ();
		}
		if (m_EventAudio == null) 
		{
			m_EventAudio = transform.parent.FindChild("EventAudio").GetComponent<AudioSource>();
		}
		if (m_TeachAudio == null) 
		{
			m_TeachAudio = transform.parent.FindChild("TeachAudio").GetComponent<AudioSource>();
		}
	}

	public void SetPlayAnimation()
	{
		currentCount ++;
		// Wraps back to the start: with 3 entries, successive calls select 0, 1, 2, then 0 again.
		if (currentCount > animationCount - 1)
		{
			currentCount = 0;
		}
		PlayAnimData data = m_PlayAnimDatas [currentCount];
		m_MagicModelSystem.AnimationSystem.EventAniName = data.m_Anim;
		m_MagicModelSystem.RotateAroundSystem.RotateAroundTime  = data.m_PlayTime;
		m_MagicModelSystem.RotateAroundSystem.Radius  = data.m_Radius;
		m_MagicModelSystem.RotateAroundSystem.RotateAroundCirle  = data.m_RotateCirle;
		if (data.m_ActionClip != null)
		{
			m_EventAudio.clip = data.m_ActionClip;
		}
		if (data.m_TeachClip != null) 
		{
			m_TeachAudio.clip = data.m_TeachClip;
		}
		if (data.showIndexs != null) 
		{
			EventClear ();
			for (int i = 0; i < data.showIndexs.Length; i++) 
			{
				m_MagicModelSystem.TimeDelayEventSystem [data.showIndexs [i]].IsTriggerOnCollider = true;
			}
		}
	}

	private void EventClear()
	{
		if (m_MagicModelSystem.TimeDelayEventSystem != null) 
		{
			for (int i = 0, count = m_MagicModelSystem.TimeDelayEventSystem.Length; i < count;  i++)
			{
				m_MagicModelSystem.TimeDelayEventSystem [i].IsTriggerOnCollider = false;
			}
		}
	}
}
