/*
 * States of the promotion controller. Base.Enter dispatches again right after every transition, so
 * each new state reads the model at once and may chain into another. WaitingState goes to
 * PromotingState when a promotion is underway, otherwise to a resource-waiting state for promotion
 * when a promotion context exists, or for level-up. Resource-waiting states poll every 3 seconds
 * until the user can pay and then move to the matching start state. A start state shows a rank-up
 * or level-up balloon and falls back while the user can no longer pay. PromotingState shows the
 * cover effect and progress bar until completion is possible, then WaitingForCompletePromoteState
 * offers the complete button.
 */
using System;
using System.Collections;
using President.Models;
using Message;
using UnityEngine;

namespace President.Grid.PromotionControllerStates
{
	public abstract class Base : LightWeightState<PromotionController>, IInstanceLogger
	{
		/// <summary>
		/// Static, so every state instance shares one promotion logger.
		/// </summary>
		protected static Logger logger = new Logger("promotion");
		Logger IInstanceLogger.logger { get { return logger; } }

		protected PromotionController controller { get { return base.manager; } }
		protected Models.BuildingModel model { get { return base.manager.building.buildingModel; } }

		public override void Enter()
		{
			base.Enter();
			// Dispatching with NONE right after entry lets the new state react to the current
			// model without waiting for the next building event.
			controller.Dispatch();
		}

		/// <summary>
		/// The base ignores events; each state overrides this with its own transition rules.
		/// </summary>
		public virtual void Dispatch(Models.BuildingModel.EventType type){}

		protected bool TryEnterPromoting()
		{
			if (model.toBePromoted)
			{
				Enter<PromotingState>();
				return true;
			}
			return false;
		}

		protected bool TryEnterWaiting()
		{
			if (!model.toBePromoted)
			{
				Enter<WaitingState>();
				return true;
			}
			return false;
		}

		protected void ScheduleOnFail(Models.PresidentAction action, Action callback)
		{
			// The callback runs only for a failed action and only while this state is still
			// active, so a late failure cannot move a machine that has already left.
			action.OnComplete += act =>
			{
				if (action.failed && isActiveState)
				{
					callback.Invoke();
				}
			};
		}
	}

	public abstract class EffectState : Base
	{
		Building building { get { return controller.building; } }
		Building tempBuilding { get; set; }

		protected void Animate1()
		{
			building.GetComponent<BuildingAnimationPlayer>().Play("Promotion1");
		}

		protected void PlaceAreaEffect(Models.BuildingPromotionModel promotion)
		{
			// The wall height picks the cover pair: 1 or less gives L1/R1, 2 gives L2/R2, 3 gives
			// L3/R3, and anything higher gives L4/R4.
			int wallHeight = promotion.GetWallHeight(model);

			if (wallHeight <= 1)
			{
				building.areaEffect.leftType = Grid.GridEffects.Type.COVER_L1;
				building.areaEffect.rightType = Grid.GridEffects.Type.COVER_R1;
			}
			else if (wallHeight <= 2)
			{
				building.areaEffect.leftType = Grid.GridEffects.Type.COVER_L2;
				building.areaEffect.rightType = Grid.GridEffects.Type.COVER_R2;
			}
			else if (wallHeight <= 3)
			{
				building.areaEffect.leftType = Grid.GridEffects.Type.COVER_L3;
				building.areaEffect.rightType = Grid.GridEffects.Type.COVER_R3;
			}
			else
			{
				building.areaEffect.leftType = Grid.GridEffects.Type.COVER_L4;
				building.areaEffect.rightType = Grid.GridEffects.Type.COVER_R4;
			}

			building.areaEffect.color = UnityEngine.Color.white;
			building.areaEffect.texScroll = new Vector2(0, -0.5f);
			building.areaEffect.texOffset = Vector3.zero;

			building.areaEffect.enableEffect = true;
		}

		public override void Leave()
		{
			// Both effect states switch the cover effect off here before the base leave logic
			// runs.
			controller.building.areaEffect.enableEffect = false;
			base.Leave();
		}
	}


	#region
	public class PromotingState : EffectState
	{
		protected override void EnterImpl()
		{
			// Skin meshes stay hidden while the promotion runs and are shown again in LeaveImpl.
			manager.building.sprite.skinmeshesVisible = false;

			var promotion = model.promotion;

			PlaceAreaEffect(promotion);

			// The observer runs on the controller, and the StopAllCoroutines call in LeaveImpl
			// ends it.
			manager.StartCoroutine(Observe());

			ShowProgressBar();
		}

		void ShowProgressBar()
		{
			var barController = controller.GetComponent<BuildingBarController>();
			// The bar is shown only when the component exists and the building belongs to the user
			// or the user's team.
			if (barController && manager.isMineOrTeamsShared)
			{
				barController.ShowAsPromote();
			}
		}
		
