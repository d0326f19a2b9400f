/*
 * Classifies grid cell values as empty, full or abnormal, and folds a row of cells into one
 * result. The array overload passes each cell to the ref overload. That overload merges the cell's
 * status into the running result. It stops the scan once the row is known to be partial (a mix of
 * empty and full cells) or abnormal.
 */
namespace nmShared
{
  public class nmGridRowChecker
  {
    public static nmRowCheckRetVal GetCellValueStatus(object cellData)
    {
      if (cellData == null)
        return nmRowCheckRetVal.Empty;
      // Only doubles can be abnormal: NaN, infinity, or outside the ±1E+25 bounds. Any other value
      // counts as full when its text is not empty.
      if (cellData is double && nmMathHelper.ValueIsAbnormal((double) cellData))
        return nmRowCheckRetVal.Abnormal;
      return cellData.ToString().Length <= 0 ? nmRowCheckRetVal.Empty : nmRowCheckRetVal.Full;
    }

    /// <summary>
    /// Returns true when the scan can stop. The seed Partial matches neither test, so the first
    /// cell sets Empty or Full. For example, cells "" and 5 give Empty, then Partial with true.
    /// </summary>
    public static bool GetCellValueStatus(object cellData, ref nmRowCheckRetVal curResult)
    {
      switch (nmGridRowChecker.GetCellValueStatus(cellData))
      {
        case nmRowCheckRetVal.Empty:
          if (curResult != nmRowCheckRetVal.Full)
          {
            curResult = nmRowCheckRetVal.Empty;
            return false;
          }
          curResult = nmRowCheckRetVal.Partial;
          return true;
        case nmRowCheckRetVal.Full:
          if (curResult != nmRowCheckRetVal.Empty)
          {
            curResult = nmRowCheckRetVal.Full;
            return false;
          }
          curResult = nmRowCheckRetVal.Partial;
          return true;
        case nmRowCheckRetVal.Abnormal:
          curResult = nmRowCheckRetVal.Abnormal;
          return true;
        default:
          curResult = nmRowCheckRetVal.Abnormal;
          return true;
      }
    }

    public static nmRowCheckRetVal GetCellValueStatus(ref object[] arrParams)
    {
      if (arrParams == null)
        return nmRowCheckRetVal.Empty;
      int length = arrParams.Length;
      if (length <= 0)
        return nmRowCheckRetVal.Empty;
      nmRowCheckRetVal curResult = nmRowCheckRetVal.Partial;
      for (int index = 0; index < length; ++index)
      {
        if (nmGridRowChecker.GetCellValueStatus(arrParams[index], ref curResult))
          return curResult;
      }
      return curResult;
    }
  }
}
