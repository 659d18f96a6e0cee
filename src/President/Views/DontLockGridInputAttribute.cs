/*
 * Marker attribute with no members; a panel carries it or not.
 */
using UnityEngine;

namespace President.Views
{
    public class DontLockGridInputAttribute : PanelAttribute
    {
    }
}
