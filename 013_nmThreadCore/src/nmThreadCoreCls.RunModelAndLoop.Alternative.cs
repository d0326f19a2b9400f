using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Windows.Forms;

using nmSharedConst;
using nmShared;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmGlobalVariables;
#endif
using nmProjInfo;
using nmNetworkTools;

using nmMUI;
using static nmMUI.nmMUISupport;
using CalraTo;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using System.Collections.Generic.Extensions;
#endif
using Microsoft.Win32;

namespace nmThreadCore
{
    /// <summary>
    /// «десь будем хранить информацию о каждом вычислительном ядре
    /// </summary>
    public partial class nmThreadCoreCls
    {
#if false // repeat of nmThreadCoreCls.EnginesAndConnections.cs, nmThreadCoreCls.RunModelAndLoop.cs, nmThreadCoreCls.RunModelAndLoop.cs (there with double[] inputs)
        /// <summary>
        /// Returns 0 when connected, or in simulation, where no agent is contacted. Returns 1 when
        /// running is disabled or the core is terminating, and -1 on any error, including
        /// exceptions, which are logged.
        /// </summary>
        public int ConnectToModelServer(nmModelInfo m, bool simulation)
        {
            AddToLog("ConnectToModelServer: connect to server, ip: " + m.IP + ". Model id: " +
                m.ID.ToString() + "; name: " + m.Name + ". Core: " + CoreName, false);

            try
            {
                if (!CheckRunModelEnabled("RunNextModels (ConnectToModelServer):"))
                    return 1;
                iosoModelProcesses.ConnectionInfo ci;
                if (!ModelConnectionLock(m, out ci))
                    return 1;

                // When the connection supplies its own local folder, the model's paths are moved
                // into it. Otherwise any earlier move is undone from the project's original model
                // entry, so paths never stay pointed at another connection's folder.
                if (ci != null && ci.UseLocalPath && !string.IsNullOrEmpty(ci.LocalPath))
                {
                    // Cоздали соединение с локальным папками
                    if (!ci.LocalPath.Equals(m.LocalPath, StringComparison.InvariantCultureIgnoreCase))
                        m.ReplacePaths(Path.GetDirectoryName(ci.LocalPath), true, StringComparison.InvariantCultureIgnoreCase); 
                }
                else
                {
                    var model_orig_from_projInfo = _projInfoBase.Models[m.ID];
                    // Tаким образом пути возвращаются обратно, если они поменялись для локального файла, сер папки
                    if (m.LocalPath != model_orig_from_projInfo.LocalPath)
                        m.ReplacePaths(Path.GetDirectoryName(model_orig_from_projInfo.LocalPath), true, StringComparison.InvariantCultureIgnoreCase); 
                }

                // These parameters go to RaiseOnInitModel. The copying flag is present only when a
                // previous result for the same inputs will be reused.
                var p = new Dictionary<string, object>();
                p.Add("ConnectionSettingsUID", m.connectionSettingsUID);

                // ѕровер€ем необходимость выполнени€ расчетов моделей ("“ќчечный метод").
                if (GetMatchingPrevModelResultCalcPoint(m) != null)
                    p.Add("CopyingMatchingResultsWithoutRunning", null);

                AddToLog("ConnectToModelServer: " + m.connectionSettingsUID + ". Model id: " +
                    m.ID.ToString() + "; name: " + m.Name, false);

                // Simulation stops here, after paths and parameters are prepared but before the
                // agent is contacted and before the init event.
                if (simulation)
                {
                    AddToLog("ConnectToModelServer (simulation) ip: " + m.IP, false);
                    return 0;
                }

                // The client and the termination flag are checked inside the lock that guards
                // termination, and that lock is held for the whole connection call.
                lock (TerminateAllModelsLock)
                {
                    if (null == m_nClnt)
                        return 1;
                    if (m_bIsTerm)
                        return 1;

                    string session_id = nmSessionId.SessionFromThreadCoreId(CpuDef.SessionId, CheckCalcSessionMark);

                    IOSO_CONNECTTOMODELSERVER_REZULT ctsr = IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Ok;

                    
                    if (!m.ApproximationModel.Use)
                    {
                        if(m.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel){
                            Dictionary<string, object> p4 = new Dictionary<string, object>();
                            p4.Add(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode, m.CustomProperties.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode)?m.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csPythonSourceCode].value:null);
                            if (!_pyt_engine.Init(new nmDirectPythonModel(), m.ID, p4))
                                return -1;
                        }else{
                            // Newline-separated key=value lines handed to the agent. A non-general
                            // model manager contributes its name and its raw properties text.
                            string strIniSection = "";

                            if (!m.ModelManager.General)
                            {
                                strIniSection = "model_manager_name=" + m.ModelManager.Name + "\n";
                                if (!string.IsNullOrWhiteSpace(m.ModelManager.Properties))
                                    strIniSection += m.ModelManager.Properties;
                            }

                            {
                                nmShared.IConnectionInfo XXconnectionInfo = GetCashedConnection(m.connectionSettingsUID);
                                if (XXconnectionInfo == null)
                                {
                                    AddToLog("m.connectionSettingsUID not found. Model: " + m.Name + ", id: " + m.ID.ToString() + ". Core: " + this.CoreName, false);
                                    return -1;
                                }
                                if (XXconnectionInfo.ConnectionMode == IosoConnectionModes.Folder)
                                {
                                    if (nmModelTypeGuides.ANSYSModelW32 == m.ModelTypeGuid || nmModelTypeGuides.ANSYSModelW64 == m.ModelTypeGuid ||
                                        nmModelTypeGuides.ANSYSModelL32 == m.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == m.ModelTypeGuid)
                                    {
                                        // Определить следует ли копировать только изменённы входные файлы (с помощью "\in\#0" - дл€ ANSYS)
                                        nmDataFileInfo inFileInfo = m.InFiles.GetItem("in");
                                        bool bCopyFullFile = false;

                                        try
                                        {
                                            string s = inFileInfo.LinesCash.Lines.Line(1).Substring(4, 1);
                                            bCopyFullFile = s == "0" ? false : true;
                                        }
                                        catch{}

                                        if (bCopyFullFile)
                                        {
                                            strIniSection += "clone_copy_mode=0\n";
                                        }else{
                                            strIniSection += "clone_copy_mode=1\n";
                                        }
                                        strIniSection += "log_file_paths=logANSYS.dat;logIntModule.dat\n";
                                    }
                                }
                            }

                            if (nmModelTypeGuides.solidworks2018Model == m.ModelTypeGuid || nmModelTypeGuides.solidworks2019Model == m.ModelTypeGuid ||
                                nmModelTypeGuides.solidworks2023Model == m.ModelTypeGuid || nmModelTypeGuides.solidworks2025Model == m.ModelTypeGuid)
                                strIniSection += "log_file_paths=log.dat\n";
                            else if (nmModelTypeGuides.KOMPAS3DModel == m.ModelTypeGuid)
                                strIniSection += "log_file_paths=log.dat\n";
                            else if (nmModelTypeGuides.SiemensNXModel == m.ModelTypeGuid)
                                strIniSection += "log_file_paths=log.dat;logNXSetup.dat\n";
                            else if (nmModelTypeGuides.PYTHONModel == m.ModelTypeGuid)
                                strIniSection += "log_file_paths=log.dat\n";
                            else if (nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(m.ModelTypeGuid))
                            {
                                var lfp = nmProjInfo.iosoCAPIModelLibrary.GetLogsFileNames(m.ModelTypeGuid);
                                if (!string.IsNullOrEmpty(lfp))
                                    strIniSection += "log_file_paths=" + lfp + "\n";
                            }
                            else if (nmModelTypeGuides.bashModel == m.ModelTypeGuid || nmModelTypeGuides.ANSYSModelL64 == m.ModelTypeGuid)
                            {
                                string full_ssh_module_path = nmShared.nmGetAdditionalFilePath.GetLocalSSHIntModuleFolder();
                                // A missing SSH module folder fails the connection without a
                                // message box.
                                if (full_ssh_module_path==null || full_ssh_module_path.Length == 0)
                                    return -1;
                                if (!m.CustomProperties.ContainsKey(nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath))
                                {
                                    ShowMessageBoxErr(string.Format(cs_nmThreadCore_BadSSHLocalFolder, m.Name), nmMainCtlRunModelErrCaption);
                                    return -1;
                                }
                                string cwp = m.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath].value;
                                // LocalPath is replaced by the start script in the work folder.
                                // The script holds the SSH module path followed by the quoted
                                // "%CD%".
                                m.LocalPath = cwp + "\\" + cs_sSSHStartScriptFileName;
                                if (!string.IsNullOrWhiteSpace(cwp) && cwp.Length > 0 && Directory.Exists(cwp))
                                {
                                    string file_content = full_ssh_module_path + "\\" + cs_sSSHModuleFileName;
                                    File.WriteAllText(cwp + "\\" + cs_sSSHStartScriptFileName, file_content + " \"%CD%\"");
                                }
                                else
                                {
                                    ShowMessageBoxErr(string.Format(cs_nmThreadCore_BadSSHLocalFolder2, m.Name), nmMainCtlRunModelErrCaption);
                                    return -1;
                                }
 
                            }

                            ctsr = m_nClnt.ConnectToModelServer2(session_id, (int)m.ID,
                                        (int)nmProjInfoHelper.ExeRunTypeToExecMode(m.ExeRunType),
                                        m.LocalPath, m.RequestingFilesCount((nmProjInfoCls)m_ProjInfo), GetCashedConnection(m.connectionSettingsUID), strIniSection,
                                        m_ProjInfo.RunConditions.IgnoreSchedule);
                        }

                    }
                    else
                    {
                        // Approximation models always connect in exec mode 2 with the
                        // approximation executable, one requested file, the local connection and
                        // an empty ini section.
                        ctsr = m_nClnt.ConnectToModelServer2(session_id, (int)m.ID, 2,
                                        m.ApproximationModel.ExeFile, 1, lornetroConnectionInfoHelper.LoadLocalConnection(), "", m_ProjInfo.RunConditions.IgnoreSchedule);
                    }

