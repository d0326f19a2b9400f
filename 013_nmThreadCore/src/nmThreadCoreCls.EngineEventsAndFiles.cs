/*
 * Connects the network client and the embedded Python engine to this calculation core and moves
 * model data both ways: input files or Python variables go out, output files or Python values come
 * back. Python inputs come from project parameter values plus shared values. Python outputs arrive
 * in _engine_OnOutputDataAvailable, which stores them in the project and writes the shared values
 * back. The flags m_bIsTerm, m_bTermAfterCalcEnd, isCalcIterEnd and isAbnormal decide whether
 * sends and arriving data are still handled. Abnormal points are declared in two steps, the index
 * first and then the IP and time, and temporary files are kept per protocol point under the
 * calculation's temp root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using nmNetworkTools;
using nmProjInfo;
using nmShared;
using nmSharedConst;

using iosoLog;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
        /// <summary>
        /// Инициализация стандартных событий ядра.
        /// </summary>
        protected void InitEnginesEvents()
        {
            // Every += here has a matching -= in DeInitEnginesEvents. Calling this method twice
            // without it would attach each handler twice, and each event would then run its
            // handler twice.
            m_nClnt.OnOutFileContentAvailable   += m_nClnt_OnOutFileContentAvailable;
            m_nClnt.AfterCalcModel              += m_nClnt_AfterCalcModel;
            m_nClnt.OnNetworkError              += m_nClnt_OnNtwrlErr;
            m_nClnt.CanDoAction                 += m_nClnt_CanDoAction;
            m_nClnt.ModelTerminated             += m_nClnt_ModelTerminated;
            //
            _pyt_engine.AfterCalcModel          += _engine_AfterCalcModel;
            // The Python engine reports model IDs as uint. The small adapters below cast them to
            // int and forward to the network-client handlers, so both engines share one
            // after-calc, terminate and error path.
            _pyt_engine.ModelTerminated         += _engine_ModelTerminated;
            _pyt_engine.OnError                 += _engine_OnError;
            _pyt_engine.OnOutputDataAvailable   += _engine_OnOutputDataAvailable;
        }

        /// <summary>
        /// Runs in two stages. A quick check under TerminateAllModelsLock drops the event if the
        /// engine is gone or the core is terminating. The real work then runs under
        /// OnOutFileContentAvailableLock: it counts the arrival, skips it if the iteration is
        /// already over, stores the output values in the project and, for Python models, refreshes
        /// the shared values.
        /// </summary>
        private void _engine_OnOutputDataAvailable(object sender, uint ModelID, string DataID, nmParamValueCln outParams)
        {
            // This is the same lock that SendInFile and SendPythonFile hold around their own
            // m_bIsTerm checks, so these checks and those sends see the termination state one at a
            // time.
            lock (TerminateAllModelsLock)
            {
                // Это сразу же обработанное событие -- заблокировать можно только после запроса выходных данных.
                if (null == _pyt_engine)
                {
                    AddToLog(String.Format("_engine_OnOutputDataAvailable: обработка события заблокирована (null == _pyt_engine) (ModelID: {0}; CoreName: {1})", ModelID, this.CoreName), false);
                    return;
                }
                // Это сразу же обработанное событие -- заблокировать можно только после запроса выходных данных.
                if (m_bIsTerm)
                {
                    AddToLog(String.Format("_engine_OnOutputDataAvailable: обработка события заблокирована (m_bIsTerm) (ModelID: {0}; CoreName: {1})", ModelID, this.CoreName), false);
                    return;
                }
            }
            // Каждое ядро синхронизовано у себя с помощью блокировки ядра.
            lock (OnOutFileContentAvailableLock)
            {
                // Обработка формата вещественных чисел. Установка формата вещественных чисел для текущего потока. Нужно обязательно, потому что различные
                // системы используют различные разделители десятичной части (например, запятые и точки).
                // Установка происходит для текущего потока. Сбрасывать ничего не нужно -- поток будет удален.
                if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
                {
                    // The culture is cloned because the current culture object can be read-only,
                    // and setting a separator on a read-only NumberFormatInfo throws. After this,
                    // culture-sensitive conversions on this thread read "2.5" as two and a half.
                    System.Globalization.CultureInfo newCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                    newCulture.NumberFormat.NumberDecimalSeparator = ".";
                    System.Threading.Thread.CurrentThread.CurrentCulture = newCulture;
                }

                // The logged file number is the counter's value before the increment below, so the
                // first arrival logs the counter's starting value.
                AddToLog(String.Format("_engine_OnOutputDataAvailable: Пришел оут файл имя файла: {0}; номер файла: {1}; ModelID: {2}; CoreName: {3})", DataID, m_iOutFilesCnt, ModelID, this.CoreName), false);
                // После конца моделирования любого типа и перед выплевыванием данных увеличиваем общий счетчик выходных файлов.
                ++m_iOutFilesCnt;

                // Проверка блокировки обработки вызова (проверка на блокировку).
                if (!CalcContinues)
                {
                    AddToLog(String.Format("_engine_OnOutputDataAvailable: обработка события заблокирована (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", ModelID, this.CoreName), false);
                    return;
                }

                // Once the iteration has ended or a stop after this calculation has been
                // requested, outputs that arrive later are ignored. These flags are set by the
                // catch block below and by MakeAbnormalPoint().
                if (isCalcIterEnd || m_bTermAfterCalcEnd)
                {
                    return;
                }
                // If the wait fails, the method returns without storing any values and without
                // setting isCalcIterEnd.
                if (!WaitGuiCalcProtocolLoadUnlock())     // Проблемы с синхронизацией потоков.
                {
                    return;
                }

                nmModelInfo nmmiItem = m_ProjInfo.Models.GetItem(ModelID);
                string sTmpProtPointUName = "";
                try
                {
                    nmDataFileInfo nmdfiCurOutFile = nmmiItem.OutFiles.GetItem(DataID);
                    // The model's output values are stored first for the current call index, and
                    // then the transfer parameters of the same model are filled for that call
                    // index.
                    m_ProjInfo.OutDataParamsFill(nmmiItem, nmdfiCurOutFile, outParams, _callIndex); 
                    m_ProjInfo.ProjTransferParamsFill(nmmiItem.ID, _callIndex);
                    if (nmmiItem.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel || nmmiItem.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
                    {
                        // Вывод разделяемых между ядрами значений.
                        foreach (SharedValue sv in _ps_shared_values.GetAllValues())
                        {
                            // Each shared value takes the output entry whose RefID matches its
                            // own. GetPythonOutputVars put those RefIDs into the request, so the
                            // engine returns them. A missing entry or a value that can't be
                            // converted throws and lands in the catch below.
                            sv.Value = Convert.ToDouble(outParams.Item(sv.RefID).Val.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is wrapped in an nmException to read its Code. Code -1 gets
                    // nmException's message, and any other code gets the original exception's
                    // message. The dialog answer then decides the outcome: Yes lets the
                    // calculation finish and stop afterwards, while No, Retry or an unknown value
                    // aborts at once.
                    nmException nme = new nmException(ex);
                    ConfirmAbnormalPointRetVals inform;
                    string sMessage = String.Format(nmMUI.nmMUISupport.csModelErrMessagePrefix, nmmiItem.Name, sTmpProtPointUName);
                    if (nme.Code == -1)     // Неправильные параметры выходного файла модели.
                    {
                        sMessage += nme.Message + "\r\n";
                        inform = DialogConfirmAbnormalPoint(nme.Code, nme.CaptionText, sMessage, nmmiItem.Name, sTmpProtPointUName, nme.ParamName, nme.RefPoint);
                        switch (inform)
                        {
                            case ConfirmAbnormalPointRetVals.Yes: m_bTermAfterCalcEnd = true; AddToLog("_engine_OnOutputDataAvailable: NM_ERR_CANNOT_CONVERT_DATA (ConfirmAbnormalPointRetVals.Yes)"); break;
                            case ConfirmAbnormalPointRetVals.No: AddToLog("_engine_OnOutputDataAvailable: NM_ERR_CANNOT_CONVERT_DATA (ConfirmAbnormalPointRetVals.No)"); m_pmBraker.AbortImmediately(); break;
                            case ConfirmAbnormalPointRetVals.Retry: AddToLogAssertIf("_engine_OnOutputDataAvailable: NM_ERR_CANNOT_CONVERT_DATA. Сюда с ConfirmAbnormalPointRetVals.Retry приходить не должно", true); m_pmBraker.AbortImmediately(); break;
                            default: AddToLogAssertIf("_engine_OnOutputDataAvailable: NM_ERR_CANNOT_CONVERT_DATA. Unknown enum element: " + ((int)inform).ToString(), true); m_pmBraker.AbortImmediately(); break;
                        }
                    }
                    else
                    {
                        // Unlike the -1 branch, this one appends the original exception's message
                        // rather than the wrapped nmException's message.
                        sMessage += ex.Message + "\r\n";
                        inform = DialogConfirmAbnormalPoint(nme.Code != 0 ? nme.Code : 0, nme.CaptionText, sMessage, nmmiItem.Name, sTmpProtPointUName, nme.ParamName, nme.RefPoint);
                        switch (inform)
                        {
                            case ConfirmAbnormalPointRetVals.Yes: m_bTermAfterCalcEnd = true; AddToLog("_engine_OnOutputDataAvailable: default (ConfirmAbnormalPointRetVals.Yes)"); break;
                            case ConfirmAbnormalPointRetVals.No: AddToLog("_engine_OnOutputDataAvailable: default (ConfirmAbnormalPointRetVals.No)"); m_pmBraker.AbortImmediately(); break;
                            case ConfirmAbnormalPointRetVals.Retry: AddToLogAssertIf("_engine_OnOutputDataAvailable: default. Сюда с ConfirmAbnormalPointRetVals.Retry приходить не должно", true); m_pmBraker.AbortImmediately(); break;
                            default: AddToLogAssertIf("_engine_OnOutputDataAvailable: default. Unknown enum element: " + ((int)inform).ToString(), true); m_pmBraker.AbortImmediately(); break;
                        }
                    }

                    AddToLog(sMessage, ex, true);
                    // Any failure ends the iteration, so the check on isCalcIterEnd above makes
                    // later outputs of this iteration return early.
                    isCalcIterEnd = true;
                    return;
                }
            }
        }
        private int _engine_OnError(object sender, uint ModelID, int iErrNum, string sErrStr)
        {
            // The value returned by OnNtwrlErrInternal is handed back to the Python engine as the
            // result of its OnError event.
            return OnNtwrlErrInternal(sender, (int)ModelID, iErrNum, sErrStr);
        }

        private void _engine_ModelTerminated(object sender, uint ModelID)
        {
            m_nClnt_ModelTerminated(sender, (int)ModelID);
        }

        private void _engine_AfterCalcModel(object sender, uint ModelID)
        {
            m_nClnt_AfterCalcModel(sender, (int)ModelID);
        }

        /// <summary>
        /// This must detach from the same m_nClnt and _pyt_engine instances that InitEnginesEvents
        /// attached to. Removing a handler that isn't attached does nothing.
        /// </summary>
        protected void DeInitEnginesEvents()
        {
            m_nClnt.OnOutFileContentAvailable -= m_nClnt_OnOutFileContentAvailable;

            m_nClnt.AfterCalcModel -= m_nClnt_AfterCalcModel;
            m_nClnt.OnNetworkError -= m_nClnt_OnNtwrlErr;
            m_nClnt.CanDoAction -= m_nClnt_CanDoAction;
            m_nClnt.ModelTerminated -= m_nClnt_ModelTerminated;

            _pyt_engine.AfterCalcModel -= _engine_AfterCalcModel;
            _pyt_engine.ModelTerminated -= _engine_ModelTerminated;
            _pyt_engine.OnError -= _engine_OnError;
            _pyt_engine.OnOutputDataAvailable -= _engine_OnOutputDataAvailable;
        }

        /// <summary>
        /// The first call for a parameter asks the project for its string ID and stores it in
        /// _paramsVarNameCache. Later calls for the same key return the stored string without
        /// asking the project again.
        /// </summary>
        private string GetStringIdCached(nmFileParamInfo fpi)
        {
            string s = "";
            if (_paramsVarNameCache.TryGetValue(fpi, out s))
                return s;
            s = GetStringId(fpi);
            _paramsVarNameCache.Add(fpi, s);
            return s;
        }

        private string GetStringId(nmFileParamInfo fpi)
        {
            return m_ProjInfo.GetStringID(fpi);
        }

        /// <summary>
        /// Builds the variable-name-to-slot map that RequestOutFiles passes to the Python engine.
        /// Each slot is an empty double value tagged with a RefID, taken from the first output
        /// file's parameters and then from every shared value. A shared value whose StringID equals
        /// a parameter's name makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, nmParamValue> GetPythonOutputVars(nmModelInfo nmmiItem)
        {
            var py_values_names = new Dictionary<string, nmParamValue>();
            foreach (nmFileParamInfo pr in nmmiItem.OutFiles[0].Params)
            {
                string var_name = GetStringIdCached(pr);
                var pv = new nmParamValue();
                pv.RefID = pr.ID;
                pv.Val.vt = nmVarType.Double;
                py_values_names.Add(var_name, pv);
            }
            foreach (SharedValue sv in _ps_shared_values.GetAllValues())
            {
                var pv = new nmParamValue();
                pv.RefID = sv.RefID;
                pv.Val.vt = nmVarType.Double;
                py_values_names.Add(sv.StringID, pv);
            }
            return py_values_names;
        }

        /// <summary>
        /// Input counterpart of GetPythonOutputVars. Parameters of the first input file get their
        /// current double value from the project's temporary parameters, and each shared value adds
        /// its current Value, which may have been set from an earlier Python output. Duplicate
        /// names throw from Dictionary.Add.
        /// </summary>
        private Dictionary<string, object> GetPythonInputVars(nmModelInfo nmmiItem)
        {
            var py_values_names = new Dictionary<string, object>();
            foreach (nmFileParamInfo pr in nmmiItem.InFiles[0].Params)
            {
                string var_name = GetStringIdCached(pr);
                var pv = m_ProjInfo.TmpProjInfoParamGet(pr.ID);
                py_values_names.Add(var_name, pv.Val.dbl);
            }
            foreach (SharedValue sv in _ps_shared_values.GetAllValues())
            {
                py_values_names.Add(sv.StringID, sv.Value);
            }
            return py_values_names;
        }

        /// <summary>
        /// Запрашиваем выходной файл,чтобы дождаться ответа асинхронно (в обработчике события этого-же класса m_nClnt_OnOutFileContentAvailable). 
        /// </summary>
        /// <param name="nmmiItem">Модель для запроса файла.</param>
        /// <returns>Удалось ли сформировать асинхронный запрос на получение выходного файла модели.</returns>
        public bool RequestOutFiles(nmModelInfo nmmiItem)
        {
            // Each output file is requested in turn. The embedded-Python branch and the
            // approximation case both return after the first file, so only the ordinary network
            // path requests every file. An empty OutFiles list returns true with no request.
            foreach (nmDataFileInfo nmdaCur in nmmiItem.OutFiles)
            {
                string sLocPath = (nmmiItem.ApproximationModel.Use) ? nmmiItem.ApproximationModel.OutFile : nmdaCur.LocalPath;
                if (nmmiItem.isEmbeddedNotApproximatedPython)
                {
                    // If the engine already holds output for this model and file, nothing new is
                    // requested.
                    if (_pyt_engine.ContainsOutputData(nmmiItem.ID, nmdaCur.Name))
                    {
                        return true;        // Уже кеширован после первого вызова. Не нужно начинать что-либо вычислять.
                    }
                    Dictionary<string, nmParamValue> py_values_names = GetPythonOutputVars(nmmiItem);
                    if (_pyt_engine.RequestOutputData(nmmiItem.ID, nmdaCur.Name, py_values_names))
                    {
                        return true;
                    }
                    // The condition passed with the error is !IsTerminatedState, so a failed
                    // request during a stop or abort is treated differently from one during a
                    // normal run.
                    AddToLogAssertIf("ERROR! RequestOutFiles. _pyt_engine.RequestOutputData == false. Model: " + nmmiItem.Name, !IsTerminatedState);
                    return false;
                }
                else if (!m_nClnt.RequestOutFile((int)nmmiItem.ID, sLocPath))
                {
                    AddToLogAssertIf("ERROR! RequestOutFiles. m_nClnt.RequestOutFile == false. Path: " + sLocPath, !IsTerminatedState);
                    return false;
                }

                // An approximation model has a single output file, ApproximationModel.OutFile, so
                // one request is enough.
                if (nmmiItem.ApproximationModel.Use) return true;
            }
            return true;
        }

        /// <summary>
        /// Запрашивает файлы модели, сохраняемые между прогонами (ответ приходит в обработчике события этого-же класса m_nClnt_OnOutFileContentAvailable).
        /// </summary>
        /// <param name="nmmiItem">Модель, запрос файлов которой и требуется выпонлить.</param>
        /// <returns>Был ли выполнен запрос файлов модели.</returns>
        public bool RequestSafeFiles(nmModelInfo nmmiItem)
        {
            // Выполнено ли включение файлов, необходимых для сохранения между прогонами?
            if (null == nmmiItem.SafeFiles || !nmProjInfoCls.ActiveProject.SafeFileModeIsActive)
            {
                // Это почти допустимая ситуация - констатация факта: нет "учета файлов между прогонами".
                return true;                // Ничего не делать.
            }

            if (nmmiItem.isEmbedded || nmmiItem.ApproximationModel.Use) return true;        // Файлы не нужно передавать, это встроенная или аппроксимирующая модель.

            //  Перебираем файлы для сохранения между прогоноами.
            for (int i = 0; i < nmmiItem.SafeFiles.Length; ++i)
            {
                // Запрос файла на выгрузку.
                nmModelSafeFileInfo nmmsfiCur = nmmiItem.SafeFiles[i];
                // Files that are also model outputs are skipped, because RequestOutFiles already
                // fetches them.
                if (nmmiItem.isOutFile(nmmsfiCur.Source))
                {
                    // Файл уже запрошен в плане выгрузки. Ничего не делаем...
                    continue;
                }

                // Файл не является выходным. Делаем запрос его выгрузки и выходим, если он завершился неудачно.
                if (!m_nClnt.RequestSafeFile((int)nmmiItem.ID,  nmmsfiCur.Source))
                {
                    // The first failed request ends the loop, and files already requested before
                    // it stay requested.
                    AddToLogAssertIf("ERROR! RequestSafeFiles. m_nClnt.RequestSafeFile == false. Source: " + nmmsfiCur.Source, !IsTerminatedState);
                    return false;
                }
            }

            // Все файлы запрошены - выходим.
            return true;
        }

        /// <summary>
        /// Ставим метку абнормального прогона, т.е. достигнуты граничные условия или можно пометить точку абнормальной по какой-то причине вручную.
        /// </summary>
        protected void MakeAbnormalPoint()
        {
            // The array itself is not used; only a null result counts, meaning the input
            // parameters could not all be converted.
            object[] dd = nmProjInfoHelper.TmpParamValuesToDoubleArray(m_ProjInfo, true, false);
            if (dd == null)
            {
                AddToLog("MakeAbnormalPoint error: не все in-параметры заполнены или другая ошибка.");
                return;
            }
            AddToLog("MakeAbnormalPoint: Параметры In присутствуют.");
            // Setting isAbnormal together with m_bTermAfterCalcEnd keeps IsTerminatedState false
            // for this stop reason, and isCalcIterEnd makes _engine_OnOutputDataAvailable ignore
            // the rest of this iteration.
            isAbnormal = true;
            m_bTermAfterCalcEnd = isCalcIterEnd = true;
        }

        /// <summary>
        /// Общественное объявление присутствия абнормала. Абнормал появляется сначала БЕЗ IP и ElapsedTime, затем эти поля инициализируются из другого метода.
        /// </summary>
        /// <param name="crashInfoIndex">Индекс типа абнормала.</param>
        public void MakeAbnormalPoint(int crashInfoIndex)
        {
            // The first caller's index wins. For example, a call with index 3 sets the incident's
            // index, and a later call with 5 is logged and refused. An existing incident with an
            // InfoIndex below zero is reused and given the new index.
            AddToLog(String.Format("public MakeAbnormalPoint({0}).", crashInfoIndex));
            // The lock makes the check and the assignment of the index one step, so two callers
            // can't both believe they declared the incident.
            lock (_objLock_MakeAbnormalPoint)
            {
                if (_abnormal != null && _abnormal.InfoIndex >= 0)
                {
                    AddToLog("WARNING! public MakeAbnormalPoint. " 
                        + String.Format("Случай абнормала уже инициализирован типом абнормала: '{0}', код: {1}, индекс: {2}. ",
                                                _abnormal.Info.Description, _abnormal.Info.Code, _abnormal.InfoIndex)
                        + String.Format("Попытка реинициализировать индексом {0} отклонена. ", crashInfoIndex)
                        + "Это нормально, если во время обработки обычного абнормала пользователь нажал кнопку абнормала (код NM_ERR_MODEL_USER_TIMEOUT == -14).");
                    return;
                }
                if (_abnormal == null)
                {
                    AddToLog("public MakeAbnormalPoint. Случай абнормала еще не объявлен. Объявить. Будет инициализирован IP и временем потом.");
                    _abnormal = new nmCrashIncident();
                }
                _abnormal.InfoIndex = crashInfoIndex;
                MakeAbnormalPoint();
            }
        }

        /// <summary>
        /// Метод зоны потока модели для инициализации полей в недоинициализированом режиме из публичного метода MakeAbnormalPoint(int crashInfoIndex).
        /// </summary>
        /// <param name="ip">IP-адрес вычислительного узла модели, бывшей ответственной за запуск расчета в потоке ядра.</param>
        /// <param name="modelElapsedSeconds">Затраченное время либо 0, если ничего не было инициализировано.</param>
        protected void MakeAbnormalPoint(string ip, int modelElapsedSeconds)
        {
            // This is the second step of the declaration. It completes the incident with the node
            // IP, the elapsed seconds and a UTC failure time. If the first step never ran, a fresh
            // incident is created here and left without an index.
            if (_abnormal == null)
            {
                AddToLog("WARNING! MakeAbnormalPoint. Случай абнормала еще не объявлен, хотя уже должен был пройти запрос диалога обработки абнормала и вызов public-метода MakeAbnormalPoint. Объявить.");
                _abnormal = new nmCrashIncident();
            }
            AddToLog(String.Format("MakeAbnormalPoint(ip='{0}', elapsedSeconds={1}).", ip, modelElapsedSeconds));
            _abnormal.IP = ip;
            _abnormal.ElapsedSeconds = modelElapsedSeconds;
            _abnormal.FailureTime = DateTimeExtension.NowUTC(default(DateTime));
        }

        protected void MakeAbnormalPoint(nmModelInfo m)
        {
            // A null model still records an incident, with "[ERROR IP]" and 0 seconds.
            string ip = "[ERROR IP]";
            int elapsedTime = 0;
            if (m != null)
            {
                ip = ModelAbnormalIP(m);
                elapsedTime = ModelAbnormalElapsedSeconds(m);
            }
            MakeAbnormalPoint(ip, elapsedTime);
        }

        /// <summary>
        /// Функция передачи данных задания SSH - выполняется перед вызовом SendInFile.
        /// </summary>
        /// <param name="nmmiItem">Модель, обладающая методами ssh</param>
        /// <returns>was it successful or not</returns>
        protected bool SendSSHTaskFile(nmModelInfo nmmiItem)
        {
            AddToLog("SendSSHTaskFile: start");

            /// Код конструирования XML-имени файла задачи
            String taskInputFileName = "";
            try
            {
                // Only connections in IosoConnectionModes.SSHcommand mode go on. For any other
                // mode the method returns true and sends nothing.
                IConnectionInfo connection = GetCashedConnection(nmmiItem.connectionSettingsUID);

                /// Реакция на отсутствие информации о сетевом настройке и задании скрипта вмсто выкачивания его.
                bool noConnection = true;
                bool noTaskXml = true;
                if (connection.ConnectionMode != IosoConnectionModes.SSHcommand)
                {
                    return true;
                }
                // noTaskXml becomes false only when the model lacks the csSSHXMLTask property.
                // When the property is present, v holds the task XML parsed below.
                if (!nmmiItem.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csSSHXMLTask, out var v))
                {
                    noTaskXml = false;
                }

                if (noTaskXml == false && noConnection == false)
                {
                    return true;                // Ничего делать не нужно, активность нулевая. Проект не предназначен
                    // для удаленного расчета.
                }
                if (noTaskXml == false && noConnection == true)
                {
                    // This branch is reached when the task property is missing. Models other than
                    // bash and ANSYSModelL64 get an error box and false, while those two types
                    // throw, and the catch below turns that into a rethrown Exception.
                    if (nmmiItem.ModelTypeGuid != nmModelTypeGuides.bashModel && nmmiItem.ModelTypeGuid != nmModelTypeGuides.ANSYSModelL64)
                    {
                        ShowMessageBoxErr(string.Format(nmMUI.nmMUISupport.cs_nmThreadCore_NotCompotibleSSHConnection2, nmmiItem.Name, connection.ToString()), nmMUI.nmMUISupport.nmMainCtlRunModelErrCaption);
                        return false;
                    }
                    throw new Exception("XML ssh task not found");
                }
                if (noTaskXml == true && noConnection == false)
                {
                    ShowMessageBoxErr(string.Format(nmMUI.nmMUISupport.cs_nmThreadCore_NotCompotibleSSHConnection, nmmiItem.Name, connection.ToString()), nmMUI.nmMUISupport.nmMainCtlRunModelErrCaption);
                    return false;
                }

                // An SSHcommand connection of another class fails this cast with
                // InvalidCastException, which the catch below rethrows with its message only.
                var ci = (lornetroSSHCommandConnectionInfo)connection;


                /// Код управления записью XML-имени файла задачи
                sshScriptPippeline task;
                task = sshScriptPippeline.CreateFromXmlString(v.value);
                task.ConnectionInfo = ci;
                task.CommonVariables[nmSharedConst.nmCustomPropertiesNames.csRemoteWorkPath] = nmmiItem.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csRemoteWorkPath].value.Replace("\\", "/");
                task.CommonVariables[nmSharedConst.nmCustomPropertiesNames.csCalcID] = _callIndex.ToString();
                task.CommonVariables[nmSharedConst.nmCustomPropertiesNames.csModelID] = nmmiItem.ID.ToString();
                task.CommonVariables[nmSharedConst.nmCustomPropertiesNames.csThreadID] = this.CoreNumber.ToString();
                task.CommonVariables[nmSharedConst.nmCustomPropertiesNames.csCalcThreadMode] = ProjInfo.Mode == nmProjectMode.PM_SEQUENTIAL ? "0" : "1";

                string localPath = nmmiItem.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath].value;

                // Generate list of file-transfering pairs
                task.InputFiles.Clear();
                foreach (var file in nmmiItem.InFiles)
                {
                    var taskfile = new sshFileDesc();
                    // Removing the local work path makes the path relative. For example, with the
                    // work path "D:\w", the file "D:\w\in\a.txt" becomes "\in\a.txt".
                    // String.Replace removes every occurrence, not only a leading one.
                    taskfile.localPath = file.LocalPath.Replace(localPath, "");
                    taskfile.encoding = file.Encoding;
                    task.InputFiles.Add(taskfile);
                }

                task.OutputFiles.Clear();
                foreach (var file in nmmiItem.OutFiles)
                {
                    var taskfile = new sshFileDesc();
                    taskfile.localPath = file.LocalPath.Replace(localPath, "");
                    taskfile.encoding = file.Encoding;
                    task.OutputFiles.Add(taskfile);
                }

                // Generate file name
                taskInputFileName = localPath + "\\ssh_task.xml";

                int procId = Process.GetCurrentProcess().Id;
                // The XML is encoded as Unicode bytes and sent under the model's ID as "<local
                // work path>\ssh_task.xml", alongside the model's ordinary input files. A false
                // result from the client returns false without a log entry.
                string str = task.WriteToXElement(procId).ToString();

                // Try to send file (no any actions)
                if (!m_nClnt.SendInFile((int)nmmiItem.ID, taskInputFileName,
                    nmDataConvert.StringToByteArray(str, nmFileEncoding.ENCODING_UNICODE)))
                {
                    return false;
                }
            }
            // В случае ошибки дополнить в исключении вычислительного меню.
            catch (Exception ex)
            {
                // An exception that isn't an nmException is rethrown as a plain Exception that
                // keeps only its message. An nmException is rebuilt with its code and message plus
                // the model name, its path and the task file name, which is still empty if the
                // failure came before that name was built.
                nmException nmex = ex as nmException;
                if (nmex == null)
                {
                    throw new Exception(ex.Message);
                }
                throw new nmException(nmex.Code, nmex.Message) { ModelName = nmmiItem.Name + "(" + nmmiItem.LocalPath + ")", FileName = taskInputFileName };
            }

            AddToLog("SendSSHTaskFile: end (true)");
            return true;
        }

        protected bool GetFilePathToSendInFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem, out string srcFilePath)
        {
            // A transfer file that already has data is sent as is. Otherwise a temporary copy is
            // generated under the current protocol point's Files folder.
            if (nmdfiItem.nmdfiTransferFile != null)
            {
                srcFilePath = nmdfiItem.nmdfiTransferFile.FileDataPath;
                return true;
            }
            else
            {
                string sLocPath = (nmmiItem.ApproximationModel.Use) ? nmmiItem.ApproximationModel.OutFile : nmdfiItem.LocalPath;

                AddToLog("GetFilePathToSendInFile:: before GetCurrentPointTmpFileName. Path: " + sLocPath);
                // This returns null when the protocol has no points, and it creates the target
                // directory if it is missing.
                srcFilePath = GetCurrentPointTmpFileNameAndCreateDirIfNeed(sLocPath);
                AddToLog("GetFilePathToSendInFile:: after GetCurrentPointTmpFileName. New path: " + srcFilePath);

                return m_ProjInfo.GenerateTmpToSendInFile(nmmiItem, nmdfiItem,
                                                            this.WindowOwner, m_Log,
                                                            ParamValueTruncated, srcFilePath);
            }
        }

        private bool IsTerminatedState
        {
            get
            {
                // A stop request, an immediate abort, or a stop after this calculation that isn't
                // caused by an abnormal point all count as terminated. After MakeAbnormalPoint(),
                // only the first two still make this true.
                return _bStopCalcFlag || m_pmBraker.IsAbortImmediately || (m_bTermAfterCalcEnd && !isAbnormal);
            }
        }

        protected bool SendInFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem)
        {
            string srcFilePath;
            // The file is generated before the lock is taken, so a termination that starts
            // meanwhile still leaves the generated file on disk.
            if (!GetFilePathToSendInFile(nmmiItem, nmdfiItem, out srcFilePath))
            {
                AddToLogAssertIf(@"ERROR! SendInFile. GetFilePathToSendInFile == false. Model: """ + nmmiItem.Name + @""", file: " + nmmiItem.LocalPath, !IsTerminatedState);
                return false;
            }
            lock (TerminateAllModelsLock)
            {
                // A missing client or a terminating core returns true, so the caller doesn't
                // report the unsent file as an error.
                if (null == m_nClnt)
                {
                    AddToLog("SendInFile. TerminateAllModelsLock (null == m_nClnt). " + nmdfiItem.LocalPath);
                    return true;
                }
                if (m_bIsTerm)
                {
                    AddToLog("SendInFile. TerminateAllModelsLock (m_bIsTerm). " + nmdfiItem.LocalPath);
                    return true;
                }
                AddToLog(String.Format(@"SendInFile: ""{0}"" (""{1}"")", nmdfiItem.LocalPath, srcFilePath));
                // The remote name is the approximation model's InFile or the file's own LocalPath.
                // The content always comes from srcFilePath.
                string sLocPath = (nmmiItem.ApproximationModel.Use) ? nmmiItem.ApproximationModel.InFile : nmdfiItem.LocalPath;
                if (!m_nClnt.SendInFile((int)nmmiItem.ID, sLocPath, srcFilePath))
                {
                    AddToLogAssertIf(@"ERROR! SendInFile: m_nClnt.SendInFile == false." + "\r\n" + @"Path: " + sLocPath + "\r\nSource: " + srcFilePath, !IsTerminatedState);
                    return false;
                }
            }
            if (nmdfiItem.bCopyFullFile)
            {
                // For files sent whole, the generated path is kept so that models in the same loop
                // can find the file again.
                SetCurrentPointTmpFileDataPath(nmmiItem, nmdfiItem, srcFilePath);
            }
            return true;
        }

        private void SetCurrentPointTmpFileDataPath(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem, string srcFilePath)
        {
            // With a down-level loop, the loaded-for set holds the loop's ID plus every model in
            // its LoopModels. For example, loop 7 with models 8 and 9 gives {7, 8, 9}. Without a
            // loop the set is cleared to null.
            nmdfiItem.FileDataPath = srcFilePath;
            nmModelInfo nmmiLoop = m_ProjInfo.FindDownLevelLoopForThisModel(nmmiItem.ID);
            if (nmmiLoop == null)
            {
                nmdfiItem.FileLoadedForModels = null;
                return;
            }
            nmdfiItem.FileLoadedForModels = new HashSet<uint>();
            nmdfiItem.FileLoadedForModels.Add(nmmiLoop.ID);
            // LoopModels is locked while it is copied, so the copy is taken while no other holder
            // of that lock is changing the collection.
            lock (nmmiLoop.LoopModels)
            {
                foreach (uint uint_id in nmmiLoop.LoopModels)
                {
                    nmdfiItem.FileLoadedForModels.Add(uint_id);
                }
            }
        }


        private static string GetCalcTmpRootDir(string projFilePath)
        {
            return nmShared.iosoPath.GetCalcTmpRootDir(projFilePath);
        }

        private string GetCalcTmpRootDir()
        {
            return GetCalcTmpRootDir(m_ProjInfo.ProjFilePath);
        }

        /// <summary>
        /// Можно получить null, если протокол расчета закончился (и недоступен).
        /// </summary>
        /// <returns></returns>
        private string GetCurrentPointTmpRootDir()
        {
            // The result is null when the calculation protocol has no points. Otherwise it is the
            // calculation temp root combined with the current point's unique name.
            return (m_ProjInfo.ParamStudioProtocol.Count) == 0 ? null : GetPointTmpRootDir(this.CurrentProtocolPointUniqName);
        }

        private string GetPointTmpRootDir(string protocolPointUniqName)
        {
            return Path.Combine(this.GetCalcTmpRootDir(), protocolPointUniqName);
        }

        private string GetCurrentPointSafeFilesTmpRootDir()
        {
            // This uses the safe-file temp root from nmModelSafeFileInfo rather than the
            // calculation temp root, and it is also null when the protocol is empty.
            return (m_ProjInfo.ParamStudioProtocol.Count) == 0 ? null : Path.Combine(nmModelSafeFileInfo.GetRootDirectoryTmpPath(true), this.CurrentProtocolPointUniqName);
        }

        private string GetCurrentPointFilesTmpDir()
        {
            return GetPointFilesTmpDir(GetCurrentPointTmpRootDir());
        }

        private string GetPointFilesTmpDir(string pointTmpRootDir)
        {
            if (string.IsNullOrEmpty(pointTmpRootDir)) return null;
            return Path.Combine(pointTmpRootDir, "Files");
        }

        public static string GetPointTmpFileName(string pointFilesTmpDir, string filePath)
        {
            // Если нет папки выходных файлов или исходного работчего, то выходим пустым набором
            if (string.IsNullOrEmpty(pointFilesTmpDir) || string.IsNullOrEmpty(filePath)) return null;
            // Only the parent folder name and the file name are kept. For example,
            // "C:\m\run\out.dat" under "T\P\Files" maps to "T\P\Files\run\out.dat", so two files
            // whose parent folder and file names match share one temp path.
            return Path.Combine(Path.Combine(pointFilesTmpDir,
                                             Path.GetFileName(Path.GetDirectoryName(filePath))),
                                             Path.GetFileName(filePath));
        }

        public string GetPointTmpFileName(nmProtocolPoint p, int coreNumber, string filePath)
        {
            // The point's unique name is derived from the protocol point together with the core
            // number, so each core gets its own folder for the same point.
            return GetPointTmpFileName(GetPointFilesTmpDir(GetPointTmpRootDir(
                                                               GetProtocolPointUniqName(p, coreNumber))),
                                       filePath);
        }

        private string GetCurrentPointTmpFileNameAndCreateDirIfNeed(string filePath, bool createPath = true)
        {
            // This is null when there is no current point. When createPath is false, the path is
            // returned without touching the disk.
            string tmpFileName = GetPointTmpFileName(GetCurrentPointFilesTmpDir(), filePath);
            if (string.IsNullOrEmpty(tmpFileName)) return null;
            string tmpDir = Path.GetDirectoryName(tmpFileName);
            if (!Directory.Exists(tmpDir) & createPath)
            {
                AddToLog("GetCurrentPointTmpFileName:: before Create tmp-dir: " + tmpDir);
                nmPath.DirectoryCreate(tmpDir);
                AddToLog("GetCurrentPointTmpFileName:: after Create tmp-dir");
            }
            return tmpFileName;
        }

        private string GetPointTmpFileNameAndCreateDirIfNeed(nmProtocolPoint p, int coreNumber, string filePath, bool createPath = true)
        {
            // Same as the current-point version, but for any point and core. A null from an empty
            // name stops before any directory work.
            string tmpFileName = GetPointTmpFileName(p, coreNumber, filePath);
            if (string.IsNullOrEmpty(tmpFileName)) return null;
            string tmpDir = Path.GetDirectoryName(tmpFileName);
            if (!Directory.Exists(tmpDir) & createPath)
            {
                AddToLog("GetCurrentPointTmpFileName:: before Create tmp-dir: " + tmpDir);
                nmPath.DirectoryCreate(tmpDir);
                AddToLog("GetCurrentPointTmpFileName:: after Create tmp-dir");
            }
            return tmpFileName;
        }

        private void ClearCurrentPointFilesTmpDir()
        {
            string tmpDir = GetCurrentPointFilesTmpDir();
            if (string.IsNullOrEmpty(tmpDir)) return;
            try
            {
                // The Files folder is deleted with everything in it. If that fails, the method
                // returns quietly and leaves the parent folders in place.
                if (Directory.Exists(tmpDir)) nmPath.DirectoryDelete(tmpDir, true);
            }
            catch (Exception)
            {
                return;
            }
            // After the Files folder is gone, empty parents are removed upward: first the point
            // folder, then the calculation temp root.
            if (DeleteDirIfEmpty(GetCurrentPointTmpRootDir()))
            {
                DeleteDirIfEmpty(GetCalcTmpRootDir());
            }
        }

        /// <summary>
        /// Returns false only when a file-system call throws. A missing directory, including one
        /// for a null path, or a non-empty one also returns true.
        /// </summary>
        static private bool DeleteDirIfEmpty(string dir)
        {
            // The lock is static, so the check for emptiness and the delete happen as one step
            // across all instances of this class in the process.
            lock (_lockObject_DeleteDirIfEmpty)
            {
                try
                {
                    if (Directory.Exists(dir)
                        && Directory.GetDirectories(dir).Length == 0
                        && Directory.GetFiles(dir).Length == 0)
                    {
                        nmPath.DirectoryDelete(dir, false);
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        private bool SendPythonFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem)
        {
            // The checks mirror SendInFile: a null m_nClnt or a terminating core returns true
            // without handing anything to the Python engine.
            lock (TerminateAllModelsLock)
            {
                if (null == m_nClnt)
                {
                    AddToLog("SendPythonFile. TerminateAllModelsLock (null == m_nClnt). " + nmdfiItem.LocalPath);
                    return true;
                }
                if (m_bIsTerm)
                {
                    AddToLog("SendPythonFile. TerminateAllModelsLock (m_bIsTerm). " + nmdfiItem.LocalPath);
                    return true;
                }
                AddToLog(String.Format(@"SendPythonFile: ""{0}""", nmdfiItem.LocalPath));
                var py_values_names = GetPythonInputVars(nmmiItem);

                // The input values are keyed to the engine by model ID and the file's LocalPath.
                // This is the Python counterpart of sending an input file.
                if (!_pyt_engine.SetInputData(nmmiItem.ID, nmdfiItem.LocalPath, py_values_names))
                {
                    AddToLogAssertIf("ERROR! SendPythonFile: m_nClnt.SetInputData false", !IsTerminatedState);
                    return false;
                }
            }
            return true;
        }
    }
}
