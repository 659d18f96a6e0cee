/*
 * Distributes a resource from supplier buildings to demander buildings over the road network by a
 * breadth-first search. Dispatch clears the per-run maps and runs MarkRoads, which creates one
 * SupplierEntry per supplier and spreads BfsEntry steps along road nodes, and each step costs one
 * unit of energy. Demanders next to a reached node draw from that supplier's pool. When two
 * searches meet with energy left, their suppliers exchange leftover energy, resume parked steps
 * and merge pools. Apply must follow Dispatch, and subclasses decide which buildings supply or
 * demand and how much.
 */
using UnityEngine;
using Core;
using System.Collections.Generic;
using System;
using System.Linq;

namespace President.Models {
  /// <summary>
  /// Holds the search state for one supplier: its pool, extra energy gained from combining, steps
  /// parked when energy ran out, suppliers already met, and demanders waiting on a partial supply.
  /// </summary>
  public class SupplierEntry {
    private static Logger logger = new Logger("resource dispatcher");

    /// <summary>
    /// A zero originalValue makes this float division give NaN or infinity rather than throw.
    /// </summary>
    public float remainingRate { get {
        return (float)supplyingValue.value / supplyingValue.originalValue;
      } }

    public ResourceDispatcher dispatcher;
    public BuildingModel source;

    public int supplyingDistance;
    public SupplyingValue supplyingValue;
    public int extraEnergy;
    public int context;
    public HashSet<BfsEntry> ready = new HashSet<BfsEntry>();
    private HashSet<SupplierEntry> m_combined = new HashSet<SupplierEntry>();
    private HashSet<BfsEntry> m_suspended = new HashSet<BfsEntry>();
    private List<BuildingModel> m_partialDemanders = new List<BuildingModel>();

    public SupplierEntry(ResourceDispatcher dispatcher, BuildingModel source, int supplyingValue, int context) {
      this.dispatcher = dispatcher;
      this.source = source;
      this.supplyingDistance = source.supplyingDistance;
      this.supplyingValue = new SupplyingValue(supplyingValue, this);
      this.context = context;

      source.supplierEntry = this;
    }

    public void ApplyRate() {
      // Reads through source.supplierEntry rather than this, so after a Merge the absorbed source
      // receives the combined pool's rate.
      dispatcher.ApplyRate(source, source.supplierEntry.remainingRate);
    }

    public void Suspend(BfsEntry entry) {
      m_suspended.Add(entry);
    }

    /// <summary>
    /// Only the first meeting with a given supplier counts. It adds the other's leftover energy
    /// and, when that is positive, swaps the parked steps into ready for MarkRoads to requeue. A
    /// repeat meeting clears ready, so nothing is requeued twice.
    /// </summary>
    public bool Extend(int extra, SupplierEntry other) {
      if (m_combined.Add(other)) {
        if (extra > 0) {
          extraEnergy += extra;
          var previous = ready;
          ready = m_suspended;
          m_suspended = previous.Reset();
        }
        return true;
      } else {
        ready.Clear();
        return false;
      }
    }

    public void OnChangeSupplyingValue(SupplyingValue newValue) {
      supplyingValue = newValue;
      supplyingValue.Add(this);
    }

    /// <summary>
    /// Moves both value and originalValue into this pool, points the other pool and its source
    /// here, then lets every user of the pool retry demanders it could only partly fill.
    /// </summary>
    public void Merge(SupplierEntry other) {
      supplyingValue.value += other.supplyingValue.value;
      other.supplyingValue.value = 0;
      supplyingValue.originalValue += other.supplyingValue.originalValue;
      other.supplyingValue.originalValue = 0;
      other.supplyingValue.ChangeValue(supplyingValue);
      other.source.supplierEntry = this;

      foreach (var user in supplyingValue.users) {
        user.InvokeDelayedSupply();
      }
    }

    public void InvokeDelayedSupply() {
      if (m_partialDemanders.Count == 0) {
        return;
      }

      // Copied and cleared first because Supply may schedule the same demander again while this
      // loop runs.
      var buf = new List<BuildingModel>(m_partialDemanders);
      m_partialDemanders.Clear();

      foreach (var demander in buf) {
        Supply(null, demander);
      }
    }

    private void ScheduleDelayedSupply(BuildingModel demander) {
      m_partialDemanders.Add(demander);
    }

    /// <summary>
    /// Fills the demander's remaining need from the pool. With a need of 30 and 20 left, it takes
    /// 20, empties the pool, schedules the demander for a retry and returns false. It returns true
    /// only when the need is fully met.
    /// </summary>
    public bool Supply(BfsEntry entry, BuildingModel demander) {
      var total = dispatcher.CalculateDemandingValue(demander);
      var need = total - demander.partialDemandingValue;
      if (need == 0) {
        return false;
      }
      if (supplyingValue.value >= need) {
        dispatcher.Demand(need);
        supplyingValue.value -= need;
        demander.partialDemandingValue += need;
      } else {
        dispatcher.Demand(supplyingValue.value);
        demander.partialDemandingValue += supplyingValue.value;
        supplyingValue.value = 0;
        ScheduleDelayedSupply(demander);
        return false;
      }

      return true;
    }
  }

