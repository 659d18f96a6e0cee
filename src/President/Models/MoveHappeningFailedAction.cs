/*
 * Marks a moving monster as having failed. ExecuteImpl looks the monster up by happening id and
 * returns false if it is not in the session. Otherwise it calls Left, removes the monster from the
 * session's happenings and marks the session dirty. The extension builds the action from a
 * happening and runs it.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableFailed, "怪獣失敗")]
    public class MoveHappeningFailedAction : PresidentAction
    {
        /// <summary>
        /// Carries only the user happening id.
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

        public override bool ExecuteImpl(UserModel user)
        {
            if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId)) { return false; }
            var monster = currentSession.happenings.moveHappenings[m_userHappeningId];
            // The unbeaten monster leaves the city, and its removal takes it off the grid.
            monster.Left();
            // Left runs first, while the monster is still registered among the session's
            // happenings, and the removal follows it.
            currentSession.happenings.Remove(monster);
            currentSession.SetDirty();
            return true;
        }
    }
    
    public static class MoveHappeningFailedActionExtensions
    {
        public static MoveHappeningFailedAction MonsterFail(this IHasUserExecutor user, HappeningModel happening)
        {
            var act = new MoveHappeningFailedAction(happening);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
