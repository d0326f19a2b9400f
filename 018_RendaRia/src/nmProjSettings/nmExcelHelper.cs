/*
 * Excel helpers that probe a workbook's VBA project, build an nmExcelFiles object from data file
 * paths, and check whether Excel is registered through its ProgID.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop;
using System;
using System.Windows.Forms;

namespace nmProjSettings {
    public delegate bool CheckParamNamesEventHandler( object oParamNames );

    public class nmExcelHelper {
        public static bool IsExcelProjectVBALocked( Microsoft.Office.Interop.Excel.Workbook wrkBook ) {
            int iVBPjComponentsCnt;
            try {
                // Reading the VBA project collection throws when access is denied, and any such
                // exception is reported as locked.
                iVBPjComponentsCnt = wrkBook.VBProject.VBE.VBProjects.Count;
            }
            catch {
                return true;
            }
            return false;
        }

        public nmExcelHelper()
        {
        }
        public static nmExcelFiles CreateFromDatFiles(string sInDat, string sOutDat)
        {
            nmExcelFiles oExcelFiles = new nmExcelFiles();
            // Only an empty string skips loading, so the returned object is then left unpopulated.
            if (sInDat != "") {
                oExcelFiles.CreateFromDatFiles(sInDat, sOutDat);
            }
            return oExcelFiles;
        }
        public static bool CheckExcelInstallation() {
            Type ExcelObjType = RendaRia.ComRoute.GetTypeFromProgID("Excel.Application");
            // A null type means the Excel.Application ProgID could not be resolved, which is read
            // as Excel not being installed.
            if (null == ExcelObjType)
                return false;
            return true;
        }
    }
}
