using System;
using System.Drawing;
using System.Windows.Forms;

namespace nmNetworkTools
{
    /// <summary>
    /// Modal "please wait" window shown while a worker thread loads data; the worker closes it by
    /// setting DialogResult to OK. Closing it by the user gives Cancel; with IsNeedStopNwrkClient the
    /// connections of the network client are then dropped, so that a pending request of the worker ends.
    /// </summary>
    public class frmWaitLoadingDlg : nmWinControls.nmForm
    {
        private Label label1;

        public bool IsNeedStopNwrkClient = false;

        public frmWaitLoadingDlg()
        {
            label1 = new Label();
            label1.Dock = DockStyle.Fill;
            label1.TextAlign = ContentAlignment.MiddleCenter;
            label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmWaitLoadingDlg_Label_label1_Text;
            Controls.Add(label1);
            ClientSize = new Size(360, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = nmMUI.nmMUISupportForm.nmNetworkTools_nmNetPicPreview_DlgWait__Text;
        }

        public string DlgText
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.Cancel && IsNeedStopNwrkClient)
            {
                bool bRes;
                try { COMNtwrkHlprClassSingleton.Instance.ShutdownAllServers((int)LORNETRO_CLIENT_SHUTDOWN_TYPE.DISCONNECT_ONLY, out bRes); }
                catch (Exception ex) { nmShared.SharedLog.AddToLog("frmWaitLoadingDlg: stop of the network client failed", ex, true); }
            }
        }
    }
}
