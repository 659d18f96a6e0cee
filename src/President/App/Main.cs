/*
 * Main is the app-wide singleton that builds the shared fade, letterbox and prefab-cache root in
 * Awake. In _Start it loads player prefs, enters BootState, hooks error sources and back input,
 * and begins the additive load of the "game" scene. Application, websocket, API, action and Def
 * errors all funnel into ProcessError. ProcessError has the current MainStates.Base state show the
 * error, freezes that state, and reboots by reloading the "main" scene once the error is
 * acknowledged. Pausing or quitting registers local notifications and saves prefs, and resuming
 * cancels pending notifications.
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
using Object = UnityEngine.Object;




namespace President.App
{
	public partial class Main : SingletonBehaviour<Main>, IFramerateRequester {

		//Login系
		public LoginModel currentLoginModel { get; private set; }

		//LoginModelの中からuserを取っていると、領地解放にて落ちるので、
		//領地解放に関しては、nullかどうかで判定をする
		public UserModel loginUserModel = null;
		public AreaModel loginAreaModel;
		public List<GameUIElement.Behaviour> loginLockUIs;

		public SoundManager soundManager { get { return Singleton<SoundManager>.Instance; } }

		public PlayerPrefsModel playerPrefsModel;
		public SettingModel settingModel;
		public Session pseudoSession;

		private SerializableAsset<Tutorial.Instructions>.Ref m_nextInstructions;

		private EventQueue m_queue = new EventQueue();
		public EventQueue eventQueue { get {return m_queue;} }

		private AsyncOperation loadGameScene;

		/// <summary>
		/// Stays false until _Start has begun the additive "game" load and that operation reports
		/// done.
		/// </summary>
		public bool IsFinishLoadGameScene {
			get {
				return loadGameScene != null && loadGameScene.isDone;
			}
		}

		private float m_lastReportedAt = 0;
		private int m_reportCount = 0;


		private Fade fade;
		private LetterBox letterBox;

		/// <summary>
		/// False when there is no current state or the current state is not a MainStates.Base,
		/// because GetState's `as` cast then yields null.
		/// </summary>
		public bool isReadyForNotify {
			get {
				var s = GetState();
				if (s == null) {
					return false;
				}
				return s.isReadyForNotify;
			}
		}

		/// <summary>
		/// The machine of Main's states.
		/// </summary>
		public StateManager<Main> state {
			get { return Core.StateMachineExtensions.State(this); }
		}

		public MainStates.Base GetState() {
			return Core.StateMachineExtensions.GetCurrentState<Main>(this) as MainStates.Base;
		}
		
		protected void Awake()
		{
			// The flag is static, so it outlives any single Main instance and the session-start
			// event is sent at most once per process.
			if (!s_isFirstBootTracked)
			{
				Native.TrackAdjustSessionStartEvent();
				s_isFirstBootTracked = true;
			}

			// An existing Fade singleton is reused; otherwise the prefab is instantiated under
			// this object with an identity local transform. OutImmediate(false) is then called in
			// either case.
			fade = SingletonBehaviour<Fade>.Instance;
			if(fade == null)
			{
				fade = (Instantiate(Resources.Load("Common/Fade")) as GameObject).GetComponent<Fade>();
				fade.name = "Fade";
				fade.transform.parent = transform;
				fade.transform.localPosition = Vector3.zero;
				fade.transform.localRotation = Quaternion.identity;
				fade.transform.localScale = Vector3.one;
			}
			fade.OutImmediate(false);

			if(letterBox == null)
			{
				letterBox = (Instantiate(Resources.Load("Common/LetterBoxCamera")) as GameObject).GetComponent<LetterBox>();
				letterBox.name = "LetterBox";
				letterBox.transform.parent = transform;
				letterBox.transform.localPosition = Vector3.zero;
				letterBox.transform.localRotation = Quaternion.identity;
				letterBox.transform.localScale = Vector3.one;
			}

			// PrefabCacheのルート
			var prefabCacheRoot = new GameObject("PrefabCacheRoot");
			prefabCacheRoot.transform.parent = transform;
			prefabCacheRoot.transform.localPosition = Vector3.zero;
			prefabCacheRoot.transform.localRotation = Quaternion.identity;
			prefabCacheRoot.transform.localScale = Vector3.one;
			Singleton<PrefabCache>.Instance.invalidObjectRoot = prefabCacheRoot.transform;
		}

		private static bool s_isFirstBootTracked = false;

		protected void Start()
		{
			_Start();
		}

		/// <summary>
		/// Starts this instance
		/// Start()メソッドを保護メソッドにすると、Singleton.InstanceのタイミングでMono側のStart()が走って死なないように、分離。
		/// </summary>
		private void _Start() {
			// Prefs must be loaded first, because the sound volumes, API region and push settings
			// below all read from them.
			playerPrefsModel = PlayerPrefsModel.Load();
			Singleton<SoundManager>.Instance.ApplySettings(playerPrefsModel.BGMVolume, playerPrefsModel.SEVolume);

			Core.StateMachineExtensions.State<Main>(this).Enter<MainStates.BootState>();

			ActionSender.Instance.OnError += HandleActionError;

			// Every logged exception is routed through HandleLog into ReportError.
			Application.RegisterLogCallback(HandleLog);

			// MultiPlayManager may not exist yet, so the coroutine polls once per frame until it
			// appears before subscribing.
			StartCoroutine(RegisterWebSocketErorrHandler());

			FramerateController.Instance.Register(this);

			ApiRequester.Instance.cityRegion = playerPrefsModel.region;

			this.loadGameScene = Application.LoadLevelAdditiveAsync("game");

			InputManager.Instance.OnBack += OnBack;

			LocalNotificationManager.Instance.Initialize();
			LocalNotificationManager.Instance.SetSetting(playerPrefsModel.PushEnabled, playerPrefsModel.PushPvPEnabled);
		}

		private IEnumerator RegisterWebSocketErorrHandler()
		{
			while (MultiPlayManager.Instance == null)
			{
				yield return null;
			}
			MultiPlayManager.Instance.OnError += HandleWebsocketError;

			yield break;
		}

		/// <summary>
		/// LoginModelの取得
		/// </summary>
		/// <param name="login">Login.</param>
		public void AcquireLoginModel(LoginModel login){
			// Only a PlayingLoginModel carries settings. For any other login model, settingModel
			// keeps its previous value, which may be null, and a null value disables ReportError.
			currentLoginModel = login;

			if (currentLoginModel is PlayingLoginModel) {
				settingModel = (currentLoginModel as PlayingLoginModel).setting;
				settingModel.Apply();
			}
		}
		
		public void RegisterAssetIndexUpdateHandler()
		{
			AssetVersionManager.Instance.OnIndexUpdated += OnAssetIndexUpdated;
		}

		public void UnregisterAssetIndexUpdateHandler()
		{
			AssetVersionManager.Instance.OnIndexUpdated -= OnAssetIndexUpdated;
		}
		
		private void OnAssetIndexUpdated(string indexName, AssetIndex old, AssetIndex current)
		{
			// Only the "Def" index triggers a reload; updates to any other index are ignored.
			if (indexName == "Def")
				DefManager.ReloadAll();
		}

		private void SetLocalNotification()
		{
			// Coin-full and all-buildings-complete notifications are registered only when a user
			// exists, the player is viewing their own city, and the session is not multiplayer.
			if (Session.current.user != null)
			{
				if (Session.current.isMyCity && !Session.current.isMulti)
				{
					ILocalNotification notification;
					notification = new CoinFullNotification(Session.current.user.buildings);
					LocalNotificationManager.Instance.Register(notification);
					notification = new AllBuildingCompleteNotification(Session.current.user.buildings);
					LocalNotificationManager.Instance.Register(notification);
				}
			}
		}

		protected void OnApplicationQuit()
		{
			QuitProcess();
		}

		/// <summary>
		/// Going to the background runs the same path as quitting; returning cancels every pending
		/// local notification.
		/// </summary>
		protected void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				QuitProcess();
			}
			else
			{
				LocalNotificationManager.Instance.CancelAll();
			}
		}

		private void QuitProcess()
		{
			// Notifications are registered before PublishToNative so that they are included in
			// what gets published. Prefs are saved only if _Start has loaded them.
			SetLocalNotification();
			LocalNotificationManager.Instance.PublishToNative();

			if (playerPrefsModel != null)
			{
				playerPrefsModel.Save();
			}
		}

		protected void OnApplicationFocus(){
			
		}
		
		/// <summary>
		/// 再起動（状態を初期化して、もう一度GameScene全体を読み込み直す）
		/// </summary>
		public void Reboot()
		{
			StartCoroutine(_Reboot());
		}
		
		private IEnumerator _Reboot()
		{
			//ビジー状態にして、リブートを防ぐ。他でビジーになっている場合を考慮
			yield return UnityUtils.WaitUntilOrTimeout(this, () => !ApiRequester.Instance.isWorking, 10);
			
			Application.LoadLevel("main");
		}
		
		
		private void ReportError(string str)
		{
			// Reports are sent only when settings allow them. A report also needs more than 5
			// seconds since the last one sent, and the counter is capped at 30 sends. For example,
			// reports at t=10 and t=16 are sent, while one at t=12 is dropped without touching the
			// counter. Because m_lastReportedAt starts at 0, nothing is sent during the first 5
			// seconds.
			if (settingModel == null || !settingModel.enableReport) {
				return;
			}

			if (Time.realtimeSinceStartup - m_lastReportedAt > 5) {
				if (m_reportCount++ < 30) {	
					m_lastReportedAt = Time.realtimeSinceStartup;
					// The response is ignored; failure to send is not retried.
					new SendCrashReport(str).Request((e, t, w) => {});
				}
			}
		}
		
		/// <summary>
		/// HandleLog
		/// </summary>
		private void HandleLog(string logString, string stackTrace, LogType type)
		{
			// Only LogType.Exception entries are reported; errors, asserts, warnings and plain
			// logs are not.
			if(type == LogType.Exception)
			{
				this.ReportError(logString + "\n\n" + stackTrace);
			}
		}
		
		public void HandleApplicationError(Error error)
		{
			if(PresidentDebugCommands.ignoreError){return;}
			
			// Only application errors are both reported and processed. Websocket, API and action
			// errors are only processed.
			ReportError(error.ToString());

			ProcessError(error);
		}
		
		private void HandleWebsocketError(Error error) 
		{
			ProcessError(error);
		}
		
		public void HandleApiError(Error error)
		{
			ProcessError(error);
		}

		public void HandleApiWarning(Error error)
		{
			ProcessWarning(error);
		}

		private void HandleActionError(Error error)
		{
			ProcessError(error, Panel.Layer.FRONTMOST);
		}

		private void HandleIncompatibleAction()
		{
			if(PresidentDebugCommands.ignoreError){return;}
			var s = (MainStates.Base)Core.StateMachineExtensions.GetCurrentState<Main>(SingletonBehaviour<Main>.Instance);
			s.ProcessAlert(Error.CreateUnknown("使えない"));
		}
		
		private void ProcessError(Error error, Panel.Layer panelLayer = Panel.Layer.FRONTMOST)
		{
			if(PresidentDebugCommands.ignoreError){return;}
			var s = (MainStates.Base)Core.StateMachineExtensions.GetCurrentState<Main>(SingletonBehaviour<Main>.Instance);
			// The current state shows the error on the given panel layer, and acknowledging it
			// calls Reboot. Freeze is called immediately after showing, without waiting for that
			// acknowledgement.
			s.ProcessError(error, (Error e) => {
				Reboot();
			}, panelLayer);
			s.Freeze();
		}

		private void ProcessWarning(Error error, Panel.Layer panelLayer = Panel.Layer.NORMAL)
		{
			if(PresidentDebugCommands.ignoreError){return;}
			var s = (MainStates.Base)Core.StateMachineExtensions.GetCurrentState<Main>(SingletonBehaviour<Main>.Instance);
			// Warnings only show an alert; the state is neither frozen nor rebooted.
			s.ProcessAlert(error);
			
		}
		
		public void HandleDefDownloadError()
		{
			this.ProcessError(Error.DefDownloadError);
		}

		public void HandleDefLoadingError(string name, Exception exception)
		{
			// The handler removes itself, so only the first Def loading exception produces an
			// error panel.
			DefManager.OnCatchException -= HandleDefLoadingError;

			Error error = new ClientError("Def loading error:" + name + "\n", ErrorType.CRITICAL, false, exception);
			ProcessError(error);
		}

		/// <summary>
		/// SNS報酬の回収処理
		/// </summary>
		private void ResumeSNS() {

			// A pending share is recorded as SHARE_SEND == "true". With a screenshot id, the flag
			// is reset only inside the ShareScreenShot response, after the share model is stored
			// and the notice count is incremented. Without an id, the flag is reset at once.
			if (PlayerPrefs.HasKey("SHARE_SEND")) {
				var str = PlayerPrefs.GetString("SHARE_SEND");

				if(str == "true") {

					var screenshotId = PlayerPrefs.GetString("SHARE_ID", string.Empty);

					if(!string.IsNullOrEmpty(screenshotId)) {
						Singleton<HttpManager>.I.ShareScreenShot(screenshotId, response => {
							Session.current.shareScreenShotModel = response.model;
							Session.current.user.notice += 1;
							PlayerPrefs.SetString("SHARE_SEND", "false");
						});
					}else {
						PlayerPrefs.SetString("SHARE_SEND", "false");
					}
				}
			}
		}
		
	}
}
