/*
 * Shows a master port and a slave start port as editable decimal text and hands them back as
 * integers once OK is accepted. The constructor builds the controls, overwrites their texts with
 * localized strings and then fills both fields from its arguments. The slave field and its label
 * are hidden, but the constructor still fills the field, so it parses like the master one. OK runs
 * RaiseCheckPorts, which parses both fields and lets any CheckPorts subscriber veto the pair. Only
 * when the check passes does the dialog set DialogResult.OK and close; Cancel closes through its
 * designer DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmProjInfo;

namespace nmProjSettings
{
	public class dlgAutoPortsSettings : nmWinControls.nmForm
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbMasterPortValue;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox dfSlavePortValue;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		public dlgAutoPortsSettings(int MasterPort, int SlaveStartPort)
		{
			InitializeComponent();

			// This must run after InitializeComponent, because the labels and buttons it sets are
			// only created there.
			InitTextValues();

			// The integers are written as decimal text, so the properties below read back the same
			// values; for example, 5000 becomes "5000" and then 5000 again.
			tbMasterPortValue.Text	= MasterPort.ToString();
			dfSlavePortValue.Text	= SlaveStartPort.ToString();
		}

		private void InitTextValues()
		{
			this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAutoPortsSettings_Text;

			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAutoPortsSettings_Button_pbOk_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAutoPortsSettings_Button_pbCancel_Text;

			label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAutoPortsSettings_Label_label1_Text;
			label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAutoPortsSettings_Label_label2_Text;
			label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAutoPortsSettings_Label_label3_Text;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbMasterPortValue = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dfSlavePortValue = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            //
            // pbCancel
            //
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.pbCancel.Location = new System.Drawing.Point(328, 104);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(75, 23);
            this.pbCancel.TabIndex = 24;
            this.pbCancel.Text = "Отмена";
            //
            // pbOk
            //
            this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.pbOk.Location = new System.Drawing.Point(248, 104);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(75, 23);
            this.pbOk.TabIndex = 23;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(8, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(264, 23);
            this.label1.TabIndex = 25;
            this.label1.Text = "Номер порта для управляющего узла:";
            //
            // tbMasterPortValue
            //
            this.helpProvider.SetHelpKeyword(this.tbMasterPortValue, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.tbMasterPortValue, System.Windows.Forms.HelpNavigator.Topic);
            this.tbMasterPortValue.Location = new System.Drawing.Point(328, 40);
            this.tbMasterPortValue.Name = "tbMasterPortValue";
            this.helpProvider.SetShowHelp(this.tbMasterPortValue, true);
            this.tbMasterPortValue.Size = new System.Drawing.Size(72, 20);
            this.tbMasterPortValue.TabIndex = 26;
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(8, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(312, 32);
            this.label2.TabIndex = 27;
            this.label2.Text = "Начальное значение порта для расчётного узла:";
            this.label2.Visible = false;
            //
            // dfSlavePortValue
            //
            this.helpProvider.SetHelpKeyword(this.dfSlavePortValue, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.dfSlavePortValue, System.Windows.Forms.HelpNavigator.Topic);
            this.dfSlavePortValue.Location = new System.Drawing.Point(328, 72);
            this.dfSlavePortValue.Name = "dfSlavePortValue";
            this.helpProvider.SetShowHelp(this.dfSlavePortValue, true);
            this.dfSlavePortValue.Size = new System.Drawing.Size(72, 20);
            this.dfSlavePortValue.TabIndex = 28;
            this.dfSlavePortValue.Visible = false;
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(400, 32);
            this.label3.TabIndex = 29;
            this.label3.Text = "Данные значения используются в качестве начальных в автоматическом режиме настроеки расчётных узлов";
            //
            // helpProvider
            //
            this.helpProvider.HelpNamespace = "Ioso.chm";
            //
            // dlgAutoPortsSettings
            //
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(410, 135);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dfSlavePortValue);
            this.Controls.Add(this.tbMasterPortValue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgAutoPortsSettings";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Начальные значения портов";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Parsing happens on every read, so text that is not a decimal integer throws here rather
        /// than when it is typed.
        /// </summary>
        public int MasterPortValue { get { return Convert.ToInt32(tbMasterPortValue.Text, 10); } }
		public int SlavePortValue  { get { return Convert.ToInt32(dfSlavePortValue.Text, 10); } }

		#region internal

		/// <summary>
		/// Subscribers get this dialog and the two parsed ports, and the invocation's result, cast
		/// to bool, decides whether OK is accepted.
		/// </summary>
		public event nmProjSettings.dlgAutoPortsSettingsEventHandler_CheckPorts CheckPorts;

		/// <summary>
		/// With no subscriber every pair of ports that parses is accepted. Text that does not parse
		/// is rejected before any handler runs.
		/// </summary>
		protected virtual bool RaiseCheckPorts()
		{
			int master, slave;
			// Both fields are parsed before any handler runs, so handlers only ever see integers,
			// including the value of the hidden slave field.
			try
			{
				master = MasterPortValue;
				slave = SlavePortValue;
			}
			catch(FormatException) { return false; }
			catch(OverflowException) { return false; }
			catch(ArgumentException) { return false; }
			if(CheckPorts != null)
				return (bool)nmShared.MTDelegate.Invoke(CheckPorts, this, master, slave);
			return true;
		}

		#endregion

		/// <summary>
		/// pbOk has no designer DialogResult, so a failed check returns here and leaves the dialog
		/// open with the user's text untouched.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// проверка всего и вся
			if(!RaiseCheckPorts())
				return;
			
			DialogResult = DialogResult.OK;
			// выйдем
		}
	}
}
