// Written for SelteRex (the settings dialogs use it and no part holds it): edits the look of chart points
// (marker style, size, colour, border) with a sample point.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Approximator = nmMUI.nmMUISupport.Approximator;

namespace SelteRex
{
    public class iosoChartPointPropsCtl : UserControl
    {
        lornetroChartCtl.PointProperties _properties = new lornetroChartCtl.PointProperties();
        readonly ComboBox cmbPointStyle = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        readonly NumericUpDown nudPointSize = new NumericUpDown { Minimum = 1, Maximum = 50 };
        readonly NumericUpDown nudPointBorderWidth = new NumericUpDown { Minimum = 0, Maximum = 20 };
        readonly Button btnPointColor = new Button();
        readonly Button btnPointBorderColor = new Button();
        readonly Panel pnlPreview = new Panel { BorderStyle = BorderStyle.FixedSingle };

        public iosoChartPointPropsCtl()
        {
            foreach (MarkerStyle ms in Enum.GetValues(typeof(MarkerStyle)))
                cmbPointStyle.Items.Add(ms);
            var labels = new[] { Approximator.lornetroChartPointPropsCtl_lblPointStyle_Text, Approximator.lornetroChartPointPropsCtl_lblPointSize_Text,
                Approximator.lornetroChartPointPropsCtl_lblPointColor_Text, Approximator.lornetroChartPointPropsCtl_lblPointBorderWidth_Text,
                Approximator.lornetroChartPointPropsCtl_lblPointBorderColor_Text };
            var editors = new Control[] { cmbPointStyle, nudPointSize, btnPointColor, nudPointBorderWidth, btnPointBorderColor };
            for (int i = 0; i < editors.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(3, 6 + i * 26), AutoSize = true });
                editors[i].Location = new Point(100, 3 + i * 26);
                editors[i].Width = 90;
                Controls.Add(editors[i]);
            }
            pnlPreview.Location = new Point(200, 3);
            pnlPreview.Size = new Size(50, 50);
            pnlPreview.Paint += (s, e) => DrawPreview(e.Graphics);
            Controls.Add(pnlPreview);
            Size = new Size(260, 135);
            cmbPointStyle.SelectedIndexChanged += (s, e) => { if (cmbPointStyle.SelectedItem != null) _properties.Style = (MarkerStyle)cmbPointStyle.SelectedItem; UpdatePreview(); };
            nudPointSize.ValueChanged += (s, e) => { _properties.Size = (int)nudPointSize.Value; UpdatePreview(); };
            nudPointBorderWidth.ValueChanged += (s, e) => { _properties.BorderWidth = (int)nudPointBorderWidth.Value; UpdatePreview(); };
            btnPointColor.Click += (s, e) => { PointColor = PickColor(PointColor); };
            btnPointBorderColor.Click += (s, e) => { PointBorderColor = PickColor(PointBorderColor); };
            Properties = _properties;
        }

        Color PickColor(Color color)
        {
            using (var dlg = new ColorDialog { Color = color })
                return dlg.ShowDialog(this) == DialogResult.OK ? dlg.Color : color;
        }

        public lornetroChartCtl.PointProperties Properties
        {
            get { return _properties; }
            set
            {
                _properties = value ?? new lornetroChartCtl.PointProperties();
                var p = _properties.CreateCopy();
                PointStyle = p.Style; PointSize = p.Size; PointColor = p.Color; PointBorderWidth = p.BorderWidth; PointBorderColor = p.BorderColor;
            }
        }

        public MarkerStyle PointStyle { get { return _properties.Style; } set { _properties.Style = value; cmbPointStyle.SelectedItem = value; UpdatePreview(); } }
        public int PointSize { get { return _properties.Size; } set { _properties.Size = value; nudPointSize.Value = Math.Max(nudPointSize.Minimum, Math.Min(nudPointSize.Maximum, value)); UpdatePreview(); } }
        public Color PointColor { get { return _properties.Color; } set { _properties.Color = value; btnPointColor.BackColor = value; UpdatePreview(); } }
        public int PointBorderWidth { get { return _properties.BorderWidth; } set { _properties.BorderWidth = value; nudPointBorderWidth.Value = Math.Max(nudPointBorderWidth.Minimum, Math.Min(nudPointBorderWidth.Maximum, value)); UpdatePreview(); } }
        public Color PointBorderColor { get { return _properties.BorderColor; } set { _properties.BorderColor = value; btnPointBorderColor.BackColor = value; UpdatePreview(); } }

        public void UpdatePreview()
        {
            pnlPreview.Invalidate();
        }

        void DrawPreview(Graphics g)
        {
            if (_properties.Style == MarkerStyle.None) return;
            var r = new Rectangle(25 - _properties.Size / 2, 25 - _properties.Size / 2, _properties.Size, _properties.Size);
            using (var b = new SolidBrush(_properties.Color)) g.FillEllipse(b, r);
            if (_properties.BorderWidth > 0)
                using (var pen = new Pen(_properties.BorderColor, _properties.BorderWidth)) g.DrawEllipse(pen, r);
        }
    }
}
