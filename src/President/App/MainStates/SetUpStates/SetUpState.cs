/*
 * Drives the main settings screen. EnterImpl builds a SetUpViewModel over the saved prefs and the
 * current login's settings, wires each menu event to a handler, shows the panel, and resets a
 * nested state machine reached through LState to OffState. Security, advanced settings and cache
 * clearing run inside that nested machine. Push settings, profile, account and web pages are
 * entered as other states and come back by entering SetUpState again. Volume and stopper changes
 * are written to prefs, SoundManager or the server, and then the view model is marked dirty so the
 * panel redraws.
 */
using UnityEngine;
using Core;
using President.Models;
using President.Models.Apis;
using President.Models.Apis.SetUp;
using President.Models.WebPage;
using President.Models.Defs;
using President.ViewModels;
using President.Networking;

namespace President.App.MainStates.SetUpStates
{
public class SetUpState : Base, IHasStateHolder
{
	SetUpViewModel m_viewModel;
	PanelSetUp m_panel;

	/// <summary>
	/// Backs the nested sub-state machine and is what the IHasStateHolder implementation below
	/// returns.
	/// </summary>
	StateHolder m_stateHolder = new StateHolder();
	IStateHolder IHasStateHolder.GetStateHolder() { return m_stateHolder; }

	public PlayerPrefsModel prefs { get { return manager.playerPrefsModel; } }
	/// <summary>
	/// Null unless the current login is a PlayingLoginModel; OnStopper, SetStopper and OnSecurity
	/// dereference it directly, so those menus rely on a playing login.
	/// </summary>
	public SettingModel settings { get {
		var playingModel = manager.currentLoginModel as PlayingLoginModel;
		return playingModel != null ? playingModel.setting : null;
	} }
	/// <summary>
	/// True when there is no playing login or when the playing login is not under review; the view
	/// model receives this as its serial flag.
	/// </summary>
	bool isSerialEnabled { get {
		var playingModel = manager.currentLoginModel as PlayingLoginModel;
		return playingModel == null || !playingModel.underReview;
	} }

	/// <summary>
	/// Records that BGM was stopped, so raising the volume restarts playback once rather than on
	/// every slider step.
	/// </summary>
	bool m_bgmStopped = false;
	
	protected override void EnterImpl ()
	{
		m_viewModel = new SetUpViewModel (prefs, settings, isSerialEnabled);
		m_viewModel.OnRequestClose += OnClose;
		m_viewModel.OnChangeBGMVolume += OnChangeBGMVolume;
		m_viewModel.OnChangeSEVolume += OnChangeSEVolume;
		m_viewModel.OnReleaseSE += OnReleaseSE;
		m_viewModel.OnPush += OnPush;
		m_viewModel.OnStopper += OnStopper;
		m_viewModel.OnSecurity += OnSecurity;
		m_viewModel.OnAccount += OnAccountMenu;
		m_viewModel.OnProfile += OnProfile;
		m_viewModel.OnAdvancedSettings += OnAdvancedSettings;
		m_viewModel.OnSerial += OnSerial;
		m_viewModel.OnClearCache += OnClearCache;
		m_viewModel.OnTermsOfService += OnTermsOfService;
		m_viewModel.OnPrivacyPolicy += OnPrivacyPolicy;
		m_viewModel.OnGoldTos += OnGoldTos;
		m_viewModel.OnComTrans += OnComTrans;
		m_viewModel.OnPayment += OnPayment;
		m_viewModel.OnLicense += OnLicense;
		m_viewModel.OnInquiry += OnInquiry;
		m_viewModel.OnGoldSummary += OnGoldSummary;

		// Opening the screen at zero volume counts as already stopped, so the first nonzero slider
		// value calls PlayCurrentBGMs.
		if (prefs.BGMVolume <= 0f) m_bgmStopped = true;

		m_panel = panels.Show<PanelSetUp> ("SetUpPanel", m_viewModel);
		// The Facebook button is optional in the prefab; when present it gets its own
		// FButtonViewModel bound to this panel.
		if (m_panel.FacebookButton != null) {
			m_panel.FacebookButton.GetComponent<Binders.BindingContext> ().SetViewModel (new FButtonViewModel (m_panel));
		}

		// The sub-machine is reset on each entry, so OnClose's OffState test starts from a known
		// state.
		this.LState<SetUpState>().Enter<InternalStates.OffState>();
	}
	
	public override void OnBack ()
	{
		OnClose ();
	}
	
	/// <summary>
	/// Back and close work in two steps. Inside a sub-screen they only return to OffState. From
	/// OffState they leave to TitleState when a TitleController instance exists, otherwise to
	/// InGameState, and then hide the panel.
	/// </summary>
	void OnClose ()
	{
		// off か、状態遷移なかったら閉じる
		if (this.GetCurrentLState<SetUpState>() is InternalStates.OffState)
		{
			if (SingletonBehaviour<President.Title.TitleController>.Instance != null)
			{
				manager.State<Main>().Enter<TitleState>();
			}
			else
			{
				manager.State<Main>().Enter<InGameState>();
			}
			m_panel.Hide();
		}
		else
		{
			this.LState<SetUpState>().Enter<InternalStates.OffState>();
		}
	}

