using System;
using System.Windows.Forms;

namespace ZenbeVik
{
    /// <summary>
    /// Hidden window of the module: runs the job of the command line and closes.
    /// </summary>
    public class frmMain : Form
    {
        public frmMain()
        {
            this.ShowInTaskbar = false;
            this.WindowState = FormWindowState.Minimized;
            this.Load += new EventHandler(this.frmMain_Load);
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            um_worker.Run();
            this.BeginInvoke(new MethodInvoker(this.Close));
        }
    }
}
