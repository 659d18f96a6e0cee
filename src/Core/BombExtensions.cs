/*
 * Helpers for the building-bomb event. They pick buildings whose area collides with a rectangle,
 * skipping roads and buildings whose type has isHead set, and turn each one into a
 * SetBuildingAbility entry. Later they apply the bomb to every entry.
 * GetBombInvolvedBuildingAbilities records each hit building's current top-priority ability, while
 * GetBrokenBuildings records null. BrokenBuildings cancels the latest buyout on each building
 * before calling Bomb on it.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using President.Models;
using Defs = President.Models.Defs;

namespace Core
{
	static class BombExtensions
	{
		public static bool IsBombTargetBuilding(this Defs.BuildingDef def)
		{
			return !def.isKindOfRoad && !def.type.isHead;
		}

		public static IEnumerable<SetBuildingAbility> GetBrokenBuildings(this IEnumerable<BuildingModel> buildings, Session session, RectArea area)
		{
			// This is a yield iterator, so no filtering happens until the caller enumerates the
			// result, and buildings are checked as they are at that moment.
			foreach (var item in buildings.Where(x => x.def.IsBombTargetBuilding()).Where(x => x.GetArea().IsCollided(area)))
			{
				yield return new SetBuildingAbility(item.Reference(), null);
			}
		}

		public static IEnumerable<SetBuildingAbility> GetBombInvolvedBuildingAbilities(this IEnumerable<BuildingModel> buildings, BuildingModel building, Session currentSession, int expandSize)
		{
			// Corners 0 and 2 of the points returned for expandSize are used as the rectangle's
			// opposite corners.
			Vector2i[] points = building.GetAroundPoints(expandSize);
			RectArea area = new RectArea(points[0], points[2]);

			// Unlike GetBrokenBuildings, this fills a list at once, so each ability is captured
			// when the method is called.
			List<SetBuildingAbility> list = new List<SetBuildingAbility>();


			foreach (var item in buildings.Where(x => x.def.IsBombTargetBuilding()))
			{
				if (area.IsCollided(item.GetArea()))
				{
					string currentUnleashAbility = item.betters.TopPriorityAbility;
					list.Add(new SetBuildingAbility(item.Reference(), currentUnleashAbility));
				}
			}

			return list;
		}

		public static void BrokenBuildings(this IEnumerable<SetBuildingAbility> buildings, UserModel user, Session session)
		{
			foreach (var item in buildings)
			{
				var itemModel = item.buildingHash.GetValue(user.buildings);
				if (itemModel != null)
				{
					// A pending buyout on the building is cancelled and its versions restored
					// first, and only then is Bomb applied.
					var buyoutModel = session.buyouts.GetLatestBuyoutModel(itemModel);
					if (buyoutModel != null)
					{
						var action = new CancelBuyoutAction(user.buildings, buyoutModel, user);
						action.self = session.self;
						action.ExecuteImpl(user);
						action.RestoreVersion();
					}
					user.buildings.Bomb(itemModel, item.abilityHash);
				}
			}
		}
	}
}
