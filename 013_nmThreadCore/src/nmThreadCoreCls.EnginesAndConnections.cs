/*
 * Prepares model runs for this thread core and tears them down again: sends input files, builds
 * launch keys, and opens connections to the model agents. CreateEngines builds the network client
 * and the in-process engine, and DestroyEngines stops any unfinished models and disposes both.
 * Per-model process slots come from the static tables filled by InitModelProcesses.
 * ConnectToModelServer takes a slot through ModelConnectionLock, which picks connections
 * round-robin, and ModelConnectionUnlock gives it back. The per-model lock counters and the cached
 * connection settings are shared by these steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using nmProjInfo;
using iosoLog;
using nmSharedConst;
using nmMUI;
using nmShared;
using nmNetworkTools;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
        /// <summary>
        /// Sends each input file of the model and returns true when every send succeeds, or false
        /// as soon as one SendInFile fails; with no input files it just logs and returns true. The
        /// embedded, non-approximated case instead returns whatever SendPythonFile reports for the
        /// first file. Any exception is rethrown with the model and current file attached.
        /// </summary>
        public bool SendInFiles(nmProjInfo.nmModelInfo nmmiItem)
        {
            AddToLog("SendInFiles: start", false);
            string psCurFileName = "";

            try
            {
                // Count is read once, so the loop bound is fixed before any file is sent.
                int items = nmmiItem.InFiles.Count;

                for (int fileIdx = 0; fileIdx < items; fileIdx++)
                {
                    nmProjInfo.nmDataFileInfo nmdfiItem = nmmiItem.InFiles[fileIdx];
                        // With approximation on, the approximation input file replaces the file's
                        // own local path, but only for the name used in error reports.
                        string fileLocalPath = (nmmiItem.ApproximationModel.Use) ? 
                                nmmiItem.ApproximationModel.InFile : 
                                    nmdfiItem.LocalPath;

                    // Kept outside the try so the catch block can report which file was in
                    // progress, e.g. "in(C:\work\in.dat)".
                    psCurFileName = $"{nmdfiItem.Name}({fileLocalPath})";

                    // This branch returns on the first file, so later input files are never looked
                    // at for such models.
                    if (nmmiItem.isEmbeddedNotApproximatedPython)
                    {
                        return SendPythonFile(nmmiItem, nmdfiItem);
                    }
                    else // обычное выполнения ->
                    {
                        if (!SendInFile(nmmiItem, nmdfiItem))
                        {
                            return false;
                        }
                        // Breaking after the first successful send means an approximated model
                        // transmits exactly one input file, whatever InFiles holds.
                        if (nmmiItem.ApproximationModel.Use)
                        {// для аппроксимации опорный расчет выполняется по одному входному файлу.
                            // дальнейшие входные файлы не нужны 
                            break;
                        }
                    }
                } // for (int fileIdx = 0; fileIdx < items; fileIdx++) -> 
            }
            catch (Exception ex)
            {
                // Exceptions that are not nmException are rethrown as a plain Exception carrying
                // only the message; nmException keeps its code and also gets the model and file
                // names.
                nmException nmE = ex as nmException;
                if (nmE == null)
                {
                    throw new Exception(ex.Message);
                }
                throw new nmException(nmE.Code, ((Exception)nmE).Message)
                {
                    ModelName = $"{nmmiItem.Name}({nmmiItem.LocalPath})",
                    FileName = psCurFileName
                };
            }
            AddToLog("SendInFiles: end (true)", false);
            return true;
        }

        /// <summary>
        /// Возвращает модель к которой подключен nmdfi 2015-05-21
        /// </summary>
        /// <param name="nmdfi"></param>
        /// <returns></returns>
        protected nmProjInfo.nmModelInfo GetTargetModelIdToTranferOfOutFile(nmProjInfo.nmDataFileInfo nmdfi)
        {
            // Scans every model's input files and returns the first model with an input whose
            // transfer link points at nmdfi (matched by ID), or null when no input is linked to
            // it. Inputs with no transfer link are skipped before the ID compare.
            foreach (nmProjInfo.nmModelInfo nmmi in m_ProjInfo.Models)
            {
                foreach (nmProjInfo.nmDataFileInfo nmdfiForParsing in nmmi.InFiles)
                {
                    if (nmdfiForParsing.nmdfiTransferFile != null)
                    {
                        if (nmdfi.ID == nmdfiForParsing.nmdfiTransferFile.ID)
                        {
                            return nmmi;
                        }
                    }
                }
            }
            return null;
        }

        public void CreateEngines()
        {
            // Returns early only when both the client and the engine exist; if just one is
            // missing, both are rebuilt.
            if (m_nClnt != null && _pyt_engine != null)
            {
                return;
            }
            // Marks the cache for clearing, so the next DestroyEngines will call ClearCache unless
            // the flag is reset in between.
            NeedClearCache = true;
            nmNtwrkClient nc = new nmNetworkTools.nmNtwrkClient(_uiCoreID, CoreName);

            nc.LogIsLocked = LogIsLocked;

            // The client log is cleared at most once per request: the flag is reset right after
            // ClearLog.
            if (m_bNeedClearClientLog)
            {
                nc.ClearLog();
                m_bNeedClearClientLog = false;
            }
            m_nClnt = nc;

            // Events are hooked only after both m_nClnt and _pyt_engine are assigned, and the
            // client cache is set up last.
            _pyt_engine = new nmProjInfo.nmExecuteModelEngine();
            InitEnginesEvents();

            InitClientCache();
        }
        /// <summary>
        /// Tears down what CreateEngines built. It logs and returns at once if the client is
        /// already gone. With waitingForModels set, it first stops any unfinished models when the
        /// cache must be cleared, the core is abnormal, or a full termination was requested. Then
        /// it optionally clears the cache, detaches events and disposes the client and the engine,
        /// leaving both fields null.
        /// </summary>
        protected void DestroyEngines(bool bSendAbnormalEvent = true, bool waitingForModels = true, bool ignoreTerminateAllModelsRuningOnDestroyEngine = false)
        {
            if (m_nClnt == null)
            {
                AddToLog("DestroyEngines: m_nClnt is already deleted", false);
                return;
            }
            AddToLog("DestroyEngines: before m_nClnt.ShutdownAllServers", false);

            // Passing waitingForModels = false skips all model stopping and goes straight to
            // cleanup.
            if (waitingForModels && !ProjAllModelsFinished())
            {
                // ignoreTerminateAllModelsRuningOnDestroyEngine lets a caller ignore
                // m_bTerminateAllModelsRuning, but not NeedClearCache or isAbnormal.
                if (NeedClearCache || isAbnormal ||
                   !ignoreTerminateAllModelsRuningOnDestroyEngine && m_bTerminateAllModelsRuning)
                {//успеть выполнить все остановки mdl
                    AddToLog("DestroyEngines: TermAllModels", false);
                    // Listeners get BeforeAbnormalTermination before any model state is changed
                    // here.
                    nmProjInfoCls.RaiseNotify(this, nmProjInfoCls.NotifyCodes.BeforeAbnormalTermination, null);
                    foreach (nmModelInfo nmmi in m_ProjInfo.Models)
                    {//остановка всех, т.к. m_nClnt.TermAllModels это делает
                        // Only models still in None or Cached are marked Finished here; models in
                        // other states are left to TermAllModels and the wait loop below.
                        if ((iosoModelCalculationState.None == nmmi.CalculationState)
                            || (iosoModelCalculationState.Cached == nmmi.CalculationState))
                        {
                            AddToLog("Model " + nmmi.ID + " Finished 3, " + this.CoreName, false);

                            // _info is locked because its Models map is shared; a model missing
                            // from it is skipped silently by TryGetValue.
                            lock (_info)
                            {
                                _info.Models.TryGetValue(nmmi.ID, out var im);
                                if (null != im)
                                {
                                    im.Finish = DateTimeExtension.NowUTC(default(DateTime));
                                }
                            }

                            nmmi.CalculationState = iosoModelCalculationState.Finished;
                        }
                    }

                    // An abnormal core kills models immediately, while otherwise the default kill
                    // mode is used; the in-process engine's models are stopped right after.
                    m_nClnt.TermAllModels(isAbnormal ? 
                        nmNetworkTools.nmNtwrkClient.KillModelModes.Immediately :
                        nmNetworkTools.nmNtwrkClient.KillModelModes.Default);
                    ///// terminate python model //////////////////
                    _pyt_engine.StopAll();                    
                    

                    AddToLog("DestroyEngines: waiting started", false);
                    // The wait runs only for an abnormal end or a queue abort; other cases fall
                    // through without waiting.
                    if (isAbnormal || m_bTerminateAllModelsRuning)
                    {// отменить расчет ТОЛЬКО при АВАРИЙНОМ ЗАВЕРШЕНИИ or при "Abort queue calculation"
                        // если нужно ждать обнуления всех расчетов, то см. на каком AddToLog срабатывает выход из цикла.
                        int i = 0, w_time = 60; // maximum value 60 seconds
                        // The wait is bounded by w_time passes of about 500 ms each. Each pass
                        // first checks the stop flag and the immediate-abort flag.
                        for (; i < w_time; i++)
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
                            // When ProjAllModelsAreNotActive reports true, every model not yet
                            // Finished is forced to Finished. An abnormal core then waits one more
                            // 500 ms and leaves the loop; otherwise waiting continues.
                            if (ProjAllModelsAreNotActive())
                            {
                                AddToLog("WARNING! DestroyEngines. Some models are active. Set Finished status to all models and wait if not abnormal.", false);
                                foreach (nmModelInfo nmmi in m_ProjInfo.Models)
                                {//остановка всех, т.к. m_nClnt.TermAllModels это делает
                                    if (iosoModelCalculationState.Finished != nmmi.CalculationState)
                                    {
                                        AddToLog("Model " + nmmi.ID + " Finished 4, " + this.CoreName, false);
                                        nmmi.CalculationState = iosoModelCalculationState.Finished;
                                    }
                                }

                                if (isAbnormal)
                                {
                                    AddToLog("DestroyEngines. Stop waiting: аbnormal. Core: " + this.CoreName, false);
                                    Thread.CurrentThread.Join(500);
                                    break;
                                }
                            }
                            // The pause blocks this thread for 500 ms, then DoEvents processes
                            // pending window messages, so a UI thread running this loop keeps
                            // responding.
                            Thread.CurrentThread.Join(500);
                            Application.DoEvents();

                        } // for (int i=0; i<60; i++)
                        // i reaches w_time only when no break fired, so this warning means the
                        // whole wait expired.
                        if (i == w_time)
                        {
                            AddToLog("WARNING! DestroyEngines: after 60 seconds waiting. Core: " + this.CoreName, false);
                        }
                    } // if (isAbnormal) 
                    AddToLog("DestroyEngines: waiting finished", false);

                    // AfterAbnormalTermination is raised only inside the stopping branch, and the
                    // caller can suppress it with bSendAbnormalEvent.
                    if (bSendAbnormalEvent)
                    {
                        nmProjInfoCls.RaiseNotify(this, nmProjInfoCls.NotifyCodes.AfterAbnormalTermination, null);
                    }
                } // if (NeedClearCache || isAbnormal) -> 
            } // if (waitingForModels && !ProjAllModelsFinished()) -> 

            // The cache is cleared while m_nClnt still exists, before it is disposed below.
            if (NeedClearCache)
            {
                ClearCache();
            }

            AddToLog("DestroyEngines before DeInitNtwrkEvents", false);

            // Events are detached before the client and engine are disposed and nulled, so no
            // handler runs against a disposed object.
            DeInitEnginesEvents();
            AddToLog("DestroyEngines before m_nClnt.Dispose", false);
            m_nClnt.Dispose();
            m_nClnt = null;


            _pyt_engine.Dispose();
            // The variable-name cache is emptied together with the engine, so a later
            // CreateEngines starts without it.
            _paramsVarNameCache.Clear();
            _pyt_engine = null;
        }

        /// <summary>
        /// Loads connection settings by ID once and then returns the stored object on later calls.
        /// Whatever LoadConnection returns is stored under that ID, including null.
        /// </summary>
        private IConnectionInfo GetCashedConnection(string connectionID)
        {
            IConnectionInfo nm = null;
            if (this._connectionsCashe.TryGetValue(connectionID, out nm))
            {
                return nm;
            }
            nm = lornetroConnectionInfoHelper.LoadConnection(connectionID);

            this._connectionsCashe.Add(connectionID, nm);
            return nm;
        }

        /// <summary>
        /// Builds the launch keys for a model from its RunKeys plus type-specific additions. For
        /// MathcadModel, RunKeys "/p=proj" with inputs a.dat and b.dat gives "/p=proj /i=a.dat
        /// /i=b.dat". For MATLABModel there must be exactly one .m input. PYTHONModel keys are
        /// replaced, not appended. Raw TCP connections for the four ANSYS types get session and
        /// node keys.
        /// </summary>
        private string getModelRunKeys(nmModelInfo nmmiItem)
        {
            string runKeys = (nmmiItem.RunKeys != null) ? nmmiItem.RunKeys : "";
            if (nmmiItem.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.MathcadModel)
            {
                // A null RunKeys was already turned into "" above, so a missing "/p=" key throws
                // here.
                if (runKeys == null || runKeys.Length <= 0 || runKeys.IndexOf("/p=") == -1)
                    throw new Exception(nmMUISupport.cs_nmThreadCore_NoMathcadProj_Msg);
                for (int i = 0; i < nmmiItem.InFiles.Count; i++)
                {
                    string stringFileName = Path.GetFileName(nmmiItem.InFiles.GetItem(i).LocalPath);
                    runKeys += " /i=" + stringFileName;
                }
            }
            if (nmmiItem.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.MATLABModel)
            {
                string stringFileName = "";
                int mFilesCount = 0;
                for (int i = 0; i < nmmiItem.InFiles.Count; i++)
                {
                    // The extension check ignores case, so "RUN.M" counts; the last matching file
                    // name is kept, but more than one match throws.
                    if (Path.GetExtension(nmmiItem.InFiles.GetItem(i).LocalPath).ToLower() == ".m")
                    {
                        stringFileName = Path.GetFileName(nmmiItem.InFiles.GetItem(i).LocalPath);
                        mFilesCount++;
                    }
                }
                if (mFilesCount == 0)
                    throw new Exception(nmMUISupport.cs_nmThreadCore_NoMatlabScript_Msg);
                else if (mFilesCount > 1)
                    throw new Exception(nmMUISupport.cs_nmThreadCore_MoreOneMatlabScript_Msg);

                runKeys += " /mscr=\"" + stringFileName + "\"";
            }
            if (nmmiItem.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.PYTHONModel)
            {
                nmProjInfo.nmModelInfo.CustomProperty pythonFile;
                if (!nmmiItem.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out pythonFile))
                {
                    throw new Exception(nmMUISupport.cs_nmThreadCore_NoPythonScript_Msg);
                }
                // Only the file name without extension is kept, quoted with a leading space; for a
                // value of "C:\x\run.py" the keys become  "run".
                runKeys = " \"" + System.IO.Path.GetFileNameWithoutExtension(pythonFile.value) + "\"";
            }
            // The connection lookup goes through the settings cache, so it is loaded at most once
            // per connection ID.
            if (GetCashedConnection(nmmiItem.connectionSettingsUID).ConnectionMode == IosoConnectionModes.TCPRaw)
            {
                if ((nmModelTypeGuides.ANSYSModelW32 == nmmiItem.ModelTypeGuid)
                    || (nmModelTypeGuides.ANSYSModelW64 == nmmiItem.ModelTypeGuid)
                    || (nmModelTypeGuides.ANSYSModelL32 == nmmiItem.ModelTypeGuid)
                    || (nmModelTypeGuides.ANSYSModelL64 == nmmiItem.ModelTypeGuid))
                {
                    nmDataFileInfo nmdfiAIn = nmmiItem.InFiles.GetItem("in");
                    bool clone_copy_mode = false;
                    try
                    {
                        string clone_copy_mode_as_string = nmdfiAIn.LinesCash.Lines.Line(1).Substring(4, 1);
                        clone_copy_mode = (clone_copy_mode_as_string == "0" ? false : true);
                    }
                    catch { }

                    // Example: session "S1", two parallel nodes, last point and flag on give "
                    // /id=S1 /pnode=2 /last /rsm".
                    runKeys += " /id=" + SpecialModelCalcSessionID +
                               " /pnode=" + SpecialModelNodeParallelCalcCount.ToString() +
                               (_specialModelIsLastPointOnIteration ? " /last" : "") +
                               (clone_copy_mode ? " /rsm" : "");
                }
            }
            return runKeys;
        }

        //====  прямое подключение к ModelAgentW/ModelAgentL
        public static void InitModelProcesses(lornetroModelProcessesList modelsProcesses, int processesMax)
        {
            // Rebuilds the static working tables from scratch: a copy of each model's process
            // settings, and a round-robin start index of 0 per model. The copies are changed by
            // lock and unlock, so the source settings stay untouched.
            ModelsProcessesCurrent = new lornetroModelProcessesList();
            ModelsNextConnections = new Dictionary<int, int>();

            // Создается копия настроек для работы, т.к. они потом меняются при выполнении.
            foreach (var mp in modelsProcesses.List)
            {
                var mpCopy = mp.Value.CreateCopy();

                foreach (var conVal in mpCopy.Connections)
                {
                    var con = conVal.Value;

                    // Unchecked connections get zero processes, so ModelConnectionLock never picks
                    // them.
                    if (!con.Checked)
                    {
                        con.Processes = 0;
                    }
                    else
                    {
                        // A checked connection is set to processesMax when its model is unlimited,
                        // and capped when it is limited. With processesMax 4: limited 6 becomes 4,
                        // limited 2 stays 2, unlimited 2 becomes 4.
                        if (!mpCopy.ProcessesLimited || processesMax < conVal.Value.Processes)
                        {
                            conVal.Value.Processes = processesMax;
                        }
                    }
                }
                ModelsProcessesCurrent.List.Add(mp.Key, mpCopy);
                ModelsNextConnections.Add(mp.Key, 0);
            }
            // Only the overall maximum is copied from the source list; the per-model entries are
            // the adjusted copies.
            ModelsProcessesCurrent.MaxProcesses = modelsProcesses.MaxProcesses;

        }

        /// <summary>
        /// Counts active locks per model ID and connection UID in a nested dictionary, creating
        /// both levels on first use. The first lock of a pair sets its count to 1, and later locks
        /// increment it.
        /// </summary>
        private void ModelsConnectionLockCounterAdd(nmProjInfo.nmModelInfo m)
        {
            Dictionary<string, int> models;

            if (!this.ModelsConnectionLockCounters.ContainsKey((int)m.ID))
            {
                models = new Dictionary<string, int>();
                this.ModelsConnectionLockCounters.Add((int)m.ID, models);
            }
            else
            {
                models = this.ModelsConnectionLockCounters[(int)m.ID];
            }

            if (models.ContainsKey(m.connectionSettingsUID))
            {
                models[m.connectionSettingsUID]++;
            }
            else
            {
                models[m.connectionSettingsUID] = 1;
            }
        }

        /// <summary>
        /// Decrements the counter for the model's current connection. A count already at zero or
        /// below is logged as an assertion and left unchanged, so the counter never goes negative.
        /// </summary>
        private void ModelsConnectionLockCounterRemove(nmProjInfo.nmModelInfo m)
        {
            if (this.ModelsConnectionLockCounters[(int)m.ID][m.connectionSettingsUID] <= 0)
            {
                this.AddToLogAssertIf(string.Format("ModelsConnectionLockCounterRemove. Модель({0}): {1}. Счетчик опустился ниже нуля ({2}) у соединения: {3}", m.ID, m.Name, this.ModelsConnectionLockCounters[(int)m.ID][m.connectionSettingsUID], m.connectionSettingsUID), true);
                return;
            }
            this.ModelsConnectionLockCounters[(int)m.ID][m.connectionSettingsUID]--;
        }

        /// <summary>
        /// Reserves one process slot for the model on a connection and stores that connection's UID
        /// in m.connectionSettingsUID. It returns true when a slot is taken, and immediately with
        /// ci null in LearningPoints mode. It returns false when the calculation stops, when there
        /// are no connections, or when an exception is caught. While every slot is busy it retries
        /// every 50 ms until one of the stop flags is set.
        /// </summary>
        private bool ModelConnectionLock(nmProjInfo.nmModelInfo m, out lornetroModelProcesses.ConnectionInfo ci)
        {
            ci = null;
            try
            {
                if (this.m_ProjInfo.Mode == nmProjectMode.LearningPoints)
                {
                    return true;
                }

                // A non-cached model forgets its previous connection so it can be placed on any
                // free one. A Cached model keeps its UID, because only that connection holds its
                // saved state.
                if (iosoModelCalculationState.Cached != m.CalculationState)
                {
                    m.connectionSettingsUID = null;
                }
                do
                {
                    // Locking the model's entry in the active project serializes slot taking and
                    // returning for that model across thread cores.
                    lock (nmProjInfoCls.ActiveProject.Models[m.ID])
                    {
                        if (!this.CalcContinues)
                        {
                            string errorMsg = string.Format("!CalcCeased after lock, cancel. {0}. Model({1}): {2}.", this.CoreName, m.ID, m.Name);
                            nmProjInfoCls.AddToLog("[ModelProcessesLock] " + errorMsg);
                            nmProjInfoCls.AddToLog("Lock. " + errorMsg, false, ModelConnectionLogFileName);
                            return false;
                        }

                        // ModelsProcessesCurrent and ModelsNextConnections must have been filled
                        // by InitModelProcesses, or these lookups throw and the catch returns
                        // false.
                        lornetroModelProcesses mpCurrent = ModelsProcessesCurrent.List[(int)m.ID];
                        var connections = mpCurrent.Connections.Values.ToList();
                        if (connections.Count == 0)
                        {
                            string errorMsg = string.Format("No connections after lock, cancel. {0}. Model({1}): {2}.", this.CoreName, m.ID, m.Name);
                            nmProjInfoCls.AddToLog("[ModelProcessesLock] " + errorMsg);
                            nmProjInfoCls.AddToLog("Lock. " + errorMsg, false, ModelConnectionLogFileName);
                            return false;
                        }
                        // Round-robin starts at the index the previous lock left. Example with
                        // three connections, start 1, connection 1 full and connection 2 holding 2
                        // slots: connection 1 is skipped, and connection 2 drops to 1 free slot.
                        // The next start is 0.
                        int startIdx = ModelsNextConnections[(int)m.ID];
                        int i = startIdx;
                        do
                        {
                            // A Cached model checks the same stored connection on every pass, so
                            // it waits for that connection instead of moving elsewhere.
                            if (iosoModelCalculationState.Cached == m.CalculationState)
                            {
                                ci = mpCurrent.Connections[m.connectionSettingsUID];
                            }
                            else
                            {
                                ci = connections[i];
                            }

                            if (i < connections.Count - 1)
                            {
                                i++;
                            }
                            else
                            {
                                i = 0;
                            }

                            // Only a checked connection with free slots is taken; its count is
                            // decremented under the model lock, so two cores can't take the same
                            // last slot.
                            if (ci.Checked && ci.Processes > 0)
                            {
                                ci.Processes--;
                                m.connectionSettingsUID = ci.Connection.GetUniqID();
                                ModelsConnectionLockCounterAdd(m);

                                // The saved index points past the chosen connection, so the next
                                // lock for this model starts at the following one.
                                ModelsNextConnections[(int)m.ID] = i;
                                string retLockInfo = string.Format("{0}. Ret connection: {3}. Free processes: {4}. Start connection index: {5}. Model({1}): {2}.", this.CoreName, m.ID, m.Name, ci.Connection.Name, ci.Processes, i);
                                nmProjInfoCls.AddToLog("[ModelProcessesLock] " + retLockInfo);
                                nmProjInfoCls.AddToLog("Lock. " + retLockInfo, false, ModelConnectionLogFileName);
                                return true;
                            }
                        } while (i != startIdx);
                    }
                    // The wait happens outside the model lock, so ModelConnectionUnlock can return
                    // a slot in the meantime.
                    nmThreadHlpr.WaitMSec(50);
                } while (!_bStopCalcFlag && !m_bIsTerm && !m_pmBraker.IsAbortImmediately);
            }
            catch (Exception ex)
            {
                this.AddToLog("ModelConnectionLock", ex, true);
            }
            return false;
        }

        /// <summary>
        /// Returns the slot that ModelConnectionLock took and clears m.connectionSettingsUID. It
        /// does nothing in LearningPoints mode or when no connection is recorded. When the
        /// connection already holds at least the model's configured process count, the release is
        /// skipped as already unlocked. Exceptions are logged, not thrown.
        /// </summary>
        private void ModelConnectionUnlock(nmProjInfo.nmModelInfo m)
        {
            try
            {
                if (this.m_ProjInfo.Mode == nmProjectMode.LearningPoints)
                {
                    return;
                }

                string unlockInfo = string.Format("Enter. {0}. Model({1}): {2}.", this.CoreName, m.ID, m.Name);
                nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + unlockInfo);
                nmProjInfoCls.AddToLog("Unlock. " + unlockInfo, false, ModelConnectionLogFileName);
                
                lock (nmProjInfoCls.ActiveProject.Models[m.ID])
                {
                    if (null == m.connectionSettingsUID)
                    {
                        unlockInfo = string.Format("WARNING! Already unlocked. {0}. Model({1}): {2}.", this.CoreName, m.ID, m.Name);
                        nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + unlockInfo);
                        nmProjInfoCls.AddToLog("Unlock. " + unlockInfo, false, ModelConnectionLogFileName);
                        return;
                    }

                    lornetroModelProcesses mpProject = this.m_ProjInfo.ModelsProcesses.List[(int)m.ID];
                    lornetroModelProcesses mpCurrent = ModelsProcessesCurrent.List[(int)m.ID];
                    // The ceiling comes from the project's own settings, not the adjusted copy.
                    // This check keeps repeated unlocks from pushing free slots above that count.
                    if (mpProject.ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses) <= mpCurrent.Connections[m.connectionSettingsUID].Processes)
                    {
                        unlockInfo = string.Format("Already unlocked (limited). {0}. Model({1}): {2}.", this.CoreName, m.ID, m.Name);
                        nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + unlockInfo);
                        nmProjInfoCls.AddToLog("WARNING! Unlock. " + unlockInfo, false, ModelConnectionLogFileName);
                        return;
                    }

                    // The lock counter is decremented before the slot is freed, matching the
                    // increment done right after the slot was taken.
                    ModelsConnectionLockCounterRemove(m);
                    mpCurrent.Connections[m.connectionSettingsUID].Processes++;

                    var ci = mpCurrent.Connections[m.connectionSettingsUID];
                    // Clearing the UID is what makes a second unlock take the already-unlocked
                    // path above.
                    m.connectionSettingsUID = null;
                    unlockInfo = string.Format("Exit. {0}. Ret connection: {3}. Free processes: {4}. Model({1}): {2}.", this.CoreName, m.ID, m.Name, ci.Connection.Name, ci.Processes);
                    nmProjInfoCls.AddToLog("[ModelProcessesUnlock] " + unlockInfo);
                    nmProjInfoCls.AddToLog("Unlock. " + unlockInfo, false, ModelConnectionLogFileName);
                }
            }
            catch (Exception ex)
            {
                this.AddToLog("ModelConnectionUnlock", ex, true);
            }
        }

        /// <summary>
        /// Prepares a model and asks the agent to load it. It returns 0 on success or in
        /// simulation, and 1 when nothing should run: runs disabled, no slot, client gone, or
        /// termination started. It returns -1 on any error or a user cancel. The connection slot is
        /// locked first, then paths are adjusted, then listeners are notified, and only then the
        /// agent is contacted.
        /// </summary>
        public int ConnectToModelServer(nmProjInfo.nmModelInfo m, bool simulation)
        {
            AddToLog("ConnectToModelServer: connect to server, ip: " + m.IP + ". Model id: " + m.ID + "; name: " + m.Name + ". Core: " + this.CoreName, false);

            try
            {
                if (!CheckRunModelEnabled("RunNextModels (ConnectToModelServer):"))
                {
                    return 1; // do nothing
                }

                lornetroModelProcesses.ConnectionInfo ci;

                if (!this.ModelConnectionLock(m, out ci))
                {
                    return 1;
                }

                // A locked connection with its own local path moves the model's files to that
                // path's directory. Otherwise, and in LearningPoints mode where ci is null, the
                // model is reset to the base project's path.
                if ((null != ci) && (ci.UseLocalPath) && (!string.IsNullOrEmpty(ci.LocalPath)))
                {
                    if (!ci.LocalPath.Equals(m.LocalPath, StringComparison.InvariantCultureIgnoreCase))
                    {
                        m.ReplacePaths(Path.GetDirectoryName(ci.LocalPath), true);
                    }
                }
                else
                {
                    var pm = _projInfoBase.Models[m.ID];
                    if (m.LocalPath != pm.LocalPath)
                    {
                        m.ReplacePaths(Path.GetDirectoryName(pm.LocalPath), true);
                    }
                }
                

                // Arguments passed to the model-initialization event. The
                // CopyingMatchingResultsWithoutRunning key is a flag whose value is null; only its
                // presence matters.
                var agrs = new Dictionary<string, object>();

                agrs.Add("ConnectionSettingsUID", m.connectionSettingsUID);

                // Если модель проверяет наличие ранее рассчитанных фалов, то указываем это.
                if (GetMatchingPrevModelResultCalcPoint(m) != null)
                {
                    agrs.Add("CopyingMatchingResultsWithoutRunning", null);
                }

                AddToLog("ConnectToModelServer: " + m.connectionSettingsUID + ". Model id: " + m.ID + "; name: " + m.Name, false);
                RaiseOnInitModel((int)m.ID, agrs);

                // Simulation returns after the init event has been raised but before the agent is
                // contacted, so listeners see the same sequence as a real run.
                if (simulation)
                {// for debug
                    AddToLog("ConnectToModelServer (simulation) ip: " + m.IP, false);
                    return 0;
                }

                // The client and termination state are rechecked under TerminateAllModelsLock, so
                // a model is not started while all models are being terminated.
                lock (TerminateAllModelsLock)
                {
                    if (m_nClnt == null) return 1;
                    if (m_bIsTerm) return 1;

                    string sessionId = nmSessionId.SessionFromThreadCoreId(this.CpuDef.SessionId, this.CheckCalcSessionMark);

                    LORNETRO_CONNECTTOMODELSERVER_REZULT csmr_ret = LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Ok;
                    if (!m.ApproximationModel.Use)
                    {
                        // IronPYTHONModel runs in the in-process engine, with the model's stored
                        // source code or null when none is stored; a failed Init returns -1.
                        if (m.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
                        {
                            // из-за того что IronPython зависит от .Net Framework нагрузка на ModelAgentMda делается напрямую
                            Dictionary<string, object> parames =
                                new Dictionary<string, object>();

                            parames.Add(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode,
                                (m.CustomProperties.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode) ?
                                    m.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode].value :
                                    null));

                            if (!_pyt_engine.Init(new nmProjInfo.nmDirectPythonModel(), m.ID, parames))
                            {
                                return -1;
                            }
                        }                    
                        else
                        {
                            // ---> model_manager ----------------
                            string extraModelParams = "";
                            // Extra parameters are newline-separated key=value lines. A
                            // non-general manager named "mm" with properties "a=1\n" gives
                            // "model_manager_name=mm\na=1\n".
                            if (!m.ModelManager.General)
                            {
                                extraModelParams = "model_manager_name=" + m.ModelManager.Name + "\n";
                                if (!string.IsNullOrWhiteSpace(m.ModelManager.Properties))
                                {
                                    extraModelParams += m.ModelManager.Properties;
                                }
                            }
                            // <--- model_manager ----------------

                            nmShared.IConnectionInfo conInfo = GetCashedConnection(m.connectionSettingsUID);
                            if (conInfo == null)
                            {
                                AddToLog("m.connectionSettingsUID not found. Model: " + m.Name + ", id: " + m.ID + ". Core: " + this.CoreName, false);
                                return -1;
                            }

                            if (conInfo.ConnectionMode == IosoConnectionModes.TCPRaw)
                            {
                                if ((nmModelTypeGuides.ANSYSModelW32 == m.ModelTypeGuid)
                                    || (nmModelTypeGuides.ANSYSModelW64 == m.ModelTypeGuid)
                                    || (nmModelTypeGuides.ANSYSModelL32 == m.ModelTypeGuid)
                                    || (nmModelTypeGuides.ANSYSModelL64 == m.ModelTypeGuid))
                                {
                                    // The flag is read as in getModelRunKeys, but the value sent
                                    // is the opposite: a flag that is on sends clone_copy_mode=0,
                                    // and a "0" or unreadable line sends clone_copy_mode=1.
                                    nmDataFileInfo nmdfiAIn = m.InFiles.GetItem("in");
                                    bool clone_copy_mode = false;
                                    try
                                    {
                                        string clone_copy_mode_as_string = nmdfiAIn.LinesCash.Lines.Line(1).Substring(4, 1);
                                        clone_copy_mode = (clone_copy_mode_as_string == "0" ? false : true);
                                    }
                                    catch { }
                                    if (clone_copy_mode)
                                    {
                                        extraModelParams += "clone_copy_mode=0\n";
                                    }
                                    else
                                    {// mark for detect skip in file copy in 
                                        extraModelParams += "clone_copy_mode=1\n";
                                    }
                                    extraModelParams += "log_file_paths=logANSYS.dat;logIntModule.dat\n";
                                }
                            }

                            // Add log files to parameros which will transferred to ModelAgent
                            if (nmModelTypeGuides.solidworks2018Model == m.ModelTypeGuid)
                            {
                                // Only the first matching branch of this chain adds
                                // log_file_paths, so each model type gets at most one entry from
                                // it.
                                extraModelParams += "log_file_paths=log.dat\n";
                            }
                            else if (nmModelTypeGuides.solidworks2019Model == m.ModelTypeGuid)
                            {
                                extraModelParams += "log_file_paths=log.dat\n";
                            }
                            else if (nmModelTypeGuides.solidworks2023Model == m.ModelTypeGuid)
                            {
                                extraModelParams += "log_file_paths=log.dat\n";
                            }
                            else if (nmModelTypeGuides.solidworks2025Model == m.ModelTypeGuid)
                            {
                                extraModelParams += "log_file_paths=log.dat\n";
                            }
                            else if (nmModelTypeGuides.KOMPAS3DModel == m.ModelTypeGuid)
                            {
                                extraModelParams += "log_file_paths=log.dat\n";
                            }
                            else if (nmModelTypeGuides.SiemensNXModel == m.ModelTypeGuid)
                            {
                                extraModelParams += "log_file_paths=log.dat;logNXSetup.dat\n";
                            }
                            else if (nmModelTypeGuides.PYTHONModel == m.ModelTypeGuid)
                            {
                                extraModelParams += "log_file_paths=log.dat\n";
                            }
                            else if (iosoCAPIModelLibrary.IsCAPIModel(m.ModelTypeGuid))
                            {
                                // A CAPI model gets its log file names from the library; an empty
                                // result adds nothing.
                                var param = iosoCAPIModelLibrary.GetLogsFileNames(m.ModelTypeGuid);
                                if (!string.IsNullOrEmpty(param))
                                {
                                    extraModelParams += "log_file_paths=" + param + "\n";
                                }
                            }
                            
                            
                            else if (nmModelTypeGuides.bashModel == m.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == m.ModelTypeGuid)
                            {
                                //////// SSH start script generetor ///
                                string sshPath = nmGetAdditionalFilePath.GetLocalSSHIntModuleFolder();
                                // This branch is reached by bashModel and by ANSYSModelL64 when no
                                // earlier type matched. A missing SSH module folder fails silently
                                // with -1.
                                if (sshPath == null || sshPath.Length == 0)
                                {
                                    return -1;
                                }

                                if (!(m.CustomProperties.ContainsKey(nmCustomPropertiesNames.csLocalWorkPath)))
                                {
                                    ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_BadSSHLocalFolder, m.Name), nmMUISupport.nmMainCtlRunModelErrCaption);
                                    return -1;
                                }

                                string workFolder = m.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
                                // LocalPath is set to the start script path before the folder is
                                // checked, so a failed check leaves the model pointing at it.
                                m.LocalPath = workFolder + "\\" + nmMUISupport.cs_sSSHStartScriptFileName;
                                if (!String.IsNullOrWhiteSpace(workFolder) && workFolder.Length > 0 && Directory.Exists(workFolder))
                                {
                                    string sshModule = sshPath + "\\" + nmMUISupport.cs_sSSHModuleFileName;
                                    // The start script is one line: the module path followed by "
                                    // "%CD%"", so the module runs with the script's working
                                    // directory as its argument.
                                    File.WriteAllText(workFolder+ "\\" + nmMUISupport.cs_sSSHStartScriptFileName, sshModule + " \"%CD%\"");
                                }
                                else
                                {
                                    ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_BadSSHLocalFolder2, m.Name), nmMUISupport.nmMainCtlRunModelErrCaption);
                                    return -1;
                                }
                            }

                            // The run mode comes from the model's ExeRunType, and the connection
                            // settings come from the same cache used above.
                            csmr_ret = m_nClnt.ConnectToModelServer2(sessionId,
                                        (int)m.ID,
                                        (int)nmProjInfoHelper.ExeRunTypeToExecMode(m.ExeRunType),
                                        m.LocalPath,
                                        m.RequestingFilesCount(m_ProjInfo),
                                        GetCashedConnection(m.connectionSettingsUID),
                                        extraModelParams, false);
                        }
                    } 
                    else
                    {
                        // Approximated models always load the approximation executable with mode
                        // 2, one requested file, the local connection and no extra parameters.
                        csmr_ret = m_nClnt.ConnectToModelServer2(sessionId,
                                    (int)m.ID,
                                    2, //T_LOAD_UNLOAD_MDL::enumRunMode::modeApproximation
                                    m.ApproximationModel.ExeFile,
                                    1,
                                    lornetroConnectionInfoHelper.LoadLocalConnection(),
                                    "", false);
                    }

                    // An agent error returns -1, but the assertion fires only when the core is not
                    // already terminating.
                    if (csmr_ret == LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error)
                    {
                        AddToLogAssertIf("ERROR! LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error.", !this.IsTerminatedState);
                        return -1;
                    }
                    else if (LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Cache == csmr_ret)
                    {
                        // The agent still holds this model's saved state, so a client state other
                        // than Cached is switched to Cached, with an assertion if it wasn't None.
                        AddToLog("Agent cache exists. Model: " + m.Name + ", id: " + m.ID + ", core: " + this.CoreName, false);
                        if (iosoModelCalculationState.Cached != m.CalculationState)
                        {
                            AddToLog("WARNING! No client cache, but agent cached.", false);
                            AddToLogAssertIf("Model state: " + (int)m.CalculationState, (uint)m.CalculationState != (uint)iosoModelCalculationState.None);
                            m.CalculationState = iosoModelCalculationState.Cached;
                        }
                    }
                    else
                    {
                        AddToLog("No agent cache. Model: " + m.Name + ", id: " + m.ID + ", core: " + this.CoreName, false);
                        // No agent cache: a None model just starts. A Cached model needs the
                        // user's Yes to be recomputed, and No aborts with -1. Any other state is
                        // asserted, and all of these continue from None.
                        if (iosoModelCalculationState.None != m.CalculationState)
                        {
                            if (iosoModelCalculationState.Cached == m.CalculationState)
                            {
                                AddToLog("WARNING! Client cached, but no agent cache.", false);
                                if (System.Windows.Forms.DialogResult.Yes != ShowMessageBox("Невозможно переподключиться к считающей модели с сохраненными данными, поскольку отстуствуют сохраненные данные в агенте.\r\nПродолжить расчет, пересчитав модель заново?\r\n\"Да\" - пересчитать модель заново;\r\n\"Нет\" - прервать расчет.",
                                                                                            "Переподключение к считающей модели",
                                                                                            MessageBoxButtons.YesNo,
                                                                                            MessageBoxIcon.Exclamation))
                                {
                                    AddToLog("InitModel. User termination.", false);
                                    return -1;
                                }
                                AddToLog("Restart model calculation.", false);
                            }
                            else
                            {
                                AddToLogAssertIf("Model state: " + (int)m.CalculationState, true);
                            }
                            m.CalculationState = iosoModelCalculationState.None;
                        }
                    }

                } // lock (TerminateAllModelsLock) -> 
            }
            catch (Exception ex)
            {
                // Exceptions anywhere here, including file writes for the start script, are logged
                // and turned into -1.
                this.AddToLog("ConnectToModelServer.", ex, true);
                return -1;
            }

            // Reached only after the agent connected, with or without a cache.
            return 0;      
        }
    }
}
