/*
 * Treats both a null holder and the shared AssetHolder.NULL instance as empty.
 */
using UnityEngine;
using President;

namespace Core
{
    internal static class AssetHolderExtensions
    {
        public static bool IsEmpty(this AssetHolder holder)
        {
            return holder == null || holder == AssetHolder.NULL;
        }
    }
}
