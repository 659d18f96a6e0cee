/*
 * Keeps a pool of building entries that can be placed temporarily, grouped by building parameter
 * id and filled from already placed buildings and from storage stock. Take or TakeFromField
 * removes one entry from its pool, builds a completed LockedBuildingModel from it, and records
 * which entry the model came from. Restore uses that record to put the entry back into its pool.
 * Returned models carry a "temp_" hash prefix, which GetRowHash strips off again.
 */
using UnityEngine;
using System.Collections.Generic;
using President;
using President.Models;
using President.Models.Managers;
using President.Models.Defs;
using Core;
using System.Linq;

namespace Core {
	/// <summary>
	/// Each subclass supplies the parameter definition. The base creation gives the model a fresh
	/// hash, marks it completed, and sets its collection and skill timers to the current time.
	/// </summary>
	internal abstract class TemporaryBuildingBase {
		public abstract BuildingParameterDef param { get; }
		public virtual BuildingModel CreateBuildingModel(int x, int y, bool rotate, UserModel user) {
			string hash = ModelBase.GenerateHash();
			LockedBuildingModel model = new LockedBuildingModel(param, x, y, rotate, hash, user);
			model.completed = true;
			model.collectedAt = TimeProvider.time;
			model.activeSkillInvokeAt = TimeProvider.time;
			return model;
		}
	}
	internal class StorageBuildingWrapper : TemporaryBuildingBase {
		private StorageBuildingModel m_model;
		public StorageBuildingWrapper(StorageBuildingModel model) {
			this.m_model = model;
		}
		public override BuildingParameterDef param {
			get {
				return m_model.building;
			}
		}
	}
	/// <summary>
	/// Wraps a building that is already placed, so the created model keeps that building's hash and
	/// version instead of getting a fresh hash.
	/// </summary>
	internal class ExistingBuildingWrapper : TemporaryBuildingBase {
		private BuildingModel m_model;
		public ExistingBuildingWrapper(BuildingModel model) {
			this.m_model = model;
		}
		public override BuildingParameterDef param {
			get {
				return m_model.buildingParam;
			}
		}
		public string hash {
			get {
				return m_model.hash;
			}
		}
		public override BuildingModel CreateBuildingModel(int x, int y, bool rotate, UserModel user) {
			var model = new LockedBuildingModel(param, x, y, rotate, hash, user, m_model.version);

			model.completed = true;
			model.collectedAt = TimeProvider.time;
			model.activeSkillInvokeAt = TimeProvider.time;
			return model;
		}
	}
}

namespace President.Models.Managers {
	public class TemporaryBuildings {
		private Dictionary<int, List<TemporaryBuildingBase>> m_temporaryBuildings;
		private Dictionary<BuildingModel, TemporaryBuildingBase> m_usingBuildings;
		public TemporaryBuildings() {
			m_temporaryBuildings = new Dictionary<int, List<TemporaryBuildingBase>>();
			m_usingBuildings = new Dictionary<BuildingModel, TemporaryBuildingBase>();
		}

		/// <summary>
		/// Each storage model adds one wrapper per unit of its count, so a stock of 3 gives three
		/// entries. Within each id group, storage entries come before field entries.
		/// </summary>
		public TemporaryBuildings(IEnumerable<BuildingModel> fields, IEnumerable<StorageBuildingModel> storages) {

			List<TemporaryBuildingBase> fieldsCopy = fields.Select(b => new ExistingBuildingWrapper(b)).OfType<TemporaryBuildingBase>().ToList();
			List<TemporaryBuildingBase> storagesCopy = new List<TemporaryBuildingBase>();
			foreach (StorageBuildingModel s in storages) {
				for (int i = 0; i < s.count; ++i) {
					StorageBuildingWrapper storage = new StorageBuildingWrapper(s);
					storagesCopy.Add(storage);
				}
			}

			m_temporaryBuildings = storagesCopy
				.Concat(fieldsCopy)
				.GroupBy(v => v.param.id)
				.ToDictionary(s => s.Key, s => s.ToList());

			m_usingBuildings = new Dictionary<BuildingModel, TemporaryBuildingBase>();
		}

		/// <summary>
		/// Yields every id present, including ids whose pool is now empty, because taking an entry
		/// removes it from the list but leaves the key in place.
		/// </summary>
		public IEnumerable<Def<BuildingParameterDef>.Ref> GetParams() {
			return m_temporaryBuildings.Select(p => new Def<BuildingParameterDef>.Ref(p.Key));
		}

		public int Count() {
			return m_temporaryBuildings.Select(temp => temp.Value.Count).Sum();
		}

		public int GetCount(Def<BuildingParameterDef>.Ref param) {
			List<TemporaryBuildingBase> pool;
			m_temporaryBuildings.TryGetValue(param.id, out pool);
			return pool != null ? pool.Count : 0;
		}

		public BuildingModel TakeFromField(Def<BuildingParameterDef>.Ref param, IEnumerable<BuildingModel> fields, UserModel user) {
			List<TemporaryBuildingBase> pool;
			m_temporaryBuildings.TryGetValue(param.id, out pool);
			if (pool == null || pool.Count <= 0) {
				return null;
			}

			// 移動先の座標は旧設計の値を継続使用できない都合上、fieldsからフィールドを検索する。
			ExistingBuildingWrapper field = pool.OfType<ExistingBuildingWrapper>().FirstOrDefault();
			if (field == null) {
				return null;
			}

			// If no field building has a matching hash, null is returned and the pool is left
			// unchanged.
			BuildingModel f = fields.FirstOrDefault(b => b.hash == field.hash);
			if (f == null) {
				return null;
			}

			pool.Remove(field);
			BuildingModel building = field.CreateBuildingModel(f.x, f.y, f.rotation, user);
			m_usingBuildings.Add(building, field);
			((IHashSettable)building).SetHash("temp_" + building.hash);
			return building;
		}

		public BuildingModel Take(Def<BuildingParameterDef>.Ref param, int x, int y, bool rotate, UserModel user) {
			List<TemporaryBuildingBase> pool;
			m_temporaryBuildings.TryGetValue(param.id, out pool);
			if (pool == null || pool.Count <= 0) {
				return null;
			}

			// Entries that wrap placed buildings are used before storage entries.
			TemporaryBuildingBase temp = pool.OfType<ExistingBuildingWrapper>().FirstOrDefault() ?? pool[0];
			pool.Remove(temp);	// 設置使用済みにする ( 持ち帰ると元に戻る）
			BuildingModel building = temp.CreateBuildingModel(x, y, rotate, user);
			// The returned instance is the key that Restore needs later.
			m_usingBuildings.Add(building, temp);
			// ハッシュを他の建物と重複しないようにする。
			((IHashSettable)building).SetHash("temp_" + building.hash);
			return building;
		}

		public void Restore(BuildingModel model) {
			// Throws if the model was not returned by Take or TakeFromField, because the indexer
			// finds no key.
			TemporaryBuildingBase temp = m_usingBuildings[model];
			m_usingBuildings.Remove(model);
			// The key always exists here, since the entry came from this id's pool and lists are
			// never removed from the dictionary.
			m_temporaryBuildings[temp.param.id].Add(temp);
		}

		public string GetRowHash(string hash) {
			// Drops the five characters of the "temp_" prefix, so "temp_abc" gives "abc".
			return hash.Substring(5);
		}
	}
}
