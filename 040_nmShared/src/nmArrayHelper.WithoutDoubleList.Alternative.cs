/*
 * Static helpers for System.Array: bounds and counts, comparisons that yield nmCompareResult,
 * resizing, deleting a row or column, conversions and copies. The central job is sorting a 2D
 * object table in place by one key column. Sort picks or detects the key type and copies that
 * column into a typed key array indexed by row number. A typed sorter then reorders the keys and
 * swaps whole rows of the table in step, so keys and rows stay aligned. Double keys use quicksort;
 * int, DateTime and string keys use selection sort.
 */
using System;
using System.Collections.Generic;

namespace nmShared
{
	/// <summary>
	/// Summary description for nmArrayHelper.
	/// </summary>
	public class nmArrayHelper
	{
		public static bool CheckDimensions(System.Array arr, int iDimension)
		{
			//Весь фокус в том, что Rank - фактически число измерений. Нумерация начинается с 0
			return 0 <= iDimension && iDimension < arr.Rank;
		}

		/// <summary>
		/// Counts from the real bounds, so it works for arrays that are not zero-based; bounds 1..5
		/// give 5, and an empty dimension (upper = lower - 1) gives 0.
		/// </summary>
		public static int Count(System.Array arr, int iDimension)
		{
			return arr.GetUpperBound(iDimension) - arr.GetLowerBound(iDimension) + 1;
		}

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		public static bool CheckBounds(System.Array arr, int iDimension, int iIndex)
		{
			return arr.GetLowerBound(iDimension) <= iIndex && iIndex <= arr.GetUpperBound(iDimension);
		}

		public static bool CheckBounds(System.Array arr, int iIndex)
		{
			return CheckBounds(arr, 0, iIndex);
		}

		/// <summary>
		/// Maps only the sign of the value: 7 gives FirstIsGreater, -3 gives FirstIsLess, and 0
		/// gives Equals.
		/// </summary>
		public static nmCompareResult CompareResultFromInt(int iIntResult)
		{
			if (iIntResult > 0)
				return nmCompareResult.FirstIsGreater;
			if (iIntResult < 0)
				return nmCompareResult.FirstIsLess;

			return nmCompareResult.Equals;
		}

		public static nmCompareResult CompareDbl(double obj1, double obj2, nmCompareType nmcType)
		{
			try
			{
				// When either value is NaN, both relational tests are false, so NaN compares as
				// Equals to anything.
				if (obj1 > obj2)
					return nmCompareResult.FirstIsGreater;
				else if (obj1 < obj2)
					return nmCompareResult.FirstIsLess;
				else
					return nmCompareResult.Equals;
			}
			catch
			{
				return CompareResultFromInt(nmStringHelper.Compare(obj1.ToString(), obj2.ToString()));
			}
		}

		/// <summary>
		/// Nulls sort before any value, and two nulls are Equals. DataTime parses the string forms
		/// of both values. String compares their string forms. Object unboxes both values as Int64,
		/// which works only for boxed longs; a boxed int throws InvalidCastException. Every other
		/// type, including Integer and Double, returns Unknown.
		/// </summary>
		public static nmCompareResult CompareObj(object obj1, object obj2, nmCompareType nmcType)
		{
			if (obj1 == null && obj2 == null)
				return nmCompareResult.Equals;
			else if (obj1 == null && obj2 != null)
				return nmCompareResult.FirstIsLess;
			else if (obj1 != null && obj2 == null)
				return nmCompareResult.FirstIsGreater;
			//=====================================================================
			switch (nmcType)
			{
				case nmCompareType.DataTime:
					if (DateTime.Parse(obj1.ToString()) > DateTime.Parse(obj2.ToString()))
						return nmCompareResult.FirstIsGreater;
					else if (DateTime.Parse(obj1.ToString()) < DateTime.Parse(obj2.ToString()))
						return nmCompareResult.FirstIsLess;
					else
						return nmCompareResult.Equals;

				case nmCompareType.String:
					return CompareResultFromInt(nmStringHelper.Compare(obj1.ToString(), obj2.ToString()));

				case nmCompareType.Object:
					if ((Int64)obj1 > (Int64)obj2)
						return nmCompareResult.FirstIsGreater;
					else if ((Int64)obj1 < (Int64)obj2)
						return nmCompareResult.FirstIsLess;
					else
						return nmCompareResult.Equals;

				default:
					return nmCompareResult.Unknown;
			}
		}

