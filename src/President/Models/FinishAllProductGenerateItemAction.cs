/*
 * Finishes item generation and product production at once for buildings chosen when the action was
 * built. Only building hashes are serialized. ExecuteImpl starts the skill building's cool time
 * and picks, from the current session user's generating and producing buildings, those whose
 * hashes were recorded. It emits SKILL_INVOKE with all of them as targets; the callback applies
 * the boosts only when the acting user is this action's self, then marks the session dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using UnityEngine;

namespace President.Models {
   /// <summary>
   /// Finish Product,MaterialGenerate 
   /// </summary>
   [MultiPlayAction(true)]
   [PresidentAction(ActionType.BuildingSkill_finishAllProductGenerateItem)]
   public class FinishAllProductGenerateItemAction : SingleTargetAction<BuildingModel> {
      [SerializableField("hash")]
      protected string m_hash;
      [SerializableField("generateBuildingHashList")]
      protected List<string> m_generateBuildingHashList;
      [SerializableField("productBuildingHashList")]
      protected List<string> m_productBuildingHashList;


      public FinishAllProductGenerateItemAction() { }

      public FinishAllProductGenerateItemAction(BuildingModel building, IEnumerable<BuildingModel> generatingBuildingList, IEnumerable<BuildingModel> producingBuildingList) : base(building) {
         m_generateBuildingHashList = generatingBuildingList.Select(s => s.hash).ToList();
         m_productBuildingHashList = producingBuildingList.Select(s => s.hash).ToList();

         var activeSkill = building.def.activeSkill as DestroyBuildingObjectRandom;
      }

      /// <summary>
      /// Processing for client side
      /// </summary>
      /// <param name="user"></param>
      public override bool PrepareImpl(UserModel user) {
         return true;
      }

      /// <summary>
      /// Processing for server side
      /// </summary>
      /// <param name="user"></param>
      public override bool ExecuteImpl(UserModel user) {
         var building = GetValue(user.buildings);
         building.SetActiveSkillCoolTimeStart(TimeProvider.time);

         var selectBuildingList = new List<BuildingModel>();

         //item生産が終わってない対象を選別
         var generatingBuildingList = Session.current.user.buildings.generatingBuildings.GetAll().Where(s => m_generateBuildingHashList.Contains(s.hash)).ToList();
         var producingBuildingList = Session.current.user.buildings.producingBuildings.GetAll().Where(s => m_productBuildingHashList.Contains(s.hash)).ToList();
         // Buildings that stopped generating or producing since construction are absent from these
         // collections and are skipped; both lists are captured by the callback below.
         selectBuildingList.AddRange(generatingBuildingList);
         selectBuildingList.AddRange(producingBuildingList);

         var skillInvokeContext = new SkillInvokeContext(building, selectBuildingList.ToList(), () => {
            if (user.id == this.self.id) {
               foreach (var generatingBuilding in generatingBuildingList) {
                  // Shifts collectedAt back by the remaining generate time before BoostItem: with
                  // an item time of 60 minutes and 20 elapsed, collectedAt moves 40 minutes
                  // earlier.
                  var baseTime = generatingBuilding.timeElapsedForProduce;
                  var time = (TimeSpan)generatingBuilding.GetGenerateItem().time - baseTime;
                  var collectedAt = generatingBuilding.collectedAt.Add(-time);
                  generatingBuilding.BoostItem(user, collectedAt);
               }

               foreach (var producingBuilding in producingBuildingList) {
                  // Only buildings holding at least one product item get BoostProduct, which is
                  // called with DateTimeUtil.Default.
                  if (producingBuilding.productItem.GetItemNum() > 0)
                     producingBuilding.BoostProduct(user, DateTimeUtil.Default);
               }

               currentSession.SetDirty();
            }
         }, null);

         // self is marked dirty before the event is emitted, whether or not the callback boosts
         // anything.
         self.SetDirty();
         user.Emit(UserModel.EventType.SKILL_INVOKE, skillInvokeContext);

         return true;
      }
   }
}
