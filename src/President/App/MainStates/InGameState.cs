/*
 * Runs the main in-city play screen. On entry it subscribes handlers to view-model, UI, polling,
 * panel and mob events, and most handlers just switch to a sub-state with Enter, or to a top-level
 * state through manager.State<Main>(). Leaving removes those handlers, closes the menus, stops the
 * friend-visiting coroutine and destroys the end-of-PvP logo. Each Update drives a countdown logo
 * and sounds near the end of a multi or rival-city session and ends the session once it is over.
 * Outside tutorials, Update takes one queued event per call and routes it to a state; during a
 * tutorial only a level-up at the head of the queue is handled.
 */
using Core;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Views;
using President.Networking;
using President.Tutorial;
using President.Grid;

namespace President.App.MainStates
{
	using President.Models.WebPage;

    public class InGameState : PlayingState
	{
		/// <summary>
		/// Countdown logo, created once when six or fewer seconds remain, reused on later frames
		/// and destroyed in LeaveImpl.
		/// </summary>
		UnityEngine.GameObject logoPvpEnd;
		/// <summary>
		/// Last whole-second countdown value seen by Update, so each second's sound plays once
		/// instead of on every frame.
		/// </summary>
		int prevPvpCount = 0;
		
		public InGameState() : base()
		{
		}

        public override bool isReadyForNotify
        {
            get { return true; }
        }

		/// <summary>
		/// The handlers added here are removed by LeaveImpl, but only while gameUI is still present
		/// there.
		/// </summary>
		protected override void EnterImpl()
		{
			facade.PermitSE();

			//----
			PollingController.Instance.OnFriendEvent += FriendEvent;
			
			gameUI.viewModel.OnBattle += OnBattle;
			gameUI.viewModel.OnMap += OnMap;
			gameUI.viewModel.OnSetUp += OnSetUp;
			gameUI.viewModel.OnSetUpLog += OnSetupLog;
			gameUI.viewModel.OnSetUpNews += OnSetUpNews;
			gameUI.viewModel.OnSetUpHelp += OnSetUpHelp;
            gameUI.viewModel.OnSetUpHelpForTeamPvP += OnSetUpHelpForTeamPvP;
			gameUI.viewModel.OnShowProgressForTeamPvP += OnShowProgressForTeamPvP;
			
			gameUI.viewModel.OnOpenPictureBook += OnOpenPictureBook;
			gameUI.viewModel.OnOpenProfile += OnOpenProfile;
			gameUI.viewModel.OnAchievement += OnAchievement;
			gameUI.viewModel.OnShop += OnShop;
			gameUI.viewModel.OnHome += OnHome;
			gameUI.viewModel.OnMission += OnMission;
			gameUI.viewModel.OnUpgrade += OnUpgrade;
			gameUI.viewModel.OnLevelUp += OnLevelUp;
			gameUI.viewModel.OnView += OnView;
			gameUI.viewModel.OnFriend += OnFriend;
			gameUI.viewModel.OnGoToRivalCity += OnGoToRivalCity;
			gameUI.viewModel.OnPresent += OnPresent;
			gameUI.viewModel.OnStorage += OnStorage;
			gameUI.viewModel.OnExtendArea += OnExtendArea;
			gameUI.viewModel.OnEdit += OnEdit;
			PanelManager.Instance.OnPanelShow += OnPanelShow;
			gameUI.viewModel.OnFollow += OnFollow;
			gameUI.viewModel.OnUnfollow += OnUnfollow;
			gameUI.OnShipping += OnShipping;
			gameUI.OnMarket += OnMarket;
			gameUI.OnInfoWindow += OnInfoWindow;
			gameUI.viewModel.OnCamera += OnCamera;
			gameUI.viewModel.OnRanking += OnRanking;

			MobController.Instance.OnEvent += OnMobEvent;

			// The reserved hunt is synced only when a friend exists or multiplayer is ready, and
			// never while viewing a rival city.
			if (Session.current.isExistFriend || MultiPlayManager.Instance.isReady)
			{
				if (Session.current.reservedHunt != null && !Session.current.isRivalCity)
				{
					Core.HuntSyncExtensions.HuntSync(Session.current.user,
						Session.current.reservedHunt,
						Session.current.self);
				}
			}

			// Fetches multiplayer status only while Session.current.multi is null, in the player's
			// own single-player city; SetDirty makes the view model pick up the new model.
			if (Session.current.multi == null && Session.current.isMyCity && !Session.current.isMulti && !Session.current.isRivalCity)
			{
				ProcessApi(new GetMultiPlayStatus(), (MultiPlayStatusModel model)=>
				{
					Session.current.multi = model;
					
					gameUI.viewModel.SetDirty();
				});
			}

			gameUI.AreaDirectionArrowButton.RefreshAreaArrowButton();
			ageVerfication.Refrash();

			// Calls Update once on entry instead of waiting for the next frame.
			Update();
		}

