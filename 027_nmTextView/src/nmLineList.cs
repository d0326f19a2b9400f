using System;
using System.Collections.Generic;
using System.Drawing;

namespace nmTextView {
	/// <summary>
	/// Structure for storing a start position (0-based counting)
	///     and a length (0-based counting)
	/// </summary>
	public struct nmLinePos {
		public int Pos;
		public int Len;
	}

	/// <summary>
	/// Class for containing the text in an array of nmLinePos structures,
	///     which store the start position and the length of substrings of
	///     the text
	/// </summary>
	public class nmLineList {
		internal nmLinePos[] m_arr;
		internal int m_iArrLen;
		internal int m_iLineLengthMax;
		internal int m_iLinePixelLengthMax;
		internal string m_sText;

		public nmLineList() {
		}

		/// <summary>
		/// Constructor parsing a text into lines
		/// </summary>
		/// <param name="sText">text to parse</param>
		public nmLineList(string sText) {
			Parse(sText);
		}

		/// <summary>
		/// Constructor parsing a text into lines
		/// </summary>
		/// <param name="sText">text to parse</param>
		/// <param name="g">Graphics, which may be used for
		///    re-render optimization</param>
		/// <param name="f">font which may be used for
		///    re-render optimization</param>
		public nmLineList(string sText, Graphics g, Font f) {
			Parse(sText, g, f);
		}

		/// <summary>
		/// Creates a copy of this nmLineList
		/// </summary>
		/// <returns>the copy</returns>
		public nmLineList CreateCopy() {
			nmLineList n = new nmLineList();
			// An empty list (new or cleared) has no array to copy.
			if (m_arr != null) {
				n.m_arr = new nmLinePos[m_arr.Length];
				this.m_arr.CopyTo(n.m_arr, 0);
			}
			n.m_iArrLen = this.m_iArrLen;
			n.m_iLineLengthMax = this.m_iLineLengthMax;
			n.m_iLinePixelLengthMax = this.m_iLinePixelLengthMax;
			n.m_sText = this.m_sText;
			return (n);
		}

		/// <summary>
		/// Provides access to the substring data
		/// </summary>
		/// <param name="i">index: line index</param>
		/// <returns>an nmLinePos for the substring with the given index</returns>
		public nmLinePos this[int i] {
			get {
				// Checked against m_iArrLen, not the array length, because the array keeps spare
				// entries beyond Count.
				if (i < 0 || i >= m_iArrLen) {
					throw new IndexOutOfRangeException();
				}
				return (m_arr[i]);
			}
		}

		/// <summary>
		/// Accesses the content of the given line
		/// </summary>
		/// <param name="iLine">0-based index of the line</param>
		/// <returns>the content of the given line</returns>
		public string Line(int iLine) {
			return Substring(iLine, 0);
		}
		
		/// <summary>
		/// Accesses the content of the given line's subrange
		/// </summary>
		/// <param name="iLine">0-based index of the line</param>
		/// <param name="iSubPos">0-based subposition index of the line</param>
		/// <returns>the content of the given line's subrange</returns>
		public string Substring(int iLine, int iSubPos) {
			return (Substring(iLine, iSubPos, -1));
		}

		/// <summary>
		/// Accesses the content of the given line's subrange
		/// </summary>
		/// <param name="iLine">0-based index of the line</param>
		/// <param name="iSubPos">0-based subposition index of the line</param>
		/// <param name="iSubLen">length of the part extracted, -1 is full length</param>
		/// <returns>the content of the given line's subrange</returns>
		public string Substring(int iLine, int iSubPos, int iSubLen, bool multiline=false) {
			nmLinePos p = this[iLine];

			
			// In multiline mode iSubLen is used as given and may run past this line into the break
			// characters and following lines.
			if (!multiline) {
				// A negative length or one beyond the line takes the rest of the line from
				// iSubPos, so Len 5 and iSubPos 2 give 3 characters. If iSubPos is past the line
				// end the length goes negative and "" is returned.
				if (iSubLen < 0 || iSubPos + iSubLen > p.Len) {
					iSubLen = p.Len - iSubPos;
				}
			}
			if (iSubLen < 0) {
				return ("");
			}
			if (iSubPos < 0) {
				return ("");
			}

			return (m_sText.Substring(p.Pos + iSubPos, iSubLen));
		}