                    // Only an explicit error result fails the connection. Any other result
                    // continues to the init event and the cache check.
                    if (ctsr == IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error)
                    {
                        AddToLog(string.Format("ERROR! IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error, IsTerminatedState: {0}", IsTerminatedState), false);
                        return -1;
                    }

                    RaiseOnInitModel((int)m.ID, p);

                    // The agent's cache decides the state: with an agent cache the model is marked
                    // as having nothing to calculate. Any prior state other than waiting for
                    // inputs is logged as an assert.
                    if (IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_OkCacheIsExist == ctsr)
                    {
                        // »меетс€ ранее закешированный файл в папке модели
                        AddToLog("Agent cache exists. Model: " + m.Name + ", id: " + m.ID.ToString() + ", core: " + CoreName, false);
                        if (m.CalculationState != iosoModelCalculationState.mcsNothingToCalculate)
                        {
                            AddToLog("WARNING! No client cache, but agent cached.", false);
                            AddToLogAssertIf("Model state: " + ((int)m.CalculationState).ToString(), m.CalculationState != iosoModelCalculationState.mcsWaitingForInputs);
                            m.CalculationState = iosoModelCalculationState.mcsNothingToCalculate;
                        }
                    }
                    else
                    {
                        AddToLog($"No agent cache. Model: '{m.Name}', id: {m.ID}, core: '{CoreName}', connection: '{m.connectionSettingsUID}'", false);
                        // Without an agent cache the model has to be calculated again, so the
                        // state is forced back to waiting for inputs. A retry in progress is the
                        // only expected other state. A client-side "nothing to calculate" is
                        // restarted with a warning, and anything else asserts.
                        if (m.CalculationState != iosoModelCalculationState.mcsWaitingForInputs)
                        {
                            if (iosoModelCalculationState.mcsNothingToCalculate == m.CalculationState)
                                AddToLog("WARNING! Client cached, but no agent cache. Restart model calculation.", false);
                            else if (iosoModelCalculationState.mcsRetryStarted == m.CalculationState)
                                AddToLog("Model state: " + ((int)m.CalculationState).ToString(), false);
                            else
                                AddToLogAssert("Model state: " + ((int)m.CalculationState).ToString());
                            m.CalculationState = iosoModelCalculationState.mcsWaitingForInputs;
                        }

                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                AddToLog("ConnectToModelServer.", e, true);
                return -1;
            }
 

        }
        
