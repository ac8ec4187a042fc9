/*
 * Plays or stops soundName through the SoundControl that Start finds on the Sound object. The
 * private methods are reached by name, as from animation events, and work only after Start.
 */
using UnityEngine;

public class PlayEffectSoundInAnimation : MonoBehaviour {

	private GameObject sound;
	private SoundControl m_soundcontrol;
	public string soundName;

	// Use this for initialization
	void Start () 
	{
		sound = GameObject.Find ("Sound");
		m_soundcontrol = sound.GetComponent<SoundControl>();
	}
	
	void PlaySound()
	{
		m_soundcontrol.setSoundVolumeByName (soundName,1.0f);
		m_soundcontrol.soundPlayByName (soundName);
	}

	void StopSound()
	{
		m_soundcontrol.soundStopByName (soundName);
	}
}
