using UnityEngine;

namespace President.Control
{
	/// <summary>
	/// An item of the menu: it moves out to its open position when the menu opens and back to the
	/// menu's origin when it closes.
	/// </summary>
	public class MenuItem : UIObject
	{
		/// <summary>
		/// Sets where the item stands while open: the end of its open move and the start of its
		/// close move.
		/// </summary>
		public void UpdateOpenPosition(Vector3 position)
		{
			OpenAnimation.Move.To = position;
			CloseAnimation.Move.From = position;
			if (isOpened)
			{
				transform.localPosition = position;
			}
		}
	}
}
