using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Ionic.Zlib;

namespace President
{
    public partial class StaticObjSerializer
    {
        #region RegisterTypeTable18 (part 18)
        /// <summary>
        /// This method fills typeTable slots 360 to 379 only. Each slot index is the numeric id the
        /// loader uses to pick a definition type. Changing an index, or reusing one another part
        /// already sets, changes which type that id builds. Subclass entries point at ids in the
        /// 381 to 387 and 538 to 626 ranges, which this method does not fill.
        /// </summary>
        static private void RegisterTypeTable18()
        {
            // Each ClassInfo pairs a parameterless factory with a list factory for the same type,
            // plus its Type. The three must name the same class, or loaded items will not fit the
            // list built for them.
            typeTable[360] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingDef>(x), type = typeof(President.Models.Defs.BuildingDef) };
            typeTable[361] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingDeleteItemDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingDeleteItemDef>(x), type = typeof(President.Models.Defs.BuildingDeleteItemDef) };
            typeTable[362] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingGenerateItemDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingGenerateItemDef>(x), type = typeof(President.Models.Defs.BuildingGenerateItemDef) };
            typeTable[363] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingGroupDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingGroupDef>(x), type = typeof(President.Models.Defs.BuildingGroupDef) };
            typeTable[364] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingParameterDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingParameterDef>(x), type = typeof(President.Models.Defs.BuildingParameterDef) };
            // This entry's constructor returns null, so BuildingPassiveSkill is never built
            // directly. The subtype comes from the "type" field, read either as a name
            // (stringToTypeId) or as a number (intToTypeId). Both maps must give the same table id
            // for the same subtype. For example, "CASINO_SLOT" and 72 both give 555, and "NONE"
            // and 0 both give 572. defaultTypeId is also 572, the "NONE" entry. If you add a
            // subtype, add it to both maps. Its target id must be a typeTable slot that is
            // registered.
            typeTable[365] = new SubClassInfo { type = typeof(President.Models.Defs.BuildingPassiveSkill), constructor = () => { return null; }, listConstructor = x => new List<President.Models.Defs.BuildingPassiveSkill>(x), fieldName = "type", defaultTypeId = 572, stringToTypeId = new Dictionary<string, int> { { "AREA_COLLECT_COIN_CAPACITY_PERCENT_UP", 538 }, { "AREA_COLLECT_COIN_CAPACITY_PERCENT_DOWN", 539 }, { "AREA_COLLECT_COIN_CAPACITY_UP", 540 }, { "AREA_COLLECT_COIN_CAPACITY_DOWN", 541 }, { "ATTACK_DEFENSE_BUILDING", 542 }, { "ATTACK_MINE_DEFENSE_BUILDING", 544 }, { "ATTACK_REPORT_DEFENSE_BUILDING", 545 }, { "RANGE_BUYOUT_SUCCESS_RATE_DOWN", 548 }, { "RANGE_BUYOUT_SUCCESS_RATE_UP", 549 }, { "AVAILABLE_BUYOUT_PRICE_RATE_DOWN", 550 }, { "AVAILABLE_BUYOUT_PRICE_RATE_UP", 551 }, { "CASINO_EXCHANGE", 553 }, { "CASINO_BET_PVP", 554 }, { "CASINO_SLOT", 555 }, { "COLLECT_COIN_CAPACITY_PERSENT_UP", 557 }, { "COLLECT_COIN_CAPACITY_PERSENT_DOWN", 558 }, { "COLLECT_COIN_CAPACITY_UP", 559 }, { "COLLECT_COIN_CAPACITY_DOWN", 560 }, { "COLLECT_COIN_SPEED_PERSENT_UP", 562 }, { "COLLECT_COIN_SPEED_PERSENT_DOWN", 563 }, { "COLLECT_COIN_SPEED_UP", 564 }, { "COLLECT_COIN_SPEED_DOWN", 565 }, { "COLLECT_ITEM_PERSENT_UP", 567 }, { "COLLECT_ITEM_PERSENT_DOWN", 568 }, { "COLLECT_ITEM_COUNT_UP", 569 }, { "COLLECT_ITEM_COUNT_DOWN", 570 }, { "DUMMY", 571 }, { "NONE", 572 }, { "ENERGY_ELECTRIC_PERSENT_UP", 574 }, { "ENERGY_ELECTRIC_PERSENT_DOWN", 575 }, { "ENERGY_ELECTRIC_COUNT_UP", 576 }, { "ENERGY_ELECTRIC_COUNT_DOWN", 577 }, { "ENERGY_WATER_PERSENT_UP", 579 }, { "ENERGY_WATER_PERSENT_DOWN", 580 }, { "ENERGY_WATER_COUNT_UP", 581 }, { "ENERGY_WATER_COUNT_DOWN", 582 }, { "EVOLVE_BUILDING", 583 }, { "HAPPENING_PREVENTION", 584 }, { "IMPACTAREA_PEOPLE_COUNT_UP", 586 }, { "IMPACTAREA_PEOPLE_COUNT_DOWN", 587 }, { "IMPACTAREA_SPACE_COUNT_UP", 589 }, { "IMPACTAREA_SPACE_COUNT_DOWN", 590 }, { "IMPACTAREA_SPACE_PERSENT_UP", 591 }, { "IMPACTAREA_SPACE_PERSENT_DOWN", 592 }, { "IMPACTAREA_SPACE_UP", 593 }, { "IMPACTAREA_SPACE_DOWN", 594 }, { "MARKET", 595 }, { "PLACE_FIELDTYPE_COIN_CAPACITY_UP", 597 }, { "PLACE_FIELDTYPE_COIN_CAPACITY_DOWN", 598 }, { "PLACE_FIELDTYPE_COIN_CAPACITY_PERCENT_UP", 599 }, { "PLACE_FIELDTYPE_COIN_CAPACITY_PERCENT_DOWN", 600 }, { "PLACE_FIELDTYPE_COLLECT_ITEM_COUNT_UP", 602 }, { "PLACE_FIELDTYPE_COLLECT_ITEM_COUNT_DOWN", 603 }, { "PLACE_FIELDTYPE_COLLECT_ITEM_PERSENT_UP", 604 }, { "PLACE_FIELDTYPE_COLLECT_ITEM_PERSENT_DOWN", 605 }, { "PLACE_FIELDTYPE_ENERGY_WATER_COUNT_UP", 608 }, { "PLACE_FIELDTYPE_ENERGY_WATER_COUNT_DOWN", 609 }, { "PLACE_FIELDTYPE_ENERGY_WATER_PERSENT_UP", 610 }, { "PLACE_FIELDTYPE_ENERGY_WATER_PERSENT_DOWN", 611 }, { "PLACE_FIELDTYPE_ENERGY_ELECTRIC_COUNT_UP", 613 }, { "PLACE_FIELDTYPE_ENERGY_ELECTRIC_COUNT_DOWN", 614 }, { "PLACE_FIELDTYPE_ENERGY_ELECTRIC_PERSENT_UP", 615 }, { "PLACE_FIELDTYPE_ENERGY_ELECTRIC_PERSENT_DOWN", 616 }, { "PLANT_ITEM", 617 }, { "CREATE_SABOTEUR", 618 }, { "RELEASE_ACTIVE_SKILL", 619 }, { "SEND_PEOPLE_PERSENT_UP", 621 }, { "SEND_PEOPLE_PERSENT_DOWN", 622 }, { "SEND_PEOPLE_UP", 623 }, { "SEND_PEOPLE_DOWN", 624 }, { "SHIPPING", 625 }, { "STAY_PEOPLE", 626 }, }, intToTypeId = new Dictionary<int, int> { { 46, 538 }, { 47, 539 }, { 48, 540 }, { 49, 541 }, { 73, 542 }, { 75, 544 }, { 74, 545 }, { 42, 548 }, { 41, 549 }, { 45, 550 }, { 44, 551 }, { 70, 553 }, { 71, 554 }, { 72, 555 }, { 3, 557 }, { 4, 558 }, { 5, 559 }, { 6, 560 }, { 38, 562 }, { 39, 563 }, { 36, 564 }, { 37, 565 }, { 7, 567 }, { 8, 568 }, { 9, 569 }, { 10, 570 }, { 1, 571 }, { 0, 572 }, { 15, 574 }, { 16, 575 }, { 17, 576 }, { 18, 577 }, { 11, 579 }, { 12, 580 }, { 13, 581 }, { 14, 582 }, { 31, 583 }, { 43, 584 }, { 25, 586 }, { 26, 587 }, { 19, 589 }, { 20, 590 }, { 21, 591 }, { 22, 592 }, { 23, 593 }, { 24, 594 }, { 28, 595 }, { 50, 597 }, { 51, 598 }, { 52, 599 }, { 53, 600 }, { 60, 602 }, { 61, 603 }, { 58, 604 }, { 59, 605 }, { 64, 608 }, { 65, 609 }, { 62, 610 }, { 63, 611 }, { 68, 613 }, { 69, 614 }, { 66, 615 }, { 67, 616 }, { 29, 617 }, { 30, 618 }, { 40, 619 }, { 34, 621 }, { 35, 622 }, { 32, 623 }, { 33, 624 }, { 27, 625 }, { 2, 626 }, } };
            typeTable[366] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingProductItemDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingProductItemDef>(x), type = typeof(President.Models.Defs.BuildingProductItemDef) };
            typeTable[367] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingPromotionDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingPromotionDef>(x), type = typeof(President.Models.Defs.BuildingPromotionDef) };
            typeTable[368] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingTypeDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingTypeDef>(x), type = typeof(President.Models.Defs.BuildingTypeDef) };
            typeTable[369] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingTypeEffectDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingTypeEffectDef>(x), type = typeof(President.Models.Defs.BuildingTypeEffectDef) };
            typeTable[370] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuildingTypeMobDef(); }, listConstructor = x => new List<President.Models.Defs.BuildingTypeMobDef>(x), type = typeof(President.Models.Defs.BuildingTypeMobDef) };
            typeTable[371] = new ClassInfo { constructor = () => { return new President.Models.Defs.BuyoutRateDef(); }, listConstructor = x => new List<President.Models.Defs.BuyoutRateDef>(x), type = typeof(President.Models.Defs.BuyoutRateDef) };
            typeTable[372] = new ClassInfo { constructor = () => { return new President.Models.Defs.CurveKeyframeModel(); }, listConstructor = x => new List<President.Models.Defs.CurveKeyframeModel>(x), type = typeof(President.Models.Defs.CurveKeyframeModel) };
            typeTable[373] = new ClassInfo { constructor = () => { return new President.Models.Defs.ChatDef(); }, listConstructor = x => new List<President.Models.Defs.ChatDef>(x), type = typeof(President.Models.Defs.ChatDef) };
            typeTable[374] = new ClassInfo { constructor = () => { return new President.Models.Defs.CompanyDef(); }, listConstructor = x => new List<President.Models.Defs.CompanyDef>(x), type = typeof(President.Models.Defs.CompanyDef) };
            typeTable[375] = new ClassInfo { constructor = () => { return new President.Models.Defs.ConstantsDef(); }, listConstructor = x => new List<President.Models.Defs.ConstantsDef>(x), type = typeof(President.Models.Defs.ConstantsDef) };
            typeTable[376] = new ClassInfo { constructor = () => { return new President.Models.Defs.FieldDef(); }, listConstructor = x => new List<President.Models.Defs.FieldDef>(x), type = typeof(President.Models.Defs.FieldDef) };
            typeTable[377] = new ClassInfo { constructor = () => { return new President.Models.Defs.FieldTypeDef(); }, listConstructor = x => new List<President.Models.Defs.FieldTypeDef>(x), type = typeof(President.Models.Defs.FieldTypeDef) };
            typeTable[378] = new ClassInfo { constructor = () => { return new President.Models.Defs.FishingDef(); }, listConstructor = x => new List<President.Models.Defs.FishingDef>(x), type = typeof(President.Models.Defs.FishingDef) };
            // HappeningDef is resolved the same way, keyed on "type", with constructor returning
            // null. defaultTypeId 381 is the same id that "NONE" and 0 map to. The numeric codes
            // skip 4, so the int map sends 4 to no entry, while 5 maps to MONSTER (385).
            typeTable[379] = new SubClassInfo { type = typeof(President.Models.Defs.HappeningDef), constructor = () => { return null; }, listConstructor = x => new List<President.Models.Defs.HappeningDef>(x), fieldName = "type", defaultTypeId = 381, stringToTypeId = new Dictionary<string, int> { { "NONE", 381 }, { "FIRE", 382 }, { "DISEASE", 383 }, { "CRIME", 384 }, { "MONSTER", 385 }, { "DISRUPTION", 386 }, { "GRAFFITI", 387 }, }, intToTypeId = new Dictionary<int, int> { { 0, 381 }, { 1, 382 }, { 2, 383 }, { 3, 384 }, { 5, 385 }, { 6, 386 }, { 7, 387 }, } };
        }
        #endregion
    }
}
