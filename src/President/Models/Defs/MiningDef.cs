/*
 * Holds a mining definition loaded from a string-keyed dictionary: a building reference, a list of
 * item references and a fever-effect file name. Deserialize fills the fields from required keys
 * and wraps every integer id in XorInt with the serialization context. The properties resolve
 * those references only when they are read. Get finds the definition for a building through the
 * building indexer, and GetLevel passes the work to MiningLevelDef to find the level at a given
 * depth.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Models;

namespace President.Models.Defs {
	
	[StaticSerializable]
	public class MiningDef : Def<MiningDef>, IStaticSerializable, IBelongsToBuilding {
		
		[SerializableField("buildingId")]
		protected Def<BuildingDef>.Ref m_buildingId;
		
		[SerializableField("miningItems")]
		protected List<Def<ItemDef>.Ref> m_miningItems;
		
		[SerializableField("feverEffectFileName")]
		protected TranslateModel m_feverEffectFileName;
		
		#region Serialize
		
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			obj = dict["buildingId"];
			m_buildingId = new Def<BuildingDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			// A value that is not a list leaves m_miningItems null rather than throwing. Each
			// element is converted with Convert.ToInt32 before it is wrapped.
			obj = dict["miningItems"];
			var _list = obj as System.Collections.IList;
			if (_list == null) {
				m_miningItems = null;
			} else{
				m_miningItems = new List<Def<ItemDef>.Ref>(_list.Count);
				for (int _i = 0; _i < _list.Count; _i++) {
					var _v = new Def<ItemDef>.Ref(new XorInt(Convert.ToInt32(_list[_i]), ctx));
					m_miningItems.Add(_v);
				}
			}
			obj = dict["feverEffectFileName"];
			m_feverEffectFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dict["id"];
			m_id = new XorInt(Convert.ToInt32(obj), ctx);
			// Only the version key is optional. Every other key in this method is read with the
			// indexer, which throws KeyNotFoundException when the key is missing.
			if (dict.TryGetValue("v", out obj)) {
				m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
			}
		}
		
		#endregion Serialize
		
		#region Properties
		
		public BuildingDef building {
			get { return m_buildingId.Value; }
		}
		
		public List<ItemDef> miningItems {
			// Builds a new list on each call, so adding to or removing from the result does not
			// change the definition.
			get { return m_miningItems.Select(x => x.Value).ToList(); }
		}
		
		/// <summary>
		/// フィーバー時のエフェクトのアセットを取得する
		/// </summary>
		/// <value>The fever effect asset.</value>
		public AssetLocation feverEffectAsset {
			get {
				return AssetLocation.PrefabBundle(
				           "Effects",
				           m_feverEffectFileName);
			}
		}
		
		#endregion Properties
		
		#region Static methods
		
		/// <summary>
		/// 発掘定義を取得する。
		/// </summary>
		/// <returns>The by building.</returns>
		/// <param name="building">Building.</param>
		public static MiningDef Get(BuildingDef building)
		{
			// FirstOrDefault returns null when no mining definition is indexed under the building,
			// and returns the first one when several are.
			return Indexer<BuildingIndexer>().Get<MiningDef>(building).FirstOrDefault();
		}
		
		#endregion Static methods
		
		#region public methods

		/// <summary>
		/// 発掘レベル定義を取得する
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="depth">Depth.</param>
		public MiningLevelDef GetLevel(int depth){
			return MiningLevelDef.GetByDepth(this, depth);
		}
		
		#endregion public methods
		
	}

}
