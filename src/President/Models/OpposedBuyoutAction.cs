/*
 * Building-skill action that blocks a buyout. It looks the buyout up by its stored reference and
 * marks it as short of resources. It then lets the buildings collection handle the opposition for
 * target, branch and client, and starts the skill building's cool time. A buyout no longer in the
 * session counts as success.
 */
using System;

namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.BuildingSkill_protectBuyout)]
    public class OpposedBuyoutAction : SingleTargetAction<BuildingModel>
    {
        [SerializableField("hash", "買収")]
        protected CollectionManager<BuyoutBuildingModel>.Ref m_buyout;

        [Optional]
        [SerializableField("buyoutLogData")]
        protected BuyoutActionLogFormatter m_buyoutLogData = BuyoutActionLogFormatter.CreateEmpty();

        public BuyoutActionLogFormatter buyoutLogData { get { return m_buyoutLogData; } }

        public OpposedBuyoutAction() { }

        public OpposedBuyoutAction(BuyoutBuildingModel buyout, BuildingModel building, UserModel user) : base(building)
        {
            this.m_buyout = new CollectionManager<BuyoutBuildingModel>.Ref(buyout);
            this.m_buyoutLogData = new BuyoutActionLogFormatter(buyout, user, false);
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var buyout = m_buyout.GetValue(currentSession.buyouts);
            if (buyout == null)
            {
                return true;
            }
            var target = buyout.targetHash.GetValue(user.buildings);
            var branch = buyout.GetBranch(user.buildings);
            var client = buyout.GetUser(user.buildings);
            // The buyout is marked short of resources here, but unlike the cancel and finish
            // actions it is not removed from the session.
            buyout.LessResources();

            user.buildings.BuyoutOppose(target, branch, client);

            var building = this.GetValue(user.buildings);
            // The cool time begins at TimeProvider.time, the same source FinishBoostBuyoutAction
            // uses.
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);


            currentSession.SetDirty();
            return true;
        }
    }
}