		/// <summary>
		/// Tests the exact runtime type: DateTime gives DataTime, double gives Double and int gives
		/// Integer. Null and every other type, such as a boxed long, float or decimal, give String.
		/// </summary>
		public static nmCompareType GetElemType(object oVal)
		{
			//Универсальная функция для определения типа элемента
			nmCompareType nmcType = nmCompareType.DataTime;

			if (oVal == null)
				return nmCompareType.String;

			if (oVal.GetType() != typeof(DateTime))
			{
				nmcType = nmCompareType.Double;
				if (oVal.GetType() != typeof(double))
				{
					nmcType = nmCompareType.Integer;
					if (oVal.GetType() != typeof(int))
						nmcType = nmCompareType.String;
				}
			}
			return nmcType;
		}

		/// <summary>
		/// Hoare-style partition, descending, over rows left..right inclusive. Every key swap also
		/// swaps columns iColLB..iColUB of the same two rows of arr, so each row moves with its
		/// key. The i &lt; right and j &gt; left guards keep the scans inside the range.
		/// </summary>
		static void QuickSortMax2Min(double[] item, object[,] arr
									 , int left, int right, int iColLB, int iColUB)
		{
			int i = left, j = right;
			// The pivot is copied by value, so later swaps cannot move it.
			double x = item[(left + right) / 2];

			do
			{
				while (item[i] > x && (i < right)) i++;
				while (item[j] < x && (j > left)) j--;

				if (i <= j)
				{
					double v = item[i]; item[i] = item[j]; item[j] = v;

					for (int k = iColLB; k <= iColUB; k++)
					{
						object o = arr[i, k];
						arr[i, k] = arr[j, k]; arr[j, k] = o;
					}
					i++; j--;
				}
			} while (i <= j);

			if (left < j) QuickSortMax2Min(item, arr, left, j, iColLB, iColUB);
			if (right > i) QuickSortMax2Min(item, arr, i, right, iColLB, iColUB);
		}

		/// <summary>
		/// Mirror of QuickSortMax2Min with the scan comparisons reversed, giving ascending order.
		/// </summary>
		static void QuickSortMin2Max(double[] item, object[,] arr
									 , int left, int right, int iColLB, int iColUB)
		{
			int i = left, j = right;
			double x = item[(left + right) / 2];

			do
			{
				while (item[i] < x && (i < right)) i++;
				while (item[j] > x && (j > left)) j--;

				if (i <= j)
				{
					double v = item[i]; item[i] = item[j]; item[j] = v;

					for (int k = iColLB; k <= iColUB; k++)
					{
						object o = arr[i, k];
						arr[i, k] = arr[j, k]; arr[j, k] = o;
					}
					i++; j--;
				}
			} while (i <= j);

			if (left < j) QuickSortMin2Max(item, arr, left, j, iColLB, iColUB);
			if (right > i) QuickSortMin2Max(item, arr, i, right, iColLB, iColUB);
		}

