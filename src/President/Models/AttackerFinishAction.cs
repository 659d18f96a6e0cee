/*
 * Removes an attacker model from the session, with an optional delay before it leaves the screen.
 * Before removal, a still-living attacker that was created by a building gives that building's
 * defense ability one defender slot back. The model is then taken out of the attackers collection,
 * given the delay and deleted, and the session is marked dirty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace President.Models
{
    /// <summary>アタッカー削除アクション</summary>
    [PresidentAction(ActionType.Attacker_finish, "アタッカーをフィールドから削除"), MultiPlayAction(false)]
    public class AttackerFinishAction : SingleTargetAction<AttackerModel>
    {

        /// <summary>ディレイ: 表示がある場合に利用する</summary>
        [SerializableField("delay", "実際に画面から消えるまでのディレイ"), TemporaryOptional]
        protected float m_delay;


        public AttackerFinishAction() { }
        public AttackerFinishAction(AttackerModel attacker, float delay) : base(attacker)
        {
            m_delay = delay;
        }


        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel user)
        {
            Lock(GetValue(currentSession.attackers));
            return true;
        }


        /// <summary>削除</summary>
        public override bool ExecuteImpl(UserModel user)
        {
            var model = GetValue(currentSession.attackers);
            if (model == null)
            {
                return false;
            }

            // Only a model with hp above 0 and a createBy reference decrements the count. An
            // attacker that died from damage leaves the count unchanged here.
            if (model.hp > 0 && model.createBy != null)
            {
                var building = model.createBy.GetValue(currentSession.buildings);
                var ability = building != null ? building.defenseBuildingAbility : null;
                if (ability != null)
                {
                    ability.createDefenderCount -= 1;
                }
            }

            currentSession.attackers.Remove(model);
            // The delay is copied onto the model before Delete is called; that is the only use of
            // m_delay in this action.
            model.delay = m_delay;
            model.Delete();
            currentSession.SetDirty();
            return true;
        }
    }

    public static class AttackerFinishActionExtensions
    {
        public static AttackerFinishAction Finish(this UserModel user, AttackerModel model, float delay = 0)
        {
            return user.Execute(new AttackerFinishAction(model, delay));
        }
    }

}
