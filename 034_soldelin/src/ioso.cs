/*
 * Holds part of the main form, an application context that starts it, and three small dialogs. The
 * main form's part forwards report saving and enabled-state changes to nmMainCtl1 and declares
 * static logging fields, plus a plain holder for start-up options. The application context shows
 * the main form invisibly and ends the message loop once that form closes. The license server
 * dialog loads a stored IP and port through nmActivationHelper and writes them back on OK. The
 * other two dialogs let the caller read a radio choice after closing, and the template dialog
 * refuses OK until the chosen storage folder is set and exists.
 */
using norteNo;
using iosoLog;
using nmMain;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using nmWinControls;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace soldelin
{
    public partial class frmMain : nmForm
    {
        /// <summary>
        /// All report logic lives in nmMainCtl1; this handler only forwards the menu click.
        /// </summary>
        private void mniFileSaveReport_Click(object sender, EventArgs e)
        {
            nmMainCtl1.SaveReport();
        }

        private static string _sIosoPMGuid = "B5192454-9724-4f20-B4BF-FA79777BC231";

        private static bool _InstanceExists = false;

        private static bool _logIsInited = false;

        /// <summary>
        /// Created by the static initializer, so the log exists before any frmMain is constructed,
        /// which matters because IosoApplicationContext calls the static AddToLog first.
        /// </summary>
        private static nmLog _log = new nmLog(nmLogFileName.App, false, true);

        private static StringBuilder _logCache = new StringBuilder();

        private static object _log_lock_object = new object();

        private static string m_sStartScreenPath = null;

        /// <summary>
        /// Fields default to null, false or the first enum member, except ProjectMode, which starts
        /// as Runtime.
        /// </summary>
        public class FrmMainCommandLineArgs
        {
            /// <summary>
            /// Locked is the first member, so an unset LogType reads as Locked.
            /// </summary>
            public enum LogTypes
            {
                Locked,
                Active,
                Clear,
                Reset
            }

            public nmSharedConst.nmProjectMode ProjectMode = nmSharedConst.nmProjectMode.Runtime;

            public bool ReadOnly;

            public string ExportPath;

            public string ProjectPath;

            public string FVStartFilePath;

            public LogTypes LogType;

            public nmProjInfo.PlmTypes PlmType;

            public string PlmPath;

            public string PlmRetPath;

            public bool BatchRun;

            public bool GenDesc;

            /// <summary>
            /// Writes one "Name: value" line per option; PlmType is not printed, and GenDesc
            /// appears under the label "DescGen".
            /// </summary>
            public override string ToString()
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("Readonly: " + ReadOnly);
                stringBuilder.AppendLine("ExportPath: " + ExportPath);
                stringBuilder.AppendLine("ProjectPath: " + ProjectPath);
                stringBuilder.AppendLine("FVStartFilePath: " + FVStartFilePath);
                stringBuilder.AppendLine("LogType: " + LogType);
                stringBuilder.AppendLine("ProjectMode: " + ProjectMode);
                stringBuilder.AppendLine("PlmPath: " + PlmPath);
                stringBuilder.AppendLine("PlmRetPath: " + PlmRetPath);
                stringBuilder.AppendLine("BatchRun: " + BatchRun);
                stringBuilder.AppendLine("DescGen: " + GenDesc);
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Lets nmMainCtl1 react whenever the form is enabled or disabled.
        /// </summary>
        [DebuggerNonUserCode]
        private void frmMain_EnabledChanged(object sender, EventArgs e)
        {
            nmMainCtl1.OnMainFormEnabledChanged(sender);
        }
    }

    /// <summary>
    /// Runs the main form without setting MainForm; the loop ends only through ExitThread, which is
    /// called when frm closes.
    /// </summary>
    internal class IosoApplicationContext : ApplicationContext
    {
        public frmMain frm;

        public IosoApplicationContext(string[] args)
        {
            soldelin.frmMain.AddToLog("Run a main form.", null, false);
            // The constructor can leave the form disposed, which the IsDisposed check below
            // handles.
            frm = new frmMain(args, null);
            frm.FormClosed += frm_FormClosed;
            if (!frm.IsDisposed)
            {
                // Opacity 0 and no taskbar button keep the form invisible, while Show still
                // creates its handle and raises Load.
                frm.Opacity = 0.0;
                frm.ShowInTaskbar = false;
                frm.Show();
                soldelin.frmMain.AddToLog("Application finished.", null, false);
            }
            else
            {
                soldelin.frmMain.AddToLog("Error. Main form disposed.", null, false);
            }
        }

        /// <summary>
        /// ExitThread stops the message loop, so Application.Run with this context returns.
        /// </summary>
        private void frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ExitThread();
        }
    }

    /// <summary>
    /// Edits the license server address; values are read on Load and saved when OK is clicked.
    /// </summary>
    public class frmNetLicServerSettings : nmForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.NumericUpDown nudNetLicServerPort;

        private System.Windows.Forms.TextBox tbNetLicServerIP;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Button pbOk;

        private System.Windows.Forms.Button pbCancel;

        [DebuggerNonUserCode]
        [MethodImpl(MethodImplOptions.NoOptimization)]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            nudNetLicServerPort = new System.Windows.Forms.NumericUpDown();
            tbNetLicServerIP = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            pbOk = new System.Windows.Forms.Button();
            pbCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)nudNetLicServerPort).BeginInit();
            SuspendLayout();
            nudNetLicServerPort.Location = new System.Drawing.Point(120, 34);
            int[] bits = new int[] { 66000, 0, 0, 0 };
            nudNetLicServerPort.Maximum = new decimal(bits);
            nudNetLicServerPort.Name = "nudNetLicServerPort";
            nudNetLicServerPort.Size = new System.Drawing.Size(97, 20);
            nudNetLicServerPort.TabIndex = 4;
            int[] bits2 = new int[] { 4040, 0, 0, 0 };
            nudNetLicServerPort.Value = new decimal(bits2);
            tbNetLicServerIP.Location = new System.Drawing.Point(118, 12);
            tbNetLicServerIP.Name = "tbNetLicServerIP";
            tbNetLicServerIP.Size = new System.Drawing.Size(282, 20);
            tbNetLicServerIP.TabIndex = 3;
            tbNetLicServerIP.Text = "127.0.0.1";
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(7, 36);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(38, 13);
            label2.TabIndex = 2;
            label2.Text = "Порт :";
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(7, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(89, 13);
            label1.TabIndex = 1;
            label1.Text = "IP/сетевое имя:";
            pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            pbOk.Location = new System.Drawing.Point(244, 64);
            pbOk.Name = "pbOk";
            pbOk.Size = new System.Drawing.Size(74, 25);
            pbOk.TabIndex = 5;
            pbOk.Text = "Ok";
            pbOk.UseVisualStyleBackColor = true;
            pbOk.Click += pbOk_Click;
            pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            pbCancel.Location = new System.Drawing.Point(326, 64);
            pbCancel.Name = "pbCancel";
            pbCancel.Size = new System.Drawing.Size(74, 25);
            pbCancel.TabIndex = 6;
            pbCancel.Text = "Cancel";
            pbCancel.UseVisualStyleBackColor = true;
            base.AcceptButton = pbOk;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = pbCancel;
            base.ClientSize = new System.Drawing.Size(410, 97);
            base.Controls.Add(pbCancel);
            base.Controls.Add(pbOk);
            base.Controls.Add(nudNetLicServerPort);
            base.Controls.Add(tbNetLicServerIP);
            base.Controls.Add(label2);
            base.Controls.Add(label1);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmNetLicServerSettings";
            base.ShowIcon = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Сетевой адрес сервера лицензий";
            Load += frmNetLicServerSettings_Load;
            ((System.ComponentModel.ISupportInitialize)nudNetLicServerPort).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Captions are replaced with localized strings, which must come after InitializeComponent
        /// because that is where the controls are created.
        /// </summary>
        public frmNetLicServerSettings()
        {
            InitializeComponent();
            Text = nmMUISupportForm.soldelin_frmNetLicServerSettings_Text;
            label1.Text = nmMUISupportForm.soldelin_label1;
            label2.Text = nmMUISupportForm.soldelin_label2;
        }

        /// <summary>
        /// Both values go under the same settings section; the port is stored as the decimal's
        /// text, so 4040 becomes "4040".
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            nmActivationHelper.SetValue("IOSO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_IP", tbNetLicServerIP.Text);
            nmActivationHelper.SetValue("IOSO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_PORT", nudNetLicServerPort.Value.ToString());
        }

        /// <summary>
        /// Missing or empty values fall back to the designer defaults. A non-numeric stored port
        /// makes Convert.ToDecimal throw, and a number outside the control's 0–66000 range makes
        /// setting Value throw ArgumentOutOfRangeException.
        /// </summary>
        private void frmNetLicServerSettings_Load(object sender, EventArgs e)
        {
            string value = nmActivationHelper.GetValue("IOSO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_IP");
            string value2 = nmActivationHelper.GetValue("IOSO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_PORT");
            tbNetLicServerIP.Text = (string.IsNullOrEmpty(value) ? "127.0.0.1" : value);
            nudNetLicServerPort.Value = (string.IsNullOrEmpty(value2) ? 4040m : Convert.ToDecimal(value2));
        }
    }

    /// <summary>
    /// The caller shows this dialog and then reads IsLocalLic to pick the activation path.
    /// </summary>
    public class frmSelectActType : nmForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.RadioButton rbLocalAct;

        private System.Windows.Forms.RadioButton rbNetworkLic;

        private System.Windows.Forms.Button pbCancel;

        private System.Windows.Forms.Button pbOk;

        [DebuggerNonUserCode]
        [MethodImpl(MethodImplOptions.NoOptimization)]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            rbLocalAct = new System.Windows.Forms.RadioButton();
            rbNetworkLic = new System.Windows.Forms.RadioButton();
            pbCancel = new System.Windows.Forms.Button();
            pbOk = new System.Windows.Forms.Button();
            SuspendLayout();
            rbLocalAct.AutoSize = true;
            rbLocalAct.Checked = true;
            rbLocalAct.Location = new System.Drawing.Point(12, 12);
            rbLocalAct.Name = "rbLocalAct";
            rbLocalAct.Size = new System.Drawing.Size(137, 17);
            rbLocalAct.TabIndex = 0;
            rbLocalAct.TabStop = true;
            rbLocalAct.Text = "Локальная активация";
            rbLocalAct.UseVisualStyleBackColor = true;
            rbNetworkLic.AutoSize = true;
            rbNetworkLic.Location = new System.Drawing.Point(12, 35);
            rbNetworkLic.Name = "rbNetworkLic";
            rbNetworkLic.Size = new System.Drawing.Size(231, 17);
            rbNetworkLic.TabIndex = 1;
            rbNetworkLic.TabStop = true;
            rbNetworkLic.Text = "Сетевая активация(с сервера лицензий)";
            rbNetworkLic.UseVisualStyleBackColor = true;
            pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            pbCancel.Location = new System.Drawing.Point(169, 68);
            pbCancel.Name = "pbCancel";
            pbCancel.Size = new System.Drawing.Size(74, 25);
            pbCancel.TabIndex = 8;
            pbCancel.Text = "Cancel";
            pbCancel.UseVisualStyleBackColor = true;
            pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            pbOk.Location = new System.Drawing.Point(87, 68);
            pbOk.Name = "pbOk";
            pbOk.Size = new System.Drawing.Size(74, 25);
            pbOk.TabIndex = 7;
            pbOk.Text = "Ok";
            pbOk.UseVisualStyleBackColor = true;
            base.AcceptButton = pbOk;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = pbCancel;
            base.ClientSize = new System.Drawing.Size(252, 105);
            base.Controls.Add(pbCancel);
            base.Controls.Add(pbOk);
            base.Controls.Add(rbNetworkLic);
            base.Controls.Add(rbLocalAct);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmSelectActType";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Выбор типа активации";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// rbLocalAct starts checked, so this is true unless the user picks the network option.
        /// </summary>
        public bool IsLocalLic => rbLocalAct.Checked;

        /// <summary>
        /// Swaps the designer captions for localized text once the controls exist.
        /// </summary>
        public frmSelectActType()
        {
            InitializeComponent();
            Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType;
            rbLocalAct.Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_rbLocalAct;
            rbNetworkLic.Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_rbNetworkLic;
        }
    }

    /// <summary>
    /// Asks whether a template goes to public or private storage, and checks that storage before it
    /// lets OK close the dialog.
    /// </summary>
    public class nmTypeTemplateDlg : nmForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button pbOk;

        private System.Windows.Forms.Button pbCancel;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.RadioButton rbPrivate;

        private System.Windows.Forms.RadioButton rbPublic;

        /// <summary>
        /// rbPrivate starts checked, so this is false unless the user picks the public folder.
        /// </summary>
        public bool IsPublic => rbPublic.Checked;

        public nmTypeTemplateDlg()
        {
            InitializeComponent();
        }

        private void nmTypeTemplateDlg_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks run only when closing with OK; Cancel or the close box skip them. Setting
        /// e.Cancel keeps the dialog open so the user can change the choice or cancel.
        /// </summary>
        private void nmTypeTemplateDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (base.DialogResult != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            string text = "";
            // Reads the path from the Default project's storage settings, matching the radio
            // button that is checked.
            text = (IsPublic ? nmProjInfoCls.Default.Project.StoragePublicPath : nmProjInfoCls.Default.Project.StoragePrivatePath);
            if (string.IsNullOrEmpty(text))
            {
                nmMessageBox.Show(this, "Не задано расположение этого типа. Настройте его в разделе Файл->Параметры->Хранилище", "Ошибка конфигурации", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
                return;
            }

            // Directory.Exists also returns false for a malformed path, an unreachable drive or
            // missing permissions, which is why the message lists those causes.
            if (!Directory.Exists(text))
            {
                nmMessageBox.Show(this, "Хранилище этого типа не доступно. Возможные причины: ошибка в настройке пути расположения; не доступен сетевой диск; отсутсвуют права доступа. Проверьте настройку расположения в разделе Файл->Параметры->Хранилище", "Ошибка конфигурации", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                e.Cancel = true;
                return;
            }
        }

        [DebuggerNonUserCode]
        [MethodImpl(MethodImplOptions.NoOptimization)]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerNonUserCode]
        private void InitializeComponent()
        {
            pbOk = new System.Windows.Forms.Button();
            pbCancel = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            rbPrivate = new System.Windows.Forms.RadioButton();
            rbPublic = new System.Windows.Forms.RadioButton();
            SuspendLayout();
            pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            pbOk.Location = new System.Drawing.Point(185, 72);
            pbOk.Name = "pbOk";
            pbOk.Size = new System.Drawing.Size(98, 27);
            pbOk.TabIndex = 0;
            pbOk.Text = "Ok";
            pbOk.UseVisualStyleBackColor = true;
            pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            pbCancel.Location = new System.Drawing.Point(288, 72);
            pbCancel.Name = "pbCancel";
            pbCancel.Size = new System.Drawing.Size(98, 27);
            pbCancel.TabIndex = 1;
            pbCancel.Text = "Отмена";
            pbCancel.UseVisualStyleBackColor = true;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(74, 35);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(61, 16);
            label1.TabIndex = 2;
            label1.Text = "В папке:";
            rbPrivate.AutoSize = true;
            rbPrivate.Checked = true;
            rbPrivate.Location = new System.Drawing.Point(154, 33);
            rbPrivate.Name = "rbPrivate";
            rbPrivate.Size = new System.Drawing.Size(76, 20);
            rbPrivate.TabIndex = 3;
            rbPrivate.TabStop = true;
            rbPrivate.Text = "личной";
            rbPrivate.UseVisualStyleBackColor = true;
            rbPublic.AutoSize = true;
            rbPublic.Location = new System.Drawing.Point(247, 33);
            rbPublic.Name = "rbPublic";
            rbPublic.Size = new System.Drawing.Size(69, 20);
            rbPublic.TabIndex = 4;
            rbPublic.Text = "общей";
            rbPublic.UseVisualStyleBackColor = true;
            base.AcceptButton = pbOk;
            AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = pbCancel;
            base.ClientSize = new System.Drawing.Size(399, 112);
            base.Controls.Add(rbPublic);
            base.Controls.Add(rbPrivate);
            base.Controls.Add(label1);
            base.Controls.Add(pbCancel);
            base.Controls.Add(pbOk);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "nmTypeTemplateDlg";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Размещение шаблона";
            FormClosing += nmTypeTemplateDlg_FormClosing;
            Load += nmTypeTemplateDlg_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }

}
