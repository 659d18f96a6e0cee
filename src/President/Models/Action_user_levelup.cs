/*
 * Raises the user to the next level. PrepareImpl locks the user, and ExecuteImpl sets the level,
 * emits LEVEL_UP and unlocks. CanLevelUp checks population against the next level, and TryLevelUp
 * executes only when that check passes.
 */
using Core;
using President.Models;
using President.Models.Defs;


namespace President.Models
{
    [PresidentAction(ActionType.User_levelup)]
    [MultiPlayAction(false)]
    public class LevelUpAction : PresidentAction
    {
        [SerializableField("levelId")]
        private Def<LevelDef>.Ref m_level;

        // for Server (from json)
        public LevelUpAction()
        {
        }

        public LevelUpAction(LevelDef level)
        {
            m_level = level.Reference;
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(user);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            user.level = m_level.Value;
            if (Session.current.isMulti)
            {
                // Effective level is only recalculated in multiplayer.
                user.UpdateEffectiveLevel();
            }
            user.Emit(UserModel.EventType.LEVEL_UP, user.level);

            //モデルの作り直し
            Unlock(user);
            return true;
        }
    }
}

namespace Core
{
    internal static class LevelUpExtensions
    {
        static Logger logger = new Logger("president.models.level_up_action_extensions");

        /// <summary>
        /// Checks only one step ahead. For example, if the next level needs 500 people and the user
        /// has 480, it returns null.
        /// </summary>
        public static LevelDef CanLevelUp(this UserModel user)
        {
            var newLevel = user.level.GetNextLevel();
            if (newLevel != null && user.population.currentPeople >= newLevel.people)
            {
                return newLevel;
            }
            return null;
        }

        /// <summary>
        /// Returns null without executing anything when no level-up is due.
        /// </summary>
        public static LevelUpAction TryLevelUp(this UserModel user)
        {
            LevelDef next = user.CanLevelUp();
            if (next != null)
            {
                return user.Execute(new LevelUpAction(next));
            }
            return null;
        }

    }
}
