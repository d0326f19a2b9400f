using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using nmProjInfo;
using nmNetworkTools;
using nmShared;
using nmMUI;
using nmSharedConst;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Concurrent;
using static nmProjInfo.nmDataFileInfo;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
#if false // repeat of nmThreadCoreCls.EngineEventsAndFiles.cs, nmThreadCoreCls.EnginesAndConnections.cs, nmThreadCoreCls.EnginesAndConnections.cs (there for lornetroModelProcessesList)
        private string GetPointFilesTmpDir(string pointTmpRootDir)
        {
            if (string.IsNullOrEmpty(pointTmpRootDir))
            {
                return null;
            }

            return Path.Combine(pointTmpRootDir, "Files");
        }

        public static string GetPointTmpFileName(string pointFilesTmpDir, string filePath)
        {
            // Returns null when either argument is null or empty.
            if (string.IsNullOrEmpty(pointFilesTmpDir) || string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // Keeps the name of the file's parent folder. Example: "T\Files" and "C:\p\m1\in.dat"
            // give "T\Files\m1\in.dat".
            return Path.Combine(Path.Combine(pointFilesTmpDir, Path.GetFileName(Path.GetDirectoryName(filePath))),
                                                               Path.GetFileName(filePath));
        }

        public string GetPointTmpFileName(nmProtocolPoint p, int coreNumber, string filePath)
        {
            return GetPointTmpFileName(GetPointFilesTmpDir(GetPointTmpRootDir(GetProtocolPointUniqName(p, coreNumber))), filePath);
        }

        public string GetCurrentPointTmpFileNameAndCreateDirIfNeed(string filePath, bool createPath = true)
        {
            var fn = GetPointTmpFileName(GetCurrentPointFilesTmpDir(), filePath);
            if (string.IsNullOrEmpty(fn))
            {
                return null;
            }

            var dir = Path.GetDirectoryName(fn);
            if (!Directory.Exists(dir) && createPath)
            {
                AddToLog("GetCurrentPointTmpFileName:: before Create tmp-dir: " + dir, false);
                nmPath.DirectoryCreate(dir);
                AddToLog("GetCurrentPointTmpFileName:: after Create tmp-dir", false);
            }

            return fn;
        }

        private string GetPointTmpFileNameAndCreateDirIfNeed(nmProtocolPoint p, int coreNumber, string filePath, bool createPath = true)
        {
            var fn = GetPointTmpFileName(p, coreNumber, filePath);
            if (string.IsNullOrEmpty(fn))
            {
                return null;
            }

            var dir = Path.GetDirectoryName(fn);
            if (!Directory.Exists(dir) && createPath)
            {
                AddToLog("GetCurrentPointTmpFileName:: before Create tmp-dir: " + dir, false);
                nmPath.DirectoryCreate(dir);
                AddToLog("GetCurrentPointTmpFileName:: after Create tmp-dir", false);
            }

            return fn;
        }

        private void ClearCurrentPointFilesTmpDir()
        {
            var dir = GetCurrentPointFilesTmpDir();
            if (string.IsNullOrEmpty(dir))
            {
                return;
            }

            try
            {
                if (Directory.Exists(dir))
                {
                    nmPath.DirectoryDelete(dir, true);
                }
            }
            catch (Exception) // Ignore if can not delete tmp directory
            {
                // If the Files folder cannot be removed, its parent folders are left alone.
                return;
            }

            // The calc root is tried only when the point root step returns true, which also
            // happens when the point root is missing or still holds entries.
            if (DeleteDirIfEmpty(GetCurrentPointTmpRootDir()))
            {
                DeleteDirIfEmpty(GetCalcTmpRootDir());
            }
        }

        /// <summary>
        /// Returns false only when a check or the delete throws; a missing or non-empty folder also
        /// gives true.
        /// </summary>
        private static bool DeleteDirIfEmpty(string dir)
        {
            // The lock is static, so the emptiness check and delete are serialised across all
            // instances.
            lock (_lockObject_DeleteDirIfEmpty)
            {
                try
                {
                    if (Directory.Exists(dir) &&
                        Directory.GetDirectories(dir).Length == 0 &&
                        Directory.GetFiles(dir).Length == 0)
                    {
                        nmPath.DirectoryDelete(dir, false);
                        return true;
                    }
                }
                catch (Exception) // Ignore if can not delete tmp directory
                {
                    return false;
                }
            }

            return true;
        }

        private bool SendPythonFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem)
        {
            lock (TerminateAllModelsLock)
            {
                // Treated as success when the client is gone or the core is terminating, so
                // shutdown reports no send error.
                if (null == m_nClnt)
                {
                    AddToLog($"SendPythonFile. TerminateAllModelsLock (null == m_nClnt). {nmdfiItem.LocalPath}", false);
                    return true;
                }
                if (m_bIsTerm)
                {
                    AddToLog($"SendPythonFile. TerminateAllModelsLock (m_bIsTerm). {nmdfiItem.LocalPath}", false);
                    return true;
                }
                AddToLog($"SendPythonFile: \"{nmdfiItem.LocalPath}\"", false);

                var variables = GetPythonInputVars(nmmiItem);
                // The checks and the send run under one lock, so code that takes
                // TerminateAllModelsLock cannot run between them.
                if (!_pyt_engine.SetInputData(nmmiItem.ID, nmdfiItem.LocalPath, variables))
                {
                    AddToLogAssertIf("ERROR! SendPythonFile: m_nClnt.SetInputData false", !IsTerminatedState);

                    return false;
                }
            }

            return true;
        }

        public bool SendInFiles(nmModelInfo nmmiItem)
        {
            AddToLog("SendInFiles: start", false);
            string curFile = "";

            try
            {
                int j, icount = nmmiItem.InFiles.Count;
                for (j = 0; j < icount; j++)
                {
                    nmDataFileInfo nmdfiItem = nmmiItem.InFiles[j];

                    string sPath = nmmiItem.ApproximationModel.Use ? nmmiItem.ApproximationModel.InFile : nmdfiItem.LocalPath;
                    curFile = nmdfiItem.Name + "(" + sPath + ")";

                    if (nmmiItem.isEmbeddedNotApproximatedPython)
                    {
                        // An embedded, non-approximated Python model sends only its first in-file,
                        // through the Python engine, and returns that result.
                        return SendPythonFile(nmmiItem, nmdfiItem);
                    }

                    if (!SendInFile(nmmiItem, nmdfiItem))
                    {
                        return false;
                    }

                    // An approximation model sends a single file, its own InFile, and stops.
                    if (nmmiItem.ApproximationModel.Use)
                        break;
                }
            }
            catch (Exception exception)
            {
                try
                {
                    // A failed cast means the exception is not an nmException; it is rethrown as a
                    // plain Exception with the message only, so the original type and stack trace
                    // are not carried over.
                    var e = (nmException)exception;
                    throw new nmException(e.Code, e.Message) { ModelName = nmmiItem.Name + "(" + nmmiItem.LocalPath + ")", FileName = curFile };
                }
                catch (InvalidCastException)
                {
                    throw new Exception(exception.Message);
                }
            }

            AddToLog("SendInFiles: end (true)", false);
            return true;
        }


        protected nmModelInfo GetTargetModelIdToTranferOfOutFile(nmDataFileInfo nmdfi)
        {
            // Returns the first model with an in-file fed from the given out-file, or null if
            // there is none.
            foreach (nmModelInfo nmmi in m_ProjInfo.Models)
            {
                foreach (nmDataFileInfo nmdfiIn in nmmi.InFiles)
                {
                    if (null != nmdfiIn.nmdfiTransferFile &&
                        nmdfi.ID == nmdfiIn.nmdfiTransferFile.ID)
                    {
                        return nmmi;
                    }
                }
            }

            return null;
        }

        public void CreateEngines()
        {
            // Returns only when both engines exist; if either is missing, both are created anew.
            if (null != m_nClnt && null != _pyt_engine)
            {
                return;
            }

            // Marks the cache for clearing in the next DestroyEngines, which also forces its
            // terminate path.
            NeedClearCache = true;

            var client = new nmNtwrkClient(_uiCoreID, CoreName);
            client.LogIsLocked = LogIsLocked;
            if (m_bNeedClearClientLog)
            {
                client.ClearLog();
                m_bNeedClearClientLog = false;
            }

            m_nClnt = client;
            _pyt_engine = new nmExecuteModelEngine();

            InitEnginesEvents();
            InitClientCache();
        }

        protected void DestroyEngines(bool bSendAbnormalEvent = true, bool waitingForModels = true, bool ignoreTerminateAllModelsRuningOnDestroyEngine = false)
        {
            if (null == m_nClnt)
            {
                AddToLog("DestroyEngines: m_nClnt is already deleted", false);
                return;
            }

            AddToLog("DestroyEngines: before m_nClnt.ShutdownAllServers", false);

            if (waitingForModels)
            {
                if (!ProjAllModelsFinished())
                {
                    // Termination is forced when the cache must be cleared (CreateEngines sets
                    // that flag), in the abnormal state, or on kill-all unless the caller asks to
                    // ignore it.
                    if (NeedClearCache ||
                        isAbnormal ||
                        (!ignoreTerminateAllModelsRuningOnDestroyEngine && m_bTerminateAllModelsRuning))
                    {
                        AddToLog("DestroyEngines: TermAllModels", false);

                        if (isAbnormal)
                        {
                            nmProjInfoCls.RaiseNotify(this, nmProjInfoCls.NotifyCodes.AbnormalStarted);
                        }

                        // Running and not-run models are marked finished, with a finish time,
                        // before the kill is sent.
                        foreach (var model in m_ProjInfo.Models)
                        {
                            if (iosoModelCalculationState.ModelRunning == model.CalculationState ||
                                iosoModelCalculationState.ModelNotRun == model.CalculationState)
                            {
                                AddToLog("Model " + model.ID + " Finished 3, " + CoreName, false);

                                lock (_info)
                                {
                                    _info.Models.TryGetValue(model.ID, out var im);
                                    if (null != im)
                                    {
                                        im.Finish = DateTimeExtension.NowUTC(default(DateTime));
                                    }
                                }

                                model.CalculationState = iosoModelCalculationState.ModelFinished;
                            }
                        }

                        // An abnormal end or kill-all uses the asynchronous force kill; otherwise
                        // the synchronous mode that writes out files is used.
                        m_nClnt.TermAllModels((isAbnormal || (!ignoreTerminateAllModelsRuningOnDestroyEngine && m_bTerminateAllModelsRuning)) ? nmNtwrkClient.KillModelModes.Mode2_ForceKill_Asynchronous
                                                                                                       : nmNtwrkClient.KillModelModes.Mode1_WriteOutFile_Synchronous);
                        _pyt_engine.StopAll();

                        AddToLog("DestroyEngines: waiting started", false);
                        if (isAbnormal || m_bTerminateAllModelsRuning) // Ждем до 30 секунд при аварийном завершении или прерывании «Убить все расчеты».
                        {
                            // Sixty passes of 500 ms give the 30 s limit; Join on the current
                            // thread acts as a 500 ms wait, and DoEvents keeps the UI message loop
                            // running.
                            int i = 0, c = 60; // ждем 30с (60 * 500 = 30000ms)
                            for (; i < c; i++)
                            {
                                if (_bStopCalcFlag)
                                {
                                    AddToLog("DestroyEngines. Stop waiting: _bStopCalcFlag", false);
                                    break;
                                }
                                if (m_pmBraker.IsAbortImmediately)
                                {
                                    AddToLog("DestroyEngines. Stop waiting: IsAbortImmediately", false);
                                    break;
                                }

                                if (ProjAllModelsFinished())
                                {
                                    AddToLog($"DestroyEngines. Все модели завершились.", false);
                                    break;
                                }
                                Thread.CurrentThread.Join(500);
                                Application.DoEvents();
                            }
                            // i equals c only when no break happened, that is, after the full 30
                            // s.
                            if (c == i)
                                AddToLog($"WARNING! DestroyEngines: after 30 seconds waiting. Core: {CoreName}", false);
                        }
                        AddToLog("DestroyEngines: waiting finished", false);

                        if (isAbnormal && bSendAbnormalEvent)
                        {
                            nmProjInfoCls.RaiseNotify(this, nmProjInfoCls.NotifyCodes.Abnormal);
                        }
                    }
                }
            }

            if (NeedClearCache)
            {
                ClearCache();
            }

            AddToLog("DestroyEngines before DeInitNtwrkEvents", false);

            DeInitEnginesEvents();

            AddToLog("DestroyEngines before m_nClnt.Dispose", false);
            // m_nClnt is set to null after Dispose, so a second call returns at the first check.
            m_nClnt.Dispose();
            m_nClnt = null;

            _pyt_engine.Dispose();
            _paramsVarNameCache.Clear();
            _pyt_engine = null;

            // Every model's slot is returned; models already unlocked return early inside
            // ModelConnectionUnlock.
            foreach (nmModelInfo nmmiItem in m_ProjInfo.Models)
            {
                ModelConnectionUnlock(nmmiItem);
            }
        }

        private IConnectionInfo GetCashedConnection(string connectionID)
        {
            IConnectionInfo ci = null;

            // Each connection is loaded once per ID and reused afterwards.
            if (!_connectionsCashe.TryGetValue(connectionID, out ci))
            {
                ci = lornetroConnectionInfoHelper.LoadConnection(connectionID);
                _connectionsCashe.Add(connectionID, ci);
            }

            return ci;
        }

        private string getModelRunKeys(nmModelInfo nmmiItem)
        {
            string s = (nmmiItem.RunKeys == null) ? "" : nmmiItem.RunKeys;

            if (nmmiItem.ModelTypeGuid == nmModelTypeGuides.MathcadModel)
            {
                // Mathcad keys must already hold "/p="; each in-file name is then appended.
                // Example: "/p=a" with in-files x.txt and y.txt gives "/p=a /i=x.txt /i=y.txt".
                if (s == null || s.Length <= 0 || s.IndexOf("/p=") == -1)
                    throw new Exception(nmMUISupport.cs_nmThreadCore_NoMathcadProj_Msg);

                for (int i = 0; i < nmmiItem.InFiles.Count; i++)
                {
                    string fileName = Path.GetFileName(nmmiItem.InFiles.GetItem(i).LocalPath);
                    s += " /i=" + fileName;
                }
            }

            if (nmmiItem.ModelTypeGuid == nmModelTypeGuides.MATLABModel)
            {
                string mScr = "";
                int scrCnt = 0;
                for (int i = 0; i < nmmiItem.InFiles.Count; i++)
                {
                    // The extension check ignores case; exactly one .m file is required, otherwise
                    // an exception is thrown.
                    if (Path.GetExtension(nmmiItem.InFiles.GetItem(i).LocalPath).ToLower() == ".m")
                    {
                        mScr = Path.GetFileName(nmmiItem.InFiles.GetItem(i).LocalPath);
                        scrCnt++;
                    }
                }

                if (scrCnt == 0)
                    throw new Exception(nmMUISupport.cs_nmThreadCore_NoMatlabScript_Msg);

                if (scrCnt > 1)
                    throw new Exception(nmMUISupport.cs_nmThreadCore_MoreOneMatlabScript_Msg);

                s += " /mscr=\"" + mScr + "\"";
            }

            if (nmmiItem.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
            {
                nmModelInfo.CustomProperty cprty;

                // Python keys replace RunKeys entirely with the script name, quoted and without
                // extension. Example: C:\s\calc.py gives " "calc"".
                if (!nmmiItem.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out cprty))
                    throw new Exception(nmMUISupport.cs_nmThreadCore_NoPythonScript_Msg);

                // Обратные слэши, из-за которых и надо заключать в двойные кавычки !
                s = " \"" + Path.GetFileNameWithoutExtension(cprty.value) + "\"";
            }

            if (iosoCAPIModelLibrary.IsCAPIModel(nmmiItem.ModelTypeGuid))
            {
                DescData descData = nmmiItem.GetCommonAPIDesc();
                if (descData != null)
                {
                    // Параметры Common-API модели берутся из отдельного свойства модели
                    string ParamValuesXmlStr = nmmiItem.GetCustomProperty(nmCustomPropertiesNames.csCommonAPIParamValues);
                    // Common API arguments replace everything built above when the description
                    // exists; without it, the earlier keys stay.
                    s = descData.GetCMDLineArguments(ParamValuesXmlStr);
                }
            }

            // Нужно добавлять параметры запуска модели Ansys, только если 
            // сеть сконфигурирована с шарой. В случае запуска без шары эти
            // аргументы НЕ нужны.
            if (GetCashedConnection(nmmiItem.connectionSettingsUID).ConnectionMode == IosoConnectionModes.NetShareOnWindows)
            {
                if ((nmModelTypeGuides.ANSYSModelW32 == nmmiItem.ModelTypeGuid) ||
                    (nmModelTypeGuides.ANSYSModelW64 == nmmiItem.ModelTypeGuid) ||
                    (nmModelTypeGuides.ANSYSModelL32 == nmmiItem.ModelTypeGuid) ||
                    (nmModelTypeGuides.ANSYSModelL64 == nmmiItem.ModelTypeGuid))
                {
                    // Согласно мануалу, 4-й символ в первой строке входного файла указывает использовать
                    // или нет SpecialModel. Если этот символ нулевой, то параметров запуска добавлять не нужно
                    nmDataFileInfo nmdfi = nmmiItem.InFiles.GetItem("in");
                    bool residuallyStrongModel = false;
                    // Реально в каждом входном файле, предназначенном для SpecialModel есть что-то типа:
                    // 000000002201111ресурсы 2\.
                    // 000000001201111US 1.
                    // Чтобы это обнаружить, считываем 4-й символ из первой строки
                    try
                    {
                        // Takes the character at zero-based index 4 of the line returned by
                        // Line(1); any character other than "0" adds /rsm. A missing file or a
                        // short line throws, the exception is swallowed, and the flag stays false.
                        string symbol = nmdfi.LinesCash.Lines.Line(1).Substring(4, 1);
                        residuallyStrongModel = symbol != "0" ? true : false;
                    }
                    catch
                    {
                    }
                    // Добавляем в аргументы CMD-строки специальные паарметры, 
                    // характеризующие запуск модели на нескольких узлах
                    s = s +
                        " /id=" + SpecialModelCalcSessionID + // ID расчета
                        " /pnode=" + SpecialModelNodeParallelCalcCount.ToString() + // кол-во ПК, участвующих в расчете
                        (_specialModelIsLastPointOnIteration ? " /last" : "") + // Флаг, указывающий, что эмулируется последняя точка на итерации
                        (residuallyStrongModel ? " /rsm" : ""); // указание на то, что входной файл реально содержит остаток большой задачи
                }
            }

            return s;
        }

        /// <summary>
        /// The pool is static and shared by all instances; it must be built before any
        /// ModelConnectionLock call.
        /// </summary>
        public static void InitModelProcesses(iosoModelProcessesList modelsProcesses, int processesMax)
        {
            ModelsProcessesCurrent = new iosoModelProcessesList();
            ModelsNextConnections = new Dictionary<int, int>();
            foreach (var modelProcesses in modelsProcesses.List)
            {
                var copy = modelProcesses.Value.CreateCopy();

                foreach (var con in copy.Connections)
                {
                    var val = con.Value;
                    // Unchecked connections keep their entry with zero processes, so the lock
                    // never takes them.
                    if (!val.Checked)
                    {
                        val.Processes = 0;
                        continue;
                    }

                    // Unlimited connections and limits above processesMax get processesMax.
                    // Example: with processesMax 4, a limit of 6 gives 4, a limit of 2 stays 2,
                    // and unlimited gives 4.
                    if (!copy.ProcessesLimited || processesMax < con.Value.Processes)
                    {
                        con.Value.Processes = processesMax;
                    }
                }

                ModelsProcessesCurrent.List.Add(modelProcesses.Key, copy);
                // The round-robin for each model starts at the first connection.
                ModelsNextConnections.Add(modelProcesses.Key, 0); // initial position
            }

            ModelsProcessesCurrent.MaxProcesses = modelsProcesses.MaxProcesses;
        }

        /// <summary>
        /// Добавить запись в список блокировок по моделям.
        /// </summary>
        void ModelsConnectionLockCounterAdd(nmModelInfo m)
        {
            Dictionary<string, int> cons;
            // Lock counts are kept per model ID and per connection UID.
            if (!ModelsConnectionLockCounters.ContainsKey((int)m.ID))
            {
                ModelsConnectionLockCounters.Add((int)m.ID, cons = new Dictionary<string, int>());
            }
            else
            {
                cons = ModelsConnectionLockCounters[(int)m.ID];
            }

            if (cons.ContainsKey(m.connectionSettingsUID))
            {
                cons[m.connectionSettingsUID]++;
            }
            else
            {
                cons.Add(m.connectionSettingsUID, 1);
            }
        }

        /// <summary>
        /// Удалить запись из списка блокировок по моделям.
        /// </summary>
        void ModelsConnectionLockCounterRemove(nmModelInfo m)
        {
            if (!ModelsConnectionLockCounters.ContainsKey((int)m.ID))
            {
                AddToLogAssert($"ModelsConnectionLockCounterRemove. Модель '{m.Name}', id: {m.ID} не найдена в списке блокировок.");
                return;
            }
            if (!ModelsConnectionLockCounters[(int)m.ID].ContainsKey(m.connectionSettingsUID))
            {
                AddToLogAssert($"ModelsConnectionLockCounterRemove. Соединение '{m.connectionSettingsUID}' не найдено в списке блокировок модели '{m.Name}', id: {m.ID}.");
                return;
            }

            int lockCount;
            // The counter never goes below zero; a remove at zero is reported and ignored.
            if ((lockCount = ModelsConnectionLockCounters[(int)m.ID][m.connectionSettingsUID]) <= 0)
            {
                AddToLogAssert($"ModelsConnectionLockCounterRemove. Модель '{m.Name}', id: {m.ID}. " +
                            $"Счетчик опустился ниже нуля ({lockCount}) у соединения: {m.connectionSettingsUID}");
                return;
            }
            ModelsConnectionLockCounters[(int)m.ID][m.connectionSettingsUID]--;
        }
