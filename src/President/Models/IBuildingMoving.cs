/*
 * Moving-building contract: the source BuildingModel with a target Vector2 position and a rotation
 * flag.
 */
namespace President.Models
{
    using UnityEngine;

    public interface IBuildingMoving
    {
        BuildingModel source { get; }
        Vector2 pos { get; }
        bool rotation { get; }
    }
}
