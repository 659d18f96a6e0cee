/*
 * Tracks connected road and waterway buildings and defines water dispatching. Roads covers roads
 * and bridges, and UpdateBridge flags whether each bridge links to a road through bridges.
 * WaterDispatcher maps water fields onto ResourceDispatcher. Waterways, once given ground info,
 * recomputes on each state change which waterways reach a river, spreading breadth-first from
 * waterways beside river ground.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models.Defs;

namespace President.Models {
  public class Roads : ConnectedBuildings {
    protected override bool IsTarget(BuildingModel building) {
      return building.IsRoad() || building.IsBridge();
    }

    public IEnumerable<BuildingModel> GetAllRoads() {
      return m_collection.Select(x => x.building);
    }

    public IEnumerable<BuildingNode> GetRoads(BuildingModel building) {
      return GetNeighboringNodes(building);
    }

    /// <summary>
    /// Bridges next to a road are passed to MarkNode with a bridge-only predicate and a fresh
    /// context. The second pass flags each bridge by whether it carries that context and emits a
    /// NONE event for every bridge.
    /// </summary>
    public void UpdateBridge() {
      var context = BuildingNode.GenerateContext();
      foreach (var node in m_collection) {
        var building = node.building;
        if (!building.isRoad) {
          continue;
        }

        foreach (var other in node.others) {
          if (!other.building.isBridge) {
            continue;
          }
          MarkNode(other, x => x.building.isBridge, context);
        }
      }

      foreach (var node in m_collection) {
        if (!node.building.isBridge) {
          continue;
        }
        node.building.isConnectedToRoadViaBridge = node.context == context;
        node.building.Emit(BuildingModel.EventType.NONE);
      }
    }
  }

  public class WaterDispatcher : ResourceDispatcher {
    public WaterDispatcher(bool markTransmitters) : base(markTransmitters) { }

    protected override int GetDemandingValue(BuildingModel building) {
      return building.usedWater;
    }

    protected override int GetSupplyingValue(BuildingModel building) {
      return building.water;
    }

    protected override void ApplyImpl(BuildingModel building, bool applied) {
      building.waterSupplied = applied;
    }

    public override void ApplyRate(BuildingModel supplier, float rate) {
      supplier.waterRate = rate;
    }

    /// <summary>
    /// Only completed buildings of the same user or team that use water take part. A partly filled
    /// building ends with waterSupplied false.
    /// </summary>
    protected override bool IsDemander(BuildingModel building) {
      return building.usedWater > 0 && building.completed && m_user.IsSameUserOrTeam(building.user);
    }

    protected override bool IsSupplier(BuildingModel building) {
      return building.hasWater && building.completed && m_user.IsSameUserOrTeam(building.user);
    }
  }



  public class Waterways : ConnectedBuildings {
    Buildings m_buildings;

    public Waterways() {
    }

    public void SetGroundInfo(Buildings buildings) {
      m_buildings = buildings;
    }

    protected override bool IsTarget(BuildingModel building) {
      return building.IsWaterway();
    }

    public LinkedList<BuildingNode> GetAll() {
      return m_collection;
    }

    /// <summary>
    /// Does nothing until SetGroundInfo has run.
    /// </summary>
    protected override void OnChangeState() {
      if (m_buildings == null) {
        return;
      }

      var context = BuildingNode.GenerateContext();
      // Seeds the queue with every waterway whose area borders a river cell.
      var queue = new Queue<BuildingNode>(m_collection.Where(x => BuildingGeometryExtensions.GetArea(x.building).GetNeighboringPositions().Any(p => GroundTypeExtensions.GetAt(m_buildings.groundInfo, p) == GroundType.RIVER)));

      while (queue.Count > 0) {
        Debug.Log("MARK");

        var node = queue.Dequeue();
        // A node can be queued more than once, and this context check visits it only once.
        if (node.context == context) {
          continue;
        }

        node.context = context;
        node.building.connectedToRiver = true;
        foreach (var next in node.others) {
          queue.Enqueue(next);
        }
      }

      // Waterways not reached in this pass lose the flag, since it is never cleared beforehand.
      foreach (var node in m_collection) {
        if (node.context != context) {
          node.building.connectedToRiver = false;
        }
      }
    }
  }
}
