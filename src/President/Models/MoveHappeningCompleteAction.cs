/*
 * Reports a moving monster happening as defeated, carrying only the user happening id taken from
 * the happening. It overrides neither prepare nor execute, so any effect comes from the
 * PresidentAction base. The extension builds it and runs it through UserActionExecutions.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableComplete, "怪獣討伐")]
    public class MoveHappeningCompleteAction : PresidentAction
    {
        [SerializableField("userHappeningId")] protected int m_userHappeningId;
 
        public MoveHappeningCompleteAction()
        {
        }
        
        public MoveHappeningCompleteAction(HappeningModel happening)
        {
            m_userHappeningId = happening.userHappeningId;
        }
    }
    
    public static class MoveHappeningCompleteActionExtensions
    {
        public static MoveHappeningCompleteAction MonsterComplete(this IHasUserExecutor user, HappeningModel happening)
        {
            var act = new MoveHappeningCompleteAction(happening);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
