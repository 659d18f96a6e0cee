/*
 * Fills slots 100 through 119 of the shared static typeTable. Each slot pairs a numeric type id
 * with a C# type, a delegate that creates an instance and a delegate that creates an empty typed
 * List of a requested capacity. Most slots are plain ClassInfo records. Slot 105 is a SubClassInfo
 * for PresidentAction that also carries a field name, a default id of 106 and two dictionaries
 * that turn a string or an int into a type id that points back into typeTable; for example
 * "Hunt_tap" and the int 165 both give 113, the HuntTapAction slot. The method only writes
 * typeTable and never reads it, so lookups of these ids see these records only after it has run.
 */
namespace President {
    public partial class StaticObjSerializer {
        /// <summary>
        /// Writes twenty entries, ids 100 through 119, by plain indexed assignment, and builds
        /// every delegate and dictionary anew on each call, so running it again replaces the
        /// records with equal but separate ones. Slot 105's dictionaries use collection
        /// initializers, which call Add. A duplicate key in either dictionary would therefore throw
        /// ArgumentException while building that entry. Slots 100 to 104 would already be written,
        /// and 105 through 119 would not.
        /// </summary>
        private static void RegisterTypeTable5() {
            // Slot 100 ties SingleUserCoinEventPanelAction to its two factories. No value in slot
            // 105's stringToTypeId or intToTypeId is 100. The int key 100 there maps to 177, which
            // shows that the int keys and the slot ids are separate numberings.
            typeTable[100] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // The anonymous method has no parameter list, so it converts to the
                    // constructor field's delegate type as long as that type has no out
                    // parameters. Each invocation builds a separate instance, so callers never
                    // share an object through this slot.
                    return new President.Models.SingleUserCoinEventPanelAction();
                },
                listConstructor = delegate(int x) {
                    // x becomes the List capacity. A value of 0 gives an empty list with no
                    // preallocated storage, a negative x makes the List constructor throw
                    // ArgumentOutOfRangeException, and a large x reserves that much storage up
                    // front. In every case the returned list has Count 0 until items are added.
                    return new System.Collections.Generic.List<President.Models.SingleUserCoinEventPanelAction>(x);
                },
                type = typeof(President.Models.SingleUserCoinEventPanelAction)
            };
            // Slot 101 registers BuildingAction with a working list factory but no instance
            // factory. No value in slot 105's tables is 101, and the int key 101 there leads to 11
            // instead.
            typeTable[101] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // Yields null instead of an object, so a caller that invokes the constructor
                    // delegate for id 101 receives null. From this slot only lists of
                    // BuildingAction can be produced.
                    return null;
                },
                listConstructor = delegate(int x) {
                    // Capacity x gives an empty List<BuildingAction>, which can later hold
                    // BuildingAction instances or instances of any type derived from it.
                    return new System.Collections.Generic.List<President.Models.BuildingAction>(x);
                },
                type = typeof(President.Models.BuildingAction)
            };
            // Slot 102, CombinedAction, can be reached from slot 105's tables: the string
            // "Combined" and the int key 196 both map to 102.
            typeTable[102] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // A fresh CombinedAction per call. The CombinedAction registered here starts
                    // from its own default state and is not linked to any other slot's objects.
                    return new President.Models.CombinedAction();
                },
                listConstructor = delegate(int x) {
                    // In every entry this method writes, the list element type matches the type
                    // field, CombinedAction here. Anything that checks a created list against the
                    // type field relies on that pairing staying intact when entries are edited.
                    return new System.Collections.Generic.List<President.Models.CombinedAction>(x);
                },
                type = typeof(President.Models.CombinedAction)
            };
            // Slot 103 registers DoubleVersionAction. As with 100 and 101, no value in slot 105's
            // tables equals 103, and the int key 103 there maps to 158.
            typeTable[103] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // Creates a new DoubleVersionAction through its parameterless constructor, so
                    // the class must keep an accessible constructor that takes no arguments for
                    // this line to compile.
                    return new President.Models.DoubleVersionAction();
                },
                listConstructor = delegate(int x) {
                    // Same capacity rules as the other list factories: x only sizes the backing
                    // storage, and a negative x throws before any list exists.
                    return new System.Collections.Generic.List<President.Models.DoubleVersionAction>(x);
                },
                type = typeof(President.Models.DoubleVersionAction)
            };
            // Slot 104 holds ErrorAction, the target of the string "Error" and of the int key 197
            // in slot 105's tables.
            typeTable[104] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // ErrorAction is written without the President.Models qualifier that the other
                    // types in this method carry. It is therefore resolved by ordinary name lookup
                    // from inside namespace President, and renaming or moving that class affects
                    // this line separately from the rest.
                    return new ErrorAction();
                },
                listConstructor = delegate(int x) {
                    // The element type matches the unqualified name in the constructor and the
                    // typeof below, so all three resolve to the same ErrorAction.
                    return new System.Collections.Generic.List<ErrorAction>(x);
                },
                type = typeof(ErrorAction)
            };
            // Slot 105 is the only SubClassInfo written here. Besides the usual type and
            // factories, it records fieldName "action", defaultTypeId 106 and two tables whose
            // values are type ids. "None" maps to 106 and the int 0 maps to 106, which matches
            // defaultTypeId and the NoneAction slot below. The int keys form their own numbering:
            // 6 gives 8, 4 gives 9, 106 gives 76, and no key equals its own value. No value in
            // either table is 100, 101, 103, 105 or 107. Values may repeat across tables, but keys
            // within one table must stay unique.
            typeTable[105] = new StaticObjSerializer.SubClassInfo {
                type = typeof(President.Models.PresidentAction),
                constructor = delegate {
                    // Unlike slot 101, the base PresidentAction entry can be instantiated
                    // directly, so id 105 still yields a new PresidentAction even though neither
                    // of its own lookup tables gives 105.
                    return new President.Models.PresidentAction();
                },
                listConstructor = delegate(int x) {
                    // The string table uses Dictionary's default comparer, which is ordinal and
                    // case-sensitive. "Hunt_tap" finds 113 but "hunt_tap" does not, and a key such
                    // as "BuildingSkill_BoostBuildingCompleteTime" must be matched with its
                    // capital B exactly as written.
                    return new System.Collections.Generic.List<President.Models.PresidentAction>(x);
                },
                fieldName = "action",
                defaultTypeId = 106,
                stringToTypeId = new System.Collections.Generic.Dictionary<string, int>{
                    {
                        "Area_release",
                        8
                    },
                    {
                        "Area_extend",
                        9
                    },
                    {
                        "Area_extendByCoin",
                        10
                    },
                    {
                        "Ability_areaComplete",
                        11
                    },
                    {
                        "Ability_meteorite",
                        12
                    },
                    {
                        "Area_updateInsufficientResources",
                        13
                    },
                    {
                        "Attacker_attack",
                        15
                    },
                    {
                        "Attacker_attackDefender",
                        16
                    },
                    {
                        "Attacker_changePath",
                        17
                    },
                    {
                        "Attacker_changeTarget",
                        18
                    },
                    {
                        "Attacker_changeTargetDefender",
                        19
                    },
                    {
                        "Attacker_collectCoin",
                        20
                    },
                    {
                        "Attacker_collectItem",
                        21
                    },
                    {
                        "Attacker_finish",
                        22
                    },
                    {
                        "Attacker_generate",
                        23
                    },
                    {
                        "Attacker_explodeMine",
                        24
                    },
                    {
                        "Attacker_ownerLogin",
                        25
                    },
                    {
                        "Attacker_put",
                        26
                    },
                    {
                        "Attacker_putDefender",
                        27
                    },
                    {
                        "Attacker_reportDefenseBuilding",
                        28
                    },
                    {
                        "Attacker_takeHappening",
                        29
                    },
                    {
                        "Attacker_buildingBreakdown",
                        30
                    },
                    {
                        "Attacker_buildingRecovery",
                        31
                    },
                    {
                        "Building_boostSkillCoolTimeWithGold",
                        32
                    },
                    {
                        "Building_boostAllCoinWithGold",
                        33
                    },
                    {
                        "Building_boostCoinWithGold",
                        34
                    },
                    {
                        "Building_boostCollectItemWithGold",
                        35
                    },
                    {
                        "Product_boostWithGold",
                        36
                    },
                    {
                        "Building_delete",
                        37
                    },
                    {
                        "Building_left",
                        38
                    },
                    {
                        "Building_update",
                        39
                    },
                    {
                        "Building_collect",
                        40
                    },
                    {
                        "Building_fasterSkillCoolTimeWithTicket",
                        41
                    },
                    {
                        "Building_fasterCompleteWithTicket",
                        42
                    },
                    {
                        "Building_fasterCoinWithTicket",
                        43
                    },
                    {
                        "Building_fasterCollectItemWithTicket",
                        44
                    },
                    {
                        "Building_fasterProductWithTicket",
                        45
                    },
                    {
                        "Ability_buildingComplete",
                        46
                    },
                    {
                        "Attacker_buildingAbilityComplete",
                        47
                    },
                    {
                        "Building_complete",
                        48
                    },
                    {
                        "Building_completeWithGold",
                        49
                    },
                    {
                        "Happening_cancel",
                        50
                    },
                    {
                        "Happening_complete",
                        51
                    },
                    {
                        "Happening_failed",
                        52
                    },
                    {
                        "Happening_friendSupport",
                        53
                    },
                    {
                        "Happening_prevention",
                        54
                    },
                    {
                        "BuildingSkill_happeningSupport",
                        55
                    },
                    {
                        "Happening_send",
                        56
                    },
                    {
                        "Happening_create",
                        57
                    },
                    {
                        "Mining_ownerReward",
                        58
                    },
                    {
                        "Building_collectOffline",
                        59
                    },
                    {
                        "Attacker_levelUp",
                        60
                    },
                    {
                        "Building_fasterLevelUpWithTicket",
                        61
                    },
                    {
                        "Building_fasterPromoteWithTicket",
                        62
                    },
                    {
                        "Building_completeLevelUp",
                        63
                    },
                    {
                        "Building_completeLevelUpWithGold",
                        64
                    },
                    {
                        "Building_completePromote",
                        65
                    },
                    {
                        "Building_completePromoteWithGold",
                        66
                    },
                    {
                        "Building_createLevelUp",
                        67
                    },
                    {
                        "Building_createLevelUpWithGold",
                        68
                    },
                    {
                        "Building_createPromote",
                        69
                    },
                    {
                        "Building_createPromoteWithGold",
                        70
                    },
                    {
                        "BuildingSkill_reduceHappeningHp",
                        71
                    },
                    {
                        "BuildingObject_releaseBuilding",
                        72
                    },
                    {
                        "BuildingObject_releaseObject",
                        73
                    },
                    {
                        "BuildingObject_releaseObjectWithGold",
                        74
                    },
                    {
                        "Ability_buildingRepair",
                        75
                    },
                    {
                        "Ability_buildingRepairWithGold",
                        76
                    },
                    {
                        "Building_create",
                        77
                    },
                    {
                        "Building_createWithGold",
                        78
                    },
                    {
                        "Buyout_cancel",
                        80
                    },
                    {
                        "Buyout_cancelByUser",
                        81
                    },
                    {
                        "BuildingSkill_boostBuyoutComplete",
                        82
                    },
                    {
                        "Buyout_complete",
                        83
                    },
                    {
                        "Buyout_completeByUser",
                        84
                    },
                    {
                        "BuildingSkill_protectBuyout",
                        85
                    },
                    {
                        "Buyout_remove",
                        86
                    },
                    {
                        "Buyout_createByUser",
                        87
                    },
                    {
                        "Buyout_create",
                        88
                    },
                    {
                        "EventPanel_buildingBomb",
                        91
                    },
                    {
                        "EventPanel_buildingChangeOwner",
                        92
                    },
                    {
                        "EventPanel_buildingLevelMax",
                        93
                    },
                    {
                        "EventPanel_buildingLevelOne",
                        94
                    },
                    {
                        "EventPanel_coinDecrease",
                        95
                    },
                    {
                        "EventPanel_coinHalf",
                        96
                    },
                    {
                        "EventPanel_coinIncrease",
                        97
                    },
                    {
                        "EventPanel_coinZero",
                        98
                    },
                    {
                        "EventPanel_start",
                        99
                    },
                    {
                        "Combined",
                        102
                    },
                    {
                        "Error",
                        104
                    },
                    {
                        "None",
                        106
                    },
                    {
                        "Social_sendBoost",
                        108
                    },
                    {
                        "Social_recvBoost",
                        109
                    },
                    {
                        "Hunt_missTap",
                        110
                    },
                    {
                        "Hunt_send",
                        111
                    },
                    {
                        "Hunt_sync",
                        112
                    },
                    {
                        "Hunt_tap",
                        113
                    },
                    {
                        "Hunt_update",
                        114
                    },
                    {
                        "Social_beginWriteMessage",
                        115
                    },
                    {
                        "Social_selectCapsule",
                        116
                    },
                    {
                        "Social_endWriteMessage",
                        117
                    },
                    {
                        "Social_mobTap",
                        118
                    },
                    {
                        "Social_goBack",
                        119
                    },
                    {
                        "Social_move",
                        120
                    },
                    {
                        "Social_openCapsule",
                        121
                    },
                    {
                        "Social_sendMessage",
                        122
                    },
                    {
                        "Social_thankYou",
                        123
                    },
                    {
                        "Surprise_complete",
                        124
                    },
                    {
                        "Surprise_open",
                        125
                    },
                    {
                        "Surprise_send",
                        126
                    },
                    {
                        "Surprise_tap",
                        127
                    },
                    {
                        "Mission_delivery",
                        128
                    },
                    {
                        "Mission_complete",
                        129
                    },
                    {
                        "Mission_start",
                        130
                    },
                    {
                        "User_updateLastPeople",
                        131
                    },
                    {
                        "Mission_update",
                        132
                    },
                    {
                        "MobMessage_reward",
                        133
                    },
                    {
                        "Social_mobRewardNotify",
                        134
                    },
                    {
                        "Happening_movableComplete",
                        135
                    },
                    {
                        "Happening_movableCreate",
                        136
                    },
                    {
                        "Happening_movableDestroyEnd",
                        137
                    },
                    {
                        "Happening_movableDestroyStart",
                        138
                    },
                    {
                        "Happening_movableFailed",
                        139
                    },
                    {
                        "Happening_movableMoved",
                        140
                    },
                    {
                        "Happening_movableMoveDestroyed",
                        141
                    },
                    {
                        "Happening_movableSupport",
                        142
                    },
                    {
                        "AreaMission_complete",
                        143
                    },
                    {
                        "Building_collectItemOffline",
                        144
                    },
                    {
                        "Building_collectItem",
                        145
                    },
                    {
                        "Tutorial_collectItem",
                        146
                    },
                    {
                        "Product_collect",
                        147
                    },
                    {
                        "Product_create",
                        148
                    },
                    {
                        "Product_createWithGold",
                        149
                    },
                    {
                        "Product_upgrade",
                        150
                    },
                    {
                        "BuildingSkill_boostCoinCommercial",
                        151
                    },
                    {
                        "BuildingSkill_resetCollectCoinCommercial",
                        152
                    },
                    {
                        "BuildingSkill_autoCollectOther",
                        153
                    },
                    {
                        "BuildingSkill_boostActiveSkillCoolTime",
                        154
                    },
                    {
                        "BuildingSkill_BoostBuildingCompleteTime",
                        155
                    },
                    {
                        "BuildingSkill_forceCancelBuyout",
                        156
                    },
                    {
                        "BuildingSkill_increaseBuyoutCoin",
                        157
                    },
                    {
                        "Ability_collectMerchantCoin",
                        158
                    },
                    {
                        "BuildingSkill_collectTax",
                        159
                    },
                    {
                        "BuildingSkill_completeBuildingRandom",
                        160
                    },
                    {
                        "BuildingSkill_collectCoinCommercialLogout",
                        161
                    },
                    {
                        "BuildingSkill_protectMeteorite",
                        162
                    },
                    {
                        "BuildingSkill_destroyBuildingObjectRandom",
                        163
                    },
                    {
                        "BuildingSkill_miningFever",
                        164
                    },
                    {
                        "BuildingSkill_finishAllProductGenerateItem",
                        165
                    },
                    {
                        "BuildingSkill_getCoinBaseBuildingRank",
                        166
                    },
                    {
                        "BuildingSkill_getCoinAllRangeCommercial",
                        167
                    },
                    {
                        "BuildingSkill_getCoinNumberOfCommercial",
                        168
                    },
                    {
                        "BuildingSkill_getCoinRangeCommercial",
                        169
                    },
                    {
                        "BuildingSkill_getCoinRangePeople",
                        170
                    },
                    {
                        "BuildingSkill_getCoinRangeHouseSquares",
                        171
                    },
                    {
                        "BuildingSkill_getCoinTotalPeople",
                        172
                    },
                    {
                        "BuildingSkill_getRandomItem",
                        173
                    },
                    {
                        "BuildingSkill_highSpeedCollectCoin",
                        174
                    },
                    {
                        "BuildingSkill_moveCoinfFromSingle",
                        175
                    },
                    {
                        "BuildingSkill_createMeteorite",
                        176
                    },
                    {
                        "BuildingSkill_startGenerateAttacker",
                        177
                    },
                    {
                        "BuildingSkill_takeHappening",
                        178
                    },
                    {
                        "BuildingSkill_takePvpRandomEvent",
                        179
                    },
                    {
                        "StorageBuilding_addByRange",
                        180
                    },
                    {
                        "StorageBuilding_add",
                        181
                    },
                    {
                        "StorageBuilding_buyWithGold",
                        182
                    },
                    {
                        "StorageBuilding_convert",
                        183
                    },
                    {
                        "StorageBuilding_remove",
                        184
                    },
                    {
                        "StorageBuilding_sell",
                        185
                    },
                    {
                        "Team_finish",
                        186
                    },
                    {
                        "Team_progress",
                        187
                    },
                    {
                        "Scene_complete",
                        188
                    },
                    {
                        "User_levelup",
                        189
                    },
                    {
                        "Reserve_execute",
                        190
                    },
                    {
                        "User_sellItem",
                        191
                    },
                    {
                        "Team_levelup",
                        192
                    },
                    {
                        "User_vipLevelup",
                        193
                    }
                },
                intToTypeId = new System.Collections.Generic.Dictionary<int, int>{
                    {
                        6,
                        8
                    },
                    {
                        4,
                        9
                    },
                    {
                        5,
                        10
                    },
                    {
                        101,
                        11
                    },
                    {
                        104,
                        12
                    },
                    {
                        8,
                        13
                    },
                    {
                        180,
                        15
                    },
                    {
                        181,
                        16
                    },
                    {
                        179,
                        17
                    },
                    {
                        177,
                        18
                    },
                    {
                        178,
                        19
                    },
                    {
                        184,
                        20
                    },
                    {
                        185,
                        21
                    },
                    {
                        182,
                        22
                    },
                    {
                        194,
                        23
                    },
                    {
                        188,
                        24
                    },
                    {
                        192,
                        25
                    },
                    {
                        176,
                        26
                    },
                    {
                        186,
                        27
                    },
                    {
                        187,
                        28
                    },
                    {
                        183,
                        29
                    },
                    {
                        189,
                        30
                    },
                    {
                        190,
                        31
                    },
                    {
                        63,
                        32
                    },
                    {
                        59,
                        33
                    },
                    {
                        57,
                        34
                    },
                    {
                        61,
                        35
                    },
                    {
                        65,
                        36
                    },
                    {
                        14,
                        37
                    },
                    {
                        33,
                        38
                    },
                    {
                        13,
                        39
                    },
                    {
                        15,
                        40
                    },
                    {
                        64,
                        41
                    },
                    {
                        31,
                        42
                    },
                    {
                        58,
                        43
                    },
                    {
                        62,
                        44
                    },
                    {
                        60,
                        45
                    },
                    {
                        102,
                        46
                    },
                    {
                        191,
                        47
                    },
                    {
                        11,
                        48
                    },
                    {
                        12,
                        49
                    },
                    {
                        41,
                        50
                    },
                    {
                        42,
                        51
                    },
                    {
                        43,
                        52
                    },
                    {
                        44,
                        53
                    },
                    {
                        46,
                        54
                    },
                    {
                        69,
                        55
                    },
                    {
                        45,
                        56
                    },
                    {
                        40,
                        57
                    },
                    {
                        195,
                        58
                    },
                    {
                        38,
                        59
                    },
                    {
                        193,
                        60
                    },
                    {
                        29,
                        61
                    },
                    {
                        32,
                        62
                    },
                    {
                        27,
                        63
                    },
                    {
                        28,
                        64
                    },
                    {
                        25,
                        65
                    },
                    {
                        26,
                        66
                    },
                    {
                        23,
                        67
                    },
                    {
                        24,
                        68
                    },
                    {
                        21,
                        69
                    },
                    {
                        22,
                        70
                    },
                    {
                        79,
                        71
                    },
                    {
                        68,
                        72
                    },
                    {
                        66,
                        73
                    },
                    {
                        67,
                        74
                    },
                    {
                        105,
                        75
                    },
                    {
                        106,
                        76
                    },
                    {
                        9,
                        77
                    },
                    {
                        10,
                        78
                    },
                    {
                        111,
                        80
                    },
                    {
                        112,
                        81
                    },
                    {
                        70,
                        82
                    },
                    {
                        109,
                        83
                    },
                    {
                        110,
                        84
                    },
                    {
                        78,
                        85
                    },
                    {
                        113,
                        86
                    },
                    {
                        108,
                        87
                    },
                    {
                        107,
                        88
                    },
                    {
                        149,
                        91
                    },
                    {
                        148,
                        92
                    },
                    {
                        146,
                        93
                    },
                    {
                        147,
                        94
                    },
                    {
                        145,
                        95
                    },
                    {
                        142,
                        96
                    },
                    {
                        144,
                        97
                    },
                    {
                        143,
                        98
                    },
                    {
                        141,
                        99
                    },
                    {
                        196,
                        102
                    },
                    {
                        197,
                        104
                    },
                    {
                        0,
                        106
                    },
                    {
                        169,
                        108
                    },
                    {
                        170,
                        109
                    },
                    {
                        167,
                        110
                    },
                    {
                        168,
                        111
                    },
                    {
                        164,
                        112
                    },
                    {
                        165,
                        113
                    },
                    {
                        166,
                        114
                    },
                    {
                        154,
                        115
                    },
                    {
                        150,
                        116
                    },
                    {
                        155,
                        117
                    },
                    {
                        157,
                        118
                    },
                    {
                        171,
                        119
                    },
                    {
                        156,
                        120
                    },
                    {
                        151,
                        121
                    },
                    {
                        153,
                        122
                    },
                    {
                        159,
                        123
                    },
                    {
                        162,
                        124
                    },
                    {
                        163,
                        125
                    },
                    {
                        160,
                        126
                    },
                    {
                        161,
                        127
                    },
                    {
                        120,
                        128
                    },
                    {
                        119,
                        129
                    },
                    {
                        117,
                        130
                    },
                    {
                        139,
                        131
                    },
                    {
                        118,
                        132
                    },
                    {
                        116,
                        133
                    },
                    {
                        158,
                        134
                    },
                    {
                        48,
                        135
                    },
                    {
                        47,
                        136
                    },
                    {
                        54,
                        137
                    },
                    {
                        53,
                        138
                    },
                    {
                        49,
                        139
                    },
                    {
                        51,
                        140
                    },
                    {
                        52,
                        141
                    },
                    {
                        50,
                        142
                    },
                    {
                        122,
                        143
                    },
                    {
                        39,
                        144
                    },
                    {
                        16,
                        145
                    },
                    {
                        198,
                        146
                    },
                    {
                        20,
                        147
                    },
                    {
                        17,
                        148
                    },
                    {
                        18,
                        149
                    },
                    {
                        19,
                        150
                    },
                    {
                        71,
                        151
                    },
                    {
                        72,
                        152
                    },
                    {
                        97,
                        153
                    },
                    {
                        99,
                        154
                    },
                    {
                        90,
                        155
                    },
                    {
                        96,
                        156
                    },
                    {
                        73,
                        157
                    },
                    {
                        103,
                        158
                    },
                    {
                        84,
                        159
                    },
                    {
                        98,
                        160
                    },
                    {
                        74,
                        161
                    },
                    {
                        75,
                        162
                    },
                    {
                        94,
                        163
                    },
                    {
                        93,
                        164
                    },
                    {
                        95,
                        165
                    },
                    {
                        88,
                        166
                    },
                    {
                        85,
                        167
                    },
                    {
                        81,
                        168
                    },
                    {
                        86,
                        169
                    },
                    {
                        82,
                        170
                    },
                    {
                        87,
                        171
                    },
                    {
                        83,
                        172
                    },
                    {
                        89,
                        173
                    },
                    {
                        80,
                        174
                    },
                    {
                        76,
                        175
                    },
                    {
                        77,
                        176
                    },
                    {
                        100,
                        177
                    },
                    {
                        91,
                        178
                    },
                    {
                        92,
                        179
                    },
                    {
                        130,
                        180
                    },
                    {
                        129,
                        181
                    },
                    {
                        134,
                        182
                    },
                    {
                        133,
                        183
                    },
                    {
                        131,
                        184
                    },
                    {
                        132,
                        185
                    },
                    {
                        173,
                        186
                    },
                    {
                        174,
                        187
                    },
                    {
                        121,
                        188
                    },
                    {
                        136,
                        189
                    },
                    {
                        175,
                        190
                    },
                    {
                        137,
                        191
                    },
                    {
                        172,
                        192
                    },
                    {
                        140,
                        193
                    }
                }
            };
            // Slot 106 is NoneAction. Slot 105 names it as defaultTypeId, and its "None" string
            // and int 0 both lead here, so all three routes reach the same record.
            typeTable[106] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // Builds a new NoneAction on each call. No instance is cached or shared
                    // between calls, even though several routes in slot 105 end here.
                    return new President.Models.NoneAction();
                },
                listConstructor = delegate(int x) {
                    // Lists from this slot are typed to NoneAction only, so they cannot hold other
                    // actions even where slot 105 falls back to id 106.
                    return new System.Collections.Generic.List<President.Models.NoneAction>(x);
                },
                type = typeof(President.Models.NoneAction)
            };
            // Slot 107, SingleVersionAction, is another slot that no value in slot 105's tables
            // points at. The int key 107 there maps to 88.
            typeTable[107] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // Creates a SingleVersionAction through its parameterless constructor, like
                    // slot 103 does for its own type.
                    return new President.Models.SingleVersionAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.SingleVersionAction>(x);
                },
                type = typeof(President.Models.SingleVersionAction)
            };
            // Slot 108, HelpSendAction, is reached from the string "Social_sendBoost" and the int
            // key 169. The string key does not share the class name, so tracing these mappings
            // works by id, not by matching names.
            typeTable[108] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // Each call returns a separate HelpSendAction.
                    return new President.Models.HelpSendAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HelpSendAction>(x);
                },
                type = typeof(President.Models.HelpSendAction)
            };
            // Slot 109, HelpRecvAction, is the target of "Social_recvBoost" and the int key 170.
            // Its int key is one above slot 108's, matching the pair of string keys.
            typeTable[109] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.HelpRecvAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HelpRecvAction>(x);
                },
                type = typeof(President.Models.HelpRecvAction)
            };
            // Slot 110, HuntMissTapAction, is reached from "Hunt_missTap" and the int key 167. The
            // five Hunt slots 110 to 114 are consecutive, and so are their int keys 164 to 168,
            // but in a different order: 167, 168, 164, 165, 166.
            typeTable[110] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // Each call returns a new HuntMissTapAction.
                    return new President.Models.HuntMissTapAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HuntMissTapAction>(x);
                },
                type = typeof(President.Models.HuntMissTapAction)
            };
            // Slot 111, HuntSendAction, is reached from "Hunt_send" and the int key 168.
            typeTable[111] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.HuntSendAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HuntSendAction>(x);
                },
                type = typeof(President.Models.HuntSendAction)
            };
            // Slot 112, HuntSyncAction, is reached from "Hunt_sync" and the int key 164, the
            // lowest int key of the Hunt group.
            typeTable[112] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.HuntSyncAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HuntSyncAction>(x);
                },
                type = typeof(President.Models.HuntSyncAction)
            };
            // Slot 113, HuntTapAction, is reached from "Hunt_tap" and the int key 165.
            typeTable[113] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.HuntTapAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HuntTapAction>(x);
                },
                type = typeof(President.Models.HuntTapAction)
            };
            // Slot 114, HuntUpdateAction, is reached from "Hunt_update" and the int key 166. It
            // closes the run of Hunt slots.
            typeTable[114] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.HuntUpdateAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.HuntUpdateAction>(x);
                },
                type = typeof(President.Models.HuntUpdateAction)
            };
            // Slot 115, SocialBeginWriteMessage, is the target of "Social_beginWriteMessage" and
            // the int key 154.
            typeTable[115] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.SocialBeginWriteMessage();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.SocialBeginWriteMessage>(x);
                },
                type = typeof(President.Models.SocialBeginWriteMessage)
            };
            // Slot 116, SocialCapsuleSelectAction, is reached from "Social_selectCapsule" and the
            // int key 150. The word order in the string key is the reverse of the class name.
            typeTable[116] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.SocialCapsuleSelectAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.SocialCapsuleSelectAction>(x);
                },
                type = typeof(President.Models.SocialCapsuleSelectAction)
            };
            // Slot 117, SocialEndWriteMessage, is the target of "Social_endWriteMessage" and the
            // int key 155. Its int key is one above that of slot 115, the begin counterpart.
            typeTable[117] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.SocialEndWriteMessage();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.SocialEndWriteMessage>(x);
                },
                type = typeof(President.Models.SocialEndWriteMessage)
            };
            // Slot 118, SocialFallDownAction, is reached from "Social_mobTap" and the int key 157.
            // The string key shares no word with the class name beyond the Social prefix.
            typeTable[118] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    return new President.Models.SocialFallDownAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.SocialFallDownAction>(x);
                },
                type = typeof(President.Models.SocialFallDownAction)
            };
            // Slot 119, the last slot written here, holds SocialGoBackAction, reached from
            // "Social_goBack" and the int key 171. Values above 119 in slot 105's tables, such as
            // 120 for "Social_move", name ids that this method does not write.
            typeTable[119] = new StaticObjSerializer.ClassInfo {
                constructor = delegate {
                    // This type lives in President.Models.Actions.FriendSocial, not
                    // President.Models like the others, so the full name is needed in all three
                    // places in this entry.
                    return new President.Models.Actions.FriendSocial.SocialGoBackAction();
                },
                listConstructor = delegate(int x) {
                    return new System.Collections.Generic.List<President.Models.Actions.FriendSocial.SocialGoBackAction>(x);
                },
                type = typeof(President.Models.Actions.FriendSocial.SocialGoBackAction)
            };
        }
    }
}
