/*
 * Assigns fixed integer IDs to model, skill, networking-message and tutorial-instruction types by
 * writing pairs into the shared static typeToIdDirect map of the partial StaticObjSerializer
 * class. Each RegisterTypeToIdDirectN method covers exactly twenty consecutive IDs starting at N
 * times 20, so the fourteen methods here, 23 through 36, together cover 460 to 739 with no gaps
 * and no repeats. The methods take no input and return nothing. Their only effect is on that one
 * field, which must already hold a usable instance when any of them runs. Each ID depends only on
 * a type's position in the listing, not on its namespace or name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President {
	public partial class StaticObjSerializer {

        // ----------------------------------------------------------
		// Dictionary

        private static void RegisterTypeToIdDirect23()
        {
            // Fills the block from 23 * 20 = 460 to 479. Every line is a plain indexer write keyed
            // by the exact Type object that typeof yields at compile time. If typeToIdDirect is a
            // Dictionary, writing a type that already has an entry replaces its ID instead of
            // throwing, so the call that runs last decides that type's number.
            typeToIdDirect[typeof(President.Models.Monsters)] = 460;
            typeToIdDirect[typeof(President.Models.MultiAreas)] = 461;
            typeToIdDirect[typeof(President.Models.Presents)] = 462;
            typeToIdDirect[typeof(President.Models.Shippings)] = 463;
            typeToIdDirect[typeof(President.Models.StorageBuildings)] = 464;
            typeToIdDirect[typeof(President.Models.Teams)] = 465;
            // LockedBuildingModel comes from the Managers sub-namespace but sits between
            // President.Models entries. Its ID, 466, comes from its place in the list, not from
            // where the type is declared.
            typeToIdDirect[typeof(President.Models.Managers.LockedBuildingModel)] = 466;
            typeToIdDirect[typeof(President.Models.Users)] = 467;
            typeToIdDirect[typeof(President.Models.MobMessageModel)] = 468;
            // The Npc strategy types take 469 to 475 in listed order. Strategy itself comes last
            // at 475, after the more specific names, because numbering follows line order.
            typeToIdDirect[typeof(President.Models.Npc.CollectStrategy)] = 469;
            typeToIdDirect[typeof(President.Models.Npc.CompleteStrategy)] = 470;
            typeToIdDirect[typeof(President.Models.Npc.ConnectRoadStrategy)] = 471;
            typeToIdDirect[typeof(President.Models.Npc.MoveUnsuppliedBuildingStrategy)] = 472;
            typeToIdDirect[typeof(President.Models.Npc.OpenRoadStrategy)] = 473;
            typeToIdDirect[typeof(President.Models.Npc.RandomPlotStrategy)] = 474;
            // The key is the exact Type, so Strategy and the types named like it are separate keys
            // with separate IDs. The map does not group them by inheritance.
            typeToIdDirect[typeof(President.Models.Npc.Strategy)] = 475;
            // The Present-named types begin here with NonePresent at 476. The group runs on into
            // the next method and ends with Present at 483, so a related group of types can span
            // two blocks.
            typeToIdDirect[typeof(President.Models.NonePresent)] = 476;
            typeToIdDirect[typeof(President.Models.BuildingPresent)] = 477;
            typeToIdDirect[typeof(President.Models.ItemPresent)] = 478;
            typeToIdDirect[typeof(President.Models.CoinPresent)] = 479;
        }

        /// <summary>
        /// Covers 24 * 20 = 480 to 499. The block boundary is purely a count of twenty lines, which
        /// is why the Present group started in the method above and the Skills range begins on this
        /// block's last line.
        /// </summary>
        private static void RegisterTypeToIdDirect24()
        {
            typeToIdDirect[typeof(President.Models.GoldPresent)] = 480;
            typeToIdDirect[typeof(President.Models.PointPresent)] = 481;
            typeToIdDirect[typeof(President.Models.IdPresent)] = 482;
            // Present takes 483, after its named variants at 476 to 482. As with Strategy, the
            // more general name does not get the lowest number.
            typeToIdDirect[typeof(President.Models.Present)] = 483;
            // The three Reservation-named types get 484 to 486. Reservation itself sits between
            // its two variants, showing again that numbering is positional only.
            typeToIdDirect[typeof(President.Models.CoinReservation)] = 484;
            typeToIdDirect[typeof(President.Models.Reservation)] = 485;
            typeToIdDirect[typeof(President.Models.NoneReservation)] = 486;
            // The Reward-named types take 487 to 496 in listed order, with Reward last at 496.
            typeToIdDirect[typeof(President.Models.NoneReward)] = 487;
            typeToIdDirect[typeof(President.Models.CoinReward)] = 488;
            typeToIdDirect[typeof(President.Models.GoldReward)] = 489;
            typeToIdDirect[typeof(President.Models.BattlePointReward)] = 490;
            typeToIdDirect[typeof(President.Models.DevelopmentPointReward)] = 491;
            typeToIdDirect[typeof(President.Models.BuildingReward)] = 492;
            typeToIdDirect[typeof(President.Models.ItemReward)] = 493;
            typeToIdDirect[typeof(President.Models.StaffReward)] = 494;
            typeToIdDirect[typeof(President.Models.PictureReward)] = 495;
            typeToIdDirect[typeof(President.Models.Reward)] = 496;
            // ScalableTimeSpan and LangPack get 497 and 498 in the same sequence as the model
            // classes. Nothing in this map separates one kind of registered type from another.
            typeToIdDirect[typeof(President.Models.ScalableTimeSpan)] = 497;
            typeToIdDirect[typeof(President.Models.LangPack)] = 498;
            // DummyBuildingActiveSkill at 499 is the first President.Models.Skills entry, and it
            // closes the block. The skill types continue without a break into the next method at
            // 500.
            typeToIdDirect[typeof(President.Models.Skills.DummyBuildingActiveSkill)] = 499;
        }

        /// <summary>
        /// Covers 25 * 20 = 500 to 519, all from President.Models.Skills.
        /// </summary>
        private static void RegisterTypeToIdDirect25()
        {
            // The typeof operand is checked by the compiler. If this class is renamed through a
            // refactoring that also updates this line, the entry still maps the same type to 500.
            // If the class is deleted, this file stops compiling.
            typeToIdDirect[typeof(President.Models.Skills.DefalutBuildingActiveSkill)] = 500;
            typeToIdDirect[typeof(President.Models.Skills.TimeBuildingActiveSkill)] = 501;
            typeToIdDirect[typeof(President.Models.Skills.TargetBuildingActiveSkill)] = 502;
            typeToIdDirect[typeof(President.Models.Skills.HappeningBuildingActiveSkill)] = 503;
            // 504 through 519 continue the Skills types in listed order. The ID depends only on
            // the position within this run.
            typeToIdDirect[typeof(President.Models.Skills.ProtecteBuildingBuyoutSelfSkill)] = 504;
            typeToIdDirect[typeof(President.Models.Skills.RandomMeteoriteSkill)] = 505;
            typeToIdDirect[typeof(President.Models.Skills.ChangeBuyoutcoinRangeSkill)] = 506;
            typeToIdDirect[typeof(President.Models.Skills.AreaBuildingBoostCoinSkill)] = 507;
            typeToIdDirect[typeof(President.Models.Skills.HighSpeedCollectCoinSkill)] = 508;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinNumberOfCommercialSkill)] = 509;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinRangePeopleSkill)] = 510;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinTotalPeopleSkill)] = 511;
            typeToIdDirect[typeof(President.Models.Skills.CollectTaxSkill)] = 512;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinActiveSkill)] = 513;
            typeToIdDirect[typeof(President.Models.Skills.MoveSingleCoinSkill)] = 514;
            // CollectCoinWhileLogout takes 515 even though its name lacks the Skill suffix its
            // neighbours carry. Any type written here gets the next number in the sequence.
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinWhileLogout)] = 515;
            typeToIdDirect[typeof(President.Models.Skills.AreaBuildingCollectCoinResetSkill)] = 516;
            typeToIdDirect[typeof(President.Models.Skills.BoostBuildingBuyoutSelfSkill)] = 517;
            typeToIdDirect[typeof(President.Models.Skills.DefenceMeteoriteSkill)] = 518;
            typeToIdDirect[typeof(President.Models.Skills.CreateEventPanelSkill)] = 519;
        }

        /// <summary>
        /// Covers 26 * 20 = 520 to 539.
        /// </summary>
        private static void RegisterTypeToIdDirect26()
        {
            // HappeningSkill at 520 starts this block, and its Happening-named relatives follow at
            // 521 and 522. The general name comes first here, unlike the Strategy and Present
            // groups, which again shows the order is whatever was listed.
            typeToIdDirect[typeof(President.Models.Skills.HappeningSkill)] = 520;
            typeToIdDirect[typeof(President.Models.Skills.ReduceHappeningHpSkill)] = 521;
            typeToIdDirect[typeof(President.Models.Skills.SupportHappeningHpSkill)] = 522;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinAreaBuildingIdsSkill)] = 523;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinRangeBuildingTypesSkill)] = 524;
            typeToIdDirect[typeof(President.Models.Skills.GetCoinRangeBuildingSquaresSkill)] = 525;
            typeToIdDirect[typeof(President.Models.Skills.GetRandomItemActiveSkill)] = 526;
            // Names such as BoostBuildingCompleteTimeSKill are used exactly as declared. The
            // typeof expression must match the real type name character for character, or the file
            // does not compile.
            typeToIdDirect[typeof(President.Models.Skills.BoostBuildingCompleteTimeSKill)] = 527;
            typeToIdDirect[typeof(President.Models.Skills.TakeRandomPvpEventSkill)] = 528;
            typeToIdDirect[typeof(President.Models.Skills.DestroyBuildingObjectRandom)] = 529;
            typeToIdDirect[typeof(President.Models.Skills.CompleteBuildingRandom)] = 530;
            typeToIdDirect[typeof(President.Models.Skills.BoostActiveSkillCoolTime)] = 531;
            typeToIdDirect[typeof(President.Models.Skills.FinishAllProductGenerateItem)] = 532;
            typeToIdDirect[typeof(President.Models.Skills.ForceCancelBuyOut)] = 533;
            typeToIdDirect[typeof(President.Models.Skills.AutoCollectOtherActiveSkill)] = 534;
            typeToIdDirect[typeof(President.Models.Skills.FeverMiningActiveSkill)] = 535;
            // 536 is the last active-style entry. The AreaCollectCoinCapacity passive group starts
            // at 537 and runs into the next method.
            typeToIdDirect[typeof(President.Models.Skills.GenerateAttackerActiveSkill)] = 536;
            typeToIdDirect[typeof(President.Models.Skills.AreaCollectCoinCapacityPassiveSkill)] = 537;
            typeToIdDirect[typeof(President.Models.Skills.AreaCollectCoinCapacityPersentUpPassiveSkill)] = 538;
            typeToIdDirect[typeof(President.Models.Skills.AreaCollectCoinCapacityPersentDownPassiveSkill)] = 539;
        }

        /// <summary>
        /// Covers 27 * 20 = 540 to 559.
        /// </summary>
        private static void RegisterTypeToIdDirect27()
        {
            // The AreaCollectCoinCapacity group takes 537 to 541 across the block edge: the
            // general passive first, then the two percent variants, then the two plain Up and Down
            // variants.
            typeToIdDirect[typeof(President.Models.Skills.AreaCollectCoinCapacityUpPassiveSkill)] = 540;
            typeToIdDirect[typeof(President.Models.Skills.AreaCollectCoinCapacityDownPassiveSkill)] = 541;
            // Entries from the Skills.Passive sub-namespace, 542 to 551, sit in the middle of the
            // Skills list. Being in a deeper namespace gives them no separate ID range.
            typeToIdDirect[typeof(President.Models.Skills.Passive.AttackDefenseBuildingPassiveSkill)] = 542;
            typeToIdDirect[typeof(President.Models.Skills.Passive.AttackDefensePassiveSkill)] = 543;
            typeToIdDirect[typeof(President.Models.Skills.Passive.AttackMineDefenseBuildingPassiveSkill)] = 544;
            typeToIdDirect[typeof(President.Models.Skills.Passive.AttackReportDefenseBuildingPassiveSkill)] = 545;
            typeToIdDirect[typeof(President.Models.Skills.Passive.BuyoutSuccessRatePassiveSkill)] = 546;
            typeToIdDirect[typeof(President.Models.Skills.Passive.BuyoutPriceRatePassiveSkill)] = 547;
            typeToIdDirect[typeof(President.Models.Skills.Passive.BuyoutSuccessRateDownPassiveSkill)] = 548;
            typeToIdDirect[typeof(President.Models.Skills.Passive.BuyoutSuccessRateUpPassiveSkill)] = 549;
            typeToIdDirect[typeof(President.Models.Skills.Passive.AvailableBuyoutPriceRateUpPassiveSkill)] = 550;
            typeToIdDirect[typeof(President.Models.Skills.Passive.BuyoutPriceRateDownPassiveSkill)] = 551;
            // The four Casino-named passives take 552 to 555, with the general CasinoPassiveSkill
            // first.
            typeToIdDirect[typeof(President.Models.Skills.CasinoPassiveSkill)] = 552;
            typeToIdDirect[typeof(President.Models.Skills.CasinoExchangePassiveSkill)] = 553;
            typeToIdDirect[typeof(President.Models.Skills.CasinoBetPvpPassiveSkill)] = 554;
            typeToIdDirect[typeof(President.Models.Skills.CasinoSlotPassiveSkill)] = 555;
            // The CollectCoinCapacity group starts at 556 and ends at 560 in the next method. It
            // follows the same five-entry shape as the AreaCollectCoinCapacity group.
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinCapacityPassiveSkill)] = 556;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinCapacityPersentUpPassiveSkill)] = 557;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinCapacityPersentDownPassiveSkill)] = 558;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinCapacityUpPassiveSkill)] = 559;
        }

        /// <summary>
        /// Covers 28 * 20 = 560 to 579.
        /// </summary>
        private static void RegisterTypeToIdDirect28()
        {
            // This entry closes the CollectCoinCapacity group. The CollectCoinSpeed group at 561
            // to 565 then repeats the five-entry shape: the general type, two percent variants,
            // then two plain variants.
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinCapacityDownPassiveSkill)] = 560;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinSpeedPassiveSkill)] = 561;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinSpeedPersentUpPassiveSkill)] = 562;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinSpeedPersentDownPassiveSkill)] = 563;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinSpeedUpPassiveSkill)] = 564;
            typeToIdDirect[typeof(President.Models.Skills.CollectCoinSpeedDownPassiveSkill)] = 565;
            // CollectItem has a general entry, two percent variants and two count variants, at 566
            // to 570.
            typeToIdDirect[typeof(President.Models.Skills.CollectItemPassiveSkill)] = 566;
            typeToIdDirect[typeof(President.Models.Skills.CollectItemPersentUpPassiveSkill)] = 567;
            typeToIdDirect[typeof(President.Models.Skills.CollectItemPersentDownPassiveSkill)] = 568;
            typeToIdDirect[typeof(President.Models.Skills.CollectItemCountUpPassiveSkill)] = 569;
            typeToIdDirect[typeof(President.Models.Skills.CollectItemCountDownPassiveSkill)] = 570;
            // DummyPassiveSkill and NonePassiveSkill at 571 and 572 fall between ordinary groups.
            // Each is keyed by its own Type, just like the others.
            typeToIdDirect[typeof(President.Models.Skills.DummyPassiveSkill)] = 571;
            typeToIdDirect[typeof(President.Models.Skills.NonePassiveSkill)] = 572;
            // EnergyElectric takes 573 to 577 in the same general, percent, count order.
            // EnergyWater starts at 578 and finishes in the next block at 582.
            typeToIdDirect[typeof(President.Models.Skills.EnergyElectricPassiveSkill)] = 573;
            typeToIdDirect[typeof(President.Models.Skills.EnergyElectricPersentUpPassiveSkill)] = 574;
            typeToIdDirect[typeof(President.Models.Skills.EnergyElectricPersentDownPassiveSkill)] = 575;
            typeToIdDirect[typeof(President.Models.Skills.EnergyElectricCountUpPassiveSkill)] = 576;
            typeToIdDirect[typeof(President.Models.Skills.EnergyElectricCountDownPassiveSkill)] = 577;
            typeToIdDirect[typeof(President.Models.Skills.EnergyWaterPassiveSkill)] = 578;
            typeToIdDirect[typeof(President.Models.Skills.EnergyWaterPersentUpPassiveSkill)] = 579;
        }

        /// <summary>
        /// Covers 29 * 20 = 580 to 599.
        /// </summary>
        private static void RegisterTypeToIdDirect29()
        {
            typeToIdDirect[typeof(President.Models.Skills.EnergyWaterPersentDownPassiveSkill)] = 580;
            typeToIdDirect[typeof(President.Models.Skills.EnergyWaterCountUpPassiveSkill)] = 581;
            typeToIdDirect[typeof(President.Models.Skills.EnergyWaterCountDownPassiveSkill)] = 582;
            typeToIdDirect[typeof(President.Models.Skills.EvolveBuildingPassiveSkill)] = 583;
            // HappeningPreventionPassiveSkill comes from Skills.Passive but still takes 584, the
            // next number in the shared sequence.
            typeToIdDirect[typeof(President.Models.Skills.Passive.HappeningPreventionPassiveSkill)] = 584;
            // ImpactareaPeople has three entries, 585 to 587. ImpactareaSpace has seven, 588 to
            // 594, because it carries count, percent and plain Up and Down variants. Group size
            // varies, so numbers cannot be predicted from the group's name.
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaPeoplePassiveSkill)] = 585;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaPeopleCountUpPassiveSkill)] = 586;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaPeopleCountDownPassiveSkill)] = 587;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpacePassiveSkill)] = 588;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpaceCountUpPassiveSkill)] = 589;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpaceCountDownPassiveSkill)] = 590;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpacePersentUpPassiveSkill)] = 591;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpacePersentDownPassiveSkill)] = 592;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpaceUpPassiveSkill)] = 593;
            typeToIdDirect[typeof(President.Models.Skills.ImpactareaSpaceDownPassiveSkill)] = 594;
            typeToIdDirect[typeof(President.Models.Skills.Passive.MarketPassiveSkill)] = 595;
            // The PlaceFieldTypeCoin group starts at 596 without a matching general type at its
            // head. PlaceFieldTypePassiveSkill appears later at 606, so general types need not
            // come first.
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeCoinPassiveSkill)] = 596;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeCoinUpPassiveSkill)] = 597;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeCoinDownPassiveSkill)] = 598;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill)] = 599;
        }

        /// <summary>
        /// Covers 30 * 20 = 600 to 619.
        /// </summary>
        private static void RegisterTypeToIdDirect30()
        {
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill)] = 600;
            // The PlaceFieldTypeItem, Water and Electricity groups each have a general type plus
            // Up, Down, PercentUp and PercentDown variants. They take five consecutive IDs each:
            // 601 to 605, 607 to 611 and 612 to 616.
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeItemPassiveSkill)] = 601;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeItemUpPassiveSkill)] = 602;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeItemDownPassiveSkill)] = 603;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill)] = 604;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill)] = 605;
            // PlaceFieldTypePassiveSkill at 606 is wedged between the Item and Water groups. This
            // confirms that the ID follows line position, not any naming hierarchy.
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypePassiveSkill)] = 606;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeWaterPassiveSkill)] = 607;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeWaterUpPassiveSkill)] = 608;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeWaterDownPassiveSkill)] = 609;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill)] = 610;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill)] = 611;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeElectricityPassiveSkill)] = 612;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill)] = 613;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill)] = 614;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill)] = 615;
            typeToIdDirect[typeof(President.Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill)] = 616;
            // The last three entries of this block are single types rather than groups, taking
            // 617, 618 and 619.
            typeToIdDirect[typeof(President.Models.Skills.PlantItemPassiveSkill)] = 617;
            typeToIdDirect[typeof(President.Models.Skills.CreateSaboteurPassiveSkill)] = 618;
            typeToIdDirect[typeof(President.Models.Skills.ReleaseActiveSkillPassiveSkill)] = 619;
        }

        /// <summary>
        /// Covers 31 * 20 = 620 to 639.
        /// </summary>
        private static void RegisterTypeToIdDirect31()
        {
            // SendPeople takes 620 to 624: the general type, the two Persent variants, then the
            // plain Up and Down variants.
            typeToIdDirect[typeof(President.Models.Skills.SendPeoplePassiveSkill)] = 620;
            typeToIdDirect[typeof(President.Models.Skills.SendPeoplePersentUpPassiveSkill)] = 621;
            typeToIdDirect[typeof(President.Models.Skills.SendPeoplePersentDownPassiveSkill)] = 622;
            typeToIdDirect[typeof(President.Models.Skills.SendPeopleUpPassiveSkill)] = 623;
            typeToIdDirect[typeof(President.Models.Skills.SendPeopleDownPassiveSkill)] = 624;
            typeToIdDirect[typeof(President.Models.Skills.ShippingPassiveSkill)] = 625;
            typeToIdDirect[typeof(President.Models.Skills.StayPeoplePassiveSkill)] = 626;
            // The Skills range ends at 626. From 627 the list returns to President.Models with
            // TranslateModel, then the Trigger and WeakAction types.
            typeToIdDirect[typeof(President.Models.TranslateModel)] = 627;
            // Trigger at 628 comes before its named variants 629 to 634, the reverse of the Reward
            // and Strategy groups.
            typeToIdDirect[typeof(President.Models.Trigger)] = 628;
            typeToIdDirect[typeof(President.Models.NoneTrigger)] = 629;
            typeToIdDirect[typeof(President.Models.SupportTrigger)] = 630;
            typeToIdDirect[typeof(President.Models.PeopleTrigger)] = 631;
            typeToIdDirect[typeof(President.Models.HappeningTrigger)] = 632;
            typeToIdDirect[typeof(President.Models.ShortageElectricityTrigger)] = 633;
            typeToIdDirect[typeof(President.Models.ShortageWaterTrigger)] = 634;
            // The WeakAction-named types take 635 to 641 and run past this method's end into the
            // next block.
            typeToIdDirect[typeof(President.Models.MarkerWeakAction)] = 635;
            typeToIdDirect[typeof(President.Models.PlotMarkerWeakAction)] = 636;
            typeToIdDirect[typeof(President.Models.RemoveMarkerWeakAction)] = 637;
            typeToIdDirect[typeof(President.Models.PresidentWeakAction)] = 638;
            typeToIdDirect[typeof(President.Models.UserRelatedWeakAction)] = 639;
        }

        /// <summary>
        /// Covers 32 * 20 = 640 to 659.
        /// </summary>
        private static void RegisterTypeToIdDirect32()
        {
            typeToIdDirect[typeof(President.Models.NoneWeakAction)] = 640;
            typeToIdDirect[typeof(President.Models.TapWeakAction)] = 641;
            // The President.Networking message types take 642 to 658. The field is a single
            // Type-keyed map, so message types and model types share one ID space and never reuse
            // each other's numbers within this file.
            typeToIdDirect[typeof(President.Networking.ActionMsg)] = 642;
            typeToIdDirect[typeof(President.Networking.ConnectionMsg)] = 643;
            typeToIdDirect[typeof(President.Networking.JoinMsg)] = 644;
            typeToIdDirect[typeof(President.Networking.JoinMultiMsg)] = 645;
            typeToIdDirect[typeof(President.Networking.JoinAttackMsg)] = 646;
            typeToIdDirect[typeof(President.Networking.JoinSocialMsg)] = 647;
            typeToIdDirect[typeof(President.Networking.LogMessagesMsg)] = 648;
            typeToIdDirect[typeof(President.Networking.MatchingCompleteMsg)] = 649;
            typeToIdDirect[typeof(President.Networking.MatchingRefreshMsg)] = 650;
            // Msg gets 651 in the middle of the message list, not at its start. Any code that
            // relies on a particular ID for it must use 651 exactly.
            typeToIdDirect[typeof(President.Networking.Msg)] = 651;
            typeToIdDirect[typeof(President.Networking.NoneMsg)] = 652;
            typeToIdDirect[typeof(President.Networking.MultiLeaveRoomMsg)] = 653;
            typeToIdDirect[typeof(President.Networking.MultiRoomMsg)] = 654;
            typeToIdDirect[typeof(President.Networking.RequestMessagesMsg)] = 655;
            typeToIdDirect[typeof(President.Networking.SocialLeaveRoomMsg)] = 656;
            typeToIdDirect[typeof(President.Networking.SocialRoomMsg)] = 657;
            typeToIdDirect[typeof(President.Networking.UserMsg)] = 658;
            // ActionSenderLocker at 659 is the first Tutorial.Defs type, and it closes the block.
            // The tutorial types carry on from 660.
            typeToIdDirect[typeof(President.Tutorial.Defs.ActionSenderLocker)] = 659;
        }

        /// <summary>
        /// Covers 33 * 20 = 660 to 679, all tutorial definition types.
        /// </summary>
        private static void RegisterTypeToIdDirect33()
        {
            // The Arrow-named instructions take 660 to 668, and ClearArrowsInstruction follows at
            // 669.
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowInstruction)] = 660;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnUIInstruction)] = 661;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnStoreCategoryInstruction)] = 662;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnStoreItemInstruction)] = 663;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnBuildingInstruction)] = 664;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnSkillBuildingInstruction)] = 665;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnGridInstruction)] = 666;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnBuildingBalloonInstruction)] = 667;
            typeToIdDirect[typeof(President.Tutorial.Defs.ArrowOnMobInstruction)] = 668;
            typeToIdDirect[typeof(President.Tutorial.Defs.ClearArrowsInstruction)] = 669;
            typeToIdDirect[typeof(President.Tutorial.Defs.WaitForDeployAttackerInstruction)] = 670;
            typeToIdDirect[typeof(President.Tutorial.Defs.EnterPromotionStateInstruction)] = 671;
            // The four Balloon types take 672 to 675 and lack the Instruction suffix. The key is
            // the Type itself, so suffixes make no difference here.
            typeToIdDirect[typeof(President.Tutorial.Defs.BalloonFalse)] = 672;
            typeToIdDirect[typeof(President.Tutorial.Defs.BalloonActive)] = 673;
            typeToIdDirect[typeof(President.Tutorial.Defs.BalloonFalseALL)] = 674;
            typeToIdDirect[typeof(President.Tutorial.Defs.BalloonActiveALL)] = 675;
            // AddBuildTimeInstructions and AddActiveSkillTimeInstructions end in a plural suffix.
            // They take 676 and 677 like any other entry.
            typeToIdDirect[typeof(President.Tutorial.Defs.AddBuildTimeInstructions)] = 676;
            typeToIdDirect[typeof(President.Tutorial.Defs.AddActiveSkillTimeInstructions)] = 677;
            typeToIdDirect[typeof(President.Tutorial.Defs.BuildingEffectInstruction)] = 678;
            typeToIdDirect[typeof(President.Tutorial.Defs.BuildingSpriteInstruction)] = 679;
        }

        /// <summary>
        /// Covers 34 * 20 = 680 to 699.
        /// </summary>
        private static void RegisterTypeToIdDirect34()
        {
            // The Camera instructions take 680 to 682 and 684. GridInputSelectFieldInstruction
            // sits between them at 683, so related names are not always contiguous.
            typeToIdDirect[typeof(President.Tutorial.Defs.CameraMoveInstruction)] = 680;
            typeToIdDirect[typeof(President.Tutorial.Defs.CameraMoveBuildingInstruction)] = 681;
            typeToIdDirect[typeof(President.Tutorial.Defs.CameraMoveSkillBuildingInstruction)] = 682;
            typeToIdDirect[typeof(President.Tutorial.Defs.GridInputSelectFieldInstruction)] = 683;
            typeToIdDirect[typeof(President.Tutorial.Defs.CameraShakeInstruction)] = 684;
            typeToIdDirect[typeof(President.Tutorial.Defs.ViewModeOnInstruction)] = 685;
            typeToIdDirect[typeof(President.Tutorial.Defs.ViewModeOffInstruction)] = 686;
            // The character instructions take 687 to 689 for create, set motion and destroy. The
            // fade instructions that follow use their own numbers, 690 to 693.
            typeToIdDirect[typeof(President.Tutorial.Defs.CreateCharacterInstruction)] = 687;
            typeToIdDirect[typeof(President.Tutorial.Defs.SetCharacterMotionInstruction)] = 688;
            typeToIdDirect[typeof(President.Tutorial.Defs.DestroyCharacterInstruction)] = 689;
            typeToIdDirect[typeof(President.Tutorial.Defs.FadeOutPennyInstruction)] = 690;
            typeToIdDirect[typeof(President.Tutorial.Defs.FadeOutDestroyInstruction)] = 691;
            typeToIdDirect[typeof(President.Tutorial.Defs.FadeInPennyInstruction)] = 692;
            typeToIdDirect[typeof(President.Tutorial.Defs.FadeInTalkmanInstruction)] = 693;
            typeToIdDirect[typeof(President.Tutorial.Defs.ShowCoinEffectInstruction)] = 694;
            typeToIdDirect[typeof(President.Tutorial.Defs.ShowBattlePointEffectInstruction)] = 695;
            typeToIdDirect[typeof(President.Tutorial.Defs.ShowGoldPointEffectInstruction)] = 696;
            // CheckBuildingInstruction, ConnectNearestRoadInstruction and
            // InvokeEventPanelInstruction close the block at 697 to 699.
            typeToIdDirect[typeof(President.Tutorial.Defs.CheckBuildingInstruction)] = 697;
            typeToIdDirect[typeof(President.Tutorial.Defs.ConnectNearestRoadInstruction)] = 698;
            typeToIdDirect[typeof(President.Tutorial.Defs.InvokeEventPanelInstruction)] = 699;
        }

        /// <summary>
        /// Covers 35 * 20 = 700 to 719.
        /// </summary>
        private static void RegisterTypeToIdDirect35()
        {
            typeToIdDirect[typeof(President.Tutorial.Defs.FadeInInstruction)] = 700;
            typeToIdDirect[typeof(President.Tutorial.Defs.FadeOutInstruction)] = 701;
            // FeatureInstruction at 702 comes before the Lock and Unlock feature variants at 703
            // to 706.
            typeToIdDirect[typeof(President.Tutorial.Defs.FeatureInstruction)] = 702;
            typeToIdDirect[typeof(President.Tutorial.Defs.LockFeatureInstruction)] = 703;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnlockFeatureInstruction)] = 704;
            typeToIdDirect[typeof(President.Tutorial.Defs.LockAllFeatureInstruction)] = 705;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnlockAllFeatureInstruction)] = 706;
            // The two SkipTutorial instructions take 707 and 708. The focus and finger-point types
            // at 711 to 714 follow without the Instruction suffix.
            typeToIdDirect[typeof(President.Tutorial.Defs.SkipTutorialCompletedTargetBuildingInstruction)] = 707;
            typeToIdDirect[typeof(President.Tutorial.Defs.SkipTutorialSoldoutTargetBuildingInstruction)] = 708;
            typeToIdDirect[typeof(President.Tutorial.Defs.LimitPlotCustomInstruction)] = 709;
            typeToIdDirect[typeof(President.Tutorial.Defs.FinishSessionInstruction)] = 710;
            typeToIdDirect[typeof(President.Tutorial.Defs.FocusOnFingerPoint)] = 711;
            typeToIdDirect[typeof(President.Tutorial.Defs.HideFingerPoint)] = 712;
            typeToIdDirect[typeof(President.Tutorial.Defs.FocusEffectBuilding)] = 713;
            typeToIdDirect[typeof(President.Tutorial.Defs.EndFocusEffect)] = 714;
            // The three Force instructions take 715 to 717. LockGameUIInstruction and
            // UnlockGameUIInstruction then start a run of UI lock pairs that continues into the
            // next block.
            typeToIdDirect[typeof(President.Tutorial.Defs.ForceCompletableInstruction)] = 715;
            typeToIdDirect[typeof(President.Tutorial.Defs.ForceCollectableInstruction)] = 716;
            typeToIdDirect[typeof(President.Tutorial.Defs.ForceBuyoutCompletableInstruction)] = 717;
            typeToIdDirect[typeof(President.Tutorial.Defs.LockGameUIInstruction)] = 718;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnlockGameUIInstruction)] = 719;
        }

        /// <summary>
        /// Covers 36 * 20 = 720 to 739, the last block here. 739 is the highest ID this file
        /// assigns.
        /// </summary>
        private static void RegisterTypeToIdDirect36()
        {
            // The lock and unlock pairs take adjacent numbers: input at 720 and 721, element at
            // 722 and 723, and plot UI at 724 and 725.
            typeToIdDirect[typeof(President.Tutorial.Defs.LockGameUIInputInstruction)] = 720;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnlockGameUIInputInstruction)] = 721;
            typeToIdDirect[typeof(President.Tutorial.Defs.LockGameUIElementInstruction)] = 722;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnlockGameUIElementInstruction)] = 723;
            typeToIdDirect[typeof(President.Tutorial.Defs.SetPlotGameUIInstruction)] = 724;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnsetPlotGameUIInstruction)] = 725;
            typeToIdDirect[typeof(President.Tutorial.Defs.ChangeUserName)] = 726;
            typeToIdDirect[typeof(President.Tutorial.Defs.ResetUserName)] = 727;
            // LockPanelUISingle, LockPanelUI and UnLockPanelUI take 728 to 730, and the
            // capitalisation of the names is used as declared. Renumbering any earlier line would
            // shift every later pair, so anything matching these numbers to types would see
            // different pairs.
            typeToIdDirect[typeof(President.Tutorial.Defs.LockPanelUISingle)] = 728;
            typeToIdDirect[typeof(President.Tutorial.Defs.LockPanelUI)] = 729;
            typeToIdDirect[typeof(President.Tutorial.Defs.UnLockPanelUI)] = 730;
            typeToIdDirect[typeof(President.Tutorial.Defs.ShowLevelUpPanel)] = 731;
            typeToIdDirect[typeof(President.Tutorial.Defs.GoNextInstruction)] = 732;
            typeToIdDirect[typeof(President.Tutorial.Defs.GridFacadeNormalInstruction)] = 733;
            typeToIdDirect[typeof(President.Tutorial.Defs.WaitForGridFacadeNormalInstruction)] = 734;
            typeToIdDirect[typeof(President.Tutorial.Defs.WaitForGridFacadePlotInstruction)] = 735;
            typeToIdDirect[typeof(President.Tutorial.Defs.CreateHuntCatInstruction)] = 736;
            typeToIdDirect[typeof(President.Tutorial.Defs.InputNameInstruction)] = 737;
            // The two LevelUp instruction types take the final numbers, 738 and 739, completing
            // the twentieth entry of block 36.
            typeToIdDirect[typeof(President.Tutorial.Defs.StopLevelUpInstructions)] = 738;
            typeToIdDirect[typeof(President.Tutorial.Defs.OpenLevelUpInstructions)] = 739;
        }
    }
}
