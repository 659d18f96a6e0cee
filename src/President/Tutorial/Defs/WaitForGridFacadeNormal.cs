/*
 * Two waitable tutorial steps finish only once the grid facade reaches a given state. Each Wait
 * checks the facade's current state once per frame and stops as soon as it is a GridViewer for
 * normal or a BuildingPlotter for plot. If the state already holds, Wait ends without yielding.
 */
using UnityEngine;
using System.Collections;

using President.App;
using President.Grid;
using Core;

namespace President.Tutorial.Defs
{
	[SubClass(TutorialInstructionType.WAIT_FOR_GRID_FACADE_NORMAL)]
	[Describe("システム/GridFacadeがNormalに遷移するのを待つ")]
	public class WaitForGridFacadeNormalInstruction : WaitableInstruction
	{
		public WaitForGridFacadeNormalInstruction() {
		}
		
		public override IEnumerator Wait()
		{
			while(true) {
				if(facade.GetCurrentState<GridFacade>() is GridViewer) {
					break;
				} else {
					yield return 0;
				}
			}
		}
	}
	
	[SubClass(TutorialInstructionType.WAIT_FOR_GRID_FACADE_PLOT)]
	[Describe("システム/GridFacadeがPlotに遷移するのを待つ")]
	public class WaitForGridFacadePlotInstruction : WaitableInstruction
	{
		public WaitForGridFacadePlotInstruction() {
		}
		
		public override IEnumerator Wait()
		{
			while(true) {
				if(facade.GetCurrentState<GridFacade>() is BuildingPlotter) {
					break;
				} else {
					yield return 0;
				}
			}
		}
	}
}
