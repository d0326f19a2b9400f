using System;
namespace nmThreadCore
{
    using System.Linq;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Threading;
    using COMNtwrkHlprLibLib;
    using CalraTo;
    using nmMUI;
    using nmOptimizerLib;
    using nmProjInfo;
    using nmSharedConst;
    using nmShared;
    using System.Timers;
    using System.Windows.Forms;

    public partial class nmThreadCoreCls
    {
#if false // repeat of nmThreadCore.DelegatesAndTypes.cs
        public class CalcPointData
        {
            public AMDataIn input;
            public nmProtocolPoint p;

            public CalcPointData(nmProtocolPoint p)
            {
                this.p = p;
            }

            public CalcPointData(AMDataIn input, nmProtocolPoint p)
            {
                this.input = input;
                this.p = p;
            }
        }

        [Serializable]
        public class CacheInfo
        {
            [Serializable]
            public class Model
            {
                public uint ID;
                public string ConnectionID;
                public nmProjInfo.iosoModelCalculationState CalculationState;

                public Model()
                {
                }

                public Model(uint id, string connectionID, iosoModelCalculationState calculationState) : this()
                {
                    ID = id;
                    ConnectionID = connectionID;
                    CalculationState = calculationState;
                }
            }

            public uint CoreID;
            public int CoreNumber = -1;
            public int CallIndex = -1;
            public List<Model> Models = new List<Model>();
            private AMDataIn InData;
            private Dictionary<uint, HashSet<nmModelSafeFileInfo>> ModelSavedFiles = new Dictionary<uint, HashSet<nmModelSafeFileInfo>>();
            public nmTmpProjInfo CalcData = new nmTmpProjInfo();

            public void SaveToBinaryFile(string sFileName)
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                Stream outputStream = null;

                try 
                {
                    if (File.Exists(sFileName))
                        File.Delete(sFileName);
                    outputStream = File.Create(sFileName);
                    binaryFormatter.Serialize(outputStream, this);
                }
                catch (Exception ex)
                {
                    nmProjInfoCls.AddToLog("nmThreadCoreCls.CacheInfo.SaveToBinaryFile", ex, true);
                    throw ex;
                }
                finally
                {
                    if (outputStream != null)
                        outputStream.Close();
                }
            }

            public static CacheInfo LoadFromBinaryFile(string sFileName)
            {
                Stream restoreStream = null;

                try
                {
                    restoreStream = File.OpenRead(sFileName);
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Binder = new nmProjInfoCls.ProjFileBinder();
                    restoreStream.Position = 0;
                    CacheInfo myObject = (CacheInfo)binaryFormatter.Deserialize(restoreStream);
                    return myObject;
                }
                catch (Exception ex)
                {
                    nmProjInfoCls.AddToLog("nmThreadCoreCls.CacheInfo.LoadFromBinaryFile", ex, true);
                    throw ex;
                }
                finally
                {
                    if (restoreStream != null)
                        restoreStream.Close();
                }
            }

            public CacheInfo()
            {
                
            }

            public CacheInfo(nmThreadCoreCls parent)
            {
                this.CoreID = parent._uiCoreID;
                this.CoreNumber = parent.CoreNumber;
                foreach (nmModelInfo m in parent.m_ProjInfo.Models)
			    {
                    Models.Add(new Model(m.ID, m.connectionSettingsUID, m.CalculationState));
			    }

                this.ModelSavedFiles = parent._modelSafedFiles;

                this.InData = parent.InData; 
                this.CalcData = parent.ProjInfo.TmpProjInfo;
            }
        }

