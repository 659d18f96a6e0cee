/*
 * Completes construction or finishes a promotion for one building through a building's active
 * skill; when no distinct target is given, the target is the skill building itself. ExecuteImpl
 * starts the skill cool time and builds a SkillInvokeContext. Its callback locks input, moves the
 * camera to the target and, after cameraTime plus removeTime milliseconds, runs SkillOperation and
 * unlocks input and session actions. A manageable user gets that presentation through
 * SKILL_INVOKE; for other users SkillOperation runs at once. SkillOperation handles level-up
 * promotion, other promotions and plain construction separately, notifies missions, events and
 * trackers, and marks the session dirty.
 */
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
   /// <summary>
   /// Random building complete skill. 
   /// </summary>
   [MultiPlayAction(false)]
   [PresidentAction(ActionType.BuildingSkill_completeBuildingRandom)]
   public class CompleteBuildingRandomAction : DoubleTargetAction<BuildingModel, BuildingModel> {
      public CompleteBuildingRandomAction() { }
      /// <summary>
      /// Passing the skill building as its own target stores a null secondary target, which
      /// ExecuteImpl reads as applying the skill to that building.
      /// </summary>
      public CompleteBuildingRandomAction(BuildingModel building, BuildingModel targetModel) : base(building, building == targetModel ? null : targetModel) { }

      public override bool PrepareImpl(UserModel user) {
         return true;
      }

      /// <summary>
      /// Processing for server side
      /// </summary>
      /// <param name="user"></param>
      public override bool ExecuteImpl(UserModel user) {
         var building = GetPrimaryValue(user.buildings);

         BuildingModel m_targetBuilding = null;
         // An invalid secondary target means the constructor received the skill building itself as
         // target.
         if (secondaryTarget.isValid) {
            m_targetBuilding = GetSecondaryValue(user.buildings);
         } else {
            m_targetBuilding = building;
         }


         //スキルパラメータの取得
         var activeSkill = building.def.activeSkill as CompleteBuildingRandom;

         var targetBuildinglist = new List<BuildingModel>();
         targetBuildinglist.Add(m_targetBuilding);

         building.SetActiveSkillCoolTimeStart(TimeProvider.time);

         var buildingModelOperation = new Action(() => SkillOperation(user, m_targetBuilding));

         var skillInvokeContext = new SkillInvokeContext(building, targetBuildinglist, () => {
            SingletonBehaviour<GridInput>.Instance.locker.Lock();
            GameUI.Instance.LockInput();

            // Finds the grid view whose model hash matches the target; First throws if no such
            // view is on the grid.
            var tBuilding = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => x.buildingModel is BuildingModel && x.buildingModel.hash == m_targetBuilding.hash);

            // Skill times are in milliseconds, hence the division by 1000; a cameraTime of 500
            // zooms and moves over 0.5 seconds.
            SingletonBehaviour<GridCamera>.Instance.ZoomTo(240.0f, activeSkill.skillParam.cameraTime / 1000f);
            SingletonBehaviour<GridCamera>.Instance.MoveTo(tBuilding, activeSkill.skillParam.cameraTime / 1000f, Methods.easeOutQuad);

            //スキルに掛かる時間が終わってからそれぞれカメラ移動終了と、出現中の建物を出現済みにして再描画
            UnityUtils.InvokeAfterSeconds(SingletonBehaviour<GridCamera>.Instance, (activeSkill.skillParam.cameraTime + activeSkill.skillParam.removeTime) / 1000f, () => {
               buildingModelOperation();
               SingletonBehaviour<GridInput>.Instance.locker.Unlock();
               GameUI.Instance.UnlockInput();
               Session.current.ActionUnlock();
            });
         }, () => Session.current.ActionLock());

         // Only a manageable user sees the presentation; for others the model change is applied
         // directly through SafeInvoke.
         if (IsManageable(user))
            user.Emit(UserModel.EventType.SKILL_INVOKE, skillInvokeContext);
         else
            buildingModelOperation.SafeInvoke();

         return true;
      }

      /// <summary>
      /// Performs the original skill process after the skill call screen transition.
      /// </summary>
      private void SkillOperation(UserModel user, BuildingModel targetBuilding) {
         // A building that is being promoted has its promotion finished instead of its
         // construction completed.
         if (targetBuilding.isPromoting) //建設が進行中
         {
            if (targetBuilding.promotion is LevelUpPromotionModel) {
               // A level-up promotion is completed inside a Modify scope on the building
               // collection, and trackers receive an empty material list.
               using (var modification = user.buildings.Modify(targetBuilding, true)) {
                  //建て替え工事チェック
                  targetBuilding.PromotionComplete(user, 0);
               }

               ManipulateDeck(() => {
                  foreach (var tracker in currentSession.trackers) {
                     tracker.Promote(targetBuilding, Enumerable.Empty<BuildingModel>());
                  }
               });
            } else {
               List<BuildingModel> materials = null;

               // Other promotions go through the collection's PromotionComplete, and the material
               // buildings it returns are passed to each tracker.
               materials = user.buildings.PromotionComplete(user, targetBuilding);
               if (user.missions != null)
                  user.missions.PromoteBuilding(targetBuilding.def);

               ManipulateDeck(() => {
                  foreach (var tracker in currentSession.trackers) {
                     tracker.Promote(targetBuilding, materials);
                  }
               });
            }
            if (user.session.events != null)
               user.session.events.PromoteBuilding(targetBuilding.buildingParam);
         } else {
            if (user.missions != null)
               user.missions.CompleteBuilding(targetBuilding.def);

            user.buildings.Complete(user, targetBuilding);
            if (user.session.events != null)
               user.session.events.CompleteBuilding(targetBuilding.def);
         }
         currentSession.SetDirty();

         // Lottery event panel actions run only when the version context is compatible with 100
         // and the user is manageable.
         if (VersionContext.IsCompatibleWith(100) && IsManageable(user)) {
            foreach (var lotteryAction in Session.current.LotteryEventPanel().NotNull()) {
               UserActionExecutions.Execute<PresidentAction>(user, lotteryAction);
            }
         }
      }
   }
}