		void OnRanking()
		{
			// Ranking is ignored while a tutorial is running.
			if (TutorialController.Instance.processing)
			{
				return;
			}
			
			Enter<PlayerRankingState>();
		}

		void OnCamera()
		{
			var model = Session.current.shareScreenShotModel;
			// The share screen opens only when the session holds a screenshot model; it passes the
			// model's reward, null as the second argument, and the model itself.
			if (model != null)
			{
				Enter<ShareScreenShotState>(p => p.Set(model.reward, null, model));
			}
		}

		void TryEnterGreeting()
		{
			// Reached from queued VisitorEvents; the greeting is skipped when multiplayer is
			// ready, when viewing a friend, or in a multi session.
			if (!MultiPlayManager.Instance.isReady && !Session.current.isFriendView && !Session.current.isMulti)
			{
				Enter<GreetFriendConnectionState>();
			}			
		}

		protected override void LeaveImpl()
		{
			// The removals are skipped when gameUI no longer evaluates as present; MobController's
			// singleton gets its own null check.
			if (gameUI)
			{
				PollingController.Instance.OnFriendEvent -= FriendEvent;
				
				gameUI.viewModel.OnBattle -= OnBattle;
				gameUI.viewModel.OnMap -= OnMap;
				gameUI.viewModel.OnSetUp -= OnSetUp;
				gameUI.viewModel.OnSetUpLog -= OnSetupLog;
				gameUI.viewModel.OnSetUpNews -= OnSetUpNews;
				gameUI.viewModel.OnOpenPictureBook -= OnOpenPictureBook;
				gameUI.viewModel.OnOpenProfile -= OnOpenProfile;
				gameUI.viewModel.OnSetUpHelp -= OnSetUpHelp;
				gameUI.viewModel.OnSetUpHelpForTeamPvP -= OnSetUpHelpForTeamPvP;
				gameUI.viewModel.OnShowProgressForTeamPvP -= OnShowProgressForTeamPvP;
				gameUI.viewModel.OnAchievement -= OnAchievement;
				gameUI.viewModel.OnShop -= OnShop;
				gameUI.viewModel.OnHome -= OnHome;
				gameUI.viewModel.OnMission -= OnMission;
				gameUI.viewModel.OnUpgrade -= OnUpgrade;
				gameUI.viewModel.OnLevelUp -= OnLevelUp;
				gameUI.viewModel.OnView -= OnView;
				gameUI.viewModel.OnFriend -= OnFriend;
				gameUI.viewModel.OnGoToRivalCity -= OnGoToRivalCity;
				gameUI.viewModel.OnPresent -= OnPresent;
				gameUI.viewModel.OnStorage -= OnStorage;
				gameUI.viewModel.OnExtendArea -= OnExtendArea;
				gameUI.viewModel.OnEdit -= OnEdit;
				PanelManager.Instance.OnPanelShow -= OnPanelShow;
				gameUI.viewModel.OnFollow -= OnFollow;
				gameUI.viewModel.OnUnfollow -= OnUnfollow;
				gameUI.OnShipping -= OnShipping;
				gameUI.OnMarket -= OnMarket;
				gameUI.OnInfoWindow -= OnInfoWindow;
				gameUI.viewModel.OnCamera -= OnCamera;
				gameUI.viewModel.OnRanking -= OnRanking;
				
				if (MobController.Instance != null)
				{
					MobController.Instance.OnEvent -= OnMobEvent;
				}

				// メニュー閉じる
				if (gameUI.MenuButton != null)
				{
					gameUI.MenuButton.opened = false;
				}
				
				if (gameUI.ChatButton != null)
				{
					gameUI.ChatButton.Toggle = false;
				}
				
				gameUI.viewModel.CloseMinorUI();
			}

			// This and the steps below run whether or not gameUI passed the check above.
			gameUI.AreaDirectionArrowButton.hide();

			// StopCoroutine with a string stops only coroutines started with that same name.
			StopCoroutine("PollingFriendVisiting");

			// Clearing the field lets a later entry create a fresh logo.
			if(logoPvpEnd != null){
				UnityEngine.Object.Destroy(logoPvpEnd.gameObject);
				logoPvpEnd = null;
			}
		}

