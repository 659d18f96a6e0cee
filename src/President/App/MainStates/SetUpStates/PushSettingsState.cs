/*
 * Toggles three notification settings: single push, PvP push and in-app notification. Each button
 * sends the opposite of the current value with retry while the panel is locked. The local flag is
 * flipped, the view model marked dirty and a message shown only on success. The two push handlers
 * also pass both push flags to LocalNotificationManager. Entering without a playing login setting
 * goes straight back to SetUpState.
 */
using UnityEngine;
using Message;
using President;
using President.Networking;
using President.Models;
using President.ViewModels;
using President.Models.Apis;
using President.Models.Apis.SetUp;

namespace President.App.MainStates.SetUpStates
{
	public class PushSettingsState : Base
	{
		PushSettingViewModel m_vm;
		BasicPanel m_panel;
		
		/// <summary>
		/// Read again on each access; null when the current login model is not a PlayingLoginModel.
		/// </summary>
		SettingModel setting
		{
			get 
			{
				PlayingLoginModel model = manager.currentLoginModel as PlayingLoginModel;
				if (model == null)
					return null;

				return model.setting;
			}
		}

		protected override void EnterImpl()
		{
			if (setting == null)
			{
				Enter<SetUpState>();
				return;
			}

			m_vm = new PushSettingViewModel(setting);
			m_vm.OnRequestBack += Close;
			m_vm.OnRequestClose += Close;
			m_vm.OnSingle += OnSingle;
			m_vm.OnPvP += OnPvP;
			m_vm.OnInAppNotification += OnInAppNotification;
			m_panel = panels.Show<BasicPanel>("PushSettingsPanel", m_vm);
		}
		
		void OnSingle()
		{
			// Sends the negated value (enablePush true sends false); the local flag keeps its old
			// value until the response arrives.
			WithPanelLock(m_panel,
				WithNetwork(
					new SetPush(!setting.enablePush).RequestWithRetry(HandleSinglePushResponse)));
		}
		
		void OnPvP()
		{
			WithPanelLock(m_panel,
				WithNetwork(
					new SetPushPvp(!setting.enablePushPvp).RequestWithRetry(HandlePvPPushResponse)));
		}
		
		void OnInAppNotification()
		{
			WithPanelLock(m_panel,
				WithNetwork(
					new SetInAppNotification(!setting.enableInAppNotification).RequestWithRetry(HandleInAppNotificationResponse)));
		}
		
		void HandleSinglePushResponse(Error error, Empty model)
		{
			if (!error.hasError)
			{
				// Flipping here gives the value sent in OnSingle, because the setting is not
				// changed between request and response in this state.
				setting.enablePush = !setting.enablePush;
				m_vm.SetDirty();
				
				var message = GetPushSettingChangeString(setting.enablePush, GameString.GetString(Common_msg.OPTION_NOTIFICATION_SINGLE));
				gameUI.ShowAlertDialog(message, () => {});
				
				// Only the two push flags are passed; the in-app notification flag is not given to
				// the local notification manager.
				Singleton<LocalNotificationManager>.Instance.SetSetting(setting.enablePush, setting.enablePushPvp);
				return;
			}
			
			gameUI.ShowAlertDialog(error.message, () => {});
		}
		
		void HandlePvPPushResponse(Error error, Empty model)
		{
			if (!error.hasError)
			{
				setting.enablePushPvp = !setting.enablePushPvp;
				m_vm.SetDirty();
				
				var message = GetPushSettingChangeString(setting.enablePushPvp, GameString.GetString(Common_msg.OPTION_NOTIFICATION_PVP));
				gameUI.ShowAlertDialog(message, () => {});

				Singleton<LocalNotificationManager>.Instance.SetSetting(setting.enablePush, setting.enablePushPvp);
				return;
			}
			
			// On error the local flag stays unchanged, so the panel keeps showing the old value.
			gameUI.ShowAlertDialog(error.message, () => {});
		}
		
		void HandleInAppNotificationResponse(Error error, Empty model)
		{
			if (!error.hasError)
			{
				setting.enableInAppNotification = !setting.enableInAppNotification;
				m_vm.SetDirty();
				
				var message = GetPushSettingChangeString(setting.enableInAppNotification, GameString.GetString(Common_msg.OPTION_NOTIFICATION_IN_APP));
				gameUI.ShowAlertDialog(message, () => {});
				return;
			}
			
			gameUI.ShowAlertDialog(error.message, () => {});
		}
		
		/// <summary>
		/// Picks the enable or disable format string and inserts pushTypeName as its first format
		/// argument.
		/// </summary>
		string GetPushSettingChangeString(bool enable, string pushTypeName)
		{
			if (enable == true)
			{
				return string.Format(GameString.GetString(Common_msg.OPTION_NOTIFICATION_ENABLE), pushTypeName);
			}
			else
			{
				return string.Format(GameString.GetString(Common_msg.OPTION_NOTIFICATION_DISABLE), pushTypeName);
			}
		}
		
		public override void OnBack()
		{
			Close();
		}
		
		void Close()
		{
			Enter<SetUpState>();
		}
	}
}
