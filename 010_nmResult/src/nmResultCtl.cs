/*
 * Presents result data in three grid tabs (grdPareto, grdObjImpr, grdHistory), each with its own
 * graph tracks, plus an info tab, and holds the many fields that the other parts of this partial
 * class share. The constructor builds the designer controls, applies localized texts and help
 * keywords, and tags the three tabs 0 to 2. It then creates the redraw driver, links each grid to
 * the other two for common formatting, and finally wires the grids' context menus and events.
 * SelPnt finds a point by its number in a grid's first column, selects its row or column and
 * passes the number to graphUnion. Dispose unhooks the project dialog event and frees the grids
 * explicitly.
 */
using System;
using System.Windows.Forms;
using nmGraphs;
using nmGrid;
using nmGridProtocol;
using nmMUI;
using nmProjInfo;
using nmShared;
using static nmMUI.nmMUISupportForm;

namespace nmResult;

public partial class nmResultCtl : UserControl, IDetailControl, IiosoDataViewSupport
{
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

    private nmGraphTracks nmParetoGraphTracks;

    private nmGraphTracks nmObjImprGraphTracks;

    private PictureBox picBoxFilterState;

    private WebBrowser webBrowser;

    private nmGraphTracks nmGphTrcksHistory;

    private iosoGraphUnionCtl graphUnion;

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The three tab index constants equal the Tag values the constructor puts on tabPareto,
    /// tabObjImpr and tabHistory, so a tab's Tag can be compared against them.
    /// </summary>
    protected const int ciTabParetoIndex = 0;

    protected const int ciTabObjImprIndex = 1;

    protected const int ciTabHistoryIndex = 2;

    private nmRedrawDriver m_RedrawDriver;

    /// <summary>
    /// Starts in the table presentation until another view mode is chosen.
    /// </summary>
    private RestCurVisPresentation _viewType = RestCurVisPresentation.rcvpTable;

    protected nmProjInfoCls m_ProjInfo;

    private double[] _dArrParetoMin;

    private double[] _dArrParetoMax;

    private double[] _dArrObjImpMin;

    private double[] _dArrObjImpMax;

    private double[] _dArrHistoryMin;

    private double[] _dArrHistoryMax;

    private uint[] _iArrFilterID;

    private int m_lLastRowIndex;
    private Boolean m_bHistrGridScroll;
    private Boolean m_bHistoryGridBreakCellEnter = true;
    /// <summary>
    /// Starts at one half. The f suffix makes the literal a float that is widened to double, which
    /// is exact for 0.5.
    /// </summary>
    private double _splitterViewModePositionPercentage = 0.50f;

    private Boolean m_bgrdParetoScroll;
    private object _lockObject_MinMaxSet = new object();

    private Int32 m_iParetoGridUpdateThreadId;
    private Boolean bgrdObjImprScroll;

    private Int32 m_iObjImprGridUpdateThreadId;

    private Boolean m_bObjImprComboUpdate;

    /// <summary>
    /// These three task indices start at -1, outside the range of any zero-based index.
    /// </summary>
    private Int32 m_iLastHistTaskIndex = -1;

    private Int32 m_iLastParetoTaskIndex = -1;

    private Int32 m_iLastObjImprTaskIndex = -1;

    private object[] m_arrParamOld;

    private UInt32 m_uiTaskIdOld;

    private bool _bUpdateUI;

    private bool _bIsUpdateNudIndex;

    protected Boolean m_bIsDirty;

    private Boolean _ignore_FireProjViewChanged;

    private Boolean m_bEmulatePush;

    private Boolean _bSaveUI;

    private Boolean _bLoadUI;

    private bool _bIsInitIterGUI;

    private bool _blockTracksUpdate;

    private bool _bIsTaskRun;

    private Boolean _freezeUpdate_GraphUnion;

    private Boolean _SaveGraphSettings;

    private RestCurVisPresentation _viewTypeNew;

    private bool _changeIterIndex;

    private bool _ignoreChangeIterIndex;

    private bool _canUpdateTracks = true;

    private bool _graphUnion_OnGraphPropChanged;

    /// <summary>
    /// Starts at -1, outside any zero-based column index.
    /// </summary>
    private Int32 m_iArrColToolTipIndex = -1;

    /// <summary>
    /// Starts at -1, which is not a usable control width.
    /// </summary>
    private Int32 _widthTableInfo = -1;

    /// <summary>
    /// Starts at -1, below any one-based call number that SelPnt passes to graphUnion.
    /// </summary>
    private Int32 _bestPointCallIndex = -1;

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

