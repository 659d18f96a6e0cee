/*
 * Fills typeTable slots 420 through 459 with factory records that map each integer type id to a
 * model type, a parameterless constructor and a constructor for a List of that type with a given
 * capacity. Three slots hold SubClassInfo records for polymorphic bases. Each of these names the
 * field whose value picks the concrete class and maps that field's string or integer values to
 * other slots in this same range. RegisterTypeTable21 and RegisterTypeTable22 write disjoint slots
 * and can run in either order. However, the InAppNotificationModel record written by the first
 * points at slots 440 to 443, which only the second fills, so both must have run before those ids
 * are resolved.
 */
using System.Collections.Generic;

namespace President {
    public partial class StaticObjSerializer {
        #region StaticObjSerializer

        #region GeneratedRegisterModelTable
        /// <summary>
        /// Writes slots 420 to 439 in strict sequence with no gaps, and each polymorphic base sits
        /// directly before its concrete subclasses. Every assignment overwrites whatever the slot
        /// held, so calling it again replaces the records with equivalent new ones.
        /// </summary>
        static void RegisterTypeTable21() {
            // A plain ClassInfo: constructor yields a fresh DeliveryItemModel, and listConstructor
            // receives a count x that is only the initial List capacity, so the returned list
            // starts empty.
            typeTable[420] = new ClassInfo { constructor = () => new President.Models.Defs.DeliveryItemModel(), listConstructor = (int x) => (new List<President.Models.Defs.DeliveryItemModel>(x)), type = typeof(President.Models.Defs.DeliveryItemModel) };
            // The constructor delegate for EventPanel returns null, so an EventPanel is built
            // through one of the concrete slots that follow. The concrete slot comes from the
            // value of the field named type, given as either a string or an integer. The integer
            // keys follow the string order, so slot = 422 + value. For example, 7 or
            // "BUILDING_CHANGE_OWNER" both give 429, a BuildingChangeOwnerEventPanel.
            // defaultTypeId 422 is the NONE panel, the same slot that value 0 or "NONE" selects.
            typeTable[421] = new SubClassInfo { type = typeof(President.Models.EventPanel), constructor = () => null, listConstructor = (int x) => (new List<President.Models.EventPanel>(x)), fieldName = "type", defaultTypeId = 422, stringToTypeId = new Dictionary<string, int> { { "NONE", 422 }, { "COIN_HALF", 423 }, { "COIN_ZERO", 424 }, { "COIN_INCREASE", 425 }, { "COIN_DECREASE", 426 }, { "BUILDING_LEVEL_MAX", 427 }, { "BUILDING_LEVEL_ONE", 428 }, { "BUILDING_CHANGE_OWNER", 429 }, { "BUILDING_BOMB", 430 }, { "BUILDING_BOMB_SINGLE", 431 } }, intToTypeId = new Dictionary<int, int> { { 0, 422 }, { 1, 423 }, { 2, 424 }, { 3, 425 }, { 4, 426 }, { 5, 427 }, { 6, 428 }, { 7, 429 }, { 8, 430 }, { 9, 431 } } };
            // NONE target of slot 421 and also its default.
            typeTable[422] = new ClassInfo { constructor = () => new President.Models.NoneEventPanel(), listConstructor = (int x) => (new List<President.Models.NoneEventPanel>(x)), type = typeof(President.Models.NoneEventPanel) };
            typeTable[423] = new ClassInfo { constructor = () => new President.Models.CoinHalfEventPanel(), listConstructor = (int x) => (new List<President.Models.CoinHalfEventPanel>(x)), type = typeof(President.Models.CoinHalfEventPanel) };
            typeTable[424] = new ClassInfo { constructor = () => new President.Models.CoinZeroEventPanel(), listConstructor = (int x) => (new List<President.Models.CoinZeroEventPanel>(x)), type = typeof(President.Models.CoinZeroEventPanel) };
            typeTable[425] = new ClassInfo { constructor = () => new President.Models.CoinIncreaseEventPanel(), listConstructor = (int x) => (new List<President.Models.CoinIncreaseEventPanel>(x)), type = typeof(President.Models.CoinIncreaseEventPanel) };
            typeTable[426] = new ClassInfo { constructor = () => new President.Models.CoinDecreaseEventPanel(), listConstructor = (int x) => (new List<President.Models.CoinDecreaseEventPanel>(x)), type = typeof(President.Models.CoinDecreaseEventPanel) };
            typeTable[427] = new ClassInfo { constructor = () => new President.Models.BuildingLevelMaxEventPanel(), listConstructor = (int x) => (new List<President.Models.BuildingLevelMaxEventPanel>(x)), type = typeof(President.Models.BuildingLevelMaxEventPanel) };
            typeTable[428] = new ClassInfo { constructor = () => new President.Models.BuildingLevelOneEventPanel(), listConstructor = (int x) => (new List<President.Models.BuildingLevelOneEventPanel>(x)), type = typeof(President.Models.BuildingLevelOneEventPanel) };
            typeTable[429] = new ClassInfo { constructor = () => new President.Models.BuildingChangeOwnerEventPanel(), listConstructor = (int x) => (new List<President.Models.BuildingChangeOwnerEventPanel>(x)), type = typeof(President.Models.BuildingChangeOwnerEventPanel) };
            typeTable[430] = new ClassInfo { constructor = () => new President.Models.BuildingBombEventPanel(), listConstructor = (int x) => (new List<President.Models.BuildingBombEventPanel>(x)), type = typeof(President.Models.BuildingBombEventPanel) };
            // Last of the ten EventPanel subclasses; value 9 or "BUILDING_BOMB_SINGLE" lands here.
            typeTable[431] = new ClassInfo { constructor = () => new President.Models.BuildingBombSingleEventPanel(), listConstructor = (int x) => (new List<President.Models.BuildingBombSingleEventPanel>(x)), type = typeof(President.Models.BuildingBombSingleEventPanel) };
            // Back to plain single-class records; slots 432 to 434 are not targets of any
            // discriminator mapping.
            typeTable[432] = new ClassInfo { constructor = () => new President.Models.ExpandableString(), listConstructor = (int x) => (new List<President.Models.ExpandableString>(x)), type = typeof(President.Models.ExpandableString) };
            typeTable[433] = new ClassInfo { constructor = () => new President.Models.Fishings(), listConstructor = (int x) => (new List<President.Models.Fishings>(x)), type = typeof(President.Models.Fishings) };
            typeTable[434] = new ClassInfo { constructor = () => new President.Models.GraphicsResourceRepresentation(), listConstructor = (int x) => (new List<President.Models.GraphicsResourceRepresentation>(x)), type = typeof(President.Models.GraphicsResourceRepresentation) };
            // Same scheme for HappeningModel, keyed by the field happeningType. "MOVABLE" or 2
            // gives 436 + 2 = 438, a MoveHappeningModel, and 436, the NONE model, is the default.
            typeTable[435] = new SubClassInfo { type = typeof(President.Models.HappeningModel), constructor = () => null, listConstructor = (int x) => (new List<President.Models.HappeningModel>(x)), fieldName = "happeningType", defaultTypeId = 436, stringToTypeId = new Dictionary<string, int> { { "NONE", 436 }, { "BUILDING", 437 }, { "MOVABLE", 438 } }, intToTypeId = new Dictionary<int, int> { { 0, 436 }, { 1, 437 }, { 2, 438 } } };
            typeTable[436] = new ClassInfo { constructor = () => new President.Models.NoneHappeningModel(), listConstructor = (int x) => (new List<President.Models.NoneHappeningModel>(x)), type = typeof(President.Models.NoneHappeningModel) };
            typeTable[437] = new ClassInfo { constructor = () => new President.Models.BuildingHappeningModel(), listConstructor = (int x) => (new List<President.Models.BuildingHappeningModel>(x)), type = typeof(President.Models.BuildingHappeningModel) };
            typeTable[438] = new ClassInfo { constructor = () => new President.Models.MoveHappeningModel(), listConstructor = (int x) => (new List<President.Models.MoveHappeningModel>(x)), type = typeof(President.Models.MoveHappeningModel) };
            // Base record for InAppNotificationModel, keyed by the field type. Its four targets,
            // 440 to 443, are written by RegisterTypeTable22, not here. So a lookup of "VISIT",
            // which maps to 442, only finds a constructor in that slot once that method has also
            // run.
            typeTable[439] = new SubClassInfo { type = typeof(President.Models.InAppNotificationModel), constructor = () => null, listConstructor = (int x) => (new List<President.Models.InAppNotificationModel>(x)), fieldName = "type", defaultTypeId = 440, stringToTypeId = new Dictionary<string, int> { { "NONE", 440 }, { "LOGIN", 441 }, { "VISIT", 442 }, { "HAPPENING", 443 } }, intToTypeId = new Dictionary<int, int> { { 0, 440 }, { 1, 441 }, { 2, 442 }, { 3, 443 } } };
        }
        /// <summary>
        /// Continues at slot 440 with the subclass records that slot 439 refers to, then registers
        /// slots 444 to 459, all plain ClassInfo entries.
        /// </summary>
        static void RegisterTypeTable22() {
            // NONE target and default for the InAppNotificationModel base; value 0 also maps here.
            typeTable[440] = new ClassInfo { constructor = () => new President.Models.NoneInAppNotificationModel(), listConstructor = (int x) => (new List<President.Models.NoneInAppNotificationModel>(x)), type = typeof(President.Models.NoneInAppNotificationModel) };
            typeTable[441] = new ClassInfo { constructor = () => new President.Models.LoginInAppNotificationModel(), listConstructor = (int x) => (new List<President.Models.LoginInAppNotificationModel>(x)), type = typeof(President.Models.LoginInAppNotificationModel) };
            typeTable[442] = new ClassInfo { constructor = () => new President.Models.VisitInAppNotificationModel(), listConstructor = (int x) => (new List<President.Models.VisitInAppNotificationModel>(x)), type = typeof(President.Models.VisitInAppNotificationModel) };
            // Matches value 3 or "HAPPENING" in slot 439, the last of that base's four targets,
            // following the same slot = 440 + value rule.
            typeTable[443] = new ClassInfo { constructor = () => new President.Models.HappeningInAppNotificationModel(), listConstructor = (int x) => (new List<President.Models.HappeningInAppNotificationModel>(x)), type = typeof(President.Models.HappeningInAppNotificationModel) };
            // From here to the end, each slot is a standalone model that no SubClassInfo mapping
            // in these methods points at.
            typeTable[444] = new ClassInfo { constructor = () => new President.Models.InsufficientResources(), listConstructor = (int x) => (new List<President.Models.InsufficientResources>(x)), type = typeof(President.Models.InsufficientResources) };
            typeTable[445] = new ClassInfo { constructor = () => new President.Models.ItemModel(), listConstructor = (int x) => (new List<President.Models.ItemModel>(x)), type = typeof(President.Models.ItemModel) };
            typeTable[446] = new ClassInfo { constructor = () => new President.Models.ApplyItems(), listConstructor = (int x) => (new List<President.Models.ApplyItems>(x)), type = typeof(President.Models.ApplyItems) };
            typeTable[447] = new ClassInfo { constructor = () => new President.Models.AreaAbilities(), listConstructor = (int x) => (new List<President.Models.AreaAbilities>(x)), type = typeof(President.Models.AreaAbilities) };
            typeTable[448] = new ClassInfo { constructor = () => new President.Models.Areas(), listConstructor = (int x) => (new List<President.Models.Areas>(x)), type = typeof(President.Models.Areas) };
            typeTable[449] = new ClassInfo { constructor = () => new President.Models.AttackerLevels(), listConstructor = (int x) => (new List<President.Models.AttackerLevels>(x)), type = typeof(President.Models.AttackerLevels) };
            typeTable[450] = new ClassInfo { constructor = () => new President.Models.Attackers(), listConstructor = (int x) => (new List<President.Models.Attackers>(x)), type = typeof(President.Models.Attackers) };
            typeTable[451] = new ClassInfo { constructor = () => new President.Models.BuildingAbilities(), listConstructor = (int x) => (new List<President.Models.BuildingAbilities>(x)), type = typeof(President.Models.BuildingAbilities) };
            // Like its neighbours, this record only supplies construction; the fields of a
            // Buildings instance are not described here.
            typeTable[452] = new ClassInfo { constructor = () => new President.Models.Buildings(), listConstructor = (int x) => (new List<President.Models.Buildings>(x)), type = typeof(President.Models.Buildings) };
            typeTable[453] = new ClassInfo { constructor = () => new President.Models.Buyouts(), listConstructor = (int x) => (new List<President.Models.Buyouts>(x)), type = typeof(President.Models.Buyouts) };
            typeTable[454] = new ClassInfo { constructor = () => new President.Models.Events(), listConstructor = (int x) => (new List<President.Models.Events>(x)), type = typeof(President.Models.Events) };
            typeTable[455] = new ClassInfo { constructor = () => new President.Models.Fields(), listConstructor = (int x) => (new List<President.Models.Fields>(x)), type = typeof(President.Models.Fields) };
            typeTable[456] = new ClassInfo { constructor = () => new President.Models.Happenings(), listConstructor = (int x) => (new List<President.Models.Happenings>(x)), type = typeof(President.Models.Happenings) };
            typeTable[457] = new ClassInfo { constructor = () => new President.Models.MiniMissions(), listConstructor = (int x) => (new List<President.Models.MiniMissions>(x)), type = typeof(President.Models.MiniMissions) };
            typeTable[458] = new ClassInfo { constructor = () => new President.Models.Minings(), listConstructor = (int x) => (new List<President.Models.Minings>(x)), type = typeof(President.Models.Minings) };
            // Highest slot written by either method in this file.
            typeTable[459] = new ClassInfo { constructor = () => new President.Models.Missions(), listConstructor = (int x) => (new List<President.Models.Missions>(x)), type = typeof(President.Models.Missions) };
        }
        #endregion

        #endregion
    }
}
