/*
 * Untyped indexer root whose Initialize receives the elements to index and does nothing with them
 * here.
 */
using President.Models.Defs;
using System.Collections.Generic;

namespace President.Models.Defs
{
  public class Indexer
  {
    public Indexer()
      : base()
    {
    }

    public virtual void Initialize(List<object> list)
    {
    }
  }
}
