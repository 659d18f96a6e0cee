/*
 * Pushes updated condition progress for a mission. The constructor snapshots the mission's
 * progress list, which is serialized. ExecuteImpl returns true without change if the user has no
 * mission collection. Otherwise it finds the mission and passes that list to UpdateCondition. The
 * Core factory builds and runs the action.
 */
using System.Collections.Generic;

namespace President.Models
{
    [NotSequencialAttribute]
    [PresidentAction(ActionType.Mission_update)]
    public class UpdateMissionAction : SingleTargetAction<MissionModel>
    {
        [SerializableField("progresses")]
        protected List<MissionConditionProgressModel> m_progresses;

        public UpdateMissionAction() {}

        public UpdateMissionAction(MissionModel model) : base(model)
        {
            m_progresses = model.progresses;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            if (user.missions == null) return true;
            var mission = GetValue(user.missions);
            // The list applied here is the snapshot taken at construction, not the mission's
            // progress at execution time.
            user.missions.UpdateCondition(mission, m_progresses);
            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    ///<summary>
    ///President.Models.UpdateMissionAction用のModelActionFactory
    ///</summary>
    static internal class UpdateMissionExtensions
    {
        public static UpdateMissionAction UpdateMission(this IHasUserExecutor user, MissionModel mission)
        {
            var act = new UpdateMissionAction(mission);
            return UserActionExecutions.Execute(user, act);
        }
    }
}
