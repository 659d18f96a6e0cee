/*
 * One capture target as received from the server. It holds its own id, the mob definition that
 * sets its appearance, and its appearance rate, kept as XorInt values or a definition reference.
 */
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// 捕獲対象のモデル
    /// </summary>
    public class CaptureTargetModel
    {
        /// <summary>
        /// ユーザに紐付いたものと別の、捕獲対象のID
        /// </summary>
        [SerializableField("id")]
        protected XorInt m_id;

        public int id { get { return m_id; } }

        /// <summary>
        /// 対象の姿を決める定義
        /// </summary>
        [SerializableField("mobId")]
        protected Def<MobDef>.Ref m_mob;

        public MobDef mob { get { return m_mob.Value; } }
        /// <summary>
        /// 対象が現れる確率
        /// </summary>
        [SerializableField("appearanceRate")]
        protected XorInt m_rate;

        public int rate { get { return m_rate; } }

        public CaptureTargetModel() { }
    }
}
