/*
 * Declares the state of nmProjSettingsAuto, a UserControl that implements IDetailControl: the
 * Windows Forms controls it holds, one static slot for an instance, column-index constants, and
 * private flags and cached references. There are no methods here, so nothing runs; unless an
 * initializer is shown, each field starts at its language default (null, false or 0). The control
 * fields range from stock types such as TabControl, ContextMenuStrip, Splitter, Panel, file
 * dialogs and image lists to nmTreeView trees, nmGridCtl grids and editor controls from the
 * nmProjSettings.plugins namespaces.
 */
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;

using iosoLog;

using Microsoft.Win32;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Renci.SshNet.Messages.Connection;

using nmGrid.ColumnTypes;

using nmMUISupport;

using nmNetworkTools;

using nmOptimizerLib;

using nmProjInfo;

using nmProjInfoData;

using nmProjSettings.plugins;
using nmProjSettings.plugins.Flow3D;
using nmProjSettings.plugins.FlowVision;
using nmProjSettings.plugins.Loop;
using nmProjSettings.plugins.SSH;

using NmSecurity;

using nmShared;

using nmShared2;

using nmSharedConst;

using nmSharedEvents;

using nmWinControls;
using nmWinControls.Utils;

using static nmShared.nmConsts;
using static nmShared.nmFuncs;
using static nmShared.nmServer;

namespace nmProjSettings
{
	public partial class nmProjSettingsAuto : UserControl, IDetailControl
	{
		/// <summary>
		/// None of the control fields from here to pnlPlugins has an initializer, so each one is
		/// null until something assigns it, and using a member of one before then throws
		/// NullReferenceException.
		/// </summary>
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tbpDataExchangeFile;
		private System.Windows.Forms.Panel pnlRefPoints;
		private System.Windows.Forms.ListBox lstRefPoint;
		private System.Windows.Forms.Label lblRefPoint;
		private System.Windows.Forms.TabPage tbpLinks;
		private nmChart.nmChartCtl nmChartCtl1;
		private System.Windows.Forms.TabPage tbpInputList;
		private System.Windows.Forms.TabPage tbpOutputList;
		private System.Windows.Forms.Splitter splMain;
		private nmWinControls.nmTreeView trvMain;
		/// <summary>
		/// The mniTvNode... items are stored as separate fields, so code can enable, hide or
		/// relabel any of them directly without searching the strip's Items collection.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip mnuTreeView;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeRemove;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeClear;
		private System.Windows.Forms.ToolStripSeparator mniTvSeparator6;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeProps;
		private System.Windows.Forms.ContextMenuStrip mnuFileText;
		private System.Windows.Forms.ContextMenuStrip mnuRefPointList;
		/// <summary>
		/// Despite their names, menuItem4, menuItem5, menuItem3, menuItem7 and the other menuItemN
		/// fields are ToolStripSeparator instances, not ToolStripMenuItem instances, so they cannot
		/// be checked or given a shortcut key the way menu items can.
		/// </summary>
		private System.Windows.Forms.ToolStripSeparator menuItem4;
		private System.Windows.Forms.ToolStripMenuItem mniLvRemove;
		private System.Windows.Forms.ToolStripMenuItem mniLvProps;
		private System.Windows.Forms.ToolStripMenuItem mniLvClear;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddModel;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddFileIn;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddFileOut;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddParamIn;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddParamOut;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddParamTransfer;
		private System.Windows.Forms.ToolStripSeparator mniTvSeparator5;
		private System.Windows.Forms.ToolStripMenuItem mniFtAddParamIn;
		private System.Windows.Forms.ToolStripMenuItem mniFtAddParamTransfer;
		private System.Windows.Forms.ToolStripMenuItem mniFtAddParamOut;
		private System.Windows.Forms.ToolStripSeparator menuItem5;
		private System.Windows.Forms.ToolStripMenuItem mniFtAddRefPoint;
		private System.Windows.Forms.ToolStripSeparator menuItem3;
		private System.Windows.Forms.ToolStripMenuItem mniFtFindText;
		private System.Windows.Forms.ToolStripMenuItem mniFtAddText;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeAddText;
		private System.Windows.Forms.ToolStripSeparator mniTvSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeMoveUp;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeMoveDown;
		private nmGrid.nmGridCtl grdInput;
		private nmGrid.nmGridCtl grdOutput;
		private System.Windows.Forms.ToolStripMenuItem mniAddTransferFile;
		/// <summary>
		/// HelpProvider and ToolTip are components, not controls: they are never placed in a panel,
		/// and they attach their text to other controls through their Set... methods.
		/// </summary>
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel pnlChart;
		private nmTextView.nmTextViewer dfFileText;
		private System.Windows.Forms.TextBox dfFileTextEditor;
		private System.Windows.Forms.Panel pnlFileTextEditor;
		private System.Windows.Forms.Panel pnlFileTextEditorButtons;
		private System.Windows.Forms.Button pbFileTextSave;
		private System.Windows.Forms.ToolStripSeparator menuItem7;
		private System.Windows.Forms.ToolStripMenuItem mniFtCopy;
		private System.Windows.Forms.TabPage tbpCPU;
		private System.Windows.Forms.ToolStripSeparator mniTvSeparator7;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeModelSafeFiles;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblMaxNodeVal;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblNotSetCalcPointNum;
		private System.Windows.Forms.Panel pnlCpuUnknown;
		private System.Windows.Forms.Panel pnlStandart;
		private nmSWParamsCtl SWEditor;
		/// <summary>
		/// Disposing an IContainer disposes every component that was added to it, so components
		/// registered here are released with it and components that were never added are not.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private nmExcelParamsCtl ExcelEditor;
		private nmProjSettings.plugins.Loop.iosoLoopEditor LoopEditor;
		private System.Windows.Forms.Panel pnlPlugins;