    private Timer timerMovie;

    /// <summary>
    /// Starts at 1.
    /// </summary>
    private int _iIntervalValue = 1;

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

    private SplitContainer splitContainerPareto;

    private SplitContainer splitContainerHistory;

    private Label lblHideVertexDiagrams;

    private Boolean _tsbViewMode_CheckedChanged_called;

    /// <summary>
    /// Adds this control's items to a grid's existing context menu, anchored on two items that must
    /// already exist in it: the column-move item and the copy-row item. Each insert is placed
    /// relative to an item inserted before it, so the order of calls decides the final layout.
    /// Traced for the history grid, the result is: field settings, separator, the two file items,
    /// column-move; and later in the menu: copy-row, parametric copy, initial point, status, user
    /// mark, recalc, mark as abnormal.
    /// </summary>
    private void InitGridMenuItems(nmGridCtl grid)
    {
        var toolStripItem = nmContextMenuHelper.ItemByText(
            grid.ContextMenuStrip,
            nmGrid_nmGridCtl_MenuItem_mniGridColMove_Text);

        var toolStripMenuItem = new ToolStripMenuItem(
            nmResult_nmResultCtl_MenuItem_mniGridFieldSettings_Text,
            null,
            grds_MenuItemFieldSettingsClick);

        // Image keys resolve against the context menu's image list when it has one.
        toolStripMenuItem.ImageKey = "ColumnSettings";

        // Inserting at the anchor's own index puts field settings directly before the column-move
        // item.
        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripItem),
            toolStripMenuItem);

        var toolStripSeparator = new ToolStripSeparator();

        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem) + 1,
            toolStripSeparator);

        var toolStripMenuItem2 = new ToolStripMenuItem(nmResult_nmResultCtl_MenuItem_mniModelSafeFiles_Text);

        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripSeparator) + 1,
            toolStripMenuItem2);

        var toolStripMenuItem3 = new ToolStripMenuItem(nmResult_nmResultCtl_MenuItem_mniModelExternalFilesView_Text);

        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem2) + 1,
            toolStripMenuItem3);

        toolStripItem = nmContextMenuHelper.ItemByText(
            grid.ContextMenuStrip,
            nmGrid_nmGridCtl_MenuItem_mniGridCopyRow_Text);

        var toolStripMenuItem4 = new ToolStripMenuItem(
            nmResult_nmResultCtl_MenuItem_mniCopyToParametricStudies_Text,
            null,
            grds_MenuItemCopyToParametricStudiesClick);

        toolStripMenuItem4.ImageKey = "CopyToParametric";

        // The parametric-copy item goes directly after copy-row and becomes the anchor for the
        // items that follow.
        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripItem) + 1,
            toolStripMenuItem4);

        var toolStripMenuItem5 = new ToolStripMenuItem(
            nmResult_nmResultCtl_MenuItem_mniRecalcPoint_Text,
            null,
            grds_RecalcPointClick);

        toolStripMenuItem5.ImageKey = "RecalcPoint";

        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem4) + 1,
            toolStripMenuItem5);

        // Only the history grid gets the abnormal-mark item. It sits after recalc, and because
        // later inserts go directly after the parametric-copy item, it stays last in that group.
        if (grid == grdHistory)
        {
            var toolStripMenuItem6 = new ToolStripMenuItem(
                nmResult_nmResultCtl_MenuItem_mniMarkAsAbnormal_Text,
                null,
                grds_MarkAsAbnormalClick);

            grid.ContextMenuStrip.Items.Insert(
                grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem5) + 1,
                toolStripMenuItem6);
        }

        var toolStripMenuItem7 = new ToolStripMenuItem(
            nmResult_nmResultCtl_MenuItem_mniCopyToUserMark_Text,
            null,
            grds_PointAsUserMarkClick);

        toolStripMenuItem7.ImageKey = "CopyToUserMark";

        // Inserted directly after the parametric-copy item, which pushes recalc down one place.
        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem4) + 1,
            toolStripMenuItem7);

        var toolStripMenuItem8 = new ToolStripMenuItem(
            nmResult_nmResultCtl_MenuItem_mniCopyToStatus_Text,
            null,
            grds_PointToStatus);

        // Also inserted directly after the parametric-copy item, so it ends up above the user-mark
        // item.
        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem4) + 1,
            toolStripMenuItem8);

        var toolStripMenuItem9 = new ToolStripMenuItem(
            nmParamStudies_nmParamStudiesCtl_MenuItem_mniCopyToInitialPoints_Text,
            null,
            grds_PointToInitialPoint);

        // Inserted last, directly after the parametric-copy item, so it ends up first among the
        // items below it.
        grid.ContextMenuStrip.Items.Insert(
            grid.ContextMenuStrip.Items.IndexOf(toolStripMenuItem4) + 1,
            toolStripMenuItem9);

        // The two file items were created without click handlers, and they start disabled.
        toolStripMenuItem2.Enabled = false;
        toolStripMenuItem3.Enabled = false;
    }

    /// <summary>
    /// Gives all three grids the same menu items and the same handler methods. Each handler is
    /// shared by the three grids, so it receives events from whichever grid raised them.
    /// </summary>
    private void InitEventHandlers()
    {
        InitGridMenuItems(this.grdPareto);
        this.grdPareto.ShowFilters += grds_OnShowFilters;
        this.grdPareto.ColumnInfoChange += grds_OnColumnInfoChange;
        this.grdPareto.QueryFilterGrid += grds_QueryFilterGrid;
        this.grdPareto.BeforeUserInterfaceOperation += grds_BeforeUserInterfaceOperation;
        this.grdPareto.AfterUserInterfaceOperation += grds_AfterUserInterfaceOperation;
        this.grdPareto.IsMainVerbEnabled += grds_IsMainVerbEnabled;
        this.grdPareto.ModifyMenuBeforePopUp += grds_ModifyMenuBeforePopUp;
        
        InitGridMenuItems(this.grdObjImpr);
        this.grdObjImpr.ShowFilters += grds_OnShowFilters;
        this.grdObjImpr.ColumnInfoChange += grds_OnColumnInfoChange;
        this.grdObjImpr.QueryFilterGrid += grds_QueryFilterGrid;
        this.grdObjImpr.BeforeUserInterfaceOperation += grds_BeforeUserInterfaceOperation;
        this.grdObjImpr.AfterUserInterfaceOperation += grds_AfterUserInterfaceOperation;
        this.grdObjImpr.IsMainVerbEnabled += grds_IsMainVerbEnabled;
        this.grdObjImpr.ModifyMenuBeforePopUp += grds_ModifyMenuBeforePopUp;
        
        InitGridMenuItems(this.grdHistory);
        this.grdHistory.ShowFilters += grds_OnShowFilters;
        this.grdHistory.ColumnInfoChange += grds_OnColumnInfoChange;
        this.grdHistory.QueryFilterGrid += grds_QueryFilterGrid;
        this.grdHistory.BeforeUserInterfaceOperation += grds_BeforeUserInterfaceOperation;
        this.grdHistory.AfterUserInterfaceOperation += grds_AfterUserInterfaceOperation;
        this.grdHistory.IsMainVerbEnabled += grds_IsMainVerbEnabled;
        this.grdHistory.ModifyMenuBeforePopUp += grds_ModifyMenuBeforePopUp;

        // ActiveDialog must be non-null when the constructor runs, or this line throws. Dispose
        // removes this subscription again while the dialog is still alive.
        nmProjSettings.plm.PlmTableDlg.ActiveDialog.NeedUpdateFilters += PlmTableDlg_NeedUpdateFilters;
    }

    /// <summary>
    /// Empty. It is called as the last step of InitHelpTextValuesnmResultnmResultCtl.
    /// </summary>
    private void InitHelpTextValuesnmResultnmResultCtlPareto()
    {
    }

    /// <summary>
    /// Points the help provider at the help file for the current UI language. It gives this control
    /// and its main child controls Topic navigation with their own keywords, so pressing F1 on one
    /// of them opens its topic. It also sets the tooltips for the filter-state picture and the four
    /// view-mode buttons.
    /// </summary>
    private void InitHelpTextValuesnmResultnmResultCtl()
    {
        helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
        helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(this, nmMUISupportHelp.nmResult_nmResultCtl_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(grdHistory, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(grdHistory, nmMUISupportHelp.nmResult_nmResultCtl_nmGridCtl_grdHistory_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(grdObjImpr, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(grdObjImpr, nmMUISupportHelp.nmResult_nmResultCtl_nmGridCtl_grdObjImpr_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(cmbObjImpr, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(cmbObjImpr, nmMUISupportHelp.nmResult_nmResultCtl_ComboBox_cmbObjImpr_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(tabMain, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(tabMain, nmMUISupportHelp.nmResult_nmResultCtl_TabControl_tabMain_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(grdPareto, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(grdPareto, nmMUISupportHelp.nmResult_nmResultCtl_nmGridCtl_grdPareto_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(tabInfo, HelpNavigator.Topic);
        helpProvider.SetHelpKeyword(tabInfo, nmMUISupportHelp.nmResult_nmResultCtl_TabPage_tabInfo_helpProvider_HelpKeyword);
        helpProvider.SetHelpNavigator(graphUnion, HelpNavigator.Topic);
        // The filter-state tooltip text comes from nmMUISupportHelp, while the view-mode button
        // texts come from the statically imported nmMUISupportForm.
        toolTip.SetToolTip(picBoxFilterState, nmMUISupportHelp.nmResult_nmResultCtl_PictureBox_picBoxFilterState_toolTip);
        tsbViewModeGrid.ToolTipText = nmResult_nmResultCtl_tbbGrid_ToolTipText;
        tsbViewModeGraph.ToolTipText = nmResult_nmResultCtl_tbbGraph_ToolTipText;
        tsbViewModeGridGraph.ToolTipText = nmResult_nmResultCtl_tbbGridGraph_ToolTipText;
        tsbViewModeTracks.ToolTipText = nmResult_nmResultCtl_tbbTrack_ToolTipText;
        InitHelpTextValuesnmResultnmResultCtlPareto();
    }

    /// <summary>
    /// Assigns localized strings to tab captions, labels, toolbar tooltips, checkboxes and the
    /// iteration buttons' tooltips. The unqualified names resolve through the static import of
    /// nmMUISupportForm.
    /// </summary>
    private void InitTextValuesnmResultnmResultCtl()
    {
        tabPareto.Text = nmResult_nmResultCtl_TabPage_tabPareto_Text;
        tabObjImpr.Text = nmResult_nmResultCtl_TabPage_tabObjImpr_Text;
        tabHistory.Text = nmResult_nmResultCtl_TabPage_tabHistory_Text;
        tabInfo.Text = nmResult_nmResultCtl_TabPage_tabInfo_Text;
        label8.Text = nmResult_nmResultCtl_Label_label8_Text;
        label10.Text = nmResult_nmResultCtl_Label_label7_Text;
        lblObjImpr.Text = nmResult_nmResultCtl_Label_label4_Text;

        tsbTopSaveAsNew.ToolTipText = nmResult_nmResultCtl_tbbSaveAsNew_ToolTipText;
        tsbTopSave.ToolTipText = nmResult_nmResultCtl_tbbSave_ToolTipText;
        tsbTopDeleteCurrent.ToolTipText = nmResult_nmResultCtl_tbbDeleteCurrent_ToolTipText;
        tsbTopApproximator.ToolTipText = nmResult_nmResultCtl_tbbApproximator_ToolTipText;

        chbxTrackWatch.Text = nmResult_nmResultCtl_CheckBox_chbxTrackWatch_Text;
        chbxShowLastPoint.Text = nmResult_nmResultCtl_CheckBox_chbxShowLastPoint_Text;
        toolTip.SetToolTip(pbIterIndexLast, nmResult_nmResultCtl_CheckBox_pbIterIndexLast_Tooltip);
        toolTip.SetToolTip(pbChangeSpeed, nmResult_nmResultCtl_CheckBox_pbChangeSpeed_Tooltip);
        toolTip.SetToolTip(pbPlayMove, nmResult_nmResultCtl_CheckBox_pbPlayMove_Tooltip);
    }

    private void InitToolBarAdditionalImages()
    {
    }

    public nmResultCtl()
    {
        // Every later step reads designer-created controls, so this call must come first.
        this.InitializeComponent();
        this.InitTextValuesnmResultnmResultCtl();
        this.InitToolBarAdditionalImages();
        this.InitHelpTextValuesnmResultnmResultCtl();
        // These Tag values mirror ciTabParetoIndex, ciTabObjImprIndex and ciTabHistoryIndex.
        this.tabPareto.Tag = 0;
        this.tabObjImpr.Tag = 1;
        this.tabHistory.Tag = 2;
        // The driver is given this control.
        this.m_RedrawDriver = new nmRedrawDriver(this);
        // Each grid lists the other two in its CommonFormatGrid collection, which gives six links
        // in all, so every grid refers to both of the others.
        this.grdHistory.CommonFormatGrid.Add(this.grdPareto);
        this.grdHistory.CommonFormatGrid.Add(this.grdObjImpr);
        this.grdPareto.CommonFormatGrid.Add(this.grdHistory);
        this.grdPareto.CommonFormatGrid.Add(this.grdObjImpr);
        this.grdObjImpr.CommonFormatGrid.Add(this.grdPareto);
        this.grdObjImpr.CommonFormatGrid.Add(this.grdHistory);
        // Event wiring comes after the grids are created and linked. InitGridMenuItems compares
        // against grdHistory, so that field must already be set.
        this.InitEventHandlers();
        // Both panels start hidden.
        this.pnlProfilies.Visible = false;
        this.pnlSettings.Visible = false;
    }

    /// <summary>
    /// Searches grdPnt.ValueArr from row 1 down for the row whose column 0 holds iIndex + 1, then
    /// selects it in the grid and in graphUnion. For example, with iIndex 4 it looks for 5; if that
    /// value is in array row 7 and headers are horizontal, grid row 7 is scrolled into view and
    /// selected from column 0 to the last column, and SelectedCallIndex becomes 5. It returns false
    /// when ValueArr is null, no row matches, or an exception is logged.
    /// </summary>
    private bool SelPnt(nmGridCtl grdPnt, int iIndex)
    {
        if (grdPnt.ValueArr == null)
        {
            return false;
        }

        // Saving the caller's Redraw value lets the finally block restore it, so redraw stays off
        // if the caller had already turned it off.
        var flag = grdPnt.Redraw;

        try
        {
            // With redraw off, the scrolling and selection changes below are painted once, when
            // the saved value is restored.
            grdPnt.Redraw = false;
            var headersHorizontal = grdPnt.HeaderOrientation == nmGridHeaderOrientation.Horizontal;
            var pointNumber = iIndex + 1;
            // Array row 0 is skipped, so the search starts at row 1.
            var pointIndex = 1;

            while (pointIndex < grdPnt.ValueArr.GetLength(0))
            {
                // Convert.ToInt32 gives 0 for a null cell, which never equals pointNumber when iIndex is
                // not negative. A cell that cannot be converted throws and is logged below.
                if (pointNumber != Convert.ToInt32(grdPnt.ValueArr[pointIndex, 0]))
                {
                    pointIndex++;
                    continue;
                }

                if (headersHorizontal)
                {
                    // The grid scrolls only when the row is hidden, so a row already on screen
                    // does not jump to the top.
                    if (!grdPnt.Grid.get_RowIsVisible(pointIndex))
                    {
                        grdPnt.Grid.TopRow = pointIndex;
                    }

                    grdPnt.Grid.RowSel = pointIndex;
                    grdPnt.Grid.Row = pointIndex;
                    grdPnt.Grid.Col = 0;
                    // The selection spans from column 0 to the last array column, so the whole
                    // point is highlighted.
                    grdPnt.Grid.ColSel = grdPnt.ValueArr.GetLength(1) - 1;
                }
                else
                {
                    // With vertical headers each point is a grid column, so pointIndex is used as a
                    // column index here.
                    if (!grdPnt.Grid.get_ColIsVisible(pointIndex))
                    {
                        grdPnt.Grid.LeftCol = pointIndex;
                    }

                    grdPnt.Grid.ColSel = pointIndex;
                    grdPnt.Grid.Col = pointIndex;
                    grdPnt.Grid.Row = 0;
                    grdPnt.Grid.RowSel = grdPnt.ValueArr.GetLength(1) - 1;
                }

                // The graph gets the one-based point number, not iIndex.
                graphUnion.SelectedCallIndex = pointNumber;
                return true;
            }

            // The loop ended without a match. Redraw is still restored by the finally block.
            return false;
        }
        catch (Exception exception)
        {
            SharedLog.AddToLog("nmResultCtl.SelPnt", exception, true);
        }
        finally
        {
            grdPnt.Redraw = flag;
        }

        // Reached only after an exception has been caught and logged.
        return false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        // The dialog's event holds a reference to this control. Unhooking it while the dialog is
        // still alive stops the dialog from keeping this control reachable and calling into it
        // after disposal.
        if (nmProjSettings.plm.PlmTableDlg.ActiveDialog != null &&
            !nmProjSettings.plm.PlmTableDlg.ActiveDialog.Disposing &&
            !nmProjSettings.plm.PlmTableDlg.ActiveDialog.IsDisposed)
        {
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.NeedUpdateFilters -= PlmTableDlg_NeedUpdateFilters;
        }

        // Each inner grid is disposed before the wrapper that holds it, only on an explicit dispose:
        // from the finalizer their windows are gone.
        if (disposing)
        {
        grdHistory.Grid.Dispose();
        grdHistory.Dispose();
        grdObjImpr.Grid.Dispose();
        grdObjImpr.Dispose();
        grdPareto.Grid.Dispose();
        grdPareto.Dispose();
        }
        // The base class runs last, after the grids and the event subscription have been released.
        base.Dispose(disposing);
    }
}
