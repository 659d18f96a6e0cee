// Stand-in for the game's server: the answers to the city's panels (shop, missions, presents, ranking,
// profile, parental password). Each is computed from the request, the stored users and the master
// data; gold is never sold (no billing), and what the stand-in does not keep (gachas, events, logs)
// is answered empty.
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
            m_routes["/gold/canpurchase"] = CanPurchase;
            m_routes["/box-gacha/list"] = GachaList;
            m_routes["/event-information/shop"] = EventStoreItems;
            m_routes["/users/event-items"] = EventItems;
            m_routes["/user-friends/send-item"] = PresentItem;
            m_routes["/user-present/count"] = PresentCount;
            m_routes["/users/good"] = Good;
            m_routes["/users/birthday"] = SetBirthday;
            m_routes["/users/rename"] = Rename;
            m_routes["/users/move-area"] = MoveArea;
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

        /// <summary>/gold/canpurchase: never (no billing here), so the purchase stays unpaid.</summary>
        ApiResult CanPurchase(ApiRequest r)
        {
            return new ApiResult
            {
                response = Map("productId", r.Raw("productId") as string ?? "", "result", 0, "reason", "no billing"),
                note = "product " + r.Raw("productId") + ": not sold",
            };
        }

        ApiResult GachaList(ApiRequest r)
        {
            return new ApiResult { response = Map("gachaMasterList", new List<object>(), "gachaAds", new List<object>()) };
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

        /// <summary>/user-friends/send-item: the item, taken from the user's items, becomes a present for the friend.</summary>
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
                if (!AddItem(r.user, itemId, -1))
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

        /// <summary>/users/birthday: the birthday is set; what it allows (purchase, messages) stays as it was.</summary>
        ApiResult SetBirthday(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            r.user.birth["isSetBirthday"] = true;
            r.user.birthYear = IntParam(r, "year");
            r.user.birthMonth = IntParam(r, "month");
            return new ApiResult { response = Json.Copy(r.user.birth), note = r.user.birthYear + "-" + r.user.birthMonth };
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

        /// <summary>/users/move-area: the user has the one area the stand-in keeps.</summary>
        ApiResult MoveArea(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var ok = IntParam(r, "areaId") == r.user.areaId;
            return new ApiResult { response = Map("success", ok ? 1 : 0, "reason", ok ? "" : "no such area") };
        }

        /// <summary>/user-settings/check-password: the parental password must match the one set.</summary>
        ApiResult CheckParentalPassword(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var ok = r.user.parentalPassword != null && r.user.parentalPassword == r.Raw("password") as string;
            return new ApiResult { response = Map("success", ok ? 1 : 0, "reason", ok ? "" : "wrong password") };
        }

        ApiResult ShareScreenShot(ApiRequest r)
        {
            return new ApiResult { response = Map("shareReward", Map("reward", new List<object>(), "canReceive", false, "lastSwitchDate", r.Raw("lastSwitchDate") as string ?? "")) };
        }

        ApiResult CityLog(ApiRequest r)
        {
            return new ApiResult { response = Map("logs", new List<object>()) };
        }

        // ------------------------------------------------------------ ranking

        /// <summary>/ranking/list: the users (all, the company's, or the user and its follows) by the
        /// development points their actions reported; the week ends next Monday.</summary>
        ApiResult RankingList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var users = m_server.users.All();
            switch (IntParam(r, "type"))
            {
                case 2: users = users.Where(u => u.companyId == IntParam(r, "companyId")).ToList(); break;
                case 3: users = users.Where(u => u == r.user || r.user.follows.Contains(u.id)).ToList(); break;
            }
            var page = IntParam(r, "page");
            var ranked = page > 1 ? new List<User>() : users.OrderByDescending(u => u.developmentPoint).ToList();
            var today = DateTime.UtcNow.Date;
            var days = ((int)DayOfWeek.Monday - (int)today.DayOfWeek + 7) % 7;
            var endAt = today.AddDays(days == 0 ? 7 : days);
            return new ApiResult
            {
                response = Map(
                    "userRankingList", ranked.Select((u, i) => (object)Map("rank", i + 1, "point", u.developmentPoint, "user", Relation(u, r.user))).ToList(),
                    "endAt", Wire.UnixTime(endAt),
                    "banner", Map("path", "")),
                note = ranked.Count + " ranked",
            };
        }

        ApiResult RankingReward(ApiRequest r)
        {
            return new ApiResult { response = Map("individualRewards", new List<object>(), "winTeamRewards", new List<object>(), "loseTeamRewards", new List<object>()) };
        }
    }
}
