using System;
using System.Collections.Generic;

namespace nmShared
{
    public class nmArrayHelper
    {
        /// <summary>
        /// Проверка, есть ли указанное измерение у массива
        /// </summary>
        /// <param name="arr">массив</param>
        /// <param name="iDimension">размерность</param>
        /// <returns>true - размерность есть в массиве</returns>
        public static bool CheckDimensions(Array arr, int iDimension)
        {
            // True only for a zero-based dimension the array has; a 2D array accepts 0 and 1.
            return (0 <= iDimension) && arr.Rank > iDimension;
        }

        /// <summary>
        /// Количество элементов в заданной размерности массива
        /// </summary>
        /// <param name="arr">массив</param>
        /// <param name="iDimension">размерность</param>
        /// <returns>количество элементов</returns>
        public static int Count(Array arr, int iDimension)
        {
            // Bounds are inclusive: lower 1 and upper 5 give 5. An empty dimension gives 0.
            return (arr.GetUpperBound(iDimension) - arr.GetLowerBound(iDimension) + 1);
        }

        /// <summary>
        /// Проверка границ массива
        /// </summary>
        /// <param name="arr">Проверяемый массив</param>
        /// <param name="iDimension">Размерность проверяемого массива</param>
        /// <param name="iIndex">Индекс проверяемого массива</param>
        /// <returns>Индекс находится внутри границ массива</returns>
        public static bool CheckBounds(Array arr, int iDimension, int iIndex)
        {
            // Compares with the real lower bound, so arrays that do not start at 0 are checked
            // correctly.
            return (arr.GetLowerBound(iDimension) <= iIndex &&
                    arr.GetUpperBound(iDimension) >= iIndex);
        }

        /// <summary>
        /// Проверка границ массива
        /// </summary>
        /// <param name="arr">Проверяемый массив</param>
        /// <param name="iIndex">Индекс проверяемого массива</param>
        /// <returns>Индекс находится внутри границ массива</returns>
        public static bool CheckBounds(Array arr, int iIndex)
        {
            // Always checks dimension 0.
            return CheckBounds(arr, 0, iIndex);
        }

        /// <summary>
        /// Возврат результата сравнения из типа nmCompareResult из чисто целочисленного
        /// </summary>
        /// <param name="iIntResult">Чисто целочисленный результат</param>
        /// <returns>Результат сравнения из типа nmCompareResult</returns>
        public static nmCompareResult CompareResultFromInt(int iIntResult)
        {
            // Only the sign counts: 7 and 1 both give FirstIsGreater.
            if (iIntResult > 0)
                return nmCompareResult.FirstIsGreater;
            else if (iIntResult < 0)
                return nmCompareResult.FirstIsLess;
            else
                return nmCompareResult.Equals;
        }
        /// <summary>
        /// Сравнение чисел логического и физического типов
        /// </summary>
        /// <param name="obj1">Первое число</param>
        /// <param name="obj2">Второе число</param>
        /// <param name="nmcType">Тип чисел</param>
        /// <returns></returns>
        public static nmCompareResult CompareDbl(double obj1, double obj2, nmCompareType nmcType)
        {
            try
            {
                // NaN fails both comparisons, so a NaN on either side gives Equals.
                if (obj1 > obj2)
                    return nmCompareResult.FirstIsGreater;
                else if (obj1 < obj2)
                    return nmCompareResult.FirstIsLess;
                else
                    return nmCompareResult.Equals;
            }
            catch
            {
                return nmArrayHelper.CompareResultFromInt(nmStringHelper.Compare(obj1.ToString(), obj2.ToString()));
            }
        }

