/*
 * Stores the mission given to Setup and passes it to MissionState's Setup when Finish enters that
 * state; entering does nothing.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.App.MainStates
{
    public class MissionBeforeTalkState : PlayingState
    {
        MissionModel m_mission;

        public void Setup(MissionModel mission)
        {
            m_mission = mission;
        }

        protected override void EnterImpl()
        {
        }

        private void Finish()
        {
            this.Enter<MissionState>(x =>
            {
                x.Setup(m_mission);
            });
        }
    }
}
