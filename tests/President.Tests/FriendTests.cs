using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using President.App.MainStates;
using President.Models;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// Visiting a friend's city, as the player reaches it from the HUD: the friend button's destination
	// choice ("my company"), the friend list (/user-friends/index), a friend's visit button, the city's room
	// socket (/social-plays/bind), the friend's city (/user-friends/show) and the city in InGameState.
	[Collection("Player")]
	public class FriendTests
	{
		[Fact]
		public void VisitFromTheFriendListEntersTheFriendsCity()
		{
			using (var player = new InProcessPlayer())
			{
				// the friend: a user of the server with its own city and its visitor's look set
				var template = (Dictionary<string, object>)Plain(JsonDocument.Parse(File.ReadAllText(Path.Combine(player.server.dataDirectory, "new-user.json"))).RootElement);
				var friend = player.server.users.Create("friend-device", 1, template);
				friend.passport["isSetPassport"] = true;

				// the player: a new user who follows the friend and has set its passport, logged in again
				player.ToTheCity();
				var self = player.server.users.All().Single(u => u.id != friend.id);
				self.follows.Add(friend.id);
				self.passport["isSetPassport"] = true;
				var firstLogin = player.main.currentLoginModel;
				player.main.Reboot();
				Assert.True(player.RunUntil(() => player.state is InGameState && player.main.currentLoginModel != firstLogin, 90), "state: " + player.state);

				player.Tap("GameUI/FriendButton");
				player.Tap("PanelManager/SelectDestinationPanel/MyCompanyButton");
				Assert.True(player.RunUntil(() => player.state is FriendSelectState));
				player.Tap("PanelManager/FriendPanel2/Follows/Target/User(Clone)/VisitButton");

				Assert.True(player.RunUntil(() => player.state is InGameState && Session.current.isFriendView, 90), "state: " + player.state + "\n" + string.Join("\n", player.serverLog.Where(l => !l.Contains("polling")).TakeLast(30)));
				// the city is the friend's (its owner, the session's self), seen by the player (its user)
				Assert.Equal(friend.id, Session.current.self.id);
				Assert.Equal(self.id, Session.current.user.id);
				Assert.False(Session.current.isMyCity);
				var log = player.serverLog.ToList();
				Assert.Contains(log, l => l.StartsWith("POST /ajax/social-plays/bind -> 200"));
				Assert.Contains(log, l => l.StartsWith("POST /ajax/user-friends/show -> 200"));
			}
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
	}
}