	void OnChangeBGMVolume (float volume)
	{
		Logging.Debug("volume", volume.ToString());
		prefs.BGMVolume = volume;
		Singleton<SoundManager>.Instance.SetBGMVolume (volume);
		m_viewModel.SetDirty ();
		
		// Example: moving the slider to 0 stops all sound and sets the flag; moving it next to 0.4
		// restarts BGM and clears the flag; later moves only change the volume.
		if (volume > 0f) {
			if (m_bgmStopped) {
				Singleton<SoundManager>.Current.PlayCurrentBGMs ();
				m_bgmStopped = false;
			}
		} else {
			m_bgmStopped = true;
			Singleton<SoundManager>.Current.StopAll (false);
		}
	}
	
	void OnChangeSEVolume (float volume)
	{
		prefs.SEVolume = volume;
		Singleton<SoundManager>.Instance.SetSEVolume (volume);
		m_viewModel.SetDirty ();
	}
	
	void OnReleaseSE ()
	{
		Singleton<SoundManager>.Instance.PlaySE ("001_tap_ok", -1f, 0f, false);
	}

	void OnAdvancedSettings ()
	{
		this.LState<SetUpState>().Enter<InternalStates.AdvancedSettingsState>();
	}

	void OnPush ()
	{
		this.Enter<PushSettingsState>();
	}

	void OnProfile ()
	{
		// The profile screen is given its return action before it is entered, so closing it comes
		// back to this state.
		MyProfileState.OnCloseAction = (() => {
			this.Enter<SetUpState>();
		});
		this.Enter<MyProfileState> ();
	}

	void OnAccountMenu ()
	{
		this.Enter<AccountMenuState> ();
	}

	void OnClearCache ()
	{
		this.LState<SetUpState>().Enter<InternalStates.ClearCasheState>();
	}

	void OnStopper()
	{
		// The request follows the current flag: off sends SetStopper and on sends ResetStopper,
		// each wrapped by WithNetwork and WithPanelLock on m_panel.
		if (settings.enableStopper == false) {
			WithPanelLock (m_panel, WithNetwork (new SetStopper ().Request (HandleSetStopperResponse)));
		} else {
			WithPanelLock (m_panel, WithNetwork (new ResetStopper ().Request (HandleResetStopperResponse)));
		}
	}
	
	void HandleSetStopperResponse (Error error, SuccessModel model)
	{
		if (!error.hasError) {
			SetStopper(true, GameString.GetString(Message.Common_msg.OPTION_STOPPER_ENABLED));
		} else {
			gameUI.ShowAlertDialog(error.message, delegate {});
		}
	}

	void HandleResetStopperResponse (Error error, SuccessModel model)
	{
		if (!error.hasError) {
			SetStopper(false, GameString.GetString(Message.Common_msg.OPTION_STOPPER_DISABLED));
		} else {
			gameUI.ShowAlertDialog(error.message, delegate {});
		}
	}

	/// <summary>
	/// Runs only after a successful response: it updates the local flag, marks the view model
	/// dirty, and shows the confirmation text.
	/// </summary>
	void SetStopper (bool stopperEnabled, string message)
	{
		settings.enableStopper = stopperEnabled;
		m_viewModel.SetDirty();
		gameUI.ShowAlertDialog(message, delegate {});
	}

	void OnSecurity ()
	{
		if (settings.enableSecurity == false)
		{
			var machine = this.LState<SetUpState>();
			machine.Enter<InternalStates.SecurityOnState>();
		}
		else
		{
			this.LState<SetUpState>().Enter<InternalStates.SecurityOffState>();
		}
	}
	
	void OnSerial ()
	{
		// Unlike ShowWebView, closing the serial page also requests a fresh present count and
		// stores its notice on the login user model when the call succeeds.
		this.Enter<WebViewState> (state => {
			state.Initialize (new SerialCode (), delegate {
				this.Enter<SetUpState>();

				new PresentCount().RequestWithRetry(delegate(Error error, NoticeModel model) {
					if (!error.hasError)
					{
						manager.loginUserModel.notice = model.notice;
					}
				});
			});
		});
	}

	void OnTermsOfService ()
	{
		ShowWebView (new TermsOfService ());
	}

	void OnPrivacyPolicy ()
	{
		ShowWebView (new PrivacyPolicy ());
	}

	void OnGoldTos ()
	{
		ShowWebView (new GoldTOS ());
	}

	void OnComTrans ()
	{
		ShowWebView (new CommercialTransactions ());
	}

	void OnPayment ()
	{
		ShowWebView (new FundSettlement ());
	}

	void OnLicense ()
	{
		ShowWebView (new License ());
	}

	void OnInquiry ()
	{
		ShowWebView (new Inquiry ());
	}

	void OnGoldSummary ()
	{
		ShowWebView (new GoldSummary ());
	}

	/// <summary>
	/// Every page opened through here returns to SetUpState when its web view closes.
	/// </summary>
	void ShowWebView (IWebPage page)
	{
		this.Enter<WebViewState> (state => {
			state.Initialize (page, delegate {
				this.Enter<SetUpState>();
			});
		});
	}
	
	/// <summary>
	/// Public hook to make the settings view model redraw from outside this class.
	/// </summary>
	public void SetDirty ()
	{
		m_viewModel.SetDirty ();
	}
	
}

}
