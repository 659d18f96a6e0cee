/*
 * Fills the shared static typeToIdDirect table, keyed by Type, with fixed integer ids for action,
 * condition, ability, building, definition, event, notification and collection model types. It
 * uses the ids 120 through 459. Seventeen private static methods, RegisterTypeToIdDirect6 to
 * RegisterTypeToIdDirect22, each write exactly twenty entries with consecutive ids, so method n
 * covers 20·n through 20·n+19. The methods only write to the table and never read it, and no type
 * appears twice in this file, so the order in which they run does not change the final mapping.
 */
namespace President
{
	public partial class StaticObjSerializer
	{
		/// <summary>
		/// Registers ids 120 to 139 (20·6 to 20·6+19): social, surprise, mission, mob and
		/// move-happening action types. Each line sets one key through the indexer with a literal
		/// id, so an entry's id comes from its literal and not from its position at run time. For
		/// example, SocialThankYouAction is the fourth entry and gets 120 + 3 = 123. The id blocks
		/// of neighbouring methods meet without gaps, so an id changed here must not collide with
		/// the 140–159 block that starts in RegisterTypeToIdDirect7.
		/// </summary>
		private static void RegisterTypeToIdDirect6()
		{
			// The lowest id in this file. The next block begins at 140, which is the value right
			// after this method's last id, 139.
			typeToIdDirect[typeof(President.Models.SocialMoveVisitorAction)]=120;
			typeToIdDirect[typeof(President.Models.SocialOpenCapsulAction)]=121;
			typeToIdDirect[typeof(President.Models.SocialSendMessageAction)]=122;
			typeToIdDirect[typeof(President.Models.SocialThankYouAction)]=123;
			typeToIdDirect[typeof(President.Models.SurpriseCompleteAction)]=124;
			typeToIdDirect[typeof(President.Models.SurpriseOpenAction)]=125;
			typeToIdDirect[typeof(President.Models.SurpriseSendAction)]=126;
			typeToIdDirect[typeof(President.Models.SurpriseTapAction)]=127;
			typeToIdDirect[typeof(President.Models.DeliveryMissionAction)]=128;
			typeToIdDirect[typeof(President.Models.FinishMissionAction)]=129;
			typeToIdDirect[typeof(President.Models.StartMissionAction)]=130;
			typeToIdDirect[typeof(President.Models.UpdateLastPeopleAction)]=131;
			typeToIdDirect[typeof(President.Models.UpdateMissionAction)]=132;
			typeToIdDirect[typeof(President.Models.CollectMobAction)]=133;
			typeToIdDirect[typeof(President.Models.SocialMobRewardNotifyAction)]=134;
			typeToIdDirect[typeof(President.Models.MoveHappeningCompleteAction)]=135;
			typeToIdDirect[typeof(President.Models.MoveHappeningCreateAction)]=136;
			typeToIdDirect[typeof(President.Models.MoveHappeningDestroyEndAction)]=137;
			typeToIdDirect[typeof(President.Models.MoveHappeningDestroyStartAction)]=138;
			// The last id of this block. An id added here beyond 139 would duplicate
			// MoveHappeningMoveAction's 140 in the following method.
			typeToIdDirect[typeof(President.Models.MoveHappeningFailedAction)]=139;
		}

		/// <summary>
		/// Registers ids 140 to 159 (20·7 to 20·7+19). The block runs from the rest of the
		/// move-happening actions through mini-mission, item collection and production actions to
		/// active-skill and coin actions. Every key is written with a fully qualified typeof, so
		/// the file needs no using directives. typeof yields the exact Type object, so a lookup
		/// must use exactly the same type to find these ids.
		/// </summary>
		private static void RegisterTypeToIdDirect7()
		{
			typeToIdDirect[typeof(President.Models.MoveHappeningMoveAction)]=140;
			typeToIdDirect[typeof(President.Models.MoveHappeningMoveDestoryedAction)]=141;
			typeToIdDirect[typeof(President.Models.MoveHappeningSupportAction)]=142;
			typeToIdDirect[typeof(President.Models.FinishMiniMissionAction)]=143;
			typeToIdDirect[typeof(President.Models.CollectItemOfflineAction)]=144;
			typeToIdDirect[typeof(President.Models.CollectItemAction)]=145;
			typeToIdDirect[typeof(President.Models.TutorialCollectItemAction)]=146;
			typeToIdDirect[typeof(President.Models.FinishProductItemAction)]=147;
			typeToIdDirect[typeof(President.Models.StartProductItemAction)]=148;
			typeToIdDirect[typeof(President.Models.StartProductItemWithGoldAction)]=149;
			typeToIdDirect[typeof(President.Models.UpgradeProductItemAction)]=150;
			typeToIdDirect[typeof(President.Models.AreaBuildingBoostCoinAction)]=151;
			typeToIdDirect[typeof(President.Models.AreaBuildingResetCoinAction)]=152;
			typeToIdDirect[typeof(President.Models.AutoCollectOtherSkillAction)]=153;
			typeToIdDirect[typeof(President.Models.BoostActiveSkillCoolTimeAction)]=154;
			typeToIdDirect[typeof(President.Models.BoostBuildingCompleteTimeAction)]=155;
			typeToIdDirect[typeof(President.Models.CancelBuyoutSkillAction)]=156;
			typeToIdDirect[typeof(President.Models.ChangeBuyoutCoinAction)]=157;
			typeToIdDirect[typeof(President.Models.CollectMerchantCoinAction)]=158;
			typeToIdDirect[typeof(President.Models.CollectTaxAction)]=159;
		}