        private int CalcInternalApproximationModel(nmModelInfo m, double[] xVals)
        {
            XmlDocument modelXML = null;
            SelteRexModel approximatorModel = null;
            // Each approximator is loaded from XML once per model ID and then reused. The check
            // and the add happen under one lock, so two threads cannot both load it.
            lock (_internalCalcApprModels)
            {
                if (_internalCalcApprModels.ContainsKey(m.ID))
                {
                    approximatorModel = _internalCalcApprModels[m.ID];
                }
                else
                {
                    approximatorModel = new SelteRexModel();
                    modelXML = m.ApproximationModel.LoadXml();
                    approximatorModel.Load(modelXML);
                    _internalCalcApprModels.TryAdd(m.ID, approximatorModel);
                }
            }
            List<nmFileParamInfo> outParams = m.GetOutParams(false);
            nmParamValueCln outs = new nmParamValueCln(); 
            // Output values and transfer parameters are set under the lock also taken by
            // UsePrevCalcModelResultIfPossible, and only after every output succeeded. When one
            // output fails, none are stored.
            lock (OnOutFileContentAvailableLock)
            {
                for (int i = 0; i < outParams.Count; i++)
                {
                    nmFileParamInfo pi = outParams[i];
                    SelteRexModel.Algorithms.Algorithm alg = null;
                    // AlgorithmList is indexed like outParams, so output i takes the first checked
                    // and prepared algorithm of entry i.
                    foreach (KeyValuePair<string, SelteRexModel.Algorithms.Algorithm> item in (Dictionary<string, SelteRexModel.Algorithms.Algorithm>)approximatorModel.AlgorithmList[i])
                    {
                        if (item.Value.Checked && item.Value.Prepared)
                        {
                            alg = item.Value;
                            break;
                        }
                    }
                    try
                    {
                        // Mapping indices place outputs after inputs: with 3 inputs, output 0 maps
                        // through index 3 and output 1 through index 4. If no algorithm for this
                        // output is both checked and prepared, alg stays null and the call throws,
                        // which leads to the abnormal-point dialog below.
                        object outVal = approximatorModel.GetMappingObj(xVals.Length + i, alg.Calculate(xVals));

                        if (outVal is double)
                            outs.AddNew(pi.ID, (double)outVal);
                        else if (outVal is string)
                            outs.AddNew(pi.ID, (string)outVal);
                        else
                            outs.AddNew(pi.ID, outVal, nmVarType.vt_empty);
                    }
                    catch (Exception e)
                    {
                        string paramName = m_ProjInfo.ParamGetName(pi);
                        nmException nmExc = new nmException(-5, cs_nmThreadCore_ApprModelParamErr_Caption, string.Format(cs_nmThreadCore_ApprModelParamErr_Msg, paramName, csErrBodyBegin, csErrAdditionalInfoCrLf + e.Message));
                        nmExc.ModelName = m.Name;
                        nmExc.FileName = "Virtual";
                        nmExc.ParamName = paramName;
                        string sHeader = string.Format(csModelErrMessagePrefix, nmExc.ModelName, nmExc.FileName);
                        ConfirmAbnormalPointRetVals ENUM_res = DialogConfirmAbnormalPoint((nmExc.Code == (int)nmCode.nmeNoError) ? (int)nmCode.nmeNoError : nmExc.Code, nmExc.CaptionText, sHeader, nmExc.ModelName, nmExc.FileName, nmExc.ParamName, nmExc.RefPoint, null);
                        // Yes lets the point finish, marks the core to stop after the calculation
                        // ends, and returns 1. No, an unexpected Retry and unknown values abort at
                        // once and return -1.
                        switch (ENUM_res)
                        {
                            case ConfirmAbnormalPointRetVals.Yes: //continue
                                m_bTermAfterCalcEnd = true;
                                AddToLog("CalcInternalApproximationModel: ConfirmAbnormalPointRetVals.Yes", false);
                                return 1;

                            case ConfirmAbnormalPointRetVals.No: // returns no and aborts trace and subsequent running models   
                                AddToLog("CalcInternalApproximationModel: ConfirmAbnormalPointRetVals.No", false);
                                m_pmBraker.AbortImmediately();
                                return -1;

                            case ConfirmAbnormalPointRetVals.Retry: // returns retry and aborts trace and suceeding running models
                                AddToLogAssertIf("CalcInternalApproximationModel. Сюда с ConfirmAbnormalPointRetVals.Retry приходить не должно", true);
                                m_pmBraker.AbortImmediately();
                                return -1;

                            default:
                                AddToLogAssertIf("CalcInternalApproximationModel. Unknown enum element: " + ((int)ENUM_res).ToString(), true);
                                m_pmBraker.AbortImmediately();
                                return -1;
                        }

                    }
                }
                m_ProjInfo.TmpProjInfoOutParamsSetRange(outs, _callIndex);
                // ѕереносим параметры 
                m_ProjInfo.ProjTransferParamsFill(m.ID, _callIndex);
            }
            // ¬ункция которая грамотно будет вызывать собы€, после того как все файлы получены и даже скопированы и документ сохранен
            Application.DoEvents();
            // The after-calculation handler is called directly, once output values are stored,
            // because no agent reports the end of this run.
            m_nClnt_AfterCalcModel(null, (int)(m).ID);
            return 0;
        }

