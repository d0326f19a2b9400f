/*
 * Exposes a two-dimensional twin tracker as a single-axis control. Each value property reads or
 * writes only the X or the Y part of the inner tracker's PointD, chosen by Style, and leaves the
 * other part as it was. Appearance and layout properties pass straight through to the inner
 * instance. The constructor subscribes to the inner ValueChanged so that each change is raised
 * again as a plain double with the same tracker index. Style is read on every access, so changing
 * it later sends reads and writes to the other part without converting stored values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public class lornetroTrackerTwainLine
    {
        /// <summary>
        /// The inner tracker is created with the wrapper and never replaced, so the subscription
        /// made in the constructor lasts as long as the wrapper.
        /// </summary>
        private lornetroTrackerTwain _trackTwain = new lornetroTrackerTwain();

        public lornetroTrackerTwainLine()
        {
            _trackTwain.ValueChanged += new lornetroTrackerTwainValueChangedEventHandler(_trackTwain_ValueChanged);
        }

        #region parameters
        public Control Parent {
            get { return _trackTwain.Parent; }
            set { _trackTwain.Parent = value; }
        }

        public bool OwnerDraw {
            get { return _trackTwain.OwnerDraw; }
            set { _trackTwain.OwnerDraw = value; }
        }

        public Styles Style {
            get { return (Styles)_trackTwain.Style; }
            // The cast relies on Horizontal = 1 and Vertical = 2 keeping the same numbers as
            // lornetroTracker.Styles; renumbering either enum breaks the mapping.
            set { _trackTwain.Style = (lornetroTracker.Styles)value; }
        }

        public int LineWidth {
            get { return _trackTwain.LineWidth; }
            set { _trackTwain.LineWidth = value; }
        }

        public Rectangle Area {
            get { return _trackTwain.Area; }
            set { _trackTwain.Area = value; }
        }

        public Color ForeColor1 {
            get { return _trackTwain.ForeColor1; }
            set { _trackTwain.ForeColor1 = value; }
        }

        public Color ForeColor2 {
            get { return _trackTwain.ForeColor2; }
            set { _trackTwain.ForeColor2 = value; }
        }

        public Color ContourBackColor1 {
            get { return _trackTwain.ContourBackColor1; }
            set { _trackTwain.ContourBackColor1 = value; }
        }

        public Color ContourBackColor2 {
            get { return _trackTwain.ContourBackColor2; }
            set { _trackTwain.ContourBackColor2 = value; }
        }

        public void Refresh(bool forceUpdate) {
            _trackTwain.Refresh(forceUpdate);
        }

        public bool United {
            get { return _trackTwain.United; }
            set { _trackTwain.United = value; }
        }

        /// <summary>
        /// Values must stay aligned with lornetroTracker.Styles because Style, SetTrackers and the
        /// casts convert by number.
        /// </summary>
        public enum Styles
        {
            Horizontal = 1,
            Vertical = 2,
            // The name 008 (nmGraphTracks) uses for the horizontal twin markers.
            SeparatedHorizontal = Horizontal
        }

        public double ValueUpper {
            // Any Style other than Horizontal, including a number with no name in the enum,
            // selects Y; with Style Vertical and ValueUpper at (3, 7) this returns 7.
            get { return (Styles.Horizontal == Style) ? _trackTwain.ValueUpper.X : _trackTwain.ValueUpper.Y; }
            set {
                // The point is rebuilt from the current value on the unused axis, so writing 5
                // while Horizontal turns (3, 7) into (5, 7).
                if (Styles.Horizontal == Style)
                    _trackTwain.ValueUpper = new PointD(value, _trackTwain.ValueUpper.Y);
                else
                    _trackTwain.ValueUpper = new PointD(_trackTwain.ValueUpper.X, value);
            }
        }

        public double ValueLower {
            get { return (Styles.Horizontal == Style) ? _trackTwain.ValueLower.X : _trackTwain.ValueLower.Y; }
            set {
                if (Styles.Horizontal == Style)
                    _trackTwain.ValueLower = new PointD(value, _trackTwain.ValueLower.Y);
                else
                    _trackTwain.ValueLower = new PointD(_trackTwain.ValueLower.X, value);
            }
        }

        public double Maximum {
            // Same axis split as the value properties; the bound on the unused axis keeps whatever
            // it held.
            get { return (Styles.Horizontal == Style) ? _trackTwain.Maximum.X : _trackTwain.Maximum.Y; }
            set {
                if (Styles.Horizontal == Style)
                    _trackTwain.Maximum = new PointD(value, _trackTwain.Maximum.Y);
                else
                    _trackTwain.Maximum = new PointD(_trackTwain.Maximum.X, value);
            }
        }

        public double Minimum {
            // Like Maximum, a write touches only the selected axis of the inner Minimum.
            get { return (Styles.Horizontal == Style) ? _trackTwain.Minimum.X : _trackTwain.Minimum.Y; }
            set {
                if (Styles.Horizontal == Style)
                    _trackTwain.Minimum = new PointD(value, _trackTwain.Minimum.Y);
                else
                    _trackTwain.Minimum = new PointD(_trackTwain.Minimum.X, value);
            }
        }

        public bool Movable {
            get { return _trackTwain.Movable; }
            set { _trackTwain.Movable = value; }
        }

        public lornetroTracker.DrawStyles DrawStyle {
            get { return _trackTwain.DrawStyle; }
            set { _trackTwain.DrawStyle = value; }
        }

        public bool TrackersEnabled {
            get { return _trackTwain.TrackersEnabled; }
            set { _trackTwain.TrackersEnabled = value; }
        }
        #endregion

        #region functions
        /// <summary>
        /// Takes the style as an argument instead of reading Style, so the trackers can be laid out
        /// for a different axis than the one the value properties use.
        /// </summary>
        public void SetTrackers(Styles style, Point[] poligon, int offset)
        {
            _trackTwain.SetTrackers((lornetroTracker.Styles)style, poligon, offset);
        }

        public void SetTrackers(Point[] poligon, int offset)
        {
            // Uses the current Style, so Style should be set before this call.
            SetTrackers(Style, poligon, offset);
        }

        public bool Redraw(Graphics g)
        {
            return _trackTwain.Redraw(g);
        }

        public Point ValueToPos(double val)
        {
            // The unused part stays 0, so only the coordinate of the returned Point that matches
            // Style reflects val.
            PointD p = new PointD(0d, 0d);
            if (Styles.Horizontal == Style)
                p.X = val;
            else
                p.Y = val;
            return _trackTwain.ValueToPos(p);
        }

        #endregion

        #region events
        public event lornetroTrackerTwainLineValueChangedEventHandler ValueChanged;

        /// <summary>
        /// With no handler attached, nothing is raised; handlers receive this wrapper as sender,
        /// not the inner tracker.
        /// </summary>
        private void RaiseValueChanged(lornetroTrackerTwainIndex trackerIndex, double newValue)
        {
            if (ValueChanged != null)
                ValueChanged(this, trackerIndex, newValue);
        }

        private void _trackTwain_ValueChanged(object sender, lornetroTrackerTwainIndex trackerIndex, PointD newValue)
        {
            // Projects the inner change onto the axis selected by Style at the moment of the
            // event; with Vertical and a new value of (2, 9), handlers receive 9.
            RaiseValueChanged(trackerIndex, (Styles.Horizontal == Style) ? newValue.X : newValue.Y);
        }
        #endregion
    }
}
