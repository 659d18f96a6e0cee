/*
 * On OK, buys the building currently selected in the grid input for the current user and then
 * hides; back and close only hide.
 */
using President;
using President.Models;
using President.Views;
using Message;
using President.Grid;

public class PanelBuyBuilding : Panel
{
	public PanelBuyBuilding () {}

	void OnBack()
	{
		this.Hide();
	}

	void OnClose()
	{
		this.Hide ();
	}

	void OnOk()
	{
		this.GetCurrentUser().BuyBuilding(GridInput.Instance.selectedBuilding.buildingModel);
		this.Hide();
	}
}