		/// <summary>
		/// Any panel shown in this state collapses the menu, the chat toggle and the minor UI, as
		/// LeaveImpl does.
		/// </summary>
		void OnPanelShow(Panel obj)
		{
			// メニュー閉じる
			if (gameUI.MenuButton != null)
			{
				gameUI.MenuButton.opened = false;
			}
				
			if (gameUI.ChatButton != null)
			{
				gameUI.ChatButton.Toggle = false;
			}
			
			gameUI.viewModel.CloseMinorUI();
		}

		void OnBattle()
		{
			// In a multi session, battle first asks to return to single play; otherwise it goes
			// straight to matching through the Main state.
			if (Session.current.isMulti)
			{
				Enter<ConfirmReturnToSingleState>();
			}
			else
			{
				manager.State<Main>().Enter<MatchingState>();
			}
		}

		void OnMap()
		{
			// Outside a multi session the map button does nothing here.
			if (Session.current.isMulti)
			{
				Enter<ConfirmReturnToSingleState>();
			}
		}

		void OnFriend()
		{
			// 友達を開く
			if (Session.current.isFriendView)
			{
				Enter<FriendSelectState>();
			}
			// 友達を訪ねる
			else
			{
				Enter<SelectDestinationState>();
			}
		}

		void OnGoToRivalCity()
		{
			// Checks run in order: the attack tutorial must be finished, then at least one
			// attacker must have a count above zero. Only then does it attack again or ask to
			// confirm the trip.
			var taskTutorialDef = SceneDef.Get("TUTORIAL_ATTACK_UNLOCK_INSTRUCTION");
			
			if (!taskTutorialDef.IsFinish(Session.current.user))
			{
				var instructions = SerializableAsset<Instructions>.Get("TUTORIAL_ATTACK_INSTRUCTION");
				// With the tutorial unfinished, it runs the instructions and locks panels
				// globally, and enters no state.
				TutorialController.Instance.ExecuteTutorial(instructions);
				
				lockerControllers.Lock(PanelBase.GlobalLock);
				return;
			}
			
			if (!Session.current.user.items.GetAttackers().Any(a => a.count > 0))
			{
				string message = GameString.GetString(Message.Common_msg.HAVE_NO_ATTACKER);
				// Dismissing the alert re-enters InGameState through the Main state.
				GameUI.Instance.ShowAlertDialog(message, () =>
				                                {
					manager.State<Main>().Enter<InGameState>();
				});
				return;
			}
			
			// Already in a rival city, it sends AttackEntry with the current retry count. On
			// success it raises the count and connects with the returned relationship model.
			if (Session.current.isRivalCity)
			{
				var retryCount = AttackerController.Instance.attackRetryCount;
				var entry = new AttackEntry(retryCount);
				
				ProcessApi<UserRelationshipModel>(
					entry,
					m =>
					{
						AttackerController.I.attackRetryCount++;
						manager.State<Main>().Enter<VisitFriendConnectionState>(s => s.SetUserModel(m, false, true));
					});
			}
			else
			{
				manager.State<Main>().Enter<ConfirmGoToRivalCityState>();
			}
		}

