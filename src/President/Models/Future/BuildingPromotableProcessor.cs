/*
 * Reassigns promotion contexts after processing. Every promotable building's promotionContext is
 * cleared first. Then each non-null context from GetNextContext is given to all the buildings it
 * covers. A building that already holds an executable context keeps it; otherwise a later context
 * overwrites an earlier one.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace President.Models.Future
{
    public class BuildingPromotableProcessor : PostProcessor, IProxyableCalculator
    {
        public virtual void Setup(UserModel user)
        {
            m_user = user;
        }

        protected UserModel m_user;

        private HashSet<BuildingModel> m_used = new HashSet<BuildingModel>();

        protected override void PostProcess()
        {
            m_used.Clear();

            var buildings = m_user.buildings.promotableBuildings[m_user];

            // ToList collects the contexts before the clearing loop runs, so the query is not
            // evaluated after the old contexts are set to null.
            var promotionContexts = buildings
                .Select(x => x.GetNextContext(m_user))
                .Where(x => x != null)
                .ToList();

            foreach (var building in buildings)
            {
                building.promotionContext = null;
            }

            foreach (var pc in promotionContexts)
            {
                foreach (var building in pc.GetAllBuildings())
                {
                    // Example: if context A (not executable) and then context B both cover a
                    // building, B replaces A; if A is executable, A stays.
                    if (building.promotionContext == null || !building.promotionContext.executable)
                    {
                        building.promotionContext = pc;
                    }
                }
            }
        }
    }
}
