using UnityEngine;

/// <summary>
/// The global sound service. Sounds are on; a source is played only while they are.
/// </summary>
public class SoundsManager
{
	protected static SoundsManager instance = null;

	protected bool soundsActive = true;

	/// <summary>
	/// The music now playing.
	/// </summary>
	public AudioClip musicClip;

	public static SoundsManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SoundsManager();
			}
			return instance;
		}
	}

	public bool SoundsActive
	{
		get { return soundsActive; }
	}

	public void PlaySource(AudioSource source)
	{
		if (soundsActive)
		{
			source.Play();
		}
	}

	/// <summary>
	/// Music plays whatever the sound switch says; the game mutes it by its own volume.
	/// </summary>
	public void PlayMusicSource(AudioSource source)
	{
		source.Play();
	}
}
