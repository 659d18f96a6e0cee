/*
 * Records the highest level reached for each AttackerDef id. Serialization converts these records
 * to and from a list of dictionaries with "attacker" and "level" keys. Lookups turn a stored level
 * into an AttackerLevelDef, and ids with no record fall back to the default level def.
 */
using System;
using System.Collections.Generic;

using President.Models.Defs;

namespace President.Models
{
	public class AttackerLevels : IObjSerializable, IObjDeserializable
	{
		private Dictionary<int, int> m_attackerLevels = new Dictionary<int, int>();

		public AttackerLevels()
		{
		}

		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			var list = new List<object>();

			try
			{
				if (null != m_attackerLevels)
				{
					foreach (var item in m_attackerLevels)
					{
						list.Add(new Dictionary<string, object>
						{
							{ "attacker", ObjSerializer.Serialize(item.Key, ctx) },
							{ "level", ObjSerializer.Serialize(item.Value, ctx) },
						});
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is reported and yields an empty list, so no partial list is
				// returned.
				ExceptionDebugger.DetectUnsupportedException(ex);
				return new List<object>();
			}

			return list;
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, object o)
		{
			try
			{
				List<object> list = o as List<object>;
				if (null == list)
				{
					return;
				}

				foreach (var item in list)
				{
					var dict = item as Dictionary<string, object>;
					// Entries without an "attacker" key are skipped, and a later entry with the
					// same id overwrites an earlier one.
					if (dict.ContainsKey("attacker"))
					{
						var attacker = ObjSerializer.Deserialize<Def<AttackerDef>.Ref>(dict["attacker"], ctx);
						var level = ObjSerializer.Deserialize<int>(dict["level"], ctx);
						m_attackerLevels[attacker.id] = level;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionDebugger.DetectUnsupportedException(ex);
			}
		}

		public AttackerLevelDef GetAttackerLevel(Def<AttackerDef>.Ref attacker)
		{
			if (m_attackerLevels.ContainsKey(attacker.id))
			{
				return AttackerLevelDef.Get(attacker.Value, m_attackerLevels[attacker.id]);
			}

			return AttackerLevelDef.GetDefault(attacker.Value);
		}

		public void UpdateAttackerLevel(Def<AttackerDef>.Ref attacker, int level)
		{
			// A first-time id starts at 1, so Max keeps the larger of 1 and the given level. For
			// example, level 0 stores 1, and a stored 3 given level 2 stays at 3.
			if (!m_attackerLevels.ContainsKey(attacker.id))
			{
				m_attackerLevels.Add(attacker.id, 1);
			}

			m_attackerLevels[attacker.id] = System.Math.Max(m_attackerLevels[attacker.id], level);
		}
	}
}
