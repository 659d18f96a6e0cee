/*
 * Places a walking character next to a building and moves it over road cells, where each cell
 * holds a 3x3 grid of walk points. Initialize picks a random neighbouring road and starts there.
 * With fade it calls Move with the building's centre point and the road point, then fades in;
 * otherwise it hands off to MoveNext. GridPointWalk gives the position, the reachable next points
 * and the facing angle, and reads the road layout through GridFacade.Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;

public class CharaWalk : Chara {
    public override void Initialize(President.Grid.Building c, bool fade) {
	if (fade) {
	    var buildingList = c.buildingModel.neighboringRoads.ToList();
	    if (buildingList.Count == 0) {
		// With no adjacent road the character is removed, and the return is needed because Destroy
		// takes effect only later in the frame.
		Destroy(gameObject);
		return;
	    }
	    var distPoint = buildingList[Random.Range(0, buildingList.Count)];
	    
	    CurrentPoint = new GridPointWalk(GridFacade.Instance.GetGrid(distPoint.x, distPoint.y),
					     (distPoint.x == c.X) ? GridPointWalk.WalkpathPoint.left : GridPointWalk.WalkpathPoint.top );
	    GridPoint nextPoint = new GridPointWalk(GridFacade.Instance.GetGrid((int)c.buildingModel.pos.x, (int)c.buildingModel.pos.y), GridPointWalk.WalkpathPoint.center);
	    Move(nextPoint, CurrentPoint);
	    FadeIn();
	} else {
	    var buildingList = c.buildingModel.neighboringRoads.ToList();
	    if (buildingList.Count == 0) {
		Destroy(gameObject);
		return;
	    }

	    var distPoint = buildingList[Random.Range(0, buildingList.Count)];
	    var wp = GridPointWalk.WalkpathPoint.top;  /// ここからの相対
	    // The first match wins: a road at larger X gives bottom, smaller Y gives right, larger Y
	    // gives left, and any other road, such as one at smaller X, keeps top.
	    if (c.X - distPoint.X < 0) {
		wp = GridPointWalk.WalkpathPoint.bottom;
	    } else if (c.Y - distPoint.Y > 0) {
		wp = GridPointWalk.WalkpathPoint.right;
	    } else if (c.Y - distPoint.Y < 0) {
		wp = GridPointWalk.WalkpathPoint.left;
	    }
	
	    CurrentPoint = new GridPointWalk(GridFacade.Instance.GetGrid(distPoint.X, distPoint.Y), wp);
	    MoveNext();
	}
    }
}

[System.Serializable]
public class GridPointWalk: GridPoint {
    // walk path grid pointer(9)
    public enum WalkpathPoint{
	/// <summary>
	/// The index is row*3+column, so a step of 3 moves one row and a step of 1 moves one column;
	/// GetNearGridPoint depends on this numbering.
	/// </summary>
	topleft=0,
	top=1,
	topright=2,
	left=3,
	center=4,
	right=5,
	bottomleft=6,
	bottom=7,
	bottomright=8
}

    // position offset
    Vector3[] WalkpathOffset={
								 new Vector3(        0, 20),
								 new Vector3(   20*1, 20/2),
	new Vector3(40*1,  0),
	new Vector3(  -20, 20/2),
	new Vector3(   0*0, 0*0),
	new Vector3(   20, -20/2),
	new Vector3(-40*1,  0),
	new Vector3(  -20, -20/2),
	new Vector3(        0, -20)
    };
    
    public WalkpathPoint p;
    
    public GridPointWalk(Grid g, WalkpathPoint p) : base(g) {
	this.p = p;
    }

    public override bool Equals(GridPoint gp) {
	var o = gp as GridPointWalk;
	if (o == null)
	    return false;
	return this.g == o.g && this.p == o.p;
    }
    public override Vector3 GetPoint() {
	// The enum index picks the offset, for example right (5) adds (20, -10) because 20/2 is
	// integer division.
	return g.Position + WalkpathOffset[(int)p] + new Vector3(0, 0, -20);
    }

    public override List<GridPoint> GetNearGridPoint() {
	var points = new List<GridPoint>();
	
	//check top of p
	WalkpathPoint _p = p - 3;
	// Going up from row 0 wraps into the bottom row of cell X+1, for example top (1) gives -2 and
	// then bottom (7) there, but only if that cell is a road.
	if ((int) _p < 0) {
	    _AddNext(points, _p + 9, g.X + 1, g.Y);
	} else {
	    _Add(points, _p, true);
	}
	
	//check bottom of p
	_p = p + 3;
	if ((int) _p >= 9) {
	    _AddNext(points, _p - 9, g.X - 1, g.Y);
	} else {
	    _Add(points, _p, true);
	}
	
	//check top of current grid
	_p = p - 1;
	// Adding 3 keeps the modulo from going negative, since C# % keeps the sign. A result in column
	// 2 means p was in column 0, so for example left (3) wraps to right (5) in cell Y-1.
	if (((int)_p + 3) % 3 == 2) {
	    _AddNext(points, _p + 3, g.X, g.Y - 1);
	} else {
	    _Add(points, _p, false);
	}
	//check bottom of current grid
	_p = p + 1;
	if ((int)_p % 3 == 0) {
	    _AddNext(points, _p - 3, g.X, g.Y + 1);
	} else {
	    _Add(points, _p, false);
	}

	return points;
    }

    // add list if the next grid is road
    private void _AddNext(List<GridPoint> list, WalkpathPoint p, int x, int y)
    {
	if (GridFacade.Instance.IsRoad(x, y)) {
	    list.Add(new GridPointWalk(GridFacade.Instance.GetGrid(x, y), p));
	}
    }

    // add list if can move inside the current grid
    private void _Add(List<GridPoint> list, WalkpathPoint p, bool checkLeftRight)
    {
	if (p == WalkpathPoint.center)
	    return;

	var isCollide = false;
	// A side point is dropped when the cell beyond that side is a road: left checks Y-1, right
	// Y+1, top X+1 and bottom X-1. Because centre returns early, walkers stay on the outer eight
	// points.
	if (checkLeftRight) {
	    isCollide = (p == WalkpathPoint.left && GridFacade.Instance.IsRoad(g.X, g.Y - 1))
		|| (p == WalkpathPoint.right && GridFacade.Instance.IsRoad(g.X, g.Y + 1));
	} else {
	    isCollide = (p == WalkpathPoint.top && GridFacade.Instance.IsRoad(g.X + 1, g.Y))
		|| (p == WalkpathPoint.bottom && GridFacade.Instance.IsRoad(g.X - 1, g.Y));
	}

	if (!isCollide) list.Add(new GridPointWalk(g, p));
    }

    public override float GetAngle(GridPoint to) {
	if (g != to.g || !(to is GridPointWalk))
	    return base.GetAngle (to);
	
	var towp = to as GridPointWalk;
	// Within one cell a difference of -3 gives 0, +1 gives 90 and +3 gives 180; any other
	// difference, such as -1, gives 270.
	var d = (int)towp.p - (int)p;
	if (d == -3)
	    return 0;
	if (d == 1)
	    return 90;
	if (d == 3)
	    return 180;
	return 270;
    } 
}
