using System;
using SolidWorks.Interop.sldworks;

namespace swUtils
{
    /// <summary>
    /// Starting the CAD system for the module.
    /// </summary>
    public static class swUtils
    {
        /// <summary>
        /// Starts SolidWorks through its application object and gives back that object, with the id of the
        /// SolidWorks process in pid.
        /// </summary>
        public static object StartSwApp(ref int pid)
        {
            SldWorks swApp = (SldWorks)Activator.CreateInstance(Type.GetTypeFromProgID("SldWorks.Application"));
            pid = swApp.GetProcessID();
            return swApp;
        }
    }
}
