/*
 * Panel that shows either a close button or an OK/No pair, depending on the payment result passed
 * in.
 */
using President.Models;
using President.Views;
using UnityEngine;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelInsufficient : Panel
{
	public TextMesh title;

	public GameObject okButton;

	public GameObject noButton;

	public GameObject closeButton;

	public void SetButton(PayableResult payType)
	{
		// These four results hide OK and No; any other result hides close instead.
		if (payType == PayableResult.InsufficientCoin || payType == PayableResult.InsufficientBattlePoint || payType == PayableResult.InsufficientItem || payType == PayableResult.CannotFillItemByGold)
		{
			okButton.gameObject.SetActive(false);
			noButton.gameObject.SetActive(false);
		}
		else
		{
			closeButton.gameObject.SetActive(false);
		}
	}
}
