using UnityEngine;

/// <summary>
/// Plays clips through one AudioSource placed under a base transform.
/// </summary>
public class AudioPlayer
{
	protected Transform transform { get; private set; }

	protected AudioSource source { get; private set; }

	public AudioPlayer(Transform t, AudioSource source)
	{
		this.transform = t;
		this.source = source;
		source.transform.parent = t;
	}

	public bool isPlaying()
	{
		return source.isPlaying;
	}

	/// <summary>
	/// Returns the id of the source that plays the clip.
	/// </summary>
	public int Play(AudioClip clip, float volume, bool isLoop)
	{
		source.clip = clip;
		source.volume = volume;
		source.loop = isLoop;
		source.Play();
		return source.GetInstanceID();
	}

	public void Stop()
	{
		source.Stop();
	}
}
