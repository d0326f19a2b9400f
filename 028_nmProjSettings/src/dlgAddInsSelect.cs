/*
 * Shows a checkable list of Excel add-ins and lets the user choose which ones to use. Assigning
 * ExcelApp stores the Excel application and fills the list through FillGUIByInstalledAddIns. Only
 * after that can UsedAddIns preselect rows, because its setter checks only rows that are already
 * present. The add button opens a file dialog in Excel's startup folder, registers the picked file
 * with Excel and appends a row for it. OK is enabled only while at least one row is checked, and
 * closing the dialog releases the Excel COM reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Office = Microsoft.Office.Interop.Excel;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgAddInsSelect.
	/// </summary>
	public partial class dlgAddInsSelect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.ColumnHeader chAddInName;
		private System.Windows.Forms.ColumnHeader AddInFullPath;
		private Button pbAddAddIns;
		private ListView lvAddIns;
		private OpenFileDialog openFileDialog;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dlgAddInsSelect()
		{
			InitializeComponent();
            // Runs after InitializeComponent so the localized texts overwrite the designer's
            // default captions.
            InitTextValuesnmProjSettingsdlgAddInsSelect();
		}
        private void InitTextValuesnmProjSettingsdlgAddInsSelect()
        {
            Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_Button_pbCancel_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_Button_pbOk_Text;
            pbAddAddIns.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_Button_pbAddAddIns_Text;
            lvAddIns.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_ListView_lvAddIns_Text;
            chAddInName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_ColumnHeader_chAddInName_Text;
            AddInFullPath.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgAddInsSelect_ColumnHeader_AddInFullPath_Text;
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
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.lvAddIns = new System.Windows.Forms.ListView();
            this.chAddInName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.AddInFullPath = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.pbAddAddIns = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(528, 304);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(88, 24);
            this.pbCancel.TabIndex = 5;
            this.pbCancel.Text = "Отменить";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Enabled = false;
            this.pbOk.Location = new System.Drawing.Point(432, 304);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(88, 24);
            this.pbOk.TabIndex = 4;
            this.pbOk.Text = "Выбрать";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lvAddIns
            // 
            this.lvAddIns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAddIns.CheckBoxes = true;
            this.lvAddIns.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chAddInName,
            this.AddInFullPath});
            this.lvAddIns.Location = new System.Drawing.Point(8, 8);
            this.lvAddIns.Name = "lvAddIns";
            this.lvAddIns.Size = new System.Drawing.Size(608, 288);
            this.lvAddIns.TabIndex = 7;
            this.lvAddIns.UseCompatibleStateImageBehavior = false;
            this.lvAddIns.View = System.Windows.Forms.View.Details;
            this.lvAddIns.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvAddIns_ItemCheck);
            // 
            // chAddInName
            // 
            this.chAddInName.Text = "Имя";
            this.chAddInName.Width = 173;
            // 
            // AddInFullPath
            // 
            this.AddInFullPath.Text = "Путь";
            this.AddInFullPath.Width = 393;
            // 
            // pbAddAddIns
            // 
            this.pbAddAddIns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.pbAddAddIns.Location = new System.Drawing.Point(8, 304);
            this.pbAddAddIns.Name = "pbAddAddIns";
            this.pbAddAddIns.Size = new System.Drawing.Size(152, 23);
            this.pbAddAddIns.TabIndex = 8;
            this.pbAddAddIns.Text = "Добавить надстройку...";
            this.pbAddAddIns.Click += new System.EventHandler(this.pbAddAddIns_Click);
            // 
            // dlgAddInsSelect
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(624, 336);
            this.Controls.Add(this.pbAddAddIns);
            this.Controls.Add(this.lvAddIns);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgAddInsSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор используемых надстроек Excel";
            this.Closed += new System.EventHandler(this.dlgAddInsSelect_Closed);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Excel application COM object. It is null until ExcelApp is assigned and again after the
        /// dialog closes, and while it is null the add button does nothing.
        /// </summary>
        Microsoft.Office.Interop.Excel.Application _excelApp;
        public Office.Application ExcelApp
        {
            // Write-only: assigning both stores the object and refills the list, so it must come
            // before the UsedAddIns setter.
            set
            {
                _excelApp = value;
                FillGUIByInstalledAddIns();
            }
        }
        public ArrayList UsedAddIns 
        {
            // Builds a new list of stAddIn values, one per checked row, taking the name from the
            // first column and the path from the second. With nothing checked the list is empty.
            get
            {
                ArrayList al = new ArrayList();
                for (int i = 0; i < lvAddIns.Items.Count; i++)
                {
                    if (lvAddIns.Items[i].Checked)
                    {
                        stAddIn SelectedAddIn = default(stAddIn);
                        SelectedAddIn.sName = lvAddIns.Items[i].Text;
                        SelectedAddIn.sPath = lvAddIns.Items[i].SubItems[1].Text;
                        al.Add(SelectedAddIn);
                    }
                }
                return al;
            }
            // Expects plain name strings, not stAddIn values. Each row whose name exactly equals
            // one of them is checked, and names with no matching row are ignored. Checking a row
            // raises ItemCheck, which enables OK.
            set
            {
                ArrayList al = value;
                for (int i = 0; i < lvAddIns.Items.Count; i++)
                {
                    for (int j = 0; j < al.Count; j++)
                    {
                        string sAddIn = (string)al[j];
                        if (lvAddIns.Items[i].Text == sAddIn)
                        {
                            lvAddIns.Items[i].Checked = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Registers a file with Excel and shows it as a new unchecked row. A path that is already
        /// listed, compared case-insensitively, only brings up a warning box.
        /// </summary>
        private void AddAddIn(string sPathToAddIn)
        {
            // проверим, вдруг уже есть . если да, то просто вернёмся
            for (int i = 0; i < lvAddIns.Items.Count;i++)
            {
                if(sPathToAddIn.ToLower() == lvAddIns.Items[i].SubItems[1].Text.ToLower())
                {
                    nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.csExelAddInsAllReadyAdded, sPathToAddIn), nmMUI.nmMUISupport.csExcelAddInsCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            Office.AddIns xlAddIns = _excelApp.AddIns;
            // The false argument asks Excel not to copy the file into its add-in folder.
            Office.AddIn xlAddIn = xlAddIns.Add(sPathToAddIn, false);
            ListViewItem li = new ListViewItem();
            lvAddIns.Items.Add(li);
            // The row's name and path come from what Excel reports for the add-in, not from the
            // chosen file path.
            li.Text = xlAddIn.Name;
            li.SubItems.Add(xlAddIn.FullName);
            // Both COM wrappers are released once their values have been copied into the row.
            System.Runtime.InteropServices.Marshal.ReleaseComObject((object)xlAddIn);
            xlAddIn = null;
            System.Runtime.InteropServices.Marshal.ReleaseComObject((object)xlAddIns);
        }
        private void pbAddAddIns_Click(object sender, EventArgs e)
        {
            if (_excelApp == null)
                return;
            openFileDialog.InitialDirectory = _excelApp.StartupPath;
            if (DialogResult.Cancel == openFileDialog.ShowDialog(this))
                return;
            AddAddIn(openFileDialog.FileName);
        }

        /// <summary>
        /// Releases the Excel reference held by this dialog and clears the field.
        /// </summary>
        private void dlgAddInsSelect_Closed(object sender, EventArgs e)
        {
            if (_excelApp != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_excelApp);
                _excelApp = null;
            }
        }

        private void lvAddIns_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the row's state changes, so CheckedItems still counts the row
            // being unchecked. A count of 1 therefore means the last checked row is being cleared.
            // For example, with two rows checked, unchecking one sees a count of 2, so OK stays
            // enabled.
            if (e.NewValue == CheckState.Unchecked && lvAddIns.CheckedItems.Count == 1)
            {
                pbOk.Enabled = false;
            }
            if (e.NewValue == CheckState.Checked)
            {
                pbOk.Enabled = true;
            }
        }

        private void pbOk_Click(object sender, EventArgs e)
        {

        }
	}
}
