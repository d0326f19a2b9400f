// Stand-in for the ActiveX wrapper of the MSFlexGrid control (AxMSFlexGridLib.AxMSFlexGrid around MSFLXGRD.OCX):
// a plain managed grid with only the members the project calls. It holds the cells (text, colours, font, alignment,
// picture), the row and column counts, the fixed rows and columns, the widths and heights in twips, the current cell
// and the selection, and paints them as a plain grid. Sizes are in twips (1440 per inch), as the control's are.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MSFlexGridLib;

namespace AxMSFlexGridLib
{
    public class AxMSFlexGrid : UserControl, ISupportInitialize
    {
        private class Cell
        {
            public string Text = "";
            public Color BackColor = Color.Empty;
            public Color ForeColor = Color.Empty;
            public bool Bold, Italic, Underline, StrikeThrough;
            public string FontName;
            public float FontSize;
            public short Alignment = (short)AlignmentSettings.flexAlignGeneral;
            public Image Picture;
            public short PictureAlignment;
        }

        private const int DefaultColWidth = 960;
        private const int DefaultRowHeight = 240;

        private List<List<Cell>> _cells = new List<List<Cell>>();
        private List<int> _colWidths = new List<int>();
        private List<int> _rowHeights = new List<int>();
        private int _cols, _rows;
        private int _fixedRows = 1, _fixedCols = 1;
        private int _row, _col, _rowSel, _colSel;
        private bool _redraw = true;
        private int _mouseX, _mouseY;

        public event DMSFlexGridEvents_MouseMoveEventHandler MouseMoveEvent;
        public event DMSFlexGridEvents_MouseDownEventHandler MouseDownEvent;
        public event DMSFlexGridEvents_MouseUpEventHandler MouseUpEvent;
        public event DMSFlexGridEvents_KeyDownEventHandler KeyDownEvent;
        public event DMSFlexGridEvents_KeyPressEventHandler KeyPressEvent;
        public event EventHandler EnterCell;
        public event EventHandler DblClick;

        public AxMSFlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            Rows = 2;
            Cols = 2;
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The persisted ActiveX state; the stand-in keeps none.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        public int hWnd => (int)Handle;

        public Color BackColorFixed { get; set; } = SystemColors.Control;
        public Color ForeColorFixed { get; set; } = SystemColors.ControlText;
        public Color BackColorSel { get; set; } = SystemColors.Highlight;
        public Color ForeColorSel { get; set; } = SystemColors.HighlightText;
        public Color BackColorBkg { get; set; } = SystemColors.AppWorkspace;
        public Color GridColor { get; set; } = Color.Silver;
        public short GridLineWidth { get; set; } = 1;
        public bool WordWrap { get; set; }
        public FillStyleSettings FillStyle { get; set; }
        public AllowUserResizeSettings AllowUserResizing { get; set; }
        public ScrollBarsSettings ScrollBars { get; set; }
        public HighLightSettings HighLight { get; set; } = HighLightSettings.flexHighlightAlways;
        public FocusRectSettings FocusRect { get; set; } = FocusRectSettings.flexFocusLight;
        public new BorderStyleSettings BorderStyle { get; set; } = BorderStyleSettings.flexBorderSingle;

        private MousePointerSettings _mousePointer;
        public MousePointerSettings MousePointer
        {
            get => _mousePointer;
            set
            {
                _mousePointer = value;
                Cursor = value == MousePointerSettings.flexSizeEW ? Cursors.SizeWE
                    : value == MousePointerSettings.flexSizeNS ? Cursors.SizeNS
                    : value == MousePointerSettings.flexIBeam ? Cursors.IBeam
                    : value == MousePointerSettings.flexCross ? Cursors.Cross : Cursors.Default;
            }
        }

        public bool Redraw
        {
            get => _redraw;
            set { _redraw = value; if (value) Invalidate(); }
        }

        private void Changed()
        {
            if (_redraw) Invalidate();
        }