		/// <summary>
		/// Clears the text lines
		/// </summary>
		public void Clear() {
			m_sText = null;
			m_iLineLengthMax = 0;
			m_iLinePixelLengthMax = 0;
			m_iArrLen = 0;
			m_arr = null;
		}

		/// <summary>
		/// Gives the amount of lines
		/// </summary>
		public int Count {
			get {
				return (m_iArrLen);
			}
		}

		/// <summary>
		/// Gives line length of the longest line in characters
		/// </summary>
		public int LineLengthMax {
			get {
				return (m_iLineLengthMax);
			}
		}

		/// <summary>
		/// Gives line length of the longest line in pixels
		/// </summary>
		public int LinePixelLengthMax {
			get {
				return (m_iLinePixelLengthMax);
			}
		}

		private void UpdateLineLengthMax(nmLinePos pos, Graphics g, Font f, bool bFast) {
			bool b;
			SizeF size;

			b = (m_iLineLengthMax < pos.Len);
			if (b) {
				m_iLineLengthMax = pos.Len;
			}

			// Without Graphics and font the pixel maximum is not touched, so after Parse it stays
			// 0.
			if (g == null || f == null) {
				return;
			}
			// With bFast a line is measured only when it raises the character maximum, so a line
			// shorter in characters but wider in pixels is left out of the pixel maximum.
			if (b || !bFast) {
				size = g.MeasureString(m_sText.Substring(pos.Pos, pos.Len), f);
				if (m_iLinePixelLengthMax >= size.Width) {
					return;
				}
				m_iLinePixelLengthMax = (int)Math.Round(size.Width);
			}
		}

		/// <summary>
		/// Text of this nmLineList
		/// </summary>
		public string Text {
			get {
				return (m_sText);
			}
		}

		/// <summary>
		/// length of the text node in characters
		/// </summary>
		public int TextLength {
			get {
				if (m_sText != null) {
					return (m_sText.Length);
				} else {
					return (0);
				}
			}
		}

		/// <summary>
		/// Parsing a text into lines
		/// </summary>
		/// <param name="sText">text to parse</param>
		/// <param name="g">Graphics, which may be used for
		///    re-render optimization</param>
		/// <param name="f">font which may be used for
		///    re-render optimization</param>
		/// <param name="bFast">true, if you want to do a parsing
		///     with as fast as possible and without recording line pixel length</param>
		protected void Parse(string sText, Graphics g, Font f, bool bFast) {
			int nStart;
			int i;
			char c;
			int nArrLen;
			int nSize;
			int nNewSize;
			int nDelta;
			int nNewDelta;
			nmLinePos[] arr_new;

			// Null or empty text leaves Count at 0 and Text as given.
			Clear();
			m_sText = sText;
			if (sText != null) {
				nSize = sText.Length;
			} else {
				nSize = 0;
			}
			if (nSize == 0) {
				return;
			}

			nStart = -1;
			bool was_n = true;

			// Initial capacity is one entry per 100 characters, at least 1000, so 500000
			// characters give 5000.
			nArrLen = nSize / 100;
			if (nArrLen < 1000) {
				nArrLen = 1000;
			}
			m_arr = new nmLinePos[nArrLen];
			m_iArrLen = 0;
			m_arr[m_iArrLen].Pos = 0;
			// Runs one step past the last character so that a line ended by the final break is
			// closed at the top of the loop before the loop exits.
			for (i = 0; i <= nSize; i++) {
				// check, if it's time to enlarge array:
				if (nStart >= 0 && !was_n ) {
					m_arr[m_iArrLen].Len = nStart - m_arr[m_iArrLen].Pos;
					UpdateLineLengthMax(m_arr[m_iArrLen], g, f, bFast);
					m_iArrLen++;
					nDelta = m_arr.Length;
					// m_iArrLen was just raised and the next write goes to m_arr[m_iArrLen], so
					// the array must grow before that write. The extra room scales with how early
					// the array filled: 200000 characters start with 2000 entries, and filling at
					// i=50000 gives 200000/50000=4, so nArrLen becomes 8000 and the new array
					// holds 10000.
					if (m_iArrLen >= nDelta) {
						nNewDelta = nSize / i;

						if (nNewDelta > 1) {
							nArrLen *= nNewDelta;
						}
						arr_new = new nmLinePos[m_iArrLen + nArrLen];
						m_arr.CopyTo(arr_new, 0);
						m_arr = arr_new;
						GcCollect();
					}
				}
				if (i == nSize) {
					break;
				}
				was_n = false;
				c = sText[i];
				switch (c) {
					case '\r':
						if (nStart >= 0) {
							m_arr[m_iArrLen].Pos = i;
						}
						nStart = i;
						break;
					case '\n':
						if (nStart >= 0 && nStart == i - 1 && sText[nStart] == '\r') {
							was_n = true;
						} else {
							if (nStart >= 0) {
								m_arr[m_iArrLen].Pos = i;
							}
							nStart = i;
						}
						break;
					default:
						if (nStart >= 0) {
							m_arr[m_iArrLen].Pos = i;
							nStart = -1;
						}
						break;
				}
			}

			// add the remaining LinePos:
			if (nStart >= 0) { // previous position was '\r' or '\n'
				// Text ending in a break gets a final empty line starting at that break, so "ab\n"
				// yields "ab" and "".
				m_arr[m_iArrLen].Pos = nStart;
				m_arr[m_iArrLen].Len = 0;
			} else {
				m_arr[m_iArrLen].Len = nSize - m_arr[m_iArrLen].Pos;
			}
			UpdateLineLengthMax(m_arr[m_iArrLen], g, f, bFast);
			m_iArrLen++;
		}

