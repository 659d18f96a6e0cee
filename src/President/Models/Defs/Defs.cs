/*
 * Defines three data-driven definitions: disruption and graffiti happenings, and per-happening
 * parameters. Each fills its fields from a string-keyed dictionary in Deserialize, and numeric ids
 * and values are wrapped in XorInt built with the serialization context. Both happening kinds
 * refuse to produce an ability model and take their completion title from the shared constants.
 * The parameter def links back to its happening by id, and HappeningIndexer finds it again through
 * that link.
 */
using President.Models.Defs;
using System;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
  [SubClassAttribute(HappeningType.DISRUPTION)]
  [StaticSerializableAttribute]
  public class DisruptionHappeningDef : HappeningDef, IStaticSerializable
  {
    public DisruptionHappeningDef()
      : base()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      // If o is not a Dictionary<string, object>, dictionary is null and the first lookup throws
      // NullReferenceException.
      Dictionary<string, object> dictionary = o as Dictionary<string, object>;
      object obj = null;
      // Keys read with the indexer are required, and a missing one throws KeyNotFoundException.
      // Keys read with TryGetValue are optional and leave their field unchanged when absent.
      object o1 = dictionary["type"];
      this.m_type = (HappeningType) ObjSerializer.DeserializeEnum(ctx, typeof (HappeningType), o1);
      if (dictionary.TryGetValue("happeningMobs", out obj))
      {
        IList list = obj as IList;
        // If the key is present but its value is not a list, m_mobs is set to null rather than
        // left as it was.
        if (list == null)
        {
          this.m_mobs = (List<HappeningMobModel>) null;
        }
        else
        {
          this.m_mobs = new List<HappeningMobModel>(list.Count);
          // Each entry is deserialized as a HappeningMobModel and added in source order.
          for (int index = 0; index < list.Count; ++index)
          {
            HappeningMobModel happeningMobModel = (HappeningMobModel) ObjSerializer.DeserializeImpl(ctx, typeof (HappeningMobModel), list[index]);
            this.m_mobs.Add(happeningMobModel);
          }
        }
      }
      object o2 = dictionary["badStatusMsg"];
      this.m_badStatusMsg = (Message.Common_msg) ObjSerializer.DeserializeEnum(ctx, typeof (Message.Common_msg), o2);
      object o3 = dictionary["warningMsg"];
      this.m_warningMsg = (Message.Common_msg) ObjSerializer.DeserializeEnum(ctx, typeof (Message.Common_msg), o3);
      object o4 = dictionary["rescuingMsg"];
      this.m_rescuingMsg = (Message.Common_msg) ObjSerializer.DeserializeEnum(ctx, typeof (Message.Common_msg), o4);
      object o5 = dictionary["color"];
      this.m_color = (ColorModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (ColorModel), o5);
      object o6 = dictionary["transmitEffect"];
      this.m_transmitEffect = Convert.ToBoolean(o6);
      object o7 = dictionary["resolveSpeed"];
      // The value under the resolveSpeed key is stored in m_reserveSpeed.
      this.m_reserveSpeed = new XorInt(Convert.ToInt32(o7), ctx);
      if (dictionary.TryGetValue("effectFileName", out obj))
        this.m_effectFileName = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (TranslateModel), obj);
      object o8 = dictionary["id"];
      this.m_id = new XorInt(Convert.ToInt32(o8), ctx);
      // Without a v key, m_compatibleVersion keeps whatever value it had before.
      if (!dictionary.TryGetValue("v", out obj))
        return;
      this.m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
    }

    /// <summary>
    /// Always throws, so this happening type never yields an ability model.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash)
    {
      throw new InvalidOperationException("Disruption can't available");
    }

    /// <summary>
    /// The title comes from the shared constants, not from the deserialized data.
    /// </summary>
    public override string completeTitle => ConstantsDef.Instance.disruptionCompleteTitle;
  }
}

namespace President.Models.Defs
{
  [StaticSerializableAttribute]
  [SubClassAttribute(HappeningType.GRAFFITI)]
  public class GraffitiHappeningDef : HappeningDef, IStaticSerializable
  {
    public GraffitiHappeningDef()
      : base()
    {
    }

