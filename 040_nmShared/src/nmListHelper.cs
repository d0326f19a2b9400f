/*
 * Index-checked wrappers over the non-generic IList. Out-of-range indexes do not throw here.
 * Inserts and sets fall back to appending, reads return null, and removals and moves return false.
 * The methods that take an index all check it with CheckBounds.
 */
using System.Collections;

namespace nmShared
{
  public class nmListHelper
  {
    /// <summary>
    /// Returns the index where the item ended up. An index equal to Count also appends, with the
    /// same result as inserting there.
    /// </summary>
    public static int Insert(IList List, int index, object objItem)
    {
      if (!nmListHelper.CheckBounds(List, index))
        return nmListHelper.Add(List, objItem);
      List.Insert(index, objItem);
      return index;
    }

    public static int Add(IList List, object objItem)
    {
      return List.Add(objItem);
    }

    public static void AddRange(IList lstTarget, IList lstSource)
    {
      foreach (object obj in (IEnumerable) lstSource)
        lstTarget.Add(obj);
    }

    public static void AddRange(IList lstTarget, object[] arrSource)
    {
      foreach (object obj in arrSource)
        lstTarget.Add(obj);
    }

    public static void AddRange(IList lstTarget, CollectionBase clnSource)
    {
      foreach (object obj in clnSource)
        lstTarget.Add(obj);
    }

    public static int Set(IList List, int iIndex, object objItem)
    {
      if (!nmListHelper.CheckBounds(List, iIndex))
        return List.Add(objItem);
      List[iIndex] = objItem;
      return iIndex;
    }

    public static object Item(IList List, int iIndex)
    {
      return !nmListHelper.CheckBounds(List, iIndex) ? (object) null : List[iIndex];
    }

    /// <summary>
    /// A null item gives -1 without asking the list.
    /// </summary>
    public static int IndexOf(IList List, object objItem)
    {
      if (objItem == null)
        return -1;
      return List.IndexOf(objItem);
    }

    public static bool CheckBounds(IList List, int iIndex)
    {
      if (iIndex >= 0)
        return iIndex < List.Count;
      return false;
    }

    /// <summary>
    /// Shifts the items between the old and new positions by one and drops the item into place, so
    /// the count does not change. For example, moving D to 1 in [A,B,C,D]: C goes to 3, B goes to
    /// 2, then D goes to 1, giving [A,D,B,C].
    /// </summary>
    public static bool Move(IList List, object objItem, int iIndexNew)
    {
      if (objItem == null || !nmListHelper.CheckBounds(List, iIndexNew))
        return false;
      // When the list holds duplicates, only the first match is moved.
      int iIndex = nmListHelper.IndexOf(List, objItem);
      if (!nmListHelper.CheckBounds(List, iIndex) || iIndex == iIndexNew)
        return false;
      if (iIndex > iIndexNew)
      {
        for (int index = iIndex - 1; index >= iIndexNew; --index)
          List[index + 1] = List[index];
      }
      else
      {
        for (int index = iIndex + 1; index <= iIndexNew; ++index)
          List[index - 1] = List[index];
      }
      List[iIndexNew] = objItem;
      return true;
    }

    public static bool Remove(IList List, object objItem)
    {
      // IndexOf gives -1 for a null or absent item, which fails the bounds check.
      if (!nmListHelper.CheckBounds(List, nmListHelper.IndexOf(List, objItem)))
        return false;
      List.Remove(objItem);
      return true;
    }

    public static bool Remove(IList List, int iIndex)
    {
      if (!nmListHelper.CheckBounds(List, iIndex))
        return false;
      List.RemoveAt(iIndex);
      return true;
    }
  }
}
