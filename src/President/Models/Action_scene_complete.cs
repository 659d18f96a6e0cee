/*
 * Grants a scene's rewards to the user who completes it. SceneFinish builds the action from a
 * SceneDef and runs it through the user's Execute. ExecuteImpl does the work. The executingContext
 * override keeps its own copy of the context it was given.
 */
using Core;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
    [PresidentAction(ActionType.Scene_complete)]
    [NotSequencial]
    public class CompleteSceneAction : PresidentAction
    {
        /// <summary>
        /// Stored as a definition reference under "sceneId" and resolved through Value on each
        /// read.
        /// </summary>
        [SerializableField("sceneId")]
        private Def<SceneDef>.Ref m_scene;

        private UserModel m_executingContext;

        // for Server (from json)
        public CompleteSceneAction()
        {
        }

        public CompleteSceneAction(SceneDef scene)
        {
            m_scene = scene.Reference;
        }

        public SceneDef scene
        {
            get
            {
                return m_scene.Value;
            }
        }

        public override UserModel executingContext
        {
            get
            {
                // Returns the context last given to the setter; before any set, it falls back to
                // whatever the base class reports.
                return m_executingContext != null ? m_executingContext : base.executingContext;
            }
            set
            {
                // The setter writes both the base and the local field, so the getter and the base
                // stay in agreement after any assignment.
                base.executingContext = value;
                m_executingContext = value;
            }
        }

        public override OwnerUserType ownerUserType
        {
            get
            {
                return OwnerUserType.SELF;
            }
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // Users this action may not manage are skipped, but the action still reports success.
            if (!IsManageable(user))
            {
                return true;
            }

            // A scene without a reward list completes with no changes to the user.
            if (m_scene.Value.rewards != null)
            {
                user.GetRewards(m_scene.Value.rewards, true);
            }
            return true;
        }
    }
}

namespace Core
{
    internal static class CompleteSceneExtensions
    {
        public static CompleteSceneAction SceneFinish(this UserModel user, SceneDef def)
        {
            var action = new CompleteSceneAction(def);
            return user.Execute(action);
        }
    }
}
