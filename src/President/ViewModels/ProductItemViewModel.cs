using System.Collections.Generic;
using President.Models.Defs;

namespace President.ViewModels
{
	/// <summary>
	/// One product of a plant's menu: the item it makes and what making it needs. A product not
	/// yet open carries the message that tells when it opens.
	/// </summary>
	public class ProductItemViewModel : ViewModel
	{
		private readonly BuildingProductItemDef m_def;
		private readonly string m_lockMessage;

		public Command onStartProcessing = () => { };
		public Command onHoverInProcessing = () => { };
		public Command onHoverOutProcessing = () => { };

		public ProductItemViewModel(BuildingProductItemDef def, string lockMessage)
		{
			m_def = def;
			m_lockMessage = lockMessage;
		}

		public bool hasItem { get { return m_def != null; } }

		public int productItemId { get { return m_def.id; } }

		public SpriteRepresentation iconSprite { get { return m_def == null ? null : m_def.item.icon; } }

		public string name { get { return m_def == null ? string.Empty : m_def.item.name; } }

		public bool isLocked { get { return m_lockMessage != null; } }

		public string lockMessage { get { return m_lockMessage ?? string.Empty; } }

		public IList<NeedItemModel> needItems { get { return m_def.needItems; } }

		public int needCoins { get { return m_def.needCoins; } }
	}
}
