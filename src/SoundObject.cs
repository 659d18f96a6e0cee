/*
 * Wraps one spawned copy of an audio-source prefab and drives its playback through a per-frame
 * state machine. A caller calls Init on a READY object, then Play, Stop or Fade2BGM, and must call
 * Update every frame so fades advance by Time.deltaTime. When a non-looping sound ends or a
 * fade-out reaches zero, Release destroys the copy and Clear resets every field to READY, so the
 * object can be reused. Fade2BGM crossfades: it fades the current clip out, then plays a stored
 * clip that fades in over the same time.
 */
using UnityEngine;

/// <summary>
/// サウンドオブジェクト。
/// 長くて恐縮だけど、ハードコードせず汎用的に作ってみました。。
/// </summary>
public class SoundObject
{
    private SoundManager.SOUND_KIND m_SoundKind;
    private GameObject m_Object;
    private AudioSource m_AudioSource;
    /// <summary>
    /// m_PrevState holds the state that Pause(true) interrupted, so Pause(false) can restore it.
    /// </summary>
    private STATE m_State;
    private STATE m_PrevState;
    /// <summary>
    /// m_Volume is the level currently applied; m_VolumeMax is the fade-in target or the level a
    /// fade-out starts from.
    /// </summary>
    private float m_Volume;
    private float m_VolumeMax;
    private float m_Pitch;
    /// <summary>
    /// m_FadeTimeMax is the full fade length and the divisor of the fade ratio; m_FadeTime counts
    /// down the seconds left.
    /// </summary>
    private float m_FadeTimeMax;
    private float m_FadeTime;
    /// <summary>
    /// Set only for PlayOneShot playback, whose end is found by m_PlayTime reaching m_TimeLength.
    /// </summary>
    private bool m_OneShotFlag;

    private float m_PlayTime;
    private float m_TimeLength;
    private AudioClip m_Fade2Clip;
    private string m_Key;


    public SoundObject()
    {
        Clear();
    }

    public GameObject Object
    {
        get { return m_Object; }
    }

    public void Reserve()
    {
        m_State = STATE.RESERVE;
    }

    public void Clear()
    {
        m_SoundKind     = SoundManager.SOUND_KIND.NUM;
        m_Object        = null;
        m_AudioSource   = null;
        m_State         = STATE.READY;
        m_PrevState     = STATE.READY;
        m_Volume        = 0.0f;
        m_VolumeMax     = 0.0f;
        m_Pitch         = 1.0f;
        m_FadeTime      = 0.0f;
        m_FadeTimeMax   = 0.0f;
        m_OneShotFlag   = false;

        m_PlayTime      = 0.0f;
        m_TimeLength    = 0.0f;
        m_Fade2Clip     = null;
        m_Key   = string.Empty;
    }

    public bool Init( GameObject obj )
    {
        // Only READY is accepted, so a reserved or playing object must be released first.
        if ( m_State != STATE.READY )
        {
            // 再実行。
            return false;
        }

        if ( obj == null )
        {
            return false;
        }

        m_Object = UnityEngine.Object.Instantiate(obj);
        if ( m_Object == null )
        {
            // 失敗。
            return false;
        }

        // On this failure the copy stays in m_Object, so a later Release still destroys it.
        m_AudioSource  = m_Object.GetComponent<AudioSource>();
        if ( m_AudioSource == null )
        {
            return false;
        }

        // 成功。
        return true;
    }

    /// <summary>
    /// Stops and destroys the copy, then Clear returns the object to READY; CheckSound and the
    /// fades call this when playback ends.
    /// </summary>
    public void Release()
    {
        if ( m_AudioSource != null )
        {
            m_AudioSource.Stop();
            m_AudioSource = null;
        }

        if ( m_Object != null )
        {
            UnityEngine.Object.Destroy(m_Object);
            m_Object = null;
        }

        Clear();
    }

