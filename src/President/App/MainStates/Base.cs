/*
 * Base state for the main state machine, owning the panels it shows and the lockers it holds while
 * it runs. It gives derived states shared helpers for error and alert dialogs, network and lock
 * wrapped coroutines, back-button handling, friend-event mob syncing, switching to single play,
 * and asset prewarming. Leave hides every managed panel and releases every lock in
 * lockerControllers, so locks taken through WithNetwork or WithControllerLock don't outlive the
 * state. ProcessApi runs a request inside WithNetwork, then sends a failure to ProcessError or the
 * result to its callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Core;
using President.Binders;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;
using President.ViewModels;
using President.Grid;
using President.Tutorial;
using President.Assets;
using President.Views;

namespace President.App.MainStates
{
	[DestroyableState]
	public class Base : State<Main>, IHasPanels
	{
		#region IHasPanels
		/// <summary>
		/// Panels shown through Show or Manage collect here so Leave can hide them together.
		/// </summary>
		private Panels m_panels = new Panels();
		public Panels panels { get { return m_panels; } }
		#endregion

		protected static Logger logger = new Logger("president.app.main_states.base");

		/// <summary>
		/// Keeps ProcessError to one dialog at a time; the alert's OK clears it, while the banned
		/// path returns without clearing it here.
		/// </summary>
		protected bool errorProcessing = false;
		protected Panel m_quitPanel = null;
		protected Panel m_basePanel = null;

		protected MultiPlayManager multi { get { return MultiPlayManager.Instance; } }
		protected GameUI gameUI { get { return GameUI.Instance; } }
		protected GameViewModel gameViewModel { get { return gameUI.viewModel; } }

		public UserModel currentUser { get { return GridFacade.Instance.currentUser; } }
		public UserModel loginUser { get { return GridFacade.Instance.loginUser; } }
		protected GridFacade facade { get { return GridFacade.Instance; } }

		public List<LockerController> lockerControllers = new List<LockerController>();
		public AgeVerification ageVerfication = new AgeVerification();

		public override void Leave()
		{
			panels.Hide();
			LockerListExtensions.UnlockAll(lockerControllers);
			base.Leave();
		}

		/// <summary>
		/// With a custom handler, HandleError is not attached and the handler runs when the alert
		/// hides; without one, OK calls HandleError. OK handlers run in the order added, so the
		/// flag resets before the store page opens.
		/// </summary>
		public void ProcessError(Error error, Action<Error> customErrorHandler = null, Panel.Layer panelLayer = Panel.Layer.FRONTMOST)
		{
			if (errorProcessing) return;

			logger.Error("error: {0}", error);
			errorProcessing = true;

			if (error.type == ErrorType.BANNED)
			{
				// A banned error leaves this state for a web view page, and the custom handler, if
				// any, runs from that page's callback.
				Enter<SetUpStates.WebViewState>(s => {
					s.Initialize(new Models.WebPage.Banned(), () => {
						if (customErrorHandler != null) customErrorHandler(error);
					});
				});

				return;
			}

			var alert = panels.Show<PanelGeneralAlert>("GeneralAlertPanel", panelLayer:panelLayer);
			if (customErrorHandler == null) alert.OnOk += () => HandleError(error);
			alert.OnOk += () => { errorProcessing = false; };
			if (error.hasUpdateRequest)
			{
				alert.OnOk += () => { Application.OpenURL(Env.StoreUrl); };
			}
			if (customErrorHandler != null) alert.PanelHided += () => customErrorHandler(error);

			// The shown text is the message with the code appended directly, with no separator.
			alert.message = error.message + error.code;
		}

		/// <summary>
		/// The default reboots only on a critical error; derived states override this for their own
		/// handling.
		/// </summary>
		protected virtual void HandleError(Error error)
		{
			if (error.hasCriticalError) SingletonBehaviour<Main>.Instance.Reboot();
		}

		public void ProcessAlert(Error error)
		{
			var alert = panels.Show<PanelGeneralAlert>("GeneralAlertPanel");
			alert.OnOk += () => HandleAlert();
			alert.message = error.message;
		}

		protected virtual void HandleAlert()
		{
		}
		
		public YieldInstruction WithNetwork(YieldInstruction action, Action callback = null)
		{
			return StartCoroutine(_WithNetwork(action, callback));
		}

		/// <summary>
		/// Both locks go through lockerControllers, so if the state is left mid-request Leave still
		/// releases them; they are released in reverse order before the callback.
		/// </summary>
		IEnumerator _WithNetwork(YieldInstruction action, Action callback)
		{
			LockerListExtensions.Lock(lockerControllers, PanelBase.GlobalLock);
			LockerListExtensions.Lock(lockerControllers, Fade.Instance.VisibleConnectingLock);

			yield return action;

			LockerListExtensions.Unlock(lockerControllers, Fade.Instance.VisibleConnectingLock);
			LockerListExtensions.Unlock(lockerControllers, PanelBase.GlobalLock);

			SafeInvokeExtensions.SafeInvoke(callback);
		}

		protected GridLoadingContext GenerateLoadingContext()
		{
			return new GridLoadingContext();
		}

		/// <summary>
		/// The request lambda stores the error and model, and the completion callback reads them
		/// afterwards; it does nothing if this state is no longer active.
		/// </summary>
		public void ProcessApi<T>(Api<T> api, Action<T> callback)
		{
			Error _error = null;
			T _model = default(T);

			WithNetwork(api.Request((e, o) => {
				_error = e;
				_model = o;
			}), () => {
				if (!isActiveState) return;

				if (_error.hasError) {
					ProcessError(_error);
				}
				else {
					callback(_model);
				}
			});
		}
		
		public YieldInstruction WithPanelLock(PanelBase panel, YieldInstruction action, Action callback = null)
		{
			YieldInstruction coroutine = this.StartCoroutine(_WithPanelLock(panel, action, callback));
			
			return coroutine;
		}

		/// <summary>
		/// Unlike WithNetwork, this locks the panel itself rather than adding to lockerControllers.
		/// </summary>
		IEnumerator _WithPanelLock(PanelBase panel, YieldInstruction action, Action callback)
		{
			LockExtensions.Lock(panel);
			
			yield return action;
			
			LockExtensions.Unlock(panel);
			
			SafeInvokeExtensions.SafeInvoke(callback);
		}

		/// <summary>
		/// Locks the panel until UnlockPanel.
		/// </summary>
		protected void WithPanelLock(PanelBase panel)
		{
			LockExtensions.Lock(panel);
		}

		protected void UnlockPanel(PanelBase panel)
		{
			LockExtensions.Unlock(panel);
		}

		/// <summary>
		/// Holds the locker while this state runs, or until UnlockController.
		/// </summary>
		protected void WithControllerLock(Locker locker)
		{
			LockerListExtensions.Lock(lockerControllers, locker);
		}

		protected void UnlockController(Locker locker)
		{
			LockerListExtensions.Unlock(lockerControllers, locker);
		}

		protected void WaitForInstructionsComplete(Action callback)
		{
			StartCoroutine(_WaitForInstructionsComplete(callback));
		}
		
		/// <summary>
		/// The first frame is skipped so tutorial work started this frame is seen, then processing
		/// is polled once per frame.
		/// </summary>
		IEnumerator _WaitForInstructionsComplete(Action callback) {
			yield return null;
			
			while (TutorialController.Instance.processing) {
				yield return null;
			}
			
			SafeInvokeExtensions.SafeInvoke(callback);
		}

		/// <summary>
		/// Order matters: a derived-state command comes first, then an open quit panel is closed,
		/// then the top panel is hidden, and only if nothing was hidden is the quit confirmation
		/// shown.
		/// </summary>
		public virtual void OnBack()
		{
			if (BackPlayingCommand()) return;
			if (m_quitPanel != null) 
			{
				panels.Hide(m_quitPanel);
			} 
			else if (!ViewPanelsHide())
			{
				m_quitPanel = ShowApplicationQuitPanel();
			}
		}

		protected virtual bool BackPlayingCommand()
		{
			return false;
		}

		/// <summary>
		/// Returns true when something was hidden; a top panel other than the base panel is hidden
		/// here, otherwise PanelManager decides for the base panel.
		/// </summary>
		protected bool ViewPanelsHide()
		{
			var panel = panels.Peek();
			if (panel != null)
			{
				if (panel == m_basePanel)
				{
					return PanelManager.Instance.HideShowingPanel(m_basePanel);
				}
				else
				{
					panels.Hide(panel);
					return true;
				}
			}
			else
			{
				return PanelManager.Instance.HideShowingPanel(m_basePanel);
			}
		}

		protected Panel ShowApplicationQuitPanel()
		{
			// 強制強制終了しても確実にセーブしたい箇所をセーブ
			manager.playerPrefsModel.Save();
			PlayerPrefs.Save();

			// Declared before assignment so the cancel lambda can hide the panel it belongs to.
			Panel quitPanel = null;

			quitPanel = gameUI.ShowConfirmPanel
			(
				GameString.GetString(Message.Common_msg.APPLICATION_QUIT_MESSAGE),
				() => System.Diagnostics.Process.GetCurrentProcess().Kill(),
				() => quitPanel.Hide()
			);

			panels.Manage(quitPanel);

			return quitPanel;
		}

		public virtual bool isReadyForNotify { get { return false; } }


		/// <summary>
		/// Syncs mobs with friend events, only in the player's own city in single play. Keys map to
		/// the first mob carrying a dummy mission with that key. Each event without a mob spawns
		/// one on a random owned non-road building not already targeted by a mission mob, or is
		/// skipped when none is free. Every event key is then removed, so the leftovers are mobs
		/// whose event is gone and get removed, e.g. mobs for A and B with events B and C spawn C
		/// and remove A.
		/// </summary>
		protected void FriendEvent(List<FriendEventModel> models)
		{
			if (!Session.current.isMyCityAndSinglePlay) return;

			var keys = new Dictionary<string, Mob>();
			foreach (var m in MobController.Current.mobs)
			{
				if (m.mission != null)
				{
					var mm = m.mission.missionMessage.mission;
					if (mm is DummyMissionModel)
					{
						var dmm = (DummyMissionModel)mm;
						if (!keys.ContainsKey(dmm.key)) keys.Add(dmm.key, m);
					}
				}
			}

			foreach (var model in models)
			{
				var dropCheck = keys.ContainsKey(model.key);

				if (!dropCheck)
				{
					var buildingMobs = MobController.Instance.mobs.Where(x => x.building != null && x.mission != null).ToArray();	// 建物がターゲットで失敗する事があったので対応
					var me = Session.current.user;
					var ownBuild = Session.current.buildings.Own(me);
					var enableBuild = ownBuild.Where(x => !x.isRoad && buildingMobs.FindIndex(m => m.building.Equals(x)) < 0);
					var building = UnityUtils.Choose(enableBuild, null);
					var dummyMission = new DummyMissionModel(model.mission, model.key, model.compatibleVersion);
					dummyMission.parent = new Missions();
					if (building != null)
					{
						MobController.Current.AddMob(new List<MobDef>() { model.mission.mob }, building, dummyMission);
					}
				}

				keys.Remove(model.key);
			}

			foreach (var mob in keys.Values)
			{
				MobController.Current.RemoveMob(mob);
			}
		}
		public void ShowUpdateRequiredPanel(Action onCancel)
		{
			gameUI.ShowConfirmPanel
			(
				GameString.GetString(Message.Common_msg.CAN_NOT_VISIT_FRIEND_VERSION)
				,()=>Application.OpenURL(Env.StoreUrl)
				,() => {
					onCancel();
					}
			);
		}

		/// <summary>
		/// Tears down multi play or friend mode, resets the attack retry count, then starts single
		/// play.
		/// </summary>
		public void GoToSingle()
		{
			if (Session.current.isMulti)
			{
				MultiPlayManager.Instance.Release();
				AttackerController.Instance.CleanUp();
			}
			else if (Session.current.isExistFriend)
			{
				Session.current.DisconnectFriendSocialMode();
			}
			
			AttackerController.Current.attackRetryCount = 0;

			manager.SinglePlayStart();
		}

		protected void PrewarmPanel(string path)
		{
			var go = Resources.Load("Panels/" + path, typeof(GameObject)) as GameObject;
			foreach (var a in CollectAssets(go))
			{
				AssetPreDownloader.Download(a);
			}
		}
		
		/// <summary>
		/// Depth-first: yields this object's atlas, if its SpriteHelper names one, then those of
		/// each child in turn.
		/// </summary>
		protected IEnumerable<AssetLocation> CollectAssets(GameObject go)
		{
			{
				var helper = go.GetComponent<SpriteHelper>();
				if (helper != null && !string.IsNullOrEmpty(helper.atlasName))
				{
					yield return new AssetLocation(AssetDirectories.ImageAtlas, helper.atlasName);
				}
			}
			
			foreach (Transform tr in go.transform) {
				foreach (var a in CollectAssets(tr.gameObject)) {
					yield return a;
				}
			}
		}

		protected YieldInstruction WaitForDownload()
		{
			return UnityUtils.WaitWhile(this, () => AssetPreDownloader.isLoading);
		}

		protected YieldInstruction ShowAlert(string msg)
		{
			return StartCoroutine(_ShowAlert(msg));
		}

		/// <summary>
		/// Completes once the alert's callback fires; the alert is managed so Leave hides it if the
		/// state ends first.
		/// </summary>
		IEnumerator _ShowAlert(string msg) {
			var complete = false;
			var alert = gameUI.ShowAlertDialog(msg, ()=>{ complete = true; });
			panels.Manage(alert);
			while (!complete) {
				yield return 0;
			}
		}
	}
}
