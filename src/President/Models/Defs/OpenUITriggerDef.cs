/*
 * Maps each lockable UI behaviour to the mission whose completion unlocks it, and decides whether
 * a user may use that UI. Deserialize reads the rows, and OpenUITriggerIndexer files each one
 * under the integer value of its lockUI so that Get can find it. IsUnlockGUIElement combines that
 * row with the session's lockUIs, the user's missions and, for BTN_PVP and BTN_MAP, tutorial state
 * from IsClearedTutorial. It removes a behaviour from lockUIs once the behaviour's mission is
 * completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;


namespace President.Models.Defs
{
    [StaticSerializable]
    public class OpenUITriggerDef : Def<OpenUITriggerDef>, IStaticSerializable
	{
        [SerializableField("missionId", "解放するためのクエストId")]
        protected Def<MissionDef>.Ref m_missionId;
        [SerializableField("type", "ロックするUI")]
        protected GameUIElement.Behaviour m_lockUI;

        #region Properties
        public MissionDef missionId{ get {return m_missionId.Value;}}
        public GameUIElement.Behaviour lockUI{ get {return m_lockUI;}}
		#endregion
		
        #region Methods
        /// <summary>
        /// A missing missionId, type or id throws KeyNotFoundException; the compatibility version v
        /// is read only when present.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var d = o as Dictionary<string, object>;
            object v = null;
             
            v = d["missionId"];
            m_missionId = new Def<MissionDef>.Ref(new XorInt(Convert.ToInt32(v), ctx));

            v = d["type"];
            m_lockUI = (GameUIElement.Behaviour)ObjSerializer.DeserializeEnum(ctx, typeof(GameUIElement.Behaviour), v);

            v = d["id"];
            m_id = new XorInt(Convert.ToInt32(v), ctx);

            if (d.TryGetValue("v", out v))
            {
                m_compatibleVersion = new XorInt(Convert.ToInt32(v), ctx);
            }
        }
        
        /// <summary>
        /// Returns null when no row is registered for this behaviour.
        /// </summary>
        public static OpenUITriggerDef Get(GameUIElement.Behaviour index)
        {
            return Def<OpenUITriggerDef>.Indexer<Core.OpenUITriggerIndexer>().Get(index);
        }
		#endregion
    }
}
namespace Core
{
	using President;
	using President.Models;
	using President.Models.Defs;
	using President.Tutorial;

	internal class OpenUITriggerIndexer : Indexer<OpenUITriggerDef>
	{
		/// <summary>
		/// Indexed by each behaviour's integer value, so the 44 slots admit only values 0 through
		/// 43.
		/// </summary>
		private OpenUITriggerDef[] m_array=new OpenUITriggerDef[44];
		#region Indexers
        /// <summary>
        /// Slots are keyed by behaviour alone, so a later row with the same lockUI overwrites the
        /// earlier one, and removing either row empties the slot.
        /// </summary>
        public override void OnRemoveElement(OpenUITriggerDef o)
        {
            m_array[(int)o.lockUI] = null;
        }
        
        public override void OnAddElement(OpenUITriggerDef o)
        {
            m_array[(int)o.lockUI] = o;
            
        }
        
        public OpenUITriggerDef Get(GameUIElement.Behaviour index)
        {
            return m_array[(int)index];
        }
		#endregion
	}

	internal static class UnlockExtensions
	{
	    #region Extensions
        public static bool IsUnlockGUI(this MissionDef mission)
        {
            // Scans every trigger row and returns true when any row names this mission.
            return OpenUITriggerDef.GetAll().Any(x => x.missionId == mission);
        }
        
        public static bool IsUnlockGUIElement(this UserModel user, GameUIElement.Behaviour behaviour)
        {
            var uiLock = OpenUITriggerDef.Get(behaviour);

            // Behaviours without a trigger row are never locked.
            if (uiLock == null)
                return true;

            // Without a session, a behaviour that has a trigger row reads as locked.
            if (user.session != null)
            {
                if (!IsClearedTutorial(user, behaviour))
                    return false;

                var hasLock = user.session.lockUIs.Contains(behaviour);

                if (!hasLock)
                    return true;

                MissionModel m = null;

                // TryGetValue leaves m null when the user lacks the mission, which counts as
                // locked.
                user.missions.missionsAll.TryGetValue(uiLock.missionId.id, out m);

				if (m == null)
					return false;

                if (m.completed)
                {
                    // Removing the behaviour lets later calls return true at the hasLock check
                    // without the mission lookup.
                    user.session.lockUIs.Remove(behaviour);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Cached across calls; a scene that is not found stays null and is searched for again on
        /// the next call.
        /// </summary>
        private static SceneDef pvpScene = null;
        private static SceneDef pvpOpenScene = null;
        private static SceneDef attackUnlockScene = null;
        private static SceneDef attackInstructionScene = null;

        /// <summary>
        /// For BTN_PVP and BTN_MAP, a finished unlock-instruction scene passes. An
        /// opening-instruction scene that is neither finished nor the tutorial's current scene
        /// blocks. Every other case passes.
        /// </summary>
        private static bool IsClearedTutorial(UserModel user, GameUIElement.Behaviour behaviour)
        {
            if (behaviour == GameUIElement.Behaviour.BTN_PVP)
            {
                if (pvpScene == null)
                    pvpScene = SceneDef.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_PVP_UNLOCK_INSTRUCTION");

                if (pvpScene != null && pvpScene.IsFinish(user))
                    return true;

                if (pvpOpenScene == null)
                    pvpOpenScene = SceneDef.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_OPEN_PVP_INSTRUCTION");

                if (pvpOpenScene != null && !pvpOpenScene.IsFinish(user) && !TutorialController.Instance.IsCurrentScene(pvpOpenScene))
                    return false;
            }

			if (behaviour == GameUIElement.Behaviour.BTN_MAP)
            {
                if (attackUnlockScene == null)
                    attackUnlockScene = SceneDef.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_ATTACK_UNLOCK_INSTRUCTION");

                if (attackUnlockScene != null && attackUnlockScene.IsFinish(user))
                    return true;

                if (attackInstructionScene == null)
                    attackInstructionScene = SceneDef.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_OPEN_ATTACK_INSTRUCTION");

                if (attackInstructionScene != null && !attackInstructionScene.IsFinish(user) && !TutorialController.Instance.IsCurrentScene(attackInstructionScene))
                    return false;
            }

            return true;
        }
	    #endregion
	}
}
