/*
 * Supplies, for each indexed element, the int key and the target value that IDDictionaryIndexer
 * stores.
 */
using President.Models.Defs;

namespace President.Models.Defs
{
  public abstract class IDRetriever<T, O>
  {
    public abstract int Retrieve(T obj);

    public abstract O RetrieveTarget(T obj);

    protected IDRetriever()
      : base()
    {
    }
  }
}
