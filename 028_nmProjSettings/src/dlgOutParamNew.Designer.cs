namespace nmProjSettings
{
    partial class dlgOutParamNew
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components?? null) != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.lblParamName = new System.Windows.Forms.Label();
            this.dfParamName = new System.Windows.Forms.TextBox();
            this.gbxVPos = new System.Windows.Forms.GroupBox();
            this.nudVPosLineNumber = new System.Windows.Forms.NumericUpDown();
            this.lblVPosLineNumber = new System.Windows.Forms.Label();
            this.cmbVPosRefPoint = new System.Windows.Forms.ComboBox();
            this.lblVPosRefPoint = new System.Windows.Forms.Label();
            this.gbxHPos = new System.Windows.Forms.GroupBox();
            this.cbxTrimField = new System.Windows.Forms.CheckBox();
            this.nudFormatOptionsLength = new System.Windows.Forms.NumericUpDown();
            this.lblFormatOptionsLength = new System.Windows.Forms.Label();
            this.nudHPosStartCol = new System.Windows.Forms.NumericUpDown();
            this.nudHPosLineNumber = new System.Windows.Forms.NumericUpDown();
            this.rbHPosFixed = new System.Windows.Forms.RadioButton();
            this.rbHPosFree = new System.Windows.Forms.RadioButton();
            this.lblHPosStartCol = new System.Windows.Forms.Label();
            this.cmbHPosSeparator = new System.Windows.Forms.ComboBox();
            this.lblHPosSeparator = new System.Windows.Forms.Label();
            this.lblHPosFieldNumber = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.dfParamDesc = new System.Windows.Forms.TextBox();
            this.lblParamDesc = new System.Windows.Forms.Label();
            this.cmbParamsAutoselect = new System.Windows.Forms.ComboBox();
            this.lblParamsAutoselect = new System.Windows.Forms.Label();
            this.cmbParamsAuthoselectDelimiter = new System.Windows.Forms.ComboBox();
            this.lblParamsAuthoselectDelimiter = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblParamStringID = new System.Windows.Forms.Label();
            this.pbClear2FileValue = new System.Windows.Forms.Button();
            this.dfInitValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbxVPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).BeginInit();
            this.gbxHPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosStartCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosLineNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(311, 480);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 28);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(215, 480);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 28);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lblParamName
            // 
            this.lblParamName.Location = new System.Drawing.Point(10, 9);
            this.lblParamName.Name = "lblParamName";
            this.helpProvider.SetShowHelp(this.lblParamName, false);
            this.lblParamName.Size = new System.Drawing.Size(174, 22);
            this.lblParamName.TabIndex = 4;
            this.lblParamName.Text = "Название параметра:";
            // 
            // dfParamName
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamName, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.dfParamName, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamName, "Поле ввода имени параметра.");
            this.dfParamName.Location = new System.Drawing.Point(185, 9);
            this.dfParamName.Name = "dfParamName";
            this.helpProvider.SetShowHelp(this.dfParamName, true);
            this.dfParamName.Size = new System.Drawing.Size(171, 22);
            this.dfParamName.TabIndex = 5;
            this.dfParamName.Text = "dfParamName";
            this.dfParamName.TextChanged += new System.EventHandler(this.dfParamName_TextChanged);
            // 
            // gbxVPos
            // 
            this.gbxVPos.Controls.Add(this.nudVPosLineNumber);
            this.gbxVPos.Controls.Add(this.lblVPosLineNumber);
            this.gbxVPos.Controls.Add(this.cmbVPosRefPoint);
            this.gbxVPos.Controls.Add(this.lblVPosRefPoint);
            this.helpProvider.SetHelpKeyword(this.gbxVPos, "");
            this.helpProvider.SetHelpString(this.gbxVPos, "");
            this.gbxVPos.Location = new System.Drawing.Point(13, 186);
            this.gbxVPos.Name = "gbxVPos";
            this.helpProvider.SetShowHelp(this.gbxVPos, false);
            this.gbxVPos.Size = new System.Drawing.Size(390, 92);
            this.gbxVPos.TabIndex = 6;
            this.gbxVPos.TabStop = false;
            this.gbxVPos.Text = "Вертикальное позиция";
            // 
            // nudVPosLineNumber
            // 
            this.helpProvider.SetHelpString(this.nudVPosLineNumber, "Номер строки считывания значения параметра относительно начала файла или выбранн" +
        "ой ссылочной строки.");
            this.nudVPosLineNumber.Location = new System.Drawing.Point(172, 55);
            this.nudVPosLineNumber.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudVPosLineNumber.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.nudVPosLineNumber.Name = "nudVPosLineNumber";
            this.helpProvider.SetShowHelp(this.nudVPosLineNumber, true);
            this.nudVPosLineNumber.Size = new System.Drawing.Size(108, 22);
            this.nudVPosLineNumber.TabIndex = 11;
            this.nudVPosLineNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVPosLineNumber.ValueChanged += new System.EventHandler(this.ctl_ValueChanged);
            this.nudVPosLineNumber.Leave += new System.EventHandler(this.ctl_ValueChanged);
            // 
            // lblVPosLineNumber
            // 
            this.lblVPosLineNumber.Location = new System.Drawing.Point(10, 55);
            this.lblVPosLineNumber.Name = "lblVPosLineNumber";
            this.helpProvider.SetShowHelp(this.lblVPosLineNumber, false);
            this.lblVPosLineNumber.Size = new System.Drawing.Size(166, 22);
            this.lblVPosLineNumber.TabIndex = 8;
            this.lblVPosLineNumber.Text = "Номер строки:";
            // 
            // cmbVPosRefPoint
            // 
            this.cmbVPosRefPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpString(this.cmbVPosRefPoint, "Выбор ссылочной строки, относительно которой будет определена строка считывания" +
        " значения параметра.");
            this.cmbVPosRefPoint.Location = new System.Drawing.Point(172, 24);
            this.cmbVPosRefPoint.Name = "cmbVPosRefPoint";
            this.helpProvider.SetShowHelp(this.cmbVPosRefPoint, true);
            this.cmbVPosRefPoint.Size = new System.Drawing.Size(212, 24);
            this.cmbVPosRefPoint.TabIndex = 7;
            this.cmbVPosRefPoint.SelectedIndexChanged += new System.EventHandler(this.cmbVPosRefPoint_SelectedIndexChanged);
            // 
            // lblVPosRefPoint
            // 
            this.lblVPosRefPoint.Location = new System.Drawing.Point(10, 28);
            this.lblVPosRefPoint.Name = "lblVPosRefPoint";
            this.helpProvider.SetShowHelp(this.lblVPosRefPoint, false);
            this.lblVPosRefPoint.Size = new System.Drawing.Size(166, 24);
            this.lblVPosRefPoint.TabIndex = 6;
            this.lblVPosRefPoint.Text = "Ссылочная строка:";
            // 
            // gbxHPos
            // 
            this.gbxHPos.Controls.Add(this.cbxTrimField);
            this.gbxHPos.Controls.Add(this.nudFormatOptionsLength);
            this.gbxHPos.Controls.Add(this.lblFormatOptionsLength);
            this.gbxHPos.Controls.Add(this.nudHPosStartCol);
            this.gbxHPos.Controls.Add(this.nudHPosLineNumber);
            this.gbxHPos.Controls.Add(this.rbHPosFixed);
            this.gbxHPos.Controls.Add(this.rbHPosFree);
            this.gbxHPos.Controls.Add(this.lblHPosStartCol);
            this.gbxHPos.Controls.Add(this.cmbHPosSeparator);
            this.gbxHPos.Controls.Add(this.lblHPosSeparator);
            this.gbxHPos.Controls.Add(this.lblHPosFieldNumber);
            this.helpProvider.SetHelpKeyword(this.gbxHPos, "");
            this.helpProvider.SetHelpString(this.gbxHPos, "");
            this.gbxHPos.Location = new System.Drawing.Point(13, 287);
            this.gbxHPos.Name = "gbxHPos";
            this.helpProvider.SetShowHelp(this.gbxHPos, false);
            this.gbxHPos.Size = new System.Drawing.Size(390, 186);
            this.gbxHPos.TabIndex = 7;
            this.gbxHPos.TabStop = false;
            this.gbxHPos.Text = "Горизонтальная позиция";
            // 
            // cbxTrimField
            // 
            this.cbxTrimField.AutoSize = true;
            this.cbxTrimField.Location = new System.Drawing.Point(156, 87);
            this.cbxTrimField.Name = "cbxTrimField";
            this.cbxTrimField.Size = new System.Drawing.Size(124, 21);
            this.cbxTrimField.TabIndex = 26;
            this.cbxTrimField.Text = "только цифры";
            this.cbxTrimField.UseVisualStyleBackColor = true;
            this.cbxTrimField.CheckedChanged += new System.EventHandler(this.cbxTrimField_CheckedChanged);
            // 
            // nudFormatOptionsLength
            // 
            this.helpProvider.SetHelpString(this.nudFormatOptionsLength, "Число позиций, отводимых под значение параметра в строке файла вывода данных.");
            this.nudFormatOptionsLength.Location = new System.Drawing.Point(272, 148);
            this.nudFormatOptionsLength.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudFormatOptionsLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFormatOptionsLength.Name = "nudFormatOptionsLength";
            this.helpProvider.SetShowHelp(this.nudFormatOptionsLength, true);
            this.nudFormatOptionsLength.Size = new System.Drawing.Size(112, 22);
            this.nudFormatOptionsLength.TabIndex = 25;
            this.nudFormatOptionsLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudFormatOptionsLength.ValueChanged += new System.EventHandler(this.ctl_ValueChanged);
            this.nudFormatOptionsLength.Leave += new System.EventHandler(this.ctl_ValueChanged);
            // 
            // lblFormatOptionsLength
            // 
            this.lblFormatOptionsLength.Location = new System.Drawing.Point(152, 149);
            this.lblFormatOptionsLength.Name = "lblFormatOptionsLength";
            this.helpProvider.SetShowHelp(this.lblFormatOptionsLength, false);
            this.lblFormatOptionsLength.Size = new System.Drawing.Size(112, 22);
            this.lblFormatOptionsLength.TabIndex = 24;
            this.lblFormatOptionsLength.Text = "Длина:";
            this.lblFormatOptionsLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudHPosStartCol
            // 
            this.helpProvider.SetHelpString(this.nudHPosStartCol, "Число позиций, отводимых под значение параметра в строке файла вывода данных.");
            this.nudHPosStartCol.Location = new System.Drawing.Point(272, 120);
            this.nudHPosStartCol.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudHPosStartCol.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHPosStartCol.Name = "nudHPosStartCol";
            this.helpProvider.SetShowHelp(this.nudHPosStartCol, true);
            this.nudHPosStartCol.Size = new System.Drawing.Size(112, 22);
            this.nudHPosStartCol.TabIndex = 18;
            this.nudHPosStartCol.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHPosStartCol.ValueChanged += new System.EventHandler(this.ctl_ValueChanged);
            this.nudHPosStartCol.Leave += new System.EventHandler(this.ctl_ValueChanged);
            // 
            // nudHPosLineNumber
            // 
            this.helpProvider.SetHelpString(this.nudHPosLineNumber, "Номер позиции первого символа параметра относительно начала строки.");
            this.nudHPosLineNumber.Location = new System.Drawing.Point(272, 28);
            this.nudHPosLineNumber.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudHPosLineNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHPosLineNumber.Name = "nudHPosLineNumber";
            this.helpProvider.SetShowHelp(this.nudHPosLineNumber, true);
            this.nudHPosLineNumber.Size = new System.Drawing.Size(112, 22);
            this.nudHPosLineNumber.TabIndex = 17;
            this.nudHPosLineNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudHPosLineNumber.ValueChanged += new System.EventHandler(this.ctl_ValueChanged);
            this.nudHPosLineNumber.Leave += new System.EventHandler(this.ctl_ValueChanged);
            // 
            // rbHPosFixed
            // 
            this.helpProvider.SetHelpString(this.rbHPosFixed, "Определение позиций записи значения параметра указанием номера поля, окруженного" +
        " разделителями, в которое записывается значение параметра.");
            this.rbHPosFixed.Location = new System.Drawing.Point(10, 120);
            this.rbHPosFixed.Name = "rbHPosFixed";
            this.helpProvider.SetShowHelp(this.rbHPosFixed, true);
            this.rbHPosFixed.Size = new System.Drawing.Size(134, 22);
            this.rbHPosFixed.TabIndex = 15;
            this.rbHPosFixed.Text = "Фиксированная";
            // 
            // rbHPosFree
            // 
            this.rbHPosFree.Checked = true;
            this.helpProvider.SetHelpString(this.rbHPosFree, "Определение позиций считывания значения параметра относительно начала выбранной" +
        " строки файла.");
            this.rbHPosFree.Location = new System.Drawing.Point(10, 28);
            this.rbHPosFree.Name = "rbHPosFree";
            this.helpProvider.SetShowHelp(this.rbHPosFree, true);
            this.rbHPosFree.Size = new System.Drawing.Size(134, 22);
            this.rbHPosFree.TabIndex = 14;
            this.rbHPosFree.TabStop = true;
            this.rbHPosFree.Text = "Свободная";
            this.rbHPosFree.CheckedChanged += new System.EventHandler(this.rbHPosFree_CheckedChanged);
            // 
            // lblHPosStartCol
            // 
            this.lblHPosStartCol.Location = new System.Drawing.Point(152, 117);
            this.lblHPosStartCol.Name = "lblHPosStartCol";
            this.helpProvider.SetShowHelp(this.lblHPosStartCol, false);
            this.lblHPosStartCol.Size = new System.Drawing.Size(120, 32);
            this.lblHPosStartCol.TabIndex = 12;
            this.lblHPosStartCol.Text = "Первая позиция:";
            this.lblHPosStartCol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbHPosSeparator
            // 
            this.cmbHPosSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpString(this.cmbHPosSeparator, "Выбор символов-разделителей.");
            this.cmbHPosSeparator.Location = new System.Drawing.Point(272, 55);
            this.cmbHPosSeparator.Name = "cmbHPosSeparator";
            this.helpProvider.SetShowHelp(this.cmbHPosSeparator, true);
            this.cmbHPosSeparator.Size = new System.Drawing.Size(112, 24);
            this.cmbHPosSeparator.TabIndex = 11;
            this.cmbHPosSeparator.SelectedIndexChanged += new System.EventHandler(this.cmbDelimiters_SelectedIndexChanged);
            // 
            // lblHPosSeparator
            // 
            this.lblHPosSeparator.Location = new System.Drawing.Point(152, 57);
            this.lblHPosSeparator.Name = "lblHPosSeparator";
            this.helpProvider.SetShowHelp(this.lblHPosSeparator, false);
            this.lblHPosSeparator.Size = new System.Drawing.Size(112, 21);
            this.lblHPosSeparator.TabIndex = 10;
            this.lblHPosSeparator.Text = "Разделитель:";
            this.lblHPosSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHPosFieldNumber
            // 
            this.lblHPosFieldNumber.Location = new System.Drawing.Point(152, 24);
            this.lblHPosFieldNumber.Name = "lblHPosFieldNumber";
            this.helpProvider.SetShowHelp(this.lblHPosFieldNumber, false);
            this.lblHPosFieldNumber.Size = new System.Drawing.Size(112, 33);
            this.lblHPosFieldNumber.TabIndex = 8;
            this.lblHPosFieldNumber.Text = "Номер поля:";
            this.lblHPosFieldNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // dfParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.dfParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamDesc, "Поле ввода имени параметра.");
            this.dfParamDesc.Location = new System.Drawing.Point(185, 37);
            this.dfParamDesc.Multiline = true;
            this.dfParamDesc.Name = "dfParamDesc";
            this.helpProvider.SetShowHelp(this.dfParamDesc, true);
            this.dfParamDesc.Size = new System.Drawing.Size(218, 96);
            this.dfParamDesc.TabIndex = 24;
            this.dfParamDesc.Text = "dfParamDesc";
            // 
            // lblParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.lblParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.lblParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.lblParamDesc.Location = new System.Drawing.Point(10, 37);
            this.lblParamDesc.Name = "lblParamDesc";
            this.helpProvider.SetShowHelp(this.lblParamDesc, false);
            this.lblParamDesc.Size = new System.Drawing.Size(158, 22);
            this.lblParamDesc.TabIndex = 23;
            this.lblParamDesc.Text = "Описание параметра:";
            // 
            // cmbParamsAutoselect
            // 
            this.cmbParamsAutoselect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpNavigator(this.cmbParamsAutoselect, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cmbParamsAutoselect, "Выбор ссылочной строки, относительно которой будет определена строка записи зна" +
        "чения параметра.");
            this.cmbParamsAutoselect.Location = new System.Drawing.Point(185, 7);
            this.cmbParamsAutoselect.Name = "cmbParamsAutoselect";
            this.helpProvider.SetShowHelp(this.cmbParamsAutoselect, true);
            this.cmbParamsAutoselect.Size = new System.Drawing.Size(218, 24);
            this.cmbParamsAutoselect.TabIndex = 25;
            this.cmbParamsAutoselect.SelectedIndexChanged += new System.EventHandler(this.cmbParamsAutodetect_SelectedIndexChanged);
            // 
            // lblParamsAutoselect
            // 
            this.helpProvider.SetHelpKeyword(this.lblParamsAutoselect, "");
            this.helpProvider.SetHelpNavigator(this.lblParamsAutoselect, System.Windows.Forms.HelpNavigator.Topic);
            this.lblParamsAutoselect.Location = new System.Drawing.Point(10, 9);
            this.lblParamsAutoselect.Name = "lblParamsAutoselect";
            this.helpProvider.SetShowHelp(this.lblParamsAutoselect, false);
            this.lblParamsAutoselect.Size = new System.Drawing.Size(158, 22);
            this.lblParamsAutoselect.TabIndex = 26;
            this.lblParamsAutoselect.Text = "Способ автопоиска:";
            // 
            // cmbParamsAuthoselectDelimiter
            // 
            this.cmbParamsAuthoselectDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpNavigator(this.cmbParamsAuthoselectDelimiter, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cmbParamsAuthoselectDelimiter, "Выбор символов-разделителей.");
            this.cmbParamsAuthoselectDelimiter.Location = new System.Drawing.Point(185, 59);
            this.cmbParamsAuthoselectDelimiter.Name = "cmbParamsAuthoselectDelimiter";
            this.helpProvider.SetShowHelp(this.cmbParamsAuthoselectDelimiter, true);
            this.cmbParamsAuthoselectDelimiter.Size = new System.Drawing.Size(106, 24);
            this.cmbParamsAuthoselectDelimiter.TabIndex = 28;
            this.cmbParamsAuthoselectDelimiter.SelectedIndexChanged += new System.EventHandler(this.cmbDelimiters_SelectedIndexChanged);
            // 
            // lblParamsAuthoselectDelimiter
            // 
            this.lblParamsAuthoselectDelimiter.Location = new System.Drawing.Point(10, 59);
            this.lblParamsAuthoselectDelimiter.Name = "lblParamsAuthoselectDelimiter";
            this.helpProvider.SetShowHelp(this.lblParamsAuthoselectDelimiter, false);
            this.lblParamsAuthoselectDelimiter.Size = new System.Drawing.Size(112, 23);
            this.lblParamsAuthoselectDelimiter.TabIndex = 27;
            this.lblParamsAuthoselectDelimiter.Text = "Разделитель:";
            this.lblParamsAuthoselectDelimiter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblParamStringID
            // 
            this.lblParamStringID.AutoSize = true;
            this.lblParamStringID.Location = new System.Drawing.Point(362, 12);
            this.lblParamStringID.Name = "lblParamStringID";
            this.lblParamStringID.Size = new System.Drawing.Size(113, 17);
            this.lblParamStringID.TabIndex = 21;
            this.lblParamStringID.Text = "lblParamStringID";
            // 
            // pbClear2FileValue
            // 
            this.pbClear2FileValue.Location = new System.Drawing.Point(291, 139);
            this.pbClear2FileValue.Name = "pbClear2FileValue";
            this.pbClear2FileValue.Size = new System.Drawing.Size(110, 43);
            this.pbClear2FileValue.TabIndex = 31;
            this.pbClear2FileValue.Text = "Загрузить\r\nиз файла";
            this.pbClear2FileValue.UseVisualStyleBackColor = true;
            this.pbClear2FileValue.Click += new System.EventHandler(this.pbClear2FileValue_Click);
            // 
            // dfInitValue
            // 
            this.dfInitValue.Location = new System.Drawing.Point(187, 152);
            this.dfInitValue.Name = "dfInitValue";
            this.dfInitValue.Size = new System.Drawing.Size(98, 22);
            this.dfInitValue.TabIndex = 30;
            this.dfInitValue.Validating += new System.ComponentModel.CancelEventHandler(this.dfInitValue_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 155);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 17);
            this.label1.TabIndex = 29;
            this.label1.Text = "Значение:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // dlgOutParamNew
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(413, 517);
            this.Controls.Add(this.pbClear2FileValue);
            this.Controls.Add(this.dfInitValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbParamsAuthoselectDelimiter);
            this.Controls.Add(this.lblParamsAuthoselectDelimiter);
            this.Controls.Add(this.cmbParamsAutoselect);
            this.Controls.Add(this.lblParamsAutoselect);
            this.Controls.Add(this.dfParamDesc);
            this.Controls.Add(this.lblParamDesc);
            this.Controls.Add(this.gbxHPos);
            this.Controls.Add(this.gbxVPos);
            this.Controls.Add(this.dfParamName);
            this.Controls.Add(this.lblParamName);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.lblParamStringID);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgOutParamNew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Param specifications";
            this.Load += new System.EventHandler(this.dlgOutParamNew_Load);
            this.gbxVPos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).EndInit();
            this.gbxHPos.ResumeLayout(false);
            this.gbxHPos.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosStartCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosLineNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Label lblParamName;
        private System.Windows.Forms.TextBox dfParamName;
        private System.Windows.Forms.GroupBox gbxVPos;
        private System.Windows.Forms.Label lblVPosRefPoint;
        private System.Windows.Forms.ComboBox cmbVPosRefPoint;
        private System.Windows.Forms.Label lblVPosLineNumber;
        private System.Windows.Forms.GroupBox gbxHPos;
        private System.Windows.Forms.ComboBox cmbHPosSeparator;
        private System.Windows.Forms.Label lblHPosSeparator;
        private System.Windows.Forms.Label lblHPosStartCol;
        private System.Windows.Forms.RadioButton rbHPosFree;
        private System.Windows.Forms.RadioButton rbHPosFixed;
        private System.Windows.Forms.Label lblHPosFieldNumber;
        private System.Windows.Forms.NumericUpDown nudHPosLineNumber;
        private System.Windows.Forms.NumericUpDown nudHPosStartCol;
        private System.Windows.Forms.NumericUpDown nudVPosLineNumber;
        private System.Windows.Forms.NumericUpDown nudFormatOptionsLength;
        private System.Windows.Forms.Label lblFormatOptionsLength;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox cbxTrimField;
        private System.Windows.Forms.Label lblParamStringID;
        private System.Windows.Forms.TextBox dfParamDesc;
        private System.Windows.Forms.Label lblParamDesc;
        private System.Windows.Forms.ComboBox cmbParamsAutoselect;
        private System.Windows.Forms.Label lblParamsAutoselect;
        private System.Windows.Forms.ComboBox cmbParamsAuthoselectDelimiter;
        private System.Windows.Forms.Label lblParamsAuthoselectDelimiter;
        private System.Windows.Forms.Button pbClear2FileValue;
        private System.Windows.Forms.TextBox dfInitValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
