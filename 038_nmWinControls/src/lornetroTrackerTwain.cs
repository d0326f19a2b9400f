/*
 * Pairs two trackers on one parent into a range selector: an upper marker and a lower one. The two
 * share style, area, range, line width and drawing settings, but keep separate colours and values.
 * The pair subscribes to both trackers' events. Capturing decides which marker wins an overlapping
 * click, and Capture remembers the last one grabbed. Moving keeps the upper marker from passing
 * the lower one unless United is set. ValueChanged is forwarded with an index saying which marker
 * changed. Shared getters read the upper tracker.
 */
using System.Drawing;
using System.Windows.Forms;
using nmShared;

namespace nmWinControls
{
    public class lornetroTrackerTwain
    {
        /// <summary>
        /// The marker most recently grabbed or released. It starts as the lower one and gets
        /// priority where the two overlap.
        /// </summary>
        private bool _united;
        private lornetroTracker _trackerLastActive;
        private lornetroTracker _trackerUpper = new lornetroTracker();
        private lornetroTracker _trackerLower = new lornetroTracker();
        private bool _movable = true;

        /// <summary>
        /// When Maximum equals Minimum, the upper marker sits at the area's top or right and the
        /// lower at its bottom or left. The upper line runs from the area's top-left to its marker,
        /// and the lower line from its marker to the bottom-left.
        /// </summary>
        public lornetroTrackerTwain()
        {
            _trackerLastActive = _trackerLower;
            _trackerUpper.DefaultPosition = lornetroTracker.DefaultPositions.Maximum;
            _trackerLower.DefaultPosition = lornetroTracker.DefaultPositions.Minimun;

            _trackerUpper.LineStyle = lornetroTracker.LineStyles.Before;
            _trackerLower.LineStyle = lornetroTracker.LineStyles.After;

            _trackerUpper.Capturing += _tracker_Capturing;
            _trackerLower.Capturing += _tracker_Capturing;

            _trackerUpper.Capture += _tracker_Capture;
            _trackerLower.Capture += _tracker_Capture;

            _trackerUpper.Moving += _tracker_Moving;
            _trackerLower.Moving += _tracker_Moving;

            _trackerUpper.ValueChanged += _tracker_ValueChanged;
            _trackerLower.ValueChanged += _tracker_ValueChanged;
        }

        /// <summary>
        /// Refuses every grab when the pair is not movable. The active marker may always be
        /// grabbed; the other only at a point outside the active marker's rectangle, so where they
        /// overlap the active marker is taken.
        /// </summary>
        private bool _tracker_Capturing(object sender, System.Drawing.Point pos)
        {
            if (!_movable) return false;
            //Если захвачен активный - разрешаем всё
            if (sender == _trackerLastActive) return true;
            //Если не активный - разрешаем только если курсор вне активного трэкера
            System.Drawing.Rectangle r = _trackerLastActive.Rectangle;
            return (pos.X < r.Left) || (pos.X > r.Right) || (pos.Y < r.Top) || (pos.Y > r.Bottom);
        }

        /// <summary>
        /// Fires both when a drag starts and when it ends, so releasing a marker also makes it the
        /// active one.
        /// </summary>
        private void _tracker_Capture(object sender, bool captured)
        {
            _trackerLastActive = (lornetroTracker)sender;
        }

        /// <summary>
        /// Unless United is set, the upper marker must stay at or above the lower one in screen Y,
        /// and at or left of it in X, checking only the axes the style uses. Example: Vertical
        /// style with the lower marker at Y 80: an upper move to Y 90 is vetoed, and a move to Y 70
        /// is allowed.
        /// </summary>
        private bool _tracker_Moving(object sender, System.Drawing.Point newPosition)
        {
            if (_united) return true;
            bool flag = true;
            System.Drawing.Point upperPos = _trackerUpper.Position;
            System.Drawing.Point lowerPos = _trackerLower.Position;

            if (sender == _trackerUpper)
            {
                if (lornetroTracker.Styles.Horizontal != Style) flag = newPosition.Y <= lowerPos.Y;
                if (flag && (lornetroTracker.Styles.Vertical != Style)) flag = newPosition.X <= lowerPos.X;
            }
            else
            {
                if (lornetroTracker.Styles.Horizontal != Style) flag = upperPos.Y <= newPosition.Y;
                if (flag && (lornetroTracker.Styles.Vertical != Style)) flag = upperPos.X <= newPosition.X;
            }
            return flag;
        }

        private void _tracker_ValueChanged(object sender, PointD newValue)
        {
            RaiseValueChanged((sender == _trackerUpper) ? lornetroTrackerTwainIndex.Upper : lornetroTrackerTwainIndex.Lower, newValue);
        }

