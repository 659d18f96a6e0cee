/*
 * Tracks a building's production queue. ProductItemModel holds one start time and an ordered list
 * of ProductUpgradeItemModel entries, each pairing a product definition with its result items once
 * those are set. Adding to an empty queue sets the start time, items complete back to back from
 * that start, and finished items are removed from the front. UpgradeItemModel adds a rarity and a
 * development point to an item, and HasProductItem reports whether a building has anything queued.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
public class ProductItemModel
{
    [SerializableField("time")]
    private DateTime m_startedAt;

    [SerializableField("productItems"), TemporaryOptional]
    private List<ProductUpgradeItemModel> m_products = new List<ProductUpgradeItemModel>();

    public ProductItemModel()
    {
    }

    public ProductItemModel(BuildingProductItemDef def)
    {
        AddReservingItem(def.Reference);
    }

    public DateTime GetStartedAt(BuildingModel building)
    {
        // When VersionContext reports compatibility with 102, the building's collected-at offset
        // is added to the stored time; otherwise the stored time is used as it is.
        if (VersionContext.IsCompatibleWith(102))
        {
            return m_startedAt + building.GetCollectedAtOffset();
        }
        return m_startedAt;
    }

    public void AddStartedAt(TimeSpan span)
    {
        m_startedAt += span;
    }

    public void SetStartedAt(DateTime time)
    {
        m_startedAt = time;
    }

    public BuildingProductItemDef GetItem(int index = 0)
    {
        if (m_products.Count <= index)
        {
            return null;
        }

        return m_products[index].product;
    }

    public List<UpgradeItemModel> GetResult(int index = 0)
    {
        if (m_products.Count <= index)
        {
            return null;
        }

        return m_products[index].items;
    }

    public void SetProducts(List<ProductUpgradeItemModel> results)
    {
        m_products = results;
    }

    public void AddReservingItem(Def<BuildingProductItemDef>.Ref _ref)
    {
        // Only an empty queue resets the clock. An item appended to a running queue therefore
        // completes after the items ahead of it rather than timing from now.
        if (GetItemNum() == 0)
        {
            m_startedAt = SingletonBehaviour<TimeProvider>.Instance.GetTime();
        }
        m_products.Add(new ProductUpgradeItemModel(_ref.Value));
    }

    public void RemoveFirstItem()
    {
        if (GetItemNum() > 0)
        {
            m_products.RemoveAt(0);
        }
    }

    public bool isCompletedItem(BuildingModel model, int index)
    {
        if (GetItemNum() <= index) { return false; }

        // If any queued entry still has no result items, nothing counts as completed, not even
        // entries before index.
        if (m_products.Any(p => p.items == null)) { return false; }

        var todayDate = SingletonBehaviour<TimeProvider>.Instance.GetTime();
        var collectable = GetStartedAt(model);

        // Completion times are cumulative. With a start of 10:00 and items taking 5 and 10
        // minutes, index 0 completes at 10:05 and index 1 at 10:15.
        for (var i = 0; i <= index; i++)
        {
            var item = GetItem(i);
            var result = GetResult(i);
            if (item == null || result == null) { return false; }

            collectable = collectable + item.time;
            if (todayDate < collectable) { return false; }
        }

        return true;
    }

    public int GetItemNum() {
        return m_products.Count;
    }
}

public class ProductUpgradeItemModel
{
    [SerializableField("productItemId")]
    protected Def<BuildingProductItemDef>.Ref m_productItem;

    [SerializableField("upgradeItems")]
    protected List<UpgradeItemModel> m_items;

    public ProductUpgradeItemModel()
    {
    }

    public ProductUpgradeItemModel(BuildingProductItemDef productItem)
    {
        m_productItem = productItem.Reference;
    }

    public BuildingProductItemDef product { get { return m_productItem.Value; } }
    public List<UpgradeItemModel> items { get { return m_items; } }
}

public class UpgradeItemModel : ItemModel
{
    /// <summary>
    /// Rarity defaults to 1 and may be absent from serialized data; developmentPoint carries no
    /// serialization attribute.
    /// </summary>
    [Optional, SerializableField("rarity")]
    protected XorInt m_rarity = 1;

    protected XorInt m_developmentPoint;

    public UpgradeItemModel()
    {
    }

    public int rarity
    {
        get { return m_rarity; }
        set { m_rarity = value; }
    }

    public int developmentPoint
    {
        get { return m_developmentPoint; }
        set { m_developmentPoint = value; }
    }
}

public static class ProductItemsExtension
{
    public static bool HasProductItem(this BuildingModel building)
    {
        return (building.productItem != null && building.productItem.GetItemNum() > 0);
    }
}
}
