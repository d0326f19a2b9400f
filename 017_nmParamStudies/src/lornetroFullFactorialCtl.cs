/*
 * Edits a full-factorial parameter plan in a grid where row i mirrors element i of the shared
 * _pvdValsDef array, and setting PvdValsDefArray rebuilds every row. CellValidating checks each
 * edit to a bound, step, point count or sample list, then an Add* method stores it in the
 * definition, the Calc* helpers derive whichever of bounds, step or count is still missing, and
 * UpdateRow redraws the row and locks cells that are derived or unused. Generate recursively
 * produces every combination of the parameters' values. CellFormat chooses how numbers are
 * displayed and how generated values are rounded, and each cell value change raises
 * ParamSettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using nmMUI;

using nmProjInfo;

using nmShared;

using nmWinControls;

namespace nmParamStudies
{
	public partial class lornetroFullFactorialCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Re-entry guard for SetCurRowSamplesCell: while it is true, a nested call returns without
		/// writing any cell.
		/// </summary>
		private bool _SetCurRowSamplesCell_Called = false;
		/// <summary>
		/// Display and rounding mode read by CorrectCellFormat; Project uses each definition's own
		/// sFormat.
		/// </summary>
		private nmParamStudies.lornetroPlanGridCellFormats _cellFormat = lornetroPlanGridCellFormats.Project;
		/// <summary>
		/// Parameter definitions shown in the grid, with grid row index equal to array index;
		/// UpdateRow, the Add* methods and Generate all index it by row.
		/// </summary>
		private nmProjInfo.PrmValueDef[] _pvdValsDef = null;

		/// <summary>
		/// Positions of the designer's columns, in the order they were added to the grid; the
		/// handlers compare e.ColumnIndex against these values, while UpdateRow uses the same
		/// positions as literal numbers 4 to 8.
		/// </summary>
		private enum ColumnIndexs
		{
			ciNumber, ciParamName, ciParamModel, ciRandomValues
			, ciLowerBound, ciUpperBound, ciStep, ciPointsCount, ciSample
		}

		/// <summary>
		/// Double buffering is switched on after InitializeComponent so it applies to the grid the
		/// designer has just created.
		/// </summary>
		public lornetroFullFactorialCtl()
		{
			InitializeComponent();
			this.InitTextValues();
			nmShared.DataGridViewExtension.SetDoubleBuffered(this.dgvParamValDesc);
		}

		/// <summary>
		/// Replaces the designer's header texts with the localized strings; the number column keeps
		/// its designer header.
		/// </summary>
		private void InitTextValues()
		{
			this.Text = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_SpecFuncBtn_Text;

			this.clName.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clNameHeaderText;
			this.clModel.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clModelHeaderText;
			this.clLowerValue.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtlclLowerValueHeaderText;
			this.clUpperValue.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clUpperValueHeaderText;
			this.clStep.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clStepHeaderText;
			this.clPointNumber.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clPointNumberHeaderText;
			this.clValuesSample.HeaderText = nmMUI.nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_clValuesSampleHeaderText;
			this.clRandomValueMode.HeaderText = nmMUI.nmMUISupportForm.dlgParametricValGenerator_clRandomValueMode_HeaderText;

		}

		/// <summary>
		/// Rebuilds every row from scratch; the setter of PvdValsDefArray assigns the field before
		/// calling this method, so the null check on the field also covers the argument.
		/// </summary>
		private void UpdateUIByPrmValueDefArray(PrmValueDef[] pvdValsDef)
		{
			this.dgvParamValDesc.Rows.Clear();
			if (this._pvdValsDef == null)
			{
				return;
			}
			for (int i = 0; i < pvdValsDef.Length; i++)
			{
				PrmValueDef pvd = pvdValsDef[i];
				// Row cells follow ColumnIndexs order; the sample column is filled only in random
				// mode, because UpdateRow writes its own preview for range-defined parameters.
				object[] row = new object[] { i + 1, pvd.sName, pvd.sModel, pvd.IsRandomValues, pvd.oLowerBound
						, pvd.oUpperBound, pvd.oStep, pvd.oPointsCount, pvd.IsRandomValues ? pvd.sVals : "" };
                int rowIndex = this.dgvParamValDesc.Rows.Add(row);
                DataGridViewRow curRow = this.dgvParamValDesc.Rows[rowIndex];
                // UpdateRow reads _pvdValsDef[rowIndex], so each row must be added before it is
                // updated.
                this.UpdateRow(rowIndex);
			}
		}

		/// <summary>
		/// Multiplies every parameter's point count, using the candidate oPointsCount in place of
		/// the count stored at iPrmValueDefIndex; null or zero counts are skipped and act as a
		/// factor of 1. Example: stored counts 10, 20, 30 and candidate 5 at index 1 give 10*5*30 =
		/// 1500.
		/// </summary>
		private bool TestOverflowSummaryPointsCount(int iPrmValueDefIndex, object oPointsCount)
		{
			int total = 1;
			for (int i = 0; i < _pvdValsDef.Length; i++)
			{
				if (i == iPrmValueDefIndex)
				{
					if (oPointsCount != null && Convert.ToInt32(oPointsCount) != 0)
					{
						total *= Convert.ToInt32(oPointsCount);
					}
				}
				else
				{
					PrmValueDef pvd = _pvdValsDef[i];
					if (pvd.oPointsCount != null && Convert.ToInt32(pvd.oPointsCount) != 0)
					{
						total *= Convert.ToInt32(pvd.oPointsCount);
					}
				}
			}
			// The product is an int, so only a negative result can trip this test; false makes the
			// callers reject the edit with the total-overflow message.
			if (total < 0 || total == double.MinValue || total == double.MaxValue || double.IsNaN(total)
					|| double.IsInfinity(total))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Redraws one row from its definition: it sets which cells are editable, with gray meaning
		/// locked, fills the value cells and builds the sample preview. Any exception is swallowed,
		/// leaving the row partly updated.
		/// </summary>
		private void UpdateRow(int iRowIndex)
		{
			DataGridViewRow dgCurRow = this.dgvParamValDesc.Rows[iRowIndex];
			PrmValueDef curPvd = this._pvdValsDef[iRowIndex];
			try
			{
				if (!curPvd.IsRandomValues)
				{
					dgCurRow.Cells[4].ReadOnly = false;
					dgCurRow.Cells[4].Style.BackColor = Color.White;
					dgCurRow.Cells[5].ReadOnly = false;
					dgCurRow.Cells[5].Style.BackColor = Color.White;
					dgCurRow.Cells[6].ReadOnly = false;
					dgCurRow.Cells[6].Style.BackColor = Color.White;

					// Writes the bounds and step as F17 strings; CellFormatting later re-parses
					// them and shows them in the row's format.
					this.SetToolTipsAndValues(iRowIndex, curPvd, true);
					dgCurRow.Cells[7].Value = curPvd.oPointsCount;
					dgCurRow.Cells[7].ReadOnly = false;
					dgCurRow.Cells[7].Style.BackColor = Color.White;

					// Если определились обе границы то количество точек вычисляется автомотически и его проностью устанавливать нельзя
					if (curPvd.oLowerBound != null && curPvd.oUpperBound != null)
					{
						// With both bounds known, the count is derived from the step, so the user
						// may not type it.
						dgCurRow.Cells[7].ReadOnly = true;
						dgCurRow.Cells[7].Style.BackColor = Color.FromArgb(224, 224, 224);
					}

					// In range mode the sample list is only a preview, so it is never editable.
					dgCurRow.Cells[8].ReadOnly = true;
					dgCurRow.Cells[8].Style.BackColor = Color.FromArgb(224, 224, 224);

					// границы      равно шагу      количество точек
					// none         none            none
					if (curPvd.oUpperBound == null && curPvd.oStep == null && curPvd.oLowerBound == null)
					{
						// Neither bounds nor step are set: empty preview, and the count is reset
						// inside SetCurRowSamplesCell.
						this.SetCurRowSamplesCell(dgCurRow, curPvd, "", true);
						return;
					}

					// границы      равно шагу      количество точек
					// A            none            none
					if (curPvd.oStep == null && curPvd.oLowerBound != null && curPvd.oUpperBound == null)
					{
						this.SetCurRowSamplesCell(dgCurRow, curPvd, "", true);
						curPvd.ResetPointsCount();
						return;
					}

					// границы      равно шагу      количество точек
					// A, B         none            none
					if (curPvd.oStep == null && curPvd.oLowerBound != null && curPvd.oUpperBound != null)
					{
						// Two bounds with no step: the preview lists just the two bounds, and the
						// count is cleared.
						double pmnA = System.Convert.ToDouble(curPvd.oLowerBound);
						double pmnB = System.Convert.ToDouble(curPvd.oUpperBound);
						this.SetCurRowSamplesCell(dgCurRow, curPvd, pmnA.ToString() + ", " + pmnB.ToString(), true);
						curPvd.ResetPointsCount();
						return;
					}
					// границы      равно шагу      количество точек
					// A            step            none
					// A, B         step            none
					// none         step            none
					if (curPvd.oStep == null || curPvd.oLowerBound == null || curPvd.oUpperBound == null)
					{
						// Any other case with a missing value, such as only a step or lower bound
						// plus step, gets an empty preview.
						this.SetCurRowSamplesCell(dgCurRow, curPvd, "", true);
						return;
					}
					// границы      равно шагу      количество точек
					// A, B         step            n

					// первое значеие
					double pmnStart = System.Convert.ToDouble(curPvd.oLowerBound);
					double pmnEnd = System.Convert.ToDouble(curPvd.oUpperBound);
					double pmnStep = System.Convert.ToDouble(curPvd.oStep);

					// Builds the preview as lower, lower+step, and so on, oPointsCount values in
					// all. Example: lower 0, step 0.5, count 3 gives "0, 0.5, 1".
					StringBuilder strBldr = new StringBuilder();
					int iQuantity = 0;
					for (int k = 1; k <= Convert.ToInt32(curPvd.oPointsCount); k++)
					{
						strBldr.Append(pmnStart.ToString());

						pmnStart += pmnStep;

						iQuantity++;
						if (k < Convert.ToInt32(curPvd.oPointsCount))
						{
							strBldr.Append(", ");
							// After the 11th value, if more values remain, the list ends with ",
							// ...". Example: count 20 from 0 with step 1 shows 0 through 10
							// followed by ", ...".
							if (iQuantity > 10)
							{
								strBldr.Append("...");
								break;
							}
						}
					}

					// false keeps the point count that was just computed instead of resetting it.
					this.SetCurRowSamplesCell(dgCurRow, curPvd, strBldr.ToString(), false);
				}
				else
				{
					// Random mode: bounds and step are cleared from the grid only, since the
					// definition keeps them, and only the sample list can be edited.
					dgCurRow.Cells[4].ReadOnly = true;
					dgCurRow.Cells[4].Style.BackColor = Color.FromArgb(224, 224, 224);
					dgCurRow.Cells[4].Value = null;

					dgCurRow.Cells[5].ReadOnly = true;
					dgCurRow.Cells[5].Style.BackColor = Color.FromArgb(224, 224, 224);
					dgCurRow.Cells[5].Value = null;

					dgCurRow.Cells[6].ReadOnly = true;
					dgCurRow.Cells[6].Style.BackColor = Color.FromArgb(224, 224, 224);
					dgCurRow.Cells[6].Value = null;

					dgCurRow.Cells[7].ReadOnly = true;
					dgCurRow.Cells[7].Style.BackColor = Color.FromArgb(224, 224, 224);
					// The count cell stays locked and shows the definition's count.
					dgCurRow.Cells[7].Value = curPvd.oPointsCount;

					dgCurRow.Cells[8].ReadOnly = false;
					dgCurRow.Cells[8].Style.BackColor = Color.White;
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Predicts the point count an edit would give without changing the definition. Any missing
		/// value means nothing to check, so it returns true with a null count. Returns false when a
		/// value does not parse with double.TryParse.
		/// </summary>
		private bool TestPointCount(object oLowerBound, object oUpperBound, object oStep, out object oPointsCount)
		{
			oPointsCount = null;
			if (oUpperBound == null || oStep == null || oLowerBound == null)
			{
				return true;
			}

			double dblUpperbound = 0;
			if (!double.TryParse(oUpperBound.ToString(), out dblUpperbound))
			{
				return false;
			}

			double dblLowerbound = 0;
			if (!double.TryParse(oLowerBound.ToString(), out dblLowerbound))
			{
				return false;
			}
			double dblStep = 0;
			if (!double.TryParse(oStep.ToString(), out dblStep))
			{
				return false;
			}

			// A zero step yields a single point, the same rule CalcPointCount applies.
			if (0 == dblStep)
			{
				oPointsCount = 1;
				return true;
			}

			// Truncates the number of whole steps across the span, then adds 1. Example: bounds 0
			// and 1 with step 0.3 give (int)3.33 + 1 = 4.
			double iQuantity = (int)(Math.Abs(dblUpperbound - dblLowerbound) / dblStep) + 1;
			// A negative step makes the quotient negative, so the count comes out negative and the
			// edit is rejected.
			if (iQuantity < 0 || iQuantity == double.MinValue || iQuantity == double.MaxValue || double.IsNaN(iQuantity) || double.IsInfinity(iQuantity))
			{
				return false;
			}
			// The count is handed back as a boxed double, and TestOverflowSummaryPointsCount
			// converts it with Convert.ToInt32.
			oPointsCount = iQuantity;
			return true;
		}

		// Calculate QUANTITY
		private void CalcPointCount(ref PrmValueDef curPvd)
		{
			// Derives oPointsCount from bounds and step. Any exception, such as a conversion
			// failure or a quotient too large for decimal, resets the count.
			try
			{
				//Вычисление кол-ва точек
				//границы      равно шагу      количество точек
				//            none            none
				if (curPvd.oUpperBound == null && curPvd.oStep == null && curPvd.oLowerBound == null)
				{
					curPvd.ResetPointsCount();
					return;
				}

				//            none            none
				if (curPvd.oStep == null && curPvd.oLowerBound != null && curPvd.oUpperBound == null)
				{
					curPvd.ResetPointsCount();
					return;
				}

				if (curPvd.oStep == null && curPvd.oLowerBound != null && curPvd.oUpperBound != null)
				{
					curPvd.ResetPointsCount();
					return;
				}

				//          step            none
				if (curPvd.oStep != null && curPvd.oLowerBound != null && curPvd.oUpperBound == null)
				{
					// Lower bound and step without an upper bound: the existing count is kept and
					// the upper bound is derived from it instead.
					CalcUpperBound(ref curPvd);
					return;
				}
				//A, B         step
				double dblUpperBound = System.Convert.ToDouble(curPvd.oUpperBound);
				double dblStep = System.Convert.ToDouble(curPvd.oStep);
				double dblLowerBound = System.Convert.ToDouble(curPvd.oLowerBound);

				if (dblStep == 0)
				{
					curPvd.oPointsCount = 1;
				}
				else
				{
					// The decimal cast throws when the quotient exceeds decimal's range, which the
					// catch turns into a reset. Example: span 1 with step 0.25 gives 4 steps, so 5
					// points; a span shorter than one step gives 0 steps, so 1 point.
					double iPointsCount = (int)(decimal)(System.Math.Abs(dblUpperBound - dblLowerBound) / (dblStep));
					curPvd.oPointsCount = iPointsCount == 0 ? 1 : iPointsCount + 1;
				}
			}
			catch (System.Exception)
			{
				curPvd.ResetPointsCount();
			}
		}

		// Calculate STEP
		private void CalcStep(ref PrmValueDef curPvd)
		{
			//A, B         n
			double dblUpperBound = System.Convert.ToDouble(curPvd.oUpperBound);
			double dblLowerBound = System.Convert.ToDouble(curPvd.oLowerBound);
			double dblPointsCount = System.Convert.ToDouble(curPvd.oPointsCount);

			// Spreads n points evenly over the span, bounds included. Example: bounds 0 and 10
			// with 5 points give a step of 10/4 = 2.5.
			double fStep = (System.Math.Abs(dblUpperBound - dblLowerBound)) / (dblPointsCount - 1);
			curPvd.oStep = fStep;
		}

		// Calculate UPPER
		private void CalcUpperBound(ref PrmValueDef curPvd)
		{
			// Places the upper bound n-1 steps above the lower one. Example: lower 2, 4 points,
			// step 0.5 give 3.5.
			double dblLowerBound = System.Convert.ToDouble(curPvd.oLowerBound);
			double dblPointsCount = System.Convert.ToDouble(curPvd.oPointsCount);
			double dblStep = System.Convert.ToDouble(curPvd.oStep);
			double dblRes = dblLowerBound + ((dblPointsCount - 1) * dblStep);
			curPvd.oUpperBound = dblRes;
		}

		// Calculate LOWER
		private void CalcLowerBound(ref PrmValueDef curPvd)
		{
			// Mirror of CalcUpperBound: the lower bound is n-1 steps below the upper bound.
			double dblUpperBound = System.Convert.ToDouble(curPvd.oUpperBound);
			double dblPointsCount = System.Convert.ToDouble(curPvd.oPointsCount);
			double dblStep = System.Convert.ToDouble(curPvd.oStep);
			double dblRes = dblUpperBound - ((dblPointsCount - 1) * dblStep);
			curPvd.oLowerBound = dblRes;
		}

		/// <summary>
		/// Stores a validated lower bound, recomputes the count and redraws the row; null means the
		/// cell was cleared.
		/// </summary>
		private void AddLowerBound(int iRowIndex, object oLowerBound)
		{
			DataGridViewRow curRow = this.dgvParamValDesc.Rows[iRowIndex];
			PrmValueDef curPvd = this._pvdValsDef[iRowIndex];

			curPvd.oLowerBound = oLowerBound;

			this.CalcPointCount(ref curPvd);

			this.UpdateRow(iRowIndex);
		}

		private void AddUpperBound(int iRowIndex, object oUpperBound)
		{
			DataGridViewRow curRow = this.dgvParamValDesc.Rows[iRowIndex];
			PrmValueDef curPvd = this._pvdValsDef[iRowIndex];

			curPvd.oUpperBound = oUpperBound;

			// Clearing the upper bound also clears the step, leaving the row in one of the
			// step-less cases that reset the count.
			if (oUpperBound == null)
			{
				curPvd.oStep = null;
			}

			this.CalcPointCount(ref curPvd);

			this.UpdateRow(iRowIndex);
		}

		/// <summary>
		/// Stores the step and recomputes the count from bounds and step, as AddLowerBound does for
		/// a bound.
		/// </summary>
		private void AddStep(int iRowIndex, object oStep)
		{
			DataGridViewRow curRow = this.dgvParamValDesc.Rows[iRowIndex];
			PrmValueDef curPvd = this._pvdValsDef[iRowIndex];
			curPvd.oStep = oStep;
			this.CalcPointCount(ref curPvd);

			this.UpdateRow(iRowIndex);
		}

		/// <summary>
		/// A typed count drives whichever value is missing, checked in this order: step from both
		/// bounds, then the upper bound from lower bound and step, then the lower bound from upper
		/// bound and step.
		/// </summary>
		private void AddPointsCount(int iRowIndex, object oPointsCount)
		{
			DataGridViewRow curRow = this.dgvParamValDesc.Rows[iRowIndex];
			PrmValueDef curPvd = this._pvdValsDef[iRowIndex];
			curPvd.oPointsCount = oPointsCount;

			if (curPvd.oLowerBound != null && curPvd.oUpperBound != null)
			{
				this.CalcStep(ref curPvd);
			}
			else if (curPvd.oLowerBound != null && curPvd.oStep != null)
			{
				this.CalcUpperBound(ref curPvd);
			}
			else if (curPvd.oUpperBound != null && curPvd.oStep != null)
			{
				this.CalcLowerBound(ref curPvd);
			}
			else
			{
				// With fewer than two of the other values known, the count is stored but the row
				// is not redrawn.
				return;
			}

			this.UpdateRow(iRowIndex);
		}

		/// <summary>
		/// Recursive Cartesian product: level iCurVar appends each of its parameter's values to a
		/// copy of the prefix, and at the last parameter the finished vector goes into lstVectors.
		/// Example: counts 2 and 3 give 6 vectors, with the last parameter varying fastest. Element
		/// 0 of _pvdValsDef is read unconditionally, so at least one definition is required.
		/// </summary>
		private void GetVectorFromParam(int iCurVar, List<double> lstVectorPrev, List<System.Collections.Generic.List<double>> lstVectors)
		{
			PrmValueDef curPvd = this._pvdValsDef[iCurVar];
			// A parameter with 0 points adds no branches, so the whole product then yields no
			// vectors.
			int iCuantities = curPvd.GetPointsCount();
			iCurVar++;

			for (int k = 0; k < iCuantities; k++)
			{
				// Each value gets its own copy of the prefix, so sibling branches never share a
				// list.
				List<double> lstVectorPrev2 = new List<double>();
				lstVectorPrev2.AddRange(lstVectorPrev);

				double num = curPvd.GetVal(k);
				lstVectorPrev2.Add(num);

				if (iCurVar >= this._pvdValsDef.Length)
				{
					lstVectors.Add(lstVectorPrev2);
				}
				else
				{
					this.GetVectorFromParam(iCurVar, lstVectorPrev2, lstVectors);
				}
				// Rounds each element through its parameter's display format, where element i
				// belongs to parameter i. At the last level this list is the one just stored in
				// lstVectors, so the stored vector is rounded in place.
				for (int i = 0; i < lstVectorPrev2.Count; i++)
				{
					string format = this.CorrectCellFormat(i);
					string s = lstVectorPrev2[i].ToString(format, System.Globalization.CultureInfo.InvariantCulture);
					lstVectorPrev2[i] = double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}

		/// <summary>
		/// Writes the sample text into both the definition and the sample cell, then shows the
		/// count, reset first unless resetPointsCount is false.
		/// </summary>
		private void SetCurRowSamplesCell(DataGridViewRow dgCurRow, PrmValueDef curPvd, string sVal, bool resetPointsCount = true)
		{
			// Cell writes below can raise grid events, so nested calls are ignored until this one
			// finishes.
			if (this._SetCurRowSamplesCell_Called)
			{
				return;
			}
			this._SetCurRowSamplesCell_Called = true;
			try
			{
				// The chained assignment stores sVal in curPvd.sVals before putting it into the
				// cell.
				dgCurRow.Cells[8].Value = curPvd.sVals = sVal;
				if (resetPointsCount)
				{
					curPvd.ResetPointsCount();
				}
				dgCurRow.Cells[7].Value = curPvd.oPointsCount;
			}
			catch (Exception)
			{
			}
			this._SetCurRowSamplesCell_Called = false;
		}

		/// <summary>
		/// Changing the format refreshes only the tooltips, since cell values stay as F17 strings
		/// and CellFormatting renders them with the new format.
		/// </summary>
		public lornetroPlanGridCellFormats CellFormat
		{
			get => this._cellFormat;
			set
			{
				this._cellFormat = value;
				if (this._pvdValsDef != null)
				{
					for (int i = 0; i < this.dgvParamValDesc.RowCount; i++)
					{
						SetToolTipsAndValues(i, this._pvdValsDef[i], false);
					}
				}
			}
		}

		/// <summary>
		/// Hidden from the designer and not serialized, because the array is supplied at run time;
		/// assigning it rebuilds the grid.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrmValueDef[] PvdValsDefArray
		{
			get => this._pvdValsDef;
			set
			{
				this._pvdValsDef = value;
				UpdateUIByPrmValueDefArray(this._pvdValsDef);
			}
		}

		/// <summary>
		/// Returns every combination of parameter values, each list ordered by parameter index.
		/// </summary>
		public System.Collections.Generic.List<System.Collections.Generic.List<double>> Generate()
		{
			var gp = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
			this.GetVectorFromParam(0, new System.Collections.Generic.List<double>(), gp);
			return gp;
		}

		/// <summary>
		/// Counts by generating the full plan, so time and memory grow with the product of the
		/// point counts.
		/// </summary>
		public int PointsCount()
		{
			var gp = this.Generate();
			return gp.Count;
		}

        /// <summary>
        /// Quick product of the stored point counts without generating vectors; null or zero counts
        /// are skipped, and an empty array gives 1.
        /// </summary>
        public int PointsCountPlan()
        {
            int total = 1;
            for (int i = 0; i < _pvdValsDef.Length; i++)
            {
                PrmValueDef pvd = _pvdValsDef[i];
                if (pvd.oPointsCount != null && Convert.ToInt32(pvd.oPointsCount) != 0)
                {
                    total *= Convert.ToInt32(pvd.oPointsCount);
                }
            }
            return total;
        }

		/// <summary>
		/// Returns the numeric format for parameter rowIndex; a CellFormat value without a case
		/// gives an empty format string.
		/// </summary>
		private string CorrectCellFormat(int rowIndex)
		{
			string format = "";
			switch (this.CellFormat)
			{
				case lornetroPlanGridCellFormats.Project:
					PrmValueDef pvd = this._pvdValsDef[rowIndex];
					if (pvd.sFormat == null)
					{
						format = nmVariantHelper.F17;
					}
					else
					{
						// A null or "d" (any case) project format is replaced by the F17 format.
						format = pvd.sFormat.Equals("d", StringComparison.InvariantCultureIgnoreCase) ? nmVariantHelper.F17 : pvd.sFormat;
					}
					break;
				case lornetroPlanGridCellFormats.Exponential:
					format = "e";
					break;
				case lornetroPlanGridCellFormats.General:
					format = "G";
					break;
			}
			return format;
		}

		/// <summary>
		/// Sets a full-precision tooltip on the bound and step cells; with setValues it also writes
		/// those values into the cells as F17 strings.
		/// </summary>
		private void SetToolTipsAndValues(int iRowIndex, PrmValueDef curPvd, bool setValues)
		{
			var dgCurRow = this.dgvParamValDesc.Rows[iRowIndex];

			// A missing value becomes NaN, which gives an empty string and no tooltip below.
			double dblLowerValue = curPvd.oLowerBound != null ? System.Convert.ToDouble(curPvd.oLowerBound) : double.NaN;
			double dblUpperValue = curPvd.oUpperBound != null ? System.Convert.ToDouble(curPvd.oUpperBound) : double.NaN;
			double dblStep = curPvd.oStep != null ? System.Convert.ToDouble(curPvd.oStep) : double.NaN;

			string format = CorrectCellFormat(iRowIndex);
			string strLowerValue = double.IsNaN(dblLowerValue) ? "" : dblLowerValue.ToString(nmVariantHelper.F17);
			string strUpperValue = double.IsNaN(dblUpperValue) ? "" : dblUpperValue.ToString(nmVariantHelper.F17);
			string strStep = double.IsNaN(dblStep) ? "" : dblStep.ToString(nmVariantHelper.F17);

			// The tooltip appears only when the F17 text is longer than the displayed text, that
			// is, when the display format hides digits.
			dgCurRow.Cells[4].ToolTipText = strLowerValue.Length == 0 || strLowerValue.Length <= dblLowerValue.ToString(format).Length ? null : strLowerValue;
			dgCurRow.Cells[5].ToolTipText = strUpperValue.Length == 0 || strUpperValue.Length <= dblUpperValue.ToString(format).Length ? null : strUpperValue;
			dgCurRow.Cells[6].ToolTipText = strStep.Length == 0 || strStep.Length <= dblStep.ToString(format).Length ? null : strStep;

			if (setValues)
			{
				dgCurRow.Cells[4].Value = strLowerValue;
				dgCurRow.Cells[5].Value = strUpperValue;
				dgCurRow.Cells[6].Value = strStep;
			}
		}

		#region Events

		/// <summary>
		/// Raised for every cell value change, including writes made by UpdateRow, and not only
		/// after user edits.
		/// </summary>
		public event ParamSettingsChangedEventHandler ParamSettingsChanged;

		private void RaiseParamSettingsChanged()
		{
			if (ParamSettingsChanged == null)
			{
				return;
			}
			ParamSettingsChanged(this);
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Handles the random-values checkbox: the mode switches only when the cell's value differs
		/// from the stored flag, and CommitEdit then commits the checkbox at once instead of
		/// waiting for the current cell to change.
		/// </summary>
		private void dgvParamValDesc_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			DataGridViewCell curCell = this.dgvParamValDesc.CurrentCell;
			if (curCell.ColumnIndex != 3)
			{
				return;
			}
			PrmValueDef curPvd = this._pvdValsDef[curCell.RowIndex];
			DataGridViewRow dgCurRow = this.dgvParamValDesc.Rows[curCell.RowIndex];
			bool value = (bool)dgCurRow.Cells[curCell.ColumnIndex].Value;

			// Switching to range mode recomputes the count from bounds and step; switching to
			// random mode seeds the sample list with the lower bound, where a null bound converts
			// to 0.
			if (value != curPvd.IsRandomValues)
			{
				curPvd.IsRandomValues = value;
				if (!curPvd.IsRandomValues)
				{
					this.CalcPointCount(ref curPvd);
				}
				else
				{
					double lowerBounds = System.Convert.ToDouble(curPvd.oLowerBound);
					string strValue = lowerBounds.ToString();
					this.SetCurRowSamplesCell(dgCurRow, curPvd, strValue);
				}
				this.UpdateRow(curCell.RowIndex);
			}
			this.dgvParamValDesc.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>
		/// Renders the stored text of bounds and step in the row's current format; empty cells keep
		/// their default rendering.
		/// </summary>
		private void dgvParamValDesc_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex != 4 && e.ColumnIndex != 5 && e.ColumnIndex != 6)
			{
				return;
			}

			if (e.Value == null || e.Value.ToString() == "")
			{
				return;
			}

			// double.Parse uses the current culture, matching the default ToString used for the
			// values written into these cells.
			double dblValue = double.Parse(e.Value.ToString());
			int iRowIndex = e.RowIndex;
			string format = CorrectCellFormat(iRowIndex);

			e.Value = dblValue.ToString(format);
			e.FormattingApplied = true;
		}

		/// <summary>
		/// Re-entry flag for CellValidating, cleared in the finally block on every exit path.
		/// </summary>
		private bool _bdgvParamValDesc_CellValidating = false;

		private void dgvParamValDesc_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Only edits in progress are validated, so a move between cells without editing passes
			// straight through.
			if (!this.dgvParamValDesc.IsCurrentCellInEditMode)
			{
				return;
			}
			if (this._bdgvParamValDesc_CellValidating)
			{
				return;
			}
			this._bdgvParamValDesc_CellValidating = true;

			try
			{
				DataGridViewRow curRow = this.dgvParamValDesc.Rows[e.RowIndex];

				// FormattedValue holds the text the user typed, before it is committed to the
				// cell.
				object oNewVal = e.FormattedValue;

				try
				{
					// Numeric columns need a double other than NaN. An empty string fails the
					// conversion too, and the catch treats it as clearing the value.
					if (e.ColumnIndex != (int)ColumnIndexs.ciSample && e.ColumnIndex != (int)ColumnIndexs.ciRandomValues && double.IsNaN(System.Convert.ToDouble(oNewVal)))
					{
						throw new Exception("NaN is invalid value");
					}
					curRow.Cells[e.ColumnIndex].ErrorText = "";
				}
				catch (Exception exc)
				{
					// Non-empty text that is not a number is rejected; empty text becomes null,
					// meaning the value is removed.
					if ((string)oNewVal != "")
					{
						nmMessageBox.Show(this, exc.Message, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						e.Cancel = true;
						this.dgvParamValDesc.CancelEdit();
						return;
					}
					oNewVal = null;
				}

				PrmValueDef curPvd = this._pvdValsDef[e.RowIndex];

				switch (e.ColumnIndex)
				{
					// The lower bound must differ from the upper bound and not exceed it, and the
					// count it would give must pass both the per-row test and the plan-total test.
					// These checks run only when an upper bound exists.
					case (int)ColumnIndexs.ciLowerBound:
						if (curPvd.oUpperBound != null)
						{
							double dbl1 = System.Convert.ToDouble(curPvd.oUpperBound);
							double dbl2 = System.Convert.ToDouble(oNewVal);
							if (dbl1 == dbl2)
							{
								nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_BorderWarning,
										nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
							else if (dbl1 < dbl2 && oNewVal != null)
							{
								// The rejected value is passed into the localized message through
								// string.Format.
								nmMessageBox.Show(this, string.Format(nmMUISupport.nmProtocolFilterCustomValDlgErrorLowerBoundsErrorText, dbl2.ToString()),
									nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}

							// The predicted count is checked against the other rows so the product
							// of all counts stays non-negative.
							object oPointsCount;
							if (!TestPointCount(oNewVal, curPvd.oUpperBound, curPvd.oStep, out oPointsCount))
							{
								nmMessageBox.Show(this, nmMUISupportForm.dlgOverflowParametricValGenerator_Error,
										nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
							if (!TestOverflowSummaryPointsCount(e.RowIndex, oPointsCount))
							{
								nmMessageBox.Show(this, nmMUISupportForm.dlgTotalOverflowParametricValGenerator_Error,
									nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
						}
						this.AddLowerBound(e.RowIndex, oNewVal);
						break;
					// Mirror of the lower-bound checks. A null value converts to 0, so the
					// comparisons are skipped through the oNewVal != null tests.
					case (int)ColumnIndexs.ciUpperBound:
						double newValue = Convert.ToDouble(oNewVal);

						if (curPvd.oLowerBound != null)
						{
							double dblLowerBound = Convert.ToDouble(curPvd.oLowerBound);
							if (newValue == dblLowerBound && oNewVal != null)
							{
								nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_BorderWarning,
										nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
							else if (newValue < dblLowerBound && oNewVal != null)
							{
								nmMessageBox.Show(this, string.Format(nmMUISupport.nmProtocolFilterCustomValDlgErrorUpperBoundsErrorText, dblLowerBound.ToString()),
									nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}

							object oPointsCount;
							if (!TestPointCount(curPvd.oLowerBound, oNewVal, curPvd.oStep, out oPointsCount))
							{
								nmMessageBox.Show(this, nmMUISupportForm.dlgOverflowParametricValGenerator_Error,
										nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
							if (!TestOverflowSummaryPointsCount(e.RowIndex, oPointsCount))
							{
								nmMessageBox.Show(this, nmMUISupportForm.dlgTotalOverflowParametricValGenerator_Error,
									nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
						}
						this.AddUpperBound(e.RowIndex, oNewVal);
						break;
					// The count is stored as typed, with no range or overflow check.
					case (int)ColumnIndexs.ciPointsCount:
						this.AddPointsCount(e.RowIndex, oNewVal);
						break;
					// Rejects a negative step and a step longer than the span. Example: bounds 0
					// and 1 with step 2 are refused. A cleared step converts to 0 and passes.
					case (int)ColumnIndexs.ciStep:
						double dbl = System.Convert.ToDouble(oNewVal);
						if (dbl < 0 && oNewVal != null)
						{
							nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_Step2Warning,
								nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							e.Cancel = true;
							this.dgvParamValDesc.CancelEdit();
							return;
						}
						if (curPvd.oUpperBound != null && curPvd.oLowerBound != null)
						{
							double dblUpperBound = Convert.ToDouble(curPvd.oUpperBound);
							double dblLowerBound = Convert.ToDouble(curPvd.oLowerBound);

							if (Math.Abs(dblUpperBound - dblLowerBound) < dbl)
							{
								nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_StepWarning,
									nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}
						}
						// These checks run even without bounds; TestPointCount then returns true
						// with a null count, which counts as a factor of 1.
						object oPointsCount2;
						if (!TestPointCount(curPvd.oLowerBound, curPvd.oUpperBound, oNewVal, out oPointsCount2))
						{
							nmMessageBox.Show(this, nmMUISupportForm.dlgOverflowParametricValGenerator_Error,
								nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							e.Cancel = true;
							this.dgvParamValDesc.CancelEdit();
							return;
						}
						if (!TestOverflowSummaryPointsCount(e.RowIndex, oPointsCount2))
						{
							nmMessageBox.Show(this, nmMUISupportForm.dlgTotalOverflowParametricValGenerator_Error,
								nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							e.Cancel = true;
							this.dgvParamValDesc.CancelEdit();
							return;
						}

						this.AddStep(e.RowIndex, oNewVal);
						break;
					// Validates a comma-separated list of random values. Commas always separate
					// items, so a comma decimal separator cannot be used inside a value.
					case (int)ColumnIndexs.ciSample:
						// Clearing the list empties sVals without redrawing the row.
						if (oNewVal == null)
						{
							curPvd.sVals = "";
						}
						else
						{
							string sVals = (string)oNewVal;
							string[] arrVals = sVals.Split(',');
							try
							{
								for (int i = 0; i < arrVals.Length; i++)
								{
									// Each trimmed item must convert to a double that is not NaN;
									// conversion uses the current culture. Example: "1, 2.5, 3"
									// passes.
									if (Double.IsNaN(Convert.ToDouble(arrVals[i].Trim())))
									{
										throw new Exception("NaN is invalid value");
									}
								}
							}
							catch
							{
								nmMessageBox.Show(this, nmMUISupportForm.dlgParametricValGenerator_InvorrectValue_Error,
										nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								e.Cancel = true;
								this.dgvParamValDesc.CancelEdit();
								return;
							}

							// The count is reset because it follows from the list, and UpdateRow
							// then refreshes the count cell.
							curPvd.sVals = sVals;
							curPvd.ResetPointsCount();
							this.UpdateRow(e.RowIndex);
						}
						break;
					// Columns without a case, such as the read-only columns and the checkbox, need
					// no validation here.
					default:
						return;
				}
			}
			finally
			{
				this._bdgvParamValDesc_CellValidating = false;
			}
		}

		/// <summary>
		/// Tells listeners about any cell value change, whether typed by the user or written by
		/// code.
		/// </summary>
		private void dgvParamValDesc_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			this.RaiseParamSettingsChanged();
		}
		#endregion

	}
}
