/*
 * Stands in for a building while it is being moved. The constructor hides the original and creates
 * a floating temporary copy, with its own mover building and ground. Dispose shows the original
 * again and destroys both created objects. The pos and rotation reported through IBuildingMoving
 * come from the temporary copy, not from the source.
 */
using UnityEngine;

namespace President.Grid.BuildingHandlers
{
	internal class BuildingMaterial : President.Models.IBuildingMoving
	{
		public President.Models.BuildingModel source;
		public Building building;
		public TemporaryBuildingModel model;
		public FieldRange ground;
		protected Building sourceBuilding;

		public BuildingMaterial(GridFacade facade, President.Models.BuildingModel source)
		{
			this.sourceBuilding = facade.Retrieve(source);
			this.source = source;
			model = new TemporaryBuildingModel(source.buildingParam){pos = source.pos, rotation = source.rotation};
			model.SetForceFloating();
			building = facade.CreateBuilding(model, BuildingConfig.Mover);
			ground = facade.CreateBuildingGround(model, null);
			sourceBuilding.Hide();
		}

		#region IBuildingMoving implementation
		
		President.Models.BuildingModel President.Models.IBuildingMoving.source {
			get { return this.source; }
		}
		
		Vector2 President.Models.IBuildingMoving.pos {
			get { return model.pos; }
		}
		
		bool President.Models.IBuildingMoving.rotation {
			get { return model.rotation; }
		}

		public void Dispose()
		{
			sourceBuilding.Show();
			Object.Destroy(building.gameObject);
			Object.Destroy(ground.gameObject);
		}
		
		#endregion
	}
}
