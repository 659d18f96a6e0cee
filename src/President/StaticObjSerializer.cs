/*
 * Builds the static lookup tables that map types to integer ids for StaticObjSerializer, once,
 * when the class is first used. The static constructor creates three dictionaries, fills them
 * through numbered registration methods, and raises the enabled flag only after all of them have
 * run. The RegisterTypeToId methods write into typeToId, mapping many types onto shared ids such
 * as 105 or 276, so the map is many-to-one. Lookups in these dictionaries match a Type exactly, so
 * a type gets an id only if it is listed itself.
 */
using System;
using System.Collections.Generic;

namespace President
{
    public partial class StaticObjSerializer
    {
        /// <summary>
        /// The runtime runs a static constructor at most once per application domain and blocks
        /// other threads that touch the class until it finishes. Every dictionary and the enabled
        /// flag are in their final state before any other member can see them. If any registration
        /// call throws, the exception surfaces as a TypeInitializationException on first use, and
        /// the class stays unusable afterwards.
        /// </summary>
        static StaticObjSerializer()
        {
            // Cleared first so that enabled reads false for the whole time registration runs. It
            // becomes true only when the last registration call has returned without throwing.
            enabled = false;
            // Must be created before the RegisterTypeToId calls below, because they assign through
            // its indexer; a null dictionary there would throw and fail the whole type
            // initializer. Keys use Type equality, so a derived type matches only its own entry
            // and never its base class's.
            typeToId = new Dictionary<Type, int>();
            // Created before the RegisterTypeToIdDirect series below runs, for the same reason as
            // typeToId.
            typeToIdDirect = new Dictionary<Type, int>();
            // Keyed by an integer id rather than a Type, so it maps ids to ClassInfo values, the
            // reverse direction of typeToId. It is created here before the RegisterTypeTable
            // series runs.
            typeTable = new Dictionary<int, ClassInfo>();
            // The typeToId registrations run as 43 calls, numbered 0 through 42 in order. Each
            // method writes only distinct Type keys with the indexer, so the call order changes
            // the result only when the same type appears in two methods; the later write would
            // then win silently, because the indexer overwrites instead of throwing as Add would.
            RegisterTypeToId0();
            RegisterTypeToId1();
            RegisterTypeToId2();
            RegisterTypeToId3();
            RegisterTypeToId4();
            RegisterTypeToId5();
            RegisterTypeToId6();
            RegisterTypeToId7();
            RegisterTypeToId8();
            RegisterTypeToId9();
            RegisterTypeToId10();
            RegisterTypeToId11();
            RegisterTypeToId12();
            RegisterTypeToId13();
            RegisterTypeToId14();
            RegisterTypeToId15();
            RegisterTypeToId16();
            RegisterTypeToId17();
            RegisterTypeToId18();
            RegisterTypeToId19();
            RegisterTypeToId20();
            RegisterTypeToId21();
            RegisterTypeToId22();
            RegisterTypeToId23();
            RegisterTypeToId24();
            RegisterTypeToId25();
            RegisterTypeToId26();
            RegisterTypeToId27();
            RegisterTypeToId28();
            RegisterTypeToId29();
            RegisterTypeToId30();
            RegisterTypeToId31();
            RegisterTypeToId32();
            RegisterTypeToId33();
            RegisterTypeToId34();
            RegisterTypeToId35();
            RegisterTypeToId36();
            RegisterTypeToId37();
            RegisterTypeToId38();
            RegisterTypeToId39();
            RegisterTypeToId40();
            RegisterTypeToId41();
            RegisterTypeToId42();
            // The second series, again numbered 0 through 42, runs only after every typeToId
            // registration has completed.
            RegisterTypeToIdDirect0();
            RegisterTypeToIdDirect1();
            RegisterTypeToIdDirect2();
            RegisterTypeToIdDirect3();
            RegisterTypeToIdDirect4();
            RegisterTypeToIdDirect5();
            RegisterTypeToIdDirect6();
            RegisterTypeToIdDirect7();
            RegisterTypeToIdDirect8();
            RegisterTypeToIdDirect9();
            RegisterTypeToIdDirect10();
            RegisterTypeToIdDirect11();
            RegisterTypeToIdDirect12();
            RegisterTypeToIdDirect13();
            RegisterTypeToIdDirect14();
            RegisterTypeToIdDirect15();
            RegisterTypeToIdDirect16();
            RegisterTypeToIdDirect17();
            RegisterTypeToIdDirect18();
            RegisterTypeToIdDirect19();
            RegisterTypeToIdDirect20();
            RegisterTypeToIdDirect21();
            RegisterTypeToIdDirect22();
            RegisterTypeToIdDirect23();
            RegisterTypeToIdDirect24();
            RegisterTypeToIdDirect25();
            RegisterTypeToIdDirect26();
            RegisterTypeToIdDirect27();
            RegisterTypeToIdDirect28();
            RegisterTypeToIdDirect29();
            RegisterTypeToIdDirect30();
            RegisterTypeToIdDirect31();
            RegisterTypeToIdDirect32();
            RegisterTypeToIdDirect33();
            RegisterTypeToIdDirect34();
            RegisterTypeToIdDirect35();
            RegisterTypeToIdDirect36();
            RegisterTypeToIdDirect37();
            RegisterTypeToIdDirect38();
            RegisterTypeToIdDirect39();
            RegisterTypeToIdDirect40();
            RegisterTypeToIdDirect41();
            RegisterTypeToIdDirect42();
            // The third series fills the id-keyed table and runs last, after both Type-keyed
            // series.
            RegisterTypeTable0();
            RegisterTypeTable1();
            RegisterTypeTable2();
            RegisterTypeTable3();
            RegisterTypeTable4();
            RegisterTypeTable5();
            RegisterTypeTable6();
            RegisterTypeTable7();
            RegisterTypeTable8();
            RegisterTypeTable9();
            RegisterTypeTable10();
            RegisterTypeTable11();
            RegisterTypeTable12();
            RegisterTypeTable13();
            RegisterTypeTable14();
            RegisterTypeTable15();
            RegisterTypeTable16();
            RegisterTypeTable17();
            RegisterTypeTable18();
            RegisterTypeTable19();
            RegisterTypeTable20();
            RegisterTypeTable21();
            RegisterTypeTable22();
            RegisterTypeTable23();
            RegisterTypeTable24();
            RegisterTypeTable25();
            RegisterTypeTable26();
            RegisterTypeTable27();
            RegisterTypeTable28();
            RegisterTypeTable29();
            RegisterTypeTable30();
            RegisterTypeTable31();
            RegisterTypeTable32();
            RegisterTypeTable33();
            RegisterTypeTable34();
            RegisterTypeTable35();
            RegisterTypeTable36();
            RegisterTypeTable37();
            RegisterTypeTable38();
            RegisterTypeTable39();
            RegisterTypeTable40();
            RegisterTypeTable41();
            RegisterTypeTable42();
            // Reached only when every one of the 129 registration calls above has returned
            // normally, so a true value means all three tables were filled completely.
            enabled = true;
        }
        /// <summary>
        /// First block of typeToId entries. It holds the only small, one-per-type ids in the map,
        /// then begins the large group of types that share id 105.
        /// </summary>
        private static void RegisterTypeToId0()
        {
            // AssetIndex and its nested Entry type are separate Type objects, so each needs its
            // own key; they get the distinct ids 1 and 2.
            typeToId[typeof(President.Assets.AssetIndex)] = 1;
            typeToId[typeof(President.Assets.AssetIndex.Entry)] = 2;
            // Ref is written without a namespace prefix, so C# name lookup resolves it from the
            // enclosing President namespace or an outer scope, not from Models.
            typeToId[typeof(Ref)] = 3;
            // The key is an interface type. A lookup keyed by an object's runtime type (GetType)
            // always returns a concrete type, so it can never hit this entry; only a lookup that
            // passes typeof(IObjDeserializable) itself finds id 4.
            typeToId[typeof(IObjDeserializable)] = 4;
            // These three keys get consecutive distinct ids, 5, 6 and 7, so each one remains
            // identifiable on its own in this map.
            typeToId[typeof(XorFloat)] = 5;
            typeToId[typeof(XorInt)] = 6;
            typeToId[typeof(XorLong)] = 7;
            // From here on, dozens of types across this and the following methods all map to 105.
            // A lookup for any one of them returns 105, and 105 alone cannot tell which of them
            // was meant.
            typeToId[typeof(Models.AreaReleaseAction)] = 105;
            typeToId[typeof(Models.ExtendLandAction)] = 105;
            typeToId[typeof(Models.ExtendLandByCoinAction)] = 105;
            typeToId[typeof(Models.FinishAreaAbilityAction)] = 105;
            typeToId[typeof(Models.MeteoriteAction)] = 105;
            typeToId[typeof(Models.UpdateInsufficientResourcesAction)] = 105;
            typeToId[typeof(Models.AttackerAction)] = 105;
            typeToId[typeof(Models.AttackerAttackBuildingAction)] = 105;
            typeToId[typeof(Models.AttackerAttackDefenderAction)] = 105;
            typeToId[typeof(Models.AttackerChangePathAction)] = 105;
            typeToId[typeof(Models.AttackerChangeTargetAction)] = 105;
            typeToId[typeof(Models.AttackerChangeTargetDefenderAction)] = 105;
        }
        /// <summary>
        /// Continues the id 105 group and changes no earlier entry. Splitting the group across
        /// several methods has no effect on the resulting map, because each key is written once.
        /// </summary>
        private static void RegisterTypeToId1()
        {
            // Like every entry in the group, this is an exact-type key: a class derived from
            // AttackerCollectCoinAction that is not listed here gets no entry from this map.
            typeToId[typeof(Models.AttackerCollectCoinAction)] = 105;
            typeToId[typeof(Models.AttackerCollectItemAction)] = 105;
            typeToId[typeof(Models.AttackerFinishAction)] = 105;
            typeToId[typeof(Models.AttackerGenerateAction)] = 105;
            typeToId[typeof(Models.AttackerMineDefenseAction)] = 105;
            typeToId[typeof(Models.AttackerOwnerLoginAction)] = 105;
            typeToId[typeof(Models.AttackerPutAction)] = 105;
            typeToId[typeof(Models.AttackerPutDefenderAction)] = 105;
            typeToId[typeof(Models.AttackerReportDefenseBuildingAction)] = 105;
            typeToId[typeof(Models.AttackerTakeHappeningAction)] = 105;
            typeToId[typeof(Models.AttackerBuildingBreakdownAction)] = 105;
            typeToId[typeof(Models.AttackerBuildingRecoveryAction)] = 105;
            typeToId[typeof(Models.BoostActiveSkillAction)] = 105;
            typeToId[typeof(Models.BoostAllCoinAction)] = 105;
            typeToId[typeof(Models.BoostCoinAction)] = 105;
            typeToId[typeof(Models.BoostCollectItemAction)] = 105;
            typeToId[typeof(Models.BoostProductAction)] = 105;
            typeToId[typeof(Models.BuildingDeleteAction)] = 105;
            typeToId[typeof(Models.BuildingLeftAction)] = 105;
            typeToId[typeof(Models.BuildingUpdateAction)] = 105;
        }
        /// <summary>
        /// Third block of the id 105 group. The mix of building, happening and mining types here
        /// all share the same value.
        /// </summary>
        private static void RegisterTypeToId2()
        {
            typeToId[typeof(Models.CollectAction)] = 105;
            typeToId[typeof(Models.FasterActiveSkillAction)] = 105;
            typeToId[typeof(Models.FasterBuildingCompleteWithTicketAction)] = 105;
            typeToId[typeof(Models.FasterCoinAction)] = 105;
            typeToId[typeof(Models.FasterCollectItemAction)] = 105;
            typeToId[typeof(Models.FasterProductAction)] = 105;
            typeToId[typeof(Models.FinishAbilityAction)] = 105;
            typeToId[typeof(Models.FinishAttackAbilityAction)] = 105;
            typeToId[typeof(Models.FinishBuildingAction)] = 105;
            typeToId[typeof(Models.FinishBuildingNowAction)] = 105;
            // The happening entries use the same id as the building entries above them. For
            // example, CancelHappeningAction and FinishBuildingAction both look up to 105.
            typeToId[typeof(Models.CancelHappeningAction)] = 105;
            typeToId[typeof(Models.CompleteHappeningAction)] = 105;
            typeToId[typeof(Models.FailHappeningAction)] = 105;
            typeToId[typeof(Models.FriendRescueHappeningAction)] = 105;
            typeToId[typeof(Models.PreventionHappeningAction)] = 105;
            typeToId[typeof(Models.RescueHappeningAction)] = 105;
            typeToId[typeof(Models.SendHappeningAction)] = 105;
            typeToId[typeof(Models.StartHappeningAction)] = 105;
            typeToId[typeof(Models.MiningAction)] = 105;
            typeToId[typeof(Models.OfflineCollectAction)] = 105;
        }
        /// <summary>
        /// Fourth block of the id 105 group, covering level-up, promotion, release and
        /// building-start types.
        /// </summary>
        private static void RegisterTypeToId3()
        {
            typeToId[typeof(Models.AttackerLevelUpAction)] = 105;
            typeToId[typeof(Models.FasterLevelUpBuildingWithTicketAction)] = 105;
            typeToId[typeof(Models.FasterPromotionWithTicketAction)] = 105;
            typeToId[typeof(Models.FinishLevelUpBuildingAction)] = 105;
            typeToId[typeof(Models.FinishLevelUpBuildingWithGoldAction)] = 105;
            typeToId[typeof(Models.FinishPromotionBuildingAction)] = 105;
            typeToId[typeof(Models.FinishPromotionBuildingNowAction)] = 105;
            typeToId[typeof(Models.StartLevelUpBuildingAction)] = 105;
            typeToId[typeof(Models.StartLevelUpBuildingWithGoldAction)] = 105;
            typeToId[typeof(Models.StartPromotionBuildingAction)] = 105;
            typeToId[typeof(Models.StartPromotionBuildingWithGoldAction)] = 105;
            typeToId[typeof(Models.ReduceHappeningHPAction)] = 105;
            typeToId[typeof(Models.ReleaseBuildingAction)] = 105;
            typeToId[typeof(Models.ReleaseObjectAction)] = 105;
            typeToId[typeof(Models.ReleaseObjectWithGoldAction)] = 105;
            typeToId[typeof(Models.RepairBuildingAbilityAction)] = 105;
            typeToId[typeof(Models.RepairBuildingAbilityWithGoldAction)] = 105;
            typeToId[typeof(Models.StartBuildingAction)] = 105;
            typeToId[typeof(Models.StartBuildingWithGoldAction)] = 105;
            typeToId[typeof(Models.BuyoutAction)] = 105;
        }
        /// <summary>
        /// Fifth block of the id 105 group, covering buyout and event panel types.
        /// </summary>
        private static void RegisterTypeToId4()
        {
            typeToId[typeof(Models.CancelBuyoutAction)] = 105;
            typeToId[typeof(Models.CancelBuyoutByUserAction)] = 105;
            typeToId[typeof(Models.FinishBoostBuyoutAction)] = 105;
            typeToId[typeof(Models.FinishBuyoutAction)] = 105;
            typeToId[typeof(Models.FinishBuyoutByUserAction)] = 105;
            typeToId[typeof(Models.OpposedBuyoutAction)] = 105;
            typeToId[typeof(Models.RemoveBuyoutAction)] = 105;
            typeToId[typeof(Models.StartBuyoutByUserAction)] = 105;
            typeToId[typeof(Models.StartBuyoutAction)] = 105;
            typeToId[typeof(Models.BasicEventPanelAction)] = 105;
            typeToId[typeof(Models.BuildingEventPanelAction)] = 105;
            typeToId[typeof(Models.EventPanelBombAction)] = 105;
            // The key spelling must match the declared type name exactly, because typeof binds at
            // compile time; renaming the type means changing this line too, or the build fails.
            typeToId[typeof(Models.EventPanelBuildingChaneOwnerAction)] = 105;
            typeToId[typeof(Models.EventPanelBuildingLevelMaxAction)] = 105;
            typeToId[typeof(Models.EventPanelBuildingLevelOneAction)] = 105;
            typeToId[typeof(Models.EventPanelCoinDecreaseAction)] = 105;
            typeToId[typeof(Models.EventPanelCoinHalfAction)] = 105;
            typeToId[typeof(Models.EventPanelCoinIncreaseAction)] = 105;
            typeToId[typeof(Models.EventPanelCoinZeroAction)] = 105;
            typeToId[typeof(Models.EventPanelStart)] = 105;
        }
        /// <summary>
        /// Sixth block of the id 105 group. It takes keys from more than one namespace, and all of
        /// them still map to 105.
        /// </summary>
        private static void RegisterTypeToId5()
        {
            typeToId[typeof(Models.SingleUserCoinEventPanelAction)] = 105;
            typeToId[typeof(Models.BuildingAction)] = 105;
            typeToId[typeof(Models.CombinedAction)] = 105;
            typeToId[typeof(Models.DoubleVersionAction)] = 105;
            // ErrorAction has no Models prefix, unlike its neighbours, so it resolves through the
            // enclosing namespace scope. It still receives the shared id 105.
            typeToId[typeof(ErrorAction)] = 105;
            typeToId[typeof(Models.PresidentAction)] = 105;
            typeToId[typeof(Models.NoneAction)] = 105;
            typeToId[typeof(Models.SingleVersionAction)] = 105;
            typeToId[typeof(Models.HelpSendAction)] = 105;
            typeToId[typeof(Models.HelpRecvAction)] = 105;
            typeToId[typeof(Models.HuntMissTapAction)] = 105;
            typeToId[typeof(Models.HuntSendAction)] = 105;
            typeToId[typeof(Models.HuntSyncAction)] = 105;
            typeToId[typeof(Models.HuntTapAction)] = 105;
            typeToId[typeof(Models.HuntUpdateAction)] = 105;
            typeToId[typeof(Models.SocialBeginWriteMessage)] = 105;
            typeToId[typeof(Models.SocialCapsuleSelectAction)] = 105;
            typeToId[typeof(Models.SocialEndWriteMessage)] = 105;
            typeToId[typeof(Models.SocialFallDownAction)] = 105;
            // This key comes from the deeper Models.Actions.FriendSocial namespace, yet it maps to
            // the same 105 as the Models types around it, so namespace plays no part in the id.
            typeToId[typeof(Models.Actions.FriendSocial.SocialGoBackAction)] = 105;
        }
        /// <summary>
        /// Seventh block of the id 105 group, covering social, surprise, mission and move-happening
        /// types.
        /// </summary>
        private static void RegisterTypeToId6()
        {
            typeToId[typeof(Models.SocialMoveVisitorAction)] = 105;
            typeToId[typeof(Models.SocialOpenCapsulAction)] = 105;
            typeToId[typeof(Models.SocialSendMessageAction)] = 105;
            typeToId[typeof(Models.SocialThankYouAction)] = 105;
            typeToId[typeof(Models.SurpriseCompleteAction)] = 105;
            typeToId[typeof(Models.SurpriseOpenAction)] = 105;
            typeToId[typeof(Models.SurpriseSendAction)] = 105;
            typeToId[typeof(Models.SurpriseTapAction)] = 105;
            typeToId[typeof(Models.DeliveryMissionAction)] = 105;
            typeToId[typeof(Models.FinishMissionAction)] = 105;
            typeToId[typeof(Models.StartMissionAction)] = 105;
            typeToId[typeof(Models.UpdateLastPeopleAction)] = 105;
            typeToId[typeof(Models.UpdateMissionAction)] = 105;
            typeToId[typeof(Models.CollectMobAction)] = 105;
            typeToId[typeof(Models.SocialMobRewardNotifyAction)] = 105;
            typeToId[typeof(Models.MoveHappeningCompleteAction)] = 105;
            typeToId[typeof(Models.MoveHappeningCreateAction)] = 105;
            typeToId[typeof(Models.MoveHappeningDestroyEndAction)] = 105;
            typeToId[typeof(Models.MoveHappeningDestroyStartAction)] = 105;
            typeToId[typeof(Models.MoveHappeningFailedAction)] = 105;
        }
        /// <summary>
        /// Eighth block of the id 105 group. It keeps adding to the group without reusing any key
        /// that was written earlier.
        /// </summary>
        private static void RegisterTypeToId7()
        {
            typeToId[typeof(Models.MoveHappeningMoveAction)] = 105;
            typeToId[typeof(Models.MoveHappeningMoveDestoryedAction)] = 105;
            typeToId[typeof(Models.MoveHappeningSupportAction)] = 105;
            typeToId[typeof(Models.FinishMiniMissionAction)] = 105;
            typeToId[typeof(Models.CollectItemOfflineAction)] = 105;
            typeToId[typeof(Models.CollectItemAction)] = 105;
            typeToId[typeof(Models.TutorialCollectItemAction)] = 105;
            typeToId[typeof(Models.FinishProductItemAction)] = 105;
            typeToId[typeof(Models.StartProductItemAction)] = 105;
            typeToId[typeof(Models.StartProductItemWithGoldAction)] = 105;
            typeToId[typeof(Models.UpgradeProductItemAction)] = 105;
            typeToId[typeof(Models.AreaBuildingBoostCoinAction)] = 105;
            typeToId[typeof(Models.AreaBuildingResetCoinAction)] = 105;
            typeToId[typeof(Models.AutoCollectOtherSkillAction)] = 105;
            typeToId[typeof(Models.BoostActiveSkillCoolTimeAction)] = 105;
            typeToId[typeof(Models.BoostBuildingCompleteTimeAction)] = 105;
            typeToId[typeof(Models.CancelBuyoutSkillAction)] = 105;
            typeToId[typeof(Models.ChangeBuyoutCoinAction)] = 105;
            typeToId[typeof(Models.CollectMerchantCoinAction)] = 105;
            typeToId[typeof(Models.CollectTaxAction)] = 105;
        }
        /// <summary>
        /// Ninth block of the id 105 group, covering skill-style action types, all of them mapped
        /// to 105.
        /// </summary>
        private static void RegisterTypeToId8()
        {
            typeToId[typeof(Models.CompleteBuildingRandomAction)] = 105;
            typeToId[typeof(Models.ContractMerchantAction)] = 105;
            typeToId[typeof(Models.DefenseMeteoriteAction)] = 105;
            typeToId[typeof(Models.DestroyBuildingObjectRandomAction)] = 105;
            typeToId[typeof(Models.FeverMiningActiveSkillAction)] = 105;
            typeToId[typeof(Models.FinishAllProductGenerateItemAction)] = 105;
            typeToId[typeof(Models.GetCoinActiveSkillAction)] = 105;
            typeToId[typeof(Models.GetCoinAreaBuildingIdsAction)] = 105;
            typeToId[typeof(Models.GetCoinNumberOfCommercialAction)] = 105;
            typeToId[typeof(Models.GetCoinRangeBuildingTypeAction)] = 105;
            typeToId[typeof(Models.GetCoinRangePeopleAction)] = 105;
            typeToId[typeof(Models.GetCoinRangeSquareAction)] = 105;
            typeToId[typeof(Models.GetCoinTotalPeopleAction)] = 105;
            typeToId[typeof(Models.GetRandomItemActiveSkillAction)] = 105;
            typeToId[typeof(Models.HighSpeedCollectCoinAction)] = 105;
            typeToId[typeof(Models.MoveCoinToPvPAction)] = 105;
            typeToId[typeof(Models.RandomMeteoriteAction)] = 105;
            typeToId[typeof(Models.StartGenerateAttackerActiveSkillAction)] = 105;
            typeToId[typeof(Models.TakeHappeningAction)] = 105;
            typeToId[typeof(Models.TakePvPEventSkillAction)] = 105;
        }
        /// <summary>
        /// Ends the id 105 group, then starts the smaller groups. Ids from here on still rise in
        /// the order they are written, up to the 355 entries in the next method.
        /// </summary>
        private static void RegisterTypeToId9()
        {
            typeToId[typeof(Models.StorageBuildingAddByRangeAction)] = 105;
            typeToId[typeof(Models.StorageBuildingAddAction)] = 105;
            // A key from the Models.Actions.Storage namespace, mixed in with Models keys that
            // share its value of 105.
            typeToId[typeof(Models.Actions.Storage.StorageBuildingBuyWithGoldAction)] = 105;
            typeToId[typeof(Models.StorageBuildingConvertAction)] = 105;
            typeToId[typeof(Models.StorageBuildingRemoveAction)] = 105;
            typeToId[typeof(Models.StorageBuildingSellAction)] = 105;
            typeToId[typeof(Models.FinishInTeamAction)] = 105;
            typeToId[typeof(Models.ProgressInTeamAction)] = 105;
            typeToId[typeof(Models.CompleteSceneAction)] = 105;
            typeToId[typeof(Models.LevelUpAction)] = 105;
            typeToId[typeof(Models.ExecuteReservationAction)] = 105;
            typeToId[typeof(Models.SellItemAction)] = 105;
            typeToId[typeof(Models.TeamLevelUpAction)] = 105;
            typeToId[typeof(Models.VipLevelUpAction)] = 105;
            // TournamentStatus comes from Models.Apis and is the only key given 194 in this block.
            typeToId[typeof(Models.Apis.TournamentStatus)] = 194;
            // Four types share 195, so EventModel and ShopEventModel, for example, both look up to
            // 195.
            typeToId[typeof(Models.EventModel)] = 195;
            typeToId[typeof(Models.NotImplEventModel)] = 195;
            typeToId[typeof(Models.ShopEventModel)] = 195;
            typeToId[typeof(Models.CaptureEventModel)] = 195;
            // The id 199 group starts as the last line of this method and carries on into the next
            // one; where the method boundary falls does not affect the map.
            typeToId[typeof(Models.TargetData)] = 199;
        }
        /// <summary>
        /// Finishes the 199 group, then writes the 207, 212, 355 and 220 groups in that order.
        /// </summary>
        private static void RegisterTypeToId10()
        {
            typeToId[typeof(Models.NoneTargetData)] = 199;
            typeToId[typeof(Models.CaptureFirstTargetData)] = 199;
            typeToId[typeof(Models.CaptureAmountTargetData)] = 199;
            typeToId[typeof(Models.CaptureEvolutionTargetData)] = 199;
            typeToId[typeof(Models.CaptureGenreCompleteTargetData)] = 199;
            typeToId[typeof(Models.CaptureAllCompleteTargetData)] = 199;
            // Six types share 207, and both NoneAreaAbilityModel and AreaAbilityModel are among
            // them.
            typeToId[typeof(Models.NoneAreaAbilityModel)] = 207;
            typeToId[typeof(Models.AreaAbilityModel)] = 207;
            typeToId[typeof(Models.ChangeBuyoutRateAbilityModel)] = 207;
            typeToId[typeof(Models.ContractMerchantAbilityModel)] = 207;
            typeToId[typeof(Models.MeteoriteAbilityModel)] = 207;
            typeToId[typeof(Models.MovePriceChangeAbilityModel)] = 207;
            // RectArea is the only key given 212 in this block.
            typeToId[typeof(Models.RectArea)] = 212;
            // The Models.abilities types get 355, which is written between 212 and 220. The order
            // in which ids are assigned does not follow their numeric order, and a Dictionary
            // keeps no ordering that could depend on it.
            typeToId[typeof(Models.abilities.HappeningAbility)] = 355;
            typeToId[typeof(Models.abilities.CollectCoinAbility)] = 355;
            typeToId[typeof(Models.abilities.CollectItemAbility)] = 355;
            typeToId[typeof(Models.abilities.AttackHeadOfficeAbility)] = 355;
            typeToId[typeof(Models.abilities.AttackAroundDefenseBuildingAbility)] = 355;
            typeToId[typeof(Models.abilities.DefenderAbility)] = 355;
            // Starts the id 220 group, which continues into RegisterTypeToId11.
            typeToId[typeof(Models.NoneAbilityModel)] = 220;
        }
        /// <summary>
        /// Completes the 220 group, then adds the 234 and 237 groups.
        /// </summary>
        private static void RegisterTypeToId11()
        {
            typeToId[typeof(Models.BuildingAbilityModel)] = 220;
            typeToId[typeof(Models.NotAvailableBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.RepairableAbilityModel)] = 220;
            typeToId[typeof(Models.HighSpeedCollectAbilityModel)] = 220;
            typeToId[typeof(Models.FireBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.MonsterBrokenBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.MonsterHalfBrokenBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.AutoCollectOtherBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.AttackerBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.BrokenBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.DefenseBuildingAbilityModel)] = 220;
            typeToId[typeof(Models.GenerateAttackerAbilityModel)] = 220;
            // Four building model types share 234; NoneBuildingModel, for example, returns the
            // same 234 as BuildingModel.
            typeToId[typeof(Models.BuildingModel)] = 234;
            typeToId[typeof(Models.NoneBuildingModel)] = 234;
            typeToId[typeof(Models.BaseBuildingModel)] = 234;
            typeToId[typeof(Models.BlankBuildingModel)] = 234;
            // Four promotion model types share 237.
            typeToId[typeof(Models.NoneBuildingPromotionModel)] = 237;
            typeToId[typeof(Models.BuildingPromotionModel)] = 237;
            typeToId[typeof(Models.LevelUpPromotionModel)] = 237;
            typeToId[typeof(Models.NormalBuildingPromotionModel)] = 237;
        }
        /// <summary>
        /// Holds two single-type ids, then opens the largest condition group, id 276, which runs to
        /// the end of the registrations shown.
        /// </summary>
        private static void RegisterTypeToId12()
        {
            // ColorModel gets 240 and CommentModel gets 241, each the only key in this block with
            // its value.
            typeToId[typeof(Models.ColorModel)] = 240;
            typeToId[typeof(Models.CommentModel)] = 241;
            // Every condition type from here to the end of RegisterTypeToId15 maps to 276.
            typeToId[typeof(Models.BuildingCondition)] = 276;
            typeToId[typeof(Models.StartPlotBuildingCondition)] = 276;
            typeToId[typeof(Models.MoveBuildingCondition)] = 276;
            typeToId[typeof(Models.ReleaseObstacleCondition)] = 276;
            typeToId[typeof(Models.CompleteBuildingCategoryGroupCondition)] = 276;
            typeToId[typeof(Models.PromoteBuildingCondition)] = 276;
            typeToId[typeof(Models.FindBuildingCondition)] = 276;
            typeToId[typeof(Models.FindBuildingParamCondition)] = 276;
            typeToId[typeof(Models.IsConnectToRoadBuildingCondition)] = 276;
            typeToId[typeof(Models.IsNotConnectToRoadBuildingCondition)] = 276;
            typeToId[typeof(Models.CreateBuildingCondition)] = 276;
            typeToId[typeof(Models.ReadyBuildingCondition)] = 276;
            typeToId[typeof(Models.CompleteBuildingCondition)] = 276;
            typeToId[typeof(Models.ReleaseBuildingCondition)] = 276;
            typeToId[typeof(Models.EntryBuildingCondition)] = 276;
            typeToId[typeof(Models.EntryObjectCondition)] = 276;
            typeToId[typeof(Models.RankUpBuildingCondition)] = 276;
            typeToId[typeof(Models.LevelUpBuildingCondition)] = 276;
        }
        /// <summary>
        /// Continues the 276 group. It includes keys whose names lack a Condition suffix, such as
        /// HasPlaceFieldtypeBuilding; the mapping goes by the listed type, whatever its name.
        /// </summary>
        private static void RegisterTypeToId13()
        {
            typeToId[typeof(Models.HasBrokenCondition)] = 276;
            typeToId[typeof(Models.HasNotBrokenCondition)] = 276;
            typeToId[typeof(Models.PassiveSkillBuildingCondition)] = 276;
            typeToId[typeof(Models.HasPlaceFieldtypeBuilding)] = 276;
            // The key spellings here, such as TargetBuildingCondtion, must match the declared type
            // names exactly for typeof to compile; correcting the spelling in one place alone
            // would break the build.
            typeToId[typeof(Models.TargetBuildingCondtion)] = 276;
            typeToId[typeof(Models.BuildingPeopleCondtion)] = 276;
            typeToId[typeof(Models.BuildingHasEffectiveBuildingId)] = 276;
            typeToId[typeof(Models.BuildingHasEffectiveBuildingType)] = 276;
            typeToId[typeof(Models.BuildingHasSupportBuildingType)] = 276;
            typeToId[typeof(Models.BuildingHasSupportBuildingId)] = 276;
            typeToId[typeof(Models.BuildingCanEvolveHouse)] = 276;
            typeToId[typeof(Models.BuildingHasOverPeopleRate)] = 276;
            typeToId[typeof(Models.BuildingToProgressTime)] = 276;
            typeToId[typeof(Models.BuildingFromProgressTime)] = 276;
            typeToId[typeof(Models.PlaceFieldTypeBuildingCondition)] = 276;
            typeToId[typeof(Models.NotImplementedCondition)] = 276;
            // Condition is itself a key with 276. Each listed subclass still needs its own line,
            // because an exact-type Dictionary never falls back to a base type's entry.
            typeToId[typeof(Models.Condition)] = 276;
            typeToId[typeof(Models.TargetUserCondtion)] = 276;
            typeToId[typeof(Models.MissionCondition)] = 276;
            typeToId[typeof(Models.AreaCondition)] = 276;
        }
        /// <summary>
        /// Continues the 276 group with condition types for resources, levels and buyouts.
        /// </summary>
        private static void RegisterTypeToId14()
        {
            typeToId[typeof(Models.SceneCondition)] = 276;
            typeToId[typeof(Models.CoinCondition)] = 276;
            typeToId[typeof(Models.BattlePointCondition)] = 276;
            typeToId[typeof(Models.GoldCondition)] = 276;
            typeToId[typeof(Models.ItemCondition)] = 276;
            typeToId[typeof(Models.PeopleCondition)] = 276;
            // NoneCondition shares 276 with every other condition, so its id alone does not set it
            // apart from, for example, CoinCondition.
            typeToId[typeof(Models.NoneCondition)] = 276;
            typeToId[typeof(Models.UnderValuePopulationCondition)] = 276;
            typeToId[typeof(Models.PeopleRangeCondition)] = 276;
            typeToId[typeof(Models.LevelCondition)] = 276;
            typeToId[typeof(Models.ElectricityCondition)] = 276;
            typeToId[typeof(Models.WaterCondition)] = 276;
            typeToId[typeof(Models.LandRangeCondition)] = 276;
            typeToId[typeof(Models.BuyoutCondition)] = 276;
            typeToId[typeof(Models.BuyoutBattleFirstCondition)] = 276;
            typeToId[typeof(Models.BuyoutBattleLastCondition)] = 276;
            typeToId[typeof(Models.ViewPageCondition)] = 276;
            typeToId[typeof(Models.LessWaterCondition)] = 276;
            typeToId[typeof(Models.LessElectricityCondition)] = 276;
            typeToId[typeof(Models.LessResourcesCondition)] = 276;
        }
        /// <summary>
        /// Last typeToId block in the class. It adds twenty more condition keys, all mapped to 276,
        /// and overwrites none of the earlier ones.
        /// </summary>
        private static void RegisterTypeToId15()
        {
            typeToId[typeof(Models.EnoughWaterCondition)] = 276;
            typeToId[typeof(Models.EnoughElectricityCondition)] = 276;
            typeToId[typeof(Models.EnoughResourcesCondition)] = 276;
            typeToId[typeof(Models.LessCoinCondition)] = 276;
            typeToId[typeof(Models.HappeningCondition)] = 276;
            typeToId[typeof(Models.CreateHappeningCondition)] = 276;
            typeToId[typeof(Models.CompleteHappeningCondition)] = 276;
            typeToId[typeof(Models.ProductCondition)] = 276;
            typeToId[typeof(Models.CreateProductCondition)] = 276;
            typeToId[typeof(Models.CompleteProductCondition)] = 276;
            typeToId[typeof(Models.FollowCondition)] = 276;
            typeToId[typeof(Models.SendGiftCondition)] = 276;
            // NeverCondition is registered like any other condition; its entry holds no special
            // value and maps to 276 like its neighbours.
            typeToId[typeof(Models.NeverCondition)] = 276;
            typeToId[typeof(Models.TapObstacleCondition)] = 276;
            typeToId[typeof(Models.RateCondition)] = 276;
            typeToId[typeof(Models.HasHappeningCondition)] = 276;
            typeToId[typeof(Models.TravelCondition)] = 276;
            typeToId[typeof(Models.PopulationCondition)] = 276;
            typeToId[typeof(Models.HasSupriseCondition)] = 276;
            typeToId[typeof(Models.HasNotSurpriseCondition)] = 276;
        }
    }
}
