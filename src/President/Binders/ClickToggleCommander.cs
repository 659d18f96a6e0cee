/*
 * Sends the command with a null argument when the ButtonToggle on this object is clicked; that
 * toggle must be present.
 */
using UnityEngine;

namespace President.Binders
{
	public class ClickToggleCommander : Commander
	{
        void Awake()
		{
			var toggle = GetComponent<ButtonToggle>();
			toggle.Method = string.Empty;
			toggle.OnClicked += this.Invoke;
			toggle.IsCommand = true;
		}

        public void Set(string command)
        {
            m_command = command;
        }
	}
}
