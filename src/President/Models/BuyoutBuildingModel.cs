/*
 * Records one buyout of a target building, launched either from a branch building or directly by a
 * user, with its start and completion times, a preset success flag, the coins paid and a finished
 * flag. The two public constructors both run the private one, which sets the shared fields and
 * clears isFinish, and then each stores just one of the branch or the user. GetBranch and GetUser
 * resolve the branch against a Buildings collection, preferring the branch's owner over the stored
 * user. LessResources turns the buyout into a failure completed now, while Finish only raises the
 * finished flag.
 */
using System;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// 買収のデータ構造
    /// </summary>
    [Describe("買収のデータ構造")]
    public class BuyoutBuildingModel : ModelBase
    {
        [SerializableField("targetHash", "買収対象の建物")]
        protected CollectionManager<BuildingModel>.Ref m_targetHash;

        [SerializableField("branchHash", "買収を実行している支社"), Optional]
        protected CollectionManager<BuildingModel>.Ref m_branchHash;

        [SerializableField("userId", "買収を実行しているユーザ"), Optional]
        protected Users.Ref m_user;

        [SerializableField("startedAt", "買収開始時刻"), Optional]
        protected DateTime m_startedAt;

        [SerializableField("isBuyout", "買収が成功するか")]
        protected bool m_isBuyout;

        [SerializableField("completedAt", "買収完了時刻")]
        protected DateTime m_completedAt;

        [SerializableField("payCoin"), Optional]
        protected XorInt m_payCoin;

        [SerializableField("isFinish")]
        protected bool m_isFinish;

        public BuyoutBuildingModel()
        {
        }
        /// <summary>
        /// Shared setup for both public constructors; isFinish always starts false.
        /// </summary>
        private BuyoutBuildingModel(CollectionManager<BuildingModel>.Ref target, string hash, DateTime start, DateTime complete, bool success, int coin)
            : base(hash)
        {

            m_targetHash = target;
            m_startedAt = start;
            m_completedAt = complete;
            m_isBuyout = success;
            // The coin amount is stored through XorInt's conversion from int.
            m_payCoin = coin;
            m_isFinish = false;
        }
        public BuyoutBuildingModel(CollectionManager<BuildingModel>.Ref target, CollectionManager<BuildingModel>.Ref branch, string hash, DateTime start, DateTime complete, bool success, int coin)
            : this(target, hash, start, complete, success, coin)
        {
            m_branchHash = branch;
        }
        public BuyoutBuildingModel(CollectionManager<BuildingModel>.Ref target, Users.Ref user, string hash, DateTime start, DateTime complete, bool success, int coin)
            : this(target, hash, start, complete, success, coin)
        {
            m_user = user;
        }

        public CollectionManager<BuildingModel>.Ref targetHash
        {
            get { return m_targetHash; }
            set { m_targetHash = value; }
        }
        public Users.Ref user
        {
            get { return m_user; }
            set { m_user = value; }
        }
        public DateTime startedAt
        {
            get { return m_startedAt; }
            set { m_startedAt = value; }
        }
        public bool isBuyout { get { return m_isBuyout; } }
        public DateTime completedAt { get { return m_completedAt; } }
        public int payCoin { get { return m_payCoin; } }
        public bool isFinish { get { return m_isFinish; } }

        /// <summary>
        /// 支社のユーザか自分のユーザを返す
        /// </summary>
        /// <param name="buildings">支社を持っていたか確認する際に利用するBuildings</param>
        /// <returns>支社→自分の順にUserModelを返す</returns>
        public Users.Ref GetUser(Buildings buildings)
        {
            var branch = GetBranch(buildings);
            // With a branch, its owner is returned; otherwise the stored user, which is null for a
            // branch-launched buyout whose branch no longer resolves.
            return branch != null ? branch.user : user;
        }

        /// <summary>
        /// 買収建物の完了フラグを入れる
        /// </summary>
        public void Finish()
        {
            m_isFinish = true;
        }

        public void LessResources()
        {
            m_isBuyout = false;
            // The success flag is cleared and the completion time moved to the current provider
            // time.
            m_completedAt = TimeProvider.time;
        }

        public void SetCompletedAt(DateTime time)
        {
            m_completedAt = time;
        }

        public bool IsOwned(UserModel user)
        {
            // False whenever no user was stored, as for buyouts launched from a branch.
            return m_user != null && m_user.IsSameUser(user);
        }

        /// <summary>
        /// 支社から買収を仕掛けているかどうか
        /// </summary>
        /// <param name="branch">支社の建物</param>
        /// <returns 支社から買収を仕掛けているか></returns>
        public bool IsOwned(BuildingModel branch)
        {
            // Branches are matched by hash, not by object identity.
            return (m_branchHash != null && m_branchHash.hash == branch.hash);
        }

        /// <summary>
        /// 買収を仕掛けた支社を返す関数
        /// </summary>
        /// <param name="buildings">支社のリスト</param>
        /// <returns>買収を仕掛けた支社</returns>
        public BuildingModel GetBranch(Buildings buildings)
        {
            // Returns null when the buyout was launched by a user rather than a branch.
            return m_branchHash != null ? m_branchHash.GetValue(buildings) : null;
        }
    }
}
