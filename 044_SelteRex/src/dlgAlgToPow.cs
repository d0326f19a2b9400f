/*
 * Shows the selected algorithm's fit for one output parameter as an editable power-form formula,
 * with offset C, scale S, rounding and, for polynomial fits, the degree. The constructor fills the
 * parameter list; `_loaded` turns on only in the Shown handler, so no formula is built and no
 * events reach the owner before then. After that, each control handler returns early while
 * `_freeseEvents` is set, and otherwise rebuilds the text and raises `DataChanged`. The auto
 * button asks the owner for C and S through `RequestAutoSettings`. Manual mode makes the text
 * editable, and recalculation checks it with a `Calculator` before notifying.
 */
using nmMUI;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalraTo;
using nmWinControls;

namespace SelteRex
{
    public partial class dlgAlgToPow : Form
    {
        /// <summary>
        /// Stays false until the Shown handler runs, so selections made in the constructor reach
        /// neither the formula box nor any subscriber.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// While true, every control handler returns at once; it is set around programmatic value
        /// changes so they do not each trigger an update.
        /// </summary>
        private bool _freeseEvents;
        private SelteRexModel _model;
        private string _algName;

        /// <summary>
        /// `selectedParamIndex` must be a valid index into `outParamCols`, and `SelectedAlgorithm`
        /// depends on that selection. For a polynomial fit the degree box shows M−1 (M = 8 shows
        /// 7). Setting it fires `nudPower_ValueChanged`, which writes the same M back.
        /// </summary>
        public dlgAlgToPow(SelteRexModel model, string algName, List<DataGridViewColumn> outParamCols, Int32 selectedParamIndex)
        {
            InitializeComponent();
            InitTextValues();
            _model = model;
            _algName = algName;
            foreach (var col in outParamCols)
                cmbOutParams.Items.Add(new frmMain.iosoDataGridViewColumn(col));
            cmbOutParams.SelectedIndex = selectedParamIndex;
            cmbRoundTo.SelectedIndex = 0;
            lblPower.Visible = lblN.Visible = nudPower.Visible = SelectedAlgorithm is SelteRexModel.Algorithms.PolynomialFit;
            if (SelectedAlgorithm is SelteRexModel.Algorithms.PolynomialFit)
                nudPower.Value = ((SelteRexModel.Algorithms.PolynomialFit)SelectedAlgorithm).M - 1;
        }

       /// <summary>
       /// The combo items are cleared and refilled before the constructor sets the rounding
       /// selection, because clearing afterwards would drop that selection.
       /// </summary>
       private void InitTextValues()
        {
            Text = nmMUI.nmMUISupport.Approximator.dlgToPow.Text;
            lblOutParams.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.lblOutParams_Text;
            gbxAdjustment.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.gbxAdjustment_Text;
            lblC.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.lblC_Text;
            lblS.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.lblS_Text;
            lblPower.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.lblPower_Text;
            pbDrop.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.pbDrop_Text; 
            pbAuto.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.pbAuto_Text;
            lblWarning.Text = nmMUI.nmMUISupport.Approximator.dlgToPow.lblWarning_Text;  
            toolTip.SetToolTip(pbRecalculate, nmMUI.nmMUISupport.Approximator.dlgToPow.pbRecalculate_ToolTipText);
            toolTip.SetToolTip(pbFormulaManually, nmMUI.nmMUISupport.Approximator.dlgToPow.pbFormulaManually_ToolTipText);
            toolTip.SetToolTip(pbCopyToClipboard, nmMUI.nmMUISupport.Approximator.dlgToPow.pbCopyToClipboard_ToolTipText);
            cmbRoundTo.Items.Clear();
            cmbRoundTo.Items.AddRange(new object[] {
            nmMUI.nmMUISupport.Approximator.dlgToPow.cmbRoundTo_Item0_Text,
            nmMUI.nmMUISupport.Approximator.dlgToPow.cmbRoundTo_Item1_Text,
            nmMUI.nmMUISupport.Approximator.dlgToPow.cmbRoundTo_Item2_Text});
        }

        public int SelectedParamIndex { get { return cmbOutParams.SelectedIndex; } }

        /// <summary>
        /// Looks up the model's algorithms by the selected column's parameter index, then by
        /// `_algName`. It needs an item selected, because a null item fails on `BaseColumn`.
        /// </summary>
        public SelteRexModel.Algorithms.Algorithm SelectedAlgorithm
        {
            get
            {
                var col = ((frmMain.iosoDataGridViewColumn)cmbOutParams.SelectedItem).BaseColumn;
                var alg = _model.AlgorithmList[DataGridViewColumnEx.Info(col).ParamIndex][_algName];
                return alg;
            }
        }

