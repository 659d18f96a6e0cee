/*
 * Speeds up a building's construction with tickets. Preparation only charges the ticket price,
 * built from the items alone, to a manageable user. Execution sums the tickets' durations and
 * completes the building when the sum covers the remaining build time, or shortens the build by
 * the sum otherwise. It marks the session dirty and runs the event panel lottery after a
 * completion. Finishing reports the building's definition to the session's events when they exist.
 */
namespace President.Models {
    using President;
    using President.Models.Defs;
    using System;
    using System.Collections.Generic;

    [PresidentActionAttribute(ActionType.Building_fasterCompleteWithTicket)]
    public class FasterBuildingCompleteWithTicketAction : BuildingAction {
        [SerializableField("fastedStartedAt")]
        protected DateTime fastedStartedAt;
        protected DateTime collectedAt;
        [SerializableField("items", "使用したチケット")]
        protected List<ItemModel> m_items = new List<ItemModel>();

        public FasterBuildingCompleteWithTicketAction() {
        }

        public FasterBuildingCompleteWithTicketAction(BuildingModel building, PriceModel price) : base(building) {
            this.m_items = price.items;
        }

        public override bool ExecuteImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            TimeSpan buildingTimeRemainings = value.buildingTimeRemainings;
            TimeSpan reduction = TimeSpan.Zero;
            // The start time is read before Complete or FasterComplete change the building, so
            // fastedStartedAt is based on the start time as it was.
            DateTime buildStartedAt = value.buildStartedAt;
            bool completed = false;
            List<ItemModel>.Enumerator enumerator = this.m_items.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    ItemModel current = enumerator.Current;
                    reduction = reduction.Add(TimeSpan.FromTicks((current.Item as TicketItemDef).value.Ticks * current.Count));
                }
            } finally {
                enumerator.Dispose();
            }
            buildingTimeRemainings = buildingTimeRemainings.Subtract(reduction);
            // Zero counts as done: 20 minutes left with one 30-minute ticket gives -10 minutes, so
            // the building is completed rather than shortened.
            if (buildingTimeRemainings <= TimeSpan.Zero) {
                user.buildings.Complete(user, value);
                completed = true;
            } else {
                user.buildings.FasterComplete(user, value, reduction);
            }
            base.currentSession.SetDirty();
            if (completed) {
                // The event panel lottery runs once after completion, for a manageable user only.
                if (base.IsManageable(user)) {
                    foreach (PresidentAction action in base.currentSession.LotteryEventPanel().NotNull<PresidentAction>()) {
                        user.Execute<PresidentAction>(action);
                    }
                }
            }
            // This is set only after the building is updated and is serialized as fastedStartedAt.
            // Its value is the original start minus the reduction.
            this.fastedStartedAt = buildStartedAt.Subtract(reduction);
            return true;
        }

        public override bool FinishImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            // When the session has no events object, only the base finish runs.
            if (user.session.events != null) {
                user.session.events.CompleteBuilding(value.def);
            }
            return base.FinishImpl(user);
        }

        public override bool PrepareImpl(UserModel context) {
            if (base.IsManageable(context)) {
                IHasMoneyExtension.Pay((IHasMoney) context, this.price);
            }
            return base.PrepareImpl(context);
        }

        protected PriceModel price =>
            new PriceModel(0, 0, 0, this.m_items);
    }
}
