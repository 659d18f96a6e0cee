/*
 * Completes a building at once for gold. Preparation charges the stored gold to a manageable user.
 * Execution reports to missions, completes the building, marks the session dirty and, under the
 * version and manageability check, runs the event panel lottery. Finishing reports the building's
 * definition to the session's events.
 */
namespace President.Models {
    using President;

    [MultiPlayAction(true), PresidentActionAttribute(ActionType.Building_completeWithGold)]
    public class FinishBuildingNowAction : BuildingAction {
        [SerializableField("gold")]
        protected int m_gold;

        public FinishBuildingNowAction() {
        }

        public FinishBuildingNowAction(BuildingModel building, PriceModel price) : base(building) {
            // The price's gold is cast to int and serialized as gold. The price property rebuilds
            // a price carrying only this value for payment.
            this.m_gold = (int) price.gold;
        }

        public override bool ExecuteImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (user.missions != null) {
                user.missions.CompleteBuilding(value.def);
            }
            user.buildings.Complete(user, value);
            base.currentSession.SetDirty();
            if (VersionContext.IsCompatibleWith(100) && base.IsManageable(user)) {
                foreach (PresidentAction action in Session.current.LotteryEventPanel().NotNull<PresidentAction>()) {
                    user.Execute<PresidentAction>(action);
                }
            }
            return true;
        }

        public override bool FinishImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (user.session.events != null) {
                user.session.events.CompleteBuilding(value.def);
            }
            return base.FinishImpl(user);
        }

        public override bool PrepareImpl(UserModel context) {
            // Payment is made only for a manageable user, while execution completes the building
            // whatever happened here.
            if (base.IsManageable(context)) {
                IHasMoneyExtension.Pay((IHasMoney) context, this.price);
            }
            return base.PrepareImpl(context);
        }

        protected PriceModel price =>
            new PriceModel(0, this.m_gold, 0);
    }
}
