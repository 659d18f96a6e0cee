using UnityEngine;

namespace President.Models
{
    internal static class IGroundInformationProviderExtensions
    {
        public static GroundType GetAt(this IGroundInformationProvider ground, Vector2 vec)
        {
            // GetAt is declared (x, y), but FieldTypeGroundInfomationProvider, the provider in use,
            // reads it as GetFieldType(y, x); passed swapped, it reads the field cell [x, y] that
            // AreaFieldTypeDef.PlacableBuilding checks.
            return ground.GetAt((int) vec.y, (int) vec.x);
        }
    }
}
