/*
 * Handles buildings whose item the player picks. On entry it creates holders for the info icon,
 * the start dialog and the producing dialog, and wires their buttons to controller methods by
 * name. If the model already has a product item, it hands over to SelectiveProducer at once;
 * otherwise it shows the info icon for own or team buildings. A START_PRODUCE event also moves it
 * to SelectiveProducer, and leaving hides all three objects.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;

namespace President.Grid.ProduceControllerStates
{
	public class ChooseProducingItemState : Base
	{
		PrefabHolder<GameObject> m_infoIconInstance;
		PrefabHolder<GameObject> m_producingDialogInstance;
		PrefabHolder<GameObject> m_startDialogInstance;
		
		protected override void EnterImpl()
		{
			base.EnterImpl();

			m_infoIconInstance = new PrefabHolder<GameObject>(controller.infoIcon, instance => {
				// 建物の範囲内に表示するにはこの差は頭悪い条件
				instance.transform.Setup(building.balloonRoot, new Vector3(0, 0, -100));
				instance.GetComponentInChildren<Button>(true).InjectHandler(controller.gameObject, "ShowStartDialog");
			});		
			m_startDialogInstance = new PrefabHolder<GameObject>(controller.startDialog, instance => {
				instance.transform.Setup(building.balloonRoot, new Vector3(0, 0, -1000));
				instance.GetComponentInChildren<Button>(true).InjectHandler(controller.gameObject, "StartButton");
				// Every button named BtnClose in the start dialog sends its clicks to the
				// controller object.
				foreach (var btn in instance.GetComponentsInChildren<Button>()) {
					if (btn.name == "BtnClose") {
						btn.Receiver = controller.gameObject;
					}
				}
			});
			m_producingDialogInstance = new PrefabHolder<GameObject>(controller.producingDialog, instance => {
				instance.transform.Setup(building.balloonRoot, new Vector3(0, 0, -1000));
				instance.GetComponentInChildren<Button>(true).InjectHandler(controller.gameObject, "ProducingButton");
			});

			// もう選曲済みなので、ダイアログはなし
			if(buildingModel.HasProductItem()) {
				Enter<SelectiveProducer>();
			}
			else {
				if(manager.isMineOrTeams) {
					this.m_infoIconInstance.SetActive(true);
					// The animator flags are set right after activation; VISIBILITY_CHANGED sets
					// them again while the icon stays active.
					var anim = m_infoIconInstance.instance.GetComponentInChildren<Animator>(true);
					anim.SetBool("Collectable", true);
					anim.SetBool("EnableIcon", true);
				}
				// Disables any Animation component inside the three objects; SPRITE_CHANGED
				// repeats this.
				foreach (var objInBalloon in GetTargetBalloon().NotNull()) {
					var  anim = objInBalloon.GetComponentInChildren<Animation>(true);
					if( anim )
					{
						anim.enabled = false;
					}
				}

			}
			
		}

		/// <summary>
		/// Yields the three instances in a fixed order; callers drop null entries with NotNull.
		/// </summary>
		IEnumerable<GameObject> GetTargetBalloon()
		{
			yield return m_infoIconInstance.instance;
			yield return m_producingDialogInstance.instance;
			yield return m_startDialogInstance.instance;
		}

		public override void OnEvent(BuildingModel.Event evt)
		{
			if(evt.type == BuildingModel.EventType.START_PRODUCE) {
				Enter<SelectiveProducer>();
			}
			if(evt.type == BuildingModel.EventType.SPRITE_CHANGED) {
				foreach (var objInBalloon in GetTargetBalloon().NotNull()) {
					var anim = objInBalloon.GetComponentInChildren<Animation>(true);
					if( anim )
					{
						anim.enabled = false;
					}
				}
			}else if(evt.type == BuildingModel.EventType.VISIBILITY_CHANGED) {
				if( manager.isMineOrTeams && this.m_infoIconInstance.isActive ) {
					var anim = m_infoIconInstance.instance.GetComponentInChildren<Animator>(true);
					anim.SetBool("Collectable", true);
					anim.SetBool("EnableIcon", true);
				}
			}
		}

		public override void ShowProducingDialog()
		{
			// Only own or team buildings get the dialog. It is filled with the definition's name,
			// an empty string and 0.
			if(manager.isMineOrTeams) {
				m_producingDialogInstance.SetActive(true);
				m_producingDialogInstance.instance.GetComponent<ProducingDialog>().SetData(controller, buildingModel.def.name, string.Empty, 0);	
			}
		}

		protected override void LeaveImpl ()
		{
			// All three objects are hidden before the base leave, so switching to
			// SelectiveProducer leaves none of them showing.
			this.m_startDialogInstance.SetActive(false);
			this.m_producingDialogInstance.SetActive(false);
			this.m_infoIconInstance.SetActive(false);
			base.LeaveImpl ();
		}
	}
}
