using System;
using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// The shop as the HUD's shop button opens it: the store menu's categories (the spinner's choice rebuilds the
	// tabs), the roulette (its gold check, the draw, the result back to the shop) and the gold exchange, whose
	// purchase asks the birthday and the parental password and ends in the server's refusal (billing stays unpaid).
	[Collection("Player")]
	public class StoreTests : IDisposable
	{
		const string Menu = "PanelManager/BuildPanel/Menu/m_content/StoreMenuItem(Clone)";
		const string Content = "PanelManager/BuildPanel/BuildingContext/BuildingList/Content";

		// The second menu item shows the infrastructure (a road and a power station), each bought and placed.
		[Fact]
		public void StoreMenuShowsEachCategoryAndARoadAndAPowerStationArePlaced()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				player.Tap("GameUI/ShopButton");
				Assert.True(player.RunUntil(() => player.state is ShopState));
				Assert.True(player.RunUntil(() => Tabs().SequenceEqual(new[] { "Small House", "Apartment", "Corner Shop", "Workshop" })), string.Join(",", Tabs()));
				Assert.Equal(new[] { "UI/Buildings", "UI/Infrastructure", "UI/Roulette" }, Enumerable.Range(1, 3).Select(i => Text(Menu + "#" + i + "/title")));

				player.Tap(Menu + "#2");
				Assert.True(player.RunUntil(() => Tabs().SequenceEqual(new[] { "Road", "Power Station", "Fire Station", "Depot", "Market", "Warehouse" })), string.Join(",", Tabs()));
				player.Tap(Content + "/BuildingTab#1/animation/BuildingTab(Clone)/SelectButton");
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("Building_create"))));
				player.Tap("GameUI/ConstructButtons/Cancel");
				Assert.True(player.RunUntil(() => player.state is InGameState));

				player.Tap("GameUI/ShopButton");
				player.Tap(Menu + "#2");
				Assert.True(player.RunUntil(() => Tabs().Contains("Power Station")));
				player.Tap(Content + "/BuildingTab#2/animation/BuildingTab(Clone)/SelectButton");
				Assert.True(player.RunUntil(() => GameObject.Find("GameUI/ConstructButtons/Attept") != null));
				// a touch on a free cell (23,20) takes the power station off the road
				UnityPlayer.Program.Touch(new Vector2(23, 20));
				player.RunUntil(() => false, 0.5);
				player.Tap("GameUI/ConstructButtons/Attept");
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.Contains("Building_create")) == 2));
				var built = player.server.users.All().Single().buildings;
				Assert.Equal(new[] { 1, 5 }, built.Select(b => Convert.ToInt32(b["buildingId"])));
				Assert.Equal(new[] { 23, 20 }, new[] { Convert.ToInt32(built[1]["x"]), Convert.ToInt32(built[1]["y"]) });
			}
		}

		// With no gold the roulette shows the insufficient panel (its OK leads to the exchange); with the login bonus's gold it draws one of its
		// buildings (charged on the server), the result closes back to the shop and the building is in storage (the
		// next start's too); the reset refills the roulette.
		[Fact]
		public void RouletteDrawsABuildingIntoStorageOnceTheGoldSuffices()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				player.Tap("GameUI/ShopButton");
				player.Tap(Menu + "#3");
				Assert.True(player.RunUntil(() => Text("PanelManager/BuildPanel/Gacha/gachaResetText") == "3/3"));
				player.Tap("PanelManager/BuildPanel/Gacha/GachaButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/InsufficientPanel") != null));
				Assert.Null(GameObject.Find("PanelManager/InsufficientPanel/CloseButton"));
				// its OK goes on to the gold exchange
				player.Tap("PanelManager/InsufficientPanel/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/InsufficientPanel") == null && GameObject.Find("PanelManager/BuildPanel/ExchangeContext") != null));
				Assert.DoesNotContain(player.serverLog, l => l.Contains("/box-gacha/exe"));
				player.Tap("PanelManager/BuildPanel/CloseButton");

				player.Tap("GameUI/PresentButton");
				player.Tap("PanelManager/PresentPanel/List/Target/Present(Clone)/AcceptButton");
				Assert.True(player.RunUntil(() => Session.current.self.gold == 1));
				player.Tap("PanelManager/PresentPanel/CloseButton");

				player.Tap("GameUI/ShopButton");
				player.Tap(Menu + "#3");
				player.Tap("PanelManager/BuildPanel/Gacha/GachaButton");
				Assert.DoesNotContain("Exception", InProcessPlayer.Printed(() =>
				{
					player.Tap("PanelManager/GeneralConfirmPanel/Window/OkButton");
					Assert.True(player.RunUntil(() => player.state is GachaState));
					Assert.True(player.RunUntil(() => GachaManager.Instance != null && GachaManager.Instance.IsComplete()));
				}));
				Press(player);
				Assert.True(player.RunUntil(() => player.state is GachaResultState));
				player.Tap("PanelManager/GachaResultPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is ShopState && GameObject.Find("PanelManager/BuildPanel") != null));
				Assert.Equal(1, Session.current.self.storageBuildings.GetCount());
				Assert.Equal(0, Session.current.self.gold);
				Assert.Equal(0, player.server.users.All().Single().gold);
				Assert.True(player.RunUntil(() => Text("PanelManager/BuildPanel/Gacha/gachaResetText") == "2/3"));
				// the reset puts the drawn ball back
				player.Tap("PanelManager/BuildPanel/Gacha/ResetButton");
				player.Tap("PanelManager/GeneralConfirmPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/BuildPanel/Gacha/gachaResetText") == "3/3"));
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/box-gacha/reset -> 200"));
				// the drawn building is still in storage at the next start
				player.Restart();
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.self.storageBuildings.GetCount() == 1, 90), "state: " + player.state);
			}
		}

		// The exchange lists the products; a purchase asks the birthday (a month 13 refused), the parental password
		// (security on) and ends in the server's refusal: no gold is added.
		[Fact]
		public void ExchangePurchaseAsksTheBirthdayAndThePasswordAndIsRefused()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				((PlayingLoginModel)player.main.currentLoginModel).setting.enableSecurity = true;
				player.server.users.All().Single().parentalPassword = "1234";
				player.Tap("GameUI/Status/Gold/GoldButton");
				const string list = "PanelManager/BuildPanel/ExchangeContext/ExchangeList/Content/ChargeTab(Clone)";
				Assert.True(player.RunUntil(() => Text(list + "#2/TabRoot/Gold") == "60"));
				Assert.Equal("10", Text(list + "#1/TabRoot/Gold"));

				player.Tap(list + "#1/TabRoot/BuyButton");
				player.Tap("PanelManager/BirthDescriptionPanel/NextButton");
				player.Tap("PanelManager/BirthPanel/YearInput");
				Type(player, "1990");
				player.Tap("PanelManager/BirthPanel/MonthInput");
				Type(player, "13");
				player.Tap("PanelManager/BirthPanel/NextButton");
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Assert.Null(GameObject.Find("PanelManager/BirthConfirmPanel"));
				player.Tap("PanelManager/BirthPanel/MonthInput");
				Type(player, "5");
				player.Tap("PanelManager/BirthPanel/NextButton");
				player.Tap("PanelManager/BirthConfirmPanel/NextButton");
				Assert.True(player.RunUntil(() => Session.current.user.birth.canPurchase));

				player.Tap("PanelManager/ParentSecurityCheckPanel/PasswordInput");
				Type(player, "1234");
				player.Tap("PanelManager/ParentSecurityCheckPanel/OkButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/gold/canpurchase -> 200"))));
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/BuildPanel") == null));
				Assert.Equal(0, Session.current.self.gold);
				Assert.Equal(0, player.server.users.All().Single().gold);
			}
		}

		// A child's birthday allows no purchase: refused before the password is asked or the server is.
		[Fact]
		public void ExchangePurchaseOfAChildIsRefused()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				((PlayingLoginModel)player.main.currentLoginModel).setting.enableSecurity = true;
				player.Tap("GameUI/Status/Gold/GoldButton");
				player.Tap("PanelManager/BuildPanel/ExchangeContext/ExchangeList/Content/ChargeTab(Clone)#1/TabRoot/BuyButton");
				player.Tap("PanelManager/BirthDescriptionPanel/NextButton");
				player.Tap("PanelManager/BirthPanel/YearInput");
				Type(player, (DateTime.UtcNow.Year - 10).ToString());
				player.Tap("PanelManager/BirthPanel/NextButton");
				player.Tap("PanelManager/BirthConfirmPanel/NextButton");
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/BuildPanel") == null));
				Assert.False(Session.current.user.birth.canPurchase);
				// nor types its chat: its input opens the templates
				Assert.True(Session.current.user.birth.isOnlyTemplate);
				Assert.Null(GameObject.Find("PanelManager/ParentSecurityCheckPanel"));
				Assert.DoesNotContain(player.serverLog, l => l.Contains("/gold/canpurchase"));
			}
		}

		// The shop keeps its last category in statics (PanelBuild.s_menuIndex, s_scroll): a new start of the app has
		// them at the first category, as the next player here must.
		public void Dispose()
		{
			foreach (var name in new[] { "s_menuIndex", "s_scroll" })
			{
				var field = typeof(PanelBuild).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				field.SetValue(null, Convert.ChangeType(0, field.FieldType));
			}
		}

		static string[] Tabs()
		{
			var content = GameObject.Find(Content);
			if (content == null) return new string[0];
			return content.GetComponentsInChildren<BuildingTab>().Select(t => t.transform.Find("Name").GetComponent<TextMesh>().text).ToArray();
		}


		// The open keyboard gets the text, once a keyboard is open (its coroutine opens it on the next frames).
		static void Type(InProcessPlayer player, string text)
		{
			Assert.True(player.RunUntil(() => TouchScreenKeyboard.Type(text)), "no keyboard for " + text);
			player.RunUntil(() => false, 0.2);
		}

		// The press where a state waits on the mouse, and the frames its touch takes.
		static void Press(InProcessPlayer player)
		{
			UnityPlayer.Program.Press();
			player.RunUntil(() => false, 0.2);
		}
	}
}