#endif

        public void ModelConnectionsUnlockOnError(string connectionSettingsUID)
        {
            string logMsg = CoreName + " " + connectionSettingsUID;
            nmProjInfoCls.AddToLog("[ModelConnectionsUnlockOnError] Enter. " + logMsg);

            // In Optimize mode there is no pool, so only the model states below are reset.
            if (nmProjectMode.Optimize != m_ProjInfo.Mode)
            {
                nmProjInfoCls.AddToLog("Unlocks. Enter. " + logMsg, false, ModelConnectionLogFileName);
                foreach (var v in ModelsProcessesCurrent.List)
                {
                    uint uiID = (uint)v.Key;
                    var mp = m_ProjInfo.ModelsProcesses.List[(int)uiID];
                    var _mp = nmProjInfoCls.ActiveProject.Models[uiID];
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(_mp, ref lockTaken);
                        // Resets the failed connection's free count to its full configured count,
                        // whatever was in use, and zeroes its lock counter below.
                        v.Value.Connections[connectionSettingsUID].Processes = mp.ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses);
                        if (!ModelsConnectionLockCounters.ContainsKey((int)uiID))
                        {
                            AddToLog($"ModelConnectionsUnlockOnError. Модель {uiID} не найдена в списке блокировок - возможно, еще не запускалась.", false);
                            // Continue still runs the finally block, so the monitor is released.
                            continue;
                        }
                        if (!ModelsConnectionLockCounters[(int)uiID].ContainsKey(connectionSettingsUID))
                        {
                            AddToLog($"ModelConnectionsUnlockOnError. Соединение '{connectionSettingsUID}' не найдено в списке блокировок модели {uiID} - возможно, с ним еще не соединялись.", false);
                            continue;
                        }
                        ModelsConnectionLockCounters[(int)uiID][connectionSettingsUID] = 0;
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(_mp);
                        }
                    }
                }
                nmProjInfoCls.AddToLog("Unlocks. Exit. " + logMsg, false, ModelConnectionLogFileName);
            }

            foreach (nmModelInfo m in m_ProjInfo.Models)
            {
                // Every model is removed from _info here, not only those on the failed connection.
                var _info2 = _info;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_info2, ref lockTaken);
                    if (_info.Models.ContainsKey(m.ID))
                    {
                        _info.Models.Remove(m.ID);
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(_info2);
                    }
                }

                // Only models marked Started on the failed connection go back to None (not run); their UID
                // stays set, so ModelConnectionLock retries that connection for them.
                if (iosoModelCalculationState.Started == m.CalculationState)
                {
                    if (m.connectionSettingsUID == connectionSettingsUID)
                    {
                        AddToLog($"ModelConnectionsUnlockOnError. Сбросить статус 'Started' модели '{m.Name}' (id: {m.ID}).", false);
                        m.CalculationState = iosoModelCalculationState.None;
                    }
                }
            }
            nmProjInfoCls.AddToLog("[ModelConnectionsUnlockOnError] Exit. " + logMsg);
        }

