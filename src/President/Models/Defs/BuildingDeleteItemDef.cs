/*
 * Lists the items used up when a building is removed. Each row is filled from a dictionary of
 * serialized values and names a building, an item and a count, and GetBuilding collects every row
 * indexed under one building through BuildingIndexer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace President.Models.Defs
{
	/// <summary>
	/// 撤去の際に消費するアイテムの定義
	/// </summary>
	[StaticSerializable]
	public class BuildingDeleteItemDef : Def<BuildingDeleteItemDef>, IStaticSerializable, IBelongsToBuilding
	{
		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_building;

		[SerializableField("itemId")]
		protected Def<ItemDef>.Ref m_item;

		[NotEmpty]
		[SerializableField("count")]
		protected XorInt m_count;

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			// An input that is not a string-keyed dictionary leaves dictionary null, so the first
			// lookup throws.
			var dictionary = o as Dictionary<string, object>;
			object value = null;
			value = dictionary["buildingId"];
			m_building = new Def<BuildingDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dictionary["itemId"];
			m_item = new Def<ItemDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dictionary["count"];
			m_count = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
			// Only v is optional; a missing buildingId, itemId, count or id throws
			// KeyNotFoundException.
			if ((dictionary.TryGetValue("v", out value)))
			{
				m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
			}
		}

		public BuildingDef building {
			get { 
            return m_building.Value;
			}
		}

		public ItemDef item {
			get { 
            return m_item.Value;
			}
		}

		public int count {
			get { 
            return (int)m_count;
			}
		}

		/// <summary>
		/// May return an empty sequence; BuildingItemExtensions.NeedItem treats any row as meaning
		/// that removal needs items.
		/// </summary>
		static public IEnumerable<BuildingDeleteItemDef> GetBuilding(BuildingDef building)
		{
			return Def<BuildingDeleteItemDef>.Indexer<BuildingIndexer>().Get<BuildingDeleteItemDef>(building);
		}
	}
}
