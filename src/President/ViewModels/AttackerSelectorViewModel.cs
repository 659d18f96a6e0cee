/*
 * Keeps the attacker items the current user owns, ordered by attacker id, and tracks which one is
 * selected. Each AttackerItemViewModel calls back into its parent. Selecting one clears the
 * others, marks it, records it as last selected and starts showing attackable buildings. Releasing
 * clears the selection and starts a hold when any remain. When the user's items change, counts
 * refresh, the last selection is cleared and the building display ends.
 */
namespace President.ViewModels
{
	using System.Collections.Generic;
	using System.Linq;
	using President.Models.Defs;
	using President.Models;
	using President.Grid;
	using UnityEngine;
	using President.ViewModels;

	public class AttackerSelectorViewModel : ViewModel
	{
		private List<AttackerItemViewModel> m_modelList = new List<AttackerItemViewModel>();

		private UserModel user { get { return Session.current.user; } }
		private Def<ItemDef>.Ref<SpecialistItemDef> m_LastSelectedAttacker;

		public AttackerSelectorViewModel()
		{
			InitializeAttackerList();
			if (user != null)
			{
				user.items.OnEvent += UpdateAttackerList;
			}
		}

		public List<AttackerItemViewModel> items { get { return m_modelList; } }

		public override void Dispose()
		{
			if (user != null)
			{
				user.items.OnEvent -= UpdateAttackerList;
			}
		}

		public void InitializeAttackerList()
		{
			// With no user the list stays empty and the constructor skips the item event.
			if (user == null)
			{
				return;
			}
			// Rebuilds the list from scratch, which drops any selection state, and orders it by
			// each definition's attacker id.
			m_modelList = user.items.GetAttackers().Select(i => new AttackerItemViewModel(i, this)).OrderBy(i => i.def.Value.attacker.id).ToList();
			SetDirty();
		}

		public void UpdateAttackerList(President.Models.Items.Event e)
		{
			foreach (var i in m_modelList)
			{
				// Only counts of items already in the list are refreshed. A new attacker kind
				// appears only after InitializeAttackerList runs again.
				i.count = user.items.GetCount(i.def.Value);
			}

			m_LastSelectedAttacker = null;

			GridFacade.Instance.FinishShowAttackableBuilding();
			SetDirty();
		}

		public void UnselectAllItem()
		{
			m_modelList.ForEach(m => m.SetSelectState(false));
		}

		public void UpdateLastSelectedAttacker(Def<ItemDef>.Ref<SpecialistItemDef> attacker)
		{
			m_LastSelectedAttacker = attacker;
			GridFacade.Instance.StartShowAttackableBuilding();
		}

		public Def<ItemDef>.Ref<SpecialistItemDef> GetSelectedAttacker()
		{
			// The first selected item wins. The result is null when nothing is selected or its
			// count is zero or less, so an exhausted attacker is never returned.
			var target = m_modelList.Where(m => m.isSelect).ElementAtOrDefault(0);
			if (target == null || target.count <= 0)
			{
				return null;
			}
			return target.def;
		}

		public Def<ItemDef>.Ref<SpecialistItemDef> GetLastSelectedAttacker()
		{
			return m_LastSelectedAttacker;
		}

		public Def<ItemDef>.Ref<SpecialistItemDef> GetAttacker(Def<ItemDef>.Ref<SpecialistItemDef> item)
		{
			// Matches by definition id, and returns null when the item is not in the list or none
			// are left.
			var target = m_modelList.Where(m => m.def.id == item.id).ElementAtOrDefault(0);
			if (target == null || target.count <= 0)
			{
				return null;
			}
			return target.def;
		}

		public List<Def<ItemDef>.Ref<SpecialistItemDef>> GetAllAttackers()
		{
			// Leaves out only items whose count is exactly zero.
			var target = m_modelList.Where(m => m.count != 0).Select(m => m.def);
			return target.ToList();
		}
	}

	public class AttackerItemViewModel : ViewModel
	{
		AttackerSelectorViewModel m_parent;
		Def<ItemDef>.Ref<SpecialistItemDef> m_def;
		int m_count;
		bool m_isSelect = false;

		public AttackerItemViewModel(ItemModel model, AttackerSelectorViewModel parent)
		{
			m_parent = parent;
			// The reference is cast, so the model must point to a specialist item definition.
			m_def = (Def<ItemDef>.Ref<SpecialistItemDef>)model.item.Reference;
			m_count = model.count;
		}

		public Def<ItemDef>.Ref<SpecialistItemDef> def { get { return m_def; } }

		public SpriteRepresentation icon { get { return m_def.Value.icon; } }

		public int count
		{
			get
			{
				return m_count;
			}
			set
			{
				m_count = value;
				SetDirty();
			}
		}

		public bool hasNothing { get { return count == 0; } }

		public bool isSelect { get { return m_isSelect; } }

		public void OnSelect()
		{
			m_parent.UnselectAllItem();
			SetSelectState(true);
			m_parent.UpdateLastSelectedAttacker(def);
		}

		public void OnRelease()
		{
			m_parent.UnselectAllItem();
			// A hold starts only while at least one of this attacker is left.
			if(count > 0)
			{
				AttackerController.I.StartHold(def);
			}
		}

		public void SetSelectState(bool isSelected)
		{
			m_isSelect = isSelected;
			SetDirty();
		}
	}
}
