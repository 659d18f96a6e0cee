/*
 * Defines a mission loaded from a string-keyed dictionary: its day type, texts, image, optional
 * mob with balloon and comments, sounds, hint, rewards, start and completion conditions, and
 * delivery items. Deserialize reads required keys with the indexer and optional keys with
 * TryGetValue, so an absent optional key leaves its field at its initializer. Several texts have
 * an alternate field, stored under a key ending in 2. The matching properties pick the alternate
 * when IsZachCompany holds for Session.current.user and the alternate was loaded. List properties
 * replace a null field with a new empty list, Validate checks the conditions, and GetIcon swaps
 * Bill's icon names for the current company's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using President.Views;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class MissionDef : Def<MissionDef>, IStaticSerializable
	{
		/// <summary>
		/// Stored as an XorInt in m_dayType and cast back by the dayType property, so the data
		/// holds the enum's integer value: 0, 1 or 2 in declared order.
		/// </summary>
		public enum DayType
		{
			NORMAL,
			WEEKLY,
			DAILY
		}
		
		[SerializableField("dayType")]
		protected XorInt m_dayType;
		
		[SerializableField("name")]
		protected TranslateModel m_name;
		
		[SerializableField("name2")]
		[Optional]
		protected TranslateModel m_nameForZach;

		[SerializableField("description")]
		protected TranslateModel m_description;
		
		[SerializableField("description2")]
		[Optional]
		protected TranslateModel m_descriptionForZach;

		[SerializableField("completeDescription")]
		protected TranslateModel m_completedDescription;
		
		[SerializableField("completeDescription2")]
		[Optional]
		protected TranslateModel m_completedDescriptionForZach;		

		[SerializableField("fileName")]
		protected TranslateModel m_image;
		
		[SerializableField("mobId")]
		[Optional]
		protected Def<MobDef>.Ref m_mob;
		
		[SerializableField("balloonType")]
		[Optional]
		protected FeelingType m_balloonType;
		
		[SerializableField("mobComment")]
		[Optional]
		protected TranslateModel m_mobComment;
		
		[SerializableField("mobComment2")]
		[Optional]
		protected TranslateModel m_mobCommentForZach;

		[SerializableField("soundName")]
		[Optional]
		protected TranslateModel m_soundName;

		[SerializableField("completeMobComment")]
		[Optional]
		protected TranslateModel m_completeMobComment;
		
		[SerializableField("completeMobComment2")]
		[Optional]
		protected TranslateModel m_completeMobCommentForZach;

		[SerializableField("completeSoundName")]
		[Optional]
		protected TranslateModel m_compSoundName;

		[SerializableField("hintFileName")]
		[Optional]
		protected TranslateModel m_hintFileName;

		/// <summary>
		/// Has no initializer, so it stays null when the key is absent. The rewards property covers
		/// that case.
		/// </summary>
		[SerializableField("rewards")]
		[Optional]
		protected List<Reward> m_rewards;
		
		/// <summary>
		/// Starts as an empty list, so a mission without this key has no start conditions. A
		/// present value that is not a list, such as null, sets the field to null instead, and the
		/// property hides that.
		/// </summary>
		[SerializableField("triggerStarts")]
		[Optional]
		protected List<TargetUserCondtion> m_startConditions = new List<TargetUserCondtion>();
		
		[SerializableField("triggerCompletes")]
		[Optional]
		protected List<TargetUserCondtion> m_completeConditions = new List<TargetUserCondtion>();

		[SerializableField("items")]
		[Optional]
		private List<DeliveryItemModel> m_items = new List<DeliveryItemModel>();
		
		#region Serialize

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dict = o as Dictionary<string, object>;
			object obj = null;
			obj = dict["dayType"];
			m_dayType = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dict["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			if (dict.TryGetValue("name2", out obj)) {
				m_nameForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			obj = dict["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			if (dict.TryGetValue("description2", out obj)) {
				m_descriptionForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}			
			obj = dict["completeDescription"];
			m_completedDescription = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			if (dict.TryGetValue("completeDescription2", out obj)) {
				m_completedDescriptionForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			obj = dict["fileName"];
			m_image = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			// The mob id stays an unresolved reference here. The mob property checks isValid
			// before resolving it.
			if (dict.TryGetValue("mobId", out obj)) {
				m_mob = new Def<MobDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			}
			if (dict.TryGetValue("balloonType", out obj)) {
				// DeserializeEnum's result is cast to int and then to FeelingType. When the key is
				// absent, the field keeps FeelingType's default value.
				m_balloonType = (President.Models.Defs.FeelingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(FeelingType), obj);
			}
			if (dict.TryGetValue("mobComment", out obj)) {
				m_mobComment = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			if (dict.TryGetValue("mobComment2", out obj)) {
				m_mobCommentForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}			
			if (dict.TryGetValue("soundName", out obj)) {
				m_soundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			if (dict.TryGetValue("completeMobComment", out obj)) {
				m_completeMobComment = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			if (dict.TryGetValue("completeMobComment2", out obj)) {
				m_completeMobCommentForZach = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}				
			if (dict.TryGetValue("completeSoundName", out obj)) {
				m_compSoundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			if (dict.TryGetValue("hintFileName", out obj)) {
				m_hintFileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			// Each list block builds a new list sized from the source list. Rewards and conditions
			// are read with DeserializeObject, and delivery items further down are read with
			// DeserializeIStaticSerializable.
			if (dict.TryGetValue("rewards", out obj)) {
				var _list = obj as System.Collections.IList;
				if (_list == null) {
					m_rewards = null;
				} else {
					m_rewards = new List<Reward>(_list.Count);
					for (int _i = 0; _i < _list.Count; _i++) {
						var _v = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), _list[_i]);
						m_rewards.Add(_v);
					}
				}
			}
			if (dict.TryGetValue("triggerStarts", out obj)) {
				var _list = obj as System.Collections.IList;
				if (_list == null) {
					m_startConditions = null;
				} else{
					m_startConditions = new List<TargetUserCondtion>(_list.Count);
					for (int _i = 0; _i < _list.Count; _i++) {
						var _v = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), _list[_i]);
						m_startConditions.Add(_v);
					}
				}
			}
			if (dict.TryGetValue("triggerCompletes", out obj)) {
				var _list = obj as System.Collections.IList;
				if (_list == null) {
					m_completeConditions = null;
				} else{
					m_completeConditions = new List<TargetUserCondtion>(_list.Count);
					for (int _i = 0; _i < _list.Count; _i++) {
						var _v = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), _list[_i]);
						m_completeConditions.Add(_v);
					}
				}
			}
			if (dict.TryGetValue("items", out obj)) {
				var _list = obj as System.Collections.IList;
				if (_list == null) {
					m_items = null;
				} else{
					m_items = new List<DeliveryItemModel>(_list.Count);
					for (int _i = 0; _i < _list.Count; _i++) {
						var _v = (DeliveryItemModel)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(DeliveryItemModel), _list[_i]);
						m_items.Add(_v);
					}
				}
			}
			// The id is read last. The version key is optional and leaves m_compatibleVersion
			// untouched when absent.
			obj = dict["id"];
			m_id = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("v", out obj)) {
				m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
			}
		}
		
		#endregion Serialize

		#region Properties

		public DayType dayType {
			get { return (DayType)m_dayType.value; }
		}
		
		public string name {
			get {
				// Example: for a user where IsZachCompany is true and name2 was loaded, this
				// returns the name2 text. If name2 was absent, it falls back to name.
				// Session.current must be non-null whenever this is read, and the same rule holds
				// for the other company-dependent texts.
				return ((!CompanyDefExtensions.IsZachCompany(Session.current.user) || m_nameForZach == null) ? m_name : m_nameForZach);
			}
		}
		
		public string description {
			get {
				return ((!CompanyDefExtensions.IsZachCompany(Session.current.user) || m_descriptionForZach == null) ? m_description : m_descriptionForZach);
			}
		}
		
		public string completedDescription {
			get {
				return ((!CompanyDefExtensions.IsZachCompany(Session.current.user) || m_completedDescriptionForZach == null) ? m_completedDescription : m_completedDescriptionForZach);
			}
		}
		
		public string image {
			get { return m_image; }
		}
		
		public MobDef mob {
			// Returns null both when the mission has no mobId and when the stored reference is not
			// valid.
			get { return (m_mob != null && m_mob.isValid) ? m_mob.Value : null; }
		}
		
		public FeelingType balloonType {
			get { return m_balloonType; }
		}
		
		public string mobComment {
			get {
				return ((!CompanyDefExtensions.IsZachCompany(Session.current.user) || m_mobCommentForZach == null) ? m_mobComment : m_mobCommentForZach);
			}
		}

		public virtual string soundName {
			get { return m_soundName; }
		}
		
		public string completeMobComment {
			get {
				return ((!CompanyDefExtensions.IsZachCompany(Session.current.user) || m_completeMobCommentForZach == null) ? m_completeMobComment : m_completeMobCommentForZach);
			}
		}

		public virtual string completeSoundName {
			get { return m_compSoundName; }
		}

		public string hintFileName {
			get { return m_hintFileName; }
		}

		public List<Reward> rewards {
			// While the field is null, a new empty list is created on every call, so anything
			// added to it is lost. A loaded list is returned as the same instance, so changes to
			// it alter the definition. The same holds for the three list properties below.
			get { return m_rewards ?? new List<Reward>(); }
		}
		
		public List<TargetUserCondtion> startConditions {
			get { return m_startConditions ?? Enumerable.Empty<TargetUserCondtion>().ToList(); }
		}
		
		public List<TargetUserCondtion> completeConditions {
			get { return m_completeConditions ?? Enumerable.Empty<TargetUserCondtion>().ToList(); }
		}

		public List<DeliveryItemModel> items {
			get { return m_items ?? Enumerable.Empty<DeliveryItemModel>().ToList(); }
		}
		
		public bool IsMobMission {
			// Uses the company-dependent mobComment property. For a user where IsZachCompany
			// holds, it tests mobComment2 when that was loaded.
			get { return mobComment != null; }
		}
		
		public bool IsIncrementable {
			get {
				// True when at least one completion condition has incrementable set. An empty or
				// missing condition list gives false.
				return completeConditions.Any(x => {
					bool a = true;
					return x.incrementable == a;
				});
			}
		}

		#endregion

		/// <summary>
		/// 整合性のチェック
		/// </summary>
		public override void Validate() {
			// Completion conditions are validated before start conditions. A null list is read
			// through the properties as an empty list, so nothing is checked in that case.
			foreach (var condition in this.completeConditions) {
				condition.Validate();
			}
			foreach (var condition in this.startConditions) {
				condition.Validate();
			}
		}
		
		
		#region public methods

		public SpriteRepresentation GetIcon(){
			
			// The president icon name is checked before the secretary icon name, so if Bill's two
			// icon names were equal, the president substitution would apply. Any other image is
			// used unchanged.
			if(this.image == CompanyDef.Bill.Value.presidentIconName) {
				return SpriteRepresentation.Specialist(Session.current.user.company.presidentIconName);
			} else if(this.image == CompanyDef.Bill.Value.secretaryIconName) {
				return SpriteRepresentation.Specialist(Session.current.user.company.secretaryIconName);
			} else {
				return SpriteRepresentation.Specialist(this.image);
			}
		}
		#endregion public methods
	}
}
