/*
 * Tutorial step that activates the balloonRoot child of every grid building that has one. For the
 * collectable ones it also sets Collectable and EnableIcon on the CoinIcon animator.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;
using System.Linq;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.BALLOON_ACTIVE_ALL)]
	[DescribeAttribute("建物/全てのバルーンを表示")]
	public class BalloonActiveALL : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			foreach(var building in SingletonBehaviour<GridFacade>.Instance.buildings)
			{
				var childTransform = building.gameObject.transform.FindChild ("balloonRoot");

				// Buildings without a balloonRoot child are skipped entirely, coin icon included.
				if (childTransform != null)
				{
					childTransform.gameObject.SetActive (true);

					if (building.buildingModel.isCollectable)
					{
						Animator[] animChildren = building.transform.GetComponentsInChildren<Animator>();
						// Only the first Animator whose controller is named CoinIcon is updated.
						Animator anim = animChildren.FirstOrDefault(ani => ani.runtimeAnimatorController.name == "CoinIcon");
						
						if (anim != null)
						{
							anim.SetBool("Collectable", true);
							anim.SetBool("EnableIcon", true);
						}
					}
				}
			}
		}
	}
}
