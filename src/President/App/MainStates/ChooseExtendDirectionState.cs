/*
 * Base state for picking a direction in which to extend a rectangular range; subclasses supply the
 * range, which directions are possible, and what extending or cancelling does. On entry the range
 * is read once and cached, the UI is locked and grid input is switched to a fixed mode. If no
 * direction is possible, an alert is shown that cancels when dismissed; otherwise the direction
 * panel gets one action per possible direction. Update cancels whenever no panel is held outside
 * that alert case, and leaving hides the panel and unlocks the UI.
 */
using System;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.ViewModels;

namespace President.App.MainStates
{
	public abstract class ChooseExtendDirectionState : PlayingState
	{
		protected PanelExtendDirectionSelect panel;
		public int cost;
		RectArea m_storedRange;
		bool m_forbidden;

		protected override void EnterImpl()
		{
			// Read once here; GetRange returns this cached value instead of calling GetRangeImpl
			// again.
			m_storedRange = GetRangeImpl();
			gameUI.Lock();
			GridInput.Instance.SetMode(false, false, true, true, false);

			if (!IsPossibleToExtend(Direction.UL) && !IsPossibleToExtend(Direction.UR)
			    && !IsPossibleToExtend(Direction.BL) && !IsPossibleToExtend(Direction.BR)) {
				// The panel stays null in this case, so this flag keeps Update from calling Cancel
				// while the alert is still showing.
				m_forbidden = true;
				panels.Manage(gameUI.ShowAlertDialog(
						GameString.GetString(Message.Common_msg.PVP_TEAM_EXTEND_ERROR),
						() => Cancel()
				));
				return;
			}

			panel = gameUI.ShowExtendDirectionSelect();
			// A null action marks a direction that cannot be extended.
			// The panel's buttons stand at the range's corners (x,y), (maxX,y), (maxX,maxY), (x,maxY),
			// where the UL, UR, BR and BL extensions start.
			panel.Setup(
					GetRange(), new Action[] {
					IsPossibleToExtend(Direction.UL) ? () => Extend(Direction.UL) : (Action)null,
					IsPossibleToExtend(Direction.UR) ? () => Extend(Direction.UR) : (Action)null,
					IsPossibleToExtend(Direction.BR) ? () => Extend(Direction.BR) : (Action)null,
					IsPossibleToExtend(Direction.BL) ? () => Extend(Direction.BL) : (Action)null }
			);
		}

		protected override void LeaveImpl()
		{
			if (panel != null) {
				panel.Hide();
				panel = null;
			}

			GameUI.Instance.Unlock();
		}

		protected override void Update()
		{
			base.Update();

			if (m_forbidden) {
				return;
			}

			if (panel == null) {
				Cancel();
			}
		}

		protected RectArea GetRange()
		{
			return m_storedRange;
		}

		protected abstract RectArea GetRangeImpl();
		protected abstract void Cancel();
		protected abstract void Extend(Direction dir);
		protected abstract bool IsPossibleToExtend(Direction dir);
	}
}
