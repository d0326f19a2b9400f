/*
 * Draws a small polygon marker on a parent WinForms control and converts between its pixel
 * position inside Area and a two-axis PointD value between Minimum and Maximum. The tracker hooks
 * the parent's mouse, Leave and Paint events. A left click inside the marker's bounding rectangle
 * starts a drag, and each later mouse move goes through Move: it clamps the point to Area, lets
 * the Moving event veto it, repaints the old and new spots, and turns the position back into
 * Value. Setting Value runs the same path in reverse through ValueToPos, and two reentrancy flags
 * stop Value and Move from calling each other endlessly. Nothing is drawn until the public Refresh
 * has run once; with OwnerDraw set, the host must call Redraw from its own painting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using nmShared;

namespace nmWinControls
{
    /// <summary>
    /// lornetroTracker lets the user pick a value inside a range by dragging a marker over a control.
    /// It could read and retrieve double values (Value).
    /// </summary>
    public class lornetroTracker
    {
        /// <summary>
        /// Sentinel meaning no drag is in progress. While dragging, _captured holds the click's
        /// offset from the marker rectangle's top-left corner, and for a click inside the marker
        /// that offset is never this far-off point.
        /// </summary>
        private static readonly System.Drawing.Point cpNotCaptured = new System.Drawing.Point(-999999, -999999);

        //Соответствует value = Minimum
        public enum DefaultPositions
        {
            /// <summary>
            /// Used only by ValueToPos when Maximum equals Minimum on an axis. Minimun leaves the
            /// marker at the area's left or bottom edge, Maximum puts it at the right or top edge,
            /// and Middle puts it at the rounded centre.
            /// </summary>
            Minimun,
            //Соответствует value = Maximum
            Maximum,
            Middle
        }

        /// <summary>
        /// Selects how DrawPoligon paints the marker: Contour fills it with ContourBackColor and
        /// outlines it with ForeColor, while Solid fills it with ForeColor only.
        /// </summary>
        public enum DrawStyles
        {
            Contour,
            Solid,
            // The names 008 (nmGraphTracks) uses: big movable trackers are drawn as contours, the
            // middle fixed ones solid.
            Big = Contour,
            Middle = Solid
        }

        /// <summary>
        /// Chooses the segment DrawLine strokes: Before runs from the area's top-left corner to the
        /// marker, and After runs from the marker to the area's bottom-left corner.
        /// </summary>
        public enum LineStyles
        {
            Before,
            After
        }

        /// <summary>
        /// Axes the marker may move on. Horizontal changes only X and keeps Y at the area's bottom;
        /// Vertical changes only Y and keeps X at the area's left edge; Free moves both. The same
        /// choice picks the marker shape and decides which axes take part in value conversion and
        /// equality checks.
        /// </summary>
        public enum Styles
        {
            Horizontal = 1,
            Vertical = 2,
            Free = 3
        }

        private Control _parent;
        private System.Drawing.Color _foreColor = System.Drawing.Color.Black;
        private DrawStyles _drawStyle;
        private Styles _style = Styles.Free;
        private LineStyles _lineStyle;
        /// <summary>
        /// Pen width of the DrawLine segment. Zero or less turns the line off and also stops
        /// Refresh and Move from widening their repaint rectangles.
        /// </summary>
        private int _lineWidth = 4;
        /// <summary>
        /// Font of the value label drawn beside the marker, and of the text measurement Move uses
        /// to size its repaint area.
        /// </summary>
        private System.Drawing.Font _font = new System.Drawing.Font("Arial", 6);

        //Predefined areas. OZ should be at least 2 pixels more than OX
        private System.Drawing.Point[] _trackerFree = { new System.Drawing.Point(0, 0),
                                                        new System.Drawing.Point(0, 10),
                                                        new System.Drawing.Point(10, 10),
                                                        new System.Drawing.Point(10, 0)
		                                              };
        /// <summary>
        /// Marker shapes in local coordinates from 0 to 10. Poligon shifts them by _pos minus
        /// _cursorPosOffset on the moving axes. With offset 5, the vertical triangle's tip (0,5)
        /// and the horizontal triangle's tip (5,0) land exactly on the position, and the square is
        /// centred on it.
        /// </summary>
        private System.Drawing.Point[] _trackerVertical = { new System.Drawing.Point(10, 0),
                                                            new System.Drawing.Point(0, 5),
                                                            new System.Drawing.Point(10, 10)
                                                          };
        private System.Drawing.Point[] _trackerHorizontal = { new System.Drawing.Point(0, 10),
                                                              new System.Drawing.Point(5, 0),
                                                              new System.Drawing.Point(10, 10)
                                                            };

        /// <summary>
        /// _pos is the marker's anchor point in the parent's client coordinates, and _value is the
        /// PointD it stands for. ValueToPos and PosToValue keep the two in step. The default range
        /// is 0 to 100 on both axes.
        /// </summary>
        private System.Drawing.Point _pos = new System.Drawing.Point(0, 0);
        private PointD _value = new PointD(0.0, 0.0);
        private PointD _maximum = new PointD(100.0, 100.0);
        private PointD _minimum = new PointD(0.0, 0.0);
        /// <summary>
        /// Rectangle the position is clamped to and scaled against; attaching a parent sets it to
        /// the parent's client rectangle.
        /// </summary>
        private System.Drawing.Rectangle _area;
        /// <summary>
        /// Shift from _pos to the shape's local origin on each moving axis. All three shapes share
        /// it, and SetTracker replaces it.
        /// </summary>
        private int _cursorPosOffset = 5;
        private bool _movable = true;
        private bool _enabled = true;
        private System.Drawing.Color _contourBackColor = System.Drawing.Color.Transparent;
        private DefaultPositions _defaultPositions = DefaultPositions.Middle;
        /// <summary>
        /// Cursor saved before the hand cursor is shown; Cursors.No marks that nothing is saved.
        /// </summary>
        private System.Windows.Forms.Cursor _oldCursor = System.Windows.Forms.Cursors.No; //Что-то нереалистичное
        //Флаг сообщающий надо ли будет оповестить о перемещении и изменении данных.
        private bool _refreshed;

        //Признак видимости макисмума и минимума справа
        private bool _maxMinLabelIsVisible;

        //Признак режима OwnerDraw для объекта
        private bool _ownerDraw;

        //Признак того что в форме подключен event на Paint
        private bool _parentPaintEventAdvised;

        /// <summary>
        /// The Value setter calls Move, and after a mouse drag Move assigns Value. Each flag stops
        /// the other path from recursing back into itself.
        /// </summary>
        private bool _setValue_running;
        private bool _move_running;

        //Пришлось сделать private, потому что на Dot.Net не работает _captured = Point.Empty;
        private Point _captured = cpNotCaptured;

        /// <summary>
        /// Cleared while the private Refresh invalidates the parent. The Paint handler therefore
        /// skips the marker during that forced repaint, and the caller draws it afterwards.
        /// </summary>
        private bool _redraw = true;
        public lornetroTracker()
        {
        }

        /// <summary>
        /// Attaches to the parent at once, hooking its events and taking its client rectangle as
        /// Area.
        /// </summary>
        public lornetroTracker(Control parent) : this()
        {
            Parent = parent;
        }
        public lornetroTracker(Control parent, System.Drawing.Color foreColor) : this(parent)
        {
            ForeColor = foreColor;
        }
        /// <summary>
        /// Shape for the current Style; a value outside the enum falls back to the square.
        /// </summary>
        private System.Drawing.Point[] Tracker
        {
            get
            {
                switch (_style)
                {
                    case Styles.Free: return _trackerFree;
                    case Styles.Horizontal: return _trackerHorizontal;
                    case Styles.Vertical: return _trackerVertical;
                    default: return _trackerFree;
                }
            }
        }

        /// <summary>
        /// Switching parents first detaches every handler from the old control and restores its
        /// cursor, then hooks the new one. Area is reset to the new client rectangle by direct
        /// assignment, so the marker's position is not recomputed here.
        /// </summary>
        public Control Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                if (_parent != null)
                {
                    _parent.Leave -= _parent_Leave;
                    _parent.MouseDown -= _parent_MouseDown;
                    _parent.MouseMove -= _parent_MouseMove;
                    _parent.MouseUp -= _parent_MouseUp;

                    SetParentPaintEventHandler(false);
                    ResetParentCursor(false);
                }

                _parent = value;
                if (value != null)
                {
                    value.Leave += _parent_Leave;
                    value.MouseDown += _parent_MouseDown;
                    value.MouseMove += _parent_MouseMove;
                    value.MouseUp += _parent_MouseUp;

                    SetParentPaintEventHandler(true);

                    _area = value.ClientRectangle;
                }
            }
        }

        /// <summary>
        /// Turning owner draw on removes the Paint hook, so only Redraw draws the marker; turning
        /// it off hooks Paint again. The field is written first because SetParentPaintEventHandler
        /// refuses to hook while _ownerDraw is true.
        /// </summary>
        public bool OwnerDraw
        {
            get => _ownerDraw;
            set
            {
                _ownerDraw = value;
                SetParentPaintEventHandler(!_ownerDraw);
            }
        }

        /// <summary>
        /// Keeps at most one Paint subscription. _parentPaintEventAdvised records whether the
        /// handler is attached, so repeated calls neither hook twice nor unhook twice. Hooking also
        /// needs a parent and owner draw off.
        /// </summary>
        private void SetParentPaintEventHandler(bool advise)
        {
            if (advise == _parentPaintEventAdvised) return;
            if (advise)
            {
                //Подключаем
                if ((_parentPaintEventAdvised == false) && (_parent != null) && !_ownerDraw)
                {
                    _parent.Paint += _parent_Paint;
                    _parentPaintEventAdvised = true;
                }
            }
            else
            {
                //Отключаем
                if (_parentPaintEventAdvised)
                {
                    _parent.Paint -= _parent_Paint;
                    _parentPaintEventAdvised = false;
                }
            }
        }

        public System.Drawing.Color ForeColor
        {
            get => _foreColor;
            set => _foreColor = value;
        }

        public System.Drawing.Color ContourBackColor
        {
            get => _contourBackColor;
            set => _contourBackColor = value;
        }

        public Styles Style
        {
            get => _style;
            set => _style = value;
        }

        public LineStyles LineStyle
        {
            get => _lineStyle;
            set => _lineStyle = value;
        }

        public int LineWidth
        {
            get => _lineWidth;
            set => _lineWidth = value;
        }

        public System.Drawing.Font Font
        {
            get => _font;
            set => _font = value;
        }

        /// <summary>
        /// Changing Area recomputes the position from the current Value through ValueToPos. It
        /// neither repaints nor raises Moving or ValueChanged.
        /// </summary>
        public System.Drawing.Rectangle Area
        {
            get => _area;
            set
            {
                if (_area == value) return;

                _area = value;
                SetPosition(ValueToPos());
            }
        }

        /// <summary>
        /// Rectangle tested against the paint clip. It starts _cursorPosOffset above and to the
        /// left of Area, so a marker centred on the area's edge still counts.
        /// </summary>
        private System.Drawing.Rectangle DrawingArea => new System.Drawing.Rectangle(_area.Left - _cursorPosOffset, _area.Top - _cursorPosOffset, _area.Right + _cursorPosOffset, _area.Bottom + _cursorPosOffset);

        /// <summary>
        /// Invalidates r, including child controls. With forceUpdate it paints r at once while
        /// _redraw is false, so the parent draws its own background without the marker. Does
        /// nothing until the public Refresh has run once.
        /// </summary>
        private void Refresh(System.Drawing.Rectangle r, bool forceUpdate)
        {
            if ((_refreshed == false) && (_parent != null)) return;
            //На основании рисования подзначения не перерисовываем!
            _redraw = false;

            _parent.Invalidate(r, true);
            if (forceUpdate) _parent.Update();

            _redraw = true;
        }
        /// <summary>
        /// Marks the tracker as ready to draw, then repaints the marker's rectangle. The rectangle
        /// is widened by LineWidth to the left unless the style is Horizontal, and upward unless it
        /// is Vertical. Without forceUpdate, the parent's next Paint draws the marker, because
        /// _redraw is true again by then.
        /// </summary>
        public void Refresh(bool forceUpdate)
        {
            _refreshed = true;
            if (_parent == null) return;

            System.Drawing.Rectangle r = Rectangle;
            if (LineWidth > 0)
            {
                if (Style != Styles.Horizontal)
                {
                    r.X -= LineWidth;
                    r.Width += LineWidth;
                }
                if (Style != Styles.Vertical)
                {
                    r.Y -= LineWidth;
                    r.Height += LineWidth;
                }
            }
            Refresh(r, forceUpdate);
            if (forceUpdate)
            {
                // Update has already painted the region with the marker suppressed, so the marker
                // is drawn here on a fresh Graphics.
                using (System.Drawing.Graphics g = _parent.CreateGraphics())
                {
                    RedrawInternal(g);
                }
            }
        }

        public bool Movable
        {
            get => _movable;
            set => _movable = value;
        }

        /// <summary>
        /// Builds a new array on each call: every shape point is shifted by _pos, minus
        /// _cursorPosOffset on each axis the style moves along. Example: Free style, offset 5 and
        /// _pos (50,40) give the square from (45,35) to (55,45).
        /// </summary>
        public System.Drawing.Point[] Poligon
        {
            get
            {
                System.Drawing.Point offset = new System.Drawing.Point(((Styles.Vertical != _style) ? _cursorPosOffset : 0), ((Styles.Horizontal != _style) ? _cursorPosOffset : 0));

                System.Drawing.Point[] p = new System.Drawing.Point[Tracker.Length];
                for (int i = 0; i < Tracker.Length; i++)
                {
                    System.Drawing.Point point = Tracker[i];
                    p[i] = new System.Drawing.Point(point.X + _pos.X - offset.X, point.Y + _pos.Y - offset.Y);
                }
                return p;
            }
        }
        /// <summary>
        /// Bounding box of Poligon with inclusive edges, hence the +1; the square above yields X
        /// 45, Y 35, width 11 and height 11. It is used for hit testing, label placement and
        /// repaint areas.
        /// </summary>
        public System.Drawing.Rectangle Rectangle
        {
            get
            {
                System.Drawing.Point max = Poligon[0];
                System.Drawing.Point min = Poligon[0];
                foreach (System.Drawing.Point p in Poligon)
                {
                    if (max.X < p.X) max.X = p.X;
                    if (max.Y < p.Y) max.Y = p.Y;
                    if (min.X > p.X) min.X = p.X;
                    if (min.Y > p.Y) min.Y = p.Y;
                }
                return new System.Drawing.Rectangle(new System.Drawing.Point(min.X, min.Y), new System.Drawing.Size(max.X - min.X + 1, max.Y - min.Y + 1));
            }
        }
        /// <summary>
        /// Scales _pos linearly across Area into Minimum..Maximum, with Y flipped so the bottom
        /// edge means Minimum.Y; an axis the style does not use takes the Minimum component.
        /// Example: Area (0,0,200,100), range 0 to 100 and _pos (50,25) give X 25 and Y 75. A
        /// result that fails a bound is replaced by the whole Minimum or Maximum point, stored
        /// directly, and the position is re-derived from it, with no events.
        /// </summary>
        private PointD PosToValue()
        {
            PointD val = new PointD(((Styles.Vertical != _style) ? (((_pos.X - _area.X) / ((double)_area.Width) * (Maximum.X - Minimum.X)) + Minimum.X) : _minimum.X),
                                    ((Styles.Horizontal != _style) ? (((_area.Height - (_pos.Y - _area.Y)) / ((double)_area.Height) * (Maximum.Y - Minimum.Y)) + Minimum.Y) : _minimum.Y));

            bool flag = !val.CheckMinBound(_minimum);
            if (flag)
                val = _minimum;
            else if (!val.CheckMaxBound(_maximum))
            {
                flag = true;
                val = _maximum;
            }

            //Если поза была сильно за границей то я не уверен что нужно чтобы 
            //точка по которой щелкнули становилась центром перетаскиваемого объекта
            if (flag)
            {
                SetValue(val);
                SetPosition(ValueToPos());
            }
            return val;
        }
        public DefaultPositions DefaultPosition
        {
            get => _defaultPositions;
            set => _defaultPositions = value;
        }

        /// <summary>
        /// Position for the current Value.
        /// </summary>
        public System.Drawing.Point ValueToPos()
        {
            return ValueToPos(_value);
        }
        /// <summary>
        /// Inverse of PosToValue: the value's share of the range is multiplied by the area's size,
        /// rounded, and offset by Area, with Y measured up from the bottom. Example: Area
        /// (10,0,200,100), range 0 to 100 and value (25,75) give (60,25). An axis whose range is
        /// empty is placed by DefaultPosition instead, and an unused axis sits at Left or Bottom.
        /// The value is not clamped here.
        /// </summary>
        public System.Drawing.Point ValueToPos(PointD val)
        {
            int posx = _area.Left;
            //Если не только ось X
            if (Styles.Vertical != _style)
            {
                if ((_maximum.X == _minimum.X))
                    switch (_defaultPositions)
                    {
                        case DefaultPositions.Maximum: posx = _area.Right; break;
                        case DefaultPositions.Middle: posx = (int)Math.Round((_area.Right + _area.Left) / 2.0); break;
                    }
                else
                    posx = (int)Math.Round(((val.X - _minimum.X) / (_maximum.X - _minimum.X)) * _area.Width) + _area.X;
            }
            int posy = _area.Bottom;
            //Если не только ось Y
            if (Styles.Horizontal != _style)
            {
                if ((_maximum.Y == _minimum.Y))
                    switch (_defaultPositions)
                    {
                        case DefaultPositions.Maximum: posy = _area.Top; break;
                        case DefaultPositions.Middle: posy = (int)Math.Round((_area.Bottom + _area.Top) / 2.0); break;
                    }
                else
                    posy = _area.Height - (int)Math.Round(((val.Y - _minimum.Y) / (_maximum.Y - _minimum.Y)) * _area.Height) + _area.Y;
            }
            return new System.Drawing.Point(posx, posy);
        }
        /// <summary>
        /// Label text. For the single-axis styles, nmMathHelper formats that axis's component,
        /// given the axis range, a tenth of the area's length in pixels and an "ERROR!" argument.
        /// Free prints the whole PointD through ToString.
        /// </summary>
        private string ValueToStr()
        {
            int n = 10;
            switch (Style)
            {
                case Styles.Horizontal: return nmMathHelper.Format(Value.X, nmMathHelper.getValueFormat(Maximum.X - Minimum.X, _area.Width / n), "ERROR!");
                case Styles.Vertical: return nmMathHelper.Format(Value.Y, nmMathHelper.getValueFormat(Maximum.Y - Minimum.Y, _area.Height / n), "ERROR!");
                default: return Value.ToString();
            }
        }

        /// <summary>
        /// When false, the label is hidden while the value sits at Minimum or Maximum.
        /// </summary>
        public bool MaxMinLabelIsVisible
        {
            get => _maxMinLabelIsVisible;
            set => _maxMinLabelIsVisible = value;
        }
        /// <summary>
        /// Compares only the axes the style uses, so a Horizontal tracker at Maximum.X counts as
        /// being at Maximum whatever its Y.
        /// </summary>
        private bool IsEqual(PointD pd1, PointD pd2)
        {
            bool result = true;
            if (_style != Styles.Horizontal) result = result && (pd1.Y == pd2.Y);
            if (_style != Styles.Vertical) result = result && (pd1.X == pd2.X);
            return result;
        }
        private bool IsEqual(PointD pd)
        {
            return IsEqual(pd, _value);
        }

        private bool IsMaximum => IsEqual(_maximum);
        private bool IsMinimum => IsEqual(_minimum);

        /// <summary>
        /// Paints the marker, then the value label 2 pixels right of its bounding rectangle,
        /// aligned to its top. Contour fills before outlining so the outline stays visible. The
        /// label is shown unless the value is at an end of the range and MaxMinLabelIsVisible is
        /// off.
        /// </summary>
        private void DrawPoligon(System.Drawing.Graphics g)
        {
            if (_refreshed == false) return;
            System.Drawing.Point[] p = Poligon;
            switch (_drawStyle)
            {
                case DrawStyles.Contour:
                    using (System.Drawing.Pen pen = new System.Drawing.Pen(_foreColor))
                    {
                        using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(_contourBackColor))
                        {
                            g.FillPolygon(br, p);
                        }
                        g.DrawPolygon(pen, p);
                    }
                    break;
                case DrawStyles.Solid:
                    using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(_foreColor))
                    {
                        g.FillPolygon(br, p);
                    }
                    break;
            }

            //если разрешено рисовать минимум/максимум или
            if (_maxMinLabelIsVisible || (!IsMaximum && !IsMinimum))
            {
                System.Drawing.Rectangle r = Rectangle;
                using (System.Drawing.SolidBrush br = new System.Drawing.SolidBrush(_foreColor))
                {
                    string str = ValueToStr();
                    g.DrawString(str, _font, br, r.Right + 2, r.Top);
                }
            }
        }

        /// <summary>
        /// Strokes the connecting segment in ForeColor. It ends at _pos itself, the anchor point,
        /// rather than at the shape's edge.
        /// </summary>
        private void DrawLine(System.Drawing.Graphics g)
        {
            if (LineWidth <= 0) return;
            if (_refreshed == false) return;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(_foreColor, LineWidth))
            {
                switch (LineStyle)
                {
                    case LineStyles.Before:
                        {
                            g.DrawLine(pen, _area.Location, _pos);
                        }
                        break;
                    case LineStyles.After:
                        {
                            g.DrawLine(pen, _pos.X, _pos.Y, _area.Left, _area.Bottom);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Ends a drag. The cursor is restored even when nothing was captured, so a mouse-up after
        /// merely hovering also resets it. Capture fires with false only if a drag was in progress.
        /// </summary>
        private void ReleaseCapture()
        {
            ResetParentCursor(false); //Обязательно именно в таком порядке
            if (isCaptured == false) return;
            _captured = cpNotCaptured;
            RaiseCapture();
        }
        /// <summary>
        /// Sets the position without clamping, repainting or events; Move is the path that does all
        /// three.
        /// </summary>
        private void SetPosition(System.Drawing.Point newPos)
        {
            _pos = newPos;
        }

        //Set от кого то из вне запрещен
        public System.Drawing.Point Position => _pos;

        /// <summary>
        /// Stores the value with no bounds check and no ValueChanged.
        /// </summary>
        private void SetValue(PointD newVal)
        {
            _value = newVal;
        }
        /// <summary>
        /// A new value is checked against Minimum and Maximum, and anything outside them throws
        /// ArgumentOutOfRangeException. The setter then moves and repaints the marker through Move
        /// and raises ValueChanged. An equal value returns without an event. Assignments made while
        /// a set is already running, including from a Moving or ValueChanged handler, are ignored.
        /// </summary>
        public PointD Value
        {
            get => _value;
            set
            {
                if (_setValue_running) return;
                _setValue_running = true;
                try
                {
                    if (_value == value) return;
                    if (!value.CheckMinBound(_minimum) || !value.CheckMaxBound(_maximum))
                        throw new ArgumentOutOfRangeException("Maximum < value or Minimum > value");

                    _value = value;
                    System.Drawing.Point newPos = ValueToPos();
                    Move(newPos);
                    RaiseValueChanged();
                }
                finally
                {
                    _setValue_running = false;
                }
            }
        }
        /// <summary>
        /// Only rejects a maximum below the current Minimum; the current Value and position are
        /// left as they are.
        /// </summary>
        public PointD Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum == value) return;
                if (!value.CheckMinBound(_minimum)) throw new ArgumentOutOfRangeException("Maximum < Minimum");
                _maximum = value;
            }
        }
        /// <summary>
        /// Only rejects a minimum above the current Maximum. To shift the range from 0..100 to
        /// 200..300, set Maximum first, because Minimum 200 would fail against Maximum 100.
        /// </summary>
        public PointD Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum == value) return;
                if (!value.CheckMaxBound(_maximum)) throw new ArgumentOutOfRangeException("Minimum > Maximum");
                _minimum = value;
            }
        }

        ///<summary>
        ///Contour или Solid
        ///</summary>
        public DrawStyles DrawStyle
        {
            get => _drawStyle;
            set => _drawStyle = value;
        }

        ///<summary>
        ///Проверяет можно ли перенести трэкер "Captured" в данную позицию, если да, то переносит и отрисовывает его
        ///</summary>
        ///<param name="pos"></param>
        private void Move(System.Drawing.Point pos)
        {
            // Ignored without a parent, for the current position, or when re-entered. Otherwise
            // the point is clamped into Area with edges included, offered to Moving for a veto,
            // and applied; the region covering the old and new markers is then repainted at once.
            if (_parent == null) return;
            if (pos == _pos) return;
            if (_move_running) return;
            _move_running = true;
            try
            {
                if (pos.X < _area.Left) pos.X = _area.Left;
                if (pos.X > _area.Right) pos.X = _area.Right;
                if (pos.Y < _area.Top) pos.Y = _area.Top;
                if (pos.Y > _area.Bottom) pos.Y = _area.Bottom;

                // A handler returning false keeps the marker where it is, and Value is not derived
                // again.
                if (!RaiseMoving(pos)) return;

                System.Drawing.Rectangle old_rect = Rectangle;
                SetPosition(pos);
                System.Drawing.Rectangle new_rect = Rectangle;

                // With a line drawn, the old rectangle is widened by LineWidth and stretched along
                // the moving axes to cover the new rectangle too. Example: Vertical style, old
                // rectangle Y 10..21 and new rectangle Y 40..51 give a repaint covering Y 10 to
                // 51.
                if (LineWidth > 0)
                {
                    if (Style != Styles.Horizontal)
                    {
                        old_rect.X -= LineWidth;
                        old_rect.Width += LineWidth;

                        int top = (new_rect.Top < old_rect.Top) ? new_rect.Top : old_rect.Top;
                        int buttom = (new_rect.Bottom > old_rect.Bottom) ? new_rect.Bottom : old_rect.Bottom;
                        old_rect = new System.Drawing.Rectangle(old_rect.Left, top, old_rect.Width, buttom - top);
                    }
                    if (Style != Styles.Vertical)
                    {
                        old_rect.Y -= LineWidth;
                        old_rect.Height += LineWidth;

                        int left = (new_rect.Left < old_rect.Left) ? new_rect.Left : old_rect.Left;
                        int right = (new_rect.Right > old_rect.Right) ? new_rect.Right : old_rect.Right;
                        old_rect = new System.Drawing.Rectangle(left, old_rect.Y, right - left, old_rect.Height);
                    }
                }
                using (System.Drawing.Graphics g = _parent.CreateGraphics())
                {
                    //Так будет работать немного правильнее
                    string n = "ХХХХХХХХХХХХХХХХХХ";
                    // Grows the region by the measured size of a fixed sample string in the label
                    // font, so the value label drawn to the right of the marker is repainted as
                    // well.
                    System.Drawing.SizeF n2 = g.MeasureString(n, _font);
                    old_rect.Width += (int)n2.Width;
                    old_rect.Height += (int)n2.Height;

                    // Repaints with the marker suppressed, then draws the marker over the fresh
                    // background.
                    Refresh(old_rect, true);
                    RedrawInternal(g);
                }
                // After a drag, the value is derived from the new position. When Move runs from
                // the Value setter this is skipped, because that setter already holds the value.
                if (!_setValue_running) Value = PosToValue();
            }
            finally
            {
                _move_running = false;
            }
        }

        /// <summary>
        /// Hit test against the bounding rectangle rather than the polygon, with all four edges
        /// inclusive.
        /// </summary>
        private bool PointInTracker(System.Drawing.Point p)
        {
            System.Drawing.Rectangle r = Rectangle;
            return ((p.X <= r.Right) && (p.Y <= r.Bottom) && (p.X >= r.Left) && (p.Y >= r.Top));
        }

        /// <summary>
        /// Shows the hand cursor over the marker or while dragging it, saving the previous cursor
        /// once. The cursor is restored only if the parent still shows the hand and something was
        /// saved, so a cursor changed meanwhile by other code is left alone.
        /// </summary>
        private void ResetParentCursor(bool handCursor)
        {
            if (Parent == null)
            {
                _oldCursor = System.Windows.Forms.Cursors.No;
                return;
            }
            if (handCursor)
            {
                if (Parent.Cursor != Cursors.Hand)
                {
                    _oldCursor = Parent.Cursor;
                    Parent.Cursor = Cursors.Hand;
                }
            }
            else if ((Parent.Cursor == Cursors.Hand) && (_oldCursor != System.Windows.Forms.Cursors.No))
            {
                Parent.Cursor = _oldCursor;
                _oldCursor = System.Windows.Forms.Cursors.No;
            }
        }
        private bool isCaptured => (cpNotCaptured != _captured);
        /// <summary>
        /// Replaces the shape for one style; the array is kept by reference, not copied. Also sets
        /// the offset used by every style. _parent_MouseMove adds this offset back to the
        /// rectangle's corner, which equals the anchor when the shape's smallest coordinates are 0,
        /// as in the built-in shapes.
        /// </summary>
        public void SetTracker(Styles style, System.Drawing.Point[] poligon, int offset)
        {
            switch (style)
            {
                case Styles.Free: _trackerFree = poligon; break;
                case Styles.Vertical: _trackerVertical = poligon; break;
                case Styles.Horizontal: _trackerHorizontal = poligon; break;
            }
            _cursorPosOffset = offset;
        }
        /// <summary>
        /// Repaints at once on a change. While disabled, RedrawInternal draws nothing, so this
        /// repaint erases the marker, and the mouse handlers ignore input.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Refresh(true);
            }
        }
        ///<summary>
        ///Перерисовка на собственном Graphics. Выполняется если OwnerDraw == true.
        ///В случае положительного результата возвращает значение True
        ///</summary>
        public bool Redraw(System.Drawing.Graphics g)
        {
            if (!_ownerDraw) return false;
            RedrawInternal(g);
            return true;
        }
        /// <summary>
        /// Shared drawing step for Paint, Redraw, Refresh and Move: the marker, then the connecting
        /// line. Skipped while disabled or detached.
        /// </summary>
        private void RedrawInternal(System.Drawing.Graphics g)
        {
            if (!_enabled) return;
            if (_parent == null) return;
            DrawPoligon(g);
            DrawLine(g);
        }

        #region Парентские events
        /// <summary>
        /// Starts a drag on a left click inside the marker's rectangle, if the tracker is enabled
        /// and movable and Capturing agrees. The click's offset from the rectangle's top-left is
        /// kept, so the marker does not jump to the pointer.
        /// </summary>
        private void _parent_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_enabled) return;
            if (e.Button != MouseButtons.Left) return;
            if (!_movable) return; //При неактивном состоянии - события будут только мешать
            //если курсор указывает на трэкэр и
            if (PointInTracker(e.Location))
            {
                if (!RaiseCapturing(new Point(e.X, e.Y))) return;
                System.Drawing.Rectangle r = Rectangle;
                _captured = new System.Drawing.Point(e.X - r.Left, e.Y - r.Top);
                RaiseCapture();
            }
        }

        /// <summary>
        /// Updates the cursor on every move. While dragging, it rebuilds the anchor as pointer
        /// minus click offset plus _cursorPosOffset, on the moving axes only. Example: Free style,
        /// offset 5, marker at (50,40) with its rectangle at (45,35); a click at (48,37) stores
        /// (3,2), and moving to (60,37) gives (62,40).
        /// </summary>
        private void _parent_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_enabled) return;
            ResetParentCursor(PointInTracker(e.Location) || isCaptured);

            if (!isCaptured) return;

            System.Drawing.Point newPos = new System.Drawing.Point((Styles.Vertical != _style) ? ((e.X - _captured.X) + _cursorPosOffset) : _pos.X,
                                                                   (Styles.Horizontal != _style) ? ((e.Y - _captured.Y) + _cursorPosOffset) : _pos.Y);
            Move(newPos);
        }

        /// <summary>
        /// A release of any button ends a drag.
        /// </summary>
        private void _parent_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_enabled) return;
            ReleaseCapture();
        }

        /// <summary>
        /// The parent's Leave event also ends a drag and restores the cursor.
        /// </summary>
        private void _parent_Leave(object sender, EventArgs e)
        {
            if (!_enabled) return;
            ReleaseCapture();
        }
        /// <summary>
        /// Draws the marker whenever the parent repaints a region touching DrawingArea, except
        /// during the private Refresh.
        /// </summary>
        private void _parent_Paint(object sender, PaintEventArgs e)
        {
            if (!_enabled) return;
            if (!_redraw) return;
            if (!e.ClipRectangle.IntersectsWith(DrawingArea)) return;
            RedrawInternal(e.Graphics);
        }
        #endregion Парентские events

        #region Own events
        /// <summary>
        /// Capturing and Moving handlers return false to veto. With no subscribers the answer is
        /// yes; with several, the last handler's result decides, as for any multicast delegate.
        /// </summary>
        public event lornetroTrackerCapturingEventHandler Capturing;
        private bool RaiseCapturing(System.Drawing.Point pos)
        {
            return Capturing == null || Capturing(this, pos);
        }

        /// <summary>
        /// Reports true when a drag starts and false when it ends.
        /// </summary>
        public event lornetroTrackerCaptureEventHandler Capture;
        private void RaiseCapture()
        {
            if (Capture != null) Capture(this, isCaptured);
        }

        public event lornetroTrackerMovingEventHandler Moving;
        private bool RaiseMoving(System.Drawing.Point newPosition)
        {
            return Moving == null || Moving(this, newPosition);
        }

        /// <summary>
        /// Raised by the Value setter with the value just stored, both for direct assignments and
        /// after drags.
        /// </summary>
        public event lornetroTrackerValueChangedEventHandler ValueChanged;
        private void RaiseValueChanged()
        {
            if (ValueChanged != null) ValueChanged(this, _value);
        }

        #endregion Own events
    }
}
