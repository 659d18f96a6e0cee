/*
 * Fetches the ranking reward data through the single-API base and shows it in a managed reward
 * panel. Close and back requests on the panel hide the managed panels and enter InGameState. A
 * back press does the same when ViewPanelsHide returns false.
 */
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using President.Views;

namespace President.App.MainStates
{
    public class PlayerRankingRewardState : SingleApiState<RankingReward.Response>
    {
        public PlayerRankingRewardState()
        {
        }

        protected override Api<RankingReward.Response> CreateApi()
        {
            return new RankingReward();
        }

        protected override void HandleResponse(RankingReward.Response response)
        {
            var vm = new PlayerRankingRewardViewModel(response);
            var panel = SingletonBehaviour<PanelManager>.Instance.Show<BasicPanel>("RankingRewardPanel", vm);
            panel.OnRequestClose += Back;
            panel.OnRequestBack += Back;
            panels.Manage(panel);
        }

        public override void OnBack()
        {
            if (ViewPanelsHide())
            {
                return;
            }
            Back();
        }

        private void Back()
        {
            // The managed panels are hidden before the state switches, so the reward panel does
            // not stay on screen.
            panels.Hide();
            Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
        }
    }
}
