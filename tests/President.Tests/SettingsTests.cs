using System.Collections.Generic;
using President.Binders;
using President.Models;
using President.Models.Apis.SetUp;
using President.ViewModels;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The push setting as the settings screen runs it: the player's settings come with the login
	// reply ("setting", read as the client reads it); the push panel shows them, its button raises
	// the view model's OnSingle, and PushSettingsState answers that with SetPush asking the server
	// for the opposite of the current value.
	public class SettingsTests
	{
		[Fact]
		public void PushButtonAsksTheServerForTheOppositeOfTheLoginsSetting()
		{
			var setting = ObjSerializer.Deserialize<SettingModel>(new Dictionary<string, object> {
				{ "inviteCode", "U000001" }, { "enablePush", true }, { "enablePushPvp", false }, { "enableStopper", false },
				{ "enableSecurity", false }, { "language", "en" }, { "isAdvancedUser", false }, { "accountType", 0 },
				{ "enableInAppNotification", false } });

			// the push panel: a toggle raising OnSingle, and a label showing the single push flag
			var root = new GameObject("PushSettingsPanel");
			var context = root.AddComponent<BindingContext>();
			var button = new GameObject("SingleButton");
			button.SetActive(false);
			button.transform.parent = root.transform;
			var toggle = button.AddComponent<ButtonToggle>();
			button.AddComponent<ClickCommander>().Set("OnSingle");
			var text = button.AddComponent<TextMesh>();
			button.AddComponent<TextBinder>().Set("isSinglePushEnabled", "{0}");
			button.SetActive(true);

			var vm = new PushSettingViewModel(setting);
			SetPush sent = null;
			// PushSettingsState.OnSingle's request
			vm.OnSingle = () => sent = new SetPush(!setting.enablePush);
			context.SetViewModel(vm);
			Assert.Equal("True", text.text);

			toggle.OnClick(root);
			Assert.NotNull(sent);
			Assert.Equal(false, sent.GetPostParams()["enable"]);
		}
	}
}
