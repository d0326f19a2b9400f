/*
 * Builds an in-memory parameter project from the model grid's columns and keeps a single filter
 * object shared between that project and the current page's vertex-diagram settings.
 * GraphTracksUpdate gathers column sets, protocol points, filtered row lists, per-column ranges
 * and on-screen column positions from the current grid, then passes them to the vertex-diagram
 * control. Other methods recompute which tool strip buttons, menu items, approximation columns and
 * header checkboxes are enabled or visible, and keep the current grid and current row in step
 * across the grids, the chart and the diagram. LORNETROProjInfo must be assigned before
 * InitFilters runs, and CurrentFilter expects the project filter and the current page filter to be
 * the same object.
 */
using nmProjInfo;
using nmGraphs;
using nmMUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        #region filter
        /// <summary>
        /// The getter logs an assertion when the page settings or the project are missing, or when
        /// the page's vertex-diagram filter is not the same object as the project filter. It
        /// returns CurrentFilterNoAssert. The setter writes one reference into both places, which
        /// keeps that identity.
        /// </summary>
        private nmFilter CurrentFilter
        {
            get
            {
                // The check compares references, not contents, so a page holding a copy of the
                // project filter fails it even when the settings are equal.
                AddToLogAssertIf("CurrentFilter get. Какая-то ошибка в инициализации фильтра или преждевременный вызов. Объекты должны существовать и фильтр верт.диаграммы текущей страницы должен быть тем же объектом, что и фильтр проекта.",
                                CurrentPageSettings == null || LORNETROProjInfo == null || CurrentPageSettings.VertexDiagrams.Filter != LORNETROProjInfo.ParamStudioProtocolFilter);
                return CurrentFilterNoAssert;
            }
            set
            {
                if (LORNETROProjInfo != null && CurrentPageSettings != null)
                {
                    // The chained assignment stores the same instance in the project and in the
                    // page settings, so a later change made through either one is seen by both.
                    LORNETROProjInfo.ParamStudioProtocolFilter = CurrentPageSettings.VertexDiagrams.Filter = value;
                }
                else 
                    AddToLogAssert("CurrentFilter set. Какая-то ошибка в инициализации фильтра или преждевременный вызов. Объекты должны существовать.");
            }
        }
        #endregion
        #region lorneTro_Активный_Проект
        /// <summary>
        /// showUnchecked, showInvisible, showOut, showAppr - определяющие видимость параметров в пректе
        /// если они нулевые, то параметр не заносим в проект
        /// </summary>
        private nmProjInfoCls CreateLornetroProject(bool showUnchecked, bool showInvisible, bool showOut, bool showAppr, bool filtersFromActiveProject = false)
        {
            // The project gets one model with one input file and one output file. Every accepted
            // column becomes a parameter of one of these two files.
            nmProjInfoCls VerticesStudioProject = new nmProjInfoCls();
            nmModelInfo ParamModel = VerticesStudioProject.Models.AddNew();
            nmDataFileInfo InParamFile = ParamModel.InFiles.AddNew();
            nmDataFileInfo OutParamFile = ParamModel.OutFiles.AddNew();
            // k is incremented before the visibility and check tests, so it numbers every
            // non-service column in grid order, including skipped ones. Example: columns
            // [colNumber, colChecked, A (hidden), B] give A k=0 and B k=1 even when A is skipped.
            // k is the index used into CurrentFilter's settings below.
            int k = -1;
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                // Service columns of either grid are neither added nor counted in k.
                if (col == colNumber || col == colNumber2 || col == colChecked || col == colChecked2)
                    continue;

                k = k + 1;
                // Hidden columns are still counted in k but are left out unless showInvisible is
                // set.
                if (!showInvisible && !col.Visible)
                    continue;

                nmFileParamInfo fileParamInfo = null;
                // When showAppr is set, an approximation column skips the checked test and always
                // becomes an output parameter.
                if (showAppr && IsApproximationCol(col))
                {
                    fileParamInfo = new nmFileParamInfo();
                    // IdNew supplies the parameter's ID from the new project itself.
                    fileParamInfo.ID = VerticesStudioProject.IdNew();
                    fileParamInfo.Type = nmFileParamType.ptOut;
                    fileParamInfo.Name = col.HeaderText;
                    fileParamInfo.LinkType = nmFileParamLinkType.ltNone;

                    VerticesStudioProject.AddFileParam(OutParamFile, fileParamInfo);
                }
                else
                {
                    // With showUnchecked off, unchecked input and output columns are skipped
                    // before any parameter is created.
                    if (!showUnchecked && !IsColChecked(col))
                    {
                        continue;
                    }

                    if (IsInParamCol(col))
                    {
                        fileParamInfo = new nmFileParamInfo();
                        fileParamInfo.ID = VerticesStudioProject.IdNew();
                        fileParamInfo.Type = nmFileParamType.ptIn;
                        fileParamInfo.Name = col.HeaderText;
                        fileParamInfo.LinkType = nmFileParamLinkType.ltNone;

                        VerticesStudioProject.AddFileParam(InParamFile, fileParamInfo);
                    }
                    else if (IsOutOrSyntheticParamCol(col))
                    {
                        // With showOut off, fileParamInfo stays null for output and synthetic
                        // columns, so no filter setting is copied for them either.
                        if (showOut)
                        {
                            fileParamInfo = new nmFileParamInfo();
                            fileParamInfo.ID = VerticesStudioProject.IdNew();
                            fileParamInfo.Type = nmFileParamType.ptOut;
                            fileParamInfo.Name = col.HeaderText;
                            fileParamInfo.LinkType = nmFileParamLinkType.ltNone;

                            VerticesStudioProject.AddFileParam(OutParamFile, fileParamInfo);
                        }
                    }
                }

                // A filter setting is appended only for columns that produced a parameter. The new
                // project's filter entries therefore follow the same order as its parameters, each
                // taken from position k of the current filter. This also runs the CurrentFilter
                // assertion once per such column.
                if (filtersFromActiveProject)
                    if (fileParamInfo != null)
                        CurrentFilter.m_FilterSettings[k].CopyTo(VerticesStudioProject.ParamStudioProtocolFilter.m_FilterSettings.AddNew());
            }
            return VerticesStudioProject;
        }
        /// <summary>
        /// Passing true for every flag makes each non-service column a parameter. The project must
        /// be assigned to LORNETROProjInfo first, because the parameterless InitFilters reads it
        /// from there.
        /// </summary>
        private void InitLornetroActiveProject()
        {
            LORNETROProjInfo = CreateLornetroProject(true, true, true, true);
            InitFilters();
        }
        /// <summary>
        /// Replaces the project's filter with a fresh one set to "none" from the project's own
        /// model info, with abnormal points ignored and objective precision off.
        /// </summary>
        private void InitFilters(nmProjInfoCls proj)
        {
            AddToLogAssertIf("InitFilter - ActiveProject is null.", proj == null);
            proj.ParamStudioProtocolFilter = new nmFilter();
            proj.ParamStudioProtocolFilter.InitToNoneByModelInfo(proj);
            proj.ParamStudioProtocolFilter.m_FilterSettings.IgnoreAbnormal = true;
            proj.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision = false;
        }
        /// <summary>
        /// Each page (model and parametric) gets its own copy of the freshly initialized filter.
        /// The project filter is then pointed at the current page's copy, which gives the reference
        /// identity that CurrentFilter checks, while the other page keeps an independent copy.
        /// </summary>
        private void InitFilters()
        {
            nmProjInfoCls proj = LORNETROProjInfo;
            InitFilters(proj);

            PageSettingsModel.VertexDiagrams.Filter = proj.ParamStudioProtocolFilter.CreateCopy();
            PageSettingsParametric.VertexDiagrams.Filter = proj.ParamStudioProtocolFilter.CreateCopy();
            proj.ParamStudioProtocolFilter = CurrentPageSettings.VertexDiagrams.Filter;
        }
        #endregion
        #region Перерисовка_Трека_Вершинных_диаграмм
        /// <summary>
        /// Uses the call index of the grid's current row. The overload below turns it into a
        /// zero-based diagram row.
        /// </summary>
        protected void GraphTracksUpdate()
        {
            GraphTracksUpdate(CurrentRowCallIndex());
        }
        /// <summary>
        /// Returns early while dlg_RedrawGraph_running is set or the diagram panel is hidden. It
        /// clears the diagram (all-null call, row -1) when the grid is empty, when either column
        /// list of the second set is empty, or when the filter or row lists are unavailable.
        /// Otherwise it computes ranges, slot layout and the value array, then calls the drawing
        /// overload.
        /// </summary>
        protected void GraphTracksUpdate(int callIndex)
        {
            if (dlg_RedrawGraph_running)
                return;

            if (!pnlVertexDiagrams.Visible)
            {
                return;
            }

            if (CurrentGrid.Rows.Count == 0)
            {
                GraphTracksUpdate(null, null, null, null, null, null, 0, null, null, -1);
                return;
            }

                                                  
            bool bCheckedOnly = true;
            bool bCheckedColsOnly = true;
            bool bIncludeApprCols = true;
            bool bIncludeUncheckedInParamCols = true;

            bool isGraphTrackApprColsVisible = GraphTrackApprColsVisible;
            
            // The first column set feeds ProtocolVisiblesNoAppr, which supplies the row lists and
            // the track values drawn below.
            CollectColumns
                (CurrentGrid, 
                 bCheckedColsOnly, 
                 bIncludeApprCols,                 
                 bIncludeUncheckedInParamCols,
                 true,
                 true, 
                 out var colCheckeds, out var colVisibles);                      

            // The second set, whose last argument follows the toolbar toggle for approximation
            // columns, feeds ProtocolChecked. That protocol is used only for the min/max ranges.
            CollectColumns
                (CurrentGrid, 
                 bCheckedOnly, 
                 false, 
                 true, 
                 true, 
                 isGraphTrackApprColsVisible, out var outColVisibles, out var inColVisibles);
            if (outColVisibles.Count == 0 || inColVisibles.Count == 0)
            {
                GraphTracksUpdate(null, null, null, null, null, null, 0, null, null, -1);
                return;
            }

            nmProtocolPointCln ProtocolVisiblesNoAppr = GetProtocol(colCheckeds, colVisibles);
            nmProtocolPointCln ProtocolChecked = GetProtocol(outColVisibles, inColVisibles);

            // A null first protocol returns without clearing, so whatever the diagram last showed
            // stays on screen.
            if (ProtocolVisiblesNoAppr == null)
                return;

            // filteredPoints receives every protocol position, and filteredPointsFiltered receives
            // only those inside the filter bounds (see FillRowIndexLists).
            List<int> filteredPoints = new List<int>();
            List<int> filteredPointsFiltered = new List<int>();
            if (CurrentFilterNoAssert == null ||
                !FillRowIndexLists(filteredPoints, filteredPointsFiltered, ProtocolVisiblesNoAppr))
            {
                GraphTracksUpdate(null, null, null, null, null, null, 0, null, null, -1);
                return;
            }                    

            // There is one slot per output and input column of the second set, plus one leading
            // slot. Example: 3 outputs and 2 inputs give 6 slots, and slot 0 is filled from grid
            // column 0 in the loop below.
            int visibleColCount = outColVisibles.Count + inColVisibles.Count + 1;
            double[] arrMin = new double[visibleColCount];
            double[] arrMax = new double[visibleColCount];
            uint[] iArrFilterID = new uint[visibleColCount];

            // Ranges are computed over all row positions in filteredPoints, not the filtered
            // subset, and each slot also gets a filter ID.
            Utils.CalcMinMaxSet(ProtocolChecked, CurrentFilter, outColVisibles, inColVisibles, filteredPoints, ref arrMin, ref arrMax, ref iArrFilterID);

            nmProjInfoHelper.CorrectMinMaxSet(visibleColCount, ref arrMin, ref arrMax);

            int[] iArrColIndex = new int[visibleColCount];
            int[] iArrLefts = new int[visibleColCount];
            int[] iArrWidths = new int[visibleColCount];
            int lastRightColPos = 0;
            int iCol = 0;
            // These counts cover the whole grid rather than the column sets above. fullColCount
            // adds one for the leading slot and bounds the loop.
            int inColCount = GetInParamColsCount(false, false);            
            int outColCount = CountParamCols(iosoDataGridViewColumnType.Output, false, false, true);
            int apprColCount = CountParamCols(iosoDataGridViewColumnType.OutputApproximation, false, false, true);
            int fullColCount = inColCount + outColCount + 1;
            
            DataGridView dgv = CurrentGrid;
            var apprParamIndexes = new List<int>();
            // paramIndex 0 maps to grid column 0. paramIndex p≥1 maps to input parameter p-1 while
            // p-1 < inColCount, otherwise to output parameter p-1-inColCount, looked up by name
            // through ColParamName. Example with 2 inputs, 2 outputs and input 1 hidden: p=1 gives
            // input0, p=2 hits the hidden input1 and advances to p=3 (output0), then the outer
            // loop moves on to p=4 (output1).
            for (int paramIndex = 0; paramIndex < fullColCount; paramIndex++)
            {
                int visibleColIndex = paramIndex - 1;
                DataGridViewColumn col = null;
                if (visibleColIndex < 0)
                {
                    col = dgv.Columns[0];
                }
                else
                {
                    // The body runs at least once, and the visibility test is evaluated after each
                    // pass, so the search repeats until it lands on a visible column.
                    for (bool hasCheckedCol = false;
                         !hasCheckedCol;
                         hasCheckedCol =
                             col != null && col.Visible)
                    {
                        col = null;
                        if (visibleColIndex < inColCount)
                        {
                            col = dgv.Columns[ColParamName(iosoDataGridViewColumnType.Input, visibleColIndex)];
                        }
                        else if (visibleColIndex < fullColCount - 1)
                        {
                            col = dgv.Columns[ColParamName(iosoDataGridViewColumnType.Output, visibleColIndex - inColCount)];
                        }

                        // A name that resolves to no column ends the search. The outer loop then
                        // breaks too, so no later parameter gets a slot.
                        if (col == null)
                            break;

                        if (!col.Visible)
                        {
                            paramIndex++;
                            visibleColIndex++;
                            // Running past the last parameter leaves col null, which also ends the
                            // outer loop.
                            if (paramIndex >= fullColCount)
                            {
                                col = null;
                                break;
                            }
                        }
                    }
                }

                if (col == null)
                    break;

                // The leading slot gets -1, and every other slot gets its grid column index minus
                // 2. Example: grid column 5 becomes 3.
                var colParamIndex = visibleColIndex < 0 ? -1: col.Index - 2;
                // FillColDataArrs fills slot iCol and returns the running right edge, which is
                // carried into the next call.
                lastRightColPos = FillColDataArrs(iArrColIndex, iArrLefts, iArrWidths, 
                                                  lastRightColPos, iCol, colParamIndex, col);
                ++iCol;

                // When the toggle is on and an output column is checked, its approximation columns
                // take the next slots directly after it. Their parameter indexes are collected in
                // apprParamIndexes so the diagram receives them as a separate list.
                if (isGraphTrackApprColsVisible && 
                    IsOutOrSyntheticParamCol(col) && 
                    IsColChecked(col))
                {
                    var lstAppr = ParamApproximationCols(col, true);
                    foreach (var cAppr in lstAppr)
                    {
                        colParamIndex = visibleColIndex < 0 ? -1 : cAppr.Index - 2;
                        apprParamIndexes.Add(colParamIndex);
                        lastRightColPos = FillColDataArrs(iArrColIndex, iArrLefts, iArrWidths,
                                                          lastRightColPos, iCol, colParamIndex, cAppr);
                        ++iCol;
                    }
                }
            }

            double[,] FDataArray = null;
            // Values are taken from the first protocol: one entry per slot, following
            // iArrColIndex, for the rows listed in filteredPoints.
            FDataArray = Utils.FillTrackDataArray(ProtocolVisiblesNoAppr, iArrColIndex, filteredPoints);

            // Call indexes are one-based relative to diagram rows. A negative callIndex falls back
            // to the diagram's current row, reset to 0 when it is outside the grid's rows.
            // callIndex 0 gives -1, and the method returns without drawing.
            int iRowCur = callIndex - 1;
            if (callIndex < 0)
            {
                iRowCur = graphVertexDiagrams.RowCurrent;
                if (iRowCur < 0 || iRowCur >= dgv.Rows.Count)
                    iRowCur = 0;
            }
            if (iRowCur < 0)
                return;

            GraphTracksUpdate
                (iArrColIndex, iArrLefts, iArrWidths, arrMin, arrMax,
                 FDataArray, iRowCur, iArrFilterID, filteredPointsFiltered.ToArray(), 0, 
                 -1, -1, apprParamIndexes.ToArray());
        }

        /// <summary>
        /// Positions slot iCol from the column's display rectangle. Scrolled-out columns report an
        /// empty rectangle, so their position is extrapolated from the previous slot. Any exception
        /// returns -1, and the caller carries that value into the next call as the running edge.
        /// </summary>
        private int FillColDataArrs(int[] iArrColIndex, int[] iArrLefts, int[] iArrWidths, 
                                    int lastRightColPos, int iCol, int paramIndex, DataGridViewColumn col)
        {
            try
            {
                var dgv = CurrentGrid;
                var colRect = dgv.GetColumnDisplayRectangle(col.Index, false);

                // The first two slots (leading column and first parameter) always reset the
                // running edge to 0.
                if (iCol < 2)
                {
                    lastRightColPos = 0;
                }
                else if (lastRightColPos == 0 && 
                    colRect.Left + colRect.Width == 0)
                {
                    lastRightColPos = 0;
                }
                else if (lastRightColPos == 0 && 
                    colRect.Left + colRect.Width > 0)
                {
                    // The first column seen on screen starts the running edge at its right side.
                    lastRightColPos = colRect.Left + colRect.Width;
                }
                else if (lastRightColPos > 0 &&
                         colRect.Left == 0 && colRect.Width == 0)
                {
                    // An off-screen column after on-screen ones is placed past the previous slot.
                    // Example: previous left 300, width 80 and divider 1 give 381.
                    lastRightColPos = iArrLefts[iCol - 1] + col.Width + col.DividerWidth;
                }

                // The left edge uses the displayed left when it is positive, otherwise the running
                // edge. The width uses the displayed width, falls back to the column's own width
                // only when a left edge was found, and otherwise stays 0.
                iArrLefts[iCol] = colRect.Left > 0 ? 
                                  colRect.Left : lastRightColPos; ;
                iArrWidths[iCol] = colRect.Width > 0 ? 
                                  colRect.Width : iArrLefts[iCol] > 0 ? 
                                  col.Width : 0;
                iArrColIndex[iCol] = paramIndex;
                return lastRightColPos;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Keys are RowCallIndex values of every row in the current grid. Dictionary.Add throws
        /// when two rows share a call index.
        /// </summary>
        private Dictionary<int, DataGridViewRow> BuildCallIndexesMap()
        {
            var callIndexesMap = new Dictionary<int, DataGridViewRow>();
            DataGridView dgv = CurrentGrid;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                callIndexesMap.Add(RowCallIndex(row), row);
            }
            return callIndexesMap;
        }
        /// <summary>
        /// Returns while dlg_RedrawGraph_running is set. When there is no active project, or its
        /// first model's first input file has no parameters, it clears the tracks with null
        /// arguments and row -1. Otherwise it draws in blue, passing the same min/max arrays for
        /// both range pairs and taking the grid flag from tsShowGrid.
        /// </summary>
        private void GraphTracksUpdate(int[] iArrColIndex, int[] iArrLefts, int[] iArrWidths, double[] dArrMin, double[] dArrMax, double[,] dValueArr, int iRowCur, uint[] iArrFilterID, int[] filteredPoints, int gradientParamIndex, 
            int inColCount = -1, int outColCount = -1, int[] apprParamIndexes = null)
        {
            if (dlg_RedrawGraph_running)
                return;

            int iColsCount = dValueArr == null ? 0 : dValueArr.GetLength(0);
            List<int> filteredPointsIncluded = null;
                
            // filteredPointsIncluded is a separate copy, so the control receives two distinct
            // arrays that start with the same content.
            if (filteredPoints == null)
                filteredPointsIncluded = null;
            else 
                filteredPointsIncluded = new List<int>(filteredPoints);
            

            if (nmProjInfoCls.ActiveProject == null              || 
                nmProjInfoCls.ActiveProject.Models.Count == 0    || 
                nmProjInfoCls.ActiveProject.Models[0].InFiles.Count == 0 || 
                nmProjInfoCls.ActiveProject.Models[0].InFiles[0].Params.Count == 0)
            {
                graphVertexDiagrams.UpdateTracks(null, null, null, null, null, null, null, null, null, -1, Color.Transparent, null, null, new nmGraph1(), -1, null);
                return;
            }

            Color CurveColor = Color.Blue;
            graphVertexDiagrams.UpdateTracks
                (null, 
                 iArrColIndex, 
                 iArrLefts, 
                 iArrWidths,
                 dArrMin, dArrMax,
                 dArrMin, dArrMax,
                 dValueArr,
                 iRowCur, 
                 CurveColor, 
                 iArrFilterID, filteredPointsIncluded == null ? null : filteredPointsIncluded.ToArray(), filteredPoints, 
                 new nmGraph1(), 
                 gradientParamIndex, null, inColCount, outColCount, tsShowGrid.Checked,
                 apprParamIndexes);
        }

        /// <summary>
        /// Counts visible input columns in grid order and returns the one at the given zero-based
        /// visible position. Example: with visible inputs at grid indexes 3, 5 and 6, index 1
        /// returns column 5. A negative index skips the loop and yields column 0 when the grid has
        /// columns.
        /// </summary>
        private DataGridViewColumn GetInColByVisibleColIndex(DataGridView grid, int visibleInColIndex)
        {
            int colIndex = 0;
            for (; colIndex < grid.Columns.Count && visibleInColIndex >= 0; colIndex++)
            {
                DataGridViewColumn col = grid.Columns[colIndex];
                if (col.Visible && IsInParamCol(col))
                {
                    visibleInColIndex--;
                    if (visibleInColIndex < 0)
                        break;
                }
            }
            // colIndex reaching the column count means fewer visible input columns exist than
            // requested, so the result is null.
            if (colIndex < 0 || colIndex >= grid.Columns.Count)
                return null;

            return grid.Columns[colIndex];
        }
        /// <summary>
        /// Same walk over visible output and synthetic columns. This loop has no guard on a
        /// negative index, so a negative argument returns the first visible output column.
        /// </summary>
        private DataGridViewColumn GetOutColByVisibleColIndex(DataGridView grid, int visibleOutColIndex)
        {
            int colIndex = 0;
            for (; colIndex < grid.Columns.Count; colIndex++)
            {
                DataGridViewColumn col = grid.Columns[colIndex];
                if (col.Visible && IsOutOrSyntheticParamCol(col))
                {
                    visibleOutColIndex--;
                    if (visibleOutColIndex < 0)
                        break;
                }
            }
            if (colIndex < 0 || colIndex >= grid.Columns.Count)
                return null;

            return grid.Columns[colIndex];
        }
        /// <summary>
        /// Builds the protocol through GetProtocol with the given visibility and approximation
        /// options, then fills the lists from it.
        /// </summary>
        private bool FillRowIndexLists(List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, bool useUnvisible, bool withApprCols)
        {
            return FillRowIndexLists(alRowsIndexesNotFiltered, alRowsIndexesFiltered, 
                                     GetProtocol(true, useUnvisible, true, withApprCols));
        }
        /// <summary>
        /// Both lists are cleared first. False is returned when the grid has no rows or the
        /// protocol is null. Otherwise the unfiltered list gets every protocol position 0..Count-1,
        /// and the optional filtered list gets only the positions inside the current filter's
        /// bounds, or all of them when there is no filter. These are protocol positions, not grid
        /// row indexes.
        /// </summary>
        private bool FillRowIndexLists(List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, nmProtocolPointCln protocol)
        {
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();

            DataGridView dgv = CurrentGrid;
            if (dgv.Rows.Count == 0)
                return false;

            if (protocol == null)
                return false;

            nmFilter curFilter = CurrentFilter;
            for (int rowIndex = 0; rowIndex < protocol.Count; rowIndex++)
            {
                alRowsIndexesNotFiltered.Add(rowIndex);

                if (alRowsIndexesFiltered != null)
                    if (curFilter == null || curFilter.IsPntInFilterBound(protocol[rowIndex], 0))
                    {
                        alRowsIndexesFiltered.Add(rowIndex);
                    }
            }
            return true;
        }

        /// <summary>
        /// Returns an empty list until _formLoaded is set, unless ignoreFormLoadedFlag is passed.
        /// The list holds iosoCheckCtl children of pnlAlgorithmsInternal in control order. With
        /// usedOnly, only controls that are both enabled and checked are kept.
        /// </summary>
        List<iosoCheckCtl> AlgorithmsControls(bool usedOnly, bool ignoreFormLoadedFlag = false)
        {
            var algs = new List<iosoCheckCtl>();
            if (!ignoreFormLoadedFlag && !_formLoaded)
                return algs;
            foreach (Control ctl in pnlAlgorithmsInternal.Controls)
            {
                if (ctl is iosoCheckCtl)
                {
                    if (!usedOnly || ctl.Enabled && ((iosoCheckCtl)ctl).Checked)
                        algs.Add((iosoCheckCtl)ctl);
                }
            }
            return algs;
        }

        /// <summary>
        /// The result equals the number of enabled, checked algorithm controls, which is 0 before
        /// the form has loaded.
        /// </summary>
        private int CheckedAlgorithmsCount()
        {
            int iCol = 0;
            List<iosoCheckCtl> ctls = AlgorithmsControls(true);
            foreach (iosoCheckCtl ctl in ctls)
            {
                iCol++;
            }
            return iCol;
        }
        /// <summary>
        /// Enabled states here are computed from dgModel, not CurrentGrid. Model creation and
        /// interpolation need a checked algorithm, a non-empty algorithm list and at least one
        /// model row. The column tools need more columns than the fixed ones.
        /// </summary>
        void ResetToolStripsEnabled()
        {
            int checkedAlgorithms = CheckedAlgorithmsCount();
            tsCreateModel.Enabled = checkedAlgorithms > 0 &&
                                    _model.AlgorithmList.Count > 0 &&
                                    dgModel.RowCount > 0;
            tsInterpolate.Enabled = tsCreateModel.Enabled;

            tsAutoCheckDependencyParams.Enabled =
                tsFilter.Enabled =
                    lblErrLimit.Enabled =
                    lblErrLimitPercent.Enabled =
                    nudErrLimit.Enabled =
                    cbxErrLimitShow.Enabled = dgModel.Columns.Count > GetFixedColsCount();

            // The loop stops at the first unchecked input or output column, so isUncheckedIn ends
            // true exactly when such a column exists.
            bool isUncheckedIn = false;
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                bool boolExpr = (IsOutParamCol(col, true) || IsInParamCol(col)) && !IsColChecked(col);
                isUncheckedIn = boolExpr;
                if (boolExpr)
                    break;
            }

            // Column checking needs the grid toggle on. The unchecked-parameters toggle also needs
            // an unchecked parameter to exist.
            tsCheckColumns.Enabled = tsShowGrid.Checked && 
                                     dgModel.Columns.Count > GetFixedColsCount();
            tsCheckColumns.ToolTipText = tsCheckColumns.Enabled ? nmMUI.nmMUISupport.Approximator.frmMain_tsCheckColumns_ToolTip_Enabled : nmMUI.nmMUISupport.Approximator.frmMain_tsCheckColumns_ToolTip_Disabled;

            tsUncheckedParamsVisible.Enabled = 
                isUncheckedIn && tsCheckColumns.Enabled;
            
            // Graph mode buttons follow tsShowGraphics. The approximation track toggle needs the
            // diagrams shown and at least one visible output column.
            tsGraphMode6.Enabled = tsGraphMode4.Enabled = tsGraphMode3.Enabled = tsGraphMode2.Enabled = 
                tsGraphMode1.Enabled = tsShowGraphics.Checked;

            tsGraphTrackApprCols.Enabled = tsShowVertexDiagrams.Checked && GetVisibleOutParamColsCount(true) > 0;
        }
        /// <summary>
        /// Row and column items follow CurrentGrid. Column delete and rename need _curCol to be an
        /// input or output column. Copy-to-parametric is shown only on the model page, but its
        /// enabled state always follows dgModel's selection.
        /// </summary>
        void ResetMenuItemsEnabled()
        {
            mniGridsDeleteAllRows.Enabled = mniGridsDeleteRow.Enabled =
            mniGridsCheckAllRows.Enabled =
            mniGridsUncheckAllRows.Enabled =
            mniGridsSelectAll.Enabled =
            CurrentGrid.Rows.Count > 0;

            mniGridsInsert.Enabled = mniGridsCheckColumns.Enabled = CurrentGrid.Columns.Count > GetFixedColsCount();

            mniGridsDeleteCol.Enabled = mniGridsRenameHeader.Enabled =
                _curCol != null && (IsInParamCol(_curCol) || IsOutParamCol(_curCol, true));

            mniGridsCopy.Enabled = CurrentGrid.SelectedRows != null && CurrentGrid.SelectedRows.Count > 0;

            mniGridsCopyToParametric.Visible = dgModel == CurrentGrid;
            mniGridsCopyToParametric.Enabled = dgModel.SelectedRows != null && dgModel.SelectedRows.Count > 0;

            // Raising to a power is offered only for an approximation column whose algorithm is
            // Polynomial or PolynomialFit.
            mniGridsToPow.Enabled = _curCol != null && IsApproximationCol(_curCol) && (DataGridViewColumnEx.Info(_curCol).Algorithm is CalraTo.SelteRexModel.Algorithms.Polynomial || DataGridViewColumnEx.Info(_curCol).Algorithm is CalraTo.SelteRexModel.Algorithms.PolynomialFit);
        }

        /// <summary>
        /// Covers every algorithm control, checked or not, so columns of an unchecked algorithm get
        /// hidden. Before the form has loaded, the control list is empty and nothing changes.
        /// </summary>
        void ResetParamApprColsVisible()
        {
			var algs = AlgorithmsControls(false);
			foreach (var alg in algs)
			{
				ResetParamApprColsVisible(alg);
			}
        }
        /// <summary>
        /// An approximation column is visible only when its algorithm control is enabled and
        /// checked and its output column is checked. Header checkboxes and tracks are refreshed
        /// once, and only when at least one column changed.
        /// </summary>
        void ResetParamApprColsVisible(iosoCheckCtl ctl)
        {
            bool needUpdateHeaderCheckbox = false;

            var cAppr = ParamApproximationCols(ctl, false);
            foreach (var colAppr in cAppr)
            {
                var colOutput = OutColByAppr(colAppr);
                bool boolExpr = ctl.Enabled && ctl.Checked && IsColChecked(colOutput);
                if (boolExpr != colAppr.Visible)
                {
                    // The dgParametric column at the same index receives the same value, so the
                    // two grids are kept in step by position.
                    dgParametric.Columns[colAppr.Index].Visible = colAppr.Visible = boolExpr;
                    needUpdateHeaderCheckbox = true;
                }
            }

            if (needUpdateHeaderCheckbox)
                UpdateHeaderCheckboxesAndTracks();
        }

        /// <summary>
        /// Does nothing until header checkboxes exist. Counting stops once both a checked and an
        /// unchecked row have been seen. Mixed rows give Indeterminate, rows with none checked give
        /// Unchecked, and everything else, including an empty grid, gives Checked.
        /// </summary>
        void UpdateCheckBoxColumnState()
        {
            if (!_CreateColHeaderCheckboxes_Finished)
                return;

            int checkedCount = 0, uncheckedCount = 0;
            foreach (DataGridViewRow row in CurrentGrid.Rows)
            {
                if (IsRowChecked(row))
                    checkedCount++;
                else
                    uncheckedCount++;

                if (checkedCount > 0 && uncheckedCount > 0)
                    break;
            }

            CheckBox cbx = HeaderCheckBox(colChecked.Name);
            if (cbx != null)
            {
                // The flag is raised around the programmatic change and its previous value
                // restored, so it keeps the outer value when this runs inside a handler that had
                // already set it.
                bool bSaveState = _cbxColHeader_CheckedChanged_called;
                _cbxColHeader_CheckedChanged_called = true;
                cbx.CheckState = checkedCount > 0 && uncheckedCount > 0 ? CheckState.Indeterminate :
                                                         CurrentGrid.Rows.Count > 0 && checkedCount <= 0 ?
                                                         CheckState.Unchecked : CheckState.Checked;
                _cbxColHeader_CheckedChanged_called = bSaveState;
            }

            UpdateStatusBarLinesCount();
        }

        /// <summary>
        /// true maps to ForcePrepare and false to BaseDataFillered.
        /// </summary>
        void UpdateGuiOnBaseDataChanged(bool forcePrepare)
        {
            UpdateGuiOnBaseDataChanged(forcePrepare ?
                UpdateGuiOnBaseDataChangedModes.ForcePrepare :
                UpdateGuiOnBaseDataChangedModes.BaseDataFillered);
        }
        /// <summary>
        /// The chart is redrawn first. When mode is the enum's zero value, interpolation is
        /// skipped. Otherwise interpolation runs, forcing preparation only for ForcePrepare, and
        /// all collected errors appear in one message box. Track ranges, vertex diagrams, the
        /// header checkbox, the line style and the statistics dialog are then refreshed in that
        /// order.
        /// </summary>
        void UpdateGuiOnBaseDataChanged(UpdateGuiOnBaseDataChangedModes mode)
        {
            UpdateGraph(false);

            if (mode != default(UpdateGuiOnBaseDataChangedModes))
            {
                var exceptions = InterpolateInternal(UpdateGuiOnBaseDataChangedModes.ForcePrepare == mode, null, true, true);
                var msg = CollectInterpolationExceptions(exceptions);
                if (!string.IsNullOrEmpty(msg))
                    MessageBox.Show(this, msg, nmMUI.nmMUISupport.Approximator.frmMain_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            UpdateTracksMinMax(false);

            GraphTracksUpdate();

            UpdateCheckBoxColumnState();

            ResetInterpolationLineStyleInternal();

            UpdateStatDlg(false, false);
        }

        /// <summary>
        /// Unchecks ts when it is checked, unless it is the excluded button, which keeps its state.
        /// </summary>
        private void tsGraphModeUncheckIfNotExcluded(ToolStripButton ts, ToolStripButton tsExcluded)
        {
            if (ts.Checked && ts != tsExcluded)
                ts.Checked = false;
        }
        /// <summary>
        /// A valid index is applied only when it differs from the current one. An out-of-range
        /// index is ignored while _freezeChartSettingsControlsEvents is set, and otherwise selects
        /// item 0 only if nothing is selected. Example: 3 items, current -1, index 5 gives 0;
        /// current 2, index 5 leaves 2.
        /// </summary>
        void SetCmbSelectedIndex(ComboBox cbm, int index)
        {
            if (cbm.SelectedIndex != index)
            {
                if (index < 0 || index >= cbm.Items.Count)
                {
                    if (_freezeChartSettingsControlsEvents)
                        return;

                    if (cbm.SelectedIndex < 0 && cbm.Items.Count > 0)
                        cbm.SelectedIndex = 0;
                }
                else
                    cbm.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Invalid, hidden and unchecked rows are ignored. The chart receives the row's call index
        /// directly, while the diagram receives it minus 1, the same mapping GraphTracksUpdate
        /// uses.
        /// </summary>
        private void onCurrentRowChanged(DataGridView grid, int rowIndex)
        {
            if (rowIndex < 0)
                return;
            if (rowIndex >= grid.Rows.Count)
                return;

            if (!grid.Rows[rowIndex].Visible)
                return;

            if (!IsRowChecked(grid.Rows[rowIndex]))
                return;

            int rowVisiableIndex = RowCallIndex(rowIndex);
            chartUnion.CurrentTagPoint = rowVisiableIndex;// index
            graphVertexDiagrams.RowCurrent = rowVisiableIndex - 1;
        }

        /// <summary>
        /// Returns the zero-based position among visible rows, or -1 for a hidden row. Example:
        /// rows visible, hidden, visible with rowIndex 2 give 1.
        /// </summary>
        int VisibleRowIndex(DataGridView grid, int rowIndex)
        {
            if (!grid.Rows[rowIndex].Visible)
                return -1;

            int visibleIndex = -1;
            for (int i = 0; i <= rowIndex; i++)
            {
                if (grid.Rows[i].Visible)
                    visibleIndex++;
            }
            return visibleIndex;

        }

        /// <summary>
        /// Builds one definition per dgModel input column from its value range, falling back to
        /// 0..100 when CalcColMinMax fails. It keeps a cached list of two arrays, which are
        /// refreshed only when the input columns change.
        /// </summary>
        private List<nmProjInfo.PrmValueDef[]> GetInputParamNameModelAndInitialValue()
        {
            List<nmProjInfo.PrmValueDef> pvdValsDef = new List<nmProjInfo.PrmValueDef>();
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (!IsInParamCol(col))
                    continue;

                double low, upper;
                if (!CalcColMinMax(dgModel, col.Index, out low, out upper))
                {
                    low = 0;
                    upper = 100;
                }

                // A zero-width range is widened. low 0 gives upper 1, low 5 gives upper 5.5, and
                // low -5 gives upper -4.5, because Math.Abs keeps upper above low.
                if (low == upper)
                {
                    upper = 0 == low ? 1 : low + Math.Abs(low * 0.1d);
                }

                var pvd = new PrmValueDef();
                
                pvd.sName = col.HeaderText;
                pvd.sModel = nmMUISupport.Approximator.frmMain_ParamGeneratorModelName;
                pvd.oLowerBound = low;
                pvd.oUpperBound = upper;
                pvd.oPointsCount = 1;
                // With a single point, the step spans the whole range. Example: low 2 and upper 10
                // give step 8.
                pvd.oStep = (upper - low) / (int)pvd.oPointsCount;
                pvd.sFormat = "f";
                pvdValsDef.Add(pvd);
            }

            // A missing cache, or one with fewer than two arrays, is rebuilt as two arrays, each
            // holding its own copies.
            if (_pvdValsDefList == null || _pvdValsDefList.Count < 2)
            {
                _pvdValsDefList = new List<nmProjInfo.PrmValueDef[]>{
                new nmProjInfo.PrmValueDef[pvdValsDef.Count],
                new nmProjInfo.PrmValueDef[pvdValsDef.Count]
                };
                for (int j = 0; j < _pvdValsDefList.Count; j++)
                {
                    for (int i = 0; i < pvdValsDef.Count; i++)
                    {
                        _pvdValsDefList[j][i] = pvdValsDef[i].CreateCopy();
                    }
                }
                return _pvdValsDefList;
            }
            // isNew stays true when a stored array has the same length and names in the same
            // order. Only arrays where it becomes false are replaced with fresh copies, so
            // matching arrays keep their stored values.
            for (int j = 0; j < _pvdValsDefList.Count; j++)
            {
                var newArr = pvdValsDef.ToArray();
                var oldArr = _pvdValsDefList[j];
                bool isNew = true;
                if (oldArr == null)
                {
                    isNew = false;
                }
                else if (oldArr.Length != newArr.Length)
                {
                    isNew = false;
                }
                else
                {
                    for (int i = 0; i < oldArr.Length; i++)
                    {
                        if (newArr[i].sName != oldArr[i].sName)
                        {
                            isNew = false;
                            break;
                        }
                    }
                }

                if (!isNew)
                {
                    _pvdValsDefList[j] = new nmProjInfo.PrmValueDef[pvdValsDef.Count];
                    for (int i = 0; i < pvdValsDef.Count; i++)
                    {
                        _pvdValsDefList[j][i] = pvdValsDef[i].CreateCopy();
                    }
                }
            }


            return _pvdValsDefList;
        }

        /// <summary>
        /// On first read the grid is chosen from the selected tab. The setter can override that
        /// choice, and ResetCurrentGrid picks dgModel for the model page and dgParametric for any
        /// other tab.
        /// </summary>
        private DataGridView CurrentGrid
        {
            get
            {
                if (_currentGrid == null)
                    ResetCurrentGrid();

                return _currentGrid;
            }
            set
            {
                _currentGrid = value;
            }
        }
        void ResetCurrentGrid()
        {
            _currentGrid = tabGrids.SelectedTab == pageModel ? dgModel : dgParametric;
        }

        /// <summary>
        /// Acts only when exactly one track in pnlTracks is unchecked; with none or several it does
        /// nothing. If the track for newParamIndex (offset by the fixed column count) differs in
        /// check state, the two states are swapped. Example: the unchecked track becomes checked
        /// and the new track becomes unchecked, so exactly one track stays unchecked.
        /// </summary>
        void ResetCheckedParams(int newParamIndex)
        {
            lornetroTrackCtl notChecked = null;
            foreach (Control ctl in pnlTracks.Controls)
            {
                if (ctl is lornetroTrackCtl)
                {
                    var track = (lornetroTrackCtl)ctl;
                    if (!track.Checked)
                    {
                        if (notChecked == null)
                            notChecked = track;
                        else
                        {
                            notChecked = null;
                            break;
                        }
                    }
                }
            }
            if (notChecked != null)
            {
                var newTrack = newParamIndex >= 0 ? GetTrack(newParamIndex + GetFixedColsCount()) : null;
                if (newTrack != null && notChecked.Checked != newTrack.Checked)
                {
                    // Track CheckedChanged handling is suppressed during the swap. The finally
                    // block resets the flag to false even if assigning throws.
                    _track_CheckedChanged_Ignore = true;
                    try
                    {
                        bool tmp = notChecked.Checked;
                        notChecked.Checked = newTrack.Checked;
                        newTrack.Checked = tmp;
                    }
                    finally
                    {
                        _track_CheckedChanged_Ignore = false;
                    }
                }
            }
        }

        /// <summary>
        /// null gives false. Otherwise the column matches when its text equals the localized error
        /// header or its Tag is the CalcErrorTag string.
        /// </summary>
        private bool IsCalcErrorColumn(iosoDataGridViewColumn lornetroCol)
        {
            return lornetroCol != null &&
                   (lornetroCol.ToString() == nmMUISupport.Approximator.frmMain_ApprErrorHeader ||
                   (lornetroCol.Tag != null && lornetroCol.Tag is string && CalcErrorTag == (string)lornetroCol.Tag));
        }

        /// <summary>
        /// The SelectedIndexChanged suppression flag is saved and restored around the rewrite of
        /// the second combo. When the first combo has the error item, the second combo is refilled,
        /// the chart switches to BasePoints with auto-axes item 1, and those controls are disabled.
        /// Otherwise the second combo is rebuilt and reset to item 0 only if its last item is not
        /// the error column.
        /// </summary>
        private void cmbParamIfCalcErrrorColumn(ComboBox cmbParam1, ComboBox cmbParam2)
        {
            bool oldNoUpdateOnSelectedIndexChanged = _no_update_on_cmbParam_SelectedIndexChanged;
            _no_update_on_cmbParam_SelectedIndexChanged = true;
            // Controls are enabled up front, so they end enabled unless the error branch disables
            // them.
            cmbAutoAxises.Enabled = nudHistoryLineAmount.Enabled = ChartModeEnabled = true;
            try
            {
                if (IsErrorItemSelected(cmbParam1))
                {
                    cmbParam2.Items.Clear();
                    AddParamsToComboBox(cmbParam2, false);

                    set_cmbParam_SelectedIndex(cmbParam2, true, GetVisibleInParamColsCount());
                    ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
                    SetCmbSelectedIndex(cmbAutoAxises, 1);
                    cmbAutoAxises.Enabled = nudHistoryLineAmount.Enabled = ChartModeEnabled = false;
                }
                else
                {
                    var i = cmbParam2.Items[cmbParam2.Items.Count - 1];
                    if (!IsCalcErrorColumn((iosoDataGridViewColumn)i))
                    {
                        UpdateParamComboBox(cmbParam2);
                        set_cmbParam_SelectedIndex(cmbParam2, false, 0);
                        cmbAutoAxises.Enabled = nudHistoryLineAmount.Enabled = ChartModeEnabled = true;
                    }
                }
            }
            catch (Exception) { }
            // Exceptions inside the try are swallowed, and the flag is restored after the catch in
            // every case.
            _no_update_on_cmbParam_SelectedIndexChanged = oldNoUpdateOnSelectedIndexChanged;
        }        
        #endregion
    }//frmMain

}//nsSelteRex
