namespace nmRegMUIConst
{
    /// <summary>
    /// Constants for registry paths, module and file names, update folders and server defaults;
    /// members of the base classes are reachable through this class as well.
    /// </summary>
    public partial class nmMUIConst : nmRegMUISupport
    {
#if false // repeat of nmMUIConst.cs
        public static string csStartExeName = "ioso.exe"; 
        public static string csRegKeyRootName = @"Software\QuariLix";
        /// <summary>
        /// Derived from the root, so changing csRegKeyRootName moves every key below it, e.g.
        /// "Software\QuariLix\IOSO".
        /// </summary>
        public static string csRegKeyAppName = csRegKeyRootName+@"\IOSO";        
        public static string csRegKeyApproximationName = csRegKeyRootName+@"\Approximation";
        public static string csRegKeyServerAppName = csRegKeyRootName+@"\LIC_SERVER";
        /// <summary>
        /// Composite format strings; the first takes three arguments, the second two, and passing
        /// fewer throws a FormatException.
        /// </summary>
        public static readonly string csVersionStringFormatWithBuildNumber = "{0}.{1}.{2}";
        public static readonly string csVersionStringFormat = "{0}.{1}";   

        public static string cs_DefLangRegKeyVal = "English";
        public static string cs_nmLibMUIPrefix = "nmMUI";
        public static string cs_nmHelpFilePrefix = "Ioso";
        public static string cs_nmStartScreenFilePrefix = "StartScreen";
        /// <summary>
        /// Path pieces carry a leading backslash so they can be appended to a directory path by
        /// plain concatenation.
        /// </summary>
        public static string cs_MUIDirName = @"\MUI";
        public static string cs_sCurrentLanguage = "CurrentLanguage";
#endif
        public static string cs_sCurrentIosoModeUndefined = "";        
        public static string cs_sCurrentIosoModeNM = "NM";
        public static string cs_sCurrentIosoModePM = "PM";
        
#if false // repeat of nmMUIConst.cs
        /// <summary>
        /// Built from the prefix at type initialization, giving "nmMUISupport".
        /// </summary>
        public static string cs_MUIUseLibName = nmMUIConst.cs_nmLibMUIPrefix+"Support";
        public static string cs_HelpUseFileName = nmMUIConst.cs_nmHelpFilePrefix;
        
        public static string sBackUpPath        = @"\BackUp";
        public static string sAppTmpPath        = @"\UpdaterTmpFiles";
        public static string sMsiPath           = @"\MSI";
        public static string sAppDescFileName   = @"\packDesc.data";
        /// <summary>
        /// Unlike sAppDescFileName, this name has no leading backslash, so callers must add the
        /// separator themselves.
        /// </summary>
        public static string sServDescFileName  = @"packDesc2.data";   
        public static string sCalcModuleUpdateFileName = sServDescFileName;
        
        public static string csDefaultUserFtpAdress      = "updates.example";
        public static string csDefaultUserFtpDirName     = "/www/htdocs/ioso_updates"; 
        public static string csDefaultUserFtpLogin       = ""; 
        public static string csDefaultUserFtpPassword    = "";        
#endif

    }
}
