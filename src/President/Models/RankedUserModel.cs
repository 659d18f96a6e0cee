/*
 * Adds a serialized, settable rank to a finish-player record.
 */
namespace President.Models
{
    public class RankedUserModel : FinishPlayerModel
    {
        [SerializableField("rank", "ランク")]
        protected XorInt m_rank;

        public RankedUserModel() : base() { }

        /// <summary>
        /// Copies the rank from the given user at construction; later rank changes on the user do
        /// not update it.
        /// </summary>
        public RankedUserModel(UserModel user) : base(user) 
        {
            m_rank = user.rank;
        }

        public int rank
        {
            get { return m_rank; }
            set { m_rank = value; }
        }
    }
}
