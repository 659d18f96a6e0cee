/*
 * Covers what an attacker model does on the field: damaging buildings, damaging other attackers,
 * and changing its path, its target building or its target attacker. A base class stores an
 * attacker and a building reference for subclasses in other files. Each of the five concrete
 * actions locks the models it will touch in PrepareImpl. ExecuteImpl then resolves its stored
 * references against currentSession again, returns false if the acting attacker is gone, changes
 * the models, emits events and marks the session dirty. Each action has a UserModel extension that
 * constructs it and returns the result of user.Execute.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using Core;

namespace President.Models
{
    /// <summary>
    /// アタックデータを参照するアクション
    /// </summary>
    public abstract class AttackerAction : BuildingAction
    {

        /// <summary>アタッカーの定義参照</summary>
        [SerializableField("attackerId")]
        protected Def<AttackerDef>.Ref m_attackerId;

        /// <summary>アタッカーの生存データ参照</summary>
        [SerializableField("attackerHash")]
        protected CollectionManager<AttackerModel>.Ref m_attacker;

        // デフォルトコンストラクタ
        protected AttackerAction() { }

        // 生成コンストラクタ
        public AttackerAction(AttackerModel attacker, BuildingModel target)
            : base(target)
        {
            // The live attacker is kept as a collection reference for lookup in the attackers
            // collection, and its definition is kept as a separate reference. The building goes to
            // the base constructor.
            m_attacker = new CollectionManager<AttackerModel>.Ref(attacker);
            m_attackerId = attacker.def.Reference;
        }
    }

    /// <summary>アタッカーが建物にダメージを与えるアクション</summary>
    [PresidentAction(ActionType.Attacker_attack, "アタッカーが建物にダメージを与える"), MultiPlayAction(false)]
    public class AttackerAttackBuildingAction : SingleTargetAction<AttackerModel>
    {

        /// <summary>ダメージ</summary>
        [SerializableField("damage", "ダメージ")]
        protected int m_damage;

        /// <summary>クリティカル</summary>
        [SerializableField("critical", "クリティカル")]
        protected bool m_isCritical;

        /// <summary>ダメージを与える建物の参照一覧</summary>
        [SerializableField("buildingIds", "ダメージを与える建物一覧")]
        protected List<CollectionManager<BuildingModel>.Ref> m_buildings;


        public AttackerAttackBuildingAction() { }
        public AttackerAttackBuildingAction(AttackerModel attacker, IEnumerable<BuildingModel> buildings)
            : base(attacker)
        {
            // Only the first building decides the damage bonus and the critical flag. An empty
            // sequence leaves the ratio at 1 and no critical.
            var head = buildings.FirstOrDefault();
            float additionalDamageRatio = 1f;
            if (head != null)
            {
                if (head.RequireElectricity() && !head.powerSupplied)
                {
                    additionalDamageRatio += Defs.ConstantsDef.Instance.additionalDamageForLowPowerBuilding;
                    m_isCritical = true;
                }
                if (head.RequireWater() && !head.waterSupplied)
                {
                    additionalDamageRatio += Defs.ConstantsDef.Instance.additionalDamageForLowWaterBuilding;
                    m_isCritical = true;
                }
            }
            // Each unmet supply need adds its constant to a ratio that starts at 1. With
            // attackDamage 100 and a low-power bonus of 0.5 on an unpowered first building, the
            // ratio is 1.5 and m_damage is 150; a missing water supply would add its bonus on top.
            // The int cast drops any fraction.
            m_damage = (int)(attacker.levelDef.attackDamage * additionalDamageRatio);
            // The same m_damage is later applied in full to every building in this list, not only
            // to the first one.
            m_buildings = buildings.References().ToList();
        }

        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel context)
        {
            // Locks every referenced building and the attacker. Prepare returns true
            // unconditionally, and missing references are handled in Execute.
            Lock(m_buildings.Values(currentSession.buildings));
            Lock(GetValue(currentSession.attackers));
            return true;
        }


        /// <summary>アタックの実行</summary>
        public override bool ExecuteImpl(UserModel context)
        {
            // Set only when a building is destroyed while isRemoteAction is false. It postpones
            // the resource and passive-skill recalculation until after the loop.
            bool shouldUpdateUser = false;
            var attacker = GetValue(currentSession.attackers);
            var buildings = m_buildings.Values(currentSession.buildings).ToList();
            if (attacker == null)
            {
                return false;
            }
            // The attack time is stamped before any target is checked, so it changes even when
            // every building is missing or already at zero hp.
            attacker.lastAttackAt = TimeProvider.time;

            foreach (var target in buildings)
            {
                // A building that is missing or already at zero hp or below is skipped, so one
                // action never damages or breaks it a second time.
                if (target == null || target.hp <= 0)
                {
                    continue;
                }
                // A collect-type ability that can act on this building replaces the normal attack
                // event. It runs inside DontDispatch and only when isRemoteAction is false, while
                // the damage below is applied in every case.
                if (attacker.levelDef.ability.IsCollectAbility() && attacker.levelDef.ability.IsInvokableBuilding(target))
                {
                    using (currentSession.buildings.DontDispatch())
                    {
                        if (!isRemoteAction)
                        {
                            attacker.levelDef.ability.Invoke(context, attacker, target, m_damage);
                        }
                    }
                }
                else
                {
                    attacker.Emit(new AttackerModel.Event(m_isCritical ? AttackerModel.EventType.ATTACK_CRITICAL : AttackerModel.EventType.ATTACK, attacker, target));

                }

                // Coins are collected before the damage is applied. AttackerCollectCoinAction
                // computes its amount from the building's current hp minus this damage, so the
                // order matters.
                if (target.CanProduceCoinByAttack() && !isRemoteAction)
                {
                    context.AttackerCollectCoin(attacker, target, m_damage);
                }

                // Damage goes through Modify with updateResources false. Resource totals are
                // recalculated at most once, after the loop.
                using (currentSession.buildings.Modify(target, updateResources: false))
                {
                    target.AddDamage(m_damage);
                }
                target.Emit(BuildingModel.EventType.ATTACKER_DAMAGE);

                // Attacker UI and game UI are refreshed only outside multiplayer sessions.
                if (!Session.current.isMulti)
                {
                    Singleton<AttackerController>.Current.UpdateAllUI();
                    GameUI.Instance.viewModel.SetDirty();
                }

                // 破壊の場合は特殊効果を発動する
                if (target.hp <= 0)
                {
                    // Destruction effects run only when isRemoteAction is false. A non-collect
                    // ability that can act on the building fires first, then BreakdownBuilding
                    // runs, both inside DontDispatch. The ATTACKER_BREAK event below is emitted in
                    // every case.
                    if (!isRemoteAction)
                    {
                        shouldUpdateUser = true;
                        using (currentSession.buildings.DontDispatch())
                        {

                            if (!attacker.levelDef.ability.IsCollectAbility() && attacker.levelDef.ability.IsInvokableBuilding(target))
                            {
                                attacker.levelDef.ability.Invoke(context, attacker, target, m_damage);
                            }
                            context.BreakdownBuilding(target);
                        }
                    }
                    target.Emit(BuildingModel.EventType.ATTACKER_BREAK);
                }
            }

            // リソース状態を更新する
            if (shouldUpdateUser)
            {
                // Runs once after the loop, so several buildings destroyed by one attack trigger a
                // single recalculation.
                context.buildings.UpdateResources();
                // パッシブスキルは影響するビルドが破壊されると再計算する必要がある
                context.buildings.UpdateAvailablePassiveSkill();
            }
            currentSession.SetDirty();
            return true;
        }
    }

    public static class AttackerAttackBuildingActionExtensions
    {
        public static AttackerAttackBuildingAction AttackBuilding(this UserModel user, AttackerModel attacker, IEnumerable<BuildingModel> buildings)
        {
            return user.Execute(new AttackerAttackBuildingAction(attacker, buildings));
        }
    }


    /// <summary>アタッカーがディフェンダーにダメージを与えるアクション</summary>
    [PresidentAction(ActionType.Attacker_attackDefender, "アタッカーがディフェンダーにダメージを与える"), MultiPlayAction(false)]
    public class AttackerAttackDefenderAction : SingleTargetAction<AttackerModel>
    {

        /// <summary>ダメージ</summary>
        [SerializableField("damage", "ダメージ")]
        protected int m_damage;


        /// <summary>ダメージを受けるアタッカーの参照一覧</summary>
        [SerializableField("targetAttackers", "ダメージを受けるアタッカー")]
        protected List<CollectionManager<AttackerModel>.Ref> m_attackers;


        public AttackerAttackDefenderAction() { }
        /// <summary>
        /// Damage is the attacker's plain attackDamage, with no supply bonus or critical, and each
        /// target takes all of it.
        /// </summary>
        public AttackerAttackDefenderAction(AttackerModel attacker, IEnumerable<AttackerModel> targets)
            : base(attacker)
        {
            m_damage = attacker.levelDef.attackDamage;
            m_attackers = targets.References().ToList();
        }

        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel context)
        {
            // Locks every target attacker as well as the acting attacker.
            Lock(m_attackers.Values(currentSession.attackers));
            Lock(GetValue(currentSession.attackers));
            return true;
        }


        /// <summary>アタックの実行</summary>
        public override bool ExecuteImpl(UserModel context)
        {
            var attacker = GetValue(currentSession.attackers);
            if (attacker == null)
            {
                return false;
            }
            attacker.lastAttackAt = TimeProvider.time;

            // The resolved list is built once. The same list, including any null entries, goes
            // with every DAMAGE event and with the closing ATTACK_DEFENDER event.
            var attackers = m_attackers.Values(currentSession.attackers).ToList();
            foreach (var target in attackers)
            {
                if (target == null || target.hp <= 0)
                {
                    continue;
                }

                // Hp can go negative. For example, hp 30 hit for 50 leaves -20, which counts as
                // dead here and in later hp checks.
                target.hp -= m_damage;
                target.Emit(new AttackerModel.Event(AttackerModel.EventType.DAMAGE, target, attackers));

                // A target brought to zero or below is removed through the Finish extension with
                // its default delay of 0.
                if (target.hp <= 0)
                {
                    // 破壊されたら死にます
                    context.Finish(target);
                }
            }
            // One ATTACK_DEFENDER event is emitted after the loop, even if every target was
            // skipped.
            attacker.Emit(new AttackerModel.Event(AttackerModel.EventType.ATTACK_DEFENDER, attacker, attackers));
            currentSession.SetDirty();
            return true;
        }
    }

    public static class AttackerAttackDefenderActionExtensions
    {
        public static AttackerAttackDefenderAction AttackDefender(this UserModel user, AttackerModel attacker, IEnumerable<AttackerModel> targets)
        {
            return user.Execute(new AttackerAttackDefenderAction(attacker, targets));
        }
    }


    /// <summary>アタッカーの移動経路を変更するアクション</summary>
    [PresidentAction(ActionType.Attacker_changePath, "アタッカーの移動経路を更新"), MultiPlayAction(false)]
    public class AttackerChangePathAction : SingleTargetAction<AttackerModel>
    {

        /// <summary>経路</summary>
        [SerializableField("path", "パス")]
        protected List<Vector2> m_path;

        public AttackerChangePathAction() { }

        public AttackerChangePathAction(AttackerModel attacker, List<Vector2> path)
            : base(attacker)
        {
            // The list is kept by reference, so changes the caller makes to it before execution
            // are seen when SetPath runs.
            m_path = path;
        }

        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel user)
        {
            Lock(GetValue(currentSession.attackers));
            return true;
        }


        /// <summary>経路変更</summary>
        public override bool ExecuteImpl(UserModel user)
        {
            var attacker = GetValue(currentSession.attackers);
            if (attacker == null)
            {
                return false;
            }

            // SetPath receives the time of execution, not the time the action was built.
            attacker.SetPath(m_path, TimeProvider.time);
            attacker.Emit(AttackerModel.EventType.CHANGE_PATH);
            currentSession.SetDirty();
            return true;
        }
    }


    public static class AttackerChangePathActionExtensions
    {
        public static AttackerChangePathAction ChangePath(this UserModel user, AttackerModel model, List<Vector2> path)
        {
            return user.Execute(new AttackerChangePathAction(model, path));
        }
    }

    /// <summary>アタッカーの攻撃対象を変更するアクション</summary>
    [PresidentAction(ActionType.Attacker_changeTarget, "アタッカーの目標を変更"), MultiPlayAction(false)]
    public class AttackerChangeTargetAction : SingleTargetAction<AttackerModel>
    {

        /// <summary>攻撃対象となる建物</summary>
        [SerializableField("target", "目標建物"), TemporaryOptional]
        protected CollectionManager<BuildingModel>.Ref m_target;


        public AttackerChangeTargetAction() { }

        public AttackerChangeTargetAction(AttackerModel attacker, BuildingModel target)
            : base(attacker)
        {
            m_target = new CollectionManager<BuildingModel>.Ref(target);
        }

        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel user)
        {
            // Only the acting attacker is locked. The target building is resolved in Execute
            // without a lock.
            Lock(GetValue(currentSession.attackers));
            return true;
        }


        /// <summary>攻撃変更</summary>
        public override bool ExecuteImpl(UserModel user)
        {
            var attacker = GetValue(currentSession.attackers);
            var target = m_target.GetValue(currentSession.buildings);
            // If either the attacker or the target building is gone, nothing changes and Execute
            // returns false.
            if (attacker == null || target == null)
            {
                return false;
            }
            // The target is set inside Modify on the attackers collection, unlike the path change
            // above, which calls SetPath directly.
            using (currentSession.attackers.Modify(attacker))
            {
                attacker.SetTargetBuilding(target);
            }
            attacker.Emit(AttackerModel.EventType.CHANGE_TARGET);
            currentSession.SetDirty();
            return true;
        }
    }

    public static class AttackerChangeTargetActionExtensions
    {
        public static AttackerChangeTargetAction ChangeTarget(this UserModel user, AttackerModel model, BuildingModel building)
        {
            return user.Execute(new AttackerChangeTargetAction(model, building));
        }
    }


    /// <summary>ディフェンダーの攻撃対象を変更するアクション</summary>
    [PresidentAction(ActionType.Attacker_changeTargetDefender, "ディフェンダーの目標を変更"), MultiPlayAction(false)]
    public class AttackerChangeTargetDefenderAction : SingleTargetAction<AttackerModel>
    {

        /// <summary>攻撃対象となるアタッカー</summary>
        [SerializableField("target", "目標アタッカー"), TemporaryOptional]
        protected CollectionManager<AttackerModel>.Ref m_target;


        public AttackerChangeTargetDefenderAction() { }

        public AttackerChangeTargetDefenderAction(AttackerModel attacker, AttackerModel target)
            : base(attacker)
        {
            m_target = new CollectionManager<AttackerModel>.Ref(target);
        }

        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel user)
        {
            Lock(GetValue(currentSession.attackers));
            return true;
        }


        /// <summary>攻撃変更</summary>
        public override bool ExecuteImpl(UserModel user)
        {
            var attacker = GetValue(currentSession.attackers);
            // The target is looked up in the attackers collection, because this action aims one
            // attacker model at another.
            var target = m_target.GetValue(currentSession.attackers);
            if (attacker == null || target == null)
            {
                return false;
            }
            using (currentSession.attackers.Modify(attacker))
            {
                attacker.SetTargetAttacker(target);
            }
            attacker.Emit(AttackerModel.EventType.CHANGE_TARGET);
            currentSession.SetDirty();
            return true;
        }
    }

    public static class AttackerChangeTargetDefenderActionExtensions
    {
        public static AttackerChangeTargetDefenderAction ChangeTargetDefender(this UserModel user, AttackerModel model, AttackerModel target)
        {
            return user.Execute(new AttackerChangeTargetDefenderAction(model, target));
        }
    }
}
