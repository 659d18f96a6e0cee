/*
 * Records a moving monster passing over and breaking a building held as the BuildingAction target.
 * The constructor stores the happening id and a new ability hash. ExecuteImpl returns false if the
 * monster is gone from the session. Otherwise it calls Pass with the building and the hash inside
 * a Modify scope, then marks the session dirty. The extension builds and runs the action.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableMoveDestroyed, "怪獣移動破壊")]
    public class MoveHappeningMoveDestoryedAction : BuildingAction
    {
        [SerializableField("userHappeningId")]
        protected int m_userHappeningId;
        
        [SerializableField("abilityHash")]
        protected string m_abilityHash;
 
        public MoveHappeningMoveDestoryedAction()
        {
        }
        
        public MoveHappeningMoveDestoryedAction(HappeningModel happening, BuildingModel building) : base(building)
        {
            m_userHappeningId = happening.userHappeningId;
            
            // Generated once and serialized, so the hash passed to Pass is fixed when the action
            // is created, not when it runs.
            m_abilityHash = HashGenerator.defaultGenerator.Generate();
        }

        public override bool ExecuteImpl(UserModel user)
        {
            if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId)) { return false; }
            var monster = currentSession.happenings.moveHappenings[m_userHappeningId];
            // The monster check comes first, so a missing happening returns before the building is
            // looked up.
            var building = GetValue(user.buildings);
            
            // The building passed through is the target held by this BuildingAction. It takes its
            // broken ability while it is unmanaged, so the indexers see it.
            using (user.buildings.Modify(building, true))
            {
                monster.Pass(building, m_abilityHash);
            }
            currentSession.SetDirty();
            return true;
        }
    }
    
    public static class MoveHappeningMoveDestoryedActionExtensions
    {
        public static MoveHappeningMoveDestoryedAction MonsterMoveDestroyed(this IHasUserExecutor user, HappeningModel happening, BuildingModel building)
        {
            var act = new MoveHappeningMoveDestoryedAction(happening, building);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
