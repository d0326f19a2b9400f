/*
 * Hosts a property grid and lays a NumericUpDown over the grid's inline text editor whenever the
 * selected property is a writable MinMaxPropertyDescriptor of double or int. The constructor finds
 * the grid's internal view and editor by type name and moves the numeric editor into the grid. The
 * Description setter hooks the editor's position, size and focus events so the overlay follows it.
 * Selecting an item loads the range, current value, step and decimals into the overlay, and
 * overlay edits are written back through the descriptor. Overlay edits, range-checked grid edits
 * and selections are all reported through OnAlgPropertyChange.
 */
using nmShared;
using nmNetworkTools;
using nmProjInfo;
using nmWinControls;

using System.Linq;
using System.Data;
using System.Threading;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
namespace nmProjSettings.plugins.ModelConnectionAPI
{
    public partial class nmPropertySettings : UserControl
    {
        /// <summary>
        /// The grid's internal view control, found by type name in FindGridViewEdit; its Controls
        /// hold the inline editor.
        /// </summary>
        Control _propertyGridView;
        /// <summary>
        /// The grid view's inline text editor, which the numeric overlay is positioned over; it is
        /// cached after a successful lookup.
        /// </summary>
        Control _propertyGridViewEdit;
        /// <summary>
        /// Text shown in the description panel when the header is shown or clicked.
        /// </summary>
        string _headerDescription;
        /// <summary>
        /// Raised with a property name and value after overlay edits, after grid edits and on each
        /// property selection.
        /// </summary>
        public event EventHandlerOnAlgPropertyChanget OnAlgPropertyChange;

        /// <summary>
        /// Forwards the name and value to subscribers through MTDelegate, and returns false whether
        /// or not anyone is subscribed.
        /// </summary>
        protected virtual bool RaiseOnAlgPropertyChange(string sPropertyName, object oValue)
        {
            if (OnAlgPropertyChange != null)
            {
                MTDelegate.Invoke(OnAlgPropertyChange, new object[] { sPropertyName, oValue });
            }
            return false;
        }

        private Control FindGridViewEdit()
        {

            // Mono holds the view one level down, inside a border control.
            foreach (Control ctrl in PropGrid.Controls.Cast<Control>().Concat(PropGrid.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>())))
            {
                // Matching uses the runtime type name because the view and editor types are
                // internal to the grid; the first match wins.
                if ("PropertyGridView" == ctrl.GetType().Name)
                { _propertyGridView = ctrl; break; }
            }

            // Precondition: a PropertyGridView must have been found, either on this call or on an
            // earlier one.
            foreach (Control ctrlview in _propertyGridView.Controls)
            {
                if ("GridViewEdit" == ctrlview.GetType().Name || "PropertyGridTextBox" == ctrlview.GetType().Name)
                { _propertyGridViewEdit = ctrlview; break; }
            }
            // Returns the field, so if no editor matches on this call, an earlier match or null is
            // returned.
            return _propertyGridViewEdit;
        }

        /// <summary>
        /// Restarted on each editor Enter; its ticks decide whether to show the numeric overlay
        /// once the grid has settled its selection.
        /// </summary>
        private System.Windows.Forms.Timer _timerGridEditorEnter = new System.Windows.Forms.Timer();
        public nmPropertySettings()
        {
            InitializeComponent();

            // Must run after InitializeComponent creates PropGrid and before _propertyGridView is
            // used on the next line, because this call sets it.
            FindGridViewEdit();
            _propertyGridView.ControlAdded += nmThirdPartyAlgSettings_ControlAdded;
            nudEditor.ValueChanged += nudEditor_ValueChanged;
            nudEditor.Leave += nudEditor_Leave;
            _timerGridEditorEnter.Tick += _timerGridEditorEnter_Tick;

            // Moving the overlay into PropGrid puts it in the grid's coordinate space and z-order,
            // which GridEditor_LocationChanged relies on when it converts points into
            // nudEditor.Parent.
            Controls.Remove(nudEditor);
            PropGrid.Controls.Add(nudEditor);
            nudEditor.BringToFront();
            PropertyDescFieldClear();
        }

        private void PropertyDescFieldClear()
        {
            lblPropDesc.Text = lblPropName.Text = "";
        }

