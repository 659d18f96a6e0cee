/*
 * Grid searches over building positions and filters over building collections, plus model types
 * for buyouts, buy and place check results, and a registry of collection managers. SearchAstar and
 * SearchNearest share one shape: queue start cells, skip cells already visited, ask a
 * caller-supplied callback whether to stop, and otherwise queue each neighbour from
 * DirectionExtensions.All. SearchAttackerPath and GetShortestPathOnPlacables are thin wrappers
 * that capture the result in a closure and return BREAK once they find it. Nodes link back through
 * PathNode.previous, and GetPath walks that chain to build a list from the root. Buyouts raises
 * CREATE and DELETE events from its add and remove hooks, and its lookups match buildings by hash
 * against Session.current.buildings.
 */
namespace Core{
using System.Linq;

internal static class BuildingPathing
{

/// <summary>
/// Best-first search from every cell in froms, ordered by accumulated cost plus scoreToGoal. The
/// callback sees each cell at most once, in priority order, and steers the search: BREAK ends it,
/// STOP keeps that cell from being expanded, and CONTINUE queues its neighbours. The loop ends only
/// on BREAK or when the open queue runs empty.
/// </summary>
public static void SearchAstar(this President.Models.Buildings buildings, System.Collections.Generic.IEnumerable<UnityEngine.Vector2> froms, System.Func<BuildingPathing.PathNode, BuildingPathing.PathNode.StepResult> callback, System.Func<UnityEngine.Vector2, float> costAtPoint, System.Func<UnityEngine.Vector2, float> scoreToGoal)
{
// Cells already handed to the callback. A cell can sit in open several times with different
// scores, and only its first dequeue counts.
System.Collections.Generic.HashSet<UnityEngine.Vector2> visited;
BuildingPathing.PriorityQueue<BuildingPathing.PathNode> open;
visited=new System.Collections.Generic.HashSet<UnityEngine.Vector2>();
open=new BuildingPathing.PriorityQueue<BuildingPathing.PathNode>();
{
System.Collections.Generic.IEnumerable<UnityEngine.Vector2> starts;
starts=froms;
{
System.Collections.Generic.IEnumerator<UnityEngine.Vector2> startEnumerator;
startEnumerator=starts.GetEnumerator();
try
{
while (startEnumerator.MoveNext())
{
UnityEngine.Vector2 from;
UnityEngine.Vector2 startPos;
BuildingPathing.PathNode node;
from=startEnumerator.Current;
// Start cells go through VectorExtensions.Fixed. Neighbour positions are later derived from these
// fixed positions by adding direction vectors.
startPos=President.VectorExtensions.Fixed(from);
node=new BuildingPathing.PathNode(startPos, null, costAtPoint.Invoke(startPos));
// Priority is the accumulated cost plus the estimate to the goal. A start cell already carries its
// own cost, so its score is costAtPoint(startPos), not zero.
open.Enqueue(node, node.score+scoreToGoal.Invoke(startPos));
}
}
finally
{{
startEnumerator.Dispose();
}
}
}
}
// Nodes come out cheapest-first. Stale duplicates of settled cells are dropped by the visited
// check, so no decrease-key step is needed.
while (!open.Empty())
{
BuildingPathing.PathNode current;
current=open.Dequeue();
if (visited.Contains(current.pos)) continue;
visited.Add(current.pos);
{
BuildingPathing.PathNode.StepResult result;
// The callback runs before expansion, so a STOP cell is still reported but none of its neighbours
// are queued from it.
result=callback.Invoke(current);
{
if (result==BuildingPathing.PathNode.StepResult.BREAK)
{
break;
}
else if (result==BuildingPathing.PathNode.StepResult.STOP)
{
continue;
}
}
}
{
System.Collections.Generic.IEnumerable<President.Models.Direction> directions;
directions=President.Models.DirectionExtensions.All;
{
System.Collections.Generic.IEnumerator<President.Models.Direction> directionEnumerator;
directionEnumerator=directions.GetEnumerator();
try
{
while (directionEnumerator.MoveNext())
{
President.Models.Direction each;
UnityEngine.Vector2 neighbourPos;
BuildingPathing.PathNode next;
each=directionEnumerator.Current;
neighbourPos=current.pos+President.Models.DirectionExtensions.GetVector(each);
// This skips cells that are already settled. A cell that is queued but not yet dequeued can still
// be queued again through a different parent.
if (visited.Contains(neighbourPos)) continue;
// Accumulated cost is the parent's score plus the neighbour's own cost. With costs of 1 per cell,
// two steps from a start of cost 1 gives score 3.
next=new BuildingPathing.PathNode(neighbourPos, current, current.score+costAtPoint.Invoke(neighbourPos));
open.Enqueue(next, next.score+scoreToGoal.Invoke(neighbourPos));
}
}
finally
{{
directionEnumerator.Dispose();
}
}
}
}
}
}

/// <summary>
/// The search runs backwards, from the target cells toward from, and stops at the first dequeue of
/// from. The path list starts at a cell of targetRect and ends at from, both ends included. It
/// returns null if from is never reached.
/// </summary>
public static System.Collections.Generic.List<UnityEngine.Vector2> SearchAttackerPath(this President.Models.Buildings buildings, UnityEngine.Vector2 from, System.Collections.Generic.IEnumerable<UnityEngine.Vector2> targetRect, System.Collections.Generic.Dictionary<UnityEngine.Vector2, int> pointCostCache)
{
System.Collections.Generic.List<UnityEngine.Vector2> path;
path=null;
buildings.SearchAstar(targetRect, (BuildingPathing.PathNode current) =>
{
if (current.pos==from)
{
// GetPath(true) keeps the current node, so from itself is the last entry.
path=current.GetPath(true);
return (BuildingPathing.PathNode.StepResult.BREAK);
}
return (BuildingPathing.PathNode.StepResult.CONTINUE);
}, (UnityEngine.Vector2 x) =>
{
int cost;
// pointCostCache is owned by the caller and filled lazily. Reusing it across calls avoids asking
// GridFacade again for cells already priced.
if (!pointCostCache.TryGetValue(x, out cost))
{
// Cells the grid reports as not placable for animals cost 5, others cost 1. A path can cross
// blocked cells; it just pays five times as much for each.
cost=!President.SingletonBehaviour<President.Grid.GridFacade>.Instance.IsPlacableForAnimal(x, false)? 5 : 1;
pointCostCache.Add(x, cost);
}
return ((float)cost);
}, (UnityEngine.Vector2 x) => (x-from).sqrMagnitude);
return path;
}

/// <summary>
/// Breadth-first search outward from the cells around from, with all node scores left at 0. It has
/// the same callback contract as SearchAstar. from itself is not a start node, so it reaches the
/// callback only if some neighbour leads back to it.
/// </summary>
public static void SearchNearest(this President.Models.Buildings buildings, UnityEngine.Vector2 from, System.Func<BuildingPathing.PathNode, BuildingPathing.PathNode.StepResult> callback)
{
System.Collections.Generic.Queue<BuildingPathing.PathNode> queue;
System.Collections.Generic.HashSet<UnityEngine.Vector2> visited;
queue=new System.Collections.Generic.Queue<BuildingPathing.PathNode>();
visited=new System.Collections.Generic.HashSet<UnityEngine.Vector2>();
{
System.Collections.Generic.IEnumerator<UnityEngine.Vector2> startEnumerator;
// Start nodes have no previous node, so any path built from them begins at one of these cells
// rather than at from.
startEnumerator=(President.Models.DirectionExtensions.ExpandFourDirections(from)).GetEnumerator();
try
{
while (startEnumerator.MoveNext())
{
UnityEngine.Vector2 pos;
pos=startEnumerator.Current;
queue.Enqueue(new BuildingPathing.PathNode(pos, null, 0));
}
}
finally
{{
startEnumerator.Dispose();
}
}
}
// The queue is checked through IEnumerableExtensions.Any, and the loop ends when it is empty or on
// BREAK.
while (President.IEnumerableExtensions.Any(queue))
{
BuildingPathing.PathNode current;
current=queue.Dequeue();
if (visited.Contains(current.pos)) continue;
visited.Add(current.pos);
{
BuildingPathing.PathNode.StepResult result;
result=callback.Invoke(current);
{
if (result==BuildingPathing.PathNode.StepResult.BREAK)
{
break;
}
else if (result==BuildingPathing.PathNode.StepResult.STOP)
{
continue;
}
}
}
{
System.Collections.Generic.IEnumerable<President.Models.Direction> directions;
directions=President.Models.DirectionExtensions.All;
{
System.Collections.Generic.IEnumerator<President.Models.Direction> directionEnumerator;
directionEnumerator=directions.GetEnumerator();
try
{
while (directionEnumerator.MoveNext())
{
President.Models.Direction each;
each=directionEnumerator.Current;
// Neighbours are queued without a visited check. Duplicates are discarded at dequeue time by the
// check above.
queue.Enqueue(new BuildingPathing.PathNode(current.pos+President.Models.DirectionExtensions.GetVector(each), current, 0));
}
}
finally
{{
directionEnumerator.Dispose();
}
}
}
}
}
}

/// <summary>
/// Returns the breadth-first path from next to from up to, but not including, the first cell where
/// cond holds. Occupied cells can be the goal but are never passed through. If a start cell itself
/// satisfies cond, the result is an empty list. It is null only when the search runs out of cells.
/// </summary>
public static System.Collections.Generic.List<UnityEngine.Vector2> GetShortestPathOnPlacables(this President.Models.Buildings buildings, UnityEngine.Vector2 from, System.Func<UnityEngine.Vector2, bool> cond)
{
System.Collections.Generic.List<UnityEngine.Vector2> path;
path=null;
buildings.SearchNearest(from, (BuildingPathing.PathNode current) =>
{
// cond is tested before the occupancy check, so a cell holding a building can still match as the
// destination.
if (cond.Invoke(current.pos))
{
// GetPath(false) drops the matching cell. For the chain start, A, goal it yields [start, A].
path=current.GetPath(false);
return (BuildingPathing.PathNode.StepResult.BREAK);
}
// A building at this cell blocks expansion: STOP reports the cell but queues none of its
// neighbours.
if (null!=buildings.GetAt(current.pos))
{
return (BuildingPathing.PathNode.StepResult.STOP);
}
return (BuildingPathing.PathNode.StepResult.CONTINUE);
});
return path;
}

/// <summary>
/// Keeps completed buildings whose def allows multiples, is not mining, and that are not in the
/// broken-restore state given by IsBrokenRestore(x, false). Like the other filters here it is a
/// lazy LINQ Where that is evaluated on enumeration.
/// </summary>
public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> Deckable(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src.Completed(), (President.Models.BuildingModel x) =>
x.def.canMulti&&!x.def.isMining&&!President.Models.BuildingAbilityExtensions.IsBrokenRestore(x, false)));
}

