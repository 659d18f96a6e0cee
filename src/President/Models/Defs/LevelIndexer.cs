/*
 * Keeps, for each tag, a list of levelable items sorted by target value, inserting each item at
 * its binary-search position. It answers lookups by experience: the item at or below a value, the
 * item above it, an item's neighbours, and the first or last item. Every lookup depends on each
 * list staying sorted, and only OnAddElement keeps that order.
 */
using System;
using System.Collections.Generic;
using Core;

namespace President.Models.Defs
{
  public class LevelIndexer : Indexer<ILevelable>
  {
    /// <summary>
    /// Tag keys are matched with the tag's own Equals and GetHashCode, and a null tag throws
    /// ArgumentNullException.
    /// </summary>
    private Dictionary<object, List<ILevelable>> m_values = new Dictionary<object, List<ILevelable>>();
    private LevelComparer m_comparer = new LevelComparer();
    private static Logger logger = new Logger("ingame.models.levelindexer");

    public LevelIndexer()
      : base()
    {
    }

    public override void OnAddElement(ILevelable o)
    {
      if (!this.m_values.ContainsKey(o.tag))
        this.m_values[o.tag] = new List<ILevelable>();
      // For targets [10, 20, 30], adding 20 finds index 1. It is flipped to ~1 and back, so the
      // item is inserted at 1, ahead of the equal one. Adding 25 gets ~2 and is inserted at 2.
      int index = this.m_values[o.tag].BinarySearch(o, (IComparer<ILevelable>) this.m_comparer);
      if (index >= 0)
        index = ~index;
      this.m_values[o.tag].Insert(~index, o);
    }

    /// <summary>
    /// An unknown tag throws KeyNotFoundException. Remove uses Equals and drops the first match,
    /// which keeps the list sorted.
    /// </summary>
    public override void OnRemoveElement(ILevelable o) => this.m_values[o.tag].Remove(o);

    public T Get<T>(int experience, object tag) where T : class, ILevelable
    {
      if (!this.m_values.ContainsKey(tag))
        return (T) null;
      List<ILevelable> values = this.m_values[tag];
      LevelKey levelKey = new LevelKey();
      levelKey.experience = experience;
      levelKey.tag = tag;
      int index = values.BinarySearch((ILevelable) levelKey, (IComparer<ILevelable>) this.m_comparer);
      if (index >= 0)
        return this.m_values[tag][index] as T;
      // This is a floor lookup. With [10, 20, 30], experience 25 gives insertion index 2 and
      // returns 20, 40 returns 30, and 5 falls back to the first item, 10. An exact 30 returns 30.
      int insertionIndex = ~index;
      return insertionIndex > 0 ? this.m_values[tag][insertionIndex - 1] as T : this.m_values[tag][insertionIndex] as T;
    }

    public T GetNext<T>(int experience, object tag) where T : class, ILevelable
    {
      if (!this.m_values.ContainsKey(tag))
        return (T) null;
      List<ILevelable> values = this.m_values[tag];
      LevelKey levelKey = new LevelKey();
      levelKey.experience = experience;
      levelKey.tag = tag;
      // This returns the first item above experience. With [10, 20, 30], both 20 and 25 return 30,
      // and 30 or more returns null.
      int index = values.BinarySearch((ILevelable) levelKey, (IComparer<ILevelable>) this.m_comparer);
      if (index >= 0)
        return index >= this.m_values[tag].Count - 1 ? (T) null : this.m_values[tag][index + 1] as T;
      int insertionIndex = ~index;
      return insertionIndex == this.m_values[tag].Count ? (T) null : (insertionIndex < this.m_values[tag].Count ? this.m_values[tag][insertionIndex] as T : (T) null);
    }

    public T GetNext<T>(T obj) where T : class, ILevelable
    {
      List<ILevelable> value = this.m_values[((ILevelable) obj).tag];
      // obj is located by target value only, and the method returns the item after that position,
      // or null at the end of the list.
      int index = value.BinarySearch((ILevelable) obj, (IComparer<ILevelable>) this.m_comparer);
      return index != value.Count - 1 ? value[index + 1] as T : (T) null;
    }

    public T GetPrev<T>(T obj) where T : class, ILevelable
    {
      List<ILevelable> value = this.m_values[((ILevelable) obj).tag];
      int index = value.BinarySearch((ILevelable) obj, (IComparer<ILevelable>) this.m_comparer);
      // Returns the item before obj, or the item at position 0 itself when obj is already first.
      return index > 0 ? value[index - 1] as T : value[index] as T;
    }

    public T GetLast<T>(object tag) where T : class, ILevelable
    {
      List<ILevelable> levelableList = (List<ILevelable>) null;
      // Returns null for an unknown tag, whereas an unknown tag in GetNext(T) or GetPrev throws
      // KeyNotFoundException.
      return this.m_values.TryGetValue(tag, out levelableList) ? levelableList[levelableList.Count - 1] as T : (T) null;
    }

    public T GetFirst<T>(object tag) where T : class, ILevelable
    {
      List<ILevelable> levelableList = (List<ILevelable>) null;
      // Returns null for an unknown tag, otherwise the item with the smallest target value.
      return this.m_values.TryGetValue(tag, out levelableList) ? levelableList[0] as T : (T) null;
    }
  }
}
