using UnityEngine;
using President.Models;

namespace President.Grid
{
    /// <summary>
    /// Base for grid components that react to area-ability events; GridFacade hands each event to
    /// every such component on its GameObject.
    /// </summary>
    public abstract class AreaAbilityEventHandler : MonoBehaviour
    {
        protected GridFacade facade
        {
            get { return this.GetComponent<GridFacade>(); }
        }

        public abstract void HandleEvent(AreaAbilities.Event evt);
    }
}
