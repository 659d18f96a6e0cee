/*
 * Records a moving monster's new grid position. The constructor truncates the happening's current
 * position to ints. PrepareImpl locks the monster, and ExecuteImpl calls Move with the action time
 * and the stored coordinates, then marks the session dirty. Each step returns false when the
 * happening id is not among the session's moving happenings.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableMoved, "怪獣位置更新")]
    public class MoveHappeningMoveAction : PresidentAction
    {
        [SerializableField("userHappeningId")] protected int m_userHappeningId;
        [SerializableField("x")] protected int m_x;
        [SerializableField("y")] protected int m_y;
 
        public MoveHappeningMoveAction()
        {
        }
        
        public MoveHappeningMoveAction(MoveHappeningModel happening)
        {
            m_userHappeningId = happening.userHappeningId;
            // The casts truncate, so a position of (4.9, 2.1) is sent as (4, 2).
            m_x = (int) happening.pos.x;
            m_y = (int) happening.pos.y;
        }
        
        public override bool PrepareImpl(UserModel context)
        {
            if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId)) { return false; }
            var monster = currentSession.happenings.moveHappenings[m_userHappeningId];
            Lock(monster);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // ExecuteImpl repeats the lookup from PrepareImpl and does not reuse the locked
            // instance.
            if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId)) { return false; }
            var monster = currentSession.happenings.moveHappenings[m_userHappeningId];
            monster.Move(time, m_x, m_y);
            currentSession.SetDirty();
            return true;
        }
    }
    
    public static class MoveHappeningMoveActionExtensions
    {
        public static MoveHappeningMoveAction MonsterMove(this IHasUserExecutor user, MoveHappeningModel happening)
        {
            var act = new MoveHappeningMoveAction(happening);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