  /// <summary>
  /// One search step: a road node reached from a supplier at a given distance, linked to the step
  /// before it.
  /// </summary>
  public class BfsEntry {
    public SupplierEntry supplier;
    public BuildingNode node;
    public int distance;
    public BfsEntry previous;

    public BfsEntry(SupplierEntry supplier, BuildingNode node, int distance = 0, BfsEntry previous = null) {
      this.supplier = supplier;
      this.node = node;
      this.distance = distance;
      this.previous = previous;
    }

    public BfsEntry GenerateNext(BuildingNode next) {
      return new BfsEntry(supplier, next, distance + 1, this);
    }

    /// <summary>
    /// With supplyingDistance 5, distance 3 and no extra energy, the result is 2.
    /// </summary>
    public int GetEnergy() {
      return supplier.extraEnergy + supplier.supplyingDistance - distance;
    }

    public BuildingModel GetPreviousBuilding() {
      return previous != null ? previous.node.building : supplier.source;
    }

    public void Suspend() {
      supplier.Suspend(this);
    }

    /// <summary>
    /// Uses | so that both Extend calls always run. On any first meeting, the other supplier's pool
    /// is merged into this supplier.
    /// </summary>
    public bool Combine(BfsEntry other) {
      var e1 = GetEnergy();
      var e2 = other.GetEnergy();

      var success = false;
      success |= supplier.Extend(e2, other.supplier);
      success |= other.supplier.Extend(e1, supplier);

      if (success) {
        supplier.Merge(other.supplier);
      }

      return success;
    }
	}

  public abstract class ResourceDispatcher {
    protected static Logger logger = new Logger("resource dispatcher");

    public int total { get; private set; }
    public int used { get; private set; }
    public int current { get; private set; }
    public float rate { get { return (total != 0) ? (float)current / total : 0.0f; } }
    public bool insufficient { get; private set; }
    public int context { get { return m_context; } }

    protected Roads m_roads;
    private List<BuildingModel> m_suppliers;
    private List<BuildingModel> m_demanders;
    protected Users.Ref m_user;
    private int m_context;
    private Buildings m_buildings;
    private PositionMap<TransmittingRepresentation> m_roadsMap = new PositionMap<TransmittingRepresentation>();
    /// <summary>
    /// Records the first step that claimed each road position in the current run. It is looked up
    /// when another search reaches the same node.
    /// </summary>
    private PositionMap<BfsEntry> m_transmissionMap = new PositionMap<BfsEntry>();
    private HashSet<SupplierEntry> m_supplyingEntries = new HashSet<SupplierEntry>();

    #region Builders
    protected ResourceDispatcher() {}
    public ResourceDispatcher(bool markTransmitters) {
    }
    #endregion

    protected abstract int GetDemandingValue(BuildingModel building);

    protected abstract int GetSupplyingValue(BuildingModel building);

    protected abstract void ApplyImpl(BuildingModel building, bool applied);

    public abstract void ApplyRate(BuildingModel supplier, float rate);

    protected abstract bool IsDemander(BuildingModel building);

    protected abstract bool IsSupplier(BuildingModel building);

    /// <summary>
    /// Must run before Apply. Returns this so the two calls can be chained.
    /// </summary>
    public ResourceDispatcher Dispatch(Users.Ref user, Buildings buildings, IUserResolvable demanders, IUserResolvable suppliers) {
      m_user = user;
      m_buildings = buildings;
      m_roads = buildings.roads;
      m_demanders = demanders[user];
      m_suppliers = suppliers[user];

      m_roadsMap.Clear();
      m_transmissionMap.Clear();
      m_supplyingEntries.Clear();
      MarkRoads();

      return this;
    }

