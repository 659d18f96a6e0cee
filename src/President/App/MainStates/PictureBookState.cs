/*
 * Shows the picture book of items for an event and lets the player claim item rewards. With no
 * target set, it opens the book panel, wires its paging, click and close events, and loads the
 * list for m_eventId. The previous and next event ids from each response drive paging. With a
 * target set through SetUpTarget, it loads the list and opens the item window straight on that
 * item, with a jingle and the mob's sound. Accepting a reward requests it from the server and
 * refreshes both view models. In target mode, once no unopened reward is left, it plays the reward
 * animation and then returns to the game.
 */
using President.Binders;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;
using President.ViewModels;
using President.Views;
using UnityEngine;
using Reward = President.Models.Reward;

namespace President.App.MainStates
{
    public class PictureBookState : PlayingState
    {
        private int m_eventId;
        /// <summary>
        /// Both neighbour ids come from the last response; zero means there is no page in that
        /// direction.
        /// </summary>
        private int m_nextEventId;
        private int m_previousEventId;
        /// <summary>
        /// Zero means the plain book view; any other id opens that item's window directly.
        /// </summary>
        private int m_targetId;
        private PictureBookViewModel m_viewModel = new PictureBookViewModel();
        private PictureBookItemWindowViewModel m_windowViewModel = new PictureBookItemWindowViewModel();

        public PictureBookState()
        {
        }

        /// <summary>
        /// Must be called before entering; a nonzero targetId puts the state in target mode.
        /// </summary>
        public void SetUpTarget(int eventId, int targetId)
        {
            m_targetId = targetId;
            m_eventId = eventId;
        }

        protected override void EnterImpl()
        {
            // In target mode no book panel is created here; m_basePanel is set later, when the
            // response arrives.
            if (m_targetId == 0)
            {
                m_viewModel = new PictureBookViewModel();
                m_viewModel.OnRequestClose += OnClose;
                m_viewModel.OnClick += OnClick;
                m_viewModel.OnNext += OnNext;
                m_viewModel.OnPrevious += OnPrevious;
                var panel = GameUI.Instance.ShowPictureBook();
                m_basePanel = panel;
                panel.GetComponent<BindingContext>().SetViewModel(m_viewModel);
                m_windowViewModel.OnAccept += OnAccept;
                m_windowViewModel.OnModelTapped += OnModelTapped;
                FetchPictureBookItemList(true);
                panels.Manage(m_basePanel);
            }
            else
            {
                FetchPictureBookItemList(true);
            }
        }

        private void OnNext()
        {
            // A zero from the last response means there is no next event, so the tap is ignored.
            if (m_nextEventId == 0)
            {
                return;
            }
            m_eventId = m_nextEventId;
            FetchPictureBookItemList(true);
        }

        private void OnPrevious()
        {
            if (m_previousEventId == 0)
            {
                return;
            }
            m_eventId = m_previousEventId;
            FetchPictureBookItemList(true);
        }

        private void FetchPictureBookItemList(bool showLoading = false)
        {
            var api = new PictureBookItemList(m_eventId);
            // With showLoading the request is wrapped in WithNetwork; the retry arguments are the
            // same either way. Every call here passes true.
            if (showLoading)
            {
                WithNetwork(api.RequestWithRetry<PictureBookItemListModel>(OnReceivePictureBookItemList, 3, 0, 30), null);
            }
            else
            {
                api.RequestWithRetry<PictureBookItemListModel>(OnReceivePictureBookItemList, 3, 0, 30);
            }
        }