        /// <summary>
        /// Сравнение двух элементов массива
        /// </summary>
        /// <param name="obj1">Первый элемент массива</param>
        /// <param name="obj2">Второй элемент массива</param>
        /// <param name="nmcType">Тип елементов массива</param>
        /// <returns>Результат сравнения (больше, меньше или равно)</returns>
        public static nmCompareResult CompareObj(object obj1, object obj2, nmCompareType nmcType)
        {
            // Null ranks below any value, and two nulls are equal.
            if ((obj1 == null) && (obj2 == null))
                return nmCompareResult.Equals;
            if ((obj1 == null) && (obj2 != null))
                return nmCompareResult.FirstIsLess;
            if ((obj2 == null) && (obj1 != null))
                return nmCompareResult.FirstIsGreater;

            switch (nmcType)
            {
                case nmCompareType.DataTime:
                    // Both values are parsed from their text form with the current culture. Text
                    // that does not parse throws FormatException, and each branch parses again.
                    if (DateTime.Parse(obj1.ToString()) > DateTime.Parse(obj2.ToString()))
                        return nmCompareResult.FirstIsGreater;
                    else if (DateTime.Parse(obj1.ToString()) < DateTime.Parse(obj2.ToString()))
                        return nmCompareResult.FirstIsLess;
                    else
                        return nmCompareResult.Equals;
                case nmCompareType.String:
                    return nmArrayHelper.CompareResultFromInt(nmStringHelper.Compare(obj1.ToString(), obj2.ToString()));
                case nmCompareType.Object:
                    // Unboxing to long needs a boxed long on both sides. A boxed int throws
                    // InvalidCastException.
                    if ((long)obj1 > (long)obj2)
                        return nmCompareResult.FirstIsGreater;
                    else if ((long)obj1 < (long)obj2)
                        return nmCompareResult.FirstIsLess;
                    else
                        return nmCompareResult.Equals;
            }
            // Types without a case above, such as Integer, Double and Auto, give Unknown.
            return nmCompareResult.Unknown;
        }

