using System;
using System.Drawing;
using System.Windows.Forms;
using nmGrid;
using nmMathParser;
using nmMUI;
using nmProjInfo;

namespace nmTaskSetting
{
    /// <summary>
    /// The "all parameters" page of nmTaskSettingCtl (also shown by the project settings view): the
    /// task's input, output and synthetic parameters in three DataGridViews, one above the other,
    /// each with its header and the formula/bounds editor under it. Cell edits are handed to the
    /// owner through the nmGrid events; their column index is the grid column + 20, which tells
    /// them apart from the columns of the per-type nmGridCtl grids. Grid columns:
    /// input 0 number, 1 ID, 2 name, 3 description, 4 model, 5 format, 6 type, 7 lower, 8 upper, 9 formula or enum list;
    /// output 0 number, 1 ID, 2 name, 3 description, 4 model, 5 objective, 6 limit type, 7 lower, 8 upper;
    /// synthetic 0 number, 1 ID, 2 name, 3 description, 4 formula, 5 objective, 6 limit type, 7 lower, 8 upper.
    /// Column 0 holds the 1-based parameter number.
    /// </summary>
    public class nmParameters : UserControl
    {
        public enum ViewModes
        {
            TaskSettings,
            ProjSettings,
            modeStandard = TaskSettings, ProjectSetting = ProjSettings
        }

        /// <summary>Current (0-based) rows of the input, output and synthetic grids.</summary>
        public class Positions
        {
            public int InRowIndex;
            public int OutRowIndex;
            public int SynRowIndex;

            public Positions() { }

            public Positions(int inRowIndex, int outRowIndex, int synRowIndex)
            {
                InRowIndex = inRowIndex;
                OutRowIndex = outRowIndex;
                SynRowIndex = synRowIndex;
            }
        }

        public delegate void HeaderClickedEventHandler(object sender, nmTaskParamType paramType);

        public event nmEventHandlerBeforeRowEditBegin BeforeRowEditBegin;
        public event nmEventHandlerBeforeRowEditEnd BeforeRowEditEnd;
        public event nmEventHandlerBeforeRowAdd BeforeAddSynthetic;
        public event nmEventHandlerAfterRowAdd AfterAddSynthetic;
        public event nmEventHandlerBeforeRowDelete BeforeDeleteSynthetic;
        public event HeaderClickedEventHandler HeaderClicked;
        public event nmEventHandlerCellEnter CellEnter;

        private const int ciEventColOffset = 20;

        private readonly DataGridView[] m_Grids = new DataGridView[3];
        private readonly Panel[] m_EditorPanels = new Panel[3];
        private nmTaskInfo m_Task;
        private nmProjInfoCls m_ProjInfo;
        private object m_ValOld;
        private bool m_bFilling;

        public ViewModes ViewMode { get; set; }

        public DataGridView InputGrid { get { return m_Grids[0]; } }
        public DataGridView OutputGrid { get { return m_Grids[1]; } }
        public DataGridView SyntheticGrid { get { return m_Grids[2]; } }

        public nmParameters()
        {
            TableLayoutPanel tlp = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            string[] headers = { nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_Text,
                nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_Text,
                nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_Text };
            string[][] columns = {
                new[] { nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Number, nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_ID,
                    nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Name, nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Desc,
                    nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Model, nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Format,
                    nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Type, "", "", nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Definition },
                new[] { nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Number, nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_ID,
                    nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Name, nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Desc,
                    nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Model, nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Objective,
                    nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Type, "", "" },
                new[] { nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Number, nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_ID,
                    nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Name, nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Desc,
                    nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Definition, nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Objective,
                    nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Type, "", "" } };
            // Editable columns of each grid; the others are read-only.
            int[][] editable = { new[] { 6, 7, 8, 9 }, new[] { 5, 6, 7, 8 }, new[] { 2, 3, 5, 6, 7, 8 } };
            nmTaskParamType[] types = { nmTaskParamType.In, nmTaskParamType.Out, nmTaskParamType.Synthetic };
            for (int i = 0; i < 3; i++)
            {
                tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 33.3f));
                DataGridView dgv = new DataGridView
                {
                    Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                    RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.CellSelect, MultiSelect = false,
                    Name = "dgv" + types[i]
                };
                for (int c = 0; c < columns[i].Length; c++)
                {
                    int iCol = dgv.Columns.Add("col" + c, columns[i][c]);
                    dgv.Columns[iCol].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dgv.Columns[iCol].ReadOnly = Array.IndexOf(editable[i], c) < 0;
                }
                dgv.CellBeginEdit += dgv_CellBeginEdit;
                dgv.CellEndEdit += dgv_CellEndEdit;
                dgv.CellEnter += dgv_CellEnter;
                dgv.KeyDown += dgv_KeyDown;
                m_Grids[i] = dgv;

