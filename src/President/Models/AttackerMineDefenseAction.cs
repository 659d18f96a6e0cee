/*
 * A mine building damages a list of attackers and is then broken down. PrepareImpl locks only the
 * targeted attackers. ExecuteImpl applies the same damage to each living target, emits
 * ATTACKER_MINE from the building and breaks the building down. Finishing killed attackers and the
 * breakdown happen only when isRemoteAction is false, while hp changes and events happen in every
 * case.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using Core;

namespace President.Models
{
    /// <summary>地雷でアタッカーにダメージを与えるアクション</summary>
    [MultiPlayAction(false)]
    [PresidentAction(ActionType.Attacker_explodeMine, "地雷建物")]
    public class AttackerMineDefenseAction : SingleTargetAction<BuildingModel>
    {

        /// <summary>ダメージを受けるアタッカーの参照一覧</summary>
        [SerializableField("targetAttackers", "ダメージを受けるアタッカー")]
        protected List<CollectionManager<AttackerModel>.Ref> m_attackers;

        /// <summary>ダメージ</summary>
        [SerializableField("damage")]
        protected int m_damage;


        public AttackerMineDefenseAction() { }
        /// <summary>
        /// The damage is supplied by the caller rather than read from a definition.
        /// </summary>
        public AttackerMineDefenseAction(BuildingModel building, IEnumerable<AttackerModel> targets, int damage)
            : base(building)
        {
            m_attackers = targets.References().ToList();
            m_damage = damage;
        }


        /// <summary>データのロック</summary>
        public override bool PrepareImpl(UserModel context)
        {
            Lock(m_attackers.Values(currentSession.attackers));
            return true;
        }


        /// <summary>攻撃</summary>
        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(currentSession.buildings);
            var attackers = m_attackers.Values(currentSession.attackers).ToList();
            foreach (var target in attackers)
            {
                if (target == null || target.hp <= 0)
                {
                    continue;
                }

                // For example, hp 40 hit for 100 leaves -60, and the target then counts as dead.
                target.hp -= m_damage;
                target.Emit(new AttackerModel.Event(AttackerModel.EventType.DAMAGE, target, attackers));

                if (target.hp <= 0 && !isRemoteAction)
                {
                    // 破壊されたら死にます
                    user.Finish(target);
                }
            }

            // Emitted once after every target has been handled, whatever their state.
            building.Emit(BuildingModel.EventType.ATTACKER_MINE, building);

            if (!isRemoteAction)
            {
                // The mine building is broken down even if no attacker was hit.
                user.BreakdownBuilding(building);
            }
            currentSession.SetDirty();
            return true;
        }
    }
}

namespace Core
{
    internal static class AttackerExplodeMineExtensions
    {
        public static AttackerMineDefenseAction ExplodeMine(this IHasUserExecutor user, BuildingModel building, IEnumerable<AttackerModel> targets, int damage)
        {
            var action = new AttackerMineDefenseAction(building, targets, damage);
            return user.Execute(action);
        }
    }
}
