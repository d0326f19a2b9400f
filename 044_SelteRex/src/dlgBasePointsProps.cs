/*
 * Lets the user edit the marker style, size, color and border of three groups of base points:
 * general, selected and Pareto. Each group has its own tab, backed by one point-properties
 * control. The public properties keep no state of their own; they read and write those controls
 * directly, so a caller sets them before showing the dialog and reads them back afterwards. When
 * the form is shown, it copies the current values into a snapshot and refreshes the previews. When
 * it closes with any result other than OK, it writes the snapshot back, so the caller reads the
 * values it set.
 */
using System;
using System.Windows.Forms;

namespace SelteRex
{
    public partial class dlgBasePointsProps : Form
    {
        public dlgBasePointsProps()
        {
            // InitializeComponent must run first, because the localized texts below are assigned
            // to controls it creates; if loading them throws, the exception is caught and the
            // dialog opens with whatever captions were set up to that point.
            InitializeComponent();
            try
            {
                InitTextValues();
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Reads the captions for the window, both buttons and the three tabs from the localized
        /// resource class; each assignment overwrites the caption given in the designer.
        /// </summary>
        private void InitTextValues()
        {
            Text = nmMUI.nmMUISupport.Approximator.dlgBasePointsProps_Text;
            pbOk.Text = nmMUI.nmMUISupport.Approximator.dlgBasePointsProps_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupport.Approximator.dlgBasePointsProps_pbCancel_Text;
            pageGeneral.Text = nmMUI.nmMUISupport.Approximator.dlgBasePointsProps_pageGeneral_Text;
            pageSelected.Text = nmMUI.nmMUISupport.Approximator.dlgBasePointsProps_pageSelected_Text;
            pagePareto.Text = nmMUI.nmMUISupport.Approximator.dlgBasePointsProps_pagePareto_Text;
        }

        /// <summary>
        /// The general-points properties pass straight through to cppGeneral with no backing field,
        /// so whatever is set before the form is shown is what the Shown handler captures.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.MarkerStyle GeneralPointsStyle
        {
            get => cppGeneral.PointStyle;
            set => cppGeneral.PointStyle = value;
        }

        public int GeneralPointsSize
        {
            get => cppGeneral.PointSize;
            set => cppGeneral.PointSize = value;
        }

        public System.Drawing.Color GeneralPointsColor
        {
            get => cppGeneral.PointColor;
            set => cppGeneral.PointColor = value;
        }

        public int GeneralPointsBorderWidth
        {
            get => cppGeneral.PointBorderWidth;
            set => cppGeneral.PointBorderWidth = value;
        }

        public System.Drawing.Color GeneralPointsBorderColor
        {
            get => cppGeneral.PointBorderColor;
            set => cppGeneral.PointBorderColor = value;
        }

        /// <summary>
        /// The same pass-through for the selected point, whose values live only in cppSelected.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.MarkerStyle SelectedPointStyle
        {
            get => cppSelected.PointStyle;
            set => cppSelected.PointStyle = value;
        }

        public int SelectedPointSize
        {
            get => cppSelected.PointSize;
            set => cppSelected.PointSize = value;
        }

        public System.Drawing.Color SelectedPointColor
        {
            get => cppSelected.PointColor;
            set => cppSelected.PointColor = value;
        }

        public int SelectedPointBorderWidth
        {
            get => cppSelected.PointBorderWidth;
            set => cppSelected.PointBorderWidth = value;
        }

        public System.Drawing.Color SelectedPointBorderColor
        {
            get => cppSelected.PointBorderColor;
            set => cppSelected.PointBorderColor = value;
        }

        /// <summary>
        /// The same pass-through for Pareto points, whose values live only in cppPareto.
        /// </summary>
        public System.Windows.Forms.DataVisualization.Charting.MarkerStyle ParetoPointStyle
        {
            get => cppPareto.PointStyle;
            set => cppPareto.PointStyle = value;
        }

        public int ParetoPointSize
        {
            get => cppPareto.PointSize;
            set => cppPareto.PointSize = value;
        }

        public System.Drawing.Color ParetoPointColor
        {
            get => cppPareto.PointColor;
            set => cppPareto.PointColor = value;
        }

        public int ParetoPointBorderWidth
        {
            get => cppPareto.PointBorderWidth;
            set => cppPareto.PointBorderWidth = value;
        }

        public System.Drawing.Color ParetoPointBorderColor
        {
            get => cppPareto.PointBorderColor;
            set => cppPareto.PointBorderColor = value;
        }

        /// <summary>
        /// Asks each of the three controls to refresh its own preview; the Shown handler calls it
        /// after taking the snapshot, once the caller's values are in place.
        /// </summary>
        public void UpdatePreview()
        {
            cppGeneral.UpdatePreview();
            cppSelected.UpdatePreview();
            cppPareto.UpdatePreview();
        }
        /// <summary>
        /// Holds the fifteen values, five per group, recorded when the dialog is shown; it is the
        /// only copy used to undo the user's edits on cancel.
        /// </summary>
        lornetroChartCtl.BasePointsProperties _properties = new lornetroChartCtl.BasePointsProperties();

        /// <summary>
        /// Runs once the form appears, after the caller has set the properties, so reading them
        /// here records the starting state. For example, if the caller set SelectedPointSize to 8
        /// and the user changes it to 12 and then cancels, the closing handler puts 8 back.
        /// </summary>
        private void dlgLineProps_Shown(object sender, EventArgs e)
        {
            _properties.General.BorderColor = GeneralPointsBorderColor;
            _properties.General.BorderWidth = GeneralPointsBorderWidth;
            _properties.General.Color = GeneralPointsColor;
            _properties.General.Size = GeneralPointsSize;
            _properties.General.Style = GeneralPointsStyle;
            _properties.Selected.BorderColor = SelectedPointBorderColor;
            _properties.Selected.BorderWidth = SelectedPointBorderWidth;
            _properties.Selected.Color = SelectedPointColor;
            _properties.Selected.Size = SelectedPointSize;
            _properties.Selected.Style = SelectedPointStyle;
            _properties.Pareto.BorderColor = ParetoPointBorderColor;
            _properties.Pareto.BorderWidth = ParetoPointBorderWidth;
            _properties.Pareto.Color = ParetoPointColor;
            _properties.Pareto.Size = ParetoPointSize;
            _properties.Pareto.Style = ParetoPointStyle;

            UpdatePreview();
        }

        private void dlgLineProps_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The edits are kept only when DialogResult is OK, which pbOk sets. Cancel, Escape
            // through CancelButton, and closing the window all reach the restore below.
            if (DialogResult == DialogResult.OK)
                return;
            GeneralPointsBorderColor = _properties.General.BorderColor;
            GeneralPointsBorderWidth = _properties.General.BorderWidth;
            GeneralPointsColor = _properties.General.Color;
            GeneralPointsSize = _properties.General.Size;
            GeneralPointsStyle = _properties.General.Style;
            SelectedPointBorderColor = _properties.Selected.BorderColor;
            SelectedPointBorderWidth = _properties.Selected.BorderWidth;
            SelectedPointColor = _properties.Selected.Color;
            SelectedPointSize = _properties.Selected.Size;
            SelectedPointStyle = _properties.Selected.Style;
            ParetoPointBorderColor = _properties.Pareto.BorderColor;
            ParetoPointBorderWidth = _properties.Pareto.BorderWidth;
            ParetoPointColor = _properties.Pareto.Color;
            ParetoPointSize = _properties.Pareto.Size;
            ParetoPointStyle = _properties.Pareto.Style;
        }
    }
}
