// Stand-in for the Unity engine (audio): AudioClip, AudioSource and AudioListener keep what is set on them and play nothing; a clip counts as playing for its length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		private float m_playStart = float.NegativeInfinity;
		private float m_pausedAt = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;

		public bool isPlaying
		{
			get
			{
				if (clip == null || m_pausedAt >= 0f || float.IsNegativeInfinity(m_playStart)) return false;
				return loop || (Time.time - m_playStart) * System.Math.Abs(pitch) < clip.length;
			}
		}

		public void Play() { m_playStart = Time.time; m_pausedAt = -1f; }
		public void Stop() { m_playStart = float.NegativeInfinity; m_pausedAt = -1f; }

		public void Pause()
		{
			if (isPlaying) m_pausedAt = Time.time - m_playStart;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
