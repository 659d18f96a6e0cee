using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The picture book page of one event: its images, its counts and its items. A tap on an item
	/// gives the item's model to OnClick; OnNext and OnPrevious turn to the neighbouring events.
	/// </summary>
	public class PictureBookViewModel : BasicViewModel
	{
		private PictureBookItemListModel m_list;
		private List<PictureBookItemViewModel> m_items = new List<PictureBookItemViewModel>();

		public CommandWithArg OnClick = x => { };
		public Command OnNext = () => { };
		public Command OnPrevious = () => { };

		public void SetItems(PictureBookItemListModel list)
		{
			m_list = list;
			m_items = list.items.Select(x => new PictureBookItemViewModel(x, this)).ToList();
			SetDirty();
		}

		public IEnumerable<PictureBookItemViewModel> items { get { return m_items; } }

		public SpriteRepresentation headImage { get { return m_list == null ? null : SpriteRepresentation.Common(m_list.headImageName); } }

		public SpriteRepresentation discoveryImage { get { return m_list == null ? null : SpriteRepresentation.Common(m_list.discoveryImageName); } }

		public int capturedTargetCount { get { return m_list == null ? 0 : m_list.capturedTargetCount; } }

		public int totalTargetCount { get { return m_list == null ? 0 : m_list.totalTargetCount; } }

		public int receivedRewardCount { get { return m_list == null ? 0 : m_list.receivedRewardCount; } }

		public int totalRewardCount { get { return m_list == null ? 0 : m_list.totalRewardCount; } }

		public bool hasNext { get { return m_list != null && m_list.nextId != 0; } }

		public bool hasPrevious { get { return m_list != null && m_list.previousId != 0; } }

		/// <summary>
		/// Lets the new items' views replay their "new" animation.
		/// </summary>
		public void AdvertiseNewItem()
		{
			m_items.Where(x => x.isNew).ToList().ForEach(x => x.AdvertiseNewItem());
		}
	}
}
