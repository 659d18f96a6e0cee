/*
 * Waits frame by frame until Main reports that the game scene has loaded. It then applies the
 * building sprite settings, activates the grid facade, and adds a RebootManager to the manager's
 * object if there is none. Finally it enters StartingState set up for a single-player login. Back
 * presses are ignored while this runs.
 */
using System.Collections;
using UnityEngine;
using President.Grid;

namespace President.App.MainStates
{
    public class PrepareGridState : Base
    {
        public PrepareGridState()
        {
        }

        protected override void EnterImpl()
        {
            StartCoroutine(Process());
        }

        private IEnumerator Process()
        {
            while (!SingletonBehaviour<Main>.Instance.IsFinishLoadGameScene)
            {
                yield return null;
            }

            manager.ApplyBuildingSpriteSettings ();

            SingletonBehaviour<GridFacade>.Instance.Activate();

            if(manager.gameObject.GetComponent<RebootManager>() == null)
            {
                manager.gameObject.AddComponent<RebootManager>();
            }

            Core.StateMachineExtensions.State<Main>(manager).Enter<StartingState>(s => s.Setup(StartingState.LoginType.Single, true));
        }

        public override void OnBack() 
        {
        }
    }

}
