using System;
using nmSharedConst;
using nmShared;

namespace nmProjInfo
{
	/// <summary>
	/// Helper для работы с обобщенной таблицей
	/// </summary>
	public class nmProjGridHelper
	{
		/// <summary>
		/// The leading columns of the protocol grid (nmProtocol): Param is the first parameter column and
		/// so the count of the leading ones.
		/// </summary>
		public enum ProjGridColumn { No, Task, Time, Niter, Ncall, Param }

		#region Статические функции
		#region Column Names

		/// <summary>
		/// Перенести имена колонок (величин) в массив, с позиции nPos - возвращает новую позицию
		/// </summary>
		public static long SetGridParamNameColumns(nmFileParamInfoCln Params, ref object[,] arr, long nPos) 
		{ return SetGridParamNameColumns(Params, ref arr, false, nPos); }
		/// <summary>
		/// Перенести имена колонок (величин) в массив, с позиции nPos - возвращает новую позицию
		/// </summary>
		public static long SetGridParamNameColumns(nmFileParamInfoCln Params, ref object[,] arr, bool bText, long nPos) 
		{
			// A null collection returns 0, not nPos, so the caller's running position restarts
			// from zero.
			if(Params == null)
				return 0;
			// Only parameters that pass CheckParamType get a column, so nPos can grow by less than
			// Params.Count.
			for(int i = 0; i < Params.Count; i++)
			{
				nmFileParamInfo nmfpi = Params[i];
				if(nmProjInfoHelper.CheckParamType(nmfpi, true, false, true, bText))
				{
					// Names go into row 0 only. The caller must size arr to hold every matching
					// parameter from nPos onward.
					arr[0, nPos] = nmfpi.Name;
					nPos++;
				}
			}
			return nPos;
		}
		/// <summary>
		/// Перенести имена колонок (величин) в массив, с позиции nPos - возвращает новую позицию
		/// </summary>
		public static long SetGridParamNameColumns(nmDataFileInfoCln Files, ref object[,] arr, long nPos) 
		{ return SetGridParamNameColumns(Files, ref arr, false, nPos); }
		/// <summary>
		/// Перенести имена колонок (величин) в массив, с позиции nPos - возвращает новую позицию
		/// </summary>
		public static long SetGridParamNameColumns(nmDataFileInfoCln Files, ref object[,] arr, bool bText, long nPos) 
		{
			if(Files == null)
				return 0;
			// Files are walked in order, and each file's columns continue from the position the
			// previous file returned.
			foreach(nmDataFileInfo nmdfi in Files)
			{
				nPos = SetGridParamNameColumns(nmdfi.Params, ref arr, bText, nPos);
			}
			return nPos;
		}

		#endregion	//Column Names
		#region Column Formats

		/// <summary>
		/// Сформировать формат колонки для заданного параметра
		/// </summary>
		public static string GetGridFormatColumn(nmFileParamInfo nmfpi, 
			bool bIgnoreType = false)
		{
			// Example: a Float parameter of type Real with precision 3 gives "f3". NotSpecified
			// always gives a bare "g".
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			switch(nmfpi.Format.FormatType)
			{
				case nmFileParamFormatType.Integer: sb.Append("F0"); break;
				case nmFileParamFormatType.Float: sb.Append("f"); break;
				case nmFileParamFormatType.Exponential: sb.Append("e"); break;
				default: sb.Append("g"); break;
			}
			// Precision digits are appended only when a format type is set. Non-Real types get 10
			// instead of the stored precision, unless bIgnoreType is set.
			if(nmFileParamFormatType.NotSpecified != nmfpi.Format.FormatType)
			{
				if(bIgnoreType || nmFileParamType.Real == nmfpi.Type)
				{ sb.Append(nmfpi.Format.Precision.ToString()); }
				else { sb.Append(10); }
			}
			return sb.ToString();
        }
		/// <summary>
		/// Перенести форматы колонок (параметров) в массив, для заданных параметров - возвращает ссылку на переданный массив
		/// </summary>
		public static string[] GridFormatColumnsAppend
			(nmFileParamInfoCln Params, string[] sArr)
		{
			if(Params == null) return null;
			for(int i = 0; i < Params.Count; i++)
			{
				nmFileParamInfo nmfpi = Params[i];
				// Uses the same filter as the name columns with text turned off, so format entries
				// line up with non-text name columns.
				if(nmProjInfoHelper.CheckParamType(nmfpi, true, false, true, false))
				{
					// A null sArr starts a new one-element array. Each match grows the array by
					// one, so the returned reference can differ from the one passed in.
					int iNewLength = sArr == null ? 1 : sArr.Length + 1;
					nmArrayHelper.Redim(ref sArr, iNewLength, true);
					sArr[iNewLength - 1] = GetGridFormatColumn(nmfpi);
				}
			}
			return sArr;
		}
		/// <summary>
		/// Перенести форматы колонок (параметров) в массив, для заданных параметров - возвращает ссылку на переданный массив
		/// </summary>
		public static string[] GridFormatColumnsAppend
			(nmDataFileInfoCln Files, string[] sArr)
		{
			if(Files == null) return null;
			foreach(nmDataFileInfo nmdfi in Files)
			{
				sArr = GridFormatColumnsAppend(nmdfi.Params, sArr);
			}
			return sArr;
		}
		/// <summary>
		/// Перенести форматы колонок (параметров) в массив, для заданных параметров - возвращает созданный массив
		/// </summary>
		public static string[] GetGridFormatColumns(nmProjInfoCls nmpiProj,
			bool bInParams, bool bOutParams, int iPreColumnCount)
		{
			// The first iPreColumnCount entries stay null so that format indices match
			// GetGridColumn, where names start after the leading columns.
			var result = new string[iPreColumnCount];
            // Callers get null for a null project even though a leading array was built.
            if (nmpiProj == null) return null;
	        if (bInParams)
	        {
                foreach (nmModelInfo nmmi in nmpiProj.Models)
                {
                    result = GridFormatColumnsAppend(nmmi.InFiles, result);
                }
            }
	        if (bOutParams)
	        {
                foreach (nmModelInfo nmmi in nmpiProj.Models)
                {
                    result = GridFormatColumnsAppend(nmmi.OutFiles, result);
                }
            }
            return result;
        }

