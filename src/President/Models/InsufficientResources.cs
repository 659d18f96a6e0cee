/*
 * Records buildings flagged as short of resources, each as an Entry with a grid position, an
 * optional shortage time and an accumulated time offset. Entries come either from Add, which links
 * them to a live building by its hash, or from Deserialize, which restores only positions and
 * times; Initialize must then run to match those positions to buildings and fill the hash lookup.
 * Changes through an Entry set the parent's isDirty flag. Serialization writes four integers per
 * entry, with shortage times sorted and stored as differences from the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;

namespace President.Models
{
	public class InsufficientResources : ILockable, IObjSerializable, IObjDeserializable
	{
		public class Entry
		{
			public BuildingModel cachedBuilding;
			public CollectionManager<BuildingModel>.Ref building;
			public Vector2 pos;
			public DateTime? insufficientAt;
			public TimeSpan? collectedAtOffset;
			public InsufficientResources parent;

			public Entry()
			{
			}

			public void Insufficient(DateTime time)
			{
				insufficientAt = time;
				parent.isDirty = true;
			}

			/// <summary>
			/// Clears any shortage time and adds to the running offset; offsets of 5 and then 3
			/// minutes give 8.
			/// </summary>
			public void AddOffset(TimeSpan offset)
			{
				if (insufficientAt.HasValue)
				{
					insufficientAt = null;
				}
				
				if (collectedAtOffset.HasValue)
				{
					collectedAtOffset = collectedAtOffset.Value + offset;
				}
				else
				{
					collectedAtOffset = offset;
				}
				parent.isDirty = true;
			}

			public override string ToString()
			{
				return string.Format("{0}, {1}, {2}, {3}", building, pos, insufficientAt, collectedAtOffset);
			}
		}

		private static Logger logger = new Logger("insufficients");
		private static readonly Entry Empty = new Entry();

		private List<Entry> m_entries = new List<Entry>();
		private Dictionary<string, Entry> m_dic = new Dictionary<string, Entry>();
		private Buildings m_buildings;
		private Locker m_locker = new Locker();

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			var ret = new List<object>();
			// Pairs each entry with its serialized shortage time, 0 when none, and sorts ascending
			// so each value written below is the gap to the previous time; entries without a time
			// sort first.
			List<CTuple<Entry, int>> list = m_entries.Select(x => CTuple.Create(x, (x.insufficientAt == null ? 0 : (int)ObjSerializer.Serialize(x.insufficientAt, ctx)))).ToList();
			list.Sort((x, y) => { return x.second - y.second; });
			var last = 0;
			// Example: times 150, none, 100 sort to 0, 100, 150 and are written as 0, 100, 50,
			// each after the entry's x and y and before its offset, where 0 means no offset.
			foreach (var entry in list)
			{
				Vector2 pos;
				// Prefers the linked building's current position, so a moved building is saved
				// where it now stands.
				if (entry.first.cachedBuilding != null)
				{
					pos = entry.first.cachedBuilding.pos;
				}
				else
				{
					pos = entry.first.pos;
				}

				ret.Add((int)pos.x);
				ret.Add((int)pos.y);
				ret.Add(entry.second - last);
				ret.Add((entry.first.collectedAtOffset == null ? 0 : (int)ObjSerializer.Serialize(entry.first.collectedAtOffset, ctx)));

				last = entry.second;
			}

			return ret;
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			try
			{
				var list = o as List<object>;
				var last = 0;
				for (int i = 0; i < list.Count; i += 4)
				{
					// Rebuilds each time by adding the stored gap to the previous time; a rebuilt
					// 0 becomes no time. Entries go into m_entries only; m_dic and building links
					// are filled by Initialize.
					var timeTick = last + ObjSerializer.Deserialize<int>(list[i + 2]);
					var offsetTick = ObjSerializer.Deserialize<int>(list[i + 3]);
					var posX = ObjSerializer.Deserialize<int>(list[i]);
					var posY = ObjSerializer.Deserialize<int>(list[i + 1]);

					m_entries.Add(new Entry
					{
						pos = new Vector2(posX, posY),
						insufficientAt = (timeTick == 0 ? (DateTime?)null : ObjSerializer.Deserialize<DateTime>(timeTick, ctx)),
						collectedAtOffset = (offsetTick == 0 ? (TimeSpan?)null : ObjSerializer.Deserialize<TimeSpan>(offsetTick, ctx)),
						parent = this,
					});
					last = timeTick;
				}
			}
			catch (Exception ex)
			{
				// Any failure drops every entry, so a bad payload leaves an empty record rather
				// than a partial one.
				ExceptionDebugger.DetectUnsupportedException(ex);
				m_entries.Clear();
				m_dic.Clear();
				logger.Error("{0}", ex);
			}
		}

		public bool isDirty { get; set; }

		public Locker locker { get { return m_locker; } }

		/// <summary>
		/// Replaces any existing entry with the same building hash before storing, so a building
		/// has at most one entry; the new entry starts with no time and no offset.
		/// </summary>
		public Entry Add(BuildingModel building)
		{
			var entry = new Entry
			{
				cachedBuilding = building,
				building = new CollectionManager<BuildingModel>.Ref(building),
				pos = building.pos,
				parent = this,
			};

			Remove(building);

			m_entries.Add(entry);
			m_dic[building.hash] = entry;

			return entry;
		}

		public Entry Get(BuildingModel building)
		{
			Entry ret = null;
			m_dic.TryGetValue(building.hash, out ret);

			return ret;
		}

		public void Remove(BuildingModel building)
		{
			Entry existEntry = null;
			if (m_dic.TryGetValue(building.hash, out existEntry))
			{
				m_entries.Remove(existEntry);
				m_dic.Remove(building.hash);
			}
		}

		public void Dump()
		{
			foreach (var insufficientBuilding in m_entries)
			{
				Debug.Log("stored insufficient: " + insufficientBuilding);
			}
		}

		/// <summary>
		/// An entry is dropped when no building stands at its position or when an earlier entry
		/// already claimed that building's hash, so the first one wins.
		/// </summary>
		public void Initialize(Buildings buildings)
		{
			m_buildings = buildings;

			// 同じ場所にいらないデータを先に除外しておく
			var removal = new List<Entry>();
			foreach (var insufficient in m_entries)
			{
				var building = buildings.GetAt(insufficient.pos);
				if (building == null)
				{
					// 地形が変わっていたらだめ
					removal.Add(insufficient);
					continue;
				}

				if (m_dic.ContainsKey(building.hash))
				{
					// ダブってたらだめ
					removal.Add(insufficient);
					continue;
				}

				insufficient.cachedBuilding = building;
				insufficient.building = new CollectionManager<BuildingModel>.Ref(building);

				m_dic[building.hash] = insufficient;
			}

			removal.Clear(x => { m_entries.Remove(x); });
		}
	}
}
