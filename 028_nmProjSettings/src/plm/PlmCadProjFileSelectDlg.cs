/*
 * Lets the user pick one CAD project file from paths the caller supplies; .wrl files are left out,
 * the first entry is preselected, and the previous choice is shown by file name.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using nmWinControls;

namespace nmProjSettings.plm
{
	public partial class PlmCadProjFileSelectDlg : nmForm
	{
		public PlmCadProjFileSelectDlg()
		{
			InitializeComponent();
		}

		public PlmCadProjFileSelectDlg(List<string> files, string oldCadProjFile = null) : this()
		{
			foreach (var f in files)
			{
				// Comparison ignores case, so ".WRL" is also skipped; paths without an extension
				// are kept.
				if (Path.GetExtension(f).ToLowerInvariant() != ".wrl")
					lvFiles.Items.Add(f);
			}

			if(lvFiles.Items.Count > 0)
			{
				lvFiles.Items[0].Selected = true;
			}

			lblInfo.Text = string.IsNullOrEmpty(oldCadProjFile)
				? null
				: "В старой модели был выбран: " + Path.GetFileName(oldCadProjFile);
		}

		/// <summary>
		/// Null when nothing is selected, for example when every input was a .wrl file.
		/// </summary>
		public string CadProjFile => lvFiles.SelectedItems.Count <= 0
			? null
			: lvFiles.SelectedItems[0].Text;
	}
}
