namespace nmProjSettings
{
    partial class dlgOutParamArrayNew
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.nudLineNumberBegin = new System.Windows.Forms.NumericUpDown();
            this.cbxMax = new System.Windows.Forms.CheckBox();
            this.cbxMin = new System.Windows.Forms.CheckBox();
            this.cbxAverage = new System.Windows.Forms.CheckBox();
            this.cbxSD = new System.Windows.Forms.CheckBox();
            this.cbxArrayColsAutodetect = new System.Windows.Forms.CheckBox();
            this.nudArrayFirstCol = new System.Windows.Forms.NumericUpDown();
            this.cbxArrayMultiDelimiters = new System.Windows.Forms.CheckBox();
            this.dfArrayColDelimiters = new System.Windows.Forms.TextBox();
            this.cbxArrayRowAutodetect = new System.Windows.Forms.CheckBox();
            this.cbxSDFullSample = new System.Windows.Forms.CheckBox();
            this.dfArrName = new System.Windows.Forms.TextBox();
            this.lblArrName = new System.Windows.Forms.Label();
            this.dfArrDesc = new System.Windows.Forms.TextBox();
            this.lblArrDesc = new System.Windows.Forms.Label();
            this.gbxVPosBegin = new System.Windows.Forms.GroupBox();
            this.lblVPosLineNumberBegin = new System.Windows.Forms.Label();
            this.cmbRefPointBegin = new System.Windows.Forms.ComboBox();
            this.lblVPosRefPointBegin = new System.Windows.Forms.Label();
            this.cbxFromConvertableBegin = new System.Windows.Forms.CheckBox();
            this.gbxVPosEnd = new System.Windows.Forms.GroupBox();
            this.cbxToInconvertable = new System.Windows.Forms.CheckBox();
            this.nudVPosLineNumberEnd = new System.Windows.Forms.NumericUpDown();
            this.lblVPosLineNumberEnd = new System.Windows.Forms.Label();
            this.cmbVPosRefPointEnd = new System.Windows.Forms.ComboBox();
            this.lblVPosRefPointEnd = new System.Windows.Forms.Label();
            this.gbArrayParams = new System.Windows.Forms.GroupBox();
            this.lblMaxVal = new System.Windows.Forms.Label();
            this.lblMinVal = new System.Windows.Forms.Label();
            this.lblAverageVal = new System.Windows.Forms.Label();
            this.lblSdVal = new System.Windows.Forms.Label();
            this.lblMaxEqualSign = new System.Windows.Forms.Label();
            this.lblMinEqualSign = new System.Windows.Forms.Label();
            this.lblAverageEqualSign = new System.Windows.Forms.Label();
            this.lblSdEqualSign = new System.Windows.Forms.Label();
            this.nudArrayCols = new System.Windows.Forms.NumericUpDown();
            this.lblArrayCols = new System.Windows.Forms.Label();
            this.lblArrayFirstCal = new System.Windows.Forms.Label();
            this.lblArrayColDelimiters = new System.Windows.Forms.Label();
            this.nudArrayRows = new System.Windows.Forms.NumericUpDown();
            this.lblArrayRows = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineNumberBegin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayFirstCol)).BeginInit();
            this.gbxVPosBegin.SuspendLayout();
            this.gbxVPosEnd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumberEnd)).BeginInit();
            this.gbArrayParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayCols)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayRows)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(345, 496);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 28);
            this.pbCancel.TabIndex = 5;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.Location = new System.Drawing.Point(249, 496);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 28);
            this.pbOk.TabIndex = 4;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // nudLineNumberBegin
            // 
            this.nudLineNumberBegin.Location = new System.Drawing.Point(157, 55);
            this.nudLineNumberBegin.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudLineNumberBegin.Minimum = new decimal(new int[] { 100000000, 0, 0, -2147483648 });
            this.nudLineNumberBegin.Name = "nudLineNumberBegin";
            this.nudLineNumberBegin.Size = new System.Drawing.Size(123, 22);
            this.nudLineNumberBegin.TabIndex = 11;
            this.toolTip.SetToolTip(this.nudLineNumberBegin, "Первая строка массива");
            this.nudLineNumberBegin.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLineNumberBegin.ValueChanged += new System.EventHandler(this.nudLineNumberBegin_ValueChanged);
            // 
            // cbxMax
            // 
            this.cbxMax.AutoSize = true;
            this.cbxMax.Location = new System.Drawing.Point(13, 102);
            this.cbxMax.Name = "cbxMax";
            this.cbxMax.Size = new System.Drawing.Size(96, 21);
            this.cbxMax.TabIndex = 16;
            this.cbxMax.Text = "Максимум";
            this.toolTip.SetToolTip(this.cbxMax, "Максимальное значение в массиве");
            this.cbxMax.UseVisualStyleBackColor = true;
            this.cbxMax.CheckedChanged += new System.EventHandler(this.cbxMax_CheckedChanged);
            // 
            // cbxMin
            // 
            this.cbxMin.AutoSize = true;
            this.cbxMin.Location = new System.Drawing.Point(13, 75);
            this.cbxMin.Name = "cbxMin";
            this.cbxMin.Size = new System.Drawing.Size(90, 21);
            this.cbxMin.TabIndex = 15;
            this.cbxMin.Text = "Минимум";
            this.toolTip.SetToolTip(this.cbxMin, "Минимальное значчение в массиве");
            this.cbxMin.UseVisualStyleBackColor = true;
            this.cbxMin.CheckedChanged += new System.EventHandler(this.cbxMin_CheckedChanged);
            // 
            // cbxAverage
            // 
            this.cbxAverage.AutoSize = true;
            this.cbxAverage.Location = new System.Drawing.Point(13, 48);
            this.cbxAverage.Name = "cbxAverage";
            this.cbxAverage.Size = new System.Drawing.Size(87, 21);
            this.cbxAverage.TabIndex = 14;
            this.cbxAverage.Text = "Среднее";
            this.toolTip.SetToolTip(this.cbxAverage, "Среднее значение в массиве");
            this.cbxAverage.UseVisualStyleBackColor = true;
            this.cbxAverage.CheckedChanged += new System.EventHandler(this.cbxAverage_CheckedChanged);
            // 
            // cbxSD
            // 
            this.cbxSD.AutoSize = true;
            this.cbxSD.Location = new System.Drawing.Point(13, 21);
            this.cbxSD.Name = "cbxSD";
            this.cbxSD.Size = new System.Drawing.Size(59, 21);
            this.cbxSD.TabIndex = 13;
            this.cbxSD.Text = "СКО";
            this.toolTip.SetToolTip(this.cbxSD, "Среднеквадратическое отклонение в массиве");
            this.cbxSD.UseVisualStyleBackColor = true;
            this.cbxSD.CheckedChanged += new System.EventHandler(this.cbxSD_CheckedChanged);
            // 
            // cbxArrayColsAutodetect
            // 
            this.cbxArrayColsAutodetect.AutoSize = true;
            this.cbxArrayColsAutodetect.Checked = true;
            this.cbxArrayColsAutodetect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxArrayColsAutodetect.Location = new System.Drawing.Point(297, 275);
            this.cbxArrayColsAutodetect.Name = "cbxArrayColsAutodetect";
            this.cbxArrayColsAutodetect.Size = new System.Drawing.Size(60, 21);
            this.cbxArrayColsAutodetect.TabIndex = 39;
            this.cbxArrayColsAutodetect.Text = "авто";
            this.toolTip.SetToolTip(this.cbxArrayColsAutodetect, "Автоматически определять по первой строке");
            this.cbxArrayColsAutodetect.UseVisualStyleBackColor = true;
            this.cbxArrayColsAutodetect.CheckedChanged += new System.EventHandler(this.cbxArrayColsAutodetect_CheckedChanged);
            // 
            // nudArrayFirstCol
            // 
            this.nudArrayFirstCol.Location = new System.Drawing.Point(168, 249);
            this.nudArrayFirstCol.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudArrayFirstCol.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudArrayFirstCol.Name = "nudArrayFirstCol";
            this.nudArrayFirstCol.Size = new System.Drawing.Size(123, 22);
            this.nudArrayFirstCol.TabIndex = 41;
            this.toolTip.SetToolTip(this.nudArrayFirstCol, "Первый столбец массива.\r\nПорядковый номер слева от начала\r\nавтоапределенных столбцов.");
            this.nudArrayFirstCol.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudArrayFirstCol.ValueChanged += new System.EventHandler(this.nudArrayFirstCol_ValueChanged);
            // 
            // cbxArrayMultiDelimiters
            // 
            this.cbxArrayMultiDelimiters.AutoSize = true;
            this.cbxArrayMultiDelimiters.Checked = true;
            this.cbxArrayMultiDelimiters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxArrayMultiDelimiters.Location = new System.Drawing.Point(24, 336);
            this.cbxArrayMultiDelimiters.Name = "cbxArrayMultiDelimiters";
            this.cbxArrayMultiDelimiters.Size = new System.Drawing.Size(227, 21);
            this.cbxArrayMultiDelimiters.TabIndex = 42;
            this.cbxArrayMultiDelimiters.Text = "Множественные разделители";
            this.toolTip.SetToolTip(this.cbxArrayMultiDelimiters, "Несколько разделителей подряд принимаются за один разделитель");
            this.cbxArrayMultiDelimiters.UseVisualStyleBackColor = true;
            this.cbxArrayMultiDelimiters.CheckedChanged += new System.EventHandler(this.cbxArrayMultiDelimiters_CheckedChanged);
            // 
            // dfArrayColDelimiters
            // 
            this.dfArrayColDelimiters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfArrayColDelimiters.Location = new System.Drawing.Point(168, 224);
            this.dfArrayColDelimiters.Name = "dfArrayColDelimiters";
            this.dfArrayColDelimiters.Size = new System.Drawing.Size(123, 22);
            this.dfArrayColDelimiters.TabIndex = 43;
            this.dfArrayColDelimiters.Text = " \"'\t;,";
            this.toolTip.SetToolTip(this.dfArrayColDelimiters, "Символы-разделители между столбцами массива");
            this.dfArrayColDelimiters.TextChanged += new System.EventHandler(this.dfArrayColDelimiters_TextChanged);
            // 
            // cbxArrayRowAutodetect
            // 
            this.cbxArrayRowAutodetect.AutoSize = true;
            this.cbxArrayRowAutodetect.Checked = true;
            this.cbxArrayRowAutodetect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxArrayRowAutodetect.Location = new System.Drawing.Point(297, 300);
            this.cbxArrayRowAutodetect.Name = "cbxArrayRowAutodetect";
            this.cbxArrayRowAutodetect.Size = new System.Drawing.Size(60, 21);
            this.cbxArrayRowAutodetect.TabIndex = 47;
            this.cbxArrayRowAutodetect.Text = "авто";
            this.toolTip.SetToolTip(this.cbxArrayRowAutodetect, "Автоматически находить последнюю строку");
            this.cbxArrayRowAutodetect.UseVisualStyleBackColor = true;
            this.cbxArrayRowAutodetect.CheckedChanged += new System.EventHandler(this.cbxArrayRowAutodetect_CheckedChanged);
            // 
            // cbxSDFullSample
            // 
            this.cbxSDFullSample.AutoSize = true;
            this.cbxSDFullSample.Checked = true;
            this.cbxSDFullSample.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSDFullSample.Location = new System.Drawing.Point(205, 22);
            this.cbxSDFullSample.Name = "cbxSDFullSample";
            this.cbxSDFullSample.Size = new System.Drawing.Size(138, 21);
            this.cbxSDFullSample.TabIndex = 48;
            this.cbxSDFullSample.Text = "полная выборка";
            this.toolTip.SetToolTip(this.cbxSDFullSample, "При расчете СКО для неполной\r\nстатистической выборки\r\nберется n-1 вместо n.\r\n\t");
            this.cbxSDFullSample.UseVisualStyleBackColor = true;
            this.cbxSDFullSample.CheckedChanged += new System.EventHandler(this.cbxSDFullSample_CheckedChanged);
            // 
            // dfArrName
            // 
            this.dfArrName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfArrName.Location = new System.Drawing.Point(168, 12);
            this.dfArrName.Name = "dfArrName";
            this.dfArrName.Size = new System.Drawing.Size(267, 22);
            this.dfArrName.TabIndex = 7;
            this.dfArrName.Text = "dfArrName";
            this.dfArrName.TextChanged += new System.EventHandler(this.dfArrName_TextChanged);
            // 
            // lblArrName
            // 
            this.lblArrName.Location = new System.Drawing.Point(8, 12);
            this.lblArrName.Name = "lblArrName";
            this.lblArrName.Size = new System.Drawing.Size(158, 22);
            this.lblArrName.TabIndex = 6;
            this.lblArrName.Text = "Название массива:";
            // 
            // dfArrDesc
            // 
            this.dfArrDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfArrDesc.Location = new System.Drawing.Point(168, 40);
            this.dfArrDesc.Multiline = true;
            this.dfArrDesc.Name = "dfArrDesc";
            this.dfArrDesc.Size = new System.Drawing.Size(267, 67);
            this.dfArrDesc.TabIndex = 32;
            this.dfArrDesc.Text = "dfArrDesc";
            this.dfArrDesc.TextChanged += new System.EventHandler(this.dfArrDesc_TextChanged);
            // 
            // lblArrDesc
            // 
            this.lblArrDesc.Location = new System.Drawing.Point(8, 40);
            this.lblArrDesc.Name = "lblArrDesc";
            this.lblArrDesc.Size = new System.Drawing.Size(158, 22);
            this.lblArrDesc.TabIndex = 31;
            this.lblArrDesc.Text = "Описание массива:";
            // 
            // gbxVPosBegin
            // 
            this.gbxVPosBegin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxVPosBegin.Controls.Add(this.nudLineNumberBegin);
            this.gbxVPosBegin.Controls.Add(this.lblVPosLineNumberBegin);
            this.gbxVPosBegin.Controls.Add(this.cmbRefPointBegin);
            this.gbxVPosBegin.Controls.Add(this.lblVPosRefPointBegin);
            this.gbxVPosBegin.Location = new System.Drawing.Point(11, 113);
            this.gbxVPosBegin.Name = "gbxVPosBegin";
            this.gbxVPosBegin.Size = new System.Drawing.Size(424, 105);
            this.gbxVPosBegin.TabIndex = 33;
            this.gbxVPosBegin.TabStop = false;
            this.gbxVPosBegin.Text = "Начинать от:";
            // 
            // lblVPosLineNumberBegin
            // 
            this.lblVPosLineNumberBegin.Location = new System.Drawing.Point(10, 55);
            this.lblVPosLineNumberBegin.Name = "lblVPosLineNumberBegin";
            this.lblVPosLineNumberBegin.Size = new System.Drawing.Size(166, 22);
            this.lblVPosLineNumberBegin.TabIndex = 8;
            this.lblVPosLineNumberBegin.Text = "Номер строки:";
            // 
            // cmbRefPointBegin
            // 
            this.cmbRefPointBegin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbRefPointBegin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRefPointBegin.Location = new System.Drawing.Point(157, 24);
            this.cmbRefPointBegin.Name = "cmbRefPointBegin";
            this.cmbRefPointBegin.Size = new System.Drawing.Size(261, 24);
            this.cmbRefPointBegin.TabIndex = 7;
            this.cmbRefPointBegin.SelectedIndexChanged += new System.EventHandler(this.cmbVPosRefPointBegin_SelectedIndexChanged);
            // 
            // lblVPosRefPointBegin
            // 
            this.lblVPosRefPointBegin.Location = new System.Drawing.Point(10, 28);
            this.lblVPosRefPointBegin.Name = "lblVPosRefPointBegin";
            this.lblVPosRefPointBegin.Size = new System.Drawing.Size(166, 24);
            this.lblVPosRefPointBegin.TabIndex = 6;
            this.lblVPosRefPointBegin.Text = "Ссылочная строка:";
            // 
            // cbxFromConvertableBegin
            // 
            this.cbxFromConvertableBegin.AutoSize = true;
            this.cbxFromConvertableBegin.Location = new System.Drawing.Point(398, 191);
            this.cbxFromConvertableBegin.Name = "cbxFromConvertableBegin";
            this.cbxFromConvertableBegin.Size = new System.Drawing.Size(258, 21);
            this.cbxFromConvertableBegin.TabIndex = 12;
            this.cbxFromConvertableBegin.Text = "от первой конвертируемой строки";
            this.cbxFromConvertableBegin.UseVisualStyleBackColor = true;
            this.cbxFromConvertableBegin.Visible = false;
            // 
            // gbxVPosEnd
            // 
            this.gbxVPosEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxVPosEnd.Controls.Add(this.cbxToInconvertable);
            this.gbxVPosEnd.Controls.Add(this.nudVPosLineNumberEnd);
            this.gbxVPosEnd.Controls.Add(this.lblVPosLineNumberEnd);
            this.gbxVPosEnd.Controls.Add(this.cmbVPosRefPointEnd);
            this.gbxVPosEnd.Controls.Add(this.lblVPosRefPointEnd);
            this.gbxVPosEnd.Location = new System.Drawing.Point(385, 246);
            this.gbxVPosEnd.Name = "gbxVPosEnd";
            this.gbxVPosEnd.Size = new System.Drawing.Size(424, 121);
            this.gbxVPosEnd.TabIndex = 34;
            this.gbxVPosEnd.TabStop = false;
            this.gbxVPosEnd.Text = "Завершать до:";
            this.gbxVPosEnd.Visible = false;
            // 
            // cbxToInconvertable
            // 
            this.cbxToInconvertable.AutoSize = true;
            this.cbxToInconvertable.Location = new System.Drawing.Point(14, 83);
            this.cbxToInconvertable.Name = "cbxToInconvertable";
            this.cbxToInconvertable.Size = new System.Drawing.Size(275, 21);
            this.cbxToInconvertable.TabIndex = 13;
            this.cbxToInconvertable.Text = "до первой неконвертируемой строки";
            this.cbxToInconvertable.UseVisualStyleBackColor = true;
            // 
            // nudVPosLineNumberEnd
            // 
            this.nudVPosLineNumberEnd.Location = new System.Drawing.Point(172, 55);
            this.nudVPosLineNumberEnd.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudVPosLineNumberEnd.Minimum = new decimal(new int[] { 100000000, 0, 0, -2147483648 });
            this.nudVPosLineNumberEnd.Name = "nudVPosLineNumberEnd";
            this.nudVPosLineNumberEnd.Size = new System.Drawing.Size(108, 22);
            this.nudVPosLineNumberEnd.TabIndex = 11;
            this.nudVPosLineNumberEnd.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblVPosLineNumberEnd
            // 
            this.lblVPosLineNumberEnd.Location = new System.Drawing.Point(10, 55);
            this.lblVPosLineNumberEnd.Name = "lblVPosLineNumberEnd";
            this.lblVPosLineNumberEnd.Size = new System.Drawing.Size(166, 22);
            this.lblVPosLineNumberEnd.TabIndex = 8;
            this.lblVPosLineNumberEnd.Text = "Номер строки:";
            // 
            // cmbVPosRefPointEnd
            // 
            this.cmbVPosRefPointEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbVPosRefPointEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVPosRefPointEnd.Location = new System.Drawing.Point(172, 24);
            this.cmbVPosRefPointEnd.Name = "cmbVPosRefPointEnd";
            this.cmbVPosRefPointEnd.Size = new System.Drawing.Size(246, 24);
            this.cmbVPosRefPointEnd.TabIndex = 7;
            // 
            // lblVPosRefPointEnd
            // 
            this.lblVPosRefPointEnd.Location = new System.Drawing.Point(10, 28);
            this.lblVPosRefPointEnd.Name = "lblVPosRefPointEnd";
            this.lblVPosRefPointEnd.Size = new System.Drawing.Size(166, 24);
            this.lblVPosRefPointEnd.TabIndex = 6;
            this.lblVPosRefPointEnd.Text = "Ссылочная строка:";
            // 
            // gbArrayParams
            // 
            this.gbArrayParams.Controls.Add(this.cbxSDFullSample);
            this.gbArrayParams.Controls.Add(this.lblMaxVal);
            this.gbArrayParams.Controls.Add(this.lblMinVal);
            this.gbArrayParams.Controls.Add(this.lblAverageVal);
            this.gbArrayParams.Controls.Add(this.lblSdVal);
            this.gbArrayParams.Controls.Add(this.lblMaxEqualSign);
            this.gbArrayParams.Controls.Add(this.lblMinEqualSign);
            this.gbArrayParams.Controls.Add(this.lblAverageEqualSign);
            this.gbArrayParams.Controls.Add(this.lblSdEqualSign);
            this.gbArrayParams.Controls.Add(this.cbxMax);
            this.gbArrayParams.Controls.Add(this.cbxMin);
            this.gbArrayParams.Controls.Add(this.cbxAverage);
            this.gbArrayParams.Controls.Add(this.cbxSD);
            this.gbArrayParams.Location = new System.Drawing.Point(11, 363);
            this.gbArrayParams.Name = "gbArrayParams";
            this.gbArrayParams.Size = new System.Drawing.Size(421, 125);
            this.gbArrayParams.TabIndex = 36;
            this.gbArrayParams.TabStop = false;
            this.gbArrayParams.Text = "Используемые значения:";
            // 
            // lblMaxVal
            // 
            this.lblMaxVal.AutoSize = true;
            this.lblMaxVal.Location = new System.Drawing.Point(153, 103);
            this.lblMaxVal.Name = "lblMaxVal";
            this.lblMaxVal.Size = new System.Drawing.Size(16, 17);
            this.lblMaxVal.TabIndex = 24;
            this.lblMaxVal.Text = "0";
            // 
            // lblMinVal
            // 
            this.lblMinVal.AutoSize = true;
            this.lblMinVal.Location = new System.Drawing.Point(153, 75);
            this.lblMinVal.Name = "lblMinVal";
            this.lblMinVal.Size = new System.Drawing.Size(16, 17);
            this.lblMinVal.TabIndex = 23;
            this.lblMinVal.Text = "0";
            // 
            // lblAverageVal
            // 
            this.lblAverageVal.AutoSize = true;
            this.lblAverageVal.Location = new System.Drawing.Point(153, 48);
            this.lblAverageVal.Name = "lblAverageVal";
            this.lblAverageVal.Size = new System.Drawing.Size(16, 17);
            this.lblAverageVal.TabIndex = 22;
            this.lblAverageVal.Text = "0";
            // 
            // lblSdVal
            // 
            this.lblSdVal.AutoSize = true;
            this.lblSdVal.Location = new System.Drawing.Point(153, 22);
            this.lblSdVal.Name = "lblSdVal";
            this.lblSdVal.Size = new System.Drawing.Size(16, 17);
            this.lblSdVal.TabIndex = 21;
            this.lblSdVal.Text = "0";
            // 
            // lblMaxEqualSign
            // 
            this.lblMaxEqualSign.AutoSize = true;
            this.lblMaxEqualSign.Location = new System.Drawing.Point(130, 103);
            this.lblMaxEqualSign.Name = "lblMaxEqualSign";
            this.lblMaxEqualSign.Size = new System.Drawing.Size(16, 17);
            this.lblMaxEqualSign.TabIndex = 20;
            this.lblMaxEqualSign.Text = "=";
            // 
            // lblMinEqualSign
            // 
            this.lblMinEqualSign.AutoSize = true;
            this.lblMinEqualSign.Location = new System.Drawing.Point(130, 75);
            this.lblMinEqualSign.Name = "lblMinEqualSign";
            this.lblMinEqualSign.Size = new System.Drawing.Size(16, 17);
            this.lblMinEqualSign.TabIndex = 19;
            this.lblMinEqualSign.Text = "=";
            // 
            // lblAverageEqualSign
            // 
            this.lblAverageEqualSign.AutoSize = true;
            this.lblAverageEqualSign.Location = new System.Drawing.Point(130, 48);
            this.lblAverageEqualSign.Name = "lblAverageEqualSign";
            this.lblAverageEqualSign.Size = new System.Drawing.Size(16, 17);
            this.lblAverageEqualSign.TabIndex = 18;
            this.lblAverageEqualSign.Text = "=";
            // 
            // lblSdEqualSign
            // 
            this.lblSdEqualSign.AutoSize = true;
            this.lblSdEqualSign.Location = new System.Drawing.Point(119, 22);
            this.lblSdEqualSign.Name = "lblSdEqualSign";
            this.lblSdEqualSign.Size = new System.Drawing.Size(27, 17);
            this.lblSdEqualSign.TabIndex = 17;
            this.lblSdEqualSign.Text = "s =";
            this.lblSdEqualSign.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudArrayCols
            // 
            this.nudArrayCols.Enabled = false;
            this.nudArrayCols.Location = new System.Drawing.Point(168, 274);
            this.nudArrayCols.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudArrayCols.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudArrayCols.Name = "nudArrayCols";
            this.nudArrayCols.Size = new System.Drawing.Size(123, 22);
            this.nudArrayCols.TabIndex = 38;
            this.nudArrayCols.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudArrayCols.ValueChanged += new System.EventHandler(this.nudArrayCols_ValueChanged);
            // 
            // lblArrayCols
            // 
            this.lblArrayCols.Location = new System.Drawing.Point(21, 274);
            this.lblArrayCols.Name = "lblArrayCols";
            this.lblArrayCols.Size = new System.Drawing.Size(166, 22);
            this.lblArrayCols.TabIndex = 37;
            this.lblArrayCols.Text = "Кол-во столбцов:";
            // 
            // lblArrayFirstCal
            // 
            this.lblArrayFirstCal.Location = new System.Drawing.Point(21, 249);
            this.lblArrayFirstCal.Name = "lblArrayFirstCal";
            this.lblArrayFirstCal.Size = new System.Drawing.Size(166, 22);
            this.lblArrayFirstCal.TabIndex = 40;
            this.lblArrayFirstCal.Text = "Первый столбец:";
            // 
            // lblArrayColDelimiters
            // 
            this.lblArrayColDelimiters.Location = new System.Drawing.Point(21, 224);
            this.lblArrayColDelimiters.Name = "lblArrayColDelimiters";
            this.lblArrayColDelimiters.Size = new System.Drawing.Size(166, 22);
            this.lblArrayColDelimiters.TabIndex = 44;
            this.lblArrayColDelimiters.Text = "Разделители:";
            // 
            // nudArrayRows
            // 
            this.nudArrayRows.Enabled = false;
            this.nudArrayRows.Location = new System.Drawing.Point(168, 299);
            this.nudArrayRows.Maximum = new decimal(new int[] { 100000000, 0, 0, 0 });
            this.nudArrayRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudArrayRows.Name = "nudArrayRows";
            this.nudArrayRows.Size = new System.Drawing.Size(123, 22);
            this.nudArrayRows.TabIndex = 46;
            this.nudArrayRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudArrayRows.ValueChanged += new System.EventHandler(this.nudArrayRows_ValueChanged);
            // 
            // lblArrayRows
            // 
            this.lblArrayRows.Location = new System.Drawing.Point(21, 299);
            this.lblArrayRows.Name = "lblArrayRows";
            this.lblArrayRows.Size = new System.Drawing.Size(166, 22);
            this.lblArrayRows.TabIndex = 45;
            this.lblArrayRows.Text = "Кол-во строк:";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "SOLDELIN.chm";
            // 
            // dlgOutParamArrayNew
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(444, 536);
            this.Controls.Add(this.cbxArrayRowAutodetect);
            this.Controls.Add(this.nudArrayRows);
            this.Controls.Add(this.lblArrayRows);
            this.Controls.Add(this.dfArrayColDelimiters);
            this.Controls.Add(this.cbxArrayMultiDelimiters);
            this.Controls.Add(this.nudArrayFirstCol);
            this.Controls.Add(this.lblArrayFirstCal);
            this.Controls.Add(this.cbxFromConvertableBegin);
            this.Controls.Add(this.cbxArrayColsAutodetect);
            this.Controls.Add(this.nudArrayCols);
            this.Controls.Add(this.lblArrayCols);
            this.Controls.Add(this.gbArrayParams);
            this.Controls.Add(this.gbxVPosEnd);
            this.Controls.Add(this.gbxVPosBegin);
            this.Controls.Add(this.dfArrDesc);
            this.Controls.Add(this.lblArrDesc);
            this.Controls.Add(this.dfArrName);
            this.Controls.Add(this.lblArrName);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.lblArrayColDelimiters);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgOutParamArrayNew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выходной массив";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgOutParamArrayNew_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.nudLineNumberBegin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayFirstCol)).EndInit();
            this.gbxVPosBegin.ResumeLayout(false);
            this.gbxVPosEnd.ResumeLayout(false);
            this.gbxVPosEnd.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumberEnd)).EndInit();
            this.gbArrayParams.ResumeLayout(false);
            this.gbArrayParams.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayCols)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudArrayRows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox dfArrName;
        private System.Windows.Forms.Label lblArrName;
        private System.Windows.Forms.TextBox dfArrDesc;
        private System.Windows.Forms.Label lblArrDesc;
        private System.Windows.Forms.GroupBox gbxVPosBegin;
        private System.Windows.Forms.NumericUpDown nudLineNumberBegin;
        private System.Windows.Forms.Label lblVPosLineNumberBegin;
        private System.Windows.Forms.ComboBox cmbRefPointBegin;
        private System.Windows.Forms.Label lblVPosRefPointBegin;
        private System.Windows.Forms.CheckBox cbxFromConvertableBegin;
        private System.Windows.Forms.GroupBox gbxVPosEnd;
        private System.Windows.Forms.CheckBox cbxToInconvertable;
        private System.Windows.Forms.NumericUpDown nudVPosLineNumberEnd;
        private System.Windows.Forms.Label lblVPosLineNumberEnd;
        private System.Windows.Forms.ComboBox cmbVPosRefPointEnd;
        private System.Windows.Forms.Label lblVPosRefPointEnd;
        private System.Windows.Forms.GroupBox gbArrayParams;
        private System.Windows.Forms.CheckBox cbxMax;
        private System.Windows.Forms.CheckBox cbxMin;
        private System.Windows.Forms.CheckBox cbxAverage;
        private System.Windows.Forms.CheckBox cbxSD;
        private System.Windows.Forms.NumericUpDown nudArrayCols;
        private System.Windows.Forms.Label lblArrayCols;
        private System.Windows.Forms.CheckBox cbxArrayColsAutodetect;
        private System.Windows.Forms.NumericUpDown nudArrayFirstCol;
        private System.Windows.Forms.Label lblArrayFirstCal;
        private System.Windows.Forms.CheckBox cbxArrayMultiDelimiters;
        private System.Windows.Forms.TextBox dfArrayColDelimiters;
        private System.Windows.Forms.Label lblArrayColDelimiters;
        private System.Windows.Forms.CheckBox cbxArrayRowAutodetect;
        private System.Windows.Forms.NumericUpDown nudArrayRows;
        private System.Windows.Forms.Label lblArrayRows;
        private System.Windows.Forms.Label lblSdEqualSign;
        private System.Windows.Forms.Label lblMaxEqualSign;
        private System.Windows.Forms.Label lblMinEqualSign;
        private System.Windows.Forms.Label lblAverageEqualSign;
        private System.Windows.Forms.Label lblMaxVal;
        private System.Windows.Forms.Label lblMinVal;
        private System.Windows.Forms.Label lblAverageVal;
        private System.Windows.Forms.Label lblSdVal;
        private System.Windows.Forms.CheckBox cbxSDFullSample;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
