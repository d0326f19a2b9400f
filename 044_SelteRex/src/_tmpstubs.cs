using System.Windows.Forms;
namespace SelteRex {
 public partial class lornetroTrackCtl : UserControl {}
 public partial class lornetroResearchParetoCtl : UserControl {}
 public partial class dlgSelectSrcIosoModels : Form {}
}
namespace SelteRex.Helpers.UI.Grid { public static class DataGridViewHelper {} }
