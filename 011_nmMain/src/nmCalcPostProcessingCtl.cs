/*
 * Collects settings for launching an external executable: an enable check box, the executable's
 * path (typed or picked in a file dialog) and a parameter template. Every change to the check box
 * or either text box reruns one validation. That validation writes a status message into the
 * read-only sample box and stores the outcome in IsReady. IsReadyChanged fires only when that
 * outcome flips. The public property setters write straight into the controls, so they trigger the
 * same validation through the change events whenever the value actually differs.
 */
#region

using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using nmMUI;

#endregion


namespace nmMain {
	public class nmCalcPostProcessingCtl : UserControl {
		/// <summary>
		/// Starts false and changes only through the IsReady setter. The designer assigns the texts
		/// before the change handlers are attached, so no validation runs during construction.
		/// </summary>
		private bool _isReady = false;
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.CheckBox cbUseCalcPostProcess;
		private System.Windows.Forms.GroupBox gbCalcPostProcessSettings;
		private System.Windows.Forms.Label lblExePath;
		private System.Windows.Forms.Label lblCommandLine;
		private System.Windows.Forms.TextBox dfExePath;
		private System.Windows.Forms.TextBox dfCommandLine;
		private System.Windows.Forms.Label lblDisplayName;
        private System.Windows.Forms.Button pbExePath;
        private System.Windows.Forms.TextBox tbSample;
        private System.Windows.Forms.OpenFileDialog openFileDialog;

        #region Initializing dialog texts (mui)
        void InitTextValues()
        {
            cbUseCalcPostProcess.Text = nmMUISupportForm.nmMain_nmCalcPostProcessingCtl_CheckBox_cbUseCalcPostProcess_Text;
            gbCalcPostProcessSettings.Text = nmMUISupportForm.nmMain_nmCalcPostProcessingCtl_GroupBox_gbCalcPostProcessSettings;
            lblExePath.Text = nmMUISupportForm.nmMain_nmCalcPostProcessingCtl_Label_lblExePath_Text;
            lblCommandLine.Text = nmMUISupportForm.nmMain_nmCalcPostProcessingCtl_Label_lblCommandLine_Text;
            lblDisplayName.Text = nmMUISupportForm.nmMain_nmCalcPostProcessingCtl_Label_lblDisplayName_Text;
        }
        #endregion
        public nmCalcPostProcessingCtl()
		{
			InitializeComponent();
            InitTextValues();
        }

		private void pbExePath_Click(object sender, EventArgs e)
		{
			if (DialogResult.Cancel == openFileDialog.ShowDialog(this))
			{
				return;
			}

			dfExePath.Text = openFileDialog.FileName;
		}

		#region Properties
		public bool UseCalcPostProcessing
		{
			get { return cbUseCalcPostProcess.Checked; }
			set { cbUseCalcPostProcess.Checked = value;  }
		}

		public string CalcPostProcessingExeName
		{
			get { return dfExePath.Text; }
			set { dfExePath.Text = value; }
		}
		
		public string CalcPostProcessingParamString
		{
			get { return dfCommandLine.Text; }
			set { dfCommandLine.Text = value; }
		}
		#endregion Properties

		private void PrepareSampleAndSetOkStatus()
		{
			IsReady = PrepareSampleAndSetOkStatusInternal();
		}

