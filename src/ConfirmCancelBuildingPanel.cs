/*
 * Confirmation for a building that is still under construction or buyout. In cancel mode, OK
 * cancels the buyout if one exists and otherwise the build; outside cancel mode, OK finishes the
 * building immediately. Both the message and the action use the building that was selected when
 * the panel woke.
 */
using UnityEngine;
using President.Models;
using President.Grid;

public class ConfirmCancelBuildingPanel : Panel
{
	public TextMesh Cost;
	public TextMesh message;

	/// <summary>
	/// ウィンドウがキャンセルボタン1つだけの状態かどうか
	/// </summary>
	public bool isCancelMode { get; set; }

	Building m_targetBuilding;

	protected void Awake()
	{
		m_targetBuilding = GridInput.Instance.selectedBuilding;
		TextMeshUtility.SetText(message, Session.current.buyouts.GetLatestBuyoutModel(m_targetBuilding.buildingModel)!=null ? GameString.GetString(Message.Common_msg.BUYOUT_CANCEL_TITLE) : GameString.GetString(Message.Common_msg.BUILDING_CANCEL_TITLE), string.Empty);
	}

	protected void Close()
	{
		Hide();
	}

	protected void Apply()
	{
		// Unity's object test also fails for a building destroyed after the panel opened.
		if (m_targetBuilding) {
			//OKボタンで特定のタイミングのみ行う処理処理をまとめました
			if (isCancelMode) {
				//建造キャンセル
				if (Session.current.buyouts.GetLatestBuyoutModel(m_targetBuilding.buildingModel)!=null) {
					m_targetBuilding.CancelBuyout();
				}
				else {
					m_targetBuilding.CancelBuild();
				}
			} else {
				m_targetBuilding.CompleteNow();
			}
		}
		Hide();
	}
}
