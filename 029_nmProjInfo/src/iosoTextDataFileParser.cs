using System;
using System.Collections.Generic;
using nmShared;
using CalraTo;
using static CalraTo.Utils;

namespace nmProjInfo
{
    public partial class iosoTextDataFileParser
    { 
#if false // repeat of iosoTextDataFileParser.ParseDataResult.cs
        public const string DefaultColDelimiters = " \t;\"'|";  
        public const string DefaultDecimalDelimiters = ".,";

        public class ParseDataResult
        {
            public enum Codes { Success, BadCellFormat, EmptyData, TooFewCaptions, TooManyCaptions, BadCellCount }
            public Codes Code = Codes.Success;
            public int LineIndex = -1;
            public int CellIndex = -1;
            public int Captions = -1;
            public int DataColumns = -1;

            public ParseDataResult()
            {
            }

            public ParseDataResult(Codes code)
                : this()
            {
                Code = code;
            }

            public ParseDataResult(Codes code, int lineIndex, int cellIndex)
                : this(code)
            {
                LineIndex = lineIndex;
                CellIndex = cellIndex;
            }

            public ParseDataResult(Codes code, int lineIndex, int cellIndex, int captions, int dataColumns)
                : this(code)
            {
                LineIndex = lineIndex;
                CellIndex = cellIndex;
                Captions = captions;
                DataColumns = dataColumns;
            }
        }

        /// <summary>
        /// Возвращает номер строки, с которой начинаются данные
        ///  - Если строки с заголовками присутствуют, усе строки (c 0 до dataLineIdx-1) содержат заголовки.
        ///  - строки после dataLineIdx назад должны содержать N чисел разделенных колонки
        /// Если совпадения не найдено - возвращает lines.Count
        /// </summary>
        public static int DetectStartLine(List <string> lines, bool firstLineIsColCaptions, char decimalDelimiter, char[] colDelimiters)
        {
          // line loop
          for (int iLineIdx = firstLineIsColCaptions ? 1 : 0; iLineIdx < lines.Count; iLineIdx++)
          {
            string [] words = lines[iLineIdx].Split(colDelimiters, StringSplitOptions.RemoveEmptyEntries);

            if (words == null || words.Length < 2) continue; // неверный формат

            int iWordIndex = 0;
            for (iWordIndex = 0; iWordIndex < words.Length; iWordIndex++)
            {
              if (!Csv.CellIsDouble(words,iWordIndex, decimalDelimiter))
              {
                break;
              }
            }
            if (words.Length == iWordIndex)
            {
              return iLineIdx;
            }
          }

          // совпадений не найдено
          return lines.Count;
        }
#endif
        
        public static ParseDataResult ParseLine(string line, char[] colDelimiters, char decimalDelimiter, ref int cols, ref double[] row, int minimumCols= -1, bool multidelimiters = false)
        {
          string[] words = line.Split(colDelimiters, multidelimiters ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);

          
          // если число колонок задано и не совпадает с найденным в результате разбиения - это ошибка
          if (cols >= 0 && words.Length != cols)
          {
            return new ParseDataResult(ParseDataResult.Codes.BadCellCount, 0, words.Length);
          }

          // minimum cols specified and not equal to words.Length - это ошибка
          if (minimumCols > 0 && words.Length < minimumCols )
          {
            return new ParseDataResult(ParseDataResult.Codes.BadCellCount, 0, words.Length);
          }

          cols = words.Length;
          if (row == null || (cols != row.Length))
          {
              row = new double[words.Length];
          }

          // Все ячейки должны быть числами - попытка преобразования
          for (int i = 0 /* start */; i < words.Length; i++)
          {
            if (! Csv.CellToDouble(words, i, decimalDelimiter, out row[i]))
            {
              
              return new ParseDataResult(ParseDataResult.Codes.BadCellFormat, 0, i);
            }
          }
          return new ParseDataResult(ParseDataResult.Codes.Success, 0, cols);
        }

