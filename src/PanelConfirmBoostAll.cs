/*
 * Confirmation for boosting every building with gold. On each showing it builds a boost-all action
 * from the current user's first head building, puts the action's gold cost into the OK button
 * text, and shows the user's gold and the action's coin value.
 */
using System;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Grid;
using President.Views;
using Action = System.Action;

public class PanelConfirmBoostAll : PanelGeneralConfirm
{
    [SerializeField]
    protected TextMeshHelper m_boostAllCoin;

    [SerializeField]
    protected TextMeshHelper m_remainingGold;

    BoostAllCoinAction m_boostAllAction;

    public BoostAllCoinAction boostAllAction { get { return m_boostAllAction; } }

    protected override void OnPanelShowing()
    {
        base.OnPanelShowing();


        // First throws if GetHead yields no buildings.
        var building = GridFacade.Instance.currentUser.buildings.GetHead().First();
        m_boostAllAction = building.GetAllBoostAction(GridFacade.Instance.currentUser);

        buttonMessageOk = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BOOST), m_boostAllAction.gold);
		var remaining = GridFacade.Instance.currentUser.gold;
        m_remainingGold.SetText((remaining).FormatNumericSeparatorForGameUI(), string.Empty);
        var value = m_boostAllAction.coin;
        m_boostAllCoin.SetText((value).FormatNumericSeparatorForGameUI(), string.Empty);
    }
}
