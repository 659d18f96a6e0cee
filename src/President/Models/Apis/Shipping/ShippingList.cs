/*
 * Requests for a building's shipping containers: list them, complete one with items or with gold,
 * cancel one, or shorten its wait with gold or with tickets. Every request posts the building's
 * hash. All but the list also post a shipping entry's hash, so a caller loads the list first and
 * passes one returned ShippingModel back in. The list reads a List of ShippingModel; the others
 * each read a single ShippingModel.
 */
using System.Collections.Generic;
using President.Networking;
using UnityEngine;

namespace President.Models.Apis.Shipping
{
    /// <summary>
    /// 貯め中のアイテムの一覧を取得
    /// </summary>
    [EntryPoint("/user-building-shipping-containers/show")]
    public class ShippingList : Api<List<ShippingModel>>
    {
        [President.Networking.PostParam("hash")]
        public string m_hash;

        /// <summary>
        /// Reads building.hash immediately, so a null building throws here, in the constructor.
        /// </summary>
        public ShippingList(BuildingModel building) {
            this.m_hash = building.hash;
        }
    }

    /// <summary>
    /// 貯まったのでアイテムを消費
    /// </summary>
    [EntryPoint("/user-building-shipping-containers/complete")]
    public class Ship : Api<ShippingModel>
    {
        [PostParam("hash")]
        public string m_hash;

        [PostParam("shippingHash")]
        public string m_shippingHash;

        /// <summary>
        /// Both hash strings are captured at construction. Later reassigning the hash on either
        /// model does not change this request.
        /// </summary>
        public Ship(BuildingModel building, ShippingModel shipp) {
            this.m_hash = building.hash;
            this.m_shippingHash = shipp.hash;
        }
    }

    /// <summary>
    /// 貯まったのでゴールドを消費
    /// </summary>
    [EntryPoint("/user-building-shipping-containers/complete-with-gold")]
    public class ShipWithGold : Api<ShippingModel>
    {
        [PostParam("hash")]
        public string m_hash;

        [PostParam("shippingHash")]
        public string m_shippingHash;


        /// <summary>
        /// The gold amount is chosen by the caller and posted as given; this class does not compute
        /// it.
        /// </summary>
        [PostParam("gold", "アイテムの代わりに消費するゴールド")]
        public int m_gold;

        public ShipWithGold(BuildingModel building, ShippingModel shipp, int gold) {
            this.m_hash = building.hash;
            this.m_shippingHash = shipp.hash;
            this.m_gold = gold;
        }
    }

    /// <summary>
    /// 貯めの中止
    /// </summary>
    [EntryPoint("/user-building-shipping-containers/cancel")]
    public class Cancel : Api<ShippingModel>
    {
        [PostParam("hash")]
        public string m_hash;

        [PostParam("shippingHash")]
        public string m_shippingHash;

        public Cancel(BuildingModel building, ShippingModel shipp) {
            this.m_hash = building.hash;
            this.m_shippingHash = shipp.hash;
        }
    }

    /// <summary>
    /// ゴールドを使って、待ち時間短縮
    /// </summary>
    [EntryPoint("/user-building-shipping-containers/update-with-gold")]
    public class BoostWaitTime : Api<ShippingModel>
    {
        [President.Networking.PostParam("hash")]
        public string m_hash;

        [PostParam("shippingHash")]
        public string m_shippingHash;

        [PostParam("gold")]
        public int m_gold;

        /// <summary>
        /// Posts the same three fields as ShipWithGold; only the path and class name differ.
        /// </summary>
        public BoostWaitTime(BuildingModel building, ShippingModel shipp, int gold) {
            this.m_hash = building.hash;
            this.m_shippingHash = shipp.hash;
            this.m_gold = gold;
        }
    }

    /// <summary>
    /// ブーストアチーブメントの報酬を使って待ち時間短縮
    /// </summary>
    [EntryPoint("/user-building-shipping-containers/update-with-ticket")]
    public class BoostWaitTimeWithTickets : Api<ShippingModel>
    {
        [PostParam("hash")]
        public string m_hash;

        [PostParam("shippingHash")]
        public string m_shippingHash;

        [PostParam("items")]
        public List<ItemModel> m_items;

        /// <summary>
        /// Unlike the gold variants, what is spent is described by a list of ItemModel rather than
        /// one number. The list is stored by reference, not copied.
        /// </summary>
        public BoostWaitTimeWithTickets(
            BuildingModel building,
            ShippingModel ship,
            List<ItemModel> items
        ) {
            this.m_hash = building.hash;
            this.m_shippingHash = ship.hash;
            this.m_items = items;
        }
    }
}
