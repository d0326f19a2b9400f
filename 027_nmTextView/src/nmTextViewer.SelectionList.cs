using System;
using System.Text;
using System.Drawing;
using System.Timers;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Color = System.Drawing.Color;

namespace nmTextView
{
    public partial class nmTextViewer : System.Windows.Forms.UserControl, IMessageFilter
    {
#if false // repeat of nmTextViewer.cs
        public enum TextSelectMode
        {
            None = 0,
            Standart = 1,
            Rect = 2
        }

        /// <summary>
        /// One entry per line, each holding its start offset Pos and its length Len within the
        /// whole text.
        /// </summary>
        private nmLineList m_posList = new nmLineList ();

        /// <summary>
        /// Caret and selection anchor, kept both as character positions (X = column, Y = line) and
        /// as pixel positions in document coordinates, without scroll offsets. The selection runs
        /// between m_CaretPosChar and m_SelPosChar. The two R points are pixel corners used only
        /// for rectangular selection.
        /// </summary>
        private Point m_CaretPosChar = new Point (0, 0);
        private Point m_CaretPosPixel = new Point (0, 0);
        private Point m_SelPosChar = new Point (0, 0);
        private Point m_SelPosPixelR = new Point (0, 0);
        private Point m_SelPosPixelR2 = new Point (0, 0);

        private nmTextViewerSelection _selectedElem;

        public nmTextViewer ()
        {
            InitializeComponent ();
            // The filter sees mouse and keyboard messages for the whole application. Dispose
            // removes it; without that the application would keep calling a disposed control.
            Application.AddMessageFilter (this);
        }

        /// <summary>
        /// Resets the caret, selection and highlighted ranges, so that no position refers to the
        /// old text. It must run before a new line list is installed.
        /// </summary>
        void SetLinesChanged ()
        {
            _selectedElem = null;

            m_selectModeLast = m_selectMode = TextSelectMode.None;

            m_CaretPosChar = new Point (0, 0);
            m_CaretPosPixel = new Point (0, 0);
            m_SelPosPixelR = new Point (0, 0);
            m_SelPosPixelR2 = new Point (0, 0);
            m_SelPosChar = new Point (0, 0);

            m_selList  = new nmTextViewerSelectionList ();
            _drawingSelList = new nmTextViewerSelectionList ();

            RecalcClientCharRect (Font);
        }


        public nmLineList Lines
        {
            get
            {
                return m_posList;
            }

            protected set
            {
                SetLinesChanged ();

                m_posList = value;

                if (m_posList.Count > 0)
                {
                    // Maximum lengths are computed only when the list did not bring them.
                    // LinePixelLengthMax sets the range of the horizontal scroll bar.
                    if (m_posList.LineLengthMax == 0 || m_posList.LinePixelLengthMax == 0)
                    {
                        using (Graphics g = pnlText.CreateGraphics ())
                        {
                            m_posList.RecalcLineLenMax (true, g, Font);
                        }
                    }
                }

                // Scroll positions are reset before UpdateScrollOnResize, which clamps Value
                // against the new Maximum.
                scrollV.Value = m_iScrollPosV = 0;
                scrollH.Value = m_iScrollPosH = 0;

                UpdateScrollOnResize (true);
            }
        }

        /// <summary>
        /// Get line and symbol position by total char index
        /// </summary>
        public Point PositionFromTotalCharIndex (int iTotalCharIndex)
        {
            return m_posList.PositionFromTotalCharIndex (iTotalCharIndex);
        }

        public void Select(int iTotalCharStart, int iTotalCharLen, bool bEnsureVisible)
        {
            this.Select(iTotalCharStart, iTotalCharLen, bEnsureVisible, true);
        }

        /// <summary>
        /// Change selection
        /// </summary>
        public void Select (int iTotalCharStart, int iTotalCharLen, bool bEnsureVisible, bool raiseSelectionChangeEvent)
        {
            m_selectModeLast = TextSelectMode.None;

            Point pt = PositionFromTotalCharIndex (iTotalCharStart);

            if (pt.Y < 0)
            {
                return;
            }

            if (pt.X < 0)
            {
                pt.X = m_posList[pt.Y].Len;
            }

            Point ptEnd = PositionFromTotalCharIndex (iTotalCharStart + iTotalCharLen);

            if (ptEnd.Y < 0)
            {
                return;
            }

            if (ptEnd.X < 0)
            {
                ptEnd.X = m_posList[ptEnd.Y].Len;
            }

            m_SelPosChar = ptEnd;
            m_CaretPosChar = pt;

            m_CaretPosPixel = PixelFromCharPos (m_CaretPosChar);

            SetCaretPos(raiseSelectionChangeEvent);

            if (bEnsureVisible)
            {
                ScrollToCaret (false);
            }

            if (iTotalCharLen > 0)
            {
                // Standard mode is set only for a nonempty length. A zero length leaves mode None,
                // which clears the visible selection.
                m_selectModeLast = TextSelectMode.Standart;
            }

            Redraw ();
        }

        /// <summary>
        /// Change selection and scroll it into view
        /// </summary>
        public void Select (int iTotalCharStart, int iTotalCharLen)
        {
            Select (iTotalCharStart, iTotalCharLen, true);
        }

        /// <summary>
        /// Clears selection
        /// </summary>
        public void ClearSelection ()
        {
            if (m_posList.Count == 0)
            {
                return;
            }

            // Collapses the selection onto the caret's absolute offset.
            int pos = m_posList[m_CaretPosChar.Y].Pos + m_CaretPosChar.X;
            Select (pos, 0);
        }

#endif
        public nmTextViewerSelectionList SelectionList
        {
            get { return m_selList; }
        }

        /// <summary>
        /// Removes only the first entry equal to the current element. The current element is
        /// cleared even if no entry matched.
        /// </summary>
        public void RemoveSelectionForSelectedElem ()
        {
            if (_selectedElem == null)
            {
                return;
            }
            for (int i = 0; i < m_selList.Count; ++i)
            {
                if (m_selList[i].Equals (_selectedElem))
                {
                    m_selList.RemoveAt (i);
                    break;
                }
            }
            _selectedElem = null;
        }

        public void RemoveSelectionByArr (nmTextViewerSelection[] arr)
        {
            for (int j = 0; arr != null && j < arr.Length; ++j)
            {
                for (int i = 0; i < m_selList.Count; ++i)
                {
                    if (m_selList[i].Equals (arr[j]))
                    {
                        m_selList.RemoveAt (i);
                        break;
                    }
                }
            }
            _selectedElem = null;
        }

#if false // repeat of nmTextViewer.cs
        /// <summary>
        /// Calculates symbol coordinates by pixel coordinates
        /// </summary>
        public Point PixelToCharPos(ref Point ptPosPixel)
        {
            const int defaultWidth = 1;

            Point ptPos = new Point (-1, -1);

            if (m_posList.Count <= 0)
            {
                return ptPos;
            }

            // Rows come from scrollV.Value, which counts lines. Horizontal scroll is in pixels.
            int iLine = scrollV.Value + ptPosPixel.Y / m_iLineHeight;
            if (iLine < 0 && m_posList.Count > 0)
            {
                iLine = 0;
            }

            if (iLine >= m_posList.Count)
            {
                iLine = m_posList.Count - 1;
            }

            ptPosPixel.Y = iLine * m_iLineHeight;
            ptPos.Y = iLine;

            // Вычисление позиции по оси ОХ
            int iLen = m_posList[ptPos.Y].Len;
            if (iLen == 0)
            {
                ptPosPixel.X = 0;
                ptPos.X = -1;
                return ptPos;
            }

            //calculate current char position
            int iCurPosX = scrollH.Value;

            if (ptPosPixel.X + iCurPosX < 0)
            {
                ptPosPixel.X = 0;
                ptPos.X = 0;
                return ptPos;
            }

            // Invariant: the prefix [0, L) measures iLast pixels and stays at or left of the
            // target x. Each step measures the x characters after L and moves L right or shrinks
            // R. The loop ends once the window is one character wide. For example, with a line of
            // 10 characters it measures 5, then 2 or 3, and so on.
            int L = 0;
            int R = iLen;

            int x = Math.Max ((R - L) / 2, defaultWidth);
            int iLast = 0;

            int xLeftCoord = ptPosPixel.X + scrollH.Value;

            using (System.Drawing.Graphics graphics = pnlText.CreateGraphics())
            {
                IntPtr hDC = graphics.GetHdc();
                // ToHfont creates a new GDI font each call. It must be selected out and deleted
                // below, or each call leaks a GDI handle.
                IntPtr hFnt = this.Font.ToHfont();
                IntPtr hSavedFont = SelectObject(hDC, hFnt);

                while (true)
                {
                    string sub = m_posList.Substring(ptPos.Y, L, x);

                    SizeF szTxt = MeasureString(sub, hDC);
                    int iWidth = (int)Math.Round(szTxt.Width);
                    bool bFinish = R - L == defaultWidth;

                    if (iLast + iWidth > xLeftCoord)
                    {
                        // left

                        R = L + x;

                        if (x == defaultWidth)
                        {
                            bFinish = true;
                        }
                    }
                    else
                    {
                        // right
                        iLast += iWidth;
                        L += x;
                    }

                    x = (R - L) / 2;

                    if (x == 0)
                    {
                        x = defaultWidth;
                    }

                    if (bFinish)
                    {
                        break;
                    }
                }

                if (iLast < 0)
                {
                    iLast = 0;
                }

                ptPosPixel.X = iLast;
                ptPos.X = L;

                SelectObject(hDC, hSavedFont);
                DeleteObject(hFnt);
                graphics.ReleaseHdc(hDC);
            }

            return ptPos;
        }

