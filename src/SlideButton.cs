/*
 * A DragButton whose Base follows the drag, clamped to DragRange, and invokes the drag command at
 * the positive corner or DragReverseCommand at the negative corner.
 */
using UnityEngine;
using President.Binders;

public class SlideButton : DragButton {

		[SerializeField]
		protected string		DragReverseCommand;
	
		public override void OnMove (Vector2 beginPosition, Vector2 position)
		{
				base.OnMove (beginPosition, position);
		
				if (!m_isDrag)
						return;
		
				m_moveSqr = (position - beginPosition).sqrMagnitude;
				Vector3 pos = Base.transform.localPosition - DefaultLocalPosition;

				Vector3 vec = position - beginPosition;

				if (!DisableDragRange) {
						// Example: with DragRange (0, 50), a drag of (10, 80) gives pos (0, 50),
						// which hits the positive corner and fires _DragCommand.
						pos.y = Mathf.Clamp (vec.y, -DragRange.y, DragRange.y);
						pos.x = Mathf.Clamp (vec.x, -DragRange.x, DragRange.x);
				}

				// Dragging past OverDragLimit on either axis stops the drag and zeroes the parent
				// panel's HoldRangeSqr.
				if (EnableDragLimit) {
						if (Mathf.Abs (vec.y) > OverDragLimit.y ||
							Mathf.Abs (vec.x) > OverDragLimit.x) {
								m_isDrag = false;
								PanelBase panel = GetComponentInParent<PanelBase> ();
								panel.HoldRangeSqr = 0;
						}
				}
		
				Base.transform.localPosition = pos + DefaultLocalPosition;
				// Exact equality works here because Clamp returns the bound itself once the drag
				// exceeds it.
				if (pos.x.Equals (DragRange.x) && pos.y.Equals (DragRange.y)) {
						_DragCommand (position);
				}

				if (pos.x.Equals (-DragRange.x) && pos.y.Equals (-DragRange.y)) {
						_DragRevCommand (position);
				}
		}

		protected void _DragRevCommand (Vector2 pos)
		{
				GameObjectExtension.GetComponentInParents<BindingContext> (gameObject).Invoke (DragReverseCommand, gameObject);
				// Releasing right after invoking ends the press.
				OnRelease (pos);
		}
	
}
