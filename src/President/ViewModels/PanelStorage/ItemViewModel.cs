/*
 * Presents one ItemModel as a storage-panel cell. Items never show info, a description panel or
 * the new marker, and can be taken out only when the item is usable.
 */
using President.Models;
using System;

namespace President.ViewModels.PanelStorage
{
	public class ItemViewModel : ContentViewModel
	{
		ItemModel m_model;
		public ItemViewModel(PanelStorageViewModel parent, ItemModel item) : base(parent)
		{
			m_model = item;
		}

		public ItemModel model
		{
			get { return m_model; }
		}

		public override string name
		{
			get { return m_model.item.name; }
		}

		public override SpriteRepresentation image
		{
			get { return m_model.item.icon; }
		}

		public override string description
		{
			get { return m_model.item.description; }
		}

		public override int num
		{
			get { return m_model.count; }
		}

		public override bool hasInfo
		{
			get { return false; }
		}

		public override int sellPrice
		{
			// Sale value uses the item's saleCoin, e.g. 4 sold at 25 gives 100.
			get { return sellCount * m_model.item.saleCoin; }
		}

		public override bool hasDesc
		{
			get { return false; }
		}

		public override bool takeable
		{
			get { return m_model.item.usable; }
		}

		public override bool isNew
		{
			get { return false; }
		}

		public string expire
		{
			get
			{
				var res = GameString.GetString(Message.Common_msg.ITEM_INFO_EXPIRED);
				// DateTime.MaxValue means no expiry and gives an empty string; otherwise the
				// localized date fills the expiry message.
				return m_model.expire < DateTime.MaxValue ? string.Format(res, LanguageHelper.FormatDateTime(m_model.expire)) : string.Empty;
			}
        }
	}
}
