/*
 * A capture-type event: a building event holding the capture limit, the targets that may appear
 * and the building parameters that trigger it.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// 捕獲イベントのモデル
	/// </summary>
	[SubClass(EventType.CAPTURE)]
	public class CaptureEventModel : BuildingEventModel
	{
		[SerializableField("captureMaxNum")]
		protected XorInt m_captureMaxNum;

		[SerializableField("captureTargets")]
		protected List<CaptureTargetModel> m_captureTargets;

		[SerializableField("triggerBuildingParamaIds")]
		protected List<Def<BuildingParameterDef>.Ref> m_triggerBuildingParams;

		/// <summary>
		/// Not serialized; a settable counter kept alongside captureMaxNum.
		/// </summary>
		public int capteredNum { get; set; }

		public int captureMaxNum { get { return m_captureMaxNum; } }

		public List<CaptureTargetModel> targets
		{
			get { return m_captureTargets; }
		}

		public List<Def<BuildingParameterDef>.Ref> triggerBuildingParams
		{
			get { return m_triggerBuildingParams; }
		}

		public override bool isTrigger(BuildingParameterDef param)
		{
			// Matches by id, so any listed reference with the same id makes the parameter a
			// trigger; the trigger list must be present.
			return m_triggerBuildingParams.Any(p => p.id == param.id);
		}
	}
}
