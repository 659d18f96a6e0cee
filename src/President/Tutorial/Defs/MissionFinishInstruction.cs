/*
 * Tutorial step that marks the serialized mission as finished for the current user. It looks up
 * the user's mission record for the referenced definition and passes that record to the finish
 * extension.
 */
using UnityEngine;
using System.Security.Cryptography;
using President.Models.Defs;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.MISSION_FINISH)]
    [DescribeAttribute("システム/Mission/MISSION_FINISH")]
    public class MissionFinishInstruction : TutorialInstruction
    {
        [SerializableField("missionId")]
        Def<MissionDef>.Ref m_def;

        public MissionFinishInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            Core.FinishMissionExtensions.FinishMission(facade.currentUser, facade.currentUser.missions.GetUserMission(m_def.Value));
        }
    }

}
