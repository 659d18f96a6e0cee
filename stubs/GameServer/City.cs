// Stand-in for the game's server: the answers to the city's panels (shop, missions, presents, ranking,
// profile, parental password). Each is computed from the request, the stored users and the master
// data; gold is never sold (no billing); the roulettes are those of data/gachas.json, their balls left
// kept per user; what the stand-in does not keep (events) is answered empty.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        void AddCityRoutes()
        {
            m_routes["/users/gold-num"] = CurrentGold;
            m_routes["/users/add-building-storage-capacity"] = r => AddStorageCapacity(r, "building");
            m_routes["/users/add-item-storage-capacity"] = r => AddStorageCapacity(r, "item");
            m_routes["/users/add-attacker-storage-capacity"] = r => AddStorageCapacity(r, "attacker");
            m_routes["/gold/canpurchase"] = CanPurchase;
            m_routes["/box-gacha/list"] = GachaList;
            m_routes["/box-gacha/exe"] = GachaDraw;
            m_routes["/box-gacha/reset"] = GachaReset;
            m_routes["/event-information/shop"] = EventStoreItems;
            m_routes["/users/event-items"] = EventItems;
            m_routes["/user-friends/send-item"] = PresentItem;
            m_routes["/user-present/count"] = PresentCount;
            m_routes["/users/good"] = Good;
            m_routes["/users/birthday"] = SetBirthday;
            m_routes["/users/confirm-message"] = ConfirmMessage;
            m_routes["/users/rename"] = Rename;
            m_routes["/users/move-area"] = MoveArea;
            m_routes["/user-layout/start"] = LayoutStart;
            m_routes["/user-layout/update"] = LayoutUpdate;
            m_routes["/user-settings/check-password"] = CheckParentalPassword;
            m_routes["/user-share/default"] = ShareScreenShot;
            m_routes["/user-logs/city-log"] = CityLog;
            m_routes["/ranking/list"] = RankingList;
            m_routes["/ranking/reward"] = RankingReward;
        }

        // ------------------------------------------------------------ shop

        ApiResult CurrentGold(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            return new ApiResult { response = r.user.gold };
        }

        /// <summary>/users/add-*-storage-capacity: the storage (building, item or attacker) grows by its extend, up to
        /// its max, for its cost in gold (refused without it); the capacity and the gold left.</summary>
        ApiResult AddStorageCapacity(ApiRequest r, string storage)
        {
            if (r.user == null) return NoUser();
            lock (r.user.actions)
            {
                var capacity = r.user.capacity;
                var cost = Users.Int(capacity, storage + "Cost", 0);
                if (r.user.gold < cost)
                    return new ApiResult { response = null, error = Error("NON_CRITICAL", "not enough gold") };
                var size = Users.Int(capacity, storage, 0);
                capacity[storage] = Math.Min(size + Users.Int(capacity, storage + "Extend", 0), Users.Int(capacity, storage + "Max", size));
                r.user.gold -= cost;
                return new ApiResult { response = Map("capacity", Json.Copy(capacity)), currentGold = r.user.gold, note = storage + " storage " + capacity[storage] + " for " + cost + " gold" };
            }
        }

        /// <summary>/gold/canpurchase: never (no billing here), so the purchase stays unpaid; the reason is
        /// one the client knows.</summary>
        ApiResult CanPurchase(ApiRequest r)
        {
            return new ApiResult
            {
                response = Map("productId", r.Raw("productId") as string ?? "", "result", 0, "reason", "ERR_GOLD_CHARGE_IS_NOT_ENABLED"),
                note = "product " + r.Raw("productId") + ": not sold",
            };
        }

        /// <summary>/box-gacha/list: the roulettes of data/gachas.json, each item's rate the user's balls
        /// left of it.</summary>
        ApiResult GachaList(ApiRequest r)
        {
            return new ApiResult { response = Gachas(r.user) };
        }

        Dictionary<string, object> Gachas(User user)
        {
            var list = m_gachas.Select(Json.Copy).OfType<Dictionary<string, object>>().ToList();
            if (user != null)
                lock (user.actions)
                    foreach (var item in list.SelectMany(GachaItems))
                        item["rate"] = BallsLeft(user, item);
            return Map("gachaMasterList", list.Cast<object>().ToList(), "gachaAds", new List<object>());
        }

        static IEnumerable<Dictionary<string, object>> GachaItems(Dictionary<string, object> gacha)
        {
            var sets = gacha.TryGetValue("gachaItemSets", out var s) ? s as List<object> : null;
            return (sets ?? new List<object>()).OfType<Dictionary<string, object>>()
                .SelectMany(set => ((set.TryGetValue("items", out var i) ? i as List<object> : null) ?? new List<object>()).OfType<Dictionary<string, object>>()
                    .Select(item => { item["setId"] = set["id"]; return item; }));
        }

        static string BallKey(Dictionary<string, object> item)
        {
            return Users.Int(item, "gachaId", 0) + "/" + Users.Int(item, "setId", 0) + "/" + Users.Int(item, "buildingId", 0);
        }

        static int BallsLeft(User user, Dictionary<string, object> item)
        {
            return user.gachaBalls.TryGetValue(BallKey(item), out var n) ? n : Users.Int(item, "maxRate", 0);
        }

        /// <summary>/box-gacha/exe: one of the remaining balls of the roulette's sets, drawn at random, for
        /// its needGold; the building goes into the user's storage at its first level (isPresent false: the client
        /// adds it to its storage too).</summary>
        ApiResult GachaDraw(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var id = IntParam(r, "id");
            var gacha = m_gachas.OfType<Dictionary<string, object>>().FirstOrDefault(g => Users.Int(g, "id", 0) == id);
            if (gacha == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown roulette " + id) };
            var needGold = Users.Int(gacha, "needGold", 0);
            lock (r.user.actions)
            {
                if (r.user.gold < needGold)
                    return new ApiResult { response = null, error = Error("NON_CRITICAL", "not enough gold") };
                var sets = (r.Raw("setId") as List<object> ?? new List<object>()).Select(Convert.ToInt32).ToList();
                var items = GachaItems((Dictionary<string, object>)Json.Copy(gacha)).Where(i => sets.Count == 0 || sets.Contains(Users.Int(i, "setId", 0))).ToList();
                var total = Enumerable.Sum(items, i => BallsLeft(r.user, i));
                var ball = total == 0 ? -1 : Random.Shared.Next(total);
                var won = ball < 0 ? null : items.First(i => (ball -= BallsLeft(r.user, i)) < 0);
                if (won == null)
                    return new ApiResult { response = null, error = Error("NON_CRITICAL", "no balls left") };
                var key = BallKey(won);
                won["rate"] = r.user.gachaBalls[key] = BallsLeft(r.user, won) - 1;
                won.Remove("setId");
                r.user.gold -= needGold;
                var buildingId = Users.Int(won, "buildingId", 0);
                var level = m_server.master.Records("building-param").OfType<Dictionary<string, object>>()
                    .Where(p => Users.Int(p, "buildingId", 0) == buildingId).Select(p => Users.Int(p, "level", 1)).DefaultIfEmpty(1).Min();
                Store(r.user, buildingId, level, Users.Int(won, "count", 1));
                var result = new ApiResult
                {
                    response = Map("buildingGachaItem", new List<object> { won }, "isPresent", false, "list", Gachas(r.user)),
                    note = "roulette " + id + ": building " + Users.Int(won, "buildingId", 0) + " for " + needGold + " gold",
                };
                result.currentGold = r.user.gold;
                return result;
            }
        }

        /// <summary>/box-gacha/reset: every ball of the roulette back in.</summary>
        ApiResult GachaReset(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var id = IntParam(r, "gachaId");
            lock (r.user.actions)
                foreach (var key in r.user.gachaBalls.Keys.Where(k => k.StartsWith(id + "/")).ToList())
                    r.user.gachaBalls.Remove(key);
            return new ApiResult { note = "roulette " + id + " refilled" };
        }

        ApiResult EventStoreItems(ApiRequest r)
        {
            return new ApiResult { response = new List<object>() };
        }

        ApiResult EventItems(ApiRequest r)
        {
            return new ApiResult { response = Map("eventItems", new List<object>()) };
        }

        // ------------------------------------------------------------ presents

        /// <summary>/user-friends/send-item: the item, taken from the user's items (an attacker from its attackerItems),
        /// becomes a present for the friend.</summary>
        ApiResult PresentItem(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var target = m_server.users.ById(IntParam(r, "userId"));
            var itemId = IntParam(r, "itemId");
            if (target == null || target == r.user)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown user " + r.Raw("userId")) };
            if (m_server.master.Record("item", itemId) == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown item " + itemId) };
            lock (r.user.actions)
                if (!AddItem(r.user, itemId, -1) && !AddItem(r.user.attackerItems, itemId, -1))
                    return new ApiResult { response = null, error = Error("NON_CRITICAL", "no item " + itemId + " to send") };
            lock (target.presents)
            {
                target.presents.Add(Map(
                    "id", ++target.lastPresentId,
                    "description", r.user.name,
                    "item", Map("type", "ITEM", "value", itemId + ",1"),
                    "createdAt", Now));
            }
            return new ApiResult { response = Relation(target, r.user), note = "item " + itemId + " to user " + target.id };
        }

        ApiResult PresentCount(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            lock (r.user.presents) return new ApiResult { response = Map("notice", r.user.presents.Count) };
        }

        // ------------------------------------------------------------ profile and settings

        ApiResult Good(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var target = m_server.users.ById(IntParam(r, "userId"));
            if (target == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown user " + r.Raw("userId")) };
            target.goods++;
            return new ApiResult { response = Map("time", Now), note = "user " + target.id + ": " + target.goods + " good(s)" };
        }

        /// <summary>/users/birthday: the birthday is set; an adult (18 or older) may purchase and type its chat,
        /// a child may not (its chat only the templates).</summary>
        ApiResult SetBirthday(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            r.user.birth["isSetBirthday"] = true;
            r.user.birthYear = IntParam(r, "year");
            r.user.birthMonth = IntParam(r, "month");
            var today = DateTime.UtcNow;
            var months = (today.Year - r.user.birthYear) * 12 + today.Month - r.user.birthMonth;
            var adult = months >= 18 * 12;
            r.user.birth["canPurchase"] = adult;
            // the chat as the purchase: an adult types its messages, a child has only the templates
            r.user.birth["canMessage"] = adult;
            r.user.birth["isOnlyTemplate"] = !adult;
            return new ApiResult { response = Json.Copy(r.user.birth), note = r.user.birthYear + "-" + r.user.birthMonth + (adult ? ", adult" : ", child") };
        }

        /// <summary>/users/confirm-message: the user has read the chat's confirmation; answers its birth record.</summary>
        ApiResult ConfirmMessage(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            r.user.birth["isSetConfirmMessage"] = true;
            return new ApiResult { response = Json.Copy(r.user.birth) };
        }

        ApiResult Rename(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var name = r.Raw("name") as string;
            if (string.IsNullOrEmpty(name))
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no name") };
            r.user.name = name;
            return new ApiResult { note = "name " + name };
        }

        /// <summary>/users/move-area: to an area the user has released (its buildings come with it; the one left
        /// keeps its own); an area not released is refused.</summary>
        ApiResult MoveArea(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var id = IntParam(r, "areaId");
            lock (r.user.actions)
            {
                var next = r.user.otherAreas.FirstOrDefault(x => Users.Int(x, "areaId", 0) == id);
                if (next == null && id != r.user.areaId)
                    return new ApiResult { response = Map("success", 0, "reason", "ERR_AREA_NOT_RELEASED"), note = "area " + id + ": not released" };
                if (next != null)
                {
                    var here = Area(r.user);
                    here["buildings"] = r.user.buildings.Cast<object>().ToList();
                    r.user.otherAreas.Remove(next);
                    r.user.otherAreas.Add(here);
                    SetArea(r.user, next);
                    r.user.buildings.Clear();
                    r.user.buildings.AddRange(((List<object>)next["buildings"]).OfType<Dictionary<string, object>>());
                }
            }
            return new ApiResult { response = Map("success", 1, "reason", ""), note = "area " + id };
        }

        /// <summary>The area actions kept: a released area (the area's initial size, no buildings, its purchase
        /// limits added to the user's), the current area's range extended; each takes the points it cost.</summary>
        void KeepArea(User user, Dictionary<string, object> action)
        {
            user.point -= Users.Int(action, "point", 0);
            if (Users.Str(action, "action", null) == "Area_extend")
            {
                SetArea(user, action);
                return;
            }
            var id = Users.Int(action, "areaId", 0);
            var def = m_server.master.Record("area", id);
            if (def == null || id == user.areaId || user.otherAreas.Any(x => Users.Int(x, "areaId", 0) == id)) return;
            var size = (Dictionary<string, object>)def["initialSize"];
            int x = Users.Int(size, "x", 0), y = Users.Int(size, "y", 0);
            user.otherAreas.Add(Map(
                "hash", "area-" + user.id + "-" + id, "areaId", id, "userId", user.id, "people", 0, "lastPeople", 0,
                "operatedAt", Now, "lastHappenedAt", Now,
                "fromX", x, "fromY", y, "toX", x + Users.Int(size, "width", 1) - 1, "toY", y + Users.Int(size, "height", 1) - 1,
                "buildings", new List<object>()));
            foreach (var limit in ((def.TryGetValue("buyableLimitGroups", out var l) ? l : null) as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
            {
                var kept = user.otherAreaBuilding.FirstOrDefault(o => Users.Int(o, "groupId", 0) == Users.Int(limit, "groupId", 0));
                if (kept == null) user.otherAreaBuilding.Add(Map("groupId", Users.Int(limit, "groupId", 0), "cost", Users.Int(limit, "cost", 0)));
                else kept["cost"] = Users.Int(kept, "cost", 0) + Users.Int(limit, "cost", 0);
            }
        }

        /// <summary>The user's current area from an area record (or an extension's range).</summary>
        static void SetArea(User user, Dictionary<string, object> area)
        {
            user.fromX = Users.Int(area, "fromX", user.fromX);
            user.fromY = Users.Int(area, "fromY", user.fromY);
            user.toX = Users.Int(area, "toX", user.toX);
            user.toY = Users.Int(area, "toY", user.toY);
            if (!area.ContainsKey("hash")) return;
            user.areaId = Users.Int(area, "areaId", user.areaId);
            user.areaHash = Users.Str(area, "hash", user.areaHash);
            user.people = Users.Int(area, "people", 0);
        }

        /// <summary>/user-layout/start: the client applies a layout of totalCount buildings, sent in batches of
        /// sendCount, delayTime seconds apart.</summary>
        ApiResult LayoutStart(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            lock (r.user.actions)
            {
                r.user.layout = new List<Dictionary<string, object>>();
                r.user.layoutTotal = IntParam(r, "totalCount");
            }
            return new ApiResult { response = Map("sendCount", 20, "delayTime", 0), note = "layout of " + IntParam(r, "totalCount") };
        }

        /// <summary>/user-layout/update: a batch of the layout; with the last, the city is the layout: a building
        /// kept takes its place, one from storage leaves it, one the layout has not goes to storage.</summary>
        ApiResult LayoutUpdate(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var u = r.user;
            lock (u.actions)
            {
                if (u.layout == null)
                    return new ApiResult { response = null, error = Error("NON_CRITICAL", "no layout started") };
                u.layout.AddRange((r.Raw("buildingList") as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>());
                u.people = IntParam(r, "people");
                if (u.layout.Count < u.layoutTotal)
                    return new ApiResult { response = Map("command", 0), note = "layout " + u.layout.Count + "/" + u.layoutTotal };
                var placed = new List<Dictionary<string, object>>();
                foreach (var entry in u.layout)
                {
                    var building = u.buildings.FirstOrDefault(x => Users.Str(x, "hash", null) == Users.Str(entry, "hash", ""));
                    if (building == null)
                    {
                        Store(u, Users.Int(entry, "buildingId", 0), Users.Int(entry, "level", 1), -1);
                        building = Map("hash", Users.Str(entry, "hash", ""), "userId", u.id, "buildingId", Users.Int(entry, "buildingId", 0),
                            "level", Users.Int(entry, "level", 1), "completedAt", Now, "collectedAt", Now);
                    }
                    building["x"] = Users.Int(entry, "x", 0);
                    building["y"] = Users.Int(entry, "y", 0);
                    building["rotation"] = entry.TryGetValue("rotation", out var rot) && rot is bool b && b;
                    placed.Add(building);
                }
                foreach (var stored in u.buildings.Except(placed))
                    Store(u, Users.Int(stored, "buildingId", 0), Users.Int(stored, "level", 1), 1);
                u.buildings.Clear();
                u.buildings.AddRange(placed);
                u.layout = null;
            }
            return new ApiResult { response = Map("command", 0), note = "layout applied" };
        }

        /// <summary>/user-settings/check-password: the parental password must match the one set.</summary>
        ApiResult CheckParentalPassword(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var ok = r.user.parentalPassword != null && r.user.parentalPassword == r.Raw("password") as string;
            return new ApiResult { response = Map("success", ok ? 1 : 0, "reason", ok ? "" : "ERR_PASSWORD_NOT_SAME") };
        }

        /// <summary>/user-share/default: a share posted; the first of the day gives the reward (to the
        /// present box); the answer is the next share's reward.</summary>
        ApiResult ShareScreenShot(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var rewarded = r.user.lastShareDay != DateTime.UtcNow.Date;
            lock (r.user.actions)
            {
                if (rewarded)
                    foreach (var reward in ((List<object>)ShareReward(r.user)["reward"]).OfType<Dictionary<string, object>>())
                        AddPresent(r.user, "Screenshot share", reward);
                r.user.lastShareDay = DateTime.UtcNow.Date;
            }
            return new ApiResult { response = Map("shareReward", ShareReward(r.user)), note = rewarded ? "shared: reward to the present box" : "shared: reward already taken today" };
        }

        /// <summary>/user-logs/city-log: what others did to the user's city (friends' visits).</summary>
        ApiResult CityLog(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            lock (r.user.cityLog)
                return new ApiResult { response = Map("logs", r.user.cityLog.Select(l => (object)Json.Copy(l)).ToList()), note = r.user.cityLog.Count + " log(s)" };
        }

        // ------------------------------------------------------------ ranking

        /// <summary>/ranking/list: the users (all, the company's, or the user and its follows) by the
        /// development points their actions reported this week (or last week, for lastWeek); the week
        /// ends next Monday.</summary>
        ApiResult RankingList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            CloseWeek();
            var lastWeek = IntParam(r, "lastWeek") == 1;
            var users = m_server.users.All();
            switch (IntParam(r, "type"))
            {
                case (int)President.Models.Apis.PlayerRankingAllList.Type.COMPANY: users = users.Where(u => u.companyId == IntParam(r, "companyId")).ToList(); break;
                case (int)President.Models.Apis.PlayerRankingAllList.Type.FRIEND: users = users.Where(u => u == r.user || r.user.follows.Contains(u.id)).ToList(); break;
            }
            var page = IntParam(r, "page");
            var ranked = page > 1 ? new List<User>() : users.OrderByDescending(u => WeekPoint(u, lastWeek)).ToList();
            return new ApiResult
            {
                response = Map(
                    "userRankingList", ranked.Select((u, i) => (object)Map("rank", i + 1, "point", WeekPoint(u, lastWeek), "user", Relation(u, r.user))).ToList(),
                    "endAt", Wire.UnixTime(weekEndAt),
                    "banner", Map("path", "")),
                note = ranked.Count + " ranked" + (lastWeek ? " (last week)" : ""),
            };
        }

        /// <summary>/ranking/reward: the reward bands of data/ranking-rewards.json.</summary>
        ApiResult RankingReward(ApiRequest r)
        {
            return new ApiResult { response = Map(
                "individualRewards", Json.Copy(m_rankingRewards.TryGetValue("individualRewards", out var i) ? i : new List<object>()),
                "winTeamRewards", Json.Copy(m_rankingRewards.TryGetValue("winTeamRewards", out var w) ? w : new List<object>()),
                "loseTeamRewards", Json.Copy(m_rankingRewards.TryGetValue("loseTeamRewards", out var l) ? l : new List<object>())) };
        }
    }
}
