/*
 * Fills slots 460 through 499 of the static typeTable array shared by the partial
 * StaticObjSerializer class. Each slot pairs a model type with a delegate that creates an instance
 * and a delegate that creates an empty typed list of a requested capacity. RegisterTypeTable23
 * writes slots 460 to 479 and RegisterTypeTable24 writes slots 480 to 499, so typeTable must
 * already hold at least 500 elements or the first out-of-range assignment throws
 * IndexOutOfRangeException. Four slots hold SubClassInfo entries for the Strategy, Present,
 * Reservation and Reward base types. Each of these names a field called "type" and carries
 * dictionaries whose values are indexes of other slots in this same table, so moving a
 * registration to another index redirects any mapping that points at it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace President
{
    public partial class StaticObjSerializer
    {
		/// <summary>
		/// Writes twenty entries, slots 460 to 479; calling it again only replaces those slots with
		/// equivalent new objects.
		/// </summary>
		static void RegisterTypeTable23 ()
		{
			// Every ClassInfo here follows one pattern: constructor calls the parameterless
			// constructor, and listConstructor passes x as the initial capacity of List<T>, so x
			// of zero gives an empty list with nothing reserved and a negative x makes List<T>
			// throw ArgumentOutOfRangeException.
			typeTable [460] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Monsters(); },
				listConstructor = (int x) => { return new List<President.Models.Monsters>(x); },
				type = typeof (President.Models.Monsters)
			};
			typeTable [461] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.MultiAreas(); },
				listConstructor = (int x) => { return new List<President.Models.MultiAreas>(x); },
				type = typeof (President.Models.MultiAreas)
			};
			typeTable [462] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Presents(); },
				listConstructor = (int x) => { return new List<President.Models.Presents>(x); },
				type = typeof (President.Models.Presents)
			};
			typeTable [463] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Shippings(); },
				listConstructor = (int x) => { return new List<President.Models.Shippings>(x); },
				type = typeof (President.Models.Shippings)
			};
			typeTable [464] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.StorageBuildings(); },
				listConstructor = (int x) => { return new List<President.Models.StorageBuildings>(x); },
				type = typeof (President.Models.StorageBuildings)
			};
			typeTable [465] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Teams(); },
				listConstructor = (int x) => { return new List<President.Models.Teams>(x); },
				type = typeof (President.Models.Teams)
			};
			typeTable [466] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Managers.LockedBuildingModel(); },
				listConstructor = (int x) => { return new List<President.Models.Managers.LockedBuildingModel>(x); },
				type = typeof (President.Models.Managers.LockedBuildingModel)
			};
			typeTable [467] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Users(); },
				listConstructor = (int x) => { return new List<President.Models.Users>(x); },
				type = typeof (President.Models.Users)
			};
			typeTable [468] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.MobMessageModel(); },
				listConstructor = (int x) => { return new List<President.Models.MobMessageModel>(x); },
				type = typeof (President.Models.MobMessageModel)
			};
			// Slots 469 to 474 hold the six concrete Npc strategy classes; none of them appears as
			// a value in the dictionaries of the Strategy entry at slot 475.
			typeTable [469] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Npc.CollectStrategy(); },
				listConstructor = (int x) => { return new List<President.Models.Npc.CollectStrategy>(x); },
				type = typeof (President.Models.Npc.CollectStrategy)
			};
			typeTable [470] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Npc.CompleteStrategy(); },
				listConstructor = (int x) => { return new List<President.Models.Npc.CompleteStrategy>(x); },
				type = typeof (President.Models.Npc.CompleteStrategy)
			};
			typeTable [471] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Npc.ConnectRoadStrategy(); },
				listConstructor = (int x) => { return new List<President.Models.Npc.ConnectRoadStrategy>(x); },
				type = typeof (President.Models.Npc.ConnectRoadStrategy)
			};
			typeTable [472] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Npc.MoveUnsuppliedBuildingStrategy(); },
				listConstructor = (int x) => { return new List<President.Models.Npc.MoveUnsuppliedBuildingStrategy>(x); },
				type = typeof (President.Models.Npc.MoveUnsuppliedBuildingStrategy)
			};
			typeTable [473] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Npc.OpenRoadStrategy(); },
				listConstructor = (int x) => { return new List<President.Models.Npc.OpenRoadStrategy>(x); },
				type = typeof (President.Models.Npc.OpenRoadStrategy)
			};
			typeTable [474] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Npc.RandomPlotStrategy(); },
				listConstructor = (int x) => { return new List<President.Models.Npc.RandomPlotStrategy>(x); },
				type = typeof (President.Models.Npc.RandomPlotStrategy)
			};
			// Both maps of the Strategy entry are empty and defaultTypeId is 475, this slot
			// itself, whose constructor returns null; so no key in these maps points to the
			// concrete strategies at 469 to 474.
			typeTable [475] = new StaticObjSerializer.SubClassInfo () {
				type = typeof (President.Models.Npc.Strategy),
				constructor = () => { return null; },
				listConstructor = (int x) => { return new List<President.Models.Npc.Strategy>(x); },
				fieldName = "type",
				defaultTypeId = 475,
				stringToTypeId = new Dictionary<string, int> (),
				intToTypeId = new Dictionary<int, int> ()
			};
			// Slots 476 to 481 are the concrete Present classes that the Present entry at 483 maps
			// to; they span both methods, with 480 and 481 written by RegisterTypeTable24.
			typeTable [476] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.NonePresent(); },
				listConstructor = (int x) => { return new List<President.Models.NonePresent>(x); },
				type = typeof (President.Models.NonePresent)
			};
			typeTable [477] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.BuildingPresent(); },
				listConstructor = (int x) => { return new List<President.Models.BuildingPresent>(x); },
				type = typeof (President.Models.BuildingPresent)
			};
			typeTable [478] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.ItemPresent(); },
				listConstructor = (int x) => { return new List<President.Models.ItemPresent>(x); },
				type = typeof (President.Models.ItemPresent)
			};
			typeTable [479] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.CoinPresent(); },
				listConstructor = (int x) => { return new List<President.Models.CoinPresent>(x); },
				type = typeof (President.Models.CoinPresent)
			};
		}
		/// <summary>
		/// Writes slots 480 to 499, including three of the four SubClassInfo entries in this file.
		/// </summary>
		static void RegisterTypeTable24 ()
		{
			typeTable [480] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.GoldPresent(); },
				listConstructor = (int x) => { return new List<President.Models.GoldPresent>(x); },
				type = typeof (President.Models.GoldPresent)
			};
			typeTable [481] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.PointPresent(); },
				listConstructor = (int x) => { return new List<President.Models.PointPresent>(x); },
				type = typeof (President.Models.PointPresent)
			};
			// IdPresent gets a constructor that returns null while its listConstructor still
			// builds a List<IdPresent>; slot 482 is not a value in either map of the Present entry
			// at 483.
			typeTable [482] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return null; },
				listConstructor = (int x) => { return new List<President.Models.IdPresent>(x); },
				type = typeof (President.Models.IdPresent)
			};
			// Present maps names and integers in parallel, NONE with 0 through POINT with 5, onto
			// slots 476 to 481 in order, and defaultTypeId is 476, the same slot as NONE and 0.
			// Example: integer 4 gives intToTypeId[4] = 480, and typeTable[480] constructs a
			// GoldPresent. The string dictionary uses the default case-sensitive comparer, so
			// "gold" is not a key.
			typeTable [483] = new StaticObjSerializer.SubClassInfo () {
				type = typeof (President.Models.Present),
				constructor = () => { return null; },
				listConstructor = (int x) => { return new List<President.Models.Present>(x); },
				fieldName = "type",
				defaultTypeId = 476,
				stringToTypeId = new Dictionary<string, int> () {
					{"NONE",476},
					{"BUILDING",477},
					{"ITEM",478},
					{"COIN",479},
					{"GOLD",480},
					{"POINT",481}
				},
				intToTypeId = new Dictionary<int, int> () {
					{0,476},
					{1,477},
					{2,478},
					{3,479},
					{4,480},
					{5,481}
				}
			};
			// CoinReservation sits at 484, before its base at 485, while NoneReservation sits
			// after it at 486; because the maps hold only slot numbers, the base entry can name
			// 486 before that slot is assigned.
			typeTable [484] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.CoinReservation(); },
				listConstructor = (int x) => { return new List<President.Models.CoinReservation>(x); },
				type = typeof (President.Models.CoinReservation)
			};
			// Unlike the other three SubClassInfo entries here, Reservation's constructor returns
			// a real Reservation instance rather than null. Its codes do not follow slot order:
			// "COIN" and 1 go to 484, while "NONE" and 0 go to 486, which is also defaultTypeId.
			// Example: integer 1 gives intToTypeId[1] = 484, which constructs a CoinReservation.
			typeTable [485] = new StaticObjSerializer.SubClassInfo () {
				type = typeof (President.Models.Reservation),
				constructor = () => { return new President.Models.Reservation(); },
				listConstructor = (int x) => { return new List<President.Models.Reservation>(x); },
				fieldName = "type",
				defaultTypeId = 486,
				stringToTypeId = new Dictionary<string, int> () {
					{"COIN",484},
					{"NONE",486}
				},
				intToTypeId = new Dictionary<int, int> () {
					{1,484},
					{0,486}
				}
			};
			typeTable [486] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.NoneReservation(); },
				listConstructor = (int x) => { return new List<President.Models.NoneReservation>(x); },
				type = typeof (President.Models.NoneReservation)
			};
			// Slots 487 to 495 are the nine concrete Reward classes, and each is the target of
			// exactly one string key and one integer key in the Reward entry at 496.
			typeTable [487] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.NoneReward(); },
				listConstructor = (int x) => { return new List<President.Models.NoneReward>(x); },
				type = typeof (President.Models.NoneReward)
			};
			typeTable [488] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.CoinReward(); },
				listConstructor = (int x) => { return new List<President.Models.CoinReward>(x); },
				type = typeof (President.Models.CoinReward)
			};
			typeTable [489] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.GoldReward(); },
				listConstructor = (int x) => { return new List<President.Models.GoldReward>(x); },
				type = typeof (President.Models.GoldReward)
			};
			typeTable [490] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.BattlePointReward(); },
				listConstructor = (int x) => { return new List<President.Models.BattlePointReward>(x); },
				type = typeof (President.Models.BattlePointReward)
			};
			typeTable [491] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.DevelopmentPointReward(); },
				listConstructor = (int x) => { return new List<President.Models.DevelopmentPointReward>(x); },
				type = typeof (President.Models.DevelopmentPointReward)
			};
			typeTable [492] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.BuildingReward(); },
				listConstructor = (int x) => { return new List<President.Models.BuildingReward>(x); },
				type = typeof (President.Models.BuildingReward)
			};
			typeTable [493] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.ItemReward(); },
				listConstructor = (int x) => { return new List<President.Models.ItemReward>(x); },
				type = typeof (President.Models.ItemReward)
			};
			typeTable [494] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.StaffReward(); },
				listConstructor = (int x) => { return new List<President.Models.StaffReward>(x); },
				type = typeof (President.Models.StaffReward)
			};
			typeTable [495] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.PictureReward(); },
				listConstructor = (int x) => { return new List<President.Models.PictureReward>(x); },
				type = typeof (President.Models.PictureReward)
			};
			// Reward's integer codes follow neither slot order nor the order of the string map:
			// NONE 0, BUILDING 1, ITEM 2, COIN 3, GOLD 4, POINT 5, STAFF 6, DEVELOPMENT_POINT 7,
			// PICTURE 8. Example: integer 7 gives intToTypeId[7] = 491, a DevelopmentPointReward,
			// and "STAFF" gives 494, a StaffReward. "POINT" and 5 lead to BattlePointReward at
			// 490. Present and Reward both use "COIN" but reach different slots, 479 and 488,
			// because each base entry owns its dictionaries. When changing a code, keep the string
			// and integer keys for a slot in step.
			typeTable [496] = new StaticObjSerializer.SubClassInfo () {
				type = typeof (President.Models.Reward),
				constructor = () => { return null; },
				listConstructor = (int x) => { return new List<President.Models.Reward>(x); },
				fieldName = "type",
				defaultTypeId = 487,
				stringToTypeId = new Dictionary<string, int> () {
					{"NONE",487},
					{"COIN",488},
					{"GOLD",489},
					{"POINT",490},
					{"DEVELOPMENT_POINT",491},
					{"BUILDING",492},
					{"ITEM",493},
					{"STAFF",494},
					{"PICTURE",495}
				},
				intToTypeId = new Dictionary<int, int> () {
					{0,487},
					{3,488},
					{4,489},
					{5,490},
					{7,491},
					{1,492},
					{2,493},
					{6,494},
					{8,495}
				}
			};
			// Slots 497 to 499 are plain entries that no SubClassInfo in this file points to; they
			// are built directly through their parameterless constructors.
			typeTable [497] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.ScalableTimeSpan(); },
				listConstructor = (int x) => { return new List<President.Models.ScalableTimeSpan>(x); },
				type = typeof (President.Models.ScalableTimeSpan)
			};
			typeTable [498] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.LangPack(); },
				listConstructor = (int x) => { return new List<President.Models.LangPack>(x); },
				type = typeof (President.Models.LangPack)
			};
			// Slot 499 is the highest index written here, so this assignment is the one that needs
			// typeTable to have a length of at least 500.
			typeTable [499] = new StaticObjSerializer.ClassInfo () {
				constructor = () => { return new President.Models.Skills.DummyBuildingActiveSkill(); },
				listConstructor = (int x) => { return new List<President.Models.Skills.DummyBuildingActiveSkill>(x); },
				type = typeof (President.Models.Skills.DummyBuildingActiveSkill)
			};
		}
    }
}