        private bool UsePrevCalcModelResultIfPossible(iosoMatchingResultCalcPoint srcPoint, nmModelInfo m, object[] xVals)
        {
            // Replaying relies on the current point's temporary files being kept, because the
            // transfer files below are taken from them.
            AddToLogAssertIf("UsePrevCalcModelResultIfPossible. Не должны использоваться результаты ранее рассчитанной модели при выключенном NoClearCurrentPointFilesTmpDir (не будет данных для трансфер-файлов).", !NoClearCurrentPointFilesTmpDir);
            lock (OnOutFileContentAvailableLock)
            {
                lock (_info)
                {
                    try
                    {
                        // ¬ременно сохран€ем дату запуска (старта)
                        if (_info.Models.ContainsKey(m.ID))
                        {
                            _info.Models[m.ID].Start = DateTimeExtension.NowUTC();
                            _info.Models[m.ID].SrcCalcIndex = srcPoint.cpp.CallIndex;
                        }
                        else
                        {
                            _info.Models.Add(m.ID, new nmProtocolPoint.AditionalInfo.Model(m, DateTimeExtension.NowUTC(), srcPoint.cpp.CallIndex));
                        }

                        //так как тело AdditionalInfo дл€ точки кэшируетс€, то врем€ старта и финиша будет то же самое, что и в исходной точке
                        var srcAdditionalInfo = srcPoint.cpp.Protocol.Info;
                        // Finish is start plus the source point's duration, so the replayed run
                        // shows the same length as the original. With no source info the duration
                        // is zero. If the source info lacks this model, the lookup throws and is
                        // only logged.
                        _info.Models[m.ID].Finish = srcAdditionalInfo == null ? _info.Models[m.ID].Start : _info.Models[m.ID].Start +
                                (srcAdditionalInfo.Models[m.ID].Finish - srcAdditionalInfo.Models[m.ID].Start);
                    }
                    catch (Exception exc)
                    {
                        AddToLog("UsePrevCalcModelResultIfPossible", exc, true);
                    }
                }
                List<nmFileParamInfo> outParams = m.GetOutParams(false);
                nmParamValueCln outs = new nmParamValueCln();
                var modelOutParamsMap = m_ProjInfo.GetModelParamsToProtocolMap(m, false, true);
                {
                    // ¬ыходные параметры наход€тс€ в кэше (в Protocol.OutParams) 
                    for (int i = 0; i < outParams.Count; i++)
                    {
                        // Entries of the protocol map count the inputs first, so the input count
                        // is subtracted to index into OutParams. With 4 inputs, a map entry of 6
                        // reads OutParams[2]. The loop relies on the map listing outputs in the
                        // same order as GetOutParams(false).
                        object v = (object)((object[])srcPoint.cpp.Protocol.OutParams).GetValue(modelOutParamsMap[i] - ((object[])srcPoint.cpp.Protocol.InParams).Length);
                        if (outParams[i].Format.FormatType == nmFileParamFormatType.nmffString)
                            outs.Add(new nmParamValue(outParams[i].ID, (string)v));
                        else
                            outs.Add(new nmParamValue(outParams[i].ID, Convert.ToDouble(v)));
                    }
                }
                AddToLog("UsePrevCalcModelResultIfPossible. Имитируется OnOutFileContentAvailable, будто бы приходят выходные файлы.", false);
                    AddToLog("UsePrevCalcModelResultIfPossible. Заполнить значения выходных и приемники трансферных параметров.", false);
                m_ProjInfo.TmpProjInfoOutParamsSetRange(outs, _callIndex);
                // ѕереносим параметры 
                m_ProjInfo.ProjTransferParamsFill(m.ID, _callIndex);
                AddToLog("UsePrevCalcModelResultIfPossible. Зарегистрировать источники трансфер-файлов. Model: \"" + m.Name + "\". Model path: " + m.LocalPath + "\r\n", false);
                // Full-copy input and output files are not copied. The current point is pointed at
                // the source point's temporary files instead.
                foreach (nmDataFileInfo inFile in m.InFiles)
                {
                    if (inFile.bCopyFullFile)
                    {
                        var filePrevCalcPath = GetPointTmpFileName(srcPoint.cpp.Protocol, srcPoint.CoreNumber, inFile.LocalPath);
                        AddToLog("InFile: \"" + inFile.Name + "\"; File path: " + inFile.LocalPath + "\r\n" + "File src: " + filePrevCalcPath, false);
                       SetCurrentPointTmpFileDataPath(m, inFile, filePrevCalcPath);
                    }
                }
                foreach (nmDataFileInfo outFile in m.OutFiles)
                {
                    if (outFile.bCopyFullFile)
                    {
                        var filePrevCalcPath = GetPointTmpFileName(srcPoint.cpp.Protocol, srcPoint.CoreNumber, outFile.LocalPath);
                        AddToLog("OutFile: \"" + outFile.Name + "\"; File path: " + outFile.LocalPath + "\r\n" + "File src: " + filePrevCalcPath, false);
                        SetCurrentPointTmpFileDataPath(m, outFile, filePrevCalcPath);
                    }
                }
                // Safe files are physically copied from the source point's folder. A failed copy
                // is only logged, and the file is still checked and stored.
                if (m.SafeFiles != null && m.SafeFiles.Length > 0 && nmProjInfoCls.ActiveProject.SafeFileModeIsActive)
                {
                    foreach (nmModelSafeFileInfo sfi in m.SafeFiles)
                    {
                        AddToLog("SFile src: \"" + sfi.Source + "\"; SFile dst: " + sfi.Destination + "; Model: \"" + m.Name + "\"", false);
                        string fileFromPath = GetPointTmpFileNameAndCreateDirIfNeed(srcPoint.cpp.Protocol, srcPoint.CoreNumber, sfi.Source, true);
                        string fileToPath = GetCurrentPointTmpFileNameAndCreateDirIfNeed(sfi.Source, true);
                        AddToLog("Copy from: \"" + fileFromPath + "\"\r\nCopy to: \"" + fileToPath + "\"", false);
                        try
                        {
                            nmPath.FileCopy(fileFromPath, fileToPath, true);
                        }
                        catch (Exception exc)
                        {
                            AddToLog("UsePrevCalcModelResultIfPossible. File copy error.", exc, true);
                        }
                        SafeFileCheckAndStore(m, sfi.Source, fileToPath);
                    }
                }
                // ‘ункци€ которая грамотно будет вызывать событи€, после того как все файлы получены и даже скопированы и документ сохранен
                Application.DoEvents();
                m_nClnt_AfterCalcModel(null, (int)(m).ID);
            }
            // Always returns true; failures inside are only logged.
            return true;
        }

