/*
 * Defines an action in which one building's skill starts a happening on each of a list of target
 * buildings, then puts the source building on cooldown and emits SKILL_INVOKE. Target versions are
 * bumped when the action is constructed. FinishImpl restores them if the action failed and bumps
 * them when the action arrived as a remote action. A Core extension builds and executes the
 * action, using a session to resolve the targets.
 */
namespace President.Models
{
    using President.Grid;
    using President.Models.Defs;
    using President.Networking;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [PresidentAction(ActionType.BuildingSkill_takeHappening, "ハプニングを発生させる"), MultiPlayActionAttribute(false)]
    public class TakeHappeningAction : BuildingAction
    {
        [SerializableField("targets", "ターゲット", null), OverwriteField]
        protected List<Data> m_targets;

        public TakeHappeningAction()
        {
        }

        public TakeHappeningAction(BuildingModel building, IEnumerable<Data> targets, Session session) : base(building)
        {
            this.m_targets = targets.ToList<Data>();
            // Targets are resolved through the session's buildings here, while ExecuteImpl
            // resolves them through the invoking user's buildings.
            this.m_targets.ForEach(x => x.targetBuilding.GetValue(session.buildings).UpdateVersion());
        }

        public override bool ExecuteImpl(UserModel invokeUser)
        {
            BuildingModel value = base.GetValue(invokeUser.buildings);
            foreach (Data data in this.m_targets)
            {
                BuildingModel buildingModel = data.targetBuilding.GetValue(invokeUser.buildings);
                using (invokeUser.buildings.Modify(buildingModel, true))
                {
                    // Each happening starts at the current TimeProvider time and is bound to the
                    // target by its hash. Its remaining arguments are 0, an empty reward list and
                    // a new FriendReward.
                    BuildingHappeningModel happening = new BuildingHappeningModel(data.happeningParam.Value, President.TimeProvider.time, data.userHappeningId, buildingModel.hash, 0, new List<Reward>(), new HappeningModel.FriendReward());
                    buildingModel.StartHappening(happening);
                }
            }
            // The cooldown starts only after every target has received its happening.
            value.SetActiveSkillCoolTimeStart(President.TimeProvider.time);

            SkillInvokeContext context = new SkillInvokeContext(value, null, null, null);
            invokeUser.Emit(UserModel.EventType.SKILL_INVOKE, context);

            return true;
        }

        public override bool FinishImpl(UserModel context)
        {
            // On failure, RestoreVersion undoes the bump made at construction. For a successful
            // remote action, UpdateVersion applies the bump here.
            if (this.failed)
            {
                this.m_targets.ForEach(x => x.targetBuilding.GetValue(context.buildings).RestoreVersion());
            }
            else if (this.isRemoteAction)
            {
                this.m_targets.ForEach(x => x.targetBuilding.GetValue(context.buildings).UpdateVersion());
            }
            return true;
        }

        public class Data
        {
            [SerializableField("targetBuildingVersion", null)]
            public XorInt version;
            [SerializableField("happeningParamId", "ハプニングパラメータ", null)]
            public Def<HappeningParamDef>.Ref happeningParam;
            [SerializableField("userHappeningId", "ハプニングのID", null)]
            public int userHappeningId;
            [SerializableField("targetBuildingHash", "ハプニングを受ける建物", null)]
            public CollectionManager<BuildingModel>.Ref targetBuilding;
            [SerializableField("attackValue", "初期ダメージ", null)]
            public int attackValue;

            public Data(BuildingModel building, Models.Defs.HappeningParamDef happening)
            {
                // Records the target's version at the time the entry is created. userHappeningId
                // and attackValue are not set by this constructor and stay 0 unless assigned
                // afterwards.
                this.version = building.version;
                this.happeningParam = happening.Reference;
                this.targetBuilding = new CollectionManager<BuildingModel>.Ref(building);
            }

            public Data()
            {
            }
        }
    }
}
namespace Core
{
    using President.Models;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal static class TakeHappeningExtensions
    {
        public static TakeHappeningAction TakeHappening(this IHasUserExecutor user, BuildingModel srcBuilding, IEnumerable<TakeHappeningAction.Data> targets, Session session)
        {
            TakeHappeningAction action = new TakeHappeningAction(srcBuilding, targets, session);
            return UserActionExecutions.Execute<TakeHappeningAction>(user, action);
        }
    }
}
