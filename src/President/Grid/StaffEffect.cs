/*
 * Manipulator that only enters the normal layer mode with the normal-play input flags.
 */
using UnityEngine;

namespace President.Grid
{
    public class StaffEffect : GridManipulator
    {
        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.NormalMode();
            gridInput.SetMode(false, false, true, true, false);
        }
    }
}
