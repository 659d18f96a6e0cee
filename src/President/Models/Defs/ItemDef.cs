/*
 * Models one item master record: serialized values sit in wrapper fields behind plain getters, and
 * the item's kind comes from the virtual type property that each subclass overrides. The type
 * tests, usable and getFromType all read that property, while price and icon are derived from the
 * gold and image fields when they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
    /// <summary>
    /// Each subclass names one TYPE value in its SubClass attribute and must return that same value
    /// from its type override.
    /// </summary>
    [SuperClass(typeof(TYPE), "type", SuperClassAttribute.Type.STRING)]
    /// <summary>
    /// アイテムマスタ
    /// </summary>
    public class ItemDef : Def<ItemDef>, IHasPrice
    {
        public enum TYPE
        {
            /// <summary>
            /// 通常アイテム
            /// </summary>
            DEFAULT,

            /// <summary>
            /// カプセル
            /// </summary>
            CAPSULE,

            /// <summary>
            /// 攻撃員
            /// </summary>
            SPECIALIST,

            /// <summary>
            /// Myコイン
            /// </summary>
            TICKET,

            /// <summary>
            /// イベント景品
            /// </summary>
            EVENT
        };

        [SerializableField("name")]
        protected TranslateModel m_name;

        public string name { get { return m_name; } }

        [SerializableField("saleCoin")]
        protected XorInt m_saleCoin;

        public int saleCoin { get { return m_saleCoin; } }

        [SerializableField("gold")]
        protected XorFloat m_gold;
        public float gold { get { return m_gold; } }

        [OptionalAttribute]
        [SerializableField("canFillByGold")]
        protected bool m_canFillByGold = true;

        public bool canFillByGold { get { return m_canFillByGold; } }

        public PriceModel price
        {
            // Only the gold slot is filled and the float is truncated toward zero, so a gold of
            // 12.7 gives a price of 12 and 0.9 gives 0.
            get { return new PriceModel(0, (int)(float)m_gold, 0); }
        }

        [SerializableField("fileName")]
        protected TranslateModel m_image;

        /// <summary>
        /// アイテムアイコン
        /// </summary>
        protected SpriteRepresentation m_sprite;

        /// <summary>
        /// Built on first read from the image name and cached in m_sprite, so later reads return
        /// the same instance.
        /// </summary>
        public SpriteRepresentation icon { get { return m_sprite = m_sprite ?? SpriteRepresentation.Item((string)m_image); } }

        [SerializableField("description")]
        protected TranslateModel m_description;

        /// <summary>
        /// 効果
        /// </summary>
        public string description { get { return m_description; } }

        [TemporaryOptional]
        [SerializableField("developmentPointMultiplier", "このアイテムを1個回収するたびに得られるDP")]
        protected XorFloat m_developmentPointMultiplier;

        /// <summary>
        /// DP加算倍率
        /// このアイテムを1個回収するたびに得られるDP
        /// </summary>
        public float developmentPointMultiplier { get { return m_developmentPointMultiplier; } }

        /// <summary>
        /// 種類スーパークラスフィールド
        /// </summary>
        public virtual TYPE type { get { return TYPE.DEFAULT; } }

        public bool isDefault { get { return type == TYPE.DEFAULT; } }
        public bool isCapsule { get { return type == TYPE.CAPSULE; } }
        public bool isTicket { get { return type == TYPE.TICKET; } }
        public bool isAttacker { get { return type == TYPE.SPECIALIST; } }

        /// <summary>
        /// True only while the session is in friend view and the item is a capsule; no other kind
        /// is ever usable.
        /// </summary>
        public bool usable { get { return Session.current.isFriendView && type == TYPE.CAPSULE; } }

        /// <summary>
        /// 指定したタイプのアイテムマスタのリストを返します
        /// </summary>
        /// <param name="itemType">タイプ</param>
        /// <returns>アイテムタイプのリスト</returns>
        public static List<ItemDef> getFromType(TYPE itemType)
        {
            // Filters by the overridden type property rather than by class, and returns a new list
            // that is empty when nothing matches.
            return GetAll().Where(x => x.type == itemType).ToList();
        }
    }
}
