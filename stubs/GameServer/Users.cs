// Stand-in for the game's server: the users it keeps in memory, each with its city's stored state
// and the actions the client has sent for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
    public class User
    {
        public int id;
        public string token;
        public string key;
        public string deviceId;
        public string name;
        public int companyId;
        public int levelId;
        public int vipLevelId;
        public int vipPoint;
        public int ratingId;
        public int ratingPoint;
        public int coin;
        public int gold;
        public int point;
        public int people;
        /// <summary>The cost the user's PvP deck may hold.</summary>
        public int deckCostLimit;
        public int areaId;
        public string areaHash;
        public int fromX, fromY, toX, toY;
        public DateTime createdAt;
        public int loginCount;
        /// <summary>Every action the client sent, as sent (the object tree of each PresidentAction).</summary>
        public readonly List<Dictionary<string, object>> actions = new List<Dictionary<string, object>>();
        /// <summary>The city's buildings, as the login sends them (BuildingModel's fields).</summary>
        public readonly List<Dictionary<string, object>> buildings = new List<Dictionary<string, object>>();
        /// <summary>The client's settings, birth record and passport (its visitor's look), kept as the
        /// plain trees the client reads.</summary>
        public Dictionary<string, object> setting;
        public Dictionary<string, object> birth;
        public Dictionary<string, object> passport;
        public List<object> attackerItems = new List<object>();
        /// <summary>The buildings in storage (StorageBuildingModel: buildingId, level, count), and the storage
        /// capacity the login sends (StorageCapacityModel).</summary>
        public readonly List<Dictionary<string, object>> storages = new List<Dictionary<string, object>>();
        public Dictionary<string, object> capacity = new Dictionary<string, object>();
        /// <summary>The storage the user's next (or current) match holds: the deck /user-matchings/setup sent, as
        /// StorageBuildingModel trees, less what it took out in the match.</summary>
        public readonly List<Dictionary<string, object>> matchStorages = new List<Dictionary<string, object>>();
        /// <summary>The released areas the user is not in (their area records, each with its "buildings"), and the
        /// building groups' purchase limits the released areas add (OtherAreaBuildingModel: groupId, cost).</summary>
        public readonly List<Dictionary<string, object>> otherAreas = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> otherAreaBuilding = new List<Dictionary<string, object>>();
        /// <summary>A layout the client applies, as its batches come (LayoutBuildingModel trees), and how many it has.</summary>
        public List<Dictionary<string, object>> layout;
        public int layoutTotal;
        /// <summary>The user's items (ItemModel trees: itemId, count).</summary>
        public List<object> items = new List<object>();
        public string comment = "";
        /// <summary>The users this user follows, and the ones it blocks.</summary>
        public readonly HashSet<int> follows = new HashSet<int>();
        public readonly HashSet<int> blocks = new HashSet<int>();
        /// <summary>The visitor models (passport ids) the user has seen in the visitor settings.</summary>
        public readonly HashSet<int> viewedPassports = new HashSet<int>();
        /// <summary>The development points the user's actions reported (their diffDevelopmentPoint).</summary>
        public int developmentPoint;
        /// <summary>The missions given to the user (MissionModel trees), and its presents (PresentModel trees).</summary>
        public readonly List<Dictionary<string, object>> missions = new List<Dictionary<string, object>>();
        public readonly List<Dictionary<string, object>> presents = new List<Dictionary<string, object>>();
        public int lastPresentId;
        public int goods;
        /// <summary>What others did to the user's city (LogModel trees), oldest first.</summary>
        public readonly List<Dictionary<string, object>> cityLog = new List<Dictionary<string, object>>();
        public int birthYear, birthMonth;
        /// <summary>The balls left in the roulettes' sets ("gachaId/setId/buildingId"), where some were drawn.</summary>
        public readonly Dictionary<string, int> gachaBalls = new Dictionary<string, int>();
        /// <summary>The parental password, when one is set.</summary>
        public string parentalPassword;
        /// <summary>The account registered for a transfer (mail, password, secret question), when one is.</summary>
        public string email, accountPassword, secretAnswer;
        public int secretQuestionType;
        /// <summary>The in-app notifications of friends' actions on the user (InAppNotificationModel trees) that its
        /// next polling takes.</summary>
        public readonly List<Dictionary<string, object>> notifications = new List<Dictionary<string, object>>();
        /// <summary>The region the user's city is served from: this server's one region.</summary>
        public string region { get { return "near"; } }
        /// <summary>The days the user has had a login bonus, and the last of them.</summary>
        public int bonusDays;
        public DateTime lastBonusDay;
        /// <summary>The happenings reserved for the user (HappeningReservedModel trees) not yet started,
        /// cancelled or prevented; those started, by id, until completed or failed; and the last id given.</summary>
        public readonly List<Dictionary<string, object>> reservedHappenings = new List<Dictionary<string, object>>();
        public readonly Dictionary<int, Dictionary<string, object>> startedHappenings = new Dictionary<int, Dictionary<string, object>>();
        public int lastHappeningId;
        public readonly List<Dictionary<string, object>> finishedHappenings = new List<Dictionary<string, object>>();
        /// <summary>The scenes (tutorial) the user has still to see, by scene id; a Scene_complete takes one out.</summary>
        public readonly List<int> scenes = new List<int>();
        /// <summary>The week's ranking: the development points the week began with, the points of the
        /// last week that ended, and whether its result waits to be shown (a login event).</summary>
        public int weekStartPoint;
        public int lastWeekPoint;
        public bool weekResultPending;
        /// <summary>The book's captures (mob id to count, from the mob rewards the client reports) and
        /// the rewards taken from each target (target id to count).</summary>
        public readonly Dictionary<int, int> captures = new Dictionary<int, int>();
        public readonly Dictionary<int, int> captureRewards = new Dictionary<int, int>();
        /// <summary>The day the user last shared a screenshot for a reward.</summary>
        public DateTime lastShareDay;
    }

    public class Users
    {
        readonly object m_lock = new object();
        readonly List<User> m_users = new List<User>();

        public User Create(string deviceId, int companyId, Dictionary<string, object> template)
        {
            lock (m_lock)
            {
                var user = new User
                {
                    id = m_users.Count + 1,
                    token = NewSecret(),
                    key = NewSecret(),
                    deviceId = deviceId,
                    companyId = companyId,
                    createdAt = DateTime.UtcNow,
                };
                user.name = Str(template, "name", "Mayor") + user.id;
                user.levelId = Int(template, "levelId", 1);
                user.vipLevelId = Int(template, "vipLevelId", 1);
                user.vipPoint = Int(template, "vipPoint", 0);
                user.ratingId = Int(template, "ratingId", 1);
                user.coin = Int(template, "coin", 0);
                user.gold = Int(template, "gold", 0);
                user.point = Int(template, "point", 0);
                user.areaId = Int(template, "areaId", 1);
                user.deckCostLimit = Int(template, "deckCostLimit", 0);
                user.areaHash = "area-" + user.id + "-" + user.areaId;
                var area = template.TryGetValue("area", out var a) ? a as Dictionary<string, object> : null;
                if (area != null)
                {
                    user.fromX = Int(area, "fromX", 0);
                    user.fromY = Int(area, "fromY", 0);
                    user.toX = Int(area, "toX", 0);
                    user.toY = Int(area, "toY", 0);
                    user.people = Int(area, "people", 0);
                }
                user.setting = (Dictionary<string, object>)Json.Copy(template["setting"]);
                user.setting["inviteCode"] = user.id.ToString("D10");
                user.birth = (Dictionary<string, object>)Json.Copy(template["birth"]);
                user.passport = (Dictionary<string, object>)Json.Copy(template["passport"]);
                if (template.TryGetValue("attackerItems", out var items) && items is List<object> list)
                    user.attackerItems = (List<object>)Json.Copy(list);
                if (template.TryGetValue("capacity", out var capacity) && capacity is Dictionary<string, object> c)
                    user.capacity = (Dictionary<string, object>)Json.Copy(c);
                if (template.TryGetValue("scenes", out var scenes) && scenes is List<object> sceneIds)
                    user.scenes.AddRange(sceneIds.Select(x => Convert.ToInt32(x)));
                if (template.TryGetValue("items", out var own) && own is List<object> ownList)
                    user.items = (List<object>)Json.Copy(ownList);
                m_users.Add(user);
                return user;
            }
        }

        public User ByToken(string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            lock (m_lock) return m_users.FirstOrDefault(u => u.token == token);
        }

        public User ById(int id)
        {
            lock (m_lock) return m_users.FirstOrDefault(u => u.id == id);
        }

        public User ByEmail(string email)
        {
            if (string.IsNullOrEmpty(email)) return null;
            lock (m_lock) return m_users.FirstOrDefault(u => u.email == email);
        }

        public User ByDevice(string deviceId)
        {
            if (string.IsNullOrEmpty(deviceId)) return null;
            lock (m_lock) return m_users.LastOrDefault(u => u.deviceId == deviceId);
        }

        /// <summary>The keys of every user, to find whose key a request was encrypted with.</summary>
        public List<User> All()
        {
            lock (m_lock) return m_users.ToList();
        }

        static string NewSecret()
        {
            // 32 hex characters: the client uses the key as an AES key string.
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        public static int Int(Dictionary<string, object> d, string k, int def)
        {
            return d != null && d.TryGetValue(k, out var v) && v != null ? Convert.ToInt32(v) : def;
        }

        public static string Str(Dictionary<string, object> d, string k, string def)
        {
            return d != null && d.TryGetValue(k, out var v) && v != null ? v.ToString() : def;
        }
    }
}
