/*
 * Displays the selected task's calculation protocol in a protocol grid control and lets the user
 * complete recommended points by hand while a run is active. RecommendedPointsUpdate appends each
 * recommended point as a pair of grid rows after the stored protocol rows. The first row of each
 * pair is read-only and the second is the one the user edits. StartStatus and StopStatus toggle
 * m_bRunning, which gates editing, row coloring, pasting and both buttons. StoreAndContinue reads
 * the edited rows, checks them as numbers, computes synthetic parameters and raises
 * CurrentPointsComplete, while the other button fills one edited row's outputs with abnormal
 * values instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using nmProjInfo;
using nmShared;
using nmWinControls;
using nmGraphs;
using nmGrid;
using nmChart;
using nmGridProtocol;
using nmSharedConst;
using Newtonsoft.Json;
using System.Linq;

namespace SolvaTra
{
    public class nmPrtclStatus : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox groupBox1;
        protected nmProjInfo.nmProjInfoCls m_ProjInfo;
        protected bool m_bIsDirty;
        protected nmShared.nmRedrawDriver m_RedrawDriver;
        private System.Windows.Forms.Button pbStoreAbnormal;
        private System.Windows.Forms.Button pbStoreAndCnt;
        private nmGridProtocol.nmGridProtocolCtl grdsProtocol;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel4;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Localized label that RecommendedPointsUpdate writes into column 1 of the last
        /// output-grid row after adding the first row of each recommended point.
        /// </summary>
        private readonly string csCurrent = nmMUI.nmMUISupport.nmPrtclStatuscsCurrent;


        /// <summary>
        /// Parameter names from the previous ProjInfoUpdate; a difference from the current names
        /// forces a full grid reload.
        /// </summary>
        object[] m_arrParamOld;
        /// <summary>
        /// Task whose protocol the grid shows. DeleteRecommendedPoints reloads from it, and
        /// ProjInfoUpdate compares it by reference to detect a task switch.
        /// </summary>
        nmTaskInfo m_CurTask;
        /// <summary>
        /// True between StartStatus and StopStatus. While false, editing, read-only row coloring,
        /// the first-column refresh and both buttons are off.
        /// </summary>
        private bool m_bRunning;
        /// <summary>
        /// Set by BeforeRowEditEnd when an edit changes the numeric value, and cleared whenever
        /// DeleteRecommendedPoints reloads the grid.
        /// </summary>
        public bool isUserChangedData = false;

        /// <summary>
        /// StopStatus runs last so the control starts idle. With no project yet,
        /// FindFirstRecommendedPoint returns -1, so both buttons end up disabled and bit 64 of the
        /// grid flags is cleared.
        /// </summary>
        public nmPrtclStatus()
        {
            InitializeComponent();

            this.InitTextValuesSolvaTranmPrtclStatus();

            this.m_RedrawDriver = new nmRedrawDriver(this);
            StopStatus();
        }

        /// <summary>
        /// Overwrites the designer's captions with the localized button texts.
        /// </summary>
        private void InitTextValuesSolvaTranmPrtclStatus()
        {
            this.pbStoreAbnormal.Text = nmMUI.nmMUISupportForm.SolvaTra_nmPrtclStatus_Button_pbStoreAbnormal_Text;
            this.pbStoreAndCnt.Text = nmMUI.nmMUISupportForm.SolvaTra_nmPrtclStatus_Button_pbStoreAndCnt_Text;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmPrtclStatus));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grdsProtocol = new nmGridProtocol.nmGridProtocolCtl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbStoreAndCnt = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbStoreAbnormal = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.grdsProtocol);
            this.groupBox1.Controls.Add(this.panel3);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(640, 432);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // grdsProtocol
            // 
            this.grdsProtocol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdsProtocol.FlagsOfUserOperationsEnabled = 52;
            this.grdsProtocol.GridsRedraw = true;
            this.grdsProtocol.InParamsGridVisible = true;
            this.grdsProtocol.IsActiveSelection = true;
            this.grdsProtocol.IsDirty = false;
            this.grdsProtocol.IsParamStudio = false;
            this.grdsProtocol.Location = new System.Drawing.Point(3, 18);
            this.grdsProtocol.MenuImageList = null;
            this.grdsProtocol.Name = "grdsProtocol";
            this.grdsProtocol.OutParamsGridVisible = true;
            this.grdsProtocol.TableInfoVisible = true;
            this.grdsProtocol.Protocol = ((nmProjInfo.nmProtocolPointCln)(resources.GetObject("grdsProtocol.Protocol")));
            this.grdsProtocol.ScrollAutoSynchronize = true;
            this.grdsProtocol.SelectedCallIndex = -1;
            this.grdsProtocol.SelectedRowIndex = -1;
            this.grdsProtocol.Size = new System.Drawing.Size(634, 359);
            this.grdsProtocol.SynParamsGridVisible = true;
            this.grdsProtocol.TabIndex = 2;
            this.grdsProtocol.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grdsProtocol_BeforeRowEditBegin);
            this.grdsProtocol.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grdsProtocol_BeforeRowEditEnd);
            this.grdsProtocol.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grdsProtocol_AfterRowEditEnd);
            this.grdsProtocol.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdsProtocol_CellEnter);
            this.grdsProtocol.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grdsProtocol_GridPaste);
            this.grdsProtocol.ModifyMenuBeforePopUp += new nmGrid.nmEventHandlerModifyMenuBeforePopUp(this.grdsProtocol_ModifyMenuBeforePopUp);
            this.grdsProtocol.RedrawRow += new nmGridProtocol.nmEventHandlerGridProtocolRedrawRow(this.grdsProtocol_RedrawRow);
            this.grdsProtocol.NeedGridFirstColRefresh += new nmGridProtocol.nmEventHandlerNeedGridFirstColRefresh(this.grdsProtocol_NeedGridFirstColRefresh);
            this.grdsProtocol.hGetGridProtocolString += new nmGridProtocol.nmEventHandlerGetGridProtocolString(this.grdsProtocol_hGetGridProtocolString);
            this.grdsProtocol.OnShowTooltip += new nmGridProtocol.nmGridProtocolCtl.OnShowTooltipEventHandler(this.grdsProtocol_OnShowTooltip);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(3, 377);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(634, 52);
            this.panel3.TabIndex = 7;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel1);
            this.panel5.Controls.Add(this.panel7);
            this.panel5.Controls.Add(this.panel6);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(626, 52);
            this.panel5.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pbStoreAndCnt);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.pbStoreAbnormal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 36);
            this.panel1.TabIndex = 5;
            // 
            // pbStoreAndCnt
            // 
            this.pbStoreAndCnt.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbStoreAndCnt.Location = new System.Drawing.Point(175, 0);
            this.pbStoreAndCnt.Name = "pbStoreAndCnt";
            this.pbStoreAndCnt.Size = new System.Drawing.Size(212, 36);
            this.pbStoreAndCnt.TabIndex = 1;
            this.pbStoreAndCnt.Text = "Записать и продожить процесс оптимизации";
            this.pbStoreAndCnt.Click += new System.EventHandler(this.pbStoreAndCnt_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(387, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(8, 36);
            this.panel2.TabIndex = 4;
            // 
            // pbStoreAbnormal
            // 
            this.pbStoreAbnormal.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbStoreAbnormal.Location = new System.Drawing.Point(395, 0);
            this.pbStoreAbnormal.Name = "pbStoreAbnormal";
            this.pbStoreAbnormal.Size = new System.Drawing.Size(231, 36);
            this.pbStoreAbnormal.TabIndex = 0;
            this.pbStoreAbnormal.Text = "Записать как \"невычисляемую\" и продолжить процесс оптимизации";
            this.pbStoreAbnormal.Click += new System.EventHandler(this.pbStoreAbnormal_Click);
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(0, 44);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(626, 8);
            this.panel7.TabIndex = 1;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(626, 8);
            this.panel6.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(626, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(8, 52);
            this.panel4.TabIndex = 0;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // nmPrtclStatus
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "nmPrtclStatus";
            this.Size = new System.Drawing.Size(640, 432);
            this.Load += new System.EventHandler(this.nmPrtclStatus_Load);
            this.Resize += new System.EventHandler(this.nmPrtclStatus_Resize);
            this.groupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        protected void SetDirty(bool bIsDirty)
        {
            this.m_bIsDirty = bIsDirty;
        }


        /// <summary>
        /// Callers pair SetRedraw(false) with SetRedraw(true) in a finally block, so a failed
        /// update does not leave drawing suspended.
        /// </summary>
        protected void SetRedraw(bool bRedraw)
        {
            this.m_RedrawDriver.SetRedraw(bRedraw);
        }

        #region Save/Load user settings

        public void RegSaveSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }

        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }
        #endregion

        #region Grid functions

        /// <summary>
        /// Runs from the Load handler and assigns a fixed flag value to the synthetic-parameter
        /// grid's user-operation flags.
        /// </summary>
        private void grdsResetProtocolFlags()
        {
            this.grdsProtocol.SynParamsGrid.FlagsOfUserOperationsEnabled = this.grdsProtocol.SynParamsGrid.FlagsOfUserOperationsEnabled = 8496;
        }


        /// <summary>
        /// Can only raise bFullUpdate to true, never lower it, so it can follow the other checks in
        /// ProjInfoUpdate. At that call site m_ProjInfo still holds the project from the previous
        /// call.
        /// </summary>
        private void SetUpdateModeByTaskParamNames(ref bool bFullUpdate)
        {
            object[] arrParamNames = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, true, null);
            bool bParamsChanged = nmTaskParamHelper.CheckNameArrayUpdateNeed(this.m_arrParamOld, arrParamNames);
            if (bParamsChanged)
            {
                if (m_CurTask != null)
                {
                    // On a name change, m_CurTask (still the previously shown task here) has its
                    // history, objective-improvement and Pareto-set graph-settings flags cleared.
                    m_CurTask.bIsHistoryGraphSettingsLoaded = m_CurTask.bIsObjImprGraphSettingsLoaded = m_CurTask.bIsParetoSetGraphSettingsLoaded = false;
                }
                bFullUpdate = bParamsChanged;
                // Caching the new names means a later call with the same names leaves bFullUpdate
                // untouched.
                this.m_arrParamOld = arrParamNames;
            }
        }

        /// <summary>
        /// DeleteRecommendedPoints first reloads the grid from the previous project and task, which
        /// drops any recommended rows. A second reload with the new project follows only when
        /// needed. The grid backgrounds are reset on every call.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            SetRedraw(false);
            try
            {
                DeleteRecommendedPoints();
                nmTaskInfo curTask = (nmpiProj != null) ? nmpiProj.Tasks.SelectedTask : null;

                // A different project object or an empty input grid forces a full reload. For
                // example, the first call has m_ProjInfo null, so any non-null project counts as
                // new.
                bool bNeedFullUpdate = !ReferenceEquals(m_ProjInfo, nmpiProj) || grdsProtocol.InParamsGrid.RowCount <= 0;

                if (!bNeedFullUpdate)
                {
                    if (!ReferenceEquals(this.m_CurTask, curTask))// конкретная задача тоже изменилась => нужно полное обновление
                    {
                        // Same project but another selected task also needs the grid refilled.
                        bNeedFullUpdate = true;
                    }
                    else if (curTask != null && curTask.CalcProtocol.Count == 0) // положительный ответ, поскольку ProtocolPnl имеет один пустой ряд
                    {
                        bNeedFullUpdate = true;
                    }
                }

                SetUpdateModeByTaskParamNames(ref bNeedFullUpdate);

                this.m_CurTask = (nmpiProj != null) ? curTask: null;
                this.m_ProjInfo = nmpiProj;


                if (bNeedFullUpdate)
                {
                    // For a many-to-many project, every parameter of the first model's input and
                    // output files is set to float format with precision 10 before the grid is
                    // filled.
                    if (nmpiProj != null && nmProjDataExchangeType.nmMANY_TO_MANY == nmpiProj.Type)
                    {// установить формат точности фукций входных и выходных файлов параметров
                        foreach (nmDataFileInfo dfInfo in nmpiProj.Models[0].InFiles)
                        {
                            foreach (nmFileParamInfo fpInfo in dfInfo.Params)
                            {
                                fpInfo.Format.FormatType = nmFileParamFormatType.Float;
                                fpInfo.Format.Precision = 10;
                            }
                        }

                        foreach (nmDataFileInfo dfInfo in nmpiProj.Models[0].OutFiles)
                        {
                            foreach (nmFileParamInfo fpInfo in dfInfo.Params)
                            {
                                fpInfo.Format.FormatType = nmFileParamFormatType.Float;
                                fpInfo.Format.Precision = 10;
                            }
                        }
                    }

                    // Without a selected task the grid is given a null protocol.
                    this.grdsProtocol.ProjInfoUpdate(nmpiProj, (curTask != null) ? curTask.CalcProtocol.GetProtocol() : null, curTask);

                }

                this.grdsProtocol.InParamsGrid.GridBackColor = SystemColors.Window;
                this.grdsProtocol.OutParamsGrid.GridBackColor = SystemColors.Window;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                SetRedraw(true);
            }
        }



        #endregion Grid functions

        public void InitSplitters()
        {
            this.grdsProtocol.InitSplitters();
        }
        #region public methods

        /// <summary>
        /// The abnormal-store button needs a running session and an editable selected row;
        /// store-and-continue needs only a running session. Bit 64 of the grid flags tracks whether
        /// the selected row is editable.
        /// </summary>
        private void ResetControlsEnabled()
        {
            bool bIsEditable = isRecommendedEditableRow(this.grdsProtocol.SelectedRowIndex);

            this.pbStoreAbnormal.Enabled = m_bRunning && bIsEditable;
            this.pbStoreAndCnt.Enabled = m_bRunning;
            if (bIsEditable)
            {
                this.grdsProtocol.FlagsOfUserOperationsEnabled |= 64;
            }
            else
            {
                this.grdsProtocol.FlagsOfUserOperationsEnabled &= ~64;
            }
        }
        /// <summary>
        /// Both StartStatus and StopStatus recompute the buttons and grid flag right after changing
        /// the running state.
        /// </summary>
        public void StartStatus()
        {
            this.m_bRunning = true;
            ResetControlsEnabled();
        }
        public void StopStatus()
        {
            this.m_bRunning = false;
            ResetControlsEnabled();
        }


        /// <summary>
        /// Reloads first so old recommended rows vanish, then adds two input rows per point with
        /// the same number in column 0. With header plus 5 protocol rows (RowCount 6), the first
        /// point fills rows 6 and 7 numbered 6, and the second fills rows 8 and 9 numbered 7.
        /// </summary>
        public void RecommendedPointsUpdate(nmProtocolPoint[] points)
        {
            SetRedraw(false);
            try
            {
                DeleteRecommendedPoints();
                int pos = this.grdsProtocol.InParamsGrid.RowCount;
                foreach (var point in points)
                {
                    int colCountIn = this.grdsProtocol.InParamsGrid.ColCount;
                    // A point whose input count does not match the grid's value columns ends the
                    // method. Rows already added stay, and the finally block still restores
                    // redraw.
                    if (colCountIn != point.InParams.Length + 1) return; // точек невяк старого проекта

                    int colCountOut = this.grdsProtocol.OutParamsGrid.ColCount;

                    object[] arrsIn = new object[colCountIn];
                    arrsIn[0] = pos;
                    for (int i = 1; i < colCountIn; ++i)
                    {
                        arrsIn[i] = point.InParams[i - 1];
                    }

                    // Called once before each RowAdd, so each added row has a matching call.
                    this.grdsProtocol.AddCashedDTVal(1);
                    this.grdsProtocol.InParamsGrid.RowAdd(arrsIn, true, false, true);

                    int rowIndex = this.grdsProtocol.OutParamsGrid.RowCount;
                    if(colCountOut > 1)
                    {
                        // Column 1 of the output grid's last row receives the csCurrent label, but
                        // only when the output grid has a value column.
                        this.grdsProtocol.OutParamsGrid.ValueArr[rowIndex-1,1] = this.csCurrent;
                    }

                    this.grdsProtocol.AddCashedDTVal(1);
                    // This second row with the same inputs is the editable one that
                    // StoreAndContinue later reads.
                    this.grdsProtocol.InParamsGrid.RowAdd(arrsIn, true, false, true);

                    ++pos;
                }

                this.grdsProtocol.InParamsGrid.Resort();
                this.grdsProtocol.OutParamsGrid.Resort();
                this.grdsProtocol.SynParamsGrid.Resort();

                //  на последнюю запись
                nmGridCtl gridIn = this.grdsProtocol.InParamsGrid;
                Point pt = gridIn.GridCurPosGet();
                // X carries the row index here. The view scrolls to the first recommended row
                // (protocol count + 1) and the other grids are synchronized. The cursor then moves
                // to the row below it, the first editable row, in column 1.
                pt.X = this.m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count + 1;
                gridIn.GridCurScrollPosSet(pt);
                this.grdsProtocol.ScrollSynchronize(gridIn);
                pt.X += 1;
                pt.Y = 1; // yколонка с фактическими значениями
                gridIn.GridCurPosSet(pt);
            }
            catch(Exception e)
            {
                // Failures are logged and not rethrown, including the exception raised at the
                // scroll step when no project is set.
                nmProjInfoCls.AddToLog($"nmPrtclStatus.RecommendedPointsUpdate", e, true);
            }
            finally
            {
                SetRedraw(true);
            }
        }


        /**
        если нет такой точки, то возвращает -1.
        */
        private int FindFirstRecommendedPoint()
        {
            // Row 0 is the header and rows 1..Count hold the stored protocol, so recommended rows
            // start at Count + 1. With Count 5 and RowCount 10 it returns 6; with RowCount 6 it
            // returns -1. It also returns -1 when no project or task is selected.
            if(m_ProjInfo != null && m_ProjInfo.Tasks.SelectedTask != null && this.m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count+1 < this.grdsProtocol.InParamsGrid.RowCount)
            {
                return this.m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count+1;
            }
            else
            {
                return -1;
            }
        }

        private int DeleteRecommendedPoints()
        {
            // Refilling the grid from m_CurTask's stored protocol removes every appended
            // recommended row; the return value is the resulting row count.
            this.grdsProtocol.ProjInfoUpdate(m_ProjInfo, m_CurTask != null ? m_CurTask.CalcProtocol.GetProtocol() : null, m_CurTask);
            isUserChangedData = false;
            return this.grdsProtocol.InParamsGrid.RowCount; // число строк в таблице
        }

        #endregion public methods

        #region grid validation
        private bool isValidRowIndex(int rowIndex)
        {
            // Excludes row 0, so only data rows qualify.
            return rowIndex > 0 && rowIndex < grdsProtocol.InParamsGrid.RowCount;
        }

        private bool isValidRecommendedPointRowIndex(int firstRecommendedPointRowIndex, int rowIndex)
        {
            // Requires an existing recommended block (first index above 0) and a row at or after
            // its start.
            return isValidRowIndex(rowIndex) && firstRecommendedPointRowIndex > 0 && !(firstRecommendedPointRowIndex > rowIndex);
        }

        private bool isValidRecommendedPointRowIndex(int rowIndex)
        {
            // Each single-argument overload recomputes FindFirstRecommendedPoint. Callers testing
            // several conditions on one row pass the index themselves.
            return isValidRecommendedPointRowIndex(FindFirstRecommendedPoint(), rowIndex);
        }

        private bool isRecommendedReadonlyRow(int firstRecommendedPointRowIndex, int rowIndex)
        {
            // Counting from the first recommended row, odd positions are read-only. With first =
            // 6, rows 6 and 8 give 1 and 3 (read-only), while rows 7 and 9 give 2 and 4
            // (editable).
            return isValidRecommendedPointRowIndex(firstRecommendedPointRowIndex, rowIndex) && (rowIndex - firstRecommendedPointRowIndex + 1) % 2 != 0; ;
        }

        private bool isRecommendedReadonlyRow(int rowIndex)
        {
            return isRecommendedReadonlyRow(FindFirstRecommendedPoint(), rowIndex);
        }

        private bool isRecommendedEditableRow(int firstRecommendedPointRowIndex, int rowIndex)
        {
            // Editable rows are the second row of each pair.
            return isValidRecommendedPointRowIndex(firstRecommendedPointRowIndex, rowIndex) && !isRecommendedReadonlyRow(firstRecommendedPointRowIndex, rowIndex);
        }

        private bool isRecommendedEditableRow(int rowIndex)
        {
            return isRecommendedEditableRow(FindFirstRecommendedPoint(), rowIndex);
        }
        #endregion grid validation

        #region Button handlers
        /**
        Записывает внесeнные пользователем параметры в архив, как выходные данные задачи.
        Вычисляет и сохраняет значения синтетических параметров.
        */
        public bool StoreAndContinue()
        {
            // Returns false without raising the event when not running, or when the grid has two
            // rows or fewer, no input value column or no recommended block.
            if (!m_bRunning) return false;

            if (this.grdsProtocol.InParamsGrid.RowCount <= 2) return false;
            int colCountIn = this.grdsProtocol.InParamsGrid.ColCount;
            if (colCountIn < 2) return false;
            int firstRecommendedPointRowIndex = this.FindFirstRecommendedPoint();
            if (firstRecommendedPointRowIndex < 0) return false;

            List<nmProtocolPoint> newPoints = new List<nmProtocolPoint>();
            
            // Starts at the first editable row and steps by two. With first = 6 and RowCount 10,
            // rows 7 and 9 are read.
            for (int i = firstRecommendedPointRowIndex + 1; i < this.grdsProtocol.InParamsGrid.RowCount; i += 2)
            {
                nmProtocolPoint rowPoint = new nmProtocolPoint();
                rowPoint.CalcDateTime = default(DateTime).NowUTC();
                rowPoint.InParams = new object[colCountIn - 1];
                for (int j = 1; j < colCountIn; ++j)
                {
                    object val = this.grdsProtocol.InParamsGrid.ValueArr[i, j];
                    // At the first unconvertible value the cell is selected, an error is shown and
                    // false is returned. Points built so far are dropped and no event fires,
                    // although synthetic values written for earlier rows stay in the grid.
                    if (!nmConverter.CanConvertToDouble(val, false)) // не удается преобразовать входные параметры в double
                    {
                        this.grdsProtocol.SelectedRowIndex = i;
                        this.grdsProtocol.InParamsGrid.Grid.Col = j;
                        nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrtclStatuscpbStoreAndCnt_ClickConvertInErrorText, nmMUI.nmMUISupport.nmPrtclStatuscpbStoreAndCnt_ClickConvertErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    rowPoint.InParams[j-1] = val;
                }

                int colCountOut = this.grdsProtocol.OutParamsGrid.ColCount;
                if (colCountOut < 2) return false;
                rowPoint.OutParams = new object[colCountOut - 1];
                for (int j = 1; j < colCountOut; ++j)
                {
                    object val = this.grdsProtocol.OutParamsGrid.ValueArr[i, j];
                    if (!nmConverter.CanConvertToDouble(val, true)) // не удается преобразовать выходные функции в double
                    {
                        this.grdsProtocol.SelectedRowIndex = i;
                        this.grdsProtocol.OutParamsGrid.Grid.Col = j;
                        nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrtclStatuscpbStoreAndCnt_ClickConvertOutErrorText, nmMUI.nmMUISupport.nmPrtclStatuscpbStoreAndCnt_ClickConvertErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    rowPoint.OutParams[j-1] = val;
                }
                
                
                // Synthetic parameters are computed into rowPoint, then copied into the synthetic
                // grid so that column j shows SyntheticParams[j-1].
                nmProjInfo.nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask, rowPoint, false, false, true);

                {
                    int colCountSyn = this.grdsProtocol.SynParamsGrid.ColCount;
                    for (int j = 1; j < colCountSyn; ++j)
                    {
                        this.grdsProtocol.SynParamsGrid.ValueArr[i, j] = rowPoint.SyntheticParams[j-1];
                    }
                }

                newPoints.Add(rowPoint);
            }

            // All edited rows go out in a single event call, in row order.
            FireCurrentPointsComplete(newPoints.ToArray());
            return true;
        }
        #endregion Button handlers


        #region Events
        public delegate void CurrentPointsCompleteEventHandler(object sender, nmProtocolPoint[] points);
        public event CurrentPointsCompleteEventHandler CurrentPointsComplete;

        protected virtual void FireCurrentPointsComplete(nmProtocolPoint[] points)
        {
            // With no subscriber the collected points are simply discarded.
            if (CurrentPointsComplete != null)
            {
                CurrentPointsComplete(this, points);
            }
        }
        #endregion


        #region Control handlers
        private void nmPrtclStatus_Resize(object sender, EventArgs e)
        {
            // Splitters are set up only while the control is visible.
            if(this.Visible)
                this.InitSplitters();
        }
        private void nmPrtclStatus_Load(object sender, EventArgs e)
        {
            this.grdsResetProtocolFlags();
        }

        private string grdsProtocol_hGetGridProtocolString(object sender)
        {
            // The task name is appended only when both a project and a task are set.
            string strRetVal = nmMUI.nmMUISupport.nmPrtclStatusgrdsProtocol_hGetGridProtocolStringStatusforManualDataExchange;
            if (m_ProjInfo != null && m_CurTask != null)
            {
                strRetVal += nmMUI.nmMUISupport.nmPrtclStatusgrdsProtocol_hGetGridProtocolStringCurrentTask + m_CurTask.Name;
            }
            return strRetVal;
        }

        private bool grdsProtocol_BeforeRowEditBegin(object sender, int iRowIndex, int iColIndex, ref object objValOld)
        {
            // Editing is allowed only while running and only on editable recommended rows. Stored
            // protocol rows and read-only rows refuse it.
            if (!m_bRunning) return false;
            return isRecommendedEditableRow(FindFirstRecommendedPoint(), iRowIndex);
        }

        private bool grdsProtocol_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
        {
            // The edit is rejected when not running, or when the new value cannot be converted to
            // a number after commas are turned into dots.
            if (!m_bRunning) return false;
            // Запятые - на точки
            if(objValNew != null && !string.IsNullOrWhiteSpace((string)objValNew)) 
                objValNew = ((string)objValNew).Replace(',', '.');
            // Проверка на корректность
            if (!nmConverter.CanConvertToDouble(objValNew, true))
            {// обработку значения прерываем
                return false;
            }

            // If the cell held an abnormal value, the row's calculated parameters are dropped
            // before the new value is accepted.
            if(nmGridCtl.ValueIsAbnormal(objValOld))
                grdsProtocol.DropCalculatedParams(iRowIndex, iRowIndex);

            isUserChangedData = Convert.ToDouble(objValOld) != Convert.ToDouble(objValNew);

            return true;
        }
        private void grdsProtocol_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal)
        {
        }

        private bool grdsProtocol_RedrawRow(object sender, nmGridCtl grdColorReset, int iRowIndex, int iLeft, int iRight, ref nmRowCheckRetValInfo status, ref System.Drawing.Color foreColor, ref System.Drawing.Color backColor)
        {
            // Only read-only recommended rows get the disabled colors while running. Every path
            // returns false.
            if (!m_bRunning) return false;

            int firstRecommendedPointRowIndex = FindFirstRecommendedPoint();
            
            if (!isValidRecommendedPointRowIndex(firstRecommendedPointRowIndex, iRowIndex))
            {
                return false;
            }

            if (isRecommendedEditableRow(firstRecommendedPointRowIndex, iRowIndex))
            {
                return false;
            }

            if (isRecommendedReadonlyRow(firstRecommendedPointRowIndex, iRowIndex))
            {
                backColor = iosoColor.BackDisabled;
                foreColor = iosoColor.ForeDisabled;
                return false;
            }

            return false;
        }
        private bool grdsProtocol_NeedGridFirstColRefresh(object sender)
        {
            // The first-column refresh is requested only while running.
            return m_bRunning;
        }

        private void grdsProtocol_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            // Moving to another cell re-evaluates which buttons apply to the newly selected row.
            this.ResetControlsEnabled(); // update control status
        }
        private void grdsProtocol_ModifyMenuBeforePopUp(object sender, ContextMenuStrip mnu)
        {
            // hide cut operation for all cells
            ToolStripItem item = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridCutRow_Text);
            if (null != item) item.Visible = false;

            // disable (must be visible) paste operation for fact
            nmGridCtl grd = (nmGridCtl)mnu.SourceControl;
            item = nmContextMenuHelper.ItemByText(mnu, nmMUI.nmMUISupportForm.nmGridProtocol_nmGridProtocolCtl_MenuItem_mniGridPasteRow_Text);

            int rowIndex = grd.CurrentRowIndex;
            // Paste is offered only in the input or output grid, and only on an editable
            // recommended row. In the synthetic grid and on every other row it is hidden and
            // disabled.
            if (!ReferenceEquals(grd, this.grdsProtocol.SynParamsGrid) && isRecommendedEditableRow(rowIndex))
            {
                item.Visible = true;
                item.Enabled = true;
            }
            else
            {
                item.Visible = false;
                item.Enabled = false;
            }
        }
        private bool grdsProtocol_GridPaste(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            int iRowCount, iColCount;
            // Invalid or empty clipboard data is refused silently, single-row data is accepted,
            // and multi-row data is refused with an error message.
            if (!nmGridCtl.ClipBoardDataCheckStandart(out iRowCount, out iColCount))
            {// данных в буфере обмена нет или их формат не допустим
                return false;
            }

            if (1 == iRowCount)
            {
                return true;
            }

            nmMessageBox.ShowError(nmMUI.nmMUISupport.nmPrtclStatusMultiLinesDataPasteErr);
            return false;
        }

        private bool grdsProtocol_OnShowTooltip(object sender, int rowIndex, int colIndex, int colGlobalIndex, ref string text)
        {
            // Read-only rows show the recommended-values text and editable rows the actual-values
            // text. Row 0 returns true with the text unchanged; any other row returns false.
            if (this.isRecommendedReadonlyRow(rowIndex))
            {
                text = nmMUI.nmMUISupport.nmPrtclStatusRecommendedValues;
                return true;
            }
            else if (this.isRecommendedEditableRow(rowIndex))
            {
                text = nmMUI.nmMUISupport.nmPrtclStatusActualValues;
                return true;
            }
            else if (rowIndex == 0)
            {
                return true;
            }
            return false;
        }
        #endregion Control handlers

        #region Button handlers

        private void pbStoreAndCnt_Click(object sender, EventArgs e)
        {
            // The result is ignored; failures surface only through the message boxes inside
            // StoreAndContinue.
            StoreAndContinue();
        }

        /**
        Записывает внесенные пользователем параметры как невычисляемую точку в архив.
        */
        private void pbStoreAbnormal_Click(object sender, EventArgs e)
        {
            // Requires a running session, more than two input rows, at least one input value
            // column and an editable selected row.
            if (!m_bRunning) return;

            if (this.grdsProtocol.InParamsGrid.RowCount <= 2) return;
            if (this.grdsProtocol.InParamsGrid.ColCount < 2) return;
            int rowIndex = this.grdsProtocol.SelectedRowIndex;
            if (!isRecommendedEditableRow(rowIndex)) return;

            SetRedraw(false);
            try
            {
                this.grdsProtocol.SetNowCashedDTVal(rowIndex);

                // Row 0 is the header, so grid row r maps to protocol entry r - 1. A null entry
                // ends the handler after the cache update, and finally still restores redraw.
                int protocolIndex = rowIndex - 1;
                if (this.grdsProtocol.Protocol[protocolIndex] == null)
                {
                    return;
                }
                for (int i = 1; i < this.grdsProtocol.OutParamsGrid.ColCount; ++i)
                {
                    // Every output value column of the row gets a value from
                    // GenerateAbnormalValue.
                    this.grdsProtocol.OutParamsGrid.ValueArr[rowIndex, i] = nmMathHelper.GenerateAbnormalValue();
                }

                this.grdsProtocol.InParamsGrid.Resort();
                this.grdsProtocol.OutParamsGrid.Resort();

                // The grid is told that the output row changed. Unlike StoreAndContinue, no
                // CurrentPointsComplete event is raised here.
                this.grdsProtocol.AfterRowEdited(rowIndex, this.grdsProtocol.OutParamsGrid);
            }
            catch(Exception exc)
            {
                // Exceptions are logged and not rethrown.
                nmProjInfoCls.AddToLog("nmPrtclStatus.pbStoreAbnormal_Click", exc, true);
            }
            finally
            {
                SetRedraw(true);
            }
        }
        #endregion Button handlers
    }
}