        private Color m_SelectionForeColor = SystemColors.HighlightText;
        public Color SelectionForeColor
        {
            get { return m_SelectionForeColor; }

            set
            {
                m_SelectionForeColor = value;

                if ( !SelectionIsEmpty && Focused )
                    Redraw ();
            }
        }

        private Color m_SelectionBackColor = SystemColors.Highlight;

        public Color SelectionBackColor
        {
            get { return m_SelectionBackColor; }

            set
            {
                m_SelectionBackColor = value;

                if ( !SelectionIsEmpty && Focused )
                    Redraw ();
            }
        }

        private Color m_SelectionForeColorInactive = SystemColors.InactiveCaptionText;
        public Color SelectionForeColorInactive
        {
            get { return m_SelectionForeColorInactive; }

            set
            {
                m_SelectionForeColorInactive = value;

                if ( !SelectionIsEmpty && !Focused )
                    Redraw ();
            }
        }

        private Color m_SelectionBackColorInactive = SystemColors.InactiveCaption;

        public Color SelectionBackColorInactive
        {
            get { return m_SelectionBackColorInactive; }

            set
            {
                m_SelectionBackColorInactive = value;

                if ( !SelectionIsEmpty && !Focused )
                    Redraw ();
            }
        }

        /// <summary>
        /// Setters check the value against the caret's line only, and always raise
        /// SelectionChanged, even when nothing needed to be redrawn.
        /// </summary>
        public int SelectionCharIndex
        {
            get { return m_SelPosChar.X; }
            set {
                if (m_CaretPosChar.Y < 0 || m_CaretPosChar.Y >= m_posList.Count
                    || m_posList[m_CaretPosChar.Y].Len < value)
                {
                    return;
                }
                m_SelPosChar.X = value;
                if (!SelectionIsEmpty)
                {
                    Redraw ();
                }
                FireSelectionChanged ();
            }
        }

        public int SelectionLineIndex
        {
            get { return m_SelPosChar.Y; }
            set {
                if (value < 0 || value >= m_posList.Count)
                {
                    return;
                }
                m_SelPosChar.Y = value;
                if (!SelectionIsEmpty)
                {
                    Redraw ();
                }
                FireSelectionChanged ();
            }
        }

        /// <summary>
        /// Selection start point
        /// </summary>
        public Point SelectionStart
        {
            get
            {
                if (SelectionIsEmpty)
                {
                    return m_CaretPosChar;
                }
                Point ptSelStart = m_CaretPosChar;
                Point ptSelEnd = m_SelPosChar;
                nmTextViewerSelection.ResetSelectionBounds (ref ptSelStart, ref ptSelEnd, false);

                return ptSelStart;
            }
        }

        /// <summary>
        /// Selection end point
        /// </summary>
        public Point SelectionEnd
        {
            get
            {
                if (SelectionIsEmpty)
                {
                    return m_CaretPosChar;
                }
                Point ptSelStart = m_CaretPosChar;
                Point ptSelEnd = m_SelPosChar;
                nmTextViewerSelection.ResetSelectionBounds (ref ptSelStart, ref ptSelEnd, false);

                return ptSelEnd;
            }
        }

        /// <summary>
        /// Info about Rect selection
        /// </summary>
        public Rectangle getSelectedRect()
        {
            // Column range of a rectangular selection, taken from the pixel corners divided by the
            // width of "W". Y and Height come from the line range, so Height is one less than the
            // number of lines. For example, a selection on lines 3 to 5 has Y = 3 and Height = 2.
            // Returns an empty rectangle outside rect mode.
            if (m_selectModeLast != TextSelectMode.Rect)
            {
                return new Rectangle ();
            }
            
            int iChar = 0;

            { // calculate char width

                using (System.Drawing.Graphics graphics = pnlText.CreateGraphics())
                {
                    IntPtr hDC = graphics.GetHdc();
                    IntPtr hFnt = this.Font.ToHfont();
                    IntPtr hSavedFont = SelectObject(hDC, hFnt);

                    iChar = MeasureString("W", hDC).Width;

                    SelectObject(hDC, hSavedFont);
                    DeleteObject(hFnt);
                    graphics.ReleaseHdc(hDC);
                }
            }

            int iLeft, iRight;
            if (m_SelPosPixelR.X < m_SelPosPixelR2.X)
            {
                iLeft = m_SelPosPixelR.X;
                iRight = m_SelPosPixelR2.X;
            }
            else
            {
                iLeft = m_SelPosPixelR2.X;
                iRight = m_SelPosPixelR.X;
            }

            Point ptCur = m_CaretPosChar;
            Point ptSel = m_SelPosChar;

            nmTextViewerSelection.ResetSelectionBounds (ref ptCur, ref ptSel, false);
            // Assumes a fixed-pitch font; with proportional fonts the columns will not match the
            // drawn highlight.
            ptCur.X = iLeft / iChar;
            ptSel.X = iRight / iChar + 1;

            return new Rectangle(ptCur.X, ptCur.Y, ptSel.X - ptCur.X, ptSel.Y - ptCur.Y);
        }

        /// <summary>
        /// Return selected text in one string
        /// </summary>
        public string SelectedText
        {
            get
            {
                if (Lines.Text == null)
                {
                    return "";
                }

                // rect mode
                if (m_selectModeLast == TextSelectMode.Rect)
                {
                    Rectangle rcSel = getSelectedRect();

                    StringBuilder sb = new StringBuilder ();

                    // Bottom is Y + Height, the last line included, which makes up for the Height
                    // that is one short.
                    for (int i = rcSel.Y; i <= rcSel.Bottom; ++i)
                    {
                        nmLinePos lp = Lines[i];
                        if (lp.Len < rcSel.X)
                        {
                            sb.AppendLine (string.Empty);
                        }
                        else
                        {
                            int iPos = rcSel.X;
                            int iLen = rcSel.Width;
                            if (iPos + iLen > lp.Len)
                            {
                                iLen = lp.Len - iPos;
                            }
                            sb.AppendLine (Lines.Line (i).Substring (iPos, iLen));
                        }
                    }
                    return sb.ToString ();
                }

                // standart mode

                int iStart = SelectedTextStart;
                int iLen2 = SelectedTextLength;

                return Lines.Text.Substring (iStart, iLen2);
            }
        }

        /// <summary>
        /// Return selection start index
        /// </summary>
        public int SelectedTextStart
        {
            get
            {
                if (TextLength == 0)
                {
                    return 0;
                }
                if (SelectionIsEmpty)
                {
                    return m_posList[m_CaretPosChar.Y].Pos + m_CaretPosChar.X;
                }
                Point ptSelStart = SelectionStart;
                return m_posList[ptSelStart.Y].Pos + ptSelStart.X;
            }
        }

        /// <summary>
        /// Return selection length
        /// </summary>
        public int SelectedTextLength
        {
            get
            {
                return CalcSelectedTextLenght();
            }
        }

