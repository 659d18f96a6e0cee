/*
 * Edits the performance and display preferences held in manager.prefs through the settings panel.
 * Most toggles and sliders change one preference and call Apply(false) at once. When the state is
 * left, LeaveImpl hides the panel and calls Apply(true). The visual quality switch instead saves
 * and reboots the game.
 */
using UnityEngine;
using President.Models;
using President.ViewModels;
using President.Models.Apis;

namespace President.App.MainStates.SetUpStates.InternalStates
{
	public class AdvancedSettingsState : Base
	{
		private BasicPanel m_panel;

		protected override void EnterImpl()
		{
			var viewModel = new AdvancedSettingsViewModel(manager.prefs);
			viewModel.OnRequestBack += OnClose;
			viewModel.OnRequestClose += OnClose;
			viewModel.OnChangeSavePower += OnChangeSavePower;
			viewModel.OnChangeSaveMemory += OnChangeSaveMemory;
			viewModel.OnChangeHideAreaEffect += OnChangeHideAreaEffect;
			viewModel.OnChangeHideShareCamera += OnChangeHideShareCamera;
			viewModel.OnChangeVisualControl += OnChangeVisualControl;
			viewModel.OnChangeShowLevelUpBalloon += OnChangeShowLevelUpBalloon;
			m_panel = panels.Show<BasicPanel>("PerformanceSettingsPanel", viewModel);

		}

		protected override void OnBack()
		{
			OnClose();
		}

        void OnClose()
        {
            Enter<OffState>();
        }

        void OnChangeSavePower(float rate)
        {
            // The rate is stored as given; no range is checked here.
            manager.prefs.SavePowerRate = rate;
            manager.prefs.Apply(false);
        }

        void OnChangeSaveMemory(float rate)
        {
            manager.prefs.SaveMemoryRate = rate;
            manager.prefs.Apply(false);
        }

        void OnChangeHideAreaEffect()
        {
            manager.prefs.HideAreaEffect = !manager.prefs.HideAreaEffect;
            manager.prefs.Apply(false);
        }

		void OnChangeHideShareCamera()
		{
			manager.prefs.hideShareCamera = !manager.prefs.hideShareCamera;
			manager.prefs.Apply(false);
			gameUI.viewModel.SetDirty();
		}

		void OnChangeVisualControl()
		{
			manager.prefs.isHighVisual = !manager.prefs.isHighVisual;
			// Saved rather than applied, because the change takes effect only after the alert is
			// dismissed and Main rebuilds the building sprite settings and reboots.
			manager.prefs.Save();
			gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.CHANGE_VISUAL_SETTING), () => 
			{
				SingletonBehaviour<Main>.Instance.ApplyBuildingSpriteSettings();
				SingletonBehaviour<Main>.Instance.Reboot();
			});
		}
		
		void OnChangeShowLevelUpBalloon()
		{
			manager.prefs.viewLevelUpBalloon = !manager.prefs.viewLevelUpBalloon;
			// Unlike the other toggles this calls no Apply; buildings are told through a
			// CHANGE_LEVELUP_SETTING event and the game UI view model is marked dirty.
			manager.currentUser.buildings.Emit(Buildings.EventType.CHANGE_LEVELUP_SETTING, null, null);
			gameUI.viewModel.SetDirty();
		}

        protected override void LeaveImpl()
        {
            panels.Hide(m_panel);
            manager.prefs.Apply(true);
        }
    }
}