        public double PowC { get { return (double)nudC.Value; } }
        public double PowS { get { return (double)nudS.Value; } }
        /// <summary>
        /// Packs the rounding mode into one int: -1 means no rounding, a value of 0 or more is that
        /// many decimal places, and -n-2 is n significant digits. For example, 3 significant digits
        /// gives -5, and 0 digits gives -2, which stays distinct from -1.
        /// </summary>
        public int PowCoeffRounding
        {
            get
            {
                switch (cmbRoundTo.SelectedIndex)
                {
                    case 0: return -1;
                    case 1: return (int)nudRoundTo.Value;
                    case 2: return -(int)nudRoundTo.Value - 2;
                }
                return -1;
            }
        }

        /// <summary>
        /// Does nothing before `_loaded`. A zero scale is reported as text, and C = 0 with S = 1
        /// picks the simpler formula image. Only barycentric algorithms can render, and any
        /// exception message goes into the box in place of a formula.
        /// </summary>
        private void UpdateFormula()
        {
            if (!_loaded)
                return;
            if (decimal.Zero == nudS.Value)
            {
                dfFormula.Text = "ERROR: division by zero. S (scale) must be <> 0.";
                return;
            }
            lblFormula.Image = decimal.Zero == nudC.Value && decimal.One == nudS.Value ?
                                SelteRex.Properties.Resources.formula2 : SelteRex.Properties.Resources.formula;
            try
            {
                var alg = SelectedAlgorithm;
                if (alg is SelteRexModel.Algorithms.BarycentricBase)
                    dfFormula.Text = ((SelteRexModel.Algorithms.BarycentricBase)SelectedAlgorithm).PowToString((double)nudC.Value, (double)nudS.Value,
                                     SelteRexModel.Algorithms.BarycentricBase.PowToStringModes.MultiplicationSign | SelteRexModel.Algorithms.BarycentricBase.PowToStringModes.ShowY, PowCoeffRounding);
                else dfFormula.Text = "ERROR: function is not supported by this algorithm.";
            }
            catch (Exception ex)
            {
                dfFormula.Text = "ERROR: " + ex.Message;
            }
        }

        /// <summary>
        /// True only in manual mode, where the user's edited text replaces the generated one.
        /// </summary>
        public bool PreparedPowUser { get { return !dfFormula.ReadOnly; } }
        public string PreparedPowUserExpression { get { return dfFormula.Text; } }

        public delegate void DataChangedEventHandler(object sender, bool interpolate);
        public event DataChangedEventHandler DataChanged;
        /// <summary>
        /// Returns true without rebuilding the formula when not loaded or when nothing is
        /// subscribed. It returns false only after a rebuild or a subscriber throws and the error
        /// has been shown, and callers use that result to decide whether to go on.
        /// </summary>
        private bool RaiseDataChanged(bool updateFormula, bool interpolate)
        {
            if (!_loaded)
                return true;
            if (DataChanged == null)
                return true;
            try
            {
                if (updateFormula)
                    UpdateFormula();
                DataChanged(this, interpolate);
                return true;
            }
            catch (Exception exc)
            {
                nmMessageBox.ShowError(this, "ERROR! Change the formula or settings.\r\n" + exc.Message, "Error");
                return false;
            }
        }

        public event EventHandler SelectedParameterChanged;
        /// <summary>
        /// Any exception from subscribers is swallowed.
        /// </summary>
        private void RaiseSelectedParameterChanged()
        {
            if (!_loaded)
                return; 
            if (SelectedParameterChanged != null)
            {
                try
                {
                    SelectedParameterChanged(this, EventArgs.Empty);
                }
                catch (Exception)
                {
                }
            }
        }

        public delegate void RequestAutoSettingsEventHandler(object sender, out double c, out double s);
        public event RequestAutoSettingsEventHandler RequestAutoSettings;
        /// <summary>
        /// Runs even before `_loaded`. It saves and restores `_freeseEvents` so that writing C and
        /// S does not re-enter `nuds_ValueChanged`. If a value cannot be converted or is outside
        /// ±1000000, the exception is swallowed and any assignment already made is kept.
        /// </summary>
        private void RaiseRequestAutoSettings()
        {
            if (RequestAutoSettings == null)
                return;
            var freeseEvents = _freeseEvents;
            _freeseEvents = true;
            try
            {
                double c, s;
                RequestAutoSettings(this, out c, out s);
                nudC.Value = (decimal)c;
                nudS.Value = (decimal)s;
            }
            catch (Exception)
            { }
            _freeseEvents = freeseEvents;
        }

