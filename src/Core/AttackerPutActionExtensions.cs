/*
 * Extension that builds an attacker placement action from a specialist item, level, position and
 * target building, and runs it through the user's executor, returning Execute's result.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;

namespace Core
{
    static class AttackerPutActionExtensions
    {
        /// <summary>
        /// アタッカーを配置する
        /// </summary>
        /// <param name="item">配置するアタッカー</param>
        /// <param name="level">配置するアタッカーのレベル</param>
        public static AttackerPutAction PutAttacker(this IHasUserExecutor user, SpecialistItemDef item, int level, Vector2 pos, BuildingModel target)
        {
            var action = new AttackerPutAction(item, level, pos, target);
            return user.Execute(action);
        }
    }
}
