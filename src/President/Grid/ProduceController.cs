/*
 * Drives a building's produce-and-collect behaviour through a small state machine of
 * ProduceControllerStates held in m_stateHolder. Initialize and OnEnable put the machine into
 * WaitForCompleteState. OnUpdateBuilding passes each building event to the current state, or
 * forces the machine back to that waiting state whenever isReadyForProduceOrCollect fails. The
 * states use the icon and dialog prefabs exposed here, run and stop their Produce coroutine
 * through StartProduce and StopProduce, and receive clicks routed by name to the private UI
 * handlers. OnDestroy and OnReleaseImpl make the current state leave.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using Core;

namespace President.Grid
{
	public class ProduceController : BuildingHandler, IHasStateHolder
	{
		public enum Status
		{
			NORMAL,
			PRODUCE,
			COMPLETENOW,
			COMPLETED
		}
		
		[System.Serializable]
		public class Params {
			[SerializeField] public GameObject coinIcon;
			[SerializeField] public GameObject infoIcon;
			[SerializeField] public GameObject agreementIcon;
			[SerializeField] public GameObject shippingIcon;
			[SerializeField] public GameObject itemIcon;
			[SerializeField] public GameObject startDialog;
			[SerializeField] public GameObject producingDialog;
			[SerializeField] public BuildingBar produceBar;
		}
		
		/// <summary>
		/// Reached from outside only through the explicit IHasStateHolder implementation below.
		/// </summary>
		private StateHolder m_stateHolder = new StateHolder();
		
		IStateHolder IHasStateHolder.GetStateHolder()
		{
			return m_stateHolder;
		}

		/// <summary>
		/// Each prefab property below reads the matching field of parameters.produceController and
		/// returns null when parameters is unset.
		/// </summary>
		public GameObject coinIcon
		{
			get
			{
				if(parameters != null) {
					return parameters.produceController.coinIcon;
				}
				else {
					return null;
				}
			}
		}

		public GameObject infoIcon
		{
			get
			{
				if(parameters != null) {
					// Gives agreementIcon instead of infoIcon while the session's producing
					// buildings list contains this building's model; the list is checked on every
					// read.
					var isProducingAttacker =
						Session.current.buildings.producingAttackerBuildings.GetAll().Contains(building.buildingModel);
					return isProducingAttacker ? parameters.produceController.agreementIcon : parameters.produceController.infoIcon;
				}
				else {
					return null;
				}
			}
		}

		public GameObject shippingIcon
		{
			get
			{
				if(parameters != null) {
					return parameters.produceController.shippingIcon;
				}
				else {
					return null;
				}
			}
		}

		public GameObject itemIcon
		{
			get
			{
				if(parameters != null) {
					return parameters.produceController.itemIcon;
				}
				else {
					return null;
				}
			}
		}

		public GameObject startDialog
		{
			get
			{
				if(parameters != null) {
					return parameters.produceController.startDialog;
				}
				else {
					return null;
				}
			}
		}

		public GameObject producingDialog
		{
			get
			{
				if(parameters != null) {
					return parameters.produceController.producingDialog;
				}
				else {
					return null;
				}
			}
		}

		public BuildingBar produceBar
		{
			get
			{
				if(parameters != null) {
					return parameters.produceController.produceBar;
				}
				else {
					return null;
				}
			}
		}

		/// <summary>
		/// May be null, either before any state is entered or when the current state is not a Base.
		/// OnEnable and OnDestroy test for this.
		/// </summary>
		protected ProduceControllerStates.Base currentState
		{
			get { return LightWeightStateExtensions.GetCurrentLState<ProduceController>(this) as ProduceControllerStates.Base; }
		}

		/// <summary>
		/// Accepts every building model.
		/// </summary>
		public override bool IsCapableFor(IBuildingModel model)
		{
			return true;
		}
		
		public override void Initialize(IBuildingModel model)
		{
			LightWeightStateExtensions.LState<ProduceController>(this).Enter<ProduceControllerStates.WaitForCompleteState>();
		}
		
		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			// Once readiness is lost, the machine drops back to WaitForCompleteState instead of
			// handling the event. When it is already in that state, the event is delivered there.
			if(!isReadyForProduceOrCollect && !(currentState is ProduceControllerStates.WaitForCompleteState)) {
				currentState.Enter<ProduceControllerStates.WaitForCompleteState>();
			}
			else {
				currentState.OnEvent(evt);
			}
		}
		
		/// <summary>
		/// True only for an existing model that belongs to the login user or their team, is
		/// completed and has enough resource, and has no happening effect, broken-restore state or
		/// promotion in progress.
		/// </summary>
		public bool isReadyForProduceOrCollect {
			get {
				var buildingModel = building.buildingModel;
				if(buildingModel == null) { return false; }
				if(!SingletonBehaviour<GridFacade>.Instance.loginUser.IsSameUserOrTeam(buildingModel.user)) { return false; }
				if(!buildingModel.completed) { return false; }
				if(!buildingModel.hasEnoughResource) { return false; }
				if(buildingModel.hasHappeningEffect) { return false; }
				if( buildingModel.IsBrokenRestore( false ) ) { return false; }
				if( buildingModel.isPromoting ) { return false; }
				return true;
			}
		}
		#region state pattern

		/// <summary>
		/// The coin and item icon buttons are wired to this method by the string "__Collect", so
		/// the name must stay as it is.
		/// </summary>
		private void __Collect()
		{
			currentState.Collect();
		}

		#endregion

		#region on UI event

		/// <summary>
		/// Called by name from the info icon button that ChooseProducingItemState sets up.
		/// </summary>
		private void ShowStartDialog()
		{
			SingletonBehaviour<GridInput>.Instance.SelectBuilding(building);
			GameUI.Instance.ShowProducePanel();
		}

		/// <summary>
		/// Called by name from the start dialog's button.
		/// </summary>
		private void StartButton()
		{
			GameUI.Instance.ShowProduce(building.buildingModel.def, gameObject);
		}

		public void StartProduce(BuildingProductItemDef product, bool isFirst, DateTime time, string hash)
		{
			building.ProduceStart(product);
		}

		private void ShowProducingDialog()
		{
			currentState.ShowProducingDialog();
		}

		#endregion

		/// <summary>
		/// Runs the current state's Produce coroutine. Callers restart it by calling StopProduce
		/// first, so only one loop runs at a time.
		/// </summary>
		public void StartProduce()
		{
			StartCoroutine( _Produce() );
		}

		IEnumerator _Produce()
		{
			yield return StartCoroutine(currentState.Produce());
		}

		/// <summary>
		/// Re-enabling a live machine resets it to WaitForCompleteState.
		/// </summary>
		void OnEnable()
		{
			if(currentState != null) {
				currentState.Enter<ProduceControllerStates.WaitForCompleteState>();
			}
		}

		public void StopProduce()
		{
			// Stops every coroutine on this component, not only the produce loop.
			StopAllCoroutines();
		}

		/// <summary>
		/// Leaving the current state stops the produce coroutine through Base.Leave and lets
		/// producer states remove their balloons.
		/// </summary>
		void OnDestroy()
		{
			if(currentState != null) {
				currentState.Leave();
			}
		}

		protected override void OnReleaseImpl()
		{
			OnDestroy();
		}
	}
}
