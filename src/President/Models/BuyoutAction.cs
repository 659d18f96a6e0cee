/*
 * Base and cancel actions for a pending buyout. At construction, BuyoutAction stores a reference
 * to the BuyoutBuildingModel and snapshots the versions of its branch and target buildings. When
 * the action runs, GetBuyout re-resolves the buyout and also fills m_branch and m_target for later
 * steps. CancelBuyoutAction removes the buyout from the session, tells the buildings collection to
 * cancel it on the target for the client user, and marks the session dirty.
 * CancelBuyoutByUserAction adds nothing but its own action type.
 */
using System;
using System.Collections.Generic;

namespace President.Models
{
    [DoubleVersionAction.Target("支社", "対象建物")]
    public abstract class BuyoutAction : DoubleVersionAction<BuildingModel, BuildingModel>
    {
        [SerializableField("buyoutHash", "買収")]
        protected CollectionManager<BuyoutBuildingModel>.Ref m_buyout;

        /// <summary>
        /// m_branch and m_target carry no SerializableField. They are filled only by GetBuyout, so
        /// Finish and RestoreVersion see them only after GetBuyout has run.
        /// </summary>
        protected BuildingModel m_branch;

        protected BuildingModel m_target;

        public BuyoutAction()
        {
        }

        public BuyoutAction(Buildings buildings, BuyoutBuildingModel model)
        {
            // The branch is passed first and the target second, the same order as the generic
            // arguments of DoubleVersionAction.
            StoreAndUpdateVersion(model.GetBranch(buildings), model.targetHash.GetValue(buildings));
            this.m_buyout = new CollectionManager<BuyoutBuildingModel>.Ref(model);
        }

        protected BuyoutBuildingModel GetBuyout(Buildings buildings, Buyouts buyouts)
        {
            // Any exception while resolving is handed to ExceptionDebugger and turned into a null
            // result. The ExecuteImpl methods here test for that null and return false.
            try
            {
                var ret = this.m_buyout.GetValue(buyouts);
                m_target = ret.targetHash.GetValue(buildings);
                m_branch = ret.GetBranch(buildings);
                return ret;
            }
            catch (Exception e)
            {
                ExceptionDebugger.DetectUnsupportedException(e);
                return null;
            }
        }

        public override bool Finish(UserModel context)
        {
            TryRestoreVersion(context, m_branch, m_target);
            return base.Finish(context);
        }

        public void RestoreVersion()
        {
            RestoreVersion(m_branch, m_target);
        }
    }

    [PresidentAction(ActionType.Buyout_cancel)]
    [MultiPlayAction(false)]
    public class CancelBuyoutAction : BuyoutAction
    {
        [Optional]
        [SerializableField("buyoutLogData")]
        protected BuyoutActionLogFormatter m_buyoutLogData = BuyoutActionLogFormatter.CreateEmpty();

        public BuyoutActionLogFormatter buyoutLogData { get { return m_buyoutLogData; } }
        
        public CancelBuyoutAction() { }

        public CancelBuyoutAction(Buildings buildings, BuyoutBuildingModel model, UserModel user)
            : base(buildings, model) {
            // False is passed to the log formatter here, whereas FinishBuyoutAction passes whether
            // the buyout succeeds and resources sufficed.
            m_buyoutLogData = new BuyoutActionLogFormatter(model, user, false);        
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var model = GetBuyout(user.buildings, currentSession.buyouts);
            if (model == null)
                return false;
            // The buyout is removed from the session before the buildings collection handles the
            // cancel. The client is then read from the model instance still held here.
            currentSession.buyouts.Remove(model);
            var client = model.GetUser(user.buildings);
            user.buildings.BuyoutCancel(m_target, client);
            currentSession.SetDirty();
            return true;
        }
    }

    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Buyout_cancelByUser)]
    public class CancelBuyoutByUserAction : CancelBuyoutAction
    {
        public CancelBuyoutByUserAction() { }

        public CancelBuyoutByUserAction(Buildings buildings, BuyoutBuildingModel model, UserModel user)
            : base(buildings, model, user) {
        }

    }
}
