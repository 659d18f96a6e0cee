using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using President.App;
using President.App.MainStates;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The tests that run the player loop over whole scenes share its static state, so they run alone.
	[CollectionDefinition("Player", DisableParallelization = true)]
	public class PlayerCollection { }

	// The server stand-in and the player's "main" scene in this process, started as the player stand-in starts them
	// (stubs/UnityPlayer/Program.cs): every host resolves to 127.0.0.1 and the scene's Credentials point at the server.
	internal sealed class InProcessPlayer : IDisposable
	{
		public GameServer.Server server { get; private set; }
		readonly string m_data = Path.Combine(RepoRoot(), "data");
		readonly string m_home = Path.Combine(Path.GetTempPath(), "president-tests-" + Guid.NewGuid().ToString("N"));

		// storedToken: the sign-in token this device kept from an earlier run, if any.
		public InProcessPlayer(string storedToken = null)
		{
			PlayerLoop.Reset();
			NewProcess();
			server = new GameServer.Server(m_data) { quiet = true };
			server.Start(0);
			PlayerNetwork.ResolveAllHostsTo = IPAddress.Loopback;
			Application.SetFolders(m_home, m_data);
			if (storedToken != null)
			{
				var prefs = Models.PlayerPrefsModel.Load();
				prefs.token = storedToken;
				prefs.Save();
			}
			UnityPlayer.Scenes.Register("127.0.0.1:" + server.port);
			Application.LoadLevel("main");
		}

		public Main main { get { return SingletonBehaviour<Main>.Instance; } }

		public Base state { get { return main != null ? main.GetState() : null; } }

		public IEnumerable<string> serverLog { get { lock (server.log) return server.log.ToArray(); } }

		// A new server on the same port, as when the server comes back.
		public void RestartServer()
		{
			int port = server.port;
			server.Stop();
			server = new GameServer.Server(m_data) { quiet = true };
			server.Start(port);
		}

		// The app started again on this device: the same home folder, the same server.
		public void Restart()
		{
			RunUntil(() => !DefManager.isLoading, 30);
			PlayerPrefs.Save();
			PlayerLoop.Reset();
			NewProcess();
			UnityPlayer.Scenes.Register("127.0.0.1:" + server.port);
			Application.LoadLevel("main");
		}

		// A new process of the app: the Facebook controller that an earlier player's end destroyed (its static flag, as at
		// the app's shutdown) is made anew, no time provider of an earlier player is left on TimeProvider's stack, and the
		// shop opens on its first category again (PanelBuild keeps the last category and scroll in statics).
		internal static void NewProcess()
		{
			const System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
			typeof(FacebookController).GetField("destroyed", statics).SetValue(null, false);
			((System.Collections.Generic.Stack<ITimeProvider>)typeof(TimeProvider).GetField("s_timeProviders", statics).GetValue(null)).Clear();
			foreach (var name in new[] { "s_menuIndex", "s_scroll", "s_scrollSize" })
				typeof(PanelBuild).GetField(name, statics).SetValue(null, name == "s_menuIndex" ? (object)0 : 0f);
		}

		// Runs frames (game time goes on by a frame each; the network answers on its own threads) until the
		// condition holds or the real time is up.
		public bool RunUntil(Func<bool> condition, double seconds = 60)
		{
			var clock = Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < seconds)
			{
				PlayerLoop.Frame();
				if (condition()) return true;
				Thread.Sleep(2);
			}
			return false;
		}

		// The title's start as a new user takes it: start, skip, a company, the login bonus closed, the city.
		public void ToTheCity()
		{
			Assert.True(RunUntil(() => state is TitleState && !DefManager.isLoading));
			Tap("PanelManager/TitlePanel/Title/StartButton");
			Tap("PanelManager/TitlePanel/SkipButton");
			Tap("PanelManager/SelectCompanyWindowPanel/BillButton");
			Tap("PanelManager/SelectCompanyWindowPanel/OkButton");
			const string close = "PanelManager/LoginBonusPanel/CloseButton";
			Assert.True(RunUntil(() => GameObject.Find(close) != null && GameObject.Find(close).transform.localScale.x > 0, 90), "state: " + state);
			UnityPlayer.Program.Tap(close);
			Assert.True(RunUntil(() => state is InGameState, 90), "state: " + state);
		}

		// A finger's tap once the control shows and no panel's lock holds it.
		public void Tap(string path, double seconds = 60)
		{
			Assert.True(RunUntil(() =>
			{
				var go = UnityPlayer.Program.Find(path);
				var panel = go != null ? go.GetComponentInParent<PanelBase>() : null;
				return go != null && !PanelBase.GlobalLock.isLocked && (panel == null || !panel.locker.isLocked);
			}, seconds), "no " + path + " in state " + state);
			UnityPlayer.Program.Tap(path);
		}

		// What the player printed while the steps ran (an exception it logged reads "Exception: ...").
		public static string Printed(Action steps)
		{
			var console = Console.Out;
			var output = new StringWriter();
			Console.SetOut(output);
			try { steps(); }
			finally { Console.SetOut(console); }
			return output.ToString();
		}

		// The text a control shows (tk2d's or the engine's text mesh), or null while the control is not there.
		public static string Text(string path)
		{
			var go = UnityPlayer.Program.Find(path);
			return go == null ? null : (go.GetComponent<TextMesh>()?.text ?? go.GetComponent<tk2dTextMesh>()?.text);
		}

		public void Dispose()
		{
			// The master data loading that the boot started ends first: its flag is static, and a load cut off
			// midway would hold the next player's loading for ever.
			RunUntil(() => !DefManager.isLoading, 30);
			PlayerLoop.Reset();
			server.Stop();
			try { Directory.Delete(m_home, true); } catch (IOException) { }
		}

		static string RepoRoot()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "President.sln"))) return dir.FullName;
			throw new DirectoryNotFoundException("President.sln");
		}
	}

	// Main's state machine from the scene's start: the boot asks the server for its regions, the asset
	// versions and the def index, then shows the title; a boot call that fails shows the error alert,
	// whose OK reboots; a login that the server refuses shows its error, whose OK logs in again.
	[Collection("Player")]
	public class AppStateTests
	{
		[Fact]
		public void MainBootsThenEntersTheTitleOnceTheServerHasAnswered()
		{
			using (var player = new InProcessPlayer())
			{
				var states = new List<Type>();
				bool titled = player.RunUntil(() =>
				{
					var s = player.state;
					if (s != null && (states.Count == 0 || states.Last() != s.GetType())) states.Add(s.GetType());
					return s is TitleState;
				});

				Assert.True(titled, "states: " + string.Join(", ", states.Select(t => t.Name)));
				Assert.Equal(new[] { typeof(BootState), typeof(TitleState) }, states);
				var log = player.serverLog.ToList();
				Assert.Contains("POST /ajax/settings/region -> 200 no user", log);
				Assert.Contains("POST /ajax/asset-bundle/version -> 200 no user", log);
				Assert.Contains("POST /ajax/defs/index -> 200 no user", log);
			}
		}

		[Fact]
		public void UnreachableServerShowsBootsErrorAlertAfterRetriesAndItsOkReboots()
		{
			using (var player = new InProcessPlayer())
			{
				player.server.Stop();
				PanelGeneralAlert alert = null;
				Assert.True(player.RunUntil(() => (alert = Alert()) != null));

				var firstMain = player.main;
				// BootState's own error path showed it, with the network error's message (its name in the message table).
				Assert.IsType<BootState>(player.state);
				Assert.Same(alert, player.state.panels.Peek());
				Assert.Equal("NETWORK_ERROR_CONNECTION", alert.transform.Find("Window/Message").GetComponent<TextMesh>().text);
				// The region call was tried three times, 4 and then 12 seconds apart, before the alert.
				Assert.True(Time.time >= 16f, "alert at " + Time.time + " s");

				player.RestartServer();
				alert.transform.Find("Window/OkButton").GetComponent<Button>().OnClick(alert.gameObject);
				Assert.True(player.RunUntil(() => player.main != firstMain && player.state is TitleState));
				Assert.Contains("POST /ajax/settings/region -> 200 no user", player.serverLog);
			}
		}

		[Fact]
		public void LoginRefusedByTheServerShowsItsMessageAndOkSendsTheLoginAgain()
		{
			// A token from an earlier run that this server does not know: the boot goes to the login,
			// which the server answers with its error.
			using (var player = new InProcessPlayer("token-of-another-server"))
			{
				PanelGeneralAlert alert = null;
				Assert.True(player.RunUntil(() => (alert = Alert()) != null));

				var main = player.main;
				var state = Assert.IsType<PseudoOpeningState>(player.state);
				Assert.Same(alert, state.panels.Peek());
				Assert.Equal("unknown user[0]", alert.transform.Find("Window/Message").GetComponent<TextMesh>().text);
				Assert.Single(player.serverLog, l => l.StartsWith("POST /ajax/users/login "));

				alert.transform.Find("Window/OkButton").GetComponent<Button>().OnClick(alert.gameObject);
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/users/login ")) == 2));
				Assert.Same(main, player.main);
				Assert.Same(state, player.state);
			}
		}

		static PanelGeneralAlert Alert()
		{
			var alert = (PanelGeneralAlert)UnityEngine.Object.FindObjectOfType(typeof(PanelGeneralAlert));
			return alert != null && alert.gameObject.activeInHierarchy ? alert : null;
		}
	}
}
