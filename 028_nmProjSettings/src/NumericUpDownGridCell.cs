using nmShared;
using System;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// DataGridViewCell to contain NumericUpDown cell. 
    ///  
    /// Purpose is to allow translating in grid nr of layers. That is there is an overload
    /// 'NumericUpDownGridColumn' where the last value (which is the maximum value) is
    /// coverted into string. And when in edit mode of grid translated back into a maximum nr
    /// where the string is converted into 'decimal'.
    /// </summary>
    public class NumericUpDownGridCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Set by caller, by default 100
        /// </summary>
        public decimal Maximum = 100;
        /// <summary>
        /// Min value
        /// </summary>
        public decimal Minimum;

        public NumericUpDownGridCell()
        {
        }

        /// <summary>
        /// a)
        /// set starting value of form element
        /// 
        /// Form element is not created here, it is created as 'EditType'
        /// calling constructor of 'NumericUpDownEditingControl' *before* this method is called.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // base includes 'EditingControl'.EditingControlFormattedValue = FormattedValue (DataGridViewTextBoxCell.InitializeEditingControl)
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            NumericUpDownEditingControl ctl = DataGridView.EditingControl as NumericUpDownEditingControl;
            try
            {
                // NOTE
                // Format conversions here is relevant for updating edit control, after having entered form page, 
                // NOT when grid isn't updated 
                // ctl.Value is set using NumericUpDownEditingControl.EditingControlFormattedValue (through NumericUpDownGridCell.InitializeEditingControl)
                ctl.Maximum = Maximum;
                ctl.Minimum = Minimum;
                if (NumericUpDownEditingControl.ToDecimal(Value, Column.AliasMaximum, Maximum, out decimal val))
                    // convert min/max after converting Column.AliasMaximum = 'newMaxLayersAlias' to 'decimal'
                    ctl.Value = val < Minimum ? Minimum : val > Maximum ? Maximum : val;
            }
            catch (Exception ex)
            {
                // Errors are logged instead of rethrown so a bad stored value does not stop
                // editing from starting.
                SharedLog.AddToLog("lornetroModelsProcesses.NumericUpDownGridCell.InitializeEditingControl", ex, true);
            }
        }
        /// <summary>
        /// Null when the cell sits in an ordinary column; the code that reads AliasMaximum through
        /// it then throws.
        /// </summary>
        private NumericUpDownGridColumn Column =>
            OwningColumn is NumericUpDownGridColumn c ? c : null;

        /// <summary>
        /// Defined control type
        /// </summary>
        public override Type EditType => typeof(NumericUpDownEditingControl);

        /// <summary>
        /// Data type of grid entry (IMPORTANT in order to kick off edit cell, inByCol.Add() ...)
        /// </summary>
        public override Type ValueType => typeof(string);

        /// <summary>
        /// Default value as new row is added
        /// </summary>
        public override object DefaultNewRowValue => Minimum;
    }

    /// <summary>
    /// Inner grid element to contain NumericUpDown cell
    /// </summary>
    class NumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        DataGridView _dataGridView;
        bool _valueChanged;
        int _rowIndex;

        public NumericUpDownEditingControl()
        {
            // numericupdown column format
            TextAlign = HorizontalAlignment.Right;
        }

        /// <summary>
        /// With no alias, the alias word is never matched and the maximum argument is never used.
        /// </summary>
        public static bool ToDecimal(object obj, out decimal retVal) =>
            ToDecimal(obj, null, 0m, out retVal);

        /// <summary>
        /// Method translates value from grid input to decimal input
        /// </summary>
        public static bool ToDecimal(object obj, string aliasMaximum, decimal maximum, out decimal retVal)
        {
            if (obj != null)
                try
                {
                    // A decimal is taken as is; a string equal to the alias becomes the maximum;
                    // anything else goes through Convert.
                    if (obj is decimal d)
                        retVal = d;
                    else if (obj is string str)
                        // types: 'string' AND 'decimal'
                        retVal = (aliasMaximum != null) && (aliasMaximum == str) ? maximum : decimal.Parse(str);
                    else
                        retVal = Convert.ToDecimal(obj);
                    return true;
                }
                catch
                {
                    // Second attempt parses the object's text form, but the result is always
                    // discarded by the two lines after it, so any failed conversion returns false
                    // with zero.
                    try { retVal = decimal.Parse(obj.ToString()); } catch { /* just move on */ }
                }
            retVal = default;
            return false;
        }
        /// <summary>
        /// Value set from caller, used when inserting new rows
        /// </summary>
        public object EditingControlFormattedValue
        {
            // return value to caller, setting 'DataGridView.CurrentCell.Value'
            get => Value == Maximum && Column.AliasMaximum != null ? Column.AliasMaximum : Value.ToString();
            
            // set value from caller, used when inserting new rows
            set => this.Value = ToDecimal(value, Column.AliasMaximum, Maximum, out decimal val) ? val : Minimum;
        }

        /// <summary>
        /// Method returns edited value (not committed to grid)
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => EditingControlFormattedValue;
        /// <summary>
        /// Set font
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            BackColor = dataGridViewCellStyle.BackColor;
            ForeColor = dataGridViewCellStyle.ForeColor;
        }

        public int EditingControlRowIndex
        {
            get => _rowIndex;
            set => _rowIndex = value;
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            Keys keyCode = key & Keys.KeyCode;
            // Paging, arrow, Home and End keys always stay with the control so the up/down box can
            // step its value; other keys go to the grid when it asks for them.
            return keyCode switch
            {
                Keys.Prior or Keys.Next or Keys.Left or Keys.Right or Keys.Down or Keys.Up or Keys.Home or Keys.End => true,
                _ => !dataGridViewWantsInputKey,
            };
        }
        /// <summary>
        /// Both lookups read the grid's current cell, so they return null when it is not a cell or
        /// column of these types.
        /// </summary>
        NumericUpDownGridCell Cell =>
            _dataGridView.CurrentCell is NumericUpDownGridCell c ? c : null;

        NumericUpDownGridColumn Column =>
            _dataGridView.CurrentCell?.OwningColumn is NumericUpDownGridColumn c ? c : null;

        /// <summary>
        /// Method:
        /// 
        /// a) 'EditingControlDataGridView', 'EditingControlRowIndex' assigned from DataGridView.BeginEdit()
        /// b) Recieveing .Value 'EditingControlFormattedValue'
        /// c) Method: 'PrepareEditingControlForEdit()'
        /// 
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Limits are copied from the cell each time editing starts, because one editing
            // control is reused for every cell in the column and cells may carry different limits.
            Minimum = Cell.Minimum;
            Maximum = Cell.Maximum;
        }

        /// <summary>
        /// The control keeps its size and place when the value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange => false;

        /// <summary>
        /// Save reference to Grid
        /// </summary>
        public DataGridView EditingControlDataGridView
        {
            get => _dataGridView;
            set => _dataGridView = value;
        }
        /// <summary>
        /// Value change flag
        /// </summary>
        public bool EditingControlValueChanged
        {
            get => _valueChanged;
            set => _valueChanged = value;
        }
        /// <summary>
        /// Set cursor
        /// </summary>
        public Cursor EditingPanelCursor => Cursor;

        /// <summary>
        /// Value change event from client, leading to file save
        /// </summary>
        protected override void OnValueChanged(EventArgs eventargs)
        {
            // Marking the cell dirty tells the grid an edit is pending, so the new value is pushed
            // to the cell when editing ends.
            _valueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnValueChanged(eventargs);
        }
    }
}
