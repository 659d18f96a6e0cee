/*
 * Runs the PvP event skill action for a building and helps pick its inputs. The event can be any
 * value other than NONE. The building must pass CanTargetTo and lie outside the user's team, or,
 * when the user has no valid team, not be owned by the user. IsTargetBuilding marks the two events
 * that need such a building.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace President.Models
{
    /// <summary>
    /// PvPイベントにおける、レアアイテムによる建物への効果
    /// </summary>
    static class TakePvPEventSkillActionExtensions
    {
        public static TakePvPEventSkillAction PvPEvent(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new TakePvPEventSkillAction(building));
        }

        public static PvPSkillEvent ChooseEvent()
        {
            var l = new List<PvPSkillEvent>();
            // Enum.GetValues lists every declared value, so a newly added event is included as
            // well; only NONE is skipped.
            foreach (PvPSkillEvent i in Enum.GetValues(typeof(PvPSkillEvent)))
            {
                if (i == PvPSkillEvent.NONE) continue;
                l.Add(i);
            }
            return UnityUtils.Choose(l);
        }

        public static BuildingModel ChoosePvpEventBuilding(this UserModel invokeUser)
        {
            IEnumerable<BuildingModel> targets;
            if (invokeUser.HasValidTeam())
            {
                // GetTeam is called again for every building the filter tests.
                targets = invokeUser.buildings.Where(x => !x.user.IsSameTeam(invokeUser.GetTeam()));
            }
            else
            {
                targets = invokeUser.buildings.Where(x => !x.IsOwned(invokeUser));
            }
            // Blank plots are removed and CanTargetTo is applied to the lazy sequence before
            // UnityUtils.Choose sees it, so an empty match leaves the outcome to Choose.
            return UnityUtils.Choose(targets.Where(x => !(x is BlankBuildingModel) && CanTargetTo(x)));
        }

        public static bool CanTargetTo(BuildingModel building)
        {
            // A building qualifies only if it is movable and is not a road, waterway, bridge,
            // head, promoting building, already-targeted building or flag.
            return 
                !building.isRoad && 
                !building.isWaterway && 
                !building.isBridge && 
                !building.IsHead() && 
                !building.isPromoting && 
                !building.IsTargeting() && 
                !building.def.isFlag &&
                building.def.isMoveable;
        }

        public static bool IsTargetBuilding(this PvPSkillEvent skillEvent)
        {
            return (skillEvent == PvPSkillEvent.BOMB || skillEvent == PvPSkillEvent.CHANGE_OWNER);
        }
    }
}
