/*
 * Shows a fixed-size modal wait dialog with no control box and one centred label that fills the
 * form. After the designer builds the controls, the title and label text are replaced with
 * localized strings. CloseRvgDlg closes the dialog with an OK result, because setting DialogResult
 * on a form shown with ShowDialog closes it.
 */
#region Using directives
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmMUI;
using nmShared;
using nmSharedConst;
using nmWinControls;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
#endregion

namespace nmMain
{
	/// <summary>
    /// Summary description for dlgRevogrIsRuning.
    /// </summary>
    public class dlgRevogrIsRuning : nmForm
	{
        private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

        public dlgRevogrIsRuning()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because label1 only exists once the
            // designer code has created it.
            InitTextValuesnmMaindlgRevogrIsRuning();
        }

        private void InitTextValuesnmMaindlgRevogrIsRuning()
        {
            this.Text = nmMUISupportForm.nmMain_dlgRevogrIsRuning_Text;
            this.label1.Text = nmMUISupportForm.nmMain_dlgRevogrIsRuning_Label_label1_Text;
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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(423, 138);
            this.label1.TabIndex = 0;
            this.label1.Text = "Пожалуйста, подождите! Идет переработка результатов...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dlgRevogrIsRuning
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(423, 138);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgRevogrIsRuning";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Модификация";
            this.ResumeLayout(false);

		}
        public void CloseRvgDlg()
        {
            // The form has no control box, so code that holds the dialog ends the modal wait
            // through this call.
            this.DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