		/// <summary>
		/// Key positions are row numbers, so dArr must be indexable by every row from iRowLB to
		/// iRowUB.
		/// </summary>
		public static void SortDouble(ref double[] dArr, object[,] arr
									  , int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
		{
			if (bLessToGreater)
				QuickSortMin2Max(dArr, arr, iRowLB, iRowUB, iColLB, iColUB);
			else
				QuickSortMax2Min(dArr, arr, iRowLB, iRowUB, iColLB, iColUB);
		}

		/// <summary>
		/// Selection sort. For each position i, it finds the best key in i..iRowUB and swaps that
		/// key and its table row into place. Values that nmMathHelper.ValueIsAbnormal flags order
		/// below every normal value. They come first when ascending and last when descending, and
		/// two abnormal values are never swapped for each other.
		/// </summary>
		public static void SortInteger(ref int[] iArr, object[,] arr
									   , int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
		{
			for (int i = iRowLB; i <= iRowUB; i++)
			{
				//Ищем минимальный (максимальный) по порядку элемент и запоминаем его индекс
				int iMinIndex = i;
				bool bMinIsNAN = nmMathHelper.ValueIsAbnormal(iArr[iMinIndex]);

				for (int j = i + 1; j <= iRowUB; j++)
				{
					bool bIsNAN = nmMathHelper.ValueIsAbnormal(iArr[j]);
					bool bNeedReplace = false;
					//=====================================================================
					if (bMinIsNAN || bIsNAN) //Есть наечисла?:-):-)
					{ //Если из двух один NAN и он в нужном порядке с другим, то ничего не делаем
						bNeedReplace = ((!bMinIsNAN && bIsNAN && bLessToGreater)
										|| (bMinIsNAN && !bIsNAN && !bLessToGreater));
					}
					else //Нечисел в сравнивающихся ячейках нет
					{
						// The strict comparisons keep the earlier of two equal keys as the
						// candidate.
						bNeedReplace = (iArr[iMinIndex] > iArr[j] && bLessToGreater)
										|| (iArr[iMinIndex] < iArr[j] && !bLessToGreater);
					}

					if (bNeedReplace)
					{
						iMinIndex = j;
						bMinIsNAN = bIsNAN;
					}
				}

				//Переставляем значения в массиве и в соответствующем ему массиве ключей
				int iTmp = 0; object oTmp = null;
				// The swap is skipped when the best row is already at i.
				if (iMinIndex != i)
				{
					for (int j = iColLB; j <= iColUB; j++)
					{
						oTmp = arr[i, j]; arr[i, j] = arr[iMinIndex, j]; arr[iMinIndex, j] = oTmp;
					}

					iTmp = iArr[i]; iArr[i] = iArr[iMinIndex]; iArr[iMinIndex] = iTmp;
				}
			}
		}

		/// <summary>
		/// Same selection scheme as SortInteger, without special handling of abnormal values.
		/// </summary>
		public static void SortDateTime(ref DateTime[] dtArr, object[,] arr
										, int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
		{
			for (int i = iRowLB; i <= iRowUB; i++)
			{
				//Ищем минимальный (максимальный) по порядку элемент и запоминаем его индекс
				int iMinIndex = i;

				for (int j = i + 1; j <= iRowUB; j++)
				{
					if (dtArr[iMinIndex] > dtArr[j] && bLessToGreater
						|| dtArr[iMinIndex] < dtArr[j] && !bLessToGreater)
					{
						iMinIndex = j;
					}
				}

				//Переставляем значения в массиве и в соответствующем ему массиве ключей
				DateTime dtTmp = DateTime.MinValue; object oTmp = null;
				if (iMinIndex != i)
				{
					for (int j = iColLB; j <= iColUB; j++)
					{
						oTmp = arr[i, j]; arr[i, j] = arr[iMinIndex, j]; arr[iMinIndex, j] = oTmp;
					}

					dtTmp = dtArr[i]; dtArr[i] = dtArr[iMinIndex]; dtArr[iMinIndex] = dtTmp;
				}
			}
		}

		/// <summary>
		/// Orders by the sign of nmStringHelper.Compare, so its rules decide where null and
		/// mixed-case strings fall.
		/// </summary>
		public static void SortString(ref string[] sArr, object[,] arr
									  , int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
		{
			for (int i = iRowLB; i <= iRowUB; i++)
			{
				//Ищем минимальный (максимальный) по порядку элемент и запоминаем его индекс
				int iMinIndex = i;

				for (int j = i + 1; j <= iRowUB; j++)
				{
					if (nmStringHelper.Compare(sArr[iMinIndex], sArr[j]) > 0 && bLessToGreater
						|| nmStringHelper.Compare(sArr[iMinIndex], sArr[j]) < 0 && !bLessToGreater)
					{
						iMinIndex = j;
					}
				}

				//Переставляем значения в массиве и в соответствующем ему массиве ключей
				string sTmp = null; object oTmp = null;
				if (iMinIndex != i)
				{
					for (int j = iColLB; j <= iColUB; j++)
					{
						oTmp = arr[i, j]; arr[i, j] = arr[iMinIndex, j]; arr[iMinIndex, j] = oTmp;
					}

					sTmp = sArr[i]; sArr[i] = sArr[iMinIndex]; sArr[iMinIndex] = sTmp;
				}
			}
		}

		/// <summary>
		/// iSortColDimention is the axis that holds the columns and the other axis holds the rows.
		/// With columns on dimension 0 the array is sorted through a transposed copy.
		/// Rows before lower bound + iStartRowIndex are left in place.
		/// </summary>
		public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex
								, bool bLessToGreater, nmCompareType nmcType, int iStartRowIndex)
		{
			// With columns on dimension 0, a transposed copy keeps each axis's lower bound, so a
			// 3x10 table becomes 10x3. That copy is sorted with columns on dimension 1 and then
			// copied back.
			if (iSortColDimention == 0)
			{
				object[,] arrT = (object[,])Array.CreateInstance(typeof(object),
					new int[] { arr.GetLength(1), arr.GetLength(0) },
					new int[] { arr.GetLowerBound(1), arr.GetLowerBound(0) });
				for (int r = arr.GetLowerBound(1); r <= arr.GetUpperBound(1); r++)
					for (int c = arr.GetLowerBound(0); c <= arr.GetUpperBound(0); c++)
						arrT[r, c] = arr[c, r];

				nmArrayHelper.Sort(arrT, 1, iSortColIndex, bLessToGreater, nmcType, iStartRowIndex);

				for (int r = arr.GetLowerBound(1); r <= arr.GetUpperBound(1); r++)
					for (int c = arr.GetLowerBound(0); c <= arr.GetUpperBound(0); c++)
						arr[c, r] = arrT[r, c];
				return;
			}
			//Сортировка может вестись только по одной оси с одним ключом
			//ВНИМАНИЕ. За начало границы сортировки принимается BYROW
			int iRank = iSortColDimention == 0 ? 1 : 0;
			// iStartRowIndex is an offset from the lower bound: with lower bound 0 and start 1,
			// row 0 (such as a header row) stays in place.
			int iFrstDim = arr.GetLowerBound(iRank) + iStartRowIndex;
			int iLastDim = arr.GetUpperBound(iRank);
			int iFrstCol = arr.GetLowerBound(iSortColDimention);
			int iLastCol = arr.GetUpperBound(iSortColDimention);

			//Если тип ключевой колонки не указан, то надо в первой следующей за началом сортировки ячейке посмотреть
			if (nmcType == nmCompareType.Auto && iLastDim >= iFrstDim)
				nmcType = nmArrayHelper.GetElemType(arr.GetValue(iFrstDim, iSortColIndex));
			//=====================================================================
			int iCount = System.Math.Abs(iLastDim) + 1;

			//=====================================================================
			if (iCount == 1) //Может уже отсортирован :-)
				return;

			//=====================================================================
			try
			{
				switch (nmcType)
				{
					case nmCompareType.DataTime:
						// Each key cell is unboxed directly, so a cell that is not a DateTime
						// throws.
						DateTime[] dtArr = new DateTime[iCount];

						for (int i = iFrstDim; i <= iLastDim; i++)
							dtArr[i] = (DateTime)(arr[i, iSortColIndex]);

						nmArrayHelper.SortDateTime(ref dtArr, arr
												   , iFrstDim, iLastDim, iFrstCol, iLastCol, bLessToGreater);
						break;

					case nmCompareType.Integer:
						int[] iArr = new int[iCount];

						for (int i = iFrstDim; i <= iLastDim; i++)
							iArr[i] = Convert.ToInt32(arr[i, iSortColIndex]);

						nmArrayHelper.SortInteger(ref iArr, arr
												  , iFrstDim, iLastDim, iFrstCol, iLastCol, bLessToGreater);
						break;

					case nmCompareType.Double:
						double[] dblArr = new double[iCount];

						for (int i = iFrstDim; i <= iLastDim; i++)
						{
							object oVal = arr[i, iSortColIndex];
							// Null keys become NaN; any other number, such as a boxed int, is
							// converted to double.
							dblArr[i] = oVal == null ? Double.NaN : Convert.ToDouble(oVal);
						}

						nmArrayHelper.SortDouble(ref dblArr, arr
												 , iFrstDim, iLastDim, iFrstCol, iLastCol, bLessToGreater);
						break;

					case nmCompareType.String:
						string[] sArr = new string[iCount];

						for (int i = iFrstDim; i <= iLastDim; i++)
						{
							try
							{
								// A direct cast fails for cells that are not strings; the fallback
								// uses their string form, while a null cell stays null.
								sArr[i] = (string)(arr[i, iSortColIndex]);
							}
							catch
							{
								sArr[i] = Convert.ToString(arr[i, iSortColIndex]);
							}
						}

						nmArrayHelper.SortString(ref sArr, arr
												 , iFrstDim, iLastDim, iFrstCol, iLastCol, bLessToGreater);
						break;
				}
			}
			catch (Exception)
			{
			}
		}

		//OVERLOAD
		public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex
								, bool bLessToGreater, int iStartRowIndex)
		{
			// Leaves the key type to be detected from the data.
			nmArrayHelper.Sort(arr, iSortColDimention, iSortColIndex
							   , bLessToGreater, nmCompareType.Auto, iStartRowIndex);
		}

		public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex, bool bLessToGreater)
		{
			// Sorts every row and detects the key type.
			nmArrayHelper.Sort(arr, iSortColDimention, iSortColIndex, bLessToGreater, nmCompareType.Auto, 0);
		}

		public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex)
		{
			// Sorts every row ascending and detects the key type.
			nmArrayHelper.Sort(arr, iSortColDimention, iSortColIndex, true, nmCompareType.Auto, 0);
		}

