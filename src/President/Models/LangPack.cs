/*
 * Holds language entries keyed by id, loaded from LangPacks/<name>.json through
 * SerializableAsset.Get. It serializes as a plain list of entries and rebuilds the dictionary when
 * read back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models
{
	public class LangPack : SerializableAsset<LangPack>, IObjSerializable, IObjDeserializable
	{
		private Dictionary<string, LangEntry> m_entries = new Dictionary<string, LangEntry>();

		public LangPack()
		{
		}

		public override string GetPath(string name)
		{
			return "LangPacks/" + name + ".json";
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			return ObjSerializer.Serialize(this.m_entries.Values.ToList<LangEntry>(), ctx);
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			List<LangEntry> list = ObjSerializer.Deserialize<List<LangEntry>>(o, ctx);
			foreach (LangEntry current in list)
			{
				// Entries with a repeated id overwrite each other, so the last one wins.
				this.m_entries[current.id] = current;
			}
		}

		public IEnumerable<string> GetKeys()
		{
			return this.m_entries.Keys;
		}

		public IEnumerable<LangEntry> GetValues()
		{
			return this.m_entries.Values;
		}

		public void Add(LangEntry entry)
		{
			this.m_entries[entry.id] = entry;
		}

		public LangEntry GetEntry(string key)
		{
			return this.m_entries[key];
		}

		/// <summary>
		/// Converts the entry's TranslateModel to a string; an unknown key throws from the indexer.
		/// </summary>
		public string Get(string key)
		{
			return (string)this.m_entries[key].model;
		}
	}
}
