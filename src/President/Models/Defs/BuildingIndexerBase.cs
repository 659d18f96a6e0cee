/*
 * Groups indexed items into lists keyed by an int id that each subclass derives in RetrieveId.
 * Callers can enumerate one id's items, cast to a type they choose. Items enter and leave through
 * the indexer add and remove hooks, and a key's list is created when its first item is added.
 */
using President.Models.Defs;
using System.Collections;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public abstract class BuildingIndexerBase<T> : Indexer<T>
  {
    protected abstract int RetrieveId(T o);

    private Dictionary<int, List<object>> m_dictionary = new Dictionary<int, List<object>>();

    protected BuildingIndexerBase()
      : base()
    {
    }

    public override void OnAddElement(T o)
    {
      List<object> objectList = (List<object>) null;
      int key = this.RetrieveId(o);
      // Adding the same item twice stores it twice.
      if (this.m_dictionary.TryGetValue(key, out objectList))
      {
        objectList.Add((object) o);
      }
      else
      {
        objectList = new List<object>();
        objectList.Add((object) o);
        this.m_dictionary[key] = objectList;
      }
    }

    public override void OnRemoveElement(T o)
    {
      int key = this.RetrieveId(o);
      List<object> objectList = (List<object>) null;
      // Remove drops only the first matching entry, and a list that becomes empty stays in the
      // dictionary.
      if (this.m_dictionary.TryGetValue(key, out objectList))
        objectList.Remove((object) o);
      else
        new KeyNotFoundException(string.Format("remove {0} not found", (object) key));
    }

    /// <summary>
    /// Enumeration is deferred. An unknown id yields nothing, and an item that is not a T0 fails
    /// its cast when it is reached.
    /// </summary>
    public IEnumerable<T0> Get<T0>(int id)
    {
      List<object> pendingList = (List<object>) null;
      if (this.m_dictionary.TryGetValue(id, out pendingList))
      {
        foreach (object itemHolder in pendingList)
          yield return (T0) itemHolder;
      }
    }
  }
}
