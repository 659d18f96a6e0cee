/*
 * Groups items that belong to a happening into lists keyed by that happening's id, using 0 for
 * items with none. It enumerates one happening's items, cast to a requested type. The list
 * handling is the same as in the building indexer base, but the lists are typed.
 */
using President.Models.Defs;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class HappeningIndexer : Indexer<IBelongsToHappening>
  {
    private Dictionary<int, List<IBelongsToHappening>> m_dictionary = new Dictionary<int, List<IBelongsToHappening>>();

    public HappeningIndexer()
      : base()
    {
    }

    private int RetrieveId(IBelongsToHappening o)
    {
      int id = 0;
      HappeningDef happeningDef = o.happeningDef;
      if (happeningDef != null)
        id = happeningDef.id;
      return id;
    }

    public override void OnAddElement(IBelongsToHappening o)
    {
      List<IBelongsToHappening> belongsToHappeningList = (List<IBelongsToHappening>) null;
      int key = this.RetrieveId(o);
      // The first item for a key creates its list, and later items append, so duplicates are kept.
      if (this.m_dictionary.TryGetValue(key, out belongsToHappeningList))
      {
        belongsToHappeningList.Add(o);
      }
      else
      {
        belongsToHappeningList = new List<IBelongsToHappening>();
        belongsToHappeningList.Add(o);
        this.m_dictionary[key] = belongsToHappeningList;
      }
    }

    public override void OnRemoveElement(IBelongsToHappening o)
    {
      int key = this.RetrieveId(o);
      List<IBelongsToHappening> belongsToHappeningList = (List<IBelongsToHappening>) null;
      // Remove drops only the first matching entry, and a list that becomes empty stays in the
      // dictionary.
      if (this.m_dictionary.TryGetValue(key, out belongsToHappeningList))
        belongsToHappeningList.Remove(o);
      else
        new KeyNotFoundException(string.Format("remove {0} not found", (object) key));
    }

    /// <summary>
    /// Enumeration is deferred, so changing the list during enumeration makes List throw
    /// InvalidOperationException. A null happening reads key 0, and an item that is not a T fails
    /// its cast when it is reached.
    /// </summary>
    public IEnumerable<T> Get<T>(HappeningDef happening) where T : IBelongsToHappening
    {
      List<IBelongsToHappening> items = (List<IBelongsToHappening>) null;
      int index = happening != null ? happening.id : 0;
      if (this.m_dictionary.TryGetValue(index, out items))
      {
        foreach (IBelongsToHappening item in items)
          yield return (T) item;
      }
    }
  }
}
