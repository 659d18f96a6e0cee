/*
 * Checks, prices and settles payments from a holder of coin, gold, battle points and items against
 * a price. Each method taking an IHasPrice first resolves it through GetActualPrice, which returns
 * the price as it is, then forwards to the PriceModel overload, where the logic lives. The
 * shortfall helpers report what is missing per currency, and GetFinalPrice swaps items for gold
 * when some are missing. The buyout and fee helpers scale a price by a rate and floor the result.
 */
using System.Collections.Generic;
using System;
using Core;

namespace President.Models
{
    public static class IHasMoneyExtension
    {
        private static Logger logger = new Logger("president.models.has_money_extension");

        // APIによる支払い価格を取得します（BuildingModelで使用しているメソッドは使用しないでください）
        public static PriceModel GetActualPrice(this IHasMoney money, IHasPrice priceable)
        {
            var price = priceable.price;
            return price;
        }

        public static PayableResult IsPayable(this IHasMoney money, IHasPrice priceable)
        {
            var price = GetActualPrice(money, priceable);
            return money.IsPayable(price);
        }

        public static PayableResult IsPayable(this IHasMoney money, PriceModel price)
        {
            // Checks run in the order coin, gold, battle points, items, and only the first
            // shortfall found is reported; FailDetail collects several.
            if (price.coin > money.coin)
                return PayableResult.InsufficientCoin;
            if (price.gold > money.gold)
                return PayableResult.InsufficientGold;
            if (price.point > money.battlePoint)
                return PayableResult.InsufficientBattlePoint;
            if (!money.items.HasAll(price.items))
                return PayableResult.InsufficientItem;
            return PayableResult.Succeeded;
        }

        public static List<PayableResult> FailDetail(this IHasMoney money, IHasPrice priceable)
        {
            var price = GetActualPrice(money, priceable);
            return money.FailDetail(price);
        }

        public static List<PayableResult> FailDetail(this IHasMoney money, PriceModel price)
        {
            // Every failing check adds an entry, so a price short on both coin and items yields
            // two. An empty list means none of these checks failed.
            var arr = new List<PayableResult>();
            if (price.coin > money.coin)
                arr.Add(PayableResult.InsufficientCoin);
            if (price.point > money.battlePoint)
                arr.Add(PayableResult.InsufficientBattlePoint);
            if (!money.items.HasAll(price.items))
                arr.Add(PayableResult.InsufficientItem);
            return arr;
        }

        public static void Pay(this IHasMoney money, IHasPrice priceable)
        {
            var price = GetActualPrice(money, priceable);
            money.Pay(price);
        }

        public static void Pay(this IHasMoney money, PriceModel price)
        {
            // Call IsPayable first: nothing here stops coin or battle points from going below
            // zero.
            money.coin        -= price.coin;
            money.battlePoint -= price.point;
            money.items.Pay(price.items);
        }

        // 不足している料金を取得します
        public static PriceModel GetInsufficientPrice(this IHasMoney money, IHasPrice priceable)
        {
            return money.GetInsufficientPrice(money.GetActualPrice(priceable));
        }

        public static PriceModel GetInsufficientPrice(this IHasMoney money, PriceModel price)
        {
            // Each currency shortfall is clamped at zero. A price of 500 coin against 300 held
            // gives 200; against 800 held it gives 0.
            return new PriceModel(
                coin:   Mathi.Max(0, price.coin  - money.coin),
                gold:   Mathi.Max(0, price.gold  - money.gold),
                point:  Mathi.Max(0, price.point - money.battlePoint),
                items:  money.items.GetInsufficients(price.items)
            );
        }

        public static List<ItemModel> GetInsufficientItems(this IHasMoney money, IHasPrice priceable)
        {
            return money.GetInsufficientItems(money.GetActualPrice(priceable));
        }

        public static List<ItemModel> GetInsufficientItems(this IHasMoney money, PriceModel price)
        {
            return money.items.GetInsufficients(price.items);
        }

        // 支払い時の価格を取得します（支払い価格にアイテムの不足分が含まれる場合、不足分のアイテムの金額も加算されます）
        public static PriceModel GetFinalPrice(this IHasMoney money, IHasPrice price)
        {
            return money.GetFinalPrice(money.GetActualPrice(price));
        }

        public static PriceModel GetFinalPrice(this IHasMoney money, PriceModel price)
        {
            var finalPrice = new PriceModel(price);

            // Any missing item triggers the swap for the price's whole item list. GetGoldPrice is
            // applied to all of price.items, and all of those items are removed from the final
            // price, not only the missing ones.
            var insufficients = money.GetInsufficientItems(price);
            // 不足しているアイテムがある場合
            if (insufficients.Any())
            {
                // 不足アイテム分の金塊を支払い、アイテムのコイン・ポイント分の料金は引く
                finalPrice = finalPrice.Add(Core.ItemPriceExtensions.GetGoldPrice(price.items));
                finalPrice = finalPrice.Sub(new PriceModel(0,0,0,price.items));
            }

            return finalPrice;
        }

        // 元値に何％かかけて買収価格にする
        public static PayableResult IsBuyoutable(this IHasMoney money, IHasPrice priceable, float rate)
        {
            var price = GetActualPrice(money, priceable);
            return money.IsBuyoutable(price, rate);
        }

        public static PayableResult IsBuyoutable(this IHasMoney money, PriceModel price, float rate)
        {
            // The scaled price is floored before comparing: a price of 1000 coin at rate 0.35
            // needs 350 coins.
            if (Math.Floor(price.coin * rate) > money.coin)
                return PayableResult.InsufficientCoin;
            if (Math.Floor(price.gold * rate) > money.gold)
                return PayableResult.InsufficientGold;
            return PayableResult.Succeeded;
        }

        public static void BuyoutPay(this IHasMoney money, IHasPrice priceable, float rate)
        {
            var price = GetActualPrice(money, priceable);
            money.BuyoutPay(price, rate);
        }

        public static void BuyoutPay(this IHasMoney money, PriceModel price, float rate)
        {
            // Only coin is deducted. It is floored the same way IsBuyoutable checks it, so after a
            // passing check the balance stays at zero or more.
            money.coin -= (int)Math.Floor(price.coin * rate);
        }

        public static void GetFee(this IHasMoney money, IHasPrice priceable, float rate)
        {
            var price = GetActualPrice(money, priceable);
            money.GetFee(price, rate);
        }

        public static void GetFee(this IHasMoney money, PriceModel price, float rate)
        {
            // Credits a floored share of the price: 999 coin at rate 0.1 adds 99, and the fraction
            // is dropped.
            money.coin        += (int)Math.Floor(price.coin * rate);
            money.battlePoint += (int)Math.Floor(price.point * rate);
        }
    }
}
