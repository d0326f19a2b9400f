/*
 * Wraps an nmPropertySettings editor in a modal dialog and passes header, toolbar, description and
 * field-height settings straight through to it. OK and Apply both commit the edits with
 * Properties.Apply and then raise OnApply. OK also closes the dialog. Cancel closes it without
 * applying. The ExtendedOptions flags decide whether the Apply and default buttons are shown. The
 * default button only raises OnSetDefault, so its subscribers must do the reset themselves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings.plugins.ModelConnectionAPI
{
	public class frmPropertySettings : nmWinControls.nmForm
	{
		#region	Members
		private Options _extendedOptions;

		#endregion

		#region	Methods
		private void InitTextValues()
		{
			Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Text;

			pbOk.Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Button_pbOk_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Button_pbCancel_Text;
			pbApply.Text = nmMUI.nmMUISupportForm.nmTaskSetting_frmThirdPartyAlgSettings_Button_pbApply_Text;
		}

		public frmPropertySettings()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it writes texts into controls that exist
			// only once that method has run.
			InitTextValues();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Flags are tested bit by bit. For example, All (3) shows both buttons, SetDefault (2)
		/// shows only the defaults button, and None hides both.
		/// </summary>
		public Options ExtendedOptions
		{
			get { return _extendedOptions; }
			set 
			{
				pbApply.Visible = (int)(value & Options.Apply) != 0;
				pbSetDefault.Visible = (int)(value & Options.SetDefault) != 0;
				_extendedOptions = value;
			}
		}
		
		/// <summary>
		/// Write-only. The descriptor goes straight to the editor control, and the form keeps no
		/// copy of it.
		/// </summary>
		public nmProjInfo.nmCAPIPropertiesDescriptor Description
		{
			set	{ this.Properties.Description = value;}
		}

		public bool ToolbarVisible
		{
			get { return this.Properties.ToolbarVisible; }
			set { this.Properties.ToolbarVisible = value; }
		}

		public bool HeaderVisible
		{
			get { return this.Properties.HeaderVisible; }
			set { this.Properties.HeaderVisible = value; }
		}

		/// <summary>
		/// Заголовок
		/// </summary>
		public string HeaderText
		{
			get { return this.Properties.HeaderText; }
			set { this.Properties.HeaderText = value; }
		}
		/// <summary>
		/// Описание
		/// </summary>
		public string HeaderDescription
		{
			get { return this.Properties.HeaderDescription; }
			set { this.Properties.HeaderDescription = value; }
		}

		private void Apply()
		{
			this.Properties.Apply();
		}
		#endregion
		#region Members

		public int PropertyDescFieldHeight
		{
	
			get{return this.Properties.PropertyDescFieldHeight;}
			set{ this.Properties.PropertyDescFieldHeight = value;}
		}


		public enum Options
		{
			None = 0,
			Apply = 0x01,
			SetDefault = 0x02,
			All = 0x03
		}
		#endregion

		#region Events
		public event System.EventHandler OnApply;
		private void RaiseOnApply()
		{
			if (OnApply != null)
				OnApply(this, new System.EventArgs());
		}


		public event System.EventHandler OnSetDefault;
		private void RaiseOnSetDefault()
		{
			if (OnSetDefault != null)
				OnSetDefault(this, new System.EventArgs());
		}
		#endregion


		/// <summary>
		/// Commits the edits and notifies subscribers, but the dialog stays open.
		/// </summary>
		private void pbApply_Click(object sender, System.EventArgs e)
		{
			Apply();
			RaiseOnApply();
		}

		/// <summary>
		/// Обработчик кнопки OK. 
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// Subscribers to OnApply run after the edits are already committed. Setting
			// DialogResult afterwards is what closes the modal dialog.
			Apply();
			RaiseOnApply();
			DialogResult = DialogResult.OK;
		}

		private void linkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The link text is passed to Process.Start as is. The designer hides this label.
			System.Diagnostics.Process.Start(linkLabel.Text);
		}

		/// <summary>
		/// Nothing is applied here. The editor changes only if a subscriber resets it.
		/// </summary>
		private void pbSetDefault_Click(object sender, System.EventArgs e)
		{
			RaiseOnSetDefault();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.lblHelp = new System.Windows.Forms.Label();
            this.linkLabel = new nmWinControls.lornetroLinkLabel();
            this.pbApply = new System.Windows.Forms.Button();
            this.pbSetDefault = new System.Windows.Forms.Button();
            this.Properties = new nmPropertySettings();
            this.SuspendLayout();
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.Location = new System.Drawing.Point(261, 503);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(100, 28);
            this.pbOk.TabIndex = 1;
            this.pbOk.Text = "Ok";
            this.pbOk.UseVisualStyleBackColor = true;
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(369, 503);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(100, 28);
            this.pbCancel.TabIndex = 2;
            this.pbCancel.Text = "Отменить";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(115, 11);
            this.lblHelp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(41, 17);
            this.lblHelp.TabIndex = 3;
            this.lblHelp.Text = "Help:";
            this.lblHelp.Visible = false;
            // 
            // linkLabel
            // 
            this.linkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.linkLabel.AutoSize = true;
            this.linkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.linkLabel.Location = new System.Drawing.Point(194, 11);
            this.linkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(72, 17);
            this.linkLabel.TabIndex = 4;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "linkLabel1";
            this.linkLabel.Visible = false;
            this.linkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // pbApply
            // 
            this.pbApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbApply.Location = new System.Drawing.Point(155, 503);
            this.pbApply.Margin = new System.Windows.Forms.Padding(4);
            this.pbApply.Name = "pbApply";
            this.pbApply.Size = new System.Drawing.Size(100, 28);
            this.pbApply.TabIndex = 5;
            this.pbApply.Text = "Apply";
            this.pbApply.UseVisualStyleBackColor = true;
            this.pbApply.Visible = false;
            this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
            // 
            // pbSetDefault
            // 
            this.pbSetDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSetDefault.Location = new System.Drawing.Point(16, 503);
            this.pbSetDefault.Margin = new System.Windows.Forms.Padding(4);
            this.pbSetDefault.Name = "pbSetDefault";
            this.pbSetDefault.Size = new System.Drawing.Size(131, 28);
            this.pbSetDefault.TabIndex = 6;
            this.pbSetDefault.Text = "По умолчанию";
            this.pbSetDefault.UseVisualStyleBackColor = true;
            this.pbSetDefault.Visible = false;
            this.pbSetDefault.Click += new System.EventHandler(this.pbSetDefault_Click);
            // 
            // Properties
            // 
            this.Properties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Properties.Description = null;
            this.Properties.HeaderDescription = null;
            this.Properties.HeaderText = "Заголовок";
            this.Properties.HeaderVisible = false;
            this.Properties.Location = new System.Drawing.Point(16, 6);
            this.Properties.Margin = new System.Windows.Forms.Padding(5);
            this.Properties.Name = "Properties";
            this.Properties.PropertyDescFieldHeight = 67;
            this.Properties.PropertyDescVisible = true;
            this.Properties.Size = new System.Drawing.Size(453, 484);
            this.Properties.TabIndex = 0;
            this.Properties.ToolbarVisible = true;
            // 
            // frmPropertySettings
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(481, 546);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.pbSetDefault);
            this.Controls.Add(this.pbApply);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.Properties);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPropertySettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки алгоритма";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region Components
		private System.ComponentModel.IContainer components;

		#endregion

		#region Element Definition
		private nmPropertySettings Properties;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Label lblHelp;
		private System.Windows.Forms.Button pbApply;
        private System.Windows.Forms.Button pbSetDefault;
        private nmWinControls.lornetroLinkLabel linkLabel;
		#endregion
	}
}