        private void OnReceivePictureBookItemList(Error error, PictureBookItemListModel items)
        {
            // On error nothing changes: the paging ids keep their earlier values and no window
            // opens.
            if (error.hasError)
            {
                return;
            }
            m_previousEventId = items.previousId;
            m_nextEventId = items.nextId;
            if (m_targetId == 0)
            {
                m_viewModel.SetItems(items);
                return;
            }

            // The sound state is pushed here and popped six seconds later. The jingle is scheduled
            // at 0 s and the mob sound at 2 s, and the pop is scheduled 4 s after that.
            Singleton<SoundManager>.I.Push();
            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 0f, () => Singleton<SoundManager>.I.PlaySE("143_jingle_get_event_reward"));
            m_windowViewModel.OnRequestClose += OnClose;
            m_windowViewModel.OnAccept += OnAccept;
            m_windowViewModel.OnModelTapped += OnModelTapped;
            // The target is looked up by id in the list that has just loaded.
            var model = items.items.Find(item => item.id == m_targetId);
            m_windowViewModel.SetModel(model);
            var window = SingletonBehaviour<PanelManager>.Instance.Show<PanelPictureBookItemWindow>("PictureBookItemWindowPanel", m_windowViewModel);
            m_basePanel = window;
            window.SetUp(PanelPictureBookItemWindow.OpenType.SPECIAL);
            panels.Manage(m_basePanel);
            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 2f, () =>
            {
                if (model.mobDef != null)
                {
                    Singleton<SoundManager>.I.PlaySE(model.mobDef.soundFile);
                }
                UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 4f, () => Singleton<SoundManager>.I.Pop());
            });
        }

        private void OnClick(object obj)
        {
            var item = obj as PictureBookItemModel;
            // The && binds tighter than ||, so an item is skipped when it is null, or when both
            // its amount and its received reward count are zero.
            if (item == null || item.amount == 0 && item.receivedRewardCount == 0)
            {
                return;
            }
            m_windowViewModel.SetModel(item);
            var window = SingletonBehaviour<PanelManager>.Instance.Show<PanelPictureBookItemWindow>("PictureBookItemWindowPanel", m_windowViewModel);
            panels.Manage(window);
        }

        private void OnAccept(object obj)
        {
            var item = obj as PictureBookItemModel;
            if (item == null)
            {
                return;
            }
            WithNetwork(Singleton<HttpManager>.Instance.GetReward(item.id, OnReceiveUpdateList), null);
        }

        private void OnModelTapped(object obj)
        {
            var mob = obj as MobDef;
            if (mob == null)
            {
                return;
            }
            // The sound is stopped before it plays, so each tap starts it anew.
            Singleton<SoundManager>.I.StopSE(mob.soundFile, 0f);
            Singleton<SoundManager>.I.PlaySE(mob.soundFile);
        }

        private void OnReceiveUpdateList(PictureBookItemListModel items)
        {
            // nextReward is read before SetModel replaces the window's model, so it is the reward
            // that was just claimed.
            Reward reward = m_windowViewModel.nextReward;
            m_viewModel.SetItems(items);
            var model = items.items.Find(item => item.id == m_windowViewModel.id);
            m_windowViewModel.SetModel(model);
            currentUser.notice += 1;
            // In book mode the window stays open after a claim. In target mode the state closes
            // with the animation only once no unopened reward remains.
            if (m_targetId != 0 && !model.hasUnopenedReward)
            {
                Close(true, reward);
            }
        }

        private void OnClose()
        {
            Close(false, null);
        }

        public override void OnBack()
        {
            // When ViewPanelsHide returns true the back press is used up by it, and the state
            // stays.
            if (ViewPanelsHide())
            {
                return;
            }
            Close(false, null);
        }

        private void Close(bool animateGetReward = false, Reward reward = null)
        {
            // With a reward, the base panel hides, the reward goes to the present effect under the
            // game UI, and InGameState is entered after 4 seconds. Otherwise the state leaves at
            // once.
            if (animateGetReward && reward != null)
            {
                var parent = gameUI.transform;
                m_basePanel.Hide();
                Singleton<ExpStarController>.Instance.AddRewardToPresent(parent, reward);
                UnityUtils.InvokeAfterSeconds(SingletonBehaviour<Main>.Instance, 4f, () => Enter<InGameState>());
            }
            else
            {
                Enter<InGameState>();
            }
        }
    }
}
