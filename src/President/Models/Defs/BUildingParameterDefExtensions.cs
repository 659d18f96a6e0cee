namespace President.Models.Defs
{
    // between data and battle logic
    internal static class BUildingParameterDefExtensions {
        public static BuildingParameterDef GetParam (this BuildingDef building, int level) {
            
            return BuildingParameterDef.Get(building, level);
        }

        /// <summary>
        /// This stays within the same parameter's levels. Use GetNextParameter to also follow
        /// promotions.
        /// </summary>
        public static BuildingParameterDef GetNext(this BuildingParameterDef parameter)
        {
            return BuildingParameterDef.GetNext(parameter);
        }

        // between data and battle logic
        public static BuildingParameterDef GetNextParameter(this BuildingParameterDef parameter)
        {
            // Prefers the next level of the same parameter. Only when there is none does it fall
            // back to a promotion's target parameter.
            var nextParam = BuildingParameterDef.GetNext(parameter);
            if (nextParam != null)
                return nextParam;

            var nextPromotion = BuildingPromotionDef.Get(parameter);
            // Null means there is neither a next level nor a promotion.
            return (nextPromotion != null) ? nextPromotion.toParam : null;
        }

        public static BuildingParameterDef GetPrev(this BuildingParameterDef parameter)
        {
            return BuildingParameterDef.GetPrev(parameter);
        }
    }
}
