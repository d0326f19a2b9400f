using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// Shown while nmModelDeployment copies the model files to the calculation nodes: the nodes
    /// copied from and to, a progress bar and the files copied. Its thread-safe setters may be
    /// called from the copying thread; Cancel stops the deployment.
    /// </summary>
    public class frmDelpoyWait : Form
    {
        private readonly Label _lblFrom = new Label();
        private readonly Label _lblTo = new Label();
        private readonly ProgressBar _progress = new ProgressBar();
        private readonly ListBox _log = new ListBox();

        public frmDelpoyWait()
        {
            Size = new Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            _lblFrom.Dock = _lblTo.Dock = _progress.Dock = DockStyle.Top;
            _log.Dock = DockStyle.Fill;
            Button pbCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(_log);
            Controls.Add(_progress);
            Controls.Add(_lblTo);
            Controls.Add(_lblFrom);
            Controls.Add(pbCancel);
            CancelButton = pbCancel;
        }

        private void Safe(MethodInvoker action)
        {
            if (IsHandleCreated && InvokeRequired) BeginInvoke(action); else action();
        }

        public void CPUNodeFrom(string node) { Safe(() => _lblFrom.Text = node); }

        public void CPUNodeTo(string node) { Safe(() => _lblTo.Text = node); }

        public void SetProgress(int current, int total)
        {
            Safe(() => { _progress.Maximum = System.Math.Max(1, total); _progress.Value = System.Math.Max(0, System.Math.Min(current, _progress.Maximum)); });
        }

        public void AddLogMessage(string message) { Safe(() => _log.Items.Add(message)); }
    }
}
