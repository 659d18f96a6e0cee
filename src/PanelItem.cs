/*
 * Fills a scroller with one tab per product of the assigned building definition each time the
 * panel is shown, titled with that definition's name. Each tab's ProductAction is wired to
 * StartProduce, so pressing a tab starts production on the building object's ProduceController.
 * The panel then hides itself.
 */
using System;
using President.Grid;
using President.Models.Defs;
using President.Views;
using UnityEngine;

[IgnoreWhenNotReady]
[UnselectGrid]
public class PanelItem : Panel
{
    [SerializeField] private TextMesh m_Title;
    public GameObject m_BtnBack;
    public GameObject m_BtnOK;
    public Scroller m_ProductList;
    public GameObject ProductTab;
    public BuildingDef m_BuildingRank;
    public GameObject m_Building;
    public float ProductTabWidth = 170;
    public Vector3 ProductTabOffset = new Vector3(40, 0, 0);

    protected override void OnPanelShowing()
    {
        ProductShow();
    }

    protected override void Update()
    {
        base.Update();
    }

    void ProductShow()
    {
        m_Title.text = m_BuildingRank.name;
        foreach (var product in m_BuildingRank.defaultParam.GetProductItems())
        {
            // Each tab is added with the same width and offset.
            GameObject tab = m_ProductList.AddObject(ProductTab, ProductTabWidth, ProductTabOffset);
            ProductTab _tab = tab.GetComponent<ProductTab>();
            _tab.Init(product);
            _tab.ProductAction = StartProduce;
        }
    }

    void StartProduce(BuildingProductItemDef product)
    {
        ProduceController controller = m_Building.GetComponent<ProduceController>();
        controller.StartProduce(product, true, DateTime.MinValue, string.Empty);
        // The panel hides right after production is started.
        Close();
    }

    void Close()
    {
        Hide();
    }
}
