namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableFailed, "怪獣失敗")]
    public class MoveHappeningFailedAction : PresidentAction
    {
        /// <summary>
        /// Carries only the user happening id; this class overrides neither PrepareImpl nor
        /// ExecuteImpl.
        /// </summary>
        [SerializableField("userHappeningId")]
        protected int m_userHappeningId;
 
        public MoveHappeningFailedAction()
        {
        }
        
        public MoveHappeningFailedAction(HappeningModel happening)
        {
            m_userHappeningId = happening.userHappeningId;
        }
    }
    
    public static class MoveHappeningFailedActionExtensions
    {
        public static MoveHappeningFailedAction MonsterFail(this IHasUserExecutor user, HappeningModel happening)
        {
            // The id is copied when the action is built.
            var act = new MoveHappeningFailedAction(happening);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
