/*
 * Wraps a SceneDef in a CompleteSceneAction for the user and returns what
 * UserActionExecutions.Execute yields for it.
 */
using President.Models.Defs;

namespace President.Models
{
    static class CompleteSceneActionExtensions
    {
        /// <summary>
        /// シーンの完了処理。
        /// </summary>
        public static CompleteSceneAction SceneFinish(this UserModel user, SceneDef def)
        {
            var action = new CompleteSceneAction(def);
            return UserActionExecutions.Execute(user, action);
        }
    }
}
