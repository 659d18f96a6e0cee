using System.Collections.Generic;
using President;
using President.Models.Defs;
using President.ViewModels;

namespace Assets.President.ViewModels
{
	/// <summary>
	/// The level the player reached, and the mission that level opens.
	/// </summary>
	public class PlayerLevelupViewModel : ViewModel
	{
		public PlayerLevelupViewModel(LevelDef def)
		{
			this.def = def;
		}

		public LevelDef def { get; private set; }

		public IEnumerable<MissionDef> missionDefs
		{
			get
			{
				if (def.missionId > 0)
				{
					yield return Def<MissionDef>.Get(def.missionId);
				}
			}
		}
	}
}
