/*
 * Represents a cost in coin, gold, battle point, develop point and asset items. No arithmetic
 * method changes the instance: each builds a new PriceModel through the four-argument constructor,
 * which copies every item into a fresh list. None of these methods passes developPoint along, so
 * their results leave it at its default.
 */
using System;
using System.Collections.Generic;
using President.Models;

namespace President.Models
{
public class PriceModel
{
    /// <summary>
    /// A shared instance with every amount zero and an empty item list; TimeBoostGold returns this
    /// same object for negative spans.
    /// </summary>
    public static readonly PriceModel Empty = new PriceModel(0, 0, 0);

    [SerializableField("coin")]
	public XorInt coin;
	[SerializableField("gold")]
	public XorInt gold;
    [SerializableField("point", "バトルポイント")]
    public XorInt point;
    [SerializableField("developPoint", "開発ポイント")]
    public XorInt developPoint;

    [SerializableField("items", "資産アイテム"), Optional]
	public List<ItemModel> items = new List<ItemModel>();
    
    /// <summary>
    /// コインのみの金額であるか
    /// </summary>
    public bool isCoinPrice { get { return coin > 0 && gold == 0 && point == 0 && (items == null || items.Count == 0); } }

    public PriceModel()
    {
    }

    public PriceModel(int coin, int gold, int point)
    {
        this.coin = coin;
        this.gold = gold;
        this.point = point;
    }

    public PriceModel(int coin, int gold, int point, List<ItemModel> items)
    {
        this.coin = coin;
        this.gold = gold;
        this.point = point;
        // A null list becomes an empty one, and each item is rebuilt with new ItemModel, so the
        // new price shares no ItemModel objects with its source.
        if (items != null)
        {
            var list = new List<ItemModel>();
            foreach (var i in items)
            {
                list.Add(new ItemModel(i.item, i.count));
            }
            this.items = list;
        }
        else 
        {
            this.items = new List<ItemModel>();
        }
    }

    /// <summary>
    /// developPoint is not passed, so the copy does not carry it over.
    /// </summary>
    public PriceModel(PriceModel price):this(price.coin, price.gold, price.point, price.items) {}

    /// <summary>
    /// コインの値段を割り引く（切り捨て）
    /// </summary>
    /// <param name="rate"></param>
    /// <returns></returns>
    public PriceModel DiscountCoin(float rate)
    {
        // The cast truncates toward zero: 105 coins at rate 0.9 is 94.5, which becomes 94.
        return new PriceModel((int)(coin * rate), gold, point, items);
    }
    
	public PriceModel Add(PriceModel addModel)
	{
        return new PriceModel(coin + addModel.coin, gold + addModel.gold, point + addModel.point,
            items.Merge(addModel.items));
	}
	
	public PriceModel Sub(PriceModel mulModel)
	{
        return new PriceModel(coin - mulModel.coin, gold - mulModel.gold, point - mulModel.point,
            items.Sub(mulModel.items));
	}
	
	public PriceModel Mul(int value)
	{
        return new PriceModel(coin * value, gold * value, point * value,
            items.Mul(value));
	}
	
	public PriceModel Div(int value)
	{
        // Integer division truncates, so 7 coins divided by 2 gives 3; a value of 0 throws
        // DivideByZeroException.
        return new PriceModel(coin / value, gold / value, point / value,
            items.Div(value));
	}

    /// <summary>
    /// 指定したコインを足す
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public PriceModel AddCoin(int value)
    {
        return new PriceModel(coin + value, gold, point, items);
    }

    /// <summary>
    /// 指定したゴールドを足す
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public PriceModel AddGold(int value)
    {
        return new PriceModel(coin, gold + value, point, items);
    }

    /// <summary>
    /// 指定ポイントを足す
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public PriceModel AddPoint(int value)
    {
        return new PriceModel(coin, gold, point + value, items);
    }

    /// <summary>
    /// 残り時間から即時で開発を完了できるゴールドを算出する
    /// </summary>
    /// <param name="span"></param>
    /// <returns></returns>
    public static PriceModel TimeBoostGold(TimeSpan span)
    {
        // Only a negative span returns Empty; a zero span still costs 1 gold.
        if (TimeSpan.Zero > span) return PriceModel.Empty;
        // Divides the remaining minutes by 5, raises the result to the power 0.533, rounds it and
        // floors it at 1. For example, 60 minutes gives 12^0.533, about 3.76, so the cost is 4
        // gold.
        var gold = (int)Math.Max(1, Math.Round(Math.Pow(span.TotalMinutes / 5, 0.5330f)));
        return new PriceModel(0, gold, 0);
    }
}
}
