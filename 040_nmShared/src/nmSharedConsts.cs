using static nmMUI.nmMUISupport;
using System;

namespace nmShared
{
    /// <summary>
    /// Return static path and file names or parts of these names
    /// </summary>
    public class nmAdditionalFolderConsts
    {
        //Sample app folders separated by "\"   //обратить внимание! если изменить будет ошибка и при классическом рассчете это не видно!

        /// <summary>
        /// Particular samples folder
        /// </summary>
        public static readonly string csAdditionalFilesSampleFolderName = "\\Samples\\NM";

        /// <summary>
        /// Integration data folder
        /// </summary>
        public static readonly string csAdditionalFilesIntegrationFolderName = "\\Integration";
		/// <summary>
		/// Presets data folder
		/// </summary>
		public static readonly string csAdditionalFilesPresetsFolderName = "\\Presets";

        /// <summary>
		/// Model presets data folder
		/// </summary>
		public static readonly string csAdditionalFilesModelPresetsFolderName = "\\Models Settings";

		/// <summary>
		/// SSH Script presets data folder
		/// </summary>
		public static readonly string csAdditionalFilesSSHSciptPresetsFolderName = "\\SSH Scripts";

        /// <summary>
        /// Computation Node presets data folder
        /// </summary>
        public static readonly string csAdditionalFilesCalcNodePresetsFolderName = "\\Computation Nodes Settings";

        /// <summary>
        /// GUI presets data folder
        /// </summary>
        public static readonly string csAdditionalFilesGUIPresetsFolderName = "\\GUI settings";
        /// <summary>
        /// Project templates folder
        /// </summary>
        public static readonly string csAdditionalFilesTemplateFolderName = "\\Templates";
        /// <summary>
        /// License folder
        /// </summary>
        public static readonly string csAdditionalFilesLicenseFolderName = "\\License";

        //Project templates folder
        public static readonly string csAdditionalFilesPreset_ProjectTemplates = "\\Project_Templates";

        //Extention for Excell Integration data
        public static readonly string csAdditionalFilesConnectionAPIRootFolderName = "\\ConnectionAPI";
    }

    public static class sigmaLicenseConst
    {
        public static string GetIOSOInstallPath()
        {
            // Reads the 32-bit view of the local machine registry, so a 64-bit process finds the
            // same key as a 32-bit one.
            Microsoft.Win32.RegistryKey rkeySoftwareIOSO_64 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName);

            string sDirPath = string.Empty;
            if (rkeySoftwareIOSO_64 != null)
            {
                // A missing InstallDir value gives "". The cast assumes the value is a string.
                sDirPath = ((string)rkeySoftwareIOSO_64.GetValue("InstallDir", "")).Trim();
            }
            else
            {
                return string.Empty;
            }

            if (sDirPath.Length > 0)
            {
                // The path is made to end in a single backslash so that names can be appended to
                // it directly.
                if (!sDirPath.EndsWith("\\"))
                    sDirPath = sDirPath + "\\";
            }

            return sDirPath;
        }

        /// <summary>
        /// This is worked out once, when the class is first used. The install path already ends in
        /// a backslash, so the result contains a double backslash. If the key is missing, it
        /// becomes a path from the root of the current drive.
        /// </summary>
        public static string _sPathToLicFile = GetIOSOInstallPath() + @"\Access\IOSO_ACT.LIC";        
    }
}
