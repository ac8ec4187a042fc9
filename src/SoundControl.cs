using UnityEngine;

/// <summary>
/// On the "Sound" object: each sound is the AudioSource on the child named after it.
/// </summary>
public class SoundControl : MonoBehaviour {

	AudioSource GetSound(string soundName)
	{
		return transform.FindChild (soundName).GetComponent<AudioSource> ();
	}

	public void setSoundVolumeByName(string soundName, float volume)
	{
		GetSound (soundName).volume = volume;
	}

	public void soundPlayByName(string soundName)
	{
		GetSound (soundName).Play ();
	}

	public void soundStopByName(string soundName)
	{
		GetSound (soundName).Stop ();
	}
}
