/*
 * A user control that produces an Excel macro name, either typed into a text box or picked from
 * the workbook's VBA project. Automatic picking is off until the check box is ticked, and ticking
 * it first asks nmExcelHelper whether the project is locked. Once picking is on, a choice of
 * component type lists the matching components, and selecting a component lists its procedures.
 * Selecting a procedure copies its name into the text box. Every change to that text raises
 * hMacroChanged, so the text box is the single source of the result. The workbook must be supplied
 * through WrkBook or InitGUI before automatic picking is used.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop;
using nmShared;
using nmWinControls;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for nmExcelMacrosListCtl.
	/// </summary>
	public class nmExcelMacrosListCtl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by WrkBook or InitGUI and read by the lock check and the component enumeration.
		/// </summary>
		private Excel.Workbook _wrkBook;
		/// <summary>
		/// These indexes must match the order in which ActivateAutoMacroSelectGUI adds the combo
		/// items; reorder both together.
		/// </summary>
		private const uint _uiClassModuleIndex	= 0;
		private const uint _uiDocumentIndex		= 1;
		private const uint _uiFormIndex			= 2;
		private const uint _uiStdModule			= 3;

		
		/// <summary>
		/// Wraps a component so the list box displays its name through ToString; the value is boxed
		/// in the list and unboxed again when a component is selected. A null component shows a
		/// fixed placeholder text instead of a name.
		/// </summary>
		private struct TempCompStorage
		{
			public VBComponent comp;

			public override string ToString()
			{
				if(comp == null)
					return "ОШИБКА";
				return comp.Name;
			}
		}

		public event MacroChanged	hMacroChanged;

		/// <summary>
		/// Does nothing when no handler is subscribed; otherwise it passes the handlers and an
		/// empty argument array to MTDelegate.Invoke.
		/// </summary>
		public void RaiseMacroChanged()
		{
			if(hMacroChanged != null)
				MTDelegate.Invoke(hMacroChanged, new object[]{});
		}

		private System.Windows.Forms.ComboBox cmbVBCompType;
		private System.Windows.Forms.ListBox lbComponentsList;
		private System.Windows.Forms.ListBox lbMacroesList;
		private System.Windows.Forms.Panel pnlComponentsList;
		private System.Windows.Forms.Panel pnlMacroesList;
		private System.Windows.Forms.Label lblMacroesList;
		private System.Windows.Forms.Label lblComponentsList;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splMain;
		private System.Windows.Forms.Label lblManualMacroText;
		private System.Windows.Forms.TextBox tbManualMacros;
		private System.Windows.Forms.Panel pnlCompType;
		private System.Windows.Forms.Label lblCompTypeText;
		private System.Windows.Forms.Panel pnlActiveSelectMacros;
		private System.Windows.Forms.GroupBox gbAutoMacrosSelect;
		private System.Windows.Forms.CheckBox chkBoxActivateAutoMacroSelect;
		private System.Windows.Forms.TextBox lblAutoMacroSelectInfo;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Re-entry guard for the check box handler, because that handler can set Checked itself
		/// and so raise CheckedChanged again.
		/// </summary>
		private bool _bchkBoxActivateAutoMacroSelect_CheckedChanged = false;


		public nmExcelMacrosListCtl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			InitTextValuesnmProjSettingsnmExcelMacrosListCtl();
			// Puts the caret in the manual input box so the user can type a name straight away.
			tbManualMacros.Select();
			tbManualMacros.Focus();
		}

		private void InitTextValuesnmProjSettingsnmExcelMacrosListCtl()
{
	this.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Text;
	cmbVBCompType.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_ComboBox_cmbVBCompType_Text;
	lbComponentsList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_ListBox_lbComponentsList_Text;
	lbMacroesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_ListBox_lbMacroesList_Text;
	pnlComponentsList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Panel_pnlComponentsList_Text;
	pnlMacroesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Panel_pnlMacroesList_Text;
	lblMacroesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Label_lblMacroesList_Text;
	lblComponentsList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Label_lblComponentsList_Text;
	panel1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Panel_panel1_Text;
	splMain.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Splitter_splMain_Text;
	lblManualMacroText.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Label_lblManualMacroText_Text;
	// This assignment raises TextChanged, but no outside handler is attached yet during
	// construction.
	tbManualMacros.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_TextBox_tbManualMacros_Text;
	pnlCompType.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Panel_pnlCompType_Text;
	lblCompTypeText.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Label_lblCompTypeText_Text;
	pnlActiveSelectMacros.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Panel_pnlActiveSelectMacros_Text;
	gbAutoMacrosSelect.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_GroupBox_gbAutoMacrosSelect_Text;
	lblAutoMacroSelectInfo.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_Label_lblAutoMacroSelectInfo_Text;
	chkBoxActivateAutoMacroSelect.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_CheckBox_chkBoxActivateAutoMacroSelect_Text;
	groupBox1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelMacrosListCtl_GroupBox_groupBox1_Text;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmExcelMacrosListCtl));
			this.lblManualMacroText = new System.Windows.Forms.Label();
			this.tbManualMacros = new System.Windows.Forms.TextBox();
			this.cmbVBCompType = new System.Windows.Forms.ComboBox();
			this.lbComponentsList = new System.Windows.Forms.ListBox();
			this.lbMacroesList = new System.Windows.Forms.ListBox();
			this.pnlComponentsList = new System.Windows.Forms.Panel();
			this.lblComponentsList = new System.Windows.Forms.Label();
			this.pnlMacroesList = new System.Windows.Forms.Panel();
			this.lblMacroesList = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splMain = new System.Windows.Forms.Splitter();
			this.pnlCompType = new System.Windows.Forms.Panel();
			this.lblCompTypeText = new System.Windows.Forms.Label();
			this.pnlActiveSelectMacros = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.gbAutoMacrosSelect = new System.Windows.Forms.GroupBox();
			this.lblAutoMacroSelectInfo = new System.Windows.Forms.TextBox();
			this.chkBoxActivateAutoMacroSelect = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pnlComponentsList.SuspendLayout();
			this.pnlMacroesList.SuspendLayout();
			this.panel1.SuspendLayout();
			this.pnlCompType.SuspendLayout();
			this.pnlActiveSelectMacros.SuspendLayout();
			this.gbAutoMacrosSelect.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblManualMacroText
			// 
			this.lblManualMacroText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lblManualMacroText.Location = new System.Drawing.Point(8, 17);
			this.lblManualMacroText.Name = "lblManualMacroText";
			this.lblManualMacroText.Size = new System.Drawing.Size(136, 24);
			this.lblManualMacroText.TabIndex = 0;
			this.lblManualMacroText.Text = "Введите имя макроса:";
			this.lblManualMacroText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblManualMacroText.Click += new System.EventHandler(this.lblManualMacroText_Click);
			// 
			// tbManualMacros
			// 
			this.tbManualMacros.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbManualMacros.Location = new System.Drawing.Point(150, 20);
			this.tbManualMacros.Name = "tbManualMacros";
			this.tbManualMacros.Size = new System.Drawing.Size(788, 20);
			this.tbManualMacros.TabIndex = 10;
			this.tbManualMacros.TextChanged += new System.EventHandler(this.tbManualMacros_TextChanged);
			// 
			// cmbVBCompType
			// 
			this.cmbVBCompType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbVBCompType.Location = new System.Drawing.Point(92, 0);
			this.cmbVBCompType.Name = "cmbVBCompType";
			this.cmbVBCompType.Size = new System.Drawing.Size(838, 21);
			this.cmbVBCompType.TabIndex = 2;
			this.cmbVBCompType.SelectedIndexChanged += new System.EventHandler(this.cmbVBCompType_SelectedIndexChanged);
			// 
			// lbComponentsList
			// 
			this.lbComponentsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbComponentsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbComponentsList.Location = new System.Drawing.Point(0, 20);
			this.lbComponentsList.Name = "lbComponentsList";
			this.lbComponentsList.Size = new System.Drawing.Size(152, 319);
			this.lbComponentsList.TabIndex = 3;
			this.lbComponentsList.SelectedIndexChanged += new System.EventHandler(this.lbComponentsList_SelectedIndexChanged);
			// 
			// lbMacroesList
			// 
			this.lbMacroesList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbMacroesList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbMacroesList.Location = new System.Drawing.Point(0, 20);
			this.lbMacroesList.Name = "lbMacroesList";
			this.lbMacroesList.Size = new System.Drawing.Size(770, 319);
			this.lbMacroesList.TabIndex = 4;
			this.lbMacroesList.SelectedIndexChanged += new System.EventHandler(this.lbMacroesList_SelectedIndexChanged);
			// 
			// pnlComponentsList
			// 
			this.pnlComponentsList.Controls.Add(this.lbComponentsList);
			this.pnlComponentsList.Controls.Add(this.lblComponentsList);
			this.pnlComponentsList.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlComponentsList.Location = new System.Drawing.Point(0, 0);
			this.pnlComponentsList.Name = "pnlComponentsList";
			this.pnlComponentsList.Size = new System.Drawing.Size(152, 339);
			this.pnlComponentsList.TabIndex = 5;
			// 
			// lblComponentsList
			// 
			this.lblComponentsList.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblComponentsList.Location = new System.Drawing.Point(0, 0);
			this.lblComponentsList.Name = "lblComponentsList";
			this.lblComponentsList.Size = new System.Drawing.Size(152, 20);
			this.lblComponentsList.TabIndex = 1;
			this.lblComponentsList.Text = "Компоненты:";
			// 
			// pnlMacroesList
			// 
			this.pnlMacroesList.Controls.Add(this.lbMacroesList);
			this.pnlMacroesList.Controls.Add(this.lblMacroesList);
			this.pnlMacroesList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMacroesList.Location = new System.Drawing.Point(160, 0);
			this.pnlMacroesList.Name = "pnlMacroesList";
			this.pnlMacroesList.Size = new System.Drawing.Size(770, 339);
			this.pnlMacroesList.TabIndex = 6;
			// 
			// lblMacroesList
			// 
			this.lblMacroesList.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblMacroesList.Location = new System.Drawing.Point(0, 0);
			this.lblMacroesList.Name = "lblMacroesList";
			this.lblMacroesList.Size = new System.Drawing.Size(770, 20);
			this.lblMacroesList.TabIndex = 0;
			this.lblMacroesList.Text = "Скрипты:";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pnlMacroesList);
			this.panel1.Controls.Add(this.splMain);
			this.panel1.Controls.Add(this.pnlComponentsList);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(930, 339);
			this.panel1.TabIndex = 7;
			// 
			// splMain
			// 
			this.splMain.Location = new System.Drawing.Point(152, 0);
			this.splMain.Name = "splMain";
			this.splMain.Size = new System.Drawing.Size(8, 339);
			this.splMain.TabIndex = 6;
			this.splMain.TabStop = false;
			// 
			// pnlCompType
			// 
			this.pnlCompType.Controls.Add(this.cmbVBCompType);
			this.pnlCompType.Controls.Add(this.lblCompTypeText);
			this.pnlCompType.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCompType.Location = new System.Drawing.Point(0, 0);
			this.pnlCompType.Name = "pnlCompType";
			this.pnlCompType.Size = new System.Drawing.Size(930, 20);
			this.pnlCompType.TabIndex = 8;
			// 
			// lblCompTypeText
			// 
			this.lblCompTypeText.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblCompTypeText.Location = new System.Drawing.Point(0, 0);
			this.lblCompTypeText.Margin = new System.Windows.Forms.Padding(0);
			this.lblCompTypeText.Name = "lblCompTypeText";
			this.lblCompTypeText.Size = new System.Drawing.Size(92, 20);
			this.lblCompTypeText.TabIndex = 0;
			this.lblCompTypeText.Text = "Тип компонент:";
			this.lblCompTypeText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlActiveSelectMacros
			// 
			this.pnlActiveSelectMacros.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlActiveSelectMacros.Controls.Add(this.panel1);
			this.pnlActiveSelectMacros.Controls.Add(this.panel2);
			this.pnlActiveSelectMacros.Controls.Add(this.pnlCompType);
			this.pnlActiveSelectMacros.Enabled = false;
			this.pnlActiveSelectMacros.Location = new System.Drawing.Point(8, 137);
			this.pnlActiveSelectMacros.Name = "pnlActiveSelectMacros";
			this.pnlActiveSelectMacros.Size = new System.Drawing.Size(930, 369);
			this.pnlActiveSelectMacros.TabIndex = 9;
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 20);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(930, 10);
			this.panel2.TabIndex = 9;
			// 
			// gbAutoMacrosSelect
			// 
			this.gbAutoMacrosSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbAutoMacrosSelect.Controls.Add(this.lblAutoMacroSelectInfo);
			this.gbAutoMacrosSelect.Controls.Add(this.chkBoxActivateAutoMacroSelect);
			this.gbAutoMacrosSelect.Controls.Add(this.pnlActiveSelectMacros);
			this.gbAutoMacrosSelect.Location = new System.Drawing.Point(8, 64);
			this.gbAutoMacrosSelect.Name = "gbAutoMacrosSelect";
			this.gbAutoMacrosSelect.Size = new System.Drawing.Size(946, 514);
			this.gbAutoMacrosSelect.TabIndex = 10;
			this.gbAutoMacrosSelect.TabStop = false;
			this.gbAutoMacrosSelect.Text = "Автоматизированный выбор имени макроса";
			// 
			// lblAutoMacroSelectInfo
			// 
			this.lblAutoMacroSelectInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAutoMacroSelectInfo.BackColor = System.Drawing.SystemColors.Info;
			this.lblAutoMacroSelectInfo.Enabled = false;
			this.lblAutoMacroSelectInfo.Location = new System.Drawing.Point(8, 19);
			this.lblAutoMacroSelectInfo.Multiline = true;
			this.lblAutoMacroSelectInfo.Name = "lblAutoMacroSelectInfo";
			this.lblAutoMacroSelectInfo.ReadOnly = true;
			this.lblAutoMacroSelectInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.lblAutoMacroSelectInfo.Size = new System.Drawing.Size(930, 87);
			this.lblAutoMacroSelectInfo.TabIndex = 5;
			this.lblAutoMacroSelectInfo.Text = resources.GetString("lblAutoMacroSelectInfo.Text");
			// 
			// chkBoxActivateAutoMacroSelect
			// 
			this.chkBoxActivateAutoMacroSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.chkBoxActivateAutoMacroSelect.Location = new System.Drawing.Point(8, 112);
			this.chkBoxActivateAutoMacroSelect.Name = "chkBoxActivateAutoMacroSelect";
			this.chkBoxActivateAutoMacroSelect.Size = new System.Drawing.Size(922, 24);
			this.chkBoxActivateAutoMacroSelect.TabIndex = 11;
			this.chkBoxActivateAutoMacroSelect.Text = "Активировать автоматизированный выбор имени макроса";
			this.chkBoxActivateAutoMacroSelect.CheckedChanged += new System.EventHandler(this.chkBoxActivateAutoMacroSelect_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.lblManualMacroText);
			this.groupBox1.Controls.Add(this.tbManualMacros);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(946, 48);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Ручной ввод имени макроса";
			// 
			// nmExcelMacrosListCtl
			// 
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.gbAutoMacrosSelect);
			this.Name = "nmExcelMacrosListCtl";
			this.Size = new System.Drawing.Size(962, 586);
			this.Load += new System.EventHandler(this.nmExcelMacrosListCtl_Load);
			this.pnlComponentsList.ResumeLayout(false);
			this.pnlMacroesList.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.pnlCompType.ResumeLayout(false);
			this.pnlActiveSelectMacros.ResumeLayout(false);
			this.gbAutoMacrosSelect.ResumeLayout(false);
			this.gbAutoMacrosSelect.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public string MacrosName
		{
			get
			{	
				// Returns whatever the text box holds, whether the user typed it or it was copied
				// from the procedure list.
				return this.tbManualMacros.Text;
			}

			set
			{
				this.tbManualMacros.Text = value;
			}
		}

		public Excel.Workbook WrkBook
		{
			set
			{
				_wrkBook = value;			
			}
		}

		/// <summary>
		/// Has the same effect as the WrkBook setter.
		/// </summary>
		public void InitGUI(Excel.Workbook wrkBook)
		{
			_wrkBook = wrkBook;
		}

		private void lblManualMacroText_Click(object sender, System.EventArgs e)
		{
		}

		private void nmExcelMacrosListCtl_Load(object sender, System.EventArgs e)
		{
		
		}

		private void chkBoxActivateAutoMacroSelect_CheckedChanged(object sender, System.EventArgs e)
		{
			// A nested call, triggered by the uncheck further down, returns here without running
			// either branch.
			if(_bchkBoxActivateAutoMacroSelect_CheckedChanged == true)
				return;

			_bchkBoxActivateAutoMacroSelect_CheckedChanged = true;
			if(this.chkBoxActivateAutoMacroSelect.Checked == true)
			{
				// A locked project cannot be enumerated, so the tick is refused with a warning and
				// reverted.
				if(nmExcelHelper.IsExcelProjectVBALocked(_wrkBook) == true)
				{
					nmMessageBox.Show(
						this,
						nmMUI.nmMUISupport.csExcelAutoMacroSelect,
						nmMUI.nmMUISupport.csExcelAutoMacroSelectCaption,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					// Resetting Checked re-enters this handler, and the guard makes that nested
					// call return at once.
					this.chkBoxActivateAutoMacroSelect.Checked = false;
					_bchkBoxActivateAutoMacroSelect_CheckedChanged = false;
					return;
				}
				else
				{
					ActivateAutoMacroSelectGUI();
				}
			}
			else
			{
				// Unticking disables the picker and empties both lists, but the text box keeps the
				// name already chosen.
				pnlActiveSelectMacros.Enabled = false;
				lbComponentsList.Items.Clear();
				lbMacroesList.Items.Clear();
			}
			_bchkBoxActivateAutoMacroSelect_CheckedChanged = false;
		}

		/// <summary>
		/// The combo is rebuilt on each activation. Setting SelectedIndex to 0 raises
		/// SelectedIndexChanged, so the class-module components are listed immediately.
		/// </summary>
		private void ActivateAutoMacroSelectGUI()
		{
			pnlActiveSelectMacros.Enabled = true;
			cmbVBCompType.Items.Clear();
			cmbVBCompType.Items.Add(nmMUI.nmMUISupport.csExcelAutoMacroClassModule);
			cmbVBCompType.Items.Add(nmMUI.nmMUISupport.csExcelAutoMacroExcelSheet);
			cmbVBCompType.Items.Add(nmMUI.nmMUISupport.csExcelAutoMacroVBAForm);
			cmbVBCompType.Items.Add(nmMUI.nmMUISupport.csExcelAutoMacroSTDModule);
			cmbVBCompType.SelectedIndex = 0;
		}

		private void FillComponentsList(vbext_ComponentType compType)
		{
			TempCompStorage tempCompStorage;
			try
			{
				lbComponentsList.BeginUpdate();
				lbComponentsList.Items.Clear();
				lbMacroesList.Items.Clear();

				// VBComponents is indexed from 1, so the loop runs from 1 up to and including
				// Count.
				for(int i = 1; i <= _wrkBook.VBProject.VBComponents.Count; ++i)
				{
					VBComponent comp = (VBComponent)_wrkBook.VBProject.VBComponents.Item(i);
					// Only components of the requested type are added; the procedure list is
					// cleared above because the previously selected component may no longer be
					// listed.
					if(comp.Type == compType)
					{
						tempCompStorage = new TempCompStorage();
						tempCompStorage.comp = comp;
						lbComponentsList.Items.Add(tempCompStorage);
					}
				}
				lbComponentsList.EndUpdate();
			}
			catch(Exception ex)
			{
				nmMessageBox.Show(this, ex.Message);
				return;
			}
		}

		private void FillMacroesList(VBComponent comp)
		{
			vbext_ProcKind procKind;
			try
			{
				lbMacroesList.BeginUpdate();
				lbMacroesList.Items.Clear();
				CodeModule codeModule = comp.CodeModule;

				int line = codeModule.CountOfDeclarationLines + 1;
				while (line < codeModule.CountOfLines) 
				{
					string procnm = codeModule.get_ProcOfLine(line, out procKind);
					line += codeModule.get_ProcCountLines(procnm, procKind);
					lbMacroesList.Items.Add(procnm);
				}
				lbMacroesList.EndUpdate();
			}
			catch(Exception ex)
			{
				nmMessageBox.Show(this, ex.Message);
				return;
			}
		}
		private void cmbVBCompType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, which matches none of the constants,
			// so no list is filled.
			if(cmbVBCompType.SelectedIndex == _uiClassModuleIndex)
			{
				FillComponentsList(vbext_ComponentType.vbext_ct_ClassModule);
				return;
			}
			if(cmbVBCompType.SelectedIndex == _uiDocumentIndex)
			{
				FillComponentsList(vbext_ComponentType.vbext_ct_Document);
				return;
			}
			if(cmbVBCompType.SelectedIndex == _uiFormIndex)
			{
				FillComponentsList(vbext_ComponentType.vbext_ct_MSForm);
				return;
			}
			if(cmbVBCompType.SelectedIndex == _uiStdModule)
			{
				FillComponentsList(vbext_ComponentType.vbext_ct_StdModule);
				return;
			}
		}

		private void lbComponentsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lbComponentsList.SelectedItem == null)
				return;
			// Safe to unbox, since this list only ever holds TempCompStorage values.
			TempCompStorage tempCompStorage = (TempCompStorage)lbComponentsList.SelectedItem;
			FillMacroesList(tempCompStorage.comp);	
		}

		private void lbMacroesList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A null or empty selection leaves the text box unchanged.
			if(lbMacroesList.SelectedItem == null || "" == (string)lbMacroesList.SelectedItem)
				return;

			// Setting the text raises TextChanged, which in turn raises hMacroChanged for the
			// host.
			this.tbManualMacros.Text = (string)lbMacroesList.SelectedItem;
		}

		private void tbManualMacros_TextChanged(object sender, System.EventArgs e)
		{
			// Forwards every text change, including programmatic ones from MacrosName and the
			// procedure list.
			RaiseMacroChanged();
		}

	}
}
