/*
 * Runs a modal dialog that edits a model's ANSYS Workbench settings: the project name, the
 * save-after-run, unlock-on-open and RSM flags, and the Workbench folder path. Callers set Model,
 * IsNew and Params before showing it, and read Params back after OK. The path box shows a
 * localized auto-detect placeholder, which Params maps to and from the literal "auto". Enter and
 * Leave handlers switch the box between placeholder styling and manual styling. The browse button
 * picks a local folder when the model's IP equals the local machine IP, and otherwise opens a
 * remote browser over the model's saved connection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using nmProjInfo;
using nmShared;
using nmWinControls;
using nmSharedConst;

namespace nmProjSettings.plugins.ANSYS
{
    /// <summary>
    /// Dialog for the ANSYS options of one model; its state lives in the controls themselves,
    /// except for the model reference and the two stored fields below.
    /// </summary>
    public class dlgANSYSParams : System.Windows.Forms.Form
	{
        #region Windows Form Designer generated code
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.GroupBox gpAdditSWParam;
        private System.Windows.Forms.CheckBox cbSaveProject;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbUnlockProject;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbProjectName;
        private System.Windows.Forms.GroupBox gbChangeName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button pbGetAnsysPath;
        private System.Windows.Forms.TextBox tbAnsysWBFullPath;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbUseRSM;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        #endregion

        public dlgANSYSParams()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must run after InitializeComponent, because it replaces the designer's hard-coded
            // captions on controls that only exist once that method has created them.
            InitTextValues();
        }

        private void InitTextValues() 
        {
            this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Text;            
            // The OK and Cancel captions and label1 reuse the resource strings of the SW
            // parameters dialog.
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbCancel_Text;
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbOk_Text;            
            this.gpAdditSWParam.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_GroupBox_gpAdditSWParam_Text;            
            this.cbSaveProject.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_cbSaveProject_Text;
            this.label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSWParams_Label_label1_Text;
            this.label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Label_label2_Text;
            this.cbUnlockProject.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Label_Unlock_Text;
            this.gbChangeName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_GroupBox_gbChangeName_Text;
            this.label4.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Label_label4_Text;
            this.label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Label_label3_Text;
            this.label5.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Label_label5_Text;
            this.cbUseRSM.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_cbUseRSM_Text;
            this.label6.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_Label_label6_Text;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose; during finalization only the
            // base class runs.
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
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
            this.gpAdditSWParam = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbUseRSM = new System.Windows.Forms.CheckBox();
            this.pbGetAnsysPath = new System.Windows.Forms.Button();
            this.tbAnsysWBFullPath = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbUnlockProject = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSaveProject = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.gbChangeName = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gpAdditSWParam.SuspendLayout();
            this.gbChangeName.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(469, 359);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(89, 26);
            this.pbCancel.TabIndex = 11;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(371, 359);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(91, 26);
            this.pbOk.TabIndex = 10;
            this.pbOk.Text = "OK";
            // 
            // gpAdditSWParam
            // 
            this.gpAdditSWParam.Controls.Add(this.label6);
            this.gpAdditSWParam.Controls.Add(this.cbUseRSM);
            this.gpAdditSWParam.Controls.Add(this.pbGetAnsysPath);
            this.gpAdditSWParam.Controls.Add(this.tbAnsysWBFullPath);
            this.gpAdditSWParam.Controls.Add(this.label5);
            this.gpAdditSWParam.Controls.Add(this.cbUnlockProject);
            this.gpAdditSWParam.Controls.Add(this.label2);
            this.gpAdditSWParam.Controls.Add(this.label1);
            this.gpAdditSWParam.Controls.Add(this.cbSaveProject);
            this.gpAdditSWParam.Location = new System.Drawing.Point(10, 112);
            this.gpAdditSWParam.Name = "gpAdditSWParam";
            this.gpAdditSWParam.Size = new System.Drawing.Size(548, 243);
            this.gpAdditSWParam.TabIndex = 12;
            this.gpAdditSWParam.TabStop = false;
            this.gpAdditSWParam.Text = "Дополнительные параметры ANSYS";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(20, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(335, 20);
            this.label6.TabIndex = 18;
            this.label6.Text = "(пример: \"c:\\Program Files\\ANSYS Inc\\v195\"):";
            // 
            // cbUseRSM
            // 
            this.cbUseRSM.Location = new System.Drawing.Point(10, 207);
            this.cbUseRSM.Name = "cbUseRSM";
            this.cbUseRSM.Size = new System.Drawing.Size(374, 28);
            this.cbUseRSM.TabIndex = 17;
            this.cbUseRSM.Text = "Производить расчет через ANSYS RSM";
            this.cbUseRSM.Visible = false;
            // 
            // pbGetAnsysPath
            // 
            this.pbGetAnsysPath.Location = new System.Drawing.Point(402, 72);
            this.pbGetAnsysPath.Name = "pbGetAnsysPath";
            this.pbGetAnsysPath.Size = new System.Drawing.Size(45, 27);
            this.pbGetAnsysPath.TabIndex = 16;
            this.pbGetAnsysPath.Text = "...";
            this.pbGetAnsysPath.Click += new System.EventHandler(this.pbGetAnsysPath_Click);
            // 
            // tbAnsysWBFullPath
            // 
            this.tbAnsysWBFullPath.Location = new System.Drawing.Point(10, 74);
            this.tbAnsysWBFullPath.Name = "tbAnsysWBFullPath";
            this.tbAnsysWBFullPath.ReadOnly = true;
            this.tbAnsysWBFullPath.Size = new System.Drawing.Size(386, 26);
            this.tbAnsysWBFullPath.TabIndex = 15;
            this.tbAnsysWBFullPath.Enter += new System.EventHandler(this.tbName_Enter);
            this.tbAnsysWBFullPath.Leave += new System.EventHandler(this.tbName_Leave);
            this.tbAnsysWBFullPath.MouseEnter += new System.EventHandler(this.tbName_Enter);
            this.tbAnsysWBFullPath.MouseLeave += new System.EventHandler(this.tbName_Leave);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(440, 19);
            this.label5.TabIndex = 8;
            this.label5.Text = "Путь к используемой версии ANSYS \r\nfff\r\n";
            // 
            // cbUnlockProject
            // 
            this.cbUnlockProject.Location = new System.Drawing.Point(23, 176);
            this.cbUnlockProject.Name = "cbUnlockProject";
            this.cbUnlockProject.Size = new System.Drawing.Size(374, 28);
            this.cbUnlockProject.TabIndex = 7;
            this.cbUnlockProject.Text = "Разблокировать проект ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 154);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(327, 20);
            this.label2.TabIndex = 6;
            this.label2.Text = "При открытии заблокированного проекта";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(230, 18);
            this.label1.TabIndex = 5;
            this.label1.Text = "После окончания расчета";
            // 
            // cbSaveProject
            // 
            this.cbSaveProject.Location = new System.Drawing.Point(23, 123);
            this.cbSaveProject.Name = "cbSaveProject";
            this.cbSaveProject.Size = new System.Drawing.Size(319, 28);
            this.cbSaveProject.TabIndex = 0;
            this.cbSaveProject.Text = "Сохранять проект ANSYS Workbench";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 63);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 20);
            this.label3.TabIndex = 13;
            this.label3.Text = "Имя проекта:";
            // 
            // tbProjectName
            // 
            this.tbProjectName.Location = new System.Drawing.Point(122, 60);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.Size = new System.Drawing.Size(325, 26);
            this.tbProjectName.TabIndex = 14;
            // 
            // gbChangeName
            // 
            this.gbChangeName.Controls.Add(this.label4);
            this.gbChangeName.Controls.Add(this.tbProjectName);
            this.gbChangeName.Controls.Add(this.label3);
            this.gbChangeName.Location = new System.Drawing.Point(10, 14);
            this.gbChangeName.Name = "gbChangeName";
            this.gbChangeName.Size = new System.Drawing.Size(548, 91);
            this.gbChangeName.TabIndex = 15;
            this.gbChangeName.TabStop = false;
            this.gbChangeName.Text = "Поменять имя проекта ANSYS WB:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(522, 36);
            this.label4.TabIndex = 15;
            this.label4.Text = "Внимание: изменение имени не приведет к перезагрузке данных.";
            // 
            // dlgANSYSParams
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(570, 397);
            this.Controls.Add(this.gbChangeName);
            this.Controls.Add(this.gpAdditSWParam);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgANSYSParams";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Дополнительные параметры";
            this.gpAdditSWParam.ResumeLayout(false);
            this.gpAdditSWParam.PerformLayout();
            this.gbChangeName.ResumeLayout(false);
            this.gbChangeName.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Data members
        /// <summary>
        /// GetFileName reads IP and connectionSettingsUID from this model, so Model must be set
        /// before the browse button is used.
        /// </summary>
        private nmModelInfo _mi; //модель
        private bool _isNew;
        private int _iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;
        #endregion

        #region Methods
        /// <summary>
        /// Lets the user pick a folder, locally or on the model's remote server. sFileName changes
        /// only when the chosen browser returns OK; on cancel, or when the remote guard returns
        /// early, the caller's value is left as it was.
        /// </summary>
        private void GetFileName(ref string sFileName,string sFilter)
        {
            // The model's IP decides the branch: a match with the local machine IP opens the local
            // folder browser, and any other value opens the network browser.
            if (nmLocalServerNetMachineInfo.csLocalMachineIP == _mi.IP)
            {
                //выбираем на локальной машине
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    // Wraps the shared file-selection caption for the dialog description.
                    dlg.Description = nmWinControls.nmMessageBox.WrapCaption (nmMUI.nmMUISupport.nmGraphPainterCtlFileCaption);                    
                    if (DialogResult.OK != dlg.ShowDialog(this))
                        return;
                    sFileName = dlg.SelectedPath;
                }
            }
            else
            {
                //защита от входа рекурсию при вызове актива листинга объектов
                if (null != nmNetworkTools.nmNetFileBrowser.Singleton ) return;
                //выбираем на удаленном сервере
                using(nmNetworkTools.nmNetFileBrowser dlg = 
                          new nmNetworkTools.nmNetFileBrowser(nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule))
                {                    
                    // The remote browser connects with the connection stored under the model's
                    // settings UID and starts at the current path. FolderSelectMode makes it
                    // return a folder, as the local branch does.
                    dlg.Connection = lornetroConnectionInfoHelper.LoadConnection (_mi.connectionSettingsUID);
                    dlg.RemoteFullFileName  = sFileName;
                    dlg.FolderSelectMode = true;
                    if (DialogResult.OK != dlg.ShowDialog(this) )
                        return;
                    // Reached only after OK, so a cancelled remote browse leaves the path
                    // untouched.
                    sFileName = dlg.RemoteFullFileName;
                }
            }
        }
        #endregion

        #region Access to controls
        /// <summary>
        /// "SAVE PROJECT" FLAG
        /// </summary>
        public bool SaveProject        
        {
            // Reads the checkbox directly, so the value is whatever the user last ticked.
            get { return cbSaveProject.Checked; }
            set { cbSaveProject.Checked = value; }
        }
        
        public nmModelInfo Model
        {
            // Write-only; the dialog keeps the reference for browsing and never exposes it back.
            set { _mi = value; }
        }
        public int GuiRecivePort 
        {
            // Write-only; overrides the default local client port set in the field initializer.
            set { _iGuiRecivePort = value;}
        }
        
        /// <summary>
        /// "UNLOCK PROJECT" FLAG
        /// </summary>
        public bool UnlockProject 
        {
            get { return cbUnlockProject.Checked; }
            set { cbUnlockProject.Checked = value; }
        }

        /// <summary>
        /// "USE ANSYS RSM" FLAG
        /// </summary>
        public bool UseRSM
        {
            get { return cbUseRSM.Checked; }
            set { cbUseRSM.Checked = value; }
        }        

        /// <summary>
        /// если это новая модель , обнуление проектного файла и соответственно перезарузка, 
        /// иначе строковое значение должно быть неизмененным
        /// </summary>
        public bool IsNew 
        {
            // A new model makes the project name box read-only, so the name cannot be edited for
            // it.
            set { _isNew = value; tbProjectName.ReadOnly = _isNew;}
        }
        
        /// <summary>
        /// ИМЯ ПРОЕКТА ANSYS WORKBENCH
        /// </summary>
        public string ProjectName 
        { 
            get { return tbProjectName.Text; } 
            set { tbProjectName.Text = value; }
        }

        public ANSYSAdditParams Params
        {
            get 
            {
                // Each read builds a fresh snapshot from the controls. The placeholder text maps
                // back to "auto": a box showing the auto-detect text yields "auto", a box showing
                // a folder yields that folder as is, and an empty box yields "".
                return new ANSYSAdditParams()
                        {
                            bUseSaveProject_mode = SaveProject,
                            bUseRSM = UseRSM,            
                            bUseUnlock_mode = UnlockProject,
                            sProjectName = ProjectName,
                            sPath2AnsysWB = tbAnsysWBFullPath.Text == nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_tbAnsysWBFullPath_AutoDetect_Text ? "auto" : tbAnsysWBFullPath.Text
                        };
            }

            set 
            {                
                SaveProject   = value.bUseSaveProject_mode;
                UnlockProject = value.bUseUnlock_mode;                               
                UseRSM        = value.bUseRSM;
                ProjectName   = value.sProjectName;

                // sPath2AnsysWB must be non-null here, because ToLower is called on it. The match
                // ignores case, so "AUTO" also selects auto-detect.
                if( "auto" == value.sPath2AnsysWB.ToLower() )
                {
                    tbAnsysWBFullPath.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_tbAnsysWBFullPath_AutoDetect_Text;
                    SetAutoDetectStylePath();
                }
                else
                {
                    tbAnsysWBFullPath.Text = value.sPath2AnsysWB;
                    // SetManualStylePath clears the text only if it equals the placeholder, so a
                    // real path assigned here is kept.
                    SetManualStylePath();
                }                
            }
        }

        private void pbGetAnsysPath_Click(object sender, EventArgs e)
        {
            string sPath = tbAnsysWBFullPath.Text;
            // The current box text is passed in as the starting path; because GetFileName leaves
            // it unchanged on cancel, writing it back is harmless.
            GetFileName(ref sPath, "");
            tbAnsysWBFullPath.Text = sPath;
        }
        /// <summary>
        /// Shows the auto-detect state as gray italic placeholder text; a new Font is derived from
        /// the current one with only the style changed.
        /// </summary>
        private void SetAutoDetectStylePath()
        {
            tbAnsysWBFullPath.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_tbAnsysWBFullPath_AutoDetect_Text;
            tbAnsysWBFullPath.ForeColor = System.Drawing.SystemColors.GrayText;
            tbAnsysWBFullPath.Font      = new System.Drawing.Font(tbAnsysWBFullPath.Font, FontStyle.Italic); 
        }

        private void SetManualStylePath()
        {
            // Only the placeholder is cleared, so a real path survives switching to manual style.
            if (tbAnsysWBFullPath.Text == nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_tbAnsysWBFullPath_AutoDetect_Text) 
            {
                tbAnsysWBFullPath.Text = "";
            }
            tbAnsysWBFullPath.ForeColor = System.Drawing.SystemColors.WindowText;
            tbAnsysWBFullPath.Font = new System.Drawing.Font(tbAnsysWBFullPath.Font, FontStyle.Regular);
        }

        /// <summary>
        /// Fires on focus and on mouse hover alike, so pointing at the box removes the placeholder
        /// and shows it empty in normal style.
        /// </summary>
        private void tbName_Enter(object sender, EventArgs e)
        {
            if (tbAnsysWBFullPath.Text == nmMUI.nmMUISupportForm.nmProjSettings_dlgANSYSParams_CheckBox_tbAnsysWBFullPath_AutoDetect_Text) 
            {
                SetManualStylePath();
            }
        }
        private void tbName_Leave(object sender, EventArgs e)
        {
            // The placeholder comes back only if the box is empty, enabled and not focused. Moving
            // the mouse out while the box has focus therefore keeps it empty for editing until
            // focus leaves.
            if (tbAnsysWBFullPath.Text == "" && tbAnsysWBFullPath.Enabled && !tbAnsysWBFullPath.Focused)
            {
                SetAutoDetectStylePath();
            }
        }
        #endregion Access to controls
    }

    /// <summary>
    /// Value type carrying the dialog's settings between the caller and Params; assigning it copies
    /// all five fields.
    /// </summary>
    public struct ANSYSAdditParams
    {
        /// <summary>
        /// save project after calculation
        /// </summary>
        public bool bUseSaveProject_mode;

        /// <summary>
        /// unlock used project
        /// - if earlier was started ANSYS by task solving, and last did not close, ANSYS project will be locked.
        /// to solve this problem - enable this option, and when new calculation will be - project will be unlocked before calculation
        /// </summary>
        public bool bUseUnlock_mode;

        /// <summary>
        /// Workbench project name, shown and edited in tbProjectName.
        /// </summary>
        public string sProjectName;

        /// <summary>
        /// path to ANSYS WORKBENCH folder
        /// </summary>
        public string sPath2AnsysWB;

        /// <summary>
        /// use RSM distributed mode
        /// </summary>
        public bool bUseRSM;

        /// <summary>
        /// Encodes only the three flags, in save, unlock, RSM order, as "1" or "0" joined by "|";
        /// the name and path are left out. Example: save on, unlock off, RSM on gives "1|0|1".
        /// </summary>
        public override string ToString()
        {
            return (bUseSaveProject_mode ? "1" : "0") + "|" +
                   (bUseUnlock_mode ? "1" : "0") + "|" +
                   (bUseRSM ? "1" : "0");
        }
    }
}
