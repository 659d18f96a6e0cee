// Stand-in for the game's server: the team tournaments' answers. A room (party) is made with a
// five-digit number that friends type to join it; once a team tournament's room holds a team, its
// members enter the matching together (/user-matchings/entry-team) and stay one team in the match.
// A team match's area lists its two teams (the first half of its players and the second); its
// result and progress rank the teams by the people the client reports for their players.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        class Party
        {
            public string number;
            public int tournamentId;
            public readonly List<User> users = new List<User>();
        }

        readonly List<Party> m_parties = new List<Party>();
        /// <summary>The rooms made so far: the next room's number follows.</summary>
        int m_partiesMade;

        void AddTeamRoutes()
        {
            m_routes["/user-matchings/create"] = CreateParty;
            m_routes["/user-matchings/create-team"] = CreateParty;
            m_routes["/user-matchings/input"] = JoinParty;
            m_routes["/user-matchings/input-team"] = JoinParty;
            // each member's client enters the full room's team: once the first has brought it into a match, the next is in it
            m_routes["/user-matchings/entry-team"] = r => { var area = r.user == null ? null : CurrentMultiArea(r.user);
                var result = area != null ? new ApiResult { note = "in multiplay area " + area.id + " with its team" } : MatchingEntry(r); result.response = Map(); return result; };
            m_routes["/user-multi-areas/reward-team"] = TeamFinish;
            m_routes["/user-multi-areas/progress-team"] = TeamProgress;
        }

        Party PartyOf(User u)
        {
            lock (m_battleLock) return m_parties.FirstOrDefault(p => p.users.Contains(u));
        }

        /// <summary>The users who enter a tournament's matching with u: its room's members not yet waiting.</summary>
        IEnumerable<User> Entering(User u, List<User> queue)
        {
            var party = PartyOf(u);
            return party == null ? new[] { u } : party.users.Where(x => x == u || !queue.Contains(x)).ToArray();
        }

        /// <summary>The players of a match from the users waiting: each room whole (the larger first),
        /// then the others, up to the tournament's capacity; their rooms end.</summary>
        List<User> Matched(Dictionary<string, object> tournament, List<User> queue)
        {
            var users = queue.GroupBy(u => (object)PartyOf(u) ?? u).OrderByDescending(g => g.Count()).SelectMany(g => g)
                .Take(Users.Int(tournament, "capacity", 2)).ToList();
            m_parties.RemoveAll(p => p.users.Any(users.Contains));
            return users;
        }

        /// <summary>The MatchMakingModel of a room: the tournament with the room's number, its members
        /// (a team's slots first), then the others waiting with them.</summary>
        Dictionary<string, object> PartyMatching(Party party)
        {
            var tournament = Tournament(party.tournamentId);
            var users = party.users.ToList();
            if (Convert.ToBoolean(tournament.GetValueOrDefault("isTeam") ?? false))
                while (users.Count < Users.Int(tournament, "capacity", 2) / 2) users.Add(null);
            users.AddRange(Queue(party.tournamentId).Where(u => !party.users.Contains(u)));
            var matching = MatchMaking(tournament, users);
            ((Dictionary<string, object>)matching["multi"])["partyNumber"] = party.number;
            return matching;
        }

        /// <summary>/user-matchings/create, /create-team: a room of the tournament with a new number.</summary>
        ApiResult CreateParty(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var tournamentId = IntParam(r, "multiId");
            if (Tournament(tournamentId) == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown tournament " + tournamentId) };
            Party party;
            lock (m_battleLock)
            {
                foreach (var p in m_parties) p.users.Remove(r.user);
                party = new Party { number = (10000 + ++m_partiesMade).ToString(), tournamentId = tournamentId };
                party.users.Add(r.user);
                m_parties.Add(party);
            }
            return new ApiResult { response = PartyMatching(party), note = "room " + party.number };
        }

        /// <summary>/user-matchings/input, /input-team: the room of the number typed; the others in it
        /// hear the refresh. A room as large as its tournament (not a team one) enters its matching.</summary>
        ApiResult JoinParty(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var number = Convert.ToString(r.Raw("partyNumber"));
            Party party;
            lock (m_battleLock)
            {
                party = m_parties.FirstOrDefault(p => p.number == number && p.tournamentId == IntParam(r, "multiId"));
                if (party != null && !party.users.Contains(r.user)) party.users.Add(r.user);
            }
            if (party == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no room " + number) };
            var tournament = Tournament(party.tournamentId);
            if (!Convert.ToBoolean(tournament.GetValueOrDefault("isTeam") ?? false) && party.users.Count >= Users.Int(tournament, "capacity", 2))
                return MatchingEntry(r);
            foreach (var u in party.users.Where(u => u != r.user))
                m_server.sockets.SendTo(u, MatchingRoom(u), Sockets.Msg(Sockets.REFRESH));
            return new ApiResult { response = PartyMatching(party), note = "room " + party.number + ": " + party.users.Count + " in" };
        }

        /// <summary>The teams of a team match's area (TeamModel): the first half of its players and the second.</summary>
        static List<object> Teams(MultiArea area)
        {
            var half = area.users.Count / 2;
            return new[] { area.users.Take(half), area.users.Skip(half) }.Select((t, i) => (object)Map(
                "teamId", i + 1, "name", "Team " + (i + 1), "userIds", t.Select(u => (object)u.id).ToList(), "level", 1)).ToList();
        }

        /// <summary>The FinishTeamMultiModel of a team match from the people the client reports for each
        /// player: the requester's team first, each team's people its points; the team that bought every head
        /// office (a Team_finish's buyout) its buyUpHeadOffice and 100 buyout points for each office it took. The
        /// ranks are the requester's grades (0 F to 5 A): its people against the most any player has
        /// (population, overall), against its team's (teamwork); no coin, area or flag is kept (0).</summary>
        Dictionary<string, object> TeamResult(ApiRequest r, MultiArea area)
        {
            var people = new Dictionary<int, int>();
            foreach (var a in (r.Raw("result") as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
                people[Users.Int(a, "userId", 0)] = Users.Int(a, "people", 0);
            var teams = Teams(area).Cast<Dictionary<string, object>>()
                .Select(t => (id: (int)t["teamId"], users: ((List<object>)t["userIds"]).Select(id => area.users.First(u => u.id == (int)id)).ToList()))
                .OrderBy(t => t.users.Contains(r.user) ? 0 : 1).ToList();
            var totals = teams.Select(t => Enumerable.Sum(t.users, u => people.GetValueOrDefault(u.id))).ToList();
            var buyoutPoints = teams.Select(t => t.id == area.buyoutTeamId ? 100 * (area.users.Count - t.users.Count) : 0).ToList();
            Func<int, int, int> grade = (n, of) => of == 0 ? 0 : 5 * n / of;
            var mine = people.GetValueOrDefault(r.user.id);
            var rank = grade(mine, people.Values.DefaultIfEmpty(0).Max());
            return Map(
                "teams", teams.Select((t, i) => (object)Map(
                    "players", t.users.Select(u => (object)Map("id", u.id, "name", u.name, "people", people.GetValueOrDefault(u.id), "coin", 0, "areaId", u.areaId,
                        "passport", Json.Copy(u.passport), "follow", r.user.follows.Contains(u.id), "follower", u.follows.Contains(r.user.id))).ToList(),
                    "population", totals[i], "coin", 0, "flag", 0, "buyUpHeadOffice", t.id == area.buyoutTeamId, "area", 0,
                    "populationPoint", totals[i], "coinPoint", 0, "flagPoint", 0, "buyUpHeadOfficePoint", buyoutPoints[i], "areaPoint", 0)).ToList(),
                "populationRank", rank, "coinRank", 0, "areaRank", 0, "flagRank", 0, "contributionRankRank", grade(mine, totals[0]), "overallRank", rank,
                "offlineUserIds", new List<object>(),
                "rewards", new List<object>(),
                "beforeRate", Map("id", r.user.ratingId, "point", r.user.ratingPoint),
                "afterRate", Map("id", r.user.ratingId, "point", r.user.ratingPoint));
        }

        /// <summary>/user-multi-areas/reward-team: the team match's result; the requester has finished it. Its team
        /// won with more points than the other's (totalPoint, as the result panel judges), at a tie neither.</summary>
        ApiResult TeamFinish(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var area = CurrentMultiArea(r.user);
            if (area == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no multiplay area") };
            var result = TeamResult(r, area);
            var points = ((List<object>)result["teams"]).Cast<Dictionary<string, object>>().Select(t => (int)t["populationPoint"] + (int)t["buyUpHeadOfficePoint"]).ToList();
            Rate(r.user, points[0] > points[1]);
            result["afterRate"] = Map("id", r.user.ratingId, "point", r.user.ratingPoint);
            result["rewards"] = PayRewards(r.user, area.tournament, points[0] > points[1] ? 1 : 2);
            lock (m_battleLock) area.finished.Add(r.user.id);
            return new ApiResult { response = result, note = "multiplay area " + area.id + ": "
                + (area.buyoutTeamId != 0 ? "every head office bought by team " + area.buyoutTeamId + ", " : "")
                + (points[0] == points[1] ? "a draw" : "team rank " + (points[0] > points[1] ? 1 : 2) + " of 2") };
        }

        /// <summary>/user-multi-areas/progress-team: the running team match's result so far.</summary>
        ApiResult TeamProgress(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var area = CurrentMultiArea(r.user);
            if (area == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "no multiplay area") };
            return new ApiResult { response = TeamResult(r, area), note = "multiplay area " + area.id + " so far" };
        }
    }
}
