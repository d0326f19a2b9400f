namespace SelteRex
{
    partial class lornetroResearchExtremaCtl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.gbMinMax = new System.Windows.Forms.GroupBox();
            this.nudMax = new System.Windows.Forms.NumericUpDown();
            this.nudMin = new System.Windows.Forms.NumericUpDown();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblMin = new System.Windows.Forms.Label();
            this.lblCalcCountCaption = new System.Windows.Forms.Label();
            this.lblCalcCountValue = new System.Windows.Forms.Label();
            this.nudStepCountAllSet = new System.Windows.Forms.NumericUpDown();
            this.lblStepCountAllSet = new System.Windows.Forms.Label();
            this.pbStepCountAllSet = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.nudNeedDetailMaxLevel = new System.Windows.Forms.NumericUpDown();
            this.cbxUseBorderPoints = new System.Windows.Forms.CheckBox();
            this.cbxDataSource = new System.Windows.Forms.ComboBox();
            this.lblCalcTimeValue = new System.Windows.Forms.Label();
            this.lblCalcTimeCaption = new System.Windows.Forms.Label();
            this.cbxNoCash = new System.Windows.Forms.CheckBox();
            this.colConstVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStepsAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIsVariable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgMain = new nmWinControls.lornetroDataGridView();
            this.cbxParallel = new System.Windows.Forms.CheckBox();
            this.cbxNeedDetail = new System.Windows.Forms.CheckBox();
            this.lblNeedDetailMaxLevel = new System.Windows.Forms.Label();
            this.dfNeedDetailPrecision = new System.Windows.Forms.TextBox();
            this.gbMinMax.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStepCountAllSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNeedDetailMaxLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).BeginInit();
            this.SuspendLayout();
            // 
            // gbMinMax
            // 
            this.gbMinMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMinMax.Controls.Add(this.nudMax);
            this.gbMinMax.Controls.Add(this.nudMin);
            this.gbMinMax.Controls.Add(this.lblMax);
            this.gbMinMax.Controls.Add(this.lblMin);
            this.gbMinMax.Location = new System.Drawing.Point(489, 189);
            this.gbMinMax.Name = "gbMinMax";
            this.gbMinMax.Size = new System.Drawing.Size(230, 89);
            this.gbMinMax.TabIndex = 6;
            this.gbMinMax.TabStop = false;
            this.gbMinMax.Text = "Максимальное кол-во:";
            // 
            // nudMax
            // 
            this.nudMax.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudMax.Location = new System.Drawing.Point(153, 52);
            this.nudMax.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMax.Name = "nudMax";
            this.nudMax.Size = new System.Drawing.Size(71, 22);
            this.nudMax.TabIndex = 3;
            this.nudMax.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // nudMin
            // 
            this.nudMin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudMin.Location = new System.Drawing.Point(153, 26);
            this.nudMin.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudMin.Name = "nudMin";
            this.nudMin.Size = new System.Drawing.Size(71, 22);
            this.nudMin.TabIndex = 2;
            this.nudMin.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new System.Drawing.Point(17, 54);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(100, 17);
            this.lblMax.TabIndex = 1;
            this.lblMax.Text = "- максимумов:";
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Location = new System.Drawing.Point(17, 28);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(94, 17);
            this.lblMin.TabIndex = 0;
            this.lblMin.Text = "- минимумов:";
            // 
            // lblCalcCountCaption
            // 
            this.lblCalcCountCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalcCountCaption.AutoSize = true;
            this.lblCalcCountCaption.Location = new System.Drawing.Point(486, 288);
            this.lblCalcCountCaption.Name = "lblCalcCountCaption";
            this.lblCalcCountCaption.Size = new System.Drawing.Size(122, 17);
            this.lblCalcCountCaption.TabIndex = 7;
            this.lblCalcCountCaption.Text = "Кол-во расчетов:";
            // 
            // lblCalcCountValue
            // 
            this.lblCalcCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalcCountValue.AutoSize = true;
            this.lblCalcCountValue.Location = new System.Drawing.Point(620, 289);
            this.lblCalcCountValue.Name = "lblCalcCountValue";
            this.lblCalcCountValue.Size = new System.Drawing.Size(16, 17);
            this.lblCalcCountValue.TabIndex = 8;
            this.lblCalcCountValue.Text = "0";
            // 
            // nudStepCountAllSet
            // 
            this.nudStepCountAllSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nudStepCountAllSet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudStepCountAllSet.Location = new System.Drawing.Point(280, 315);
            this.nudStepCountAllSet.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudStepCountAllSet.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudStepCountAllSet.Name = "nudStepCountAllSet";
            this.nudStepCountAllSet.Size = new System.Drawing.Size(71, 22);
            this.nudStepCountAllSet.TabIndex = 10;
            this.nudStepCountAllSet.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblStepCountAllSet
            // 
            this.lblStepCountAllSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblStepCountAllSet.AutoSize = true;
            this.lblStepCountAllSet.Location = new System.Drawing.Point(0, 318);
            this.lblStepCountAllSet.Name = "lblStepCountAllSet";
            this.lblStepCountAllSet.Size = new System.Drawing.Size(211, 17);
            this.lblStepCountAllSet.TabIndex = 9;
            this.lblStepCountAllSet.Text = "Кол-во шагов для параметров:";
            // 
            // pbStepCountAllSet
            // 
            this.pbStepCountAllSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbStepCountAllSet.Location = new System.Drawing.Point(357, 314);
            this.pbStepCountAllSet.Name = "pbStepCountAllSet";
            this.pbStepCountAllSet.Size = new System.Drawing.Size(89, 24);
            this.pbStepCountAllSet.TabIndex = 11;
            this.pbStepCountAllSet.Text = "Задать";
            this.pbStepCountAllSet.UseVisualStyleBackColor = true;
            this.pbStepCountAllSet.Click += new System.EventHandler(this.pbStepCountAllSet_Click);
            // 
            // nudNeedDetailMaxLevel
            // 
            this.nudNeedDetailMaxLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nudNeedDetailMaxLevel.Enabled = false;
            this.nudNeedDetailMaxLevel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudNeedDetailMaxLevel.Location = new System.Drawing.Point(357, 265);
            this.nudNeedDetailMaxLevel.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudNeedDetailMaxLevel.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNeedDetailMaxLevel.Name = "nudNeedDetailMaxLevel";
            this.nudNeedDetailMaxLevel.Size = new System.Drawing.Size(40, 22);
            this.nudNeedDetailMaxLevel.TabIndex = 19;
            this.toolTip.SetToolTip(this.nudNeedDetailMaxLevel, "Максимальное кол-во погружений в рекурсию");
            this.nudNeedDetailMaxLevel.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudNeedDetailMaxLevel.ValueChanged += new System.EventHandler(this.nudNeedDetailMaxLevel_ValueChanged);
            // 
            // cbxUseBorderPoints
            // 
            this.cbxUseBorderPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxUseBorderPoints.AutoSize = true;
            this.cbxUseBorderPoints.Checked = true;
            this.cbxUseBorderPoints.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUseBorderPoints.Location = new System.Drawing.Point(3, 213);
            this.cbxUseBorderPoints.Name = "cbxUseBorderPoints";
            this.cbxUseBorderPoints.Size = new System.Drawing.Size(450, 21);
            this.cbxUseBorderPoints.TabIndex = 12;
            this.cbxUseBorderPoints.Text = "Добавлять в результаты начальную и конечную точку графика";
            this.cbxUseBorderPoints.UseVisualStyleBackColor = true;
            // 
            // cbxDataSource
            // 
            this.cbxDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataSource.FormattingEnabled = true;
            this.cbxDataSource.Location = new System.Drawing.Point(3, 183);
            this.cbxDataSource.Name = "cbxDataSource";
            this.cbxDataSource.Size = new System.Drawing.Size(467, 24);
            this.cbxDataSource.TabIndex = 13;
            this.cbxDataSource.SelectedIndexChanged += new System.EventHandler(this.cbxDataSource_SelectedIndexChanged);
            // 
            // lblCalcTimeValue
            // 
            this.lblCalcTimeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalcTimeValue.AutoSize = true;
            this.lblCalcTimeValue.Location = new System.Drawing.Point(620, 315);
            this.lblCalcTimeValue.Name = "lblCalcTimeValue";
            this.lblCalcTimeValue.Size = new System.Drawing.Size(28, 17);
            this.lblCalcTimeValue.TabIndex = 15;
            this.lblCalcTimeValue.Text = "≈ 0";
            // 
            // lblCalcTimeCaption
            // 
            this.lblCalcTimeCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalcTimeCaption.AutoSize = true;
            this.lblCalcTimeCaption.Location = new System.Drawing.Point(486, 314);
            this.lblCalcTimeCaption.Name = "lblCalcTimeCaption";
            this.lblCalcTimeCaption.Size = new System.Drawing.Size(112, 17);
            this.lblCalcTimeCaption.TabIndex = 14;
            this.lblCalcTimeCaption.Text = "Время расчета:";
            // 
            // cbxNoCash
            // 
            this.cbxNoCash.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxNoCash.AutoSize = true;
            this.cbxNoCash.Location = new System.Drawing.Point(3, 289);
            this.cbxNoCash.Name = "cbxNoCash";
            this.cbxNoCash.Size = new System.Drawing.Size(266, 21);
            this.cbxNoCash.TabIndex = 16;
            this.cbxNoCash.Text = "Экономить память (расчет дольше)";
            this.cbxNoCash.UseVisualStyleBackColor = true;
            this.cbxNoCash.Visible = false;
            this.cbxNoCash.CheckedChanged += new System.EventHandler(this.cbxNoCash_CheckedChanged);
            // 
            // colConstVal
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle1.Format = "0.#################";
            this.colConstVal.DefaultCellStyle = dataGridViewCellStyle1;
            this.colConstVal.HeaderText = "Константа";
            this.colConstVal.Name = "colConstVal";
            this.colConstVal.Width = 80;
            // 
            // colStepsAmount
            // 
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle2.Format = "0.#################";
            this.colStepsAmount.DefaultCellStyle = dataGridViewCellStyle2;
            this.colStepsAmount.HeaderText = "Кол-во шагов";
            this.colStepsAmount.Name = "colStepsAmount";
            this.colStepsAmount.Width = 80;
            // 
            // colStep
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle3.Format = "0.#################";
            dataGridViewCellStyle3.NullValue = null;
            this.colStep.DefaultCellStyle = dataGridViewCellStyle3;
            this.colStep.HeaderText = "Шаг";
            this.colStep.Name = "colStep";
            this.colStep.Width = 80;
            // 
            // colMax
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle4.Format = "0.#################";
            this.colMax.DefaultCellStyle = dataGridViewCellStyle4;
            this.colMax.HeaderText = "Конечное значение";
            this.colMax.Name = "colMax";
            this.colMax.Width = 90;
            // 
            // colMin
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle5.Format = "0.#################";
            this.colMin.DefaultCellStyle = dataGridViewCellStyle5;
            this.colMin.HeaderText = "Начальное значение";
            this.colMin.Name = "colMin";
            this.colMin.Width = 90;
            // 
            // colIsVariable
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle6.NullValue = false;
            this.colIsVariable.DefaultCellStyle = dataGridViewCellStyle6;
            this.colIsVariable.FalseValue = "0";
            this.colIsVariable.HeaderText = "Исследовать";
            this.colIsVariable.Name = "colIsVariable";
            this.colIsVariable.TrueValue = "1";
            this.colIsVariable.Width = 94;
            // 
            // colName
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colName.DefaultCellStyle = dataGridViewCellStyle7;
            this.colName.HeaderText = "Параметр";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 120;
            // 
            // colNumber
            // 
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.colNumber.DefaultCellStyle = dataGridViewCellStyle8;
            this.colNumber.HeaderText = "№";
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 36;
            // 
            // dgMain
            // 
            this.dgMain.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.dgMain.AllowUserToAddRows = false;
            this.dgMain.AllowUserToDeleteRows = false;
            this.dgMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgMain.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgMain.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle9.SelectionBackColor = nmSharedConst.lornetroColor.BackHighlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgMain.ColumnHeadersHeight = 48;
            this.dgMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colName,
            this.colIsVariable,
            this.colMin,
            this.colMax,
            this.colStep,
            this.colStepsAmount,
            this.colConstVal});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle10.SelectionBackColor = nmSharedConst.lornetroColor.BackHighlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgMain.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgMain.EnableHeadersVisualStyles = false;
            this.dgMain.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(198)))), ((int)(((byte)(198)))), ((int)(((byte)(198)))));
            this.dgMain.Location = new System.Drawing.Point(3, 3);
            this.dgMain.Name = "dgMain";
            this.dgMain.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = nmSharedConst.lornetroColor.BackHighlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgMain.RowHeadersVisible = false;
            this.dgMain.RowHeadersWidth = 24;
            dataGridViewCellStyle12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dgMain.RowsDefaultCellStyle = dataGridViewCellStyle12;
            this.dgMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgMain.Size = new System.Drawing.Size(716, 170);
            this.dgMain.TabIndex = 5;
            this.dgMain.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgMain_CellBeginEdit);
            this.dgMain.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellContentClick);
            this.dgMain.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellEndEdit);
            // 
            // cbxParallel
            // 
            this.cbxParallel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxParallel.AutoSize = true;
            this.cbxParallel.Checked = true;
            this.cbxParallel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxParallel.Location = new System.Drawing.Point(277, 289);
            this.cbxParallel.Name = "cbxParallel";
            this.cbxParallel.Size = new System.Drawing.Size(193, 21);
            this.cbxParallel.TabIndex = 17;
            this.cbxParallel.Text = "Вычислять параллельно";
            this.cbxParallel.UseVisualStyleBackColor = true;
            this.cbxParallel.Visible = false;
            this.cbxParallel.CheckedChanged += new System.EventHandler(this.cbxParallel_CheckedChanged);
            // 
            // cbxNeedDetail
            // 
            this.cbxNeedDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxNeedDetail.AutoSize = true;
            this.cbxNeedDetail.Location = new System.Drawing.Point(3, 239);
            this.cbxNeedDetail.Name = "cbxNeedDetail";
            this.cbxNeedDetail.Size = new System.Drawing.Size(339, 21);
            this.cbxNeedDetail.TabIndex = 18;
            this.cbxNeedDetail.Text = "Динамическое уменьшение шага до точности:";
            this.cbxNeedDetail.UseVisualStyleBackColor = true;
            this.cbxNeedDetail.CheckedChanged += new System.EventHandler(this.cbxNeedDetail_CheckedChanged);
            // 
            // lblNeedDetailMaxLevel
            // 
            this.lblNeedDetailMaxLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblNeedDetailMaxLevel.Location = new System.Drawing.Point(22, 267);
            this.lblNeedDetailMaxLevel.Name = "lblNeedDetailMaxLevel";
            this.lblNeedDetailMaxLevel.Size = new System.Drawing.Size(346, 17);
            this.lblNeedDetailMaxLevel.TabIndex = 20;
            this.lblNeedDetailMaxLevel.Text = "Предельное кол-во расчетов около экстремума:";
            // 
            // dfNeedDetailPrecision
            // 
            this.dfNeedDetailPrecision.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dfNeedDetailPrecision.Enabled = false;
            this.dfNeedDetailPrecision.Location = new System.Drawing.Point(357, 237);
            this.dfNeedDetailPrecision.Name = "dfNeedDetailPrecision";
            this.dfNeedDetailPrecision.Size = new System.Drawing.Size(72, 22);
            this.dfNeedDetailPrecision.TabIndex = 21;
            this.dfNeedDetailPrecision.Text = "0.000001";
            this.dfNeedDetailPrecision.TextChanged += new System.EventHandler(this.dfNeedDetailPrecision_TextChanged);
            this.dfNeedDetailPrecision.Leave += new System.EventHandler(this.dfNeedDetailPrecision_Leave);
            // 
            // lornetroResearchExtremaCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.dfNeedDetailPrecision);
            this.Controls.Add(this.nudNeedDetailMaxLevel);
            this.Controls.Add(this.cbxNeedDetail);
            this.Controls.Add(this.cbxParallel);
            this.Controls.Add(this.cbxNoCash);
            this.Controls.Add(this.lblCalcTimeValue);
            this.Controls.Add(this.lblCalcTimeCaption);
            this.Controls.Add(this.cbxDataSource);
            this.Controls.Add(this.cbxUseBorderPoints);
            this.Controls.Add(this.pbStepCountAllSet);
            this.Controls.Add(this.nudStepCountAllSet);
            this.Controls.Add(this.lblStepCountAllSet);
            this.Controls.Add(this.lblCalcCountValue);
            this.Controls.Add(this.lblCalcCountCaption);
            this.Controls.Add(this.gbMinMax);
            this.Controls.Add(this.dgMain);
            this.Controls.Add(this.lblNeedDetailMaxLevel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.MinimumSize = new System.Drawing.Size(720, 330);
            this.Name = "lornetroResearchExtremaCtl";
            this.Size = new System.Drawing.Size(722, 347);
            this.gbMinMax.ResumeLayout(false);
            this.gbMinMax.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStepCountAllSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNeedDetailMaxLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbMinMax;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.NumericUpDown nudMax;
        private System.Windows.Forms.NumericUpDown nudMin;
        private System.Windows.Forms.Label lblCalcCountCaption;
        private System.Windows.Forms.Label lblCalcCountValue;
        private System.Windows.Forms.NumericUpDown nudStepCountAllSet;
        private System.Windows.Forms.Label lblStepCountAllSet;
        private System.Windows.Forms.Button pbStepCountAllSet;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox cbxUseBorderPoints;
        private System.Windows.Forms.ComboBox cbxDataSource;
        private System.Windows.Forms.Label lblCalcTimeValue;
        private System.Windows.Forms.Label lblCalcTimeCaption;
        private System.Windows.Forms.CheckBox cbxNoCash;
        private System.Windows.Forms.DataGridViewTextBoxColumn colConstVal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStepsAmount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStep;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMax;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMin;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsVariable;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private nmWinControls.lornetroDataGridView dgMain;
        private System.Windows.Forms.CheckBox cbxParallel;
        private System.Windows.Forms.CheckBox cbxNeedDetail;
        private System.Windows.Forms.NumericUpDown nudNeedDetailMaxLevel;
        private System.Windows.Forms.Label lblNeedDetailMaxLevel;
        private System.Windows.Forms.TextBox dfNeedDetailPrecision;
    }
}