#if false // repeat of nmThreadCoreCls.EnginesAndConnections.cs
        // взятие ресурсной строки из пула
        bool ModelConnectionLock(nmModelInfo m, out iosoModelProcesses.ConnectionInfo ci)
        {
            ci = null;
            try
            {
                // In Optimize mode no pool is used; the method returns true with ci left null.
                if (nmProjectMode.Optimize == m_ProjInfo.Mode)
                {
                    return true;
                }

                // Any state other than NotRun drops the previously held connection, so the
                // round-robin below picks a connection afresh; NotRun keeps the stored UID.
                if (iosoModelCalculationState.ModelNotRun != m.CalculationState)
                {
                    m.connectionSettingsUID = null;
                }

                do
                {
                    // The lock object is the model's entry in the active project, so locking and
                    // unlocking one model's slots are serialised across cores.
                    lock (nmProjInfoCls.ActiveProject.Models[m.ID])
                    {
                        if (!CalcContinues)
                        {
                            string message = $"{CoreName}. Model({m.ID}): {m.Name}.";
                            nmProjInfoCls.AddToLog("[ModelProcessesLock] !CalcCeased after lock, cancel. " + message);
                            nmProjInfoCls.AddToLog("Lock. !CalcCeased after lock, cancel. " + message, false, ModelConnectionLogFileName);
                            return false;
                        }

                        var mp = ModelsProcessesCurrent.List[(int)m.ID];

                        var connections = mp.Connections.Values.ToList();
                        if (connections.Count == 0)
                        {
                            string message = $"{CoreName}. Model({m.ID}): {m.Name}.";
                            nmProjInfoCls.AddToLog("[ModelProcessesLock] No connections after lock, cancel. " + message);
                            nmProjInfoCls.AddToLog("Lock. No connections after lock, cancel. " + message, false, ModelConnectionLogFileName);
                            return false;
                        }
                        var startIndex = ModelsNextConnections[(int)m.ID];
                        var index = startIndex;

                        do
                        {
                            if (iosoModelCalculationState.ModelNotRun == m.CalculationState)
                            {
                                // In the NotRun state the model retries the connection it held
                                // before, so every pass of this loop looks at that one entry; if
                                // it has no free process, the loop runs once around the list and
                                // the outer loop waits 50 ms.
                                ci = mp.Connections[m.connectionSettingsUID];
                            }
                            else
                            {
                                ci = connections[index];
                            }

                            if (index < (connections.Count - 1))
                            {
                                index++;
                            }
                            else
                            {
                                index = 0;
                            }

                            bool isDisconnectedServer = false;
                            lock (DisconnectedServers)
                            {
                                // A server is skipped while less than 10 seconds have passed since
                                // it was recorded, or for as long as its second flag is true.
                                if (DisconnectedServers.TryGetValue(ci.Connection.GetUniqID(), out var memberValue))
                                {
                                    isDisconnectedServer 
                                        = (DateTimeExtension.NowUTC(default(DateTime)) - memberValue.Item1).TotalSeconds < 10 
                                          || memberValue.Item2 == true;// Отвалился сервер или did not accept эту модель.
                                }
                            }

                            if (isDisconnectedServer)
                            {
                                // Continue jumps to the loop condition, so a skipped server still
                                // advances the index, and one full round ends the pass.
                                Thread.Sleep(100); 
                                continue;
                            }

                            if (ci.Checked && ci.Processes > 0)
                            {
                                ci.Processes--;
                                m.connectionSettingsUID = ci.Connection.GetUniqID();
                                ModelsConnectionLockCounterAdd(m);
                                // The index already points past the taken connection, so the next
                                // call for this model starts with the following one. Example: with
                                // three connections, taking index 2 saves 0.
                                ModelsNextConnections[(int)m.ID] = index;

                                {
                                    string message = $"{CoreName}. Ret connection: {ci.Connection.Name}. Free processes: {ci.Processes}. Start connection index: {index}. Model({m.ID}): {m.Name}.";
                                    nmProjInfoCls.AddToLog("[ModelProcessesLock] " + message);
                                    nmProjInfoCls.AddToLog("Lock. " + message, false, ModelConnectionLogFileName);
                                }
                                return true;
                            }
                        } while (index != startIndex);
                    }

                    nmThreadHlpr.WaitMSec(50, true);
                } while (_bStopCalcFlag == false && m_bIsTerm == false && m_pmBraker.IsAbortImmediately == false);
            }
            catch (Exception e)
            {
                AddToLog("ModelConnectionLock", e, true);
            }

            return false;
        }

        // освобождение ресурсной строки. Вызывается как на успех, так и на ошибку
        void ModelConnectionUnlock(nmModelInfo m)
        {
            try
            {
                if (nmProjectMode.Optimize == m_ProjInfo.Mode)
                {
                    return;
                }

                {
                    string message = $"Enter. {CoreName}. Model({m.ID}): {m.Name}.";
                    nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + message);
                    nmProjInfoCls.AddToLog("Unlock. " + message, false, ModelConnectionLogFileName);
                }

                lock (nmProjInfoCls.ActiveProject.Models[m.ID])
                {
                    if (null == m.connectionSettingsUID)
                    {
                        {
                            string message = $"WARNING! Already unlocked. {CoreName}. Model({m.ID}): {m.Name}.";
                            nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + message);
                            nmProjInfoCls.AddToLog("Unlock. " + message, false, ModelConnectionLogFileName);
                        }

                        return;
                    }

                    var mpMax = m_ProjInfo.ModelsProcesses.List[(int)m.ID];
                    var mp1 = ModelsProcessesCurrent.List[(int)m.ID];
                    // A connection whose free count already reaches the configured count is not
                    // raised further, so a repeated unlock cannot push free processes past the
                    // limit.
                    if (mpMax.ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses) <= mp1.Connections[m.connectionSettingsUID].Processes)
                    {
                        {
                            string message = $"Already unlocked (limited). {CoreName}. Model({m.ID}): {m.Name}.";
                            nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + message);
                            nmProjInfoCls.AddToLog("WARNING! Unlock. " + message, false, ModelConnectionLogFileName);
                        }
                        
                        return;
                    }

                    ModelsConnectionLockCounterRemove(m);

                    mp1.Connections[m.connectionSettingsUID].Processes++;
                    var ci = mp1.Connections[m.connectionSettingsUID];
                    // Clearing the UID marks the model as unlocked; a repeated call returns at the
                    // null check above.
                    m.connectionSettingsUID = null;
                    {
                        string message = $"Exit. {CoreName}. Ret connection: {ci.Connection.Name}. Free processes: {ci.Processes}. Model({m.ID}): {m.Name}.";
                        nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + message);
                        nmProjInfoCls.AddToLog("Unlock. " + message, false, ModelConnectionLogFileName);
                    }
                }
            }
            catch (Exception e)
            {
                AddToLog("ModelConnectionUnlock", e, true);
            }
        }
#endif

    }
}
