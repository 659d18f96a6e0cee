using UnityEngine;

namespace President.Models
{
    internal static class IGroundInformationProviderExtensions
    {
        public static GroundType GetAt(this IGroundInformationProvider ground, Vector2 vec)
        {
            // The underlying GetAt takes y before x, so the vector's components are passed in
            // reverse order.
            return ground.GetAt((int) vec.y, (int) vec.x);
        }
    }
}
