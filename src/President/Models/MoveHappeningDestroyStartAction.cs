/*
 * Starts a monster's attack on the building held as this action's target. ExecuteImpl looks up the
 * monster by happening id in the current session. If the monster is found and is not already
 * attacking, it calls Attack with the building and the action time.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableDestroyStart, "怪獣破壊開始")]
    public class MoveHappeningDestroyStartAction : BuildingAction
    {
        [SerializableField("userHappeningId")]
        protected int m_userHappeningId;
 
        public MoveHappeningDestroyStartAction()
        {
        }
        
        public MoveHappeningDestroyStartAction(HappeningModel happening, BuildingModel building) : base(building)
        {
            m_userHappeningId = happening.userHappeningId;
        }
        
        public override bool ExecuteImpl(UserModel user)
        {
            // A missing monster is not treated as a failure: the action skips the attack and
            // returns true.
            if (Session.current.happenings.moveHappenings.ContainsKey(m_userHappeningId))
            {
                var monster = Session.current.happenings.moveHappenings[m_userHappeningId];
                // A second start on a monster that is already attacking fails instead of
                // restarting its attack.
                if (monster.isAttack) { return false; }
                var building = GetValue(user.buildings);
                monster.Attack(building, time);
            }
            return true;
        }
    }
    
    public static class MoveHappeningDestroyStartActionExtensions
    {
        public static MoveHappeningDestroyStartAction MonsterDestroyStart(this IHasUserExecutor user, HappeningModel happening, BuildingModel building)
        {
            var act = new MoveHappeningDestroyStartAction(happening, building);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
