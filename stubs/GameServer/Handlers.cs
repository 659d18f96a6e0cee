// Stand-in for the game's server: the answers. Each is a plain response computed from the request,
// the stored user and the master data; the game's rules are not rebuilt (the client computes the
// city, the stand-in records the actions it is sent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class ApiRequest
    {
        public readonly Server server;
        public readonly string path;
        public readonly Type apiType;
        public readonly Dictionary<string, object> fields;
        public User user;

        public ApiRequest(Server server, string path, Type apiType, Dictionary<string, object> fields, User user)
        {
            this.server = server;
            this.path = path;
            this.apiType = apiType;
            this.fields = fields;
            this.user = user;
        }

        public object Raw(string name)
        {
            object v;
            return fields.TryGetValue(name, out v) ? v : null;
        }

        /// <summary>A post parameter read into the type of the Api class's [PostParam] field.</summary>
        public object Typed(string name)
        {
            var f = Game.PostParams(apiType)[name];
            return Game.ObjDeserialize(f.FieldType, Raw(name));
        }
    }

    public class ApiResult
    {
        public object response = new Dictionary<string, object>();
        public Dictionary<string, object> error;
        public List<object> assetVersion;
        public int currentGold = -1;
        public List<object> actions;
        public readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public string note;
    }

    public partial class Handlers
    {
        readonly Server m_server;
        readonly Dictionary<string, Func<ApiRequest, ApiResult>> m_routes;
        readonly Dictionary<string, object> m_newUser;
        readonly List<object> m_loginBonus;
        readonly List<object> m_goldProducts;
        readonly List<object> m_gachas;
        // the building parameter each promoting building (by hash) becomes once its promotion completes
        readonly Dictionary<string, int> m_promoting = new Dictionary<string, int>();

        public Handlers(Server server)
        {
            m_server = server;
            var template = Path.Combine(server.dataDirectory, "new-user.json");
            m_newUser = File.Exists(template) ? (Dictionary<string, object>)Json.Parse(File.ReadAllText(template)) : new Dictionary<string, object>();
            var bonus = Path.Combine(server.dataDirectory, "login-bonus.json");
            m_loginBonus = File.Exists(bonus) ? (List<object>)Json.Parse(File.ReadAllText(bonus)) : new List<object>();
            var products = Path.Combine(server.dataDirectory, "gold-products.json");
            m_goldProducts = File.Exists(products) ? (List<object>)Json.Parse(File.ReadAllText(products)) : new List<object>();
            var gachas = Path.Combine(server.dataDirectory, "gachas.json");
            m_gachas = File.Exists(gachas) ? (List<object>)Json.Parse(File.ReadAllText(gachas)) : new List<object>();
            m_routes = new Dictionary<string, Func<ApiRequest, ApiResult>>
            {
                { "/settings/region", Region },
                { "/asset-bundle/version", AssetBundleVersion },
                { "/defs/index", DefIndex },
                { "/users/create", CreateUser },
                { "/users/login", Login },
                { "/users/login-bonus", LoginBonus },
                { "/multi-plays/show", MultiPlayStatus },
                { "/gold/purchaseitemlist", PurchaseItemList },
                { "/user-friends/polling", Polling },
                { "/single-plays/execute", r => Execute(r) },
                { "/reports/crash", CrashReport },
                { "/achievement/update", Achievement },
                { "/user-missions/index", MissionList },
                { "/user-present/index", PresentList },
                { "/user-present/accept", AcceptPresent },
                { "/mob/message-reward", MobMessageReward },
                { "/mob-multi/message-reward", MobMessageReward },
                { "/user-present/accept-all", AcceptAllPresents },
            };
            AddSettingRoutes();
            AddFriendRoutes();
            AddBattleRoutes();
            AddCityRoutes();
            AddAccountRoutes();
            AddEventRoutes();
            AddRankingRoutes();
            AddShippingRoutes();
            AddSurpriseRoutes();
        }

        /// <summary>The paths answered with more than an empty response.</summary>
        public IEnumerable<string> routes { get { return m_routes.Keys; } }

        public ApiResult Handle(ApiRequest request)
        {
            Func<ApiRequest, ApiResult> route;
            if (m_routes.TryGetValue(request.path, out route)) return route(request);
            return new ApiResult { note = "(not served: empty response)" };
        }

        static Dictionary<string, object> Map(params object[] kv)
        {
            var d = new Dictionary<string, object>();
            for (int i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        static Dictionary<string, object> Error(string type, string message)
        {
            return Map("type", type, "message", message, "id", 0);
        }

        static long Now { get { return Wire.UnixTime(DateTime.UtcNow); } }

        // ------------------------------------------------------------ start

        ApiResult Region(ApiRequest r)
        {
            // One region for every api: the client's URLs all reach this server.
            return new ApiResult { response = Map("region", "near", "apis", new List<object>()) };
        }

        ApiResult AssetBundleVersion(ApiRequest r)
        {
            return new ApiResult
            {
                response = Map(),
                assetVersion = new List<object> { Map("name", "Def", "version", m_server.master.version) },
            };
        }

        ApiResult DefIndex(ApiRequest r)
        {
            return new ApiResult { response = Map("entries", m_server.master.Index()) };
        }

        ApiResult CreateUser(ApiRequest r)
        {
            var deviceId = r.Raw("d") as string;
            var companyId = Convert.ToInt32(r.Raw("companyId") ?? 0);
            if (m_server.master.Record("company", companyId) == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown company " + companyId) };
            var user = m_server.users.Create(deviceId, companyId, m_newUser);
            // the user's missions: one per mission of the master data, none started yet
            foreach (var def in m_server.master.Records("mission").OfType<Dictionary<string, object>>())
                user.missions.Add(Map("hash", "mission-" + user.id + "-" + Users.Int(def, "id", 0), "missionId", Users.Int(def, "id", 0), "progresses", new List<object>()));
            r.user = user;
            user.loginCount++;
            var login = LoginModel(user);
            login["uh"] = user.key;
            // the first run's instructions (the new user's template names them)
            if (m_newUser.TryGetValue("instructions", out var instructions)) login["instructions"] = instructions;
            var result = new ApiResult { response = login, note = "created, company " + companyId };
            result.headers["X-BRAROVIK-BCITY-TOKEN"] = user.token;
            return result;
        }

        ApiResult Login(ApiRequest r)
        {
            var user = r.user;
            if (user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            user.loginCount++;
            TellOwnerLogin(user);
            var login = LoginModel(user);
            lock (user.actions)
                return new ApiResult { response = login, note = "login " + user.loginCount + string.Concat(user.reservedHappenings.Select(h => ", reserved happening parameter " + Users.Int(h, "happeningParamId", 0))) };
        }

        /// <summary>The SingleLoginModel of a stored user: the user, the one area, and the buildings kept.</summary>
        Dictionary<string, object> LoginModel(User u)
        {
            var login = City(u);
            lock (u.actions) login["happenings"] = u.startedHappenings.Values.Select(Happening).ToList();
            lock (u.actions) login["reservedHappenings"] = Reserve(u).Select(Json.Copy).ToList();
            login["user"] = UserTree(u);
            login["notice"] = u.presents.Count;
            login["setting"] = Json.Copy(u.setting);
            login["missions"] = Missions(u);
            lock (u.actions) login["scenes"] = u.scenes.Cast<object>().ToList();
            login["locks"] = new List<object>();
            login["events"] = RunningEvents();
            login["newsId"] = 0;
            login["totalPlayDayCount"] = u.loginCount;
            login["loginEvents"] = LoginEvents(u);
            login["shareReward"] = ShareReward(u);
            login["finishedCaptures"] = BookPageIds();
            return login;
        }

        /// <summary>The LoginModel part of a stored user's city: its one area and the buildings kept (the
        /// client computes the city; the stand-in keeps the actions and the buildings they start and complete).
        /// No happening is reserved here: only the user's own login reserves one (a visit, an attack or a match is not its city).</summary>
        Dictionary<string, object> City(User u)
        {
            List<object> buildings;
            lock (u.actions) buildings = u.buildings.Select(Json.Copy).ToList();
            return Map(
                "areas", new List<object> { Area(u) }.Concat(u.otherAreas.Select(x => Json.Copy(x.Where(e => e.Key != "buildings").ToDictionary(e => e.Key, e => e.Value)))).ToList(),
                "buildings", buildings,
                "reservedHappenings", new List<object>(),
                "happenings", new List<object>(),
                "version", 0,
                "happeningMaxNum", 1,
                "happeningCoefficient", 1,
                "finishedCaptures", new List<object>());
        }

        /// <summary>The happenings reserved for the user: while none is reserved or under way, the next of the
        /// master data's happening parameters in turn (a fire, a crime, a monster) is reserved to start a while
        /// after this login, with its reward.</summary>
        List<Dictionary<string, object>> Reserve(User u)
        {
            var parameters = m_server.master.Records("happening-params");
            if (u.reservedHappenings.Count == 0 && u.startedHappenings.Count == 0 && parameters.Count > 0)
                u.reservedHappenings.Add(Map(
                    "userHappeningId", ++u.lastHappeningId,
                    "happeningParamId", Users.Int((Dictionary<string, object>)parameters[(u.lastHappeningId - 1) % parameters.Count], "id", 1),
                    "startedAt", Wire.UnixTime(DateTime.UtcNow.AddSeconds(HappeningDelaySeconds)),
                    "randSeed", u.lastHappeningId,
                    "rewards", new List<object> { Map("type", "COIN", "value", 100) }));
            return u.reservedHappenings;
        }

        /// <summary>A happening under way as the client's HappeningModel reads it: on a building (its hash) or a monster
        /// (its cell, target, last move and the building it breaks), at its parameter's full hit points.</summary>
        object Happening(Dictionary<string, object> h)
        {
            var status = Map("hitPoint", Users.Int(m_server.master.Record("happening-params", Users.Int(h, "happeningParamId", 0)), "hitPoint", 0));
            foreach (var key in new[] { "buildingHash", "x", "y", "targetX", "targetY", "actBuildingHash" })
                if (h.TryGetValue(key, out var value)) status[key] = value;
            if (h.ContainsKey("x"))
                foreach (var key in new[] { "lastMovedAt", "lastAttackedAt" }) status[key] = h.GetValueOrDefault(key) ?? h["startedAt"];
            return Map("happeningType", h.ContainsKey("x") ? "MOVABLE" : "BUILDING",
                "userHappeningId", h["userHappeningId"], "happeningParamId", h["happeningParamId"], "randSeed", h["randSeed"],
                "rewards", Json.Copy(h["rewards"]), "startedAt", h["startedAt"], "attackValue", 0, "happeningStatus", status);
        }

        /// <summary>How long after a login a reserved happening starts.</summary>
        const int HappeningDelaySeconds = 30;

        static Dictionary<string, object> Area(User u)
        {
            return Map(
                "hash", u.areaHash,
                "areaId", u.areaId,
                "userId", u.id,
                "people", u.people,
                "lastPeople", u.people,
                "operatedAt", Now,
                "lastHappenedAt", Now,
                "fromX", u.fromX, "fromY", u.fromY, "toX", u.toX, "toY", u.toY);
        }

        /// <summary>The UserModel of a stored user, with its passport (isSetPassport false until the user
        /// sets one: the friend list's passport panels read it).</summary>
        static Dictionary<string, object> UserTree(User u)
        {
            var user = Map(
                "id", u.id,
                "name", u.name,
                "comment", u.comment,
                "companyId", u.companyId,
                "levelId", u.levelId,
                "vipLevelId", u.vipLevelId,
                "vipPoint", u.vipPoint,
                "gold", u.gold,
                "coin", u.coin,
                "point", u.point,
                "developmentPoint", u.developmentPoint,
                "areaId", u.areaId,
                "currentArea", u.areaHash,
                "birth", Json.Copy(u.birth),
                "rating", Map("id", u.ratingId, "point", u.ratingPoint),
                "passport", Json.Copy(u.passport),
                "attackerItems", Json.Copy(u.attackerItems),
                "items", Json.Copy(u.items));
            // a user made from a template without one gets the client's own default capacity
            if (u.capacity.Count > 0) user["capacity"] = Json.Copy(u.capacity);
            lock (u.actions) user["storages"] = u.storages.Select(Json.Copy).ToList();
            lock (u.actions) user["otherAreaBuilding"] = u.otherAreaBuilding.Select(Json.Copy).ToList();
            return user;
        }

        static List<object> Missions(User u)
        {
            lock (u.actions) return u.missions.Select(m => Json.Copy(m)).ToList();
        }

        /// <summary>/users/login-bonus: on the first login of a day, the day's bonus of the round
        /// (data/login-bonus.json, one reward a day), which goes into the user's present box; later the
        /// same day, no bonus (every field of LoginBonusModel is optional).</summary>
        ApiResult LoginBonus(ApiRequest r)
        {
            var user = r.user;
            var today = DateTime.UtcNow.Date;
            if (user == null || m_loginBonus.Count == 0 || user.lastBonusDay == today)
                return new ApiResult { response = Map("bonusList", new List<object>()) };
            lock (user.actions)
            {
                user.bonusDays++;
                user.lastBonusDay = today;
                int i = (user.bonusDays - 1) % m_loginBonus.Count, round = (user.bonusDays - 1) / m_loginBonus.Count + 1;
                var list = m_loginBonus.Select(x => (object)Map("reward", Json.Copy(x))).ToList();
                AddPresent(user, "Login bonus, day " + (i + 1), (Dictionary<string, object>)m_loginBonus[i]);
                return new ApiResult { response = Map("round", round, "i", i, "bonus", Json.Copy(list[i]), "bonusList", list), note = "bonus: day " + (i + 1) + " of round " + round };
            }
        }

        // ------------------------------------------------------------ the present box

        /// <summary>A reward put in the user's present box: the present's type is the reward's (PresentType
        /// matches RewardType), its value the amount, or "id,amount" for what has an id.</summary>
        static void AddPresent(User user, string description, Dictionary<string, object> reward)
        {
            var value = reward.ContainsKey("id") ? Users.Int(reward, "id", 0) + "," + Users.Int(reward, "value", 0) : Users.Int(reward, "value", 0).ToString();
            user.presents.Add(Map("id", ++user.lastPresentId, "description", description,
                "item", Map("type", Users.Str(reward, "type", "NONE"), "value", value), "createdAt", Now));
        }

        /// <summary>/user-present/index: the box from offset, at most limit presents.</summary>
        ApiResult PresentList(ApiRequest r)
        {
            if (r.user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            int offset = Convert.ToInt32(r.Raw("offset") ?? 0), limit = Convert.ToInt32(r.Raw("limit") ?? 0);
            lock (r.user.actions)
                return new ApiResult { response = r.user.presents.Skip(offset).Take(limit).Select(Json.Copy).ToList() };
        }

        /// <summary>/mob/message-reward, /mob-multi/message-reward: the rewards of the mob message
        /// (`mobMessageId`, from the mob master's mobMessages) given to the stored user, as a
        /// RewardWithEventModel with no events.</summary>
        ApiResult MobMessageReward(ApiRequest r)
        {
            var user = r.user;
            if (user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            var id = Convert.ToInt32(r.Raw("mobMessageId") ?? 0);
            var message = m_server.master.Records("mob-master").OfType<Dictionary<string, object>>()
                .SelectMany(m => (m.TryGetValue("mobMessages", out var l) ? l as List<object> : null) ?? new List<object>())
                .OfType<Dictionary<string, object>>().FirstOrDefault(m => Users.Int(m, "id", 0) == id);
            var rewards = (message != null && message.TryGetValue("rewards", out var rw) ? rw as List<object> : null) ?? new List<object>();
            lock (user.actions)
            {
                foreach (var reward in rewards.OfType<Dictionary<string, object>>())
                {
                    var amount = Users.Int(reward, "value", 0);
                    switch (Users.Str(reward, "type", ""))
                    {
                        case "COIN": user.coin += amount; break;
                        case "GOLD": user.gold += amount; break;
                        case "POINT": user.point += amount; break;
                    }
                }
            }
            return new ApiResult { response = Map("reward", Json.Copy(rewards), "events", new List<object>()), note = "mob message " + id + ": " + rewards.Count + " reward(s)" };
        }

        ApiResult AcceptPresent(ApiRequest r)
        {
            return Accept(r, Convert.ToInt32(r.Raw("userPresentId") ?? 0));
        }

        ApiResult AcceptAllPresents(ApiRequest r)
        {
            return Accept(r, null);
        }

        /// <summary>Takes one present (or all) out of the box: gold, battle points and coins are the server's to
        /// keep (the reply's currentGold gives the client its gold, its user the coin), items go to the user's items
        /// (an attacker, type SPECIALIST, to its attackerItems); buildings are recorded only (the client keeps those).
        /// The AcceptModel: how many were taken, what is left, and the user with its coin and items.</summary>
        ApiResult Accept(ApiRequest r, int? id)
        {
            var user = r.user;
            if (user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            lock (user.actions)
            {
                var taken = user.presents.Where(p => id == null || Users.Int(p, "id", 0) == id).ToList();
                foreach (var p in taken)
                {
                    var item = (Dictionary<string, object>)p["item"];
                    var amount = Convert.ToInt32(Users.Str(item, "value", "0").Split(',').Last());
                    switch (Users.Str(item, "type", ""))
                    {
                        case "GOLD": user.gold += amount; break;
                        case "POINT": user.point += amount; break;
                        case "COIN": user.coin += amount; break;
                        case "ITEM":
                            var itemId = Convert.ToInt32(Users.Str(item, "value", "0").Split(',')[0]);
                            AddItem(Users.Str(m_server.master.Record("item", itemId), "type", "") == "SPECIALIST" ? user.attackerItems : user.items, itemId, amount);
                            break;
                    }
                    user.presents.Remove(p);
                }
                var result = new ApiResult
                {
                    response = Map("acceptCount", taken.Count, "notice", user.presents.Count, "gifts", user.presents.Select(Json.Copy).ToList(), "user", UserTree(user)),
                    note = taken.Count + " present(s) taken, " + user.presents.Count + " left",
                };
                result.currentGold = user.gold;
                return result;
            }
        }

        /// <summary>Adds count (or takes, when negative) of the item to the user's items; false when the
        /// user holds too few to take.</summary>
        static bool AddItem(User user, int itemId, int count)
        {
            return AddItem(user.items, itemId, count);
        }

        /// <summary>The count of the item in that list (the user's items or its attackerItems) moved by count;
        /// false when it would fall below 0.</summary>
        static bool AddItem(List<object> items, int itemId, int count)
        {
            var held = items.OfType<Dictionary<string, object>>().FirstOrDefault(x => Users.Int(x, "itemId", 0) == itemId);
            var now = (held == null ? 0 : Users.Int(held, "count", 0)) + count;
            if (now < 0) return false;
            if (held == null) items.Add(held = Map("itemId", itemId));
            held["count"] = now;
            if (now == 0) items.Remove(held);
            return true;
        }

        // ------------------------------------------------------------ in the city

        ApiResult MultiPlayStatus(ApiRequest r)
        {
            return new ApiResult { response = Map("type", MultiStatus(r.user)) };
        }

        ApiResult PurchaseItemList(ApiRequest r)
        {
            // The products of data/gold-products.json; the billing stand-in never completes a purchase.
            return new ApiResult { response = Map("result", Map("shopList", m_goldProducts.Select(Json.Copy).ToList())) };
        }

        /// <summary>/user-friends/polling: "visitor" when someone is in the user's city (its social room)
        /// and the user is not there to greet them.</summary>
        ApiResult Polling(ApiRequest r)
        {
            var here = r.user == null ? new List<User>() : m_server.sockets.Users(SocialRoom(r.user.id));
            var visitor = here.Count > 0 && !here.Contains(r.user);
            var notifications = new List<object>();
            if (r.user != null)
                lock (r.user.notifications)
                {
                    notifications.AddRange(r.user.notifications);
                    r.user.notifications.Clear();
                }
            return new ApiResult
            {
                response = Map("visitor", visitor, "pollingInterval", 10, "events", new List<object>(), "users", notifications),
                note = visitor || notifications.Count > 0 ? "visitors: " + string.Join(",", here.Select(u => u.id)) + ", notifications: " + notifications.Count : null,
            };
        }

        /// <summary>/single-plays/execute: reads the ActionListModel with the program's own class, records
        /// each action for the user, keeps the buildings it starts and completes, and the coins and people
        /// the client reports. A match's actions keep their buildings in the match's list, not its status.</summary>
        ApiResult Execute(ApiRequest r, List<Dictionary<string, object>> match = null)
        {
            if (r.user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            var list = r.Raw("data") as Dictionary<string, object>;
            var actions = (list != null && list.TryGetValue("actions", out var a) ? a as List<object> : null) ?? new List<object>();
            string problem = null;
            int gold = r.user.gold;
            var answers = new List<object>();
            var actionType = Game.Type("President.Models.PresidentAction");
            // A PresidentAction takes its time from the program's TimeProvider as it is made.
            if (actionType != null && Game.canDeserialize && President.TimeProvider.defaultProvider != null)
            {
                try
                {
                    Game.ObjDeserialize(typeof(List<>).MakeGenericType(actionType), actions);
                }
                catch (Exception e)
                {
                    problem = " (not readable as PresidentActions: " + (e.InnerException ?? e).Message.Split('\n')[0] + ")";
                }
            }
            lock (r.user.actions)
            {
                foreach (var sent in actions.OfType<Dictionary<string, object>>())
                {
                    r.user.actions.Add(sent);
                    lock (match ?? r.user.actions) KeepBuilding(r.user, sent, answers, match);
                    // a Combined action's own (collects sent together) count each as if sent alone
                    var inner = Users.Str(sent, "action", "") == "Combined" && sent.TryGetValue("actions", out var all) ? all as List<object> : null;
                    foreach (var action in inner?.OfType<Dictionary<string, object>>() ?? new[] { sent })
                    {
                        // a mission started or finished: its record takes the time
                        var field = Users.Str(action, "action", "") == "Mission_start" ? "startedAt" : Users.Str(action, "action", "") == "Mission_complete" ? "completedAt" : null;
                        var mission = field == null ? null : r.user.missions.FirstOrDefault(m => Users.Str(m, "hash", "") == Users.Str(action, "hash", null));
                        if (mission != null) mission[field] = Now;
                        // a scene seen: no longer pending
                        if (Users.Str(action, "action", "") == "Scene_complete") r.user.scenes.Remove(Users.Int(action, "sceneId", 0));
                        // the level the client reached: the next login sends it
                        if (Users.Str(action, "action", "") == "User_levelup") r.user.levelId = Users.Int(action, "levelId", r.user.levelId);
                        r.user.developmentPoint += Users.Int(action, "diffDevelopmentPoint", 0);
                        CountCapture(r.user, action);
                    }
                }
            }
            var status = list != null && list.TryGetValue("status", out var s) ? s as Dictionary<string, object> : null;
            if (status != null && match == null)
            {
                r.user.coin = Users.Int(status, "coin", r.user.coin);
                r.user.people = Users.Int(status, "people", r.user.people);
            }
            var names = string.Join(",", actions.OfType<Dictionary<string, object>>().Select(x => Users.Str(x, "action", "?")));
            // an action paid in gold: the reply's currentGold gives the client what is left
            return new ApiResult { note = actions.Count + " action(s) " + names + problem, currentGold = r.user.gold != gold ? r.user.gold : -1, actions = answers.Count > 0 ? answers : null };
        }

        /// <summary>The city's buildings as the login reads them back: what each building action changes
        /// (a building started from the store's building at the action's time, completed, its build shortened by tickets
        /// (they are taken; completed when they cover the time left), collected, moved or rotated, levelled up, promoted (the promotion's building once completed), deleted,
        /// put in or taken out of storage, converted from storage, an item's production started and collected;
        /// a production started is answered with its made items, Product_upgrade, in answers), also inside a Combined action.
        /// No rule of the game is computed.</summary>
        void KeepBuilding(User user, Dictionary<string, object> action, List<object> answers = null, List<Dictionary<string, object>> buildings = null)
        {
            var storages = buildings == null ? null : user.matchStorages;
            buildings = buildings ?? user.buildings;
            var hash = Users.Str(action, "hash", null);
            var time = action.TryGetValue("time", out var t) ? t : Now;
            var building = buildings.FirstOrDefault(x => Users.Str(x, "hash", null) == hash);
            switch (Users.Str(action, "action", null))
            {
                case "Combined":
                    // the actions the client sent as one (its collects together): each kept as if sent alone
                    foreach (var inner in ((action.TryGetValue("actions", out var all) ? all : null) as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
                        KeepBuilding(user, inner, answers, storages == null ? null : buildings);
                    break;
                case "Building_create":
                    var store = m_server.master.Record("store-building", Users.Int(action, "storeBuildingId", 0));
                    if (store == null || hash == null) return;
                    buildings.Add(Map(
                        "hash", hash,
                        "userId", user.id,
                        "buildingId", Users.Int(store, "buildingId", 0),
                        "level", 1,
                        "x", Users.Int(action, "x", 0),
                        "y", Users.Int(action, "y", 0),
                        "rotation", action.TryGetValue("rotation", out var rot) && rot is bool b && b,
                        "buildStartedAt", time));
                    break;
                case "Building_complete":
                case "Building_completeWithGold":
                    if (building == null) return;
                    building["completedAt"] = time;
                    building["collectedAt"] = time;
                    user.gold -= Users.Int(action, "gold", 0);
                    break;
                case "Building_fasterCompleteWithTicket":
                    if (building == null) return;
                    foreach (var ticket in ((action.TryGetValue("items", out var used) ? used : null) as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
                        AddItem(user, Users.Int(ticket, "itemId", 0), -Users.Int(ticket, "count", 0));
                    building["buildStartedAt"] = action.TryGetValue("fastedStartedAt", out var fasted) ? fasted : time;
                    // tickets that cover the time left complete the building in this action (the client sends no
                    // Building_complete): its start moved back plus its param's build time (levelUpTime) is past
                    var built = BuildingParam(Users.Int(building, "buildingId", 0), Users.Int(building, "level", 1));
                    if (built != null && Convert.ToInt64(building["buildStartedAt"]) + Users.Int(built, "levelUpTime", 0) <= Convert.ToInt64(time))
                        building["completedAt"] = building["collectedAt"] = time;
                    break;
                case "Building_collect":
                    if (building != null) building["collectedAt"] = time;
                    break;
                case "Building_collectItem":
                    if (building == null) return;
                    building["collectedAt"] = action.TryGetValue("collectedAt", out var c) ? c : time;
                    AddItem(user, Users.Int(action, "itemId", 0), Users.Int(action, "count", 0));
                    break;
                case "Building_update":
                    foreach (var entry in ((action.TryGetValue("updates", out var u) ? u : null) as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
                    {
                        var moved = buildings.FirstOrDefault(x => Users.Str(x, "hash", null) == Users.Str(entry, "hash", ""));
                        if (moved == null) continue;
                        moved["x"] = Users.Int(entry, "x", 0);
                        moved["y"] = Users.Int(entry, "y", 0);
                        moved["rotation"] = entry.TryGetValue("rotation", out var r) && r is bool rb && rb;
                    }
                    break;
                case "Building_createLevelUp":
                case "Building_createLevelUpWithGold":
                    if (building != null) building["promotion"] = Map("type", "LEVEL_UP", "startedAt", time);
                    break;
                case "Building_completeLevelUp":
                case "Building_completeLevelUpWithGold":
                    if (building == null) return;
                    building.Remove("promotion");
                    building["level"] = Users.Int(building, "level", 1) + 1;
                    user.gold -= Users.Int(action, "gold", 0);
                    break;
                case "Building_createPromote":
                case "Building_createPromoteWithGold":
                    var promotion = m_server.master.Record("building-promotion", Users.Int(action, "buildingPromotionId", 0));
                    if (building == null || promotion == null) return;
                    user.gold -= Users.Int(action, "gold", 0);
                    lock (m_promoting) m_promoting[hash] = Users.Int(promotion, "buildingParamId", 0);
                    break;
                case "Building_completePromote":
                case "Building_completePromoteWithGold":
                    int paramId;
                    lock (m_promoting) if (building == null || !m_promoting.Remove(hash, out paramId)) return;
                    var param = m_server.master.Record("building-param", paramId);
                    building["buildingId"] = Users.Int(param, "buildingId", 0);
                    building["level"] = Users.Int(param, "level", 1);
                    user.gold -= Users.Int(action, "gold", 0);
                    break;
                case "Building_delete":
                    if (building != null) buildings.Remove(building);
                    break;
                case "Product_create":
                    var product = m_server.master.Record("building-product-item", Users.Int(action, "buildingProductItemId", 0));
                    if (building == null || product == null) return;
                    var made = Map("productItemId", Users.Int(product, "id", 0), "upgradeItems", new List<object> { Map("itemId", Users.Int(product, "itemId", 0), "count", Users.Int(product, "productCount", 1)) });
                    if (!(building.TryGetValue("productItem", out var queued) && queued is Dictionary<string, object> queue))
                        building["productItem"] = queue = Map("time", time, "productItems", new List<object>());
                    ((List<object>)queue["productItems"]).Add(made);
                    var upgrade = (Dictionary<string, object>)Json.Copy(action);
                    upgrade["action"] = "Product_upgrade";
                    upgrade.Remove("buildingProductItemId");
                    upgrade["productItems"] = Json.Copy(queue["productItems"]);
                    answers?.Add(upgrade);
                    break;
                case "Product_collect":
                    if (building == null || !(building.TryGetValue("productItem", out var held) && held is Dictionary<string, object> products)) return;
                    var items = (List<object>)products["productItems"];
                    foreach (var done in items.Take(Users.Int(action, "count", 0)).OfType<Dictionary<string, object>>().ToList())
                    {
                        foreach (var item in ((List<object>)done["upgradeItems"]).OfType<Dictionary<string, object>>())
                            AddItem(user, Users.Int(item, "itemId", 0), Users.Int(item, "count", 0));
                        items.Remove(done);
                    }
                    if (items.Count == 0) building.Remove("productItem");
                    break;
                case "Happening_create":
                case "Happening_movableCreate":
                case "Happening_cancel":
                case "Happening_prevention":
                    var id = Users.Int(action, "userHappeningId", 0);
                    var reserved = user.reservedHappenings.FirstOrDefault(x => Users.Int(x, "userHappeningId", 0) == id);
                    if (reserved == null) return;
                    user.reservedHappenings.Remove(reserved);
                    if (Users.Str(action, "action", null) == "Happening_create")
                        reserved["buildingHash"] = hash;
                    else if (Users.Str(action, "action", null) == "Happening_movableCreate")
                        foreach (var key in new[] { "x", "y", "targetX", "targetY" }) reserved[key] = Users.Int(action, key, 0);
                    else break;
                    reserved["startedAt"] = time;
                    user.startedHappenings[id] = reserved;
                    break;
                case "Happening_movableMoved":
                    // the monster's cell (the client ends it with Happening_movableFailed once it has walked to its target)
                    if (!user.startedHappenings.TryGetValue(Users.Int(action, "userHappeningId", 0), out var moving)) return;
                    moving["x"] = Users.Int(action, "x", 0);
                    moving["y"] = Users.Int(action, "y", 0);
                    moving["lastMovedAt"] = time;
                    break;
                case "Happening_movableDestroyStart":
                case "Happening_movableDestroyEnd":
                case "Happening_movableMoveDestroyed":
                    // the buildings the monster broke or passed through, by their hashes
                    if (!user.startedHappenings.TryGetValue(Users.Int(action, "userHappeningId", 0), out var monster)) return;
                    if (!(monster.TryGetValue("buildingHashes", out var hit) && hit is List<object> hits)) monster["buildingHashes"] = hits = new List<object>();
                    if (hash != null && !hits.Contains(hash)) hits.Add(hash);
                    // the building it stops at until it has broken it, and its move restarted then
                    if (Users.Str(action, "action", null) == "Happening_movableDestroyStart") { monster["actBuildingHash"] = hash; monster["lastAttackedAt"] = time; }
                    else if (Users.Str(action, "action", null) == "Happening_movableDestroyEnd") { monster.Remove("actBuildingHash"); monster["lastMovedAt"] = time; }
                    break;
                case "Happening_complete":
                case "Happening_failed":
                case "Happening_movableComplete":
                case "Happening_movableFailed":
                    var started = Users.Str(action, "action", "").StartsWith("Happening_movable")
                        ? user.startedHappenings.GetValueOrDefault(Users.Int(action, "userHappeningId", 0))
                        : user.startedHappenings.Values.FirstOrDefault(x => Users.Str(x, "buildingHash", null) == hash);
                    if (started == null) return;
                    user.startedHappenings.Remove(Users.Int(started, "userHappeningId", 0));
                    started[Users.Str(action, "action", "").EndsWith("omplete") ? "completedAt" : "failedAt"] = time;
                    user.finishedHappenings.Add(started);
                    break;
                case "User_sellItem":
                    AddItem(user, Users.Int(action, "itemId", 0), -Users.Int(action, "sellCount", 0));
                    break;
                case "Area_release":
                case "Area_extend":
                    KeepArea(user, action);
                    break;
                case "StorageBuilding_add":
                    if (building == null) return;
                    buildings.Remove(building);
                    Store(user, Users.Int(building, "buildingId", 0), Users.Int(building, "level", 1), 1, storages);
                    break;
                case "StorageBuilding_convert":
                    ConvertStored(user, action);
                    break;
                case "StorageBuilding_remove":
                    Store(user, Users.Int(action, "buildingId", 0), Users.Int(action, "level", 1), -1, storages);
                    buildings.Add(Map(
                        "hash", hash,
                        "userId", user.id,
                        "buildingId", Users.Int(action, "buildingId", 0),
                        "level", Users.Int(action, "level", 1),
                        "x", Users.Int(action, "x", 0),
                        "y", Users.Int(action, "y", 0),
                        "rotation", action.TryGetValue("rotation", out var sr) && sr is bool sb && sb,
                        "completedAt", time,
                        "collectedAt", time));
                    break;
            }
        }

        /// <summary>StorageBuilding_convert: the stored buildings converted leave the storage for the items of their
        /// parameter's convertItems.</summary>
        void ConvertStored(User user, Dictionary<string, object> action)
        {
            int buildingId = Users.Int(action, "buildingId", 0), level = Users.Int(action, "level", 1), count = Users.Int(action, "count", 0);
            Store(user, buildingId, level, -count);
            var param = BuildingParam(buildingId, level);
            foreach (var item in ((param != null && param.TryGetValue("convertItems", out var c) ? c : null) as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
                if (Users.Str(item, "type", null) == "ITEM") AddItem(user, Users.Int(item, "id", 0), Users.Int(item, "value", 0) * count);
        }

        /// <summary>The master data's building-param of a building at a level, or null.</summary>
        Dictionary<string, object> BuildingParam(int buildingId, int level)
        {
            return m_server.master.Records("building-param").OfType<Dictionary<string, object>>()
                .FirstOrDefault(p => Users.Int(p, "buildingId", 0) == buildingId && Users.Int(p, "level", 0) == level);
        }

        /// <summary>Counts a building (by building and level) into or out of the user's storage (or the match's).</summary>
        static void Store(User user, int buildingId, int level, int count, List<Dictionary<string, object>> storages = null)
        {
            storages = storages ?? user.storages;
            var stored = storages.FirstOrDefault(x => Users.Int(x, "buildingId", 0) == buildingId && Users.Int(x, "level", 0) == level);
            if (stored == null) storages.Add(stored = Map("buildingId", buildingId, "level", level, "count", 0));
            stored["count"] = Users.Int(stored, "count", 0) + count;
            if (Users.Int(stored, "count", 0) <= 0) storages.Remove(stored);
        }

        ApiResult CrashReport(ApiRequest r)
        {
            var data = r.Raw("data") as string ?? "";
            var firstLine = data.Split('\n')[0];
            return new ApiResult { response = Map("time", Now), note = "crash: " + (firstLine.Length > 200 ? firstLine.Substring(0, 200) : firstLine) };
        }

        /// <summary>/user-missions/index: the user's missions not finished yet (the client adds those it has not got).</summary>
        ApiResult MissionList(ApiRequest r)
        {
            if (r.user == null)
                return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
            return new ApiResult { response = Missions(r.user).OfType<Dictionary<string, object>>().Where(m => !m.ContainsKey("completedAt")).Cast<object>().ToList() };
        }

        ApiResult Achievement(ApiRequest r)
        {
            return new ApiResult { response = Map("completedAchievements", new List<object>()) };
        }
    }
}
