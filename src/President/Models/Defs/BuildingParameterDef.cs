/*
 * Holds one level of a building: utility supply and demand, population, coin storage and sale,
 * buyout, production slots, level-up cost and time, HP and visual data, all filled by Deserialize
 * from a dictionary of serialized values. Rows are keyed by building and level in LevelIndexer,
 * which the static helpers query for a given, first, last, next or previous row; Get falls back to
 * the last row when the level is missing. IHasBuildingParameter returns the row itself, so the
 * generate-item extensions accept a parameter row directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using President.Models.Defs.Internals;
using President.Models.Skills;

namespace President.Models.Defs
{
	/// <summary>
  /// BuildingDefのレベル毎に異なるパラメータを規定する静的定義
  /// </summary>
	[StaticSerializable]
	public class BuildingParameterDef : Def<BuildingParameterDef>,
		IStaticSerializable,
		ILevelable,
		IBuildingParameter,
		IHasBuildingDef,
		IHasBuildingParameter
	{
		/// <summary>
		/// Private, unlike most fields; read through building and as the ILevelable tag.
		/// </summary>
		[SerializableField("buildingId")]
		private Def<BuildingDef>.Ref m_building;

    [SerializableField("level")]
    protected XorInt m_level;

		[SerializableField("effectRangeX", "影響範囲Y")]
		protected XorInt m_effectRangeX;

		[SerializableField("effectRangeY", "影響範囲Y")]
		protected XorInt m_effectRangeY;

		[SerializableField("electricity", "この建物が供給する電力")]
		protected XorInt m_electricity;

		[SerializableField("water", "この建物が供給する水力")]
		protected XorInt m_water;

		[SerializableField("needElectricity", "建物が消費する電力")]
		protected XorInt m_needElectricity;

		[SerializableField("needWater", "建物が消費する水力")]
		protected XorInt m_needWater;

		[SerializableField("peopleCapacity", "建物が収容できる人口")]
		protected XorInt m_peopleCapacity;

		[SerializableField("people", "建物が供給できる人口")]
		protected XorInt m_people;

		/// <summary>
		/// コインが最大まで貯まるのにかかる時間
		/// </summary>
		[SerializableField("increaseTime", "コインが最大まで貯まるのにかかる時間")]
		private ScalableTimeSpan m_increaseTime;

		/// <summary>
		/// 貯められるコインの最大枚数。
		/// </summary>
		[SerializableField("maxCoin", "貯められるコインの最大枚数")]
		private XorInt m_maxCoin;

		[SerializableField("saleCoin", "コイン")]
		protected XorInt m_coin;

		/// <summary>
		/// Stays null when convertItems is absent or not a list.
		/// </summary>
		[Optional]
		[SerializableField("convertItems", "分解後のアイテム")]
		protected List<Reward> m_convertItems;

		[SerializableField("buyoutTime")]
		protected ScalableTimeSpan m_buyoutTime;

		[SerializableField("buyoutCoin")]
		protected XorInt m_buyoutCoin;

		/// <summary>
		/// Kept as this initial reference when buyoutRateId is absent; otherwise replaced by the
		/// given id.
		/// </summary>
		[TemporaryOptional]
		[SerializableField("buyoutRateId")]
		protected Def<BuyoutRateDef>.Ref m_buyoutRates = new Def<BuyoutRateDef>.Ref(2);

		[SerializableField("productItemNum", "生産アイテム枠数")]
		protected XorInt m_productItemNum;

		[SerializableField("levelUpTime", "建設、レベルアップ、ランクアップにかかる時間")]
		protected ScalableTimeSpan m_needTime;

		[SerializableField("levelUpCoin", "建設、レベルアップ、ランクアップにかかるコイン")]
		protected XorInt m_levelUpCoin;
		
		[SerializableField("repairCoin", "建設、レベルアップ、ランクアップにかかるコイン")]
		protected XorInt m_repairCoin;

		[SerializableField("levelUpPoint", "建設、レベルアップ、ランクアップにかかるバトルポイント")]
		protected XorInt m_levelUpPoint;

		[SerializableField("height", "昇格演出で使用する壁の高さ")]
		protected XorInt m_height;

		[SerializableField("levelUpItems", "建設、レベルアップ、ランクアップにかかるアイテム")]
		protected List<ItemModel> m_levelUpItems;

		/// <summary>
		/// Starts empty, so HasActiveObject is false unless mobIds supplies ids.
		/// </summary>
		[TemporaryOptional]
		[SerializableField("mobIds", "スプライト表示後にアクティブにするオブジェクトの候補リスト")]
		protected List<int> m_activatedObjects = new List<int>();
		
		/// <summary>
		/// Defaults to 100 when the hp key is absent.
		/// </summary>
		[TemporaryOptional]
		[SerializableField("hp", "アタッカーの攻撃に対するHP")]
		protected XorInt m_hp = (XorInt)100;

		BuildingDef IHasBuildingDef.def {
			get { return this.building;	}
		}

    /// <summary>
    /// The row's own id serves as the levelable value, while m_level is the target value and the
    /// building is the tag.
    /// </summary>
    int ILevelable.GetValue()
    {
			return this.id;
    }

    int ILevelable.GetTargetValue()
    {
			return (int)m_level;
    }

    object ILevelable.tag
    {
			get { return m_building.Value; }
    }

    BuildingParameterDef IHasBuildingParameter.buildingParam {
			get { return this; }
		}

		/// <summary>
		/// Shape and cost come from the building and are the same at every level.
		/// </summary>
		public Vector2 shape {
			get { return this.building.shape; }
		}

		public int cost {
			get { return this.building.cost; }
		}

		/// <summary>
		/// Built from the X and Y ranges; e.g. 3 and 2 give (3, 2).
		/// </summary>
		public Vector2 effectRange {
			get { return new Vector2(effectRangeX, effectRangeY); }
		}

		public int electricity {
			get { return (int)m_electricity; }
		}

		public int water {
			get { return (int)m_water; }
		}

		public int needElectricity {
			get { return (int)m_needElectricity; }
		}

		public int needWater {
			get { return (int)m_needWater; }
		}

		public int peopleCapacity {
			get { return (int)m_peopleCapacity; }
		}

		public int people {
			get { return (int)m_people; }
		}

		/// <summary>
		/// Returns maxCoin, the maximum coin count, widened to double.
		/// </summary>
		public double increaseCoin {
			get { return (int)m_maxCoin; }
		}

		/// <summary>
		/// Sale coins, read from the saleCoin key.
		/// </summary>
		public int coin {
			get { return (int)m_coin; }
		}

		/// <summary>
		/// 分解時に生成されるアイテムリスト。
		/// </summary>
		public List<Reward> convertItems {
			get { return m_convertItems; }
		}

		public ScalableTimeSpan buyoutTime {
			get { return m_buyoutTime; }
		}

		/// <summary>
		/// Built fresh on each read with only the buyout coin set; the other two amounts are zero.
		/// </summary>
		public PriceModel buyoutPrice {
			get { return new PriceModel (buyoutCoin, 0, 0); }
		}

		public BuyoutRateDef buyoutRates {
			get { return m_buyoutRates.Value; }
		}

		public int productItemNum {
			get { return (int)m_productItemNum; }
		}

		public ScalableTimeSpan needTime {
			get { return m_needTime; }
		}

		/// <summary>
		/// Keys read with the indexer are required and throw KeyNotFoundException when missing.
		/// convertItems, buyoutRateId, mobIds, hp and v are read through TryGetValue, so fields
		/// without them keep their initial values.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			var dictionary = o as Dictionary<string, object>;
			object value = null;
			value = dictionary["buildingId"];
			m_building = new Def<BuildingDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			value = dictionary["level"];
			m_level = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["effectRangeX"];
			m_effectRangeX = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["effectRangeY"];
			m_effectRangeY = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["electricity"];
			m_electricity = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["water"];
			m_water = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["needElectricity"];
			m_needElectricity = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["needWater"];
			m_needWater = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["peopleCapacity"];
			m_peopleCapacity = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["people"];
			m_people = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["increaseTime"];
			m_increaseTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), value);
			value = dictionary["maxCoin"];
			m_maxCoin = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["saleCoin"];
			m_coin = new XorInt(System.Convert.ToInt32(value), ctx);
			if ((dictionary.TryGetValue("convertItems", out value)))
			{
        // Each element is turned into a Reward by ObjSerializer.DeserializeObject, keeping the
        // source order.
        IList convertItems = value as IList;
        if (convertItems == null)
        {
          m_convertItems = null;
        }
        else
        {
          m_convertItems = new List<Reward>(convertItems.Count);
          for (int i = 0; i < convertItems.Count; i++)
          {
            Reward reward = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), convertItems[i]);
            m_convertItems.Add(reward);
          }
        }
			}
			value = dictionary["buyoutTime"];
			m_buyoutTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), value);
			value = dictionary["buyoutCoin"];
			m_buyoutCoin = new XorInt(System.Convert.ToInt32(value), ctx);
			if ((dictionary.TryGetValue("buyoutRateId", out value)))
			{
				m_buyoutRates = new Def<BuyoutRateDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
			}
			value = dictionary["productItemNum"];
			m_productItemNum = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["levelUpTime"];
			m_needTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), value);
			value = dictionary["levelUpCoin"];
			m_levelUpCoin = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["repairCoin"];
			m_repairCoin = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["levelUpPoint"];
			m_levelUpPoint = new XorInt(System.Convert.ToInt32(value), ctx);
			value = dictionary["height"];
			m_height = new XorInt(System.Convert.ToInt32(value), ctx);
			// The levelUpItems key is required, but a value that is not a list leaves
			// m_levelUpItems null; list elements become ItemModels via
			// DeserializeIStaticSerializable.
			value = dictionary["levelUpItems"];
      IList levelUpItems = value as IList;
			if(levelUpItems == null)
			{
				m_levelUpItems = null;
			}
			else
			{
				m_levelUpItems = new List<ItemModel>(levelUpItems.Count);
				for(int i=0; i<levelUpItems.Count; i++)
				{
					ItemModel item = (ItemModel)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(ItemModel), levelUpItems[i]);
					m_levelUpItems.Add(item);
				}
			}
			if ((dictionary.TryGetValue("mobIds", out value)))
			{
        // A non-list value sets m_activatedObjects to null; otherwise each entry is converted to
        // an int in order.
        IList mobIds = value as IList;
				if(mobIds == null)
				{
					m_activatedObjects = null;
				}
				else
				{
					m_activatedObjects = new List<int>(mobIds.Count);
					for(int i=0; i<mobIds.Count; i++)
					{
						int mobId=0;
						mobId = System.Convert.ToInt32(mobIds[i]);
				        m_activatedObjects.Add(mobId);
					}
				}
			}
			if ((dictionary.TryGetValue("hp", out value)))
			{
				m_hp = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			value = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(value), ctx);
			if ((dictionary.TryGetValue("v", out value)))
			{
				m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
			}
			return;
		}

		/// <summary>
		/// Resolves the building reference on each read; shape, cost and the IHasBuildingDef def
		/// depend on it.
		/// </summary>
		public BuildingDef building {
			get { 
            return m_building.Value;
			}
		}

    public int level
    {
      get
      {
        return (int)m_level;
      }
    }

		/// <summary>
		/// Returns Def&lt;LevelDef&gt;.Get(1) for every row, independent of m_level.
		/// </summary>
		public LevelDef requiredLevel
		{
      get
      {
							return Def<LevelDef>.Get(1);
      }
		}

		/// <summary>
		/// Wraps this row in a new TemporaryBoundBuilding on each call.
		/// </summary>
		public IHasBuildingParameter GetTemporary()
		{
			return new TemporaryBoundBuilding(this);
		}

		private int effectRangeX {
			get { 
            return (int)m_effectRangeX;
			}
		}
		private int effectRangeY {
			get { 
            return (int)m_effectRangeY;
			}
		}

    /// <summary>
		/// コインが最大まで貯まるのにかかる時間
		/// </summary>
    public ScalableTimeSpan increaseTime
    {
			get { 
            return m_increaseTime;
			}
    }


		public int buyoutCoin {
			get { 
            return (int)m_buyoutCoin;
			}
		}


		public int levelUpCoin {
			get { 
            return (int)m_levelUpCoin;
			}
		}

		public int repairCoin {
			get { 
							return (int)m_repairCoin;
			}
		}

		public int levelUpPoint {
			get { 
            return (int)m_levelUpPoint;
			}
		}

		/// <summary>
		/// Built on each read from the level-up coins, zero in the second slot, the level-up points
		/// and a copy of the level-up item list.
		/// </summary>
		public PriceModel levelUpPrice {
			get {
				return new PriceModel (levelUpCoin, 0, levelUpPoint, GetLevelUpItems ().ToList ());
			}
		}

		public int height {
			get { 
            return (int)m_height;
			}
		}

		public int hp
		{
      get
      {
				return (int)m_hp;
      }
		}

    
    /// <summary>
    /// True when at least one candidate object id is configured.
    /// </summary>
    public bool HasActiveObject()
    {
			return !m_activatedObjects.IsNullOrEmpty ();
    }
    
    /// <summary>
    /// Picks from the candidates that are also configured ids, with duplicates removed by
    /// Intersect; e.g. targets [1, 2, 3] and ids [2, 3, 5] choose between 2 and 3, and no overlap
    /// returns -1.
    /// </summary>
    public int ChooseActiveObject(List<int> _targets, System.Random rnd)
    {
			var availableTargets = _targets.Intersect (m_activatedObjects).ToList ();
			if (availableTargets.IsNullOrEmpty ()) {
				return -1;
			}
			return availableTargets.Choose (rnd);
    }
    

    /// <summary>
    /// Returns the stored list itself, or null when levelUpItems was not a list.
    /// </summary>
    public IEnumerable<ItemModel> GetLevelUpItems()
    {
			return m_levelUpItems;
    }


		/// <summary>
		/// A level with no row, e.g. 12 for a building whose rows end at 10, falls back to GetLast,
		/// so callers get a row whenever the building has any.
		/// </summary>
		static public BuildingParameterDef Get(BuildingDef building, int level)
		{
			var def = Def<BuildingParameterDef>.Indexer<LevelIndexer> ().Get<BuildingParameterDef> (level, building);
      if(def == null)
      {
        def = GetLast (building);
      }
      return def;
		}

		/// <summary>
		/// First row for the building in LevelIndexer order.
		/// </summary>
		static public BuildingParameterDef GetDefault(BuildingDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer> ().GetFirst<BuildingParameterDef> (building);
		}
		static public BuildingParameterDef GetLast(BuildingDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer> ().GetLast<BuildingParameterDef> (building);
		}

		/// <summary>
		/// Next row in LevelIndexer order; GetNextParameter treats a null result as the end of the
		/// levels and looks for a promotion.
		/// </summary>
		static public BuildingParameterDef GetNext(BuildingParameterDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer> ().GetNext<BuildingParameterDef>(building);
		}

		/// <summary>
		/// Previous row in LevelIndexer order.
		/// </summary>
		static public BuildingParameterDef GetPrev(BuildingParameterDef building)
		{
			return Def<BuildingParameterDef>.Indexer<LevelIndexer> ().GetPrev<BuildingParameterDef>(building);
		}
		
		/// <summary>
		/// Validation is empty, so no field is checked here.
		/// </summary>
		public override void Validate()
		{
		}
	}
}
