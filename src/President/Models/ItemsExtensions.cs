/*
 * Item-count arithmetic over lists. Every method builds new ItemModel objects, so the receiver's
 * items are not modified, and a null receiver yields null.
 */
using System.Collections.Generic;
using System.Linq;

using President.Models.Defs;

namespace President.Models
{
public static class ItemsExtensions
{
    public static List<ItemModel> Mul(this List<ItemModel> items, int val)
    {
        if (items == null) { return null; }

        return items.Select(x => new ItemModel(x.item, x.count * val)).ToList();
    }

    public static List<ItemModel> Merge(this List<ItemModel> items, List<ItemModel> other)
    {
        if (items == null) { return null; }

        // Copying first means the += below changes only the copies. An item in other that is
        // missing from items is appended, so [A:2] merged with [A:3, B:1] gives [A:5, B:1].
        List<ItemModel> result = items.Select(x => new ItemModel(x.item, x.count)).ToList();

        foreach (var o in other)
        {
            ItemModel found = result.Find(x => x.item == o.item);
            if (found != null)
            {
                found.count += o.count;
            }
            else
            {
                result.Add(new ItemModel(o.item, o.count));
            }
        }

        return result;
    }

    public static List<ItemModel> Sub(this List<ItemModel> items, List<ItemModel> other)
    {
        if (items == null) { return null; }

        List<ItemModel> result = items.Select(x => new ItemModel(x.item, x.count)).ToList();

        // Items in other that are absent from items are ignored, and counts can go negative: [A:2]
        // minus [A:5] gives [A:-3].
        foreach (var o in other)
        {
            ItemModel found = result.Find(x => x.item == o.item);
            if (found != null)
            {
                found.count -= o.count;
            }
        }

        return result;
    }

    public static List<ItemModel> Div(this List<ItemModel> items, int value)
    {
        if (items == null) { return null; }

        // Integer division truncates, so a count of 7 divided by 2 gives 3, whereas CeilDiv rounds
        // the same case up to 4.
        return items.Select(x => new ItemModel(x.item, x.count / value)).ToList();
    }

    public static List<ItemModel> CeilDiv(this List<ItemModel> items, int value)
    {
        if (items == null) { return null; }

        return items.Select(x => new ItemModel(x.item, UnityEngine.Mathf.CeilToInt(x.count / (float)value))).ToList();
    }
}
}
