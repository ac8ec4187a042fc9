/*
 * Plays animationName on this object's Animation playTime seconds after Start, unless it is
 * already playing. Disabling the object first cancels the wait, and re-enabling does not restart
 * it.
 */
using UnityEngine;
using System.Collections;

public class PlaySelfAnimationByTime : MonoBehaviour {

	public float playTime;
	public string animationName;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine("PlayAnimation");
		
	}
	
	void OnDisable()
	{
		StopCoroutine("PlayAnimation");
		
	}
	
	IEnumerator PlayAnimation()
	{
		
		yield return new WaitForSeconds (playTime);
		Animation m_animation = transform.GetComponent<Animation>();
		if (!m_animation.IsPlaying (animationName)) 
		{
			m_animation.Play(animationName);
		}
		
	}
}
