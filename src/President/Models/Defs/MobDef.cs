/*
 * Defines a mob character loaded from a string-keyed dictionary: type, theme, appearance level,
 * model, sound and face files, scale, speed, lifetime, action rate, zone and messages. Deserialize
 * requires most keys and reads the sound, face, lifetime, zone and message keys only when present,
 * wrapping integers in XorInt with the context. The model and face properties swap Bill's
 * secretary assets for those of the current user's company. isGachaMob is derived from the theme
 * id. GetCurrentZone builds the list of zone values that apply to the grid session being shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using President.Grid;

namespace President.Models.Defs {
	
	[StaticSerializable]
	public class MobDef : Def<MobDef>, IStaticSerializable {
	
		[SerializableField("type", "Mobのタイプ")]
		protected MobType m_type;

		[SerializableField("themeId", "雰囲気")]
		protected Def<ThemeDef>.Ref m_theme;

		/// <summary>
		/// Has no SerializableField attribute and is not set by Deserialize. The isGachaMob
		/// property computes its answer from the theme rather than reading this field.
		/// </summary>
		protected bool m_isGachaMob;

		[SerializableField("appearLevel", "出現レベル")]
		protected XorInt m_appearLevel;

		[SerializableField("charaFileName", "モデルのファイル名")]
		protected TranslateModel m_fileName;

		[SerializableField("soundFileName")]
		[Optional]
		protected TranslateModel m_soundFile;
		
		[SerializableField("faceFileName", "顔アイコンのファイル名")]
		[Optional]
		protected TranslateModel m_faceFile;

		[SerializableField("scale", "スケール")]
		protected XorInt m_scale;

		[SerializableField("speed", "モブの動作速度")]
		protected XorInt m_speed;

		[Obsolete()]
		[SerializableField("lifetime", "モブが消えるまでの時間")]
		[TemporaryOptional]
		protected XorInt m_life;

		[SerializableField("actionRate", "エンストなどの発生確率")]
		protected XorInt m_actionRate;
		
		[SerializableField("zone", "1:どこでも,2:自分の街,3:他人の街,4:自分の島")]
		[TemporaryOptional]
		protected XorInt m_zone;

		[SerializableField("mobMessages")]
		[Optional]
		protected List<MobMessageModel> m_mobMessages;

		#region Serialize
	
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			obj = dict["type"];
			m_type = (President.Models.Defs.MobType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(MobType), obj);
			obj = dict["themeId"];
			m_theme = new Def<ThemeDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			obj = dict["appearLevel"];
			m_appearLevel = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dict["charaFileName"];
			m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			if (dict.TryGetValue("soundFileName", out obj)) {
				m_soundFile = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			if (dict.TryGetValue("faceFileName", out obj)) {
				m_faceFile = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			}
			obj = dict["scale"];
			m_scale = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dict["speed"];
			m_speed = new XorInt(Convert.ToInt32(obj), ctx);
			// When the lifetime or zone key is absent, m_life or m_zone keeps its default XorInt
			// value. life can also be overwritten later through its setter.
			if (dict.TryGetValue("lifetime", out obj)) {
				m_life = new XorInt(Convert.ToInt32(obj), ctx);
			}
			obj = dict["actionRate"];
			m_actionRate = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("zone", out obj)) {
				m_zone = new XorInt(Convert.ToInt32(obj), ctx);
			}
			// A value that is not a list sets m_mobMessages to null. An absent key also leaves it
			// null, since the field has no initializer, and the mobMessages property passes that
			// null through.
			if (dict.TryGetValue("mobMessages", out obj)) {
				var _list = obj as System.Collections.IList;
				if (_list == null) {
					m_mobMessages = null;
				} else{
					m_mobMessages = new List<MobMessageModel>(_list.Count);
					for (int _i = 0; _i < _list.Count; _i++) {
						var _v = (MobMessageModel)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(MobMessageModel), _list[_i]);
						m_mobMessages.Add(_v);
					}
				}
			}
			obj = dict["id"];
			m_id = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("v", out obj)) {
				m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
			}
		}

		#endregion Serialize

		#region Properties
		
		public MobType type {
			get { return m_type; }
		}

		public ThemeDef theme {
			get { return m_theme.Value; }
		}

		public bool isGachaMob {
			get {
				// Resolves the theme reference on each read. Any theme whose id is not 1 counts as
				// gacha.
				return (this.theme.id != 1);
			}
		}
		
		public int appearLevel {
			get { return m_appearLevel; }
		}
		
		public string fileName {
			get {
				// Only Bill's secretary model is swapped. If the stored name equals it, the
				// current user's company's secretary model name is returned; otherwise the stored
				// name is returned.
				if(m_fileName == CompanyDef.Bill.Value.secretaryMobModelName) {
					return Session.current.user.company.secretaryMobModelName;
				} else {
					return m_fileName;
				}
			}
		}
		
		public string soundFile {
			get { return m_soundFile; }
		}
		
		public string faceFile {
			get { 
				// Follows the same rule as fileName, but for Bill's secretary icon name.
				// Session.current must be non-null when the stored name matches.
				if(m_faceFile == CompanyDef.Bill.Value.secretaryIconName) {
					return Session.current.user.company.secretaryIconName;
				} else {
					return m_faceFile;
				}
			}
		}
		
		public int scale {
			get { return m_scale; }
		}
		
		public int speed {
			get { return m_speed; }
		}
		
		public int life {
			get { return m_life; }
			set { m_life = value; }
		}
		
		public int actionRate {
			get { return m_actionRate; }
		}
		
		public int zone {
			get { return m_zone; }
		}

		public List<MobMessageModel> mobMessages {
			get { return m_mobMessages; }
		}

		#endregion

		#region Static methods

		/// <summary>
		/// ペニーを取得する
		/// </summary>
		/// <returns>The mob.</returns>
		 public static MobDef GetPenny() {
			return MobDef.Get(22);
		}
		
		/// <summary>
		/// トラックを取得する
		/// </summary>
		/// <returns>The mob.</returns>
		public static MobDef GetTruck() {
			return MobDef.Get(57);
		}

		/// <summary>
		/// Example: in the user's own view with areaId equal to SENTOU2, the list is ANYWHERE,
		/// SELF, ANOTHER_AREA. In a friend's view it is ANYWHERE, OTHER, whatever the area. Each
		/// entry is the enum member cast to int.
		/// </summary>
		public static List<int> GetCurrentZone() {
			List<int> zones = new List<int>() {
				(int) MobZoneEffect.ANYWHERE
			};
			
			bool is_other = GridFacade.Instance.session.isFriendView;
			if (!is_other) {
				zones.Add((int) MobZoneEffect.SELF);
			}
			if (is_other) {
				zones.Add((int) MobZoneEffect.OTHER);
			}
			
			int area_id = GridFacade.Instance.session.user.areaId;
			if (!is_other && area_id == (int) AreaType.SENTOU2) {
				zones.Add((int) MobZoneEffect.ANOTHER_AREA);
			}
			
			return zones;
		}
		#endregion Static methods


	}
}
