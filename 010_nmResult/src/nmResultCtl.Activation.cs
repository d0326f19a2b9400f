/*
 * Restores and saves the result view's per-task UI state, handles calculation start and stop, and
 * keeps the result grids and graphs in step when columns or filters change. LoadResultUI applies a
 * saved GUI profile to the task and then drives the tab, graph mode, iteration controls and graph
 * selection from the task's GridSettings and GraphSettings. SaveResultUI and SaveGUIProfiles copy
 * those settings back into the task's profile list at the current index. The flags _bLoadUI,
 * _bSaveUI, _bIsInitIterGUI, _canUpdateTracks and _ignore_FireProjViewChanged are shared across
 * these methods to suppress re-entry, partial saves and repeated redraws. Public entry points that
 * other threads may call go through Invoke, so the matching *Safe methods run on the control's UI
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using nmWinControls;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmGraphs;
using nmGrid;
using System.Linq;

namespace nmResult
{
    //===================================================================
    public partial class nmResultCtl : System.Windows.Forms.UserControl, IDetailControl ,IiosoDataViewSupport
    {
        //===================================================================
        //uint uiTaskIndex - index task in cln
        //iCurProfile - UI index in GUI std Task profiles
        //=>загрузить интерфейс с профайла
        void LoadResultUI(uint uiTaskIndex, int iCurProfile)
        {
            // Returns quietly when there is no project, no tasks or no selected task; the task is
            // then looked up by uiTaskIndex, and 0 is treated as "no task".
            if (m_ProjInfo == null || 
                m_ProjInfo.Tasks == null || 
                m_ProjInfo.Tasks.Count <= 0 ||
                 false == m_ProjInfo.Tasks.SelectedExists) 
                return;

            if(uiTaskIndex == 0 )
                return;

            nmTaskInfo nmti = m_ProjInfo.Tasks[uiTaskIndex];                
            if(nmti == null ) 
                return;

            // Load and save check the same pair of flags, so a save reached while this restore is
            // running returns at once and cannot write half-restored state into the profile.
            if (_bLoadUI || _bSaveUI) return;
            // Cleared in the finally block, so an exception during restore does not leave both
            // loading and saving blocked.
            _bLoadUI = true;

            try
            {
                // The profile is applied first; every later step reads the task's GridSettings and
                // GraphSettings, which therefore must already hold the loaded profile.
                LoadGUIProfile(uiTaskIndex, iCurProfile);
                nmti._iCurResultGUIProfile = iCurProfile;
                LoadcbProfilies(nmti);
                switch (nmti.GridSettings.CurrentTab)
                {
                    // The Pareto tab can be missing from tabMain, so it is selected only when
                    // present; otherwise the current tab is left unchanged. Any tab value not
                    // listed falls back to the Info tab.
                    case ResultCurrentTab.rctPareto:
                        if (tabMain.TabPages.Contains(tabPareto))
                            tabMain.SelectedTab = tabPareto;
                        break;
                    case ResultCurrentTab.rctObjImpr: tabMain.SelectedTab = tabObjImpr; break;
                    case ResultCurrentTab.rctHistory: tabMain.SelectedTab = tabHistory; break;
                    default: tabMain.SelectedTab = tabInfo; break;
                }

                ((IiosoDataViewSupport)this).GraphUnionMode = (iosoGraphUnionCtl.Mode)nmti.GraphSettings.ViewMode;

                UpdateViewType(nmti.CurrentPresentation, nmti.CurrentTracksVisible);

                // A stored -1 means no saved choice, so the first item is picked when the combo
                // has items. Otherwise the stored index is assigned; an out-of-range value makes
                // the ComboBox throw, the exception is ignored and the previous selection stays.
                // With -1 and an empty combo the else branch assigns -1, which clears the
                // selection.
                if (nmti.GridSettings.icmbObjImprSelectedIndex == -1 && cmbObjImpr.Items.Count > 0)
                    cmbObjImpr.SelectedIndex = 0;
                else
                    try { cmbObjImpr.SelectedIndex = nmti.GridSettings.icmbObjImprSelectedIndex; }
                    catch (Exception) { /* no action*/ }

                // Clamps and applies the stored iteration before the graphs are refreshed.
                SetIterGui(nmti);
                int selGraphIndex = nmti.GraphSettings.SelectedIndex;
                // Only indexes 0 to 5 are accepted; for example a stored 7 or -1 becomes 0. The
                // change handler is then called directly with a null sender so its effects are
                // applied here.
                if (selGraphIndex < 0 || selGraphIndex >= 6) selGraphIndex = 0;
                graphUnion.SelectedIndex = selGraphIndex;
                graphUnion_SelectedChanged(null);
                IsTracksVisible = nmti.CurrentTracksVisible;
                FireProjViewChanged();
            }
            finally
            {
                _bLoadUI = false;
            }
            return;
        }
        //===================================================================
        RestCurVisPresentation GetCurVisPresFromPush(System.Windows.Forms.ToolBar tb)
        {
            // Returns the enum's zero value when there is no usable toolbar. Button 2 has
            // priority: if both 1 and 2 are pushed, the result is graph; with neither pushed it is
            // table.
            if (tb == null || tb.Buttons == null || tb.Buttons.Count < 2)
                return 0;
            if (tb.Buttons[2].Pushed) return RestCurVisPresentation.rcvpGraph;
            else
            {
                if (tb.Buttons[1].Pushed) return RestCurVisPresentation.rcvpTableGraph;
                else return RestCurVisPresentation.rcvpTable;
            }
        }
        //===================================================================
        void SaveResultUI()
        {
            // Saves for the currently selected task, using that task's ID as the index into Tasks.
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || false == m_ProjInfo.Tasks.SelectedExists) return;
            SaveResultUI(m_ProjInfo.Tasks.SelectedTask.ID);
        }
        //===================================================================
        /// <summary>
        /// проверка тут не нужна. проверяется в SaveResultUI
        /// </summary>
        void SaveGUIProfiles(uint uiTaskIndex, int iCurProfile)
        {
            // The profile index must lie between 0 and Count-1; for example, with 3 profiles an
            // index of 3 or -1 returns without saving anything.
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || false == m_ProjInfo.Tasks.SelectedExists) 
                return;

            if(uiTaskIndex == 0 )
                return;

            nmTaskInfo nmti = m_ProjInfo.Tasks[uiTaskIndex];
            if(nmti == null ) 
                return;

            if(nmti._arrResultGUIProfiles == null ||  nmti._arrResultGUIProfiles.Count <= 0 ||
                iCurProfile < 0 || iCurProfile > nmti._arrResultGUIProfiles.Count-1)
                return;

            // Graph settings are saved before nmti.GraphSettings is copied into the profile at the
            // end of this method.
            SaveGraphSettings(false);

            //correction Indexes
            nmGridCtl.CorrectGridIndexes_PATCH(nmti.GridSettings.Pareto.ColumnArr);
            // Indexes are corrected in the task's live column arrays for all three grids before
            // they are copied, so the profile receives the corrected arrays.
            nmGridCtl.CorrectGridIndexes_PATCH(nmti.GridSettings.ObjImpr.ColumnArr);
            nmGridCtl.CorrectGridIndexes_PATCH(nmti.GridSettings.History.ColumnArr);

            ResultGUIProfile rgui = (ResultGUIProfile)nmti._arrResultGUIProfiles[iCurProfile];
            // Grid settings are taken through CreateCopy and graph settings through GetCopy
            // instead of assigning the task's own objects to the profile.
            rgui.Pareto = nmti.GridSettings.Pareto.CreateCopy();
            rgui.ObjImpr = nmti.GridSettings.ObjImpr.CreateCopy();
            rgui.History = nmti.GridSettings.History.CreateCopy();
            // An iteration of 0 is stored as 1; for example 0 becomes 1 and 5 stays 5. A negative
            // value is stored unchanged, and SetIterGui later maps it to the maximum iteration.
            rgui.CurrentIterIndex = nmti.GridSettings.CurrentIterIndex == 0 ? 1 : nmti.GridSettings.CurrentIterIndex;
            rgui.CurrentTab = nmti.GridSettings.CurrentTab;
            rgui.CurrentPresentation = nmti.CurrentPresentation; 
            rgui.CurrentTracksVisible = nmti.CurrentTracksVisible;
            rgui.CurrentGraphGridSplitPosition = nmti.CurrentGraphGridSplitPosition;
            rgui.icmbObjImprSelectedIndex = nmti.GridSettings.icmbObjImprSelectedIndex;
            rgui.bRefreshAuto = nmti.GridSettings.bRefreshAuto;
            rgui.GraphSettings = nmti.GraphSettings.GetCopy();

            nmti._arrResultGUIProfiles[iCurProfile] = rgui;
        }
        //===================================================================
        void SaveResultUI(uint uiTaskIndex)
        {
            // Saves into the profile index the task currently records.
            SaveResultUI(uiTaskIndex, m_ProjInfo.Tasks[uiTaskIndex]._iCurResultGUIProfile, false);
        }
        //===================================================================
        void SaveResultUI(uint uiTaskIndex, int iCurProfile, bool bSaveProfile)
        {
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || false == m_ProjInfo.Tasks.SelectedExists) 
                return;

            if(uiTaskIndex == 0 ) 
                return;

            nmTaskInfo nmti = m_ProjInfo.Tasks[uiTaskIndex];
            if(nmti == null ) 
                return;

            // Same guard pair as LoadResultUI, so no save runs during a load or inside another
            // save.
            if (_bSaveUI || _bLoadUI) return;
            _bSaveUI = true;
            bSaveProfile = true;
            //save resources to Task
            nmti.CurrentGraphGridSplitPosition = splitterViewMode.SplitPosition;
            if(bSaveProfile)
            {
                SaveGUIProfiles(uiTaskIndex, iCurProfile);
                nmti._iCurResultGUIProfile = iCurProfile;
            }

            _bSaveUI = false;
        }
        //=======================================================================
        public void DoAfterActivateControl()
        {
            // Suppresses view-changed notifications during the bulk restore; the previous value is
            // put back in finally, and one notification is then fired.
            var saveFlag = _ignore_FireProjViewChanged;
            _ignore_FireProjViewChanged = true;        

            try
            {
                // Drawing is suspended for the whole restore and turned back on in the finally
                // block.
                SetRedraw(false);

                LoadResultUI();
                UpdateUI(true,false);

                graphUnion.AutoArrangeSplitters();

                if (graphUnion.IgnoreVisibleChangedEvent == true)
                    graphUnion.IgnoreVisibleChangedEvent = false;

                // Plot updates are re-enabled, then each active chart is refreshed: matrix charts
                // recompute matrix parameters and every other type replots.
                graphUnion.SetNotUpdatePlot(false);
                foreach (nmGraphCtl g in graphUnion.ActiveCharts)
                {
                    if (g.CurDrawType == nmProjInfo.GraphType.gpMatrix)
                        g.UpdateMatrixParams();
                    else
                        g.UpdatePlot();
                }
           
                ZoomReset();

                // After restoring, the view is switched to grid+graph with chart 0 showing Pareto
                // and chart 1 showing History, which replaces the mode set from the profile in
                // LoadResultUI. Indexing ActiveCharts[1] needs at least two active charts; a
                // failure reaches the outer catch and an error box.
                tsbViewModeGridGraph.Checked = true;
                ((IiosoDataViewSupport)this).GraphUnionMode = iosoGraphUnionCtl.Mode.GridGraph;
                graphUnion.ActiveCharts[0].DataSetType = nmGraphDataSetType.ParetoSet;
                graphUnion.ActiveCharts[1].DataSetType = nmGraphDataSetType.History;
                UpdateGraphUnion(true);
                graphUnion_SelectedChanged(null);

                //do not remove!!!
                try
                {
                    // If the selected graph shows a different data set from the selected tab, it
                    // is logged and forced to match; any failure in this step is only logged, so
                    // activation continues.
                    nmGraphDataSetType vdst = SelectedDataSetType;
                    if (graphUnion.Selected.DataSetType != vdst)
                    {
                        SharedLog.AddToLogAssert("nmResultCtl.ProjInfoUpdateSafe: не совпадает тип графика с типом таблицы. Будут синхронизированы принудительно.");
                        ChangeGraphDataSetType(graphUnion.Selected, vdst);
                    }
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmResultCtl.ProjInfoUpdateSafe 2", ex, true);
                }
            }
            catch (Exception ex)
            {
                // The error is shown with its message and stack trace; the return still runs the
                // finally block, so redraw and focus are restored.
                var msg = "nmResultCtl.DoAfterActivateControl. Message: " + ex.Message + "\r\n" + ex.StackTrace;
                nmMessageBox.ShowError(this, msg);
                return;
            }
            finally
            {
                //do not remove
                _ignore_FireProjViewChanged = saveFlag;
                try
                {
                    // Wrapped in its own try so a failing notification cannot skip SetRedraw(true)
                    // and the focus call below it.
                    FireProjViewChanged();
                }
                catch(Exception ex)
                {
                    SharedLog.AddToLog("nmResultCtl.tabMain_SelectedIndexChanged=>FireProjViewChanged", ex, true);
                }




                //do not remove !!!
                this.SetRedraw(true);            
                // Focus goes to the selected grid when it exists and is visible, otherwise to the
                // tab page; on the Info tab, for example, SelectedGrid is null, so the tab page
                // gets focus.
                this.DelayedFocus(SelectedGrid == null || !SelectedGrid.Visible ? tabMain.SelectedTab : (Control)SelectedGrid);
            }
        }
        //================================================================
        void ResetFirstGraphShow(nmGraphCtl gcGraph, nmProjInfo.RestCurVisPresentation viewType, ref bool bIsFirstGrahpShow)
        {
            // One-shot zoom reset: the ref flag is cleared on the first call with a viewType other
            // than 0, so later calls return early.
            if (false == bIsFirstGrahpShow) return;
            if (viewType == 0) return;
            bIsFirstGrahpShow = false;
            gcGraph.ZoomReset();
        }
        //===================================================================
        void SetIterGui(nmTaskInfo nmti)
        {
            // While this flag is set, UpdateGridSettings returns early, so setting the controls
            // here does not mark the project dirty.
            _bIsInitIterGUI = true;
            try
            {
                // Example with a maximum of 20: a stored -1 becomes 20, 0 becomes 1, 7 stays 7,
                // and 35 leaves the task value at 35 while the controls are set to their maxima.
                // Only negative and zero values are written back to the task. Exceptions are
                // ignored, and the flag is always cleared.
                if (nmti.GridSettings.CurrentIterIndex < 0) nmti.GridSettings.CurrentIterIndex = (int)nudIterIndex.Maximum;
                if (nmti.GridSettings.CurrentIterIndex == 0) nmti.GridSettings.CurrentIterIndex = 1;
                if (nudIterIndex.Maximum >= nmti.GridSettings.CurrentIterIndex)
                {
                    nudIterIndexValue = nmti.GridSettings.CurrentIterIndex;
                    tbarIterValue = nmti.GridSettings.CurrentIterIndex;
                }
                else
                {
                    nudIterIndexValue = (int)nudIterIndex.Maximum;
                    tbarIterValue = tbarIter.Maximum;
                }
            }
            catch (Exception) {/* no action */}
            finally
            {
                _bIsInitIterGUI = false;
            }
        }
        //===================================================================
        void NumericUpDownEnabled(bool bEnable)
        {
            // The up-down box and the track bar are always enabled or disabled together.
            nudIterIndex.Enabled = tbarIter.Enabled = bEnable;
        }
        //===================================================================
        private void CurrentTracksUpdate()
        {
            CurrentTracksUpdate(SelectedDataSetType);
        }
        private void CurrentTracksUpdate(nmGraphDataSetType dataSetType)
        {
            // Undefined, such as the Info tab, updates nothing; History tracks are updated with
            // false.
            switch (dataSetType)
            {
                case nmGraphDataSetType.Undefined: break;
                case nmGraphDataSetType.ParetoSet: ParetoTracksUpdate(); break;
                case nmGraphDataSetType.ObjectiveImprovement: ObjImprTracksUpdate(); break;
                case nmGraphDataSetType.History: HistoryTracksUpdate(false); break;
            }
        }
        //===================================================================
        private void UpdateGraphOnColumnInfoChanged(nmGridCtl grid)
        {
            // Only charts showing the same data set as the selected tab are rebuilt. Track updates
            // are held off during the rebuild and turned back on just before one
            // CurrentTracksUpdate call; the finally block restores the flag if an exception
            // occurs.
            var dst = SelectedDataSetType;
            SetRedraw(false); 
            bool canUpdateTracks = _canUpdateTracks;
            _canUpdateTracks = false;
            try
            {
                foreach (var g in graphUnion.ActiveCharts)
                {
                    if (dst != g.DataSetType) continue;

                    // The chart's selected parameters are stored before its parameter list is
                    // replaced, then restored afterwards by RestoreSelectedParamIndexes.
                    g.StoreSelectedParams();
                    g.SetPrjInfo(m_ProjInfo, grid.GridSettings().GetVisibleParams().ToArray());

                    var visibleCols = grid.Grid.VisibleColsArray;
                    // The arrays are sized from the grid's visible-column count and filled by
                    // walking ColumnArr. Tags are 0-based positions among visible columns; for
                    // example, with A hidden and B and C visible, the names are [B, C] and the
                    // tags are [0, 1].
                    var visibleColNames = new object[visibleCols.Count];
                    var visibleColTags = new int[visibleColNames.Length];
                    if (visibleColNames.Length > 0)
                    {
                        var i = 0;
                        foreach (var col in grid.ColumnArr)
                        {
                            if (col.Visible == true)
                            {
                                visibleColNames[i] = col.ToString();
                                visibleColTags[i] = i;
                                i++;
                            }
                        }
                        if (visibleColNames.Length == 1) 
                        {
                            //setting null there is cause exception if PLM results was crop to param count = 1
                            g.SetMatrixPlot(null, null);
                        }
                        else
                        {
                            // Runs only with two or more visible columns; with none visible, the
                            // matrix plot is not touched at all.
                            g.SetMatrixPlot(visibleColTags, visibleColNames);
                        }
                    }
                
                    g.RestoreSelectedParamIndexes(true);

                }
                // Applies the rebuilt charts to the graph union before the tracks are refreshed.
                graphUnion.UpdateCurrentSettings();

                //patch для расстановки меток в таблице plm
                _canUpdateTracks = canUpdateTracks;
                CurrentTracksUpdate(dst);

            }
            finally
            {
                _canUpdateTracks = canUpdateTracks;
                SetRedraw(true);
            }
        }
        //===================================================================
        void DoBeforeStartCalculateSafe()
        {
            // The run flag and the checkbox are set before the project check, so they change even
            // when no project is loaded. Iteration controls are disabled only in auto-refresh
            // mode.
            chbxShowLastPoint.Enabled = _bIsTaskRun = true;
            if (m_ProjInfo == null) return;
            if (IsAutoRefreshGridSettingsCurTask() == true) NumericUpDownEnabled(false);

            nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            if (nmti == null) return;
            nmInfo.Reset(m_ProjInfo, webBrowser);
        }
        //===================================================================
        void DoAfterStopCalculateSafe()
        {
            if (m_ProjInfo != null)
            {
                // After a run, the iteration controls are re-enabled, the view is refreshed and
                // the UI state is saved to the profile; the run flag is cleared last.
                NumericUpDownEnabled(true);
                UpdateUI(true);
                SaveResultUI();
            }
            chbxShowLastPoint.Enabled = _bIsTaskRun = false;
        }
        public void SetIsTaskRunStatus(bool bIsTaskRun)
        {
            // Sets the run flag on the UI thread; Invoke blocks the caller until it has been set.
            SetIsTaskRunStatusDelegate d = new SetIsTaskRunStatusDelegate((bool b) => { _bIsTaskRun = b; });
            this.Invoke(d, bIsTaskRun);
        }
        //===================================================================
        public void DoBeforeStartCalculate()
        {
            // Invoke runs the *Safe method on the UI thread and blocks the calling thread until it
            // finishes.
            this.Invoke(new MethodInvoker(DoBeforeStartCalculateSafe));
        }
        //===================================================================
        public void DoAfterStopCalculate()
        {
            this.Invoke(new MethodInvoker(DoAfterStopCalculateSafe));
        }
        //===================================================================
        public void OnAfterAutoRefreshModeSwitch(bool bRefreshAutoStatus)
        {
            // Iteration controls are disabled while auto-refresh is on. Turning it on also
            // refreshes the UI, but turning it off does not.
            lock (this)
            {
                if (m_ProjInfo == null) return;
                NumericUpDownEnabled(!bRefreshAutoStatus);
                if(bRefreshAutoStatus) UpdateUI(true);
            }
        }
        //===================================================================
        public void OnReceiveNotificationSafe(DetailControlNotificationCode dcnc, object oVal)
        {
            // Codes not listed are ignored. For the auto-refresh switch, oVal must be a boolean,
            // or the cast throws.
            switch (dcnc)
            {
                case DetailControlNotificationCode.dcncOnAfterAutoRefreshModeSwitch:
                    OnAfterAutoRefreshModeSwitch((bool)oVal);
                    break;
                case DetailControlNotificationCode.dcncOnRefreshNeed:
                    OnRefreshNeed();
                    break;
                case DetailControlNotificationCode.dcncOnBeforeSave:
                    OnBeforeSafe();
                    break;

            }
        }
        public void OnBeforeSafe()
        {
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || false == m_ProjInfo.Tasks.SelectedExists)
                return;

            // Always saves the selected task's UI state into its current profile.
            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            SaveResultUI(nmti.ID, nmti._iCurResultGUIProfile, true);
        }
        //===================================================================
        public void OnRefreshNeed()
        {
            lock (this)
            {
                if (m_ProjInfo == null) return;
                // In manual refresh mode, both iteration controls jump to the last iteration and
                // the UI is refreshed; in auto-refresh mode nothing happens.
                if (IsAutoRefreshGridSettingsCurTask() == false)
                {
                    nudIterIndexValue = (int)nudIterIndex.Maximum;
                    tbarIterValue = tbarIter.Maximum;
                    UpdateUI(true);
                }
            }
        }
        //===================================================================
        public void OnReceiveNotification(DetailControlNotificationCode dcnc, object oVal)
        {
            //Если работать асинхронно - то не страшно, если кнопки нет под нажатием
            //Если синхронно - то всё иначе. Остановы.
            //А с синхронно - проблемы с дедлоками при старте и остановке
            object[] mys = new object[2] { dcnc, oVal };
            // The code and value are packed into an array in the delegate's parameter order; the
            // caller blocks until the UI thread has handled the notification.
            this.Invoke(new OnReceiveNotificationDelegate(OnReceiveNotificationSafe), mys);
        }
        //===================================================================
        private void UpdateGridSettings() { UpdateGridSettings(false); }
        private void UpdateGridSettings(bool bForce)
        {
            if (m_ProjInfo == null) return;
            nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            if (nmti == null) return;
            // Marks the GUI part of the project dirty and notifies listeners, unless auto-refresh
            // is on without bForce, or SetIterGui is filling the controls.
            if (!bForce && IsAutoRefreshGridSettingsCurTask() == true) return;
            if (_bIsInitIterGUI== true) return;

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;
            FireProjViewChanged();
        }
        //===================================================================
        string GetParetoString()
        {
            // Builds the caption from the selected task's name, its last iteration index and the
            // current Pareto number; a task must be selected.
            return
                nmMUISupport.nmResultCtlGetParetoStringResultsTaskName + m_ProjInfo.Tasks.SelectedTask.Name + 
                nmMUISupport.nmResultCtlGetParetoStringCurrentiter + m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex.ToString() + GetCurParetoNum();
        }
        //===================================================================
        void OnChangeFilterState()
        {
            nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            bool bApplyed = false;
            if (nmti != null)
            {
                // The indicator is shown only if at least one filter setting has a lower or upper
                // limit enabled; with no task, filter or settings it is hidden.
                bApplyed = nmti.Filter != null && nmti.Filter.m_FilterSettings != null;

                if (bApplyed)
                {
                    bApplyed = false;
                    foreach (nmFilterParamSetting fps in nmti.Filter.m_FilterSettings)
                    {
                        if (fps.bLimitLower || fps.bLimitUpper)
                        {
                            bApplyed = true;
                            break;
                        }
                    }
                }
            }
            picBoxFilterState.Visible = bApplyed;
        }
        //===================================================================
        private void ShowFilters(int iSelectedParamIndex)
        {
            // Collects the indexes of the History rows tested at the current iteration and passes
            // them to the dialog together with the selected graph's index.
            List<int> tested = new List<int>();
            FillRowIndexLists_History((int)nudIterIndexValue, tested, null, true);

            using (frmHistPlotFilterDlg dlg = new frmHistPlotFilterDlg())
            {
                dlg.m_bUseTask = true;
                dlg.ReDrawHistGraph += new ReDrawHistGraphDelegate(dlg_RedrawGraph);
                if (m_ProjInfo.Tasks.SelectedTask != null)
                {
                    dlg.m_nmtiItem = m_ProjInfo.Tasks.SelectedTask;
                    if (m_ProjInfo.Tasks.SelectedTask.Filter != null)
                        dlg.m_nmFps = m_ProjInfo.Tasks.SelectedTask.Filter.m_FilterSettings;
                }
                dlg.SetPrjInfo(m_ProjInfo, iSelectedParamIndex, tested.ToArray(),  graphUnion.Selected.SelIndex);
                // Filters and graphs are re-applied only when the dialog returns OK; any other
                // result returns right away, and the using block disposes the dialog.
                if (DialogResult.OK != dlg.ShowDialog(this)) return;                
            }

            OnFiltersChanged();
            UpdateGraphUnion(false);
        }
        private void OnFiltersChanged()
        {
            // The project stays locked for GUI protocol loading while all three grids are
            // refiltered, and it is unlocked in finally.
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            var canUpdateTracks = _canUpdateTracks;    
            _canUpdateTracks = false;
            try
            {
                // Grid redraw and track updates are held off while the three grids are rebuilt;
                // tracks are then updated once for the selected data set, and the filter indicator
                // is refreshed.
                grdPareto.Redraw = grdHistory.Redraw = grdObjImpr.Redraw = false;

                HistoryGridUpdate();
                ObjImprGridUpdate();
                ParetoGridUpdate(nudIterIndexValue, false);

                _canUpdateTracks = canUpdateTracks;
                CurrentTracksUpdate();

                grdPareto.Redraw = grdHistory.Redraw = grdObjImpr.Redraw = true;
                OnChangeFilterState();
            }
            finally
            {
                if(m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        private nmGridCtl SelectedGrid
        {
            get
            {
                // Follows SelectedDataSetType, so it returns null on any tab other than the three
                // data tabs.
                switch (SelectedDataSetType)
                {
                    case nmGraphDataSetType.ParetoSet: return grdPareto;
                    case nmGraphDataSetType.ObjectiveImprovement: return grdObjImpr;
                    case nmGraphDataSetType.History: return grdHistory;
                    default:return null;
                }
            }
        }
        private nmGraphDataSetType SelectedDataSetType
        {
            get
            {
                // Compares the selected tab by reference; every other tab gives Undefined.
                if (tabPareto == tabMain.SelectedTab)
                    return nmGraphDataSetType.ParetoSet;
                if (tabObjImpr == tabMain.SelectedTab)
                    return nmGraphDataSetType.ObjectiveImprovement;
                if (tabHistory == tabMain.SelectedTab)
                    return nmGraphDataSetType.History;
                return nmGraphDataSetType.Undefined;
            }
        }
        private void SetRedraw(bool bRedraw)
        {
            graphUnion.SetRedraw(bRedraw);
        }
        //================================================================
        string GetNameFromUI(nmTaskInfo nmti)
        {
            RestCurVisPresentation viewType = RestCurVisPresentation.rcvpTable;
            nmGraphCtl graphCtl = graphUnion.Selected;

            string tabText = "";
            // The initial rcvpTable value is always replaced by the stored _viewType.
            viewType = this._viewType;
            switch (SelectedDataSetType)
            {
                case nmGraphDataSetType.ParetoSet:
                    tabText = this.tabPareto.Text;
                    break;
                case nmGraphDataSetType.ObjectiveImprovement:
                    tabText = this.tabObjImpr.Text;
                    break;
                case nmGraphDataSetType.History:
                    tabText = this.tabHistory.Text;
                    break;
                // A non-data tab gives the literal "ERROR" in place of a name.
                default:
                    return "ERROR";
            }

            // In graph or table+graph views, the name describes the selected chart: histogram with
            // its X parameter, matrix with its parameter count, XY plot as Y=f(X), or criteria.
            // Any other draw type gives an empty string.
            if (viewType == RestCurVisPresentation.rcvpGraph || viewType == RestCurVisPresentation.rcvpTableGraph)
            {
                String graphName = "";

                if (GraphType.Histogram == graphCtl.CurDrawType)
                {
                    graphName = nmMUISupport.nmResultProfileHistName + graphCtl.GetXHistParam();
                }
                else if (GraphType.gpMatrix == graphCtl.CurDrawType)
                {
                    graphName = nmMUISupport.nmResultProfileMatrixName + graphCtl.GetMatrixParamNum() + " параметров)";
                }
                else if (graphCtl.CurDrawType == GraphType.gpXYPlot)
                {
                    graphName = nmMUISupport.nmResultProfilePlotName + graphCtl.GetYParams() + "=f(" + graphCtl.GetXParams() + ")";
                }
                else if (GraphType.gpCriter == graphCtl.CurDrawType)
                {
                    graphName = nmMUISupport.nmResultProfileCritName;
                }
                return graphName;
            }
            // In table view, the name is the table prefix followed by the selected tab's caption.
            return nmMUISupport.nmResultProfileTableName + tabText;
        }
        //================================================================
        string GetUniqueName(nmTaskInfo nmti)
        {
            // Returns the UI-derived name unchanged, without making it distinct from existing
            // profile names.
            return GetNameFromUI(nmti);
        }
        //================================================================
        bool ChecName(System.Collections.ArrayList _arrResultGUIProfiles, string sName)
        {
            // Returns true when no profile has exactly this name (case-sensitive comparison); a
            // null or empty list also gives true.
            if (_arrResultGUIProfiles == null || _arrResultGUIProfiles.Count <= 0) return true;
            for(int i=0; i<_arrResultGUIProfiles.Count;i++)
            {
                ResultGUIProfile rgp = (ResultGUIProfile)_arrResultGUIProfiles[i];
                if(rgp._sProfileUniqueName == sName) return false;
            }
            return true;
        }
        public static void SetVisibleColumnsFromTask(nmGridCtl grd, nmCollection clnVarsIndependent, nmShared.nmCollection clnObjectives, nmShared.nmCollection clnConstraints, nmSyntheticTaskParamInfoCln synParams, bool updateView)

        {
            foreach (nmGridColumnInfo gci in grd.ColumnArr)
            {
                // The column with Index 0 is skipped and keeps its current visibility.
                if (gci.Index == 0) continue;
                string sCurName = gci.ToString();
                // A column is visible when its name appears in any of the three collections or
                // matches a synthetic parameter name; columns that end up hidden also have Default
                // cleared.
                bool bIsVisible = clnVarsIndependent.IndexOf(sCurName) >= 0 || clnObjectives.IndexOf(sCurName) >= 0 || clnConstraints.IndexOf(sCurName) >= 0;
                if(false == bIsVisible )
                {
                    foreach (nmProjInfo.nmSyntheticTaskParamInfo p in synParams)
                    {
                        bIsVisible = (p as nmProjInfo.nmSyntheticTaskParamInfo).Name == sCurName;
                        if (bIsVisible)
                            break;
                    }
                }
                gci.Visible = bIsVisible;
                if (!bIsVisible) gci.Default = false;
            }
            if(updateView) grd.GridUpdateView();
        }
        //================================================================
        private void SetVisibleColumnsFromTask(nmGridCtl grd, bool updateView)
        {
            if (m_ProjInfo == null)return;
            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            if (nmti == null) return;
            // A profile is used only when the task's current profile index is within the list;
            // otherwise rgui is null.
            ResultGUIProfile rgui =
                nmti._iCurResultGUIProfile >= 0 &&
                nmti._arrResultGUIProfiles != null &&
                nmti._arrResultGUIProfiles.Count > nmti._iCurResultGUIProfile ? (ResultGUIProfile)nmti._arrResultGUIProfiles[nmti._iCurResultGUIProfile] : null;
            if (grdHistory == grd)
            {
                // Visibility is reset from the task when there is no profile, the profile's grid
                // was never initialised, or its column count differs from the grid's; for example,
                // 10 saved columns against 12 grid columns triggers a reset. The profile is then
                // pointed at the task's own settings object.
                if ( rgui == null || !rgui.HistoryGridInited || 
                    rgui.History.ColumnArr == null || 
                    rgui.History.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetVisibleColumnsFromTask(grd, m_ProjInfo, updateView);
                    nmti.GridSettings.History.ColumnArr = grd.ColumnArrCreateCopy();
                    if(rgui != null)
                        rgui.History = nmti.GridSettings.History; ;
                }
            }
            else if (grdObjImpr == grd)
            {
                if ( rgui == null || 
                    !rgui.ObjImprGridInited || 
                    rgui.ObjImpr.ColumnArr == null || 
                    rgui.ObjImpr.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetVisibleColumnsFromTask(grd, m_ProjInfo, updateView);
                    nmti.GridSettings.ObjImpr.ColumnArr = grd.ColumnArrCreateCopy(); 
                    if(rgui != null)
                        rgui.ObjImpr = nmti.GridSettings.ObjImpr; 
                }
            }
            else if (grdPareto == grd)
            {
                if ( rgui == null ||  
                    !rgui.ParetoGridInited || 
                    rgui.Pareto.ColumnArr == null || 
                    rgui.Pareto.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetVisibleColumnsFromTask(grd, m_ProjInfo, updateView);
                    nmti.GridSettings.Pareto.ColumnArr = grd.ColumnArrCreateCopy();
                    if( rgui != null)
                        rgui.Pareto = nmti.GridSettings.Pareto;
                }
            }
        }
        public static void SetVisibleColumnsFromTask(nmGridCtl grd, nmProjInfoCls projInfo, bool updateView)
        {
            nmCollection clnVars = null;
            nmCollection clnObjectivesByPriority = null;
            nmCollection clnObjectives = null;
            nmCollection clnConstraints = null;
            // Sorts the task's parameters; the call below passes the by-priority objectives as its
            // first collection, followed by the objectives and constraints.
            nmProjInfo.nmProjInfoCls.GetSortedParams(projInfo, out clnVars, out clnObjectivesByPriority, out clnObjectives, out clnConstraints);

            SetVisibleColumnsFromTask(grd, clnObjectivesByPriority, clnObjectives, clnConstraints,  projInfo.Tasks.SelectedTask.SyntheticParams, updateView );
        }
        //=======================================================================
        private void grds_OnShowFilters(object sender)
        {
            // The project lock is held for the whole modal filter dialog and released in finally.
            if (m_ProjInfo != null)m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                var paramIndex = 0;
                try
                {
                    // The parameter index is the grid's current column minus one; for example,
                    // column 3 gives 2. If the sender is not a grid or the lookup throws, 0 is
                    // used.
                    paramIndex = ((nmGridCtl)sender).CurrentColumnIndex - 1;
                }
                catch { }

                ShowFilters(paramIndex);
            }
            finally
            {
                if(m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //=======================================================================
        private void grds_OnColumnInfoChange(object sender)
        {
            //lock! идет изменение очень большого числа объектов
            if (m_ProjInfo != null) m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            try
            {
                // Copies the changed grid's columns into the selected task's settings before the
                // graphs are rebuilt from them.
                if (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
                {
                    if(sender == grdPareto)
                    {
                        m_ProjInfo.Tasks.SelectedTask.GridSettings.Pareto.ColumnArr = grdPareto.ColumnArrCreateCopy();
                    }
                    else if (sender == grdObjImpr)
                    {
                        m_ProjInfo.Tasks.SelectedTask.GridSettings.ObjImpr.ColumnArr = grdObjImpr.ColumnArrCreateCopy();
                    }
                    else if (sender == grdHistory)
                    {
                        m_ProjInfo.Tasks.SelectedTask.GridSettings.History.ColumnArr = grdHistory.ColumnArrCreateCopy();
                    }
                }

                UpdateGraphOnColumnInfoChanged((nmGridCtl)sender);
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;
                FireProjViewChanged();
            }
            finally
            {
                if(m_ProjInfo != null) m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        //=======================================================================
        void PlmTableDlg_NeedUpdateFilters(object sender, nmFilterParamSetting[] filters)
        {
            // Ignored while the control is hidden. An empty filter set is first filled from the
            // task.
            if (!this.Visible) return;
            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            nmFilter f = task.Filter;
            if (f.m_FilterSettings == null || f.m_FilterSettings.Count == 0)
                f.InitToNoneFromTask(task);

            foreach (var fps in filters)
            {
                // Each incoming setting is matched by RefID: unmatched ones are added as copies,
                // and matched ones have their values copied into the existing entry. The grids are
                // then refiltered.
                nmFilterParamSetting fps_local = f.m_FilterSettings[fps.RefID];
                if (fps_local == null)
                    f.m_FilterSettings.Add(fps.CreateCopy());
                else
                    fps.CopyTo(fps_local);
            }

            OnFiltersChanged();
        }
        //================================================================
        nmGridCtl CurrentGrid
        {
            get
            {
                // Maps the selected tab directly to its grid and returns null on every other tab.
                if (tabMain.SelectedTab == tabPareto)
                    return grdPareto;
                if (tabMain.SelectedTab == tabObjImpr)
                    return grdObjImpr;
                if (tabMain.SelectedTab == tabHistory)
                    return grdHistory;
                return null;
            }
        }
        SplitContainer CurrentSplitContainer
        {
            get
            {
                // Returns the split container that holds the current grid, or null when no data
                // tab is selected.
                if (CurrentGrid == grdHistory) return splitContainerHistory;
                if (CurrentGrid == grdPareto) return splitContainerPareto;
                if (CurrentGrid == grdObjImpr) return splitContainerObjImpr;
                return null;
            }
        }
    }//class_end
}//nmspace_end
