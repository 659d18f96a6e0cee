using A;
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models;
using President.Models.Skills;
using President.Tweening;
using UnityEngine;
using Building = President.Grid.Building;

namespace President.Models {
   [PresidentAction(ActionType.BuildingSkill_destroyBuildingObjectRandom)]
   public class DestroyBuildingObjectRandomAction : SingleTargetAction<BuildingModel> {
      /// <summary>
      /// The fields without SerializableField (the camera and remove times and the destroy target)
      /// are set by the full constructor, or resolved in ExecuteImpl when deserialized.
      /// </summary>
      private Def<Defs.BuildingTypeDef>.Ref m_targetType;

      [SerializableField("hash")]
      protected string m_hash;
      [SerializableField("areaBuildingObjectId")]
      protected int m_areaBuildingObjectId;
      protected int m_cameraTime;
      protected int m_removeTime;
      protected BlankBuildingModel m_destroyBuilding;

      public DestroyBuildingObjectRandomAction() { }
      public DestroyBuildingObjectRandomAction(BuildingModel building, BlankBuildingModel destroyBuilding) : base(building) {
         SetSkillTimes(building);
         m_destroyBuilding = destroyBuilding;

         m_hash = building.hash;
         m_areaBuildingObjectId = destroyBuilding.id;
      }

      private void SetSkillTimes(BuildingModel building) {
         var activeSkill = building.def.activeSkill as DestroyBuildingObjectRandom;
         m_cameraTime = activeSkill.skillParam.cameraTime;
         m_removeTime = activeSkill.skillParam.removeTime;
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
         if (m_destroyBuilding == null) {
            SetSkillTimes(building);
            m_destroyBuilding = SingletonBehaviour<GridFacade>.Instance.buildings.Select(x => x.buildingModel).OfType<BlankBuildingModel>().First(x => x.id == m_areaBuildingObjectId);
         }

         var destroyBuilding = new List<BuildingModel>();
         // The blank building is passed as the skill's target list for display.
         destroyBuilding.Add((BuildingModel)m_destroyBuilding);

         building.SetActiveSkillCoolTimeStart(TimeProvider.time);

         var skillInvokeContext = new SkillInvokeContext(building, destroyBuilding, () => {
            var tBuilding = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => x.buildingModel is BlankBuildingModel && x.buildingModel.hash == m_destroyBuilding.hash);
            // Zoom and move use removeTime as their duration, but the removal waits cameraTime +
            // removeTime.
            SingletonBehaviour<GridCamera>.Instance.ZoomTo(240.0f, m_removeTime / 1000f);
            SingletonBehaviour<GridCamera>.Instance.MoveTo(tBuilding, m_removeTime / 1000f, Methods.easeOutQuad);

            //スキルに掛かる時間が終わってからスキル実施済みフラグをたてる。
            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<GridCamera>.Instance, (m_cameraTime + m_removeTime) / 1000f, () => {
               // Insufficients are purged before the building is removed from the user's
               // buildings.
               m_destroyBuilding.PurgeInsufficients();
               Session.current.user.buildings.Remove(m_destroyBuilding);
            });

            // Only the managing user's mission progress counts the obstacle as removed.
            if (IsManageable(user))
               user.missions.RemoveObstacle(m_destroyBuilding.def);
         }, null);
         // Emitted for every user. Unlike the other skills there is no direct path, so removal
         // depends on the invoke callback running.
         user.Emit(UserModel.EventType.SKILL_INVOKE, skillInvokeContext);

         return true;
      }
   }
}

namespace A {
   static class DestroyBuildingObjectRandomActionEX {
      public static DestroyBuildingObjectRandomAction GetDestroyBuildingObjectRandomActiveSkill(this IHasUserExecutor user, BuildingModel building, BlankBuildingModel destroyBuilding) {
         return UserActionExecutions.Execute(user, new DestroyBuildingObjectRandomAction(building, destroyBuilding));
      }
   }
}
