using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using nmWinControls;
using nmMUI;
using nmRegMUIConst;  
using nmShared;
using nmSharedConst;
using nmTextView; 
using nmNetworkTools;
using nmOptimizerLib;
using iosoLog;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using calraTo;
#endif
using System.Windows.Forms;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : nmShared.InmSerializeHelperSite, ISerializable
    {



        #region Serialization

#if false // repeat of nmProjInfoCls.Serialization.cs, nmProjInfoCls.Ids.cs
        /// <summary>
        /// The demo check runs before the direction test, so it applies to both directions. A
        /// missing or unreadable value counts as not demo, and a set flag aborts with an
        /// nmException.
        /// </summary>
        bool InmSerializeHelperSite.BeforeOperation(nmShared.nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                                        StreamingContext context, System.Reflection.FieldInfo fi)
        {
            #region IsDemoVersion

            if(fi.Name == "IsDemoVersion")
            {
                try
                {
                    IsDemoVersion = (bool)info.GetValue(fi.Name, fi.FieldType);
                }
                catch (Exception)
                {
                    IsDemoVersion = false;
                }

                if (IsDemoVersion)
                {
                    throw new nmShared.nmException(-1, nmMUISupport.csErrMsg_DemoVersionProjectLoad);
                }
            }

            #endregion

            // Only reading is customised; on output every field goes through standard processing.
            if(nmShared.nmSerializeDirection.Input != enuDirection)
            {
                return false; // not processed
            }

            // Public fields are always left to standard processing; only the private fields listed
            // below are read here.
            if (fi.IsPublic)
            {
                return false; // continue standard processing
            }

            // A failed read is passed to AfterOperation so the field gets its default. True is
            // still returned, which tells the helper the field was handled.
            try
            {

                // Any other non-public field name falls through and is still reported as handled
                // without being read.
                switch (fi.Name)
                {
                    case "m_uiIdCurMaxValue":
                        m_uiIdCurMaxValue = (uint)info.GetValue(fi.Name, fi.FieldType);    
                        break;
                    case "ModelsProcesses":
                        ModelsProcesses = (iosoModelProcessesList)info.GetValue(fi.Name, fi.FieldType);
                        break;
                    case "_sharedSynchronizedTask":
                        SharedSynchronizedTask = (nmTaskInfo)info.GetValue(fi.Name, fi.FieldType);
                        break;
                }
            }
            catch (Exception ex)
            {
                ((InmSerializeHelperSite)this).AfterOperation(enuDirection, obj, info,
                                                        context, fi, ex);
            }

            return true;
        }

        /// <summary>
        /// On input, a field that failed to load is reset to its default, so projects saved before
        /// the field existed still open. The method returns false either way.
        /// </summary>
        bool InmSerializeHelperSite.AfterOperation(nmShared.nmSerializeDirection enuDirection, object obj,
                                                            SerializationInfo info,
                                                            StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            if (nmShared.nmSerializeDirection.Input != enuDirection)
            {
                return false; // not processed
            }

            if (e == null)
            {
                ///continue standard processing
                return false;
            }

            // Case labels are the stored field names, and they need not match the member they
            // reset; for example "UILayout" resets Layout. A name that is not listed keeps
            // whatever value it had before.
            switch (fi.Name)
            {
                #region FileExchangeHolder fields

                case "m_uiIdCurMaxValue":
                    m_uiIdCurMaxValue = 0;
                    break;

                #endregion



                case "_sProjStngsTreeViewExpStatus":
                    _sProjStngsTreeViewExpStatus = "";
                    break;
                case "_dKoef":
                    _dKoef = 0;
                    break;
                case "_bUseResultViewer":
                    _bUseResultViewer = false;
                    break;
                case "_sResultViewerExeName":
                    _sResultViewerExeName = "FvViewer.exe";
                    break;
                case "_sResultViewerExtName":
                    _sResultViewerExtName = "fvvis";
                    break;
                case "_sResultViewerParamString":
                    _sResultViewerParamString = "visfile={0}";
                    break;
                case "_bUseCalcPostProcessing":
                    _bUseCalcPostProcessing = false;
                    break;
                case "_sCalcPostProcessingExeName":
                    _sCalcPostProcessingExeName = "";
                    break;
                case "_sCalcPostProcessingParamString":
                    _sCalcPostProcessingParamString = "{0}";
                    break;
                case "bSaveSnapshot2Disk":
                    bSaveSnapshot2Disk = false;
                    break;
                case "bSendSnapshot2Email":
                    bSendSnapshot2Email = false;
                    break;
                case "iCreateSnapshotEveryMin":
                    iCreateSnapshotEveryMin = 10;
                    break;
                case "sSnapshotName":
                    sSnapshotName = "";
                    break;
                case "sSnapshotSaveFolder":
                    sSnapshotSaveFolder = "";
                    break;
                case "sSnapshotSendToEmail":
                    sSnapshotSendToEmail = "";
                    break;
                case "sSnapshotSendFromEmail":
                    sSnapshotSendFromEmail = "";
                    break;
                case "sSnapshotSendFromEmailPassword":
                    sSnapshotSendFromEmailPassword = "";
                    break;
                case "sSnapshotSMTPServer":
                    sSnapshotSMTPServer = "";
                    break;
                case "iSnapshotSMTPServerPort":
                    // Port 465 is the SMTP-over-SSL port, which matches SSL being on by default
                    // below.
                    iSnapshotSMTPServerPort = 465;
                    break;
                case "bSnapshotEMailUseSSL":
                    bSnapshotEMailUseSSL = true;
                    break;
                case "SnapshotType":
                    SnapshotType = nmSnapshotType.ssSOPM;
                    break;
                case "bUseExternalXSLTransormForSnapshotXMLData":
                    bUseExternalXSLTransormForSnapshotXMLData = false;
                    break;
                case "sExternalXSLFileName":
                    sExternalXSLFileName = "";
                    break;
                case "IsSnapshotProject":
                    IsSnapshotProject = false;
                    break;
                case "sSnapshotStatusXML":
                    sSnapshotStatusXML = "";
                    break;
                case "bAutoSave":
                    bAutoSave = false;
                    break;
                case "iAutoSaveEveryNum":
                    iAutoSaveEveryNum = 1;
                    break;
                case "AutoSaveDelay":
                    AutoSaveDelay = 5;
                    break;
                case "CrashInfoSettings":
                    CrashInfoSettings = new nmCrashInfoSettings();
                    break;
                case "iGUIRecivePort":
                    // The GUI receive port is placed 100 above the local client port.
                    iGUIRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort + 100;
                    break;
                case "ProgramVersion":
                    ProgramVersion = "1.0.0-1.0.1";// base version
                    break;
                // Machine-specific CPU entries from the file are replaced by one used master
                // entry. Ids are numbered before the selection so that SelectedCPU points at a
                // numbered entry.
                case "_alCPUArr":
                    // clean sys machine specific data from file!
                    _alCPUArr = new ArrayList();
                    nmCPUDef def = new nmCPUDef();
                    def.connection = lornetroTCPConnectionInfo.CreateDefault();
                    def.bUsed = true;
                    def.CPUType = nmCPUType.ctMaster;
                    _alCPUArr.Add(def);
                    ResetCPUDefIds();
                    this.SetDefaultSelectedCPU();
                    break;
                // The result depends on _alCPUArr at this point; if no entry is marked used,
                // SelectedCPU stays null.
                case "SelectedCPU":
                    SetDefaultSelectedCPU();
                    break;
                case "Mode":
                    Mode = nmProjectMode.MASTER_NODE_MODE;
                    break;
                case "CPUMasterNodeDefPortVal":
                    // clean sys machine specific data from file!
                    CPUMasterNodeDefPortVal = nmLocalServerNetMachineInfo.ciLocalMachinePort;
                    break;
                case "CPUSlaveNodeDefPortVal":
                    // clean sys machine specific data from file!
                    CPUSlaveNodeDefPortVal = nmLocalServerNetMachineInfo.ciLocalMachinePort+100;
                    break;
                case "ParamStudioTasks":
                    ParamStudioTasks = new List<nmParametricTask>();
                    // A fresh list is created first, because the required studies are added into
                    // it.
                    this.AddRequiredParametricStudiesIfNeed();
                    break;
                case "InternalVersion":
                    InternalVersion = 0;      // base version
                    break;
                case "CompatiblePreviousVersion":
                    CompatiblePreviousVersion = 0;      // base version
                    break;
                case "ParamStudioGraphSettings":
                    // Only the first graph slot is filled, with a copy of gs after it has gone
                    // through nmSerializeHelper with the current info.
                    ParamStudioGraphSettings = new iosoGraphUnionStoredSettings(false);
                    nmGraphSettings gs = new nmGraphSettings();
                    nmSerializeHelper.Serialize(gs, info, context, null);
                    ParamStudioGraphSettings.Graps[0] = gs.GetCopy();
                    break;
                case "CurrentStorageID":
                    CurrentStorageID = "";
                    break;
                case "CoresLoadMode":
                    CoresLoadMode = CoresLoadModes.Adaptive;
                    break;
                case "Connections":
                    Connections = new Dictionary<string, nmShared.IConnectionInfo>();
                    break;
                case "_bUseAlreadyCountedPoints":
                    _bUseAlreadyCountedPoints = true;
                    break;
                case "SafeFileCreateFolderPerCallIndex":
                    SafeFileCreateFolderPerCallIndex = true;
                    break;
                case "DeleteForNonPareto":
                    SafeFileDeleteForNonPareto = false;
                    break;
                case "_stringIDStorage":
                    _stringIDStorage = new Dictionary<uint, string>();
                    break;
                case "_inputStringIdCurMaxValue":
                    _inputStringIdCurMaxValue = 0;
                    break;
                case "_outputStringIdCurMaxValue":
                    _outputStringIdCurMaxValue = 0;
                    break;
                case "StoragePrivatePath":
                    StoragePrivatePath = nmGetAdditionalFilePath.GetLocalTemplatesFolder();
                    break;
                case "StoragePublicPath":
                    StoragePublicPath = "";
                    break;
                case "StatusSelectiveValues":
                    StatusSelectiveValues = new Dictionary<uint, object>();
                    break;
                case "CalcStatistics":
                    CalcStatistics = new Dictionary<uint, Dictionary<uint, ModelStatus>>();
                    break;
                case "UILayout":
                    Layout = new UILayout();
                    break;
                case "_sharedStringIdCurMaxValue":
                    _sharedStringIdCurMaxValue = 0;
                    break;
                case "_outarrStringIdCurMaxValue":
                    _outarrStringIdCurMaxValue = 0;
                    break;
                case "_ps_shared_values":
                    _ps_shared_values = new ThreadSafeSharedValueManager();
                    break;
                case "_sharedSynchronizedTask":
                    // The field is set directly, bypassing the SharedSynchronizedTask property
                    // used on read.
                    _sharedSynchronizedTask = null;
                    break;
                case "StatusSelectivePreCalc":
                    StatusSelectivePreCalc = false;
                    break;
                case "RunConditions":
                    RunConditions = new iosoRunConditions();
                    break;
               default:
                    break;
            }
            // Standard processing continues even after a default has been restored.
            return false; // continue standard processing
        }
#endif

        #endregion

        #region CPU processing
#if false // repeat of nmProjInfoCls.Ids.cs
        /// <summary>
        /// The loop does not stop at the first match, so the last used entry wins. The result is
        /// null when none is used, and _alCPUArr must not be null.
        /// </summary>
        public void SetDefaultSelectedCPU()
        {
            SelectedCPU = null;
            foreach (nmCPUDef curDef in _alCPUArr)
            {
                if (curDef.bUsed)
                {
                    this.SelectedCPU = curDef;
                }
            }

        }
        public void ResetCPUDefIds()
        {
            ResetCPUDefIds(_alCPUArr);
        }

        /// <summary>
        /// Ids are positional and 1-based, so the entry at index 0 gets 1. Renumbering after an
        /// insert or remove changes the ids of later entries. A null list is ignored.
        /// </summary>
        public static void ResetCPUDefIds(System.Collections.ArrayList alCPUArr)
        {
            if (alCPUArr == null)
            {
                return;
            }
            for (int iCurIndex = 0; iCurIndex < alCPUArr.Count; iCurIndex++)
            {
                ((nmCPUDef)alCPUArr[iCurIndex]).ID = (uint)(iCurIndex + 1);
            }
        }
#endif
        /// <summary>
        /// The method returns the list index, not the id, and -1 when the id is absent or the list
        /// is null.
        /// </summary>
        public int FindCpuDef(uint id)
        {
            if (_alCPUArr == null)
            {
                return -1;
            }
            for (int iCurIndex = 0; iCurIndex < _alCPUArr.Count; iCurIndex++)
            {
                if (id == ((nmCPUDef)_alCPUArr[iCurIndex]).ID)
                {
                    return iCurIndex;
                }
            }
            return -1;
        }
        #endregion

        #region Работа с ИД
#if false // repeat of nmProjInfoCls.Ids.cs
        // получить максимальное значение id (нумеруются с 1)
        public uint IdMaxCurrent
        {
            get { return m_uiIdCurMaxValue; }
        }

        // получить новый ID
        public uint IdNew()
        {
            // нумеруются с 1
            return ++m_uiIdCurMaxValue;
        }

        // проверка id на допустимый интервал
        public bool IdCheckBounds(uint uiID)
        {

            // Zero is never valid. Valid ids are the ordinary ids 1..max, the four fixed
            // parametric-study ids, and ids above IdParamStudioTaskBase whose offset is within
            // max. Example: with max 50 and base B, ids B+1..B+50 pass, while B itself and B+51
            // fail.
            return uiID != 0 && (uiID <= m_uiIdCurMaxValue
                                 ||
                                 IdParamStudio == uiID
                                 ||
                                 IdParamStudioRecalculation == uiID
                                 ||
                                 IdParamStudioSelective == uiID 
                                 ||
                                 IdParamStudioAllPoints == uiID
                                 ||
                                 (uiID > IdParamStudioTaskBase // выполняется для попадания в зону IdParamStudioSelectedTaskBase
                                  &&
                                  (   uiID - IdParamStudioTaskBase <= m_uiIdCurMaxValue
                                   )
                                  )
                                 );
        }
#endif

        // проверка трансфера по идентификаторам на наличие трансфера по назначению
        // задача: для трансфера "откуда" найти трансфер "куда" с параметрами,
        // указанными по принципу: Формула
        //      = Transfer.В
        //      = Transfer.В+2.Имя (источник - имя)
        //      = Transfer.Имя (источник - имя)

        //      Transfer.Имя = Формула
        //      Transfer.Имя = Transfer.В (источник - имя)
        //      Transfer.Имя2 = Transfer.Имя (источник - имя)2

        // то есть в итоге надо узнать для трансфера откуда доступен трансфер куда
        public bool TransferDestinationExistsForSource(uint idSrc)
        {
            // stopOnFirst ends the scan at the first reference, since only the count matters here.
            return (this.IdFindRefs(idSrc, true).Count > 0);
        }

        /// <summary>
        /// The result holds the ids of elements that refer to uiID. These are input files whose
        /// transfer file is uiID, transfer parameters whose RefID is uiID, and loop-back entries
        /// whose value is uiID. An id outside 1..max is logged and gives an empty set.
        /// </summary>
        public HashSet<uint> IdFindRefs(uint uiID, bool stopOnFirst = false )
        {
            HashSet<uint> result = new HashSet<uint>();

            if(0 == uiID || uiID > m_uiIdCurMaxValue)
            {
                AddToLogAssert("IdFindRefs. Элемент с таким uiID заведомо не может существовать в данном проекте, зачем сюда передавать?");
                return result;
            }

            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.InFiles)
                {
                    if (dfInfo.nmdfiTransferFile != null)
                    {
                        if (uiID == dfInfo.nmdfiTransferFile.ID)
                        {
                            result.Add(dfInfo.ID);
                            if (stopOnFirst) { return result; }
                        }
                    }
                    foreach (nmFileParamInfo param in dfInfo.Params)
                    {
                        if (nmFileParamType.Transfer == param.Type)
                        {
                            if (uiID == param.RefID)
                            {
                                result.Add(param.ID);
                                if (stopOnFirst) { return result; }
                            }
                        }

                    }
                }
                // In loop-back maps the key is the referring element and the value is the
                // referenced id.
                if ( nmModelTypeGuides.Loop == mInfo.ModelTypeGuid )
                {
                   foreach (KeyValuePair<uint, uint> lb_tp in mInfo.LoopBackTransferParams)
                   {
                       if (uiID == lb_tp.Value)
                       {
                           result.Add(lb_tp.Key);
                           if (stopOnFirst) { return result; }
                       }                   
                   }
                   foreach (KeyValuePair<uint, uint> lb_tf in mInfo.LoopBackTransferFiles)
                   {
                       if (uiID == lb_tf.Value)
                       {
                           result.Add(lb_tf.Key);
                           if (stopOnFirst) { return result; }
                       }                   
                   }

                }
            }
            return result;
        }

