using System.Windows.Forms;

namespace nmMUI
{
    public class nmMuiSettings
    {
        public static readonly nmMUILanguage Language= nmMUILanguage.Russian;

        /// <summary>
        /// Both help file names are appended to this prefix with no separator, so a directory set
        /// here needs its own trailing separator.
        /// </summary>
        public static string sPathToCurrentLang = "";

        /// <summary>
        /// Путь к документации на текущем языке.
        /// </summary>
        public static string GetPathToCurrentLang()
        {
            return nmMuiSettings.sPathToCurrentLang + "Ioso.chm";
        }
        /// <summary>
        /// Путь к документации на текущем языке для python-модуля .
        /// </summary>
        public static string GetPathToCurrentLangPython()
        {
            return nmMuiSettings.sPathToCurrentLang + "HelpPython.chm";
        }
    }
}
