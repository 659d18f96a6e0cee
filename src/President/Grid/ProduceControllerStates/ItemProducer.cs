/*
 * Shared base for the item-producing states. It builds the item icon balloon, whose button calls
 * __Collect and whose image comes from the subclass's GetItemIconImage. It removes that balloon on
 * leave and gives subclasses helpers for effects and for the icon base.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace President.Grid.ProduceControllerStates
{
	public abstract class ItemProducer : Base
	{
		protected PrefabHolder<GameObject> itemIconInstance;
		
		ItemIconController m_itemIconController;
		
		protected override void EnterImpl()
		{
			// The icon image is fetched inside setup, so the subclass's GetItemIconImage must work
			// by the time the instance is created.
			itemIconInstance = new PrefabHolder<GameObject> (controller.itemIcon, instance => {
				// 建物の範囲内に表示するにはこの差は頭悪い条件
				instance.transform.Setup (this.building.balloonRoot, new Vector3 (0, 0, -100));
				instance.GetComponentInChildren<Button> (true).InjectHandler (this.building.gameObject, "__Collect");
				instance.name = "ItemIcon";
				m_itemIconController = instance.GetComponent<ItemIconController>();
				var anim = m_itemIconController.anim;
				anim.SetBool("Collectable", true);
				anim.SetBool("EnableIcon", true); 
				m_itemIconController.SetItemIcon(GetItemIconImage());			
			});
		}

		protected abstract SpriteRepresentation GetItemIconImage();

		protected override void LeaveImpl() {
			this.building.balloon.RemoveBalloon(this.itemIconInstance);
		}
		
		private void CollectEffect(ItemDef def, int count, Vector3 offset) {
			if (def == null || count == 0) {
				return;
			}
			var m = new ItemModel(def, count);
			Singleton<CollectCoinEffect>.Current.ShotItem(building.balloonRoot.position + new Vector3(0,60,0) + offset, m);
		}

		protected void ShotEffect(ItemDef item, int count, bool rare = false)
		{
			// Without a RewardEffectController the effect is skipped.
			var r = building.GetComponent<RewardEffectController>();
			if(!r) {
				return;
			}
			r.ShotItemEffect(item,count,rare);
		}

		protected void SetItemIconBase(BuildingModel.CollectStatus stat)
		{
			// Does nothing until setup has created the icon and stored its controller.
			if(m_itemIconController) {
				m_itemIconController.SetItemIconBase(stat, true);
			}
		}
	}
}
