/*
 * Ends the session at its area setting's endAt by calling Finish(false), and schedules nothing
 * once the session is finished.
 */
namespace President.Models.Future
{
    public class FinishSessionCalculator : Takable<Session>
    {
        private Session m_session;

        public FinishSessionCalculator(Session session)
        {
            m_session = session;
        }

        protected override void Take(Session context)
        {
            context.Finish(false);
        }

        protected override Event GetNextEvent()
        {
            if (m_session.isFinished)
            {
                return Never;
            }
            // An endAt that has already passed is not clamped, but the calculator loop still
            // treats it as due.
            return new Event(m_session.areaSetting.endAt, m_session);
        }
    }
}
