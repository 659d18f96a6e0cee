/*
 * Reports each dirty insufficient-resources record by executing an
 * UpdateInsufficientResourcesAction for the session user through UserActionExecutions.
 */
namespace President.Models.Future
{
    public class MultiInsufficientsCalculator : InsufficientsCalculator
    {
        public MultiInsufficientsCalculator(Session session) : base(session)
        {
        }

        protected override void Action(InsufficientResources insufficients)
        {
            UserActionExecutions.Execute(m_session.user, new UpdateInsufficientResourcesAction(insufficients));
        }
    }
}
