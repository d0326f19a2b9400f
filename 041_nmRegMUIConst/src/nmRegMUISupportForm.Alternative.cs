/*
 * Static captions for the splash and update-status forms; this class is the base of the constant
 * hierarchy.
 */
namespace nmRegMUIConst
{
    public class nmRegMUISupportForm
    {
        public static string nmIosoSplashApp_nmIosoForm_Text = "";
        public static string nmIosoSplashApp_frmUpdStatus_Text= "frmUpdStatus";
        public static string nmIosoSplashApp_frmUpdStatus_Label_label1_Text = "Процесс обновления:"; 
        public static string nmIosoSplashApp_frmUpdStatus_Label_label2_Text = "";  
                
    }
}
