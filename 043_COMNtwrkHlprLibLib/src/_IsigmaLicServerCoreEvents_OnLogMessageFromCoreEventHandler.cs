/*
 * Delegate for a COM log event that carries one message string marshalled as a BSTR.
 */
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    [ComVisible(false)]
    public delegate void _IsigmaLicServerCoreEvents_OnLogMessageFromCoreEventHandler([In, MarshalAs(UnmanagedType.BStr)] string sMessage);
}
