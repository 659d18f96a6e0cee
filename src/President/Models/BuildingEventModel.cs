using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// An event that building completion, promotion and storage sale report to the server when
    /// isTrigger accepts the building (Events.CompleteBuilding and the like).
    /// </summary>
    public abstract class BuildingEventModel : ShopEventModel, IHasEventTriggerBuilding
    {
        public abstract bool isTrigger(BuildingParameterDef param);
    }
}