		/// <summary>
		/// Registers ids 160 to 179 (20·8 to 20·8+19): building, merchant, meteorite, active-skill
		/// coin and PvP action types. As in every method here, the ids rise by one per line. A
		/// type's id can therefore be checked by counting from the block start; for example,
		/// MoveCoinToPvPAction is the sixteenth entry, 160 + 15 = 175.
		/// </summary>
		private static void RegisterTypeToIdDirect8()
		{
			typeToIdDirect[typeof(President.Models.CompleteBuildingRandomAction)]=160;
			typeToIdDirect[typeof(President.Models.ContractMerchantAction)]=161;
			typeToIdDirect[typeof(President.Models.DefenseMeteoriteAction)]=162;
			typeToIdDirect[typeof(President.Models.DestroyBuildingObjectRandomAction)]=163;
			typeToIdDirect[typeof(President.Models.FeverMiningActiveSkillAction)]=164;
			typeToIdDirect[typeof(President.Models.FinishAllProductGenerateItemAction)]=165;
			typeToIdDirect[typeof(President.Models.GetCoinActiveSkillAction)]=166;
			typeToIdDirect[typeof(President.Models.GetCoinAreaBuildingIdsAction)]=167;
			typeToIdDirect[typeof(President.Models.GetCoinNumberOfCommercialAction)]=168;
			typeToIdDirect[typeof(President.Models.GetCoinRangeBuildingTypeAction)]=169;
			typeToIdDirect[typeof(President.Models.GetCoinRangePeopleAction)]=170;
			typeToIdDirect[typeof(President.Models.GetCoinRangeSquareAction)]=171;
			typeToIdDirect[typeof(President.Models.GetCoinTotalPeopleAction)]=172;
			typeToIdDirect[typeof(President.Models.GetRandomItemActiveSkillAction)]=173;
			typeToIdDirect[typeof(President.Models.HighSpeedCollectCoinAction)]=174;
			typeToIdDirect[typeof(President.Models.MoveCoinToPvPAction)]=175;
			typeToIdDirect[typeof(President.Models.RandomMeteoriteAction)]=176;
			typeToIdDirect[typeof(President.Models.StartGenerateAttackerActiveSkillAction)]=177;
			typeToIdDirect[typeof(President.Models.TakeHappeningAction)]=178;
			typeToIdDirect[typeof(President.Models.TakePvPEventSkillAction)]=179;
		}

		/// <summary>
		/// Registers ids 180 to 199 (20·9 to 20·9+19). Here the table moves from actions (storage,
		/// team, scene and level-up) to the first non-action models: a tournament status, event
		/// models and TargetData. Types from several namespaces share one id range. The numbering
		/// depends only on where an entry sits in the sequence, not on its namespace.
		/// </summary>
		private static void RegisterTypeToIdDirect9()
		{
			typeToIdDirect[typeof(President.Models.StorageBuildingAddByRangeAction)]=180;
			typeToIdDirect[typeof(President.Models.StorageBuildingAddAction)]=181;
			// The only type in this block taken from the Actions.Storage namespace. It still takes
			// the next consecutive id, 182, between the two storage entries at 181 and 183.
			typeToIdDirect[typeof(President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction)]=182;
			typeToIdDirect[typeof(President.Models.StorageBuildingConvertAction)]=183;
			typeToIdDirect[typeof(President.Models.StorageBuildingRemoveAction)]=184;
			typeToIdDirect[typeof(President.Models.StorageBuildingSellAction)]=185;
			typeToIdDirect[typeof(President.Models.FinishInTeamAction)]=186;
			typeToIdDirect[typeof(President.Models.ProgressInTeamAction)]=187;
			typeToIdDirect[typeof(President.Models.CompleteSceneAction)]=188;
			typeToIdDirect[typeof(President.Models.LevelUpAction)]=189;
			typeToIdDirect[typeof(President.Models.ExecuteReservationAction)]=190;
			typeToIdDirect[typeof(President.Models.SellItemAction)]=191;
			typeToIdDirect[typeof(President.Models.TeamLevelUpAction)]=192;
			typeToIdDirect[typeof(President.Models.VipLevelUpAction)]=193;
			// Taken from the Apis namespace, yet numbered in the same run as the surrounding
			// Models types.
			typeToIdDirect[typeof(President.Models.Apis.TournamentStatus)]=194;
			// The event model types take 195 to 198. EventModel and its three prefixed variants
			// each get their own id, because each typeof is a separate key.
			typeToIdDirect[typeof(President.Models.EventModel)]=195;
			typeToIdDirect[typeof(President.Models.NotImplEventModel)]=196;
			typeToIdDirect[typeof(President.Models.ShopEventModel)]=197;
			typeToIdDirect[typeof(President.Models.CaptureEventModel)]=198;
			typeToIdDirect[typeof(President.Models.TargetData)]=199;
		}

