/*
 * Tutorial step that activates the balloonRoot child of the first grid building matching its
 * matcher. For a collectable building it also switches on the coin icon animation.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;
using President.Models;
using System.Linq;

namespace President.Tutorial.Defs
{
	[DescribeAttribute("建物/バルーンを表示")]
	[SubClassAttribute(TutorialInstructionType.BALLOON_ACTIVE)]
	public class BalloonActive : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;
	
		public override void Execute(TutorialController controller)
		{
			// First throws when no building matches.
			Building b = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			GameObject childObj = b.gameObject.transform.FindChild("balloonRoot").gameObject;
			childObj.SetActive(true);

			if (b.buildingModel.isCollectable)
			{
				Animator[] animChildren = b.transform.GetComponentsInChildren<Animator>();
				// Takes the first Animator in the building's hierarchy whose controller is named
				// CoinIcon; if there is none, no flags are set.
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
