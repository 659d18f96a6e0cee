/*
 * Runs the standalone sound settings panel. It builds a view model over the saved preferences and
 * writes slider changes into both the preferences and SoundManager. Back and close both return to
 * OffState, and LeaveImpl hides the panel.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates.SetUpStates.InternalStates
{
public class SoundSettingsState : Base
{
	BasicPanel m_panel;
	
	protected override void EnterImpl ()
	{
		SoundSettingsViewModel viewModel = new SoundSettingsViewModel(manager.prefs);
		viewModel.OnRequestBack += OnClose;
		viewModel.OnRequestClose += OnClose;
		viewModel.OnChangeBGMVolume += OnChangeBGMVolume;
		viewModel.OnChangeSEVolume += OnChangeSEVolume;
		viewModel.OnReleaseSE += OnReleaseSE;
		m_panel = panels.Show<BasicPanel> ("SoundSettingsPanel", viewModel);
	}
	
	protected override void OnBack ()
	{
		OnClose();
	}
	
	void OnClose ()
	{
		this.Enter<OffState> ();
	}

	void OnChangeBGMVolume (float volume)
	{
		// Values below 0.05 snap to zero, so a nearly empty slider counts as mute. For example,
		// 0.03 is stored and applied as 0 and pauses sound, while 0.05 keeps the BGM playing.
		if (volume < 0.05f) {
			volume = 0f;
		}
		Logging.Debug("volume", volume.ToString());
		manager.prefs.BGMVolume = volume;
		Singleton<SoundManager>.Instance.SetBGMVolume (volume);

		if (volume > 0f) {
			Singleton<SoundManager>.Current.PlayCurrentBGMs ();
		} else {
			Singleton<SoundManager>.Current.PauseAll (false);
		}
	}
	
	void OnChangeSEVolume (float volume)
	{
		manager.prefs.SEVolume = volume;
		Singleton<SoundManager>.Instance.SetSEVolume (volume);
	}
	
	void OnReleaseSE ()
	{
		Singleton<SoundManager>.Instance.PlaySE ("001_tap_ok", -1f, 0f, false);
	}
	
	protected override void LeaveImpl ()
	{
		panels.Hide (m_panel);
	}
	
}

}
