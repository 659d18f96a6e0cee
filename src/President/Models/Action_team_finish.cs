/*
 * Ends or advances a team match. The constructor snapshots the session into a buyout outcome and
 * one resource result per user, and both are serialized with the action. FinishInTeamAction locks
 * the user in PrepareImpl and ends the session in ExecuteImpl; it calls Finish again in FinishImpl
 * if the action failed. ProgressInTeamAction reuses the same snapshot but calls Progress instead
 * and does nothing in FinishImpl. The two extensions construct and execute each kind.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using President.Models;

namespace President.Models
{
    [PresidentAction(ActionType.Team_finish)]
    [MultiPlayAction(false)]
    public class FinishInTeamAction : PresidentAction
    {
        /// <summary>
        /// 最終的なチームの勝敗判定
        /// </summary>
        public class BuyoutInfo
        {
            /// <summary>
            /// 勝利したチーム
            /// </summary>
            [SerializableField("teamId")]
            public int teamId;
            
            /// <summary>
            /// 勝利に満たないチームが取得した司令棟
            /// </summary>
            [SerializableField("hashes")]
            public List<CollectionManager<BuildingModel>.Ref> buildings;
        }
    
        /// <summary>
        /// ユーザーごとのリソース不足結果
        /// </summary>
        public class UserResult
        {
            /// <summary>
            /// user ID
            /// </summary>
            [SerializableField("userId")]
            public int userId;
            
            /// <summary>
            /// 生産施設の設置制限数
            /// </summary>
            [SerializableField("insufficient")]
            public List<CollectionManager<BuildingModel>.Ref> insufficients;
            
            /// <summary>
            /// 住宅の封鎖数
            /// </summary>
            [SerializableField("block")]
            public List<CollectionManager<BuildingModel>.Ref> blocks;
            
            /// <summary>
            /// 人口
            /// </summary>
            [SerializableField("people")]
            public int people;
        }

        /// <summary>
        /// チーム対戦の結果
        /// </summary>
        [SerializableField("userResults")]
        protected List<UserResult> m_userResults;

        /// <summary>
        /// 最終的なチームの勝退判定
        /// </summary>
        [SerializableField("buyout")]
        protected BuyoutInfo m_buyout;

        // for server (from json)
        public FinishInTeamAction()
        {
        }

        /// <summary>
        /// The snapshot is taken when the action is created, not when it executes.
        /// </summary>
        public FinishInTeamAction(Session session) 
        {
            m_buyout = CreateBuyoutInfo(session);
            m_userResults = session.allUsers.Select(x => CreateUserResult(session, x)).ToList();
        }

        public static BuyoutInfo CreateBuyoutInfo(Session session)
        {
            // Collects the distinct team ids of the owners of every head building. For example,
            // heads owned by teams 1 and 1 give a single winner, team 1, while teams 1 and 2 give
            // none.
            HashSet<int> winnerTeams = new HashSet<int>(session.buildings.heads.GetAll().Select(x => x.user.GetTeamId()));
            var commands_all = session.buildings.heads.GetAll();
            BuyoutInfo buyout;
            // With no head buildings, or with heads across several teams, teamId is left at the
            // int default and the building list is empty.
            if (winnerTeams.Count == 1)
            {
                buyout = new BuyoutInfo
                {
                    teamId = commands_all.First().user.GetTeamId(),
                    buildings = commands_all.References().ToList()
                };
            }
            else
            {
                buyout = new BuyoutInfo
                {
                    buildings = new List<CollectionManager<BuildingModel>.Ref>()
                };
            }
            return buyout;
        }
        
        /// <summary>
        /// Population is recalculated before currentPeople is read.
        /// </summary>
        public static UserResult CreateUserResult(Session session, UserModel user)
        {
            var buildings = session.buildings.userBuildings[user];

            var opposites = new HashSet<TeamModel>(session.GetOppositeTeams(user));
            user.RecalculatePopulation();
            // Insufficients are the user's buildings lacking resources. Blocks are buildings with
            // a negative people supply that are supported by a people-receiving building owned by
            // an opposing team.
            return new UserResult
            {
                userId = user.id,
                insufficients = buildings.Where(x => !x.hasEnoughResource).References().ToList(),
                blocks = buildings.Where(x => x.GetPeopleSupply() < 0).Where(x => x.supportings.Any(y => y.ReceivePeople() && opposites.Contains(y.user.GetTeam()))).References().ToList(),
                people = user.population.currentPeople
            };
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(user);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // Passes whether the snapshot named a team other than TeamModel.InvalidTeamId.
            currentSession.Finish(this.m_buyout.teamId != TeamModel.InvalidTeamId);
            return true;
        }

        public override bool FinishImpl(UserModel user)
        {
            if (this.failed)
            {
                // Calls Finish again on failure, with the same flag as in ExecuteImpl.
                currentSession.Finish(this.m_buyout.teamId != TeamModel.InvalidTeamId);
            }

            return true;
        }
    }

    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Team_progress)]
    public class ProgressInTeamAction : FinishInTeamAction
    {
        // for server (from json)
        public ProgressInTeamAction()
        { }

        public ProgressInTeamAction(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Keeps the match going rather than ending it.
        /// </summary>
        public override bool ExecuteImpl(UserModel user)
        {
            currentSession.Progress();
            return true;
        }

        public override bool FinishImpl(UserModel user)
        {
            // Overrides the base so a failed progress does not call Finish.
            return true;
        }
    }
}

namespace Core
{
    internal static class TeamActionExtensions
    {
        public static FinishInTeamAction FinishInTeam(this UserModel user, Session session)
        {
            return user.Execute(new FinishInTeamAction(session));
        }
        
        public static ProgressInTeamAction ProgressInTeam(this UserModel user, Session session)
        {
            return user.Execute(new ProgressInTeamAction(session));
        }
    }
}
