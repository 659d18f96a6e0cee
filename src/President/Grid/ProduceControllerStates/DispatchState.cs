/*
 * Chooses, once on entry, which produce state a building runs, following the priority order in the
 * comment below.
 */
using UnityEngine;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Grid.ProduceControllerStates
{
	public class DispatchState : Base
	{
		protected override void EnterImpl()
		{
			/******************************************************************************
			 * 優先順位
			 * 1.コイン生産
			 * 2.キャラ派遣
			 * 3.アイテム生産（手動）
			 * 4.アイテム生産（自動）
			 ******************************************************************************/
			if(buildingModel.increaseCoin > 0) {
				Enter<CoinProducer>();
			}
			else if( President.Models.Session.current.isMulti && buildingModel.CanProductAttacker() ) {
				Enter<NullState>();
			}
			else if(buildingModel.GetProductItems().Any()) {
				Enter<ChooseProducingItemState>();
			}
			else if(buildingModel.GetGenerateItems().Any()) {
				Enter<AutomaticProducer>();
			}
			else {
				// Buildings with neither coins nor items get NullState, which does nothing.
				Enter<NullState>();
			}
		}
	}
}
