/*
 * Fills forty consecutive slots of the shared static typeTable, indices 580 to 619, with ClassInfo
 * records for passive-skill model types. Each record bundles three things: a parameterless factory
 * for one instance, a factory that builds a typed List of that class from its argument, and the
 * Type object itself. RegisterTypeTable29 writes slots 580 to 599 and RegisterTypeTable30 writes
 * slots 600 to 619. Because the two ranges do not overlap, the methods can run in either order.
 * Each must run before any lookup in its range; until then those slots hold whatever typeTable had
 * before.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President{
	public partial class StaticObjSerializer {
		
		/// <summary>
		/// Writes twenty slots, 20 × 29 = 580 through 599, which matches the method number. Each
		/// assignment replaces any record already at that index. Moving a type to another number
		/// changes what every lookup by that number returns.
		/// </summary>
		static void RegisterTypeTable29 () {
			// The index is the only link between a number and a skill class here. Slot 580
			// therefore resolves to EnergyWaterPersentDownPassiveSkill for both single-instance
			// and list creation.
			typeTable[580]        = new ClassInfo { constructor = () => new Models.Skills.EnergyWaterPersentDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.EnergyWaterPersentDownPassiveSkill>(x), type = typeof(Models.Skills.EnergyWaterPersentDownPassiveSkill) };
			typeTable[581]        = new ClassInfo { constructor = () => new Models.Skills.EnergyWaterCountUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.EnergyWaterCountUpPassiveSkill>(x), type = typeof(Models.Skills.EnergyWaterCountUpPassiveSkill) };
			typeTable[582]        = new ClassInfo { constructor = () => new Models.Skills.EnergyWaterCountDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.EnergyWaterCountDownPassiveSkill>(x), type = typeof(Models.Skills.EnergyWaterCountDownPassiveSkill) };
			typeTable[583]        = new ClassInfo { constructor = () => new Models.Skills.EvolveBuildingPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.EvolveBuildingPassiveSkill>(x), type = typeof(Models.Skills.EvolveBuildingPassiveSkill) };
			// This type and MarketPassiveSkill at 595 come from the Models.Skills.Passive
			// namespace, while their neighbours come from Models.Skills. The full name in typeof
			// is what decides which class the slot describes.
			typeTable[584]        = new ClassInfo { constructor = () => new Models.Skills.Passive.HappeningPreventionPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.Passive.HappeningPreventionPassiveSkill>(x), type = typeof(Models.Skills.Passive.HappeningPreventionPassiveSkill) };
			// The constructor here returns null instead of an instance. A caller that builds an
			// object from slot 585 gets null and must handle it. The list factory and type are
			// still real, so lists of this class and type checks against it keep working.
			typeTable[585]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.ImpactareaPeoplePassiveSkill>(x), type = typeof(Models.Skills.ImpactareaPeoplePassiveSkill) };
			// Slots 586 and 587 pair with the null-constructor entry at 585. They are the CountUp
			// and CountDown variants, and each gets a working instance factory.
			typeTable[586]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaPeopleCountUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaPeopleCountUpPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaPeopleCountUpPassiveSkill) };
			typeTable[587]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaPeopleCountDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaPeopleCountDownPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaPeopleCountDownPassiveSkill) };
			// Slot 588 follows the same rule as 585: type and list factory are set, but asking for
			// a single instance yields null.
			typeTable[588]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.ImpactareaSpacePassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpacePassiveSkill) };
			typeTable[589]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaSpaceCountUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaSpaceCountUpPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpaceCountUpPassiveSkill) };
			typeTable[590]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaSpaceCountDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaSpaceCountDownPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpaceCountDownPassiveSkill) };
			// Slots 589 to 594 give the ImpactareaSpace family six variants with working
			// constructors: count, percent and plain up/down. They sit directly after the
			// null-constructor base entry at 588.
			typeTable[591]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaSpacePersentUpPassiveSkill(), 
			                                        listConstructor = x=>new List<Models.Skills.ImpactareaSpacePersentUpPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpacePersentUpPassiveSkill) };
			typeTable[592]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaSpacePersentDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaSpacePersentDownPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpacePersentDownPassiveSkill) };
			typeTable[593]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaSpaceUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaSpaceUpPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpaceUpPassiveSkill) };
			typeTable[594]        = new ClassInfo { constructor = () => new Models.Skills.ImpactareaSpaceDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ImpactareaSpaceDownPassiveSkill>(x), type = typeof(Models.Skills.ImpactareaSpaceDownPassiveSkill) };
			typeTable[595]        = new ClassInfo { constructor = () => new Models.Skills.Passive.MarketPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.Passive.MarketPassiveSkill>(x), type = typeof(Models.Skills.Passive.MarketPassiveSkill) };
			// Slot 596 again registers a class whose instance factory returns null. The four coin
			// variants in 597 to 600 that follow it do build objects.
			typeTable[596]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeCoinPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeCoinPassiveSkill) };
			typeTable[597]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeCoinUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeCoinUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeCoinUpPassiveSkill) };
			typeTable[598]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeCoinDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeCoinDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeCoinDownPassiveSkill) };
			// This is the last slot of this method. The Coin family continues at 600 in
			// RegisterTypeTable30, so its entries span both methods.
			typeTable[599]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill) };
		}

		/// <summary>
		/// Writes slots 600 through 619 (20 × 30 = 600, plus nineteen more). Like
		/// RegisterTypeTable29, it only assigns array elements and reads nothing back from the
		/// table.
		/// </summary>
		static void RegisterTypeTable30 () {
			// This entry completes the PlaceFieldTypeCoin set that starts at 596. Its percent-up
			// sibling is at 599 in the previous method.
			typeTable[600]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill(), 
			                                        listConstructor = x=>new List<Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill) };
			// This is a null-constructor entry for the Item family. Slot 601 yields null for a
			// single instance, while 602 to 605 construct their variants normally.
			typeTable[601]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeItemPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeItemPassiveSkill) };
			typeTable[602]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeItemUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeItemUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeItemUpPassiveSkill) };
			typeTable[603]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeItemDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeItemDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeItemDownPassiveSkill) };
			typeTable[604]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill) };
			// The spacing around => differs from the other lambdas, but the delegate does the same
			// thing: it builds a List of this class from x.
			typeTable[605]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill(), 
												    listConstructor = x => new List<Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill) };
			// Slots 606 and 607 both return null from the constructor. In total this file has
			// seven such entries: 585, 588, 596, 601, 606, 607 and 612.
			typeTable[606]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypePassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypePassiveSkill) };
			// Slot 607 heads the Water family. Slots 608 to 611 provide its up, down, percent-up
			// and percent-down variants, each with a real constructor.
			typeTable[607]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeWaterPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeWaterPassiveSkill) };
			typeTable[608]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeWaterUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeWaterUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeWaterUpPassiveSkill) };
			typeTable[609]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeWaterDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeWaterDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeWaterDownPassiveSkill) };
			typeTable[610]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill) };
			typeTable[611]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill) };
			// Slot 612 heads the Electricity family with a null constructor. Slots 613 to 616
			// follow with the same four-variant pattern as Water.
			typeTable[612]        = new ClassInfo { constructor = () => null, 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeElectricityPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeElectricityPassiveSkill) };
			typeTable[613]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill) };
			typeTable[614]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill) };
			typeTable[615]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill) };
			typeTable[616]        = new ClassInfo { constructor = () => new Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill>(x), type = typeof(Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill) };
			// From 617 to the end, each entry is a standalone skill class with a working
			// constructor. None of them belongs to a family headed by a null-constructor slot.
			typeTable[617]        = new ClassInfo { constructor = () => new Models.Skills.PlantItemPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.PlantItemPassiveSkill>(x), type = typeof(Models.Skills.PlantItemPassiveSkill) };
			typeTable[618]        = new ClassInfo { constructor = () => new Models.Skills.CreateSaboteurPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.CreateSaboteurPassiveSkill>(x), type = typeof(Models.Skills.CreateSaboteurPassiveSkill) };
			// Slot 619 is the highest index this file writes. A new type added after it needs an
			// index of 620 or more, or it will overwrite an existing mapping.
			typeTable[619]        = new ClassInfo { constructor = () => new Models.Skills.ReleaseActiveSkillPassiveSkill(), 
												    listConstructor = x=>new List<Models.Skills.ReleaseActiveSkillPassiveSkill>(x), type = typeof(Models.Skills.ReleaseActiveSkillPassiveSkill) };
		}

	}

}
