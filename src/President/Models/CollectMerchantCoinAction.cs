/*
 * When built from an area ability, gathers every available coin-supplying building of the current
 * user. For each one it records a logout collection time derived from the ability's completion
 * time and adds the coins that building yields. PrepareImpl credits that total to the user, and
 * ExecuteImpl stamps each recorded building's collected-at time; both act only when IsManageable
 * holds for the user. The total and the per-building times are serialized fields, so both steps
 * replay values computed at construction rather than recomputing them.
 */
using System;
using System.Collections.Generic;
using President.Models;
using UnityEngine;

namespace President.Models {
   [MultiPlayAction(false)]
   [PresidentAction(ActionType.Ability_collectMerchantCoin, "ログイン時コイン回収")]
   public class CollectMerchantCoinAction :SingleTargetAction<AreaAbilityModel> {

      [SerializableField("coin")]
      protected int m_coin = 0;

      [SerializableField("setCollects")]
      protected List<SetCollectModel> setCollects = new List<SetCollectModel>();

      public CollectMerchantCoinAction() { }
      public CollectMerchantCoinAction(AreaAbilityModel ability) : base(ability) {
         foreach (var item in currentSession.user.buildings.userBuildings[currentSession.user]) {
            if(item.available&&item.IsCoinSupplier()) {
               var collect = new SetCollectModel();
               collect.time = item.GetLogoutCollectTime(ability.completedAt);
               collect.buildingHash = new CollectionManager<BuildingModel>.Ref(item);
               setCollects.Add(collect);
               // Each building adds increaseCoin times its collect count, rounded by Round.ToInt;
               // for example, increaseCoin 10 with 3 collect times adds 30.
               m_coin += Round.ToInt(item.increaseCoin * item.GetCollectTimes(ability.completedAt));
            }
         }
      }

      public override bool PrepareImpl(UserModel user) {
         if (IsManageable(user)) {
            user.coin += m_coin;
         }

         return true;
      }

      /// <summary>
      /// Processing for server side
      /// </summary>
      /// <param name="user"></param>
      public override bool ExecuteImpl(UserModel user) {
         if (IsManageable(user)) {
            foreach (var item in setCollects) {
               // The stored reference is resolved against the user's building collection at
               // execution time, not taken from the model seen at construction.
               var building = item.buildingHash.GetValue(user.buildings);
               building.SetCollectedAt(item.time);
            }
         }

         return true;
      }

      /// <summary>
      /// セットコイン回収。
      /// </summary>
      public class SetCollectModel {
         [SerializableField("buildingHash")]
         public CollectionManager<BuildingModel>.Ref buildingHash;
         [SerializableField("time")]
         public DateTime time;
      }
   }
}
