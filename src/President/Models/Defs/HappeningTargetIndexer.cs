/*
 * Indexes happening target defs into sets of building types keyed by happening id. A nested
 * retriever supplies both the key and the stored target.
 */
using President.Models.Defs;

namespace President.Models.Defs
{
  public class HappeningTargetIndexer : IDDictionaryIndexer<HappeningTargetDef, HappeningTargetIndexer.Retriever, BuildingTypeDef>
  {
    public HappeningTargetIndexer()
      : base()
    {
    }

    public class Retriever : IDRetriever<HappeningTargetDef, BuildingTypeDef>
    {
      public Retriever()
        : base()
      {
      }

      public override int Retrieve(HappeningTargetDef o) => o.happening.id;

      public override BuildingTypeDef RetrieveTarget(HappeningTargetDef o) => o.buildingType;
    }
  }
}