		/// <summary>
		/// Registers ids 200 to 219 (20·10 to 20·10+19): the remaining capture target-data types,
		/// area ability models, RectArea, the abilities-namespace types and NoneAbilityModel. The
		/// block holds entries from three namespaces: Models, Models.abilities and Models directly
		/// again. The ids nonetheless keep rising by exactly one per line.
		/// </summary>
		private static void RegisterTypeToIdDirect10()
		{
			typeToIdDirect[typeof(President.Models.NoneTargetData)]=200;
			typeToIdDirect[typeof(President.Models.CaptureFirstTargetData)]=201;
			typeToIdDirect[typeof(President.Models.CaptureAmountTargetData)]=202;
			typeToIdDirect[typeof(President.Models.CaptureEvolutionTargetData)]=203;
			typeToIdDirect[typeof(President.Models.CaptureGenreCompleteTargetData)]=204;
			typeToIdDirect[typeof(President.Models.CaptureAllCompleteTargetData)]=205;
			typeToIdDirect[typeof(President.Models.NoneAreaAbilityModel)]=206;
			typeToIdDirect[typeof(President.Models.AreaAbilityModel)]=207;
			typeToIdDirect[typeof(President.Models.ChangeBuyoutRateAbilityModel)]=208;
			typeToIdDirect[typeof(President.Models.ContractMerchantAbilityModel)]=209;
			typeToIdDirect[typeof(President.Models.MeteoriteAbilityModel)]=210;
			typeToIdDirect[typeof(President.Models.MovePriceChangeAbilityModel)]=211;
			typeToIdDirect[typeof(President.Models.RectArea)]=212;
			// The namespace segment is lowercase abilities, as written. These six entries, 213 to
			// 218, must keep that exact qualified name for typeof to resolve the same types.
			typeToIdDirect[typeof(President.Models.abilities.HappeningAbility)]=213;
			typeToIdDirect[typeof(President.Models.abilities.CollectCoinAbility)]=214;
			typeToIdDirect[typeof(President.Models.abilities.CollectItemAbility)]=215;
			typeToIdDirect[typeof(President.Models.abilities.AttackHeadOfficeAbility)]=216;
			typeToIdDirect[typeof(President.Models.abilities.AttackAroundDefenseBuildingAbility)]=217;
			typeToIdDirect[typeof(President.Models.abilities.DefenderAbility)]=218;
			// NoneAbilityModel closes the block at 219. BuildingAbilityModel picks up at 220 in
			// the next method.
			typeToIdDirect[typeof(President.Models.NoneAbilityModel)]=219;
		}

		/// <summary>
		/// Registers ids 220 to 239 (20·11 to 20·11+19): building ability models, building models
		/// and building promotion models. Plain, None-prefixed and derived-looking names each get
		/// distinct ids here, for example BuildingModel 232, NoneBuildingModel 233 and
		/// BaseBuildingModel 234. The table does not collapse related types onto one id.
		/// </summary>
		private static void RegisterTypeToIdDirect11()
		{
			typeToIdDirect[typeof(President.Models.BuildingAbilityModel)]=220;
			typeToIdDirect[typeof(President.Models.NotAvailableBuildingAbilityModel)]=221;
			typeToIdDirect[typeof(President.Models.RepairableAbilityModel)]=222;
			typeToIdDirect[typeof(President.Models.HighSpeedCollectAbilityModel)]=223;
			typeToIdDirect[typeof(President.Models.FireBuildingAbilityModel)]=224;
			typeToIdDirect[typeof(President.Models.MonsterBrokenBuildingAbilityModel)]=225;
			typeToIdDirect[typeof(President.Models.MonsterHalfBrokenBuildingAbilityModel)]=226;
			typeToIdDirect[typeof(President.Models.AutoCollectOtherBuildingAbilityModel)]=227;
			typeToIdDirect[typeof(President.Models.AttackerBuildingAbilityModel)]=228;
			typeToIdDirect[typeof(President.Models.BrokenBuildingAbilityModel)]=229;
			typeToIdDirect[typeof(President.Models.DefenseBuildingAbilityModel)]=230;
			typeToIdDirect[typeof(President.Models.GenerateAttackerAbilityModel)]=231;
			typeToIdDirect[typeof(President.Models.BuildingModel)]=232;
			typeToIdDirect[typeof(President.Models.NoneBuildingModel)]=233;
			typeToIdDirect[typeof(President.Models.BaseBuildingModel)]=234;
			typeToIdDirect[typeof(President.Models.BlankBuildingModel)]=235;
			typeToIdDirect[typeof(President.Models.NoneBuildingPromotionModel)]=236;
			typeToIdDirect[typeof(President.Models.BuildingPromotionModel)]=237;
			typeToIdDirect[typeof(President.Models.LevelUpPromotionModel)]=238;
			typeToIdDirect[typeof(President.Models.NormalBuildingPromotionModel)]=239;
		}

