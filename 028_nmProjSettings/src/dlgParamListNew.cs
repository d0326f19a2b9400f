/*
 * Dialog for entering a name template for new parameters, with a live sample name shown beneath
 * it. The constructor fills in the default "Param" and builds the first sample, and every edit
 * rebuilds it. OK closes the dialog through its handler, Cancel through its designer-set
 * DialogResult, and TemplateName exposes the entered text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmWinControls;

namespace nmProjSettings
{
	public class dlgParamListNew : nmWinControls.nmForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox dfParamGroupName;
		private System.Windows.Forms.Label lblParamGroupName;
		public dlgParamListNew()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			dfParamGroupName.Text = "Param";
			UpdateParamNameSamlpe();
		}
		private void dfParamGroupName_TextChanged(object sender, System.EventArgs e)
		{
			UpdateParamNameSamlpe();
		}
		private void UpdateParamNameSamlpe()
		{
			// The sample appends "1" to the template: "Param" shows "Param1", and an empty box
			// shows just "1".
			lblParamNameSamlpe.Text = dfParamGroupName.Text + "1";
		}
		/// <summary>
		/// Returns the text exactly as typed, without trimming or validation, so it can be empty.
		/// </summary>
		public string TemplateName { get { return dfParamGroupName.Text; } }

		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Label lblParamNameSamlpeCaption;
		private System.Windows.Forms.Label lblParamNameSamlpe;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.HelpProvider helpProvider;
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// When shown with ShowDialog, setting DialogResult closes the form and returns OK.
			DialogResult = DialogResult.OK;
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
			this.dfParamGroupName = new System.Windows.Forms.TextBox();
			this.lblParamGroupName = new System.Windows.Forms.Label();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.lblParamNameSamlpeCaption = new System.Windows.Forms.Label();
			this.lblParamNameSamlpe = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// dfParamGroupName
			// 
			this.dfParamGroupName.Location = new System.Drawing.Point(146, 9);
			this.dfParamGroupName.Name = "dfParamGroupName";
			this.dfParamGroupName.Size = new System.Drawing.Size(178, 20);
			this.dfParamGroupName.TabIndex = 7;
			this.dfParamGroupName.Text = "dfParamGroupName";
			this.dfParamGroupName.TextChanged += new System.EventHandler(this.dfParamGroupName_TextChanged);
			// 
			// lblParamGroupName
			// 
			this.lblParamGroupName.Location = new System.Drawing.Point(12, 9);
			this.lblParamGroupName.Name = "lblParamGroupName";
			this.lblParamGroupName.Size = new System.Drawing.Size(132, 19);
			this.lblParamGroupName.TabIndex = 6;
			this.lblParamGroupName.Text = "Шаблон названия:";
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(249, 82);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(75, 24);
			this.pbCancel.TabIndex = 9;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.Location = new System.Drawing.Point(166, 82);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(75, 24);
			this.pbOk.TabIndex = 8;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// lblParamNameSamlpeCaption
			// 
			this.lblParamNameSamlpeCaption.Location = new System.Drawing.Point(13, 45);
			this.lblParamNameSamlpeCaption.Name = "lblParamNameSamlpeCaption";
			this.lblParamNameSamlpeCaption.Size = new System.Drawing.Size(132, 19);
			this.lblParamNameSamlpeCaption.TabIndex = 10;
			this.lblParamNameSamlpeCaption.Text = "Образец :";
			// 
			// lblParamNameSamlpe
			// 
			this.lblParamNameSamlpe.Location = new System.Drawing.Point(143, 45);
			this.lblParamNameSamlpe.Name = "lblParamNameSamlpe";
			this.lblParamNameSamlpe.Size = new System.Drawing.Size(132, 19);
			this.lblParamNameSamlpe.TabIndex = 11;
			this.lblParamNameSamlpe.Text = "lblParamNameSamlpe";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// dlgParamListNew
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(339, 118);
			this.Controls.Add(this.lblParamNameSamlpe);
			this.Controls.Add(this.lblParamNameSamlpeCaption);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.dfParamGroupName);
			this.Controls.Add(this.lblParamGroupName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgParamListNew";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Добавить параметры";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
