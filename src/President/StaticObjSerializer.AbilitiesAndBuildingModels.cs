/*
 * Fills the static typeTable shared across StaticObjSerializer with entries 200 through 239 for
 * target data, area and building abilities, building models and promotions. Each entry ties a
 * numeric id to a model Type, a factory for a new instance and a factory for a List of that type
 * with a given capacity. A few entries are SubClassInfo records that name a field called "type"
 * and map its string or integer values to the ids of concrete entries, plus a default id.
 * RegisterTypeTable10 and RegisterTypeTable11 only write into the table. The entry at 220 points
 * to id 219 from the first method, so both must run before that entry's ids are resolved.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President
{
public partial class StaticObjSerializer
{
	/// <summary>
	/// Registers ids 200 to 219. Each slot is assigned by index, so a second call just replaces the
	/// same slots with new ClassInfo objects. The order of the assignments inside does not matter
	/// because nothing here reads the table.
	/// </summary>
	static void RegisterTypeTable10() {
		// listConstructor takes a capacity, not a length: new List<T>(x) starts empty, so each
		// element must still be added. A negative x makes the List constructor throw
		// ArgumentOutOfRangeException.
		typeTable[200] = new ClassInfo() {
				constructor = ()=>new President.Models.NoneTargetData(),
				listConstructor = (int x)=>new List<President.Models.NoneTargetData>(x),
				type = typeof(President.Models.NoneTargetData)
		};
		// Ids 200 to 205 are separate target data types, and no SubClassInfo in this file maps to
		// any of them.
		typeTable[201] = new ClassInfo() {
				constructor = ()=>new President.Models.CaptureFirstTargetData(),
				listConstructor = (int x)=>new List<President.Models.CaptureFirstTargetData>(x),
				type = typeof(President.Models.CaptureFirstTargetData)
		};
		typeTable[202] = new ClassInfo() {
				constructor = ()=>new President.Models.CaptureAmountTargetData(),
				listConstructor = (int x)=>new List<President.Models.CaptureAmountTargetData>(x),
				type = typeof(President.Models.CaptureAmountTargetData)
		};
		typeTable[203] = new ClassInfo() {
				constructor = ()=>new President.Models.CaptureEvolutionTargetData(),
				listConstructor = (int x)=>new List<President.Models.CaptureEvolutionTargetData>(x),
				type = typeof(President.Models.CaptureEvolutionTargetData)
		};
		typeTable[204] = new ClassInfo() {
				constructor = ()=>new President.Models.CaptureGenreCompleteTargetData(),
				listConstructor = (int x)=>new List<President.Models.CaptureGenreCompleteTargetData>(x),
				type = typeof(President.Models.CaptureGenreCompleteTargetData)
		};
		typeTable[205] = new ClassInfo() {
				constructor = ()=>new President.Models.CaptureAllCompleteTargetData(),
				listConstructor = (int x)=>new List<President.Models.CaptureAllCompleteTargetData>(x),
				type = typeof(President.Models.CaptureAllCompleteTargetData)
		};
		// Id 206 is what the AreaAbilityModel entry below picks for "NONE", for integer 0 and as
		// its default.
		typeTable[206] = new ClassInfo() {
				constructor = ()=>new President.Models.NoneAreaAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.NoneAreaAbilityModel>(x),
				type = typeof(President.Models.NoneAreaAbilityModel)
		};
		// AreaAbilityModel entry, keyed on the field named "type". Its two maps give the same ids
		// in the same order, so the string "METEORITE" and the integer 3 both lead to 210,
		// MeteoriteAbilityModel. Ids 208 to 211 are assigned after this entry, which the maps
		// allow because they hold only id numbers, not the entries themselves.
		typeTable[207] = new SubClassInfo() {
				type = typeof(President.Models.AreaAbilityModel),
				constructor = ()=>new President.Models.AreaAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.AreaAbilityModel>(x),
				fieldName = "type",
				defaultTypeId = 206,
				stringToTypeId = new Dictionary<string, int> {{"NONE", 206},{"BUYOUT_PRICE_CHANGE", 208},{"COLLECT_LOGOUT_COIN_COMMERCE", 209},{"METEORITE", 210},{"MOVE_PRICE_CHANGE", 211}},
				intToTypeId = new Dictionary<int, int> {{0, 206},{1, 208},{2, 209},{3, 210},{4, 211}},
		};
		typeTable[208] = new ClassInfo() {
				constructor = ()=>new President.Models.ChangeBuyoutRateAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.ChangeBuyoutRateAbilityModel>(x),
				type = typeof(President.Models.ChangeBuyoutRateAbilityModel)
		};
		typeTable[209] = new ClassInfo() {
				constructor = ()=>new President.Models.ContractMerchantAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.ContractMerchantAbilityModel>(x),
				type = typeof(President.Models.ContractMerchantAbilityModel)
		};
		typeTable[210] = new ClassInfo() {
				constructor = ()=>new President.Models.MeteoriteAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.MeteoriteAbilityModel>(x),
				type = typeof(President.Models.MeteoriteAbilityModel)
		};
		typeTable[211] = new ClassInfo() {
				constructor = ()=>new President.Models.MovePriceChangeAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.MovePriceChangeAbilityModel>(x),
				type = typeof(President.Models.MovePriceChangeAbilityModel)
		};
		// RectArea at 212 is not named by any map in this file.
		typeTable[212] = new ClassInfo() {
				constructor = ()=>new President.Models.RectArea(),
				listConstructor = (int x)=>new List<President.Models.RectArea>(x),
				type = typeof(President.Models.RectArea)
		};
		// Ids 213 to 218 hold the types from the President.Models.abilities namespace, and none of
		// them appears in a map here.
		typeTable[213] = new ClassInfo() {
				constructor = ()=>new President.Models.abilities.HappeningAbility(),
				listConstructor = (int x)=>new List<President.Models.abilities.HappeningAbility>(x),
				type = typeof(President.Models.abilities.HappeningAbility)
		};
		typeTable[214] = new ClassInfo() {
				constructor = ()=>new President.Models.abilities.CollectCoinAbility(),
				listConstructor = (int x)=>new List<President.Models.abilities.CollectCoinAbility>(x),
				type = typeof(President.Models.abilities.CollectCoinAbility)
		};
		typeTable[215] = new ClassInfo() {
				constructor = ()=>new President.Models.abilities.CollectItemAbility(),
				listConstructor = (int x)=>new List<President.Models.abilities.CollectItemAbility>(x),
				type = typeof(President.Models.abilities.CollectItemAbility)
		};
		typeTable[216] = new ClassInfo() {
				constructor = ()=>new President.Models.abilities.AttackHeadOfficeAbility(),
				listConstructor = (int x)=>new List<President.Models.abilities.AttackHeadOfficeAbility>(x),
				type = typeof(President.Models.abilities.AttackHeadOfficeAbility)
		};
		typeTable[217] = new ClassInfo() {
				constructor = ()=>new President.Models.abilities.AttackAroundDefenseBuildingAbility(),
				listConstructor = (int x)=>new List<President.Models.abilities.AttackAroundDefenseBuildingAbility>(x),
				type = typeof(President.Models.abilities.AttackAroundDefenseBuildingAbility)
		};
		typeTable[218] = new ClassInfo() {
				constructor = ()=>new President.Models.abilities.DefenderAbility(),
				listConstructor = (int x)=>new List<President.Models.abilities.DefenderAbility>(x),
				type = typeof(President.Models.abilities.DefenderAbility)
		};
		// Id 219 is the "NONE", integer 0 and default case of the BuildingAbilityModel entry at
		// 220, which is registered in RegisterTypeTable11.
		typeTable[219] = new ClassInfo() {
				constructor = ()=>new President.Models.NoneAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.NoneAbilityModel>(x),
				type = typeof(President.Models.NoneAbilityModel)
		};
	}
	/// <summary>
	/// Registers ids 220 to 239. Entry 220 names id 219 from RegisterTypeTable10 as its default, so
	/// both methods must run before its ids are resolved.
	/// </summary>
	static void RegisterTypeTable11() {
		// Unlike the area table, the integers here do not follow the order of the strings. For
		// example, integer 1 and "BROKEN" both give 229, and integer 5 and
		// "HIGH_SPEED_COLLECT_COIN" both give 223. Ids 221, 222 and 228 are not listed in either
		// map. If a value is edited in one map but not the other, a name and its number will lead
		// to different types.
		typeTable[220] = new SubClassInfo() {
				type = typeof(President.Models.BuildingAbilityModel),
				constructor = ()=>new President.Models.BuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.BuildingAbilityModel>(x),
				fieldName = "type",
				defaultTypeId = 219,
				stringToTypeId = new Dictionary<string, int> {{"NONE", 219},{"HIGH_SPEED_COLLECT_COIN", 223},{"FIRE", 224},{"MONSTER_BROKEN", 225},{"MONSTER_HALF_BROKEN", 226},{"AUTO_COLLECT_OTHER", 227},{"BROKEN", 229},{"DEFENSE_BUILDING", 230},{"GENERATE_ATTACKER", 231}},
				intToTypeId = new Dictionary<int, int> {{0, 219},{5, 223},{2, 224},{3, 225},{4, 226},{6, 227},{1, 229},{7, 230},{8, 231}},
		};
		// Ids 221 and 222 are registered here but are not targets of the map at 220.
		typeTable[221] = new ClassInfo() {
				constructor = ()=>new President.Models.NotAvailableBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.NotAvailableBuildingAbilityModel>(x),
				type = typeof(President.Models.NotAvailableBuildingAbilityModel)
		};
		typeTable[222] = new ClassInfo() {
				constructor = ()=>new President.Models.RepairableAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.RepairableAbilityModel>(x),
				type = typeof(President.Models.RepairableAbilityModel)
		};
		typeTable[223] = new ClassInfo() {
				constructor = ()=>new President.Models.HighSpeedCollectAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.HighSpeedCollectAbilityModel>(x),
				type = typeof(President.Models.HighSpeedCollectAbilityModel)
		};
		typeTable[224] = new ClassInfo() {
				constructor = ()=>new President.Models.FireBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.FireBuildingAbilityModel>(x),
				type = typeof(President.Models.FireBuildingAbilityModel)
		};
		typeTable[225] = new ClassInfo() {
				constructor = ()=>new President.Models.MonsterBrokenBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.MonsterBrokenBuildingAbilityModel>(x),
				type = typeof(President.Models.MonsterBrokenBuildingAbilityModel)
		};
		typeTable[226] = new ClassInfo() {
				constructor = ()=>new President.Models.MonsterHalfBrokenBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.MonsterHalfBrokenBuildingAbilityModel>(x),
				type = typeof(President.Models.MonsterHalfBrokenBuildingAbilityModel)
		};
		typeTable[227] = new ClassInfo() {
				constructor = ()=>new President.Models.AutoCollectOtherBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.AutoCollectOtherBuildingAbilityModel>(x),
				type = typeof(President.Models.AutoCollectOtherBuildingAbilityModel)
		};
		// AttackerBuildingAbilityModel at 228 is not named in the map at 220. "GENERATE_ATTACKER"
		// and integer 8 lead to 231 instead.
		typeTable[228] = new ClassInfo() {
				constructor = ()=>new President.Models.AttackerBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.AttackerBuildingAbilityModel>(x),
				type = typeof(President.Models.AttackerBuildingAbilityModel)
		};
		typeTable[229] = new ClassInfo() {
				constructor = ()=>new President.Models.BrokenBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.BrokenBuildingAbilityModel>(x),
				type = typeof(President.Models.BrokenBuildingAbilityModel)
		};
		typeTable[230] = new ClassInfo() {
				constructor = ()=>new President.Models.DefenseBuildingAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.DefenseBuildingAbilityModel>(x),
				type = typeof(President.Models.DefenseBuildingAbilityModel)
		};
		typeTable[231] = new ClassInfo() {
				constructor = ()=>new President.Models.GenerateAttackerAbilityModel(),
				listConstructor = (int x)=>new List<President.Models.GenerateAttackerAbilityModel>(x),
				type = typeof(President.Models.GenerateAttackerAbilityModel)
		};
		// BuildingModel at 232 is what the BaseBuildingModel entry at 234 picks for "USER" or
		// integer 2.
		typeTable[232] = new ClassInfo() {
				constructor = ()=>new President.Models.BuildingModel(),
				listConstructor = (int x)=>new List<President.Models.BuildingModel>(x),
				type = typeof(President.Models.BuildingModel)
		};
		// NoneBuildingModel at 233 is the "NONE", integer 0 and default case for the entry at 234.
		typeTable[233] = new ClassInfo() {
				constructor = ()=>new President.Models.NoneBuildingModel(),
				listConstructor = (int x)=>new List<President.Models.NoneBuildingModel>(x),
				type = typeof(President.Models.NoneBuildingModel)
		};
		// BaseBuildingModel entry: "NONE" or 0 gives 233, "OBJECT" or 1 gives 235,
		// BlankBuildingModel, and "USER" or 2 gives 232. Its mapped ids lie on both sides of its
		// own id 234, which works because the maps store only numbers.
		typeTable[234] = new SubClassInfo() {
				type = typeof(President.Models.BaseBuildingModel),
				constructor = ()=>new President.Models.BaseBuildingModel(),
				listConstructor = (int x)=>new List<President.Models.BaseBuildingModel>(x),
				fieldName = "type",
				defaultTypeId = 233,
				stringToTypeId = new Dictionary<string, int> {{"USER", 232},{"NONE", 233},{"OBJECT", 235}},
				intToTypeId = new Dictionary<int, int> {{2, 232},{0, 233},{1, 235}},
		};
		typeTable[235] = new ClassInfo() {
				constructor = ()=>new President.Models.BlankBuildingModel(),
				listConstructor = (int x)=>new List<President.Models.BlankBuildingModel>(x),
				type = typeof(President.Models.BlankBuildingModel)
		};
		// NoneBuildingPromotionModel at 236 is the "NONE", integer 0 and default case for the
		// promotion entry at 237.
		typeTable[236] = new ClassInfo() {
				constructor = ()=>new President.Models.NoneBuildingPromotionModel(),
				listConstructor = (int x)=>new List<President.Models.NoneBuildingPromotionModel>(x),
				type = typeof(President.Models.NoneBuildingPromotionModel)
		};
		// BuildingPromotionModel entry: "NONE" or 0 gives 236, "PROMOTION" or 1 gives 239,
		// NormalBuildingPromotionModel, and "LEVEL_UP" or 2 gives 238. Its own factory returns
		// null instead of a new instance, unlike the other three SubClassInfo entries. Its list
		// factory still builds a List<BuildingPromotionModel>, which can hold any of the mapped
		// promotion types.
		typeTable[237] = new SubClassInfo() {
				type = typeof(President.Models.BuildingPromotionModel),
				constructor = ()=>null,
				listConstructor = (int x)=>new List<President.Models.BuildingPromotionModel>(x),
				fieldName = "type",
				defaultTypeId = 236,
				stringToTypeId = new Dictionary<string, int> {{"NONE", 236},{"LEVEL_UP", 238},{"PROMOTION", 239}},
				intToTypeId = new Dictionary<int, int> {{0, 236},{2, 238},{1, 239}},
		};
		// LevelUpPromotionModel at 238 is picked by "LEVEL_UP" or integer 2 in the entry at 237.
		typeTable[238] = new ClassInfo() {
				constructor = ()=>new President.Models.LevelUpPromotionModel(),
				listConstructor = (int x)=>new List<President.Models.LevelUpPromotionModel>(x),
				type = typeof(President.Models.LevelUpPromotionModel)
		};
		typeTable[239] = new ClassInfo() {
				constructor = ()=>new President.Models.NormalBuildingPromotionModel(),
				listConstructor = (int x)=>new List<President.Models.NormalBuildingPromotionModel>(x),
				type = typeof(President.Models.NormalBuildingPromotionModel)
		};
	}
}
}
