/*
 * Tutorial step that deactivates the balloonRoot child of every grid building, skipping buildings
 * without one; unlike BalloonFalse it takes no matcher.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.BALLOON_FALSE_ALL)]
	[DescribeAttribute("建物/全てのバルーンを非表示")]
	public class BalloonFalseALL : TutorialInstruction
	{
		public override void Execute(TutorialController controller)
		{
			foreach (var building in SingletonBehaviour<GridFacade>.Instance.buildings)
			{
				var childTransform = building.gameObject.transform.FindChild ("balloonRoot");
				if (childTransform != null)
				{
					childTransform.gameObject.SetActive (false);
				}
			}
		}
	}
}
