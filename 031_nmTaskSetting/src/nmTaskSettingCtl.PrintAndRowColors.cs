/*
 * Part of the task-settings control that builds a printable report of the selected task, recolors
 * rows of the input, output and synthetic parameter grids after each paint from the text in their
 * type columns, and handles a set of grid, tree and checkbox events. Protocol rows can be copied
 * into the task's initial points up to a cap of 350, and initial-point rows can be deleted. Tasks
 * in the tree can be renamed or copied, and algorithm limits can be toggled. Most handlers act on
 * the task returned by GetSelectedTaskFromNode or SelectedTask, together with m_ProjInfo. They
 * report edits through ProjInfoChangedInternal(false) or FireProjInfoChanged. The checkbox
 * handlers read m_bSetAlgorithmSettingsRuning and stop early while it is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmGrid;
using nmProjInfo;
using nmGridProtocol;
using norteNo;
using nmMathParser;
using nmShared;
using nmSharedConst;
using System.IO;
using nmPrintSupport;
using System.Drawing.Printing;
using nmMUI;
using nmWinControls;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : UserControl, IDetailControl
    {
        #region Task Print Report

        /// <summary>
        /// Формирование элемента печати для отчета о текущей задаче
        /// </summary>
        public nmPrintDocument GetTaskSettingInPrintForm()
        {
            // The document is created and named before the task check, so when no task is selected
            // the caller still gets a document, with only its name set.
            nmPrintDocument print_document = new nmPrintDocument();
            print_document.DocumentName = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormDocumentName;

            nmTaskInfo task = GetSelectedTaskFromNode();
            if (task == null)
                return print_document;

            //Если соответствующих вкладок предварительно не было - вкладки нужно создать и наполнить

            TabPage sel = tabMain.SelectedTab;
            // Settings of the visible tab's grid are saved before any other grid is refilled.
            if (sel != null)
                SaveGridSettings(sel);

            // Only grids whose tab is not the selected one are refilled from the task; the
            // selected tab's grid is printed as it stands on screen.
            if (tbpInput != sel)
                FillGridIn(task);
            if (tbpResponse != sel)
                FillGridOut(task);
            if (tbpSynthetic != sel)
                FillGridSynthetic(task);
            if (tbpInitialPoints != sel)
                FillInitialPointGrids(true, false);
            if (tbpAlgorithm != sel)
            {
                SetAlgorithmSettings(task, false);
                SetAlgorithmSignificance(task, false);
            }
            // Items are looked up by string key, and header and body are set through two calls
            // with the same key.
            print_document.TextItems("Project name").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormProjectName;
            print_document.TextItems("Project name").m_sTextBody = m_ProjInfo.Name;
            // The numbered "empty string" items have an empty header and a one-space body and act
            // as blank separator lines; the numbers only keep the keys distinct and do not follow
            // print order (9 and 10 come after 4 and 5).
            print_document.TextItems("empty string 1").m_sHeaderText = "";
            print_document.TextItems("empty string 1").m_sTextBody = " ";
            print_document.TextItems("Project description").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormProjectDescription;
            print_document.TextItems("Project description").m_sTextBody = m_ProjInfo.Description;
            print_document.TextItems("empty string 2").m_sHeaderText = "";
            print_document.TextItems("empty string 2").m_sTextBody = " ";
            print_document.TextItems("Task").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormTask;
            print_document.TextItems("Task").m_sTextBody = task.Name;
            print_document.TextItems("empty string 3").m_sHeaderText = "";
            print_document.TextItems("empty string 3").m_sTextBody = " ";
            print_document.TextItems("Task description").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormTaskDescription;
            print_document.TextItems("Task description").m_sTextBody = task.Description;
            print_document.TextItems("empty string 4").m_sHeaderText = "";
            print_document.TextItems("empty string 4").m_sTextBody = " ";

            print_document.TextItems("Analysis Input Text header").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAnalysisInputTextHeader;
            print_document.TextItems("empty string 9").m_sHeaderText = "";
            print_document.TextItems("empty string 9").m_sTextBody = " ";
            // Each table item prints straight from a grid control, so it shows whatever that grid
            // holds after the refills above; the significance table below is set up the same way.
            PrintedTable pt = print_document.TableItems("Analysis Input Table");
            pt.m_bHAlign = true;
            pt.m_bVAlign = false;
            pt.m_bPrintFixedCol = true;
            pt.m_bPrintFixedRow = true;
            pt.m_pos = PaperOutSequence.PaperOrientation;
            pt.PrintedGrid = grdInput;
            print_document.TextItems("empty string 5").m_sHeaderText = "";
            print_document.TextItems("empty string 5").m_sTextBody = " ";
            print_document.TextItems("Analysis Response Text header").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAnalysisResponseTextHeader;
            print_document.TextItems("empty string 10").m_sHeaderText = "";
            print_document.TextItems("empty string 10").m_sTextBody = " ";
            PrintedTable pt1 = print_document.TableItems("Analysis Response Table");
            pt1.m_bHAlign = true;
            pt1.m_bVAlign = false;
            pt1.m_bPrintFixedCol = true;
            pt1.m_bPrintFixedRow = true;
            pt1.m_pos = PaperOutSequence.PaperOrientation;
            pt1.PrintedGrid = grdOutput;
            print_document.TextItems("empty string 6").m_sHeaderText = "";
            print_document.TextItems("empty string 6").m_sTextBody = " ";
            // The synthetic section, with its header and spacer, is added only when the grid has
            // more than one row; otherwise the report skips straight to "empty string 7".
            if (grdSynthetic.RowCount > 1)
            {
                print_document.TextItems("Syntetic Text header").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormSynteticTextHeader;
                print_document.TextItems("empty string 11").m_sHeaderText = "";
                print_document.TextItems("empty string 11").m_sTextBody = " ";
                PrintedTable pt2 = print_document.TableItems("Syntetic Table");
                pt2.m_bHAlign = true;
                pt2.m_bVAlign = false;
                pt2.m_bPrintFixedCol = true;
                pt2.m_bPrintFixedRow = true;
                pt2.m_pos = PaperOutSequence.PaperOrientation;
                pt2.PrintedGrid = grdSynthetic;
            }
            print_document.TextItems("empty string 7").m_sHeaderText = "";
            print_document.TextItems("empty string 7").m_sTextBody = " ";

            print_document.TextItems("Algorithm").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAlgorithm;
            // Only days, hours and minutes of ExecLimit are shown, each followed by a localized
            // unit label; for example Days 1, Hours 0, Minutes 0 gives "1", day label, "0", hour
            // label, "0", minute label.
            string sMaximumTime = task.ExecLimit.Days.ToString() + nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormDay + task.ExecLimit.Hours.ToString() + nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormHr +
                    task.ExecLimit.Minutes.ToString() + nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormMin;
            // The limits are appended to any body text the "Algorithm" item already has; the first
            // break is "\r\n", the later ones "\r\n " so lines three to five start with a space.
            print_document.TextItems("Algorithm").m_sTextBody = print_document.TextItems("Algorithm").m_sTextBody +
                    nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormMaximumtimeofsolution + sMaximumTime + "\r\n" + nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormMaximumnumberofiterations + task.ExecLimit.Iterations.ToString() + "\r\n " +
                    nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAccuracyofsolution + task.AccuracyOfSolution.ToString() + "\r\n " + nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAccuracyofconstraintsobservation + task.AccuracyOfConstraintsObjective.ToString() +
                    "\r\n " + nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormDesirednumberofParetooptimalpoints + task.ParetoPointNumber.ToString();

            //None-Printed empty string (kind of tuning)
            print_document.TextItems("empty string 8").m_sHeaderText = "";
            print_document.TextItems("empty string 8").m_sTextBody = " ";
            print_document.TextItems("Significance").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormSignificance;
            print_document.TextItems("empty string 12").m_sHeaderText = "";
            print_document.TextItems("empty string 12").m_sTextBody = " ";

            // grdAlgSignificance was refilled by SetAlgorithmSignificance above unless the
            // algorithm tab was the one on screen.
            PrintedTable pt3 = print_document.TableItems("Significance Table");
            pt3.m_bHAlign = true;
            pt3.m_bVAlign = false;
            pt3.m_bPrintFixedCol = true;
            pt3.m_bPrintFixedRow = true;
            pt3.m_pos = PaperOutSequence.PaperOrientation;
            pt3.PrintedGrid = grdAlgSignificance;
            return print_document;
        }
        #endregion

        #region Grids Events

        /// <summary>
        /// Header text for the initial-points grid: a localized prefix followed by the selected
        /// task's name.
        /// </summary>
        private string grdsInitialPoints_hGetGridProtocolString(object sender)
        {
            nmTaskInfo task = GetSelectedTaskFromNode();
            return nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_hGetGridProtocolString + task.Name;
        }
        /// <summary>
        /// Same pattern for the protocol grid's header: localized prefix plus task name.
        /// </summary>
        private string grdsProtocol_hGetGridProtocolString(object sender)
        {
            nmTaskInfo task = GetSelectedTaskFromNode();
            return nmMUISupport.nmTaskSettingCtlgrdsProtocol_hGetGridProtocolString + task.Name;
        }
        /// <summary>
        /// Copies the selected protocol rows into the task's initial points; a start or end row of
        /// 0 is treated as no usable selection.
        /// </summary>
        private void grdsProtocol_hOnAddPointsToInitialGrid(object sender, int iRowSelStart, int iRowSelEnd)
        {
            if (iRowSelStart == 0 || iRowSelEnd == 0)
                return;
            nmProtocolPointCln points = grdsProtocol.GetProtocolByRow(iRowSelStart, iRowSelEnd);

            if (points == null)
                return;

            nmTaskInfo task = GetSelectedTaskFromNode();
            if (task == null)
                return;

            // At 350 points or more nothing can be added, so the user gets an error and the task
            // is left as is.
            if (task.InitialPoints.Count >= 350)
            {
                nmMessageBox.Show(this, "Количество начальных точек задачи не может быть большим 350. Для добавления начальных точек удалите текущие заданные начальные точки, или запустите процесс расчета задачи для включения текущих точек в протокол исследования алгоритмом оптимизации IOSO.",
                    "Достигнут максимум количества начальных точек задачи", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Remaining capacity; for example 340 existing points leave 10.
            int m_iRestPoints = 350 - task.InitialPoints.Count;
            // The condition is ">=", so the user is asked even when the selection would exactly
            // fill the cap; Cancel leaves the task unchanged, OK continues with the capped loop
            // below.
            if (points.Count + task.InitialPoints.Count >= 350)
            {
                DialogResult dlgr = nmMessageBox.Show(this, "В протоколе начальных точек уже присутствует  " + task.InitialPoints.Count.ToString() +
                        " точек. Максимально возможное количество начальных точек для задачи - 350. Количество добавляемых точек протокола (" + points.Count.ToString() +
                        ") больше количества точек, которое может быть добавлено( " + m_iRestPoints.ToString() + " ). " + "\n\r" + "Нажмите кнопку OK для добавления первых " + m_iRestPoints.ToString() +
                        " из числа добавляемых точек, или нажмите кнопку Cancel для отмены процедуры добавления.", "Ограничение количества начальных точек задачи", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (dlgr == DialogResult.Cancel)
                    return;
            }

            // The loop stops once the added count reaches the remaining capacity; with 340
            // existing and 25 selected it stops after 10, giving 350. Below the cap it ends when
            // the selection runs out.
            int iPoints = 0;
            foreach (nmProtocolPoint point in points)
            {
                nmTaskInitialPointInfo pointInit = CreateTaskInitialPointInfo(task, point);
                task.InitialPoints.Add(pointInit);
                iPoints++;
                if (iPoints >= m_iRestPoints)
                    break;
            }

            // The initial-points grid is rebuilt from task.InitialPoints, even when nothing was
            // added.
            FillInitialPoints();
        }
        /// <summary>
        /// Builds an initial point from a protocol point: state (full or partial) and the
        /// full-point flag come from the protocol point; Clone gives the new point its own arrays,
        /// though the elements themselves are copied shallowly.
        /// </summary>
        private nmTaskInitialPointInfo CreateTaskInitialPointInfo(nmTaskInfo nmti, nmProtocolPoint nmpp)
        {
            nmTaskInitialPointInfo nmtipi = new nmTaskInitialPointInfo();
            nmtipi.State = nmpp.bFullCalculatedPoint ? nmTaskInitialPointState.nmpsFullPoint : nmTaskInitialPointState.nmpsPartialPoint;
            nmtipi.InParams = (object[])nmpp.InParams.Clone();
            nmtipi.OutParams = (object[])nmpp.OutParams.Clone();
            // Synthetic values are computed into the protocol point itself and then cloned into
            // the new point, but only when the task defines synthetic parameters; otherwise the
            // new point's SyntheticParams is not assigned.
            nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, nmti, nmpp, false, false, true);
            if (nmti.SyntheticParams.Count > 0)
                nmtipi.SyntheticParams = (object[])nmpp.SyntheticParams.Clone();
            nmtipi.bFullCalculatedPoint = nmpp.bFullCalculatedPoint;
            return nmtipi;
        }

        private void lblProtocol_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }
        /// <summary>
        /// Grid rows are 1-based over InitialPoints; the range from..to is removed by deleting at
        /// index from-1 (to-from+1) times, each removal shifting the next item down. For example,
        /// rows 3..5 remove three items at index 2.
        /// </summary>
        private void grdsInitialPoints_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            nmTaskInfo task = GetSelectedTaskFromNode();
            if (task == null)
                return;

            // Column and layout settings of the sending grid are saved before the grid is
            // refilled.
            grdsSaveGridSettings((nmGridProtocolCtl)sender);

            // The flag stays set through removal and refill and is cleared in the finally block,
            // so it is reset even if the refill or the change notification throws.
            b_grdsInitialPoints_RowsDelete = true;
            try
            {
                // Any exception raised while removing is caught and dropped, so the refill below
                // still runs on whatever points remain.
                if (task.InitialPoints.Count > 0)
                {
                    for (int i = iRowIndexTo - iRowIndexFrom + 1; i > 0; i--)
                        task.InitialPoints.RemoveAt(iRowIndexFrom - 1);
                }
            }
            catch { }
            try
            {
                FillInitialPoints();
                ProjInfoChangedInternal(false);
            }
            finally
            {
                b_grdsInitialPoints_RowsDelete = false;
            }
        }
        /// <summary>
        /// After each paint, rows in the painted area are recolored.
        /// </summary>
        private void grdInput_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
        {
            InputGridRowsColorReset(grdInput, iTop, iLeft, iBottom, iRight);
        }
        /// <summary>
        /// GridToArrColorResetCoords maps the painted grid area to a row/column range in ValueArr;
        /// when it returns false nothing is colored.
        /// </summary>
        protected void InputGridRowsColorReset(nmGridCtl grdColorReset, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight)
        {
            int iRowsCount;
            int iColsCount;
            int iValueRowStart;
            int iValueColStart;

            if (!nmGridCtl.GridToArrColorResetCoords(grdColorReset, iGridTop, iGridLeft, iGridBottom, iGridRight, out iRowsCount,
                out iColsCount, out iValueRowStart, out iValueColStart))
                return;

            for (int iArrRowIndex = iValueRowStart; iArrRowIndex < iValueRowStart + iRowsCount; iArrRowIndex++)
            {
                // Array row 0 is skipped; in the other rows column 6 holds the type text, and only
                // the dependent and independent texts lead to a color.
                if (iArrRowIndex > 0)
                    if ((string)grdColorReset.ValueArr[iArrRowIndex, 6] == nmMUISupport.nmTaskSettingCtlInitCmbInEditorDependent)
                    {
                        // Column 0 holds the 1-based parameter number; a value of 3 reads
                        // InParams.Item(2).
                        int iParamIndex = (int)grdColorReset.ValueArr[iArrRowIndex, 0] - 1;
                        nmInTaskParamInfo taskParam = this.SelectedTask.InParams.Item(iParamIndex);
                        // A missing parameter ends the whole method, so rows after it in the
                        // painted range keep their colors.
                        if (taskParam == null)
                            return;
                        nmFileParamInfo fileParam = m_ProjInfo.IdToFileParam(taskParam.RefID);
                        nmModelInfo model = m_ProjInfo.IdToModel(taskParam.RefID);
                        // LoopIteratorParam is read only for Loop models because of the
                        // short-circuit "&&"; the loop iterator gets the loop color, a parameter
                        // that is not linked and not in a Python or IronPython model gets the
                        // not-linked color, and all other dependent rows get the dependent color.
                        if (model.ModelTypeGuid == nmModelTypeGuides.Loop && taskParam.RefID == model.LoopIteratorParam.ID)
                            grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamLoop, false, false);
                        else
                            if (fileParam.LinkType != nmFileParamLinkType.nmfplLinked  && model.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel && model.ModelTypeGuid != nmModelTypeGuides.PYTHONModel)
                                grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamNotLinked, false, false);
                            else
                                grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamDependent, false, true);
                    }
                    else if ((string)grdColorReset.ValueArr[iArrRowIndex, 6] == nmMUISupport.cs_nmInTaskParamType_Independent)
                        grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamIndependent, false, true);
            }
        }

        /// <summary>
        /// After each paint, rows in the painted area of the output grid are recolored.
        /// </summary>
        private void grdOutput_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
        {
            OutputGridRowsColorReset(grdOutput, iTop, iLeft, iBottom, iRight);
        }

        /// <summary>
        /// Same coordinate mapping as the input grid, but rows are colored from the output
        /// parameter and from columns 5 and 6.
        /// </summary>
        protected void OutputGridRowsColorReset(nmGridCtl grdColorReset, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight)
        {
            int iRowsCount;
            int iColsCount;
            int iValueRowStart;
            int iValueColStart;

            if (!nmGridCtl.GridToArrColorResetCoords(grdColorReset, iGridTop, iGridLeft, iGridBottom, iGridRight, out iRowsCount,
                out iColsCount, out iValueRowStart, out iValueColStart))
                return;

            for (int iArrRowIndex = iValueRowStart; iArrRowIndex < iValueRowStart + iRowsCount; iArrRowIndex++)
            {
                if (iArrRowIndex > 0)
                {
                    // Column 0 gives the 1-based index into the task's OutParams; a null result
                    // ends the method for all later rows.
                    int iParamIndex = (int)grdColorReset.ValueArr[iArrRowIndex, 0] - 1;
                    nmOutTaskParamInfo taskParam = this.SelectedTask.OutParams.Item(iParamIndex);
                    if (taskParam == null)
                        return;
                    nmFileParamInfo fileParam = m_ProjInfo.IdToFileParam(taskParam.RefID);
                    nmModelInfo model = m_ProjInfo.IdToModel(taskParam.RefID);
                    // A Loop model's condition parameter gets the loop color no matter what
                    // columns 5 and 6 say.
                    if (model.ModelTypeGuid == nmModelTypeGuides.Loop && taskParam.RefID == model.LoopConditionParam.ID)
                        grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamLoop, false, false);
                    else
                        if (((string)grdColorReset.ValueArr[iArrRowIndex, 6] == nmMUISupport.nmTaskSettingCtlInitOutEditorsUnlimited) && ((string)grdColorReset.ValueArr[iArrRowIndex, 5] == nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled))
                            grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamUnlimitedUncontrolled, false, true);
                        else
                        {
                            // The two checks below exclude each other through column 5:
                            // uncontrolled but limited gives the constraint color, and any
                            // controlled row gives the objective color whatever column 6 holds.
                            if (((string)grdColorReset.ValueArr[iArrRowIndex, 6] != nmMUISupport.nmTaskSettingCtlInitOutEditorsUnlimited) && ((string)grdColorReset.ValueArr[iArrRowIndex, 5] == nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled))
                                grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamConstraint, false, true);
                            if ((string)grdColorReset.ValueArr[iArrRowIndex, 5] != nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled)
                                grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamObjective, false, true);
                        }
                }
            }
        }

        private void grdSynthetic_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
        {
            SynGridRowsColorResetIsUncontrolledOrUnlimited(grdSynthetic, iTop, iLeft, iBottom, iRight);
        }
        /// <summary>
        /// Same color rules as the output grid, but the control text is read from column 4. No row
        /// is skipped here and no task parameter is looked up, so every row in the mapped range is
        /// tested, row 0 included.
        /// </summary>
        protected void SynGridRowsColorResetIsUncontrolledOrUnlimited(nmGridCtl grdColorReset, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight)
        {
            int iRowsCount;
            int iColsCount;
            int iValueRowStart;
            int iValueColStart;

            if (!nmGridCtl.GridToArrColorResetCoords(grdColorReset, iGridTop, iGridLeft, iGridBottom, iGridRight, out iRowsCount,
                out iColsCount, out iValueRowStart, out iValueColStart))
                return;

            for (int iArrRowIndex = iValueRowStart; iArrRowIndex < iValueRowStart + iRowsCount; iArrRowIndex++)
            {
                if (((string)grdColorReset.ValueArr[iArrRowIndex, 6] == nmMUISupport.nmTaskSettingCtlInitOutEditorsUnlimited) && ((string)grdColorReset.ValueArr[iArrRowIndex, 4] == nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled))
                    grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamUnlimitedUncontrolled, false, true);
                else
                {
                    if (((string)grdColorReset.ValueArr[iArrRowIndex, 6] != nmMUISupport.nmTaskSettingCtlInitOutEditorsUnlimited) && ((string)grdColorReset.ValueArr[iArrRowIndex, 4] == nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled))
                        grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamConstraint, false, true);
                    if ((string)grdColorReset.ValueArr[iArrRowIndex, 4] != nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled)
                        grdColorReset.ColorTo(iArrRowIndex, 1, iValueColStart, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamObjective, false, true);
                }
            }
        }
        /// <summary>
        /// Deleting synthetic rows is allowed only while the selected task has at least one
        /// synthetic parameter; the row range is not looked at.
        /// </summary>
        private bool grdSynthetic_RowsDeleteIsEnabled(object sender, int iRowIndexFrom, int iRowIndexTo)
        {
            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if ((nmti != null) && (nmti.SyntheticParams != null) && (nmti.SyntheticParams.Count > 0))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adjusts the grid context menu before it opens.
        /// </summary>
        private void grds_ModifyMenuBeforePopUp(object sender, ContextMenuStrip mnu)
        {
            nmGridCtl grd = (nmGridCtl)sender;

            ToolStripItem mni = null;
            if (grd == grdSynthetic)
            {
                // For the synthetic grid, the items at positions 12 and 13 are relabeled for
                // adding and deleting synthetic parameters, so this depends on the grid menu's
                // item order.
                mni = mnu.Items[12];
                mni.Text = nmMUISupport.nmTaskSettingCtlgrdSyntheticAddSyn;

                mni = mnu.Items[13];
                mni.Text = nmMUISupport.nmTaskSettingCtlgrdSyntheticDeleteSyns;
            }

            // The cut-row item is found by its localized text and hidden in every grid that uses
            // this handler, if it is present.
            mni = nmContextMenuHelper.ItemByText(mnu, nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridCutRow_Text);
            if (mni != null)
                mni.Visible = false;
        }
        #endregion

        #region Maininterface

        /// <summary>
        /// These detail-control interface members have empty bodies, so calculation start/stop and
        /// notifications change nothing in this control.
        /// </summary>
        public void DoBeforeStartCalculate()
        {         
        }
        public void DoAfterStopCalculate()
        {
        }

        public void OnReceiveNotification(DetailControlNotificationCode dcnc, object oVal)
        {
        }
        #region initial Points

        /// <summary>
        /// Toggles the full-protocol filter of the initial points.
        /// </summary>
        private void cbxInitPointProtocolFullFiltered_CheckedChanged(object sender, EventArgs e)
        {
            if (m_ProjInfo == null)
                return;
            nmTaskInfo task = GetSelectedTaskFromNode();
            if (task == null)
                return;
            // The filter is written and the grids refilled only when the checkbox differs from the
            // stored value, so setting the same state again does nothing.
            if (task.InitialPoints.bFullProtocolFilter != cbxInitPointProtocolFullFiltered.Checked)
            {
                task.InitialPoints.bFullProtocolFilter = cbxInitPointProtocolFullFiltered.Checked;
                FillInitialPointGrids(false, true);
            }
        }
        /// <summary>
        /// A change of header orientation counts as a project change.
        /// </summary>
        private void grds_AfterHeaderOrientation(object sender)
        {
            FireProjInfoChanged();
        }

        #endregion
        #region Синтетические параметры


        /// <summary>
        /// The initial-points grid is refilled first, then the selected task's synthetic values are
        /// recalculated against the project.
        /// </summary>
        protected void RecalcSynteticProtocols()
        {
            FillInitialPoints();

            SelectedTask.RecalcSyntethics(m_ProjInfo);
        }
        #endregion
        public void DoBeforeDeActivateControl()
        {
        }
        public void DoAfterActivateControl()
        {
            // Focus moves to the task tree through a delayed call rather than directly during
            // activation.
            ControlExtentions.DelayedFocus(this, trvMain);
        }
        private bool grds_IsMainVerbEnabled(object sender, nmMainVerbs nmVerb, out bool bHandled)
        {
            // bHandled is always set to true. Without a project every verb is disabled; otherwise
            // the project decides.
            bHandled = true;
            if (m_ProjInfo == null)
                return false;
            return m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb);
        }


        #endregion

        #region Вкладка Блок грида Добавления новых параметров в процессе исследования/оптимизации

        private void pbAddRow_Click(object sender, EventArgs e)
        {
            // The add button uses the same row-add path as the synthetic grid's menu.
            grdSynthetic.MenuGridRowAdd(true);
        }
        #endregion

        private void chbxTaskAlgMaxTime_CheckedChanged(object sender, EventArgs e)
        {
            nmProjInfo.nmTaskInfo nmti;
            // The three day/hour/minute inputs and their labels are enabled to match the checkbox
            // before the guard below, so they follow it even while settings are being loaded.
            this.nudAlgMaxTimeDay.Enabled = this.lblAlgMaxTimeDay.Enabled = this.nudAlgMaxTimeHr.Enabled = 
                this.lblAlgMaxTimeHr.Enabled = this.nudAlgMaxTimeMinute.Enabled = this.lblAlgMaxTimeMinute.Enabled = this.chbxTaskAlgMaxTime.Checked;
            // While SetAlgorithmSettings is pushing a task into the controls, the handler stops
            // here and the task's limits are not rewritten.
            if (this.m_bSetAlgorithmSettingsRuning)
                return;
            this._bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged = true;
            nmti = this.GetSelectedTaskFromNode();
            if (nmti == null)
                return;
            // Unchecked sets the limit to 30 days; checked starts from 1 day, 0 hours, 0 minutes.
            if (!this.chbxTaskAlgMaxTime.Checked)
            {
                nmti.ExecLimit.Days = 30;
                nmti.ExecLimit.Hours = 0;
                nmti.ExecLimit.Minutes = 0;
            }
            else
            {
                nmti.ExecLimit.Days = 1;
                nmti.ExecLimit.Hours = 0;
                nmti.ExecLimit.Minutes = 0;
            }
            // The new limits are written back to the controls before the project is marked
            // changed.
            this.SetAlgorithmSettings(nmti, false);
            this.ProjInfoChangedInternal(false);
            this._bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged = false;
        }

        private void chbxTaskAlgMaxIter_CheckedChanged(object sender, EventArgs e)
        {
            // The iteration input is enabled to match the checkbox before the loading guard, as in
            // the time handler.
            this.nudAlgMaxIter.Enabled = this.chbxTaskAlgMaxIter.Checked;
            if (this.m_bSetAlgorithmSettingsRuning)
                return;
            this._bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged = true;
            nmTaskInfo nmti = this.GetSelectedTaskFromNode();
            if (nmti == null)
                return;
            // Unchecked sets 100000 iterations; checked uses the iterations already done plus 10%
            // (truncated), never below 15000. For example, 20000 done gives 22000, and 5000 done
            // gives 5500, which is raised to 15000.
            if (!this.chbxTaskAlgMaxIter.Checked)
            {
                nmti.ExecLimit.Iterations = 100000;
            }
            else
            {
                nmti.ExecLimit.Iterations = (int)Math.Max((double)(nmti.iEndedIter + (int)(nmti.iEndedIter * 0.1D)), 15000);
            }
            this.SetAlgorithmSettings(nmti, false);
            this.ProjInfoChangedInternal(false);
            this._bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged = false;
        }
        #region Обработка формы выбора задачи

        private void trvMain_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The assignment sets CancelEdit and tests it at once: a null or whitespace label is
            // rejected and the node text stays as it was.
            if (e.CancelEdit = ((e.Label == null)||(string.IsNullOrWhiteSpace(e.Label)))) return;
            // A label that differs from the node text only in letter case skips the checks and the
            // task rename below.
            if (!e.Label.Equals(e.Node.Text, StringComparison.InvariantCultureIgnoreCase))
            {
                String s = e.Label;
                nmTaskInfo li_task = GetSelectedTaskFromNode();
                String up = s.ToUpper();
                // Names are compared in upper case, and the task being renamed is excluded by
                // reference, so keeping its own name is not a clash.
                foreach (nmTaskInfo nmti in m_ProjInfo.Tasks)
                    if ((ReferenceEquals(nmti, li_task)) == false && nmti.Name.ToUpper().Equals(up))
                    {
                        nmMessageBox.Show(this,
                            String.Format(nmMUISupport.nmTaskSettingCtlTaskPropertiesTaskAlreadyExistsTextMsg, nmti.Name),
                            nmMUISupport.nmTaskSettingCtlTaskPropertiesTaskAlreadyExistsCaptionMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        trvMain.LabelEdit = false;
                        return;
                    }
                // The task's safe-files folder is renamed before the task name changes; if that
                // fails the edit is cancelled, so the name changes only after the folder rename
                // succeeds.
                if (!nmModelSafeFileInfo.RenameSafeFilesFolder(li_task, s))
                {
                    e.CancelEdit = true;
                    trvMain.LabelEdit = false;
                    return;
                }
                li_task.Name = s;
                
                ProjInfoChangedInternal(false);

            }
            // Label editing is switched off again after a completed edit; the rename menu item is
            // what switches it on.
            trvMain.LabelEdit = false;


        }

        #endregion

        #region mniTask

        /// <summary>
        /// Enables label editing and opens the editor on the selected node.
        /// </summary>
        private void mniTvNodeRename_Click(object sender, EventArgs e)
        {
            trvMain.LabelEdit = true;
            trvMain.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Copies the selected task.
        /// </summary>
        private void mniTvNodeCopy_Click(object sender, EventArgs e)
        {
            TreeNode initRoot = trvMain.SelectedNode;
            if (initRoot == null)
                return;
            if (m_ProjInfo == null)
                return;
            nmTaskInfo nmjiRoot = GetSelectedTaskFromNode();
            if (nmjiRoot == null)
                return;

            // The new node is added under the tree root with the name plus "_Copy", and the task
            // then takes the node's text as its name.
            nmTaskInfo nmti = nmjiRoot.CreateCopy(true);
            TreeNode tvn_new = TvNodeAddChild(trvMain, TvNodeGetRoot(), nmti.Name + "_Copy");
            nmti.Name = tvn_new.Text;
            // IdReset is called on the copy before it is added to the project's tasks.
            m_ProjInfo.IdReset(nmti);

            m_ProjInfo.Tasks.Add(nmti);
            VisibleInitialPoints(SelectedTask);
            m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);


            // ti gets fresh default graph settings, and each result GUI profile below gets its own
            // copy of them.
            nmTaskInfo ti = SelectedTask;
            ti.GraphSettings = nmProjInfoCls.Default.Task.GraphSettings.GetCopy();

            // Update the task GUI profiles to contain the new graphics settings
            // (the ones from the original task were copied at this point)
            for (int i = 0; i < ti._arrResultGUIProfiles.Count; i++)
            {
                ResultGUIProfile taskGUIProfile = (ResultGUIProfile)ti._arrResultGUIProfiles[i];
                taskGUIProfile.GraphSettings = ti.GraphSettings.GetCopy();
                // Each profile is written back into the list after its graph settings are
                // replaced.
                ti._arrResultGUIProfiles[i] = taskGUIProfile;
            }
            // The new node becomes the selected node before the project is marked changed.
            trvMain.SelectedNode = tvn_new;
            ProjInfoChangedInternal(false);

            // Копирование протокола и папки результатов
            if (ti.CalcProtocol.Count > 0)
            {
                // Копирование файлов данных
                string strSrcPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(m_ProjInfo, nmjiRoot);
                // Result files are copied only when the source task's work folder exists; the
                // copied-task event below is raised whenever the protocol is not empty, folder or
                // not.
                if (Directory.Exists(strSrcPath) == true)
                {
                    string strCopyPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(m_ProjInfo, ti);
                    iosoExternalManagement.CopyDirectoryRecursively(strSrcPath, strCopyPath, false, false);
                }

                FireCalculatedTaskCopied();
            }
            
        }
        #endregion
        #region grids

        /// <summary>
        /// Export is reported as disabled when the grid does not exist; otherwise the grid decides.
        /// </summary>
        public bool IsInitialPointExportEnable()
        {
            if (grdsInitialPoints == null)
                return false;
            return grdsInitialPoints.IsExportEnabled();
        }
        public bool IsInitialPointProtocolExportEnable()
        {
            if (grdsProtocol == null)
                return false;
            return grdsProtocol.IsExportEnabled();
        }
        /// <summary>
        /// Unlike the checks above, the export calls use the grids without a null test.
        /// </summary>
        public void DoInitialPointExport()
        {
            grdsInitialPoints.DoExport();
        }
        public void DoInitialPointProtocolExport()
        {
            grdsProtocol.DoExport();
        }
        #region задача

        /// <summary>
        /// After a cell edit the output grid refits its column widths and the parameter arrows are
        /// updated.
        /// </summary>
        private void grdOutput_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            grdOutput.MenuGridAutoWidth();
            ParamArrowsUpdate();
        }

        private void grdInput_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            // Column 6 here is a visible column index; it is converted to the array index, marked
            // non-default with width -1, and the grid is rebuilt with InitGrid before the general
            // width fit.
            if (iColIndex == 6)
            {
                int iGridColIndex = grdInput.ArrFromVisibleColIndex(iColIndex);

                grdInput.ColumnArr[iGridColIndex].Default = false;
                grdInput.ColumnArr[iGridColIndex].Width = -1;
                grdInput.InitGrid();
            }
            grdInput.MenuGridAutoWidth();
        }

        /// <summary>
        /// Same as the output grid: column widths are refit and the parameter arrows updated after
        /// a cell edit.
        /// </summary>
        private void grdSynthetic_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            grdSynthetic.MenuGridAutoWidth();
            ParamArrowsUpdate();
        }
        #endregion

        #endregion
    }
}
