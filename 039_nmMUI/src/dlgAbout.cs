/*
 * Supplies the display strings for the approximator's About dialog as static read-only fields
 * nested in nmMUISupport.Approximator, so dialog code reads them by name instead of embedding
 * text. Most values come from members of nmMUISupportForm. The rest are literal Russian text, or
 * are built from other values when the type is first initialized. The trial notice and the expiry
 * warning end with CRLF so they can be appended to a multi-line text block, and the trial notice
 * still holds a {0} placeholder for the caller to fill.
 */
#region Using directives
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Cryptography;
#endregion

namespace nmMUI
{
    public partial class nmMUISupport
    {
        public partial class Approximator
        {
            public class dlgAbout
            {
                #region Localizable Strings

                /// <summary>
                /// string.Format fills any {0} in the resource string with empty text, so a caption
                /// template meant to carry a suffix shows without it. A placeholder numbered {1} or
                /// higher would throw FormatException while the type initializes.
                /// </summary>
                public static readonly string Text = string.Format(nmMUISupportForm.soldelin_frmAboutInProgDlg_Text, "");
                public static readonly string lbkLaw_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_Label_lbkLaw_Text;
                public static readonly string tbUserName_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_TextBox_tbUserName_Text;
                /// <summary>
                /// frmMain_Text is not declared in dlgAbout, so it is resolved from an enclosing
                /// class. The program caption is followed by a Russian line saying the program
                /// builds mathematical models by approximation.
                /// </summary>
                public static readonly string lbkAboutProg_Text = frmMain_Text + " - программа для построения математических моделей с помощью аппроксимации";
                public static readonly string lblVersion_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_Label_lblVersion_Text;
                public static readonly string lblCopyright_Text = "© Пример Софт, 2018-" + nmMUISupportForm.csBuildYear + ". Все права защищены.";
                public static readonly string lnkLinkToIosoSite_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lnkLinkToIosoSite_Text;

                public static readonly string lblProgIDText_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblProgIDText_Text;
                public static readonly string lblActCodeText_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblActCodeText_Text;
                public static readonly string pbActivate_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_pbActivate;
                public static readonly string pbRequestLicense_Text = "Запросить лицензию...";
                public static readonly string pbLicServerSettings_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_pbLicServerSettings;
                public static readonly string pbOk_Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_Button_pbOk_Text;
                /// <summary>
                /// {0} is left for the caller to fill with the limit placed on creating and running
                /// exe models in the trial version.
                /// </summary>
                public static readonly string TrialVersionInfo = "Пробная версия. Создание и выполнение exe-моделей ограничены {0}.\r\n";
                /// <summary>
                /// Lines of equals signs frame the expiry warning so it stands out in the
                /// surrounding text. It tells the user that models made on the trial must be
                /// reloaded and saved on a licensed version.
                /// </summary>
                public static readonly string TrialVersionExpired = "================================================\r\nВНИМАНИЕ! Срок действия пробной версии истек.\r\nОбратитесь к производителю для получения лицензии.\r\nМодели, созданные на пробной версии, также ограничены.\r\nЧтобы продолжить работать с ними, их следует реактивировать (загрузить и сохранить) на лицензированной версии.\r\n================================================\r\n";
                public static readonly string pbRequestLicense_ToolTip_Text =
                    "Создать файл для запроса локальной лицензии на аппроксимацию.\r\nВНИМАНИЕ! Если аппроксиматор установлен в составе IOSO\r\nи действует лицензия IOSO, запрашивать локальную лицензию не надо.";

                #endregion Localizable Strings


            }
        }
    }
}
