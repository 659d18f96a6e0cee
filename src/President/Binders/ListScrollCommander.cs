/*
 * Two Commander components on a Scroller: one invokes its command when a scroll ends, the other
 * when a scroll starts. Set replaces the command string used by the subscribed Invoke.
 */
using UnityEngine;
namespace President.Binders
{
	public class ListScrollCommander : Commander
	{
		void Awake ()
		{
			Scroller scroller = GetComponent<Scroller>();
			scroller.OnScrollEnd += Invoke;
		}
		
		public void Set (string command)
		{
			m_command = command;
		}
	}

	public class ListScrollStartCommander : Commander
	{
		void Awake ()
		{
			Scroller scroller = GetComponent<Scroller>();
			scroller.OnStartScroll += Invoke;
		}
		
		public void Set (string command)
		{
			m_command = command;
		}
	}
}
