/*
 * Shortens a building's active-skill cool time with tickets. Preparation sums the tickets'
 * durations, records whether the remaining cool time is used up and charges a manageable user. It
 * also moves the skill's invoke time back by the sum, and execution hands that earlier time to the
 * building. m_complete is not serialized, so it holds only on the instance that ran preparation,
 * while fastedStartedAt is serialized.
 */
namespace President.Models {
    using President.Models.Defs;
    using System;
    using System.Collections.Generic;

    [PresidentActionAttribute(ActionType.Building_fasterSkillCoolTimeWithTicket)]
    public class FasterActiveSkillAction : BuildingAction {
        [SerializableField("fastedStartedAt")]
        protected DateTime fastedStartedAt;
        private bool m_complete;
        [SerializableField("items", "使用したチケット")]
        protected List<ItemModel> m_items = new List<ItemModel>();

        public FasterActiveSkillAction() {
        }

        public FasterActiveSkillAction(BuildingModel building, PriceModel price) : base(building) {
            this.m_items = price.items;
        }

        public override bool ExecuteImpl(UserModel user) {
            BuildingModel value = base.GetValue(user.buildings);
            if (this.m_complete) {
                value.FasterActiveSkill(this.fastedStartedAt);
            } else {
                value.FasterActiveSkill(this.fastedStartedAt);
            }
            base.self.SetDirty();
            return true;
        }

        public override bool PrepareImpl(UserModel context) {
            BuildingModel value = base.GetValue(context.buildings);
            DateTime activeSkillInvokeAt = value.activeSkillInvokeAt;
            TimeSpan activeSkillRemainings = value.activeSkillRemainings;
            TimeSpan reduction = TimeSpan.Zero;
            List<ItemModel>.Enumerator enumerator = this.m_items.GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    ItemModel current = enumerator.Current;
                    // Each item adds its TicketItemDef value times its count, so every item must
                    // have a ticket definition. For example, two 30-minute tickets give a
                    // 60-minute reduction.
                    reduction = reduction.Add(TimeSpan.FromTicks((current.Item as TicketItemDef).value.Ticks * current.Count));
                }
            } finally {
                enumerator.Dispose();
            }
            activeSkillRemainings = activeSkillRemainings.Subtract(reduction);
            // Zero counts as done: 45 minutes left minus a 60-minute reduction gives -15 minutes,
            // which sets m_complete.
            if (activeSkillRemainings <= TimeSpan.Zero) {
                this.m_complete = true;
            } else {
                this.m_complete = false;
            }
            if (base.IsManageable(context)) {
                IHasMoneyExtension.Pay((IHasMoney) context, this.price);
            }
            // Moving the invoke time back by the reduction makes that much cool time look already
            // elapsed. For example, an invoke at 10:00 with 30 minutes of tickets becomes 9:30.
            this.fastedStartedAt = activeSkillInvokeAt.Subtract(reduction);
            return base.PrepareImpl(context);
        }

        protected PriceModel price =>
            new PriceModel(0, 0, 0, this.m_items);
    }
}
