/*
 * Removes an area ability model from the current session, and provides a UserModel extension that
 * builds and runs that removal in one call. Prepare looks up the referenced ability, refuses it
 * when it is absent or already locked, locks it and then defers to the base check. Execute removes
 * it from currentSession.abilities.
 */
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using UnityEngine;

namespace President.Models
{
    /// <summary>範囲アビリティを終了させるアクション: user-extルを経由して実行される</summary>
    [PresidentAction(ActionType.Ability_areaComplete), MultiPlayAction(false), DontBuffer]
    public class FinishAreaAbilityAction : SingleTargetAction<AreaAbilityModel>
    {
        public FinishAreaAbilityAction() { }
        public FinishAreaAbilityAction(AreaAbilityModel ability)
            : base(ability) { }

        public override bool PrepareImpl(UserModel context)
        {
            var ability = GetValue(currentSession.abilities);
            if (ability == null)
                return false;
            // Prepare fails for an ability that IsLocked already reports. Otherwise it takes the
            // lock itself before the base check runs.
            if (IsLocked(ability))
                return false;
            Lock(ability);
            return base.PrepareImpl(context);
        }

        public override bool ExecuteImpl(UserModel context)
        {
            // 範囲アビリティーモデル削除
            var ability = GetValue(currentSession.abilities);
            // The ability is looked up again rather than reused from Prepare. If it has left the
            // collection by now, nothing is removed and Execute returns false.
            if (ability != null)
            {
                currentSession.abilities.Remove(ability);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}


namespace Core
{
    internal static class AreaAbilityFinishExtensions
    {
        /// <summary>範囲アビリティーの終了: user-extルを経由して実行される</summary>
        public static FinishAreaAbilityAction AreaAbilityFinish(this UserModel user, AreaAbilityModel ability)
        {
            return user.Execute(new FinishAreaAbilityAction(ability));
        }
    }
}
