/*
 * Starts producing an item in a building. PrepareImpl builds a ProductItemModel from the item
 * definition and charges its first item's price to a manageable user. It then defers to the base
 * prepare. ExecuteImpl starts the product on the building inside a Modify scope for the session's
 * own user, then marks the game view model and the user dirty.
 */
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// アイテム生成を開始した時用アクション
    /// 生成したアイテムだけ先に送って回収
    /// </summary>
    [PresidentAction(ActionType.Product_create)]
    [MultiPlayActionAttribute(true)]
    public class StartProductItemAction : BuildingAction
    {
        [SerializableField("buildingProductItemId")]
        protected Def<President.Models.Defs.BuildingProductItemDef>.Ref m_Item;

        // プロダクトモデルは生成時に同じ物を生成して値として利用
        private ProductItemModel product;

        public StartProductItemAction()
        {
        }

        public StartProductItemAction(BuildingModel building, BuildingProductItemDef itemId) : base(building)
        {
            m_Item = new Def<BuildingProductItemDef>.Ref(itemId.id);
        }

        protected virtual PriceModel price
        {
            // The price is item 0 of the product model, so product must be created in PrepareImpl
            // before this is read.
            get { return product.GetItem(0).price; }
        }

        public override bool PrepareImpl(UserModel context)
        {
            // A model that already exists is reused, so a repeated prepare reads the price from
            // the same instance.
            if (product == null) product = new ProductItemModel(m_Item.Value);
            // Only a manageable user pays, and prepare still proceeds for others.
            if (IsManageable(context))
            {
                context.Pay(price);
            }

            return base.PrepareImpl(context);
        }

        // デイリーボーナスで振興協力会社に所属している場合、認可待ちの時はコレクトしないで
        protected override bool DontManipulateVersionInTeam()
        {
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            
            if (self.id == user.id)
            {
                using (user.buildings.Modify(building, true))
                {
                    building.StartProduct(user, m_Item);
                }
            }
            GameUI.Instance.viewModel.SetDirty();
            user.SetDirty();

            return true;
        }
    }
}
