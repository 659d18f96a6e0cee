/*
 * Defines conditions that test a user's city, the current session or an incoming event, and
 * registers each one under a ConditionType through its SubClass attribute. Each concrete class
 * fills its fields in Deserialize from a dictionary keyed by string, wrapping numeric entries in
 * XorInt together with the serialization context. At evaluation time GetCurrentValue reads the
 * user model or the static Session.current and returns a number that sits beside GetTargetValue.
 * GetDescription and GetIcon supply display text and sprites. Event-based conditions screen the
 * object passed to CanProgress before handing it to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Message;
using President.Grid;
using President.Models.Defs;

namespace President.Models
{
  #region Conditins

  // 対象ユーザ条件:都市概況が成立
  [SubClass(ConditionType.ENOUGH_RESOURCES)]
  [StaticSerializable]
  public class EnoughResourcesCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition
  {
    /// <summary>
    /// Cached flags that only GetCurrentValue writes, and that GetDescription and GetIcon read.
    /// Until GetCurrentValue has run, both flags stay false, so the display falls into the branch
    /// for both resources missing.
    /// </summary>
    private bool m_enoughWater;
    private bool m_enoughPower;

    /// <summary>
    /// A key missing from the dictionary leaves its field at the prior value. A "value" entry
    /// becomes an XorInt built with ctx. The "id" and "incrementable" entries go through
    /// System.Convert, which throws if the stored object cannot be converted.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      string ret;

      // Branch order matters. The case with both resources missing is tested first, so a city
      // short of both gets the combined text rather than a text for one resource. The last branch
      // is reached only when both flags are true, which is the state GetCurrentValue reports as
      // met.
      if (!m_enoughPower && !m_enoughWater)
        ret = string.Format("給水所、発電所を建てる");
      else if (!m_enoughPower)
        ret = string.Format("発電所を建てる");
      else if (!m_enoughWater)
        ret = string.Format("給水所を建てる");
      else
        ret = string.Format("到達しないはず");
      return ret;
    }



    public override SpriteRepresentation GetIcon()
    {
      string iconID;

      // Uses the same priority as GetDescription. In the fully met case the sprite is built from
      // an empty ID.
      if (!m_enoughPower && !m_enoughWater)
        iconID = "CB_UI_Icon_Water02_A_001";
      else
      if (!m_enoughPower)
        iconID = "CB_UI_Icon_Electric02_A_001";
      else
      if (!m_enoughWater)
        iconID = "CB_UI_Icon_Water02_A_001";
      else
        iconID = string.Empty;

      return SpriteRepresentation.UI(iconID);
    }

    public override int GetTargetValue()
    {
      // Pairs with GetCurrentValue, which returns 1 only when no building is short of power or
      // water.
      return 1;
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Each flag is true when its shortage query yields no building. For example, two buildings
      // short of power and none short of water give power false and water true, so the result is 0
      // and the description asks only for the power building.
      m_enoughPower = !user.buildings.GetShortPowerBuildings().Any();
      m_enoughWater = !user.buildings.GetShortWaterBuildings().Any();

      return (!m_enoughWater || !m_enoughPower) ? 0 : 1;
    }

    public BuildingModel GetTarget(UserModel user)
    {
      // Buildings short of power and connected to roads are preferred. The water query runs only
      // when there is no such building, and null comes back when neither query has an entry.
      return user.buildings.GetShortPowerConnectedToRoadBuildings().FirstOrDefault()
        ?? user.buildings.GetShortWaterConnectedToRoadBuildings().FirstOrDefault();
    }
  }

  // 対象ユーザ条件: コインが不足状態
  [SubClass(ConditionType.SHORTAGE_COIN)]
  [StaticSerializable]
  public class LessCoinCondition : TargetUserCondtion, IStaticSerializable
  {
    /// <summary>
    /// Reads only id, value and incrementable, each optional.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override int GetTargetValue()
    {
      return 0;
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Returns 1 while coin is below value and -1 once coin reaches it. For example, with value
      // 100, a user holding 50 coins gives 1 and a user holding 100 coins gives -1.
      return (user.coin >= value) ? -1 : 1;
    }
  }

  // ハプニングタイプ条件
  public class HappeningCondition : TargetUserCondtion
  {
    /// <summary>
    /// The happening kind used to screen events. Subclasses fill it from the required
    /// "happeningType" key.
    /// </summary>
    [SerializableField("happeningType")]
    protected HappeningType m_type;

    // 対象ハプニング
    public HappeningType type { get { return m_type; } }

    // 現在値
    public override int GetCurrentValue(UserModel user) { return 0; }

    /// <summary>
    /// The cast unboxes param as a HappeningType, so a param holding another type throws
    /// InvalidCastException. A mismatched happening type stops here with false, and only a matching
    /// one reaches the base check.
    /// </summary>
    public override bool CanProgress(object param)
    {
      if (type != (HappeningType)param)
        return false;
      return base.CanProgress(param);
    }
  }

  // 対象ユーザ条件: ハプニング開始
  [SubClass(ConditionType.CREATE_HAPPENING)]
  [StaticSerializable]
  public class CreateHappeningCondition : HappeningCondition, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      // Unlike TryGetValue, the indexer throws KeyNotFoundException when "happeningType" is
      // absent. That makes this key required while the others stay optional.
      value = dict["happeningType"];
      this.m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(HappeningType), value);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // 現在値
    public override int GetCurrentValue(UserModel user)
    {
      // Counts the buildings whose active happening has this type. For example, three happenings
      // of which two match give 2.
      return user.buildings.HasHappening().Count(x => x.happening.type == type);
    }
  }

  // 対象ユーザ条件: ハプニング対処
  [SubClass(ConditionType.COMPLETE_HAPPENING)]
  [StaticSerializable]
  public class CompleteHappeningCondition : HappeningCondition, IStaticSerializable, IPlacementCondition
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      // A required key, as in CreateHappeningCondition. The enum is decoded through
      // ObjSerializer.DeserializeEnum and then cast through int.
      value = dict["happeningType"];
      this.m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(HappeningType), value);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // 現在値
    public override int GetCurrentValue(UserModel user)
    {
      // Returns 0 while at least one building still has a happening of this type, and the base's
      // value once none remain.
      return user.buildings.HasHappening().Any(x => x.happening.type == type) ? 0 : value;
    }

    public BuildingModel GetTarget(UserModel user)
    {
      // Returns the first building that has any happening, whatever its type, or null when no
      // building has one.
      return user.buildings.HasHappening().FirstOrDefault();
    }
  }

  // プロダクトの条件
  public class ProductCondition : TargetUserCondtion
  {
    /// <summary>
    /// Optional filter. It stays null when "buildingId" is missing, and in that case any building
    /// passes.
    /// </summary>
    [SerializableField("buildingId"), Optional]
    protected Def<BuildingDef>.Ref m_building;

    /// <summary>
    /// Optional product filter. Null means any product passes.
    /// </summary>
    [SerializableField("buildingProductItemId"), Optional]
    protected Def<BuildingProductItemDef>.Ref m_item;

    // 建物の種類
    public BuildingDef building { get { return m_building == null ? null : m_building.Value; } }

    // プロダクト
    public BuildingProductItemDef item { get { return m_item == null ? null : m_item.Value; } }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      // The item's icon takes priority over the building's icon. With neither filter set the
      // method returns null.
      SpriteRepresentation ret = null;

      if (item != null)
        ret = item.item.icon;
      else
      if (building != null)
        ret = building.icon;

      return ret;
    }

    public override bool CanProgress(object param)
    {
      // Only a BuildingModel param can advance. Anything else, including null, returns false.
      if (param is BuildingModel)
      {
        BuildingModel target = param as BuildingModel;
        // A null filter is skipped, so with both filters unset every building goes on to the base
        // check. The item filter compares only against the first entry, productItem.GetItem(0).
        if (building != null && building != target.def)
          return false;
        if (item != null && item != target.productItem.GetItem(0))
          return false;
      }
      else
        return false;

      return base.CanProgress(param);
    }

    // 現在値
    public override int GetCurrentValue(UserModel user)
    {
      // Fixed at 0 and does not read the user.
      return 0;
    }
  }

  // 対象ユーザ条件: プロダクト開始
  [SubClass(ConditionType.CREATE_PRODUCT)]
  [StaticSerializable]
  public class CreateProductCondition : ProductCondition, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      // Each id is wrapped in XorInt before it becomes a definition reference. A missing key
      // leaves the reference null, and the building and item properties then return null.
      if (dict.TryGetValue("buildingId", out value)) this.m_building = new Def<BuildingDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
      if (dict.TryGetValue("buildingProductItemId", out value)) this.m_item = new Def<BuildingProductItemDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      string ret;

      // Four message keys cover each mix of filters. For example, with building set and item
      // unset, the code picks MISSION_TRIGGER_CREATE_PRODUCT_WITH_BUILDING and passes the building
      // name and the target count. With both set, the building name comes before the item name.
      if (building == null)
        ret = item != null ? string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_WITH_PRODUCT), item.item.name, GetTargetValue())
          : string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_ANY), GetTargetValue());
      else
        ret = item != null ? string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_WITH_BUILDING_AND_PRODUCT), building.name, item.item.name, GetTargetValue())
          : string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_CREATE_PRODUCT_WITH_BUILDING), building.name, GetTargetValue());

      return ret;
    }
  }

  // 対象ユーザ条件: プロダクト完了
  [SubClass(ConditionType.COMPLETE_PRODUCT)]
  [StaticSerializable]
  public class CompleteProductCondition : ProductCondition, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("buildingId", out value)) this.m_building = new Def<BuildingDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
      if (dict.TryGetValue("buildingProductItemId", out value)) this.m_item = new Def<BuildingProductItemDef>.Ref(new XorInt(System.Convert.ToInt32(value), ctx));
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // [かんたんせいさんしょをかんせいさせる] すう
    public override string GetDescription()
    {
      string ret;

      // Makes the same four-way choice as CreateProductCondition, then passes the formatted text
      // and the target count to AddPlural.
      if (building == null)
        ret = item != null ? string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_PRODUCT), item.item.name, GetTargetValue()).AddPlural(GetTargetValue())
          : string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_ANY), GetTargetValue()).AddPlural(GetTargetValue());
      else
        ret = item != null ? string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_BUILDING_AND_PRODUCT), building.name, item.item.name, GetTargetValue()).AddPlural(GetTargetValue())
          : string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_COMPLETE_PRODUCT_WITH_BUILDING), building.name, GetTargetValue()).AddPlural(GetTargetValue());

      return ret;
    }
  }

  // TargetUserをフォローする
  [SubClass(ConditionType.FOLLOW)]
  [StaticSerializable]
  public class FollowCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      // Fixed message key, with no arguments to insert.
      return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_FOLLOW));
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Approve01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Always 0, whatever the user's state.
      return 0;
    }
  }

  // 対象ユーザへギフトを送る
  [SubClass(ConditionType.SEND_GIFT)]
  [StaticSerializable]
  public class SendGiftCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      // Fixed message key, with no arguments.
      return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_SEND_GIFT));
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Always 0, as in FollowCondition.
      return 0;
    }
  }

  // 永遠に発動しない条件
  [SubClass(ConditionType.NEVER)]
  [StaticSerializable]
  public class NeverCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // The current value is fixed at 0 and the target at 1, so the two never coincide for any
      // user.
      return 0;
    }

    public override int GetTargetValue()
    {
      return 1;
    }
  }

  // ミッション中の障害物をタップする
  [SubClass(ConditionType.TAP_OBSTACLE)]
  [StaticSerializable]
  public class TapObstacleCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Read live from the user's missions on each call, so the value follows obstacle selection
      // as it changes.
      return user.missions.GetSelectedObstacleCount();
    }
  }

  // ランダム条件
  [SubClass(ConditionType.RATE)]
  [StaticSerializable]
  public class RateCondition : TargetUserCondtion, IStaticSerializable
  {
    /// <summary>
    /// Required. Deserialize reads it through the indexer, which throws when "rate" is missing.
    /// </summary>
    [SerializableField("rate")]
    protected XorInt m_rate;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      value = dict["rate"];
      this.m_rate = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // 当選確率（0〜100）
    public int rate { get { return (int)m_rate; } }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Random.Range with int arguments returns 0 to 99, and the result is 1 when the roll is at
      // most rate. Rate 30 succeeds on rolls 0 through 30, which is 31 of 100 outcomes, and rate
      // 100 always succeeds. Each call draws again, so repeated checks of the same user can
      // differ.
      return UnityEngine.Random.Range(0, 100) > rate ? 0 : 1;
    }
  }

  // ハプニングが発生している条件
  [SubClass(ConditionType.HAS_HAPPENING)]
  [StaticSerializable]
  public class HasHappeningCondition : TargetUserCondtion, IStaticSerializable
  {
    /// <summary>
    /// Required, and decoded the same way as in HappeningCondition. This class does not filter
    /// CanProgress by it.
    /// </summary>
    [SerializableField("happeningType")]
    protected HappeningType m_type;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      value = dict["happeningType"];
      this.m_type = (HappeningType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(HappeningType), value);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // 対象ハプニング
    public HappeningType type { get { return m_type; } }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Returns the base's value when any building has a happening of this type and 0 otherwise,
      // the reverse of CompleteHappeningCondition.
      return user.buildings.HasHappening().Where(x => x.happening.type == type).Any()
        ? value
        : 0
        ;
    }
  }

  // 対象ユーザ条件: 広場へ訪問
  [SubClass(ConditionType.TRAVEL)]
  [StaticSerializable]
  public class TravelCondition : TargetUserCondtion, IStaticSerializable
  {
    /// <summary>
    /// Required. Deserialize decodes it through ObjSerializer.DeserializeImpl and throws when
    /// "user" is missing.
    /// </summary>
    [SerializableField("user")]
    protected UserRelationshipModel m_user;

    /// <summary>
    /// Optional, and defaults to false when omitted.
    /// </summary>
    [SerializableField("isComplete"), Optional]
    protected bool m_isComplete = false;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      value = dict["user"];
      this.m_user = (UserRelationshipModel)ObjSerializer.DeserializeImpl(ctx, typeof(UserRelationshipModel), value);
      if (dict.TryGetValue("isComplete", out value)) m_isComplete = System.Convert.ToBoolean(value);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public UserRelationshipModel user { get { return m_user; } }
    public bool isComplete { get { return m_isComplete; } }

    public override string GetDescription()
    {
      return GameString.GetString(Common_msg.MISSION_TRIGGER_SURPRISE);
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Traveler_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Always 0. Against GetTargetValue this reads as unmet while m_isComplete is false.
      return 0;
    }

    public override int GetTargetValue()
    {
      // The target is 1 until m_isComplete is set. After that it drops to 0 and matches the fixed
      // current value.
      return m_isComplete ? 0 : 1;
    }
  }

  // 対象ユーザ条件: 人口割合条件
  [SubClass(ConditionType.POPULATION)]
  [StaticSerializable]
  public class PopulationCondition : TargetUserCondtion, IStaticSerializable
  {
    /// <summary>
    /// -1 marks a bound as unset. All three bounds are optional, and a missing key keeps the -1
    /// default.
    /// </summary>
    [SerializableField("under", "未満")]
    [Optional]
    protected XorInt m_under = -1;

    [Optional]
    [SerializableField("over", "より大きい")]
    protected XorInt m_over = -1;

    [Optional]
    [SerializableField("equal", "イコール")]
    protected XorInt m_equal = -1;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("under", out value)) m_under = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("over", out value)) m_over = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("equal", out value)) m_equal = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      return GameString.GetString(Common_msg.MISSION_TRIGGER_SURPRISE);
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Traveler_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Percentage fill. For example, 30 people in a capacity of 40 give 75.0. With a capacity of
      // 0, float division yields NaN or infinity instead of throwing, and NaN fails every
      // comparison below.
      float rate = ((float)user.population.currentPeople / (float)user.population.peopleCapacity) * 100;
      // under takes priority. When it is set, over must also hold if it is set. So with under 80
      // and over 50, a rate of 75 gives 1 and a rate of 40 gives 0. equal is checked only when
      // neither bound is set, and with all three unset the result is 0.
      if (m_under != -1)
      {
        if (m_over != -1 && !isOver(rate))
          return 0;
        return (!isUnder(rate)) ? 0 : 1;
      }
      else
      if (m_over != -1)
      {
        if (m_under != -1 && !isUnder(rate))
          return 0;
        return (!isOver(rate)) ? 0 : 1;
      }
      else
      if (m_equal != -1)
      {
        // Exact equality with the float rate. equal 75 matches 30 people of 40 but not 31 of 40,
        // which gives 77.5.
        return m_equal != rate ? 0 : 1;
      }
      return 0;
    }

    private bool isOver(float rate)
    {
      // Strict comparison: a rate equal to m_over does not count as over.
      return m_over < rate;
    }

    private bool isUnder(float rate)
    {
      // Also strict: a rate equal to m_under does not count as under.
      return m_under > rate;
    }
  }

  // サプライズを要求する
  [SubClass(ConditionType.HAS_SURPRISE)]
  [StaticSerializable]
  public class HasSupriseCondition : TargetUserCondtion, IStaticSerializable
  {
    /// <summary>
    /// Required, and decoded through ObjSerializer.DeserializeEnum from "surpriseType".
    /// </summary>
    [SerializableField("surpriseType")]
    protected SurpriseModel.Type m_type;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      value = dict["surpriseType"];
      this.m_type = (SurpriseModel.Type)(int)ObjSerializer.DeserializeEnum(ctx, typeof(SurpriseModel.Type), value);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // 対象サプライズ
    public SurpriseModel.Type type { get { return m_type; } }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Checks the session's surprise object for null before reading the surprise type. With no
      // surprise object the result is 0.
      SurpriseBase so = user.session.surpriseObject;
      if (so != null)
      {
        // Returns the base's value when the session's surprise has the configured type, and 0 for
        // any other type.
        return user.session.surprise.type == type
          ? value
          : 0
          ;
      }
      return 0;
    }
  }

  // サプライズを要求しない
  [SubClass(ConditionType.HAS_NOT_SURPRISE)]
  [StaticSerializable]
  public class HasNotSurpriseCondition : TargetUserCondtion, IStaticSerializable
  {
    [SerializableField("surpriseType")]
    protected SurpriseModel.Type m_type;

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      value = dict["surpriseType"];
      this.m_type = (SurpriseModel.Type)(int)ObjSerializer.DeserializeEnum(ctx, typeof(SurpriseModel.Type), value);
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    // 対象サプライズ
    public SurpriseModel.Type type { get { return m_type; } }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    /// <summary>
    /// The reverse of HasSupriseCondition. It returns 0 only when a surprise object exists and its
    /// type equals the configured one. With no surprise object, or a different type, it returns the
    /// base's value.
    /// </summary>
    public override int GetCurrentValue(UserModel user)
    {
      SurpriseModel sm = user.session.surprise;
      SurpriseBase so = user.session.surpriseObject;
      if (so != null)
      {
        return sm.type != type
          ? value
          : 0
          ;
      }
      return value;
    }
  }

  // 対象のセッションがマルチかを判定する
  [SubClass(ConditionType.IS_MULTI)]
  [StaticSerializable]
  public class IsPvpCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Reads the static Session.current and ignores the user argument, so the result depends on
      // whichever session is active.
      return Session.current.isMulti ? value : 0;
    }
  }

  // 対象のセッションが隣人視察UIを含むかを判定する
  [SubClass(ConditionType.IS_PSEUDO)]
  [StaticSerializable]
  public class IsPseudoCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Like IsPvpCondition, this depends only on the active session's isPseudo flag.
      return Session.current.isPseudo ? value : 0;
    }
  }

  // 対象のセッションが自分の都市かを判定する
  [SubClass(ConditionType.IS_MYCITY)]
  [StaticSerializable]
  public class IsMyCityCondition : TargetUserCondtion, IStaticSerializable
  {
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      var dict = o as Dictionary<string, object>;
      object value = null;
      if (dict.TryGetValue("id", out value)) id = System.Convert.ToInt32(value);
      if (dict.TryGetValue("value", out value)) m_value = new XorInt(System.Convert.ToInt32(value), ctx);
      if (dict.TryGetValue("incrementable", out value)) incrementable = System.Convert.ToBoolean(value);
    }

    public override string GetDescription()
    {
      return string.Empty;
    }

    public override SpriteRepresentation GetIcon()
    {
      return SpriteRepresentation.UI("CB_UI_Icon_Present01_A_001");
    }

    public override int GetCurrentValue(UserModel user)
    {
      // Needs both a session that is not multi and isMyCity. A multi session gives 0 even when
      // isMyCity is true.
      return !Session.current.isMulti && Session.current.isMyCity ? value : 0;
    }
  }

  #endregion
}
