/*
 * Starts a mission. The constructor snapshots the mission's progress list for serialization.
 * ExecuteImpl returns true without change when the user has no mission collection. It returns
 * false when the mission has already started, and otherwise calls Accept. The stored progress list
 * is not read during execute.
 */
using System.Collections.Generic;

namespace President.Models
{
    [NotSequencialAttribute]
    [PresidentAction(ActionType.Mission_start)]
    public class StartMissionAction : SingleTargetAction<MissionModel>
    {
        [SerializableField("progresses")]
        protected List<MissionConditionProgressModel> m_progresses;

        public StartMissionAction() {}

        public StartMissionAction(MissionModel model) : base(model)
        {
            m_progresses = model.progresses;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            if (user.missions == null) return true;
            var mission = GetValue(user.missions);
            // Rejecting a mission that has already started keeps Accept from running twice on it.
            if (mission.started) return false;
            user.missions.Accept(mission);
            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    ///<summary>
    ///President.Models.StartMissionAction用のModelActionFactory
    ///</summary>
    static internal class StartMissionExtensions
    {
        public static StartMissionAction StartMission(this IHasUserExecutor user, MissionModel mission)
        {
            var act = new StartMissionAction(mission);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
