/*
 * Request that may post the building that triggered the bet; the nested Response carries the
 * resulting multi-area ids as a list of ints.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Apis
{
	[EntryPoint("/user-multi-areas/bet-list")]
	public class ListBetMulti : Api<ListBetMulti.Response>
	{
		public ListBetMulti(BuildingModel building)
		{
			// A null building leaves m_building at its default instead of wrapping null in a
			// reference.
			if (building != null)
			{
				m_building = new CollectionManager<BuildingModel>.Ref(building);
			}
		}
		
		[PostParam("building", "賭けPvPを発動した建物")]
		protected CollectionManager<BuildingModel>.Ref m_building;

		public class Response
		{
			[SerializableField("multiAreaIds")]
			public List<int> ids;
		}
	}
}
