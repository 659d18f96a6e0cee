/*
 * Base for storage-panel cells. Subclasses supply the displayed values, while this class tracks
 * selection through the owning PanelStorageViewModel, mirrors its tab flags, and keeps a per-cell
 * sale count. The plus, minus and slider handlers adjust that count before the panel executes a
 * sale.
 */
using UnityEngine;

namespace President.ViewModels.PanelStorage
{
	public abstract class ContentViewModel : ViewModel
	{
		public abstract string name { get; }
		public abstract SpriteRepresentation image { get; }
		public abstract string description { get; }
		public abstract int num { get; }
		public abstract bool hasInfo { get; }
		public abstract bool hasDesc { get; }
		public abstract bool takeable { get; }
		public abstract int sellPrice { get; }

		PanelStorageViewModel m_parent;
		protected ContentViewModel(PanelStorageViewModel parent) : base(parent)
		{
			m_parent = parent;
            isNew = true;
		}

		public virtual bool isNew { get; set; }

		public bool isSelect
		{
			get { return m_parent.selectedItem == this; }
		}

		protected void OnSelect()
		{
			m_parent.selectedItem = this;
            isNew = false;
		}

        public virtual string level
        {
            get { return string.Empty; }
        }

		public int sellCount { get; set; }

		public float sellCountRatio
		{
			// Slider position for the sale count, e.g. 3 of 12 gives 0.25.
			get { return (float)sellCount / (float)num; }
		}

		public bool isStorage
		{
			get { return m_parent.isStorage; }
		}

		public bool isItem
		{
			get { return m_parent.isItem; }
		}

		public bool isEventItem
		{
			get { return m_parent.isEventItem; }
		}

		public bool isAttacker
		{
			get { return m_parent.isAttacker; }
		}

		public bool canSell
		{
			get { return m_parent.isItem || m_parent.isAttacker; }
		}

		protected void OnSellPlus()
		{
			// Capped at num, and OnSellMinus stops at zero, so the count stays within 0..num.
			if (sellCount < num)
			{
				sellCount += 1;
			}
			SetDirty();
		}

		protected void OnSellMinus()
		{
			if (sellCount > 0)
			{
				sellCount -= 1;
			}
			SetDirty();
		}

		protected void OnSellSlideMove(object value)
		{
			// Converts a slider fraction back to a count, e.g. 0.25 of 12 gives 3; value must be a
			// boxed float for the cast.
			sellCount = Mathf.RoundToInt((float)value * num);
			SetDirty();
		}
	}
}
