/*
 * Implements the multiplayer PvP random-event skill. PrepareImpl picks an event type from the
 * skill's rates or from all event types, picks another side's building when the event needs one,
 * and pays the coin for a coin event up front. ExecuteImpl starts the cooldown and builds a
 * SkillInvokeContext whose callback applies the event's change, then hands it to the session
 * wrapped in a PvpEventContext. PvpEventContext derives an effect object path from the event type.
 * The Core extensions hold the event choice, the target selection and the targeting rules.
 */
namespace President.Models
{
    using Core;
    using President.Grid;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using President.Models.Skills;

    public class PvpEventContext
    {
        public PvPSkillEvent type;
        public readonly string[] objectNames = new string[] { "failure", "money", "blast", "snatch" };
        public const string objectPath = "Trans/SkillFX_FortuneTelling_001_00_s_n/";
        public string objectName;
        public SkillInvokeContext context;

        public PvpEventContext(PvPSkillEvent eventType, SkillInvokeContext sContext)
        {
            this.type = eventType;
            this.context = sContext;
            // The enum's integer value indexes objectNames, so its values must match the array
            // order and lie from 0 to 3; any other value throws IndexOutOfRangeException. For
            // example, a value of 2 gives "Trans/SkillFX_FortuneTelling_001_00_s_n/blast".
            this.objectName = objectPath + this.objectNames[(int) this.type];
        }
    }

    [PresidentAction(ActionType.BuildingSkill_takePvpRandomEvent, null), MultiPlayActionAttribute(true)]
    public class TakePvPEventSkillAction : DoubleTargetAction<BuildingModel, BuildingModel>
    {
        [SerializableField("coin", null)]
        protected XorInt m_coin;
        [SerializableField("eventType", null)]
        private PvPSkillEvent m_eventType;

        public TakePvPEventSkillAction()
        {
        }

        /// <summary>
        /// The secondary target starts as null, and PrepareImpl fills it in only for events that
        /// need a building. The coin amount is read from the skill's value, so the building's
        /// active skill must be a TakeRandomPvpEventSkill.
        /// </summary>
        public TakePvPEventSkillAction(BuildingModel building) : base(building, null)
        {
            var def = building.def.activeSkill as TakeRandomPvpEventSkill;
            this.m_coin = def.skillParam.value;
        }

        public override bool PrepareImpl(UserModel invokeUser)
        {
            // The event is chosen only while the type is still NONE, so an action whose type is
            // already set keeps that type.
            if (this.m_eventType == PvPSkillEvent.NONE)
            {
                BuildingModel building = base.GetPrimaryValue(invokeUser.buildings);
                var skill = building.def.activeSkill as TakeRandomPvpEventSkill;
                if (skill.skillParam.rates.IsNullOrEmpty())
                {
                    this.m_eventType = PvpEventExtensions.ChooseEvent();
                }
                else
                {
                    TakeRandomPvpEventSkill.PvpEventParam rate = skill.skillParam.rates.ChooseByRates();
                    // If ChooseByRates returns null, the type stays NONE. ExecuteImpl then matches
                    // no case and starts the event with no callback or targets.
                    if (rate != null)
                    {
                        this.m_eventType = rate.eventType;
                    }
                }
                if (this.m_eventType.IsTargetBuilding())
                {
                    // A null result means no eligible building was found, and the event falls back
                    // to COIN below.
                    BuildingModel model = invokeUser.ChoosePvpEventBuilding();
                    if (model != null)
                    {
                        this.secondaryTarget = model.Reference();
                        this.m_secondaryVersion = this.secondaryTarget.GetValue(invokeUser.buildings).version;
                        this.secondaryTarget.GetValue(invokeUser.buildings).UpdateVersion();
                        // Returning here skips the coin check below, which cannot apply because
                        // the type is BOMB or CHANGE_OWNER.
                        return this.secondaryTarget.isValid;
                    }
                    this.m_eventType = PvPSkillEvent.COIN;
                }

                if (this.m_eventType == PvPSkillEvent.COIN)
                {
                    // Coins are added during preparation. ExecuteImpl only attaches a CoinReward
                    // of the same amount to the context and does not add coin again.
                    invokeUser.coin += this.m_coin;
                }
            }
            return true;
        }

