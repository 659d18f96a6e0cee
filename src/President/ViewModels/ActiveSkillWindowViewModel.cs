/*
 * Presents one building's active skill in a window: the staff name, icon and description, and
 * whether the skill can be invoked now.
 */
using UnityEngine;
using President.Models;

namespace President.ViewModels
{
	public class ActiveSkillWindowViewModel : ViewModel
	{
		public Command OnUse;
		public Command OnCancel;

		private BuildingModel m_building = null;

		public ActiveSkillWindowViewModel() : base()
		{
			// Both commands are bound to static handlers that do nothing. The first constructor to
			// run creates these delegates, and every later instance shares them.
			if(_OnUse == null)
			{
				_OnUse = _use;
			}
			OnUse = _OnUse;	
			
			if(_OnCancel == null)
			{
				_OnCancel = _cancel;
			}
			OnCancel = _OnCancel;
		}

		public ActiveSkillWindowViewModel(ViewModel parent , BuildingModel building) : base(parent)
		{
			if(_OnUse == null)
			{
				_OnUse = _use;
			}
			OnUse = _OnUse;	
			
			if(_OnCancel == null)
			{
				_OnCancel = _cancel;
			}
			OnCancel = _OnCancel;
			m_building = building;
		}

		public bool isActive
		{
			get
			{
				// Returns false when there is no building, which is the case after the
				// parameterless constructor.
				return m_building != null && m_building.CanInvokeActiveSkill();
			}
		}

		public string title
		{
			get{ return m_building.def.activeSkill.descDef.staff.name; }
		}

		public string description
		{
			get
			{
				return m_building.def.activeSkill.GetDescription();
			}
		}

		public SpriteRepresentation staffIcon
		{
			get{ return m_building.def.activeSkill.descDef.staff.image; }
		}

		private static Command _OnUse;
		private static void _use()
		{

		}

		private static Command _OnCancel;
		private static void _cancel()
		{

		}
	}
}
