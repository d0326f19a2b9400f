/*
 * A Windows Forms dialog for editing the Rbf algorithm settings RBase, NLayers, LambdaNS and K.
 * For each input parameter it also holds a scale factor S, shown in a grid beside a step-frequency
 * diagram. SetData loads the diagram first, because recommended S values are computed from its
 * steps and limits. It then fills the grid, sets UseS (which triggers a recalculation) and passes
 * the output data to the error-estimate control. Edits to the grid, the numeric controls or the
 * check box recompute the RBase(S) and penalized columns and move the diagram's user mark to the
 * current row. Apply raises OnApply, ignores any exception from it, then refreshes the
 * error-estimate control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalraTo;
using static nmMUI.nmMUISupport.Approximator;
using static CalraTo.SelteRexModel.Algorithms;
using nmShared;
using nmWinControls;
using nmGraphs;


namespace SelteRex
{
    public class dlgAlgRbfProps : Form
    {
        /// <summary>
        /// Set by the caller; each text is shown in the description panel when the matching numeric
        /// control gets focus.
        /// </summary>
        public string RBaseDesc;
        public string NLayersDesc;
        public string LambdaNSDesc;

        /// <summary>
        /// Texts are replaced only after InitializeComponent, because the controls do not exist
        /// before it runs.
        /// </summary>
        public dlgAlgRbfProps()
        {
            InitializeComponent();
            InitTextValues();

            helpProvider.HelpNamespace = Program.HelpPath;
            
            // The label's designer colors become the colors HightlightControl restores,
            // overwriting the field defaults.
            LblAlgPropsBackColor = lblRBase.BackColor;
            LblAlgPropsForeColor = lblRBase.ForeColor;

            iosoBorderHelper.Attach(new Control[] { pnlPropDesc, dgMain, diagramStep });
        }

        //=========================================================
        //  Инициализация строк на формах
        //=========================================================
        private void InitTextValues()
        {
            // Replaces the designer's texts, titles and column headers with the strings held in
            // dlgRbfProps.
            this.Text = dlgRbfProps.Text;
            
            lblS.Text = dlgRbfProps.lblS_Text;
            lblSRecommendedFormula1.Text = dlgRbfProps.lblSRecommendedFormula1_Text;
            lblSRecommendedFormula2.Text = dlgRbfProps.lblSRecommendedFormula2_Text;
            lblSRecommendedFormula3.Text = dlgRbfProps.lblSRecommendedFormula3_Text;
            lblRBaseSFormula.Text = dlgRbfProps.lblRBaseSFormula_Text;

            chbxUseS.Text = dlgRbfProps.chbxUseS_Text;

            pbRecommended.Text = dlgRbfProps.pbRecommended_Text;
            pbApply.Text = dlgRbfProps.pbApply_Text;
            pbOk.Text = dlgRbfProps.pbOk_Text;
            pbCancel.Text = dlgRbfProps.pbCancel_Text;

            colNumber.HeaderText = dlgRbfProps.dgMain_colNumber_HeaderText;
            colName.HeaderText = dlgRbfProps.dgMain_colName_HeaderText;
            colAverageStep.HeaderText = dlgRbfProps.dgMain_colAverageStep_HeaderText;
            colStepDeviation.HeaderText = dlgRbfProps.dgMain_colStepDeviation_HeaderText;
            colS.HeaderText = dlgRbfProps.dgMain_colS_HeaderText;
            colRBaseS.HeaderText = dlgRbfProps.dgMain_colRBaseS_HeaderText;
            colPenalized.HeaderText = dlgRbfProps.dgMain_colPenalized_HeaderText;

            diagramStep.AxisXTitle = dlgRbfProps.diagram_AxisXTitle;
            diagramStep.AxisYTitle = dlgRbfProps.diagram_AxisYTitle;
        }

        //=========================================================
        //  Подсветка параметра и соответствующей ему группы
        //=========================================================
        private Color LblAlgPropsBackColor = SystemColors.Control;
        /// <summary>
        /// Defaults only until the constructor copies lblRBase's colors.
        /// </summary>
        private Color LblAlgPropsForeColor = Color.FromArgb(68, 68, 68);

        private void HightlightControl(Control ctl, bool hightlight)
        {
            ctl.BackColor = hightlight ? SystemColors.Highlight : LblAlgPropsBackColor;
            ctl.ForeColor = hightlight ? SystemColors.HighlightText : LblAlgPropsForeColor;
        }

        /// <summary>
        /// Exactly one control ends up highlighted; the rest are reset. For example, focusing
        /// nudNLayers highlights lblNLayers and restores lblRBase and lblLambdaNS.
        /// </summary>
        private void HightlightControlInGroup(Control ctlHighlight, params Control[] ctls)
        {
            foreach (var ctl in ctls)
                HightlightControl(ctl, ctl == ctlHighlight);
        }
        
        
        //=========================================================
        //  Интерфейсные свойства
        //=========================================================
        private void SetAlgPropDescription(string name, string desc)
        {
            lblPropName.Text = name;
            lblPropDesc.Text = desc;
        }

        /// <summary>
        /// Converts between double and the NumericUpDown decimal, whose designer range is 1 to
        /// 1000000. Setting a new value raises ValueChanged, which recalculates RBase(S) for every
        /// row.
        /// </summary>
        public double RBase
        {
            get { return (double)nudRBase.Value; }
            set { nudRBase.Value = (decimal)value; }
        }
        
        /// <summary>
        /// The designer range is 1 to 1000. A change recalculates the penalized column through
        /// nudNLayers_ValueChanged.
        /// </summary>
        public int NLayers
        {
            get { return (int)nudNLayers.Value; }
            set { nudNLayers.Value = (decimal)value; }
        }

        /// <summary>
        /// No recalculation in this dialog depends on LambdaNS; its value is only carried to the
        /// caller.
        /// </summary>
        public double LambdaNS
        {
            get { return (double)nudLambdaNS.Value; }
            set { nudLambdaNS.Value = (decimal)value; }
        }

        public string RBaseName
        {
            get { return lblRBase.Text; }
            set { lblRBase.Text = value; }
        }

        public string NLayersName
        {
            get { return lblNLayers.Text; }
            set { lblNLayers.Text = value; }
        }

        public string LambdaNSName
        {
            get { return lblLambdaNS.Text; }
            set { lblLambdaNS.Text = value; }
        }

        /// <summary>
        /// These lists belong to the diagram control and are filled by its SetData.
        /// CalcSRecommended and the limit checks read Steps and Limits from them.
        /// </summary>
        public List<string> ModelParams { get { return diagramStep.ParamNames; } }
        
        public List<double[]> Values { get { return diagramStep.Values; } }
        
        public List<lornetroFrequencyDiagram.Limit> Limits { get { return diagramStep.Limits; } }

        public List<double[]> Hits { get { return diagramStep.Hits; } }
        
        public List<double[]> Steps { get { return diagramStep.Steps; } }

        /// <summary>
        /// The designer range is 0 to 10. A change overwrites every row's S with its recommended
        /// value, but only while UseS is checked.
        /// </summary>
        public double K
        {
            get { return (double)nudK.Value; }
            set { nudK.Value = (decimal)value; }
        }
     
        /// <summary>
        /// CheckedChanged fires only on an actual change. The setter therefore also calls the
        /// handler directly, so the grid's read-only state and RBase(S) cells are refreshed even
        /// when the value is unchanged.
        /// </summary>
        public bool UseS
        {
            get
            {
                return chbxUseS.Checked;
            }
            set
            {
                chbxUseS.Checked = value;
                chbxUseS_CheckedChanged(null, EventArgs.Empty);
            }
        }

        public double[] S
        {
            get
            {
                // S is read from the displayed text and placed by each row's parameter index, so
                // the result stays in parameter order even when the rows are sorted.
                double[] arrS = new double[dgMain.RowCount]; 
                for (int i = 0; i < dgMain.RowCount; i++)
                    arrS[RowParamIndex(i)] = Convert.ToDouble(dgMain.Rows[i].Cells[colS.Index].FormattedValue);
                return arrS;
            }
        }
        
        
        //=========================================================
        //  Расчет параметров
        //=========================================================
        private double CalcRBaseS(double dblSRecommended)
        {
            // Scales the current RBase by the given S through Utils.CalcRBaseS.
            return Utils.CalcRBaseS(RBase, dblSRecommended);
        }

        private double CalcPenalized(double rBase, double nLayers)
        {
            // Divides by 2 to the power NLayers-1. For example, RBase(S) 3 with NLayers 5 gives 3
            // / 16 = 0.1875; with NLayers 1 the value is unchanged.
            return rBase / Math.Pow(2, nLayers - 1);
        }

        /// <summary>
        /// The recommended S depends on the diagram's Steps for that parameter together with RBase
        /// and K. The average and deviation it returns are the values FillGrid shows.
        /// </summary>
        private double CalcSRecommended(int paramIndex, out double average, out double deviation)
        {
            return Utils.CalcSRecommended(paramIndex, Steps, RBase, K, out average, out deviation);
        }

        private double CalcSRecommended(int paramIndex)
        {
            double average, deviation;
            return CalcSRecommended(paramIndex, out average, out deviation);
        }

        private double CalcSRecommended()
        {
            // Uses the parameter currently selected in the diagram.
            return CalcSRecommended(diagramStep.SelectedParam);
        }

        
        //=========================================================
        //  Запись рассчитанного в таблицу
        //=========================================================
        private void RecalcRBaseAll(bool bChecked, bool calcRecommended)
        {
            // When bChecked is false, the grid is left untouched and only the mark is reset.
            // Otherwise each row is recomputed. With calcRecommended, the row's S is first
            // overwritten with the recommended value for its parameter index, so sorting the grid
            // does not mix up parameters.
            if (bChecked)
                for (int i = 0; i < dgMain.RowCount; i++)
                {
                    if (calcRecommended)
                    {
                        double dblSRecommended = CalcSRecommended(RowParamIndex(i));
                        dgMain.Rows[i].Cells[colS.Index].Value = Utils.SmartRound(dblSRecommended, 999, 4);
                    }
                    RecalcRBaseS(i);
                }
            ResetCurrentUserMarkXValue();
        }

        private void RecalcRBaseAll(bool calcRecommended)
        {
            RecalcRBaseAll(chbxUseS.Checked, calcRecommended);
        }

        /// <summary>
        /// A guard against re-entry, because writing cells here can raise grid events that lead
        /// back into this method.
        /// </summary>
        private bool recalcRBaseS_called = false;
        
        private void RecalcRBaseS(int rowIndex)
        {
            if (recalcRBaseS_called)
                return;
            // The previous flag value is restored in finally, so the guard is released even after
            // an early return or an exception.
            bool old_called = recalcRBaseS_called;
            recalcRBaseS_called = true;

            try
            {
                // While UseS is unchecked, the RBase(S) and penalized cells keep whatever they
                // last showed.
                if (chbxUseS.Checked == false)
                    return;

                double dblS = Convert.ToDouble(dgMain.Rows[rowIndex].Cells[colS.Index].FormattedValue);
                int paramIndex = RowParamIndex(rowIndex);
                
                // If the rounded maximum S or the cell's S is not positive, the calculation uses S
                // = 1. The S cell itself is not rewritten here.
                double dblMaxS = Utils.SmartRound(
                    Utils.MaxS(RBase, Limits[paramIndex].Max, 15),
                    999, 4);
                if ((dblMaxS <= 0.0) || (dblS <= 0.0))
                    dblS = 1;
                
                double dblRBaseS = CalcRBaseS(dblS);
                
                dgMain.Rows[rowIndex].Cells[colRBaseS.Index].Value =  Utils.SmartRound(dblRBaseS, 999, 4);
                dgMain.Rows[rowIndex].Cells[colPenalized.Index].Value = Utils.SmartRound(CalcPenalized(dblRBaseS, NLayers), 999, 4);
            }
            catch (Exception)
            {
            }
            finally
            {
                recalcRBaseS_called = old_called;
            }
        }

        /// <summary>
        /// Recomputes RBase(S) from the S values already in the grid; no S is replaced by a
        /// recommended one.
        /// </summary>
        private void RecalcRBaseS()
        {
            for (int i = 0; i < dgMain.RowCount; i++)
                RecalcRBaseS(i);
            ResetCurrentUserMarkXValue();
        }

        /// <summary>
        /// Returns -1 for a row index outside the grid.
        /// </summary>
        private int RowParamIndex(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= dgMain.RowCount)
                return -1;
            return RowParamIndex(dgMain.Rows[rowIndex]);
        }

        private int RowParamIndex(DataGridViewRow row)
        {
            if (row == null)
                return -1;

            // Column 0 is the hidden colNumber, which FillGrid fills with the parameter index. A
            // NaN cell value yields -1.
            double d = Utils.GetCellValue(row, 0);
            if (!Double.IsNaN(d))
                return (int)d;

            return -1;
        }

        /// <summary>
        /// The mark is hidden when the row's average step is 0. Its position is clamped to the
        /// diagram's limits for this index. Outside the range, the label format is the literal
        /// rounded value with an arrow, so it shows the true RBase(S) at the edge. For example,
        /// with Max 10 and RBase(S) 12.5 the mark sits at 10 labelled "-&gt; 12.5". Inside the
        /// range, the format gets as many '#' digits as SmartRoundDecimals returns.
        /// </summary>
        private void ResetUserMarkXValue(int rowIndex)
        {
            diagramStep.UserMarkVisible = (Convert.ToDouble(dgMain.Rows[rowIndex].Cells[colAverageStep.Index].Value) != 0);

            double rBaseS = Convert.ToDouble(dgMain.Rows[rowIndex].Cells[colRBaseS.Index].Value);
            
            double x = rBaseS;
            string prefix="";
            string postfix="";
            string format="";
            if (x > diagramStep.Limits[rowIndex].Max)
            {
                prefix = "-> ";
                postfix = "";
                x = diagramStep.Limits[rowIndex].Max;
                format = nmShared.nmMathHelper.SmartRound(rBaseS, 999, 4).ToString();
            }
            else
            if (x < diagramStep.Limits[rowIndex].Min)
            {
                prefix = "";
                postfix = " <-";
                x = diagramStep.Limits[rowIndex].Min;
                format = nmShared.nmMathHelper.SmartRound(rBaseS, 999, 4).ToString();
            }
            else
            {
                format = "{0:0." + new string('#', nmShared.nmMathHelper.SmartRoundDecimals(rBaseS, 999, 4)) + "}";
            }

            diagramStep.UserMarkLabelFormat = prefix + format + postfix;
            diagramStep.UserMarkXValue = x;
        }

        /// <summary>
        /// Does nothing when there is no current cell, as when the grid is empty.
        /// </summary>
        private void ResetCurrentUserMarkXValue()
        {
            if (dgMain.CurrentCell != null
                && dgMain.CurrentCell.RowIndex >= 0
                && dgMain.CurrentCell.RowIndex < dgMain.Rows.Count)
                ResetUserMarkXValue(dgMain.CurrentCell.RowIndex);
        }


        /// <summary>
        /// Rebuilds the rows in parameter order and writes each index into the hidden column. An S
        /// that is missing, either because arrS is null or the entry is NaN, falls back to the
        /// recommended value. S is replaced by 1 under the same positivity check RecalcRBaseS uses.
        /// With no model parameters, the grid is left empty.
        /// </summary>
        private void FillGrid(double[] arrS)
        {
            dgMain.Rows.Clear();
            if (ModelParams.Count == 0)
                return;

            for (int i = 0; i < ModelParams.Count; i++)
            {
                double average, deviation;
                double dblSRecommended = CalcSRecommended(i, out average, out deviation);
                // Average and deviation are shown rounded with SmartRound(…, 99, 3), while S and
                // the derived values use (…, 999, 4).
                average = Utils.SmartRound(average, 99, 3);
                deviation = Utils.SmartRound(deviation, 99, 3);
                
                double dblS = (arrS != null) ? arrS[i] : Double.NaN;
                if (Double.IsNaN(dblS)) 
                    dblS = dblSRecommended;

                double dblMaxS = Utils.SmartRound(
                    Utils.MaxS(RBase, Limits[i].Max, 15),
                    999, 4);
                if ((dblMaxS <= 0.0) || (dblS <= 0.0))
                     dblS = 1;

                double dblRBaseS = CalcRBaseS(dblS);
                dgMain.Rows.Add(new object[] {
                    i,
                    ModelParams[i],
                    average,
                    deviation,
                    Utils.SmartRound(dblS, 999, 4),
                    Utils.SmartRound(dblRBaseS, 999, 4),
                    Utils.SmartRound(CalcPenalized(dblRBaseS, NLayers), 999, 4)
                });
            }
            
            // Setting the current cell to the diagram's selected parameter raises RowEnter, which
            // positions the diagram's user mark.
            dgMain.CurrentCell = dgMain.Rows[diagramStep.SelectedParam].Cells[colName.Index];
        }

        /// <summary>
        /// The diagram must be loaded first, because CalcSRecommended, Limits and ModelParams all
        /// read from it.
        /// </summary>
        public void SetData(
            List<string> modelInParamNames,
            List<double[]> inParamValues,
            bool useS,
            double[] arrS,
            int selectedInParam,
            List<string> modelOutParamNames,
            List<double[]> outParamValues, bool showUncheckedOutParams, int selectedOutParam,
            int[] callIndexes
        )
        {
            //Входные параметры
            diagramStep.SetData(
                modelInParamNames,
                inParamValues,
                null,
                selectedInParam,
                lornetroFrequencyDiagram.SourceTypes.Current, 
                false,
                true
            );

            // A null or empty S array is replaced by recommended values, one per input parameter.
            if ((arrS == null) || (arrS.Length == 0))
            {
                arrS = new double[modelInParamNames.Count];
                for (int i = 0; i < arrS.Length; i++)
                    arrS[i] = CalcSRecommended(i);
            }

            // When UseS is off and every S equals exactly 1, all of them are replaced by
            // recommended values. For example, {1, 1} is replaced but {1, 2} is kept. When UseS is
            // on, arrS is kept as given.
            var s1_all = !useS;
            if (s1_all)
                foreach (var d in arrS)
                {
                    s1_all = (1 == d);
                    if (!s1_all)
                        break;
                }

            if (s1_all)
                for (var i = 0; i < arrS.Length; i++)
                    arrS[i] = CalcSRecommended(i);

            FillGrid(arrS);

            // Set after FillGrid, so the recalculation triggered through the setter finds the rows
            // already present.
            UseS = useS;
            
            //Выходные параметры
            Algorithm algRBF = new Rbf(Rbf.Modes.Recommended);
            // The error-estimate control receives the name of a recommended-mode Rbf instance
            // together with the output data.
            apprErrEstimateCtl.SetData(
                algRBF.Name,
                modelOutParamNames, 
                showUncheckedOutParams, selectedOutParam,
                inParamValues, outParamValues,
                callIndexes
            );
        }

        /// <summary>
        /// Raised by Apply for both the Apply and OK buttons; handlers read the dialog's
        /// properties.
        /// </summary>
        public event EventHandler OnApply;
        private void RaiseOnApply()
        {
            if (OnApply != null)
                OnApply(this, new EventArgs());
        }
        

        //=========================================================
        //  Обработчики событий дочерних форм
        //=========================================================
        private object _oldSRecommended = null;
        /// <summary>
        /// A guard that stops CellEndEdit from re-entering itself while it writes back into the S
        /// cell.
        /// </summary>
        private bool dgMain_CellEndEdit_called = false;

        
        /// <summary>
        /// Only edits in the S column matter. Their starting value is kept so CellEndEdit can
        /// restore it.
        /// </summary>
        private void dgMain_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewColumn col = dgMain.Columns[e.ColumnIndex];
            if (col != colS)
                return;
            
            DataGridViewRow row = dgMain.Rows[e.RowIndex];
            _oldSRecommended = row.Cells[colS.Index].Value;
        }

        private void dgMain_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool oldCalled = dgMain_CellEndEdit_called;
            try
            {
                if (dgMain_CellEndEdit_called)
                    return;
                dgMain_CellEndEdit_called = true;

                DataGridViewColumn col = dgMain.Columns[e.ColumnIndex];
                if (col != colS)
                    return;
                DataGridViewRow row = dgMain.Rows[e.RowIndex];


                object newValue = row.Cells[colS.Index].Value;

                double d;
                // Numeric cell values are converted directly. Any other value is parsed as text,
                // and a failed parse becomes NaN.
                if ((newValue is double) || (newValue is int) || (newValue is decimal) || (newValue is float))
                    d = Convert.ToDouble(newValue);
                else
                if (!Double.TryParse(newValue.ToString(), out d))
                    d = Double.NaN;
                
                // NaN or infinity puts back the value saved in CellBeginEdit.
                if (Double.IsInfinity(d) || Double.IsNaN(d))
                {
                    //Возвращаем прежнее значение в ячейку грида
                    row.Cells[colS.Index].Value = _oldSRecommended;
                }
                else
                {
                    int paramIndex = RowParamIndex(e.RowIndex);
                    double dblMaxS = Utils.SmartRound(
                        Utils.MaxS(RBase, Limits[paramIndex].Max, 15),
                        999, 4);
                    // A non-positive S, or a non-positive rounded maximum S, is replaced by 1
                    // before rounding. For example, typing 0 stores 1.
                    if ((dblMaxS <= 0.0) || (d <= 0.0))
                        row.Cells[colS.Index].Value = 1;

                    row.Cells[colS.Index].Value = Utils.SmartRound(Convert.ToDouble(row.Cells[colS.Index].Value), 999, 4);

                    RecalcRBaseS(row.Index);
                    ResetCurrentUserMarkXValue();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The saved value is cleared after every edit, whether or not it was used.
                _oldSRecommended = null;
                dgMain_CellEndEdit_called = oldCalled;
            }
        }

        /// <summary>
        /// Keeps the diagram's selected parameter and user mark in step with the current row, using
        /// the row's stored index rather than its position.
        /// </summary>
        private void dgMain_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            diagramStep.SelectedParam = RowParamIndex(dgMain.Rows[e.RowIndex]);
            ResetUserMarkXValue(e.RowIndex);
        }
        
        /// <summary>
        /// Clicking a label focuses its numeric control, whose Enter handler then shows the
        /// description and highlight.
        /// </summary>
        private void lblsAlgProps_Click(object sender, EventArgs e)
        {
            if (sender == lblRBase)
                nudRBase.Focus();
            else
            if (sender == lblNLayers)
                nudNLayers.Focus();
            else
            if (sender == lblLambdaNS)
                nudLambdaNS.Focus();
        }

        /// <summary>
        /// Fills the description panel and highlights the label that belongs to the focused numeric
        /// control.
        /// </summary>
        private void nudsAlgProps_Enter(object sender, EventArgs e)
        {
            Control lblToHightlight = null;
            if (sender == nudRBase)
            {
                SetAlgPropDescription(RBaseName, RBaseDesc);
                lblToHightlight = lblRBase;
            }
            else
            if (sender == nudNLayers)
            {
                SetAlgPropDescription(NLayersName, NLayersDesc);
                lblToHightlight = lblNLayers;
            }
            else
            if (sender == nudLambdaNS)
            {
                SetAlgPropDescription(LambdaNSName, LambdaNSDesc);
                lblToHightlight = lblLambdaNS;
            }
            if (lblToHightlight != null)
                HightlightControlInGroup(lblToHightlight, lblRBase, lblNLayers, lblLambdaNS);
        }


        /// <summary>
        /// With UseS off, the S column becomes read-only and takes the RBase(S) column's background
        /// color, and the selection turns light gray.
        /// </summary>
        private void UpdateGridReadonly()
        {
            dgMain.Columns[colS.Index].ReadOnly = !chbxUseS.Checked;
            dgMain.Columns[colS.Index].DefaultCellStyle.BackColor = chbxUseS.Checked
                ? Color.White
                : dgMain.Columns[colRBaseS.Index].DefaultCellStyle.BackColor;

            dgMain.DefaultCellStyle.SelectionBackColor = chbxUseS.Checked
                ? SystemColors.Highlight
                : Color.LightGray;
        }

        private void chbxUseS_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGridReadonly();

            // Keeps the current S values and only recomputes what depends on them.
            RecalcRBaseAll(false);
        }

        private void nudRBase_ValueChanged(object sender, System.EventArgs e)
        {
            // RBase changes recompute RBase(S) and the penalized column, but the S values stay as
            // they are.
            RecalcRBaseS();
        }

        private void nudNLayers_ValueChanged(object sender, System.EventArgs e)
        {
            RecalcRBaseS();
        }

        private void nudK_ValueChanged(object sender, System.EventArgs e)
        {
            // Only a K change replaces the S values with freshly recommended ones.
            RecalcRBaseAll(true);
        }
        
        /// <summary>
        /// An exception thrown by an OnApply handler is ignored, so the error-estimate view is
        /// still refreshed.
        /// </summary>
        private void Apply()
        {
            try
            {
                RaiseOnApply(); 
            }
            catch (Exception)
            {
            }

            apprErrEstimateCtl.UpdateView();
        }
        
        private void pbApply_Click(object sender, EventArgs e)
        {
            Apply();
        }
        
        /// <summary>
        /// The designer sets pbOk's DialogResult to OK, so the dialog closes after the settings are
        /// applied.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            Apply();
        }

        /// <summary>
        /// Each setter raises ValueChanged only when the value actually changes. The explicit
        /// recalculation covers the case where K already equals 2.5.
        /// </summary>
        private void pbRecommended_Click(object sender, EventArgs e)
        {
            RBase = 3;
            NLayers = 5;
            LambdaNS = 0;
            K = 2.5;

            if (chbxUseS.Checked)
                RecalcRBaseAll(true);
        }

        /// <summary>
        /// Column widths are measured while auto-sizing by all cells. Auto-sizing is then switched
        /// off, and the measured widths are written back to every column except colName and
        /// colPenalized.
        /// </summary>
        private void dlgRbfProps_Shown(object sender, EventArgs e)
        {
            //Настройки отображения грида
            //Раздвигание столбцов
            dgMain.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            int[] w = new int[dgMain.ColumnCount];
            for (int i = 0; i < dgMain.ColumnCount; i++)
                w[i] = dgMain.Columns[i].Width;
            
            dgMain.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            
            for (int i = 0; i < dgMain.ColumnCount; i++)
            {
                DataGridViewColumn col = dgMain.Columns[i];
                if (col != colName && col != colPenalized)
                    col.Width = w[i];
            }
        }
        
        
        //----------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgAlgRbfProps));
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.dgMain = new nmWinControls.lornetroDataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAverageStep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStepDeviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRBaseS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPenalized = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nudRBase = new System.Windows.Forms.NumericUpDown();
            this.nudNLayers = new System.Windows.Forms.NumericUpDown();
            this.nudLambdaNS = new System.Windows.Forms.NumericUpDown();
            this.lblS = new System.Windows.Forms.Label();
            this.chbxUseS = new System.Windows.Forms.CheckBox();
            this.pnlS = new System.Windows.Forms.Panel();
            this.diagramStep = new lornetroFrequencyDiagramCtl();
            this.pbRecommended = new System.Windows.Forms.Button();
            this.pbApply = new System.Windows.Forms.Button();
            this.pnlPropDesc = new System.Windows.Forms.Panel();
            this.lblPropDesc = new System.Windows.Forms.RichTextBox();
            this.lblPropName = new System.Windows.Forms.Label();
            this.lblLambdaNS = new System.Windows.Forms.Label();
            this.lblNLayers = new System.Windows.Forms.Label();
            this.lblRBase = new System.Windows.Forms.Label();
            this.lblSRecommendedFormula3 = new System.Windows.Forms.Label();
            this.nudK = new System.Windows.Forms.NumericUpDown();
            this.lblRBaseSFormula = new System.Windows.Forms.Label();
            this.lblSRecommendedFormula1 = new System.Windows.Forms.Label();
            this.lblSRecommendedFormula2 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.apprErrEstimateCtl = new iosoApproximationErrEstimateCtl();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNLayers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLambdaNS)).BeginInit();
            this.pnlS.SuspendLayout();
            this.pnlPropDesc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudK)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(1142, 572);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(101, 27);
            this.pbCancel.TabIndex = 8;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(1034, 572);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(101, 27);
            this.pbOk.TabIndex = 7;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dgMain
            // 
            this.dgMain.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.dgMain.AllowUserToAddRows = false;
            this.dgMain.AllowUserToDeleteRows = false;
            this.dgMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgMain.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgMain.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.ButtonHighlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgMain.ColumnHeadersHeight = 48;
            this.dgMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colName,
            this.colAverageStep,
            this.colStepDeviation,
            this.colS,
            this.colRBaseS,
            this.colPenalized});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle2.SelectionBackColor = global::nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgMain.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgMain.EnableHeadersVisualStyles = false;
            this.dgMain.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(198)))), ((int)(((byte)(198)))));
            this.dgMain.Location = new System.Drawing.Point(5, 27);
            this.dgMain.Name = "dgMain";
            this.dgMain.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = global::nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgMain.RowHeadersVisible = false;
            this.dgMain.RowHeadersWidth = 24;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dgMain.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgMain.Size = new System.Drawing.Size(496, 296);
            this.dgMain.TabIndex = 4;
            this.dgMain.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgMain_CellBeginEdit);
            this.dgMain.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellEndEdit);
            this.dgMain.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_RowEnter);
            // 
            // colNumber
            // 
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.colNumber.DefaultCellStyle = dataGridViewCellStyle5;
            this.colNumber.HeaderText = "№";
            this.colNumber.MinimumWidth = 6;
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Visible = false;
            this.colNumber.Width = 50;
            // 
            // colName
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colName.DefaultCellStyle = dataGridViewCellStyle6;
            this.colName.HeaderText = "Параметр";
            this.colName.MinimumWidth = 6;
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 96;
            // 
            // colAverageStep
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle7.Format = "0.#################";
            this.colAverageStep.DefaultCellStyle = dataGridViewCellStyle7;
            this.colAverageStep.HeaderText = "Ср.шаг";
            this.colAverageStep.MinimumWidth = 6;
            this.colAverageStep.Name = "colAverageStep";
            this.colAverageStep.ReadOnly = true;
            this.colAverageStep.Width = 76;
            // 
            // colStepDeviation
            // 
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle8.Format = "0.#################";
            this.colStepDeviation.DefaultCellStyle = dataGridViewCellStyle8;
            this.colStepDeviation.HeaderText = "Ср.кв. откл.";
            this.colStepDeviation.MinimumWidth = 6;
            this.colStepDeviation.Name = "colStepDeviation";
            this.colStepDeviation.ReadOnly = true;
            this.colStepDeviation.Width = 96;
            // 
            // colS
            // 
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle9.Format = "0.#################";
            dataGridViewCellStyle9.NullValue = null;
            this.colS.DefaultCellStyle = dataGridViewCellStyle9;
            this.colS.HeaderText = "S";
            this.colS.MinimumWidth = 6;
            this.colS.Name = "colS";
            this.colS.Width = 40;
            // 
            // colRBaseS
            // 
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle10.Format = "0.#################";
            this.colRBaseS.DefaultCellStyle = dataGridViewCellStyle10;
            this.colRBaseS.HeaderText = "RBase(S)";
            this.colRBaseS.MinimumWidth = 6;
            this.colRBaseS.Name = "colRBaseS";
            this.colRBaseS.ReadOnly = true;
            this.colRBaseS.Width = 84;
            // 
            // colPenalized
            // 
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle11.Format = "0.#################";
            this.colPenalized.DefaultCellStyle = dataGridViewCellStyle11;
            this.colPenalized.HeaderText = "RBase(S) / 2^(Nlayers -1)";
            this.colPenalized.MinimumWidth = 6;
            this.colPenalized.Name = "colPenalized";
            this.colPenalized.ReadOnly = true;
            this.colPenalized.Width = 125;
            // 
            // nudRBase
            // 
            this.nudRBase.DecimalPlaces = 2;
            this.nudRBase.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudRBase.Location = new System.Drawing.Point(233, 12);
            this.nudRBase.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudRBase.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRBase.Name = "nudRBase";
            this.nudRBase.Size = new System.Drawing.Size(65, 22);
            this.nudRBase.TabIndex = 0;
            this.nudRBase.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRBase.ValueChanged += new System.EventHandler(this.nudRBase_ValueChanged);
            this.nudRBase.Enter += new System.EventHandler(this.nudsAlgProps_Enter);
            // 
            // nudNLayers
            // 
            this.nudNLayers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudNLayers.Location = new System.Drawing.Point(233, 39);
            this.nudNLayers.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNLayers.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNLayers.Name = "nudNLayers";
            this.nudNLayers.Size = new System.Drawing.Size(65, 22);
            this.nudNLayers.TabIndex = 1;
            this.nudNLayers.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNLayers.ValueChanged += new System.EventHandler(this.nudNLayers_ValueChanged);
            this.nudNLayers.Enter += new System.EventHandler(this.nudsAlgProps_Enter);
            // 
            // nudLambdaNS
            // 
            this.nudLambdaNS.DecimalPlaces = 3;
            this.nudLambdaNS.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudLambdaNS.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudLambdaNS.Location = new System.Drawing.Point(233, 67);
            this.nudLambdaNS.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudLambdaNS.Name = "nudLambdaNS";
            this.nudLambdaNS.Size = new System.Drawing.Size(65, 22);
            this.nudLambdaNS.TabIndex = 2;
            this.nudLambdaNS.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudLambdaNS.Enter += new System.EventHandler(this.nudsAlgProps_Enter);
            // 
            // lblS
            // 
            this.lblS.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblS.Location = new System.Drawing.Point(12, 98);
            this.lblS.Name = "lblS";
            this.lblS.Size = new System.Drawing.Size(283, 20);
            this.lblS.TabIndex = 82;
            this.lblS.Text = "S - масштабный коэф.для параметров. ";
            this.lblS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbxUseS
            // 
            this.chbxUseS.AutoSize = true;
            this.chbxUseS.Location = new System.Drawing.Point(5, 5);
            this.chbxUseS.Name = "chbxUseS";
            this.chbxUseS.Size = new System.Drawing.Size(283, 21);
            this.chbxUseS.TabIndex = 3;
            this.chbxUseS.Text = "Использовать индивидуальные BRase";
            this.chbxUseS.UseVisualStyleBackColor = true;
            this.chbxUseS.CheckedChanged += new System.EventHandler(this.chbxUseS_CheckedChanged);
            // 
            // pnlS
            // 
            this.pnlS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlS.BackColor = System.Drawing.SystemColors.Window;
            this.pnlS.Controls.Add(this.dgMain);
            this.pnlS.Controls.Add(this.diagramStep);
            this.pnlS.Controls.Add(this.chbxUseS);
            this.pnlS.Location = new System.Drawing.Point(12, 227);
            this.pnlS.Name = "pnlS";
            this.pnlS.Size = new System.Drawing.Size(805, 330);
            this.pnlS.TabIndex = 84;
            // 
            // diagramStep
            // 
            this.diagramStep.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.diagramStep.AxisXTitle = "Step size";
            this.diagramStep.AxisYTitle = "HIts";
            this.diagramStep.Location = new System.Drawing.Point(503, 27);
            this.diagramStep.Name = "diagramStep";
            this.diagramStep.Size = new System.Drawing.Size(297, 296);
            this.diagramStep.TabIndex = 75;
            this.diagramStep.UserMarkLabelFormat = "{0}";
            this.diagramStep.UserMarkToolTip = "RBaseS";
            this.diagramStep.UserMarkVisible = true;
            this.diagramStep.UserMarkXValue = 12.5D;
            // 
            // pbRecommended
            // 
            this.pbRecommended.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbRecommended.Location = new System.Drawing.Point(12, 572);
            this.pbRecommended.Margin = new System.Windows.Forms.Padding(4);
            this.pbRecommended.Name = "pbRecommended";
            this.pbRecommended.Size = new System.Drawing.Size(161, 27);
            this.pbRecommended.TabIndex = 5;
            this.pbRecommended.Text = "Рекомендуемые";
            this.pbRecommended.Click += new System.EventHandler(this.pbRecommended_Click);
            // 
            // pbApply
            // 
            this.pbApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbApply.Location = new System.Drawing.Point(926, 572);
            this.pbApply.Margin = new System.Windows.Forms.Padding(4);
            this.pbApply.Name = "pbApply";
            this.pbApply.Size = new System.Drawing.Size(101, 27);
            this.pbApply.TabIndex = 6;
            this.pbApply.Text = "Принять";
            this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
            // 
            // pnlPropDesc
            // 
            this.pnlPropDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPropDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPropDesc.Controls.Add(this.lblPropDesc);
            this.pnlPropDesc.Controls.Add(this.lblPropName);
            this.pnlPropDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.pnlPropDesc.Location = new System.Drawing.Point(317, 12);
            this.pnlPropDesc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlPropDesc.Name = "pnlPropDesc";
            this.pnlPropDesc.Size = new System.Drawing.Size(500, 201);
            this.pnlPropDesc.TabIndex = 87;
            // 
            // lblPropDesc
            // 
            this.lblPropDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPropDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPropDesc.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPropDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblPropDesc.Location = new System.Drawing.Point(6, 23);
            this.lblPropDesc.Name = "lblPropDesc";
            this.lblPropDesc.ReadOnly = true;
            this.lblPropDesc.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.lblPropDesc.Size = new System.Drawing.Size(488, 173);
            this.lblPropDesc.TabIndex = 9;
            this.lblPropDesc.TabStop = false;
            this.lblPropDesc.Text = "Property description\n";
            // 
            // lblPropName
            // 
            this.lblPropName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPropName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPropName.Location = new System.Drawing.Point(0, 0);
            this.lblPropName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblPropName.Name = "lblPropName";
            this.lblPropName.Padding = new System.Windows.Forms.Padding(3, 2, 0, 0);
            this.lblPropName.Size = new System.Drawing.Size(498, 20);
            this.lblPropName.TabIndex = 0;
            this.lblPropName.Text = "Property Name";
            // 
            // lblLambdaNS
            // 
            this.lblLambdaNS.Location = new System.Drawing.Point(12, 67);
            this.lblLambdaNS.Name = "lblLambdaNS";
            this.lblLambdaNS.Size = new System.Drawing.Size(215, 20);
            this.lblLambdaNS.TabIndex = 80;
            this.lblLambdaNS.Text = "LambdaNS:";
            this.lblLambdaNS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblLambdaNS.Click += new System.EventHandler(this.lblsAlgProps_Click);
            // 
            // lblNLayers
            // 
            this.lblNLayers.Location = new System.Drawing.Point(12, 39);
            this.lblNLayers.Name = "lblNLayers";
            this.lblNLayers.Size = new System.Drawing.Size(215, 20);
            this.lblNLayers.TabIndex = 78;
            this.lblNLayers.Text = "NLayers: ";
            this.lblNLayers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNLayers.Click += new System.EventHandler(this.lblsAlgProps_Click);
            // 
            // lblRBase
            // 
            this.lblRBase.Location = new System.Drawing.Point(12, 12);
            this.lblRBase.Name = "lblRBase";
            this.lblRBase.Size = new System.Drawing.Size(215, 19);
            this.lblRBase.TabIndex = 76;
            this.lblRBase.Text = "RBase: ";
            this.lblRBase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRBase.Click += new System.EventHandler(this.lblsAlgProps_Click);
            // 
            // lblSRecommendedFormula3
            // 
            this.lblSRecommendedFormula3.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblSRecommendedFormula3.Location = new System.Drawing.Point(12, 170);
            this.lblSRecommendedFormula3.Name = "lblSRecommendedFormula3";
            this.lblSRecommendedFormula3.Size = new System.Drawing.Size(194, 20);
            this.lblSRecommendedFormula3.TabIndex = 88;
            this.lblSRecommendedFormula3.Text = "   где K =";
            this.lblSRecommendedFormula3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudK
            // 
            this.nudK.DecimalPlaces = 2;
            this.nudK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudK.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudK.Location = new System.Drawing.Point(233, 170);
            this.nudK.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudK.Name = "nudK";
            this.nudK.Size = new System.Drawing.Size(65, 22);
            this.nudK.TabIndex = 89;
            this.nudK.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudK.ValueChanged += new System.EventHandler(this.nudK_ValueChanged);
            // 
            // lblRBaseSFormula
            // 
            this.lblRBaseSFormula.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblRBaseSFormula.Location = new System.Drawing.Point(12, 194);
            this.lblRBaseSFormula.Name = "lblRBaseSFormula";
            this.lblRBaseSFormula.Size = new System.Drawing.Size(286, 19);
            this.lblRBaseSFormula.TabIndex = 91;
            this.lblRBaseSFormula.Text = "RBase(S) = S * RBase";
            this.lblRBaseSFormula.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSRecommendedFormula1
            // 
            this.lblSRecommendedFormula1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblSRecommendedFormula1.Location = new System.Drawing.Point(12, 122);
            this.lblSRecommendedFormula1.Name = "lblSRecommendedFormula1";
            this.lblSRecommendedFormula1.Size = new System.Drawing.Size(283, 20);
            this.lblSRecommendedFormula1.TabIndex = 92;
            this.lblSRecommendedFormula1.Text = "Рекомендуется:";
            this.lblSRecommendedFormula1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSRecommendedFormula2
            // 
            this.lblSRecommendedFormula2.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblSRecommendedFormula2.Location = new System.Drawing.Point(12, 147);
            this.lblSRecommendedFormula2.Name = "lblSRecommendedFormula2";
            this.lblSRecommendedFormula2.Size = new System.Drawing.Size(283, 19);
            this.lblSRecommendedFormula2.TabIndex = 93;
            this.lblSRecommendedFormula2.Text = "   S = Ср.шаг + Ср.кв.отклонение * K,";
            this.lblSRecommendedFormula2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // apprErrEstimateCtl
            // 
            this.apprErrEstimateCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.apprErrEstimateCtl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.apprErrEstimateCtl.Location = new System.Drawing.Point(820, 12);
            this.apprErrEstimateCtl.Name = "apprErrEstimateCtl";
            this.apprErrEstimateCtl.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.apprErrEstimateCtl.Size = new System.Drawing.Size(424, 545);
            this.apprErrEstimateCtl.TabIndex = 94;
            // 
            // dlgAlgRbfProps
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(1255, 612);
            this.Controls.Add(this.apprErrEstimateCtl);
            this.Controls.Add(this.pbApply);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.lblSRecommendedFormula1);
            this.Controls.Add(this.nudK);
            this.Controls.Add(this.pnlPropDesc);
            this.Controls.Add(this.lblS);
            this.Controls.Add(this.pbRecommended);
            this.Controls.Add(this.pnlS);
            this.Controls.Add(this.nudLambdaNS);
            this.Controls.Add(this.lblLambdaNS);
            this.Controls.Add(this.nudNLayers);
            this.Controls.Add(this.lblNLayers);
            this.Controls.Add(this.nudRBase);
            this.Controls.Add(this.lblRBase);
            this.Controls.Add(this.lblSRecommendedFormula2);
            this.Controls.Add(this.lblSRecommendedFormula3);
            this.Controls.Add(this.lblRBaseSFormula);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.helpProvider.SetHelpKeyword(this, "start.htm#node24");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1000, 500);
            this.Name = "dlgAlgRbfProps";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки алгоритма РБФ";
            this.Shown += new System.EventHandler(this.dlgRbfProps_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNLayers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLambdaNS)).EndInit();
            this.pnlS.ResumeLayout(false);
            this.pnlS.PerformLayout();
            this.pnlPropDesc.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudK)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        /// <summary>
        /// Declared as DataGridView but created in InitializeComponent as a lornetroDataGridView.
        /// </summary>
        private System.Windows.Forms.DataGridView dgMain;
        /// <summary>
        /// Holds the parameter names, values, limits and steps that the grid calculations read, and
        /// shows the RBase(S) user mark.
        /// </summary>
        private lornetroFrequencyDiagramCtl diagramStep;
        private System.Windows.Forms.NumericUpDown nudRBase;
        private System.Windows.Forms.NumericUpDown nudNLayers;
        private System.Windows.Forms.NumericUpDown nudLambdaNS;
        private System.Windows.Forms.Label lblS;
        private System.Windows.Forms.CheckBox chbxUseS;
        private System.Windows.Forms.Panel pnlS;
        private System.Windows.Forms.Button pbRecommended;
        private System.Windows.Forms.Button pbApply;
        private System.Windows.Forms.Panel pnlPropDesc;
        private System.Windows.Forms.Label lblPropName;
        private System.Windows.Forms.Label lblLambdaNS;
        private System.Windows.Forms.Label lblNLayers;
        private System.Windows.Forms.Label lblRBase;
        private System.Windows.Forms.Label lblSRecommendedFormula3;
        private System.Windows.Forms.NumericUpDown nudK;
        private System.Windows.Forms.Label lblRBaseSFormula;
        private System.Windows.Forms.RichTextBox lblPropDesc;
        private System.Windows.Forms.Label lblSRecommendedFormula1;
        private System.Windows.Forms.Label lblSRecommendedFormula2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAverageStep;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStepDeviation;
        private System.Windows.Forms.DataGridViewTextBoxColumn colS;
        private System.Windows.Forms.DataGridViewTextBoxColumn colRBaseS;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPenalized;
        /// <summary>
        /// Receives the output-parameter data in SetData and is refreshed on every Apply.
        /// </summary>
        private iosoApproximationErrEstimateCtl apprErrEstimateCtl;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
