/*
 * Shows the current parametric study as a protocol grid (input and output columns) with linked
 * charts and a tracks strip, and lets the user switch, add, copy and delete studies, generate
 * points, delete or clear rows, recalculate a point and start a calculation. ProjInfoUpdate is the
 * central refresh: it takes the project object, keeps it in m_ProjInfo, refills the study combo,
 * decides between a full and a partial rebuild, pushes data into grdsProtocol and graphUnion, then
 * refreshes the tracks and the status line. Most event handlers run their work between
 * m_ProjInfo.LockObject.Lock and Unlock with nmpilOther, skipping both when no project is set.
 * Guard flags such as _projInfoUpdateCalled, _bUpdateSelectTaskComboGUI,
 * _graphUnion_ViewModeChanged_Ignore and dlg_RedrawGraph_running stop events raised by these
 * updates from starting the same work again. Column 0 of every grid row holds a 1-based call
 * index, and the protocol position is that index minus one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using nmShared;
using nmProjInfo;
using nmGraphs;
using nmGrid;
using nmParamStudies.Properties;
using nmProjSettings.plm;
using nmSharedConst;
using nmWinControls;
using nmMUI;
using System.Collections.Generic;
using Microsoft.Win32;
using nmResult;
using nmGridProtocol;

namespace nmParamStudies {
    public partial class nmParamStudiesCtl : System.Windows.Forms.UserControl, IDetailControl, IiosoDataViewSupport {
        
        #region Поля
        /// <summary>
        /// Project object from the last ProjInfoUpdate; it is null until the first update, so
        /// handlers test it before locking or reading it.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Current layout. Only UpdateViewType writes it, at its very end, and the ViewType setter
        /// compares against it to skip repeated switches. Load applies the default gridAndGraph.
        /// </summary>
        private nmProjInfo.RestCurVisPresentation _viewType = RestCurVisPresentation.gridAndGraph;
        /// <summary>
        /// True until the grid-and-graph layout is first shown. That first time the chart area gets
        /// half of the control's height, and later switches keep whatever height the user set.
        /// </summary>
        private bool m_btpTableGraphFirstOpen = true;
        /// <summary>
        /// Makes grdsProtocol.InitSplitters run once, on the first ProjInfoUpdate that gets past
        /// the column check.
        /// </summary>
        private bool m_bFirstInitSplitters = true;
        /// <summary>
        /// Backing field of IsDirty. It is written only through SetDirty and is separate from the
        /// static nmProjInfoCls.Dirty flags.
        /// </summary>
        protected bool m_bIsDirty = false;
        #endregion // Поля

        #region Конструктор

        /// <summary>
        /// The order matters. InitializeComponent creates the controls, InitTextValues and
        /// InitHelpTextValues then replace the designer's literal texts with localized ones, and
        /// the extra context-menu items can only be inserted once the grid and its menu exist.
        /// </summary>
        public nmParamStudiesCtl()
        {
            InitializeComponent();
            this.InitTextValues();
            this.InitHelpTextValues();
            InitGridProtocolMenuItems();
            // The dialog behind ActiveDialog is shared by the application. Dispose removes this
            // same handler when that dialog is still alive, so the two must stay paired.
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.NeedUpdateFilters += new nmProjSettings.plm.PlmTableDlg.NeedUpdateFiltersEventHandlers(PlmTableDlg_NeedUpdateFilters);
        }

        #region Initialization help text values
        /// <summary>
        /// Replaces the designer's fixed help file with the path for the current language and
        /// resets the help topics of the two hidden text boxes. The three layout buttons reuse
        /// tooltip texts from the result control. The tracks button gets no tooltip here.
        /// </summary>
        protected void InitHelpTextValues()
        {
            this.helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            this.helpProvider.SetHelpNavigator(this.tbParamStudioInGrid, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.tbParamStudioInGrid, nmMUISupportHelp.nmParamStudies_nmParamStudiesCtl_TextBox_tbParamStudioInGrid_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpNavigator(this.tbParamStudioOutGrid, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.tbParamStudioOutGrid, nmMUISupportHelp.nmParamStudies_nmParamStudiesCtl_TextBox_tbParamStudioOutGrid_helpProvider_HelpKeyword);
            tsbViewModeGrid.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbGrid_ToolTipText;
            tsbViewModeGraph.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbGraph_ToolTipText;
            tsbViewModeGridGraph.ToolTipText = nmMUISupportForm.nmResult_nmResultCtl_tbbGridGraph_ToolTipText;
        }
        #endregion Initialization help text values
        #region InitGridProtocolMenuItems
        /// <summary>
        /// Builds a chain of items in the grid's context menu, each inserted at IndexOf of the
        /// previous one plus one, so they follow the column-move item in a fixed order.
        /// </summary>
        protected void InitGridProtocolMenuItems()
        {
            // Menu items are found by their localized text, both here and in
            // grds_ModifyMenuBeforePopUp, so the texts used for lookup must match the ones used
            // when the items are created.
            ToolStripItem tsiMoveCell = nmContextMenuHelper.ItemByText(grdsProtocol.ContextMenuStrip, nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridColMove_Text);
            ToolStripSeparator tsSep;
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(tsiMoveCell) + 1,
                tsSep = new ToolStripSeparator()
            );

            // The safe-files and external-files items get no click handler. Their submenus are
            // rebuilt before every popup by grds_ModifyMenuBeforePopUp and
            // ModifyExternalFilesViewList.
            ToolStripMenuItem mniModelSafeFiles = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelSafeFiles_Text);
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(tsSep) + 1,
                mniModelSafeFiles
            );

            ToolStripMenuItem mniModelExternalFilesView = new ToolStripMenuItem(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelExternalFilesView_Text);
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(mniModelSafeFiles) + 1,
                mniModelExternalFilesView
            );


            ToolStripMenuItem mniRecalcPoint = new ToolStripMenuItem(
                nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniRecalcPoint_Text,
                null,
                new EventHandler(mniRecalcPoint_Click)
            );
            // ImageKey is resolved against the ImageList of the owning menu, which is filled
            // through the MenuImageList property.
            mniRecalcPoint.ImageKey = "RecalcPoint";
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(mniModelExternalFilesView) + 1,
                mniRecalcPoint
            );

            ToolStripMenuItem mniUserMarkPoint = new ToolStripMenuItem(
                nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToUserMark_Text,
                null,
                new EventHandler(grds_PointAsUserMarkClick)
            );
            mniUserMarkPoint.ImageKey = "CopyToUserMark";
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(mniRecalcPoint) + 1,
                mniUserMarkPoint
            );

            // This item is inserted right after the recalc item, as the user-mark item was. It
            // therefore lands between them. The final order is: separator, safe files, external
            // files, recalc, copy to status, user mark.
            ToolStripMenuItem mniCopyPointToStatus = new ToolStripMenuItem(
                nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToStatus_Text,
                null,
                new EventHandler(grds_PointToStatus)
            );
            grdsProtocol.ContextMenuStrip.Items.Insert(
                grdsProtocol.ContextMenuStrip.Items.IndexOf(mniRecalcPoint) + 1,
                mniCopyPointToStatus
            );

        }
        #endregion InitGridProtocolMenuItems
        #endregion Конструктор

        #region Методы

        /// <summary>
        /// Only the control's own flag changes. The project-wide dirty state is set separately
        /// through nmProjInfoCls.Dirty.
        /// </summary>
        protected void SetDirty(bool bIsDirty)
        {
            m_bIsDirty = bIsDirty;
        }


        #endregion Методы

        #region Обработка событий

        #region SelPnt
        /// <summary>
        /// Turns a 0-based chart point index into the 1-based call index used by the grid and the
        /// chart union, and selects it in both. For example, chart point 0 selects call 1 in both
        /// places.
        /// </summary>
        void SelPnt( nmGridCtl grdPnt, nmGraphCtl graph, int iIndex )
        {
            int curIndex = iIndex + 1;
            grdsProtocol.SelectedCallIndex = curIndex;
            graphUnion.SelectedCallIndex = curIndex;
        }
        #endregion SelPnt


        #region ProjInfoChangedInternal

        /// <summary>
        /// Adds the State bit to the shared dirty flags and notifies ProjInfoChanged subscribers.
        /// FireProjInfoChanged stays silent while ProjInfoUpdate is running.
        /// </summary>
        protected void ProjInfoChangedInternal(bool bIgnoreNodeSelectingFlag)
        {
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.State;
            FireProjInfoChanged();
        }

        #endregion ProjInfoChangedInternal

        #region SaveProtocol
        /// <summary>
        /// Writes the grid's rows back into the selected study's protocol. Grid row i+1 belongs to
        /// point i of the collection, and its column 0 gives the 1-based call index that picks the
        /// target position. For example, a row whose index cell shows 3 replaces position 2.
        /// Positions past the end of the protocol are appended instead.
        /// </summary>
        protected void SaveProtocol( nmProtocolPointCln nmppCln )
        {
            int iSel = cbParamTaskList.SelectedIndex;
            // A study must be selected in the combo. Its items are the nmParametricTask objects
            // added by UpdateSelectTaskComboGUI.
            nmParametricTask pst = (nmParametricTask)cbParamTaskList.Items[iSel];
            for( int i=0; i<nmppCln.Count; i++ ) {
                nmProtocolPoint nmpRow = nmppCln[i];
                object objIndex = grdsProtocol.InParamsGrid.ValueFromCell( i+1, 0 );
                // The first row with an empty index cell ends the copy, and later rows are not
                // written.
                if (null == objIndex)
                    break;
                int iOrder = ((int)objIndex)-1;
                if( iOrder < pst.ParamStudioProtocol.Count ) {
                    pst.ParamStudioProtocol.Set( iOrder, nmpRow );
                } else {
                    pst.ParamStudioProtocol.Add( nmppCln[i] );
                }
            }
            // Status and charts are refreshed only after every row has been written, so the
            // calculated count and the plots see the complete protocol.
            ProjInfoChangedInternal( false );
            UpdateProtocolStatus();
            foreach( nmGraphCtl cgraph in graphUnion.ActiveCharts )
                cgraph.SetParamDrawData();
        }
        #endregion SaveProtocol

        #region RegSaveSettings
        /// <summary>
        /// Grid settings live under a subkey named after the grid control. CreateSubKey opens the
        /// key if it exists and creates it otherwise.
        /// </summary>
        public void RegSaveSettings( RegistryKey regKey )
        {
            RegistryKey prtKey = regKey.CreateSubKey( this.grdsProtocol.Name );
            grdsProtocol.RegSaveSettings( prtKey );
        }
        #endregion RegSaveSettings

        #region RegLoadSetting
        public void RegLoadSettings( RegistryKey regKey )
        {
            // CreateSubKey is used here as well, so loading on a first run works on a new, empty
            // key instead of failing.
            RegistryKey prtKey = regKey.CreateSubKey( this.grdsProtocol.Name );
            grdsProtocol.RegLoadSettings( prtKey );
        }
        #endregion RegLoadSetting
        #region GridProtocol
        public ImageList MenuImageList {
            get { return this.grdsProtocol.MenuImageList;}
            // The chained assignment hands the same image list to both the grid and the chart
            // union. The getter reads it back from the grid.
            set { this.graphUnion.MenuImageList = this.grdsProtocol.MenuImageList = value;}
        }
        #endregion
        #region RunTask
        #region CheckParamCol
        /// <summary>
        /// Returns false when the stored points do not fit the grid's column layout. Each grid that
        /// has columns gives up one of them to the call-index column. For example, 4 input and 3
        /// output grid columns give 7 - 2 = 5 parameter columns, so every point needs InParams plus
        /// OutParams lengths of 5, and GetParamNames must return 5 names. A null project, no
        /// parameter columns or an empty protocol count as consistent.
        /// </summary>
        bool CheckParamCol( ref nmProjInfoCls nmpiProjInfo )
        {
            if( null == nmpiProjInfo )
                return true;

            int iCols = grdsProtocol.InParamsGrid.Grid.Cols + grdsProtocol.OutParamsGrid.Grid.Cols;
            if( iCols>0 && grdsProtocol.InParamsGrid.Grid.Cols > 0 )
                iCols--;
            if( iCols>0 && grdsProtocol.OutParamsGrid.Grid.Cols > 0 )
                iCols--;
            if( iCols <= 0 )
                return true;

            int iCln = (null == nmpiProjInfo.ParamStudioProtocol ? 0 : nmpiProjInfo.ParamStudioProtocol.Count);
            if( iCln <= 0 )
                return true;

            for( int i=0; i<iCln; i++ ) {
                if( null == nmpiProjInfo.ParamStudioProtocol[i].InParams
                    || null == nmpiProjInfo.ParamStudioProtocol[i].OutParams
                    || nmpiProjInfo.ParamStudioProtocol[i].InParams.Length + nmpiProjInfo.ParamStudioProtocol[i].OutParams.Length != iCols
                )
                    return false;
            }

            // The names come from m_ProjInfo rather than from the argument. When ProjInfoUpdate
            // calls this method, m_ProjInfo has already been set to that argument.
            object [] objNames = nmProjGridHelper.GetParamNames( this.m_ProjInfo, true, true, false, null );
            if( null==objNames )
                return false;

            if( objNames.GetLength( 0 )  != iCols )
                return false;

            return true;
        }
        /// <summary>
        /// Tells ProjInfoUpdate what to do next: cprReturn stops it, cprFullUpdate forces a full
        /// rebuild, and cprContinueUpdate keeps the full-or-partial choice it has already made.
        /// </summary>
        enum CheckParamResult
        {
            cprReturn,
            cprContinueUpdate,
            cprFullUpdate
        }

        /// <summary>
        /// Every path sets Enabled back to true, which reverses an earlier failed column check. A
        /// full rebuild is chosen only when no project is stored yet or a different non-null
        /// project arrives. In that case it is chosen when both are null, when the new protocol is
        /// empty, or when the parameter-name count equals the point count. Otherwise it returns
        /// cprContinueUpdate.
        /// </summary>
        private CheckParamResult CheckParamColAndViewWarningDlg(ref nmProjInfoCls nmpiProjInfo )
        {
            if( null == m_ProjInfo 
                || ( m_ProjInfo != nmpiProjInfo && null != nmpiProjInfo )
            ) {
                if( nmpiProjInfo == m_ProjInfo && m_ProjInfo == null )
                {
                    this.Enabled = true;
                    return CheckParamResult.cprFullUpdate;
                }
                // When this line is reached, nmpiProjInfo cannot be null, because the only case
                // with a null argument that gets inside the block (both null) has already
                // returned.
                int iCln = ( null == nmpiProjInfo.ParamStudioProtocol ? 0 : nmpiProjInfo.ParamStudioProtocol.Count );
                if( iCln <= 0 ) {
                    this.Enabled = true;
                    return CheckParamResult.cprFullUpdate;
                }
                object [] objNames = nmProjGridHelper.GetParamNames( nmpiProjInfo, true, true, false, null );
                if( null!=objNames && objNames.GetLength( 0 )  == iCln) {
                    this.Enabled = true;
                    return CheckParamResult.cprFullUpdate;
                }
            }
            this.Enabled = true;
            return CheckParamResult.cprContinueUpdate;
        }
        #endregion CheckParamCol
        #endregion RunTask

        #region PATCH_OnUpdateParametricGraph
        /// <summary>
        /// Forces the data-set type of both charts and both zoom views to tarfSimple. This applies
        /// to the settings object passed in, before it is handed to a chart, whatever the stored
        /// settings say.
        /// </summary>
        private void PATCH_OnUpdateParametricGraph(nmGraphSettings graphSettings)
        {
            if (graphSettings.Graph1.DataSetType != nmGraphDataSetType.tarfSimple)
                graphSettings.Graph1.DataSetType = nmGraphDataSetType.tarfSimple;
            if (graphSettings.Graph2.DataSetType != nmGraphDataSetType.tarfSimple)
                graphSettings.Graph2.DataSetType = nmGraphDataSetType.tarfSimple;

            if (graphSettings.GraphMatrixZoom.DataSetType != nmGraphDataSetType.tarfSimple)
                graphSettings.GraphMatrixZoom.DataSetType = nmGraphDataSetType.tarfSimple;
            if (graphSettings.GraphCriteriaZoom.DataSetType != nmGraphDataSetType.tarfSimple)
                graphSettings.GraphCriteriaZoom.DataSetType = nmGraphDataSetType.tarfSimple;
        }
        #endregion
        #region UpdateGraphUnion
        /// <summary>
        /// Set while UpdateGraphUnion runs, so a nested call made during the chart updates returns
        /// at once. It is cleared in finally so an exception cannot leave it stuck.
        /// </summary>
        private bool _called_UpdateGraphUnion;
        /// <summary>
        /// Gives every chart its stored settings, picked from ParamStudioGraphSettings.Graps by the
        /// chart's slot in graphUnion. It then brings the union's layout mode in line with the
        /// stored ViewMode. m_ProjInfo must already be set.
        /// </summary>
        private void UpdateGraphUnion()
        {
            if (_called_UpdateGraphUnion)
                return;
            _called_UpdateGraphUnion = true;
            SharedLog.AddToLog("nmParamStudiesCtl.UpdateGraphUnion begin");
            try {
                nmGraphSettings[] arr = m_ProjInfo.ParamStudioGraphSettings.Graps;
                foreach (nmGraphCtl graph in graphUnion.Charts) {
                    UpdateGraph(arr, graph);
                }
                // Setting the mode through GraphUnionMode raises the ignore flag, so
                // graphUnion_ViewModeChanged does not call UpdateGraphUnion again.
                if (((IiosoDataViewSupport)this).GraphUnionMode != (iosoGraphUnionCtl.Mode)m_ProjInfo.ParamStudioGraphSettings.ViewMode)
                    ((IiosoDataViewSupport)this).GraphUnionMode = (iosoGraphUnionCtl.Mode)m_ProjInfo.ParamStudioGraphSettings.ViewMode;
                graphUnion.UpdateCurrentSettings();
            } finally {
                SharedLog.AddToLog("nmParamStudiesCtl.UpdateGraphUnion end");
                _called_UpdateGraphUnion = false;
            }
        }

        /// <summary>
        /// Every chart is bound to the project and gets its settings, but only active charts reload
        /// data. For these, the selection is parked at -1 while SetDrawData reloads with plotting
        /// suspended, and then restored. The finally block makes sure plotting is switched back on.
        /// </summary>
        void UpdateGraph(nmGraphSettings[] arr, nmGraphCtl graph)
        {
            graph.SetPrjInfo(m_ProjInfo, false);
            nmGraphSettings gs = arr[graphUnion[graph]];
            PATCH_OnUpdateParametricGraph(gs);
            graph.SetGraphSettings(gs);
            if (graphUnion.IsActiveChart(graph)) {
                int lasIndex = graph.SelIndex;
                graph.SelIndex = -1;
                graph.SetNotUpdatePlot(true);
                try {
                    graph.SetDrawData(null, null, -1);
                    graph.SelIndex = lasIndex;
                } finally {
                    graph.SetNotUpdatePlot(false);
                }
                if (graph.CurDrawType == GraphType.gt2Matrix) {
                    graph.UpdateMatrixParams(); //Чтобы обновились текущая размерность и текущие координаты матричного графика.
                } else {
                    graph.UpdatePlot();
                }
            }
        }
        #endregion UpdateGraphUnion

        #region UpdateSelectTaskComboGUI
        /// <summary>
        /// True while the combo is being refilled. The selection changes made by the refill then do
        /// not reach cbParamTaskList_SelectedIndexChanged as study switches.
        /// </summary>
        private bool _bUpdateSelectTaskComboGUI;
        /// <summary>
        /// Refills the combo from ParamStudioTasks in list order and selects the entry whose ID
        /// equals idCurrentParamTask. Nothing happens for a null project or for a
        /// dxRestorePartCurrent project. Errors are logged and swallowed.
        /// </summary>
        private void UpdateSelectTaskComboGUI(nmProjInfoCls projInfo, bool bSuspendRedraw = true)
        {
            if( null == projInfo )
                return;
            if( nmProjDataExchangeType.dxRestorePartCurrent == projInfo.Type )
                return;
            _bUpdateSelectTaskComboGUI = bSuspendRedraw;
            try {
                // Clearing the items resets SelectedIndex to -1. The not-found check after the
                // loop relies on this.
                cbParamTaskList.Items.Clear();
                cbParamTaskList.BeginUpdate();
                for( int i=0; i<projInfo.ParamStudioTasks.Count; i++ ) {
                    int iAdded = cbParamTaskList.Items.Add( projInfo.ParamStudioTasks[i] );
                    if( projInfo.idCurrentParamTask == projInfo.ParamStudioTasks[i].ID )
                        cbParamTaskList.SelectedIndex = iAdded;
                }
                // No task matched the current ID. The project is reset to study uint.MaxValue and
                // the first entry is shown. If the list is empty, selecting index 0 throws, and
                // the catch below logs it.
                if( -1 == cbParamTaskList.SelectedIndex ) {
                    nmProjInfoCls.AddToLogAssertIf("nmParamStudiesCtl.UpdateSelectTaskComboGUI. Не найдено задание: " + projInfo.idCurrentParamTask + "\r\nТекущим будет установлено задание по умолчанию.", true);
                    projInfo.SetCurrentParametricStudy( uint.MaxValue );
                    cbParamTaskList.SelectedIndex = 0;
                }
                cbParamTaskList.EndUpdate();
                // Deleting is disabled for the reserved IDs uint.MaxValue, uint.MaxValue - 2 and
                // uint.MaxValue - 3, and allowed for any other study.
                this.tsbTopDeleteCurrent.Enabled = projInfo.idCurrentParamTask != uint.MaxValue
                    && projInfo.idCurrentParamTask != uint.MaxValue-2
                    && projInfo.idCurrentParamTask != uint.MaxValue-3
                ;

            } catch( Exception ex ) {
                nmProjInfoCls.AddToLog("nmParamStudiesCtl.UpdateSelectTaskComboGUI.", ex, true);
            } finally {
                _bUpdateSelectTaskComboGUI = false;
            }
        }
        #endregion
        #region ProjInfoUpdate
        /// <summary>
        /// True for the whole of ProjInfoUpdate. A nested ProjInfoUpdate returns at once, and
        /// FireProjInfoChanged stays silent, so helpers called during the rebuild do not notify
        /// subscribers.
        /// </summary>
        bool _projInfoUpdateCalled = false;
        /// <summary>
        /// Cleared at the start of ProjInfoUpdate, so GraphTracksUpdate calls triggered by grid and
        /// chart events during the rebuild do nothing. It is set again just before the one explicit
        /// tracks refresh and in finally.
        /// </summary>
        bool _canGraphTrackUpdate;
        /// <summary>
        /// Central refresh. It stores the state, sets captions and help keys, refills the study
        /// combo, and chooses a full or partial update. It then stores the project, suspends
        /// redrawing, reloads the charts and grid, synchronizes the selection and the tracks, and
        /// finally updates the grid flags and the status line.
        /// </summary>
        public void ProjInfoUpdate(bool bForceFullUpdate, ref nmProjInfoCls nmpiProjInfo,
            nmNvgState state
        ) {
            if (_projInfoUpdateCalled)
                return;
            SharedLog.AddToLog("nmParamStudiesCtl.ProjInfoUpdate");
            _canGraphTrackUpdate = false;
            _projInfoUpdateCalled = true;
            try {
                // Kept so the short overloads and the internal refreshes after deletes, generation
                // or study switches reuse the last navigation state.
                _cur_state = state;
                // In the calculate state the caption replaces the study selector panel.
                lblCaption.Visible = (nmNvgState.nmsCalculate == state);
                pnlProfilies.Visible = state != nmNvgState.nmsCalculate;
                string helpFileUrl = "";

                // The help topic for the chart union and the grid depends on the state. States not
                // listed get an empty keyword.
                switch (state) {
                case nmSharedConst.nmNvgState.nmsCalculate :
                    helpFileUrl = "start.htm#node196";
                    break;
                case nmSharedConst.nmNvgState.nmsSelectT :
                    helpFileUrl = "start.htm#chmtopic310i";
                    break;
                default:
                    break;
                }

                helpProvider.SetHelpKeyword(this.graphUnion, helpFileUrl);

                this.helpProvider.SetHelpNavigator(this.grdsProtocol, HelpNavigator.Topic);
                this.helpProvider.SetHelpKeyword(this.grdsProtocol, helpFileUrl);

                // The combo is refilled before the full-or-partial decision. If the current study
                // ID is missing from the list, this also resets it.
                UpdateSelectTaskComboGUI( nmpiProjInfo );
                bool bIsFullUpdate;
                // && binds tighter than ||. A full update is therefore needed when it is forced,
                // when the project object changed, or when the stored project has no points. For
                // example, the same project with 0 points gets a full update, and the same project
                // with points gets a partial one.
                if (bForceFullUpdate)
                    bIsFullUpdate = true;
                else
                    bIsFullUpdate = (m_ProjInfo != nmpiProjInfo)
                            || (m_ProjInfo != null)
                            && (m_ProjInfo.ParamStudioProtocol.Count == 0);

                CheckParamResult res = CheckParamColAndViewWarningDlg(ref nmpiProjInfo);
                if( CheckParamResult.cprReturn == res ) 
                    return;
                if (res == CheckParamResult.cprFullUpdate)
                    bIsFullUpdate = true;
                // Splitter set-up is done once, after the first successful check rather than in
                // the constructor.
                if (m_bFirstInitSplitters)
                {
                    grdsProtocol.InitSplitters();
                    m_bFirstInitSplitters = false;
                }
                // A partial update is raised to a full one when any active chart has never been
                // given a project. The assignment inside the condition both records and tests
                // this.
                if (!bIsFullUpdate)
                {
                    foreach (nmGraphCtl graphTmp in this.graphUnion.ActiveCharts)
                    {
                        if (bIsFullUpdate = graphTmp.ProjInfo == null)
                            break;
                    
                    }
                }
                // It is stored before the redraw block because UpdateViewType, UpdateGraphUnion,
                // IsTracksVisible and CheckParamCol all read m_ProjInfo instead of the argument.
                m_ProjInfo = nmpiProjInfo; //сохраняем для реакции на последующие действия
                
                    // The Run button is hidden in the calculate, journal-calc and colligation
                    // states.
                    this.pbRunParametric.Visible = nmSharedConst.nmNvgState.nmsCalculate != state && nmSharedConst.nmNvgState.nmsJournalCalc != state && nmSharedConst.nmNvgState.nmsColligation != state;

                // Grid and chart redrawing is suspended for the rebuild. The finally block gives
                // the grid back its previous redraw setting and always switches chart redrawing
                // back on.
                bool bOldEnableGridProtocol = grdsProtocol.GridsRedraw;
                grdsProtocol.GridsRedraw = false;
                this.graphUnion.SetRedraw(false);
                try {

                    //Если окно параметрики не показывалось - ничего не грузим.
                    if (null == m_ProjInfo)
                        return;

                    // Only a full update reapplies the stored layout, the chart settings and the
                    // tracks visibility from the project.
                    if( bIsFullUpdate ) {
                        UpdateViewType(m_ProjInfo.ParamStudioCurrentPresentation);
                        UpdateGraphUnion();
                        IsTracksVisible = m_ProjInfo.ParamStudioCurrentTracksVisible;
                    }
                    // Every active chart reloads its parametric data. In a partial update, matrix
                    // charts first refresh their matrix parameters. The grid's stored layout is
                    // then applied, and an empty settings object is created when the project has
                    // none.
                    if(null!=nmpiProjInfo.ParamStudioProtocol) {
                        for(int i=0; i < graphUnion.ActiveCharts.Length; i++) {
                            if (!bIsFullUpdate && graphUnion.ActiveCharts[i].CurDrawType == GraphType.gt2Matrix)
                                graphUnion.ActiveCharts[i].UpdateMatrixParams();
                            graphUnion.ActiveCharts[i].SetParamDrawData();
                            graphUnion.ActiveCharts[i].Refresh();
                        }
                        if (null == m_ProjInfo.GridSettings)
                            m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();
                        grdsProtocol.GridSettings( m_ProjInfo.GridSettings.ParamStudies );
                    }

                    // The protocol filter is pushed into the grid only on a full update. A partial
                    // update keeps the grid's current filter.
                    if (bIsFullUpdate && null != m_ProjInfo)
                        grdsProtocol.SetFilter(this.m_ProjInfo.ParamStudioProtocolFilter, this.m_ProjInfo.ParamStudioProtocol);

                    // A mismatch between the points and the columns disables the whole control and
                    // stops here. Both finally blocks still restore redrawing and the guard flags,
                    // but the grid flags and the status line are not refreshed.
                    if(!CheckParamCol( ref nmpiProjInfo )) {
                        this.Enabled = false;
                        return;
                    }

                    CalcFormulas(nmpiProjInfo.ParamStudioProtocol);

                    // The grid receives the protocol and the current study's task, and rebuilds
                    // fully or partially according to bIsFullUpdate.
                    grdsProtocol.ProjInfoUpdate(nmpiProjInfo, nmpiProjInfo == null ? null : nmpiProjInfo.ParamStudioProtocol, bIsFullUpdate, nmpiProjInfo == null ? null : nmpiProjInfo.GetCurrentParametricStudy().Task);

                    //Номер выделенной строки грида
                    {

                        // The chart union follows the grid's selected call when it is a real row
                        // (index above 0) and differs from the chart union's own selection.
                        int iCallIndexSelected = grdsProtocol.SelectedCallIndex;
                        if (iCallIndexSelected > 0
                            && graphUnion.SelectedCallIndex != iCallIndexSelected)
                            graphUnion.SelectedCallIndex = iCallIndexSelected;

                        // After a full rebuild, CellEnter is replayed for the current row so chart
                        // markers, CurrentPoint and the PlmTableDlg follow the grid again.
                        if (bIsFullUpdate) {
                            if (grdsProtocol.InParamsGrid.CurrentRowIndex > 0)
                                grdsProtocol_CellEnter(grdsProtocol, grdsProtocol.InParamsGrid.CurrentRowIndex, 0, null);
                        } else {
                            // A partial update rewrites only the output cells. Rows start at 1
                            // because row 0 is the header, column 0 gives the call index, and
                            // output column j shows OutParams[j-1]. != on object compares
                            // references, so a new boxed value that is numerically equal is still
                            // written. A failed CellUpdate stops the update, and the finally
                            // blocks still run.
                            nmGridCtl outGrid = grdsProtocol.OutParamsGrid;
                            for( int i=1; i<outGrid.RowCount; i++ ) {
                                int ind = (int)outGrid.ValueFromCell( i, 0 );
                                ind--;
                                for( int j=1; j<outGrid.ColCount; j++ ) {
                                    if( outGrid.ValueArr[i,j] != nmpiProjInfo.ParamStudioProtocol[ind].OutParams[j-1] ) {
                                        outGrid.ValueArr[i,j]  = nmpiProjInfo.ParamStudioProtocol[ind].OutParams[j-1];
                                        if (!outGrid.CellUpdate(i, j))
                                            return;
                                    }
                                }
                            }
                            // After the cell writes, the output grid is reinitialized and its row
                            // heights are matched to the input grid.
                            outGrid.InitGrid();
                            grdsProtocol.ColumnHeightSynchronize( grdsProtocol.InParamsGrid );
                        }
                        _canGraphTrackUpdate = true;
                        GraphTracksUpdate();
                    }
                } finally {
                    grdsProtocol.GridsRedraw = bOldEnableGridProtocol;
                    this.graphUnion.SetRedraw(true);
                }
                // These run only when the update reaches its end. The early returns above skip
                // them.
                SetGridProtocolFlags();
                UpdateProtocolStatus();
            }
            finally {
                _canGraphTrackUpdate = true;
                _projInfoUpdateCalled = false;
            }
        }

        private void CalcFormulas(nmProtocolPointCln prtl)
        {
        }

        /// <summary>
        /// Counts fully calculated points for the status text and progress bar. A point is counted
        /// when all its inputs convert to double and it has at least one output, each non-null and
        /// convertible. A point with null inputs is counted as well. For example, 7 such points out
        /// of 10 show "7/10" and a bar at 7 of 10.
        /// </summary>
        void UpdateProtocolStatus()
        {
            if (null == m_ProjInfo)
                return;
            int calcCount = 0;
            int allCount = m_ProjInfo.ParamStudioProtocol.Count;

            foreach (nmProtocolPoint p in m_ProjInfo.ParamStudioProtocol) {
                bool bNotEmptyGraph = false;
                nmProtocolPoint nmpnt = p;
                if (null != nmpnt.InParams) {
                    bNotEmptyGraph = false;
                    // The inner loop alone checks every input. The outer loop only repeats it, and
                    // it stops as soon as one input fails to convert.
                    for (int i = 0; i < nmpnt.InParams.Length && !bNotEmptyGraph; i++) {
                        for (int j = 0; j < nmpnt.InParams.Length && !bNotEmptyGraph; j++)
                            bNotEmptyGraph = !nmConverter.CanConvertToDouble(nmpnt.InParams[j], false);
                    }
                    if (bNotEmptyGraph) {
                        bNotEmptyGraph = false;
                        continue;
                    }
                    // This starts as not calculated, so a point whose outputs are null or empty is
                    // skipped and not counted.
                    bNotEmptyGraph = true;
                    if (null != nmpnt.OutParams && nmpnt.OutParams.Length > 0)
                    {
                        bNotEmptyGraph = false;
                        for (int i = 0; i < nmpnt.OutParams.Length && !bNotEmptyGraph; i++)
                        {
                            if (nmpnt.OutParams[i] != null)
                                bNotEmptyGraph = !nmConverter.CanConvertToDouble(nmpnt.OutParams[i], false);
                            else
                                bNotEmptyGraph = true;
                        }
                        // Marks the point itself as fully calculated or not. Status refreshes
                        // update this flag as a side effect, but only for points that have
                        // outputs.
                        nmpnt.bFullCalculatedPoint = !bNotEmptyGraph;
                    }
                    if (bNotEmptyGraph)
                        continue;
                }
                if (bNotEmptyGraph)
                    break;
                calcCount++;
            }
            calcStatus.Text = nmMUISupportForm.dlgParamStudiesCtl_calcStatus_Text + calcCount + "/" + allCount;
            // The maximum is set before the value. calcCount never exceeds allCount, so the value
            // always fits the range, including 0 of 0.
            pbcalcStatus.Minimum = 0;
            pbcalcStatus.Maximum = allCount;
            pbcalcStatus.Value = calcCount;
            // Shows how many entries the project's CPU list holds.
            lblCPUCount.Text = nmMUISupportForm.nmParamStudies_pbCalcThread_Text + " " + m_ProjInfo._alCPUArr.Count + "  ";
        }
        #endregion ProjInfoUpdate

        #region IDetailControl Members

        /// <summary>
        /// Last navigation state passed to ProjInfoUpdate. It is reused by the overloads without a
        /// state and by internal refreshes.
        /// </summary>
        nmNvgState _cur_state;
        #region ProjInfoUpdate
        /// <summary>
        /// Основная обвязка для обновлений GUI
        /// </summary>
        /// <param name="nmpiProjInfo">Параметры для отображения: задачи</param>
        public void ProjInfoUpdate( ref nmProjInfoCls nmpiProjInfo )
        {
            // Non-forced update: whether it is full or partial is decided inside ProjInfoUpdate.
            ProjInfoUpdate(false, ref nmpiProjInfo,_cur_state);
        }
        #endregion ProjInfoUpdate
        #region ProjInfoUpdate
        /// <summary>
        /// Основная обвязка для обновлений GUI
        /// </summary>
        /// <param name="nmpiProjInfo">Параметры для отображения: задачи</param>
        public void ProjInfoUpdate( ref nmProjInfoCls nmpiProjInfo, nmSharedConst.nmNvgState state )
        {
            ProjInfoUpdate(false, ref nmpiProjInfo,state);
        }

        #endregion ProjInfoUpdate

        /// <summary>
        /// Reports and sets only the control's local flag, through SetDirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return m_bIsDirty;
            }
            set
            {
                this.SetDirty(value);
            }
        } // Public Property IsDirty

        #region IiosoDataViewSupport
        /// <summary>
        /// Set while this control itself changes graphUnion.ViewMode, so graphUnion_ViewModeChanged
        /// does not run UpdateGraphUnion in response.
        /// </summary>
        bool _graphUnion_ViewModeChanged_Ignore = false;

        iosoGraphUnionCtl.Mode IiosoDataViewSupport.GraphUnionMode
        {
            get
            {
                return graphUnion.ViewMode;
            }
            set
            {
                // Assigning the current mode does nothing. Otherwise the previous flag value is
                // saved and restored, so nested calls keep the outer call's setting.
                if (graphUnion.ViewMode == value)
                    return;
                bool oldIgnore = _graphUnion_ViewModeChanged_Ignore;
                _graphUnion_ViewModeChanged_Ignore = true;
                try {
                    graphUnion.ViewMode = value;
                } finally {
                    _graphUnion_ViewModeChanged_Ignore = oldIgnore;
                }
            }
        }

        RestCurVisPresentation IiosoDataViewSupport.ViewType
        {
            get { return ViewType; }
            set { ViewType = value; }
        }

        /// <summary>
        /// The setter calls UpdateViewType only when the value differs. _viewType itself is updated
        /// inside UpdateViewType.
        /// </summary>
        private RestCurVisPresentation ViewType
        {
            get
            {
                return _viewType;
            }
            set
            {
                if (_viewType == value)
                    return;
                UpdateViewType(value);
            }
        }

        bool IiosoDataViewSupport.IsTracksVisible
        {
            get { return IsTracksVisible; }
            set { IsTracksVisible = value; }
        }

        /// <summary>
        /// The getter reads the project's flag and gives false without a project. The setter always
        /// updates the button and collapses or shows the tracks panel, and stores the flag and
        /// redraws the tracks only when a project exists.
        /// </summary>
        private bool IsTracksVisible
        {
            get
            {
                if (null == m_ProjInfo)
                    return false;
                return m_ProjInfo.ParamStudioCurrentTracksVisible;
            }
            set
            {
                // Setting Checked to its current value raises no event. The round trip through
                // tsbViewMode_CheckedChanged back into this setter therefore stops after one pass.
                tsbViewModeTracks.Checked = value;
                splitContainer.Panel1Collapsed = !value;
                if (null == m_ProjInfo)
                    return;
                m_ProjInfo.ParamStudioCurrentTracksVisible = value;
                GraphTracksUpdate();
            }
        }
        #endregion IiosoDataViewSupport

        #region UpdateViewType
        /// <summary>
        /// Stores the layout in the project, checks the matching button, shows, hides and docks the
        /// chart union, splitter and grid, then publishes the focused chart and notifies
        /// subscribers.
        /// </summary>
        private void UpdateViewType(RestCurVisPresentation viewType)
        {
            grdsProtocol.GridsRedraw = false;
            if (null != m_ProjInfo)
                m_ProjInfo.ParamStudioCurrentPresentation = viewType;
            // Checking a button raises tsbViewMode_CheckedChanged, which clears the other two
            // buttons and assigns ViewType. Because _viewType still holds the old value until the
            // end of this method, that assignment can run UpdateViewType once more with the same
            // value before this call continues.
            switch (viewType) {
            case RestCurVisPresentation.grid:
                tsbViewModeGrid.Checked = true;
                break;
            case RestCurVisPresentation.gridAndGraph:
                tsbViewModeGridGraph.Checked = true;
                break;
            case RestCurVisPresentation.graph:
                tsbViewModeGraph.Checked = true;
                break;
            }
            try {
                switch (viewType) {
                case RestCurVisPresentation.grid:
                    grdsProtocol.Visible = true;
                    graphUnion.Visible = false;
                    splMain.Visible = false;
                    break;
                // The chart union goes to the back of pnlMain's z-order so it is docked first and
                // takes the top strip. The splitter sits below it and the split container fills
                // the rest.
                case RestCurVisPresentation.gridAndGraph:
                    graphUnion.Dock = DockStyle.Top;
                    graphUnion.SendToBack();
                    grdsProtocol.BringToFront();
                    // Only on the first grid-and-graph display does the chart area get half the
                    // control's height, for example 405 of 810 pixels.
                    if (m_btpTableGraphFirstOpen) {
                        graphUnion.Height = this.Height / 2;
                        m_btpTableGraphFirstOpen = false;
                    }
                    graphUnion.Visible = true;
                    grdsProtocol.Visible = true;
                    splMain.Visible = true;
                    grdsProtocol.Focus();
                    break;
                // In graph-only mode the chart union fills pnlMain and is brought to the front,
                // covering the split container, and the grid is hidden.
                case RestCurVisPresentation.graph:
                    splMain.Visible = false;
                    graphUnion.BringToFront();
                    graphUnion.Dock = DockStyle.Fill;
                    graphUnion.Visible = true;
                    grdsProtocol.Visible = false;
                    break;
                }
                // The tracks button is disabled in graph-only mode. Disabling it fires
                // tsbViewMode_EnabledChanged, which unchecks it, and its CheckedChanged handler
                // ignores disabled buttons. The stored tracks flag therefore survives and is put
                // back on the button here when it is enabled again.
                tsbViewModeTracks.Enabled = RestCurVisPresentation.graph != viewType;
                if (tsbViewModeTracks.Enabled)
                    tsbViewModeTracks.Checked = IsTracksVisible;
            } catch (Exception) {
            }
            grdsProtocol.GridsRedraw = true;
            SetCurrentGraph(viewType);
            _viewType = viewType;
            // Silent while ProjInfoUpdate is running, because FireProjInfoChanged checks
            // _projInfoUpdateCalled.
            FireProjInfoChanged();
        }
        #endregion UpdateViewType

        #region SetGridProtocolFlags
        /// <summary>
        /// Every call starts again from the fixed base mask, so bits added for a previously
        /// selected study do not carry over. The 8192 bit is added unless the ID is uint.MaxValue -
        /// 1 or - 3. The input grid's own flags gain 103 and its columns are made writable unless
        /// the ID is also uint.MaxValue - 2. For example, study uint.MaxValue - 2 gets the 8192 bit
        /// but no input-grid bits.
        /// </summary>
        private void SetGridProtocolFlags()
        {
            grdsProtocol.FlagsOfUserOperationsEnabled = 17712;
            if (null == m_ProjInfo)
                return;
            if (m_ProjInfo.idCurrentParamTask != uint.MaxValue - 1
                && m_ProjInfo.idCurrentParamTask != uint.MaxValue - 3) {
                grdsProtocol.FlagsOfUserOperationsEnabled |= 8192;
                if (m_ProjInfo.idCurrentParamTask != uint.MaxValue - 2) {
                    grdsProtocol.InParamsGrid.FlagsOfUserOperationsEnabled |= 103;
                    grdsProtocol.InParamsGrid.ResetColumnsReadonly();
                }
            }
            // Special functions are refreshed only when a project is set. The early return for a
            // null project skips this step.
            grdsProtocol.UpdateSpecFuncs();
        }
        #endregion SetGridProtocolFlags

        #region SetCurrentGraph
        private void SetCurrentGraph()
        {
            SetCurrentGraph(_viewType);
        }

        /// <summary>
        /// Publishes to the project which chart has focus. In grid mode it clears the current
        /// chart, in grid-and-graph mode it sets the selected chart, and in graph mode it also
        /// clears the current grid. It then raises the project's focus-switch notification. Nothing
        /// happens without a project.
        /// </summary>
        private void SetCurrentGraph(RestCurVisPresentation viewType)
        {
            if (null == m_ProjInfo)
                return;
            SharedLog.AddToLog(string.Format("nmParamStudiesCtl.SetCurrentGraph({0})", viewType));
            if (RestCurVisPresentation.grid == viewType)
                m_ProjInfo.oCurrentGraph = null;
            if (RestCurVisPresentation.gridAndGraph == viewType)
                m_ProjInfo.oCurrentGraph = graphUnion.Selected;
            if (RestCurVisPresentation.graph == viewType) {
                m_ProjInfo.oCurrentGrid = null;
                m_ProjInfo.oCurrentGraph = graphUnion.Selected;
            }
            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
        }
        #endregion SetCurrentGraph

        /// <summary>
        /// Returns the localized title that the grid and the chart union request when they need a
        /// caption string for this view.
        /// </summary>
        private string GetParamStudiosString()
        {
            return nmMUISupport.nmParamStudiesCtlGetParamStudiosString;
        }

        public void DoBeforeDeActivateControl()
        {
        }

        /// <summary>
        /// Refreshes the PlmTableDlg only if it is visible, then moves focus to the grid later
        /// through DelayedFocus.
        /// </summary>
        public void DoAfterActivateControl()
        {
            PlmTableDlgUpdate(true);
            ControlExtentions.DelayedFocus(this, grdsProtocol);
        }

        public void DoBeforeStartCalculate()
        {
        }

        public void DoAfterStopCalculate()
        {
        }

        public void OnReceiveNotification(DetailControlNotificationCode dcnc, object oVal)
        {
        }
        #endregion

        private void nmParamStudiesCtl_Enter(object sender, System.EventArgs e)
        {
            // The same lock pattern is used in most handlers: the project lock with nmpilOther is
            // taken on entry and released in finally, and both steps are skipped when no project
            // is set.
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if( null == m_ProjInfo )
                    return;
                // Entering the control clears the project's current grid before publishing the
                // chart that matches the layout.
                m_ProjInfo.oCurrentGrid = null;
                SetCurrentGraph(_viewType);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock( (nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }

        }

        /// <summary>
        /// Shared by the grid's ShowFilters and the chart union's OnShowFilter, so both open the
        /// same filter dialog.
        /// </summary>
        private void grds_OnShowFilters(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                this.ShowFilters();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// With applyToAll, the project's ParamStudioGraphSettings are pushed to the charts
        /// starting at index 0. The tracks are then redrawn, because they take their marker colour
        /// and settings from the selected chart, and the chart options are marked dirty.
        /// </summary>
        private void graphUnion_OnGraphPropChanged(object sender, bool applyToAll)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            SharedLog.AddToLog(string.Format("graphUnion_OnGraphPropChanged(applyToAll: {0})", applyToAll));
            try {
                if (applyToAll)
                    //Обновить грфики
                    this.graphUnion.SetGraphSettings(m_ProjInfo.ParamStudioGraphSettings, 0);
                GraphTracksUpdate();
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ChartOption;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// An index of -1 means no point is selected and leaves the grid unchanged. Otherwise the
        /// chart point is turned into a call-index selection through SelPnt.
        /// </summary>
        private void graphUnion_OnGraphXYSelPoint(object sender, int iIndex)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (-1 == iIndex)
                    return;
                this.SelPnt(grdsProtocol.InParamsGrid, graphUnion.Selected, iIndex);
                this.SelPnt(grdsProtocol.OutParamsGrid, graphUnion.Selected, iIndex);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Passes false from grdsProtocol_Leave so saving the settings does not raise a
        /// property-changed event back into graphUnion_OnGraphPropChanged.
        /// </summary>
        void SaveGraphSettings(bool raisePropChangedEvent)
        {
            graphUnion.SaveGraphSettings(raisePropChangedEvent);
        }

        /// <summary>
        /// When focus leaves the grid, the chart settings are saved and the grid's current layout
        /// is copied into the project's settings for parametric studies.
        /// </summary>
        private void grdsProtocol_Leave(object sender, System.EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if( null == m_ProjInfo )
                    return;
                //Сохранить параметры графиков
                this.SaveGraphSettings(false);
                    
                //Сохранить параметры грида
                this.m_ProjInfo.GridSettings.ParamStudies = grdsProtocol.GridSettings();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }

        }

        private string graphUnion_OnRequestGraphString(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                return GetParamStudiosString();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        private string grdsProtocol_hGetGridProtocolString(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                return GetParamStudiosString();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        /// <summary>
        /// Passes the row index unchanged to the grid. The default of -1 is handed through as it
        /// is.
        /// </summary>
        private string GetSafeFilesRootDirectoryPath(int gridRowIndex=-1)
        {
            return grdsProtocol.GetSafeFilesRootDirectoryPath(gridRowIndex);
        }

        /// <summary>
        /// Creates the list the first time a key is seen and keeps values in insertion order. For
        /// example, adding (7, 3) and then (7, 5) gives map[7] = [3, 5]. OnRowDeleteOrClear relies
        /// on that order when it walks the lists backwards.
        /// </summary>
        private static void AppendMap<TKey, TValue>(Dictionary<TKey, List<TValue>> map, TKey key, TValue val)
        {
            if (!map.ContainsKey(key))
                map.Add(key, new List<TValue>());
            map[key].Add(val);
        }
        /// <summary>
        /// Raised by grdsProtocol_DialogShowAbnormalPointInfo when the grid asks for the
        /// abnormal-point dialog. It passes on the point supplied by the grid.
        /// </summary>
        public event nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;
        /// <summary>
        /// Only outputs are cleared when the event comes from the protocol control itself and its
        /// output grid holds the active selection. In every other case the rows are removed.
        /// </summary>
        private void grdsProtocol_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            this.OnRowDeleteOrClear(iRowIndexFrom, iRowIndexTo, sender == grdsProtocol && grdsProtocol.ActiveSelectionGrid == grdsProtocol.OutParamsGrid);
            
        }

        /// <summary>
        /// Для удаления и очитски выходных данных
        /// </summary>
        private void OnRowDeleteOrClear(int iRowIndexFrom, int iRowIndexTo, bool onlyClearOutputParams)
        {
            // Grid rows iRowIndexFrom to iRowIndexTo (1-based, inclusive) are turned into call
            // indexes grouped by owning study, then deleted or cleared per study. Afterwards the
            // original current study is restored and the view rebuilt. Calls are ignored without a
            // project, with a row index below 1, or when the grid has no data rows.
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if ( null==this.m_ProjInfo
                    || iRowIndexFrom <= 0
                    || iRowIndexTo <= 0
                    || grdsProtocol.InParamsGrid.RowCount <= 1
                )
                    return;

                if (!onlyClearOutputParams)
                {
                    // Only a multi-row delete asks for confirmation. For example, rows 2 to 4 give
                    // a count of 3 and a question, while a single row is deleted without asking.
                    int rowCount = iRowIndexTo - iRowIndexFrom + 1;
                    if (rowCount > 1 && DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(
                            this,
                            string.Format(nmMUISupport.nmGridProtocolCtl_DeleteRowsConfirmMsg, rowCount),
                            nmMUISupport.nmGridProtocolCtl_DeleteRowsConfirmCaption,
                            MessageBoxDefaultButton.Button1))
                        return;
                }

                grdsProtocol.GridsRedraw = false;
                uint idCurrentParamTaskOld = m_ProjInfo.idCurrentParamTask;
                try {
                    nmProjInfoCls.AddToLog("Delete rows " + iRowIndexFrom + " - " + iRowIndexTo, false, null);
                    nmParametricTask pt = this.m_ProjInfo.GetCurrentParametricStudy();
                    if (this.m_ProjInfo.GetCurrentParametricStudy().ParamStudioProtocol.Count > 0) {
                        Dictionary<uint, List<int>> studyToIndexes = new Dictionary<uint, List<int>>();
                        for ( int i = iRowIndexFrom; i <= iRowIndexTo; ++i)
                        {
                            int callIndex = getCallIndex(grdsProtocol.InParamsGrid, i);
                            // For study uint.MaxValue - 3, each row is traced back through
                            // GetParametricStudyPointSource to its source study and call index.
                            // Rows without a source are logged and skipped.
                            if (uint.MaxValue - 3 == this.m_ProjInfo.idCurrentParamTask) {
                                var sp = this.m_ProjInfo.GetParametricStudyPointSource(callIndex);
                                if (null == sp) {
                                    nmProjInfoCls.AddToLogAssertIf("nmParamStudiesCtl.grdsProtocol_RowsDelete. В карте связей не найден индекс точки: " + callIndex, true);
                                    continue;
                                }
                                AppendMap(studyToIndexes, sp.StudyID, sp.CallIndex);
                            } else
                                AppendMap(studyToIndexes, this.m_ProjInfo.idCurrentParamTask, callIndex);
                        }
                        List<int> mapIndexes;
                        List<int> mapIndexesReverse;

                        // Builds the index maps that MarkParametricPointAsDeleted needs. This
                        // happens once, before any point is removed.
                        this.m_ProjInfo.MapParametricProtocolIndexesAndCorrectIfNeed(
                            out mapIndexes, out mapIndexesReverse
                        );

                        foreach(var studyIdAndCallIndexes in studyToIndexes) {
                            // Switches the project to the owning study so the protocol being
                            // changed belongs to that study. The original study is restored after
                            // the loop.
                            if (studyIdAndCallIndexes.Key != this.m_ProjInfo.idCurrentParamTask)
                                pt = this.m_ProjInfo.SetCurrentParametricStudy(studyIdAndCallIndexes.Key);
                            var indexes = studyIdAndCallIndexes.Value;
                            // Indexes are processed from last to first so each RemoveAt leaves
                            // earlier positions unchanged. For example, with calls [2, 5],
                            // position 4 is removed before position 1. In forward order, call 5
                            // would have moved to position 3 before its turn.
                            for( int i=indexes.Count-1; i >= 0; --i) {
                                int curIndex = indexes[i];
                                this.DeleteSafeFiles(pt, curIndex);
                                int ind = curIndex - 1;
                                // Clearing sets every output and the crash information of the
                                // point to null but keeps the point and its inputs.
                                if (onlyClearOutputParams)
                                {
                                    nmProtocolPoint pointToClear = m_ProjInfo.ParamStudioProtocol[ind];
                                    for (int j = 0; j < pointToClear.OutParams.Length; j++)
                                        pointToClear.OutParams[j] = null;
                                    pointToClear.Crash = null;
                                } else {
                                    this.m_ProjInfo.MarkParametricPointAsDeleted(ind, mapIndexes, mapIndexesReverse);
                                    this.m_ProjInfo.ParamStudioProtocol.RemoveAt(ind);
                                }
                                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Protocol;
                                // The last argument is true when the point was removed and false
                                // when only its outputs were cleared.
                                nmProjInfoCls.RemoveApproximationMapPoint(pt.ParamStudioProtocol.ApproximationMap, curIndex, !onlyClearOutputParams);
                            }
                            if (!onlyClearOutputParams) {
                                // Each deleted call shifts the safe-file paths above it down by one,
                                // the last deleted call first. For example, deleting calls 3 and 5
                                // moves 6 to 4 and 4 to 3.
                                for (int i = indexes.Count - 1; i >= 0; --i)
                                    nmModelSafeFileInfo.ChangeCallIndexPaths(
                                        nmModelSafeFileInfo.GetRootDirectoryWorkPath(pt),
                                        indexes[i],
                                        -1
                                    );
                            }
                        }
                    }
                } catch( Exception ex ) {
                    Trace.WriteLine( "ERROR! nmParamStudioCtl.grdsProtocol_RowsDelete - " + ex.Message);
                }
                // The loop may have switched the current study for another owning study, so the
                // one active before the delete is selected again.
                if (idCurrentParamTaskOld != m_ProjInfo.idCurrentParamTask)
                    m_ProjInfo.SetCurrentParametricStudy( idCurrentParamTaskOld );
                try {
                    // A forced full update re-reads the changed protocol before the grids are
                    // reinitialized and the tracks redrawn.
                    this.ProjInfoUpdate(true, ref m_ProjInfo, _cur_state);
                    grdsProtocol.InitGrids();
                    GraphTracksUpdate();
                } catch( Exception ex ) {
                    Trace.WriteLine( "ERROR! nmParamStudioCtl.grdsProtocol_RowsDelete - " + ex.Message);
                }
                grdsProtocol.GridsRedraw = true;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Set while a row height is being copied. Setting the height on the other grid raises
        /// RowResize again, and this flag stops the ping-pong.
        /// </summary>
        bool m_bgrdsProt_RowResize = false;

        /// <summary>
        /// Keeps each row of the input and output grids at the same height so they stay aligned,
        /// then repositions the tracks.
        /// </summary>
        private void grdsProtocol_RowResize(object sender, int iRowIndex, int iNewHeight)
        {
            if (m_bgrdsProt_RowResize)
                return;
            m_bgrdsProt_RowResize = true;
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                nmGridCtl grid = (nmGridCtl)sender;
                if (grid == grdsProtocol.InParamsGrid)
                    grdsProtocol.OutParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
                else if (grid == grdsProtocol.OutParamsGrid)
                    grdsProtocol.InParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
                GraphTracksUpdate();
            } finally {
                m_bgrdsProt_RowResize = false;
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Copies the grid's column layout into the project and marks chart options dirty so the
        /// layout is saved with the project.
        /// </summary>
        private void grdsProtocol_ColumnInfoChange(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if( null == m_ProjInfo )
                    return;
                m_ProjInfo.GridSettings.ParamStudies = grdsProtocol.GridSettings();
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ChartOption;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }

        }

        /// <summary>
        /// After the grid edits the protocol, the rows are written back into the study and the
        /// tracks redrawn.
        /// </summary>
        private void grdsProtocol_ProtocolChanged(object sender, nmProtocolPointCln e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try
            {
                this.SaveProtocol(e);
                GraphTracksUpdate();
            }
            finally
            {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Merges filter settings sent by the shared PlmTableDlg into the protocol filter while
        /// this control is visible. An empty filter is first initialized to none from the model
        /// info. Each incoming setting is found by its RefID: unknown ones are added as copies, and
        /// known ones get the incoming values copied into them.
        /// </summary>
        void PlmTableDlg_NeedUpdateFilters(object sender, nmFilterParamSetting[] filters )
        {
            if( !this.Visible )
                return;

            nmFilter filter = m_ProjInfo.ParamStudioProtocolFilter;
            if( null == filter.m_FilterSettings || filter.m_FilterSettings.Count == 0 )
                filter.InitToNoneByModelInfo( this.m_ProjInfo );
            foreach( nmFilterParamSetting fltr in filters ) {
                nmFilterParamSetting fltrItem = filter.m_FilterSettings[fltr.RefID];
                if( null == fltrItem ) {
                    filter.m_FilterSettings.Add( fltr.CreateCopy() );
                } else {
                    fltr.CopyTo(fltrItem);
                }
            }

            OnFiltersChanged();
        }

        /// <summary>
        /// Once loaded, the base grid flags and the current layout are applied. With no project
        /// yet, the flags stop at the base mask.
        /// </summary>
        private void nmParamStudiesCtl_Load(object sender, System.EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                SetGridProtocolFlags();
                UpdateViewType(_viewType);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Адаптирует графики к текущему выделению.
        /// Перемещает красные маркеры на все графике.
        /// Перемещает курсор треков отображения.
        /// </summary>
        /// <param name="iRowIndex"></param>
        /// <param name="iColIndex"></param>
        /// <param name="objVal"></param>
        private void grdsProtocol_CellEnter( object sender, int iRowIndex, int iColIndex, object objVal )
        {
            // Column 0 of the row gives the 1-based call index, and every active chart selects
            // position index - 1. For example, a row showing call 7 sets SelIndex 6 on each active
            // chart. In grid-only mode the charts are hidden, so only the tracks cursor moves. A
            // non-numeric index cell throws FormatException, which ends the handler silently.
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                int iIndex = Convert.ToInt32(((object[,])grdsProtocol.InParamsGrid.ValueArr)[iRowIndex, 0]);
                int ind = iIndex - 1;
                foreach (var graph in graphUnion.ActiveCharts) {
                    graph.SelIndex = ind;
                }
                if (this._viewType != nmProjInfo.RestCurVisPresentation.grid)
                {
                    foreach (nmGraphCtl graph in graphUnion.ActiveCharts)
                        graph.UpdatePlot();
                } else
                    GraphTracksUpdate(iIndex);
                // The selected point is published as the project's current point. It is tagged
                // with the current study ID and the call index, and it is forwarded to the
                // PlmTableDlg only while that dialog is visible.
                this.m_ProjInfo.CurrentPoint = new iosoProjectDataPoint(iosoProjectDataPoint.SrcTypes._isParamStudyGrid_, this.m_ProjInfo.idCurrentParamTask, iIndex, grdsProtocol.Protocol[ind]);
                if (nmProjSettings.plm.PlmTableDlg.ActiveDialog.Visible)
                    nmProjSettings.plm.PlmTableDlg.ActiveDialog.CurrentPoint = this.m_ProjInfo.CurrentPoint;
            } catch (FormatException) {
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        /// <summary>
        /// Builds the point of the input grid's current data row, or null when no data row is
        /// selected (row index 0 or less). It sends it to the shared PlmTableDlg in
        /// parametric-study mode, and onlyIfVisible is passed through.
        /// </summary>
        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            iosoProjectDataPoint point = null;
            int rowIndex = grdsProtocol.InParamsGrid.CurrentRowIndex;
            if (rowIndex > 0)
            {
                int iIndex = Convert.ToInt32(((object[,])grdsProtocol.InParamsGrid.ValueArr)[rowIndex, 0]);
                point = new iosoProjectDataPoint(iosoProjectDataPoint.SrcTypes._isParamStudyGrid_, this.m_ProjInfo.idCurrentParamTask, iIndex, grdsProtocol.Protocol[iIndex - 1]);
            }
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.UpdateData(m_ProjInfo, nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIosoVals, PlmTableModes.nmplmParamStudy, point, onlyIfVisible);
        }

        /// <summary>
        /// Writes the row number into column 0 of the input and output grids, and of the synthetic
        /// grid only when it has columns.
        /// </summary>
        private void RenumberProtocolGridPoint(int iRowIndex)
        {
            grdsProtocol.InParamsGrid.ValueToCell(iRowIndex, 0, true, iRowIndex);
            grdsProtocol.OutParamsGrid.ValueToCell(iRowIndex, 0, true, iRowIndex);
            if (grdsProtocol.SynParamsGrid.ColCount > 0)
                grdsProtocol.SynParamsGrid.ValueToCell(iRowIndex, 0, true, iRowIndex);
        }

        private void grdsProtocol_AfterRowAdd(object sender, int iRowIndex)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                // A row added at iRowIndex passes that index with a shift of +1 to the safe-file
                // path update. This mirrors the -1 shift used when rows are deleted.
                nmModelSafeFileInfo.ChangeCallIndexPaths(nmModelSafeFileInfo.GetRootDirectoryWorkPath(m_ProjInfo.GetCurrentParametricStudy()), iRowIndex, 1);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Сообщить грида что, если текущие выделения совпали, то перерисовывать таблицу НЕ нужно.
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private bool grdsProtocol_NeedGridFirstColRefresh(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                // The answer is always false, whatever the selection.
                return false;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        private void nmParamStudiesCtl_VisibleChanged(object sender, System.EventArgs e)
        {
            // Visibility changes during project closing are ignored, because the project's current
            // chart must not be republished then.
            if (nmProjInfoCls.ProjClosing)
                return;
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (this.Visible)
                    SetCurrentGraph(_viewType);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Builds a new filter grid for the current project on each request. This is shared by the
        /// protocol grid and the chart union.
        /// </summary>
        private nmGridCtl grds_QueryFilterGrid( object sender )
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                return frmHistPlotFilterDlg.CreateInitFilterGrid( m_ProjInfo, null );
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        public bool IsParametricExportEnable()
        {
            // Export is reported as possible only when the grid exists and says it can export.
            return (null!=this.grdsProtocol) && grdsProtocol.IsExportEnabled();
        }
        public void DoParametricExport()
        {
            grdsProtocol.DoExport();
        }

        /// <summary>
        /// Builds one value definition per input parameter (type tpIn, format not ftSQLRefDate)
        /// across the input files of every model. Each starts at the predefined value, with 0.0
        /// when none is given. It then reconciles the project's pvdValsDefList with these defaults
        /// and returns that project list.
        /// </summary>
        static List<PrmValueDef[]> GetInputParamNameModelAndInitialValue(nmProjInfoCls nmpiProjInfo)
        {
            List<PrmValueDef> prmFormats= new List<PrmValueDef>();
            nmTmpProjInfo vals = nmpiProjInfo.GetPredefinedValues(false);
            foreach( nmModelInfo mi in nmpiProjInfo.Models ) {
                foreach( nmDataFileInfo fi in mi.InFiles ) {
                    foreach( nmFileParamInfo fpi in fi.Params ) {
                        if( nmFileParamType.tpIn == fpi.Type
                                && nmFileParamFormatType.ftSQLRefDate != fpi.Format.FormatType
                        ) {
                            object oParamVal = nmProjInfoCls.GetParamValueByID(vals, fpi.ID);
                            if (oParamVal == null)
                                oParamVal = 0.0;
                            // The predefined value must be a boxed double. Any other boxed type
                            // throws InvalidCastException here.
                            double dParamVal = (double)oParamVal;
                            // The upper bound is 1 for a value of 0. An ftFloat0 value below 10
                            // gets +1. Any other value gets +10% of its magnitude. For example:
                            // ftFloat0 4 gives 5, 50 gives 55, and a non-ftFloat0 value of -20
                            // gives -18.
                            double upperBound = (0==dParamVal?1:(nmFileParamFormatType.ftFloat0 != fpi.Format.FormatType || dParamVal>=10.0 ?  dParamVal + Math.Abs(dParamVal * 0.1) : dParamVal + 1));

                            PrmValueDef prmFormat = new PrmValueDef();
                            prmFormat.sName = fpi.Name;
                            prmFormat.sModel = mi.Name;
                            prmFormat.oLowerBound = dParamVal;
                            prmFormat.oUpperBound = upperBound;
                            prmFormat.oPointsCount = 1;
                            prmFormat.oStep = 0;
                            prmFormat.sFormat = nmProjGridHelper.GetGridFormatColumn(fpi, false);
                            prmFormats.Add( prmFormat );
                        }
                    }
                }
            }
            // A missing list, or one with fewer than two arrays, is replaced by exactly two arrays
            // filled with separate copies of the defaults.
            if (nmpiProjInfo.pvdValsDefList == null || nmpiProjInfo.pvdValsDefList.Count < 2) {
                nmpiProjInfo.pvdValsDefList = new List<PrmValueDef[]> {
                    new PrmValueDef[prmFormats.Count],
                    new PrmValueDef[prmFormats.Count]
                };
                for (int i = 0; i < nmpiProjInfo.pvdValsDefList.Count; ++i) {
                    for (int j = 0; j < prmFormats.Count; ++j) {
                        nmpiProjInfo.pvdValsDefList[i][j] = prmFormats[j].CreateCopy();
                    }
                }
                return nmpiProjInfo.pvdValsDefList;
            }
            // Each stored array is kept only when it has the same length, the same parameter names
            // in the same order, and a non-null upper bound and step on every entry. Otherwise it
            // is rebuilt from fresh copies of the defaults.
            for (int i = 0; i < nmpiProjInfo.pvdValsDefList.Count; ++i) {
                PrmValueDef[] newArr = prmFormats.ToArray();
                PrmValueDef[] oldArr = nmpiProjInfo.pvdValsDefList[i];
                bool upd = true;
                if (null == oldArr)
                    upd = false;
                else if (oldArr.Length != newArr.Length)
                    upd = false;
                else
                    for (int j = 0; j < oldArr.Length; ++j) {
                        if(newArr[j].sName != oldArr[j].sName) {
                            upd = false;
                            break;
                        }
                        // upd is overwritten on every pass, but the loop breaks at the first
                        // failing entry. It therefore ends true only when every entry passes.
                        bool _u = null != oldArr[j].oUpperBound && null != oldArr[j].oStep;
                        upd = _u;
                        if(!_u)
                            break;
                    }
                if (!upd) {
                    nmpiProjInfo.pvdValsDefList[i] = new PrmValueDef[prmFormats.Count];
                    for (int j = 0; j < prmFormats.Count; ++j)
                        nmpiProjInfo.pvdValsDefList[i][j] = prmFormats[j].CreateCopy();
                }
            }
            return nmpiProjInfo.pvdValsDefList;
        }

        /// <summary>
        /// Guards against the click handler being entered again while it is running.
        /// mniRecalcPoint_Click also calls it directly.
        /// </summary>
        private bool _pbRunParametric_Click = false;

        private void pbRunParametric_Click(object sender, System.EventArgs e)
        {
            if (_pbRunParametric_Click)
                return;
            try {
                _pbRunParametric_Click = true;
                // The button is disabled before the request is raised. Nothing in this handler
                // enables it again; EnableRunPrmButton does that.
                this.pbRunParametric.Enabled = false;
                this.RaiseOnStartStopCalcProcessInvited();
            } finally {
                _pbRunParametric_Click = false;
            }
        }

        public void EnableRunPrmButton()
        {
            // The Run button and the study selector panel are switched together, so the study
            // cannot be changed while Run is disabled.
            this.pnlProfilies.Enabled = this.pbRunParametric.Enabled = true;
        }

        public void DisableRunPrmButton()
        {
            this.pnlProfilies.Enabled = this.pbRunParametric.Enabled = false;
        }

        /// <summary>
        /// Vector i supplies the inputs of point i in order. There must be at least as many vectors
        /// as points, and each vector must be no longer than the point's InParams. An empty vector
        /// list changes nothing.
        /// </summary>
        void UpdateInputParam( nmProtocolPointCln cln, List<List<double>> lstVectors )
        {
            if (lstVectors.Count <= 0)
                return;
            for( int i=0; i<cln.Count; i++) {
                var pnt = cln[i];
                var dd = lstVectors[i];
                for(int j=0; j<dd.Count; j++ )
                    pnt.InParams[j] = dd[j];
            }
        }

        nmProtocolPointCln GenerateProtocol( List<List<double>> lstVectors )
        {
            // Asks the project for one new point per generated vector, then fills their inputs.
            nmProtocolPointCln pp = m_ProjInfo.GenerateProtocolPoints(lstVectors.Count, false, null);
            UpdateInputParam(pp, lstVectors);
            return pp;
        }
        #region RunPointGenerator
        /// <summary>
        /// One dialog instance is reused for every generation run and disposed in Dispose.
        /// </summary>
        dlgParametricValGenerator _dlgParametricValGenerator = new dlgParametricValGenerator();

        /// <summary>
        /// Default definitions are stored on the selected study. The dialog edits a separate copy.
        /// After OK, the dialog's arrays become the project's definitions, and the generated points
        /// are added to the protocol or replace it. After cancel, the project keeps the arrays
        /// handed to the dialog.
        /// </summary>
        void RunPointGenerator()
        {
            List<PrmValueDef[]> nmFileParamFormats = GetInputParamNameModelAndInitialValue( m_ProjInfo );
            int iSelIndex = this.cbParamTaskList.SelectedIndex;
            ((nmProjInfo.nmParametricTask) this.cbParamTaskList.Items[iSelIndex]).pvdValsDefList = nmFileParamFormats;
            List<List<double>> lstVectors;
            List<PrmValueDef[]> defListCopy = new List<PrmValueDef[]>();
            foreach (var item in nmFileParamFormats)
            {
                PrmValueDef[] defListCopyNode = new PrmValueDef[item.Length];
                for (int i = 0; i < item.Length; ++i)
                {
                    defListCopyNode[i] = item[i].CreateCopy();
                }
                defListCopy.Add(defListCopyNode);
            }
            this._dlgParametricValGenerator.PvdValsDefArrays = defListCopy;
            // When the dialog asks for default definitions,
            // dlg_hGetDefaultPrmValueDefArrayEventHandler rebuilds them from the project.
            this._dlgParametricValGenerator.hGetDefaultPrmValueDefArrayEventHandler += dlg_hGetDefaultPrmValueDefArrayEventHandler;
            if (DialogResult.OK != this._dlgParametricValGenerator.ShowDialog(this)) {
                m_ProjInfo.pvdValsDefList = defListCopy;
                return;
            }
            m_ProjInfo.pvdValsDefList = _dlgParametricValGenerator.PvdValsDefArrays;
            lstVectors = _dlgParametricValGenerator.Generate();
            if (m_ProjInfo.ParamStudioProtocol.Count > 0) {
                // Only shown when the protocol already has points. Cancel stops, No clears the
                // study and its safe files first, and Yes appends the new points to the existing
                // ones.
                DialogResult dr = nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_AddOrReplace_Text, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_SpecFuncBtn_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (DialogResult.Cancel == dr)
                    return;
                if (DialogResult.No == dr) {
                    nmModelSafeFileInfo.DeleteSafeFiles(m_ProjInfo.GetCurrentParametricStudy());
                    m_ProjInfo.ParamStudioProtocol.Clear();
                    nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Protocol;
                    ProjInfoChangedInternal(false);
                    ProjInfoUpdate(true, ref m_ProjInfo, _cur_state);
                }
            }
            // New points are appended, the protocol is marked dirty, and a forced full update
            // shows them.
            nmProtocolPointCln pp = GenerateProtocol(lstVectors);
            for (int i = 0; i < pp.Count; i++)
                m_ProjInfo.ParamStudioProtocol.Add(pp[i]);
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Protocol;
            this.ProjInfoChangedInternal(false);
            ProjInfoUpdate(true, ref m_ProjInfo, _cur_state);
        }
        #endregion RunPointGenerator
        /// <summary>
        /// Input-grid requests open the point generator, and output-grid requests clear the outputs
        /// of the given rows.
        /// </summary>
        private void grdsProtocol_DoSpecFunc(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            if (null == sender)
                return;
            if (sender == grdsProtocol.InParamsGrid)
                RunPointGenerator();
            if (sender == grdsProtocol.OutParamsGrid)
                OnRowDeleteOrClear(iRowIndexFrom, iRowIndexTo, true);
        }
        /// <summary>
        /// Deletes each model's safe files at their destinations in the call's folder. Nothing is
        /// deleted unless the grid's SafeFileFolderExistsMap lists that call index.
        /// </summary>
        private void DeleteSafeFiles(int callIndex)
        {
            string safePath = grdsProtocol.GetSafeFilesRootDirectoryPathForCallIndex(callIndex);
            if (grdsProtocol.SafeFileFolderExistsMap.ContainsKey(callIndex))
                foreach (var model in m_ProjInfo.Models) {
                    if (null == model.SafeFiles || model.SafeFiles.Length == 0)
                        continue;
                    foreach (var file in model.SafeFiles) {
                        string safeFullPath = nmModelSafeFileInfo.GetSafeFileDestinationFullPath(safePath, file.Destination);
                        if (System.IO.File.Exists(safeFullPath))
                            System.IO.File.Delete(safeFullPath);
                    }
                }
        }

        /// <summary>
        /// Uses the project's layout setting. With one folder per call, that folder is deleted
        /// recursively. Otherwise, files named with the call's prefix are removed from the study's
        /// work folder. Failures are logged, not thrown.
        /// </summary>
        private void DeleteSafeFiles(nmParametricTask pst, int callIndex)
        {
            if (nmProjInfoCls.ActiveProject.SafeFileCreateFolderPerCallIndex) {
                string dir = grdsProtocol.GetSafeFilesRootDirectoryPathForCallIndex(callIndex);
                if (System.IO.Directory.Exists(dir)) {
                    try {
                        nmShared.nmPath.DirectoryDelete(dir, true);
                    }
                    catch (Exception ex) {
                        nmProjInfoCls.AddToLog("nmParamStudionCtl.grdsProtocol_RowsDelete=>nmPath.DirectoryDelete: \"" + dir + "\"", ex, true);
                    }
                }
            } else {
                string prefix = nmModelSafeFileInfo.GetDirectoryCallName(callIndex);
                string workPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(pst);
                if (System.IO.Directory.Exists(workPath)) {
                    foreach (var file in System.IO.Directory.GetFiles(workPath, prefix + "*.*")) {
                        if (System.IO.File.Exists(file)) {
                            try {
                                System.IO.File.Delete(file);
                            }
                            catch (Exception ex) {
                                nmProjInfoCls.AddToLog("nmParamStudionCtl.grdsProtocol_RowsDelete=>File.Delete: \"" + file + "\"", ex, true);
                            }
                        }
                    }
                }
            }
        }

        #region dlg_hGetDefaultPrmValueDefArrayEventHandler
        private List<PrmValueDef[]> dlg_hGetDefaultPrmValueDefArrayEventHandler()
        {
            // Clearing the stored list makes GetInputParamNameModelAndInitialValue rebuild both
            // arrays from the current defaults.
            m_ProjInfo.pvdValsDefList = null;
            return GetInputParamNameModelAndInitialValue(m_ProjInfo);
        }
        #endregion dlg_hGetDefaultPrmValueDefArrayEventHandler

        /// <summary>
        /// When another chart becomes selected, it is published as the current chart, and the grid
        /// follows that chart's selected point.
        /// </summary>
        private void graphUnion_SelectedChanged(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if( null == graphUnion.Selected )
                    return;
                SetCurrentGraph();
                graphUnion_OnGraphXYSelPoint(null, graphUnion.Selected.SelIndex);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// A layout change made in the chart union reapplies settings for its new set of charts.
        /// Changes made by this control itself are ignored.
        /// </summary>
        private void graphUnion_ViewModeChanged(object sender, iosoGraphUnionCtl.Mode oldViewMode, iosoGraphUnionCtl.Mode newViewMode)
        {

            if (_graphUnion_ViewModeChanged_Ignore)
                return;
            UpdateGraphUnion();
        }

        #region Contect menu
        #region ModifyContextMenu
        /// <summary>
        /// Rebuilds the external-viewer submenu before each popup. Items are grouped by viewer
        /// extension, then by result file found recursively under the safe-files root, then by the
        /// viewers that can open that file. The submenu is hidden when the project has no viewers.
        /// </summary>
        private void ModifyExternalFilesViewList(object sender, ContextMenuStrip mnu) {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                ToolStripMenuItem mniModelExternalFilesView = (ToolStripMenuItem) nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelExternalFilesView_Text);
                mniModelExternalFilesView.DropDownItems.Clear();
                mniModelExternalFilesView.Visible = m_ProjInfo.ResultViewerExists();
                if (!mniModelExternalFilesView.Visible)
                    return;
                if (grdsProtocol.InParamsGrid.RowCount > 1) {
                    string sfrootFULLPath = this.GetSafeFilesRootDirectoryPath();
                    if (System.IO.Directory.Exists(sfrootFULLPath)) {
                        foreach (var ri in m_ProjInfo.ResultViewers) {
                            if (ri.Used) {
                                // A second viewer with an extension already listed is added under
                                // every file of that extension instead of creating a second group.
                                ToolStripItem[] undModel = mniModelExternalFilesView.DropDownItems.Find(ri.ExtName, false);
                                if (null != undModel && undModel.Length > 0) {
                                    foreach (ToolStripMenuItem tsi in ((ToolStripMenuItem)undModel[0]).DropDownItems) {
                                        mniAddViewer(tsi.DropDownItems, ri);
                                    }
                                    continue;
                                }
                                ToolStripMenuItem viewer = new ToolStripMenuItem();
                                viewer.Text = viewer.Name = ri.ExtName;
                                foreach (var model in m_ProjInfo.Models) {
                                    if (null != model.SafeFiles && model.SafeFiles.Length > 0) {
                                        string sfFULLPath = sfrootFULLPath + System.IO.Path.DirectorySeparatorChar;
                                        if (System.IO.Directory.Exists(sfFULLPath)) {
                                            foreach (var file in System.IO.Directory.GetFiles(sfFULLPath, "*." + ri.ExtName, System.IO.SearchOption.AllDirectories)) {
                                                ToolStripMenuItem tsi = new ToolStripMenuItem();
                                                tsi.Text = model.Name + " : " + System.IO.Path.GetFileName(file);
                                                tsi.Tag = file;
                                                tsi.Click += mniExternalFilesView_Click;
                                                mniAddViewer(tsi.DropDownItems, ri);
                                                // The extension item's Tag holds the viewer.
                                                // mniExternalFilesView_Click reads it when a file
                                                // item is clicked directly.
                                                viewer.Tag = ri;
                                                viewer.DropDownItems.Add(tsi);
                                            }
                                            if (viewer.DropDownItems.Count > 0)
                                                mniModelExternalFilesView.DropDownItems.Add(viewer);
                                        }
                                    }
                                }
                            }
                        }
                        // A file item with only one viewer loses its submenu, so clicking the file
                        // opens it with the viewer from its parent item. For example, one viewer
                        // for an extension gives direct file items, and two viewers keep a
                        // two-entry submenu.
                        foreach (var I in mniModelExternalFilesView.DropDownItems)
                        {
                            foreach (var J in ((ToolStripMenuItem)I).DropDownItems)
                            {
                                if (((ToolStripMenuItem)J).DropDownItems.Count == 1)
                                    ((ToolStripMenuItem)J).DropDownItems.Clear();

                            }
                        }
                    }
                }
                // The item is enabled only when at least one extension group was added.
                mniModelExternalFilesView.Enabled = mniModelExternalFilesView.DropDownItems.Count > 0;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        #endregion ModifyContextMenu

        /// <summary>
        /// Prepares the grid's context menu before each popup. It sets which items are enabled,
        /// relabels the delete item, adds or removes the go-to-source item, and rebuilds the
        /// safe-file and external-viewer submenus for the current row.
        /// </summary>
        private void grds_ModifyMenuBeforePopUp(object sender, ContextMenuStrip mnu) {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                ToolStripItem tsi = nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniGridFieldSettings_Text);
                if (tsi != null)
                    tsi.Enabled = nmGridHeaderOrientation.forHorz == ((nmGridCtl)sender).HeaderOrientation;

                ToolStripMenuItem mniModelSafeFiles = (ToolStripMenuItem)nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniModelSafeFiles_Text);
                mniModelSafeFiles.DropDownItems.Clear();

                ToolStripItem mniRecalcPoint = nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniRecalcPoint_Text);
                nmGridCtl grid = grdsProtocol.InParamsGrid;
                // Recalculation needs a selected data row and an enabled Run button. It is not
                // offered for studies uint.MaxValue - 1, - 2 or - 3.
                mniRecalcPoint.Enabled = (grid.CurrentRowIndex > 0) && this.pbRunParametric.Enabled
                                            && m_ProjInfo.idCurrentParamTask != uint.MaxValue - 2
                                            && m_ProjInfo.idCurrentParamTask != uint.MaxValue - 3
                                            && m_ProjInfo.idCurrentParamTask != uint.MaxValue - 1
                                            ;

                // The delete item's text is changed below on each popup, so it is looked up under
                // either of its two texts.
                ToolStripItem mniDelPointSrc = nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridDeleteRow_Text);
                if (null == mniDelPointSrc)
                    mniDelPointSrc = nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniDeletePointSrc_Text);
                mniDelPointSrc.Visible = true;
                mniDelPointSrc.Enabled = grid.CurrentRowIndex > 0;
                // For study uint.MaxValue - 3 the delete item gets the delete-source text. Every
                // other study gets the plain delete-row text.
                mniDelPointSrc.Text = (uint.MaxValue - 3 == m_ProjInfo.idCurrentParamTask ?
                    nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniDeletePointSrc_Text :
                    nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridDeleteRow_Text
                );

                ToolStripItem mniGotoPointSrc = nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniGotoPointSrc_Text);
                if (uint.MaxValue - 3 == m_ProjInfo.idCurrentParamTask) {
                    if( null == mniGotoPointSrc ) {
                        // Finds the selected call's source study and call index. Choosing that
                        // study in the combo goes through cbParamTaskList_SelectedIndexChanged,
                        // which switches and rebuilds the view, and the source call is then
                        // selected in the grid.
                        mniGotoPointSrc = new ToolStripButton(nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniGotoPointSrc_Text, null, (object localSender, EventArgs localArgs) => {
                            int callIndex = getCallIndex(grid);
                            var sp = m_ProjInfo.GetParametricStudyPointSource(callIndex);
                            if (null == sp) {
                                nmProjInfoCls.AddToLogAssertIf("nmParamStudiesCtl.grds_ModifyMenuBeforePopUp. В карте связей не найден индекс точки: " + callIndex, true);
                                return;
                            }
                            for (int i = 0; i < this.cbParamTaskList.Items.Count; ++i) {
                                if (((nmProjInfo.nmParametricTask)cbParamTaskList.Items[i]).ID == sp.StudyID) {
                                    this.cbParamTaskList.SelectedIndex = i;
                                    grdsProtocol.SelectedCallIndex = sp.CallIndex;
                                }
                            }
                        });


                        // Created once and placed after the recalc item. Later popups find it by
                        // its text and do not add it again.
                        mnu.Items.Insert(mnu.Items.IndexOf(mniRecalcPoint) + 1, mniGotoPointSrc);
                    }
                }
                else
                {
                    if( null != mniGotoPointSrc )
                        mnu.Items.Remove( mniGotoPointSrc );
                }

                // Safe files are listed only for a call whose folder is in
                // SafeFileFolderExistsMap. Each model gets a submenu of the destinations that
                // exist on disk, and models with none are left out.
                if (grid.RowCount > 1) {
                    string sfrootFULLPath = this.GetSafeFilesRootDirectoryPath();
                    int iCallIndex = getCallIndex(grid);
                    if (grdsProtocol.SafeFileFolderExistsMap.ContainsKey(iCallIndex))
                        foreach (var model in m_ProjInfo.Models) {
                            if (null == model.SafeFiles || model.SafeFiles.Length == 0)
                                continue;

                            var und = new ToolStripMenuItem(model.Name);
                            foreach (var file in model.SafeFiles) {
                                if (System.IO.File.Exists(nmModelSafeFileInfo.GetSafeFileDestinationFullPath(sfrootFULLPath, file.Destination)))
                                    und.DropDownItems.Add(file.Destination, null, this.grds_MenuItemModelSafeFilesClick);
                            }
                            if (und.DropDownItems.Count > 0)
                                mniModelSafeFiles.DropDownItems.Add( und );
                        }
                }
                mniModelSafeFiles.Enabled = mniModelSafeFiles.DropDownItems.Count > 0;

                ModifyExternalFilesViewList(sender, mnu);

                ToolStripMenuItem mniCopyPointToUserMark = (ToolStripMenuItem)
                    nmContextMenuHelper.ItemByText(
                    mnu, nmMUISupportForm.nmResult_nmResultCtl_MenuItem_mniCopyToUserMark_Text);
                mniCopyPointToUserMark.Enabled = IsPointAsUserMarkEnabled(grid);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        /// <summary>
        /// The label is the viewer's Name, or its ExeName when the name is blank. The click handler
        /// finds the file path in the parent item's Tag.
        /// </summary>
        private ToolStripMenuItem mniAddViewer(ToolStripItemCollection menuItems, iosoResultViewerInfo viewer)
        {
            ToolStripMenuItem mni = new ToolStripMenuItem();
            mni.Text = string.IsNullOrWhiteSpace(viewer.Name) ? viewer.ExeName : viewer.Name;
            mni.Tag = viewer;
            mni.Click += mniExternalFilesViewClick2;
            menuItems.Add(mni);
            return mni;
        }

        private void ShowResultViewer(iosoResultViewerInfo viewer, string resultFile)
        {
            try {
                // The file path replaces {0} in the viewer's parameter string. For example, a
                // parameter string of "{0}" with model.vtk starts the viewer with model.vtk as its
                // argument. A start failure is shown as an error box.
                System.Diagnostics.Process.Start(viewer.ExeName, string.Format(viewer.ParamString, resultFile));
            } catch (Exception ex) {
                nmMessageBox.ShowError(string.Format("Cannot run process: {0}\r\nwith command line: {1}\r\nSustem message: {2}", viewer.ExeName, viewer.ParamString, ex.Message));
            }
        }

        private void mniExternalFilesViewClick2(object sender, EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                // This item is a viewer entry under a file item, so the file path comes from the
                // owner's Tag and the viewer from its own Tag.
                ToolStripItem tsi = (ToolStripItem)sender;
                string file = (string)tsi.OwnerItem.Tag;
                var viewer = (iosoResultViewerInfo)tsi.Tag;
                ShowResultViewer(viewer, file);
            } catch (Exception) { }
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
        }

        /// <summary>
        /// Enabled only for a data row whose call index falls inside the protocol, when the
        /// selected chart is of type gt100AChart. For example, call 1 maps to position 0, which is
        /// valid for any non-empty protocol.
        /// </summary>
        private bool IsPointAsUserMarkEnabled(nmGridCtl grid)
        {
            if(
                   null == grdsProtocol.InParamsGrid.ValueArr
                || grdsProtocol.InParamsGrid.RowCount <= 0
                || grdsProtocol.InParamsGrid.CurrentRowIndex <= 0
            )
                return false;

            int ind = (int)grdsProtocol.InParamsGrid.ValueArr[grdsProtocol.InParamsGrid.CurrentRowIndex,0]-1;
            if( ind<0 || ind>=m_ProjInfo.ParamStudioProtocol.Count)
                return false;
            nmGraphCtl graph = graphUnion.Selected;
            if( null==graph )
                return false;
            if( nmProjInfo.GraphType.gt100AChart != graph.CurDrawType )
                return false;

            return true;
        }
        private void grds_PointAsUserMarkClick(object sender, System.EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                nmGraphCtl graph = graphUnion.Selected;
                if( null==graph )
                    return;

                int ind = (int)grdsProtocol.InParamsGrid.ValueArr[grdsProtocol.InParamsGrid.CurrentRowIndex,0]-1;
                // The chart receives a copy made by CreateCopy rather than the protocol point
                // itself.
                nmProtocolPoint p = m_ProjInfo.ParamStudioProtocol[ind].CreateCopy();
                graph.SetUserMarkPoint( p );
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        public event nmResult.SendProtocolPointEventHandler NeedCopyPointToStatus;
        /// <summary>
        /// Raised through MTDelegate with this control, the point and the call index as arguments,
        /// and only when there are subscribers.
        /// </summary>
        private void RaiseNeedCopyPointToStatus(nmProtocolPoint p, int callIndex)
        {
            if (null != NeedCopyPointToStatus)
                MTDelegate.Invoke((Delegate)this.NeedCopyPointToStatus, new object[] { this, p, callIndex });
        }
        /// <summary>
        /// Sends the current row's protocol point itself, with its 1-based call index, to the
        /// subscribers. Header or out-of-range rows send nothing.
        /// </summary>
        private void grds_PointToStatus(object sender, System.EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (   null == grdsProtocol.InParamsGrid.ValueArr
                    || grdsProtocol.InParamsGrid.RowCount <= 0
                    || grdsProtocol.InParamsGrid.CurrentRowIndex <= 0
                )
                    return;

                int ind = (int)grdsProtocol.InParamsGrid.ValueArr[grdsProtocol.InParamsGrid.CurrentRowIndex,0]-1;
                if( ind<0 || ind >= m_ProjInfo.ParamStudioProtocol.Count)
                    return;
                nmProtocolPoint p = m_ProjInfo.ParamStudioProtocol[ind];

                RaiseNeedCopyPointToStatus(p, ind+1);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }

        }
        #endregion
        /// <summary>
        /// Copies the selected point, removes its results, makes it the only point of the recalc
        /// study, switches to that study, and starts the calculation as if Run were clicked. Errors
        /// are swallowed.
        /// </summary>
        private void mniRecalcPoint_Click(object sender, System.EventArgs e) {
            try {
                int ind = (int)grdsProtocol.InParamsGrid.ValueArr[grdsProtocol.InParamsGrid.CurrentRowIndex, 0] - 1;
                nmProtocolPoint p = m_ProjInfo.ParamStudioProtocol[ind].CreateCopy();
                p.bFullCalculatedPoint = false;
                p.Crash = null;
                // A new array of the same length drops the old outputs, so the copy is no longer
                // treated as calculated.
                p.OutParams = new object[p.OutParams.Length];
                p.SyntheticParams = null;
                nmParametricTask recalcStudyTask = m_ProjInfo.GetParametricStudy_Recalc(true);
                recalcStudyTask.ParamStudioProtocol.Clear();
                recalcStudyTask.ParamStudioProtocol.Add(p);
                m_ProjInfo.SetCurrentParametricStudy( recalcStudyTask );
                UpdateSelectTaskComboGUI(m_ProjInfo);
                ProjInfoUpdate(true, ref m_ProjInfo, _cur_state);
                // When AutoSize is on, it is switched off and on so its setter runs again with the
                // new study's data loaded.
                if (graphUnion.Selected.AutoSize) {
                    graphUnion.Selected.AutoSize = false;
                    graphUnion.Selected.AutoSize = true;
                }
                this.pbRunParametric_Click(null, null);
            } catch( Exception ) {
            }
        }

        private void mniExternalFilesView_Click(object sender, System.EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                ToolStripItem tsi = (ToolStripItem)sender;
                // Reached when a file item has no viewer submenu. The viewer comes from the parent
                // extension item's Tag and the path from the item's own Tag.
                iosoResultViewerInfo viewer = (iosoResultViewerInfo)tsi.OwnerItem.Tag;
                ShowResultViewer(viewer, (string)tsi.Tag);
            } catch (Exception) { }
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
        }

        private void grds_MenuItemModelSafeFilesClick(object sender, System.EventArgs e)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                ToolStripItem tsi = (ToolStripItem)sender;
                // The clicked item's text is the safe-file destination, resolved under the current
                // row's safe-files root before the folder is shown.
                nmModelSafeFileInfo.ShowSafeFileFolder(nmModelSafeFileInfo.GetSafeFileDestinationFullPath(GetSafeFilesRootDirectoryPath(), ((ToolStripItem)sender).Text));
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        private void grdsProtocol_DialogShowAbnormalPointInfo(object sender, nmProtocolPoint p)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                // The request is dropped when nothing subscribes to DialogShowAbnormalPointInfo.
                if (null == this.DialogShowAbnormalPointInfo)
                    return;
                DialogShowAbnormalPointInfo(this, p);
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        #region Работа с ToolStrip

        #region tsbViewMode
        /// <summary>
        /// Makes the three layout buttons act as a radio group and the tracks button act as a
        /// toggle. Disabled buttons are ignored. Checking a layout button clears the other two
        /// before ViewType is assigned.
        /// </summary>
        private void tsbViewMode_CheckedChanged(object sender, EventArgs e) {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                ToolStripButton tsb = (ToolStripButton)sender;
                if (!tsb.Enabled)
                    return;
                if (!tsb.Checked) {
                    if (tsb == this.tsbViewModeGrid || tsb == this.tsbViewModeGridGraph || tsb == this.tsbViewModeGraph) {
                        // Unchecking the only checked layout button checks it again, so clicking
                        // the active layout leaves it on. The nested CheckedChanged then assigns
                        // the same ViewType, which does nothing.
                        if (!this.tsbViewModeGrid.Checked
                            && !this.tsbViewModeGridGraph.Checked
                            && !this.tsbViewModeGraph.Checked
                            ) {
                            tsb.Checked = true;
                            return;
                        }
                    }
                }
                if (tsb == this.tsbViewModeGrid) {
                    if (tsb.Checked) {
                        this.tsbViewModeGridGraph.Checked = this.tsbViewModeGraph.Checked = false;
                        this.ViewType = RestCurVisPresentation.grid;
                        return;
                    }
                } else if (tsb == this.tsbViewModeGridGraph) {
                    if (tsb.Checked) {
                        this.tsbViewModeGrid.Checked = this.tsbViewModeGraph.Checked = false;
                        this.ViewType = RestCurVisPresentation.gridAndGraph;
                        return;
                    }
                } else if (tsb == this.tsbViewModeGraph) {
                    if (tsb.Checked) {
                        this.tsbViewModeGrid.Checked = this.tsbViewModeGridGraph.Checked = false;
                        this.ViewType = RestCurVisPresentation.graph;
                        return;
                    }
                } else if (tsb == this.tsbViewModeTracks) {
                    this.IsTracksVisible = tsb.Checked;
                }
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        #endregion // tsbViewMode

        /// <summary>
        /// Any enable or disable unchecks the button, then notifies subscribers. Because
        /// CheckedChanged ignores disabled buttons, a disabled tracks button keeps the project's
        /// tracks flag.
        /// </summary>
        private void tsbViewMode_EnabledChanged(object sender, EventArgs e) {

            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                ToolStripButton tsb = (ToolStripButton)sender;
                if (tsb.Checked)
                    tsb.Checked = false;
                FireProjInfoChanged();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        protected event EventHandler hProjInfoChanged;
        /// <summary>
        /// Public add and remove forward to the protected event, which FireProjInfoChanged raises.
        /// </summary>
        public event EventHandler ProjInfoChanged {
            add { hProjInfoChanged += value; }
            remove { hProjInfoChanged -= value; }
        }
        protected void FireProjInfoChanged() {
            if (_projInfoUpdateCalled)    // завершится автоматически
                return;
            if (null != this.hProjInfoChanged)
                this.hProjInfoChanged(this, null);
        }
        #region cbParamTaskList
        /// <summary>
        /// Switches the project to the chosen study and fully rebuilds the view. Selections made
        /// while the combo is being refilled, or that repeat the current study, are ignored.
        /// </summary>
        private void cbParamTaskList_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (_bUpdateSelectTaskComboGUI)
                    return;
                int iIndex = cbParamTaskList.SelectedIndex;
                var newCurrentParamStudy = (nmParametricTask)cbParamTaskList.Items[iIndex];
                if (newCurrentParamStudy.ID == m_ProjInfo.idCurrentParamTask)
                    return;
                // This uses the ID that is still current before the switch. ProjInfoUpdate below
                // refills the combo and recomputes the button for the new study, unless the
                // project is of type dxRestorePartCurrent.
                this.tsbTopDeleteCurrent.Enabled = m_ProjInfo.idCurrentParamTask != uint.MaxValue
                    && m_ProjInfo.idCurrentParamTask != uint.MaxValue-2;

                grdsProtocol.GridsRedraw = false;
                graphUnion.SetRedraw(false);
                try {
                    m_ProjInfo.SetCurrentParametricStudy(newCurrentParamStudy);

                    SetGridProtocolFlags();
                    ProjInfoUpdate(true, ref m_ProjInfo, _cur_state);

                    if (graphUnion.Selected.AutoSize) {
                        graphUnion.Selected.AutoSize = false;
                        graphUnion.Selected.AutoSize = true;
                    }
                } catch (Exception) { }
                graphUnion.SetRedraw(true);
                grdsProtocol.GridsRedraw = true;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }

        }
        #endregion cbParamTaskList
        #region tsbTop
        /// <summary>
        /// Handles the top toolbar. The approximator button only raises a project event. The delete
        /// button removes the selected study and moves to the next one. The add and add-by-copy
        /// buttons create a named study. The combo is then refilled and an entry selected.
        /// </summary>
        private void tsTop_ItemClicked(object sender, ToolStripItemClickedEventArgs e) {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (e.ClickedItem == this.tsbTopApproximator) {
                    nmProjInfoCls.ActiveProject.RaiseNeedRunApproximizer(
                        this,
                        new nmProjInfoCls.NeedRunApproximizerEventArgs("", false, null)
                    );
                    return;
                }
                int iIndex = cbParamTaskList.SelectedIndex;
                if (e.ClickedItem == this.tsbTopDeleteCurrent) {
                    if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(nmMUISupportForm.nmParamStudiesCtl_DeleteStudyСonfirmation, MessageBoxDefaultButton.Button1))
                        return;
                    var ps = (nmParametricTask)cbParamTaskList.Items[iIndex];
                    m_ProjInfo.ParamStudioTasks.Remove(ps);
                    nmModelSafeFileInfo.DeleteSafeFiles(ps);
                    // The combo still holds the old items here, so iIndex + 1 names the study
                    // after the deleted one. For example, deleting B from [A, B, C, D] makes C
                    // current, and after the refill C sits at the deleted item's old index 1.
                    if (iIndex >= cbParamTaskList.Items.Count) {
                        nmProjInfoCls.AddToLogAssertIf("nmParamStodiesCtl.tsTop_ItemClicked. Место удаленного задания займет следующее по списку. Его наличие гарантированно (последнее всегда \"обобщенное задание\").\r\nКуда делось? Будет поставлено задание по умолчанию.", true);
                        m_ProjInfo.SetCurrentParametricStudy( uint.MaxValue );
                    } else
                        m_ProjInfo.SetCurrentParametricStudy( ((nmParametricTask)cbParamTaskList.Items[iIndex + 1]).ID );
                } else if (e.ClickedItem == this.tsbTopAdd || e.ClickedItem == this.tsbTopAddByCopyCurrent) {
                    using (dlgJobName dlgJob = new dlgJobName()) {
                        dlgJob.ParamStudioTasks = m_ProjInfo.ParamStudioTasks;
                        if (DialogResult.OK != dlgJob.ShowDialog(this))
                            return;
                        // Add-by-copy seeds the new study with the grid's current protocol, and
                        // plain add passes null.
                        var newParamStudy = m_ProjInfo.AddNewParametricStudy(
                            dlgJob.JobName,
                            e.ClickedItem == this.tsbTopAddByCopyCurrent ? this.grdsProtocol.Protocol : null,
                            null,
                            0u
                        );
                        // The combo is refilled in ParamStudioTasks order, so the new study's list
                        // position is also its combo index.
                        for (int i = 0; i < m_ProjInfo.ParamStudioTasks.Count; ++i) {
                            if (newParamStudy.ID == m_ProjInfo.ParamStudioTasks[i].ID) {
                                iIndex = i;
                                break;
                            }
                        }
                    }
                }
                UpdateSelectTaskComboGUI(m_ProjInfo);
                // An index past the refilled list falls back to the first entry.
                cbParamTaskList.SelectedIndex = iIndex >= cbParamTaskList.Items.Count ? 0 : iIndex;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        #endregion tsbTop
        #endregion Работа с ToolStrip
        /// <summary>
        /// Returns true after deleting the row's safe-file folder when the edit really changes the
        /// value. It returns false when both values are empty, when the new text does not parse as
        /// a double in the current culture, or when the numbers are equal. For example, "1.5" over
        /// 1.5 gives false, and clearing a cell that held 2 gives true (NaN vs 2). A conversion
        /// that throws is treated as a change.
        /// </summary>
        bool grdsProtocol_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew) {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                try {
                    bool hadValue = null != objValOld && (!(objValOld is string) || !string.IsNullOrEmpty((string)objValOld));
                    bool validNewValue = null != objValNew && (!(objValNew is string) || !string.IsNullOrEmpty((string)objValNew));
                    if (!(hadValue || validNewValue))
                        return false;
                    double newVal = double.NaN;
                    if(validNewValue && objValNew is string) {
                        if(!double.TryParse((string)objValNew, out newVal)) {
                            return false;
                        }
                    } else
                        newVal = validNewValue ? Convert.ToDouble(objValNew) : double.NaN;
                    double oldVal = hadValue ? Convert.ToDouble(objValOld) : double.NaN;
                    if(
                        oldVal == newVal
                    )
                        return false;
                } catch { }
                string dir = GetSafeFilesRootDirectoryPath(iRowIndex);
                if (System.IO.Directory.Exists(dir))
                    nmShared.nmPath.DirectoryDelete(dir, true);
                return true;
            } catch (Exception) {
                return false;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }
        private void grdsProtocol_AfterRowEditEnd(object sender, int rowIndex, int colIndex, object objVal)
        {
            // Only input-grid edits delete the row's safe files, and only when
            // SafeFileFolderExistsMap lists that call.
            if (grdsProtocol.InParamsGrid != sender)
                return;
            DeleteSafeFiles(getCallIndex(grdsProtocol.InParamsGrid, rowIndex));
        }

        private bool grdsProtocol_GridPaste(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the index maps, deletes the safe folders of the pasted rows, then shifts
        /// safe-file paths from the first pasted row by the pasted row count. For example, rows 3
        /// to 5 give a shift of 3 starting at 3. A row beyond the protocol's count stops the
        /// handler before the shift and before the dirty flag is set.
        /// </summary>
        private void grdsProtocol_ChangeRowOnPaste(object sender, int iRowSelStart, int iRowSelEnd)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                m_ProjInfo.MapParametricProtocolIndexesAndCorrectIfNeed();
                for(int i=iRowSelStart; i<= iRowSelEnd; ++i ) {
                    if (i > m_ProjInfo.ParamStudioProtocol.Count)
                    {
                        return;
                    }
                    string dir = GetSafeFilesRootDirectoryPath(i);
                    if (System.IO.Directory.Exists(dir))
                        nmShared.nmPath.DirectoryDelete(dir, true);
                }
                nmModelSafeFileInfo.ChangeCallIndexPaths(nmModelSafeFileInfo.GetRootDirectoryWorkPath(m_ProjInfo.GetCurrentParametricStudy()), iRowSelStart, iRowSelEnd - iRowSelStart + 1);
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Protocol;
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Lets the filter dialog apply filters live while it is still open.
        /// </summary>
        private void dlg_RedrawGraph( object sender )
        {
            OnFiltersChanged();
        }

        /// <summary>
        /// True while OnFiltersChanged refilters and replots. Both GraphTracksUpdate overloads
        /// return while it is set, so the tracks are redrawn once, after it is cleared.
        /// </summary>
        bool dlg_RedrawGraph_running = false;

        /// <summary>
        /// Applies the protocol filter to the grid, lets charts select filtered-out points unless
        /// only filtered points are shown, replots every active chart, then redraws the tracks
        /// once.
        /// </summary>
        private void OnFiltersChanged()
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            this.dlg_RedrawGraph_running = true;
            try {
                // Грид теперь может отираться таким-же образом, как и графики.
                grdsProtocol.SetFilter(this.m_ProjInfo.ParamStudioProtocolFilter, this.m_ProjInfo.ParamStudioProtocol);
                this.graphUnion.InvalidPointsAvalableForSelection = !this.m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly;
                // Сбрасывать фильтры не надо - они независимы от графиков.
                foreach (nmGraphCtl graph in this.graphUnion.ActiveCharts)
                {
                    graph.UpdatePlot();
                }
                this.dlg_RedrawGraph_running = false;
                this.GraphTracksUpdate();
            }
            finally {
                this.dlg_RedrawGraph_running = false;
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        private void ShowFilters()
        {
            using (frmHistPlotFilterDlg dlg = new frmHistPlotFilterDlg()) {
                dlg.m_bUseTask = false;

                dlg.ReDrawHistGraph += dlg_RedrawGraph;
                dlg.m_nmtiItem = null;
                // The dialog starts from the grid's selected parameter and from the selected
                // chart's value indexes and point, so a chart must be selected.
                dlg.SetPrjInfo(m_ProjInfo, (grdsProtocol).SelectedParamIndex, graphUnion.Selected.ValsArrIndexes, graphUnion.Selected.SelIndex);
                if (DialogResult.OK != dlg.ShowDialog(this))
                    return;
                OnFiltersChanged();
            }
        }

        /// <summary>
        /// Fills the first list with every protocol position, and the second with positions inside
        /// the filter bounds (all of them when there is no filter). It returns false for an empty
        /// protocol or a null point, leaving the lists partly filled.
        /// </summary>
        private bool FillRowIndexLists(List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered)
        {
            alRowsIndexesNotFiltered.Clear();
            if (null != alRowsIndexesFiltered)
                alRowsIndexesFiltered.Clear();

            nmProtocolPointCln protocol = m_ProjInfo.ParamStudioProtocol;
            int rowCount = protocol.Count;
            if (rowCount <= 0)
                return false;

            nmFilter pf = this.m_ProjInfo.ParamStudioProtocolFilter;
            int iRowSelStart = 0;
            for (int i = 0; i < rowCount; i++) {
                nmProtocolPoint ptlRow = protocol[i];
                if (null == ptlRow)
                    return false;
                alRowsIndexesNotFiltered.Add(i);
                if (null != alRowsIndexesFiltered)
                    if (iRowSelStart <= i
                        && (null == pf || pf.IsPntInFilterBound(ptlRow, 0.0))
                        )
                        alRowsIndexesFiltered.Add(i);
            }
            return true;
        }

        /// <summary>
        /// Builds one row per unfiltered point. Column 0 holds the point's protocol position.
        /// Column k reads input k - 1 while k is below colCountIn, and output k - colCountIn after
        /// that. For example, with colCountIn 4, column 2 is input 1 and column 4 is output 0.
        /// Missing values get the abnormal marker value. An error leaves the remaining cells at 0.
        /// </summary>
        private void FillTrackDataArray(nmProtocolPointCln protocol, int colCountIn, List<int> alRowsIndexesNotFiltered, int colCount, ref double[,] dValueArr) {
            try {
                for (int k = 0; k < colCount; k++) {
                    if (k >= grdsProtocol.InParamsGrid.VisibleColCount) {
                        this.grdsProtocol.OutParamsGrid.GridGetColWidth(k);
                    } else
                        this.grdsProtocol.InParamsGrid.GridGetColWidth(k);

                    for (int i = 0; i < alRowsIndexesNotFiltered.Count; i++) {
                        if (k == 0) {
                            dValueArr[i, k] = (double)alRowsIndexesNotFiltered[i];
                        } else {
                            nmProtocolPoint nmpPoint = protocol[alRowsIndexesNotFiltered[i]];
                            object objParam = k<colCountIn ? nmpPoint.InParams[k - 1] : nmpPoint.OutParams[k - colCountIn];
                            if (null == objParam)
                                objParam = nmShared.nmMathHelper.GenerateAbnormalValue();
                            if (null == objParam)
                                dValueArr[i, k] = double.NaN;
                            else
                                dValueArr[i, k] = Convert.ToDouble(objParam);
                        }
                    }
                }
            } catch (Exception) {
            }
        }

        protected void GraphTracksUpdate()
        {
            // Uses the current row of whichever grid, input or output, holds the active selection.
            GraphTracksUpdate(this.grdsProtocol.ActiveSelectionGrid.CurrentRowIndex);
        }

        int getCallIndex(nmGridCtl grid) {
            return getCallIndex(grid, grid.CurrentRowIndex);
        }

        /// <summary>
        /// Returns the int in column 0 of the row. It returns -1 for a missing grid or value array,
        /// no data rows, a row outside 1 to RowCount - 1, or a cell that is not a boxed int. For
        /// example, the header row 0 gives -1.
        /// </summary>
        int getCallIndex(nmGridCtl grid, int rowIndex) {
            if (null == grid || null == grid.ValueArr || grid.RowCount <= 1 || rowIndex < 1 || rowIndex >= grid.RowCount)
                return -1;

            if (!(grid.ValueArr[rowIndex, 0] is int))
                return -1;
            return (int)grid.ValueArr[rowIndex, 0];
        }

        /// <summary>
        /// Recomputes the tracks from the visible grid columns and the protocol. This is skipped
        /// without a project, while updates are suppressed, or when the tracks are hidden. When
        /// either grid has no parameter columns, or the row lists cannot be built, the tracks are
        /// cleared.
        /// </summary>
        protected void GraphTracksUpdate(int iRowCur) {
            if (null == m_ProjInfo)
                return;
            if (!_canGraphTrackUpdate || dlg_RedrawGraph_running)
                return;

            //Если не отображать то и не рассчитывать.
            if (!this.IsTracksVisible)
                return;

            nmProtocolPointCln protocol = m_ProjInfo.ParamStudioProtocol;
            
            // The output grid's first visible column (its call-index column) is dropped. The input
            // count keeps its call-index column as column 0 of the combined set. For example, 4
            // input and 3 output columns give 4 + 2 = 6 track columns.
            int colCountIn = grdsProtocol.InParamsGrid.VisibleColCount;
            int colCountOut = grdsProtocol.OutParamsGrid.VisibleColCount;
            if (colCountOut > 0)
                colCountOut--;

            if (colCountIn <= 0 || colCountOut <= 0) {
                if (null != graphUnion.Selected && null != graphUnion.Selected.m_GraphSettings)
                    GraphTracksUpdate(null, null, null, null, null, null, 0, null, null, -1);
                return;
            }

            //Объединение параметров ввода и вывода
            int colCount = colCountIn + colCountOut;

            //Интервал времени
            List<int> alRowsIndexesNotFiltered = new List<int>();
            List<int> alRowsIndexesFiltered = new List<int>();
            if (!FillRowIndexLists(alRowsIndexesNotFiltered, alRowsIndexesFiltered)) {
                GraphTracksUpdate(null, null, null, null, null, null, 0, null, null, -1);
                return;
            }

            // Counts all columns rather than visible ones, minus one call-index column. For
            // example, 4 input and 3 output columns give 6.
            int paramCount = grdsProtocol.InParamsGrid.ColCount + grdsProtocol.OutParamsGrid.ColCount - 1;
            //Определение границ параметров
            double[] dArrMin = new double[paramCount];
            double[] dArrMax = new double[paramCount];
            uint[] iArrFilterID = new uint[paramCount];

            // Minimum and maximum per parameter are taken over all unfiltered points, then
            // corrected, and the filter IDs are filled at the same time.
            nmProjInfoHelper.CalcMinMaxSet(protocol, this.m_ProjInfo.ParamStudioProtocolFilter, paramCount,
                            alRowsIndexesNotFiltered, ref dArrMin, ref dArrMax, ref iArrFilterID);
            nmProjInfoHelper.CorrectMinMaxSet(paramCount, ref dArrMin, ref dArrMax);

            //Определение позиций полосок
            int[] iArrColIndex = new int[colCount];
            int[] iArrLefts = new int[colCount];
            int[] iArrWidths = new int[colCount];
            // Each track column takes the left position and width of its grid column. Input
            // positions are shifted right by the paperclip panel when it is visible. A column that
            // does not fit in its grid's visible area gets -1 as its data index. Output indexes
            // are moved into the combined numbering after the inputs, and one is subtracted for
            // the call-index column.
            for (int i = 0; i < colCount; i++) {
                int l;
                if (i < colCountIn) {
                    iArrLefts[i] = grdsProtocol.InParamsGrid.Left + grdsProtocol.InParamsGrid.GridGetColLeft(i) + (pnlGrdHistoryPaperclips.Visible ? pnlGrdHistoryPaperclips.Left + pnlGrdHistoryPaperclips.Width : 0);
                    iArrWidths[i] = grdsProtocol.InParamsGrid.GridGetColWidth(i);
                    if (iArrLefts[i] + iArrWidths[i] > grdsProtocol.InParamsGrid.Right)
                        l = 0;
                    else
                        l = grdsProtocol.InParamsGrid.ArrFromVisibleColIndex(i);
                } else {
                    int ii = i - colCountIn + 1;
                    iArrLefts[i] = grdsProtocol.OutParamsGrid.Left + grdsProtocol.OutParamsGrid.GridGetColLeft(ii);
                    iArrWidths[i] = grdsProtocol.OutParamsGrid.GridGetColWidth(ii);
                    if (iArrLefts[i] + iArrWidths[i] < grdsProtocol.OutParamsGrid.Left)
                        l = 0;
                    else
                        l = grdsProtocol.OutParamsGrid.ArrFromVisibleColIndex(ii) + colCountIn - 1;
                }
                iArrColIndex[i] = l - 1;
            }


            //Формирование массивов значений для разных типов просмотра
            {
                double[,] dValueArr = null;
                // One row per unfiltered point and one column per parameter. A new double array
                // starts with every cell at 0.
                dValueArr = new double[alRowsIndexesNotFiltered.Count > 0 ? alRowsIndexesNotFiltered.Count : 0, paramCount];

                FillTrackDataArray(protocol, colCountIn, alRowsIndexesNotFiltered, colCount, ref dValueArr);
                // The highlighted point comes from the input grid's current row. Without a valid
                // data row the tracks are left unchanged.
                int iRowCurPoint = getCallIndex(grdsProtocol.InParamsGrid) - 1;
                if (iRowCurPoint < 0)
                    return;

                GraphTracksUpdate(iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax,
                        dValueArr, iRowCurPoint, iArrFilterID, alRowsIndexesFiltered.ToArray(), 0);
            }
        }

        /// <summary>
        /// Passes the prepared arrays to the tracks control, with the selected chart's settings,
        /// marker colour and the grids' column formats. A selected chart with settings is required,
        /// and nothing happens while a filter redraw is running.
        /// </summary>
        private void GraphTracksUpdate(int[] iArrColIndex, int[] iArrLefts, int[] iArrWidths, double[] dArrMin, double[] dArrMax,
            double[,] dValueArr, int iRowCur, uint[] iArrFilterID, int[] filteredPoints, int gradientParamIndex)
        {
            if (null == graphUnion.Selected || null == graphUnion.Selected.m_GraphSettings)
                return;
            if (dlg_RedrawGraph_running)
                return;

            int valueCount = dValueArr == null
                            ? 0 : dValueArr.GetLength(nmSharedConst.nmGridConst.ciArrDimRow);
            //Если фильтры учитываются, то не изменяется.
            int[] filteredIndexes = null;
            // When the chart uses filters, only the filtered positions are marked. Otherwise every
            // row's position is taken from column 0, so all points count as shown. With no rows
            // the list is null.
            if (graphUnion.Selected.m_GraphSettings != null
                && graphUnion.Selected.m_GraphSettings.m_bUseFilters
            ) {
                filteredIndexes = filteredPoints;
            } else {
                filteredIndexes = (valueCount == 0 ? null : new int[valueCount]);
                if (null != filteredIndexes)
                    for (int i = 0; i < filteredIndexes.Length; ++i)
                        filteredIndexes[i] = (int)dValueArr[i, 0];
            }

            Color ptMarkerValid = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerValid.Color;
            string [] formats = null;
            // Input formats come first, then output formats, matching the combined column order.
            // Formats are skipped when either grid lacks them.
            if (null != this.grdsProtocol.InParamsGrid && null != this.grdsProtocol.InParamsGrid.FormatsArr
                && null != this.grdsProtocol.OutParamsGrid && null != this.grdsProtocol.OutParamsGrid.FormatsArr) {
                    List<string> frs = new List<string>();
                    frs.AddRange(this.grdsProtocol.InParamsGrid.FormatsArr);
                    frs.AddRange(this.grdsProtocol.OutParamsGrid.FormatsArr);
                    formats = frs.ToArray();
            }
            this.graphTracks.UpdateTracks(null, iArrColIndex, iArrLefts, iArrWidths,
                dArrMin, dArrMax, dArrMin, dArrMax,
                dValueArr, iRowCur, ptMarkerValid, iArrFilterID,
                filteredIndexes, filteredPoints,
                graphUnion.Selected.m_GraphSettings.Graph1, gradientParamIndex,
                formats,
                -1, -1,
                true, null);
        }

        public event OnStartStopCalcProcessInvitedEventHandler OnStartStopCalcProcessInvited;
        /// <summary>
        /// Raised through MTDelegate and only when subscribed. The Run button and the recalc menu
        /// both reach the calculation this way.
        /// </summary>
        protected virtual void RaiseOnStartStopCalcProcessInvited()
        {
            if (null != this.OnStartStopCalcProcessInvited)
                MTDelegate.Invoke(this.OnStartStopCalcProcessInvited);
        }

        /// <summary>
        /// A filter change made in the tracks goes through the same refilter and redraw path as the
        /// filter dialog.
        /// </summary>
        private void graphTracks_FilterChanged(object sender)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                this.OnFiltersChanged();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Only resizes done with the mouse reposition the tracks, and other width changes are
        /// ignored.
        /// </summary>
        private void grdsProtocol_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
        {
            if (null != m_ProjInfo) m_ProjInfo.LockObject.Lock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            try {
                if (bMouseResize)
                    GraphTracksUpdate();
            } finally {
                if (null != m_ProjInfo) m_ProjInfo.LockObject.Unlock((nmProjInfoLockType)(int)(nmProjInfoLockType.nmpilOther));
            }
        }

        /// <summary>
        /// Track positions come from the grid column offsets, so they are recomputed on every
        /// scroll. This handler takes no project lock.
        /// </summary>
        private void grdsProtocol_Scroll(object sender, ScrollEventArgs e)
        {
            GraphTracksUpdate();
        }

        #region lblHideVertexDiagrams_Click
        /// <summary>
        /// Unchecking the tracks button runs tsbViewMode_CheckedChanged, which sets IsTracksVisible
        /// to false and collapses the tracks panel.
        /// </summary>
        private void lblHideVertexDiagrams_Click( object sender, EventArgs e )
        {
            if (this.tsbViewModeTracks.Checked)
                this.tsbViewModeTracks.Checked = false;
        }
        #endregion lblHideVertexDiagrams_Click

        #endregion Обработка событий
    }
}
