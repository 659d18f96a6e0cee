/*
 * Shows player rankings in tabs for all players, the player's company, the opposing company and
 * friends, and loads more results as the list scrolls. Each server tab builds a
 * PlayerRankingAllList request from the view model's current page and whether last week is shown.
 * The response fills in the banner, players and end time, and opens the panel once. The Facebook
 * friends tab instead fetches friends through FacebookController, with the UI locked until its
 * completion event. Facebook handlers are added on entry and removed on leave, and OnChangeRanking
 * switches between this week and last week.
 */
using President.Models;
using President.Models.Apis;
using President.Tweening;
using President.ViewModels;
using President.Views;
using President.Networking;
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace President.App.MainStates
{
    public class PlayerRankingState : PlayingState 
    {
        private PlayerRankingViewModel m_viewModel;
        /// <summary>
        /// Set by SetLastWeekRankingFirst before entry and toggled by OnChangeRanking; every
        /// request passes it.
        /// </summary>
        private bool m_showLastWeek;

        [UsedImplicitly]
        public PlayerRankingState()
        {
        }
        
        protected override void EnterImpl()
        {
            m_viewModel = new PlayerRankingViewModel();
            m_viewModel.OnTab += OnTab;
            m_viewModel.OnScrollEnd += OnScrollEnd;
            m_viewModel.OnVisit += OnVisit;
            m_viewModel.OnChangeRanking += OnChangeRanking;
            m_viewModel.OnBanner += OnBanner;

            QueryInState(PlayerRankingViewModel.State.All);

            // These are removed in LeaveImpl, so the callbacks stop once the state is left.
            FacebookController.Instance.OnFetchComplete += FBOnFetchComplete;
            FacebookController.Instance.OnFetchProfilePictureComplete += FBOnFetchPictureComplete;
            
        }
        protected override void LeaveImpl()
        {
            FacebookController.Instance.OnFetchComplete -= FBOnFetchComplete;
            FacebookController.Instance.OnFetchProfilePictureComplete -= FBOnFetchPictureComplete;

        }

        public void SetLastWeekRankingFirst(bool lastweek)
        {
            m_showLastWeek = lastweek;
        }

        private void OnTab(object key)
        {
            // The tab key is parsed as a State name, so it must match one exactly.
            var state = ConvertStateType(key as string);
            m_viewModel.ChangeState(state);
            if(state == PlayerRankingViewModel.State.FBFriends)
            {
                // The connecting lock and the base panel lock are both held until
                // FBOnFetchComplete releases them.
                Core.LockerListExtensions.Lock(lockerControllers, SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
                Core.LockExtensions.Lock(m_basePanel);
                FacebookController.Instance.FetchFriends();
            }
            else
            {
                QueryInState(state);
            }
        }

        private void FBOnFetchComplete()
        {
            Core.LockerListExtensions.Unlock(lockerControllers, SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
            Core.LockExtensions.Unlock(m_basePanel);
            m_viewModel.PopulateFBFriends();
        }

        private void FBOnFetchPictureComplete()
        {
            // Picture updates that arrive after the player has left the friends tab are ignored.
            if(m_viewModel.state != PlayerRankingViewModel.State.FBFriends)
            {
                return;
            }
            m_viewModel.RefreshFBPictures();
        }

        private void OnScrollEnd()
        {
            // No request is made once the view model reports isEos.
            if(m_viewModel.isEos)
            {
                return;
            }
            QueryInState(m_viewModel.state);
        }

        private void QueryInState(PlayerRankingViewModel.State state)
        {
            PlayerRankingAllList api = null;
            UserModel user = Session.current.user;
            switch(state)
            {
                case PlayerRankingViewModel.State.All:
                    api = new PlayerRankingAllList(PlayerRankingAllList.Type.ALL, m_showLastWeek);
                    break;
                case PlayerRankingViewModel.State.MyCompany:
                    api = new PlayerRankingAllList(PlayerRankingAllList.Type.COMPANY, m_showLastWeek, user.company);
                    break;
                case PlayerRankingViewModel.State.EnemyCompany:
                    api = new PlayerRankingAllList(PlayerRankingAllList.Type.COMPANY, m_showLastWeek, user.company.GetOpposite());
                    break;
                // The default covers FBFriends and any other value, and requests the FRIEND type.
                default:
                    api = new PlayerRankingAllList(PlayerRankingAllList.Type.FRIEND, m_showLastWeek);
                    break;
            }

            // Falls back to page 1 when there is no view model yet.
            api.page = m_viewModel == null ? 1 : m_viewModel.page;
            Query(api);
        }
        private PlayerRankingViewModel.State ConvertStateType(string key)
        {
            return (PlayerRankingViewModel.State)Enum.Parse(typeof(PlayerRankingViewModel.State), key);
        }


        //処理
        public void Query(PlayerRankingAllList api)
        {
            // Every response refreshes the banner and end time and appends users; ShowPanel
            // creates the panel only on the first response.
            ProcessApi<PlayerRankingAllList.Response>(api, m =>
            {
                m_viewModel.SetBanner(m.banner.image);
                m_viewModel.SetLastRanking(m_showLastWeek);
                // The second argument is true when this page returned no users.
                m_viewModel.AppendPlayers(m.users, m.users.Count == 0);
                m_viewModel.SetEndAt(m.endAt);
                ShowPanel();
            });
        }

        public void OnVisit(UserRankModel rank)
        {
            // Visiting a player needs their version to be compatible; otherwise an update prompt
            // shows and the state does not change.
            if (!VersionContext.IsApplicationCompatibleWith(
                rank.user.compatibleVersion))
            {
                ShowUpdateRequiredPanel(() => { });
                return;
            }

            Core.StateMachineExtensions.State<Main>(manager).Enter<VisitFriendConnectionState>(s => s.SetUserModel(rank.user));
        }

        private void OnChangeRanking()
        {
            // ChangeState is called with the same tab, and then the list is requested again for
            // the toggled week.
            m_showLastWeek = !m_showLastWeek;
            m_viewModel.ChangeState(m_viewModel.state);
            QueryInState(m_viewModel.state);
        }

        public void OnBanner()
        {
            var api = new RankingReward();
            ProcessApi<RankingReward.Response>(api, m =>
            {
                var vm = new PlayerRankingRewardViewModel(m);
                // Closing or backing out of the reward panel leaves the whole state through Back,
                // not just the reward panel.
                var p = panels.Show<BasicPanel>("RankingRewardPanel", vm);
                p.OnRequestClose += Back;
                p.OnRequestBack += Back;
            });
        }

        private void ShowPanel()
        {
            // Only the first call creates the panel; later pages reuse it.
            if (m_basePanel != null)
            {
                return;
            }

            var panel = panels.Show<BasicPanel>("PlayerRankingPanel", m_viewModel);
            panel.OnRequestClose += Back;
            panel.OnRequestBack += Back;
            m_basePanel = panel;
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
            panels.Hide();
            Core.StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
        }
    }
}
