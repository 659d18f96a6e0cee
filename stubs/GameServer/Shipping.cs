// Stand-in for the game's server: a shipping building's orders (/user-building-shipping-containers/*) and the random
// item of an active skill (/active-skill/get-random-item). Each building with the shipping skill has one order at a
// time: the flowers it asks for, the coins it pays. Shipped, the items are taken and the coins given, and the next
// order comes due after a wait; cancelled, the next order comes at once; boosted (gold or tickets), it comes due now.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        const int ShippingWaitSeconds = 600;
        readonly Dictionary<string, Dictionary<string, object>> m_shippings = new Dictionary<string, Dictionary<string, object>>();

        void AddShippingRoutes()
        {
            m_routes["/user-building-shipping-containers/show"] = ShippingList;
            m_routes["/user-building-shipping-containers/complete"] = r => Ship(r, 0);
            m_routes["/user-building-shipping-containers/complete-with-gold"] = r => Ship(r, Users.Int(r.fields, "gold", 0));
            m_routes["/user-building-shipping-containers/cancel"] = r => NextShipping(r, "cancelled", 0);
            m_routes["/user-building-shipping-containers/update-with-gold"] = r => BoostShipping(r, Users.Int(r.fields, "gold", 0));
            m_routes["/user-building-shipping-containers/update-with-ticket"] = r => BoostShipping(r, 0);
            m_routes["/active-skill/get-random-item"] = RandomItem;
            m_routes["/active-skill-multi/get-random-item"] = RandomItem;
        }

        /// <summary>The building's order, made when it has none (due at once).</summary>
        Dictionary<string, object> Shipping(User user, string building, int wait)
        {
            var key = user.id + ":" + building;
            if (!m_shippings.TryGetValue(key, out var order))
                m_shippings[key] = order = Map(
                    "hash", Guid.NewGuid().ToString("N"),
                    "version", 1,
                    "mobId", 23,
                    "description", Map("ja", "A bunch of flowers, please", "en", "A bunch of flowers, please"),
                    "items", new List<object> { Map("itemId", 1, "count", 1) },
                    "rewards", new List<object> { Map("type", "COIN", "value", 100) },
                    "startedAt", Wire.UnixTime(DateTime.UtcNow.AddSeconds(wait)),
                    "isDaily", false);
            return order;
        }

        ApiResult ShippingList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            lock (r.user.actions)
                return new ApiResult { response = new List<object> { Json.Copy(Shipping(r.user, r.Raw("hash") as string, 0)) } };
        }

        /// <summary>complete: the order's items are taken (or its gold, for those missing) and its rewards
        /// given; the building's next order comes after the wait. An order not due yet is refused.</summary>
        ApiResult Ship(ApiRequest r, int gold)
        {
            if (r.user == null) return NoUser();
            lock (r.user.actions)
            {
                var order = Shipping(r.user, r.Raw("hash") as string, 0);
                if (Users.Str(order, "hash", null) != r.Raw("shippingHash") as string)
                    return new ApiResult { response = null, error = Error("WARNING", "no such order") };
                if (Convert.ToInt64(order["startedAt"]) > Now)
                    return new ApiResult { response = null, error = Error("WARNING", "the order is not due yet") };
                foreach (var item in ((List<object>)order["items"]).OfType<Dictionary<string, object>>())
                    if (gold == 0 && !AddItem(r.user, Users.Int(item, "itemId", 0), -Users.Int(item, "count", 0)))
                        return new ApiResult { response = null, error = Error("WARNING", "the items are not held") };
                if (gold > r.user.gold)
                    return new ApiResult { response = null, error = Error("WARNING", "too little gold") };
                r.user.gold -= gold;
                foreach (var reward in ((List<object>)order["rewards"]).OfType<Dictionary<string, object>>())
                    if (Users.Str(reward, "type", "") == "COIN") r.user.coin += Users.Int(reward, "value", 0);
                var result = NextShipping(r, "shipped", ShippingWaitSeconds);
                result.currentGold = gold > 0 ? r.user.gold : -1;
                return result;
            }
        }

        ApiResult NextShipping(ApiRequest r, string what, int wait)
        {
            if (r.user == null) return NoUser();
            lock (r.user.actions)
            {
                m_shippings.Remove(r.user.id + ":" + r.Raw("hash"));
                var next = Shipping(r.user, r.Raw("hash") as string, wait);
                return new ApiResult { response = Json.Copy(next), note = "order " + r.Raw("shippingHash") + " " + what + ", next due in " + wait + " s" };
            }
        }

        ApiResult BoostShipping(ApiRequest r, int gold)
        {
            if (r.user == null) return NoUser();
            lock (r.user.actions)
            {
                if (gold > r.user.gold)
                    return new ApiResult { response = null, error = Error("WARNING", "too little gold") };
                r.user.gold -= gold;
                var order = Shipping(r.user, r.Raw("hash") as string, 0);
                order["startedAt"] = Now;
                return new ApiResult { response = Json.Copy(order), currentGold = r.user.gold, note = "order " + Users.Str(order, "hash", "") + " due now" };
            }
        }

        /// <summary>/active-skill/get-random-item: one of the items of the master data (not the agents), added
        /// to the user's items; GetRandomRewardResponse {reward}.</summary>
        ApiResult RandomItem(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var items = m_server.master.Records("item").OfType<Dictionary<string, object>>().Where(x => Users.Str(x, "type", "") == "DEFAULT").ToList();
            if (items.Count == 0) return new ApiResult { response = Map("reward", new List<object>()) };
            var id = Users.Int(items[new Random().Next(items.Count)], "id", 0);
            lock (r.user.actions) AddItem(r.user, id, 1);
            return new ApiResult { response = Map("reward", new List<object> { Map("type", "ITEM", "id", id, "value", 1) }), note = "random item " + id };
        }
    }
}
