/*
 * Manipulator that enters the normal layer mode with the same input flags as normal play.
 * Initialize does nothing.
 */
using UnityEngine;

namespace President.Grid
{
    public class ResultViewer : GridManipulator {
        protected override void SetupInputMode()
        {
            SingletonBehaviour<LayerManager>.Instance.NormalMode();
            gridInput.SetMode(false, false, true, true, false);
        }

        public void Initialize() {
        }

        protected override void LeaveImpl()
        {
            base.LeaveImpl();
        }
    }
}
