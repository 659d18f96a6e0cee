/*
 * Base for grid components that handle item events: subclasses implement HandleEvent and get the
 * GridFacade on the same object, the grid camera and a shared logger.
 */
using UnityEngine;

namespace President.Grid
{
    using President.Models;
    using static President.Models.Items;

    public abstract class ItemEventHandler : MonoBehaviour
    {
        protected static Logger logger = new Logger("ingame.grid");

        protected GridFacade facade {
            get
            {
                return this.GetComponent<GridFacade>();
            }
        }
        protected GridCamera gridCamera { get { return GridCamera.Instance; } }

        public abstract void HandleEvent(Event evt);
    }
}
