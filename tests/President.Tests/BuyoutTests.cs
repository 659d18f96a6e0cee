using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The buyout in a match: two players (B in a player process, A in-process) enter the tournament from the HUD and
	// are matched; each holds a head office, which the start effect shows before the grid opens. A buys out B's head
	// office from its buyout button, the buyout view and window; at its time (Buyout_complete, relayed to the match's
	// room) the office is A's on both sides: A sees the buyout's result panel, B the office's bar saying it was bought
	// out. The match (its time cut to 150 s) runs to its result and A goes back to its own city.
	[Collection("Player")]
	public class BuyoutTests
	{
		[Fact]
		public void AHeadOfficeBuysOutTheRivalsHeadOfficeInAMatch()
		{
			using (var player = new InProcessPlayer())
			using (var other = new SocialTests.PlayerProcess(player.server.port))
			{
				var tournaments = MultiplayTests.Tournaments(player);
				tournaments[0]["time"] = 150;
				other.ToTheCity(player);
				other.Send(("wait 300\n" + MultiplayTests.Enter).Split('\n'));

				player.ToTheCity();
				foreach (var path in MultiplayTests.Enter.Split('\n').Where(c => c.StartsWith("tap ")).Select(c => c.Substring(4)))
					player.Tap(path);
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isMulti, 180), "state: " + player.state + "\n" + other.Tail());
				// the rival in the match too, its socket open to hear the buyout
				Assert.True(player.RunUntil(() => player.serverLog.Count(l => l.StartsWith("POST /ajax/user-multi-areas/show -> 200")) == 2
					&& other.Tail().Split('\n').Last(l => l.StartsWith("state")) == "state: President.App.MainStates.InGameState", 90), other.Tail());

				var heads = Grid.GridFacade.Instance.buildings.Where(b => b.model.def.type.isHead).ToList();
				Assert.True(player.RunUntil(() => (heads = Grid.GridFacade.Instance.buildings.Where(b => b.model.def.type.isHead).ToList()).Count == 2, 30));
				Assert.Contains(heads, b => b.SearchOwnerUserModel() == Session.current.user);
				var target = heads.Single(b => b.SearchOwnerUserModel() != Session.current.user);
				// the start effect shows the head offices, then opens the grid
				Assert.True(player.RunUntil(() => !Grid.GridInput.Instance.locker.isLocked, 60), "the match's grid stays locked");

				// the rival's head office: its buyout button opens the buyout view, a touch on it the buyout window
				const string Office = "GridFacade/b_Head Office_11";
				var offices = target.transform.parent.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.name == target.name).ToList();
				var head = Office + "#" + (offices.IndexOf(target.transform) + 1);
				player.Tap(head);
				Assert.True(player.RunUntil(() => Grid.GridInput.Instance.selectedBuilding == target, 10), "selected: " + Grid.GridInput.Instance.selectedBuilding);
				player.Tap("GameUI/InformationButtons/Buyout");
				Assert.True(player.RunUntil(() => Grid.GridFacade.Instance.GetComponent<Grid.BuyoutViewer>() != null, 10));
				player.Tap(head);
				Assert.True(player.RunUntil(() => GameObject.Find("GameUI/BuyoutWindow").GetComponent<Binders.BindingContext>().viewModel is ViewModels.BuyoutWindowViewModel, 10));
				player.Tap("GameUI/BuyoutWindow/YesButton");
				Assert.True(player.RunUntil(() => target.buildingModel.IsTargeting(), 10));
				Assert.True(player.RunUntil(() => player.serverLog.Any(l => l.StartsWith("POST /ajax/multi-plays/execute -> 200") && l.Contains("Buyout_create")), 20));
				// the buyout's bar counts down on the target
				var bar = target.GetComponentInChildren<BuyoutBar>();
				Assert.True(bar != null && bar.ProgressBar.activeInHierarchy);

				// at its time the office is the player's, and the result panel tells of it
				Assert.True(player.RunUntil(() => InProcessPlayer.Text("PanelManager/BuyoutResultPanel/Text") == "買収に成功しました！！", 120), string.Join("\n", player.serverLog.TakeLast(10)));
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/multi-plays/execute -> 200") && l.Contains("Buyout_complete"));
				Assert.True(target.buildingModel.user.IsSameUser(Session.current.user));
				player.Tap("PanelManager/BuyoutResultPanel/CloseButton");
				// on the rival's side too: its office's bar says it was bought out
				var bought = "/balloonRoot/" + bar.name + "/BuyoutIcon/Text  TextMesh=\"買収されました…\"";
				Assert.True(player.RunUntil(() => { other.Send("dump"); player.RunUntil(() => false, 1); return other.Saw(Office + bought); }, 30), other.Tail());

				Assert.True(player.RunUntil(() => player.state is ResultState, 120), "state: " + player.state);
				player.Tap("PanelManager/PvPResultPodiumPanel/OkButton");
				Assert.True(player.RunUntil(() => { UnityPlayer.Program.Press(); player.RunUntil(() => false, 0.5); return GameObject.Find("PanelManager/PvPResultRankingPanel") != null; }, 60), "state: " + player.state);
				player.Tap("PanelManager/PvPResultRankingPanel/OkButton");
				Assert.True(player.RunUntil(() => player.state is InGameState && !Session.current.isMulti, 120), "state: " + player.state);
			}
		}
	}
}
