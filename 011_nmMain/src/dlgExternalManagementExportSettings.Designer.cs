namespace nmMain
{
    partial class dlgExternalManagementExportSettings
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgExternalManagementExportSettings));
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.lblTaskFilePath = new System.Windows.Forms.Label();
            this.dfTaskFilePath = new System.Windows.Forms.TextBox();
            this.pbTaskFilePath = new System.Windows.Forms.Button();
            this.dfProjectFilePath = new System.Windows.Forms.TextBox();
            this.lblProjectFilePath = new System.Windows.Forms.Label();
            this.cbxAutorun = new System.Windows.Forms.CheckBox();
            this.cbxTaskFileDirectoryIsCurrent = new System.Windows.Forms.CheckBox();
            this.cmbComputationMode = new System.Windows.Forms.ComboBox();
            this.lblComputationMode = new System.Windows.Forms.Label();
            this.lblStartMode = new System.Windows.Forms.Label();
            this.cmbStartMode = new System.Windows.Forms.ComboBox();
            this.lblWaitingMode = new System.Windows.Forms.Label();
            this.cmbWaitingMode = new System.Windows.Forms.ComboBox();
            this.cbxSaveOnStop = new System.Windows.Forms.CheckBox();
            this.cbxExitOnStop = new System.Windows.Forms.CheckBox();
            this.cbxVisible = new System.Windows.Forms.CheckBox();
            this.pbWorkPath = new System.Windows.Forms.Button();
            this.dfWorkPath = new System.Windows.Forms.TextBox();
            this.lblWorkPath = new System.Windows.Forms.Label();
            this.dfInitDataFile = new System.Windows.Forms.TextBox();
            this.lblInitDataFile = new System.Windows.Forms.Label();
            this.dfReportFileCurrent = new System.Windows.Forms.TextBox();
            this.lblReportFileCurrent = new System.Windows.Forms.Label();
            this.dfReportFileCurrentProtocol = new System.Windows.Forms.TextBox();
            this.lblReportFileCurrentProtocol = new System.Windows.Forms.Label();
            this.dfReportFileCurrentPareto = new System.Windows.Forms.TextBox();
            this.lblReportFileCurrentPareto = new System.Windows.Forms.Label();
            this.dfReportFileResult = new System.Windows.Forms.TextBox();
            this.lblReportFileResult = new System.Windows.Forms.Label();
            this.dfReportFileResultProtocol = new System.Windows.Forms.TextBox();
            this.lblReportFileResultProtocol = new System.Windows.Forms.Label();
            this.dfReportFileResultPareto = new System.Windows.Forms.TextBox();
            this.lblReportFileResultPareto = new System.Windows.Forms.Label();
            this.lblResultParetoSelectorType = new System.Windows.Forms.Label();
            this.cmbResultParetoSelectorType = new System.Windows.Forms.ComboBox();
            this.lblParetoContentType = new System.Windows.Forms.Label();
            this.cmbParetoContentType = new System.Windows.Forms.ComboBox();
            this.lblReportFileRecordingDirection = new System.Windows.Forms.Label();
            this.cmbReportFileRecordingDirection = new System.Windows.Forms.ComboBox();
            this.dfCommandFile = new System.Windows.Forms.TextBox();
            this.lblCommandFile = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.pageRoot = new System.Windows.Forms.TabPage();
            this.pageModels = new System.Windows.Forms.TabPage();
            this.lblModelsHelp = new System.Windows.Forms.Label();
            this.cbxExportModelsSettings = new System.Windows.Forms.CheckBox();
            this.pageOptimization = new System.Windows.Forms.TabPage();
            this.lblOptimizationHelp = new System.Windows.Forms.Label();
            this.cbxExportOptimizationSettings = new System.Windows.Forms.CheckBox();
            this.tabMain.SuspendLayout();
            this.pageRoot.SuspendLayout();
            this.pageModels.SuspendLayout();
            this.pageOptimization.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(640, 561);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(64, 22);
            this.pbCancel.TabIndex = 15;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.Enabled = false;
            this.pbOk.Location = new System.Drawing.Point(562, 561);
            this.pbOk.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(68, 22);
            this.pbOk.TabIndex = 14;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lblTaskFilePath
            // 
            this.lblTaskFilePath.AutoSize = true;
            this.lblTaskFilePath.Location = new System.Drawing.Point(9, 7);
            this.lblTaskFilePath.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTaskFilePath.Name = "lblTaskFilePath";
            this.lblTaskFilePath.Size = new System.Drawing.Size(84, 13);
            this.lblTaskFilePath.TabIndex = 16;
            this.lblTaskFilePath.Text = "Файл задания:";
            // 
            // dfTaskFilePath
            // 
            this.dfTaskFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfTaskFilePath.Location = new System.Drawing.Point(115, 6);
            this.dfTaskFilePath.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfTaskFilePath.Name = "dfTaskFilePath";
            this.dfTaskFilePath.Size = new System.Drawing.Size(570, 20);
            this.dfTaskFilePath.TabIndex = 17;
            this.dfTaskFilePath.TextChanged += new System.EventHandler(this.dfTaskFilePath_TextChanged);
            // 
            // pbTaskFilePath
            // 
            this.pbTaskFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbTaskFilePath.Location = new System.Drawing.Point(683, 5);
            this.pbTaskFilePath.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbTaskFilePath.Name = "pbTaskFilePath";
            this.pbTaskFilePath.Size = new System.Drawing.Size(22, 20);
            this.pbTaskFilePath.TabIndex = 18;
            this.pbTaskFilePath.Text = "...";
            this.pbTaskFilePath.UseVisualStyleBackColor = true;
            this.pbTaskFilePath.Click += new System.EventHandler(this.pbTaskFilePath_Click);
            // 
            // dfProjectFilePath
            // 
            this.dfProjectFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfProjectFilePath.Location = new System.Drawing.Point(103, 5);
            this.dfProjectFilePath.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfProjectFilePath.Name = "dfProjectFilePath";
            this.dfProjectFilePath.ReadOnly = true;
            this.dfProjectFilePath.Size = new System.Drawing.Size(566, 20);
            this.dfProjectFilePath.TabIndex = 20;
            // 
            // lblProjectFilePath
            // 
            this.lblProjectFilePath.AutoSize = true;
            this.lblProjectFilePath.Location = new System.Drawing.Point(5, 6);
            this.lblProjectFilePath.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblProjectFilePath.Name = "lblProjectFilePath";
            this.lblProjectFilePath.Size = new System.Drawing.Size(76, 13);
            this.lblProjectFilePath.TabIndex = 19;
            this.lblProjectFilePath.Text = "Проект LORNETRO:";
            // 
            // cbxAutorun
            // 
            this.cbxAutorun.AutoSize = true;
            this.cbxAutorun.Location = new System.Drawing.Point(8, 50);
            this.cbxAutorun.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxAutorun.Name = "cbxAutorun";
            this.cbxAutorun.Size = new System.Drawing.Size(128, 17);
            this.cbxAutorun.TabIndex = 21;
            this.cbxAutorun.Text = "Автозапуск расчета";
            this.cbxAutorun.UseVisualStyleBackColor = true;
            // 
            // cbxTaskFileDirectoryIsCurrent
            // 
            this.cbxTaskFileDirectoryIsCurrent.AutoSize = true;
            this.cbxTaskFileDirectoryIsCurrent.Location = new System.Drawing.Point(8, 28);
            this.cbxTaskFileDirectoryIsCurrent.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxTaskFileDirectoryIsCurrent.Name = "cbxTaskFileDirectoryIsCurrent";
            this.cbxTaskFileDirectoryIsCurrent.Size = new System.Drawing.Size(308, 17);
            this.cbxTaskFileDirectoryIsCurrent.TabIndex = 22;
            this.cbxTaskFileDirectoryIsCurrent.Text = "Считать текущим каталогом путь до файла с заданием";
            this.cbxTaskFileDirectoryIsCurrent.UseVisualStyleBackColor = true;
            // 
            // cmbComputationMode
            // 
            this.cmbComputationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbComputationMode.FormattingEnabled = true;
            this.cmbComputationMode.Items.AddRange(new object[] {
            "Параметрия",
            "Оптимизация"});
            this.cmbComputationMode.Location = new System.Drawing.Point(114, 79);
            this.cmbComputationMode.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbComputationMode.Name = "cmbComputationMode";
            this.cmbComputationMode.Size = new System.Drawing.Size(142, 21);
            this.cmbComputationMode.TabIndex = 23;
            // 
            // lblComputationMode
            // 
            this.lblComputationMode.AutoSize = true;
            this.lblComputationMode.Location = new System.Drawing.Point(5, 81);
            this.lblComputationMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblComputationMode.Name = "lblComputationMode";
            this.lblComputationMode.Size = new System.Drawing.Size(109, 13);
            this.lblComputationMode.TabIndex = 24;
            this.lblComputationMode.Text = "Режим вычислений:";
            // 
            // lblStartMode
            // 
            this.lblStartMode.AutoSize = true;
            this.lblStartMode.Location = new System.Drawing.Point(5, 106);
            this.lblStartMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStartMode.Name = "lblStartMode";
            this.lblStartMode.Size = new System.Drawing.Size(89, 13);
            this.lblStartMode.TabIndex = 26;
            this.lblStartMode.Text = "Режим запуска:";
            // 
            // cmbStartMode
            // 
            this.cmbStartMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStartMode.FormattingEnabled = true;
            this.cmbStartMode.Items.AddRange(new object[] {
            "Продолжение",
            "Перезапуск"});
            this.cmbStartMode.Location = new System.Drawing.Point(114, 103);
            this.cmbStartMode.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbStartMode.Name = "cmbStartMode";
            this.cmbStartMode.Size = new System.Drawing.Size(142, 21);
            this.cmbStartMode.TabIndex = 25;
            // 
            // lblWaitingMode
            // 
            this.lblWaitingMode.AutoSize = true;
            this.lblWaitingMode.Location = new System.Drawing.Point(5, 130);
            this.lblWaitingMode.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblWaitingMode.Name = "lblWaitingMode";
            this.lblWaitingMode.Size = new System.Drawing.Size(98, 13);
            this.lblWaitingMode.TabIndex = 28;
            this.lblWaitingMode.Text = "Режим ожидания:";
            // 
            // cmbWaitingMode
            // 
            this.cmbWaitingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWaitingMode.FormattingEnabled = true;
            this.cmbWaitingMode.Items.AddRange(new object[] {
            "Отключен",
            "После каждой точки"});
            this.cmbWaitingMode.Location = new System.Drawing.Point(114, 128);
            this.cmbWaitingMode.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbWaitingMode.Name = "cmbWaitingMode";
            this.cmbWaitingMode.Size = new System.Drawing.Size(142, 21);
            this.cmbWaitingMode.TabIndex = 27;
            // 
            // cbxSaveOnStop
            // 
            this.cbxSaveOnStop.AutoSize = true;
            this.cbxSaveOnStop.Location = new System.Drawing.Point(8, 152);
            this.cbxSaveOnStop.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxSaveOnStop.Name = "cbxSaveOnStop";
            this.cbxSaveOnStop.Size = new System.Drawing.Size(323, 17);
            this.cbxSaveOnStop.TabIndex = 29;
            this.cbxSaveOnStop.Text = "Автосохранение проекта LORNETRO после завершения расчета";
            this.cbxSaveOnStop.UseVisualStyleBackColor = true;
            // 
            // cbxExitOnStop
            // 
            this.cbxExitOnStop.AutoSize = true;
            this.cbxExitOnStop.Checked = true;
            this.cbxExitOnStop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxExitOnStop.Location = new System.Drawing.Point(8, 174);
            this.cbxExitOnStop.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxExitOnStop.Name = "cbxExitOnStop";
            this.cbxExitOnStop.Size = new System.Drawing.Size(252, 17);
            this.cbxExitOnStop.TabIndex = 30;
            this.cbxExitOnStop.Text = "Закрывать LORNETRO после завершения расчета";
            this.cbxExitOnStop.UseVisualStyleBackColor = true;
            // 
            // cbxVisible
            // 
            this.cbxVisible.AutoSize = true;
            this.cbxVisible.Location = new System.Drawing.Point(8, 196);
            this.cbxVisible.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxVisible.Name = "cbxVisible";
            this.cbxVisible.Size = new System.Drawing.Size(145, 17);
            this.cbxVisible.TabIndex = 31;
            this.cbxVisible.Text = "Показывать окно LORNETRO";
            this.cbxVisible.UseVisualStyleBackColor = true;
            // 
            // pbWorkPath
            // 
            this.pbWorkPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbWorkPath.Location = new System.Drawing.Point(668, 217);
            this.pbWorkPath.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbWorkPath.Name = "pbWorkPath";
            this.pbWorkPath.Size = new System.Drawing.Size(22, 20);
            this.pbWorkPath.TabIndex = 34;
            this.pbWorkPath.Text = "...";
            this.pbWorkPath.UseVisualStyleBackColor = true;
            // 
            // dfWorkPath
            // 
            this.dfWorkPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfWorkPath.Location = new System.Drawing.Point(257, 218);
            this.dfWorkPath.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfWorkPath.Name = "dfWorkPath";
            this.dfWorkPath.Size = new System.Drawing.Size(412, 20);
            this.dfWorkPath.TabIndex = 33;
            // 
            // lblWorkPath
            // 
            this.lblWorkPath.AutoSize = true;
            this.lblWorkPath.Location = new System.Drawing.Point(5, 219);
            this.lblWorkPath.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblWorkPath.Name = "lblWorkPath";
            this.lblWorkPath.Size = new System.Drawing.Size(255, 13);
            this.lblWorkPath.TabIndex = 32;
            this.lblWorkPath.Text = "Каталог обмена данными внешнего управления:";
            // 
            // dfInitDataFile
            // 
            this.dfInitDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfInitDataFile.Location = new System.Drawing.Point(257, 240);
            this.dfInitDataFile.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfInitDataFile.Name = "dfInitDataFile";
            this.dfInitDataFile.Size = new System.Drawing.Size(412, 20);
            this.dfInitDataFile.TabIndex = 36;
            // 
            // lblInitDataFile
            // 
            this.lblInitDataFile.AutoSize = true;
            this.lblInitDataFile.Location = new System.Drawing.Point(5, 242);
            this.lblInitDataFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblInitDataFile.Name = "lblInitDataFile";
            this.lblInitDataFile.Size = new System.Drawing.Size(160, 13);
            this.lblInitDataFile.TabIndex = 35;
            this.lblInitDataFile.Text = "Файл инициализации данных:";
            // 
            // dfReportFileCurrent
            // 
            this.dfReportFileCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReportFileCurrent.Location = new System.Drawing.Point(257, 263);
            this.dfReportFileCurrent.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfReportFileCurrent.Name = "dfReportFileCurrent";
            this.dfReportFileCurrent.Size = new System.Drawing.Size(412, 20);
            this.dfReportFileCurrent.TabIndex = 38;
            // 
            // lblReportFileCurrent
            // 
            this.lblReportFileCurrent.AutoSize = true;
            this.lblReportFileCurrent.Location = new System.Drawing.Point(5, 265);
            this.lblReportFileCurrent.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileCurrent.Name = "lblReportFileCurrent";
            this.lblReportFileCurrent.Size = new System.Drawing.Size(126, 13);
            this.lblReportFileCurrent.TabIndex = 37;
            this.lblReportFileCurrent.Text = "Файл текущего отчета:";
            // 
            // dfReportFileCurrentProtocol
            // 
            this.dfReportFileCurrentProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReportFileCurrentProtocol.Location = new System.Drawing.Point(257, 286);
            this.dfReportFileCurrentProtocol.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfReportFileCurrentProtocol.Name = "dfReportFileCurrentProtocol";
            this.dfReportFileCurrentProtocol.Size = new System.Drawing.Size(412, 20);
            this.dfReportFileCurrentProtocol.TabIndex = 42;
            // 
            // lblReportFileCurrentProtocol
            // 
            this.lblReportFileCurrentProtocol.AutoSize = true;
            this.lblReportFileCurrentProtocol.Location = new System.Drawing.Point(5, 288);
            this.lblReportFileCurrentProtocol.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileCurrentProtocol.Name = "lblReportFileCurrentProtocol";
            this.lblReportFileCurrentProtocol.Size = new System.Drawing.Size(146, 13);
            this.lblReportFileCurrentProtocol.TabIndex = 41;
            this.lblReportFileCurrentProtocol.Text = "Файл текущего протокола:";
            // 
            // dfReportFileCurrentPareto
            // 
            this.dfReportFileCurrentPareto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReportFileCurrentPareto.Location = new System.Drawing.Point(257, 309);
            this.dfReportFileCurrentPareto.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfReportFileCurrentPareto.Name = "dfReportFileCurrentPareto";
            this.dfReportFileCurrentPareto.Size = new System.Drawing.Size(412, 20);
            this.dfReportFileCurrentPareto.TabIndex = 44;
            // 
            // lblReportFileCurrentPareto
            // 
            this.lblReportFileCurrentPareto.AutoSize = true;
            this.lblReportFileCurrentPareto.Location = new System.Drawing.Point(5, 310);
            this.lblReportFileCurrentPareto.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileCurrentPareto.Name = "lblReportFileCurrentPareto";
            this.lblReportFileCurrentPareto.Size = new System.Drawing.Size(200, 13);
            this.lblReportFileCurrentPareto.TabIndex = 43;
            this.lblReportFileCurrentPareto.Text = "Файл текущего списка точек Парето:";
            // 
            // dfReportFileResult
            // 
            this.dfReportFileResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReportFileResult.Location = new System.Drawing.Point(257, 332);
            this.dfReportFileResult.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfReportFileResult.Name = "dfReportFileResult";
            this.dfReportFileResult.Size = new System.Drawing.Size(412, 20);
            this.dfReportFileResult.TabIndex = 46;
            // 
            // lblReportFileResult
            // 
            this.lblReportFileResult.AutoSize = true;
            this.lblReportFileResult.Location = new System.Drawing.Point(5, 333);
            this.lblReportFileResult.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileResult.Name = "lblReportFileResult";
            this.lblReportFileResult.Size = new System.Drawing.Size(129, 13);
            this.lblReportFileResult.TabIndex = 45;
            this.lblReportFileResult.Text = "Файл итогового отчета:";
            // 
            // dfReportFileResultProtocol
            // 
            this.dfReportFileResultProtocol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReportFileResultProtocol.Location = new System.Drawing.Point(257, 354);
            this.dfReportFileResultProtocol.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfReportFileResultProtocol.Name = "dfReportFileResultProtocol";
            this.dfReportFileResultProtocol.Size = new System.Drawing.Size(412, 20);
            this.dfReportFileResultProtocol.TabIndex = 48;
            // 
            // lblReportFileResultProtocol
            // 
            this.lblReportFileResultProtocol.AutoSize = true;
            this.lblReportFileResultProtocol.Location = new System.Drawing.Point(5, 356);
            this.lblReportFileResultProtocol.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileResultProtocol.Name = "lblReportFileResultProtocol";
            this.lblReportFileResultProtocol.Size = new System.Drawing.Size(149, 13);
            this.lblReportFileResultProtocol.TabIndex = 47;
            this.lblReportFileResultProtocol.Text = "Файл итогового протокола:";
            // 
            // dfReportFileResultPareto
            // 
            this.dfReportFileResultPareto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReportFileResultPareto.Location = new System.Drawing.Point(257, 377);
            this.dfReportFileResultPareto.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfReportFileResultPareto.Name = "dfReportFileResultPareto";
            this.dfReportFileResultPareto.Size = new System.Drawing.Size(412, 20);
            this.dfReportFileResultPareto.TabIndex = 50;
            // 
            // lblReportFileResultPareto
            // 
            this.lblReportFileResultPareto.AutoSize = true;
            this.lblReportFileResultPareto.Location = new System.Drawing.Point(5, 379);
            this.lblReportFileResultPareto.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileResultPareto.Name = "lblReportFileResultPareto";
            this.lblReportFileResultPareto.Size = new System.Drawing.Size(203, 13);
            this.lblReportFileResultPareto.TabIndex = 49;
            this.lblReportFileResultPareto.Text = "Файл итогового списка точек Парето:";
            // 
            // lblResultParetoSelectorType
            // 
            this.lblResultParetoSelectorType.AutoSize = true;
            this.lblResultParetoSelectorType.Location = new System.Drawing.Point(5, 401);
            this.lblResultParetoSelectorType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblResultParetoSelectorType.Name = "lblResultParetoSelectorType";
            this.lblResultParetoSelectorType.Size = new System.Drawing.Size(245, 13);
            this.lblResultParetoSelectorType.TabIndex = 52;
            this.lblResultParetoSelectorType.Text = "Состав файла итогового списка точек Парето:";
            // 
            // cmbResultParetoSelectorType
            // 
            this.cmbResultParetoSelectorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResultParetoSelectorType.FormattingEnabled = true;
            this.cmbResultParetoSelectorType.Items.AddRange(new object[] {
            "Последняя итерация",
            "Все итерации"});
            this.cmbResultParetoSelectorType.Location = new System.Drawing.Point(257, 400);
            this.cmbResultParetoSelectorType.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbResultParetoSelectorType.Name = "cmbResultParetoSelectorType";
            this.cmbResultParetoSelectorType.Size = new System.Drawing.Size(130, 21);
            this.cmbResultParetoSelectorType.TabIndex = 51;
            // 
            // lblParetoContentType
            // 
            this.lblParetoContentType.AutoSize = true;
            this.lblParetoContentType.Location = new System.Drawing.Point(5, 426);
            this.lblParetoContentType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblParetoContentType.Name = "lblParetoContentType";
            this.lblParetoContentType.Size = new System.Drawing.Size(174, 13);
            this.lblParetoContentType.TabIndex = 54;
            this.lblParetoContentType.Text = "Формат описания точек Парето:";
            // 
            // cmbParetoContentType
            // 
            this.cmbParetoContentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParetoContentType.FormattingEnabled = true;
            this.cmbParetoContentType.Items.AddRange(new object[] {
            "Только номера обращений",
            "Полная информация"});
            this.cmbParetoContentType.Location = new System.Drawing.Point(257, 423);
            this.cmbParetoContentType.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbParetoContentType.Name = "cmbParetoContentType";
            this.cmbParetoContentType.Size = new System.Drawing.Size(130, 21);
            this.cmbParetoContentType.TabIndex = 53;
            // 
            // lblReportFileRecordingDirection
            // 
            this.lblReportFileRecordingDirection.AutoSize = true;
            this.lblReportFileRecordingDirection.Location = new System.Drawing.Point(5, 450);
            this.lblReportFileRecordingDirection.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblReportFileRecordingDirection.Name = "lblReportFileRecordingDirection";
            this.lblReportFileRecordingDirection.Size = new System.Drawing.Size(162, 13);
            this.lblReportFileRecordingDirection.TabIndex = 56;
            this.lblReportFileRecordingDirection.Text = "Порядок вывода информации:";
            // 
            // cmbReportFileRecordingDirection
            // 
            this.cmbReportFileRecordingDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbReportFileRecordingDirection.FormattingEnabled = true;
            this.cmbReportFileRecordingDirection.Items.AddRange(new object[] {
            "Дописывать в конец",
            "Дописывать в начало"});
            this.cmbReportFileRecordingDirection.Location = new System.Drawing.Point(257, 448);
            this.cmbReportFileRecordingDirection.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cmbReportFileRecordingDirection.Name = "cmbReportFileRecordingDirection";
            this.cmbReportFileRecordingDirection.Size = new System.Drawing.Size(130, 21);
            this.cmbReportFileRecordingDirection.TabIndex = 55;
            // 
            // dfCommandFile
            // 
            this.dfCommandFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dfCommandFile.Location = new System.Drawing.Point(257, 472);
            this.dfCommandFile.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.dfCommandFile.Name = "dfCommandFile";
            this.dfCommandFile.Size = new System.Drawing.Size(412, 20);
            this.dfCommandFile.TabIndex = 58;
            // 
            // lblCommandFile
            // 
            this.lblCommandFile.AutoSize = true;
            this.lblCommandFile.Location = new System.Drawing.Point(5, 474);
            this.lblCommandFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCommandFile.Name = "lblCommandFile";
            this.lblCommandFile.Size = new System.Drawing.Size(98, 13);
            this.lblCommandFile.TabIndex = 57;
            this.lblCommandFile.Text = "Командный файл:";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.pageRoot);
            this.tabMain.Controls.Add(this.pageModels);
            this.tabMain.Controls.Add(this.pageOptimization);
            this.tabMain.Location = new System.Drawing.Point(9, 29);
            this.tabMain.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(700, 521);
            this.tabMain.TabIndex = 59;
            // 
            // pageRoot
            // 
            this.pageRoot.Controls.Add(this.dfProjectFilePath);
            this.pageRoot.Controls.Add(this.dfCommandFile);
            this.pageRoot.Controls.Add(this.lblProjectFilePath);
            this.pageRoot.Controls.Add(this.lblCommandFile);
            this.pageRoot.Controls.Add(this.cbxAutorun);
            this.pageRoot.Controls.Add(this.lblReportFileRecordingDirection);
            this.pageRoot.Controls.Add(this.cbxTaskFileDirectoryIsCurrent);
            this.pageRoot.Controls.Add(this.cmbReportFileRecordingDirection);
            this.pageRoot.Controls.Add(this.cmbComputationMode);
            this.pageRoot.Controls.Add(this.lblParetoContentType);
            this.pageRoot.Controls.Add(this.lblComputationMode);
            this.pageRoot.Controls.Add(this.cmbParetoContentType);
            this.pageRoot.Controls.Add(this.cmbStartMode);
            this.pageRoot.Controls.Add(this.lblResultParetoSelectorType);
            this.pageRoot.Controls.Add(this.lblStartMode);
            this.pageRoot.Controls.Add(this.cmbResultParetoSelectorType);
            this.pageRoot.Controls.Add(this.cmbWaitingMode);
            this.pageRoot.Controls.Add(this.dfReportFileResultPareto);
            this.pageRoot.Controls.Add(this.lblWaitingMode);
            this.pageRoot.Controls.Add(this.lblReportFileResultPareto);
            this.pageRoot.Controls.Add(this.cbxSaveOnStop);
            this.pageRoot.Controls.Add(this.dfReportFileResultProtocol);
            this.pageRoot.Controls.Add(this.cbxExitOnStop);
            this.pageRoot.Controls.Add(this.lblReportFileResultProtocol);
            this.pageRoot.Controls.Add(this.cbxVisible);
            this.pageRoot.Controls.Add(this.dfReportFileResult);
            this.pageRoot.Controls.Add(this.lblWorkPath);
            this.pageRoot.Controls.Add(this.lblReportFileResult);
            this.pageRoot.Controls.Add(this.dfWorkPath);
            this.pageRoot.Controls.Add(this.dfReportFileCurrentPareto);
            this.pageRoot.Controls.Add(this.pbWorkPath);
            this.pageRoot.Controls.Add(this.lblReportFileCurrentPareto);
            this.pageRoot.Controls.Add(this.lblInitDataFile);
            this.pageRoot.Controls.Add(this.dfReportFileCurrentProtocol);
            this.pageRoot.Controls.Add(this.dfInitDataFile);
            this.pageRoot.Controls.Add(this.lblReportFileCurrentProtocol);
            this.pageRoot.Controls.Add(this.lblReportFileCurrent);
            this.pageRoot.Controls.Add(this.dfReportFileCurrent);
            this.pageRoot.Location = new System.Drawing.Point(4, 22);
            this.pageRoot.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pageRoot.Name = "pageRoot";
            this.pageRoot.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pageRoot.Size = new System.Drawing.Size(692, 495);
            this.pageRoot.TabIndex = 0;
            this.pageRoot.Text = "Основное";
            this.pageRoot.UseVisualStyleBackColor = true;
            // 
            // pageModels
            // 
            this.pageModels.Controls.Add(this.lblModelsHelp);
            this.pageModels.Controls.Add(this.cbxExportModelsSettings);
            this.pageModels.Location = new System.Drawing.Point(4, 22);
            this.pageModels.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pageModels.Name = "pageModels";
            this.pageModels.Size = new System.Drawing.Size(692, 495);
            this.pageModels.TabIndex = 2;
            this.pageModels.Text = "Модели";
            this.pageModels.UseVisualStyleBackColor = true;
            // 
            // lblModelsHelp
            // 
            this.lblModelsHelp.Location = new System.Drawing.Point(10, 40);
            this.lblModelsHelp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblModelsHelp.Name = "lblModelsHelp";
            this.lblModelsHelp.Size = new System.Drawing.Size(671, 443);
            this.lblModelsHelp.TabIndex = 24;
            this.lblModelsHelp.Text = resources.GetString("lblModelsHelp.Text");
            // 
            // cbxExportModelsSettings
            // 
            this.cbxExportModelsSettings.AutoSize = true;
            this.cbxExportModelsSettings.Checked = true;
            this.cbxExportModelsSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxExportModelsSettings.Location = new System.Drawing.Point(13, 13);
            this.cbxExportModelsSettings.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxExportModelsSettings.Name = "cbxExportModelsSettings";
            this.cbxExportModelsSettings.Size = new System.Drawing.Size(269, 17);
            this.cbxExportModelsSettings.TabIndex = 23;
            this.cbxExportModelsSettings.Text = "Экспортировать доступные настройки моделей";
            this.cbxExportModelsSettings.UseVisualStyleBackColor = true;
            // 
            // pageOptimization
            // 
            this.pageOptimization.Controls.Add(this.lblOptimizationHelp);
            this.pageOptimization.Controls.Add(this.cbxExportOptimizationSettings);
            this.pageOptimization.Location = new System.Drawing.Point(4, 22);
            this.pageOptimization.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pageOptimization.Name = "pageOptimization";
            this.pageOptimization.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pageOptimization.Size = new System.Drawing.Size(692, 495);
            this.pageOptimization.TabIndex = 1;
            this.pageOptimization.Text = "Оптимизация";
            this.pageOptimization.UseVisualStyleBackColor = true;
            // 
            // lblOptimizationHelp
            // 
            this.lblOptimizationHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOptimizationHelp.Location = new System.Drawing.Point(10, 40);
            this.lblOptimizationHelp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOptimizationHelp.Name = "lblOptimizationHelp";
            this.lblOptimizationHelp.Size = new System.Drawing.Size(671, 443);
            this.lblOptimizationHelp.TabIndex = 26;
            this.lblOptimizationHelp.Text = resources.GetString("lblOptimizationHelp.Text");
            // 
            // cbxExportOptimizationSettings
            // 
            this.cbxExportOptimizationSettings.AutoSize = true;
            this.cbxExportOptimizationSettings.Checked = true;
            this.cbxExportOptimizationSettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxExportOptimizationSettings.Location = new System.Drawing.Point(13, 13);
            this.cbxExportOptimizationSettings.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxExportOptimizationSettings.Name = "cbxExportOptimizationSettings";
            this.cbxExportOptimizationSettings.Size = new System.Drawing.Size(330, 17);
            this.cbxExportOptimizationSettings.TabIndex = 25;
            this.cbxExportOptimizationSettings.Text = "Экспортировать доступные настройки задачи оптимизации";
            this.cbxExportOptimizationSettings.UseVisualStyleBackColor = true;
            // 
            // dlgExternalManagementExportSettings
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(713, 592);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.pbTaskFilePath);
            this.Controls.Add(this.dfTaskFilePath);
            this.Controls.Add(this.lblTaskFilePath);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgExternalManagementExportSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Экспорт файла с заданием на внешнее управление";
            this.VisibleChanged += new System.EventHandler(this.dlgExternalManagementExportSettings_VisibleChanged);
            this.tabMain.ResumeLayout(false);
            this.pageRoot.ResumeLayout(false);
            this.pageRoot.PerformLayout();
            this.pageModels.ResumeLayout(false);
            this.pageModels.PerformLayout();
            this.pageOptimization.ResumeLayout(false);
            this.pageOptimization.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Label lblTaskFilePath;
        private System.Windows.Forms.TextBox dfTaskFilePath;
        private System.Windows.Forms.Button pbTaskFilePath;
        private System.Windows.Forms.TextBox dfProjectFilePath;
        private System.Windows.Forms.Label lblProjectFilePath;
        private System.Windows.Forms.CheckBox cbxAutorun;
        private System.Windows.Forms.CheckBox cbxTaskFileDirectoryIsCurrent;
        private System.Windows.Forms.ComboBox cmbComputationMode;
        private System.Windows.Forms.Label lblComputationMode;
        private System.Windows.Forms.Label lblStartMode;
        private System.Windows.Forms.ComboBox cmbStartMode;
        private System.Windows.Forms.Label lblWaitingMode;
        private System.Windows.Forms.ComboBox cmbWaitingMode;
        private System.Windows.Forms.CheckBox cbxSaveOnStop;
        private System.Windows.Forms.CheckBox cbxExitOnStop;
        private System.Windows.Forms.CheckBox cbxVisible;
        private System.Windows.Forms.Button pbWorkPath;
        private System.Windows.Forms.TextBox dfWorkPath;
        private System.Windows.Forms.Label lblWorkPath;
        private System.Windows.Forms.TextBox dfInitDataFile;
        private System.Windows.Forms.Label lblInitDataFile;
        private System.Windows.Forms.TextBox dfReportFileCurrent;
        private System.Windows.Forms.Label lblReportFileCurrent;
        private System.Windows.Forms.TextBox dfReportFileCurrentProtocol;
        private System.Windows.Forms.Label lblReportFileCurrentProtocol;
        private System.Windows.Forms.TextBox dfReportFileCurrentPareto;
        private System.Windows.Forms.Label lblReportFileCurrentPareto;
        private System.Windows.Forms.TextBox dfReportFileResult;
        private System.Windows.Forms.Label lblReportFileResult;
        private System.Windows.Forms.TextBox dfReportFileResultProtocol;
        private System.Windows.Forms.Label lblReportFileResultProtocol;
        private System.Windows.Forms.TextBox dfReportFileResultPareto;
        private System.Windows.Forms.Label lblReportFileResultPareto;
        private System.Windows.Forms.Label lblResultParetoSelectorType;
        private System.Windows.Forms.ComboBox cmbResultParetoSelectorType;
        private System.Windows.Forms.Label lblParetoContentType;
        private System.Windows.Forms.ComboBox cmbParetoContentType;
        private System.Windows.Forms.Label lblReportFileRecordingDirection;
        private System.Windows.Forms.ComboBox cmbReportFileRecordingDirection;
        private System.Windows.Forms.TextBox dfCommandFile;
        private System.Windows.Forms.Label lblCommandFile;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage pageRoot;
        private System.Windows.Forms.TabPage pageOptimization;
        private System.Windows.Forms.TabPage pageModels;
        private System.Windows.Forms.Label lblModelsHelp;
        private System.Windows.Forms.CheckBox cbxExportModelsSettings;
        private System.Windows.Forms.Label lblOptimizationHelp;
        private System.Windows.Forms.CheckBox cbxExportOptimizationSettings;
    }
}
