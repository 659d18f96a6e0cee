/*
 * Builds the playable city for each kind of login and starts the state changes that lead there.
 * The setup coroutines share one order: preload the background, clean the grid, set ground info on
 * the login's buildings, initialize the mission queue, derive a session, initialize the grid with
 * it, hook errors, set up GameUI, then call onComplete. They read currentLoginModel. The pseudo
 * variants read pseudoSession, which PseudoMultiPlayStart and PseudoAttackStart store before
 * entering StartingState. Single-play Setup caches the login's user, area and UI locks, and the
 * city-visit setups later reuse them for the player's own data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using President.App.MainStates;
using President.Assets;
using President.Models;
using President.ViewModels;
using President.Networking;
using President.Grid;
using President.Models.Apis;
using President.Tutorial;
using President.Models.Defs;
using President.SpritePacker;

using Object = UnityEngine.Object;






namespace President.App
{
	public partial class Main : SingletonBehaviour<Main>, IFramerateRequester {
		/// <summary>
		/// Initializes a new instance of the <see cref="President.App.Main"/> class.
		/// </summary>
		
		public Main() {
			
		}

		public IEnumerator Setup(Action onComplete) {
			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);
			yield return new ForceYield();
			
			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();
			yield return new ForceYield();
			
			// currentLoginModel must already hold a SingleLoginModel, because login is used
			// straight after this cast.
			var login = currentLoginModel as SingleLoginModel;

			// The insufficients and decks saved in player prefs are copied onto the login model
			// and its user.
			login.SetInsufficients(playerPrefsModel.insufficients);
			login.user.SetDeck(playerPrefsModel.decks);

			// Only the area the player is currently in is passed for pre-download.
			AssetPreDownloader.Download (login.self, login.buildings, login.areas.GetByHash (login.self.currentAreaHash));
			
			yield return new ForceYield();
			
            SetGroundInfo(login);

			// Instructions queued by SinglePlayStart are consumed once and cleared so a later
			// login does not replay them.
			if (m_nextInstructions != null) {
				login.SetInstructions(m_nextInstructions);
				m_nextInstructions = null;
			}

			// The queue receives the login's missions before the session is derived from the same
			// login.
			m_queue.Initialize(login.user, login.missions);
			
			yield return new ForceYield();
			
			var session = login.DeriveSession();
			
			yield return new ForceYield();
			
			// Past events since the last session end are applied before the grid is built, so the
			// grid shows the up-to-date city.
			yield return CalculatePastEvents(session);
			
			DebugMain.DebugSetup(session);
			
			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(session);

			
			session.executor.OnError += this.HandleApplicationError;

			GameUI.Instance.Setup(new GameViewModel(session, login.user));
			var vm = new ItemFrameViewModel();
			
			// The same ItemFrameViewModel is bound to the item frame and stored on GameUI, so both
			// refer to one instance.
			GameUI.Instance.itemFrame.GetComponent<Binders.BindingContext>().SetViewModel(vm);
			GameUI.Instance.itemFrameModel = vm;

			// The authorized time provider runs at the speed the login specifies.
			TimeProvider.authorizedProvider.timeScale = login.timeScale;
			
			CheckAchievement(login);
			
			ResumeSNS();

			// The login's events (the attack log, the week's ranking) wait in the queue until the city shows them.
			foreach (var loginEvent in login.events)
			{
				login.user.Emit(UserModel.EventType.REQUEST_SHOW_LOGIN_EVENT, (int)loginEvent);
			}

			yield return 0;

			// Both push flags from the login's settings go to the notification manager once the
			// coroutine resumes a frame later.
			Singleton<LocalNotificationManager>.Instance.SetSetting(login.setting.enablePush, login.setting.enablePushPvp);

			if(onComplete != null)
				onComplete();

			// These fields are assigned after onComplete runs, so code in the callback still sees
			// the previous login's values.
			loginUserModel = login.user;
			loginAreaModel = loginUserModel.area;
			loginLockUIs = login.lockUIs;
		}

		/// <summary>
		/// calc is yielded so that Setup waits on it, and the using block disposes it once that
		/// wait is over.
		/// </summary>
		private IEnumerator CalculatePastEvents(Session session)
		{
			// 前回終了時点からのイベントを適用（盗まれた等）
			using (var calc = session.Calculation()) {
				yield return calc;
			}
		}

		/// <summary>
		/// Gives the login's buildings a ground-info provider. When the area setting turns ground
		/// info off, the provider is an empty one; otherwise it is set up from the current area's
		/// definition and the area setting. Every setup calls this before deriving its session.
		/// </summary>
		private void SetGroundInfo(LoginModel model)
		{
			if (model.areaSetting.dontUseGroundInfo) {
				model.buildings.SetGroundInfo(new NullGroundInformationProvider(), false);
			}
			else {
				var area = model.areas.GetByHash(model.self.currentAreaHash);
				var provider = new FieldTypeGroundInfomationProvider();
				provider.SetUp(area.def, model.areaSetting);
				model.buildings.SetGroundInfo(provider, false);
			}
		}
		
		/// <summary>
		/// Unlike Setup, this runs straight to grid initialization with no pauses, no past-event
		/// calculation and no pre-download. currentLoginModel must be a BetMultiLoginModel.
		/// </summary>
		public IEnumerator BetMultiSetup(Action onComplete) {
			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);
			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();
			
			var login = currentLoginModel as BetMultiLoginModel;
			
			// The queue is initialized twice: first with no missions before ground info is set,
			// then again with the login's missions.
			this.m_queue.Initialize(login.user, null);
			
            SetGroundInfo(login);

            this.m_queue.Initialize(login.user, login.missions);

			var session = login.DeriveSession();
			
			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(session);
			
			session.executor.OnError += this.HandleApplicationError;

			GameUI.Instance.Setup(new GameViewModel(session, login.user, isMulti: true));
			
			if(onComplete != null)
				onComplete();
		}

		
		/// <summary>
		/// Follows the same steps as BetMultiSetup, for a ReplayLoginModel.
		/// </summary>
		public IEnumerator ReplaySetup(Action onComplete) {
			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);
			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();
			
			var login = currentLoginModel as ReplayLoginModel;
			
			this.m_queue.Initialize(login.user, null);
			
            SetGroundInfo(login);
			
			this.m_queue.Initialize(login.user, login.missions);
			
			var session = login.DeriveSession();
			
			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(session);
			
			session.executor.OnError += this.HandleApplicationError;
			
			GameUI.Instance.Setup(new GameViewModel(session, login.user, isMulti: true));
			
			if(onComplete != null)
				onComplete();
		}

		/// <summary>
		/// Requires a MultiLoginModel. The session finally shown is derived from a restored copy of
		/// the login, and its queue gets no missions.
		/// </summary>
		public IEnumerator MultiSetup(Action onComplete) {
			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);
			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();
			
			var login = currentLoginModel as MultiLoginModel;

			AssetPreDownloader.Download (login.self, login.buildings, null);

			SetGroundInfo(login);

			// The snapshot is taken after ground info is set and before any session exists, so the
			// login is restored to this state below.
			var data = Serializer.Serialize(login);
			
			var session = login.DeriveSession();
			
			// The SinglePlayExecutor is pushed while the offline lock is held, and the lock is
			// released right after.
			session.calculator.offlineLock.Lock();
			session.Push(new SinglePlayExecutor(session));
			session.calculator.offlineLock.Unlock();

			// The session is first derived and run through a SinglePlayExecutor under the offline
			// lock, then thrown away. The model is restored from the serialized copy taken before
			// that, so whatever the throwaway run changed in the model is discarded.
			login = Serializer.Deserialize<MultiLoginModel>(data);
			session.Dispose();
            // Ground info is set again because the deserialized model is a fresh object that does
            // not carry the provider set earlier.
            SetGroundInfo(login);



			session = login.DeriveSession();

			this.m_queue.Initialize(login.user, null);
			
			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(session);

			session.executor.OnError += this.HandleApplicationError;

			// Only a MultiPlayExecutor receives the OnIncompatibleAction hook; other executors are
			// left as they are.
			var me = session.executor as MultiPlayExecutor;
			if (me != null) {
				me.OnIncompatibleAction += HandleIncompatibleAction;
			}

			// The restored login's logs seed the multiplayer log manager.
			SingletonBehaviour<MultiPlayLogManager>.Instance.SetPastLogs(login.logs);

			GameUI.Instance.Setup(new GameViewModel(session, login.user, isMulti: true));
            EventPanelEffectController.Instance.Initialize(session);

			// Only loginUserModel is updated here. loginAreaModel and loginLockUIs keep the values
			// from the last single-play setup.
			loginUserModel = login.user;

			Singleton<LocalNotificationManager>.Instance.Register(login.notification);

			yield return 0;
			
			if(onComplete != null)
				onComplete();
		}

		/// <summary>
		/// Uses pseudoSession as given, with no login cast, no ground info and no session
		/// derivation. PseudoMultiPlayStart must have stored it.
		/// </summary>
		public IEnumerator PseudoMultiSetup(Action onComplete) {
			
			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);
			
			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();

			var session = pseudoSession;

			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(session);

			// Here the queue is initialized after the grid, from Session.current's user rather
			// than from a login.
			this.m_queue.Initialize(Session.current.user, null);

			GameUI.Instance.Setup(new GameViewModel(session, session.self, isMulti: true));

		    EventPanelEffectController.Instance.Initialize(session);

			yield return 0;

			// The default time provider becomes a UnityTimeProvider built from the current time
			// and the previous default provider.
			TimeProvider.SetDefaultProvider(new UnityTimeProvider(TimeProvider.time, TimeProvider.defaultProvider));

			if(onComplete != null)
				onComplete();
			
		}

		/// <summary>
		/// Shows another player's city. The login is tried as each visit type in turn, and
		/// whichever type matches receives loginUserModel.
		/// </summary>
		public IEnumerator ShowUserSetup(Action onComplete) {
			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);

			yield return 0;

			//Areaは、分離しました
			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();
			
			var friendLogin = currentLoginModel as FriendLoginModel;
			if (friendLogin != null) {
				friendLogin.SetLoginUser (loginUserModel);
			}

			var rivalLogin = currentLoginModel as RivalCityLoginModel;
			if (rivalLogin != null) {
				rivalLogin.SetLoginUser (loginUserModel);
			}

            var officialLogin = currentLoginModel as OfficialCityLoginModel;
            if (officialLogin != null) {
                officialLogin.SetLoginUser (loginUserModel);
            }

			var m = currentLoginModel;
			
			// どうせすぐにクリーンするのでMemoryEaterLock入れなくて良い

			{
				// The visited city's area for the logged-in user is replaced with the player's own
				// cached area before ground info is computed.
				m.areas.Remove (m.areas.Get (loginUserModel));
				m.areas.Add (loginAreaModel);
				
				SetGroundInfo(m);
			}

            AssetPreDownloader.Download (m.self, m.buildings, null);

			var s = m.DeriveSession();
			// The UI locks saved by the last single-play Setup carry over to the visited city.
			s.lockUIs = loginLockUIs;
			
			yield return 0;
			
			this.m_queue.Initialize(m.user, s.missions);
			
			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(s);

			var me = s.executor as MultiPlayExecutor;
			if (me != null) {
				me.OnIncompatibleAction += HandleIncompatibleAction;
			}

			// Every visit is shown as a friend's city. isRival is true only for a
			// RivalCityLoginModel, so official cities are treated as friends.
			GameUI.Instance.Setup(new GameViewModel(s, m.user, isFriend: true, isRival: rivalLogin != null));

			yield return 0;
			
			// 完了
			if(onComplete != null)
				onComplete();
		}

		/// <summary>
		/// 偽物の相手の国を入力する。
		/// </summary>
		/// <returns>The pseudo rival city setup.</returns>
		/// <param name="onComplete">On complete.</param>
		public IEnumerator ShowPseudoRivalCitySetup(Action onComplete) {

			SingletonBehaviour<BGManager>.Instance.Preload(currentLoginModel);
			var session = pseudoSession;

			yield return 0;

			SingletonBehaviour<Grid.GridFacade>.Instance.Cleanup();

			// The pseudo login is given the pseudo session's own user, while the area swap below
			// still uses the cached loginUserModel and loginAreaModel.
			var login = currentLoginModel as PseudoAttackLoginModel;
			if (login != null) {
				login.SetLoginUser (session.self);
			}

			var m = currentLoginModel;
			// どうせすぐにクリーンするのでMemoryEaterLock入れなくて良い
			{
				m.areas.Remove (m.areas.Get (loginUserModel));
				m.areas.Add (loginAreaModel);
                SetGroundInfo(m);
			}

            AssetPreDownloader.Download (m.self, m.buildings, null);

			session.lockUIs = loginLockUIs;

			yield return 0;

			// Ground info and pre-download act on currentLoginModel, but the grid and UI are built
			// from pseudoSession and shown as a rival's city.
			this.m_queue.Initialize(Session.current.user, session.missions);

			yield return SingletonBehaviour<GridFacade>.Instance.Initialize(session);
			GameUI.Instance.Setup(new GameViewModel(session, m.user, isMulti: true, isRival: true));

			yield return 0;

			// As in PseudoMultiSetup, the default time provider is rebuilt from the current time
			// once the city is up.
			TimeProvider.SetDefaultProvider(new UnityTimeProvider(TimeProvider.time, TimeProvider.defaultProvider));

			
			// 完了
			if(onComplete != null)
				onComplete();
		}

		/// <summary>
		/// The state change waits until the PvP start effect coroutine finishes; the setup callback
		/// then hands room and panel to MultiLoginState.
		/// </summary>
		public void MultiPlayStart(int room, Panel panel)
		{
			StartCoroutine(PlayPvPStartEffect(() => {
				Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.MultiLoginState>((s) => 
				{
					s.Setup(room, panel);
				});
			}));
			
		}
		
		/// <summary>
		/// Differs from PseudoAttackStart only in playing the PvP start effect first and in the
		/// plane name and login type it passes on. pseudoSession is stored before StartingState is
		/// entered, and StartingState later runs the pseudo setups that read it.
		/// </summary>
		public void PseudoMultiPlayStart(Session session)
		{
			StartCoroutine(PlayPvPStartEffect(() => {
				pseudoSession = session;
				Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");
				UnityUtils.InvokeAfterCoroutine(this, 
					StartCoroutine(SingletonBehaviour<Fade>.Instance.OutOnPlane(true, new GridLoadingContext(), "AirPlane001")), () => {
						Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.StartingState>((s) => {
							s.Setup(MainStates.StartingState.LoginType.PseudoMulti, false, true);
						});
					}
				);
			}));
		}

		public void PseudoAttackStart(Session session)
		{
			pseudoSession = session;
			Singleton<SoundManager>.Instance.PlaySE("121_e_move_airplain");
			UnityUtils.InvokeAfterCoroutine(this, 
				StartCoroutine(SingletonBehaviour<Fade>.Instance.OutOnPlane(true, new GridLoadingContext(), "AirPlane002")), () => {
					Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.StartingState>((s) => {
						s.Setup(MainStates.StartingState.LoginType.PseudoRivalCity, false, true);
					});
				}
			);
		}
		
		/// <summary>
		/// Both short overloads end in SinglePlayStart(panel, nextInstructions) and pass null for
		/// whatever they omit.
		/// </summary>
		public void SinglePlayStart()
		{
			SinglePlayStart(null, null);
		}

		public void SinglePlayStart(Panel panel)
		{
			SinglePlayStart(panel, null);
		}

		/// <summary>
		/// Clears queued instructions so the next Setup does not apply them. When the session's
		/// user and self have different ids, the move goes through VisitFriendConnectionState for
		/// self's id in the next area; otherwise ChangeAreaState handles it directly.
		/// </summary>
		public void ChangeAreaStart(int nextAreaId)
		{
			m_nextInstructions = null;
			if (Models.Session.current.user.id != Models.Session.current.self.id) {
				Debug.Log ("Session.current.cityRegion" + ApiRequester.Instance.cityRegion);
				var requestModel = new UserRelationshipModel (Models.Session.current.self.id, ApiRequester.Instance.cityRegion, nextAreaId);
				Core.StateMachineExtensions.State<Main>(SingletonBehaviour<Main>.Instance).Enter<MainStates.VisitFriendConnectionState>((s) => {
					s.SetUserModel(requestModel, false);
				});
			}
			else {
				Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.ChangeAreaState>((s) => {
					s.Setup(nextAreaId);
				});
			}
		}

		public void SinglePlayStart(Panel panel, SerializableAsset<Instructions>.Ref nextInstructions)
		{
			// Stored for Setup, which applies the instructions and clears them on the next
			// single-play login.
			m_nextInstructions = nextInstructions;
			Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.ReLoginState>((s) => 
			{
				s.Setup(panel);
			});
		}

		public YieldInstruction WaitForState<T>() where T : State<Main>
		{
			return WaitForState(typeof(T));
		}
		
		public YieldInstruction WaitForState(Type state)
		{
			// Compares exact types, so a state derived from the awaited type does not end the
			// wait.
			return UnityUtils.WaitWhile(this, () => (Core.StateMachineExtensions.GetCurrentState<Main>(this).GetType() != state));
		}

		/// <summary>
		/// 実績解放が無い時は問題無しなので、実績プラグインが存在する事が分かった上で初めて実績解除情報を送信する。(LINE対応)
		/// </summary>
		/// <param name="model"></param>
		public void CheckAchievement(SingleLoginModel model){
			// Returns early when there is nothing to unlock or no achievement service, so no
			// authentication prompt appears needlessly.
			if (model.completeAchievements.IsNullOrEmpty () || !Native.Instance.isAchievementServiceConnected ()) {
				return;
			}

			Native.Instance.authAchievementService ();

			// Only achievements whose deposit is not yet complete are unlocked. The upload runs
			// when the native side reports an unlock with a matching key, and each successful
			// upload adds one to the user's notice count.
			foreach (var achievement in model.completeAchievements) {
				if (!achievement.depositCompleted) {
					Native.Instance.unlockAchievement (achievement);
					// Copied into a local so each handler captures its own achievement rather than
					// the loop variable.
					var tempAchievement = achievement;
					// A handler is added per achievement and never removed, so repeated calls
					// stack handlers and one unlock key can trigger several uploads.
					SingletonBehaviour<NativeReceiver>.Instance.OnReceiveAchievementUnlock += (key) => {
						if (tempAchievement.key == key) {
							AchievementUpload tmpAchivementUpload = new AchievementUpload (tempAchievement.id);
							tmpAchivementUpload.Request ((x, y) => {
								if (!x.hasError) {
									model.user.notice += 1;
								}
							});
						}
					};
				}
			}
		}

		/// <summary>
		/// Forwards the back button to the current state, which must derive from MainStates.Base.
		/// </summary>
		private void OnBack() {
			(Core.StateMachineExtensions.GetCurrentState<Main>(this) as MainStates.Base).OnBack();
		}
		
		void OnDestroy() {
			// The handler is removed only when hasInstance reports an existing InputManager.
			if (InputManager.hasInstance)
				InputManager.Instance.OnBack -= OnBack;
		}

		/// <summary>
		/// 読み込み系のイベント用
		/// </summary>
		/// <param name="userModel">User model.</param>
		public void UpdateLoginUserModel(UserModel userModel) {
			// ShowUserSetup and the pseudo rival setup read this cached user when swapping areas.
			loginUserModel = userModel;
		}

		public void CleanupMemory()
		{
			UnityUtils.UnloadUnusedAssets();

			GC.Collect();

		}

		void OnEnterState() {
		}

		/// <summary>
		/// どうでもいいよ系の処理たち
		/// </summary>
		public void SoftSleep() {
			Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.SoftSleepState>();
		}

		/// <summary>
		/// 国を再構築が必要な設定の変更後に更新する。
		/// </summary>
		public void ApplyBuildingSpriteSettings()
		{
			// Example on a lower device: with low-quality assets disabled, only the atlas scale is
			// reduced. With them enabled, the atlas size is reduced and low-quality assets are
			// used whatever the visual setting.
			if (!ConstantsDef.Instance.enableLowQualityAsset) {
				SlabPacker.Setup(useLqAtlasScale: Singleton<LODManager>.Instance.isLowerDevice, useLqAtlasSize: false, useLqAssets: false);
			} else {
				var settingModel = playerPrefsModel;
				bool disableMaterialBatchDrawing = !settingModel.isHighVisual || Singleton<LODManager>.Instance.isLowerDevice;
				SlabPacker.Setup(useLqAtlasScale: false, useLqAtlasSize: Singleton<LODManager>.Instance.isLowerDevice, useLqAssets: disableMaterialBatchDrawing);
			}
		}
	}
}
