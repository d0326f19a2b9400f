// Written for SelteRex (the main window puts one under each input parameter column and no part holds it): a
// check box that frees or fixes the parameter and a slider over [Minimum, Maximum] in Steps steps giving the
// parameter's value for the dependence lines. FreezeEvents(true) mutes the events of all tracks at once.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelteRex
{
    public class lornetroTrackCtl : UserControl
    {
        static int _frozen;

        /// <summary>While frozen (calls nest), no track raises its events.</summary>
        public static void FreezeEvents(bool freeze)
        {
            _frozen = Math.Max(0, _frozen + (freeze ? 1 : -1));
        }

        public event EventHandler ValueChanged;
        public event EventHandler CheckedChanged;

        readonly CheckBox cbx = new CheckBox { Dock = DockStyle.Top, Height = 18 };
        readonly TrackBar trb = new TrackBar { Dock = DockStyle.Fill, TickStyle = TickStyle.None, Minimum = 0, Maximum = 100 };
        double _min, _max, _value;

        public lornetroTrackCtl()
        {
            Controls.Add(trb);
            Controls.Add(cbx);
            Height = 48;
            cbx.CheckedChanged += (s, e) => { if (_frozen == 0 && CheckedChanged != null) CheckedChanged(this, EventArgs.Empty); };
            trb.ValueChanged += (s, e) =>
            {
                _value = _min + (_max - _min) * trb.Value / Math.Max(1, trb.Maximum);
                UpdateText();
                if (_frozen == 0 && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            };
        }

        void UpdateText() { cbx.Text = _value.ToString("G6"); }

        public bool Checked { get { return cbx.Checked; } set { cbx.Checked = value; } }

        public int Steps { get { return trb.Maximum; } set { trb.Maximum = Math.Max(1, value); SetPos(); } }

        public double Minimum { get { return _min; } set { _min = value; SetPos(); } }

        public double Maximum { get { return _max; } set { _max = value; SetPos(); } }

        public double Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(_min, Math.Min(_max, value));
                SetPos();
                if (_frozen == 0 && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        void SetPos()
        {
            var v = _value;
            int pos = _max > _min ? (int)Math.Round((v - _min) / (_max - _min) * trb.Maximum) : 0;
            _frozen++;
            try { trb.Value = Math.Max(trb.Minimum, Math.Min(trb.Maximum, pos)); }
            finally { _frozen--; }
            _value = v;
            UpdateText();
        }
    }
}
