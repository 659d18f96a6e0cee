using President.Models;
using President.Models.Defs;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// Gives the tutorial user gold (the purchased currency, the shop's crystals).
    /// </summary>
    [SubClass(TutorialInstructionType.ADD_CRYSTAL)]
    public class CrystalAddInstruction : TutorialInstruction
    {
        [SerializableField("value")]
        private int m_value;

        public override void Execute(TutorialController controller)
        {
            var user = facade.currentUser;
            user.SetGold(user.gold + m_value);
        }
    }

    /// <summary>
    /// Gives the tutorial user every part of a price: coin, gold, battle point and items.
    /// </summary>
    [SubClass(TutorialInstructionType.ADD_PRICE)]
    public class PriceAddInstruction : TutorialInstruction
    {
        [SerializableField("price")]
        private PriceModel m_price;

        public override void Execute(TutorialController controller)
        {
            Add(facade.currentUser, m_price);
        }

        /// <summary>
        /// Coin and battle point come in as a fee at the full rate; gold and items are added on
        /// top of what the user holds.
        /// </summary>
        internal static void Add(UserModel user, PriceModel price)
        {
            user.GetFee(price, 1f);
            user.SetGold(user.gold + price.gold);
            foreach (var item in price.items)
            {
                user.items.Add(item.item, (uint)item.count);
            }
        }
    }

    [SubClass(TutorialInstructionType.ADD_ITEM)]
    public class ItemAddInstruction : TutorialInstruction
    {
        [SerializableField("item")]
        private ItemModel m_item;

        public override void Execute(TutorialController controller)
        {
            facade.currentUser.items.Add(m_item.item, (uint)m_item.count);
        }
    }

    /// <summary>
    /// Gives the tutorial user what the store building costs them, so the step that buys it can
    /// pay.
    /// </summary>
    [SubClass(TutorialInstructionType.ADD_STORE_BUILDING_PRICE)]
    public class AddStorePriceInstruction : TutorialInstruction
    {
        [SerializableField("store")]
        private Def<StoreBuildingDef>.Ref m_store;

        public override void Execute(TutorialController controller)
        {
            var user = facade.currentUser;
            PriceAddInstruction.Add(user, m_store.Value.GetPrice(user));
        }
    }

    /// <summary>
    /// Fast-forwards the city's population at the given speed (the user's tutorial bias) for the
    /// given seconds; the controller then stops it and recalculates.
    /// </summary>
    [SubClass(TutorialInstructionType.ADD_PEOPLE)]
    public class PopulationAddInstruction : TutorialInstruction
    {
        [SerializableField("speed")]
        private float m_speed;

        [SerializableField("seconds")]
        private float m_seconds;

        public override void Execute(TutorialController controller)
        {
            var user = facade.currentUser;
            user.fastForwardPeople(m_speed);
            controller.StopFastforward(m_seconds, user.buildings);
        }
    }

    /// <summary>
    /// Ends a population fast-forward at once and recalculates the population.
    /// </summary>
    [SubClass(TutorialInstructionType.RESET_FASTFORWARD_PEOPLE)]
    public class ResetFistforwardPeopleInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
            var user = facade.currentUser;
            user.StopFastForward(user.buildings);
        }
    }
}
