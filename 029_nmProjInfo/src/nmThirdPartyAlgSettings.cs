/*
 * Hosts a property grid for an algorithm object and lays a NumericUpDown over the grid's own
 * in-place text editor whenever the selected property is a writable MinMaxPropertyDescriptor of
 * double or Int32. The constructor finds the grid's internal view and edit controls by type name
 * and moves nudEditor into the grid, so both share one parent. Assigning CurrentAlgorithm hooks
 * the edit control's move, resize and enter events to keep the overlay aligned. A selection change
 * sets the overlay's range, value and step, and nudEditor changes go back through the property
 * descriptor and out through OnAlgPropertyChange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using nmWinControls;
using nmShared;

namespace nmProjInfo
{
    public partial class nmThirdPartyAlgSettings : UserControl
    {
        #region Private fields

        /// <summary>
        /// The grid's internal view and its in-place edit control, filled in by FindGridViewEdit.
        /// </summary>
        Control _propertyGridView,
            _propertyGridViewEdit;
        /// <summary>
        /// Text that SetHeaderDesc shows in the description panel under the header caption.
        /// </summary>
        string _headerDescription;
        /// <summary>
        /// True only while AlgPropGrid_SelectedGridItemChanged sets up nudEditor, so
        /// nudEditor_ValueChanged ignores the Minimum, Maximum and Value changes made there instead
        /// of writing them back.
        /// </summary>
        bool _AlgPropGrid_SelectedGridItemChanged_called = false;
        #endregion // Private fields

        #region Public events

        public event EventHandlerOnAlgPropertyChanget OnAlgPropertyChange;

        protected virtual bool RaiseOnAlgPropertyChange(string sPropertyName, object oValue)
        {
            // The delegate is copied to a local so the null check and the call use the same value;
            // the method returns false in every case.
            EventHandlerOnAlgPropertyChanget onChanget
                = OnAlgPropertyChange;
            if (onChanget != null)
                MTDelegate.Invoke(onChanget, sPropertyName, oValue);
            return false;
        }

        #endregion // Public events

        #region Private methods

        /// <summary>
        /// Matches child controls by runtime type name because the grid does not expose these
        /// controls publicly; it takes the first "PropertyGridView" among the grid's children, then
        /// the first "GridViewEdit" inside it, and stores both in the fields.
        /// </summary>
        private Control FindGridViewEdit()
        {
            foreach (Control ctrl in AlgPropGrid.Controls)
            {
                if ("PropertyGridView" == ctrl.GetType().Name)
                {
                    _propertyGridView = ctrl;
                    break;
                }
            }

            foreach (Control ctrl in _propertyGridView.Controls)
            {
                if ("GridViewEdit" == ctrl.GetType().Name)
                {
                    _propertyGridViewEdit = ctrl;
                    break;
                }
            }

            return _propertyGridViewEdit;
        }
        #endregion // Private methods

        #region Constructor
        /// <summary>
        /// One-shot timer that delays the overlay check after the grid's editor gets focus.
        /// </summary>
        System.Windows.Forms.Timer _timerGridEditorEnter = new System.Windows.Forms.Timer();
        public nmThirdPartyAlgSettings()
        {
            // Must run first: FindGridViewEdit and the subscriptions below use controls created
            // here.
            InitializeComponent();

            FindGridViewEdit();

            _propertyGridView.ControlAdded += nmThirdPartyAlgSettings_ControlAdded;
            nudEditor.ValueChanged += nudEditor_ValueChanged;
            nudEditor.Leave += nudEditor_Leave;
            _timerGridEditorEnter.Tick += _timerGridEditorEnter_Tick;

            // Moving nudEditor into AlgPropGrid puts it in the same parent as the edit control's
            // view, and BringToFront draws it on top of that editor.
            this.Controls.Remove(nudEditor);
            AlgPropGrid.Controls.Add(nudEditor);
            nudEditor.BringToFront();

            // Removes the placeholder texts set in the designer.
            PropertyDescFieldClear();
        }
        #endregion // Constructor

        private void PropertyDescFieldClear()
        {
            lblPropDesc.Text = lblPropName.Text = "";
        }

        /// <summary>
        /// Current Algorithm Object
        /// </summary>
        public object CurrentAlgorithm
        {
            get { return this.AlgPropGrid.SelectedObject; }
            // The overlay is hidden before the new object is shown; the handlers attached to the
            // edit control and its parent keep nudEditor at the editor's position and size.
            set {
                nudEditor.Visible = false;
                this.AlgPropGrid.SelectedObject = value;
                Control ctrl = _propertyGridViewEdit != null ? _propertyGridViewEdit : FindGridViewEdit();
                ctrl.Parent.LocationChanged += GridEditor_ParentLocationChanged;
                ctrl.LocationChanged += GridEditor_LocationChanged;
                ctrl.SizeChanged += GridEditor_SizeChanged;
                ctrl.Enter += GridEditor_Enter;
            }

        }
        /// <summary>
        /// Height of the bottom panel that shows the selected property's name and description.
        /// </summary>
        public int PropertyDescFieldHeight
        {
            get { return this.pnlPropDesc.Height; }
            set { this.pnlPropDesc.Height = value; }
        }
        public bool ToolbarVisible
        {
            get { return this.AlgPropGrid.ToolbarVisible; }
            set { this.AlgPropGrid.ToolbarVisible = value; }
        }

        public bool HeaderVisible
        {
            get { return this.pnlTop.Visible; }
            set { this.pnlTop.Visible = value; }
        }
        public string HeaderText
        {
            get { return this.lblHeader.Text; }
            set { this.lblHeader.Text = value; }
        }

        public string HeaderDescription
        {
            get { return _headerDescription; }
            set { _headerDescription = value; }
        }

        /// <summary>
        /// Focusing the read-only description box moves focus away from the grid; SelectionLength 0
        /// keeps the new text from showing as selected after that focus.
        /// </summary>
        void SetHeaderDesc()
        {
            this.nudEditor.Hide();
            this.lblPropDesc.Focus();
            this.lblPropName.Text = this.HeaderText;
            this.lblPropDesc.Text = this.HeaderDescription;
            this.lblPropDesc.SelectionLength = 0;
        }

        #region Event handlers
        void nmThirdPartyAlgSettings_ControlAdded(object sender, ControlEventArgs e)
        {
        }

        void GridEditor_ParentLocationChanged(object sender, EventArgs e)
        {
            // The indexer looks the child up by its Name "GridViewEdit", then aligns the overlay
            // again from that child.
            Control gridEditor = ((Control)sender).Controls["GridViewEdit"];
            if(gridEditor != null)
                GridEditor_LocationChanged(gridEditor, new EventArgs());
        }

        void GridEditor_LocationChanged(object sender, EventArgs e)
        {
            Control gridEditor = (Control)sender;
            // Converts the editor's position from its parent's client coordinates to screen
            // coordinates and then to nudEditor's parent's client coordinates, so the two line up
            // even when they have different parents; the overlay is then raised by one pixel.
            nudEditor.Location = nudEditor.Parent.PointToClient(gridEditor.Parent.PointToScreen(gridEditor.Location));
            nudEditor.Top -= 1;
        }

        void GridEditor_SizeChanged(object sender, EventArgs e)
        {
            Control gridEditor = (Control)sender;
            nudEditor.Size = gridEditor.Size;
        }

        void GridEditor_Enter(object sender, EventArgs e)
        {
            // Restarting the 10 ms timer on each Enter merges quick repeated entries into one
            // tick, which runs after the grid has finished its own focus handling.
            if (_timerGridEditorEnter.Enabled)
                _timerGridEditorEnter.Stop();
            _timerGridEditorEnter.Interval = 10;
            _timerGridEditorEnter.Start();
        }

        void _timerGridEditorEnter_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it fires only once; the overlay can be made visible
            // here but is never hidden here.
            _timerGridEditorEnter.Stop();
            bool _bNudIsInPlace = NeedUseNudEditor(AlgPropGrid.SelectedGridItem.PropertyDescriptor);
            if (!nudEditor.Visible)
                nudEditor.Visible = _bNudIsInPlace;
            if (nudEditor.Visible)
            {
                nudEditor.BringToFront();
                nudEditor.Focus();
            }
        }

        #region nudEditor event handlers
        void UpdateNudEditorIntervalAndDecimalPlaces()
        {
            // nudEditor.Tag holds the GridItem stored by the selection handler. Step by value:
            // above 5000 gives 100, above 500 gives 10, else 1; for example 7000 gives 100 and 600
            // gives 10.
            GridItem GI = (GridItem)nudEditor.Tag;
            bool b_MinMaxDouble = GI.PropertyDescriptor is MinMaxPropertyDescriptor<double>,
                b_MinMaxInt32 = GI.PropertyDescriptor is MinMaxPropertyDescriptor<Int32>;

            if (b_MinMaxDouble)
            {
                double GIVal = (double)GI.Value;
                Decimal dInterval = GIVal > 5000 ? 100 : GIVal > 500 ? 10 : 1;

                MinMaxPropertyDescriptor<double> aMM = (MinMaxPropertyDescriptor<double>)GI.PropertyDescriptor;
                // Values of 100 or more get no decimal places; smaller ones take their count from
                // the helper, applied to the value divided by 100 when positive and by 10
                // otherwise.
                Decimal d1position = GIVal >= 100 ? 0 :
                    nmShared.nmMathHelper.FirstSignificantDigitsPosition(
                    GIVal / ((double)(GIVal > 0 ? 100 : 10)), true);

                // When the step is more than a hundredth of Maximum, for example step 10 with
                // Maximum 500, the step becomes ten to the minus helper result for Maximum/100,
                // and decimal places are raised to at least that result.
                if (dInterval > (nudEditor.Maximum / 100))
                {
                    int iMinInterval = nmShared.nmMathHelper.FirstSignificantDigitsPosition(
                        (double)(nudEditor.Maximum / 100), false);
                    dInterval = (Decimal)Math.Pow(10, -iMinInterval);
                    if (d1position < iMinInterval)
                        d1position = iMinInterval;
                }

                nudEditor.Increment = dInterval;
                nudEditor.DecimalPlaces = (int)d1position;
                return;
            }
            if (b_MinMaxInt32)
            {
                // Int32 properties use the same step table with zero decimal places.
                Int32 GIVal = (Int32)GI.Value;
                Decimal dInterval = GIVal > 5000 ? 100 : GIVal > 500 ? 10 : 1;
                MinMaxPropertyDescriptor<Int32> aMM = (MinMaxPropertyDescriptor<Int32>)GI.PropertyDescriptor;
                nudEditor.DecimalPlaces = 0;
                nudEditor.Increment = dInterval;
            }
                
        }

        void nudEditor_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips the write-back while the selection handler is setting nudEditor up, and
                // when no GridItem is stored in Tag.
                if (_AlgPropGrid_SelectedGridItemChanged_called)
                    return;
                if ((nudEditor.Tag == null) || !(nudEditor.Tag is System.Windows.Forms.GridItem))
                    return;


                GridItem gi = (GridItem)nudEditor.Tag;
                bool b_MinMaxDouble = gi.PropertyDescriptor is MinMaxPropertyDescriptor<double>;
                // The descriptor is read and written with a null component, so these descriptors
                // take the value from their own storage, not from a selected object.
                object previously_stored_value = gi.PropertyDescriptor.GetValue(null);
                object new_value;
                bool bIsEqual = false;
                // Compares in the property's own type so that the descriptor is written and the
                // event raised only when the value really changed.
                if (b_MinMaxDouble)
                {
                    new_value = (double)nudEditor.Value;
                    bIsEqual = (double)new_value == (double)previously_stored_value;
                }
                else
                {
                    new_value = (int)nudEditor.Value;
                    bIsEqual = (int)new_value == (int)previously_stored_value;
                }
                
                if (!bIsEqual)
                {
                    gi.PropertyDescriptor.SetValue(null, new_value);

                    RaiseOnAlgPropertyChange(gi.PropertyDescriptor.Name, new_value);
                }

                // The step depends on how large the value is, so it is recomputed after each
                // change. Any exception in this handler is swallowed.
                UpdateNudEditorIntervalAndDecimalPlaces();
            }
            catch (Exception)
            {
            }
        }

        void nudEditor_Leave(object sender, EventArgs e)
        {
            // Runs the write-back again when focus leaves; the equality check makes this do
            // nothing if the value is already stored.
            nudEditor_ValueChanged(sender, e);
        }
        #endregion // nudEditor event handlers

        /// <summary>
        /// Handles edits made through the grid's own editor. A value outside the descriptor's
        /// _min.._max shows a message, puts e.OldValue back and selects the item again so the grid
        /// refreshes.
        /// </summary>
        private void AlgPropGrid_PropertyValueChanged(object s,
                System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            bool b_MinMaxDouble = e.ChangedItem.PropertyDescriptor is MinMaxPropertyDescriptor<double>;
            bool b_MinMaxInt32 = e.ChangedItem.PropertyDescriptor is MinMaxPropertyDescriptor<Int32>;

            if (b_MinMaxDouble)
            {
                MinMaxPropertyDescriptor<double> mm = (MinMaxPropertyDescriptor<double>)e.ChangedItem.PropertyDescriptor;
                double dValue = (double)Convert.ToDecimal(e.ChangedItem.Value);
                if ((dValue < mm._min) || (dValue > mm._max))
                {
                    nmMessageBox.Show(nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Msg,
                        nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Caption);
                    e.ChangedItem.PropertyDescriptor.SetValue(null, e.OldValue);
                    this.AlgPropGrid.SelectedGridItem.Select();
                }
            }
            if (b_MinMaxInt32)
            {
                MinMaxPropertyDescriptor<Int32> mm = (MinMaxPropertyDescriptor<Int32>)e.ChangedItem.PropertyDescriptor;
                Int32 iValue = Convert.ToInt32(e.ChangedItem.Value);
                if ((iValue < mm._min) || (iValue > mm._max))
                {
                    nmMessageBox.Show(nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Msg, 
                        nmMUI.nmMUISupport.nmThirdPartyAlgSettings_AlgPropGrid_PropertyValueChanged_Err_Caption);
                    e.ChangedItem.PropertyDescriptor.SetValue(null, e.OldValue);
                    this.AlgPropGrid.SelectedGridItem.Select();
                }
            }

            ((nmDynamicObject)this.AlgPropGrid.SelectedObject).UpdateOptimizerAlgObjectProperties();

            // Runs after a reverted edit too. The event gets the item's Label, while the nudEditor
            // path passes the descriptor's Name.
            RaiseOnAlgPropertyChange(e.ChangedItem.Label, e.ChangedItem.Value);
        }

        public void Apply()
        {
            // Pushes the current nudEditor value into the property, as a Leave would.
            nudEditor_ValueChanged(nudEditor, new EventArgs());
        }

        /// <summary>
        /// The overlay is used only for writable properties whose descriptor is
        /// MinMaxPropertyDescriptor of double or Int32.
        /// </summary>
        private bool NeedUseNudEditor(PropertyDescriptor pd)
        {
            bool b_MinMaxDouble = pd is MinMaxPropertyDescriptor<double>;
            bool b_MinMaxInt32 = pd is MinMaxPropertyDescriptor<Int32>;
            bool result = (!pd.IsReadOnly) && (b_MinMaxDouble || b_MinMaxInt32);
            return result;
        }

        private void AlgPropGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            _AlgPropGrid_SelectedGridItemChanged_called = true;
            try
            {
                // A null selection or a category row clears the description panel and leaves
                // nudEditor unchanged.
                if (e.NewSelection == null || e.NewSelection.GridItemType != GridItemType.Property)
                {
                    PropertyDescFieldClear();
                    return;
                }
                lblPropName.Text = e.NewSelection.PropertyDescriptor.DisplayName;
                lblPropDesc.Text = e.NewSelection.PropertyDescriptor.Description;
                bool b_MinMaxDouble = e.NewSelection.PropertyDescriptor is MinMaxPropertyDescriptor<double>;
                bool b_MinMaxInt32 = e.NewSelection.PropertyDescriptor is MinMaxPropertyDescriptor<Int32>;
                // The edit control is found again and the overlay aligned to it before the
                // visibility is decided; the overlay stays hidden while the grid's editor is
                // hidden.
                Control sgrid_edit = FindGridViewEdit();
                bool bNudEditorIsInPlace = NeedUseNudEditor(e.NewSelection.PropertyDescriptor);
                GridEditor_LocationChanged(sgrid_edit, new EventArgs());
                GridEditor_SizeChanged(sgrid_edit, new EventArgs());
                nudEditor.Visible = bNudEditorIsInPlace && sgrid_edit.Visible;

                if (bNudEditorIsInPlace)
                {
                    nudEditor.Tag = e.NewSelection;
                    double dMin_local, dMax_local;

                    if (b_MinMaxDouble)
                    {
                        MinMaxPropertyDescriptor<double> aMM = (MinMaxPropertyDescriptor<double>)e.NewSelection.PropertyDescriptor;
                        dMax_local = aMM._max;
                        dMin_local = aMM._min;
                    }
                    else if (b_MinMaxInt32)
                    {
                        MinMaxPropertyDescriptor<Int32> aMM = (MinMaxPropertyDescriptor<Int32>)e.NewSelection.PropertyDescriptor;
                        dMax_local = aMM._max;
                        dMin_local = aMM._min;
                    }
                    else
                        dMin_local = dMax_local = double.NaN;

                    if (!double.IsNaN(dMin_local))
                    {
                        double new_val = Convert.ToDouble(e.NewSelection.Value);
                        // Bounds beyond the decimal range (about ±7.92e28) become decimal.MinValue
                        // or MaxValue because the cast would overflow. Minimum and Maximum are set
                        // before Value, which must lie between them.
                        nudEditor.Minimum = 
                            dMin_local < -7.922816251426434E+28 ? decimal.MinValue : (Decimal)dMin_local;
                        nudEditor.Maximum = 
                            dMax_local > 7.922816251426434E+28 ? decimal.MaxValue : (Decimal)dMax_local;
                        // The stored value is clamped into the range, so with bounds 0 and 10 a
                        // value of 12 shows as 10.
                        nudEditor.Value = new_val < (double)nudEditor.Minimum ? nudEditor.Minimum : 
                            new_val > (double)nudEditor.Maximum ? nudEditor.Maximum : 
                                (decimal)new_val;
                    }

                    UpdateNudEditorIntervalAndDecimalPlaces();

                    if (nudEditor.Visible)
                        nudEditor.Focus();
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                // Clears the flag on every exit, including the early return and a swallowed
                // exception.
                _AlgPropGrid_SelectedGridItemChanged_called = false;
            }
        }

        private void nmThirdPartyAlgSettings_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.HeaderVisible)
            {
                // A new timer with the default interval delays SetHeaderDesc until the visibility
                // change has finished; the tick handler stops it after the first tick.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Tick += delegate (object obj, EventArgs ea)
                {
                    timer.Stop();
                    SetHeaderDesc();
                };
                timer.Start();
                return;
            }
        }

        private void AlgPropGrid_Enter(object sender, EventArgs e)
        {
            // Runs the selection handler again with the current item after a short delay, so
            // nudEditor is set up when the grid gets focus without a selection change; the old
            // selection is passed as null.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Tick += delegate (object obj, EventArgs ea)
            {
                timer.Stop();
                AlgPropGrid_SelectedGridItemChanged(AlgPropGrid,
                    new SelectedGridItemChangedEventArgs(null, AlgPropGrid.SelectedGridItem));
            };
            timer.Start();
        }

        private void lblHeader_Click(object sender, EventArgs e)
        {
            SetHeaderDesc();
        }

        /// <summary>
        /// A resize moves the grid's editor, so the overlay is hidden until the next selection or
        /// editor Enter shows it again.
        /// </summary>
        private void AlgPropGrid_Resize(object sender, EventArgs e)
        {
            if (nudEditor.Visible)
                nudEditor.Hide();
        }
        #endregion // Event handlers

    }
}
