  
/*
 * Marks a mission finished, finishes it in the user's mission list and grants its reward. It then
 * raises the user's notice count by the number of BuildingReward entries in the mission's
 * definition. The Core extension skips executing for missions already flagged finished.
 */
namespace President.Models
{
    // ミッションがやった、と言われたとき
    [PresidentAction(ActionType.Mission_complete)]
    [NotSequencial]
    public class FinishMissionAction : SingleTargetAction<MissionModel>
    {
        public FinishMissionAction()
        {
        }

        public FinishMissionAction(MissionModel model)
            : base(model)
        {
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // A user with no mission list is treated as success, and nothing changes.
            if (user.missions == null)
            {
                return true;
            }

            var model = GetValue(user.missions);
            model.finished = true;
            user.missions.Finish(model);
            user.missions.GetReward(model);

            // やったぜアニメにしたいので
            int noticeNum = 0;
            // Example: rewards of two BuildingRewards and one coin reward add 2 to user.notice.
            foreach (Reward reward in model.def.rewards)
            {
                if (reward is BuildingReward)
                {
                    noticeNum++;
                }
            }
           user.notice += noticeNum;
           user.SetDirty();
            return true;
        }
    }
}

namespace Core
{
    using President.Models;

    internal static class FinishMissionExtensions
    {
        public static void FinishMission(this IHasUserExecutor user, MissionModel model)
        {
            if (model.finished)
            {
                return;
            }

            var action = new FinishMissionAction(model);
            UserActionExecutions.Execute<FinishMissionAction>(user, action);
        }
    }
}