    private void MarkRoads() {
      var suppliers = m_suppliers;
      var queue = new Queue<BfsEntry>();

      total = 0;
      used = 0;
      current = 0;
      // A fresh context marks the nodes visited in this run, so node flags need no clearing
      // between runs.
      var context = m_context = BuildingNode.GenerateContext();

      foreach (var supplier in suppliers) {
        if (!IsSupplier(supplier)) {
          continue;
        }

        var supplyingValue = GetSupplyingValue(supplier);
        total += supplyingValue;

        var entry = new SupplierEntry(this, supplier, supplyingValue, context);
        m_supplyingEntries.Add(entry);
        
        // Seeds the queue at distance 0 with each road node next to the supplier.
        foreach (var pos in supplier.GetNeighboringPositions()) {
          var node = m_roads.Get(pos);
          if (node == null) {
            continue;
          }
          queue.Enqueue(new BfsEntry(entry, node));
        }
      }

      while (queue.Count > 0) {
        var entry = queue.Dequeue();
        var energy = entry.GetEnergy();
        var node = entry.node;
        var building = node.building;
        
        // When two different pools meet on a visited node with energy left, they combine, and the
        // ready steps of both suppliers are queued again.
        if (node.context == context) {
          if (energy == 0) {
            continue;
          }
          var other = m_transmissionMap.Get(node.pos);
          if (other.supplier == entry.supplier || other.supplier.supplyingValue == entry.supplier.supplyingValue) {
            continue;
          }
          if (other.Combine(entry)) {
            foreach (var e in other.supplier.ready) {
              queue.Enqueue(e);
            }
            foreach (var e in entry.supplier.ready) {
              queue.Enqueue(e);
            }
          }
          continue;
        } else if (energy > 0) {
          m_transmissionMap.Mark(entry, node.pos);
          foreach (var pos in building.GetNeighboringPositions()) {
            var neighbor = m_buildings.GetAt(pos);
            if (neighbor == null || !IsDemander(neighbor))
              continue;
            var demandingValue = GetDemandingValue(neighbor);
            if (demandingValue <= neighbor.partialDemandingValue) {
              continue;
            }

            // 隣に建物があって、需要あり
            var supplier = entry.supplier;
            supplier.Supply(entry, neighbor);
          }

          var others = node.others;
          node.context = context;
          foreach (var next in others) {
            queue.Enqueue(entry.GenerateNext(next));
          }
        } else {
          // A step with no energy left is parked until a later combine adds extra energy.
          entry.Suspend();
        }
      }

      // used grows through Demand each time Supply hands out value.
      current = total - used;
    }

    public void Demand(int value) {
      used += value;
    }

    /// <summary>
    /// Uses the first of the four directions in which the cell beside to lies inside from's area.
    /// It marks that direction on to and the reverse on from, and Mark skips buildings that are
    /// neither roads nor bridges.
    /// </summary>
    public void MarkTransmission(BuildingModel from, BuildingModel to, TransmittingResult value) {
      var area = BuildingGeometryExtensions.GetArea(from);
      for (var i = 0; i < 4; i++) {
        var direction = (Direction) i;
        if (area.Contains(to.pos + direction.GetVector())) {
          Mark(m_roadsMap, to, direction, value);
          Mark(m_roadsMap, from, direction.Reverse(), value);
          break;
        }
      }
    }

    private static void Mark(PositionMap<TransmittingRepresentation> map, 
      BuildingModel model, Direction direction, TransmittingResult value) {
      if (!model.IsRoad() && !model.IsBridge()) {
        return;
      }
      var it = map.Get(model.pos);
      it.Set(direction, value);
      map.Mark(it, model.pos);
    }

    /// <summary>
    /// Short demanders get ApplyImpl(false) and set insufficient. Partial demand is reset to 0 so
    /// the next Dispatch starts from nothing, and then every supplier receives its rate.
    /// </summary>
    public ResourceDispatcher Apply() {
      var insufficient = false;
      foreach (var demander in m_demanders) {
        if (!IsDemander(demander)) {
          continue;
        }
        if (demander.partialDemandingValue < GetDemandingValue(demander)) {
          insufficient = true;
          ApplyImpl(demander, false);
        } else {
          ApplyImpl(demander, true);
        }
        demander.partialDemandingValue = 0;
      }

      this.insufficient = insufficient;

      foreach (var entry in m_supplyingEntries) {
        entry.ApplyRate();
      }

      return this;
    }

    #region Helper
    public struct Result {
      public int current;
      public int total;
      public int used;
      public bool insufficient;
      public float rate;
    }

    public Result GetResult() {
      return new Result { current = current, total = total, used = used, insufficient = insufficient, rate = rate };
    }

    /// <summary>
    /// Public wrapper so that SupplierEntry can read the protected demand value.
    /// </summary>
    public int CalculateDemandingValue(BuildingModel building) {
      return GetDemandingValue(building);
    }
    #endregion
  }

  /// <summary>
  /// Never treats a building as a supplier or demander, so Dispatch then Apply leaves total and
  /// rate at 0 and insufficient false.
  /// </summary>
  public class NullDispatcher : ResourceDispatcher {
    public NullDispatcher() : base() { }

    protected override int GetDemandingValue(BuildingModel building) {
      return 0;
    }

    protected override int GetSupplyingValue(BuildingModel building) {
      return 0;
    }

    public override void ApplyRate(BuildingModel supplier, float rate) {
    }

    protected override void ApplyImpl(BuildingModel building, bool applied) {
    }

    protected override bool IsDemander(BuildingModel building) {
      return false;
    }

    protected override bool IsSupplier(BuildingModel building) {
      return false;
    }
  }
}
