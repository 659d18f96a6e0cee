/*
 * Holds the reply received after accepting presents: the optional user snapshot, the presents, and
 * two optional counters kept as XorInt and read back as plain ints.
 */
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// プレゼント受け取った時の返信
    /// </summary>
    public class AcceptModel
    {
        [SerializableField("user")][Optional]
        protected UserModel m_user;
        public UserModel user { get { return m_user; } }

        [SerializableField("gifts")]
        protected Presents m_presents;
        public Presents presents { get { return m_presents; } }

        /// <summary>
        /// Both shortcuts read through user, so they need the optional user field to be present in
        /// the reply.
        /// </summary>
        public Items items { get { return user.items; } }
        public StorageBuildings storages { get { return user.storageBuildings; } }

        [Optional]
        [SerializableField("acceptCount")]
        protected XorInt m_acceptCount;
        public int accpetNum { get { return (int)m_acceptCount; } }

        [Optional]
        [SerializableField("notice")]
        protected XorInt m_notice;

        public int notice { get { return (int)m_notice; } }
    }
}
