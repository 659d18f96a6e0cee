/*
 * Fills fixed slots 160 to 199 of the shared typeTable, so that a numeric type id resolves to a
 * model class. Each slot holds a factory for one instance, a factory that builds a typed List from
 * an argument, and the Type itself. RegisterTypeTable8 covers ids 160 to 179, which are mostly
 * skill and building actions. RegisterTypeTable9 covers ids 180 to 199, which are storage, team
 * and progression actions, a tournament status, and two polymorphic bases. Those two bases,
 * EventModel and TargetData, pick a concrete id from a field named "type", given either as a
 * string or as an int.
 */
using System.Collections.Generic;

using President.Models;


namespace President
{
    public partial class StaticObjSerializer
    {
        /// <summary>
        /// Writes twenty consecutive entries, ids 160 through 179, one per action class. Each
        /// assignment is independent and no id is written twice, so the order of the statements
        /// does not matter. The id itself is the contract: moving a class to another index changes
        /// which class that number builds.
        /// </summary>
        private static void RegisterTypeTable8()
        {
            // Entry pattern used throughout: constructor returns a new default instance,
            // listConstructor forwards its argument to the List<T> constructor of the same class,
            // and type records the class for lookups that start from a Type.
            typeTable[160] = new ClassInfo()
            {
                constructor = () => { return new CompleteBuildingRandomAction(); },
                listConstructor = (x) => { return new List<CompleteBuildingRandomAction>(x); },
                type = typeof(CompleteBuildingRandomAction),
            };
            // Id 161 is one higher than the previous entry; the ids in this method run without
            // gaps so that each class keeps a single stable number.
            typeTable[161] = new ClassInfo()
            {
                constructor = () => { return new ContractMerchantAction(); },
                listConstructor = (x) => { return new List<ContractMerchantAction>(x); },
                type = typeof(ContractMerchantAction),
            };
            typeTable[162] = new ClassInfo()
            {
                constructor = () => { return new DefenseMeteoriteAction(); },
                listConstructor = (x) => { return new List<DefenseMeteoriteAction>(x); },
                type = typeof(DefenseMeteoriteAction),
            };
            typeTable[163] = new ClassInfo()
            {
                constructor = () => { return new DestroyBuildingObjectRandomAction(); },
                listConstructor = (x) => { return new List<DestroyBuildingObjectRandomAction>(x); },
                type = typeof(DestroyBuildingObjectRandomAction),
            };
            // Ids 164, 166, 173 and 177 are the classes whose names carry ActiveSkill; they sit
            // among the other actions with no separate range.
            typeTable[164] = new ClassInfo()
            {
                constructor = () => { return new FeverMiningActiveSkillAction(); },
                listConstructor = (x) => { return new List<FeverMiningActiveSkillAction>(x); },
                type = typeof(FeverMiningActiveSkillAction),
            };
            typeTable[165] = new ClassInfo()
            {
                constructor = () => { return new FinishAllProductGenerateItemAction(); },
                listConstructor = (x) => { return new List<FinishAllProductGenerateItemAction>(x); },
                type = typeof(FinishAllProductGenerateItemAction),
            };
            typeTable[166] = new ClassInfo()
            {
                constructor = () => { return new GetCoinActiveSkillAction(); },
                listConstructor = (x) => { return new List<GetCoinActiveSkillAction>(x); },
                type = typeof(GetCoinActiveSkillAction),
            };
            // Ids 167 through 172 are the six GetCoin variants, kept adjacent in alphabetical
            // order.
            typeTable[167] = new ClassInfo()
            {
                constructor = () => { return new GetCoinAreaBuildingIdsAction(); },
                listConstructor = (x) => { return new List<GetCoinAreaBuildingIdsAction>(x); },
                type = typeof(GetCoinAreaBuildingIdsAction),
            };
            typeTable[168] = new ClassInfo()
            {
                constructor = () => { return new GetCoinNumberOfCommercialAction(); },
                listConstructor = (x) => { return new List<GetCoinNumberOfCommercialAction>(x); },
                type = typeof(GetCoinNumberOfCommercialAction),
            };
            typeTable[169] = new ClassInfo()
            {
                constructor = () => { return new GetCoinRangeBuildingTypeAction(); },
                listConstructor = (x) => { return new List<GetCoinRangeBuildingTypeAction>(x); },
                type = typeof(GetCoinRangeBuildingTypeAction),
            };
            typeTable[170] = new ClassInfo()
            {
                constructor = () => { return new GetCoinRangePeopleAction(); },
                listConstructor = (x) => { return new List<GetCoinRangePeopleAction>(x); },
                type = typeof(GetCoinRangePeopleAction),
            };
            typeTable[171] = new ClassInfo()
            {
                constructor = () => { return new GetCoinRangeSquareAction(); },
                listConstructor = (x) => { return new List<GetCoinRangeSquareAction>(x); },
                type = typeof(GetCoinRangeSquareAction),
            };
            typeTable[172] = new ClassInfo()
            {
                constructor = () => { return new GetCoinTotalPeopleAction(); },
                listConstructor = (x) => { return new List<GetCoinTotalPeopleAction>(x); },
                type = typeof(GetCoinTotalPeopleAction),
            };
            typeTable[173] = new ClassInfo()
            {
                constructor = () => { return new GetRandomItemActiveSkillAction(); },
                listConstructor = (x) => { return new List<GetRandomItemActiveSkillAction>(x); },
                type = typeof(GetRandomItemActiveSkillAction),
            };
            typeTable[174] = new ClassInfo()
            {
                constructor = () => { return new HighSpeedCollectCoinAction(); },
                listConstructor = (x) => { return new List<HighSpeedCollectCoinAction>(x); },
                type = typeof(HighSpeedCollectCoinAction),
            };
            // Ids 175 and 179 are the two classes with PvP in their names; they are registered
            // here like every other action and get no special handling.
            typeTable[175] = new ClassInfo()
            {
                constructor = () => { return new MoveCoinToPvPAction(); },
                listConstructor = (x) => { return new List<MoveCoinToPvPAction>(x); },
                type = typeof(MoveCoinToPvPAction),
            };
            typeTable[176] = new ClassInfo()
            {
                constructor = () => { return new RandomMeteoriteAction(); },
                listConstructor = (x) => { return new List<RandomMeteoriteAction>(x); },
                type = typeof(RandomMeteoriteAction),
            };
            typeTable[177] = new ClassInfo()
            {
                constructor = () => { return new StartGenerateAttackerActiveSkillAction(); },
                listConstructor = (x) => { return new List<StartGenerateAttackerActiveSkillAction>(x); },
                type = typeof(StartGenerateAttackerActiveSkillAction),
            };
            typeTable[178] = new ClassInfo()
            {
                constructor = () => { return new TakeHappeningAction(); },
                listConstructor = (x) => { return new List<TakeHappeningAction>(x); },
                type = typeof(TakeHappeningAction),
            };
            // Id 179 is the last slot this method writes; RegisterTypeTable9 continues at 180, so
            // the two methods together fill 160 to 199 without overlap.
            typeTable[179] = new ClassInfo()
            {
                constructor = () => { return new TakePvPEventSkillAction(); },
                listConstructor = (x) => { return new List<TakePvPEventSkillAction>(x); },
                type = typeof(TakePvPEventSkillAction),
            };
        }

