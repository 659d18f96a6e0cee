/*
 * Restricts building placement during the tutorial. On Execute it resolves its message key to text
 * and locks the LIMIT_PLOT_CUSTOM feature. It then installs itself as the grid's plot limiter,
 * which reads the matcher list, the OR flag and the resolved message through the public getters.
 * Until Execute runs, message stays null.
 */
using UnityEngine;
using System.Collections.Generic;

using President.Models;
using President.Models.Apis;
using President.Views;
using President.Grid;

namespace President.Tutorial.Defs
{
	/**
	 * Plot条件： 特定の条件を満たす場合にのみ配置可能にする
	 */
	[SubClass(TutorialInstructionType.LIMIT_PLOT_CUSTOM)]
	[Describe("システム/特定の条件を満たす場合にのみ配置可能にする")]
	public class LimitPlotCustomInstruction : TutorialInstruction
	{
		[SerializableField("buildings")]
		List<BuildingMatcher> m_buildings = null;
		public List<BuildingMatcher> buildings { get { return m_buildings; } }

		[SerializableField("isOrCondition", "OR条件")]
		bool m_isOrCondition = false;
		public bool isOrCondition  { get { return m_isOrCondition; } }

		[SerializableField("msg", "メッセージキー")]
		LangEntry.Ref m_message;
		public string message { get; private set; }

		public override void Execute (TutorialController controller)
		{
			message = controller.ResolveMessage(m_message);
			controller.LockFeature(FeatureType.LIMIT_PLOT_CUSTOM);
			GridFacade.Instance.features.limiter = this;
		}
	}
}