public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> Completed(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => x.completed));
}

public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> NotCompleted(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => !x.completed));
}

public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> NotCompletable(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => !x.isCompletable));
}

public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> Available(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => x.available));
}

/// <summary>
/// Both Own overloads keep buildings whose user matches by IsSameUser. One takes a full UserModel
/// and the other a Users.Ref.
/// </summary>
public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> Own(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src, President.Models.UserModel user)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => President.Models.UserModelExteisions.IsSameUser(user, x.user)));
}

public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> Own(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src, President.Models.Users.Ref user)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => President.Models.UserModelExteisions.IsSameUser(user, x.user)));
}

/// <summary>
/// Keeps buildings whose owner is the same user or on the same team as user. T must carry both a
/// team id and a user id.
/// </summary>
public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> OwnedByTeam<T>(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src, T user) where T : President.Models.IHasTeamId, President.Models.IHasUserId
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => President.Models.UserModelExteisions.IsSameUserOrTeam<President.Models.Users.Ref, T>(x.user, user)));
}

/// <summary>
/// Buyout suppliers filtered further by Available, so a supplier that is not available is excluded.
/// </summary>
public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> HasBuyoutArea(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => x.def.isBuyoutSupplier).Available());
}

public static System.Collections.Generic.IEnumerable<President.Models.BuildingModel> HasHappening(this System.Collections.Generic.IEnumerable<President.Models.BuildingModel> src)
{
return (System.Linq.Enumerable.Where(src, (President.Models.BuildingModel x) => x.hasHappening));
}
/// <summary>
/// Search node: a grid cell, the node it was reached from, and its accumulated cost. SearchNearest
/// leaves score at 0.
/// </summary>
public class PathNode
{

public UnityEngine.Vector2 pos;
public BuildingPathing.PathNode previous;
public float score;
public PathNode(UnityEngine.Vector2 pos, BuildingPathing.PathNode previous = null, float score = 0f)
{
this.pos=pos;
this.previous=previous;
this.score=score;
}

/// <summary>
/// Walks previous links back to the root and prepends each position, so the list runs root-first.
/// For root A, then B, then C, C.GetPath(false) gives [A, B] and C.GetPath(true) gives [A, B, C].
/// </summary>
public System.Collections.Generic.List<UnityEngine.Vector2> GetPath(bool includeFirst = false)
{
BuildingPathing.PathNode current;
System.Collections.Generic.LinkedList<UnityEngine.Vector2> accuracy;
current=includeFirst ? this : this.previous;
accuracy=new System.Collections.Generic.LinkedList<UnityEngine.Vector2>();
while (current!=null)
{
accuracy.AddFirst(current.pos);
current=current.previous;
}
return (accuracy.ToList());
}
/// <summary>
/// Callback answer for both searches. CONTINUE expands the cell, STOP visits it without expanding,
/// and BREAK ends the whole search.
/// </summary>
public enum StepResult
{
CONTINUE,
STOP,
BREAK,

}

}
/// <summary>
/// Min-priority queue built on a SortedDictionary. Each key pairs the cost with a counter, so two
/// nodes with equal cost still get distinct keys instead of clashing in Add.
/// </summary>
public class PriorityQueue<T> : System.Collections.Generic.SortedDictionary<President.CTuple<float, int>, T>
{
private int uniqueId;

public PriorityQueue()
{
}

public void Enqueue(T node, float cost)
{
// Pre-increment, so the first id used is 1. The counter is never reset for the life of the queue.
base.Add(new President.CTuple<float, int>(cost, this.uniqueId=this.uniqueId+1), node);
}

public T Dequeue()
{
System.Collections.Generic.KeyValuePair<President.CTuple<float, int>, T> kvp;
// Takes the first entry in sort order through LINQ ElementAt. On an empty queue this throws, so
// callers check Empty first.
kvp=this.ElementAt(0);
base.Remove(kvp.Key);
return (kvp.Value);
}

public bool Empty()
{
return ((this.Count())==0);
}

}

}
}
namespace President.Models{
using System.Linq;

/// <summary>
/// Collection of buyout records that notifies subscribers when records are added or removed. Each
/// record links a building it owns to a target building identified by hash.
/// </summary>
public class Buyouts : President.Models.CollectionManager<President.Models.BuyoutBuildingModel>
{
/// <summary>
/// Starts as a no-op delegate, so the hooks below can invoke it without a null check even when
/// nobody has subscribed.
/// </summary>
private System.Action<President.Models.Buyouts.Event> onEvent=(President.Models.Buyouts.Event x) => {};

public Buyouts()
{
}

public event System.Action<President.Models.Buyouts.Event> OnEvent
{
// The add and remove accessors are Synchronized, so concurrent subscribe and unsubscribe calls on
// one instance do not lose handlers.
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
add{
this.onEvent=this.onEvent+value;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
remove{
this.onEvent=this.onEvent-value;
}
}

public void Add(President.Models.BuyoutBuildingModel model)
{
base.Add(model);
}

public void Remove(President.Models.BuyoutBuildingModel model)
{
base.Remove(model);
}

/// <summary>
/// The base hook runs first, then CREATE is raised with the added record. OnRemoveElement does the
/// same with DELETE.
/// </summary>
protected override void OnAddElement(President.Models.BuyoutBuildingModel element)
{
base.OnAddElement(element);
this.onEvent((new President.Models.Buyouts.Event(President.Models.Buyouts.EventType.CREATE, element)));
}

protected override void OnRemoveElement(President.Models.BuyoutBuildingModel element)
{
base.OnRemoveElement(element);
this.onEvent((new President.Models.Buyouts.Event(President.Models.Buyouts.EventType.DELETE, element)));
}

/// <summary>
/// True if any buyout that is not finished targets a building with this hash.
/// </summary>
public bool IsTargeting(President.Models.BuildingModel model)
{
return (this.Any(x => x.targetHash.hash==model.hash&&!x.isFinish));
}

/// <summary>
/// True if any buyout that is not finished owns this building.
/// </summary>
public bool IsBuyouting(President.Models.BuildingModel model)
{
return (this.Any(x => x.IsOwned(model)&&!x.isFinish));
}

/// <summary>
/// Finds the first buyout owning branch, whether finished or not, then resolves its target hash
/// against the current session's buildings. Returns null if there is no such buyout or no building
/// with that hash.
/// </summary>
public President.Models.BuildingModel TargetModel(President.Models.BuildingModel branch)
{
President.Models.CollectionManager<President.Models.BuildingModel>.Ref targetHash;
President.Models.BuildingModel result;
President.Models.BuyoutBuildingModel owner;
owner=this.Where(x => x.IsOwned(branch)).FirstOrDefault();
if (owner==null)
{
return (null);
}
targetHash=owner.targetHash;
result=President.Models.Session.current.buildings.Where(x => x.hash==targetHash.hash).FirstOrDefault();
return (result);
}

/// <summary>
/// Inverse of TargetModel: finds the first buyout aimed at target, then the first session building
/// it owns. Either lookup can yield null.
/// </summary>
public President.Models.BuildingModel BranchModel(President.Models.BuildingModel target)
{
President.Models.BuyoutBuildingModel buyout;
President.Models.BuildingModel result;
buyout=this.Where(x => x.targetHash.hash==target.hash).FirstOrDefault();
if (buyout==null)
{
return (null);
}
result=President.Models.Session.current.buildings.Where(x => buyout.IsOwned(x)).FirstOrDefault();
return (result);
}

/// <summary>
/// Looks across buyouts where the building is owner or target, and picks by startedAt through
/// MaxOrDefault.
/// </summary>
public President.Models.BuyoutBuildingModel GetLatestBuyoutModel(President.Models.BuildingModel model)
{
return (this.GetBuyoutModels(model).MaxOrDefault(x => x.startedAt));
}

private System.Collections.Generic.IEnumerable<President.Models.BuyoutBuildingModel> GetBuyoutModels(President.Models.BuildingModel model)
{
return (this.Where(x => x.IsOwned(model)||x.targetHash.hash==model.hash));
}
/// <summary>
/// Payload for OnEvent: the change type and the buyout record concerned. Both are set only by the
/// constructor.
/// </summary>
public class Event
{

public Event(President.Models.Buyouts.EventType type, President.Models.BuyoutBuildingModel buyout)
{
this.type=type;
this.model=buyout;
}

public President.Models.Buyouts.EventType type
{
get;
private set;
}

public President.Models.BuyoutBuildingModel model
{
get;
private set;
}

}
public enum EventType : int
{
CREATE,
DELETE,

}
}
/// <summary>
/// Outcome of a buy check as a fixed set of shared instances with a localized message key. The
/// constructor is private, so only these instances exist.
/// </summary>
public class CheckBuyableResult
{
private Message.Common_msg localizeKey{get;set;}

private CheckBuyableResult(bool succeeded, Message.Common_msg key)
{
this.succeeded=succeeded;
this.localizeKey=key;
}
public static readonly President.Models.CheckBuyableResult Succeeded=new President.Models.CheckBuyableResult(true, Message.Common_msg.BUILD_ERROR_FAILED_BY_COIN);
public static readonly President.Models.CheckBuyableResult FailedByCoin=new President.Models.CheckBuyableResult(false, Message.Common_msg.BUILD_ERROR_FAILED_BY_COIN);
public static readonly President.Models.CheckBuyableResult FailedByGold=new President.Models.CheckBuyableResult(false, Message.Common_msg.BUILD_ERROR_FAILED_BY_CASH);
public static readonly President.Models.CheckBuyableResult FailedByLimit=new President.Models.CheckBuyableResult(false, Message.Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT);
public bool succeeded{get;private set;}

/// <summary>
/// Maps Succeeded, InsufficientCoin and InsufficientGold to their results. Any other PayableResult
/// throws InvalidOperationException.
/// </summary>
public static President.Models.CheckBuyableResult FromPayableResult(President.Models.PayableResult payable)
{
if (payable==PayableResult.Succeeded)
{
return (President.Models.CheckBuyableResult.Succeeded);
}
if (payable==PayableResult.InsufficientCoin)
{
return (President.Models.CheckBuyableResult.FailedByCoin);
}
if (payable==PayableResult.InsufficientGold)
{
return (President.Models.CheckBuyableResult.FailedByGold);
}
throw new System.InvalidOperationException();
}

public string GetMsg()
{
return (GameString.GetString(this.localizeKey));
}

/// <summary>
/// Lets a result be used directly as a condition, for example if
/// (CheckBuyableResult.FromPayableResult(p)).
/// </summary>
public static implicit operator bool(President.Models.CheckBuyableResult result)
{
return (result.succeeded);
}

}
/// <summary>
/// Outcome of a placement check. Besides success it carries display flags: whether the failure can
/// be temporarily ignored, whether the highlight color should stay unchanged, and whether to show
/// an effect.
/// </summary>
public class CheckPlacableResult
{
private Message.Common_msg localizeKey{get;set;}

public CheckPlacableResult(bool succeeded, bool temporaryIgnorable, bool dontChangeColor, bool showEffect, Message.Common_msg key, string customMessage = null)
{
this.succeeded=succeeded;
this.temporaryIgnorable=temporaryIgnorable;
this.dontChangeColor=dontChangeColor;
this.showEffect=showEffect;
this.localizeKey=key;
this.customMessage=customMessage;
}
/// <summary>
/// Shared instances differ only in their flags and message key. Roads and roads-from-other failures
/// are the only ones with dontChangeColor set, and ignorable failures cover range, owned fields and
/// the road cases.
/// </summary>
public static readonly President.Models.CheckPlacableResult Succeeded=new President.Models.CheckPlacableResult(true, true, false, true, Message.Common_msg.BUILDING_ERROR_FAILED_BY_COLLISION, null);
public static readonly President.Models.CheckPlacableResult FailedByCollision=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_COLLISION, null);
public static readonly President.Models.CheckPlacableResult FailedByBuildableRange=new President.Models.CheckPlacableResult(false, true, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_BUILDABLE_RANGE, null);
public static readonly President.Models.CheckPlacableResult FailedByOwnedFields=new President.Models.CheckPlacableResult(false, true, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_OWNED_FIELDS, null);
public static readonly President.Models.CheckPlacableResult FailedByRoads=new President.Models.CheckPlacableResult(false, true, true, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_ROADS, null);
public static readonly President.Models.CheckPlacableResult FailedByRoadsConnectivity=new President.Models.CheckPlacableResult(false, true, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_ROADS_CONNECTIVITY, null);
public static readonly President.Models.CheckPlacableResult FailedByRoadsFromOther=new President.Models.CheckPlacableResult(false, true, true, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_ROADS_FROM_OTHER, null);
public static readonly President.Models.CheckPlacableResult FailedByRiver=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_RIVER, null);
public static readonly President.Models.CheckPlacableResult FailedByGround=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_GROUND, null);
public static readonly President.Models.CheckPlacableResult FailedByWaterway=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_WATERWAY, null);
public static readonly President.Models.CheckPlacableResult FailedByInviolableArea=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_INVIOLABLE_AREA, null);
public static readonly President.Models.CheckPlacableResult FailedByPreparing=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_PREPARING, null);
public static readonly President.Models.CheckPlacableResult FailedByHouse=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_HOUSE, null);
public static readonly President.Models.CheckPlacableResult FailedByResources=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILDING_ERROR_FAILED_BY_RESOURCES, null);
public static readonly President.Models.CheckPlacableResult FailedByBuyableLimit=new President.Models.CheckPlacableResult(false, false, false, false, Message.Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT, null);
public bool succeeded{get;private set;}

