/*
 * Compares a building's current people supply, water, electricity, coin gain and generated item
 * amount with its base parameters, and shows an AreaEffectDisplay listing only the stats that
 * differ. Two parallel lists carry one type and one value per changed stat, always in the same
 * order. The object hides itself when the value is missing, is not an available BuildingModel, or
 * nothing differs.
 */
namespace President.Binders
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	
	using President.Models;
	using President.Models.Defs;
	
	public class AreaEffectDisplayBinder : Binder
	{
		[SerializeField]
		protected string m_buidling;
		
		private AreaEffectDisplay m_effect;
		
		public override IEnumerable<string> GetTargets()
		{
			yield return m_buidling;
		}
		
		protected override void AwakeImpl()
		{
			m_effect = GetComponent<AreaEffectDisplay>();
		}
		
		public override void Refresh()
		{
			var building = GetValue(m_buidling);
			var buildingModel = building as BuildingModel;
			// The `as` cast gives null both for a missing value and for a value of another type,
			// so either case hides the display.
			if (buildingModel == null || !buildingModel.available)
			{
				gameObject.SetActive(false);
				return;
			}
			
			var types = new List<AreaEffectDisplay.Type>();
			var values = new List<int>();
			
			var peopleBase = buildingModel.buildingParam.GetPeople();
			var people = buildingModel.GetPeopleSupply();
			if (peopleBase != people)
			{
				types.Add(AreaEffectDisplay.Type.SUPPORT_PEOPLE);
				// People is shown as an absolute difference rather than a percent: a supply of 12
				// against a base of 10 gives 2.
				values.Add(people - peopleBase);
			}
			
			var waterBase = buildingModel.buildingParam.GetWater();
			var water = buildingModel.water;
			if (waterBase != water)
			{
				types.Add(AreaEffectDisplay.Type.WATER);
				// Water and electricity are shown as percent change from base: water 150 on a base
				// of 100 gives 150*100/100-100 = 50, and the int cast truncates any fraction.
				values.Add((int)((float)water * 100 / waterBase - 100));
			}
			
			var electricityBase = buildingModel.buildingParam.GetElectricity();
			var ectricity = buildingModel.electricity;
			if (electricityBase != ectricity)
			{
				types.Add(AreaEffectDisplay.Type.ELECTRICITY);
				values.Add((int)((float)ectricity * 100 / electricityBase - 100));
			}
			
			var coinBase = buildingModel.buildingParam.GetIncreaseCoin();
			var coin = buildingModel.GetIncreaseCoin();
			if (!coinBase.Equals(coin))
			{
				types.Add(AreaEffectDisplay.Type.COIN);
				// Coin uses the same percent formula, but the result is rounded through
				// Round.ToInt instead of truncated.
				values.Add(Round.ToInt(coin * 100 / coinBase - 100));
			}
			
			// Only the first generate-item definition for the building is used, and its item is
			// passed to Show even when the change amount is zero and no ITEM entry is added.
			var generateItemModel = BuildingGenerateItemDef.Get(buildingModel.buildingParam).FirstOrDefault();
			var generateItemDef = default(ItemDef);
			if (generateItemModel != null)
			{
				generateItemDef = generateItemModel.item;
				var itemChangeAmount = buildingModel.GetAmountOfChangeItem(generateItemModel.count);
				if (itemChangeAmount != 0)
				{
					types.Add(AreaEffectDisplay.Type.ITEM);
					values.Add(itemChangeAmount);
				}
			}
			
			if (types.Count > 0)
			{
				gameObject.SetActive(true);
				m_effect.Show(types, values, generateItemDef);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
