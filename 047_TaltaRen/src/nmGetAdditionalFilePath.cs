/*
 * Reads the SampleDir value under the application's key in HKEY_LOCAL_MACHINE and builds a folder
 * path from it. A missing key or value becomes "" in GetAdditionalFilePath, which
 * GetLocalNXIntModuleFolder then turns into null.
 */
using System;
using Microsoft.Win32;

namespace TaltaRen
{
    public class nmGetAdditionalFilePath
    {
        public static string csRegKeyRootName = @"Software\QuariLix";
        public static string csRegKeyAppName  = csRegKeyRootName + @"\IOSO";

        public static string GetAdditionalFilePath()
        {
            RegistryKey baseKey = null;
            RegistryKey keyApp  = null;
            object      oVal    = null;

            // Registry32 opens the 32-bit view, so on 64-bit Windows the key is read through
            // WOW6432Node redirection.
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            keyApp  = baseKey.OpenSubKey(csRegKeyAppName);
            if (null == keyApp)
                return "";
            oVal    = keyApp.GetValue("SampleDir", null);
            if (null == oVal)
                return "";
            // The cast expects a string-typed registry value; any other value type throws
            // InvalidCastException here.
            return (String)oVal;
        }

        public static string GetLocalNXIntModuleFolder()
        {
            string sInstallFolder = null;

            sInstallFolder = TaltaRen.nmGetAdditionalFilePath.GetAdditionalFilePath();

            if (String.IsNullOrEmpty(sInstallFolder))
                return null;

            // The install folder is expected without a trailing backslash, since one is prepended
            // here.
            return sInstallFolder + @"\Integration\Windows\NX";
        }
    }
}