		private bool PrepareSampleAndSetOkStatusInternal()
		{

			// Red is set first and reset only on the fully valid path, so every failure message is
			// shown in red, and so is the not-used message.
			tbSample.ForeColor = Color.Red;

			// While the feature is off, the settings count as valid whatever the fields hold.
			if (!cbUseCalcPostProcess.Checked)
			{
				tbSample.Text = nmMUISupport.nmMain_nmCalcPostProcessingCtl_ProcessingFileNotUsed_Msg;
				return true;
			}
			// The checks run in this order: path empty, path not an existing file, template empty,
			// placeholder absent. The first failure decides the message and the false result.
			if (dfExePath.Text.Length <= 0) {
                tbSample.Text = nmMUISupport.nmMain_nmCalcPostProcessingCtl_ProcessingFileNotSpecified_Msg;
                return false;
			}
			if (!File.Exists(dfExePath.Text)) {
                tbSample.Text = nmMUISupport.nmMain_nmCalcPostProcessingCtl_ProcessingFileInvalid_Msg;
                return false;
			}
			if (dfCommandLine.Text.Length <= 0) {
                tbSample.Text = nmMUISupport.nmMain_nmCalcPostProcessingCtl_ProcessingTemplateNotSpecified_Msg;
				return false;
			}
			// This is a literal substring search. With an existing executable, a template of "-f"
			// fails here, while "-f {0}" passes.
			if (dfCommandLine.Text.IndexOf("{0}") == -1) {
                tbSample.Text = nmMUISupport.nmMain_nmCalcPostProcessingCtl_ProcessingTemplatePlaceholderNotSpecified_Msg;
                return false;
			}

            tbSample.ForeColor = SystemColors.WindowText;
            tbSample.Text = nmMUISupport.nmMain_nmCalcPostProcessingCtl_ProcessingTemplateOk_Msg;
            return true;
        }

		private void cbUseCalcPostProcess_CheckedChanged(object sender, EventArgs e)
		{
			gbCalcPostProcessSettings.Enabled = cbUseCalcPostProcess.Checked;
			PrepareSampleAndSetOkStatus();
		}

		private void dfExePath_TextChanged(object sender, EventArgs e)
		{
			PrepareSampleAndSetOkStatus();
		}

		private void dfCommandLine_TextChanged(object sender, EventArgs e)
		{
			PrepareSampleAndSetOkStatus();
		}

		#region Events
		public event EventHandler IsReadyChanged;

		public bool IsReady
		{
			get { return _isReady; }
			protected set
			{
				// Same-value assignments return early, so subscribers hear only real transitions.
				if (_isReady == value) return;

				_isReady = value;
				RaiseOnReadyStatusChanged();
			}
		}