        public Object Description
        {
            get { return PropGrid.SelectedObject; }

            set
            {
                // The overlay belongs to the previous object's selection, so it stays hidden until
                // a new property is selected.
                nudEditor.Visible = false;
                PropGrid.SelectedObject = value;
                Control ctrlEdit = _propertyGridViewEdit == null ? FindGridViewEdit() : _propertyGridViewEdit;
                // Moves of the editor's parent are handled as well, because they shift the editor
                // without changing its own Location.
                ctrlEdit.Parent.LocationChanged += GridEditor_ParentLocationChanged;
                ctrlEdit.LocationChanged += GridEditor_LocationChanged;
                ctrlEdit.SizeChanged += GridEditor_SizeChanged;
                ctrlEdit.Enter += GridEditor_Enter;
            }
        }

        public int PropertyDescFieldHeight
        {
            get { return pnlPropDesc.Height; }
            set { pnlPropDesc.Height = value; }
        }

        public bool ToolbarVisible
        {
            get { return PropGrid.ToolbarVisible; }
            set { PropGrid.ToolbarVisible = value; }
        }

        public bool HeaderVisible
        {
            get { return pnlTop.Visible; }
            set { pnlTop.Visible = value; }
        }

        public bool PropertyDescVisible
        {
            get { return pnlPropDesc.Visible; }
            set
            {
                pnlPropDesc.Visible = value;
                splitterMain.Visible = value;
            }
        }

        public string HeaderText
        {
            get { return lblHeader.Text; }
            set { lblHeader.Text = value; }
        }

        public string HeaderDescription
        {
            get { return _headerDescription; }
            set { _headerDescription = value; }
        }

        private void SetHeaderDesc()
        {
            // Hides the overlay and moves focus to the read-only description box, so the header
            // becomes the current subject instead of a property.
            nudEditor.Hide();
            lblPropDesc.Focus();
            lblPropName.Text = HeaderText;
            lblPropDesc.Text = HeaderDescription;
            // Leaves no text highlighted after the box is focused.
            lblPropDesc.SelectionLength = 0;
        }

        private void nmThirdPartyAlgSettings_ControlAdded(object sender, ControlEventArgs e)
        {

        }

        private void GridEditor_ParentLocationChanged(object sender, EventArgs e)
        {
            // Looks up a child whose Name is GridViewEdit in the moved parent and realigns the
            // overlay to it; if there is no such child, nothing happens.
            Control ctrl = ((Control)sender).Controls["GridViewEdit"];
            if (ctrl != null)
            { GridEditor_LocationChanged(ctrl, new EventArgs()); }
        }

        private void GridEditor_LocationChanged(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            // Maps the editor's location from its parent's client space through screen coordinates
            // into the overlay's parent, then raises it one pixel. Example, ignoring borders: an
            // editor at (120, 40) in a view placed at (0, 25) inside PropGrid puts the overlay at
            // (120, 64).
            nudEditor.Location = nudEditor.Parent.PointToClient(ctrl.Parent.PointToScreen(ctrl.Location));
            nudEditor.Top -= 1;
        }

        private void GridEditor_SizeChanged(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            nudEditor.Size = ctrl.Size;
        }

        private void GridEditor_Enter(object sender, EventArgs e)
        {
            // Restarting the timer means that only the last of several quick Enter events leads to
            // a tick 10 ms later.
            if (_timerGridEditorEnter.Enabled)
                _timerGridEditorEnter.Stop();
            _timerGridEditorEnter.Interval = 10;
            _timerGridEditorEnter.Start();
        }

        private void _timerGridEditorEnter_Tick(object sender, EventArgs e)
        {
            // The timer keeps running while no property is selected, so it retries every 10 ms
            // until one is.
            if (PropGrid.SelectedGridItem.PropertyDescriptor == null)
                return;
            _timerGridEditorEnter.Stop();

            bool useNudEditor = NeedUseNudEditor(PropGrid.SelectedGridItem.PropertyDescriptor);

            // The tick only ever shows the overlay; selection changes, resizing and the header are
            // what hide it.
            if (!nudEditor.Visible)
                nudEditor.Visible = useNudEditor;

            if (nudEditor.Visible)
            {
                nudEditor.BringToFront();
                nudEditor.Focus();
            }
        }

