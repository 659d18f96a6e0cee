/*
 * Sells a count of one item for coin. PrepareImpl subtracts the items and pays saleCoin times the
 * count through GetFee. FinishImpl returns the items and takes the coin back if the action failed.
 * The extension builds and executes the action.
 */
using President.Models.Defs;

namespace President.Models
{
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.User_sellItem)]
    public class SellItemAction : PresidentAction
    {
        [SerializableField("sellCount")]
        protected int m_sellCount;

    	[SerializableField("itemId")]
    	protected Def<ItemDef>.Ref m_itemId;
    	
        // Json
        public SellItemAction()
		{
		}
    	
    	public SellItemAction(ItemModel item, int count)
    	{
            m_sellCount = count;
            m_itemId = item.Item.Reference;
    	}

        public override bool PrepareImpl(UserModel context)
    	{
    		if(IsManageable(context))
    		{
 				// Fetched before Sub so its sale price can still be read afterwards.
 				var target = context.items.Get(m_itemId.Value);
                context.items.Sub(m_itemId.Value, (uint)m_sellCount);

    			// マルチプレイではアイテム売却手数料はなし

	            PriceModel price = new PriceModel(target.Item.saleCoin * m_sellCount, 
		            0, // robotia
		            0);// monster stone is none

                // For example, a saleCoin of 30 and a count of 4 gives a price of 120 coin, with
                // no other currency, passed at a rate of 1.0.
                context.GetFee(price, 1.0f);
            }

            return true;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            return true;
        }

        public override bool FinishImpl(UserModel context)
        {
            // On failure the items go back and the coins paid for them in Prepare are taken back.
            if (IsManageable(context) && failed)
            {
                context.items.Add(m_itemId.Value, (uint)m_sellCount);
                context.coin -= m_itemId.Value.saleCoin * m_sellCount;
            }
            return true;
        }
    }

    public static class SellItemActionExtensions
    {
    	public static SellItemAction SellItem(this UserModel user, ItemModel item, int count)
    	{
            SellItemAction action = new SellItemAction(item, count);
            return user.Execute<SellItemAction>(action);
		}
    }
}
