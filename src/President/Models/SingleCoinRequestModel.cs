/*
 * Holds the user's coin count and coin exchange limit, both stored as XorInt and read as int.
 */
namespace President.Models
{
    public class SingleCoinRequestModel
    {
        [SerializableField("userCoin")]
        protected XorInt m_userCoin;
        [SerializableField("exchangeLimitCoin")]
        protected XorInt m_exchangeLimitCoin;

    	public int userCoin {
        	get { return m_userCoin; }
    	}
        public int exchangeLimitCoin {
            get { return m_exchangeLimitCoin; }
        }
    }
}