        void UpdateNudEditorIntervalAndDecimalPlaces()
        {
            // Tag holds the selected GridItem, set by AlgPropGrid_SelectedGridItemChanged; the
            // step and decimals are chosen from that property's current value.
            GridItem gi = (GridItem)nudEditor.Tag;
            bool isDouble = gi.PropertyDescriptor is MinMaxPropertyDescriptor<double>;
            bool isInt = gi.PropertyDescriptor is MinMaxPropertyDescriptor<int>;
            if (isDouble)
            {
                double value = (double)gi.Value;
                // The step grows with magnitude: 6000 gives 100, 800 gives 10, and 500 or less
                // gives 1.
                decimal increment = (decimal)(value > 5000 ? 100 : value > 500 ? 10 : 1);
                MinMaxPropertyDescriptor<double> t = (MinMaxPropertyDescriptor<double>)gi.PropertyDescriptor;
                // Values of 100 or more get no decimals. Smaller values pass a hundredth of
                // themselves to FirstSignificantDigitsPosition, or a tenth when the value is zero
                // or negative.
                int decimalPlaces = value >= 100 ? 0 : nmMathHelper.FirstSignificantDigitsPosition(value / (value > 0 ? 100 : 10));
                // When the step is larger than a hundredth of the Maximum, for example step 10
                // with Maximum 500, it is replaced by a power of ten taken from the digit position
                // of Maximum/100. The decimals are then raised to at least that position.
                if (increment > nudEditor.Maximum / 100)
                {
                    int newPointPosition = nmMathHelper.FirstSignificantDigitsPosition((double)(nudEditor.Maximum / 100), false);
                    increment = (decimal)Math.Pow(10, -newPointPosition);
                    if (decimalPlaces < newPointPosition)
                        decimalPlaces = newPointPosition;
                }
                nudEditor.Increment = increment;
                nudEditor.DecimalPlaces = decimalPlaces;
            }
            else if (isInt)
            {
                int value = (int)gi.Value;
                // Integers use the same thresholds as doubles and always show no decimals.
                decimal increment = (decimal)(value > 5000 ? 100 : value > 500 ? 10 : 1);
                MinMaxPropertyDescriptor<int> t = (MinMaxPropertyDescriptor<int>)gi.PropertyDescriptor;
                nudEditor.DecimalPlaces = 0;
                nudEditor.Increment = increment;
            }

        }

        /// <summary>
        /// True while the selection handler loads Minimum, Maximum and Value into the overlay, so
        /// the ValueChanged those assignments fire is not written back to the property.
        /// </summary>
        private bool _AlgPropGrid_SelectedGridItemChanged_called = false;

        private void nudEditor_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (_AlgPropGrid_SelectedGridItemChanged_called)
                    return;
                if (nudEditor.Tag == null || (!(nudEditor.Tag is GridItem)))
                    return;

                GridItem gi = (GridItem)nudEditor.Tag;
                bool isDouble = gi.PropertyDescriptor is MinMaxPropertyDescriptor<double>;
                // Reads and writes pass a null component, so they depend on the descriptor
                // accepting one.
                object currentValue = gi.PropertyDescriptor.GetValue(null);
                object newValue;
                bool equal = false;

                // Only double and int descriptors get the overlay, so anything that is not a
                // double is handled as an int; the cast truncates the decimal, so 3.7 becomes 3.
                if (isDouble)
                {
                    newValue = (double)nudEditor.Value;
                    equal = (double)newValue == (double)currentValue;
                }
                else
                {
                    newValue = (int)nudEditor.Value;
                    equal = (int)newValue == (int)currentValue;
                }


