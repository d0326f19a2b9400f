namespace nmProjInfo
{
    using nmOptimizerLib;
    using nmShared;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class nmRichEditHelper
    {
        private const int WM_SETREDRAW = 11;
        private const int WM_SHOWWINDOW = 24;
        private const int WM_USER = 0x400;
        private const int CFM_BACKCOLOR = 0x4000000;
        private const int EM_SETCHARFORMAT = 1092;
        private const int SHIFTED = 0x8000;
        private const int VK_SHIFT = 0x10;

        /// <summary>
        /// Binds user32 SendMessage with a CHARFORMAT2 passed by reference, so the structure is
        /// marshalled as a pointer in lParam.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
        protected static extern int SendCharFmtMsg(IntPtr hWnd, int Msg, int wParam, ref CHARFORMAT2 cf2);

        /// <summary>
        /// Returns the key state as a short, whose high bit is set while the key is down.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="GetKeyState", CharSet=CharSet.Auto)]
        protected static extern short GetKeyState(int nVirtKey);

        /// <summary>
        /// Binds SendMessage with a bool wParam, the shape WM_SETREDRAW takes.
        /// </summary>
        [DllImport("user32.dll", EntryPoint="SendMessage", CharSet=CharSet.Auto)]
        protected static extern int SendMsgSetRedraw(IntPtr hWnd, int Msg, bool bRedraw, int lParam);

        public static TemplateLinesCash GetLinesCash(string sFileText)
        {
            // A null text is replaced by an empty one, so a cache is always built and callers
            // never get null.
            if (sFileText == null)
            {
                sFileText = "";
            }
            return new TemplateLinesCash(sFileText);
        }

        public static TemplateLinesCash GetLinesCash(nmTextView.nmTextViewer rfbControl)
        {
            // The viewer's Tag is expected to hold a prepared cache; the cast throws if Tag holds
            // any other type.
            if (rfbControl.Tag != null)
            {
                return (TemplateLinesCash)rfbControl.Tag;
            }
            // The cache built here is not stored back in Tag, so each call on a viewer without a
            // Tag rebuilds it from Lines.
            return new TemplateLinesCash(rfbControl.Lines);
        }

        public static Point PosToLineAndSymbolIndex(TemplateLinesCash LinesCash, int iPos)
        {
            Point point = new Point(0, 0);
            if (LinesCash.Lines.TextLength <= 0)
            {
                return point;
            }
            point.Y = GetLineFromCharIndex(LinesCash, iPos);
            int pos = 0;
            pos = LinesCash.Lines[point.Y].Pos;
            point.X = iPos - pos;
            return point;
        }

        public static Point PosToLineAndSymbolIndex(nmTextView.nmTextViewer rfbControl, int iPos)
        {
            return PosToLineAndSymbolIndex(GetLinesCash(rfbControl), iPos);
        }

        /// <summary>
        /// Returns each line's starting offset rather than its length, counting one separator
        /// character between lines. For example, ["ab","cde","f"] gives [0,3,7]. A null or empty
        /// array gives null.
        /// </summary>
        public static int[] GetLinesLenArray(string[] sBufArr)
        {
            if ((sBufArr == null) || (sBufArr.Length == 0))
            {
                return null;
            }
            int length = sBufArr.Length;
            int[] numArray = new int[length];
            int num3 = 0;
            for (int i = 0; i < length; i++)
            {
                numArray[i] = num3;
                num3 += sBufArr[i].Length + 1;
            }
            return numArray;
        }

        public static int PosFromLineAndSymbolIndex(TemplateLinesCash LinesCash, Point ptLineAndSymbolIndex)
        {
            // A line index past the last line yields -1.
            if (ptLineAndSymbolIndex.Y >= LinesCash.Lines.Count)
            {
                return -1;
            }
            int pos = 0;
            pos = LinesCash.Lines[ptLineAndSymbolIndex.Y].Pos;
            pos += ptLineAndSymbolIndex.X;
            // Only the total text length bounds the result, so an X beyond the line's end gives an
            // offset inside a later line as long as it stays within the text.
            if (pos > LinesCash.Lines.TextLength)
            {
                return -1;
            }
            return pos;
        }

        public static int PosFromLineAndSymbolIndex(nmTextView.nmTextViewer rfbControl, Point ptLineAndSymbolIndex)
        {
            return PosFromLineAndSymbolIndex(GetLinesCash(rfbControl), ptLineAndSymbolIndex);
        }

        /// <summary>
        /// Returns the zero-based field number holding symbol X on line Y. num tracks the end of
        /// each token plus its delimiter, and num2 counts non-empty tokens seen so far, so empty
        /// tokens are not counted as fields. For example, with tokens "ab" and "cd" and X 3, the
        /// first token gives num 3 and fails the check, num2 becomes 1, and the second gives num 6,
        /// where 3 &lt; 5, so it returns 1. An X past every token returns 0.
        /// </summary>
        public static int ColumnFromLineAndSymbolIndex(TemplateLinesCash LinesCash, Point ptLineAndSymnolPos, char[] arrDelimiter)
        {
            int num = 0;
            int num2 = 0;
            foreach (string str in new nmTokens(LinesCash.Lines.Line(ptLineAndSymnolPos.Y), arrDelimiter))
            {
                num += str.Length + 1;
                if (ptLineAndSymnolPos.X < (num - 1))
                {
                    return num2;
                }
                if (str.Length > 0)
                {
                    num2++;
                }
            }
            return 0;
        }

        public static int ColumnFromLineAndSymbolIndex(nmTextView.nmTextViewer rfbControl, Point ptLineAndSymnolPos, char[] arrDelimiter)
        {
            return ColumnFromLineAndSymbolIndex(GetLinesCash(rfbControl), ptLineAndSymnolPos, arrDelimiter);
        }

        /// <summary>
        /// Returns a Point whose X is the field's start symbol on the line and whose Y is a length,
        /// not a line. Both are -1 when the line or field does not exist.
        /// </summary>
        public static Point ColumnToLineAndSymbolIndex(TemplateLinesCash LinesCash, Point ptLineAndColIndex, char[] arrDelimiter, bool trimField)
        {
            Point point = new Point(-1, -1);
            if ((ptLineAndColIndex.Y >= LinesCash.Lines.Count) || (ptLineAndColIndex.Y < 0))
            {
                return point;
            }
            // num is the running offset after each token and its delimiter. num2 is the start of
            // the current token. num4 is the symbol just after the previous non-empty field. num3
            // counts non-empty fields.
            int num = 0;
            int num2 = 0;
            int num3 = 0;
            int num4 = 0;
            foreach (string str in new nmTokens(LinesCash.Lines.Line(ptLineAndColIndex.Y), arrDelimiter))
            {
                int length = str.Length;
                num += length + 1;
                if (length > 0)
                {
                    if (num3 == ptLineAndColIndex.X)
                    {
                        // The start is num4, so any delimiters between the previous field and this
                        // one are included in the span. For example, in "a,,b" with ',', if the
                        // tokens come as "a", "" and "b", field 1 gives X 2 and length (3-2)+1 =
                        // 2, the text ",b". ParamPosGet later strips that leading delimiter.
                        point.X = num4;
                        string str2 = str;
                        if (trimField)
                        {
                            // Only the trimmed field's length is used; the line text itself is not
                            // changed.
                            nmFileParamInfo.TrimFieldIfNeed(trimField, ref str2);
                        }
                        point.Y = (num2 - num4) + str2.Length;
                        return point;
                    }
                    num4 = num2 + length + 1;
                    num3++;
                }
                num2 = num;
            }
            return point;
        }

        public static Point ColumnToLineAndSymbolIndex(nmTextView.nmTextViewer rfbControl, Point ptLineAndColIndex, char[] arrDelimiter, bool trimField)
        {
            return ColumnToLineAndSymbolIndex(GetLinesCash(rfbControl), ptLineAndColIndex, arrDelimiter, trimField);
        }

        public static void ToColor(nmTextView.nmTextViewer rfbControl, Color clrForeColor, Color clrBackColor, int iStartPos, int iLength, object tag)
        {
            TemplateLinesCash linesCash = GetLinesCash(rfbControl);
            // The start may equal TextLength, but the length must be positive. The range is passed
            // as inclusive start and end positions, so the end is start+len-1.
            if (((iStartPos >= 0) && (iStartPos <= linesCash.Lines.TextLength)) && (iLength > 0))
            {
                Point ptPos1 = rfbControl.PositionFromTotalCharIndex(iStartPos);
                Point ptPos2 = rfbControl.PositionFromTotalCharIndex(((iStartPos + iLength) - 1));
                // Each call appends a new entry; nothing here removes earlier entries for the same
                // range.
                rfbControl.SelectionList.Add(new nmTextView.nmTextViewerSelection(ptPos1, ptPos2, clrForeColor, clrBackColor, tag));
            }
        }

        public static void ToColorParam(nmTextView.nmTextViewer rfbControl, nmElemTextPos nmetpParam, bool bSelect, object tag)
        {
            TemplateLinesCash linesCash = GetLinesCash(rfbControl);
            // Unlike ToColor, the start must be strictly below the text length.
            if ((nmetpParam.iSelStart >= 0) && (nmetpParam.iSelStart < linesCash.Lines.TextLength))
            {
                // When bSelect is false the range is repainted in plain text colors, which is how
                // a parameter highlight is turned off.
                ToColor(rfbControl, bSelect ? nmetpParam.clrForeColor : nmMUI.nmMUISupport.clrForeColorText, bSelect ? nmetpParam.clrBackColor : nmMUI.nmMUISupport.clrBackColorText, nmetpParam.iSelStart, nmetpParam.iSelLen, tag);
            }
        }

        /// <summary>
        /// The order of checks sets precedence: an Out parameter gets the Out color even when its
        /// format is String, and a String format wins over In and Transfer.
        /// </summary>
        public static Color ParamForeColor(nmFileParamInfo nmfpi)
        {
            if (nmFileParamType.Out == nmfpi.Type)
            {
                return nmMUI.nmMUISupport.clrForeColorParamOut;
            }
            if (nmFileParamFormatType.String == nmfpi.Format.FormatType)
            {
                return nmMUI.nmMUISupport.clrForeColorParamString;
            }
            if (nmFileParamType.In == nmfpi.Type)
            {
                return nmMUI.nmMUISupport.clrForeColorParamIn;
            }
            if (nmFileParamType.Transfer == nmfpi.Type)
            {
                return nmMUI.nmMUISupport.clrForeColorParamTransfer;
            }
            return nmMUI.nmMUISupport.clrForeColorDefault;
        }

        /// <summary>
        /// Out and In are split by Fixed or Free position. An Out or In parameter with any other
        /// position type falls through to the later checks and may end at the default color.
        /// </summary>
        public static Color ParamBackColor(nmFileParamInfo nmfpi)
        {
            if ((nmFileParamType.Out == nmfpi.Type) && (nmFileParamPosType.Fixed == nmfpi.PosType))
            {
                return nmMUI.nmMUISupport.clrBackColorParamOutFixed;
            }
            if ((nmFileParamType.Out == nmfpi.Type) && (nmFileParamPosType.Free == nmfpi.PosType))
            {
                return nmMUI.nmMUISupport.clrBackColorParamOutFree;
            }
            if (nmFileParamFormatType.String == nmfpi.Format.FormatType)
            {
                return nmMUI.nmMUISupport.clrBackColorParamString;
            }
            if ((nmFileParamType.In == nmfpi.Type) && (nmFileParamPosType.Fixed == nmfpi.PosType))
            {
                return nmMUI.nmMUISupport.clrBackColorParamInFixed;
            }
            if ((nmFileParamType.In == nmfpi.Type) && (nmFileParamPosType.Free == nmfpi.PosType))
            {
                return nmMUI.nmMUISupport.clrBackColorParamInFree;
            }
            if (nmFileParamType.Transfer == nmfpi.Type)
            {
                return nmMUI.nmMUISupport.clrBackColorParamTransfer;
            }
            return nmMUI.nmMUISupport.clrBackColorDefault;
        }

        /// <summary>
        /// Compares inclusive ranges [iStart, iStart+iLen-1]. Two ranges intersect when any
        /// endpoint of one lies inside the other, so [5,9] and [9,12] intersect but [5,9] and
        /// [10,12] do not. The tested object itself, matched by reference, and the entry at
        /// iIgnoreIndex are skipped; -1 skips nothing by index.
        /// </summary>
        public static bool ParamPosIntersectCln(nmElemTextPosCln nmetpParamPosCln, nmElemTextPos nmetpParamPos, int iIgnoreIndex)
        {
            foreach (nmElemTextPos pos in nmetpParamPosCln)
            {
                if (!ReferenceEquals(nmetpParamPos, pos) && (nmetpParamPosCln.IndexOf(pos) != iIgnoreIndex))
                {
                    int num = pos.iStart;
                    int num2 = (pos.iStart + pos.iLen) - 1;
                    int num3 = nmetpParamPos.iStart;
                    int num4 = (nmetpParamPos.iStart + nmetpParamPos.iLen) - 1;
                    if (((num >= num3) && (num <= num4)) || ((num2 >= num3) && (num2 <= num4)) || ((num3 >= num) && (num3 <= num2)) || ((num4 >= num) && (num4 <= num2)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool ParamPosIntersectCln(TemplateLinesCash LinesCash, nmDataFileInfo nmdfi, nmElemTextPos nmetpParamPos, int iIgnoreIndex, bool bRefPoint)
        {
            // iIgnoreIndex applies to the parameter list when bRefPoint is false and to the
            // reference-point list when it is true; the other list is checked in full. Exceptions
            // raised while locating parameters propagate from here.
            bool flag = ParamPosIntersectCln(ParamPosClnGet(LinesCash, nmdfi, true), nmetpParamPos, bRefPoint ? -1 : iIgnoreIndex);
            if (!flag)
            {
                flag = ParamPosIntersectCln(RefPointPosClnGet(LinesCash, nmdfi.RefPoints), nmetpParamPos, bRefPoint ? iIgnoreIndex : -1);
            }
            return flag;
        }

        public static bool ParamPosIntersectCln(nmTextView.nmTextViewer rfbControl, nmDataFileInfo nmdfi, nmElemTextPos nmetpParamPos, int iIgnoreIndex, bool bRefPoint)
        {
            return ParamPosIntersectCln(GetLinesCash(rfbControl), nmdfi, nmetpParamPos, iIgnoreIndex, bRefPoint);
        }

        /// <summary>
        /// Returns the line after the one holding the end of the reference point, which is the line
        /// that parameter line numbers count from, or -1 when the reference point does not occur
        /// in the text.
        /// </summary>
        public static int GetLineIndexFromRefPoint(TemplateLinesCash LinesCash, nmRefPoint rp)
        {
            // rp.Index serves both as the occurrence passed to the text search and as the stored
            // iRefIndex.
            nmElemTextPos pos = RefPointPosGet(LinesCash, rp.Index, rp);
            if (pos == null)
            {
                return -1;
            }
            return (GetLineFromCharIndex(LinesCash, pos.iStart + pos.iLen) + 1);
        }

        public static nmElemTextPos ParamPosGet(TemplateLinesCash LinesCash, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi)
        {
            return ParamPosGet(LinesCash, clnRefPointPos, clnRefPoints, nmfpi, false);
        }

        public static nmElemTextPos ParamPosGet(nmTextView.nmTextViewer rfbControl, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi)
        {
            return ParamPosGet(rfbControl, clnRefPointPos, clnRefPoints, nmfpi, false);
        }

        /// <summary>
        /// Builds the text position of one parameter. It first finds the base line from its
        /// reference point, then adds LineNumber, then applies either a fixed column and width or a
        /// delimited field number. It throws nmException when the reference point, the coordinates
        /// or the final range cannot be resolved. The colors are set first, so every returned
        /// position carries them.
        /// </summary>
        public static nmElemTextPos ParamPosGet(TemplateLinesCash LinesCash, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi, bool bTime)
        {
            nmElemTextPos pos = new nmElemTextPos();
            pos.clrForeColor = ParamForeColor(nmfpi);
            pos.clrBackColor = ParamBackColor(nmfpi);
            // Empty text or a parameter not linked to the file yields a position whose offsets are
            // left at their defaults.
            if (LinesCash.Lines.TextLength <= 0)
            {
                return pos;
            }
            if (nmFileParamLinkType.File != nmfpi.LinkType)
            {
                return pos;
            }
            // A RefPointID of 0 means no reference point; the base line then stays 0, the first
            // line of the text.
            if (nmfpi.RefPointID != 0L)
            {
                pos.iRefIndex = clnRefPoints.IndexOf(clnRefPoints.Item(nmfpi.RefPointID));
            }
            else
            {
                pos.iRefIndex = -1;
            }
            Point point = new Point(0, 0);
            if (pos.iRefIndex >= 0)
            {
                // Looks up the located reference point by its collection index. A reference point
                // that was not found in the text has no entry here and leads to code -3, reported
                // with a 1-based occurrence number.
                nmElemTextPos pos2 = clnRefPointPos.ItemByRef(pos.iRefIndex);
                if ((((pos2 == null) || (pos2.iRefIndex < 0)) || (pos2.iLen < 0)) || (pos2.iStart < 0))
                {
                    nmRefPoint point2 = clnRefPoints.Item(nmfpi.RefPointID);
                    throw new nmShared.nmException(-3, nmMUI.nmMUISupport.csFileTemplateRefPointNotFoundCaption, string.Format(nmMUI.nmMUISupport.csFileTemplateRefPointNotFound, point2.Name, point2.Index + 1)) { RefPoint = point2.Name };
                }
                int charPos = pos2.iStart + pos2.iLen;
                point.X = 0;
                int lineFromCharIndex = GetLineFromCharIndex(LinesCash, pos2.iStart) + 1;
                int num4 = GetLineFromCharIndex(LinesCash, charPos) + 1;
                // When the name starts and ends on the same line, parameter lines count from the
                // line after it.
                if (lineFromCharIndex == num4)
                {
                    point.Y = num4;
                }
                else if (((point.Y >= LinesCash.Lines.Count) || (LinesCash.Lines[point.Y].Len == 0)) || (charPos == LinesCash.Lines[point.Y].Pos))
                {
                    point.Y = lineFromCharIndex;
                }
                else
                {
                    point.Y = num4;
                }
            }
            Point ptLineAndSymbolIndex = new Point(point.X, point.Y);
            ptLineAndSymbolIndex.Y += nmfpi.LineNumber;
            if (nmFileParamPosType.Fixed == nmfpi.PosType)
            {
                bool flag = false;
                // String-format fields are checked only against the whole text length, so they may
                // run past their line; other formats must fit within the line's length.
                if (nmFileParamFormatType.String == nmfpi.Format.FormatType)
                {
                    flag = (((ptLineAndSymbolIndex.Y >= LinesCash.Lines.Count) || (ptLineAndSymbolIndex.Y < 0)) || ((nmfpi.StartColumn + nmfpi.Format.Length) > LinesCash.Text().Length));
                }
                else
                {
                    flag = (((ptLineAndSymbolIndex.Y >= LinesCash.Lines.Count) || (ptLineAndSymbolIndex.Y < 0)) || ((nmfpi.StartColumn + nmfpi.Format.Length) > LinesCash.Lines[ptLineAndSymbolIndex.Y].Len));
                }
                if (flag)
                {
                    string str = string.Format(nmMUI.nmMUISupport.csParamTypeForErrMsg, (nmFileParamType.In == nmfpi.Type) ? nmMUI.nmMUISupport.csParamTypeForErrMsg_Input : ((nmFileParamType.Out == nmfpi.Type) ? nmMUI.nmMUISupport.csParamTypeForErrMsg_Output : nmMUI.nmMUISupport.csParamTypeForErrMsg_Transfer));
                    throw new nmShared.nmException(-8, nmMUI.nmMUISupport.csFileTemplateParamBadCoordCaption, string.Format(nmMUI.nmMUISupport.csFileTemplateParamBadCoord, nmfpi.Name + str));
                }
                // A fixed parameter starts StartColumn symbols into its line and spans exactly
                // Format.Length characters; the selection matches it.
                ptLineAndSymbolIndex.X += nmfpi.StartColumn;
                pos.iSelStart = pos.iStart = PosFromLineAndSymbolIndex(LinesCash, ptLineAndSymbolIndex);
                pos.iSelLen = pos.iLen = nmfpi.Format.Length;
            }
            else if (nmFileParamPosType.Free == nmfpi.PosType)
            {
                // For a free parameter, X temporarily holds the field number, and the call returns
                // the field's start and length in X and Y.
                ptLineAndSymbolIndex.X = nmfpi.FieldNumber;
                Point point4 = ColumnToLineAndSymbolIndex(LinesCash, ptLineAndSymbolIndex, nmfpi.Separator.ToCharArray(), nmfpi.TrimField);
                if ((point4.X < 0) || (point4.Y < 0))
                {
                    string str2 = string.Format(nmMUI.nmMUISupport.csParamTypeForErrMsg, (nmFileParamType.In == nmfpi.Type) ? nmMUI.nmMUISupport.csParamTypeForErrMsg_Input : ((nmFileParamType.Out == nmfpi.Type) ? nmMUI.nmMUISupport.csParamTypeForErrMsg_Output : nmMUI.nmMUISupport.csParamTypeForErrMsg_Transfer));
                    throw new nmShared.nmException(-8, nmMUI.nmMUISupport.csFileTemplateParamBadCoordCaption, string.Format(nmMUI.nmMUISupport.csFileTemplateParamBadCoord, nmfpi.Name + str2));
                }
                ptLineAndSymbolIndex.X = point4.X;
                pos.iStart = PosFromLineAndSymbolIndex(LinesCash, ptLineAndSymbolIndex);
                pos.iLen = point4.Y;
                string str3 = LinesCash.Text().Substring(pos.iStart, pos.iLen);
                // The span returned for the field can begin with the delimiters that precede it,
                // so the selection starts just after the last separator in it. With ",b" at offset
                // L+2, LastIndexOfAny gives 0, so the start becomes L+3 and the length 1. A span
                // with no separator stays unchanged, since -1 plus 1 is 0.
                pos.iSelStart = pos.iStart + str3.LastIndexOfAny(nmfpi.Separator.ToCharArray()) + 1;
                pos.iSelLen = (pos.iLen + pos.iStart) - pos.iSelStart;
                pos.iStart = pos.iSelStart;
                pos.iLen = pos.iSelLen;
            }
            // A -1 from PosFromLineAndSymbolIndex or any other negative value ends up here as code
            // -11, which carries the parameter name.
            if ((((pos.iStart < 0) || (pos.iLen < 0)) || (pos.iSelStart < 0)) || (pos.iSelLen < 0))
            {
                string str4 = string.Format(nmMUI.nmMUISupport.csParamTypeForErrMsg, (nmFileParamType.In == nmfpi.Type) ? nmMUI.nmMUISupport.csParamTypeForErrMsg_Input : ((nmFileParamType.Out == nmfpi.Type) ? nmMUI.nmMUISupport.csParamTypeForErrMsg_Output : nmMUI.nmMUISupport.csParamTypeForErrMsg_Transfer));
                string paramName = nmfpi.Name;
                throw new nmShared.nmException(-11, string.Format(nmMUI.nmMUISupport.csFileTemplateParamNotFound, paramName + str4))
                { 
                    ParamName = paramName, 
                    CaptionText = nmMUI.nmMUISupport.csFileTemplateParamNotFoundCaption 
                };
            }
            return pos;
        }

        public static nmElemTextPos ParamPosGet(nmTextView.nmTextViewer rfbControl, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi, bool bTime)
        {
            return ParamPosGet(GetLinesCash(rfbControl), clnRefPointPos, clnRefPoints, nmfpi, bTime);
        }

        /// <summary>
        /// Null arguments give a blank position instead of an exception.
        /// </summary>
        public static nmElemTextPos ParamPosGet(nmTextView.nmTextViewer rfbControl, nmDataFileInfo nmdfi, nmFileParamInfo nmfpi)
        {
            if (((rfbControl == null) || (nmdfi == null)) || (nmfpi == null))
            {
                return new nmElemTextPos();
            }
            return ParamPosGet(rfbControl, RefPointPosClnGet(rfbControl, nmdfi.RefPoints), nmdfi.RefPoints, nmfpi);
        }

        public static nmElemTextPos ParamPosGet(TemplateLinesCash LinesCash, nmDataFileInfo nmdfi, nmFileParamInfo nmfpi)
        {
            if (((LinesCash == null) || (nmdfi == null)) || (nmfpi == null))
            {
                return new nmElemTextPos();
            }
            // The reference points are located before the parameter, since its base line depends
            // on them.
            nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(LinesCash, nmdfi.RefPoints);
            return ParamPosGet(LinesCash, clnRefPointPos, nmdfi.RefPoints, nmfpi);
        }

        /// <summary>
        /// Reference points are located once and shared by every parameter. With onlyLinkFileType
        /// false, parameters not linked to the file still get a blank entry, so entry i matches
        /// nmdfi.Params[i].
        /// </summary>
        public static nmElemTextPosCln ParamPosClnGet(TemplateLinesCash LinesCash, nmDataFileInfo nmdfi, bool onlyLinkFileType)
        {
            nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(LinesCash, nmdfi.RefPoints);
            nmElemTextPosCln pos2 = new nmElemTextPosCln();
            foreach (nmFileParamInfo nmfpi in nmdfi.Params)
            {
                if (!onlyLinkFileType || (nmFileParamLinkType.File == nmfpi.LinkType))
                {
                    pos2.Add(ParamPosGet(LinesCash, clnRefPointPos, nmdfi.RefPoints, nmfpi));
                }
            }
            return pos2;
        }

        public static nmElemTextPosCln ParamPosClnGet(nmTextView.nmTextViewer rfbControl, nmDataFileInfo nmdfi, bool onlyLinkFileType)
        {
            return ParamPosClnGet(GetLinesCash(rfbControl), nmdfi, onlyLinkFileType);
        }

        public static void ToColorParams(nmTextView.nmTextViewer rfbControl, nmDataFileInfo nmdfi, bool bSelect)
        {
            if (((nmdfi != null) && (nmdfi.Params != null)) && (nmdfi.Params.Count != 0))
            {
                // false is passed so the indexes stay aligned with nmdfi.Params, which the loop
                // below relies on.
                nmElemTextPosCln clnParamPos = ParamPosClnGet(rfbControl, nmdfi, false);
                for (int i = 0; i < clnParamPos.Count; i++)
                {
                    nmElemTextPos nmetpParam = clnParamPos.Item(i);
                    nmFileParamInfo nmfpi = nmdfi.Params[i];
                    if (nmFileParamLinkType.File == nmfpi.LinkType)
                    {
                        // The parameter info becomes the selection's tag, so a selection can be
                        // traced back to its parameter.
                        ToColorParam(rfbControl, nmetpParam, bSelect, nmfpi);
                    }
                }
            }
        }

        public static nmElemTextPos RefPointPosGet(TemplateLinesCash LinesCash, int iRefIndex, nmRefPoint nmrpRefPoint)
        {
            int length = nmrpRefPoint.Name.Length;
            // The cache's lookup gives the start of the given occurrence of the name in the text.
            // A negative result or one past the text end means it was not found, and null is
            // returned.
            int refPointPos = LinesCash.RefPointsCashe.GetRefPointPos(LinesCash.Text(), nmrpRefPoint.Name, nmrpRefPoint.Index);
            if ((refPointPos < 0) || (refPointPos > LinesCash.Lines.TextLength))
            {
                return null;
            }
            return new nmElemTextPos { 
                iRefIndex = iRefIndex, iStart = refPointPos, iLen = length, iSelStart = refPointPos, iSelLen = length, clrForeColor = nmMUI.nmMUISupport.clrForeColorRefPoint, clrBackColor = nmMUI.nmMUISupport.clrBackColorRefPoint
             };
        }

        public static nmElemTextPos RefPointPosGet(nmTextView.nmTextViewer rfbControl, int iRefIndex, nmRefPoint nmrpRefPoint)
        {
            return RefPointPosGet(GetLinesCash(rfbControl), iRefIndex, nmrpRefPoint);
        }

        public static nmElemTextPosCln RefPointPosClnGet(TemplateLinesCash LinesCash, nmRefPointCln nmrpRefPoints)
        {
            nmElemTextPosCln pos = new nmElemTextPosCln();
            // Reference points not found in the text are left out, so the result can be shorter
            // than nmrpRefPoints. Entries are matched by iRefIndex, as ItemByRef does, not by list
            // position.
            for (int i = 0; i < nmrpRefPoints.Count; i++)
            {
                nmElemTextPos nmetpParam = RefPointPosGet(LinesCash, i, nmrpRefPoints.Item(i));
                if (nmetpParam != null)
                {
                    pos.Add(nmetpParam);
                }
            }
            return pos;
        }

        public static nmElemTextPosCln RefPointPosClnGet(nmTextView.nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints)
        {
            return RefPointPosClnGet(GetLinesCash(rfbControl), nmrpRefPoints);
        }

        public static void ToColorRefPoint(nmTextView.nmTextViewer rfbControl, nmRefPoint nmrpRefPoint, bool bSelect)
        {
            int length = nmrpRefPoint.Name.Length;
            TemplateLinesCash linesCash = GetLinesCash(rfbControl);
            int refPointPos = linesCash.RefPointsCashe.GetRefPointPos(linesCash.Text(), nmrpRefPoint.Name, nmrpRefPoint.Index);
            // The start must lie strictly inside the text; the reference point object becomes the
            // selection's tag.
            if ((refPointPos >= 0) && (refPointPos < linesCash.Lines.TextLength))
            {
                ToColor(rfbControl, bSelect ? nmMUI.nmMUISupport.clrForeColorRefPoint : nmMUI.nmMUISupport.clrForeColorText, bSelect ? nmMUI.nmMUISupport.clrBackColorRefPoint : nmMUI.nmMUISupport.clrBackColorText, refPointPos, length, nmrpRefPoint);
            }
        }

        public static void ToColorRefPointsIntersected(nmTextView.nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints, nmRefPoint nmrp, bool bSelect)
        {
            if (nmrpRefPoints != null)
            {
                if (nmrp != null)
                {
                    TemplateLinesCash linesCash = GetLinesCash(rfbControl);
                    nmRefPointCln pointCln = new nmRefPointCln();
                    string sFileText = linesCash.Text();
                    int num = linesCash.RefPointsCashe.GetRefPointPos(sFileText, nmrp.Name, nmrp.Index);
                    // The end is start plus name length and is compared inclusively, so two names
                    // that merely touch count as intersecting. For example, a name at 10 with
                    // length 4 spans [10,14] and catches another starting at 14. The given point
                    // matches itself when it is in the collection.
                    int num2 = num + nmrp.Name.Length;
                    foreach (nmRefPoint point2 in nmrpRefPoints)
                    {
                        int num3 = linesCash.RefPointsCashe.GetRefPointPos(sFileText, point2.Name, point2.Index);
                        int num4 = num3 + point2.Name.Length;
                        if (((num3 >= num) && (num3 <= num2)) || ((num4 >= num) && (num4 <= num2)) || ((num >= num3) && (num <= num4)) || ((num2 >= num3) && (num2 <= num4)))
                        {
                            pointCln.Add(point2);
                        }
                    }
                    if (pointCln.Count != 0)
                    {
                        // Only the intersecting reference points are repainted, with the given
                        // selection state.
                        ToColorRefPoints(rfbControl, pointCln, bSelect, false);
                    }
                }
            }
        }

        public static void ToColorRefPoints(nmTextView.nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints, bool bSelect)
        {
            ToColorRefPoints(rfbControl, nmrpRefPoints, bSelect, true);
        }

        public static void ToColorRefPoints(nmTextView.nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints, bool bSelect, bool bHideSelection)
        {
            // A null or empty collection paints nothing; otherwise each reference point is painted
            // on its own through ToColorRefPoint.
            if ((nmrpRefPoints != null) && (nmrpRefPoints.Count != 0))
            {
                foreach (nmRefPoint point in nmrpRefPoints)
                {
                    ToColorRefPoint(rfbControl, point, bSelect);
                }
            }
        }

        /// <summary>
        /// Meant to be called with false before a batch of coloring and with true after it.
        /// </summary>
        public static void SetRedraw(nmTextView.nmTextViewer rfbControl, bool bRedraw)
        {
            nmWin32.SetRedraw(rfbControl, bRedraw);
            if (bRedraw)
            {
                // Turning redraw back on does not repaint by itself, so Refresh shows the changes
                // made while it was off.
                rfbControl.Refresh();
            }
        }

        public static int TextLineCount(string sText)
        {
            // Null or empty text counts as one line.
            if ((sText == null) || (sText.Length <= 0))
            {
                return 1;
            }
            int index = -1;
            int num2 = 1;
            while (true)
            {
                // Every '\r' and every '\n' counts as a break on its own, so "a\r\nb" gives 3: the
                // '\r' at 1 makes 2, the '\n' at 2 makes 3, and no more are found.
                index = sText.IndexOfAny(new char[] { '\n', '\r' }, index + 1);
                if (index < 0)
                {
                    return num2;
                }
                num2++;
            }
        }

        public static int TextLineCount(nmTextView.nmTextViewer rfbControl, int iStart, int iLen)
        {
            TemplateLinesCash linesCash = GetLinesCash(rfbControl);
            // A range outside the text gives -1.
            if ((((rfbControl == null) || (iStart < 0)) || (iLen < 0)) || ((iStart + iLen) > linesCash.Lines.TextLength))
            {
                return -1;
            }
            return TextLineCount(linesCash.Text().Substring(iStart, iLen));
        }

        public static bool TextIsOneLine(nmTextView.nmTextViewer rfbControl, int iStart, int iLen)
        {
            // True only when the range contains no CR or LF; an invalid range gives -1 and so
            // false.
            return (1 == TextLineCount(rfbControl, iStart, iLen));
        }

        public static int GetLineFromCharIndex(TemplateLinesCash LinesCash, int iCharPos)
        {
            // Only the line (Y) of the cache's position mapping is used.
            return LinesCash.Lines.PositionFromTotalCharIndex(iCharPos).Y;
        }

        public static int GetLineFromCharIndex(nmTextView.nmTextViewer rfbControl, int iCharPos)
        {
            return GetLineFromCharIndex(GetLinesCash(rfbControl), iCharPos);
        }

        public static string GetSubstring(TemplateLinesCash LinesCash, int iStart, int iLen)
        {
            Point point = PosToLineAndSymbolIndex(LinesCash, iStart);
            if ((point.X < 0) || (point.Y < 0))
            {
                return null;
            }
            // Reads through the cache's line list from the start line and column.
            return LinesCash.Lines.Substring(point.Y, point.X, iLen);
        }

        public static string GetSubstring(nmTextView.nmTextViewer rfbControl, int iStart, int iLen)
        {
            // Reads the text by selecting it, so the viewer's current selection is moved to this
            // range as a side effect.
            rfbControl.Select(iStart, iLen);
            return rfbControl.SelectedText;
        }

        /// <summary>
        /// Finds how many digits follow the decimal divider in a sample value. Integer and any
        /// format without a case here give 0.
        /// </summary>
        public static int PrecisionLenAutoDetect(nmFileParamFormatType FormatType, string sText, char divider)
        {
            switch (FormatType)
            {
                case nmFileParamFormatType.Integer:
                    return 0;

                case nmFileParamFormatType.Float:
                {
                    int num = 0;
                    // Counts characters from the end back to the last divider. For example,
                    // "12.345" with '.' gives 3, and text with no divider gives 0.
                    for (int i = sText.Length - 1; i >= 0; i--)
                    {
                        if (sText[i] == divider)
                        {
                            return num;
                        }
                        num++;
                    }
                    return 0;
                }
                case nmFileParamFormatType.Exponential:
                {
                    int num3 = 0;
                    // The mantissa ends at the first 'E' in either case. A missing 'E', or one at
                    // index 0, gives 0.
                    int index = sText.ToUpper().IndexOf("E");
                    if (index <= 0)
                    {
                        return 0;
                    }
                    // Counts characters between the divider and the 'E'. For example, "1.25E+3"
                    // has 'E' at 4, and "5" and "2" are counted before '.' is reached, giving 2.
                    for (int j = index - 1; j >= 0; j--)
                    {
                        if (sText[j] == divider)
                        {
                            return num3;
                        }
                        num3++;
                    }
                    return 0;
                }
            }
            return 0;
        }
    }
}
