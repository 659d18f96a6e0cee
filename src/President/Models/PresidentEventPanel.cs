/*
 * Defines the abstract base for event panel effects and two concrete panels. The SuperClass
 * attribute keys subclasses on a string "type" field, and each subclass is tagged with SubClass.
 * Each panel carries an id, an older panel id, a translated description, target user and object
 * kinds, a value, a percentage rate and a design type. Take turns a panel into a PresidentAction
 * for a user and building. By default the reel hooks show a single entry holding the description,
 * with hit position 0.
 */
using President.App;
using System.Collections.Generic;
using UnityEngine;


namespace President.Models
{
    /// <summary>
    /// イベントパネルでイベント発生時のプレジデント側の動作
    /// </summary>
    [SuperClass(typeof(EventPanelType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class EventPanel : IHasRate
    {
        /// <summary>
        /// 対象ユーザが一人か全員か
        /// </summary>
        public enum TargetUser
        {
            SINGLE,
            ALL
        }

        /// <summary>
        /// コインか建物に対する効果か
        /// </summary>
        public enum TargetObject
        {
            COIN,
            BUILDING
        }

        /// <summary>
        /// イベントパネルID
        /// </summary>
        [SerializableField("id")]
        protected XorInt m_id;

        /// <summary>
        /// 旧バージョンのイベントパネル定義ID。
        /// </summary>
		[SerializableField("eventPanelId")]
        protected XorInt m_eventPanelId;

        /// <summary>
        /// 文言
        /// </summary>
        [SerializableField("description")]
        protected TranslateModel m_description;

        /// <summary>
        /// 対象
        /// </summary>
        [SerializableField("targetUser")]
        protected TargetUser m_targetUser;

        /// <summary>
        /// 対象
        /// </summary>
        [SerializableField("targetObject")]
        protected TargetObject m_targetObject;

        /// <summary>
        /// 設定値
        /// </summary>
        [SerializableField("value")]
        protected XorInt m_value;

        /// <summary>
        /// 確率(%)
        /// </summary>
        [SerializableField("rate")]
        protected XorFloat m_rate;

		/// <summary>
		/// デザイン区分
		/// </summary>
		[SerializableField("designType")]
		protected XorInt m_designType;

        /// <summary>
        /// The logger is shared by every panel instance, since it is static.
        /// </summary>
        public static Logger logger = new Logger("ingame.EventPanel");

        public EventPanel()
        {
        }

        /// <summary>
        /// Only id, value and rate are set. Other fields keep their default values, so targetUser
        /// is SINGLE and targetObject is COIN.
        /// </summary>
        public EventPanel(int id, int value, float rate)
        {
            m_id = id;
            m_value = value;
            m_rate = rate;
        }

        /// <summary>
        /// ID
        /// </summary>
        public int id { get { return m_id; } }

        /// <summary>
        /// 旧バージョンのイベントパネル定義ID
        /// </summary>
        public int eventPanelId { get { return m_eventPanelId;  } }

        /// <summary>
        /// 対象者
        /// </summary>
        public TargetUser targetUser { get { return m_targetUser; } }

        /// <summary>
        /// 対象オブジェクト
        /// </summary>
        public TargetObject targetObject { get { return m_targetObject; } }

        /// <summary>
        /// 設定値
        /// </summary>
        public int value { get { return m_value; } }

        /// <summary>
        /// 確率(％)
        /// </summary>
        public float rate { get { return m_rate; } }

		/// <summary>
		/// デザインタイプ。みためをかえるのに使われます
		/// </summary>
		public int designType { get { return m_designType; } }

        /// <summary>
        /// SEの名前 指定されなければ何も鳴らさない
        /// </summary>
        public virtual string seName{
            // An empty string means no sound is played; CoinHalfEventPanel overrides this to name
            // one.
            get {
                return string.Empty;
            }
        }

        /// <summary>
        /// 文言
        /// </summary>
        protected virtual string description
        {
            // GetDescription and GetDummyReelStrings both read this property, so a subclass
            // overriding it changes the text in both places.
            get { return m_description; }
        }

        /// <summary>
        /// イベント発動パネルの実行
        /// </summary>
        public abstract PresidentAction Take(UserModel user, BuildingModel building);

        /// <summary>
        /// 文言を取る
        /// </summary>
        public virtual string GetDescription(EventPanelEventParam param)
		{
			return description;
		}

		/// <summary>
		/// ラベルが0以上になるか
		/// </summary>
		public virtual bool HasManyStrings()
		{
			// False by default, which pairs with the single reel entry that GetDummyReelStrings
			// yields.
			return false;
		}

		/// <summary>
		/// ヒットさせる位置を0～[checkbox_num-1]から指定
		/// </summary>
		public virtual int GetHitPosition(EventPanelEventParam param)
		{
			// Position 0 hits the first reel entry, which by default is the description.
			return 0;
		}

		/// <summary>
		/// [checkbox_num]の幅取得
		/// </summary>
		public virtual int GetDummyReelStringsCount(EventPanelEventParam param)
		{
            return 0;
		}

		/// <summary>
		/// checkbox用文言を取得する
		/// </summary>
		public virtual IEnumerable<string> GetDummyReelStrings(EventPanelEventParam param)
		{
            // Yields exactly one entry, the description, unless a subclass overrides it.
            yield return description;
		}

        /// <summary>
        /// 建物に影響を与えられるか
        /// </summary>
        public virtual bool CanEffectTo(BuildingModel building)
        {
            // Roads, waterways, bridges, buildings for which IsHead is true and buildings with
            // isPromoting set are excluded; a null building throws NullReferenceException.
            return !building.isRoad &&
                   !building.isWaterway &&
                   !building.isBridge &&
                   !building.IsHead() &&
                   !building.isPromoting;
        }
    }

    /// <summary>
    /// NONE(なにもしない)
    /// </summary>
    [SubClass(EventPanelType.NONE)]
    public class NoneEventPanel : EventPanel
    {
        public NoneEventPanel()
        {
        }

        public override PresidentAction Take(UserModel user, BuildingModel building)
        {
            // This panel has no effect, so Take can return null for it.
            return null;
        }
    }

    /// <summary>
    /// コイン半額
    /// </summary>
    [SubClass(EventPanelType.COIN_HALF)]
    public class CoinHalfEventPanel : EventPanel
    {
        public CoinHalfEventPanel()
        {
        }

        public CoinHalfEventPanel(int id, int value, float rate) : base (id, value, rate)
        {
        }

        public override string seName {
            get {
                return "124_e_slot_downcoin";
            }
        }
        public override PresidentAction Take(UserModel user, BuildingModel building)
        {
            // The building argument is not used; the action gets only this panel and the user.
            return new EventPanelCoinHalfAction(this, user);
        }
    }
}
