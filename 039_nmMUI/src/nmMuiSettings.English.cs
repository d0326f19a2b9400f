/*
 * Fixes the interface language and builds help-file paths from one shared prefix.
 */
namespace nmMUI
{
    public class nmMuiSettings
    {
        public static readonly nmMUILanguage Language = nmMUILanguage.English;

        /// <summary>
        /// Concatenated directly, so a folder value needs its trailing separator; left empty, bare
        /// file names result.
        /// </summary>
        public static string sPathToCurrentLang = "";

        public static string GetPathToCurrentLang()
        {
            return sPathToCurrentLang + "Ioso.chm";
        }
        public static string GetPathToCurrentLangPython()
        {
            return sPathToCurrentLang + "HelpPython.chm";
        }


    }

}
