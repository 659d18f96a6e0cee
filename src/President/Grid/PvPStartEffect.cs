/*
 * Manipulator that sets no input mode, does nothing on Initialize and leaves through the base.
 */
using UnityEngine;

namespace President.Grid
{
    public class PvPStartEffect : GridManipulator
   {
        protected override void SetupInputMode()
        {

        }

        public void Initialize()
        {

        }

        protected override void LeaveImpl()
        {
            base.LeaveImpl();
        }

    }
}