		/// <summary>
		/// Replaces the caller's array through ref and also returns it. Null is treated as empty,
		/// and without bPreserve every element is null. A negative count throws.
		/// </summary>
		public static string[] Redim(ref string[] sArr, int iNewCount, bool bPreserve)
		{
			if (sArr == null)
				sArr = new String[0];

			// A shorter iNewCount with bPreserve keeps only the first iNewCount old
			// elements.
			string[] sRetVal = new string[iNewCount];

			//Сохраняем имеющиеся данные
			if (bPreserve)
			{
				for (int i = 0; i < sArr.Length && i < iNewCount; i++)
					sRetVal[i] = sArr[i];
			}

			sArr = sRetVal;

			//наконец возвращаем итоговый массив
			return sRetVal;
		}

		/// <summary>
		/// Copies the top-left block that both arrays share, and treats the old array as
		/// zero-based. A 3x4 array resized to 2x5 keeps [0..1, 0..3]. The break tests limit both
		/// loops to the smaller count on each axis.
		/// </summary>
		public static object[,] Redim(ref object[,] arr, int iDimentionLen_0, int iDimentionLen_1, bool bPreserve)
		{
			if (arr == null)
				arr = new object[0, 0];

			object[,] arrRetVal = new object[iDimentionLen_0, iDimentionLen_1];

