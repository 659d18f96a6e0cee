/*
 * Finds a lowest-cost path between two nodes with A*, with subclasses supplying the step cost and
 * the heuristic. Search resets the shared Open and Close tables and seeds the start. SearchAstar
 * then expands the open node with the least FCost until the target is picked, and Parent links
 * rebuild Path.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract partial class GraphSearch<T> where T:class,GraphNode    {

	public List<T> Path{get;set;}

	Dictionary<T,CostData> Open = new Dictionary<T, CostData>();
	Dictionary<T,CostData> Close = new Dictionary<T, CostData>();

	  public GraphSearch ()
	  {
	Path = new List<T> ();
	  }



	public bool Search(T start,T target)
	{
		Path.Clear ();
		Open.Clear ();
		Close.Clear ();

		// The start's default costs are zero, so it is expanded first; if start equals target,
		// Path holds just that node.
		Open.Add (start, new CostData ());
		if (SearchAstar (target)) {
			Path.Add (target);
			T parentNode;
			// The target is never closed, so its parent is read from Open; every ancestor was
			// expanded and sits in Close.
			parentNode=Open[target].Parent;
			while(parentNode!=null)
			{
				Path.Add(parentNode);
				parentNode=Close[parentNode].Parent;
			}
		

			Path.Reverse();
			return true;
		}
		else{
			return false;
		}

	}
	/// <summary>
	/// A*: expands the cheapest open node until the target is reached (it stays in Open) or
	/// nothing is left open.
	/// </summary>
	bool SearchAstar(T target)
	{
		T node;
		CostData data;
		while (SearchMinCost(out node, out data)) {
			if (node == target) {
				return true;
			}
			Open.Remove(node);
			Close[node] = data;
			foreach (var link in node.LinkNodes) {
				var next = link as T;
				if (next == null || Close.ContainsKey(next)) {
					continue;
				}
				var g = data.GCost + Cost(node, next);
				CostData known;
				// An already open node is only updated when this route is cheaper.
				if (!Open.TryGetValue(next, out known) || g < known.GCost) {
					Open[next] = new CostData { GCost = g, FCost = g + HeuristicCost(next, target), Parent = node };
				}
			}
		}
		return false;
	}
	bool SearchMinCost(out T minKey,out CostData minValue)
	{
		
		minKey=null;
		minValue=new CostData();
		float minCost=float.MaxValue;

		foreach (KeyValuePair<T,CostData> item in Open) {
			if (item.Value.FCost<minCost) {
				minCost=item.Value.FCost;
				minKey=item.Key;
				minValue=item.Value;
			}
		}
		// An empty Open leaves minKey null, ending the search in failure.
		return minKey!=null;

	}
	public abstract float Cost(T node1,T node2);
	public abstract float HeuristicCost(T node1,T target);

	struct CostData
	{
		public float FCost;
		public float GCost;
		public T Parent;
	}

}
