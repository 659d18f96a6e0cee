/*
 * Holds master data for an item that a building can be told to produce. The data covers the
 * producing building parameter, the item and its level, the duration and yield per run, the
 * material and coin costs, a sound and development points. Deserialize fills the fields from a
 * dictionary by hand, reading required keys with the indexer and optional ones with TryGetValue.
 * price turns the coin and material costs into a PriceModel. The static Get and the extension
 * methods look items up by building parameter through BuildingParameterIndexer.
 */
namespace President.Models.Defs
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// 建物で生産するアイテムの情報
    /// 選択して生産を開始する資産アイテム
    /// </summary>
    [StaticSerializable]
    [Describe("選択して生産を開始する資産アイテム")]
    public class BuildingProductItemDef : Def<BuildingProductItemDef>, IStaticSerializable, IBelongsToBuildingParameter, IHasPrice
    {
        /// <summary>
        /// 生産を行う建物ID
        /// </summary>
        [SerializableField("buildingParamId", "建物ID")]
        protected Def<BuildingParameterDef>.Ref m_building;

        /// <summary>
        /// アイテムのID
        /// </summary>
        [SerializableField("itemId", "生産するアイテム")]
        protected Def<ItemDef>.Ref m_item;

        /// <summary>
        /// アイテムのレベル(アタッカーに使用)
        /// </summary>
        [SerializableField("level", "アイテムのレベル(アタッカーに使用)")]
        [TemporaryOptional]
        protected XorInt m_level;

        /// <summary>
        /// 生産にかかる時間
        /// </summary>
        [SerializableField("time", "生産にかかる時間")]
        protected ScalableTimeSpan m_time;

        /// <summary>
        /// 生産される個数
        /// </summary>
        [SerializableField("productCount", "生産される個数")]
        protected XorInt m_count;

        /// <summary>
        /// 作成に必要なアイテム
        /// </summary>
        [OptionalAttribute]
        [SerializableField("needItems", "作成するのに必要な素材数")]
        protected List<NeedItemModel> m_needItems = new List<NeedItemModel>();

        /// <summary>
        /// 作成に必要なコイン
        /// </summary>
        [SerializableField("needCoins", "作成するのに必要なコイン")]
        protected XorInt m_needCoins;

        /// <summary>
        /// 完成時に発せさせる音
        /// </summary>
        [SerializableField("soundName")]
        [TemporaryOptional]
        protected TranslateModel m_soundName;

        /// <summary>
        /// 消費dp
        /// </summary>
        [SerializableField("dp")]
        [TemporaryOptional]
        protected XorInt m_developmentPoint;

        /// <summary>
        /// 空のコンストラクタ。(生成された時自動で入れられる)
        /// </summary>
        public BuildingProductItemDef()
        {
        }

        /// <summary>
        /// Explicit implementation that returns the same value as building.
        /// </summary>
        BuildingParameterDef IBelongsToBuildingParameter.buildingParam { get { return this.building; } }

        /// <summary>
        /// デシリアライザにより、デシリアライズされるメソッド
        /// </summary>
        /// <param name="ctx">シリアライズコンテキスト</param>
        /// <param name="o">デシリアライズするオブジェクト</param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            // A missing required key ("buildingParamId", "itemId", "time", "productCount",
            // "needCoins" or "id") throws KeyNotFoundException from the indexer. An absent
            // optional key leaves its field untouched.
            var dict = o as Dictionary<string, object>;

            object value = null;
            value = dict["buildingParamId"];
            // Convert.ToInt32 normalizes ids that arrive as any convertible numeric type before
            // they are wrapped in an XorInt with the context.
            m_building = new Def<BuildingParameterDef>.Ref(
                        new XorInt(System.Convert.ToInt32(value), ctx));

            value = dict["itemId"];
            m_item = new Def<ItemDef>.Ref(
                        new XorInt(System.Convert.ToInt32(value), ctx));

            // level is optional, so an absent key leaves m_level at its default instead of
            // throwing.
            if (dict.TryGetValue("level", out value))
            {
                m_level = new XorInt(System.Convert.ToInt32(value), ctx);
            }

            value = dict["time"];
            // time is required, and ObjSerializer parses it as a ScalableTimeSpan.
            m_time = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), value);

            value = dict["productCount"];
            m_count = new XorInt(System.Convert.ToInt32(value), ctx);

            // A needItems value that is present but not a list replaces the empty default with
            // null. needItems then returns null, and price treats it as no items.
            if (dict.TryGetValue("needItems", out value))
            {
                var list = value as System.Collections.IList;
                if (list == null)
                {
                    m_needItems = null;
                }
                else
                {
                    // The list is pre-sized to the source count, and its elements are deserialized
                    // one by one in source order.
                    m_needItems = new List<NeedItemModel>(list.Count);
                    for (int i = 0; i < list.Count; ++i)
                    {
                        var needItem = (NeedItemModel)ObjSerializer.DeserializeImpl(ctx, typeof(NeedItemModel), list[i]);
                        m_needItems.Add(needItem);
                    }
                }
            }

            value = dict["needCoins"];
            m_needCoins = new XorInt(System.Convert.ToInt32(value), ctx);

            // soundName and dp are optional in the same way as level.
            if (dict.TryGetValue("soundName", out value))
            {
                m_soundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), value);
            }

            if (dict.TryGetValue("dp", out value))
            {
                m_developmentPoint = new XorInt(System.Convert.ToInt32(value), ctx);
            }

            // id and v fill fields declared on the Def base class; v is optional.
            value = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(value), ctx);
            if (dict.TryGetValue("v", out value))
            {
                m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
            }
        }

        /// <summary>
        /// 生産を行う建物を返す
        /// </summary>
        public BuildingParameterDef building { get { return this.m_building.Value; } }

        /// <summary>
        /// アイテムのIDを返す
        /// </summary>
        public ItemDef item { get { return this.m_item.Value; } }

        /// <summary>
        /// アイテムのレベルを返す
        /// </summary>
        public int level { get { return this.m_level; } }

        /// <summary>
        /// 生産にかかる時間を返す
        /// </summary>
        public ScalableTimeSpan time { get { return this.m_time; } }

        /// <summary>
        /// 生産される個数(1回の生産当たりの数量)を返す
        /// </summary>
        public XorInt count { get { return this.m_count; } }

        /// <summary>
        /// 製造に必要なアイテム情報を返す
        /// </summary>
        public List<NeedItemModel> needItems { get { return this.m_needItems; } }

        /// <summary>
        /// 作成に必要なコインを返す
        /// </summary>
        public int needCoins { get { return this.m_needCoins; } }

        /// <summary>
        /// 生産完了時に発せられる音を返す
        /// </summary>
        public string soundName { get { return this.m_soundName; } }

        public int developmentPoint { get { return m_developmentPoint; } }

        /// <summary>
        /// Built fresh on every read. needCoins goes in the first slot and the next two slots are
        /// 0. Each need item becomes an ItemModel from its looked-up ItemDef and its count.
        /// Example: needCoins 500 and one need item {id 10, count 2} give PriceModel(500, 0, 0,
        /// [ItemModel(item 10, 2)]).
        /// </summary>
        public PriceModel price
        {
            get
            {
                var items = (needItems ?? new List<NeedItemModel>()).Select(i => new ItemModel(Def<ItemDef>.Get(i.id), i.count));
                return new PriceModel(needCoins, 0, 0, items.ToList());
            }
        }

        /// <summary>
        /// 検索する。
        /// </summary>
        /// <param name="building">建物</param>
        /// <returns>建物で生産できるアイテム</returns>
        public static IEnumerable<BuildingProductItemDef> Get(BuildingParameterDef building)
        {
            // Returns every def whose building parameter matches, found through the
            // BuildingParameterIndexer index.
            return Def<BuildingProductItemDef>.Indexer<BuildingParameterIndexer>().Get<BuildingProductItemDef>(building);
        }
    }

    /// <summary>
    /// One material requirement: an item id and a quantity, which price turns into an ItemModel.
    /// </summary>
    public class NeedItemModel
    {
        /// <summary>
        /// 必要となるアイテムのID
        /// </summary>
        [SerializableField("itemId", "アイテムID")]
        protected XorInt m_itemId;

        /// <summary>
        /// 必要となる数量
        /// </summary>
        [SerializableField("count", "必要数")]
        protected XorInt m_count;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public NeedItemModel()
        {
        }

        /// <summary>
        /// アイテムのIDを返す
        /// </summary>
        public int id { get { return m_itemId; } }

        /// <summary>
        /// 必要な数量を返す
        /// </summary>
        public int count { get { return m_count; } }
    }

    /// <summary>
    /// Helpers that query producible items from anything that exposes a building parameter.
    /// </summary>
    public static class BuildingProductItemExtension
    {
        /// <summary>
        /// 生産アイテム取得
        /// </summary>
        public static IEnumerable<BuildingProductItemDef> GetProductItems(this IHasBuildingParameter building)
        {
            // Looks only at the exact parameter the building currently has.
            return BuildingProductItemDef.Get(building.buildingParam);
        }

        /// <summary>
        /// 生産アイテム取得 進化建物の生産アイテムも全て取得する
        /// </summary>
        public static IEnumerable<BuildingProductItemDef> GetAllProductItems(this IHasBuildingParameter building)
        {
            // Follows the first promotion at each step to the final building and asks for the
            // items of its lastParam. Items of the current parameter are therefore not included
            // unless it is that one.
            var buildingDef = BuildingPromotionDef.GetLastPromoteBuilding(building.buildingParam.building);
            return BuildingProductItemDef.Get(buildingDef.lastParam);
        }

        /// <summary>
        /// 生産可能建物かどうか
        /// </summary>
        public static bool HasProductItem(this IHasBuildingParameter building)
        {
            // Any stops at the first match, so this only checks that at least one item exists.
            return building.GetProductItems().Any();
        }
    }
}
