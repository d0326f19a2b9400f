using System.Windows.Forms;

namespace nmTextView
{
    /// <summary>
    /// Panel for the text and the line numbers of nmTextViewer. Window messages go first to
    /// OnWindowProc, and a message it handled (true) goes no further. The panel paints no
    /// background of its own: the viewer's paint covers the text panel and draws the line numbers
    /// onto the other one.
    /// </summary>
    public class nmTextViewerPanel : Panel
    {
        public nmWindowProcDelegate OnWindowProc;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void WndProc(ref Message m)
        {
            if (OnWindowProc != null && OnWindowProc(ref m))
                return;
            base.WndProc(ref m);
        }
    }
}
