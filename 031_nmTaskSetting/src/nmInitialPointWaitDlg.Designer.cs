using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmTaskSetting
{
	/// <summary>
	/// Filter dialog box.
	/// </summary>
	public class nmInitialPointWaitDlg : nmWinControls.nmForm
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button pbCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public nmInitialPointWaitDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Подставляем языковые значения
			InitTextValuesnmTaskSettingnmInitialPointWaitDlg();

			// Объект находящийся в правом нижнем углу по текущий координатным значениям неправильно выровнялся - исправляем
			pbCancel.Left=Width/2-pbCancel.Width/2;
		}

		/// <summary>
		/// Подставляет текстовые значения на нужном языке в nmInitialPointWaitDlg(nmTaskSetting).
		/// </summary>
		private void InitTextValuesnmTaskSettingnmInitialPointWaitDlg()
		{
			this.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmInitialPointWaitDlg_Text;
			label1.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmInitialPointWaitDlg_Label_label1_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmInitialPointWaitDlg_Button_pbCancel_Text;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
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
			this.pbCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(469, 71);
			this.label1.TabIndex = 0;
			this.label1.Text = "Пожалуйста подождите! Осуществляется поиск точек протокола удовлетворяющих текуще" +
				"й постановке задачи.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(152, 60);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(149, 32);
			this.pbCancel.TabIndex = 1;
			this.pbCancel.Text = "Отменить";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// nmInitialPointWaitDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(469, 113);
			this.ControlBox = false;
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "nmInitialPointWaitDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Фильтрация протокола";
			this.ResumeLayout(false);

		}

		#endregion

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
		}
	}
}
