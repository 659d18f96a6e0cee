/*
 * Tutorial step that removes mobs. With deleteAll it clears every mob; otherwise it removes the
 * first mob matching its definition.
 */
using UnityEngine;
using President.Grid;
using President.Models;

namespace President.Tutorial.Defs
{
    [DescribeAttribute("モブ/モブ削除")]
    [SubClass(TutorialInstructionType.REMOVE_MOB)]
    public class RemoveMobInstruction : MobInstruction
    {
        [SerializableField("deleteAll", "全てのモブを消す")]
        bool m_deleteAll;


        public RemoveMobInstruction()
        {
        }
        
        public override void Execute(TutorialController controller)
        {
            if(m_deleteAll) {
                Singleton<MobController>.Current.RemoveAllMob();
            } else if(mob != null) {
                Singleton<MobController>.Current.RemoveMob(mob);
            }
        }
    }
}
