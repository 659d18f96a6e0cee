/*
 * Lets the player choose a side on which to grow their own land by one unit. A side is allowed
 * only while the grown range stays inside the area's maximum size. Both extending and cancelling
 * return to InGameState.
 */
using President.Grid;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	public class SingleChooseExtendDirectionState : ChooseExtendDirectionState
	{
		protected override RectArea GetRangeImpl()
		{
			return SingletonBehaviour<GridFacade>.Instance.currentUser.area.range;
		}

		protected override bool IsPossibleToExtend(Direction dir)
		{
			RectArea maxSize = base.currentUser.area.def.maxSize;
			return maxSize.Contains(base.currentUser.area.range.GetExpandedArea(dir, 1));
		}

		protected override void Cancel()
		{
			SingletonBehaviour<GridFacade>.Instance.StartNormal();
			this.Enter<InGameState>();
		}

		protected override void Extend(Direction dir)
		{
			// The menu is hidden and the panel locked before the grid is extended, so no second
			// direction can be chosen.
			this.panel.InvisibleMenu();
			this.panel.Lock();
			this.panel.PlayHideArrow();
			RectArea area = base.currentUser.area.range.GetExpandedArea(dir, 1);
			base.facade.Extend(area);
			this.Enter<InGameState>();
		}
	}
}