                nmTaskParamType type = types[i];
                Label lbl = new Label { Text = headers[i], Dock = DockStyle.Top, Font = new Font(Font, FontStyle.Bold), Cursor = Cursors.Hand };
                lbl.Click += delegate { if (HeaderClicked != null) HeaderClicked(this, type); };
                m_EditorPanels[i] = new Panel { Dock = DockStyle.Bottom, Height = 0 };

                Panel pnl = new Panel { Dock = DockStyle.Fill, Margin = new Padding(0) };
                pnl.Controls.Add(dgv);
                pnl.Controls.Add(m_EditorPanels[i]);
                pnl.Controls.Add(lbl);
                tlp.Controls.Add(pnl, 0, i);
            }
            Controls.Add(tlp);
        }

        public bool IsInputGrid(DataGridView grid) { return grid == InputGrid; }
        public bool IsOutputGrid(DataGridView grid) { return grid == OutputGrid; }
        public bool IsSyntheticGrid(DataGridView grid) { return grid == SyntheticGrid; }

        /// <summary>Hosts the input, output and synthetic editors under their grids.</summary>
        public void SetEditors(Control[] editors)
        {
            for (int i = 0; i < 3 && i < editors.Length; i++)
            {
                m_EditorPanels[i].Height = editors[i].Height;
                m_EditorPanels[i].Controls.Add(editors[i]);
                editors[i].Dock = DockStyle.Fill;
            }
        }

        public Positions Position
        {
            get
            {
                return new Positions(CurrentRow(InputGrid), CurrentRow(OutputGrid), CurrentRow(SyntheticGrid));
            }
            set
            {
                if (value == null)
                    return;
                SelectRow(InputGrid, value.InRowIndex);
                SelectRow(OutputGrid, value.OutRowIndex);
                SelectRow(SyntheticGrid, value.SynRowIndex);
            }
        }

        private static int CurrentRow(DataGridView dgv)
        {
            return dgv.CurrentCell == null ? 0 : dgv.CurrentCell.RowIndex;
        }

        private void SelectRow(DataGridView dgv, int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= dgv.RowCount)
                return;
            bool bFilling = m_bFilling;
            m_bFilling = true;
            try
            {
                int col = dgv.CurrentCell == null ? 0 : dgv.CurrentCell.ColumnIndex;
                dgv.CurrentCell = dgv.Rows[rowIndex].Cells[col];
            }
            catch { }
            finally { m_bFilling = bFilling; }
        }

        /// <summary>
        /// Fills the three grids from the value arrays of the per-type grids (columns as in
        /// nmTaskSettingCtl.ciColInIndex_*, ciColOutIndex_*, ciColSynIndex_*) and the task's bounds.
        /// </summary>
        public void FillByTaskAndDataArrays(nmTaskInfo task, object[,] input, object[,] output, object[,] synthetic, nmProjInfoCls projInfo, bool restorePos)
        {
            Positions pos = Position;
            m_Task = task;
            m_ProjInfo = projInfo;
            m_bFilling = true;
            try
            {
                Fill(InputGrid, input, new[] { 0, 1, 2, 3, 4, 5, 6 });
                Fill(OutputGrid, output, new[] { 0, 1, 2, 3, 4, 5, 6 });
                Fill(SyntheticGrid, synthetic, new[] { 0, 1, 2, 3, 5, 4, 6 });
                for (int r = 0; r < InputGrid.RowCount; r++)
                    SetInputRow(r);
                for (int r = 0; r < OutputGrid.RowCount && r < task.OutParams.Count; r++)
                {
                    nmOutTaskParamInfo p = task.OutParams.Item(r);
                    SetBounds(OutputGrid, r, (int)p.LimitType, p.LimitBottom, p.LimitTop);
                }
                for (int r = 0; r < SyntheticGrid.RowCount && r < task.SyntheticParams.Count; r++)
                {
                    nmSyntheticTaskParamInfo p = task.SyntheticParams.Item(r);
                    SetBounds(SyntheticGrid, r, (int)p.LimitType, p.LimitBottom, p.LimitTop);
                }
            }
            finally
            {
                m_bFilling = false;
            }
            if (restorePos)
                Position = pos;
        }

        private static void Fill(DataGridView dgv, object[,] arr, int[] arrCols)
        {
            dgv.Rows.Clear();
            if (arr == null)
                return;
            for (int r = 0; r < arr.GetLength(0); r++)
            {
                object[] row = new object[dgv.ColumnCount];
                for (int c = 0; c < arrCols.Length; c++)
                    row[c] = arr[r, arrCols[c]];
                dgv.Rows.Add(row);
            }
        }

        // Bits of the limit types: MaxLimited = 1, MinLimited = 2, MinMaxLimited = 3.
        private static void SetBounds(DataGridView dgv, int r, int limitType, object bottom, object top)
        {
            dgv.Rows[r].Cells[7].Value = (limitType & 2) != 0 ? bottom : null;
            dgv.Rows[r].Cells[8].Value = (limitType & 1) != 0 ? top : null;
            dgv.Rows[r].Cells[7].ReadOnly = (limitType & 2) == 0;
            dgv.Rows[r].Cells[8].ReadOnly = (limitType & 1) == 0;
        }

        /// <summary>A formula or an enum list goes to column 9, bounds to columns 7 and 8.</summary>
        private void SetInputRow(int r)
        {
            if (m_Task == null || r >= m_Task.InParams.Count)
                return;
            nmInTaskParamInfo p = m_Task.InParams.Item(Convert.ToInt32(InputGrid.Rows[r].Cells[0].Value) - 1);
            bool formula = p.Type == nmInTaskParamType.Dependent;
            DataGridViewCellCollection cells = InputGrid.Rows[r].Cells;
            cells[7].Value = formula || p.IsEnum ? null : (object)p.LimitBottom;
            cells[8].Value = formula || p.IsEnum ? null : (object)p.LimitTop;
            cells[9].Value = formula ? p.Formula : p.IsEnum ? nmMathParserUI.EnumToString(p.dArrEnumVals) : null;
            cells[7].ReadOnly = cells[8].ReadOnly = formula || p.IsEnum;
            cells[9].ReadOnly = !formula;
        }

        /// <summary>Re-applies the editable cells of the current input row after its type changed.</summary>
        public void UpdateCurrentRowStyles()
        {
            if (InputGrid.CurrentCell != null)
                SetInputRow(InputGrid.CurrentCell.RowIndex);
        }

        /// <summary>True when the grids hold this very task's values, its parameters row by row.</summary>
        public bool IsTaskCompatible(nmTaskInfo task)
        {
            if (task == null || task != m_Task || m_ProjInfo == null)
                return false;
            if (InputGrid.RowCount != task.InParams.Count || OutputGrid.RowCount != task.OutParams.Count ||
                SyntheticGrid.RowCount != task.SyntheticParams.Count)
                return false;
            for (int r = 0; r < task.InParams.Count; r++)
                if (!Equals(InputGrid.Rows[r].Cells[1].Value, m_ProjInfo.GetStringID(task.InParams.Item(r))))
                    return false;
            for (int r = 0; r < task.OutParams.Count; r++)
                if (!Equals(OutputGrid.Rows[r].Cells[1].Value, m_ProjInfo.GetStringID(task.OutParams.Item(r))))
                    return false;
            return true;
        }

        private void dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            m_ValOld = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (BeforeRowEditBegin != null && !BeforeRowEditBegin(sender, e.RowIndex, e.ColumnIndex + ciEventColOffset, ref m_ValOld))
                e.Cancel = true;
        }

        private void dgv_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex];
            object objValNew = cell.Value;
            if (Equals(objValNew, m_ValOld) || BeforeRowEditEnd == null)
                return;
            object valOld = m_ValOld;
            if (BeforeRowEditEnd(sender, e.RowIndex, e.ColumnIndex + ciEventColOffset, valOld, ref objValNew))
                cell.Value = objValNew;
            else
                cell.Value = valOld;
            // The limit type just set opens or closes the row's bound cells.
            if (e.ColumnIndex == 6 && sender == OutputGrid)
                SetBounds(OutputGrid, e.RowIndex, (int)m_Task.OutParams.Item(e.RowIndex).LimitType, m_Task.OutParams.Item(e.RowIndex).LimitBottom, m_Task.OutParams.Item(e.RowIndex).LimitTop);
            else if (e.ColumnIndex == 6 && sender == SyntheticGrid)
                SetBounds(SyntheticGrid, e.RowIndex, (int)m_Task.SyntheticParams.Item(e.RowIndex).LimitType, m_Task.SyntheticParams.Item(e.RowIndex).LimitBottom, m_Task.SyntheticParams.Item(e.RowIndex).LimitTop);
        }

        private void dgv_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (m_bFilling || CellEnter == null)
                return;
            DataGridView dgv = (DataGridView)sender;
            CellEnter(sender, e.RowIndex, e.ColumnIndex, dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }

        /// <summary>As in nmGridCtl: Insert adds a synthetic parameter, Delete removes the current one.</summary>
        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender != SyntheticGrid || e.Modifiers != Keys.None || SyntheticGrid.IsCurrentCellInEditMode)
                return;
            if (e.KeyCode == Keys.Insert)
            {
                if (BeforeAddSynthetic != null && BeforeAddSynthetic(sender) && AfterAddSynthetic != null)
                    AfterAddSynthetic(sender, SyntheticGrid.RowCount);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && SyntheticGrid.CurrentCell != null)
            {
                if (BeforeDeleteSynthetic != null)
                    BeforeDeleteSynthetic(sender, SyntheticGrid.CurrentCell.RowIndex);
                e.Handled = true;
            }
        }
    }
}
