/*
 * Panel that shows one product item and lists the grid buildings whose promotion definition
 * accepts that item. Picking a building hides the panel and then enters the building-upgrade state
 * for it. Back returns to the product depot state after hiding.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;
using President;
using President.Models;
using President.Grid;
using President.Models.Defs;
using President.Views;
using President.App;
using MainStates = President.App.MainStates;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelProductUse : Panel {
#region Inspector

    [SerializeField] ProductStorageTab ProductTab;
    [SerializeField] Scroller BuildingList;
    [SerializeField] ProductUseBuildingTab BuildingTabPrefab;
    [SerializeField] float BuildingTabSize = 150;

#endregion

#region State

    public ItemModel UseItem {
        get { return ProductTab.Data; }
        set { ProductTab.Data = value; }
    }

#endregion

#region PanelPresenter

    /// <summary>
    /// On each show, scans every building on the grid and keeps those whose promotion items include
    /// an entry with the same id as the item being used.
    /// </summary>
    protected override void OnPanelShowing() {
        var item = UseItem;
        
        var buildings = new List<BuildingModel>();
        foreach(var building in SingletonBehaviour<GridFacade>.Instance.buildings) {
            var def = BuildingPromotionDef.Get(building.buildingModel);
            // Skips buildings that have no promotion definition or whose definition lists no
            // items.
            if(def == null || def.items == null || def.items.Count == 0)
                continue;
            
            foreach(var i in def.items) {
                if(i.item.id == item.Item.id) {
                    buildings.Add(building.buildingModel);
                    // Stops at the first matching item, so a building whose definition lists the
                    // item more than once is still added only once.
                    break;
                }
            }
        }
        
        foreach(var building in buildings) {
            // Adds one tab per matching building to the scroller, each BuildingTabSize in size,
            // and wires its use callback to OnUse.
            var tab = BuildingList.AddObject<ProductUseBuildingTab>(BuildingTabPrefab.gameObject, BuildingTabSize, Vector3.zero);
            tab.Building = building;
            tab.OnUse = OnUse;
        }
    }

#endregion

#region Events

    void OnUse(BuildingModel building) {
        // The state change runs only after hiding completes, with the chosen building handed to
        // the upgrade state through SetUp.
        PanelHided += () => {
            StateMachineExtensions.State(SingletonBehaviour<Main>.Instance).Enter<MainStates.BuildingUpgradeState>(x => {
                x.SetUp(building);
            });
        };
        Hide();
    }

#endregion

#region Inspector

    void Back() {
        PanelHided += delegate {
            StateMachineExtensions.State(SingletonBehaviour<Main>.Instance).Enter<MainStates.ProductDepotState>();
        };
        Hide();
    }
    void Close() {
        Hide();
    }

#endregion
}
