using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Picture box laid over another control (the arrows over the task grids): like nmButton it is
    /// transparent to mouse hit-testing at run time, so clicks reach the control beneath.
    /// </summary>
    public class nmPictureBox : PictureBox
    {
        private const int WM_NCHITTEST = 0x84;
        private const int HTTRANSPARENT = -1;

        protected override void WndProc(ref Message m)
        {
            if (WM_NCHITTEST == m.Msg && !DesignMode)
            {
                m.Result = new System.IntPtr(HTTRANSPARENT);
                return;
            }
            base.WndProc(ref m);
        }
    }
}