#if false // repeat of nmProjInfoCls.Ids.cs
        /// <summary>
        /// The result is true if any file of the model is a transfer target, or if any of its
        /// parameters or arrays has a transfer destination. A null model gives false.
        /// </summary>
        public bool CheckModelForTransfersExists(nmModelInfo nmmi)
        {
            if (null == nmmi)
            {
                return false;
            }

            foreach (nmDataFileInfo dfInfo in nmmi.OutFiles)
            {
                if (IdTransferFileExistsRef(dfInfo.ID))
                {
                    return true;
                }
                if (this.CheckDataFileInfoForTransferParamExists(dfInfo))
                {
                    return true;
                }
            }

            foreach (nmDataFileInfo dfInfo in nmmi.InFiles)
            {
                if (IdTransferFileExistsRef(dfInfo.ID))
                {
                    return true;
                }
                if (this.CheckDataFileInfoForTransferParamExists(dfInfo))
                {
                    return true;
                }
            }

            return false;
        }
#endif

        /// <summary>
        /// The result is true if mCheck owns an element on either side of any loop-back mapping.
        /// Mappings whose model cannot be found are logged and skipped.
        /// </summary>
        public bool CheckModelForLoopExists(nmModelInfo mCheck)
        {
 
            foreach (nmModelInfo mInfo in this.Models)
            {
                if (mInfo.isLoop)
                {
                    foreach (KeyValuePair<uint, uint> tp in mInfo.LoopBackTransferFiles)
                    {
                        var mFil = this.IdToModel(tp.Key);
                        if (null == mFil)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для файла-источника (id: {0}) элемента 'Цикл'", tp.Key));
                        }
                        else
                        {
                            if (mFil.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                        var mFil2 = this.IdToModel(tp.Value);
                        if (null == mFil2)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для файла-приемника (id: {0}) элемента 'Цикл'", tp.Value));
                        }
                        else
                        {
                            if (mFil2.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                    }
                    foreach (KeyValuePair<uint, uint> tp in mInfo.LoopBackTransferParams)
                    {
                        var mPrm = this.IdToModel(tp.Key);
                        if (null == mPrm)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для параметра-источника (id: {0}) элемента 'Цикл'", tp.Key));
                        }
                        else
                        {
                            if (mPrm.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                        var mPrm2 = this.IdToModel(tp.Value);
                        if (null == mPrm2)
                        {
                            AddToLogAssert(string.Format("CheckModelForLoopExists. В проекте отсутствует модель для параметра-приемника (id: {0}) элемента 'Цикл'", tp.Value));
                        }
                        else
                        {
                            if (mPrm2.ID == mCheck.ID)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

#if false // repeat of nmProjInfoCls.Ids.cs
        // проверка файла на наличие ссылок на него по трансферу
        public bool CheckDataFileInfoForTransferParamExists(nmDataFileInfo nmdfi)
        {
            if (null == nmdfi)
            {
                return false;
            }
   
            // A file that belongs to no model of the project gives false before any scan.
            if ( null == this.DataFileInfoToModelInfo(nmdfi))
            {
                return false;
            }

            foreach (nmFileParamInfo param in nmdfi.Params)
            {
                if (this.TransferDestinationExistsForSource(param.ID))
                {
                    return true;
                }
            }

            // Array ids are checked as sources too, not only parameters.
            foreach (KeyValuePair<uint, nmArrayInfo> pair in nmdfi.Arrays)
            {
                if (this.TransferDestinationExistsForSource(pair.Key))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both input and output files are scanned, and ids outside 1..max give false at once.
        /// </summary>
        public bool IdTransferFileExistsRef(uint uiID)
        {

            if (uiID == 0 || uiID > m_uiIdCurMaxValue)
            {
                return false;
            }

            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.InFiles)
                {
                    if (dfInfo.nmdfiTransferFile != null)
                    {
                        if (dfInfo.nmdfiTransferFile.ID == uiID)
                        {
                            return true;
                        }
                    }

                }

                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    if (dfInfo.nmdfiTransferFile != null)
                    {
                        if (dfInfo.nmdfiTransferFile.ID == uiID)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        public nmFileParamInfo IdToFileParam(uint uiID)
        {

            nmModelInfo nmmiTmp = null;
            nmDataFileInfo nmdfiTmp = null;
            return IdToFileParam(uiID, out nmmiTmp, out nmdfiTmp);

        }

        public nmModelInfo IdToModel(uint id)
        {
            nmProjInfoElemIndex idx = this.IdToIndex(id);
            this.AddToLogAssertIf("IdToModel: null == index", null == idx);
            return this.ModelFromIndex(idx);
        }
        public nmDataFileInfo IdToDataFile(uint id)
        {
            nmModelInfo mInfo = null;
            return this.IdToDataFile(id, out mInfo);
        }
        public nmDataFileInfo IdToDataFile(uint id, out nmModelInfo model)
        {
            nmProjInfoElemIndex idx = this.IdToIndex(id);
            model = this.ModelFromIndex(idx);
            return this.DataFileFromIndex(idx);
        }
            
        /// <summary>
        /// Within each model, output files are searched before input files and the first match
        /// wins. Both out values are null when nothing is found.
        /// </summary>
        public nmFileParamInfo IdToFileParam(uint uiID, out nmModelInfo nmmiModel, out nmDataFileInfo nmdfiFile)
        {
            nmmiModel = null;
            nmdfiFile = null;
            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    foreach (nmFileParamInfo param in dfInfo.Params)
                    {
                        if (uiID == param.ID)
                        {
                            nmmiModel = mInfo;
                            nmdfiFile = dfInfo;
                            return param;
                        }
                    }
                }
                foreach (nmDataFileInfo dfInfo in mInfo.InFiles)
                {
                    foreach (nmFileParamInfo param in dfInfo.Params)
                    {
                        if (uiID == param.ID)
                        {
                            nmmiModel = mInfo;
                            nmdfiFile = dfInfo;
                            return param;
                        }
                    }
                }
            }
            return null;
        }
#endif

        /// <summary>
        /// Only the arrays of output files are searched.
        /// </summary>
        public nmArrayInfo IdToArray(uint uiID, out nmModelInfo nmmiModel, out nmDataFileInfo nmdfiFile)
        {
            nmmiModel = null;
            nmdfiFile = null;
            nmArrayInfo rVal;
            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    if (dfInfo.Arrays.TryGetValue(uiID, out rVal))
                    {
                        nmmiModel = mInfo;
                        nmdfiFile = dfInfo;
                        return rVal;
                    }
                }
            }
            return null;
        }

      
#if false // repeat of nmProjInfoCls.Ids.cs
        // проверка, является ли объект фиктивным
        public static bool isSyntheticObj(object obj)
        {
            return obj is nmSyntheticTaskParamInfo;
        }

        /// <summary>
        /// f must belong to a model of the project, because the model lookup result is used without
        /// a check.
        /// </summary>
        public bool isOutput(nmDataFileInfo f)
        {
            return null != IdToModel(f.ID).OutFiles.GetItem(f.ID);
        }
        public static bool isOutput(nmFileParamInfo p)
        {
            return nmFileParamType.Out == p.Type;
        }
        public bool isInput(nmDataFileInfo f)
        {
            return null != IdToModel(f.ID).InFiles.GetItem(f.ID);
        }

        /// <summary>
        /// Every type other than Out counts as input, including Transfer.
        /// </summary>
        public static bool isInput(nmFileParamInfo p)
        {
            return nmFileParamType.Out != p.Type;
        }
        public bool isOutputObj(object obj)
        {
          return obj != null && ((obj is nmDataFileInfo && this.isOutput((nmDataFileInfo)obj)) ||
                                        (obj is nmFileParamInfo && isOutput((nmFileParamInfo)obj)));

        }
        public bool isInputObj(object obj)
        {
                return obj != null && ((obj is nmDataFileInfo && this.isInput((nmDataFileInfo)obj)) ||
                                            (obj is nmFileParamInfo && isInput((nmFileParamInfo)obj)));
        }

        public nmModelInfo DataFileInfoToModelInfo(nmDataFileInfo nmdfiFile)
        {
            if (null == nmdfiFile)
            {
                AddToLog("DataFileInfoToModelInfo - null param");
                return null;
            }

            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo f in mInfo.OutFiles)
                {
                    if (f.ID == nmdfiFile.ID)
                    {
                        return mInfo;
                    }
                }
                foreach (nmDataFileInfo f in mInfo.InFiles)
                {
                    if (f.ID == nmdfiFile.ID)
                    {
                        return mInfo;
                    }

                }
            }
            return null;
        }

        // функция только для использования в SynchronizeTask!!!
        public nmModelInfo DataFileInfoToModelInfo(nmDataFileInfo nmdfiFile, out nmFileType nmft)
        {
            nmft = nmFileType.Transfer;
            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo f in mInfo.OutFiles)
                {
                    if (f.ID == nmdfiFile.ID)
                    {
                        nmft = nmFileType.Out;
                        return mInfo;
                    }
                }
                foreach (nmDataFileInfo f in mInfo.InFiles)
                {
                    if (f.ID == nmdfiFile.ID)
                    {
                        nmft = nmFileType.In;
                        return mInfo;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Matching ignores case by upper-casing both names, output files are tried first, and
        /// sName must not be null.
        /// </summary>
        public nmDataFileInfo GetDataFileInfoByAliasName(string sName)
        {
            string sUPCase = sName.ToUpper();

            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    if(sUPCase.Equals(dfInfo.Name.ToUpper()))
                    {
                        return dfInfo;
                    }
                }
                
                foreach (nmDataFileInfo dfInfo in mInfo.InFiles)
                {
                    if (sUPCase.Equals(dfInfo.Name.ToUpper()))
                    {
                        return dfInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The excluded file is skipped, and so is any file that transfers from it, because those
        /// carry its name by design. Among input files only non-transfer files can clash, while
        /// output files clash whether or not they are transfers.
        /// </summary>
        public bool DataFileInfoCheckNameUnique(string sName, nmDataFileInfo nmdfiNonCheck)
        {
            string sUPCase = sName.ToUpper();

            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    if (!dfInfo.Equals(nmdfiNonCheck))
                    {
                        if (dfInfo.nmdfiTransferFile == null || 
                            !dfInfo.nmdfiTransferFile.Equals(nmdfiNonCheck))
                        {
                            if (sUPCase.Equals(dfInfo.Name.ToUpper()))
                            {
                                return false;
                            }
                        }
                    }
                }

                foreach (nmDataFileInfo dfInfo in mInfo.InFiles)
                {
                    if (!dfInfo.Equals(nmdfiNonCheck))
                    {
                        if (dfInfo.nmdfiTransferFile == null || 
                            !dfInfo.nmdfiTransferFile.Equals(nmdfiNonCheck))
                        {
                            // Input transfer files take their source's name, so they must not
                            // count as duplicates.
                            if (dfInfo.nmdfiTransferFile == null && 
                                sUPCase.Equals(dfInfo.Name.ToUpper()))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every file that transfers from the given file takes its name. A file that is itself a
        /// transfer is ignored.
        /// </summary>
        public void SetNameToTransferFilesByDataFileInfo(nmDataFileInfo nmdfiTransferFrom)
        {
            if (nmdfiTransferFrom.nmdfiTransferFile != null) // трансферы не должны ссылаться на трансферы
            {
                return;
            }

            foreach (nmModelInfo mInfo in this.Models)
            {
                foreach (nmDataFileInfo dfInfo in mInfo.OutFiles)
                {
                    if (dfInfo.nmdfiTransferFile != null)
                    {
                        if (dfInfo.nmdfiTransferFile.Equals(nmdfiTransferFrom))
                        {
                            dfInfo.Name = dfInfo.nmdfiTransferFile.Name;
                        }
                    }
                }

                foreach (nmDataFileInfo dfInfo in mInfo.InFiles)
                {
                    if (dfInfo.nmdfiTransferFile != null)
                    {
                        if (dfInfo.nmdfiTransferFile.Equals(nmdfiTransferFrom))
                        {
                            dfInfo.Name = dfInfo.nmdfiTransferFile.Name;
                        }
                    }
                }
            }

        }



        /// <summary>
        /// The RefID chain is followed until it reaches a non-transfer parameter, so every chain
        /// must end in one. When the id is not a parameter, the output array with that id supplies
        /// the name.
        /// </summary>
        public string IdToFileParamName(uint uiID)
            {
                nmFileParamInfo nmfpiParam = this.IdToFileParam(uiID);
                if (null == nmfpiParam)
                {
                    nmModelInfo nmmiModel;
                    nmDataFileInfo nmdfiFile;
                    nmArrayInfo nmaiArr = this.IdToArray(uiID, out nmmiModel, out nmdfiFile);
                    if (nmaiArr != null)
                    {
                        return nmaiArr.Name;
                    }
                    return null;
                }
                // для трасферов параметр как имя будет браться из файла-источника
                if (nmFileParamType.Transfer != nmfpiParam.Type)
                {
                    return nmfpiParam.Name;
                }
                else
                {
                    return IdToFileParamName(nmfpiParam.RefID);
                }
            }


        // получить описание параметра по его ид для случая трасферного
        // будет вне очереди браться из файла-источника
        public string IdToFileParamDesc(uint uiID)
        {
            // This follows the same chain as IdToFileParamName, but returns the description.
            nmFileParamInfo nmfpiParam = this.IdToFileParam(uiID);
            if (null == nmfpiParam)
            {
                nmModelInfo nmmiModel;
                nmDataFileInfo nmdfiFile;
                nmArrayInfo nmaiArr = this.IdToArray(uiID, out nmmiModel, out nmdfiFile);
                if (nmaiArr != null)
                {
                    return nmaiArr.Description;
                }
                return null;
            }
            // для трасферов параметр как имя будет браться из файла-источника
            if (nmFileParamType.Transfer != nmfpiParam.Type)
            {
                return nmfpiParam.Description;
            }
            else
            {
                return IdToFileParamDesc(nmfpiParam.RefID);
            }
        }
        /// <summary>
        /// Every non-string input parameter and every output parameter that lacks a string id gets
        /// one. Entries that already exist are left unchanged.
        /// </summary>
        public void SynchFileParamStringID()
        {
            List<nmFileParamInfo> parlst = new List<nmFileParamInfo>();

            foreach (nmModelInfo m in this.Models)
            {
                foreach (nmDataFileInfo f in m.InFiles)
                {
                    foreach (nmFileParamInfo par in f.Params)
                    {
                        if (nmFileParamFormatType.String != par.Format.FormatType)
                        {
                            parlst.Add(par);
                        }
                    }
                }


                foreach (nmDataFileInfo f in m.OutFiles)
                {
                    foreach (nmFileParamInfo par in f.Params)
                    {
                        parlst.Add(par);
                    }
                }
            }

            foreach (nmFileParamInfo par in parlst)
            {
                if (!this._stringIDStorage.ContainsKey(par.ID))
                {
                    this.AddNewStringID(par);
                }
            }
        }

        /// <summary>
        ///  Метод выполняет компрессию строковых id, что позволяет экономить ids и при работе с сервером иметь возможность передавать меньше данных.
        ///  Метод надо выполнять только в конструкторе редактора при подготовке поректа к запуску
        ///  В общем случае, компрессия не обязательно ведет запуск к нулевой точке
        ///  Но точно сохраняются такие свойства:
        ///         - Если входной параметр модели A имел строковый index, получим что будет иметь строковый index (и так же в обратную сторону)
        ///         - Если выходной параметр модели B имел строковый index, получим что будет иметь строковый index (и так же в обратную сторону)
        ///         
        ///  Соответсвтенно данный принцип нельзя использовать для генерации имени в буфере данных, если входы и выходы пользуются одним буфером
        ///  
        ///  Сложный момент при компресии оказался с моделией пайтона, а конкретно - в тексте исходной программы типа :
        ///    outputDictionary["stringParam84a2a8"] = inputDictionary["test88AA"]
        ///    iosoSharedCopyString(process_id,"stringParam"&j,typeDictionaryString, inDictionary )
        ///  и так далее
        ///  
        ///  Было найдено простое решение - заменить строковый идентификатор на урезанный до первых 3х символов строковый идентификатор:
        ///  
        ///     outputDictionary["stringParam"] = inputDictionary["test"]
        ///     iosoSharedCopyString(process_id,"stringParam"&j,typeDictionaryString, inDictionary )        
        ///     
        ///  Хотя в исходный текст компрессия не вносит изменения СПЕЦИАЛЬНО, чтобы не надо было заменять имена в входных параметрах, и тем самым не нарушить их значения при использовании пересылки шаблонов через буфер
        ///  
        ///  После выполнения метода необходимо произвести:
        ///   SynchronizeModels();
        ///  
        /// </summary>
        public void CompressStringID()
        {
            // The old id strings are copied aside first and the map is then emptied with both
            // counters at zero. This lets SynchronizeModels hand out ids again from the start, and
            // the copy is still there to pair each new string with the old one.
            Dictionary<uint, string> _tempDict = new Dictionary<uint,string>();

            foreach (KeyValuePair<uint, string> kvp in this._stringIDStorage)
            {
                _tempDict.Add(kvp.Key, kvp.Value);
            }
            _stringIDStorage.Clear();
            this._inputStringIdCurMaxValue = 0;
            this._outputStringIdCurMaxValue = 0;

            this.SynchronizeModels();

            try
            {
                Dictionary<string, string> _repView = new Dictionary<string, string>();
                // Only ids whose first character is unchanged go into the old-to-new map. If a new
                // id has no old entry, or two ids share the same old string, an exception is
                // thrown. The catch then shows the message, and by that point _stringIDStorage is
                // already rebuilt while some sources may be unchanged.
                foreach (uint sui in this._stringIDStorage.Keys)
                {
                    if (_tempDict[sui][0] == this._stringIDStorage[sui][0])
                    {
                        _repView.ContainsKey(_tempDict[sui]);
                        _repView.Add(_tempDict[sui], this._stringIDStorage[sui]);
                    }
                }

                // Only Python and IronPython source text gets its ids replaced.
                foreach (nmModelInfo mInfo in this.Models)
                {
                    if (mInfo.ModelTypeGuid == nmModelTypeGuides.PYTHONModel ||
                       mInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                    {
                        nmModelInfo.CustomProperty cp;
                        if (mInfo.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceCode,out cp))
                        {
                            cp.value = this.ReplaceIDInPythonSRC(cp.value, _repView);
                        }
                    }

                }


                // Only dependent input formulas and synthetic parameter formulas are rewritten.
                foreach (nmTaskInfo tInfo in this.Tasks)
                {
                    foreach (nmInTaskParamInfo prm in tInfo.InParams)
                    {
                        if (nmInTaskParamType.Dependent == prm.Type)
                        {
                            prm.Formula = this.ReplaceIDInFormula(prm.Formula, _repView);
                        }
                    }

                    foreach (nmSyntheticTaskParamInfo sprm in tInfo.SyntheticParams)
                    {
                        sprm.Formula = this.ReplaceIDInFormula(sprm.Formula, _repView);
                    }

                }
                

            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Требуется ручная коррекция индексов в исходных файлах питона и форумалах задач.");
            }

        }


        /// <summary>
        /// Both loops run backwards so that RemoveAt does not shift items not yet visited. An input
        /// task parameter is kept only if it refers to a non-transfer input file parameter.
        /// </summary>
        private void SynchRemoveOldParamStage()
        {
            foreach (nmTaskInfo t in this.Tasks)
            {
                for (int i = t.InParams.Count - 1; i >= 0; i--)
                {
                    nmInTaskParamInfo nmprmInfo =  t.InParams.Item(i);
                    bool exist = false;
                    foreach (nmModelInfo m in this.Models)
                    {
                        foreach (nmDataFileInfo f in m.InFiles)
                        {
                             nmFileParamInfo projPrm = f.Params.GetItem(nmprmInfo.RefID);
                             if (projPrm != null)
                             {
                                // A transfer parameter takes its value from its source, so it
                                // cannot be a task variable.
                                exist = (nmFileParamType.Transfer != projPrm.Type);  // надо оставлять только непереданные параметры
                                break;
                             }
                        }
                    }
                    if (!exist)
                    {
                        t.InParams.RemoveAt(i);
                    }
                }

                for (int i = t.OutParams.Count - 1; i >= 0; i--)
                {
                    nmOutTaskParamInfo nmprmInfo = t.OutParams.Item(i);
                    bool exist = false;
                    foreach (nmModelInfo m in this.Models)
                    {
                        foreach (nmDataFileInfo f in m.OutFiles)
                        {
                             if (null != f.Params.GetItem(nmprmInfo.RefID))
                             {
                                exist = true;
                                break;
                             }
                        }
                    }
                    if (!exist)
                    {
                        t.OutParams.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive. Input transfer and string-format parameters are
        /// skipped, while all output parameters are eligible.
        /// </summary>
        public nmFileParamInfo GetParamByName(string sParamName)
        {
            foreach (nmModelInfo m in this.Models)
            {
                foreach (nmDataFileInfo f in m.InFiles)
                {
                    foreach (nmFileParamInfo prm in f.Params)
                    {
                        if ((nmFileParamType.Transfer != prm.Type) && 
                            (nmFileParamFormatType.String != prm.Format.FormatType) &&
                            prm.Name == sParamName)
                        {
                            return prm;
                        }
                    }
                }

                foreach (nmDataFileInfo f in m.OutFiles)
                {
                    foreach (nmFileParamInfo prm in f.Params)
                    {
                        if (prm.Name == sParamName)
                        {
                            return prm;
                        }
                    }
                }
            }
            return null;
        }
#endif



#if false // repeat of nmProjInfoCls.Ids.cs (SynchronizeTask in this version's form)
        /// <summary>
        /// Both task collections are rebuilt from the project, each sized by the given count. A
        /// task parameter is reused only when its RefID still matches a project parameter; any
        /// other is dropped when the new collections replace the old ones.
        /// </summary>
        public nmTaskInfo.CheckProtocolParamsResult SynchronizeTask(nmTaskInfo nmti, int iInParamsCount, int iOutParamsCount, bool resetPredefinedValue = true)
        {
            ///for logic optimize - reset cache dictionary
            nmti._StringIDIndexCache = new ConcurrentDictionary<string, int>();

            nmInTaskParamInfoCln nmInParams = new nmInTaskParamInfoCln();
            nmInParams.CreateEmptyElemCollection(iInParamsCount);
            nmOutTaskParamInfoCln nmOutParams = new nmOutTaskParamInfoCln();
            nmOutParams.CreateEmptyElemCollection(iOutParamsCount);

            foreach (nmModelInfo nmmi in this.Models)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                    {
                        if (nmFileParamType.Transfer != nmfpi.Type &&
                            nmFileParamFormatType.String != nmfpi.Format.FormatType)
                        {
                            nmInTaskParamInfo nmprmInfo = nmti.InParams.Item(nmfpi.ID);
                            if (null == nmprmInfo)
                            {
                                nmprmInfo = new nmInTaskParamInfo();
                                nmprmInfo.RefID = nmfpi.ID;
                                nmprmInfo.Type = nmInTaskParamType.Independent;
                                nmprmInfo.Formula = "";
                                // A failure to apply the predefined value is logged and swallowed,
                                // so one bad parameter does not stop the whole synchronization.
                                if (resetPredefinedValue) { try { this.ResetPredefinedValue(nmprmInfo, false, true); } catch(Exception ex) { AddToLog("ResetPredefinedValue", ex, true); } }
                            }
                            // The slot comes from the parameter's place in the project, not from
                            // loop order. iInParamsCount must be large enough to hold every index
                            // returned here, and the same holds for iOutParamsCount with output
                            // parameters.
                            int idx = nmTaskParamHelper.GetInputParamProjectIndexByInputParamTaskIndex(this, nmfpi.ID);
                            nmInParams.SetItem(idx, nmprmInfo);
                        }
                    }
                }

                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    foreach (nmFileParamInfo nmfpi in nmdfi.Params)
                    {
                        nmOutTaskParamInfo nmprmInfo = nmti.OutParams.Item(nmfpi.ID);
                        if (null == nmprmInfo)
                        {
                            nmprmInfo = new nmOutTaskParamInfo();
                            nmprmInfo.RefID = nmfpi.ID;
                            nmprmInfo.Type = nmOutTaskParamType.Uncontrolled;
                            nmprmInfo.LimitType = nmOutTaskParamLimitType.Unlimited;
                            nmprmInfo.Constraint = "";
                        }
                        int idx = nmTaskParamHelper.GetOutputParamProjectIndexByOutputParamTaskIndex(this, nmfpi.ID);
                        nmOutParams.SetItem(idx, nmprmInfo);
                    }
                }
            }

            nmti.InParams = nmInParams;
            nmti.OutParams = nmOutParams;

            // On any result other than Ok, the error is shown and all protocols are cleared. The
            // result is returned in either case.
            nmTaskInfo.CheckProtocolParamsResult res = nmti.CheckProtocolParams();
            if (nmTaskInfo.CheckProtocolParamsResult.Ok != res)
            {
                nmWinControls.nmMessageBox.ShowError(string.Format(nmMUI.nmMUISupport.csCriticalErrorNeedClearProtocols, res, nmti.Name), nmMUI.nmMUISupport.csCriticalErrorCaption);
                this.ClearProtocols();
            }

            return res;
        }
#endif
        #endregion
    }

}
