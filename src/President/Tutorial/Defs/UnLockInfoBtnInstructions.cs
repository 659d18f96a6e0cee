/*
 * Tutorial step that finds the transform marked "TutorialItem" and, when it lies under a build
 * panel, calls that panel's tutorial info locker with the serialized store building definition. If
 * the marker is missing, or the marked transform has no PanelBuild among its parents, the step
 * does nothing.
 */
using President.Models.Defs;
using UnityEngine;

namespace President.Tutorial.Defs
{
    [DescribeAttribute("UI/Infoボタンをロックする")]
    [SubClass(TutorialInstructionType.UNLOCK_INFO_BTN)]
    public class UnLockInfoBtnInstructions : TutorialInstruction
    {
        [SerializableField("storeID")]
        Def<StoreBuildingDef>.Ref m_storeID;

        public UnLockInfoBtnInstructions()
        {
        }

        public override void Execute(TutorialController controller)
        {
            if (TransformMarker.Retrieve("TutorialItem") != null)
            {
                Transform m_transform = TransformMarker.Retrieve("TutorialItem").myTransform;
                if(m_transform.GetComponentInParent<PanelBuild>() == null)
                {
                    return;
                }

                var panel = m_transform.GetComponentInParent<PanelBuild>();

                // GetComponent on the found panel returns the PanelBuild on that same object,
                // which is the one the parent search just located.
                var pb = panel.GetComponent<PanelBuild>();
                pb.tutorialInfoLocker(m_storeID.Value);
            }
        }
    }

}
