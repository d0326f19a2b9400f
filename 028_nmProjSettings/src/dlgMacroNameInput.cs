/*
 * A modal dialog that lets the user pick or type the name of an Excel macro, hosting
 * nmExcelMacrosListCtl above an OK/Cancel pair. The caller hands in the workbook through WrkBook
 * and can preset the name through MacrosName. Both properties pass straight through to the hosted
 * control. The control raises hMacroChanged whenever its name text changes, and the dialog answers
 * by enabling the OK button only while that name is non-empty.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop;
using nmWinControls;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgMacroNameInput.
	/// </summary>
	public class dlgMacroNameInput : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbCancel;
		private nmExcelMacrosListCtl nmExcelMacrosListCtl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgMacroNameInput()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Replaces the designer's literal captions with localized texts; it must run after
			// InitializeComponent has created the buttons and the list control.
			InitTextValuesnmProjSettingsdlgMacroNameInput();
			// Subscribing here, before any caller sets MacrosName, means a preset name enables OK
			// at once, because the control's text box raises its change event on assignment.
			this.nmExcelMacrosListCtl.hMacroChanged  += new MacroChanged(nmExcelMacrosListCtl_hMacroChanged);

		}

	private void InitTextValuesnmProjSettingsdlgMacroNameInput()
{
	this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgMacroNameInput_Text;
	pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgMacroNameInput_Button_pbOk_Text;
	pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgMacroNameInput_Button_pbCancel_Text;
	this.nmExcelMacrosListCtl.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgMacroNameInput_nmExcelMacrosListCtl_nmExcelMacrosListCtl_Text;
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
			this.nmExcelMacrosListCtl = new nmExcelMacrosListCtl();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nmExcelMacrosListCtl
			// 
			this.nmExcelMacrosListCtl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.nmExcelMacrosListCtl.Location = new System.Drawing.Point(-1, -3);
			this.nmExcelMacrosListCtl.MacrosName = "";
			this.nmExcelMacrosListCtl.Name = "nmExcelMacrosListCtl";
			this.nmExcelMacrosListCtl.Size = new System.Drawing.Size(443, 424);
			this.nmExcelMacrosListCtl.TabIndex = 0;
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Enabled = false;
			this.pbOk.Location = new System.Drawing.Point(248, 422);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(88, 24);
			this.pbOk.TabIndex = 2;
			this.pbOk.Text = "Выбрать";
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(344, 422);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(88, 24);
			this.pbCancel.TabIndex = 3;
			this.pbCancel.Text = "Отменить";
			// 
			// dlgMacroNameInput
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(440, 452);
			this.Controls.Add(this.nmExcelMacrosListCtl);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(456, 486);
			this.Name = "dlgMacroNameInput";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Выбор макроса Excel";
			this.ResumeLayout(false);

		}
		#endregion

		public string MacrosName
		{
			get
			{
				return this.nmExcelMacrosListCtl.MacrosName;
			}

			set
			{
				this.nmExcelMacrosListCtl.MacrosName = value;
			}
		}

		/// <summary>
		/// Write-only; it must be set before the user turns on automatic selection, since the
		/// control reads the workbook's VBA project at that point.
		/// </summary>
		public Excel.Workbook WrkBook
		{
			set
			{
				this.nmExcelMacrosListCtl.WrkBook = value;			
			}
		}

		/// <summary>
		/// A null or empty name disables OK, which the designer also starts as disabled, so the
		/// dialog can only be accepted with a non-empty name.
		/// </summary>
		private void nmExcelMacrosListCtl_hMacroChanged()
		{
			if(this.nmExcelMacrosListCtl.MacrosName != null && this.nmExcelMacrosListCtl.MacrosName.Length > 0 )
				pbOk.Enabled = true;
			else
				pbOk.Enabled = false;
		}
	}
}
