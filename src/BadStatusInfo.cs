/*
 * Keeps a UI panel over a followed world object every frame. It converts a point 125 units above
 * the object to screen space with the grid camera, then back to world space with the UI camera.
 * SetTextPosition raises the message when buttons are shown.
 */
using UnityEngine;
using President.Views;
using President.Grid;

public class BadStatusInfo : MonoBehaviour 
{
	[SerializeField]
	public TextMesh Message;
	[SerializeField]
	public GameObject MoveButton;
	[SerializeField]
	public GameObject ShopButton;
	public GameObject repairButton;
	public Transform m_followObject = null;

	/// <summary>
	/// Index 0 is used when a button is shown and places the text 25 units higher. Index 1 is used
	/// without buttons.
	/// </summary>
	private readonly Vector3[] buttonPosition = new Vector3[]
	{
		new Vector3(0, 25, -1),
		new Vector3(0, 0, -1),
	};

	private void Update()
	{
		UpdatePosition();
	}

	/**
	 * 座標更新
	 */
	public void UpdatePosition()
	{
		if (m_followObject)
		{
			// worldToScreenだとから直接ScreenToWorldをしても
			// 座標がちょっとズレてるのでCB用に作られた物を使用
			Vector3 gridPos = m_followObject.position + new Vector3(0, 125, 0);
			Vector3 pos = (Vector3)GridCamera.Instance.WorldToScreen(gridPos);
			Vector3 worldPos = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(pos);
			// The z value is zeroed so the panel stays on the UI plane.
			worldPos.z = 0f;
			transform.position = worldPos;
		}
	}

	public void SetTextPosition(bool withButton)
	{
		Message.transform.localPosition = buttonPosition[withButton ? 0 : 1];
	}
}
