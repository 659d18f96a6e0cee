/*
 * Computes grid geometry for building models: the footprint size after rotation, the rectangle a
 * building covers, and rectangles grown outward for its effect range and density range. Rotation
 * is a boolean that swaps the footprint's width and height. The overloads without position
 * arguments read the model's own pos and rotation and pass them to the overloads that take them
 * explicitly, so a caller can also test a placement the model does not yet hold. Fractional
 * positions are truncated to int when rectangles are built.
 */
using UnityEngine;
using President.Models.Defs;

namespace Core
{
    static class BuildingGeometryExtensions
    {
        #region HasBuildingDef

        /// <summary>
        /// Keeps x and moves y to the last row of the rotated footprint; pos (3,5) with rotated
        /// shape (2,4) gives (3,8).
        /// </summary>
        public static Vector2 GetForeFrontPos(this President.Models.IBuildingModel model)
        {
            var shape = model.GetRotatedShape();

            return new Vector2(model.pos.x, model.pos.y + shape.y - 1);
        }

        public static Vector2 GetRotatedShape(this President.Models.IHasBuildingDef model, bool rot)
        {
            var shape = model.def.shape;

            if (!rot)
            {
                return shape;
            }

            // A rotated building swaps width and height, so shape (2,3) becomes (3,2).
            return new Vector2(shape.y, shape.x);
        }

        public static President.Models.RectArea GetArea(this President.Models.IHasBuildingDef model, Vector2 pos, bool rot)
        {
            var size = model.GetRotatedShape(rot);

            // The (int) casts truncate toward zero, so a position of 2.7 starts the rectangle at
            // 2.
            return new President.Models.RectArea((int)pos.x, (int)pos.y, (int)size.x, (int)size.y);
        }

        public static President.Models.RectArea GetArea(this President.Models.IBuildingModel model)
        {
            return model.GetArea(model.pos, model.rotation);
        }

        public static Vector2 GetRotatedShape(this President.Models.IBuildingModel model)
        {
            return model.GetRotatedShape(model.rotation);
        }

        #endregion HasBuildingDef

        #region BuildingModel

        public static President.Models.IArea GetEffectArea(this President.Models.IBuildingModel model)
        {
            return model.GetEffectArea(model.pos, model.rotation);
        }

        public static President.Models.IArea GetEffectArea(this President.Models.IBuildingModel model, Vector2 pos, bool rotation)
        {
            // effectRange is stated for the unrotated building, so when rotated its x and y are
            // swapped along with the footprint; effectRange (1,3) rotated grows the area by 3 in x
            // and 1 in y.
            return (rotation
                ? model.GetRangedArea(pos, rotation, (int)model.effectRange.y, (int)model.effectRange.x)
                : model.GetRangedArea(pos, rotation, (int)model.effectRange.x, (int)model.effectRange.y));
        }

        public static President.Models.IArea GetDensityArea(this President.Models.IBuildingModel model)
        {
            return model.GetDensityArea(model.pos, model.rotation);
        }

        public static President.Models.RectArea GetRangedArea(this President.Models.IBuildingModel model, Vector2 pos, bool rot, int rangeX, int rangeY)
        {
            var shape = model.GetRotatedShape(rot);
            var area = new President.Models.RectArea((int)pos.x, (int)pos.y, (int)shape.x, (int)shape.y);

            return area.GetExpandedArea(rangeX, rangeY);
        }

        public static President.Models.IArea GetDensityArea(this President.Models.IBuildingModel model, Vector2 pos, bool rot)
        {
            var shape = model.GetRotatedShape(rot);
            var area = new President.Models.RectArea((int)pos.x, (int)pos.y, (int)shape.x, (int)shape.y);

            // The density margin is always 2 in each direction argument, whatever the building's
            // def says.
            return area.GetExpandedArea(2, 2);
        }

        public static float GetZOffset(this President.Models.IBuildingModel model)
        {
            // TemporaryBuildingModel instances get -0.1; every other model gets 0.
            return model is President.Grid.TemporaryBuildingModel ? -0.1f : 0f;
        }

        #endregion BuildingModel
    }
}
