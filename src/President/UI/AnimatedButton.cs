using UnityEngine;

namespace President.UI
{
	/// <summary>
	/// One button of an AnimatedButtons row, placed by its order. The row shows it, shows it
	/// disabled (greyed, not pressable) or hides it.
	/// </summary>
	public class AnimatedButton : MonoBehaviour
	{
		[SerializeField]
		private int m_order;

		public int order { get { return m_order; } }

		public AnimatedButtons parent { get; private set; }

		public void SetParent(AnimatedButtons parent)
		{
			this.parent = parent;
		}

		public void SetAsVisible()
		{
			SetEnable(true);
		}

		public void SetAsDisabled()
		{
			SetEnable(false);
		}

		public void SetAsInvisible()
		{
			gameObject.SetActive(false);
		}

		void SetEnable(bool enable)
		{
			var button = GetComponent<Button>();
			if (button != null)
			{
				button.SetEnable(enable);
				button.SetColor(enable ? Color.white : Color.gray);
			}
		}
	}
}
