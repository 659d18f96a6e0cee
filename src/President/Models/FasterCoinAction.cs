/*
 * Speeds up a building's coin production with tickets. Preparation measures the time left in the
 * current coin cycle, subtracts the tickets' summed durations and records whether that ends the
 * cycle. It then charges a manageable user and moves the last collection time back by the sum.
 * Execution boosts the coins or applies the earlier time, and it does so only on the acting user's
 * own model.
 */
namespace President.Models {
    using President.Models.Defs;
    using System;
    using System.Collections.Generic;

    [PresidentActionAttribute(ActionType.Building_fasterCoinWithTicket)]
    public class FasterCoinAction : BuildingAction {
        [SerializableField("fastedStartedAt")]
        protected DateTime fastedStartedAt;
        private bool m_complete;
        [SerializableField("items", "使用したチケット")]
        protected List<ItemModel> m_items = new List<ItemModel>();

        public FasterCoinAction() {
        }

        public FasterCoinAction(BuildingModel building, PriceModel price) : base(building) {
            this.m_items = price.items;
        }

        public override bool ExecuteImpl(UserModel user) {
            // Only the user whose id matches self changes the building; for any other user the
            // action leaves state alone and still succeeds.
            if (user.id == base.self.id) {
                BuildingModel value = base.GetValue(user.buildings);
                if (this.m_complete) {
                    value.BoostCoin(this.fastedStartedAt);
                } else {
                    value.FasterCoin(this.fastedStartedAt);
                }
                base.self.SetDirty();
            }
            return true;
        }

        public override bool PrepareImpl(UserModel context) {
            BuildingModel value = base.GetValue(context.buildings);
            DateTime collectedAt = value.collectedAt;
            TimeSpan elapsed = President.TimeProvider.time - value.collectedAt;
            // The time left is increaseTime minus the time since the last collection. With 60
            // minutes and a collection 20 minutes ago, 40 minutes remain; a 30-minute ticket
            // leaves 10, so m_complete stays false.
            TimeSpan remaining = value.increaseTime - elapsed;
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
            if (remaining <= TimeSpan.Zero) {
                this.m_complete = true;
            } else {
                this.m_complete = false;
            }
            if (base.IsManageable(context)) {
                IHasMoneyExtension.Pay((IHasMoney) context, this.price);
            }
            // Shifting collectedAt back by the reduction makes the cycle look that much further
            // along, 30 minutes in the example above.
            this.fastedStartedAt = collectedAt.Subtract(reduction);
            return base.PrepareImpl(context);
        }

        protected override bool DontManipulateVersionInTeam() => 
            true;

        protected PriceModel price =>
            new PriceModel(0, 0, 0, this.m_items);
    }
}
