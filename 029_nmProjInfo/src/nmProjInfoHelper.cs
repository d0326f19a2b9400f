using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using nmShared;
using nmWinControls;
using nmSharedConst;
using nmNetworkTools;
using nmOptimizerLib;
using iosoLog;
using System.Xml.Serialization;
using nmMUI;

namespace nmProjInfo
{
    /// <summary>
    /// Static helpers over nmProjInfoCls for link checks, parameter formatting, template loading,
    /// settings-change confirmation and table ranges.
    /// </summary>
    public partial class nmProjInfoHelper
    {
#if false // repeat of nmProjInfoHelper.ParamsAndFiles.cs
        public static bool _ignore_reinitProjSettings = false;

        /// <summary>
        /// Проверяет разузлование модели nmmiSource на модель nmmiDestination
        /// (т.е. проверяет скопированы ли данные и возможно ли их скопировать
        /// для запуска конкретной модели)
        /// </summary>
        public static bool CheckTransfer( nmProjInfoCls nmpiProjInfo, nmModelInfo nmmiDestination, nmModelInfo nmmiSource )
        {
            if (null == nmpiProjInfo || null == nmmiDestination || null == nmmiSource)
                return false;
            // Reaching the destination model is the failing case at every depth of the recursion.
            if (nmmiSource.ID == nmmiDestination.ID)
                return false;

            foreach( nmDataFileInfo nmdfi in nmmiSource.InFiles )
            {
                if(null != nmdfi.nmdfiTransferFile)
                {
                    // Трансфер-файл
                    nmFileType nmft = nmFileType.Transfer;
                    nmModelInfo nmmiNext = nmpiProjInfo.DataFileInfoToModelInfo(nmdfi.nmdfiTransferFile, out nmft);
                    if (CheckTransfer(nmpiProjInfo, nmmiDestination, nmmiNext))
                        continue;//хорошо
                    return false;//плохо
                }

                // Параметры файла
                foreach (nmFileParamInfo fpi in nmdfi.Params)
                {
                    if (nmFileParamType.Transfer == fpi.Type)
                    {//Устанавливаем связь от трансфер-приемника к трансфер-источнику
                        nmProjInfoElemIndex eidx = nmpiProjInfo.IdToIndex(fpi.RefID);
                        nmModelInfo nmmiNext = nmpiProjInfo.ModelFromIndex(eidx);
                        object oPrevRef = nmpiProjInfo.ElemFromIndex(eidx);
                        SharedLog.AddToLogAssertIf(string.Format(
                            "Не найден элемент для трансфер-приемника '{0}' по RefID: {1}", fpi.Name, fpi.RefID), null == oPrevRef);
                        // A RefID that resolves to nothing is logged and skipped, so it cannot
                        // make the check fail.
                        if (null == oPrevRef)
                            continue;
                        else if (oPrevRef is nmFileParamInfo && nmFileParamType.Transfer == ((nmFileParamInfo)oPrevRef).Type)
                        {//параметр-трансфер-приемник или параметр-трансфер-источник
                            nmFileParamInfo nmfpiTransferSrc    = (nmFileParamInfo)oPrevRef;
                            // For a Loop model the transfer parameters refer to each other. The
                            // loop model itself is checked first, and then the chain continues
                            // from the base source.
                            if (nmModelTypeGuides.Loop == nmmiNext.ModelTypeGuid)
                            {
                                // Пришли на входном параметре в трансфер-источник, а они друг-друга "наследуют".
                                // Идем на выходной параметр и там возможно они не связаны.
                                if (!CheckTransfer(nmpiProjInfo, nmmiDestination, nmmiNext))
                                    return false;//плохо
                            }
                            uint uiTransferForResult_BaseSource_ID = 0;

                            // nmfpiTransferSrc это трансфер-передатчик, на входе
                            object oBaseSource = nmpiProjInfo.getTransferBaseSource(nmfpiTransferSrc);
                            if (null == oBaseSource)
                                continue;
                            // Only an output parameter or an array is followed as the base source.
                            // Anything else leaves the ID at 0, and the parameter is skipped.
                            if (oBaseSource is nmFileParamInfo && nmFileParamType.Out == ((nmFileParamInfo)oBaseSource).Type)
                            {//нашли выходной параметр на вход трансферу-источнику
                                uiTransferForResult_BaseSource_ID = ((nmFileParamInfo)oBaseSource).ID;
                            }
                            else if (oBaseSource is nmArrayInfo)
                            {
                                uiTransferForResult_BaseSource_ID = ((nmArrayInfo)oBaseSource).ID;
                            }
                            if (0 == uiTransferForResult_BaseSource_ID)
                                continue;

                            nmModelInfo nmmiExSource;
                            nmDataFileInfo ndfi;
                            // The model that owns the base source is the next link to check.
                            nmpiProjInfo.IdToFileParam(uiTransferForResult_BaseSource_ID, out nmmiExSource, out ndfi);
                            if (CheckTransfer(nmpiProjInfo, nmmiDestination, nmmiExSource))
                                continue;//хорошо
                            return false;//плохо
                        }
                        else
                            if( oPrevRef is nmArrayInfo || ( oPrevRef is nmFileParamInfo && nmFileParamType.Out == ((nmFileParamInfo)oPrevRef).Type ) )
                        {//выходной параметр или массив
                            // A direct output parameter or array is judged by the model it belongs
                            // to.
                            if (!CheckTransfer(nmpiProjInfo, nmmiDestination, nmmiNext))
                                return false;//плохо
                        }
                    }
                }
            }
            return true;//хорошо
        }

        // Приводит значение из оптимизатора в значение параметра проекта
        public static double ConvertOptValToProjVal( nmFileParamInfo fpi, double dOptVal )
        {
            if ( nmFileParamLinkType.No == fpi.LinkType )
                return dOptVal;//в этом случае нет нужды выполнять преобразование

            // The optimizer value goes through the same formatting the file gets and is parsed
            // back, so the project holds the value the file will receive. Example: Float with
            // precision 2 turns 3.14159 into "3.14", giving 3.14. Integer turns 2.5 into "2",
            // because Math.Round rounds halves to even. Both steps use the current culture.
            string sRes = nmVariantHelper.ToString( new nmVariant() { dbl = dOptVal, vt = nmVarType.Double }, CultureInfo.CurrentCulture );
            int iSelectedLength = sRes.Length;
            int iFormatLength = fpi.Format.Length;
            bool bFixedLength   =    nmFileParamPosType.Fixed == fpi.PosType;
            // With no Format length set, the width is the length of the unformatted text.
            int iLengthToFormat = 0 == iFormatLength ? iSelectedLength : iFormatLength;
            sRes = Format( sRes, fpi.Format, bFixedLength, iLengthToFormat, CultureInfo.CurrentCulture );
            return Convert.ToDouble( sRes );
        }

