/*
 * Builds and tears down the results viewer control. The constructor runs InitializeComponent and
 * fills localized captions, tooltips and help keywords. It then tags the three data tabs with
 * their index constants and links the Pareto, objective-improvement and history grids to one
 * another for shared formatting. Only after that does it wire grid events and extra context-menu
 * items, since those steps need the grids and menus created. SelPnt finds a point by the number
 * iIndex + 1 in a grid's first data column, selects it in the grid and hands the same number to
 * the graph union control. Dispose detaches from the shared filter dialog and disposes each grid
 * together with its inner grid.
 */
namespace nmResult
{
    using nmGraphs;
    using nmGrid;
    using nmGrid.Forms;
    using nmGridProtocol;
    using nmMUI;
    using nmProjInfo;
    using nmProjSettings.fns;
    using nmProjSettings.plm;
    using nmShared;
    using nmSharedConst;
    using nmTaskSetting.render;
    using nmWinControls;
    using nmWinControls.nmTrackBar;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Представляет элемент управления, который позволяет просматривать результаты работы проекта
    /// </summary>
    public partial class nmResultCtl : UserControl, IDetailControl, IiosoDataViewSupport
    {
        /// <summary>
        /// Created in the constructor and bound to this control instance.
        /// </summary>
        private nmRedrawDriver m_RedrawDriver;
        private TabPage tabPareto;
        private TabPage tabObjImpr;
        private TabPage tabHistory;
        private nmGridCtl grdHistory;
        private nmGridCtl grdObjImpr;
        private ComboBox cmbObjImpr;
        private TabControl tabMain;
        private nmGridCtl grdPareto;
        private Label lblObjImpr;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        private TabPage tabInfo;
        private Panel pnlProfilies;
        private Label label8;
        private ComboBox cbProfilies;
        private ImageList imgListProfile;
        private nmGraphs.nmGraphTracks nmParetoGraphTracks;
        private nmGraphs.nmGraphTracks nmObjImprGraphTracks;
        private PictureBox picBoxFilterState;
        private WebBrowser webBrowser;
        private nmGraphs.nmGraphTracks nmGphTrcksHistory;
        private iosoGraphUnionCtl graphUnion;
        private Splitter splitterViewMode;
        private Panel pnlSettings;
        private TrackBar tbarIter;
        private Button pbIterIndexFirst;
        private Button pbIterIndexLast;
        private NumericUpDown nudIterIndex;
        private Label label10;       
        private CheckBox chbxTrackWatch;
        private ToolStrip tsViewMode;
        private ToolStripButton tsbViewModeGrid;
        private ToolStripButton tsbViewModeGridGraph;
        private ToolStripButton tsbViewModeGraph;
        private ToolStripSeparator tssSeparator;
        private ToolStripButton tsbViewModeTracks;
        private Panel panel4;
        private Panel panel5;
        private Panel panel1;
        private Panel pnlDelimiter;
        private SplitContainer splitContainerObjImpr;
        private Panel pnlOffsetLeft_Profile;
        private Panel pnlUnderline;
        private CheckBox chbxShowLastPoint;
        private Button pbPlayMove;
        private System.Windows.Forms.Timer timerMovie;
        private Button pbChangeSpeed;
        private Panel pnlToolbar;
        private ToolStrip tsTop;
        private ToolStripButton tsbTopSave;
        private ToolStripButton tsbTopDeleteCurrent;
        private ToolStripSeparator tsbTopSeparator;
        private ToolStripButton tsbTopApproximator;
        private ToolStripButton tsbTopSaveAsNew;
        private Splitter splTableInfo;
        private iosoTableInfoCtl tableInfo;
        private Label lblHideVertexDiagrams;
        /// <summary>
        /// Container for designer components; Dispose releases it only when called with disposing
        /// set to true.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Индекс закладки с информацией о 2D-диаграммах допустимого множества решений
        /// </summary>
        protected const int ciTabParetoIndex = 0;
        /// <summary>
        /// Индекс закладки с информацией о значениях целевых функциях
        /// </summary>
        protected const int ciTabObjImprIndex = 1;
        /// <summary>
        /// Индекс закладки с информацией о журнале итераций
        /// </summary>
        protected const int ciTabHistoryIndex = 2;
        protected nmProjInfo.nmProjInfoCls m_ProjInfo;
        private SplitContainer splitContainerPareto;
        private int m_iParetoGridUpdateThreadId;
        private int m_lLastRowIndex;
        private bool m_bHistrGridScroll;
        private bool m_bgrdParetoScroll;
        private bool bgrdObjImprScroll;
        private int m_iObjImprGridUpdateThreadId;
        private bool m_bObjImprComboUpdate;
        private object[] m_arrParamOld;
        private uint m_uiTaskIdOld;
        private bool _bUpdateUI = false;
        protected bool m_bIsDirty;
        private bool _ignore_FireProjViewChanged;
        private bool m_bEmulatePush;
        private bool _bSaveUI = false;
        private bool _bLoadUI = false;
        private SplitContainer splitContainerHistory;
        private double[] _dArrParetoMin;
        private double[] _dArrParetoMax;
        private double[] _dArrObjImpMin;
        private double[] _dArrObjImpMax;
        private double[] _dArrHistoryMin;
        private double[] _dArrHistoryMax;
        private uint[] _iArrFilterID;
        private bool _bIsUpdateNudIndex = false;
        private bool _bIsInitIterGUI;
        private bool _blockTracksUpdate;
        private object _lockObject_MinMaxSet = new object();
        private int m_iLastHistTaskIndex = -1;
        private int m_iLastParetoTaskIndex = -1;
        private int m_iLastObjImprTaskIndex = -1;
        private bool _bIsTaskRun = false;
        private bool _freezeUpdate_GraphUnion;
        private bool m_bHistoryGridBreakCellEnter = true;
        private nmProjInfo.RestCurVisPresentation _viewType = RestCurVisPresentation.Grid;
        private double _splitterViewModePositionPercentage = 0.50;
        private bool _SaveGraphSettings;
        private nmProjInfo.RestCurVisPresentation _viewTypeNew;
        private bool _changeIterIndex;
        private int m_iArrColToolTipIndex = -1;
        private bool _ignoreChangeIterIndex;
        private bool _graphUnion_OnGraphPropChanged;
        private bool _canUpdateTracks = true;
        private int _widthTableInfo = -1;
        private int _bestPointCallIndex = -1;
        private int _iIntervalValue = 1;
        

