/*
 * Event handlers for the main form's toolbar, the grids' context menu, the grids and the chart
 * group. They turn clicks, checks and edits into calls on shared helpers such as
 * InterpolateInternal, DrawInterpolatedData, UpdateGuiOnBaseDataChanged and GraphTracksUpdate.
 * Most toolbar handlers save the `_waiting` flag, set it while they work and restore the saved
 * value in `finally`, so nested handler calls leave it as they found it. Some state passes from
 * one event to the next: grids_CellMouseDown stores `_curCol` for the rename item,
 * grids_CellBeginEdit stores `_cellBeginEditValue` for grids_CellEndEdit, and mnuGrids_Opening
 * stores the row under the cursor.
 */
using System;
using System.Collections.Generic;
using nmGraphs;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static CalraTo.SelteRexModel;
using nmParamStudies;
using nmProjInfo;
using nmWinControls;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        #region ToolBar

        private void tsSaveProject_Click(object sender, EventArgs e)
        {
            // The old value is kept rather than reset to false, so a nested handler call leaves
            // `_waiting` as the outer handler set it. Every toolbar handler below uses the same
            // pattern.
            var tmp = _waiting;
            _waiting = true;
            // A collection is forced before and after the save, and an exception of the save (for
            // example a failed write) is shown as the save's own errors are.
            System.GC.Collect();
            try { SaveApprProject(); }
            catch (Exception ex) { MessageBox.Show(this, string.Format(nmMUI.nmMUISupport.Approximator.BuildModel_Err_Msg, ex.Message), nmMUI.nmMUISupport.Approximator.BuildModel_Err_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            finally { System.GC.Collect(); _waiting = tmp; }
        }

        private void tsCreateModel_Click(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            // BuildModel is passed null. An exception it throws is dropped here, and `_waiting` is
            // still restored.
            try { BuildModel(null); }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        #region pnlgraphs

        private void tsGraphTrackApprCols_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            // Setting the property does the work of showing or hiding the tracked approximation
            // columns. An exception is ignored and the flag is restored.
            try { GraphTrackApprColsVisible = tsGraphTrackApprCols.Checked; }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        private void tsShowGraphics_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                // Turning the graphics on while the top panel is hidden shows the top panel first,
                // so the graphs have somewhere to appear.
                if (!pnlTop.Visible && tsShowGraphics.Checked) DokingCtlResetVisible(pnlTop, true);
                // Settings can only be shown with the graphs, so hiding the graphs also unchecks
                // the settings button, which runs that button's own handler.
                if (!tsShowGraphics.Checked) tsShowGraphSettings.Checked = false;
                pnlGraphs.Visible = tsShowGraphics.Checked;
                // When the graphs are visible, algorithms dock to the right and the splitter
                // follows the algorithms panel. Without graphs, the algorithms panel fills the
                // space and the splitter is hidden.
                if (pnlGraphs.Visible)
                {
                    splAlgorithms.Visible = pnlAlgorithms.Visible;
                    pnlAlgorithms.Dock = DockStyle.Right;
                }
                else { splAlgorithms.Visible = false; pnlAlgorithms.Dock = DockStyle.Fill; }
                ResetTopPanelVisible();
                ResetToolStripsEnabled();
            }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        private void tsShowGraphSettings_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                if (!pnlTop.Visible && tsShowGraphSettings.Checked) DokingCtlResetVisible(pnlTop, true);
                // Checking settings while graphics is off checks graphics. This fires
                // tsShowGraphics_CheckedChanged inside this handler; it saves and restores the
                // true `_waiting`, so this outer handler still restores the original value.
                if (tsShowGraphSettings.Checked && !tsShowGraphics.Checked)
                {
                    tsShowGraphics.Checked = true;
                }
                pnlGraphSettings.Visible = tsShowGraphSettings.Checked;
                ResetTopPanelVisible();
                ResetToolStripsEnabled();
            }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        private void tsShowAlgorithms_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                if (!pnlTop.Visible && tsShowAlgorithms.Checked) DokingCtlResetVisible(pnlTop, true);
                pnlAlgorithms.Visible = tsShowAlgorithms.Checked;
                // The algorithms panel docks right only when the splitter is shown, which happens
                // only when the graphs panel is visible; otherwise the panel fills the area.
                if (pnlAlgorithms.Visible)
                {
                    splAlgorithms.Visible = pnlGraphs.Visible;
                    pnlAlgorithms.Dock = splAlgorithms.Visible ? DockStyle.Right : DockStyle.Fill;
                }
                else { splAlgorithms.Visible = false; }
                ResetTopPanelVisible();
                ResetToolStripsEnabled();
            }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        private void tsShowTracks_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                DokingCtlResetVisible(pnlTracks, tsShowTracks.Checked);
                // Track ranges are recomputed only when the panel ends up visible, which avoids
                // the work while it is hidden.
                if (pnlTracks.Visible) UpdateTracksMinMax(false);
                ResetToolStripsEnabled();
            }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        private void tsShowVertexDiagrams_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                DokingCtlResetVisible(pnlVertexDiagrams, tsShowVertexDiagrams.Checked);
                // The vertex diagrams are refreshed from the tracks only when the panel is visible
                // after the toggle.
                if (pnlVertexDiagrams.Visible)
                {
                    GraphTracksUpdate();
                }
                ResetToolStripsEnabled();
            }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        #endregion

        #region pnlGrid

        private void tsShowGrid_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                DokingCtlResetVisible(pnlGrid, tsShowGrid.Checked);
                ResetToolStripsEnabled();
            }
            catch (Exception ex) { nmMessageBox.ShowError(this, "ShowGrid: " + ex.Message + "\r\n" + ex.StackTrace); }
            finally { _waiting = tmp; }
        }

        private void tsCheckColumns_Click(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            // The column dialog from the grid's context menu is reused, with null sender and
            // arguments.
            try { mniGridsCheckColumns_Click(null, null); }
            catch (Exception) { }
            finally { _waiting = tmp; }

            // The statistics dialog is updated after `_waiting` has been restored, outside the try
            // block.
            UpdateStatDlg(false, false);
        }

        private void tsCheckAllParams_Click(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                // All parameter header boxes are set first, then the interpolation is rerun so the
                // charts reflect the new parameter set.
                HeaderCheckAllBoxes(true);
                InterpolateInternal(false, null, true, true);
            }
            catch (Exception) { }
            finally { _waiting = tmp; }

            UpdateStatDlg(false, false);
        }

        private void tsUncheckAllParams_Click(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                HeaderCheckAllBoxes(false);
                InterpolateInternal(false, null, true, true);
            }
            catch (Exception) { }   
            finally { _waiting = tmp; }

            UpdateStatDlg(false, false);
        }

        private void tsCheckAllPoints_Click(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                // The rows of the current grid are checked. The interpolation then runs over the
                // newly included points.
                CheckAllRows(CurrentGrid, true, true);
                InterpolateInternal(false, null, true, true);
            }
            catch (Exception) { }
            finally { _waiting = tmp; }

            UpdateStatDlg(false, false);
        }

        private void tsUncheckAllPoints_Click(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                CheckAllRows(CurrentGrid, false, true);
                
                InterpolateInternal(false, null, true, true);
            }
            catch (Exception) { }  
            finally { _waiting = tmp; }

            UpdateStatDlg(false, false);
        }

        private void tsAutoCheckDependencyParams_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                // When the box has just been checked, the handler proceeds only in RangeSplit line
                // style; in any other style it returns at once. Unchecking the box always
                // proceeds.
                if (lornetroChartCtl.ChartFillingModes.RangeSplit != chartUnion.Selected.Settings.InterpolationLineStyle && 
                    tsAutoCheckDependencyParams.Checked) return;

                // -888 is a sentinel for "no input/output pair". The index is set only when one
                // axis holds an input parameter and the other an output; otherwise nothing is
                // recomputed.
                int relatedIndex = -888;
                if (IsInParamCol(cmbParamX_SelectedCol) && IsOutParamCol(cmbParamY_SelectedCol, true))
                {
                    relatedIndex = chartUnion.Selected.Settings.ParamIndexX;
                }
                else if (IsInParamCol(cmbParamY_SelectedCol) && IsOutParamCol(cmbParamX_SelectedCol, true))
                {
                    relatedIndex = chartUnion.Selected.Settings.ParamIndexY;
                }
                if (-888 != relatedIndex)
                {
                    ResetCheckedParams(relatedIndex);
                    DrawInterpolatedData(true, false);
                }
            }
            catch (Exception) { }
            finally { _waiting = tmp; }
        }

        #endregion

        private void tsGraphModes_CheckedChanged(object sender, EventArgs e)
        {
            var tmp = _waiting;
            _waiting = true;
            try
            {
                // The handler is shared by the mode buttons, and the one that raised it is the
                // sender. Unchecking a button does nothing, so only the newly checked button
                // drives the change.
                var ctrl = (ToolStripButton)sender;
                if (!ctrl.Checked) return;

                // The other mode buttons are unchecked through tsGraphModeUncheckIfNotExcluded,
                // which is given the sender as the exclusion. This makes the buttons behave as a
                // radio group.
                tsGraphModeUncheckIfNotExcluded(tsGraphMode1, ctrl);
                tsGraphModeUncheckIfNotExcluded(tsGraphMode2, ctrl);
                tsGraphModeUncheckIfNotExcluded(tsGraphMode3, ctrl);
                tsGraphModeUncheckIfNotExcluded(tsGraphMode4, ctrl);
                tsGraphModeUncheckIfNotExcluded(tsGraphMode6, ctrl);

                var oldmode = chartUnion.ViewMode;
                if (ctrl == tsGraphMode1) chartUnion.ViewMode = lornetroChartUnionCtl.Mode.N1;
                else if (ctrl == tsGraphMode2) chartUnion.ViewMode = lornetroChartUnionCtl.Mode.N2;
                else if (ctrl == tsGraphMode3) chartUnion.ViewMode = lornetroChartUnionCtl.Mode.N3;
                else if (ctrl == tsGraphMode4) chartUnion.ViewMode = lornetroChartUnionCtl.Mode.N4;
                else if (ctrl == tsGraphMode6) chartUnion.ViewMode = lornetroChartUnionCtl.Mode.N6;
                // The modes are compared by their underlying enum values. Data is redrawn and the
                // first chart's tag point is copied to the group only when the new mode is greater
                // than the old one.
                if (oldmode < chartUnion.ViewMode)
                {
                    DrawInterpolatedData(false, false);
                    chartUnion.CurrentTagPoint = chartUnion[0].CurrentTagPoint;
                }
            }
            catch (Exception) { }  
            finally { _waiting = tmp; }
        }

        #region track

        private void tsUncheckedParamsVisible_CheckedChanged(object sender, EventArgs e)
        {
            // Shares its logic with the context menu item of the same name, passing this button's
            // checked state.
            UncheckedParamsVisibleCheckedChanged(tsUncheckedParamsVisible.Checked);
        }

        #endregion

        private void tsRegistration_Click(object sender, EventArgs e)
        {
            var save = _waiting;
            _waiting = true;
            try
            {
                // The about dialog is shown modally and disposed by the using block when it
                // closes.
                using (var dlg = new dlgAbout()) dlg.ShowDialog(this);
            }
            catch (Exception) {}
            finally { _waiting = save; }
        }

        private void tsHelp_Click(object sender, EventArgs e)
        {
            var save = _waiting;
            _waiting = true;
            try
            {
                // The help path is opened through the shell, and a failure to start it is ignored.
                Process.Start(Program.HelpPath);
            }
            catch (Exception) { } 
            finally { _waiting = save; } 
        }
        #endregion

        #region Context menu of grids

        private void mnuGrids_Opening(object sender, CancelEventArgs e)
        {
            // The cursor position is converted to grid client coordinates for the hit test. A
            // click on a header or on empty space gives RowIndex -1, and the stored row becomes
            // null.
            var cp = CurrentGrid.PointToClient(System.Windows.Forms.Cursor.Position);
            var ht = CurrentGrid.HitTest(cp.X, cp.Y);
            _currentRowMenuGridsOpening = ht.RowIndex >= 0 ? CurrentGrid.Rows[ht.RowIndex] : null;
            ResetMenuItemsEnabled();
            SetCurrentRowAfterMenuGridsOpening();
        }

        private void mniGridsCopy_Click(object sender, EventArgs e)
        {
            // Copies the grid's current clipboard content, as DataGridView builds it from the
            // selected cells.
            nmClipboardPatch.SetDataObject(CurrentGrid.GetClipboardContent());
        }

        private void mniGridsCopyToParametric_Click(object sender, EventArgs e)
        {
            // Works on dgModel whatever the current grid is, and returns when it has no selected
            // rows.
            if (dgModel.SelectedRows == null || dgModel.SelectedRows.Count == 0) return;
            var points = new List<List<double>>();
            foreach (DataGridViewRow row in dgModel.SelectedRows)
            {
                // Each selected row becomes one vector of its input parameter values, in column
                // order. For example, input columns A and B in a row holding 1 and 2 give the
                // vector [1, 2].
                var vector = new List<double>();
                foreach (DataGridViewColumn col in dgModel.Columns)
                {
                    if (IsInParamCol(col)) vector.Add(Utils.GetCellValue(row, col.Index));
                }
                points.Add(vector);
            }
            AppendRowsToParametric(points);
        }

        private void mniGridsInsert_Click(object sender, EventArgs e)
        {
            InsertRow(CurrentGrid);
            UpdateGuiOnBaseDataChanged(false);
        }

        private void mniGridsDeleteRow_Click(object sender, EventArgs e)
        {
            // DeleteSelectedRows always runs first. True is passed only when it returns true and
            // the current grid is dgModel.
            UpdateGuiOnBaseDataChanged(DeleteSelectedRows(CurrentGrid) && CurrentGrid == dgModel);
        }

        private void mniGridsDeleteAllRows_Click(object sender, EventArgs e)
        {
            // Selecting every row turns "delete all" into the same path as deleting the selection.
            CurrentGrid.SelectAll();
            UpdateGuiOnBaseDataChanged(DeleteSelectedRows(CurrentGrid) && CurrentGrid == dgModel);
        }

        private void mniGridsCheckAllRows_Click(object sender, EventArgs e)
        {
            CheckAllRows(CurrentGrid, true, true);
        }

        private void mniGridsUncheckAllRows_Click(object sender, EventArgs e)
        {
            CheckAllRows(CurrentGrid, false, true);
        }

        private void mniGridsSelectAll_Click(object sender, EventArgs e)
        {
            CurrentGrid.SelectAll();
        }

        private void mniGridsCheckColumns_Click(object sender, EventArgs e)
        {
            // Builds a single unnamed group of column items. Each item carries the column's header
            // colours, its current check state, and the column itself as the item's tag.
            var map = CollectColumnsCheckInfo();
            var groups = new List<iosoCheckListCtl.Group>();
            groups.Add(new iosoCheckListCtl.Group(null));
            foreach (var kv in map)
            {
                groups[0].Items.Add(
                    new iosoCheckListCtl.Group.Item(kv.Key.BaseColumn.HeaderText,
                                                    kv.Key.BaseColumn.DefaultCellStyle.BackColor,
                                                    kv.Key.BaseColumn.DefaultCellStyle.ForeColor, 
                                                    kv.Value, kv.Key)
                );
            }

            var result = new Dictionary<iosoDataGridViewColumn, bool>();
            using (var dlg = new dlgCheckItems(groups.ToArray()))
            {
                dlg.Text = nmMUI.nmMUISupport.Approximator.frmMain_mniGridsCheckColumns_dlgCheckItems_Text;
                
                // Cancelling leaves every column unchanged. On OK, each item's tag maps back to
                // its column, with its new check state.
                if (DialogResult.OK != dlg.ShowDialog()) return;
                foreach (var it in dlg.Items) result.Add((iosoDataGridViewColumn)it.Tag, it.Checked);
            }
            // Only the checked columns are counted. An input column adds to nIn; an output column
            // that is not an input adds to nOut.
            int nIn = 0, nOut = 0;
            foreach (var kv in result)
            {
                var ctl = kv.Key;
                if (!kv.Value) continue;
                if (IsInParamCol(ctl.BaseColumn)) nIn++;
                else if (IsOutParamCol(ctl.BaseColumn, true)) nOut++;
            }
            // At least one input and one output must stay checked. For example, nIn = 2 and nOut =
            // 0 gives the warning, and no column changes.
            if (nIn == 0 || nOut == 0)
            {
                nmMessageBox.ShowWarning(this, nmMUI.nmMUISupport.Approximator.frmMain_dlgCheckItems_NotEnoughParams_Msg);
                return;
            }
            
            // Only input columns whose check state changed matter. The first such column triggers
            // the algorithm pass, and the break prevents it from running again for later columns.
            foreach (var kv in map)
            {
                var ctl = kv.Key;
                if (!IsInParamCol(ctl.BaseColumn)) continue;
                var oldChecked = kv.Value;
                if (oldChecked == result[ctl]) continue;
                foreach (var alg in _model.AlgorithmList)
                {
                    if (!alg.Checked) continue;
                    var algs = alg.PreparedAlgorithmsList();
                    foreach (var a in algs)
                    {
                        // With at most one input checked, and for RbfBase or IDW algorithms in any
                        // case, the prepared algorithm is unprepared. Any other prepared algorithm
                        // is only unchecked.
                        if (nIn <= 1 || a is Algorithms.RbfBase || a is Algorithms.IDW) Unprepare(alg, a.Name, true);
                        else SetAlgChecked(a, false);
                    }
                }
                break; 
            }
            // Header boxes are applied only after the validation passes and the algorithms are
            // adjusted.
            HeaderCheckListBoxes(result);
        }

        private void RecheckColStyles()
        {
            var map = CollectColumnsCheckInfo();
            var colCheckedMap = new Dictionary<DataGridViewColumn, bool>();
            // Re-keys the check map by the underlying grid column, so it can be looked up from
            // each header checkbox.
            foreach (var kv in map) colCheckedMap.Add(kv.Key.BaseColumn, kv.Value);
            var grid = CurrentGrid;
            foreach (Control ctrl in grid.Controls)
            {
                if (!(ctrl is CheckBox)) continue;
                var cbx = (CheckBox)ctrl;
                // The header box of the row-check column is skipped, and so are boxes whose column
                // is missing from the map.
                if (cbx.Name == HeaderCheckBoxName(colChecked.Name)) continue;
                var col = grid.Columns[ColByCbx(cbx).Name];
                if (!colCheckedMap.ContainsKey(col)) continue;
                var ch = colCheckedMap[col];
                cbx.Checked = ch;
                // The box state, the column's reinitialisation and its default style are all taken
                // from the map value.
                ApprColReinitOnCbxChecked(cbx, false);
                ResetParamCheckedDefaultColStyle(col, ch);
            }
        }

        #region Specific column popup menu items

        private void mniGridsRenameHeader_Click(object sender, EventArgs e)
        {
            try
            {
                // An editor that is still open is first closed through its LostFocus handler, so
                // two header editors never exist at once.
                if (_dfColHeaderEditor != null)
                {
                    _dfColHeaderEditor_LostFocus(_dfColHeaderEditor, new EventArgs());
                }
                var grid = CurrentGrid;
                var col = _curCol;
                // Only input, output and approximation columns can be renamed. `_curCol` is the
                // column last clicked, as grids_CellMouseDown records it.
                if (!IsInParamCol(col) && !IsOutParamCol(col, true) && !IsApproximationCol(col)) return;
                _dfColHeaderEditor = new TextBox();
                _dfColHeaderEditor.LostFocus += new EventHandler(_dfColHeaderEditor_LostFocus);
                _dfColHeaderEditor.KeyDown += new KeyEventHandler(_dfColHeaderEditor_KeyDown);
                pnlGrid.Controls.Add(_dfColHeaderEditor);
                _dfColHeaderEditor.Multiline = true;
                // The header's display rectangle is converted from grid coordinates to screen
                // coordinates and then into pnlGrid coordinates. This places the overlay text box
                // exactly over the header cell.
                var r = grid.GetColumnDisplayRectangle(col.Index, false);
                _dfColHeaderEditor.Size = col.HeaderCell.Size;
                _dfColHeaderEditor.Location = pnlGrid.PointToClient(grid.PointToScreen(r.Location));
                _dfColHeaderEditor.Show();
                _dfColHeaderEditor.BringToFront();
                _dfColHeaderEditor.Focus();
                // The editor starts with the current header text. Committing or cancelling is left
                // to its LostFocus and KeyDown handlers.
                _dfColHeaderEditor.Text = col.HeaderText;
            }
            catch (Exception) { }
        }

        private void dlg_RedrawGraph(object sender)
        {
            // Filter settings from the dialog are copied by RefID into the current filter before
            // anything is redrawn.
            var fltdlg = (frmHistPlotFilterDlg)sender;
            
            foreach (nmFilterParamSetting fp in fltdlg.m_nmFps) fp.CopyTo(CurrentFilter.m_FilterSettings[fp.RefID]);
            CurrentFilter.m_FilterSettings.ShowFilteredOnly = fltdlg.m_nmFps.ShowFilteredOnly;
            // Redrawing is suspended while the tracks and vertex diagrams update. It is re-enabled
            // in `finally`, even when an update throws and is logged.
            SetRedraw(false);
            try
            {
                GraphTracksUpdate();  
                OnGraphVertexDiagramsFilterChanged();
            }
            catch (Exception ex) { AddToLog("dlg_RedrawGraph", ex, true); }
            finally { SetRedraw(true); }
        }

        private void mniGridsFilters_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new frmHistPlotFilterDlg())
                {
                    dlg.ShowIcon = true; dlg.Icon = this.Icon;
                    dlg.WrapText = false;
                    dlg.m_bUseTask = false;
                    dlg.ShowFilteredOnly = false;
                    dlg.UseLimitAccuracyVisible = dlg.GetSetsFromTaskVisible = false;

                    // The dialog redraws through dlg_RedrawGraph while it is open, and again once
                    // on OK.
                    dlg.ReDrawHistGraph += dlg_RedrawGraph;

                    dlg.m_nmtiItem = null;
                    // Maps each grid row index i to RowCallIndex(i), so the dialog can relate the
                    // displayed rows to the project's reference IDs.
                    var visibleRowsToRefIDs = new int[CurrentGrid.Rows.Count];
                    for (int i = 0; i < visibleRowsToRefIDs.Length; i ++) visibleRowsToRefIDs[i] = RowCallIndex(i);

                    // The project and protocol are built for dgModel only when it is the current
                    // grid.
                    var prj = CreateLornetroProject(false, false, dgModel == CurrentGrid, false, true);
                    prj.ParamStudioProtocol = GetProtocol(false, false, dgModel == CurrentGrid, false);
                    dlg.SetPrjInfo(prj, 0, visibleRowsToRefIDs, -1);

                    if (DialogResult.OK != dlg.ShowDialog(this)) return;
                    dlg_RedrawGraph(dlg);
                }
            }
            catch(Exception ex) {}     
        }

        private void mniGridsUncheckedParamsVisible_CheckedChanged(object sender, EventArgs e)
        {
            UncheckedParamsVisibleCheckedChanged(mniGridsUncheckedParamsVisible.Checked);
        }

        /// <summary>
        /// Every column whose track has equal minimum and maximum is unchecked. For example, a
        /// column whose values are all 3.0 has min = max = 3.0.
        /// </summary>
        private void mniGridsUncheckConstants_Click(object sender, EventArgs e)
        {
            var colChecked = new Dictionary<DataGridViewColumn, bool>();
            var trackMap = GetTracks(true);
            // Each such track's tag is the grid column it belongs to, and only those columns are
            // passed, so the other columns keep their state.
            foreach (var track in trackMap) if (track.Minimum == track.Maximum) colChecked.Add((DataGridViewColumn)track.Tag, false);
            HeaderCheckListBoxes(colChecked);
        }
        #endregion

        private void grids_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            var grd = (DataGridView)sender;
            // Only Insert and Delete with no modifier keys act. Delete follows the same path as
            // the context menu item, and so does Insert.
            if (e.Modifiers == 0)
            {
                switch (e.KeyCode)
                {
                    case Keys.Insert:
                        InsertRow(CurrentGrid);
                        UpdateGuiOnBaseDataChanged(false);
                        break;
                    case Keys.Delete:
                        UpdateGuiOnBaseDataChanged(DeleteSelectedRows(CurrentGrid) && CurrentGrid == dgModel);
                        break;
                }
                
            }
        }

        private void grids_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var csr = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                var grd = (DataGridView)sender;
                // Only clicks in the row-check column of a grid that has rows act. The row is set
                // to the opposite of the check cell's current formatted value.
                if (grd.Rows.Count == 0) return;
                if (colChecked.Index != e.ColumnIndex) return;
                CheckRow(grd.CurrentRow, !Convert.ToBoolean(grd.CurrentCell.FormattedValue));
                // The base data is reported as changed only when the toggled grid is dgModel.
                UpdateGuiOnBaseDataChanged(CurrentGrid == dgModel);
            }
            catch (Exception) { }
            finally { Cursor = csr; }
        }

        private void grids_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var grid = (DataGridView)sender;
            // The row-check column is excluded because its changes go through
            // grids_CellContentClick. The value before editing is kept for grids_CellEndEdit.
            if (colChecked.Index == e.ColumnIndex) return;
            var row = grid.Rows[e.RowIndex];
            _cellBeginEditValue = row.Cells[e.ColumnIndex].Value;
        }

        private void grids_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            var grid = (DataGridView)sender;
            if (colChecked.Index == e.ColumnIndex) return;
            var row = grid.Rows[e.RowIndex];
            var objval = row.Cells[e.ColumnIndex].Value;
            // The check is a reference comparison of the two cell values. When the cell still
            // holds the very same object, nothing is done.
            if (objval == _cellBeginEditValue) return;
            // Non-double input is parsed as text in the current culture. Text that fails to parse,
            // such as "abc", brings up an error message and puts back the value saved in
            // grids_CellBeginEdit. Text that parses, such as "2.5", is stored as the double 2.5.
            if (!(objval is double))
            {
                double val; 
                if (objval == null || !double.TryParse(objval.ToString(), out val))
                {
                    MessageBox.Show(this, nmMUI.nmMUISupport.Approximator.frmMain_CellEndEdit_InvalidValue_Msg, 
                                          nmMUI.nmMUISupport.Approximator.frmMain_CellEndEdit_InvalidValue_Caption, 
                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = _cellBeginEditValue;
                    return;
                }
                grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;
            }
            //--- Данные в ячейке изменены ---//
            if (!IsRowChecked(row)) return;

            // Data in an unchecked row takes no part in the results, so recomputation happens only
            // for checked rows. The wait cursor is restored in `finally`.
            var csr = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                
                UpdateGraph(false);
                // The first argument is true only for edits in dgModel.
                InterpolateInternal(grid == dgModel, null, true, true);
                UpdateTracksMinMax(false);
                GraphTracksUpdate();
                ResetInterpolationLineStyleInternal();
            }
            finally { Cursor = csr; }
        }

        private void grids_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            OnGridsColumnWidthChangedHandler(e.Column);
        }

        private void grids_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Row changes are ignored while the suppression flag is set, and until the header
            // checkboxes have been created.
            if (_noHandled_rowEnter) return;
            if (!_CreateColHeaderCheckboxes_Finished) return;
            try
            {
                onCurrentRowChanged((DataGridView)sender, e.RowIndex);
            }
            catch (Exception) { }
        }

        private void grids_Resize(object sender, EventArgs e)
        {
            // Header checkboxes and tracks are repositioned only once the row-check header box
            // exists and dgModel is enabled.
            if (HeaderCheckBox(colChecked.Name) == null) return;
            if (!dgModel.Enabled) return;
            UpdateHeaderCheckboxesAndTracks();
        }

        private void grids_Scroll(object sender, ScrollEventArgs e)
        {
            // Only horizontal scrolling moves the columns, and with them the header checkboxes and
            // tracks. Vertical scrolling is ignored.
            if (ScrollOrientation.HorizontalScroll != e.ScrollOrientation) return;
            UpdateHeaderCheckboxesAndTracks();
            switch (e.Type)
            {
                case ScrollEventType.SmallDecrement: //Незначительное перемещение к началу
                    break;
                case ScrollEventType.SmallIncrement: //Незначительное перемещение в конец
                    break;
                case ScrollEventType.LargeDecrement: //значительное смещение к началу
                    break;
                case ScrollEventType.LargeIncrement: //значительное смещение в конец
                    break;
                case ScrollEventType.ThumbPosition: //Прокрутка контента указанному в thumb position
                    break;
                case ScrollEventType.ThumbTrack: //Пользователь перетаскивает ползунок
                    break;
                case ScrollEventType.First: //Прокрутка в начало
                    break;
                case ScrollEventType.Last: //Прокрутка вконец
                    break;
                case ScrollEventType.EndScroll: //Конец прокрутки
                    break;
            }
            // Once the header checkboxes and tracks have been repositioned, the track graphs are
            // updated through the deferred call.
            GraphTracksUpdateDeffered();
        }

        private void grids_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Clicking anywhere in the grid commits an open header editor, in the same way as
                // losing focus.
                if (_dfColHeaderEditor != null)
                {
                    _dfColHeaderEditor_LostFocus(_dfColHeaderEditor, new EventArgs());
                }
                // A click on the row header has column index -1. The indexer then throws, and the
                // catch leaves `_curCol` as it was.
                _curCol = ((DataGridView)sender).Columns[e.ColumnIndex];
            }
            catch (Exception) { }
        }

        private void grds_ColumnHeadersHeightChanged(object sender, EventArgs e)
        {
            var grd = (DataGridView)sender;
            // The header height is kept at 5 or more. For example, a height of 3 is raised to 5.
            if (grd.ColumnHeadersHeight <= 4) grd.ColumnHeadersHeight = 5;
        }

        #endregion

        #region ChartUintCtl
        private void chartUnion_SelectedChanged(object sender, EventArgs e)
        {
            // The selected chart's settings are loaded into the shared controls. Freeze flags are
            // set while this happens so that the controls' change handlers do not write the values
            // back.
            if (chartUnion.Selected == null) return;
            var oldMode = ChartMode;
            var settings = chartUnion.Selected.Settings;
            var oldFreeze = _freezeChartSettingsControlsEvents;
            _freezeChartSettingsControlsEvents = true;
            try
            {
                // The combo boxes' suppression flag is restored right after both axis indices are
                // set. The chart-settings freeze stays on until after the mode and history count
                // are applied.
                var oldSUCOI = _no_update_on_cmbParam_SelectedIndexChanged;
                _no_update_on_cmbParam_SelectedIndexChanged = true;
                cmbParamX_SelectedGlobalParamIndex = settings.ParamIndexX;
                cmbParamY_SelectedGlobalParamIndex = settings.ParamIndexY;
                _no_update_on_cmbParam_SelectedIndexChanged = oldSUCOI;
                SetCmbSelectedIndex(cmbAutoAxises, (int)AutoAxisesMode);
                // The mode and history count are assigned only when they differ, which avoids
                // extra change events.
                if (oldMode != settings.InterpolationLineStyle) ChartMode = settings.InterpolationLineStyle; 
                if (nudHistoryLineAmount.Value != settings.HistoryLineAmount) nudHistoryLineAmount.Value = chartUnion.Selected.Settings.HistoryLineAmount;
            }
            catch (Exception) { }
            _freezeChartSettingsControlsEvents = oldFreeze;
            ResetInterpolationLineStyle();
        }

        private void chartUnion_HitTestOnClick(object sender, HitTestResult hti)
        {
            var chart = chartUnion.Selected;
            if (chart == null) return;
            lornetroChartCtl.HitTestPoint hitTestPoint = null;
            var grid = CurrentGrid;
            var hitPoints = chart.HitTestPoints();
            if (hitPoints.Count == 0) return;
            // The hit points are searched from the end. The last one that is not on an extrema
            // series is used, so clicks on extrema markers never select a row.
            for (int i = hitPoints.Count - 1; i >= 0; i--)
            {
                if (!IsExtremaSeries(hitPoints[i].Series))
                {
                    hitTestPoint = hitPoints[i];
                    break;
                }
            }
            if (hitTestPoint == null) return;
            // For dgModel, the hit is replaced by the base series point at the chart's base point
            // index. When that index is negative, nothing changes.
            if (grid == dgModel)
            {
                var ptIndex = chart.HitTestBasePointIndex();
                if (ptIndex < 0) return;
                hitTestPoint = new lornetroChartCtl.HitTestPoint(chart.BaseSeries, ptIndex);
            }
            try
            {
                // The chart point is mapped to a grid row number. An out-of-range row is caught,
                // and the current row stays unchanged.
                var rn  = RowNumberFromChartPoint(hitTestPoint.Series, hitTestPoint.Index);
                CurrentRow = CurrentGrid.Rows[rn];
            }
            catch (Exception) { }
        }

        #endregion
    }
}
