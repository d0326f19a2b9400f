/*
 * Maps between absolute character offsets in a template text and line/symbol or line/field
 * coordinates. It finds reference-point markers, parameters and arrays in that text and adds
 * colored selection elements to an nmTextViewer. Most methods come in pairs: the TemplateLinesCash
 * overload does the work, and the nmTextViewer overload first gets a cache through GetLinesCash.
 * Positions are built in layers: reference-point positions come first, parameters and arrays are
 * then placed relative to the line after their reference point, and the ToColor methods turn those
 * positions into nmTextViewerSelection entries tagged with the owning object. When a parameter or
 * array cannot be placed, the code throws nmException with code -3, -8 or -11.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using nmMUI;
using nmShared;
using nmSharedConst;
using nmTextView;

namespace nmProjInfo;

public class nmRichEditHelper
{
	private const int WM_SETREDRAW = 11;

	private const int WM_SHOWWINDOW = 24;

	private const int WM_USER = 1024;

	private const int CFM_BACKCOLOR = 67108864;

	private const int EM_SETCHARFORMAT = 1092;

	private const int SHIFTED = 32768;

	private const int VK_SHIFT = 16;

	/// <summary>
	/// Binds user32 SendMessage with a CHARFORMAT2 passed by reference, the form that
	/// EM_SETCHARFORMAT takes.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
	protected static extern int SendCharFmtMsg(IntPtr hWnd, int Msg, int wParam, ref CHARFORMAT2 cf2);

	[DllImport("user32.dll", EntryPoint = "GetKeyState", CharSet = CharSet.Auto)]
	protected static extern short GetKeyState(int nVirtKey);

	/// <summary>
	/// A second SendMessage binding whose wParam is a bool, matching the on/off flag of
	/// WM_SETREDRAW.
	/// </summary>
	[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
	protected static extern int SendMsgSetRedraw(IntPtr hWnd, int Msg, bool bRedraw, int lParam);

	public static TemplateLinesCash GetLinesCash(string sFileText)
	{
		// A null text is replaced by an empty string, so callers always get a usable cache.
		if (sFileText == null)
		{
			sFileText = "";
		}
		return new TemplateLinesCash(sFileText);
	}

	public static TemplateLinesCash GetLinesCash(nmTextViewer rfbControl)
	{
		// A cache stored in the viewer's Tag is reused, and its contents are not checked against
		// the viewer's current Lines. When Tag is set it must hold a TemplateLinesCash, or the
		// cast throws.
		if (rfbControl.Tag != null)
		{
			return (TemplateLinesCash)rfbControl.Tag;
		}
		return new TemplateLinesCash(rfbControl.Lines);
	}

	public static Point PosToLineAndSymbolIndex(TemplateLinesCash LinesCash, int iPos)
	{
		Point result = new Point(0, 0);
		// On an empty text every offset maps to (0,0) without a line lookup.
		if (LinesCash.Lines.TextLength <= 0)
		{
			return result;
		}
		result.Y = GetLineFromCharIndex(LinesCash, iPos);
		int num = 0;
		num = LinesCash.Lines[result.Y].Pos;
		result.X = iPos - num;
		return result;
	}

	public static Point PosToLineAndSymbolIndex(nmTextViewer rfbControl, int iPos)
	{
		return PosToLineAndSymbolIndex(GetLinesCash(rfbControl), iPos);
	}

	/// <summary>
	/// Returns the start offset of each line, counting one separator character after each line;
	/// {"ab","cde","f"} gives {0,3,7}. Returns null for a null or empty array.
	/// </summary>
	public static int[] GetLinesLenArray(string[] sBufArr)
	{
		if (sBufArr == null || sBufArr.Length == 0)
		{
			return null;
		}
		int lineCount = sBufArr.Length;
		int[] array = new int[lineCount];
		int lineStart = 0;
		for (int i = 0; i < lineCount; i++)
		{
			array[i] = lineStart;
			lineStart += sBufArr[i].Length + 1;
		}
		return array;
	}

	public static int PosFromLineAndSymbolIndex(TemplateLinesCash LinesCash, Point ptLineAndSymbolIndex)
	{
		// Only the upper bound of the line is checked; X is not checked against that line's
		// length, so a large X can land on a later line.
		if (ptLineAndSymbolIndex.Y >= LinesCash.Lines.Count)
		{
			return -1;
		}
		int num = 0;
		num = LinesCash.Lines[ptLineAndSymbolIndex.Y].Pos;
		num += ptLineAndSymbolIndex.X;
		// A position equal to TextLength is still accepted, so the caller can address the end of
		// the text.
		if (num > LinesCash.Lines.TextLength)
		{
			return -1;
		}
		return num;
	}

	public static int PosFromLineAndSymbolIndex(nmTextViewer rfbControl, Point ptLineAndSymbolIndex)
	{
		return PosFromLineAndSymbolIndex(GetLinesCash(rfbControl), ptLineAndSymbolIndex);
	}

	/// <summary>
	/// Walks the tokens of line Y and returns the number of non-empty tokens before the one that
	/// holds X. Each token is counted as followed by one delimiter, so a delimiter belongs to the
	/// next column: with tokens "ab","cd", X=1 gives 0 and X=2 gives 1.
	/// </summary>
	public static int ColumnFromLineAndSymbolIndex(TemplateLinesCash LinesCash, Point ptLineAndSymnolPos, char[] arrDelimiter)
	{
		int tokenEnd = 0;
		int column = 0;
		foreach (string item in new nmTokens(LinesCash.Lines.Line(ptLineAndSymnolPos.Y), arrDelimiter))
		{
			tokenEnd += item.Length + 1;
			if (ptLineAndSymnolPos.X < tokenEnd - 1)
			{
				return column;
			}
			// Empty tokens between adjacent delimiters do not advance the column number.
			if (item.Length > 0)
			{
				column++;
			}
		}
		// An X past the last token also gives column 0, the same value as a hit in the first
		// column.
		return 0;
	}

	public static int ColumnFromLineAndSymbolIndex(nmTextViewer rfbControl, Point ptLineAndSymnolPos, char[] arrDelimiter)
	{
		return ColumnFromLineAndSymbolIndex(GetLinesCash(rfbControl), ptLineAndSymnolPos, arrDelimiter);
	}

	/// <summary>
	/// Returns a span, not a point: X is the start offset within the line and Y is the length. The
	/// result is (-1,-1) when the line is out of range or the line has too few non-empty fields.
	/// </summary>
	public static Point ColumnToLineAndSymbolIndex(TemplateLinesCash LinesCash, Point ptLineAndColIndex, char[] arrDelimiter, bool trimField)
	{
		Point result = new Point(-1, -1);
		if (ptLineAndColIndex.Y >= LinesCash.Lines.Count || ptLineAndColIndex.Y < 0)
		{
			return result;
		}
		int tokenEnd = 0;
		int tokenStart = 0;
		int column = 0;
		// spanStart is the offset just after the delimiter that follows the previous non-empty
		// field. The returned span therefore also covers any empty fields and extra delimiters
		// that come before the requested field.
		int spanStart = 0;
		foreach (string token in new nmTokens(LinesCash.Lines.Line(ptLineAndColIndex.Y), arrDelimiter))
		{
			int length = token.Length;
			tokenEnd += length + 1;
			if (length > 0)
			{
				if (column == ptLineAndColIndex.X)
				{
					result.X = spanStart;
					string field = token;
					if (trimField)
					{
						// Trimming may shorten the field; only the length shrinks, and the span
						// start stays where it was.
						nmFileParamInfo.TrimFieldIfNeed(trimField, ref field);
					}
					// The length runs from spanStart to the end of the field. For "ab;;cd" with
					// tokens "ab","","cd", column 1 gives X=3 and Y=4-3+2=3, the text ";cd";
					// ParamPosGet later trims the leading separator.
					result.Y = tokenStart - spanStart + field.Length;
					return result;
				}
				spanStart = tokenStart + length + 1;
				column++;
			}
			tokenStart = tokenEnd;
		}
		return result;
	}

	public static Point ColumnToLineAndSymbolIndex(nmTextViewer rfbControl, Point ptLineAndColIndex, char[] arrDelimiter, bool trimField)
	{
		return ColumnToLineAndSymbolIndex(GetLinesCash(rfbControl), ptLineAndColIndex, arrDelimiter, trimField);
	}

	public static void ToColor(nmTextViewer rfbControl, Color clrForeColor, Color clrBackColor, int iStartPos, int iLength, object tag)
	{
		TemplateLinesCash linesCash = GetLinesCash(rfbControl);
		// The cache is used only for this range check; an invalid start or a non-positive length
		// adds nothing.
		if (iStartPos < 0 || iStartPos > linesCash.Lines.TextLength || iLength <= 0)
		{
			return;
		}
		Point startPoint = rfbControl.PositionFromTotalCharIndex(iStartPos);
		// The end point is inclusive, the last character of the range, which is why 1 is
		// subtracted.
		Point endPoint = rfbControl.PositionFromTotalCharIndex(iStartPos + iLength - 1);
		// Only appends; this method never removes earlier elements, so repeated calls stack up
		// unless the caller runs RemoveElems by tag first.
		rfbControl.ElemList.Add(new nmTextViewerSelection(startPoint, endPoint, clrForeColor, clrBackColor, tag));
	}

	/// <summary>
	/// Returns the index of the first element whose inclusive range [iStart, iStart+iLen-1]
	/// overlaps elemPos, or -1. The element elemPos itself and the element at ignoreIndex are both
	/// skipped.
	/// </summary>
	public static int ElemPosIntersectCln(nmElemTextPosCln elemPosCln, nmElemTextPos elemPos, int ignoreIndex)
	{
		for (int i = 0; i < elemPosCln.Count; i++)
		{
			nmElemTextPos nmElemTextPos = elemPosCln.Item(i);
			if (elemPos != nmElemTextPos && elemPosCln.IndexOf(nmElemTextPos) != ignoreIndex)
			{
				int iStart = nmElemTextPos.iStart;
				int iEnd = nmElemTextPos.iStart + nmElemTextPos.iLen - 1;
				int iStart2 = elemPos.iStart;
				int iEnd2 = elemPos.iStart + elemPos.iLen - 1;
				// The four tests cover every overlap case: [5,9] and [9,12] overlap at 9, but
				// [5,9] and [10,12] do not.
				if ((iStart >= iStart2 && iStart <= iEnd2) || (iEnd >= iStart2 && iEnd <= iEnd2) || (iStart2 >= iStart && iStart2 <= iEnd) || (iEnd2 >= iStart && iEnd2 <= iEnd))
				{
					return i;
				}
			}
		}
		return -1;
	}

	public static void ToColorElem(nmTextViewer textViewer, nmElemTextPos elemPos, bool select, object tag)
	{
		SharedLog.AddToLogAssertIf("nmRichEditHelper.ToColorElem. null != textViewer && null != elemPos", null == textViewer || null == elemPos);
		if (null == textViewer || null == elemPos)
		{
			return;
		}
		TemplateLinesCash linesCash = GetLinesCash(textViewer);
		// The start is checked even when fragments exist, so an element whose iSelStart lies
		// outside the text is not drawn at all.
		if (elemPos.iSelStart < 0 || elemPos.iSelStart >= linesCash.Lines.TextLength)
		{
			return;
		}
		// Removing the elements that carry the same tag makes a new call replace this object's
		// earlier coloring instead of adding to it.
		textViewer.RemoveElems(tag);
		// With no fragments the selection range is painted as one block; otherwise each fragment
		// range is painted on its own. With select false the plain text colors are used.
		if (elemPos.Fragments.Count == 0)
		{
			ToColor(textViewer, select ? elemPos.clrForeColor : nmMUISupport.clrForeColorText, select ? elemPos.clrBackColor : nmMUISupport.clrBackColorText, elemPos.iSelStart, elemPos.iSelLen, tag);
			return;
		}
		foreach (KeyValuePair<int, List<(int, int)>> fragment in elemPos.Fragments)
		{
			foreach (var range in fragment.Value)
			{
				int start = range.Item1;
				int length = range.Item2;
				ToColor(textViewer, select ? elemPos.clrForeColor : nmMUISupport.clrForeColorText, select ? elemPos.clrBackColor : nmMUISupport.clrBackColorText, start, length, tag);
			}
		}
	}

	public static void ToColorArray(nmTextViewer rfbControl, nmElemTextPos nmetp, bool bSelect, object tag)
	{
		ToColorElem(rfbControl, nmetp, bSelect, tag);
	}

	public static object ArrayPosIntersectCln(TemplateLinesCash linesCash, nmDataFileInfo nmdfi, nmElemTextPos nmetpArrayPos, int iIgnoreIndex, bool bRefPoint)
	{
		// iIgnoreIndex applies only to the collection being edited: reference points when
		// bRefPoint is set, arrays otherwise. The other search ignores nothing. Arrays are
		// checked first, so an array overlap is reported ahead of a reference point.
		int num = ElemPosIntersectCln(ArrayPosClnGet(linesCash, nmdfi), nmetpArrayPos, bRefPoint ? (-1) : iIgnoreIndex);
		if (num >= 0)
		{
			// Index num refers to the collection built by ArrayPosClnGet, which walks nmdfi.Arrays
			// in enumeration order, so this relies on Arrays.Values listing the arrays in that
			// same order.
			return nmdfi.Arrays.Values.ToArray()[num];
		}
		num = ElemPosIntersectCln(RefPointPosClnGet(linesCash, nmdfi.RefPoints), nmetpArrayPos, bRefPoint ? iIgnoreIndex : (-1));
		if (num < 0)
		{
			return null;
		}
		return nmdfi.RefPoints.Item(num);
	}

	public static object ArrayPosIntersectCln(nmTextViewer rfbControl, nmDataFileInfo nmdfi, nmElemTextPos nmetpArrayPos, int iIgnoreIndex, bool bRefPoint)
	{
		return ArrayPosIntersectCln(GetLinesCash(rfbControl), nmdfi, nmetpArrayPos, iIgnoreIndex, bRefPoint);
	}

	/// <summary>
	/// Places an array in the text. clnRefPointPos must hold the reference-point positions computed
	/// for the same cache, because the anchor is looked up in it by reference index.
	/// </summary>
	public static nmElemTextPos ArrayPosGet(TemplateLinesCash LinesCash, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmArrayInfo ai)
	{
		nmElemTextPos nmElemTextPos = new nmElemTextPos();
		nmElemTextPos.clrForeColor = lornetroColor.ForeArray;
		nmElemTextPos.clrBackColor = lornetroColor.BackArray;
		// On an empty text the position keeps its default offsets and only the colors are set.
		if (LinesCash.Lines.TextLength <= 0)
		{
			return nmElemTextPos;
		}
		// A StartingRefPointID of 0 means the array has no reference point, and its line numbers
		// count from the top of the text.
		if (ai.StartingRefPointID != 0)
		{
			nmElemTextPos.iRefIndex = clnRefPoints.IndexOf(clnRefPoints.Item(ai.StartingRefPointID));
		}
		else
		{
			nmElemTextPos.iRefIndex = -1;
		}
		int baseLine = 0;
		if (nmElemTextPos.iRefIndex >= 0)
		{
			nmElemTextPos refPointTextPos = clnRefPointPos.ItemByRef(nmElemTextPos.iRefIndex);
			// A reference point that cannot be found or has a negative position aborts with code
			// -3, after logging the reference point and the whole template text.
			if (refPointTextPos == null || refPointTextPos.iRefIndex < 0 || refPointTextPos.iLen < 0 || refPointTextPos.iStart < 0)
			{
				nmRefPoint nmRefPoint = clnRefPoints.Item(ai.StartingRefPointID);
				nmException ex = new nmException(-3, nmMUISupport.csFileTemplateRefPointNotFoundCaption, string.Format(nmMUISupport.csFileTemplateRefPointNotFound, nmRefPoint.Name, nmRefPoint.Index + 1));
				SharedLog.AddToLogAssert("ParamPosGet. Не найдена ссылочная строка:\r\n" + clnRefPoints.Item(ai.StartingRefPointID).ToString() + "\r\nШаблон файла:\r\n" + LinesCash.Text);
				ex.RefPoint = nmRefPoint.Name;
				throw ex;
			}
			int refPointEnd = refPointTextPos.iStart + refPointTextPos.iLen;
			int refPointStartLine = GetLineFromCharIndex(LinesCash, refPointTextPos.iStart);
			int refPointEndLine = GetLineFromCharIndex(LinesCash, refPointEnd);
			// When the marker lies on one line, the base is the next line. When it spans lines,
			// the test reads line baseLine, which is still 0 here: if that line is missing or
			// empty, or the marker end equals its start, the base is the line after the marker
			// start; otherwise it is the line after the marker end.
			baseLine = ((refPointStartLine == refPointEndLine) ? (refPointEndLine + 1) : ((baseLine >= LinesCash.Lines.Count || LinesCash.Lines[baseLine].Len == 0 || refPointEnd == LinesCash.Lines[baseLine].Pos) ? (refPointStartLine + 1) : (refPointEndLine + 1)));
		}
		int startLine = baseLine + ai.StartingLineNumber;
		if (startLine >= LinesCash.Lines.Count || startLine < 0 || (ai.FixedRows > 0 && startLine + ai.FixedRows > LinesCash.Lines.Count))
		{
			SharedLog.AddToLog(string.Format("nmRichEditHelper.ArrayPosGet. Массив {0} не может быть выделен по текущим настройкам координат: RefPointID = {1}; StartingColumn = {2}; StartingLine = {3}; Rows = {4}.", ai.Name, ai.StartingRefPointID, ai.StartingColumn, ai.StartingLineNumber, ai.FixedRows));
			throw new nmException(-8, nmMUISupport.csFileTemplateArrayBadCoordCaption, string.Format(nmMUISupport.csFileTemplateArrayBadCoord, ai.Name));
		}
		// AnalyzeArray receives the base line minus one, which is the marker's own line when the
		// marker sits on one line, or -1 when there is no reference point.
		baseLine--;
		(int numOfColumns, List<ArrayRowRange> arrayRowRanges, _, _) = ai.AnalyzeArray(LinesCash.Lines, baseLine);
		// No rows or no columns means the array was not found (code -11). The exception carries
		// the array name so the caller can report it.
		if (arrayRowRanges.Count == 0 || numOfColumns == 0)
		{
			SharedLog.AddToLogAssert($"nmRichEditHelper.ArrayPosGet. Массив '{ai.Name}' (id: {ai.ID}) не найден.");
			throw new nmException(-11, string.Format(nmMUISupport.csFileTemplateArrayNotFound, ai.Name))
			{
				ParamName = ai.Name,
				CaptionText = nmMUISupport.csFileTemplateArrayNotFoundCaption
			};
		}
		nmElemTextPos.iSelStart = (nmElemTextPos.iStart = arrayRowRanges[0].StartColAbs);
		// The overall range runs from the first row's start to the last row's end; rows at (10,14)
		// and (20,24) give iStart 10 and iLen 14.
		nmElemTextPos.iSelLen = (nmElemTextPos.iLen = arrayRowRanges[arrayRowRanges.Count - 1].EndColAbs - nmElemTextPos.iSelStart);
		for (int i = 0; i < arrayRowRanges.Count; i++)
		{
			ArrayRowRange arrayRowRange = arrayRowRanges[i];
			// Each row becomes its own fragment keyed by row index, so ToColorElem paints only the
			// rows and not the text between them.
			nmElemTextPos.Fragments.Add(i, new List<(int, int)>
			{
				(arrayRowRange.StartColAbs, arrayRowRange.EndColAbs - arrayRowRange.StartColAbs)
			});
		}
		return nmElemTextPos;
	}

	public static nmElemTextPos ArrayPosGet(nmTextViewer textViewer, nmDataFileInfo nmdfi, nmArrayInfo ai)
	{
		// Null arguments give an empty position instead of an exception; otherwise the
		// reference-point positions are computed again from the viewer's text.
		if (null == textViewer || nmdfi == null || ai == null)
		{
			return new nmElemTextPos();
		}
		nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(textViewer, nmdfi.RefPoints);
		return ArrayPosGet(GetLinesCash(textViewer), clnRefPointPos, nmdfi.RefPoints, ai);
	}

	public static nmElemTextPosCln ArrayPosClnGet(TemplateLinesCash LinesCash, nmDataFileInfo nmdfi)
	{
		// The reference-point positions are computed once and shared by every array. An array that
		// cannot be placed throws, and the whole collection is lost.
		nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(LinesCash, nmdfi.RefPoints);
		nmElemTextPosCln nmElemTextPosCln = new nmElemTextPosCln();
		foreach (KeyValuePair<uint, nmArrayInfo> array in nmdfi.Arrays)
		{
			nmElemTextPosCln.Add(ArrayPosGet(LinesCash, clnRefPointPos, nmdfi.RefPoints, array.Value));
		}
		return nmElemTextPosCln;
	}

	public static nmElemTextPosCln ArrayPosClnGet(nmTextViewer textViewer, nmDataFileInfo nmdfi)
	{
		return ArrayPosClnGet(GetLinesCash(textViewer), nmdfi);
	}

	public static void ToColorArrays(nmTextViewer textViewer, nmDataFileInfo nmdfi, bool bSelect)
	{
		if (nmdfi == null || nmdfi.Arrays == null || nmdfi.Arrays.Count == 0)
		{
			return;
		}
		nmElemTextPosCln nmElemTextPosCln = ArrayPosClnGet(textViewer, nmdfi);
		KeyValuePair<uint, nmArrayInfo>[] array = nmdfi.Arrays.ToArray();
		// Logs an assertion when the counts differ, because the tag for entry i is taken from the
		// i-th array.
		SharedLog.AddToLogAssertIf("nmRichEditHelper.ToColorArrays. Кол-во эл-тов не совпадает в Arrays файла и элементах для TextViewer-а.", array.Length != nmElemTextPosCln.Count);
		for (int i = 0; i < nmElemTextPosCln.Count; i++)
		{
			nmElemTextPos nmElemTextPos = nmElemTextPosCln.Item(i);
			// The nmArrayInfo is used as the tag, so a later call for the same array replaces its
			// coloring.
			ToColorArray(textViewer, nmElemTextPos, bSelect, array[i].Value);
		}
	}

	public static void ToColorParam(nmTextViewer textViewer, nmElemTextPos elemPos, bool select, object tag)
	{
		ToColorElem(textViewer, elemPos, select, tag);
	}

	public static Color ParamForeColor(nmFileParamInfo nmfpi)
	{
		// Order sets priority: Out wins over a String format, and a String format wins over In and
		// Transfer. An In parameter with String format gets the string color.
		if (nmFileParamType.Out == nmfpi.Type)
		{
			return nmMUISupport.clrForeColorParamOut;
		}
		if (nmFileParamFormatType.String == nmfpi.Format.FormatType)
		{
			return nmMUISupport.clrForeColorParamString;
		}
		if (nmFileParamType.In == nmfpi.Type)
		{
			return nmMUISupport.clrForeColorParamIn;
		}
		if (nmFileParamType.Transfer == nmfpi.Type)
		{
			return nmMUISupport.clrForeColorParamTransfer;
		}
		return nmMUISupport.clrForeColorDefault;
	}

	public static Color ParamBackColor(nmFileParamInfo nmfpi)
	{
		// An Out parameter whose PosType is neither Fixed nor Free falls through to the later
		// checks, where it can match the String or default color.
		if (nmFileParamType.Out == nmfpi.Type && nmFileParamPosType.Fixed == nmfpi.PosType)
		{
			return nmMUISupport.clrBackColorParamOutFixed;
		}
		if (nmFileParamType.Out == nmfpi.Type && nmFileParamPosType.Free == nmfpi.PosType)
		{
			return nmMUISupport.clrBackColorParamOutFree;
		}
		if (nmFileParamFormatType.String == nmfpi.Format.FormatType)
		{
			return nmMUISupport.clrBackColorParamString;
		}
		if (nmFileParamType.In == nmfpi.Type && nmFileParamPosType.Fixed == nmfpi.PosType)
		{
			return nmMUISupport.clrBackColorParamInFixed;
		}
		if (nmFileParamType.In == nmfpi.Type && nmFileParamPosType.Free == nmfpi.PosType)
		{
			return nmMUISupport.clrBackColorParamInFree;
		}
		if (nmFileParamType.Transfer == nmfpi.Type)
		{
			return nmMUISupport.clrBackColorParamTransfer;
		}
		return nmMUISupport.clrBackColorDefault;
	}

	public static object ParamPosIntersectCln(TemplateLinesCash linesCash, nmDataFileInfo nmdfi, nmElemTextPos nmetpParamPos, int iIgnoreIndex, bool bRefPoint)
	{
		// Same routing of iIgnoreIndex as for arrays. The parameter collection holds every
		// parameter, so entry i is nmdfi.Params[i]; unlinked ones get empty positions that never
		// intersect.
		int num = ElemPosIntersectCln(ParamPosClnGet(linesCash, nmdfi, onlyLinkFileType: false), nmetpParamPos, bRefPoint ? (-1) : iIgnoreIndex);
		if (num >= 0)
		{
			// A parameter overlap takes priority; the reference points are searched only when no
			// parameter overlaps.
			return nmdfi.Params[num];
		}
		num = ElemPosIntersectCln(RefPointPosClnGet(linesCash, nmdfi.RefPoints), nmetpParamPos, bRefPoint ? iIgnoreIndex : (-1));
		if (num < 0)
		{
			return null;
		}
		return nmdfi.RefPoints.Item(num);
	}

	public static object ParamPosIntersectCln(nmTextViewer rfbControl, nmDataFileInfo nmdfi, nmElemTextPos nmetpParamPos, int iIgnoreIndex, bool bRefPoint)
	{
		return ParamPosIntersectCln(GetLinesCash(rfbControl), nmdfi, nmetpParamPos, iIgnoreIndex, bRefPoint);
	}

	public static nmElemTextPos ParamPosGet(TemplateLinesCash LinesCash, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi)
	{
		// The short overloads always pass bTime as false.
		return ParamPosGet(LinesCash, clnRefPointPos, clnRefPoints, nmfpi, bTime: false);
	}

	public static nmElemTextPos ParamPosGet(nmTextViewer rfbControl, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi)
	{
		return ParamPosGet(rfbControl, clnRefPointPos, clnRefPoints, nmfpi, bTime: false);
	}

	public static nmElemTextPos ParamPosGet(TemplateLinesCash LinesCash, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi, bool bTime)
	{
		nmElemTextPos nmElemTextPos = new nmElemTextPos();
		nmElemTextPos.clrForeColor = ParamForeColor(nmfpi);
		nmElemTextPos.clrBackColor = ParamBackColor(nmfpi);
		if (LinesCash.Lines.TextLength <= 0)
		{
			return nmElemTextPos;
		}
		// Parameters not linked to the file return their colors with default offsets and no text
		// lookup, so they still take up an entry in collections.
		if (nmfpi.LinkType != nmFileParamLinkType.File)
		{
			return nmElemTextPos;
		}
		if (nmfpi.RefPointID != 0)
		{
			nmElemTextPos.iRefIndex = clnRefPoints.IndexOf(clnRefPoints.Item(nmfpi.RefPointID));
		}
		else
		{
			nmElemTextPos.iRefIndex = -1;
		}
		Point basePoint = new Point(0, 0);
		if (nmElemTextPos.iRefIndex >= 0)
		{
			nmElemTextPos refPointTextPos = clnRefPointPos.ItemByRef(nmElemTextPos.iRefIndex);
			if (refPointTextPos == null || refPointTextPos.iRefIndex < 0 || refPointTextPos.iLen < 0 || refPointTextPos.iStart < 0)
			{
				nmRefPoint nmRefPoint = clnRefPoints.Item(nmfpi.RefPointID);
				throw new nmException(-3, nmMUISupport.csFileTemplateRefPointNotFoundCaption, string.Format(nmMUISupport.csFileTemplateRefPointNotFound, nmRefPoint.Name, nmRefPoint.Index + 1))
				{
					RefPoint = nmRefPoint.Name
				};
			}
			int refPointEnd = refPointTextPos.iStart + refPointTextPos.iLen;
			basePoint.X = 0;
			int refPointStartLine = GetLineFromCharIndex(LinesCash, refPointTextPos.iStart);
			int refPointEndLine = GetLineFromCharIndex(LinesCash, refPointEnd);
			// The base line is chosen with the same rule as for arrays, and here too the
			// multi-line test reads line basePoint.Y while it is still 0.
			if (refPointStartLine == refPointEndLine)
			{
				basePoint.Y = refPointEndLine + 1;
			}
			else if (basePoint.Y >= LinesCash.Lines.Count || LinesCash.Lines[basePoint.Y].Len == 0 || refPointEnd == LinesCash.Lines[basePoint.Y].Pos)
			{
				basePoint.Y = refPointStartLine + 1;
			}
			else
			{
				basePoint.Y = refPointEndLine + 1;
			}
		}
		Point paramPoint = new Point(basePoint.X, basePoint.Y);
		paramPoint.Y += nmfpi.LineNumber;
		if (nmFileParamPosType.Fixed == nmfpi.PosType)
		{
			bool flag = false;
			// For numeric formats the field must fit inside its own line; for String format it is
			// only checked against the whole text length, so a string field may run past its line
			// end. For example, on a line of 20 characters, StartColumn 15 with Length 8 fails for
			// a number.
			flag = ((nmFileParamFormatType.String != nmfpi.Format.FormatType) ? (paramPoint.Y >= LinesCash.Lines.Count || paramPoint.Y < 0 || nmfpi.StartColumn + nmfpi.Format.Length > LinesCash.Lines[paramPoint.Y].Len) : (paramPoint.Y >= LinesCash.Lines.Count || paramPoint.Y < 0 || nmfpi.StartColumn + nmfpi.Format.Length > LinesCash.Text.Length));
			if (flag)
			{
				// Any type other than In or Out is reported as Transfer in the error text.
				string paramTypeText = string.Format(nmMUISupport.csParamTypeForErrMsg, (nmFileParamType.In == nmfpi.Type) ? nmMUISupport.csParamTypeForErrMsg_Input : ((nmFileParamType.Out != nmfpi.Type) ? nmMUISupport.csParamTypeForErrMsg_Transfer : nmMUISupport.csParamTypeForErrMsg_Output));
				throw new nmException(-8, nmMUISupport.csFileTemplateParamBadCoordCaption, string.Format(nmMUISupport.csFileTemplateParamBadCoord, nmfpi.Name + paramTypeText));
			}
			paramPoint.X += nmfpi.StartColumn;
			// A fixed field starts StartColumn characters into its line and is exactly
			// Format.Length long.
			nmElemTextPos.iSelStart = (nmElemTextPos.iStart = PosFromLineAndSymbolIndex(LinesCash, paramPoint));
			nmElemTextPos.iSelLen = (nmElemTextPos.iLen = nmfpi.Format.Length);
		}
		else if (nmFileParamPosType.Free == nmfpi.PosType)
		{
			paramPoint.X = nmfpi.FieldNumber;
			// For a free field, X carries the field number into ColumnToLineAndSymbolIndex and
			// comes back as the span start within the line.
			Point fieldSpan = ColumnToLineAndSymbolIndex(LinesCash, paramPoint, nmfpi.Separator.ToCharArray(), nmfpi.TrimField);
			if (fieldSpan.X < 0 || fieldSpan.Y < 0)
			{
				string paramTypeText = string.Format(nmMUISupport.csParamTypeForErrMsg, (nmFileParamType.In == nmfpi.Type) ? nmMUISupport.csParamTypeForErrMsg_Input : ((nmFileParamType.Out != nmfpi.Type) ? nmMUISupport.csParamTypeForErrMsg_Transfer : nmMUISupport.csParamTypeForErrMsg_Output));
				throw new nmException(-8, nmMUISupport.csFileTemplateParamBadCoordCaption, string.Format(nmMUISupport.csFileTemplateParamBadCoord, nmfpi.Name + paramTypeText));
			}
			paramPoint.X = fieldSpan.X;
			nmElemTextPos.iStart = PosFromLineAndSymbolIndex(LinesCash, paramPoint);
			nmElemTextPos.iLen = fieldSpan.Y;
			string spanText = LinesCash.Text.Substring(nmElemTextPos.iStart, nmElemTextPos.iLen);
			// The span can begin with separators left by empty fields, so the start moves just
			// past the last separator in it. The span ";cd" at offset 3 becomes start 4 with
			// length 2; with no separator, LastIndexOfAny gives -1 and nothing moves.
			nmElemTextPos.iSelStart = nmElemTextPos.iStart + spanText.LastIndexOfAny(nmfpi.Separator.ToCharArray()) + 1;
			nmElemTextPos.iSelLen = nmElemTextPos.iLen + nmElemTextPos.iStart - nmElemTextPos.iSelStart;
			nmElemTextPos.iStart = nmElemTextPos.iSelStart;
			nmElemTextPos.iLen = nmElemTextPos.iSelLen;
		}
		// A negative value, such as -1 from PosFromLineAndSymbolIndex, means the parameter was not
		// found (code -11).
		if (nmElemTextPos.iStart < 0 || nmElemTextPos.iLen < 0 || nmElemTextPos.iSelStart < 0 || nmElemTextPos.iSelLen < 0)
		{
			string arg = string.Format(nmMUISupport.csParamTypeForErrMsg, (nmFileParamType.In == nmfpi.Type) ? nmMUISupport.csParamTypeForErrMsg_Input : ((nmFileParamType.Out != nmfpi.Type) ? nmMUISupport.csParamTypeForErrMsg_Transfer : nmMUISupport.csParamTypeForErrMsg_Output));
			string paramName = nmfpi.Name;
			throw new nmException(-11, string.Format(nmMUISupport.csFileTemplateParamNotFound, $"'{paramName}', {arg}"))
			{
				ParamName = paramName,
				CaptionText = nmMUISupport.csFileTemplateParamNotFoundCaption
			};
		}
		return nmElemTextPos;
	}

	public static nmElemTextPos ParamPosGet(nmTextViewer rfbControl, nmElemTextPosCln clnRefPointPos, nmRefPointCln clnRefPoints, nmFileParamInfo nmfpi, bool bTime)
	{
		return ParamPosGet(GetLinesCash(rfbControl), clnRefPointPos, clnRefPoints, nmfpi, bTime);
	}

	public static nmElemTextPos ParamPosGet(nmTextViewer rfbControl, nmDataFileInfo nmdfi, nmFileParamInfo nmfpi)
	{
		// Null arguments give an empty position; otherwise the reference-point positions are
		// rebuilt from the viewer before the lookup.
		if (null == rfbControl || nmdfi == null || nmfpi == null)
		{
			return new nmElemTextPos();
		}
		nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(rfbControl, nmdfi.RefPoints);
		return ParamPosGet(rfbControl, clnRefPointPos, nmdfi.RefPoints, nmfpi);
	}

	public static nmElemTextPos ParamPosGet(TemplateLinesCash LinesCash, nmDataFileInfo nmdfi, nmFileParamInfo nmfpi)
	{
		if (null == LinesCash || nmdfi == null || nmfpi == null)
		{
			return new nmElemTextPos();
		}
		nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(LinesCash, nmdfi.RefPoints);
		return ParamPosGet(LinesCash, clnRefPointPos, nmdfi.RefPoints, nmfpi);
	}

	/// <summary>
	/// With onlyLinkFileType false there is one entry per parameter, so entry i matches
	/// nmdfi.Params[i]; with true, non-file parameters are dropped and that index match is lost.
	/// </summary>
	public static nmElemTextPosCln ParamPosClnGet(TemplateLinesCash LinesCash, nmDataFileInfo nmdfi, bool onlyLinkFileType)
	{
		nmElemTextPosCln clnRefPointPos = RefPointPosClnGet(LinesCash, nmdfi.RefPoints);
		nmElemTextPosCln nmElemTextPosCln = new nmElemTextPosCln();
		foreach (nmFileParamInfo param in nmdfi.Params)
		{
			if (!onlyLinkFileType || param.LinkType == nmFileParamLinkType.File)
			{
				nmElemTextPosCln.Add(ParamPosGet(LinesCash, clnRefPointPos, nmdfi.RefPoints, param));
			}
		}
		return nmElemTextPosCln;
	}

	public static nmElemTextPosCln ParamPosClnGet(nmTextViewer rfbControl, nmDataFileInfo nmdfi, bool onlyLinkFileType)
	{
		return ParamPosClnGet(GetLinesCash(rfbControl), nmdfi, onlyLinkFileType);
	}

	public static void ToColorParams(nmTextViewer rfbControl, nmDataFileInfo nmdfi, bool bSelect)
	{
		if (nmdfi == null || nmdfi.Params == null || nmdfi.Params.Count == 0)
		{
			return;
		}
		// The full collection is requested so that index i lines up with nmdfi.Params[i]. Only
		// file-linked parameters are then painted, each tagged with its nmFileParamInfo.
		nmElemTextPosCln nmElemTextPosCln = ParamPosClnGet(rfbControl, nmdfi, onlyLinkFileType: false);
		for (int i = 0; i < nmElemTextPosCln.Count; i++)
		{
			nmElemTextPos nmElemTextPos = nmElemTextPosCln.Item(i);
			nmFileParamInfo nmFileParamInfo = nmdfi.Params[i];
			if (nmFileParamInfo.LinkType == nmFileParamLinkType.File)
			{
				ToColorParam(rfbControl, nmElemTextPos, bSelect, nmFileParamInfo);
			}
		}
	}

	public static int GetLineIndexFromRefPoint(TemplateLinesCash LinesCash, nmRefPoint rp)
	{
		if (rp == null)
		{
			return -1;
		}
		// The reference point's own Index is passed as the reference index of the temporary
		// position.
		nmElemTextPos nmElemTextPos = RefPointPosGet(LinesCash, rp.Index, rp);
		// A marker that does not occur in the text has no line either.
		if (nmElemTextPos == null)
		{
			return -1;
		}
		// Returns the line of the first character after the marker; a marker at 10 of length 5
		// gives the line that holds offset 15.
		return GetLineFromCharIndex(LinesCash, nmElemTextPos.iStart + nmElemTextPos.iLen);
	}

	public static int GetLineIndexFromRefPoint(nmTextViewer textViewer, nmDataFileInfo dfi, uint idRefPoint)
	{
		TemplateLinesCash linesCash = GetLinesCash(textViewer);
		// The reference point is looked up by ID in the file's collection; an unknown ID reaches
		// the overload as null, which returns -1.
		nmRefPoint rp = dfi.RefPoints.Item(idRefPoint);
		return GetLineIndexFromRefPoint(linesCash, rp);
	}

	public static nmElemTextPos RefPointPosGet(TemplateLinesCash LinesCash, int iRefIndex, nmRefPoint nmrpRefPoint)
	{
		int length = nmrpRefPoint.Name.Length;
		// The cache's RefPointsCashe resolves the marker from its Name and Index. A negative
		// result or one beyond TextLength means no position, and null is returned.
		int refPointPos = LinesCash.RefPointsCashe.GetRefPointPos(LinesCash.Text, nmrpRefPoint.Name, nmrpRefPoint.Index);
		if (refPointPos < 0 || refPointPos > LinesCash.Lines.TextLength)
		{
			return null;
		}
		nmElemTextPos nmElemTextPos = new nmElemTextPos();
		nmElemTextPos.iRefIndex = iRefIndex;
		nmElemTextPos.iStart = refPointPos;
		// The range is the marker text itself, so the selection and the range are the same.
		nmElemTextPos.iLen = length;
		nmElemTextPos.iSelStart = nmElemTextPos.iStart;
		nmElemTextPos.iSelLen = nmElemTextPos.iLen;
		nmElemTextPos.clrForeColor = nmMUISupport.clrForeColorRefPoint;
		nmElemTextPos.clrBackColor = nmMUISupport.clrBackColorRefPoint;
		return nmElemTextPos;
	}

	public static nmElemTextPos RefPointPosGet(nmTextViewer rfbControl, int iRefIndex, nmRefPoint nmrpRefPoint)
	{
		return RefPointPosGet(GetLinesCash(rfbControl), iRefIndex, nmrpRefPoint);
	}

	public static nmElemTextPosCln RefPointPosClnGet(TemplateLinesCash LinesCash, nmRefPointCln nmrpRefPoints)
	{
		nmElemTextPosCln nmElemTextPosCln = new nmElemTextPosCln();
		for (int i = 0; i < nmrpRefPoints.Count; i++)
		{
			// The index i is stored as iRefIndex. Markers missing from the text are skipped, so
			// this collection can be shorter than nmdfi.RefPoints, and callers look entries up
			// with ItemByRef rather than by position.
			nmElemTextPos nmElemTextPos = RefPointPosGet(LinesCash, i, nmrpRefPoints.Item(i));
			if (nmElemTextPos != null)
			{
				nmElemTextPosCln.Add(nmElemTextPos);
			}
		}
		return nmElemTextPosCln;
	}

	public static nmElemTextPosCln RefPointPosClnGet(nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints)
	{
		return RefPointPosClnGet(GetLinesCash(rfbControl), nmrpRefPoints);
	}

	public static void ToColorRefPoint(nmTextViewer rfbControl, nmRefPoint nmrpRefPoint, bool bSelect)
	{
		int length = nmrpRefPoint.Name.Length;
		TemplateLinesCash linesCash = GetLinesCash(rfbControl);
		int refPointPos = linesCash.RefPointsCashe.GetRefPointPos(linesCash.Text, nmrpRefPoint.Name, nmrpRefPoint.Index);
		// Unlike RefPointPosGet, a start equal to TextLength is rejected here, so the coloring
		// always begins inside the text.
		if (refPointPos >= 0 && refPointPos < linesCash.Lines.TextLength)
		{
			// The reference point is the tag, but ToColor does not remove earlier elements, so
			// each call adds another element.
			ToColor(rfbControl, bSelect ? nmMUISupport.clrForeColorRefPoint : nmMUISupport.clrForeColorText, bSelect ? nmMUISupport.clrBackColorRefPoint : nmMUISupport.clrBackColorText, refPointPos, length, nmrpRefPoint);
		}
	}

	public static void ToColorRefPointsIntersected(nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints, nmRefPoint nmrp, bool bSelect)
	{
		if (nmrpRefPoints == null || nmrp == null)
		{
			return;
		}
		TemplateLinesCash linesCash = GetLinesCash(rfbControl);
		nmRefPointCln nmRefPointCln = new nmRefPointCln();
		string text = linesCash.Text;
		int refPointPos = linesCash.RefPointsCashe.GetRefPointPos(text, nmrp.Name, nmrp.Index);
		// The end is one past the marker, and the tests compare both ends inclusively, so markers
		// that only touch also count: a marker at 10 of length 5 and one starting at 15 intersect.
		int refPointEnd = refPointPos + nmrp.Name.Length;
		foreach (nmRefPoint nmrpRefPoint in nmrpRefPoints)
		{
			int refPointPos2 = linesCash.RefPointsCashe.GetRefPointPos(text, nmrpRefPoint.Name, nmrpRefPoint.Index);
			int refPointEnd2 = refPointPos2 + nmrpRefPoint.Name.Length;
			if ((refPointPos2 >= refPointPos && refPointPos2 <= refPointEnd) || (refPointEnd2 >= refPointPos && refPointEnd2 <= refPointEnd) || (refPointPos >= refPointPos2 && refPointPos <= refPointEnd2) || (refPointEnd >= refPointPos2 && refPointEnd <= refPointEnd2))
			{
				// nmrp itself is in the collection and always matches its own range, so it is
				// painted along with every marker that overlaps it.
				nmRefPointCln.Add(nmrpRefPoint);
			}
		}
		if (nmRefPointCln.Count != 0)
		{
			ToColorRefPoints(rfbControl, nmRefPointCln, bSelect, bHideSelection: false);
		}
	}

	public static void ToColorRefPoints(nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints, bool bSelect)
	{
		// This overload always passes bHideSelection as true.
		ToColorRefPoints(rfbControl, nmrpRefPoints, bSelect, bHideSelection: true);
	}

	public static void ToColorRefPoints(nmTextViewer rfbControl, nmRefPointCln nmrpRefPoints, bool bSelect, bool bHideSelection)
	{
		if (nmrpRefPoints == null || nmrpRefPoints.Count == 0)
		{
			return;
		}
		foreach (nmRefPoint nmrpRefPoint in nmrpRefPoints)
		{
			ToColorRefPoint(rfbControl, nmrpRefPoint, bSelect);
		}
	}

	public static void SetRedraw(nmTextViewer rfbControl, bool bRedraw)
	{
		// Pair a false call before a batch of coloring with a later true call; the Refresh on
		// re-enable repaints the changes made while redraw was off.
		nmWin32.SetRedraw(rfbControl, bRedraw);
		if (bRedraw)
		{
			rfbControl.Refresh();
		}
	}

	public static int TextLineCount(string sText)
	{
		if (sText == null || sText.Length <= 0)
		{
			// Null or empty text still counts as one line.
			return 1;
		}
		int breakPos = -1;
		int lineCount = 1;
		while (true)
		{
			// '\r' and '\n' each count as a break, so "a\nb" gives 2 lines but "a\r\nb" gives 3.
			// The pre-increment starts each search just after the previous hit.
			breakPos = sText.IndexOfAny(new char[2] { '\n', '\r' }, ++breakPos);
			if (breakPos < 0)
			{
				break;
			}
			lineCount++;
		}
		return lineCount;
	}

	public static int TextLineCount(nmTextViewer rfbControl, int iStart, int iLen)
	{
		TemplateLinesCash linesCash = GetLinesCash(rfbControl);
		// A negative start or length, or a range that runs past the text, gives -1.
		if (null == rfbControl || iStart < 0 || iLen < 0)
		{
			return -1;
		}
		if (iStart + iLen > linesCash.Lines.TextLength)
		{
			return -1;
		}
		return TextLineCount(linesCash.Text.Substring(iStart, iLen));
	}

	public static bool TextIsOneLine(nmTextViewer rfbControl, int iStart, int iLen)
	{
		// A -1 error result from TextLineCount also makes this false, as does any range with a
		// line break.
		return 1 == TextLineCount(rfbControl, iStart, iLen);
	}

	public static int GetLineFromCharIndex(TemplateLinesCash LinesCash, int iCharPos)
	{
		// Line numbers come from the Lines object of the cache, not from the viewer.
		return LinesCash.Lines.PositionFromTotalCharIndex(iCharPos).Y;
	}

	public static int GetLineFromCharIndex(nmTextViewer rfbControl, int iCharPos)
	{
		return GetLineFromCharIndex(GetLinesCash(rfbControl), iCharPos);
	}

	public static string GetSubstring(TemplateLinesCash LinesCash, int iStart, int iLen, bool multiline = false)
	{
		// The start offset becomes a line and column; Lines.Substring then reads iLen characters
		// from there and is passed the multiline flag.
		Point point = PosToLineAndSymbolIndex(LinesCash, iStart);
		if (point.X < 0 || point.Y < 0)
		{
			return null;
		}
		return LinesCash.Lines.Substring(point.Y, point.X, iLen, multiline);
	}

	public static string GetSubstring(nmTextViewer rfbControl, int iStart, int iLen)
	{
		// Reads through the control's selection, so this overload changes the viewer's current
		// selection as a side effect.
		rfbControl.Select(iStart, iLen);
		return rfbControl.SelectedText;
	}

	public static int PrecisionLenAutoDetect(nmFileParamFormatType FormatType, string sText, char divider)
	{
        switch (FormatType)
        {
            case nmFileParamFormatType.Integer:
                return 0;
            case nmFileParamFormatType.Float:
                {
                    int precision = 0;
                    // Counts the characters after the last divider, scanning from the end;
                    // "12.345" with '.' gives 3. With no divider the result is 0.
                    for (int l = sText.Length - 1; l >= 0; l--)
                    {
                        if (object.Equals(sText[l], divider))
                        {
                            return precision;
                        }

                        precision++;
                    }

                    return 0;
                }
            case nmFileParamFormatType.Exponential:
                {
                    int precision = 0;
                    // The exponent marker is found without regard to case; a marker that is
                    // missing or at index 0 gives 0.
                    int expPos = sText.ToUpper().IndexOf("E");
                    if (expPos <= 0)
                    {
                        return 0;
                    }

                    // Counts the digits between the last divider before the exponent and the
                    // exponent itself; "1.25e+03" finds E at 4 and gives 2.
                    for (int l = expPos - 1; l >= 0; l--)
                    {
                        if (object.Equals(sText[l], divider))
                        {
                            return precision;
                        }

                        precision++;
                    }

                    return 0;
                }
            default:
                return 0;
        }
	}
}
