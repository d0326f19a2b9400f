/*
 * Shows how far a chosen approximation algorithm misses on training data for one output parameter.
 * SetData stores the parameter names, input and output rows and call indexes, then fills the combo
 * box and selects an item. Selecting an item, or toggling absolute and relative mode, calls
 * UpdateView. UpdateView first recomputes the actual, approximated and error arrays in UpdateData.
 * It then draws the error against call index on the upper chart and hands the same errors to the
 * lower histogram.
 */
using CalraTo;
using nmShared;
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using static CalraTo.SelteRexModel.Algorithms;

namespace SelteRex
{
    //----------------------------------------
    //Контрол отображения ошибки аппроксимации на тренировочных данных
    public partial class iosoApproximationErrEstimateCtl : UserControl
    {   //
        /// <summary>
        /// A combo entry that pairs an output name with its position in the full output list, so
        /// the selection still maps to the right algorithm when unchecked parameters are hidden.
        /// ToString supplies the text the combo box displays.
        /// </summary>
        class OutParamsComboItem
        {   //
            public string Name;
            /// <summary>
            /// Stays -1 only if the item is built without an index; FillOutParamsCombo always
            /// passes the loop index.
            /// </summary>
            public int Index = -1;
            //---
            public OutParamsComboItem(string name, int index)
            {   //
                Name= name;
                Index= index;
            }
            public override string ToString()
            {   //
                return Name;
            }
        }
        //
        private bool _showUnchecked = true;
        //
        private string _selectedAlgName;
        /// <summary>
        /// Output names in the same order as Model.AlgorithmList; FillOutParamsCombo shows nothing
        /// unless both lists have the same count.
        /// </summary>
        private List<string> _outParams;
        /// <summary>
        /// X values of the error chart; UpdateViewGraph1 pairs entry i with error i.
        /// </summary>
        private int[] _callIndexes;
        private List<double[]> _inParamValues;
        private List<double[]> _outParamValues;
        /// <summary>
        /// Positions in AlgorithmList of the checked parameters, in list order. The position of a
        /// parameter inside this list is the column index j used for output data and for Calculate.
        /// For example, if only 0, 2 and 5 are checked, parameter 5 uses column 2.
        /// </summary>
        private List<int> _outCheckedParamIndexes;
        //
        private double[] _outParamData;
        /// <summary>
        /// Recomputed from scratch on every UpdateData; all three arrays are null while nothing
        /// valid is selected, which both graph methods treat as "no data".
        /// </summary>
        private double[] _outParamDataAppr;
        private double[] _outParamDataErr;
        //
        public iosoApproximationErrEstimateCtl()
        {   //
            InitializeComponent();
            InitTextValues();
            // Splits the height evenly between the error chart and the histogram. The Y-axis fonts
            // of the histogram are then copied to both axes of both charts, so the two charts
            // match.
            iosoBorderHelper.Attach(chart, histogram);
            //
            splitContainer.SplitterDistance = splitContainer.Height / 2;
            //---
            Chart chart1 = histogram.Chart;
            ChartArea chartArea = chart1.ChartAreas[0];
            Font f1 = chartArea.AxisY.TitleFont;
            Font f2 = chartArea.AxisY.LabelStyle.Font;
            chartArea.AxisX.TitleFont = chartArea.AxisY.TitleFont = f1;
            chartArea.AxisX.LabelStyle.Font = chartArea.AxisY.LabelStyle.Font = f2;
            chartArea.AxisY.IsLabelAutoFit = chartArea.AxisX.IsLabelAutoFit = true;
            chartArea.AxisY.Title = nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.histogram_AxisY_Title;
            //---
            chartArea = chart.Chart.ChartAreas[0];
            chartArea.AxisX.TitleFont = chartArea.AxisY.TitleFont = f1;
            chartArea.AxisX.LabelStyle.Font = chartArea.AxisY.LabelStyle.Font = f2;
            chartArea.AxisX.Title = nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.chart_AxisX_Title;
            chartArea.AxisY.IsLabelAutoFit = chartArea.AxisX.IsLabelAutoFit = true;
            chart.SelectionSeries.Enabled = false;
            chart.BaseSeries.MarkerColor = Color.White;
            chart.BaseSeries.MarkerSize = 4;
            chart.BaseSeries.MarkerBorderColor = Color.Blue;
            chart.BaseSeries.MarkerBorderWidth = 1;
            // Runs before any data is set, so both charts start cleared and their series disabled.
            UpdateView();
        }
        //
        private void InitTextValues()
        {   //
            lblRadioButtons.Text = nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.lblRadioButtons;
            rbAbsolute.Text = nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.rbAbsolute_Text;
            rbRelative.Text = nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.rbRelative_Text;
        }
        //
        private frmMain.SelteRexModel2 Model
        {   //
            get => frmMain.Model;
        }
        //---
        public void SetData(string selectedApprAlgName, 
            List<string> outParams, bool showUnchecked, int selectedOutParamIndex,
            List<double[]> inParamValues, List<double[]> outParamValues, int[] callIndexes)
        {   //
            // The combo selection at the end fires SelectedIndexChanged and redraws, so every
            // field must already be stored.
            _selectedAlgName = selectedApprAlgName;
            _outParams = outParams;
            _showUnchecked = showUnchecked;
            //
            _inParamValues = inParamValues;
            _outParamValues = outParamValues;
            _callIndexes = callIndexes;
            //
            FillOutParamsCombo();
            //
            cmbOutParams.SelectedIndex = cmbOutParams.FindString(_outParams[selectedOutParamIndex]);
        }
        //
        private void FillOutParamsCombo()
        {   //
            cmbOutParams.Items.Clear();
            // On any missing or mismatched input the combo stays empty and _outCheckedParamIndexes
            // keeps its previous value.
            if (Model == null || _outParams == null || _outParams.Count < 1 ||
                Model.AlgorithmList == null || Model.AlgorithmList.Count < 1 || Model.AlgorithmList.Count != _outParams.Count)
            {   return;
            }
            //
            _outCheckedParamIndexes = new List<int>();
            for (int i = 0; i < Model.AlgorithmList.Count; i++)
            {   //
                var d1 = Model.AlgorithmList[i];
                if (d1.Checked)
                {   //
                    //Последовательный индекс выбранная выходных параметров (кроме пропущенных)
                    _outCheckedParamIndexes.Add(i);
                }
                //---
                if (!_showUnchecked && !d1.Checked) { continue; }
                var par = new OutParamsComboItem(_outParams[i], i);
                cmbOutParams.Items.Add(par);
            }
        }
        //
        private int OutParamIndex
        {   //
            get
            {   //
                // Returns the position in the full output list, not the combo position.
                if (cmbOutParams.SelectedIndex < 0)
                {   return -1;
                }
                var par = (OutParamsComboItem)cmbOutParams.SelectedItem;
                return par.Index;
            }
        }
        //
        private int OutCheckedParamIndex
        {   //
            get
            {   //
                if (_outCheckedParamIndexes == null)
                {   return -1;
                }
                // -1 when nothing is selected or the selected parameter is unchecked;
                // UpdateViewGraph2 then shows an empty histogram.
                var j = _outCheckedParamIndexes.IndexOf(OutParamIndex);
                return j;
            }
        }
        //
        private void UpdateData()
        {   //
            _outParamData = null;
            _outParamDataAppr = null;
            _outParamDataErr = null;
            var outParamIndex = OutParamIndex;
            if (outParamIndex < 0)
            {   return;
            } 
            // Only a prepared algorithm is evaluated; otherwise the arrays stay null and both
            // charts show nothing.
            var algorithm = Model.AlgorithmList[outParamIndex][_selectedAlgName];
            if (!algorithm.Prepared)
            {   return;
            }
            var j = _outCheckedParamIndexes.IndexOf(outParamIndex);
            _outParamData = Utils.GetParamData(_outParamValues, j);
            _outParamDataAppr = new double[_outParamData.Length];
            _outParamDataErr = new double[_outParamData.Length];
            for (int i=0; i<_outParamData.Length; i++)
            {   //
                // Row i of the inputs is run through the algorithm for output column j, and the
                // result is compared with the measured value of the same row.
                _outParamDataAppr[i] = SelteRexModel.Calculate(algorithm, _inParamValues[i], j);
                _outParamDataErr[i] = nmMathHelper.CalcError(_outParamData[i], _outParamDataAppr[i], rbAbsolute.Checked, 3);
                if (rbRelative.Checked)
                {   //
                    // In relative mode the CalcError result is divided by 100 after a round trip
                    // through decimal. The error arrays are rebuilt from scratch on each call, so
                    // the mode can be switched back and forth.
                    _outParamDataErr[i] = (double)(decimal)_outParamDataErr[i] / 100;
                }
            }
        }
        //
        public void UpdateView()
        {   //
            UpdateData();
            UpdateViewGraph1();
            UpdateViewGraph2();
        }
        //
        private void UpdateViewGraph1()
        {   //
            Chart chart1 = chart.Chart;
            ChartArea chartArea = chart1.ChartAreas[0];
            chartArea.AxisY.Title = rbAbsolute.Checked? 
                nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.chart_AxisY_Title_Absolute : 
                nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.chart_AxisY_Title_Relative;
            //
            var series = chart.BaseSeries;
            series.Points.Clear();
            //---
            var series0 = chart1.Series.FindByName("ZeroLine");
            if (series0 == null)
            {   //
                series0 = new Series();
                series0.BorderWidth = 1;
                series0.ChartArea = "ChartArea1";
                series0.ChartType = SeriesChartType.Line;
                series0.Color = Color.Green;
                series0.LabelBackColor = Color.White;
                series0.LabelBorderColor = Color.Green;
                series0.Name = "ZeroLine";
                var p1 = new DataPoint(chartArea.AxisX.Minimum, 0);
                var p2 = new DataPoint(chartArea.AxisX.Minimum, 0);
                p1.LabelBackColor = Color.White;
                p1.LabelBorderColor = Color.Green;
                p2.IsValueShownAsLabel = false;
                p2.Label = "";
                p2.LabelBackColor = Color.White;
                p2.LabelBorderColor = Color.Green;
                p2.LabelFormat = "";
                series0.Points.Add(p1);
                series0.Points.Add(p2);
                chart.Chart.Series.Add(series0);
            }
            //
            bool enabled = _callIndexes != null && _callIndexes.Length > 0 && _outParamDataErr!=null && _outParamDataErr.Length > 0;
            series0.Enabled = enabled;
            if (!enabled)
            {   return;
            }
            CalraTo.Utils.CalcMinMax(_callIndexes, out int xMin, out int xMax);
            CalraTo.Utils.CalcMinMax(_outParamDataErr, out double yMin, out double yMax);
            // A flat series is widened by 1 each way, and the range is then made symmetric about
            // zero. For example, errors from -0.2 to 0.5 give a range of -0.5 to 0.5, and errors
            // of exactly 2 give 1 to 3, then -3 to 3.
            if (yMax == yMin)
            {   yMax++; yMin--;
            }
            if (Math.Abs(yMax) > Math.Abs(yMin))
            {   yMin = -yMax;
            }
            else { yMax = Math.Abs(yMin); }
            frmMain.ResetChartArea(chart.Chart, xMin, xMax, yMin, yMax);
            //---
            for (int i=0; i< _callIndexes.Length; i++)
            {   //
                Utils.Chart.AddPoint(series, _callIndexes[i], _outParamDataErr[i],
                    _callIndexes[i], chartArea, "");
            }
            // The line is stretched across the full X range; if the Y axis starts at zero it is
            // hidden instead.
            if (chartArea.AxisY.Minimum != 0)
            {   //
                series0.Points[0].XValue = chartArea.AxisX.Minimum;
                series0.Points[1].XValue = chartArea.AxisX.Maximum;
            }
            else { series0.Enabled = false; }
            // Divides each axis into six equal steps; for example, an X range of 0 to 60 gives an
            // interval of 10.
            chartArea.AxisX.Interval = (chartArea.AxisX.Maximum - chartArea.AxisX.Minimum) / 6.0;
            chartArea.AxisY.Interval = (chartArea.AxisY.Maximum - chartArea.AxisY.Minimum) / 6.0;
        }
        //
        private void UpdateViewGraph2()
        {   //
            Chart chart1 = histogram.Chart;
            ChartArea chartArea = chart1.ChartAreas[0];
            chartArea.AxisX.Title = rbAbsolute.Checked ?
                nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.histogram_AxisX_Title_Absolute :
                nmMUI.nmMUISupport.Approximator.iosoApproximationErrEstimateCtl.histogram_AxisX_Title_Relative;
            histogram.Clear(false);
            //
            bool enabled = OutCheckedParamIndex >=0 && _outParamDataErr!=null && _outParamDataErr.Length > 0;
            // Every histogram series is disabled first, and only the base series is turned back on
            // when there is data.
            foreach (System.Windows.Forms.DataVisualization.Charting.Series series1 in histogram.Chart.Series)
            {   series1.Enabled = false;
            }
            //
            histogram.BaseSeries.Enabled = enabled;
            histogram.UserMarkVisible = enabled;
            histogram.UserMarkSeries.BorderWidth = 1;
            histogram.UserMarkSeries.MarkerColor = histogram.UserMarkSeries.Color = Color.Green;
            if (!enabled)
            {   return;
            }
            //
            var d1 = new List<double[]>();
            // Each error becomes a one-element row, the shape the histogram's two-dimensional
            // input mode takes, with a single column named after the selected output.
            foreach (var a1 in _outParamDataErr)
            {   d1.Add(new[] { a1 });
            }
            //
            histogram.SetData(new List<string>() {cmbOutParams.Text },
                d1, null, 0, lornetroFrequencyDiagram.SourceTypes.InputParams2Dim, true, rbAbsolute.Checked);
            chartArea.AxisX.Interval = (chartArea.AxisX.Maximum - chartArea.AxisX.Minimum) / 6.0;
            chartArea.AxisY.Interval = (chartArea.AxisY.Maximum - chartArea.AxisY.Minimum) / 6.0;
        }
        //
        private void cmbOutParams_SelectedIndexChanged(object sender, EventArgs e)
        {   //
            UpdateView();
        }
        //
        private void rbAbsolute_CheckedChanged(object sender, EventArgs e)
        {   //
            UpdateView();
        }
        //
        private void histogram_OnUpdateView(object sender, int selectedParam, lornetroFrequencyDiagram.Limit limitX, lornetroFrequencyDiagram.Limit limitY)
        {   //
            // In relative mode, the X limits are widened so they cover at least -0.5 to 0.5. A
            // narrow error spread such as -0.1 to 0.2 is therefore shown against that fixed
            // window. Limits already wider than that are left alone.
            if (rbAbsolute.Checked) { return;  }
            //
            if (limitX.Min > -0.5) { limitX.Min = -0.5; }
            if (limitX.Max < 0.5) { limitX.Max = 0.5; }
        }
    }
}
