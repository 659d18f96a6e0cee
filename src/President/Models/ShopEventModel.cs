/*
 * A shop event: an optional show flag, category group ids to show during the event, and optional
 * front and back images.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Networking;
using President.Models.Defs;


namespace President.Models
{
    /// <summary>
    /// ショップイベントが返してくる情報
    /// </summary>
    [SubClass(EventType.SHOP)]
    public class ShopEventModel : EventModel
    {
        [SerializableField("showEventShop")]
        [Optional]
        protected bool m_showEventShop;

        public bool showEventShop { get { return m_showEventShop; } }
        /// <summary>
        /// 期間中見せておくカテゴリ
        /// </summary>
        [SerializableField("showStoreCategoryGroupId")]
        [Optional]
        protected List<int> m_showEventCategory = new List<int>();

        public List<int> showEventCategory
        {
            get
            {
                return m_showEventCategory;
            }
        }
        [SerializableField("frontImage")]
        [Optional]
        protected TranslateModel m_frontImage;
        /// <summary>
        /// Returns null for a null or empty image name, so callers must handle a missing front
        /// image; string.IsNullOrEmpty relies on TranslateModel converting to string.
        /// </summary>
        public SpriteRepresentation frontImage { get { return string.IsNullOrEmpty(m_frontImage) ? null : SpriteRepresentation.Common(m_frontImage); } }

        [Optional]
        [SerializableField("backImage")]
        protected TranslateModel m_backImage;

        public SpriteRepresentation backImage { get { return string.IsNullOrEmpty(m_backImage) ? null : SpriteRepresentation.Common(m_backImage); } }
    }
}
