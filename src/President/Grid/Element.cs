/*
 * Base for objects placed on the grid: subclasses supply a layer, a z offset and a grid position,
 * and Reposition turns these into a local position. OnUpdatePosition is a hook that receives the
 * new world position only when UpdateLocalPosition returns true.
 */
using Core;
using UnityEngine;

namespace President.Grid
{
    public abstract class Element : MonoBehaviour
    {
        public abstract GridLayer layer
        {
            get;
        }

        public abstract float zOffset
        {
            get;
        }

        public abstract Vector2 pos
        {
            get;
        }

        /// <summary>
        /// Delegates to GridFacade.GridToLocal, so Reposition gets a position local to the parent.
        /// </summary>
        protected Vector3 GridToWorld(Vector3 world)
        {
            return GridFacade.GridToLocal(world);
        }
        
        protected Vector3 WorldToGrid(Vector3 grid)
        {
            return GridFacade.WorldToGrid(grid);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.DrawSphere(transform.position, 1.5f); // <= World.
        }

        protected void Reposition(Vector2 pos)
        {
            // The layer offset and zOffset along forward are added to the converted grid position.
            if (transform.UpdateLocalPosition(GridToWorld(pos) + GridLayerExtensions.ToVector(layer) + Vector3.forward * zOffset))
            {
                this.OnUpdatePosition( transform.position ); //<- world
            }
        }

        protected virtual void OnUpdatePosition( Vector3 worldPos )
        {
            
        }
        
        protected void Reposition()
        {
            Reposition(this.pos);
        }

    }
}
