/*
 * Presents one item-delivery requirement of a mission: the item icon, whether the user can pay it,
 * whether it has been delivered, and formatted description strings. Every property reads live from
 * the stored mission, delivery item and user, so values change as the user's inventory changes.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President
{
	namespace ViewModels
	{
		public class MissionDeliveryViewModel : ViewModel
		{
			/// <summary>
			/// Starts as a no-op until the owner assigns a real delivery handler.
			/// </summary>
			public Command OnDelivery = new Command(() => {; });

			UserModel m_user;
			MissionModel m_mission;
			DeliveryItemModel m_delivery;


			public MissionDeliveryViewModel(MissionModel mission, DeliveryItemModel item,UserModel user)
			{
				m_mission = mission;
				m_delivery = item;
                m_user = user;
			}

			public DeliveryItemModel delivery { get { return m_delivery; } }
			public SpriteRepresentation icon { get { return m_delivery.item.icon; } }
			public bool canDelivery { get { return m_user.IsPayable(m_delivery); } }
			public bool achieved { get { return m_mission.IsDeliveriedItem(m_delivery); } }
			public string description { get { return string.Format(GameString.GetString(Message.Common_msg.MISSION_DELIVERY_DESCRIPTION), m_delivery.item.name, m_delivery.count); } }
			public string descriptionCount { get {
					var itemData = m_user.items.Get(m_delivery.item);
					// A user with no entry for the item is shown as holding 0.
					var userItemCount = itemData == null ? 0 : itemData.count;
					string formatMessage = GameString.GetString(Message.Common_msg.MISSION_DELIVERY_USER_ITEM_COUNT);
					return string.Format(formatMessage, m_delivery.item.name, userItemCount);
				} }

		}
	}
}
