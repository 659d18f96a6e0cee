using UnityEngine;


using President;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;


using President.Tutorial.Defs;


namespace President.Tutorial {
	/// <summary>
	/// Matches UI arrow instructions whose name equals m_itemName set in the inspector.
	/// </summary>
	public class UIArrowReceipter : TutorialArrowReceipter {

		[SerializeField] string m_itemName;

        public override bool Match(ArrowInstruction inst)
        {
            ArrowOnUIInstruction arrowUIInst = (inst as ArrowOnUIInstruction);
            return arrowUIInst != null && arrowUIInst.name == m_itemName;
        }

		public override bool ShouldShow()
        {
            return true;
        }
	}
}
