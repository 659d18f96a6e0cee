/*
 * Spawns an attacker from a generator building at a given position, aimed at a target building.
 * PrepareImpl requires the source building and its generateAttackerAbility, increments the
 * generated count, stamps the generation time and locks the building. ExecuteImpl builds a new
 * AttackerModel under the action's m_hash from the stored definition, level, position and target,
 * adds it to the session's attackers and emits CREATE.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.Models
{
    /// <summary>アタッカー配置アクション</summary>
    [PresidentAction(ActionType.Attacker_generate, "アタッカーを生成"), MultiPlayAction(false)]
    public class AttackerGenerateAction : ModelGeneratingWithTargetAction<AttackerModel, BuildingModel>
    {

        /// <summary>配置するアタッカー定義: 順序の都合上、どうしても異なるモデルのメタデータを保存しなければなりません</summary>
        [SerializableField("attackerId", "配置するアタッカー")]
        public Def<AttackerDef>.Ref m_attacker;

        /// <summary>配置するアタッカー定義の情報</summary>
        [SerializableField("level", "配置するアタッカーのレベル")]
        public XorInt m_level;

        /// <summary>生成位置</summary>
        [SerializableField("x"), TemporaryOptional]
        protected XorFloat m_x;

        /// <summary>
        /// The y coordinate of the spawn point. Together with m_x it is filled from the Vector2 and
        /// passed to the AttackerModel constructor.
        /// </summary>
        [SerializableField("y"), TemporaryOptional]
        protected XorFloat m_y;

        /// <summary>ターゲット建物</summary>
        [SerializableField("target", "ターゲット建物"), TemporaryOptional]
        protected CollectionManager<BuildingModel>.Ref m_target;


        public AttackerGenerateAction() { }

        /// <summary>定義と位置を指定して生成する</summary>
        public AttackerGenerateAction(BuildingModel building, AttackerDef attacker, int level, Vector2 pos, BuildingModel target)
            : base(building)
        {
            m_attacker = attacker.Reference;
            m_level = level;
            m_target = new CollectionManager<BuildingModel>.Ref(target);
            m_x = pos.x;
            m_y = pos.y;
        }

        public override bool PrepareImpl(UserModel context)
        {
            var building = GetValue(Session.current.buildings);
            if (building == null || building.generateAttackerAbility == null)
            {
                return false;
            }

            // The count and timestamp change here in Prepare, before Execute checks the target
            // building, so they stay changed even if Execute then returns false.
            building.generateAttackerAbility.generateAttackerCount += 1;
            building.generateAttackerAbility.lastGenerateAt = TimeProvider.time;

            Lock(building);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(Session.current.buildings);
            var target = m_target.GetValue(currentSession.buildings);
            // A missing source or target building stops the spawn, and no model is created.
            if (building == null || target == null)
            {
                return false;
            }

            // The model receives the stored m_target reference itself, not the building resolved
            // above.
            var attacker = new AttackerModel(m_hash, m_attacker.Value, m_level, user, m_x, m_y, m_target);
            currentSession.attackers.Add(attacker);
            currentSession.attackers.Emit(Attackers.EventType.CREATE, attacker);
            
            currentSession.SetDirty();
            return true;
        }
    }
}

namespace Core
{
    internal static class AttackerGenerateExtensions
    {
        public static AttackerGenerateAction generateAttacker(this IHasUserExecutor user, BuildingModel building, AttackerDef attacker, int level, Vector2 pos, BuildingModel target)
        {
            var action = new AttackerGenerateAction(building, attacker, level, pos, target);
            return user.Execute(action);
        }
    }
}
