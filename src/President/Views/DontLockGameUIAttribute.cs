/*
 * Marker attribute with no members; only its presence on a panel matters.
 */
using UnityEngine;

namespace President.Views
{
    public class DontLockGameUIAttribute : PanelAttribute
    {
    }
}
