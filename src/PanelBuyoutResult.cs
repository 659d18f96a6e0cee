/*
 * When the panel appears, shows a buyout success or failure message chosen by isBuyout; OnHide
 * hides the panel.
 */
using President.Models;
using President.Views;
using Message;
using UnityEngine;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelBuyoutResult : BasicPanel
{
	public TextMesh buyoutText;
	
	public bool isBuyout = true;
	
	public PanelBuyoutResult ()
	{
	}

	protected override void OnPanelShowing()
	{
		// isBuyout must be set before showing; it defaults to true, which gives the success text.
		if (isBuyout)
		{
			TextMeshUtility.SetText(buyoutText, "買収に成功しました！！", string.Empty);
        }
        else
        {
            TextMeshUtility.SetText(buyoutText, "買収に失敗しました…", string.Empty);
        }
	}

	public void BuyoutResult()
	{
		
	}
	
	public void OnHide()
	{
		Hide();	
	}
}
