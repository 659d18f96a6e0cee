/*
 * Ends the building focus effect. It finds the first grid building whose model matches the matcher
 * and clears its selected flag, which FocusEffectBuilding sets. Enumerable.First throws if no
 * building matches.
 */
using UnityEngine;
using System.Linq;

using President.Models;
using President.Tweening;

using President.Grid;
using President.Tutorial;

namespace President.Tutorial.Defs
{
	/**
	 * 建物エンドアニメーション
	 */
	[SubClass(TutorialInstructionType.END_FOCUS_EFFECT)]
	[Describe("カメラ/END_FOCUS_EFFECT")]
	public class EndFocusEffect : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher = null;

		public EndFocusEffect() {
		}

		public override void Execute(TutorialController controller)
		{
			// フォーカスエフェクト
			Building building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			building.selected = false;
		}
	}
}
