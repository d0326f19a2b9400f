/*
 * Wraps a snapshot settings control in an OK/Cancel dialog. Every public property reads or writes
 * the same-named property of the embedded control, so the values live only in that control. A
 * caller sets them before showing the dialog and reads them back after OK. Whenever the control
 * reports a change to its UI state, the OK button is enabled only if the control's CheckSettings
 * accepts the current settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using nmChart;
using nmMUI;
using nmNvgPnl;
using nmProjInfo;
using nmResult;
using nmSharedConst;
using nmWinControls;

namespace nmMain
{
	public class dlgSnapshotSettings : nmForm
	{
		private System.ComponentModel.IContainer components;

		#region Private members

		private nmSnapshotCtl nmSnapshotCtl;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;

		#endregion

		public dlgSnapshotSettings()
		{
			InitializeComponent();
			InitTextValues();
			// The handler is attached before EnableControls, so a state change raised during that
			// call already updates the OK button.
			nmSnapshotCtl.AfterChangedUIControlsState +=
				new nmEventHandlerAfterChangedUIControlsState(nmSnapshotCtl_AfterChangedUIControlsState);
			nmSnapshotCtl.IsDefaultSetting = false;
			nmSnapshotCtl.EnableControls();
		}

		/// <summary>
		/// Runs after InitializeComponent, so these fixed captions are the ones shown.
		/// </summary>
		private void InitTextValues()
		{
			pbCancel.Text = "Отмена";
			pbOk.Text = "OK";
			Text = "Настройки общего доступа";
		}

		private void nmSnapshotCtl_AfterChangedUIControlsState(object sender)
		{
			// A disabled OK button cannot be clicked, so the dialog can return OK only with
			// settings the control accepts.
			pbOk.Enabled = nmSnapshotCtl.CheckSettings();
		}		

		#region Properties

		/// <summary>
		/// Until a caller sets them, these properties return the designer defaults, such as port
		/// 465, the name Snapshot and the HTML type.
		/// </summary>
		public bool SaveSnapshot2Disk
		{
			get
			{
				return nmSnapshotCtl.SaveSnapshot2Disk;
			}
			set
			{
				nmSnapshotCtl.SaveSnapshot2Disk = value;
			}
		}
		public bool SendSnapshot2Email
		{
			get
			{
				return nmSnapshotCtl.SendSnapshot2Email;
			}
			set
			{
				nmSnapshotCtl.SendSnapshot2Email = value;
			}
		}
		public string SnapshotSaveFolder
		{
			get
			{
				return nmSnapshotCtl.SnapshotSaveFolder;
			}
			set
			{
				nmSnapshotCtl.SnapshotSaveFolder = value;
			}
		}
		public string SnapshotSendToEmail
		{
			get
			{
				return nmSnapshotCtl.SnapshotSendToEmail;
			}
			set
			{
                nmSnapshotCtl.SnapshotSendToEmail = value;
			}
		}
		public string SnapshotSendFromEmail
		{
			get
			{
				return nmSnapshotCtl.SnapshotSendFromEmail;
			}
			set
			{
				nmSnapshotCtl.SnapshotSendFromEmail = value;
			}
		}
		public string SnapshotSendFromEmailPassword
		{
			get
			{
				return nmSnapshotCtl.SnapshotSendFromEmailPassword;
			}
			set
			{
				nmSnapshotCtl.SnapshotSendFromEmailPassword = value;
			}
		}
		public string SnapshotSMTPServer
		{
			get
			{
				return nmSnapshotCtl.SnapshotSMTPServer;
			}
			set
			{
				nmSnapshotCtl.SnapshotSMTPServer = value;
			}
		}
		public int SnapshotSMTPServerPort
		{
			get
			{
				return nmSnapshotCtl.SnapshotSMTPServerPort;
			}
			set
			{
				nmSnapshotCtl.SnapshotSMTPServerPort = value;
			}
		}
		public bool UseSSL
		{
			get
			{
				return nmSnapshotCtl.UseSSL;
			}
			set
			{
                nmSnapshotCtl.UseSSL = value;
			}
		}
		public int CreateSnapshotEveryMin
		{
			get
			{
				return nmSnapshotCtl.CreateSnapshotEveryMin;
			}
			set
			{
                nmSnapshotCtl.CreateSnapshotEveryMin = value;
			}
		}
		public string SnapshotName
		{
			get
			{
				return nmSnapshotCtl.SnapshotName;
			}
			set
			{
				nmSnapshotCtl.SnapshotName = value;
			}
		}
		public nmSnapshotType SnapshotType
		{
			get
			{
				return nmSnapshotCtl.SnapshotType;
			}
			set
			{
				nmSnapshotCtl.SnapshotType = value;
			}
		}
		public bool UseExternalXSLTransormForSnapshotXMLData
		{
			get
			{
				return nmSnapshotCtl.UseExternalXSLTransormForSnapshotXMLData;
			}
			set
			{
				nmSnapshotCtl.UseExternalXSLTransormForSnapshotXMLData = value;
			}
		}
		public string ExternalXSLFileName
		{
			get
			{
				return nmSnapshotCtl.ExternalXSLFileName;
			}
			set
			{
				nmSnapshotCtl.ExternalXSLFileName = value;
			}
		}
		#endregion

		/// <summary>
		/// Nothing to do here: the button's DialogResult of OK closes the dialog.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e) {}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
				if(components != null)
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}
        /// <summary>
        /// The control is docked to the top and the two buttons sit below it; AcceptButton and
        /// CancelButton map Enter and Esc to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.nmSnapshotCtl = new nmSnapshotCtl();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(433, 441);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(87, 27);
            this.pbCancel.TabIndex = 6;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(341, 441);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(86, 27);
            this.pbOk.TabIndex = 5;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // nmSnapshotCtl
            // 
            this.nmSnapshotCtl.CreateSnapshotEveryMin = 0;
            this.nmSnapshotCtl.Dock = System.Windows.Forms.DockStyle.Top;
            this.nmSnapshotCtl.ExternalXSLFileName = "";
            this.nmSnapshotCtl.Location = new System.Drawing.Point(0, 0);
            this.nmSnapshotCtl.Name = "nmSnapshotCtl";
            this.nmSnapshotCtl.SaveSnapshot2Disk = false;
            this.nmSnapshotCtl.SendSnapshot2Email = false;
            this.nmSnapshotCtl.Size = new System.Drawing.Size(542, 435);
            this.nmSnapshotCtl.SnapshotName = "Snapshot";
            this.nmSnapshotCtl.SnapshotSaveFolder = "";
            this.nmSnapshotCtl.SnapshotSendFromEmail = "";
            this.nmSnapshotCtl.SnapshotSendFromEmailPassword = "";
            this.nmSnapshotCtl.SnapshotSendToEmail = "";
            this.nmSnapshotCtl.SnapshotSMTPServer = "";
            this.nmSnapshotCtl.SnapshotSMTPServerPort = 465;
            this.nmSnapshotCtl.SnapshotType = nmProjInfo.nmSnapshotType.nmSnapshotTypeHTML;
            this.nmSnapshotCtl.TabIndex = 0;
            this.nmSnapshotCtl.UseExternalXSLTransormForSnapshotXMLData = false;
            this.nmSnapshotCtl.UseSSL = false;
            // 
            // dlgSnapshotSettings
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(542, 481);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.nmSnapshotCtl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgSnapshotSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Настройки общего доступа";
            this.ResumeLayout(false);
        }
    }
} // namespace nmMain
