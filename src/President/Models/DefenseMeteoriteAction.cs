/*
 * Cancels pending meteorite abilities through a building skill. The constructor takes references
 * to the MeteoriteAbilityModel entries present in the session at that moment. ExecuteImpl starts
 * the building's cool time and removes exactly those abilities, so meteorites added after
 * construction remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Models {
   /// <summary>
   /// Meteorite defense action
   /// </summary>
   [MultiPlayAction(false)]
   [PresidentAction(ActionType.BuildingSkill_protectMeteorite, "隕石落下を阻止する")]
   public class DefenseMeteoriteAction : SingleTargetAction<BuildingModel> {
      [SerializableField("deleteAbilityList")]
      protected List<CollectionManager<AreaAbilityModel>.Ref> m_deleteList;

      public DefenseMeteoriteAction() { }
      public DefenseMeteoriteAction(BuildingModel building) : base(building) {
         m_deleteList = currentSession.abilities.OfType<MeteoriteAbilityModel>().Select(x => new CollectionManager<AreaAbilityModel>.Ref(x)).ToList();
      }

      public override bool ExecuteImpl(UserModel user) {
         var building = GetValue(user.buildings);
         building.SetActiveSkillCoolTimeStart(TimeProvider.time);

         // ToArray resolves the whole list before removal begins, so the loop does not remove from
         // currentSession.abilities while the lazy Select is still reading it.
         var targetAbilityList = m_deleteList.Select(x => x.GetValue(currentSession.abilities)).ToArray();
         foreach (var item in targetAbilityList) {
            currentSession.abilities.Remove(item);
         }

         return true;
      }
   }
}
