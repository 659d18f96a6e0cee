/*
 * Ends a monster's destruction of a building. The constructor records the happening id and a
 * freshly generated ability hash. PrepareImpl locks the monster if it is still in the session.
 * ExecuteImpl looks the monster up again and calls Destruction with the hash inside a Modify scope
 * on the monster's building. Both steps return false when the id is no longer in moveHappenings.
 */
namespace President.Models
{
    [MultiPlayActionAttribute(false)]
    [PresidentAction(ActionType.Happening_movableDestroyEnd, "怪獣建物破壊終了")]
    public class MoveHappeningDestroyEndAction : PresidentAction
    {
        [SerializableField("userHappeningId")]
        protected int m_userHappeningId;
        
        [SerializableField("abilityHash")]
        protected string m_abilityHash;
 
        public MoveHappeningDestroyEndAction()
        {
        }
        
        public MoveHappeningDestroyEndAction(HappeningModel happening)
        {
            m_userHappeningId = happening.userHappeningId;
            // The hash is made once at construction and serialized, so every run of this action
            // passes the same value to Destruction.
            m_abilityHash = HashGenerator.defaultGenerator.Generate();
        }
        
        public override bool PrepareImpl(UserModel user)
        {
            if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId)) { return false; }
            var happening = currentSession.happenings.moveHappenings[m_userHappeningId];
            Lock(happening);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // ExecuteImpl repeats the lookup on its own and fails without touching any building
            // when the id is gone.
            if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId)) { return false; }
            var monster = currentSession.happenings.moveHappenings[m_userHappeningId];
            
            // The broken building takes its ability while it is unmanaged, so the indexers see it.
            using (user.buildings.Modify(monster.building, true))
            {
                monster.Destruction(m_abilityHash);
            }
            return true;
        }
    }
    
    public static class MoveHappeningDestroyEndActionExtensions
    {
        public static MoveHappeningDestroyEndAction MonsterDestroyEnd(this IHasUserExecutor user, HappeningModel happening)
        {
            var act = new MoveHappeningDestroyEndAction(happening);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
