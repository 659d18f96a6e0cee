/*
 * Data for a visitor character: serialized identity, appearance numbers, rating, level, comment
 * and NPC messages, plus follow flags and capsule data that sit outside the serialized fields. It
 * can be built from a UserModel, and asset paths are derived from the passport and variation
 * numbers through VisitorPassportDef.
 */
using System.Collections.Generic;
using President.Models.Defs;
using Core;
using President.Grid;

namespace President.Models
{
	public class VisitorModel
	{
		#region 記録してるフィールド

		[SerializableField("name")]
		private string m_name;
		
		[SerializableField("id")]
		private XorInt m_id;
		
		[SerializableField("passportId", "モデルのタイプ")]
		private XorInt m_passportId;
		
		[SerializableField("clothVariationNum", "カラーバリエーション番号")]
		private XorInt m_variationNum;
		
		[SerializableField("skinVariationNum", "カラーバリエーション番号")]
		private XorInt m_skinVariationNum;
		
		[SerializableField("isNpc", "NPCかどうか")]
		private bool m_isNpc;

		[SerializableField("rating")]	
		protected RatingModel m_rating;
		
		[SerializableField("levelId", "ユーザーレベル")]
		protected Def<LevelDef>.Ref m_level;

		[SerializableField("comment", "一言コメント")]
		[Optional]
		protected CommentModel m_comment;

		#endregion
		/// <summary>
		/// These follow flags carry no SerializableField attribute. They are set by the
		/// constructors, the isFollow setter and SetFollowerStatus.
		/// </summary>
		protected bool m_isFollowed;
		protected bool m_isFollower;

		[SerializableField("messages", "NPCがしゃべるメッセージ")]
		[Optional]
		private List<string> m_messages = new List<string>();

		[SerializableField("delay", "")]
		[Optional]
		private XorFloat m_delay = 0.0f;

		public bool sendThankYou = false;

		public VisitorModel()
		{}

		/// <summary>
		/// Copies the name, id, passport numbers, rating, level id and follow state from the user,
		/// while isNpc keeps its default of false.
		/// </summary>
		public VisitorModel(UserModel user)
			: this(user.name, user.id, user.passport.passportId, user.passport.variationNum, user.passport.skinVariationNum, user.rating, user.level.id, user.follow, user.follower)
		{}

		public VisitorModel(string name, int id, int passportId, int variationNum, int skinVariationNum, RatingModel rating, int level,bool follow,bool follower, bool isNpc = false)
		{
			m_name = name;
			m_id = (XorInt)id;
			m_passportId = (XorInt)passportId;
			m_variationNum = (XorInt)variationNum;
			m_skinVariationNum = (XorInt)skinVariationNum;
			m_isNpc = isNpc;
			m_rating = rating;
			// Only the level id is stored, and level resolves it to a LevelDef through Value.
			m_level = new Def<LevelDef>.Ref(level);
			m_isFollowed = follow;
			m_isFollower = follower;
		}

		public string name {
			get {
				return m_name;
			}
		}

		public int id {
			get {
				return m_id;
			}
		}

		public int passportId {
			get {
				return m_passportId;
			}
		}

		public int variationNum {
			get {
				return m_variationNum;
			}
		}
		
		public int skinVariationNum {
			get {
				return m_skinVariationNum;
			}
		}

		public bool isNpc {
			get {
				return m_isNpc;
			}
		}

		public List<string> messages {
			get {
				return m_messages;
			}
		}

		public float delay {
			get {
				return m_delay;
			}
		}

		public RatingModel rating
		{
			get
			{
				return m_rating;
			}
		}
		
		public LevelDef level
		{
			get
			{
				return m_level.Value;
			}
			set
			{
				m_level = value.Reference;
			}
		}

		public string comment
		{
			get
			{
				// Returned as a string through a conversion from CommentModel.
				return m_comment;
			}
		}
		
		public bool isFollow
		{
			get
			{
				return m_isFollowed;
			}
			set
			{
				m_isFollowed = value;
			}
		}
		
		public bool isFollower
		{
			get
			{
				return m_isFollower;
			}
		}
		
		public bool isFollowExchange
		{
			get
			{
				// True only when both follow flags are set.
				return isFollow && isFollower;
			}
		}
		
		public bool isFollowCheck
		{
			get; private set;
		}

		public bool hasCapsule {
			get;
			set;
		}

		public string filePath
		{
			get
			{
				// Looks up the passport definition by passportId on every read and returns its
				// model path.
				var def = VisitorPassportDef.Get(passportId);
				return def.modelPath;
			}
		}

		public string clothTexPath
		{
			get
			{
				return VisitorPassportDef.clothTexPath(m_variationNum);
			}
		}
		
		public string skinTexPath
		{
			get
			{
				return VisitorPassportDef.skinTexPath(m_skinVariationNum);
			}
		}

		public int capsuleId {
			get;
			set;
		}

		public void SetFollowerStatus(bool setFollow,bool setFollower)
		{
			// Marks that the follow state was set as a pair. The isFollow setter does not set this
			// flag.
			isFollowCheck = true;
			m_isFollowed = setFollow;
			m_isFollower = setFollower;
		}

		public enum MessageType
		{
			#region 状態メッセージタイプ
			HELLO,
			COMMENT,
			GOODBYE,
			#endregion
		}
	}
}
