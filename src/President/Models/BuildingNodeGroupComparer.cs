/*
 * Treats two building nodes as equal when their group values are equal, so hash sets and LINQ
 * calls given this comparer count nodes of one group as duplicates.
 */
using System;
using System.Collections.Generic;

namespace President.Models{
	class BuildingNodeGroupComparer : IEqualityComparer<BuildingNode> 
	{
		public static BuildingNodeGroupComparer Default = new BuildingNodeGroupComparer();

		public BuildingNodeGroupComparer()
		{
		}
		#region IEqualityComparer<BuildingNode> Members

		bool IEqualityComparer<BuildingNode>.Equals(BuildingNode a, BuildingNode b)
		{
			return a.group == b.group;
		}

		int IEqualityComparer<BuildingNode>.GetHashCode(BuildingNode a)
		{
			// Boxing lets a null group hash to 0, while equal groups still hash alike.
			var group = (object)a.group;
			return group == null ? 0 : group.GetHashCode();
		}
		#endregion
	}
}
