/*
 * Builds the header row and per-column format strings for a parameter grid from a project's
 * models, and copies value rows into and out of grid arrays. GetGridColumn first counts the
 * qualifying parameters with CalcGridColumnCountByProjInfo and sizes a one-row array from that
 * count. It then fills the names through SetGridParamNameColumns: all models' input files first,
 * then all models' output files. The count and the fill apply the same CheckParamType filter, so
 * every name gets a slot. GetGridFormatColumns walks the models in the same order to build format
 * strings, and GetParamNames flattens the header row and appends task synthetic names.
 */
using System;

using nmShared;

namespace nmProjInfo
{
    /// <summary>
    /// мат.помощник для управления грида, вне формы
    /// </summary>
    public class nmProjGridHelper
    {
        /// <summary>
        /// заполняет входной массив данными о названии параметров из входной информации
        /// </summary>
        /// <param name="Params"> информация о параметрах</param>
        /// <param name="arr"> двумерный массив, первое измерение равно двум, 
        /// заполняется названия параметров  </param>
        /// <param name="nPos">с какой позиции по второму измерению начинать заполнение массива</param>
        /// <returns>номер позиции после последенего добавленного в второй части массива</returns>
        public static Int64 SetGridParamNameColumns(nmFileParamInfoCln Params, ref object[,] arr, Int64 nPos)
        {
            // Delegates with bText set to false, so the filter is applied in its non-text form.
            return SetGridParamNameColumns(Params, ref arr, false, nPos);
        }
        /// <summary>
        /// Writes only into row 0, starting at column nPos, and returns the next free column.
        /// </summary>
        public static Int64 SetGridParamNameColumns(nmFileParamInfoCln Params, ref object[,] arr, bool bText, Int64 nPos)
        {
            if (Params == null)
                return 0;
            // For example, with 5 parameters of which 3 pass the filter and nPos = 2, names go to
            // columns 2, 3 and 4, and 5 is returned.
            for (int i = 0; i < Params.Count; ++i)
            {
                nmFileParamInfo param = Params[i];                           
                // This filter must match the one in CalcGridColumnCountByProjInfo, because the
                // target array is sized from that count and a mismatch would overrun it.
                if (nmProjInfoHelper.CheckParamType(param, true, false, true, bText ))
                {    
                    arr[0, nPos] = param.Name;
                    ++nPos;
                }                                                  
            }
            return nPos;            
        }
        public static Int64 SetGridParamNameColumns(nmDataFileInfoCln Files, ref object[,] arr, Int64 nPos)
        {
            return SetGridParamNameColumns(Files, ref arr, false, nPos);
        }
        /// <summary>
        /// Threads the running position through each file in collection order, so each file's names
        /// follow the previous file's names.
        /// </summary>
        public static Int64 SetGridParamNameColumns(nmDataFileInfoCln Files, ref object[,] arr, bool bText, Int64 nPos)
        {
            if (Files == null)
                return 0;
            foreach (nmDataFileInfo item in Files)
            {
                nPos = SetGridParamNameColumns(item.Params, ref arr, bText, nPos);
            }            
            return nPos;
        }
        /// <summary>
        /// Builds a standard .NET numeric format string for one parameter: "F0" for Integer, and
        /// "f", "e" or "g" followed by a precision for the other types.
        /// </summary>
        public static string GetGridFormatColumn(nmFileParamInfo nmfpi, bool bIgnoreType = false)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();                                               
            switch (nmfpi.Format.FormatType)
            {
                case nmFileParamFormatType.Integer : 
                    sb.Append("F0"); 
                        break;
                case nmFileParamFormatType.Float   : 
                    sb.Append("f"); 
                        break;
                case nmFileParamFormatType.Exponential : 
                    sb.Append("e"); 
                        break;
                default:    sb.Append("g"); 
                        break;
            }
            // Integer is skipped because "F0" already fixes the digits. For an input parameter, or
            // when bIgnoreType is set, the stored precision is used, e.g. Float with precision 4
            // gives "f4". For any other parameter it is always 10, e.g. "e10".
            if (nmfpi.Format.FormatType != nmFileParamFormatType.Integer)
            {
                if(bIgnoreType || nmfpi.Type == nmFileParamType.Input)
                    sb.Append(nmfpi.Format.Precision.ToString());
                else
                    sb.Append(10); 
                        // показывать по умолчанию, если это рассчетный результат                                     
            }            
            return sb.ToString();
        }
        /// <summary>
        /// Grows the array by one slot for each accepted parameter and puts the new format string
        /// in the last slot. The filter is always called with bText false.
        /// </summary>
        public static string[] GridFormatColumnsAppend(nmFileParamInfoCln Params, string[] sArr)
        {
            if (Params == null)
                return null;
            for (int i = 0; i < Params.Count; ++i)
            {
                nmFileParamInfo param = Params[i];
                if (nmProjInfoHelper.CheckParamType(param, true, false, true, false))
                {
                    // A null array starts at length 1. For example, an array of length 3 gives
                    // iCount 4, and the new format goes to index 3.
                    int iCount = (sArr == null) ? 1 : sArr.Length + 1;
                    nmArrayHelper.Redim<string>(ref sArr, iCount, true);
                    sArr[iCount - 1] = GetGridFormatColumn(param);
                }
            }            
            return sArr;
        }
        public static string[] GridFormatColumnsAppend(nmDataFileInfoCln Files, string[] sArr)
        {            
            if (Files == null)
                return null;
            foreach (nmDataFileInfo item in Files)
            {
                sArr = GridFormatColumnsAppend(item.Params, sArr);
            }                
            return sArr;
        }
        /// <param name="iPreColumnCount">именно как количество, информация о формате размещается после</param>
        public static string[] GetGridFormatColumns(nmProjInfoCls nmpiProj, bool bInParams, bool bOutParams, 
            Int32 iPreColumnCount)
        {
            // The first iPreColumnCount entries stay null, so format strings start at that index.
            // This lines them up with the name columns that GetGridColumn writes after the same
            // number of prefix columns.
            string[] sArr = new string[iPreColumnCount];                                                                                    
            if (nmpiProj == null)
                return null;
            // Same order as GetGridColumn: inputs of every model, then outputs of every model.
            if (bInParams)
            {                
                foreach (nmModelInfo model in nmpiProj.Models)
                {
                    sArr = GridFormatColumnsAppend(model.InFiles, sArr);
                }                
            }
            if (bOutParams)
            {                                                                    
                foreach (nmModelInfo model in nmpiProj.Models)
                {
                    sArr = GridFormatColumnsAppend(model.OutFiles, sArr);
                }
            }            
            return sArr;            
        }
        /// <summary>
        /// получает массив названий параметров без предварительных столбцов (флаг, разделитель)
        /// 
        /// только входных или только входных параметров
        /// </summary>
        /// <code>
        ///   object[] arrayParams = nmProjGridHelper.GetParamNames(
        ///       nmpiNullable, false, false, false);
        ///</code>
        /// <param name="nmpiProj">информация о проекте не может быть равна null</param>
        /// <param name="bIn">выдавать входные параметры</param>
        /// <param name="bOut">выдавать выходные параметры</param>
        /// <param name="bSynt">выдавать синтетические параметры</param>
        /// <param name="nmti">задача</param>
        /// <returns></returns>
        public static object[] GetParamNames(nmProjInfoCls nmpiProj, bool bIn, bool bOut, bool bSynt,
            nmTaskInfo nmti = null)
        {
            return GetParamNames(nmpiProj, bIn, bOut, bSynt, false, nmti);
        }
        public static object[] GetParamNames(nmProjInfoCls nmpiProj, bool bIn, bool bOut, bool bSynt,
            bool bText, nmTaskInfo nmti)
        {
            if (nmpiProj == null)
                return null;
            // Zero prefix columns and no prefix-only fallback, so a project with no qualifying
            // parameter yields null here.
            object[,] arrNames = GetGridColumn(nmpiProj, bIn, bOut, 0, false, bText);
            if (arrNames == null)
                return null;
            Int32 iColCount = arrNames.GetLength(1);
            object[] names = new object[iColCount];
            for (int i = 0; i < iColCount; ++i )
            {
                names[i] = arrNames[0, i];
            }
            // Synthetic names are added only when they are requested and the project has a
            // selected task. A passed nmti replaces the selected task only in that case.
            if (!bSynt || !nmpiProj.Tasks.SelectedExists)
                return names;
            nmTaskInfo nmtInfo = (nmti == null) ? nmpiProj.Tasks.SelectedTask : nmti;
            if (nmtInfo.SyntheticParams.Count <= 0)
                return names;
            // For example, 4 parameter names and 2 synthetic parameters give 6 entries, with the
            // synthetic names at indexes 4 and 5.
            Int32 iSyntParamsCount = iColCount + nmtInfo.SyntheticParams.Count;
            object[] namesAll = new object[iSyntParamsCount];
            for (int i = 0; i < iColCount; ++i)
            {
                namesAll[i] = names[i];
            }
            Int32 iNameIndex = 0;
            for (int i = iColCount; i < iSyntParamsCount; ++i )
            {
                namesAll[i] = nmtInfo.SyntheticParams.Item(iNameIndex).Name;
                ++iNameIndex;
            }
            return namesAll;
        }
        /// <param name="iPreColumnCount">именно как количество - префиксные столбцы</param>
        /// <param name="bPreColumnsAppendIfParamsNotExists">выдавать ли данные, если проект не инициализирован,
        /// в этом случае будет возвращен массив в котором будут отображены только префиксные столбцы</param>
        public static object[,] GetGridColumn(nmProjInfoCls nmpiProj, bool bInParams, bool bOutParams,
            int iPreColumnCount, bool bPreColumnsAppendIfParamsNotExists)
        {
            return GetGridColumn(nmpiProj, bInParams, bOutParams, iPreColumnCount, 
                bPreColumnsAppendIfParamsNotExists, false);
        }
        /// <summary>
        /// Counts the parameters that pass the same CheckParamType filter used when writing names.
        /// Params must not be null, because its Count is read directly.
        /// </summary>
        public static Int64 CalcGridColumnCountByProjInfo(nmFileParamInfoCln Params, bool bText)
        {
            Int64 iParamGridCount = 0;
            for (int iParamIndex = 0; iParamIndex < Params.Count; ++iParamIndex )
            {
                nmFileParamInfo pi = Params[iParamIndex];
                if (nmProjInfoHelper.CheckParamType(pi, true, false, 
                    true, bText))                
                    ++iParamGridCount;
            }
            return iParamGridCount;
        }
        /// <summary>
        /// Sums inputs and outputs model by model. The fill writes all inputs before all outputs,
        /// but the total is the same in either order. nmpiProj must not be null here.
        /// </summary>
        public static Int64 CalcGridColumnCountByProjInfo(nmProjInfoCls nmpiProj, bool bInParams, bool bOutParams, 
            bool bText)
        {
            Int64 iParamGridCount = 0;
            foreach (nmModelInfo model in nmpiProj.Models)
            {
                if (bInParams)
                {
                    foreach (nmDataFileInfo df in model.InFiles)
                    {
                        iParamGridCount += CalcGridColumnCountByProjInfo(df.Params, bText);
                    }
                }
                if (bOutParams)
                {
                    foreach (nmDataFileInfo df in model.OutFiles)
                    {
                        iParamGridCount += CalcGridColumnCountByProjInfo(df.Params, bText);
                    }
                }
            }
            return iParamGridCount;
        }
        public static object[,] GetGridColumn(nmProjInfoCls nmpiProj, bool bInParams, bool bOutParams, 
            int iPreColumnCount, bool bPreColumnsAppendIfParamsNotExists, bool bText)
        {
            if (nmpiProj == null)
                return null;
            // This count is the exact number of name slots that the fill below will consume.
            Int64 nParamGridCount = CalcGridColumnCountByProjInfo(nmpiProj, bInParams, bOutParams, bText);            
            // With no qualifying parameters, either an empty 1 x iPreColumnCount array (prefix
            // columns only) or null is returned, depending on the flag.
            if (nParamGridCount == 0)
            {
                if (bPreColumnsAppendIfParamsNotExists)
                    return new object[1, iPreColumnCount];
                else
                    return null;
            }
            // For example, 2 prefix columns and 5 parameters give a 1 x 7 array, with names in
            // columns 2 through 6 and columns 0 and 1 left null.
            object[,] arr = new object[1, iPreColumnCount + nParamGridCount];
            Int64 nPos = iPreColumnCount;                                   
            // Column order is every model's input parameters in model order, followed by every
            // model's output parameters.
            if (bInParams)
            {
                foreach (nmModelInfo model in nmpiProj.Models)
                {
                    nPos = SetGridParamNameColumns(model.InFiles, ref arr, bText, nPos);
                }
            }
            if (bOutParams)
            {                                
                foreach (nmModelInfo model in nmpiProj.Models)
                {
                    nPos = SetGridParamNameColumns(model.OutFiles, ref arr, bText, nPos);
                }
            }            
            return arr;
        }
        /// <summary>
        /// копирует параметры из входного вектор в выходной,
        /// </summary>
        /// <param name="nmpiProj">для контроля количества параметров подходящих для копирования</param>
        /// <param name="arrColValues">входной и выходной массив</param>        
        /// <param name="arrParams">данные для копирования в массив</param>
        /// <param name="iRowIndex">индекс строки в которую копировать</param>
        /// <param name="iColStartIndex">индекс первой позиции по второй размерности с которой копирование,
        ///  можно передать отрицательное значение - ничего не будет копироваться</param>
        /// <returns>позиция по второй размерности после записи, 
        /// определяется завершение работы, если это значение равно iColStartIndex - ничего не скопировано</returns>
        public static int GridParamValuesFill(nmProjInfoCls nmpiProj, object[,] arrColValues, object[] arrParams, 
            int iRowIndex , int iColStartIndex )
        {
            // Copying is all or nothing. With null inputs, a negative start, or too few columns,
            // iColStartIndex comes back unchanged, and that is how a caller detects that nothing
            // was copied.
            if (nmpiProj == null || arrParams == null || iColStartIndex < 0)
                return iColStartIndex;
            Int32 iArrParamsCount = arrParams.Length;
            Int32 iColValuesCount = nmArrayHelper.Count(arrColValues, nmSharedConst.nmGridConst.ciArrDimCol);                       
            // For example, with 10 columns, start 7 and 4 values, 11 > 10, so nothing is copied
            // and 7 is returned. With start 6, columns 6 to 9 are filled and 10 is returned.
            // iRowIndex is not range-checked.
            if (iColStartIndex + iArrParamsCount > iColValuesCount)
                return iColStartIndex;
            for (int i = 0; i < iArrParamsCount; ++i )
            {
                arrColValues[iRowIndex, iColStartIndex + i] = arrParams[i];
            }                        
            return iColStartIndex + iArrParamsCount;
        }
        /// <summary>
        /// получет массив параметров из строки входного двумерного массива
        /// </summary>
        /// <param name="arrValue">входной массив</param>
        /// <param name="iRowIndex">индекс строки</param>
        /// <param name="bOk">индикатор ошибки</param>
        /// <returns></returns>
        public static object[] ParamValuesFromGridArrRow(object[,] arrValue, int iRowIndex, ref bool bOk)
        {                        
            if (arrValue == null)
                return null;
            // Row and column counts come from nmArrayHelper.Count, using the grid's row and column
            // dimension constants.
            int iRowCount = nmArrayHelper.Count(arrValue, nmSharedConst.nmGridConst.ciArrDimRow);
            int iColumnCount = nmArrayHelper.Count(arrValue, nmSharedConst.nmGridConst.ciArrDimCol);
            // At least two rows and one column are required, otherwise null is returned. bOk is
            // only ever set to false, so the caller must set it to true beforehand.
            if(iRowCount <= 1 || iColumnCount <= 0)
                return null;
            // Column 0 is skipped, so column i maps to result slot i - 1. For example, 5 columns
            // give 4 values taken from columns 1 to 4 of row iRowIndex.
            object[] pv = new object[iColumnCount - 1];
            for (int i = 1; i < iColumnCount; ++i)
			{                
                try
                {
                    // An empty cell becomes a null entry and clears bOk, but conversion continues
                    // for the remaining columns.
                    if (arrValue[iRowIndex, i] == null)
                    {
                        pv[i-1] = null;
                        bOk = false;
                        continue;
                    }                        
                    pv[i - 1] = Convert.ToDouble(arrValue[iRowIndex, i]);
                }
                catch
                {
                    bOk = false; // false канает, в одном случае только начальная строка в 0 или 2 столбце
                }                                                
			}
            // Only a one-column array reaches this point with an empty result, and it returns null
            // instead of an empty array.
            if(pv.Length == 0)
                    return null;            
            return pv;
        }
    }
}