        public static ConcurrentDictionary<uint, ConcurrentDictionary<string, iosoMatchingResultCalcPoint>> ModelInputProtocolMap = new ConcurrentDictionary<uint, ConcurrentDictionary<string, iosoMatchingResultCalcPoint>>();
#endif
        public static ConcurrentDictionary<string, (DateTime setTimeOut, bool stopWait)> DisconnectedServers = new ConcurrentDictionary<string, (DateTime setTimeOut, bool stopWait)>();
#if false // repeat of nmThreadCore.DelegatesAndTypes.cs
        public static iosoModelProcessesList ModelsProcessesCurrent = null;
        public static Dictionary<int, int> ModelsNextConnections = new Dictionary<int, int>();
        private static ConcurrentDictionary<uint, SelteRexModel> _internalCalcApprModels = new ConcurrentDictionary<uint, SelteRexModel>();
        private static object _lockObject_DeleteDirIfEmpty = new object();
#endif

        #region Protected members of nmThreadCoreCls
#if false // repeat of nmThreadCoreCls.NextModelsAndErrors.cs
        private ConfirmAbnormalPointRetVals DialogConfirmAbnormalPointInternal(int iErrorCode, string sCaption, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskInfo, Dictionary<string, string> logs)
        {
            lock (objLock_DialogRunning)
            {
                lock (_objLock_MakeAbnormalPoint)  // Синхронизация оконченного отображения
                {
                    ConfirmAbnormalPointRetVals result = ConfirmAbnormalPointRetVals.Yes;
                    m_bDialogRunning = true;
                    m_pmBraker.Lock();
                    try
                    {
                        nmModelInfo pModel = m_ProjInfo.Models[sModelName];              
                        StopModelTimeTicksTracker(pModel);
                        result = RaiseOnDialogConfirmAbnormalPoint(iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo,
                            logs, ModelAbnormalIP(pModel), ModelAbnormalElapsedSeconds(pModel));
                        if (result == ConfirmAbnormalPointRetVals.Yes)
                        {
                            MakeAbnormalPoint(pModel, logs);
                        }
                    }
                    catch (Exception ex)
                    {
                        AddToLog("Ошибка при показе диалога обработки абнормалов.", ex, true);
                    }
                    finally
                    {
                        m_bDialogRunning = false;
                        m_pmBraker.UnLock();
                    }
                    return result;
                }
            }
        }

        protected ConfirmAbnormalPointRetVals DialogConfirmAbnormalPoint(int iErrorCode, string sCaption, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskInfo,
                bool bCheckEventHandlerEnabled, Dictionary<string, string> logs)
        {
            if (bCheckEventHandlerEnabled && !CalcContinues)
            {
                AddToLog("WARNING! DialogConfirmAbnormalPoint - обработка абнормала отменена (!EventHandlerEnabled). Сюда попадать не должно, должно блокироваться раньше.", false);
                return ConfirmAbnormalPointRetVals.Yes;
            }

            if (!WaitGuiCalcProtocolLoadUnlock())
            {
                return ConfirmAbnormalPointRetVals.Yes;
            }

            return DialogConfirmAbnormalPointInternal(iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, logs);
        }

        protected ConfirmAbnormalPointRetVals DialogConfirmAbnormalPoint(int iErrorCode, string sCaption, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskInfo)
        {
            return DialogConfirmAbnormalPoint(iErrorCode, sCaption, sMessage, sModelName, sFileName, sParamName, sRefPoint, sTaskInfo, true, null);
        }
#endif

        #endregion

