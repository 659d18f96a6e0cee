using System.Linq;
using President.App.MainStates;
using President.Views;
using UnityEngine;
using Xunit;

namespace President.Tests
{
	// The HUD's entries beside the city: the running event that the login sends (a shop event, for its days) shows
	// its time left on the HUD's event button, counting down, whose tap opens the event panel; the achievements entry ends at the
	// platform's game service check, which this player has not.
	[Collection("Player")]
	public class EventTests
	{
		[Fact]
		public void RunningEventShowsOnTheHudAndItsPanelOpens()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				Assert.Single(President.Models.Session.current.events.GetCurrentEvents());
				// about seven days left, less the hour it has run, in whole seconds; it counts down as time passes
				const string time = "GameUI/EventButton/Time";
				Assert.Matches(@"^\d+\.\d\d:\d\d:\d\d$", InProcessPlayer.Text(time));
				var left = System.TimeSpan.Parse(InProcessPlayer.Text(time));
				Assert.InRange(left, System.TimeSpan.FromDays(6), System.TimeSpan.FromDays(7));
				// the game's clock runs in real time: three seconds on, the button shows what is left now
				player.RunUntil(() => false, 3);
				var now = (System.TimeSpan)GameObject.Find("GameUI").GetComponent<President.Binders.BindingContext>().GetValue("shopEventTime");
				Assert.True(now < left - System.TimeSpan.FromSeconds(2), now.ToString());
				Assert.InRange(System.TimeSpan.Parse(InProcessPlayer.Text(time)) - now, System.TimeSpan.FromSeconds(-1), System.TimeSpan.FromSeconds(1));
				player.Tap("GameUI/EventButton");
				Assert.True(player.RunUntil(() => PanelManager.Instance.HasPanel("EventPanel"), 10));
				player.Tap("PanelManager/EventPanel/CloseButton");
				Assert.True(player.RunUntil(() => !PanelManager.Instance.HasPanel("EventPanel"), 10));
				Assert.True(player.state is InGameState);
			}
		}

		[Fact]
		public void AchievementEntryEndsAtTheServiceCheck()
		{
			using (var player = new InProcessPlayer())
			{
				player.ToTheCity();
				player.Tap("GameUI/UITabButton/AchievementButton");
				player.RunUntil(() => false, 1);
				// no service: no sign-in asked for, the HUD not locked, still the city
				Assert.False(GameUI.Instance.locker.isLocked);
				Assert.True(player.state is InGameState);
			}
		}
	}
}
