using System;
using System.IO;
using System.Linq;
using President.App;
using President.App.MainStates;
using President.App.MainStates.SetUpStates;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// The settings screen from the city's HUD, as the player reaches it: the volumes, the cache, the parental
	// PIN, the account that takes the city to another device, and the profile's name and comment.
	[Collection("Player")]
	public class SetUpTests
	{
		const string SetUp = "PanelManager/SetUpPanel/";
		const string AlertOk = "PanelManager/GeneralAlertPanel/Window/OkButton";

		[Fact]
		public void VolumesDraggedInTheSettingsAreKeptAfterARestart()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheSettings(player);
				Drag(player, SetUp + "BGM/Slider", 0.3f);
				Drag(player, SetUp + "SE/Slider", 0.5f);
				var prefs = player.main.playerPrefsModel;
				Assert.Equal(0.3f, prefs.BGMVolume, 3);
				Assert.Equal(0.5f, prefs.SEVolume, 3);
				// the shown value follows the drag
				Assert.True(player.RunUntil(() => Text(SetUp + "BGM/Value") == prefs.BGMVolume.ToString()));
				Assert.Equal(prefs.SEVolume.ToString(), Text(SetUp + "SE/Value"));

				Application.Quit();
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Tap(player, "GameUI/UITabButton/SetUpButton");
				Assert.True(player.RunUntil(() => Text(SetUp + "BGM/Value") != null));
				Assert.Equal(0.3f, player.main.playerPrefsModel.BGMVolume, 3);
				Assert.Equal(0.5f, player.main.playerPrefsModel.SEVolume, 3);
			}
		}

		[Fact]
		public void CacheDeletedFromTheSettingsStartsTheGameAgain()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheSettings(player);
				var cached = Path.Combine(Application.temporaryCachePath, "cached.bin");
				File.WriteAllText(cached, "x");
				// the confirm's cancel closes it: the settings stay open, the cache untouched
				Tap(player, SetUp + "ClearCacheButton");
				Tap(player, "PanelManager/GeneralConfirmPanel/Window/CancelButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/GeneralConfirmPanel") == null));
				Assert.True(File.Exists(cached));
				Tap(player, SetUp + "ClearCacheButton");
				var before = player.main;
				Tap(player, "PanelManager/GeneralConfirmPanel/Window/OkButton");
				// the main scene loaded again: the boot, and (the device keeps its sign-in) the city
				Assert.True(player.RunUntil(() => player.main != before && player.state is BootState));
				Assert.False(File.Exists(cached));
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
			}
		}

		// A PIN shorter than 4 or not confirmed is refused before any request; a good one is sent and kept by
		// the server, and the parental check (as before a purchase) refuses another PIN and takes that one.
		[Fact]
		public void SecurityPinIsSetOnlyWhenLongEnoughAndConfirmedThenChecked()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheSettings(player);
				Tap(player, SetUp + "SecurityButton");
				const string on = "PanelManager/SecurityOnPanel/";
				Input(player, on + "PasswordButton", "12");
				Input(player, on + "ConfirmPasswordButton", "12");
				Tap(player, on + "OkButton");
				Refused(player, "OPTION_SAFETY_PASSWORD_INVALID");
				Input(player, on + "PasswordButton", "1234");
				Input(player, on + "ConfirmPasswordButton", "1243");
				Tap(player, on + "OkButton");
				Refused(player, "REGISTER_ERROR_PASSWORD_NOT_MATCH");
				Assert.DoesNotContain(player.serverLog, l => l.Contains("set-password"));

				Input(player, on + "ConfirmPasswordButton", "1234");
				Tap(player, on + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/user-settings/set-password -> 200"))));
				Tap(player, AlertOk);
				Assert.True(player.RunUntil(() => Text(SetUp + "SecurityButton/Value") == "True"));
				Assert.Equal("1234", player.server.users.All().Single().parentalPassword);

				bool? confirmed = null;
				GameUI.Instance.ShowCheckParentPassword(ok => confirmed = ok);
				const string check = "PanelManager/ParentSecurityCheckPanel/";
				Input(player, check + "PasswordInput", "4321");
				Tap(player, check + "OkButton");
				Refused(player, "ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID");
				Input(player, check + "PasswordInput", "1234");
				Tap(player, check + "OkButton");
				Assert.True(player.RunUntil(() => confirmed != null));
				Assert.True(confirmed);
			}
		}

		// Registered on one device, the account signs in on a new install (a wrong password refused) and that
		// device logs in to the same user and city.
		[Fact]
		public void AccountRegisteredOnOneDeviceSignsInOnANewInstallToTheSameCity()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheSettings(player);
				Tap(player, SetUp + "AccountButton");
				Tap(player, "PanelManager/AccountMenuPanel/RegisterButton");
				const string register = "PanelManager/RegisterEmailAccount/";
				Input(player, register + "EmailButton", "mayor@example.com");
				Input(player, register + "PasswordButton", "secret1");
				Input(player, register + "PasswordConfirmButton", "secret1");
				Tap(player, register + "QuestionButton");
				Tap(player, register + "QuestionList/Question2");
				Input(player, register + "SecretAnswerButton", "Tokyo");
				Tap(player, register + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/registers/create-bcity-account -> 200"))));
				Tap(player, AlertOk);
				Assert.True(player.RunUntil(() => Text("PanelManager/AccountMenuPanel/Email") == "mayor@example.com"));
				var user = player.server.users.All().Single();
				Assert.Equal(2, user.secretQuestionType);

				NewInstall(player);
				Assert.True(player.RunUntil(() => player.state is TitleState && !DefManager.isLoading, 90));
				Tap(player, "PanelManager/TitlePanel/Title/AdvancedLoginButton");
				Tap(player, "PanelManager/AdvancedLoginSelectPanel/PresidentButton");
				const string login = "PanelManager/AdvancedLoginPanel/";
				Input(player, login + "EmailButton", "mayor@example.com");
				Input(player, login + "PasswordButton", "secret2");
				Tap(player, login + "OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/registers/auth-bcity -> 200 no user refused"))));
				Refused(player, "ERR_ACCOUNT_NOT_FOUND");
				Input(player, login + "PasswordButton", "secret1");
				Tap(player, login + "OkButton");
				Tap(player, AlertOk);
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.Equal(user.id, player.main.loginUserModel.id);
				Assert.Single(player.server.users.All());
				Assert.Equal(user.name, Text("GameUI/Status/Name"));
			}
		}

		// Google is a sign-in service that never signs in: an account picked from the device's list (without one
		// the request could not be made) is sent, and the refusal is shown, at the title's login and at the
		// account menu's registration.
		[Fact]
		public void GoogleAccountPickedFromTheDevicesListIsSentAndRefused()
		{
			using (var player = new InProcessPlayer())
			{
				Assert.True(player.RunUntil(() => player.state is TitleState && !DefManager.isLoading));
				Tap(player, "PanelManager/TitlePanel/Title/AdvancedLoginButton");
				Tap(player, "PanelManager/AdvancedLoginSelectPanel/GoogleButton");
				const string login = "PanelManager/AdvancedLoginPanel/";
				Tap(player, login + "Accounts/Target/Account(Clone)");
				Input(player, login + "PasswordButton", "secret1");
				Tap(player, login + "OkButton");
				Refused(player, "ERR_SIGN_IN_SERVICE_UNAVAILABLE");
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/registers/auth-google -> 200 no user refused"));
				Tap(player, login + "CloseButton");
				Tap(player, "PanelManager/AdvancedLoginSelectPanel/CloseButton");

				player.ToTheCity();
				Tap(player, "GameUI/UITabButton/SetUpButton");
				Tap(player, SetUp + "AccountButton");
				Tap(player, "PanelManager/AccountMenuPanel/RegisterGoogleButton");
				const string register = "PanelManager/RegisterGoogleAccount/";
				Tap(player, register + "Accounts/Target/Account(Clone)");
				Input(player, register + "PasswordButton", "secret1");
				Input(player, register + "PasswordConfirmButton", "secret1");
				Tap(player, register + "OkButton");
				Refused(player, "ERR_SIGN_IN_SERVICE_UNAVAILABLE");
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/registers/create-google-account -> 200") && l.Contains("refused"));
				Assert.Null(player.server.users.All().Single().email);
			}
		}

		[Fact]
		public void NameAndCommentChangedFromTheProfileShowAfterARestart()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheSettings(player);
				Tap(player, SetUp + "ProfileButton");
				Tap(player, "PanelManager/ProfilePanel/ChangeNameButton");
				Tap(player, "PanelManager/InputPlayerName/NameButton");
				Type(player, "Newtown");
				Tap(player, "PanelManager/GeneralRenameAlertPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/ProfilePanel/UserName") == "Newtown"));
				Tap(player, "PanelManager/ProfilePanel/ChangeCommentButton");
				Input(player, "PanelManager/InputUserCommentPanel/CommentButton", "Hello city");
				Tap(player, "PanelManager/InputUserCommentPanel/OkButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/ProfilePanel/Comment") == "Hello city"));

				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
				Assert.Equal("Newtown", Text("GameUI/Status/Name"));
				Tap(player, "GameUI/UITabButton/SetUpButton");
				Tap(player, SetUp + "ProfileButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/ProfilePanel/Comment") == "Hello city"));
				Assert.Equal("Newtown", Text("PanelManager/ProfilePanel/UserName"));
			}
		}

		// With in-app notifications turned on in the settings, a friend's visit that the server keeps for the
		// user comes with the next polling and slides in on the HUD's banner.
		[Fact]
		public void FriendsVisitReachesTheInAppBannerOnceTurnedOn()
		{
			using (var player = new InProcessPlayer())
			{
				ToTheSettings(player);
				Tap(player, SetUp + "PushButton");
				Tap(player, "PanelManager/PushSettingsPanel/InAppButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/PushSettingsPanel/InAppButton/Value") == "True"));
				Tap(player, "PanelManager/PushSettingsPanel/CloseButton");
				Tap(player, SetUp + "CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState));

				var self = player.server.users.All().Single();
				var friend = player.server.users.Create("friend-device", 1, new System.Collections.Generic.Dictionary<string, object> { { "setting", self.setting }, { "birth", self.birth }, { "passport", self.passport } });
				lock (self.notifications)
					self.notifications.Add(new System.Collections.Generic.Dictionary<string, object> { { "type", "VISIT" }, { "userId", friend.id }, { "region", friend.region }, { "name", friend.name }, { "message", friend.name + " is visiting your city" }, { "passport", self.passport } });
				const string banner = "GameUI/InAppNotificationController/Notification";
				Assert.True(player.RunUntil(() => Text(banner + "/Message") == friend.name + " is visiting your city"));
				Assert.True(player.RunUntil(() => GameObject.Find(banner).transform.localPosition.y < 1f), "the banner stays out");
				// and out again after its stay
				Assert.True(player.RunUntil(() => GameObject.Find(banner).transform.localPosition.y > 199f), "the banner stays in");
			}
		}

		static void ToTheSettings(InProcessPlayer player)
		{
			Assert.True(player.RunUntil(() => player.state is TitleState && !DefManager.isLoading));
			Tap(player, "PanelManager/TitlePanel/Title/StartButton");
			Tap(player, "PanelManager/TitlePanel/SkipButton");
			Tap(player, "PanelManager/SelectCompanyWindowPanel/BillButton");
			Tap(player, "PanelManager/SelectCompanyWindowPanel/OkButton");
			const string close = "PanelManager/LoginBonusPanel/CloseButton";
			Assert.True(player.RunUntil(() => GameObject.Find(close) != null && GameObject.Find(close).transform.localScale.x > 0, 90), "state: " + player.state);
			UnityPlayer.Program.Tap(close);
			Assert.True(player.RunUntil(() => player.state is InGameState, 90), "state: " + player.state);
			Tap(player, "GameUI/UITabButton/SetUpButton");
			Assert.True(player.RunUntil(() => player.state is SetUpState));
		}

		// The same server, a device with an empty home folder.
		static void NewInstall(InProcessPlayer player)
		{
			player.RunUntil(() => !DefManager.isLoading, 30);
			PlayerLoop.Reset();
			InProcessPlayer.NewProcess();
			// a folder in the test's own home, so the test's end takes it away
			Application.SetFolders(Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "new-install"), null);
			UnityPlayer.Scenes.Register("127.0.0.1:" + player.server.port);
			Application.LoadLevel("main");
		}

		// An alert, and its OK.
		static void Refused(InProcessPlayer player, string message)
		{
			Assert.True(player.RunUntil(() => GameObject.Find(AlertOk) != null), "no alert for " + message);
			Assert.Equal(message, Text("PanelManager/GeneralAlertPanel/Window/Message"));
			Tap(player, AlertOk);
		}


		// A field's keyboard opened by its tap, and the text typed on it.
		static void Input(InProcessPlayer player, string path, string text)
		{
			Tap(player, path);
			Type(player, text);
		}

		// The open keyboard gets the text, as the player's `type` gives it, and returns it.
		static void Type(InProcessPlayer player, string text)
		{
			Assert.True(player.RunUntil(() => UnityPlayer.Program.Type(text)), "no keyboard");
			PlayerLoop.Run(4);
		}

		static void Drag(InProcessPlayer player, string path, float x)
		{
			Assert.True(player.RunUntil(() => GameObject.Find(path) != null));
			PlayerLoop.Run(5);
			UnityPlayer.Program.Drag(path, x);
			PlayerLoop.Run(2);
		}

		static void Tap(InProcessPlayer player, string path)
		{
			Assert.True(player.RunUntil(() =>
			{
				var go = GameObject.Find(path);
				var panel = go != null ? go.GetComponentInParent<PanelBase>() : null;
				return go != null && !PanelBase.GlobalLock.isLocked && (panel == null || !panel.locker.isLocked);
			}), "no " + path + " in state " + player.state);
			// a finger takes some frames to come after the control shows
			PlayerLoop.Run(5);
			UnityPlayer.Program.Tap(path);
		}
	}
}
