// Stand-in for the game's server: the friends' answers. Friends are the other users the stand-in keeps:
// a user follows another (found by invite code or among the recommended), and visits the city of one it
// knows. A visit is a social room on the socket (Sockets): the visitors there are the users whose socket
// is open in the room, and the actions one of them sends come back to all of them as an ActionMsg.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        void AddFriendRoutes()
        {
            m_routes["/user-friends/index"] = FriendUserList;
            m_routes["/user-friends/follow-list"] = FollowUserList;
            m_routes["/user-friends/follower-list"] = FollowerUserList;
            m_routes["/user-friends/search"] = SearchUserList;
            m_routes["/user-friends/recommend"] = RecommendUserList;
            m_routes["/user-friends/status-list"] = UserInfo;
            m_routes["/user-friends/follow-status"] = FollowStatus;
            m_routes["/user-friends/follow"] = Follow;
            m_routes["/user-friends/release"] = Unfollow;
            m_routes["/user-friends/block"] = Block;
            m_routes["/user-friends/block-cancel"] = CancelBlock;
            m_routes["/user-friends/show"] = ShowFriend;
            m_routes["/users/passport"] = SetPassport;
            m_routes["/users/visitor-list"] = VisitorList;
            m_routes["/users/visitor-set-old"] = VisitorSetOld;
            m_routes["/users/set-comment"] = SetComment;
            m_routes["/social-plays/bind"] = PrepareSocial;
            m_routes["/social-plays/execute"] = r => ExecuteInRoom(r);
            m_routes["/social-plays/request"] = ReloadRoomActions;

            m_server.sockets.OnJoin += m =>
            {
                if (m.room.StartsWith("social:")) m_server.sockets.Send(m.room, Sockets.Msg(Sockets.SOCIAL_ROOM, "visitors", Visitors(m.room, null)));
            };
            m_server.sockets.OnLeave += m =>
            {
                if (m.room.StartsWith("social:") && !m_server.sockets.Users(m.room).Contains(m.user))
                    m_server.sockets.Send(m.room, Sockets.Msg(Sockets.SOCIAL_LEAVE, "leftUserId", m.user.id));
            };
            m_server.sockets.OnReceive += (m, msg) =>
            {
                // A UserMsg (a weak action) is for the other players of the room.
                if (Users.Int(msg, "c", 0) == Sockets.USER) m_server.sockets.Send(m.room, msg, m.user);
            };
        }

        static string SocialRoom(int ownerId)
        {
            return "social:" + ownerId;
        }

        /// <summary>The UserRelationshipModel of a user as the viewer sees it.</summary>
        static Dictionary<string, object> Relation(User u, User viewer)
        {
            return Map(
                "id", u.id,
                "name", u.name,
                "companyId", u.companyId,
                "areaId", u.areaId,
                "comment", u.comment,
                "follow", viewer.follows.Contains(u.id),
                "follower", u.follows.Contains(viewer.id),
                "levelId", u.levelId,
                "passport", Json.Copy(u.passport),
                "region", u.region,
                "rating", Map("id", u.ratingId, "point", u.ratingPoint));
        }

        /// <summary>The VisitorModel of a user: the look its passport gives it.</summary>
        static Dictionary<string, object> Visitor(User u)
        {
            return Map(
                "name", u.name,
                "id", u.id,
                "passportId", Users.Int(u.passport, "passportId", 1),
                "clothVariationNum", Users.Int(u.passport, "clothVariationNum", 0),
                "skinVariationNum", Users.Int(u.passport, "skinVariationNum", 0),
                "isNpc", false,
                "rating", Map("id", u.ratingId, "point", u.ratingPoint),
                "levelId", u.levelId,
                "comment", u.comment);
        }

        /// <summary>The visitors of a social room: the users whose socket is open there, and the one
        /// that is binding to it.</summary>
        List<object> Visitors(string room, User joining)
        {
            var users = m_server.sockets.Users(room);
            if (joining != null && !users.Contains(joining)) users.Add(joining);
            return users.Select(u => (object)Visitor(u)).ToList();
        }

        List<User> Others(User u)
        {
            return m_server.users.All().Where(x => x != u).ToList();
        }

        List<object> Relations(IEnumerable<User> users, User viewer)
        {
            return users.Select(x => (object)Relation(x, viewer)).ToList();
        }

        Dictionary<string, object> FriendUserModel(User u)
        {
            var follows = Others(u).Where(x => u.follows.Contains(x.id)).ToList();
            var followers = Others(u).Where(x => x.follows.Contains(u.id)).ToList();
            return Map(
                "follows", Relations(follows, u),
                "followers", Relations(followers, u),
                "followCount", follows.Count,
                "followerCount", followers.Count);
        }

        static int IntParam(ApiRequest r, string name)
        {
            return Convert.ToInt32(r.Raw(name) ?? 0);
        }

        static ApiResult NoUser()
        {
            return new ApiResult { response = null, error = Error("CRITICAL", "unknown user") };
        }

        ApiResult UserMinList(List<User> users, User viewer, string note)
        {
            return new ApiResult { response = Map("users", Relations(users, viewer)), note = note };
        }

        // ------------------------------------------------------------ the friend list

        ApiResult FriendUserList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var model = FriendUserModel(r.user);
            return new ApiResult { response = model, note = ((List<object>)model["follows"]).Count + " follow(s), " + ((List<object>)model["followers"]).Count + " follower(s)" };
        }

        ApiResult FollowUserList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var users = Others(r.user).Where(x => r.user.follows.Contains(x.id));
            return UserMinList(users.Skip(IntParam(r, "offset")).Take(IntParam(r, "limit")).ToList(), r.user, null);
        }

        ApiResult FollowerUserList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var users = Others(r.user).Where(x => x.follows.Contains(r.user.id));
            return UserMinList(users.Skip(IntParam(r, "offset")).Take(IntParam(r, "limit")).ToList(), r.user, null);
        }

        /// <summary>The user whose invite code is the one given.</summary>
        ApiResult SearchUserList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var code = r.Raw("code") as string ?? "";
            var found = Others(r.user).Where(x => Users.Str(x.setting, "inviteCode", null) == code).ToList();
            return UserMinList(found, r.user, "code " + code + ": " + found.Count + " found");
        }

        /// <summary>The other users that the user neither follows nor blocks.</summary>
        ApiResult RecommendUserList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var users = Others(r.user).Where(x => !r.user.follows.Contains(x.id) && !r.user.blocks.Contains(x.id)).ToList();
            return UserMinList(users, r.user, users.Count + " user(s)");
        }

        ApiResult UserInfo(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var ids = (r.Raw("userIds") as List<object> ?? new List<object>()).Select(Convert.ToInt32).ToList();
            var users = ids.Select(m_server.users.ById).Where(x => x != null).ToList();
            return UserMinList(users, r.user, null);
        }

        ApiResult FollowStatus(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var other = m_server.users.ById(IntParam(r, "visitorUserId"));
            return new ApiResult
            {
                response = Map(
                    "isFollow", other != null && r.user.follows.Contains(other.id),
                    "isFollower", other != null && other.follows.Contains(r.user.id),
                    "isBlock", other != null && r.user.blocks.Contains(other.id),
                    "isBlocked", other != null && other.blocks.Contains(r.user.id)),
            };
        }

        /// <summary>Follow, release, block and cancel-block change the user's lists and answer its friend list.</summary>
        ApiResult ChangeFriend(ApiRequest r, Action<User, int> change, string what)
        {
            if (r.user == null) return NoUser();
            var id = IntParam(r, "userId");
            if (m_server.users.ById(id) == null || id == r.user.id)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown user " + id) };
            change(r.user, id);
            return new ApiResult { response = FriendUserModel(r.user), note = what + " " + id };
        }

        ApiResult Follow(ApiRequest r) { return ChangeFriend(r, (u, id) => u.follows.Add(id), "follow"); }

        ApiResult Unfollow(ApiRequest r) { return ChangeFriend(r, (u, id) => u.follows.Remove(id), "release"); }

        ApiResult Block(ApiRequest r) { return ChangeFriend(r, (u, id) => { u.blocks.Add(id); u.follows.Remove(id); }, "block"); }

        ApiResult CancelBlock(ApiRequest r) { return ChangeFriend(r, (u, id) => u.blocks.Remove(id), "cancel block"); }

        // ------------------------------------------------------------ the visitor (passport)

        ApiResult SetPassport(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var passportId = IntParam(r, "passportId");
            if (m_server.master.Record("passport", passportId) == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown passport " + passportId) };
            r.user.passport["isSetPassport"] = true;
            r.user.passport["passportId"] = passportId;
            r.user.passport["clothVariationNum"] = IntParam(r, "clothVariationNum");
            r.user.passport["skinVariationNum"] = IntParam(r, "skinVariationNum");
            return new ApiResult { note = "passport " + passportId };
        }

        /// <summary>Every visitor model of the master data, new until the user has seen it.</summary>
        ApiResult VisitorList(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var visitors = m_server.master.Records("passport").OfType<Dictionary<string, object>>()
                .Select(p => Users.Int(p, "id", 0))
                .Select(id => (object)Map("targetPassportId", id, "isNew", !r.user.viewedPassports.Contains(id)))
                .ToList();
            return new ApiResult { response = Map("visitors", visitors) };
        }

        ApiResult VisitorSetOld(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            foreach (var id in (r.Raw("visitors") as string ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                if (int.TryParse(id, out var n)) r.user.viewedPassports.Add(n);
            return new ApiResult { note = "seen " + r.Raw("visitors") };
        }

        ApiResult SetComment(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            r.user.comment = r.Raw("comment") as string ?? "";
            return new ApiResult();
        }

        // ------------------------------------------------------------ the visit

        /// <summary>/user-friends/show: the friend's city with its happenings under way (none reserved), the friend as its owner, and the visitors in it.</summary>
        ApiResult ShowFriend(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var owner = m_server.users.ById(IntParam(r, "userId"));
            if (owner == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown user " + r.Raw("userId")) };
            var city = City(owner);
            // the owner's happenings under way, as its own login sends them (the friend view shows and rescues them)
            lock (owner.actions) city["happenings"] = owner.startedHappenings.Values.Select(Happening).ToList();
            city["self"] = UserTree(owner);
            city["visitors"] = Visitors(SocialRoom(owner.id), null);
            city["isFollowed"] = r.user.follows.Contains(owner.id);
            if (owner != r.user)
            {
                lock (owner.notifications)
                    owner.notifications.Add(Map("type", "VISIT", "userId", r.user.id, "region", r.user.region, "name", r.user.name,
                        "message", r.user.name + " is visiting your city", "passport", Json.Copy(r.user.passport), "at", Now));
                lock (owner.cityLog)
                    owner.cityLog.Add(Map(
                        "message", r.user.name + " visited your city",
                        "actionTime", Now,
                        "timeColorTag", "#ffffff",
                        "category", "FRIEND",
                        "user", Map("userId", r.user.id, "region", r.user.region, "areaId", r.user.areaId)));
            }
            return new ApiResult { response = city, note = "city of user " + owner.id };
        }

        /// <summary>/social-plays/bind: the socket of the city's social room, and its visitors with the
        /// user among them (the owner binds to its own city to greet its visitors).</summary>
        ApiResult PrepareSocial(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            var owner = m_server.users.ById(IntParam(r, "userId"));
            if (owner == null)
                return new ApiResult { response = null, error = Error("NON_CRITICAL", "unknown user " + r.Raw("userId")) };
            var room = SocialRoom(owner.id);
            var setting = m_server.sockets.Setting(r.user, room);
            setting["visitors"] = Visitors(room, r.user);
            return new ApiResult { response = setting, note = room };
        }

        /// <summary>/social-plays/request (a socket's reconnect): the room's actions went out to its socket as
        /// they came, so there are none to send again.</summary>
        ApiResult ReloadRoomActions(ApiRequest r)
        {
            if (r.user == null) return NoUser();
            return new ApiResult { note = "from version " + r.Raw("version") + ": none kept to resend" };
        }

        /// <summary>/social-plays/execute (and the attack's and the multiplay's): records the actions and
        /// sends them to everyone in the user's room, the sender too (its executor waits for them). A match's
        /// buildings and status (its coin and people) stay in the match: its buildings given as match. A template
        /// chat ("/t" and the template's number) goes out as the template's phrase.</summary>
        ApiResult ExecuteInRoom(ApiRequest r, List<Dictionary<string, object>> match = null)
        {
            var actions = ((r.Raw("data") as Dictionary<string, object>)?.GetValueOrDefault("actions") as List<object>) ?? new List<object>();
            foreach (var said in actions.OfType<Dictionary<string, object>>().Where(a => Users.Str(a, "action", "") == "Social_sendMessage"))
                said["message"] = ChatTemplate(Users.Str(said, "message", ""), match == null ? 1 : 2);
            var result = Execute(r, match);
            if (r.user == null || result.error != null) return result;
            var room = m_server.sockets.RoomOf(r.user);
            if (room != null && actions.Count > 0)
                m_server.sockets.Send(room, Sockets.Msg(Sockets.ACTION, "am", actions));
            result.note += room != null ? " -> " + room : " (no room)";
            return result;
        }

        /// <summary>The phrase of a template chat ("/t" and its number) of the chat master's set (1 the city's, 2 the
        /// match's, as ChatDef.social and multi), in English (the language the stand-in's users read); another
        /// message as it is.</summary>
        string ChatTemplate(string message, int chatId)
        {
            if (!message.StartsWith("/t") || !int.TryParse(message.Substring(2), out var n)) return message;
            var templates = m_server.master.Record("chat", chatId)?.GetValueOrDefault("templates") as List<object>;
            return templates != null && n >= 0 && n < templates.Count ? Users.Str(templates[n] as Dictionary<string, object>, "en", message) : message;
        }
    }
}
