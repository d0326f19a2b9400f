using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public delegate void nmEventHandlerAfterColorSelected(object sender, Color NewBackColor);
    /// <summary>A handler that draws the item itself sets bCancel, and the combo box then draws nothing.</summary>
    public delegate void nmEventHandler_ComboBox_OnRedrawItem(object sender, DrawItemEventArgs e, ref bool bCancel);
    /// <summary>Asked before a navigation button is pressed; false keeps the current one.</summary>
    public delegate bool lornetroBeforeButtonClick(nmSharedConst.nmNvgState iButtonIndex);
}
