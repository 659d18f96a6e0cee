/*
 * Log entry for one buyout, holding the attacking and target user ids, a reference to the target
 * building's def and whether the buyout succeeded. It can be built from raw ids or from a
 * BuyoutBuildingModel whose target and branch are resolved against a user's buildings. CreateEmpty
 * gives a placeholder with ids 0 and the first available BuildingDef.
 */
using UnityEngine;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
    public class BuyoutActionLogFormatter
    {
        [SerializableField("attackUserId", "買収した側のUserId")]
        protected XorInt m_attackUserId;

        [SerializableField("targetUserId", "買収された側のUserId")]
        protected XorInt m_targetUserId;

        [SerializableField("targetBuildingId", "買収対象建物ID")]
        protected Def<BuildingDef>.Ref m_targetBuilding;

        [SerializableField("isBuyout", "買収成功判定"), Optional]
        protected bool m_isBuyout;

        public BuyoutActionLogFormatter()
        {
        }

        public BuyoutActionLogFormatter(int attackUser, int targetUser, BuildingDef Building)
        {
            // The ints are stored through XorInt's conversion from int.
            m_attackUserId = attackUser;
            m_targetUserId = targetUser;
            m_targetBuilding = Building.Reference;
        }

        public BuyoutActionLogFormatter(BuyoutBuildingModel model, UserModel user, bool buyout)
        {
            // The target hash must resolve in user.buildings, since its user and def are read
            // next.
            var target = model.targetHash.GetValue(user.buildings);
            var branch = model.GetBranch(user.buildings);
            // Buyouts launched without a branch log an attacker id of 0.
            m_attackUserId = branch != null ? branch.user.id : 0;
            m_targetUserId = target.user.id;
            m_targetBuilding = target.def.Reference;
            m_isBuyout = buyout;
        }

        public int attackUserId { get { return m_attackUserId; } }
        public int targetUserId { get { return m_targetUserId; } }
        public BuildingDef targetBuilding { get { return m_targetBuilding.Value; } }
        public bool isBuyout { get { return m_isBuyout; } }

        public static BuyoutActionLogFormatter CreateEmpty()
        {
            // At least one BuildingDef must be loaded, because the constructor reads Reference
            // from the def it receives.
            return new BuyoutActionLogFormatter(0, 0, Def<BuildingDef>.GetAll().FirstOrDefault());
        }
    }
}