		/// <summary>
		/// Registers ids 240 to 259 (20·12 to 20·12+19): ColorModel, CommentModel and the first run
		/// of building condition types. The id 255 (ReleaseBuildingCondition) sits at the edge of
		/// what fits in one unsigned byte, and the block continues past it to 256–259. Whatever
		/// stores these ids therefore needs more than a byte to hold the values registered in this
		/// method.
		/// </summary>
		private static void RegisterTypeToIdDirect12()
		{
			typeToIdDirect[typeof(President.Models.ColorModel)]=240;
			typeToIdDirect[typeof(President.Models.CommentModel)]=241;
			// BuildingCondition takes 242 and the specific building conditions follow it.
			// Condition itself is registered later, at 276, because the ids follow the listing
			// order rather than any type relationship.
			typeToIdDirect[typeof(President.Models.BuildingCondition)]=242;
			typeToIdDirect[typeof(President.Models.StartPlotBuildingCondition)]=243;
			typeToIdDirect[typeof(President.Models.MoveBuildingCondition)]=244;
			typeToIdDirect[typeof(President.Models.ReleaseObstacleCondition)]=245;
			typeToIdDirect[typeof(President.Models.CompleteBuildingCategoryGroupCondition)]=246;
			typeToIdDirect[typeof(President.Models.PromoteBuildingCondition)]=247;
			typeToIdDirect[typeof(President.Models.FindBuildingCondition)]=248;
			typeToIdDirect[typeof(President.Models.FindBuildingParamCondition)]=249;
			typeToIdDirect[typeof(President.Models.IsConnectToRoadBuildingCondition)]=250;
			typeToIdDirect[typeof(President.Models.IsNotConnectToRoadBuildingCondition)]=251;
			typeToIdDirect[typeof(President.Models.CreateBuildingCondition)]=252;
			typeToIdDirect[typeof(President.Models.ReadyBuildingCondition)]=253;
			typeToIdDirect[typeof(President.Models.CompleteBuildingCondition)]=254;
			typeToIdDirect[typeof(President.Models.ReleaseBuildingCondition)]=255;
			typeToIdDirect[typeof(President.Models.EntryBuildingCondition)]=256;
			typeToIdDirect[typeof(President.Models.EntryObjectCondition)]=257;
			typeToIdDirect[typeof(President.Models.RankUpBuildingCondition)]=258;
			typeToIdDirect[typeof(President.Models.LevelUpBuildingCondition)]=259;
		}

		/// <summary>
		/// Registers ids 260 to 279 (20·13 to 20·13+19). This covers the remaining building-related
		/// conditions, including several entries whose names lack a Condition suffix, such as
		/// BuildingToProgressTime. These are followed by NotImplementedCondition, Condition and the
		/// user, mission and area condition types. Names are used exactly as declared, since typeof
		/// must name the real types.
		/// </summary>
		private static void RegisterTypeToIdDirect13()
		{
			typeToIdDirect[typeof(President.Models.HasBrokenCondition)]=260;
			typeToIdDirect[typeof(President.Models.HasNotBrokenCondition)]=261;
			typeToIdDirect[typeof(President.Models.PassiveSkillBuildingCondition)]=262;
			typeToIdDirect[typeof(President.Models.HasPlaceFieldtypeBuilding)]=263;
			typeToIdDirect[typeof(President.Models.TargetBuildingCondtion)]=264;
			typeToIdDirect[typeof(President.Models.BuildingPeopleCondtion)]=265;
			typeToIdDirect[typeof(President.Models.BuildingHasEffectiveBuildingId)]=266;
			typeToIdDirect[typeof(President.Models.BuildingHasEffectiveBuildingType)]=267;
			typeToIdDirect[typeof(President.Models.BuildingHasSupportBuildingType)]=268;
			typeToIdDirect[typeof(President.Models.BuildingHasSupportBuildingId)]=269;
			typeToIdDirect[typeof(President.Models.BuildingCanEvolveHouse)]=270;
			typeToIdDirect[typeof(President.Models.BuildingHasOverPeopleRate)]=271;
			typeToIdDirect[typeof(President.Models.BuildingToProgressTime)]=272;
			typeToIdDirect[typeof(President.Models.BuildingFromProgressTime)]=273;
			typeToIdDirect[typeof(President.Models.PlaceFieldTypeBuildingCondition)]=274;
			typeToIdDirect[typeof(President.Models.NotImplementedCondition)]=275;
			// The base-named Condition type gets 276, in the middle of the condition run. Its
			// subtype-named neighbours before and after it keep their own distinct ids.
			typeToIdDirect[typeof(President.Models.Condition)]=276;
			typeToIdDirect[typeof(President.Models.TargetUserCondtion)]=277;
			typeToIdDirect[typeof(President.Models.MissionCondition)]=278;
			typeToIdDirect[typeof(President.Models.AreaCondition)]=279;
		}

