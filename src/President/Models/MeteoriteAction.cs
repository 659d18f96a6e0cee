/*
 * Destroys the buildings inside an area ability's region. The constructor collects the
 * broken-building entries for that area from the session user's buildings. PrepareImpl locks each
 * of those buildings that still resolves and then runs the base check, and ExecuteImpl passes the
 * whole list to BrokenBuildings.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using Core;

namespace President.Models
{

    /// <summary>隕石アビリティー: user-extルを経由して実行される</summary>
    [PresidentAction(ActionType.Ability_meteorite), DontBuffer, MultiPlayAction(false)]
    public class MeteoriteAction : SingleTargetAction<AreaAbilityModel>
    {

        /// <summary>破壊する建物一覧</summary>
        [SerializableField("deleteBuildingList"), Optional]
        public List<SetBuildingAbility> deleteBuildingList = new List<SetBuildingAbility>();


        public MeteoriteAction() { }
        public MeteoriteAction(AreaAbilityModel ability) : base(ability)
        {

            var user = currentSession.user;
            // The list is fixed at construction from currentSession.user, not from the user that
            // later executes the action.
            deleteBuildingList = user.buildings.GetBrokenBuildings(currentSession, ability.area).ToList();
        }


        public override bool PrepareImpl(UserModel context)
        {
            // ロック
            foreach (var building in deleteBuildingList)
            {
                // Entries whose building no longer resolves are skipped when locking, but they
                // remain in the list given to BrokenBuildings.
                var target = building.buildingHash.GetValue(context.buildings);
                if (target != null)
                {
                    Lock(target);
                }
            }
            return base.PrepareImpl(context);
        }


        public override bool ExecuteImpl(UserModel context)
        {
            // 建物を壊します
            // 建物破壊
            deleteBuildingList.BrokenBuildings(context, currentSession);
            return true;
        }
    }

}


namespace Core
{
    internal static class AreaMeteoriteExtensions
    {
        public static MeteoriteAction AreaMeteorite(this UserModel user, AreaAbilityModel ability)
        {
            return user.Execute(new MeteoriteAction(ability));
        }
    }
}
