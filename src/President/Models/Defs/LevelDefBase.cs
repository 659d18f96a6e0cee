/*
 * Supplies the shared level plumbing and the player level master. LevelDefBase implements
 * ILevelable and routes next, previous and by-value lookups through the LevelIndexer. It reports
 * defaultTag as its tag, which GetByValue also passes. LevelDef fills its fields from a dictionary
 * and uses its id as the level value and totalPeople as the target for reaching the next level. It
 * derives the optional lists and the voice name when they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
    public abstract class LevelDefBase<T> : Def<T>, ILevelable
        where T : Def, ILevelable
    {
        /// <summary>
        /// レベルの値を返します
        /// </summary>
        public abstract int GetValue();

        /// <summary>
        /// 次のレベルに到達するのに必要な値を返します
        /// </summary>
        public abstract int GetTargetValue();

        /// <summary>
        /// Static in a generic class, so each LevelDefBase&lt;T&gt; gets its own boxed 1;
        /// ILevelable.tag and GetByValue both use the instance for that T.
        /// </summary>
        public static readonly object defaultTag = 1;

        object ILevelable.tag { get { return defaultTag; } }

        /// <summary>
        /// 次のレベルを返します
        /// </summary>
        public T GetNextLevel()
        {
            // this as T is null when the instance is not of type T, such as a subclass declared
            // with another type argument.
            return Indexer<LevelIndexer>().GetNext<T>(this as T);
        }

        public T GetPrevLevel()
        {
            return Indexer<LevelIndexer>().GetPrev<T>(this as T);
        }

        public static T GetByValue(int value)
        {
            // Returns whatever the indexer holds for that value under the default tag; for
            // LevelDef the value is the id.
            return Indexer<LevelIndexer>().Get<T>(value, defaultTag);
        }

    }

    [StaticSerializable]
    /// <summary>
    /// レベルマスタ
    /// </summary>
    public class LevelDef : LevelDefBase<LevelDef>, IStaticSerializable
    {
        [SerializableField("totalPeople")]
        private XorInt m_people;

        [SerializableField("mobCount")]
        private XorInt m_mobCount;

        [SerializableField("personId")]
        [OptionalAttribute]
        private XorInt m_person;

        [SerializableField("missionId")]
        private XorInt m_missionId;

        [SerializableField("message")]
        private TranslateModel m_message;

        [SerializableField("rewards")]
        [OptionalAttribute]
        protected List<Reward> m_rewards;

        // What the level-up panel shows after the mission rewards: members who join, the items
        // given, and the secretary's lines for each; all optional.
        [SerializableField("members")]
        [OptionalAttribute]
        private List<int> m_members;

        [SerializableField("items")]
        [OptionalAttribute]
        private List<Reward> m_items;

        [SerializableField("message_member")]
        [OptionalAttribute]
        private TranslateModel m_messageMember;

        [SerializableField("message_item")]
        [OptionalAttribute]
        private TranslateModel m_messageItem;

        [SerializableField("message_thanks")]
        [OptionalAttribute]
        private TranslateModel m_messageThanks;

        [SerializableField("voiceFileName", "ペニーの声")]
        private TranslateModel m_voice;

        [SerializableField("faceAnimationFileName", "ペニーのフェイスモーション")]
        private TranslateModel m_faceAnim;

        [SerializableField("bodyAnimationFileName", "ペニーのボディーモーション")]
        private TranslateModel m_bodyAnim;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
        var dictionary = o as Dictionary<string, object>;
        object value = null;
		{
			// Required keys use the indexer and throw KeyNotFoundException when absent; optional
			// ones go through TryGetValue and leave the field unset.
			value = dictionary["totalPeople"];
			m_people = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["mobCount"];
			m_mobCount = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("personId", out value)) {
			m_person = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["missionId"];
			m_missionId = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		{
			value = dictionary["message"];
			m_message = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("rewards", out value)) {
			// A rewards key whose value is not a list sets m_rewards to null, which the rewards
			// getter turns into an empty list.
			var ary = value as System.Collections.IList;
			if (ary == null) {
				m_rewards = null;
			} else {
				m_rewards = new List<Reward>(ary.Count);
				for (int i=0; i<ary.Count; i++) {
					Reward reward = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), ary[i]);
					m_rewards.Add(reward);
				}
			}
		}
		if (dictionary.TryGetValue("members", out value)) {
			// Unlike rewards, members and items are cast straight to IList, so a non-list value
			// throws InvalidCastException; each member number goes through Convert.ToInt32.
			m_members = ((System.Collections.IList)value).Cast<object>().Select(x => System.Convert.ToInt32(x)).ToList();
		}
		if (dictionary.TryGetValue("items", out value)) {
			m_items = ((System.Collections.IList)value).Cast<object>().Select(x => (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), x)).ToList();
		}
		if (dictionary.TryGetValue("message_member", out value)) {
			m_messageMember = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("message_item", out value)) {
			m_messageItem = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		if (dictionary.TryGetValue("message_thanks", out value)) {
			m_messageThanks = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["voiceFileName"];
			m_voice = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["faceAnimationFileName"];
			m_faceAnim = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["bodyAnimationFileName"];
			m_bodyAnim = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
		}
		{
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
		}
		if (dictionary.TryGetValue("v", out value)) {
			m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
		}
	}
/// <summary>
/// The level number is the record id; GetValue and the comparison operators all use it.
/// </summary>
public int value { get { return id; } }

        public override int GetValue()
        {
            return value;
        }

        public int people { get { return m_people; } }

        /// <summary>
        /// 一回の出撃回数
        /// </summary>
        public int mobCount { get { return m_mobCount; } }

        /// <summary>
        /// ペニーが登場？するかどうか
        /// 設定しない場合は 0
        /// </summary>
        public int person { get { return m_person; } }

        public int missionId { get { return m_missionId; } }

        public string message { get { return m_message; } }

        /// <summary>
        /// Returns a new empty list each time the field is null, so items added to that result are
        /// not kept.
        /// </summary>
        public List<Reward> rewards { get { return m_rewards ?? new List<Reward>(); } }

        public List<int> members { get { return m_members ?? new List<int>(); } }
        public List<Reward> items { get { return m_items ?? new List<Reward>(); } }
        public string message_member { get { return m_messageMember; } }
        public string message_item { get { return m_messageItem; } }
        public string message_thanks { get { return m_messageThanks; } }

        /// <summary>
        /// The prefix is chosen on each read from the current session user's company, so for a
        /// stored name N the result is pa_pe_N or pa_lu_N.
        /// </summary>
        public string voice { get { return (CompanyDefExtensions.IsBillCompany(Session.current.user) ? "pa_pe_" : "pa_lu_") + (string)m_voice; } }
        public string faceAnim { get { return (string)m_faceAnim; } }
        public string bodyAnim { get { return (string)m_bodyAnim; } }

        /// <summary>
        /// 一秒間に増加するペニーのマナ力
        /// MAP建材を置いたときにマナ力が加算される量
        /// </summary>
        public int increasePerSec { get { return 1; } }

        /// <summary>
        /// 周りのブロックの色を変える？
        /// </summary>
        public int environment { get { return 1; } }

        public override int GetTargetValue()
        {
            // Reaching the next level takes the totalPeople value of this level.
            return people;
        }

        public static bool operator <(LevelDef a, LevelDef b)
        {
            // Compares ids; a null operand throws NullReferenceException, and no <= or >=
            // operators are defined.
            return a.GetValue() < b.GetValue();
        }

        public static bool operator >(LevelDef a, LevelDef b)
        {
            return a.GetValue() > b.GetValue();
        }
    }
}
