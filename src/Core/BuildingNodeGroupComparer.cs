/*
 * Compares building nodes by their group value alone, so hashed collections using Default treat
 * every node of one group as the same key.
 */
using System.Collections.Generic;
using President.Models;

namespace Core {
  internal class BuildingNodeGroupComparer : IEqualityComparer<BuildingNode> {
    public static BuildingNodeGroupComparer Default = new BuildingNodeGroupComparer();

    public BuildingNodeGroupComparer() {
    }

    bool IEqualityComparer<BuildingNode>.Equals(BuildingNode x, BuildingNode y) {
      return x.group == y.group;
    }

    int IEqualityComparer<BuildingNode>.GetHashCode(BuildingNode node) {
      return node.group.GetHashCode();
    }
  }
}