        /// <summary>
        /// Если тип элементов массива задан как AUTO, определяется фактический тип элемента по его значению
        /// </summary>
        /// <param name="oVal">Значение проверяемого элемента массива</param>
        /// <returns>Тип элемента массива</returns>
        public static nmCompareType GetElemType(object oVal)
        {
            // These are exact type checks: DateTime gives DataTime, double gives Double and int
            // gives Integer. Everything else, including null, long, float and decimal, is treated
            // as String.
            nmCompareType nmcType = nmCompareType.DataTime;

            if (oVal == null)
                return nmCompareType.String;

            if (oVal.GetType() != typeof(System.DateTime))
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
        /// Быстрая сортировка вещественных чисел по убыванию
        /// </summary>
        /// <param name="item">Массив вещественных чисел</param>
        /// <param name="arr">Массив со связанными данными</param>
        /// <param name="left">Диапозон сортировки</param>
        /// <param name="right">Диапозон сортировки</param>
        /// <param name="iColLB">Начало массива связанных данных</param>
        /// <param name="iColUB">Конец массива связанных данных</param>
        private static void QuickSortMax2Min(double[] item, object[,] arr, Int32 left, Int32 right, int iColLB, int iColUB)
        {
            // Partitions around the value of the middle element; for example, left 2 and right 7
            // take the pivot from index 4. Keys equal to the pivot stop both scans and get
            // swapped, which keeps the splits balanced on repeated keys.
            int i = left;
            int j = right;
            double tmp;

            Double iMedium = item[(left + right) / 2];

            while (i <= j)
            {
                // Values greater than the pivot are skipped on the left, so larger keys end up
                // first. The i < right and j > left checks keep both scans inside the range.
                while ((item[i] > iMedium) && (i < right))
                    i++;

                while ((item[j] < iMedium) && (j > left))
                    j--;

                // Each key swap is repeated across the row's cells, so arr stays aligned with
                // item.
                if (i <= j)
                {
                    tmp = item[i];
                    item[i] = item[j];
                    item[j] = tmp;

                    object t;
                    for (int k = iColLB; k <= iColUB; k++)
                    {
                        t = arr[i, k];
                        arr[i, k] = arr[j, k];
                        arr[j, k] = t;
                    }

                    i++;
                    j--;
                }
            }

            // After the loop j < i. The parts left..j and i..right are sorted separately, and
            // recursion depth grows when splits are uneven.
            if (left < j)
                QuickSortMax2Min(item, arr, left, j, iColLB, iColUB);

            if (right > i)
                QuickSortMax2Min(item, arr, i, right, iColLB, iColUB);
        }

        /// <summary>
        /// Быстрая сортировка вещественных чисел по возрастанию
        /// </summary>
        /// <param name="item">Массив вещественных чисел</param>
        /// <param name="arr">Массив связанных данных</param>
        /// <param name="left">Диапозон сортировки</param>
        /// <param name="right">Диапозон сортировки</param>
        /// <param name="iColLB">Начало массива связанных данных</param>
        /// <param name="iColUB">Конец массива связанных данных</param>
        private static void QuickSortMin2Max(double[] item, object[,] arr, Int32 left, Int32 right, int iColLB, int iColUB)
        {
            // Same partition as QuickSortMax2Min with the comparisons reversed, which gives
            // ascending order.
            int i = left;
            int j = right;
            double tmp;

            Double iMedium = item[(left + right) / 2];

            while (i <= j)
            {
                while ((item[i] < iMedium) && (i < right))
                    i++;

                while ((item[j] > iMedium) && (j > left))
                    j--;

                if (i <= j)
                {
                    tmp = item[i];
                    item[i] = item[j];
                    item[j] = tmp;

                    object t;
                    for (int k = iColLB; k <= iColUB; k++)
                    {
                        t = arr[i, k];
                        arr[i, k] = arr[j, k];
                        arr[j, k] = t;
                    }

                    i++;
                    j--;
                }
            }

            if (left < j)
                QuickSortMin2Max(item, arr, left, j, iColLB, iColUB);

            if (right > i)
                QuickSortMin2Max(item, arr, i, right, iColLB, iColUB);
        }

        /// <summary>
        /// Сортировка вещественных чисел в массиве
        /// </summary>
        /// <param name="dArr">Сортируемый массив значений</param>
        /// <param name="arr">Связанный массив значений</param>
        /// <param name="iRowLB">Нижняя граница массива</param>
        /// <param name="iRowUB">Верхняя граница массива</param>
        /// <param name="iColLB">Начало связанного массива</param>
        /// <param name="iColUB">Конец связанного массива</param>
        /// <param name="bLessToGreater">Направление сортировки (от меньшего к большему)</param>
        public static void SortDouble(ref double[] dArr, object[,] arr, int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
        {
            // Both variants sort dArr and the rows of arr in place over iRowLB..iRowUB. The ref
            // parameter is never reassigned.
            if (bLessToGreater)
                nmArrayHelper.QuickSortMin2Max(dArr, arr, iRowLB, iRowUB, iColLB, iColUB);
            else
                nmArrayHelper.QuickSortMax2Min(dArr, arr, iRowLB, iRowUB, iColLB, iColUB);
        }

        /// <summary>
        /// Сортировка целочисленного массива
        /// </summary>
        /// <param name="iArr">Сортируемый массив значений</param>
        /// <param name="arr">Связанные данные</param>
        /// <param name="iRowLB">Нижняя граница массива</param>
        /// <param name="iRowUB">Верхняя граница массива</param>
        /// <param name="iColLB">Нижняя граница связанных данных</param>
        /// <param name="iColUB">Верхняя граница связанных данных</param>
        /// <param name="bLessToGreater">Порядок сортировки</param>
        public static void SortInteger(ref int[] iArr, object[,] arr, int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
        {
            // Selection sort: each pass finds the extreme key in i..iRowUB and swaps that row into
            // position i. This takes about n²/2 comparisons and does not keep the order of equal
            // keys.
            for (int i = iRowLB; i <= iRowUB; i++)
            {
                int iNum = i;
                bool bNumAbnormal = nmMathHelper.ValueIsAbnormal(iArr[iNum]);

                for (int j = i + 1; j <= iRowUB; j++)
                {
                    bool bAbnormal = nmMathHelper.ValueIsAbnormal(iArr[j]);
                    bool bSwap = false;
                    // Values flagged by nmMathHelper.ValueIsAbnormal rank below every normal
                    // value: they come first when ascending and last when descending. Two flagged
                    // values never replace each other as candidate, so among themselves their
                    // order is not set by value.
                    if (bNumAbnormal || bAbnormal)
                        bSwap = (!bNumAbnormal && bAbnormal && bLessToGreater) ||
                                (bNumAbnormal && !bAbnormal && !bLessToGreater);
                    else
                        bSwap = (iArr[iNum] > iArr[j]) && (bLessToGreater) ||
                                (iArr[iNum] < iArr[j]) && (!bLessToGreater);

                    // Only the candidate index moves during the scan. Its flag moves with it so
                    // later comparisons use the candidate's state.
                    if (bSwap)
                    {
                        iNum = j;
                        bNumAbnormal = bAbnormal;
                    }
                }

                int t1 = 0;
                object t2 = null;
                // Row cells and key array are swapped together so that iArr[r] always describes
                // row r for the later passes.
                if (iNum != i)
                {
                    for (int k = iColLB; k <= iColUB; k++)
                    {
                        t2 = arr[i, k];
                        arr[i, k] = arr[iNum, k];
                        arr[iNum, k] = t2;
                    }

                    t1 = iArr[i];
                    iArr[i] = iArr[iNum];
                    iArr[iNum] = t1;
                }
            }
        }

        /// <summary>
        /// Сортировка DateTime массива
        /// </summary>
        /// <param name="dtArr">Сортируемый массив значений</param>
        /// <param name="arr">Связанные данные</param>
        /// <param name="iRowLB">Нижняя граница массива</param>
        /// <param name="iRowUB">Верхняя граница массива</param>
        /// <param name="iColLB">Нижняя граница связанных данных</param>
        /// <param name="iColUB">Верхняя граница связанных данных</param>
        /// <param name="bLessToGreater">Порядок сортировки</param>
        public static void SortDateTime(ref DateTime[] dtArr, object[,] arr, int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
        {
            // Same selection sort as SortInteger, comparing DateTime values directly. No special
            // ranking is applied here.
            for (int i = iRowLB; i <= iRowUB; i++)
            {
                int iNum = i;

                for (int j = i + 1; j <= iRowUB; j++)
                {
                    if ((dtArr[iNum] > dtArr[j]) && (bLessToGreater) ||
                        (dtArr[iNum] < dtArr[j]) && (!bLessToGreater))
                        iNum = j;
                }

                DateTime t1 = DateTime.MinValue;
                object t2 = null;
                if (iNum != i)
                {
                    for (int k = iColLB; k <= iColUB; k++)
                    {
                        t2 = arr[i, k];
                        arr[i, k] = arr[iNum, k];
                        arr[iNum, k] = t2;
                    }

                    t1 = dtArr[i];
                    dtArr[i] = dtArr[iNum];
                    dtArr[iNum] = t1;
                }
            }
        }

        /// <summary>
        /// Сортировка строкового массива
        /// </summary>
        /// <param name="sArr">Сортируемый массив значений</param>
        /// <param name="arr">Связанные данные</param>
        /// <param name="iRowLB">Нижняя граница массива</param>
        /// <param name="iRowUB">Верхняя граница массива</param>
        /// <param name="iColLB">Нижняя граница связанных данных</param>
        /// <param name="iColUB">Верхняя граница связанных данных</param>
        /// <param name="bLessToGreater">Порядок сортировки</param>
        public static void SortString(ref string[] sArr, object[,] arr, int iRowLB, int iRowUB, int iColLB, int iColUB, bool bLessToGreater)
        {
            // Selection sort ordered by nmStringHelper.Compare. A positive result counts as the
            // first string ranking higher.
            for (int i = iRowLB; i <= iRowUB; i++)
            {
                int iNum = i;

                for (int j = i + 1; j <= iRowUB; j++)
                {
                    if ((nmStringHelper.Compare(sArr[iNum], sArr[j]) > 0) && (bLessToGreater) ||
                        (nmStringHelper.Compare(sArr[iNum], sArr[j]) < 0) && (!bLessToGreater))
                        iNum = j;
                }

                string t1 = null;
                object t2 = null;
                if (iNum != i)
                {
                    for (int k = iColLB; k <= iColUB; k++)
                    {
                        t2 = arr[i, k];
                        arr[i, k] = arr[iNum, k];
                        arr[iNum, k] = t2;
                    }

                    t1 = sArr[i];
                    sArr[i] = sArr[iNum];
                    sArr[iNum] = t1;
                }
            }
        }

        /// <summary>
        /// Сортировка универсального двумерного массива по одному из столбцов
        /// </summary>
        /// <param name="arr">Сортируемый массив</param>
        /// <param name="iSortColDimention">Размерность (строки, колонки)</param>
        /// <param name="iSortColIndex">Номер сортируемого столбца</param>
        /// <param name="bLessToGreater">От меньшего к большему</param>
        /// <param name="nmcType">Тип сортируемых элементов массива</param>
        public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex, Boolean bLessToGreater, nmCompareType nmcType, int iStartRowIndex)
        {
            // iSortColDimention is the dimension that runs across columns. The other dimension
            // supplies the rows being reordered, and every cell from iColLB to iColUB moves with
            // its row.
            if (iSortColDimention == 0)
            {
                object[,] arrT = (object[,])Array.CreateInstance(typeof(object),
                    new int[] { arr.GetLength(1), arr.GetLength(0) },
                    new int[] { arr.GetLowerBound(1), arr.GetLowerBound(0) });
                for (int r = arr.GetLowerBound(1); r <= arr.GetUpperBound(1); r++)
                    for (int c = arr.GetLowerBound(0); c <= arr.GetUpperBound(0); c++)
                        arrT[r, c] = arr[c, r];

                Sort(arrT, 1, iSortColIndex, bLessToGreater, nmcType, iStartRowIndex);

                for (int r = arr.GetLowerBound(1); r <= arr.GetUpperBound(1); r++)
                    for (int c = arr.GetLowerBound(0); c <= arr.GetUpperBound(0); c++)
                        arr[c, r] = arrT[r, c];
                return;
            }
            int iOppDimention = (iSortColDimention == 0) ? 1 : 0;
            // Rows before the lower bound plus iStartRowIndex stay where they are, so passing 1
            // keeps a header row out of the sort.
            int iRowLB = arr.GetLowerBound(iOppDimention) + iStartRowIndex;
            int iRowUB = arr.GetUpperBound(iOppDimention);
            int iColLB = arr.GetLowerBound(iSortColDimention);
            int iColUB = arr.GetUpperBound(iSortColDimention);

            if ((nmcType == nmCompareType.Auto) && (iRowUB >= iRowLB))
            {
                // Auto takes the type from the first sorted row only. A column whose first value
                // is null is sorted as text, and so is one whose first value is a boxed long.
                nmcType = nmArrayHelper.GetElemType(arr.GetValue(iRowLB, iSortColIndex));
            }

            #region Сортировка
            // The key arrays are indexed by absolute row number, so their length counts from
            // index 0, not from iRowLB. With rows 0..4 and iStartRowIndex 1 the array has 5
            // slots and fills slots 1..4. Slot 0 keeps its default and is never read.
            int iNumCount = iRowUB + 1;

            // A single row counted from the lower bound leaves nothing to reorder.
            if (iRowUB == arr.GetLowerBound(iOppDimention))
                return;

            // Any exception, such as a failed cast while the key array is built, ends the sort
            // silently. All casts run before the first swap, so a bad key cell leaves the table as
            // it was.
            try
            {
                switch (nmcType)
                {
                    case nmCompareType.DataTime:
                        DateTime[] dtVal = new DateTime[iNumCount];
                        for (int i = iRowLB; i <= iRowUB; i++)
                            dtVal[i] = (DateTime)arr[i, iSortColIndex];

                        nmArrayHelper.SortDateTime(ref dtVal, arr, iRowLB, iRowUB, iColLB, iColUB, bLessToGreater);
                        break;
                    case nmCompareType.Integer:
                        int[] iVal = new int[iNumCount];
                        for (int i = iRowLB; i <= iRowUB; i++)
                            iVal[i] = Convert.ToInt32(arr[i, iSortColIndex]);

                        nmArrayHelper.SortInteger(ref iVal, arr, iRowLB, iRowUB, iColLB, iColUB, bLessToGreater);
                        break;
                    case nmCompareType.Double:
                        double[] dVal = new double[iNumCount];
                        for (int i = iRowLB; i <= iRowUB; i++)
                        {
                            object oTest = arr[i, iSortColIndex];
                            // A null cell becomes NaN. Any other number, such as a boxed int, is
                            // converted to double.
                            dVal[i] = oTest == null ? Double.NaN : Convert.ToDouble(oTest);
                        }

                        nmArrayHelper.SortDouble(ref dVal, arr, iRowLB, iRowUB, iColLB, iColUB, bLessToGreater);
                        break;
                    case nmCompareType.String:
                        string[] sVal = new string[iNumCount];
                        for (int i = iRowLB; i <= iRowUB; i++)
                        {
                            try
                            {
                                // Null casts to a null string. A non-string value throws here and
                                // is replaced by its text form, so 42 becomes "42" and is then
                                // compared as text.
                                sVal[i] = (string)arr[i, iSortColIndex];
                            }
                            catch
                            {
                                sVal[i] = Convert.ToString(arr[i, iSortColIndex]);
                            }
                        }

                        nmArrayHelper.SortString(ref sVal, arr, iRowLB, iRowUB, iColLB, iColUB, bLessToGreater);
                        break;
                }
            }
            catch (Exception)
            {
            }
            #endregion Сортировка
        }

        /// <summary>
        /// Сортировка двумерного массива
        /// </summary>
        /// <param name="arr">Сортируемый массив</param>
        /// <param name="iSortColDimention">Размерность столбцов (колонки, строки)</param>
        /// <param name="iSortColIndex">Номер сортируемого столбца</param>
        /// <param name="bLessToGreater">Порядок сортировки (от меньшего к большему)</param>
        /// <param name="iStartRowIndex">Индекс строки массива, с которой начать сортировку</param>
        public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex, Boolean bLessToGreater, int iStartRowIndex)
        {
            Sort(arr, iSortColDimention, iSortColIndex, bLessToGreater, nmCompareType.Auto, iStartRowIndex);
        }

        /// <summary>
        /// Сортировка двумерного массива
        /// </summary>
        /// <param name="arr">Сортируемый массив</param>
        /// <param name="iSortColDimention">Размерность столбцов (колонки, строки)</param>
        /// <param name="iSortColIndex">Номер сортируемого столбца</param>
        /// <param name="bLessToGreater">Порядок сортировки (от меньшего к большему)</param>
        public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex, Boolean bLessToGreater)
        {
            Sort(arr, iSortColDimention, iSortColIndex, bLessToGreater, nmCompareType.Auto, 0);
        }

        /// <summary>
        /// Сортировка двумерного массива с начальным порядком сортировки "от меньшего к большему"
        /// </summary>
        /// <param name="arr">Сортируемый массив</param>
        /// <param name="iSortColDimention">Размерность столбцов (колонки, строки)</param>
        /// <param name="iSortColIndex">Номер сортируемого столбца</param>
        public static void Sort(object[,] arr, int iSortColDimention, int iSortColIndex)
        {
            Sort(arr, iSortColDimention, iSortColIndex, true, nmCompareType.Auto, 0);
        }

        /// <summary>
        /// Переопределение строкового массива
        /// </summary>
        /// <param name="sArr">Переопределяемый массив</param>
        /// <param name="iNewCount">Новая размерность массива</param>
        /// <param name="bPreserve">Сохранять данные в массиве</param>
        /// <returns>Переопределенный массив</returns>
        public static string[] Redim(ref string[] sArr, int iNewCount, bool bPreserve)
        {
            // A null array counts as empty, so preserving copies nothing.
            if (sArr == null)
                sArr = new string[0];

            string[] sRetVal = new string[iNewCount];
            if (bPreserve)
            {
                // Preserved values keep their indexes, and slots past the old length stay null.
                for (int i = 0; i < sArr.Length && i < iNewCount; i++)
                    sRetVal[i] = sArr[i];
            }

            // The ref argument and the return value both point to the new array afterwards.
            sArr = sRetVal;

            return sRetVal;
        }

        /// <summary>
        /// Переопределение двумерного массива
        /// </summary>
        /// <param name="arr">Переопределяемый массив</param>
        /// <param name="iDimentionLen_0">Размерность первого измерения</param>
        /// <param name="iDimentionLen_1">Размерность второго измерения</param>
        /// <param name="bPreserve">Сохранять данные в массиве</param>
        /// <returns>Переопределенный массив</returns>
        public static object[,] Redim(ref object[,] arr, int iDimentionLen_0, int iDimentionLen_1, bool bPreserve)
        {
            if (arr == null)
                arr = new object[0, 0];

            // The guards limit copying to the overlap of the old and new sizes. Growing leaves new
            // cells null and shrinking drops the rest; for example, 3x4 into 2x5 copies the 2x4
            // block. Indexes start at 0 on both arrays.
            object[,] arrRetVal = new object[iDimentionLen_0, iDimentionLen_1];
            if (bPreserve)
            {
                int iCount0 = Count(arr, 0);
                int iCount1 = Count(arr, 1);
                int iNewCount0 = Count(arrRetVal, 0);
                int iNewCount1 = Count(arrRetVal, 1);
                for (int i = 0; i < Count(arr, 0); i++)
                {
                    if ((i < iCount0) && (i < iNewCount0))
                    {
                        for (int j = 0; j <= Count(arr, 1); j++)
                        {
                            if ((j < iCount1) && (j < iNewCount1))
                            {
                                arrRetVal[i, j] = arr[i, j];
                            }
                            else
                                break;
                        }
                    }
                    else
                        break;
                }
            }

            // Both the ref argument and the return value get the new array. Other references to
            // the old array still see the old contents.
            arr = arrRetVal;

            return arrRetVal;
        }

        /// <summary>
        /// Удаление элемента двумерного массива
        /// </summary>
        /// <param name="arr">Массив, из которого удаляется элемент</param>
        /// <param name="iDimension">Размерность, которой принадлежит удаляемый элемент</param>
        /// <param name="iIndex">Индекс удаляемого элемента</param>
        public static bool Delete(ref object[,] arr, int iDimension, int iIndex)
        {
            // Removes one row (iDimension 0) or one column (iDimension 1). It returns false only
            // when the array has no cells.
            int iCount0 = Count(arr, 0);
            int iCount1 = Count(arr, 1);
            if (iCount0 <= 0 || iCount1 <= 0)
                return false;

            int iDimensionIndexEnd = (iDimension == 0) ? iCount0 : iCount1;
            int iAnotherDimensionIndexEnd = (iDimension == 0) ? iCount1 : iCount0;
            if (iDimension == 0)
                iCount0--;

            if (1 == iDimension)
                iCount1--;

            object[,] objRetVal = null;
            // Removing the only remaining row or column leaves no array: arr becomes null and the
            // method still returns true.
            if (iCount0 > 0 && iCount1 > 0)
                objRetVal = new object[iCount0, iCount1];

            if (iIndex > 0 && objRetVal != null)
            {
                // Cells before iIndex keep their positions.
                for (int i = 0; i < iIndex; i++)
                {
                    for (int j = 0; j < iAnotherDimensionIndexEnd; j++)
                    {
                        // i walks the dimension being shortened and j walks the other one. These
                        // two lines turn the counters into a cell position.
                        int iI = (iDimension == 0) ? i : j;
                        int iJ = (1 == iDimension) ? i : j;

                        objRetVal.SetValue(arr[iI, iJ], iI, iJ);
                    }
                }
            }

            if (iIndex < iDimensionIndexEnd - 1 && objRetVal != null)
            {
                // Cells after iIndex move back by one along the chosen dimension. For example,
                // deleting row 1 from a 3x2 table turns old row 2 into new row 1.
                for (int i = iIndex + 1; i < iDimensionIndexEnd; i++)
                {
                    for (int j = 0; j < iAnotherDimensionIndexEnd; j++)
                    {
                        int iI = (iDimension == 0) ? i : j;
                        int iJ = (1 == iDimension) ? i : j;
                        int iI_1 = (iDimension == 0) ? iI - 1 : iI;
                        int iJ_1 = (1 == iDimension) ? iJ - 1 : iJ;

                        objRetVal.SetValue(arr[iI, iJ], iI_1, iJ_1);
                    }
                }
            }

            arr = objRetVal;
            return true;
        }

        /// <summary>
        /// Преобразование массива объектов в массив вещественных чисел
        /// </summary>
        /// <param name="arr">Исходный массив объектов</param>
        /// <param name="bSucceeded">Успешность преобразований всех элементов массива</param>
        /// <returns>Массив вещественных чисел</returns>
        public static double[] ToDoubleArray(object[] arr, ref bool bSucceeded)
        {
            // Null input returns null and leaves bSucceeded as the caller passed it.
            if (arr == null)
                return null;

            bSucceeded = true;
            double[] RetVal = new double[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                try
                {
                    if (arr[i] == null)
                    {
                        bSucceeded = false;
                        RetVal[i] = Double.NaN;
                    }
                    else
                        RetVal[i] = Convert.ToDouble(arr[i]);
                }
                catch
                {
                    bSucceeded = false;
                    RetVal[i] = Double.NaN;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Преобразование массива объектов в массив вещественных чисел
        /// </summary>
        /// <param name="arr">Исходный массив объектов</param>
        /// <returns>Массив вещественных чисел</returns>
        public static double[] ToDoubleArray(object[] arr)
        {
            // The success flag is dropped, so callers see failures only as NaN entries.
            bool bBAD = false;

            return nmArrayHelper.ToDoubleArray(arr, ref bBAD);
        }

        /// <summary>
        /// Преобразование массива вещественных чисел в массив объектов
        /// </summary>
        /// <param name="arr">Исходный массив объектов</param>
        /// <param name="bSucceeded">Успешность преобразований всех элементов массива</param>
        /// <returns>Массив вещественных чисел</returns>
        public static object[] ToObjectArray(double[] arr, ref bool bSucceeded)
        {
            if (arr == null)
                return null;

            bSucceeded = true;
            object[] RetVal = new object[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                try
                {
                    // Each double is boxed into its own object.
                    RetVal[i] = arr[i];
                }
                catch
                {
                    bSucceeded = false;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Преобразование массива объектов в список вещественных чисел
        /// </summary>
        /// <param name="arr">Исходный массив объектов</param>
        /// <returns>Список вещественных чисел</returns>
        public static List<double> ToDoubleList(object[] arr)
        {
            return new List<double>(ToDoubleArray(arr));
        }

        /// <summary>
        /// Преобразование списка объектов в список вещественных чисел
        /// </summary>
        /// <param name="arr">Исходный список объектов</param>
        /// <returns>Список вещественных чисел</returns>
        public static List<double> ToDoubleList(List<object> list)
        {
            // A null list throws NullReferenceException on the ToArray call.
            return new List<double>(ToDoubleArray(list.ToArray()));
        }

        /// <summary>
        /// Преобразование массива вещественных чисел в массив объектов
        /// </summary>
        /// <param name="arr">Исходный массив объектов</param>
        /// <returns>Массив вещественных чисел</returns>
        public static object[] ToObjectArrayFromDoubleArray(double[] arr)
        {
            bool bBAD = false;

            return nmArrayHelper.ToObjectArray(arr, ref bBAD);
        }

        /// <summary>
        /// Создать копию массива
        /// </summary>
        /// <param name="arr">Исходный массив</param>
        /// <returns>Новый массив соответствующего типа</returns>
        public static Array CreateCopy1(Array arr)
        {
            if (arr == null)
                return null;

            // Clone is shallow: reference elements are shared with the source array.
            return (Array)arr.Clone();
        }

        /// <summary>
        /// Создать копию массива объектов
        /// </summary>
        /// <param name="arr">Исходный массив</param>
        /// <returns>Новый массив объектов</returns>
        public static object[] CreateCopy(object[] arr)
        {
            if (arr == null)
                return null;

            return (object[])CreateCopy1(arr);
        }

        /// <summary>
        /// Создать копию массива вещественных чисел
        /// </summary>
        /// <param name="arr">Исходный массив</param>
        /// <returns>Новый массив вещественных чисел</returns>
        public static double[] CreateCopy(double[] arr)
        {
            if (arr == null)
                return null;

            return (double[])CreateCopy1(arr);
        }

        /// <summary>
        /// Создать копию массива целых чисел
        /// </summary>
        /// <param name="arr">Исходный массив</param>
        /// <returns>Новый массив целых чисел</returns>
        public static int[] CreateCopy(int[] arr)
        {
            if (arr == null)
                return null;

            return (int[])CreateCopy1(arr);
        }

        /// <summary>
        /// Преобразование массива объектов одного типа в массив другого указанного типа
        /// </summary>
        /// <typeparam name="TypeIn">Тип преобразуемых элементов</typeparam>
        /// <typeparam name="TypeOut">Требуемый тип элементов</typeparam>
        /// <param name="arr">Массив</param>
        /// <returns>Новый массив</returns>
        public static TypeOut[] ToArray<TypeIn, TypeOut>(TypeIn[] arr)
        {
            if (arr == null)
                return null;

            int iLen = arr.Length;
            TypeOut[] arrRetVal = new TypeOut[iLen];
            for (int i = 0; i < iLen; i++)
                arrRetVal[i] = (TypeOut)(object)arr[i];

            return arrRetVal;
        }

    }
}
