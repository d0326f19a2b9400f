/*
 * Loads a model's data-file text, either from disk with retries or through the network client with
 * an encoding cross-check, and keeps the project's shared static log. It also gathers machine IDs
 * for remote IOSO_NET connections and manages result viewers and model safe files. It selects
 * calc-protocol rows where the chosen objective strictly improves, then applies the task filter to
 * them. It saves the project as a binary file through a temp file, a backup, a lock and a Pareto
 * side file. The rest builds empty protocol points, creates tasks, and keeps each parametric
 * study's protocol paired by position with its points in the united CalcProtocol, rebuilding those
 * points when the pairing is lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.IO;
using System.Windows.Forms;
using nmShared;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        #region ЧТЕНИЕ ФАЙЛА ПО ТЕКСТУ
        /// <summary>
        /// Fetches the file bytes through the network client and decodes them, or returns null when
        /// the client or the model is missing. When bytes arrive and bSkipAuto is false, the
        /// encoding is auto-detected. If the caller named a specific encoding that differs from the
        /// detected one, the user is asked whether to switch. FileLoad calls this for IOSO_NET
        /// connections and afterwards reads nClnt.LastErrorInfo for failures.
        /// </summary>
        private string RequestFileText(nmNetworkTools.nmNtwrkClient nClnt, nmModelInfo nmmi, string sLocalPath,
            nmSharedConst.nmFileEncoding nmEncoding, int iClntPort, bool bSkipAuto = false)
        {
            if (nClnt == null || nmmi == null) return null;

            // The model ID and the connection settings found by the model's connectionSettingsUID
            // identify the remote side; sLocalPath is passed through as the file to request.
            Byte[] arrData = nClnt.RequestFile((int)nmmi.ID, lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID), sLocalPath);

            if (arrData != null && arrData.Length > 0)
            {
                int iWarnPos;
                // Detection runs on every non-empty response, even when bSkipAuto is set; only the
                // prompt below depends on that flag.
                nmSharedConst.nmFileEncoding nmdetectEncoding =
                    nmDataConvert.GetEncoding(nmDataConvert.AutodetectEncoding(arrData, out iWarnPos));

                if (!bSkipAuto)
                {
                    // 26.11.13: В случае, когда кодировка определена правильно, но не совпадает с указанной - предложить заменить.
                    if (nmSharedConst.nmFileEncoding.Automatic != nmEncoding && nmdetectEncoding != nmEncoding)
                    {
                        // Only a Yes answer changes the encoding; answering No keeps the caller's
                        // choice.
                        if (DialogResult.Yes == nmWinControls.nmMessageBox.ShowWarning(
                            "Указанная кодировка в выбранном файле отличается от автоматически определенной. " +
                            "Это может привести к проблемам во время расчета.\r\nЕсли вы хотите заменить кодировку на автоопределенную, нажмите 'Да'." +
                            "\r\nЕсли вы хотите оставить старую кодировку, нажмите 'Нет'.", MessageBoxButtons.YesNo))
                        {
                            // Reassigning the parameter only changes how these bytes are decoded
                            // at the return below. FileLoad keeps its own nmEncoding value, and
                            // nothing here writes the detected encoding back into the file
                            // settings.
                            nmEncoding = nmdetectEncoding;
                            AddToLog("RequestFileText: доделать реализацию, см. комментарии в коде.", false);
                        }
                    }
                }
            }

            // With Automatic requested, or with no bytes received, decoding uses nmEncoding
            // exactly as it was passed in.
            return nmDataConvert.StringFromByteArray(arrData, nmEncoding);

        }

        /// <summary>
        /// Fills sFileText and returns true on success; on failure it shows a message over wndOwner
        /// and returns false. Local and OWBPACK connections read the disk directly, and IOSO_NET
        /// connections go through RequestFileText. Any other connection mode, an empty path or a
        /// missing local file leaves the text null and ends in the not-found message below.
        /// </summary>
        public bool FileLoad(nmModelInfo nmmi, string sLocalPath,
            nmSharedConst.nmFileEncoding nmEncoding, Control wndOwner, out string sFileText, bool bSkipAuto = false)
        {
            sFileText = null;
            if (sLocalPath.Length > 0)
            {
                // nmmi must be non-null here, since its connectionSettingsUID is read before any
                // check.
                IConnectionInfo iConnInfo = lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);

                if (lornetroConnectionInfoHelper.IsLocalConnection(iConnInfo) ||
                    iConnInfo.ConnectionMode == IosoConnectionModes.OWBPACK)
                {
                    if (File.Exists(sLocalPath))
                    {
                        int iAttemptCount = 0;
                        // Seeded with a non-null exception so the retry loop runs at least once.
                        // ex becomes null after a successful read and holds the last error after
                        // ten failures.
                        Exception ex = new Exception();

                        // Up to ten attempts 100 ms apart, so a file briefly held open elsewhere
                        // can still be read; the worst case waits about one second before the
                        // warning.
                        while (iAttemptCount < 10 && ex != null)
                            try
                            {
                                // Byte-order-mark detection is off, so the encoding mapped from
                                // nmEncoding is used exactly as given.
                                using (StreamReader sr = new StreamReader(sLocalPath, nmDataConvert.GetEncoding(nmEncoding), false,
                                    3000000))
                                {
                                    sFileText = sr.ReadToEnd();
                                    sr.Close();
                                }
                                ex = null;
                            }
                            catch (Exception e)
                            {
                                ex = e;
                                iAttemptCount++;
                                System.Threading.Thread.Sleep(100);
                            }

                        // Reached only after all ten attempts failed: the last exception is logged
                        // and shown, and the not-found message below is not reached.
                        if (ex != null)
                        {
                            AddToLog("FileLoad: " + sLocalPath, ex);
                            nmWinControls.nmMessageBox.ShowWarning(wndOwner, ex.Message,
                                nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateCaption);
                            return false;
                        }
                    }

                    // Runs after every local attempt, including when the file did not exist.
                    nmThreadHlpr.GCCollect();
                }
                else if (iConnInfo.ConnectionMode == IosoConnectionModes.IOSO_NET)
                {
                    // Для того, чтобы не вводить пароль при открытии файла через сеть:
                    try
                    {
                        // A failure to start the calc service is ignored, and the network request
                        // below still runs.
                        nmCalcService.Start();
                    }
                    catch { }

                    // A new client is made for each load, and it is shut down and disposed after
                    // the request unless an exception escapes first.
                    nmNetworkTools.nmNtwrkClient nClnt = new nmNetworkTools.nmNtwrkClient(nmNetworkTools.nmNtwrkClient.OBJECTS_ID_LIST.ProjInfoFileLoadID,
                        "ProjInfoFileLoad");

                    int clntPort = iGUIRecivePort;

                    sFileText = RequestFileText(nClnt, nmmi, sLocalPath, nmEncoding, clntPort, bSkipAuto);

                    // A non-zero ErrCode goes to the shared network-error handler with the failing
                    // model's ID and message. The returned text may still be null, which then
                    // leads to the not-found message.
                    if (nClnt.LastErrorInfo.ErrCode != 0)
                    {
                        nmProjInfoHelper.OnNtwrlErr(null, nClnt.LastErrorInfo.ErrModelID,
                            nClnt.LastErrorInfo.ErrCode, nClnt.LastErrorInfo.ErrStr);
                    }

                    nClnt.ShutdownAllServers(false);
                    nClnt.Dispose();
                }
            }

            // Null and empty text are treated alike, so an empty file on disk also counts as not
            // found.
            if (sFileText == null || sFileText.Length <= 0)
            {
                nmWinControls.nmMessageBox.Show(
                    wndOwner,
                    nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateNotFoundText + " " + sLocalPath,
                    nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
            
            // The check uses FileLoad's own nmEncoding, so a switch accepted in RequestFileText
            // does not affect it. With Automatic, the text keeps any NUL and 0x1A characters.
            if (nmEncoding != nmSharedConst.nmFileEncoding.Automatic)
            {
                sFileText = ReplaceNullSymbols(sFileText);
            }

            nmThreadHlpr.GCCollect();
            return true;
        } // FileLoad - открытие файла в текст
        /// <summary>
        /// Replaces each NUL and each 0x1A character with one space, so the length and all
        /// character offsets stay the same; for example "a\0b" becomes "a b". A null argument
        /// throws.
        /// </summary>
        public static string ReplaceNullSymbols(string sFileText)
        {
            sFileText = sFileText.Replace(((char)0x1A).ToString(), " "); // последний символ Эксель файлов.
            sFileText = sFileText.Replace("\0", " ");
            return sFileText;
        }


        /// <summary>
        /// Shorthand that takes the path and encoding from the data-file description. bSkipAuto is
        /// false, so network loads may prompt about an encoding mismatch.
        /// </summary>
        public bool FileLoad(nmModelInfo nmmi, nmDataFileInfo nmdfi, Control wndOwner, out string sFileText)
        {
            return FileLoad(nmmi, nmdfi.LocalPath, nmdfi.Encoding, wndOwner, out sFileText, false);
        }
        #endregion

        #region ЖУРНАЛ РАБОТЫ УС

        /// <summary>
        /// Plain accessor for _logCalcCore; unlike Log below, it creates nothing on demand.
        /// </summary>
        public iosoLog.nmLog LogCalcCore
        {
            get
            {
                return _logCalcCore;
            }
            set
            {
                _logCalcCore = value;
            }
        }



        /// <summary>
        /// Журнал, хранится в классе, т.к. его используют везде.
        /// </summary>
        public static new iosoLog.nmLog Log
        {
            // Static, so every project instance writes to one log, and `new` hides an inherited
            // Log member. The first read creates the log on demand, and assigning null makes the
            // next read create a fresh one.
            get
            {
                return _log ?? (_log = new iosoLog.nmLog(nmSharedConst.nmLogFileName.ProjInfo, false, true));
            }
            set
            {
                _log = value;
            }
        }
        /// <summary>
        /// Reading or setting the lock goes through Log, so it also creates the log if none exists
        /// yet.
        /// </summary>
        public static new bool LogIsLocked
        {
            get
            {
                return Log.Locked;
            }
            set
            {
                Log.Locked = value;
            }
        }


        /// <summary>
        /// Очищает журнал.
        /// </summary>
        public static void ClearLog()
        {
            // Clears the shared static log, which affects every project instance at once.
            Log.Clear();
        }

        /// <summary>
        /// Добавляет строку sStr в журнал.
        /// </summary>
        public static void AddToLog(string sStr, bool writeToDebugWindow = false, string alterLogFileName = null)
        {
            Log.Add(sStr, alterLogFileName);
        } // AddToLog(string sStr)

        /// <summary>
        /// AddToLogAssert, AddToLogAssertIf and AddToLogWriteOutIf all call the same
        /// Log.Add(string, bool) overload. They differ only in whether the flag is fixed to true or
        /// supplied by the caller.
        /// </summary>
        public static void AddToLogAssert(string sStr)
        {
            Log.Add(sStr, true);
        }
        public static void AddToLogAssertIf(string sStr, bool assert)
        {
            Log.Add(sStr, assert);
        }
        public static void AddToLogWriteOutIf(string sStr, bool write_out)
        {
            Log.Add(sStr, write_out);
        }

        /// <summary>
        /// Добавляет строку sStr в журнал.
        /// </summary>
        public static void AddToLog(string sStr, Exception e, bool assert = true)
        {
            // Records the text together with the exception. assert defaults to true, and FileLoad
            // and SaveToBinaryFile call this overload with that default.
            Log.Add(sStr, e, assert);
        } // AddToLog(string sStr, Exception e)
        #endregion

        public Int32 CoreNumber
        {
            get { return _coreNumber; }
            set { _coreNumber = value; }
        }

        /// <summary>
        /// ЗАПОЛНЯЕТ ИМЕНА МАШИН, НА КОТОРЫХ ЗАПУЩЕНА МОДЕЛЬ.
        /// </summary>
        public List<string> FillAgentLocatorFromProjInfo()
        {
            // Returns the distinct GetUniqID values of the machines behind IOSO_NET connections,
            // in first-seen order. Manual-type projects return an empty list. Single-copy mode
            // looks at each model's connection. Multicore mode looks at each checked process-group
            // connection that has processes assigned or is not limited. Connections in other modes
            // are skipped.
            List<string> lConnections = new List<string>();

            // если проект временный, агент рассчитывает все локально
            if (nmProjDataExchangeType.Manual == Type)
            {
                return lConnections;
            }

            // In single-copy mode every model's connectionSettingsUID must be a key of this
            // dictionary; a missing one throws KeyNotFoundException at the lookup below.
            Dictionary<string, IConnectionInfo> alConnInfo = lornetroConnectionInfoHelper.LoadList();

            if (nmSharedConst.nmProjectMode.Multicore != Mode)
            {
                // Одна копия приложения
                foreach (nmModelInfo nmmi in Models)
                {
                    if (alConnInfo[nmmi.connectionSettingsUID].ConnectionMode == IosoConnectionModes.IOSO_NET)
                    {
                        // An IOSO_NET connection is expected to be a lornetroTCPConnectionInfo;
                        // any other type throws InvalidCastException.
                        lornetroTCPConnectionInfo iNetConnInfo = (lornetroTCPConnectionInfo)alConnInfo[nmmi.connectionSettingsUID];

                        string sMachineName = ((lornetroNetworkConnectionInfo)iNetConnInfo).GetUniqID();
                        // Find returns null when no equal string is present, so each machine
                        // appears once; two models on the same host give one entry.
                        if (lConnections.Find((string sToFind) => { return sToFind == sMachineName; }) == null)
                        {
                            lConnections.Add(sMachineName);
                        }
                    }
                }
            }
            else
            {
                // Много копий приложения
                foreach (KeyValuePair<int, iosoModelProcesses> kvp in ModelsProcesses.List)
                {
                    foreach (KeyValuePair<string, iosoModelProcesses.ConnectionInfo> kvpConnection in kvp.Value.Connections)
                    {
                        iosoModelProcesses.ConnectionInfo conn = kvpConnection.Value;
                        // With ProcessesLimited set, a connection with zero processes is skipped;
                        // without a limit, a connection with zero processes still counts.
                        if (conn.Checked)
                            if (conn.Processes != 0 || !kvp.Value.ProcessesLimited)
                            {
                                if (conn.Connection.ConnectionMode == IosoConnectionModes.IOSO_NET)
                                {
                                    lornetroTCPConnectionInfo iNetConnTemp = (lornetroTCPConnectionInfo)conn.Connection;
                                    string sMachineName = ((lornetroNetworkConnectionInfo)iNetConnTemp).GetUniqID();
                                    if (lConnections.Find((string sToFind) => { return sToFind == sMachineName; }) == null)
                                    {
                                        lConnections.Add(sMachineName);
                                    }
                                }
                            }
                    }
                }
            }

            return lConnections;
        }

        #region МЕТОДЫ, РАБОТАЮЩИЕ СО СТРИНГОВЫМИ ПОЛЯМИ СТРУКТУРЫ
        #region ВЬЮЕРЫ РЕЗУЛЬТАТОВ
        /// <summary>
        /// Wraps the fields in a new viewer and applies the same checks as the overload below.
        /// </summary>
        public bool ResultViewerAdd(bool used, string exeName, string extName, string paramString, string name)
        {
            return ResultViewerAdd(new iosoResultViewerInfo(used, exeName, extName, paramString, name));
        }

        /// <summary>
        /// Rejects a viewer whose ExeName is null, empty or whitespace. It also rejects one whose
        /// ExeName and ExtName both match an existing viewer, ignoring case. For example,
        /// view.exe/TXT is refused when VIEW.EXE/txt is present, while view.exe/csv is added.
        /// Returns true only when the viewer was appended.
        /// </summary>
        public bool ResultViewerAdd(iosoResultViewerInfo viewer)
        {
            if (string.IsNullOrWhiteSpace(viewer.ExeName))
            {
                return false;
            }

            foreach (iosoResultViewerInfo v in ResultViewers)
            {
                if (string.Compare(v.ExeName, viewer.ExeName, true) == 0 && string.Compare(v.ExtName, viewer.ExtName, true) == 0)
                {
                    return false;
                }
            }

            ResultViewers.Add(viewer);

            return true;
        }

        /// <summary>
        /// True when at least one viewer has Used set; an empty list gives false.
        /// </summary>
        public bool ResultViewerExists()
        {
            foreach (iosoResultViewerInfo v in ResultViewers)
            {
                if (v.Used)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region СОХРАНЯЕМЫЕ ФАЙЛЫ МОДЕЛЕЙ
        /// <summary>
        /// Without nmdfi, reports whether the model has any safe files. With nmdfi, reports whether
        /// one of them has a Source equal to nmdfi.LocalPath, ignoring case. nmmi itself must be
        /// non-null.
        /// </summary>
        public static bool SafeFileExists(nmModelInfo nmmi, nmDataFileInfo nmdfi = null)
        {
            if (nmmi.SafeFiles == null || nmmi.SafeFiles.Count() <= 0)
            {
                return false;
            }

            if (nmdfi == null)
            {
                return true;
            }

            foreach (nmModelSafeFileInfo safe in nmmi.SafeFiles)
            {
                if (string.Compare(safe.Source, nmdfi.LocalPath, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        // Пустая строка - ничего не найдено, null - найдено более одного.
        public void SafeFilesDetect(out string safeOutFile, out string safeFile, out int safeModelID)
        {
            // safeOutFile gets the Destination of the single safe file whose Source is an out
            // file. safeFile gets that of the single one that is an in file or neither.
            // safeModelID is -1 when no model has safe files, that model's ID when exactly one
            // does, and -2 for several. Example: models 5 and 7 both holding safe files give 5
            // after the first and -2 after the second.
            safeOutFile = "";
            safeFile = "";
            safeModelID = -1;

            foreach (nmModelInfo nmmi in Models)
            {
                // Models without safe files are skipped before the model-ID update below, so they
                // do not count toward safeModelID.
                if (nmmi.SafeFiles == null || nmmi.SafeFiles.Length == 0)
                {
                    continue;
                }

                foreach (nmModelSafeFileInfo safe in nmmi.SafeFiles)
                {
                    bool bIsOutFile = false;
                    bool bIsInFile = false;

                    // Once safeOutFile is null, the out-file scan is skipped and bIsOutFile stays
                    // false, so a later out-file entry is then handled by the safeFile checks
                    // below.
                    if (safeOutFile != null)
                    {
                        foreach (nmDataFileInfo outFile in nmmi.OutFiles)
                        {
                            bIsOutFile = string.Compare(outFile.LocalPath, safe.Source, true) == 0;

                            if (bIsOutFile)
                            {
                                // The first match stores the destination and a second match turns
                                // the value to null. A null value stays null for the rest of the
                                // scan because both checks are guarded by it.
                                safeOutFile = ("" == safeOutFile) ? safe.Destination : null;
                                break;
                            }
                        }
                    }

                    if (safeFile != null)
                    {
                        foreach (nmDataFileInfo inFile in nmmi.InFiles)
                        {
                            if (string.Compare(inFile.LocalPath, safe.Source, true) == 0)
                            {
                                safeFile = ("" == safeFile) ? safe.Destination : null;
                                bIsInFile = true;
                                break;
                            }
                        }

                        // A safe file whose Source matches neither an out file nor an in file also
                        // counts toward safeFile, with the same first-value-then-null rule.
                        if (!bIsOutFile && !bIsInFile && safeFile != null)
                        {
                            safeFile = ("" == safeFile) ? safe.Destination : null;
                        }
                    }
                }

                if (-2 != safeModelID)
                {
                    safeModelID = (-1 == safeModelID) ? (int)nmmi.ID : -2;
                }
            }
        }

        /// <summary>
        /// Takes the outputs of SafeFilesDetect. A non-null safeFileSingle opens that file in its
        /// viewer or shows its folder. Null means several candidates, so a folder is shown instead.
        /// With a folder per call index it opens rootDir itself. Otherwise it looks in rootDir's
        /// parent for files whose names start with rootDir's last segment.
        /// </summary>
        public void SafeFilesShowAfterDetect(string rootDir, string safeFileSingle, int safeModelID)
        {
            if (safeFileSingle != null)
            {
                // Extension without the dot, so result.DAT gives DAT, compared below against each
                // viewer's ExtName ignoring case.
                string sExt = Path.GetExtension(safeFileSingle).Replace(".", "");
                iosoResultViewerInfo viewer = null;

                foreach (iosoResultViewerInfo v in ResultViewers)
                {
                    // A viewer with ExtName * matches any file. If more than one used viewer
                    // matches, none is chosen and the folder is shown instead.
                    if (v.Used && ("*" == v.ExtName || string.Compare(v.ExtName, sExt, true) == 0))
                    {
                        if (viewer == null)
                        {
                            viewer = v;
                        }
                        else
                        {
                            // подходит более одного вьюера
                            viewer = null;
                            break;
                        }
                    }
                }

                if (viewer != null)
                {
                    try
                    {
                        // ParamString is a format string whose {0} receives the full destination
                        // path. A launch failure or a malformed format string is caught, and the
                        // folder is shown instead.
                        System.Diagnostics.Process.Start(viewer.ExeName, string.Format(viewer.ParamString,
                            nmModelSafeFileInfo.GetSafeFileDestinationFullPath(rootDir, safeFileSingle)));
                    }
                    catch
                    {
                        nmModelSafeFileInfo.ShowSafeFileFolder(rootDir, safeFileSingle);
                    }
                    return;
                }

                nmModelSafeFileInfo.ShowSafeFileFolder(rootDir, safeFileSingle);
                return;
            }

            if (SafeFileCreateFolderPerCallIndex)
            {
                if (!Directory.Exists(rootDir))
                {
                    nmWinControls.nmMessageBox.ShowWarning("Storage folder not exists:\r\n" + rootDir);
                    return;
                }

                string[] dirs = Directory.GetDirectories(rootDir);
                string[] files = Directory.GetFiles(rootDir);

                // When the storage folder holds exactly one subfolder and no files, that subfolder
                // is opened instead.
                if (1 == dirs.Length && files.Length == 0)
                {
                    rootDir = dirs[0];
                }

                System.Diagnostics.Process.Start("explorer.exe", "\"" + rootDir + "\"");
                return;
            }

            // Here rootDir ends in the call index: for store\12 the search runs in store for names
            // matching 12*, and the first hit in GetFiles order is shown.
            string sCallIndex = Path.GetFileName(rootDir);
            rootDir = Path.GetDirectoryName(rootDir);

            string[] savedFiles = Directory.Exists(rootDir) ? Directory.GetFiles(rootDir, sCallIndex + "*") : new string[0];

            if (savedFiles.Length != 0)
            {
                nmModelSafeFileInfo.ShowSafeFileFolder(savedFiles[0]);
                return;
            }

            nmWinControls.nmMessageBox.ShowWarning("No saved files for this call index: " + sCallIndex);
        }
        #endregion

        #region МЕТОДЫ ПО РАБОТЕ С ARRAYLIST
        // возвращает false в случае, если был хотя бы один нерасчитанный пара-й после uiFirstInd
        public bool FillRowIndexLists_ObjImpr(object paramInfo, int iIterationIndex,
            List<int> alRowsIndexesNotFiltered,
            List<int> alRowsIndexesFiltered,
            int iCols,
            ref double[] dArrObjImpMin,
            ref double[] dArrObjImpMax,
            ref uint[] iArrFilterID)
        {
            // Public form that also computes the objective min/max set through CalcMinMaxSet,
            // filling the three ref arrays for iCols columns.
            return FillRowIndexLists_ObjImpr(paramInfo, iIterationIndex,
              alRowsIndexesNotFiltered,
              alRowsIndexesFiltered,
              true,
              iCols,
              ref dArrObjImpMin,
              ref dArrObjImpMax,
              ref iArrFilterID);
        }

        // Оболочка.
        public bool FillRowIndexLists_ObjImpr(object paramInfo, int iIterationIndex,
            List<int> alRowsIndexesNotFiltered,
            List<int> alRowsIndexesFiltered)
        {
            // Public form without the min/max step: it passes empty arrays and iCols -1, whose
            // results are discarded, so only the two index lists matter.
            double[] dArrObjImpMin = new double[0];
            double[] dArrObjImpMax = new double[0];
            uint[] iArrFilterID = new uint[0];
            return FillRowIndexLists_ObjImpr(paramInfo, iIterationIndex,
              alRowsIndexesNotFiltered,
              alRowsIndexesFiltered,
              false,
              -1,
              ref dArrObjImpMin,
              ref dArrObjImpMax,
              ref iArrFilterID);
        }

        // Основная функция для работы с важностью объектива.
        // Вышеперечисленные функции - её интерфейсы.
        private bool FillRowIndexLists_ObjImpr(object paramInfo, int iIterationIndex,
            List<int> alRowsIndexesNotFiltered,
            List<int> alRowsIndexesFiltered,
            bool calcMinMaxSet,
            int iCols,
            ref double[] dArrObjImpMin,
            ref double[] dArrObjImpMax,
            ref uint[] iArrFilterID)
        {
            // Fills alRowsIndexesNotFiltered with indices of the selected task's calc-protocol
            // points at which the chosen objective strictly improves on the best so far. Only
            // points up to iIterationIndex and within the task's limits count. Unless
            // alRowsIndexesFiltered is null, it then copies the rows that pass the task filter
            // into it. Returns false for an unknown paramInfo type, a missing parameter or point,
            // or no rows when min/max is not requested.
            nmFileParamInfo nmfpi = null;
            nmSyntheticTaskParamInfo nmsi = null;

            if (paramInfo is nmFileParamInfo)
            {
                nmfpi = (nmFileParamInfo)paramInfo;
            }
            else if (paramInfo is nmSyntheticTaskParamInfo)
            {
                nmsi = (nmSyntheticTaskParamInfo)paramInfo;
            }
            else
            {
                AddToLog("FillRowIndexLists_ObjImpr: unknown param info type.");
                return false;
            }

            nmProjInfoCls nmproji = this;

            // Both lists are cleared first, so after an early false return they hold only the rows
            // gathered so far; the unfiltered list must not be null.
            alRowsIndexesNotFiltered.Clear();

            if (alRowsIndexesFiltered != null)
            {
                alRowsIndexesFiltered.Clear();
            }

            nmTaskInfo nmti = nmproji.Tasks.SelectedTask;
            int iParamIndex = -1;

            if (nmfpi != null)
            {
                // File parameters are found by name among the task's out parameters, which refer
                // to project elements by RefID; the first name match wins.
                for (int i = 0; i < nmti.OutParams.Count; i++)
                {
                    if (nmfpi.Name.Equals(((nmFileParamInfo)nmproji.ElemFromID((uint)nmti.OutParams.Item(i).RefID)).Name))
                    {
                        iParamIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // For synthetic parameters, the index is the position of the task's synthetic
                // parameter with nmsi's ID.
                iParamIndex = nmti.SyntheticParams.IndexOf(nmti.SyntheticParams.Item(nmsi.ID));
            }

            if (iParamIndex < 0)
            {
                AddToLog("nmResultCtl.FillRowIndexLists_ObjImpr: invalid synthetic param ID (" + (nmsi != null ? nmsi.ID.ToString() : "") + ")", false);

                return false;
            }

            // Получить минимальное значение из выбранных или максимальное, в зависимости от типа
            double dMinMaxOutParamValue = double.NaN;

            // Цикл 1 - выбрать строки, удовлетворяющие условию сознательности объектива
            //      и попутно найти min, max для выбранного объектива
            for (int i = 0; i < nmti.CalcProtocol.Count; i++)
            {
                nmCalcProtocolPoint convPoint = nmti.CalcProtocol.GetItem(i);

                if (convPoint == null)
                {
                    AddToLog("nmResultCtl.illRowIndexLists_ObjImpr: invalid protocol index (" + i.ToString() + ")", false);

                    return false;
                }

                // A point counts only if it carries the value array for the parameter kind in use,
                // its iteration is not after iIterationIndex, and it passes CheckParamValueLimit.
                bool bProtocolSanity =
                    ((nmfpi != null && convPoint.Protocol.OutParams != null)
                    || (nmsi != null && convPoint.Protocol.SyntheticParams != null));

                if (bProtocolSanity)
                {
                    bProtocolSanity = convPoint.IterationIndex <= iIterationIndex;

                    if (bProtocolSanity) // за последнюю итерацию в предыдущих итерациях точек могло не быть - таких не берем вообще
                    {
                        if (nmti.CheckParamValueLimit(convPoint.Protocol))
                        {
                            // Values are stored as objects and unboxed to double, so each entry at
                            // iParamIndex must hold a boxed double.
                            double dCurOutParamValue = (double)((nmsi == null) ? convPoint.Protocol.OutParams[iParamIndex] :
                                    convPoint.Protocol.SyntheticParams[iParamIndex]);

                            // Инициализация
                            if (alRowsIndexesNotFiltered.Count == 0)
                            {
                                // The first point to pass every check is always kept and becomes
                                // the starting best, so dMinMaxOutParamValue is never compared
                                // while still NaN.
                                dMinMaxOutParamValue = dCurOutParamValue;
                            }
                            // Поиск интересующих строчек - сознательность
                            else
                            {
                                // Any type other than Maximized is treated as minimized. A point
                                // is kept only if it is strictly better, so for a minimized
                                // objective with values 5, 7, 3, 3, 1 in rows 0-4, the kept rows
                                // are 0, 2 and 4.
                                bool bMaximized = (nmsi == null) ? (nmOutTaskParamType.Maximized == nmti.OutParams.Item(iParamIndex).Type) :
                                    (nmSyntheticTaskParamType.Maximized == nmsi.Type);

                                // Поиск min or max
                                if ((bMaximized && dCurOutParamValue > dMinMaxOutParamValue)
                                    || (!bMaximized && dCurOutParamValue < dMinMaxOutParamValue))
                                {
                                    dMinMaxOutParamValue = dCurOutParamValue;
                                }
                                else
                                {
                                    bProtocolSanity = false;
                                }
                            }
                        }
                        else
                        {
                            bProtocolSanity = false;
                        }
                    }
                }

                // Если после всех проверок условие выполняется - ставим индекс на выборку
                if (bProtocolSanity)
                {
                    alRowsIndexesNotFiltered.Add(i);
                }
            }

            // When min/max is requested, an empty selection still continues, so CalcMinMaxSet runs
            // on the empty list.
            if (alRowsIndexesNotFiltered.Count == 0 && !calcMinMaxSet)
            {
                return false;
            }

            // Рассчитать min, max для выбранного объектива
            if (calcMinMaxSet)
            {
                nmti.CalcMinMaxSet(iCols, alRowsIndexesNotFiltered,
                                    ref dArrObjImpMin, ref dArrObjImpMax, ref iArrFilterID);
            }

            // A null filtered list skips the filter pass, and the call succeeds with only the
            // unfiltered indices.
            if (alRowsIndexesFiltered == null)
            {
                return true;
            }

            // Цикл 2 - рассчитать min, max для выбранных строк и выбрать нужные строки с учетом активного фильтра

            for (int i = 0; i < alRowsIndexesNotFiltered.Count; i++)
            {
                int iCurrentProtocolIndex = alRowsIndexesNotFiltered[i];

                // Each point is fetched again by its stored index, so the filtered list keeps the
                // order of the unfiltered one and is a subset of it. With no Filter every row
                // passes; otherwise IsPntInFilterBound decides using
                // AccuracyOfConstraintsObjective.
                nmCalcProtocolPoint convPoint = nmti.CalcProtocol.GetItem(iCurrentProtocolIndex);

                if (convPoint == null)
                {
                    return false;
                }

                // фильтр
                if (nmti.Filter == null || nmti.Filter.IsPntInFilterBound(convPoint.Protocol, nmti.AccuracyOfConstraintsObjective))
                {
                    // В случае успеха.
                    alRowsIndexesFiltered.Add(iCurrentProtocolIndex);
                } // if filter is on and protocol sanity ok
            }// for with 2nd cycle - search for filter accordance
            return true;
        }
        #endregion
        #endregion
        #region ЗАГРУЗКА / ВЫГРУЗКА ПРОЕКТА
        /// <summary>
        /// The backup, autosave and Pareto paths all derive from the project file name through
        /// iosoPath, and SaveToBinaryFile uses all three.
        /// </summary>
        public static string GetBackupFilePath(string sFileName)
        {
            return iosoPath.GetBackupFilePath(sFileName);
        }
        public static string GetAutosaveFilePath(string sFileName)
        {
            return iosoPath.GetAutosaveFilePath(sFileName);
        }

        public static string GetParetoFilePath(string sFileName)
        {
            return iosoPath.GetParetoFilePath(sFileName);
        }
        /// <summary>
        /// The same save with lockProject false, so the project source lock is neither released
        /// before the move nor taken again after it.
        /// </summary>
        public void SaveToBinaryFileNoLockProject(string sFileName, bool is_autosave, string newProgramVersion = null, string newProgramLicense = null)
        {
            SaveToBinaryFile(sFileName, is_autosave, newProgramVersion, newProgramLicense, false);
        }
        /// <summary>
        /// Сохранить объект в бинарный файл.
        /// </summary>
        public void SaveToBinaryFile(string sFileName, bool is_autosave, string newProgramVersion = null, string newProgramLicense = null, bool lockProject = true)
        {
            // Serializes the project to a temp file first, so the project file is replaced only
            // after serialization succeeds. An autosave moves the temp file to the autosave path
            // and leaves the project file and its lock alone. A normal save releases the lock,
            // moves the old file to the backup path and the temp file into place, then locks
            // again. It then deletes the autosave and, for non-snapshot projects, writes the
            // Pareto lists. Errors are logged and rethrown.
            string sTempFileName = Path.GetTempFileName();
            Stream sStream = File.Create(sTempFileName);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // InitBeforeSave and the Date stamp run before Serialize, so the new version fields,
            // storage ID and UTC time go into the file.
            InitBeforeSave(newProgramVersion, newProgramLicense);

            Date = DateTimeExtension.NowUTC();

            Exception ex = null;

            try
            {
                formatter.Serialize(sStream, this);
            }
            catch (Exception e)
            {
                AddToLog("SaveToBinaryFile 1", e);
                ex = e;
            }

            // The stream is closed before any move or delete, because File.Create opened the temp
            // file without sharing.
            sStream.Close();
            nmThreadHlpr.GCCollect();

            // On a serialization failure the temp file is removed and the error is rethrown, so
            // the project file is not touched.
            if (ex != null)
            {
                if (File.Exists(sTempFileName))
                {
                    File.Delete(sTempFileName);
                }

                throw ex;
            }

            try
            {
                if (is_autosave)
                {
                    // An existing autosave is deleted, and its folder is created if needed, before
                    // the temp file is moved there.
                    string autosaveFilePath = GetAutosaveFilePath(sFileName);

                    if (File.Exists(autosaveFilePath))
                    {
                        File.Delete(autosaveFilePath);
                    }

                    string autosaveDirPath = Path.GetDirectoryName(autosaveFilePath);

                    if (!Directory.Exists(autosaveDirPath))
                    {
                        nmPath.DirectoryCreate(autosaveDirPath);
                    }

                    nmPath.FileMove(sTempFileName, autosaveFilePath);
                }
                // иначе - перемещаем файлы проекта
                else
                {
                    // Разорвать блокировку
                    if (!ReadOnlyProj & lockProject)
                    {
                        // The lock is released only for a writable project with locking on; with
                        // ReadOnlyProj set, the current lock is left as it is.
                        this.UnlockSource();
                    }

                    // НАЧАЛО КЛАССИЧЕСКОЙ РАБОТЫ МЕТОДА =================================================================
                    try
                    {
                        // сохраняем оригинальный файл
                        if (File.Exists(sFileName))
                        {
                            // Any older backup is deleted, then the current project file is moved
                            // to the backup path. If that move fails, the save stops before the
                            // temp file is moved, and the error text advises Save As.
                            string backupFilePath = GetBackupFilePath(sFileName);

                            if (File.Exists(backupFilePath))
                            {
                                File.Delete(backupFilePath);
                            }

                            string backupDirPath = Path.GetDirectoryName(backupFilePath);

                            if (!Directory.Exists(backupDirPath))
                            {
                                nmPath.DirectoryCreate(backupDirPath);
                            }

                            try
                            {
                                nmPath.FileMove(sFileName, backupFilePath);
                            }
                            catch (Exception e)
                            {
                                AddToLog("SaveToBinaryFile=>File.Move.\r\n" + sFileName + "\r\n" + backupFilePath, e);

                                throw new Exception("Не удалось создать резервную копию проектного файла.\r\n" +
                                                "Не удается переместить проектный файл:\r\n   " + sFileName + "\r\n" +
                                                "по следующему пути:\r\n   " + backupFilePath + "" +
                                                "Системное сообщение об ошибке: " + e.Message + "\r\n" +
                                                "Чтобы не потерять данные, сохраните проектный файл под другим " +
                                                "именем в варианте \"Сохранить как\"");
                            }
                        }

                        // а вместо оригинального - сохраняем то, что поместили во временный
                        try
                        {
                            // If this move fails, the previous content survives only in the
                            // backup, since the project file was already moved away.
                            nmPath.FileMove(sTempFileName, sFileName);
                        }
                        catch (Exception e)
                        {
                            AddToLog("SaveToBinaryFile=>File.Move.\r\n" + sTempFileName + "\r\n" + sFileName, e);

                            throw new Exception("Не удалось сохранить проектный файл.\r\n" +
                                            "Не удается переместить временный файл:\r\n   " + sTempFileName + "\r\n" +
                                            "по следующему пути:\r\n   " + sFileName + "" +
                                            "Системное сообщение об ошибке: " + e.Message + "\r\n" +
                                            "Чтобы не потерять данные, сохраните проектный файл под другим " +
                                            "именем в варианте \"Сохранить как\"");
                        }
                    }
                    catch (Exception e)
                    {
                        AddToLog("SaveToBinaryFile. Перемещение файла.\r\n" + sFileName, e);

                        throw e;
                    }
                    finally
                    {
                        // Runs after both success and failure, so with lockProject true the
                        // project is locked again either way, even when it was not unlocked above;
                        // lock errors are ignored.
                        try
                        {
                            // Наложить блокировку
                            if (lockProject)
                            {
                                LockSource(sFileName);
                            }
                        }
                        catch { }
                    }
                    // КОНЕЦ КЛАССИЧЕСКОЙ РАБОТЫ МЕТОДА ===================================================================

                    // Удаляем автосохраняемый файл, если он существует.
                    string autosaveFilePath = GetAutosaveFilePath(sFileName);

                    // Reached only after a successful normal save, at which point the autosave
                    // copy is removed.
                    if (File.Exists(autosaveFilePath))
                    {
                        File.Delete(autosaveFilePath);
                    }

                    if (!IsSnapshotProject)
                    {
                        // The Pareto lists are saved with the InternalVersion and CurrentStorageID
                        // that InitBeforeSave has just set, so they carry the same storage ID as
                        // the saved project.
                        string ParetoFilePath = GetParetoFilePath(sFileName);

                        Tasks.SaveParetoDynamicLists(
                            ParetoFilePath,
                            (nmSharedConst.nmVersionConst.InternalVersions)InternalVersion,
                            CurrentStorageID);
                    }
                }
            }
            catch (Exception ex2)
            {
                AddToLog("SaveToBinaryFile 2", ex2);
                throw ex2;
            }
        }


        /// <summary>
        /// Sets the fields that must be current in each saved file. Version and licence change only
        /// when non-null values are given. The internal and compatible version constants are always
        /// set, and each call makes a new 32-digit Guid storage ID without hyphens. For non-Manual
        /// projects, when the current parametric task is the current study but the project holds a
        /// different ParamStudioProtocol, it takes the study's protocol and logs that.
        /// </summary>
        public void InitBeforeSave(string newProgramVersion, string newProgramLicense)
        {
            if (newProgramVersion != null)
            {
                ProgramVersion = newProgramVersion;
            }

            if (newProgramLicense != null)
            {
                ProgramLicense = newProgramLicense;
            }

            InternalVersion = nmSharedConst.nmVersionConst.IosoProjInternalVersion;
            CompatiblePreviousVersion = nmSharedConst.nmVersionConst.IosoCompatiblePreviousVersion;

            // новый идентификатор хранилища
            CurrentStorageID = Guid.NewGuid().ToString("N");

            if (nmProjDataExchangeType.Manual != Type)
            {
                nmParametricTask curPS = GetCurrentParametricStudy();

                if (this.idCurrentParamTask == curPS.ID && ParamStudioProtocol != curPS.ParamStudioProtocol)
                {
                    AddToLogAssertIf("InitBeforeSave. Рассинхронизация текущих протоколов параметрии. Устранено.", true);
                    ParamStudioProtocol = curPS.ParamStudioProtocol;
                }
            }
        }
        #endregion
        #region РАБОТА С ПРОТОКОЛАМИ

        #region ГЕНЕРАЦИЯ ТОЧЕК ПРОТОКОЛА

        /// <summary>
        /// Builds pointsNumber empty points stamped with the current UTC time. InParams gets one
        /// slot per in-file parameter that is neither Transfer nor String-formatted, and OutParams
        /// one per out-file parameter. With bAddSyn, SyntheticParams gets one per synthetic
        /// parameter of task. A zero count leaves that array null. Example: an input file with four
        /// parameters, one Transfer and one String-formatted, gives InParams of length 2.
        /// </summary>
        public nmProtocolPointCln GenerateProtocolPoints(Int32 pointsNumber, bool bAddSyn = false, nmTaskInfo task = null)
        {
            nmProtocolPointCln resultPCln = new nmProtocolPointCln();
            
            for (Int32 i = 0; i < pointsNumber; i++)
            {
                nmProtocolPoint newPP = new nmProtocolPoint();
                newPP.CalcDateTime = DateTimeExtension.NowUTC();

                // Generate InParams
                Int32 inParPointNumber = 0;

                // Входные параметры
                foreach (object mdl in Models)
                {
                    foreach (object inFile in ((nmModelInfo)mdl).InFiles)
                    {
                        foreach (nmFileParamInfo par in ((nmDataFileInfo)inFile).Params)
                        {
                            if ((par.Type != nmFileParamType.Transfer) &&
                                (par.Format.FormatType != nmFileParamFormatType.String))
                            {
                                inParPointNumber++;
                            }
                        }
                    }
                }
                if (inParPointNumber > 0)
                {
                    newPP.InParams = new object[inParPointNumber];
                }

                Int32 outParPointNumber = 0;

                // Выходные параметры
                foreach (object mdl in Models)
                {
                    foreach (nmDataFileInfo outFile in ((nmModelInfo)mdl).OutFiles)
                    {
                        outParPointNumber += outFile.Params.Count;
                    }
                }
                if (outParPointNumber > 0)
                {
                    newPP.OutParams = new object[outParPointNumber];
                }

                if (bAddSyn && task != null && task.SyntheticParams.Count > 0)
                {
                    newPP.SyntheticParams = new object[task.SyntheticParams.Count];
                }
                // Добавляем
                resultPCln.Add(newPP);
            }

            return resultPCln;
        }
        #endregion


        /// <summary>
        /// Starts from a copy of the default task, gives it a fresh ID, name and description, adds
        /// it, and synchronizes models before ResetPredefinedValues runs. If the reset throws, an
        /// error box is shown over the active form, and the task is still returned and stays in
        /// Tasks.
        /// </summary>
        public nmTaskInfo CreateNewTask(string name, string description)
        {
            nmTaskInfo nmtiNew;
            nmtiNew = Default.Task.CreateCopy(false);

            // присваиваем ID, Name, Description:

            // ID
            nmtiNew.ID = this.IdNew();

            // Name
            nmtiNew.Name = name;

            // Description
            nmtiNew.Description = description;

            // Добавляем и синхронизируем:
            this.Tasks.Add(nmtiNew);
            this.SynchronizeModels();

            try
            {
                // Затем сбрасываем предопределенные значения.
                this.ResetPredefinedValues(nmtiNew);
            }
            catch (Exception ex) // 10.11.12
            {
                nmWinControls.nmMessageBox.Show(Form.ActiveForm, ex.Message,
                nmMUI.nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return nmtiNew;
        }

        #region РАБОТА С ПРОТОКОЛОМ ПАРАМЕТРИИ
        /// <summary>
        /// Builds two index lists paired by position. The k-th entry of the first is the
        /// CalcProtocol index of the k-th point whose TaskRefID is idCurrentParamTask. The k-th
        /// entry of the second is the ParamStudioProtocol index of the k-th fully calculated point.
        /// Example: with study points 0, 2 and 3 fully calculated and united points 10, 11 and 14,
        /// study point 2 pairs with 11.
        /// </summary>
        public void MapParametricProtocolIndexes(
            out List<int> parametricProtocolIndexes_fromUnitedProtocol,
            out List<int> parametricProtocolIndexes_fromParametricProtocol)
        {
            parametricProtocolIndexes_fromUnitedProtocol = new List<int>();
            parametricProtocolIndexes_fromParametricProtocol = new List<int>();

            // Находим индексы всех точек общего протокола параметрии.
            for (int i = 0; i < CalcProtocol.Count; i++)
            {
                if (CalcProtocol[i].TaskRefID == idCurrentParamTask)
                {
                    parametricProtocolIndexes_fromUnitedProtocol.Add(i);
                }
            }

            // Находим индексы всех точек протокола параметрии.
            for (int i=0; i<ParamStudioProtocol.Count; i++)
            {
                if (ParamStudioProtocol[i].bFullCalculatedPoint)
                {
                    parametricProtocolIndexes_fromParametricProtocol.Add(i);
                }
            }
        }

        /// <summary>
        /// Only the list lengths are compared. When they differ,
        /// ForceSynchronizeParametricProtocols rebuilds the parametric points in CalcProtocol and
        /// both lists are built again.
        /// </summary>
        public void MapParametricProtocolIndexesAndCorrectIfNeed(
            out List<int> parametricProtocolIndexes_fromUnitedProtocol,
            out List<int> parametricProtocolIndexes_fromParametricProtocol)
        {
            MapParametricProtocolIndexes(out parametricProtocolIndexes_fromUnitedProtocol, out parametricProtocolIndexes_fromParametricProtocol);

            if (parametricProtocolIndexes_fromUnitedProtocol.Count != parametricProtocolIndexes_fromParametricProtocol.Count)
            {
                AddToLog("parametricProtocolIndexes_fromUnitedProtocol.Count != parametricProtocolIndexes_fromParametricProtocol.Count");

                this.ForceSynchronizeParametricProtocols();

                MapParametricProtocolIndexes(out parametricProtocolIndexes_fromUnitedProtocol, out parametricProtocolIndexes_fromParametricProtocol);
            }
        }

        /// <summary>
        /// Runs the check and repair for their effect on CalcProtocol; the lists themselves are
        /// discarded.
        /// </summary>
        public void MapParametricProtocolIndexesAndCorrectIfNeed()
        {
            List<int> parametricProtocolIndexes_fromUnitedProtocol;
            List<int> parametricProtocolIndexes_fromParametricProtocol;

            MapParametricProtocolIndexesAndCorrectIfNeed(out parametricProtocolIndexes_fromUnitedProtocol, out parametricProtocolIndexes_fromParametricProtocol);
        }

        /// <summary>
        /// protocolIndex is a ParamStudioProtocol index. The lists must come from
        /// MapParametricProtocolIndexes, built while the point was still fully calculated. The
        /// lists are not changed here and CalcProtocol keeps its indices, so one pair of lists can
        /// serve several deletions in a row.
        /// </summary>
        public void MarkParametricPointAsDeleted(
            int protocolIndex,
            List<int> parametricProtocolIndexes_fromUnitedProtocol,
            List<int> parametricProtocolIndexes_fromParametricProtocol)
        {
            nmProtocolPoint unitedPoint = this.ParamStudioProtocol[protocolIndex];

            // A point that is not fully calculated is not in the second list, so there is nothing
            // to unmark.
            if (!unitedPoint.bFullCalculatedPoint)
            {
                return;
            }

            unitedPoint.bFullCalculatedPoint = false; // сомнительно, но может быть так сложилось, что ниже оно снова включится?
            unitedPoint.Crash = null;

            {
                // The point's position in the parametric list selects the matching entry of the
                // united list; in the earlier example, index 2 is at position 1, which maps to
                // CalcProtocol index 11.
                int pointIndexOfVerifier =
                    parametricProtocolIndexes_fromParametricProtocol.IndexOf(protocolIndex);

                if (pointIndexOfVerifier >= 0 && pointIndexOfVerifier < parametricProtocolIndexes_fromParametricProtocol.Count)
                {
                    // Найдена соответствующая точка в общем протоколе.
                    pointIndexOfVerifier = parametricProtocolIndexes_fromUnitedProtocol[pointIndexOfVerifier];

                    this.CalcProtocol[pointIndexOfVerifier].TaskRefID = 0; // 31.01.2020 - чтобы точку стало можно удалить. Комментировать нельзя, т.к. это рассчитанная точка.
                    bIsProtocolFullUpdateIsRequired = true;

                    return;
                }
                else
                {
                    // Что-то не так.
                    AddToLog(string.Format("grdsProtocol_BeforeRowEditEnd - изменяемая в протоколе параметрии точка (callIndex = {0}) не найдена в общем протоколе.", protocolIndex + 1));
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the parametric part of CalcProtocol while holding a lock on it. It removes
        /// every point whose TaskRefID is at or above IdParamStudioTaskBase. It then appends a copy
        /// of each study point that is fully calculated or for which IsFullCalculatedPointUpdate
        /// returns true, and clears each study's approximation map.
        /// </summary>
        public void ForceSynchronizeParametricProtocols()
        {
            lock (this.CalcProtocol)
            {
                // удаляем все точки из общего протокола, относящиеся к параметрии.
                for (int i = CalcProtocol.Count - 1; i >= 0; i--)
                {
                    if (CalcProtocol[i].TaskRefID >= IdParamStudioTaskBase) // является ли данная единица итога соответствующей ПИ, кот. разбиты по своим ID, начиная с IdParamStudio + 1 
                    {
                        // Walking from the end keeps RemoveAt from shifting points that have not
                        // been visited yet.
                        CalcProtocol.RemoveAt(i);
                    }
                }

                // Добавляем точки всех расчётов ПИ в общий протокол
                foreach (nmParametricTask nmCur_pTask in this.ParamStudioTasks)
                {
                    nmProtocolPointCln nmCur_ParamStudioProtocol = nmCur_pTask.ParamStudioProtocol; // протокол ПИ

                    for (int i = 0; i < nmCur_ParamStudioProtocol.Count; i++)
                    {
                        // собственно обработка каждой из точек протокола расчёта ПИ (как полностью расчитанных, так и требующих синхронизации)
                        nmProtocolPoint nmCur_ParamStudioPoint = nmCur_ParamStudioProtocol[i];

                        // IsFullCalculatedPointUpdate is called only when bFullCalculatedPoint is
                        // not already set.
                        if (nmCur_ParamStudioPoint.bFullCalculatedPoint || nmCur_ParamStudioPoint.IsFullCalculatedPointUpdate())
                        {
                            // точка в протокол общий
                            // 11.08.21: Основано на iosoUnifiedParamPoint.PassParamsToOuterPlaceAndClear
                            nmCalcProtocolPoint nmCPP = new nmCalcProtocolPoint();
                            nmCPP.IterationIndex = 1; // т.е. нулевая, можно бы и еще ниже, так как НЕ ПЕРВАЯ протоколов 0 уже загружена
                            nmCPP.CallIndex = (i + 1); // si -элемент 0го, основного протокола
                            nmCPP.TaskRefID = nmCur_pTask.ID; // где считался (ID synthetic task)
                            nmCPP.Protocol = nmCur_ParamStudioPoint.CreateCopy(); //завершающая а нужно бы конкретно out

                            this.MainProtocolAddPoint(nmCPP);
                        }
                    }

                    nmCur_ParamStudioProtocol.ClearApproximationMap();
                }
            }
        }
        #endregion

        /// <summary>
        /// Общий каталог моделей при внешнем управлении.
        /// </summary>
        public string GetBaseModelPath()
        {
            // Returns an empty string unless external management is running, and also when there
            // are no models. Otherwise it starts from the first model's folder and narrows it with
            // IntersectPath against each further model's LocalPath.
            string sBasePath = "";

            if (!iosoExternalManagement.Started)
            {
                return sBasePath;
            }

            foreach (nmModelInfo nmmi in Models)
            {
                if (sBasePath != "")
                {
                    sBasePath = iosoExternalManagement.IntersectPath(sBasePath, nmmi.LocalPath);
                }
                else
                {
                    sBasePath = Path.GetDirectoryName(nmmi.LocalPath);
                }
            }

            return sBasePath;
        }

        /// <summary>
        /// Each getter is called with true and its result discarded, so the method runs only for
        /// what those calls do to the project.
        /// </summary>
        public void AddRequiredParametricStudiesIfNeed()
        {
            GetParametricStudy_Default(true);
            GetParametricStudy_Selective(true);
            GetParametricStudy_AllPoints(true);
        }

        /// <summary>
        /// Creates a study named Default study with IdParamStudio, passes it through
        /// AssignParametricStudy_Default with false, and returns that call's result.
        /// </summary>
        public nmParametricTask AddParametricStudy_Default()
        {
            return AssignParametricStudy_Default(AddNewParametricStudy("Default study", null, null, IdParamStudio), false);
        }
    }
}
