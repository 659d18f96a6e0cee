/*
 * Field collection that also marks each field's area in a position map, so a position can be
 * tested for ownership and the owned positions grouped into separate areas. Fields reach the map
 * through this class's Add or, after deserialization, through OnDeserialize.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;


namespace President.Models
{
	public class Fields : CollectionManager<FieldModel>, IDeserializationHandler
	{
		private PositionMap<FieldModel> m_collisionMap = new PositionMap<FieldModel>(x => x.GetArea());

		public Fields() : base() { }

		void IDeserializationHandler.OnDeserialize()
		{
			foreach (var field in this.elements)
			{
				Manage(field);
			}
		}

		private void Manage(FieldModel field)
		{
			this.m_collisionMap.Mark(field);
		}

		public bool Contains(Vector2 pos)
		{
			return this.m_collisionMap.Contains(pos);
		}

		public IEnumerable<IArea> GetOwnedFields()
		{
			var owned = new FreeArea(this.m_collisionMap.GetPositions());
			return owned.Split();
		}

		/// <summary>
		/// new hides the base Add, so a call through a CollectionManager&lt;FieldModel&gt;
		/// reference skips the position map.
		/// </summary>
		new public void Add(FieldModel field)
		{
			base.Add(field);
			Manage(field);
		}

	}
}
