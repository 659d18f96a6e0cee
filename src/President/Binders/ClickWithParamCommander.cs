/*
 * Sends the command when a Button or ButtonToggle on this object is clicked, passing the fixed
 * Param string.
 */
using UnityEngine;

namespace President.Binders
{
	public class ClickWithParamCommander : Commander
	{
		[SerializeField]
		protected string Param;		

		void Awake()
		{
            var button = GetComponent<Button>();
			if (button != null)
			{
				button.Method = string.Empty;
				button.OnClicked += this.Click;
				button.IsCommand = true;
			}

			var toggle = GetComponent<ButtonToggle>();
			if (toggle != null)
			{
				toggle.Method = string.Empty;
				toggle.OnClicked += this.Click;
				toggle.IsCommand = true;
			}
		}

        public void Set(string command)
        {
            m_command = command;
        }

		void Click()
		{
			// When Param is null or empty, this GameObject is passed instead, the same as
			// ClickCommander with m_isArgs set.
			if (string.IsNullOrEmpty(Param))
			{
				Invoke(gameObject);
			}
			else
			{
				Invoke(Param);
			}
		}
	}
}
