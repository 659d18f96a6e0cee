/*
 * Defines one promotion of a building: the user level it needs, an ordered list of combine
 * conditions and the target building parameter. The first combine is the building that starts the
 * promotion, and the rest are materials. Costs, time and height are all read from the target
 * parameter. Static lookups find the promotions of a building through BuildingIndexer, or the ones
 * leading to a building through TargetBuildingIndexer, and walk promotion chains. CreatePromotion
 * checks the starting building, tests the target footprint in both rotations against the buildings
 * on the map, decides whether the promotion ranks up and wraps the outcome in a PromotionContext.
 */
namespace President.Models.Defs
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    using UnityEngine;

    /// <summary>
    /// 建物の進化に関する情報
    /// ユーザレベルの条件がある
    /// </summary>
    [StaticSerializable]
    public class BuildingPromotionDef : Def<BuildingPromotionDef>, IStaticSerializable, IBelongsToBuilding, IHaveTargetBuilding, IHasPrice
    {
        /// <summary>
        /// この強化のタイプ
        /// 強化・成長
        /// </summary>
        [SerializableField("type", "成長のタイプ")]
        [TemporaryOptional]
        private BuildingPromotionType m_type;

        /// <summary>
        /// この成長を発動するのに必要なユーザレベル
        /// </summary>
        [SerializableField("levelId", "この成長を発動させるのに必要なユーザレベル")]
        private Def<LevelDef>.Ref m_level;

        /// <summary>
        /// 成長に使う建物の条件のリスト
        /// </summary>
        [SerializableField("buildingPromotionTriggers", "条件のリスト")]
        [Optional]
        private List<BuildingPromotionConditionModel> m_combines;

        /// <summary>
        /// 成長した時の建物(のレベル1)のマスターID
        /// </summary>
        [SerializableField("buildingParamId", "合成結果の建物")]
        private Def<BuildingParameterDef>.Ref m_to;

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingPromotionDef"/> class.
        /// </summary>
        public BuildingPromotionDef()
        {
        }

        /// <summary>
        /// Rotation orders tried by CreatePromotionOnSelf; each array is picked so that the
        /// building's current rotation comes first.
        /// </summary>
        private static readonly bool[] rotations = { false, true };
        private static readonly bool[] revRotations = { true, false };
        /// <summary>
        /// Shared empty material list returned by every single-combine promotion, so all of them
        /// hand out the same instance.
        /// </summary>
        private static readonly List<BuildingModel> empty = new List<BuildingModel>();

        /// <summary>
        /// Resolves through mainBuilding, which is null when there are no combines.
        /// </summary>
        BuildingDef IBelongsToBuilding.building { get { return this.mainBuilding.building; } }

        /// <summary>
        /// デシリアライザによりデシリアライズされるメソッド
        /// </summary>
        /// <param name="ctx">シリアライズコンテキスト</param>
        /// <param name="o">デシリアライズするオブジェクト</param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;

            object value = null;
            // type is optional; when it is absent, the field keeps the enum's default value.
            if (dict.TryGetValue("type", out value))
            {
                m_type = (BuildingPromotionType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(BuildingPromotionType), value);
            }

            value = dict["levelId"];
            m_level = new Def<LevelDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));

            // m_combines has no initializer, so an absent key leaves it null, and a present value
            // that is not a list also sets it to null. mainBuilding and materials treat both cases
            // as empty.
            if (dict.TryGetValue("buildingPromotionTriggers", out value))
            {
                var list = value as System.Collections.IList;
                if (list == null)
                {
                    m_combines = null;
                }
                else
                {
                    m_combines = new List<BuildingPromotionConditionModel>(list.Count);
                    for (int i = 0; i < list.Count; ++i)
                    {
                        var combine = (BuildingPromotionConditionModel)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingPromotionConditionModel), list[i]);
                        m_combines.Add(combine);
                    }
                }
            }

            value = dict["buildingParamId"];
            m_to = new Def<BuildingParameterDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));

            value = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(value), ctx);
            if (dict.TryGetValue("v", out value))
            {
                m_compatibleVersion = new XorInt(System.Convert.ToInt32(value), ctx);
            }
        }

        /// <summary>
        /// 成長タイプを返す
        /// </summary>
        public BuildingPromotionType type { get { return this.m_type; } }

        /// <summary>
        /// 進化のために必要なユーザレベル
        /// </summary>
        public LevelDef level { get { return this.m_level.Value; } }

        /// <summary>
        /// 進化のために必要な素材
        /// </summary>
        public List<ItemModel> items { get { return this.toParam.GetLevelUpItems().ToList(); } }

        /// <summary>
        /// 進化結果のLevelをUpさせるために必要なコイン
        /// </summary>
        public int needCoin { get { return this.toParam.levelUpCoin; } }

        /// <summary>
        /// 進化結果のLevelをUpさせるために必要なポイント
        /// </summary>
        public int needPoint { get { return this.toParam.levelUpPoint; } }

        /// <summary>
        /// 進化にかかる時間
        /// </summary>
        public ScalableTimeSpan needTime { get { return this.toParam.GetNeedTime(); } }

        /// <summary>
        /// 建物の高さ
        /// </summary>
        public int wallHeight { get { return this.toParam.height; } }

        /// <summary>
        /// 成長に使う建物の条件のリスト
        /// </summary>
        public List<BuildingPromotionConditionModel> combines { get { return this.m_combines; } }

        /// <summary>
        /// 合成後の建物情報を返す
        /// </summary>
        public BuildingParameterDef toParam { get { return this.m_to.Value; } }

        /// <summary>
        /// 合成後に切り替えられる建物情報を返す
        /// </summary>
        public BuildingDef to
        {
            // Returns the building that owns the target parameter, not the parameter itself;
            // toParam gives the parameter.
            get { return this.m_to.Value.building; }
        }

        /// <summary>
        /// ターゲットとなる建物情報を返す
        /// </summary>
        public BuildingDef target
        {
            get
            {
                return this.to;
            }
        }

        /// <summary>
        /// Built fresh on every read from the target parameter's level-up coin, point and item
        /// costs. Example: needCoin 1000, needPoint 5 and items [A×2] give PriceModel(1000, 0, 5,
        /// [A×2]).
        /// </summary>
        public PriceModel price
        {
            get
            {
                return new PriceModel(needCoin, 0, needPoint, this.items);
            }
        }

        /// <summary>
        /// Constant 1.0 that CreatePromotion uses as the minimum peopleRate for DEVELOPMENT
        /// promotions.
        /// </summary>
        public float promotionthreshold
        {
            get
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// Equals the number of combines, the starting building included.
        /// </summary>
        public float priority
        {
            get
            {
                return this.m_combines.Count;
            }
        }

        /// <summary>
        /// The first combine names the building that starts the promotion; the result is null when
        /// the list is null or empty.
        /// </summary>
        public BuildingParameterDef mainBuilding
        {
            get
            {
                if (this.m_combines.IsNullOrEmpty()) { return null; }
                return this.m_combines.First().building;
            }
        }

        /// <summary>
        /// Every combine after the first, or an empty list when there are none.
        /// </summary>
        public IEnumerable<BuildingPromotionConditionModel> materials
        {
            get
            {
                if (this.m_combines.IsNullOrEmpty()) { return new List<BuildingPromotionConditionModel>(); }
                return this.m_combines.Skip(1);
            }
        }

        /// <summary>
        /// 進化に必要な材料に対してハッシュを生成し、そのリストを返す。
        /// </summary>
        public List<string> GenerateHashes()
        {
            // Generate takes no argument, so this produces one newly generated hash per material,
            // and the list length equals the material count.
            return materials.Select(x => HashGenerator.defaultGenerator.Generate()).ToList();
        }

        /// <summary>
        /// 指定された建物作成に必要な情報を返す。
        /// </summary>
        /// <param name="building">欲しいBuilding。</param>
        /// <returns>指定された建物から進化できる情報。存在しない場合はnullを返す。</returns>
        public static BuildingPromotionDef Get(IHasBuildingParameter building)
        {
            // Only a building whose parameter has no next level can promote; otherwise the result
            // is null. When the building has several promotions, the first one from the index is
            // returned, whatever its type.
            if (building.buildingParam.GetNext() != null) { return null; }
            return Def<BuildingPromotionDef>.Indexer<BuildingIndexer>().Get<BuildingPromotionDef>(building.buildingParam.building).FirstOrDefault();
        }

        public static IEnumerable<BuildingPromotionDef> GetAll(BuildingDef building)
        {
            return Def<BuildingPromotionDef>.Indexer<BuildingIndexer>().Get<BuildingPromotionDef>(building);
        }

        public static BuildingPromotionDef GetRankUp(IHasBuildingParameter building)
        {
            if (building.buildingParam.GetNext() != null) { return null; }
            // Same level guard as Get, limited to RANKUP promotions.
            return Def<BuildingPromotionDef>.Indexer<BuildingIndexer>().Get<BuildingPromotionDef>(building.buildingParam.building).Where(x => x.type == BuildingPromotionType.RANKUP).FirstOrDefault();
        }

        public static IEnumerable<BuildingPromotionDef> GetPromotions(IHasBuildingParameter building)
        {
            // Same guard, but it yields an empty sequence and keeps only PROMOTION entries.
            if (building.buildingParam.GetNext() != null) { return Enumerable.Empty<BuildingPromotionDef>(); }
            return Def<BuildingPromotionDef>.Indexer<BuildingIndexer>().Get<BuildingPromotionDef>(building.buildingParam.building).Where(x => x.type == BuildingPromotionType.PROMOTION);
        }

        /// <summary>
        /// 全進化後の建物リストを返す
        /// 第一進化・第二進化・第三進化を返す
        /// 引数のbuildingによって、返ってくる建物のleveが違うので注意
        /// </summary>
        public static List<BuildingDef> GetAllPromoteBuilding(BuildingDef building)
        {
            // Breadth-first walk: results grows while the loop runs, so each newly added building
            // is visited in turn, and Contains stops a building from being added twice. The
            // starting building stays first. Example: with A→B and B→C, [A] becomes [A, B] at i =
            // 0 and [A, B, C] at i = 1. Visiting C at i = 2 adds nothing, and the loop ends.
            var results = new List<BuildingDef>() { building };
            for (int i = 0; results.Count > i; i++)
            {
                var result = results[i];
                var buildings = Def<BuildingPromotionDef>.Indexer<BuildingIndexer>().Get<BuildingPromotionDef>(result).Select(p => p.to).Where(pb => !results.Contains(pb));
                results.AddRange(buildings);
            }
            return results;
        }

        /// <summary>
        /// <para>指定された建物に進化があれば、すべての進化を踏破したあとの建物の情報を返します。</para>
        /// <para>もし、進化できなければ引数でもらった建物を返します</para>
        /// </summary>
        /// <param name="building">調べたい建物モデル</param>
        /// <returns>踏破した後の建物モデル</returns>
        public static BuildingDef GetLastPromoteBuilding(BuildingDef building)
        {
            BuildingPromotionDef promotion;

            // Follows only the first promotion at each step until a building has none; a building
            // with no promotions is returned unchanged.
            while ((promotion = GetAll(building).FirstOrDefault()) != null)
            {
                building = promotion.to;
            }

            return building;
        }

        /// <summary>
        /// 指定された建物へ繋がる進化の情報を得る。
        /// </summary>
        /// <param name="building">欲しい建物。</param>
        /// <returns>指定された建物へ繋がる進化の情報。</returns>
        public static IEnumerable<BuildingPromotionDef> GetTarget(BuildingDef building)
        {
            // Reverse lookup that returns the promotions whose target is the given building.
            return Def<BuildingPromotionDef>.Indexer<TargetBuildingIndexer>().GetTarget<BuildingPromotionDef>(building);
        }

        /// <summary>
        /// 進化を生成する
        /// </summary>
        /// <param name="buildings">建物リスト</param>
        /// <param name="building">進化させる建物</param>
        /// <returns>進化</returns>
        public PromotionContext CreatePromotion(Buildings buildings, BuildingModel building)
        {
            // Returns null unless the building holds the main parameter, is completed, is not
            // already pending promotion or removal, and has no happening effect.
            if (building.buildingParam != this.mainBuilding)
            {
                return null;
            }
            if (!building.completed)
            {
                return null;
            }
            if (building.toBePromotedOrRemoved)
            {
                return null;
            }
            if (building.hasHappeningEffect)
            {
                return null;
            }

            // c is the rotation the matched shape was tested with, and models holds the material
            // buildings, or null when no shape matched.
            var result = this.CreatePromotionOnSelf(buildings, building);
            var c = result.first;
            var models = result.second;
            // Without matched materials there is no rank-up. DEVELOPMENT promotions also need
            // people: the main building and each material must either receive no people or have a
            // peopleRate of at least 1.0. Example: a DEVELOPMENT whose main building receives
            // people at rate 0.8 gives rankedUp false, while any other type ranks up as soon as
            // the shape matches.
            bool rankedUp = models != null &&
                /*発展の場合ピープル領地Per時は進化しない*/
                    (this.type != BuildingPromotionType.DEVELOPMENT || (!building.ReceivePeople() || building.peopleRate >= this.promotionthreshold) && models.All(x => !x.ReceivePeople() || x.peopleRate >= this.promotionthreshold));

            // A context is returned even when rankedUp is false. The rotation passed is
            // building.rotation XOR c. A single-combine promotion gives false, since the rotation
            // is XORed with itself. A failed match keeps building.rotation, and a match with c
            // true inverts it.
            return new PromotionContext(this, building, models, building.rotation ^ c, rankedUp);
        }

        public STuple<bool, List<BuildingModel>> CreatePromotionOnSelf(Buildings buildings, BuildingModel building)
        {
            // A single combine means the building promotes alone: there is no shape test, the
            // shared empty list serves as the materials, and c equals the building's rotation.
            if (this.m_combines != null && this.m_combines.Count == 1)
            {
                return STuple.Create(building.rotation, BuildingPromotionDef.empty);
            }

            List<BuildingModel> models = null;
            // Tries the building's current rotation first, then the other one, and returns the
            // first that fits.
            foreach (var c in !building.rotation ? BuildingPromotionDef.rotations : BuildingPromotionDef.revRotations)
            {
                if (this.TestShape(buildings, building, c, out models))
                {
                    return STuple.Create(c, models);
                }
            }

            // Neither rotation fitted, so the materials are null, which CreatePromotion treats as
            // no rank-up.
            return STuple.Create(false, (List<BuildingModel>)null);
        }

        /// <summary>
        /// Anchors the target's temporary shape, rotated when rotateNext is true, at the starting
        /// building's position. Each combine, in order, must find a building at that position plus
        /// its offset. That building must pass IsValid, belong to the same user and lie wholly
        /// inside the shape; any failure rejects this rotation.
        /// </summary>
        private bool TestShape(Buildings buildings, BuildingModel building, bool rotateNext, out List<BuildingModel> models)
        {
            models = null;
            List<BuildingModel> buildingList = new List<BuildingModel>();
            HashSet<Vector2> usedPositions = new HashSet<Vector2>();
            Vector2 origin = building.pos;
            RectArea shape = new RectArea(origin, this.to.GetTemporary().GetShape(rotateNext));

            foreach (var combine in this.m_combines)
            {
                BuildingModel buildingAt = buildings.GetAt(origin + combine.pos);
                if (buildingAt == null || !combine.IsValid(buildingAt) || (buildingAt.user.id != building.user.id || !shape.Contains(BuildingGeometryExtensions.GetArea((IBuildingModel)buildingAt))))
                {
                    return false;
                }

                foreach (Vector2 pos in BuildingGeometryExtensions.GetArea((IBuildingModel)buildingAt))
                {
                    // A cell that is already claimed means two combines matched the same or
                    // overlapping buildings, which rejects the shape.
                    if (!usedPositions.Add(pos))
                        return false;
                }

                buildingList.Add(buildingAt);
            }

            // The first combine's building is left out, so models holds only the material
            // buildings.
            models = buildingList.Skip(1).ToList();

            return true;
        }

        private static bool MatchShape(RectArea shape, IEnumerable<RectArea> shapes)
        {
            // True when every area lies inside shape, and also when shapes is empty.
            return shapes.All(x => shape.Contains(x));
        }
    }

    /// <summary>
    /// 建物の成長に使うために必要な建物情報を持ったクラス
    /// </summary>
    public class BuildingPromotionConditionModel : IHasBuildingParameter
    {
        /// <summary>
        /// 建物のID
        /// </summary>
        [SerializableField("buildingParamId", "建物")]
        private Def<BuildingParameterDef>.Ref m_buildingParam;

        /// <summary>
        /// 成長を発動する建物から見たX方向のオフセット
        /// マスターデータを確認してください
        /// </summary>
        [SerializableField("offsetX", "合成を発動する建物から見たオフセット")]
        private XorInt m_offsetX;

        /// <summary>
        /// 成長を発動する建物から見たY方向のオフセット
        /// マスターデータを確認してください
        /// </summary>
        [SerializableField("offsetY", "合成を発動する建物から見たオフセット")]
        private XorInt m_offsetY;

        /// <summary>
        /// 成長に使う建物パラメータを返す。
        /// </summary>
        BuildingParameterDef IHasBuildingParameter.buildingParam { get { return this.building; } }

        /// <summary>
        /// 成長に使う建物IDを返す。
        /// </summary>
        public BuildingParameterDef building { get { return this.m_buildingParam.Value; } }

        /// <summary>
        /// 成長に使う建物のオフセットを返す。
        /// </summary>
        public Vector2 pos { get { return new Vector2(this.m_offsetX, this.m_offsetY); } }

        /// <summary>
        /// A building satisfies a combine only when it has the exact parameter, is unlocked and
        /// completed, and is not pending promotion or removal.
        /// </summary>
        public bool IsValid(BuildingModel building)
        {
            return building.buildingParam == this.building && !building.IsLocked() && building.completed && !building.toBePromotedOrRemoved;
        }
    }
}
