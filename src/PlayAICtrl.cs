/*
 * Plays a random entry from animDatas along with its optional audio and camera path. Each entry
 * schedules the next random one with Invoke after animTime multiplied by a random factor.
 */
using UnityEngine;

public class PlayAICtrl : MonoBehaviour {

	[System.Serializable]
	public class PlayAnimaData
	{
		public string animStr;
		public AudioClip playAudio;
		public float animTime;
		public CameraPathBezierAnimator animPath;
		public int minRadom = 1;
		public int maxRadom = 2;
	}

	public Animation m_Anim;
	public AudioSource m_playAudio;

	public PlayAnimaData[] animDatas;

	private PlayAnimaData animData;

	// Use this for initialization
	void Start () 
	{
		if (animDatas != null && animDatas.Length > 0) 
		{
			PlayNextAnim ();		
		}
	}

	private void PlayNextAnim()
	{
		StopLastEntry ();
		int datasR = Random.Range (0, animDatas.Length);
		animData = animDatas [datasR];
		// Integer Random.Range excludes the maximum, so the defaults 1 and 2 always give 1. With
		// minRadom 1, maxRadom 4 and animTime 2, the wait is 2, 4 or 6 seconds.
		int animR = Random.Range (animData.minRadom, animData.maxRadom);
		m_Anim.PlayQueued (animData.animStr, QueueMode.PlayNow);
		if (animData.playAudio != null)
		{
			m_playAudio.clip = animData.playAudio;
			m_playAudio.Play ();
		}
		if (animData.animPath != null) 
		{
			animData.animPath.Play ();
		}
		Invoke ("PlayNextAnim", animData.animTime * animR);
	}

	private void StopLastEntry()
	{
		// Pauses the previous entry's path so it does not keep moving alongside the new one.
		if (animData != null && animData.animPath != null && animData.animPath.isPlaying) 
		{
			animData.animPath.Pause ();
		}
		if (m_playAudio != null) 
		{
			m_playAudio.Stop ();
		}
		animData = null;
	}
}
