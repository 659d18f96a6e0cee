/*
 * Declares one check that tells whether a building parameter definition triggers an event.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
    interface IHasEventTriggerBuilding
    {
        bool isTrigger(BuildingParameterDef param);
    }
}