        public event lornetroTrackerTwainValueChangedEventHandler ValueChanged;
        private void RaiseValueChanged(lornetroTrackerTwainIndex trackerIndex, PointD newValue)
        {
            if (ValueChanged != null) ValueChanged(this, trackerIndex, newValue);
        }

        #region props
        /// <summary>
        /// Chained assignment runs the lower tracker's setter first, then the upper's, so the lower
        /// tracker hooks the parent's events first.
        /// </summary>
        public Control Parent
        {
            get => _trackerUpper.Parent;
            set => _trackerUpper.Parent = _trackerLower.Parent = value;
        }

        public bool OwnerDraw
        {
            get => _trackerUpper.OwnerDraw;
            set => _trackerUpper.OwnerDraw = _trackerLower.OwnerDraw = value;
        }

        public lornetroTracker.Styles Style
        {
            get => _trackerUpper.Style;
            set => _trackerUpper.Style = _trackerLower.Style = value;
        }

        public int LineWidth
        {
            get => _trackerUpper.LineWidth;
            set => _trackerUpper.LineWidth = _trackerLower.LineWidth = value;
        }

        public System.Drawing.Rectangle Area
        {
            get => _trackerUpper.Area;
            set => _trackerUpper.Area = _trackerLower.Area = value;
        }

        public System.Drawing.Color ForeColor1
        {
            get => _trackerUpper.ForeColor;
            set => _trackerUpper.ForeColor = value;
        }
        public System.Drawing.Color ForeColor2
        {
            get => _trackerLower.ForeColor;
            set => _trackerLower.ForeColor = value;
        }
        public System.Drawing.Color ContourBackColor1
        {
            get => _trackerUpper.ContourBackColor;
            set => _trackerUpper.ContourBackColor = value;
        }
        public System.Drawing.Color ContourBackColor2
        {
            get => _trackerLower.ContourBackColor;
            set => _trackerLower.ContourBackColor = value;
        }

        /// <summary>
        /// Lower first, then upper.
        /// </summary>
        public void Refresh(bool forceUpdate)
        {
            _trackerLower.Refresh(forceUpdate);
            _trackerUpper.Refresh(forceUpdate);
        }

        //Регулирует перемещения по вертикали, контролирует чтобы верхний трэкер не был ниже нижнего
        public bool United
        {
            get => _united;
            set => _united = value;
        }

        /// <summary>
        /// Assigns straight to one tracker, so that tracker's range check and the pair's Moving
        /// veto apply.
        /// </summary>
        public PointD ValueUpper
        {
            get => _trackerUpper.Value;
            set => _trackerUpper.Value = value;
        }
        public PointD ValueLower
        {
            get => _trackerLower.Value;
            set => _trackerLower.Value = value;
        }

        /// <summary>
        /// Writes both trackers, lower first; a rejected value throws from the lower tracker before
        /// the upper one changes.
        /// </summary>
        public PointD Maximum
        {
            get => _trackerUpper.Maximum;
            set => _trackerUpper.Maximum = _trackerLower.Maximum = value;
        }
        public PointD Minimum
        {
            get => _trackerUpper.Minimum;
            set => _trackerUpper.Minimum = _trackerLower.Minimum = value;
        }

        public bool Movable
        {
            get => _movable;
            set => _movable = value;
        }

        public lornetroTracker.DrawStyles DrawStyle
        {
            get => _trackerUpper.DrawStyle;
            set => _trackerUpper.DrawStyle = _trackerLower.DrawStyle = value;
        }

        public bool TrackersEnabled
        {
            get => _trackerUpper.Enabled;
            set => _trackerUpper.Enabled = _trackerLower.Enabled = value;
        }

        /// <summary>
        /// Both trackers receive the same shape array object for the style, and the same offset.
        /// </summary>
        public void SetTrackers(lornetroTracker.Styles style, System.Drawing.Point[] poligon, int offset)
        {
            _trackerUpper.SetTracker(style, poligon, offset);
            _trackerLower.SetTracker(style, poligon, offset);
        }
        #endregion props
        /// <summary>
        /// Draws lower then upper, so the upper marker lies on top. The non-short-circuit &amp;
        /// ensures both are drawn, and the result is true only when both are in owner-draw mode.
        /// </summary>
        internal bool Redraw(System.Drawing.Graphics g)
        {
            bool b2 = _trackerLower.Redraw(g);
            bool b1 = _trackerUpper.Redraw(g);
            return b2 & b1;
        }
        /// <summary>
        /// Uses the lower tracker's mapping. It matches the upper one's because they share area,
        /// range and style, except when the range is empty and each marker is placed by its own
        /// default position.
        /// </summary>
        internal System.Drawing.Point ValueToPos(PointD val)
        {
            return _trackerLower.ValueToPos(val);
        }
    }
}