        #region Вывод данных
#if false // repeat of nmThreadCoreCls.NextModelsAndErrors.cs
        //метод сделан открытым для использования его объектом nmThreadStudyCls
        public DialogResult ShowMessageBox(string sMsg, string sCaption, MessageBoxButtons mbiButton, MessageBoxIcon mbiIcon)
        {
            lock (objLock_DialogRunning)
            {
                DialogResult dr = DialogResult.None;
                try
                {
                    m_pmBraker.Lock();  // Блокировка флага остановки расчета
                    AddToLog(String.Format("Показ окна с сообщением.\r\nЗаголовок: {0}\r\nСообшение: {1}", sCaption, sMsg), false);
                    dr = RaiseOnShowMessageBox(sMsg, sCaption, mbiButton, mbiIcon); 
                }
                catch (Exception ex)
                {
                    AddToLog("Ошибка при показе окна с сообщением.", ex, true);
                }
                finally
                {
                    m_pmBraker.UnLock(); // Разблокировка флага остановки расчета
                }
                return dr;
            }
        }
        // метод сделан открытым для использования его объектом nmThreadStudyCls
        public DialogResult ShowMessageBox(string sMsg, string sCaption)
        {
            return ShowMessageBox(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        // метод сделан открытым для использования его объектом nmThreadStudyCls
        public DialogResult ShowMessageBoxErr(string sMsg, string sCaption)
        {
            return ShowMessageBox(sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // метод сделан открытым для использования его объектом nmThreadStudyCls
        public DialogResult ShowMessageBoxErr(string sMsg)
        {
            return ShowMessageBoxErr(sMsg, nmMUISupport.cs_nmCoreCls_ShowMessageBoxErr_Caption);
        }
#endif
        #endregion

#if false // repeat of nmThreadCore.DelegatesAndTypes.cs, nmThreadCoreCls.NextModelsAndErrors.cs
        protected bool ModelAllInParamsPresent(uint uiModelID)
        {
            if (!nmProjInfoHelper.ModelAllInParamsPresent(m_ProjInfo, uiModelID))
            {
                return false;
            }
            return RaiseOnModelAllInParamsPresent(uiModelID);
        }

        protected bool CalcContinues
        {
            get
            {
                return !_bStopCalcFlag && !m_bIsTerm && !isCalcIterEnd && !m_bTermAfterCalcEnd && !isAbnormal && !m_pmBraker.IsAbortImmediately;
            }
        }

        protected int OnNtwrlErrServerTimeout(bool bTimeout, string sIP, int iPort, string sDesc)
        {
            while (m_bIsRuning_OnNtwrlErrServerTimeout)
                nmThreadHlpr.WaitMSec(50, true);
            m_bIsRuning_OnNtwrlErrServerTimeout = true;
            try
            {
                if (bTimeout && (m_ServerTimeoutWaiting == null))
                {
                    m_ServerTimeoutWaiting = new nmServerTimeoutWaiting(5000, sIP, iPort, sDesc);

                    Thread wait = new Thread(ServerTimeoutDlgThreadFunc);
                    wait.Start();

                    return -1;
                }
                else
                {
                    if (m_ServerTimeoutWaiting != null)
                        m_ServerTimeoutWaiting.Update(bTimeout, sIP, iPort, sDesc);
                    return -1;
                }
            }
            finally
            {
                m_bIsRuning_OnNtwrlErrServerTimeout = false;
            }

        }

        protected void BreakTimeoutDlgWaiting()
        {
            if (m_ServerTimeoutWaiting != null)
                m_ServerTimeoutWaiting.Stop();
        }

        protected void ServerTimeoutDlgThreadFunc()
        {
            if (RaiseOnServerTimeout(m_ServerTimeoutWaiting))
            {
                m_pmBraker.Lock();
                RaiseOnNetworkErrorBreak(-1, (int)nmSharedConst.nmNetworkLibErrCodes.NM_NETWORK_SERVER, "");
                m_pmBraker.AbortImmediately();
            }
            m_ServerTimeoutWaiting = null;
            Application.ExitThread();

        }

        protected int OnNtwrlErrInternal(object sender, int iModelID, int iErrCode, string sErrStr)
        {
            AddToLog($"OnNtwrlErr: begin. iModelID = {iModelID}, iErrCode = {iErrCode}, sErrStr = {sErrStr}", false);
            
            nmSharedConst.nmNetworkLibErrCodes enmNtwrkErr =
                (nmSharedConst.nmNetworkLibErrCodes)iErrCode;

            if (!IsRunning)
            {
                AddToLog("OnNtwrlErr: обработка события заблокирована, поскольку расчет был остановлен (!CalcIsRunning).", false);
                return 0;
            }
            if (!CalcContinues)
            {
                bool timeOut = nmSharedConst.nmNetworkLibErrCodes.NM_NETWORK_SERVER == enmNtwrkErr || nmSharedConst.nmNetworkLibErrCodes.EC_RECEIVE_RESPONSE == enmNtwrkErr;
                if (!this.m_pmBraker.IsAbortImmediately && timeOut)
                {
                    AddToLog($"OnNtwrlErr: обработка события заблокирована (!EventHandlerEnabled), " +
                        $"НО событие серверного таймаута будет обработано, поскольку нет " +
                        $"m_pmBraker.IsAbortImmediately!", false);
                }
                else
                {
                    AddToLog("OnNtwrlErr: обработка события заблокирована (!EventHandlerEnabled).", false);
                    return 0;
                }
            }

            if (sender != m_nClnt && sender != null && !(sender is nmDirectPythonModel))
            {
                AddToLog("WARNING! OnNtwrlErr: обработка события заблокирована (sender != m_nClnt  (sender != null &&  !(sender is nmPythonModel), вероятно запоздало).", false);
                return 0;
            }

            if (!WaitGuiCalcProtocolLoadUnlock())
                return 0;

            string ip = "";
            switch (enmNtwrkErr)
            {
                case nmSharedConst.nmNetworkLibErrCodes.EC_NO_ERR:
                    AddToLog("WARNING! OnNtwrlErr: пришел код EC_NO_ERR", false);
                    break;
                case nmSharedConst.nmNetworkLibErrCodes.NM_NETWORK_MODELCRITICALERROR:
                    nmModelInfo pModel = m_ProjInfo.Models.GetItem((uint)iModelID);
                    string sErrMessage = sErrStr;
                    Dictionary<string, string> logMessages = null;
                    if (nmXMLErrorMessage.IsXMLErrorMessage(sErrStr))
                    {
                        nmXMLErrorMessage errMsg = nmXMLErrorMessage.CreateFromString(sErrStr);
                        sErrMessage = errMsg.CommonErrorMessage;
                        logMessages = errMsg.LogMessages;
                    }
                    if (sender is nmDirectPythonModel)
                    {
                        ip = string.Format(nmMUISupport.csErrBodyBegin + nmMUISupport.csModelCriticalErrorPrefix +
                            nmMUISupport.csErrAdditionalInfo + nmMUISupport.cs_nmThreadCore_ModelErr_Msg, pModel.Name, sErrMessage);
                    }
                    else
                    {
                        if (sErrMessage.IndexOf("\n \t") != -1)
                        {
                            sErrMessage = sErrMessage.Replace("\n \t", AbnormalHtmlMsgSign_i_f_m);
                            sErrMessage = AbnormalHtmlMsgSign_i_f_m + sErrMessage + AbnormalHtmlMsgSign_i_f_m;
                        }
                        ip = string.Format(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_CRITICAL_ERROR, pModel.Name, sErrMessage);
                    }

                    AddToLog(String.Format("OnNtwrlErr ({0}): {1}", enmNtwrkErr.ToString(), ip), false);
                    string sAT = nmMUISupport.nmMainCtlModelPrefixMsg + pModel.Name +
                        '(' + pModel.LocalPath + ')' + '\n' + ip;
                    var confRetVal = DialogConfirmAbnormalPoint((iErrCode),
                        nmMUISupport.csModelCriticalErrorCaption, sAT,
                         pModel.Name, null, null, null, null, false, logMessages);
                    switch (confRetVal)
                    {
                        case ConfirmAbnormalPointRetVals.Yes:
                            AddToLog("OnNtwrlErr: ConfirmAbnormalPointRetVals.Yes", false);
                            isCalcIterEnd = m_bTermAfterCalcEnd = true;
                            break;
                        case ConfirmAbnormalPointRetVals.No:
                            AddToLog("OnNtwrlErr: ConfirmAbnormalPointRetVals.No", false);
                            isCalcIterEnd = m_bTermAfterCalcEnd = true;
                            RaiseOnNetworkErrorBreak(iModelID, iErrCode, sErrStr);
                            m_pmBraker.AbortImmediately();
                            break;
                        case ConfirmAbnormalPointRetVals.Retry:
                            AddToLog("OnNtwrlErr: ConfirmAbnormalPointRetVals.Retry", false);
                            AddToLog("Model " + pModel.ID.ToString() + " [try again], "+ CoreName, false);
                            pModel.CalculationState = nmProjInfo.iosoModelCalculationState.NOT_CALCULATE;
                            break;
                    }
                    break;
                default:
                    string sModelEx = "";
                    isCalcIterEnd = nmSharedConst.nmNetworkLibErrCodes.EC_NEED_REBOOT_NETWORKCORE != enmNtwrkErr &&
                                    nmSharedConst.nmNetworkLibErrCodes.EC_MODEL_TIMEOUT != enmNtwrkErr &&
                                    nmSharedConst.nmNetworkLibErrCodes.EC_MODEL_TIMEOUT_RECREATE != enmNtwrkErr &&
                                    nmSharedConst.nmNetworkLibErrCodes.EC_CONNECT != enmNtwrkErr &&
                                    nmSharedConst.nmNetworkLibErrCodes.EC_SOCKET != enmNtwrkErr &&
                                    nmSharedConst.nmNetworkLibErrCodes.EC_NETWORKSETTINGS != enmNtwrkErr;
                    if (nmSharedConst.nmNetworkLibErrCodes.EC_NEED_REBOOT_NETWORKCORE == enmNtwrkErr ||
                        nmSharedConst.nmNetworkLibErrCodes.NM_NETWORK_SERVER == enmNtwrkErr ||
                        nmSharedConst.nmNetworkLibErrCodes.EC_RECEIVE_RESPONSE == enmNtwrkErr)
                    {
                        AddToLogAssertIf("nmThreadCoreCls.OnNtwrlErrInternal. Сюда попадать не должно. События, не идентифицируемые по ID расчетного ядра, обрабатываются в главном ядре. Код ошибки: " 
                            + ((int)enmNtwrkErr).ToString(), true);
                        sErrStr = "";
                    }
                    else
                        if ((m_ProjInfo != null) || (m_ProjInfo.Models.GetItem((uint)iModelID) != null))
                        {
                            pModel = m_ProjInfo.Models.GetItem((uint)iModelID);
                            if (pModel != null)
                                sModelEx = string.Format(nmMUISupport.csErrMdlSettings, pModel.Name, pModel.IP, pModel.Port);
                            else
                                AddToLog($"WARNING! OnNtwrlErr: не удалось найти модель по идентификатору " +
                                    $"iModelID = {iModelID}. Возможно, это сообщение не связано с конкретной моделью.", false);
                        }

                    if (nmSharedConst.nmNetworkLibErrCodes.EC_MODEL_TIMEOUT == enmNtwrkErr ||
                        nmSharedConst.nmNetworkLibErrCodes.EC_MODEL_TIMEOUT_RECREATE == enmNtwrkErr ||
                        nmSharedConst.nmNetworkLibErrCodes.EC_CONNECT == enmNtwrkErr || 
                        nmSharedConst.nmNetworkLibErrCodes.EC_SOCKET == enmNtwrkErr|| 
                        nmSharedConst.nmNetworkLibErrCodes.EC_NETWORKSETTINGS == enmNtwrkErr)
                    {
                        pModel = m_ProjInfo.Models.GetItem((uint)iModelID);
                        if (pModel != null)
                        {
                            AddToLog(String.Format("OnNtwrlErr 2: не соединиться с сервером (код: {0}). Модель: '{1}'. iModelID = {2}. ip = {3}", enmNtwrkErr, pModel.Name, iModelID, ip), false);
                            ModelConnectionsUnlockOnError(pModel.connectionSettingsUID);
                        }
                        else
                        {
                            AddToLogAssert(String.Format("OnNtwrlErr 2: не соединиться с сервером и не найти модель по идентификатору " +
                                $"iModelID = {iModelID}. Возможно, это сообщение не связано с конкретной моделью. ip = {ip}" ));
                            ModelConnectionsUnlockOnError(lornetroConnectionInfoHelper.MakeUID(sErrStr, m_ProjInfo.CPUMasterNodeDefPortVal));
                        }

                        return 0;
                    }
                    else
                        ip = ""; // неизвестная ошибка

                    if (sErrStr.IndexOf("CommonErrorMessage") != -1 && sErrStr.IndexOf("StdStreamErrorMessage") != -1)
                    {                     
                        System.Xml.Linq.XElement xe = System.Xml.Linq.XElement.Parse(sErrStr).Element("StdStreamErrorMessage");
                        xe.Element("CommonErrorMessage").Value = sModelEx;
                        ip = xe.ToString();
                    }
                    else
                    {
                        if (DisconnectedServerTimiout == iErrCode &&
                            nmXMLErrorMessage.IsXMLErrorMessage(sErrStr)) // оказывается, в этом сценарии на вывод выдается XML, а не просто сообщение 
                            sErrStr = nmXMLErrorMessage.CreateFromString(sErrStr).CommonErrorMessage;

                        ip = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(WindowOwner,
                            (nmSharedConst.nmNetworkLibErrCodes)iErrCode, sErrStr, this.m_Log) + sModelEx;
                    }
                    AddToLog(String.Format("OnNtwrlErr ({0}): {1}", enmNtwrkErr.ToString(), ip), false);
                    m_pmBraker.Lock();
                    RaiseOnNetworkErrorBreak(iModelID, iErrCode, ip);
                    m_pmBraker.AbortImmediately();

                    break;
            }
            AddToLog("OnNtwrlErr: end2, return 0", false);
            return 0;
        }

        protected bool CanWait()
        {
            bool f = IsRunning && !m_pmBraker.IsAbortImmediately;
            AddToLog($"CanDoAction ({f})", false);
            return f;
        }

        private string CurrentProtocolPointUniqName
        {
            get
            {
                try
                {
                    return GetProtocolPointUniqName(m_ProjInfo.ParamStudioProtocol[0], CoreNumber);
                }
                catch (Exception ex)
                {
                    AddToLog($"CurrentProtocolPointUniqName. ProtocolCount: {m_ProjInfo.ParamStudioProtocol.Count}, " +
                        $"CoreNumber: {CoreNumber}", ex, false);
                    return "EMPTY_" + CoreNumber.ToString();
                }
            }
        }

        private string GetProtocolPointUniqName(nmProjInfo.nmProtocolPoint p, int coreNumber)
        {
            if (p == null)
            {
                AddToLog($"ERROR! GetProtocolPointUniqName. p == null, CoreNumber: {CoreNumber}", false);
                return "EMPTY_" + coreNumber.ToString();
            }

            return nmModelSafeFileInfo.GetUniqNameByInputArr((object[])p.InParams) + "_" +
                    coreNumber.ToString() + "_" +
                    p.UniqName;
        }

        /// <summary>
        /// Если файл готов или был обработан - регистрирует информацию о нем в репозитории
        /// </summary>
        /// <param name="model"></param>
        /// <param name="fileName"></param>
        public void SafeFileCheckAndStore(nmModelInfo model, string fileName, string srcFilePath)
        {
            if (!nmProjInfoCls.ActiveProject.SafeFileModeIsActive) { return; }

            // найти файл
            string currentRootDir = GetCurrentPointSafeFilesTmpRootDir();
            
            foreach (var sf in model.SafeFiles)
            {
                if (string.Compare(sf.Source, fileName, true) == 0)
                {
                    string safeDir = Path.Combine(currentRootDir,
                        sf.Destination == null || sf.Destination.Trim().Length == 0?
                        sf.Destination: Path.GetDirectoryName(sf.Destination));
                    string dest = Path.Combine(safeDir, Path.GetFileName(sf.Destination));

                    nmPath.DirectoryCreate(safeDir);
                    if (string.Compare(srcFilePath, dest) != 0)
                    {
                        if (File.Exists(dest))
                        {
                            AddToLog(string.Format("WARNING! SafeFileCheckAndStore. Модель: '{0}', id: {1}. " +
                                "Файл-приемник уже существует. Он будет удален: '{2}'", 
                                model.Name, model.ID, dest), false);
                            try
                            {
                                File.Delete(dest);
                            }
                            catch (Exception ex)
                            {
                                AddToLog("SafeFileCheckAndStore", ex, true);
                            }
                        }
                        nmPath.FileCopy(srcFilePath, dest, false);
                    }
                    if (!_modelSafedFiles.ContainsKey(model.ID))
                    {
                        _modelSafedFiles.Add(model.ID, new HashSet<nmModelSafeFileInfo>());
                    }
                    _modelSafedFiles[model.ID].Add(sf);

                    break;
                }
            }
        }

        public static nmCPUDef CpuDefFromObject(object sender)
        {
            if (!(sender is  nmThreadCoreCls))
            { 
                return null;
            }
            return ((nmThreadCoreCls)sender).CpuDef;           
        }

        private void StartCalcPointLimitTimer()
        {
            if (m_timerCalcPointLimit == null)
            {
                m_timerCalcPointLimit = new System.Timers.Timer(1000);
                m_timerCalcPointLimit.Elapsed += new ElapsedEventHandler(m_timerCalcPointLimit_Elapsed);
            }
            m_timerModelList.Clear();
            for (int i=0; i<m_ProjInfo.Models.Count; i++)
                m_timerModelList.Add(-1);

            m_timerCalcPointLimit.Start();
        }

        private void StopCalcPointLimitTimer()
        {
            if (m_timerCalcPointLimit == null)
                return;

            m_timerCalcPointLimit.Stop();
            m_timerCalcPointLimitElapsed = 0;
            m_timerModelList.Clear();
        }

        private void ChangeModelCheckCalcTimeLimitStatus(int iID, int iStatusVal)
        {
            lock (_CheckCalcPointTimeLimitSYNC)
            {
                for (int i = 0; i < m_timerModelList.Count; i++)
                    if ((uint)(int)m_ProjInfo.Models[i].ID == iID)
                    {
                        m_timerModelList[i] = iStatusVal;
                        break;
                    }
            }
        }

        private void CheckCalcPointTimeLimit()
        {
            // Свойство Interval в классе System.Timers.Timer должно измеряться в мс. => перевожу в секунды.
            int nTimerElapsed = (int)(m_timerCalcPointLimit.Interval / 1000);
            m_timerCalcPointLimitElapsed += nTimerElapsed;
            // если запущен метод CheckCalcPointTimeLimit, нет смысла запускать его второй раз
            if (m_checkCalcPointTimeLimitIsRuning)
                return;

            lock (_CheckCalcPointTimeLimitSYNC)
            {
                m_checkCalcPointTimeLimitIsRuning = true;
                try
                {
                    for (int i = 0; i < m_timerModelList.Count; i++)
                    {
                        nmModelInfo m = m_ProjInfo.Models[i];
                        if (m.bTimeCalcTopLimit && (int)m_timerModelList[i] >= 0)
                        {
                            TimeSpan limitTS = new TimeSpan(m.Days,
                                m.Hours, m.Minutes, m.Secunds);
                            if ((int)m_timerModelList[i] > (int)limitTS.TotalSeconds - 1)
                            {
                                AddToLog("CheckCalcPointTimeLimit - break!", false);
                                StopCalcPointLimitTimer();

                                List<string> timeUnit = new List<string>();
                                if (m.Days > 0)
                                {
                                    timeUnit.Add(m.Days.ToString() + " " + nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblDay_Text);
                                }
                                if (m.Hours > 0)
                                {
                                    timeUnit.Add(m.Hours.ToString() + " " + nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblHour_Text);
                                }
                                if (m.Minutes > 0)
                                {
                                    timeUnit.Add(m.Minutes.ToString() + " " + nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblMin_Text);
                                }
                                timeUnit.Add(m.Secunds.ToString() + " " + nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblSec_Text);
                                string sMessage = string.Format(nmMUISupport.csModelUserTimeoutMsgFormat,
                                    m.Name, m.LocalPath, string.Join(" ", timeUnit.ToArray()));

                                switch (DialogConfirmAbnormalPoint(-13,
                                    nmMUISupport.csModelUserTimeoutCaption, sMessage,
                                        m.Name, null, null, null, null))
                                {
                                    case ConfirmAbnormalPointRetVals.Yes:
                                        AddToLog("CheckCalcPointTimeLimit: ConfirmAbnormalPointRetVals.Yes", false);
                                        m_bTermAfterCalcEnd = isCalcIterEnd = true;
                                        break;
                                    case ConfirmAbnormalPointRetVals.No:
                                        AddToLog("CheckCalcPointTimeLimit: ConfirmAbnormalPointRetVals.No", false);
                                        m_bTermAfterCalcEnd = isCalcIterEnd = true;
                                        m_pmBraker.AbortImmediately();
                                        break;
                                    default:
                                        AddToLogAssert("CheckCalcPointTimeLimit: ConfirmAbnormalPointRetVals.Retry. Сюда попадать не должно.");
                                        m_pmBraker.AbortImmediately();
                                        break;
                                }

                                break;
                            }
                            else
                                m_timerModelList[i] = (int)m_timerModelList[i] + nTimerElapsed;
                        }
                    }
                }
                catch (Exception)
                {
                    // При смене протокола и перезапуске многоядерного расчета иногда возникает ошибка,
                    // если ее обрабатывать, то обработка начинает бесконечно повторяться
                }
                finally
                {
                    m_checkCalcPointTimeLimitIsRuning = false;
                }
            }
        }

        private void m_timerCalcPointLimit_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!IsRunning)
            {
                AddToLog("m_timerCalcPointLimit_Elapsed: обработка события заблокирована, поскольку расчет был остановлен (!CalcIsRunning).", false);
                StopCalcPointLimitTimer();
                return;
            }

            Application.DoEvents();
            CheckCalcPointTimeLimit();
        }

        private partial class FormulaNode
        {
            FormulaNode Parent;
            private COMNtwrkHlprLibLib.MathParser _mathParser;
            public FormulaNode() : this("")
            {
            }

            public FormulaNode(string formula) : this(formula, null, -1, -1, null)
            {
            }

            public FormulaNode(string formula, FormulaNode parent, int start, int len, COMNtwrkHlprLibLib.MathParser mathParser)
            {
                _mathParser = mathParser == null ? new COMNtwrkHlprLibLib.MathParser() : mathParser;
                Parent = parent;
                Start = start;
                Len = len;                
                Formula = formula;
            }

            string _formula = "";
            public int Start = -1;
            public int Len = -1;
            public string Formula
            {
                get
                {
                    return _formula;
                }
                set
                {
                    _formula = value;
                    Parse();
                }
            }

            public List<FormulaNode> Nodes = new List<FormulaNode>();

            private void Parse()
            {
                Nodes.Clear();

                if (String.IsNullOrEmpty(_formula))
                    return;
                int count = 0;
                int startPos = -1;
                for (int i = 0; i < _formula.Length; i++)
                    switch (_formula[i])
                    {
                        case '(':
                            if (count == 0)
                                startPos = i;
                            count++;
                            break;
                        case ')':
                            count--;
                            if (count == 0)
                            {
                                int nodeLen = i - startPos - 1;
                                Nodes.Add(new FormulaNode(_formula.Substring(startPos + 1, nodeLen), this, startPos + 1, nodeLen, _mathParser));
                                startPos = -1;
                            }
                            break;
                    }
            }
        }
#endif
    }
}