		/// <summary>
		/// Parsing a text into lines
		/// </summary>
		/// <param name="sText">text to parse</param>
		/// <param name="g">Graphics, which may be used for
		///    re-render optimization</param>
		/// <param name="f">font which may be used for
		///    re-render optimization</param>
		public void Parse(string sText, Graphics g, Font f) {
			Parse(sText, g, f, true);
		}

		/// <summary>
		/// Parsing a text into lines
		/// </summary>
		/// <param name="sText">text to parse</param>
		public void Parse(string sText) {
			Parse(sText, null, null, true);
		}

		/// <summary>
		/// Recalculates the line length maximum (LineLengthMax,
		///   and if desired LinePixelLengthMax)
		/// </summary>
		/// <param name="bFast">recalculate LinePixelLengthMax by first evaluating
		///   if a new LineLengthMax has caused render update</param>
		/// <param name="g">Graphics, which may be used for
		///    re-render optimization</param>
		/// <param name="f">font which may be used for
		///    re-render optimization</param>
		public void RecalcLineLenMax(bool bFast, Graphics g, Font f) {
			int i;

			// Both maxima are reset first because UpdateLineLengthMax only ever raises them.
			m_iLineLengthMax = 0;
			m_iLinePixelLengthMax = 0;
			for (i = 0; i < m_iArrLen; i++) {
				UpdateLineLengthMax(m_arr[i], g, f, bFast);
			}
		}
		
		/// <summary>
		/// Transfers the lines into an array of strings
		/// </summary>
		/// <returns>array of strings containing the lines</returns>
		public string[] ToStringArray() {
			string[] sRet = new string[m_iArrLen];
			int i;

			for (i = 0; i < m_iArrLen; i++) {
				sRet[i] = Line(i);
			}

			return (sRet);
		}

		/// <summary>
		/// Forces a full garbage collection, waiting for pending finalizers.
		/// </summary>
		public static void GcCollect() {
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
		}

		/// <summary>
		/// Gives the line and column of this text, for the given
		///     character index
		/// </summary>
		/// <param name="iTotalCharIndex">character index in the total text</param>
		/// <returns>Y contains the line index and X the column index (in substring),
		///   if valid, or X contains -1 if invalid</returns>
		public System.Drawing.Point PositionFromTotalCharIndex(int iTotalCharIndex) {
			int ll;

			int ub = Count;
			int lb = 0;
			int mp;
			int rest;
			System.Drawing.Point res = new Point(-1, -1);

			ll = this.TextLength;
			if (iTotalCharIndex < 0 || iTotalCharIndex > ll || ll <= 0) {
				return (res);
			}
			for (mp = (ub + lb) / 2 ; ; mp = (ub + lb) / 2) {
				if (iTotalCharIndex < this[mp].Pos) {
					ub = mp;
				} else {
					lb = mp;
				}
				if (ub - lb == 1) {
					res.Y = lb;
					break;
				}
			}
			if (res.Y < 0) {
				res.Y = Count - 1;
			}
			// X stays -1 when the index falls on a line break or the end of the text, while Y
			// still names the line. In "ab\ncd" index 2 gives Y 0 and X -1.
			rest = iTotalCharIndex - this[res.Y].Pos;
			if (rest < this[res.Y].Len) {
				res.X = rest;
			}

			return (res);
		}
	}
}
