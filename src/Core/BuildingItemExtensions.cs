/*
 * Reports whether removing a building consumes items: true only for a non-null building with at
 * least one BuildingDeleteItemDef row.
 */
using UnityEngine;
using System.Linq;

using President.Models;
using President.Models.Defs;

namespace Core
{
	static class BuildingItemExtensions
	{
		public static bool NeedItem (this BuildingDef building)
		{
			return building != null && BuildingDeleteItemDef.GetBuilding (building).Any ();
		}
	}
}