public bool temporaryIgnorable{get;private set;}

public bool dontChangeColor{get;private set;}

public bool showEffect{get;private set;}
public string customMessage{get;private set;}

/// <summary>
/// Builds a failure whose text comes from message, with dontChangeColor and showEffect both set.
/// </summary>
public static President.Models.CheckPlacableResult Custom(string message)
{
return ((new President.Models.CheckPlacableResult(false, false, true, true, Message.Common_msg.BUILDING_ERROR_FAILED_BY_COLLISION, message)));
}

/// <summary>
/// A non-empty customMessage overrides the key. The preparing key is formatted with the people
/// count of the user's next AreaGrowing, and an empty string is returned when there is none.
/// </summary>
public string GetMsg()
{
if (!string.IsNullOrEmpty(this.customMessage))
{
return (this.customMessage);
}
if (this.localizeKey==Message.Common_msg.BUILDING_ERROR_FAILED_BY_PREPARING)
{
President.Models.AreaGrowing growing;
growing=President.Models.Session.current.GetNextGrowing(President.Models.Session.current.user, true);
if (growing==null)
{
return (string.Empty);
}
return (string.Format(GameString.GetString(this.localizeKey), growing.people));
}
return (GameString.GetString(this.localizeKey));
}

/// <summary>
/// operator true and false let the result be tested in if and combined with &amp;&amp; and ||.
/// operator ! gives the negation.
/// </summary>
public static bool operator true(President.Models.CheckPlacableResult result)
{
return (result.succeeded);
}

