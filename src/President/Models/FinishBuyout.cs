/*
 * Finishes a pending buyout. The constructor records whether resources sufficed, the target's
 * promotion materials when it is to be promoted, and log data. PrepareImpl locks the buyout model.
 * ExecuteImpl applies LessResources when resources fell short, removes the buyout from the
 * session, completes it on the buildings with the client and the resolved materials, then unlocks.
 * FinishBuyoutByUserAction adds nothing but its own action type.
 */
using System.Collections.Generic;
using System.Linq;
using Core;

namespace President.Models
{
    [PresidentAction(ActionType.Buyout_complete)]
    [MultiPlayAction(false)]
    public class FinishBuyoutAction : BuyoutAction
    {
        [SerializableField("enoughResources")]
        protected bool m_enoughResources;

        [SerializableField("materials")]
        protected List<CollectionManager<BuildingModel>.Ref> m_materials = new List<CollectionManager<BuildingModel>.Ref>();

        [SerializableField("buyoutLogData"), Optional]
        protected BuyoutActionLogFormatter m_buyoutLogData = BuyoutActionLogFormatter.CreateEmpty();

        public bool enoughResources { get { return m_enoughResources; } }

        public BuyoutActionLogFormatter buyoutLogData { get { return m_buyoutLogData; } }

        public FinishBuyoutAction() { }

        public FinishBuyoutAction(Buildings buildings, BuyoutBuildingModel model, bool resource, UserModel user)
            : base(buildings, model) {
                BuildingModel targetModel = model.targetHash.GetValue(buildings);
                m_enoughResources = resource;
                if (targetModel.toBePromoted)
                {
                    // Materials are stored as references now and resolved again against the
                    // buildings at execution.
                    m_materials = targetModel.promotion.GetMaterials(buildings).References<BuildingModel>().ToList();
                }

                // The log marks success only when the buyout is set to succeed and resources were
                // enough.
                m_buyoutLogData = new BuyoutActionLogFormatter(model, user, model.isBuyout && this.enoughResources);
        }

        public override bool PrepareImpl(UserModel context)
        {
            var model = GetBuyout(context.buildings, currentSession.buyouts);

            // This Lock is paired with the Unlock at the end of ExecuteImpl.
            Lock(model);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var model = GetBuyout(user.buildings, currentSession.buyouts);
            if (model == null)
                return false;
            if (!m_enoughResources)
            {
                model.LessResources();
            }

            // m_target was filled by the GetBuyout call above.
            var t = m_target;
            var client = model.GetUser(user.buildings);

            currentSession.buyouts.Remove(model);

            // Material references are resolved against the current buildings at this point, not at
            // construction.
            user.buildings.BuyoutComplete(t, client, model.isBuyout, m_materials.Values(user.buildings).NotNull().ToList());

            Unlock(model);
            currentSession.SetDirty();
            return true;
        }
    }

    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Buyout_completeByUser)]
    public class FinishBuyoutByUserAction : FinishBuyoutAction
    {
        public FinishBuyoutByUserAction() { }

        public FinishBuyoutByUserAction(Buildings buildings, BuyoutBuildingModel model, bool resource, UserModel user)
            : base(buildings, model, resource, user) {
        }


    }
}