		/// <summary>
		/// Because this field is static, every instance in the process shares one slot. Assigning a
		/// new instance replaces the reference for all readers, and while the field holds a
		/// control, that control stays reachable by the garbage collector even after it leaves its
		/// form.
		/// </summary>
		public static nmProjSettingsAuto ActiveCtl;

		/// <summary>
		/// The value is a single space. As a const it is copied into each call site at compile
		/// time, and because it is protected, derived classes can see it.
		/// </summary>
		protected const string csDefaultParamSeparator = " ";

		/// <summary>
		/// Subclasses can read and replace this field directly because it is protected; it starts
		/// null.
		/// </summary>
		protected nmProjInfoCls m_ProjInfo;

		protected bool m_bIsDirty;

		protected TreeNode _ndOld = null;

		protected int m_iOldSelectionLen;

		/// <summary>
		/// The false initializer here, like the null on _ndOld and the false on
		/// dfFileText_SelectionChanged_InProcess, only restates the default value.
		/// </summary>
		protected bool m_bLoaded = false;

		protected nmRedrawDriver m_RedrawDriver;

		private frmPleaseWaitDlg m_waitDlg = null;

		private bool m_bRefreshTemplateFileTextView;
		private bool _dfFileTextClearSelection_InProcess;

		private TreeNode _ndAllParamsCurFilter = null;

		/// <summary>
		/// RegistryKey implements IDisposable. A key kept here holds an open registry handle until
		/// Close or Dispose is called on it; the field starts null.
		/// </summary>
		private RegistryKey _regKey = null;

		private bool _visibleInited;

		private bool _projInfoUpdateLoaded = false;
		#region TreeView Drag&Drop

		private TreeNode _curDragNode_trvMain = null;

		#endregion

		#region Private

		private Control _previousEditor;

		/// <summary>
		/// The bool fields in this region are instance fields, so each control keeps its own copies
		/// starting at false; unlike ActiveCtl, they are not shared between instances.
		/// </summary>
		private bool _trvMain_AfterSelect_Ignore;
		private bool _trvMain_AfterSelect_InProcess;

		private bool dfFileText_SelectionChanged_InProcess = false;

		private bool _tabMain_SelectedIndexChanged;

		/// <summary>
		/// This field has no access modifier, so it is private, like the constants below; consts
		/// are also implicitly static.
		/// </summary>
		bool _bIsWrkStatus;

		private bool _passwordProtected = false;

		private bool _ignore_FillCpuListIfSelected;