                // Equal values write nothing and raise no event, so repeated calls from Leave or
                // Apply only refresh the step.
                if (!equal)
                {
                    gi.PropertyDescriptor.SetValue(null, newValue);

                    RaiseOnAlgPropertyChange(gi.PropertyDescriptor.Name, newValue);
                }
                // The step and decimals depend on the value's size, so they are recomputed after
                // every change.
                UpdateNudEditorIntervalAndDecimalPlaces();
            }
            catch (Exception)
            {
                // Any exception abandons the edit without a message.
                return;
            }
        }

        private void nudEditor_Leave(object sender, EventArgs e)
        {
            // Leaving the overlay runs the same comparison and write-back, which commits its
            // value.
            nudEditor_ValueChanged(sender, e);
        }

        private void AlgPropGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Edits made in the grid's own editor, not the overlay, are checked here against the
            // descriptor's inclusive range.
            if (e.ChangedItem.PropertyDescriptor is MinMaxPropertyDescriptor<double>)
            {
                MinMaxPropertyDescriptor<double> propDesc = (MinMaxPropertyDescriptor<double>)e.ChangedItem.PropertyDescriptor;
                // Converted directly to double, so any double value reaches the range check.
                double enteredValue = Convert.ToDouble(e.ChangedItem.Value);
                if ((enteredValue < propDesc._min) || (enteredValue > propDesc._max))
                {

                    // For an out-of-range value, a message is shown, the old value is restored
                    // through the descriptor and the item is selected again.
                    nmMessageBox.Show(nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Msg, nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Caption);
                    e.ChangedItem.PropertyDescriptor.SetValue(null, e.OldValue);
                    PropGrid.SelectedGridItem.Select();
                }
            }
            if (e.ChangedItem.PropertyDescriptor is MinMaxPropertyDescriptor<int>)
            {
                MinMaxPropertyDescriptor<int> propDesc = (MinMaxPropertyDescriptor<int>)e.ChangedItem.PropertyDescriptor;
                int enteredValue = Convert.ToInt32(e.ChangedItem.Value);
                // The bounds are inclusive: with a range of 1..10, both 1 and 10 are accepted and
                // 11 is reverted.
                if ((enteredValue < propDesc._min) || (enteredValue > propDesc._max))
                {

                    nmMessageBox.Show(nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Msg, nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Caption);
                    e.ChangedItem.PropertyDescriptor.SetValue(null, e.OldValue);
                    PropGrid.SelectedGridItem.Select();
                }
            }

            // Subscribers are told about every grid edit, with the item's value as it stands after
            // the check.
            RaiseOnAlgPropertyChange(e.ChangedItem.PropertyDescriptor.Name, e.ChangedItem.Value);
        }

        public void Apply()
        {
            // Public way to commit the overlay's current value; it reuses the ValueChanged path,
            // including its equality check.
            nudEditor_ValueChanged(nudEditor, new EventArgs());
        }

        private bool NeedUseNudEditor(System.ComponentModel.PropertyDescriptor pd)
        {
            bool isDouble = pd is MinMaxPropertyDescriptor<double>;
            bool isInt = pd is MinMaxPropertyDescriptor<int>;
            // Read-only properties keep the grid's own editor even if they carry a range.
            return (!pd.IsReadOnly) && (isDouble || isInt);
        }

        private void AlgPropGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Set before any overlay property is touched and cleared in finally, so it is reset
            // even after an early return or an exception.
            _AlgPropGrid_SelectedGridItemChanged_called = true;
            try
            {
                // Categories and empty selections have no descriptor to show or edit.
                if (e.NewSelection == null || e.NewSelection.GridItemType != GridItemType.Property)
                {
                    PropertyDescFieldClear();
                    return;
                }

                lblPropName.Text = e.NewSelection.PropertyDescriptor.DisplayName;
                lblPropDesc.Text = e.NewSelection.PropertyDescriptor.Description;


                bool isDouble = e.NewSelection.PropertyDescriptor is MinMaxPropertyDescriptor<double>;
                bool isInt = e.NewSelection.PropertyDescriptor is MinMaxPropertyDescriptor<int>;
                // The editor is looked up again on each selection instead of being taken from the
                // cache.
                Control ctrlEdit = FindGridViewEdit();


                bool useNudEditor = NeedUseNudEditor(e.NewSelection.PropertyDescriptor);

                // The overlay is aligned before its visibility is decided, so it appears in place;
                // it stays hidden while the grid's own editor is hidden.
                GridEditor_LocationChanged(ctrlEdit, new EventArgs());
                GridEditor_SizeChanged(ctrlEdit, new EventArgs());
                nudEditor.Visible = useNudEditor && ctrlEdit.Visible;

                if (useNudEditor)
                {
                    // Tag links the overlay to this item so that nudEditor_ValueChanged can write
                    // back to it later.
                    nudEditor.Tag = e.NewSelection;
                    double minVal, maxVal;
                    if (isDouble)
                    {
                        MinMaxPropertyDescriptor<double> minMaxPd = (MinMaxPropertyDescriptor<double>)e.NewSelection.PropertyDescriptor;
                        minVal = minMaxPd._min;
                        maxVal = minMaxPd._max;
                    }
                    else if (isInt)
                    {
                        MinMaxPropertyDescriptor<int> minMaxPd = (MinMaxPropertyDescriptor<int>)e.NewSelection.PropertyDescriptor;
                        minVal = minMaxPd._min;
                        maxVal = minMaxPd._max;
                    }
                    else
                    {
                        minVal = maxVal = Double.NaN;
                    }

                    if (!Double.IsNaN(minVal))
                    {
                        double currentVal = Convert.ToDouble(e.NewSelection.Value);
                        // Bounds outside decimal's range are clamped, because casting such a
                        // double to decimal would throw; a maximum of 1e30 becomes
                        // decimal.MaxValue, about 7.9e28.
                        nudEditor.Minimum = minVal < (double)decimal.MinValue ? decimal.MinValue : (decimal)minVal;
                        nudEditor.Maximum = maxVal > (double)decimal.MaxValue ? decimal.MaxValue : (decimal)maxVal;
                        // The current value is clamped into the range so the assignment cannot
                        // throw: 150 with a range of 0..100 loads 100, and the flag stops this
                        // from changing the property.
                        nudEditor.Value = currentVal < (double)nudEditor.Minimum ? nudEditor.Minimum :
                                          currentVal > (double)nudEditor.Maximum ? nudEditor.Maximum : (decimal)currentVal;
                    }
                    UpdateNudEditorIntervalAndDecimalPlaces();
                    if (nudEditor.Visible)
                        nudEditor.Focus();
                }

                // A selection also raises the change event, with the property's current value.
                RaiseOnAlgPropertyChange(e.NewSelection.PropertyDescriptor.Name, e.NewSelection.Value);
            }
            catch (Exception)
            {
                // Any exception ends the selection setup silently, and the finally block still
                // clears the flag.
                return;
            }
            finally
            {
                _AlgPropGrid_SelectedGridItemChanged_called = false;
            }
        }

        private void nmThirdPartyAlgSettings_VisibleChanged(object sender, EventArgs e)
        {
            // Deferred to a timer tick, so the header text is applied after the visibility change
            // has been processed.
            if (Visible && this.HeaderVisible)
            {
                // A new one-shot timer is created each time; it stops itself on its first tick.
                System.Windows.Forms.Timer timerNextStep = new System.Windows.Forms.Timer();
                timerNextStep.Tick += new EventHandler(delegate (object obj, EventArgs ea)
                {
                    timerNextStep.Stop();

                    SetHeaderDesc();

                });
                timerNextStep.Start();
            }
        }

        private void AlgPropGrid_Enter(object sender, EventArgs e)
        {
            // Deferred so that the grid's selection is current; the selection handler then reruns
            // with the selected item, refreshing the description and the overlay.
            System.Windows.Forms.Timer timerNextStep = new System.Windows.Forms.Timer();
            timerNextStep.Tick += new EventHandler(delegate (object obj, EventArgs ea)
            {
                timerNextStep.Stop();
                AlgPropGrid_SelectedGridItemChanged(PropGrid, new SelectedGridItemChangedEventArgs(null, PropGrid.SelectedGridItem));
            });
            timerNextStep.Start();
        }

        private void lblHeader_Click(object sender, EventArgs e)
        {
            // Clicking the header shows HeaderText and HeaderDescription in the description panel.
            SetHeaderDesc();
        }

        private void AlgPropGrid_Resize(object sender, EventArgs e)
        {
            // After a resize the overlay's position is out of date, so it is hidden until a
            // selection or an editor Enter places it again.
            if (nudEditor.Visible)
                nudEditor.Hide();
        }
    }
}
