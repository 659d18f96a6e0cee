/*
 * Works out a building's footprint and surrounding areas on the grid from its def shape, position
 * and rotation. Rotation swaps the shape's width and height. The footprint is a RectArea, and the
 * effect and density areas widen that same rectangle with GetExpandedArea. Overloads without a
 * position or rotation use the model's own pos and rotation.
 */
using UnityEngine;
using President.Grid;

namespace President.Models
{
    internal static class IBuildingModelExtensions
    {
        public static Vector2 GetForeFrontPos(this IBuildingModel model)
        {
            var shape = model.GetRotatedShape();
            // The front is the footprint's last row: a pos of (3, 4) with a rotated shape of (2,
            // 3) gives (3, 6).
            return new Vector2(model.pos.x, model.pos.y + shape.y - 1f);
        }

        public static Vector2 GetRotatedShape(this IHasBuildingDef model, bool rot)
        {
            var shape = model.def.shape;
            if (!rot) return shape;
            // A shape of (2, 3) becomes (3, 2).
            return new Vector2(shape.y, shape.x);
        }

        public static RectArea GetArea(this IHasBuildingDef model, Vector2 pos, bool rot)
        {
            var shape = model.GetRotatedShape(rot);
            // The int casts drop any fraction in the position or shape.
            return new RectArea((int)pos.x, (int)pos.y, (int)shape.x, (int)shape.y);
        }

        public static RectArea GetArea(this IBuildingModel model)
        {
            return model.GetArea(model.pos, model.rotation);
        }

        public static Vector2 GetRotatedShape(this IBuildingModel model)
        {
            return model.GetRotatedShape(model.rotation);
        }

        public static IArea GetEffectArea(this IBuildingModel model)
        {
            return model.GetEffectArea(model.pos, model.rotation);
        }

        public static IArea GetEffectArea(this IBuildingModel model, Vector2 pos, bool rotation)
        {
            // The range swaps along with the shape, so an effectRange of (1, 2) on a rotated
            // building expands x by 2 and y by 1.
            return (!rotation)
                ? model.GetRangedArea(pos, rotation, (int)model.effectRange.x, (int)model.effectRange.y)
                : model.GetRangedArea(pos, rotation, (int)model.effectRange.y, (int)model.effectRange.x);
        }

        public static IArea GetDensityArea(this IBuildingModel model)
        {
            return model.GetDensityArea(model.pos, model.rotation);
        }

        public static RectArea GetRangedArea(this IBuildingModel model, Vector2 pos, bool rot, int rangeX, int rangeY)
        {
            var shape = model.GetRotatedShape(rot);
            return new RectArea((int)pos.x, (int)pos.y, (int)shape.x, (int)shape.y)
                .GetExpandedArea(rangeX, rangeY);
        }

        public static IArea GetDensityArea(this IBuildingModel model, Vector2 pos, bool rot)
        {
            var shape = model.GetRotatedShape(rot);
            // The density area always uses an expansion of 2, 2, whatever the effectRange.
            return new RectArea((int)pos.x, (int)pos.y, (int)shape.x, (int)shape.y)
                .GetExpandedArea(2, 2);
        }

        public static float GetZOffset(this IBuildingModel model)
        {
            // Temporary buildings get a z offset of -0.1, and all other buildings get 0.
            if (model is TemporaryBuildingModel) return -0.1f;
            return 0f;
        }
    }
}
