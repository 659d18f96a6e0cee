/*
 * Speeds up a building's product with tickets. Preparation works out how much of the first product
 * item has been made at the building's production speed and subtracts the tickets' summed
 * durations from what is left. It records whether that finishes the product, charges a manageable
 * user and moves the production start back by the sum. Execution boosts or shortens the product on
 * self's model only, using the stored start time.
 */
namespace President.Models {
    using President.Models.Defs;
    using System;
    using System.Collections.Generic;

    [PresidentActionAttribute(ActionType.Building_fasterProductWithTicket)]
    public class FasterProductAction : BuildingAction {
        [SerializableField("fastedStartedAt")]
        protected DateTime fastedStartedAt;
        private bool m_complete;
        [SerializableField("items", "使用したチケット")]
        protected List<ItemModel> m_items = new List<ItemModel>();

        public FasterProductAction() {
        }

        public FasterProductAction(BuildingModel building, PriceModel price) : base(building) {
            this.m_items = price.items;
        }

        public override bool ExecuteImpl(UserModel user) {
            if (user.id == base.self.id) {
                BuildingModel value = base.GetValue(user.buildings);
                if (this.m_complete) {
                    value.BoostProduct(user, this.fastedStartedAt);
                } else {
                    value.FasterProduct(user, this.fastedStartedAt);
                }
                base.self.SetDirty();
            }
            return true;
        }

        public override bool PrepareImpl(UserModel context) {
            BuildingModel value = base.GetValue(context.buildings);
            DateTime startedAt = value.productItem.GetStartedAt(value);
            TimeSpan time = President.TimeProvider.time - startedAt;
            // Elapsed real time is scaled by speedForProduce. For example, 15 minutes at speed 2
            // counts as 30 minutes produced; against a 60-minute item, 30 minutes remain.
            TimeSpan produced = time.Mul((double) value.speedForProduce);
            TimeSpan productTime = (TimeSpan) value.productItem.GetItem(0).time;
            TimeSpan remaining = productTime - produced;
            TimeSpan reduction = TimeSpan.Zero;
            List<ItemModel>.Enumerator enumerator = this.m_items.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    ItemModel current = enumerator.Current;
                    reduction = reduction.Add(TimeSpan.FromTicks((current.Item as TicketItemDef).value.Ticks * current.Count));
                }
            } finally {
                enumerator.Dispose();
            }
            remaining = remaining.Subtract(reduction);
            // In that example a 30-minute ticket leaves exactly zero, which counts as complete and
            // leads execution to BoostProduct.
            if (remaining <= TimeSpan.Zero) {
                this.m_complete = true;
            } else {
                this.m_complete = false;
            }
            if (base.IsManageable(context)) {
                IHasMoneyExtension.Pay((IHasMoney) context, this.price);
            }
            // The start time is moved back by the unscaled reduction, so 30 minutes of tickets
            // shift it by 30 minutes of real time.
            this.fastedStartedAt = startedAt.Subtract(reduction);
            return base.PrepareImpl(context);
        }

        protected override bool DontManipulateVersionInTeam() => 
            true;

        protected PriceModel price =>
            new PriceModel(0, 0, 0, this.m_items);
    }
}
