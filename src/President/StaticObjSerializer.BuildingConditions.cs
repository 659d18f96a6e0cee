#pragma warning disable 1591, 0067

using System.Collections.Generic;

namespace President
{
	/// <summary>
	/// シリアライザ
	/// </summary>
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// 型IDテーブルを登録
		/// </summary>
		private static void RegisterTypeTable12()
		{
			// Each ClassInfo holds three members: constructor builds an empty object through the
			// parameterless constructor, listConstructor passes its argument x to a List<T>
			// constructor of the same model type, and type records the Type. ColorModel at 240 and
			// CommentModel at 241 are not targets of either lookup table in entry 276.
			typeTable[240] = new ClassInfo
			{
				constructor = () => { return new President.Models.ColorModel(); },
				listConstructor = x => { return new List<President.Models.ColorModel>(x); },
				type = typeof(Models.ColorModel),
			};

			typeTable[241] = new ClassInfo
			{
				constructor = () => { return new President.Models.CommentModel(); },
				listConstructor = x => { return new List<President.Models.CommentModel>(x); },
				type = typeof(Models.CommentModel),
			};

			// BuildingCondition at 242 has a real constructor, but neither dictionary in entry 276
			// maps any code to 242.
			typeTable[242] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingCondition(); },
				listConstructor = x => { return new List<President.Models.BuildingCondition>(x); },
				type = typeof(Models.BuildingCondition),
			};

			// From here on the IDs are targets of entry 276. For example, the string
			// "START_PLOT_BUILDING" and the integer 46 both map to 243, which builds a
			// StartPlotBuildingCondition.
			typeTable[243] = new ClassInfo
			{
				constructor = () => { return new President.Models.StartPlotBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.StartPlotBuildingCondition>(x); },
				type = typeof(Models.StartPlotBuildingCondition),
			};

			// Integer codes do not follow ID order. 54 maps to this entry at 244 while 53 maps to
			// 245, so renumbering one side needs checking against both dictionaries.
			typeTable[244] = new ClassInfo
			{
				constructor = () => { return new President.Models.MoveBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.MoveBuildingCondition>(x); },
				type = typeof(Models.MoveBuildingCondition),
			};

			typeTable[245] = new ClassInfo
			{
				constructor = () => { return new President.Models.ReleaseObstacleCondition(); },
				listConstructor = x => { return new List<President.Models.ReleaseObstacleCondition>(x); },
				type = typeof(Models.ReleaseObstacleCondition),
			};

			// "COMPLETE_BUILDING_CATEGORY_GROUP" and integer 47 map here. Integers 46 and 47 are
			// adjacent, yet they land on 243 and 246.
			typeTable[246] = new ClassInfo
			{
				constructor = () => { return new President.Models.CompleteBuildingCategoryGroupCondition(); },
				listConstructor = x => { return new List<President.Models.CompleteBuildingCategoryGroupCondition>(x); },
				type = typeof(Models.CompleteBuildingCategoryGroupCondition),
			};

			typeTable[247] = new ClassInfo
			{
				constructor = () => { return new President.Models.PromoteBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.PromoteBuildingCondition>(x); },
				type = typeof(Models.PromoteBuildingCondition),
			};

			// "BUILDING" with 7 and "BUILDING_PARAM" with 8 map to 248 and 249. The string
			// dictionary uses the default comparer, so keys must match exactly, case included.
			typeTable[248] = new ClassInfo
			{
				constructor = () => { return new President.Models.FindBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.FindBuildingCondition>(x); },
				type = typeof(Models.FindBuildingCondition),
			};

			typeTable[249] = new ClassInfo
			{
				constructor = () => { return new President.Models.FindBuildingParamCondition(); },
				listConstructor = x => { return new List<President.Models.FindBuildingParamCondition>(x); },
				type = typeof(Models.FindBuildingParamCondition),
			};

			// 250 and 251 are a connected/not-connected pair, reached from the integers 17 and 18.
			typeTable[250] = new ClassInfo
			{
				constructor = () => { return new President.Models.IsConnectToRoadBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.IsConnectToRoadBuildingCondition>(x); },
				type = typeof(Models.IsConnectToRoadBuildingCondition),
			};

			typeTable[251] = new ClassInfo
			{
				constructor = () => { return new President.Models.IsNotConnectToRoadBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.IsNotConnectToRoadBuildingCondition>(x); },
				type = typeof(Models.IsNotConnectToRoadBuildingCondition),
			};

			// CreateBuildingCondition opens a run in which the integer codes rise with the ID: 9 →
			// 252, 10 → 253, and so on up to 16 → 259.
			typeTable[252] = new ClassInfo
			{
				constructor = () => { return new President.Models.CreateBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.CreateBuildingCondition>(x); },
				type = typeof(Models.CreateBuildingCondition),
			};

			typeTable[253] = new ClassInfo
			{
				constructor = () => { return new President.Models.ReadyBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.ReadyBuildingCondition>(x); },
				type = typeof(Models.ReadyBuildingCondition),
			};

			typeTable[254] = new ClassInfo
			{
				constructor = () => { return new President.Models.CompleteBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.CompleteBuildingCondition>(x); },
				type = typeof(Models.CompleteBuildingCondition),
			};

			typeTable[255] = new ClassInfo
			{
				constructor = () => { return new President.Models.ReleaseBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.ReleaseBuildingCondition>(x); },
				type = typeof(Models.ReleaseBuildingCondition),
			};

			typeTable[256] = new ClassInfo
			{
				constructor = () => { return new President.Models.EntryBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.EntryBuildingCondition>(x); },
				type = typeof(Models.EntryBuildingCondition),
			};

			// EntryObjectCondition sits among the building conditions at 257 and is reached from
			// "ENTRY_OBJECT" or 14.
			typeTable[257] = new ClassInfo
			{
				constructor = () => { return new President.Models.EntryObjectCondition(); },
				listConstructor = x => { return new List<President.Models.EntryObjectCondition>(x); },
				type = typeof(Models.EntryObjectCondition),
			};

			// "UPGRADE_BUILDING" (integer 15) maps to this RankUpBuildingCondition, so the code's
			// wording does not match the class name.
			typeTable[258] = new ClassInfo
			{
				constructor = () => { return new President.Models.RankUpBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.RankUpBuildingCondition>(x); },
				type = typeof(Models.RankUpBuildingCondition),
			};

			// LevelUpBuildingCondition at 259 is the last ID written by RegisterTypeTable12.
			// RegisterTypeTable13 continues at 260 with no gap.
			typeTable[259] = new ClassInfo
			{
				constructor = () => { return new President.Models.LevelUpBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.LevelUpBuildingCondition>(x); },
				type = typeof(Models.LevelUpBuildingCondition),
			};
		}

		/// <summary>
		/// 型IDテーブルを登録
		/// </summary>
		private static void RegisterTypeTable13()
		{
			// HasBrokenCondition and HasNotBrokenCondition at 260 and 261 come from the integers
			// 61 and 62. Code 60 goes to 262 instead.
			typeTable[260] = new ClassInfo
			{
				constructor = () => { return new President.Models.HasBrokenCondition(); },
				listConstructor = x => { return new List<President.Models.HasBrokenCondition>(x); },
				type = typeof(Models.HasBrokenCondition),
			};

			typeTable[261] = new ClassInfo
			{
				constructor = () => { return new President.Models.HasNotBrokenCondition(); },
				listConstructor = x => { return new List<President.Models.HasNotBrokenCondition>(x); },
				type = typeof(Models.HasNotBrokenCondition),
			};

			typeTable[262] = new ClassInfo
			{
				constructor = () => { return new President.Models.PassiveSkillBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.PassiveSkillBuildingCondition>(x); },
				type = typeof(Models.PassiveSkillBuildingCondition),
			};

			// "HAS_PLACE_FIELD_TYPE_BUILDING" with 85 leads here. The similar
			// PlaceFieldTypeBuildingCondition at 274 is reached by "PLACE_FIELD_TYPE_BUILDING"
			// with 83, so the two keys differ only by the HAS_ prefix.
			typeTable[263] = new ClassInfo
			{
				constructor = () => { return new President.Models.HasPlaceFieldtypeBuilding(); },
				listConstructor = x => { return new List<President.Models.HasPlaceFieldtypeBuilding>(x); },
				type = typeof(Models.HasPlaceFieldtypeBuilding),
			};

			// The constructor for TargetBuildingCondtion returns null, so this entry gives no
			// instance, though its list factory still builds a typed list. No code in entry 276
			// points to 264: both dictionaries go from 263 straight to 265.
			typeTable[264] = new ClassInfo
			{
				constructor = () => { return null; },
				listConstructor = x => { return new List<President.Models.TargetBuildingCondtion>(x); },
				type = typeof(Models.TargetBuildingCondtion),
			};

			// "TARGET_BUILDING_PEOPLE" with integer 73 leads to BuildingPeopleCondtion, and the
			// key's wording follows neither this class name nor the one at 264.
			typeTable[265] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingPeopleCondtion(); },
				listConstructor = x => { return new List<President.Models.BuildingPeopleCondtion>(x); },
				type = typeof(Models.BuildingPeopleCondtion),
			};

			typeTable[266] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingHasEffectiveBuildingId(); },
				listConstructor = x => { return new List<President.Models.BuildingHasEffectiveBuildingId>(x); },
				type = typeof(Models.BuildingHasEffectiveBuildingId),
			};

			typeTable[267] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingHasEffectiveBuildingType(); },
				listConstructor = x => { return new List<President.Models.BuildingHasEffectiveBuildingType>(x); },
				type = typeof(Models.BuildingHasEffectiveBuildingType),
			};

			typeTable[268] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingHasSupportBuildingType(); },
				listConstructor = x => { return new List<President.Models.BuildingHasSupportBuildingType>(x); },
				type = typeof(Models.BuildingHasSupportBuildingType),
			};

			// Support type and support ID are crossed relative to their integer codes. 82 maps to
			// 268 (type) and 81 maps to 269 (ID), while the effective pair at 266/267 uses 74 and
			// 75 in order.
			typeTable[269] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingHasSupportBuildingId(); },
				listConstructor = x => { return new List<President.Models.BuildingHasSupportBuildingId>(x); },
				type = typeof(Models.BuildingHasSupportBuildingId),
			};

			typeTable[270] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingCanEvolveHouse(); },
				listConstructor = x => { return new List<President.Models.BuildingCanEvolveHouse>(x); },
				type = typeof(Models.BuildingCanEvolveHouse),
			};

			typeTable[271] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingHasOverPeopleRate(); },
				listConstructor = x => { return new List<President.Models.BuildingHasOverPeopleRate>(x); },
				type = typeof(Models.BuildingHasOverPeopleRate),
			};

			// BuildingToProgressTime and BuildingFromProgressTime at 272/273 are the
			// "TO_PROGRESS_TIME"/"FROM_PROGRESS_TIME" pair, with the integers 78 and 79.
			typeTable[272] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingToProgressTime(); },
				listConstructor = x => { return new List<President.Models.BuildingToProgressTime>(x); },
				type = typeof(Models.BuildingToProgressTime),
			};

			typeTable[273] = new ClassInfo
			{
				constructor = () => { return new President.Models.BuildingFromProgressTime(); },
				listConstructor = x => { return new List<President.Models.BuildingFromProgressTime>(x); },
				type = typeof(Models.BuildingFromProgressTime),
			};

			typeTable[274] = new ClassInfo
			{
				constructor = () => { return new President.Models.PlaceFieldTypeBuildingCondition(); },
				listConstructor = x => { return new List<President.Models.PlaceFieldTypeBuildingCondition>(x); },
				type = typeof(Models.PlaceFieldTypeBuildingCondition),
			};

			// NotImplementedCondition at 275 is the defaultTypeId of entry 276. It is also the
			// target of integer 0 and of "NOT_IMPLEMENTED".
			typeTable[275] = new ClassInfo
			{
				constructor = () => { return new President.Models.NotImplementedCondition(); },
				listConstructor = x => { return new List<President.Models.NotImplementedCondition>(x); },
				type = typeof(Models.NotImplementedCondition),
			};

			// The Condition entry's constructor returns null. fieldName names the member "type",
			// whose string or integer value the two dictionaries translate into a concrete ID. For
			// example, "HAS_OVER_PEOPLE_RATE" goes through stringToTypeId to 271, and integer 77
			// goes through intToTypeId to the same 271, which is BuildingHasOverPeopleRate.
			// Targets run up to 349 and skip 264, 277, 304, 307 and 345. Both dictionaries list
			// the same targets, so a code added to only one resolves in only that form. Integer
			// keys cover 0–101 except 94. Collection initializers call Add, so any repeated key
			// throws when this method runs.
			typeTable[276] = new SubClassInfo
			{
				type = typeof(Models.Condition),
				constructor = () => { return null; },
				listConstructor = x => { return new List<President.Models.Condition>(x); },
				fieldName = "type",
				defaultTypeId = 275,
				stringToTypeId = new Dictionary<string, int>
				{ 
					{ "START_PLOT_BUILDING", 243 },
					{ "MOVE_BUILDING", 244 },
					{ "RELEASE_OBSTACLE", 245 },
					{ "COMPLETE_BUILDING_CATEGORY_GROUP", 246 },
					{ "PROMOTE_BUILDING", 247 },
					{ "BUILDING", 248 },
					{ "BUILDING_PARAM", 249 },
					{ "CONNECTED_TO_ROAD_BUILDING", 250 },
					{ "NOT_CONNECTED_TO_ROAD_BUILDING", 251 },
					{ "CREATE_BUILDING", 252 },
					{ "READY_BUILDING", 253 },
					{ "COMPLETE_BUILDING", 254 },
					{ "RELEASE_BUILDING", 255 },
					{ "ENTRY_BUILDING", 256 },
					{ "ENTRY_OBJECT", 257 },
					{ "UPGRADE_BUILDING", 258 },
					{ "LEVELUP_BUILDING", 259 },
					{ "HAS_BROKEN", 260 },
					{ "HAS_NOT_BROKEN", 261 },
					{ "PASSIVE_SKILL_BUILDING", 262 },
					{ "HAS_PLACE_FIELD_TYPE_BUILDING", 263 },
					{ "TARGET_BUILDING_PEOPLE", 265 },
					{ "HAS_EFFECTIVE_BUILDING_ID", 266 },
					{ "HAS_EFFECTIVE_BUILDING_TYPE", 267 },
					{ "HAS_SUPPORT_BUILDING_TYPE", 268 },
					{ "HAS_SUPPORT_BUILDING_ID", 269 },
					{ "CAN_EVOLVE_HOUSE", 270 },
					{ "HAS_OVER_PEOPLE_RATE", 271 },
					{ "TO_PROGRESS_TIME", 272 },
					{ "FROM_PROGRESS_TIME", 273 },
					{ "PLACE_FIELD_TYPE_BUILDING", 274 },
					{ "NOT_IMPLEMENTED", 275 },
					{ "MISSION", 278 },
					{ "AREA", 279 },
					{ "SCENE", 280 },
					{ "COIN", 281 },
					{ "BATTLEPOINT", 282 },
					{ "GOLD", 283 },
					{ "ITEM", 284 },
					{ "PEOPLE", 285 },
					{ "NONE", 286 },
					{ "UNDER_VALUE_POPULATION", 287 },
					{ "PEOPLE_RANGE", 288 },
					{ "LEVEL", 289 },
					{ "ELECTRICITY", 290 },
					{ "WATER", 291 },
					{ "LAND_RANGE", 292 },
					{ "BUYOUT", 293 },
					{ "BUYOUTBATTLEFIRST", 294 },
					{ "BUYOUTBATTLELAST", 295 },
					{ "SHOP_BUTTON", 296 },
					{ "SHORTAGE_WATER", 297 },
					{ "SHORTAGE_ELECTRICITY", 298 },
					{ "SHORTAGE_RESOURCES", 299 },
					{ "ENOUGH_WATER", 300 },
					{ "ENOUGH_ELECTRICITY", 301 },
					{ "ENOUGH_RESOURCES", 302 },
					{ "SHORTAGE_COIN", 303 },
					{ "CREATE_HAPPENING", 305 },
					{ "COMPLETE_HAPPENING", 306 },
					{ "CREATE_PRODUCT", 308 },
					{ "COMPLETE_PRODUCT", 309 },
					{ "FOLLOW", 310 },
					{ "SEND_GIFT", 311 },
					{ "NEVER", 312 },
					{ "TAP_OBSTACLE", 313 },
					{ "RATE", 314 },
					{ "HAS_HAPPENING", 315 },
					{ "TRAVEL", 316 },
					{ "POPULATION", 317 },
					{ "HAS_SURPRISE", 318 },
					{ "HAS_NOT_SURPRISE", 319 },
					{ "IS_MULTI", 320 },
					{ "IS_PSEUDO", 321 },
					{ "IS_MYCITY", 322 },
					{ "IS_OTHERCITY", 323 },
					{ "TUTORIAL_MULTI_ROOM_ID", 324 },
					{ "MAIN_STATE", 325 },
					{ "HAS_HUNT", 326 },
					{ "HAS_NOT_HUNT", 327 },
					{ "SHOW_RANKING", 328 },
					{ "USE_VIEWMODE", 329 },
					{ "VISIT_FRIEND", 330 },
					{ "CONNECT_FACEBOOK", 331 },
					{ "ROB_ITEM", 332 },
					{ "ROB_COIN", 333 },
					{ "HARVEST_VEGETABLES", 334 },
					{ "DO_REVENGE", 335 },
					{ "REMOVE_FRIENDS_TRASH", 336 },
					{ "HAPPENING_FIRE", 337 },
					{ "HAPPENING_DISEASE", 338 },
					{ "HAPPENING_INFRA_DOWN", 339 },
					{ "COMPLETE_AUTOGENERATED_PRODUCT", 340 },
					{ "SHARE_LANDSCAPE", 341 },
					{ "SUPPORTED_BUILDING", 342 },
					{ "UNSUPPORTED_BUILDING", 343 },
					{ "POWERUP_WATER", 344 },
					{ "MOB_TAP", 346 },
					{ "MOB_RECOVER_STALL", 347 },
					{ "MOB_BALLOON", 348 },
					{ "MOB_TYPE_TAP", 349 },
				},
				intToTypeId = new Dictionary<int, int>
				{ 
					{ 46, 243 },
					{ 54, 244 },
					{ 53, 245 },
					{ 47, 246 },
					{ 59, 247 },
					{ 7, 248 },
					{ 8, 249 },
					{ 17, 250 },
					{ 18, 251 },
					{ 9, 252 },
					{ 10, 253 },
					{ 11, 254 },
					{ 12, 255 },
					{ 13, 256 },
					{ 14, 257 },
					{ 15, 258 },
					{ 16, 259 },
					{ 61, 260 },
					{ 62, 261 },
					{ 60, 262 },
					{ 85, 263 },
					{ 73, 265 },
					{ 74, 266 },
					{ 75, 267 },
					{ 82, 268 },
					{ 81, 269 },
					{ 76, 270 },
					{ 77, 271 },
					{ 78, 272 },
					{ 79, 273 },
					{ 83, 274 },
					{ 0, 275 },
					{ 1, 278 },
					{ 84, 279 },
					{ 2, 280 },
					{ 3, 281 },
					{ 4, 282 },
					{ 5, 283 },
					{ 6, 284 },
					{ 19, 285 },
					{ 80, 286 },
					{ 20, 287 },
					{ 21, 288 },
					{ 22, 289 },
					{ 23, 290 },
					{ 24, 291 },
					{ 55, 292 },
					{ 25, 293 },
					{ 26, 294 },
					{ 27, 295 },
					{ 31, 296 },
					{ 32, 297 },
					{ 33, 298 },
					{ 34, 299 },
					{ 35, 300 },
					{ 36, 301 },
					{ 37, 302 },
					{ 38, 303 },
					{ 39, 305 },
					{ 41, 306 },
					{ 42, 308 },
					{ 43, 309 },
					{ 44, 310 },
					{ 45, 311 },
					{ 48, 312 },
					{ 49, 313 },
					{ 50, 314 },
					{ 40, 315 },
					{ 57, 316 },
					{ 58, 317 },
					{ 63, 318 },
					{ 64, 319 },
				        { 65, 320 },
					{ 66, 321 },
					{ 67, 322 },
					{ 68, 323 },
					{ 69, 324 },
					{ 70, 325 },
					{ 71, 326 },
					{ 72, 327 },
					{ 87, 328 },
					{ 88, 329 },
					{ 89, 330 },
					{ 93, 331 },
					{ 91, 332 },
					{ 90, 333 },
					{ 95, 334 },
					{ 92, 335 },
					{ 96, 336 },
					{ 97, 337 },
					{ 99, 338 },
					{ 98, 339 },
					{ 100, 340 },
					{ 101, 341 },
					{ 51, 342 },
					{ 52, 343 },
					{ 56, 344 },
					{ 28, 346 },
					{ 29, 347 },
					{ 30, 348 },
					{ 86, 349 },
				},
			};

			// TargetUserCondtion at 277 mirrors 264: a null constructor, a working list factory,
			// and no code in entry 276 that leads to it.
			typeTable[277] = new ClassInfo
			{
				constructor = () => { return null; },
				listConstructor = x => { return new List<President.Models.TargetUserCondtion>(x); },
				type = typeof(Models.TargetUserCondtion),
			};

			// MissionCondition is the first ID after 276 that the dictionaries name, through
			// "MISSION" and integer 1.
			typeTable[278] = new ClassInfo
			{
				constructor = () => { return new President.Models.MissionCondition(); },
				listConstructor = x => { return new List<President.Models.MissionCondition>(x); },
				type = typeof(Models.MissionCondition),
			};

			// AreaCondition closes RegisterTypeTable13 at 279 and is reached by "AREA" or 84. Its
			// neighbours 278 and 280 come from the integers 1 and 2.
			typeTable[279] = new ClassInfo
			{
				constructor = () => { return new President.Models.AreaCondition(); },
				listConstructor = x => { return new List<President.Models.AreaCondition>(x); },
				type = typeof(Models.AreaCondition),
			};
		}
	}
}
