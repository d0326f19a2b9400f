using System;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Base form of the product's dialogs. nmMessageBox shows its boxes through ShowMessageBox of an
    /// nmForm owner, and the dialogs are opened over a parent control with ShowDialog(Control),
    /// which a dialog may override to prepare itself first.
    /// </summary>
    public class nmForm : Form
    {
        public virtual DialogResult ShowDialog(Control parent)
        {
            return base.ShowDialog(parent);
        }

        /// <summary>
        /// Shows a message box owned by this form, on the form's own thread.
        /// </summary>
        public DialogResult ShowMessageBox(string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (InvokeRequired)
            {
                return (DialogResult)Invoke(new Func<DialogResult>(() => ShowMessageBox(msg, caption, buttons, icon, defaultButton)));
            }
            return MessageBox.Show(this, msg, caption, buttons, icon, defaultButton);
        }
    }
}