        /// <summary>
        /// Selected char position (CurrentCharIndex)
        /// </summary>
        public int CurrentCharIndex
        {
            get { return m_CaretPosChar.X; }
            set {
                // Uses <= unlike SelectionCharIndex, so the caret can't be placed on the line-end
                // column through this property.
                if (m_CaretPosChar.Y < 0 || m_CaretPosChar.Y >= m_posList.Count
                    || m_posList[m_CaretPosChar.Y].Len <= value)
                {
                    return;
                }
                m_CaretPosChar.X = value;
                m_CaretPosPixel = PixelFromCharPos (m_CaretPosChar);
                SetCaretPos ();
                if (!SelectionIsEmpty)
                {
                    Redraw ();
                }
            }
        }

        /// <summary>
        /// Selected line position (CurrentLineIndex)
        /// </summary>
        public int CurrentLineIndex
        {
            get { return m_CaretPosChar.Y; }
            set {
                if (value < 0 || value >= m_posList.Count)
                {
                    return;
                }
                m_CaretPosChar.Y = value;
                m_CaretPosPixel = PixelFromCharPos (m_CaretPosChar);
                SetCaretPos ();
                if (!SelectionIsEmpty)
                {
                    Redraw ();
                }
            }
        }

        public bool SelectionIsEmpty
        {
            get
            {
                return m_CaretPosChar.X == m_SelPosChar.X
                    && m_CaretPosChar.Y == m_SelPosChar.Y;
            }
        }

        public nmTextViewerSelection SelectedElem
        {
            get { return _selectedElem; }
        }

        event nmEventHandler_SelectionChanged hSelectionChanged;

        public event nmEventHandler_SelectionChanged SelectionChanged
        {
            add
            {
                hSelectionChanged += value;
            }
            remove
            {
                hSelectionChanged -= value;
            }
        }

        /// <summary>
        /// Keeps _selectedElem as the highlighted range that holds the caret. The current one is
        /// kept while it still holds the caret; otherwise the first range in list order that does
        /// is taken. Returns null if no range holds it.
        /// </summary>
        nmTextViewerSelection CorrectSelectedItem ()
        {
            nmTextViewerSelection oldSelectedItem = _selectedElem, selectedItem = oldSelectedItem;
            if (_selectedElem != null)
            {
                if (!_selectedElem.CheckPosition (m_CaretPosChar))
                {
                    _selectedElem = null;
                    selectedItem = null;
                }
            }

            if (_selectedElem == null)
            {
                for (int i = 0; i < m_selList.Count; i++)
                {
                    nmTextViewerSelection loopItem = m_selList[i];
                    if (loopItem.CheckPosition (m_CaretPosChar))
                    {
                        selectedItem = _selectedElem = loopItem;
                        break;
                    }
                }
            }
            return selectedItem;
        }

        protected void FireSelectionChanged ()
        {
            nmTextViewerSelection oldSelectedItem = _selectedElem;
            nmTextViewerSelection selectedItem = CorrectSelectedItem ();
            if (hSelectionChanged != null)
            {
                Delegate dlgtSelectedChanged = hSelectionChanged;
                object[] @params = new object [] { this, oldSelectedItem, selectedItem };
                // Invoke runs the handlers on the control's UI thread and blocks until they
                // finish. The old element is captured before CorrectSelectedItem changes it.
                Invoke (dlgtSelectedChanged as nmEventHandler_SelectionChanged, @params);
            }
        }

        public event nmEventHandler_MouseGoingThroughElem MouseGoingThroughElem;
        
        void FireMouseGoingThroughElem (int x, int y)
        {
            if (MouseGoingThroughElem == null)
            {
                return;
            }
            Point ptPos = new Point (x, y);
            Point ptCurrent = PixelToCharPos (ref ptPos);
            nmTextViewerSelection selectedItem = null;
            // Checks only the ranges found visible at the last paint, so ranges off screen are
            // never reported.
            for (int i = 0; i < _drawingSelList.Count; i++)
            {
                nmTextViewerSelection candidateSelectedItem = _drawingSelList[i];
                if (candidateSelectedItem.CheckPosition (ptCurrent))
                {
                    selectedItem = candidateSelectedItem;
                    break;
                }
            }
            MouseGoingThroughElem (this, selectedItem);
        }



        public event nmEventHandler_MouseDblClick MouseDblClick;
        
        void FireMouseDblClick ()
        {
            if (MouseDblClick != null)
            {
                MouseDblClick (this, SelectedElem);
            }
        }

        private nmTextViewerSelectionList m_selList = new nmTextViewerSelectionList ();

        /// <summary>
        /// Handle draw request
        /// </summary>
        private void pnlText_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;

            // With no text, DrawLines is never reached, so both panels are cleared by hand.
            if (m_posList.Count == 0)
            {
                using (SolidBrush b = new SolidBrush (BackColor))
                {
                    gr.FillRectangle (b, this.ClientRectangle);
                    using (Graphics gLN = pnlLineNumbers.CreateGraphics ())
                    {
                        Brush lineNumbersBackColorBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
                        gLN.FillRectangle(lineNumbersBackColorBrush, pnlLineNumbers.ClientRectangle);
                    }
                }
                return;
            }

            IntPtr hDC = gr.GetHdc();
            IntPtr hFnt = this.Font.ToHfont();
            IntPtr hSavedFont = SelectObject(hDC, hFnt);

            // Any drawing error is swallowed, so a bad paint can't throw out of the paint message.
            // The font still has to be restored and the HDC released below.
            try
            {
                DrawLines (hDC);
            }
            catch (System.Exception)
            {
            }

            SelectObject(hDC, hSavedFont);
            DeleteObject(hFnt);
            gr.ReleaseHdc(hDC);
        }

        private void nmTextViewer_Load(object sender, EventArgs e)
        {
            // The panels send focus, kill-focus and erase-background messages here. Returning true
            // for erase stops background flicker, because painting covers every pixel.
            pnlText.OnWindowProc = OnWindowProc;
            pnlLineNumbers.OnWindowProc = OnWindowProc;
            RecalcClientCharRect (Font);
            m_bLoaded = true;
        }

        private void nmTextViewer_Enter(object sender, EventArgs e)
        {
            pnlText.Focus ();
        }

        #region Buffer

        private Graphics _gBuffer = null;
        private Bitmap _drawBufferNumbers = null;
        private Bitmap _drawBufferText = null;

        #endregion

        private int m_iLineHeight;

        #region Scrolling

        private int m_iScrollPosV;
        private int m_iScrollPosH;

        #endregion

        private IntPtr _hDc = IntPtr.Zero;

        private TextSelectMode m_selectMode;
        private TextSelectMode m_selectModeLast;

        private bool m_bLoaded;

        public TextSelectMode SelectMode { get { return m_selectModeLast; } }



        #region Temporary drawing variables

        nmTextViewerSelectionList _drawingSelList = new nmTextViewerSelectionList ();

        #endregion

        bool _shown;

        private void nmTextViewer_Resize(object sender, EventArgs e)
        {
            if (m_bLoaded)
            {
                UpdateScrollOnResize (true);
            }
        }

        private void scrollV_Scroll(object sender, ScrollEventArgs e)
        {
            OnScrollV (e.NewValue, true);
        }

        private void scrollH_Scroll(object sender, ScrollEventArgs e)
        {
            OnScrollH (e.NewValue, true);
        }

