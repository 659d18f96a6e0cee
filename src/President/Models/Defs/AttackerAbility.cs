/*
 * Base type for attacker abilities, picked during deserialization by a string "type" key through
 * AbilityType. Every member is a virtual default that subclasses may override: Invoke returns
 * null, ShowAttackEffect does nothing, and both boolean checks answer false.
 */
using System;
using UnityEngine;
using President.Models.abilities;

namespace President.Models.Defs
{
    [SuperClass(typeof(AbilityType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class AttackerAbility
    {

        protected AttackerAbility()
        {
        }

        /// <summary>
        /// 防衛建物でアビリティの起動判定を行います。
        /// </summary>
        public virtual PresidentAction Invoke(UserModel user, AttackerModel attacker, BuildingModel building, int damage)
        {
            return null;
        }

        /// <summary>
        /// バトル画面上での攻撃エフェクトを表示します。
        /// このメソッドを呼び出すだけではダメージ表示もアニメーションもされないので、あくまでも演出要素です。
        /// </summary>
        public virtual void ShowAttackEffect(BuildingModel building)
        {
        }

        /// <summary>
        /// このアビリティを未購入状態からでも使える建物かどうか
        /// </summary>
        public virtual bool IsInvokableBuilding(BuildingModel building)
        {
            return false;
        }

        /// <summary>
        /// 収穫アビリティかどうか
        /// </summary>
        public virtual bool IsCollectAbility()
        {
            return false;
        }
    }

}