		/// <summary>
		/// Registers ids 280 to 299 (20·14 to 20·14+19): scene, currency, item, people, level,
		/// resource, land and buyout conditions, plus the Less-prefixed resource conditions. The
		/// Less entries at 297–299 continue directly into their Enough counterparts at 300–302 in
		/// the next method.
		/// </summary>
		private static void RegisterTypeToIdDirect14()
		{
			typeToIdDirect[typeof(President.Models.SceneCondition)]=280;
			typeToIdDirect[typeof(President.Models.CoinCondition)]=281;
			typeToIdDirect[typeof(President.Models.BattlePointCondition)]=282;
			typeToIdDirect[typeof(President.Models.GoldCondition)]=283;
			typeToIdDirect[typeof(President.Models.ItemCondition)]=284;
			typeToIdDirect[typeof(President.Models.PeopleCondition)]=285;
			typeToIdDirect[typeof(President.Models.NoneCondition)]=286;
			typeToIdDirect[typeof(President.Models.UnderValuePopulationCondition)]=287;
			typeToIdDirect[typeof(President.Models.PeopleRangeCondition)]=288;
			typeToIdDirect[typeof(President.Models.LevelCondition)]=289;
			typeToIdDirect[typeof(President.Models.ElectricityCondition)]=290;
			typeToIdDirect[typeof(President.Models.WaterCondition)]=291;
			typeToIdDirect[typeof(President.Models.LandRangeCondition)]=292;
			typeToIdDirect[typeof(President.Models.BuyoutCondition)]=293;
			typeToIdDirect[typeof(President.Models.BuyoutBattleFirstCondition)]=294;
			typeToIdDirect[typeof(President.Models.BuyoutBattleLastCondition)]=295;
			typeToIdDirect[typeof(President.Models.ViewPageCondition)]=296;
			typeToIdDirect[typeof(President.Models.LessWaterCondition)]=297;
			typeToIdDirect[typeof(President.Models.LessElectricityCondition)]=298;
			typeToIdDirect[typeof(President.Models.LessResourcesCondition)]=299;
		}

		/// <summary>
		/// Registers ids 300 to 319 (20·15 to 20·15+19): enough-resource, coin, happening, product,
		/// social, obstacle, rate, travel, population and surprise conditions. Worked example:
		/// CompleteHappeningCondition is the seventh entry, so its id is 300 + 6 = 306.
		/// </summary>
		private static void RegisterTypeToIdDirect15()
		{
			typeToIdDirect[typeof(President.Models.EnoughWaterCondition)]=300;
			typeToIdDirect[typeof(President.Models.EnoughElectricityCondition)]=301;
			typeToIdDirect[typeof(President.Models.EnoughResourcesCondition)]=302;
			typeToIdDirect[typeof(President.Models.LessCoinCondition)]=303;
			typeToIdDirect[typeof(President.Models.HappeningCondition)]=304;
			typeToIdDirect[typeof(President.Models.CreateHappeningCondition)]=305;
			typeToIdDirect[typeof(President.Models.CompleteHappeningCondition)]=306;
			typeToIdDirect[typeof(President.Models.ProductCondition)]=307;
			typeToIdDirect[typeof(President.Models.CreateProductCondition)]=308;
			typeToIdDirect[typeof(President.Models.CompleteProductCondition)]=309;
			typeToIdDirect[typeof(President.Models.FollowCondition)]=310;
			typeToIdDirect[typeof(President.Models.SendGiftCondition)]=311;
			typeToIdDirect[typeof(President.Models.NeverCondition)]=312;
			typeToIdDirect[typeof(President.Models.TapObstacleCondition)]=313;
			typeToIdDirect[typeof(President.Models.RateCondition)]=314;
			typeToIdDirect[typeof(President.Models.HasHappeningCondition)]=315;
			typeToIdDirect[typeof(President.Models.TravelCondition)]=316;
			typeToIdDirect[typeof(President.Models.PopulationCondition)]=317;
			typeToIdDirect[typeof(President.Models.HasSupriseCondition)]=318;
			typeToIdDirect[typeof(President.Models.HasNotSurpriseCondition)]=319;
		}