        public int Rows
        {
            get => _rows;
            set
            {
                if (value < 0) throw new ArgumentException("Invalid Rows value");
                while (_cells.Count < value) { _cells.Add(NewRow()); _rowHeights.Add(DefaultRowHeight); }
                if (_cells.Count > value) { _cells.RemoveRange(value, _cells.Count - value); _rowHeights.RemoveRange(value, _rowHeights.Count - value); }
                _rows = value;
                if (_fixedRows > _rows) _fixedRows = _rows;
                ClampCursor();
                Changed();
            }
        }

        public int Cols
        {
            get => _cols;
            set
            {
                if (value < 0) throw new ArgumentException("Invalid Cols value");
                foreach (var row in _cells)
                {
                    while (row.Count < value) row.Add(new Cell());
                    if (row.Count > value) row.RemoveRange(value, row.Count - value);
                }
                while (_colWidths.Count < value) _colWidths.Add(DefaultColWidth);
                if (_colWidths.Count > value) _colWidths.RemoveRange(value, _colWidths.Count - value);
                _cols = value;
                if (_fixedCols > _cols) _fixedCols = _cols;
                ClampCursor();
                Changed();
            }
        }

        private List<Cell> NewRow()
        {
            var row = new List<Cell>(_cols);
            for (int i = 0; i < _cols; i++) row.Add(new Cell());
            return row;
        }

        private void ClampCursor()
        {
            int r = Math.Max(0, Math.Min(_row, _rows - 1)), c = Math.Max(0, Math.Min(_col, _cols - 1));
            _rowSel = Math.Max(0, Math.Min(_rowSel, _rows - 1));
            _colSel = Math.Max(0, Math.Min(_colSel, _cols - 1));
            SetCurrent(r, c);
        }

        /// <summary>The control needs at least one scrollable row: FixedRows must stay below Rows.</summary>
        public int FixedRows
        {
            get => _fixedRows;
            set
            {
                if (value < 0 || (value >= _rows && value > 0)) throw new ArgumentException("Invalid FixedRows value");
                _fixedRows = value; Changed();
            }
        }

        public int FixedCols
        {
            get => _fixedCols;
            set
            {
                if (value < 0 || (value >= _cols && value > 0)) throw new ArgumentException("Invalid FixedCols value");
                _fixedCols = value; Changed();
            }
        }

