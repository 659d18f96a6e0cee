/*
 * Sell confirmation that shows the building's coin sell price and runs the caller's yes or no
 * action before hiding. Unlike the gold panel, the action fires immediately instead of after the
 * hide completes.
 */
using UnityEngine;
using System;
using President;
using President.Models;

public class ConfirmSellBuildingPanel : Panel
{
	public tk2dTextMesh Cost;
	System.Action m_yesAction;
	System.Action m_noAction;

	public void SetModel(BuildingModel model)
	{
		TextMeshUtility.SetText(Cost, model.sellPrice.coin.ToString(), string.Empty);
	}

	public void SetAction(System.Action yesAction, System.Action noAction)
	{
		m_yesAction = yesAction;
		m_noAction = noAction;
	}

	public void SetStorage(bool storaged)
	{
	}
	private void Close()
	{
		if (m_noAction != null) {
			m_noAction();
		}

		Hide();
	}

	private void Apply()
	{
		if (m_yesAction != null) {
			m_yesAction();
		}

		Hide();
	}
}
