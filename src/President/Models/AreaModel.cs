/*
 * Per-user area state: current, added and baseline population, the last operation and event times,
 * and the area's rectangle. Most values are held in XorInt fields. The rectangle is stored as four
 * separate from and to coordinates, which the range property packs into and unpacks from a
 * RectArea. Constructors either start from an area def with zero people and the current
 * TimeProvider time, or copy a user's id and current population.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Networking;
using President.Models.Defs;

namespace President.Models
{
	[Describe("サーバからクライアントにユーザのメタ情報を通知するためのデータ構造です。")]
	public class AreaModel : ModelBase
	{
		[SerializableField("userId")]
		[Optional]
		protected XorInt m_userId;

		[Obsolete]  // → グループデフに持たせている
		[SerializableField("areaId")]
		[Optional]
		protected Def<AreaDef>.Ref m_area;

		[SerializableField("people", "現在の人口")]
		protected XorInt m_people;

		[Optional]
		[SerializableField("addPeople", "補正値(イベントパネル加算用)")]
		protected XorInt m_addPeople;

		[TemporaryOptional]
		[SerializableField("lastPeople", "ミッション解放用の基準人口")]
		protected XorInt m_lastPeople;

		[TemporaryOptional]
		[SerializableField("operatedAt")]	// 最終更新時間
		protected DateTime m_operatedAt;

        [TemporaryOptional]
        [SerializableField("lastHappenedAt")]	// 最後にイベントが発生した時間
        protected DateTime m_happenedAt;

		[TemporaryOptional]
		[SerializableField("fromX")]
		XorInt m_fromX;

		[TemporaryOptional]
		[SerializableField("fromY")]
		XorInt m_fromY;

		[TemporaryOptional]
		[SerializableField("toX")]
		XorInt m_toX;

		[TemporaryOptional]
		[SerializableField("toY")]
		XorInt m_toY;

		// ===========================================================

		public AreaModel(){}
		/// <summary>
		/// Starts empty, with zero people and the operation time set to now; the user id and range
		/// keep their defaults.
		/// </summary>
		public AreaModel(AreaDef def)
		{
			m_area = def.Reference;
			m_people = 0;
			m_operatedAt = TimeProvider.time;
		}

		public AreaModel(AreaDef def, UserModel user)
		{
			m_area = def.Reference;
			m_people = 0;
			m_operatedAt = TimeProvider.time;
			m_userId = user.id;
		}

		/// <summary>
		/// Builds a square centred on ConstantsDef's centre position that reaches range cells in
		/// each direction. For example, centre (50, 50) with range 3 gives min (47, 47) and max
		/// (53, 53), and each bound is cast to int.
		/// </summary>
		public AreaModel(AreaDef def, int range): this(def)
		{
			var center = ConstantsDef.Instance.centerPos;
			this.range = President.Models.RectArea.FromMinMax((int)(center.x - range), (int)(center.y - range), (int)(center.x + range), (int)(center.y + range));
		}

		/// <summary>
		/// Takes the id and present population from the user; the area reference and operatedAt
		/// keep their defaults.
		/// </summary>
		public AreaModel(UserModel user) {
			m_userId = user.id;
			m_people = user.population.currentPeople;
		}

		public int userId {
			get { return m_userId; }
		}

		public AreaDef def {
			get { return m_area.Value; }
		}

		public int people {
			get { return m_people; }
			set { m_people = value; }
		}

		public int addPeople {
			get { return m_addPeople; }
			set { m_addPeople = value; }
		}

		public int lastPeople {
			get { return m_lastPeople; }
			set { m_lastPeople = value; }
		}

		public DateTime operatedAt {
			get { return m_operatedAt; }
			set { m_operatedAt = value; }
		}

        public DateTime happenedAt {
            get { return m_happenedAt; }
            set { m_happenedAt = value; }
        }

		/// <summary>
		/// The getter builds a new RectArea from the four stored coordinates on every read, so
		/// changing the returned value does not write back; a change must be assigned through the
		/// setter to be stored.
		/// </summary>
		public RectArea range {
			get { return President.Models.RectArea.FromMinMax(m_fromX, m_fromY, m_toX, m_toY); }
			set {
				// ToMinMax is read in the order FromMinMax takes: from x, from y, to x, to y.
				var val = value.ToMinMax();
				m_fromX = (XorInt)val[0];
				m_fromY = (XorInt)val[1];
				m_toX = (XorInt)val[2];
				m_toY = (XorInt)val[3];
			}
		}

		// ===========================================================

        public void RectArea() {
        }

		public static AreaModel CreateDummy(AreaDef def)
		{
			return new AreaModel(def);
		}

		// ===========================================================

		public RectArea GenerateBuildableArea()
		{
			// The buildable area is the whole stored range, rebuilt on each call.
			return range;
		}
	}
}
