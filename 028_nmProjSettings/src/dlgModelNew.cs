/*
 * Builds the dialog for creating a new model. The constructor collects the seventeen built-in
 * model-type items from lvModelTypes by fixed index, then captions them and tags each with its
 * type GUID. It then removes twelve of them from the view and lets the model library merge its own
 * entries in. Lists that depend on a network connection (model managers, available model types) go
 * through a per-connection cache: a cached packet first, then a UDP request, then either an
 * asynchronous TCP request that the timer follows or a blocking TCP request. A second
 * per-connection dictionary remembers whether the last lookup succeeded over UDP or TCP or failed.
 * A failed connection is then answered with a synthesized timeout packet and the network is not
 * contacted again. The TCP paths use _tcpAsyncRequest, which only the parameterized constructors
 * assign.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using nmShared;
using nmMUI;
using static nmMUI.nmMUISupport;

namespace nmProjSettings
{
    public partial class dlgModelNew : nmWinControls.nmForm
    {
        private Button pbCancel;
        private Button pbOk;
        private ToolTip toolTip;
        private HelpProvider helpProvider;
        private nmWinControls.NetFolderBrowser netFolderBrowser;
        private Panel pnlModelProterties;
        private CheckBox rbCopyAllFiles;
        private Button pbBrowseFromNet;
        private NumericUpDown nudSec;
        private Label lblSec;
        private NumericUpDown nudMin;
        private Label lblMin;
        private NumericUpDown nudHour;
        private Label lblHour;
        private NumericUpDown nudDay;
        private Label lblDay;
        private ComboBox cmbModelExeRunType;
        private TextBox dfModelRunKeys;
        private TextBox dfModelLocalPath;
        private TextBox dfModelPort;
        private TextBox dfModelIP;
        private TextBox dfModelDesc;
        private TextBox dfModelName;
        private Button pbLocalReset;
        private Button pbLocalPath;
        private Label lblLocalPath;
        private Label label1;
        private Label lblModelDesc;
        private Label lblModelName;
        private CheckBox rbTimeCalcTopLimit;
        private CheckBox rbShowGUI;
        private Label lblModelRunKeys;
        private Label lblModelExeRunType;
        private Panel pnlMain;
        private Panel pnlModelType;
        private Label label7;
        private ListView lvModelTypes;
        private GroupBox groupBox1;
        private Button pbAdditional;
        private ComboBox cbModelSubType;
        private Button pbLoadProfile;
        private Button pbSaveProfile;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private GroupBox gbxConnection;
        private Button pbDnotUseLocator;
        private System.ComponentModel.IContainer components;
        private Button pbModelManualNetSettings;
        private RadioButton rbOs;
        private RadioButton rbLocator;
        private RadioButton rbManual;
        private Panel pnlShowOnlyAvailable;
        private CheckBox cbShowOnlyAvailable;
        private TextBox dfApproximationModel;
        private Button pbSelectApproximationModel;
        private CheckBox rbUseApproximationModel;
        private Button pbModelManagement;
        private ComboBox cmbModelManagement;
        private Label lblModelManagement;
        private Label lblConnection;
        private Label label8;
        private ComboBox cmbConnection;
        private Button pbNewConnection;
        private Button pbDeleteConnection;
        private ImageList imageList1;
        private Button pbEditConnection;
        private Timer timerNetworkDataGet;
        private nmWinControls.lornetroLinkLabel link2ConnectionEditor;
        private GroupBox gbSSHmodeFolders;
        private Label lblLocalFolder;
        private Button pbBrowseLocalFolder;
        private TextBox tbLocalWorkDir;
        private Label lblRemoteFolder;
        private Button pbBrowseSSHremoteFolder;
        private TextBox tbRemoteWorkDir;
        private CheckBox cbCopyLocal2Remote;
        private Button pbSSHJobFromTemplate;
        private Button pbNewSSHJob;
        private Label lblScenarioName;
        private TextBox tbSSHJobName;
        private GroupBox gbWorkFolders;
        private Button pbDeployLocalModel;
        private PictureBox picRemoteFolderHint;
        private ImageList ilSSHStatus;
        private PictureBox picLocalFolderHint;
        private PictureBox picBoxTimeHint;
        private PictureBox picHintWarning;
        private Label lblWarningMessage;
        private PictureBox picBoxFixConnectionHint;
        private Panel pnlAdditional;
        /// <summary>
        /// Connections keyed by string, filled by the constructor with the default local list from
        /// lornetroConnectionInfoHelper.
        /// </summary>
        private Dictionary<string, IConnectionInfo> _LocalConnections;
        private TextBox dfWorkPath;
        private Button pbWorkPath;
        private CheckBox rbWorkPath;
        private Label pnlPythonHelp;
        private CheckBox chbxApproximationModelMode;
        private TextBox tbOpenPath;
        private Label label9;
        private Button pbOpenPath;

        /// <summary>
        /// Режим отображения PROSim
        /// </summary>
        public nmSharedConst.nmProjectMode ProjMode = nmSharedConst.nmProjectMode.pmProSim;
        private bool _ShowModelTypeSelectUI = true;
        private nmShared.nmModelDividerType _dividerType = nmShared.nmModelDividerType.PathSlash;
        public nmProjInfo.nmModelCompletion _Completion = new nmProjInfo.nmModelCompletion();
        /// <summary>
        /// Индексы элементов в списке типов моделей 
        /// </summary>
        private const int indx_Standart = 0;        
        /// <summary>
        /// These positions must match the order in which InitializeComponent puts the items into
        /// lvModelTypes, because the constructor reads lvModelTypes.Items by them before anything
        /// is removed. Afterwards they index _standartItems, which keeps that original order even
        /// when items leave the view.
        /// </summary>
        private const int indx_Bash = 1;
        private const int indx_AllSW = 2;
        private const int indx_NX = 3;
        private const int indx_Creo = 4;
        private const int indx_KOMPAS = 5;
        private const int indx_FlowVision = 6;
        private const int indx_ANSYS = 7;
        private const int indx_ANSYSLinux = 8;
        private const int indx_Flow3D = 9;
        private const int indx_Excel = 10;
        private const int indx_Mathcad = 11;
        private const int indx_Matlab = 12;
        private const int indx_Loop = 13;
        private const int indx_IronPython = 14;
        private const int indx_Python = 15;
        private const int indx_ConnectionAPI = 16;

        /// <summary>
        /// Descriptions and executable or script file names, initialised from the constants brought
        /// in by the static import of nmMUISupport.
        /// </summary>
        private string _sSWDesc = cs_sSWDesc;
        private string _sMEDesc = cs_sExcelDesc;
        private string _sSWModelExeFileName = cs_sSWModelExeFileName;
        private string _sMEModelExeFileName = cs_sExcelModelExeFileName;
        private string _sANSYSModelExeFileName = cs_sANSYSModelExeFileName ;
        private string _sF3DModelExeFileName = cs_sF3DModelExeFileName;
        private string _sCreoModelExeFileName = cs_sCreoModelExeFileName;
        private string _sNXModelExeFileName = cs_sNXModelExeFileName;
        private string _sCMPSModelExeFileName = cs_sKOMPASModelExeFileName;
        private string _sMathcadModelExeFileName = cs_sMathcadModelExeFileName;
        private string _sMATLABModelExeFileName = cs_sMATLABModelStartScriptFileName;

        // список стандартных типов моделей - не добавленных дополнительно из библиотеки
        private int _standard_model_count;
        // список нестандартных моделей был устнавлен
        private bool _bNonSTDModelPResent = false;
        /// <summary>
        /// Клиент асинхронных запросов
        /// </summary>
        nmNetworkTools.nmAsyncRecordRequest _tcpAsyncRequest = null;       
        /// <summary>
        /// Запрос записи с менеджера моделей.
        /// </summary>
        private long _tcpUpdateModelManagementRequestID = -1;
        /// <summary>
        /// Запрос записи со списока типов моделей.
        /// </summary>
        private long _tcpUpdateModelTypesListRequestID = -1;
        /// <summary>
        /// Кеш запросов записей модельных данных
        /// Ключ - идентификатор подключения
        /// Значение - словарь, с ключом  - GUID записи и значением - пакет с данными записи
        /// </summary>
        private Dictionary<string, Dictionary<Guid, nmNetworkTools.PathRecordAnswerPacket>> _recordRequestCashe = new Dictionary<string, Dictionary<Guid, nmNetworkTools.PathRecordAnswerPacket>>();                
        /// <summary>
        /// Результат предыдущего запроса записи по типу подключения
        /// </summary>
        private Dictionary<string, RequestResult> _recordRequestPastResult = new Dictionary<string, RequestResult>();


        /// <summary>
        /// Assigned only by the constructor that takes a readOnly flag; the other constructors
        /// leave it false.
        /// </summary>
        private bool ReadOnly;

        private int iGuiRecivePort = nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort; // nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort - default port
        private bool _UpdateFilePathByLocalFolderNeed = false;

        private string _dfModelLocalPathOld; 

        private bool _dfModelLocalPath_TextChanged_called = false;

        private string _oldLocalPath = "";

        private Dictionary<string, nmProjInfo.nmModelInfo.CustomProperty> _CustomProperties = new Dictionary<string, nmProjInfo.nmModelInfo.CustomProperty>();

        private bool _bpbLocalPath_Click = false;

        private UInt32 _modelID = 0;
        private int _defModelPortVal;
        private bool _lvModelTypes_SelectedIndexChangedInternal = false;
        private bool _bcbModelSubType_SelectedIndexChanged = false;

        private bool _cbShowOnlyAvailable_CheckedChanged = false;
        private bool _bpbSelectApproximationModel_Click;

        /// <summary>
        /// Менеджер моделей по умолчанию (GENERAL)
        /// </summary>
        private nmProjInfo.iosoAgentModelManagerInfo _modelManager = null;

        /// <summary>
        /// Подключение
        /// </summary>
        private IConnectionInfo _connectionInfo;

        // список элментов стандартных моделей из ListView
        private List<ListViewItem> _standartItems = new List<ListViewItem>();

        private bool _bIsLoaded = false;

        /// <summary>
        /// The connection-related flags below start cleared and are not changed by any of the code
        /// here.
        /// </summary>
        private IConnectionInfo _connectionOld = null;
        private bool _cmbConnection_SelectedIndexChanged_called = false;
        private bool _bpbBrowseSSHremoteFolder_Click_1 = false;

        /// <summary>
        /// The base constructor. It must run before the overloads that take a request client, since
        /// they chain to it and only then assign _tcpAsyncRequest.
        /// </summary>
        public dlgModelNew()
        {
            // Must come first: the following lines read lvModelTypes.Items by position, and those
            // items only exist once the designer code has created them.
            InitializeComponent();

            _LocalConnections = nmShared.lornetroConnectionInfoHelper.CreateDefaultLocalList();
            
            // References are taken while all seventeen items are still in the view. Later removals
            // only detach items from lvModelTypes, so _standartItems keeps every item reachable
            // for re-adding by index.
            _standartItems.Add(lvModelTypes.Items[indx_Standart]);
            _standartItems.Add(lvModelTypes.Items[indx_Bash]);
            _standartItems.Add(lvModelTypes.Items[indx_AllSW]);
            _standartItems.Add(lvModelTypes.Items[indx_NX]);
            _standartItems.Add(lvModelTypes.Items[indx_Creo]);
            _standartItems.Add(lvModelTypes.Items[indx_KOMPAS]);
            _standartItems.Add(lvModelTypes.Items[indx_FlowVision]);
            _standartItems.Add(lvModelTypes.Items[indx_ANSYS]);
            _standartItems.Add(lvModelTypes.Items[indx_ANSYSLinux]);
            _standartItems.Add(lvModelTypes.Items[indx_Flow3D]);
            _standartItems.Add(lvModelTypes.Items[indx_Excel]);
            _standartItems.Add(lvModelTypes.Items[indx_Mathcad]);
            _standartItems.Add(lvModelTypes.Items[indx_Matlab]);
            _standartItems.Add(lvModelTypes.Items[indx_Loop]);
            _standartItems.Add(lvModelTypes.Items[indx_IronPython]);
            _standartItems.Add(lvModelTypes.Items[indx_Python]);
            _standartItems.Add(lvModelTypes.Items[indx_ConnectionAPI]);

            lvModelTypes.Scale(0.8f,0.8f);

            // Relies on _standartItems being filled, because it sets the captions through it. It
            // also fills the run-type combo and the SolidWorks sub-types.
            InitializeComponentManual();

            InitTextValuesnmProjSettingsdlgModelNew();
            InitHelpTextValuesnmProjSettingsdlgModelNew();

            // Each item's Tag holds its model type GUID, so a selected item can be mapped back to
            // a type without depending on its position or caption.
            _standartItems[indx_Standart].Tag = nmProjInfo.nmModelTypeGuides.standartModel;
            _standartItems[indx_Bash].Tag = nmProjInfo.nmModelTypeGuides.bashModel;
            _standartItems[indx_AllSW].Tag = nmProjInfo.nmModelTypeGuides.solidworksModel;
            _standartItems[indx_NX].Tag = nmProjInfo.nmModelTypeGuides.SiemensNXModel;
            _standartItems[indx_Creo].Tag = nmProjInfo.nmModelTypeGuides.creo2Model;
            _standartItems[indx_KOMPAS].Tag = nmProjInfo.nmModelTypeGuides.KOMPAS3DModel;
            _standartItems[indx_FlowVision].Tag = nmProjInfo.nmModelTypeGuides.flowVisionModel;
            _standartItems[indx_ANSYS].Tag = nmProjInfo.nmModelTypeGuides.ANSYSModelW32;
            _standartItems[indx_ANSYSLinux].Tag = nmProjInfo.nmModelTypeGuides.ANSYSModelL64;
            _standartItems[indx_Flow3D].Tag = nmProjInfo.nmModelTypeGuides.Flow3DModel;
            _standartItems[indx_Excel].Tag = nmProjInfo.nmModelTypeGuides.mcrsftExcelModel;
            _standartItems[indx_Mathcad].Tag = nmProjInfo.nmModelTypeGuides.MathcadModel;
            _standartItems[indx_Matlab].Tag = nmProjInfo.nmModelTypeGuides.MATLABModel;
            _standartItems[indx_Loop].Tag = nmProjInfo.nmModelTypeGuides.Loop;
            // Loop starts in the enabled colour and is switched to the disabled colour below if
            // the project already has a loop model.
            _standartItems[indx_Loop].ForeColor = ListViewItemColorEnabled;
            _standartItems[indx_IronPython].Tag = nmProjInfo.nmModelTypeGuides.IronPYTHONModel;
            _standartItems[indx_Python].Tag = nmProjInfo.nmModelTypeGuides.PYTHONModel;
            _standartItems[indx_ConnectionAPI].Tag = nmProjInfo.nmModelTypeGuides.ConnectionAPIModel;

            // Counts the built-in items only, so this is 17 here, before the model library adds
            // anything.
            _standard_model_count = _standartItems.Count;

            // Stops at the first loop model found. One loop model in the active project is enough
            // to grey out the Loop item.
            foreach (nmProjInfo.nmModelInfo mdl in nmProjInfo.nmProjInfoCls.ActiveProject.Models)
            {
                if (mdl.isLoop)
                {
                    _standartItems[indx_Loop].ForeColor = ListViewItemColorDisabled;
                    break;
                }
            }

            // Passing true selects the freshly created GENERAL manager. Any manager already held
            // by ModelManager is listed after it.
            InitModelManagementComboBox(true);

            // Twelve built-in types are taken out of the view, leaving Standart, KOMPAS,
            // FlowVision, IronPython and Python visible. The removed items stay in _standartItems.
            lvModelTypes.Items.Remove(_standartItems[indx_ConnectionAPI]);
            lvModelTypes.Items.Remove(_standartItems[indx_Bash]);
            lvModelTypes.Items.Remove(_standartItems[indx_AllSW]);
            lvModelTypes.Items.Remove(_standartItems[indx_NX]);
            lvModelTypes.Items.Remove(_standartItems[indx_Creo]);
            lvModelTypes.Items.Remove(_standartItems[indx_ANSYS]);
            lvModelTypes.Items.Remove(_standartItems[indx_ANSYSLinux]);
            lvModelTypes.Items.Remove(_standartItems[indx_Flow3D]);
            lvModelTypes.Items.Remove(_standartItems[indx_Excel]);
            lvModelTypes.Items.Remove(_standartItems[indx_Mathcad]);
            lvModelTypes.Items.Remove(_standartItems[indx_Matlab]);
            lvModelTypes.Items.Remove(_standartItems[indx_Loop]);

            // The connection group and the availability filter are hidden, so
            // UpdateModelTypesListView takes its show-all branch while the checkbox stays at its
            // default.
            gbxConnection.Visible = false;
            cbShowOnlyAvailable.Visible = false;

            // Both the list view and the built-in item list are passed by ref, so the library call
            // may change either of them after the built-in setup above.
            nmProjInfo.iosoCAPIModelLibrary.UpdateModelNewListViewFromMdlLib(ref lvModelTypes, ref _standartItems);
        }

        /// <summary>
        /// Обновитть комбо бокс список менеджеров моделей.
        /// </summary>
        /// <param name="select">выбрать указанную модель модель</param>
        private void InitModelManagementComboBox(bool select)
        { 
            // Rebuilds the list from scratch, so calling it repeatedly never piles up duplicates.
            cmbModelManagement.Items.Clear();

            // A new GENERAL descriptor is created on each call and is always the first entry.
            nmProjInfo.iosoAgentModelManagerInfo defManager = nmProjInfo.iosoAgentModelManagerInfo.CreateGeneral();
            cmbModelManagement.Items.Add(defManager);
            
            // The current manager is added only when its Name differs from GENERAL. A manager
            // named like the default is therefore shown once, as the default.
            if(ModelManager != null && ModelManager.Name != defManager.Name)
            {
                cmbModelManagement.Items.Add(ModelManager);
            }

            // Selects the newly added default object itself, so the combo matches it by reference.
            // With select false the combo keeps no selection after Clear.
            if (select)
                cmbModelManagement.SelectedItem = defManager;
        }

        /// <summary>
        /// Получить группу для указанного идентификатора модели
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private ListViewGroup GetGroupByModelID(System.Guid id)
        {
            // Groups are looked up by key, so the designer must define groups named model,
            // control, cad and cae.
            ListViewGroup grpModel = lvModelTypes.Groups["model"];
            ListViewGroup grpControl = lvModelTypes.Groups["control"];
            ListViewGroup grpCAD = lvModelTypes.Groups["cad"];
            ListViewGroup grpCAE = lvModelTypes.Groups["cae"];

            // Checks run in a fixed order: Loop goes to control, then the built-in CAD types, then
            // the built-in CAE types (including Excel, Mathcad and MATLAB), then library models.
            // Anything else falls through to the model group.
            if (id == nmProjInfo.nmModelTypeGuides.Loop)
                return grpControl;

            if (id == nmProjInfo.nmModelTypeGuides.solidworksModel ||
                id == nmProjInfo.nmModelTypeGuides.SiemensNXModel ||
                id == nmProjInfo.nmModelTypeGuides.creo2Model ||
                id == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel)
            return grpCAD;

            if (id == nmProjInfo.nmModelTypeGuides.flowVisionModel ||
                id == nmProjInfo.nmModelTypeGuides.ANSYSModelW32 ||
                id == nmProjInfo.nmModelTypeGuides.ANSYSModelL64 ||
                id == nmProjInfo.nmModelTypeGuides.Flow3DModel ||
                id == nmProjInfo.nmModelTypeGuides.mcrsftExcelModel ||
                id == nmProjInfo.nmModelTypeGuides.MathcadModel ||
                id == nmProjInfo.nmModelTypeGuides.MATLABModel)
                return grpCAE;

            // For a library model the first flag of the soft-type pair marks CAD and the second
            // marks CAE; CAD wins when both are set. A library model with neither flag lands in
            // the model group, for example a pair of (false, false).
            if (nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(id))
            {
                var softtype = nmProjInfo.iosoCAPIModelLibrary.GetSoftType(id);
                if(softtype.Item1) 
                    return grpCAD;
                else if(softtype.Item2)
                    return grpCAE;
            }

            return grpModel;
        }

        /// <summary>
        /// Получить из кеша данные по записи.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <param name="recordGuid">Запись.</param>
        /// <returns></returns>
        private nmNetworkTools.PathRecordAnswerPacket GetCachedAnswerPacket(IConnectionInfo connection, Guid recordGuid)
        {
            // The cache is two-level: connection ID, then record GUID. A miss at either level
            // returns null, as does a stored null packet, so callers treat all three cases as not
            // cached.
            string conID = connection.GetUniqID();
            if (!_recordRequestCashe.ContainsKey(conID)) return null;

            Dictionary<Guid, nmNetworkTools.PathRecordAnswerPacket> cash = _recordRequestCashe[conID];
            if(!cash.ContainsKey(recordGuid)) return null;

            return cash[recordGuid];
        }

        /// <summary>
        /// Добавить ответ на прошлый запрос в кеш.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <param name="recordGuid">Запись.</param>
        /// <param name="record">Ответ.</param>
        private void AddAnswerPacket2Cache(IConnectionInfo connection, Guid recordGuid, nmNetworkTools.PathRecordAnswerPacket record)
        {
            // The inner dictionary is created on first use for each connection. For a record
            // already present the first stored packet is kept and later answers are dropped.
            string conID = connection.GetUniqID();
            if (!_recordRequestCashe.ContainsKey(conID)) _recordRequestCashe.Add(conID, new Dictionary<Guid, nmNetworkTools.PathRecordAnswerPacket>());

            Dictionary<Guid, nmNetworkTools.PathRecordAnswerPacket> dict = _recordRequestCashe[conID];
            if (!dict.ContainsKey(recordGuid)) dict.Add(recordGuid, record);
        }

        /// <summary>
        /// Получить результат предыдущего запроса.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <returns></returns>
        private RequestResult GetConnectionPastResultStatus(IConnectionInfo connection)
        {
            // rrNotFound here means no lookup has been recorded yet for this connection, which the
            // request methods treat as "UDP may be tried".
            string conID = connection.GetUniqID();
            if (!_recordRequestPastResult.ContainsKey(conID))
                return RequestResult.rrNotFound;

            return _recordRequestPastResult[conID];
        }

        /// <summary>
        /// Добавить результат предыдущего запроса в результат.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <param name="result">Результат запроса.</param>
        private void AddConnectionPastResultStatus(IConnectionInfo connection, RequestResult result)
        {
            // Overwrites the previous status, so only the outcome of the latest lookup per
            // connection is remembered.
            string conId = connection.GetUniqID();
            if (_recordRequestPastResult.ContainsKey(conId))
                _recordRequestPastResult[conId] = result;
            else
                _recordRequestPastResult.Add(conId, result);
        }

        /// <summary>
        /// Попытаться получить запись из кеша.
        /// </summary>
        /// <param name="RecordRequestID">Запись.</param>
        /// <param name="updateFunc">Делегат обновления.</param>
        /// <returns></returns>
        private bool TryRecordGetFromCache(Guid RecordRequestID, DoUpdateDelegat updateFunc)
        {
            // Order of attempts: cached packet, then a recorded failure, then UDP. A cached packet
            // is used even when the connection is marked as failed.
            RequestResult pastResult = GetConnectionPastResultStatus(_connectionInfo);
            nmNetworkTools.PathRecordAnswerPacket record = GetCachedAnswerPacket(_connectionInfo, RecordRequestID);

            if (record != null)
            {
                updateFunc(record);
                return true;
            }

            // A connection already marked as failed is not contacted again. The callback gets a
            // synthesized timeout error packet and the caller sees true, so no TCP request is
            // started.
            if (pastResult == RequestResult.rrFail)
            {
                updateFunc(new nmNetworkTools.PathRecordAnswerPacket("Error", nmNetworkTools.nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT));
                return true;
            }

            // UDP is tried only when no transport has been recorded yet or UDP worked before.
            // After a TCP success (rrTcp) this step is skipped and the method returns false.
            if (pastResult == RequestResult.rrNotFound || pastResult == RequestResult.rrUdp)
            {
                // Uses the same fixed port and timeout arguments as RecordRequest.
                record = nmNetworkTools.udpRequestHelper.RecordRequest(RecordRequestID, _connectionInfo, 20022, 20023, 500);
                if (record != null && !record.IsErrorPacket)
                {
                    // Only a successful UDP answer changes the status and the cache here. A failed
                    // UDP attempt records nothing, so the next call will try UDP again.
                    AddConnectionPastResultStatus(_connectionInfo, RequestResult.rrUdp);
                    AddAnswerPacket2Cache(_connectionInfo, RecordRequestID, record);
                    updateFunc(record);
                    return true;
                }
            }

            // False tells the caller to start the asynchronous TCP request itself.
            return false;
        }

        /// <summary>
        /// Обновить комбо бокс списка менеджеров моделей.
        /// </summary>
        private void UpdateModelManagementComboBox()
        {
            // Outside network mode no request is made, and the update callback receives null
            // instead of a packet.
            if (_connectionInfo.ConnectionMode != IosoConnectionModes.imNetwork)
            {
                DoUpdateModelManagement(null);
                return;
            }

            if (TryRecordGetFromCache(nmNetworkTools.nmAsyncRecordRequest.modelManagementListRecordID, DoUpdateModelManagement))
                return;

            // The request ID is kept so that the answer can later be matched to this list, and the
            // timer is switched on to follow the pending request.
            _tcpUpdateModelManagementRequestID = _tcpAsyncRequest.tcpRecordRequestBegin(nmNetworkTools.nmAsyncRecordRequest.modelManagementListRecordID.ToString("D"), _connectionInfo);
            timerNetworkDataGet.Enabled = true;
        }
        /// <summary>
        /// Выполнить запрос записи на сервере.
        /// </summary>
        /// <param name="recordGuid">Идентификатор записи.</param>
        /// <param name="sIpOrHostName">Адрес хоста.</param>
        /// <returns></returns>
        private nmNetworkTools.PathRecordAnswerPacket RecordRequest(Guid recordGuid, string sIpOrHostName)
        {
            // Unlike TryRecordGetFromCache, a recorded failure is checked before the cache, so a
            // failed connection gets the timeout packet even if an older answer is cached.
            RequestResult pastResult = GetConnectionPastResultStatus(_connectionInfo);
            if (pastResult == RequestResult.rrFail)
                return new nmNetworkTools.PathRecordAnswerPacket("Error", nmNetworkTools.nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT);

            nmNetworkTools.PathRecordAnswerPacket record = GetCachedAnswerPacket(_connectionInfo, recordGuid);
            if (record != null) return record;

            // Same UDP step as in TryRecordGetFromCache: tried only with no recorded transport or
            // after an earlier UDP success.
            if (pastResult == RequestResult.rrNotFound || pastResult == RequestResult.rrUdp)
            {
                record = nmNetworkTools.udpRequestHelper.RecordRequest(recordGuid, _connectionInfo, 20022, 20023, 500);
                if (record != null && !record.IsErrorPacket)
                {
                    AddConnectionPastResultStatus(_connectionInfo, RequestResult.rrUdp);
                    AddAnswerPacket2Cache(_connectionInfo, recordGuid, record);
                    return record;
                }
            }

            // Falls back to a blocking TCP request. A null or error answer marks the connection
            // rrFail, so later requests on it get the timeout packet without network traffic.
            record = TcpRecordRequest(recordGuid.ToString("D"));
            AddConnectionPastResultStatus(_connectionInfo, (record == null || record.IsErrorPacket) ? RequestResult.rrFail : RequestResult.rrTcp);
            // A failed TCP answer can be null. It is stored as null, and GetCachedAnswerPacket
            // reports that entry as a miss.
            AddAnswerPacket2Cache(_connectionInfo, recordGuid, record);
            return record;
        }

        /// <summary>
        /// Синхронно выполнить запрос списка менеджеров моделей через TCP.
        /// </summary>
        /// <param name="stringRecordId">Идентификатор записи.</param>
        /// <returns></returns>
        private nmNetworkTools.PathRecordAnswerPacket TcpRecordRequest(string stringRecordId)
        {
            while (_tcpAsyncRequest.IsRequestPresent) nmThreadHlpr.WaitMSec(100, true);
            
            // Reached only after the loop above has polled, in steps of 100 through
            // nmThreadHlpr.WaitMSec, until no asynchronous request is pending, so the two TCP
            // paths never overlap.
            nmNetworkTools.PathRecordAnswerPacket recordAnswerPacket = null;

            // A short-lived client is created for this single request and shut down and disposed
            // before returning.
            nmNetworkTools.nmNtwrkClient ntwrkClient = new nmNetworkTools.nmNtwrkClient(nmNetworkTools.nmNtwrkClient.OBJECTS_ID_LIST.dlgModelNewID, "ModelNew");
            ntwrkClient.LogIsLocked = true;

            // The answer bytes are decoded with the ANSI encoding before being wrapped in a
            // packet.
            string sResult = nmDataConvert.StringFromByteArray(ntwrkClient.RequestFile(1, _connectionInfo, stringRecordId, true), nmSharedConst.nmFileEncoding.feANSI);

            // Success needs both a non-empty text and error code 0. Otherwise the method returns
            // null, which RecordRequest records as a failure.
            if (!string.IsNullOrEmpty(sResult) &&  ntwrkClient.LastErrorInfo.ErrCode == 0)
            {
                recordAnswerPacket = new nmNetworkTools.PathRecordAnswerPacket(sResult, nmNetworkTools.nmUDPErrors.ERROR_OK);
            }

            ntwrkClient.ShutdownAllServers(false);
            ntwrkClient.Dispose();

            return recordAnswerPacket;
        }

        /// <summary>
        /// Удалить все модели из списка.
        /// </summary>
        private void ClearModelTypes()
        {
            // Leaves only the standard and loop items, re-adding them by their built-in indices
            // between BeginUpdate and EndUpdate.
            lvModelTypes.BeginUpdate();
            lvModelTypes.Items.Clear();

            lvModelTypesItemsAdd(indx_Standart);
            lvModelTypesItemsAdd(indx_Loop);

            lvModelTypes.EndUpdate();
        }

        /// <summary>
        /// Обновить список доступных моделей.
        /// </summary>
        private void UpdateModelTypesListView()
        {
            // With the selection UI hidden or the filter unchecked, every built-in item is shown
            // again in index order, from 0 to _standartItems.Count - 1.
            if(!ShowModelTypeSelectUI || !cbShowOnlyAvailable.Checked)
            {
                lvModelTypes.BeginUpdate();
                lvModelTypes.Items.Clear();

                // The finally block ensures EndUpdate runs even if adding an item throws, so the
                // list view is not left with redrawing suspended.
                try
                {
                    for (int i = 0; i < _standartItems.Count; ++i)
                    {
                        lvModelTypesItemsAdd(i);
                    }
                }
                finally
                {
                    lvModelTypes.EndUpdate();
                }

                return;
            }

            // In network mode the availability list is fetched as a record keyed by the Excel
            // model type GUID. Outside network mode with the filter checked, the list is left as
            // it is.
            if(_connectionInfo.ConnectionMode == IosoConnectionModes.imNetwork)
            {            
                // On a cache or UDP hit the list is updated at once. Otherwise an asynchronous TCP
                // request is started and its ID is kept for this list.
                if(!TryRecordGetFromCache(nmProjInfo.nmModelTypeGuides.mcrsftExcelModel, DoUpdateModelTypesList))
                {                   
                    _tcpUpdateModelTypesListRequestID = _tcpAsyncRequest.tcpRecordRequestBegin(nmProjInfo.nmModelTypeGuides.mcrsftExcelModel.ToString("D"), _connectionInfo);
                    timerNetworkDataGet.Enabled = true;
                }        
            }      
        }

        /// <summary>
        /// Runs the base constructor first, which does not use the request client. The client is
        /// assigned afterwards and is needed by every network lookup.
        /// </summary>
        public dlgModelNew(nmNetworkTools.nmAsyncRecordRequest tcpAsyncRequest)
           : this()
        {
            _tcpAsyncRequest = tcpAsyncRequest;
        }

        public dlgModelNew(bool readOnly, nmNetworkTools.nmAsyncRecordRequest tcpAsyncRequest)
            : this()
        {
            // Same as the previous overload, but also sets ReadOnly.
            this.ReadOnly = readOnly;
            _tcpAsyncRequest = tcpAsyncRequest;
        }


        private void InitializeComponentManual()
        {
            // Clears the run-type combo before adding its three localized entries, so repeated
            // calls do not duplicate them.
            cmbModelExeRunType.Items.Clear();
            cmbModelExeRunType.Items.AddRange(new object[] {
            cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item0,
            cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item1,
            cs_nmProjSettings_dlgModelNew_cmbModelExeRunType_Item2});

            // Captions are set through _standartItems by index, so this method must run after the
            // constructor has filled that list.
            _standartItems[indx_Standart].Text = csModelNewStandartModelCaption;
            _standartItems[indx_Bash].Text = csModelNewBashModelCaption;
            _standartItems[indx_AllSW].Text = csModelNewAllSWModelCaption;
            _standartItems[indx_NX].Text = csModelNewNXCaption;
            _standartItems[indx_Creo].Text = csModelNewCreoCaption;
            _standartItems[indx_KOMPAS].Text = csModelNewKOMPASCaption;
            _standartItems[indx_FlowVision].Text = csModelNewFlowVisionCaption;
            _standartItems[indx_ANSYS].Text = csModelNewANSYSCaption;
            _standartItems[indx_ANSYSLinux].Text = csModelNewANSYSCaptionL64;
            _standartItems[indx_Flow3D].Text = csModelNewFlow3DCaption;
            _standartItems[indx_Excel].Text = csModelNewExcelModelCaption;
            _standartItems[indx_Mathcad].Text = csModelNewMathcadCaption;
            _standartItems[indx_Matlab].Text = csModelNewMATLABCaption;
            _standartItems[indx_Loop].Text = csModelNewLoopCaption;
            _standartItems[indx_IronPython].Text = csModelNewIronPythonCaption;
            _standartItems[indx_Python].Text = csModelNewPythonCaption;
            _standartItems[indx_ConnectionAPI].Text = csModelNewConnectionAPICaption;

            // Fills the sub-type combo with the SolidWorks variants at start-up.
            InitModelSubType(nmProjInfo.nmModelTypeGuides.solidworksModel);

            // Items are aligned to the top of the list view.
            lvModelTypes.Alignment = ListViewAlignment.Top;
        }

        private void InitModelSubType(Guid mdlGUID)
        {
            // Only the SolidWorks GUID is handled. For any other GUID the combo is neither cleared
            // nor refilled and keeps its previous entries.
            if (mdlGUID == nmProjInfo.nmModelTypeGuides.solidworksModel)
            {
                cbModelSubType.Items.Clear();

                // Eight sub-type entries are added, each pairing a localized caption with its own
                // model type GUID. The caption is what the combo shows and the GUID is what a
                // selection carries.
                nmModelType mdlType = new nmModelType();
                mdlType.Name = csModelNewSW2025ModelCaption;
                mdlType.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2025Model;
                cbModelSubType.Items.Add(mdlType);

                nmModelType mdlType2 = new nmModelType();
                mdlType2.Name = csModelNewSW2023ModelCaption;
                mdlType2.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2023Model;
                cbModelSubType.Items.Add(mdlType2);

                nmModelType mdlType3 = new nmModelType();
                mdlType3.Name = csModelNewSW2019ModelCaption;
                mdlType3.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2019Model;
                cbModelSubType.Items.Add(mdlType3);

                nmModelType mdlType4 = new nmModelType();
                mdlType4.Name = csModelNewSW2018ModelCaption;
                mdlType4.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2018Model;
                cbModelSubType.Items.Add(mdlType4);

                nmModelType mdlType5 = new nmModelType();
                mdlType5.Name = csModelNewSW2017ModelCaption;
                mdlType5.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2017Model;
                cbModelSubType.Items.Add(mdlType5);

                nmModelType mdlType6 = new nmModelType();
                mdlType6.Name = csModelNewSW2016ModelCaption;
                mdlType6.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2016Model;
                cbModelSubType.Items.Add(mdlType6);

                nmModelType mdlType7 = new nmModelType();
                mdlType7.Name = csModelNewSW2015ModelCaption;
                mdlType7.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2015Model;
                cbModelSubType.Items.Add(mdlType7);

                nmModelType mdlType8 = new nmModelType();
                mdlType8.Name = csModelNewSW2014ModelCaption;
                mdlType8.ModelTypeGuid = nmProjInfo.nmModelTypeGuides.solidworks2014Model;
                cbModelSubType.Items.Add(mdlType8);
            }
        }
    }
}
