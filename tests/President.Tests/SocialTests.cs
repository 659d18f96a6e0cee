using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The friends' jobs as two players do them on one server: the friend (a player process, started first) and a
	// new user (the in-process player) who sets its passport, finds the friend by its invite code, follows,
	// unfollows, blocks and unblocks it, sends it a gift, visits its city, gives a good and chats each template (no happening
	// of the player's own city goes into the friend's room); both see its phrase, and the friend, who set an adult's birthday,
	// types its answer, which both see; the friend accepts the gifts into its items and attackers.
	// The friend logs in twice more meanwhile (its settings' cache cleared), so the visit finds its monster walking:
	// the friend's login shows it, and its moves relayed through the friend's room move it there.
	[Collection("Player")]
	public class SocialTests
	{
		const string Row = "PanelManager/InputInviteCodePanel/Searched/Target/User(Clone)/";

		[Fact]
		public void NewUserFindsTheFriendGivesItAGiftVisitsAndChatsAndTheFriendAcceptsTheGift()
		{
			using (var player = new InProcessPlayer())
			using (var friendPlayer = new PlayerProcess(player.server.port))
			{
				friendPlayer.ToTheCity(player);
				var friend = player.server.users.All().Single();
				// the friend sets an adult's birthday (asked by the gold exchange, whose purchase is refused): it types its chat
				friendPlayer.Send("wait 100", "tap GameUI/Status/Gold/GoldButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/gold/purchaseitemlist -> 200 user " + friend.id)), 60), friendPlayer.Tail());
				friendPlayer.Send("wait 60", "tap PanelManager/BuildPanel/ExchangeContext/ExchangeList/Content/ChargeTab(Clone)#1/TabRoot/BuyButton", "wait 60", "tap PanelManager/BirthDescriptionPanel/NextButton",
					"wait 60", "tap PanelManager/BirthPanel/YearInput", "wait 20", "type 1990", "wait 20", "tap PanelManager/BirthPanel/NextButton", "wait 60", "tap PanelManager/BirthConfirmPanel/NextButton");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/gold/canpurchase -> 200 user " + friend.id + " ")), 90), friendPlayer.Tail());
				friendPlayer.Send("wait 30", "tap PanelManager/GeneralAlertPanel/Window/OkButton");

				player.ToTheCity();
				var self = player.server.users.All().Single(u => u != friend);
				Relogin(player, friendPlayer, friend, 1);

				// the passport: the manual, an avatar, its confirmation
				player.Tap("GameUI/FriendButton");
				player.Tap("PanelManager/SelectDestinationPanel/MyCompanyButton");
				player.Tap("PanelManager/PassportManualPanel/CloseButton");
				player.Tap("PanelManager/VisitorSettingPanel/NextButton");
				player.Tap("PanelManager/VisitorConfirmPanel/OkButton");
				Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/FriendPanel2") != null, 60), "state: " + player.state);
				Assert.True((bool)self.passport["isSetPassport"]);

				// a wrong invite code finds none, the friend's finds it
				player.Tap("PanelManager/FriendPanel2/SearchButton");
				Search(player, "0000000099");
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.Contains("code 0000000099: 0 found"))));
				Assert.Null(GameObject.Find(Row + "FollowButton"));
				Search(player, friend.id.ToString("D10"));

				player.Tap(Row + "FollowButton");
				Assert.True(player.RunUntil(() => self.follows.Contains(friend.id)));
				player.Tap(Row + "UnfollowButton");
				Assert.True(player.RunUntil(() => !self.follows.Contains(friend.id)));
				player.Tap(Row + "BlockButton");
				player.Tap("PanelManager/GeneralConfirmPanel/Window/OkButton");
				Assert.True(player.RunUntil(() => self.blocks.Contains(friend.id)));
				Search(player, friend.id.ToString("D10"));
				player.Tap(Row + "RemoveBlockButton");
				Assert.True(player.RunUntil(() => !self.blocks.Contains(friend.id)));
				player.Tap("PanelManager/GeneralAlertPanel/Window/OkButton");
				Search(player, friend.id.ToString("D10"));
				player.Tap(Row + "FollowButton");
				Assert.True(player.RunUntil(() => self.follows.Contains(friend.id)));

				Relogin(player, friendPlayer, friend, 2);

				// the gift: one of the user's flowers becomes the friend's present
				player.Tap(Row + "GiftButton");
				player.Tap("PanelManager/ProductSelectPanel/Items/Target/Item(Clone)");
				Assert.True(player.RunUntil(() => friend.presents.Any(p => GameServer.Users.Str((Dictionary<string, object>)p["item"], "value", "") == "1,1")));
				Assert.True(player.RunUntil(() => Session.current.user.items.GetCount(Def<President.Models.Defs.ItemDef>.Get(1)) == 2));
				// and one of the user's attackers, which the server takes from its attackerItems
				player.Tap("PanelManager/ProductSelectPanel/Items/Target/Item(Clone)#" + (Array.IndexOf(RankingTests.Rows("ProductSelectPanel", "Name", "Items"), "Agent") + 1));
				Assert.True(player.RunUntil(() => friend.presents.Any(p => GameServer.Users.Str((Dictionary<string, object>)p["item"], "value", "") == "1001,1")), string.Join("\n", player.serverLog.Where(l => l.Contains("send-item"))));
				player.Tap("PanelManager/ProductSelectPanel/CloseButton");
				player.Tap("PanelManager/InputInviteCodePanel/CloseButton");

				// the visit, once the friend's monster walks: it walks in the friend's city as the player sees it
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/single-plays/execute -> 200 user " + friend.id + " ") && l.Contains("Happening_movableCreate")), 90));
				player.Tap("PanelManager/FriendPanel2/Follows/Target/User(Clone)/VisitButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isFriendView, 90), "state: " + player.state);
				Assert.Equal(friend.id, Session.current.self.id);
				Assert.True(player.RunUntil(() => GameObject.Find("GridFacade/m_3_MONSTER") != null, 30));
				var monster = Session.current.happenings.moveHappenings.Values.Single();
				Func<DateTime> lastMoved = () => TimeProvider.time - monster.moveElapsedTime;
				var moved = lastMoved();
				// a good for the friend, a chat message that the friend sees; a while in the friend's city: neither the
				// friend's reservation nor the player's own comes due here
				((TimeProvider)TimeProvider.defaultProvider).timeAdd += 31;
				player.Tap("GameUI/GoodButton");
				Assert.True(player.RunUntil(() => friend.goods == 1));
				// the friend, polling, sees the visitor and joins its city's room
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("socket open: user " + friend.id + " in social:" + friend.id)), 60));
				// each of the visit's templates on its button (no fourth), tapped: both read its phrase
				var phrases = new[] { "Hello!", "Nice city!", "Thank you!" };
				const string Log = "GameUI/FriendMessageLog/Log/Target/Message(Clone)";
				bool PlayerReads(string text, int seconds) => player.RunUntil(() => Enumerable.Range(1, 9).Any(k => InProcessPlayer.Text(Log + "#" + k + "/Message") == text), seconds);
				// the friend's dump (asked again each 3 s) shows each text in its log
				bool FriendReads(params string[] texts) => player.RunUntil(() =>
				{
					friendPlayer.Send("dump");
					return player.RunUntil(() => texts.All(t => friendPlayer.Saw(Log + "/Message  tk2dTextMesh=\"" + t + "\"")), 3);
				}, 60);
				for (int i = 0; i < phrases.Length; i++)
				{
					player.Tap("GameUI/FriendMessageLog/InputButton");
					Assert.True(player.RunUntil(() => InProcessPlayer.Text("GameUI/FriendMessageLog/Templates/" + i) == phrases[i] && GameObject.Find("GameUI/FriendMessageLog/Templates/3") == null, 10));
					player.Tap("GameUI/FriendMessageLog/Templates/" + i);
					Assert.True(PlayerReads(phrases[i], 30));
				}
				Assert.True(FriendReads(phrases), friendPlayer.Tail() + "\n" + string.Join("\n", player.serverLog.Where(l => !l.Contains("polling")).TakeLast(15)));
				// the friend, an adult, types its answer on the keyboard: both read it
				friendPlayer.Send("tap GameUI/FriendMessageLog/InputButton", "wait 30", "type Hi there");
				Assert.True(PlayerReads("Hi there", 60), friendPlayer.Tail());
				Assert.True(FriendReads("Hi there"), friendPlayer.Tail());
				// none of the player's own happenings (the friend's monster's end, which each client that moves it raises, is the friend's)
				Assert.DoesNotContain(player.serverLog, l => l.StartsWith("POST /ajax/social-plays/execute -> 200 user " + self.id + " ") && l.Contains("Happening_") && !l.Contains("Happening_movable"));

				// the friend accepts its presents: the flower joins its items, the Agent its attackers
				friendPlayer.Send("tap GameUI/PresentButton", "wait 90", "tap PanelManager/PresentPanel/AcceptAllButton", "wait 90", "tap PanelManager/PresentConfirmPanel/CenterOkButton");
				Assert.True(player.RunUntil(() => friend.presents.Count == 0 && friend.items.OfType<Dictionary<string, object>>().Any(i => GameServer.Users.Int(i, "itemId", 0) == 1 && GameServer.Users.Int(i, "count", 0) == 4)
					&& friend.attackerItems.OfType<Dictionary<string, object>>().Any(i => GameServer.Users.Int(i, "itemId", 0) == 1001 && GameServer.Users.Int(i, "count", 0) == 6), 60), friendPlayer.Tail());
				Assert.True(player.RunUntil(() => friendPlayer.Saw("tap: PanelManager/PresentConfirmPanel/CenterOkButton"), 30), friendPlayer.Tail());
				// the friend's moves of its monster, relayed through its room, have moved it here (or it has left)
				Assert.True(player.RunUntil(() => !Session.current.happenings.moveHappenings.ContainsValue(monster) || lastMoved() > moved.AddSeconds(1), 60),
					string.Join("\n", player.serverLog.Where(l => l.Contains("social-plays/execute")).TakeLast(10)));
				Assert.True(player.state is InGameState && Session.current.isFriendView, "state: " + player.state);
			}
		}

		// The friend's next login, its settings' cache cleared (the boot, then its login), once its last happening came
		// due with nothing built to strike: each login reserves the next kind, the third a monster. The friend first waits
		// out its last panel's closing (a tap while a panel hides goes nowhere).
		static void Relogin(InProcessPlayer player, PlayerProcess friendPlayer, GameServer.User friend, int login)
		{
			Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/single-plays/execute -> 200 user " + friend.id + " ") && l.Contains("Happening_cancel")) == login, 90), friendPlayer.Tail());
			friendPlayer.Send("wait 30", "tap GameUI/UITabButton/SetUpButton", "wait 60", "tap PanelManager/SetUpPanel/ClearCacheButton", "wait 30", "tap PanelManager/GeneralConfirmPanel/Window/OkButton");
			Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/users/login -> 200 user " + friend.id + " ")) == login, 90), friendPlayer.Tail());
		}

		static void Search(InProcessPlayer player, string code)
		{
			player.Tap("PanelManager/InputInviteCodePanel/CodeButton");
			Assert.True(player.RunUntil(() => UnityPlayer.Program.Type(code)), "no keyboard");
			Assert.True(player.RunUntil(() => GameObject.Find("PanelManager/InputInviteCodePanel/Code").GetComponent<tk2dTextMesh>().text == code));
			player.Tap("PanelManager/InputInviteCodePanel/SearchButton");
			if (code != "0000000099")
				Assert.True(player.RunUntil(() => GameObject.Find(Row + "FollowButton") != null), "no user found by " + code);
		}

		// A second player: the player stand-in's program in its own process, with its own home, on the same server.
		internal sealed class PlayerProcess : IDisposable
		{
			readonly Process m_process;
			readonly List<string> m_lines = new List<string>();
			readonly string m_home = Path.Combine(Path.GetTempPath(), "president-tests-" + Guid.NewGuid().ToString("N"));

			public PlayerProcess(int port)
			{
				var root = new DirectoryInfo(AppContext.BaseDirectory);
				while (!File.Exists(Path.Combine(root.FullName, "President.sln"))) root = root.Parent;
				var dll = Directory.GetFiles(Path.Combine(root.FullName, "stubs", "UnityPlayer", "bin"), "UnityPlayer.dll", SearchOption.AllDirectories).First();
				var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
				foreach (var a in new[] { dll, "--server", "127.0.0.1:" + port, "--home", m_home, "--data", Path.Combine(root.FullName, "data") })
					start.ArgumentList.Add(a);
				m_process = Process.Start(start);
				m_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_lines) m_lines.Add(e.Data); };
				m_process.BeginOutputReadLine();
			}

			public void Send(params string[] commands)
			{
				foreach (var c in commands) m_process.StandardInput.WriteLine(c);
				m_process.StandardInput.Flush();
			}

			// From the title to its city as a new user (the title, the company's choice, the login bonus), the in-process
			// player's loop running meanwhile.
			public void ToTheCity(InProcessPlayer player)
			{
				Assert.True(player.RunUntil(() => Saw("state: President.App.MainStates.TitleState"), 120), Tail());
				Send("wait 200", "tap PanelManager/TitlePanel/Title/StartButton", "wait 100", "tap PanelManager/TitlePanel/SkipButton", "wait 200",
					"tap PanelManager/SelectCompanyWindowPanel/BillButton", "wait 50", "tap PanelManager/SelectCompanyWindowPanel/OkButton");
				Assert.True(player.RunUntil(() => Saw("state: President.App.MainStates.LoginBonusState"), 180), Tail());
				Send("wait 300", "tap PanelManager/LoginBonusPanel/CloseButton");
				Assert.True(player.RunUntil(() => Saw("state: President.App.MainStates.InGameState"), 120), Tail());
			}

			public bool Saw(string line)
			{
				lock (m_lines) return m_lines.Any(l => l.StartsWith(line));
			}

			public string Tail()
			{
				lock (m_lines) return string.Join("\n", m_lines.Where(l => l.StartsWith("state") || l.StartsWith("tap") || l.Contains("Exception") || l.Contains("FriendMessageLog/Log")).TakeLast(40));
			}

			public void Dispose()
			{
				try { Send("quit"); } catch (IOException) { }
				if (!m_process.WaitForExit(10000)) m_process.Kill(true);
				try { Directory.Delete(m_home, true); } catch (IOException) { }
			}
		}
	}
}
