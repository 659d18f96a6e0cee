/*
 * Vehicles are a Chara variant that starts at a corner of a road next to a building and moves
 * between road corners. Each GridPointDrive yields exactly one neighbour, so the base MoveNext
 * never has a real random choice. A corner either crosses to the adjacent road cell or turns to
 * another corner of the same cell. GetAngle handles those in-cell turns itself and defers to
 * GridPoint for moves between cells.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Grid;

public class CharaDrive : Chara
{
    // キャラの初期化
    public override void Initialize(Building b, bool fade)
    {
        var l = b.buildingModel.neighboringRoads.ToList();
        if (l.Count == 0)
        {
            // ここには居られない
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so returning here keeps MoveNext from
            // running for a vehicle with no road.
            return;
        }

        // ランダムに近くの道を取得する
        var neighboringRoads = l[Random.Range(0, l.Count)];
        // Random.Range with ints excludes the upper bound, so this picks one of the four corners,
        // 0 to 3.
        var randomRoadway = (GridPointDrive.RoadwayPoint)Random.Range(0, 4);

        CurrentPoint = new GridPointDrive(GridFacade.Instance.GetGrid((int)neighboringRoads.pos.x, (int)neighboringRoads.pos.y), randomRoadway);

        MoveNext();
        if (fade)
        {
            FadeIn();
        }
    }
}

// グリッド(マスとマスの線の交点)を扱うクラス(車道対応版)
[System.Serializable]
public class GridPointDrive : GridPoint
{
    // 道の4つの角
    [System.Serializable]
    public enum RoadwayPoint
    {
        topleft,
        topright,
        bottomleft,
        bottomright
    }
    /// <summary>
    /// Indexes RoadwayOffset, so the enum order must match the order of the offset array.
    /// </summary>
    public RoadwayPoint p;
    // 4つの角の座標のオフセット
    Vector3[] RoadwayOffset = new Vector3[]
    {
        new Vector3(  0,  2),
        new Vector3( 10, -3),
        new Vector3(-10, -3),
        new Vector3(  0, -8),
    };
    
    public GridPointDrive(Grid g, RoadwayPoint p) : base(g)
    {
        this.p = p;
    }

    // 2つのGridPointを比較
    public override bool Equals(GridPoint gp)
    {
        var gpd = gp as GridPointDrive;
        if (gpd == null)
        {
            return false;
        }

        // Unlike the base, grids compare by reference here, and both the cell and the corner must
        // match.
        return ((object)this.g == (object)gpd.g) && (this.p == gpd.p);
    }

    // 交点の位置を返す
    public override Vector3 GetPoint()
    {
        // For example, topright adds (10, -3) to the cell position and then -50 on z.
        return this.g.Position + RoadwayOffset[(int)p] + new Vector3(0, 0, -50);
    }

    // 周囲の交点を返す
    public override List<GridPoint> GetNearGridPoint()
    {
        var res = new List<GridPoint>();

        // 条件を設定する
        if (p == RoadwayPoint.topleft)
        {
            // Each corner has one exit: topleft goes up, topright right, bottomright down and
            // bottomleft left. When that cell is not a road, the vehicle turns to another corner
            // of the same cell instead.
            if (GridFacade.Instance.IsRoad(g.X, g.Y - 1))
            {
                // 上にある道の右上の角へ
                res.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X, g.Y - 1), RoadwayPoint.topright));
            }
            else
            {
                // その場で角を変える
                res.Add(new GridPointDrive(this.g, RoadwayPoint.bottomleft));
            }
        }
        else if (p == RoadwayPoint.topright)
        {
            if (GridFacade.Instance.IsRoad(g.X + 1, g.Y))
            {
                // 右にある道の右下の角へ
                res.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X + 1, g.Y), RoadwayPoint.bottomright));
            }
            else
            {
                // その場で角を変える
                res.Add(new GridPointDrive(this.g, RoadwayPoint.topleft));
            }
        }
        else if (p == RoadwayPoint.bottomright)
        {
            if (GridFacade.Instance.IsRoad(g.X, g.Y + 1))
            {
                // 下にある道の左下の角へ
                res.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X, g.Y + 1), RoadwayPoint.bottomleft));
            }
            else
            {
                // その場で角を変える
                res.Add(new GridPointDrive(this.g, RoadwayPoint.topright));
            }
        }
        else
        {
            if (GridFacade.Instance.IsRoad(g.X - 1, g.Y))
            {
                // 左にある道の左上の角へ
                res.Add(new GridPointDrive(GridFacade.Instance.GetGrid(g.X - 1, g.Y), RoadwayPoint.topleft));
            }
            else
            {
                // その場で角を変える
                res.Add(new GridPointDrive(this.g, RoadwayPoint.bottomright));
            }
        }
        
        // Always holds one element, so the PrevPoint check in MoveNext never changes a vehicle's
        // choice.
        return res;
    }

    // to - fromのベクトルの角度を返す
    public override float GetAngle(GridPoint to)
    {
        // A move to another cell uses the base four-way angle, while a move that stays on the same
        // cell is a corner turn.
        if (((object)this.g != (object)to.g) || !(to is GridPointDrive))
        {
            // same roadなら処理を分ける
            return base.GetAngle(to);
        }

        // 道から見ている向きと逆向きになる
        if (p == RoadwayPoint.topleft)
        {
            // For a corner turn the angle depends only on the starting corner, since each corner
            // has exactly one in-place successor.
            return 180;
        }
        if (p == RoadwayPoint.topright)
        {
            return 270;
        }
        if (p == RoadwayPoint.bottomright)
        {
            return 0;
        }
        return 90;
    }
}
