/*
 * Shared pieces for event-panel actions. BasicEventPanelAction and BuildingEventPanelAction store
 * the panel id and look the panel up in the current session by id each time eventPanel is read.
 * Their skipEffect is true when the action's time is more than 90 seconds before the authorized
 * provider's time. SetBuildingAbility pairs a building reference with an ability string.
 * EventPanelBombAction consumes its panel and then bombs each listed building via BrokenBuildings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;

namespace President.Models
{
	public abstract class BasicEventPanelAction : PresidentAction
	{
		[SerializableField("eventId")]
		protected XorInt m_eventId;

		protected BasicEventPanelAction()
		{
		}

		protected BasicEventPanelAction(EventPanel eventPanel)
		{
			this.m_eventId = (XorInt)eventPanel.id;
		}

		protected EventPanel eventPanel
		{
			get
			{
				// Find returns null once the panel is no longer in the session, and the subclasses
				// then end with success and no change.
				return currentSession.eventPanels.Find(x => x.id == (int)m_eventId);
			}
		}

		protected bool skipEffect
		{
			get
			{
				// Example: with provider time T, an action at T minus 91 seconds gives true and
				// one at T minus 89 seconds gives false.
				return this.time < TimeProvider.authorizedProvider.GetTime().AddSeconds(-90);
			}
		}
	}

	public abstract class BuildingEventPanelAction : BuildingAction
	{
		[SerializableField("eventId")]
		protected XorInt m_eventId;

		protected BuildingEventPanelAction()
		{
		}

		protected BuildingEventPanelAction(EventPanel eventPanel, BuildingModel building) : base(building)
		{
			this.m_eventId = (XorInt)eventPanel.id;
		}

		protected EventPanel eventPanel
		{
			get
			{
				return currentSession.eventPanels.Find(x => x.id == (int)m_eventId);
			}
		}

		protected bool skipEffect
		{
			get
			{
				return this.time < TimeProvider.authorizedProvider.GetTime().AddSeconds(-90);
			}
		}
	}

	public class SetBuildingAbility
	{
		[SerializableField("buildingHash")]
		public CollectionManager<BuildingModel>.Ref buildingHash;

		[SerializableField("abilityHash")]
		public string abilityHash;

		public SetBuildingAbility()
		{
		}

		public SetBuildingAbility(CollectionManager<BuildingModel>.Ref building, string ability)
		{
			this.buildingHash = building;
			this.abilityHash = ability;
		}
	}

	/*
	 * 建物を壊すEventPanel
	 * 
	 */
	[PresidentAction(ActionType.EventPanel_buildingBomb)]
	[MultiPlayAction(false)]
	public class EventPanelBombAction : BasicAction<BuildingModel>
	{
		/// <summary>
		/// Unlike the two base classes above, this keeps the id as a plain int rather than XorInt.
		/// </summary>
		[SerializableField("eventId")]
		protected int m_id;

		[SerializableField("bombBuildingList")]
		public System.Collections.Generic.List<SetBuildingAbility> bombBuildingList;

		public EventPanelBombAction() { }

		public EventPanelBombAction(EventPanel eventPanel, BuildingModel building, List<SetBuildingAbility> bombBuildingList) : base(building)
		{
			m_id = eventPanel.id;
			this.bombBuildingList = bombBuildingList;
		}

		protected EventPanel eventPanel
		{
			get
			{
				return currentSession.eventPanels.Find(x => x.id == m_id);
			}
		}

		protected bool skipEffect
		{
			get
			{
				// This one reads TimeProvider.time, not the authorized provider used by the other
				// two skipEffect properties.
				return time < TimeProvider.time.AddSeconds(-90);
			}
		}
		public override bool ExecuteImpl(UserModel user)
		{
			if (eventPanel == null)
			{
				// A panel no longer in the session counts as success, and nothing is bombed.
				return true;
			}
			var building = this.GetValue(user.buildings);
			var buildingUser = building.user.GetValue(currentSession);
			// The listed buildings are resolved into an array before BrokenBuildings runs, so
			// ConsumeEventPanel receives them ahead of the bombing.
			this.currentSession.ConsumeEventPanel(new EventPanelEventParam(eventPanel, buildingUser, building, this.bombBuildingList.Select(x => x.buildingHash.GetValue(user.buildings)).ToArray()), !skipEffect);


			bombBuildingList.BrokenBuildings(user, currentSession);

			currentSession.SetDirty();

			return true;
		}

	}
}
