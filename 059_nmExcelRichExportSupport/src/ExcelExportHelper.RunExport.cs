using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace nmExcelRichExportSupport
{
    public partial class ExcelExportHelper
    {
        /// <summary>
        /// Excel palette indexes: the input header is grey; the output and synthetic blocks get a
        /// header colour and a row colour each.
        /// </summary>
        private const int _iInputHeaderColor = 15;
        private const int _iOutputHeaderColor = 36;
        private const int _iOutputRowColor = 19;
        private const int _iSynHeaderColor = 35;
        private const int _iSynRowColor = 24;

        /// <summary>
        /// Writes the tab-separated exports of the input, output and synthetic grids side by side
        /// into a new workbook and saves it as sXlsPath: the project name on row 2, the headers on
        /// row 4, the values from row 6. An empty synthetic path leaves that block out.
        /// </summary>
        public static void RunExport(String sProjectName, String sPathToInputTextFile, String sPathToOutputTextFile, String sPathToSynTextFile, String sXlsPath)
        {
            Application excelApp = null;
            Workbooks wbs = null;
            Workbook wb = null;
            Worksheet ws = null;
            try
            {
                excelApp = new ApplicationClass();
                excelApp.Visible = false;
                excelApp.DisplayAlerts = false;
                wbs = excelApp.Workbooks;
                wb = wbs.Add(Missing.Value);
                ws = (Worksheet)wb.Worksheets[1];

                Range rng = (Range)ws.Cells[_iProjectIndex, 1 + _iStartColOffset];
                rng.Value2 = sProjectName;
                rng.Font.Bold = true;
                Release(rng);

                // Each block starts right after the previous one: the output block skips its first
                // field (the row label the input block already shows).
                int iInputColCount = AddInputFileData(ws, sPathToInputTextFile);
                int iOutputColCount = AddOutputFileData(ws, iInputColCount, sPathToOutputTextFile, _iOutputHeaderColor, _iOutputRowColor, "Outputs");
                if (!String.IsNullOrEmpty(sPathToSynTextFile))
                    AddOutputFileData(ws, iInputColCount + iOutputColCount, sPathToSynTextFile, _iSynHeaderColor, _iSynRowColor, "Synthetic");

                wb.SaveAs(sXlsPath, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                    XlSaveAsAccessMode.xlNoChange, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            finally
            {
                if (wb != null) wb.Close(false, Missing.Value, Missing.Value);
                if (excelApp != null) excelApp.Quit();
                Release(ws);
                Release(wb);
                Release(wbs);
                Release(excelApp);
            }
        }

        /// <summary>
        /// Header fields on row 4 from column 2, bold on the grey header colour; returns the field count.
        /// </summary>
        private static int AddInputHeader(Worksheet ws, String sHeaderString)
        {
            string[] split = sHeaderString.Split('\t');
            for (int j = 0; j < split.Length; j++)
            {
                Range rng = (Range)ws.Cells[_iHeaderIndex, j + 1 + _iStartColOffset];
                rng.Value2 = split[j];
                rng.Font.Bold = true;
                rng.Interior.ColorIndex = _iInputHeaderColor;
                rng.Borders.LineStyle = XlLineStyle.xlContinuous;
                rng.Borders.Weight = XlBorderWeight.xlThin;
                Release(rng);
            }
            return split.Length;
        }

        /// <summary>
        /// Header fields from index 1 on row 4, starting at column iOffsetFromInput + 2 like
        /// AddOutputVals, with sHeaderText above the block; returns the count of fields written.
        /// </summary>
        private static int AddOutputHeader(Worksheet ws, int iOffsetFromInput, String sHeaderString, int iColorIndexHeader, String sHeaderText)
        {
            string[] split = sHeaderString.Split('\t');
            Range rngCaption = (Range)ws.Cells[_iHeaderIndex - 1, 2 + iOffsetFromInput];
            rngCaption.Value2 = sHeaderText;
            rngCaption.Font.Bold = true;
            Release(rngCaption);
            for (int j = 1; j < split.Length; j++)
            {
                Range rng = (Range)ws.Cells[_iHeaderIndex, j + 1 + iOffsetFromInput];
                rng.Value2 = split[j];
                rng.Font.Bold = true;
                rng.Interior.ColorIndex = iColorIndexHeader;
                rng.Borders.LineStyle = XlLineStyle.xlContinuous;
                rng.Borders.Weight = XlBorderWeight.xlThin;
                if (j == 1)
                {
                    rng.Borders[XlBordersIndex.xlEdgeLeft].Weight = XlBorderWeight.xlThick;
                }
                Release(rng);
            }
            return split.Length - 1;
        }

        /// <summary>
        /// Frees an Excel object (see the link at the top of ExcelExportHelper.cs).
        /// </summary>
        private static void Release(object o)
        {
            if (o != null && Marshal.IsComObject(o))
                Marshal.ReleaseComObject(o);
        }
    }
}
