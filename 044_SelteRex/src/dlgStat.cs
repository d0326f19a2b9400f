/*
 * Shows per-parameter statistics as a grid plus two frequency diagrams, one for values and one for
 * step sizes. SetData loads both diagrams first, and FillGrid then reads the parameter names,
 * steps and limits back through the properties below, which read straight from the diagrams, so
 * that order is needed. Choosing a grid row sets the same selected parameter on both diagrams. A
 * modeless dialog is hidden rather than closed, so it can be shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static nmMUI.nmMUISupport;
using CalraTo;

namespace SelteRex
{
	public partial class dlgStat : Form
	{
		/// <summary>
		/// Count of trailing parameters treated as outputs; FillGrid sets it, using 0 when the
		/// given count is out of range.
		/// </summary>
		private int _outParams;
		/// <summary>
		/// While true, dgMain_RowEnter does nothing, so rebuilding the grid does not move the
		/// diagrams' selection.
		/// </summary>
		private bool _freezeRowEnter;
		private System.Drawing.Color _inParamBackColor = System.Drawing.Color.White;
		private System.Drawing.Color _outParamBackColor = System.Drawing.Color.White;

		public dlgStat()
		{
			InitializeComponent();
			InitTextValues();
			iosoBorderHelper.Attach(dgMain, diagramVal, diagramStep);
		}

		private void InitTextValues()
		{
			Text = Approximator.dlgStat.Text;

			colNumber.HeaderText = Approximator.dlgStat.dgMain_colNumber_HeaderText;
			colName.HeaderText = Approximator.dlgStat.dgMain_colName_HeaderText;
			colMinVal.HeaderText = Approximator.dlgStat.dgMain_colMinVal_HeaderText;
			colMaxVal.HeaderText = Approximator.dlgStat.dgMain_colMaxVal_HeaderText;
			colAverageStep.HeaderText = Approximator.dlgStat.dgMain_colAverageStep_HeaderText;
			colStepDeviation.HeaderText = Approximator.dlgStat.dgMain_colStepDeviation_HeaderText;
			diagramVal.AxisXTitle = Approximator.dlgStat.diagramVal_AxisXTitle;
			diagramVal.AxisYTitle = Approximator.dlgStat.diagramVal_AxisYTitle;
			diagramStep.AxisXTitle = Approximator.dlgStat.diagramStep_AxisXTitle;
			diagramStep.AxisYTitle = Approximator.dlgStat.diagramStep_AxisYTitle;
		}

		/// <summary>
		/// Returns -1 for an index outside the grid, otherwise the parameter index stored in that
		/// row.
		/// </summary>
		private int RowParamIndex(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= dgMain.RowCount)
				return -1;
			return RowParamIndex(dgMain.Rows[rowIndex]);
		}

		private int RowParamIndex(DataGridViewRow row)
		{
			if (row is null)
				return -1;

			// Column 0 is the hidden number column, where FillGrid writes the parameter index; a
			// NaN cell gives -1.
			var val = Utils.GetCellValue(row, 0 /*Номер наша постоянная колонка*/);
			if (!double.IsNaN(val))
			{
				return (int)val;
			}
			return -1;
		}

		/// <summary>
		/// These read straight from the diagrams, so they reflect whatever the last SetData loaded.
		/// </summary>
		public List<string> ModelParams { get { return diagramStep.ParamNames; } }
		public List<double[]> Values { get { return diagramStep.Values; } }
		public List<double[]> Steps { get { return diagramStep.Steps; } }
		public List<double[]> Steps2 { get { return diagramStep.Steps2; } }
		public List<lornetroFrequencyDiagram.Limit> StepLimits { get { return diagramStep.Limits; } }
		public List<lornetroFrequencyDiagram.Limit> ValLimits { get { return diagramVal.Limits; } }
		public List<lornetroFrequencyDiagram.Limit> ValLimits2 { get { return diagramVal.Limits2; } }
		public List<double[]> StepHits { get { return diagramStep.Hits; } }
		public List<double[]> ValHits { get { return diagramVal.Hits; } }
		public int SelectedParam { get { return diagramStep.SelectedParam; } }
		public int OutParams { get { return _outParams; } }

		public System.Drawing.Color InParamBackColor { get { return _inParamBackColor; } set { _inParamBackColor = value; } }

		public System.Drawing.Color OutParamBackColor { get { return _outParamBackColor; } set { _outParamBackColor = value; } }

		private void FillGrid(int outParams)
		{
			dgMain.Rows.Clear();

			if (ModelParams.Count == 0)
				return;

			// With 5 parameters and outParams 7, the count becomes 0 and every row gets the input
			// colour.
			if (outParams < 0 || outParams > ModelParams.Count)
				outParams = 0;

			_outParams = outParams;

			bool oldFreezeRowEnter = _freezeRowEnter;
			_freezeRowEnter = true;

			try
			{
				// With 5 parameters and 2 outputs, startOut is 3, so rows 3 and 4 get the output
				// colour.
				int startOut = ModelParams.Count - _outParams;
				for (int i = 0; i < ModelParams.Count; ++i)
				{
					double averageStep2, averageStep1;
					double[] arrValues1 = Utils.GetParamData(Steps, i);
					double[] arrValues2 = Utils.GetParamData(Steps2, i);

					Utils.CalcAverageAndDiviation(arrValues1, out averageStep1, out var stepDev1);
					Utils.CalcAverageAndDiviation(arrValues2, out averageStep2, out var stepDev2);

					var limVal1 = ValLimits[i];
					var limVal2 = ValLimits2[i];

					// Each statistic cell shows the second data set's figure, then the first one's
					// in parentheses.
					var row = dgMain.Rows[dgMain.Rows.Add(
						i,
						ModelParams[i],
						$"{Utils.SmartRound(limVal2.Min, 99, 3)} ({Utils.SmartRound(limVal1.Min, 99, 3)})",
						$"{Utils.SmartRound(limVal2.Max, 99, 3)} ({Utils.SmartRound(limVal1.Max, 99, 3)})",
						$"{Utils.SmartRound(averageStep2, 99, 3)} ({Utils.SmartRound(averageStep1, 99, 3)})",
						$"{Utils.SmartRound(stepDev2, 99, 3)} ({Utils.SmartRound(stepDev1, 99, 3)})"
					)];
					row.Cells[colName.Index].Style.BackColor = (i < startOut) ? _inParamBackColor : _outParamBackColor;
				}
			}
			finally
			{
				// Restores the earlier value rather than clearing it, so a freeze set by a caller
				// stays in effect.
				_freezeRowEnter = oldFreezeRowEnter;
			}

			if (dgMain.Rows.Count == 0)
				return;

			// Rows were added in parameter order, so the parameter index doubles as the row index;
			// a negative selection falls back to row 0.
			int param = (diagramStep.SelectedParam < 0) ? 0 : diagramStep.SelectedParam;
			dgMain.CurrentCell = dgMain.Rows[param].Cells[colName.Index];
			dgMain.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
		}

		public void SetData(int outParams, int rowsActive, int rowsAll, List<string> modelParamNames, List<double[]> values, List<double[]> values2 = null, int selectedParam = 0)
		{
			// Both diagrams must be loaded before FillGrid, which reads its data from them.
			diagramVal.SetData(modelParamNames, values, values2, selectedParam, lornetroFrequencyDiagram.SourceTypes.Values, false, true);
			diagramStep.SetData(modelParamNames, values, values2, selectedParam, lornetroFrequencyDiagram.SourceTypes.Steps, false, true);
			FillGrid(outParams);
			// rowsActive fills the first placeholder of the localized text and rowsAll the second.
			lblInfo.Text = string.Format(Approximator.dlgStat.lblInfo_Text, rowsActive, rowsAll);
		}

		private void dgMain_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (_freezeRowEnter)
				return;
			// Both diagrams get the same index, which is -1 when the row has no number.
			diagramVal.SelectedParam = diagramStep.SelectedParam = RowParamIndex(dgMain.Rows[e.RowIndex]);
		}

		private void dlgStat_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A modal or disposed form closes normally; a visible modeless one is hidden and its
			// close is cancelled.
			if (Modal || IsDisposed)
				return;
			if (Visible)
			{
				Hide();
				e.Cancel = true;
			}
		}
	}
}
