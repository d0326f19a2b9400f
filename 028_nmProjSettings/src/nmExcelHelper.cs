/*
 * Static helpers for Microsoft Excel work: testing whether a workbook's VBA project can be read,
 * building an nmShared.nmExcelFiles from two data file paths, and checking that Excel is
 * registered as a COM class.
 */
using System;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;


namespace nmProjSettings
{
    public class nmExcelHelper
    {
        public static bool IsExcelProjectVBALocked(Excel.Workbook wrkBook)
        {
            try
            {
                // Any exception while reading the VBA project list counts as locked, so refused
                // VBA access and a locked project both return true.
                int u = wrkBook.VBProject.VBE.VBProjects.Count;
            }
            catch
            {
                return true;
            }

            return false;
        }

        public static nmShared.nmExcelFiles CreateFromDatFiles(string sInDat, string sOutDat)
        {
            nmShared.nmExcelFiles excel = new nmShared.nmExcelFiles();

            // With an empty input path the object is returned unfilled, and sOutDat is not looked
            // at.
            if (sInDat != "")
            {
                excel.CreateFromDatFiles(sInDat, sOutDat);
            }

            return excel;
        }

        public nmExcelHelper()
        {}

        // Самый простой способ проверить есть ли установленный на машине Excel.
        public static bool CheckExcelInstallation()
        {
            Type t = Type.GetTypeFromProgID("Excel.Application");

            if (null == t)
                return false;

            if (!t.IsCOMObject)
                return false;

            if (t.GUID == Guid.Empty)
                return false;


            return true;
        }



    }

}
