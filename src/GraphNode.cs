using System.Collections.Generic;

/// <summary>
/// Graph node whose LinkNodes list holds the nodes it links to.
/// </summary>
public interface GraphNode
{
	IList<GraphNode> LinkNodes { get; }
}
