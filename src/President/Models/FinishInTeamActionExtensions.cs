
/*
 * Two thin wrappers over UserActionExecutions.Execute that take the same Session: FinishInTeam
 * builds a FinishInTeamAction and ProgressInTeam builds a ProgressInTeamAction, and each returns
 * the action as Execute gives it back.
 */
namespace President.Models
{
    static class FinishInTeamActionExtensions
    {
        /// <summary>
        /// チーム内で助太刀込みでのバトル終了処理。
        /// </summary>
        public static FinishInTeamAction FinishInTeam(this UserModel user, Session session)
        {
            return UserActionExecutions.Execute(user, new FinishInTeamAction(session));
        }

        public static ProgressInTeamAction ProgressInTeam(this UserModel user, Session session)
        {
            return UserActionExecutions.Execute(user, new ProgressInTeamAction(session));
        }
    }
}
