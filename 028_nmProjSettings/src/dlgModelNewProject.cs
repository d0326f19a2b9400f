using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// Asks for the name of a new model project and the folder to create it in (an existing
    /// folder). OK is enabled when both are given.
    /// </summary>
    public class dlgModelNewProject : Form
    {
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _folder = new TextBox();
        private readonly Button _pbOk = new Button();

        public dlgModelNewProject()
        {
            Size = new Size(460, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            _name.SetBounds(8, 10, 428, 22);
            _folder.SetBounds(8, 42, 340, 22);
            Button pbBrowse = new Button { Text = "...", };
            pbBrowse.SetBounds(356, 41, 80, 24);
            pbBrowse.Click += (s, e) =>
            {
                using (FolderBrowserDialog fb = new FolderBrowserDialog { SelectedPath = _folder.Text })
                    if (DialogResult.OK == fb.ShowDialog(this)) _folder.Text = fb.SelectedPath;
            };
            _pbOk.Text = "OK";
            _pbOk.DialogResult = DialogResult.OK;
            _pbOk.SetBounds(274, 90, 78, 24);
            Button pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            pbCancel.SetBounds(358, 90, 78, 24);
            _name.TextChanged += (s, e) => EnableOk();
            _folder.TextChanged += (s, e) => EnableOk();
            Controls.AddRange(new Control[] { _name, _folder, pbBrowse, _pbOk, pbCancel });
            AcceptButton = _pbOk;
            CancelButton = pbCancel;
            EnableOk();
        }

        private void EnableOk()
        {
            _pbOk.Enabled = ProjectName.Length > 0 && Directory.Exists(ProjectFolder);
        }

        public string ProjectName { get { return _name.Text.Trim(); } set { _name.Text = value; } }

        public string ProjectFolder { get { return _folder.Text.Trim(); } set { _folder.Text = value; } }
    }
}
