/*
 * Describes one level of a mining definition: the depth at which the level starts, a display name
 * and the owning MiningDef. Levels are looked up through the LevelIndexer by depth and owner, and
 * the same indexer gives the neighbouring levels. The ILevelable members expose the id as the
 * level value and the depth as the target value. The distance helpers work on those depths.
 */
using System;
using System.Collections.Generic;
using President.Models;

namespace President.Models.Defs {

	[StaticSerializable]
	public class MiningLevelDef : Def<MiningLevelDef>, IStaticSerializable, ILevelable {

		[SerializableField("depth", "深さ")]
		protected XorInt m_depth;

		[SerializableField("name", "建物名")]
		protected TranslateModel m_name;

		[SerializableField("miningId", "発掘ID")]
		protected Def<MiningDef>.Ref m_miningId;

		object ILevelable.tag {
			get { return mining; }
		}

		#region Serialize
	
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			obj = dict["depth"];
			m_depth = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dict["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dict["miningId"];
			m_miningId = new Def<MiningDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			obj = dict["id"];
			m_id = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("v", out obj)) {
				m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
			}
		}
		
		#endregion Serialize

		#region Properties
		
		public int depth {
			get { return m_depth; }
		}
		
		public string name {
			get { return m_name; }
		}

		public MiningDef mining {
			get { return m_miningId.Value; }
		}

		#endregion
	
		#region Instance methods

		/// <summary>
		/// レベルの取得値を返す
		/// </summary>
		/// <returns>The value.</returns>
		public int GetValue() {
			return id;
		}

		/// <summary>
		/// ターゲット値を取得する。
		/// </summary>
		/// <returns>The target value.</returns>
		public int GetTargetValue() {
			return depth;
		}
	
		#endregion Instance methods

		#region Static methods
		
		public static MiningLevelDef GetByDepth(MiningDef def, int depth) {
			// Passes the owning definition together with the depth as the lookup key for
			// LevelIndexer.
			return MiningLevelDef.Indexer<LevelIndexer>().Get<MiningLevelDef>(depth, def);
		}

		#endregion
		
		#region public methods
		
		/// <summary>
		/// レベルの次のレベルを取得する。
		/// </summary>
		/// <returns>The next level.</returns>
		public MiningLevelDef GetNextLevel() {
			// May return null at the last level.
			return MiningLevelDef.Indexer<LevelIndexer>().GetNext<MiningLevelDef>(this);
		}
		
		/// <summary>
		/// レベルの前のレベルを取得する。
		/// </summary>
		/// <returns>The last level.</returns>
		public MiningLevelDef GetLastLevel() {
			return MiningLevelDef.Indexer<LevelIndexer>().GetLast<MiningLevelDef>(this);
		}
		
		/// <summary>
		/// 次の値との差分を求める
		/// </summary>
		/// <returns>The next distance value.</returns>
		public int GetNextDistanceValue() {
			var next = GetNextLevel();
			// Returns zero at the last level, where GetNextLevel gives null. Otherwise it returns
			// the depth gap: with this level at depth 10 and the next at 25, the result is 15.
			return next == null ? 0 : next.GetTargetValue() - GetTargetValue();
		}
		
		/// <summary>
		/// 現在の値がどの程度レベルを進めているのかを返す
		/// </summary>
		/// <returns>The current level value.</returns>
		/// <param name="totalDepth">Total depth.</param>
		public int GetCurrentLevelValue(int totalDepth) {
			// Gives progress into this level. With this level at depth 10 and totalDepth 17, the
			// result is 7. It is negative when totalDepth is below this level's depth.
			return totalDepth - GetTargetValue();
		}

		/// <summary>
		/// Both operators order levels by id through GetValue, not by depth. A null operand throws
		/// NullReferenceException.
		/// </summary>
		public static bool operator <(MiningLevelDef a, MiningLevelDef b){
			return (a.GetValue() < b.GetValue()) ? true : false;
		}
		public static bool operator >(MiningLevelDef a, MiningLevelDef b){
			return (a.GetValue() > b.GetValue()) ? true : false;
		}
		
		#endregion public methods
	}
}
