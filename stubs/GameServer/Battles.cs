// Stand-in for the game's server: the battles' answers. An attack goes to another user's city: the
// attacker gets a rival among the other users, a socket for the attack, the rival's city, and at the
// end a result computed from the counts it reports; the attacked user finds it in its attack log (and
// its replay: the actions recorded). A multiplay (PvP) match starts when as many users as the
// tournament (data/tournaments.json) holds have entered it: the server makes their multiplay area and
// tells their matching sockets; the area's socket carries the players' actions, and the finish ranks
// the players by the people each one reports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        class Attack
        {
            public int id;
            public User attacker;
            public User target;
            public DateTime at;
            public bool finished;
            /// <summary>The attacked user's login has shown it in the attack log.</summary>
            public bool shown;
            public readonly List<object> actions = new List<object>();
        }

        class MultiArea
        {
            public int id;
            public Dictionary<string, object> tournament;
            public List<User> users;
            /// <summary>A team match's (the tournament's isTeam): the first half of its users is one team.</summary>
            public bool isTeam;
            public DateTime startAt;
            public DateTime endAt;
            public readonly HashSet<int> finished = new HashSet<int>();
            /// <summary>The match's buildings: each player's head office and what the players build in the match.</summary>
            public readonly List<Dictionary<string, object>> buildings = new List<Dictionary<string, object>>();
            /// <summary>The buyouts completed (each Buyout_complete's buyoutHash): every client sends one, the first counts.</summary>
            public readonly HashSet<string> buyoutsCompleted = new HashSet<string>();
            /// <summary>The team that bought every head office (a Team_finish's buyout), 0 for none.</summary>
            public int buyoutTeamId;
        }

        /// <summary>The head office's building (its type isHead) each player of a match holds.</summary>
        const int HeadOfficeBuildingId = 11;

        readonly List<Attack> m_attacks = new List<Attack>();
        readonly List<Dictionary<string, object>> m_tournaments = new List<Dictionary<string, object>>();
        /// <summary>The users waiting in each tournament's matching, in the order they entered.</summary>
        readonly Dictionary<int, List<User>> m_matching = new Dictionary<int, List<User>>();
        readonly List<MultiArea> m_multiAreas = new List<MultiArea>();
        readonly object m_battleLock = new object();

        void AddBattleRoutes()
        {
            var file = Path.Combine(m_server.dataDirectory, "tournaments.json");
            if (File.Exists(file)) m_tournaments.AddRange(((List<object>)Json.Parse(File.ReadAllText(file))).OfType<Dictionary<string, object>>());

            m_routes["/attack/entry"] = AttackEntry;
            m_routes["/attack/bind"] = PrepareAttack;
            m_routes["/attack/join"] = JoinAttack;
            m_routes["/attack/show"] = ShowRivalCity;
            m_routes["/attack-plays/execute"] = ExecuteAttack;
            m_routes["/attack/result"] = AttackFinish;
            m_routes["/attack/log"] = AttackLog;
            m_routes["/attack/replay"] = ShowReplay;

            m_routes["/multis/index"] = TournamentList;
            m_routes["/user-matchings/stock-capacity"] = DeckCostLimit;
            m_routes["/user-matchings/setup"] = MatchingSetup;
            m_routes["/multi-plays/prepare"] = PrepareMatchmake;
            m_routes["/user-matchings/entry"] = MatchingEntry;
            m_routes["/user-matchings/refresh"] = MatchingRefresh;
            m_routes["/user-matchings/cancel"] = MatchingCancel;
            m_routes["/multi-areas/show"] = GetMultiArea;
            m_routes["/multi-plays/bind"] = PrepareMulti;
            m_routes["/user-multi-areas/show"] = MultiLogin;
            m_routes["/multi-plays/execute"] = ExecuteInMatch;
            m_routes["/multi-areas/city-log"] = MultiLog;
            m_routes["/user-multi-areas/reward"] = MultiFinish;
            AddTeamRoutes();
        }

        // ------------------------------------------------------------ attack

        /// <summary>/attack/entry: the rival, among the other users (the next one at each retry), or the
        /// one the user takes revenge on.</summary>
        ApiResult AttackEntry(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            User rival;
            if (r.Raw("targetUserId") != null)
            {
                rival = m_server.users.ById(IntParam(r, "targetUserId"));
            }
            else
            {
                var rivals = Others(r.user).Where(x => !r.user.blocks.Contains(x.id)).ToList();
                rival = rivals.Count == 0 ? null : rivals[IntParam(r, "retryCount") % rivals.Count];
            }
            if (rival == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no rival city") };
            return new ApiResult { response = Relation(rival, r.user), note = "rival " + rival.id };
        }

        static string AttackRoom(User attacker)
        {
            return "attack:" + attacker.id;
        }

        ApiResult PrepareAttack(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            return new ApiResult { response = m_server.sockets.Setting(r.user, AttackRoom(r.user)), note = AttackRoom(r.user) };
        }

        /// <summary>/attack/join: the JoinAttackMsg the client waits for on its socket.</summary>
        ApiResult JoinAttack(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            m_server.sockets.SendTo(r.user, AttackRoom(r.user), Sockets.Msg(Sockets.MESSAGE_JOIN_ATTACK));
            return new ApiResult { note = "joined " + AttackRoom(r.user) };
        }

        /// <summary>/attack/show: the rival's city, and a new attack on it.</summary>
        ApiResult ShowRivalCity(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var target = m_server.users.ById(IntParam(r, "userId"));
            if (target == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown user " + r.Raw("userId")) };
            Attack attack;
            lock (m_battleLock)
            {
                attack = new Attack { id = m_attacks.Count + 1, attacker = r.user, target = target, at = DateTime.UtcNow };
                m_attacks.Add(attack);
            }
            var city = City(target);
            city["self"] = UserTree(target);
            city["userAttackId"] = attack.id;
            return new ApiResult { response = city, note = "attack " + attack.id + " on user " + target.id };
        }

        Attack CurrentAttack(User attacker)
        {
            lock (m_battleLock) return m_attacks.LastOrDefault(a => a.attacker == attacker && !a.finished);
        }

        /// <summary>/attack-plays/execute: recorded for the attack's replay. The attack's room holds the attacker
        /// alone, who ran them already: none goes back (the client ran its put again). Each Attacker_put uses up one of
        /// the user's attacker items.</summary>
        ApiResult ExecuteAttack(ApiRequest r)
        {
            var result = Execute(r);
            var attack = r.user == null ? null : CurrentAttack(r.user);
            var actions = (r.Raw("data") as Dictionary<string, object>)?.GetValueOrDefault("actions") as List<object>;
            if (attack != null && actions != null)
                lock (attack.actions) attack.actions.AddRange(actions);
            if (r.user != null && actions != null)
                lock (r.user.actions)
                    foreach (var put in actions.OfType<Dictionary<string, object>>().Where(a => Users.Str(a, "action", "") == "Attacker_put"))
                    {
                        var item = r.user.attackerItems.OfType<Dictionary<string, object>>().FirstOrDefault(i => Users.Int(i, "itemId", 0) == Users.Int(put, "itemId", -1));
                        if (item != null) item["count"] = Math.Max(0, Users.Int(item, "count", 0) - 1);
                    }
            return result;
        }

        /// <summary>/attack/result: the buildings the attacker reports destroyed, of the attackable ones;
        /// a star for each third of them; the coin its attackers collected (Attacker_collectCoin).</summary>
        ApiResult AttackFinish(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            Attack attack;
            lock (m_battleLock) attack = m_attacks.FirstOrDefault(a => a.id == IntParam(r, "userAttackId") && a.attacker == r.user);
            if (attack == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown attack " + r.Raw("userAttackId")) };
            attack.finished = true;
            var max = Math.Max(1, IntParam(r, "maxBuildingNum"));
            var destroyed = Math.Min(max, IntParam(r, "attackBuildingNum"));
            var stars = 3 * destroyed / max;
            int coin;
            lock (attack.actions)
                coin = Enumerable.Sum(attack.actions.OfType<Dictionary<string, object>>().Where(a => Users.Str(a, "action", "") == "Attacker_collectCoin"), a => Users.Int(a, "collectedCoin", 0));
            return new ApiResult
            {
                response = Map("rank", stars, "buildingsAttackedCount", destroyed, "itemsAcquired", new List<object> { Map("type", "COIN", "value", coin) }, "star", stars),
                note = "attack " + attack.id + ": " + destroyed + "/" + max + ", " + stars + " star(s), " + coin + " coin",
            };
        }

        /// <summary>/attack/log: the attacks on the user's city, newest first, each with what it took from the city (a
        /// loss, negative): the coin its attackers collected (Attacker_collectCoin), the development points its actions
        /// gained.</summary>
        ApiResult AttackLog(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            List<Attack> attacks;
            lock (m_battleLock) attacks = m_attacks.Where(a => a.target == r.user && a.finished).OrderByDescending(a => a.at).ToList();
            if (Convert.ToBoolean(r.Raw("login") ?? false))
                foreach (var a in attacks) a.shown = true;
            var logs = attacks.Select(a => (object)Map(
                "user", Relation(a.attacker, r.user),
                "userAttackId", a.id,
                "attackTime", Wire.UnixTime(a.at),
                "developPoint", -Taken(a, "", "diffDevelopmentPoint"),
                "coin", -Taken(a, "Attacker_collectCoin", "collectedCoin"),
                "items", new List<object>())).ToList();
            return new ApiResult { response = logs, note = logs.Count + " attack(s)" };
        }

        /// <summary>The sum of that field over the attack's actions (those of that name, or all for "").</summary>
        static int Taken(Attack attack, string action, string field)
        {
            lock (attack.actions)
                return Enumerable.Sum(attack.actions.OfType<Dictionary<string, object>>().Where(a => action == "" || Users.Str(a, "action", "") == action), a => Users.Int(a, field, 0));
        }

        /// <summary>The user's city was attacked since its attack log was last shown at a login.</summary>
        bool AttackedSinceLogin(User u)
        {
            lock (m_battleLock) return m_attacks.Any(a => a.target == u && a.finished && !a.shown);
        }

        /// <summary>The attacked user's login while an attack on its city runs: the attack's room hears
        /// Attacker_ownerLogin (the owner's return ends the attack).</summary>
        void TellOwnerLogin(User u)
        {
            List<Attack> running;
            lock (m_battleLock) running = m_attacks.Where(a => a.target == u && !a.finished).ToList();
            foreach (var a in running)
                m_server.sockets.Send(AttackRoom(a.attacker), Sockets.Msg(Sockets.ACTION, "am",
                    new List<object> { Map("action", "Attacker_ownerLogin", "userId", u.id, "time", Now) }));
        }

        /// <summary>/attack/replay: the attacked city and the attack's recorded actions.</summary>
        ApiResult ShowReplay(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            Attack attack;
            lock (m_battleLock) attack = m_attacks.FirstOrDefault(a => a.id == IntParam(r, "userAttackId"));
            if (attack == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown attack " + r.Raw("userAttackId")) };
            var city = City(attack.target);
            city["self"] = UserTree(attack.target);
            city["userAttackId"] = attack.id;
            lock (attack.actions) city["actions"] = attack.actions.ToList();
            city["attackerUserId"] = attack.attacker.id;
            return new ApiResult { response = city, note = "replay of attack " + attack.id };
        }

        // ------------------------------------------------------------ multiplay: matching

        Dictionary<string, object> Tournament(int id)
        {
            return m_tournaments.FirstOrDefault(t => Users.Int(t, "id", 0) == id);
        }

        ApiResult TournamentList(ApiRequest r)
        {
            return new ApiResult { response = m_tournaments.Select(t => (object)Json.Copy(t)).ToList() };
        }

        /// <summary>/user-matchings/stock-capacity: the user's deck cost limit; nothing in other areas or camps.</summary>
        ApiResult DeckCostLimit(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            return new ApiResult { response = Map("capacity", r.user.deckCostLimit, "otherAreaBuildings", new List<object>(), "stockBuildings", new List<object>()) };
        }

        /// <summary>/user-matchings/setup: the matching's "info" the client hands to the entry: here the
        /// tournament's id. The deck (its city buildings by hash, its stored ones by parameter and count) becomes
        /// the storage the match holds.</summary>
        ApiResult MatchingSetup(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            if (Tournament(IntParam(r, "multiId")) == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown tournament " + r.Raw("multiId")) };
            lock (r.user.actions)
            {
                r.user.matchStorages.Clear();
                foreach (var entry in ((r.Raw("deck") as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>())
                {
                    var building = entry.ContainsKey("hash") ? r.user.buildings.FirstOrDefault(x => Users.Str(x, "hash", null) == Users.Str(entry, "hash", ""))
                        : m_server.master.Record("building-param", Users.Int(entry, "buildingParamId", 0));
                    if (building != null)
                        Store(r.user, Users.Int(building, "buildingId", 0), Users.Int(building, "level", 1), Users.Int(entry, "count", 1), r.user.matchStorages);
                }
            }
            return new ApiResult { response = IntParam(r, "multiId").ToString(), note = "deck of " + ((r.Raw("deck") as List<object>)?.Count ?? 0) };
        }

        static string MatchingRoom(User u)
        {
            return "matching:" + u.id;
        }

        ApiResult PrepareMatchmake(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            return new ApiResult { response = m_server.sockets.Setting(r.user, MatchingRoom(r.user)), note = MatchingRoom(r.user) };
        }

        /// <summary>The MatchMakingModel of a tournament's matching: its users in their slots.</summary>
        Dictionary<string, object> MatchMaking(Dictionary<string, object> tournament, List<User> users)
        {
            var capacity = Users.Int(tournament, "capacity", 2);
            var slots = users.Select(u => u == null ? null : (object)Map(
                "id", u.id,
                "name", u.name,
                "passport", Json.Copy(u.passport),
                "rating", Map("id", u.ratingId, "point", u.ratingPoint),
                "rank", u.levelId,
                "comment", u.comment)).ToList();
            while (slots.Count < capacity) slots.Add(null);
            return Map("multi", Json.Copy(tournament), "users", slots, "interval", 0);
        }

        List<User> Queue(int tournamentId)
        {
            List<User> queue;
            if (!m_matching.TryGetValue(tournamentId, out queue)) m_matching[tournamentId] = queue = new List<User>();
            return queue;
        }

        /// <summary>/user-matchings/entry: the user waits in the tournament's matching; once it holds as
        /// many users as the tournament, they get their multiplay area (MatchingCompleteMsg).</summary>
        ApiResult MatchingEntry(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var tournamentId = IntParam(r, "multiId");
            var tournament = Tournament(tournamentId);
            if (tournament == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown tournament " + tournamentId) };
            List<User> waiting;
            MultiArea area = null;
            lock (m_battleLock)
            {
                foreach (var q in m_matching.Values) q.Remove(r.user);
                var queue = Queue(tournamentId);
                queue.AddRange(Entering(r.user, queue));
                waiting = queue.ToList();
                if (queue.Count >= Users.Int(tournament, "capacity", 2))
                {
                    var now = DateTime.UtcNow;
                    area = new MultiArea
                    {
                        id = m_multiAreas.Count + 1,
                        tournament = tournament,
                        users = Matched(tournament, queue),
                        isTeam = Convert.ToBoolean(tournament.GetValueOrDefault("isTeam") ?? false),
                        startAt = now,
                        endAt = now.AddSeconds(Users.Int(tournament, "time", 300)),
                    };
                    // each player's head office, at the far corner of its area (apart from the others, two along y, where the
                    // match's camera reaches, and a team match's other two beside them along x)
                    foreach (var u in area.users)
                        area.buildings.Add(Map(
                            "hash", "head-" + area.id + "-" + u.id,
                            "userId", u.id,
                            "buildingId", HeadOfficeBuildingId,
                            "level", 1,
                            "x", u.toX - 2 - 3 * (area.users.IndexOf(u) / 2),
                            "y", u.toY - 2 - 3 * (area.users.IndexOf(u) % 2),
                            "rotation", false,
                            "buildStartedAt", Wire.UnixTime(now),
                            "completedAt", Wire.UnixTime(now),
                            "collectedAt", Wire.UnixTime(now)));
                    m_multiAreas.Add(area);
                    queue.RemoveAll(area.users.Contains);
                }
            }
            var result = new ApiResult { response = MatchMaking(tournament, waiting), note = "tournament " + tournamentId + ": " + waiting.Count + " waiting" };
            foreach (var u in waiting.Where(u => u != r.user))
                m_server.sockets.SendTo(u, MatchingRoom(u), Sockets.Msg(Sockets.REFRESH));
            if (area != null)
            {
                var room = Map("id", area.id, "users", area.users.Select(u => (object)UserTree(u)).ToList());
                foreach (var u in area.users)
                    m_server.sockets.SendTo(u, MatchingRoom(u), Sockets.Msg(Sockets.COMPLETE_MATCHING, "room", room));
                result.note += ", multiplay area " + area.id;
            }
            return result;
        }

        ApiResult MatchingRefresh(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var party = PartyOf(r.user);
            if (party != null) return new ApiResult { response = PartyMatching(party) };
            lock (m_battleLock)
            {
                foreach (var kv in m_matching)
                    if (kv.Value.Contains(r.user)) return new ApiResult { response = MatchMaking(Tournament(kv.Key), kv.Value.ToList()) };
            }
            return new ApiResult { response = null, error = Error("NON_CRITICAL", "not matching") };
        }

        ApiResult MatchingCancel(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            lock (m_battleLock)
            {
                foreach (var q in m_matching.Values) q.Remove(r.user);
                foreach (var p in m_parties) p.users.Remove(r.user);
            }
            return new ApiResult { response = Map("time", Now) };
        }

        /// <summary>The status /multi-plays/show reports: matching, playing in an area not finished, or none.</summary>
        string MultiStatus(User u)
        {
            if (u == null) return "NONE";
            lock (m_battleLock)
            {
                if (m_matching.Values.Any(q => q.Contains(u))) return "MATCHING";
                if (CurrentMultiArea(u) != null) return "PLAYING";
            }
            return "NONE";
        }

        MultiArea CurrentMultiArea(User u)
        {
            lock (m_battleLock) return m_multiAreas.LastOrDefault(a => a.users.Contains(u) && !a.finished.Contains(u.id));
        }

        // ------------------------------------------------------------ multiplay: the area

        MultiArea MultiAreaOf(ApiRequest r)
        {
            var id = IntParam(r, "multiAreaId");
            lock (m_battleLock) return m_multiAreas.FirstOrDefault(a => a.id == id && a.users.Contains(r.user));
        }

        static string MultiRoom(MultiArea area)
        {
            return "multi:" + area.id;
        }

        ApiResult GetMultiArea(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var area = CurrentMultiArea(r.user);
            if (area == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no multiplay area") };
            return new ApiResult { response = Map("id", area.id, "users", area.users.Select(u => (object)UserTree(u)).ToList()) };
        }

        ApiResult PrepareMulti(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var area = MultiAreaOf(r);
            if (area == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown multiplay area " + r.Raw("multiAreaId")) };
            return new ApiResult { response = m_server.sockets.Setting(r.user, MultiRoom(area)), note = MultiRoom(area) };
        }

        /// <summary>/user-multi-areas/show: the multiplay area: each player's area, the head offices and the match's buildings
        /// (none of a city's, no happening reserved), the others, the tournament's coin to play with, its deck as its storage,
        /// and the area's times.</summary>
        ApiResult MultiLogin(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var area = MultiAreaOf(r);
            if (area == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown multiplay area " + r.Raw("multiAreaId")) };
            var coin = Users.Int(area.tournament, "coin", 0);
            Func<User, Dictionary<string, object>> player = u =>
            {
                var tree = UserTree(u);
                tree["coin"] = coin;
                lock (u.actions) tree["storages"] = u.matchStorages.Select(Json.Copy).ToList();
                return tree;
            };
            var login = City(r.user);
            // each player's area in the match starts with none of its city's people (nor their lastPeople, which holds
            // back the client's User_updateLastPeople, and with it the rank tabs, until the people pass it)
            login["areas"] = area.users.Select(u => { var a = Area(u); a["people"] = 0; a["lastPeople"] = 0; return (object)a; }).ToList();
            login["user"] = player(r.user);
            login["notice"] = 0;
            login["setting"] = Json.Copy(r.user.setting);
            login["multiAreaId"] = area.id;
            // the part each player holds: a rival's building inside it may be bought out
            login["inviolableAreas"] = area.users.Select(u => (object)Map(
                "userId", u.id, "x", u.fromX, "y", u.fromY, "width", u.toX - u.fromX + 1, "height", u.toY - u.fromY + 1)).ToList();
            lock (area.buildings) login["buildings"] = area.buildings.Select(Json.Copy).ToList();
            login["others"] = area.users.Where(u => u != r.user).Select(u => (object)player(u)).ToList();
            login["areaSetting"] = Map(
                "startAt", Wire.UnixTime(area.startAt),
                "timeScale", Users.Int(area.tournament, "timeScale", 1),
                "endAt", Wire.UnixTime(area.endAt),
                "teamBattle", area.isTeam);
            if (area.isTeam) login["teams"] = Teams(area);
            // no progress kept yet: the team progress counts from the match's start
            if (area.isTeam) login["lastProgressAt"] = Wire.UnixTime(area.startAt);
            return new ApiResult { response = login, note = "multiplay area " + area.id };
        }

        /// <summary>/multi-plays/execute: as /social-plays/execute, but a buyout completes once: every client completes
        /// each buyout (its calculators run every player's), and a completion already made goes back to its sender alone
        /// as an ErrorAction (IGNORE) of its actionHash, not to the room. A Team_finish keeps the team that bought every
        /// head office. The buildings the actions start and complete are the match's (its next show), not the user's city's.</summary>
        ApiResult ExecuteInMatch(ApiRequest r)
        {
            var area = r.user == null ? null : CurrentMultiArea(r.user);
            var actions = ((r.Raw("data") as Dictionary<string, object>)?.GetValueOrDefault("actions") as List<object>) ?? new List<object>();
            var repeated = new List<object>();
            if (area != null)
                lock (m_battleLock)
                    foreach (var action in actions.OfType<Dictionary<string, object>>().ToList())
                    {
                        var type = Users.Str(action, "action", "");
                        if (type == "Team_finish" && action.GetValueOrDefault("buyout") is Dictionary<string, object> buyout && Users.Int(buyout, "teamId", 0) != 0)
                            area.buyoutTeamId = Users.Int(buyout, "teamId", 0);
                        if ((type == "Buyout_complete" || type == "Buyout_completeByUser") && !area.buyoutsCompleted.Add(Users.Str(action, "buyoutHash", "")))
                        {
                            actions.Remove(action);
                            repeated.Add(Map("action", "Error", "actionHash", action.GetValueOrDefault("actionHash"), "userId", action.GetValueOrDefault("userId"),
                                "time", action.GetValueOrDefault("time"), "status", (int)President.ErrorAction.ERRORSTATUS.IGNORE, "message", "the buyout was completed already"));
                        }
                    }
            var match = area?.buildings ?? new List<Dictionary<string, object>>();
            if (repeated.Count == 0) return ExecuteInRoom(r, match);
            m_server.sockets.SendTo(r.user, MultiRoom(area), Sockets.Msg(Sockets.ACTION, "am", repeated));
            var result = actions.Count > 0 ? ExecuteInRoom(r, match) : new ApiResult { note = "0 action(s)" };
            result.note += ", " + repeated.Count + " buyout(s) completed already: an ErrorAction back";
            return result;
        }

        /// <summary>The match's rating points (the winner gains 20, the others lose 10, down to 0); the rating goes up
        /// at its upPoint and down below the one under it's downPoint (at 0 where that is 0), as the result shows it.</summary>
        void Rate(User u, bool won)
        {
            u.ratingPoint = Math.Max(0, u.ratingPoint + (won ? 20 : -10));
            var ratings = m_server.master.Records("rating").OfType<Dictionary<string, object>>().ToDictionary(x => Users.Int(x, "id", 0));
            while (ratings.TryGetValue(u.ratingId + 1, out _) && ratings.TryGetValue(u.ratingId, out var now) && u.ratingPoint >= Users.Int(now, "upPoint", 0))
                u.ratingId++;
            while (ratings.TryGetValue(u.ratingId - 1, out var prev)
                && (u.ratingPoint < Users.Int(prev, "downPoint", 0) || (u.ratingPoint == 0 && Users.Int(prev, "downPoint", 0) == 0)))
                u.ratingId--;
        }

        /// <summary>The tournament's rewards for the rank (BattleRewardModels), paid to the user: its battle points
        /// (POINT) and coin kept.</summary>
        List<object> PayRewards(User u, Dictionary<string, object> tournament, int rank)
        {
            var rewards = ((tournament.GetValueOrDefault("rewards") as List<object>) ?? new List<object>()).OfType<Dictionary<string, object>>()
                .Where(x => Users.Int(x, "rank", 0) == rank).ToList();
            lock (u.actions)
                foreach (var reward in rewards.Select(x => x.GetValueOrDefault("reward") as Dictionary<string, object>).Where(x => x != null))
                    switch (Users.Str(reward, "type", ""))
                    {
                        case "POINT": u.point += Users.Int(reward, "value", 0); break;
                        case "COIN": u.coin += Users.Int(reward, "value", 0); break;
                    }
            return rewards.Select(x => (object)Json.Copy(x)).ToList();
        }

        ApiResult MultiLog(ApiRequest r)
        {
            return new ApiResult { response = Map("logs", new List<object>()) };
        }

        /// <summary>/user-multi-areas/reward: the players ranked by the people the client reports for
        /// each one's area (the "result"); the tournament's rewards for the user's rank.</summary>
        ApiResult MultiFinish(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var area = CurrentMultiArea(r.user);
            if (area == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no multiplay area") };
            var people = new Dictionary<int, int>();
            foreach (var a in (r.Raw("result") as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
                people[Users.Int(a, "userId", 0)] = Users.Int(a, "people", 0);
            var ranked = area.users.OrderByDescending(u => people.GetValueOrDefault(u.id)).ToList();
            var ranks = ranked.Select((u, i) => (object)Map(
                "id", u.id,
                "name", u.name,
                "people", people.GetValueOrDefault(u.id),
                "coin", 0,
                "areaId", u.areaId,
                "passport", Json.Copy(u.passport),
                "follow", r.user.follows.Contains(u.id),
                "follower", u.follows.Contains(r.user.id),
                "rank", i + 1)).ToList();
            lock (m_battleLock) area.finished.Add(r.user.id);
            var rank = ranked.IndexOf(r.user) + 1;
            var beforeRate = Map("id", r.user.ratingId, "point", r.user.ratingPoint);
            Rate(r.user, rank == 1);
            return new ApiResult
            {
                response = Map("ranks", ranks, "rank", rank, "rewards", PayRewards(r.user, area.tournament, rank),
                    "beforeRate", beforeRate, "afterRate", Map("id", r.user.ratingId, "point", r.user.ratingPoint)),
                note = "multiplay area " + area.id + ": rank " + rank + " of " + ranked.Count,
            };
        }
    }
}