        /// <summary>
        /// Renders sVal by format type and adds a leading plus if asked. Only for fixed-length
        /// parameters does it then cut or pad to the width. The width is nmfptfFormat.Length, or
        /// iSelectedLength when that is zero or negative. Example: "3.14" at width 7 gives "3.14
        /// " with LeftJustify and "   3.14" without it. "123.456" at width 5 gives "123.4", with
        /// bTruncated true and iLenBeforeTruncate 7. iLenBeforeTruncate is written only when
        /// truncating.
        /// </summary>
        public static string Format( string sVal, nmFileParamTypeFormat nmfptfFormat, bool bFixedLength, 
            int iSelectedLength, ref bool bTruncated, ref int iLenBeforeTruncate, IFormatProvider provider )
        {
            bTruncated  = false;
            // A negative precision is treated as 0.
            string sQuantity = nmfptfFormat.Precision >= 0? ( nmfptfFormat.Precision ).ToString():"0";
            StringBuilder sbFormatted = new StringBuilder();
            switch (nmfptfFormat.FormatType)                            // задаем формат
            {
                case nmFileParamFormatType.Exponential:
                    sbFormatted.Append(double.Parse(sVal, provider).ToString("E" + sQuantity, provider)); break;
                case nmFileParamFormatType.Float:
                    sbFormatted.Append(double.Parse( sVal, provider ).ToString( "F" + sQuantity, provider ) );
                    // With no decimals, the culture's separator is appended so the value still
                    // reads as a real number. For example, 3.7 becomes "4." under a culture that
                    // uses a point.
                    if (nmfptfFormat.Precision <= 0)
                        sbFormatted.Append(((CultureInfo)provider).NumberFormat.NumberDecimalSeparator);
                    break;
                case nmFileParamFormatType.Integer:
                    // Math.Round rounds halves to even, so 2.5 gives "2" and 3.5 gives "4".
                    sbFormatted.Append(Math.Round(double.Parse(sVal, provider), 0).ToString( "F0", provider ) ); break;
                case nmFileParamFormatType.String:
                    sbFormatted.Append(sVal); break;
                default:
                    sbFormatted.Append(sVal); break;
            }
            // This parse uses the current culture, not provider, and it also runs for String
            // format. So with LeadingPlus set, sVal must be a number readable in the current
            // culture.
            if (nmfptfFormat.LeadingPlus && double.Parse(sVal) > 0)
                sbFormatted.Insert(0, "+");                             // ставим плюс у положительных
            int iRes        = sbFormatted.Length;
            int iFormatLen  = nmfptfFormat.Length;                  // получаем длину из свойств параметра
            // Если длина не задана, то
            if( iFormatLen <= 0 )
            {
                // дополняем до длины выделенного
                iFormatLen  = iSelectedLength;
            }
            // Дополняем до заданной длины
            if( bFixedLength )
                if (iRes > iFormatLen)
                {
                    iLenBeforeTruncate= iRes;
                    bTruncated= true;                               // не поместилось - обрезаем
                    sbFormatted.Length = iFormatLen;
                    if( !bFixedLength && ( iSelectedLength - iFormatLen ) > 0 )
                        if (nmfptfFormat.LeftJustify)
                            sbFormatted.Insert(iFormatLen, " ", iSelectedLength - iFormatLen); // если параметр записан не в одну строку, то делаем пробелы правее от выделенного
                        else
                            sbFormatted.Insert(0, " ", iSelectedLength - iFormatLen); // если параметр записан не в одну строку, то делаем пробелы левее от выделенного
                }
                else if (iRes <= iFormatLen)
                {
                    if (iSelectedLength > iFormatLen && !bFixedLength)
                        iFormatLen = iSelectedLength;
                    iFormatLen -= iRes;
                    if (iFormatLen > 0)
                        if (nmfptfFormat.LeftJustify)
                            sbFormatted.Insert(iRes, " ", iFormatLen);                // делаем выравнивание до нынешней длины
                        else
                            sbFormatted.Insert(0, " ", iFormatLen);                // делаем выравнивание до нынешней длины
                }
            return sbFormatted.ToString();
        }
        /// <summary>
        /// Same as above, for callers that do not need to know about truncation.
        /// </summary>
        public static string Format(string sVal, nmFileParamTypeFormat nmfptfFormat, bool bFixedLength,
            int iSelectedLength, IFormatProvider provider)
        {
            bool bTrunc = false;
            int iLenBeforeTrunc = 0;
            return Format( sVal, nmfptfFormat, bFixedLength, iSelectedLength, ref bTrunc, ref iLenBeforeTrunc, provider );
        }

