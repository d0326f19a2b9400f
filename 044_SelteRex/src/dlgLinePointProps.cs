// Written for SelteRex (each algorithm's check control opens it and no part holds it; 039 holds its strings):
// the properties of an algorithm's line and points, with the points of its extrema and Pareto series.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using nmProjInfo;
using MUI = nmMUI.nmMUISupport.Approximator.dlgLinePointProps;

namespace SelteRex
{
    public class dlgLinePointProps : Form
    {
        public class LinesAndPointsProps
        {
            public nmLine Line = new nmLine();
            public lornetroChartCtl.PointProperties Points = new lornetroChartCtl.PointProperties { Style = MarkerStyle.None };
            public bool UsePointsOnLine = false;
            public lornetroChartCtl.PointProperties ExtremaMinCommonPoints = new lornetroChartCtl.PointProperties();
            public lornetroChartCtl.PointProperties ExtremaMinBestPoint = new lornetroChartCtl.PointProperties();
            public lornetroChartCtl.PointProperties ExtremaMaxCommonPoints = new lornetroChartCtl.PointProperties();
            public lornetroChartCtl.PointProperties ExtremaMaxBestPoint = new lornetroChartCtl.PointProperties();
            public lornetroChartCtl.PointProperties ParetoPoint = new lornetroChartCtl.PointProperties();

            public LinesAndPointsProps CreateCopy()
            {
                var line = new nmLine { Color = Line.Color, Type = Line.Type };
                line.Size.Width = Line.Size.Width;
                line.Size.Height = Line.Size.Height;
                return new LinesAndPointsProps
                {
                    Line = line, Points = Points.CreateCopy(), UsePointsOnLine = UsePointsOnLine,
                    ExtremaMinCommonPoints = ExtremaMinCommonPoints.CreateCopy(), ExtremaMinBestPoint = ExtremaMinBestPoint.CreateCopy(),
                    ExtremaMaxCommonPoints = ExtremaMaxCommonPoints.CreateCopy(), ExtremaMaxBestPoint = ExtremaMaxBestPoint.CreateCopy(),
                    ParetoPoint = ParetoPoint.CreateCopy()
                };
            }
        }

        LinesAndPointsProps _properties = new LinesAndPointsProps();
        readonly iosoChartPointPropsCtl cppPoints = new iosoChartPointPropsCtl();
        readonly CheckBox cbxUsePointsOnLine = new CheckBox();
        readonly Button btnLineColor = new Button();
        readonly NumericUpDown nudLineWidth = new NumericUpDown { Minimum = 1, Maximum = 20 };
        readonly ComboBox cmbLineType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public dlgLinePointProps()
        {
            Text = MUI.Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(290, 300);
            var gbLine = new GroupBox { Text = MUI.propsLine_Caption, Location = new Point(8, 8), Size = new Size(272, 80) };
            foreach (nmLineType t in new[] { nmLineType.Hidden, nmLineType.Solid, nmLineType.Dash, nmLineType.Point, nmLineType.PointDash, nmLineType.PointDashPoint })
                cmbLineType.Items.Add(t);
            btnLineColor.SetBounds(8, 20, 60, 23);
            nudLineWidth.SetBounds(76, 20, 50, 23);
            cmbLineType.SetBounds(134, 20, 128, 23);
            gbLine.Controls.AddRange(new Control[] { btnLineColor, nudLineWidth, cmbLineType });
            var gbPoints = new GroupBox { Text = MUI.gbPoints_Text, Location = new Point(8, 94), Size = new Size(272, 165) };
            cppPoints.Location = new Point(6, 18);
            cbxUsePointsOnLine.Text = MUI.cbxUsePointsOnLine_Text;
            cbxUsePointsOnLine.SetBounds(6, 140, 260, 20);
            gbPoints.Controls.AddRange(new Control[] { cppPoints, cbxUsePointsOnLine });
            var pbOk = new Button { Text = MUI.pbOk_Text, DialogResult = DialogResult.OK, Location = new Point(124, 268) };
            var pbCancel = new Button { Text = MUI.pbCancel_Text, DialogResult = DialogResult.Cancel, Location = new Point(205, 268) };
            Controls.AddRange(new Control[] { gbLine, gbPoints, pbOk, pbCancel });
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            btnLineColor.Click += (s, e) =>
            {
                using (var dlg = new ColorDialog { Color = btnLineColor.BackColor })
                    if (dlg.ShowDialog(this) == DialogResult.OK) btnLineColor.BackColor = dlg.Color;
            };
            Properties = _properties;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                _properties.Line.Color = btnLineColor.BackColor;
                _properties.Line.Size.Width = (int)nudLineWidth.Value;
                if (cmbLineType.SelectedItem != null) _properties.Line.Type = (nmLineType)cmbLineType.SelectedItem;
                _properties.Points = cppPoints.Properties.CreateCopy();
                _properties.UsePointsOnLine = cbxUsePointsOnLine.Checked;
            }
            base.OnFormClosing(e);
        }

        public LinesAndPointsProps Properties
        {
            get { return _properties; }
            set
            {
                _properties = value ?? new LinesAndPointsProps();
                btnLineColor.BackColor = _properties.Line.Color;
                nudLineWidth.Value = Math.Max(nudLineWidth.Minimum, Math.Min(nudLineWidth.Maximum, _properties.Line.Size.Width));
                cmbLineType.SelectedItem = _properties.Line.Type;
                cppPoints.Properties = _properties.Points.CreateCopy();
                cbxUsePointsOnLine.Checked = _properties.UsePointsOnLine;
            }
        }

        public nmLine Line { get { return _properties.Line; } set { _properties.Line = value; Properties = _properties; } }
        public MarkerStyle PointsStyle { get { return _properties.Points.Style; } set { _properties.Points.Style = value; cppPoints.PointStyle = value; } }
        public int PointsSize { get { return _properties.Points.Size; } set { _properties.Points.Size = value; cppPoints.PointSize = value; } }
        public Color PointsColor { get { return _properties.Points.Color; } set { _properties.Points.Color = value; cppPoints.PointColor = value; } }
        public int PointsBorderWidth { get { return _properties.Points.BorderWidth; } set { _properties.Points.BorderWidth = value; cppPoints.PointBorderWidth = value; } }
        public Color PointsBorderColor { get { return _properties.Points.BorderColor; } set { _properties.Points.BorderColor = value; cppPoints.PointBorderColor = value; } }
        public bool UsePointsOnLine { get { return _properties.UsePointsOnLine; } set { _properties.UsePointsOnLine = value; cbxUsePointsOnLine.Checked = value; } }
    }
}