        public override bool ExecuteImpl(UserModel invokeUser)
        {
            BuildingModel building = base.GetPrimaryValue(invokeUser.buildings);
            if (building == null)
            {
                return false;
            }

            building.SetActiveSkillCoolTimeStart(President.TimeProvider.time);
            Action callback = null;
            // This is null unless PrepareImpl chose a target. BOMB and CHANGE_OWNER both require
            // one and return false without it.
            BuildingModel targetBuilding = base.GetSecondaryValue(invokeUser.buildings);
            List<BuildingModel> targetBuildings = new List<BuildingModel>();
            CoinReward coinReward = null;

            switch (this.m_eventType)
            {
                case PvPSkillEvent.BOMB:
                    {
                        if (targetBuilding == null)
                        {
                            return false;
                        }
                        targetBuildings.Add(targetBuilding);
                        // The explosion effect and the Bomb call run only when the callback is
                        // invoked, not during ExecuteImpl.
                        callback = delegate
                        {
                            Singleton<EffectController>.Current.Show(Effects.BuildingExplosion, GridFacade.GridToWorld(targetBuilding.pos), 0f, null);
                            invokeUser.buildings.Bomb(targetBuilding, string.Empty);
                            currentSession.SetDirty();
                        };
                        break;
                    }
                case PvPSkillEvent.CHANGE_OWNER:
                    {
                        if (targetBuilding == null)
                        {
                            return false;
                        }
                        targetBuildings.Add(targetBuilding);
                        callback = delegate
                        {
                            Singleton<EffectController>.Current.Show(Effects.BuildComplete, GridFacade.GridToWorld(targetBuilding.pos), 0f, null);
                            invokeUser.buildings.ChangeOwner(targetBuilding, new Users.Ref(invokeUser));
                            currentSession.SetDirty();
                        };
                        break;
                    }
                case PvPSkillEvent.COIN:
                    {
                        targetBuildings.Add(building);
                        coinReward = new CoinReward() { value = m_coin };
                        callback = delegate
                        {
                            invokeUser.SetDirty();
                        };
                        break;
                    }
            }
            SkillInvokeContext context = new SkillInvokeContext(building, targetBuildings, callback, null);
            context.coinReward = coinReward;

            // Any event type not matched above reaches here with an empty target list, no callback
            // and no coin reward.
            currentSession.PvpEventStart(new PvpEventContext(m_eventType, context));

            return true;
        }
    }
}
namespace Core
{
    using President.Models;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal static class PvpEventExtensions
    {
        public static TakePvPEventSkillAction PvPEvent(this IHasUserExecutor user, BuildingModel building)
        {
            return UserActionExecutions.Execute(user, new TakePvPEventSkillAction(building));
        }

        /// <summary>
        /// Collects every PvPSkillEvent value except NONE and picks one with Choose. PrepareImpl
        /// uses this when the skill has no rates.
        /// </summary>
        public static PvPSkillEvent ChooseEvent()
        {
            List<PvPSkillEvent> source = new List<PvPSkillEvent>();
            foreach (PvPSkillEvent ev in Enum.GetValues(typeof(PvPSkillEvent)))
            {
                if (ev != PvPSkillEvent.NONE)
                {
                    source.Add(ev);
                }
            }
            return source.Choose<PvPSkillEvent>();
        }

        public static BuildingModel ChoosePvpEventBuilding(this UserModel invokeUser)
        {
            IEnumerable<BuildingModel> source;
            // With a valid team, the candidates are buildings whose owner is not on the invoker's
            // team. Without one, they are buildings the invoker does not own.
            if (invokeUser.HasValidTeam())
            {
                source = from x in invokeUser.buildings
                         where !x.user.IsSameTeam(invokeUser.GetTeam())
                         select x;
            }
            else
            {
                source = from x in invokeUser.buildings
                         where !x.IsOwned(invokeUser)
                         select x;
            }
            // Blank buildings and any building rejected by CanTargetTo are dropped before Choose
            // picks one.
            return (from x in source
                    where !(x is BlankBuildingModel) && CanTargetTo(x)
                    select x).Choose<BuildingModel>();
        }


        public static bool CanTargetTo(BuildingModel building)
        {
            // Excludes roads, waterways, bridges, head buildings, buildings that are promoting or
            // already targeting, flags and any building whose def is not moveable.
            return !building.isRoad && !building.isWaterway && !building.isBridge && !building.IsHead() && !building.isPromoting && !building.IsTargeting() && !building.def.isFlag && building.def.isMoveable;
        }


        public static bool IsTargetBuilding(this PvPSkillEvent skillEvent)
        {
            return (skillEvent == PvPSkillEvent.BOMB || skillEvent == PvPSkillEvent.CHANGE_OWNER);
        }

    }
}
