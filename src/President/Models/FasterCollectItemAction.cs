/*
 * Speeds up a building's item generation with tickets. Preparation takes the generated item's time
 * minus the time already spent producing it and subtracts the tickets' summed durations. It
 * records whether that finishes the item, charges a manageable user and moves the collection time
 * back by the sum. Execution then either boosts the item for the user or applies the earlier time,
 * only when the user is self.
 */
namespace President.Models {
    using President.Models.Defs;
    using System;
    using System.Collections.Generic;

    [PresidentActionAttribute(ActionType.Building_fasterCollectItemWithTicket)]
    public class FasterCollectItemAction : BuildingAction {
        [SerializableField("fastedStartedAt")]
        protected DateTime fastedStartedAt;
        private bool m_complete;
        [SerializableField("items", "使用したチケット")]
        protected List<ItemModel> m_items = new List<ItemModel>();

        public FasterCollectItemAction() {
        }

        public FasterCollectItemAction(BuildingModel building, PriceModel price) : base(building) {
            this.m_items = price.items;
        }

        public override bool ExecuteImpl(UserModel user) {
            // For any user other than self the building is left unchanged, yet the action still
            // reports success.
            if (user.id == base.self.id) {
                BuildingModel value = base.GetValue(user.buildings);
                if (this.m_complete) {
                    value.BoostItem(user, this.fastedStartedAt);
                } else {
                    value.FasterItem(this.fastedStartedAt);
                }
                base.self.SetDirty();
            }
            return true;
        }

        public override bool PrepareImpl(UserModel context) {
            BuildingModel value = base.GetValue(context.buildings);
            DateTime collectedAt = value.collectedAt;
            TimeSpan timeElapsedForProduce = value.timeElapsedForProduce;
            TimeSpan time = (TimeSpan) value.GetGenerateItem().time;
            // The time left comes from the item definition's time and the building's elapsed
            // production time. A 60-minute item with 50 minutes elapsed leaves 10 minutes.
            TimeSpan remaining = time - timeElapsedForProduce;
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
            // Continuing that example, a single 10-minute ticket brings the time left to exactly
            // zero, which counts as complete.
            if (remaining <= TimeSpan.Zero) {
                this.m_complete = true;
            } else {
                this.m_complete = false;
            }
            if (base.IsManageable(context)) {
                IHasMoneyExtension.Pay((IHasMoney) context, this.price);
            }
            // The reduction is taken off collectedAt, not off the production start, and the result
            // is serialized as fastedStartedAt for execution.
            this.fastedStartedAt = collectedAt.Subtract(reduction);
            Debug.Log(collectedAt);
            Debug.Log(this.fastedStartedAt);
            return base.PrepareImpl(context);
        }

        protected override bool DontManipulateVersionInTeam() => 
            true;

        protected PriceModel price =>
            new PriceModel(0, 0, 0, this.m_items);
    }
}
