/*
 * Defines building active skills, each registered for one SkillType and holding a parameter object
 * read from definition data under the key "skillParam". GetDescription fills descDef.description
 * with that parameter when there is one. Most Invoke methods gather candidate buildings from
 * Session.current and, if any exist, call a matching action extension method with the invoking
 * building. Otherwise they show the first entry of descDef.staff.notInvokableMessages in an alert
 * and call building.PrepareActiveSkill(). The PvP skill always fires, and the item skill may ask
 * for confirmation instead of checking targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;
using Random = UnityEngine.Random;

namespace President.Models.Skills {
    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.GET_COIN_RANGE_HOUSE_SQUARES)]
    public class GetCoinRangeBuildingSquaresSkill : Defs.BuildingActiveSkill {
        /// <summary>
        /// Filled from the definition data; skillParam exposes it unchanged.
        /// </summary>
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {
            /// <summary>
            /// Kept as XorFloat and turned into a plain float by the value getter through an
            /// implicit conversion.
            /// </summary>
            [SerializableField("value", "加速倍率")]
            protected XorFloat m_value;

            /// <summary>加速倍率</summary>
            public float value { get { return m_value; } }
        }

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            // The value becomes format item {0}, so the description text may reference it once or
            // several times.
            return string.Format( descDef.description, skillParam.value );
        }

        public override void Invoke( Models.BuildingModel building ) {
            var p = Session.current.user;
            // Picks the candidate source by version: with PEOPLE_UI support every building in
            // p.buildings is considered, otherwise only those listed in userBuildings[p]; ToList
            // takes a snapshot before filtering.
            var list = (VersionContext.IsCompatibleWith( VersionUpdate.PEOPLE_UI ) ? (IEnumerable<BuildingModel>)p.buildings : p.buildings.userBuildings[p]).ToList();
            // Candidates must pass Available(), be people suppliers and have an area overlapping
            // the invoking building's effect area; the query is lazy and runs only when Any() is
            // called below.
            var quarryList = list.Available().Where( x => x.IsPeopleSupplier() ).Where( x => President.Models.IAreaExtensions.IsCollided( building.GetEffectArea(), x.GetArea() ) );
            if ( quarryList.Any() ) {
                // The action is called with the building, not with the filtered list.
                President.Models.GetCoinRangeSquareActionExtensions.GetCoinRangeSquare( p, building );
            }
            else {
                // Index 0 is read directly, so the skill definition must provide at least one
                // not-invokable message.
                var message = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog( message, () => { } );
                // Runs after the alert has been opened, not in its callback, so it does not wait
                // for the dialog to be closed.
                building.PrepareActiveSkill();
            }
        }

        /// <summary>
        /// Always true, so this skill is only gated by the target check inside Invoke.
        /// </summary>
        public override bool IsInvocable( UserModel invoker, BuildingModel building ) {
            return true;
        }


        /// <summary>
        /// Marks this skill as one whose coin effect comes from target buildings.
        /// </summary>
        public override bool isEffectCoinFromTargetBuildings {
            get { return true; }
        }
    }

    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.GET_RANDOM_ITEM)]
    public class GetRandomItemActiveSkill : Defs.BuildingActiveSkill {
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {
            /// <summary>
            /// Used as the count of items the skill will add, both in the description and in the
            /// capacity check below.
            /// </summary>
            [SerializableField("value", "ランダム個数表示用")]
            protected XorInt m_value;

            /// <summary>ランダム個数表示用</summary>
            public int value { get { return m_value; } }
        }

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            return string.Format( descDef.description, skillParam.value );
        }

        public override SkillTargetType skillTargetType {
            get { return SkillTargetType.NONE; }
        }

        public override void Invoke( Models.BuildingModel building ) {
            // The capacity check happens only in multiplayer sessions; single play grants the
            // items directly.
            if ( Session.current.isMulti ) {
                UserModel user = Session.current.user;
                // Asks for confirmation when the new items would exceed capacity, e.g. capacity
                // 50, 48 held, value 3 gives 50 < 51, so the panel appears; exactly filling
                // capacity (value 2) does not.
                if ( user.items.capacity < skillParam.value + user.items.GetCount() ) {
                    GameUI.Instance.ShowConfirmPanel( descDef.staff.notInvokableMessages[0],
                        () => {
                            // Confirming still runs the skill even though capacity will be
                            // exceeded.
                            President.Models.GetRandomItemActiveSkillActionExtensions.GetRandomItemSkill( Session.current.user, building );
                        },
                        () => {
                            // Declining calls PrepareActiveSkill and grants nothing.
                            building.PrepareActiveSkill();
                        }
                    );
                } else {
                    President.Models.GetRandomItemActiveSkillActionExtensions.GetRandomItemSkill( Session.current.user, building );
                }
            } else {
                President.Models.GetRandomItemActiveSkillActionExtensions.GetRandomItemSkill( Session.current.user, building );
            }
        }
    }

    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.BOOST_BUILDING_COMPLETE_TIME)]
    public class BoostBuildingCompleteTimeSKill : Defs.BuildingActiveSkill {
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {
            /// <summary>
            /// A TimeSpan read from the definition; GetDescription shows it with TimeSpan's default
            /// string form.
            /// </summary>
            [SerializableField("time", "時短時間")]
            protected TimeSpan m_time;

            /// <summary>時短時間</summary>
            public TimeSpan time { get { return m_time; } }
        }

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            return string.Format( descDef.description, skillParam.time );
        }

        public override void Invoke( Models.BuildingModel building ) {
            var user        = Session.current.user;
            // Targets are buildings still under construction and not yet completable, or buildings
            // being promoted whose promotion is not yet completable, limited to those overlapping
            // the effect area; the source is Session.current.buildings, not filtered by owner.
            var boostTarget = Session.current.buildings.Where( x => ( !x.isCompletable && !x.completed ) || ( x.isPromoting && !x.isPromotionCompletable ) ).Where( x => President.Models.IAreaExtensions.IsCollided( building.GetEffectArea(), x.GetArea() ) );
            if ( boostTarget.Any() ) {
                // Like the other skills, the action gets only the invoking building and the user.
                President.Models.BuildingActionExtention.BoostCompleteBuildings( user, building );
            } else {
                var message = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog( message, () => { } );
                building.PrepareActiveSkill();
            }
        }
    }

    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.TAKE_RANDOM_PVP_EVENT)]
    public class TakeRandomPvpEventSkill : Defs.BuildingActiveSkill {
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {
            [SerializableField("value", "コイン時の獲得量")]
            protected XorInt m_value;

            /// <summary>
            /// Marked Optional, so the list may be null when the definition omits it.
            /// </summary>
            [SerializableField("rates", "各確率"), Optional]
            protected List<PvpEventParam> m_rates;

            /// <summary>コイン時の獲得量</summary>
            public int value { get { return m_value; } }
            public List<PvpEventParam> rates { get { return m_rates; } }
        }

        /// <summary>
        /// 効果の1つ分
        /// </summary>
        [SuperClass( typeof( PvPSkillEvent ), "type", SuperClassAttribute.Type.STRING )]
        public class PvpEventParam : IHasRate {
            /// <summary>
            /// Read from the definition as the weight of this outcome.
            /// </summary>
            [SerializableField( "rate", "確率" )]
            protected XorFloat m_rate;

            public float rate { get { return m_rate; } }

            /// <summary>
            /// The base class reports LOSING; each subclass below overrides it with its own
            /// outcome.
            /// </summary>
            public virtual PvPSkillEvent eventType { get { return PvPSkillEvent.LOSING; } }
        }

        /// <summary>爆発</summary>
        [SubClass( PvPSkillEvent.BOMB )]
        public class BombPvpEventParam : PvpEventParam {
            public override PvPSkillEvent eventType { get { return PvPSkillEvent.BOMB; } }
        }

        /// <summary>所有権を奪う</summary>
        [SubClass( PvPSkillEvent.CHANGE_OWNER )]
        public class ChangeOwnerPvpEventParam : PvpEventParam {
            public override PvPSkillEvent eventType { get { return PvPSkillEvent.CHANGE_OWNER; } }
        }

        /// <summary>コインをもらう</summary>
        [SubClass( PvPSkillEvent.COIN )]
        public class CoinPvpEventParam : PvpEventParam {
            public override PvPSkillEvent eventType { get { return PvPSkillEvent.COIN; } }
        }

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            // No arguments are passed, so the description must not contain format items such as
            // {0}, or string.Format would throw.
            return string.Format( descDef.description );
        }

        /// <summary>
        /// No target check or fallback message: the action is always called.
        /// </summary>
        public override void Invoke( Models.BuildingModel building ) {
            var user = Session.current.user;
            President.Models.TakePvPEventSkillActionExtensions.PvPEvent( user, building );
        }

        /// <summary>
        /// Invocation and activity are both tied to isMulti, so this skill does nothing in single
        /// play.
        /// </summary>
        public override bool IsInvocable( UserModel invoker, BuildingModel building ) {
            return Session.current.isMulti;
        }

        public override bool IsActive() {
            return Session.current.isMulti;
        }
    }

    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.DESTROY_BUILDING_OBJECT_RANDOM)]
    public class DestroyBuildingObjectRandom : Defs.BuildingActiveSkill {
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {
            [SerializableField("cameraTime", "カメラの移動タイム")]
            protected XorInt m_cameraTime;

            [SerializableField("removeTime", "削除遅延タイム")]
            protected XorInt m_removeTime;

            /// <summary>
            /// TemporaryOptional lets the list be absent; the getter below turns that into an empty
            /// list.
            /// </summary>
            [SerializableField("buildingIds", "削除対象"), TemporaryOptional]
            protected List<Def<BuildingDef>.Ref> m_buildingIds;

            /// <summary>カメラの移動タイム</summary>
            public int cameraTime { get { return m_cameraTime; } }

            /// <summary>削除遅延タイム</summary>
            public int removeTime { get { return m_removeTime; } }

            /// <summary>削除対象</summary>
            public List<BuildingDef> buildingIds {
                // Builds a new list on every read, resolving each reference through Value; a null
                // source yields an empty list, so Contains in Invoke then matches nothing.
                get { return m_buildingIds == null ? Enumerable.Empty<BuildingDef>().ToList() : m_buildingIds.Select( x => x.Value ).ToList(); }
            }
        }

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            return string.Format( descDef.description );
        }

        public override SkillTargetType skillTargetType {
            get { return SkillTargetType.NONE; }
        }

        public override void Invoke( Models.BuildingModel building ) {
            // The user's area range bounds which objects may be picked.
            var area = Session.current.user.area;
            RectArea range = area.range;
            var minX = range.x;
            var minY = range.y;
            var maxX = range.maxX;
            var maxY = range.maxY;
            var list = new List<BlankBuildingModel>();
            // Keeps only object buildings whose definition appears in buildingIds; the id list is
            // rebuilt for each building tested.
            foreach ( var item in Session.current.user.buildings.Where( s => s.def.isObject ).Where( s => skillParam.buildingIds.Contains( s.def ) ) ) {
                // Each selected item is treated as a BlankBuildingModel.
                var model = item as BlankBuildingModel;
                if ( model.def.isObject ) {
                    // All bounds are inclusive: with range x=0, y=0, maxX=9, maxY=9, an object at
                    // (9,9) is kept and one at (10,9) is not.
                    if ( model.pos.x >= minX && model.pos.y >= minY && model.pos.x <= maxX && model.pos.y <= maxY ) {
                        list.Add( model );
                    }
                }
            }

            // No object in range leads to the shared alert and PrepareActiveSkill fallback.
            if ( list.Count() == 0 ) {
                var message = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog( message, () => { } );
                building.PrepareActiveSkill();
            } else {
                // UnityEngine's integer Random.Range excludes its upper bound, so with 3
                // candidates the index is 0, 1 or 2.
                int choiceIndex                 = Random.Range( 0, list.Count() );
                BlankBuildingModel removeObject = list[choiceIndex];
                President.Models.DestroyBuildingObjectRandomActionExtensions.GetDestroyBuildingObjectRandomActiveSkill( Session.current.user, building, removeObject );
            }
        }

        /// <summary>
        /// Only allowed in the player's own city in single play, and inactive elsewhere.
        /// </summary>
        public override bool IsInvocable( UserModel invoker, BuildingModel building ) {
            return Session.current.isMyCityAndSinglePlay;
        }

        public override bool IsActive() {
            return Session.current.isMyCityAndSinglePlay;
        }
    }

    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.COMPLETE_BUILDING_RANDOM)]
    public class CompleteBuildingRandom : Defs.BuildingActiveSkill {
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {
            [SerializableField("cameraTime", "カメラの移動タイム")]
            protected XorInt m_cameraTime;

            [SerializableField("removeTime", "完成遅延タイム")]
            protected XorInt m_removeTime;

            /// <summary>カメラの移動タイム</summary>
            public int cameraTime { get { return m_cameraTime; } }

            /// <summary>完成遅延タイム</summary>
            public int removeTime { get { return m_removeTime; } }
        }

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            return string.Format( descDef.description );
        }

        public override SkillTargetType skillTargetType {
            get { return SkillTargetType.NONE; }
        }

        public override void Invoke( Models.BuildingModel building ) {
            List<BuildingModel> list = new List<BuildingModel>();
            // In team play, unfinished team buildings are collected and the base model of each
            // promoting building is added once, skipping ones already listed.
            if ( Session.current.isTeamMulti ) {
                list = Session.current.user.buildings.teamBuildings[Session.current.user].Where( x => !x.isCompletable && !x.completed ).ToList();
                var promoteTarget = Session.current.user.buildings.teamBuildings[Session.current.user].Where( x => x.isPromoting && !x.isPromotionCompletable );
                foreach ( var item in promoteTarget ) {
                    if ( !list.Contains( item.basePromotionModel ) ) {
                        list.Add( item.basePromotionModel );
                    }
                }
            } else {
                // Outside team play the lists come from incompleteBuildings and promotingBuildings
                // for the current user; base promotion models are appended without a duplicate
                // check, so a base model may appear more than once in the list.
                list = Session.current.buildings.incompleteBuildings[Session.current.user].Where( x => !x.isCompletable ).ToList();
                var promoteTarget = Session.current.user.buildings.promotingBuildings[Session.current.user].Where( x => !x.isPromotionCompletable );
                if ( promoteTarget.Any() ) {
                    foreach ( var item in promoteTarget ) {
                        list.Add( item.basePromotionModel );
                    }
                }
            }
            // An empty list leads to the shared alert and PrepareActiveSkill fallback.
            if ( list.Count() == 0 ) {
                var message = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog( message, () => { } );
                building.PrepareActiveSkill();
            } else {
                // One building is chosen from the combined list via Choose and passed to the
                // action with the invoking building.
                BuildingModel target = list.Choose();
                President.Models.CompleteBuildingRandomActionExtensions.GetCompleteBuildingRandomActiveSkill( Session.current.user, building, target );
            }
        }
    }

    /// <summary>
    /// 施設から発動可能なアクティブスキル
    /// </summary>
    [StaticSerializable, SubClass(SkillType.BOOST_ACTIVE_SKILL_COOL_TIME)]
    public class BoostActiveSkillCoolTime : Defs.BuildingActiveSkill {
        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;

        /// <summary>
        /// アクティブスキルパラメータ定義
        /// </summary>
        public class BuildingsSkillParam {}

        public BuildingsSkillParam skillParam { get { return m_skillParam; } }


        public override string GetDescription() {
            return string.Format( descDef.description );
        }

        public override void Invoke( Models.BuildingModel building ) {
            IEnumerable<BuildingModel> effectTarget = Enumerable.Empty<BuildingModel>();
            if ( Session.current.isTeamMulti ) {
                // In team play, targets are team buildings that have an active skill other than
                // this one, cannot invoke it right now, and overlap the effect area; excluding
                // this skill type keeps two boosters from being counted as each other's targets.
                effectTarget = Session.current.user.buildings.teamBuildings[Session.current.user].Where( x => x.HasActiveSkill() && !( x.def.activeSkill is BoostActiveSkillCoolTime ) ).Where( x => !x.CanInvokeActiveSkill() ).Where( x => President.Models.IAreaExtensions.IsCollided( building.GetEffectArea(), x.GetArea() ) );
            } else {
                // 全部の待ち時間になっている施設
                effectTarget = Session.current.buildings.activeSkillBuildings[Session.current.user].Where( x => !( x.def.activeSkill is BoostActiveSkillCoolTime ) ).Where( x => !x.CanInvokeActiveSkill() ).Where( x => President.Models.IAreaExtensions.IsCollided( building.GetEffectArea(), x.GetArea() ) );
            }
            if ( effectTarget.Any() ) {
                // The filtered targets are not passed on; the action receives only the user and
                // the invoking building.
                President.Models.BuildingActionExtention.GetBoostActiveSkillCoolTimeActiveSkill( Session.current.user, building );
            } else {
                // Reached when no building in range is waiting on its skill, so the skill would
                // have no effect.
                var message = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog( message, () => { } );
                building.PrepareActiveSkill();
            }
        }
    }
}
