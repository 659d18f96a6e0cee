/*
 * Wraps an optional user received for an open area.
 */
namespace President.Models
{
    public class OpenAreaModel
    {
        [SerializableField("user"), Optional]
        protected UserModel m_user;

        public OpenAreaModel() { }

        public UserModel user { get { return m_user; } }
    }
}
