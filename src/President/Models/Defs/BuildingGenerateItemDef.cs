/*
 * Describes an item that a building level produces by itself. Each row ties a BuildingParameterDef
 * to an item, a production time and a count, with an optional rate, bonus item, sound name and
 * development point. Deserialize reads required keys with the dictionary indexer and optional ones
 * only when present, so absent ones keep their initial values. Get returns the rows for one
 * parameter level, and BuildingGenerateItemExtension works from the first of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using President.Models.Skills;

namespace President.Models.Defs
{
	/// <summary>
	/// 勝手に生産が始まる資産アイテムの定義。
	/// </summary>
	[Describe("勝手に生産が始まる資産アイテム")]
	[StaticSerializable]
	public class BuildingGenerateItemDef : Def<BuildingGenerateItemDef>, IStaticSerializable, IBelongsToBuildingParameter
	{
		[SerializableField("buildingParamId")]
		protected Def<BuildingParameterDef>.Ref m_building;

		[SerializableField("itemId")]
		protected Def<ItemDef>.Ref m_item;

		/// <summary>
		/// Stays 0 when the rate key is absent.
		/// </summary>
		[Optional]
		[SerializableField("rate")]
		protected XorFloat m_rate = (XorFloat)0f;

		[SerializableField("time")]
		protected ScalableTimeSpan m_time;

		[NotEmpty]
		[SerializableField("count")]
		protected XorInt m_count;

		[Optional]
		[SerializableField("bonusId")]
		protected Def<ItemDef>.Ref m_bonusItem;

		[TemporaryOptional]
		[SerializableField("soundName")]
		protected TranslateModel m_soundName;

		[TemporaryOptional]
		[SerializableField("maxDp")]
		protected XorInt m_developmentPoint;

		/// <summary>
		/// Returns the same referenced parameter level as building, satisfying
		/// IBelongsToBuildingParameter.
		/// </summary>
		BuildingParameterDef IBelongsToBuildingParameter.buildingParam {
			get {
				return this.building;
			}
		}

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dictionary = o as Dictionary<string, object>;
			object value = null;
			value = dictionary["buildingParamId"];
			m_building = new Def<BuildingParameterDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dictionary["itemId"];
			m_item = new Def<ItemDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dictionary["time"];
			// time is required and, unlike the integer fields, is built by ObjSerializer as a
			// ScalableTimeSpan.
			m_time = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), value);
			value = dictionary["count"];
			m_count = new XorInt(System.Convert.ToInt32(value), ctx);
			// bonusId, rate, soundName and maxDp are read only if present; without them m_rate
			// keeps 0 and the other three keep whatever value they already had.
			if ((dictionary.TryGetValue("bonusId", out value)))
			{
				m_bonusItem = new Def<ItemDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			}
			if ((dictionary.TryGetValue("rate", out value)))
			{
				m_rate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), value);
			}
			if ((dictionary.TryGetValue("soundName", out value)))
			{
				m_soundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
			}
			if ((dictionary.TryGetValue("maxDp", out value)))
			{
				m_developmentPoint = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
			if ((dictionary.TryGetValue("v", out value)))
			{
				m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
			}
		}

		public BuildingParameterDef building {
			get { 
            return m_building.Value;
			}
		}

		public ItemDef item {
			get { 
            return m_item.Value;
			}
		}

		/// <summary>
		/// The production time that the time-based extension methods divide elapsed time by.
		/// </summary>
		public ScalableTimeSpan time {
			get { 
            return m_time;
			}
		}

		public int count {
			get { 
            return (int)m_count;
			}
		}

		public ItemDef bonusItem {
			get { 
            return m_bonusItem.Value;
			}
		}

		public float rate {
			get { 
            return (float)m_rate;
			}
		}

		public string soundName {
			get { 
            return (string)m_soundName;
			}
		}

		public int developmentPoint {
			get { 
            return (int)m_developmentPoint;
			}
		}

		/// <summary>
		/// Returns every row indexed under the given parameter level through
		/// BuildingParameterIndexer, possibly none.
		/// </summary>
		static public IEnumerable<BuildingGenerateItemDef> Get(BuildingParameterDef building)
		{
			return Def<BuildingGenerateItemDef>.Indexer<BuildingParameterIndexer>().Get<BuildingGenerateItemDef>(building);
		}

		public override void Validate()
		{
			base.Validate();
		}
	}
}
