/*
 * Spotlights an item in the build panel's store scroller. An abstract base supplies the search,
 * and two concrete instructions supply either a configured building definition or the first land
 * definition, plus whether to lock the panel on it. GetPosition finds the TutorialItem marker and
 * may ask the PanelBuild to lock onto the item. When showChecker passes, it returns the matching
 * entry's position shifted by (+7, -24); otherwise it returns invalidPosition.
 */
using UnityEngine;
using System.Linq;
using President.Models.Defs;
using President.Models;
using Core;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_STORE_ITEM), Describe("スポットライト/ストアアイテム")]
    public class SpotlistOnStoreBuildingItem : SpotlightOnStoreItem
    {
        [SerializableField("storeID")]
        private Def<StoreBuildingDef>.Ref m_store;

        [SerializableField("lock"), Optional]
        private bool m_locked;

        public override IStoreItem store
        {
            get { return m_store.Value; }
        }

        public override bool locked
        {
            get { return m_locked; }
        }

    }

    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_STORE_LAND), Describe("スポットライト/土地アイテム")]
    public class SpotlistOnStoreLandItem : SpotlightOnStoreItem
    {
        [SerializableField("lock"), Optional]
        private bool m_locked;

        public override IStoreItem store
        {
            // This is always the first StoreLandDef that GetAll returns; First throws if there are
            // none.
            get { return Def<StoreLandDef>.GetAll().First(); }
        }

        public override bool locked
        {
            get { return m_locked; }
        }

    }

    public abstract class SpotlightOnStoreItem : SpotlightInstruction
    {
        public abstract IStoreItem store
        {
            get;
        }

        public abstract bool locked
        {
            get;
        }


        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 430);
        }

        public override Vector2 GetPosition()
        {
            if (TransformMarker.Retrieve("TutorialItem") != null)
            {
                var t = TransformMarker.Retrieve("TutorialItem").myTransform;
                var scroller = t.GetComponent<Scroller>().GetObjects();
                if (t.GetComponentInParent<PanelBuild>() == null)
                    return invalidPosition;
                // A lock is requested when the current user can pay the item's price, or when the
                // BUY_FREE feature flag is off. If the user cannot pay and free buying is on, no
                // lock is requested.
                if (facade.currentUser.IsPayable(store.GetPrice(facade.currentUser)) || !(bool)facade.features[FeatureType.BUY_FREE])
                {
                    // This runs each time GetPosition runs, so tutorialLocker is called again on
                    // every position query while locked is set.
                    if(locked)
                    {
                        var panelBuild = t.GetComponentInParent<PanelBuild>();
                        panelBuild.GetComponent<PanelBuild>().tutorialLocker(store);
                    }
                }

                if (t.GetComponentInParent<PanelBuild>().showChecker())
                {
                    foreach (var obj in scroller)
                    {
                        // An IStoreItem is compared with an object, so == compares references: the
                        // entry must hold the same instance as store.
                        if (store == obj.GetDynamicScrollContext())
                        {
                            var Originpos = obj.transform.position;
                            // Example shift: an entry at (100, 200, 0) gives (107, 176, 0).
                            var pos = new Vector3(Originpos.x + 7, Originpos.y - 24, Originpos.z);
                            return pos;
                        }
                    }
                }
            }
            return invalidPosition;
        }
    }
}
