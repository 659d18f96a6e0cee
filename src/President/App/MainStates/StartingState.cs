/*
 * Loads the map for the chosen login mode and then hands control to the state that mode plays in.
 * Setup stores the mode and flags before entry. On entry the visibility lockers are locked and
 * Process runs: it locks the panel manager, runs the mode's setup coroutine split over frames, may
 * pre-download city building bundles, applies environment colors and, for Single logins, starts a
 * login bonus request in parallel. Forward then waits for that bonus reply, unlocks the panel
 * manager, starts the grid, runs any tutorial instructions, enters the next state for the mode and
 * starts the background music. m_locked records whether Process still holds the panel-manager
 * lock, so LeaveImpl can release it if the state is left part way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Core;
using President.Models;
using President.Assets;
using President.Grid;
using President.Models.Defs;
using President.Networking;
using President.Models.Apis;
using President.Tutorial;
using President.Views;

namespace President.App.MainStates
{
	/// <summary>
	/// マップ状態グループの先頭状態。
	/// </summary>
	public class StartingState : Base
	{
		/// <summary>
		/// Chooses the setup coroutine in GetSetupMethod, the next state in _Forward and the music
		/// in StartBGM.
		/// </summary>
		public enum LoginType
		{
			Single,
			Multi,
			ShowUser,		//見学者
			PseudoMulti,
			RivalCity,
			PseudoRivalCity,
			BetMulti,
			Replay
		}
		
		/// <summary>
		/// Read by GetSetupMethod, Process, _Forward and StartBGM, so it must be set through Setup
		/// before the state is entered.
		/// </summary>
		public LoginType Type { get; private set; }
		
		private bool m_locked = false;
		
		/// <summary>
		/// When true, ProcessDevided is given 5 instead of 0.264, and the grid's initialize effect
		/// runs before Forward instead of the fade-in.
		/// </summary>
		private bool m_dontDevide;
		
		private bool m_fade;
		
		/// <summary>
		/// Only the visitors overload of Setup sets this; the ShowUser branch of _Forward calls it,
		/// so ShowUser entries are set up through that overload.
		/// </summary>
		private TemporaryVisitorList m_visitors;
		
		/// <summary>
		/// Set by the login bonus callback; _Forward polls it each frame for Single logins.
		/// </summary>
		private bool m_loginBonusReceived;
		
		/// <summary>
		/// Both this and m_loginBonus are handed unchanged to LoginBonusState.
		/// </summary>
		private Error m_loginBonusError;
		
		private LoginBonusModel m_loginBonus;
		
		public void Setup(LoginType type, bool dontDevide, bool fade = true)
		{
			Type = type;
			m_dontDevide = dontDevide;
			m_fade = fade;
		}
		
		/// <summary>
		/// Visitor entries always run the divided setup path, since dontDevide is passed as false.
		/// </summary>
		public void Setup(LoginType type, TemporaryVisitorList visitors, bool fade)
		{
			m_visitors = visitors;
			Setup(type, false, fade);
		}
		
		protected override void EnterImpl()
		{
			// ローディング処理に行くため、state遷移不可に
			LockerListExtensions.Lock(lockerControllers, GameUI.Instance.visibilityLocker);
			
			StartCoroutine(Process());
		}
		
		/// <summary>
		/// Releases the panel-manager lock only while m_locked is true, so a lock already released
		/// in _Forward is not released again.
		/// </summary>
		protected override void LeaveImpl()
		{
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SetDepthDefault();

			if (m_locked) {
				LockExtensions.Unlock(SingletonBehaviour<PanelManager>.Instance);
			}
		}
		
		public override void OnBack()
		{
		}
		
		/// <summary>
		/// Maps a mode to the manager's setup coroutine factory; each factory takes a completion
		/// callback. RivalCity falls through to the ShowUser setup, and a value with no case throws
		/// InvalidOperationException.
		/// </summary>
		private Func<Action, IEnumerator> GetSetupMethod(LoginType type)
		{
			switch(type) {
				case LoginType.Multi    : return manager.MultiSetup;
				case LoginType.Single   : return manager.Setup;
				case LoginType.PseudoMulti: return manager.PseudoMultiSetup;
				case LoginType.RivalCity:
				case LoginType.ShowUser: return manager.ShowUserSetup;
				case LoginType.PseudoRivalCity: return manager.ShowPseudoRivalCitySetup;
				case LoginType.BetMulti: return manager.BetMultiSetup;
				case LoginType.Replay: return manager.ReplaySetup;
				default: throw new InvalidOperationException();
			}
		}

		private IEnumerator Process()
		{
			LockExtensions.Lock(SingletonBehaviour<PanelManager>.Instance);
			m_locked = true;
			// Forces a full garbage collection before the heavy setup, on low-end devices only.
			if(Singleton<LODManager>.Instance.isLowerDevice){
				System.GC.Collect();
			}	
			
			if (!SingletonBehaviour<Fade>.Instance.IsPlaneValid) {
			 	SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DATALOADING));
				SingletonBehaviour<Fade>.Instance.SetProgress(new GridLoadingContext());			
			}

			// ProcessDevided starts the setup coroutine on the manager instead of yielding it
			// here, so completion is seen only through this callback flag, which the loop below
			// polls once per frame.
			var invokeCalled = false;
			CoroutineExtensions.ProcessDevided(manager, GetSetupMethod(Type).Invoke(() => {
				invokeCalled = true;
			}), m_dontDevide ? 5f : 0.264f);

			while (!invokeCalled) {

				yield return 0;

			}

			var playerPrefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
			// A one-shot request: it is cleared and saved before the download starts, so later
			// loads skip this block. The Facebook login success handler sets it to true.
			if (playerPrefs.preloadCityBundles) {

				SingletonBehaviour<Main>.Instance.CleanupMemory();

				playerPrefs.preloadCityBundles = false;
				playerPrefs.Save();
				AssetPreDownloader.PreDownloadBuildings(Session.current.buildings);
				SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DOWNLOADING));
				SingletonBehaviour<Fade>.Instance.SetProgress(AssetPreDownloader.progresses);

				// Waits frame by frame until the downloader finishes, then resets it for the next
				// use.
				while (AssetPreDownloader.isLoading) {

					yield return null;
				}
				AssetPreDownloader.Reset();
			}
			SetupColors();
			
	 		// 出来る限り多くメモリ空きに。
			SingletonBehaviour<Main>.Instance.CleanupMemory();
			// The bonus request starts here so that it overlaps the fade or initialize effect;
			// _Forward waits for its reply before leaving.
			if(Type == LoginType.Single){
				PrefetchLoginBonus();
			}
			// Both branches end in Forward, either as the effect's completion callback or right
			// after the optional fade-in.
			if (m_dontDevide) {
				StartCoroutine(SingletonBehaviour<GridFacade>.Instance.StartInitializeEffect(Forward));
			} else {
				if (m_fade) {
					SingletonBehaviour<Fade>.Instance.In();
				}
				Forward();
			}
		}

		private void PrefetchLoginBonus()
		{
			Singleton<HttpManager>.Current.LoginBonus((e, lbm) => {
				m_loginBonusReceived = true;
				m_loginBonusError = e;
				m_loginBonus = lbm;
			});
		}

		/// <summary>
		/// Frees memory, queues mission icons and the configured pre-download level, shows download
		/// progress in the fade, and waits until the downloader stops before resetting it.
		/// </summary>
		private IEnumerator TryDownload()
		{
			SingletonBehaviour<Main>.Instance.CleanupMemory();
			AssetPreDownloader.PreDownloadMissionIcons(true);
			AssetPreDownloader.Download(ConstantsDef.Instance.preDownloadLevel, false);
			SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DOWNLOADING));
			SingletonBehaviour<Fade>.Instance.SetProgress(AssetPreDownloader.progresses);

			while (AssetPreDownloader.isLoading) {
				yield return null;
			}
			AssetPreDownloader.Reset();
		}

		/// <summary>
		/// Copies the configured color settings into the grid facade's GlobalEnvironmentColor;
		/// color entries are unwrapped through .color, mono entries are assigned as stored.
		/// </summary>
		private void SetupColors()
		{
			var env = SingletonBehaviour<GridFacade>.Instance.GetComponent<GlobalEnvironmentColor>();
			var colorSettings = ConstantsDef.Instance.colorSettings;
			
			env.normalColor		= colorSettings.normalColor.color;
			env.normalColorAdd	= colorSettings.normalColorAdd.color;
			env.normalColorMono	= colorSettings.normalColorMono;
			env.roadColor		= colorSettings.roadColor.color;
			env.roadColorAdd	= colorSettings.roadColorAdd.color;
			env.roadColorMono	= colorSettings.roadColorMono;
			env.bgColor			= colorSettings.bgColor.color;
			env.bgColorAdd		= colorSettings.bgColorAdd.color;
			env.bgColorMono		= colorSettings.bgColorMono;
		}
		
		private void Forward()
		{
			StartCoroutine(_Forward());
		}
		
		/// <summary>
		/// Waits each frame for the bonus reply only for Single; other modes pass at once. The
		/// panel manager is unlocked before the next state is entered.
		/// </summary>
		private IEnumerator _Forward()
		{
			while ((m_loginBonusReceived == false) && (Type == LoginType.Single)) yield return 0;

			LockExtensions.Unlock(SingletonBehaviour<PanelManager>.Instance);
			m_locked = false;

			SingletonBehaviour<GridFacade>.Instance.StartNormal();

			if (Session.current.instructions != null) SingletonBehaviour<TutorialController>.Instance.ExecuteTutorial(Session.current.instructions);

			switch(Type){
				case LoginType.Replay:
					StateMachineExtensions.State<Main>(manager).Enter<ReplayState>();
					break;
				case LoginType.BetMulti:
					StateMachineExtensions.State<Main>(manager).Enter<BetMultiState>();
					break;
				case LoginType.Single:
					// The Single path passes the bonus result or error into LoginBonusState and
					// locks that state's visibility lockers as part of its entry.
					StateMachineExtensions.State<Main>(manager).Enter<LoginBonusState>(x=>{
						x.Setup(m_loginBonus, m_loginBonusError);
						LockerListExtensions.Lock(x.lockerControllers, GameUI.Instance.visibilityLocker);
					});
					break;
				case LoginType.Multi:
					StateMachineExtensions.State<Main>(manager).Enter<PvPStartState>();
					break;
				case LoginType.PseudoMulti:
					StateMachineExtensions.State<Main>(manager).Enter<PvPStartState>();
					break;
				// ShowUser applies and discards the visitors before entering InGameState;
				// RivalCity and PseudoRivalCity take the default branch.
				case LoginType.ShowUser:
					m_visitors.ApplyVisitors();
					m_visitors.Discard();
					StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
					break;
				default:
					StateMachineExtensions.State<Main>(manager).Enter<InGameState>();
					break;
			}
			
			ToggleFriendMessageLog();
			
			StartBGM();
			
			Singleton<PurchaseListManager>.Current.SetListData();
		}
		
		private void ToggleFriendMessageLog()
		{
			// Hands the current session to every FriendMessageLog object in the scene.
			foreach(var obj in FindObjectsOfType(typeof(FriendMessageLog)))
			{
				var log = obj as FriendMessageLog;
				log.SetSession(Session.current);
			}
		}
		
		/// <summary>
		/// Stops all sounds first, then picks tracks by mode: Single and ShowUser play the area's
		/// own list, or two fallback tracks when it is null or empty; Multi and PseudoMulti choose
		/// by the team flag; rival and replay modes share one track; BetMulti plays nothing after
		/// the stop.
		/// </summary>
		private void StartBGM()
		{
			Singleton<SoundManager>.Current.StopAll();
			if( Type == LoginType.Single || Type == LoginType.ShowUser)
			{
				if(loginUser.area.def.soundFileNames.IsNullOrEmpty())
				{
					Singleton<SoundManager>.Current.PlayBGM("noize");
					Singleton<SoundManager>.Current.PlayBGM("bgm_ingame");
				}
				else
				{
					foreach(string i in loginUser.area.def.soundFileNames)
					{
						Singleton<SoundManager>.Current.PlayBGM(i);					
					}
				}
			}
			else if(Type == LoginType.Multi || Type == LoginType.PseudoMulti)
			{
				if( Session.current.isTeamMulti )
				{
					Singleton<SoundManager>.Current.PlayBGM("PvP_Battle_Team_BGM1");
				}
				else
				{
					Singleton<SoundManager>.Current.PlayBGM("PvP_Battle_02_NoPerc_take02");
				}
			}
			else if(Type == LoginType.RivalCity || Type == LoginType.PseudoRivalCity || Type == LoginType.Replay)
			{
				Singleton<SoundManager>.Current.PlayBGM("1015_bgm_attack");			
			}
		}
	}
}
