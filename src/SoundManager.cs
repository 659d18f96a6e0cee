/*
 * Plays background music and sound effects for a Unity scene through one singleton. Music runs on
 * four BGMPlayer instances made in Initialize, and sound effects run on a fixed pool of 64
 * SoundObject slots that Update ticks every frame. Sound-effect clips come from cached asset
 * bundles or from Resources. They are kept in m_SEs and dropped after 30 seconds without use. A
 * stack of PlaybackContext sets records which music names are playing. Push pauses them and opens
 * a new set, and Pop stops the new set's music and resumes the old one. Initialize must run before
 * any music call, because it pushes the base context that bgmContext peeks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using President;

/// <summary>
/// Information about the sound
/// </summary>
public partial class SoundManager : Singleton<SoundManager>
{
    //定数宣言
    private const int BufferSize = 64;
    /// <summary>
    /// SOUND_KIND enum type for kind of sound.
    /// </summary>
    public enum SOUND_KIND : int
    {
        BGM_00 = 0,    //!< Background music 00
        BGM_01,        //!< Background music 01
        BGM_02,        //!< Background music 02
        BGM_03,        //!< Background music 03
        MAX_BGM_NUM,   //!< Number of background music
        /// <summary>
        /// SE shares the value 4 with MAX_BGM_NUM, and the code below passes MAX_BGM_NUM wherever
        /// it means a sound effect. NUM is then 5.
        /// </summary>
        SE = MAX_BGM_NUM, //!< Number of sound effect
        NUM,           //!< Number of sounds
    }
    /// <summary>
    /// The sound effects that skill effects play by name (PvPEventEffectState).
    /// </summary>
    public enum SoundName
    {
        SE_PYUPYU,
        SE_CARD,
        SE_COIN_CHARGE,
    }
    /// <summary>
    /// SoundKeyValuePair as a pair of Key(int) and Value(Sound_obj)
    /// </summary>
    [System.Serializable]
    public class SoundKeyValuePair : IComparable<SoundKeyValuePair>
    {
        public string ID;   //!< Sound ID
        public AudioClip Object;    //!< Sound object
        public float Volume;    //!< Volume of the sound
        public bool Loop;
        public int UniqueNumber;    //!< Unique number of pair.

        //!constructer
        public SoundKeyValuePair()
        {
            ID = string.Empty;
            Object = null;
            Volume = 1.0F;
            Loop = false;
            // -1 marks a pair that has no unique number assigned yet.
            UniqueNumber = -1;
        }

        /// <summary>
        /// Gets the sound ID.
        /// </summary>
        /// <returns>Sound ID</returns>
        public string GetID()
        {
            return ID;
        }

        /// <summary>
        /// Compare by sound ID.
        /// </summary>
        /// <param name="other">Other SoundKeyValuePair object</param>
        /// <returns></returns>
        public int CompareTo(SoundKeyValuePair other)
        {
            return ID.CompareTo(other.ID);
        }
    }

    [SerializeField]
    GameObject m_BGM00Source;     //!< BGM00
    [SerializeField]
    GameObject m_BGM01Source;     //!< BGM01
    [SerializeField]
    GameObject m_BGM02Source;     //!< BGM02
    [SerializeField]
    GameObject m_BGM03Source;     //!< BGM03
    [SerializeField]
    GameObject m_SESource;    //!< SE
    [SerializeField]
    GameObject m_SESourceRoot; //!<親子処理使用するオブジェクト対象WakuDestroyerPanel
    [SerializeField]
    GameObject m_BGMSource;   //!< 新BGM用

    /// <summary>
    /// Set on the first enumeration of ExpandAudioClipLocations, so later enumerations yield
    /// nothing.
    /// </summary>
    private bool m_preDownload = false;

    /// <summary>
    /// Always holds at least the base context pushed in Initialize, because Pop refuses to remove
    /// the last one.
    /// </summary>
    private Stack<PlaybackContext> contextStack = new Stack<PlaybackContext>();

    /// <summary>
    /// Set of music names counted as playing in one layer of the stack. Because it is a HashSet,
    /// playing the same name twice stores it once.
    /// </summary>
    private class PlaybackContext
    {
        HashSet<string> bgm = new HashSet<string>();

        public IEnumerable<string> playingNames
        {
            get
            {
                return bgm;
            }
        }

        public void Play(string name)
        {
            bgm.Add(name);
        }

        public void Stop(string name)
        {
            bgm.Remove(name);
        }

        public void StopAll()
        {
            bgm.Clear();
        }
    }

    /// <summary>
    /// The context on top of the stack. Peek throws if the stack is empty, which is only the case
    /// before Initialize.
    /// </summary>
    private PlaybackContext bgmContext
    {
        get
        {
            return contextStack.Peek();
        }
    }

    /// <summary>
    /// Sound-effect settings keyed by the full path "Sound/SE/&lt;name&gt;", each stamped with
    /// RefTime of its last use.
    /// </summary>
    private Dictionary<string, SoundSetting> m_SEs = new Dictionary<string, SoundSetting>();
    private Dictionary<string, SoundSetting> m_BGMs = new Dictionary<string, SoundSetting>();
    /// <summary>
    /// Seconds an effect may go unused before ReleaseExpiredSE drops it.
    /// </summary>
    private readonly float m_expiredTimeForSE = 30.0f;

    /// <summary>
    /// Management object.
    /// </summary>
    public SoundObject[] m_Object = new SoundObject[BufferSize];

    //! Sound.
    private BGMPlayer[] m_BGMPlayer = new BGMPlayer[MAX_BGM_PLAER_NUM];
    private static Logger logger = new Logger("sound");

    private const int MAX_BGM_PLAER_NUM = 4;

    private float m_bgmVolume = 0.8F;
    private float m_seVolume = 0.8F;

    private bool m_bgmEnabled = true;
    private bool m_seEnabled = true;

    public bool isBGMEnabled
    {
        get
        {
            return m_bgmEnabled;
        }
    }

    public bool isSEEnabled
    {
        get
        {
            return m_seEnabled;
        }
    }

    public void SetBGMEnable(bool enable)
    {
        m_bgmEnabled = enable;
    }

    public void SetSEEnable(bool enable)
    {
        m_seEnabled = enable;
    }

    public void SetBGMVolume(float volume)
    {
        // Entries are null only before Initialize fills the array, so the check lets volume be set
        // early.
        foreach (var p in m_BGMPlayer)
        {
            if(p != null)
            {
                p.SetVolume(volume);
            }
        }

        m_bgmVolume = volume;
        // A volume of zero or below also disables music. For example, SetBGMVolume(0) makes
        // PauseBGM and ResumeBGM return false until a positive volume is set again.
        if (volume <= 0)
        {
            SetBGMEnable(false);
        }
        else
        {
            SetBGMEnable(true);
        }
    }

    public void SetSEVolume(float volume)
    {
        foreach (var o in m_Object)
        {
            // Only slots whose kind is the sound-effect kind (MAX_BGM_NUM) take the new volume.
            // Music volume lives in the BGMPlayer instances instead.
            if (o.SoundKind != SOUND_KIND.MAX_BGM_NUM)
            {
                continue;
            }
            o.SetVolume(volume);
        }

        m_seVolume = volume;
        // As with music, a volume at or below zero disables sound effects, so PlaySE then returns
        // 0.
        if (volume <= 0)
        {
            SetSEEnable(false);
        }
        else
        {
            SetSEEnable(true);
        }
    }

    public void ApplySettings(float bgm, float se)
    {
        SetBGMVolume(bgm);
        SetSEVolume(se);
    }

    /// <summary>
    /// Gets the audio source.
    /// </summary>
    /// <returns>Game object of the audio source.</returns>
    /// <param name="kind">Sound kind.</param>
    public GameObject GetAudioSource(SOUND_KIND kind)
    {
        // Ordered to match SOUND_KIND, so BGM_00..BGM_03 give indexes 0..3 and SE gives 4.
        // SOUND_KIND.NUM (5) is past the end of the array.
        GameObject[] sources = new GameObject[]
        {
            m_BGM00Source,
            m_BGM01Source,
            m_BGM02Source,
            m_BGM03Source,
            m_SESource,
        };
        return sources[(int)kind];
    }

    public GameObject GetSESource()
    {
        return m_SESource;
    }

    protected override void Initialize()
    {
        // The base context must exist before bgmContext is read, which every music call does.
        contextStack.Push(new PlaybackContext());
        for (int i = 0; i < m_Object.Length; i++)
        {
            m_Object[i] = new SoundObject();
        }

        for(int i = 0; i < MAX_BGM_PLAER_NUM; i++)
        {
            m_BGMPlayer[i] = new BGMPlayer(transform, UnityUtils.Instantiate<AudioSource>(m_BGMSource));
        }
    }

    //! Resource.Load AudioClip 数制限 / MILK-298
    public IEnumerable<AssetLocation> ExpandAudioClipLocations()
    {
        // The flag is set when enumeration starts, not when the method is called, because iterator
        // bodies run lazily.
        if (!m_preDownload)
        {
            m_preDownload = true;
            var bgmDirectory = "Sound/BGM";
            string[] bgmIds = AssetVersionManager.Instance.GetIds(bgmDirectory);
            foreach (var bgmName in bgmIds)
            {
                // BGM ids ending in ".mp3" are left out of the list.
                if (!bgmName.EndsWith(".mp3"))
                {
                    yield return AssetLocation.BGMBundle(bgmDirectory, bgmName, LoadingPriority.LOW);
                }
            }

            var seDirectory = "Sound/SE";
            string[] seIds = AssetVersionManager.Instance.GetIds(seDirectory);
            foreach (var seName in seIds)
            {
                var isTutorialSe = seName.StartsWith("tu_");
                var sePriority = LoadingPriority.LOW;
                if (isTutorialSe)
                {
                    // Tutorial effects (ids starting with "tu_") are skipped once the
                    // "ClearStartTutorial" preference is 1.
                    if (PlayerPrefs.GetInt("ClearStartTutorial", 0) == 1)
                    {
                        continue;
                    }
                    sePriority = LoadingPriority.LOW;
                }
                yield return AssetLocation.SoundBundle(seDirectory, seName, sePriority);
            }
        }
        yield break;
    }

    //BGMプレダウンロード
    void PreDownloadBGM(AssetLocation location)
    {
        // Only a successful download goes on to load the clip through DownloadBGM.
        AssetDownloader.Instance.RequestDownload(location, (x) =>
        {
            if (x)
            {
                DownloadBGM(location, 1.0f);
            }
        });
    }

    //SEプレダウンロード
    void PreDownloadSE(AssetLocation location)
    {
        AssetDownloader.Instance.RequestDownload(location, (x) => { });
    }

    private void Update()
    {
        //ポーズチェック
        if (Native.getSoundResume() == 0)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1.0f;
        }
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0.0f;
        }

        //エフェクト
        for (int i = 0; i < m_Object.Length; i++)
        {
            // Every pool slot is ticked each frame, whether it is playing or not.
            m_Object[i].Update();
        }
    }

    /// <summary>
    /// Gets an unused management object.
    /// </summary>
    /// <returns>Sound management object.</returns>
    private SoundObject GetWork()
    {
        for (int i = 0; i < m_Object.Length; i++)
        {
            // Returns the first slot that reports IsReady. When all 64 slots are busy it returns
            // null, and PlaySE then plays nothing.
            if (m_Object[i].IsReady())
            {
                return m_Object[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Gets volume.
    /// </summary>
    /// <returns>Volume value.</returns>
    /// <param name="kind">Sound kind.</param>
    private float GetVolume(SOUND_KIND kind)
    {
        // MAX_BGM_NUM is the value this code passes for sound effects, so every other kind gets
        // the music volume.
        if (kind == SOUND_KIND.MAX_BGM_NUM)
        {
            return m_seVolume;
        }
        else
        {
            return m_bgmVolume;
        }
    }

    private void GetSoundSetting(string key, Action<SoundSetting> onComplete)
    {
        var dir = "Sound/SE/";
        // The key is made into the full resource path, so "foo" becomes "Sound/SE/foo". This is
        // the same key form that ReleaseSE and LoadCacheSE use.
        key = dir + key;
        SoundSetting info = null;
        m_SEs.TryGetValue(key, out info);
        if(info == null)
        {
            // A cached bundle is loaded through LoadCacheSE, which stores the setting and calls
            // onComplete when the holder arrives. Otherwise the clip is loaded from Resources
            // right away.
            if (this.IsCachedAudio(dir, key))
            {
                this.LoadCacheSE(key, LoadingPriority.IMMEDIATE, onComplete, true, 1.0f);
            }
            else
            {
                var clip = Resources.Load(key) as AudioClip;
                if (clip == null)
                {
                    // With no clip, onComplete is never called and the expiry sweep is skipped for
                    // this call.
                    return;
                }
                var si = new SoundSetting();
                si.Clip = clip;
                si.Volume = 1.0f;
                si.UniqueNumber = key.GetHashCode();
                m_SEs.Add(key, si);
                info = si;
                info.RefTime = UnityEngine.Time.time;
                onComplete(info);
            }
        }
        else
        {
            // A hit refreshes RefTime, so an effect played at least once every 30 seconds is never
            // swept.
            info.RefTime = UnityEngine.Time.time;
            onComplete(info);
        }

        ReleaseExpiredSE();
    }

    private void ReleaseExpiredSE()
    {
        // The loop walks a copy made by ToList, because Release removes entries from m_SEs while
        // it runs.
        foreach (var buff in m_SEs.ToList())
        {
            var offest = UnityEngine.Time.time - buff.Value.RefTime;
            if (offest > m_expiredTimeForSE)
            {
                Release(buff.Key, ref m_SEs);
            }
        }
    }

    /// <summary>
    /// Prepares the BGM.
    /// </summary>
    /// <param name="path">Path of AudioClip of BGM</param>
    /// <param name="onComplete">コールバック</param>
    public void PrepareBGM(string path, Action<AssetHolder> onComplete = null)
    {
        // A player is free only when it is not playing, not loading and not paused. When none of
        // the four is free, onComplete receives null.
        var index = m_BGMPlayer.FindIndex(p => !p.isPlaying() && !p.isLoading && !p.isPausing());
        if (index < 0)
        {
            if (onComplete != null)
            {
                onComplete(null);
            }
            return;
        }
        m_BGMPlayer[index].Preapre(path, onComplete);
    }

    /// <summary>
    /// Plays the BGM.
    /// </summary>
    /// <param name="str">Path of AudioClip of BGM, must contains full path "Sound/BGM/***"</param>
    /// <param name="fadeTime">Time of fading.</param>
    public void PlayBGM(string str, float fadeTime = 1.0f)
    {
        // The name is recorded in the context before a player is looked for. So even when all
        // players are busy, the name stays listed and PlayCurrentBGMs can start it later.
        bgmContext.Play(str);

        var index = m_BGMPlayer.FindIndex(p => !p.isPlaying() && !p.isLoading && !p.isPausing());
        
        if (index < 0)
        {
            return;
        }

        //再生する曲をキャッシュにセットして
        m_BGMPlayer[index].Play(str, 0f);
        //ボリュームをフェードインする
        m_BGMPlayer[index].FadeIn(fadeTime, m_bgmVolume);
    }

    public void PlayLoadedBGM(string str, bool isLoop = true)
    {
        bgmContext.Play(str);

        // Only a player already holding this exact path, such as one set up by PrepareBGM, is
        // started. Otherwise the call only records the name.
        var index = m_BGMPlayer.FindIndex(p => p.playingAudioPath == str);
        if (index >= 0)
        {
            m_BGMPlayer[index].Play(m_bgmVolume, isLoop);
        }
    }

    /// <summary>
    /// Stop of BGM.
    /// </summary>
    /// <param name="key">Sound ID</param>
    /// <param name="fadeTime">Time of fading.</param>
    public bool StopBGM(string key, float fadeTime = 1.0f)
    {
        // The name leaves the current context even when no player holds it, and in that case the
        // method returns false.
        bgmContext.Stop(key);

        var index = m_BGMPlayer.FindIndex(p => p.playingAudioPath == key);

        if(index < 0)
        {
          return false;
        }
        m_BGMPlayer[index].Stop();
        return true;
    }

    public bool PauseBGM(string key, float fadeTime)
    {
        if(!m_bgmEnabled)
        {
            return false;
        }

        var index = m_BGMPlayer.FindIndex(p => p.playingAudioPath == key);

        if (index < 0)
        {
            return false;
        }

        // Players that are not playing (for example already paused) are left alone and give false.
        if(!m_BGMPlayer[index].isPlaying())
        {
            return false;
        }

        m_BGMPlayer[index].Pause(fadeTime);
        return true;
    }

    public bool ResumeBGM(string key, float fadeTime)
    {
        if (!m_bgmEnabled)
        {
            return false;
        }

        var index = m_BGMPlayer.FindIndex(p => p.playingAudioPath == key);

        if (index < 0)
        {
            return false;
        }

        m_BGMPlayer[index].Resume(fadeTime, m_bgmVolume);
        return true;
    }

    /// <summary>
    /// Plays the Sound effect.
    /// </summary>
    /// <returns>Handle.</returns>
    /// <param name="key">Name of the sound effect</param>
    /// <param name="volume">Volume.</param>
    /// <param name="fadeTime">Time of fading.</param>
    /// <param name="loop">If set to <c>true</c> loop.</param>
    public int PlaySE(string key, float volume = -1.0F, float fadeTime = 0.0F, bool loop = false)
    {
        // A return of 0 means nothing was started.
        if(!m_seEnabled)
        {
            return 0;
        }

        float time = 0.0f;
        // The same non-looping effect is not started again when the smallest value IsPlayCheck
        // reports for it is under 0.05. This keeps a key from stacking when it is fired in rapid
        // succession.
        if (this.CheckPlay(key, ref time) && !loop && time < 0.05f)
        {
            return 0;
        }

        SoundObject sound_obj = null;
        sound_obj = GetWork();
        if (sound_obj == null)
        {
            return 0;
        }
        //サウンドAudioSourceObject作成
        if (!sound_obj.Init(m_SESource))
        {
            return 0;
        }
        //親子設定
        sound_obj.Object.transform.parent = m_SESourceRoot.transform;
        // The slot is reserved before the clip lookup, so it stays taken while the clip may still
        // be loading.
        sound_obj.Reserve();

        //SE Cache
        this.GetSoundSetting(key, sound_setting =>
        {
            if (sound_setting == null)
            {
                return;
            }
            if (sound_setting.Clip == null)
            {
                return;
            }
            if (!sound_obj.Play(SOUND_KIND.MAX_BGM_NUM, key, sound_setting.Clip, fadeTime, sound_setting.Volume * GetVolume(SOUND_KIND.MAX_BGM_NUM), loop))
            {
                return;
            }
        });

        // The handle is returned at once, whether or not the callback has played the clip yet.
        return sound_obj.GetHandle();
    }

    private SoundObject GetSoundObject(int handle)
    {
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i] == null)
            {
                continue;
            }
            if (m_Object[i].GetHandle() == handle)
            {
                return m_Object[i];
            }
        }

        return null;
    }

    public SoundObject GetPlayingSE(int handle)
    {
        return GetSoundObject(handle);
    }

    public bool StopSE(int handle, float fade = 0.0F)
    {
        var se = GetSoundObject(handle);
        if(se == null)
        {
            return false;
        }

        se.Stop(SOUND_KIND.MAX_BGM_NUM, fade);
        return true;
    }

    public void StopSE(string str, float fade = 0.0F)
    {
        SoundObject soundObject = null;
        for (int i = 0; i < m_Object.Length; i++)
        {
            soundObject = m_Object[i];
            if (soundObject == null)
            {
                continue;
            }
            // Every slot matching the name is stopped, not only the first one.
            if (soundObject.IsSoundName(str))
            {
                soundObject.Stop(SOUND_KIND.MAX_BGM_NUM, fade);
            }
        }
    }

    public void PauseAll(bool immediate = false)
    {
        // Pausing fades over 0.5 seconds unless immediate asks for 0.
        float fadeTime = 0.5f;
        if (immediate)
        {
            fadeTime = 0.0f;
        }

        // Only names in the top context are paused, and PauseBGM skips any that are not actually
        // playing.
        foreach (var name in bgmContext.playingNames)
        {
            PauseBGM(name, fadeTime);
        }
    }

    public void StopAll(bool clearPlayingBGMNames = true)
    {
        // Passing false keeps the names recorded, so PlayCurrentBGMs can start the same music
        // again afterwards.
        if(clearPlayingBGMNames)
        {
            bgmContext.StopAll();
        }
        foreach (BGMPlayer bgmPlayer in m_BGMPlayer)
        {
            bgmPlayer.Stop();
        }

        for (int i = 0; i < m_Object.Length; i++)
        {
            // Every pool slot is released, which stops all sound effects as well.
            m_Object[i].Release();
        }
    }

    public bool CheckPlay(string str)
    {
        float time = 0;
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsPlayCheck(str, ref time))
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckPlay(string str, ref float time)
    {
        float buff = 0;

        // The search keeps the smallest value among matching slots. For example, matches reporting
        // 0.3 and 0.02 leave time at 0.02 and return true. Values of 1000 or more never count, and
        // when nothing counts, time is left unchanged.
        float minTime = 1000;
        bool result = false;
        for (int i = 0; i < m_Object.Length; i++)
        {
            if (m_Object[i].IsPlayCheck(str, ref buff))
            {
                if (buff < minTime)
                {
                    minTime = buff;
                    time = minTime;
                    result = true;
                }
            }

        }

        return result;
    }

    //bgmダウンロード
    private void DownloadBGM(AssetLocation loc, float volume = 1.0f)
    {
        var key = loc.ToString();
        var dir = "Sound/BGM";
        // The clip is loaded with an empty callback, so this only brings a cached BGM bundle into
        // memory.
        LoadAudio(dir, key, true, loc.priority, (AssetHolder holder) =>
        {

        }, 1.0f);
    }

    /// <summary>
    /// Loads Sound effect.
    /// </summary>
    /// <param name="key">Path of AudioClip of SE, must contains full path "Sound/SE/***"</param>
    /// <param name="prio">Loading Priority</param>
    /// <param name="onComplete">Callback.</param>
    /// <param name="play">If set to <c>true</c> play.</param>
    /// <param name="volume">Volume.</param>
    private void LoadCacheSE(string key, LoadingPriority prio, Action<SoundSetting> onComplete, bool play = false, float volume = 1.0f)
    {
        this.LoadAudio("Sound/SE", key, false, prio,
            (holder) =>
            {
                // The bundled clip is kept like one from Resources; the setting owns the holder.
                var si = new SoundSetting();
                si.Clip = holder.asset as AudioClip;
                si.Volume = volume;
                si.UniqueNumber = key.GetHashCode();
                si.Assetholder = holder;
                si.RefTime = UnityEngine.Time.time;
                // The indexer assigns rather than calling Add, so a later load of the same key
                // replaces the stored setting instead of throwing.
                m_SEs[key] = si;
                onComplete(si);
            }, 1.0f);
    }

    /// <summary>
    /// Determines whether this instance is cached audio the specified dir key.
    /// </summary>
    /// <returns><c>true</c> if this instance is cached audio the specified dir key; otherwise, <c>false</c>.</returns>
    private bool IsCachedAudio(string dir, string key)
    {
        // The directory here is "Sound/SE/" with a trailing slash, so "Sound/SE/foo" becomes
        // "foo". The name "index" is never treated as a cached sound.
        var resname = key.Replace(dir, string.Empty);
        if (resname == "index")
        {
            return false;
        }
        var location = AssetLocation.SoundBundle(dir, resname, LoadingPriority.MIDDLE);
        return AssetDownloader.Instance.IsCached(location);
    }

    private void LoadAudio(string dir, string key, bool isBGM, LoadingPriority prio, Action<AssetHolder> onComplete, float volume = 1.0f)
    {
        // The slash is added here because callers pass the directory without one. For example, dir
        // "Sound/SE" and key "Sound/SE/foo" give "foo".
        string resname = key.Replace(dir + "/", string.Empty);
        if (resname == "index")
        {
            return;
        }
        //AssetLocation
        var loc = !isBGM ? AssetLocation.SoundBundle(dir, resname, prio) : AssetLocation.BGMBundle(dir, resname, prio);
        // An uncached asset returns without calling onComplete, so callers that wait on the
        // callback get nothing back.
        if (!AssetDownloader.Instance.IsCached(loc))
        {
            return;
        }

        //キャッシュアクセス
        var requester = new AssetRequester();
        // The handler is attached first, so it is in place before the request is given its
        // location.
        requester.OnUpdateHolder += (holder) =>
        {
            //キャッシュから取得
            onComplete(holder);
        };
        requester.asset = loc;
    }

    /// <summary>
    /// Release the specified sound.
    /// </summary>
    /// <param name="str">String.</param>
    public bool ReleaseSE(string str)
    {
        StopSE(str);
        // Running effects with this name are stopped before the stored setting and its bundle
        // holder are released.
        return Release("Sound/SE/" + str, ref m_SEs);
    }

    private bool Release(string str, ref Dictionary<string, SoundSetting> buff)
    {
        if (!buff.ContainsKey(str))
        {
            return false;
        }
        // Only bundle-loaded settings have a holder. Resources clips only have their reference
        // cleared.
        if (buff[str].Assetholder != null)
        {
            buff[str].Assetholder.Release("default");
        }
        buff[str].Clip = null;
        buff.Remove(str);

        return true;
    }

    public void PlaySEFadeBGM(string playTitle, float duration)
    {
        // The current music is paused and a fresh context is pushed, so the effect plays over
        // silence. The music resumes when Pop runs after duration seconds.
        Push();
        this.PlaySE(playTitle);

        this.InvokeAfterSeconds(duration, () =>
        {
            Pop();
        });
    }

    public void Push()
    {
        PauseAll();
        contextStack.Push(new PlaybackContext());
    }

    public void Pop()
    {
        // The base context is never popped, which keeps bgmContext valid.
        if (contextStack.Count == 1)
        {
            return;
        }

        var c = contextStack.Pop();
        // Players holding music that was started inside the popped context are stopped. The outer
        // context's names are then resumed with a one-second fade.
        foreach(var bgmPlayer in m_BGMPlayer.Where(bgmPlayer => c.playingNames.Contains(bgmPlayer.playingAudioPath)))
        {
            bgmPlayer.Stop();
        }
        foreach(var name in bgmContext.playingNames)
        {
            ResumeBGM(name, 1.0f);
        }
    }

    public void PlayCurrentBGMs()
    {
        // Each name is started again through PlayBGM, which needs a free player for every name.
        // Names that do not find a free player stay recorded without playing.
        foreach(var name in bgmContext.playingNames)
        {
            PlayBGM(name, 1.0f);
        }
    }
}
