/*
 * Edits a per-parameter table for Latin hypercube sampling and turns it into sets of generated
 * points. Row i of dgLhParams mirrors element i of the PrmValueDef array assigned through
 * PvdValsDefArray. Checked rows are sampled between Min and Max, and unchecked rows keep a
 * constant Value. Grid events write each accepted edit back into the matching PrmValueDef, and
 * UpdateRow then resets each cell's read-only state and fills gaps. Generate hands the checked
 * parameters and the bottom-panel options to lornetroLatinHypercube.LhGenerate, then merges the
 * constants back in grid order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

using nmShared;
using nmWinControls;
using nmProjInfo;
using nmMUI;

namespace nmParamStudies
{
  public class lornetroLatinHypercubeCtl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

    /// <summary>
    /// Set for the whole run of UpdateRow, so dgLhParams_CellValidating ignores any validation
    /// raised by UpdateRow's own cell writes; the finally block clears it even if a write throws.
    /// </summary>
    private bool _UpdateRow_Called = false;
    /// <summary>
    /// Puts one row into the shape its check box demands and repairs missing numbers from the row's
    /// PrmValueDef, writing each fallback back into it. Needs _pvdValsDef to hold an element at
    /// rowIndex.
    /// </summary>
    private void UpdateRow(int rowIndex)
    {
      _UpdateRow_Called = true;

      try
      {
        // A new style on each call; the ButtonFace background marks the cells locked in the
        // current mode, and a null style restores the grid default.
        DataGridViewCellStyle ReadOnlyCellStyle = new DataGridViewCellStyle();
        ReadOnlyCellStyle.BackColor = SystemColors.ButtonFace;

        DataGridViewRow row = dgLhParams.Rows[rowIndex];

        row.Cells[(int)ColIndexes.Name].ReadOnly = true;
        row.Cells[(int)ColIndexes.Name].Style = ReadOnlyCellStyle;

        row.Cells[(int)ColIndexes.ModelName].ReadOnly = true;
        row.Cells[(int)ColIndexes.ModelName].Style = ReadOnlyCellStyle;

        PrmValueDef curPvd = _pvdValsDef[rowIndex];

        if (Convert.ToBoolean(row.Cells[(int)ColIndexes.Checked].FormattedValue))
        {
          row.Cells[(int)ColIndexes.Min].ReadOnly = row.Cells[(int)ColIndexes.Max].ReadOnly = false;
          row.Cells[(int)ColIndexes.Min].Style = row.Cells[(int)ColIndexes.Max].Style = null;
          row.Cells[(int)ColIndexes.Value].ReadOnly = true;
          row.Cells[(int)ColIndexes.Value].Style = ReadOnlyCellStyle;

          // Example: oLowerBound null and sVals "3" give a Min of 3, stored as the lower bound;
          // with no upper bound, ReturnNewMax(3) gives 3.3 for Max.
          object originValMin = ToObject(ToDouble(curPvd.oLowerBound));
          if (originValMin == null)
          {
            originValMin = ToObject(ToDouble(curPvd.sVals));
            curPvd.oLowerBound = originValMin;
          }

          row.Cells[(int)ColIndexes.Min].Value = originValMin;

          object originValMax = ToObject(ToDouble(curPvd.oUpperBound));
          if (originValMax == null && originValMin != null)
          {
            double dblMax = (double)originValMin;

            if (!(double.IsNaN(dblMax)))
              curPvd.oUpperBound = originValMax = ReturnNewMax(dblMax);
          }

          row.Cells[(int)ColIndexes.Max].Value = originValMax;
          // A checked row is sampled, so its constant is blanked in the grid, though sVals keeps
          // its text.
          row.Cells[(int)ColIndexes.Value].Value = null; ///We should erase this value
        }//checked
        else //not checked
        {
          row.Cells[(int)ColIndexes.Min].ReadOnly = row.Cells[(int)ColIndexes.Max].ReadOnly = true;
          row.Cells[(int)ColIndexes.Min].Style = row.Cells[(int)ColIndexes.Max].Style = ReadOnlyCellStyle;
          row.Cells[(int)ColIndexes.Value].ReadOnly = false;
          row.Cells[(int)ColIndexes.Value].Style = null;

          // For a constant row the value falls back to the lower bound, stored back as text in the
          // current culture.
          object originVal = ToObject(ToDouble(curPvd.sVals));
          if (originVal == null || !(originVal is double) || double.IsNaN((double)originVal))
          {
            originVal = ToObject(ToDouble(curPvd.oLowerBound));
            curPvd.sVals = originVal == null ? null : ((double)originVal).ToString();
          }
          row.Cells[(int)ColIndexes.Value].Value = originVal;
          row.Cells[(int)ColIndexes.Min].Value = row.Cells[(int)ColIndexes.Max].Value = null;
        }//not checked
      }
      finally
      {
        _UpdateRow_Called = false;
      }
    }//UpdateRow

    private double ToDouble(object obj)
    {
      if (obj == null)
        return double.NaN;

      double retVal = double.NaN;
      if (obj is String)
      {
        if (!(double.TryParse((String)obj, out retVal)))
          retVal = double.NaN;
      }
      else
      {
        try
        {
          retVal = Convert.ToDouble(obj);
        }
        catch { }
      }
      return retVal;
    }//ToDouble

    /// <summary>
    /// Transform from double to the object
    /// </summary>
    /// <returns>if <paramref name="dbl"/> is NaN returns <c>null</c>; otherwise returns <paramref name="dbl"/></returns>
    private object ToObject(double dbl)
    {
      if (Double.IsNaN(dbl))
        return null;

      return dbl;
    }//ToObject

    /// <summary>
    /// Picks the numeric format string for a row: "e" or "G" from CellFormat, or in Project mode
    /// the row's own sFormat, with null or "d" in any case replaced by nmVariantHelper.F17. Any
    /// other CellFormat yields "", which double.ToString treats like "G".
    /// </summary>
    private string CorrectCellFormat(int rowIndex)
    {
      string retVal = "";
      switch (CellFormat)
      {
        case lornetroPlanGridCellFormats.Exponential:
          retVal = "e";
          break;
        case lornetroPlanGridCellFormats.General:
          retVal = "G";
          break;
        case lornetroPlanGridCellFormats.Project:
          {
            PrmValueDef curPvd = _pvdValsDef[rowIndex];

            if (curPvd.sFormat == null)
              retVal = nmVariantHelper.F17;
            else
              retVal = curPvd.sFormat.Equals("d", StringComparison.InvariantCultureIgnoreCase) ? nmVariantHelper.F17 : curPvd.sFormat;
          }
          break;
      }
      return retVal;
    }//CorrectCellFormat

    /// <summary>
    /// Gives the Min and Max cells a tooltip with the F17 text only when that text is longer than
    /// the text in the row's display format, so full precision is shown only when the display
    /// shortens it. A null bound gives empty text and no tooltip.
    /// </summary>
    private void SetToolTipsAndValues(int iRowIndex, PrmValueDef curPvd, bool setValues)
    {
      DataGridViewRow row = dgLhParams.Rows[iRowIndex];

      double dMin = curPvd.oLowerBound == null ? double.NaN : Convert.ToDouble(curPvd.oLowerBound);
      double dMax = curPvd.oUpperBound == null ? double.NaN : Convert.ToDouble(curPvd.oUpperBound);

      string format = CorrectCellFormat(iRowIndex);

      string sMin = double.IsNaN(dMin) ? "" : dMin.ToString(nmVariantHelper.F17);
      string sMax = double.IsNaN(dMax) ? "" : dMax.ToString(nmVariantHelper.F17);

      row.Cells[(int)ColIndexes.Min].ToolTipText = (sMin.Length > 0 && sMin.Length > dMin.ToString(format).Length) ? sMin : null;
      row.Cells[(int)ColIndexes.Max].ToolTipText = (sMax.Length > 0 && sMax.Length > dMax.ToString(format).Length) ? sMax : null;

      if (setValues)
      {
        row.Cells[(int)ColIndexes.Min].Value = sMin;
        row.Cells[(int)ColIndexes.Max].Value = sMax;
      }
    }//SetToolTipsAndValues

    /// <summary>
    /// Column positions as added in InitializeComponent; reordering columns by the user changes
    /// only display order, so these indexes stay valid.
    /// </summary>
    public enum ColIndexes
    {
      Number = 0,
      Checked = 1,
      Name = 2,
      ModelName = 3,
      Min = 4,
      Max = 5,
      Value = 6,
    }//ColIndexes

    /// <summary>
    /// Counts grid rows, which is not necessarily the length of PvdValsDefArray.
    /// </summary>
    public int ParamCount { get { return dgLhParams.Rows.Count; } }

    #region Add/Remove Parameters
    /// <summary>
    /// Removes only the grid row; _pvdValsDef is left as it is.
    /// </summary>
    public void ParamRemove(int paramIndex)
    {
      dgLhParams.Rows.RemoveAt(paramIndex);
    }

    public void ParamAdd(lornetroLatinHypercube.Parameter p)
    {
      // The first cell is a 1-based row number; NaN Min, Max or Value go in as null so the cell
      // shows empty.
      dgLhParams.Rows.Add(dgLhParams.Rows.Count + 1, p.Checked, p.Name, p.ModelName, ToObject(p.Min), ToObject(p.Max),
        ToObject(p.Value));

      // Applies read-only state and fallbacks to the new row, which needs a _pvdValsDef element at
      // the same index.
      UpdateRow(dgLhParams.Rows.Count - 1);
    }
    #endregion Add/Remove Parameters

    private lornetroPlanGridCellFormats _cellFormat;

    #region Collect Parameters
    /// <summary>
    /// Reads parameters back from the grid cells, not from PrmValueDef. The condition keeps a row
    /// when checkedOnly is false or the row is checked. Empty numeric cells come back as NaN.
    /// </summary>
    public List<lornetroLatinHypercube.Parameter> CollectParameters(bool checkedOnly)
    {
      List<lornetroLatinHypercube.Parameter> collectedParameters = new List<lornetroLatinHypercube.Parameter>();
      for (int i = 0; i < dgLhParams.Rows.Count; i++)
      {
        lornetroLatinHypercube.Parameter p = new lornetroLatinHypercube.Parameter();

        // Equivalent to !checkedOnly || rowChecked.
        if (((checkedOnly) && (Convert.ToBoolean(dgLhParams.Rows[i].Cells[(int)ColIndexes.Checked].FormattedValue) == false)) == false)
        {
          p.Checked = Convert.ToBoolean(dgLhParams.Rows[i].Cells[(int)ColIndexes.Checked].FormattedValue);
          p.Name = Convert.ToString(dgLhParams.Rows[i].Cells[(int)ColIndexes.Name].Value);
          p.ModelName = Convert.ToString(dgLhParams.Rows[i].Cells[(int)ColIndexes.ModelName].Value);
          p.Min = ToDouble(dgLhParams.Rows[i].Cells[(int)ColIndexes.Min].Value);
          p.Max = ToDouble(dgLhParams.Rows[i].Cells[(int)ColIndexes.Max].Value);
          p.Value = ToDouble(dgLhParams.Rows[i].Cells[(int)ColIndexes.Value].Value);

          collectedParameters.Add(p);
        }
      }

      return collectedParameters;
    }//CollectParameters
    #endregion Collect Parameters

    #region CellFormat
    /// <summary>
    /// Changing the format refreshes tooltips on every row but leaves cell values untouched;
    /// displayed text is reformatted by dgLhParams_CellFormatting.
    /// </summary>
    public lornetroPlanGridCellFormats CellFormat
    {
      get { return _cellFormat; }
      set
      {
        _cellFormat = value;

        if (_pvdValsDef != null)
          for (int i = 0; i < dgLhParams.RowCount; i++)
            SetToolTipsAndValues(i, _pvdValsDef[i], false);
      }
    }
    #endregion CellFormat

    #region PvdValsDefArray
    private PrmValueDef[] _pvdValsDef = null;
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PrmValueDef[] PvdValsDefArray
    {
      get { return _pvdValsDef; }
      // Rebuilds every row from the new array, filling in NaN fields first and writing them back
      // into each PrmValueDef. Example: all three missing gives lower 0, upper ReturnNewMax(0) =
      // 1, and start value "0". Assigning null only clears the grid.
      set
      {
        _pvdValsDef = value;

        dgLhParams.Rows.Clear();

        if (_pvdValsDef == null) return;

        foreach (PrmValueDef pvd in value)
        {
          double lowerBound = ToDouble(pvd.oLowerBound);
          double upperBound = ToDouble(pvd.oUpperBound);
          double startValue = ToDouble(pvd.sVals);

          if (double.IsNaN(lowerBound) || double.IsNaN(upperBound) || double.IsNaN(startValue))
          {
            if (double.IsNaN(lowerBound))
              pvd.oLowerBound = (lowerBound = 0);
            if (double.IsNaN(upperBound))
              pvd.oUpperBound = (upperBound = ReturnNewMax(lowerBound));
            if (double.IsNaN(startValue))
              pvd.sVals = (startValue = lowerBound).ToString();
          }
          // Rows are appended in array order, which sets up the row-to-element mapping every
          // handler depends on.
          ParamAdd(new lornetroLatinHypercube.Parameter(pvd.IsRandomValues, pvd.sName, pvd.sModel,
            ToDouble(pvd.oLowerBound), ToDouble(pvd.oUpperBound), ToDouble(pvd.sVals)));
        }
      }
    }
    #endregion PvdValsDefArray

    #region ParamChecked
    public delegate void ParamCheckedHandler(object sender, int paramIndex, bool checkedVal);

    /// <summary>
    /// Raised after a row's check box changes, with the row index and new state.
    /// </summary>
    public event ParamCheckedHandler ParamChecked;

    private void RaiseParamChecked(int paramIndex, bool checkedVal)
    {
      if (ParamChecked != null)
        ParamChecked(this, paramIndex, checkedVal);
    }
    #endregion ParamChecked

    #region ParamSettingsChanged
    public event ParamSettingsChangedEventHandler ParamSettingsChanged;

    private void RaiseParamSettingsChanged()
    {
      if (ParamSettingsChanged != null)
        ParamSettingsChanged(this);
    }
    #endregion ParamSettingsChanged

		#region dgLhParams events

		/// <summary>
		/// Guards dgLhParams_CellValidating against re-entry, since its message boxes and its call
		/// to UpdateRow can make the grid validate again.
		/// </summary>
		private bool _dgLhParams_CellValidating_IsHandling = false;

    /// <summary>
    /// Reacts only to the check box column: stores the new state in IsRandomValues, reshapes the
    /// row, then raises ParamChecked and ParamSettingsChanged in that order.
    /// </summary>
    private void dgLhParams_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex < 0) return; //Is header

      if (e.ColumnIndex == (int)ColIndexes.Checked)
      {
        PrmValueDef curPvd = _pvdValsDef[e.RowIndex];
        curPvd.IsRandomValues = Convert.ToBoolean(dgLhParams.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue);

        UpdateRow(e.RowIndex);

        RaiseParamChecked(e.RowIndex, curPvd.IsRandomValues);

        RaiseParamSettingsChanged();
      }
    }//dgLhParams_CellValueChanged

    /// <summary>
    /// Reformats Min, Max and Value cells with the row's format string; text that fails
    /// double.Parse in the current culture, or parses to NaN, is shown unchanged.
    /// </summary>
    private void dgLhParams_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      if ((e.ColumnIndex != (int)ColIndexes.Min) && (e.ColumnIndex != (int)ColIndexes.Max) && (e.ColumnIndex != (int)ColIndexes.Value)) return;

      if (e.Value == null || e.Value.ToString() == "") return;

      double dVal;
      try
      {
        dVal = double.Parse(e.Value.ToString());
        if (double.IsNaN(dVal))
          throw new Exception("NaN is invalid value");
      }
      catch
      {
        e.FormattingApplied = false;
        return;
      }

      e.Value = dVal.ToString(CorrectCellFormat(e.RowIndex));
      e.FormattingApplied = true;
    }//dgLhParams_CellFormatting

    /// <summary>
    /// Commits as soon as a cell turns dirty, so toggling a check box reaches
    /// dgLhParams_CellValueChanged at once instead of when the cell is left.
    /// </summary>
    private void dgLhParams_CurrentCellDirtyStateChanged(object sender, System.EventArgs e)
    {
      dgLhParams.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Validates an edited Min, Max or Value cell, copies the accepted number into the row's
    /// PrmValueDef and reshapes the row; a rejected edit shows a warning and sets e.Cancel so the
    /// cell keeps focus.
    /// </summary>
    private void dgLhParams_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
    {
      if (_UpdateRow_Called) return;
      if ((e.ColumnIndex != (int)ColIndexes.Min) && (e.ColumnIndex != (int)ColIndexes.Max) && (e.ColumnIndex != (int)ColIndexes.Value)) return;

      if (_dgLhParams_CellValidating_IsHandling == true)
        return;

      _dgLhParams_CellValidating_IsHandling = true;
      try
      {
        // Text that shows the cell's value as displayed is read from the cell, which keeps full precision.
        DataGridViewCell cell = dgLhParams.Rows[e.RowIndex].Cells[e.ColumnIndex];
        double shown;
        // When the typed text, parsed and re-formatted, matches what the cell already shows, the
        // user changed nothing and the unrounded cell.Value is used. Example: a value of 1.23456
        // with format "e" shows as 1.234560e+000; that text round-trips to the same string, so
        // 1.23456 is kept.
        object value = double.TryParse(Convert.ToString(e.FormattedValue), out shown) && object.Equals(shown.ToString(CorrectCellFormat(e.RowIndex)), cell.FormattedValue)
          ? cell.Value : e.FormattedValue;

        PrmValueDef curPvd = _pvdValsDef[e.RowIndex];

        try
        {
          double dbl = Convert.ToDouble(value);
          if (double.IsNaN(dbl))
            throw new Exception("NaN is invalid value");

          dgLhParams.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "";
          value = ToObject(dbl);
        }
        catch (Exception ex)
        {
          // Non-empty text that does not parse shows the conversion message and blocks leaving the
          // cell.
          if ((string)value != "")
          {
            nmMessageBox.Show(this, ex.Message, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK,
              MessageBoxIcon.Warning);
            e.Cancel = true;
            return;
          }

          //an empty value is accepted in a cell that is not used in the current mode:
          //the value of a random parameter or a bound of a constant one
          if (((e.ColumnIndex == (int)ColIndexes.Value) && (curPvd.IsRandomValues == true)) ||
            ((e.ColumnIndex != (int)ColIndexes.Value) && (curPvd.IsRandomValues == false)))
            return;

          // An empty cell that the current mode needs is rejected with a generic warning.
          nmMessageBox.Show(this, nmMUISupportForm.dlgParametricValGenerator_InvorrectValue_Error, nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          e.Cancel = true;
          return;
        }

        switch (e.ColumnIndex)
        {
          // A new Min must be strictly below the stored upper bound. Example: with upper 10, a Min
          // of 10 gets the border warning, 12 gets the lower-bound message, and 4 is accepted. A
          // NaN upper bound makes both comparisons false, so any Min passes.
          case (int)ColIndexes.Min:
            if (curPvd.oUpperBound != null)
            {
              double uBound = ToDouble(curPvd.oUpperBound);
              double newVal = ToDouble(value);

              if (uBound == newVal)
              {
                nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_BorderWarning,
                  nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
              }

              if ((uBound < newVal) && (value != null))
              {
                nmMessageBox.Show(this, String.Format(nmMUISupport.nmProtocolFilterCustomValDlgErrorLowerBoundsErrorText,
                   newVal.ToString()),
                  nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
              }
            }
            // Stored as a boxed double, or null when the cell was left empty.
            curPvd.oLowerBound = ToObject(ToDouble(value));
            break;
          // The mirror of the Min rule: a new Max must be strictly above the stored lower bound,
          // and an empty Max skips both checks.
          case (int)ColIndexes.Max:
            if (curPvd.oLowerBound != null)
            {
              double newVal = ToDouble(value);
              double lBound = ToDouble(curPvd.oLowerBound);

              if ((newVal == lBound) && (value != null))
              {
                nmMessageBox.Show(this, nmMUISupportForm.nmParamStudies_nmParamStudiesCtl_BorderWarning,
                  nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
              }

              if ((newVal < lBound) && (value != null))
              {
                nmMessageBox.Show(this, String.Format(nmMUISupport.nmProtocolFilterCustomValDlgErrorUpperBoundsErrorText,
                 lBound.ToString()),
                  nmMUISupportForm.dlgParametricValGenerator_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
              }
            }

            curPvd.oUpperBound = ToObject(ToDouble(value));
            break;
          case (int)ColIndexes.Value:
            // The constant is stored as text.
            curPvd.sVals = value == null ? null : value.ToString();
            break;
        }//switch

        // Re-applies fallbacks after the stored value changes; its cell writes are not validated
        // because _UpdateRow_Called is set.
        UpdateRow(e.RowIndex);
      } finally
      {
        _dgLhParams_CellValidating_IsHandling = false;
      }
    }//dgLhParams_CellValidating
		#endregion dgLhParams events

    private void nudPoints_ValueChanged(object sender, System.EventArgs e)
    {
      RaiseParamSettingsChanged();
    }

    private void chbxRandomSeed_CheckedChanged(object sender, System.EventArgs e)
    {
      // While checked, the seed passed to LhGenerate is -1 and cannot be edited; unchecking resets
      // it to 0 and unlocks it. nudSeed's minimum is -1.
      nudSeed.Value = chbxRandomSeed.Checked ? -1 : 0;
      nudSeed.ReadOnly = chbxRandomSeed.Checked;
    }

    private void cbOSF_CheckedChanged(object sender, System.EventArgs e)
    {
      // The iteration count only applies with cbOSF checked, so its controls are enabled with it.
      label1.Enabled = nudOSDIterCount.Enabled = cbOSF.Checked;
    }

    /// <summary>
    /// Generate new values
    /// </summary>
    /// <returns>Result - the list of values lists. Each row contains the checked parameters' values</returns>
    public List<List<double>> Generate()
    {
      // LhGenerate gets only checked parameters; each returned row is read as one value per
      // checked parameter, in grid order.
      var pList = lornetroLatinHypercube.LhGenerate(PointsCountPlan(), CollectParameters(true), cbOSF.Checked, rbCenteredLHS.Checked, (int)nudSeed.Value, (int)nudOSDIterCount.Value);

      if (pList == null || pList.Count == 0)
        return new List<List<double>>();

      List<lornetroLatinHypercube.Parameter> allParams = CollectParameters(false);
      List<List<double>> retVal = new List<List<double>>();

      //round doubles:
      foreach (List<double> rowVals in pList)
      {
        // indexOffset steps through the sampled values, which cover checked rows only, while
        // rowIndex steps through every grid row to find each row's format.
        int indexOffset = -1;
        int rowIndex = -1;
        List<double> outList = new List<double>();
        foreach (lornetroLatinHypercube.Parameter p in allParams)
        {
          rowIndex++;
          double tmpVal;
          if (!p.Checked)
            tmpVal = p.Value; //constants
          else
          {
            indexOffset++;
            tmpVal = rowVals[indexOffset];
            string format = CorrectCellFormat(rowIndex);
            // Rounds to what the grid would display by formatting and re-parsing in the invariant
            // culture. Example: with "e", 0.123456789 becomes "1.234568e-001" and then 0.1234568.
            tmpVal = double.Parse(tmpVal.ToString(format, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
          }

          outList.Add(tmpVal);
        }//foreach

        retVal.Add(outList);
      }

      return retVal;
    }//Generate

    /// <summary>
    /// It is equivalent to calling <see cref="PointsCountPlan()"/>
    /// </summary>
    /// <returns></returns>
    public int PointsCount()
    {
      return PointsCountPlan();
    }//PointsCount

    public int PointsCountPlan()
    {
      return (int)nudPoints.Value;
    } //PointsCountPlan

    /// <summary>
    /// Suggests an upper bound above curVal: adds a tenth of its magnitude, rounded to a whole
    /// number once that tenth reaches 1, or adds 1 when curVal is 0. Examples: 0 gives 1, 5 gives
    /// 5.5, 123 gives 135, -20 gives -18.
    /// </summary>
    private double ReturnNewMax(double curVal)
    {
      double retVal = Math.Abs(curVal) / 10;
      if (retVal >= 1)
        retVal = Math.Round(retVal);

      return curVal + (curVal == 0 ? 1 : retVal);
    }//ReturnNewMax

    public lornetroLatinHypercubeCtl()
		{
			// Must come first, because InitTextValues and SetDoubleBuffered use the controls
			// created here.
			InitializeComponent();

      InitTextValues();

      dgLhParams.SetDoubleBuffered();
		}//lornetroLatinHypercubeCtl

    /// <summary>
    /// Replaces designer captions with resource strings; cbOSF, label1, groupBox1 and the radio
    /// buttons keep their designer text.
    /// </summary>
    private void InitTextValues()
    {
      colNumber.HeaderText = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_colNumber_HeaderText;
      colName.HeaderText = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_colName_HeaderText;
      colModel.HeaderText = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_colModel_HeaderText;
      colMin.HeaderText = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_colMin_HeaderText;
      colMax.HeaderText = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_colMax_HeaderText;
      colValue.HeaderText = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_colValue_HeaderText;

      lblPoints.Text = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_lblPoints_Text;
      chbxRandomSeed.Text = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_chbxRandomSeed_Text;
      toolTip.SetToolTip(chbxRandomSeed, nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_chbxRandomSeed_ToolTip);
      lblSeed.Text = nmMUISupportForm.nmParamStudies_lornetroLatinHypercubeCtl_lblSeed_Text;
    }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns toolTip, so disposing it releases the tooltip too.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.dgLhParams = new nmWinControls.lornetroDataGridView();
      this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.lblPoints = new System.Windows.Forms.Label();
      this.nudPoints = new System.Windows.Forms.NumericUpDown();
      this.lblSeed = new System.Windows.Forms.Label();
      this.nudSeed = new System.Windows.Forms.NumericUpDown();
      this.chbxRandomSeed = new System.Windows.Forms.CheckBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.cbOSF = new System.Windows.Forms.CheckBox();
      this.pnlBottom = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.nudOSDIterCount = new System.Windows.Forms.NumericUpDown();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.rbRandomLHS = new System.Windows.Forms.RadioButton();
      this.rbCenteredLHS = new System.Windows.Forms.RadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.dgLhParams)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPoints)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudSeed)).BeginInit();
      this.pnlBottom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudOSDIterCount)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // dgLhParams
      // 
      this.dgLhParams.AllowUserToAddRows = false;
      this.dgLhParams.AllowUserToDeleteRows = false;
      this.dgLhParams.AllowUserToOrderColumns = true;
      this.dgLhParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgLhParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colChecked,
            this.colName,
            this.colModel,
            this.colMin,
            this.colMax,
            this.colValue});
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgLhParams.DefaultCellStyle = dataGridViewCellStyle1;
      this.dgLhParams.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgLhParams.Location = new System.Drawing.Point(0, 0);
      this.dgLhParams.Margin = new System.Windows.Forms.Padding(4);
      this.dgLhParams.Name = "dgLhParams";
      this.dgLhParams.RowHeadersVisible = false;
      this.dgLhParams.RowHeadersWidth = 24;
      this.dgLhParams.Size = new System.Drawing.Size(631, 164);
      this.dgLhParams.TabIndex = 1;
      this.dgLhParams.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgLhParams_CellFormatting);
      this.dgLhParams.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgLhParams_CellValidating);
      this.dgLhParams.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgLhParams_CellValueChanged);
      this.dgLhParams.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgLhParams_CurrentCellDirtyStateChanged);
      // 
      // colNumber
      // 
      this.colNumber.HeaderText = "№";
      this.colNumber.MinimumWidth = 6;
      this.colNumber.Name = "colNumber";
      this.colNumber.ReadOnly = true;
      this.colNumber.Width = 36;
      // 
      // colChecked
      // 
      this.colChecked.FalseValue = "0";
      this.colChecked.HeaderText = "";
      this.colChecked.MinimumWidth = 28;
      this.colChecked.Name = "colChecked";
      this.colChecked.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.colChecked.TrueValue = "1";
      this.colChecked.Width = 28;
      // 
      // colName
      // 
      this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.colName.DataPropertyName = "Name";
      this.colName.HeaderText = "Параметр";
      this.colName.MinimumWidth = 6;
      this.colName.Name = "colName";
      this.colName.ReadOnly = true;
      this.colName.Width = 103;
      // 
      // colModel
      // 
      this.colModel.HeaderText = "Модель";
      this.colModel.MinimumWidth = 6;
      this.colModel.Name = "colModel";
      this.colModel.ReadOnly = true;
      this.colModel.Width = 120;
      // 
      // colMin
      // 
      this.colMin.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.colMin.DataPropertyName = "Min";
      this.colMin.HeaderText = "Минимум";
      this.colMin.MinimumWidth = 6;
      this.colMin.Name = "colMin";
      this.colMin.Width = 97;
      // 
      // colMax
      // 
      this.colMax.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.colMax.DataPropertyName = "Max";
      this.colMax.HeaderText = "Максимум";
      this.colMax.MinimumWidth = 6;
      this.colMax.Name = "colMax";
      this.colMax.Width = 103;
      // 
      // colValue
      // 
      this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.colValue.HeaderText = "Значение";
      this.colValue.MinimumWidth = 6;
      this.colValue.Name = "colValue";
      // 
      // lblPoints
      // 
      this.lblPoints.AutoSize = true;
      this.lblPoints.Location = new System.Drawing.Point(7, 11);
      this.lblPoints.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblPoints.Name = "lblPoints";
      this.lblPoints.Size = new System.Drawing.Size(99, 17);
      this.lblPoints.TabIndex = 9;
      this.lblPoints.Text = "Кол-во точек:";
      // 
      // nudPoints
      // 
      this.nudPoints.Location = new System.Drawing.Point(128, 9);
      this.nudPoints.Margin = new System.Windows.Forms.Padding(4);
      this.nudPoints.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.nudPoints.Name = "nudPoints";
      this.nudPoints.Size = new System.Drawing.Size(87, 22);
      this.nudPoints.TabIndex = 2;
      this.nudPoints.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.nudPoints.ValueChanged += new System.EventHandler(this.nudPoints_ValueChanged);
      // 
      // lblSeed
      // 
      this.lblSeed.AutoSize = true;
      this.lblSeed.Location = new System.Drawing.Point(428, 9);
      this.lblSeed.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lblSeed.Name = "lblSeed";
      this.lblSeed.Size = new System.Drawing.Size(84, 17);
      this.lblSeed.TabIndex = 17;
      this.lblSeed.Text = "Зерно ГСЧ:";
      this.lblSeed.Visible = false;
      // 
      // nudSeed
      // 
      this.nudSeed.Location = new System.Drawing.Point(531, 6);
      this.nudSeed.Margin = new System.Windows.Forms.Padding(4);
      this.nudSeed.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
      this.nudSeed.Name = "nudSeed";
      this.nudSeed.Size = new System.Drawing.Size(87, 22);
      this.nudSeed.TabIndex = 3;
      this.nudSeed.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
      this.nudSeed.Visible = false;
      // 
      // chbxRandomSeed
      // 
      this.chbxRandomSeed.AutoSize = true;
      this.chbxRandomSeed.Checked = true;
      this.chbxRandomSeed.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chbxRandomSeed.Location = new System.Drawing.Point(320, 11);
      this.chbxRandomSeed.Margin = new System.Windows.Forms.Padding(4);
      this.chbxRandomSeed.Name = "chbxRandomSeed";
      this.chbxRandomSeed.Size = new System.Drawing.Size(212, 21);
      this.chbxRandomSeed.TabIndex = 18;
      this.chbxRandomSeed.Text = "Новая последовательность";
      this.toolTip.SetToolTip(this.chbxRandomSeed, "Новая последовательность случайных чисел при каждой генерации");
      this.chbxRandomSeed.UseVisualStyleBackColor = true;
      this.chbxRandomSeed.CheckedChanged += new System.EventHandler(this.chbxRandomSeed_CheckedChanged);
      // 
      // cbOSF
      // 
      this.cbOSF.AutoSize = true;
      this.cbOSF.Location = new System.Drawing.Point(320, 45);
      this.cbOSF.Margin = new System.Windows.Forms.Padding(4);
      this.cbOSF.Name = "cbOSF";
      this.cbOSF.Size = new System.Drawing.Size(298, 21);
      this.cbOSF.TabIndex = 19;
      this.cbOSF.Text = "Оптимальное заполнение пространства";
      this.toolTip.SetToolTip(this.cbOSF, "Новая последовательность случайных чисел при каждой генерации");
      this.cbOSF.UseVisualStyleBackColor = true;
      this.cbOSF.CheckedChanged += new System.EventHandler(this.cbOSF_CheckedChanged);
      // 
      // pnlBottom
      // 
      this.pnlBottom.Controls.Add(this.label1);
      this.pnlBottom.Controls.Add(this.nudOSDIterCount);
      this.pnlBottom.Controls.Add(this.groupBox1);
      this.pnlBottom.Controls.Add(this.cbOSF);
      this.pnlBottom.Controls.Add(this.nudPoints);
      this.pnlBottom.Controls.Add(this.chbxRandomSeed);
      this.pnlBottom.Controls.Add(this.lblPoints);
      this.pnlBottom.Controls.Add(this.lblSeed);
      this.pnlBottom.Controls.Add(this.nudSeed);
      this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlBottom.Location = new System.Drawing.Point(0, 164);
      this.pnlBottom.Margin = new System.Windows.Forms.Padding(4);
      this.pnlBottom.Name = "pnlBottom";
      this.pnlBottom.Size = new System.Drawing.Size(631, 129);
      this.pnlBottom.TabIndex = 19;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Enabled = false;
      this.label1.Location = new System.Drawing.Point(340, 75);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(77, 17);
      this.label1.TabIndex = 25;
      this.label1.Text = "Итераций:";
      // 
      // nudOSDIterCount
      // 
      this.nudOSDIterCount.Enabled = false;
      this.nudOSDIterCount.Increment = new decimal(new int[] {
            5000,
            0,
            0,
            0});
      this.nudOSDIterCount.Location = new System.Drawing.Point(484, 73);
      this.nudOSDIterCount.Maximum = new decimal(new int[] {
            500000,
            0,
            0,
            0});
      this.nudOSDIterCount.Minimum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
      this.nudOSDIterCount.Name = "nudOSDIterCount";
      this.nudOSDIterCount.Size = new System.Drawing.Size(124, 22);
      this.nudOSDIterCount.TabIndex = 24;
      this.nudOSDIterCount.Value = new decimal(new int[] {
            50000,
            0,
            0,
            0});
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.rbRandomLHS);
      this.groupBox1.Controls.Add(this.rbCenteredLHS);
      this.groupBox1.Location = new System.Drawing.Point(10, 42);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(268, 78);
      this.groupBox1.TabIndex = 23;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Метод выборки";
      // 
      // rbRandomLHS
      // 
      this.rbRandomLHS.AutoSize = true;
      this.rbRandomLHS.Checked = true;
      this.rbRandomLHS.Location = new System.Drawing.Point(6, 21);
      this.rbRandomLHS.Name = "rbRandomLHS";
      this.rbRandomLHS.Size = new System.Drawing.Size(103, 21);
      this.rbRandomLHS.TabIndex = 21;
      this.rbRandomLHS.TabStop = true;
      this.rbRandomLHS.Text = "Случайный";
      this.rbRandomLHS.UseVisualStyleBackColor = true;
      // 
      // rbCenteredLHS
      // 
      this.rbCenteredLHS.AutoSize = true;
      this.rbCenteredLHS.Location = new System.Drawing.Point(6, 48);
      this.rbCenteredLHS.Name = "rbCenteredLHS";
      this.rbCenteredLHS.Size = new System.Drawing.Size(144, 21);
      this.rbCenteredLHS.TabIndex = 22;
      this.rbCenteredLHS.Text = "Центрированный";
      this.rbCenteredLHS.UseVisualStyleBackColor = true;
      // 
      // lornetroLatinHypercubeCtl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.dgLhParams);
      this.Controls.Add(this.pnlBottom);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "lornetroLatinHypercubeCtl";
      this.Size = new System.Drawing.Size(631, 293);
      ((System.ComponentModel.ISupportInitialize)(this.dgLhParams)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudPoints)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudSeed)).EndInit();
      this.pnlBottom.ResumeLayout(false);
      this.pnlBottom.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudOSDIterCount)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
		#endregion

    private System.Windows.Forms.Label lblPoints;
    private System.Windows.Forms.NumericUpDown nudPoints;
    private System.Windows.Forms.Label lblSeed;
    /// <summary>
    /// Only its value is read, as the seed in Generate; the designer hides it and its label.
    /// </summary>
    private System.Windows.Forms.NumericUpDown nudSeed;
    private System.Windows.Forms.CheckBox chbxRandomSeed;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Panel pnlBottom;
    private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
    private System.Windows.Forms.DataGridViewCheckBoxColumn colChecked;
    private System.Windows.Forms.DataGridViewTextBoxColumn colName;
    private System.Windows.Forms.DataGridViewTextBoxColumn colModel;
    private System.Windows.Forms.DataGridViewTextBoxColumn colMin;
    private System.Windows.Forms.DataGridViewTextBoxColumn colMax;
    private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
    private System.Windows.Forms.CheckBox cbOSF;
    /// <summary>
    /// Row i is tied to _pvdValsDef[i]; handlers index that array by the row index.
    /// </summary>
    private nmWinControls.lornetroDataGridView dgLhParams;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// Passed to LhGenerate as the iteration count, in the designer's range of 5000 to 500000 in
    /// steps of 5000.
    /// </summary>
    private System.Windows.Forms.NumericUpDown nudOSDIterCount;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton rbRandomLHS;
    /// <summary>
    /// Its Checked state is passed to LhGenerate; rbRandomLHS is its default alternative and is
    /// never read.
    /// </summary>
    private System.Windows.Forms.RadioButton rbCenteredLHS;
	}//lornetroLatinHypercubeCtl
}//namespace