        public static bool ModelAllInParamsPresent( nmProjInfoCls nmpiProj, uint uiModelID )
        {
            nmModelInfo nmmi = nmpiProj.Models.GetItem( uiModelID );

            foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
            {
                if (!FileAllInParamsPresent(nmpiProj, nmmi, nmdfi))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// For a transfer file, this tells whether modelDst may read it. For any other file, it
        /// returns true only if every input or transfer parameter has a value in
        /// TmpProjInfo.InParams.
        /// </summary>
        public static bool FileAllInParamsPresent(nmProjInfoCls nmpiProj, nmModelInfo modelDst, nmDataFileInfo nmdfi)
        {
            if (null != nmdfi.nmdfiTransferFile)
            {
                bool bValidLoadedForModelsData = string.IsNullOrEmpty(nmdfi.nmdfiTransferFile.FileDataPath) ||
                    null == nmdfi.nmdfiTransferFile.FileLoadedForModels || nmdfi.nmdfiTransferFile.FileLoadedForModels.Count > 0;
                SharedLog.AddToLogAssertIf("nmProjInfoHelper.FileAllInParamsPresent. Если есть трансфер-файл (путь в FileDataPath), то должен список моделей, у которых к нему есть доступ, или должен быть доступ у всех (т.е. FileLoadedForModels == null).",
                    !bValidLoadedForModelsData);
                // An empty access list on a file with a data path is logged and then replaced by
                // null. From then on, null means every model has access.
                if (!bValidLoadedForModelsData && nmdfi.nmdfiTransferFile.FileLoadedForModels != null && nmdfi.nmdfiTransferFile.FileLoadedForModels.Count == 0)
                    nmdfi.nmdfiTransferFile.FileLoadedForModels = null;

                return null == nmdfi.nmdfiTransferFile.FileLoadedForModels || nmdfi.nmdfiTransferFile.FileLoadedForModels.Contains( modelDst.ID );
            }
            // TmpProjInfo serves as the lock object wherever this class reads its value lists.
            lock (nmpiProj.TmpProjInfo)
            {
                foreach (nmFileParamInfo fpi in nmdfi.Params)
                {
                    nmParamValue nmpv = null;
                    if (nmProjInfoCls.CheckParamType(fpi, true, true, false, false))
                    {
                        nmpv = nmpiProj.TmpProjInfo.InParams.Item(fpi.ID);
                        if (null == nmpv)
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true only if every output parameter and every array of the output files has a
        /// value. Array values are keyed by the array ID.
        /// </summary>
        public static bool ModelAllOutParamsPresent(nmProjInfoCls nmpiProj, nmModelInfo nmmi)
        {
            lock (nmpiProj.TmpProjInfo)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    foreach (nmFileParamInfo fpi in nmdfi.Params)
                    {
                        nmParamValue nmpv = nmpiProj.TmpProjInfo.OutParams.Item(fpi.ID);
                        if (null == nmpv)
                            return false;
                    }

                    foreach (KeyValuePair<UInt32, nmArrayInfo> kvp in nmdfi.Arrays)
                    {
                        nmParamValue nmpv = nmpiProj.TmpProjInfo.OutParams.Item(kvp.Key);
                        if (null == nmpv)
                            return false;
                    }
                }
            }
            return true;
        }

        public static bool ModelAllOutParamsPresent(nmProjInfoCls nmpiProj, uint uiModelID)
        {
            nmModelInfo nmmi = nmpiProj.Models.GetItem(uiModelID);

            return ModelAllOutParamsPresent(nmpiProj, nmmi);
        }

        /// <summary>
        /// Returns true for a project with no models, and stops at the first model with a missing
        /// output.
        /// </summary>
        public static bool ProjAllOutParamsPresent(nmProjInfoCls nmpiProj)
        {
            bool bAllPresent = true;
            foreach (nmModelInfo nmmi in nmpiProj.Models)
            {
                bAllPresent = ModelAllOutParamsPresent(nmpiProj, nmmi);
                if (false == bAllPresent)
                    break;
            }
            return bAllPresent;
        }

        public static int OnNtwrlErr(
            object sender,
            int iModelID,
            int iErrCode,
            string sErrStr
          )
        {
            string sMsgLines = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)iErrCode, sErrStr, null);
            nmMessageBox.Show(Form.ActiveForm, sMsgLines, nmMUISupport.cs_nmCoreCls_ShowMessageBoxErr_Caption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 0;   // Ошибка обработана, больше ничего выводить не нужно
        }

        /// <summary>
        /// Returns the file's template text, loading it when needed and keeping LinesCash in step.
        /// Transfer files give their transfer template, while Loop and IronPython models give null.
        /// </summary>
        public static string FileGetText(nmProjInfoCls nmpiProj, nmModelInfo nmmi, nmDataFileInfo nmdfi, bool bForceReload, Control wndOwner, bool bForceIsLocal = false)
        {
            if (null != nmdfi.nmdfiTransferFile) // Transfer
                return nmdfi.nmdfiTransferFile.FileTempate;

            if (nmModelTypeGuides.Loop == nmmi.ModelTypeGuid) // Loop
                return null;

            if (nmModelTypeGuides.IronPYTHONModel == nmmi.ModelTypeGuid) // IronPython
                return null;

            var connInfo = lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);
            SharedLog.AddToLogAssertIf("FileGetText. Connection not found, ID == " + (string.IsNullOrEmpty(nmmi.connectionSettingsUID) ? "null" : nmmi.connectionSettingsUID), connInfo == null);

            // Undefined encoding clears the template without loading. In the test below, && binds
            // tighter than ||. A null template always loads, and an empty one loads except for
            // CAPI and ConnectionAPI models. bForceReload always loads. bForceIsLocal loads only
            // for a standard model with a local or Compound connection whose LocalPath file
            // exists.
            if (nmFileEncoding.Undefined == nmdfi.Encoding)
            {
                nmdfi.FileTempate = "";
            }
            else if ( ( null == nmdfi.FileTempate || nmdfi.FileTempate.Length <= 0 && !iosoCAPIModelLibrary.IsCAPIModel(nmmi.ModelTypeGuid) && nmmi.ModelTypeGuid != nmModelTypeGuides.ConnectionAPIModel ) || 
                bForceReload || (bForceIsLocal && ((lornetroConnectionInfoHelper.IsLocalConnection(connInfo) || connInfo.ConnectionMode == IosoConnectionModes.Compound) && File.Exists(nmdfi.LocalPath) && nmmi.ModelTypeGuid == nmModelTypeGuides.standartModel)))
            {
                string text;
                // If loading fails, the template and the cache stay as they were.
                if (nmpiProj.FileLoad(nmmi, nmdfi, wndOwner, out text ) )
                {
                    nmdfi.FileTempate = text;
                    UpdateDataFileInfoLinesCash(nmdfi);

                    nmpiProj.ReloadDefaultParamValues(nmmi, nmdfi);
                }
            }
            // Builds a cache when none exists, for example for a template set without loading.
            if( nmdfi.LinesCash == null ) // дополнительная проверка
                UpdateDataFileInfoLinesCash(nmdfi);


            return nmdfi.FileTempate;
        }

        public static void UpdateDataFileInfoLinesCash(nmDataFileInfo nmdfi)
        {
            string strFileText = nmdfi.FileTempate;
            nmdfi.LinesCash = nmRichEditHelper.GetLinesCash(strFileText);
        }

        public static bool TaskParamFormulaParse( string sFormula, out double dblLower, out double dblUpper )
        {
            // Accepts only a plain number in the current culture, which becomes both bounds.
            // Anything else gives false with both bounds at 0.
            dblLower = dblUpper = 0;
            try
            {
                dblLower = dblUpper = Double.Parse( sFormula );
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Обрабатывает сообщение о настройках, предшествующих изменению протокола
        /// </summary>
        /// <param name="bConfirm">Признак необходимости вывести окно-подтверждение</param>
        /// <param name="bCritical">Признак критичности того, что готовится измененить</param>
        /// <returns>true, если разрешено изменить протокол, иначе false</returns>
        public static bool CheckBeforeChangeProjSettings( nmProjInfoCls nmpiProj, bool bConfirm, bool bCritical, out bool bChanged, bool bConfirmMessage = true )
        {
            bool bRes = CheckBeforeChangeProjSettingsInternal( nmpiProj, bConfirm, bCritical, out bChanged, bConfirmMessage );
            // The reinit runs whenever a critical change is allowed, even when there was no
            // calculation history.
            if( bRes && bCritical )
                    ReinitProjSettings( nmpiProj );
            return bRes;
        }

        public static void ReinitProjSettings(nmProjInfoCls nmpiProj)
        {
            // This static switch turns off every reinit, including the one after a critical
            // change.
            if (_ignore_reinitProjSettings)
                return;
            nmpiProj.SynchronizeModels();   // Именятся различные id, теперь он может быть=0

            foreach (nmTaskInfo pi in nmpiProj.Tasks)
            {
                pi.InitDefaultProfile();
                // Grid settings and the result-profile flags are reset so the grids are built
                // again.
                pi.GridSettings = new nmTaskInfoGridStoredSettings();
                foreach (ResultGUIProfile p in pi._arrResultGUIProfiles)
                {
                    ResultGUIProfile myP = p;
                    myP.ObjImprGridInited = myP.HistoryGridInited = myP.ParetoGridInited = false;
                }
            }
            nmpiProj.GridSettings.ParamStudies = new nmGridProtocolStoredSettings(); // иначе в запущенном параметрическом не те параметры
            // The list is replaced first, and then the required parametric studies are added back.
            nmpiProj.ParamStudioTasks = new List<nmParametricTask>();
            nmpiProj.AddRequiredParametricStudiesIfNeed();
        }

        private static bool CheckBeforeChangeProjSettingsInternal( nmProjInfoCls nmpiProj, bool bConfirm, bool bCritical, out bool bChanged, bool bConfirmMessage = true )
        {
            bChanged = false;
            // A null project allows the change, with bChanged false.
            if (null == nmpiProj)
                return true;

            // History means any point in the project protocol, the parametric protocol or any task
            // protocol. Without history the change is allowed at once. With history and bConfirm
            // false, it is refused without asking.
            bool bNoCalcsAtAll = nmpiProj.CalcProtocol.Count <= 0 && !( nmpiProj.ParamStudioProtocol.Count > 0 );
            if (bNoCalcsAtAll)
                foreach (nmTaskInfo pi in nmpiProj.Tasks)
                    if (pi.CalcProtocol.Count > 0)
                    {
                        bNoCalcsAtAll = false;
                        break;
                    }

            if( !bConfirm || bNoCalcsAtAll )
                return bNoCalcsAtAll;

            DialogResult drRes = DialogResult.Yes; // Если пользователю настройки проекта не важны, можно не спрашивать.
            // A critical change asks OK/Cancel and a non-critical one asks Yes/No/Cancel. Yes
            // needs a second OK before the protocols are cleared. No allows the change and keeps
            // the history, while Cancel refuses it. With bConfirmMessage false, only the second
            // question is asked.
            if (bConfirmMessage)
                if (bCritical)
                {
                    drRes = nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmTextCritical,
                        nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    // OK is mapped to Yes so both dialogs share the path below. The critical
                    // dialog never yields No.
                    if (DialogResult.OK == drRes)
                        drRes = DialogResult.Yes;
                }
                else
                    drRes = nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmText,
                        nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption,
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

            if (DialogResult.Yes == drRes)
            {
                if (DialogResult.OK == nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmReallyText,
                    nmMUISupport.nmProjInfoHelperCheckBeforeChangeProjSettingsConfirmCaption,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                {
                    nmpiProj.ClearProtocols();
                    bChanged = true;
                    return true;
                }
                else
                    return false; // Подтверждать уничтожения протокола не хотят - отмена компиляции.
            }
            return DialogResult.No == drRes;
        }

        /// <summary>
        /// Извлекает осмысленную информацию из нативного сообщения о падении.
        /// </summary>
        /// <param name="strMsg">Сообщение о падении (его исходные данные).</param>
        /// <returns>Извлеченная из сообщения о падении осмысленная информация.</returns>
        public static string CrashInfoMsgExtract(string strMsg)
        {
            // Text after the first marker is kept; without the marker, the whole message is kept.
            // The blank-line replace is a single pass, so three line breaks in a row become two.
            // strMsg must not be null.
            int iPosOfTextStart = strMsg.IndexOf(nmMUISupport.csErrBodyBegin);
            if (iPosOfTextStart >= 0)
                strMsg = strMsg.Substring(iPosOfTextStart + nmMUISupport.csErrBodyBegin.Length);
            return strMsg.Replace("\t", " ").Replace("\r\n\r\n", "\r\n");
        }

        public static nmMMExecMode ExeRunTypeToExecMode(nmFileExeRunType RunType)
        {
            switch (RunType)
            {
                case nmFileExeRunType.RunToEveryCall:
                    return nmMMExecMode.ExecStart;
                case nmFileExeRunType.AlreadyRuning:
                    return nmMMExecMode.ExecAndWait;
                case nmFileExeRunType.RunToFirstCall:
                    return nmMMExecMode.ExecStartFirstOnly;
                // Unknown run types start the executable on every call, like RunToEveryCall.
                default:
                    return nmMMExecMode.ExecStart;
            }
        }

        public static bool CheckParamType(nmFileParamInfo p, bool bIn, bool bTransfer, bool bOut, bool bText)
        {
            return nmProjInfoCls.CheckParamType(p, bIn, bTransfer, bOut, bText);
        }
        /// <summary>
        /// Возвращает карту параметров задачи
        /// </summary>
        /// <param name="nmProj">Проект</param>
        /// <param name="bIn">Входные параметры</param>
        /// <param name="bOut">Выходные параметры</param>
        /// <param name="bSyn">Синтетические параметры</param>
        /// <param name="bCopy">Создать копию параметра или нет</param>
        /// <returns>Таблица параметров задачи</returns>
        public static Hashtable GetTaskParamsMap(nmProjInfoCls nmProj, bool bIn, bool bOut, bool bSyn, bool bCopy)
        {
            // Always reads the selected task. Input and output parameters are keyed by RefID and
            // synthetic ones by ID. Hashtable.Add throws on a repeated key, so keys must be unique
            // across all three kinds.
            Hashtable tableParamsMap = new Hashtable();

            nmTaskInfo nmtask = nmProj.Tasks.SelectedTask;

            //входные параметры
            if (bIn)
            foreach (nmInTaskParamInfo inParam in nmtask.InParams)
            {
                tableParamsMap.Add(inParam.RefID, bCopy ? inParam.CreateCopy() : inParam);
            }
            //выходные параметры
            if (bOut)
            foreach (nmOutTaskParamInfo outParam in nmtask.OutParams)
            {
                tableParamsMap.Add(outParam.RefID, bCopy ? outParam.CreateCopy() : outParam);
            }
            //синтетические параметры
            if (bSyn)
            foreach (nmSyntheticTaskParamInfo param in nmtask.SyntheticParams)
            {
                tableParamsMap.Add(param.ID, bCopy ? param.CreateCopy() : param);
            }
            return tableParamsMap;
        }

        public static object[] GetTaskParams( nmProjInfoCls nmProj, bool bIn, bool bOut, bool bSyn, bool bCopy )
        {
            return GetTaskParams( nmProj, nmProj.Tasks.SelectedTask, bIn, bOut, bSyn, bCopy );
        }
        /// <summary>
        /// The order is inputs, outputs, then synthetic. With bCopy false, the task's own objects
        /// are returned.
        /// </summary>
        public static object[] GetTaskParams(nmProjInfoCls nmProj, nmTaskInfo nmtask, bool bIn, bool bOut, bool bSyn, bool bCopy)
        {
            List<object> parms = new List<object>();

            if (bIn)
            {
                foreach (nmInTaskParamInfo inParam in nmtask.InParams)
                {
                    parms.Add( bCopy ? inParam.CreateCopy() : inParam );
                }
            }

            if (bOut)
            {
                foreach (nmOutTaskParamInfo outParam in nmtask.OutParams)
                {
                    parms.Add( bCopy ? outParam.CreateCopy() : outParam );
                }
            }

            if (bSyn)
            {
                foreach (nmSyntheticTaskParamInfo param in nmtask.SyntheticParams)
                {
                    parms.Add( bCopy ? param.CreateCopy() : param );
                }
            }

            return parms.ToArray();
        }

        public static Dictionary<uint, nmFileParamInfo> FileParamsToDictionary(IEnumerable paramList)
        {
            Dictionary<uint, nmFileParamInfo> dict = new Dictionary<uint, nmFileParamInfo>();

            foreach (object param in paramList)
            {
                // A null or foreign element throws ArgumentException, and Dictionary.Add throws on
                // a repeated ID.
                if( !(param is nmFileParamInfo) )
                    throw new ArgumentException("Invalid arg: paramList. Elements must be of type nmFileParamInfo.");

                nmFileParamInfo fpi = (nmFileParamInfo)param;
                dict.Add(fpi.ID, fpi);
            }
            return dict;
        }

        public static Dictionary<uint, nmModelInfo> ModelsToDictionary(IEnumerable modelList)
        {
            Dictionary<uint, nmModelInfo> dict = new Dictionary<uint, nmModelInfo>();

            foreach (object model in modelList)
            {
                // A null or foreign element throws ArgumentException, and Dictionary.Add throws on
                // a repeated ID.
                if (!(model is nmModelInfo))
                    throw new ArgumentException("Invalid arg: modelList. Elements must be of type nmModelInfo.");

                nmModelInfo nmmi = (nmModelInfo)model;
                dict.Add(nmmi.ID, nmmi);
            }
            return dict;
        }

        public static nmFileParamInfoCln GetParams(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool sort)
        {
            return nmProjInfoCls.GetParams(nmProj, bIn, bTransfer, bOut, bText, nmiToSkip, sort);
        }

        public static Dictionary<uint, nmFileParamInfo> GetParamsDictionary(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip, bool sort)
        {
            return FileParamsToDictionary(GetParams(nmProj, bIn, bTransfer, bOut, bText, nmiToSkip, sort));
        }

        public static Dictionary<uint, nmDataFileInfo> GetDataFilesDictionary(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool sort)
        {
            Dictionary<uint, nmDataFileInfo> dict = new Dictionary<uint, nmDataFileInfo>();
            foreach (nmModelInfo nmi in sort ? new List<nmModelInfo>( nmProj.SortModels().Values ) : new List<nmModelInfo>( nmProj.Models.ToArray() ) )
            {
                if(bIn || bTransfer)
                    foreach (nmDataFileInfo ndfi in nmi.InFiles)
                    {
                        // Input files with a transfer file count as transfer and the rest as plain
                        // input. Output files are taken without that split. IDs must be unique
                        // across every file taken.
                        if ((null == ndfi.nmdfiTransferFile && bIn) || (null != ndfi.nmdfiTransferFile && bTransfer))
                            dict.Add(ndfi.ID, ndfi);
                    }
                if(bOut)
                    foreach (nmDataFileInfo ndfi in nmi.OutFiles)
                    {
                        dict.Add(ndfi.ID, ndfi);
                    }
            }

            return dict;
        }

        public static List<string> GetParamNames(nmProjInfoCls nmProj, bool bIn, bool bTransfer, bool bOut, bool bText, nmModelInfo nmiToSkip)
        {
            List<string> paramNames = new List<string>();

            nmFileParamInfoCln paramList = GetParams(nmProj, bIn, bTransfer, bOut, bText, nmiToSkip, false);

            foreach (nmFileParamInfo fpi in paramList)
            {
                paramNames.Add(fpi.Name);
            }

            return paramNames;
        }
#endif

        public static object[] TmpParamValuesToValueArray(nmProjInfoCls nmpiProj, bool bIn, bool bOut)
        {
            //paramInfos ординарные для ProtocolPoint => TmpParamValues тоже
            bool bTransfer          = false;
            bool bText              = false;
            nmModelInfo nmiToSkip    = null;
            nmFileParamInfoCln paramInfos = GetParams(nmpiProj, bIn, bTransfer, bOut, bText, nmiToSkip, false);
            nmParamValueCln tmpParamValues = null;
            lock (nmpiProj.TmpProjInfo)
            {
                // bIn wins when both flags are set; with neither set, the method returns null.
                tmpParamValues = (bIn ? nmpiProj.TmpProjInfo.InParams : (bOut ? nmpiProj.TmpProjInfo.OutParams : null));
            }
            if (null == paramInfos || null == tmpParamValues)
                return null;
            List<object> objValues = new List<object>();
            for (int i = 0; i < tmpParamValues.Count; i++)
            {
                nmModelInfo nmmi;
                nmDataFileInfo ndfi;
                if (CheckParamType(nmpiProj.IdToFileParam(tmpParamValues.Item(i).RefID, out nmmi, out ndfi), bIn, bTransfer, bOut, bText))
                {
                    // Values of Empty type are left out, so the result can be shorter than the
                    // value list. Int64 values are read from dbl and rounded.
                    if (nmVarType.Empty != tmpParamValues.Item(i).Val.vt)
                        if (nmVarType.String == tmpParamValues.Item(i).Val.vt )
                            objValues.Add(tmpParamValues.Item(i).Val.s);
                        else if (nmVarType.Int64 == tmpParamValues.Item(i).Val.vt)
                            objValues.Add(Math.Round(tmpParamValues.Item(i).Val.dbl));
                        else
                            objValues.Add(tmpParamValues.Item(i).Val.Value);
                }
            }
            return objValues.ToArray();
        }

#if false // repeat of nmProjInfoHelper.ParamsAndFiles.cs
        public static double[] ParamValuesToDoubleArr(nmFileParamInfoCln clnParamInfo, object[] arrParamValues)
        {
            bool bRes           = false;
            double[] darrRes    = nmArrayHelper.ToDoubleArray(arrParamValues, ref bRes);
            // One value that cannot become a double fails the whole conversion.
            if (!bRes)
                throw new nmException(-1, nmMUISupport.nmMainCtlErr4Caption, nmMUISupport.nmMainCtlErr4Except);

            // clnParamInfo must line up with arrParamValues index for index. Integer-format values
            // are rounded half to even, so 2.5 becomes 2.
            for (int i = 0; i < darrRes.Length; i++)
                if (nmFileParamFormatType.Integer == clnParamInfo[i].Format.FormatType)
                    darrRes[i] = Math.Round(darrRes[i]);

            return darrRes;
        }

        public static nmDataFileInfoCln GetFilesByType(nmProjInfoCls nmpi, nmFileType type)
        {
            if (null == nmpi)
                return null;
            return GetFilesByType( nmpi.Models, type );
        }
        public static nmDataFileInfoCln GetFilesByType(nmModelInfoCln models, nmFileType type)
        {
            // With no models, the result is null rather than an empty collection.
            if (null == models || models.Count <= 0)
                return null;

            nmDataFileInfoCln clnRes = new nmDataFileInfoCln();
            foreach (nmModelInfo nmi in models)
            {
                // Out reads output files, and any other type reads input files. Transfer keeps
                // only files with a transfer file; other types keep every input file, transfer
                // ones included.
                foreach (nmDataFileInfo ndfi in type == nmFileType.Out ? nmi.OutFiles : nmi.InFiles)
                {
                    if ( type == nmFileType.Transfer && null != ndfi.nmdfiTransferFile )
                        clnRes.Add(ndfi);
                    else if (type != nmFileType.Transfer) // Если не интересуют трансфер-файлы - разрешено включить.
                        clnRes.Add(ndfi);
                }
            }
            return clnRes;
        }

        public static nmFileParamInfoCln GetFileParamsByType(nmProjInfoCls nmpi, nmFileParamType type)
        {
            if (null == nmpi)
                return null;
            return GetFileParamsByType( nmpi.Models, type );
        }
        public static nmFileParamInfoCln GetFileParamsByType(nmModelInfoCln models, nmFileParamType type)
        {
            if (null == models || models.Count <= 0)
                return null;

            nmFileParamInfoCln clnRes = new nmFileParamInfoCln();
            foreach (nmModelInfo nmi in models)
            {
                // Out reads output files, and every other type reads input files. Files with a
                // transfer file and text parameters are always left out.
                foreach (nmDataFileInfo ndfi in type == nmFileParamType.Out ? nmi.OutFiles : nmi.InFiles)
                {
                    if (null == ndfi.nmdfiTransferFile)
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                        {
                            if (fpi.Type == type && !fpi.isText)
                                clnRes.Add(fpi);
                        }
                }
            }
            return clnRes;
        }

        public static nmFileParamInfoCln GetAllInFileParams(nmProjInfoCls nmpi)
        {
            if (null == nmpi || null == nmpi.Models || nmpi.Models.Count <= 0)
                return null;

            nmFileParamInfoCln clnRes = new nmFileParamInfoCln();
            foreach (nmModelInfo nmi in nmpi.Models)
            {
                foreach (nmDataFileInfo ndfi in nmi.InFiles)
                {
                    // Transfer files and String-format parameters are left out; parameters of
                    // every other type are kept.
                    if (null == ndfi.nmdfiTransferFile)
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                        {
                            if (nmFileParamFormatType.String != fpi.Format.FormatType)
                                clnRes.Add(fpi);
                        }
                }
            }
            return clnRes;
        }
        public static nmFileParamInfoCln GetFileParams(nmProjInfoCls nmpi, bool bWithTransfer)
        {
            if( null == nmpi || null == nmpi.Models || nmpi.Models.Count <= 0 )
                return null;

            nmFileParamInfoCln clnRes = new nmFileParamInfoCln();
            foreach( nmModelInfo nmi in nmpi.Models )
            {
                foreach (nmDataFileInfo ndfi in nmi.InFiles)
                {
                    if( null == ndfi.nmdfiTransferFile )
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                        {
                            // Transfer parameters are kept only with bWithTransfer. The
                            // String-format filter applies only to input files.
                            if ((fpi.Type == nmFileParamType.Transfer && bWithTransfer) || fpi.Type != nmFileParamType.Transfer)
                                if (nmFileParamFormatType.String != fpi.Format.FormatType)
                                    clnRes.Add(fpi);
                        }
                }

                foreach (nmDataFileInfo ndfi in nmi.OutFiles)
                {
                    if( null == ndfi.nmdfiTransferFile )
                        foreach (nmFileParamInfo fpi in ndfi.Params)
                        {
                            if ((fpi.Type == nmFileParamType.Transfer && bWithTransfer) || fpi.Type != nmFileParamType.Transfer)
                                clnRes.Add(fpi);
                        }
                }
            }
            return clnRes;
        }

        /// <summary>
        /// Fills the unfiltered list with every row index of the parametric protocol. The filtered
        /// list gets those inside the filter, or all of them when there is no filter. Returns false
        /// for an empty protocol or a null point, and lists filled so far are kept.
        /// </summary>
        public static bool FillRowIndexListsParametric(nmProjInfoCls projinfo, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered)
        {
            alRowsIndexesNotFiltered.Clear();
            if( null != alRowsIndexesFiltered )
                alRowsIndexesFiltered.Clear();

            nmProtocolPointCln pClnCalcPointsFiltered = projinfo.ParamStudioProtocol;

            int iProtocolPts = pClnCalcPointsFiltered.Count;
            if (iProtocolPts <= 0)
                return false;

            nmFilter filter = projinfo.ParamStudioProtocolFilter;
            int iFilteredIndexesIndex = 0;
            for (int i = 0; i < iProtocolPts; i++)
            {
                nmProtocolPoint pntCalcPoint = pClnCalcPointsFiltered[i];
                if (null == pntCalcPoint)
                    return false;
                alRowsIndexesNotFiltered.Add(i);

                if (null != alRowsIndexesFiltered && iFilteredIndexesIndex <= i) // если i уже ушел в отфильтрованные точки
                {
                    if (null == filter || filter.IsPntInFilterBound(pntCalcPoint, 0))
                        alRowsIndexesFiltered.Add(i);
                }
            }
            return true;
        }

        /// <summary>
        /// Works like CalcMinMaxSet but has no row-number column: inputs start at column 0, outputs
        /// follow, and synthetic values are not scanned. Example: 2 inputs and 3 outputs need iCols
        /// = 5, with output k at column k+2.
        /// </summary>
        public static void CalcMinMaxSetNoRowNumber(object protocol, nmFilter filter, int iCols, List<int> alRowsIndexesNotFiltered, ref double[] dArrMin, ref double[] dArrMax, ref uint[] iArrFilterID)
        {
            try
            {
                nmCalcProtocolPointCln calcProt = (protocol is nmCalcProtocolPointCln) ? (nmCalcProtocolPointCln)protocol : null;
                nmProtocolPointCln protocolPts = (protocol is nmProtocolPointCln) ? (nmProtocolPointCln)protocol : null;

                if (iCols < 0)
                    return;

                dArrMin = new double[iCols];
                dArrMax = new double[iCols];
                iArrFilterID = new uint[iCols];

                if (iCols == 0)
                    return;

                for (int i = 0; i < iCols; i++)
                {
                    dArrMin[i] = Double.MaxValue;
                    dArrMax[i] = Double.MinValue;
                    iArrFilterID[i] = 0;
                }

                if (null != filter && null != filter.m_FilterSettings && filter.m_FilterSettings.Count > 0) //т.к. вешаем фильтр после лэйбла и количества параметров (то порядок в БД корректируем)
                {
                    for (int i = 0; i < iCols; i++)
                    {
                        // Here filter settings line up one to one with columns, so the list needs
                        // at least iCols entries.
                        nmFilterParamSetting setting = filter.m_FilterSettings[i];
                        if (null != setting)
                            if (setting.bLimitLower || setting.bLimitUpper)
                                iArrFilterID[i] = setting.RefID;
                    }
                }

                for (int i = 0; i < alRowsIndexesNotFiltered.Count; i++)
                {
                    int iPoint = alRowsIndexesNotFiltered[i];

                    //Sequence: input, output

                    nmProtocolPoint pnt = null;
                    if (null != protocolPts)
                        pnt = protocolPts[iPoint];
                    else
                        pnt = calcProt[iPoint].Protocol;

                    for (int k = 0; k < pnt.InParams.Length; k++)
                    {
                        if (null != pnt.InParams[k])
                        {
                            double dParam = Convert.ToDouble(pnt.InParams[k]);
                            if (!nmMathHelper.ValueIsAbnormal(dParam))
                            {
                                if (dParam < dArrMin[k])
                                    dArrMin[k] = dParam;
                                if (dParam > dArrMax[k])
                                    dArrMax[k] = dParam;
                            }
                        }
                    }

                    int iArrCol = 0;
                    iArrCol = pnt.InParams == null ? 0 : pnt.InParams.Length;

                    for (int k = 0; k < pnt.OutParams.Length; k++)
                    {
                        if (null != pnt.OutParams[k] && !(pnt.OutParams[k] is string))
                        {
                            double dParam = (Double)pnt.OutParams[k];
                            if (!nmMathHelper.ValueIsAbnormal(dParam))
                            {
                                if (dParam < dArrMin[k + iArrCol])
                                    dArrMin[k + iArrCol] = dParam;
                                if (dParam > dArrMax[k + iArrCol])
                                    dArrMax[k + iArrCol] = dParam;
                            }
                        }
                    }
                }

                for (int i = 0; i < iCols; i++)
                {
                    // Columns with no usable value get 0 for both bounds. Unlike Double.Epsilon,
                    // this value is not skipped by CorrectMinMaxSet.
                    if (Double.MaxValue == dArrMin[i] || Double.MinValue == dArrMax[i])
                    {
                        //Hint: по смыслу - дать заведомо невозможный результат (а не 0)
                        dArrMin[i] = dArrMax[i] = 0;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills min and max per column for a result table. Column 0 is the row number, followed by
        /// input, output and synthetic parameters in that order. Example: 2 inputs, 3 outputs and 1
        /// synthetic need iCols = 7; input k goes to column k+1, output k to k+3, and synthetic 0
        /// to column 6. protocol must be an nmCalcProtocolPointCln or an nmProtocolPointCln.
        /// </summary>
        public static void CalcMinMaxSet(object protocol, nmFilter filter, int iCols, List<int> alRowsIndexesNotFiltered, ref double[] dArrMin, ref double[] dArrMax, ref uint[] iArrFilterID)
        {
            // Any exception is swallowed, and the arrays keep whatever was filled before it.
            // Causes include a column index past iCols, a filter list shorter than iCols - 1, or
            // any other protocol type.
            try
            {
                nmCalcProtocolPointCln calcProt = (protocol is nmCalcProtocolPointCln) ? (nmCalcProtocolPointCln)protocol : null;
                nmProtocolPointCln protocolPts = (protocol is nmProtocolPointCln) ? (nmProtocolPointCln)protocol : null;

                // A negative count leaves the caller's arrays untouched, while zero gives empty
                // arrays.
                if (iCols < 0)
                    return;

                dArrMin = new double[iCols];
                dArrMax = new double[iCols];
                iArrFilterID = new uint[iCols];

                if (iCols == 0)
                    return;

                // The loop starts at 1, so column 0 starts at 0 as both min and max. The row loop
                // below sets its min to the first row's number and lowers it, and the max ends at the
                // largest row index plus one, giving 1-based row numbers.
                for (int i = 1; i < iCols; i++)
                {
                    dArrMin[i] = Double.MaxValue;
                    dArrMax[i] = Double.MinValue;
                    iArrFilterID[i] = 0;
                }

                if (null != filter && null != filter.m_FilterSettings && filter.m_FilterSettings.Count > 0) //т.к. вешаем фильтр после лэйбла и количества параметров (то порядок в БД корректируем)
                {
                    for (int i = 1; i < iCols; i++)
                    {
                        // Filter settings carry no row-number entry, so setting i - 1 belongs to
                        // column i. Only settings with a lower or upper limit record their RefID;
                        // all other columns keep 0.
                        nmFilterParamSetting setting = filter.m_FilterSettings[i - 1];
                        if (null != setting)
                            if (setting.bLimitLower || setting.bLimitUpper)
                                iArrFilterID[i] = setting.RefID;
                    }
                }

                for (int i = 0; i < alRowsIndexesNotFiltered.Count; i++)
                {
                    int iPoint = alRowsIndexesNotFiltered[i];
                    if (0 == i || iPoint + 1 < dArrMin[0])
                        dArrMin[0] = iPoint + 1;
                    if (iPoint + 1 > dArrMax[0])
                        dArrMax[0] = iPoint + 1;

                    //Sequence: input, output, synthetic

                    nmProtocolPoint pnt = null;
                    if (null != protocolPts)
                        pnt = protocolPts[iPoint];
                    else
                        pnt = calcProt[iPoint].Protocol;

                    for (int k = 0; k < pnt.InParams.Length; k++)
                    {
                        if (null != pnt.InParams[k])
                        {
                            double dParam = Convert.ToDouble(pnt.InParams[k]);

                            if (!nmMathHelper.ValueIsAbnormal(dParam))
                            {
                                if (dParam < dArrMin[k + 1])  //входные с первой позиции
                                    dArrMin[k + 1] = dParam;
                                if (dParam > dArrMax[k + 1])
                                    dArrMax[k + 1] = dParam;
                            }
                        }
                    }

                    int iArrCol = 0;
                    // Outputs start right after this point's own inputs.
                    iArrCol = pnt.InParams == null ? 0 : pnt.InParams.Length;

                    for (int k = 0; k < pnt.OutParams.Length; k++)
                    {
                        // String outputs are skipped and take no part in the range.
                        if (null != pnt.OutParams[k] && !(pnt.OutParams[k] is string))
                        {
                            double dParam = (Double)pnt.OutParams[k];
                            if (!nmMathHelper.ValueIsAbnormal(dParam))
                            {
                                if (dParam < dArrMin[k + 1 + iArrCol])
                                    dArrMin[k + 1 + iArrCol] = dParam;
                                if (dParam > dArrMax[k + 1 + iArrCol])
                                    dArrMax[k + 1 + iArrCol] = dParam;
                            }
                        }
                    }

                    int iOutArrCol = pnt.OutParams == null ? 0 : pnt.OutParams.Length;

                    if (null != pnt.SyntheticParams)
                    {
                        for (int k = 0; k < pnt.SyntheticParams.Length; k++)
                        {
                            // Synthetic values are not checked for null or strings. Anything other
                            // than a boxed double ends the whole computation through the catch.
                            double dParam = (Double)pnt.SyntheticParams[k];
                            if (!nmMathHelper.ValueIsAbnormal(dParam))
                            {
                                if (dParam < dArrMin[k + 1 + iOutArrCol + iArrCol])
                                    dArrMin[k + 1 + iOutArrCol + iArrCol] = dParam;
                                if (dParam > dArrMax[k + 1 + iOutArrCol + iArrCol])
                                    dArrMax[k + 1 + iOutArrCol + iArrCol] = dParam;
                            }
                        }
                    }
                }

                for (int i = 1; i < iCols; i++)
                {
                    if (Double.MaxValue == dArrMin[i] || Double.MinValue == dArrMax[i])
                    {
                        // Double.Epsilon rather than 0 marks a column with no usable value, so
                        // CorrectMinMaxSet can skip it. Column 0 is never marked.
                        dArrMin[i] = dArrMax[i] = Double.Epsilon;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void CorrectMinMaxSet(int colCount, ref double[] dArrMin, ref double[] dArrMax)
        {

            for (int i = 0; i < colCount; i++)
            {
                // Double.Epsilon marks a column that CalcMinMaxSet found no usable value for, and
                // such columns keep the marker. Both arrays must hold at least colCount items.
                if (dArrMin[i] != Double.Epsilon)
                {
                    // Each column's range is widened outward to a round step, with max rounded up
                    // and min down. Example: min 2.134 and max 12.371 give dEps 0.10237 and a step
                    // of 0.01, so the range becomes 2.13 to 12.38. Min 0 and max 250.5 give dEps
                    // 2.505 and a step of 0.1, so the range stays 0 to 250.5.
                    double dEps = Math.Abs(dArrMax[i] - dArrMin[i]);


                    dEps = dEps / 100;
                    string sEps = dEps.ToString("F17");
                    int iPow = 0;
                    bool b_1 = false;
                    // Each zero before the first other digit adds to iPow; the decimal separator is
                    // skipped. So the rounding step is one digit finer than the first significant
                    // digit of dEps. Both ',' and '.' are checked because "F17" uses the current
                    // culture.
                    for (int j = 0; j < sEps.Length && !b_1; j++)
                    {
                        if (sEps[j] == ',' || sEps[j] == '.')
                        {
                            continue;
                        }
                        if (sEps[j] == '0')
                        {
                            iPow++;
                            continue;
                        }
                        b_1 = true;
                    }

                    iPow++;
                    int iPow10 = (int)Math.Pow(10, iPow);
                    if (iPow10 > 0)
                    {
                        dArrMax[i] = Math.Ceiling(dArrMax[i] * iPow10) / iPow10;
                        dArrMin[i] = Math.Floor(dArrMin[i] * iPow10) / iPow10;
                    }
                    else
                    {
                        dArrMax[i] = Math.Ceiling(dArrMax[i]);
                        dArrMin[i] = Math.Floor(dArrMin[i]);
                    }
                }
            }
        }
#endif
    }
}
