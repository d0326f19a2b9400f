/*
 * Shared application constants as public static fields: registry key paths, MUI, help and
 * start-screen file prefixes, folder and data-file path pieces, version formats and update-server
 * defaults. Through the inheritance chain over nmRegMUISupport and nmRegMUISupportForm, the texts
 * declared there can also be reached through nmMUIConst.
 */
using System;

namespace nmRegMUIConst
{
    public partial class nmMUIConst : nmRegMUISupport
    {
        public static String csStartExeName = "ioso.exe";
        public static String csRegKeyRootName = "Software\\Contoso Labs";
        /// <summary>
        /// Static initializers run in textual order, so csRegKeyRootName must stay above these
        /// lines. Each joined key is fixed when the type initializes, so assigning csRegKeyRootName
        /// later leaves these three paths unchanged.
        /// </summary>
        public static String csRegKeyAppName = csRegKeyRootName + "\\IOSO";
        public static String csRegKeyApproximationName = csRegKeyRootName + "\\Approximation";
        public static String csRegKeyServerAppName = csRegKeyRootName + "\\LIC_SERVER";
        public static String cs_DefLangRegKeyVal = "English";
        public static String cs_nmLibMUIPrefix = "nmMUI";
        public static String cs_nmHelpFilePrefix = "Ioso";
        public static String cs_nmStartScreenFilePrefix = "StartScreen";                

        public static string cs_MUIDirName = "\\MUI";

        public static string cs_sCurrentLanguage = "CurrentLanguage";
        public static string cs_sCurrentLornetroModeUndefined = "";
        public static string cs_sCurrentLornetroModeNM = "NM";
        public static string cs_sCurrentLornetroModePM = "PM";

        public static string cs_MUIUseLibName = "nmMUISupport";
        public static string cs_HelpUseFileName = cs_nmHelpFilePrefix;

        /// <summary>
        /// Composite formats for String.Format: arguments 3, 1 and 42 give "3.1.42", and the second
        /// format drops the third part.
        /// </summary>
        public static readonly string csVersionStringFormatWithBuildNumber = "{0}.{1}.{2}";
        public static readonly string csVersionStringFormat = "{0}.{1}";

        public static string sBackUpPath = "\\BackUp";
        public static string sAppTmpPath = "\\UpdaterTmpFiles";
        public static string sMsiPath = "\\MSI";

        /// <summary>
        /// The leading backslash lets this be appended straight to a folder path, unlike
        /// sServDescFileName.
        /// </summary>
        public static String sAppDescFileName = "\\packDesc.data";
        public static String sServDescFileName = "packDesc2.data";
        public static String sCalcModuleUpdateFileName = sServDescFileName;

        public static String csDefaultUserFtpAdress = "updates.example";
        public static String csDefaultUserFtpDirName = "/www/htdocs/ioso_updates";
        public static String csDefaultUserFtpLogin = "";
        public static String csDefaultUserFtpPassword = "";

        /// <summary>
        /// Languages of the MUI modules, named as their folders under cs_MUIDirName; the values are those of nmMUI.nmMUILanguage.
        /// </summary>
        public enum MUIDLLNames { English = 1, Russian = 2 }
    }
}
