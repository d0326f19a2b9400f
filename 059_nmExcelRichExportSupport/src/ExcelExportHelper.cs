/*
 * Fills an Excel worksheet from tab-separated text files: one input file laid out from column B,
 * and output files placed to its right at a column offset the caller supplies. Each reader passes
 * a file's first line to a header routine, whose returned column count becomes the method's
 * result. It writes every later line as a row of cells starting at worksheet row 6. Both readers
 * use the same row constants, so input and output rows line up by line number.
 */
using System;
using System.Text;
using Microsoft.Office.Interop.Excel;
using System.IO;
using System.Runtime.InteropServices;

namespace nmExcelRichExportSupport
{
    //  "http://stackoverflow.com/questions/158706/how-to-properly-clean-up-excel-interop-objects-in-c-sharp"
    public partial class ExcelExportHelper
    {
        /// <summary>
        /// The layout rows are 2, then the header at 4, then the first value row at 6. Columns
        /// shift right by one, so field 0 lands in column B.
        /// </summary>
        private const int _iProjectIndex = 2;
        private const int _iHeaderIndex = _iProjectIndex + 2;
        private const int _iValsIndex = _iHeaderIndex + 2;
        private const int _iStartColOffset = 1;

        private static void AddInputVals(Microsoft.Office.Interop.Excel.Worksheet ws, String sParamString, int iCurrentIndex)
        {
            // A line without tabs still yields one field, so column B is always written. The first
            // field gets only a left edge, and the others get a fill plus a thin full border.
            string[] split = sParamString.Split('\t');
            int iCount = split.Length;
            for (int j = 0; j < iCount; j++)
            {
                Range rng= (Range)ws.Cells[(_iValsIndex - 1 + iCurrentIndex), (j + 1 + _iStartColOffset)];                                
                if (j>0)
                {
                    rng.Interior.ColorIndex = 2;
                    rng.Borders.LineStyle = XlLineStyle.xlContinuous;
                    rng.Borders.Weight = XlBorderWeight.xlThin;
                }
                else
                {
                    rng.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = XlLineStyle.xlContinuous;
                    rng.Borders[XlBordersIndex.xlEdgeLeft].Weight = XlBorderWeight.xlThin;
                }
                rng.Value2 = split[j];
                
            }
        }
        private static int AddInputFileData(Microsoft.Office.Interop.Excel.Worksheet ws, String sPathToInputTextFile)
        {
            int iInputColCount = 0;
            // A missing file writes nothing and returns 0 columns.
            if (File.Exists(sPathToInputTextFile))
            {
                // Получить содержимое файла 
                using (StreamReader fileReader = new StreamReader(sPathToInputTextFile, System.Text.Encoding.Default))
                {
                    // Указать путь и разделить файл на строки.
                    int iCurrentLine = 0;
                    while (fileReader.Peek() >= 0)
                    {
                        string sCurrentLine = fileReader.ReadLine();
                        // Only the first line is treated as the header.
                        if (iCurrentLine == 0)
                        {
                            iInputColCount = AddInputHeader(ws, sCurrentLine);
                        }
                        else
                        {
                            AddInputVals(ws, sCurrentLine,iCurrentLine);
                        }
                        iCurrentLine++;
                    };
                    // After the loop, iCurrentLine equals the number of lines read. With a header
                    // and two data lines it is 3, giving row 5+3-1 = 7, the last data row. Only
                    // column B gets the bottom edge, and it is skipped when there are no data
                    // lines.
                    if (iCurrentLine > 1)
                    {
                        Range rng = (Range)ws.Cells[_iValsIndex - 1 + iCurrentLine - 1, _iStartColOffset + 1];
                        rng.Borders[XlBordersIndex.xlEdgeBottom].LineStyle = XlLineStyle.xlContinuous;
                        Release(rng);
                    }
                }
            }
            return iInputColCount;
        }
        private static void AddOutputVals(Microsoft.Office.Interop.Excel.Worksheet ws, int iOffsetFromInput, String sParamString, int iCurrentIndex, int iColorIndexRow)
        {
            string[] split = sParamString.Split('\t');
            int iCount = split.Length;
            // Starting at 1 skips the first field, so a line without tabs writes no cells. Field 1
            // goes to column iOffsetFromInput+2.
            for (int j = 1; j < iCount; j++)
            {
                Range rng = (Range)ws.Cells[(_iValsIndex - 1 + iCurrentIndex), (j + 1 + iOffsetFromInput)];

                rng.Interior.ColorIndex = iColorIndexRow;
                rng.Borders.LineStyle = XlLineStyle.xlContinuous;
                rng.Borders.Weight = XlBorderWeight.xlThin;
                rng.Value2 = split[j];

                // The thick left edge on the first written column visually separates this output
                // block from the columns before it.
                if (j == 1)
                {
                    rng.Borders[XlBordersIndex.xlEdgeLeft].Weight = XlBorderWeight.xlThick;
                }
            }
        }
        private static int AddOutputFileData(Microsoft.Office.Interop.Excel.Worksheet ws, int iOffsetFromInput, String sPathToOutputTextFile, int iColorIndexHeader, int iColorIndexRow, String sHeaderText)
        {
            int iOutputColCount = 0;
            // This uses the same line loop as the input reader, but draws no closing bottom
            // border.
            if (File.Exists(sPathToOutputTextFile))
            {
                // Получить содержимое файла 
                using (StreamReader fileReader = new StreamReader(sPathToOutputTextFile, System.Text.Encoding.Default))
                {
                    int iCurrentLine = 0;
                    while (fileReader.Peek() >= 0)
                    {
                        string sCurrentLine = fileReader.ReadLine();
                        if (iCurrentLine == 0)
                        {
                            // The header colour and caption are passed only to the header routine,
                            // while iColorIndexRow fills every data cell.
                            iOutputColCount = AddOutputHeader(ws, iOffsetFromInput, sCurrentLine, iColorIndexHeader,sHeaderText);
                        }
                        else
                        {
                            AddOutputVals(ws,iOffsetFromInput, sCurrentLine, iCurrentLine, iColorIndexRow);
                        }
                        iCurrentLine++;
                    };
                }
            }
            return iOutputColCount;
        }
    }
}
