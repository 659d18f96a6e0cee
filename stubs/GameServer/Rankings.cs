// Stand-in for the game's server: the week's ranking (its end, last week's list, the result shown at
// the next login), the picture book of captured mobs (data/capture-book.json: its pages, their targets,
// each target's goals and rewards) and the screenshot share's reward.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>When the ranking's week ends (next Monday); once past, the week's points become last
        /// week's and each user is shown its result at its next login.</summary>
        public DateTime weekEndAt = NextMonday(DateTime.UtcNow);

        List<object> m_book;
        Dictionary<string, object> m_rankingRewards;

        void AddRankingRoutes()
        {
            m_routes["/ranking/result"] = RankingResult;
            m_routes["/capture-achievement/progress"] = BookPage;
            m_routes["/capture-achievement/reward"] = BookReward;
            m_book = ReadData("capture-book.json") as List<object> ?? new List<object>();
            m_rankingRewards = ReadData("ranking-rewards.json") as Dictionary<string, object> ?? new Dictionary<string, object>();
        }

        object ReadData(string name)
        {
            var path = Path.Combine(m_server.dataDirectory, name);
            return File.Exists(path) ? Json.Parse(File.ReadAllText(path)) : null;
        }

        static DateTime NextMonday(DateTime now)
        {
            var days = ((int)DayOfWeek.Monday - (int)now.Date.DayOfWeek + 7) % 7;
            return now.Date.AddDays(days == 0 ? 7 : days);
        }

        // ------------------------------------------------------------ the week's ranking

        /// <summary>Ends the week once its end is past: every user's points of the week become last
        /// week's, and its result waits for its next login.</summary>
        void CloseWeek()
        {
            lock (m_server.users)
            {
                if (DateTime.UtcNow < weekEndAt) return;
                foreach (var u in m_server.users.All())
                {
                    u.lastWeekPoint = u.developmentPoint - u.weekStartPoint;
                    u.weekStartPoint = u.developmentPoint;
                    u.weekResultPending = true;
                }
                weekEndAt = NextMonday(DateTime.UtcNow);
            }
        }

        /// <summary>The login's loginEvents: 1 (the attack log) when the city was attacked since the log was
        /// last shown, 2 (the ranking's result) while the user's last week waits.</summary>
        List<object> LoginEvents(User u)
        {
            CloseWeek();
            var events = new List<object>();
            if (AttackedSinceLogin(u)) events.Add((int)President.Models.SingleLoginModel.EventType.REQUEST_SHOW_ATTACK_LOG);
            if (u.weekResultPending) events.Add((int)President.Models.SingleLoginModel.EventType.REQUEST_SHOW_RANKING);
            return events;
        }

        static int WeekPoint(User u, bool lastWeek)
        {
            return lastWeek ? u.lastWeekPoint : u.developmentPoint - u.weekStartPoint;
        }

        /// <summary>The reward band (individualRewards, winTeamRewards or loseTeamRewards) that holds the rank.</summary>
        List<object> RankRewards(string table, int rank)
        {
            var bands = m_rankingRewards.TryGetValue(table, out var t) ? t as List<object> : null;
            var band = bands?.OfType<Dictionary<string, object>>().FirstOrDefault(b => Users.Int(b, "minRank", 0) <= rank && rank <= Users.Int(b, "maxRank", 0));
            return band != null && band.TryGetValue("rewards", out var rw) ? ((List<object>)Json.Copy(rw)) : new List<object>();
        }

        /// <summary>/ranking/result: last week's result: each company's points, the user's rank among all
        /// users, and its reward (the individual band of its rank, put in its present box).</summary>
        ApiResult RankingResult(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            CloseWeek();
            var users = m_server.users.All();
            var ranked = users.OrderByDescending(u => u.lastWeekPoint).ToList();
            var rank = ranked.IndexOf(r.user) + 1;
            var rewards = RankRewards("individualRewards", rank);
            lock (r.user.actions)
            {
                if (r.user.weekResultPending)
                    foreach (var reward in rewards.OfType<Dictionary<string, object>>())
                        AddPresent(r.user, "Ranking, rank " + rank, reward);
                r.user.weekResultPending = false;
            }
            var companies = m_server.master.Records("company").OfType<Dictionary<string, object>>().Select(c => Users.Int(c, "id", 0)).ToList();
            var rating = Map("id", r.user.ratingId, "point", r.user.ratingPoint);
            return new ApiResult
            {
                response = Map(
                    "companyResults", companies.Select(id => (object)Map("companyId", id, "dp", (long)Enumerable.Sum(users.Where(u => u.companyId == id), u => u.lastWeekPoint))).ToList(),
                    "individualResult", Map(
                        "dp", r.user.lastWeekPoint,
                        "leagueRanking", rank,
                        "leagueRankingTotal", ranked.Count,
                        "rewards", rewards,
                        "beforeRate", rating,
                        "afterRate", Json.Copy(rating))),
                note = "last week: rank " + rank + " of " + ranked.Count + ", " + r.user.lastWeekPoint + " point(s)",
            };
        }

        // ------------------------------------------------------------ the picture book

        IEnumerable<Dictionary<string, object>> BookTargets(Dictionary<string, object> page)
        {
            return (page.TryGetValue("targets", out var t) ? t as List<object> : null)?.OfType<Dictionary<string, object>>() ?? Enumerable.Empty<Dictionary<string, object>>();
        }

        /// <summary>The book's page ids: the capture events that have ended (the login's finishedCaptures).</summary>
        List<object> BookPageIds()
        {
            return m_book.OfType<Dictionary<string, object>>().Select(p => (object)Users.Int(p, "id", 0)).ToList();
        }

        /// <summary>A mob reward the client reports (Social_mobRewardNotify) is a capture of that mob.</summary>
        void CountCapture(User u, Dictionary<string, object> action)
        {
            if (Users.Str(action, "action", "") != "Social_mobRewardNotify") return;
            var mobId = Users.Int(action, "mobId", 0);
            if (!m_book.OfType<Dictionary<string, object>>().SelectMany(BookTargets).Any(t => Users.Int(t, "mobId", 0) == mobId)) return;
            u.captures[mobId] = (u.captures.TryGetValue(mobId, out var n) ? n : 0) + 1;
        }

        /// <summary>A target as PictureBookItemModel reads it: the captures of its mob, the goals they
        /// reached (released rewards), the rewards taken, and the goal and reward worked on next.</summary>
        Dictionary<string, object> BookTarget(User u, Dictionary<string, object> t)
        {
            var id = Users.Int(t, "id", 0);
            var goals = ((List<object>)t["goals"]).Select(Convert.ToInt32).ToList();
            var rewards = ((List<object>)t["rewards"]).OfType<Dictionary<string, object>>().ToList();
            var amount = u.captures.TryGetValue(Users.Int(t, "mobId", 0), out var a) ? a : 0;
            var released = goals.Count(g => amount >= g);
            var received = u.captureRewards.TryGetValue(id, out var rc) ? rc : 0;
            var next = Math.Min(received, goals.Count - 1);
            return Map(
                "id", id,
                "number", Users.Int(t, "number", 0),
                "mobId", Users.Int(t, "mobId", 0),
                "name", Users.Str(t, "name", ""),
                "description", Users.Str(t, "description", ""),
                "imageName", Users.Str(t, "imageName", ""),
                "backgroundName", Users.Str(t, "backgroundName", ""),
                "modelOffsetX", 0, "modelOffsetY", 0, "modelScale", 100,
                "amount", amount,
                "nextGoalType", "AMOUNT",
                "nextGoalValue", goals[next],
                "goalText1", goals[0] + " captured", "goalText2", goals[1] + " captured", "goalText3", goals[2] + " captured",
                "nextRewardType", Users.Str(rewards[next], "type", "COIN"),
                "nextRewardValue", Users.Int(rewards[next], "value", 0),
                "releasedRewardCount", released,
                "receivedRewardCount", received,
                "hasUnopenedReward", released > received);
        }

        /// <summary>A page as PictureBookItemListModel reads it, with its neighbours' ids (0: none).</summary>
        Dictionary<string, object> BookPage(User u, int pageId)
        {
            var pages = m_book.OfType<Dictionary<string, object>>().ToList();
            var i = Math.Max(0, pages.FindIndex(p => Users.Int(p, "id", 0) == pageId));
            var page = pages[i];
            var targets = BookTargets(page).Select(t => BookTarget(u, t)).ToList();
            return Map(
                "id", Users.Int(page, "id", 0),
                "headImageName", Users.Str(page, "headImageName", ""),
                "capturedTargetCount", targets.Count(t => (int)t["amount"] > 0),
                "totalTargetCount", targets.Count,
                "receivedRewardCount", Enumerable.Sum(targets, t => (int)t["receivedRewardCount"]),
                "totalRewardCount", Enumerable.Sum(BookTargets(page), t => ((List<object>)t["goals"]).Count),
                "targets", targets.Cast<object>().ToList(),
                "nextId", i + 1 < pages.Count ? Users.Int(pages[i + 1], "id", 0) : 0,
                "previousId", i > 0 ? Users.Int(pages[i - 1], "id", 0) : 0);
        }

        /// <summary>/capture-achievement/progress: the page of captureEventId (the first for 0).</summary>
        ApiResult BookPage(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            if (m_book.Count == 0) return new ApiResult { response = null, error = Error("NON_CRITICAL", "no picture book") };
            lock (r.user.actions)
            {
                var page = BookPage(r.user, IntParam(r, "captureEventId"));
                return new ApiResult { response = page, note = "page " + page["id"] + ": " + page["capturedTargetCount"] + " of " + page["totalTargetCount"] + " captured" };
            }
        }

        /// <summary>/capture-achievement/reward: the target's next released reward goes to the present box;
        /// the answer is the target's page.</summary>
        ApiResult BookReward(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var targetId = IntParam(r, "captureTargetId");
            var page = m_book.OfType<Dictionary<string, object>>().FirstOrDefault(p => BookTargets(p).Any(t => Users.Int(t, "id", 0) == targetId));
            if (page == null) return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown target " + targetId) };
            var target = BookTargets(page).First(t => Users.Int(t, "id", 0) == targetId);
            lock (r.user.actions)
            {
                var item = BookTarget(r.user, target);
                if (!(bool)item["hasUnopenedReward"])
                    return new ApiResult { response = null, error = Error("NON_CRITICAL", "no reward to take from target " + targetId) };
                var received = (int)item["receivedRewardCount"];
                var reward = ((List<object>)target["rewards"]).OfType<Dictionary<string, object>>().ElementAt(received);
                AddPresent(r.user, "Picture book: " + Users.Str(target, "name", ""), reward);
                r.user.captureRewards[targetId] = received + 1;
                return new ApiResult { response = BookPage(r.user, Users.Int(page, "id", 0)), note = "target " + targetId + ": reward " + (received + 1) + " to the present box" };
            }
        }

        // ------------------------------------------------------------ sharing a screenshot

        /// <summary>The share's reward (ShareScreenShotModel): one gold a day, for the first share of the day.</summary>
        static Dictionary<string, object> ShareReward(User u)
        {
            return Map(
                "reward", new List<object> { Map("type", "GOLD", "value", 1) },
                "canReceive", u.lastShareDay != DateTime.UtcNow.Date,
                "lastSwitchDate", DateTime.UtcNow.Date.ToString("yyyy-MM-dd"));
        }
    }
}
