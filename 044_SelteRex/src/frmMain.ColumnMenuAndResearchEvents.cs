/*
 * Handles column header editing, column deletion, chart point styles, language choice, bottom tool
 * strip hints and the results of extrema and Pareto research for the main form. Most handlers
 * change dgModel and make the same change in dgParametric. The two grids keep matching columns at
 * the same index and name, so a rename or removal must touch both. After a change they refresh the
 * parameter combo boxes and the charts through UpdateGraph and DrawInterpolatedData. Research
 * callbacks turn algorithm result points into input parameter rows with CreateTracksMap and
 * AddAlgResCalcPointsToInParamsList, ask a Yes/No/Cancel question, then store the results and hand
 * the rows to the parametric grid. Shared state includes _curCol, the column that menu commands
 * act on, and _waiting, which blocks re-entry into the settings dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;
using nmGraphs;
using static nmMUI.nmMUISupport;
using nmMUISupport = nmMUI.nmMUISupport;
using nmOptimizerLib;
using nmParamStudies;
using nmWinControls;
using static CalraTo.SelteRexModel;
using static CalraTo.SelteRexModel.Algorithms;
using nmProjInfo;
using static SelteRex.lornetroResearchExtremaCtl;
using CalraTo;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        #region Editors
        /// <summary>
        /// Commits the text of the floating header editor as the new caption of _curCol, but only
        /// when the text is not blank, differs from the current caption and no other column of the
        /// current grid already uses it. A duplicate caption shows a message and keeps the old
        /// caption. In every case the editor is then detached and disposed.
        /// </summary>
        void _dfColHeaderEditor_LostFocus(object sender, EventArgs e)
        {
            // The field is set to null before the editor is removed, so any later call that
            // arrives during or after removal returns here instead of repeating the work.
            if (_dfColHeaderEditor == null)
            {
                return;
            }

            bool canceled = false;

            string ss = _dfColHeaderEditor.Text;

            if (!string.IsNullOrWhiteSpace(ss) && _curCol != null && _curCol.HeaderText != ss)
            {
                // Comparing Name skips the edited column itself, so only a different column with
                // the same caption blocks the rename.
                foreach (DataGridViewColumn c in CurrentGrid.Columns)
                {
                    if (c.Name != _curCol.Name && c.HeaderText == ss)
                    {
                        nmMessageBox.Show(nmMUISupport.Approximator.frmMain_dfColHeaderEditor_LostFocus_Msg);
                        canceled = true;
                        break;
                    }
                }
                if (!canceled)
                {
                    // Approximation columns tied to an output parameter have captions built from
                    // the algorithm's short name plus the parameter caption. They are re-captioned
                    // with the new text ss in both grids.
                    if (IsOutParamCol(_curCol, true))
                    {
                        List<DataGridViewColumn> cols = ParamApproximationCols(_curCol, false);

                        foreach (DataGridViewColumn c in cols)
                        {
                            // Info can yield null. Columns without info, and columns whose info
                            // has no algorithm, are left unchanged.
                            Algorithm alg = DataGridViewColumnEx.Info(c) == null ? null : DataGridViewColumnEx.Info(c).Algorithm;

                            if (alg != null)
                            {
                                // The parametric column is found by the same name as the column in
                                // the current grid, which relies on both grids sharing column
                                // names.
                                DataGridViewColumn cmp = dgParametric.Columns[c.Name];
                                cmp.HeaderText = c.HeaderText = string.Format(nmMUISupport.Approximator.frmMain_dgParams_ApprCol_Caption,
                                                                              AlgNameShortFromFull(alg.Name), ss);
                                SetApprColCaption(c);
                            }
                        }
                    }
                    // The chained assignment gives the matching columns of dgParametric and
                    // dgModel the same new caption.
                    string
                        xx = (dgParametric.Columns[_curCol.Name].HeaderText = dgModel.Columns[_curCol.Name].HeaderText = ss);

                    // The X and Y parameter combo boxes get their drop-down width recomputed and
                    // are repainted. The graph and interpolated data are then redrawn so the new
                    // caption shows everywhere.
                    UpdateParamComboBoxDropDownWidth(cmbParamX);
                    UpdateParamComboBoxDropDownWidth(cmbParamY);
                    cmbParamX.Refresh();
                    cmbParamY.Refresh();
                    UpdateGraph(false);
                    DrawInterpolatedData(false, false);
                }
            }
            // This cleanup runs whether the rename was committed, rejected or skipped. Errors
            // while detaching or disposing the editor are ignored.
            try
            {
                TextBox c = _dfColHeaderEditor;
                _dfColHeaderEditor = null;
                c.Parent.Controls.Remove(c);
                c.Hide();
                c.Dispose();
            }
            catch (Exception)
            {
            }
        }
        #endregion Editors

        /// <summary>
        /// Applies the new history line count to every chart in chartUnion. The decimal value of
        /// the numeric control is truncated to int.
        /// </summary>
        void nudHistoryLineAmount_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (lornetroChartCtl c in chartUnion.Charts)
                {
                    c.Settings.HistoryLineAmount = (int)nudHistoryLineAmount.Value;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reuses the grids filter menu handler, passing the current grid as the sender.
        /// </summary>
        void tsFilter_Click(object sender, EventArgs e)
        {
            mniGridsFilters_Click(CurrentGrid, EventArgs.Empty);
        }

        /// <summary>
        /// Opens the settings dialog prefilled with the algorithm visibility list and the point
        /// styles of the selected chart. On OK it applies the chosen styles and visibility to all
        /// charts, redraws them, and, if asked, saves the project to DefaultSettingsPath.
        /// </summary>
        void tsSaveSettingsAsDefault_Click(object sender, EventArgs e)
        {
            // While _waiting is set, a second call returns at once. The earlier value is restored
            // in finally, so the flag is released on OK, on cancel and on an exception.
            if (_waiting)
            {
                return;
            }

            bool 
                old = _waiting;

            _waiting = true;
            try
            {
                // d maps each available algorithm control object to its visibility. The same
                // dictionary is later updated from the dialog items by their Tag and passed to
                // ResetVisibleAlgCtls, so the item tags must be the same objects as these keys.
                Dictionary<object, bool> d = AvailableAlgCtlsList();
                _dlgSettings.Groups = AvailableAlgCtlsGroups(d);
                // Only the selected chart seeds the dialog. Three point groups are copied from it:
                // general, selected and Pareto.
                lornetroChartCtl cc = chartUnion.Selected;

                _dlgSettings.GeneralPointsBorderColor = cc.Settings.BasePointsProps.General.BorderColor;
                _dlgSettings.GeneralPointsBorderWidth = cc.Settings.BasePointsProps.General.BorderWidth;
                _dlgSettings.GeneralPointsColor = cc.Settings.BasePointsProps.General.Color;
                _dlgSettings.GeneralPointsSize = cc.Settings.BasePointsProps.General.Size;
                _dlgSettings.GeneralPointsStyle = cc.Settings.BasePointsProps.General.Style;

                _dlgSettings.SelectedPointBorderColor = cc.Settings.BasePointsProps.Selected.BorderColor;
                _dlgSettings.SelectedPointBorderWidth = cc.Settings.BasePointsProps.Selected.BorderWidth;
                _dlgSettings.SelectedPointColor = cc.Settings.BasePointsProps.Selected.Color;
                _dlgSettings.SelectedPointSize = cc.Settings.BasePointsProps.Selected.Size;
                _dlgSettings.SelectedPointStyle = cc.Settings.BasePointsProps.Selected.Style;

                _dlgSettings.ParetoPointBorderColor = cc.Settings.BasePointsProps.Pareto.BorderColor;
                _dlgSettings.ParetoPointBorderWidth = cc.Settings.BasePointsProps.Pareto.BorderWidth;
                _dlgSettings.ParetoPointColor = cc.Settings.BasePointsProps.Pareto.Color;
                _dlgSettings.ParetoPointSize = cc.Settings.BasePointsProps.Pareto.Size;
                _dlgSettings.ParetoPointStyle = cc.Settings.BasePointsProps.Pareto.Style;

                DialogResult dr = _dlgSettings.ShowDialog(this);
                // StartPosition becomes Manual after the first showing, so later showings use the
                // dialog's own Location instead of the default placement.
                _dlgSettings.StartPosition = FormStartPosition.Manual;

                // Cancel leaves every chart unchanged, and finally still restores _waiting.
                if (DialogResult.OK != dr)
                {
                    return;
                }

                foreach (iosoCheckListCtl.Group.Item ii in _dlgSettings.Items)
                {
                    d[ii.Tag] = ii.Checked;
                }

                ResetVisibleAlgCtls(d);

                foreach (lornetroChartCtl c in chartUnion.Charts)
                {
                    // General point values are written both to the base series markers and to the
                    // chart settings, so the visible series changes at once. Selected and Pareto
                    // values go only into the settings and are followed by
                    // UpdateSelectedPointDrawStyle.
                    Series s = BaseSeries(c);

                    s.MarkerBorderColor = c.Settings.BasePointsProps.General.BorderColor = _dlgSettings.GeneralPointsBorderColor;
                    s.MarkerBorderWidth = c.Settings.BasePointsProps.General.BorderWidth = _dlgSettings.GeneralPointsBorderWidth;
                    s.MarkerColor = c.Settings.BasePointsProps.General.Color = _dlgSettings.GeneralPointsColor;
                    s.MarkerSize = c.Settings.BasePointsProps.General.Size = _dlgSettings.GeneralPointsSize;
                    s.MarkerStyle = c.Settings.BasePointsProps.General.Style = _dlgSettings.GeneralPointsStyle;
                    c.UpdateGeneralPointsDrawStyle();
                    
                    c.Settings.BasePointsProps.Selected.BorderColor = _dlgSettings.SelectedPointBorderColor;
                    c.Settings.BasePointsProps.Selected.BorderWidth = _dlgSettings.SelectedPointBorderWidth;
                    c.Settings.BasePointsProps.Selected.Color = _dlgSettings.SelectedPointColor;
                    c.Settings.BasePointsProps.Selected.Size = _dlgSettings.SelectedPointSize;
                    c.Settings.BasePointsProps.Selected.Style = _dlgSettings.SelectedPointStyle;

                    c.Settings.BasePointsProps.Pareto.BorderColor = _dlgSettings.ParetoPointBorderColor;
                    c.Settings.BasePointsProps.Pareto.BorderWidth = _dlgSettings.ParetoPointBorderWidth;
                    c.Settings.BasePointsProps.Pareto.Color = _dlgSettings.ParetoPointColor;
                    c.Settings.BasePointsProps.Pareto.Size = _dlgSettings.ParetoPointSize;
                    c.Settings.BasePointsProps.Pareto.Style = _dlgSettings.ParetoPointStyle;

                    c.UpdateSelectedPointDrawStyle();
                }
                UpdateGraph(false);
                DrawInterpolatedData(false, false);

                // Saving runs after the charts have been updated, so the stored defaults include
                // the new styles.
                if (_dlgSettings.SaveAsDefault)
                {
                    SaveApprProject(DefaultSettingsPath, null);
                }

                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                _waiting = old;
            }
        }

        /// <summary>
        /// Deletes _curCol, an input or output parameter column, from both grids. It also removes
        /// the column's track and header check box and, for an output column, the approximation
        /// columns and the algorithm entry tied to it. The columns that follow are then renumbered
        /// so names and ParamIndex values stay contiguous.
        /// </summary>
        void mniGridsDeleteCol_Click(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            // Only a call whose sender is dgModel goes on.
            if (grid != dgModel)
            {
                return;
            }

            DataGridViewColumn dgvcol = _curCol;

            if (!IsInParamCol(dgvcol) && !IsOutParamCol(dgvcol, true))
            {
                return;
            }
            bool isInParam = IsInParamCol(dgvcol);
            bool isChecked = IsColChecked(dgvcol);

            // A checked column is refused with a warning when n, the count of its kind from the
            // given flags, is 1, so at least one such parameter always remains.
            if (isChecked)
            {
                int 
                    n = isInParam ? GetInParamColsCount(true, false) : GetOutParamColsCount(true, false, true);

                if (n == 1)
                {
                    nmMessageBox.ShowWarning(nmMUISupport.Approximator.DeleteColumnLastCheckedParameterDenial);
                    return;
                }
            }

            if (!isInParam)
            {
                // Each algorithm control's Name is the postfix of the approximation column it
                // produces for this output parameter. That column is removed from each grid in
                // which it exists.
                List<iosoCheckCtl> lst = AlgorithmsControls(false, false);

                foreach (iosoCheckCtl c in lst)
                {
                    Algorithm alg = (Algorithm)c.Tag;
                    string
                        s = c.Name;
                    string
                        colname = ColParamName(iosoDataGridViewColumnType.OutputApproximation, DataGridViewColumnEx.Info(dgvcol).ParamIndex, s);
                    DataGridViewColumn
                        deleting = dgModel.Columns[colname];

                    if (deleting != null)
                    {
                        dgModel.Columns.RemoveAt(deleting.Index);
                    }

                    DataGridViewColumn
                        deletingParametric = dgParametric.Columns[colname];
                    if (deletingParametric != null)
                    {
                        dgParametric.Columns.RemoveAt(deletingParametric.Index);
                    }
                }
                // The algorithm list is indexed by output parameter index. Removing this entry
                // keeps later entries aligned with the columns renumbered below.
                _model.AlgorithmList.RemoveAt(ParamIndex(dgvcol));
            }


            // The track and header check box are found through the column, so they are removed
            // while it is still in the grid. Its index is read before removal, because both grids
            // drop the column at that same position.
            pnlTracks.Controls.Remove(GetTrack(dgvcol));
            CurrentGrid.Controls.Remove(HeaderCheckBox(dgvcol.Name));
            int delIdx = dgvcol.Index;
            dgModel.Columns.RemoveAt(delIdx);
            dgParametric.Columns.RemoveAt(delIdx);

            int n0 = GetFixedColsCount(), idx = delIdx;

            // Columns after the deleted one have shifted left by one. The loop walks both grids in
            // parallel from delIdx.
            for (int i = idx; i < dgModel.Columns.Count; i++)
            {
                DataGridViewColumn
                    col0 = dgModel.Columns[i],
                    col1 = dgParametric.Columns[i];

                // When an input column is deleted, the walk stops at the first column that is not
                // an input column.
                if (isInParam)
                {
                    if (!IsInParamCol(col0))
                    {
                        break;
                    }
                }
                else if (!IsOutParamCol(col0, true))
                {
                    // When an output column is deleted, columns that are neither output nor
                    // approximation columns are skipped. Approximation columns get ParamIndex
                    // lowered by one in both grids and are renamed with their own postfix kept;
                    // for example, index 3 becomes 2.
                    if (!IsApproximationCol(col0))
                    {
                        continue;
                    }
                    iosoDataGridViewColumnInfo cx0 = DataGridViewColumnEx.Info(col1);
                    iosoDataGridViewColumnInfo cex0 = DataGridViewColumnEx.Info(col0);
                    int 
                        ix = --cex0.ParamIndex;
                    
                    cx0.ParamIndex = ix;

                    col0.Name = col1.Name = ColParamName(DataGridViewColumnEx.Info(col0).ColType, DataGridViewColumnEx.Info(col0).ParamIndex,
                                                                            PostfixFromApprCol(col0.Name));
                    continue;
                }
                // The new name uses the index lowered by one. The header check box still carries
                // the old name, with index ix1 + 1, so it is found under that name and then
                // renamed. For example, a column with index 4 takes the index-3 name, and its
                // check box name goes from the index-4 name to the index-3 name.
                int 
                    ix1 = ParamIndex(col0) - 1;
                string
                    name = ColParamName(DataGridViewColumnEx.Info(col0).ColType, ix1, null),
                    chkname = ColParamName(DataGridViewColumnEx.Info(col0).ColType, ix1 + 1, null);
                if (isInParam)
                {
                    // Tracks are renamed only for input columns, and GetTrack is given the grid
                    // position i.
                    GetTrack(i).Name = GetTrackName(name);
                }                
                HeaderCheckBox(chkname).Name = HeaderCheckBoxName(name);

                col1.Name = col0.Name = name;

                int val;

                iosoDataGridViewColumnInfo cx1 = DataGridViewColumnEx.Info(col1);

                // The same lowered index is written into the column info of both grids.
                cx1.ParamIndex = val = DataGridViewColumnEx.Info(col0).ParamIndex = ix1;
            }

            // With the names settled, the dependent UI is rebuilt: check boxes and tracks, project
            // data, parameter combo boxes and the graph.
            UpdateHeaderCheckboxesAndTracks();
            InitLornetroActiveProject();
            UpdateParamComboBoxes(0, GetInParamColsCount(false, false));
            UpdateGraph(false);

            // A checked column took part in the current approximation, so results are refreshed.
            // An input deletion, or ctlAlgRbfVector being checked, triggers a new Interpolate;
            // otherwise the existing data are only redrawn.
            if (isChecked)
            {
                if (isInParam || ctlAlgRbfVector.Checked)
                {
                    Interpolate(false);
                }
                else
                {
                    DrawInterpolatedDataInvoke(false, false);
                }
            }
            UpdateCheckBoxColumnState();
            UpdateStatusBarLinesCount();
            ResetColFormats(dgModel);
            // The current column becomes the one now at the deleted index, or the previous one
            // when the deleted column was last.
            _curCol = CurrentGrid.Columns[delIdx < CurrentGrid.Columns.Count ? delIdx : delIdx - 1];
            // The model grid is disabled once only fixed columns remain.
            dgModel.Enabled = dgModel.ColumnCount > GetFixedColsCount();
        }

        /// <summary>
        /// Opens the power dialog only for approximation columns whose algorithm is a
        /// BarycentricBase. The instance passed is looked up in _model.AlgorithmList by the
        /// column's ParamIndex and algorithm name, not the one stored in the column info.
        /// </summary>
        void mniGridsToPow_Click(object sender, EventArgs e)
        {
            if (_curCol == null || !IsApproximationCol(_curCol))
            {
                return;
            }
            if (!(DataGridViewColumnEx.Info(_curCol).Algorithm is BarycentricBase))
            {
                return;
            }
            BarycentricBase alg0 = (BarycentricBase)DataGridViewColumnEx.Info(_curCol).Algorithm,
                alg1 = (BarycentricBase)((Dictionary<string, Algorithm>)_model.AlgorithmList[DataGridViewColumnEx.Info(_curCol).ParamIndex])
                                                                            [alg0.Name];
            ShowAlgToPowDlg(alg1);
        }

        void mniGridsTest_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Nothing is written until _inited is set, so setting the combo during startup stores no
        /// language. Afterwards, index 0 stores "Russian" and any other index stores "English"
        /// under CurrentLanguage, and a message is shown.
        /// </summary>
        void cmbLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_inited)
            {
                return;
            }

            try
            {
                // The current user's key is opened writable and is created when it does not yet
                // exist.
                RegistryKey m = Registry.CurrentUser.OpenSubKey(Program.csRegKeyApprAppName, true);

                if (m == null)
                {
                    m = Registry.CurrentUser.CreateSubKey(Program.csRegKeyApprAppName);
                }

                string
                    value = 0 == cmbLang.SelectedIndex ? "Russian" : "English";

                m.SetValue("CurrentLanguage", value);
                nmMessageBox.ShowWarning(this, nmMUISupport.Approximator.LangItemClick_Msg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the tooltip text of the bottom strip item or status label under the mouse; any
        /// other sender shows nothing. X is the cursor's X. Y is the strip top minus the text
        /// height plus one sample line height, so the text sits above the strip. For example, top
        /// 500, two 15 px lines: 500 - 30 + 15 = 485.
        /// </summary>
        void toolStripBottom_MouseHover(object sender, EventArgs e)
        {
            string
                s = sender == tsShowGraphics ? nmMUISupport.Approximator.frmMain_tsShowGraphics_ToolTip :
                    sender == tsShowGraphSettings ? nmMUISupport.Approximator.frmMain_tsShowGraphSettings_ToolTip :
                    sender == tsShowAlgorithms ? nmMUISupport.Approximator.frmMain_tsShowAlgorithms_ToolTip :
                    sender == tsShowTracks ? nmMUISupport.Approximator.frmMain_tsShowTracks_ToolTip :
                    sender == tsShowTracks ? nmMUISupport.Approximator.frmMain_tsShowTracks_ToolTip :
                    sender == tsShowVertexDiagrams ? nmMUISupport.Approximator.frmMain_tsShowVertexDiagrams_ToolTip :
                    sender == tsShowGrid ? nmMUISupport.Approximator.frmMain_tsShowGrid_ToolTip :
                    sender == sstStat ? nmMUISupport.Approximator.frmMain_sstStat_ToolTip :
                    null;
            if (s == null)
            {
                return;
            }

            Point
                mp = this.PointToClient(System.Windows.Forms.Cursor.Position),
                tp = PointToClient(toolStripBottom.Parent.PointToScreen(toolStripBottom.Location));

            Size
                sz = TextRenderer.MeasureText("First string test", this.Font),
                ssz = TextRenderer.MeasureText(s, this.Font);

            mp.Y = tp.Y - ssz.Height + sz.Height;
            toolTip.Show(s, this, mp, toolTip.AutoPopDelay);
        }

        void toolStripBottom_MouseLeave(object sender, EventArgs e)
        {
            // Restores the cursor saved on MouseEnter, or the default cursor if none was saved.
            Cursor = null == _sstCursorOld ? Cursors.Default : _sstCursorOld;
            toolTip.Hide(this);
        }

        /// <summary>
        /// Refreshes the statistics dialog; errors are ignored.
        /// </summary>
        void sstStat_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateStatDlg(true, false);
            }
            catch (Exception)
            {
            }
        }

        void toolStripBottom_MouseEnter(object sender, EventArgs e)
        {
            // Saves the current cursor so that MouseLeave can restore it.
            _sstCursorOld = Cursor;
            Cursor = Cursors.Hand;
        }

        void cbxGridColAutoFormat_CheckedChanged(object sender, EventArgs e)
        {
            // The old cursor is put back after the try and catch, so it returns even when
            // reformatting fails.
            System.Windows.Forms.Cursor z = Cursor;
            try
            {
                Cursor = Cursors.WaitCursor;
                ResetColFormats();
            }
            catch (Exception)
            {
            }
            Cursor = z;
        }

        /// <summary>
        /// Turning re-approximation on runs interpolation at once through the tool strip handler.
        /// In both states the enabled state of the tool strips is recalculated.
        /// </summary>
        void cbxReapproximate_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxReapproximate.Checked)
            {
                tsInterpolate_Click(tsInterpolate, EventArgs.Empty);
            }
            ResetToolStripsEnabled();
        }

        void pbResearch_Click(object sender, EventArgs e)
        {
            ShowResearchingDlg();
        }

        /// <summary>
        /// Handles a reset request from the research dialog. Page 0 reloads extrema input data from
        /// dgModel; any other page rebuilds the Pareto protocols. Yes also reinitialises the stored
        /// results of that page and redraws, No keeps them, and Cancel does nothing.
        /// </summary>
        void _dlgResearching_NeedReset(object sender, EventArgs e)
        {
            LocalYesNoCancel(out var yes, out var no, out var cancel);
            DialogResult dr = nmMessageBox.ShowQuestionYesNoCancel(string.Format(nmMUISupport.Approximator.ResearchClear_Msg, yes, no, cancel));

            if (DialogResult.Cancel == dr)
            {
                return;
            }

            if (0 == (int)_dlgResearching.CurrentPage)
            {
                int
                d_out;
                List<Parameter>
                    pm;
                bool
                    retxt;

                GetExtremaInitData(dgModel, out d_out, out pm, out retxt);

                _dlgResearching.SetExtremaData(pm, d_out);
                
                if (DialogResult.Yes == dr)
                {
                    InitExtremaResearchingResults();
                }
            }
            else
            {
                // The parametric protocol ppi is built only when dgParametric is the current grid;
                // otherwise it is null.
                nmProjInfoCls
                    ipi = CreateProjectTaskProtocol(dgModel, false),
                    ppi = dgModel == CurrentGrid ? null : CreateProjectTaskProtocol(dgParametric, false);

                _dlgResearching.SetParetoData(ipi, ppi);

                if (DialogResult.Yes == dr)
                {
                    InitParetoResearchingResults();
                }
            }

            if (DialogResult.Yes == dr)
            {
                DrawInterpolatedData(false, false);
            }
        }

        /// <summary>
        /// Receives extrema found by research. Every minimum and maximum point of every result
        /// becomes an input row, with minima counted in j and maxima in k for the message. Returns
        /// false when no rows result or the user cancels, and true after results are stored and
        /// rows added.
        /// </summary>
        bool _dlgResearching_ResearchedExtrema(object sender, List<AlgResult> result)
        {
            List<List<double>> vals = new List<List<double>>();
            List<double> tm;
            List<int> im;

            // tm and im from CreateTracksMap are passed unchanged to every point conversion.
            CreateTracksMap(out tm, out im);
            int j = 0, k = 0;
            foreach (AlgResult ri in result)
            {
                AddAlgResCalcPointsToInParamsList(vals, tm, im, ri.Min);
                AddAlgResCalcPointsToInParamsList(vals, tm, im, ri.Max);
                j += ri.Min.Count;
                k += ri.Max.Count;
            }
            if (0 == vals.Count)
            {
                nmMessageBox.Show(nmMUISupport.Approximator.ResearchCompletedEmpty_Msg);
                return false;
            }
            LocalYesNoCancel(out var yes, out var no, out var cancel);
            DialogResult dr = nmMessageBox.ShowQuestionYesNoCancel(string.Format(nmMUISupport.Approximator.ResearchCompletedExtrema_Msg,
                                                                                 j, k, yes, no, cancel));
            if (DialogResult.Cancel == dr)
            {
                return false;
            }
            // ExtremaOutParamIndex indexes all output columns, and IndexOf maps that column into
            // the list of selected output columns. For example, with outputs at columns 5, 6 and
            // 7, where 5 and 7 are selected, out_i 2 gives column 7 and slot 1. Each result is
            // stored there under its algorithm name.
            foreach (AlgResult ri in result)
            {
                int
                    out_i = _dlgResearching.ExtremaOutParamIndex,
                    iii = SelectedOutParamColIndexes().IndexOf(OutParamColIndexes(false)[out_i]);
                _extremaResearchingResults[iii][ri.Alg.Name] = ri;
            }
            // dr, either Yes or No at this point, decides how AddResearchingResultToParametric
            // adds the rows.
            AddResearchingResultToParametric(vals, dr);
            return true;
        }

        /// <summary>
        /// Skips changes while _freezeChartSettingsControlsEvents is set. Otherwise only the button
        /// that became checked restyles the lines, so one mode switch restyles once even though
        /// both buttons raise the event.
        /// </summary>
        void rbChartMode_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeChartSettingsControlsEvents)
            {
                return;
            }

            if (((RadioButton)sender).Checked)
            {
                ResetInterpolationLineStyle();
            }
        }

        /// <summary>
        /// Recomputes the approximation columns of dgModel after the error limit changes. With hide
        /// true, rows passing IsRowErrLimited are unchecked and lose their Tag, then the GUI
        /// updates as for changed base data. Errors go to the log.
        /// </summary>
        void UpdateOnErrLimitChanged(bool hide)
        {
            try
            {
                FillApprCols(dgModel);
                if (hide)
                {
                    foreach (DataGridViewRow dgvr in dgModel.Rows)
                    {
                        if (IsRowErrLimited(dgvr))
                        {
                            CheckRow(dgvr, false);
                            dgvr.Tag = null;
                        }
                    }
                    UpdateGuiOnBaseDataChanged(true);
                }
                UpdateStatusBarLinesCount();
            }
            catch (Exception ex)
            {
                AddToLog("UpdateOnErrLimitChanged", ex, true);
            }
        }

        /// <summary>
        /// A change of the limit value only recomputes and keeps rows checked.
        /// </summary>
        void nudErrLimit_ValueChanged(object sender, EventArgs e)
        {
            UpdateOnErrLimitChanged(false);
        }

        /// <summary>
        /// Clicking the show check box also unchecks rows beyond the limit.
        /// </summary>
        void cbxErrLimitShow_Click(object sender, EventArgs e)
        {
            UpdateOnErrLimitChanged(true);
        }

        /// <summary>
        /// Receives Pareto points for algKey and turns them into input rows. Cancel returns false
        /// and stores nothing. Otherwise the points replace any earlier entry for algKey, and the
        /// rows are added to the parametric grid.
        /// </summary>
        bool _dlgResearching_ResearchedPareto(object sender, string algKey, List<nmCalcProtocolPoint> calcPoints)
        {
            List<double>
                tm;
            List<int>
                im;

            CreateTracksMap(out tm, out im);
            List<List<double>>
                vals = new List<List<double>>();

            AddAlgResCalcPointsToInParamsList(vals, tm, im, calcPoints);

            string
                s, ss, sss;
            LocalYesNoCancel(out s, out ss, out sss);

            DialogResult
                dr = nmMessageBox.ShowQuestionYesNoCancel(string.Format(nmMUISupport.Approximator.ResearchCompletedPareto_Msg, calcPoints.Count,
                                                                        s, ss, sss));
            if (DialogResult.Cancel == dr)
            {
                return false;
            }
            _paretoResearchingResults[algKey] = calcPoints;
            AddResearchingResultToParametric(vals, dr);
            return true;
        }

        /// <summary>
        /// Builds a project with one new task whose protocol holds every row of the current grid.
        /// The first output, and the second if there is one, are marked as objective functions.
        /// After dlgParetoListBuildProgress runs, the parametric grid's rows are replaced by the
        /// Pareto points it found.
        /// </summary>
        void ParetoPointsToParametric_Click(object sender, EventArgs e)
        {
            nmProjInfoCls pi0 = null;

            try
            {
                pi0 = CreateLornetroProject(false, false, true, true, false);

                pi0.Type = nmProjDataExchangeType.ProtocolOnly;

                nmTaskInfo t = pi0.CreateNewTask("Task", "");

                pi0.Type = nmProjDataExchangeType.AllData;
                pi0.Tasks.Selected = 0;
                t.OutParams.Item(0).Type = nmOutTaskParamType.ObjectiveFunc;
                if (t.OutParams.Count > 1)
                {
                    t.OutParams.Item(1).Type = nmOutTaskParamType.ObjectiveFunc;
                }
                List<DataGridViewColumn> incolumns, outcolumn;

                CollectColumns(CurrentGrid, false, false, true, true, true, out incolumns, out outcolumn);

                nmProtocolPointCln
                    protocol = GetProtocol(incolumns, outcolumn);

                // CallIndex numbers rows from 1. The Pareto indexes read back below use the same
                // numbering and are turned into list positions with ii - 1.
                for (int i = 0; i < protocol.Count; i++)
                {
                    nmCalcProtocolPoint
                        p = new nmCalcProtocolPoint();

                    p.Protocol = protocol[i];
                    p.TaskRefID = t.ID;
                    p.IterationIndex = 1;
                    p.CallIndex = i + 1;
                    t.CalcProtocol.Add(p);
                }
            }
            catch (Exception)
            {
                // Any failure while building the project ends the handler before the dialog opens.
                return;
            }

            using (dlgParetoListBuildProgress dlg = new dlgParetoListBuildProgress())
            {
                dlg.ProjInfo = pi0;
                bool dr = DialogResult.OK == dlg.ShowDialog(this);
                if (!dr)
                {
                    return;
                }
            }

            // Reports the count of points in the first Pareto storage of the selected task.
            nmMessageBox.Show(string.Format("Найдены {0} точек Парето",
                                            ((List<iosoParetoStorage>)pi0.Tasks.SelectedTask.ParetoDynamicList)[0].Data.Count));
            List<double>
                tm;
            List<int>
                im;

            CreateTracksMap(out tm, out im);

            List<nmCalcProtocolPoint>
                clcp = new List<nmCalcProtocolPoint>();

            foreach (int ii in ((List<iosoParetoStorage>)pi0.Tasks.SelectedTask.ParetoDynamicList)[0].Data)
            {
                clcp.Add(pi0.Tasks.SelectedTask.CalcProtocol[ii - 1]);
            }

            List<List<double>>
                vals = new List<List<double>>();

            AddAlgResCalcPointsToInParamsList(vals, tm, im, clcp);

            // Existing parametric rows are cleared first, so the grid holds only the Pareto
            // points, and the parametric tab is brought forward.
            dgParametric.Rows.Clear();
            if (tabGrids.SelectedTab != pageParametric)
            {
                tabGrids.SelectedTab = pageParametric;
            }
            AppendRowsToParametric(vals);
        }

        /// <summary>
        /// Designer components are disposed only when disposing is true, and then the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