        public static ParseDataResult ParseData(List <string> lines, int startLineIndex, bool firstLineIsColCaptions, char decimalDelimiter, char[] colDelimiters, out List<double[]> data, out List<string> paramsCaptions, bool breakOnCellsCountMismatch = false, int minimumCols =-1, bool multidelimiters = false)
        {

          int columnCount = -1;
          data = new List<double[]>();
          paramsCaptions = new List<string>();

          for (int lineIndex = startLineIndex; lineIndex < lines.Count; lineIndex++)
          {
            string line = lines[lineIndex];

            double[] row = null;
            ParseDataResult result = iosoTextDataFileParser.ParseLine(line, colDelimiters, decimalDelimiter, ref columnCount, ref row, minimumCols, multidelimiters);
            if (result.Code != ParseDataResult.Codes.Success)
            {
              if (result.Code == ParseDataResult.Codes.BadCellCount && breakOnCellsCountMismatch) // строка с другим числом ячеек пропускается
                continue;
              else
              {
                SharedLog.AddToLogAssert(string.Format("iosoTextDataFileParser.ParseData. Ошибка в строке {0}. Код: {1}. Ячейка: {2}", lineIndex, result.Code, result.CellIndex));
                result.LineIndex = lineIndex;
                return result;
              }
            }

            data.Add(row);
          }


          if (data.Count == 0)
          {
            SharedLog.AddToLogAssert("iosoTextDataFileParser.ParseData. Массив не обнаружен.");
            return new ParseDataResult(ParseDataResult.Codes.EmptyData);
          }
          columnCount = data[0].Length;

          // Далее - заголовки столбцов
          if (!firstLineIsColCaptions)
          {
            return new ParseDataResult(ParseDataResult.Codes.Success, -1, -1, 0, columnCount);
          }

          string line1 = string.Join(" ", lines.GetRange(0, startLineIndex));
          paramsCaptions.AddRange(line1.Split(colDelimiters, StringSplitOptions.RemoveEmptyEntries));  // ! не с минусом startLineIdx, т.к. stratLineIdx учитывает строку с заголовками
          
          if (paramsCaptions == null || paramsCaptions.Count < columnCount) {
            SharedLog.AddToLogAssert("iosoTextDataFileParser.ParseData. Слишком мало заголовков в строке: '" + line1 + "'.");
            return new ParseDataResult(ParseDataResult.Codes.TooFewCaptions, -1, -1, paramsCaptions.Count, columnCount);
          }
          if (paramsCaptions.Count > columnCount)
          {
            SharedLog.AddToLogAssert("iosoTextDataFileParser.ParseData. Слишком много заголовков в строке: '" + line1 + "'.");
            return new ParseDataResult(ParseDataResult.Codes.TooManyCaptions, -1, -1, paramsCaptions.Count, columnCount);
          }

          SharedLog.AddToLog($"iosoTextDataFileParser.ParseData. Массив {columnCount}*{data.Count} успешно выделен из текста.");
          return new ParseDataResult(ParseDataResult.Codes.Success, -1, -1, paramsCaptions.Count, columnCount);
        }

        public static ParseDataResult ParseDataAuto(List<string> lines, bool firstLineIsColCaptions, out List<double[]> data, out List<string> paramsCaptions, bool breakOnDataFormatMismatch = false )
        {
          Csv.Delimiters delimiters = new Csv.Delimiters(DefaultColDelimiters, DefaultDecimalDelimiters);
          Csv.AutodetectDelimiters(lines, delimiters);

          // Ищем начало данных. Разбиение на столбцы осуществляем в соответсвии с кандидатами в разделители
          char[] colDelimiters = new char[] {DefaultColDelimiters[delimiters.ColumnIndex] };
          char decimalDelimiter = DefaultDecimalDelimiters[delimiters.DecimalIndex];

          int startLine = DetectStartLine(lines, firstLineIsColCaptions, decimalDelimiter, colDelimiters);

          // Читаем числа
          return ParseData(lines, startLine, firstLineIsColCaptions, decimalDelimiter, colDelimiters, out data, out paramsCaptions, breakOnDataFormatMismatch, multidelimiters: char.IsWhiteSpace(colDelimiters[0]));
        }
    }
}
