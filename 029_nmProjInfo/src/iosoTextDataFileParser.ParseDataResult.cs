/*
 * Parses delimited numeric text into rows of doubles. ParseDataAuto picks one column delimiter and
 * one decimal separator from the default sets via Csv.AutodetectDelimiters. DetectStartLine then
 * finds the first all-numeric row, and ParseData reads from there, using the lines above it as
 * captions. ParseDataResult reports the outcome with the failing line and cell, or with the
 * caption and column counts.
 */
using static CalraTo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace nmProjInfo
{
    public partial class iosoTextDataFileParser
    {
        /// <summary>
        /// Candidates are double quote, single quote, semicolon, comma and tab; ParseDataAuto uses
        /// only the one at the detected index.
        /// </summary>
        private const string DefaultColDelimiters   = "\"';,\t";
        private const string DefaultDecimalDelimiters = ".,";

        /// <summary>
        /// Index and count fields stay -1 when they do not apply, e.g. LineIndex and CellIndex on
        /// success.
        /// </summary>
        public class  ParseDataResult
        {
            public enum Codes
            {
                Success,
                BadCellFormat,
                EmptyData,
                TooFewCaptions,
                TooManyCaptions,
                BadCellCount, // The line's cell count differs (the code that iosoTextDataFileParser.cs gives).
                CellFormat = BadCellFormat, NoColData = EmptyData, CaptionsCountLess = TooFewCaptions, DataCountLess = TooManyCaptions // The names that SelteRex uses.
            }

            public ParseDataResult() { }
            public ParseDataResult(Codes code) : this()
            {
                this.Code = code;
            }
            public ParseDataResult(Codes code, int lineIndex, int cellIndex) : this(code)
            {
                this.LineIndex = lineIndex;
                this.CellIndex = cellIndex;
            }
            public ParseDataResult(Codes code, int lineIndex, int cellIndex, int captions, int dataColumns) : this(code)
            {
                this.LineIndex = lineIndex;
                this.CellIndex = cellIndex;
                this.Captions = captions;
                this.DataColumns = dataColumns;
            }

            public Codes Code;
            public int LineIndex = -1;
            public int CellIndex = -1;
            public int Captions = -1;
            public int DataColumns = -1;

        }

        public static int DetectStartLine(List<string> lines, bool firstLineIsColCaptions, char decimalDelimiter, char[] colDelimiters)
        {
            for (int i = firstLineIsColCaptions ? 1 : 0; i < lines.Count; i++)
            {
                string[] cells = lines[i].Split(colDelimiters, StringSplitOptions.RemoveEmptyEntries);
                // Split never yields null, and lines with fewer than two cells are passed over.
                if (cells?.Length >= 2)
                {
                    int j = 0;
                    for (; j < cells.Length; j++)
                    {
                        if (!Csv.CellIsDouble(cells, j, decimalDelimiter))
                        {
                            break;
                        }
                    }
                    // j reaches cells.Length only when the inner loop ran without a break.
                    if (cells.Length == j)
                    {
                        return i;
                    }
                }
            }
            return lines.Count;
        }

        public static ParseDataResult ParseData(List<string> lines, int startLineIndex, bool firstLineIsColCaptions, char decimalDelimiter, char[] colDelimiters, out List<double[]> data, out List<string> paramsCaptions)
        {
            data = new List<double[]>();
            paramsCaptions = new List<string>();
 
            // Lines with fewer than two cells are skipped rather than reported.
            for (int l = startLineIndex; l < lines.Count; l++)
            {
                string[] cells = lines[l].Split(colDelimiters, StringSplitOptions.RemoveEmptyEntries);
                if (cells?.Length >= 2)
                {
                    double[] arrData = new double[cells.Length];
                    for (int i = 0; i < cells.Length; i++)
                    {
                        if (!Csv.CellToDouble(cells, i, decimalDelimiter, out double d))
                        {
                            // Stops at the first bad cell, giving its line and cell index; data
                            // then holds only the rows before it.
                            return new ParseDataResult(ParseDataResult.Codes.BadCellFormat, l, i);
                        }
                        arrData[i] = d;
                    }
                    // The first kept row fixes the width; later rows of another width are left out
                    // without an error.
                    if (data.Count == 0 || data[0].Length == arrData.Length)
                    {
                        data.Add(arrData);
                    }
                }
            }

            if (data.Count == 0)
            {
                return new ParseDataResult(ParseDataResult.Codes.EmptyData);
            }

            int count = data[0].Length;

            // Without captions, success reports 0 captions and the first row's width.
            if (!firstLineIsColCaptions)
            {
                return new ParseDataResult(ParseDataResult.Codes.Success, -1, -1, 0, count);
            }

            // Every line above the start line is joined into one caption string; e.g. header
            // "t;p;v" over 3-column data yields three captions and Success.
            string strCaptions = string.Join(" ", lines.GetRange(0, startLineIndex));
            paramsCaptions.AddRange(strCaptions.Split(colDelimiters, StringSplitOptions.RemoveEmptyEntries));
            if (paramsCaptions == null || paramsCaptions.Count < count)
            {
                return new ParseDataResult(ParseDataResult.Codes.TooFewCaptions, -1, -1, paramsCaptions == null ? 0 : paramsCaptions.Count, count);
            }
            if (paramsCaptions.Count > count)
            {
                return new ParseDataResult(ParseDataResult.Codes.TooManyCaptions, -1, -1, paramsCaptions.Count, count);
            }

            return new ParseDataResult(ParseDataResult.Codes.Success, -1, -1, paramsCaptions.Count, count);
        }

        public static ParseDataResult ParseDataAuto(List<string> lines, bool firstLineIsColCaptions, out List<double[]> data, out List<string> paramsCaptions)
        {
            // AutodetectDelimiters sets ColumnIndex and DecimalIndex in delimiters, which index
            // the default strings below.
            Csv.Delimiters delimiters = new Csv.Delimiters(DefaultColDelimiters, DefaultDecimalDelimiters);
            Csv.AutodetectDelimiters(lines, delimiters);
            char[] colDelimiters = new[] { DefaultColDelimiters[delimiters.ColumnIndex] };
            char decimalDelimiter = DefaultDecimalDelimiters[delimiters.DecimalIndex];
            // If no numeric line is found the index equals lines.Count, so ParseData returns
            // EmptyData.
            int lineIndex = DetectStartLine(lines, firstLineIsColCaptions, decimalDelimiter, colDelimiters);
            return ParseData(lines, lineIndex, firstLineIsColCaptions, decimalDelimiter, colDelimiters, out data, out paramsCaptions);
        }
    }
}