        private void SetCurrent(int row, int col)
        {
            bool changed = row != _row || col != _col;
            _row = row; _col = col;
            if (changed) EnterCell?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Setting Row or Col makes the current cell the whole selection (RowSel/ColSel follow).</summary>
        public int Row
        {
            get => _row;
            set
            {
                if (value < 0 || value >= _rows) throw new ArgumentException("Invalid Row value");
                _rowSel = value; _colSel = _col;
                SetCurrent(value, _col);
                Changed();
            }
        }

        public int Col
        {
            get => _col;
            set
            {
                if (value < 0 || value >= _cols) throw new ArgumentException("Invalid Col value");
                _rowSel = _row; _colSel = value;
                SetCurrent(_row, value);
                Changed();
            }
        }

        public int RowSel
        {
            get => _rowSel;
            set
            {
                if (value < 0 || value >= _rows) throw new ArgumentException("Invalid RowSel value");
                _rowSel = value; Changed();
            }
        }

        public int ColSel
        {
            get => _colSel;
            set
            {
                if (value < 0 || value >= _cols) throw new ArgumentException("Invalid ColSel value");
                _colSel = value; Changed();
            }
        }

        private Cell CheckedCell(int row, int col)
        {
            if (row < 0 || row >= _rows || col < 0 || col >= _cols) throw new ArgumentOutOfRangeException("Subscript out of range");
            return _cells[row][col];
        }

        public string get_TextMatrix(int row, int col) => CheckedCell(row, col).Text;

        public void set_TextMatrix(int row, int col, string text)
        {
            CheckedCell(row, col).Text = text ?? "";
            Changed();
        }

        public int get_ColWidth(int col) => col >= 0 && col < _cols ? _colWidths[col] : 0;

        public void set_ColWidth(int col, int width)
        {
            if (col < 0 || col >= _cols) throw new ArgumentException("Invalid Col value");
            _colWidths[col] = width < 0 ? DefaultColWidth : width;
            Changed();
        }

        public int get_RowHeight(int row) => row >= 0 && row < _rows ? _rowHeights[row] : 0;

        public void set_RowHeight(int row, int height)
        {
            if (row < 0 || row >= _rows) throw new ArgumentException("Invalid Row value");
            _rowHeights[row] = height < 0 ? DefaultRowHeight : height;
            Changed();
        }

        /// <summary>Left edge of a column in twips from the grid's left edge (the grid does not scroll itself).</summary>
        public int get_ColPos(int col)
        {
            if (col < 0 || col >= _cols) throw new ArgumentException("Invalid Col value");
            int pos = 0;
            for (int i = 0; i < col; i++) pos += _colWidths[i];
            return pos;
        }

        public int get_RowPos(int row)
        {
            if (row < 0 || row >= _rows) throw new ArgumentException("Invalid Row value");
            int pos = 0;
            for (int i = 0; i < row; i++) pos += _rowHeights[i];
            return pos;
        }

        /// <summary>A row is visible when some of it lies inside the client area.</summary>
        public bool get_RowIsVisible(int row)
        {
            if (row < 0 || row >= _rows) return false;
            return TwipsToPixelsY(get_RowPos(row)) < ClientSize.Height;
        }

        public bool get_ColIsVisible(int col)
        {
            if (col < 0 || col >= _cols) return false;
            return TwipsToPixelsX(get_ColPos(col)) < ClientSize.Width;
        }

        public int CellLeft => _cols > 0 ? get_ColPos(_col) : 0;
        public int CellTop => _rows > 0 ? get_RowPos(_row) : 0;
        public int CellWidth => get_ColWidth(_col);
        public int CellHeight => get_RowHeight(_row);

        /// <summary>The row under the mouse; past the last row it is the row count.</summary>
        public int MouseRow
        {
            get
            {
                int y = 0;
                for (int i = 0; i < _rows; i++)
                {
                    y += TwipsToPixelsY(_rowHeights[i]);
                    if (_mouseY < y) return i;
                }
                return _rows;
            }
        }

        public int MouseCol
        {
            get
            {
                int x = 0;
                for (int i = 0; i < _cols; i++)
                {
                    x += TwipsToPixelsX(_colWidths[i]);
                    if (_mouseX < x) return i;
                }
                return _cols;
            }
        }

        /// <summary>Clears text, pictures and formatting of every cell; the counts and sizes stay.</summary>
        public void Clear()
        {
            foreach (var row in _cells)
                for (int i = 0; i < row.Count; i++) row[i] = new Cell();
            Changed();
        }

        // The Cell* properties read the current cell and write it, or the whole selection when FillStyle is repeat.
        private Cell Current => _rows > 0 && _cols > 0 ? _cells[_row][_col] : new Cell();

        private void ForEachTarget(Action<Cell> set)
        {
            if (_rows == 0 || _cols == 0) return;
            if (FillStyle == FillStyleSettings.flexFillRepeat)
            {
                for (int r = Math.Min(_row, _rowSel); r <= Math.Max(_row, _rowSel); r++)
                    for (int c = Math.Min(_col, _colSel); c <= Math.Max(_col, _colSel); c++)
                        set(_cells[r][c]);
            }
            else set(_cells[_row][_col]);
            Changed();
        }

        private bool IsFixed(int row, int col) => row < _fixedRows || col < _fixedCols;

        public Color CellBackColor
        {
            get { var c = Current; return c.BackColor.IsEmpty ? (IsFixed(_row, _col) ? BackColorFixed : BackColor) : c.BackColor; }
            set => ForEachTarget(c => c.BackColor = value);
        }

        public Color CellForeColor
        {
            get { var c = Current; return c.ForeColor.IsEmpty ? (IsFixed(_row, _col) ? ForeColorFixed : ForeColor) : c.ForeColor; }
            set => ForEachTarget(c => c.ForeColor = value);
        }

        public bool CellFontBold { get => Current.Bold; set => ForEachTarget(c => c.Bold = value); }
        public bool CellFontItalic { get => Current.Italic; set => ForEachTarget(c => c.Italic = value); }
        public bool CellFontUnderline { get => Current.Underline; set => ForEachTarget(c => c.Underline = value); }
        public bool CellFontStrikeThrough { get => Current.StrikeThrough; set => ForEachTarget(c => c.StrikeThrough = value); }
        public string CellFontName { get => Current.FontName ?? Font.Name; set => ForEachTarget(c => c.FontName = value); }
        public float CellFontSize { get => Current.FontSize > 0 ? Current.FontSize : Font.Size; set => ForEachTarget(c => c.FontSize = value); }
        public short CellAlignment { get => Current.Alignment; set => ForEachTarget(c => c.Alignment = value); }
        public Image CellPicture { get => Current.Picture; set => ForEachTarget(c => c.Picture = value); }
        public short CellPictureAlignment { get => Current.PictureAlignment; set => ForEachTarget(c => c.PictureAlignment = value); }

        private float DpiX { get { using (var g = CreateGraphics()) return g.DpiX; } }
        private float DpiY { get { using (var g = CreateGraphics()) return g.DpiY; } }
        private int TwipsToPixelsX(int twips) => (int)Math.Round(twips * DpiX / 1440f);
        private int TwipsToPixelsY(int twips) => (int)Math.Round(twips * DpiY / 1440f);

        private bool IsSelected(int row, int col)
        {
            if (HighLight == HighLightSettings.flexHighlightNever) return false;
            if (HighLight == HighLightSettings.flexHighlightWithFocus && !Focused) return false;
            if (IsFixed(row, col)) return false;
            return row >= Math.Min(_row, _rowSel) && row <= Math.Max(_row, _rowSel)
                && col >= Math.Min(_col, _colSel) && col <= Math.Max(_col, _colSel);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColorBkg);
            float kx = g.DpiX / 1440f, ky = g.DpiY / 1440f;
            int y = 0;
            for (int r = 0; r < _rows && y < ClientSize.Height; r++)
            {
                int h = (int)Math.Round(_rowHeights[r] * ky);
                int x = 0;
                for (int c = 0; c < _cols && x < ClientSize.Width; c++)
                {
                    int w = (int)Math.Round(_colWidths[c] * kx);
                    PaintCell(g, _cells[r][c], r, c, new Rectangle(x, y, w, h));
                    x += w;
                }
                y += h;
            }
            if (BorderStyle == BorderStyleSettings.flexBorderSingle)
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        private void PaintCell(Graphics g, Cell cell, int r, int c, Rectangle rc)
        {
            bool fixedCell = IsFixed(r, c), selected = IsSelected(r, c);
            Color back = selected ? BackColorSel : !cell.BackColor.IsEmpty ? cell.BackColor : fixedCell ? BackColorFixed : BackColor;
            Color fore = selected ? ForeColorSel : !cell.ForeColor.IsEmpty ? cell.ForeColor : fixedCell ? ForeColorFixed : ForeColor;
            using (var b = new SolidBrush(Color.FromArgb(255, back))) g.FillRectangle(b, rc);
            using (var p = new Pen(fixedCell ? SystemColors.ControlDark : GridColor, Math.Max(1, (int)GridLineWidth)))
            {
                g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
            }
            Rectangle text = Rectangle.Inflate(rc, -2, -1);
            if (cell.Picture != null)
            {
                int pw = Math.Min(cell.Picture.Width, text.Width), ph = Math.Min(cell.Picture.Height, text.Height);
                int a = cell.PictureAlignment;
                int px = a >= 6 ? text.Right - pw : a >= 3 ? text.Left + (text.Width - pw) / 2 : text.Left;
                int py = a % 3 == 0 ? text.Top : a % 3 == 1 ? text.Top + (text.Height - ph) / 2 : text.Bottom - ph;
                g.DrawImage(cell.Picture, new Rectangle(px, py, pw, ph));
            }
            if (string.IsNullOrEmpty(cell.Text)) return;
            FontStyle style = (cell.Bold ? FontStyle.Bold : 0) | (cell.Italic ? FontStyle.Italic : 0)
                | (cell.Underline ? FontStyle.Underline : 0) | (cell.StrikeThrough ? FontStyle.Strikeout : 0);
            using (var font = new Font(cell.FontName ?? Font.Name, cell.FontSize > 0 ? cell.FontSize : Font.Size, style))
            using (var sf = new StringFormat())
            using (var b = new SolidBrush(Color.FromArgb(255, fore)))
            {
                int a = cell.Alignment == (short)AlignmentSettings.flexAlignGeneral ? (fixedCell ? 0 : 7) : cell.Alignment;
                if (a == 9) a = 1;
                sf.Alignment = a >= 6 ? StringAlignment.Far : a >= 3 ? StringAlignment.Center : StringAlignment.Near;
                sf.LineAlignment = a % 3 == 0 ? StringAlignment.Near : a % 3 == 1 ? StringAlignment.Center : StringAlignment.Far;
                if (!WordWrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
                sf.Trimming = StringTrimming.None;
                g.DrawString(cell.Text, font, b, text, sf);
            }
        }

        private static short Button(MouseButtons b) =>
            (short)(((b & MouseButtons.Left) != 0 ? 1 : 0) | ((b & MouseButtons.Right) != 0 ? 2 : 0) | ((b & MouseButtons.Middle) != 0 ? 4 : 0));

        private static short Shift() =>
            (short)(((Control.ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((Control.ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((Control.ModifierKeys & Keys.Alt) != 0 ? 4 : 0));

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _mouseX = e.X; _mouseY = e.Y;
            base.OnMouseMove(e);
            MouseMoveEvent?.Invoke(this, new DMSFlexGridEvents_MouseMoveEvent(Button(e.Button), Shift(), e.X, e.Y));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseX = e.X; _mouseY = e.Y;
            base.OnMouseDown(e);
            MouseDownEvent?.Invoke(this, new DMSFlexGridEvents_MouseDownEvent(Button(e.Button), Shift(), e.X, e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _mouseX = e.X; _mouseY = e.Y;
            base.OnMouseUp(e);
            MouseUpEvent?.Invoke(this, new DMSFlexGridEvents_MouseUpEvent(Button(e.Button), Shift(), e.X, e.Y));
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            DblClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            KeyDownEvent?.Invoke(this, new DMSFlexGridEvents_KeyDownEvent((short)e.KeyCode, Shift()));
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            var ev = new DMSFlexGridEvents_KeyPressEvent((short)e.KeyChar);
            KeyPressEvent?.Invoke(this, ev);
            e.KeyChar = (char)ev.keyAscii;
        }
    }

    public class DMSFlexGridEvents_MouseMoveEvent
    {
        public short button; public short shift; public int x; public int y;
        public DMSFlexGridEvents_MouseMoveEvent(short button, short shift, int x, int y) { this.button = button; this.shift = shift; this.x = x; this.y = y; }
    }
    public delegate void DMSFlexGridEvents_MouseMoveEventHandler(object sender, DMSFlexGridEvents_MouseMoveEvent e);

    public class DMSFlexGridEvents_MouseDownEvent
    {
        public short button; public short shift; public int x; public int y;
        public DMSFlexGridEvents_MouseDownEvent(short button, short shift, int x, int y) { this.button = button; this.shift = shift; this.x = x; this.y = y; }
    }
    public delegate void DMSFlexGridEvents_MouseDownEventHandler(object sender, DMSFlexGridEvents_MouseDownEvent e);

    public class DMSFlexGridEvents_MouseUpEvent
    {
        public short button; public short shift; public int x; public int y;
        public DMSFlexGridEvents_MouseUpEvent(short button, short shift, int x, int y) { this.button = button; this.shift = shift; this.x = x; this.y = y; }
    }
    public delegate void DMSFlexGridEvents_MouseUpEventHandler(object sender, DMSFlexGridEvents_MouseUpEvent e);

    public class DMSFlexGridEvents_KeyDownEvent
    {
        public short keyCode; public short shift;
        public DMSFlexGridEvents_KeyDownEvent(short keyCode, short shift) { this.keyCode = keyCode; this.shift = shift; }
    }
    public delegate void DMSFlexGridEvents_KeyDownEventHandler(object sender, DMSFlexGridEvents_KeyDownEvent e);

    public class DMSFlexGridEvents_KeyPressEvent
    {
        public short keyAscii;
        public DMSFlexGridEvents_KeyPressEvent(short keyAscii) { this.keyAscii = keyAscii; }
    }
    public delegate void DMSFlexGridEvents_KeyPressEventHandler(object sender, DMSFlexGridEvents_KeyPressEvent e);
}
