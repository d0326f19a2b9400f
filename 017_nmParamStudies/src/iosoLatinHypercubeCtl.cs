/*
 * A WinForms control that edits the parameters of a Latin hypercube plan in a grid and builds the
 * plan's points from them. Setting PvdValsDefArray fills the grid from PrmValueDef entries,
 * supplying missing bounds and values, and each row then goes through ParamAdd and UpdateRow.
 * Checked rows vary between Min and Max, while unchecked rows hold a fixed Value. Edits pass
 * through CellValidating, which checks them, writes them back into the same PrmValueDef objects
 * and redraws the row; toggling the check column switches the row's mode and raises events.
 * Generate passes the checked parameters to iosoLatinHypercube.LhGenerate and puts the unchecked
 * constants back in grid order.
 */
namespace nmParamStudies
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using nmMUI;
	using nmProjInfo;
	using nmShared;
	using nmWinControls;

	using Parameter = nmParamStudies.iosoLatinHypercube.Parameter;

	public class iosoLatinHypercubeCtl : UserControl
	{
		#region Fields
		/// <summary>
		/// Set while UpdateRow rewrites a row's cells, so that CellValidating returns at once
		/// during those writes.
		/// </summary>
		private bool _UpdateRow_Called = false;
		private iosoPlanGridCellFormats _cellFormat;
		/// <summary>
		/// Value definitions behind the grid, matched to rows by index; UpdateRow, CellValidating
		/// and the check handler read and change these objects in place.
		/// </summary>
		private PrmValueDef[] _pvdValsDef;

		private IContainer components = null;
		private DataGridView dgLhParams;
		private Label lblPoints;
		private NumericUpDown nudPoints;
		private Label lblSeed;
		private NumericUpDown nudSeed;
		private CheckBox chbxRandomSeed;
		private ToolTip toolTip;
		private Panel pnlBottom;
		private DataGridViewTextBoxColumn colNumber;
		private DataGridViewCheckBoxColumn colChecked;
		private DataGridViewTextBoxColumn colName;
		private DataGridViewTextBoxColumn colModel;
		private DataGridViewTextBoxColumn colMin;
		private DataGridViewTextBoxColumn colMax;
		private DataGridViewTextBoxColumn colValue;
		#endregion

		#region Constructor
		/// <summary>
		/// InitTextValues overwrites the designer's default texts with the localized resource
		/// strings, so it must run after InitializeComponent has created the columns and labels.
		/// </summary>
		public iosoLatinHypercubeCtl()
		{
			InitializeComponent();
			InitTextValues();
			nmShared.DataGridViewExtension.SetDoubleBuffered(dgLhParams);
		}
		#endregion

		#region Methods
		private void InitTextValues()
		{
			colNumber.HeaderText = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_colNumber_HeaderText;
			colName.HeaderText = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_colName_HeaderText;
			colModel.HeaderText = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_colModel_HeaderText;
			colMin.HeaderText = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_colMin_HeaderText;
			colMax.HeaderText = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_colMax_HeaderText;
			colValue.HeaderText = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_colValue_HeaderText;
			lblPoints.Text = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_lblPoints_Text;
			chbxRandomSeed.Text = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_chbxRandomSeed_Text;
			toolTip.SetToolTip(chbxRandomSeed, nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_chbxRandomSeed_ToolTip);
			lblSeed.Text = nmMUISupportForm.nmParamStudies_iosoLatinHypercubeCtl_lblSeed_Text;
		}

		/// <summary>
		/// Derives a default upper bound one tenth of the magnitude above curVal, rounding that
		/// step when it is at least 1. For example, 5 gives 5.5, 123 gives 123 + 12 = 135, -40
		/// gives -36, and 0 gives 1.
		/// </summary>
		private double ReturnNewMax(double curVal)
		{
			double newMax = Math.Abs(curVal) / 10.0;
			if (newMax >= 1.0) { newMax = Math.Round(newMax); }

			return curVal + (curVal == 0.0 ? 1 : newMax);
		}

		/// <summary>
		/// Lays out a row for its mode, setting which cells are read-only or gray and which hold
		/// data. Random rows get editable Min/Max and an empty Value, and fixed rows get the
		/// reverse; gaps are filled from the other field and saved into the definition.
		/// </summary>
		private void UpdateRow(int rowIndex)
		{
			_UpdateRow_Called = true;
			try
			{
				DataGridViewCellStyle grayStyle = new DataGridViewCellStyle();
				grayStyle.BackColor = SystemColors.ButtonFace;

				DataGridViewRow dgRow = dgLhParams.Rows[rowIndex];
				dgRow.Cells[(int)ColIndexes.ModelName].ReadOnly = true;
				dgRow.Cells[(int)ColIndexes.ModelName].Style = grayStyle;
				dgRow.Cells[(int)ColIndexes.Value].ReadOnly = true;
				dgRow.Cells[(int)ColIndexes.Value].Style = grayStyle;

				PrmValueDef curPvd = _pvdValsDef[rowIndex];

				// FormattedValue is read instead of Value because the column's TrueValue and
				// FalseValue are the strings "1" and "0".
				bool rand = Convert.ToBoolean(dgRow.Cells[(int)ColIndexes.Checked].FormattedValue);
				if (rand)
				{
					dgRow.Cells[(int)ColIndexes.Max].ReadOnly = dgRow.Cells[(int)ColIndexes.Min].ReadOnly = false;
					dgRow.Cells[(int)ColIndexes.Max].Style = dgRow.Cells[(int)ColIndexes.Min].Style = null;

					dgRow.Cells[(int)ColIndexes.Value].ReadOnly = true;
					dgRow.Cells[(int)ColIndexes.Value].Style = grayStyle;

					// A missing lower bound falls back to the fixed value, and that fallback is
					// stored in the definition.
					object minObj = ToObject(ToDouble(curPvd.oLowerBound));
					if (minObj == null)
					{
						minObj = ToObject(ToDouble(curPvd.sVals));
						curPvd.oLowerBound = minObj;
					}
					dgRow.Cells[(int)ColIndexes.Min].Value = minObj;

					// With no stored upper bound, one is derived from the lower bound, e.g. a
					// lower bound of 20 gives 22; if the lower bound is also missing, Max stays
					// empty.
					object maxObj = ToObject(ToDouble(curPvd.oUpperBound));
					if (maxObj == null)
					{
						if (minObj != null)
						{
							double min = (double)minObj;
							if (!double.IsNaN(min))
							{
								curPvd.oUpperBound = maxObj = Convert.ToDouble(ReturnNewMax(min));
							}
						}
					}
					dgRow.Cells[(int)ColIndexes.Max].Value = maxObj;

					dgRow.Cells[(int)ColIndexes.Value].Value = null;
				}
				else
				{
					dgRow.Cells[(int)ColIndexes.Max].ReadOnly = dgRow.Cells[(int)ColIndexes.Min].ReadOnly = true;
					dgRow.Cells[(int)ColIndexes.Max].Style = dgRow.Cells[(int)ColIndexes.Min].Style = grayStyle;

					dgRow.Cells[(int)ColIndexes.Value].ReadOnly = false;
					dgRow.Cells[(int)ColIndexes.Value].Style = null;

					// A fixed value that is missing or not a number is taken from the lower bound;
					// sVals is a string field, so the bound is stored as its text.
					object valObj = ToObject(ToDouble(curPvd.sVals));
					if (valObj == null || !(valObj is double) || double.IsNaN((double)valObj))
					{
						valObj = ToObject(ToDouble(curPvd.oLowerBound));
						curPvd.sVals = (valObj == null ? null : ((double)valObj).ToString());
					}
					dgRow.Cells[(int)ColIndexes.Value].Value = valObj;

					dgRow.Cells[(int)ColIndexes.Min].Value = dgRow.Cells[(int)ColIndexes.Max].Value = null;
				}
			}
			finally
			{
				_UpdateRow_Called = false;
			}
		}

		/// <summary>
		/// NaN is this control's marker for "no value": null, text that TryParse rejects and
		/// objects that Convert cannot handle all become NaN instead of throwing.
		/// </summary>
		private double ToDouble(object obj)
		{
			if (obj == null) { return double.NaN; }

			double x = double.NaN;
			if (obj is string)
			{
				if (!double.TryParse((string)obj, out x)) { x = double.NaN; }
			}
			else
			{
				try
				{
					x = Convert.ToDouble(obj);
				}
				catch { }
			}
			return x;
		}

		/// <summary>
		/// Reverses the NaN marker so that cells and definitions hold null instead of NaN.
		/// </summary>
		private object ToObject(double dbl)
		{
			if (double.IsNaN(dbl))
			{
				return null;
			}
			return dbl;
		}

		/// <summary>
		/// Under Project, the definition's own format string is used, and a null format or "d" is
		/// replaced by nmVariantHelper.F17. Exponential and General map to "e" and "G". Any other
		/// value returns an empty string, which double.ToString treats as general formatting.
		/// </summary>
		private string CorrectCellFormat(int rowIndex)
		{
			string strCellFormat = "";
			switch (CellFormat)
			{
				case iosoPlanGridCellFormats.Project:
					PrmValueDef pvd = _pvdValsDef[rowIndex];
					if (pvd.sFormat == null)
					{
						strCellFormat = nmVariantHelper.F17;
						break;
					}
					strCellFormat = (pvd.sFormat.Equals("d", StringComparison.InvariantCultureIgnoreCase) ? nmVariantHelper.F17 : pvd.sFormat);
					break;
				case iosoPlanGridCellFormats.Exponential:
					strCellFormat = "e";
					break;
				case iosoPlanGridCellFormats.General:
					strCellFormat = "G";
					break;
			}

			return strCellFormat;
		}

		/// <summary>
		/// A bound's tooltip shows its full F17 text only when that text is longer than the text in
		/// the current cell format, that is, when the displayed number is shortened. With setValues
		/// the cells also receive the F17 strings, which CellFormatting later parses back.
		/// </summary>
		private void SetToolTipsAndValues(int iRowIndex, PrmValueDef curPvd, bool setValues)
		{
			DataGridViewRow dgRow = dgLhParams.Rows[iRowIndex];

			double dbMin = (curPvd.oLowerBound == null ? double.NaN : Convert.ToDouble(curPvd.oLowerBound));
			double dbMax = (curPvd.oUpperBound == null ? double.NaN : Convert.ToDouble(curPvd.oUpperBound));
			string strCellFormat = CorrectCellFormat(iRowIndex);

			string minValStr = (double.IsNaN(dbMin) ? "" : dbMin.ToString(nmVariantHelper.F17));
			string maxValStr = (double.IsNaN(dbMax) ? "" : dbMax.ToString(nmVariantHelper.F17));

			dgRow.Cells[(int)ColIndexes.Min].ToolTipText = (minValStr.Length == 0 || minValStr.Length <= dbMin.ToString(strCellFormat).Length ? null : minValStr);
			dgRow.Cells[(int)ColIndexes.Max].ToolTipText = (maxValStr.Length == 0 || maxValStr.Length <= dbMax.ToString(strCellFormat).Length ? null : maxValStr);

			if (setValues)
			{
				dgRow.Cells[(int)ColIndexes.Min].Value = minValStr;
				dgRow.Cells[(int)ColIndexes.Max].Value = maxValStr;
			}
		}

		#region ParameterList
		public void ParamRemove(int paramIndex)
		{
			dgLhParams.Rows.RemoveAt(paramIndex);
		}

		/// <summary>
		/// The row number is one-based and is taken before the row exists, and NaN fields become
		/// empty cells. UpdateRow then reads _pvdValsDef at the new row's index, so a definition
		/// must already be in place there.
		/// </summary>
		public void ParamAdd(Parameter p)
		{
			dgLhParams.Rows.Add(new object[] {
				dgLhParams.Rows.Count + 1, p.Checked, p.Name, p.ModelName, ToObject(p.Min), ToObject(p.Max), ToObject(p.Value)
			});
			UpdateRow(dgLhParams.Rows.Count - 1);
		}

		public int ParamCount
		{
			get { return dgLhParams.Rows.Count; }
		}

		/// <summary>
		/// Values are read back from the grid cells, not from _pvdValsDef, and empty or unparsable
		/// cells come back as NaN. With checkedOnly set, unchecked rows are skipped, so list
		/// positions stop matching row indexes.
		/// </summary>
		public List<Parameter> CollectParameters(bool checkedOnly)
		{
			List<Parameter> list = new List<Parameter>();
			for (int i = 0; i < dgLhParams.Rows.Count; i++)
			{
				Parameter p = new Parameter();
				if (!checkedOnly || Convert.ToBoolean(dgLhParams.Rows[i].Cells[(int)ColIndexes.Checked].FormattedValue))
				{
					p.Checked = Convert.ToBoolean(dgLhParams.Rows[i].Cells[(int)ColIndexes.Checked].FormattedValue);
					p.Name = Convert.ToString(dgLhParams.Rows[i].Cells[(int)ColIndexes.Name].Value);
					p.ModelName = Convert.ToString(dgLhParams.Rows[i].Cells[(int)ColIndexes.ModelName].Value);
					p.Min = ToDouble(dgLhParams.Rows[i].Cells[(int)ColIndexes.Min].Value);
					p.Max = ToDouble(dgLhParams.Rows[i].Cells[(int)ColIndexes.Max].Value);
					p.Value = ToDouble(dgLhParams.Rows[i].Cells[(int)ColIndexes.Value].Value);
					list.Add(p);
				}
			}

			return list;
		}
		#endregion

		/// <summary>
		/// The setter recomputes every row's tooltips for the new format without changing cell
		/// values; it expects _pvdValsDef to have at least RowCount entries.
		/// </summary>
		public iosoPlanGridCellFormats CellFormat
		{
			get { return _cellFormat; }
			set
			{
				_cellFormat = value;
				if (_pvdValsDef != null)
				{
					for (int i = 0; i < dgLhParams.RowCount; ++i)
					{
						SetToolTipsAndValues(i, _pvdValsDef[i], false);
					}
				}
			}
		}

		/// <summary>
		/// The field is assigned before any row is added because ParamAdd and UpdateRow read it.
		/// Missing numbers are written back into the caller's objects: the lower bound becomes 0,
		/// the upper bound comes from ReturnNewMax and the value equals the lower bound. For
		/// example, a lower bound of 50 with nothing else set gives an upper bound of 55 and sVals
		/// "50".
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrmValueDef[] PvdValsDefArray
		{
			get { return _pvdValsDef; }
			set
			{
				_pvdValsDef = value;
				dgLhParams.Rows.Clear();
				if (_pvdValsDef != null)
				{
					foreach (PrmValueDef pvd in value)
					{
						double oLowerBound = ToDouble(pvd.oLowerBound);
						double oUpperBound = ToDouble(pvd.oUpperBound);
						double sVals = ToDouble(pvd.sVals);

						if (double.IsNaN(oLowerBound) || double.IsNaN(oUpperBound) || double.IsNaN(sVals))
						{
							if (double.IsNaN(oLowerBound))
							{
								pvd.oLowerBound = oLowerBound = 0.0;
							}
							if (double.IsNaN(oUpperBound))
							{
								pvd.oUpperBound = oUpperBound = ReturnNewMax(oLowerBound);
							}
							if (double.IsNaN(sVals))
							{
								pvd.sVals = (sVals = oLowerBound).ToString();
							}
						}

						ParamAdd(new Parameter(pvd.IsRandomValues, pvd.sName, pvd.sModel, ToDouble(pvd.oLowerBound), ToDouble(pvd.oUpperBound), ToDouble(pvd.sVals)));
					}
				}
			}
		}
		#endregion

		#region Public Interface
		/// <summary>
		/// Each plan row from LhGenerate holds only the checked parameters' values, and these are
		/// spread back across all parameters, with unchecked ones taking their fixed Value. For
		/// example, rows A (unchecked, 3), B (checked) and C (checked) with plan row [0.2, 7] give
		/// [3, 0.2, 7]. A null or empty plan gives an empty list.
		/// </summary>
		public List<List<double>> Generate()
		{
			List<List<double>> planChanged = iosoLatinHypercube.LhGenerate((int)this.nudPoints.Value, this.CollectParameters(true), (int)nudSeed.Value);
			if (planChanged == null || planChanged.Count == 0) { return new List<List<double>>(); }

			//здесь моделируем нажатие Generate-button плюс вставляем константы по местам
			List<Parameter> listParam = this.CollectParameters(false);
			List<List<double>> data = new List<List<double>>();
			foreach (List<double> valuesRow in planChanged)
			{
				// Starts at -1 and is raised before each use, so on each checked parameter it
				// equals that parameter's column in the plan row.
				int constantsCount = -1;

				List<double> dataRow = new List<double>();
				foreach (Parameter par in listParam)
				{
					double val;
					if (!par.Checked)
					{
						val = par.Value;
					}
					else
					{
						constantsCount++;
						val = valuesRow[constantsCount];
					}
					dataRow.Add(val);
				}
				data.Add(dataRow);
			}

			return data;
		}

		/// <summary>
		/// Builds a whole plan just to count its rows, so it returns 0 when generation gives
		/// nothing, whereas PointsCountPlan reports the spinner value as it stands.
		/// </summary>
		public int PointsCount()
		{
			return Generate().Count;
		}

		public int PointsCountPlan()
		{
			return (int)this.nudPoints.Value;
		}
		#endregion

		#region interface
		/// <summary>
		/// Raised after a row's mode has been switched and redrawn, carrying the row index and the
		/// new checked state.
		/// </summary>
		public delegate void ParamCheckedHandler(object sender, int paramIndex, bool checkedVal);
		public event ParamCheckedHandler ParamChecked;
		private void RaiseParamChecked(int paramIndex, bool checkedVal)
		{
			if (ParamChecked == null) { return; }
			ParamChecked(this, paramIndex, checkedVal);
		}

		/// <summary>
		/// In this control it is raised when a row's checkbox changes and when the point count
		/// changes.
		/// </summary>
		public event ParamSettingsChangedEventHandler ParamSettingsChanged;
		private void RaiseParamSettingsChanged()
		{
			if (ParamSettingsChanged == null) { return; }
			ParamSettingsChanged(this);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Only the check column is acted on. The new state goes into the definition first, then
		/// the row is redrawn, and then both events fire in that order.
		/// </summary>
		private void dgLhParams_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0) { return; }

			switch (e.ColumnIndex)
			{
				case (int)ColIndexes.Checked:
					{
						PrmValueDef curPvd = _pvdValsDef[e.RowIndex];
						curPvd.IsRandomValues = Convert.ToBoolean(dgLhParams.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue);

						UpdateRow(e.RowIndex);
						RaiseParamChecked(e.RowIndex, curPvd.IsRandomValues);
						RaiseParamSettingsChanged();
					}
					break;
			}
		}

		/// <summary>
		/// Min, Max and Value cells may hold doubles or strings, so their text is parsed and
		/// rendered again in the row's format. Text that does not parse is left with the grid's
		/// default formatting.
		/// </summary>
		private void dgLhParams_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex != (int)ColIndexes.Min && e.ColumnIndex != (int)ColIndexes.Max &&
				e.ColumnIndex != (int)ColIndexes.Value) { return; }
			if (e.Value == null || e.Value.ToString() == "") { return; }

			double val;
			try
			{
				val = double.Parse(e.Value.ToString());
				if (double.IsNaN(val))
				{
					throw new Exception("NaN is invalid value");
				}
			}
			catch
			{
				e.FormattingApplied = false;
				return;
			}
			string strCellFormat = CorrectCellFormat(e.RowIndex);

			e.Value = val.ToString(strCellFormat);
			e.FormattingApplied = true;
		}

		/// <summary>
		/// Committing at once makes a checkbox click raise CellValueChanged straight away instead
		/// of when the cell loses focus.
		/// </summary>
		private void dgLhParams_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			dgLhParams.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// Stops a nested validation from running while one is already in progress.
		/// </summary>
		private bool _dgLhParams_CellValidating_IsHandling = false;
		private void dgLhParams_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (_UpdateRow_Called) { return; }

			if (e.ColumnIndex != (int)ColIndexes.Min && e.ColumnIndex != (int)ColIndexes.Max &&
				e.ColumnIndex != (int)ColIndexes.Value) { return; }

			if (_dgLhParams_CellValidating_IsHandling) { return; }
			_dgLhParams_CellValidating_IsHandling = true;
			try
			{
				DataGridViewRow dgRow = dgLhParams.Rows[e.RowIndex];
				// Text that shows the cell's value as displayed is read from the cell, which keeps full precision.
				double shown;
				// For example, a cell holding 0.123456789 shown in "e" format as "1.234568e-001"
				// keeps 0.123456789 if the text is left as it is; any other text replaces the
				// value.
				object newVal = double.TryParse(Convert.ToString(e.FormattedValue), out shown) && object.Equals(shown.ToString(CorrectCellFormat(e.RowIndex)), dgRow.Cells[e.ColumnIndex].FormattedValue)
					? dgRow.Cells[e.ColumnIndex].Value : e.FormattedValue;
				PrmValueDef curPvd = _pvdValsDef[e.RowIndex];

				try
				{
					double val = Convert.ToDouble(newVal);
					if (double.IsNaN(val))
					{
						throw new Exception("NaN is invalid value");
					}

					dgRow.Cells[e.ColumnIndex].ErrorText = "";
					newVal = ToObject(val);
				}
				catch (Exception x)
				{
					// Non-empty text that cannot be read is refused and the conversion error is
					// shown. Empty text is refused only in the field the row's mode uses: Value on
					// fixed rows, Min/Max on random rows. Otherwise it is accepted and nothing is
					// stored.
					if (((string)newVal) != "")
					{
						nmMessageBox.Show(this, x.Message, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						e.Cancel = true;
						return;
					}
					else
					{
						//empty strings are allowed
						if ((e.ColumnIndex == (int)ColIndexes.Value && !curPvd.IsRandomValues) ||
							(e.ColumnIndex != (int)ColIndexes.Value && curPvd.IsRandomValues))
						{
							nmMessageBox.Show(this, nmMUISupportForm.dlgParametricValGenerator_InvorrectValue_Error, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							e.Cancel = true;
							return;
						}
						return;
					}
				}

				switch (e.ColumnIndex)
				{
					// A new minimum equal to the stored maximum is refused with the border
					// warning, and one above it is refused with the lower-bound message. For
					// example, with a maximum of 10, entering 10 or 12 is rejected.
					case (int)ColIndexes.Min:
						{
							if (curPvd.oUpperBound != null)
							{
								double maxVal = ToDouble(curPvd.oUpperBound);
								double minVal = ToDouble(newVal);
								if (maxVal == minVal)
								{
									nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_BorderWarning, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									e.Cancel = true;
									return;
								}

								if (maxVal < minVal && newVal != null)
								{
									string errMsg = String.Format(nmMUISupport.nmProtocolFilterCustomValDlgErrorLowerBoundsErrorText, minVal.ToString());
									nmMessageBox.Show(this, errMsg, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									e.Cancel = true;
									return;
								}
							}
							curPvd.oLowerBound = ToObject(ToDouble(newVal));
						}
						break;
					// Mirrors the minimum check with the names swapped: minVal holds the new
					// maximum and maxVal the stored lower bound. For example, with a lower bound
					// of 5, entering 4 is rejected.
					case (int)ColIndexes.Max:
						{
							if (curPvd.oLowerBound != null)
							{
								double minVal = ToDouble(newVal);
								double maxVal = ToDouble(curPvd.oLowerBound);
								if (minVal == maxVal && newVal != null)
								{
									nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_BorderWarning, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									e.Cancel = true;
									return;
								}
								if (minVal < maxVal && newVal != null)
								{
									string errMsg = String.Format(nmMUISupport.nmProtocolFilterCustomValDlgErrorUpperBoundsErrorText, maxVal.ToString());
									nmMessageBox.Show(this, errMsg, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
									e.Cancel = true;
									return;
								}
							}
							curPvd.oUpperBound = ToObject(ToDouble(newVal));
						}
						break;
					case (int)ColIndexes.Value:
						{
							curPvd.sVals = (newVal == null ? null : newVal.ToString());
						}
						break;
				}

				// Redraws the row from the changed definition, which can also fill a derived
				// bound.
				UpdateRow(e.RowIndex);
			}
			finally
			{
				_dgLhParams_CellValidating_IsHandling = false;
			}
		}
		#endregion

		private void nudPoints_ValueChanged(object sender, EventArgs e)
		{
			RaiseParamSettingsChanged();
		}

		/// <summary>
		/// Checking the box fixes the seed at -1 and locks the spinner; unchecking it resets the
		/// seed to 0 and unlocks it.
		/// </summary>
		private void chbxRandomSeed_CheckedChanged(object sender, EventArgs e)
		{
			nudSeed.Value = chbxRandomSeed.Checked ? -1 : 0;
			nudSeed.ReadOnly = chbxRandomSeed.Checked;
		}

		#region Designer
		/// <summary>
		/// Column positions in the order the columns are added in InitializeComponent; reordering
		/// columns by the user changes only their display order, not these indexes.
		/// </summary>
		public enum ColIndexes : int
		{
			Number = 0,
			Checked = 1,
			Name = 2,
			ModelName = 3,
			Min = 4,
			Max = 5,
			Value = 6,
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The point spinner runs from 0 to 10000 with 10 as default, and the seed
		/// controls start hidden with a seed of -1 and the random-seed box checked.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			dgLhParams = new lornetroDataGridView();
			lblPoints = new Label();
			nudPoints = new NumericUpDown();
			lblSeed = new Label();
			nudSeed = new NumericUpDown();
			chbxRandomSeed = new CheckBox();
			toolTip = new ToolTip(components);
			pnlBottom = new Panel();
			colNumber = new DataGridViewTextBoxColumn();
			colChecked = new DataGridViewCheckBoxColumn();
			colName = new DataGridViewTextBoxColumn();
			colModel = new DataGridViewTextBoxColumn();
			colMin = new DataGridViewTextBoxColumn();
			colMax = new DataGridViewTextBoxColumn();
			colValue = new DataGridViewTextBoxColumn();
			((ISupportInitialize)dgLhParams).BeginInit();
			((ISupportInitialize)nudPoints).BeginInit();
			((ISupportInitialize)nudSeed).BeginInit();
			pnlBottom.SuspendLayout();
			SuspendLayout();

			// dgLhParams
			dgLhParams.AllowUserToAddRows = false;
			dgLhParams.AllowUserToDeleteRows = false;
			dgLhParams.AllowUserToOrderColumns = true;
			dgLhParams.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgLhParams.Columns.AddRange(new DataGridViewColumn[] { colNumber, colChecked, colName, colModel, colMin, colMax, colValue });
			dgLhParams.Dock = DockStyle.Fill;
			dgLhParams.Location = new Point(0, 0);
			dgLhParams.Margin = new Padding(4);
			dgLhParams.Name = "dgLhParams";
			dgLhParams.RowHeadersVisible = false;
			dgLhParams.RowHeadersWidth = 24;
			dgLhParams.Size = new Size(631, 155);
			dgLhParams.TabIndex = 1;
			dgLhParams.CellFormatting += new DataGridViewCellFormattingEventHandler(dgLhParams_CellFormatting);
			dgLhParams.CellValidating += new DataGridViewCellValidatingEventHandler(dgLhParams_CellValidating);
			dgLhParams.CellValueChanged += new DataGridViewCellEventHandler(dgLhParams_CellValueChanged);
			dgLhParams.CurrentCellDirtyStateChanged += new EventHandler(dgLhParams_CurrentCellDirtyStateChanged);

			// lblPoints
			lblPoints.AutoSize = true;
			lblPoints.Location = new Point(7, 11);
			lblPoints.Margin = new Padding(4, 0, 4, 0);
			lblPoints.Name = "lblPoints";
			lblPoints.Size = new Size(99, 17);
			lblPoints.TabIndex = 9;
			lblPoints.Text = "Кол-во точек:";

			// nudPoints
			nudPoints.Location = new Point(128, 9);
			nudPoints.Margin = new Padding(4);
			nudPoints.Maximum = 10000m;
			nudPoints.Name = "nudPoints";
			nudPoints.Size = new Size(87, 22);
			nudPoints.TabIndex = 2;
			nudPoints.Value = 10m;
			nudPoints.ValueChanged += new EventHandler(nudPoints_ValueChanged);

			// lblSeed
			lblSeed.AutoSize = true;
			lblSeed.Location = new Point(428, 9);
			lblSeed.Margin = new Padding(4, 0, 4, 0);
			lblSeed.Name = "lblSeed";
			lblSeed.Size = new Size(84, 17);
			lblSeed.TabIndex = 17;
			lblSeed.Text = "Зерно ГСЧ:";
			lblSeed.Visible = false;

			// nudSeed
			nudSeed.Location = new Point(531, 6);
			nudSeed.Margin = new Padding(4);
			nudSeed.Minimum = -1m;
			nudSeed.Name = "nudSeed";
			nudSeed.Size = new Size(87, 22);
			nudSeed.TabIndex = 3;
			nudSeed.Value = -1m;
			nudSeed.Visible = false;

			// chbxRandomSeed
			chbxRandomSeed.AutoSize = true;
			chbxRandomSeed.Checked = true;
			chbxRandomSeed.CheckState = CheckState.Checked;
			chbxRandomSeed.Location = new Point(235, 10);
			chbxRandomSeed.Margin = new Padding(4);
			chbxRandomSeed.Name = "chbxRandomSeed";
			chbxRandomSeed.Size = new Size(212, 21);
			chbxRandomSeed.TabIndex = 18;
			chbxRandomSeed.Text = "Новая последовательность";
			toolTip.SetToolTip(chbxRandomSeed, "Новая последовательность случайных чисел при каждой генерации");
			chbxRandomSeed.UseVisualStyleBackColor = true;
			chbxRandomSeed.CheckedChanged += new EventHandler(chbxRandomSeed_CheckedChanged);

			// pnlBottom
			pnlBottom.Controls.Add(nudPoints);
			pnlBottom.Controls.Add(chbxRandomSeed);
			pnlBottom.Controls.Add(lblPoints);
			pnlBottom.Controls.Add(lblSeed);
			pnlBottom.Controls.Add(nudSeed);
			pnlBottom.Dock = DockStyle.Bottom;
			pnlBottom.Location = new Point(0, 155);
			pnlBottom.Margin = new Padding(4);
			pnlBottom.Name = "pnlBottom";
			pnlBottom.Size = new Size(631, 37);
			pnlBottom.TabIndex = 19;

			// colNumber
			colNumber.HeaderText = "№";
			colNumber.MinimumWidth = 6;
			colNumber.Name = "colNumber";
			colNumber.ReadOnly = true;
			colNumber.Width = 36;

			// colChecked
			colChecked.FalseValue = "0";
			colChecked.HeaderText = "";
			colChecked.MinimumWidth = 28;
			colChecked.Name = "colChecked";
			colChecked.Resizable = DataGridViewTriState.False;
			colChecked.TrueValue = "1";
			colChecked.Width = 28;

			// colName
			colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			colName.DataPropertyName = "Name";
			colName.HeaderText = "Параметр";
			colName.MinimumWidth = 6;
			colName.Name = "colName";
			colName.ReadOnly = true;
			colName.Width = 103;

			// colModel
			colModel.HeaderText = "Модель";
			colModel.MinimumWidth = 6;
			colModel.Name = "colModel";
			colModel.ReadOnly = true;
			colModel.Width = 120;

			// colMin
			colMin.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			colMin.DataPropertyName = "Min";
			colMin.HeaderText = "Минимум";
			colMin.MinimumWidth = 6;
			colMin.Name = "colMin";
			colMin.Width = 97;

			// colMax
			colMax.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			colMax.DataPropertyName = "Max";
			colMax.HeaderText = "Максимум";
			colMax.MinimumWidth = 6;
			colMax.Name = "colMax";
			colMax.Width = 103;

			// colValue
			colValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			colValue.HeaderText = "Значение";
			colValue.MinimumWidth = 6;
			colValue.Name = "colValue";

			// iosoLatinHypercubeCtl
			AutoScaleDimensions = new SizeF(8F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(dgLhParams);
			Controls.Add(pnlBottom);
			Margin = new Padding(4);
			Name = "iosoLatinHypercubeCtl";
			Size = new Size(631, 192);
			((ISupportInitialize)dgLhParams).EndInit();
			((ISupportInitialize)nudPoints).EndInit();
			((ISupportInitialize)nudSeed).EndInit();
			pnlBottom.ResumeLayout(false);
			pnlBottom.PerformLayout();
			ResumeLayout(false);
		}
		#endregion
	}
}
