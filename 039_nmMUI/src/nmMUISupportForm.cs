/*
 * Declares a partial subclass of nmMUISupportHelp with a parameterless constructor.
 */
using System.Windows.Forms;

namespace nmMUI
{
    public partial class nmMUISupportForm : nmMUISupportHelp
    {

    #region Constructor

        /// <summary>
        /// Empty body; only the implicit base constructor call does work.
        /// </summary>
        public nmMUISupportForm()
        {
        }

    #endregion
    }
}