		private void RaiseOnReadyStatusChanged()
		{
			if (IsReadyChanged != null)
			{
				IsReadyChanged(this, new EventArgs());
			}
		}
		#endregion Events
		#region Designer stuff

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
            this.cbUseCalcPostProcess = new System.Windows.Forms.CheckBox();
            this.gbCalcPostProcessSettings = new System.Windows.Forms.GroupBox();
            this.lblExePath = new System.Windows.Forms.Label();
            this.lblCommandLine = new System.Windows.Forms.Label();
            this.dfExePath = new System.Windows.Forms.TextBox();
            this.dfCommandLine = new System.Windows.Forms.TextBox();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.pbExePath = new System.Windows.Forms.Button();
            this.tbSample = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.gbCalcPostProcessSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUseCalcPostProcess
            // 
            this.cbUseCalcPostProcess.Location = new System.Drawing.Point(0, 0);
            this.cbUseCalcPostProcess.Margin = new System.Windows.Forms.Padding(4);
            this.cbUseCalcPostProcess.Name = "cbUseCalcPostProcess";
            this.cbUseCalcPostProcess.Size = new System.Drawing.Size(534, 30);
            this.cbUseCalcPostProcess.TabIndex = 52;
            this.cbUseCalcPostProcess.Text = "Запускать модуль внешней обработки по окончанию итерации";
            this.cbUseCalcPostProcess.CheckedChanged += new System.EventHandler(this.cbUseCalcPostProcess_CheckedChanged);
            // 
            // gbCalcPostProcessSettings
            // 
            this.gbCalcPostProcessSettings.Controls.Add(this.lblExePath);
            this.gbCalcPostProcessSettings.Controls.Add(this.lblCommandLine);
            this.gbCalcPostProcessSettings.Controls.Add(this.dfExePath);
            this.gbCalcPostProcessSettings.Controls.Add(this.dfCommandLine);
            this.gbCalcPostProcessSettings.Controls.Add(this.lblDisplayName);
            this.gbCalcPostProcessSettings.Controls.Add(this.pbExePath);
            this.gbCalcPostProcessSettings.Controls.Add(this.tbSample);
            this.gbCalcPostProcessSettings.Enabled = false;
            this.gbCalcPostProcessSettings.Location = new System.Drawing.Point(0, 30);
            this.gbCalcPostProcessSettings.Margin = new System.Windows.Forms.Padding(4);
            this.gbCalcPostProcessSettings.Name = "gbCalcPostProcessSettings";
            this.gbCalcPostProcessSettings.Padding = new System.Windows.Forms.Padding(4);
            this.gbCalcPostProcessSettings.Size = new System.Drawing.Size(512, 246);
            this.gbCalcPostProcessSettings.TabIndex = 53;
            this.gbCalcPostProcessSettings.TabStop = false;
            this.gbCalcPostProcessSettings.Text = "Настройки";
            // 
            // lblExePath
            // 
            this.lblExePath.Location = new System.Drawing.Point(11, 20);
            this.lblExePath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExePath.Name = "lblExePath";
            this.lblExePath.Size = new System.Drawing.Size(480, 28);
            this.lblExePath.TabIndex = 38;
            this.lblExePath.Text = "Полный путь к модулю обработки:";
            this.lblExePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCommandLine
            // 
            this.lblCommandLine.Location = new System.Drawing.Point(11, 79);
            this.lblCommandLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCommandLine.Name = "lblCommandLine";
            this.lblCommandLine.Size = new System.Drawing.Size(480, 49);
            this.lblCommandLine.TabIndex = 35;
            this.lblCommandLine.Text = "Шаблон строки параметров ( ключи запуска + сочетание символов {0} которое будет м" +
    "еняться на имя файла с индексами Парето-точек):";
            this.lblCommandLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dfExePath
            // 
            this.dfExePath.Location = new System.Drawing.Point(11, 49);
            this.dfExePath.Margin = new System.Windows.Forms.Padding(4);
            this.dfExePath.Name = "dfExePath";
            this.dfExePath.Size = new System.Drawing.Size(415, 26);
            this.dfExePath.TabIndex = 37;
            this.dfExePath.Text = "dfExePath";
            this.dfExePath.TextChanged += new System.EventHandler(this.dfExePath_TextChanged);
            // 
            // dfCommandLine
            // 
            this.dfCommandLine.Location = new System.Drawing.Point(11, 138);
            this.dfCommandLine.Margin = new System.Windows.Forms.Padding(4);
            this.dfCommandLine.Name = "dfCommandLine";
            this.dfCommandLine.Size = new System.Drawing.Size(489, 26);
            this.dfCommandLine.TabIndex = 36;
            this.dfCommandLine.Text = "{0}";
            this.dfCommandLine.TextChanged += new System.EventHandler(this.dfCommandLine_TextChanged);
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.Location = new System.Drawing.Point(11, 167);
            this.lblDisplayName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDisplayName.Name = "lblDisplayName";
            this.lblDisplayName.Size = new System.Drawing.Size(480, 28);
            this.lblDisplayName.TabIndex = 42;
            this.lblDisplayName.Text = "Помощь в заполнении диалога:";
            this.lblDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbExePath
            // 
            this.pbExePath.Location = new System.Drawing.Point(437, 49);
            this.pbExePath.Margin = new System.Windows.Forms.Padding(4);
            this.pbExePath.Name = "pbExePath";
            this.pbExePath.Size = new System.Drawing.Size(64, 25);
            this.pbExePath.TabIndex = 39;
            this.pbExePath.Text = "...";
            this.pbExePath.Click += new System.EventHandler(this.pbExePath_Click);
            // 
            // tbSample
            // 
            this.tbSample.BackColor = System.Drawing.SystemColors.Info;
            this.tbSample.Location = new System.Drawing.Point(11, 197);
            this.tbSample.Margin = new System.Windows.Forms.Padding(4);
            this.tbSample.Multiline = true;
            this.tbSample.Name = "tbSample";
            this.tbSample.ReadOnly = true;
            this.tbSample.Size = new System.Drawing.Size(489, 38);
            this.tbSample.TabIndex = 45;
            // 
            // nmCalcPostProcessingCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cbUseCalcPostProcess);
            this.Controls.Add(this.gbCalcPostProcessSettings);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmCalcPostProcessingCtl";
            this.Size = new System.Drawing.Size(569, 278);
            this.gbCalcPostProcessSettings.ResumeLayout(false);
            this.gbCalcPostProcessSettings.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
