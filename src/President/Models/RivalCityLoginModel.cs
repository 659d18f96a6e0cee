/*
 * Login model for visiting another player's city: self is the city's owner and user is the
 * logged-in player. The serializer supplies self and the timings, while user is set separately
 * through SetLoginUser, a subclass constructor or OnDeserialize. The version check follows the
 * owner's compatible version.
 */
namespace President.Models
{
    public class RivalCityLoginModel : LoginModel
    {
        [SerializableField("userAttackId", "攻撃ID"), TemporaryOptional]
        private int m_userAttackId;
        [SerializableField("self", "街を所有しているユーザ")]
        protected UserModel m_self;
        [SerializableField("prepareTimeDuration", "攻撃準備時間"), TemporaryOptional]
        protected System.TimeSpan m_prepareDuration = System.TimeSpan.FromSeconds(20);
        [SerializableField("attackTimeDuration", "攻撃時間"), TemporaryOptional]
        protected System.TimeSpan m_attackTimeDuration = System.TimeSpan.FromSeconds(30);

        public RivalCityLoginModel() { }

        public override UserModel user { get { return m_user; } }
        public int userAttackId { get { return m_userAttackId; } }
        public override UserModel self { get { return m_self; } }
        public System.TimeSpan prepareDuration { get { return m_prepareDuration; } }
        public System.TimeSpan attackTimeDuration { get { return m_attackTimeDuration; } }

        /// <summary>
        /// Stores the result of Duplicate rather than the reference that was passed in.
        /// </summary>
        public void SetLoginUser(UserModel user)
        {
            m_user = Duplicate(user);
        }

        protected UserModel m_user;

        /// <summary>
        /// Reads self, so m_self must be deserialized or set before this is used.
        /// </summary>
        public override int compatibleVersion { get { return self.compatibleVersion; } }
    }
}
