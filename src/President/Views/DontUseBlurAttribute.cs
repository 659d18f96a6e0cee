/*
 * Marker attribute with no members; its presence alone carries meaning.
 */
using UnityEngine;

namespace President.Views
{
    public class DontUseBlurAttribute : PanelAttribute
    {
    }
}
