/*
 * Finds the highest team level that the team's current people reach and, when that level is above
 * the present one, runs a TeamLevelUpAction for it on the user's behalf.
 */
namespace President.Models
{
    static class TeamLevelUpActionExtensions
    {
        static Logger logger = new Logger("president.models.level_up_action_extensions");
        /// <summary>
        /// レベルアップ可能かどうかの判定と、更新後のレベルの返却。
        /// </summary>
        public static Defs.TeamLevelDef CanLevelUp(this TeamModel team)
        {
            var nowLevel = team.level;
            // This climbs several levels at once: from a level whose next three levels need 50, 80
            // and 120 people, a team of 90 stops after two steps.
            while (true)
            {
                var nextLevel = nowLevel.GetNextLevel();
                if (nextLevel == null)
                {
                    break;
                }
                if (TeamModel.GetCurrentPeople(team) < nextLevel.people)
                {
                    break;
                }
                nowLevel = nextLevel;
            }

            // null means no step was taken.
            return team.level != nowLevel ? nowLevel : null;
        }

        /// <summary>
        /// レベルアップが可能かどうか探測し、可能な場合は、レベル更新処理のAPIを得る。
        /// 不可能な場合はnullを返す。
        /// </summary>
        public static TeamLevelUpAction TryLevelUp(this UserModel user, TeamModel team)
        {
            var nextLevel = CanLevelUp(team);
            if (nextLevel != null)
            {
                return UserActionExecutions.Execute(user, new TeamLevelUpAction(team, nextLevel));
            }
            return null;
        }
    }
}
