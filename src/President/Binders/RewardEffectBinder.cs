/*
 * Turns a bound list of rewards into UI star effects at this transform. The star count and spawn
 * call depend on each reward's type.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;

namespace President.Binders{
	public class RewardEffectBinder : Binder {
		#region Serialize Fields
		
		[SerializeField] protected string m_target;
		
		#endregion
		#region implemnts Binder abstract
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_target;
		}
		
		
		public override void Refresh(){
			// A missing list does nothing.
			var rewards = GetValue<List<Reward>>(m_target);
			if(rewards == null){
				return;
			}

			foreach (var r in rewards) {
				// The amount is worked out for the current user before the type checks, so every
				// branch uses the same number.
				int amount = r.GetAmount(President.Grid.GridFacade.Instance.currentUser);
				var c = r as CoinReward;
				if( c != null ){
					// Coins give one star per 100, within 1 to 30. For example, 2500 gives 25 and
					// 50 gives 1.
					int coinNum = Mathf.Clamp( amount / 100, 1, 30 );
					ExpStarController.Instance.AddCoinUIStar( this.transform, coinNum);
					continue;
				}
				
				var g = r as GoldReward;
				if( g != null ){
					// Gold gives one star per unit, within 1 to 30.
					int coinNum = Mathf.Clamp( amount, 1, 30 );
					ExpStarController.Instance.AddGoldUIStar( this.transform, coinNum);
					continue;
				}
				
				var item = r as ItemReward;
				if( item != null ){
					int itemId = item.item.id;
					// Items give one star per unit, within 1 to 30, using the item's id for the
					// effect.
					int starCount  = Mathf.Clamp( amount, 1, 30 );
					ExpStarController.Instance.AddNormalProduceUIStar(this.transform, starCount, itemId);
					continue;
				}
				
				var bp = r as BattlePointReward;
				if( bp != null ){
					// Battle points give one star per 100, with at least 10 and at most 30. Reward
					// types matching none of these checks give no effect.
					int coinNum = Mathf.Clamp( amount / 100, 10, 30 );
					ExpStarController.Instance.AddBattlePointUIStar(this.transform, coinNum);
				}
			}
		}
		
		#endregion
	}
}
