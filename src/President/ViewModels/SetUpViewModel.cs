/*
 * Backs the settings screen: sound volumes, stopper and security flags, and many button events
 * that subscribers handle. Volume slider values are clamped before being passed to the volume
 * events, while the current volumes are read back from player prefs.
 */
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
    /// <summary>
    /// 設定画面Viewモデル
    /// </summary>
    public class SetUpViewModel : BasicViewModel
    {
        protected PlayerPrefsModel m_playerPrefs;

        protected SettingModel m_settings;

        #region -------------- コールバック登録 ---------------
        /// <summary>
        /// Events set to an empty delegate can be raised even with no subscriber.
        /// </summary>
        public event Command OnStopper = delegate { };

        public event Command OnSecurity = delegate { };

        public event System.Action<float> OnChangeBGMVolume;

        public event System.Action<float> OnChangeSEVolume;

        public event Command OnReleaseSE;
        #endregion

        #region -------------- ボタン登録 ---------------
        /// <summary>アカウントボタン押した時</summary>
        public event Command OnAccount = delegate { };

        /// <summary>プロフィールを押した時</summary>
	    public event Command OnProfile = delegate { };

        /// <summary>プッシュ通知ボタンを押した時</summary>
	    public event Command OnPush = delegate { };

        /// <summary>詳細設定を押した時</summary>
        public event Command OnAdvancedSettings = delegate { };

        /// <summary>シリアルコード</summary>
	    public event Command OnSerial = delegate { };

        /// <summary> キャッシュクリアを押した時</summary>
	    public event Command OnClearCache = delegate { };

        /// <summary> 省電力設定を変更した時</summary>
        public event CommandWithArg OnSavePower = delegate { };

        /// <summary> 利用規約を押した時</summary>
        public event Command OnTermsOfService = delegate { };

        /// <summary> プライバシーポリシーを押した時</summary>
        public event Command OnPrivacyPolicy = delegate { };

        public event Command OnGoldTos = delegate { };

        /// <summary> 商取引法に基づく表示を押した時</summary>
        public event Command OnComTrans = delegate { };

        /// <summary> お支払いについてを押した時</summary>
        public event Command OnPayment = delegate { };

        /// <summary> ライセンスを押した時</summary>
        public event Command OnLicense = delegate { };

        /// <summary> お問い合わせを押した時</summary>
        public event Command OnInquiry = delegate { };

        public event Command OnGoldSummary = delegate { };
        
        #endregion

        //===================================================
        public SetUpViewModel(PlayerPrefsModel playerPrefs, SettingModel settings = null, bool serialButtonEnabled = true)
        {
            // A null settings model is allowed; the stopper and security flags then read as false.
            m_playerPrefs   = playerPrefs;
            m_settings      = settings;
            isSerialEnabled = serialButtonEnabled;
        }

        private void OnSlideBGM(object value)
        {
            float bgm = (float)value;

            // 値を0 ~ 1に変換
            
            bgm = Mathf.Clamp01(bgm);
            
            OnChangeBGMVolume(bgm);
        }

        private void OnSlideSE(object value)
        {
            float se = (float)value;
            
            se = Mathf.Clamp01(se);
            
            OnChangeSEVolume(se);
        }

        public float bgm
        {
            // Reads the stored volume, not the value just sent through OnChangeBGMVolume.
            get { return m_playerPrefs.BGMVolume; }
        }

        /// <summary>SE音量</summary>
        public float se
        {
            get { return m_playerPrefs.SEVolume; }
        }

        public bool isStopperEnabled
        {
            get { return m_settings != null ? m_settings.enableStopper : false; }
        }

        public bool isSecurityEnabled
        {
            get { return m_settings != null ? m_settings.enableSecurity : false; }
        }

        /// <summary>
        /// Set only by the constructor, defaulting to true.
        /// </summary>
        public bool isSerialEnabled
        {
            get;
            private set;
        }
    }
}