        private object[] CollectInParamsToRunModel(nmModelInfo m)
        {
           var inParams = m_ProjInfo.CollectInParamsToRunModel(m, true);
            AddToLogAssertIf("CollectInParamsToRunModel. Базовая модель аппроксимации не может быть без входных параметров.", inParams.Count == 0 && m.ApproximationModel.Use);

            // The order follows the project's input list, and the same array is used for the reuse
            // key and for running. Empty-type values pass their object and numeric ones their
            // double. Null, NaN or infinity only raise an assert and are still passed.
            object[] res = new object[inParams.Count];
            for (int i = 0; i < inParams.Count; i++)
            {
                nmParamValue v = inParams[i];
                if (nmVarType.vt_empty == v.Val.vt)
                {
                    object vo = v.Val.obj;
                    AddToLogAssertIf($"CollectInParamsToRunModel. Значение входного параметра №{i} (id: {v.RefID}, vt: {v.Val.vt}) не заполнено или заполнено абнормалом. Модель '{m.Name}' (id: {m.ID}) не готова к запуску, но запускается.", vo == null);
                    res[i] = vo;
                }
                else
                {
                    double dbl = v.Val.dbl;
                    AddToLogAssertIf($"CollectInParamsToRunModel. Значение входного параметра №{i} (id: {v.RefID}, vt: {v.Val.vt}) не заполнено или заполнено абнормалом. Модель '{m.Name}' (id: {m.ID}) не готова к запуску, но запускается.", double.IsInfinity(dbl) || double.IsNaN(dbl));
                    res[i] = dbl;
                }                
            }
            return res;
        }

