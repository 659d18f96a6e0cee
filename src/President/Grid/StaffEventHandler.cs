/*
 * Base component for grid staff handlers: it shares a logger and looks up the sibling GridFacade
 * and the GridCamera singleton.
 */
using UnityEngine;

namespace President.Grid
{
	
	public abstract class StaffEventHandler : MonoBehaviour
	{
		protected StaffEventHandler() {}
		protected static Logger logger = new Logger("ingame.grid");
		
		protected GridFacade facade { get { return this.GetComponent<GridFacade>(); } }
		
		protected GridCamera gridCamera { get { return GridCamera.Instance; } }
	}
}
