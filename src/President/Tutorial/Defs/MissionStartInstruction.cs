/*
 * Tutorial step that starts the serialized mission for the current user. It looks up the user's
 * mission record for the referenced definition and passes that record to the start extension.
 */
using UnityEngine;
using System.Security.Cryptography;
using President.Models.Defs;
using Grd = President.Grid;

namespace President.Tutorial.Defs
{
    [DescribeAttribute("システム/Mission/MISSION_START")]
    [SubClass(TutorialInstructionType.MISSION_START)]
    public class MissionStartInstruction : TutorialInstruction
    {
        [SerializableField("missionId")]
        Def<MissionDef>.Ref m_def;

        public MissionStartInstruction()
        {
        }

        public override void Execute(TutorialController controller)
        {
            Core.StartMissionExtensions.StartMission(facade.currentUser, facade.currentUser.missions.GetUserMission(m_def.Value));
        }
    }

}
