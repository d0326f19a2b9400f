using System;
using System.Collections.ObjectModel;

namespace CalraTo
{
  /// <summary>
  /// A list that holds each value once: adding a value already present leaves the list as it is,
  /// so a value's index is the position of its first appearance.
  /// </summary>
  public class UniqueList<T> : Collection<T>
  {
    protected override void InsertItem(int index, T item)
    {
      if (Contains(item)) return;
      base.InsertItem(index, item);
    }

    /// <summary>
    /// The index of the value, added at the end first when it is new.
    /// </summary>
    public int AddOrGetIndex(T item)
    {
      Add(item);
      return IndexOf(item);
    }
  }
}
