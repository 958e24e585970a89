// Stands in for the Unity engine: AudioClip and AudioSource. Nothing sounds; a source keeps its settings and knows
// whether it is playing (a looping clip until Stop, any other clip for its length in game time).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip()
		{
		}

		public float length { get; internal set; }
	}

	public sealed class AudioSource : Behaviour
	{
		float m_Volume = 1f;
		bool m_Playing;
		float m_Played;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_Played = 0f;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		internal void Advance(float delta)
		{
			if (!m_Playing || loop)
				return;
			m_Played += delta;
			if (clip == null || m_Played >= clip.length)
				m_Playing = false;
		}
	}
}
