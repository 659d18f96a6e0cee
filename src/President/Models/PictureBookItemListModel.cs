/*
 * Read-only serialized view of one picture book list. It holds the list's id, head and discovery
 * images, and progress counts for captured targets and received rewards. It also holds the target
 * entries and the ids of the neighbouring lists. The properties only expose these values, turning
 * XorInt into int and TranslateModel into string.
 */
using System.Collections.Generic;

namespace President.Models
{
    public class PictureBookItemListModel : ModelBase
    {
        [SerializableField("id")]
        protected XorInt m_id;

        [SerializableField("headImageName")]
        protected TranslateModel m_headImageName;

        [TemporaryOptional]
        [SerializableField("discoveryImageName")]
        protected TranslateModel m_discoveryImageName;

        [SerializableField("capturedTargetCount")]
        protected int m_capturedTargetCount;

        [SerializableField("totalTargetCount")]
        protected int m_totalTargetCount;

        [SerializableField("receivedRewardCount")]
        protected int m_receivedRewardCount;

        [SerializableField("totalRewardCount")]
        protected int m_totalRewardCount;

        /// <summary>
        /// Serialized under the key "targets" and starts as an empty list. The property hands out
        /// this same list, so edits made through it change the model.
        /// </summary>
        [SerializableField("targets")]
        List<PictureBookItemModel> m_items = new List<PictureBookItemModel>();

        [Optional]
        [SerializableField("nextId")]
        protected XorInt m_nextId = 0;

        [SerializableField("previousId")]
        [Optional]
        protected XorInt m_previousId = 0;

        public PictureBookItemListModel()
        {
        }

        public int id { get { return m_id; } }

        public string headImageName { get { return m_headImageName; } }

        public string discoveryImageName { get { return m_discoveryImageName; } }

        public int capturedTargetCount { get { return m_capturedTargetCount; } }

        public int totalTargetCount { get { return m_totalTargetCount; } }

        public int receivedRewardCount { get { return m_receivedRewardCount; } }

        public int totalRewardCount { get { return m_totalRewardCount; } }

        public List<PictureBookItemModel> items { get { return m_items; } }

        public int nextId { get { return m_nextId; } }

        public int previousId { get { return m_previousId; } }
    }
}
