using President.Models;

namespace President.Grid
{
	/// <summary>
	/// How GridFacade makes a building: from which prefab (temporary ones are instantiated and
	/// destroyed, the others come from and go back to the pool), with or without the back view,
	/// and whether its sprites skip the packer.
	/// </summary>
	public class BuildingConfig
	{
		public readonly bool temporary;
		public readonly bool obj;
		public readonly bool useBackView;
		public readonly bool unpack;

		public BuildingConfig(bool temporary, bool obj, bool useBackView, bool unpack)
		{
			this.temporary = temporary;
			this.obj = obj;
			this.useBackView = useBackView;
			this.unpack = unpack;
		}

		/// <summary>
		/// The city's own (pooled) buildings unload their sprites while off screen; temporary ones
		/// keep them.
		/// </summary>
		public bool unload
		{
			get { return !temporary; }
		}

		/// <summary>
		/// The city's own buildings draw their sprites through the batching manager; temporary
		/// ones draw their own meshes.
		/// </summary>
		public bool batched
		{
			get { return !temporary; }
		}

		/// <summary>Buildings of the city.</summary>
		public static readonly BuildingConfig Normal = new BuildingConfig(false, false, true, false);

		/// <summary>Objects (trees, rocks...) of the city.</summary>
		public static readonly BuildingConfig Object = new BuildingConfig(false, true, true, false);

		/// <summary>Buildings shown by effects.</summary>
		public static readonly BuildingConfig Effect = new BuildingConfig(true, false, false, false);

		/// <summary>The building that follows the finger while it is moved.</summary>
		public static readonly BuildingConfig Mover = new BuildingConfig(true, false, false, false);

		/// <summary>Previews shown outside the city (panels).</summary>
		public static readonly BuildingConfig External = new BuildingConfig(true, false, false, true);

		/// <summary>Buildings of events (gold mines...).</summary>
		public static readonly BuildingConfig Special = new BuildingConfig(true, false, false, false);

		public static BuildingConfig GetNormal(IBuildingModel model)
		{
			return model.def.type.isObject ? Object : Normal;
		}
	}
}
