using System.Collections.Generic;
using System.Linq;

namespace President.Assets
{
	/// <summary>
	/// The files of one asset directory with the latest version of each, as the server lists them
	/// (the directory's "idx" bundle, or /defs/index for the master data).
	/// </summary>
	public class AssetIndex
	{
		public class Entry
		{
			[SerializableField("name")]
			public string name;

			[SerializableField("version")]
			public int version;
		}

		[SerializableField("entries")]
		protected List<Entry> m_entries = new List<Entry>();

		private Dictionary<string, Entry> m_byName;

		private Dictionary<string, Entry> byName
		{
			get
			{
				if (m_byName == null || m_byName.Count != m_entries.Count)
				{
					m_byName = new Dictionary<string, Entry>();
					foreach (var entry in m_entries)
					{
						m_byName[entry.name] = entry;
					}
				}
				return m_byName;
			}
		}

		/// <summary>
		/// Null when the file is not listed.
		/// </summary>
		public Entry Get(string fileName)
		{
			Entry entry;
			byName.TryGetValue(fileName, out entry);
			return entry;
		}

		public Entry CreateOrGet(string fileName)
		{
			var entry = Get(fileName);
			if (entry == null)
			{
				entry = new Entry();
				entry.name = fileName;
				m_entries.Add(entry);
			}
			return entry;
		}

		public string[] getIds()
		{
			return m_entries.Select(x => x.name).ToArray();
		}
	}
}