        #endregion	//Column Formats

        #region Заполнение таблицы значений

        /// <summary>
        /// Возвращает имена столбцов
        /// </summary>
        public static object[] GetParamNames(nmProjInfoCls nmpiProj, bool bIn, bool bOut, bool bSynt, nmTaskInfo nmti = null)
        { return GetParamNames(nmpiProj, bIn, bOut, bSynt, false, nmti); }
		/// <summary>
		/// Возвращает имена столбцов
		/// </summary>
		public static object[] GetParamNames(nmProjInfoCls nmpiProj, bool bIn, bool bOut, bool bSynt, bool bText, nmTaskInfo nmti)
        {
            if (nmpiProj == null) return null;
            // Zero leading columns and no padding, so an empty project yields null here.
            object[,] arrParams = GetGridColumn(nmpiProj, bIn, bOut, 0, false, bText);
            if (arrParams == null) return null;
            int iParamsCount = arrParams.GetLength(1);
            object[] arrResult = new object[iParamsCount];
            for (int i = 0; i < iParamsCount; i++)
            {
                arrResult[i] = arrParams[0, i];
            }
			// Определять ли: Синтезировать столбцы с параметрами из набора основной задачи ?
			if(!bSynt || !nmpiProj.Tasks.SelectedExists)
				return arrResult;
			// An explicitly passed task wins; otherwise the project's shared synchronized task
			// supplies the synthetic columns.
			nmTaskInfo nti = null == nmti ? nmpiProj.SharedSynchronizedTask : nmti;
			int iSyntParamsCount = nti.SyntheticParams.Count;
			if(iSyntParamsCount <= 0)
				return arrResult;
			int iNewDim = iParamsCount + iSyntParamsCount;
			object[] arrNewResult = new object[iNewDim];
			for(int i = 0; i < iParamsCount; i++)
				arrNewResult[i] = arrResult[i];
			int iIndSNPar = 0;
			// Synthetic parameter names follow the real columns in their collection order.
			// Example: 4 real and 2 synthetic give 6 names, with synthetic at 4 and 5.
			for(int i = iParamsCount; i < iNewDim; i++)
			{
				arrNewResult[i] = nti.SyntheticParams.Item(iIndSNPar).Name;
				iIndSNPar++;
			}
			return arrNewResult;
        }
		/// <summary>
		/// По индексам создать таблицу параметров
		/// </summary>
		public static object[,] GetGridColumn(nmProjInfoCls nmpiProj, 
			bool bInParams, bool bOutParams, int iPreColumnCount,	
			bool bPreColumnsAppendIfParamsNotExists)
		{ return GetGridColumn(nmpiProj, bInParams, bOutParams, 
			iPreColumnCount, bPreColumnsAppendIfParamsNotExists, false);}
		public static long CalcGridColumnCountByProjInfo(nmFileParamInfoCln Params, bool bText)
		{
			long result = 0;
			foreach(nmFileParamInfo p in Params)
			{
				if(nmProjInfoHelper.CheckParamType(p, true, false, true, bText))
					++result;
			}
			return result;
		}
		public static long CalcGridColumnCountByProjInfo(nmProjInfoCls nmpiProj, 
			bool bInParams, bool bOutParams, bool bText)
		{
			long lColumnCount = 0;
			foreach(nmModelInfo nmmi in nmpiProj.Models)
			{
				if(bInParams)
				foreach(nmDataFileInfo nmdfi in nmmi.InFiles)
				{
					lColumnCount += CalcGridColumnCountByProjInfo(nmdfi.Params, bText);
				}
				if(bOutParams)
				foreach(nmDataFileInfo nmdfi in nmmi.OutFiles)
				{
					// Output files are counted with text always included, whatever bText says.
					lColumnCount += CalcGridColumnCountByProjInfo(nmdfi.Params, true);
				}
			}
			return lColumnCount;
		}
		public static object[,] GetGridColumn(nmProjInfoCls nmpiProj, 
			bool bInParams, bool bOutParams, int iPreColumnCount,	
			bool bPreColumnsAppendIfParamsNotExists, bool bText)
		{
			if(nmpiProj == null) return null;
			// Требуется вначале определить длину столбца
            long lColumnCount = CalcGridColumnCountByProjInfo(
				nmpiProj, bInParams, bOutParams, bText);
			// With no matching parameters, the result is either a one-row array of empty leading
			// columns or null, depending on the flag.
			if(0==lColumnCount)
			{
				if(bPreColumnsAppendIfParamsNotExists)
					return new object[1, iPreColumnCount];
				else return null;
			}
			object[,] result = 
				new object[1, iPreColumnCount + lColumnCount];
			
			// Names start after the leading columns. Inputs of all models come first, then outputs
			// of all models.
			long nPos = iPreColumnCount;
			if(bInParams)
				foreach(nmModelInfo nmmi in nmpiProj.Models)
				{
					nPos = SetGridParamNameColumns(
						nmmi.InFiles, ref result, bText, nPos);
				}
			
			if(bOutParams)
				foreach(nmModelInfo nmmi in nmpiProj.Models)
				{
					nPos = SetGridParamNameColumns(
						nmmi.OutFiles, ref result, bText, nPos);
				}
			return result;
        }
		#endregion  // Заполнение таблицы значений

