/*
 * View models for item lists and single item rows. ItemListViewModel mirrors a user's stored items
 * as StorageItemViewModel children. It subscribes to the item store's event in its constructor,
 * rebuilds the whole list on every event, and needs Dispose to unsubscribe. Each ItemViewModel
 * subclass supplies an ItemDef, from which name and image are read, and overrides the count where
 * its source has one.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using static President.Models.Items;
using ViewModel = President.ViewModels.ViewModel;
using SpriteRepresentation = President.SpriteRepresentation;

namespace President.ViewModels
{
	public class ItemListViewModel : ViewModel, IHasChildren
	{
		private UserModel m_user;
		
		public ItemListViewModel() {}
		
		public ItemListViewModel( UserModel user ) : this( null, user ) {}

		public ItemListViewModel( ViewModel parent, UserModel user ) : base( parent )
		{
			m_user = user;

			if ( m_user.items != null ) {
				m_user.items.OnEvent += HandleEvent;
				m_items = (
					from x in m_user.items.GetAll()
					select (ItemViewModel)new StorageItemViewModel( this, x )
				).ToList();
			}
			else {
				m_items = new List<ItemViewModel>();
			}
		}

		public List<ItemViewModel> m_items { get; private set; }

		/// <summary>
		/// Returns the instance itself, so bindings can reach the list through an items path.
		/// </summary>
		public ItemListViewModel items { get { return this; } }

		public IEnumerable<ViewModel> GetChildren()
		{
			return m_items.Cast<ViewModel>();
		}

		public override void Dispose()
		{
			// Repeats the constructor's null check, so only a store that was subscribed gets
			// detached.
			if ( m_user.items != null ) {
				m_user.items.OnEvent -= HandleEvent;
			}
		}

		private void HandleEvent( Event evt )
		{
			// Every row is rebuilt rather than patched, so row instances and any handlers set on
			// them are replaced on each event.
			m_items =
				( from x in m_user.items.GetAll()
				  select (ItemViewModel)new StorageItemViewModel( this, x ) ).ToList();
			SetDirty();
		}
	}
	
	

	public abstract class ItemViewModel : ViewModel
	{
		protected ItemViewModel(){}
		
		protected ItemViewModel(ViewModel model):base(model){}
		
		public abstract Models.Defs.ItemDef def { get; }
    
		public virtual string name
		{
			get { return def.name; }
		}
    
		public virtual SpriteRepresentation image
		{
			get { return def.icon; }
		}
    
		/// <summary>
		/// Row types without a count of their own report 0.
		/// </summary>
		public virtual int num
		{
			get { return 0; }
		}
	}

	public class ItemModelViewModel : ItemViewModel
	{
		private ItemModel m_model;
    
		public ItemModelViewModel( ItemModel model )
		{
			m_model = model;
		}
    
		public override Models.Defs.ItemDef def
		{
			get { return m_model.item; }
		}
    
		public override int num
		{
			get { return m_model.count; }
		}
	}

	public class DeliveryItemViewModel : ItemViewModel
	{
		private IHasMoney m_user;
		private Models.Defs.DeliveryItemModel m_model;

		public DeliveryItemViewModel( Models.Defs.DeliveryItemModel model, IHasMoney user = null )
		{
			m_model = model;
			m_user = user;
		}

		public override Models.Defs.ItemDef def
		{
			get { return m_model.item; }
		}

		public string require
		{
			get { return m_model.count.ToString(); }
		}

		/// <summary>
		/// Owned count as text; "0" when no user was given or the user holds none of the item.
		/// </summary>
		public string count
		{
			get
			{
				if ( m_user == null ) {
					return "0";
				}
				var current = m_user.items.Get( m_model.item );
				if ( current != null ) {
					return current.count.ToString();
				}
				else {
					return "0";
				}
			}
		}
		
		public bool isPayable
		{
			get
			{
				// A row without a user is never payable.
				return m_user != null && m_user.IsPayable( m_model );
			}
		}
	}
	
	public class StorageItemViewModel : ItemViewModel
	{
		private ItemModel m_item;

		public StorageItemViewModel( ViewModel vm, ItemModel item ) : base( vm )
		{
			m_item = item;
		}

		public ItemModel item { get { return m_item; } }

		public override Models.Defs.ItemDef def
		{
			get { return m_item.item; }
		}

		public override int num
		{
			get { return m_item.count; }
		}
    
		public System.Action<ItemModel> OnUseItem;
    
		/// <summary>
		/// Starts as a no-op so it can be invoked without a null check.
		/// </summary>
		public Command OnClickItem = () => {};
	}
}
