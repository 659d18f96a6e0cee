/*
 * Holds one mob message: its id, feeling type, translated text, optional rewards, sound name and
 * trigger conditions. Deserialize fills these fields by hand from a dictionary node. The virtual
 * getters expose the fields, and subclasses can override them. The IsValid extension checks a
 * message against a user by running every condition's IsValidWithoutProgress check, and it ignores
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models {
    [StaticSerializable]
    public class MobMessageModel : IStaticSerializable {

        /// <summary>
        /// メッセージのおおもと(固有ID)
        /// </summary>
        [SerializableField("id")]
        protected XorInt m_id;
        /// <summary>
        /// メッセージの種別
        /// </summary>
        [SerializableField("type")]
        protected FeelingType m_type;
        /// <summary>
        /// メッセージ(過去の互換のためrequiredにしていませんが実際は強制してます。)
        /// </summary>
        [SerializableField("message")][Optional]
        protected TranslateModel m_message = null;
        /// <summary>
        /// 付与されるリワード
        /// </summary>
        [SerializableField("rewards", "直接付与するリワード")][Optional]
        protected List<Reward> m_rewards;
        /// <summary>
        /// 再生されるサウンド名
        /// </summary>
        [SerializableField("soundName")][Optional]
        protected string m_soundName;
        /// <summary>
        /// 発生条件
        /// </summary>
        [SerializableField("triggers")][Optional]
        protected List<TargetUserCondtion> m_conditions = new List<TargetUserCondtion>();

        public MobMessageModel() {
            // nop
        }

        /// <summary>
        /// Reads the node key by key. "id" and "type" are read with the indexer, so the node must
        /// contain both. Every other key is read only when present, so a field whose key is absent
        /// keeps its initializer: message stays null, triggers stays an empty list, and rewards and
        /// soundName stay null.
        /// </summary>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
            var node = o as Dictionary<string, object>;
            object wrap = null;

            wrap = node["id"];
            // The raw value passes through Convert.ToInt32 before it is wrapped, so a numeric type
            // other than int, such as a long, is also accepted.
            m_id = new XorInt(Convert.ToInt32(wrap), ctx);
            wrap = node["type"];
            // The enum is deserialized to an object, unboxed to int, then cast to FeelingType.
            m_type = (FeelingType) (int) ObjSerializer.DeserializeEnum(ctx, typeof(FeelingType), wrap);

            if (node.TryGetValue("message", out wrap)) {
                // 後方互換のためにあり。こないと過去のロードができない
                m_message = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), wrap);
            }

            // A "triggers" value that is not an IList sets m_conditions to null rather than
            // leaving it empty. The conditions getter turns that null back into an empty list.
            if (node.TryGetValue("triggers", out wrap)) {
                var list = wrap as System.Collections.IList;
                if (list == null) {
                    m_conditions = null;
                } else {
                    // The list is presized to the source count, and each element is deserialized
                    // in order, so the conditions keep the order they have in the data.
                    m_conditions = new List<TargetUserCondtion>(list.Count);
                    for (var i = 0; i < list.Count; i++) {
                        var condition = (TargetUserCondtion) ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), list[i]);
                        m_conditions.Add(condition);
                    }
                }
            }

            // Handled the same way as "triggers": a non-list value sets m_rewards to null. The
            // rewards getter does not replace that null, so callers can receive null.
            if (node.TryGetValue("rewards", out wrap)) {
                var list = wrap as System.Collections.IList;
                if (list == null) {
                    m_rewards = null;
                } else {
                    m_rewards = new List<Reward>(list.Count);
                    for (var i = 0; i < list.Count; i++) {
                        var reward = (Reward) ObjSerializer.DeserializeObject(ctx, typeof(Reward), list[i]);
                        m_rewards.Add(reward);
                    }
                }
            }

            if (node.TryGetValue("soundName", out wrap)) {
                // A plain string is used as it is. Any other value goes through the general
                // deserializer.
                if (wrap is string) {
                    m_soundName = wrap as string;
                } else {
                    m_soundName = (string) ObjSerializer.DeserializeImpl(ctx, typeof(string), wrap);
                }
            }
        }

        /// <summary>
        /// 固有id.(メッセージ全体として一意)
        /// </summary>
        public virtual int id {
            get {
                return m_id;
            }
        }

        /// <summary>
        /// メッセージタイプ.
        /// </summary>
        public virtual FeelingType type {
            get {
                return m_type;
            }
        }

        /// <summary>
        /// 表示メッセージ
        /// </summary>
        public virtual string message {
            get {
                // Returns a TranslateModel through a string-typed getter, which depends on a
                // conversion from TranslateModel to string.
                return m_message;
            }
        }

        /// <summary>
        /// 発動条件リスト
        /// </summary>
        public virtual List<TargetUserCondtion> conditions {
            get {
                // When the field is null, a new empty list is returned on each call, so anything a
                // caller adds to it is not kept.
                return m_conditions ?? Enumerable.Empty<TargetUserCondtion>().ToList();
            }
        }

        /// <summary>
        /// 付与されるリワード
        /// </summary>
        public virtual List<Reward> rewards {
            get {
                return m_rewards;
            }
        }

        /// <summary>
        /// 再生されるサウンド名
        /// </summary>
        public virtual string soundName {
            get {
                return m_soundName;
            }
        }

    }

    /// <summary>
    /// モブメッセージの拡張メソッド
    /// </summary>
    public static class MobMessageModelExtensions {
        /// <summary>
        /// 有効なメッセージか(進行度は無視)
        /// </summary>
        public static bool IsValid(this MobMessageModel model, UserModel user) {
            // An empty list, or a null list returned by an override, passes. Otherwise the first
            // condition that fails makes the whole result false, and later conditions are not
            // checked.
            var conditions = model.conditions;

            if (conditions != null) {
                foreach (var condition in conditions) {
                    if (!condition.IsValidWithoutProgress(user)) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
