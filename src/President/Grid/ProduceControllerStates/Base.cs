/*
 * Base class of the produce states. It gives them shortcuts to the controller, building, model and
 * GridFacade, plus no-op defaults for events, Produce, Collect and the producing dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;

namespace President.Grid.ProduceControllerStates
{
	public class Base : LightWeightState<ProduceController>
	{
		protected ProduceController controller { get { return manager; } }
		protected Building building { get { return controller.building; } }
		protected BuildingModel buildingModel { get { return building.buildingModel; }}
		protected GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; } }
		
		public virtual void OnEvent(BuildingModel.Event evt)
		{
		}

		public virtual IEnumerator Produce()
		{
			yield break;
		}

	
		public virtual void Collect()
		{
		}
		
		public override void Leave()
		{
			// Leaving any state stops the controller's coroutines, so a Produce loop never
			// outlives its state.
			base.Leave();
			controller.StopProduce();
		}
		
		public virtual void ShowProducingDialog()
		{
		}
	}
}
