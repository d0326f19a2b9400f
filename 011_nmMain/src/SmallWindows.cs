// Small windows of nmMain: the multi-CPU start/stop status window, the model path replacer, the FlowVision
// viewer settings, the result viewer settings dialog, the update offer; and the delegate of nmSnapshotCtl's
// event.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using nmProjInfo;
using nmShared;
using nmWinControls;

namespace nmMain
{
    public delegate void nmEventHandlerAfterChangedUIControlsState(object sender);

    /// <summary>
    /// Shows the progress of starting or stopping the calculation cores: a caption, the lines of the
    /// messages and a percent bar.
    /// </summary>
    public class frmMCPUStatus : nmForm
    {
        private readonly TextBox tbMessages = new TextBox();
        private readonly ProgressBar pbPercent = new ProgressBar();

        public frmMCPUStatus()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 180);
            tbMessages.Multiline = true;
            tbMessages.ReadOnly = true;
            tbMessages.ScrollBars = ScrollBars.Vertical;
            tbMessages.Dock = DockStyle.Fill;
            pbPercent.Dock = DockStyle.Bottom;
            Controls.Add(tbMessages);
            Controls.Add(pbPercent);
        }

        /// <summary>Adds the message as a whole line.</summary>
        public void SetText(string sMessage, int iPercent, string sCaption)
        {
            SetTextNoEndLine(sMessage + Environment.NewLine, iPercent, sCaption);
        }

        /// <summary>Adds the message to the current line.</summary>
        public void SetTextNoEndLine(string sMessage, int iPercent, string sCaption)
        {
            if (sCaption != null)
                Text = sCaption;
            tbMessages.AppendText(sMessage ?? "");
            pbPercent.Value = Math.Max(pbPercent.Minimum, Math.Min(pbPercent.Maximum, iPercent));
            Refresh();
        }
    }

    /// <summary>
    /// Replaces a part of the paths of the active project's models (a moved model folder).
    /// </summary>
    public class dlgPathReplacer : nmForm
    {
        private readonly TextBox tbFind = new TextBox();
        private readonly TextBox tbReplace = new TextBox();

        public dlgPathReplacer()
        {
            Text = "Path replacer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 110);
            Controls.Add(new Label { Text = "Find:", Location = new Point(8, 12), AutoSize = true });
            Controls.Add(new Label { Text = "Replace with:", Location = new Point(8, 42), AutoSize = true });
            tbFind.SetBounds(100, 8, 350, 20);
            tbReplace.SetBounds(100, 38, 350, 20);
            var pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(294, 74) };
            var pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(375, 74) };
            pbOk.Click += (s, e) =>
            {
                nmProjInfoCls proj = nmProjInfoCls.ActiveProject;
                if (proj != null && tbFind.Text.Length > 0)
                {
                    proj.ReplacePaths(tbFind.Text, tbReplace.Text);
                    nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Other;
                }
            };
            Controls.AddRange(new Control[] { tbFind, tbReplace, pbOk, pbCancel });
            AcceptButton = pbOk;
            CancelButton = pbCancel;
        }
    }

    /// <summary>
    /// The FlowVision viewer that the status view starts: its program path and whether the first one
    /// starts by itself (FVViewerPath and FVViewerAutostart under the program's registry key, as nmStatus reads them).
    /// </summary>
    public class frmFVViewerSettings : nmForm
    {
        private readonly TextBox tbPath = new TextBox();
        private readonly CheckBox cbAutostart = new CheckBox { Text = "Start the first viewer automatically", AutoSize = true };

        public frmFVViewerSettings()
        {
            Text = "FlowVision viewer";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 110);
            Controls.Add(new Label { Text = "Viewer:", Location = new Point(8, 12), AutoSize = true });
            tbPath.SetBounds(70, 8, 300, 20);
            var pbBrowse = new Button { Text = "...", Location = new Point(376, 7), Width = 75 };
            pbBrowse.Click += (s, e) =>
            {
                using (var dlg = new System.Windows.Forms.OpenFileDialog { FileName = tbPath.Text })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        tbPath.Text = dlg.FileName;
            };
            cbAutostart.Location = new Point(70, 40);
            var pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(294, 74) };
            var pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(375, 74) };
            pbOk.Click += (s, e) =>
            {
                using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName))
                {
                    regKey.SetValue("FVViewerPath", tbPath.Text);
                    regKey.SetValue("FVViewerAutostart", cbAutostart.Checked ? "1" : "0");
                }
            };
            Controls.AddRange(new Control[] { tbPath, pbBrowse, cbAutostart, pbOk, pbCancel });
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName))
            {
                if (regKey != null)
                {
                    tbPath.Text = regKey.GetValue("FVViewerPath") as string ?? "";
                    cbAutostart.Checked = regKey.GetValue("FVViewerAutostart") as string == "1";
                }
            }
        }
    }

    /// <summary>
    /// The programs that open the result (safe) files of the active project's models, edited with
    /// nmModelSafeFileRegAppCtl.
    /// </summary>
    public class dlgModelSafeFileRegApp : nmForm
    {
        private readonly nmModelSafeFileRegAppCtl ctlViewers = new nmModelSafeFileRegAppCtl();

        public dlgModelSafeFileRegApp()
        {
            Text = "Result viewers";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ClientSize = new Size(600, 400);
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 36, Width = 600 };
            var pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(434, 6) };
            var pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(515, 6) };
            pnlButtons.Controls.AddRange(new Control[] { pbOk, pbCancel });
            ctlViewers.Dock = DockStyle.Fill;
            Controls.Add(ctlViewers);
            Controls.Add(pnlButtons);
            AcceptButton = pbOk;
            CancelButton = pbCancel;

            nmProjInfoCls proj = nmProjInfoCls.ActiveProject;
            pbOk.Enabled = proj != null && ctlViewers.IsReady;
            ctlViewers.IsReadyChanged += (s, e) => pbOk.Enabled = proj != null && ctlViewers.IsReady;
            if (proj != null)
                ctlViewers.SetResultViewers(proj.ResultViewers);
            pbOk.Click += (s, e) =>
            {
                proj.ResultViewers = ctlViewers.GetResultViewers();
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Other;
            };
        }
    }

    /// <summary>
    /// Offers a newer version: shows its number and description, and starts its installer.
    /// </summary>
    public class frmSimpleUpdate : nmForm
    {
        public frmSimpleUpdate(string sVersionNumber, string sPathToInstaller, string sPathToUpdateDesc)
        {
            Text = "Update " + sVersionNumber;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ClientSize = new Size(520, 360);
            var wbDesc = new WebBrowser { Dock = DockStyle.Fill };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            var pbInstall = new Button { Text = "Install", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(354, 6) };
            var pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(435, 6) };
            pbInstall.Click += (s, e) => Process.Start(sPathToInstaller);
            pnlButtons.Controls.AddRange(new Control[] { pbInstall, pbCancel });
            Controls.Add(wbDesc);
            Controls.Add(pnlButtons);
            CancelButton = pbCancel;
            wbDesc.Navigate(sPathToUpdateDesc);
        }
    }
}
