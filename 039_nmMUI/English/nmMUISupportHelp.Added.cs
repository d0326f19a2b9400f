// The help keyword of the new array output parameter dialog (028 dlgOutParamArrayNew.cs), which the
// Russian set holds and the English set lacked; the keyword names a page of the help file.
namespace nmMUI
{
    public partial class nmMUISupportHelp
    {
        public static string nmProjSettings_dlgOutParamArrayNew_helpProvider_HelpKeyword1 = "start.htm#Massive";
    }
}