        #region Table values

        /// <summary>
        /// Добавляет в таблицу значения для одной строки (iRowIndex). Возвращает iIndex + Смещение по колонкам
        /// </summary>
        public static int GridParamValuesFill(
			nmProjInfoCls nmpiProj, object[,] arrColValues, 
			object[] arrParams, int iRowIndex, int iColStartIndex)
		{
			if(nmpiProj == null || arrParams == null || iColStartIndex < 0)
				return iColStartIndex;
			int iDim = arrParams.Length;
			int iCountInArrColValues = nmArrayHelper.Count
				(arrColValues, nmGridConst.ciArrDimCol);
			// A row that does not fit is not written at all, and the start index comes back
			// unchanged. Example: start 2, 3 values, 6 columns writes columns 2..4 and returns 5.
			if(iColStartIndex + iDim > iCountInArrColValues)
				return iColStartIndex;
			for(int i = 0; i < iDim; i++)
				arrColValues[iRowIndex, iColStartIndex + i] = arrParams[i];
			return iColStartIndex + iDim;
		}
		/// <summary>
		/// Преобразует строку объекта arrValue- возможного содержимого таблицы 
		/// nmdgTable в массив значений параметров - столбцов таблицы
		/// </summary>
		public static object[] ParamValuesFromGridArrRow(
			object[,] arrValue, int iRowIndex, ref bool bOk)
		{
			if(arrValue == null) return null;
			var arrValueRows = nmArrayHelper.Count(arrValue, nmGridConst.ciArrDimRow);
			var arrValueCols = nmArrayHelper.Count(arrValue, 
				nmGridConst.ciArrDimCol);
			// At least two rows are required; a single-row array is treated as having no data.
			if(arrValueRows <= 1 || arrValueCols <= 0)
				return null;
			// Column 0 is skipped, so value i-1 comes from column i.
			var arrParamVal = new object[arrValueCols-1];
			for(int i = 1; i < arrValueCols; i++)
			{
                try
				{
					if(arrValue[iRowIndex, i] == null)
					{
						arrParamVal[i-1] = null;
						// bOk is only ever set to false here, so the caller must set it to true
						// beforehand.
						bOk = false;
					}
					else if(arrValue[iRowIndex, i] is string)
					{
						arrParamVal[i-1] = arrValue[iRowIndex, i];
					}
					else
					{
						// A failed conversion leaves the entry null and clears bOk through the
						// catch.
						arrParamVal[i-1] = Convert.ToDouble(arrValue[iRowIndex, i]);
					}
				}
				catch { bOk = false; }
			}
			// A table with only the first column produces an empty result, which is reported as
			// null.
			return 0 == arrParamVal.Length ? null : arrParamVal;
		}
		#endregion //Table values
		#endregion  // Статические функции
	}
}
