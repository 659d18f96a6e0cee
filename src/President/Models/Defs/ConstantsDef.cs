/*
 * Holds the game's global tuning constants, loaded from a key/value table into one definition
 * object. Most numbers are kept as XorFloat or XorInt and turned into plain float or int through
 * the conversions those types provide. Definition links are kept as Def<T>.Ref ids and resolved
 * only when a property is read. IStaticSerializable.Deserialize fills every field from a
 * Dictionary<string, object> built for this type. IDeserializationHandler.OnDeserialize then
 * builds the badge-exclusion lookup set from the list that Deserialize loaded. Instance returns
 * the definition with id 1, or a default-initialised object when SafeGet returns null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Defs
{

	/// <summary>
	/// Each key read in Deserialize below matches the name given in the field's SerializableField
	/// attribute, so renaming a key means changing both places. Fields marked Optional or
	/// TemporaryOptional are read with TryGetValue and keep their initializer when the key is
	/// absent. All other serialized fields are read with the dictionary indexer, so a missing key
	/// throws KeyNotFoundException.
	/// </summary>
	[StaticSerializable]
	public class ConstantsDef : Def<ConstantsDef>, IStaticSerializable, IDeserializationHandler
	{
		/// <summary>
		/// A pair of a support-rate threshold and an effect coefficient, exposed as floats. Neither
		/// Deserialize nor any member of ConstantsDef below reads or fills it.
		/// </summary>
		public class Rank
		{
			[SerializableField("threshold", "ランクが変動する支持率閾値")]
			protected XorFloat m_threshold;

			[SerializableField("effect", "効果係数")]
			protected XorFloat m_effect;

			/// <summary>
			/// Relies on the implicit conversion from XorFloat to float, as do the other float
			/// getters in this file; effect below works the same way.
			/// </summary>
			public float threshold { get { return m_threshold; } }

			public float effect { get { return m_effect; } }
		}

		/// <summary>
		/// Replaced as a whole by Deserialize when "colorSettings" is present. Otherwise this
		/// instance keeps the initializer values of every member of ColorSettings.
		/// </summary>
		[Optional, SerializableField("colorSettings")]
		public ColorSettings colorSettings = new ColorSettings();
		/// <summary>
		/// Loaded through ObjSerializer.DeserializeImpl rather than a hand-written reader, so its
		/// members are filled from their SerializableField attributes. Its colour defaults pair
		/// white for each base colour with black for the matching Add colour, and each Mono value
		/// defaults to 0.
		/// </summary>
		public class ColorSettings
		{
			[SerializableField("normalColorMono")]
			public float normalColorMono = 0.0f;
			[SerializableField("roadColorMono")]
			public float roadColorMono = 0.0f;
			[SerializableField("bgColorMono")]
			public float bgColorMono = 0.0f;

			[SerializableField("normalColor")]
			public ColorModel normalColor = new ColorModel(Color.white);
			[SerializableField("normalColorAdd")]
			public ColorModel normalColorAdd = new ColorModel(Color.black);

			[SerializableField("roadColor")]
			public ColorModel roadColor = new ColorModel(Color.white);
			[SerializableField("roadColorAdd")]
			public ColorModel roadColorAdd = new ColorModel(Color.black);

			[SerializableField("bgColor")]
			public ColorModel bgColor = new ColorModel(Color.white);
			[SerializableField("bgColorAdd")]
			public ColorModel bgColorAdd = new ColorModel(Color.black);
		}

		[SerializableField("pickupCategorySpriteName", "ショップのピックアプカテゴリで使用するスプライト名")]
		private TranslateModel m_pickupCategorySpriteName;

		/// <summary>
		/// The initializer value 400 stays in effect unless the table supplies
		/// "initialZoomInAttack".
		/// </summary>
		[TemporaryOptional, SerializableField("initialZoomInAttack")]
		private XorFloat m_initialZoomInAttack = 400f;

		[SerializableField("peopleSpeedMinPeople")]
		private XorFloat m_peopleSpeedMinPeople;

		[SerializableField("peopleSpeedMaxPeople")]
		private XorFloat m_peopleSpeedMaxPeople;

		[SerializableField("peopleSpeedMinTime")]
		private XorFloat m_peopleSpeedMinTime;

		[SerializableField("peopleSpeedMaxTime")]
		private XorFloat m_peopleSpeedMaxTime;

		[SerializableField("supportBias", "支持率の計算に用いる下駄")]
		private XorFloat m_supportBias;

		[SerializableField("troubleInterval", "ハプニングの起こるインターバル")]
		private XorFloat m_troubleInterval;

		[SerializableField("coinToGoldRate", "ゴールドでコインを買うレート(課金実装したらそちらのテーブル参照する)")]
		private double m_coinToGoldRate;

		[SerializableField("diseaseMaxCount", "病気感染拡大の建物数上限")]
		private XorInt m_diseaseMaxCount;

		[OptionalAttribute, SerializableField("riverMultiplier", "(ACV2以前)河による水力の上昇係数"), System.ObsoleteAttribute]
		XorInt m__riverMultiplier = 2;

		/// <summary>
		/// The float coefficient behind the riverMultiplier property, loaded from the key
		/// "riverRate" (default 1.2). It is a separate field from the int field above, which is
		/// loaded from "riverMultiplier".
		/// </summary>
		[SerializableField("riverRate", "河による水力の上昇係数"), OptionalAttribute]
		XorFloat m_riverMultiplier = 1.2f;

		/// <summary>
		/// Stored as a building id. Deserialize wraps the raw integer in a Ref, and
		/// waterwayDecorator resolves it.
		/// </summary>
		[SerializableField("waterwayDecorator", "水路と河のつなぎ目を隠す建物のid")]
		private Def<BuildingDef>.Ref m_waterwayDecorator;

		[SerializableField("friendAssistBoostCoinRate", "フレンドのお手伝いで増加するコインの％")]
		private XorInt m_friendAssistBoostCoinRate;

		[SerializableField("maxItemCount", "アイテム1種類につき所持できる上限数")]
		protected XorInt m_maxItemCount;

		/// <summary>
		/// Loaded from the key "happeningTriggerLevelId" as a bare level id, then wrapped in a
		/// Def&lt;LevelDef&gt;.Ref.
		/// </summary>
		[SerializableField("happeningTriggerLevelId", "ハプニングが起こり始めるLevelId")]
		protected Def<LevelDef>.Ref m_happeningTriggerLevel;

		protected List<Def<ItemDef>.Ref> m_atomicItems = new List<Def<ItemDef>.Ref>();

		[SerializableField("resourceDistanceCoefficient", "リソース供給距離係数")]
		protected XorFloat m_resourceDistanceCoefficient;

		[SerializableField("priorityStoreLand")]
		protected XorInt m_priorityStoreLand;

		[SerializableField("priorityStoreBuilding")]
		protected XorInt m_priorityStoreBuilding;

		[SerializableField("buyoutEffectRate", "エネルギー不足建物に大しての買収成功上昇率")]
		protected XorFloat m_buyoutEffectRate;

		[SerializableField("buyoutLeftRate", "放置建物にたいしての買収成功上昇率")]
		protected XorFloat m_buyoutLeftRate;

		[SerializableField("buyoutInsufficientCoinRate", "エネルギー不足の建物の基本買収価格に掛ける倍率")]
		protected XorFloat m_buyoutInsufficientCoinRate;

		[Optional, SerializableField("buyoutBrokenCoinRate", "アタッカーに破壊された建物の基本買収価格に掛ける倍率")]
		protected XorFloat m_buyoutBrokenCoinRate = 0.25f;

		[SerializableField("defaultColor", "ユーザーのデフォルトカラー")]
		protected ColorModel m_defaultColor;

		/// <summary>
		/// Left null when the table value for this key is not a list, because Deserialize assigns
		/// null in that case rather than an empty list.
		/// </summary>
		[SerializableField("singleOnlyCategoryGroupIds", "シングルでしか表示しないカテゴリ")]
		protected List<int> m_singleOnlyCategoryGroupIds;

		[SerializableField("newlistCategoryGroupId", "新着紹介のカテゴリ")]
		protected XorInt m_newlistCategoryGroupId;

		[SerializableField("gachaCategoryGroupId", "ガチャのカテゴリ")]
		protected XorInt m_gachaCategoryGroupId;

		[SerializableField("eventCategoryGroupId", "イベントのカテゴリ"), System.ObsoleteAttribute, TemporaryOptional]
		protected XorInt m_eventCategoryGroupId;

		[SerializableField("increaseCoinMaxPer", "スキル等でコイン量を増やせる最大倍率%指定"), TemporaryOptional]
		protected XorInt m_increaseCoinMaxPer = 1099;

		/// <summary>
		/// Source list for ignoreBadgeCategoryGroupIdSet. OnDeserialize copies it into a HashSet,
		/// so later edits to this list do not reach the set.
		/// </summary>
		[SerializableField("ignoreBadgeCategoryGroupId", "バッチに表示にする数に加算しないカテゴリ")]
		protected List<int> m_ignoreBadgeCategoryGroupId;

		[SerializableField("balanceBusinessTimeBase", "商業施設のバランス値計算用の時間単位")]
		protected XorFloat m_balanceBusinessTimeBase;

		[SerializableField("happeningDuration", "ハプニングの発生抽選間隔")]
		protected ScalableTimeSpan m_happeningDuration;

		[SerializableField("updatePeopleUnit", "人口更新の単位")]
		protected XorInt m_updatePeopleUnit;

		[SerializableField("wsPingFrequency", "websocketのping感覚")]
		protected XorInt m_wsPingFrequency;

		/// <summary>
		/// A required TimeSpan read through ObjSerializer.DeserializeTimeSpan, unlike the Xor-typed
		/// numbers.
		/// </summary>
		[SerializableField("rescueInterval", "レスキュー間隔")]
		protected System.TimeSpan m_rescueInterval;

		[SerializableField("friendSupportDamage", "ランブルパニック救援のダメージ量")]
		protected XorInt m_friendSupportDamage;

		/// <summary>
		/// Has no SerializableField attribute and is never read in Deserialize, so centerPos always
		/// returns (25, 25).
		/// </summary>
		protected UnityEngine.Vector2 m_centerPos = new UnityEngine.Vector2(25f, 25f);
		[SerializableField("storeLandName", "土地拡張ショップ名")]
		protected TranslateModel m_storeLandName;

		[SerializableField("crimeCompleteTitle", "犯罪の解決タイトルアセットバンドル名")]
		protected TranslateModel m_crimeCompleteTitle;

		[SerializableField("fireCompleteTitle", "火災の解決タイトルアセットバンドル名")]
		protected TranslateModel m_fireCompleteTitle;

		[SerializableField("virusCompleteTitle", "病気の解決タイトルアセットバンドル名")]
		protected TranslateModel m_virusCompleteTitle;

		[SerializableField("crimeCompleteTitle", "落書きの解決タイトルアセットバンドル名")]
		protected TranslateModel m_graffitiCompleteTitle;

		[SerializableField("crimeCompleteTitle", "混乱の解決タイトルアセットバンドル名")]
		protected TranslateModel m_disruptionCompleteTitle;

		[SerializableField("increaseCoinMaxRate", "スキル等でコイン量を増やせる最大倍率"), TemporaryOptional, System.ObsoleteAttribute]
		protected XorInt m_increaseCoinMaxRate;

		/// <summary>
		/// The store category passed to both landDef and limitedLandDef. The key "landCategory"
		/// replaces the default id when present.
		/// </summary>
		[TemporaryOptional, SerializableField("landCategory", "土地拡張のストアでのカテゴリ")]
		protected Def<StoreCategoryDef>.Ref m_landCategory = new Def<StoreCategoryDef>.Ref(103);

		[Optional, SerializableField("openExtendAreaLevel", "土地拡張の解放レベル")]
		protected Def<LevelDef>.Ref m_openExtendAreaLevel = new Def<LevelDef>.Ref(6);

		[SerializableField("landBase", "上昇ベース"), TemporaryOptional]
		protected XorInt m_landBase = 110;

		/// <summary>
		/// Backs landIncreaseRate but is read from the key "landPriceArg1", so the field name and
		/// the data key differ.
		/// </summary>
		[TemporaryOptional, SerializableField("landPriceArg1", "土地拡張の上昇係数")]
		protected XorFloat m_landIncreaseRate = 0.0f;

		[TemporaryOptional, SerializableField("eventPanelCancelSeconds", "イベントパネルがキャンセルされるまでの時間")]
		protected XorFloat m_eventPanelCancelSeconds = 10.0f;

		[SerializableField("commingSoonBuildingIds", "カミングスーンの建物"), TemporaryOptional]
		protected List<int> m_commingSoonBuildingIds;

		[SerializableField("happeningFailedLock", "火災燃え尽き失敗をロックする")]
		protected Def<SceneDef>.Ref m_happeningFailedLock;

		/// <summary>
		/// This and the following TimeSpan defaults (2 s, 30 s, 10 min, 5 s, 30 s) apply whenever
		/// their keys are missing.
		/// </summary>
		[SerializableField("inconsistentActionDuration", "シーケンスID違いのアクションを受信してから再読み込みを実行するまでの猶予"), Optional]
		protected System.TimeSpan m_inconsistentActionDuration = System.TimeSpan.FromSeconds(2);

		[SerializableField("inconsistentErrorDuration", "シーケンスID違いのアクションを受信してからエラー扱いするまでの猶予"), Optional]
		protected System.TimeSpan m_inconsistentErrorDuration = System.TimeSpan.FromSeconds(30);

		[SerializableField("maximumPauseDuration", "リジューム時にこれ以上時間が経過していたら再起動"), TemporaryOptional]
		protected System.TimeSpan m_maximumPauseDuration = System.TimeSpan.FromMinutes(10);

		[SerializableField("reversePauseDuration", "リジューム時にこれ以上時間が巻き戻っていたら再起動"), TemporaryOptional]
		protected System.TimeSpan m_reversePauseDuration = System.TimeSpan.FromSeconds(5);

		[SerializableField("wwwTimeout", "HTTPリクエストのタイムアウト時間"), TemporaryOptional]
		protected System.TimeSpan m_wwwTimeout = System.TimeSpan.FromSeconds(30);

		/// <summary>
		/// When "resourceAlertTypes" is absent, the list keeps the two building-type refs 3 and 19.
		/// If the key is present as [7], the list becomes a single ref 7. If the key is present but
		/// its value is not a list, the field becomes null.
		/// </summary>
		[SerializableField("resourceAlertTypes", "リソース供給で足りなかった場合、道路から外れていた場合に警告表示するタイプのリスト"), TemporaryOptional]
		protected List<Def<BuildingTypeDef>.Ref> m_resourceAlertTypes = new List<Def<BuildingTypeDef>.Ref> {
			new Def<BuildingTypeDef>.Ref(3),
			new Def<BuildingTypeDef>.Ref(19),
		};

		[SerializableField("softSleepThreshold", "この時間以上入力がなければスリープに移行"), Optional]
		protected System.TimeSpan m_softSleepThreshold = System.TimeSpan.FromSeconds(3600);

		[SerializableField("huntHelpMob", "Hunt救援呼ぶMob"), Optional]
		protected Def<MobDef>.Ref m_huntHelpMob;

		/// <summary>
		/// Default recommendation weights for two building types. Each entry is deserialized
		/// through DeserializeImpl when the key is present, so both type and rate come from the
		/// data.
		/// </summary>
		[Optional, SerializableField("deckTypeWeights", "おすすめデッキ生成時の係数")]
		protected List<DeckTypeWeightEntry> m_deckTypeWeights = new List<DeckTypeWeightEntry> {
			new DeckTypeWeightEntry {
				type = new Def<BuildingTypeDef>.Ref(5),
				rate = 0.1f,
			},
			new DeckTypeWeightEntry {
				type = new Def<BuildingTypeDef>.Ref(4),
				rate = 2.0f,
			},
		};

		/// <summary>
		/// The default text holds one {0} composite-format placeholder.
		/// </summary>
		[SerializableField("teamMultiLeaveMessage", "チームマルチを抜ける時のメッセージ"), Optional]
		protected string m_teamMultiLeaveMessage = "{0} has left the room.";

		[Optional, SerializableField("preDownloadLevel")]
		private Def<LevelDef>.Ref m_preDownloadLevel = new Def<LevelDef>.Ref(11);

		[Optional, SerializableField("buildingRecoverySpeed")]
		private XorFloat m_buildingRecoverySpeed = 1.0f; // 建物の時間経過で回復するエネルギー・水力の割合

		[Optional, SerializableField("buildingRecoverySpeedAtLogin")]
		private XorFloat m_buildingRecoverySpeedAtLogin = 30.0f; // ログイン時に時間加速する割合

		/// <summary>
		/// When "destroyCountBuildingTypes" is present, each element is converted with
		/// ObjSerializer.DeserializeEnum. Otherwise these four enum values remain.
		/// </summary>
		[Optional, SerializableField("destroyCountBuildingTypes")]
		private List<AttackerAttackableTypes> m_destroyCountBuildingTypes = new List<AttackerAttackableTypes> {
			AttackerAttackableTypes.RESIDENTIAL,
			AttackerAttackableTypes.COMMERCIAL,
			AttackerAttackableTypes.INDUSTRIAL,
			AttackerAttackableTypes.HEAD_OFFICE,
		};

		[Optional, SerializableField("additionalDamageForLowPowerBuilding")]
		private XorFloat m_additionalDamageForLowPowerBuilding = 0.2f; // エネルギー切れの建物にかかる係数

		[Optional, SerializableField("additionalDamageForLowWaterBuilding")]
		private XorFloat m_additionalDamageForLowWaterBuilding = 0.2f; // 水力切れの建物にかかる係数

		[Optional, SerializableField("finishPvPTutorialRewardCoin", "PvPチュートリアルを終えたら得られるコイン")]
		protected XorInt m_finishPvPTutorialRewardCoin = 100;

		[Optional, SerializableField("fbLoginDisabled", "タイトル画面でのFacebookアカウントでのログイン")]
		protected bool m_fbLoginDisabled = false;

		[Optional, SerializableField("fbSharePictureUrl", "FBにシェアするときの画像URL")]
		protected string m_fbSharePictureUrl = "http://img.cityapp.example/img/fb/icons/152.png";

		[Optional, SerializableField("fbShareLinkToApp", "FBにシェアするURLをFacebookアプリのURLにするか?")]
		protected bool m_fbShareLinkToApp = true;

		[Optional, SerializableField("fbShareLinkUrl", "FBにシェアするURL")]
		protected string m_fbShareLinkUrl = string.Empty;

		/// <summary>
		/// The default is a one-element list holding 5. A non-list value under this key turns the
		/// field into null.
		/// </summary>
		[SerializableField("requestReviewLevel", "レビューを促すレベル")]
		[Optional]
		protected List<int> m_requestReviewLevel = new List<int>{
			5
		};

		[Optional, SerializableField("enableLowQualityAsset", "低画質モード機能を有効化")]
		protected bool m_enableLowQualityAsset = false;

		[OptionalAttribute, SerializableField("enablePvPNotificationSetting", "PvPの通知設定を有効化(タッグマッチのみの場合は無効化しておく)")]
		protected bool m_enablePvPNotificationSetting = false;

		/// <summary>
		/// Leaves every field at its initializer. Fields without one, such as the required XorFloat
		/// and XorInt values, hold their type defaults until Deserialize runs; this is also the
		/// state of the object that Instance falls back to.
		/// </summary>
		public ConstantsDef()
		{
		}

		/// <summary>
		/// Needs ignoreBadgeCategoryGroupId to be filled already, so it only gives a useful set
		/// after Deserialize has assigned that list.
		/// </summary>
		void IDeserializationHandler.OnDeserialize()
		{
			// If the list is null, for example because the data held a non-list value, the HashSet
			// constructor throws ArgumentNullException. With data [2, 2, 5], the list keeps three
			// entries but the set holds only 2 and 5.
			ignoreBadgeCategoryGroupIdSet = new HashSet<int>(ignoreBadgeCategoryGroupId);
		}

		/// <summary>
		/// Walks the table field by field. Required keys are read with the indexer, and optional
		/// keys use TryGetValue so initializer defaults survive a missing key. The inherited id and
		/// version are read last.
		/// </summary>
		void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
		{
			// If o is not a Dictionary<string, object>, dictionary is null and the first indexer
			// access below throws NullReferenceException.
			var dictionary = o as Dictionary<string, object>;
			object obj = null;

			// The indexer throws KeyNotFoundException when the key is missing. This holds for
			// every required field below.
			obj = dictionary["pickupCategorySpriteName"];
			m_pickupCategorySpriteName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dictionary["peopleSpeedMinPeople"];
			m_peopleSpeedMinPeople = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["peopleSpeedMaxPeople"];
			m_peopleSpeedMaxPeople = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["peopleSpeedMinTime"];
			m_peopleSpeedMinTime = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["peopleSpeedMaxTime"];
			m_peopleSpeedMaxTime = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["supportBias"];
			m_supportBias = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["troubleInterval"];
			m_troubleInterval = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["coinToGoldRate"];
			m_coinToGoldRate = System.Convert.ToDouble(obj);
			obj = dictionary["diseaseMaxCount"];
			// Convert.ToInt32 on an object returns 0 for null and rounds fractional numbers to
			// even: 2.5 becomes 2 and 3.5 becomes 4. The same applies to every integer read in
			// this method.
			m_diseaseMaxCount = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("riverMultiplier", out obj))
				m__riverMultiplier = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("riverRate", out obj))
				m_riverMultiplier = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["waterwayDecorator"];
			// Reference fields are stored as XorInt ids wrapped in a Ref. Nothing here checks that
			// the id exists; that is left to whoever reads waterwayDecorator later.
			m_waterwayDecorator = new Def<BuildingDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dictionary["friendAssistBoostCoinRate"];
			m_friendAssistBoostCoinRate = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["maxItemCount"];
			m_maxItemCount = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["happeningTriggerLevelId"];
			m_happeningTriggerLevel = new Def<LevelDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			obj = dictionary["resourceDistanceCoefficient"];
			m_resourceDistanceCoefficient = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["priorityStoreLand"];
			m_priorityStoreLand = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["priorityStoreBuilding"];
			m_priorityStoreBuilding = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["buyoutEffectRate"];
			m_buyoutEffectRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["buyoutLeftRate"];
			m_buyoutLeftRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["buyoutInsufficientCoinRate"];
			m_buyoutInsufficientCoinRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			// Keeps the initializer value 0.25 when "buyoutBrokenCoinRate" is absent.
			if(dictionary.TryGetValue("buyoutBrokenCoinRate", out obj))
				m_buyoutBrokenCoinRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["defaultColor"];
			m_defaultColor = (ColorModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ColorModel), obj);
			obj = dictionary["singleOnlyCategoryGroupIds"];
			// An IList value is copied element by element into a List<int>. Any other value,
			// including null, leaves the field null. An empty list gives an empty List<int>, not
			// null.
			var singleOnlyIds = obj as System.Collections.IList;
			if(singleOnlyIds == null)
				m_singleOnlyCategoryGroupIds = null;
			else
			{
				m_singleOnlyCategoryGroupIds = new System.Collections.Generic.List<int>(singleOnlyIds.Count);
				for(int i = 0, i_max = singleOnlyIds.Count; i < i_max; i++)
				{
					int elem = System.Convert.ToInt32(singleOnlyIds[i]);
					m_singleOnlyCategoryGroupIds.Add(elem);
				}
			}
			obj = dictionary["newlistCategoryGroupId"];
			m_newlistCategoryGroupId = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["gachaCategoryGroupId"];
			m_gachaCategoryGroupId = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("eventCategoryGroupId", out obj))
				m_eventCategoryGroupId = new XorInt(System.Convert.ToInt32(obj), ctx);
			// Fills the list that OnDeserialize later turns into ignoreBadgeCategoryGroupIdSet.
			obj = dictionary["ignoreBadgeCategoryGroupId"];
			var ignoreBadgeIds = obj as System.Collections.IList;
			if(ignoreBadgeIds == null)
				m_ignoreBadgeCategoryGroupId = null;
			else
			{
				m_ignoreBadgeCategoryGroupId = new System.Collections.Generic.List<int>(ignoreBadgeIds.Count);
				for(int i = 0, i_max = ignoreBadgeIds.Count; i < i_max; i++)
				{
					int elem = System.Convert.ToInt32(ignoreBadgeIds[i]);
					m_ignoreBadgeCategoryGroupId.Add(elem);
				}
			}
			obj = dictionary["balanceBusinessTimeBase"];
			m_balanceBusinessTimeBase = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["happeningDuration"];
			m_happeningDuration = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), obj);
			obj = dictionary["updatePeopleUnit"];
			m_updatePeopleUnit = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["wsPingFrequency"];
			m_wsPingFrequency = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["rescueInterval"];
			// DeserializeTimeSpan returns object, so the result is unboxed to TimeSpan here and in
			// every later TimeSpan read.
			m_rescueInterval = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			obj = dictionary["friendSupportDamage"];
			m_friendSupportDamage = new XorInt(System.Convert.ToInt32(obj), ctx);
			obj = dictionary["storeLandName"];
			m_storeLandName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dictionary["crimeCompleteTitle"];
			m_crimeCompleteTitle = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dictionary["fireCompleteTitle"];
			m_fireCompleteTitle = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dictionary["virusCompleteTitle"];
			m_virusCompleteTitle = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dictionary["crimeCompleteTitle"];
			m_graffitiCompleteTitle = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			obj = dictionary["crimeCompleteTitle"];
			m_disruptionCompleteTitle = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), obj);
			if(dictionary.TryGetValue("increaseCoinMaxRate", out obj))
				m_increaseCoinMaxRate = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("increaseCoinMaxPer", out obj))
				m_increaseCoinMaxPer = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("landCategory", out obj))
				m_landCategory = new Def<StoreCategoryDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			if(dictionary.TryGetValue("openExtendAreaLevel", out obj))
				m_openExtendAreaLevel = new Def<LevelDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			if(dictionary.TryGetValue("landBase", out obj))
				m_landBase = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("landPriceArg1", out obj))
				m_landIncreaseRate = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			// For an optional list there are three cases: an absent key keeps the previous value
			// (null here, since the field has no initializer), a non-list value sets null, and an
			// IList is copied.
			if(dictionary.TryGetValue("commingSoonBuildingIds", out obj))
			{
				var commingSoonIds = obj as System.Collections.IList;
				if(commingSoonIds == null)
					m_commingSoonBuildingIds = null;
				else
				{
					m_commingSoonBuildingIds = new System.Collections.Generic.List<int>(commingSoonIds.Count);
					for(int i = 0, i_max = commingSoonIds.Count; i < i_max; i++)
					{
						int elem = System.Convert.ToInt32(commingSoonIds[i]);
						m_commingSoonBuildingIds.Add(elem);
					}
				}
			}
			if(dictionary.TryGetValue("eventPanelCancelSeconds", out obj))
				m_eventPanelCancelSeconds = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			obj = dictionary["happeningFailedLock"];
			m_happeningFailedLock = new Def<SceneDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			if(dictionary.TryGetValue("inconsistentActionDuration", out obj))
				m_inconsistentActionDuration = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			if(dictionary.TryGetValue("inconsistentErrorDuration", out obj))
				m_inconsistentErrorDuration = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			if(dictionary.TryGetValue("maximumPauseDuration", out obj))
				m_maximumPauseDuration = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			if(dictionary.TryGetValue("reversePauseDuration", out obj))
				m_reversePauseDuration = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			if(dictionary.TryGetValue("wwwTimeout", out obj))
				m_wwwTimeout = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			// When this key is present, the default list from the initializer is replaced, not
			// merged; each element becomes a Ref wrapping a XorInt id.
			if(dictionary.TryGetValue("resourceAlertTypes", out obj))
			{
				var alertTypeIds = obj as System.Collections.IList;
				if(alertTypeIds == null)
					m_resourceAlertTypes = null;
				else
				{
					m_resourceAlertTypes = new System.Collections.Generic.List<Def<BuildingTypeDef>.Ref>(alertTypeIds.Count);
					for(int i = 0, i_max = alertTypeIds.Count; i < i_max; i++)
					{
						Def<BuildingTypeDef>.Ref elem = new Def<BuildingTypeDef>.Ref(new XorInt(System.Convert.ToInt32(alertTypeIds[i]), ctx));
						m_resourceAlertTypes.Add(elem);
					}
				}
			}
			if(dictionary.TryGetValue("softSleepThreshold", out obj))
				m_softSleepThreshold = (System.TimeSpan)ObjSerializer.DeserializeTimeSpan(ctx, typeof(System.TimeSpan), obj);
			if(dictionary.TryGetValue("deckTypeWeights", out obj))
			{
				var weightEntries = obj as System.Collections.IList;
				if(weightEntries == null)
					m_deckTypeWeights = null;
				else
				{
					m_deckTypeWeights = new System.Collections.Generic.List<DeckTypeWeightEntry>(weightEntries.Count);
					for(int i = 0, i_max = weightEntries.Count; i < i_max; i++)
					{
						// Each entry goes through the generic DeserializeImpl, so
						// DeckTypeWeightEntry fields are filled from its own attributes and not
						// from code in this file.
						var elem = (DeckTypeWeightEntry)ObjSerializer.DeserializeImpl(ctx, typeof(DeckTypeWeightEntry), weightEntries[i]);
						m_deckTypeWeights.Add(elem);
					}
				}
			}
			if(dictionary.TryGetValue("huntHelpMob", out obj))
				m_huntHelpMob = new Def<MobDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			// A string value is used as it is, and any other value is passed to DeserializeImpl
			// for conversion to string. The two fb URL strings below use the same pattern.
			if(dictionary.TryGetValue("teamMultiLeaveMessage", out obj))
				m_teamMultiLeaveMessage = obj is string ? obj as string : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), obj);
			// The whole ColorSettings object is replaced, so members absent from the nested data
			// take ColorSettings' initializer values, not the ones previously held.
			if(dictionary.TryGetValue("colorSettings", out obj))
				colorSettings = (ColorSettings)ObjSerializer.DeserializeImpl(ctx, typeof(ColorSettings), obj);
			if(dictionary.TryGetValue("initialZoomInAttack", out obj))
				m_initialZoomInAttack = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			if(dictionary.TryGetValue("preDownloadLevel", out obj))
				m_preDownloadLevel = new Def<LevelDef>.Ref(new XorInt(System.Convert.ToInt32(obj), ctx));
			if(dictionary.TryGetValue("buildingRecoverySpeed", out obj))
				m_buildingRecoverySpeed = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			if(dictionary.TryGetValue("buildingRecoverySpeedAtLogin", out obj))
				m_buildingRecoverySpeedAtLogin = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			if(dictionary.TryGetValue("destroyCountBuildingTypes", out obj))
			{
				var buildingTypes = obj as System.Collections.IList;
				if(buildingTypes == null)
					m_destroyCountBuildingTypes = null;
				else
				{
					m_destroyCountBuildingTypes = new System.Collections.Generic.List<AttackerAttackableTypes>(buildingTypes.Count);
					for(int i = 0, i_max = buildingTypes.Count; i < i_max; i++)
					{
						// DeserializeEnum returns object, so it is unboxed to int before the cast
						// to the enum.
						AttackerAttackableTypes elem = (AttackerAttackableTypes)(int)ObjSerializer.DeserializeEnum(ctx, typeof(AttackerAttackableTypes), buildingTypes[i]);
						m_destroyCountBuildingTypes.Add(elem);
					}
				}
			}
			if(dictionary.TryGetValue("additionalDamageForLowPowerBuilding", out obj))
				m_additionalDamageForLowPowerBuilding = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			if(dictionary.TryGetValue("additionalDamageForLowWaterBuilding", out obj))
				m_additionalDamageForLowWaterBuilding = (XorFloat)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(XorFloat), obj);
			if(dictionary.TryGetValue("finishPvPTutorialRewardCoin", out obj))
				m_finishPvPTutorialRewardCoin = new XorInt(System.Convert.ToInt32(obj), ctx);
			// Convert.ToBoolean accepts bool values and the strings "True" or "False"
			// (case-insensitive), and returns false for null.
			if(dictionary.TryGetValue("fbLoginDisabled", out obj))
				m_fbLoginDisabled = System.Convert.ToBoolean(obj);
			if(dictionary.TryGetValue("fbSharePictureUrl", out obj))
				m_fbSharePictureUrl = obj is string ? obj as string : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), obj);
			if(dictionary.TryGetValue("fbShareLinkToApp", out obj))
				m_fbShareLinkToApp = System.Convert.ToBoolean(obj);
			if(dictionary.TryGetValue("fbShareLinkUrl", out obj))
				m_fbShareLinkUrl = obj is string ? obj as string : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), obj);
			if(dictionary.TryGetValue("requestReviewLevel", out obj))
			{
				var reviewLevels = obj as System.Collections.IList;
				if(reviewLevels == null)
					m_requestReviewLevel = null;
				else
				{
					m_requestReviewLevel = new System.Collections.Generic.List<int>(reviewLevels.Count);
					for(int i = 0, i_max = reviewLevels.Count; i < i_max; i++)
					{
						int elem = System.Convert.ToInt32(reviewLevels[i]);
						m_requestReviewLevel.Add(elem);
					}
				}
			}
			if(dictionary.TryGetValue("enableLowQualityAsset", out obj))
				m_enableLowQualityAsset = System.Convert.ToBoolean(obj);
			if(dictionary.TryGetValue("enablePvPNotificationSetting", out obj))
				m_enablePvPNotificationSetting = System.Convert.ToBoolean(obj);
			// id and v belong to the Def base class. id is required, while v is optional and keeps
			// whatever value the base class holds when absent.
			obj = dictionary["id"];
			m_id = new XorInt(System.Convert.ToInt32(obj), ctx);
			if(dictionary.TryGetValue("v", out obj))
				m_compatibleVersion = new XorInt(System.Convert.ToInt32(obj), ctx);
		}

		/// <summary>
		/// A new ConstantsDef is built on every access while SafeGet(1) returns null. Such an
		/// object is not cached or registered, and its required fields hold zero or null.
		/// </summary>
		public static ConstantsDef Instance
		{
			get { return ConstantsDef.SafeGet(1) ?? new ConstantsDef(); }
		}

		/// <summary>
		/// Builds a new SpriteRepresentation on each read from the stored translate model.
		/// </summary>
		public SpriteRepresentation pickupCategoryIcon
		{
			get { return SpriteRepresentation.Building(m_pickupCategorySpriteName); }
		}

		public float peopleSpeedMinPeople
		{
			get { return m_peopleSpeedMinPeople; }
		}

		public float peopleSpeedMaxPeople
		{
			get { return m_peopleSpeedMaxPeople; }
		}

		public float peopleSpeedMinTime
		{
			get { return m_peopleSpeedMinTime; }
		}

		public float peopleSpeedMaxTime
		{
			get { return m_peopleSpeedMaxTime; }
		}

		public float supportBias
		{
			get { return m_supportBias; }
		}

		public float troubleInterval
		{
			get { return m_troubleInterval; }
		}

		public double coinToGoldRate
		{
			get { return m_coinToGoldRate; }
		}

		public int diseaseMaxCount
		{
			get { return m_diseaseMaxCount; }
		}

		/// <summary>
		/// Returns the float loaded from "riverRate"; the cast converts XorFloat to float.
		/// </summary>
		public float riverMultiplier
		{
			get
			{
				return (float)m_riverMultiplier;
			}
		}

		/// <summary>
		/// Resolves the stored building id through the Ref's Value on each read. The other
		/// Def-typed getters below do the same.
		/// </summary>
		public BuildingDef waterwayDecorator
		{
			get { return m_waterwayDecorator.Value; }
		}

		public int friendAssistBoostCoinRate
		{
			get { return (int)m_friendAssistBoostCoinRate; }
		}

		public int maxItemCount
		{
			get { return m_maxItemCount; }
		}

		public LevelDef happeningTriggerLevel
		{
			get { return m_happeningTriggerLevel.Value; }
		}

		/// <summary>
		/// Builds a new List on each call from the Values() of m_atomicItems.
		/// </summary>
		public List<ItemDef> atomicItems
		{
			get { return m_atomicItems.Values().ToList(); }
		}

		public float resourceDistanceCoefficient
		{
			get { return m_resourceDistanceCoefficient; }
		}

		public int priorityStoreLand
		{
			get { return m_priorityStoreLand; }
		}

		public int priorityStoreBuilding
		{
			get { return m_priorityStoreBuilding; }
		}

		public float buyoutEffectRate
		{
			get { return m_buyoutEffectRate; }
		}

		public float buyoutLeftRate
		{
			get { return m_buyoutLeftRate; }
		}

		public float buyoutInsufficientCoinRate
		{
			get { return m_buyoutInsufficientCoinRate; }
		}

		public float buyoutBrokenCoinRate
		{
			get { return m_buyoutBrokenCoinRate; }
		}

		public ColorModel defaultColor
		{
			get { return m_defaultColor; }
		}

		/// <summary>
		/// Returns the stored list itself, not a copy, so a caller that changes it changes the
		/// shared constants. The same holds for every list getter below.
		/// </summary>
		public List<int> singleOnlyCategoryGroupIds
		{
			get { return m_singleOnlyCategoryGroupIds; }
		}

		public int newlistCategoryGroupId
		{
			get { return m_newlistCategoryGroupId; }
		}

		public int gachaCategoryGroupId
		{
			get { return m_gachaCategoryGroupId; }
		}

		[System.ObsoleteAttribute]
		public int eventCategoryGroupId
		{
			get { return m_eventCategoryGroupId; }
		}

		public List<int> ignoreBadgeCategoryGroupId
		{
			get { return m_ignoreBadgeCategoryGroupId; }
		}

		/// <summary>
		/// Assigned only in OnDeserialize, so it stays null on an object where that handler has not
		/// run, such as the fallback built by Instance.
		/// </summary>
		public HashSet<int> ignoreBadgeCategoryGroupIdSet
		{
			get; private set;
		}

		public float balanceBusinessTimeBase
		{
			get { return m_balanceBusinessTimeBase; }
		}

		public ScalableTimeSpan happeningDuration
		{
			get { return m_happeningDuration; }
		}

		public int updatePeopleUnit
		{
			get { return m_updatePeopleUnit; }
		}

		public int wsPingFrequency
		{
			get { return m_wsPingFrequency; }
		}

		public System.TimeSpan rescueInterval
		{
			get { return m_rescueInterval; }
		}

		public int friendSupportDamage
		{
			get { return m_friendSupportDamage; }
		}

		/// <summary>
		/// Always (25, 25), since the backing field is never loaded from data.
		/// </summary>
		public UnityEngine.Vector2 centerPos
		{
			get { return m_centerPos; }
		}

		/// <summary>
		/// Turns the TranslateModel into a string by implicit conversion, as the other title
		/// getters below do.
		/// </summary>
		public string storeLandName
		{
			get { return m_storeLandName; }
		}

		public string crimeCompleteTitle
		{
			get { return m_crimeCompleteTitle; }
		}

		public string fireCompleteTitle
		{
			get { return m_fireCompleteTitle; }
		}

		public string virusCompleteTitle
		{
			get { return m_virusCompleteTitle; }
		}

		public string graffitiCompleteTitle
		{
			get { return m_graffitiCompleteTitle; }
		}

		public string disruptionCompleteTitle
		{
			get { return m_disruptionCompleteTitle; }
		}

		public float initialZoomInAttack
		{
			get { return m_initialZoomInAttack; }
		}

		[System.ObsoleteAttribute]
		public int increaseCoinMaxRate
		{
			get { return (int)m_increaseCoinMaxRate; }
		}

		/// <summary>
		/// Reads the XorInt loaded from "increaseCoinMaxPer", or the initializer 1099 when that key
		/// is absent.
		/// </summary>
		public int increaseCoinMaxPer
		{
			get { return (int)m_increaseCoinMaxPer; }
		}

		public LevelDef openExtendAreaLevel
		{
			get { return m_openExtendAreaLevel.Value; }
		}

		public int landBase
		{
			get { return m_landBase; }
		}

		/// <summary>
		/// Backed by data from the key "landPriceArg1", with a default of 0.
		/// </summary>
		public float landIncreaseRate
		{
			get { return m_landIncreaseRate; }
		}

		public List<int> commingSoonBuildingIds
		{
			get { return m_commingSoonBuildingIds; }
		}

		public float eventPanelCancelSeconds
		{
			get { return m_eventPanelCancelSeconds; }
		}

		public SceneDef happeningFailedLock
		{
			get { return m_happeningFailedLock.Value; }
		}

		public System.TimeSpan inconsistentActionDuration
		{
			get { return m_inconsistentActionDuration; }
		}

		public System.TimeSpan inconsistentErrorDuration
		{
			get { return m_inconsistentErrorDuration; }
		}

		public System.TimeSpan maximumPauseDuration
		{
			get { return m_maximumPauseDuration; }
		}

		public System.TimeSpan reversePauseDuration
		{
			get { return m_reversePauseDuration; }
		}

		public System.TimeSpan wwwTimeout
		{
			get { return m_wwwTimeout; }
		}

		/// <summary>
		/// May be null when the data held a non-list value for "resourceAlertTypes"; it returns the
		/// Ref list without resolving the refs.
		/// </summary>
		public List<Def<BuildingTypeDef>.Ref> resourceAlertTypes
		{
			get { return m_resourceAlertTypes; }
		}

		public System.TimeSpan softSleepThreshold
		{
			get { return m_softSleepThreshold; }
		}

		/// <summary>
		/// m_huntHelpMob has no initializer and its key is optional, so it is null unless
		/// "huntHelpMob" was loaded.
		/// </summary>
		public MobDef huntHelpMob
		{
			// Checks for null before dereferencing, then uses SafeValue rather than Value to
			// resolve the id.
			get { return m_huntHelpMob == null ? null : m_huntHelpMob.SafeValue; }
		}

		public string teamMultiLeaveMessage
		{
			get { return m_teamMultiLeaveMessage; }
		}

		/// <summary>
		/// May be null when the data held a non-list value; otherwise it holds the two default
		/// entries or the loaded ones.
		/// </summary>
		public List<DeckTypeWeightEntry> deckTypeWeights
		{
			get { return m_deckTypeWeights; }
		}

		public LevelDef preDownloadLevel
		{
			get { return m_preDownloadLevel.Value; }
		}

		public float buildingRecoverySpeed
		{
			get { return m_buildingRecoverySpeed; }
		}

		public float buildingRecoverySpeedAtLogin
		{
			get { return m_buildingRecoverySpeedAtLogin; }
		}

		/// <summary>
		/// Returns the four default enum values unless data replaced the list or set it to null.
		/// </summary>
		public List<AttackerAttackableTypes> destroyCountBuildingTypes
		{
			get { return m_destroyCountBuildingTypes; }
		}

		public float additionalDamageForLowPowerBuilding
		{
			get { return m_additionalDamageForLowPowerBuilding; }
		}

		public float additionalDamageForLowWaterBuilding
		{
			get { return m_additionalDamageForLowWaterBuilding; }
		}

		public int finishPvPTutorialRewardCoin
		{
			get { return m_finishPvPTutorialRewardCoin; }
		}

		public bool fbLoginDisabled
		{
			get { return m_fbLoginDisabled; }
		}

		public string fbSharePictureUrl
		{
			get { return m_fbSharePictureUrl; }
		}

		public bool fbShareLinkToApp
		{
			get { return m_fbShareLinkToApp; }
		}

		public string fbShareLinkUrl
		{
			get { return m_fbShareLinkUrl; }
		}

		public List<int> requestReviewLevel
		{
			get { return m_requestReviewLevel; }
		}

		public bool enableLowQualityAsset
		{
			get { return m_enableLowQualityAsset; }
		}

		public bool enablePvPNotificationSetting
		{
			get { return m_enablePvPNotificationSetting; }
		}

		/// <summary>
		/// Creates a new StoreLandDef on each read from the configured land category, level ref 1
		/// and the flag false.
		/// </summary>
		public StoreLandDef landDef
		{
			get { return new StoreLandDef(m_landCategory, new Def<LevelDef>.Ref(1), false); }
		}

		/// <summary>
		/// Same as landDef except for the flag true. Each read returns a distinct object, so two
		/// reads never give the same instance.
		/// </summary>
		public StoreLandDef limitedLandDef
		{
			get { return new StoreLandDef(m_landCategory, new Def<LevelDef>.Ref(1), true); }
		}
	}
}
