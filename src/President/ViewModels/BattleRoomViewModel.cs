/*
 * Drives the match-making room screen, which has six player slots. Each slot's name, rank, rating
 * name, comment and passport come from GetUser. In 1on1, 2on2 and 3on3 matches, GetUser reorders
 * the joined users so that the current user's team fills the first slots. The room also works out
 * whether it is a private party room, which placeholder text empty slots show, and whether the
 * player may leave. Every property reads the mutable matchMaking instance each time it is read.
 */
using President.Models;
using System.Linq;
using System;
using President.Models.Defs;

namespace President.ViewModels
{
    public class BattleRoomViewModel : BasicViewModel
    {
        public BattleRoomViewModel(MatchMakingModel match)
        {
            matchMaking = match;
        }

        public MatchMakingModel matchMaking { get; set; }

        /// <summary>
        /// Reads partyNumber through matchMaking.tournament, so a tournament must be attached
        /// whenever this is read.
        /// </summary>
        public string partyNumber { get { return matchMaking.tournament.partyNumber; } }

        /// <summary>
        /// Private party rooms that are still forming show the room placeholder. All other rooms,
        /// including a complete friend team, show the tournament placeholder.
        /// </summary>
        public string emptyText { get { return (!isPrivate || matchMaking.IsCompleteFriendTeam()) ? GameString.GetString(Message.Common_msg.PVP_ROOM_TOURNAMENT_EMPTY_SLOT) : GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT); } }

        /// <summary>
        /// A room counts as private only when it has a party number and the friend team is not yet
        /// complete.
        /// </summary>
        public bool isPrivate { get { return !string.IsNullOrEmpty(partyNumber) && !matchMaking.IsCompleteFriendTeam() ; } }

        public string tournamentText { get { return GameString.GetString(Message.Common_msg.PVP_ROOM_TOURNAMENT); } }

        /// <summary>
        /// True when the logged-in user's company id equals CompanyDef.Bill's id. The value comes
        /// from the session, not from matchMaking.
        /// </summary>
        public bool IsTopTeamColorBlue { get { return Session.current.user.company.id == CompanyDef.Bill.id; } }

        /// <summary>
        /// Leaving is blocked only for a friend match whose friend team is already complete.
        /// </summary>
        public bool canBack { get { return !(matchMaking.IsFriendMatch() && matchMaking.IsCompleteFriendTeam()); } }