			//Сохраняем имеющиеся данные
			if (bPreserve)
			{
				int i1OldRowCount = nmArrayHelper.Count(arr, 0);
				int i2OldRowCount = nmArrayHelper.Count(arr, 1);
				int i1NewRowCount = nmArrayHelper.Count(arrRetVal, 0);
				int i2NewRowCount = nmArrayHelper.Count(arrRetVal, 1);

				for (int i = 0; i < nmArrayHelper.Count(arr, 0); i++)
				{
					if (i >= i1OldRowCount || i >= i1NewRowCount)
						break;

					for (int j = 0; j <= nmArrayHelper.Count(arr, 1); j++)
					{
						if (j >= i2OldRowCount || j >= i2NewRowCount)
							break;

						arrRetVal[i, j] = arr[i, j];
					}
				}
			}

			arr = arrRetVal;

			//наконец возвращаем итоговый массив
			return arrRetVal;
		}

		/// <summary>
		/// Removes row iIndex (dimension 0) or column iIndex (dimension 1) into a new zero-based
		/// array, shifting later entries back by one. Deleting from a 3x2 array on dimension 0 at
		/// index 1 leaves a 2x2 array holding old rows 0 and 2. When the last row or column is
		/// removed, arr becomes null. The method returns false only when arr has an empty
		/// dimension.
		/// </summary>
		public static bool Delete(ref object[,] arr, int iDimension, int iIndex)
		{
			int i1RowCount = nmArrayHelper.Count(arr, 0);
			int i2RowCount = nmArrayHelper.Count(arr, 1);

			if (i1RowCount <= 0 || i2RowCount <= 0)
				return false;

			//=====================================================================
			int iThisDim = iDimension == 0 ? i1RowCount : i2RowCount;
			int iAnotherDim = iDimension == 0 ? i2RowCount : i1RowCount;

			if (iDimension == 0)
				i1RowCount--;

			if (1 == iDimension)
				i2RowCount--;

			object[,] arrDest = null;
			if (i1RowCount > 0 && i2RowCount > 0)
				arrDest = new object[i1RowCount, i2RowCount];

			//=====================================================================
			//Сохраняем всё что до...
			if (iIndex > 0 && arrDest != null)
			{
				for (int i = 0; i < iIndex; i++)
				{
					for (int j = 0; j < iAnotherDim; j++)
					{
						// i walks the deleted axis and j walks the other axis; before iIndex,
						// source and destination positions are the same.
						int iDRow = (iDimension == 0) ? i : j;
						int iDCol = (1 == iDimension) ? i : j;

						arrDest.SetValue(arr[iDRow, iDCol], iDRow, iDCol);
					}
				}
			}

			//Сохраняем всё что после...
			if (iIndex < (iThisDim - 1) && arrDest != null)
			{
				for (int i = iIndex + 1; i < iThisDim; i++)
				{
					for (int j = 0; j < iAnotherDim; j++)
					{
						int iDRow = (iDimension == 0) ? i : j;
						int iDCol = (1 == iDimension) ? i : j;
						// Cell arr[iDRow, iDCol] is written one step back on the deleted axis, so
						// old row 2 goes to row 1.
						int iSRow = (iDimension == 0) ? iDRow - 1 : iDRow;
						int iSCol = (1 == iDimension) ? iDCol - 1 : iDCol;

						arrDest.SetValue(arr[iDRow, iDCol], iSRow, iSCol);
					}
				}
			}

			//=====================================================================
			arr = arrDest;

			return true;
		}

