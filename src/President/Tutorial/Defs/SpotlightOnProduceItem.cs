/*
 * Spotlights the item area of the production screen with a 520 by 220 quad, shifted 25 to the
 * right. GetPosition returns the world position of the transform registered under the
 * "PRODUCE_PANEL" marker, or invalidPosition while that marker is absent.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// ■フォーカスするもの
    /// 生産画面のアイテム表示欄
    /// </summary>
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_PRODUCE_PANEL)]
    [Describe("スポットライト/生産パネル")]
    public class SpotlightOnProduceItem : SpotlightInstruction
    {
        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }

        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(25, 0);
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(520, 220);
        }

        //アイテム欄のポジションを返す
        public override Vector2 GetPosition()
        {
            if (TransformMarker.Retrieve("PRODUCE_PANEL") != null)
            {
                // Converting the Vector3 position to a Vector2 drops z.
                Vector2 innerpos = TransformMarker.Retrieve("PRODUCE_PANEL").myTransform.position;
                return (innerpos);
            }

            return invalidPosition;
        }
    }
}
