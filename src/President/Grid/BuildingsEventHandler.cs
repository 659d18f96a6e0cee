/*
 * Base for components that react to buildings-model events. Subclasses implement HandleEvent and
 * use the sibling GridFacade, looked up on each access, and the GridCamera singleton.
 */
using UnityEngine;

namespace President.Grid {
public abstract class BuildingsEventHandler : MonoBehaviour
{
    protected static Logger logger = new Logger("ingame.grid");

    public abstract void HandleEvent(President.Models.Buildings.Event evt);

    protected GridFacade facade { get { return GetComponent<GridFacade>(); } }

    protected GridCamera gridCamera { get { return SingletonBehaviour<GridCamera>.Instance; } }
}
} // president.grid namespace