		/// <summary>
		/// The counter starts at 0 for each instance. As an int, it wraps to a negative value past
		/// int.MaxValue unless the arithmetic is checked.
		/// </summary>
		private int _iParamsCounter;

		private bool _bAddParamsMode;
		private bool XMLTreeEditor_SelectionChanged_InProcess = false;

		#endregion

		/// <summary>
		/// These are zero-based column indexes for the CPU table: Used 0, Name 1, Id 2, Count 3.
		/// ciColDataTableCpu_ColCount is 4, one past the last index, so a loop running while i &lt;
		/// 4 visits each of the four columns once. A new column needs both a new index and a larger
		/// count.
		/// </summary>
		const int ciColDataTableCpuUsed = 0;
		const int ciColDataTableCpuName = 1;
		const int ciColDataTableCpuId = 2;
		const int ciColDataTableCpuCount = 3;
		const int ciColDataTableCpu_ColCount = 4;

		/// <summary>
		/// These are zero-based indexes for the agent settings table, from Address 0 to Password 4:
		/// five columns, with no count constant. The numbers overlap the CPU set, so index 1 means
		/// Name in one set and UseSsl in the other; use each set only with its own table.
		/// </summary>
		const int ciColDataTableAgentSettingsAddress = 0;
		const int ciColDataTableAgentSettingsUseSsl = 1;
		const int ciColDataTableAgentSettingsUseLogin = 2;
		const int ciColDataTableAgentSettingsLogin = 3;
		const int ciColDataTableAgentSettingsPassword = 4;

		#region TreeView Drag&Drop

		/// <summary>
		/// A #region only groups lines in the editor. This region has the same title as the earlier
		/// one, and splRefPoint compiles as an ordinary field.
		/// </summary>
		private System.Windows.Forms.Splitter splRefPoint;

		#endregion

