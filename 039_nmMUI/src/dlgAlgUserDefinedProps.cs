/*
 * Holds the Russian captions, button labels and tooltips for the user-defined function settings
 * dialog. Three of its strings are read from dlgToPow rather than repeated, so editing them there
 * changes both dialogs, and first use of this type also initializes dlgToPow.
 */
#region Using directives

using System.Windows.Forms;

#endregion
namespace nmMUI
{
    public partial class nmMUISupport
    {
        public partial class Approximator
        {
            public class dlgAlgUserDefinedProps
            {
                #region Localizable Strings

                public static readonly string Text = "Настройка пользовательской функции";

                public static readonly string lblOutParams_Text = dlgToPow.lblOutParams_Text;
                                
                public static readonly string pbApply_Text = "Принять";
                public static readonly string pbOk_Text = "OK";
                public static readonly string pbCancel_Text = "Отмена";
                
                /// <summary>
                /// {0} and {1} take the lower and upper bounds of the X range. For example, 0 and
                /// 10 give "Для диапазона значений X: 0 .... 10".
                /// </summary>
                public static readonly string lblXRange_FormatText = "Для диапазона значений X: {0} .... {1}";
                
                public static readonly string pbRecalculate_ToolTipText = dlgToPow.pbRecalculate_ToolTipText;
                public static readonly string pbPasteFromClipboard_ToolTipText = "Вставить из буфера обмена";
                public static readonly string pbCopyToClipboard_ToolTipText = dlgToPow.pbCopyToClipboard_ToolTipText;

                #endregion Localizable Strings

            }
        }
    }
}
