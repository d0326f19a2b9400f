/*
 * Declares handler signatures that pass selection ranges; the selection-change handler receives
 * both the previous and the new range.
 */
namespace nmTextView
{
    using System.Windows.Forms;
    public delegate void nmEventHandler_MouseDblClick(object sender, nmTextViewerSelection selectedElem);
    public delegate void nmEventHandler_MouseGoingThroughElem(object sender, nmTextViewerSelection selectedElem);
    public delegate void nmEventHandler_SelectionChanged(object sender, nmTextViewerSelection oldSelectedElem, nmTextViewerSelection newSelectedElem);
}
