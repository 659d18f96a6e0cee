using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// What the building info balloon shows of one building.
	/// </summary>
	public class BuildingInfoViewModel : ViewModel
	{
		public BuildingInfoViewModel(BuildingModel model)
		{
			this.model = model;
		}

		public BuildingModel model { get; private set; }

		/// <summary>
		/// For each passive skill of the building's definition, whether the building holds it now.
		/// </summary>
		public IEnumerable<bool> skillHold
		{
			get { return model.def.passiveSkills.Select(x => model.availablePassiveSkills.Contains(x)); }
		}
	}
}