        private bool OnKeyDown_Up()
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            // A line above exists once Y is at least SmallChange (1). The pixel Y is turned into
            // client coordinates one line higher, and PixelToCharPos picks the column nearest the
            // current X.
            if (m_CaretPosChar.Y >= scrollV.SmallChange)
            {
                SetCaretByClientPixelPos (m_CaretPosPixel.X - m_iScrollPosH,
                            m_CaretPosPixel.Y - ((m_iScrollPosV + scrollV.SmallChange) * m_iLineHeight));
            }
            return true;
        }

        private bool OnKeyDown_Down()
        {
            if (m_posList.Count == 0)
            {
                return true;
            }
            // scrollV.Maximum equals the line count, so Y <= Count - 1 means the last line can
            // still step down. PixelToCharPos clamps a row past the end onto the last line.
            if (m_CaretPosChar.Y <= scrollV.Maximum - scrollV.SmallChange)
            {
                SetCaretByClientPixelPos (m_CaretPosPixel.X - m_iScrollPosH,
                        m_CaretPosPixel.Y - ((m_iScrollPosV - scrollV.SmallChange) * m_iLineHeight));
            }

            return true;
        }

        private bool OnKeyDown_Left(bool bControl)
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            bool bExit = true;

            if (bControl)
            {
                string sLine = m_posList.Line (m_CaretPosChar.Y);
                int a = WordStartPrev (sLine, m_CaretPosChar.X);
                // Ctrl+Left with no word start on the line moves to the end of the previous line.
                if (a >= 0)
                {
                    bExit = false;
                    SetCaretByPos (new Point (a, m_CaretPosChar.Y),
                        new Point (PixelFromNewCharPos (0, a - m_CaretPosChar.X), m_CaretPosPixel.Y), 
                        TextSelectMode.None);
                }
            }
            else if (m_CaretPosPixel.X >= scrollH.SmallChange)
            {
                bExit = false;
                SetCaretByPos (new Point (m_CaretPosChar.X - 1, m_CaretPosChar.Y),
                        new Point (PixelFromNewCharPos (0, -1), m_CaretPosPixel.Y),
                        TextSelectMode.None);
            }

            if (bExit)
            {
                if (m_CaretPosChar.Y > 0)
                {
                    int a = m_posList[m_CaretPosChar.Y - 1].Len;

                    SetCaretByPos (new Point (a, m_CaretPosChar.Y - 1),
                        new Point (PixelFromNewCharPos (-1, a), m_CaretPosPixel.Y - m_iLineHeight),
                        TextSelectMode.None);
                }
            }

            return true;
        }

        private bool OnKeyDown_Right(bool bControl)
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            bool bExit = true;

            if (bControl)
            {
                string sLine = m_posList.Line(m_CaretPosChar.Y);
                int a = WordStartNext (sLine, m_CaretPosChar.X);
                if (a >= 0)
                {
                    bExit = false;
                    SetCaretByPos (new Point (a, m_CaretPosChar.Y),
                            new Point (PixelFromNewCharPos (0, a - m_CaretPosChar.X), m_CaretPosPixel.Y),
                            TextSelectMode.None);
                }
            }
            else if (m_CaretPosPixel.X <= scrollH.Maximum - scrollH.SmallChange)
            {
                if (m_CaretPosChar.X < m_posList[m_CaretPosChar.Y].Len)
                {
                    bExit = false;
                    SetCaretByPos (new Point (m_CaretPosChar.X + 1, m_CaretPosChar.Y),
                            new Point (PixelFromNewCharPos (0, 1), m_CaretPosPixel.Y),
                            TextSelectMode.None);
                }
            }

            if (bExit)
            {
                if (m_CaretPosChar.Y < m_posList.Count - 1)
                {
                    SetCaretByPos (new Point (0, m_CaretPosChar.Y + 1),
                            new Point (0, m_CaretPosPixel.Y + m_iLineHeight), 
                            TextSelectMode.None);
                }
            }

            return true;
        }

        private bool OnKeyDown_Home(bool bControl)
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            if (bControl)
            {
                SetCaretByPos (new Point (0, 0), new Point (0, 0), TextSelectMode.None);
            }
            else
            {
                SetCaretByPos (new Point (0, m_CaretPosChar.Y), new Point (0, m_CaretPosPixel.Y), TextSelectMode.None);
            }
            return true;
        }

        private bool OnKeyDown_End(bool bControl)
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            if (bControl)
            {
                int iLast = m_posList.Count - 1;
                SetCaretByPos (new Point (m_posList[iLast].Len, iLast),
                    new Point (MeasureString(iLast).Width, iLast * m_iLineHeight), 
                    TextSelectMode.None);
            }
            else
            {
                SetCaretByPos (new Point (m_posList[m_CaretPosChar.Y].Len, m_CaretPosChar.Y),
                        new Point (MeasureString(m_CaretPosChar.Y).Width, m_CaretPosPixel.Y), 
                        TextSelectMode.None);
            }
            return true;
        }

        private bool OnKeyDown_PageUp()
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            if (!scrollV.Enabled)
            {
                return OnKeyDown_Home (true);
            }

            if (m_iScrollPosV > scrollV.Minimum)
            {
                {
                    // Moves the view and the caret up by one page. At the top both go to line
                    // Minimum, which is 0.
                    int iPosNewScroll = m_iScrollPosV - scrollV.LargeChange;
                    int iPosNewCaret = m_CaretPosChar.Y - scrollV.LargeChange;
                     if (iPosNewScroll < scrollV.Minimum)
                    {
                        iPosNewScroll = scrollV.Minimum;
                        iPosNewCaret = iPosNewScroll;
                    }
                    int iPosNewChar = iPosNewCaret >= 0 ? Math.Min (m_CaretPosChar.X, m_posList[iPosNewCaret].Len) : m_CaretPosChar.X;
                    SetCaretByPos (new Point (iPosNewChar, iPosNewCaret), 
                        new Point (MeasureString(iPosNewCaret, iPosNewChar).Width, iPosNewCaret * m_iLineHeight),
                         false, false, TextSelectMode.None);
                    if (iPosNewScroll >= scrollV.Minimum && iPosNewScroll <= scrollV.Maximum)
                    {
                        scrollV.Value = iPosNewScroll;
                        OnScrollV (scrollV.Value, true);
                    }
                }
            }
            return true;
        }

        private bool OnKeyDown_PageDown()
        {
            if (m_posList.Count == 0)
            {
                return true;
            }

            if (!scrollV.Enabled)
            {
                return OnKeyDown_End (true);
            }

            if (m_iScrollPosV < scrollV.Maximum)
            {
                {
                    // Keeps the new top from going past Maximum - LargeChange, so the last page
                    // stays full.
                    int iNewPos = m_iScrollPosV + scrollV.LargeChange;
                    if (iNewPos + scrollV.LargeChange > scrollV.Maximum)
                    {
                        iNewPos = scrollV.Maximum - scrollV.LargeChange;
                    }

                    // The caret moves a page down but never above the new top of the view, and
                    // never goes back up.
                    int iNewCaretPos = m_CaretPosChar.Y + scrollV.LargeChange;

                    if (iNewCaretPos + scrollV.LargeChange > scrollV.Maximum || iNewCaretPos < iNewPos)
                    {
                        iNewCaretPos = iNewPos;
                    }

                    if (m_CaretPosChar.Y < iNewCaretPos)
                    {
                        int iNewCharPos = Math.Min (m_CaretPosChar.X, m_posList[iNewCaretPos].Len);
                        SetCaretByPos (new Point (iNewCharPos, iNewCaretPos),
                            new Point (MeasureString(iNewCaretPos, iNewCharPos).Width, iNewCaretPos * m_iLineHeight),
                            false, false, TextSelectMode.None);
                    }
                    if (iNewPos >= scrollV.Minimum && iNewPos <= scrollV.Maximum)
                    {
                        scrollV.Value = iNewPos;
                        OnScrollV (scrollV.Value, true);
                    }
                }
            }
            return true;
        }

        private void pnlText_MouseDown(object sender, MouseEventArgs e)
        {
            pnlText.Focus();
            ResetCaret();
            if (e.Button == MouseButtons.Left)
            {
                SetCaretByClientPixelPos (e.X, e.Y);
                pnlText.Capture = true;
                // Alt held when the mouse button goes down starts a rectangular selection.
                // Otherwise a standard selection starts.
                m_selectModeLast = m_selectMode =
                    (Control.ModifierKeys & Keys.Alt) == Keys.Alt ?
                     TextSelectMode.Rect : TextSelectMode.Standart;
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right-click inside the current selection keeps it, presumably for a context
                // menu. Anywhere else it moves the caret.
                bool bSelected = false;
                if (!SelectionIsEmpty)
                {
                    Point ptPos = new Point (e.X, e.Y);
                    Point ptPosChar = PixelToCharPos (ref ptPos);
                    if (ptPosChar.X >= 0 && ptPosChar.Y >= 0)
                    {
                        int cur = m_posList[ptPosChar.Y].Pos + ptPosChar.X;
                        int selStart = SelectedTextStart;
                        int selFinish = selStart + SelectedTextLength;
                        bSelected = selStart <= cur && selFinish >= cur;
                    }
                }
                if (!bSelected)
                {
                    SetCaretByClientPixelPos (e.X, e.Y);
                }
            }
        }

        #region IMessageFilter Members

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // A double click anywhere inside this control is consumed here and raised as
            // MouseDblClick, so the child panels never see it.
            if ((ulong)m.Msg == WM_LBUTTONDBLCLK)
            {
                if (IsChild (Handle, m.HWnd))
                {
                    FireMouseDblClick ();
                    return true;
                }
            }

            if ((ulong)m.Msg == WM_LBUTTONDOWN || (ulong)m.Msg == WM_LBUTTONUP)
            {
                if (IsChild (Handle, m.HWnd))
                {
                    pnlText.Focus ();
                    ResetCaret ();
                }
            }
            else if ((ulong)m.Msg == WM_MOUSEWHEEL)
            {
                if (IsChild (Handle, m.HWnd))
                {
                    if ( !scrollV.Enabled )
                    {
                        return true;
                    }

                    // One wheel notch (120) scrolls 3 lines. The sign flips so that rolling toward
                    // the user scrolls down. Deltas smaller than 120 round to 0. For example, a
                    // delta of -240 gives +2, that is 6 lines.
                    short shDelta = (short)(-(HIWORD ((int)m.WParam) / WHEEL_DELTA));
                    short shKeyState = LOWORD ((int)m.WParam);
                    int iScrollNewPos = m_iScrollPosV + shDelta * 3;
                    int iCountInRect = CountInClientRect();
                    // Allows scrolling up to 3 lines past the last full page.
                    if (iScrollNewPos > scrollV.Maximum - iCountInRect + 3)
                        iScrollNewPos = scrollV.Maximum - iCountInRect + 3;
                    if (iScrollNewPos < scrollV.Minimum)
                        iScrollNewPos = scrollV.Minimum;
                    scrollV.Value = iScrollNewPos;
                    OnScrollV (scrollV.Value, true);
                    return true;
                }
            }

            else if ((ulong)m.Msg == WM_KEYDOWN)
            {
                if (m.HWnd == pnlText.Handle)
                {
                    // Shift down starts a standard keyboard selection. While it stays set,
                    // SetCaretByPos leaves the anchor in place. Shift up clears it below.
                    if ((int)m.WParam == (int)Keys.ShiftKey && m_selectMode != TextSelectMode.Rect)
                    {
                        m_selectModeLast = m_selectMode = TextSelectMode.Standart;
                    }
                    // Handled keys are consumed so the panel never receives them.
                    if (OnKeyDown ((Keys)(int)m.WParam, CheckKeyState(Keys.ControlKey)))
                    {
                        if (TextSelectMode.Standart == m_selectMode)
                        {
                            Redraw ();
                        }
                        return true;
                    }
                }
            }
            else if ((ulong)m.Msg == WM_KEYUP && m.HWnd == pnlText.Handle)
            {
                if ((int)m.WParam == (int)Keys.ShiftKey && TextSelectMode.Standart == m_selectMode)
                {
                    m_selectMode = TextSelectMode.None;
                    Redraw ();
                }
            }

            return false;
        }

        #endregion

        private Size MeasureString(string s)
        {
            using (Graphics gr = pnlText.CreateGraphics ())
            {
                IntPtr hDC = gr.GetHdc();
                IntPtr hFnt = this.Font.ToHfont();
                IntPtr hSavedFont = SelectObject(hDC, hFnt);

                Size rc = MeasureString(s, hDC);

                SelectObject(hDC, hSavedFont);
                DeleteObject(hFnt);
                gr.ReleaseHdc(hDC);

                return rc;
            }
        }

        private Size MeasureString(int iLineIndex, int iSubLen)
        {
            return MeasureString(m_posList.Substring(iLineIndex, 0, iSubLen));
        }

        private Size MeasureString(int iLine)
        {
            // Length -1 asks nmLineList.Substring for the whole line.
            return MeasureString(iLine, -1);
        }

        /// <summary>
        /// When a background brush is given and expandIfNeed is set, paints from the text's right
        /// edge to the panel edge first, so wiping the rest of the line clears older pixels.
        /// </summary>
        private void DrawString (string s, IntPtr hDc, RECT rc, IntPtr hBrushBackground, bool expandIfNeed = true, bool endOfLine = true)
        {
            if (IntPtr.Zero != hBrushBackground && expandIfNeed)
            {
                int clientRectangleRight = pnlText.ClientRectangle.Right;
                if (clientRectangleRight > rc.Right)
                {
                    RECT fillRect = new RECT(rc.Right < 0 ? 0 : rc.Right, rc.Top, clientRectangleRight, rc.Bottom);
                    FillRect(hDc, ref fillRect, hBrushBackground);
                }
            }

            DrawString (s, hDc, rc, endOfLine);
        }

        private Point PixelFromCharPos (Point ptCharPos)
        {
            Point rc;

            using (System.Drawing.Graphics graphics = pnlText.CreateGraphics())
            {
                IntPtr hDC = graphics.GetHdc();
                IntPtr hFnt = this.Font.ToHfont();
                IntPtr hSavedFont = SelectObject(hDC, hFnt);
                rc = PixelFromCharPos (hDC, ptCharPos.Y, ptCharPos.X);
                SelectObject(hDC, hSavedFont);
                DeleteObject(hFnt);
                graphics.ReleaseHdc(hDC);
            }

            return rc;
        }

        private Point PixelFromCharPos(IntPtr hDc, int iLine, int iChar)
        {
            nmLinePos pos = m_posList[iLine];

            Point ptResult = new Point (iChar == 0 ? 0 : MeasureString(m_posList.Substring(iLine, 0, iChar), hDc).Width,
                                    iLine * m_iLineHeight);

            return ptResult;
        }

        /// <summary>
        /// Draws one line of a rectangular selection. Columns come from the pixel corners divided
        /// by the space width, which assumes a fixed-pitch font. This overwrites selection.Start.X
        /// and End.X.
        /// </summary>
        private void DrawStringSelection2(IntPtr hDc, int iLine, nmTextViewerSelection tvsSelection, IntPtr hBrushBackground)
        {
            try
            {
                nmLinePos pos = m_posList[iLine];

                nmTextViewerSelection selection = tvsSelection;
                SetTextColor(hDc, RGB (selection.ForeColor));
                SetBkColor (hDc, RGB (selection.BackColor));

                int iChar = MeasureString(" ", hDc).Width;

                int iLeft, iRight;
                int additionalWidth;
                if (m_SelPosPixelR.X < m_SelPosPixelR2.X)
                {
                    iLeft  = m_SelPosPixelR.X;
                    iRight = m_SelPosPixelR2.X;
                    // The extra width depends on the direction of the drag, so the highlight
                    // covers the character under the cursor whichever side the drag started from.
                    additionalWidth = 2;
                }
                else
                {
                    iLeft  = m_SelPosPixelR2.X;
                    iRight = m_SelPosPixelR.X;
                    additionalWidth = 1;
                }

                selection.Start.X = iLeft / iChar;
                selection.End.X   = iRight / iChar;

                int iPosStart = selection.Start.X;
                int iPosEnd   = selection.End.X;

                int iSubLen = iPosEnd - iPosStart + 1;
                string s;
                if (iPosStart > pos.Len)
                {
                    s = string.Empty;
                }
                else if (iPosEnd > pos.Len)
                {
                    // The block reaches past the line end, so it takes the rest of the line from
                    // iPosStart.
                    s = m_posList.Substring (iLine, iPosStart);
                }
                else
                {
                    s = m_posList.Substring (iLine, iPosStart, iSubLen);
                }

                int iX = iChar * iPosStart;

                iX -= m_iScrollPosH;

                int width = MeasureString (s, hDc).Width;

                int iY = (iLine - m_iScrollPosV) * m_iLineHeight;

                int iLineLen = MeasureString (m_posList.Substring (iLine, 0), hDc).Width;

                int Xb = iX + ((iRight - iLeft) / iChar + additionalWidth) * iChar;
                RECT rc = new RECT (iX, iY, Xb, iY + m_iLineHeight + 1);

                FillRect (hDc, ref rc, hBrushBackground);

                // The line-end mark is drawn only if the block reaches past the text.
                DrawString (s, hDc, rc, hBrushBackground, false, iLineLen < Xb);
            }
            catch (System.Exception err )
            {
                throw err;
            }
        }

        private RECT DrawStringSelection(IntPtr hDc, int iLine, nmTextViewerSelection tvsSelection, IntPtr hBrushBackground)
        {
            try
            {
                nmLinePos pos = m_posList[iLine];

                nmTextViewerSelection selection = tvsSelection;
                SetTextColor (hDc, RGB (selection.ForeColor));
                SetBkColor (hDc, RGB (selection.BackColor));

                int iPosStart = iLine == selection.Start.Y ? selection.Start.X : 0;
                // An inner line of the selection runs to its last character, Len - 1. The end
                // column is inclusive, which is why InitForDrawingLines subtracts 1 from the
                // exclusive end.
                int iPosEnd = (iLine == selection.End.Y ? selection.End.X : pos.Len - 1);

                int iSubLen = iPosEnd - iPosStart + 1;

                int iX = iPosStart == 0 ? 0 : MeasureString (m_posList.Substring (iLine, 0, iPosStart), hDc).Width;

                iX -= m_iScrollPosH;

                string s = m_posList.Substring(iLine, iPosStart, iSubLen);
                int width = MeasureString (s, hDc).Width;

                int iY = (iLine - m_iScrollPosV)*m_iLineHeight;

                int iLineLen = MeasureString (m_posList.Substring (iLine, 0), hDc).Width;

                int Xb = iX + width;
                RECT rc = new RECT (iX, iY, Xb, iY + m_iLineHeight + 1);

                // The mark is drawn once the selection reaches the line's end.
                DrawString (s, hDc, rc, hBrushBackground, true, iLineLen <= Xb);

                return rc;
            }
            catch (System.Exception err)
            {
                throw err;
            }
        }

        private RECT DrawStringSelection(IntPtr hDc, int iLine, nmTextViewerSelection tvsSelection)
        {
            return DrawStringSelection (hDc, iLine, tvsSelection, IntPtr.Zero);
        }

        private void RecalcClientCharRect(Font fnt)
        {
            using (Graphics graphics = pnlText.CreateGraphics ())
            {
                SizeF szChar = graphics.MeasureString("A", fnt);
                m_iLineHeight = (int) szChar.Height;
            }
        }

        private int CountInClientRect()
        {
            // Partial last line counts, hence +1.
            return (pnlText.ClientRectangle.Height / m_iLineHeight) + 1;
        }

        /// <summary>
        /// Stores the new top line. Negative values are ignored. The caret is repositioned even
        /// without a redraw, because its client Y depends on the scroll position.
        /// </summary>
        private void OnScrollV(int iNewVal, bool bRedraw)
        {
            if (m_iScrollPosV == iNewVal || iNewVal < 0)
            {
                return;
            }
            m_iScrollPosV = iNewVal;

            if (bRedraw)
            {
                Redraw ();
            }

            SetCaretPos ();
        }

        private void OnScrollH(int iNewVal, bool bRedraw)
        {
            if (m_iScrollPosH == iNewVal || iNewVal < 0)
            {
                return;
            }
            m_iScrollPosH = iNewVal;

            if (bRedraw)
            {
                Redraw ();
            }
            SetCaretPos ();
        }

        /// <summary>
        /// Sets Maximum to the content size and enables the bar only when the content exceeds the
        /// client size. Returns the clamped Value, or -1 when Value was left as it was. When
        /// disabled it returns 0, so the view scrolls back to the start.
        /// </summary>
        private int UpdateScrollOnResize(ScrollBar scroll, int iScrollMax, int iClientMax, int iScrollSmallChange, int iScrollLargeChange)
        {
            int iVal = -1;

            scroll.Maximum = iScrollMax;
            int iMaximum = scroll.Maximum - iClientMax;

            scroll.Enabled = iMaximum > 0;
            if (scroll.Enabled)
            {
                scroll.LargeChange = iScrollLargeChange > 0 ? iScrollLargeChange : iScrollSmallChange;
                scroll.SmallChange = iScrollSmallChange;
                if ( scroll.Value > iMaximum )
                    iVal = iMaximum;
            }
            else
            {
                iVal = 0;
            }

            if (iVal >= 0)
                scroll.Value = iVal;

            return iVal;
        }

        private void UpdateScrollOnResize(bool bRedraw)
        {
            Size szTxt = new Size (pnlText.ClientSize.Width, CountInClientRect () );

            // Vertical units are lines, with a page of 2 fewer than the visible count. Horizontal
            // units are pixels, stepping 5 at a time with a page of the full client width.
            OnScrollV (UpdateScrollOnResize (scrollV, m_posList.Count, szTxt.Height, 1, szTxt.Height - 2),
                        false);

            OnScrollH (UpdateScrollOnResize (scrollH, m_posList.LinePixelLengthMax, szTxt.Width, 5, szTxt.Width),
                        false);

            if (bRedraw)
            {
                Redraw ();
            }
        }

        private void SetCaretPos()
        {
            SetCaretPos(true);
        }

        private void SetCaretPos(bool raiseSelectionChangeEvent)
        {
            SetCaretPos(
                        m_CaretPosPixel.X - m_iScrollPosH,
                       (m_CaretPosChar.Y - m_iScrollPosV) * m_iLineHeight
                       );
            if (raiseSelectionChangeEvent)
            {
                FireSelectionChanged();
            }
            else
            {
                CorrectSelectedItem();
            }

        }

        /// <summary>
        /// A Win32 caret belongs to a window and is lost when that window loses focus, so it is
        /// rebuilt here at the current line height.
        /// </summary>
        private void ResetCaret()
        {
            HideCaret (pnlText.Handle);
            DestroyCaret();
            CreateCaretDefault(pnlText.Handle, m_iLineHeight);
            SetCaretPos ();
            ShowCaret(pnlText.Handle);
        }

        /// <summary>
        /// Gets the visible line range (inclusive) and the selection, ordered and clipped to it.
        /// ptSelEnd.X is converted to an inclusive last column, so it can be -1 when the selection
        /// ends at column 0.
        /// </summary>
        private void InitForDrawingLines(out int iTopLine, out int iBottomLine, out Point ptSelStart,
                                            out Point ptSelEnd)
        {
            iTopLine = m_iScrollPosV;
            iBottomLine = iTopLine + CountInClientRect();
            if (iBottomLine >= m_posList.Count)
            {
                iBottomLine = m_posList.Count - 1;
            }

            ptSelStart = m_CaretPosChar;
            ptSelEnd = m_SelPosChar;

            nmTextViewerSelection.ResetSelectionBounds
            (
                ref ptSelStart,
                ref ptSelEnd,
                m_selectModeLast != TextSelectMode.Rect
            );

            if (ptSelStart.Y >= 0)
            {
                if (ptSelStart.X < 0)
                {
                    ptSelStart.X = 0;
                }

                if (ptSelEnd.X < 0)
                {
                    ptSelEnd.X = 0;
                }

                if (ptSelStart.Y < iTopLine && ptSelEnd.Y > iTopLine)
                {
                    ptSelStart.Y = iTopLine;
                    ptSelStart.X = 0;
                }

                // Selection ending below the view is cut at the bottom line.
                if (ptSelEnd.Y > iBottomLine)
                {
                    ptSelEnd.Y = iBottomLine;
                    ptSelEnd.X = 0;
                }

                int x = ptSelEnd.X - 1;
                ptSelEnd.X = x;
            }
        }

        private void DrawLines (IntPtr hDc)
        {
            int iTopLine, iBottomLine;
            Point ptSelStart, ptSelEnd;

            InitForDrawingLines(out iTopLine, out iBottomLine, out ptSelStart, out ptSelEnd);

            _drawingSelList.Clear ();
            for (int i = 0; i < m_selList.Count; ++i)
            {
                nmTextViewerSelection cur = m_selList[i];
                if (iBottomLine >= cur.Start.Y && iTopLine <= cur.End.Y)
                {
                    _drawingSelList.Add (cur);
                }
            }

            Color fore = pnlText.Focused ? this.SelectionForeColor : this.SelectionForeColorInactive;
            Color back = pnlText.Focused ? this.SelectionBackColor : this.SelectionBackColorInactive;
            uint colorForeGround = RGB(ForeColor);
            uint colorBackGround = RGB(BackColor);
            IntPtr hBrushBackground = CreateSolidBrush(colorBackGround);
            IntPtr hBrushSelected = CreateSolidBrush(RGB(back));
            SetTextColor (hDc, colorForeGround);
            SetBkColor (hDc, colorBackGround);

            var lineNumbersBackColorBrush = new SolidBrush(Color.FromArgb(240, 240, 240));

            var lineNumbersForeColor = new SolidBrush(Color.DarkGray);

            // The line numbers are painted into an offscreen bitmap and copied in one step to
            // avoid flicker. The bitmap is rebuilt only when the panel size changes.
            if (_drawBufferNumbers == null ||
                (_drawBufferNumbers.Width != pnlLineNumbers.ClientRectangle.Width
                      || _drawBufferNumbers.Height != pnlLineNumbers.ClientRectangle.Height)
                )
            {
                _drawBufferNumbers = new Bitmap (
                    pnlLineNumbers.ClientRectangle.Width, pnlLineNumbers.ClientRectangle.Height,
                    PixelFormat.Format24bppRgb);
            }

            using (Graphics gLN = pnlLineNumbers.CreateGraphics ())
            {
                using (Graphics gBuffer = Graphics.FromImage (_drawBufferNumbers))
                {
                    gBuffer.FillRectangle(lineNumbersBackColorBrush, pnlLineNumbers.ClientRectangle);

                    for (int i = iTopLine; i <= iBottomLine; ++i)
                    {
                        nmLinePos pos = m_posList[i];

                        // First pass: the whole line in normal colours, with the background filled
                        // to the right edge. The returned rectangle places the line number.
                        RECT rc = DrawStringSelection
                        (
                            hDc,
                            i,
                            new nmTextViewerSelection (new Point (0, i),
                                new Point (pos.Len, i), this.ForeColor, this.BackColor, null),
                            hBrushBackground
                        );

                        gBuffer.DrawString((i + 1).ToString(), this.Font, lineNumbersForeColor, 5, rc.Top);

                        // Highlighted ranges are drawn next, then the user selection on top, so
                        // the user selection wins where they overlap.
                        for (int j = 0; j < _drawingSelList.Count; ++j)
                        {
                            nmTextViewerSelection s = _drawingSelList[j];
                            if (i >= s.Start.Y && i <= s.End.Y)
                            {
                                DrawStringSelection(hDc, i, s);
                            }
                        }

                        if (i >= ptSelStart.Y && i <= ptSelEnd.Y)
                        {
                            if (m_selectModeLast == TextSelectMode.Rect)
                            {
                                if (m_SelPosPixelR.X != m_SelPosPixelR2.X || m_SelPosPixelR.Y != m_SelPosPixelR2.Y)
                                {
                                    DrawStringSelection2(hDc, i,
                                                        new nmTextViewerSelection
                                                            (ptSelStart, ptSelEnd, fore, back, null),
                                                        hBrushSelected);
                                }
                            }
                            else
                            if (m_selectModeLast == TextSelectMode.Standart &&
                                i >= ptSelStart.Y && i <= ptSelEnd.Y)
                            {
                                DrawStringSelection (hDc, i,
                                                    new nmTextViewerSelection (ptSelStart, ptSelEnd, fore, back, null));
                            }
                        }

                        // Selection drawing leaves its colours in the DC, so they are restored for
                        // the next line.
                        SetTextColor (hDc, colorForeGround);
                        SetBkColor (hDc, colorBackGround);
                    }

                    Rectangle r = pnlLineNumbers.ClientRectangle;
                    r.Y = pnlLineNumbers.ClientRectangle.Height - m_iLineHeight + 1;
                    r.Height = m_iLineHeight + 1;
                    using (Brush systemBrush = new SolidBrush (Control.DefaultBackColor))
                    {
                        gBuffer.FillRectangle (systemBrush, r);
                    }
                }

                gLN.DrawImage (_drawBufferNumbers, 0, 0);
            }


            // Only when the last line is visible: clears the area below it, which no line paint
            // covers.
            if (m_posList.Count == iBottomLine + 1)
            {
                nmTextViewer.RECT rcLast = new nmTextViewer.RECT (pnlText.ClientRectangle);
                rcLast.Top = ((iBottomLine - m_iScrollPosV + 1) * m_iLineHeight);
                FillRect(hDc, ref rcLast, hBrushBackground);
            }

            // GDI brushes made by CreateSolidBrush must be deleted, or every paint leaks two
            // handles.
            DeleteObject(hBrushBackground);
            DeleteObject(hBrushSelected);
        }

        private void ScrollToCaret( bool bRedrawIfScroll)
        {
            bool bRedrawV = false;
            bool bRedrawH = false;
            int cx = pnlText.Width;
            int cy = pnlText.Height;

            // Horizontal
            if (m_CaretPosPixel.X < m_iScrollPosH)
            {
                if (m_CaretPosPixel.X != m_iScrollPosH)
                {
                    scrollH.Value = m_CaretPosPixel.X;
                    bRedrawH = true;
                }
            }
            else if (m_CaretPosPixel.X >= m_iScrollPosH + cx)
            {
                // Scrolls so the caret sits SmallChange pixels inside the right edge.
                int posScroll = m_CaretPosPixel.X - cx + scrollH.SmallChange;
                if (posScroll != m_iScrollPosH)
                {
                    scrollH.Value = posScroll;
                    bRedrawH = true;
                }
            }

            // Vertical
            int iCountInRect = CountInClientRect();

            if (m_CaretPosChar.Y < m_iScrollPosV)
            {
                if (m_CaretPosChar.Y != m_iScrollPosV)
                {
                    scrollV.Value = m_CaretPosChar.Y;
                    bRedrawV = true;

                }
            }
            else if ((m_CaretPosChar.Y + 2) * m_iLineHeight > m_iScrollPosV * m_iLineHeight + cy)
            {
                int posScroll =
                         (m_CaretPosChar.Y - iCountInRect + 2);
                {
                    if (posScroll != m_iScrollPosV)
                    {
                        scrollV.Value = posScroll;
                        bRedrawV = true;
                    }
                }

            }

            if (bRedrawH)
            {
                OnScrollH (scrollH.Value, false);
            }
            if (bRedrawV)
            {
                OnScrollV (scrollV.Value, false);
            }

            if (bRedrawIfScroll && (bRedrawH | bRedrawV))
            {
                Redraw ();
            }
        }

        /// <summary>
        /// Length across lines counts each character between the two ordered positions, using
        /// offsets into the whole text.
        /// </summary>
        private int CalcSelectedTextLenght()
        {
            if (SelectionIsEmpty)
            {
                return 0;
            }
            Point ptSelStart = m_CaretPosChar;
            Point ptSelEnd = m_SelPosChar;
            nmTextViewerSelection.ResetSelectionBounds (ref ptSelStart, ref ptSelEnd, false);

            int cur = m_posList[ptSelStart.Y].Pos + ptSelStart.X;
            return m_posList[ptSelEnd.Y].Pos + ptSelEnd.X - cur;
        }

        /// <summary>
        /// Moves the caret. Unless a drag or Shift selection is in progress (m_selectMode != None),
        /// the anchor follows, which collapses the selection. Does nothing for a line &lt; 0 or an
        /// unchanged position.
        /// </summary>
        void SetCaretByPos(Point ptPosChar, Point ptPosPixel, bool bScroll, bool bRedraw, TextSelectMode textSelMode = TextSelectMode.None)
        {
            if (ptPosChar.Y < 0)
            {
                return;
            }

            if (m_CaretPosChar.X == ptPosChar.X && m_CaretPosChar.Y == ptPosChar.Y)
            {
                return;
            }

            bool bReq = bRedraw && (m_SelPosChar.X != m_CaretPosChar.X || m_SelPosChar.Y != m_CaretPosChar.Y);

            m_CaretPosChar = ptPosChar;
            m_CaretPosPixel = ptPosPixel;

            if (m_selectMode == TextSelectMode.None && TextSelectMode.Rect != textSelMode)
            {
                m_SelPosChar = m_CaretPosChar;
                m_SelPosPixelR2 = m_CaretPosPixel;
                if (bReq)
                {
                    Redraw ();
                    bReq = false;
                }
            }

            SetCaretPos ();

            if (bScroll)
            {
                ScrollToCaret (bRedraw);
            }
            else if (bRedraw)
            {
                Redraw ();
            }
        }

        void SetCaretByPos(Point ptPosChar, Point ptPosPixel, TextSelectMode textSelMode = TextSelectMode.None)
        {
            SetCaretByPos (ptPosChar, ptPosPixel, true, true, textSelMode);
        }


        void SetCaretByClientPixelPos(int iX, int iY, TextSelectMode textSelMode = TextSelectMode.None)
        {
            Point ptPos = new Point (iX, iY);
            SetCaretByClientPixelPos (ptPos, textSelMode);
        }

        void SetCaretByClientPixelPos(Point ptPosPixel, TextSelectMode textSelMode = TextSelectMode.None)
        {
            // Records the raw document pixel point as the moving corner of a rectangular
            // selection. Y adds scrollV.Value, which counts lines, so only X is meaningful.
            m_SelPosPixelR = new Point (ptPosPixel.X + scrollH.Value, ptPosPixel.Y + scrollV.Value);

            Point ptPosChar = PixelToCharPos (ref ptPosPixel);
            SetCaretByPos (ptPosChar, ptPosPixel, textSelMode);
        }

        int PixelFromNewCharPos (int iLineDelta, int iSymbolDelta)
        {
            return MeasureString(m_posList.Substring(m_CaretPosChar.Y + iLineDelta, 0, m_CaretPosChar.X + iSymbolDelta)).Width;
        }


        bool CheckKeyState(Keys keyCode)
        {
            return HIBYTE (GetKeyState ((int)keyCode)) != 0;
        }

        Point GetCursorPos ()
        {
            Point p;
            GetCursorPos (out p);
            ScreenToClient (pnlText.Handle, ref p);
            return p;
        }

        /// <summary>
        /// Index of the first non-blank character after a blank run at or after iPos, or the line
        /// length when the scan reaches the end. Returns -1 when iPos is at or past the end.
        /// </summary>
        int WordStartNext (string s, int iPos)
        {
            bool bChar = false;
            bool bSpace = false;
            int iLen = s.Length;

            for (int i = iPos; i < iLen; ++i)
            {
                var ch = s[i];
                if (ch == '\t' || ch == ' ')
                {
                    bChar = false;
                    bSpace = true;
                }
                else
                {
                    bChar = true;
                }
                if (bChar && bSpace)
                {
                    return i;
                }

                if (iLen - 1 == i)
                {
                    return i + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Scans back from iPos and returns one less than the index of the first blank met after a
        /// non-blank character. Returns 0 when it reaches the start, and -1 when iPos is 0.
        /// </summary>
        int WordStartPrev (string s, int iPos)
        {
            if (iPos == 0)
            {
                return -1;
            }

            bool bChar = false;
            bool bSpace = false;
            int iLen = s.Length;

            for (int i = iPos >= iLen ? iLen - 1 : iPos; i >= 0; --i)
            {
                char ch = s[i];
                if (ch == '\t' || ch == ' ')
                {
                    bSpace = true;
                }
                else
                {
                    bSpace = false;
                    bChar = true;
                }

                if (bChar && bSpace)
                {
                    return i - 1;
                }

                if (0 == i)
                {
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// The selection text is put on the clipboard as a plain string. In rect mode each line
        /// ends with a newline.
        /// </summary>
        public void Copy()
        {
            string s = SelectedText;
            if (s == null)
            {
                s = "";
            }
            DataObject data = new DataObject();
            data.SetData(s);
            Clipboard.SetDataObject(data);
        }

        private bool OnKeyDown(Keys keyCode, bool bControl)
        {
            switch (keyCode)
            {
            case Keys.Up:
                return OnKeyDown_Up();
            case Keys.Down:
                return OnKeyDown_Down();
            case Keys.Left:
                return OnKeyDown_Left(bControl);
            case Keys.Right:
                return OnKeyDown_Right(bControl);
            case Keys.Home:
                return OnKeyDown_Home(bControl);
            case Keys.End:
                return OnKeyDown_End(bControl);
            case Keys.PageUp:
                return OnKeyDown_PageUp();
            case Keys.PageDown:
                return OnKeyDown_PageDown();
            case Keys.C:
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    Copy();
                } 
                break;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.RemoveMessageFilter (this);
                if( components != null )
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region External Class Interface

        /// <summary>
        /// The line height is recalculated before the base font changes, so a layout pass triggered
        /// by the change uses the new height.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                RecalcClientCharRect (value);
                base.Font = value;
            }
        }

        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                pnlText.BackColor = value;
                Redraw();
            }
        }

        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                pnlText.ForeColor = value;
                Redraw ();
            }
        }

        public override string Text
        {
            get
            {
                return m_posList.Text;
            }
            set
            {
                string sText = value;

                // Lines are parsed with the panel's Graphics so pixel widths match drawing.
                // Assigning Lines resets the caret, selection and scroll.
                nmLineList posl = new nmLineList ();
                using (Graphics g = pnlText.CreateGraphics ())
                {
                    posl.Parse (sText, g, Font);
                }
                Lines = posl;
            }
        }

        public int TextLength
        {
            get
            {
                return m_posList.TextLength;
            }
        }

        #endregion

        #region Message Handling

        void OnSetFocus()
        {
            pnlText.Focus();
            ResetCaret();

            if (!SelectionIsEmpty)
            {
                Redraw ();
            }
        }

        void OnKillFocus()
        {
            // Ends any drag selection on focus loss, so a later mouse move doesn't keep extending
            // it.
            Capture = false;
            m_selectMode = TextSelectMode.None;
            HideCaret(pnlText.Handle);
            DestroyCaret();

            if (!SelectionIsEmpty)
            {
                Redraw ();
            }
        }

        private bool OnWindowProc(ref Message m)
        {
            switch ((ulong)m.Msg)
            {
            case WM_SETFOCUS:
                OnSetFocus();
                return false;
            case WM_KILLFOCUS:
                OnKillFocus();
                return false;

            case WM_ERASEBKGND:
                return true;
            }

            return false;
        }

        #endregion

        private void Redraw ()
        {
            pnlText.Refresh ();
        }

        #region Timer event

        /// <summary>
        /// Follows the mouse outside the panel while dragging: the timer keeps moving the caret to
        /// the cursor point. The caret is clamped to the nearest line and column, and the view
        /// scrolls to it.
        /// </summary>
        private void OnTimerMouse()
        {
            Point ptStartSel = m_CaretPosChar;

            Point ptCursor = this.GetCursorPos();
            SetCaretByClientPixelPos(ptCursor, TextSelectMode.None);

            if (ptStartSel.X != m_CaretPosChar.X ||
                ptStartSel.Y != m_CaretPosChar.Y)
            {
                Redraw();
            }
        }

        /// <summary>
        /// SynchronizingObject is this control, so Elapsed runs on the UI thread.
        /// </summary>
        private void timerMouse_Elapsed(object sender, ElapsedEventArgs e)
        {
            OnTimerMouse ();
        }

        #endregion

        private void pnlText_MouseMove(object sender, MouseEventArgs e)
        {
            if (pnlText.Capture && e.Button == MouseButtons.Left)
            {
                int iW = pnlText.ClientSize.Width;
                int iH = pnlText.ClientSize.Height;

                // Outside the panel the timer takes over, so the selection keeps extending and
                // scrolling while the mouse is still.
                if( e.X > iW || e.X < 0 || e.Y > iH || e.Y < 0 )
                {
                    if (!timerMouse.Enabled)
                    {
                        timerMouse.Enabled = true;
                    }
                }
                else
                {
                    if (timerMouse.Enabled)
                    {
                        timerMouse.Enabled = false;
                    }

                    OnTimerMouse ();
                    Redraw ();
                }
            }
            FireMouseGoingThroughElem (e.X, e.Y);
        }

        private void pnlText_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                timerMouse.Enabled = false;
                pnlText.Capture = false;
                m_selectMode = TextSelectMode.None;
                Redraw ();
            }
        }

        private void pnlText_VisibleChanged(object sender, System.EventArgs e)
        {
            if (pnlText.Visible)
            {
                _shown = true;
            }
        }
#endif
    }
}
