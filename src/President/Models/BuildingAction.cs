/*
 * Specialises single-target actions for buildings: Prepare locks the target building, and
 * subclasses may skip version changes in team multiplayer.
 */
namespace President.Models
{
	public abstract class BuildingAction : SingleTargetAction<BuildingModel>
	{
		protected BuildingAction() :base() { }

		public BuildingAction(BuildingModel target) : base(target) { }

		protected virtual bool DontManipulateVersionInTeam()
		{
			return false;
		}

		protected override bool DontManipulateVersion()
		{
			// A subclass that opts in has an effect only in team multiplayer sessions; otherwise
			// this stays false.
			return DontManipulateVersionInTeam() && currentSession.isTeamMulti;
		}
		
		public override bool Prepare(UserModel context)
		{
			var value = GetValue(context.buildings);
			if (value != null)
			{
				Lock(value);
			}
			return base.Prepare(context);
		}

		public void UpdateVersion(CollectionManager<BuildingModel> buildings)
		{
			BuildingModel model = target.GetValue(buildings);
			StoreAndUpdateVersion(model);
		}
	}
}
