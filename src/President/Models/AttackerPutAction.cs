/*
 * Places an attacker from a specialist item. The new model is built from the item's attacker
 * definition, level, position and target building, added to the session's attackers with a CREATE
 * event, and one of the item is removed from the user's inventory. PrepareImpl only locks the
 * target building.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
    /// <summary>アタッカー配置アクション</summary>
    [PresidentAction(ActionType.Attacker_put, "アタッカーを配置"), MultiPlayAction(false)]
    public class AttackerPutAction : ModelGeneratingAction<AttackerModel>
    {
        /// <summary>配置するアタッカーのアイテム</summary>
        [SerializableField("itemId", "配置するアタッカー")]
        public Def<ItemDef>.Ref<SpecialistItemDef> m_item;

        /// <summary>配置するアタッカー定義の情報</summary>
        [SerializableField("level", "配置するアタッカーのレベル")]
        public XorInt m_level;

        /// <summary>生成位置</summary>
        [SerializableField("x"), TemporaryOptional]
        protected XorFloat m_x;

        [SerializableField("y"), TemporaryOptional]
        protected XorFloat m_y;

        /// <summary>ターゲット建物</summary>
        [SerializableField("target", "ターゲット建物"), TemporaryOptional]
        protected CollectionManager<BuildingModel>.Ref m_target;


        public AttackerPutAction() { }

        /// <summary>定義と位置を指定して生成する</summary>
        public AttackerPutAction(SpecialistItemDef item, int level, Vector2 pos, BuildingModel target)
        {
            m_item = item.Reference;
            m_level = level;
            m_target = new CollectionManager<BuildingModel>.Ref(target);
            m_x = pos.x;
            m_y = pos.y;
        }


        public override bool PrepareImpl(UserModel context)
        {
            Lock(m_target.GetValue(currentSession.buildings));
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            // Execute has no null checks and always returns true. The item is subtracted only
            // after the model has been added and the CREATE event emitted.
            var attacker = new AttackerModel(m_hash, m_item.Value.attacker, m_level, user, m_x, m_y, m_target);
            currentSession.attackers.Add(attacker);
            currentSession.attackers.Emit(Attackers.EventType.CREATE, attacker);
            user.items.Sub(m_item.Value, 1);

            currentSession.SetDirty();
            return true;
        }
    }
}