		public static double[] ToDoubleArray(object[] arr, ref bool bSucceeded)
		{
			if (arr == null)
				return null;

			bSucceeded = true;

			double[] dblRetVal = new double[arr.Length];
			for (int i = 0; i < arr.Length; i++)
			{
				try
				{
					if (arr[i] == null)
					{
						bSucceeded = false;
						dblRetVal[i] = Double.NaN;
					}
					else
					{
						dblRetVal[i] = System.Convert.ToDouble(arr[i]);
					}
				}
				catch
				{
					bSucceeded = false;
					dblRetVal[i] = Double.NaN;
				}
			}

			return dblRetVal;
		}

		public static double[] ToDoubleArray(object[] arr)
		{
			// The success flag is discarded.
			bool t = false;

			return ToDoubleArray(arr, ref t);
		}

		public static object[] ToObjectArrayFromDoubleArray(double[] arr, ref bool bSucceeded)
		{
			if (arr == null)
				return null;

			bSucceeded = true;

			object[] objRetVal = new object[arr.Length];
			for (int i = 0; i < arr.Length; i++)
			{
				try
				{
					// Each double is boxed into its own object.
					objRetVal[i] = arr[i];
				}
				catch
				{
					bSucceeded = false;
				}
			}

			return objRetVal;
		}

		public static object[] ToObjectArrayFromDoubleArray(double[] arr)
		{
			bool t = false;

			return ToObjectArrayFromDoubleArray(arr, ref t);
		}

		public static Array CreateCopy1(Array arr)
		{
			if (arr == null)
				return null;
			// Copies into a new zero-based one-dimensional array with the same element type. The
			// copy is shallow, and the source must be one-dimensional for CopyTo.
			Array arrRetVal = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
			arr.CopyTo(arrRetVal, 0);
			return arrRetVal;
		}

		public static object[] CreateCopy(object[] arr)
		{
			if (arr == null)
				return null;
			return (object[])CreateCopy1(arr);
		}

		public static double[] CreateCopy(double[] arr)
		{
			if (arr == null)
				return null;
			return (double[])CreateCopy1(arr);
		}

		public static int[] CreateCopy(int[] arr)
		{
			if (arr == null)
				return null;
			return (int[])CreateCopy1(arr);
		}

		/// <summary>
		/// Converts only by a cast through object, with no numeric conversion, so an int[] passed
		/// with T2 = long throws InvalidCastException.
		/// </summary>
		public static T2[] ToArray<T1, T2>(T1[] arr)
		{
			if (arr == null)
				return null;
			int iCount = arr.Length;
			T2[] arrRetVal = new T2[iCount];
			for (int i = 0; i < iCount; i++)
				arrRetVal[i] = (T2)(object)arr[i];
			return arrRetVal;
		}
	}
}
