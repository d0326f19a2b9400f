/*
 * Shows a model-file list control in a modal dialog. The two-argument constructor runs the
 * parameterless one first, which builds the controls and applies localized texts, and then loads
 * the project info and read-only flag into the control. FilterIndex, SelectedFile and SelectNode
 * pass straight through to the embedded control. OK closes the dialog only when the control's
 * Apply reports success, and Cancel closes it through the button's DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using nmShared;

namespace nmProjSettings
{
    /// <summary>
    /// Сводное описание для dlgModelSafeFileList.
    /// </summary>
    public class dlgModelSafeFileList : nmWinControls.nmForm
    {
        private nmModelSafeFileListCtl modelSafeFileList;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public dlgModelSafeFileList()
        {
            //
            // Требуется для поддержки конструктора форм Windows
            //
            InitializeComponent();
            // Must run after InitializeComponent because it writes into the controls created
            // there, replacing the designer's literal captions with localized ones.
            InitTextValuesnmProjSettingsdlgModelSafeFileList();
        }

        public dlgModelSafeFileList(nmProjInfo.nmProjInfoCls projInfo, bool readOnly)
            : this()
        {
            // The chained this() has already created modelSafeFileList, so the control exists when
            // UpdateData is called here.
            modelSafeFileList.UpdateData(projInfo, readOnly);
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, so disposing it releases the tooltip
            // together with the form.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows
        /// <summary>
        /// Требуемый метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.modelSafeFileList = new nmModelSafeFileListCtl();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // modelSafeFileList
            // 
            this.modelSafeFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelSafeFileList.FilterIndex = -1;
            this.modelSafeFileList.Location = new System.Drawing.Point(0, 0);
            this.modelSafeFileList.Name = "modelSafeFileList";
            this.modelSafeFileList.Size = new System.Drawing.Size(783, 565);
            this.modelSafeFileList.TabIndex = 1;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pbCancel);
            this.pnlBottom.Controls.Add(this.pbOk);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 565);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(783, 50);
            this.pnlBottom.TabIndex = 2;
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(681, 12);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 26);
            this.pbCancel.TabIndex = 11;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(585, 12);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 26);
            this.pbOk.TabIndex = 10;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dlgModelSafeFileList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(783, 615);
            this.Controls.Add(this.modelSafeFileList);
            this.Controls.Add(this.pnlBottom);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(744, 231);
            this.Name = "dlgModelSafeFileList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка сохраняемых файлов модели";
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private void ResetFormCaptionText()
        {
            // The caption is the localized title plus a " (readonly)" suffix when the control
            // reports ReadOnly as true.
            Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Text + (modelSafeFileList.ReadOnly ? " (readonly)" : "");
        }

        private void InitTextValuesnmProjSettingsdlgModelSafeFileList()
        {
            //ApplyButton
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbOk_Text;
            toolTip.SetToolTip(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbOk_toolTip);
            //Button
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbCancel_Text;
            toolTip.SetToolTip(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbCancel_toolTip);
            //Панель кнопок
            pnlBottom.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Panel_panel1_Text;
            toolTip.SetToolTip(pnlBottom, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Panel_panel1_toolTip);

            // This runs inside the parameterless constructor, before UpdateData receives the
            // read-only flag, so the caption reflects whatever ReadOnly value the control holds at
            // that moment.
            ResetFormCaptionText();
        }

        #region Свойства
        public int FilterIndex
        {
            get { return modelSafeFileList.FilterIndex; }
            set { modelSafeFileList.FilterIndex = value; }
        }
        public nmProjInfo.nmModelSafeFileInfo SelectedFile
        {
            get
            {
                return modelSafeFileList.SelectedFile;
            }
        }
        #endregion

        public void SelectNode(uint uiSelectedId, string addNewSourcePathIfNotFound)
        {
            modelSafeFileList.SelectNode(uiSelectedId, addNewSourcePathIfNotFound);
        }

        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // When Apply returns false, DialogResult is left unset, so the dialog stays open and
            // the user can correct the entries.
            if (modelSafeFileList.Apply())
                DialogResult = DialogResult.OK;
        }


    }
}
