// The column settings dialog of a result grid (the grid context menu's "Column settings..."): the grid's
// own column format dialog of nmGrid, opened on the grid of the menu.
using nmGrid;
using nmProjInfo;

namespace nmResult
{
    public class dlgResultColumnSettings : nmGridColumnsPP2
    {
        public dlgResultColumnSettings(nmProjInfoCls projInfo, nmGridCtl grid)
            : base(grid)
        {
        }
    }
}
