/*
 * Gathers transfer parameter values before a run, loads data-file text from disk or over the
 * network, and offers static logging helpers. It also lists the agents a run will use, manages
 * result viewers and saved ("safe") files, selects improving rows from a task's calc protocol,
 * saves the project in binary form, and pairs parametric protocol indexes. ProjTransferParamsFill
 * calls ModelTransferParamsFill, which calls FileTransferParamsFill for each input file, and every
 * batch ends in TmpProjInfoInParamsSetRange while TmpProjInfo is locked. SaveToBinaryFile calls
 * InitBeforeSave and writes to a temp file before replacing the target. SafeFilesDetect's outputs
 * feed SafeFilesShowAfterDetect, and the index lists from MapParametricProtocolIndexes are what
 * MarkParametricPointAsDeleted expects.
 */
using IronPython.Runtime;
using iosoLog;
using nmMUI;
using nmNetworkTools;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;

namespace nmProjInfo
{
    /// <summary>
    /// Структура для описания проекта
    /// </summary>
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        #region Сбор информации из моделей
        /// <summary>
        /// Возвращает true, если ID является лупом для senderID
        /// </summary>
        private bool IsLoopModelTransferSource(uint senderModelID, uint idTransferSrc)
        {
            // A sender ID of 0 never counts as part of a loop.
            if (0 == senderModelID)
                return false;
            // Returns true as soon as any loop model lists the sender among its LoopModels and
            // idTransferSrc resolves through IdToModel to the sender's own model. It does not
            // matter which loop model matched.
            foreach (nmModelInfo ntmi in Models)
            {
                if (ntmi.isLoop)
                {
                    if (ntmi.LoopModels.Contains(senderModelID))
                    {
                        if (senderModelID == IdToModel(idTransferSrc).ID)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects one batch of (transfer parameter ID, referenced value) pairs for a single file
        /// and hands the whole batch to TmpProjInfoInParamsSetRange under the given callIndex. The
        /// lock on TmpProjInfo keeps the lookup and the set together against other code that locks
        /// the same object.
        /// </summary>
        private void FileTransferParamsFill(nmDataFileInfo nmdfiFile, int callIndex)
        {
            lock (TmpProjInfo)
            {
                nmParamValueCln nmProcessedTransferParams = new nmParamValueCln();
                foreach (nmFileParamInfo nmdfpi in nmdfiFile.Params)
                {
                    switch (nmdfpi.Type)
                    {
                        case nmFileParamType.Transfer:
                            // RefID names the source parameter. Inputs of the temporary set are
                            // searched before its outputs, so an input wins if both hold the ID.
                            nmParamValue npvCurrent = TmpProjInfo.InParams.Item(nmdfpi.RefID);
                            if (null == npvCurrent)
                                // значит задан ссылочный выход
                                npvCurrent = TmpProjInfo.OutParams.Item(nmdfpi.RefID);
                            // A reference found in neither set is skipped silently, and that
                            // transfer parameter gets no value in this batch.
                            if (null == npvCurrent)
                                break;
                            // The value is stored under the transfer parameter's own ID, not under
                            // the referenced ID.
                            nmProcessedTransferParams.AddNew(nmdfpi.ID, npvCurrent.Val);
                            break;
                        case nmFileParamType.In:
                        case nmFileParamType.Out:
                            // это обработаем раньше
                            break;
                        // An unknown parameter type is only logged, and the remaining parameters
                        // are still processed.
                        default:
                            AddToLog("неизвестное значение для перечисления nmFileParamType", false, null);
                            break;
                    }
                }
                // The batch is applied in one call even when it is empty.
                TmpProjInfoInParamsSetRange(nmProcessedTransferParams, callIndex);
            }
        }
        /// <summary>
        /// формирует (добавляет, заполняет) временный набор параметров обмена для одной модели (настройка связей)
        /// </summary>
        public void ModelTransferParamsFill(nmModelInfo receiverModel, int callIndex)
        {
            // Only the receiver's input files are scanned, and each file takes the TmpProjInfo
            // lock separately.
            foreach (nmDataFileInfo nmdfiFile in receiverModel.InFiles)
                FileTransferParamsFill(nmdfiFile, callIndex);
        }

        /// <summary>
        /// формирует (добавляет, заполняет) временный набор параметров обмена для всего проекта (собирает перез запуском проекта)
        /// </summary>
        public void ProjTransferParamsFill(uint idSenderModel, int callIndex)
        {
            // With no enclosing loop for the sender, every model is refilled. Otherwise only the
            // loop model and its members are refilled.
            nmModelInfo nmmi = FindDownLevelLoopForThisModel(idSenderModel);
            if (null == nmmi)
            {
                foreach (nmModelInfo _nmmi in Models)
                    ModelTransferParamsFill(_nmmi, callIndex);
            }
            else
            {
                // LoopModels stays locked while it is enumerated, so other code that locks the
                // same list cannot change it mid-iteration.
                lock (nmmi.LoopModels)
                {
                    // The loop model itself is filled before its members, and each member is
                    // looked up in Models by its ID.
                    ModelTransferParamsFill(nmmi, callIndex);
                    foreach (uint loopID in nmmi.LoopModels)
                        ModelTransferParamsFill(Models[loopID], callIndex);
                }
            }
        }
        #endregion


        /// <summary>
        /// Requests the file bytes through the network client for the model's stored connection and
        /// converts them to text. Returns null at once when the client or the model is null.
        /// </summary>
        private string RequestFileText(nmNtwrkClient nClnt, nmModelInfo nmmi, string sLocalPath, nmFileEncoding nmEncoding, int iClntPort, bool bSkipAuto = false)
        {
            if (null == nClnt || null == nmmi)
                return null;
            byte[] bArr = nClnt.RequestFile((int)nmmi.ID, lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID), sLocalPath, false, this.RunConditions.IgnoreSchedule);
            // Encoding detection and the prompt run only for a non-empty byte array. A null or
            // empty array goes straight to the conversion below.
            if (null != bArr && 0 < bArr.Length)
            {
                int iByteOrderMarkLength = 0;
                // Detection works on the received bytes, including any byte order mark they start
                // with.
                nmFileEncoding nmEncodingAuto = nmDataConvert.GetEncoding(nmDataConvert.AutodetectEncoding(bArr, out iByteOrderMarkLength));
                if (!bSkipAuto)
                {
                    // The user is asked only when a concrete encoding was chosen and it differs
                    // from the detected one. The Autodetect setting and bSkipAuto both suppress
                    // the prompt.
                    if (nmFileEncoding.Autodetect != nmEncoding && nmEncoding != nmEncodingAuto)
                    {
                        if (DialogResult.Yes == nmMessageBox.ShowWarning("Указанная кодировка в выбранном файле отличается от автоматически определенной. Это может привести к проблемам во время расчета.\r\nЕсли вы хотите заменить кодировку на автоопределенную, нажмите 'Да'.\r\nЕсли вы хотите оставить старую кодировку, нажмите 'Нет'.",
                                                                         MessageBoxButtons.YesNo))
                        {
                            // Answering Yes changes only the local encoding used for this
                            // conversion. The caller's stored setting is not touched here.
                            nmEncoding = nmEncodingAuto;
                            AddToLog("RequestFileText: доделать реализацию, см. комментарии в коде.");
                        }
                    }
                }
            }
            return nmDataConvert.StringFromByteArray(bArr, nmEncoding);
        }

        /// <summary>
        /// Грузит текстовый файл
        /// </summary>
        /// <param name="sLocalPath">Путь, где находится файл на стороне сервера</param>
        /// <param name="nmEncoding">Файл будет приведен к этой кодировке</param>
        /// <param name="sFileText">Если все прошло хорошо - то здесь будет содержимое файла</param>
        /// <returns>true - файл был прогружен, false - ошибка прогрузки файла</returns>
        public bool FileLoad(nmModelInfo nmmi, string sLocalPath, nmFileEncoding nmEncoding, Control wndOwner, out string sFileText, bool bSkipAuto = false)
        {
            // Starts as null so that every path that reads nothing ends in the "not found" message
            // below.
            sFileText = null;
            // sLocalPath must not be null, because Length is read on it. An empty path skips both
            // branches and is reported as not found.
            if (sLocalPath.Length > 0)
            {
                IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);
                // Local and shared-folder connections read straight from the file system. TCP goes
                // through the network client, and any other mode leaves the text null.
                if (lornetroConnectionInfoHelper.IsLocalConnection(ci) ||
                    ci.ConnectionMode == IosoConnectionModes.SharedFolder)
                {
                    // 1 файл проекта
                    if (File.Exists(sLocalPath))
                    {
                        // e is seeded with a non-null exception so the loop body runs at least
                        // once. Up to 10 attempts are made with 100 ms between failures, so a
                        // persistent error waits about one second in total before giving up.
                        int trycnt = 0;
                        Exception e = new Exception();
                        while (trycnt < 10 && e != null)
                        {
                            try
                            {
                                // FileShare.Read lets the file be read while other readers have it
                                // open. An open or read that throws is retried by the loop.
                                using (FileStream fs = new FileStream(sLocalPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                                {
                                    // Byte-order-mark detection is turned off, so the configured
                                    // encoding is always applied. The buffer size is 3000000.
                                    using (StreamReader sr = new StreamReader(fs, nmDataConvert.GetEncoding(nmEncoding), false, 3000000))
                                    {
                                        sFileText = sr.ReadToEnd();
                                        sr.Close();
                                    }
                                }
                                // Clearing e after a full read ends the retry loop.
                                e = null;
                            }
                            catch (Exception ex)
                            {
                                e = ex;
                                trycnt++;
                                Thread.Sleep(100);
                            }
                        }
                        // After the tenth failure the last exception is logged and shown, and the
                        // method returns false without showing the generic not-found message.
                        if (e != null)
                        {
                            AddToLog("FileLoad: " + sLocalPath, e);
                            nmMessageBox.ShowWarning(wndOwner, e.Message, nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateCaption);
                            return false;
                        }
                    }
                    // A path that does not exist leaves the text null, which leads to the
                    // not-found message below.
                    nmThreadHlpr.GCCollect();
                }
                else if (ci.ConnectionMode == IosoConnectionModes.TCP)
                {
                    // 2 файл на инетерсет-ресурсе
                    try { 
                        // A failure to start the calc service is ignored, and the request is
                        // attempted anyway.
                        nmCalcService.Start();
                    } catch { }
                    nmNtwrkClient nClnt = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.ProjInfoFileLoadID, "ProjInfoFileLoad");
                    int iClntPort = iGUIRecivePort;
                    sFileText = RequestFileText(nClnt, nmmi, sLocalPath, nmEncoding, iClntPort, bSkipAuto);
                    // Network errors are reported through OnNtwrlErr, but whatever text came back
                    // is still checked below.
                    if (nClnt.LastErrorInfo.ErrCode != 0)
                        nmProjInfoHelper.OnNtwrlErr(null, nClnt.LastErrorInfo.ErrModelID, nClnt.LastErrorInfo.ErrCode, nClnt.LastErrorInfo.ErrStr);
                    // Each load creates its own client, then shuts down its servers and disposes
                    // it.
                    nClnt.ShutdownAllServers(false);
                    nClnt.Dispose();
                }
            }
            // A null result and an empty file are both treated as "not found", and the method
            // returns false.
            if (null == sFileText ||
                "" == sFileText)
            {
                nmMessageBox.Show(wndOwner, nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateNotFoundText + " " + sLocalPath, nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Clean-up of control characters is applied only when an explicit encoding was given.
            if (nmFileEncoding.Autodetect != nmEncoding)
            {
                sFileText = ReplaceNullSymbols(sFileText);
            }
            nmThreadHlpr.GCCollect();
            return true;
        }



        /// <summary>
        /// Replaces each character with code 26 and each NUL character by a space, so the string
        /// keeps its length. For example, "a\0b" becomes "a b".
        /// </summary>
        public static string ReplaceNullSymbols(string sFileText)
        {
            sFileText = sFileText.Replace((Char.ConvertFromUtf32(26)).ToString(), " ");
            sFileText = sFileText.Replace("\x00", " ");

            return sFileText;
        }

        /// <summary>
        /// Takes the path and encoding from the data file description, and always leaves the
        /// encoding prompt enabled.
        /// </summary>
        public bool FileLoad(nmModelInfo nmmi, nmDataFileInfo nmdfi, Control wndOwner, out string sFileText)
        {
            return FileLoad(nmmi, nmdfi.LocalPath, nmdfi.Encoding, wndOwner, out sFileText);
        }

        #region Protected

        public nmLog LogCalcCore
        {
            get { return _logCalcCore; }
            set { _logCalcCore = value; }
        }

        #endregion Protected

        /// <summary>
        /// Created lazily on first access and held in a static field, so all instances share one
        /// log.
        /// </summary>
        public static nmLog Log
        {
            get { return _log ?? (_log = new nmLog(nmLogFileName.ProjInfo, false, true)); }
            set { _log = value; }
        }

        /// <summary>
        /// Reading or setting the lock also creates the shared log if it does not exist yet.
        /// </summary>
        public static bool LogIsLocked
        {
            get { return Log.Locked; }
            set { Log.Locked = value; }
        }

        public static void ClearLog()
        {
            Log.Clear();
        }

        public static void AddToLogAssert(string sStr)
        {
            Log.Add(sStr, true);
        }
        /// <summary>
        /// AddToLogAssertIf and AddToLogWriteOutIf both pass their flag as the second argument of
        /// Log.Add, so the two behave the same.
        /// </summary>
        public static void AddToLogAssertIf(string sStr, bool assert)
        {
            Log.Add(sStr, assert);
        }
        public static void AddToLogWriteOutIf(string sStr, bool write_out)
        {
            Log.Add(sStr, write_out);
        }

        public static void AddToLog(string sStr, Exception e, bool assert = true)
        {
            Log.Add(sStr, e, assert);
        }

        /// <summary>
        /// Passes the text and the optional alternate log file name to the shared log.
        /// </summary>
        public static void AddToLog(string sStr, bool writeToDebugWindow = false, string alterLogFileName = null)
        {
            Log.Add(sStr, alterLogFileName);
        }


        /// <summary>
        /// Количество ядер процессора
        /// </summary>
        public int CoreNumber
        {
            get { return _coreNumber; }
            set { _coreNumber = value; }
        }

        /// <summary>
        /// Returns each TCP agent's unique ID once, in order of first appearance. Manual data
        /// exchange gives an empty list.
        /// </summary>
        public List<string> FillAgentLocatorFromProjInfo()
        {
            List<string> lsAgs = new List<string>();
            if (nmProjDataExchangeType.Manual == Type)
                return lsAgs;
            Dictionary<string, IConnectionInfo> connections = lornetroConnectionInfoHelper.LoadList();
            // Outside parametric mode, agents come from each model's saved connection. In
            // parametric mode they come from the per-model process settings.
            if (nmProjectMode.Parametric != Mode)
            {
                foreach (nmModelInfo nmmi in Models)
                {
                    // The indexer throws if a model's connection UID is missing from the loaded
                    // list.
                    IConnectionInfo ci = connections[nmmi.connectionSettingsUID];
                    if (IosoConnectionModes.TCP == ci.ConnectionMode)
                    {
                        // ProgramNetwork connections must be lornetroTCPConnectionInfo, otherwise the
                        // cast throws.
                        lornetroTCPConnectionInfo on = (lornetroTCPConnectionInfo)ci;
                        string sAddedName = on.GetUniqID();
                        // Duplicates are filtered by a linear search. Two models on the same agent
                        // add a single entry.
                        if (null == lsAgs.Find(delegate(string sToFind)
                                                   {
                                                       return sToFind == sAddedName;
                                                   }))
                            lsAgs.Add(sAddedName);
                    }
                }
            }
            else // режим параметрии и многопоточности в режиме параметрии
            {
                foreach (KeyValuePair<int, lornetroModelProcesses> kv in ModelsProcesses.List)
                {
                    foreach (KeyValuePair<string, lornetroModelProcesses.ConnectionInfo> kv2 in kv.Value.Connections)
                    {
                        lornetroModelProcesses.ConnectionInfo nmProcInf = kv2.Value;
                        if (nmProcInf.Checked)
                        {
                            // A checked connection with zero processes is skipped only when that
                            // model's processes are limited. An unlimited model includes every
                            // checked connection.
                            if (nmProcInf.Processes != 0 ||
                                !kv.Value.ProcessesLimited)
                            {
                                IConnectionInfo ci = nmProcInf.Connection;
                                if (IosoConnectionModes.TCP == ci.ConnectionMode)
                                {
                                    // As in the branch above, a TCP connection must be a
                                    // lornetroTCPConnectionInfo, or the cast throws.
                                    lornetroTCPConnectionInfo on = (lornetroTCPConnectionInfo)ci;
                                    string sAddedName = on.GetUniqID();
                                    if (null == lsAgs.Find(delegate(string sToFind)
                                                               {
                                                                   return sToFind == sAddedName;
                                                               }))
                                        lsAgs.Add(sAddedName);
                                }
                            }
                        }
                    }
                }
            }
            return lsAgs;
        }


        public bool ResultViewerAdd(bool used, string exeName, string extName, string paramString, string name)
        {
            // Wraps the fields in a viewer description and applies the same checks as the overload
            // below.
            return ResultViewerAdd(new iosoResultViewerInfo(used, exeName, extName, paramString, name));
        }
        /// <summary>
        /// Rejects a blank executable and any viewer whose executable and extension both match an
        /// existing one, ignoring case. For example, "View.exe"/"TXT" duplicates "view.exe"/"txt",
        /// while "view.exe"/"csv" is added.
        /// </summary>
        public bool ResultViewerAdd(iosoResultViewerInfo viewer)
        {
            if (string.IsNullOrWhiteSpace(viewer.ExeName))
                return false;
            foreach (iosoResultViewerInfo _viewer in ResultViewers)
                if (String.Compare(_viewer.ExeName, viewer.ExeName, true) == 0 && String.Compare(_viewer.ExtName, viewer.ExtName, true) == 0)
                    return false;
            ResultViewers.Add(viewer);
            return true;
        }

        /// <summary>
        /// True when at least one viewer is marked as used.
        /// </summary>
        public bool ResultViewerExists()
        {
            foreach (iosoResultViewerInfo irvi in ResultViewers)
                if (irvi.Used == true)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns false when the model has no safe files. With no data file given, any safe file
        /// counts. Otherwise a safe file must have a Source equal to the file's LocalPath, ignoring
        /// case.
        /// </summary>
        public static bool SafeFileExists(nmModelInfo nmmi, nmDataFileInfo nmdfi = null)
        {
            if (null == nmmi.SafeFiles || nmmi.SafeFiles.Count() <= 0)
                return false;
            if (null == nmdfi)
                return true;
            foreach (nmModelSafeFileInfo nmmsfi in nmmi.SafeFiles)
            {
                if (0 == String.Compare(nmmsfi.Source, nmdfi.LocalPath, true))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reports each output in three states: "" means none found, a value means exactly one, and
        /// null means more than one. safeModelID works the same way: -1 for none, a model ID for
        /// exactly one model with safe files, and -2 for several.
        /// </summary>
        public void SafeFilesDetect(out string safeOutFile, out string safeFile, out int safeModelID)
        {
            safeOutFile = "";
            safeFile = "";
            safeModelID = -1;
            foreach (nmModelInfo nmmi in Models)
            {
                // Models without safe files are skipped entirely and do not count toward
                // safeModelID.
                if (null == nmmi.SafeFiles ||
                    0 == nmmi.SafeFiles.Length)
                    continue;
                foreach (nmModelSafeFileInfo nmmsfi in nmmi.SafeFiles)
                {
                    bool bWasDest = false,
                         bWasSrc = false;
                    // Once safeOutFile is null (ambiguous), it stays null and the output scan is
                    // skipped.
                    if (null != safeOutFile)
                    {
                        foreach (nmDataFileInfo ndfi in nmmi.OutFiles)
                        {
                            // The assignment inside the condition records whether the compared
                            // output file matched. bWasDest keeps that result after the break.
                            if (bWasDest = String.Compare(ndfi.LocalPath, nmmsfi.Source, true) == 0)
                            {
                                // The first match stores its destination. Any later match anywhere
                                // in the project makes the result ambiguous: for example, one
                                // output safe file in each of two models goes "" → first
                                // destination → null.
                                if ("" == safeOutFile)
                                {
                                    safeOutFile = nmmsfi.Destination;
                                    break;
                                }
                                safeOutFile = null;
                                break;
                            }
                        }
                    }
                    if (null != safeFile)
                    {
                        foreach (nmDataFileInfo ndfi in nmmi.InFiles)
                        {
                            // Input files are matched the same way and set the same one-or-many
                            // state for safeFile.
                            if (0 == String.Compare(ndfi.LocalPath, nmmsfi.Source, true))
                            {
                                if ("" == safeFile)
                                {
                                    safeFile = nmmsfi.Destination;
                                }
                                else
                                {
                                    safeFile = null;
                                }
                                bWasSrc = true;
                                break;
                            }
                        }
                        // A safe file that matched neither an output nor an input file also counts
                        // toward safeFile, with the same first-value-then-null rule.
                        if (false == bWasDest && false == bWasSrc && null != safeFile)
                        {
                            if ("" == safeFile)
                            {
                                safeFile = nmmsfi.Destination;
                            }
                            else
                            {
                                safeFile = null;
                            }
                        }
                    }
                }
                // Counts the models that have safe files: -1 becomes the first model's ID, and a
                // second model turns it into -2, which then stays.
                if (-2 != safeModelID)
                {
                    if (-1 == safeModelID)
                        safeModelID = (int)nmmi.ID;
                    else
                        safeModelID = -2;
                }
            }
        }

        /// <summary>
        /// Given one detected file, opens it with the single used viewer matching its extension,
        /// and otherwise shows its folder. Given no single file, browses the storage folder
        /// according to its layout.
        /// </summary>
        public void SafeFilesShowAfterDetect(string rootDir, string safeFileSingle, int safeModelID)
        {
            if (null != safeFileSingle) // single file found
            {
                //1 try using #proj specific viewer per extention
                String safeFileSrc = safeFileSingle;
                // Gives the extension without its dot. For example, "res.TXT" gives "TXT", which
                // matches a viewer with ExtName "txt" or "*".
                String extention = Path.GetExtension(safeFileSrc).Replace(".", "");
                iosoResultViewerInfo irvi = null;
                foreach (iosoResultViewerInfo _irvi in ResultViewers)
                {
                    if (!_irvi.Used)
                        continue;
                    if ("*" == _irvi.ExtName || String.Compare(_irvi.ExtName, extention, true) == 0)
                    {
                        // The first matching viewer is kept. A second match makes the choice
                        // ambiguous, clears it, and sends the file to the folder view instead.
                        if (null == irvi)
                            irvi = _irvi;
                        else
                        {
                            irvi = null;
                            break;
                        }
                    }
                }
                if (null != irvi)
                {
                    try
                    {
                        // ParamString is a format string whose {0} receives the file's full
                        // destination path under rootDir. If launching fails, the folder is shown
                        // instead.
                        Process.Start(irvi.ExeName, String.Format(irvi.ParamString,
                            nmModelSafeFileInfo.GetSafeFileDestinationFullPath(rootDir,
                            safeFileSingle)));
                    }
                    catch
                    {
                        nmModelSafeFileInfo.ShowSafeFileFolder(rootDir, safeFileSingle);
                    }
                }
                else
                    nmModelSafeFileInfo.ShowSafeFileFolder(rootDir, safeFileSingle);
            }
            else
            {
                // With one folder per call index, rootDir is a directory, and a missing directory
                // only produces a warning.
                if (SafeFileCreateFolderPerCallIndex) // we have a folder structure
                {
                    if (!Directory.Exists(rootDir))
                    {
                        nmMessageBox.ShowWarning("Storage folder not exists:\r\n" + rootDir);
                        return;
                    }
                    string[] dirs = Directory.GetDirectories(rootDir);
                    string[] files = Directory.GetFiles(rootDir);
                    // When rootDir holds exactly one subdirectory and no files, Explorer opens
                    // that subdirectory directly.
                    if (1 == dirs.Length && 0 == files.Length) // autoenter as if only single dir entered
                    {
                        rootDir = dirs[0];
                    }
                    Process.Start("explorer.exe", rootDir);
                    return;
                }
                else // no folders found, use flat structure - "rootDir" is actually a file name
                {
                    // In the flat layout rootDir is a path prefix. For example, "D:\store\point7"
                    // searches "D:\store" for files named "point7*".
                    string justFileName = Path.GetFileName(rootDir);
                    rootDir = Path.GetDirectoryName(rootDir);
                    // A missing directory yields no matches and leads to the warning below.
                    // Otherwise the first match is shown.
                    string[] founded = Directory.Exists(rootDir) ? Directory.GetFiles(rootDir, justFileName + "*") : new string[0];
                    if (0 != founded.Length)
                        nmModelSafeFileInfo.ShowSafeFileFolder(founded[0]);
                    else
                        nmMessageBox.ShowWarning("No saved files for this call index: " + justFileName);
                }
            }
        }

        /// <summary>
        /// Public form that also has the protocol's min/max set computed over iCols columns into
        /// the ref arrays.
        /// </summary>
        public bool FillRowIndexLists_ObjImpr(Object paramInfo, Int32 iIterationIndex,
            List<Int32> alRowsIndexesNotFiltered, List<Int32> alRowsIndexesFiltered,
            Int32 iCols,
            ref double[] dArrObjImpMin, ref double[] dArrObjImpMax, ref uint[] iArrFilterID)
        {
            return FillRowIndexLists_ObjImpr(paramInfo, iIterationIndex,
                alRowsIndexesNotFiltered, alRowsIndexesFiltered,
                true, iCols,
                ref dArrObjImpMin, ref dArrObjImpMax, ref iArrFilterID);
        }

        /// <summary>
        /// Form without min/max: the arrays are empty placeholders, iCols is -1, and false is
        /// returned when no row qualifies.
        /// </summary>
        public bool FillRowIndexLists_ObjImpr(Object paramInfo, Int32 iIterationIndex,
            List<Int32> alRowsIndexesNotFiltered, List<Int32> alRowsIndexesFiltered)
        {
            double[] dArrObjImpMin = new double[0];
            double[] dArrObjImpMax = new double[0];
            uint[] iArrFilterID = new uint[0];
            return FillRowIndexLists_ObjImpr(paramInfo, iIterationIndex,
                alRowsIndexesNotFiltered, alRowsIndexesFiltered,
                false, -1,
                ref dArrObjImpMin, ref dArrObjImpMax, ref iArrFilterID);
        }
        /// <summary>
        /// Заполняет списки номеров строк у пользовательского внутреннего протокола по улучшению результата
        /// </summary>
        private bool FillRowIndexLists_ObjImpr(Object paramInfo, Int32 iIterationIndex,
            List<Int32> alRowsIndexesNotFiltered, List<Int32> alRowsIndexesFiltered,
            bool calcMinMaxSet, Int32 iCols,
            ref double[] dArrObjImpMin, ref double[] dArrObjImpMax, ref uint[] iArrFilterID)
        {
            // Picks rows of the selected task's calc protocol where the chosen output reaches a
            // new best value: the first eligible row, then each row strictly better than the best
            // so far. Rows that pass the task's filter are then copied into the filtered list.
            nmFileParamInfo nmfpi = null;
            nmSyntheticTaskParamInfo nmspi = null;
            if (paramInfo is nmFileParamInfo)
                nmfpi = (nmFileParamInfo)paramInfo;
            else if (paramInfo is nmSyntheticTaskParamInfo)
                nmspi = (nmSyntheticTaskParamInfo)paramInfo;
            else
            {
                nmProjInfoCls.AddToLog("FillRowIndexLists_ObjImpr: unknown param info type.");
                return false;
            }
            var ti = this;
            // The unfiltered list is always cleared. The filtered list may be null, and then only
            // the unfiltered list is built.
            alRowsIndexesNotFiltered.Clear();
            if (null != alRowsIndexesFiltered)
                alRowsIndexesFiltered.Clear();
            nmTaskInfo nmti = ti.Tasks.SelectedTask;
            int iIndex_Updated = -1; //выход индекса в пользовательском внутреннем протоколе
            if (null != nmfpi) // для файлового параметра
            {
                // For a file parameter, the column is the position of the task output whose
                // referenced element has the same name. The cast requires that element to be a
                // nmFileParamInfo.
                for (int i = 0; i < nmti.OutParams.Count; i++) //для каждого выхода
                {
                    if (nmfpi.Name.Equals(
                        ((nmFileParamInfo)ti.ElemFromID(nmti.OutParams.Item(i).RefID)).Name))
                    {
                        iIndex_Updated = i;
                        break;
                    }
                }
            }
            else
                iIndex_Updated = nmti.SyntheticParams.IndexOf(nmti.SyntheticParams.Item(nmspi.ID));
            // No matching column is logged and ends the method with false.
            if (0 > iIndex_Updated)
            {
                AddToLog("nmResultCtl.FillRowIndexLists_ObjImpr: invalid synthetic " +
                               "param ID (" +
                               (null != nmspi ? nmspi.ID.ToString() : nmfpi.Name) +
                               ")");
                return false;
            }

            //find limit const value for selected parameter
            double valLimit = Double.NaN;
            for (int i = 0; i < nmti.CalcProtocol.Count; i++)
            {
                nmCalcProtocolPoint ndcCalc = nmti.CalcProtocol.GetItem(i);
                // A missing protocol point stops the scan and returns false.
                if (null == ndcCalc)
                {
                    AddToLog("nmResultCtl.illRowIndexLists_ObjImpr: invalid protocol index (" + i + ")");
                    return false;
                }
                // && binds before ||, so a point qualifies only if it has the array (outputs or
                // synthetics) that matches the parameter kind.
                bool bAdd = null != nmfpi && null != ndcCalc.Protocol.OutParams ||
                    null != nmspi && null != ndcCalc.Protocol.SyntheticParams;
                // Only points from iterations up to iIterationIndex that pass the task's value
                // limit check are considered.
                if (bAdd && ndcCalc.IterationIndex <= iIterationIndex
                    && nmti.CheckParamValueLimit(ndcCalc.Protocol))
                {
                    //populate list of protocol point indexes matching current iteration number
                    double
                        valCurrent =
                            (double)((null == nmspi) ?
                            ndcCalc.Protocol.OutParams[iIndex_Updated] :
                            ndcCalc.Protocol.SyntheticParams[iIndex_Updated]);
                    // The first eligible point sets the baseline and is always added. For a
                    // minimized output with values 5, 7, 3, 3, 2, the rows holding 5, the first 3
                    // and 2 are added, because an equal value does not count as better.
                    if (0 == alRowsIndexesNotFiltered.Count)
                    {
                        valLimit = valCurrent;
                    }
                    else
                    {
                        // The direction comes from the output's type for file parameters or from
                        // the synthetic parameter's type.
                        bool bMax = (null == nmspi) ?
                            nmOutTaskParamType.Maximized == nmti.OutParams.Item(iIndex_Updated).Type :
                            nmSyntheticTaskParamType.Maximized == nmspi.Type;
                        if (bMax && valCurrent > valLimit ||
                            !bMax && valCurrent < valLimit)
                        {
                            valLimit = valCurrent;
                        }
                        else
                            bAdd = false;
                    }
                    if (bAdd)
                    {
                        //for synthetic outputs, at this ponit - true
                        //or non synthetic and this output exists in this point
                        //all conditions satisfied
                        if (bAdd) alRowsIndexesNotFiltered.Add(i);
                    }
                }
            }
            // An empty result returns false only when no min/max set is requested. With min/max,
            // the method continues even with no rows.
            if (0 == alRowsIndexesNotFiltered.Count && !calcMinMaxSet)
                return false;
            // The min/max set is computed over the unfiltered rows.
            if (calcMinMaxSet)
                nmti.CalcMinMaxSet(iCols, alRowsIndexesNotFiltered, ref dArrObjImpMin, ref dArrObjImpMax, ref iArrFilterID);
            if (null == alRowsIndexesFiltered)
                return true;
            for (int i = 0; i < alRowsIndexesNotFiltered.Count; i++)
            {
                int iPntIndex = alRowsIndexesNotFiltered[i];
                nmCalcProtocolPoint prntInfo = nmti.CalcProtocol.GetItem(iPntIndex);
                // A missing point returns false and leaves the filtered list partly filled.
                if (null == prntInfo)
                    return false;
                // With no filter set, every unfiltered row is copied.
                if (null == nmti.Filter || //no filter - no processing
                    nmti.Filter.IsPntInFilterBound(prntInfo.Protocol, nmti.AccuracyOfConstraintsObjective))
                {
                    alRowsIndexesFiltered.Add(iPntIndex);
                }
            }
            return true;
        }

        #region Файловая система
        /// <summary>
        /// The backup, autosave and Pareto path helpers all delegate to iosoPath.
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
        #endregion

        /// <summary>
        /// Same save, but lockProject is false, so the source is neither unlocked before nor
        /// relocked after the move.
        /// </summary>
        public void SaveToBinaryFileNoLockProject(string sFileName, bool is_autosave, string newProgramVersion = null, string newProgramLicense = null)
        {
            SaveToBinaryFile(sFileName, is_autosave, newProgramVersion, newProgramLicense, false);
        }

        /// <summary>
        /// Serializes the whole object into a temp file first, then either replaces the autosave
        /// file or moves the old project to its backup path, moves the temp file into place,
        /// relocks, removes the autosave and saves the Pareto lists.
        /// </summary>
        public void SaveToBinaryFile(string sFileName, bool is_autosave, string newProgramVersion = null, string newProgramLicense = null, bool lockProject = true)
        {
            // Writing to a temp file first means a serialization error leaves the target and its
            // backup untouched.
            string tempFile = Path.GetTempFileName();
            Stream fs = File.Create(tempFile);
            BinaryFormatter bf = new BinaryFormatter();
            // Version stamps, a new storage ID and the save date are set before serializing, so
            // they are stored in the file.
            InitBeforeSave(newProgramVersion, newProgramLicense);
            Date = DateTimeExtension.NowUTC(default(DateTime));
            Exception ex = null;
            try
            {
                bf.Serialize(fs, this);
            }
            catch (Exception e)
            {
                AddToLog("SaveToBinaryFile 1", e);
                ex = e;
            }

            // The stream is closed before the temp file is deleted or moved.
            fs.Close();
            nmThreadHlpr.GCCollect();
            // On a serialization error the temp file is removed and the exception is rethrown.
            if (null != ex)
            {
                if (File.Exists(tempFile))
                    File.Delete(tempFile);
                throw ex;
            }
            try
            {
                // An autosave only replaces the autosave file and creates its directory. It does
                // not touch the backup, the lock or the Pareto lists.
                if (is_autosave == true)
                {
                    //autosave
                    string sPath = GetAutosaveFilePath(sFileName);
                    if (File.Exists(sPath))
                        File.Delete(sPath);
                    string sDir = Path.GetDirectoryName(sPath);
                    if (!Directory.Exists(sDir))
                        nmPath.DirectoryCreate(sDir);
                    nmPath.FileMove(tempFile, sPath);
                }
                else
                {
                    // The source is unlocked only for a writable project when locking is
                    // requested, before the existing file is moved.
                    if (!ReadOnlyProj & lockProject)
                    {
                        UnlockSource();
                    }
                    try
                    {
                        // Any existing project file is moved to the backup path first, replacing
                        // an older backup.
                        if (File.Exists(sFileName))
                        {
                            //Создание резервной копии проектного файла
                            string sPathBackup = GetBackupFilePath(sFileName);
                            if (File.Exists(sPathBackup))
                                File.Delete(sPathBackup);
                            string sDirBackup = Path.GetDirectoryName(sPathBackup);
                            if (!Directory.Exists(sDirBackup))
                                nmPath.DirectoryCreate(sDirBackup);
                            try
                            {
                                nmPath.FileMove(sFileName, sPathBackup);
                            }
                            catch (Exception e)
                            {
                                AddToLog("SaveToBinaryFile=>File.Move.\r\n" + sFileName + "\r\n" + sPathBackup, e);
                                // A failed backup move stops the save before the temp file is
                                // moved in, so the existing project file keeps its content.
                                throw new Exception("Не удалось создать резервную копию проектного файла." +
                                                    "\r\nНе удается переместить проектный файл:\r\n   " + sFileName +
                                                    "\r\nпо следующему пути:\r\n   " + sPathBackup +
                                                    "Системное сообщение об ошибке: " + e.Message +
                                                    "\r\nЧтобы не потерять данные, сохраните проектный файл под другим именем в варианте \"Сохранить как\"");
                            }
                        }

                        //Перемещение проектного файла из временного в заданное место
                        try
                        {
                            // The temp file becomes the project file only after the backup step
                            // succeeded.
                            nmPath.FileMove(tempFile, sFileName);
                        }
                        catch (Exception e)
                        {
                            AddToLog("SaveToBinaryFile=>File.Move.\r\n" + tempFile + "\r\n" + sFileName, e);
                            throw new Exception("Не удалось сохранить проектный файл." +
                                                "\r\nНе удается переместить временный файл:\r\n   " + tempFile +
                                                "\r\nпо следующему пути:\r\n   " + sFileName + "Системное сообщение об ошибке: " +
                                                e.Message +
                                                "\r\nЧтобы не потерять данные, сохраните проектный файл под другим именем в варианте \"Сохранить как\"");
                        }
                    }
                    catch (Exception e)
                    {
                        AddToLog("SaveToBinaryFile. Перемещение файла.\r\n" + sFileName, e);
                        throw e;
                    }
                    finally
                    {
                        try
                        {
                            // Runs even when a move failed, relocking the project at sFileName.
                            // Errors from LockSource are ignored.
                            if (lockProject)
                                LockSource(sFileName);
                        }
                        catch
                        {
                        }
                    }

                    //Удаление файла автосохранения, если оно есть
                    string pathToDel = GetAutosaveFilePath(sFileName);
                    // After a successful regular save, any leftover autosave is deleted.
                    if (File.Exists(pathToDel))
                        File.Delete(pathToDel);

                    // Не проекты Снэпшоты!
                    if (!IsSnapshotProject)
                    {
                        //сохранение списков данных
                        string path = GetParetoFilePath(sFileName);
                        // The Pareto lists are saved with the same internal version and storage ID
                        // that InitBeforeSave just wrote into the project.
                        Tasks.SaveParetoDynamicLists(path, (nmVersionConst.InternalVersions)InternalVersion, CurrentStorageID);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from either branch are logged here and rethrown to the caller.
                AddToLog("SaveToBinaryFile 2", e);
                throw e;
            }
        }

        /// <summary>
        /// Null version or license arguments keep the current values. The internal and
        /// compatible-previous versions are always restamped.
        /// </summary>
        public void InitBeforeSave(string newProgramVersion, string newProgramLicense)
        {
            if (null != newProgramVersion)
                ProgramVersion = newProgramVersion;
            if (null != newProgramLicense)
                ProgramLicense = newProgramLicense;
            InternalVersion = nmVersionConst.IosoProjInternalVersion;
            CompatiblePreviousVersion = nmVersionConst.IosoCompatiblePreviousVersion;
            // Each save gets a fresh 32-hex-digit ID with no hyphens, which the Pareto lists saved
            // in the same call also receive.
            CurrentStorageID = System.Guid.NewGuid().ToString("N");
            if (nmProjDataExchangeType.Manual != Type)
            {
                // Outside manual mode, the current parametric study's protocol is copied to
                // ParamStudioProtocol when the study is the current one and the two protocols
                // compare unequal.
                nmParametricTask npt = GetCurrentParametricStudy();
                if (idCurrentParamTask == npt.ID &&
                    ParamStudioProtocol != npt.ParamStudioProtocol)
                {
                    AddToLogAssertIf("InitBeforeSave. Рассинхронизация текущих протоколов параметрии. Устранено.", true);
                    ParamStudioProtocol = npt.ParamStudioProtocol;
                }
            }
        }

        /// <summary>
        /// Builds pointsNumber empty protocol points stamped with the current UTC time, with value
        /// arrays sized to the project's parameters.
        /// </summary>
        public nmProtocolPointCln GenerateProtocolPoints(int pointsNumber, bool bAddSyn = false, nmTaskInfo task = null)
        {
            nmProtocolPointCln nmProtocols = new nmProtocolPointCln();
            for (int i = 0; i < pointsNumber; i++)
            {
                nmProtocolPoint nmProtocol = new nmProtocolPoint();
                nmProtocol.CalcDateTime = DateTimeExtension.NowUTC(default(DateTime));
                int paramNumber = 0;
                // Counts input-file parameters that are neither transfer parameters nor
                // string-formatted. For example, three parameters including one Transfer and one
                // String give one slot.
                foreach (nmModelInfo nmmi in Models)
                {
                    foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                    {
                        foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                            if (nmfpi.Type != nmFileParamType.Transfer && nmfpi.Format.FormatType != nmFileParamFormatType.String)  //Если это параметр входа, с real типом формата
                                paramNumber++;
                    }
                }

                // When the count is zero the array is not created and stays at its default.
                if (paramNumber > 0) nmProtocol.InParams = new object[paramNumber];

                paramNumber = 0;
                // Every output-file parameter gets a slot, whatever its type.
                foreach (nmModelInfo nmmi in Models)
                {
                    foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                        paramNumber += nmdfi.Params.Count;
                }
                if (paramNumber > 0) nmProtocol.OutParams = new object[paramNumber];
                //Для синтетических параметров создадим протоколы после того, как создали для остальных параметров
                if (bAddSyn && null != task && task.SyntheticParams.Count > 0)
                    nmProtocol.SyntheticParams = new object[task.SyntheticParams.Count];
                // Each point is built separately, and the counts are recomputed for each point.
                nmProtocols.Add(nmProtocol);
            }
            return nmProtocols;
        }


        /// <summary>
        /// Локальное копирование из библиотечного метода с сохранением проекта
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public nmTaskInfo CreateNewTask(string name, string description)
        {
            // Logs an assertion when no active project exists. The next line reads ActiveProject
            // and needs it set.
            AddToLogAssertIf("Нельзя создавать этим методом, еще не инициализирован ActiveProject", nmProjInfoCls.ActiveProject == null);
            // The template task is copied from the active project's shared synchronized task, even
            // if this instance is a different project.
            nmTaskInfo task = nmProjInfoCls.ActiveProject.SharedSynchronizedTask.CreateCopy(false);
            // The copy gets a new ID, and SynchronizeModels runs after it is added to Tasks.
            task.ID = IdNew();
            task.Name = name;
            task.Description = description;
            Tasks.Add(task);
            SynchronizeModels();
            try
            {
                // A failure to reset predefined values is shown in a message box, but the task
                // stays in Tasks and is still returned.
                ResetPredefinedValues(task, true, false);
            }
            catch (Exception ex)
            {
                nmMessageBox.Show(Form.ActiveForm, ex.Message, nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return task;
        }

        /// <summary>
        /// Complicated algorithm for indexes of unit protocol maping to corresponding parametic protocol.
        /// We need that in case of some operations with parametric protocol result at the next list reload.
        /// For an example - if some run retuns error last point without any reason they have to be manualy repeated. 
        /// After such repeat they have to be maped to the results from parametric protocol
        /// </summary>
        /// <param name="parametricProtocolIndexes_fromUnitedProtocol">indexes in unit protocol of parametric points</param>
        /// <param name="parametricProtocolIndexes_fromParametricProtocol">full calculated indexes in parametric protocols</param>
        public void MapParametricProtocolIndexes(
            out List<int> parametricProtocolIndexes_fromUnitedProtocol,
            out List<int> parametricProtocolIndexes_fromParametricProtocol)
        {
            // Pairing is by position: the i-th row of CalcProtocol of the current study (TaskRefID
            // equal to idCurrentParamTask) matches the i-th fully calculated point of
            // ParamStudioProtocol. Both lists must therefore have equal length.
            parametricProtocolIndexes_fromUnitedProtocol = new List<int>();
            parametricProtocolIndexes_fromParametricProtocol = new List<int>();
            // For example, if rows 0, 2 and 5 belong to the current study and points 1, 3 and 4
            // are fully calculated, the lists are [0,2,5] and [1,3,4], so row 2 pairs with point
            // 3.
            for (int iPrIndex = 0; iPrIndex < CalcProtocol.Count; iPrIndex++)
            {
                if (CalcProtocol[iPrIndex].TaskRefID == idCurrentParamTask)
                    parametricProtocolIndexes_fromUnitedProtocol.Add(iPrIndex);
            }
            for (int iPrIndex = 0; iPrIndex < ParamStudioProtocol.Count; iPrIndex++)
            {
                if (ParamStudioProtocol[iPrIndex].bFullCalculatedPoint)
                    parametricProtocolIndexes_fromParametricProtocol.Add(iPrIndex);
            }
        }

        public void MapParametricProtocolIndexesAndCorrectIfNeed(
            out List<int> parametricProtocolIndexes_fromUnitedProtocol,
            out List<int> parametricProtocolIndexes_fromParametricProtocol)
        {
            MapParametricProtocolIndexes(
                out parametricProtocolIndexes_fromUnitedProtocol,
                out parametricProtocolIndexes_fromParametricProtocol);
            // On a length mismatch the protocols are force-synchronized and the lists are rebuilt
            // once. The rebuilt lengths are not checked again.
            if (parametricProtocolIndexes_fromUnitedProtocol.Count !=
                parametricProtocolIndexes_fromParametricProtocol.Count)
            {
                AddToLog("parametricProtocolIndexes_fromUnitedProtocol.Count != " +
                    "parametricProtocolIndexes_fromParametricProtocol.Count");
                ForceSynchronizeParametricProtocols();
                MapParametricProtocolIndexes(
                    out parametricProtocolIndexes_fromUnitedProtocol,
                    out parametricProtocolIndexes_fromParametricProtocol);
            }
        }

        /// <summary>
        /// Runs the check and correction only for its side effect, and discards both lists.
        /// </summary>
        public void MapParametricProtocolIndexesAndCorrectIfNeed
            ()
        {
            List<int> temp1, temp2;
            MapParametricProtocolIndexesAndCorrectIfNeed(
                out temp1,
                out temp2);
        }

        /// <summary>
        /// Помечает проектную точку как отмененную
        /// </summary>
        /// <param name="protocolIndex"></param>
        public void MarkParametricPointAsDeleted(int protocolIndex,
            List<int> parametricProtocolIndexes_fromUnitedProtocol,
            List<int> parametricProtocolIndexes_fromParametricProtocol
            )
        {
            // protocolIndex indexes ParamStudioProtocol. Points that are not fully calculated are
            // left unchanged.
            nmProtocolPoint protocol = ParamStudioProtocol[protocolIndex];
            if (!protocol.bFullCalculatedPoint)
                return;
            // Clears the flag and the crash info before the lookup. The lists passed in must
            // therefore be built before this call, since a fresh mapping would no longer contain
            // this point.
            protocol.bFullCalculatedPoint = false;
            protocol.Crash = null;
            // The point's position in the parametric list gives the united-protocol row at the
            // same position. With the lists [0,2,5] and [1,3,4], deleting point 3 gives i = 1 and
            // row 2.
            int j, i = parametricProtocolIndexes_fromParametricProtocol.IndexOf(protocolIndex);
            if (0 <= i && i < parametricProtocolIndexes_fromParametricProtocol.Count)
            {
                j = parametricProtocolIndexes_fromUnitedProtocol[i];
                // Setting TaskRefID to 0 detaches the row from the current study and requests a
                // full protocol update.
                CalcProtocol[j].TaskRefID = 0;
                bIsProtocolFullUpdateIsRequired = true;
                return;
            }
            // When the point is not in the list, it is logged with a 1-based call index
            // (protocolIndex + 1). The point stays marked as not calculated.
            AddToLog(String.Format(
                "grdsProtocol_BeforeRowEditEnd - изменяемая в протоколе параметрии точка " +
                "(callIndex = {0}) не найдена в общем протоколе.",
                protocolIndex + 1));
        }
    }
}