		IEnumerator Observe()
		{
			// Polls every 0.2 s; it moves on both when completion becomes possible and when the
			// model stops being promoted, and in the latter case the next state's first dispatch
			// sends it on to WaitingState.
			while (model.toBePromoted)
			{
				if (model.isPromotionCompletable)
					break;

				yield return new WaitForSeconds(0.2f);
			}

			Enter<WaitingForCompletePromoteState>();
		}

		protected override void LeaveImpl()
		{
			manager.building.sprite.skinmeshesVisible = true;
			if (manager.isMineOrTeamsShared)
			{
				var barController = controller.GetComponent<BuildingBarController>();
				barController.Hide();
			}
			// Stops every coroutine on the controller, including any wait coroutine still running.
			manager.StopAllCoroutines();
		}
	}


	public class WaitingForCompletePromoteState : EffectState
	{
		PrefabHolder<GameObject> m_buttonInstance;
		BooleanTrigger m_buttonTrigger;

		protected override void EnterImpl()
		{
			// A new trigger is made on each entry; button visibility then goes through its Set
			// calls, which lead to ToggleButton.
			m_buttonTrigger = new BooleanTrigger(ToggleButton);

			manager.building.sprite.skinmeshesVisible = false;

			var promotion = model.promotion;
			// The promotion may be null here, in which case no cover effect is placed.
			if (promotion != null)
			{
				PlaceAreaEffect(promotion);
			}
			m_buttonTrigger.Set(true);
		}

		protected override void LeaveImpl()
		{
			manager.building.sprite.skinmeshesVisible = true;
			m_buttonTrigger.Set(false);
		}

		public override void Dispatch(Models.BuildingModel.EventType type)
		{
			// While the model is targeting, the complete button is kept hidden.
			m_buttonTrigger.Set(!model.IsTargeting()); // ボタンの表示制御

			// Once the model is no longer to be promoted, the machine returns to WaitingState.
			if (TryEnterWaiting())
			{
				// 完了済になった後に謎の金網が精製されついたのでここでアニメーションさせる
				controller.building.GetComponent<BuildingAnimationPlayer>().Play("Promotion2");
			}
		}

		void ToggleButton(bool show)
		{
			if(show)
			{
				controller.ShowButton(CompletePromote);
			}
			else
			{
				controller.HideButton();
			}
		}

		void CompletePromote()
		{
			// The button is hidden before the action is sent so it cannot be pressed again while
			// the completion is pending.
			controller.HideButton();
			// A failed completion sends the machine back to WaitingState; on success the model
			// change arrives as an event and Dispatch handles it.
			ScheduleOnFail(FinishPromotionBuildingActionExtensions.PromoteComplete(Session.current.user, model),
				HandleFail);
		}

		void HandleFail()
		{
			Enter<WaitingState>();
		}
	}
	#endregion

	#region toBePromoted == false
	public abstract class WaitingForResourceState : Base
	{
		/// <summary>
		/// Resolved from the current session on entry and read by CheckResource on every poll.
		/// </summary>
		protected Models.UserModel m_user;
		
		protected abstract bool IsWaiting();
		protected abstract bool CheckResource();
		protected abstract void Foward();

		public override void Dispatch(Models.BuildingModel.EventType type)
		{
			// An active promotion takes precedence over any resource wait.
			if (TryEnterPromoting())
			{
				controller.building.GetComponent<BuildingAnimationPlayer>().Play("Promotion1");
				return;
			}

			if (!IsWaiting())
			{
				Enter<WaitingState>();
			}
			else
			{
				// Stopping first keeps only one poll running after each dispatch.
				controller.StopWait();
				controller.StartWait(WaitResource());
			}
		}

		protected override void EnterImpl()
		{
			m_user = model.user.GetValue(Session.current);
		}

		protected override void LeaveImpl()
		{
			controller.StopWait();
		}

		public IEnumerator WaitResource()
		{
			// Checks every 3 seconds and calls Foward once the check passes.
			while (CheckResource() == false)
			{
				yield return new WaitForSeconds(3);
			}

			Foward();
		}
	}


	/// <summary>
	/// 資源待ち: 進化
	/// </summary>
	public class WaitingForPromotionResourceState : WaitingForResourceState
	{
		protected override bool IsWaiting()
		{
			// Promotion waiting lasts only while the model has a promotion context.
			return model.promotionContext != null;
		}

		protected override bool CheckResource()
		{
			var context = model.promotionContext;
			// All three must hold: the context is executable, the user can pay, and the promotion
			// level is not above the user level; a level-10 promotion with a level-9 user keeps
			// waiting.
			return
				context.executable &&
				m_user.IsPayable(context.promotion) &&
				!(context.promotion.level > m_user.level);
		}

		protected override void Foward()
		{
			Enter<WaitingForStartPromoteState>();
		}
	}


