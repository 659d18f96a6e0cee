using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President;

// Player for playing down audio(BGM).
public class BGMPlayer : AudioPlayer
{
    public static Logger logger = new Logger("BGMPlayer");
    // Directory path for BGM.
    private static readonly string directory = "Sound/BGM";
    // Audio path which is currently playing.
    public string playingAudioPath { get; private set; }
    // BGMHolder.
    private AssetHolder bgmHolder = null;
    public bool isLoading { get; private set; }
    private bool stopRequest { get; set; }

    // If true, current process is streaming.
    private bool isStreaming() {
        // A held asset means a loaded bundle that must be released with "default" before it is
        // dropped.
        return bgmHolder != null;
    }

    #region Public
    // Constructor.
    // t: Transform.
    // source: Audiosource attached to t.
    public BGMPlayer (Transform t, AudioSource source) : base(t, source) {
    }

    // Current path is playing?
    public bool isPlaying (string path) {
        return isPlaying() == true && playingAudioPath == path;
    }

    // Current path is pausing?
    public bool isPausing() {
        // Stop clears the path, so a stopped player is not pausing. While a load is still in
        // progress the path is already set, so this also returns true.
        return source.isPlaying == false && !string.IsNullOrEmpty(playingAudioPath);
    }

    public void Preapre(string path, System.Action<AssetHolder> onComplete = null) {
        isLoading = true;
        // The path is recorded before loading finishes.
        playingAudioPath = path;

        var location = AssetLocation.BGMBundle(directory, path, LoadingPriority.IMMEDIATE);
        // The holder and onComplete run before isLoading is cleared. Fade waits on that flag.
        SingletonBehaviour<AssetLoader>.Instance.LoadAsset(location, holder => {
            if (bgmHolder != null) {
                bgmHolder.Release("default");
            }
            bgmHolder = holder;
            if (onComplete != null) {
                onComplete(holder);
            }
            isLoading = false;
        }, "default", 0);
    }

    // Play the prepared BGM at once.
    // volume: Volume to play at.
    // isLoop: If true, BGM loops.
    public int Play(float volume, bool isLoop = true) {
        if(bgmHolder == null) {
            // Returns 0 when nothing has been prepared.
            return 0;
        }
        
        return Play(bgmHolder.asset as AudioClip, volume, isLoop);
    }

    // Prepare path and play it once loaded.
    public int Play(string path, float volume) {
        // Clears any earlier Stop so it cannot cancel this new request.
        stopRequest = false;
        Preapre(path, holder => {
            if(bgmHolder == null) {
                return;
            }
            // Stop was called while the asset was loading, so the late asset is released instead
            // of played.
            if (stopRequest == true) {
                bgmHolder.Release("default");
                bgmHolder = null;
                return;
            } 
            Play(volume);
        });
        // Returns as soon as loading starts, before the clip plays.
        return source.GetInstanceID();
    }

    // Set the volume of what plays now.
    public void SetVolume(float volume) {
        source.volume = volume;
    }

    // Stop BGM at once.
    public void Stop () {
        isLoading = false;
        // The load callback in Play(string, float) checks this flag.
        stopRequest = true;
        source.Stop();
        source.clip = null;
        source.volume = 0f;
        playingAudioPath = string.Empty;
        if(isStreaming()) {
            bgmHolder.Release("default");
            bgmHolder = null;
        }
    }
    #endregion

    #region Tween
    // For tween functions.
    private IEnumerator m_coroutine;

    // Pause BGM with fade out.
    ///time: Duration at which BGM's volume reach 0 from current.
    public void Pause(float fadeTime) {
        // Only one fade runs at a time. A new one cancels the old so they do not both drive the
        // volume.
        if (m_coroutine != null) {
            SoundManager.Instance.StopCoroutine(m_coroutine);
        }
        m_coroutine = Fade(source.volume, 0, fadeTime, () => {
            source.Pause();
        });
        SoundManager.Instance.StartCoroutine(m_coroutine);
    }

    // Resume BGM with fade in.
    // time: Duration at which BGM's volume reach volume.
    // volume: Real value that BGM's volume will reach.Ratio to option value.
    public void Resume(float fadeTime, float volume) {
        if (m_coroutine != null) {
            SoundManager.Instance.StopCoroutine(m_coroutine);
        }
        // Playback starts before the fade, which ramps up from 0.
        source.Play();
        m_coroutine = Fade(0, volume, fadeTime);
        SoundManager.Instance.StartCoroutine(m_coroutine);
    }

    // Stop BGM with fade out.
    // time: Duration at which BGM's volume reach 0 from current.
    public void FadeOut (float fadeTime) {
        if (m_coroutine != null) {
            SoundManager.Instance.StopCoroutine(m_coroutine);
        }
        m_coroutine = Fade(source.volume, 0, fadeTime, () => {
            source.Stop();
        });
        SoundManager.Instance.StartCoroutine(m_coroutine);
    }

    // Play BGM with fade in.
    // time: Duration at which BGM's volume reach volume.
    // volume: Real value that BGM's volume will reach.Ratio to option value.
    public void FadeIn (float fadeTime, float volume) {
        if (m_coroutine != null) {
            SoundManager.Instance.StopCoroutine(m_coroutine);
        }
        // This only changes volume. The clip must already be playing.
        m_coroutine = Fade(0, volume, fadeTime);
        SoundManager.Instance.StartCoroutine(m_coroutine);
    }

    // Transition player's volume from fromVolume to toVolume in duration:time.
    private IEnumerator Fade(float fromVolume, float toVolume, float time, System.Action onComplete = null) {
        float currentTime = 0f;
        float ratio = 0f;

        // Fades wait until a pending load finishes.
        while(isLoading) {
            yield return null;
        }
        while(currentTime <= time) {
            currentTime += Time.deltaTime;
            ratio = currentTime / time;
            // The clamp makes the last step land exactly on toVolume. With time 0 the volume jumps
            // straight to it. With a negative time the volume is unchanged and onComplete runs at
            // once.
            ratio = Mathf.Min(ratio, 1);

            // This is a linear blend. For example, from 1 to 0 over 2 seconds gives 0.75 at 0.5
            // seconds.
            source.volume = fromVolume * (1 - ratio) + toVolume * ratio;
            yield return null;
        }
        if(onComplete != null) {
            onComplete();
        }
        yield break;
    }
    #endregion
}
