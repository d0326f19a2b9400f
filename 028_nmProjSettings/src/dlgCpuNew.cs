/*
 * Edits the host and the port of a computing node. The constructor fills both fields from the
 * node's network connection, or from a default one. It then sets _inited, so that filling the host
 * field does not replace the node's port. After that, each edit of the host asks the project for
 * the next free port on the new host and writes it into the port field. EnableControls enables OK
 * only while both fields have non-blank text. OK sets DialogResult and closes the dialog. The node
 * is read only in the constructor; callers take the result from CpuIP and CpuPort.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;
using nmWinControls;

namespace nmProjSettings
{
	public class dlgCpuNew : nmWinControls.nmForm
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Button pbBrowseFromNet;
		  
		private System.Windows.Forms.TextBox dfCpuIP;
		private System.Windows.Forms.Button pbLocalReset;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox dfCpuPort;
		private System.ComponentModel.IContainer components;

		private nmProjInfo.nmProjInfoCls _projInfo		= null;
		private nmProjInfo.nmCPUDef		 _cpuDef		= null;

		/// <summary>
		/// This stays false during construction. Setting the host text fires TextChanged, and
		/// without this guard that event would overwrite the node's own port with a looked-up one.
		/// </summary>
		private bool		_inited						= false;

		/// <summary>
		/// The browser is created on the first browse click and reused after that.
		/// </summary>
		NetFolderBrowser                _folderBrowser;

		/// <summary>
		/// The host the shown port belongs to (at first the node's own), so retyping it in any letter
		/// case never triggers a port lookup.
		/// </summary>
		private string _cpuIpOld = "localhost";
		private int _cpuPortOld = -1;

        public dlgCpuNew(nmProjInfoCls projInfo, nmCPUDef cpuDef, bool isNewNode)
		{
			InitializeComponent();
			InitTextValuesnmProjSettingsdlgCpuNew();

			_projInfo		= projInfo;
			_cpuDef			= cpuDef;
			// A node still without a connection shows the default one it gets in the project.
			lornetroNetworkConnectionInfo con = cpuDef.connection as lornetroNetworkConnectionInfo ?? lornetroTCPConnectionInfo.CreateDefault();
			// The chained assignment sets _cpuIpOld before TextChanged compares against it.
			dfCpuIP.Text	= _cpuIpOld = con.IP;
			dfCpuPort.Text	= con.Port.ToString();
			// From here on, a change of host triggers a port lookup.
			_inited			= true;
		}

		private void InitTextValuesnmProjSettingsdlgCpuNew()
		{
			// dlgCpuNew.Text
			this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Text;
			// toolTip.SetToolTip(this,
			toolTip.SetToolTip(this, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_toolTip);
			// Button pbCancel.Text
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbCancel_Text;
			// toolTip.SetToolTip(pbCancel,
			toolTip.SetToolTip(pbCancel, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbCancel_toolTip);
			// Button pbOk.Text
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbOk_Text;
			// toolTip.SetToolTip(pbOk,
			toolTip.SetToolTip(pbOk, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbOk_toolTip);
			// Button pbBrowseFromNet.Text
			pbBrowseFromNet.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbBrowseFromNet_Text;
			// toolTip.SetToolTip(pbBrowseFromNet,
			toolTip.SetToolTip(pbBrowseFromNet, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbBrowseFromNet_toolTip);
			// helpProvider.SetHelpString(pbBrowseFromNet,
			helpProvider.SetHelpString(pbBrowseFromNet, nmMUI.nmMUISupportHelp.nmProjSettings_dlgCpuNew_Button_pbBrowseFromNet_helpProvider_HelpString);
			// helpProvider.SetHelpNavigator(pbBrowseFromNet,
			helpProvider.SetHelpNavigator(pbBrowseFromNet, HelpNavigator.Topic);
			// toolTip.SetToolTip(dfCpuIP, 
			toolTip.SetToolTip(dfCpuIP, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_TextBox_dfCpuIP_toolTip);
			// helpProvider.SetHelpString(dfCpuIP, 
			helpProvider.SetHelpString(dfCpuIP, nmMUI.nmMUISupportHelp.nmProjSettings_dlgCpuNew_TextBox_dfCpuIP_helpProvider_HelpString);
			// helpProvider.SetHelpNavigator(dfCpuIP,
			helpProvider.SetHelpNavigator(dfCpuIP, HelpNavigator.Topic);
			// Button pbLocalReset.Text
			pbLocalReset.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbLocalReset_Text;
			// toolTip.SetToolTip(pbLocalReset,
			toolTip.SetToolTip(pbLocalReset, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Button_pbLocalReset_toolTip);
			// helpProvider.SetHelpString(pbLocalReset,
			helpProvider.SetHelpString(pbLocalReset, nmMUI.nmMUISupportHelp.nmProjSettings_dlgCpuNew_Button_pbLocalReset_helpProvider_HelpString);
			// helpProvider.SetHelpNavigator(pbLocalReset,
			helpProvider.SetHelpNavigator(pbLocalReset, HelpNavigator.Topic);
			// Label label1.Text
			label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Label_label1_Text;
			// toolTip.SetToolTip(label1,
			toolTip.SetToolTip(label1, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Label_label1_toolTip);
			// Label label3.Text
			label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Label_label3_Text;
			// toolTip.SetToolTip(label3,
			toolTip.SetToolTip(label3, nmMUI.nmMUISupportForm.nmProjSettings_dlgCpuNew_Label_label3_toolTip);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmProjSettings.dlgCpuNew));
            this.pbCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.pbBrowseFromNet = new System.Windows.Forms.Button();
            this.dfCpuIP = new System.Windows.Forms.TextBox();
            this.pbLocalReset = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dfCpuPort = new System.Windows.Forms.TextBox();
            this.pbOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.pbCancel.Location = new System.Drawing.Point(287, 75);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 27);
            this.pbCancel.TabIndex = 22;
            this.pbCancel.Text = "Отмена";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // pbBrowseFromNet
            // 
            this.helpProvider.SetHelpKeyword(this.pbBrowseFromNet, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.pbBrowseFromNet, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbBrowseFromNet, "Открытие диалогового окна для выбора компьютера, на котором находится исполняемый" +
        " файл математической модели.");
            this.pbBrowseFromNet.Location = new System.Drawing.Point(318, 39);
            this.pbBrowseFromNet.Name = "pbBrowseFromNet";
            this.helpProvider.SetShowHelp(this.pbBrowseFromNet, true);
            this.pbBrowseFromNet.Size = new System.Drawing.Size(29, 23);
            this.pbBrowseFromNet.TabIndex = 39;
            this.pbBrowseFromNet.Text = "...";
            this.pbBrowseFromNet.Click += new System.EventHandler(this.pbBrowseFromNet_Click);
            // 
            // dfCpuIP
            // 
            this.helpProvider.SetHelpKeyword(this.dfCpuIP, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.dfCpuIP, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfCpuIP, resources.GetString("dfCpuIP.HelpString"));
            this.dfCpuIP.Location = new System.Drawing.Point(13, 39);
            this.dfCpuIP.Name = "dfCpuIP";
            this.helpProvider.SetShowHelp(this.dfCpuIP, true);
            this.dfCpuIP.Size = new System.Drawing.Size(190, 22);
            this.dfCpuIP.TabIndex = 35;
            this.dfCpuIP.Text = "dfCpuIP";
            this.dfCpuIP.TextChanged += new System.EventHandler(this.dfCpuIP_TextChanged);
            // 
            // pbLocalReset
            // 
            this.helpProvider.SetHelpKeyword(this.pbLocalReset, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.pbLocalReset, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLocalReset, "Исполняемый файл математической модели расположен на одном  компьютере с моду" +
        "лем настройки расчетного блока.");
            this.pbLocalReset.Location = new System.Drawing.Point(347, 39);
            this.pbLocalReset.Name = "pbLocalReset";
            this.helpProvider.SetShowHelp(this.pbLocalReset, true);
            this.pbLocalReset.Size = new System.Drawing.Size(29, 23);
            this.pbLocalReset.TabIndex = 38;
            this.pbLocalReset.Text = "X";
            this.pbLocalReset.Click += new System.EventHandler(this.pbLocalReset_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 9);
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, false);
            this.label1.Size = new System.Drawing.Size(172, 27);
            this.label1.TabIndex = 37;
            this.label1.Text = "CPU IP:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(206, 9);
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, false);
            this.label3.Size = new System.Drawing.Size(106, 27);
            this.label3.TabIndex = 42;
            this.label3.Text = "CPU port:";
            // 
            // dfCpuPort
            // 
            this.helpProvider.SetHelpKeyword(this.dfCpuPort, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.dfCpuPort, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfCpuPort, "Порт расчетного модуля пакета, через который осуществляется управление данной мат" +
        "ематической моделью.");
            this.dfCpuPort.Location = new System.Drawing.Point(210, 39);
            this.dfCpuPort.MaxLength = 5;
            this.dfCpuPort.Name = "dfCpuPort";
            this.helpProvider.SetShowHelp(this.dfCpuPort, true);
            this.dfCpuPort.Size = new System.Drawing.Size(104, 22);
            this.dfCpuPort.TabIndex = 41;
            this.dfCpuPort.Text = "dfCpuPort";
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Calc_knot.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.pbOk.Location = new System.Drawing.Point(190, 75);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 27);
            this.pbOk.TabIndex = 21;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dlgCpuNew
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(326, 100);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dfCpuPort);
            this.Controls.Add(this.dfCpuIP);
            this.Controls.Add(this.pbBrowseFromNet);
            this.Controls.Add(this.pbLocalReset);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.helpProvider.SetHelpKeyword(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCpuNew";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Свойства CPU";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// CpuIP returns the raw text, surrounding spaces included. CpuPort parses on every read
		/// and throws on text that is not a decimal integer; MaxLength limits typed input to five
		/// characters.
		/// </summary>
		public string CpuIP { get { return dfCpuIP.Text; } }
		public int CpuPort { get { return Convert.ToInt32(dfCpuPort.Text, 10); } }

		/// <summary>
		/// Text that is empty or only whitespace counts as missing. Any exception leaves bOk false,
		/// so the OK button stays disabled.
		/// </summary>
		protected void EnableControls()
		{
			bool bOk = false;
			try { bOk = dfCpuIP.Text.Trim().Length > 0 &&
					    dfCpuPort.Text.Trim().Length > 0; } catch {}
			nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, bOk);
		}

		private void pbBrowseFromNet_Click(object sender, System.EventArgs e)
		{
			if(_folderBrowser == null)
				_folderBrowser = new NetFolderBrowser();

			// BIF_BROWSEFORCOMPUTER makes the shell browse dialog return computers rather than
			// folders.
			_folderBrowser.Flags = BrowseFlags.BIF_BROWSEFORCOMPUTER;

			if (_folderBrowser.ShowDialog(Handle) == DialogResult.OK)
			{
				string path = _folderBrowser.DisplayName;
				// This assignment raises TextChanged, so choosing a different computer also
				// fetches a free port for it.
				dfCpuIP.Text = path;
				EnableControls();	
			}	
		}

		private void pbLocalReset_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DialogResult errRes =  nmWinControls.nmMessageBox.Show(this, 
				"Вы уверены, что хотите восстановить заданные по умолчанию IP-адрес CPU и номер принимающего TCP-порта на стороне GUI?",
				"Настройки расчетной станции", 
				MessageBoxButtons.OKCancel, 
				MessageBoxIcon.Question);
		}

		/// <summary>
		/// AcceptButton is pbOk, so pressing Enter reaches this handler only while EnableControls
		/// has the button enabled.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			// выйдем	
		}

		/// <summary>
		/// The lookup runs on every keystroke that changes the host. For example, typing "srv"
		/// after "localhost" makes three lookups, for "s", "sr" and "srv", and each one replaces
		/// any port typed before it. Retyping "LOCALHOST" over "localhost" makes no lookup.
		/// </summary>
		private void dfCpuIP_TextChanged(object sender, System.EventArgs e)
		{
			if (_inited && _cpuIpOld.ToLower() != CpuIP.ToLower())
			{
				dfCpuPort.Text = _projInfo.GetNextCPUFreePortByIP(CpuIP).ToString ();
				// The old host is updated only when a lookup runs, so later comparisons are made
				// against the last host that got a port.
				_cpuIpOld = CpuIP;
			}
			EnableControls();
		}

	}
}
