/*
 * Places a rectangular spotlight over the store entry for one configured building definition in
 * the build panel's scroller. GetPosition finds the transform marked TutorialItem and requires it
 * to sit under a PanelBuild whose showChecker returns true. It then scans the scroller's objects
 * for the one whose scroll context is that definition. In every other case it returns
 * invalidPosition.
 */
using UnityEngine;
using President.Models.Defs;
using President.Models;
using System.Collections.Generic;
using Core;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_STORE_ITEM_INFO), Describe("スポットライト/ストアアイテムのInfoボタン")]
    public class SpotlightOnStoreItemInfo : SpotlightInstruction
    {
        [SerializableField("storeID")]
        private Def<StoreBuildingDef>.Ref m_store;

        private StoreBuildingDef store
        {
            get { return m_store.Value; }
        }

        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(220, 90);
        }

        public override Vector2 GetDefaultOffset()
        {
            return new Vector2(10, -55);
        }

        public override Vector2 GetPosition()
        {
            if (TransformMarker.Retrieve("TutorialItem") != null)
            {
                var t = TransformMarker.Retrieve("TutorialItem").myTransform;
                IEnumerable<GameObject> objScroll = t.GetComponent<Scroller>().GetObjects();
                // The marker must sit under a PanelBuild; outside the build panel there is nothing
                // to highlight.
                if (t.GetComponentInParent<PanelBuild>() == null)
                    return invalidPosition;
                if (t.GetComponentInParent<PanelBuild>().showChecker())
                {
                    foreach (var obj in objScroll)
                    {
                        var store = obj.GetDynamicScrollContext() as StoreBuildingDef;
                        // Both sides are cast to object, so the match is by reference: only the
                        // same definition instance resolved from storeID counts.
                        if (store != null && (object)store == (object)this.store)
                        {
                            // The entry's own position is used unchanged; the QUAD shape, the
                            // 220x90 size and the (10, -55) offset defaults shape the highlight
                            // around it.
                            return obj.transform.position;
                        }
                    }
                }
            }
            return invalidPosition;
        }
    }
}