        /// <summary>
        /// The first full update happens here. Only if it succeeds are auto settings requested and
        /// the caret moved to the start of the text.
        /// </summary>
        private void dlgToPow_Shown(object sender, EventArgs e)
        {
            _loaded = true;
            if (_freeseEvents)
                return;
            if (RaiseDataChanged(true, false))
            {
                pbAuto_Click(null, null);
                dfFormula.SelectionStart = 0;
                dfFormula.SelectionLength = 0;
            }
        }

        private void pbCopyToClipboard_Click(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            Clipboard.Clear();
            Clipboard.SetText(dfFormula.Text);
        }

        /// <summary>
        /// A zero scale shows the error in the box and skips notifying the owner.
        /// </summary>
        private void nuds_ValueChanged(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            if (decimal.Zero == nudS.Value)
            {
                dfFormula.Text = "ERROR: division by zero. S (scale) must be <> 0.";
                return;
            }
            OnDataChanged(true);
        }

        /// <summary>
        /// Writes M = degree + 1 into a polynomial fit and raises with interpolate set, so the
        /// owner refits. The formula is rebuilt again afterwards so it reflects the model after
        /// subscribers have run.
        /// </summary>
        private void nudPower_ValueChanged(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            var alg = SelectedAlgorithm;
            if (alg is SelteRexModel.Algorithms.PolynomialFit)
                ((SelteRexModel.Algorithms.PolynomialFit)alg).M = (int)nudPower.Value + 1;
            if (RaiseDataChanged(true, true))
                UpdateFormula();
        }

        /// <summary>
        /// `UpdateFormula` runs first so the box is current even when `RaiseDataChanged` returns
        /// early for want of subscribers.
        /// </summary>
        private void OnDataChanged(bool reapproximate)
        {
            UpdateFormula();
            RaiseDataChanged(true, false);
        }

        private void cmbRoundTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            // The digit count is disabled in "no rounding" mode, since `PowCoeffRounding` ignores
            // it there.
            nudRoundTo.Enabled = cmbRoundTo.SelectedIndex != 0;
            OnDataChanged(false);
        }

        private void cmbOutParams_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            RaiseSelectedParameterChanged();
            OnDataChanged(false);
        }

        private void pbAuto_Click(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            RaiseRequestAutoSettings();
            OnDataChanged(false);
        }

        private void pbDrop_Click(object sender, EventArgs e)
        {
            if (_freeseEvents)
                return;
            // Events are frozen so that resetting both values produces a single update through the
            // direct call below, not two.
            _freeseEvents = true;
            nudC.Value = 0;
            nudS.Value = 1;
            _freeseEvents = false;
            nuds_ValueChanged(null, null);
        }

        /// <summary>
        /// The toggle state lives in the button's border width: 1 means on, 0 means off.
        /// </summary>
        private bool FormulaManuallyChecked
        {
            get
            {
                return pbFormulaManually.FlatAppearance.BorderSize != 0;
            }
            set
            {
                pbFormulaManually.FlatAppearance.BorderSize = value ? 1 : 0;
            }
        }

        private void pbFormulaManually_Click(object sender, EventArgs e)
        {
            // The toggle flips before the freeze check, so the button's look can change while the
            // text box stays as it was.
            FormulaManuallyChecked = !FormulaManuallyChecked;
            if (_freeseEvents)
                return;
            dfFormula.ReadOnly = !FormulaManuallyChecked;
            pbRecalculate.Enabled = FormulaManuallyChecked;
            pnlFormula.BackColor = dfFormula.BackColor;
            lblWarning.Visible = FormulaManuallyChecked;
            // Leaving manual mode regenerates the formula, which drops the user's edits.
            if (dfFormula.ReadOnly)
                UpdateFormula();
        }

        private void pbRecalculate_Click(object sender, EventArgs e)
        {
            // In manual mode the expression is test-evaluated at x = 1.0, and NaN counts as a
            // parse error. The position is shown only when `LastErrorPos` is 0 or more.
            if (!dfFormula.ReadOnly)
            {
                var c = new Calculator();
                if (Double.IsNaN(SelteRexModel.Algorithms.UserDefined.CalculateFormula(c, PreparedPowUserExpression, 1.0)))
                {
                    nmMessageBox.ShowError(this, (c.LastErrorPos >= 0 ? "Position: " + c.LastErrorPos.ToString() + ". " : "") + c.LastError,
                                           "Invalid Expression");
                    return;
                }
            }
            // Passes false for `updateFormula` so the user's text is not overwritten before the
            // owner reads it.
            RaiseDataChanged(false, false);
        }
    }
}
