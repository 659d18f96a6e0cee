/*
 * Tutorial step that deactivates the balloonRoot child of the first grid building matching its
 * matcher; the coin icon animator flags are left as they are.
 */
using UnityEngine;
using President.Tutorial.Defs;
using President.Grid;
using President.Models;
using System.Linq;

namespace President.Tutorial.Defs
{
	[SubClassAttribute(TutorialInstructionType.BALLOON_FALSE)]
	[DescribeAttribute("建物/バルーンを非表示")]
	public class BalloonFalse : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher;

		public override void Execute(TutorialController controller)
		{
			// First throws when no building matches.
			Building b = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			GameObject childObj = b.gameObject.transform.FindChild("balloonRoot").gameObject;
			childObj.SetActive(false);
		}

		public BalloonFalse(){}
	}
}
