/*
 * Builds and wires up the project-settings user control: the constructor creates the designer
 * controls, applies localized text and help topics, sets painting styles, hides several tab pages
 * and trims the model-type list. It also routes the parameter and data-file events of many
 * integration editors to one shared set of handlers. The remaining methods are those handlers'
 * integrator-side partners. Each one finds the affected node in trvMain through nmTvMainHelper,
 * then patches or rebuilds the tree, marks the project dirty and raises the project-changed and
 * view-changed events. Everything here relies on InitializeComponent having run first, because
 * every step touches designer-created controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Soap;
using System.Drawing;
using nmGrid;

using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using iosoLog;
using static nmMUI.nmMUISupport;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, nmShared.IDetailControl
    {
        #region .TemplateStorage events

        /// <summary>
        /// Asks the shared template storage to update itself, passing an empty path string as the
        /// URI argument.
        /// </summary>
        private void TemplateStorageUpdate()
        {
            string sTemplateUriPath = "";
            _templateStorage.Update(sTemplateUriPath);
        }

        #endregion

        private object _oRefreshTemplateFileTextView = new object();


        /// <summary>
        /// Async request on TCP transport
        /// </summary>
        private nmAsyncRecordRequest _tcpAsyncRequest = new nmAsyncRecordRequest();

        /// <summary>
        /// Created along with the control, so TemplateStorageUpdate can call it without a null
        /// check.
        /// </summary>
        private nmShared.iosoTemplateStorage _templateStorage = new nmShared.iosoTemplateStorage();

        bool m_bRecreateGridColumns_InParam = true;
        bool m_bRecreateGridColumns_OutParam = true;

        bool _visibleTemplates = true;
        bool _visibleModelTypes = true;
        int _spltTemplatesBase_SplitPosition_cached = 100;

        private object _oSetCurrentProjectDataEditor = new object();
        private DialogResult _drPreviousChoice = DialogResult.Cancel;
        private int _splitPos = -1;
        private int _splitPos2 = -1;
        private int _elemHeight1 = 100;
        private int _elemHeight2 = 100;
        /// <summary>
        /// One preview dialog is created per control instance, eagerly at construction, rather than
        /// on each use.
        /// </summary>
        private nmPreviewDlg _dlgPreview = new nmPreviewDlg();

        public nmProjSettingsAuto()
        {
            // Must stay first: every following statement dereferences controls that
            // InitializeComponent creates, and moving anything above it would throw
            // NullReferenceException.
            InitializeComponent();
            InitTextValuesnmProjSettingsnmProjSettingsAuto();
            // Runs after the localized text setup. It reads the help file path for the currently
            // selected language, so the help keys assigned here follow the UI language.
            InitHelpTextValuesnmProjSettingsnmProjSettingsAuto();
            ActiveCtl = this;
            // The button gets a one-pixel border while special symbols are shown in dfFileText and
            // none otherwise, so its look mirrors the current state at start-up.
            pbShowSpecialSymbols.FlatAppearance.BorderSize = (dfFileText.ShowSpecialSymbols) ? 1 : 0;
            // OptimizedDoubleBuffer, UserPaint and AllPaintingInWmPaint together make the control
            // paint once per WM_PAINT into an off-screen buffer, which avoids flicker.
            // ResizeRedraw repaints the whole control whenever its size changes.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            m_RedrawDriver = new nmRedrawDriver(this);
            // These pages are defined in the designer but hidden at start. TabPages.Remove only
            // detaches a page without disposing it, so the page objects and their child controls
            // stay alive and can be inserted again later.
            tabMain.TabPages.Remove(tbpInputList);
            tabMain.TabPages.Remove(tbpOutputList);
            tabMain.TabPages.Remove(tbpDeployment);

            tabMain.TabPages.Remove(tbpTransferLinks);

            // The main panel cannot be shrunk below the current size of the show/hide panel.
            pnlUslovnueOboznachenijaMain.MinimumSize = pnlUslovnyeOboznacheniyaShowHide.Size;

            // The chained assignment gives both grids the same permission set. The enum flags are
            // OR-ed together and then cast to int because the property takes an int bit mask.
            grdInput.FlagsOfUserOperationsEnabled =
            grdOutput.FlagsOfUserOperationsEnabled =
            (int)
            (nmGrid.nmGridCtl.eUserOperationFlags.
                 duoReorderRows |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoMultiSelection |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoSetValues |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoAppendingRows |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoAltNavSystem |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoRowAdd |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoColUpDown |
             nmGrid.nmGridCtl.eUserOperationFlags.
                 duoShowProps
            );

            lblRefPoint.BackColor = nmMUISupport.clrBackColorRefPoint;
            // Shows the maximum CPU count constant as the label's text.
            lblMaxNodeVal.Text = nmMultiCPUConsts.iMaxCPUNum.ToString();

            #region _SWEditor events

            // Each integration editor below forwards its events to the same handlers named
            // SWEditor_*, so adding or removing a parameter or data file behaves the same
            // whichever editor raised it. SWEditor subscribes all nine shared events plus
            // data-file removal and the pre-change check.
            SWEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            SWEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            SWEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            SWEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            SWEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            SWEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            SWEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            SWEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            SWEditor.hAfterAddParams += new AfterAddParamsEventHandler(FVXMLParamsList_hAfterAddParams);
            // These two hooks let the editor delegate output-file removal, and the check before
            // changing project settings, to the integrator-level handlers.
            SWEditor.hDoRemoveOutDataFile += new DoRemoveDataFileDelegate(this.Integrator_DoRemoveDataFile);
            SWEditor.hCheckBeforeChangeProjSettings += new CheckBeforeChangeProjSettings(this.Integrator_hCheckBeforeChangeProjSettings);

            #endregion

            #region ANSYSeditor events

            // Subscribes the same nine shared handlers as SWEditor, but without the removal and
            // pre-change hooks.
            ANSYSeditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            ANSYSeditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            ANSYSeditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            ANSYSeditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            ANSYSeditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            ANSYSeditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            ANSYSeditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            ANSYSeditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            ANSYSeditor.hAfterAddParams += new AfterAddParamsEventHandler(FVXMLParamsList_hAfterAddParams);

            #endregion

            #region ExcelEditor events

            ExcelEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            ExcelEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            ExcelEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            ExcelEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            ExcelEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            ExcelEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            ExcelEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            ExcelEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            // Only ExcelEditor has a hook that runs before a data file is changed or removed, and
            // it uses its own handler.
            ExcelEditor.hBeforeChangeOrRemoveDataFile += new BeforeChangeOrRemoveDataFileEventHandler(this.ExcelEditor_hBeforeChangeOrRemoveDataFile);

            #endregion

            #region FVXMLParamsList events

            // Gets the shared parameter handlers and after-add-file handler, but no
            // before-add-data-file check.
            FVXMLParamsList.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            FVXMLParamsList.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            FVXMLParamsList.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            FVXMLParamsList.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            FVXMLParamsList.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            FVXMLParamsList.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            FVXMLParamsList.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            FVXMLParamsList.hAfterAddParams += new AfterAddParamsEventHandler(FVXMLParamsList_hAfterAddParams);

            #endregion

            #region Flow3DEditor events

            // Subscribes eight shared handlers. Unlike SWEditor, ANSYSeditor and FVXMLParamsList,
            // it has no batch after-add-parameters handler.
            Flow3DEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            Flow3DEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            Flow3DEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            Flow3DEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            Flow3DEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            Flow3DEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            Flow3DEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            Flow3DEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);

            #endregion

            #region ProEditor events

            // The Creo model editor is wired with exactly the same eight handlers as Flow3DEditor.
            nmCreoModel.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            nmCreoModel.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            nmCreoModel.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            nmCreoModel.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            nmCreoModel.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            nmCreoModel.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            nmCreoModel.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            nmCreoModel.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);

            #endregion

            #region NXEditor events

            // Has the same eight handlers as Flow3DEditor, plus the output-file removal and
            // pre-change hooks that SWEditor uses.
            NXEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            NXEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            NXEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            NXEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            NXEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            NXEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            NXEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            NXEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            NXEditor.hDoRemoveOutDataFile += new DoRemoveDataFileDelegate(this.Integrator_DoRemoveDataFile);
            NXEditor.hCheckBeforeChangeProjSettings += new CheckBeforeChangeProjSettings(this.Integrator_hCheckBeforeChangeProjSettings);

            #endregion

            #region KOMPASEditor events

            KOMPASEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            KOMPASEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            KOMPASEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            KOMPASEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            KOMPASEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            KOMPASEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            KOMPASEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            KOMPASEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            KOMPASEditor.hDoRemoveOutDataFile += new DoRemoveDataFileDelegate(this.Integrator_DoRemoveDataFile);
            KOMPASEditor.hCheckBeforeChangeProjSettings +=
                new CheckBeforeChangeProjSettings(this.Integrator_hCheckBeforeChangeProjSettings);
            // KOMPASEditor's project-info change reuses the Python editor's handler, which clears
            // link values and rebuilds the whole tree.
            KOMPASEditor.ProjInfoChanged += new EventHandler(this.PythonEditor_ProjInfoChanged);

            #endregion

            #region ConnectionAPIEditor events

            ConnectionAPIEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            ConnectionAPIEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            ConnectionAPIEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            ConnectionAPIEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            ConnectionAPIEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            ConnectionAPIEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            ConnectionAPIEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            ConnectionAPIEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            // Subscribes hDoRemoveDataFile rather than hDoRemoveOutDataFile, yet both end in the
            // same integrator removal handler.
            ConnectionAPIEditor.hDoRemoveDataFile += new DoRemoveDataFileDelegate(this.Integrator_DoRemoveDataFile);
            ConnectionAPIEditor.hCheckBeforeChangeProjSettings +=
                new CheckBeforeChangeProjSettings(this.Integrator_hCheckBeforeChangeProjSettings);
            ConnectionAPIEditor.ProjInfoChanged += new EventHandler(this.PythonEditor_ProjInfoChanged);
            // Selecting a parameter in this editor selects and reveals the matching node in
            // trvMain, through the same handler PythonEditor uses.
            ConnectionAPIEditor.hOnParamSelect += new OnParamSelectEventHandler(this.PythonEditor_hOnParamSelect);

            #endregion

            #region PythonEditor events

            // PythonEditor does not use the shared SWEditor_* handlers. Its pre-change check only
            // marks options dirty, and it reports parameter and file additions through its own
            // Python-specific handlers.
            PythonEditor.hCheckBeforeChangeProjSettings +=
                new CheckBeforeChangeProjSettings(this.PythonEditor_hCheckBeforeChangeProjSettings);
            PythonEditor.ProjInfoChanged += new EventHandler(this.PythonEditor_ProjInfoChanged);
            PythonEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(this.PythonEditor_hAfterAddDataFile);
            PythonEditor.hAfterAddPythonParam +=
                new nmProjSettings.plugins.PYTHON.AfterAddPythonParamEventHandler(this.PythonEditor_hAfterAddPythonParam);
            PythonEditor.hOnParamSelect += new OnParamSelectEventHandler(this.PythonEditor_hOnParamSelect);
            PythonEditor.ParamValueChanged += new nmProjSettings.plugins.PYTHON.nmPythonEditor.ParamValueChangedHandler(this.PythonEditor_ParamValueChanged);
            // Reacts to the end of a calculation run in the Python editor.
            PythonEditor.AfterCalculation += new EventHandler(this.PythonEditor_AfterCalculation);

            #endregion

            #region LoopEditor events

            // LoopEditor raises only a project-info change, which is handled by marking dirty,
            // refreshing and re-sorting models.
            LoopEditor.ProjInfoChanged += new EventHandler(this.LoopEditor_ProjInfoChanged);

            #endregion

            #region nmSSHCommandsEditor events

            // The SSH commands editor raises only a project-info change. Its handler renames the
            // model's executable-file node after the script it holds.
            nmSSHCommandsEditor.ProjInfoChanged += new EventHandler(this.nmSSHCommandsEditor_ProjInfoChanged);

            #endregion

            // One image list is shared by the link editor, the tree view menu and the template,
            // reference-point and file-text menus. The keys set in InitMenuImageKeys are names of
            // images in this list.
            transLinkEditor.ImageList = this.mnuTreeView.ImageList = this.mnuTemplates.ImageList =
                mnuRefPointList.ImageList = mnuFileText.ImageList = imgListMain;
            InitMenuImageKeys();
            // This assigns a static property, so the template directory follows the default
            // project's private storage path for every user of iosoProjTemplateHelper, not just
            // this control.
            iosoProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePrivatePath;
            this.nmProjectChart.HeadersImages = imageListBig;
            nmProjectChartAlgorithm.HeadersImages = ImageListMain;
            files.MenuImages = ImageListMain;

            #region [+] Removed temporary tab WS

            // tabPage2 is detached from tabControl1 in the same way as the tabMain pages above.
            tabControl1.TabPages.Remove(tabPage2);

            #endregion [+] Removed temporary tab WS

            #region [+] Lv Model Types as for Ws

            // The designer list must hold at least 14 items, or reading Items[13] throws
            // ArgumentOutOfRangeException. The five items are captured before Clear because Clear
            // empties the collection.
            var firstTnModels = lvModelTypes.Items[0];
            var secondTnModels = lvModelTypes.Items[5];
            var thirdTnModels = lvModelTypes.Items[6];
            var fiveTnModels = lvModelTypes.Items[12];
            var sixTnModels = lvModelTypes.Items[13];

            lvModelTypes.Items.Clear();

            // The captured items are re-added in the order of their original indexes 0, 5, 6, 12
            // and 13, so the list ends up with exactly these five.
            lvModelTypes.Items.Add(firstTnModels);
            lvModelTypes.Items.Add(secondTnModels);
            lvModelTypes.Items.Add(thirdTnModels);
            lvModelTypes.Items.Add(fiveTnModels);
            lvModelTypes.Items.Add(sixTnModels);

            #endregion [+] Lv Model Types as for Ws
        }

        /// <summary>
        /// Points the help provider at the help file for the current language, then gives each
        /// control a Topic navigator and a keyword. With these set, pressing F1 over a control
        /// opens that topic.
        /// </summary>
        private void InitHelpTextValuesnmProjSettingsnmProjSettingsAuto()
        {
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tabMain, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tabMain, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_TabControl_tabMain_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpDataExchangeFile, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpDataExchangeFile, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(dfFileText, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(dfFileText, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_RichTextBox_dfFileText_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(lstRefPoint, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(lstRefPoint, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_ListBox_lstRefPoint_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpLinks, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpLinks, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_TabPage_tbpLinks_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nmChartCtl1, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nmChartCtl1, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_nmChartCtl_nmChartCtl1_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(trvMain, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(trvMain, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_nmTreeView_trvMain_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(pnlChart, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pnlChart, nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_Panel_panel1_helpProvider_HelpKeyword);
            helpProvider.SetHelpKeyword(this.nmModelDeployment, nmMUISupportHelp.nmProjSettings_deploy_HelpKeyword);
            helpProvider.SetHelpNavigator(Flow3DEditor, HelpNavigator.Topic);
            // The integration editors and LoopEditor use literal topic paths, which are resolved
            // inside the help file set above. The other controls use keywords from
            // nmMUISupportHelp.
            helpProvider.SetHelpKeyword(Flow3DEditor, "Integration/FLOW3D_integration.htm");
            helpProvider.SetHelpNavigator(SWEditor, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(SWEditor, "Integration/SW_integration.htm");
            helpProvider.SetHelpNavigator(ANSYSeditor, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(ANSYSeditor, "Integration/ANSYS_WB_integration.htm");
            helpProvider.SetHelpNavigator(LoopEditor, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(LoopEditor, "Setting_project/Auto/SettingObjects/Setting_Loop.htm");
            // These controls get hover tooltips from localized strings instead of help topics.
            toolTip.SetToolTip(pbLoadCPUProfile, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Button_pbLoadCPUProfile_helpProvider_HelpString);
            toolTip.SetToolTip(pbSaveCPUProfile, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Button_pbSaveCPUProfile_helpProvider_HelpString);
            toolTip.SetToolTip(lblUslovnyeOboznacheniya, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblUslovnyeOboznacheniya_helpProvider_HelpString);
            toolTip.SetToolTip(cbxCoreLoadModeAdaptive, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbxCoreLoadModeAdaptive_helpProvider_HelpString);
            mniTvNodeXmlImportModel.ToolTipText = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_mniTvNodeXmlImportModel_ToolTipText;
            mniTvNodeXmlExportModel.ToolTipText = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_mniTvNodeXmlExportModel_ToolTipText;
        }

        /// <summary>
        /// Selects and scrolls to the tree node for the chosen parameter. If nmTvMainHelper.Find
        /// locates no node, for example because the parameter is not in trvMain, the handler does
        /// nothing.
        /// </summary>
        private void PythonEditor_hOnParamSelect(nmProjInfo.nmFileParamInfo fpi)
        {
            var node = nmTvMainHelper.Find(m_ProjInfo, this.trvMain, fpi);

            if (node == null)
                return;

            this.trvMain.SelectedNode = node;
            node.EnsureVisible();
        }

        /// <summary>
        /// Each key is the name of an image in the shared image list assigned in the constructor.
        /// Renaming an image there means updating the matching string here.
        /// </summary>
        private void InitMenuImageKeys()
        {
            // rp mnu
            mniFtAddParamIn.ImageKey = "ParamIn";
            mniFtAddParamTransfer.ImageKey = "ParamTransDstXfromY";
            mniFtAddParamOut.ImageKey = "ParamOut";
            mniFtAddText.ImageKey = "ParamText";
            mniFtAddRefPoint.ImageKey = "RefPoint";
            mniFtFindText.ImageKey = "Find";
            mniFtCopy.ImageKey = "Copy";
            mniFtProperties.ImageKey = "Properties";
            // lv
            mniLvRemove.ImageKey = "Delete";
            mniLvClear.ImageKey = "DeleteAll";
            mniLvProps.ImageKey = "Properties";
            // templates    
            nmiTemplatesAddFolder.ImageKey = "AddFolder";
            nmiTemplatesDelete.ImageKey = "Delete";
            nmiTemplatesClear.ImageKey = "DeleteAll";
            nmiTemplatesProperties.ImageKey = "Properties";
            nmiTemplatesImportModels.ImageKey = "Import";
            nmiTemplatesSelect.ImageKey = "Select";
            nmiTemplatesImport.ImageKey = "OpenFolder";
            nmiTemplatesExport.ImageKey = "Save";
            // tn mnu
            mniRename.ImageKey = "Rename";
            mniTvNodeAddModel.ImageKey = "Model";
            mniTvNodeAddFileIn.ImageKey = "FileIn";
            mniTvNodeAddFileOut.ImageKey = "FileOut";
            mniAddTransferFile.ImageKey = "FileTransDst";
            mniTvNodeAddParamIn.ImageKey = "ParamIn";
            mniTvNodeAddParamTransfer.ImageKey = "ParamTransDstXfromY";
            mniTvNodeAddParamOut.ImageKey = "ParamOut";
            mniTvNodeAddText.ImageKey = "ParamText";
            mniAddFVDTFile.ImageKey = "FileFVDT";
            mniAddFVRTFile.ImageKey = "FileFVRT";
            mniTvNodeRemove.ImageKey = "Delete";
            mniTvNodeClear.ImageKey = "DeleteAll";
            mniTvNodeProps.ImageKey = "Properties";
            mniTvNodeModelSafeFiles.ImageKey = "SafeFiles";
            mniTvNodeUpdateTempateContent.ImageKey = "UpdateContent";
            mniTvNodeModelImport.ImageKey = "Import";
            mniTvNodeModelRun.ImageKey = "TuningRun";
            mniTvNodeOpenFolder.ImageKey = "OpenFolder";
            mniTvNodeEdit.ImageKey = "Edit";
            mniCompressStringID.ImageKey = "ResetIndexes";
        }

        #region INTEGRATOR EVENTS

        #region nmSSHCommandsEditor

        /// <summary>
        /// Renames the model's executable-file node after the SSH script stored on the model. It
        /// returns quietly at each missing step: the sender is not an nmModelInfo, the model node
        /// is not found, no child is an executable file, or the csSSHXMLTask property is absent.
        /// </summary>
        private void nmSSHCommandsEditor_ProjInfoChanged(object sender, EventArgs e)
        {
            if (!(sender is nmModelInfo))
                return;

            nmModelInfo _mi = ((nmModelInfo) sender);
            TreeNode thisModelNode = nmTvMainHelper.FindModel(
                m_ProjInfo,
                this.trvMain,
                _mi.ID);

            if (thisModelNode == null)
                return;

            TreeNode existingReadFileNode = null;
            //Search the executable file(file where we want to add our script)
            foreach (TreeNode child in thisModelNode.Nodes)
                if (nmTvMainHelper.IsFileExe(child))
                {
                    existingReadFileNode = child;
                    break;
                }

            if (existingReadFileNode is null)
            {
                return;
            }

            nmModelInfo.CustomProperty prop;

            if (!_mi.CustomProperties.TryGetValue(
                nmCustomPropertiesNames.csSSHXMLTask,
                out prop))
                return;

            // The script is parsed from the XML text held in the custom property's value. Only its
            // Name is used, as the node caption.
            var script = sshScriptPippeline.CreateFromXmlString(prop.value);
            existingReadFileNode.Text = script.Name;
        }

        #endregion

        #region PythonEditor

        /// <summary>
        /// Adds a text-format parameter to the data file for a parameter created in the Python
        /// editor. It is an input or an output depending on IsInput, and it is linked to the
        /// integrator.
        /// </summary>
        private void PythonEditor_hAfterAddPythonParam(nmProjInfo.nmDataFileInfo dfi, bool IsInput)
        {
            var fpi = this.FileParamInfoDefault();
            fpi.Format.FormatType = nmFileParamFormatType.fvParamFormatTxt;
            fpi.Type = IsInput ? nmProjInfo.nmFileParamType.fvpIn : nmProjInfo.nmFileParamType.fvpOut;
            fpi.LinkType = nmProjInfo.nmFileParamLinkType.fvlntIntegrator;
            // The name is generated only after Type and FormatType are set, because ParamNameNew
            // takes both to build a new project-wide name.
            fpi.Name = this.m_ProjInfo.ParamNameNew(fpi.Type, fpi.Format.FormatType, "");
            // New Python parameters start with a field length of 6 and a precision of 4.
            fpi.Format.Length = 6;
            fpi.Format.Precision = 4;

            // The tree node is looked up from the data file. The result goes to SimpleParamAdd
            // without a null check.
            var tn = nmTvMainHelper.Find(m_ProjInfo, this.trvMain, dfi);

            this.SimpleParamAdd(tn, fpi);
        }

        /// <summary>
        /// Shows a data file reported by the Python editor in trvMain. If a node for the file
        /// already exists, only its text is refreshed. Otherwise a new child is added under the
        /// model's node.
        /// </summary>
        private void PythonEditor_hAfterAddDataFile(nmProjInfo.nmModelInfo _mi, bool bIsInFile,
            nmProjInfo.nmDataFileInfo nmdfi)
        {
            string sText = nmdfi.Name;

            int imgindex;

            // Four icon cases: a geometry file gets a geometry icon and any other file a data-file
            // icon, each in an input or output variant. For example, an output file that is not
            // geometry gets ciImgIndexFileDatOut.
            if (!nmTvMainHelper.IsGeometryFile(nmdfi))
            {
                imgindex = bIsInFile ? nmTvModelIcon.ciImgIndexFileDatIn : nmTvModelIcon.ciImgIndexFileDatOut;
            }
            else
            {
                imgindex = bIsInFile ? nmTvModelIcon.ciImgIndexDataFileGeomIn : nmTvModelIcon.ciImgIndexDataFileGeomOut;
            }


            var nodeExists = nmTvMainHelper.Find(m_ProjInfo, this.trvMain, nmdfi);

            if (nodeExists == null)
            {
                var nodeModel = nmTvMainHelper.FindModel(
                    m_ProjInfo,
                    this.trvMain,
                    _mi.ID);

                // If the model node is not found, no node is added, but the controls below are
                // still refreshed.
                if (nodeModel != null)
                {
                    var addedNode = nmTvMainHelper.AddChild(
                        nodeModel,
                        sText,
                        imgindex,
                        0,
                        nmProjInfo.nmProjInfoElemType.pietUnknown);

                    if (bIsInFile)
                    {
                         // Input files are moved to index 0 under the model, so the newest input
                         // file appears above the model's other children.
                         nmTvMainHelper.MoveNodeOnly(this.trvMain, addedNode.Parent.Nodes, addedNode, 0, false);
                    }

                    // The Tag holds the data file's ID. Later Find calls on this file can then
                    // locate the node, and a second notification renames it instead of adding a
                    // duplicate.
                    addedNode.Tag = nmdfi.ID;
                }
            }
            else
                nodeExists.Text = sText;

            ProjInfoUpdateControls(false);
        }

        /// <summary>
        /// Used by the Python, KOMPAS and ConnectionAPI editors. It clears the link values, updates
        /// the controls and rebuilds the whole tree before raising both change events, so listeners
        /// see the refreshed state.
        /// </summary>
        private void PythonEditor_ProjInfoChanged(object sender, EventArgs e)
        {
            this.modelLinks.ClearValues(true);
            ProjInfoUpdateControls(false);
            UpdateTree(trvMain, false);
            FireProjInfoChanged();
            FireProjViewChanged();
        }

        /// <summary>
        /// Always allows the change: it marks the options as dirty and returns true.
        /// </summary>
        private bool PythonEditor_hCheckBeforeChangeProjSettings()
        {
            SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.eOptions);
            return true;
        }

        #endregion

        #region LoopEditor

        /// <summary>
        /// Marks the project dirty with a flag combination given as a raw number. It then refreshes
        /// the controls and only re-sorts the model nodes, instead of rebuilding the tree, before
        /// raising both change events.
        /// </summary>
        private void LoopEditor_ProjInfoChanged(object sender, EventArgs e)
        {
            SetDirty((nmProjInfo.nmProjInfoCls.DirtyFlags)520);
            ProjInfoUpdateControls(false);
            nmTvMainHelper.SortModels(this.trvMain, this.m_ProjInfo);
            FireProjInfoChanged();
            FireProjViewChanged();
        }

        #endregion

        #endregion
    }
}
