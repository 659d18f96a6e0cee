/*
 * Starts the building focus effect. It sets selected on the first grid building whose model
 * matches the serialized matcher, and EndFocusEffect clears that flag later. Enumerable.First
 * throws when nothing matches.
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
	 * 建物をアニメーション
	 */
	[Describe("カメラ/FOCUS_EFFECT_BUILDING")]
	[SubClass(TutorialInstructionType.FOCUS_EFFECT_BUILDING)]
	public class FocusEffectBuilding : TutorialInstruction
	{
		[SerializableField("matcher")]
		BuildingMatcher m_matcher = null;

		public FocusEffectBuilding() {
		}

		public override void Execute(TutorialController controller)
		{
			// フォーカスエフェクト
			Building building = GridFacade.Instance.buildings.First(x => m_matcher.Match(x.buildingModel));
			building.selected = true;
		}
	}
}
