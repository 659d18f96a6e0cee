/*
 * Data for an event store: announcement and title images, an announcement URL, and the goods
 * offered. Each item pairs a store building definition with a quantity and an opening condition
 * text.
 */
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// イベントストアのデータモデル
    /// </summary>
    public class EventStoreModel
    {

        /// 画像に関して
        [SerializableField("announcementImageName")]
        protected TranslateModel m_announcementImage;

        [SerializableField("announcementUrl")]
        protected string m_announcementUrl;

        [SerializableField("titleImageName")]
        protected TranslateModel m_titleImageName;

        [SerializableField("goods")]
        public List<EventStoreItemModel> m_storeItems;

        /// <summary>
        /// Unlike the banner and shop images, these build the sprite without first checking for an
        /// empty name.
        /// </summary>
        public SpriteRepresentation announcementImage { get { return SpriteRepresentation.Common(m_announcementImage); } }
        public string announcementUrl { get { return m_announcementUrl; } }
        public SpriteRepresentation titleImage { get { return SpriteRepresentation.Common(m_titleImageName); } }
        /// <summary>
        /// Returns the list itself, so changes to it alter the model.
        /// </summary>
        public List<EventStoreItemModel> storeItems { get { return m_storeItems; } }
    }

    public class EventStoreItemModel
    {
        [SerializableField("storeBuildingId")]
        public Def<StoreBuildingDef>.Ref m_storeDef;

        [SerializableField("quantity")]
        public int m_quantity;

        [SerializableField("openConditionText")]
        public TranslateModel m_openConditionText;

        public StoreBuildingDef storeDef
        {
            get { return m_storeDef.Value; }
        }

        public int quantity
        {
            get { return m_quantity; }
        }

        public string openConditionText
        {
            // Relies on TranslateModel converting implicitly to string.
            get { return m_openConditionText; }
        }
    }
}