    /// <summary>
    /// Reads the same keys with the same required and optional split as the disruption def's
    /// Deserialize.
    /// </summary>
    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      Dictionary<string, object> dictionary = o as Dictionary<string, object>;
      object obj = null;
      object o1 = dictionary["type"];
      this.m_type = (HappeningType) ObjSerializer.DeserializeEnum(ctx, typeof (HappeningType), o1);
      if (dictionary.TryGetValue("happeningMobs", out obj))
      {
        IList list = obj as IList;
        if (list == null)
        {
          this.m_mobs = (List<HappeningMobModel>) null;
        }
        else
        {
          this.m_mobs = new List<HappeningMobModel>(list.Count);
          for (int index = 0; index < list.Count; ++index)
          {
            HappeningMobModel happeningMobModel = (HappeningMobModel) ObjSerializer.DeserializeImpl(ctx, typeof (HappeningMobModel), list[index]);
            this.m_mobs.Add(happeningMobModel);
          }
        }
      }
      object o2 = dictionary["badStatusMsg"];
      this.m_badStatusMsg = (Message.Common_msg) ObjSerializer.DeserializeEnum(ctx, typeof (Message.Common_msg), o2);
      object o3 = dictionary["warningMsg"];
      this.m_warningMsg = (Message.Common_msg) ObjSerializer.DeserializeEnum(ctx, typeof (Message.Common_msg), o3);
      object o4 = dictionary["rescuingMsg"];
      this.m_rescuingMsg = (Message.Common_msg) ObjSerializer.DeserializeEnum(ctx, typeof (Message.Common_msg), o4);
      object o5 = dictionary["color"];
      this.m_color = (ColorModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (ColorModel), o5);
      object o6 = dictionary["transmitEffect"];
      this.m_transmitEffect = Convert.ToBoolean(o6);
      object o7 = dictionary["resolveSpeed"];
      this.m_reserveSpeed = new XorInt(Convert.ToInt32(o7), ctx);
      if (dictionary.TryGetValue("effectFileName", out obj))
        this.m_effectFileName = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (TranslateModel), obj);
      object o8 = dictionary["id"];
      this.m_id = new XorInt(Convert.ToInt32(o8), ctx);
      if (!dictionary.TryGetValue("v", out obj))
        return;
      this.m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
    }

    /// <summary>
    /// Always throws, so this happening type never yields an ability model.
    /// </summary>
    public override BuildingAbilityModel GetUnsupportAbilityModel(DateTime time, string hash)
    {
      throw new InvalidOperationException("Graffiti can't available");
    }

    public override string completeTitle => ConstantsDef.Instance.graffitiCompleteTitle;

    /// <summary>
    /// Together with the next property, this marks graffiti as offered in promotions and only
    /// there.
    /// </summary>
    public override bool availableInPromotion => true;

    public override bool onlyAvailableInPromotion => true;
  }
}

namespace President.Models.Defs
{
  /// <summary>
  /// Holds the per-happening parameters read from data: the owning happening, duration, hit points,
  /// move cost and an optional file name.
  /// </summary>
  [StaticSerializableAttribute]
  public class HappeningParamDef : Def<HappeningParamDef>, IStaticSerializable, IBelongsToHappening
  {
    [SerializableFieldAttribute("happeningId", "HappeningDef")]
    protected Def<HappeningDef>.Ref m_happeeningDef;
    [SerializableFieldAttribute("duration", "ハプニングの発生期間(実際はこの値に建物のマス数を掛けて使う)")]
    protected ScalableTimeSpan m_duration;
    [SerializableFieldAttribute("hitPoint", "最大HP")]
    protected XorInt m_hp;
    [SerializableFieldAttribute("moveCost", "移動速度")]
    protected ScalableTimeSpan m_moveCost;
    [OptionalAttribute]
    [SerializableFieldAttribute("fileName", "生成ファイル名(怪獣用?)")]
    protected TranslateModel m_fileName;

    public HappeningParamDef()
      : base()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      Dictionary<string, object> dictionary = o as Dictionary<string, object>;
      object obj = null;
      object o1 = dictionary["happeningId"];
      // The happening is kept as a reference by id, and happeningDef resolves it through
      // Ref.Value.
      this.m_happeeningDef = new Def<HappeningDef>.Ref(new XorInt(Convert.ToInt32(o1), ctx));
      object o2 = dictionary["duration"];
      this.m_duration = (ScalableTimeSpan) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (ScalableTimeSpan), o2);
      object o3 = dictionary["hitPoint"];
      this.m_hp = new XorInt(Convert.ToInt32(o3), ctx);
      object o4 = dictionary["moveCost"];
      this.m_moveCost = (ScalableTimeSpan) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (ScalableTimeSpan), o4);
      // When fileName is absent, m_fileName is left as it was.
      if (dictionary.TryGetValue("fileName", out obj))
        this.m_fileName = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof (TranslateModel), obj);
      object o5 = dictionary["id"];
      this.m_id = new XorInt(Convert.ToInt32(o5), ctx);
      if (!dictionary.TryGetValue("v", out obj))
        return;
      this.m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
    }

    public HappeningDef happeningDef => this.m_happeeningDef.Value;

    public ScalableTimeSpan duration => this.m_duration;

    public int hp => (int) this.m_hp;

    public ScalableTimeSpan moveCost => this.m_moveCost;

    public string fileName => (string) this.m_fileName;

    /// <summary>
    /// Returns the params grouped under this happening's id by the HappeningIndexer obtained from
    /// Def&lt;HappeningParamDef&gt;. A null happening returns the params that have no happening.
    /// </summary>
    public static IEnumerable<HappeningParamDef> Get(HappeningDef happening) => Def<HappeningParamDef>.Indexer<HappeningIndexer>().Get<HappeningParamDef>(happening);
  }
}
