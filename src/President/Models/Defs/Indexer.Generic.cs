/*
 * Typed indexer base. Initialize passes every object in the list to OnAddElement as a T, and
 * subclasses override the empty add and remove hooks.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class Indexer<T> : Indexer
  {
    public Indexer()
      : base()
    {
    }

    public override void Initialize(List<object> list)
    {
      object o;
      using (List<object>.Enumerator enumerator = list.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          o = enumerator.Current;
          // An element that is not a T throws on this cast, and the remaining elements are not
          // added.
          this.OnAddElement((T) o);
        }
      }
    }

    public virtual void OnAddElement(T o)
    {
    }

    public virtual void OnRemoveElement(T o)
    {
    }
  }
}