		void OnSetUp()
		{
			// 設定を開く
			Enter<global::President.App.MainStates.SetUpStates.SetUpState>();
		}

		void OnSetupLog()
		{
			// ログを開く
			Enter<global::President.App.MainStates.SetUpStates.LogState>();
		}

		void OnSetUpNews()
		{
			// お知らせを開く
			Enter<global::President.App.MainStates.SetUpStates.WebViewState>(
				state => state.Initialize(new News(), CloseOnSetUp));
		}		
		
		void OnSetUpHelp()
		{
			// ヘルプワールドを開く
			Enter<global::President.App.MainStates.SetUpStates.WebViewState>(
				state => state.Initialize(new Help(), CloseOnSetUp));
		}
		
		void OnOpenPictureBook()
		{
			Enter<PictureBookState>();
		}

		void OnOpenProfile()
		{
			// The static close callback is set before entering, so closing the profile hides the
			// panels and returns to InGameState.
			global::President.App.MainStates.SetUpStates.MyProfileState.OnCloseAction = () =>
			{
				panels.Hide();
				manager.State<Main>().Enter<InGameState>();
			};
			Enter<global::President.App.MainStates.SetUpStates.MyProfileState>();
		}

		void OnSetUpHelpForTeamPvP()
		{
			// ヘルプワールドを開く
			Enter<global::President.App.MainStates.SetUpStates.WebViewState>(
				state => state.Initialize(new HelpForTeamPvP(Session.current.teamPvPHelpPath), CloseOnSetUp));
		}

		void OnShowProgressForTeamPvP()
		{
			Enter<ShowProgressTeamMultiState>();
		}

		/// <summary>
		/// Close callback passed to each web view; it re-enters InGameState through the Main state.
		/// </summary>
		void CloseOnSetUp()
		{
			manager.State<Main>().Enter<InGameState>();
		}

		void OnAchievement()
		{
			// Does nothing if the service is unavailable. When the service is not connected, the
			// UI is locked and a sign-in handler is attached before auth starts; that handler
			// unlocks the UI and shows the list.
			if (NetworkNative.isAchievementServiceAvailable() == false)
			{
				return;
			}
			
			if (NetworkNative.isAchievementServiceConnected() == false)
			{
				gameUI.Lock();
				SingletonBehaviour<NativeReceiver>.Instance.OnSignin += OnSigninToAchievementService;
				NetworkNative.authAchievementService();
			}
			else
			{
				NetworkNative.showAchievementsList();
			}
		}

		void OnSigninToAchievementService(bool succeeded)
		{
			gameUI.Unlock();

			// イベントへの登録を解除
			SingletonBehaviour<NativeReceiver>.Instance.OnSignin -= OnSigninToAchievementService;

			NetworkNative.showAchievementsList();
		}

		void OnShop()
		{
			Enter<ShopState>();
		}

		void OnHome()
		{
			Enter<ConfirmReturnToSingleState>();
		}

		void OnUnfollow()
		{
			Enter<FollowingState>(p => p.SetUp(false));
		}

		void OnFollow()
		{
			Enter<FollowingState>(p => p.SetUp(true));
		}

		void OnMission()
		{
			Enter<MissionState>();
		}

		void OnShipping(BuildingModel model)
		{
			Enter<ShippingState>(s => s.Setup(model));
		}

		void OnMarket(BuildingModel model)
		{
			Enter<MarketSellState>(s => s.Setup(model));
		}

		void OnPresent()
		{
			Enter<PresentState>();
		}

		void OnStorage()
		{
			// The flag is the inverse of the feature's availability: it is true when
			// SCHEDULE_OPEN_BUILDING_STORAGE is not available.
			var openBuildingStorage = !GridFacade.Instance.features[FeatureType.SCHEDULE_OPEN_BUILDING_STORAGE].isAvailable;
			Enter<StorageState>(s => s.Setup(openBuildingStorage));
		}

		void OnExtendArea()
		{
			Enter<MultiChooseExtendDirectionState>();
		}

		void OnEdit()
		{
			Enter<EditSelectState>();
		}

