/*
 * Base for placement electricity skills: both hooks return zero unless overridden, so each
 * subclass contributes through only the value or rate it overrides.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	public abstract class PlaceFieldTypeElectricityPassiveSkill : PlaceFieldTypePassiveSkill, IHasEffectBuildingModel, ElectricityCountUpPassiveSkill, ElectricityCountPercentUpPassiveSkill, AreaElectricityEffectivePassiveSkill
	{
		public virtual int GetElectricityValue()
		{
			return 0;
		}

		public virtual int GetElectricityRate()
		{
			return 0;
		}
	}
}
