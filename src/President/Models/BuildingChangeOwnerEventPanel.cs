/*
 * Event panel whose reel shows one line per session user and whose effect hands a building to a
 * chosen user. The reel strings, their count and the hit position all come from
 * Session.current.allUsers in the same order, so the hit index points at the target user's line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	[SubClass(EventPanelType.BUILDING_CHANGE_OWNER)]
	public class BuildingChangeOwnerEventPanel : EventPanel
	{
		public BuildingChangeOwnerEventPanel () { }

		public BuildingChangeOwnerEventPanel (int id,int value,float rate)
			:base(id,value,rate)
		{

		}

		public override string seName {
			get {
				return "025_e_depot_item";
			}
		}

		public override string GetDescription (EventPanelEventParam param)
		{
			ChangeOwnerEventPanelEventParam chng = param as ChangeOwnerEventPanelEventParam;
			// Fills the description's first placeholder with the target user's name. The param is
			// expected to be a ChangeOwnerEventPanelEventParam.
			return string.Format(description,chng.toUser.name);
		}

		public override bool HasManyStrings ()
		{
			return true;
		}

		public override int GetHitPosition (EventPanelEventParam param)
		{
			ChangeOwnerEventPanelEventParam chnparam = param as ChangeOwnerEventPanelEventParam;
			// FindIndex returns -1 when the target user is not in allUsers.
			return Session.current.allUsers.FindIndex(p => p.IsSameUser(chnparam.toUser));		
		}

		public override int GetDummyReelStringsCount (EventPanelEventParam param)
		{
			return Session.current.allUsers.Count();
		}
		
		public override IEnumerable<string> GetDummyReelStrings (EventPanelEventParam param)
		{
			foreach(UserModel user in Session.current.allUsers)
			{
				yield return string.Format(description, user.name);
			}
		}

		public override PresidentAction Take (UserModel user, BuildingModel building)
		{
			// Candidates exclude the acting user, and Choose picks one of the remaining users.
			UserModel fromUser = Session.current.allUsers
				.Where(x => !x.IsSameUser(user))
				.Choose();
			return new EventPanelBuildingChaneOwnerAction(this, building, fromUser);
		}
	}
}
