/*
 * Stores mining models and looks them up by their mining definition id. Only the element list is
 * serialized, and the id index is rebuilt from it on deserialization. GetFromBuildingModel gets or
 * creates the model for a mining building, so each mining id has one model through that path.
 */
using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Enumeration and serialization use m_elements, and lookups use m_IdIndex. Add updates
	/// both; Remove changes only the index.
	/// </summary>
	public class Minings : IEnumerable<MiningModel>, IObjSerializable, IObjDeserializable
	{
		Dictionary<int, MiningModel> m_IdIndex = new Dictionary<int, MiningModel>();
		List<MiningModel> m_elements = new List<MiningModel>();
		
		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return ObjSerializer.Serialize(m_elements, ctx);
		}
		
		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			m_elements = ObjSerializer.Deserialize<List<MiningModel>>(o, ctx);
			
			// If the stored list repeats an id, the index keeps the last entry while the list
			// still holds both.
			foreach (var v in m_elements)
				m_IdIndex[v.mining.id] = v;
		}
		
		IEnumerator<MiningModel> IEnumerable<MiningModel>.GetEnumerator() { return m_elements.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_elements.GetEnumerator(); }
		
		////////////////////////////////////////////////////////////////////////////////
		
		public void Add(MiningModel model)
		{
			MiningModel old;
			// Replaces any model with the same id in both the list and the index, so adding twice
			// keeps one entry.
			if (m_IdIndex.TryGetValue(model.mining.id, out old))
				m_elements.Remove(old);
			m_IdIndex[model.mining.id] = model;
			m_elements.Add(model);
		}
		
		public void Remove(MiningModel model)
		{
			if (model == null)
				return;
			
			if (!m_IdIndex.ContainsKey(model.mining.id))
				return;
			
			m_IdIndex.Remove(model.mining.id);
		}
		
		public MiningModel GetFromBuildingModel(BuildingModel model)
		{
			// Buildings that are not mining ones get null, not a new model.
			if (!model.isMining)
				return null;
			
			var mining = Get(model.miningDef);
			if (mining == null)
			{
				// A missing model is created from the building's mining definition and added, so
				// later calls return the same instance.
				mining = new MiningModel(model.miningDef);
				Add(mining);
			}

			return mining;
		}

		public MiningModel Get(President.Models.Defs.MiningDef def)
		{
			MiningModel mining = null;

			// TryGetValue leaves mining null when the id is not indexed.
			m_IdIndex.TryGetValue(def.id, out mining);

			return mining;
		}
	}
}