        private iosoMatchingResultCalcPoint GetMatchingPrevModelResultCalcPoint(nmModelInfo m)
        {
            if (IsSelective)
                return null;
            object[] inputs = CollectInParamsToRunModel(m);
            return GetMatchingPrevModelResultCalcPoint(m, inputs);
        }

        private iosoMatchingResultCalcPoint GetMatchingPrevModelResultCalcPoint(nmModelInfo m, object[] inputs)
        {
            if (IsSelective)
                return null;
            // Loop elements, approximation models and selective runs never reuse earlier results.
            if (m.isLoop || m.ApproximationModel.Use)
                return null;
            ConcurrentDictionary<string, iosoMatchingResultCalcPoint> modelProtocolMap;
            iosoMatchingResultCalcPoint modelMatchingPrevModelResultCalcPoint;
            // Lookup is by model ID, then by the key built from the inputs. A missing model entry
            // or a missing key means the model has to run.
            if (ModelInputProtocolMap.TryGetValue(m.ID, out modelProtocolMap) && modelProtocolMap.TryGetValue(m_ProjInfo.GetModelInputsDataKey(m, inputs), out modelMatchingPrevModelResultCalcPoint))
                return modelMatchingPrevModelResultCalcPoint;
            else
                return null;

        }

        /// <summary>
        /// Returns 1 when running is disabled or the core is terminating, -1 when a step fails, and
        /// 0 once the model has been started or a replay has been scheduled. Out-file and safe-file
        /// requests are placed before inputs are sent and before the model is started.
        /// </summary>
        private int RunModel(nmModelInfo m, object[] xVals, iosoMatchingResultCalcPoint srcPoint)
        {
            if (!CheckRunModelEnabled("RunNextModels (RunModel):"))
                return 1;
            lock (TerminateAllModelsLock)
            {
                if (null == m_nClnt)
                    return 1;
                if (m_bIsTerm)
                    return 1;
                // An embedded approximation is computed inline on this thread, inside the
                // termination lock, and its return value (0, 1 or -1) is passed through.
                if (m.isEmbeddedApproximation)
                    return CalcInternalApproximationModel(m, nmArrayHelper.ToDoubleArray(xVals));
                else if (srcPoint != null)
                {
                    AddToLog($"UsePrevCalcModelResultIfPossible. Найденно совпадение входных значений модели с ранее рассчитанными. Будет имитация расчета. ModelID: {m.ID}; CoreName: {CoreName})", false);
                    if (!CheckRunModelEnabled("UsePrevCalcModelResultIfPossible (RaiseOnRunModel):"))
                        return 1;
                    RaiseOnRunModel(m);

                    // The replay runs on its own thread and RunModel returns 0 at once, so the
                    // after-calculation event arrives later, as it would from an agent. Callers
                    // must not expect the results to be set when RunModel returns.
                    new Thread(delegate ()
                    {
                        UsePrevCalcModelResultIfPossible(srcPoint, m, xVals);
                    })
                    { Name = "UsePrevCalcModelResultIfPossible " + GetProtocolPointUniqName(srcPoint.cpp.Protocol, srcPoint.CoreNumber) + " Model: " + m.Name }.Start();
                    return 0;
                }
            }
                // The termination lock is released between steps, so each block re-checks the
                // client and the termination flag after taking the lock again. Termination can
                // happen between any two steps.
                lock (TerminateAllModelsLock)
                {
                    if (null == m_nClnt)
                        return 1;
                    if (m_bIsTerm)
                        return 1;
                    AddToLog("RunNextModels: Посылаем запросы на оут файлы", false);
                    bool bRes = RequestOutFiles(m) == true;
                    if (!bRes) return -1;
                }
                if (!CheckRunModelEnabled("RunNextModels (RequestSafeFiles):"))
                    return 1;
                if (!m.ApproximationModel.Use)
                {
                    lock (TerminateAllModelsLock)
                    {
                        if (null == m_nClnt)
                            return 1;
                        if (m_bIsTerm)
                            return 1;
                        AddToLog("RunNextModels: Посылаем запросы на сохраняемые файлы", false);
                        if (!RequestSafeFiles(m))
                            return -1;
                    }
                    if (!CheckRunModelEnabled("RunNextModels (SendInFiles):"))
                        return 1;
                    AddToLog("RunNextModels: send in files", false);
                    bool bRes = SendInFiles(m);
                    if (!bRes) return -1;
                }
                else
                {
                    if (!CheckRunModelEnabled("RunNextModels (SendInFiles):"))
                        return 1;
                    AddToLog("RunNextModels: send in files", false);
                    bool bRes = SendInFiles(m);
                    if (!bRes) return -1;
                }
                if (!m.ApproximationModel.Use)
                {
                    if (!CheckRunModelEnabled("RunNextModels (SendSSHTaskFile):"))
                        return 1;
                    bool bRes = false;
                    lock (TerminateAllModelsLock)
                    {
                        if (null == m_nClnt)
                            return 1;
                        if (m_bIsTerm)
                            return 1;
                        AddToLog("RunNextModels: Пересылаем файл ssh задания, если оно есть.", false);
                        bRes = SendSSHTaskFile(m);
                    }
                    if (!bRes) return -1;
                }

                if (!CheckRunModelEnabled("RunNextModels (RaiseOnRunModel):"))
                    return 1;
                RaiseOnRunModel(m);
                if (!CheckRunModelEnabled("RunNextModels (RunModel):"))
                    return 1;
                bool br = false;
                lock (TerminateAllModelsLock)
                {
                    if (null == m_nClnt)
                        return 1;
                    if (m_bIsTerm)
                        return 1;
                    AddToLog("RunNextModels: run model: \"" + m.LocalPath + "\"; run type: " + m.ExeRunType.ToString(),false);
                    if (!m.ApproximationModel.Use)
                    {
                        if (m.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                        {
                            br = _pyt_engine.Run(m.ID);
                        }
                        else
                        {
                            string strRunModelKeys = getModelRunKeys(m);
                            br = false;
                            try
                            {
                                // The delay is passed only when the completion uses one; otherwise
                                // 0 is passed. An exception here is logged and treated as a failed
                                // start.
                                br = m_nClnt.RunModel((int)m.ID, (int)nmProjInfoHelper.ExeRunTypeToExecMode(m.ExeRunType), m.LocalPath, strRunModelKeys,
                                                            m.ShowGUI, (int)m.Completion.Sign, m.Completion.IsDelay? m.Completion.Delay : 0);
                            }
                            catch (Exception Exc)
                            {
                                AddToLog("RunModel. m_nClnt.RunModel", Exc, true);
                            }
                        }
                    }
                    else
                    {
                        br = false;
                        try
                        {
                            // The approximation window is shown only for non-embedded models with
                            // ShowGUI, and the completion sign and delay are both zero.
                            br = m_nClnt.RunModel((int)m.ID, 2, m.ApproximationModel.ExeFile, m.ApproximationModel.RunKeys, !m.isEmbedded && m.ShowGUI, 0, 0);
                        }
                        catch (Exception Exc)
                        {
                            AddToLog("RunModel. m_nClnt.RunModel(appr)", Exc, true);
                        }
                    }
                }
                if (!br)
                    return -1;
                AddToLog("RunNextModels: succeeded finish", false);
                // Reached only after a successful start.
                ChangeModelCheckCalcTimeLimitStatus((int)m.ID, 0);
                return 0;
            }



        /// <summary>
        /// Returns 1 when running is disabled, -1 when the loop has no models, and 0 while inner
        /// models are still pending. Otherwise it returns the code of the condition check, the data
        /// store, or the next or exit step.
        /// </summary>
        private int DoLoop(nmModelInfo loopElem)
        {
            if (!CheckRunModelEnabled("DoLoop. !CheckRunModelEnabled"))
                return 1;
            ///////////////////////////// ¬ыбираем все расчитываемые внутри da-цикла модели
            Dictionary<uint, nmModelInfo> dicLoopElements = m_ProjInfo.CollectLoopModels(loopElem);
            if (!(bool)(dicLoopElements.Count > 0))
            {
                ShowMessageBoxErr(cs_nmThreadCore_NoLoopModels_Err_Msg);
                return -1;
            }
            ///////////////////////////// —мотрим нужно ли заново запускать цикл.
            ///  если все модели внутри цикла еще не выполнены, то дальнейший анализ не имеет смысла
            bool bAllLoopElementsChecked = false;
            // The loop can be decided only when every inner model is calculated, so the scan stops
            // at the first one that is not.
            foreach (KeyValuePair<uint, nmModelInfo> loopModel in dicLoopElements)
            {
                nmModelInfo mLoopModel = loopModel.Value;
                bAllLoopElementsChecked = (iosoModelCalculationState.mcsCalculated == mLoopModel.CalculationState);
                if (!bAllLoopElementsChecked)
                    break;
            }
            if (!bAllLoopElementsChecked)
                return 0; // Ќа выход, если не все внутренние модели расчитаны       

            if (!CheckRunModelEnabled("DoLoop"))
                return 1;

            // loopCallIndex comes from the condition check and is the index of the finished
            // iteration.
            int calcConditionIsSatisfied = DoLoop_CheckCondition(loopElem, out int loopCallIndex, out bool isExit, out string infoAboutConditions, out string urlDocumFormatVerif);
            if ((int)nmCode.nmeNoError != calcConditionIsSatisfied)
            {
                return calcConditionIsSatisfied;
            }
            if (!CheckRunModelEnabled("DoLoop2"))
                return 1;
            AddToLog("DoLoop: Before m_scStatus.SwitchStatusToRun", false);
            RaiseOnRunLoopElem(loopElem, infoAboutConditions, urlDocumFormatVerif, isExit);
            AddToLog("DoLoop: After m_scStatus.SwitchStatusToRun", false);
            int doLoopStoreDataRetVal = DoLoop_StoreData(loopElem, loopCallIndex, infoAboutConditions, urlDocumFormatVerif);
            if ((int)nmCode.nmeNoError != doLoopStoreDataRetVal)
            {
                return doLoopStoreDataRetVal;
            }
            ///////////////////////////// јктивируем следующую вставку	
            if (!isExit)
            {
                // ѕеред перезапуском цикла нужно очистить его внутренние перенесенные параметры. ” client эти выходные параметры буду ставитьс€ по мере вычислени€.
                ClearInternalLoopTransfers(loopElem);
                // Ќужно увеличить индекс цикла.
                int index = m_ProjInfo.SharedSynchronizedTask.InParams.IndexOf(loopElem.LoopIteratorParam.ID);
                // The inner transfers are cleared first so the next iteration fills them anew. The
                // iterator then advances, for example from 2 to 3. The new value is written as 3.0
                // into the first protocol point's inputs, at the iterator's position in the shared
                // task, and into the temporary values for this call.
                loopCallIndex++;
                ((object[])m_ProjInfo.ParamStudioProtocol[0].InParams)[index] = (double)loopCallIndex;
                m_ProjInfo.TmpProjInfoParamSetValue(loopElem.LoopIteratorParam.ID, (double)loopCallIndex, _callIndex, true);

                return DoLoop_Next(loopElem, dicLoopElements);
            }
            else
            {
                // On exit, the index of the finished iteration is passed unchanged.
                return DoLoop_Exit(loopElem, loopCallIndex);
            }
        }
#endif
    }
}
