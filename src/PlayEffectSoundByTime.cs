/*
 * Plays soundName at full volume through the SoundControl on the object named Sound, startTime
 * seconds after Start. Disabling the object before then cancels it.
 */
using UnityEngine;

public class PlayEffectSoundByTime : MonoBehaviour {

	private GameObject sound;
	private SoundControl m_soundcontrol;
	public float startTime;
	public string soundName;
	
	// Use this for initialization
	void Start () {
		sound = GameObject.Find ("Sound");
		m_soundcontrol = sound.GetComponent<SoundControl>();
		Invoke ("PlaySound",startTime);
	}


	void OnDisable()
	{
		CancelInvoke("PlaySound");
	}

	void PlaySound()
	{
		m_soundcontrol.setSoundVolumeByName (soundName,1.0f);
		m_soundcontrol.soundPlayByName (soundName);
	}
}
