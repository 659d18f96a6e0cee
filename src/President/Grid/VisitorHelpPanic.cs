/*
 * Walks to a building that has a panic happening and helps it. Update moves along the path set up
 * by VisitorWalk until Move reports the end, then plays search and stays put. At the same time,
 * the HelpPanic coroutine checks the happening every m_interval seconds. When the happening isn't
 * locked, it sends one point of support, requests the star reward and spawns the cure effect. It
 * enters idle once the happening is gone or its hp is zero.
 */
using UnityEngine;
using System.Collections;
using President.Models;

namespace President.Grid
{
	public class VisitorHelpPanic : VisitorWalk
	{
		private readonly string TAP_EFFECT_PATH = "VisitorEffects/Prefab/Building_Cure";

		public enum MOVING_STATE
		{
			MOVING,
			STOP,
		}

		protected float m_interval = 3f;
		protected GameObject m_EffectPrefab;

		/// <summary>
		/// MOVING until Move first returns false, then STOP for the rest of the state; STOP does
		/// nothing.
		/// </summary>
		private MOVING_STATE m_state;

		/// <summary>
		/// 訪問者がパニック中の建物を救助する。
		/// </summary>
		protected void RescurePanicBuilding()
		{
			if (manager.targetBuildingModel.hasHappening)
			{
				var building = SingletonBehaviour<GridFacade>.Instance.Retrieve(manager.targetBuildingModel);
				var happening = manager.targetBuildingModel.happening;
				happening.friendrewards.baseReward.RequestStar(building.transform);

				//エフェクトを出す
				Instantiate(m_EffectPrefab, building.transform.position - Vector3.forward * 1000f, Quaternion.identity);
				SoundManager.Instance.PlaySE("115_e_friend_help");

			}
		}

		protected override void EnterImpl ()
		{
			manager.isMovable = true;
			m_state = MOVING_STATE.MOVING;
			m_EffectPrefab = Resources.Load(TAP_EFFECT_PATH) as GameObject;

			// The coroutine runs up to its first wait right away, so the first support is sent on
			// entry, before any walking.
			StartCoroutine("HelpPanic");

			base.EnterImpl();
		}

		private IEnumerator HelpPanic ()
		{
			var building = SingletonBehaviour<GridFacade>.Instance.Retrieve(manager.targetBuildingModel);

			while (manager.targetBuildingModel.hasHappening &&
			       manager.targetBuildingModel.happening.hp > 0)
			{
				//自分以外の時調査
				if(Core.LockExtensions.IsLocked (manager.targetBuildingModel.happening) == false)
				{
					//他の街へのイベント調査時にAdjustのイベントを発行する(指定がないと発行しない)
					Native.TrackAdjustHelpOtherCities();

					Core.SupportHappeningExtensions.SupportHappening(Session.current.user, manager.targetBuildingModel, 1);
					RescurePanicBuilding();
				}

				yield return new WaitForSeconds(m_interval);
			}

			Core.StateMachineExtensions.State<Visitor>(manager).Enter<VisitorIdle>();
		}

		protected override void Update ()
		{
			switch (m_state)
			{
			case MOVING_STATE.MOVING:
				// Move returns false when there is no path, the path is finished, or the cell
				// under the visitor has no building.
				if (!Move())
				{
					manager.animator.Play("search");
					m_state = MOVING_STATE.STOP;
				}
				break;
			case MOVING_STATE.STOP:
				break;
			}
		}
	}
}
