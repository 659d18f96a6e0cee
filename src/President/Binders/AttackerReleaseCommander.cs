/*
 * Hooks the release event of the button component on the same object to the command invocation,
 * passing the game object as the argument when m_isArgs is set.
 */
namespace President.Binders
{
	using UnityEngine;
	
	using President.Game;
	
	public class AttackerReleaseCommander : Commander
	{
		[SerializeField]
		protected bool m_isArgs;
		
		protected void Awake()
		{
			var dt = GetComponent<AttackerButton>();
			if (dt != null)
			{
				dt.Method = string.Empty;
				dt.IsCommand = true;
				// m_isArgs is read only once, here in Awake, so changing it later does not change
				// which handler is attached.
				if (m_isArgs)
				{
					dt.OnReleased += () => Invoke(gameObject);
				}
				else
				{
					dt.OnReleased += () => Invoke();
				}
			}
		}
		
		public void Set(string command)
		{
			m_command = command;
		}
	}
}