    public int GetHandle()
    {
        if ( m_Object == null )
        {
            return 0;
        }

        return m_Object.GetInstanceID();
    }

    public void Pause( bool flg )
    {
        if ( flg == true )
        {
            if ( IsReady() == true )
            {
                return;
            }

            // The prior state is saved only if the source is actually playing. Either way the
            // object enters PAUSE, where Update does nothing, so fades and the one-shot timer
            // freeze.
            if ( m_AudioSource.isPlaying == true )
            {
                m_PrevState = m_State;
                m_AudioSource.Pause();
            }

            SetState(STATE.PAUSE);
        }
        else
        {
            if ( m_State != STATE.PAUSE )
            {
                return;
            }

            if ( m_AudioSource.isPlaying == false )
            {
                m_AudioSource.Play();
                SetState(m_PrevState);
                m_PrevState = STATE.READY;
            }
        }
    }

    public bool IsReady()
    {
        if ( m_State == STATE.READY )
        {
            return true;
        }

        return false;
    }

    public bool IsSounKind(SoundManager.SOUND_KIND kind)
    {
        if ( m_SoundKind == kind)
        {
            return true;
        }

        return false;
    }

    public bool IsSoundName( string str)
    {
        if ( IsReady() == true )
        {
            return false;
        }

        if ( m_Key != str )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 再生中チェックと再生時間。
    /// </summary>
    /// <param name="str"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public bool IsPlayCheck(string str, ref float time)
    {
        if ( IsReady() == true )
        {
            return false;
        }

        // Play time advances only for one-shot playback, so a looping sound reports 0.
        if ( m_Key == str )
        {
            time = GetPlayTime();
            return true;
        }

        if ( m_Fade2Clip != null )
        {
            if ( m_Key == str )
            {
                time = GetPlayTime();
                return true;
            }
        }

        return false;
    }

    public float GetPlayTime()
    {
        return m_PlayTime;
    }

    public float GetPlayTimeRate()
    {
        // Elapsed time over clip length, so 1.5 s of a 3 s clip gives 0.5; outside one-shot
        // playback both values are 0 and the float division gives NaN.
        return m_PlayTime/m_TimeLength;
    }

    public bool Play(SoundManager.SOUND_KIND kind, string key, AudioClip clip, float fadeTime, float volume, bool loop)
    {
        m_SoundKind    = kind;
        m_FadeTime     = fadeTime;
        m_FadeTimeMax  = m_FadeTime;
        m_VolumeMax    = volume;
        m_Volume       = m_VolumeMax;
        m_Key          = key;

        m_AudioSource.clip   = clip;
        m_AudioSource.volume = m_Volume;
        m_AudioSource.pitch  = m_Pitch;
        m_AudioSource.loop   = loop;

        // With a positive fadeTime the source starts silent in FADE_IN, and ExecFadeIn raises it
        // toward volume.
        SetState(STATE.PLAY);

        if ( m_FadeTime > 0.0f )
        {
            m_AudioSource.volume = 0.0f;
            SetState(STATE.FADE_IN);
        }

        // Only the MAX_BGM_NUM kind without looping uses PlayOneShot and is timed by elapsed
        // seconds; PlayOneShot's scale multiplies the source volume, so a fade-in still applies.
        if ( kind == SoundManager.SOUND_KIND.MAX_BGM_NUM && loop == false )
        {
            m_OneShotFlag = true;

            m_PlayTime    = 0.0f;
            m_TimeLength  = clip.length;

            m_AudioSource.PlayOneShot(clip, m_Volume);
        }
        else
        {
            m_AudioSource.Play();
        }

        return true;
    }

    public bool Stop(SoundManager.SOUND_KIND kind, float fadeTime)
    {
        if ( IsReady() == true ) 
        {
            return false;
        }

        if ( IsSounKind(kind) == false )
        {
            // 違う種類。
            return false;
        }

        if ( fadeTime <= 0.0f )
        {
            Release();
            return true;
        }

        m_FadeTime     = fadeTime;
        m_FadeTimeMax  = m_FadeTime;
        // The fade-out starts from the current level, so stopping halfway through a fade-in, at
        // 0.4 of a 1.0 target, fades from 0.4 to 0.
        m_VolumeMax    = m_Volume;

        SetState(STATE.FADE_OUT);

        return true;
    }

    public float GetVolume()
    {
        return m_AudioSource.volume;
    }

    public bool SetVolume( float volume )
    {
        if ( IsReady() == true )
        {
            return false;
        }

        // Both values change, so an active fade scales from the new level on its next step.
        m_VolumeMax    = volume;
        m_Volume       = volume;

        m_AudioSource.volume = m_Volume;

        return true;
    }

    public bool SetPitch( float pitch )
    {
        if ( IsReady() == true )
        {
            return false;
        }

        // Pitch is clamped to -3 through 3, so 5 becomes 3, and the warning shows the clamped
        // value. It carries over to later Play calls and returns to 1 only in Clear.
        if (pitch > 3.0f)
        {
            pitch = 3.0f;
            if (Property.debugLog)
                Debug.LogWarning("SetPitch pitch Error!!!" + pitch);
        }

        if (pitch < -3.0f)
        {
            pitch = -3.0f;
            if (Property.debugLog)
                Debug.LogWarning("SetPitch pitch Error!!!" + pitch);
        }

        m_Pitch = pitch;

        m_AudioSource.pitch = m_Pitch;

        return true;
    }

    public bool Fade2BGM(string str, AudioClip clip, float fadeTime, float volume, SoundManager.SOUND_KIND kind)
    {
        // FADE_TIMEなしなら即時。
        SoundManager manager = SoundManager.Instance;

        // Immediate path: Release returns the object to READY, which Init needs, and the new clip
        // starts looping at the given volume right away.
        if ( fadeTime <= 0.0f )
        {
            //// 即時再生。
            Release();
            Init(manager.GetAudioSource(kind));
            Play( kind, str, clip, fadeTime, volume, true);
            return true;
        }

        if ( IsReady() == false || m_AudioSource == null )
        {
            // An object with no source, or one holding another kind, also restarts at once instead
            // of fading.
            if ( m_AudioSource == null || IsSounKind(kind) == false )
            {
                //// 即時再生。
                Release();
                Init(manager.GetAudioSource(kind));
                Play(kind, str, clip, fadeTime, volume, true);
                return true;
            }
        }

        // The key changes now, so IsSoundName matches the new name while the old clip is still
        // fading. The fade-out scales the new volume by the remaining fraction.
        m_FadeTime     = fadeTime;
        m_FadeTimeMax  = m_FadeTime;
        m_VolumeMax    = volume;

        m_Fade2Clip    = clip;
        m_Key          = str;

        SetState(STATE.FADE2_OUT);

        return true;
    }

    public void Update()
    {
        // Must run once per frame; READY, PAUSE and RESERVE do nothing here.
        switch( m_State )
        {
            case STATE.FADE_IN :
                {
                    ExecFadeIn();
                }
                break;
                
            case STATE.PLAY :
                {
                    ExecPlay(); 
                }
                break;

            case STATE.FADE_OUT :
                {
                    ExecFadeOut();
                }
                break;

            case STATE.FADE2_OUT :
                {
                    ExecFade2Out();
                }
                break;

            case STATE.READY :
                {
                }
                break;

            case STATE.PAUSE :
                {
                }
                break;
        }
    }

    /// <summary>
    /// 再生を抜けているかのチェック。
    /// </summary>
    /// <returns></returns>
    private bool CheckSound()
    {
        // ループはとくに条件ないので大丈夫。

        if ( m_OneShotFlag == true )
        {
            // A one-shot ends when its counted time reaches the clip length, and other non-looping
            // playback ends when the source stops; looping playback never ends here. A true result
            // tells callers the object was released and m_AudioSource is now null.
            if ( m_PlayTime >= m_TimeLength )
            {
                // リリース。
                Release();
                return true;
            }
        }
        else
        {
            if ( m_AudioSource.loop == false )
            {
                if ( m_AudioSource.isPlaying == false )
                {
                    // リリース。
                    Release();
                    return true;
                }
            }
        }

        return false;
    }

    private void ExecFadeIn()
    {
        if ( CheckSound() == true )
        {
            // 先にチェックするように。
            return;
        }

        // Clamping at 0 keeps rate within 0 to 1. For example, a 2 s fade with 1.5 s left gives
        // rate 0.25, which is a quarter of the target volume.
        m_FadeTime -= Time.deltaTime;
        if ( m_FadeTime < 0.0f)
        {
            m_FadeTime = 0.0f;
        }

        float rate  = (m_FadeTimeMax - m_FadeTime) / m_FadeTimeMax;
            
        m_Volume = m_VolumeMax * rate;
        m_AudioSource.volume = m_Volume;

        if ( m_FadeTime <= 0.0f )
        {
            SetState(STATE.PLAY);
        }
    }

    private void ExecPlay()
    {
        if ( m_OneShotFlag == true )
        {
            // Clamped to the length so that CheckSound, called next, releases the one-shot in the
            // same frame.
            m_PlayTime += Time.deltaTime;
            if ( m_PlayTime >= m_TimeLength )
            {
                m_PlayTime = m_TimeLength;
            }
        }

        if ( CheckSound() == true )
        {
            return;
        }
    }

    private void ExecFadeOut()
    {
        if ( CheckSound() == true )
        {
            // 先にチェックするように。
            return;
        }

        m_FadeTime -= Time.deltaTime;
        if ( m_FadeTime < 0.0f)
        {
            m_FadeTime = 0.0f;
        }

        // rate is the fraction still to go: a 1 s fade with 0.25 s left plays at a quarter of the
        // starting level, and at 0 the copy is released.
        float rate  = m_FadeTime / m_FadeTimeMax;
            
        m_Volume = m_VolumeMax * rate;
        m_AudioSource.volume = m_Volume;

        if ( m_FadeTime <= 0.0f )
        {
            Release();
        }
    }

    private void ExecFade2Out()
    {
        if ( CheckSound() == true )
        {
            // 先にチェックするように。
            return;
        }

        m_FadeTime -= Time.deltaTime;
        if ( m_FadeTime < 0.0f)
        {
            m_FadeTime = 0.0f;
        }

        float rate  = m_FadeTime / m_FadeTimeMax;

        m_Volume = m_VolumeMax * rate;
        m_AudioSource.volume = m_Volume;

        if ( m_FadeTime <= 0.0f )
        {
            // The stored clip starts looping and fades in over the same time as the fade-out that
            // just ended, at the volume given to Fade2BGM.
            if ( Play(m_SoundKind, m_Key, m_Fade2Clip, m_FadeTimeMax, m_VolumeMax, true) == true )
            {
            }
            else 
            {
                Release();
            }
        }
    }

    private void SetState( STATE state )
    {
        m_State = state;
    }


    #region Define.

    public enum STATE
    {
        READY = 0,
        FADE_IN,
        PLAY,
        FADE_OUT,
        PAUSE,
        FADE2_OUT,
        NUM,

        /// <summary>
        /// RESERVE comes after NUM, outside the counted states; IsReady is false for it, so a
        /// reserved object counts as in use.
        /// </summary>
        RESERVE,        // 使用予約。
    }

    #endregion

    #region Getter Setter.

    public SoundManager.SOUND_KIND SoundKind
    {
        set{ m_SoundKind = value; }
        get{ return m_SoundKind; }
    }

    public string Key
    {
        set{ m_Key = value; }
        get{ return m_Key; }
    }

    #endregion
}