		/// <summary>
		/// Registers ids 320 to 339 (20·16 to 20·16+19): PvP and city-context conditions, tutorial
		/// and UI-state conditions, friend and social interaction conditions, and the specific
		/// happening conditions. As elsewhere, each entry is one indexer assignment with a literal,
		/// so removing a line leaves a gap in the id sequence rather than shifting later ids.
		/// </summary>
		private static void RegisterTypeToIdDirect16()
		{
			typeToIdDirect[typeof(President.Models.IsPvpCondition)]=320;
			typeToIdDirect[typeof(President.Models.IsPseudoCondition)]=321;
			typeToIdDirect[typeof(President.Models.IsMyCityCondition)]=322;
			typeToIdDirect[typeof(President.Models.IsOtherCityCondition)]=323;
			typeToIdDirect[typeof(President.Models.TutorialMultiRoomIdCondition)]=324;
			typeToIdDirect[typeof(President.Models.MainStateCondition)]=325;
			typeToIdDirect[typeof(President.Models.HasHuntCondition)]=326;
			typeToIdDirect[typeof(President.Models.HasNotHuntCondition)]=327;
			typeToIdDirect[typeof(President.Models.ShowRankingCondition)]=328;
			typeToIdDirect[typeof(President.Models.UseViewmodeCondition)]=329;
			typeToIdDirect[typeof(President.Models.VisitFriendCondition)]=330;
			typeToIdDirect[typeof(President.Models.ConnectFacebookCondition)]=331;
			typeToIdDirect[typeof(President.Models.RobItemCondition)]=332;
			typeToIdDirect[typeof(President.Models.RobCoinCondition)]=333;
			typeToIdDirect[typeof(President.Models.HarvestVegetablesCondition)]=334;
			typeToIdDirect[typeof(President.Models.DoRevengeCondition)]=335;
			typeToIdDirect[typeof(President.Models.RemoveFriendsTrashCondition)]=336;
			typeToIdDirect[typeof(President.Models.HappeningFireCondition)]=337;
			typeToIdDirect[typeof(President.Models.HappeningDiseaseCondition)]=338;
			typeToIdDirect[typeof(President.Models.HappeningInfraDownCondition)]=339;
		}

		/// <summary>
		/// Registers ids 340 to 359 (20·17 to 20·17+19). The block finishes the condition types
		/// with mob-related conditions, then registers Deck. It then begins the Defs namespace with
		/// skill, area, attacker and attribute definitions. The Defs entries continue without a
		/// break through RegisterTypeToIdDirect20 and into the first line of
		/// RegisterTypeToIdDirect21.
		/// </summary>
		private static void RegisterTypeToIdDirect17()
		{
			typeToIdDirect[typeof(President.Models.CompleteAutogeneratedProduct)]=340;
			typeToIdDirect[typeof(President.Models.ShareLandscapeCondition)]=341;
			typeToIdDirect[typeof(President.Models.SupportedBuildingCondition)]=342;
			typeToIdDirect[typeof(President.Models.UnsupportedBuildingCondition)]=343;
			typeToIdDirect[typeof(President.Models.PowerupWaterCondition)]=344;
			typeToIdDirect[typeof(President.Models.MobCondition)]=345;
			typeToIdDirect[typeof(President.Models.TapMobCondition)]=346;
			typeToIdDirect[typeof(President.Models.RecoverStallMobCondition)]=347;
			typeToIdDirect[typeof(President.Models.MobBallonCondition)]=348;
			typeToIdDirect[typeof(President.Models.MobTypeTapCondition)]=349;
			// Deck, at 350, is the last entry from the Models namespace directly before the
			// definition types. The Defs entries start at 351.
			typeToIdDirect[typeof(President.Models.Deck)]=350;
			typeToIdDirect[typeof(President.Models.Defs.ActiveSkillDef)]=351;
			typeToIdDirect[typeof(President.Models.Defs.AreaBuildingDef)]=352;
			typeToIdDirect[typeof(President.Models.Defs.AreaDef)]=353;
			typeToIdDirect[typeof(President.Models.Defs.AreaFieldTypeDef)]=354;
			typeToIdDirect[typeof(President.Models.Defs.AttackerAbility)]=355;
			typeToIdDirect[typeof(President.Models.Defs.AttackerDef)]=356;
			typeToIdDirect[typeof(President.Models.Defs.AttackerLevelDef)]=357;
			typeToIdDirect[typeof(President.Models.Defs.AttributeDef)]=358;
			typeToIdDirect[typeof(President.Models.Defs.BuildingActiveSkill)]=359;
		}

		/// <summary>
		/// Registers ids 360 to 379 (20·18 to 20·18+19): building definitions and their
		/// sub-definitions, buyout rates, a curve keyframe model, chat, company, constants, field,
		/// fishing and happening definitions. Every type here is qualified with
		/// President.Models.Defs. Apart from that, the block follows the same twenty-entry pattern
		/// as the others.
		/// </summary>
		private static void RegisterTypeToIdDirect18()
		{
			typeToIdDirect[typeof(President.Models.Defs.BuildingDef)]=360;
			typeToIdDirect[typeof(President.Models.Defs.BuildingDeleteItemDef)]=361;
			typeToIdDirect[typeof(President.Models.Defs.BuildingGenerateItemDef)]=362;
			typeToIdDirect[typeof(President.Models.Defs.BuildingGroupDef)]=363;
			typeToIdDirect[typeof(President.Models.Defs.BuildingParameterDef)]=364;
			typeToIdDirect[typeof(President.Models.Defs.BuildingPassiveSkill)]=365;
			typeToIdDirect[typeof(President.Models.Defs.BuildingProductItemDef)]=366;
			typeToIdDirect[typeof(President.Models.Defs.BuildingPromotionDef)]=367;
			typeToIdDirect[typeof(President.Models.Defs.BuildingTypeDef)]=368;
			typeToIdDirect[typeof(President.Models.Defs.BuildingTypeEffectDef)]=369;
			typeToIdDirect[typeof(President.Models.Defs.BuildingTypeMobDef)]=370;
			typeToIdDirect[typeof(President.Models.Defs.BuyoutRateDef)]=371;
			typeToIdDirect[typeof(President.Models.Defs.CurveKeyframeModel)]=372;
			typeToIdDirect[typeof(President.Models.Defs.ChatDef)]=373;
			typeToIdDirect[typeof(President.Models.Defs.CompanyDef)]=374;
			typeToIdDirect[typeof(President.Models.Defs.ConstantsDef)]=375;
			typeToIdDirect[typeof(President.Models.Defs.FieldDef)]=376;
			typeToIdDirect[typeof(President.Models.Defs.FieldTypeDef)]=377;
			typeToIdDirect[typeof(President.Models.Defs.FishingDef)]=378;
			typeToIdDirect[typeof(President.Models.Defs.HappeningDef)]=379;
		}

