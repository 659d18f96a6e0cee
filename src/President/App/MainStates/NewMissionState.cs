/*
 * Runs the common mission-creation tutorial instructions and, once they complete, returns to
 * InGameState.
 */
using President.Models;
using President.Tutorial;
using President.Views;

namespace President.App.MainStates
{
    public class NewMissionState : PlayingState
    {
        public NewMissionState()
        {
        }

        protected override void EnterImpl()
        {
            var newMission = SerializableAsset<Instructions>.Get("COMMON_MISSION_CREATE_INSTRUCTION");
            SingletonBehaviour<TutorialController>.Instance.ExecuteInstruction(newMission);

            // The state does not leave at once; it waits on the instructions.
            WaitForInstructionsComplete(() => Enter<InGameState>());
        }
    }
}
