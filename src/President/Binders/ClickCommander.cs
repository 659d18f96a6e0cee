/*
 * Turns clicks on a Button or ButtonToggle on this object into the configured command. Awake
 * clears each control's Method, marks the control as a command and subscribes Invoke to it. With
 * m_isArgs set, this GameObject is passed as the argument; otherwise the argument is null.
 */
using UnityEngine;

namespace President.Binders
{
	public class ClickCommander : Commander
    {
        [SerializeField]
        protected bool m_isArgs = false;

        protected void Awake()
		{
			var button = GetComponent<Button>();
			if (button != null)
			{
				button.Method = string.Empty;
				button.IsCommand = true;
                if(m_isArgs)
                {
                    button.OnClicked += () => this.Invoke(base.gameObject);
                }
                else
                {
                    button.OnClicked += this.Invoke;
                }
			}

			var toggle = GetComponent<ButtonToggle>();
			// When both controls are present, both are wired, and either one sends the command.
			if (toggle != null)
			{
				toggle.Method = string.Empty;
				toggle.IsCommand = true;
                if(m_isArgs)
                {
                    toggle.OnClicked += () => this.Invoke(base.gameObject);
                }
                else
                {
                    toggle.OnClicked += this.Invoke;
                }
			}
		}

        /// <summary>
        /// Invoke reads m_command when a click happens, so the new command applies to every later
        /// click.
        /// </summary>
        public void Set(string command)
        {
            m_command = command;
        }
	}
}
