using System;

namespace President.Grid
{
	/// <summary>
	/// A building handler whose settings BuildingParameters holds: a tap on a building whose active
	/// skill can be invoked opens the skill's view.
	/// </summary>
	public class ActiveSkillController : BuildingHandler
	{
		[Serializable]
		public class Params
		{
		}

		public override void OnTap()
		{
			if (buildingModel != null && buildingModel.CanInvokeActiveSkill())
			{
				facade.StartActiveSkillView(buildingModel);
			}
		}
	}
}