        /// <summary>
        /// Slot N maps to GetUser(N - 1). Every property below calls GetUser again, so each one
        /// reflects the current user list and ordering. An empty slot gives false, an empty string
        /// or default(PassportModel).
        /// </summary>
        public bool isPlayer1Joined { get { var u = GetUser(0); return u != null; } }
        public string player1Name { get { var u = GetUser(0); return u != null ? u.name : string.Empty; } }
        public string player1EmptyName { get { return string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT_NAME), 1); } }
        public string player1Rank { get { var u = GetUser(0); return u != null ? string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_RANK), u.rank) : string.Empty; } }
        public string player1RateName { get { var u = GetUser(0); return u != null ? u.rating.def.name + u.rating.def.className : string.Empty; } }
        public string player1Comment { get { var u = GetUser(0); return u != null ? u.comment : string.Empty; } }
        public PassportModel player1Visitor { get { var u = GetUser(0); return u != null ? u.passport : default(PassportModel); } }

        public bool isPlayer2Joined { get { var u = GetUser(1); return u != null; } }
        public string player2Name { get { var u = GetUser(1); return u != null ? u.name : string.Empty; } }
        public string player2EmptyName { get { return string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT_NAME), 2); } }
        public string player2Rank { get { var u = GetUser(1); return u != null ? string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_RANK), u.rank) : string.Empty; } }
        public string player2RateName { get { var u = GetUser(1); return u != null ? u.rating.def.name + u.rating.def.className : string.Empty; } }
        public string player2Comment { get { var u = GetUser(1); return u != null ? u.comment : string.Empty; } }
        public PassportModel player2Visitor { get { var u = GetUser(1); return u != null ? u.passport : default(PassportModel); } }

        public bool isPlayer3Joined { get { var u = GetUser(2); return u != null; } }
        public string player3Name { get { var u = GetUser(2); return u != null ? u.name : string.Empty; } }
        public string player3EmptyName { get { return string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT_NAME), 3); } }
        public string player3Rank { get { var u = GetUser(2); return u != null ? string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_RANK), u.rank) : string.Empty; } }
        public string player3RateName { get { var u = GetUser(2); return u != null ? u.rating.def.name + u.rating.def.className : string.Empty; } }
        public string player3Comment { get { var u = GetUser(2); return u != null ? u.comment : string.Empty; } }
        public PassportModel player3Visitor { get { var u = GetUser(2); return u != null ? u.passport : default(PassportModel); } }

        public bool isPlayer4Joined { get { var u = GetUser(3); return u != null; } }
        public string player4Name { get { var u = GetUser(3); return u != null ? u.name : string.Empty; } }
        public string player4EmptyName { get { return string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT_NAME), 4); } }
        public string player4Rank { get { var u = GetUser(3); return u != null ? string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_RANK), u.rank) : string.Empty; } }
        public string player4RateName { get { var u = GetUser(3); return u != null ? u.rating.def.name + u.rating.def.className : string.Empty; } }
        public string player4Comment { get { var u = GetUser(3); return u != null ? u.comment : string.Empty; } }
        public PassportModel player4Visitor { get { var u = GetUser(3); return u != null ? u.passport : default(PassportModel); } }

        public bool isPlayer5Joined { get { var u = GetUser(4); return u != null; } }
        public string player5Name { get { var u = GetUser(4); return u != null ? u.name : string.Empty; } }
        public string player5EmptyName { get { return string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT_NAME), 5); } }
        public string player5Rank { get { var u = GetUser(4); return u != null ? string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_RANK), u.rank) : string.Empty; } }
        public string player5RateName { get { var u = GetUser(4); return u != null ? u.rating.def.name + u.rating.def.className : string.Empty; } }
        public string player5Comment { get { var u = GetUser(4); return u != null ? u.comment : string.Empty; } }
        public PassportModel player5Visitor { get { var u = GetUser(4); return u != null ? u.passport : default(PassportModel); } }

        public bool isPlayer6Joined { get { var u = GetUser(5); return u != null; } }
        public string player6Name { get { var u = GetUser(5); return u != null ? u.name : string.Empty; } }
        public string player6EmptyName { get { return string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_EMPTY_SLOT_NAME), 6); } }
        public string player6Rank { get { var u = GetUser(5); return u != null ? string.Format(GameString.GetString(Message.Common_msg.PVP_ROOM_RANK), u.rank) : string.Empty; } }
        public string player6RateName { get { var u = GetUser(5); return u != null ? u.rating.def.name + u.rating.def.className : string.Empty; } }
        public string player6Comment { get { var u = GetUser(5); return u != null ? u.comment : string.Empty; } }
        public PassportModel player6Visitor { get { var u = GetUser(5); return u != null ? u.passport : default(PassportModel); } }

        /// <summary>
        /// Returns null when there is no match, no user list, or fewer users than i + 1, which
        /// marks the slot as empty. The reordering below keeps the count unchanged, so ElementAt(i)
        /// stays in range after the check.
        /// </summary>
        private MatchingUserModel GetUser(int i)
        {
            if (matchMaking == null || matchMaking.users == null || matchMaking.users.Count <= i)
            {
                return null;
            }

            var users = matchMaking.users as System.Collections.Generic.IEnumerable<MatchingUserModel>;

            if (matchMaking.Is1on1() || matchMaking.Is2on2() || matchMaking.Is3on3())
            {
                // チーム戦の場合で自分が2Pに入っていたらリストを入れ替える
                if (!matchMaking.IsCurrentUserInFirstTeam())
                {
                    // For example, in a 2on2 with maxPlayers 4 and users A, B, C, D where the
                    // current user is in the second team, half is 2. The order becomes C, D, A, B,
                    // so slot 1 shows C.
                    int half = matchMaking.tournament.maxPlayers / 2;
                    users = users.Skip(half).Concat(users.Take(half));
                }
            }

            return users.ElementAt(i);
        }
    }
}
