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
            const string progID = "SldWorks.Application";
            Type swType;
            try { swType = Type.GetTypeFromProgID(progID); }
            catch (NotImplementedException) { swType = typeof(SldWorks).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progID); }

            SldWorks swApp = (SldWorks)Activator.CreateInstance(swType);
            pid = swApp.GetProcessID();
            return swApp;
        }
    }
}
