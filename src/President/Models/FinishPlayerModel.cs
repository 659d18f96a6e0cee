/*
 * A player summary for the finish, either read from the server or built from a UserModel. It
 * exposes id, name, population, coin, area, passport and the follow flags through settable
 * properties. Experience is always 0, and region is a property outside the serialized data.
 */
namespace President.Models
{
    public class FinishPlayerModel : IMinimumUserModel, IUserRelationshipModel
    {
        [SerializableField("id", "ユーザーのID")]
        protected XorInt m_id;

        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [SerializableField("name", "ユーザーの名前")]
        protected string m_name;

        public string name
        {
            get { return m_name; }

            set { m_name = value; }
        }

        [SerializableField("people", "人口")]
        protected XorInt m_people;

        public int people
        {
            get { return m_people; }
            set { m_people = value; }
        }

        [SerializableField("coin", "コイン")]
        protected XorInt m_coin;

        public int coin
        {
            get { return m_coin; }
            set { m_coin = value; }
        }

        /// <summary>
        /// Fixed at 0 because the model carries no experience field.
        /// </summary>
        public int experience
        {
            get { return 0; }
        }

        [Optional]
        [SerializableField("areaId", "areaId")]
        protected XorInt m_areaId;
        
        public int areaId
        {
            get { return m_areaId; }
            set { m_areaId = value; }
        }

        [Optional]
        [SerializableField("passport", "パスポート")]
        protected PassportModel m_passport;

        public PassportModel passport
        {
            get { return m_passport; }
            set { m_passport = value; }
        }

        [Optional]
        [SerializableField("follow", "ユーザ　が　フォローしているかどうか")]
        protected bool m_follow;

        public bool follow
        {
            get { return m_follow; }
            set { m_follow = value; }
        }

        [SerializableField("follower", "ユーザ　を　フォローしているかどうか")]
        [Optional]
        protected bool m_follower;

        public bool follower
        {
            get { return m_follower; }
            set { m_follower = value; }
        }
        
        /// <summary>
        /// Not part of the serialized data; only set through the property.
        /// </summary>
        public string region { get; set; }

        public FinishPlayerModel() { }

        /// <summary>
        /// Copies id, name, current population, coin, passport and both follow flags from the user;
        /// areaId and region keep their defaults, so set them afterwards if they are needed. The
        /// user must not be null.
        /// </summary>
        public FinishPlayerModel(UserModel user)
        {
            this.m_id = user.id;
            this.m_name = user.name;
            this.m_people = user.population.currentPeople;
            this.m_coin = user.coin;
            m_passport = user.passport;
            m_follow = user.follow;
            m_follower = user.follower;
        }
    }
}
