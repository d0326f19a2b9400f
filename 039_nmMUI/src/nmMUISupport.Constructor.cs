/*
 * Gives nmMUISupport a parameterless constructor that calls the nmMUISupportForm base constructor,
 * with an empty body.
 */
using System.Drawing.Imaging;

using System.Windows.Forms;


namespace nmMUI
{
    public partial class nmMUISupport : nmMUISupportForm 
    { 
        #region constructor

        public nmMUISupport() : base()
        {
        }
        #endregion
    }
}
