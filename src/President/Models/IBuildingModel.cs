/*
 * Read-only building view: it inherits access to the definition and parameter, and adds a name,
 * road, bridge and collectable flags, a coin increase, a position, a rotation flag, an effect
 * range, two assets, visibility and an OnEvent event.
 */
namespace President.Models
{
    using President.App;
    using System;
    using UnityEngine;

    public interface IBuildingModel : IHasBuildingDef, IHasBuildingParameter
    {
        event Action<BuildingModel.Event> OnEvent;

        string name { get; }

        bool isRoad { get; }

        bool isBridge { get; }

        bool isCollectable { get; }

        double increaseCoin { get; }

        Vector2 pos { get; }

        bool rotation { get; }

        Vector2 effectRange { get; }

        AssetLocation baseAsset { get; }

        AssetLocation materialAsset { get; }

        bool visible { get; }
    }
}
