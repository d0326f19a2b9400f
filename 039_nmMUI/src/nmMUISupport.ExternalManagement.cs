/*
 * Defines the file extension and the file dialog filter for external-management task files. Both
 * are static, so the empty constructor is not needed to read them.
 */
namespace nmMUI
{
    public partial class nmMUISupport
    {
        public class ExternalManagement
        {
            public ExternalManagement()
            {
            }

            public static readonly string TaskFileExt = ".iosotask";
            /// <summary>
            /// The filter follows the Windows Forms file dialog form, a description and a pattern
            /// separated by "|". With TaskFileExt it ends in "(*.iosotask)|*.iosotask", and
            /// changing the extension updates both parts.
            /// </summary>
            public static readonly string FileDlgFilter = "Файл задания на внешнее управление IOSO (*" + TaskFileExt + ")|*" + TaskFileExt;

        }
    }
}
