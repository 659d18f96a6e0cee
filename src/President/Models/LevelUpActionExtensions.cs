/*
 * Checks whether the user's population reaches the next level and, if it does, runs a
 * LevelUpAction for that level through UserActionExecutions.Execute.
 */
using President.Models.Defs;

namespace President.Models
{
    static class LevelUpActionExtensions
    {
        static Logger logger = new Logger("president.models.level_up_action_extensions");
        /// <summary>
        /// レベルアップ可能かどうかの判定と、更新後のレベルの返却。
        /// </summary>
        public static LevelDef CanLevelUp(this UserModel user)
        {
			var nextLevel = user.level.GetNextLevel();
            // Only the single next level is checked, and reaching the threshold exactly counts:
            // 100 people against a next level that needs 100 qualifies. A null next level gives
            // null.
            if (nextLevel != null && user.population.currentPeople >= nextLevel.people)
                return nextLevel;
            return null;
        }

        /// <summary>
        /// レベルアップが可能かどうか探測し、可能な場合は、レベル更新処理のAPIを得る。
        /// 不可能な場合はnullを返す。
        /// </summary>
        public static LevelUpAction TryLevelUp(this UserModel user)
        {
            var nextLevel = CanLevelUp(user);
            if (nextLevel != null)
            {
                return UserActionExecutions.Execute(user, new LevelUpAction(nextLevel));
            }
            return null;
        }
    }
}
