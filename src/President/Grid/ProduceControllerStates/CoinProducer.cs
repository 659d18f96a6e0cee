/*
 * Handles buildings that produce coins. On entry it builds the coin icon holder, whose button
 * calls __Collect and whose CoinIconController shows the current collect status, and it starts the
 * Produce loop if the building is already completed. For own or team buildings, the loop waits
 * until some coin has gathered and normal mode is on, adds the balloon, and then updates the icon
 * each second until the status is COMPLETE. Collecting removes the balloon, shoots the coin
 * effects and calls building.Collect. It is skipped while the model is locked, unless SHOT_COLLECT
 * forces it.
 */
using UnityEngine;
using System.Collections;
using President.Models;
using Core;

namespace President.Grid.ProduceControllerStates
{
	public class CoinProducer : Base
	{
		PrefabHolder<GameObject> m_coinIconInstance;
		CoinIconController m_coinIconController;
		
		protected override void EnterImpl()
		{
			m_coinIconInstance = new PrefabHolder<GameObject>(controller.coinIcon, instance => {
				// 建物の範囲内に表示するにはこの差は頭悪い条件
				instance.transform.Setup(building.balloonRoot, new Vector3(0, -40, -100));
				// The button is wired by method name to the building's game object.
				instance.GetComponentInChildren<Button>(true).InjectHandler(building.gameObject, "__Collect");
				instance.name = "CoinIcon";
				m_coinIconController = instance.GetComponent<CoinIconController>();
				var anim = m_coinIconController.anim;
				anim.SetBool("Collectable", true);
				anim.SetBool("EnableIcon", true);
				var status = building.buildingModel.GetCollectStatus();
				m_coinIconController.SetCoinIcon(status, true);
			});

			if(buildingModel.completed) {
				controller.StartProduce();
			}
		}
		
		protected override void LeaveImpl() {
			building.balloon.RemoveBalloon(m_coinIconInstance);
		}
		
		public override void OnEvent(BuildingModel.Event evt)
		{
			// Any of these events restarts the loop so that the icon follows the new status. On
			// RESET_COLLECT_COIN the balloon is removed first, and the loop adds it back only
			// after coin gathers again.
			if(evt.type == BuildingModel.EventType.COLLECTED || evt.type == BuildingModel.EventType.COMPLETED
			  || evt.type == BuildingModel.EventType.RESET_COLLECT_COIN
			  || evt.type == BuildingModel.EventType.PROMOTION_START
			  || evt.type == BuildingModel.EventType.PROMOTION_COMPLETE
			  ) {
				if(evt.type == BuildingModel.EventType.RESET_COLLECT_COIN) {
					building.balloon.RemoveBalloon(m_coinIconInstance);
				}
				controller.StopProduce();
				controller.StartProduce();
			}
			// Collects even when the model is locked, then unlocks it.
			if(evt.type == BuildingModel.EventType.SHOT_COLLECT) {
				controller.StopProduce();
				DoCollect(true);
				LockExtensions.Unlock(buildingModel);
			}
		}

		public override IEnumerator Produce()
		{
			if(manager.isMineOrTeams) {
				var preValue = BuildingModel.CollectStatus.NONE;

				// The balloon shows once some coin has gathered (none while the status is NONE, as
				// Building.HasBalloon reads it), also for a building already full when it starts.
				while (building.buildingModel.GetCollectStatus() == 0) {
					yield return new WaitForSeconds (1);
				}
// safe supping code =>
				while (!facade.IsNormalMode()) {
					yield return null;
				}
// safe supping code <=
				if(manager.isMineOrTeams) {
					this.building.balloon.AddBalloon (this.m_coinIconInstance, 10);
				}

				while (building.buildingModel.GetCollectStatus() != BuildingModel.CollectStatus.COMPLETE) {

					var value = building.buildingModel.GetCollectStatus();
					// m_coinIconController is assigned inside the holder's setup, so it is checked
					// for null before each use.
					if( value != preValue && m_coinIconController != null )
					{
						m_coinIconController.SetCoinIcon(value, true);
					}
					preValue = value;

					yield return new WaitForSeconds(1);
				}

				if( m_coinIconController != null )
				{
					m_coinIconController.SetCoinIcon(BuildingModel.CollectStatus.COMPLETE, true);
				}
			}
		}
		
		public override void Collect()
		{
			DoCollect(false);
		}

		void DoCollect(bool force)
		{
			// A lock blocks a normal click; force skips only this check, and isCollectable still
			// applies.
			if(LockExtensions.IsLocked(buildingModel) && !force) {
				return;
			}
			if(buildingModel.isCollectable) {
				ShotEffect();
				building.balloon.RemoveBalloon(m_coinIconInstance);
				building.Collect();
			}
		}
		
		void ShotEffect()
		{
			// The coin amount is read before building.Collect runs, while the coins are still
			// collectable.
			var cnt = buildingModel.GetCollectableCoins(facade.currentUser);
			var coinEffect = building.GetComponent<CoinEffectController>();
			var rewardEffectController = building.GetComponent<RewardEffectController>();
			// When either effect component is missing, no effect plays, but collection still goes
			// ahead.
			if(coinEffect && rewardEffectController) {
				rewardEffectController.ShotCoinEffect(true,6,false);
				coinEffect.RequestEffect(cnt);
			}
		}
	}
}