        /// <summary>
        /// Adds result-specific commands to a grid's existing context menu by finding anchor items
        /// through their localized captions and inserting relative to them. The grid's own menu
        /// must already exist, as the assert checks. The local itemSeparator serves as the current
        /// anchor, even when it holds an ordinary menu item.
        /// </summary>
        private void InitGridMenuItems(nmGrid.nmGridCtl grid)
        {
            // Добавление после колонок
            Debug.Assert(grid.ContextMenuStrip != null);
            // The column-move item is found by its text in the current language. That caption must
            // match what the grid put into its menu.
            ToolStripItem itemSeparator
                = nmContextMenuHelper.ItemByText(grid.ContextMenuStrip,
                                                 nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridColMove_Text);
            ToolStripMenuItem mniColumnSettings
                = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniGridFieldSettings_Text);
            mniColumnSettings.ImageKey = "ColumnSettings";
            mniColumnSettings.Click += new EventHandler(grds_MenuItemFieldSettingsClick);
            // Inserting at the anchor's index puts field settings directly before the column-move
            // item.
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(itemSeparator),
                                               mniColumnSettings);

            // Добавление после фильтров
            itemSeparator = new ToolStripSeparator();
            // A new separator goes right after field settings. The two model-file items then
            // follow it in order, each placed after the previous one.
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(mniColumnSettings) + 1,
                                               itemSeparator);
            ToolStripMenuItem mniModelSafeFiles
                = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelSafeFiles_Text);
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(itemSeparator) + 1,
                                               mniModelSafeFiles);
            ToolStripMenuItem mniModelExternalFilesView
                = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelExternalFilesView_Text);
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(mniModelSafeFiles) + 1,
                                               mniModelExternalFilesView);

            // Добавление после выделения точек
            itemSeparator
                = nmContextMenuHelper.ItemByText(grid.ContextMenuStrip,
                                                 nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridCopyRow_Text);
            // The anchor is now the copy-row item, and every point command below is placed after
            // it.
            ToolStripMenuItem mniCopyToParametricStudy
                = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToParametricStudies_Text);
            mniCopyToParametricStudy.ImageKey = "CopyToParametric";
            mniCopyToParametricStudy.Click += new EventHandler(grds_MenuItemCopyToParametricStudiesClick);
            // Copy-to-parametric-studies sits directly after copy row, and recalc is placed
            // directly after it.
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(itemSeparator) + 1,
                                               mniCopyToParametricStudy);
            ToolStripMenuItem mniRecalc
                = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniRecalcPoint_Text);
            mniRecalc.ImageKey = "RecalcPoint";
            mniRecalc.Click += new EventHandler(grds_RecalcPointClick);
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(mniCopyToParametricStudy) + 1,
                                               mniRecalc);
            // Only the history grid gets mark-as-abnormal, placed right after recalc. The
            // reference comparison requires grdHistory to be assigned before this method runs.
            if (grid == grdHistory)
            {
                ToolStripMenuItem mniMarkAsAbnormal
                    = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniMarkAsAbnormal_Text);
                mniMarkAsAbnormal.Click += new EventHandler(grds_MarkAsAbnormalClick);
                grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(mniRecalc) + 1,
                                                   mniMarkAsAbnormal);
            }
            // This item and the next are both inserted right after copy-to-parametric-studies, and
            // each insertion pushes the earlier ones down. The final order is therefore copy row,
            // copy to parametric studies, copy to status, point as user mark, recalc, and then
            // mark as abnormal on the history grid.
            ToolStripMenuItem mniPointAsUserMark
                        = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToUserMark_Text);
            mniPointAsUserMark.Click += new EventHandler(grds_PointAsUserMarkClick);
            mniPointAsUserMark.ImageKey = "CopyToUserMark";
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(mniCopyToParametricStudy) + 1,
                                               mniPointAsUserMark);
            ToolStripMenuItem mniCopyToStatus
                = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToStatus_Text);
            mniCopyToStatus.Click += new EventHandler(grds_PointToStatus);
            grid.ContextMenuStrip.Items.Insert(grid.ContextMenuStrip.Items.IndexOf(mniCopyToParametricStudy) + 1,
                                               mniCopyToStatus);
            // Заглушки
            mniModelSafeFiles.Enabled = false;
            mniModelExternalFilesView.Enabled = false;
        }

        /// <summary>
        /// Gives each of the three grids the extra menu items and the same seven handler methods,
        /// so each handler receives events from every grid. It ends by subscribing to the
        /// filter-update event of PlmTableDlg.ActiveDialog, which must be non-null when the control
        /// is constructed.
        /// </summary>
        private void InitEventHandlers()
        {
            // Работа в таблице результатов (Pareto)
            InitGridMenuItems(grdPareto);
            // The Pareto, objective-improvement and history grids each get an identical set of
            // subscriptions, so a change to one block should usually be mirrored in the other two.
            grdPareto.ShowFilters += new nmEventHandlerShowFilters(grds_OnShowFilters);
            grdPareto.ColumnInfoChange += new nmEventHandlerColumnInfoChange(grds_OnColumnInfoChange);
            grdPareto.QueryFilterGrid += new nmEventHandlerQueryFilterGrid(grds_QueryFilterGrid);
            grdPareto.BeforeUserInterfaceOperation += new nmEventHandlerBeforeUserInterfaceOperation(grds_BeforeUserInterfaceOperation);
            grdPareto.AfterUserInterfaceOperation += new nmEventHandlerAfterUserInterfaceOperation(grds_AfterUserInterfaceOperation);
            grdPareto.IsMainVerbEnabled += new nmEventHandlerIsMainVerbEnabled(grds_IsMainVerbEnabled);
            grdPareto.ModifyMenuBeforePopUp += new nmEventHandlerModifyMenuBeforePopUp(grds_ModifyMenuBeforePopUp);
            // Работа в таблице результатов (Obj)
            InitGridMenuItems(grdObjImpr);
            grdObjImpr.ShowFilters += new nmEventHandlerShowFilters(grds_OnShowFilters);
            grdObjImpr.ColumnInfoChange += new nmEventHandlerColumnInfoChange(grds_OnColumnInfoChange);
            grdObjImpr.QueryFilterGrid += new nmEventHandlerQueryFilterGrid(grds_QueryFilterGrid);
            grdObjImpr.BeforeUserInterfaceOperation += new nmEventHandlerBeforeUserInterfaceOperation(grds_BeforeUserInterfaceOperation);
            grdObjImpr.AfterUserInterfaceOperation += new nmEventHandlerAfterUserInterfaceOperation(grds_AfterUserInterfaceOperation);
            grdObjImpr.IsMainVerbEnabled += new nmEventHandlerIsMainVerbEnabled(grds_IsMainVerbEnabled);
            grdObjImpr.ModifyMenuBeforePopUp += new nmEventHandlerModifyMenuBeforePopUp(grds_ModifyMenuBeforePopUp);
            // Работа в таблице результатов (История)
            InitGridMenuItems(grdHistory);
            grdHistory.ShowFilters += new nmEventHandlerShowFilters(grds_OnShowFilters);
            grdHistory.ColumnInfoChange += new nmEventHandlerColumnInfoChange(grds_OnColumnInfoChange);
            grdHistory.QueryFilterGrid += new nmEventHandlerQueryFilterGrid(grds_QueryFilterGrid);
            grdHistory.BeforeUserInterfaceOperation += new nmEventHandlerBeforeUserInterfaceOperation(grds_BeforeUserInterfaceOperation);
            grdHistory.AfterUserInterfaceOperation += new nmEventHandlerAfterUserInterfaceOperation(grds_AfterUserInterfaceOperation);
            grdHistory.IsMainVerbEnabled += new nmEventHandlerIsMainVerbEnabled(grds_IsMainVerbEnabled);
            grdHistory.ModifyMenuBeforePopUp += new nmEventHandlerModifyMenuBeforePopUp(grds_ModifyMenuBeforePopUp);
            // The subscription puts this control into the dialog's event list. Dispose removes the
            // handler so that the dialog stops referencing the control.
            PlmTableDlg.ActiveDialog.NeedUpdateFilters += new PlmTableDlg.NeedUpdateFiltersEventHandlers(PlmTableDlg_NeedUpdateFilters);
        }


        /// <summary>
        /// Инициализация класса nmResult.nmResultCtl
        /// </summary>
        public nmResultCtl()
        {
            // Must run first, because every later step reads controls it creates.
            InitializeComponent();
            this.InitTextValuesnmResultnmResultCtl();
            this.InitToolBarAdditionalImages();
            this.InitHelpTextValuesnmResultnmResultCtl();
            // Индексы кладок
            tabPareto.Tag = ciTabParetoIndex;
            // Together with the line above, the three data tabs carry 0, 1 and 2 in Tag; tabInfo
            // gets no tag here.
            tabObjImpr.Tag = ciTabObjImprIndex;
            tabHistory.Tag = ciTabHistoryIndex;
            m_RedrawDriver = new nmRedrawDriver(this);
            //Связываем между собой таблицы
            grdHistory.CommonFormatGrid.Add(grdPareto);
            // Each grid adds the other two to its CommonFormatGrid, six links in all. The relation
            // is therefore symmetric whichever grid starts a formatting change.
            grdHistory.CommonFormatGrid.Add(grdObjImpr);
            grdPareto.CommonFormatGrid.Add(grdHistory);
            grdPareto.CommonFormatGrid.Add(grdObjImpr);
            grdObjImpr.CommonFormatGrid.Add(grdPareto);
            grdObjImpr.CommonFormatGrid.Add(grdHistory);
            // Runs last, because it edits the grids' context menus and attaches handlers to
            // controls that InitializeComponent creates.
            InitEventHandlers();
        }

        /// <summary>
        /// Инициализирует тексты всплывающих подсказок для элементов, размещённых на форме
        /// </summary>
        private void InitHelpTextValuesnmResultnmResultCtl()
        {
            // Help files are looked up under the current language's path, so help topics follow
            // the UI language.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            // Базовый компонент
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            // Each control pairs a Topic navigator with its own keyword, so F1 opens the topic for
            // that control rather than the general one.
            this.helpProvider.SetHelpKeyword(this, nmMUISupportHelp.nmResult_nmResultCtl_helpProvider_HelpKeyword);
            // grdHistory
            this.helpProvider.SetHelpNavigator(this.grdHistory, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.grdHistory, nmMUISupportHelp.nmResult_nmResultCtl_nmGridCtl_grdHistory_helpProvider_HelpKeyword);
            // grdObjImpr
            this.helpProvider.SetHelpNavigator(this.grdObjImpr, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.grdObjImpr, nmMUISupportHelp.nmResult_nmResultCtl_nmGridCtl_grdObjImpr_helpProvider_HelpKeyword);
            // cmbObjImpr
            this.helpProvider.SetHelpNavigator(this.cmbObjImpr, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.cmbObjImpr, nmMUISupportHelp.nmResult_nmResultCtl_ComboBox_cmbObjImpr_helpProvider_HelpKeyword);
            // tabMain
            this.helpProvider.SetHelpNavigator(this.tabMain, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.tabMain, nmMUISupportHelp.nmResult_nmResultCtl_TabControl_tabMain_helpProvider_HelpKeyword);
            // grdPareto
            this.helpProvider.SetHelpNavigator(this.grdPareto, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.grdPareto, nmMUISupportHelp.nmResult_nmResultCtl_nmGridCtl_grdPareto_helpProvider_HelpKeyword);
            // tabInfo
            this.helpProvider.SetHelpNavigator(this.tabInfo, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.tabInfo, nmMUISupportHelp.nmResult_nmResultCtl_TabPage_tabInfo_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpNavigator(this.graphUnion, HelpNavigator.Topic);
            // TOOLTIPS
            this.toolTip.SetToolTip(this.picBoxFilterState, nmMUISupportHelp.nmResult_nmResultCtl_PictureBox_picBoxFilterState_toolTip);
            // The four view-mode buttons get tooltips here, while their icons come from the
            // designer.
            tsbViewModeGrid.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbGrid_ToolTipText;
            tsbViewModeGraph.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbGraph_ToolTipText;
            tsbViewModeGridGraph.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbGridGraph_ToolTipText;
            tsbViewModeTracks.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbTrack_ToolTipText;
            // Pareto-specific help setup is split into a separate method whose body is empty.
            InitHelpTextValuesnmResultnmResultCtlPareto();
        }

        /// <summary>
        /// Инициализирует тексты всплывающих подсказок для элементов, размещённых на форме
        /// </summary>
        private void InitHelpTextValuesnmResultnmResultCtlPareto()
        {
        }

        /// <summary>
        /// Инициализирует строковые константы движка приложения
        /// или строковые переменные из файла ресурсов
        /// частью класса nmResult.nmResultCtl выбранного языка
        /// </summary>
        private void InitTextValuesnmResultnmResultCtl()
        {
            // Заголовки страниц
            tabPareto.Text = nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabPareto_Text;
            tabObjImpr.Text = nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabObjImpr_Text;
            tabHistory.Text = nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabHistory_Text;
            tabInfo.Text = nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabInfo_Text;
            // Текст на кнопках
            label8.Text = nmMUISupportForm.nmResult_nmResultCtl_Label_label8_Text;

            label10.Text = nmMUISupportForm.nmResult_nmResultCtl_Label_label7_Text; 
            lblObjImpr.Text = nmMUISupportForm.nmResult_nmResultCtl_Label_label4_Text;

            // The top toolbar buttons show only tooltips, with no text captions.
            tsbTopSaveAsNew.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbSaveAsNew_ToolTipText;
            chbxTrackWatch.Text = nmMUISupportForm.nmResult_nmResultCtl_CheckBox_chbxTrackWatch_Text;
            tsbTopSave.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbSave_ToolTipText;
            tsbTopDeleteCurrent.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbDeleteCurrent_ToolTipText;
            tsbTopApproximator.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbApproximator_ToolTipText;
            chbxShowLastPoint.Text = nmMUISupportForm.nmResult_nmResultCtl_CheckBox_chbxShowLastPoint_Text;
            // The iteration buttons get their hints through the shared ToolTip component, because
            // they are plain Buttons.
            toolTip.SetToolTip(pbIterIndexLast, nmMUISupportForm.nmResult_nmResultCtl_CheckBox_pbIterIndexLast_Tooltip);
            toolTip.SetToolTip(pbChangeSpeed, nmMUISupportForm.nmResult_nmResultCtl_CheckBox_pbChangeSpeed_Tooltip);
            toolTip.SetToolTip(pbPlayMove, nmMUISupportForm.nmResult_nmResultCtl_CheckBox_pbPlayMove_Tooltip);
        }

        /// <summary>
        /// Инициализирует дополнительные картинки для панели инструментов
        /// из файла ресурсов
        /// частью класса nmResult.nmResultCtl выбранного языка
        /// </summary>
        private void InitToolBarAdditionalImages()
        {
        }
        /// <summary>
        /// Делает точку точку выбранной
        /// </summary>
        /// <param name="grdPnt">Таблица с данными</param>
        /// <param name="iIndex">Номер точки</param>
        /// <returns>Успех операции</returns>
        private bool SelPnt(nmGridCtl grdPnt, int iIndex)
        {
            // With no data loaded there is nothing to search, so the method reports failure.
            if (grdPnt.ValueArr == null)
                return false;
            // With a vertical header orientation each point is a grid row. Otherwise each point is
            // a grid column, and the grid is transposed relative to ValueArr.
            bool bOrientation = grdPnt.HeaderOrientation == nmGridHeaderOrientation.Vertical;
            // Column 0 of ValueArr holds point numbers one larger than iIndex. For example, iIndex
            // 4 matches the entry whose first cell converts to 5.
            int iMaking = iIndex + 1;
            // Entry 0 is skipped as the header. The same i indexes ValueArr and addresses the grid
            // row or column, so the two layouts must stay aligned.
            for (int i = 1; i < grdPnt.ValueArr.GetLength(0); i++)
            {
                if (iMaking == Convert.ToInt32(grdPnt.ValueArr[i, 0]))
                {
                    if (bOrientation)
                    {
                        // The grid scrolls only when the row is off-screen. The row is then
                        // selected from column 0 through the last ValueArr column.
                        if (!grdPnt.Grid.get_RowIsVisible(i))
                            grdPnt.Grid.TopRow = i;
                        grdPnt.Grid.RowSel = i;
                        grdPnt.Grid.Row = i;
                        grdPnt.Grid.Col = 0;
                        grdPnt.Grid.ColSel = grdPnt.ValueArr.GetLength(1) - 1;
                    }
                    else
                    {
                        // In the transposed case the point is column i. It is selected from row 0
                        // through row ValueArr.GetLength(1) - 1, the last field.
                        if (!grdPnt.Grid.get_ColIsVisible(i))
                            grdPnt.Grid.LeftCol = i;
                        grdPnt.Grid.ColSel = i;
                        grdPnt.Grid.Col = i;
                        grdPnt.Grid.Row = 0;
                        grdPnt.Grid.RowSel = grdPnt.ValueArr.GetLength(1) - 1;
                    }
                    // The graph receives the same number, so grid and graph highlight the same
                    // point. Only the first matching entry is selected.
                    graphUnion.SelectedCallIndex = iMaking;
                    return true;
                }
            }
            // Reached when no entry carries the number; the grid and graph selections are left as
            // they were.
            return false;
        }
        /// <summary>
        /// Очищает все ресурсы, занятые приложением.
        /// </summary>
        /// <param name="disposing">Признак того, что ожидается освобождение управляемых ресурсов.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose. The rest of the
            // method runs on both paths.
            if (disposing
                && components != null)
                components.Dispose();
            
            // The handler is removed only from a live dialog. A new delegate instance still
            // removes the earlier subscription, because delegates compare equal by target and
            // method.
            if (PlmTableDlg.ActiveDialog != null
                && !PlmTableDlg.ActiveDialog.Disposing
                && !PlmTableDlg.ActiveDialog.IsDisposed)
                PlmTableDlg.ActiveDialog.NeedUpdateFilters -= new PlmTableDlg.NeedUpdateFiltersEventHandlers(PlmTableDlg_NeedUpdateFilters);
            
            // For each grid, the inner Grid is disposed before its wrapper, and all three grids
            // are handled before the base class runs.
            grdHistory.Grid.Dispose();
            grdHistory.Dispose();
            grdObjImpr.Grid.Dispose();
            grdObjImpr.Dispose();
            grdPareto.Grid.Dispose();
            grdPareto.Dispose();

            // Base cleanup runs last, after all the control-specific steps.
            base.Dispose(disposing);
        }
    }
}
