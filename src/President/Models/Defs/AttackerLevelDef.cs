/*
 * Holds the stats of one attacker at one level, read from a string-keyed dictionary: hit points,
 * attack interval and damage, ability, speed and life span. Through ILevelable it reports its own
 * id as the value, its level as the target value and its AttackerDef as the tag. The static
 * lookups pass the attacker to LevelIndexer, and Get falls back to the attacker's last level when
 * the requested level has no entry. GetDPS turns damage and interval into damage per second
 * rounded to the nearest 0.5.
 */
using System;
using System.Collections.Generic;


namespace President.Models.Defs
{
    [StaticSerializable]
    public class AttackerLevelDef : Def<AttackerLevelDef>, IStaticSerializable, ILevelable
    {
        /// <summary>アタッカーの種類</summary>
        [SerializableField("attackerId", direction: "アタッカーID")]
        private Def<AttackerDef>.Ref m_attacker;
        /// <summary>アタッカーのレベル</summary>
        [SerializableField("level")]
        protected XorInt m_level;
        
        /// <summary>アタッカーの体力</summary>
        [SerializableField("hp", direction: "アタッカーの体力")]
        private int m_hp;
        
        /// <summary>1建物に攻撃する間隔</summary>
        [SerializableField("attackInterval", direction: "１建物に攻撃する間隔")]
        protected TimeSpan m_attackInterval;
        
        /// <summary>1回の攻撃で与えるダメージ</summary>
        [SerializableField("attackDamage", direction: "１回の攻撃で与えるダメージ[%]")]
        protected int m_attackDamage;
        
        /// <summary>アビリティ</summary>
        [SerializableField("ability", direction: "アビリティ")]
        private AttackerAbility m_ability;

        /// <summary>移動スピード</summary>
        [SerializableField("speed", direction: "移動スピード")]
        protected int m_speed;

        /// <summary>アタッカーの生存時間</summary>
        [SerializableField("lifeSpan", direction: "生存時間")]
        [TemporaryOptional]
        protected TimeSpan m_lifeSpan = TimeSpan.FromMinutes(1);

        /// <summary>
        /// The value reported is the definition's id, not its level; the level is reported as the
        /// target value on the next line.
        /// </summary>
        int ILevelable.GetValue() { return this.id; }
        int ILevelable.GetTargetValue() { return m_level; }
        /// <summary>
        /// The tag is the resolved AttackerDef, which is what the static lookups pass to
        /// LevelIndexer.
        /// </summary>
        object ILevelable.tag { get { return m_attacker.Value; } }

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dic = o as Dictionary<string, object>;
            object obj = null;
            obj = dic["attackerId"];
            m_attacker = new Def<AttackerDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
            obj = dic["level"];
            m_level = new XorInt(Convert.ToInt32(obj), ctx);
            obj = dic["hp"];
            m_hp = Convert.ToInt32(obj);
            obj = dic["attackInterval"];
            m_attackInterval = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
            obj = dic["attackDamage"];
            m_attackDamage = Convert.ToInt32(obj);
            obj = dic["ability"];
            // The field's type is abstract, so DeserializeObject must build the concrete
            // AttackerAbility subtype named by the data.
            m_ability = (AttackerAbility)ObjSerializer.DeserializeObject(ctx, typeof(AttackerAbility), obj);
            obj = dic["speed"];
            m_speed = Convert.ToInt32(obj);
            // Without a lifeSpan key the attacker lives for the one-minute default.
            if (dic.TryGetValue("lifeSpan", out obj))
                m_lifeSpan = (TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(TimeSpan), obj);
            obj = dic["id"];
            m_id = new XorInt(Convert.ToInt32(obj), ctx);
            if (dic.TryGetValue("v", out obj))
                m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
        }
        
        // 定義のプロパティ
        /// <summary>アタッカーの種類</summary>
        public AttackerDef attacker { get { return m_attacker.Value; } }
        /// <summary>アタッカーのレベル</summary>
        public int level { get { return m_level; } }
        /// <summary>アタッカーの体力</summary>
        public int hp { get { return m_hp; } }
        /// <summary>次の攻撃を開始できるまでの時間</summary>
        public TimeSpan attackInterval { get { return m_attackInterval; } }
        /// <summary>1回の攻撃で与えるダメージ</summary>
        public int attackDamage { get { return m_attackDamage; } }
        /// <summary>アビリティ</summary>
        public AttackerAbility ability { get { return m_ability; } }
        /// <summary>移動スピード</summary>
        public int speed { get { return m_speed; } }
        /// <summary>アタッカーの生存時間</summary>
        public TimeSpan lifeSpan { get { return m_lifeSpan; } }

        /// <summary>
        /// attackerLevelからのDPS算出メソッド。量よりも差が出る傾向があったのでユーザーと同じように小数点第二位で四捨五入したもの
        /// を使う。算出は防衛ロジック内の関数を使用。attackerLevelからのDPSを出す理由は、attackerModelから出せるDPSはレベル
        /// 最大化してないと正しい値が出ないため。望むものではない。
        /// </summary>
        public float GetDPS()
        {
            // Float division, so a zero interval gives infinity rather than throwing; damage 10
            // over 3 seconds gives about 3.33.
            float dps = (float)attackDamage / (float)attackInterval.TotalSeconds;
            // Doubling, rounding and halving snaps to steps of 0.5: 3.33 becomes 6.67, rounds to 7
            // and returns 3.5, and AwayFromZero sends 2.25 to 2.5.
            dps = (float)Math.Round(dps * 2, MidpointRounding.AwayFromZero);
            return dps / 2;
        }

        /// <summary>Attacker定義とレベルから定義を取得</summary>
        public static AttackerLevelDef Get(AttackerDef attacker, int level)
        {
            //アタッカーのランクは使用しない
            AttackerLevelDef def = Indexer<LevelIndexer>().Get<AttackerLevelDef>(level, attacker);
            // Any level with no entry, such as one above the highest, resolves to the attacker's
            // last level.
            if (def == null)
                def = AttackerLevelDef.GetLast(attacker);
            return def;
        }

        /// <summary>Attacker定義の初期値を取得</summary>
        public static AttackerLevelDef GetDefault(AttackerDef attacker)
        {
            // Returns the first level entry the indexer holds for this attacker.
            return Indexer<LevelIndexer>().GetFirst<AttackerLevelDef>(attacker);
        }

        /// <summary>最後のレベルの定義を取得</summary>
        public static AttackerLevelDef GetLast(AttackerDef attacker)
        {
            return Indexer<LevelIndexer>().GetLast<AttackerLevelDef>(attacker);
        }
    }
}
