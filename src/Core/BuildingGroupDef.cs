/*
 * Maps a building to a numeric group. Each BuildingGroupDef row is filled from a dictionary of
 * serialized values and pairs a building reference with a group number, and the GetGroup extension
 * finds the row for a building through BuildingGroupIndexer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using President;
using President.Models;
using President.Models.Defs;

namespace Core
{
	internal static class BuildingGroupExtensions
	{
		public static int? GetGroup (this IHasBuildingDef building)
		{
			var def = Def<BuildingGroupDef>.Indexer<BuildingGroupIndexer> ().GetGroup (building);
			// A building with no group row yields null instead of a group number.
			return def != null ? def.group : (int?)null;
		}
	}
}

namespace President.Models.Defs
{
	/// <summary>
	/// BuildingDefの補足的な情報を提供する静的定義
	/// </summary>
	[StaticSerializable]
	public class BuildingGroupDef : Def<BuildingGroupDef>, IValidatable, IStaticSerializable
	{
		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_building;

		[SerializableField("groupId")]
		protected XorInt m_group;

		void IValidatable.Validate()
		{
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var d0 = o as Dictionary<string, object>;
			object v1 = null;
			// buildingId, groupId and id are read with the dictionary indexer and throw
			// KeyNotFoundException when absent; only v is optional.
			v1 = d0["buildingId"];
			m_building = new Def<BuildingDef>.Ref(new XorInt(System.Convert.ToInt32(v1), ctx));
			v1 = d0["groupId"];
			m_group = new XorInt(System.Convert.ToInt32(v1), ctx);
			v1 = d0["id"];
			m_id = new XorInt(System.Convert.ToInt32(v1), ctx);
			if ((d0.TryGetValue("v", out v1)))
			{
				m_compatibleVersion = new XorInt(System.Convert.ToInt32(v1), ctx);
			}
		}

		public BuildingDef building {
			get { 
            return m_building.Value;
			}
		}

		public int group {
			get { 
            return (int)m_group;
			}
		}
	}
}
