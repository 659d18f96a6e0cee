/*
 * Extension that packs a defender def, level, position, the attacker it targets and the source
 * building into a placement action, then passes it to the user's executor.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace Core
{
	static class AttackerPutDefenderExtensions
	{

		/// <summary>
		/// ディフェンダーを配置
		/// </summary>
		/// <param name="attacker">配置するアタッカー</param>
		/// <param name="level">配置するアタッカーのレベル</param>
		public static AttackerPutDefenderAction PutDefender(this IHasUserExecutor user, AttackerDef attacker, int level, Vector2 pos, AttackerModel target, BuildingModel building)
		{
			// The action's constructor reads building.abilities straight away, so building must
			// not be null here.
			var action = new AttackerPutDefenderAction(attacker, level, pos, target, building);
			return user.Execute(action);
		}
	}
}
