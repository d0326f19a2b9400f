namespace nmProjSettings {
  partial class iosoProjParamsGridCtl {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent() {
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
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
      this.dgMain = new nmWinControls.lornetroDataGridView();
      this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colStringID = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLinked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.colModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colDataType = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colRefPoint = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.colLineNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colFormat = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.colPosType = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.colFieldNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colDelimiter = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.colNumericOnly = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.colFirstPos = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colPrecision = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.colAlignType = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.colLeaderPlus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.colPredefinedValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.dgMain)).BeginInit();
      this.SuspendLayout();
      // 
      // dgMain
      // 
      this.dgMain.AllowUserToAddRows = false;
      this.dgMain.AllowUserToDeleteRows = false;
      this.dgMain.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dgMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.dgMain.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dgMain.ColumnHeadersHeight = 64;
      this.dgMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colName,
            this.colStringID,
            this.colDesc,
            this.colLinked,
            this.colModel,
            this.colFile,
            this.colType,
            this.colDataType,
            this.colRefPoint,
            this.colLineNumber,
            this.colFormat,
            this.colPosType,
            this.colFieldNumber,
            this.colDelimiter,
            this.colNumericOnly,
            this.colFirstPos,
            this.colLength,
            this.colPrecision,
            this.colAlignType,
            this.colLeaderPlus,
            this.colPredefinedValue});
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle2.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgMain.DefaultCellStyle = dataGridViewCellStyle2;
      this.dgMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgMain.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.dgMain.EnableHeadersVisualStyles = false;
      this.dgMain.GridColor = System.Drawing.Color.FromArgb(198, 198, 198);
      this.dgMain.Location = new System.Drawing.Point(0, 0);
      this.dgMain.MultiSelect = false;
      this.dgMain.Name = "dgMain";
      this.dgMain.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
      this.dgMain.RowHeadersVisible = false;
      this.dgMain.RowHeadersWidth = 24;
      dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.dgMain.RowsDefaultCellStyle = dataGridViewCellStyle4;
      this.dgMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgMain.Size = new System.Drawing.Size(1464, 227);
      this.dgMain.TabIndex = 6;
      this.dgMain.InitNudEditor += new nmWinControls.lornetroDataGridView.InitNudEditorEventHandler(this.dgMain_InitNudEditor);
      this.dgMain.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgMain_CellBeginEdit);
      this.dgMain.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellContentClick);
      this.dgMain.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_CellEndEdit);
      this.dgMain.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgMain_DataError);
      this.dgMain.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgMain_EditingControlShowing);
      this.dgMain.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgMain_RowEnter);
      // 
      // colNumber
      // 
      dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colNumber.DefaultCellStyle = dataGridViewCellStyle5;
      this.colNumber.Frozen = true;
      this.colNumber.HeaderText = "№";
      this.colNumber.MinimumWidth = 6;
      this.colNumber.Name = "colNumber";
      this.colNumber.ReadOnly = true;
      this.colNumber.Width = 36;
      // 
      // colName
      // 
      dataGridViewCellStyle6.BackColor = System.Drawing.Color.White;
      dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.colName.DefaultCellStyle = dataGridViewCellStyle6;
      this.colName.Frozen = true;
      this.colName.HeaderText = "Параметр";
      this.colName.MinimumWidth = 6;
      this.colName.Name = "colName";
      this.colName.Width = 150;
      // 
      // colStringID
      // 
      dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colStringID.DefaultCellStyle = dataGridViewCellStyle7;
      this.colStringID.Frozen = true;
      this.colStringID.HeaderText = "ID";
      this.colStringID.MinimumWidth = 6;
      this.colStringID.Name = "colStringID";
      this.colStringID.ReadOnly = true;
      this.colStringID.Width = 60;
      // 
      // colDesc
      // 
      dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colDesc.DefaultCellStyle = dataGridViewCellStyle8;
      this.colDesc.Frozen = true;
      this.colDesc.HeaderText = "Описание";
      this.colDesc.MinimumWidth = 6;
      this.colDesc.Name = "colDesc";
      this.colDesc.Width = 125;
      // 
      // colLinked
      // 
      dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle9.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle9.NullValue = false;
      this.colLinked.DefaultCellStyle = dataGridViewCellStyle9;
      this.colLinked.Frozen = true;
      this.colLinked.HeaderText = "Связан с файлом";
      this.colLinked.MinimumWidth = 6;
      this.colLinked.Name = "colLinked";
      this.colLinked.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colLinked.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colLinked.Visible = false;
      this.colLinked.Width = 60;
      // 
      // colModel
      // 
      dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle10.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colModel.DefaultCellStyle = dataGridViewCellStyle10;
      this.colModel.HeaderText = "Модель";
      this.colModel.MinimumWidth = 6;
      this.colModel.Name = "colModel";
      this.colModel.ReadOnly = true;
      this.colModel.Width = 80;
      // 
      // colFile
      // 
      dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle11.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colFile.DefaultCellStyle = dataGridViewCellStyle11;
      this.colFile.HeaderText = "Файл";
      this.colFile.MinimumWidth = 6;
      this.colFile.Name = "colFile";
      this.colFile.ReadOnly = true;
      this.colFile.Width = 80;
      // 
      // colType
      // 
      dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle12.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colType.DefaultCellStyle = dataGridViewCellStyle12;
      this.colType.HeaderText = "Тип передачи";
      this.colType.MinimumWidth = 6;
      this.colType.Name = "colType";
      this.colType.ReadOnly = true;
      this.colType.Width = 80;
      // 
      // colDataType
      // 
      dataGridViewCellStyle13.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
      dataGridViewCellStyle13.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colDataType.DefaultCellStyle = dataGridViewCellStyle13;
      this.colDataType.HeaderText = "Тип данных";
      this.colDataType.MinimumWidth = 6;
      this.colDataType.Name = "colDataType";
      this.colDataType.ReadOnly = true;
      this.colDataType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colDataType.Visible = false;
      this.colDataType.Width = 80;
      // 
      // colRefPoint
      // 
      dataGridViewCellStyle14.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colRefPoint.DefaultCellStyle = dataGridViewCellStyle14;
      this.colRefPoint.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
      this.colRefPoint.DisplayStyleForCurrentCellOnly = true;
      this.colRefPoint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.colRefPoint.HeaderText = "Ссылочная строка";
      this.colRefPoint.MinimumWidth = 6;
      this.colRefPoint.Name = "colRefPoint";
      this.colRefPoint.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colRefPoint.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colRefPoint.Width = 120;
      // 
      // colLineNumber
      // 
      dataGridViewCellStyle15.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colLineNumber.DefaultCellStyle = dataGridViewCellStyle15;
      this.colLineNumber.HeaderText = "Номер строки";
      this.colLineNumber.MinimumWidth = 6;
      this.colLineNumber.Name = "colLineNumber";
      this.colLineNumber.Width = 60;
      // 
      // colFormat
      // 
      dataGridViewCellStyle16.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colFormat.DefaultCellStyle = dataGridViewCellStyle16;
      this.colFormat.DisplayStyleForCurrentCellOnly = true;
      this.colFormat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.colFormat.HeaderText = "Формат";
      this.colFormat.Items.AddRange(new object[] {
            "Целочисленный",
            "Вещественный",
            "Экспоненциальный"});
      this.colFormat.MinimumWidth = 6;
      this.colFormat.Name = "colFormat";
      this.colFormat.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colFormat.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colFormat.Width = 125;
      // 
      // colPosType
      // 
      dataGridViewCellStyle17.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colPosType.DefaultCellStyle = dataGridViewCellStyle17;
      this.colPosType.DisplayStyleForCurrentCellOnly = true;
      this.colPosType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.colPosType.HeaderText = "Способ привязки";
      this.colPosType.Items.AddRange(new object[] {
            "Свободный",
            "Фиксированный"});
      this.colPosType.MinimumWidth = 6;
      this.colPosType.Name = "colPosType";
      this.colPosType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colPosType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colPosType.Width = 125;
      // 
      // colFieldNumber
      // 
      dataGridViewCellStyle18.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colFieldNumber.DefaultCellStyle = dataGridViewCellStyle18;
      this.colFieldNumber.HeaderText = "Номер поля";
      this.colFieldNumber.MinimumWidth = 6;
      this.colFieldNumber.Name = "colFieldNumber";
      this.colFieldNumber.Width = 60;
      // 
      // colDelimiter
      // 
      dataGridViewCellStyle19.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colDelimiter.DefaultCellStyle = dataGridViewCellStyle19;
      this.colDelimiter.DisplayStyleForCurrentCellOnly = true;
      this.colDelimiter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.colDelimiter.HeaderText = "Разделители";
      this.colDelimiter.Items.AddRange(new object[] {
            "Пробел",
            "Табуляция",
            "Точка с запятой",
            "Другой"});
      this.colDelimiter.MinimumWidth = 6;
      this.colDelimiter.Name = "colDelimiter";
      this.colDelimiter.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colDelimiter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colDelimiter.Width = 125;
      // 
      // colNumericOnly
      // 
      dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle20.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle20.NullValue = false;
      this.colNumericOnly.DefaultCellStyle = dataGridViewCellStyle20;
      this.colNumericOnly.HeaderText = "Только цифры";
      this.colNumericOnly.MinimumWidth = 6;
      this.colNumericOnly.Name = "colNumericOnly";
      this.colNumericOnly.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colNumericOnly.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colNumericOnly.Visible = false;
      this.colNumericOnly.Width = 60;
      // 
      // colFirstPos
      // 
      dataGridViewCellStyle21.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colFirstPos.DefaultCellStyle = dataGridViewCellStyle21;
      this.colFirstPos.HeaderText = "Первая позиция";
      this.colFirstPos.MinimumWidth = 6;
      this.colFirstPos.Name = "colFirstPos";
      this.colFirstPos.Width = 70;
      // 
      // colLength
      // 
      dataGridViewCellStyle22.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colLength.DefaultCellStyle = dataGridViewCellStyle22;
      this.colLength.HeaderText = "Длина";
      this.colLength.MinimumWidth = 6;
      this.colLength.Name = "colLength";
      this.colLength.Width = 50;
      // 
      // colPrecision
      // 
      dataGridViewCellStyle23.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colPrecision.DefaultCellStyle = dataGridViewCellStyle23;
      this.colPrecision.HeaderText = "Точность";
      this.colPrecision.MinimumWidth = 6;
      this.colPrecision.Name = "colPrecision";
      this.colPrecision.Width = 70;
      // 
      // colAlignType
      // 
      dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle24.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle24.NullValue = false;
      this.colAlignType.DefaultCellStyle = dataGridViewCellStyle24;
      this.colAlignType.HeaderText = "По левому краю";
      this.colAlignType.MinimumWidth = 6;
      this.colAlignType.Name = "colAlignType";
      this.colAlignType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colAlignType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colAlignType.Visible = false;
      this.colAlignType.Width = 60;
      // 
      // colLeaderPlus
      // 
      dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle25.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      dataGridViewCellStyle25.NullValue = false;
      this.colLeaderPlus.DefaultCellStyle = dataGridViewCellStyle25;
      this.colLeaderPlus.HeaderText = "Знак полож.числа";
      this.colLeaderPlus.MinimumWidth = 6;
      this.colLeaderPlus.Name = "colLeaderPlus";
      this.colLeaderPlus.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.colLeaderPlus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.colLeaderPlus.Visible = false;
      this.colLeaderPlus.Width = 60;
      // 
      // colPredefinedValue
      // 
      dataGridViewCellStyle26.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
      this.colPredefinedValue.DefaultCellStyle = dataGridViewCellStyle26;
      this.colPredefinedValue.HeaderText = "Значение";
      this.colPredefinedValue.MinimumWidth = 6;
      this.colPredefinedValue.Name = "colPredefinedValue";
      this.colPredefinedValue.Width = 125;
      // 
      // iosoProjParamsGridCtl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.dgMain);
      this.Name = "iosoProjParamsGridCtl";
      this.Size = new System.Drawing.Size(1464, 227);
      ((System.ComponentModel.ISupportInitialize)(this.dgMain)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    private nmWinControls.lornetroDataGridView dgMain;
    private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
    private System.Windows.Forms.DataGridViewTextBoxColumn colName;
    private System.Windows.Forms.DataGridViewTextBoxColumn colStringID;
    private System.Windows.Forms.DataGridViewTextBoxColumn colDesc;
    private System.Windows.Forms.DataGridViewCheckBoxColumn colLinked;
    private System.Windows.Forms.DataGridViewTextBoxColumn colModel;
    private System.Windows.Forms.DataGridViewTextBoxColumn colFile;
    private System.Windows.Forms.DataGridViewTextBoxColumn colType;
    private System.Windows.Forms.DataGridViewTextBoxColumn colDataType;
    private System.Windows.Forms.DataGridViewComboBoxColumn colRefPoint;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLineNumber;
    private System.Windows.Forms.DataGridViewComboBoxColumn colFormat;
    private System.Windows.Forms.DataGridViewComboBoxColumn colPosType;
    private System.Windows.Forms.DataGridViewTextBoxColumn colFieldNumber;
    private System.Windows.Forms.DataGridViewComboBoxColumn colDelimiter;
    private System.Windows.Forms.DataGridViewCheckBoxColumn colNumericOnly;
    private System.Windows.Forms.DataGridViewTextBoxColumn colFirstPos;
    private System.Windows.Forms.DataGridViewTextBoxColumn colLength;
    private System.Windows.Forms.DataGridViewTextBoxColumn colPrecision;
    private System.Windows.Forms.DataGridViewCheckBoxColumn colAlignType;
    private System.Windows.Forms.DataGridViewCheckBoxColumn colLeaderPlus;
    private System.Windows.Forms.DataGridViewTextBoxColumn colPredefinedValue;
  }
}
