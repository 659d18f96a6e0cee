/*
 * Electricity version of ResourceDispatcher. Demand is read from usedElectricity and supply from
 * electricity, the outcome is written to powerSupplied, and the rate is written to the supplier's
 * electricityRate.
 */
namespace President.Models
{
    public class ElectricityDispatcher : ResourceDispatcher
    {
        public ElectricityDispatcher(bool markTransmitters)
            : base(markTransmitters)
        {            
        }

        protected override int GetDemandingValue(BuildingModel building)
        {
            return building.usedElectricity;
        }

        protected override int GetSupplyingValue(BuildingModel building)
        {
            return building.electricity;
        }

        protected override void ApplyImpl(BuildingModel building, bool applied)
        {
            building.powerSupplied = applied;
        }

        public override void ApplyRate(BuildingModel supplier, float rate)
        {
            supplier.electricityRate = rate;
        }

        /// <summary>
        /// A building demands power only when it uses some electricity, is completed, and belongs
        /// to m_user or m_user's team.
        /// </summary>
        protected override  bool IsDemander(BuildingModel building)
        {
            return building.usedElectricity > 0 && building.completed && m_user.IsSameUserOrTeam(building.user);
        }

        /// <summary>
        /// Suppliers need hasPower plus the same completion and owner or team test.
        /// </summary>
        protected override bool IsSupplier(BuildingModel building)
        {
            return building.hasPower && building.completed && m_user.IsSameUserOrTeam(building.user);
        }

    }
}
