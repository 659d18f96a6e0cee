/*
 * Abstract scroll handler: subclasses get start, ongoing and finish callbacks with begin and
 * current positions, and implement ScrollTo; the enable flag starts true.
 */
using UnityEngine;

public abstract class ScrollControl : MonoBehaviour {
		private bool __enable = true;
	
		public virtual void SetEnable (bool value)
		{
				__enable = value;
		}
	
		public virtual bool IsEnable ()
		{
				return __enable;
		}
	
		public abstract void OnScrollStart (Vector2 beginPosition);
		public abstract void OnScrolling (Vector2 beginPosition, Vector2 position);
		public abstract void OnScrollFinish (Vector2 beginPosition, Vector2 position);
		public abstract void ScrollTo (int index, bool immediate);

}
