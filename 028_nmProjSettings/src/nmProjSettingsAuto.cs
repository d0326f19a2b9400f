/*
 * Holds the state of a Windows Forms user control that implements IDetailControl. That state
 * includes its child controls (tabs, tree views, grids, context menus, plugin editors, file
 * dialogs, a chart and a browser) and the plain fields beside them: a project info object, dirty
 * and loaded flags, drag sources, guard flags and column-index constants. The declarations carry
 * no logic of their own. They are the shared state through which the class's methods cooperate, so
 * renaming a field or changing its type affects every method that reads it. The static ActiveCtl
 * is the only field shared across instances; everything else belongs to one control instance.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Soap;

using Microsoft.Win32;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

using ScintillaNET;

using iosoLog;
using nmNetworkTools;
using nmOptimizerLib;
using nmShared2;
using nmProjSettings.plugins;
using nmProjSettings.plugins.FlowVision;
using nmProjSettings.plugins.Flow3D;
using nmProjSettings.plugins.Loop;
using nmProjSettings.plugins.ANSYS;
using nmProjSettings.plugins.Creo_Parametric;
using nmProjSettings.plugins.NX;
using nmProjSettings.plugins.КОМПАС3D;
using nmProjSettings.plugins.MATLAB;
using nmProjSettings.plugins.SSH;
using nmProjSettings.plugins.PYTHON;
using nmMUISupport = nmMUI.nmMUISupport;
using System.ComponentModel.Design;
using nmWinControls;
using nmProjInfo;
using nmTextView;
using nmGrid;
using System.Security.Policy;
using System.Drawing.Drawing2D;
using nmProjSettings.plugins.Mathcad;
using nmSharedConst;
using nmShared;
using nmProjSettings.plugins.ModelConnectionAPI;

using Newtonsoft.Json.Linq;

using Renci.SshNet;


namespace nmProjSettings
{
  public partial class nmProjSettingsAuto : UserControl, IDetailControl
	{
    #region Fields

    #region Controls

    /// <summary>
    /// Child controls of the user control, each held as a private field, so only code inside this
    /// class can reach them by name.
    /// </summary>
    private TabControl tabMain;
    private TabPage tbpDataExchangeFile;
    private Panel pnlRefPoints;
    private ListBox lstRefPoint;
    private Label lblRefPoint;
    private TabPage tbpLinks;
    private nmChart.nmChartCtl nmChartCtl1;
    private TabPage tbpInputList;
    private TabPage tbpOutputList;
    private Splitter splMain;
    private nmWinControls.nmTreeView trvMain;
    private ContextMenuStrip mnuTreeView;
    private ToolStripMenuItem mniTvNodeRemove;
    private ToolStripMenuItem mniTvNodeClear;
    private ToolStripSeparator mniTvSeparator6;
    private ToolStripMenuItem mniTvNodeProps;
    private ContextMenuStrip mnuFileText;
    private ContextMenuStrip mnuRefPointList;
    private ToolStripSeparator menuItem4;
    private ToolStripMenuItem mniLvRemove;
    private ToolStripMenuItem mniLvProps;
    private ToolStripMenuItem mniLvClear;
    private ToolStripMenuItem mniTvNodeAddModel;
    private ToolStripMenuItem mniTvNodeAddFileIn;
    private ToolStripMenuItem mniTvNodeAddFileOut;
    private ToolStripMenuItem mniTvNodeAddParamIn;
    private ToolStripMenuItem mniTvNodeAddParamOut;
    private ToolStripMenuItem mniTvNodeAddParamTransfer;
    private ToolStripSeparator mniTvSeparator5;
    private ToolStripMenuItem mniFtAddParamIn;
    private ToolStripMenuItem mniFtAddParamTransfer;
    private ToolStripMenuItem mniFtAddParamOut;
    private ToolStripSeparator menuItem5;
    private ToolStripMenuItem mniFtAddRefPoint;
    private ToolStripSeparator menuItem3;
    private ToolStripMenuItem mniFtFindText;
    private ToolStripMenuItem mniFtAddText;
    private ToolStripMenuItem mniTvNodeAddText;
    private ToolStripSeparator mniTvSeparator1;
    private ToolStripMenuItem mniTvNodeMoveUp;
    private ToolStripMenuItem mniTvNodeMoveDown;
    private nmGrid.nmGridCtl grdInput;
    private nmGrid.nmGridCtl grdOutput;
    private ToolStripMenuItem mniAddTransferFile;
    private HelpProvider helpProvider;
    private ToolTip toolTip;
    private Panel pnlChart;
    private nmTextView.nmTextViewer dfFileText;
    private TextBox dfFileTextEditor;
    private Panel pnlFileTextEditor;
    private Panel pnlFileTextEditorButtons;
    private Button pbFileTextSave;
    private ToolStripSeparator menuItem7;
    private ToolStripMenuItem mniFtCopy;
    private TabPage tbpCPU;
    private ToolStripSeparator mniTvSeparator7;
    private ToolStripMenuItem mniTvNodeModelSafeFiles;
    private Label label1;
    private Label lblMaxNodeVal;
    private Label label2;
    private Label lblNotSetCalcPointNum;
    private Panel pnlCpuUnknown;
    private Panel pnlStandart;
    private nmSWParamsCtl SWEditor;
    /// <summary>
    /// Standard Windows Forms component container. It sits among the controls, and that position
    /// has no runtime effect because none of these fields has an initializer whose order could
    /// matter.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private nmExcelParamsCtl ExcelEditor;
    private nmProjSettings.plugins.Loop.lornetroLoopEditor LoopEditor;
    private nmModelSafeFileListCtl modelSafeFileList;
    private Panel pnlPlugins;
    private Splitter splRefPoint;
    private ToolStripSeparator mniTvSeparator4;
    private ToolStripMenuItem mniAddFVDTFile;
    private ToolStripMenuItem mniAddFVRTFile;
    private nmProjSettings.plugins.FlowVision.nmFVModel FVXMLParamsList;
    private nmProjSettings.plugins.Flow3D.nmF3DModel Flow3DEditor;
    private nmProjSettings.plugins.ANSYS.nmANSYSParamsCtl ANSYSeditor;
    private ToolStripMenuItem mniTvNodeUpdateTempateContent;
    private Splitter splitterCPU;
    private nmNetworkTools.nmAgentLocator agentLocator;
    private TabPage tbpDeployment;
    private nmModelDeployment nmModelDeployment;
    private Panel pnlLocator;
    private Button pbSaveCPUProfile;
    private Button pbLoadCPUProfile;
    /// <summary>
    /// Declared with the aliased names, so these are the Windows Forms dialogs and not the
    /// Microsoft.Win32 ones.
    /// </summary>
    private OpenFileDialog openFileDialog;
    private SaveFileDialog saveFileDialog;
    private ToolStripMenuItem mniTvNodeModelImport;
    private nmXMLTreeViewEditor XMLTreeEditor;
    private Panel pnlMainLeft;
    private nmWinControls.nmTreeView trvTemplates;
    private ListView lvModelTypes;
    private Label lblModelTemplates;
    private Panel pnlModelsTemplateShowHide;
    private PictureBox picModelTemplatesShowHide;
    private Panel pnlTemplatesShowHide;
    private Label lblFreeTemplates;
    private PictureBox picFreeTemplatesShowHide;
    private Panel pnlTrMainTrTemplates;
    private Splitter splitterTrMainAndTemplates;
    private Panel pnlTemplates;
    private ContextMenuStrip mnuTemplates;
    private ToolStripMenuItem nmiTemplatesAddFolder;
    private ToolStripSeparator menuItem24;
    private ToolStripMenuItem nmiTemplatesDelete;
    private ToolStripMenuItem nmiTemplatesClear;
    private ToolStripSeparator menuItem27;
    private ToolStripMenuItem nmiTemplatesProperties;
    private ToolStripSeparator menuItem29;
    private ToolStripMenuItem nmiTemplatesImportModels;
    private ToolStripMenuItem mniTvNodeModelRun;
    private Panel pnlLeft3;
    private Panel pnlLeft2;
    private Panel pnlLeft4;
    private Panel pnlProjectBottom;
    private Panel pnlTemplatesBottom;
    private Panel pnlModelTemplatesBottom;
    private Splitter splitterModelTemplates;
    private Panel pnlTemplatesTop;
    private Panel pnlModelTemplatesTop;
    private ToolStripSeparator menuItem10;
    private ToolStripMenuItem nmiTemplatesSelect;
    private ToolStripMenuItem nmiTemplatesImport;
    private ToolStripMenuItem nmiTemplatesExport;
    private Panel pnlDataFileDetail;
    private Splitter splEditors;
    private nmProjSettings.plugins.Creo_Parametric.nmCreoModel nmCreoModel;
    private Panel pnlMainLeftBase;
    private Splitter spltTemplatesBase;
    private Panel pnlUslovnyeOboznacheniya;
    private Panel pnlLeft6;
    private Panel pnlUslovnyeOboznacheniyaShowHide;
    private Label lblUslovnyeOboznacheniya;
    private Panel pnlLeft5;
    private Panel pnlCpuUnknown2;
    private Panel pnlLineOutput;
    private nmWinControls.solriLinelLine lineOutput;
    private Panel pnlLineInputs;
    private nmWinControls.solriLinelLine lineInputs;
    private Panel pnlModelTypes;
    private Panel pnlUslovnueOboznachenijaMain;
    private nmProjSettings.plugins.Mathcad.nmMathcadParamsCtl nmMathcadParamsCtl;
    private nmWinControls.nmTreeView trvUslovnyeOboznacheniyaOutputs;
    private nmWinControls.nmTreeView trvUslovnyeOboznacheniyaGeneral;
    private nmWinControls.nmTreeView trvUslovnyeOboznacheniyaInputs;
    private CheckBox cbxCoreLoadModeAdaptive;
    private Label lblCalcNodesUsedCountCaption;
    private Label lblCalcNodesUsedCount;
    private ToolStripSeparator menuItem12;
    private ToolStripMenuItem mniFtProperties;
    private Label lblFileTemplateCurElemInfo;
    private Panel pnlFileTemplateCurElemInfo;
    private Label lblFileTemplateCurElemName;
    private Label label3;
    private nmProjSettings.plugins.SSH.nmSSHBaseControl nmSSHCommandsEditor;
    private Panel pnlStdEditors;
    private Panel pnlStdEditorsInternal;
    private nmProjSettings.plugins.MATLAB.nmMATLABctl nmMATLABctl;
    private nmProjSettings.plugins.NX.nmNXModel NXEditor;
    private nmProjSettings.plugins.КОМПАС3D.nmKOMPASModel KOMPASEditor;
    private nmProjSettings.plugins.PYTHON.nmPythonEditor PythonEditor;
    private ToolStripMenuItem mniTvNodeOpenFolder;
    private ToolStrip toolStrip;
    private ToolStripLabel lblProject;
    private ToolStripButton tsbCollapseAll;
    private ToolStripButton tsbExpandAll;
    private ToolStripMenuItem mniTvNodeEdit;
    private ToolStripMenuItem mniCompressStringID;
    private ToolStripSeparator menuItem11;
    private ToolStripMenuItem mniRename;
    private TabPage tbpAllParams;
    private iosoProjParamsGridCtl grdAllParams;
    private SplitContainer splitContainerAllParams;
    private Button pbSplitContainerAllParamsPanelsChange;
    private RadioButton rbAllParams;
    private RadioButton rbAllParamsOnlyOut;
    private RadioButton rbAllParamsOnlyIn;
    private TabPage tbpTransferLinks;
    private nmTransferLinkEditor transLinkEditor;
    private lornetroModelsProcessesCtl modelsProcesses;
    private Panel panel6;
    private Button pbShowSpecialSymbols;
    private Label lblFileTemplateInfoLeftOffset;
    private Panel lblFileTemplateInfoRightDelimiter;
    private Panel lblFileTemplateInfoLeftDelimiter;
    private ToolStripMenuItem mniTvNodeXmlImportModel;
    private ToolStripMenuItem mniTvNodeXmlExportModel;
    private ComboBox cbTemplateType;
    private nmProjectChart nmProjectChart;
    private SplitContainer splitContainer1;
    private SplitContainer splitContainer2;
    private TabControl tabControl1;
    private TabPage tabPage1;
    private TabPage tabPage2;
    private PictureBox pictureBoxChart;
    private Label lblLinks;
    private TabPage tabPage3;
    private nmAlgorithmChart nmProjectChartAlgorithm;
    private iosoModelLinksWithBtnsCtl modelLinks;
    private ImageList imageListBig;
    private TabPage tbpFiles;
    private nmFiles files;
    private ToolStripMenuItem tsmTestWizard;
    private Button pbMaster;
    private ImageList imgListMain;
    private ImageList imageList;
    private nmProjSettings.plugins.ModelConnectionAPI.nmConnectionAPIModel ConnectionAPIEditor;
    private ToolStripButton tsbMenu;
    private ToolStripSeparator mniTvSeparator2;
    private ToolStripSeparator mniTvSeparator3;
    private WebBrowser webBrowser;
    private ToolStripButton tsbAddModel;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem mniResetParamsFromDefault;
    private TabPage tbpTask;
    private nmTaskSetting.nmTaskSettingCtl taskSettings;
    private ToolStripMenuItem mniTvNodeAddArray;
    private ToolStripMenuItem mniFtAddArray;

    #endregion

    /// <summary>
    /// Static, so one reference is shared by every instance of the control in the process.
    /// Assigning it from one instance replaces the value every other instance and caller sees, and
    /// it stays null until something assigns it.
    /// </summary>
    public static nmProjSettingsAuto ActiveCtl;

    /// <summary>
    /// A const string is copied into each use at compile time, including uses in derived classes
    /// built in other assemblies. Changing this single-space value therefore reaches those
    /// assemblies only after they are recompiled.
    /// </summary>
    protected const string csDefaultParamSeparator = " ";

    frmPleaseWaitDlg m_waitDlg;
    /// <summary>
    /// Protected, so derived classes can read and replace the project info object directly; it
    /// starts as null until assigned.
    /// </summary>
    protected nmProjInfo.nmProjInfoCls m_ProjInfo;

    /// <summary>
    /// Starts false by default and, being protected, can be set by derived classes without going
    /// through any method of this class.
    /// </summary>
    protected bool m_bIsDirty;

    /// <summary>
    /// Protected tree node reference that defaults to null, so any reader must allow for no node
    /// having been stored yet.
    /// </summary>
    protected TreeNode _ndOld;

    /// <summary>
    /// Starts at zero, the default for an int field.
    /// </summary>
    protected int m_iOldSelectionLen;

    protected bool m_bLoaded;

    bool m_bRefreshTemplateFileTextView;

    /// <summary>
    /// Explicitly initialized to false, which is already the default for a bool field; the
    /// initializer only makes the starting value visible.
    /// </summary>
    bool _dfFileTextClearSelection_InProcess = false;

    /// <summary>
    /// Protected reference to an nmShared.nmRedrawDriver; it is null until assigned.
    /// </summary>
    protected nmShared.nmRedrawDriver m_RedrawDriver;

    /// <summary>
    /// Defaults to null, so until a node is stored here there is no current filter node.
    /// </summary>
    TreeNode _ndAllParamsCurFilter = null;

    #region registry's variables

    /// <summary>
    /// A RegistryKey wraps an open registry handle and implements IDisposable, so whatever code
    /// opens the key owns it and is responsible for closing it.
    /// </summary>
    RegistryKey _regKey;

    #endregion

    #region Events

    /// <summary>
    /// A public field of delegate type rather than an event. Outside code can overwrite it with =,
    /// dropping every earlier handler, and can invoke it directly. While no handler is attached it
    /// is null, and invoking it then throws NullReferenceException unless the call is guarded.
    /// </summary>
    public OnResetModelProjectEventHandler OnResetModelProject;

    #endregion

    bool _visibleInited;

    bool _projInfoUpdateLoaded;

    TreeNode _curDragNode_trvMain;

    /// <summary>
    /// Typed as the base Control, so it can refer to any of the editor controls declared above,
    /// whatever their concrete plugin type.
    /// </summary>
    System.Windows.Forms.Control _previousEditor;

    /// <summary>
    /// This flag and the two InProcess flags after it start false like every bool field, and they
    /// are instance state, so two controls never share them.
    /// </summary>
    bool _trvMain_AfterSelect_Ignore;

    bool _trvMain_AfterSelect_InProcess;

    bool dfFileText_SelectionChanged_InProcess;

    /// <summary>
    /// The false initializer repeats the default; it does not change behaviour.
    /// </summary>
    bool _tabMain_SelectedIndexChanged = false;

    private bool _bIsWrkStatus;

    /// <summary>
    /// Explicitly false at construction, the same as the default.
    /// </summary>
    private bool _passwordProtected = false;

    private bool _ignore_FillCpuListIfSelected;

    /// <summary>
    /// Starts at zero; an int counter wraps around without error on overflow unless it is used
    /// inside a checked context.
    /// </summary>
    private int _iParamsCounter;

    private bool _bAddParamsMode;

    /// <summary>
    /// Column positions 0 to 3 of a four-column table. ciColDataTableCpu_ColCount equals one more
    /// than the highest index, so adding a column means giving it index 4 and raising the count to
    /// match.
    /// </summary>
    const int ciColDataTableCpuUsed = 0;

    const int ciColDataTableCpuName = 1;

    const int ciColDataTableCpuId = 2;

    const int ciColDataTableCpuCount = 3;

    /// <summary>
    /// Must stay equal to the number of CPU column constants above; for example, with indexes 0, 1,
    /// 2 and 3 the count is 4.
    /// </summary>
    const int ciColDataTableCpu_ColCount = 4;

    /// <summary>
    /// Column positions 0 to 4 for a second, five-column table of agent settings. Unlike the CPU
    /// set there is no count constant beside them, so any column count used with this table has to
    /// match these five indexes by hand.
    /// </summary>
    const int ciColDataTableAgentSettingsAddress = 0;

    const int ciColDataTableAgentSettingsUseSsl = 1;

    const int ciColDataTableAgentSettingsUseLogin = 2;

    const int ciColDataTableAgentSettingsLogin = 3;

    /// <summary>
    /// Highest agent-settings index; a table built with fewer than five columns would not have a
    /// column at this position.
    /// </summary>
    const int ciColDataTableAgentSettingsPassword = 4;

    bool XMLTreeEditor_SelectionChanged_InProcess;

    /// <summary>
    /// Drag sources for the templates tree and the model-types list; both are null by default,
    /// meaning no drag is in progress.
    /// </summary>
    TreeNode _curDragNode_trvTemplates;

    ListViewItem _curDragItem_lvModelTypes;

    bool _IsSaveTemplates;

    bool _ISLoadTemplates;

    /// <summary>
    /// Stores a height in pixels; it starts at zero, which is also what is read before any height
    /// has been saved.
    /// </summary>
    int _pnlMainLeftOldHeight;

    /// <summary>
    /// Both IgnoreUpdating flags start false, so updates are not ignored until one of them is set.
    /// </summary>
    bool _grdAllParams_IgnoreUpdating;

    bool _transLinkEditor_IgnoreUpdating;

    /// <summary>
    /// Starts false at construction like every bool field here, and each control instance has its
    /// own copy.
    /// </summary>
    bool _modelLinks_CurrentItemChanged_called;
    #endregion
  }
}
