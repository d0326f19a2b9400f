using System.Windows.Forms;

namespace nmTextView
{
    /// <summary>
    /// Double-buffered panel for the text and the line numbers of nmTextViewer; window messages go
    /// first to OnWindowProc, and a message it handled (true) goes no further.
    /// </summary>
    public class nmTextViewerPanel : Panel
    {
        public nmWindowProcDelegate OnWindowProc;

        public nmTextViewerPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void WndProc(ref Message m)
        {
            if (OnWindowProc != null && OnWindowProc(ref m))
                return;
            base.WndProc(ref m);
        }
    }
}
