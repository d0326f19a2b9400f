/*
 * Provides an editable panel for snapshot publishing settings: saving to a folder, mailing through
 * an SMTP account, a repeat interval in minutes and a publish name. The public properties read and
 * write the child controls directly, so the controls hold all the state apart from the
 * _IsDefaultSetting flag. EnableControls works out which inputs are usable from the two mode
 * checkboxes and that flag. CheckSettings checks that each enabled mode has its required fields
 * filled. Edits to the wired text boxes and mode checkboxes raise AfterChangedUIControlsState so a
 * host can react, and the test button sends a mail straight from the current field values.
 */
namespace nmMain
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;

    using nmWinControls;

    using nmMUI;

    using nmProjInfo;
    using nmShared;
    
    /// <summary>
    /// The IsDefaultSetting setter does not refresh the layout, so a caller that changes it needs
    /// EnableControls before the name field is shown or hidden.
    /// </summary>
    public class nmSnapshotCtl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        public nmSnapshotCtl()
        {
            // Creates every child control; InitTextValues and EnableControls both dereference
            // those fields and would throw if they ran first.
            InitializeComponent();
            // No handler can be attached yet, so the TextChanged raised here when tbSnapshotName
            // gets its text reaches no subscriber.
            InitTextValues();
            // Runs with _IsDefaultSetting still true and both mode checkboxes unchecked, so the
            // name field starts hidden and the folder, mail and interval inputs start disabled.
            EnableControls();
        }
        public void EnableControls()
        {
            // The folder path and its browse button are usable only while saving to disk is
            // checked.
            tbSnapshotSaveFolder.Enabled = pbSelectFolder.Enabled = сbSaveSnapshot2Disk.Checked;
            // groupBox1 holds the sender address, password, server, port, SSL option and test
            // button, so disabling it turns all of them off together.
            tbsSnapshotSendToEmail.Enabled = groupBox1.Enabled = cbSendSnapshot2Email.Checked;
            groupBox1.Enabled = cbSendSnapshot2Email.Checked;
            // Shared by both modes: the interval and name stay usable if either is on, for example
            // disk on and mail off.
            nudCreateSnapshotEveryMin.Enabled = tbSnapshotName.Enabled = сbSaveSnapshot2Disk.Checked || cbSendSnapshot2Email.Checked;
            // Visibility is separate from Enabled: when _IsDefaultSetting is true the name box and
            // its label are hidden even while enabled, which matches CheckSettings skipping the
            // name test in that case.
            tbSnapshotName.Visible = label10.Visible = !_IsDefaultSetting;
        }

        /// <summary>
        /// Overwrites the designer captions with strings from nmMUISupportForm, including the
        /// initial text of tbSnapshotName, so the default publish name comes from there and not
        /// from the designer.
        /// </summary>
        private void InitTextValues()
        {
            this.groupBox1.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_GroupBox_groupBox1_Text;
            this.pbGoEMailTest.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Button_pbGoEMailTest_Text;
            this.cbUseSSL.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_CheckBox_cbUseSSL_Text;
            this.label8.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label8_Text;
            this.label7.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label7_Text;
            this.label5.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label5_Text;
            this.label6.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label6_Text;
            this.cbUseExternalXSLTransormForSnapshotXMLData.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_CheckBox_cbUseExternalXSLTransormForSnapshotXMLData_Text;
            this.tbSnapshotName.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_TextBox_tbSnapshotName_Text;
            this.rbHTML.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_RadioButton_rbHTML_Text;
            this.rbROPM.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_RadioButton_rbROPM_Text;
            this.cbSendSnapshot2Email.Text = nmMUISupportForm.nmMain_CheckBox_nmSnapshotCtl_cbSendSnapshot2Email_Text;
            this.сbSaveSnapshot2Disk.Text = nmMUISupportForm.nmMain_CheckBox_nmSnapshotCtl_сbSaveSnapshot2Disk_Text;
            this.label3.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label3_Text;
            this.label2.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label2_Text;
            this.label4.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label4_Text;
            this.label1.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label1_Text;
            this.label9.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label9_Text;
            this.label10.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label10_Text;
            this.label11.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label11_Text;
            this.label12.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label12_Text;
            this.label13.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label13_Text;
            this.label14.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label14_Text;
            this.solriLinelLine3.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_solriLinelLine_solriLinelLine3_Text;
            this.solriLinelLine2.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_solriLinelLine_solriLinelLine2_Text;
        }
        /// <summary>
        /// Raised for text edits in the seven text boxes wired to tbText_TextChanged and for both
        /// mode checkboxes; the interval, SSL option and format buttons have no handler wired and
        /// do not raise it.
        /// </summary>
        public event nmEventHandlerAfterChangedUIControlsState AfterChangedUIControlsState;
		/// <summary>
		/// Passes the control that changed as sender, so subscribers can tell which input moved.
		/// </summary>
		void FireAfterChangedUIControlsState(object  sender)
		{
			if (AfterChangedUIControlsState != null)
			{
				AfterChangedUIControlsState(sender);
			}
		}

        #region Public propeties


        /// <summary>
        /// Writing a new value raises CheckedChanged, which reruns EnableControls and raises
        /// AfterChangedUIControlsState just as a user click does; writing the current value raises
        /// nothing.
        /// </summary>
        public bool SaveSnapshot2Disk
        {
            get
            {
                return сbSaveSnapshot2Disk.Checked;
            }
            set
            {
                сbSaveSnapshot2Disk.Checked = value;
            }
        }
        public bool SendSnapshot2Email
        {
            get
            {
                return cbSendSnapshot2Email.Checked;
            }
            set
            {
                cbSendSnapshot2Email.Checked = value;
            }
        }
        /// <summary>
        /// Setting this fires TextChanged on the box and therefore AfterChangedUIControlsState.
        /// </summary>
        public string SnapshotSaveFolder
        {
            get
            {
                return tbSnapshotSaveFolder.Text;
            }
            set
            {
                tbSnapshotSaveFolder.Text = value;
            }
        }
        public string SnapshotSendToEmail
        {
            get
            {
                return tbsSnapshotSendToEmail.Text;
            }
            set
            {
                tbsSnapshotSendToEmail.Text = value;
            }
        }

        public string SnapshotSendFromEmail
        {
            get
            {
                return tbSnapshotSendFromEmail.Text;
            }
            set
            {
                tbSnapshotSendFromEmail.Text = value;
            }
        }
        public string SnapshotSendFromEmailPassword
        {
            get
            {
                return tbSnapshotSendFromEmailPassword.Text;
            }
            set
            {
                tbSnapshotSendFromEmailPassword.Text = value;
            }
        }
        public string SnapshotSMTPServer
        {
            get
            {
                return tbSnapshotSMTPServer.Text;
            }
            set
            {
                tbSnapshotSMTPServer.Text = value;
            }
        }
        public int SnapshotSMTPServerPort
        {
            get
            {
                // Falls back to 465 whenever the text does not parse: "587" gives 587, while ""
                // and "abc" throw FormatException and "99999999999" throws OverflowException, and
                // all three give 465.
                int PortNumber = 465;
                try
                {
                    PortNumber = Convert.ToInt32(tbSnapshotSMTPServerPort.Text);
                }
                catch (Exception) { }

                return PortNumber;
            }
            set
            {
                tbSnapshotSMTPServerPort.Text = value.ToString();
            }
        }
        public bool UseSSL
        {
            get
            {
                return cbUseSSL.Checked;
            }
            set
            {
                cbUseSSL.Checked = value;
            }
        }
        public int CreateSnapshotEveryMin
        {
            get
            {
                return (int)nudCreateSnapshotEveryMin.Value;
            }
            set
            {
                // NumericUpDown rejects values outside its Minimum (1) and its Maximum (left at
                // the default, 100) with an exception, so 0 or 500 both become 1 here instead of
                // being clamped.
                try
                {
                    nudCreateSnapshotEveryMin.Value = (decimal)value;
                }
                catch (Exception)
                {
                    nudCreateSnapshotEveryMin.Value = 1;
                }
            }
        }
        public string SnapshotName
        {
            get
            {
                return tbSnapshotName.Text;
            }
            set
            {
                tbSnapshotName.Text = value;
            }
        }
        public nmSnapshotType SnapshotType
        {
            get
            {
                // Anything but a checked HTML button counts as the other type, including the
                // designer state where neither button is checked.
                if(rbHTML.Checked) return  nmSnapshotType.nmSnapshot_HTML;
                return nmSnapshotType.nmSnapshot_ORPM;
            }
            set
            {
                // Both buttons are set explicitly, so the result does not rely on the buttons'
                // automatic mutual unchecking.
                if (value == nmSnapshotType.nmSnapshot_HTML)
                {
                    rbHTML.Checked = true;
                    rbROPM.Checked = false;
                }
                else
                {
                    rbHTML.Checked = false;
                    rbROPM.Checked = true;
                }
            }
        }
        public bool UseExternalXSLTransormForSnapshotXMLData
        {
            get
            {
                return cbUseExternalXSLTransormForSnapshotXMLData.Checked;
            }
            set
            {
                cbUseExternalXSLTransormForSnapshotXMLData.Checked = value;
            }
        }
        public string ExternalXSLFileName
        {
            get
            {
                return tbExternalXSLFileName.Text;
            }
            set
            {
                tbExternalXSLFileName.Text = value;
            }
        }
        /// <summary>
        /// Starts true, which hides the name field and drops it from the required fields in
        /// CheckSettings.
        /// </summary>
        bool _IsDefaultSetting = true;
        public bool IsDefaultSetting
        {
            set
            {
                _IsDefaultSetting = value;
            }
        }
       
        #endregion

        /// <summary>
        /// Returns true when neither mode is checked. Otherwise each checked mode must have its
        /// fields non-empty; content is not validated.
        /// </summary>
        public bool CheckSettings()
        {
            if(сbSaveSnapshot2Disk.Checked)
            {
                // The name counts as required only when the panel is not in default-setting mode.
                if(tbSnapshotSaveFolder.Text.Length <= 0 || (!_IsDefaultSetting && tbSnapshotName.Text.Length <= 0))
                {
                    return false;
                }
            }
            if(cbSendSnapshot2Email.Checked)
            {
                // The port is only checked for non-empty text, so "abc" passes here and
                // SnapshotSMTPServerPort then reports 465.
                if (tbsSnapshotSendToEmail.Text.Length <= 0 || tbSnapshotSendFromEmail.Text.Length <= 0 || 
                    tbSnapshotSendFromEmailPassword.Text.Length <= 0 || tbSnapshotSMTPServer.Text.Length <= 0  || 
                    tbSnapshotSMTPServerPort.Text.Length <= 0 || (!_IsDefaultSetting && tbSnapshotName.Text.Length <= 0)) return false;

            }
            return true;
        }
        #region Event Handlers
        /// <summary>
        /// EnableControls runs before the event so subscribers see the updated enabled state.
        /// </summary>
        private void сbSaveSnapshot2Disk_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableControls();
            FireAfterChangedUIControlsState(сbSaveSnapshot2Disk);
        }
        private void cbSendSnapshot2Email_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableControls();
            FireAfterChangedUIControlsState(cbSendSnapshot2Email);
        }

        private void pbSelectFolder_Click(object sender, System.EventArgs e)
        {
            // A cancelled dialog leaves the folder unchanged; an accepted one sets the text and so
            // raises AfterChangedUIControlsState through TextChanged.
            if (DialogResult.OK != folderBrowserDialog.ShowDialog(this)) return;
            tbSnapshotSaveFolder.Text = folderBrowserDialog.SelectedPath;
        }
        private void pbGoEMailTest_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Reads the raw fields without calling CheckSettings, so empty fields go to
                // SendMail as they are. The port passes through the property with its 465
                // fallback, and the last argument is the path of a new empty temporary file from
                // Path.GetTempFileName.
                nmMailHelper.SendMail(tbSnapshotSMTPServer.Text, tbSnapshotSendFromEmail.Text, tbSnapshotSendFromEmailPassword.Text, tbsSnapshotSendToEmail.Text, cbUseSSL.Checked, SnapshotSMTPServerPort,
                    "LORNETRO e-mail snapshot upload test", 
                    "This is automatically generated message. Please don't reply. If you have any questions please don't hesitate to contact us by e-mail support@vendor.example", System.IO.Path.GetTempFileName());
            }
            catch (Exception ex)
            {
                // Any exception from the send is shown with its message, and the return skips the
                // success box.
                nmMessageBox.Show(this,"Error: " + ex.Message, "E-mail transport test");
                return;
            }
            MessageBox.Show(this,"message has been successfully sent", "E-mail transport test");
        }
        #endregion
        #region  Component private functions
        /// <summary>
        /// Shared TextChanged handler for the wired text boxes, forwarding whichever box changed.
        /// </summary>
        private void tbText_TextChanged(object sender, EventArgs e)
        {
            FireAfterChangedUIControlsState(sender);
        }
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose; base.Dispose always
            // runs afterwards.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. groupBox1 starts disabled, the interval starts at its minimum of 1,
        /// and button2, the XSL controls, both format buttons and both separator lines are hidden.
        /// The Russian captions set here are then replaced by InitTextValues.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbGoEMailTest = new System.Windows.Forms.Button();
            this.cbUseSSL = new System.Windows.Forms.CheckBox();
            this.tbSnapshotSMTPServerPort = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbSnapshotSMTPServer = new System.Windows.Forms.TextBox();
            this.tbSnapshotSendFromEmailPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbSnapshotSendFromEmail = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.tbsSnapshotSendToEmail = new System.Windows.Forms.TextBox();
            this.tbExternalXSLFileName = new System.Windows.Forms.TextBox();
            this.cbUseExternalXSLTransormForSnapshotXMLData = new System.Windows.Forms.CheckBox();
            this.tbSnapshotName = new System.Windows.Forms.TextBox();
            this.rbHTML = new System.Windows.Forms.RadioButton();
            this.rbROPM = new System.Windows.Forms.RadioButton();
            this.cbSendSnapshot2Email = new System.Windows.Forms.CheckBox();
            this.pbSelectFolder = new System.Windows.Forms.Button();
            this.tbSnapshotSaveFolder = new System.Windows.Forms.TextBox();
            this.сbSaveSnapshot2Disk = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudCreateSnapshotEveryMin = new System.Windows.Forms.NumericUpDown();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.solriLinelLine3 = new nmWinControls.solriLinelLine();
            this.solriLinelLine2 = new nmWinControls.solriLinelLine();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCreateSnapshotEveryMin)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pbGoEMailTest);
            this.groupBox1.Controls.Add(this.cbUseSSL);
            this.groupBox1.Controls.Add(this.tbSnapshotSMTPServerPort);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbSnapshotSMTPServer);
            this.groupBox1.Controls.Add(this.tbSnapshotSendFromEmailPassword);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.tbSnapshotSendFromEmail);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(94, 375);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(688, 158);
            this.groupBox1.TabIndex = 48;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Исходящий почтовый ящик:";
            // 
            // pbGoEMailTest
            // 
            this.pbGoEMailTest.Location = new System.Drawing.Point(482, 108);
            this.pbGoEMailTest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pbGoEMailTest.Name = "pbGoEMailTest";
            this.pbGoEMailTest.Size = new System.Drawing.Size(166, 35);
            this.pbGoEMailTest.TabIndex = 11;
            this.pbGoEMailTest.Text = "Тест ";
            this.pbGoEMailTest.UseVisualStyleBackColor = true;
            this.pbGoEMailTest.Click += new System.EventHandler(this.pbGoEMailTest_Click);
            // 
            // cbUseSSL
            // 
            this.cbUseSSL.AutoSize = true;
            this.cbUseSSL.Location = new System.Drawing.Point(24, 111);
            this.cbUseSSL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbUseSSL.Name = "cbUseSSL";
            this.cbUseSSL.Size = new System.Drawing.Size(353, 24);
            this.cbUseSSL.TabIndex = 10;
            this.cbUseSSL.Text = "Использовать TLS шифрование трафика";
            this.cbUseSSL.UseVisualStyleBackColor = true;
            // 
            // tbSnapshotSMTPServerPort
            // 
            this.tbSnapshotSMTPServerPort.Location = new System.Drawing.Point(459, 69);
            this.tbSnapshotSMTPServerPort.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSnapshotSMTPServerPort.Name = "tbSnapshotSMTPServerPort";
            this.tbSnapshotSMTPServerPort.Size = new System.Drawing.Size(187, 26);
            this.tbSnapshotSMTPServerPort.TabIndex = 9;
            this.tbSnapshotSMTPServerPort.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(414, 74);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 20);
            this.label8.TabIndex = 8;
            this.label8.Text = "Порт";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 72);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(153, 20);
            this.label7.TabIndex = 7;
            this.label7.Text = "Имя SMTP сервера";
            // 
            // tbSnapshotSMTPServer
            // 
            this.tbSnapshotSMTPServer.Location = new System.Drawing.Point(194, 69);
            this.tbSnapshotSMTPServer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSnapshotSMTPServer.Name = "tbSnapshotSMTPServer";
            this.tbSnapshotSMTPServer.Size = new System.Drawing.Size(210, 26);
            this.tbSnapshotSMTPServer.TabIndex = 6;
            this.tbSnapshotSMTPServer.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // tbSnapshotSendFromEmailPassword
            // 
            this.tbSnapshotSendFromEmailPassword.Location = new System.Drawing.Point(418, 29);
            this.tbSnapshotSendFromEmailPassword.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSnapshotSendFromEmailPassword.Name = "tbSnapshotSendFromEmailPassword";
            this.tbSnapshotSendFromEmailPassword.PasswordChar = '*';
            this.tbSnapshotSendFromEmailPassword.Size = new System.Drawing.Size(228, 26);
            this.tbSnapshotSendFromEmailPassword.TabIndex = 5;
            this.tbSnapshotSendFromEmailPassword.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(326, 34);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 20);
            this.label5.TabIndex = 4;
            this.label5.Text = "Пароль";
            // 
            // tbSnapshotSendFromEmail
            // 
            this.tbSnapshotSendFromEmail.Location = new System.Drawing.Point(92, 29);
            this.tbSnapshotSendFromEmail.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSnapshotSendFromEmail.Name = "tbSnapshotSendFromEmail";
            this.tbSnapshotSendFromEmail.Size = new System.Drawing.Size(228, 26);
            this.tbSnapshotSendFromEmail.TabIndex = 3;
            this.tbSnapshotSendFromEmail.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 34);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 20);
            this.label6.TabIndex = 2;
            this.label6.Text = "Адрес";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(807, 829);
            this.button2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(39, 35);
            this.button2.TabIndex = 47;
            this.button2.Text = "...";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            // 
            // tbsSnapshotSendToEmail
            // 
            this.tbsSnapshotSendToEmail.Location = new System.Drawing.Point(476, 335);
            this.tbsSnapshotSendToEmail.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbsSnapshotSendToEmail.Name = "tbsSnapshotSendToEmail";
            this.tbsSnapshotSendToEmail.Size = new System.Drawing.Size(306, 26);
            this.tbsSnapshotSendToEmail.TabIndex = 31;
            this.tbsSnapshotSendToEmail.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // tbExternalXSLFileName
            // 
            this.tbExternalXSLFileName.Location = new System.Drawing.Point(546, 831);
            this.tbExternalXSLFileName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbExternalXSLFileName.Name = "tbExternalXSLFileName";
            this.tbExternalXSLFileName.Size = new System.Drawing.Size(250, 26);
            this.tbExternalXSLFileName.TabIndex = 46;
            this.tbExternalXSLFileName.Visible = false;
            // 
            // cbUseExternalXSLTransormForSnapshotXMLData
            // 
            this.cbUseExternalXSLTransormForSnapshotXMLData.AutoSize = true;
            this.cbUseExternalXSLTransormForSnapshotXMLData.Location = new System.Drawing.Point(42, 834);
            this.cbUseExternalXSLTransormForSnapshotXMLData.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbUseExternalXSLTransormForSnapshotXMLData.Name = "cbUseExternalXSLTransormForSnapshotXMLData";
            this.cbUseExternalXSLTransormForSnapshotXMLData.Size = new System.Drawing.Size(519, 24);
            this.cbUseExternalXSLTransormForSnapshotXMLData.TabIndex = 45;
            this.cbUseExternalXSLTransormForSnapshotXMLData.Text = "Заменить оформление статуса расчета, используя XSL файл: ";
            this.cbUseExternalXSLTransormForSnapshotXMLData.UseVisualStyleBackColor = true;
            this.cbUseExternalXSLTransormForSnapshotXMLData.Visible = false;
            // 
            // tbSnapshotName
            // 
            this.tbSnapshotName.Location = new System.Drawing.Point(290, 635);
            this.tbSnapshotName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSnapshotName.Name = "tbSnapshotName";
            this.tbSnapshotName.Size = new System.Drawing.Size(290, 26);
            this.tbSnapshotName.TabIndex = 42;
            this.tbSnapshotName.Text = "Snapshot";
            this.tbSnapshotName.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // rbHTML
            // 
            this.rbHTML.AutoSize = true;
            this.rbHTML.Location = new System.Drawing.Point(58, 725);
            this.rbHTML.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbHTML.Name = "rbHTML";
            this.rbHTML.Size = new System.Drawing.Size(385, 24);
            this.rbHTML.TabIndex = 41;
            this.rbHTML.Text = "HTML файл, содержит только статус расчета";
            this.rbHTML.UseVisualStyleBackColor = true;
            this.rbHTML.Visible = false;
            // 
            // rbROPM
            // 
            this.rbROPM.AutoSize = true;
            this.rbROPM.Location = new System.Drawing.Point(58, 689);
            this.rbROPM.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbROPM.Name = "rbROPM";
            this.rbROPM.Size = new System.Drawing.Size(569, 24);
            this.rbROPM.TabIndex = 40;
            this.rbROPM.Text = "sopm (LORNETRO Snapshots) файл , содержит статус и результаты расчета";
            this.rbROPM.UseVisualStyleBackColor = true;
            this.rbROPM.Visible = false;
            // 
            // cbSendSnapshot2Email
            // 
            this.cbSendSnapshot2Email.AutoSize = true;
            this.cbSendSnapshot2Email.Location = new System.Drawing.Point(57, 340);
            this.cbSendSnapshot2Email.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbSendSnapshot2Email.Name = "cbSendSnapshot2Email";
            this.cbSendSnapshot2Email.Size = new System.Drawing.Size(390, 24);
            this.cbSendSnapshot2Email.TabIndex = 39;
            this.cbSendSnapshot2Email.Text = "отсылать приложением на электронную почту";
            this.cbSendSnapshot2Email.UseVisualStyleBackColor = true;
            this.cbSendSnapshot2Email.CheckedChanged += new System.EventHandler(this.cbSendSnapshot2Email_CheckedChanged);
            // 
            // pbSelectFolder
            // 
            this.pbSelectFolder.Location = new System.Drawing.Point(744, 286);
            this.pbSelectFolder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pbSelectFolder.Name = "pbSelectFolder";
            this.pbSelectFolder.Size = new System.Drawing.Size(39, 35);
            this.pbSelectFolder.TabIndex = 38;
            this.pbSelectFolder.Text = "...";
            this.pbSelectFolder.UseVisualStyleBackColor = true;
            this.pbSelectFolder.Click += new System.EventHandler(this.pbSelectFolder_Click);
            // 
            // tbSnapshotSaveFolder
            // 
            this.tbSnapshotSaveFolder.Location = new System.Drawing.Point(256, 289);
            this.tbSnapshotSaveFolder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.tbSnapshotSaveFolder.Name = "tbSnapshotSaveFolder";
            this.tbSnapshotSaveFolder.Size = new System.Drawing.Size(476, 26);
            this.tbSnapshotSaveFolder.TabIndex = 37;
            this.tbSnapshotSaveFolder.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // сbSaveSnapshot2Disk
            // 
            this.сbSaveSnapshot2Disk.AutoSize = true;
            this.сbSaveSnapshot2Disk.Location = new System.Drawing.Point(57, 292);
            this.сbSaveSnapshot2Disk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.сbSaveSnapshot2Disk.Name = "сbSaveSnapshot2Disk";
            this.сbSaveSnapshot2Disk.Size = new System.Drawing.Size(188, 24);
            this.сbSaveSnapshot2Disk.TabIndex = 36;
            this.сbSaveSnapshot2Disk.Text = "записывать в папку:";
            this.сbSaveSnapshot2Disk.UseVisualStyleBackColor = true;
            this.сbSaveSnapshot2Disk.CheckedChanged += new System.EventHandler(this.сbSaveSnapshot2Disk_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(393, 598);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 20);
            this.label3.TabIndex = 35;
            this.label3.Text = "минут";
            // 
            // nudCreateSnapshotEveryMin
            // 
            this.nudCreateSnapshotEveryMin.Location = new System.Drawing.Point(290, 595);
            this.nudCreateSnapshotEveryMin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.nudCreateSnapshotEveryMin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCreateSnapshotEveryMin.Name = "nudCreateSnapshotEveryMin";
            this.nudCreateSnapshotEveryMin.Size = new System.Drawing.Size(88, 26);
            this.nudCreateSnapshotEveryMin.TabIndex = 34;
            this.nudCreateSnapshotEveryMin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label2.Location = new System.Drawing.Point(21, 31);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(180, 29);
            this.label2.TabIndex = 51;
            this.label2.Text = "Общий доступ";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(32, 71);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(789, 40);
            this.label4.TabIndex = 52;
            this.label4.Text = "Опубликуйте ваш проект для просмотра другими пользователями.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label1.Location = new System.Drawing.Point(21, 554);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(229, 29);
            this.label1.TabIndex = 56;
            this.label1.Text = "Общие настройки ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(56, 598);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(161, 20);
            this.label9.TabIndex = 49;
            this.label9.Text = "Обновлять каждые ";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(56, 640);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(217, 20);
            this.label10.TabIndex = 57;
            this.label10.Text = "Опубликовать под именем:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label11.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label11.Location = new System.Drawing.Point(21, 245);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(334, 29);
            this.label11.TabIndex = 58;
            this.label11.Text = "Выбор способа публикации";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(54, 111);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(383, 20);
            this.label12.TabIndex = 59;
            this.label12.Text = "- проект доступен в режиме \"только для чтения\"";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(54, 145);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(541, 20);
            this.label13.TabIndex = 60;
            this.label13.Text = "- публикация происходит с заданным периодом во время вычислений";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(54, 178);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(511, 20);
            this.label14.TabIndex = 61;
            this.label14.Text = "- проект можно записывать на диск или переслать по электронной почте";
            // 
            // solriLinelLine3
            // 
            this.solriLinelLine3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.solriLinelLine3.LineColor = System.Drawing.Color.Gainsboro;
            this.solriLinelLine3.LineWidth = 1;
            this.solriLinelLine3.Location = new System.Drawing.Point(28, 783);
            this.solriLinelLine3.Margin = new System.Windows.Forms.Padding(6);
            this.solriLinelLine3.Name = "solriLinelLine3";
            this.solriLinelLine3.Size = new System.Drawing.Size(843, 46);
            this.solriLinelLine3.TabIndex = 44;
            this.solriLinelLine3.TabStop = false;
            this.solriLinelLine3.Text = "Дополнительно";
            this.solriLinelLine3.Visible = false;
            // 
            // solriLinelLine2
            // 
            this.solriLinelLine2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.solriLinelLine2.LineColor = System.Drawing.Color.Gainsboro;
            this.solriLinelLine2.LineWidth = 1;
            this.solriLinelLine2.Location = new System.Drawing.Point(42, 648);
            this.solriLinelLine2.Margin = new System.Windows.Forms.Padding(6);
            this.solriLinelLine2.Name = "solriLinelLine2";
            this.solriLinelLine2.Size = new System.Drawing.Size(843, 46);
            this.solriLinelLine2.TabIndex = 33;
            this.solriLinelLine2.TabStop = false;
            this.solriLinelLine2.Text = "Формат и содержание";
            this.solriLinelLine2.Visible = false;
            // 
            // nmSnapshotCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.tbsSnapshotSendToEmail);
            this.Controls.Add(this.tbExternalXSLFileName);
            this.Controls.Add(this.cbUseExternalXSLTransormForSnapshotXMLData);
            this.Controls.Add(this.solriLinelLine3);
            this.Controls.Add(this.tbSnapshotName);
            this.Controls.Add(this.rbHTML);
            this.Controls.Add(this.rbROPM);
            this.Controls.Add(this.cbSendSnapshot2Email);
            this.Controls.Add(this.pbSelectFolder);
            this.Controls.Add(this.tbSnapshotSaveFolder);
            this.Controls.Add(this.сbSaveSnapshot2Disk);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nudCreateSnapshotEveryMin);
            this.Controls.Add(this.solriLinelLine2);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "nmSnapshotCtl";
            this.Size = new System.Drawing.Size(990, 975);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCreateSnapshotEveryMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region  Data

        /// <summary>
        /// Created in InitializeComponent and null before it runs; the properties above read and
        /// write these controls directly.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbUseSSL;
        private System.Windows.Forms.TextBox tbSnapshotSMTPServerPort;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbSnapshotSMTPServer;
        private System.Windows.Forms.TextBox tbSnapshotSendFromEmailPassword;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbSnapshotSendFromEmail;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox tbsSnapshotSendToEmail;
        private System.Windows.Forms.TextBox tbExternalXSLFileName;
        private System.Windows.Forms.CheckBox cbUseExternalXSLTransormForSnapshotXMLData;
        private nmWinControls.solriLinelLine solriLinelLine3;
        private System.Windows.Forms.TextBox tbSnapshotName;
        private System.Windows.Forms.RadioButton rbHTML;
        private System.Windows.Forms.RadioButton rbROPM;
        private System.Windows.Forms.CheckBox cbSendSnapshot2Email;
        private System.Windows.Forms.Button pbSelectFolder;
        private System.Windows.Forms.TextBox tbSnapshotSaveFolder;
        private System.Windows.Forms.CheckBox сbSaveSnapshot2Disk;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudCreateSnapshotEveryMin;
        private nmWinControls.solriLinelLine solriLinelLine2;
        /// <summary>
        /// One dialog instance is reused by every browse click.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Button pbGoEMailTest;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;

        #endregion

    }
}
