/*
 * Builds local notification payloads that share the ILocalNotification shape of id, fire time,
 * message and url. LocalNotificationData is a serializable holder, either set from an id, a delay
 * in seconds and text, or copied from any other notification. The three President classes have
 * fixed ids 2, 3 and 4, and read their messages from GameString. ThreeDaysNotification computes
 * its time from DateTime.UtcNow on every read. CoinFullNotification and
 * AllBuildingCompleteNotification compute their time once, in the constructor, from building state
 * and President.TimeProvider.time.
 */
#define ERROR_LOG_ENABLED

using System;
using System.Linq;

namespace Core
{
	internal class LocalNotificationData : President.ILocalNotification
	{
		[President.SerializableField("id")]
		[President.Optional]
		private int m_id;
		[President.Optional]
		[President.SerializableField("invokeDate")]
		private System.DateTime m_invokeDate;
		[President.SerializableField("msg")]
		[President.Optional]
		private string m_message;
		[President.Optional]
		[President.SerializableField("url")]
		private string m_url;
		public LocalNotificationData()
		{
		}
		/// <summary>
		/// after is counted in seconds from the provider's current time, so after = 3600 fires one
		/// hour after TimeProvider.time.
		/// </summary>
		public LocalNotificationData(int id, int after, string message, string url)
		{
			this.m_id = id;
			this.m_invokeDate = President.TimeProvider.time.AddSeconds((double)after);
			this.m_message = message;
			this.m_url = url;
		}
		/// <summary>
		/// The four values are read once, so a source whose invokeDate moves over time, such as
		/// ThreeDaysNotification, is frozen at the moment of copying.
		/// </summary>
		public LocalNotificationData(President.ILocalNotification n)
		{
			this.m_id = n.id;
			this.m_invokeDate = n.invokeDate;
			this.m_message = n.message;
			this.m_url = n.url;
		}
		public int id
		{
			get
			{
				return this.m_id;
			}
		}
		public System.DateTime invokeDate
		{
			get
			{
				return this.m_invokeDate;
			}
		}
		public string message
		{
			get
			{
				return this.m_message;
			}
		}
		public string url
		{
			get
			{
				return this.m_url;
			}
		}
	}
}
namespace President
{
	public class ThreeDaysNotification : President.ILocalNotification
	{
		public ThreeDaysNotification()
		{
		}
		public int id
		{
			get
			{
				return 2;
			}
		}
		public System.DateTime invokeDate
		{
			get
			{
				// Evaluated on each read, so two reads a moment apart return two different times.
				return System.DateTime.UtcNow.AddDays(3.0);
			}
		}
		public string message
		{
			get
			{
				return global::GameString.GetString(global::Message.Common_msg.LOCAL_NOTIFICATION_NO_LOGIN_MESSAGE);
			}
		}
		public string url
		{
			get
			{
				return "appscheme://game.example/threedays";
			}
		}
	}
	public class CoinFullNotification : President.ILocalNotification
	{
		public CoinFullNotification(President.Models.Buildings buildings)
		{
			// With no coin buildings the loop never runs and invokeDate stays DateTime.MinValue.
			System.DateTime latestFullAt = System.DateTime.MinValue;
			foreach (President.Models.BuildingModel building in buildings.coinBuildings.GetAll())
			{
				// A building is full when the time to fill has passed since its last collection.
				// The latest such time over all coin buildings is kept.
				System.DateTime fullAt = building.collectedAt + building.GetIncreaseTime();
				if (latestFullAt < fullAt)
				{
					latestFullAt = fullAt;
				}
			}
			System.DateTime oneHourLater = President.TimeProvider.time + System.TimeSpan.FromHours(1.0);
			// A fill time within the next hour is pushed out to one hour from now. For example,
			// with now at 10:00, a fill time of 10:20 becomes 11:00. Times already past, or at
			// 11:00 or later, are kept as they are.
			if (President.TimeProvider.time <= latestFullAt && latestFullAt < oneHourLater)
			{
				latestFullAt = oneHourLater;
			}
			this.invokeDate = latestFullAt;
		}
		public int id
		{
			get
			{
				return 3;
			}
		}
		public System.DateTime invokeDate
		{
			get;
			private set;
		}
		public string message
		{
			get
			{
				return global::GameString.GetString(global::Message.Common_msg.LOCAL_NOTIFICATION_FULL_COIN_MESSAGE);
			}
		}
		public string url
		{
			get
			{
				return "appscheme://game.example/coinfull";
			}
		}
	}
	public class AllBuildingCompleteNotification : President.ILocalNotification
	{
		public AllBuildingCompleteNotification(President.Models.Buildings buildings)
		{
			// Starting at zero means that when no building is pending, or every remaining time is
			// negative, the notification time is simply now.
			TimeSpan longestRemaining = TimeSpan.Zero;
			TimeSpan remaining = TimeSpan.MinValue;
			foreach (President.Models.BuildingModel building in buildings.incompleteBuildings.GetAll().Concat(buildings.promotingBuildings.GetAll()))
			{
				// Buildings still under construction use their construction time left. Completed
				// buildings count only when flagged for promotion, using the promotion's remaining
				// time. Other completed buildings are skipped.
				if (!building.completed)
				{
					remaining = building.buildingTimeRemainings;
				}
				else
				{
					if (!building.toBePromoted)
					{
						continue;
					}
					remaining = building.promotion.GetRemainingTime(building);
				}
				if (longestRemaining < remaining)
				{
					longestRemaining = remaining;
				}
			}
			this.invokeDate = President.TimeProvider.time + longestRemaining;
		}
		public int id
		{
			get
			{
				return 4;
			}
		}
		public System.DateTime invokeDate
		{
			get;
			private set;
		}
		public string message
		{
			get
			{
				return global::GameString.GetString(global::Message.Common_msg.LOCAL_NOTIFICATION_ALL_BUILDING_COMPLETE_MESSAGE);
			}
		}
		public string url
		{
			get
			{
				return "appscheme://game.example/buildingcomplete";
			}
		}
	}
}
