/*
 * Adds promotion and level-up behavior to a building. It applies only when the building parameter
 * has a next level or the building definition lists promotions. Initialize prepares three balloon
 * buttons and enters WaitingState of a lightweight state machine stored in m_stateHolder. Building
 * update events go to the current state's Dispatch, and the states call back here to show or hide
 * buttons, run polling coroutines and complete a promotion. All three buttons share one click
 * handler, which runs whichever callback the last Show call stored.
 */
using System.Collections;
using System.Linq;
using President.App;
using President.Models;
using Message;
using UnityEngine;

namespace President.Grid
{
	public class PromotionController : BuildingHandler, IHasStateHolder
	{
		[System.Serializable]
		public class Params
		{
			[SerializeField]
			public GameObject completeButton;
			[SerializeField]
			public GameObject rankupButton;
			[SerializeField]
			public GameObject levelupButton;
		}


		/// <summary>
		/// The state extensions reach the current state through this holder via IHasStateHolder.
		/// </summary>
		StateHolder m_stateHolder = new StateHolder();
		PrefabHolder<GameObject> m_buttonInstance;
		PrefabHolder<GameObject> m_rankupInstance;
		PrefabHolder<GameObject> m_levelupInstance;

		/// <summary>
		/// Callback of the most recent Show call; shared by the complete, rank-up and level-up
		/// buttons.
		/// </summary>
		System.Action m_buttonHandler;

		IStateHolder IHasStateHolder.GetStateHolder()
		{
			return m_stateHolder;
		}

		public PromotionControllerStates.Base currentState
		{
			// The as-cast yields null when there is no current state or it is not a promotion
			// state; OnDestroy relies on that null.
			get { return Core.LightWeightStateExtensions.GetCurrentLState<PromotionController>(this) as PromotionControllerStates.Base; }
		}

		void Dispatch(BuildingModel.EventType type)
		{
			// Needs a current state, so Initialize must have entered one first.
			currentState.Dispatch(type);
		}

		public void Dispatch()
		{
			// NONE is used when a state re-evaluates without a model event, as Base.Enter does
			// after each transition.
			Dispatch(BuildingModel.EventType.NONE);
		}

		public override bool IsCapableFor(IBuildingModel model)
		{
			// Either a next level or at least one promotion entry is enough for this handler to
			// apply.
			return Core.BuildingParameterExtensions.GetNext(model.buildingParam) != null ||
				Models.Defs.BuildingPromotionDef.GetAll(model.def).Any();
		}

		public override void Initialize(IBuildingModel model)
		{
			GameObject button = parameters.promotionController.completeButton;
			m_buttonInstance = new PrefabHolder<GameObject>(button,
				instance =>
				{
					instance.GetComponentInChildren<Button>().InjectHandler(HandleButton);
					instance.transform.Setup(building.balloonRoot, new Vector3(0f, 0f, -100f));
				});

			GameObject rankupButton = parameters.promotionController.rankupButton;
			m_rankupInstance = new PrefabHolder<GameObject>(rankupButton,
				instance =>
				{
					instance.GetComponentInChildren<Button>().InjectHandler(HandleButton);
					instance.transform.Setup(building.balloonRoot, new Vector3(0f, 0f, -100f));
				});

			GameObject levelupButton = parameters.promotionController.levelupButton;
			m_levelupInstance = new PrefabHolder<GameObject>(levelupButton,
				instance =>
				{
					instance.GetComponentInChildren<Button>().InjectHandler(HandleButton);
					instance.transform.Setup(building.balloonRoot, new Vector3(0f, 0f, -100f));
				});

			// Entering WaitingState dispatches at once through Base.Enter, so the first decision
			// is taken during Initialize.
			Core.LightWeightStateExtensions.LState<PromotionController>(this).Enter<PromotionControllerStates.WaitingState>();
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			Dispatch(evt.type);
		}

		public void CompletePromotion()
		{
			building.PromoteComplete();
		}

		void HandleButton()
		{
			// Whichever button was pressed, the callback run is the one stored last.
			m_buttonHandler.Invoke();
		}

		public void ShowButton(System.Action callback)
		{
			// For other users nothing is shown and the stored callback is left unchanged.
			if (isMineOrTeamsShared)
			{
				m_buttonHandler = callback;
				// The complete button is toggled directly, while the rank-up and level-up buttons
				// are queued as balloons with priority 1.
				m_buttonInstance.SetActive(true);
			}
		}

		public void HideButton()
		{
			m_buttonInstance.SetActive(false);
		}

		public void ShowRankupButton(System.Action callback)
		{
			if (isMineOrTeamsShared)
			{
				m_buttonHandler = callback;
				building.balloon.AddBalloon(m_rankupInstance, 1);
			}
		}

		public void HideRankupButton()
		{
			building.balloon.RemoveBalloon(m_rankupInstance);
		}

		public void ShowLevelupButton(System.Action callback)
		{
			if (isMineOrTeamsShared)
			{
				m_buttonHandler = callback;
				building.balloon.AddBalloon(m_levelupInstance, 1);
			}
		}

		public void HideLevelupButton()
		{
			building.balloon.RemoveBalloon(m_levelupInstance);
		}

		public void StartWait(IEnumerator wait)
		{
			// Wait coroutines run on this component, so StopWait also stops any other coroutine
			// started on it, such as PromotingState's observer.
			StartCoroutine(wait);
		}

		public void StopWait()
		{
			StopAllCoroutines();
		}

		#region Cleanup
		void OnDestroy()
		{
			// Leaving the state runs its LeaveImpl, which hides its buttons and stops its
			// coroutines.
			if (currentState != null)
				Core.LightWeightStateExtensions.LState<PromotionController>(this).Leave();
		}

		protected override void OnReleaseImpl()
		{
			// Release reuses the destroy path, then hides all three buttons.
			OnDestroy();
			m_buttonInstance.SafeSetActive(false);
			m_rankupInstance.SafeSetActive(false);
			m_levelupInstance.SafeSetActive(false);
		}
		#endregion
	}
}