		void MoveToNextArea(int areaId)
		{
			Enter<ChangeAreaState>(s => s.Setup(areaId));
		}

		void OnInfoWindow(UserModel user, President.Grid.Building building)
		{
			Enter<InfoWindowState>(s => s.Setup(user, building));
		}

		void OnMobEvent(MobController.MobEvent e)
		{
			// Balloon opening and taps are handled the same way; other event types are ignored.
			switch (e.type)
			{
			case MobController.MobEvent.Type.OPEN_BALLOON:
			case MobController.MobEvent.Type.TAP:
				// The hunt-help mob takes priority, but only when the version is compatible with
				// 108, a huntHelpMob is configured and the ids match.
				bool huntHelpMob = ((VersionContext.IsCompatibleWith(108))
				                    && (ConstantsDef.Instance.huntHelpMob != null)
				                    && (e.mob.def.id == ConstantsDef.Instance.huntHelpMob.id));
				if (huntHelpMob)
				{
					Enter<HuntHelpMobMessageState>(x => x.Setup(e.mob, null));
				}
				else if (e.mob.mission != null)
				{
					if (e.mob.mission.isTravel)
					{
						Enter<TravelMobMessageState>(x => x.Setup(e.mob, e.mob.mission.missionMessage.mission));
					}
					else
					{
						Enter<MissionMobMessageState>(x => x.Setup(e.mob, e.mob.mission.missionMessage.mission));				
					}
				}
				break;
			}

		}

