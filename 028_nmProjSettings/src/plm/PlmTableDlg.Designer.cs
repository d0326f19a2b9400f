namespace nmProjSettings.plm
{
    partial class PlmTableDlg
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (_dlgPlmTableEdit != null)
            {
                _dlgPlmTableEdit.Dispose();
                _dlgPlmTableEdit = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlmTableDlg));
            this.pnlButtonsModePlm = new System.Windows.Forms.Panel();
            this.pbLoad = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbSave = new System.Windows.Forms.Button();
            this.pbReload = new System.Windows.Forms.Button();
            this.plmTable = new nmProjSettings.plm.PlmTableCtl();
            this.pnlTools = new System.Windows.Forms.Panel();
            this.pbDeletePlm = new System.Windows.Forms.Button();
            this.pbEditVals = new System.Windows.Forms.Button();
            this.pbEdit = new System.Windows.Forms.Button();
            this.lblSelected = new System.Windows.Forms.Label();
            this.lblAll = new System.Windows.Forms.Label();
            this.pnlLeftOffset = new System.Windows.Forms.Panel();
            this.lblPLM = new System.Windows.Forms.Label();
            this.lblIOSO = new System.Windows.Forms.Label();
            this.pnlButtonsModePlmIosoVals = new System.Windows.Forms.Panel();
            this.pbToPlm = new System.Windows.Forms.Button();
            this.pbToFilter = new System.Windows.Forms.Button();
            this.pnlCurrentPoint = new System.Windows.Forms.Panel();
            this.pbApplyParamValues = new System.Windows.Forms.Button();
            this.lblCurrentPoint = new System.Windows.Forms.Label();
            this.pbCurrentPointShow = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButtonsModePlm.SuspendLayout();
            this.pnlTools.SuspendLayout();
            this.pnlButtonsModePlmIosoVals.SuspendLayout();
            this.pnlCurrentPoint.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtonsModePlm
            // 
            this.pnlButtonsModePlm.Controls.Add(this.pbLoad);
            this.pnlButtonsModePlm.Controls.Add(this.pbOk);
            this.pnlButtonsModePlm.Controls.Add(this.pbCancel);
            this.pnlButtonsModePlm.Controls.Add(this.pbSave);
            this.pnlButtonsModePlm.Controls.Add(this.pbReload);
            this.pnlButtonsModePlm.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtonsModePlm.Location = new System.Drawing.Point(0, 366);
            this.pnlButtonsModePlm.Name = "pnlButtonsModePlm";
            this.pnlButtonsModePlm.Size = new System.Drawing.Size(859, 45);
            this.pnlButtonsModePlm.TabIndex = 52;
            // 
            // pbLoad
            // 
            this.pbLoad.BackColor = System.Drawing.SystemColors.Control;
            this.pbLoad.Location = new System.Drawing.Point(145, 6);
            this.pbLoad.Name = "pbLoad";
            this.pbLoad.Size = new System.Drawing.Size(130, 32);
            this.pbLoad.TabIndex = 25;
            this.pbLoad.Text = "Загрузить из...";
            // 
            // toolTip
            // 
            this.toolTip.SetToolTip(this.pbLoad, "Загрузить требования PLM из выбранного источника");
            // 
            // pbLoad
            // 
            this.pbLoad.UseVisualStyleBackColor = false;
            this.pbLoad.Visible = false;
            this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.BackColor = System.Drawing.SystemColors.Control;
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Enabled = false;
            this.pbOk.Location = new System.Drawing.Point(661, 6);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 32);
            this.pbOk.TabIndex = 24;
            this.pbOk.Text = "OK";
            this.pbOk.UseVisualStyleBackColor = false;
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.BackColor = System.Drawing.SystemColors.Control;
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(757, 6);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 32);
            this.pbCancel.TabIndex = 23;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.UseVisualStyleBackColor = false;
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbSave
            // 
            this.pbSave.BackColor = System.Drawing.SystemColors.Control;
            this.pbSave.Location = new System.Drawing.Point(280, 6);
            this.pbSave.Name = "pbSave";
            this.pbSave.Size = new System.Drawing.Size(130, 32);
            this.pbSave.TabIndex = 1;
            this.pbSave.Text = "Сохранить  в...";
            // 
            // toolTip
            // 
            this.toolTip.SetToolTip(this.pbSave, "Сохранить требования PLM или выбранные результаты в указанном месте.");
            // 
            // pbSave
            // 
            this.pbSave.UseVisualStyleBackColor = false;
            this.pbSave.Visible = false;
            this.pbSave.Click += new System.EventHandler(this.pbSave_Click);
            // 
            // pbReload
            // 
            this.pbReload.BackColor = System.Drawing.SystemColors.Control;
            this.pbReload.Location = new System.Drawing.Point(13, 6);
            this.pbReload.Name = "pbReload";
            this.pbReload.Size = new System.Drawing.Size(130, 32);
            this.pbReload.TabIndex = 0;
            this.pbReload.Text = "Перезагрузить";
            // 
            // toolTip
            // 
            this.toolTip.SetToolTip(this.pbReload, "Загрузить требования PLM из каталога обмена данными");
            // 
            // pbReload
            // 
            this.pbReload.UseVisualStyleBackColor = false;
            this.pbReload.Click += new System.EventHandler(this.pbReload_Click);
            // 
            // plmTable
            // 
            this.plmTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plmTable.ImageList = null;
            this.plmTable.Location = new System.Drawing.Point(0, 28);
            this.plmTable.Mode = nmProjInfo.PlmTableModes.Plm;
            this.plmTable.Name = "plmTable";
            this.plmTable.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.plmTable.PlmOnlyEnabledParamsVisible = false;
            this.plmTable.PlmOnlyFavoritedParamsVisible = false;
            this.plmTable.ProjInfo = null;
            this.plmTable.ReadOnly = true;
            this.plmTable.Size = new System.Drawing.Size(859, 255);
            this.plmTable.TabIndex = 0;
            this.plmTable.PlmRowDoubleClick += new System.EventHandler(this.plmTable_PlmRowDoubleClick);
            this.plmTable.PlmCurrentRowChanged += new nmProjSettings.plm.PlmTableCtl.PlmCurrentRowChangedEventHandler(this.plmTable_PlmCurrentRowChanged);
            this.plmTable.CurrentPointUpdated += new nmProjSettings.plm.PlmTableCtl.PlmCurrentPointUpdatedEventHandler(this.plmTable_CurrentPointUpdated);
            this.plmTable.QueryProjChartImage += new nmProjSettings.plm.PlmTableCtl.QueryProjChartImageEventHandler(this.plmTable_QueryProjChartImage);
            this.plmTable.NeedSaveProject += new nmProjSettings.plm.PlmTableCtl.NeedSaveProjectEventHandler(this.plmTable_NeedSaveProject);
            // 
            // pnlTools
            // 
            this.pnlTools.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlTools.Controls.Add(this.pbDeletePlm);
            this.pnlTools.Controls.Add(this.pbEditVals);
            this.pnlTools.Controls.Add(this.pbEdit);
            this.pnlTools.Controls.Add(this.lblSelected);
            this.pnlTools.Controls.Add(this.lblAll);
            this.pnlTools.Controls.Add(this.pnlLeftOffset);
            this.pnlTools.Controls.Add(this.lblPLM);
            this.pnlTools.Controls.Add(this.lblIOSO);
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTools.Location = new System.Drawing.Point(0, 0);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(859, 28);
            this.pnlTools.TabIndex = 53;
            this.pnlTools.Resize += new System.EventHandler(this.pnlTools_Resize);
            // 
            // pbDeletePlm
            // 
            this.pbDeletePlm.BackgroundImage = global::nmProjSettings.Properties.Resources.delete;
            this.pbDeletePlm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbDeletePlm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbDeletePlm.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbDeletePlm.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.pbDeletePlm.FlatAppearance.BorderSize = 0;
            this.pbDeletePlm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbDeletePlm.Location = new System.Drawing.Point(773, 0);
            this.pbDeletePlm.Name = "pbDeletePlm";
            this.pbDeletePlm.Size = new System.Drawing.Size(26, 28);
            this.pbDeletePlm.TabIndex = 4;
            this.pbDeletePlm.UseVisualStyleBackColor = true;
            this.pbDeletePlm.Click += new System.EventHandler(this.pbDeletePlm_Click);
            // 
            // pbEditVals
            // 
            this.pbEditVals.BackgroundImage = global::nmProjSettings.Properties.Resources.plm_edit;
            this.pbEditVals.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbEditVals.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbEditVals.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbEditVals.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.pbEditVals.FlatAppearance.BorderSize = 0;
            this.pbEditVals.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbEditVals.Location = new System.Drawing.Point(799, 0);
            this.pbEditVals.Name = "pbEditVals";
            this.pbEditVals.Size = new System.Drawing.Size(26, 28);
            this.pbEditVals.TabIndex = 3;
            this.pbEditVals.UseVisualStyleBackColor = true;
            this.pbEditVals.Click += new System.EventHandler(this.pbEditVals_Click);
            // 
            // pbEdit
            // 
            this.pbEdit.BackgroundImage = global::nmProjSettings.Properties.Resources.settings16_blue;
            this.pbEdit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbEdit.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbEdit.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.pbEdit.FlatAppearance.BorderSize = 0;
            this.pbEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbEdit.Location = new System.Drawing.Point(825, 0);
            this.pbEdit.Name = "pbEdit";
            this.pbEdit.Size = new System.Drawing.Size(26, 28);
            this.pbEdit.TabIndex = 2;
            this.pbEdit.UseVisualStyleBackColor = true;
            this.pbEdit.Click += new System.EventHandler(this.pbEdit_Click);
            // 
            // lblSelected
            // 
            this.lblSelected.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSelected.AutoSize = true;
            this.lblSelected.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSelected.Location = new System.Drawing.Point(415, 4);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(85, 17);
            this.lblSelected.TabIndex = 1;
            this.lblSelected.Text = "Выбранные";
            this.lblSelected.Click += new System.EventHandler(this.lblSelected_Click);
            // 
            // lblAll
            // 
            this.lblAll.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblAll.AutoSize = true;
            this.lblAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblAll.ForeColor = System.Drawing.Color.Blue;
            this.lblAll.Location = new System.Drawing.Point(365, 4);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(32, 17);
            this.lblAll.TabIndex = 0;
            this.lblAll.Text = "Все";
            this.lblAll.Click += new System.EventHandler(this.lblAll_Click);
            // 
            // pnlLeftOffset
            // 
            this.pnlLeftOffset.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlLeftOffset.Location = new System.Drawing.Point(851, 0);
            this.pnlLeftOffset.Name = "pnlLeftOffset";
            this.pnlLeftOffset.Size = new System.Drawing.Size(8, 28);
            this.pnlLeftOffset.TabIndex = 5;
            // 
            // lblPLM
            // 
            this.lblPLM.AutoSize = true;
            this.lblPLM.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPLM.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(115)))), ((int)(((byte)(164)))));
            this.lblPLM.Location = new System.Drawing.Point(195, 2);
            this.lblPLM.Name = "lblPLM";
            this.lblPLM.Size = new System.Drawing.Size(51, 24);
            this.lblPLM.TabIndex = 6;
            this.lblPLM.Text = "PLM";
            // 
            // lblIOSO
            // 
            this.lblIOSO.AutoSize = true;
            this.lblIOSO.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblIOSO.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(115)))), ((int)(((byte)(164)))));
            this.lblIOSO.Location = new System.Drawing.Point(693, 2);
            this.lblIOSO.Name = "lblIOSO";
            this.lblIOSO.Size = new System.Drawing.Size(60, 24);
            this.lblIOSO.TabIndex = 7;
            this.lblIOSO.Text = "IOSO";
            // 
            // pnlButtonsModePlmIosoVals
            // 
            this.pnlButtonsModePlmIosoVals.Controls.Add(this.pbToPlm);
            this.pnlButtonsModePlmIosoVals.Controls.Add(this.pbToFilter);
            this.pnlButtonsModePlmIosoVals.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtonsModePlmIosoVals.Location = new System.Drawing.Point(0, 321);
            this.pnlButtonsModePlmIosoVals.Name = "pnlButtonsModePlmIosoVals";
            this.pnlButtonsModePlmIosoVals.Size = new System.Drawing.Size(859, 45);
            this.pnlButtonsModePlmIosoVals.TabIndex = 54;
            // 
            // pbToPlm
            // 
            this.pbToPlm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbToPlm.BackColor = System.Drawing.SystemColors.Control;
            this.pbToPlm.Image = global::nmProjSettings.Properties.Resources.plm_ret;
            this.pbToPlm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbToPlm.Location = new System.Drawing.Point(677, 7);
            this.pbToPlm.Name = "pbToPlm";
            this.pbToPlm.Size = new System.Drawing.Size(170, 32);
            this.pbToPlm.TabIndex = 1;
            this.pbToPlm.Text = "Передать в PLM";
            this.pbToPlm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbToPlm.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbToPlm.UseVisualStyleBackColor = false;
            this.pbToPlm.Click += new System.EventHandler(this.pbToPlm_Click);
            // 
            // pbToFilter
            // 
            this.pbToFilter.BackColor = System.Drawing.SystemColors.Control;
            this.pbToFilter.Image = global::nmProjSettings.Properties.Resources.plm_to_filter;
            this.pbToFilter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbToFilter.Location = new System.Drawing.Point(13, 7);
            this.pbToFilter.Name = "pbToFilter";
            this.pbToFilter.Size = new System.Drawing.Size(179, 32);
            this.pbToFilter.TabIndex = 0;
            this.pbToFilter.Text = "Передать в фильтр";
            this.pbToFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbToFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbToFilter.UseVisualStyleBackColor = false;
            this.pbToFilter.Click += new System.EventHandler(this.pbToFilter_Click);
            // 
            // pnlCurrentPoint
            // 
            this.pnlCurrentPoint.Controls.Add(this.pbApplyParamValues);
            this.pnlCurrentPoint.Controls.Add(this.lblCurrentPoint);
            this.pnlCurrentPoint.Controls.Add(this.pbCurrentPointShow);
            this.pnlCurrentPoint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCurrentPoint.Location = new System.Drawing.Point(0, 283);
            this.pnlCurrentPoint.Name = "pnlCurrentPoint";
            this.pnlCurrentPoint.Size = new System.Drawing.Size(859, 38);
            this.pnlCurrentPoint.TabIndex = 55;
            // 
            // pbApplyParamValues
            // 
            this.pbApplyParamValues.BackColor = System.Drawing.SystemColors.Control;
            this.pbApplyParamValues.Location = new System.Drawing.Point(13, 3);
            this.pbApplyParamValues.Name = "pbApplyParamValues";
            this.pbApplyParamValues.Size = new System.Drawing.Size(179, 32);
            this.pbApplyParamValues.TabIndex = 5;
            this.pbApplyParamValues.Text = "Передать в проект";
            // 
            // toolTip
            // 
            this.toolTip.SetToolTip(this.pbApplyParamValues, resources.GetString("pbApplyParamValues.ToolTip"));
            // 
            // pbApplyParamValues
            // 
            this.pbApplyParamValues.UseVisualStyleBackColor = false;
            this.pbApplyParamValues.Click += new System.EventHandler(this.pbApplyParamValues_Click);
            // 
            // lblCurrentPoint
            // 
            this.lblCurrentPoint.AutoSize = true;
            this.lblCurrentPoint.Location = new System.Drawing.Point(230, 11);
            this.lblCurrentPoint.Name = "lblCurrentPoint";
            this.lblCurrentPoint.Size = new System.Drawing.Size(285, 17);
            this.lblCurrentPoint.TabIndex = 0;
            this.lblCurrentPoint.Text = "Информация о текущей выбранной точке";
            // 
            // pbCurrentPointShow
            // 
            this.pbCurrentPointShow.BackgroundImage = global::nmProjSettings.Properties.Resources.arrow_bottom_normal;
            this.pbCurrentPointShow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbCurrentPointShow.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCurrentPointShow.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.pbCurrentPointShow.FlatAppearance.BorderSize = 0;
            this.pbCurrentPointShow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbCurrentPointShow.Location = new System.Drawing.Point(198, 9);
            this.pbCurrentPointShow.Name = "pbCurrentPointShow";
            this.pbCurrentPointShow.Size = new System.Drawing.Size(26, 26);
            this.pbCurrentPointShow.TabIndex = 4;
            // 
            // toolTip
            // 
            this.toolTip.SetToolTip(this.pbCurrentPointShow, "Показать выбранную точку в таблице");
            // 
            // pbCurrentPointShow
            // 
            this.pbCurrentPointShow.UseVisualStyleBackColor = true;
            this.pbCurrentPointShow.Visible = false;
            this.pbCurrentPointShow.Click += new System.EventHandler(this.pbCurrentPointShow_Click);
            // 
            // PlmTableDlg
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(859, 411);
            this.Controls.Add(this.plmTable);
            this.Controls.Add(this.pnlCurrentPoint);
            this.Controls.Add(this.pnlButtonsModePlmIosoVals);
            this.Controls.Add(this.pnlTools);
            this.Controls.Add(this.pnlButtonsModePlm);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "PlmTableDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Перечень требований PLM";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlmTableDlg_FormClosing);
            this.Load += new System.EventHandler(this.PlmTableDlg_Load);
            this.pnlButtonsModePlm.ResumeLayout(false);
            this.pnlTools.ResumeLayout(false);
            this.pnlTools.PerformLayout();
            this.pnlButtonsModePlmIosoVals.ResumeLayout(false);
            this.pnlCurrentPoint.ResumeLayout(false);
            this.pnlCurrentPoint.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private PlmTableCtl plmTable;
        private System.Windows.Forms.Panel pnlButtonsModePlm;
        private System.Windows.Forms.Button pbSave;
        private System.Windows.Forms.Button pbReload;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Panel pnlTools;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Label lblAll;
        private System.Windows.Forms.Button pbEdit;
        private System.Windows.Forms.Panel pnlButtonsModePlmIosoVals;
        private System.Windows.Forms.Button pbToPlm;
        private System.Windows.Forms.Button pbToFilter;
        private System.Windows.Forms.Button pbEditVals;
        private System.Windows.Forms.Panel pnlCurrentPoint;
        private System.Windows.Forms.Button pbCurrentPointShow;
        private System.Windows.Forms.Label lblCurrentPoint;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button pbLoad;
        private System.Windows.Forms.Button pbDeletePlm;
        private System.Windows.Forms.Panel pnlLeftOffset;
        private System.Windows.Forms.Button pbApplyParamValues;
        private System.Windows.Forms.Label lblIOSO;
        private System.Windows.Forms.Label lblPLM;
    }
}
