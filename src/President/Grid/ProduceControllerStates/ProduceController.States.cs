/*
 * Runs a building that produces queued items one at a time. On entry it builds a progress bar,
 * turns the building animation on and asks the controller to start producing. The Produce
 * coroutine then takes the head item, updates the bar once a second until it completes, shows a
 * collect balloon and waits for the model to move on before taking the next item. Collect refuses
 * a harvest that is unfinished, not collectable, locked or too large for storage, and otherwise
 * hands it to the building. The COLLECTEDITEM event plays reward effects and returns to item
 * choice once the queue is empty, while WaitForCompleteState moves to dispatch as soon as the
 * controller reports it is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.App;
using President.Models;
using Message;
using UnityEngine;

namespace President.Grid.ProduceControllerStates
{
	/// <summary>
	/// 選択可能
	/// </summary>
	public class SelectiveProducer : ItemProducer
	{
		/// <summary>
		/// Progress bar shown above the building while the head item is in production; it is
		/// rebuilt on each entry and hidden between items and on leave.
		/// </summary>
		PrefabHolder<BuildingBar>		m_produceBarInstance;

		protected override void EnterImpl()
		{
			base.EnterImpl();
			
			// The setup callback parents the bar under the balloon root, pushed 100 units back on
			// z, and marks it as a selective-product bar before resetting it.
			m_produceBarInstance = new PrefabHolder<BuildingBar>(
				controller.produceBar,
				instance =>
				{
					instance.transform.Setup(building.balloonRoot, new Vector3(0f, 0f, -100f));
					instance.type = BuildingBar.ProgresType.SELECTIVE_PRODUCT_ITEM;
					instance.Reset();
				}
				);

			// 建物アニメーションをONにする（recreateされない限りOn状態が維持される）
			var anim = UnityUtils.GetComponentInChildren<Animation>(building, true);
			// Unity's bool conversion on a component is false when none was found, so buildings
			// without an Animation are skipped.
			if (anim)
				anim.enabled = true;

			// 生産開始
			controller.StartProduce();
		}

		protected override void LeaveImpl()
		{
			base.LeaveImpl();
			// Hides the bar so it does not stay above the building after the state is left.
			m_produceBarInstance.SetActive(false);
		}

		public override IEnumerator Produce()
		{
			// For buildings of other users the coroutine ends at once, so no bar or balloon is
			// ever shown for them.
			if (!buildingModel.user.IsSameUserOrTeam(facade.currentUser))	// 自分のユーザーのみ有効
				yield break;

			// One pass of this loop per item; it ends when the product is null or its item count
			// reaches zero.
			while (buildingModel.productItem != null && buildingModel.productItem.GetItemNum() > 0)
			{
				var productItem = buildingModel.productItem;
				m_produceBarInstance.SetActive (true);
				// 生産アイコン設定
				m_produceBarInstance.instance.SetItemSprite (productItem.GetItem (0).item.icon);
				while (!productItem.isCompletedItem (buildingModel, 0))
				{
					// Both values are recomputed each tick, so a 300-second item that started 120
					// seconds ago shows 120 of 300.
					m_produceBarInstance.instance.Progress.Total = productItem.GetItem(0).time.TotalSeconds;
					m_produceBarInstance.instance.Progress.Current = (TimeProvider.time - productItem.GetStartedAt(buildingModel)).TotalSeconds;
					m_produceBarInstance.instance.Progress.UpdateProgress();


					// Progress is refreshed once a second, not every frame.
					yield return new WaitForSeconds (1f);
				}

				m_produceBarInstance.SetActive(false);

				// Only the owner or the owner's team gets the collect balloon.
				if (manager.isMineOrTeams)
				{
					// 吹き出しボタン再生
					building.balloon.AddBalloon(itemIconInstance, 10);
				}

				// 建物アニメーションをOFFにする
				Animation anim = UnityUtils.GetComponentInChildren<Animation>(building, true);
				if (anim)
					anim.enabled = false;

				{ // ごくまれにコルーチン抜け出す時点で既に切り替わっている場合があったので対応してみる
					// 商品開始時刻の逆元を取って、生産アイテムの切替を判定する
					DateTime startedAt = productItem.GetStartedAt (buildingModel);
					// Polls every 0.1 s until the head item's start time differs from the finished
					// one or the product becomes null, so the outer loop never reprocesses the
					// item that just completed.
					while(buildingModel.productItem != null && buildingModel.productItem.GetStartedAt (buildingModel) == startedAt)
						yield return new WaitForSeconds(0.1f);
				}
			}
		}

		protected override SpriteRepresentation GetItemIconImage()
		{
			// Assumes a product is set, as it is while Produce is showing an item.
			return buildingModel.productItem.GetItem(0).item.icon;
		}

		public override void Collect()
		{
			// 商品できてないのに生産物かっさらわれないように気をつける
			var productItem = buildingModel.productItem;
			if (!productItem.isCompletedItem(buildingModel, 0))
				return;

			// A building that is not collectable or is locked is left alone even when its item is
			// finished.
			if (!buildingModel.isCollectable || Core.LockExtensions.IsLocked (buildingModel))
				return;

			// The whole collectable product is checked against storage at once, not item by item.
			var changeItems = building.buildingModel.GetCollectableProduct();

			// ストレージ容量チェック
			if (!facade.currentUser.items.Addable(changeItems))
			{
				// 対戦中はストレージ情報が分からないためメッセージを変える
				if (SingletonBehaviour<GridFacade> .Instance.session.isMulti)
				{
					// [JA]ストレージの容量が不足しているため生産物を回収できません。\n不要なアイテムやおにぎり/守り刀を消費して、容量を作りましょう。
					// [EN]Unable to harvest product due to insufficient storage space. \n Please consume unuseful items or rice ball or charm to free space up.
					string strMessage = GameString.GetString(Common_msg.STORAGE_ALERT_LIMIT_ERROR);
					// The alert has an empty callback, so in multiplayer the player is only told
					// and offered no expansion.
					GameUI.Instance.ShowAlertDialog (strMessage, () =>
					{});

					return;
				}
				else
				{
					// [JA]ストレージの容量が不足しているため生産物を回収できません。\n不要なアイテムを消費するか、ストレージ拡張を行ってからやり直してください
					// [EN]Unable to harvest product due to insufficient storage space to store produce. \n Please consume unuseful items or expand your storage before try again.
					string strMessage = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT);
					// Confirming opens attacker storage expansion when the building can produce
					// attackers and item storage expansion otherwise; cancelling does nothing.
					GameUI.Instance.ShowConfirmPanel(strMessage, () =>
					{
						if (buildingModel.CanProductAttacker ())
							GameUI.Instance.ShowExpandAttackerStorage ();
						else
							GameUI.Instance.ShowExpandItemStorage ();
					}, () => { });

					return;
				}
			}

			// 生産物の受け取り
			building.ProduceCollect();

			// 吹き出し削除
			building.balloon.RemoveBalloon(itemIconInstance);
		}

		public override void OnEvent (BuildingModel.Event evt)
		{
			// Only COLLECTEDITEM is handled; every other building event is ignored in this state.
			if (evt.type == BuildingModel.EventType.COLLECTEDITEM)
			{
				// アイテム獲得アニメーション表示
				var items = evt.param as List<UpgradeItemModel>;
				bool shotDevelopmentPoint = false;

				if(items != null && items.Count > 0)
				{
					foreach(var item in items)
					{
						// The flag passed is true for items with rarity above 1 or for attacker
						// items.
						ShotEffect(item.item, item.Count, item.rarity > 1 || item.isAttacker);

						// ポイント持ち建物の場合ポイント獲得アニメーションを再生
						if(item.developmentPoint > 0)
						{
							shotDevelopmentPoint = true;
						}
					}

					// 開発ポイントアニメーション表示
					if(shotDevelopmentPoint)
					{
						// Played once with a value of 1, however many collected items carried
						// development points.
						manager.GetComponent<RewardEffectController>().ShotDevelopmentPoint(1);
					}
				}

				// 最後のアイテム受け取り成功時状態変更
				if (buildingModel.productItem == null || buildingModel.productItem.GetItemNum() == 0)
				{
					// If items remain, the state stays and Produce goes on with the next one.
					Enter<ChooseProducingItemState>();
				}
			}
		}
	}


	/// <summary>
	/// EventCollabo 生産完了まで待つ状態
	/// </summary>
	public class WaitForCompleteState : Base
	{
		protected override void EnterImpl()
		{
			// Checks on entry as well as on each event, so a controller that is already ready
			// moves on without waiting for an event.
			TryForward();
		}

		public override void OnEvent(BuildingModel.Event evt)
		{
			TryForward();
		}

		void TryForward()
		{
			if (controller.isReadyForProduceOrCollect)
			{
				Enter<DispatchState>();
			}
		}
	}
}
