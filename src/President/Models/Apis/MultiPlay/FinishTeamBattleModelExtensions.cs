using System.Linq;
namespace President.Models.Apis.MultiPlay
{
    static class FinishTeamBattleModelExtensions
    {
        /// <summary>
        /// Index 0 is treated as the left team; with no teams this returns null.
        /// </summary>
        public static FinishTeamModel GetLeftTeam(this FinishTeamMultiModel finish)
        {
            return finish.m_teams.ElementAtOrDefault(0);
        }
        public static FinishTeamModel GetRightTeam(this FinishTeamMultiModel finish)
        {
            return finish.m_teams.ElementAtOrDefault(1);
        }
        /// <summary>
        /// Both teams must exist, or this throws a null reference; a draw is reported as false.
        /// </summary>
        public static bool IsLeftTeamWin(this FinishTeamMultiModel finish)
        {
            return finish.GetLeftTeam().totalPoint > finish.GetRightTeam().totalPoint;
        }
        public static bool IsDraw(this FinishTeamMultiModel finish)
        {
            return finish.GetLeftTeam().totalPoint == finish.GetRightTeam().totalPoint;
        }
    }
}
