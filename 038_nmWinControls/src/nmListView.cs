using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// List view for lists that are refilled while shown (model and calculation-station lists, the
    /// log): double-buffered, so the updates don't flicker.
    /// </summary>
    public class nmListView : ListView
    {
        public nmListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    }
}
