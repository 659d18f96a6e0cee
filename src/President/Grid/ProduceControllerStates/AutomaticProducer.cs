/*
 * Produces a building's generated item without any choice by the player. While its coroutine runs,
 * it shows the item icon balloon. Each time the collect status changes, it plays the store
 * animation and sound. When the status reaches COMPLETE, it emits COLLECTABLE_ITEM. Collect moves
 * the first generated item into the user's storage, or asks for more room when the items will not
 * fit.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using President.Models;
using President.Models.Defs;
using Message;
using Core;

namespace President.Grid.ProduceControllerStates
{
	public class AutomaticProducer : ItemProducer
	{
		protected override void EnterImpl() { 
			base.EnterImpl();
			// すでに生産済みのタイミング
			if(buildingModel.completed) {
				controller.StartProduce();
			}
		}
		
		public override void OnEvent(BuildingModel.Event evt)
		{
			// Stopping before starting keeps just one Produce loop running after a collection or
			// completion.
			if(evt.type == BuildingModel.EventType.COLLECTEDITEM || evt.type == BuildingModel.EventType.COMPLETED) {
				controller.StopProduce();
				controller.StartProduce();
			}
			// A forced collect stops the loop, collects and then unlocks the model; the loop is
			// not restarted here.
			if(evt.type == BuildingModel.EventType.SHOT_COLLECT) {
				controller.StopProduce();
				Collect();
				LockExtensions.Unlock(buildingModel);
			}
		}
		
		public override IEnumerator Produce()
		{
			// Buildings of other users skip the whole loop, so they get no balloon and no
			// COLLECTABLE_ITEM event from it.
			if(facade.currentUser.IsSameUserOrTeam(buildingModel.user)) {
				var preValue = BuildingModel.CollectStatus.NONE;

				// Polls once a second while nothing has gathered. In normal mode it re-adds the
				// balloon on each pass for own or team buildings; otherwise it waits one extra
				// frame.
				while (building.buildingModel.GetCollectStatus() == 0) {
// safe supping code =>
					if(facade.IsNormalMode()) {
// safe supping code <=
						if(manager.isMineOrTeams) {
							this.building.balloon.AddBalloon(this.itemIconInstance, 10);
						}
						preValue = BuildingModel.CollectStatus.NONE;
// safe supping code =>
					}
					else {
						yield return null;
					}
// safe supping code <=
					yield return new WaitForSeconds(1);
				}
				// A building that has gathered items when it starts (after a login) shows it too.
				while (!facade.IsNormalMode()) {
					yield return null;
				}
				if(manager.isMineOrTeams) {
					this.building.balloon.AddBalloon(this.itemIconInstance, 10);
				}

				// Once a second, a status that differs from the previous pass triggers the
				// animation, sound and icon update. The inner wait holds the loop while the sprite
				// forbids animation.
				while (building.buildingModel.GetCollectStatus() != BuildingModel.CollectStatus.COMPLETE) {
					while (!building.sprite.permitAnimation) {
						yield return 0;
					}
					
					var value = building.buildingModel.GetCollectStatus();
					if( value != preValue ) {
						controller.building.GetComponent<BuildingAnimationPlayer>().PlayStoreItemAnimation();
						controller.building.GetComponent<SoundController>().PlayStoreItemSound();
						SetItemIconBase( value );
					}
					preValue = value;

					yield return new WaitForSeconds(1);
				}

				SetItemIconBase( BuildingModel.CollectStatus.COMPLETE );
				buildingModel.Emit(BuildingModel.EventType.COLLECTABLE_ITEM, null);
			}
		}

		protected override SpriteRepresentation GetItemIconImage()
		{
			var model = buildingModel;
			// Only the first generated item is used, both for the icon and for collection.
			var item = model.GetGenerateItems().First();
			return item.item.icon;
		}

		public override void Collect()
		{
			if(!buildingModel.isCollectable) {
				return;
			}
			var model = buildingModel;
			var item = model.GetGenerateItems().First();
			// cnt.first is a time that becomes the elapsed value passed to CollectItem; cnt.second
			// is the item count.
			var cnt = model.GetConclusiveItemCount();
			var count = cnt.second;
			var items = facade.currentUser.items;
			// If storage cannot take count more of the item, nothing is collected. A multiplayer
			// session shows a plain alert; otherwise a confirm panel offers to expand storage.
			if(!items.Addable(item.item, (uint)count)) {
				if(SingletonBehaviour<GridFacade>.Instance.session.isMulti) {
					var msg = GameString.GetString(Common_msg.STORAGE_ALERT_LIMIT_ERROR);
					GameUI.Instance.ShowAlertDialog(msg, () => {});
				}
				else {
					var message = GameString.GetString(Common_msg.STORAGE_ALERT_LIMIT);
					GameUI.Instance.ShowConfirmPanel(message, () => {
						GameUI.Instance.ShowExpandItemStorage();
					}, () => {});
				}
			}
			else {
				// A positive developmentPoint shoots a single development-point effect, whatever
				// its size.
				if (item.developmentPoint > 0)
				{
					this.manager.GetComponent<RewardEffectController>().ShotDevelopmentPoint(1);
				}

				ShotEffect(item.item, count);
				
				building.balloon.RemoveBalloon(itemIconInstance);
				building.CollectItem(item.item.Reference, count, TimeProvider.time - cnt.first);
			}
		}
	}
}
