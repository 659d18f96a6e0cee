/*
 * Applies a list of product upgrade entries to a building. ExecuteImpl updates the building's
 * products inside a Modify scope when the acting user is the session's own user. It then marks the
 * game view model and the user dirty. No constructor here sets m_products.
 */
using System.Collections.Generic;

namespace President.Models
{
    [PresidentAction(ActionType.Product_upgrade)]
    public class UpgradeProductItemAction : BuildingAction
    {
        [SerializableField("productItems")]
        protected List<ProductUpgradeItemModel> m_products;

        public UpgradeProductItemAction()
        {
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            
            if (self.id == user.id)
            {
                using (user.buildings.Modify(building, true))
                {
                    building.UpdateProduct(m_products);
                }
            }
            GameUI.Instance.viewModel.SetDirty();
            user.SetDirty();

            return true;
        }
    }
}
