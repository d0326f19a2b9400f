/*
 * Splits a block of delimited text lines into a table of cells. AnalyzeArray picks the column
 * delimiter from the first line, accepts the following lines while they keep the same column
 * count, and votes on the decimal separator from numeric cells. ParseArray then walks the same
 * lines with those settings and turns each row into objects: doubles for numeric cells and strings
 * otherwise. All positions are absolute character indexes into the caller's text. Both scans start
 * at the given index and stop at an empty line, a row whose column count differs, after maxRows
 * rows, or at the end of the text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace nmShared
{
    public static class nmArrayInfoParser
    {
        /// <summary>
        /// Candidate column delimiters in the order FindBestDelimiterAndColumns tries them: space,
        /// tab, semicolon, double quote, apostrophe and pipe. On a tie the earlier candidate wins.
        /// </summary>
        public const string DefaultColDelimiters = " \t;\"'|";
        public const string DefaultDecimalDelimiters = ".,";

        // Analyzes array, determines delimiter, columns and decimal separator
        public static (int columns, List<ArrayRowRange> rows, char usedDelimiter, char usedDecimalSeparator, int endOfAnalyzedDataCharIndex) AnalyzeArray(
            string text,
            int startLineCharIndex,
            bool collapseDelimiters = true,
            char[] delimiters = null,
            int maxRows = Int32.MaxValue,
            int startCol = 0,
            int countCol = 0)
        {
            // A non-positive maxRows means no row limit. A negative countCol is treated as 0,
            // which selects every column from startCol to the end of the row.
            if (maxRows <= 0)
                maxRows = Int32.MaxValue;
            if (countCol < 0)
                countCol = 0;
            if (startCol < 0)
                throw new ArgumentOutOfRangeException("startCol");
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            // An index outside the text yields zero columns, no rows and '\0' for both characters
            // instead of an exception.
            if (startLineCharIndex < 0 || startLineCharIndex >= text.Length)
                return (0, new List<ArrayRowRange>(), '\0', '\0', 0);

            if (delimiters == null || delimiters.Length == 0)
                delimiters = DefaultColDelimiters.ToCharArray();

            // Get line bounds
            var (firstLineStart, firstLineEnd, _) = GetLineBounds(text, startLineCharIndex);
            // An empty first line, i.e. a start index sitting on a line break, means there is no
            // array to analyze.
            if (firstLineStart >= firstLineEnd)
                return (0, new List<ArrayRowRange>(), '\0', '\0', 0);

            // Determine delimiter by first line
            var (bestDelim, bestColumns) = FindBestDelimiterAndColumns(text, firstLineStart, firstLineEnd, delimiters, collapseDelimiters);
            // Zero columns occurs only when every candidate sees the first line as nothing but
            // delimiters, e.g. a single candidate and a line made only of that character. The
            // delimiter is still returned.
            if (bestColumns == 0)
                return (0, new List<ArrayRowRange>(), bestDelim, '\0', 0);

            List<ArrayRowRange> rows = new List<ArrayRowRange>();
            // Counts of numeric cells written with '.' or ',' across all accepted rows. Integer
            // and text cells add no vote.
            int votesDot = 0, votesComma = 0;
            // The loop starts again at the first line, so that line becomes row 0. Its column
            // count matches bestColumns by construction.
            int nextLineStart = startLineCharIndex;
            // Exclusive end of the last accepted row: the index of its line break, or text.Length.
            // It starts at the first line's end for the case where the column range rejects that
            // row.
            int endOfAnalyzedDataCharIndex = firstLineEnd;

            while (rows.Count < maxRows)
            {
                var (lineStart, lineEnd, lineNext) = GetLineBounds(text, nextLineStart);
                // A blank line ends the array.
                if (lineStart >= lineEnd)
                    break;
                int colCount = CountColumns(text, lineStart, lineEnd, bestDelim, collapseDelimiters);
                // Every accepted row must have exactly as many columns as the first line. A
                // trailing line with a different count therefore ends the scan.
                if (colCount != bestColumns)
                    break; // row does not fit format

                // Find cell spans (abs offsets and length)
                var spans = GetCellSpans(text, lineStart, lineEnd, bestDelim, collapseDelimiters);
                // Indexing spans below relies on this count matching bestColumns.
                if (spans.Count != bestColumns)
                    break;

                // Specified columns range
                int colStart = startCol;
                int colCnt = countCol;

                // Example with 5 columns: startCol 1 and countCol 0 give colCnt 4; startCol 1 and
                // countCol 10 are clipped to colCnt 4 as well; startCol 2 and countCol 2 select
                // columns 2 and 3.
                if (colCnt <= 0)
                    colCnt = bestColumns - colStart; // all to the end
                else if (colStart + colCnt > bestColumns)
                    colCnt = bestColumns - colStart; // limited to existing
                // A startCol at or past the column count stops the scan at the first row, so the
                // result has no rows.
                if (colStart < 0 || colStart >= bestColumns || colCnt <= 0)
                    break;

                int startAbs = spans[colStart].Start;
                var lastSpan = spans[colStart + colCnt - 1];
                // The range runs from the first character of the first selected cell to just past
                // the last character of the last selected cell. Delimiters between selected cells
                // are included; those around them are not.
                int endAbs = lastSpan.Start + lastSpan.Length;

                // Convert to line-relative offsets
                int startRel = startAbs - lineStart;
                // Offsets are measured from lineStart. A line starting at index 20 with the range
                // at 24..31 gives 4..11.
                int endRel = endAbs - lineStart;

                var rowRange = new ArrayRowRange
                {
                    LineStart = lineStart,
                    LineEnd = lineEnd,
                    StartColAbs = startAbs,
                    EndColAbs = endAbs,
                    StartColRel = startRel,
                    EndColRel = endRel
                };
                rows.Add(rowRange);

                // Analyze decimal separator
                endOfAnalyzedDataCharIndex = lineEnd;
                // Votes come from every cell of the row, not only from the selected column range.
                AnalyzeDecimalSeparator(text, lineStart, lineEnd, bestDelim, collapseDelimiters, ref votesDot, ref votesComma);

                nextLineStart = lineNext;
                if (nextLineStart >= text.Length)
                    break;
            }

            // More '.' votes select '.', and more ',' votes select ','. A tie, including no
            // numeric cells at all, falls back to '.'. For example, three cells like "1.5" and one
            // like "2,0" give '.'.
            char usedDecSep = votesDot > votesComma ? '.' : (votesComma > votesDot ? ',' : '.');

            return (bestColumns, rows, bestDelim, usedDecSep, endOfAnalyzedDataCharIndex);
        }

        // Parses array with specified settings
        public static List<object[]> ParseArray(
            string text,
            int startLineCharPos,
            char delimiter,
            char decimalSeparator,
            int columns,
            bool collapseDelimiters = true,
            int maxRows = Int32.MaxValue,
            int startCol = 0,
            int countCol = 0)
        {
            // Same normalisation of maxRows and countCol as in AnalyzeArray.
            if (maxRows <= 0)
                maxRows = Int32.MaxValue;
            if (countCol < 0)
                countCol = 0;
            if (startCol < 0)
                throw new ArgumentOutOfRangeException("startCol");
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            // An out-of-range start or non-positive columns give an empty list rather than an
            // exception. The convenience overload relies on this when analysis found no columns.
            if (startLineCharPos < 0 || startLineCharPos >= text.Length)
                return new List<object[]>();
            if (columns <= 0)
                return new List<object[]>();

            // Unlike AnalyzeArray, a countCol reaching past the last column is not clipped here,
            // and ParseRow leaves the trailing entries null. With columns 3, startCol 1 and
            // countCol 5, each row has length 5 and entries 2 to 4 are null.
            int countColReal = (countCol <= 0) ? (columns - startCol) : countCol;
            if (startCol >= columns || countColReal <= 0)
                return new List<object[]>();

            List<object[]> result = new List<object[]>();
            int nextLineStart = startLineCharPos;
            int added = 0;

            while (added < maxRows)
            {
                var (lineStart, lineEnd, lineNext) = GetLineBounds(text, nextLineStart);
                if (lineStart >= lineEnd)
                    break;
                int colCount = CountColumns(text, lineStart, lineEnd, delimiter, collapseDelimiters);
                // The same stopping rules as AnalyzeArray's loop: blank line, differing column
                // count, maxRows, or end of text.
                if (colCount != columns)
                    break;
                object[] cells = ParseRow(text, lineStart, lineEnd, delimiter, decimalSeparator, columns, collapseDelimiters, startCol, countColReal);
                // ParseRow returns null when its own span count differs, which also ends the scan.
                if (cells == null)
                    break;
                result.Add(cells);
                added++;
                nextLineStart = lineNext;
                if (nextLineStart >= text.Length)
                    break;
            }
            return result;
        }

        // Convenience overload: parses array, selects delimiter and decimal separator automatically; returns used delimiters
        public static List<object[]> ParseArray(
            string text,
            int startLineCharPos,
            out char usedDelimiter,
            out char usedDecimalSeparator,
            char[] delimiters = null,
            bool collapseDelimiters = true,
            int maxRows = Int32.MaxValue,
            int startCol = 0,
            int countCol = 0)
        {
            // Analyzes the text, then parses it again with the detected delimiter, decimal
            // separator and column count; the analyzed row ranges are discarded. If analysis finds
            // no columns, ParseArray receives 0 columns and returns an empty list, while the out
            // parameters still report what analysis returned.
            var analyzed = AnalyzeArray(text, startLineCharPos, collapseDelimiters, delimiters, maxRows, startCol, countCol);
            usedDelimiter = analyzed.usedDelimiter;
            usedDecimalSeparator = analyzed.usedDecimalSeparator;
            return ParseArray(text, startLineCharPos, analyzed.usedDelimiter, analyzed.usedDecimalSeparator, analyzed.columns, collapseDelimiters, maxRows, startCol, countCol);
        }

        // Analyzes the line, returns start, end and the best delimiter
        public static (int lineStart, int lineEnd, int columns, char delimiter) AnalyzeLine(
            string text,
            int startLineCharIndex,
            bool collapseDelimiters = true,
            char[] delimiters = null)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            // An out-of-range index or an empty line gives zeros and '\0'.
            if (startLineCharIndex < 0 || startLineCharIndex >= text.Length)
                return (0, 0, 0, '\0');

            if (delimiters == null || delimiters.Length == 0)
                delimiters = DefaultColDelimiters.ToCharArray();

            var (lineStart, lineEnd, _) = GetLineBounds(text, startLineCharIndex);
            if (lineStart >= lineEnd)
                return (0, 0, 0, '\0');

            var (bestDelim, bestColumns) = FindBestDelimiterAndColumns(text, lineStart, lineEnd, delimiters, collapseDelimiters);

            // lineStart and lineEnd are absolute. lineEnd is exclusive and points at the line
            // break or the end of the text.
            return (lineStart, lineEnd, bestColumns, bestDelim);
        }

        // Version for analyzing a line with a known delimiter
        public static (int lineStart, int lineEnd, int columns) AnalyzeLine(
            string text,
            int startLineCharIndex,
            char delimiter,
            bool collapseDelimiters = true)
        {
            // With a one-element candidate list the known delimiter always wins, so columns is
            // simply that delimiter's count for the line.
            var (start, end, columns, _) = AnalyzeLine(text, startLineCharIndex, collapseDelimiters, new[] { delimiter });
            return (start, end, columns);
        }

        /// <summary>
        /// Analyzes columns in a line and returns the start and end positions of the selected column range.
        /// </summary>
        /// <param name="text">Text to analyze</param>
        /// <param name="startLineCharIndex">Start character index of the line</param>
        /// <param name="delimiter">Column delimiter</param>
        /// <param name="collapseDelimiters">Whether to collapse consecutive delimiters</param>
        /// <param name="startCol">Starting column (0-based)</param>
        /// <param name="countCol">Number of columns to select (0 = to end of line)</param>
        /// <returns>Tuple with start and end position of the selected columns</returns>
        public static (int startChar, int endChar) AnalyzeColumnsInLine(
            string text,
            int startLineCharIndex,
            char delimiter,
            bool collapseDelimiters = true,
            int startCol = 0,
            int countCol = 0)
        {
            if (text == null)
                throw new ArgumentNullException(nameof(text));
            if (startLineCharIndex < 0 || startLineCharIndex >= text.Length)
                return (0, 0);

            var (lineStart, lineEnd, _) = GetLineBounds(text, startLineCharIndex);
            if (lineStart >= lineEnd)
                return (0, 0);

            // Get all cell spans in the line
            var spans = GetCellSpans(text, lineStart, lineEnd, delimiter, collapseDelimiters);
            int totalColumns = spans.Count;
            if (totalColumns == 0)
                return (0, 0);

            if (startCol < 0 || startCol >= totalColumns)
                return (0, 0);

            // Same clipping as AnalyzeArray: 0 means to the end, and an over-long count is cut at
            // the last column.
            if (countCol <= 0)
                countCol = totalColumns - startCol;
            else if (startCol + countCol > totalColumns)
                countCol = totalColumns - startCol;
            if (countCol <= 0)
                return (0, 0);

            int startColIndex = startCol;
            int endColIndex = startCol + countCol - 1;

            int startPos = spans[startColIndex].Start;
            var (lastColStart, lastColLength) = spans[endColIndex];
            // The end position is exclusive. For "ab;cd;ef" at index 0 with ';', startCol 1 and
            // countCol 1, the result is (3,5).
            int endPos = lastColStart + lastColLength;

            return (startPos, endPos);
        }

        // --- Internal methods ---

        // Determines bounds of the current line
        private static (int lineStart, int lineEnd, int lineNext) GetLineBounds(string text, int start)
        {
            // Scanning starts at start itself, not at the true beginning of the line, so callers
            // must pass a line's first character; a start on a line break gives an empty line.
            // lineEnd is the first '\r' or '\n' (exclusive), and lineNext follows it. For "1
            // 2\r\n3 4" from 0 the result is (0,3,5).
            int len = text.Length;
            for (int i = start; i < len; i++)
            {
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    int nextLineStart = i + 1;
                    // "\r\n" is consumed as one break so the next line does not start empty. A
                    // lone '\r' or '\n' is one break, so "\n\r" counts as two breaks with an empty
                    // line between.
                    if (c == '\r' && i + 1 < len && text[i + 1] == '\n')
                        nextLineStart = i + 2;
                    return (start, i, nextLineStart);
                }
            }
            // Last line (no newline at end)
            return (start, len, len);
        }

        // Counts columns in the segment with collapseDelimiters support
        private static int CountColumns(string text, int start, int end, char delimiter, bool collapseDelimiters)
        {
            // An empty range gives 0 in both modes. Callers reject empty lines before counting.
            if (start >= end)
                return 0;
            // With collapsing, the count is the number of runs of non-delimiter characters;
            // inDelim is true while inside such a run. With ';', "a;;b" gives 2 and ";a;" gives 1.
            if (collapseDelimiters)
            {
                int columns = 0;
                bool inDelim = false;
                for (int i = start; i < end; i++)
                {
                    if (text[i] == delimiter)
                    {
                        inDelim = false;
                    }
                    else
                    {
                        if (!inDelim)
                        {
                            columns++;
                            inDelim = true;
                        }
                    }
                }
                return columns;
            }
            else
            {
                // Counts delimiters
                int columns = 1;
                // Without collapsing, every delimiter starts a new column, even at the ends:
                // "a;;b" gives 3 and ";a;" gives 3. This matches the span count from GetCellSpans.
                for (int i = start; i < end; i++)
                {
                    if (text[i] == delimiter)
                        columns++;
                }
                return columns;
            }
        }

        // Determines the best delimiter by number of columns in the first line
        private static (char bestDelim, int bestColumns) FindBestDelimiterAndColumns(
            string text,
            int start,
            int end,
            char[] delimiters,
            bool collapseDelimiters)
        {
            // Starting at -1 lets the first candidate win even with 0 columns. The strict
            // comparison keeps the earliest candidate on ties. With the defaults, "a;b c" gives 2
            // for both space and ';', and space wins.
            int bestColumns = -1;
            // An empty candidate array would return ('\0', -1). The public callers replace an
            // empty array with the defaults before calling.
            char bestDelim = delimiters.Length > 0 ? delimiters[0] : '\0';
            foreach (var delim in delimiters)
            {
                int cols = CountColumns(text, start, end, delim, collapseDelimiters);
                if (cols > bestColumns)
                {
                    bestColumns = cols;
                    bestDelim = delim;
                }
            }
            return (bestDelim, bestColumns);
        }

        /// <summary>
        /// Adds one vote per numeric cell that contains a separator, using the same spans that
        /// ParseRow uses.
        /// </summary>
        private static void AnalyzeDecimalSeparator(string text, int lineStart, int lineEnd, char delimiter, bool collapseDelimiters, ref int dotVotes, ref int commaVotes)
        {
            var spans = GetCellSpans(text, lineStart, lineEnd, delimiter, collapseDelimiters);
            foreach (var (start, length) in spans)
            {
                // Empty cells occur only without collapsing.
                if (length == 0)
                    continue;
                if (IsNumberCell(text, start, length, out char decimalSeparator))
                {
                    if (decimalSeparator == '.')
                        dotVotes++;
                    else if (decimalSeparator == ',')
                        commaVotes++;
                }
            }
        }

        // Checks if the string can be a number (float/int/scientific) and returns the decimal separator
        private static bool IsNumberCell(string text, int start, int length, out char decimalSeparator)
        {
            // Accepts digits with at most one '.' or ',' before an optional single 'e' or 'E', and
            // a sign only directly after the exponent letter. At least one digit is required.
            // "1,5e+3" passes with ',', and "12" passes with '\0'. "1.2.3", "1e2.5" and "-5" fail,
            // so a cell with a leading sign is treated as text.
            decimalSeparator = '\0';
            if (length == 0)
                return false;
            bool hasDigit = false;
            bool hasExp = false;
            int sepCount = 0;
            char sep = '\0';
            bool lastWasExp = false;
            for (int i = 0; i < length; i++)
            {
                char c = text[start + i];
                if (c >= '0' && c <= '9')
                {
                    hasDigit = true;
                    lastWasExp = false;
                    continue;
                }
                if (c == '.' || c == ',')
                {
                    // A second separator, or any separator after the exponent, rejects the cell.
                    if ((sepCount > 0 | hasExp) == true)
                        return false;
                    sepCount++;
                    sep = c;
                    lastWasExp = false;
                    continue;
                }
                if (c == 'e' || c == 'E')
                {
                    if (hasExp)
                        return false;
                    hasExp = true;
                    lastWasExp = true;
                    continue;
                }
                if (c == '+' || c == '-')
                {
                    // A sign is allowed only right after e or E.
                    if (!lastWasExp)
                        return false;
                    // Only one sign after 'e'
                    if (i + 1 < length && (text[start + i + 1] == '+' || text[start + i + 1] == '-'))
                        return false;
                    // Clearing the flag stops a second sign from being accepted.
                    lastWasExp = false;
                    continue;
                }
                // Any other character, including spaces, rejects the cell.
                return false;
            }
            // This check keeps cells like "." or "e" from counting as numbers.
            if (!hasDigit)
                return false;
            // The separator is '\0' when the cell has none.
            decimalSeparator = sep;
            return true;
        }

        // Returns [start, length] for each cell in the line
        public static List<(int Start, int Length)> GetCellSpans(string text, int lineStart, int lineEnd, char delimiter, bool collapseDelimiters)
        {
            var spans = new List<(int, int)>();
            int curStart = lineStart;
            // With collapsing, leading, repeated and trailing delimiters are skipped, so no span
            // is empty. With ';' and lineStart 0, "a;;b" gives (0,1),(3,1).
            if (collapseDelimiters)
            {
                int i = lineStart;
                while (i < lineEnd)
                {
                    // Skip consecutive delimiters
                    while (i < lineEnd && text[i] == delimiter) i++;
                    if (i >= lineEnd)
                        break;
                    int cellStart = i;
                    while (i < lineEnd && text[i] != delimiter) i++;
                    spans.Add((cellStart, i - cellStart));
                }
            }
            else
            {
                int i = lineStart;
                // Without collapsing, i runs up to lineEnd inclusive so the line end closes the
                // last cell. "a;;b" gives (0,1),(2,0),(3,1), and ";a" gives (0,0),(1,1).
                while (i <= lineEnd)
                {
                    if (i == lineEnd || text[i] == delimiter)
                    {
                        spans.Add((curStart, i - curStart));
                        curStart = i + 1;
                    }
                    i++;
                }
            }
            return spans;
        }

        // Parses a line into cells using the best delimiter, applying startCol/countCol
        public static object[] ParseRow(
            string text,
            int lineStartCharPos,
            int lineEndCharPos,
            char delimiter,
            char decimalSeparator,
            int totalColumns,
            bool collapseDelimiters,
            int startCol,
            int countCol)
        {
            // Spans are recomputed here. A count other than totalColumns returns null, which
            // callers treat as the end of the data.
            var spans = GetCellSpans(text, lineStartCharPos, lineEndCharPos, delimiter, collapseDelimiters);
            if (spans.Count != totalColumns)
                return null;

            // The result length is countCol even when fewer columns remain, so entries that are
            // never filled stay null.
            object[] result = new object[countCol];
            // Logs an assertion when startCol is past the last column; the loop then runs zero
            // times.
            SharedLog.AddToLogAssertIf($"nmArrayInfoParser.ParseRow. Номер начальной колонки ({startCol} выходит за пределы выявленного массива (всего возможно колонок: {countCol}).", startCol >= totalColumns);
            // i indexes columns in the line, and localIdx indexes the result.
            for (int i = startCol; (i < startCol + countCol) && (i < totalColumns); i++)
            {
                int localIdx = i - startCol;
                try
                {
                    var (start, length) = spans[i];
                    if (length == 0)
                    {
                        // Empty cells, which occur only without collapsing, become empty strings.
                        result[localIdx] = String.Empty;
                        continue;
                    }

                    if (IsNumberCell(text, start, length, out char localDecimalSeparator))
                    {
                        string numStr = text.Substring(start, length);
                        // The culture follows the array-wide separator, not the cell's own: '.'
                        // uses the invariant culture, and anything else uses ru-RU.
                        // NumberStyles.Float permits no group separators, so under the invariant
                        // culture "1,5" fails TryParse and is kept as text.
                        CultureInfo culture = (decimalSeparator == '.') ? CultureInfo.InvariantCulture : new CultureInfo("ru-RU");
                        if (Double.TryParse(numStr, NumberStyles.Float, culture, out double d))
                        {
                            result[localIdx] = d;
                            continue;
                        }
                        else
                        {
                            // Cells that pass IsNumberCell but fail TryParse, such as "e5", keep
                            // their original text.
                            result[localIdx] = numStr;
                            continue;
                        }
                    }
                    else
                    {
                        result[localIdx] = text.Substring(start, length);
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    // Logs the line column and result index with the exception, then rethrows, so
                    // the whole parse fails.
                    SharedLog.AddToLog($"nmArrayInfoHelper.ParseRow. В тексте colIndex: {i}. В данных arrIndex: {localIdx}.", ex, true);
                    throw ex;
                }
            }
            return result;
        }
    }
}