		/// <summary>
		/// Handles at most one event per call. An empty queue, or a facade not in normal mode,
		/// returns without dequeuing. Every other event is dequeued and tested against each type in
		/// turn, and an event that matches none is dropped.
		/// </summary>
		void DispatchEvent()
		{
			if (manager.eventQueue.count <= 0)
			{
				return;
			}

			if (!facade.IsNormalMode())
			{
				return;
			}

			var evt = manager.eventQueue.Dequeue();

			if (evt == null)
			{
				return;
			}
			
			// Visitor events are postponed, not dropped, while a tutorial runs, so the greeting
			// can come later.
			if (evt.Match<VisitorEvent>(x => true))
			{
				//チュートリアル中の場合は放置
				if (TutorialController.Instance.processing)
				{
					manager.eventQueue.Postpone(evt);
				}
				else
				{
					TryEnterGreeting();
				}
				
				return;
			}

			// Clears the building selection before any other event type is tested.
			GridInput.Instance.UnselectBuilding();

			// The two REQUEST_ types re-emit the param on the user model as the matching
			// non-request type, without entering a state.
			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.REQUEST_UPDATE_RESERVED_STORAGE))
			{
				Session.current.user.Emit(
					UserModel.EventType.UPDATE_RESERVED_STORAGE,
					evt.GetEvent<UserModel.Event>().param
				);
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.REQUEST_MULTI_EVENT_MESSAGE))
			{
				Session.current.user.Emit(
					UserModel.EventType.MULTI_EVENT_MESSAGE,
					evt.GetEvent<UserModel.Event>().param
				);
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.LEVEL_UP))
			{
				// In a multi session the level-up is dequeued and discarded.
				if (!Session.current.isMulti)
				{
					Enter<LevelUpState>(x => x.Setup(evt.GetEvent<UserModel.Event>().param as LevelDef));
				}
			}
			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.START_TUTORIAL))
			{
				Enter<StartTutorialState>(x => x.Setup(evt.GetEvent<UserModel.Event>().param as SceneDef));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.FINISH_MISSION))
			{
				var dummyMission = evt.GetEvent<UserModel.Event>().param as DummyMissionModel;

				// Only a DummyMissionModel param opens the clear screen; any other param is
				// consumed with no state change.
				if (dummyMission != null)
				{
					Enter<DummyMissionClearState>(s => s.Setup(dummyMission));
				}
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.TROUBLE_REWARD))
			{
				Enter<HappeningCompleteState>(s => s.Setup(evt.GetEvent<UserModel.Event>().param as HappeningModel));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.HUNT_COMPLETE))
			{
				var hunt = evt.GetEvent<UserModel.Event>().param as HuntingModel;
				// The bonus passed to the complete screen is always null.
				var bonus = (Reward)null;

				Enter<HappeningCompleteState>(
					s => s.Setup(hunt.completeReward, bonus, hunt.characterImage, hunt.completeTitleAsset));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.SKILL_INVOKE))
			{
				Enter<StaffInvokeEffectState>(s => s.Set(evt.GetEvent<UserModel.Event>().param as SkillInvokeContext));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.CAPTURE_FIRST))
			{
				// Unlike the as casts above, which yield null, this direct cast throws if the
				// param has another type.
				var param = (CaptureFirstTargetData)evt.GetEvent<UserModel.Event>().param;
				Enter<PictureBookState>(s => s.SetUpTarget(param.eventId, param.targetId));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.CAPTURE_AMOUNT))
			{
				var param = (CaptureAmountTargetData)evt.GetEvent<UserModel.Event>().param;
				Enter<PictureBookState>(s => s.SetUpTarget(param.eventId, param.targetId));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.CAPTURE_EVOLUTION))
			{
				var param = (CaptureEvolutionTargetData)evt.GetEvent<UserModel.Event>().param;
				Enter<PictureBookState>(s => s.SetUpTarget(param.eventId, param.targetId));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.CAPTURE_GENRE_COMPLETE))
			{
				var data = (evt.GetEvent<UserModel.Event>().param as CaptureGenreCompleteTargetData);
				Enter<HappeningCompleteState>(s => s.Setup(data.rewards, null, data.fileName, "CompletePictureBook"));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.CAPTURE_ALL_COMPLETE))
			{
				var data = (evt.GetEvent<UserModel.Event>().param as CaptureAllCompleteTargetData);
				Enter<HappeningCompleteState>(s => s.Setup(data.rewards, null, data.fileName, "CompletePictureBook"));
			}

			if (evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.REQUEST_SHOW_LOGIN_EVENT))
			{
				var type = evt.GetEvent<UserModel.Event>();
				// The param is unboxed to int: 1 opens the attack log, 2 the periodic ranking, and
				// any other value does nothing.
				if ((int)type.param == 1) // アタックログ
				{
					Enter<AttackLogState>();
				}
				if ((int)type.param == 2) // 定期ランキング
				{
					Enter<PeriodicPlayerRankingState>();
				}
			}
		}

		/// <summary>
		/// Only peeks, so a head event that is not a level-up stays queued until the tutorial ends.
		/// A level-up is dequeued only when the tutorial controller also reports LEVEL_UP and the
		/// session is not multi.
		/// </summary>
		void TutorialEvent()
		{
			if (manager.eventQueue.count <= 0)
			{
				return;
			}

			var evt = manager.eventQueue.Peek();

			if (evt == null ||
			    !evt.Match<UserModel.Event>(x => x.type == UserModel.EventType.LEVEL_UP))
			{
				return;
			}
			
			GridInput.Instance.UnselectBuilding();
			
			var evtType = TutorialController.Instance.GetEvent();
			if (evtType != TutorialEventType.LEVEL_UP ||
				evtType == null)
			{
				return;
			}
			
			if (!Session.current.isMulti)
			{
				manager.eventQueue.Dequeue();
				Enter<LevelUpState>(x => x.Setup(evt.GetEvent<UserModel.Event>().param as LevelDef));
			}
		}

		protected override void Update()
		{
			base.Update();

			if (!isActiveState)
			{
				return; // チュートリアルと弱いチェインしてるが、StartTutorialが積まれると違う状態に遷移するので、
			}			// StartTutorialの前件チェックとしての出力を止めないようにしておく。
			
			// マルチパートナー戦終了時
			if (Session.current.isMulti || Session.current.isRivalCity)
			{
				//★TimeProviderからアプリの時間を取得している前提
				var endAt = Session.current.isMulti
					? Session.current.areaSetting.endAt // マルチは個人設定からもってくる
						: Session.current.attackEndAt;
				
				// Remaining time rounded up: endAt 4.3 s away gives restTimeInt 5, and the logo
				// appears once this reaches 6 or less.
				var restTime = endAt - TimeProvider.time;
				var restTimeInt = UnityEngine.Mathf.CeilToInt((float)restTime.TotalSeconds);
				
				//出す秒数
				var pvpEffectTime = 6;
				if(restTimeInt <= pvpEffectTime){
					UnityEngine.Animation anim = null;
					if(logoPvpEnd == null){
						//ロゴ生成
						logoPvpEnd = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Logo/" + "logo_pvpend"));
						logoPvpEnd.transform.parent = GameUI.Instance.Anchors.Center.transform;
						logoPvpEnd.transform.localPosition = new UnityEngine.Vector3(0,0,0.5f);
						logoPvpEnd.transform.localRotation = UnityEngine.Quaternion.identity;
						logoPvpEnd.transform.localScale = new UnityEngine.Vector3(100f,100f,100f);
						
						anim = logoPvpEnd.GetComponentInChildren<UnityEngine.Animation>();
						// Stopped on creation; below, the clip is positioned and sampled on every
						// frame instead of playing freely.
						anim.Stop();
					}else{
						anim = logoPvpEnd.GetComponentInChildren<UnityEngine.Animation>();
					}
					// Seconds elapsed since the 6 s mark, clamped at 0: restTime 4.3 gives 1.7 s
					// into the clip, which ties the animation to the clock.
					var skipTime = UnityEngine.Mathf.Max(0, -((float)restTime.TotalSeconds - pvpEffectTime));
					anim[anim.clip.name].time = skipTime;
					anim[anim.clip.name].enabled = true;
					anim.Sample();
					
					// A sound plays only when the whole second changes and is positive: the
					// countdown sound for 6 to 2, the finish sound for 1, and nothing at 0 or
					// below.
					if(restTimeInt > 0 && prevPvpCount != restTimeInt){
						if(restTimeInt == 1){
							SoundManager.Instance.PlaySE("021_e_pvp_finish", -1f, 0f, false);
						}else{
							SoundManager.Instance.PlaySE("019_e_pvp_countdown", -1f, 0f, false);
						}
					}
					prevPvpCount = restTimeInt;
				}
			}

			// Checked on every frame; RequestFinish leaves this state through the Main state.
			if (facade.session.isFinished)
			{
				RequestFinish();
			}

			// 他人のPVPは終了しているが結果を受け取っていない状態
			if (facade.session.isRivalCity && facade.session.isAttackFinished)
			{
				Enter<AttackResultState>();
			}

			// Normal dispatch runs only outside tutorials; during one, only a level-up at the head
			// of the queue is handled.
			if (!TutorialController.Instance.processing)
			{
				DispatchEvent();
			}
			else if (TutorialController.Instance.HasEvent)
			{
				TutorialEvent();
			}
		}

		void OnUpgrade()
		{
			Enter<BuildingUpgradeState>();
		}

		void OnLevelUp()
		{
			Enter<BuildingLevelUpState>();
		}
		
		void OnView()
		{
			// Toggles the back-building view. When the toggle turns it on and missions exist, it
			// sets the session flag and reports 1 to UseViewmodeCondition.
			var isActive = BackBuildingViewManager.Instance.isActive;
			
			isActive = !isActive;

			BackBuildingViewManager.Instance.isActive = isActive;

			gameUI.viewModel.SetDirty();
			
			gameUI.viewModel.CloseMinorUI();

			if (Session.current.missions != null && BackBuildingViewManager.Instance.isActive)
			{
				Session.current.SetFlgUseViewmode();
				Session.current.missions.CheckCondition<UseViewmodeCondition>(null, 1);
			}
		}

		void RequestFinish()
		{
			// A pseudo session takes priority over team multi; any other session goes to the
			// ordinary result state.
			if (facade.session.isPseudo)
			{
				manager.State<Main>().Enter<PseudoResultState>();
			}
			else if (facade.session.isTeamMulti)
			{
				manager.State<Main>().Enter<TeamFinishEffectState>();
			}
			else
			{
				manager.State<Main>().Enter<ResultState>();
			}
		}
	}
}
