namespace Sigma.GUI
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.Label lblActivation;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.FlowLayoutPanel pnlServer;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.NumericUpDown nudPort;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.FlowLayoutPanel pnlService;
        private System.Windows.Forms.Label lblService;
        private System.Windows.Forms.Button btnServiceInstall;
        private System.Windows.Forms.Button btnServiceUninstall;
        private System.Windows.Forms.Button btnServiceStart;
        private System.Windows.Forms.Button btnServiceStop;
        private System.Windows.Forms.FlowLayoutPanel pnlLicenses;
        private System.Windows.Forms.Button btnAddLicense;
        private System.Windows.Forms.Button btnDeleteLicense;
        private System.Windows.Forms.Button btnDeleteLicenses;
        private System.Windows.Forms.Button btnStatistics;
        private System.Windows.Forms.Button btnClearStatistics;
        private System.Windows.Forms.ListView lvLicenses;
        private System.Windows.Forms.ColumnHeader colID;
        private System.Windows.Forms.ColumnHeader colLimits;
        private System.Windows.Forms.ColumnHeader colDateLimit;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.TextBox txtLog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblConnection = new System.Windows.Forms.Label();
            this.lblActivation = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.pnlServer = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPort = new System.Windows.Forms.Label();
            this.nudPort = new System.Windows.Forms.NumericUpDown();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnActivate = new System.Windows.Forms.Button();
            this.pnlService = new System.Windows.Forms.FlowLayoutPanel();
            this.lblService = new System.Windows.Forms.Label();
            this.btnServiceInstall = new System.Windows.Forms.Button();
            this.btnServiceUninstall = new System.Windows.Forms.Button();
            this.btnServiceStart = new System.Windows.Forms.Button();
            this.btnServiceStop = new System.Windows.Forms.Button();
            this.pnlLicenses = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAddLicense = new System.Windows.Forms.Button();
            this.btnDeleteLicense = new System.Windows.Forms.Button();
            this.btnDeleteLicenses = new System.Windows.Forms.Button();
            this.btnStatistics = new System.Windows.Forms.Button();
            this.btnClearStatistics = new System.Windows.Forms.Button();
            this.lvLicenses = new System.Windows.Forms.ListView();
            this.colID = new System.Windows.Forms.ColumnHeader();
            this.colLimits = new System.Windows.Forms.ColumnHeader();
            this.colDateLimit = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.txtLog = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).BeginInit();
            this.pnlServer.SuspendLayout();
            this.pnlService.SuspendLayout();
            this.pnlLicenses.SuspendLayout();
            this.SuspendLayout();
            //
            // lblConnection, lblActivation, lblServer
            //
            this.lblConnection.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblConnection.Height = 20;
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Text = "Connection: not connected";
            this.lblActivation.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblActivation.Height = 20;
            this.lblActivation.Name = "lblActivation";
            this.lblActivation.Text = "Activation: unknown";
            this.lblServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblServer.Height = 20;
            this.lblServer.Name = "lblServer";
            this.lblServer.Text = "License Server: unknown";
            //
            // pnlServer
            //
            this.pnlServer.AutoSize = true;
            this.pnlServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlServer.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblPort, this.nudPort, this.btnStart, this.btnStop, this.btnRegister, this.btnActivate });
            this.pnlServer.Name = "pnlServer";
            this.lblPort.AutoSize = true;
            this.lblPort.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = "Port:";
            this.nudPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPort.Name = "nudPort";
            this.nudPort.Width = 70;
            this.nudPort.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.nudPort.Value = new decimal(new int[] { 4040, 0, 0, 0 });
            this.btnStart.AutoSize = true;
            this.btnStart.Name = "btnStart";
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnStop.AutoSize = true;
            this.btnStop.Name = "btnStop";
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnRegister.AutoSize = true;
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Text = "Activation request...";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            this.btnActivate.AutoSize = true;
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Text = "Activate...";
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            //
            // pnlService
            //
            this.pnlService.AutoSize = true;
            this.pnlService.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlService.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblService, this.btnServiceInstall, this.btnServiceUninstall, this.btnServiceStart, this.btnServiceStop });
            this.pnlService.Name = "pnlService";
            this.lblService.AutoSize = true;
            this.lblService.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lblService.Name = "lblService";
            this.lblService.Text = "Service:";
            this.btnServiceInstall.AutoSize = true;
            this.btnServiceInstall.Name = "btnServiceInstall";
            this.btnServiceInstall.Text = "Install";
            this.btnServiceInstall.Click += new System.EventHandler(this.btnServiceInstall_Click);
            this.btnServiceUninstall.AutoSize = true;
            this.btnServiceUninstall.Name = "btnServiceUninstall";
            this.btnServiceUninstall.Text = "Uninstall";
            this.btnServiceUninstall.Click += new System.EventHandler(this.btnServiceUninstall_Click);
            this.btnServiceStart.AutoSize = true;
            this.btnServiceStart.Name = "btnServiceStart";
            this.btnServiceStart.Text = "Start";
            this.btnServiceStart.Click += new System.EventHandler(this.btnServiceStart_Click);
            this.btnServiceStop.AutoSize = true;
            this.btnServiceStop.Name = "btnServiceStop";
            this.btnServiceStop.Text = "Stop";
            this.btnServiceStop.Click += new System.EventHandler(this.btnServiceStop_Click);
            //
            // pnlLicenses
            //
            this.pnlLicenses.AutoSize = true;
            this.pnlLicenses.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLicenses.Controls.AddRange(new System.Windows.Forms.Control[] { this.btnAddLicense, this.btnDeleteLicense, this.btnDeleteLicenses, this.btnStatistics, this.btnClearStatistics });
            this.pnlLicenses.Name = "pnlLicenses";
            this.btnAddLicense.AutoSize = true;
            this.btnAddLicense.Name = "btnAddLicense";
            this.btnAddLicense.Text = "Add license...";
            this.btnAddLicense.Click += new System.EventHandler(this.btnAddLicense_Click);
            this.btnDeleteLicense.AutoSize = true;
            this.btnDeleteLicense.Name = "btnDeleteLicense";
            this.btnDeleteLicense.Text = "Delete license";
            this.btnDeleteLicense.Click += new System.EventHandler(this.btnDeleteLicense_Click);
            this.btnDeleteLicenses.AutoSize = true;
            this.btnDeleteLicenses.Name = "btnDeleteLicenses";
            this.btnDeleteLicenses.Text = "Delete all";
            this.btnDeleteLicenses.Click += new System.EventHandler(this.btnDeleteLicenses_Click);
            this.btnStatistics.AutoSize = true;
            this.btnStatistics.Name = "btnStatistics";
            this.btnStatistics.Text = "Statistics...";
            this.btnStatistics.Click += new System.EventHandler(this.btnStatistics_Click);
            this.btnClearStatistics.AutoSize = true;
            this.btnClearStatistics.Name = "btnClearStatistics";
            this.btnClearStatistics.Text = "Clear statistics";
            this.btnClearStatistics.Click += new System.EventHandler(this.btnClearStatistics_Click);
            //
            // lvLicenses
            //
            this.lvLicenses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.colID, this.colLimits, this.colDateLimit, this.colStatus });
            this.lvLicenses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLicenses.FullRowSelect = true;
            this.lvLicenses.HideSelection = false;
            this.lvLicenses.MultiSelect = false;
            this.lvLicenses.Name = "lvLicenses";
            this.lvLicenses.View = System.Windows.Forms.View.Details;
            this.colID.Text = "ID";
            this.colID.Width = 50;
            this.colLimits.Text = "Vars/Constraints/Criteria/Nodes";
            this.colLimits.Width = 200;
            this.colDateLimit.Text = "Valid until";
            this.colDateLimit.Width = 100;
            this.colStatus.Text = "Status";
            this.colStatus.Width = 300;
            //
            // txtLog
            //
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtLog.Height = 130;
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            //
            // frmMain
            //
            this.ClientSize = new System.Drawing.Size(720, 520);
            this.Controls.Add(this.lvLicenses);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.pnlLicenses);
            this.Controls.Add(this.pnlService);
            this.Controls.Add(this.pnlServer);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.lblActivation);
            this.Controls.Add(this.lblConnection);
            this.Name = "frmMain";
            this.Text = "License Server";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.nudPort)).EndInit();
            this.pnlServer.ResumeLayout(false);
            this.pnlServer.PerformLayout();
            this.pnlService.ResumeLayout(false);
            this.pnlService.PerformLayout();
            this.pnlLicenses.ResumeLayout(false);
            this.pnlLicenses.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
