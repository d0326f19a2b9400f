namespace SIGMAlicServer
{
    partial class LicStatGraphCtl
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
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel1 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel2 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel3 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel4 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel5 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.CustomLabel customLabel6 = new System.Windows.Forms.DataVisualization.Charting.CustomLabel();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint1 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(2D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint2 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(3D, 3D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint3 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(6D, 2D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint4 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(6D, 2D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint5 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(8D, 2D);
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.pbMoveDataRight = new System.Windows.Forms.Button();
            this.pbMoveDataLeft = new System.Windows.Forms.Button();
            this.dtpLeft = new System.Windows.Forms.DateTimePicker();
            this.dtpRight = new System.Windows.Forms.DateTimePicker();
            this.cmbPeriod = new System.Windows.Forms.ComboBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.cmbLicTypes = new System.Windows.Forms.ComboBox();
            this.cmbUsers = new System.Windows.Forms.ComboBox();
            this.rbLicUserUsage = new System.Windows.Forms.RadioButton();
            this.rbLicTypeUsage = new System.Windows.Forms.RadioButton();
            this.rbLicTotalUsage = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.pnlSettings.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart
            // 
            chartArea1.AxisX.LabelAutoFitMaxFontSize = 8;
            chartArea1.AxisX.LabelAutoFitMinFontSize = 8;
            chartArea1.AxisX.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisX.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisX.Maximum = 20D;
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.AxisX.Title = "Period";
            chartArea1.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            chartArea1.AxisX.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisX2.LabelAutoFitMaxFontSize = 8;
            chartArea1.AxisX2.LabelAutoFitMinFontSize = 8;
            chartArea1.AxisX2.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            customLabel1.Text = "1";
            customLabel1.ToPosition = 2D;
            customLabel2.FromPosition = 1D;
            customLabel2.Text = "2";
            customLabel2.ToPosition = 3D;
            customLabel3.FromPosition = 2D;
            customLabel3.Text = "3";
            customLabel3.ToPosition = 4D;
            chartArea1.AxisY.CustomLabels.Add(customLabel1);
            chartArea1.AxisY.CustomLabels.Add(customLabel2);
            chartArea1.AxisY.CustomLabels.Add(customLabel3);
            chartArea1.AxisY.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.True;
            chartArea1.AxisY.Interval = 1D;
            chartArea1.AxisY.LabelAutoFitMaxFontSize = 8;
            chartArea1.AxisY.LabelAutoFitMinFontSize = 8;
            chartArea1.AxisY.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisY.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY.Maximum = 5D;
            chartArea1.AxisY.Minimum = 0D;
            chartArea1.AxisY.Title = "Licenses, pcs.";
            chartArea1.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            chartArea1.AxisY.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            customLabel4.Text = "0%";
            customLabel4.ToPosition = 2D;
            customLabel5.FromPosition = 1D;
            customLabel5.Text = "10%";
            customLabel5.ToPosition = 3D;
            customLabel6.FromPosition = 2D;
            customLabel6.Text = "5%";
            customLabel6.ToPosition = 4D;
            chartArea1.AxisY2.CustomLabels.Add(customLabel4);
            chartArea1.AxisY2.CustomLabels.Add(customLabel5);
            chartArea1.AxisY2.CustomLabels.Add(customLabel6);
            chartArea1.AxisY2.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.True;
            chartArea1.AxisY2.Interval = 1D;
            chartArea1.AxisY2.LabelAutoFitMaxFontSize = 8;
            chartArea1.AxisY2.LabelAutoFitMinFontSize = 8;
            chartArea1.AxisY2.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisY2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisY2.MajorGrid.LineColor = System.Drawing.Color.Silver;
            chartArea1.AxisY2.MajorTickMark.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisY2.Maximum = 5D;
            chartArea1.AxisY2.Minimum = 0D;
            chartArea1.AxisY2.MinorGrid.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.AxisY2.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            chartArea1.BorderColor = System.Drawing.Color.DarkOrange;
            chartArea1.Name = "ChartArea1";
            this.chart.ChartAreas.Add(chartArea1);
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chart.Legends.Add(legend1);
            this.chart.Location = new System.Drawing.Point(0, 78);
            this.chart.Name = "chart";
            series1.BackSecondaryColor = System.Drawing.Color.Transparent;
            series1.BorderColor = System.Drawing.Color.Transparent;
            series1.BorderWidth = 10;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StepLine;
            series1.Color = System.Drawing.Color.SteelBlue;
            series1.LabelBackColor = System.Drawing.Color.Red;
            series1.LabelBorderColor = System.Drawing.Color.SteelBlue;
            series1.LabelBorderWidth = 2;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            dataPoint1.LabelBackColor = System.Drawing.Color.Red;
            dataPoint1.LabelBorderColor = System.Drawing.Color.Fuchsia;
            dataPoint2.LabelBackColor = System.Drawing.Color.Red;
            dataPoint2.LabelBorderColor = System.Drawing.Color.Fuchsia;
            dataPoint3.Color = System.Drawing.Color.Transparent;
            dataPoint3.LabelBackColor = System.Drawing.Color.Red;
            dataPoint3.LabelBorderColor = System.Drawing.Color.Fuchsia;
            dataPoint4.LabelBackColor = System.Drawing.Color.Red;
            dataPoint4.LabelBorderColor = System.Drawing.Color.Fuchsia;
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series1.Points.Add(dataPoint3);
            series1.Points.Add(dataPoint4);
            series1.Points.Add(dataPoint5);
            this.chart.Series.Add(series1);
            this.chart.Size = new System.Drawing.Size(862, 385);
            this.chart.TabIndex = 0;
            // 
            // pnlSettings
            // 
            this.pnlSettings.BackColor = System.Drawing.Color.White;
            this.pnlSettings.Controls.Add(this.pbMoveDataRight);
            this.pnlSettings.Controls.Add(this.pbMoveDataLeft);
            this.pnlSettings.Controls.Add(this.dtpLeft);
            this.pnlSettings.Controls.Add(this.dtpRight);
            this.pnlSettings.Controls.Add(this.cmbPeriod);
            this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSettings.Location = new System.Drawing.Point(0, 463);
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new System.Drawing.Size(862, 34);
            this.pnlSettings.TabIndex = 1;
            // 
            // pbMoveDataRight
            // 
            this.pbMoveDataRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbMoveDataRight.BackColor = System.Drawing.Color.White;
            this.pbMoveDataRight.FlatAppearance.BorderSize = 0;
            this.pbMoveDataRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbMoveDataRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbMoveDataRight.Location = new System.Drawing.Point(495, 4);
            this.pbMoveDataRight.Margin = new System.Windows.Forms.Padding(4);
            this.pbMoveDataRight.Name = "pbMoveDataRight";
            this.pbMoveDataRight.Size = new System.Drawing.Size(24, 24);
            this.pbMoveDataRight.TabIndex = 13;
            this.pbMoveDataRight.Text = ">";
            this.pbMoveDataRight.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pbMoveDataRight.UseVisualStyleBackColor = false;
            this.pbMoveDataRight.Click += new System.EventHandler(this.pbMoveDataRight_Click);
            // 
            // pbMoveDataLeft
            // 
            this.pbMoveDataLeft.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbMoveDataLeft.BackColor = System.Drawing.Color.White;
            this.pbMoveDataLeft.FlatAppearance.BorderSize = 0;
            this.pbMoveDataLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbMoveDataLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbMoveDataLeft.Location = new System.Drawing.Point(350, 4);
            this.pbMoveDataLeft.Margin = new System.Windows.Forms.Padding(4);
            this.pbMoveDataLeft.Name = "pbMoveDataLeft";
            this.pbMoveDataLeft.Size = new System.Drawing.Size(24, 24);
            this.pbMoveDataLeft.TabIndex = 12;
            this.pbMoveDataLeft.Text = "<";
            this.pbMoveDataLeft.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pbMoveDataLeft.UseVisualStyleBackColor = false;
            this.pbMoveDataLeft.Click += new System.EventHandler(this.pbMoveDataLeft_Click);
            // 
            // dtpLeft
            // 
            this.dtpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dtpLeft.CalendarForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dtpLeft.CalendarTitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dtpLeft.Enabled = false;
            this.dtpLeft.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpLeft.Location = new System.Drawing.Point(90, 5);
            this.dtpLeft.Name = "dtpLeft";
            this.dtpLeft.Size = new System.Drawing.Size(95, 22);
            this.dtpLeft.TabIndex = 2;
            this.dtpLeft.ValueChanged += new System.EventHandler(this.dtpLeft_ValueChanged);
            // 
            // dtpRight
            // 
            this.dtpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpRight.CalendarForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dtpRight.CalendarTitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dtpRight.Enabled = false;
            this.dtpRight.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpRight.Location = new System.Drawing.Point(670, 5);
            this.dtpRight.Name = "dtpRight";
            this.dtpRight.Size = new System.Drawing.Size(95, 22);
            this.dtpRight.TabIndex = 1;
            this.dtpRight.ValueChanged += new System.EventHandler(this.dtpRight_ValueChanged);
            // 
            // cmbPeriod
            // 
            this.cmbPeriod.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cmbPeriod.BackColor = System.Drawing.Color.White;
            this.cmbPeriod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cmbPeriod.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cmbPeriod.FormattingEnabled = true;
            this.cmbPeriod.IntegralHeight = false;
            this.cmbPeriod.ItemHeight = 17;
            this.cmbPeriod.Items.AddRange(new object[] {
            "Days",
            "Week",
            "Month",
            "Year"});
            this.cmbPeriod.Location = new System.Drawing.Point(374, 5);
            this.cmbPeriod.Name = "cmbPeriod";
            this.cmbPeriod.Size = new System.Drawing.Size(121, 23);
            this.cmbPeriod.TabIndex = 0;
            this.cmbPeriod.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmb_DrawItem);
            this.cmbPeriod.SelectedIndexChanged += new System.EventHandler(this.cmbPeriod_SelectedIndexChanged);
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.White;
            this.pnlTop.Controls.Add(this.cmbLicTypes);
            this.pnlTop.Controls.Add(this.cmbUsers);
            this.pnlTop.Controls.Add(this.rbLicUserUsage);
            this.pnlTop.Controls.Add(this.rbLicTypeUsage);
            this.pnlTop.Controls.Add(this.rbLicTotalUsage);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(862, 78);
            this.pnlTop.TabIndex = 2;
            // 
            // cmbLicTypes
            // 
            this.cmbLicTypes.BackColor = System.Drawing.Color.White;
            this.cmbLicTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbLicTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLicTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cmbLicTypes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cmbLicTypes.FormattingEnabled = true;
            this.cmbLicTypes.IntegralHeight = false;
            this.cmbLicTypes.ItemHeight = 17;
            this.cmbLicTypes.Items.AddRange(new object[] {
            "[All licenses]"});
            this.cmbLicTypes.Location = new System.Drawing.Point(291, 25);
            this.cmbLicTypes.Name = "cmbLicTypes";
            this.cmbLicTypes.Size = new System.Drawing.Size(194, 23);
            this.cmbLicTypes.TabIndex = 4;
            this.cmbLicTypes.Visible = false;
            this.cmbLicTypes.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmb_DrawItem);
            this.cmbLicTypes.SelectedIndexChanged += new System.EventHandler(this.cmbLicTypes_SelectedIndexChanged);
            // 
            // cmbUsers
            // 
            this.cmbUsers.BackColor = System.Drawing.Color.White;
            this.cmbUsers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cmbUsers.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cmbUsers.FormattingEnabled = true;
            this.cmbUsers.IntegralHeight = false;
            this.cmbUsers.ItemHeight = 17;
            this.cmbUsers.Items.AddRange(new object[] {
            "[All users]"});
            this.cmbUsers.Location = new System.Drawing.Point(291, 48);
            this.cmbUsers.Name = "cmbUsers";
            this.cmbUsers.Size = new System.Drawing.Size(194, 23);
            this.cmbUsers.TabIndex = 3;
            this.cmbUsers.Visible = false;
            this.cmbUsers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmb_DrawItem);
            this.cmbUsers.SelectedIndexChanged += new System.EventHandler(this.cmbUsers_SelectedIndexChanged);
            // 
            // rbLicUserUsage
            // 
            this.rbLicUserUsage.AutoSize = true;
            this.rbLicUserUsage.Location = new System.Drawing.Point(142, 48);
            this.rbLicUserUsage.Name = "rbLicUserUsage";
            this.rbLicUserUsage.Size = new System.Drawing.Size(66, 21);
            this.rbLicUserUsage.TabIndex = 2;
            this.rbLicUserUsage.Text = "Users";
            this.rbLicUserUsage.UseVisualStyleBackColor = true;
            this.rbLicUserUsage.CheckedChanged += new System.EventHandler(this.rbLicUserUsage_CheckedChanged);
            // 
            // rbLicTypeUsage
            // 
            this.rbLicTypeUsage.AutoSize = true;
            this.rbLicTypeUsage.Location = new System.Drawing.Point(142, 26);
            this.rbLicTypeUsage.Name = "rbLicTypeUsage";
            this.rbLicTypeUsage.Size = new System.Drawing.Size(143, 21);
            this.rbLicTypeUsage.TabIndex = 1;
            this.rbLicTypeUsage.Text = "Types of licenses ";
            this.rbLicTypeUsage.UseVisualStyleBackColor = true;
            this.rbLicTypeUsage.CheckedChanged += new System.EventHandler(this.rbLicTypeUsage_CheckedChanged);
            // 
            // rbLicTotalUsage
            // 
            this.rbLicTotalUsage.AutoSize = true;
            this.rbLicTotalUsage.Checked = true;
            this.rbLicTotalUsage.Location = new System.Drawing.Point(142, 3);
            this.rbLicTotalUsage.Name = "rbLicTotalUsage";
            this.rbLicTotalUsage.Size = new System.Drawing.Size(184, 21);
            this.rbLicTotalUsage.TabIndex = 0;
            this.rbLicTotalUsage.TabStop = true;
            this.rbLicTotalUsage.Text = "Total number of licenses";
            this.rbLicTotalUsage.UseVisualStyleBackColor = true;
            this.rbLicTotalUsage.CheckedChanged += new System.EventHandler(this.rbLicTotalUsage_CheckedChanged);
            // 
            // LicStatGraphCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chart);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlSettings);
            this.Name = "LicStatGraphCtl";
            this.Size = new System.Drawing.Size(862, 497);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.pnlSettings.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private System.Windows.Forms.Panel pnlSettings;
        private System.Windows.Forms.ComboBox cmbPeriod;
        private System.Windows.Forms.DateTimePicker dtpLeft;
        private System.Windows.Forms.DateTimePicker dtpRight;
        private System.Windows.Forms.Button pbMoveDataRight;
        private System.Windows.Forms.Button pbMoveDataLeft;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.RadioButton rbLicUserUsage;
        private System.Windows.Forms.RadioButton rbLicTypeUsage;
        private System.Windows.Forms.RadioButton rbLicTotalUsage;
        private System.Windows.Forms.ComboBox cmbUsers;
        private System.Windows.Forms.ComboBox cmbLicTypes;
    }
}
