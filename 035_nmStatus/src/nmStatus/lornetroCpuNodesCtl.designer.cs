namespace nmStatus
{
    partial class lornetroCpuNodesCtl
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lornetroCpuNodesCtl));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.picUseSOpt = new System.Windows.Forms.PictureBox();
            this.pbOptimAlgSettings = new System.Windows.Forms.Button();
            this.picWarning = new System.Windows.Forms.PictureBox();
            this.lblOptType = new System.Windows.Forms.Label();
            this.lblCalcMode = new System.Windows.Forms.Label();
            this.lblOptimAlgChoose = new System.Windows.Forms.Label();
            this.lblOptimAlgPM = new System.Windows.Forms.Label();
            this.lblOptimAlgNM = new System.Windows.Forms.Label();
            this.panel30 = new System.Windows.Forms.Panel();
            this.nudProcessesMax = new nmWinControls.lornetroNumberUpDownCtl();
            this.panel29 = new System.Windows.Forms.Panel();
            this.pbCPUSettings = new System.Windows.Forms.Button();
            this.lblCPU = new System.Windows.Forms.Label();
            this.lblOptimModeSwitcher = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUseSOpt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.picUseSOpt);
            this.pnlMain.Controls.Add(this.pbOptimAlgSettings);
            this.pnlMain.Controls.Add(this.picWarning);
            this.pnlMain.Controls.Add(this.lblOptType);
            this.pnlMain.Controls.Add(this.lblCalcMode);
            this.pnlMain.Controls.Add(this.lblOptimAlgChoose);
            this.pnlMain.Controls.Add(this.lblOptimAlgPM);
            this.pnlMain.Controls.Add(this.lblOptimAlgNM);
            this.pnlMain.Controls.Add(this.panel30);
            this.pnlMain.Controls.Add(this.nudProcessesMax);
            this.pnlMain.Controls.Add(this.panel29);
            this.pnlMain.Controls.Add(this.pbCPUSettings);
            this.pnlMain.Controls.Add(this.lblCPU);
            this.pnlMain.Controls.Add(this.lblOptimModeSwitcher);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(2);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(321, 154);
            this.pnlMain.TabIndex = 14;
            // 
            // picUseSOpt
            // 
            this.picUseSOpt.Image = ((System.Drawing.Image)(resources.GetObject("picUseSOpt.Image")));
            this.picUseSOpt.Location = new System.Drawing.Point(19, 93);
            this.picUseSOpt.Name = "picUseSOpt";
            this.picUseSOpt.Size = new System.Drawing.Size(33, 28);
            this.picUseSOpt.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picUseSOpt.TabIndex = 28;
            this.picUseSOpt.TabStop = false;
            this.toolTip.SetToolTip(this.picUseSOpt, "Используется сервер оптимизации");
            this.picUseSOpt.Visible = false;
            // 
            // pbOptimAlgSettings
            // 
            this.pbOptimAlgSettings.BackColor = System.Drawing.SystemColors.Control;
            this.pbOptimAlgSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbOptimAlgSettings.FlatAppearance.BorderSize = 0;
            this.pbOptimAlgSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.pbOptimAlgSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbOptimAlgSettings.Image = ((System.Drawing.Image)(resources.GetObject("pbOptimAlgSettings.Image")));
            this.pbOptimAlgSettings.Location = new System.Drawing.Point(257, -6);
            this.pbOptimAlgSettings.Margin = new System.Windows.Forms.Padding(2);
            this.pbOptimAlgSettings.Name = "pbOptimAlgSettings";
            this.pbOptimAlgSettings.Size = new System.Drawing.Size(26, 26);
            this.pbOptimAlgSettings.TabIndex = 17;
            this.pbOptimAlgSettings.UseVisualStyleBackColor = false;
            this.pbOptimAlgSettings.Click += new System.EventHandler(this.pbOptimAlgSettings_Click);
            // 
            // picWarning
            // 
            this.picWarning.Image = ((System.Drawing.Image)(resources.GetObject("picWarning.Image")));
            this.picWarning.Location = new System.Drawing.Point(114, 93);
            this.picWarning.Name = "picWarning";
            this.picWarning.Size = new System.Drawing.Size(33, 28);
            this.picWarning.TabIndex = 27;
            this.picWarning.TabStop = false;
            this.toolTip.SetToolTip(this.picWarning, "Задаваемое количество процессов превышает настроенное ограничение");
            // 
            // lblOptType
            // 
            this.lblOptType.AutoSize = true;
            this.lblOptType.Location = new System.Drawing.Point(185, -1);
            this.lblOptType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOptType.Name = "lblOptType";
            this.lblOptType.Size = new System.Drawing.Size(100, 17);
            this.lblOptType.TabIndex = 26;
            this.lblOptType.Text = "Опт.Алгоритм";
            this.lblOptType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCalcMode
            // 
            this.lblCalcMode.AutoSize = true;
            this.lblCalcMode.Location = new System.Drawing.Point(135, 19);
            this.lblCalcMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCalcMode.Name = "lblCalcMode";
            this.lblCalcMode.Size = new System.Drawing.Size(59, 17);
            this.lblCalcMode.TabIndex = 25;
            this.lblCalcMode.Text = "Расчет:";
            this.lblCalcMode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblOptimAlgChoose
            // 
            this.lblOptimAlgChoose.AutoSize = true;
            this.lblOptimAlgChoose.Location = new System.Drawing.Point(16, -1);
            this.lblOptimAlgChoose.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOptimAlgChoose.Name = "lblOptimAlgChoose";
            this.lblOptimAlgChoose.Size = new System.Drawing.Size(65, 17);
            this.lblOptimAlgChoose.TabIndex = 16;
            this.lblOptimAlgChoose.Text = "Алг. опт:";
            this.lblOptimAlgChoose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOptimAlgPM
            // 
            this.lblOptimAlgPM.Location = new System.Drawing.Point(182, 39);
            this.lblOptimAlgPM.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOptimAlgPM.Name = "lblOptimAlgPM";
            this.lblOptimAlgPM.Size = new System.Drawing.Size(102, 17);
            this.lblOptimAlgPM.TabIndex = 15;
            this.lblOptimAlgPM.Text = "паралл.";
            this.lblOptimAlgPM.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolTip.SetToolTip(this.lblOptimAlgPM, "Параллельный режим расчета");
            // 
            // lblOptimAlgNM
            // 
            this.lblOptimAlgNM.Location = new System.Drawing.Point(28, 40);
            this.lblOptimAlgNM.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOptimAlgNM.Name = "lblOptimAlgNM";
            this.lblOptimAlgNM.Size = new System.Drawing.Size(102, 17);
            this.lblOptimAlgNM.TabIndex = 14;
            this.lblOptimAlgNM.Text = "послед.";
            this.lblOptimAlgNM.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolTip.SetToolTip(this.lblOptimAlgNM, "Последовательный режим расчета");
            // 
            // panel30
            // 
            this.panel30.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel30.ForeColor = System.Drawing.Color.Gray;
            this.panel30.Location = new System.Drawing.Point(16, 62);
            this.panel30.Margin = new System.Windows.Forms.Padding(2);
            this.panel30.Name = "panel30";
            this.panel30.Size = new System.Drawing.Size(265, 2);
            this.panel30.TabIndex = 13;
            // 
            // nudProcessesMax
            // 
            this.nudProcessesMax.BackColor = System.Drawing.Color.White;
            this.nudProcessesMax.Location = new System.Drawing.Point(194, 68);
            this.nudProcessesMax.Margin = new System.Windows.Forms.Padding(2);
            this.nudProcessesMax.Maximum = 100;
            this.nudProcessesMax.Minimum = 0;
            this.nudProcessesMax.Name = "nudProcessesMax";
            this.nudProcessesMax.Size = new System.Drawing.Size(87, 18);
            this.nudProcessesMax.TabIndex = 12;
            this.nudProcessesMax.Value = 0;
            this.nudProcessesMax.ValueChanged += new System.EventHandler(this.nudProcessesMax_ValueChanged);
            // 
            // panel29
            // 
            this.panel29.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel29.ForeColor = System.Drawing.Color.Gray;
            this.panel29.Location = new System.Drawing.Point(7, 11);
            this.panel29.Margin = new System.Windows.Forms.Padding(2);
            this.panel29.Name = "panel29";
            this.panel29.Size = new System.Drawing.Size(2, 105);
            this.panel29.TabIndex = 6;
            // 
            // pbCPUSettings
            // 
            this.pbCPUSettings.Image = ((System.Drawing.Image)(resources.GetObject("pbCPUSettings.Image")));
            this.pbCPUSettings.Location = new System.Drawing.Point(152, 91);
            this.pbCPUSettings.Margin = new System.Windows.Forms.Padding(2);
            this.pbCPUSettings.Name = "pbCPUSettings";
            this.pbCPUSettings.Size = new System.Drawing.Size(129, 28);
            this.pbCPUSettings.TabIndex = 11;
            this.pbCPUSettings.Text = "Настройка ...";
            this.pbCPUSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pbCPUSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCPUSettings.UseVisualStyleBackColor = true;
            this.pbCPUSettings.Click += new System.EventHandler(this.pbCPUSettings_Click);
            // 
            // lblCPU
            // 
            this.lblCPU.Location = new System.Drawing.Point(14, 68);
            this.lblCPU.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCPU.Name = "lblCPU";
            this.lblCPU.Size = new System.Drawing.Size(171, 17);
            this.lblCPU.TabIndex = 7;
            this.lblCPU.Text = "Паралельные процессы:";
            this.lblCPU.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblOptimModeSwitcher
            // 
            this.lblOptimModeSwitcher.BackColor = System.Drawing.Color.Transparent;
            this.lblOptimModeSwitcher.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOptimModeSwitcher.Image = ((System.Drawing.Image)(resources.GetObject("lblOptimModeSwitcher.Image")));
            this.lblOptimModeSwitcher.Location = new System.Drawing.Point(135, 37);
            this.lblOptimModeSwitcher.Name = "lblOptimModeSwitcher";
            this.lblOptimModeSwitcher.Size = new System.Drawing.Size(61, 20);
            this.lblOptimModeSwitcher.TabIndex = 24;
            this.lblOptimModeSwitcher.Click += new System.EventHandler(this.lblOptimModeSwitcher_Click);
            // 
            // lornetroCpuNodesCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlMain);
            this.Name = "lornetroCpuNodesCtl";
            this.Size = new System.Drawing.Size(321, 154);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUseSOpt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button pbOptimAlgSettings;
        private System.Windows.Forms.PictureBox picWarning;
        private System.Windows.Forms.Label lblOptType;
        private System.Windows.Forms.Label lblCalcMode;
        private System.Windows.Forms.Label lblOptimAlgChoose;
        private System.Windows.Forms.Label lblOptimAlgPM;
        private System.Windows.Forms.Label lblOptimAlgNM;
        private System.Windows.Forms.Panel panel30;
        private nmWinControls.lornetroNumberUpDownCtl nudProcessesMax;
        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.Button pbCPUSettings;
        private System.Windows.Forms.Label lblCPU;
        private System.Windows.Forms.Label lblOptimModeSwitcher;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox picUseSOpt;
    }
}
