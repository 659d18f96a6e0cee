/*
 * Support attack on a moving monster. Only the happening id is set by the constructor. The
 * reduceValue and attackValue fields are serialized but stay at zero on an action built here.
 * There is no prepare or execute override, so behavior comes from the PresidentAction base.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableSupport, "怪獣攻撃")]
    public class MoveHappeningSupportAction : PresidentAction
    {
        [SerializableField("userHappeningId")]
        protected int m_userHappeningId;
        
        [SerializableField("reduceValue")]
        protected int m_reduceValue;
        
        [SerializableField("attackValue")]
        protected int m_attackValue;
        
 
        public MoveHappeningSupportAction()
        {
        }

        
        public MoveHappeningSupportAction(HappeningModel happening)
        {
            m_userHappeningId = happening.userHappeningId;
        }
    }
    
    public static class MoveHappeningSupportActionExtensions
    {
        public static MoveHappeningSupportAction MonsterSupport(this IHasUserExecutor user, HappeningModel happening)
        {
            var act = new MoveHappeningSupportAction(happening);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
