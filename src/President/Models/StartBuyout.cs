/*
 * Creates buyouts. StartBuyoutAction holds a branch as primary and a target as secondary, along
 * with a new hash for the buyout, the success flag, the coin to pay and a completion time.
 * PrepareImpl charges the coin when the user is manageable. ExecuteImpl builds a
 * BuyoutBuildingModel, calls Buyout on the target with a reference to the user, and adds the model
 * to the session. StartBuyoutByUserAction overrides CreateModel so the model carries the stored
 * user reference where the branch reference would be.
 */
using System;

namespace President.Models
{
    [DoubleVersionAction.Target("支社", "対象建物")]
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.Buyout_createByUser)]
    public class StartBuyoutByUserAction : StartBuyoutAction
    {
        [SerializableField("buyoutUserId", "買収を実行するユーザ")]
        protected Users.Ref m_user;

        public StartBuyoutByUserAction() { }

        public StartBuyoutByUserAction(BuildingModel target, UserModel user, bool isBuyout, int coin, TimeSpan needTime)
            : base(target, null, isBuyout, coin, needTime)
        {
            this.m_user = new Users.Ref(user);
        }

        protected override BuyoutBuildingModel CreateModel(UserModel user)
        {
            var secondaryBuilding = GetSecondaryValue(user.buildings);
            var primaryBuilding = GetPrimaryValue(user.buildings);
            return new BuyoutBuildingModel(new CollectionManager<BuildingModel>.Ref(secondaryBuilding), m_user, m_buyout.hash, time, m_completedAt, m_isBuyout, m_coin);
        }
    }

    [DoubleVersionAction.Target("支社", "対象建物")]
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.Buyout_create)]
    public class StartBuyoutAction : DoubleTargetAction<BuildingModel, BuildingModel>
    {
        [SerializableField("buyoutHash", "買収開始によって生成されるモデル")]
        protected CollectionManager<BuyoutBuildingModel>.Ref m_buyout;

        [SerializableField("isBuyout", "買収が成功するか")]
        protected bool m_isBuyout;

        [SerializableField("completedAt", "買収完了予定日時")]
        protected DateTime m_completedAt;

        [SerializableField("payCoin", "支払う金額")]
        protected int m_coin;

        [Optional]
        [SerializableField("buyoutLogData")]
        protected BuyoutActionLogFormatter m_buyoutLogData = BuyoutActionLogFormatter.CreateEmpty();

        public StartBuyoutAction() { }

        public StartBuyoutAction(BuildingModel target, BuildingModel branch, bool isBuyout, int coin, TimeSpan needTime)
            : base(branch, target) {
            // The hash is generated once at construction, so the model made in ExecuteImpl carries
            // the id chosen here.
            m_buyout = new CollectionManager<BuyoutBuildingModel>.Ref(HashGenerator.defaultGenerator.Generate());
            m_isBuyout = isBuyout;
            m_coin = coin;
            // completedAt is the action's time plus needTime; for example, a needTime of 30
            // minutes gives a completion 30 minutes after that time.
            m_completedAt = time + needTime;
        }

        public override bool PrepareImpl(UserModel context)
        {
            if (IsManageable(context))
            {
                // The coin is charged in PrepareImpl, before ExecuteImpl creates the model, and
                // only for a manageable user.
                context.BuyoutPay(new PriceModel(m_coin, 0, 0), 1);
            }
            return base.PrepareImpl(context);
        }

        protected virtual BuyoutBuildingModel CreateModel(UserModel user)
        {
            var secondaryBuilding = GetSecondaryValue(user.buildings);
            var primaryBuilding = GetPrimaryValue(user.buildings);
            return new BuyoutBuildingModel(new CollectionManager<BuildingModel>.Ref(secondaryBuilding), new CollectionManager<BuildingModel>.Ref(primaryBuilding), m_buyout.hash, time, m_completedAt, m_isBuyout, m_coin);
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var target = GetSecondaryValue(user.buildings);
            var branch = this.GetPrimaryValue(user.buildings);
            BuyoutBuildingModel buyout = this.CreateModel(user);
            // The target is given the user reference before the new model is added to the
            // session's buyouts.
            target.Buyout(new Users.Ref(user)); 
            currentSession.buyouts.Add(buyout);
            currentSession.SetDirty();
            return true;
        }
    }
}
