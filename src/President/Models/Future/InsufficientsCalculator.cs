/*
 * Base for reacting to the session's insufficient-resources record whenever it is marked dirty.
 * GetNextEvent fires at the current time while the record is dirty and unlocked; Take runs the
 * subclass Action and then clears the flag, so one dirty mark leads to one Action call.
 */
namespace President.Models.Future
{
    public abstract class InsufficientsCalculator : Takable<Session>
    {
        protected Session m_session;

        public InsufficientsCalculator(Session session)
        {
            m_session = session;
        }

        protected override void Take(Session session)
        {
            Action(session.buildings.insufficients);
            session.buildings.insufficients.isDirty = false;
        }

        protected override Event GetNextEvent()
        {
            if (Core.LockExtensions.IsLocked(m_session.buildings.insufficients) == false && m_session.buildings.insufficients.isDirty)
            {
                return new Event(TimeProvider.time, m_session);
            }
            return Never;
        }

        protected abstract void Action(InsufficientResources insufficients);
    }
}
