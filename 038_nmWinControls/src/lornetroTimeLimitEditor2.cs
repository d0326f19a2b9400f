using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Time-limit field, the time twin of lornetroValLimitEditor2: Text is the limit as a TimeSpan
    /// string ("00:05:00", "1.02:30:00"), Value the same as days, hours, minutes and seconds. A
    /// typed text that parses becomes the value at once (ValueChanged); one that doesn't is put
    /// back when the field is left.
    /// </summary>
    public class lornetroTimeLimitEditor2 : UserControl
    {
        public struct TimeLimit
        {
            public int Days;
            public int Hours;
            public int Minutes;
            public int Seconds;

            public TimeLimit(int days, int hours, int minutes, int seconds)
            {
                Days = days;
                Hours = hours;
                Minutes = minutes;
                Seconds = seconds;
            }

            internal TimeSpan ToTimeSpan() { return new TimeSpan(Days, Hours, Minutes, Seconds); }

            internal static TimeLimit FromTimeSpan(TimeSpan ts) { return new TimeLimit(ts.Days, ts.Hours, ts.Minutes, ts.Seconds); }
        }

        private TextBox dfVal;
        private TimeLimit _value;
        private bool _readOnly;

        public lornetroTimeLimitEditor2()
        {
            this.dfVal = new TextBox();
            this.SuspendLayout();
            this.dfVal.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dfVal.BorderStyle = BorderStyle.None;
            this.dfVal.Location = new Point(0, 0);
            this.dfVal.Name = "dfVal";
            this.dfVal.Size = new Size(126, 15);
            this.dfVal.TextAlign = HorizontalAlignment.Right;
            this.dfVal.TextChanged += new EventHandler(this.dfVal_TextChanged);
            this.dfVal.Leave += new EventHandler(this.dfVal_Leave);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.dfVal);
            this.Name = "lornetroTimeLimitEditor2";
            this.Size = new Size(130, 16);
            this.ResumeLayout(false);
            Value = new TimeLimit();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeLimit Value
        {
            get { return _value; }
            set
            {
                // Set before the text, so the TextChanged this causes finds no change.
                _value = value;
                dfVal.Text = _value.ToTimeSpan().ToString();
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _value.ToTimeSpan().ToString(); }
            set
            {
                TimeSpan ts;
                if (value != null && TimeSpan.TryParse(value, out ts))
                    Value = TimeLimit.FromTimeSpan(ts);
            }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                dfVal.ReadOnly = _readOnly = value;
                this.BackColor = value ? SystemColors.Control : dfVal.BackColor;
            }
        }

        private void dfVal_TextChanged(object sender, EventArgs e)
        {
            TimeSpan ts;
            if (!TimeSpan.TryParse(dfVal.Text, out ts) || ts < TimeSpan.Zero) return;
            if (ts == _value.ToTimeSpan()) return;
            _value = TimeLimit.FromTimeSpan(ts);
            RaiseValueChanged();
        }

        private void dfVal_Leave(object sender, EventArgs e)
        {
            dfVal.Text = _value.ToTimeSpan().ToString();
        }

        public event EventHandler ValueChanged;
        private void RaiseValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
    }
}
