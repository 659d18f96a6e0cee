using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    using Grid;
    using President.Common;
    using UnityEngine;

    /// <summary>
    /// Local player settings and decks, serialized and stored encrypted under the "SUSER" key.
    /// </summary>
    public class PlayerPrefsModel
    {
        
        /// アプリで使用する値は public プロパティを使用するべし
		
        /// <summary>
        /// Logger.
        /// </summary>
        private static Logger logger = new Logger("model");
		
        [SerializableField("opening")]
        bool m_opening;

        [SerializableField("agreement")]
        bool m_agreement;

        [SerializableField("token"), Optional]
        string m_token;

        [SerializableField("key"), Optional]
        string m_key;

        [SerializableField("region"), Optional]
        string m_region;

        [SerializableField("dbno"), Optional]
        string m_dbno;

        [SerializableField("lastNewsId"), Optional]
        int m_lastNewsId;
        [SerializableField("deck"), Optional, System.Obsolete]
        Deck m_deck;

        [SerializableField("preloadCityBundles"), Optional]
        bool m_preloadCityBundles;

        [SerializableField("hideAreaEffect"), Optional]
        bool m_hideAreaEffect;

        [SerializableField("fieldSaveData"), Optional]
        List<EditSaveDataModel> m_fildSaveData;

        [SerializableField("hideShareCamera"), Optional]
        bool m_hideShareCamera;

        [SerializableField("dontShowReview"), Optional]
        bool m_dontShowReview;

        /// <summary>
        /// Gets or sets the field save data.
        /// </summary>
        /// <value>field save data.</value>
        public List<EditSaveDataModel> fieldSaveData
        {
            get { return m_fildSaveData; }
            set { m_fildSaveData = value; }
        }

        public bool HideAreaEffect {
            get { return m_hideAreaEffect; }
            set { m_hideAreaEffect = value; }
        }
        public bool hideShareCamera {
            get { return m_hideShareCamera; }
            set { m_hideShareCamera = value; }
        }

        public bool dontShowReview {
            get { return m_dontShowReview; }
            set { m_dontShowReview = value; }
        }

        [SerializableField("isHighVisual"), Optional]
        protected bool m_isHighVisual = true;
        public bool isHighVisual {
            get { return m_isHighVisual; }
            set { m_isHighVisual = value; }
        }
		
        #region Constructor


		/// <summary>
		/// Empty Constructor.
		/// </summary>
        public PlayerPrefsModel()
        {
        }

		#endregion
		
		
        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool isDirty { get; set; }

        [SerializableField("viewLevelUpBalloon"), Optional ]
        protected bool m_viewLevelUpBalloon;

        public bool viewLevelUpBalloon {
            get { return m_viewLevelUpBalloon; }
            set { m_viewLevelUpBalloon = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="President.Models.PlayerPrefsModel"/> opening.
        /// </summary>
        /// <value><c>true</c> if opening; otherwise, <c>false</c>.</value>
        public bool opening {
            get { return m_opening; }
            set { m_opening = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="President.Models.PlayerPrefsModel"/> agreement.
        /// </summary>
        /// <value><c>true</c> if agreement; otherwise, <c>false</c>.</value>
        public bool agreement {
            get { return m_agreement; }
            set { m_agreement = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="President.Models.PlayerPrefsModel"/> preload city bundles.
        /// </summary>
        /// <value><c>true</c> if preload city bundles; otherwise, <c>false</c>.</value>
        public bool preloadCityBundles
        {
            get { return m_preloadCityBundles; }
            set { m_preloadCityBundles = value; }
        }

        /// <summary>
        /// ゲーム起動時のカメラ設定
        /// </summary>
        [SerializableField("lastCameraView")]
        CameraPrefsModel m_cameraPrefs = new CameraPrefsModel();

        /// <summary>
        /// Gets or sets the last camera view.
        /// </summary>
        /// <value>The last camera view.</value>
        public CameraPrefsModel CameraPrefs
        {
            get { return m_cameraPrefs; }
            set { m_cameraPrefs = value; }
        }

        /// <summary>
        /// Gets or sets the last NeweArrivalItems.
        /// </summary>
        /// <value>The last NeweArrivalItems.</value>
        [SerializableField("storeNew")]
        StoreNewArrivalItems m_newStoreItems = new StoreNewArrivalItems();
        public StoreNewArrivalItems newStoreItems
        {
            get { return m_newStoreItems; }
            set { m_newStoreItems = value; }
        }

        [SerializableField("storageNew"), Optional]
        StorageNewArrivalItems m_newStorageItems = new StorageNewArrivalItems();
        public StorageNewArrivalItems newStorageItems
        {
            get { return m_newStorageItems; }
            set { m_newStorageItems = value; }
        }

        [SerializableField("shipping"), Optional]
        ShippingItems m_shippingItems = new ShippingItems();
        public ShippingItems shippingItems
        {
            get { return m_shippingItems; }
            set { m_shippingItems = value; }
        }

        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        /// <value>The token.</value>
        public string token
        {
            get { return m_token; }
            set { m_token = value; }
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public string key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        /// <summary>
        /// Gets or sets the region.
        /// 未設定の場合は "near"
        /// </summary>
        /// <value>The region.</value>
        public string region
        {
            // A null or empty stored region reads as "near", so use hasRegion to tell whether one
            // was really set.
            get
            {
                if (string.IsNullOrEmpty(m_region))
                {
                    return "near";
                }
                return m_region;
            }
            set { m_region = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a region is set.
        /// </summary>
        public bool hasRegion
        {
            get { return !string.IsNullOrEmpty(m_region); }
        }

        /// <summary>
        /// Gets or sets the db number.
        /// </summary>
        /// <value>The db number.</value>
        public string dbno
        {
            get { return m_dbno; }
            set { m_dbno = value; }
        }

        [SerializableField("lastStorageCount"), Optional, System.Obsolete]
        private XorInt m_lastStorageCount = (XorInt)0;

        [SerializableField("bgmVolume")]
        XorFloat m_bgmVolume = (XorFloat).8f;

        /// <summary>
        /// BGMボリューム
        /// </summary>
        /// <value>The BGM volume.</value>
        public float BGMVolume
        {
            get { return m_bgmVolume; }
            set { m_bgmVolume = value; }
        }

        [SerializableField("seVolume")]
        XorFloat m_seVolume = (XorFloat).8f;

        /// <summary>
        /// SEボリューム
        /// </summary>
        /// <value>The SE volume.</value>
        public float SEVolume
        {
            get { return m_seVolume; }
            set { m_seVolume = value; }
        }

        [SerializableField("push")]
        bool m_push = true;

        /// <summary>
        /// プッシュ通知ON/OFF
        /// </summary>
        /// <value>The push.</value>
        public bool PushEnabled
        {
            get { return m_push; }
            set { m_push = value; }
        }


        [SerializableField("pushPvP"), TemporaryOptional]
        bool m_pushPvP = true;

        /// <summary>
        /// プッシュ通知ON/OFF(PvP)
        /// </summary>
        /// <value>The push.</value>
        public bool PushPvPEnabled
        {
            get { return m_pushPvP; }
            set { m_pushPvP = value; }
        }

        [SerializableField("savepower"), TemporaryOptional]
        XorFloat m_savePower = (XorFloat)1.0f;

        /// <summary>
        /// 省電力度(0.0f-1.0f)
        /// </summary>
        /// <value>A value between 0.0f to 1.0f</value>
        public float SavePowerRate
        {
            get { return m_savePower; }
            set { m_savePower = value; }
        }

        [SerializableField("savememory"), TemporaryOptional]
        XorFloat m_saveMemory = (XorFloat)1.0f;

        /// <summary>
        /// 省メモリ度(0.0f-1.0f)
        /// </summary>
        /// <value>A value between 0.0f to 1.0f</value>
        public float SaveMemoryRate
        {
            get { return m_saveMemory; }
            set { m_saveMemory = value; }
        }

        public int LastNewsId
        {
            get { return m_lastNewsId; }
            set { m_lastNewsId = value; }
        }

        [SerializableField("level"), TemporaryOptional]
        XorInt m_level = (XorInt)1;
        /// <summary>
        /// レベル
        /// </summary>
        public int Level
        {
            get { return m_level; }
            set { m_level = value; }
        }

        [SerializableField("insufficients"), TemporaryOptional]
        InsufficientResources m_insufficients = new InsufficientResources();

        /// <summary>
        /// Gets or sets the saved insufficient resources.
        /// </summary>
        /// <value>The saved insufficient resources.</value>
        public InsufficientResources insufficients
        {
            get { return m_insufficients; }
            set { m_insufficients = value; }
        }

        /// <summary>
        /// Gets or sets saved deck.
        /// デッキを保存
        /// </summary>
        /// <value>保存用デッキモデル</value>
        [System.Obsolete]
        public Deck deck
        {
            get { return m_deck; }
            set { m_deck = value; }
        }

        [SerializableField("decks"), Optional]
        List<Deck> m_decks = new List<Deck>();

        public List<Deck> decks
        {
            // This getter changes state, since it moves the legacy single deck into the list and
            // clears the old field.
            get
            {
                // NOTE:移行用
                if (m_decks.Count == 0 && m_deck != null && !m_deck.IsEmpty())
                {
                    m_decks.Add(m_deck);
                }
                m_deck = null;
                
                // あんらき防止
                while (m_decks.Count < 3) m_decks.Add(new Deck());
                return m_decks;
            }
            set { m_decks = value; }
        }

        // tournamentId -> selectedDeckIndex
        [SerializableField("deckSelect"), Optional]
        List<List<int>> m_deckSelect = new List<List<int>>();

        /// <summary>
        /// トーナメントに対して、前回選択したデッキインデックスを取得
        /// </summary>
        /// <param name="tournamentId"></param>
        /// <returns></returns>
        public int GetSelectedDeckIndex(int tournamentId)
        {
            // Entries are [tournamentId, deckIndex] pairs, and malformed or null entries are
            // skipped.
            var data = m_deckSelect.FirstOrDefault(s => s != null && s.Count == 2 && s[0] == tournamentId);
            // An unknown tournament returns deck index 0.
            return data == null ? 0 : data[1];
        }

        /// <summary>
        /// トーナメントに対して、選んだデッキインデックスを記録
        /// </summary>
        /// <param name="tournamentId"></param>
        /// <param name="selectedIndex"></param>
        public void AddSelectedDeckIndex(int tournamentId, int selectedIndex)
        {
            var data = m_deckSelect.FirstOrDefault(s => s != null && s.Count == 2 && s[0] == tournamentId);
            if (data != null)
            {
                // あったら更新
                data[1] = selectedIndex;
                // The updated entry is moved to the end so the list stays in order from least to
                // most recently used.
                m_deckSelect.Remove(data); // 古いのは新しいのに更新
                m_deckSelect.Add(data);
            }
            else
            {
                // 追加
                if (m_deckSelect.Count > 10)
                {
                    m_deckSelect.RemoveAt(0);
                }
                var defaultData = new List<int>();
                defaultData.Add(tournamentId);
                defaultData.Add(selectedIndex);
                m_deckSelect.Add(defaultData);
            }
        }

        /// <summary>
        /// ローカル保存
        /// </summary>
        public void Save()
        {
            // The encrypted string goes to "SUSER", and the plain "USER" key is never written
            // here.
            var str = Cipher.EncryptRJ128ByteToString(Cipher.LOCAL_HASH, Cipher.LOCAL_IV_128, Serializer.Serialize(this));
            PlayerPrefs.SetString("SUSER", str);
        }

        /// <summary>
        /// ローカルロード
        /// </summary>
        /// <returns></returns>
        public static PlayerPrefsModel Load()
        {
            // Tries the encrypted key first and falls back to plain JSON under "USER", which keeps
            // older installs readable.
            var loaded = LoadFromSecured();
            if (loaded == null)
            {
                loaded = LoadFromNormal();
            }
            return loaded;
        }

        private static PlayerPrefsModel LoadFromSecured()
        {
            if (!PlayerPrefs.HasKey("SUSER"))
                return null;
            var str = PlayerPrefs.GetString("SUSER", string.Empty);
            PlayerPrefsModel data;
            try
            {
                data = Serializer.Deserialize<PlayerPrefsModel>(Cipher.DecryptRJ128Byte(
                    Cipher.LOCAL_HASH, Cipher.LOCAL_IV_128, str));
            }
            catch (System.Exception ex)
            {
                ExceptionDebugger.DetectUnsupportedException(ex);
                data = null;
            }
            return data;
        }

        private static PlayerPrefsModel LoadFromNormal()
        {
            var str = PlayerPrefs.GetString("USER", string.Empty);
            var data = str != string.Empty
                ? Serializer.jsonSerializer.Deserialize<PlayerPrefsModel>(str)
                : new PlayerPrefsModel();
            return data;
        }

        /// <summary>
        /// ローカルデータ削除
        /// </summary>
        public static void Delete()
        {
            PlayerPrefs.DeleteKey("USER");
            // Both the plain and encrypted keys are removed so neither one can load later.
            PlayerPrefs.DeleteKey("SUSER");
        }

        /// <summary>
        /// モデルのデータを適用する
        /// </summary>
        public void Apply(bool applyExpensive = true)
        {
            //パフォーマンス設定
            SingletonBehaviour<FramerateController>.Instance.SetMaxRate(SavePowerRate * 15.0f + 15.0f);
        }
    }
}
