using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Kompas6API5;

namespace nmkmpsIntegratorUtils
{
    /// <summary>
    /// Creates and releases the KOMPAS-3D application objects by ProgID through COM. Mono has no COM
    /// activation (Type.GetTypeFromProgID throws NotImplementedException) and releases no managed object,
    /// so there the class that carries the [ProgId] of the API's assembly is created and nothing is released.
    /// </summary>
    public static class cmpsComRoute
    {
        public static Type GetTypeFromProgID(string progID)
        {
            try
            {
                return Type.GetTypeFromProgID(progID);
            }
            catch (NotImplementedException)
            {
                return typeof(KompasObject).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progID);
            }
        }

        public static void ReleaseComObject(object o)
        {
            if (Marshal.IsComObject(o))
                Marshal.ReleaseComObject(o);
        }
    }
}
