using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The friend's room relays each action to everyone in it, the sender too: the owner, greeting its visitor in its
	// own city, builds a house; each of its actions runs once.
	[Collection("Player")]
	public class RoomEchoTests
	{
		[Fact]
		public void TheOwnerGreetingItsVisitorRunsEachOfItsActionsOnce()
		{
			using (var player = new InProcessPlayer())
			using (var visitor = new SocialTests.PlayerProcess(player.server.port))
			{
				visitor.ToTheCity(player);
				var guest = player.server.users.All().Single();

				player.ToTheCity();
				var owner = player.server.users.All().Single(u => u != guest);
				guest.follows.Add(owner.id);
				visitor.Send("wait 100", "tap GameUI/FriendButton", "wait 100", "tap PanelManager/SelectDestinationPanel/MyCompanyButton", "wait 100",
					"tap PanelManager/PassportManualPanel/CloseButton", "wait 100", "tap PanelManager/VisitorSettingPanel/NextButton", "wait 100",
					"tap PanelManager/VisitorConfirmPanel/OkButton", "wait 200", "tap PanelManager/FriendPanel2/Follows/Target/User(Clone)/VisitButton");
				// the owner, polling, sees its visitor and greets it in its city's room
				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isOnlineSelf
					&& Session.current.executor is President.Networking.SocialActionExecutor, 120), visitor.Tail() + "\n" + string.Join("\n", player.serverLog.Where(l => !l.Contains("polling")).TakeLast(15)));

				var runs = new List<string>();
				Session.current.executor.OnExecute += (a, c, combined, speculative) => { lock (runs) runs.Add(a.GetType().Name + " " + a.hash); };
				CityBuildingTests.BuildHouse(player, owner);
				Assert.Contains(player.serverLog, l => l.StartsWith("POST /ajax/social-plays/execute -> 200") && l.Contains("Building_complete"));
				player.RunUntil(() => false, 3);
				Assert.All(runs.GroupBy(x => x), g => Assert.Single(g));
			}
		}
	}
}
