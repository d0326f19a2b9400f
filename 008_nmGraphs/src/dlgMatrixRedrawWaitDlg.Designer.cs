using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using nmGraphs.Properties;

namespace nmGraphs
{
    public class dlgMatrixRedrawWaitDlg : global::nmWinControls.nmForm
    {
        private bool _nmGraphPainterCtl1_OnDrawMatrixProgress;

        private bool _pbCancelMatrixDraw_Click;

        private IContainer components;

        private GroupBox gbMatrixDrawProgress;

        private Button pbCancelMatrixDraw;

        private ProgressBar pbMatrixDrawProgress;

        public dlgMatrixRedrawWaitDlg()
        {
            InitializeComponent();
            Text = global::nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_frmWaitLoadingDlg__Dlg_Text;
            this.pbCancelMatrixDraw.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_Button_pbCancel_Text;
        }

        public void nmGraphPainterCtl1_OnDrawMatrixProgressSafe(object sender, int iCurrent, int iMax, string sStadyDesc)
        {
            if (!IsHandleCreated || _pbCancelMatrixDraw_Click)
                return;

            _nmGraphPainterCtl1_OnDrawMatrixProgress = true;
            this.pbMatrixDrawProgress.Maximum = iMax;
            this.pbMatrixDrawProgress.Value = iCurrent;
            this.gbMatrixDrawProgress.Text = sStadyDesc;
            _nmGraphPainterCtl1_OnDrawMatrixProgress = false;
        }

        public void nmGraphPainterCtl1_OnDrawMatrixProgress(int iCurrent, int iMax, string sStadyDesc)
        {
            if (!IsHandleCreated || IsDisposed || _pbCancelMatrixDraw_Click)
                return;

            object[] args = new object[] { this, iCurrent, iMax, sStadyDesc };
            Invoke(new nmEventHandlerOnDrawMatrixProgress(nmGraphPainterCtl1_OnDrawMatrixProgressSafe), args);
        }

        private void pbCancelMatrixDraw_Click(object sender, EventArgs e)
        {
            _pbCancelMatrixDraw_Click = true;
            while (_nmGraphPainterCtl1_OnDrawMatrixProgress)
            {
                nmShared.nmThreadHlpr.WaitMSec(20, true);
                Application.DoEvents();
            }
        }

        private void dlgMatrixRedrawWaitDlg_Shown(object sender, EventArgs e)
        {
            _pbCancelMatrixDraw_Click = false;
        }

        private void dlgMatrixRedrawWaitDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.pbMatrixDrawProgress.Maximum = 1;
            this.pbMatrixDrawProgress.Value = 0;
            this.gbMatrixDrawProgress.Text = "";
        }

        public void CloseDialog()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is object)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            gbMatrixDrawProgress = new GroupBox();
            pbMatrixDrawProgress = new ProgressBar();
            pbCancelMatrixDraw = new Button();
            gbMatrixDrawProgress.SuspendLayout();
            SuspendLayout();
            gbMatrixDrawProgress.Controls.Add(pbMatrixDrawProgress);
            gbMatrixDrawProgress.Location = new Point(9, 18);
            gbMatrixDrawProgress.Margin = new Padding(4, 5, 4, 5);
            gbMatrixDrawProgress.Name = "gbMatrixDrawProgress";
            gbMatrixDrawProgress.Padding = new Padding(4, 5, 4, 5);
            gbMatrixDrawProgress.Size = new Size(420, 72);
            gbMatrixDrawProgress.TabIndex = 7;
            gbMatrixDrawProgress.TabStop = false;
            pbMatrixDrawProgress.Location = new Point(10, 23);
            pbMatrixDrawProgress.Margin = new Padding(4, 5, 4, 5);
            pbMatrixDrawProgress.Name = "pbMatrixDrawProgress";
            pbMatrixDrawProgress.Size = new Size(392, 37);
            pbMatrixDrawProgress.TabIndex = 4;
            pbCancelMatrixDraw.DialogResult = DialogResult.Cancel;
            pbCancelMatrixDraw.Image = Resources.eventlogError;
            pbCancelMatrixDraw.ImageAlign = ContentAlignment.MiddleLeft;
            pbCancelMatrixDraw.Location = new Point(148, 100);
            pbCancelMatrixDraw.Margin = new Padding(4, 5, 4, 5);
            pbCancelMatrixDraw.Name = "pbCancelMatrixDraw";
            pbCancelMatrixDraw.Size = new Size(147, 37);
            pbCancelMatrixDraw.TabIndex = 5;
            pbCancelMatrixDraw.Text = "Отменить ";
            pbCancelMatrixDraw.TextAlign = ContentAlignment.MiddleRight;
            pbCancelMatrixDraw.TextImageRelation = TextImageRelation.ImageBeforeText;
            pbCancelMatrixDraw.UseVisualStyleBackColor = true;
            pbCancelMatrixDraw.Click += new EventHandler(pbCancelMatrixDraw_Click);
            AutoScaleDimensions = new SizeF(9.0F, 20.0F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = pbCancelMatrixDraw;
            ClientSize = new Size(438, 158);
            ControlBox = false;
            Controls.Add(pbCancelMatrixDraw);
            Controls.Add(gbMatrixDrawProgress);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "dlgMatrixRedrawWaitDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Пожалуйста подождите...";
            FormClosed += new FormClosedEventHandler(dlgMatrixRedrawWaitDlg_FormClosed);
            Shown += new EventHandler(dlgMatrixRedrawWaitDlg_Shown);
            gbMatrixDrawProgress.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
