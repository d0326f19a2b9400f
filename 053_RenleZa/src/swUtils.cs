using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;

namespace swUtils
{
    /// <summary>
    /// Starting the CAD system for the module.
    /// </summary>
    public static class swUtils
    {
        /// <summary>
        /// Starts SolidWorks through its application object (ProgID "SldWorks.Application") and gives back that
        /// object, with the id of the SolidWorks process in pid. Mono has no COM activation: there the class of
        /// the API's assembly that carries that ProgID is created.
        /// </summary>
        public static object StartSwApp(ref int pid)
        {
            SldWorks swApp = (SldWorks)Activator.CreateInstance(GetTypeFromProgID("SldWorks.Application"));
            pid = swApp.GetProcessID();
            return swApp;
        }

        /// <summary>
        /// The COM class registered under progID. Mono has no COM activation: there it is the class of the API's
        /// assembly that carries that ProgID.
        /// </summary>
        public static Type GetTypeFromProgID(string progID)
        {
            try { return Type.GetTypeFromProgID(progID); }
            catch (NotImplementedException) { return typeof(SldWorks).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progID); }
        }

        /// <summary>
        /// The COM class registered under clsid; under Mono the class of the Flow Simulation API's assembly that
        /// carries that Guid.
        /// </summary>
        public static Type GetTypeFromCLSID(Guid clsid)
        {
            try { return Marshal.GetTypeFromCLSID(clsid); }
            catch (PlatformNotSupportedException) { return typeof(NIKCommonApiLib.BaseApiObject).Assembly.GetTypes().FirstOrDefault(t => t.IsClass && t.GUID == clsid); }
        }

        /// <summary>
        /// Releases a COM object; an object of the API's own assembly (under Mono) holds no COM reference.
        /// </summary>
        public static void ReleaseComObject(object o)
        {
            if (Marshal.IsComObject(o)) Marshal.ReleaseComObject(o);
        }
    }
}
