/*
 * Decides whether a UI element is unlocked for a user, using OpenUITriggerDef entries, the
 * session's lockUIs list, mission completion and, for the PvP and map buttons, tutorial scene
 * progress. IsUnlockGUIElement checks the tutorial first, then the lock list, then the mission.
 * Once a mission is completed it removes the behaviour from lockUIs, so the call also changes
 * session state. Scene defs are looked up by name and cached in static fields once found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Tutorial;

namespace President.Models.Defs
{
    internal static class OpenUITriggerDefExtensions {

        public static bool IsUnlockGUI(this MissionDef mission)
        {
            // True when the missionId of any trigger compares equal to this mission.
            return Def<OpenUITriggerDef>.GetAll().Any(x => x.missionId == mission);
        }

        public static bool IsUnlockGUIElement(this UserModel user, GameUIElement.Behaviour behaviour)
        {
            var triggerModel = OpenUITriggerDef.Get(behaviour);
            // An element with no trigger is never locked.
            if (triggerModel == null) return true;

            // With no session, an element that has a trigger is reported as locked.
            if (user.session != null) {
                if (!IsClearedTutorial(user, behaviour)) return false;

                var listContains = user.session.lockUIs.Contains(behaviour);
                // A behaviour that is not in lockUIs counts as unlocked, even if its mission is
                // not done.
                if (!listContains) return true;

                MissionModel missionModel = null;
                user.missions.missionsAll.TryGetValue(triggerModel.missionId.id, out missionModel);

                // An unknown mission id keeps the element locked, and a known mission that is not
                // completed falls through to false.
                if (missionModel == null) return false;
                if (missionModel.completed)
                {
                    // 開放済みWIです。
                    user.session.lockUIs.Remove(behaviour);
                    return true;
                }
            }

            return false;
        }

        static bool IsClearedTutorial(UserModel user, GameUIElement.Behaviour behaviour)
        {
            // A finished unlock scene passes the check at once; otherwise the open-instruction
            // scene must be finished or currently running, and BTN_MAP below follows the same
            // pattern.
            if (behaviour == GameUIElement.Behaviour.BTN_PVP) {
                if (pvpScene == null) {
                    pvpScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_PVP_UNLOCK_INSTRUCTION");
                }

                if (pvpScene != null) {
                    if (pvpScene.IsFinish(user)) return true;
                }

                if (pvpOpenScene == null) {
                    pvpOpenScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_OPEN_PVP_INSTRUCTION");
                }
                if (pvpOpenScene != null) {
                    if (!pvpOpenScene.IsFinish(user) && !SingletonBehaviour<TutorialController>.Instance.IsCurrentScene(pvpOpenScene)) {
                        return false;
                    }
                }
            }

            if (behaviour == GameUIElement.Behaviour.BTN_MAP) {
                if (attackUnlockScene == null) {
                    attackUnlockScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_ATTACK_UNLOCK_INSTRUCTION");
                }

                if (attackUnlockScene != null) {
                    if (attackUnlockScene.IsFinish(user)) return true;
                }

                if (attackInstructionScene == null) {
                    attackInstructionScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_OPEN_ATTACK_INSTRUCTION");
                }

                if (attackInstructionScene != null) {
                    if (!attackInstructionScene.IsFinish(user) && !SingletonBehaviour<TutorialController>.Instance.IsCurrentScene(attackInstructionScene)) {
                        return false;
                    }
                }
            }

            // Other behaviours, and scenes that are not found, do not block the element.
            return true;
        }

        /// <summary>
        /// Each is filled on the first lookup that finds its scene and is never cleared in this
        /// class.
        /// </summary>
        static SceneDef pvpScene;
        static SceneDef pvpOpenScene;
        static SceneDef attackUnlockScene;
        static SceneDef attackInstructionScene;
    }
}
