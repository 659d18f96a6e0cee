/*
 * Shared base for logged-in play models, holding the fields that both single and multiplayer
 * logins send: the user, notice count, settings, review flag, area abilities and store limits.
 * XorInt fields convert to int in the getters, and the compatible version comes from the app
 * environment unless a subclass overrides it.
 */
namespace President.Models
{
    public abstract class PlayingLoginModel: LoginModel
    {
        [SerializableField("user")]
        protected UserModel m_self;
        [SerializableField("notice")]
        protected XorInt m_notice;
        [SerializableField("setting")]
        protected SettingModel m_setting;
        [Optional, SerializableField("underReview")]
        protected bool m_underReview;

        /// <summary>
        /// Optional fields start as empty objects, so the getters return non-null values even when
        /// the server omits them.
        /// </summary>
        [Optional, SerializableField("abilities", "範囲系アビリティ")]
        protected AreaAbilities m_areaAbilities = new AreaAbilities();
        [Optional, SerializableField("storeLimit")]
        protected StoreLimitModel m_storeLimit = new StoreLimitModel();

        protected PlayingLoginModel() { }

        public override UserModel self { get { return m_self; } }
        public override AreaAbilities areaAbilities { get { return m_areaAbilities; } }
        public override int notice { get { return m_notice; } }
        public SettingModel setting { get { return m_setting; } }
        public StoreLimitModel storeLimit { get { return m_storeLimit; } }
        public bool underReview { get { return m_underReview; } }
        public override int compatibleVersion { get { return App.Env.compatibilityVersion; } }
    }
}
