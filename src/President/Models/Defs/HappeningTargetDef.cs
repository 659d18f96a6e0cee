/*
 * Links a happening to a building type it can target, both read from data as id references.
 * Callers can get every building type linked to one happening through HappeningTargetIndexer.
 */
using President.Models.Defs;
using System;
using System.Collections.Generic;

namespace President.Models.Defs
{
  [StaticSerializableAttribute]
  public class HappeningTargetDef : Def<HappeningTargetDef>, IStaticSerializable
  {
    [SerializableFieldAttribute("happeningId")]
    protected Def<HappeningDef>.Ref m_happening;
    [SerializableFieldAttribute("buildingTypeId")]
    protected Def<BuildingTypeDef>.Ref m_buildingType;

    public HappeningTargetDef()
      : base()
    {
    }

    void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
    {
      Dictionary<string, object> dictionary = o as Dictionary<string, object>;
      object obj = null;
      object o1 = dictionary["happeningId"];
      // Both ids are required keys, and each becomes a Ref wrapping an XorInt built with the
      // context.
      this.m_happening = new Def<HappeningDef>.Ref(new XorInt(Convert.ToInt32(o1), ctx));
      object o2 = dictionary["buildingTypeId"];
      this.m_buildingType = new Def<BuildingTypeDef>.Ref(new XorInt(Convert.ToInt32(o2), ctx));
      object o3 = dictionary["id"];
      this.m_id = new XorInt(Convert.ToInt32(o3), ctx);
      if (!dictionary.TryGetValue("v", out obj))
        return;
      this.m_compatibleVersion = new XorInt(Convert.ToInt32(obj), ctx);
    }

    public HappeningDef happening => this.m_happening.Value;

    public BuildingTypeDef buildingType => this.m_buildingType.Value;

    /// <summary>
    /// Returns the indexer's stored set itself, or a shared empty set. Changing the result
    /// therefore alters the index or that shared set. A null happening throws
    /// NullReferenceException.
    /// </summary>
    public static HashSet<BuildingTypeDef> Get(HappeningDef happening) => Def<HappeningTargetDef>.Indexer<HappeningTargetIndexer>().Get(happening.id);
  }
}
