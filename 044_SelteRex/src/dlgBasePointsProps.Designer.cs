namespace SelteRex
{
    partial class dlgBasePointsProps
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            lornetroChartCtl.PointProperties properties1 = new lornetroChartCtl.PointProperties();
            lornetroChartCtl.PointProperties properties2 = new lornetroChartCtl.PointProperties();
            lornetroChartCtl.PointProperties properties3 = new lornetroChartCtl.PointProperties();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgBasePointsProps));
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.pageGeneral = new System.Windows.Forms.TabPage();
            this.cppGeneral = new iosoChartPointPropsCtl();
            this.pageSelected = new System.Windows.Forms.TabPage();
            this.cppSelected = new iosoChartPointPropsCtl();
            this.pagePareto = new System.Windows.Forms.TabPage();
            this.cppPareto = new iosoChartPointPropsCtl();
            this.tabMain.SuspendLayout();
            this.pageGeneral.SuspendLayout();
            this.pageSelected.SuspendLayout();
            this.pagePareto.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(315, 224);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(100, 28);
            this.pbCancel.TabIndex = 73;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(207, 224);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(100, 28);
            this.pbOk.TabIndex = 72;
            this.pbOk.Text = "OK";
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.pageGeneral);
            this.tabMain.Controls.Add(this.pageSelected);
            this.tabMain.Controls.Add(this.pagePareto);
            this.tabMain.Location = new System.Drawing.Point(6, 6);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(404, 205);
            this.tabMain.TabIndex = 74;
            // 
            // pageGeneral
            // 
            this.pageGeneral.Controls.Add(this.cppGeneral);
            this.pageGeneral.Location = new System.Drawing.Point(4, 25);
            this.pageGeneral.Name = "pageGeneral";
            this.pageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.pageGeneral.Size = new System.Drawing.Size(396, 176);
            this.pageGeneral.TabIndex = 0;
            this.pageGeneral.Text = "Обычные";
            this.pageGeneral.UseVisualStyleBackColor = true;
            // 
            // cppGeneral
            // 
            this.cppGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cppGeneral.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cppGeneral.Location = new System.Drawing.Point(6, 6);
            this.cppGeneral.Name = "cppGeneral";
            this.cppGeneral.PointBorderColor = System.Drawing.Color.Transparent;
            this.cppGeneral.PointBorderWidth = 0;
            this.cppGeneral.PointColor = System.Drawing.Color.Transparent;
            this.cppGeneral.PointSize = 0;
            this.cppGeneral.PointStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
            this.cppGeneral.Properties = properties1;
            this.cppGeneral.Size = new System.Drawing.Size(384, 164);
            this.cppGeneral.TabIndex = 1;
            // 
            // pageSelected
            // 
            this.pageSelected.Controls.Add(this.cppSelected);
            this.pageSelected.Location = new System.Drawing.Point(4, 25);
            this.pageSelected.Name = "pageSelected";
            this.pageSelected.Padding = new System.Windows.Forms.Padding(3);
            this.pageSelected.Size = new System.Drawing.Size(396, 176);
            this.pageSelected.TabIndex = 1;
            this.pageSelected.Text = "Выделенная";
            this.pageSelected.UseVisualStyleBackColor = true;
            // 
            // cppSelected
            // 
            this.cppSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cppSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cppSelected.Location = new System.Drawing.Point(6, 6);
            this.cppSelected.Name = "cppSelected";
            this.cppSelected.PointBorderColor = System.Drawing.Color.Transparent;
            this.cppSelected.PointBorderWidth = 0;
            this.cppSelected.PointColor = System.Drawing.Color.Transparent;
            this.cppSelected.PointSize = 0;
            this.cppSelected.PointStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
            this.cppSelected.Properties = properties2;
            this.cppSelected.Size = new System.Drawing.Size(370, 164);
            this.cppSelected.TabIndex = 2;
            // 
            // pagePareto
            // 
            this.pagePareto.Controls.Add(this.cppPareto);
            this.pagePareto.Location = new System.Drawing.Point(4, 25);
            this.pagePareto.Name = "pagePareto";
            this.pagePareto.Size = new System.Drawing.Size(396, 176);
            this.pagePareto.TabIndex = 2;
            this.pagePareto.Text = "Pareto";
            this.pagePareto.UseVisualStyleBackColor = true;
            // 
            // cppPareto
            // 
            this.cppPareto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cppPareto.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cppPareto.Location = new System.Drawing.Point(6, 6);
            this.cppPareto.Name = "cppPareto";
            this.cppPareto.PointBorderColor = System.Drawing.Color.Transparent;
            this.cppPareto.PointBorderWidth = 0;
            this.cppPareto.PointColor = System.Drawing.Color.Transparent;
            this.cppPareto.PointSize = 0;
            this.cppPareto.PointStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
            this.cppPareto.Properties = properties3;
            this.cppPareto.Size = new System.Drawing.Size(370, 164);
            this.cppPareto.TabIndex = 3;
            // 
            // dlgBasePointsProps
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(428, 265);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 300);
            this.Name = "dlgBasePointsProps";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Свойства базовых точек";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgLineProps_FormClosing);
            this.Shown += new System.EventHandler(this.dlgLineProps_Shown);
            this.tabMain.ResumeLayout(false);
            this.pageGeneral.ResumeLayout(false);
            this.pageSelected.ResumeLayout(false);
            this.pagePareto.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage pageGeneral;
        private System.Windows.Forms.TabPage pageSelected;
        private iosoChartPointPropsCtl cppGeneral;
        private iosoChartPointPropsCtl cppSelected;
        private System.Windows.Forms.TabPage pagePareto;
        private iosoChartPointPropsCtl cppPareto;
    }
}
