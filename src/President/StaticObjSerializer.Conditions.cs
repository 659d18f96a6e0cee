/*
 * Fills sixty consecutive slots of the shared static typeTable, numbers 280 through 339, and puts
 * in each slot a ClassInfo that ties that number to one condition model class. Every ClassInfo
 * holds three things: a constructor delegate that builds a new instance through the class's
 * parameterless constructor, a listConstructor delegate that passes its argument straight to the
 * matching List<T> constructor, and the Type object of the same class. The work is split into
 * three private static registration methods of twenty slots each. Their index ranges do not
 * overlap, so they can run in any order relative to one another. Each must still have run before
 * anything reads the slots it fills.
 */
using System.Collections.Generic;

namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Registers slots 280 to 299. Each assignment goes through the typeTable indexer, so a
		/// slot that already held an entry is replaced, not added to. Within this class no slot is
		/// written twice, because the ranges are 280–299 here and 300–319 and 320–339 in the two
		/// methods below.
		/// </summary>
		private static void RegisterTypeTable14()
		{
			// Slot 280 opens this block. The constructor lambda allocates a new SceneCondition on
			// every call instead of handing back a shared one, so each caller gets its own object
			// to fill. The listConstructor gives x to the List<SceneCondition> constructor, so the
			// list that comes back is typed to this exact class.
			typeTable[280] = new ClassInfo() {
				constructor = () => { return new President.Models.SceneCondition(); },
				listConstructor = x => { return new List<President.Models.SceneCondition>(x); },
				type = typeof(President.Models.SceneCondition)
			};
			// The number is the only thing that links a slot to its class. A lookup of 281 yields
			// CoinCondition's delegates and Type. If two numbers were swapped here, any code that
			// looks entries up by number would be paired with the other class, and nothing in this
			// registration would notice.
			typeTable[281] = new ClassInfo() {
				constructor = () => { return new President.Models.CoinCondition(); },
				listConstructor = x => { return new List<President.Models.CoinCondition>(x); },
				type = typeof(President.Models.CoinCondition)
			};
			typeTable[282] = new ClassInfo() {
				constructor = () => { return new President.Models.BattlePointCondition(); },
				listConstructor = x => { return new List<President.Models.BattlePointCondition>(x); },
				type = typeof(President.Models.BattlePointCondition)
			};
			typeTable[283] = new ClassInfo() {
				constructor = () => { return new President.Models.GoldCondition(); },
				listConstructor = x => { return new List<President.Models.GoldCondition>(x); },
				type = typeof(President.Models.GoldCondition)
			};
			// The three fields of an entry must all name the same class. If type said
			// ItemCondition while constructor built a different class, the Type reported for slot
			// 284 would disagree with the objects that slot produces.
			typeTable[284] = new ClassInfo() {
				constructor = () => { return new President.Models.ItemCondition(); },
				listConstructor = x => { return new List<President.Models.ItemCondition>(x); },
				type = typeof(President.Models.ItemCondition)
			};
			typeTable[285] = new ClassInfo() {
				constructor = () => { return new President.Models.PeopleCondition(); },
				listConstructor = x => { return new List<President.Models.PeopleCondition>(x); },
				type = typeof(President.Models.PeopleCondition)
			};
			typeTable[286] = new ClassInfo() {
				constructor = () => { return new President.Models.NoneCondition(); },
				listConstructor = x => { return new List<President.Models.NoneCondition>(x); },
				type = typeof(President.Models.NoneCondition)
			};
			// The entries are built with object-initializer syntax. ClassInfo's parameterless
			// constructor runs first, then the three listed fields are set, so any other field of
			// ClassInfo keeps whatever value that constructor leaves in it.
			typeTable[287] = new ClassInfo() {
				constructor = () => { return new President.Models.UnderValuePopulationCondition(); },
				listConstructor = x => { return new List<President.Models.UnderValuePopulationCondition>(x); },
				type = typeof(President.Models.UnderValuePopulationCondition)
			};
			typeTable[288] = new ClassInfo() {
				constructor = () => { return new President.Models.PeopleRangeCondition(); },
				listConstructor = x => { return new List<President.Models.PeopleRangeCondition>(x); },
				type = typeof(President.Models.PeopleRangeCondition)
			};
			typeTable[289] = new ClassInfo() {
				constructor = () => { return new President.Models.LevelCondition(); },
				listConstructor = x => { return new List<President.Models.LevelCondition>(x); },
				type = typeof(President.Models.LevelCondition)
			};
			typeTable[290] = new ClassInfo() {
				constructor = () => { return new President.Models.ElectricityCondition(); },
				listConstructor = x => { return new List<President.Models.ElectricityCondition>(x); },
				type = typeof(President.Models.ElectricityCondition)
			};
			typeTable[291] = new ClassInfo() {
				constructor = () => { return new President.Models.WaterCondition(); },
				listConstructor = x => { return new List<President.Models.WaterCondition>(x); },
				type = typeof(President.Models.WaterCondition)
			};
			typeTable[292] = new ClassInfo() {
				constructor = () => { return new President.Models.LandRangeCondition(); },
				listConstructor = x => { return new List<President.Models.LandRangeCondition>(x); },
				type = typeof(President.Models.LandRangeCondition)
			};
			// Slots 293, 294 and 295 hold three separate classes whose names share a prefix. Each
			// class has its own number and its own pair of delegates, so no slot shares a delegate
			// with another slot.
			typeTable[293] = new ClassInfo() {
				constructor = () => { return new President.Models.BuyoutCondition(); },
				listConstructor = x => { return new List<President.Models.BuyoutCondition>(x); },
				type = typeof(President.Models.BuyoutCondition)
			};
			typeTable[294] = new ClassInfo() {
				constructor = () => { return new President.Models.BuyoutBattleFirstCondition(); },
				listConstructor = x => { return new List<President.Models.BuyoutBattleFirstCondition>(x); },
				type = typeof(President.Models.BuyoutBattleFirstCondition)
			};
			typeTable[295] = new ClassInfo() {
				constructor = () => { return new President.Models.BuyoutBattleLastCondition(); },
				listConstructor = x => { return new List<President.Models.BuyoutBattleLastCondition>(x); },
				type = typeof(President.Models.BuyoutBattleLastCondition)
			};
			typeTable[296] = new ClassInfo() {
				constructor = () => { return new President.Models.ViewPageCondition(); },
				listConstructor = x => { return new List<President.Models.ViewPageCondition>(x); },
				type = typeof(President.Models.ViewPageCondition)
			};
			typeTable[297] = new ClassInfo() {
				constructor = () => { return new President.Models.LessWaterCondition(); },
				listConstructor = x => { return new List<President.Models.LessWaterCondition>(x); },
				type = typeof(President.Models.LessWaterCondition)
			};
			typeTable[298] = new ClassInfo() {
				constructor = () => { return new President.Models.LessElectricityCondition(); },
				listConstructor = x => { return new List<President.Models.LessElectricityCondition>(x); },
				type = typeof(President.Models.LessElectricityCondition)
			};
			// Slot 299 closes the first block. The next method starts at 300, so no number is
			// skipped between the two blocks.
			typeTable[299] = new ClassInfo() {
				constructor = () => { return new President.Models.LessResourcesCondition(); },
				listConstructor = x => { return new List<President.Models.LessResourcesCondition>(x); },
				type = typeof(President.Models.LessResourcesCondition)
			};
		}

		/// <summary>
		/// Registers slots 300 to 319, continuing directly after the 299 written above. Together
		/// the three methods leave no number between 280 and 339 unfilled.
		/// </summary>
		private static void RegisterTypeTable15()
		{
			typeTable[300] = new ClassInfo() {
				constructor = () => { return new President.Models.EnoughWaterCondition(); },
				listConstructor = x => { return new List<President.Models.EnoughWaterCondition>(x); },
				type = typeof(President.Models.EnoughWaterCondition)
			};
			typeTable[301] = new ClassInfo() {
				constructor = () => { return new President.Models.EnoughElectricityCondition(); },
				listConstructor = x => { return new List<President.Models.EnoughElectricityCondition>(x); },
				type = typeof(President.Models.EnoughElectricityCondition)
			};
			typeTable[302] = new ClassInfo() {
				constructor = () => { return new President.Models.EnoughResourcesCondition(); },
				listConstructor = x => { return new List<President.Models.EnoughResourcesCondition>(x); },
				type = typeof(President.Models.EnoughResourcesCondition)
			};
			typeTable[303] = new ClassInfo() {
				constructor = () => { return new President.Models.LessCoinCondition(); },
				listConstructor = x => { return new List<President.Models.LessCoinCondition>(x); },
				type = typeof(President.Models.LessCoinCondition)
			};
			// None of these lambdas capture a local variable or a field. Each delegate therefore
			// depends only on the class it names and gives the same kind of result however many
			// times, and from wherever, it is invoked.
			typeTable[304] = new ClassInfo() {
				constructor = () => { return new President.Models.HappeningCondition(); },
				listConstructor = x => { return new List<President.Models.HappeningCondition>(x); },
				type = typeof(President.Models.HappeningCondition)
			};
			typeTable[305] = new ClassInfo() {
				constructor = () => { return new President.Models.CreateHappeningCondition(); },
				listConstructor = x => { return new List<President.Models.CreateHappeningCondition>(x); },
				type = typeof(President.Models.CreateHappeningCondition)
			};
			typeTable[306] = new ClassInfo() {
				constructor = () => { return new President.Models.CompleteHappeningCondition(); },
				listConstructor = x => { return new List<President.Models.CompleteHappeningCondition>(x); },
				type = typeof(President.Models.CompleteHappeningCondition)
			};
			typeTable[307] = new ClassInfo() {
				constructor = () => { return new President.Models.ProductCondition(); },
				listConstructor = x => { return new List<President.Models.ProductCondition>(x); },
				type = typeof(President.Models.ProductCondition)
			};
			// Slots 307, 308 and 309 each hold their own class, in the same way as the
			// neighbouring group at 304 to 306. Entries that look alike still need distinct
			// numbers, because the number is the only key the table uses.
			typeTable[308] = new ClassInfo() {
				constructor = () => { return new President.Models.CreateProductCondition(); },
				listConstructor = x => { return new List<President.Models.CreateProductCondition>(x); },
				type = typeof(President.Models.CreateProductCondition)
			};
			typeTable[309] = new ClassInfo() {
				constructor = () => { return new President.Models.CompleteProductCondition(); },
				listConstructor = x => { return new List<President.Models.CompleteProductCondition>(x); },
				type = typeof(President.Models.CompleteProductCondition)
			};
			typeTable[310] = new ClassInfo() {
				constructor = () => { return new President.Models.FollowCondition(); },
				listConstructor = x => { return new List<President.Models.FollowCondition>(x); },
				type = typeof(President.Models.FollowCondition)
			};
			typeTable[311] = new ClassInfo() {
				constructor = () => { return new President.Models.SendGiftCondition(); },
				listConstructor = x => { return new List<President.Models.SendGiftCondition>(x); },
				type = typeof(President.Models.SendGiftCondition)
			};
			// Slot 312 is registered like every other slot. The constructor yields a new
			// NeverCondition on each call, and the list delegate yields a List<NeverCondition>,
			// with no special handling for this class.
			typeTable[312] = new ClassInfo() {
				constructor = () => { return new President.Models.NeverCondition(); },
				listConstructor = x => { return new List<President.Models.NeverCondition>(x); },
				type = typeof(President.Models.NeverCondition)
			};
			typeTable[313] = new ClassInfo() {
				constructor = () => { return new President.Models.TapObstacleCondition(); },
				listConstructor = x => { return new List<President.Models.TapObstacleCondition>(x); },
				type = typeof(President.Models.TapObstacleCondition)
			};
			typeTable[314] = new ClassInfo() {
				constructor = () => { return new President.Models.RateCondition(); },
				listConstructor = x => { return new List<President.Models.RateCondition>(x); },
				type = typeof(President.Models.RateCondition)
			};
			typeTable[315] = new ClassInfo() {
				constructor = () => { return new President.Models.HasHappeningCondition(); },
				listConstructor = x => { return new List<President.Models.HasHappeningCondition>(x); },
				type = typeof(President.Models.HasHappeningCondition)
			};
			typeTable[316] = new ClassInfo() {
				constructor = () => { return new President.Models.TravelCondition(); },
				listConstructor = x => { return new List<President.Models.TravelCondition>(x); },
				type = typeof(President.Models.TravelCondition)
			};
			typeTable[317] = new ClassInfo() {
				constructor = () => { return new President.Models.PopulationCondition(); },
				listConstructor = x => { return new List<President.Models.PopulationCondition>(x); },
				type = typeof(President.Models.PopulationCondition)
			};
			// The class names at 318 and 319 are taken exactly as declared in President.Models.
			// The typeof expression and both lambdas must spell the name the same way, or the code
			// will not compile.
			typeTable[318] = new ClassInfo() {
				constructor = () => { return new President.Models.HasSupriseCondition(); },
				listConstructor = x => { return new List<President.Models.HasSupriseCondition>(x); },
				type = typeof(President.Models.HasSupriseCondition)
			};
			// Slot 319 is the last entry of this block. The method ends without reading any slot
			// back, so it only writes and does not check that the table holds what it wrote.
			typeTable[319] = new ClassInfo() {
				constructor = () => { return new President.Models.HasNotSurpriseCondition(); },
				listConstructor = x => { return new List<President.Models.HasNotSurpriseCondition>(x); },
				type = typeof(President.Models.HasNotSurpriseCondition)
			};
		}

		/// <summary>
		/// Registers slots 320 to 339, the last block in this class. A class registered later at
		/// any number from 280 to 339 would overwrite the entry already written there, because this
		/// block and the two above fill every number in that range.
		/// </summary>
		private static void RegisterTypeTable16()
		{
			// Slots 320 to 323 follow the same pattern as the rest. Each entry stands alone, so
			// moving one entry to a new number changes only that slot and no other.
			typeTable[320] = new ClassInfo() {
				constructor = () => { return new President.Models.IsPvpCondition(); },
				listConstructor = x => { return new List<President.Models.IsPvpCondition>(x); },
				type = typeof(President.Models.IsPvpCondition)
			};
			typeTable[321] = new ClassInfo() {
				constructor = () => { return new President.Models.IsPseudoCondition(); },
				listConstructor = x => { return new List<President.Models.IsPseudoCondition>(x); },
				type = typeof(President.Models.IsPseudoCondition)
			};
			typeTable[322] = new ClassInfo() {
				constructor = () => { return new President.Models.IsMyCityCondition(); },
				listConstructor = x => { return new List<President.Models.IsMyCityCondition>(x); },
				type = typeof(President.Models.IsMyCityCondition)
			};
			typeTable[323] = new ClassInfo() {
				constructor = () => { return new President.Models.IsOtherCityCondition(); },
				listConstructor = x => { return new List<President.Models.IsOtherCityCondition>(x); },
				type = typeof(President.Models.IsOtherCityCondition)
			};
			typeTable[324] = new ClassInfo() {
				constructor = () => { return new President.Models.TutorialMultiRoomIdCondition(); },
				listConstructor = x => { return new List<President.Models.TutorialMultiRoomIdCondition>(x); },
				type = typeof(President.Models.TutorialMultiRoomIdCondition)
			};
			typeTable[325] = new ClassInfo() {
				constructor = () => { return new President.Models.MainStateCondition(); },
				listConstructor = x => { return new List<President.Models.MainStateCondition>(x); },
				type = typeof(President.Models.MainStateCondition)
			};
			typeTable[326] = new ClassInfo() {
				constructor = () => { return new President.Models.HasHuntCondition(); },
				listConstructor = x => { return new List<President.Models.HasHuntCondition>(x); },
				type = typeof(President.Models.HasHuntCondition)
			};
			typeTable[327] = new ClassInfo() {
				constructor = () => { return new President.Models.HasNotHuntCondition(); },
				listConstructor = x => { return new List<President.Models.HasNotHuntCondition>(x); },
				type = typeof(President.Models.HasNotHuntCondition)
			};
			typeTable[328] = new ClassInfo() {
				constructor = () => { return new President.Models.ShowRankingCondition(); },
				listConstructor = x => { return new List<President.Models.ShowRankingCondition>(x); },
				type = typeof(President.Models.ShowRankingCondition)
			};
			// For slot 329, listConstructor forwards its single argument untouched. The kind of
			// list it produces is set by which List<UseViewmodeCondition> constructor overload
			// matches the delegate's parameter type in ClassInfo.
			typeTable[329] = new ClassInfo() {
				constructor = () => { return new President.Models.UseViewmodeCondition(); },
				listConstructor = x => { return new List<President.Models.UseViewmodeCondition>(x); },
				type = typeof(President.Models.UseViewmodeCondition)
			};
			typeTable[330] = new ClassInfo() {
				constructor = () => { return new President.Models.VisitFriendCondition(); },
				listConstructor = x => { return new List<President.Models.VisitFriendCondition>(x); },
				type = typeof(President.Models.VisitFriendCondition)
			};
			typeTable[331] = new ClassInfo() {
				constructor = () => { return new President.Models.ConnectFacebookCondition(); },
				listConstructor = x => { return new List<President.Models.ConnectFacebookCondition>(x); },
				type = typeof(President.Models.ConnectFacebookCondition)
			};
			typeTable[332] = new ClassInfo() {
				constructor = () => { return new President.Models.RobItemCondition(); },
				listConstructor = x => { return new List<President.Models.RobItemCondition>(x); },
				type = typeof(President.Models.RobItemCondition)
			};
			typeTable[333] = new ClassInfo() {
				constructor = () => { return new President.Models.RobCoinCondition(); },
				listConstructor = x => { return new List<President.Models.RobCoinCondition>(x); },
				type = typeof(President.Models.RobCoinCondition)
			};
			// Fully qualified names such as President.Models.HarvestVegetablesCondition are used
			// throughout. The file imports only System.Collections.Generic, so the model namespace
			// is named in full at every use.
			typeTable[334] = new ClassInfo() {
				constructor = () => { return new President.Models.HarvestVegetablesCondition(); },
				listConstructor = x => { return new List<President.Models.HarvestVegetablesCondition>(x); },
				type = typeof(President.Models.HarvestVegetablesCondition)
			};
			typeTable[335] = new ClassInfo() {
				constructor = () => { return new President.Models.DoRevengeCondition(); },
				listConstructor = x => { return new List<President.Models.DoRevengeCondition>(x); },
				type = typeof(President.Models.DoRevengeCondition)
			};
			typeTable[336] = new ClassInfo() {
				constructor = () => { return new President.Models.RemoveFriendsTrashCondition(); },
				listConstructor = x => { return new List<President.Models.RemoveFriendsTrashCondition>(x); },
				type = typeof(President.Models.RemoveFriendsTrashCondition)
			};
			typeTable[337] = new ClassInfo() {
				constructor = () => { return new President.Models.HappeningFireCondition(); },
				listConstructor = x => { return new List<President.Models.HappeningFireCondition>(x); },
				type = typeof(President.Models.HappeningFireCondition)
			};
			typeTable[338] = new ClassInfo() {
				constructor = () => { return new President.Models.HappeningDiseaseCondition(); },
				listConstructor = x => { return new List<President.Models.HappeningDiseaseCondition>(x); },
				type = typeof(President.Models.HappeningDiseaseCondition)
			};
			// Slot 339 is the last number filled in this class. Slots 337, 338 and 339 hold three
			// distinct classes, each with its own constructor and list delegate.
			typeTable[339] = new ClassInfo() {
				constructor = () => { return new President.Models.HappeningInfraDownCondition(); },
				listConstructor = x => { return new List<President.Models.HappeningInfraDownCondition>(x); },
				type = typeof(President.Models.HappeningInfraDownCondition)
			};
		}
	}
}
