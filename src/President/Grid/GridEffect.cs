/*
 * Base component for effects placed on grid cells. Set converts a cell to a local position with a
 * layer offset, resets scale and passes a rotation to the SetRotation hook. Subclasses override
 * the rotation, color and reverse hooks, which do nothing here.
 */
namespace President.Grid
{
    using UnityEngine;
    using System;
    using President.Models;
    using Core;

    public class GridEffect : MonoBehaviour
    {
        /// <summary>
        /// Flags, so one value can combine several directions.
        /// </summary>
        [Flags]
        public enum Rotation : int
        {
            NONE = 0x0,
            X_PLUS = 0x1,
            Y_PLUS = 0x2,
            X_MINUS = 0x4,
            Y_MINUS = 0x8,
        }

        public GridEffect()
        {
        }

        public GridEffects.Type type { get; set; }

        public void Set(Vector2 pos, GridEffect.Rotation rot)
        {
            
            // AreaEdgeEffect sits at the GROUND_EFFECT_2 layer offset; every other effect uses the
            // BUILDING layer.
            Vector3 localPosition = GridFacade.GridToLocal(pos) + (!(this is AreaEdgeEffect) ? GridLayerExtensions.ToVector(GridLayer.BUILDING) : GridLayerExtensions.ToVector(GridLayer.GROUND_EFFECT_2));

            transform.localPosition = localPosition;
            transform.localScale = Vector3.one;
            SetRotation(rot);
        }

        protected virtual void SetRotation(GridEffect.Rotation rot)
        {
        }

        /// <summary>
        /// Destroys the whole GameObject, not just this component.
        /// </summary>
        public void Discard()
        {
            Destroy(base.gameObject);
        }

        public virtual void SetColor(Color color)
        {
        }

        public virtual void SetReverse(bool isReverse)
        {
        }
    }
}
