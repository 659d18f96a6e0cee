/*
 * Gold confirmation with two setups. Initalize with a price shows that fixed gold cost and hides
 * the time label. Initalize with a time counts that time down each frame, reprices the OK button
 * from it and cancels at zero. Both setups show the user's gold once, at setup.
 */
using System;
using UnityEngine;
using President.Models;
using President.Grid;
using President.Views;
using Action = System.Action;

public class PanelConfirmUsedGold : PanelGeneralConfirm
{
    bool countUp = false;

    [SerializeField]
    TextMesh m_remainingTimeText;

    [SerializeField]
    TextMesh m_userGoldText;

    TimeSpan m_remainingTime = TimeSpan.Zero;

    protected override void Update()
    {
        base.Update();

        // カウントアップが必要ならば
        if (countUp)
        {
            // Subtracts the frame's delta time. Starting from 2 seconds at 0.02 per frame, the
            // panel cancels after about 100 frames; the label and button are first filled on the
            // first frame.
            m_remainingTime -= TimeSpan.FromSeconds(Time.deltaTime);
            if (m_remainingTime > TimeSpan.Zero)
            {
                SetRemainingTime();
                SetButtonMessage();
            }
            else
            {
                Cancel();
            }
        }
    }

    public void Initalize(PriceModel price)
    {
        countUp = false;
        buttonMessageOk = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BOOST), price.gold);
        m_remainingTimeText.gameObject.SetActive(false);
        SetRemainingGold();
    }

    public void Initalize(ref TimeSpan time)
    {
        countUp = true;
        // The ref argument is only read; the value is copied, so the caller's variable is not
        // changed here.
        m_remainingTime = time;
        SetRemainingGold();
    }

    void SetRemainingGold()
    {
        var fml = GameString.GetString(Message.Common_msg.CONFIRM_BUILD_BOOST_GOLD_REAMINING);
        TextMeshUtility.SetText(m_userGoldText, string.Format(fml, GridFacade.Instance.currentUser.gold), string.Empty);
    }

    void SetRemainingTime()
    {
        TextMeshUtility.SetText(m_remainingTimeText, new DateTime().Add(m_remainingTime).ToString("HH:mm:ss"), string.Empty);
    }

    void SetButtonMessage()
    {
        buttonMessageOk = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BOOST), PriceModel.TimeBoostGold(m_remainingTime).gold);
    }

}
