/*
 * Maps an int key to a set of targets, both taken from each indexed element by a retriever R that
 * is created once per indexer. It returns the set for a key, or a shared empty set. Sets are
 * stored as object and cast back to HashSet<O>.
 */
using President.Models.Defs;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class IDDictionaryIndexer<T, R, O> : Indexer<T> where R : IDRetriever<T, O>, new()
  {
    private HashSet<O> m_empty = new HashSet<O>();
    private Dictionary<int, object> m_dictionary = new Dictionary<int, object>();
    private R m_retriever = new R();

    public IDDictionaryIndexer()
      : base()
    {
    }

    public override void OnAddElement(T o)
    {
      object obj = null;
      // Because targets are held in a set, two elements with the same key and target store that
      // target once, and removing either one drops it.
      if (this.m_dictionary.TryGetValue(this.m_retriever.Retrieve(o), out obj))
      {
        (obj as HashSet<O>).Add(this.m_retriever.RetrieveTarget(o));
      }
      else
      {
        obj = (object) new HashSet<O>();
        (obj as HashSet<O>).Add(this.m_retriever.RetrieveTarget(o));
        this.m_dictionary[this.m_retriever.Retrieve(o)] = obj;
      }
    }

    public override void OnRemoveElement(T o)
    {
      object obj = null;
      if (this.m_dictionary.TryGetValue(this.m_retriever.Retrieve(o), out obj))
        (obj as HashSet<O>).Remove(this.m_retriever.RetrieveTarget(o));
      else
        new KeyNotFoundException(string.Format("remove {0} not found", (object) o));
    }

    public HashSet<O> Get(int id)
    {
      object obj = null;
      // Unknown ids get m_empty, the same instance on every call.
      return this.m_dictionary.TryGetValue(id, out obj) ? obj as HashSet<O> : this.m_empty;
    }
  }
}
