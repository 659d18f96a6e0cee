using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The arrows around a building while it is being moved: shown when the move starts, closed
	/// when the building is put down.
	/// </summary>
	public class MoveArrowViewController : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_arrows;

		public void Show()
		{
			m_arrows.SetActive(true);
		}

		public void Close()
		{
			m_arrows.SetActive(false);
		}
	}
}
