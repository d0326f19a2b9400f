using System.Windows.Forms;
using nmShared;

namespace nmGraphs
{
    public partial class iosoGraphUnionSettingsPanelCore
    {
        /// <summary>
        /// Position in the combo of the parameter whose protocol column is arrParamIndex, or -1.
        /// </summary>
        private int cbFindParamByArrIndex(ComboBox cb, int arrParamIndex)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (cb.Items[i] is GraphParam && ((GraphParam)cb.Items[i]).ArrIndex == arrParamIndex)
                    return i;
            }
            return -1;
        }
    }
}
