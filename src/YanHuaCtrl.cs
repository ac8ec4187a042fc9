/*
 * Keeps alternating between a play phase and a pause phase. The particle system and audio play for
 * playTime seconds, then both stop for a random pause between minPauseTime and MaxPauseTime. Start
 * begins with a pause.
 */
using UnityEngine;

public class YanHuaCtrl : MonoBehaviour {

	public ParticleSystem m_YanHuaSys;
	public AudioSource m_YanHuaAudio;
	public float playTime;
	public float minPauseTime;
	public float MaxPauseTime;

	void Start()
	{
		PauseYanHua ();
	}

	private void PlayYanHua()
	{
		m_YanHuaSys.Play ();
		m_YanHuaAudio.Play ();
		Invoke ("PauseYanHua", playTime);
	}

	private void PauseYanHua()
	{
		float pauseTime = Random.Range(minPauseTime,MaxPauseTime);
		m_YanHuaSys.Stop ();
		m_YanHuaAudio.Stop ();
		Invoke ("PlayYanHua", pauseTime);
	}
}
