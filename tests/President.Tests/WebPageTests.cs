using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using President.App.MainStates;
using President.App.MainStates.SetUpStates;
using President.Models;
using UnityEngine;
using Xunit;
using static President.Tests.InProcessPlayer;

namespace President.Tests
{
	// The web pages from the HUD's setup tab (news, help), their title and close, and the links a page
	// sends to the game (the open web view's callback, as the player's link gives it): the serial page,
	// the gold shop, a city's visit; the city log with a friend's visit; a script's exception in a link
	// that is no URI sent as one crash report; a long pause that reboots into the city.
	// The friend's phone then shows the visit in its city's log.
	[Collection("Player")]
	public class WebPageTests
	{
		[Fact]
		public void NewsAndHelpOpenFromTheHudAndTheirLinksTakeTheGameWhereTheySay()
		{
			using (var player = new InProcessPlayer())
			{
				var friend = Friend(player);
				player.ToTheCity();

				player.Tap("GameUI/UITabButton/NewsButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/WebViewNewsPanel/Title") == "News"));
				player.Tap("PanelManager/WebViewNewsPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find("PanelManager/WebViewNewsPanel") == null));

				player.Tap("GameUI/UITabButton/HelpButton");
				Assert.True(player.RunUntil(() => Text("PanelManager/WebViewHelpPanel/Title") == "Help"));
				Link(player, "goto:serial:");
				Assert.True(player.RunUntil(() => Text("PanelManager/WebViewDefaultPanel/Title") == "SERIAL_CODE_TITLE"));
				player.Tap("PanelManager/WebViewDefaultPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && player.serverLog.Any(l => l.StartsWith("POST /ajax/user-present/count -> 200"))));

				player.Tap("GameUI/UITabButton/NewsButton");
				Link(player, "goto:shop:gold");
				Assert.True(player.RunUntil(() => player.state is InGameState && GameObject.Find("PanelManager/BuildPanel") != null));
				Assert.Null(GameObject.Find("PanelManager/WebViewNewsPanel"));
				player.RunUntil(() => false, 1);

				// a link that is no URI: GoTo's Uri throws, the exception is logged and reported once (the game
				// reports nothing in its first 5 seconds, Main.ReportError)
				Assert.True(player.RunUntil(() => Time.realtimeSinceStartup > 5.5f));
				player.Tap("GameUI/UITabButton/NewsButton");
				Link(player, "goto:nowhere");
				Link(player, "goto:nowhere");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/reports/crash"))));
				player.RunUntil(() => false, 2);
				Assert.Equal("POST /ajax/reports/crash -> 200 user " + Session.current.user.id + " crash: UriFormatException: Invalid URI: The format of the URI could not be determined.",
					Assert.Single(player.serverLog, l => l.StartsWith("POST /ajax/reports/crash")));
				Assert.IsType<WebViewState>(player.state);

				Link(player, "goto:visit:?id=" + friend.id + "&region=near&official=false");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isFriendView, 90), "state: " + player.state);
				Assert.Equal(friend.id, Session.current.self.id);

				// the friend's phone: its city's log lists the visit (/user-logs/city-log)
				var self = Session.current.user;
				var prefs = PlayerPrefsModel.Load();
				prefs.token = friend.token;
				prefs.Save();
				player.Restart();
				Assert.True(player.RunUntil(() => GameObject.Find(close) != null && GameObject.Find(close).transform.localScale.x > 0, 90), "state: " + player.state);
				UnityPlayer.Program.Tap(close);
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.user.id == friend.id, 90), "state: " + player.state);
				player.Tap("GameUI/UITabButton/LogButton");
				const string message = "PanelManager/CityLogPanel/List/Target/Log(Clone)/Message";
				Assert.True(player.RunUntil(() => player.state is LogState && GameObject.Find(message) != null), "state: " + player.state);
				Assert.Equal(self.name + " visited your city", Text(message));
				player.Tap("PanelManager/CityLogPanel/CloseButton");
				Assert.True(player.RunUntil(() => player.state is InGameState));
			}
		}

		// A pause locks the HUD (RebootManager); a short one unlocks it at the resume, one longer than the
		// constants' maximumPauseDuration reboots into the city, whose reload's teardown logs no exception (the crash
		// report of one would fail in that teardown, so the log is read, not the server's).
		[Fact]
		public void PauseLocksTheHudAndALongOneRebootsIntoTheCity()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				var firstMain = player.main;
				UnityPlayer.Program.Pause();
				Assert.True(GameUI.Instance.visibilityLocker.isLocked);
				UnityPlayer.Program.Resume();
				Assert.True(player.RunUntil(() => !GameUI.Instance.visibilityLocker.isLocked));
				Assert.Same(firstMain, player.main);

				// 31 minutes in the background: at the resume the phone's clock is that far past the game's time at
				// the pause (the game's clock set back by as much before it)
				TimeProvider.authorizedProvider.timeAdd = -31 * 60;
				var printed = InProcessPlayer.Printed(() =>
				{
					UnityPlayer.Program.Pause();
					UnityPlayer.Program.Resume();
					Assert.True(player.RunUntil(() => player.main != firstMain && player.state is InGameState, 90), "state: " + player.state);
				});
				Assert.DoesNotContain("Exception", printed);
				Assert.DoesNotContain(player.serverLog, l => l.StartsWith("POST /ajax/reports/crash"));
			}
		}

		const string close = "PanelManager/LoginBonusPanel/CloseButton";

		static GameServer.User Friend(InProcessPlayer player)
		{
			var template = (Dictionary<string, object>)Plain(JsonDocument.Parse(File.ReadAllText(Path.Combine(player.server.dataDirectory, "new-user.json"))).RootElement);
			var friend = player.server.users.Create("friend-device", 1, template);
			friend.name = "Friend";
			return friend;
		}

		static object Plain(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out var n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}


		// A link of the open page, once its web view is there.
		static void Link(InProcessPlayer player, string text)
		{
			Assert.True(player.RunUntil(() => Object.FindObjectOfType(typeof(WebViewObject)) != null), "no web view in state " + player.state);
			UnityPlayer.Program.Link(text);
		}
	}
}
