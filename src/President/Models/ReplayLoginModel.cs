/*
 * Rival-city login used to replay recorded actions. After deserialization it sets the acting user
 * from self, re-identified as the attacker.
 */
namespace President.Models
{
	using System.Collections.Generic;

	public class ReplayLoginModel : RivalCityLoginModel, IDeserializationHandler
	{
        [SerializableField("actions")]
        protected List<PresidentAction> m_actions;
        [SerializableField("attackerUserId")]
        protected int m_attackerUserId;

		public ReplayLoginModel() {}

        public List<PresidentAction> actions { get { return m_actions; } }

        /// <summary>
        /// Sets m_user from Duplicate(m_self), then replaces its id with the attacker's, so user
        /// differs from self only where this code changes it.
        /// </summary>
        public void OnDeserialize()
        {
            m_user = Duplicate(m_self);
            m_user.id = m_attackerUserId;
        }
	}
}
