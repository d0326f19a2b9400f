// dlgAddInsSelect's list of the add-ins that Excel knows.
using System.Windows.Forms;
using Office = Microsoft.Office.Interop.Excel;

namespace nmProjSettings
{
	public partial class dlgAddInsSelect
	{
		/// <summary>
		/// Lists the add-ins that Excel knows (name and full path), none checked: UsedAddIns checks
		/// the project's ones.
		/// </summary>
		private void FillGUIByInstalledAddIns()
		{
			lvAddIns.Items.Clear();
			if (_excelApp == null)
				return;
			Office.AddIns xlAddIns = _excelApp.AddIns;
			for (int i = 1; i <= xlAddIns.Count; i++)
			{
				Office.AddIn xlAddIn = xlAddIns[i];
				ListViewItem li = lvAddIns.Items.Add(xlAddIn.Name);
				li.SubItems.Add(xlAddIn.FullName);
			}
		}
	}
}
