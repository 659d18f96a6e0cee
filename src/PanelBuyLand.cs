/*
 * Land purchase confirmation. Buy purchases the field selected in the grid input, at its X and Y,
 * for the current user and then hides, while Close logs and hides.
 */
using UnityEngine;
using President;
using President.Views;
using President.Grid;

public class PanelBuyLand : Panel {

    public GameObject BtnBack;
    public GameObject BtnOK;
    public TextMesh PriceMessage;

    protected override void OnPanelShowing()
    {
        // Each showing fills the price line with 0 coins; SetPrice can rewrite it later.
        SetPrice(0);
    }

    protected override void Update()
    {
        base.Update();
    }

    void Close()
    {
        Debug.Log("Close", null, false);
        Hide();
    }

    public void Buy()
    {
        var field = President.Grid.GridInput.Instance.selectedField;
        this.GetCurrentUser().BuyField(new Vector2(field.X, field.Y));
        Hide();
    }

    public void SetPrice(int price)
    {
        TextMeshUtility.SetText(PriceMessage, string.Format("{0}コインで購入します。\nよろしいですか？", price), string.Empty);
    }
}