		/// <summary>
		/// Registers ids 380 to 399 (20·19 to 20·19+19). The block holds the happening definition
		/// variants and their parameter and target definitions, the item definition variants, and
		/// the level and mining definitions. HappeningDef sits at 379 at the end of the previous
		/// block, while its named variants start here at 380.
		/// </summary>
		private static void RegisterTypeToIdDirect19()
		{
			typeToIdDirect[typeof(President.Models.Defs.RangedHappeningDef)]=380;
			typeToIdDirect[typeof(President.Models.Defs.NoneHappeningDef)]=381;
			typeToIdDirect[typeof(President.Models.Defs.FireHappeningDef)]=382;
			typeToIdDirect[typeof(President.Models.Defs.DiseaseHappeningDef)]=383;
			typeToIdDirect[typeof(President.Models.Defs.CrimeHappeningDef)]=384;
			typeToIdDirect[typeof(President.Models.Defs.MonsterHappeningDef)]=385;
			typeToIdDirect[typeof(President.Models.Defs.DisruptionHappeningDef)]=386;
			typeToIdDirect[typeof(President.Models.Defs.GraffitiHappeningDef)]=387;
			typeToIdDirect[typeof(President.Models.Defs.HappeningParamDef)]=388;
			typeToIdDirect[typeof(President.Models.Defs.HappeningTargetDef)]=389;
			// ItemDef takes 390 and the five item definition variants take 391 to 395. Each is
			// keyed separately by its exact type.
			typeToIdDirect[typeof(President.Models.Defs.ItemDef)]=390;
			typeToIdDirect[typeof(President.Models.Defs.CapsuleItemDef)]=391;
			typeToIdDirect[typeof(President.Models.Defs.DefaultItemDef)]=392;
			typeToIdDirect[typeof(President.Models.Defs.SpecialistItemDef)]=393;
			typeToIdDirect[typeof(President.Models.Defs.TicketItemDef)]=394;
			typeToIdDirect[typeof(President.Models.Defs.EventItemDef)]=395;
			typeToIdDirect[typeof(President.Models.Defs.LevelBuildingGroupDef)]=396;
			typeToIdDirect[typeof(President.Models.Defs.LevelDef)]=397;
			typeToIdDirect[typeof(President.Models.Defs.MiningDef)]=398;
			typeToIdDirect[typeof(President.Models.Defs.MiningLevelDef)]=399;
		}

		/// <summary>
		/// Registers ids 400 to 419 (20·20 to 20·20+19), all from the Defs namespace: mission, mob,
		/// monster, UI trigger, skill, population, rating, scene, staff, store, team level, theme,
		/// tip, colour variation, VIP level and visitor definitions. With the blocks back to back,
		/// VisitorPassportDef at 419 is directly followed by DeliveryItemModel at 420.
		/// </summary>
		private static void RegisterTypeToIdDirect20()
		{
			typeToIdDirect[typeof(President.Models.Defs.MissionDef)]=400;
			typeToIdDirect[typeof(President.Models.Defs.MobDef)]=401;
			typeToIdDirect[typeof(President.Models.Defs.MonsterDef)]=402;
			typeToIdDirect[typeof(President.Models.Defs.OpenUITriggerDef)]=403;
			typeToIdDirect[typeof(President.Models.Defs.PassiveSkillDef)]=404;
			typeToIdDirect[typeof(President.Models.Defs.PopulationLevelDef)]=405;
			typeToIdDirect[typeof(President.Models.Defs.RatingDef)]=406;
			typeToIdDirect[typeof(President.Models.Defs.SceneDef)]=407;
			typeToIdDirect[typeof(President.Models.Defs.StaffDef)]=408;
			typeToIdDirect[typeof(President.Models.Defs.StoreBuildingDef)]=409;
			typeToIdDirect[typeof(President.Models.Defs.StoreCategoryDef)]=410;
			typeToIdDirect[typeof(President.Models.Defs.StoreCategoryGroupDef)]=411;
			typeToIdDirect[typeof(President.Models.Defs.StoreLandDef)]=412;
			typeToIdDirect[typeof(President.Models.Defs.TeamLevelDef)]=413;
			typeToIdDirect[typeof(President.Models.Defs.ThemeDef)]=414;
			typeToIdDirect[typeof(President.Models.Defs.TipDef)]=415;
			typeToIdDirect[typeof(President.Models.Defs.VariationColor)]=416;
			typeToIdDirect[typeof(President.Models.Defs.VipLevelDef)]=417;
			typeToIdDirect[typeof(President.Models.Defs.VisitorDef)]=418;
			typeToIdDirect[typeof(President.Models.Defs.VisitorPassportDef)]=419;
		}

