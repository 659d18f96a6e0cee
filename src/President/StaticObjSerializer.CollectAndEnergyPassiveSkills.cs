/*
 * Fills slots 540 to 579 of the shared typeTable, which this partial class holds, with ClassInfo
 * records that tie each number to one passive-skill model type. Each record carries a
 * parameterless factory for a single instance, a factory that wraps its argument in a List of that
 * exact type, and the Type object itself. RegisterTypeTable27 writes 540 to 559 and
 * RegisterTypeTable28 writes 560 to 579, so together they cover one unbroken run of forty numbers.
 * Neither method reads the table, so their order relative to each other doesn't matter, but a
 * lookup in this range finds nothing until the method owning that number has run.
 */
using System.Collections.Generic;

namespace President {
public partial class StaticObjSerializer {

	/// <summary>
	/// Writes the twenty numbers 540 through 559, one brace block per entry. Each subscript pairs a
	/// fixed number with a type, so moving a type to another number, or reusing a number, changes
	/// which class that number yields for any code that looks it up. Assigning by subscript
	/// replaces whatever entry already sat under that number.
	/// </summary>
	static void RegisterTypeTable27() {
		{
			// constructor calls the type's parameterless constructor to make a fresh instance.
			// listConstructor hands x straight to the List constructor, so what x may be (a
			// capacity or a sequence of items) is whatever List of that type accepts.
			typeTable[540] = new ClassInfo {
				constructor = () => new President.Models.Skills.AreaCollectCoinCapacityUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.AreaCollectCoinCapacityUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.AreaCollectCoinCapacityUpPassiveSkill),
			};
		}
		{
			typeTable[541] = new ClassInfo {
				constructor = () => new President.Models.Skills.AreaCollectCoinCapacityDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.AreaCollectCoinCapacityDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.AreaCollectCoinCapacityDownPassiveSkill),
			};
		}
		{
			// From here on, several types live in the Skills.Passive namespace instead of Skills
			// directly. The same full name must appear in all three members, or the factories
			// would build objects that disagree with the recorded type.
			typeTable[542] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.AttackDefenseBuildingPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.AttackDefenseBuildingPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.AttackDefenseBuildingPassiveSkill),
			};
		}
		{
			typeTable[543] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.AttackDefensePassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.AttackDefensePassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.AttackDefensePassiveSkill),
			};
		}
		{
			typeTable[544] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.AttackMineDefenseBuildingPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.AttackMineDefenseBuildingPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.AttackMineDefenseBuildingPassiveSkill),
			};
		}
		{
			typeTable[545] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.AttackReportDefenseBuildingPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.AttackReportDefenseBuildingPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.AttackReportDefenseBuildingPassiveSkill),
			};
		}
		{
			// This entry's factory returns null instead of an instance, so a caller asking it for
			// a new object gets null, while listConstructor and type still work. The same holds
			// for 547, 552, 556, 561, 566, 573 and 578; every other number in the range builds a
			// real instance.
			typeTable[546] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.Passive.BuyoutSuccessRatePassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.BuyoutSuccessRatePassiveSkill),
			};
		}
		{
			// A second null factory in a row, whereas the Up and Down buyout variants at 548 to
			// 551 that follow each get a real constructor.
			typeTable[547] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.Passive.BuyoutPriceRatePassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.BuyoutPriceRatePassiveSkill),
			};
		}
		{
			// Here the Down variant takes the lower number, 548, and Up the higher, 549; the
			// numbers only label types and imply no dependency between them.
			typeTable[548] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.BuyoutSuccessRateDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.BuyoutSuccessRateDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.BuyoutSuccessRateDownPassiveSkill),
			};
		}
		{
			typeTable[549] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.BuyoutSuccessRateUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.BuyoutSuccessRateUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.BuyoutSuccessRateUpPassiveSkill),
			};
		}
		{
			typeTable[550] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.AvailableBuyoutPriceRateUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.AvailableBuyoutPriceRateUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.AvailableBuyoutPriceRateUpPassiveSkill),
			};
		}
		{
			typeTable[551] = new ClassInfo {
				constructor = () => new President.Models.Skills.Passive.BuyoutPriceRateDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.Passive.BuyoutPriceRateDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.Passive.BuyoutPriceRateDownPassiveSkill),
			};
		}
		{
			// A null factory again, heading the casino group whose three variants at 553 to 555
			// can be constructed.
			typeTable[552] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.CasinoPassiveSkill>(x),
				type = typeof(President.Models.Skills.CasinoPassiveSkill),
			};
		}
		{
			typeTable[553] = new ClassInfo {
				constructor = () => new President.Models.Skills.CasinoExchangePassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CasinoExchangePassiveSkill>(x),
				type = typeof(President.Models.Skills.CasinoExchangePassiveSkill),
			};
		}
		{
			typeTable[554] = new ClassInfo {
				constructor = () => new President.Models.Skills.CasinoBetPvpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CasinoBetPvpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CasinoBetPvpPassiveSkill),
			};
		}
		{
			typeTable[555] = new ClassInfo {
				constructor = () => new President.Models.Skills.CasinoSlotPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CasinoSlotPassiveSkill>(x),
				type = typeof(President.Models.Skills.CasinoSlotPassiveSkill),
			};
		}
		{
			// A null factory starting the collect-coin-capacity group. Its constructible variants
			// sit at 557 (PersentUp), 558 (PersentDown), 559 (Up) and 560 (Down), so the group
			// spills over into RegisterTypeTable28.
			typeTable[556] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.CollectCoinCapacityPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinCapacityPassiveSkill),
			};
		}
		{
			typeTable[557] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinCapacityPersentUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinCapacityPersentUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinCapacityPersentUpPassiveSkill),
			};
		}
		{
			typeTable[558] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinCapacityPersentDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinCapacityPersentDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinCapacityPersentDownPassiveSkill),
			};
		}
		{
			// This is the last number this method writes; 560 is the first that
			// RegisterTypeTable28 writes, so there is no free number between the two methods
			// inside this range.
			typeTable[559] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinCapacityUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinCapacityUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinCapacityUpPassiveSkill),
			};
		}
	}

	/// <summary>
	/// Writes the twenty numbers 560 through 579 with the same three-member shape as
	/// RegisterTypeTable27, starting with the tail of the coin-capacity group.
	/// </summary>
	static void RegisterTypeTable28() {
		{
			typeTable[560] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinCapacityDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinCapacityDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinCapacityDownPassiveSkill),
			};
		}
		{
			// The null-factory entry of the collect-coin-speed group, followed by its
			// constructible PersentUp, PersentDown, Up and Down variants at 562 to 565.
			typeTable[561] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.CollectCoinSpeedPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinSpeedPassiveSkill),
			};
		}
		{
			typeTable[562] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinSpeedPersentUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinSpeedPersentUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinSpeedPersentUpPassiveSkill),
			};
		}
		{
			typeTable[563] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinSpeedPersentDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinSpeedPersentDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinSpeedPersentDownPassiveSkill),
			};
		}
		{
			typeTable[564] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinSpeedUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinSpeedUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinSpeedUpPassiveSkill),
			};
		}
		{
			typeTable[565] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectCoinSpeedDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectCoinSpeedDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectCoinSpeedDownPassiveSkill),
			};
		}
		{
			// The null-factory entry of the collect-item group; 567 and 568 hold its Persent
			// variants and 569 and 570 its Count variants, all constructible.
			typeTable[566] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.CollectItemPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectItemPassiveSkill),
			};
		}
		{
			typeTable[567] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectItemPersentUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectItemPersentUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectItemPersentUpPassiveSkill),
			};
		}
		{
			typeTable[568] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectItemPersentDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectItemPersentDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectItemPersentDownPassiveSkill),
			};
		}
		{
			typeTable[569] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectItemCountUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectItemCountUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectItemCountUpPassiveSkill),
			};
		}
		{
			typeTable[570] = new ClassInfo {
				constructor = () => new President.Models.Skills.CollectItemCountDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.CollectItemCountDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.CollectItemCountDownPassiveSkill),
			};
		}
		{
			// 571 and 572 stand outside the grouped families, and both have real factories, so
			// asking either number for an instance yields an object rather than null.
			typeTable[571] = new ClassInfo {
				constructor = () => new President.Models.Skills.DummyPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.DummyPassiveSkill>(x),
				type = typeof(President.Models.Skills.DummyPassiveSkill),
			};
		}
		{
			typeTable[572] = new ClassInfo {
				constructor = () => new President.Models.Skills.NonePassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.NonePassiveSkill>(x),
				type = typeof(President.Models.Skills.NonePassiveSkill),
			};
		}
		{
			// The null-factory entry of the electric energy group, followed by PersentUp,
			// PersentDown, CountUp and CountDown at 574 to 577.
			typeTable[573] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.EnergyElectricPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyElectricPassiveSkill),
			};
		}
		{
			typeTable[574] = new ClassInfo {
				constructor = () => new President.Models.Skills.EnergyElectricPersentUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.EnergyElectricPersentUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyElectricPersentUpPassiveSkill),
			};
		}
		{
			typeTable[575] = new ClassInfo {
				constructor = () => new President.Models.Skills.EnergyElectricPersentDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.EnergyElectricPersentDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyElectricPersentDownPassiveSkill),
			};
		}
		{
			typeTable[576] = new ClassInfo {
				constructor = () => new President.Models.Skills.EnergyElectricCountUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.EnergyElectricCountUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyElectricCountUpPassiveSkill),
			};
		}
		{
			typeTable[577] = new ClassInfo {
				constructor = () => new President.Models.Skills.EnergyElectricCountDownPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.EnergyElectricCountDownPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyElectricCountDownPassiveSkill),
			};
		}
		{
			// The null-factory entry of the water energy group; only one of its variants, at 579,
			// falls inside the range these two methods write.
			typeTable[578] = new ClassInfo {
				constructor = () => null,
				listConstructor = x => new List<President.Models.Skills.EnergyWaterPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyWaterPassiveSkill),
			};
		}
		{
			// 579 is the highest number either method writes, closing the run that began at 540.
			typeTable[579] = new ClassInfo {
				constructor = () => new President.Models.Skills.EnergyWaterPersentUpPassiveSkill(),
				listConstructor = x => new List<President.Models.Skills.EnergyWaterPersentUpPassiveSkill>(x),
				type = typeof(President.Models.Skills.EnergyWaterPersentUpPassiveSkill),
			};
		}
	}
}
}
