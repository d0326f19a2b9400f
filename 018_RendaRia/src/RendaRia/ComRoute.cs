using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace RendaRia
{
    /// <summary>
    /// COM activation and release for the module. Mono has no COM activation by ProgID and no release of a managed
    /// object: there the Excel interop's application class stands for the class registered as "Excel.Application",
    /// and its objects hold no COM reference to release.
    /// </summary>
    public static class ComRoute
    {
        public static Type GetTypeFromProgID(string progID)
        {
            try { return Type.GetTypeFromProgID(progID); }
            catch (NotImplementedException) { return progID == "Excel.Application" ? typeof(ApplicationClass) : null; }
        }

        public static int ReleaseComObject(object o)
        {
            return Marshal.IsComObject(o) ? Marshal.ReleaseComObject(o) : 0;
        }
    }
}