		/// <summary>
		/// Registers ids 420 to 439 (20·21 to 20·21+19). It opens with the last Defs entry and then
		/// moves back to the Models namespace for event panels, ExpandableString, Fishings, a
		/// graphics resource representation, the happening models and InAppNotificationModel. The
		/// notification model's variants continue at 440 in the next method.
		/// </summary>
		private static void RegisterTypeToIdDirect21()
		{
			// The only Defs-namespace entry in this block. It takes the next consecutive id, 420,
			// so the Defs run spans 351 to 420.
			typeToIdDirect[typeof(President.Models.Defs.DeliveryItemModel)]=420;
			typeToIdDirect[typeof(President.Models.EventPanel)]=421;
			typeToIdDirect[typeof(President.Models.NoneEventPanel)]=422;
			typeToIdDirect[typeof(President.Models.CoinHalfEventPanel)]=423;
			typeToIdDirect[typeof(President.Models.CoinZeroEventPanel)]=424;
			typeToIdDirect[typeof(President.Models.CoinIncreaseEventPanel)]=425;
			typeToIdDirect[typeof(President.Models.CoinDecreaseEventPanel)]=426;
			typeToIdDirect[typeof(President.Models.BuildingLevelMaxEventPanel)]=427;
			typeToIdDirect[typeof(President.Models.BuildingLevelOneEventPanel)]=428;
			typeToIdDirect[typeof(President.Models.BuildingChangeOwnerEventPanel)]=429;
			typeToIdDirect[typeof(President.Models.BuildingBombEventPanel)]=430;
			typeToIdDirect[typeof(President.Models.BuildingBombSingleEventPanel)]=431;
			typeToIdDirect[typeof(President.Models.ExpandableString)]=432;
			typeToIdDirect[typeof(President.Models.Fishings)]=433;
			typeToIdDirect[typeof(President.Models.GraphicsResourceRepresentation)]=434;
			typeToIdDirect[typeof(President.Models.HappeningModel)]=435;
			typeToIdDirect[typeof(President.Models.NoneHappeningModel)]=436;
			typeToIdDirect[typeof(President.Models.BuildingHappeningModel)]=437;
			typeToIdDirect[typeof(President.Models.MoveHappeningModel)]=438;
			typeToIdDirect[typeof(President.Models.InAppNotificationModel)]=439;
		}

		/// <summary>
		/// Registers ids 440 to 459 (20·22 to 20·22+19): the in-app notification variants,
		/// InsufficientResources, ItemModel, then a run of plural-named collection types from
		/// ApplyItems to Missions. This is the highest block in the file. A new entry added after
		/// it without reusing an id would take 460 = 20·23.
		/// </summary>
		private static void RegisterTypeToIdDirect22()
		{
			typeToIdDirect[typeof(President.Models.NoneInAppNotificationModel)]=440;
			typeToIdDirect[typeof(President.Models.LoginInAppNotificationModel)]=441;
			typeToIdDirect[typeof(President.Models.VisitInAppNotificationModel)]=442;
			typeToIdDirect[typeof(President.Models.HappeningInAppNotificationModel)]=443;
			typeToIdDirect[typeof(President.Models.InsufficientResources)]=444;
			typeToIdDirect[typeof(President.Models.ItemModel)]=445;
			typeToIdDirect[typeof(President.Models.ApplyItems)]=446;
			typeToIdDirect[typeof(President.Models.AreaAbilities)]=447;
			typeToIdDirect[typeof(President.Models.Areas)]=448;
			typeToIdDirect[typeof(President.Models.AttackerLevels)]=449;
			typeToIdDirect[typeof(President.Models.Attackers)]=450;
			typeToIdDirect[typeof(President.Models.BuildingAbilities)]=451;
			typeToIdDirect[typeof(President.Models.Buildings)]=452;
			typeToIdDirect[typeof(President.Models.Buyouts)]=453;
			typeToIdDirect[typeof(President.Models.Events)]=454;
			typeToIdDirect[typeof(President.Models.Fields)]=455;
			typeToIdDirect[typeof(President.Models.Happenings)]=456;
			typeToIdDirect[typeof(President.Models.MiniMissions)]=457;
			typeToIdDirect[typeof(President.Models.Minings)]=458;
			// Missions takes 459, the highest id in this file. With 17 methods of 20 entries each,
			// the file registers 340 types, which exactly fills 120 through 459.
			typeToIdDirect[typeof(President.Models.Missions)]=459;
		}
	}
}
