/*
 * Spotlights the land item in the store scroller with a 200 by 320 quad. GetPosition finds the
 * "TutorialItem" marker and locks the surrounding PanelBuild with tutorialLocker. When showChecker
 * reports true, it returns the position of the first scroller item whose context is a
 * StoreLandDef. Every other path returns invalidPosition.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Tweening;
using President.Models.Apis;
using Core;

namespace President.Tutorial.Defs
{
    [SubClass(TutorialInstructionType.SPOTLIGHT_ON_LAND)]
    [Describe("スポットライト/拡張")]
    public class SpotlightLandStoreItem : SpotlightInstruction
    {
        public override SpotlightShapeType GetDefaultShape()
        {
            return SpotlightShapeType.QUAD;
        }

        public override Vector2 GetDefaultSize()
        {
            return new Vector2(200, 320);
        }

        public override Vector2 GetPosition()
        {
            if (TransformMarker.Retrieve("TutorialItem") != null)
            {
                var storeTrans = TransformMarker.Retrieve("TutorialItem").myTransform;
                var store = storeTrans.GetComponent<Scroller>();
                var storePanel = store.GetObjects();
                if (storeTrans.GetComponentInParent<PanelBuild>() == null)
                {
                    return invalidPosition;
                }

                var storePanelBuild = storeTrans.GetComponentInParent<PanelBuild>();
                // tutorialLocker runs on every GetPosition call that reaches this point, not once
                // per instruction.
                storePanelBuild.GetComponent<PanelBuild>().tutorialLocker();
                
                if (storeTrans.GetComponentInParent<PanelBuild>().showChecker())
                {
                    foreach (GameObject item in storePanel)
                        if (DynamicScrollExtensions.GetDynamicScrollContext(item) is StoreLandDef)
                        {
                            var pos = item.transform.position;
                            // Nudges the spotlight 10 to the right and 20 down. For example, an
                            // item at (100, 50, 0) yields (110, 30, 0), and z is dropped when the
                            // result is returned as a Vector2.
                            var newpos = new Vector3(pos.x + 10, pos.y - 20, pos.z);
                            return (newpos);
                        }
                }
            }

            return invalidPosition;
        }

    }

}
