/*
 * Default texts for the splash form, the update-status form and its two labels; this base class
 * heads the constants inheritance chain.
 */
using System;

namespace nmRegMUIConst
{
    public class nmRegMUISupportForm
    {
        public static String nmIosoSplashApp_nmIosoForm_Text = "";
        public static String nmIosoSplashApp_frmUpdStatus_Text = "frmUpdStatus";
        public static String nmIosoSplashApp_frmUpdStatus_Label_label1_Text = "Процесс обновления:";
        public static String nmIosoSplashApp_frmUpdStatus_Label_label2_Text = "";
    }
}
