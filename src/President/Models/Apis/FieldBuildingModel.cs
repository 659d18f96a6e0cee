/*
 * A building as sent in replies: a hash, a reference to its BuildingDef, and a level. The
 * properties resolve the reference and look up the parameter definition for that building and
 * level, so the model stores only IDs and no looked-up data.
 */
using President.Models.Defs;

namespace President.Models.Apis
{
	/// <summary>
	/// 建物
	/// </summary>
	public class FieldBuildingModel
	{
		#region definitions
		#endregion	// definitions
		
		#region constant
		#endregion	// constant

		#region static member
		#endregion	// static member

		#region member
		/// <summary>
		/// Filled from the hash key; the hash appears to identify the placed building, as
		/// DeckCostLimit posts lists of hashes.
		/// </summary>
		[SerializableField("hash")]
		private string m_hash;

		// 建物ID
		[SerializableField("buildingId")]
		private Def<BuildingDef>.Ref m_buildingId;

		// レベル
		[SerializableField("level")]
		private int m_level;
		#endregion	// member

		#region constructor
		
		public FieldBuildingModel()
		{
		}
		#endregion	// constructor

		#region properties
		public string hash{
			get{ return m_hash;}
		}
		/// <summary>
		/// Resolves the definition through the reference's Value on each access.
		/// </summary>
		public BuildingDef building{ get{ return m_buildingId.Value; } }
		public int level{ get{ return m_level; } }
		/// <summary>
		/// Looks up BuildingParameterDef.Get anew on every access, using the resolved building and
		/// the level.
		/// </summary>
		public BuildingParameterDef param{ get { return BuildingParameterDef.Get( building, level ); } }
		#endregion	// properties

		#region static methods
		#endregion	// static methods

		#region methods
		#endregion	// methods

		#region protected methods
		#endregion	// protected methods

		#region private methods
		#endregion	// private methods

		#region callbacks
		#endregion	// callbacks
	}
}