public static bool operator false(President.Models.CheckPlacableResult result)
{
return ((!result.succeeded));
}

public static bool operator !(President.Models.CheckPlacableResult result)
{
return ((!result.succeeded));
}

}
/// <summary>
/// Process-wide registry of collection managers held through weak references, so being listed does
/// not keep a manager alive. Each registered manager gets a sequence number used in Dump output.
/// </summary>
public class CollectionManager
{
protected int m_index;

protected CollectionManager()
{
}
private static Logger logger=new Logger("model");
/// <summary>
/// Written under lockRoot by Add and Remove. Remove replaces the list instead of editing it.
/// </summary>
public static System.Collections.Generic.List<WeakReference<President.Models.CollectionManager>> s_collections=new System.Collections.Generic.List<WeakReference<President.Models.CollectionManager>>();
private static object lockRoot=new object();
protected static int s_index=0;
/// <summary>
/// Base count is 0. Dump shows whatever subclasses override it with.
/// </summary>
public virtual int count
{
get{
return (0);
}
}
~CollectionManager()
{
}

public static void Add(President.Models.CollectionManager manager)
{
lock (lockRoot)
{
// Indices come from a static counter and are never reused. Removing a manager does not reset it.
manager.m_index=s_index++;
s_collections.Add(new WeakReference<President.Models.CollectionManager>(manager));
}
}

public static void Remove(President.Models.CollectionManager manager)
{
lock (lockRoot)
{
// Rebuilds the list without the given manager and also prunes entries whose targets have been
// collected.
s_collections=s_collections.Where(x => x.IsAlive&&x.Target!=manager).ToList();
}
}

/// <summary>
/// Logs each live manager as "target#index,count" while holding the lock.
/// </summary>
public static void Dump()
{
UnityEngine.Debug.Log("dump collection managers");
lock (lockRoot)
{
System.Collections.Generic.List<WeakReference<President.Models.CollectionManager>> src;
System.Collections.Generic.IEnumerable<WeakReference<President.Models.CollectionManager>> alive;
src=s_collections;
alive=src.Where((WeakReference<President.Models.CollectionManager> x) => x.IsAlive);
{
System.Collections.Generic.IEnumerator<WeakReference<President.Models.CollectionManager>> aliveEnumerator;
aliveEnumerator=alive.GetEnumerator();
try
{
while (aliveEnumerator.MoveNext())
{
WeakReference<President.Models.CollectionManager> each;
each=aliveEnumerator.Current;
UnityEngine.Debug.Log(string.Format("{0}#{1},{2}", each.Target, each.Target.m_index, each.Target.count));
}
}
finally
{{
aliveEnumerator.Dispose();
}
}
}
}
}
}
}
