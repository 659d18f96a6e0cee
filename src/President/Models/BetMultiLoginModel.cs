/*
 * A multiplayer login reply for a betting viewer, plus DisableFb, a set of four optional flags.
 * After the base deserialization, the received self user is added to the other users. A new viewer
 * user with id -1 and the same area hash then serves as self.
 */
namespace President.Models
{
    public class BetMultiLoginModel : MultiLoginModel
    {
        [SerializableField("betInfo")]
        protected BetInfo m_betInfo;

        private UserModel m_viewer;

        public BetInfo betInfo { get { return m_betInfo; } }

        public override UserModel self
        {
            get { return m_viewer; }
        }

        public override void OnDeserialize()
        {
            base.OnDeserialize();
            m_otherUsers.Add(m_self);
            m_viewer = new UserModel(-1 , m_self.currentAreaHash);
        }
    }

	public class DisableFb
	{
		[Optional]
		[SerializableField("login")]
		public bool login;

		[Optional]
		[SerializableField("invite")]
		public bool invite;

		[Optional]
		[SerializableField("friendsRank")]
		public bool friendsRank;

		[Optional]
		[SerializableField("share")]
		public bool share;
	}
}