		private System.Windows.Forms.ToolStripSeparator mniTvSeparator4;
		private System.Windows.Forms.ToolStripMenuItem mniAddFVDTFile;
		private System.Windows.Forms.ToolStripMenuItem mniAddFVRTFile;
		private nmProjSettings.plugins.FlowVision.nmFVModel FVXMLParamsList;
		private nmProjSettings.plugins.Flow3D.nmF3DModel Flow3DEditor;
		private nmProjSettings.plugins.ANSYS.nmANSYSParamsCtl ANSYSeditor;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeUpdateTempateContent;
		private System.Windows.Forms.Splitter splitterCPU;
		private nmNetworkTools.nmAgentLocator agentLocator;
		private System.Windows.Forms.TabPage tbpDeployment;
		/// <summary>
		/// The field has the same name as its type. Inside this class the bare name binds to the
		/// field, yet C# still lets nmModelDeployment.X reach static members of the type, and the
		/// same holds for nmProjectChart.
		/// </summary>
		private nmModelDeployment nmModelDeployment;
		private System.Windows.Forms.Panel pnlLocator;
		private System.Windows.Forms.Button pbSaveCPUProfile;
		private System.Windows.Forms.Button pbLoadCPUProfile;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeModelImport;
		private nmXMLTreeViewEditor XMLTreeEditor;
		private System.Windows.Forms.Panel pnlMainLeft;
		private nmWinControls.nmTreeView trvTemplates;
		private System.Windows.Forms.ListView lvModelTypes;
		private System.Windows.Forms.Label lblModelTemplates;
		private System.Windows.Forms.Panel pnlModelsTemplateShowHide;
		private System.Windows.Forms.PictureBox picModelTemplatesShowHide;
		private System.Windows.Forms.Panel pnlTemplatesShowHide;
		private System.Windows.Forms.Label lblFreeTemplates;
		private System.Windows.Forms.PictureBox picFreeTemplatesShowHide;
		private System.Windows.Forms.Panel pnlTrMainTrTemplates;
		private System.Windows.Forms.Splitter splitterTrMainAndTemplates;
		private System.Windows.Forms.Panel pnlTemplates;
		private System.Windows.Forms.ContextMenuStrip mnuTemplates;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesAddFolder;
		private System.Windows.Forms.ToolStripSeparator menuItem24;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesDelete;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesClear;
		private System.Windows.Forms.ToolStripSeparator menuItem27;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesProperties;
		private System.Windows.Forms.ToolStripSeparator menuItem29;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesImportModels;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeModelRun;
		private System.Windows.Forms.Panel pnlLeft3;
		private System.Windows.Forms.Panel pnlLeft2;
		private System.Windows.Forms.Panel pnlLeft4;
		private System.Windows.Forms.Panel pnlProjectBottom;
		private System.Windows.Forms.Panel pnlTemplatesBottom;
		private System.Windows.Forms.Panel pnlModelTemplatesBottom;
		private System.Windows.Forms.Splitter splitterModelTemplates;
		private System.Windows.Forms.Panel pnlTemplatesTop;
		private System.Windows.Forms.Panel pnlModelTemplatesTop;
		private System.Windows.Forms.ToolStripSeparator menuItem10;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesSelect;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesImport;
		private System.Windows.Forms.ToolStripMenuItem nmiTemplatesExport;
		private System.Windows.Forms.Panel pnlDataFileDetail;
		private System.Windows.Forms.Splitter splEditors;
		private nmProjSettings.plugins.Creo_Parametric.nmCreoModel nmCreoModel;
		private System.Windows.Forms.Panel pnlMainLeftBase;
		private System.Windows.Forms.Splitter spltTemplatesBase;
		private System.Windows.Forms.Panel pnlUslovnyeOboznacheniya;
		private System.Windows.Forms.Panel pnlLeft6;
		private System.Windows.Forms.Panel pnlUslovnyeOboznacheniyaShowHide;
		private System.Windows.Forms.Label lblUslovnyeOboznacheniya;
		private System.Windows.Forms.Panel pnlLeft5;
		private System.Windows.Forms.Panel pnlCpuUnknown2;
		private System.Windows.Forms.Panel pnlLineOutput;
		private nmWinControls.solriLinelLine lineOutput;
		private System.Windows.Forms.Panel pnlLineInputs;
		private nmWinControls.solriLinelLine lineInputs;
		private System.Windows.Forms.Panel pnlModelTypes;
		private System.Windows.Forms.Panel pnlUslovnueOboznachenijaMain;
		private nmProjSettings.plugins.Mathcad.nmMathcadParamsCtl nmMathcadParamsCtl;
		private nmWinControls.nmTreeView trvUslovnyeOboznacheniyaOutputs;
		private nmWinControls.nmTreeView trvUslovnyeOboznacheniyaGeneral;
		private nmWinControls.nmTreeView trvUslovnyeOboznacheniyaInputs;
		private System.Windows.Forms.CheckBox cbxCoreLoadModeAdaptive;
		private System.Windows.Forms.Label lblCalcNodesUsedCountCaption;
		private System.Windows.Forms.Label lblCalcNodesUsedCount;
		private System.Windows.Forms.ToolStripSeparator menuItem12;
		private System.Windows.Forms.ToolStripMenuItem mniFtProperties;
		private System.Windows.Forms.Label lblFileTemplateCurElemInfo;
		private System.Windows.Forms.Panel pnlFileTemplateCurElemInfo;
		private System.Windows.Forms.Label lblFileTemplateCurElemName;
		private System.Windows.Forms.Label label3;
		private nmProjSettings.plugins.SSH.nmSSHBaseControl nmSSHCommandsEditor;
		private System.Windows.Forms.Panel pnlStdEditors;
		private System.Windows.Forms.Panel pnlStdEditorsInternal;
		private nmProjSettings.plugins.MATLAB.nmMATLABctl nmMATLABctl;
		private nmProjSettings.plugins.NX.nmNXModel NXEditor;
		/// <summary>
		/// This namespace segment is spelled in Cyrillic letters, which C# identifiers allow; any
		/// reference must use the same characters to match.
		/// </summary>
		private nmProjSettings.plugins.КОМПАС3D.nmKOMPASModel KOMPASEditor;
		private nmProjSettings.plugins.PYTHON.nmPythonEditor PythonEditor;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeOpenFolder;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripLabel lblProject;
		private System.Windows.Forms.ToolStripButton tsbCollapseAll;
		private System.Windows.Forms.ToolStripButton tsbExpandAll;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeEdit;
		private System.Windows.Forms.ToolStripMenuItem mniCompressStringID;
		private System.Windows.Forms.ToolStripSeparator menuItem11;
		private System.Windows.Forms.ToolStripMenuItem mniRename;
		private System.Windows.Forms.TabPage tbpAllParams;
		private iosoProjParamsGridCtl grdAllParams;
		private System.Windows.Forms.SplitContainer splitContainerAllParams;
		private System.Windows.Forms.Button pbSplitContainerAllParamsPanelsChange;
		private System.Windows.Forms.RadioButton rbAllParams;
		private System.Windows.Forms.RadioButton rbAllParamsOnlyOut;
		private System.Windows.Forms.RadioButton rbAllParamsOnlyIn;
		private System.Windows.Forms.TabPage tbpTransferLinks;
		private nmTransferLinkEditor transLinkEditor;
		private iosoModelsProcessesCtl modelsProcesses;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Button pbShowSpecialSymbols;
		private System.Windows.Forms.Label lblFileTemplateInfoLeftOffset;
		/// <summary>
		/// Despite the lbl prefix, this field and lblFileTemplateInfoLeftDelimiter are Panel
		/// controls, and a Panel does not paint its Text property, so any text set on them stays
		/// invisible.
		/// </summary>
		private System.Windows.Forms.Panel lblFileTemplateInfoRightDelimiter;
		private System.Windows.Forms.Panel lblFileTemplateInfoLeftDelimiter;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeXmlImportModel;
		private System.Windows.Forms.ToolStripMenuItem mniTvNodeXmlExportModel;
		private System.Windows.Forms.ComboBox cbTemplateType;
		private nmProjectChart nmProjectChart;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.PictureBox pictureBoxChart;
		private System.Windows.Forms.Label lblLinks;
		private System.Windows.Forms.TabPage tabPage3;
		private nmAlgorithmChart nmProjectChartAlgorithm;
		private iosoModelLinksWithBtnsCtl modelLinks;
		private System.Windows.Forms.ImageList imageListBig;
		private System.Windows.Forms.TabPage tbpFiles;
		private nmFiles files;
		private System.Windows.Forms.ToolStripMenuItem tsmTestWizard;
		private System.Windows.Forms.Button pbMaster;
		private System.Windows.Forms.ImageList imgListMain;
		private System.Windows.Forms.ImageList imageList;
		private nmProjSettings.plugins.ModelConnectionAPI.nmConnectionAPIModel ConnectionAPIEditor;
		private System.Windows.Forms.ToolStripButton tsbMenu;
		private System.Windows.Forms.ToolStripSeparator mniTvSeparator2;
		private System.Windows.Forms.ToolStripSeparator mniTvSeparator3;
		/// <summary>
		/// The WebBrowser control must be created and used on a single-threaded apartment thread;
		/// on any other thread it throws ThreadStateException.
		/// </summary>
		private System.Windows.Forms.WebBrowser webBrowser;
		private System.Windows.Forms.ToolStripButton tsbAddModel;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem mniResetParamsFromDefault;

		/// <summary>
		/// Unlike _curDragNode_trvMain, this field has no initializer, yet it still starts null. A
		/// TreeNode or ListViewItem held here stays a valid object after it leaves its tree or
		/// list; its TreeView or ListView property then returns null.
		/// </summary>
		private TreeNode _curDragNode_trvTemplates;
		private ListViewItem _curDragItem_lvModelTypes;
		private bool _IsSaveTemplates;
		private bool _ISLoadTemplates;
		/// <summary>
		/// The stored height starts at 0 until a value is saved into it.
		/// </summary>
		private int _pnlMainLeftOldHeight;
		/// <summary>
		/// Like the other bool fields, _grdAllParams_IgnoreUpdating,
		/// _transLinkEditor_IgnoreUpdating and _modelLinks_CurrentItemChanged_called start false in
		/// each new instance.
		/// </summary>
		private bool _grdAllParams_IgnoreUpdating;
		private bool _transLinkEditor_IgnoreUpdating;
		private bool _modelLinks_CurrentItemChanged_called;
	}
}
