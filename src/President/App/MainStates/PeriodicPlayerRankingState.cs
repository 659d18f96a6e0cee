/*
 * Fetches the periodic player ranking through the single-API base and shows it in a managed panel.
 * The sound state is pushed when the panel appears and popped when OK is tapped. After that,
 * PlayerRankingState opens with last week's ranking shown first.
 */
using President.Models.Apis;
using President.Networking;
using President.ViewModels;
using President.Views;

namespace President.App.MainStates
{
    public class PeriodicPlayerRankingState : SingleApiState<PeriodicPlayerRanking.ResponseModel>
    {
        public PeriodicPlayerRankingState()
        {
        }

        protected override Api<PeriodicPlayerRanking.ResponseModel> CreateApi()
        {
            return new PeriodicPlayerRanking();
        }

        protected override PeriodicPlayerRanking.ResponseModel CreateDebugResponse()
        {
            // The debug response is an empty ResponseModel.
            return new PeriodicPlayerRanking.ResponseModel();
        }

        protected override void HandleResponse(PeriodicPlayerRanking.ResponseModel response)
        {
            Singleton<SoundManager>.I.Push();
            var vm = new PeriodicPlayerRankingViewModel(response);
            vm.OnOk += OnOk;
            panels.Manage(SingletonBehaviour<PanelManager>.Instance.Show<PanelPeriodicPlayerRanking>("PeriodicPlayerRankingPanel", vm));
        }

        public void OnOk()
        {
            Singleton<SoundManager>.I.Pop();
            Enter<PlayerRankingState>(s => s.SetLastWeekRankingFirst(true));
        }


    }


}
