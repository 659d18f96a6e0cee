/*
 * Defines a monster loaded from a string-keyed dictionary: the building type it targets, name,
 * footprint, description, HP, walking speed, stay time, asset path, defense and support rewards,
 * and destruction time. Deserialize reads every key with the indexer, so each key except the
 * version key must be present or a KeyNotFoundException is thrown. The properties return the
 * stored values, except shape, which turns the first two stored integers into a Vector2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace President.Models.Defs {

	[StaticSerializable]
	public class MonsterDef : Def<MonsterDef>, IStaticSerializable {

		[SerializableField("targetType", "対象の建物type")]
		private Def<BuildingTypeDef>.Ref m_targetType;
		[SerializableField("name", "怪獣名")]
		private TranslateModel m_name;
		[SerializableField("shape", "怪獣のサイズ")]
		private int[] m_shape;
		[SerializableField("description", "怪獣説明")]
		private TranslateModel m_description;
		[SerializableField("hp", "HP")]
		private XorInt m_hp;
		[SerializableField("speed", "歩行スピード")]
		protected ScalableTimeSpan m_speed;
		[SerializableField("time", "滞在時間")]
		protected DateTime m_time;
		[SerializableField("filePath", "アセットのパス")]
		protected TranslateModel m_filePath;
		[SerializableField("defenseRewards", "防衛報酬")]
		protected List<Reward> m_defenseRewards;
		[SerializableField("supportRewards", "協力報酬")]
		protected List<Reward> m_supportRewards;
		[SerializableField("destructionTime", "破壊までにかかる時間")]
		protected ScalableTimeSpan m_destructionTime;

		#region Serialize

		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var dict = o as Dictionary<string, object>;
			object obj = null;
			obj = dict["targetType"];
			m_targetType = new Def<BuildingTypeDef>.Ref(new XorInt(Convert.ToInt32(obj), ctx));
			obj = dict["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dict["shape"];
			// Elements are converted with Convert.ToInt32 into an array of the same length. A
			// value that is not a list leaves m_shape null.
			var _list = obj as System.Collections.IList;
			if (_list == null) {
				m_shape = null;
			} else {
				m_shape = new int[_list.Count];
				for (int _i = 0; _i < _list.Count; _i++) {
					var _v = Convert.ToInt32(_list[_i]);
					m_shape[_i] = _v;
				}
			}
			obj = dict["description"];
			m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dict["hp"];
			m_hp = new XorInt(Convert.ToInt32(obj), ctx);
			obj = dict["speed"];
			m_speed = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
			obj = dict["time"];
			// The object returned by DeserializeDateTime is unboxed by the cast, so a null result
			// would throw NullReferenceException.
			m_time = (DateTime)ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), obj);
			obj = dict["filePath"];
			m_filePath = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dict["defenseRewards"];
			// Both reward lists follow the same rule: a value that is not a list gives null,
			// otherwise each element is read with DeserializeObject in source order.
			var _list2 = obj as System.Collections.IList;
			if (_list2 == null) {
				m_defenseRewards = null;
			} else {
				m_defenseRewards = new List<Reward>(_list2.Count);
				for (int _i = 0; _i < _list2.Count; _i++) {
					var _v = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), _list2[_i]);
					m_defenseRewards.Add(_v);
				}
			}
			obj = dict["supportRewards"];
			var _list3 = obj as System.Collections.IList;
			if (_list3 == null) {
				m_supportRewards = null;
			} else {
				m_supportRewards = new List<Reward>(_list3.Count);
				for (int _i = 0; _i < _list3.Count; _i++) {
					var _v = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), _list3[_i]);
					m_supportRewards.Add(_v);
				}
			}
			obj = dict["destructionTime"];
			m_destructionTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
			obj = dict["id"];
			m_id = new XorInt(Convert.ToInt32(obj), ctx);
			if (dict.TryGetValue("v", out obj)) {
				m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
			}
		}

		#endregion Serialize

		#region Properties

		public BuildingTypeDef targetType {
			get { return m_targetType.Value; }
		}

		public string name {
			get { return m_name; }
		}

		public Vector2 shape {
			// Needs at least two entries: stored [2, 3] gives (2, 3). A shorter array throws
			// IndexOutOfRangeException, and a null array throws NullReferenceException.
			get { return new Vector2(m_shape[0], m_shape[1]); }
		}

		public string description {
			get { return m_description; }
		}

		public int hp {
			get { return m_hp; }
		}

		public ScalableTimeSpan speed {
			get { return m_speed; }
		}

		public DateTime time {
			get { return m_time; }
		}
		
		public string filePath {
			get { return m_filePath; }
		}
		
		public List<Reward> defenseRewards {
			// Unlike MissionDef.rewards, neither reward property falls back to an empty list. Each
			// can return null, or the stored list itself, so changes to it alter the definition.
			get { return m_defenseRewards; }
		}

		public List<Reward> supportRewards {
			get { return m_supportRewards; }
		}

		public ScalableTimeSpan destructionTime {
			get { return m_destructionTime; }
		}


		#endregion Properties
	}
}
