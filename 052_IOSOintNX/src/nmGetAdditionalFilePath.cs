/*
 * Finds the local integration module folder from a SampleDir value stored under a fixed key in the
 * 32-bit view of HKEY_LOCAL_MACHINE.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace IOSOintNX
{
    public class nmGetAdditionalFilePath
    {
        public static string csRegKeyRootName = "Software\\SIGMA Technology";
        public static string csRegKeyAppName = csRegKeyRootName + "\\IOSO";

        /// <summary>
        /// Returns "" when the key or the SampleDir value is missing; a non-string value makes the
        /// cast throw.
        /// </summary>
        public static string GetAdditionalFilePath()
        {
            RegistryKey reghive_LocalMachine_Software_View32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            RegistryKey reghive_IOSO_App = reghive_LocalMachine_Software_View32.OpenSubKey(csRegKeyAppName);

            if (reghive_IOSO_App == null)
                return "";
            object oValueSampleDir = reghive_IOSO_App.GetValue("SampleDir");
            if (oValueSampleDir == null)
                return "";
            return (string)oValueSampleDir;
        }
        /// <summary>
        /// Returns null rather than "" when no sample folder is known; otherwise appends
        /// Integration\Windows\NX, e.g. C:\S gives C:\S\Integration\Windows\NX.
        /// </summary>
        public static string GetLocalNXIntModuleFolder()
        {
            // 3.1 find for additional part (subdirectory) of path: "Integration\\Windows\\NX"
            Object oNxModulePath_value = nmGetAdditionalFilePath.GetAdditionalFilePath();
            if (string.IsNullOrEmpty((string)oNxModulePath_value))
                return null;

            return (string)(oNxModulePath_value) + "\\Integration\\Windows\\NX";
        }
    }
}
