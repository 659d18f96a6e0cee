/*
 * Gold boost confirmation that counts down a remaining time and cancels itself when the time runs
 * out. A caller picks a target with SetBuildingData, SetSkillBuildingData or SetDateTime, which
 * also chooses the question text. Every frame, Update recomputes the remaining time for that
 * target, reprices the OK button from it through PriceModel.TimeBoostGold and refreshes the user's
 * gold. A building target takes precedence over a skill building, which takes precedence over the
 * target time.
 */
using System;
using UnityEngine;
using President;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Views;
using Action = System.Action;

public class PanelConfirmBoostBuilding : PanelGeneralConfirm
{
    /// <summary>
    /// The targets are independent and nothing here clears one when another is set, so a building
    /// set earlier wins over a later skill or time target.
    /// </summary>
    Building m_targetBuilding;
    Building m_targetSkillBuilding;
    DateTime m_targetTime;

    [SerializeField]
    protected TextMeshHelper m_remainingTime;

    [SerializeField]
    protected TextMeshHelper m_remainingGold;

    /// <summary>
    /// Last value written by the remainingTime setter; Update tests it and SetButtonMessage prices
    /// it. It starts at zero, so a target that never sets a time cancels the panel on its first
    /// frame.
    /// </summary>
    TimeSpan m_remain;

    [SerializeField]
    protected GameObject m_ticketButton;

    /// <summary>
    /// チケット使用時のコールバック.
    /// </summary>
    public event System.Action OnUseTicket = () => { };

    bool m_isSingleAndMyCity;
    public bool IsSingleAndMyCity
    {
        get { return m_isSingleAndMyCity; }
        set { m_isSingleAndMyCity = value; }
    }

    /*
     * プロパティ
     */
    public TimeSpan remainingTime
    {
        set
        {
            var fml = GameString.GetString(Message.Common_msg.CONFIRM_BUILD_BOOST_TIME_REMAINING);
            var str = LanguageHelper.FormatTimeSpan(value, 3);
            m_remainingTime.SetText(string.Format(fml, str), string.Empty);

            m_remain = value;
        }
    }

    protected override void Update()
    {
        base.Update();

        SetRemainingTime();

        // まだ残り時間があるかどうか　
        if (m_remain > TimeSpan.Zero)
        {
            SetButtonMessage();
            var gold = GridFacade.Instance.currentUser.gold;
            m_remainingGold.SetText(gold.FormatNumericSeparatorForGameUI(), string.Empty);
        }
        else
        {
            Cancel();
        }
    }

    public void SetDateTime(DateTime date, string msg = null)
    {
        m_targetTime = date;
        // A null or empty msg falls back to the cool-time question text.
        message = !string.IsNullOrEmpty(msg) ? msg : GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_COOL_TIME);
    }

    public void SetBuildingData(Building building)
    {
        m_targetBuilding = building;

        // The first four checks run in the same order as in SetRemainingTime, so the question
        // matches the time that gets counted.
        if (building.buildingModel.completed == false)
        {
            // 未完成の場合
            message = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_COMPLETE);

        }
        else if (building.buildingModel.toBePromotedOrRemoved == true)
        {
            // 昇格中
            message = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_PROMOTE);
        }
        else if (building.buildingModel.HasProductItem() == true)
        {
            // 施設生産
            message = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_PRODUCT_ITEM);
        }
        else if (building.buildingModel.HasGenerateItem() == true)
        {
            // マンション等、施設生産した使用するたいぷ
            message = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_GENERATE_ITEM);
        }
        else
        {
            // コイン生産
            message = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_COIN);
        }
    }

    public void SetSkillBuildingData(Building building)
    {
        m_targetSkillBuilding = building;
        message = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_ACTIVE_SKILL);
    }

    void SetRemainingTime()
    {
        // 施設情報を入れた場合
        if (m_targetBuilding != null)
        {
            var model = m_targetBuilding.buildingModel;

            // 建造中
            if (!model.completed)
            {
                remainingTime = model.buildingTimeRemainings;
            }
            // 昇格中
            else if (model.toBePromotedOrRemoved)
            {
                remainingTime = model.promotion.GetRemainingTime(model);
            }
            // 生産中
            else if (model.HasProductItem())
            {
                var productModel = model.productItem;
                var start = productModel.GetStartedAt(model);
                
                // Elapsed production time since the start is passed through Mul with
                // speedForProduce and cut to whole seconds by the int cast; item 0's duration is
                // the end point. If that gives 150 and item 0 takes 600 seconds, 450 seconds
                // remain.
                int multiply = (int)(President.TimeProvider.time - start).Mul(model.speedForProduce).TotalSeconds;       // 消費済み時間

                // 進捗すべて完了させるまでの時間
                double end = productModel.GetItem(0).time.TotalSeconds;

                // 残りをTimeSpanに変換
                remainingTime = TimeSpan.FromSeconds(end - multiply);
            }
            else if (model.HasGenerateItem())
            {
                // Remaining time is the generate item's duration minus the time the model reports
                // as already elapsed.
                var x = model.timeElapsedForProduce;
                remainingTime = (TimeSpan)BuildingGenerateItemExtension.GetGenerateItem(model).time - x;
            }
            else if (model.CanProduceCoin())
            {
                // Coin production counts from the last collection: increaseTime minus the time
                // since collectedAt.
                var timeSpan = President.TimeProvider.time - model.collectedAt;
                UnityEngine.Debug.Log(model.increaseTime);
                remainingTime = model.increaseTime - timeSpan;
                
                
            }
        }
        // 施設スキルの場合
        else if (m_targetSkillBuilding != null)
        {
            var model = m_targetSkillBuilding.buildingModel;
            remainingTime = model.activeSkillRemainings;
        }
        // 時間をセットした場合
        else
        {
            // Once the target time has passed this is negative, and Update cancels.
            remainingTime = m_targetTime - President.TimeProvider.time;
        }
    }

    void SetButtonMessage()
    {
        buttonMessageOk = string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BOOST), PriceModel.TimeBoostGold(m_remain).gold);
    }

    /// <summary>
    /// チケット使用.
    /// </summary>
    protected void UseTicket()
    {
        // OnUseTicket starts as an empty delegate, so it is non-null even with no subscribers when
        // handed to the inherited callback.
        callback(OnUseTicket);
    }

    public void SetActibeTicketButton(bool active)
    {
        // テクスチャサイズ変更
        m_ticketButton.SetActive(active);
        tk2dSlicedSprite spr = Foreground as tk2dSlicedSprite;
        // The foreground is 356 by 293 with the ticket button shown and 356 by 210 without it;
        // Foreground must be a tk2dSlicedSprite.
        spr.dimensions = !active ? new Vector2(356, 210) : new Vector2(356, 293);
    }
}
