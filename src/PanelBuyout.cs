/*
 * Starts a buyout of a building for the current grid user and then hides itself.
 */
using System;
using President.Binders;
using President.Models;
using President.Views;
using President.Grid;

[Obsolete]
[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelBuyout : BasicPanel
{
	BuildingModel selectedBuilding;

	void Awake()
	{
		// The target is read once in Awake, so later grid selections do not change which building
		// StartBuyout uses.
		selectedBuilding = GridInput.Instance.selectedBuilding.buildingModel;
	}

    protected override void OnPanelShowing()
    {
    }

	/// <summary>
	/// 買収.
	/// </summary>
	public void StartBuyout()
	{
		Core.BuyoutStartExtensions.Buyout(GridFacade.Instance.currentUser, selectedBuilding, null, false, 0, TimeSpan.Zero);
		Hide();
	}
}
