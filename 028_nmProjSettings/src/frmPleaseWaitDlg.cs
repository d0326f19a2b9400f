/*
 * Shows a fixed, screen-centred window with no control box or taskbar button, whose only content
 * is a label filling the client area.
 */
namespace nmProjSettings
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using nmMUI ;

	public class frmPleaseWaitDlg :  nmWinControls.nmForm
	{
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.Container components;

		public frmPleaseWaitDlg()
		{
			InitializeComponent();
			// Runs after InitializeComponent, because label1 exists only from then on, and
			// replaces the label's designer text with a localized string.
			InitTextValuesnmProjSettingsfrmPleaseWaitDlg();
		}

		private void InitTextValuesnmProjSettingsfrmPleaseWaitDlg()
		{
			label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmPleaseWaitDlg_Label_label1_Text;
		}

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

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(304, 77);
			this.label1.TabIndex = 0;
			this.label1.Text = "Пожалуйста подождите! Идет формирование шаблона файла данных.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmPleaseWaitDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(304, 77);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPleaseWaitDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
