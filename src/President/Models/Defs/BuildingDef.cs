/*
 * Holds the static definition of one building type. Deserialize fills its fields from a
 * string-keyed dictionary, and the properties combine them with other definitions (building type,
 * theme, mining, parameters) and with the current session. Most flags come from the
 * BuildingTypeDef that the type reference resolves to, while name, movability and buyable counts
 * also read Session.current. The asset methods turn the sprite data into material and prefab
 * locations, choosing road, waterway, under-construction or finished art, and cache each result
 * per definition under a bit-packed key. GetRequiredAssets lists the combinations a placed
 * building can need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using IO = System.IO;

using President.Models.Skills;
using President.Models.Skills.Passive;

namespace President.Models.Defs {
	[StaticSerializable]
	public class BuildingDef : Def<BuildingDef>, IHasValidatables, IStaticSerializable, IHasBuildingDef, IHasPrice, IHasShape {
		#region フィールド
		[SerializableField ("name", "建物名")]
		protected TranslateModel m_name;
		[SerializableField ("description", "説明")]
		[Optional]
		protected TranslateModel m_description;
		[SerializableField ("themeId", "雰囲気")]
		protected Def<ThemeDef>.Ref m_theme;
		[SerializableField ("buildingTypeId", "タイプ(影響等の計算に使う)")]
		protected Def<BuildingTypeDef>.Ref m_type;
		[SerializableField ("shapeX", "サイズ")]
		protected XorInt m_shapeX;
		[SerializableField ("shapeY", "サイズ")]
		protected XorInt m_shapeY;
		[SerializableField ("cost", "建物制限にかかるコスト")]
		protected XorInt m_cost;
		[SerializableField ("stockCost", "デッキ設定時に発生するコスト")]
		[Optional]
		protected XorInt m_stockCost;
		[SerializableField ("stars", "レア度")]
		[Optional]
		protected XorInt m_stars;
		[SerializableField ("isSpecial")]
		protected bool m_isSpecial;
		[SerializableField ("canMulti")]
		[TemporaryOptional]
		protected bool m_canMulti = true;
		[SerializableField ("soundName", "タップしたときの音声名")]
		protected TranslateModel m_sound;
		[SerializableField ("fileName", "スプライト名")]
		protected GraphicsResourceRepresentation m_image;
		[Optional]
		[SerializableField ("activeSkill", "アクティブスキル")]
		protected BuildingActiveSkill m_activeSkill;
		[SerializableField ("passiveSkills", "パッシブスキル")]
		[Optional]
		protected List<BuildingPassiveSkill> m_passiveSkills = new List<BuildingPassiveSkill>();
		[SerializableField ("placableTypeInfo", "置けるTileTypeリスト")]
		[TemporaryOptional]
		protected List<Def<FieldTypeDef>.Ref> m_placableFieldType;
		#endregion

		BuildingDef IHasBuildingDef.def { get { return this; } }

		#region デシリアライズ
		/// <summary>
		/// Each deserializer is fetched from ObjSerializer on first access and kept in a static
		/// field shared by every BuildingDef.
		/// </summary>
		private static Func<SerializationContext, Type, object, object> m_activeSkillDeserializer;
		private static Func<SerializationContext, Type, object, object> activeSkillDeserializer {
			get { return m_activeSkillDeserializer ?? (m_activeSkillDeserializer = ObjSerializer.GetDeserializer(typeof(BuildingActiveSkill))); }
		}
		private static Func<SerializationContext, Type, object, object> m_passiveSkillsDeserializer;
		private static Func<SerializationContext, Type, object, object> passiveSkillsDeserializer {
			get { return m_passiveSkillsDeserializer ?? (m_passiveSkillsDeserializer = ObjSerializer.GetDeserializer (typeof(List<BuildingPassiveSkill>))); }
		}

		/// <summary>
		/// Required keys are read with the indexer, so a missing one throws KeyNotFoundException:
		/// name, themeId, buildingTypeId, shapeX, shapeY, cost, isSpecial, soundName, fileName and
		/// id. Optional keys go through TryGetValue and, when absent, leave the field at its
		/// initializer. As a result canMulti stays true and passiveSkills stays an empty list.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o) {
			var m = o as Dictionary<string, object>;
			object value = null;
			value = m["name"];
			m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), value);
			if (m.TryGetValue ("description", out value)) {
				m_description = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), value);
			}
			value = m["themeId"];
			// Theme and type are stored as Refs that hold only the id; they are resolved later
			// through Value.
			m_theme = new Def<ThemeDef>.Ref (new XorInt (Convert.ToInt32 (value), ctx));
			value = m["buildingTypeId"];
			m_type = new Def<BuildingTypeDef>.Ref (new XorInt (Convert.ToInt32 (value), ctx));
			value = m["shapeX"];
			m_shapeX = new XorInt (Convert.ToInt32 (value), ctx);
			value = m["shapeY"];
			m_shapeY = new XorInt (Convert.ToInt32 (value), ctx);
			value = m["cost"];
			m_cost = new XorInt (Convert.ToInt32 (value), ctx);
			if (m.TryGetValue ("stockCost", out value)) {
				m_stockCost = new XorInt (Convert.ToInt32 (value), ctx);
			}
			if (m.TryGetValue ("stars", out value)) {
				m_stars = new XorInt (Convert.ToInt32 (value), ctx);
			}
			value = m["isSpecial"];
			m_isSpecial = Convert.ToBoolean (value);
			if (m.TryGetValue ("canMulti", out value)) {
				m_canMulti = Convert.ToBoolean (value);
			}
			value = m["soundName"];
			m_sound = (TranslateModel)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(TranslateModel), value);
			value = m["fileName"];
			m_image = (GraphicsResourceRepresentation)ObjSerializer.DeserializeIObjSerializable (ctx, typeof(GraphicsResourceRepresentation), value);
			if (m.TryGetValue ("activeSkill", out value)) {
				m_activeSkill = (BuildingActiveSkill)ObjSerializer.DeserializeObject (ctx, typeof(BuildingActiveSkill), value);
			}
			if (m.TryGetValue ("passiveSkills", out value)) {
				// A present key whose value is not a list, such as a null, sets the list to null
				// rather than to an empty list.
				var list = value as System.Collections.IList;
				if (list == null) {
					m_passiveSkills = null;
				} else {
					m_passiveSkills = new List<BuildingPassiveSkill> (list.Count);
					for (var i = 0; i < list.Count; ++i) {
						var skill = (BuildingPassiveSkill)ObjSerializer.DeserializeObject (ctx, typeof(BuildingPassiveSkill), list [i]);
						m_passiveSkills.Add (skill);
					}
				}
			}
			if (m.TryGetValue ("placableTypeInfo", out value)) {
				var list = value as System.Collections.IList;
				if (list == null) {
					m_placableFieldType = null;
				} else {
					m_placableFieldType = new List<Def<FieldTypeDef>.Ref> (list.Count);
					for (var i = 0; i < list.Count; ++i) {
						// Each entry is a bare field type id converted to int, so [1, 3] yields
						// two Refs.
						var fieldType = new Def<FieldTypeDef>.Ref (new XorInt (Convert.ToInt32 (list [i]), ctx));
						m_placableFieldType.Add (fieldType);
					}
				}
			}
			// id and the optional version v are read last, after every other field.
			value = m["id"];
			m_id = new XorInt (Convert.ToInt32 (value), ctx);
			if (m.TryGetValue ("v", out value)) {
				m_compatibleVersion = new XorInt (Convert.ToInt32 (value), ctx);
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 名前
		/// </summary>
		public string name {
			// For a mining building with a live session, the name follows mining progress. It is
			// the level matching the stored depth, or the depth-0 level when the session has no
			// mining record for it yet. Otherwise the translated m_name is returned.
			get {
				if (isMining && Session.current != null && Session.current.minings != null) {
					var mining = Session.current.minings.Get (MiningDef.Get (this));
					if (mining != null) {
						var level = MiningDef.Get (this).GetLevel (mining.depth);
						return level.name;
					} else {
						return MiningLevelDef.GetByDepth (MiningDef.Get (this), 0).name;
					}
				} else {
					return m_name;
				}
			}
		}

		/// <summary>
		/// 紹介文
		/// </summary>
		public string description {
			get { return m_description; }
		}

		/// <summary>
		/// 雰囲気ID
		/// </summary>
		public ThemeDef theme { get { return m_theme.Value; } }

		/// <summary>
		/// タイプID
		/// </summary>
		public int typeId { get { return m_type.id; } }

		/// <summary>
		/// タイプ
		/// </summary>
		public BuildingTypeDef type { get { return m_type.Value; } }

		public TemporaryBoundBuilding GetTemporary () {
			return new TemporaryBoundBuilding (this);
		}

		/// <summary>
		/// 幅・高さ
		/// </summary>
		public Vector2 shape {
			// Width comes from shapeX and height from shapeY, so 2 and 3 give (2, 3).
			get { return new Vector2 (m_shapeX, m_shapeY); }
		}

		/// <summary>
		/// A building's pos is the lowest corner of its shape (see BuildingGeometryExtensions.GetArea),
		/// so the site's origin lies at no offset from it.
		/// </summary>
		public Vector2 siteOrigin {
			get { return Vector2.zero; }
		}

		/// <summary>
		/// 建物制限に使うコスト
		/// </summary>
		public int cost {
			get { return m_cost; }
		}

		/// <summary>
		/// デッキ設定時に発生するコスト
		/// </summary>
		public int stockCost {
			get { return m_stockCost; }
		}

		/// <summary>
		/// 参照範囲
		/// </summary>
		public int supplierRange{
			// A fixed value, not read from the definition data.
			get{ return 1000; }
		}

		/// <summary>
		/// レア度
		/// </summary>
		public int stars {
			get { return m_stars; }
		}

        /// <summary>
        /// 特殊
        /// </summary>
        public bool isSpecial {
            get { return m_isSpecial; }
        }

		/// <summary>
		/// 複数設置できるかどうか
		/// </summary>
		public bool canMulti {
			get { return m_canMulti; }
		}

		/// <summary>
		/// 音声名
		/// </summary>
		public string sound {
			get { return m_sound; }
		}

		/// <summary>
		/// イメージ
		/// </summary>
		public GraphicsResourceRepresentation image {
			get { return m_image; }
		}

		/// <summary>
		/// アクティブスキル
		/// </summary>
		public BuildingActiveSkill activeSkill {
			get { return m_activeSkill; }
		}

        /// <summary>
        /// パッシブスキル
        /// </summary>
        public List<BuildingPassiveSkill> passiveSkills {
            get { return m_passiveSkills; }
        }

        /// <summary>
        /// 設置可能な地形のリスト
        /// </summary>
        public List<FieldTypeDef> placableFieldType {
			// Builds a new list on each call by resolving every stored Ref. A missing
			// placableTypeInfo yields an empty list, not null.
			get { return m_placableFieldType == null ? Enumerable.Empty<FieldTypeDef> ().ToList () :  m_placableFieldType.Select (x => x.Value).ToList (); }
		}

		/// <summary>
		/// 旗かどうか
		/// </summary>
		public bool isFlag { get { return type.isFlag; } }

		/// <summary>
		/// 共用施設かどうか
		/// </summary>
		public bool shared { get { return type.isShared; } }

		public List<BuildingDeleteItemDef> needItems {
			get { return BuildingDeleteItemDef.GetBuilding (this).ToList (); }
		}

		public bool isMining {
			// A building counts as mining when MiningDef has an entry for it; name and miningItems
			// both branch on this.
			get { return MiningDef.Get (this) != null; }
		}

		public List<ItemDef> miningItems {
			get { return isMining ? MiningDef.Get (this).miningItems : Enumerable.Empty<ItemDef> ().ToList ();}
		}

		/// <summary>
		/// 移動可能かどうか
		/// </summary>
		public bool isMoveable {
			// The conditional binds looser than &&, so this reads (isHead && isMulti) ? false :
			// isMoveable. A head building cannot move in a multi session, and Session.current is
			// only touched when the type is a head.
			get { return type.isHead && Session.current.isMulti ? false : type.isMoveable; }
		}

		/// <summary>
		/// Only the first price component is set, from the coin value of a temporary building made
		/// from this definition; the other two are zero.
		/// </summary>
		public PriceModel price { get { return new PriceModel (this.GetTemporary ().GetCoin (), 0, 0); } }

		/// <summary>
		/// 連続で置けるかどうか
		/// </summary>
		public bool canPlaceContinuously { get { return this.type.continuable; } }
		/// <summary>
		/// 道かどうか
		/// </summary>
		public bool isRoad { get { return type.isRoad && !isBridge && !isWaterway; } }
		/// <summary>
		/// 道的なものかどうか
		/// </summary>
		public bool isKindOfRoad { get { return isRoad || isBridge || isWaterway; } }
		/// <summary>
		/// 線路かどうか
		/// </summary>
		public bool isRail { get { return id == 162; } }
		/// <summary>
		/// 橋かどうか
		/// </summary>
		public bool isBridge { get { return type.isBridge; } }
		/// <summary>
		/// 水路かどうか
		/// </summary>
		public bool isWaterway { get { return type.isWater; } }

		public bool isObject {
			get { return type.isObject; }
		}

		/// <summary>
		/// 固定で持ってくる施設か
		/// </summary>
		public bool isBuyoutSupplier {
			get { return type.isBranch || type.isHead; }
		}

		/// <summary>
		/// 搬入可能な施設か
		/// </summary>
		public bool isStorable { get { return type.storable; } }
		public bool isReleasable { get { return this.NeedItem (); } }
		public bool isTrainingBuilding { get { return BuildingProductItemExtension.GetProductItems(this.GetDefaultParam ()).Any(p => p.item.isAttacker); } }

		private SpriteRepresentation m_icon;
		/// <summary>
		/// アイコンスプライト
		/// </summary>
		public SpriteRepresentation icon {
			// Built once from the image's lower-left name and cached on the instance.
			get { return m_icon ?? (m_icon = SpriteRepresentation.Building (image.lowerLeftName)); }
		}

		public override IEnumerable<IValidatable> validatables {
			// Cast is deferred, so a passive skill that is not an IValidatable throws
			// InvalidCastException only when the sequence is enumerated.
			get { return this.passiveSkills.Cast<IValidatable>(); }
		}
		#endregion

		public override void Validate () {
			var lastParam = this.lastParam;
			for (var i = this.defaultParam.level; i <= lastParam.level; ++i) {
				var sameLevelOriginalItemDefs = Def<BuildingParameterDef>.GetAll().Where(x => {
					return x.building == this && x.level == i;
				});
			}

            var androidPath = IO.Path.Combine (Application.dataPath, "../../ExternalResources/a/BuildingIcon/");
			var attackReportDefense = this.passiveSkills.Select (x => x as AttackReportDefenseBuildingPassiveSkill).NotNull ()
				.SelectMany (x => x.GetCustomSkillParam<AttackReportDefenseBuildingPassiveSkill.AttackReportDefenseBuildingSkillParam> ().defenseTypes);
		}

		/// <summary>
		/// The regex splits the name into a 2-character prefix, a 2-character second part, a
		/// middle, one dropped character and a 4-character tail. Only when the second part is "pd"
		/// is that dropped character replaced by type; for example "aa_pd_shop0_001" with type "3"
		/// gives "aa_pd_shop3_001". A name that does not match leaves Groups[2] empty, so it is
		/// returned unchanged.
		/// </summary>
		public string GetGenerateBuildingSpriteName(string type, bool rotation, bool isLower) {
			var imageName = image.GetName (rotation, isLower);

			var raw = new Regex ("^(.{2})_(.{2})_(.*).{1}(.{4})$");
			var match = raw.Match (imageName);
			if (!match.Groups [2].ToString ().StartsWith ("pd"))
				return imageName;
			return match.Groups [1] + "_" + match.Groups [2] + "_" + match.Groups [3] + type + match.Groups [4];
		}

		private string GetNormalAssetName(bool rotation, int level, bool isLower) {
			// Buildings whose default parameter has a generate item get a per-level sprite, with
			// level 0 mapped to the suffix "1". Other buildings use the plain image name at every
			// level.
			if (this.defaultParam.HasGenerateItem ())
				return GetGenerateBuildingSpriteName ((level + 1).ToString (), rotation, isLower);
			else
				return  image.GetName (rotation, isLower);
		}

		/// <summary>
		/// Per-instance cache of material locations; entries are never removed.
		/// </summary>
		private Dictionary<int, AssetLocation> m_materialAssets = new Dictionary<int, AssetLocation>();
		public AssetLocation GetMaterialAsset (bool completed, bool rotation, int level, bool isLower) {
			AssetLocation ret = null;
			// Cache key packs completed in bit 0, rotation in bit 1, isLower in bit 2 and level
			// from bit 3.
			int index = (completed ? 1 : 0) + (rotation ? 2 : 0) + (isLower ? 4 : 0) + (level << 3);
			// For example, completed, not rotated, lower, level 2 gives 1 + 4 + 16 = 21. The first
			// request builds the location and later requests with the same key reuse it.
			if (!m_materialAssets.TryGetValue (index, out ret))
				m_materialAssets [index] = ret = _GetMaterialAsset (completed, rotation, level, isLower);
			return ret;
		}
		private AssetLocation _GetMaterialAsset (bool completed, bool rotation, int level, bool isLower) {
			// Roads and bridges share the road material and waterways one fixed material.
			// Unfinished buildings get a still image chosen by footprint, and finished ones their
			// own per-level art. Connectivity plays no part here, unlike in the base asset.
			if (isRoad || isBridge)
				return AssetLocation.MaterialBundle("BuildingMaterial", image.GetRoadMaterialName (isLower));
			else if (isWaterway)
				return AssetLocation.MaterialBundle ("BuildingMaterial", "CB_rv_AllSet_B_01_001");
			else {
				if (!completed) {
					var shape = this.GetTemporary ().GetRawShape ();
					// The still-image key packs the raw shape as x * 10 + y, so a 2 by 3 footprint
					// looks up 23.
					return AssetLocation.MaterialBundle("BuildingMaterial", Singleton<ConstantBuildingImages>.Instance.GetStill ((int)(shape.x * 10 + shape.y)).GetName (rotation, isLower));
				} else {
					return AssetLocation.MaterialBundle("BuildingMaterial", GetNormalAssetName (rotation, level, isLower));
				}
			}
		}
		private string RoadAssetName(int connectivity, bool isLower) {
			return image.GetRoadName (connectivity, isLower);
		}
		private string WaterwayAssetName(int connectivity, bool isLower) {
			return Singleton<ConstantBuildingImages>.Instance.GetWaterway (connectivity).GetName(false, isLower);
		}
		private string BrokenAssetName(Vector2 shape, bool rotate, bool isLower) {
			return Singleton<ConstantBuildingImages>.Instance.GetBroken(new [] { (int)shape.x, (int)shape.y }).GetName(rotate, isLower);
		}

		public SpriteRepresentation GetBrokenIcon() {
			var shape = this.GetTemporary ().GetRawShape ();
			return SpriteRepresentation.Building (Singleton<ConstantBuildingImages>.Instance.GetBroken(new [] { (int)shape.x, (int)shape.y }).lowerLeftName);
		}

		/// <summary>
		/// Per-instance cache of prefab locations, keyed like the material cache but with
		/// connectivity added; entries are never removed.
		/// </summary>
		private Dictionary<int, AssetLocation> m_baseAssets = new Dictionary<int, AssetLocation>();
		public AssetLocation GetBaseAsset(bool completed, bool rotation, int level, bool isLower, int roadConnectivity = 0, int waterwayConnectivity = 0) {
			// Bits 2 to 5 hold road connectivity and bits 6 to 9 waterway connectivity, so each
			// must be 0 to 15 or it spills into the next field; isLower is bit 10 and level starts
			// at bit 11.
			int index = (completed ? 1 : 0) + (rotation ? 2 : 0) + (roadConnectivity << 2) + (waterwayConnectivity << 6) + (isLower ? 1 << 10 : 0) + (level << 11);
			// For example, completed, rotated, road connectivity 5, waterway 0, upper, level 0
			// gives 1 + 2 + 20 = 23.
			AssetLocation ret = null;
			if (!m_baseAssets.TryGetValue (index, out ret))
				m_baseAssets [index] = ret = _GetBaseAsset (completed, rotation, level, isLower, roadConnectivity, waterwayConnectivity);
			return ret;
		}
		private AssetLocation _GetBaseAsset(bool completed, bool rotation, int level, bool isLower, int roadConnectivity = 0, int waterwayConnectivity = 0) {
			// Same branching as the material, except that roads and bridges pick a prefab by road
			// connectivity and waterways by waterway connectivity.
			if (isRoad || isBridge)
				return AssetLocation.PrefabBundle("BuildingBase", RoadAssetName (roadConnectivity, isLower));
			else if (isWaterway)
				return AssetLocation.PrefabBundle("BuildingBase", WaterwayAssetName(waterwayConnectivity, isLower));
			else {
				if (!completed) {
					var shape = this.GetTemporary ().GetRawShape ();
					return AssetLocation.PrefabBundle("BuildingBase", Singleton<ConstantBuildingImages>.Instance.GetStill ((int)(shape.x * 10 + shape.y)).GetName (rotation, isLower));
				} else {
					return AssetLocation.PrefabBundle("BuildingBase", GetNormalAssetName (rotation, level, isLower));
				}
			}
		}

		/// <summary>
		/// Broken art is chosen by the raw shape of a temporary building, so a 2 by 2 footprint
		/// asks for broken image [2, 2].
		/// </summary>
		public AssetLocation GetBrokenMaterialAsset(bool rotation, bool isLower) {
			return AssetLocation.MaterialBundle ("BuildingMaterial", BrokenAssetName(this.GetTemporary().GetRawShape(), rotation, isLower));
		}

		public AssetLocation GetBrokenBaseAsset(bool rotation, bool isLower) {
			return AssetLocation.PrefabBundle ("BuildingBase", BrokenAssetName(this.GetTemporary().GetRawShape(), rotation, isLower));
		}
		public IEnumerable<STuple<AssetLocation, AssetLocation>> GetRequiredAssets(bool rotation, bool isLower) {
			// The iterator is lazy: nothing is resolved or cached until it is enumerated.
			// Generating buildings need finished art for levels 0 to 4, which is five pairs. All
			// others need level 0 for each connectivity from 0 to 15, which is sixteen pairs
			// sharing one cached material.
			if (this.defaultParam.HasGenerateItem ()) {
				foreach (var i in new [] { 0, 1, 2, 3, 4 }) {
					yield return STuple.Create (
						GetBaseAsset (true, rotation, i, isLower),
							GetMaterialAsset (true, rotation, i, isLower)
					);
				}
			} else {
				foreach (var i in new [] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }) {
					// The same i is passed as both road and waterway connectivity; at most one of
					// them is read, depending on whether the building is a road, a bridge or a
					// waterway.
					yield return STuple.Create(
						GetBaseAsset (true, rotation, 0, isLower, i, i),
						GetMaterialAsset (true, rotation, 0, isLower)
					);
				}
			}
		}

		/// <summary>
		/// 初期値を格納したBuildingParameteDef
		/// </summary>
		public BuildingParameterDef defaultParam {
			get { return BuildingParameterDef.GetDefault (this); }
		}
		/// <summary>
		/// 最大レベルを格納したBuildingParameteDef
		/// </summary>
		public BuildingParameterDef lastParam {
			get { return BuildingParameterDef.GetLast (this); }
		}
		/// <summary>
		/// 設置個数保証制かかどうか
		/// </summary>
		public bool hasBuyableLimit {
			// Requires Session.current and its user to be set.
			get { return Session.current.user.HasBuyableLimit (this, Session.current, null); }
		}
		/// <summary>
		/// 設置個数保証数
		/// </summary>
		public int buyableLimit {
			get { return LevelBuildingGroupDef.GetBuyableNum ((IHasBuildingDef)this, Session.current.user.level); }
		}
		/// <summary>
		/// デッキ準備画面で設置できる個数
		/// </summary>
		public int buyableCount {
			get {
				// Without a buyable limit the count is 1.
				if (hasBuyableLimit)
					return Session.current.user.GetBuyableNum (this, Session.current, null);
				else
					return 1;
			}
		}

		/// <summary>
		/// 救援できる事件の建物かどうかを返します
		/// </summary>
		public bool IsRescuableHappening(HappeningType type) {
			// Only a HappeningBuildingActiveSkill listing the given type can rescue; any other
			// skill, or no active skill, returns false.
			if (this.activeSkill is HappeningBuildingActiveSkill) {
				var happeningBuildingActiveSkill = this.activeSkill as HappeningBuildingActiveSkill;
				return happeningBuildingActiveSkill.skillParam.happeningTypes.Contains (type);
			}
			return false;
		}
	}
}