	public class WaitingForLevelupResourceState : WaitingForResourceState
	{
		protected override bool IsWaiting()
		{
			// Level-up waiting also needs the player preference that shows level-up balloons.
			return model.available && App.Main.Instance.playerPrefsModel.viewLevelUpBalloon;
		}

		protected override bool CheckResource()
		{
			var param = Core.BuildingParameterExtensions.GetNext(model.buildingParam);
			// With no next parameter the building has no further level, so this check never
			// passes.
			return param != null && m_user.IsPayable(param.levelUpPrice);
		}

		protected override void Foward()
		{
			Enter<WaitingForStartLevelupState>();
		}
	}



	public abstract class WaitingForStartState : Base
	{
		IArea m_area;
		protected Models.UserModel m_user;

		BooleanTrigger m_buttonTrigger;

		protected abstract bool IsWaiting();
		protected abstract bool CheckResource();
		protected abstract void Backward();

		public override void Dispatch(Models.BuildingModel.EventType type)
		{
			if (TryEnterPromoting())
			{
				controller.building.GetComponent<BuildingAnimationPlayer>().Play("Promotion1");
				return;
			}
			if (!IsWaiting ())
			{
				Enter<WaitingState>();
			}
			else
			{
				TryToggle();
				controller.StopWait();
				controller.StartWait(WaitResource());
			}
		}

		void TryToggle()
		{
			m_buttonTrigger.Set(!model.IsTargeting()); // ボタンの表示制御
		}

		/// <summary>
		/// The concrete state type decides whether the rank-up or the level-up balloon is used.
		/// </summary>
		void ToggleButton(bool show)
		{
			if (show)
			{
				if (this is WaitingForStartPromoteState)
				{
					manager.ShowRankupButton(StartPromote);
				}
				else
				{
					manager.ShowLevelupButton(StartPromote);
				}
			}
			else
			{
				if (this is WaitingForStartPromoteState)
				{
					manager.HideRankupButton();
				}
				else
				{
					manager.HideLevelupButton();
				}
			}
		}

		void StartPromote()
		{
			// Pressing the balloon only selects the building in the grid; it does not start
			// anything by itself.
			SingletonBehaviour<GridInput>.Instance.SelectBuilding(controller.building);
		}

		void HandleFail()
		{
			Enter<WaitingState>();
		}

		protected override void EnterImpl()
		{
			m_buttonTrigger = new BooleanTrigger(ToggleButton);
			// The button is toggled before m_user is set, since that check reads only the model.
			TryToggle();

			m_user = model.user.GetValue(Session.current);
		}

		protected override void LeaveImpl()
		{
			m_buttonTrigger.Set(false);
			controller.StopWait();
		}

		public IEnumerator WaitResource()
		{
			// Unlike WaitResource in WaitingForResourceState, this polls while the user can still
			// pay and calls Backward once the user no longer can.
			while (CheckResource())
			{
				yield return new WaitForSeconds(3);
			}

			Backward();
		}
	}



	/// <summary>
	/// 進化をスタートさせられる資源があるかを判定する
	/// </summary>
	public class WaitingForStartPromoteState : WaitingForStartState
	{
		protected override bool IsWaiting()
		{
			return model.promotionContext != null;
		}

		protected override bool CheckResource()
		{
			var context = model.promotionContext;
			// Unlike WaitingForPromotionResourceState, the user level is not checked here.
			return
				context.executable &&
					m_user.IsPayable(context.promotion);
		}

		protected override void Backward()
		{
			Enter<WaitingForPromotionResourceState>();
		}
	}
	

	public class WaitingForStartLevelupState : WaitingForStartState
	{
		protected override bool IsWaiting()
		{
			return model.available && App.Main.Instance.playerPrefsModel.viewLevelUpBalloon;
		}

		protected override bool CheckResource()
		{
			var param = Core.BuildingParameterExtensions.GetNext(model.buildingParam);
			return param != null && m_user.IsPayable(param.levelUpPrice);
		}

		protected override void Backward()
		{
			Enter<WaitingForLevelupResourceState>();
		}
	}
	

	public class WaitingState : Base
	{
		public override void Dispatch(Models.BuildingModel.EventType type)
		{
			// In that case the machine simply stays in WaitingState.
			if (Session.current.isPseudo)
				return;	// マルチコラボの同行中はこれ以上判定しない
			
			if (TryEnterPromoting())
			{
				return;
			}

			if (model.promotionContext != null)
			{
				Enter<WaitingForPromotionResourceState>();
				return;
			}

			// The level-up route needs all three: the building available, a next parameter, and
			// the balloon preference on.
			if (model.available &&
				Core.BuildingParameterExtensions.GetNext(model.buildingParam) != null &&
				App.Main.Instance.playerPrefsModel.viewLevelUpBalloon)
			{
				Enter<WaitingForLevelupResourceState>();
			}
		}
	}
	#endregion
}