        /// <summary>
        /// Writes ids 180 through 199. Most are plain ClassInfo entries. Ids 195 and 199 are
        /// SubClassInfo entries, which add the name of a discriminator field and two maps from that
        /// field's value to a concrete type id. typeTable must accept indices up to 199.
        /// </summary>
        private static void RegisterTypeTable9()
        {
            // Ids 180 through 185 are the six StorageBuilding actions.
            typeTable[180] = new ClassInfo()
            {
                constructor = () => { return new StorageBuildingAddByRangeAction(); },
                listConstructor = (x) => { return new List<StorageBuildingAddByRangeAction>(x); },
                type = typeof(StorageBuildingAddByRangeAction),
            };
            typeTable[181] = new ClassInfo()
            {
                constructor = () => { return new StorageBuildingAddAction(); },
                listConstructor = (x) => { return new List<StorageBuildingAddAction>(x); },
                type = typeof(StorageBuildingAddAction),
            };
            // Both the constructor and the list constructor here use the full namespace
            // President.Models.Actions.Storage, unlike the neighbouring storage actions, which are
            // written with short names.
            typeTable[182] = new ClassInfo()
            {
                constructor = () => { return new President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction(); },
                listConstructor = (x) => { return new List<President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction>(x); },
                type = typeof(President.Models.Actions.Storage.StorageBuildingBuyWithGoldAction),
            };
            typeTable[183] = new ClassInfo()
            {
                constructor = () => { return new StorageBuildingConvertAction(); },
                listConstructor = (x) => { return new List<StorageBuildingConvertAction>(x); },
                type = typeof(StorageBuildingConvertAction),
            };
            typeTable[184] = new ClassInfo()
            {
                constructor = () => { return new StorageBuildingRemoveAction(); },
                listConstructor = (x) => { return new List<StorageBuildingRemoveAction>(x); },
                type = typeof(StorageBuildingRemoveAction),
            };
            typeTable[185] = new ClassInfo()
            {
                constructor = () => { return new StorageBuildingSellAction(); },
                listConstructor = (x) => { return new List<StorageBuildingSellAction>(x); },
                type = typeof(StorageBuildingSellAction),
            };
            // Ids 186 and 187 are the InTeam actions. The progression actions follow at 188 to
            // 193.
            typeTable[186] = new ClassInfo()
            {
                constructor = () => { return new FinishInTeamAction(); },
                listConstructor = (x) => { return new List<FinishInTeamAction>(x); },
                type = typeof(FinishInTeamAction),
            };
            typeTable[187] = new ClassInfo()
            {
                constructor = () => { return new ProgressInTeamAction(); },
                listConstructor = (x) => { return new List<ProgressInTeamAction>(x); },
                type = typeof(ProgressInTeamAction),
            };
            typeTable[188] = new ClassInfo()
            {
                constructor = () => { return new CompleteSceneAction(); },
                listConstructor = (x) => { return new List<CompleteSceneAction>(x); },
                type = typeof(CompleteSceneAction),
            };
            typeTable[189] = new ClassInfo()
            {
                constructor = () => { return new LevelUpAction(); },
                listConstructor = (x) => { return new List<LevelUpAction>(x); },
                type = typeof(LevelUpAction),
            };
            typeTable[190] = new ClassInfo()
            {
                constructor = () => { return new ExecuteReservationAction(); },
                listConstructor = (x) => { return new List<ExecuteReservationAction>(x); },
                type = typeof(ExecuteReservationAction),
            };
            typeTable[191] = new ClassInfo()
            {
                constructor = () => { return new SellItemAction(); },
                listConstructor = (x) => { return new List<SellItemAction>(x); },
                type = typeof(SellItemAction),
            };
            typeTable[192] = new ClassInfo()
            {
                constructor = () => { return new TeamLevelUpAction(); },
                listConstructor = (x) => { return new List<TeamLevelUpAction>(x); },
                type = typeof(TeamLevelUpAction),
            };
            typeTable[193] = new ClassInfo()
            {
                constructor = () => { return new VipLevelUpAction(); },
                listConstructor = (x) => { return new List<VipLevelUpAction>(x); },
                type = typeof(VipLevelUpAction),
            };
            // Id 194 is not an action. It is a status type from President.Models.Apis, so the same
            // id table also serves API models.
            typeTable[194] = new ClassInfo()
            {
                constructor = () => { return new President.Models.Apis.TournamentStatus(); },
                listConstructor = (x) => { return new List<President.Models.Apis.TournamentStatus>(x); },
                type = typeof(President.Models.Apis.TournamentStatus),
            };
            // Polymorphic base for events. The field "type" selects a concrete class, either by
            // its string name or by its int code. Example: "SHOP" or 2 resolves to 197,
            // ShopEventModel, and "CAPTURE" or 1 resolves to 198, CaptureEventModel. The int codes
            // do not follow the string order. defaultTypeId is 196, the same id that "NOTIMPL" and
            // 0 map to. Unlike the TargetData base, its own constructor builds a plain EventModel.
            typeTable[195] = new SubClassInfo()
            {
                type = typeof(EventModel),
                constructor = () => { return new EventModel(); },
                listConstructor = (x) => { return new List<EventModel>(x); },
                fieldName = "type",
                defaultTypeId = 196,
                stringToTypeId = new Dictionary<string, int>{
                    {"NOTIMPL", 196},
                    {"SHOP", 197},
                    {"CAPTURE", 198},
                },
                intToTypeId = new Dictionary<int, int>{
                    {0, 196},
                    {2, 197},
                    {1, 198},
                },
            };
            // Ids 196 to 198 are the targets of the EventModel maps above. Each is an ordinary
            // entry with its own constructor and list constructor.
            typeTable[196] = new ClassInfo()
            {
                constructor = () => { return new NotImplEventModel(); },
                listConstructor = (x) => { return new List<NotImplEventModel>(x); },
                type = typeof(NotImplEventModel),
            };
            // ShopEventModel is reached from the base entry through "SHOP" or the int code 2.
            typeTable[197] = new ClassInfo()
            {
                constructor = () => { return new ShopEventModel(); },
                listConstructor = (x) => { return new List<ShopEventModel>(x); },
                type = typeof(ShopEventModel),
            };
            // CaptureEventModel is reached through "CAPTURE" or the int code 1. Because 1 maps
            // here while 2 maps to the shop entry, a code must not be treated as an offset from
            // 196.
            typeTable[198] = new ClassInfo()
            {
                constructor = () => { return new CaptureEventModel(); },
                listConstructor = (x) => { return new List<CaptureEventModel>(x); },
                type = typeof(CaptureEventModel),
            };
            // Polymorphic base for target data, also keyed on a field named "type". Its
            // constructor returns null rather than an instance, so this entry supplies the Type,
            // the list factory and the maps, but no object of its own. The int codes are not in
            // the same order as the strings: 5 maps to 203 (CAPTURE_EVOLUTION), while 3 and 4 map
            // to 204 and 205. For example, an int value of 3 resolves to 204, the
            // CAPTURE_GENRE_COMPLETE id, not 203. defaultTypeId is 200, the same id as "NONE" and
            // 0.
            typeTable[199] = new SubClassInfo()
            {
                type = typeof(TargetData),
                constructor = () => { return null; },
                listConstructor = (x) => { return new List<TargetData>(x); },
                fieldName = "type",
                defaultTypeId = 200,
                stringToTypeId = new Dictionary<string, int>{
                    {"NONE", 200},
                    {"CAPTURE_FIRST", 201},
                    {"CAPTURE_AMOUNT", 202},
                    {"CAPTURE_EVOLUTION", 203},
                    {"CAPTURE_GENRE_COMPLETE", 204},
                    {"CAPTURE_ALL_COMPLETE", 205},
                },
                intToTypeId = new Dictionary<int, int>{
                    {0, 200},
                    {1, 201},
                    {2, 202},
                    {5, 203},
                    {3, 204},
                    {4, 205},
                },
            };
        }
    }
}
