/*
 * Builds the model-properties dialog: a grouped list of model types on the left and model settings
 * panels on the right, with their event handlers wired up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using iosoLinkLabel = nmWinControls.lornetroLinkLabel;
using nmForm = nmWinControls.nmForm;

namespace nmProjSettings
{
    public partial class dlgModelNew : nmForm
    {
        /// <summary>
        /// Layout is suspended on the containers before children are added and resumed at the end,
        /// so positions are computed once.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgModelNew));
            ListViewGroup listViewGroup1 = new ListViewGroup("Модели", HorizontalAlignment.Left);
            ListViewGroup listViewGroup2 = new ListViewGroup("CAD", HorizontalAlignment.Left);
            ListViewGroup listViewGroup3 = new ListViewGroup("CAE", HorizontalAlignment.Left);
            ListViewGroup listViewGroup4 = new ListViewGroup("Управление", HorizontalAlignment.Left);
            ListViewItem listViewItem1 = new ListViewItem("Обычная модель", 0);
            ListViewItem listViewItem2 = new ListViewItem("Bash скрипт", indx_Loop);
            ListViewItem listViewItem3 = new ListViewItem("Модель SolidWorks", 1);
            ListViewItem listViewItem4 = new ListViewItem("NX", indx_Excel);
            ListViewItem listViewItem5 = new ListViewItem("Модель Creo Parametric", 6);
            ListViewItem listViewItem6 = new ListViewItem("Модель КОМПАС-3D", indx_Mathcad);
            ListViewItem listViewItem7 = new ListViewItem("Модель Flow Vision", 3);
            ListViewItem listViewItem8 = new ListViewItem("Модель ANSYS", 4);
            ListViewItem listViewItem9 = new ListViewItem("ANSYS для Linux", 19);
            ListViewItem listViewItem10 = new ListViewItem("Модель FLOW-3D", 5);
            ListViewItem listViewItem11 = new ListViewItem("Модель Microsoft Excel", 2);
            ListViewItem listViewItem12 = new ListViewItem("Модель Mathcad", 7);
            ListViewItem listViewItem13 = new ListViewItem("Модель MATLAB", 8);
            ListViewItem listViewItem14 = new ListViewItem("Цикл", 9);
            ListViewItem listViewItem15 = new ListViewItem("IronPython ", indx_Matlab);
            ListViewItem listViewItem16 = new ListViewItem("Python", 17);
            ListViewItem listViewItem17 = new ListViewItem("XML API Модель", 20);
            pbCancel = new Button();
            pbOk = new Button();
            toolTip = new ToolTip(components);
            pbSaveProfile = new Button();
            pbLoadProfile = new Button();
            pbNewConnection = new Button();
            imageList1 = new ImageList(components);
            pbEditConnection = new Button();
            pbDeleteConnection = new Button();
            pbNewSSHJob = new Button();
            pbSSHJobFromTemplate = new Button();
            picLocalFolderHint = new PictureBox();
            picRemoteFolderHint = new PictureBox();
            picBoxTimeHint = new PictureBox();
            picHintWarning = new PictureBox();
            picBoxFixConnectionHint = new PictureBox();
            helpProvider = new HelpProvider();
            rbCopyAllFiles = new CheckBox();
            pbBrowseFromNet = new Button();
            nudSec = new NumericUpDown();
            lblSec = new Label();
            nudMin = new NumericUpDown();
            lblMin = new Label();
            nudHour = new NumericUpDown();
            lblHour = new Label();
            nudDay = new NumericUpDown();
            lblDay = new Label();
            cmbModelExeRunType = new ComboBox();
            dfModelRunKeys = new TextBox();
            dfModelLocalPath = new TextBox();
            dfModelPort = new TextBox();
            dfModelIP = new TextBox();
            dfModelDesc = new TextBox();
            dfModelName = new TextBox();
            pbLocalReset = new Button();
            pbLocalPath = new Button();
            lblLocalPath = new Label();
            label1 = new Label();
            lblModelDesc = new Label();
            lblModelName = new Label();
            rbTimeCalcTopLimit = new CheckBox();
            rbShowGUI = new CheckBox();
            lblModelRunKeys = new Label();
            lblModelExeRunType = new Label();
            pbDnotUseLocator = new Button();
            pbModelManualNetSettings = new Button();
            rbUseApproximationModel = new CheckBox();
            dfApproximationModel = new TextBox();
            pbSelectApproximationModel = new Button();
            cmbModelManagement = new ComboBox();
            lblModelManagement = new Label();
            pbModelManagement = new Button();
            lblConnection = new Label();
            label8 = new Label();
            cmbConnection = new ComboBox();
            tbRemoteWorkDir = new TextBox();
            pbBrowseSSHremoteFolder = new Button();
            lblRemoteFolder = new Label();
            lblLocalFolder = new Label();
            pbBrowseLocalFolder = new Button();
            tbLocalWorkDir = new TextBox();
            lblScenarioName = new Label();
            tbSSHJobName = new TextBox();
            pbDeployLocalModel = new Button();
            cbCopyLocal2Remote = new CheckBox();
            dfWorkPath = new TextBox();
            pbWorkPath = new Button();
            rbWorkPath = new CheckBox();
            chbxApproximationModelMode = new CheckBox();
            tbOpenPath = new TextBox();
            label9 = new Label();
            pbOpenPath = new Button();
            pnlModelProterties = new Panel();
            groupBox1 = new GroupBox();
            pnlPythonHelp = new Label();
            pbAdditional = new Button();
            pnlAdditional = new Panel();
            gbSSHmodeFolders = new GroupBox();
            gbWorkFolders = new GroupBox();
            gbxConnection = new GroupBox();
            link2ConnectionEditor = new iosoLinkLabel();
            rbOs = new RadioButton();
            rbLocator = new RadioButton();
            rbManual = new RadioButton();
            cbModelSubType = new ComboBox();
            pnlMain = new Panel();
            pnlModelType = new Panel();
            lvModelTypes = new ListView();
            pnlShowOnlyAvailable = new Panel();
            cbShowOnlyAvailable = new CheckBox();
            label7 = new Label();
            openFileDialog = new OpenFileDialog();
            saveFileDialog = new SaveFileDialog();
            timerNetworkDataGet = new Timer(components);
            ilSSHStatus = new ImageList(components);
            lblWarningMessage = new Label();
            ((ISupportInitialize)picLocalFolderHint).BeginInit();
            ((ISupportInitialize)picRemoteFolderHint).BeginInit();
            ((ISupportInitialize)picBoxTimeHint).BeginInit();
            ((ISupportInitialize)picHintWarning).BeginInit();
            ((ISupportInitialize)picBoxFixConnectionHint).BeginInit();
            ((ISupportInitialize)nudSec).BeginInit();
            ((ISupportInitialize)nudMin).BeginInit();
            ((ISupportInitialize)nudHour).BeginInit();
            ((ISupportInitialize)nudDay).BeginInit();
            pnlModelProterties.SuspendLayout();
            groupBox1.SuspendLayout();
            pnlAdditional.SuspendLayout();
            gbSSHmodeFolders.SuspendLayout();
            gbWorkFolders.SuspendLayout();
            gbxConnection.SuspendLayout();
            pnlMain.SuspendLayout();
            pnlModelType.SuspendLayout();
            pnlShowOnlyAvailable.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            pbCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbCancel.DialogResult = DialogResult.Cancel;
            helpProvider.SetHelpKeyword(pbCancel, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            pbCancel.Location = new Point(1054, 686);
            pbCancel.Margin = new Padding(2);
            pbCancel.Name = "pbCancel";
            helpProvider.SetShowHelp(pbCancel, true);
            pbCancel.Size = new Size(93, 32);
            pbCancel.TabIndex = 7;
            pbCancel.Text = "Отмена";
            pbCancel.Click += new EventHandler(pbCancel_Click);
            // 
            // pbOk
            // 
            pbOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbOk.Enabled = false;
            helpProvider.SetHelpKeyword(pbOk, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            pbOk.Location = new Point(950, 686);
            pbOk.Margin = new Padding(2);
            pbOk.Name = "pbOk";
            helpProvider.SetShowHelp(pbOk, true);
            pbOk.Size = new Size(97, 32);
            pbOk.TabIndex = 6;
            pbOk.Text = "OK";
            pbOk.Click += new EventHandler(pbOk_Click);
            // 
            // pbSaveProfile
            // 
            pbSaveProfile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pbSaveProfile.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pbSaveProfile.FlatAppearance.BorderSize = 0;
            pbSaveProfile.FlatStyle = FlatStyle.Flat;
            helpProvider.SetHelpKeyword(pbSaveProfile, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbSaveProfile, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbSaveProfile, "");
            pbSaveProfile.Image = global::nmProjSettings.Properties.Resources.disk_8056;
            pbSaveProfile.Location = new Point(indx_Mathcad, 687);
            pbSaveProfile.Margin = new Padding(2);
            pbSaveProfile.Name = "pbSaveProfile";
            helpProvider.SetShowHelp(pbSaveProfile, true);
            pbSaveProfile.Size = new Size(22, 31);
            pbSaveProfile.TabIndex = 39;
            toolTip.SetToolTip(pbSaveProfile, "Сохранить настройки модели в файл");
            pbSaveProfile.Click += new EventHandler(pbSaveProfile_Click);
            // 
            // pbLoadProfile
            // 
            pbLoadProfile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pbLoadProfile.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pbLoadProfile.FlatAppearance.BorderSize = 0;
            pbLoadProfile.FlatStyle = FlatStyle.Flat;
            helpProvider.SetHelpKeyword(pbLoadProfile, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbLoadProfile, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbLoadProfile, "");
            pbLoadProfile.Image = global::nmProjSettings.Properties.Resources.folder_8309;
            pbLoadProfile.Location = new Point(38, 687);
            pbLoadProfile.Margin = new Padding(2);
            pbLoadProfile.Name = "pbLoadProfile";
            helpProvider.SetShowHelp(pbLoadProfile, true);
            pbLoadProfile.Size = new Size(25, 31);
            pbLoadProfile.TabIndex = 38;
            toolTip.SetToolTip(pbLoadProfile, "Загрузить настройки модели из файла");
            pbLoadProfile.Click += new EventHandler(pbLoadProfile_Click);
            // 
            // pbNewConnection
            // 
            pbNewConnection.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbNewConnection.AutoSize = true;
            pbNewConnection.ImageIndex = 0;
            pbNewConnection.ImageList = imageList1;
            pbNewConnection.Location = new Point(489, indx_Loop);
            pbNewConnection.Margin = new Padding(2);
            pbNewConnection.Name = "pbNewConnection";
            pbNewConnection.Size = new Size(37, 29);
            pbNewConnection.TabIndex = 75;
            toolTip.SetToolTip(pbNewConnection, "Добавить новое соединение");
            pbNewConnection.Visible = false;
            pbNewConnection.Click += new EventHandler(pbNewConnection_Click);
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "AddTableHS.png");
            imageList1.Images.SetKeyName(1, "SaveFormDesignHS.png");
            imageList1.Images.SetKeyName(2, "DeleteHS.png");
            imageList1.Images.SetKeyName(3, "openfolderHS.png");
            // 
            // pbEditConnection
            // 
            pbEditConnection.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbEditConnection.AutoSize = true;
            pbEditConnection.ImageIndex = 1;
            pbEditConnection.ImageList = imageList1;
            pbEditConnection.Location = new Point(533, indx_Loop);
            pbEditConnection.Margin = new Padding(2);
            pbEditConnection.Name = "pbEditConnection";
            pbEditConnection.Size = new Size(31, 29);
            pbEditConnection.TabIndex = 76;
            toolTip.SetToolTip(pbEditConnection, "Изменить выбранное соединение");
            pbEditConnection.Visible = false;
            pbEditConnection.Click += new EventHandler(pbEditConnection_Click);
            // 
            // pbDeleteConnection
            // 
            pbDeleteConnection.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbDeleteConnection.AutoSize = true;
            pbDeleteConnection.ImageIndex = 2;
            pbDeleteConnection.ImageList = imageList1;
            pbDeleteConnection.Location = new Point(571, indx_Matlab);
            pbDeleteConnection.Margin = new Padding(2);
            pbDeleteConnection.Name = "pbDeleteConnection";
            pbDeleteConnection.Size = new Size(29, 28);
            pbDeleteConnection.TabIndex = 77;
            toolTip.SetToolTip(pbDeleteConnection, "Удалить выбранное соединение");
            pbDeleteConnection.Visible = false;
            pbDeleteConnection.Click += new EventHandler(pbDeleteConnection_Click);
            // 
            // pbNewSSHJob
            // 
            pbNewSSHJob.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbNewSSHJob.AutoSize = true;
            helpProvider.SetHelpKeyword(pbNewSSHJob, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(pbNewSSHJob, HelpNavigator.Topic);
            pbNewSSHJob.ImageIndex = 0;
            pbNewSSHJob.ImageList = imageList1;
            pbNewSSHJob.Location = new Point(558, 31);
            pbNewSSHJob.Margin = new Padding(2);
            pbNewSSHJob.Name = "pbNewSSHJob";
            helpProvider.SetShowHelp(pbNewSSHJob, true);
            pbNewSSHJob.Size = new Size(31, 26);
            pbNewSSHJob.TabIndex = 76;
            toolTip.SetToolTip(pbNewSSHJob, "Создать новый сценарий");
            pbNewSSHJob.Click += new EventHandler(pbNewSSHJob_Click);
            // 
            // pbSSHJobFromTemplate
            // 
            pbSSHJobFromTemplate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbSSHJobFromTemplate.AutoSize = true;
            helpProvider.SetHelpKeyword(pbSSHJobFromTemplate, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(pbSSHJobFromTemplate, HelpNavigator.Topic);
            pbSSHJobFromTemplate.ImageIndex = 3;
            pbSSHJobFromTemplate.ImageList = imageList1;
            pbSSHJobFromTemplate.Location = new Point(522, 31);
            pbSSHJobFromTemplate.Margin = new Padding(2);
            pbSSHJobFromTemplate.Name = "pbSSHJobFromTemplate";
            helpProvider.SetShowHelp(pbSSHJobFromTemplate, true);
            pbSSHJobFromTemplate.Size = new Size(30, 26);
            pbSSHJobFromTemplate.TabIndex = 77;
            toolTip.SetToolTip(pbSSHJobFromTemplate, "Загрузить сценарий из шаблона");
            pbSSHJobFromTemplate.Click += new EventHandler(pbSSHJobFromTemplate_Click);
            // 
            // picLocalFolderHint
            // 
            picLocalFolderHint.BackgroundImage = (Image)resources.GetObject("picLocalFolderHint.BackgroundImage");
            picLocalFolderHint.BackgroundImageLayout = ImageLayout.Stretch;
            picLocalFolderHint.Location = new Point(93, 62);
            picLocalFolderHint.Margin = new Padding(2);
            picLocalFolderHint.Name = "picLocalFolderHint";
            picLocalFolderHint.Size = new Size(19, 17);
            picLocalFolderHint.SizeMode = PictureBoxSizeMode.Zoom;
            picLocalFolderHint.TabIndex = 55;
            picLocalFolderHint.TabStop = false;
            toolTip.SetToolTip(picLocalFolderHint, "The value of this field is assigned to the variable IOSO_LOCAL_WPATH");
            // 
            // picRemoteFolderHint
            // 
            picRemoteFolderHint.BackgroundImage = (Image)resources.GetObject("picRemoteFolderHint.BackgroundImage");
            picRemoteFolderHint.BackgroundImageLayout = ImageLayout.Stretch;
            picRemoteFolderHint.Location = new Point(93, 27);
            picRemoteFolderHint.Margin = new Padding(2);
            picRemoteFolderHint.Name = "picRemoteFolderHint";
            picRemoteFolderHint.Size = new Size(19, 17);
            picRemoteFolderHint.SizeMode = PictureBoxSizeMode.Zoom;
            picRemoteFolderHint.TabIndex = 54;
            picRemoteFolderHint.TabStop = false;
            toolTip.SetToolTip(picRemoteFolderHint, "The value of this field is assigned to the variable IOSO_REMOTE_WPATH");
            // 
            // picBoxTimeHint
            // 
            picBoxTimeHint.BackgroundImage = (Image)resources.GetObject("picBoxTimeHint.BackgroundImage");
            picBoxTimeHint.BackgroundImageLayout = ImageLayout.Stretch;
            picBoxTimeHint.Location = new Point(222, 292);
            picBoxTimeHint.Margin = new Padding(2);
            picBoxTimeHint.Name = "picBoxTimeHint";
            picBoxTimeHint.Size = new Size(18, 17);
            picBoxTimeHint.SizeMode = PictureBoxSizeMode.Zoom;
            picBoxTimeHint.TabIndex = 75;
            picBoxTimeHint.TabStop = false;
            toolTip.SetToolTip(picBoxTimeHint, "On achievement of the preset time operation of model will be stopped");
            // 
            // picHintWarning
            // 
            picHintWarning.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            picHintWarning.BackgroundImage = (Image)resources.GetObject("picHintWarning.BackgroundImage");
            picHintWarning.BackgroundImageLayout = ImageLayout.Zoom;
            picHintWarning.Location = new Point(516, 694);
            picHintWarning.Margin = new Padding(2);
            picHintWarning.Name = "picHintWarning";
            picHintWarning.Size = new Size(21, 20);
            picHintWarning.SizeMode = PictureBoxSizeMode.StretchImage;
            picHintWarning.TabIndex = 68;
            picHintWarning.TabStop = false;
            toolTip.SetToolTip(picHintWarning, "Значение данного поля присваевается переменной  IOSO_REMOTE_WPATH");
            picHintWarning.Visible = false;
            // 
            // picBoxFixConnectionHint
            // 
            picBoxFixConnectionHint.BackgroundImage = (Image)resources.GetObject("picBoxFixConnectionHint.BackgroundImage");
            picBoxFixConnectionHint.BackgroundImageLayout = ImageLayout.Stretch;
            picBoxFixConnectionHint.Location = new Point(251, 57);
            picBoxFixConnectionHint.Margin = new Padding(2);
            picBoxFixConnectionHint.Name = "picBoxFixConnectionHint";
            picBoxFixConnectionHint.Size = new Size(18, 17);
            picBoxFixConnectionHint.SizeMode = PictureBoxSizeMode.Zoom;
            picBoxFixConnectionHint.TabIndex = 79;
            picBoxFixConnectionHint.TabStop = false;
            toolTip.SetToolTip(picBoxFixConnectionHint, "The settings of the \"Parallel Processes\" tab do not affect the connection settings of this model");
            picBoxFixConnectionHint.Visible = false;
            // 
            // helpProvider
            // 
            helpProvider.HelpNamespace = "SOLDELIN.chm";
            // 
            // rbCopyAllFiles
            // 
            rbCopyAllFiles.Checked = true;
            rbCopyAllFiles.CheckState = CheckState.Checked;
            helpProvider.SetHelpKeyword(rbCopyAllFiles, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(rbCopyAllFiles, HelpNavigator.Topic);
            helpProvider.SetHelpString(rbCopyAllFiles, "");
            rbCopyAllFiles.Location = new Point(4, 345);
            rbCopyAllFiles.Margin = new Padding(2);
            rbCopyAllFiles.Name = "rbCopyAllFiles";
            helpProvider.SetShowHelp(rbCopyAllFiles, true);
            rbCopyAllFiles.Size = new Size(587, 22);
            rbCopyAllFiles.TabIndex = 62;
            rbCopyAllFiles.Text = "Копировать все файлы для многопроцессорных узлов";
            // 
            // pbBrowseFromNet
            // 
            helpProvider.SetHelpKeyword(pbBrowseFromNet, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbBrowseFromNet, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbBrowseFromNet, "Открытие диалогового окна для выбора компьютера, на котором находится исполняемый файл математической модели.");
            pbBrowseFromNet.Location = new Point(153, 648);
            pbBrowseFromNet.Margin = new Padding(2);
            pbBrowseFromNet.Name = "pbBrowseFromNet";
            helpProvider.SetShowHelp(pbBrowseFromNet, true);
            pbBrowseFromNet.Size = new Size(144, 29);
            pbBrowseFromNet.TabIndex = 61;
            pbBrowseFromNet.Text = "с локатором...";
            pbBrowseFromNet.Visible = false;
            pbBrowseFromNet.Click += new EventHandler(pbBrowseFromNet_Click);
            // 
            // nudSec
            // 
            helpProvider.SetHelpKeyword(nudSec, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(nudSec, HelpNavigator.Topic);
            helpProvider.SetHelpString(nudSec, "Количество секунд.");
            nudSec.Location = new Point(532, 290);
            nudSec.Margin = new Padding(2);
            nudSec.Name = "nudSec";
            helpProvider.SetShowHelp(nudSec, true);
            nudSec.Size = new Size(53, 22);
            nudSec.TabIndex = 60;
            // 
            // lblSec
            // 
            lblSec.Location = new Point(586, 290);
            lblSec.Margin = new Padding(2, 0, 2, 0);
            lblSec.Name = "label6";
            helpProvider.SetShowHelp(lblSec, false);
            lblSec.Size = new Size(38, 23);
            lblSec.TabIndex = 59;
            lblSec.Text = "сек.";
            // 
            // nudMin
            // 
            helpProvider.SetHelpKeyword(nudMin, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(nudMin, HelpNavigator.Topic);
            helpProvider.SetHelpString(nudMin, "Количество минут.");
            nudMin.Location = new Point(437, 290);
            nudMin.Margin = new Padding(2);
            nudMin.Name = "nudMin";
            helpProvider.SetShowHelp(nudMin, true);
            nudMin.Size = new Size(53, 22);
            nudMin.TabIndex = 58;
            nudMin.Value = new decimal(new int[] { indx_Excel, 0, 0, 0 });
            // 
            // lblMin
            // 
            lblMin.Location = new Point(491, 290);
            lblMin.Margin = new Padding(2, 0, 2, 0);
            lblMin.Name = "label5";
            helpProvider.SetShowHelp(lblMin, false);
            lblMin.Size = new Size(53, 23);
            lblMin.TabIndex = 57;
            lblMin.Text = "мин.";
            // 
            // nudHour
            // 
            helpProvider.SetHelpKeyword(nudHour, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(nudHour, HelpNavigator.Topic);
            helpProvider.SetHelpString(nudHour, "Количество часов.");
            nudHour.Location = new Point(339, 290);
            nudHour.Margin = new Padding(2);
            nudHour.Name = "nudHour";
            helpProvider.SetShowHelp(nudHour, true);
            nudHour.Size = new Size(53, 22);
            nudHour.TabIndex = 56;
            nudHour.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblHour
            // 
            lblHour.Location = new Point(392, 290);
            lblHour.Margin = new Padding(2, 0, 2, 0);
            lblHour.Name = "label4";
            helpProvider.SetShowHelp(lblHour, false);
            lblHour.Size = new Size(53, 23);
            lblHour.TabIndex = 55;
            lblHour.Text = "час.";
            // 
            // nudDay
            // 
            helpProvider.SetHelpKeyword(nudDay, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(nudDay, HelpNavigator.Topic);
            helpProvider.SetHelpString(nudDay, "Количество дней.");
            nudDay.Location = new Point(244, 290);
            nudDay.Margin = new Padding(2);
            nudDay.Name = "nudDay";
            helpProvider.SetShowHelp(nudDay, true);
            nudDay.Size = new Size(53, 22);
            nudDay.TabIndex = 54;
            nudDay.Visible = false;
            // 
            // lblDay
            // 
            lblDay.Location = new Point(297, 290);
            lblDay.Margin = new Padding(2, 0, 2, 0);
            lblDay.Name = "label2";
            helpProvider.SetShowHelp(lblDay, false);
            lblDay.Size = new Size(53, 23);
            lblDay.TabIndex = 53;
            lblDay.Text = "сут.";
            lblDay.Visible = false;
            // 
            // cmbModelExeRunType
            // 
            cmbModelExeRunType.DropDownStyle = ComboBoxStyle.DropDownList;
            helpProvider.SetHelpKeyword(cmbModelExeRunType, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(cmbModelExeRunType, HelpNavigator.Topic);
            helpProvider.SetHelpString(cmbModelExeRunType, "Тип запуска исполняемого файла. Выберите вариант запуска  из раскрывающегося списка. ");
            cmbModelExeRunType.Items.AddRange(new object[] { "Не запускать (же запущен)", "Запускать каждый раз", "Запускать при первом обращении" });
            cmbModelExeRunType.Location = new Point(247, 158);
            cmbModelExeRunType.Margin = new Padding(2);
            cmbModelExeRunType.Name = "cmbModelExeRunType";
            helpProvider.SetShowHelp(cmbModelExeRunType, true);
            cmbModelExeRunType.Size = new Size(354, 24);
            cmbModelExeRunType.TabIndex = 50;
            cmbModelExeRunType.SelectedIndexChanged += new EventHandler(cmbModelExeRunType_SelectedIndexChanged);
            // 
            // dfModelRunKeys
            // 
            helpProvider.SetHelpKeyword(dfModelRunKeys, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfModelRunKeys, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfModelRunKeys, "Опции командной строки исполняемого файла.");
            dfModelRunKeys.Location = new Point(247, 129);
            dfModelRunKeys.Margin = new Padding(2);
            dfModelRunKeys.Name = "dfModelRunKeys";
            helpProvider.SetShowHelp(dfModelRunKeys, true);
            dfModelRunKeys.Size = new Size(353, 22);
            dfModelRunKeys.TabIndex = 47;
            dfModelRunKeys.Text = "dfModelRunKeys";
            // 
            // dfModelLocalPath
            // 
            helpProvider.SetHelpKeyword(dfModelLocalPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfModelLocalPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfModelLocalPath, "Путь к исполняемому файлу математической модели в рамках того компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            dfModelLocalPath.Location = new Point(247, 100);
            dfModelLocalPath.Margin = new Padding(2);
            dfModelLocalPath.Name = "dfModelLocalPath";
            helpProvider.SetShowHelp(dfModelLocalPath, true);
            dfModelLocalPath.Size = new Size(321, 22);
            dfModelLocalPath.TabIndex = 42;
            dfModelLocalPath.Text = "dfModelLocalPath";
            dfModelLocalPath.TextChanged += new EventHandler(dfModelLocalPath_TextChanged);
            // 
            // dfModelPort
            // 
            helpProvider.SetHelpKeyword(dfModelPort, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfModelPort, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfModelPort, "Порт расчетного модуля пакета, через который осуществляется управление данной математической моделью.");
            dfModelPort.Location = new Point(411, 50);
            dfModelPort.Margin = new Padding(2);
            dfModelPort.MaxLength = 5;
            dfModelPort.Name = "dfModelPort";
            dfModelPort.ReadOnly = true;
            helpProvider.SetShowHelp(dfModelPort, true);
            dfModelPort.Size = new Size(116, 22);
            dfModelPort.TabIndex = 41;
            dfModelPort.Text = "dfModelPort";
            dfModelPort.Visible = false;
            dfModelPort.TextChanged += new EventHandler(dfModelPort_TextChanged);
            // 
            // dfModelIP
            // 
            helpProvider.SetHelpKeyword(dfModelIP, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfModelIP, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfModelIP, resources.GetString("dfModelIP.HelpString"));
            dfModelIP.Location = new Point(240, 50);
            dfModelIP.Margin = new Padding(2);
            dfModelIP.Name = "dfModelIP";
            dfModelIP.ReadOnly = true;
            helpProvider.SetShowHelp(dfModelIP, true);
            dfModelIP.Size = new Size(161, 22);
            dfModelIP.TabIndex = 40;
            dfModelIP.Text = "dfModelIP";
            dfModelIP.Visible = false;
            dfModelIP.TextChanged += new EventHandler(dfModelIP_TextChanged);
            // 
            // dfModelDesc
            // 
            helpProvider.SetHelpKeyword(dfModelDesc, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfModelDesc, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfModelDesc, "Поле ввода краткого описания математической модели.");
            dfModelDesc.Location = new Point(indx_ConnectionAPI, 107);
            dfModelDesc.Margin = new Padding(2);
            dfModelDesc.Multiline = true;
            dfModelDesc.Name = "dfModelDesc";
            dfModelDesc.ScrollBars = ScrollBars.Vertical;
            helpProvider.SetShowHelp(dfModelDesc, true);
            dfModelDesc.Size = new Size(607, 46);
            dfModelDesc.TabIndex = 39;
            dfModelDesc.Text = "dfModleDesc";
            // 
            // dfModelName
            // 
            dfModelName.Font = new Font("Microsoft Sans Serif", 7.8f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(dfModelName, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfModelName, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfModelName, "Поле ввода имени математической модели.");
            dfModelName.Location = new Point(indx_ConnectionAPI, 50);
            dfModelName.Margin = new Padding(2);
            dfModelName.Name = "dfModelName";
            helpProvider.SetShowHelp(dfModelName, true);
            dfModelName.Size = new Size(607, 22);
            dfModelName.TabIndex = 38;
            dfModelName.Text = "dfModelName";
            dfModelName.TextChanged += new EventHandler(dfModelName_TextChanged);
            // 
            // pbLocalReset
            // 
            helpProvider.SetHelpKeyword(pbLocalReset, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbLocalReset, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbLocalReset, "Исполняемый файл математической модели расположен на одном  компьютере с модулем настройки расчетного блока.");
            pbLocalReset.Location = new Point(571, 50);
            pbLocalReset.Margin = new Padding(2);
            pbLocalReset.Name = "pbLocalReset";
            helpProvider.SetShowHelp(pbLocalReset, true);
            pbLocalReset.Size = new Size(30, 24);
            pbLocalReset.TabIndex = 46;
            pbLocalReset.Text = "X";
            pbLocalReset.Visible = false;
            pbLocalReset.Click += new EventHandler(pbLocalReset_Click);
            // 
            // pbLocalPath
            // 
            pbLocalPath.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbLocalPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbLocalPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbLocalPath, "Открытие диалогового окна для поиска исполняемого файла математической модели.");
            pbLocalPath.Location = new Point(571, 100);
            pbLocalPath.Margin = new Padding(2);
            pbLocalPath.Name = "pbLocalPath";
            helpProvider.SetShowHelp(pbLocalPath, true);
            pbLocalPath.Size = new Size(30, 24);
            pbLocalPath.TabIndex = 45;
            pbLocalPath.Text = "...";
            pbLocalPath.Click += new EventHandler(pbLocalPath_Click);
            // 
            // lblLocalPath
            // 
            lblLocalPath.Location = new Point(2, 102);
            lblLocalPath.Margin = new Padding(2, 0, 2, 0);
            lblLocalPath.Name = "lblLocalPath";
            helpProvider.SetShowHelp(lblLocalPath, false);
            lblLocalPath.Size = new Size(262, 27);
            lblLocalPath.TabIndex = 44;
            lblLocalPath.Text = "Локальный путь:";
            // 
            // label1
            // 
            label1.Location = new Point(9, 52);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            helpProvider.SetShowHelp(label1, false);
            label1.Size = new Size(223, 27);
            label1.TabIndex = 43;
            label1.Text = "IP адрес/TCP порт:";
            label1.Visible = false;
            // 
            // lblModelDesc
            // 
            lblModelDesc.Location = new Point(indx_Mathcad, 78);
            lblModelDesc.Margin = new Padding(2, 0, 2, 0);
            lblModelDesc.Name = "lblModelDesc";
            helpProvider.SetShowHelp(lblModelDesc, false);
            lblModelDesc.Size = new Size(602, 27);
            lblModelDesc.TabIndex = 37;
            lblModelDesc.Text = "Описание модели:";
            lblModelDesc.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblModelName
            // 
            lblModelName.Location = new Point(indx_Mathcad, 19);
            lblModelName.Margin = new Padding(2, 0, 2, 0);
            lblModelName.Name = "lblModelName";
            helpProvider.SetShowHelp(lblModelName, false);
            lblModelName.Size = new Size(602, 28);
            lblModelName.TabIndex = 36;
            lblModelName.Text = "Название модели в проекте:";
            lblModelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rbTimeCalcTopLimit
            // 
            helpProvider.SetHelpKeyword(rbTimeCalcTopLimit, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(rbTimeCalcTopLimit, HelpNavigator.Topic);
            helpProvider.SetHelpString(rbTimeCalcTopLimit, "Ограничение максимального времени счета модели.");
            rbTimeCalcTopLimit.Location = new Point(4, 288);
            rbTimeCalcTopLimit.Margin = new Padding(2);
            rbTimeCalcTopLimit.Name = "rbTimeCalcTopLimit";
            helpProvider.SetShowHelp(rbTimeCalcTopLimit, true);
            rbTimeCalcTopLimit.Size = new Size(228, 23);
            rbTimeCalcTopLimit.TabIndex = 52;
            rbTimeCalcTopLimit.Text = "Время счета ограничено:";
            rbTimeCalcTopLimit.TextAlign = ContentAlignment.TopLeft;
            rbTimeCalcTopLimit.CheckedChanged += new EventHandler(cbTimeCalcTopLimit_CheckedChanged);
            // 
            // rbShowGUI
            // 
            helpProvider.SetHelpKeyword(rbShowGUI, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(rbShowGUI, HelpNavigator.Topic);
            helpProvider.SetHelpString(rbShowGUI, "Отображение графического интерфейса модели.");
            rbShowGUI.Location = new Point(4, 319);
            rbShowGUI.Margin = new Padding(2);
            rbShowGUI.Name = "rbShowGUI";
            helpProvider.SetShowHelp(rbShowGUI, true);
            rbShowGUI.Size = new Size(220, 22);
            rbShowGUI.TabIndex = 51;
            rbShowGUI.Text = "Показывать GUI модели";
            // 
            // lblModelRunKeys
            // 
            lblModelRunKeys.Location = new Point(2, 133);
            lblModelRunKeys.Margin = new Padding(2, 0, 2, 0);
            lblModelRunKeys.Name = "lblModelRunKeys";
            helpProvider.SetShowHelp(lblModelRunKeys, false);
            lblModelRunKeys.Size = new Size(262, 27);
            lblModelRunKeys.TabIndex = 48;
            lblModelRunKeys.Text = "Ключи запуска:";
            // 
            // lblModelExeRunType
            // 
            lblModelExeRunType.Location = new Point(0, 162);
            lblModelExeRunType.Margin = new Padding(2, 0, 2, 0);
            lblModelExeRunType.Name = "lblModelExeRunType";
            helpProvider.SetShowHelp(lblModelExeRunType, false);
            lblModelExeRunType.Size = new Size(264, 28);
            lblModelExeRunType.TabIndex = 49;
            lblModelExeRunType.Text = "Тип запуска:";
            // 
            // pbDnotUseLocator
            // 
            helpProvider.SetHelpKeyword(pbDnotUseLocator, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbDnotUseLocator, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbDnotUseLocator, "Открытие диалогового окна для выбора компьютера, на котором находится исполняемый файл математической модели.");
            pbDnotUseLocator.Location = new Point(306, 648);
            pbDnotUseLocator.Margin = new Padding(2);
            pbDnotUseLocator.Name = "pbDnotUseLocator";
            helpProvider.SetShowHelp(pbDnotUseLocator, true);
            pbDnotUseLocator.Size = new Size(147, 29);
            pbDnotUseLocator.TabIndex = 66;
            pbDnotUseLocator.Text = "без локатора...";
            pbDnotUseLocator.Visible = false;
            pbDnotUseLocator.Click += new EventHandler(button1_Click);
            // 
            // pbModelManualNetSettings
            // 
            pbModelManualNetSettings.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbModelManualNetSettings, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbModelManualNetSettings, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbModelManualNetSettings, "Открытие диалогового окна для поиска исполняемого файла математической модели.");
            pbModelManualNetSettings.Location = new Point(534, 50);
            pbModelManualNetSettings.Margin = new Padding(2);
            pbModelManualNetSettings.Name = "pbModelManualNetSettings";
            helpProvider.SetShowHelp(pbModelManualNetSettings, true);
            pbModelManualNetSettings.Size = new Size(32, 24);
            pbModelManualNetSettings.TabIndex = 72;
            pbModelManualNetSettings.Text = "...";
            pbModelManualNetSettings.Visible = false;
            pbModelManualNetSettings.Click += new EventHandler(pbModelManualNetSettings_Click);
            // 
            // rbUseApproximationModel
            // 
            helpProvider.SetHelpKeyword(rbUseApproximationModel, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(rbUseApproximationModel, HelpNavigator.Topic);
            helpProvider.SetHelpString(rbUseApproximationModel, "Включите, чтобы вместо реального расчета модели использовать аппроксимацию.\\r\\nПредварительно следует настроить аппроксимирующую модель.");
            rbUseApproximationModel.Location = new Point(4, 371);
            rbUseApproximationModel.Margin = new Padding(2);
            rbUseApproximationModel.Name = "rbUseApproximationModel";
            helpProvider.SetShowHelp(rbUseApproximationModel, true);
            rbUseApproximationModel.Size = new Size(228, 22);
            rbUseApproximationModel.TabIndex = 69;
            rbUseApproximationModel.Text = "Аппроксимация:";
            rbUseApproximationModel.TextAlign = ContentAlignment.TopLeft;
            rbUseApproximationModel.CheckedChanged += new EventHandler(rbUseApproximationModel_CheckedChanged);
            // 
            // dfApproximationModel
            // 
            dfApproximationModel.Enabled = false;
            helpProvider.SetHelpKeyword(dfApproximationModel, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfApproximationModel, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfApproximationModel, "Путь к аппроксимирующей модели в рамках компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            dfApproximationModel.Location = new Point(174, 367);
            dfApproximationModel.Margin = new Padding(2);
            dfApproximationModel.Name = "dfApproximationModel";
            helpProvider.SetShowHelp(dfApproximationModel, true);
            dfApproximationModel.Size = new Size(386, 22);
            dfApproximationModel.TabIndex = 70;
            dfApproximationModel.Text = "dfApproximationModel";
            dfApproximationModel.TextChanged += new EventHandler(dfApproximationModel_TextChanged);
            // 
            // pbSelectApproximationModel
            // 
            pbSelectApproximationModel.Enabled = false;
            pbSelectApproximationModel.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbSelectApproximationModel, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbSelectApproximationModel, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbSelectApproximationModel, "Открытие диалогового окна для выбора аппроксимирующей математической модели.");
            pbSelectApproximationModel.Location = new Point(567, 367);
            pbSelectApproximationModel.Margin = new Padding(2);
            pbSelectApproximationModel.Name = "pbSelectApproximationModel";
            helpProvider.SetShowHelp(pbSelectApproximationModel, true);
            pbSelectApproximationModel.Size = new Size(31, 26);
            pbSelectApproximationModel.TabIndex = 71;
            pbSelectApproximationModel.Text = "...";
            pbSelectApproximationModel.Click += new EventHandler(pbSelectApproximationModel_Click);
            // 
            // cmbModelManagement
            // 
            cmbModelManagement.DropDownStyle = ComboBoxStyle.DropDownList;
            helpProvider.SetHelpKeyword(cmbModelManagement, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(cmbModelManagement, HelpNavigator.Topic);
            helpProvider.SetHelpString(cmbModelManagement, "Тип запуска исполняемого файла. Выберите вариант запуска  из раскрывающегося списка. ");
            cmbModelManagement.Items.AddRange(new object[] { "Стандартное" });
            cmbModelManagement.Location = new Point(247, 191);
            cmbModelManagement.Margin = new Padding(2);
            cmbModelManagement.Name = "cmbModelManagement";
            helpProvider.SetShowHelp(cmbModelManagement, true);
            cmbModelManagement.Size = new Size(321, 24);
            cmbModelManagement.TabIndex = 73;
            cmbModelManagement.Visible = false;
            cmbModelManagement.SelectedIndexChanged += new EventHandler(cmbModelManagement_SelectedIndexChanged);
            // 
            // lblModelManagement
            // 
            lblModelManagement.Location = new Point(4, 195);
            lblModelManagement.Margin = new Padding(2, 0, 2, 0);
            lblModelManagement.Name = "lblModelManagement";
            helpProvider.SetShowHelp(lblModelManagement, false);
            lblModelManagement.Size = new Size(273, 27);
            lblModelManagement.TabIndex = 72;
            lblModelManagement.Text = "Управляющее ПО/сценарии:";
            lblModelManagement.Visible = false;
            // 
            // pbModelManagement
            // 
            pbModelManagement.Enabled = false;
            pbModelManagement.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbModelManagement, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbModelManagement, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbModelManagement, "");
            pbModelManagement.Location = new Point(571, 190);
            pbModelManagement.Margin = new Padding(2);
            pbModelManagement.Name = "pbModelManagement";
            helpProvider.SetShowHelp(pbModelManagement, true);
            pbModelManagement.Size = new Size(30, 27);
            pbModelManagement.TabIndex = 74;
            pbModelManagement.Text = "...";
            pbModelManagement.Visible = false;
            pbModelManagement.Click += new EventHandler(pbModelManagement_Click);
            // 
            // lblConnection
            // 
            lblConnection.Location = new Point(9, 25);
            lblConnection.Margin = new Padding(2, 0, 2, 0);
            lblConnection.Name = "lblConnection";
            helpProvider.SetShowHelp(lblConnection, false);
            lblConnection.Size = new Size(167, 29);
            lblConnection.TabIndex = 73;
            lblConnection.Text = "Соединение:";
            // 
            // label8
            // 
            label8.Location = new Point(7, 22);
            label8.Margin = new Padding(2, 0, 2, 0);
            label8.Name = "label8";
            helpProvider.SetShowHelp(label8, false);
            label8.Size = new Size(167, 27);
            label8.TabIndex = 67;
            label8.Text = "Выбор узла:";
            label8.Visible = false;
            // 
            // cmbConnection
            // 
            cmbConnection.DrawMode = DrawMode.OwnerDrawVariable;
            cmbConnection.DropDownStyle = ComboBoxStyle.DropDownList;
            helpProvider.SetHelpKeyword(cmbConnection, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(cmbConnection, HelpNavigator.Topic);
            helpProvider.SetHelpString(cmbConnection, "");
            cmbConnection.Items.AddRange(new object[] { "Стандартное" });
            cmbConnection.Location = new Point(122, 21);
            cmbConnection.Margin = new Padding(2);
            cmbConnection.Name = "cmbConnection";
            helpProvider.SetShowHelp(cmbConnection, true);
            cmbConnection.Size = new Size(279, 23);
            cmbConnection.Sorted = true;
            cmbConnection.TabIndex = 74;
            cmbConnection.DrawItem += new DrawItemEventHandler(cmbConnection_DrawItem);
            cmbConnection.SelectedIndexChanged += new EventHandler(cmbConnection_SelectedIndexChanged);
            // 
            // tbRemoteWorkDir
            // 
            helpProvider.SetHelpKeyword(tbRemoteWorkDir, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(tbRemoteWorkDir, HelpNavigator.Topic);
            helpProvider.SetHelpString(tbRemoteWorkDir, "Путь к исполняемому файлу математической модели в рамках того компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            tbRemoteWorkDir.Location = new Point(116, 25);
            tbRemoteWorkDir.Margin = new Padding(2);
            tbRemoteWorkDir.Name = "tbRemoteWorkDir";
            helpProvider.SetShowHelp(tbRemoteWorkDir, true);
            tbRemoteWorkDir.Size = new Size(434, 22);
            tbRemoteWorkDir.TabIndex = 46;
            tbRemoteWorkDir.TextChanged += new EventHandler(tbRemoteWorkDir_TextChanged);
            // 
            // pbBrowseSSHremoteFolder
            // 
            pbBrowseSSHremoteFolder.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbBrowseSSHremoteFolder, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(pbBrowseSSHremoteFolder, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbBrowseSSHremoteFolder, "Открытие диалогового окна для поиска исполняемого файла математической модели.");
            pbBrowseSSHremoteFolder.Location = new Point(557, 24);
            pbBrowseSSHremoteFolder.Margin = new Padding(2);
            pbBrowseSSHremoteFolder.Name = "pbBrowseSSHremoteFolder";
            helpProvider.SetShowHelp(pbBrowseSSHremoteFolder, true);
            pbBrowseSSHremoteFolder.Size = new Size(30, 24);
            pbBrowseSSHremoteFolder.TabIndex = 48;
            pbBrowseSSHremoteFolder.Text = "...";
            pbBrowseSSHremoteFolder.Click += new EventHandler(pbBrowseSSHremoteFolder_Click_1);
            // 
            // lblRemoteFolder
            // 
            lblRemoteFolder.Location = new Point(7, 29);
            lblRemoteFolder.Margin = new Padding(2, 0, 2, 0);
            lblRemoteFolder.Name = "lblRemoteFolder";
            helpProvider.SetShowHelp(lblRemoteFolder, false);
            lblRemoteFolder.Size = new Size(111, 27);
            lblRemoteFolder.TabIndex = 47;
            lblRemoteFolder.Text = "Remote:";
            // 
            // lblLocalFolder
            // 
            lblLocalFolder.Location = new Point(7, 63);
            lblLocalFolder.Margin = new Padding(2, 0, 2, 0);
            lblLocalFolder.Name = "lblLocalFolder";
            helpProvider.SetShowHelp(lblLocalFolder, false);
            lblLocalFolder.Size = new Size(111, 24);
            lblLocalFolder.TabIndex = 50;
            lblLocalFolder.Text = "Local:";
            // 
            // pbBrowseLocalFolder
            // 
            pbBrowseLocalFolder.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbBrowseLocalFolder, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(pbBrowseLocalFolder, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbBrowseLocalFolder, "Открытие диалогового окна для поиска исполняемого файла математической модели.");
            pbBrowseLocalFolder.Location = new Point(557, 60);
            pbBrowseLocalFolder.Margin = new Padding(2);
            pbBrowseLocalFolder.Name = "pbBrowseLocalFolder";
            helpProvider.SetShowHelp(pbBrowseLocalFolder, true);
            pbBrowseLocalFolder.Size = new Size(30, 24);
            pbBrowseLocalFolder.TabIndex = 51;
            pbBrowseLocalFolder.Text = "...";
            pbBrowseLocalFolder.Click += new EventHandler(pbBrowseLocalFolder_Click);
            // 
            // tbLocalWorkDir
            // 
            helpProvider.SetHelpKeyword(tbLocalWorkDir, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(tbLocalWorkDir, HelpNavigator.Topic);
            helpProvider.SetHelpString(tbLocalWorkDir, "Путь к исполняемому файлу математической модели в рамках того компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            tbLocalWorkDir.Location = new Point(116, 61);
            tbLocalWorkDir.Margin = new Padding(2);
            tbLocalWorkDir.Name = "tbLocalWorkDir";
            helpProvider.SetShowHelp(tbLocalWorkDir, true);
            tbLocalWorkDir.Size = new Size(434, 22);
            tbLocalWorkDir.TabIndex = 49;
            tbLocalWorkDir.TextChanged += new EventHandler(tbLocalWorkDir_TextChanged);
            // 
            // lblScenarioName
            // 
            lblScenarioName.Location = new Point(9, 34);
            lblScenarioName.Margin = new Padding(2, 0, 2, 0);
            lblScenarioName.Name = "lblScenarioName";
            helpProvider.SetShowHelp(lblScenarioName, false);
            lblScenarioName.Size = new Size(111, 28);
            lblScenarioName.TabIndex = 54;
            lblScenarioName.Text = "Set of scripts:";
            // 
            // tbSSHJobName
            // 
            tbSSHJobName.BackColor = Color.White;
            helpProvider.SetHelpKeyword(tbSSHJobName, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(tbSSHJobName, HelpNavigator.Topic);
            helpProvider.SetHelpString(tbSSHJobName, "Путь к исполняемому файлу математической модели в рамках того компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            tbSSHJobName.Location = new Point(124, 31);
            tbSSHJobName.Margin = new Padding(2);
            tbSSHJobName.Name = "tbSSHJobName";
            tbSSHJobName.ReadOnly = true;
            helpProvider.SetShowHelp(tbSSHJobName, true);
            tbSSHJobName.Size = new Size(392, 22);
            tbSSHJobName.TabIndex = 53;
            tbSSHJobName.TextChanged += new EventHandler(tbSSHJobName_TextChanged);
            // 
            // pbDeployLocalModel
            // 
            pbDeployLocalModel.Enabled = false;
            helpProvider.SetHelpKeyword(pbDeployLocalModel, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(pbDeployLocalModel, HelpNavigator.Topic);
            pbDeployLocalModel.Location = new Point(159, 92);
            pbDeployLocalModel.Margin = new Padding(2);
            pbDeployLocalModel.Name = "pbDeployLocalModel";
            helpProvider.SetShowHelp(pbDeployLocalModel, true);
            pbDeployLocalModel.Size = new Size(428, 27);
            pbDeployLocalModel.TabIndex = 53;
            pbDeployLocalModel.Text = "Copy files from local to remote folder";
            pbDeployLocalModel.UseVisualStyleBackColor = true;
            pbDeployLocalModel.Click += new EventHandler(pbDeployLocalModel_Click);
            // 
            // cbCopyLocal2Remote
            // 
            helpProvider.SetHelpKeyword(cbCopyLocal2Remote, "RemoteComputation/RemoteComputation.htm##image004");
            helpProvider.SetHelpNavigator(cbCopyLocal2Remote, HelpNavigator.Topic);
            cbCopyLocal2Remote.Location = new Point(7, 92);
            cbCopyLocal2Remote.Margin = new Padding(2);
            cbCopyLocal2Remote.Name = "cbCopyLocal2Remote";
            helpProvider.SetShowHelp(cbCopyLocal2Remote, true);
            cbCopyLocal2Remote.Size = new Size(475, 28);
            cbCopyLocal2Remote.TabIndex = 52;
            cbCopyLocal2Remote.Text = "Скопировать содержимое локального каталога в удаленный каталог";
            cbCopyLocal2Remote.UseVisualStyleBackColor = true;
            cbCopyLocal2Remote.Visible = false;
            // 
            // dfWorkPath
            // 
            dfWorkPath.Enabled = false;
            helpProvider.SetHelpKeyword(dfWorkPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(dfWorkPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(dfWorkPath, "Путь к файлам данных математической модели в рамках компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            dfWorkPath.Location = new Point(174, 396);
            dfWorkPath.Margin = new Padding(2);
            dfWorkPath.Name = "dfWorkPath";
            helpProvider.SetShowHelp(dfWorkPath, true);
            dfWorkPath.Size = new Size(386, 22);
            dfWorkPath.TabIndex = 77;
            dfWorkPath.Text = "dfWorkPath";
            dfWorkPath.Visible = false;
            // 
            // pbWorkPath
            // 
            pbWorkPath.Enabled = false;
            pbWorkPath.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbWorkPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbWorkPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbWorkPath, "Открытие диалогового окна для указания рабочего каталога математической модели.");
            pbWorkPath.Location = new Point(567, 393);
            pbWorkPath.Margin = new Padding(2);
            pbWorkPath.Name = "pbWorkPath";
            helpProvider.SetShowHelp(pbWorkPath, true);
            pbWorkPath.Size = new Size(31, 26);
            pbWorkPath.TabIndex = 78;
            pbWorkPath.Text = "...";
            pbWorkPath.Visible = false;
            // 
            // rbWorkPath
            // 
            helpProvider.SetHelpKeyword(rbWorkPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(rbWorkPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(rbWorkPath, "Укажите рабочий каталог, если он не совпадает с путем до модели.");
            rbWorkPath.Location = new Point(4, 398);
            rbWorkPath.Margin = new Padding(2);
            rbWorkPath.Name = "rbWorkPath";
            helpProvider.SetShowHelp(rbWorkPath, true);
            rbWorkPath.Size = new Size(228, 22);
            rbWorkPath.TabIndex = 76;
            rbWorkPath.Text = "Рабочий каталог:";
            rbWorkPath.TextAlign = ContentAlignment.TopLeft;
            rbWorkPath.Visible = false;
            // 
            // chbxApproximationModelMode
            // 
            helpProvider.SetHelpKeyword(chbxApproximationModelMode, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(chbxApproximationModelMode, HelpNavigator.Topic);
            helpProvider.SetHelpString(chbxApproximationModelMode, "");
            chbxApproximationModelMode.Location = new Point(3, 397);
            chbxApproximationModelMode.Margin = new Padding(2);
            chbxApproximationModelMode.Name = "chbxApproximationModelMode";
            helpProvider.SetShowHelp(chbxApproximationModelMode, true);
            chbxApproximationModelMode.Size = new Size(442, 23);
            chbxApproximationModelMode.TabIndex = 79;
            chbxApproximationModelMode.Text = "запускать как расширение IOSO";
            chbxApproximationModelMode.TextAlign = ContentAlignment.TopLeft;
            // 
            // tbOpenPath
            // 
            helpProvider.SetHelpKeyword(tbOpenPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(tbOpenPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(tbOpenPath, "Путь к исполняемому файлу математической модели в рамках того компьютера, на котором она находится. Для указания пути нажмите кнопку  [ ...].");
            tbOpenPath.Location = new Point(247, 224);
            tbOpenPath.Margin = new Padding(2);
            tbOpenPath.Name = "tbOpenPath";
            helpProvider.SetShowHelp(tbOpenPath, true);
            tbOpenPath.Size = new Size(321, 22);
            tbOpenPath.TabIndex = 81;
            // 
            // label9
            // 
            label9.Location = new Point(2, 226);
            label9.Margin = new Padding(2, 0, 2, 0);
            label9.Name = "label9";
            helpProvider.SetShowHelp(label9, false);
            label9.Size = new Size(262, 27);
            label9.TabIndex = 82;
            label9.Text = "Путь для открытия:";
            // 
            // pbOpenPath
            // 
            pbOpenPath.Font = new Font("Arial", 6.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            helpProvider.SetHelpKeyword(pbOpenPath, "Setting_project/Auto/Models/Setting_properties_model.htm");
            helpProvider.SetHelpNavigator(pbOpenPath, HelpNavigator.Topic);
            helpProvider.SetHelpString(pbOpenPath, "Открытие диалогового окна для поиска исполняемого файла математической модели.");
            pbOpenPath.Location = new Point(572, 223);
            pbOpenPath.Margin = new Padding(2);
            pbOpenPath.Name = "pbOpenPath";
            helpProvider.SetShowHelp(pbOpenPath, true);
            pbOpenPath.Size = new Size(30, 24);
            pbOpenPath.TabIndex = 83;
            pbOpenPath.Text = "...";
            pbOpenPath.Click += new EventHandler(pbOpenPath_Click);
            // 
            // pnlModelProterties
            // 
            pnlModelProterties.Controls.Add(groupBox1);
            pnlModelProterties.Controls.Add(cbModelSubType);
            pnlModelProterties.Dock = DockStyle.Right;
            pnlModelProterties.Location = new Point(486, 0);
            pnlModelProterties.Margin = new Padding(2);
            pnlModelProterties.Name = "pnlModelProterties";
            pnlModelProterties.Size = new Size(672, 661);
            pnlModelProterties.TabIndex = 36;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(pnlPythonHelp);
            groupBox1.Controls.Add(dfModelDesc);
            groupBox1.Controls.Add(dfModelName);
            groupBox1.Controls.Add(lblModelDesc);
            groupBox1.Controls.Add(pbAdditional);
            groupBox1.Controls.Add(lblModelName);
            groupBox1.Controls.Add(pnlAdditional);
            groupBox1.Location = new Point(7, 28);
            groupBox1.Margin = new Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2);
            groupBox1.Size = new Size(645, 629);
            groupBox1.TabIndex = 63;
            groupBox1.TabStop = false;
            groupBox1.Text = "Настройки модели";
            // 
            // pnlPythonHelp
            // 
            pnlPythonHelp.BackColor = SystemColors.Info;
            pnlPythonHelp.Location = new Point(19, 247);
            pnlPythonHelp.Margin = new Padding(2, 0, 2, 0);
            pnlPythonHelp.Name = "pnlPythonHelp";
            pnlPythonHelp.Padding = new Padding(25, 0, 0, 0);
            pnlPythonHelp.Size = new Size(614, 375);
            pnlPythonHelp.TabIndex = 80;
            pnlPythonHelp.Text = resources.GetString("pnlPythonHelp.Text");
            pnlPythonHelp.TextAlign = ContentAlignment.MiddleLeft;
            pnlPythonHelp.Visible = false;
            // 
            // pbAdditional
            // 
            pbAdditional.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbAdditional.Location = new Point(475, 593);
            pbAdditional.Margin = new Padding(2);
            pbAdditional.Name = "pbAdditional";
            pbAdditional.Size = new Size(148, 29);
            pbAdditional.TabIndex = 63;
            pbAdditional.Text = "Дополнительно...";
            pbAdditional.Click += new EventHandler(pbAdditional_Click);
            // 
            // pnlAdditional
            // 
            pnlAdditional.Controls.Add(chbxApproximationModelMode);
            pnlAdditional.Controls.Add(gbSSHmodeFolders);
            pnlAdditional.Controls.Add(gbxConnection);
            pnlAdditional.Controls.Add(picBoxTimeHint);
            pnlAdditional.Controls.Add(pbModelManagement);
            pnlAdditional.Controls.Add(cmbModelManagement);
            pnlAdditional.Controls.Add(lblSec);
            pnlAdditional.Controls.Add(lblModelManagement);
            pnlAdditional.Controls.Add(dfApproximationModel);
            pnlAdditional.Controls.Add(pbSelectApproximationModel);
            pnlAdditional.Controls.Add(rbUseApproximationModel);
            pnlAdditional.Controls.Add(nudDay);
            pnlAdditional.Controls.Add(dfModelRunKeys);
            pnlAdditional.Controls.Add(cmbModelExeRunType);
            pnlAdditional.Controls.Add(dfModelLocalPath);
            pnlAdditional.Controls.Add(rbTimeCalcTopLimit);
            pnlAdditional.Controls.Add(rbCopyAllFiles);
            pnlAdditional.Controls.Add(rbShowGUI);
            pnlAdditional.Controls.Add(pbLocalPath);
            pnlAdditional.Controls.Add(lblLocalPath);
            pnlAdditional.Controls.Add(nudSec);
            pnlAdditional.Controls.Add(nudMin);
            pnlAdditional.Controls.Add(lblModelRunKeys);
            pnlAdditional.Controls.Add(lblModelExeRunType);
            pnlAdditional.Controls.Add(lblMin);
            pnlAdditional.Controls.Add(nudHour);
            pnlAdditional.Controls.Add(lblHour);
            pnlAdditional.Controls.Add(lblDay);
            pnlAdditional.Controls.Add(dfWorkPath);
            pnlAdditional.Controls.Add(pbWorkPath);
            pnlAdditional.Controls.Add(rbWorkPath);
            pnlAdditional.Controls.Add(tbOpenPath);
            pnlAdditional.Controls.Add(label9);
            pnlAdditional.Controls.Add(pbOpenPath);
            pnlAdditional.Location = new Point(19, 160);
            pnlAdditional.Margin = new Padding(2);
            pnlAdditional.Name = "pnlAdditional";
            pnlAdditional.Size = new Size(616, 433);
            pnlAdditional.TabIndex = 75;
            // 
            // gbSSHmodeFolders
            // 
            gbSSHmodeFolders.Controls.Add(gbWorkFolders);
            gbSSHmodeFolders.Controls.Add(pbSSHJobFromTemplate);
            gbSSHmodeFolders.Controls.Add(pbNewSSHJob);
            gbSSHmodeFolders.Controls.Add(lblScenarioName);
            gbSSHmodeFolders.Controls.Add(tbSSHJobName);
            gbSSHmodeFolders.Location = new Point(2, 98);
            gbSSHmodeFolders.Margin = new Padding(2);
            gbSSHmodeFolders.Name = "gbSSHmodeFolders";
            gbSSHmodeFolders.Padding = new Padding(2);
            gbSSHmodeFolders.Size = new Size(604, 192);
            gbSSHmodeFolders.TabIndex = 49;
            gbSSHmodeFolders.TabStop = false;
            gbSSHmodeFolders.Text = "SSH connection:";
            gbSSHmodeFolders.Visible = false;
            // 
            // gbWorkFolders
            // 
            gbWorkFolders.Controls.Add(picLocalFolderHint);
            gbWorkFolders.Controls.Add(picRemoteFolderHint);
            gbWorkFolders.Controls.Add(pbDeployLocalModel);
            gbWorkFolders.Controls.Add(tbRemoteWorkDir);
            gbWorkFolders.Controls.Add(pbBrowseSSHremoteFolder);
            gbWorkFolders.Controls.Add(lblRemoteFolder);
            gbWorkFolders.Controls.Add(tbLocalWorkDir);
            gbWorkFolders.Controls.Add(cbCopyLocal2Remote);
            gbWorkFolders.Controls.Add(pbBrowseLocalFolder);
            gbWorkFolders.Controls.Add(lblLocalFolder);
            gbWorkFolders.Location = new Point(7, 60);
            gbWorkFolders.Margin = new Padding(2);
            gbWorkFolders.Name = "gbWorkFolders";
            gbWorkFolders.Padding = new Padding(2);
            gbWorkFolders.Size = new Size(593, 127);
            gbWorkFolders.TabIndex = 75;
            gbWorkFolders.TabStop = false;
            gbWorkFolders.Text = "Work folders on computers";
            // 
            // gbxConnection
            // 
            gbxConnection.Controls.Add(picBoxFixConnectionHint);
            gbxConnection.Controls.Add(link2ConnectionEditor);
            gbxConnection.Controls.Add(pbDeleteConnection);
            gbxConnection.Controls.Add(pbEditConnection);
            gbxConnection.Controls.Add(pbNewConnection);
            gbxConnection.Controls.Add(cmbConnection);
            gbxConnection.Controls.Add(lblConnection);
            gbxConnection.Controls.Add(pbModelManualNetSettings);
            gbxConnection.Controls.Add(rbOs);
            gbxConnection.Controls.Add(rbLocator);
            gbxConnection.Controls.Add(rbManual);
            gbxConnection.Controls.Add(label8);
            gbxConnection.Controls.Add(dfModelIP);
            gbxConnection.Controls.Add(pbLocalReset);
            gbxConnection.Controls.Add(dfModelPort);
            gbxConnection.Controls.Add(label1);
            gbxConnection.Location = new Point(0, -2);
            gbxConnection.Margin = new Padding(2);
            gbxConnection.Name = "gbxConnection";
            gbxConnection.Padding = new Padding(2);
            gbxConnection.Size = new Size(606, 85);
            gbxConnection.TabIndex = 68;
            gbxConnection.TabStop = false;
            gbxConnection.Text = "Выбор соединения:";
            // 
            // link2ConnectionEditor
            // 
            link2ConnectionEditor.ActiveLinkColor = Color.FromArgb(62, 114, 161);
            link2ConnectionEditor.AutoSize = true;
            link2ConnectionEditor.LinkColor = Color.FromArgb(68, 68, 68);
            link2ConnectionEditor.Location = new Point(407, 25);
            link2ConnectionEditor.Margin = new Padding(2, 0, 2, 0);
            link2ConnectionEditor.Name = "link2ConnectionEditor";
            link2ConnectionEditor.Size = new Size(166, 17);
            link2ConnectionEditor.TabIndex = 78;
            link2ConnectionEditor.TabStop = true;
            link2ConnectionEditor.Text = "Редактор соединений...";
            link2ConnectionEditor.VisitedLinkColor = Color.FromArgb(62, 114, 161);
            link2ConnectionEditor.LinkClicked += new LinkLabelLinkClickedEventHandler(link2ConnectionEditor_LinkClicked);
            // 
            // rbOs
            // 
            rbOs.AutoSize = true;
            rbOs.Location = new Point(207, 47);
            rbOs.Margin = new Padding(2);
            rbOs.Name = "rbOs";
            rbOs.Size = new Size(130, 21);
            rbOs.TabIndex = 71;
            rbOs.Text = "средствами OS";
            rbOs.UseVisualStyleBackColor = true;
            rbOs.Visible = false;
            // 
            // rbLocator
            // 
            rbLocator.AutoSize = true;
            rbLocator.Location = new Point(174, 47);
            rbLocator.Margin = new Padding(2);
            rbLocator.Name = "rbLocator";
            rbLocator.Size = new Size(111, 21);
            rbLocator.TabIndex = 70;
            rbLocator.Text = "с локатором";
            rbLocator.UseVisualStyleBackColor = true;
            rbLocator.Visible = false;
            // 
            // rbManual
            // 
            rbManual.AutoSize = true;
            rbManual.Checked = true;
            rbManual.Location = new Point(146, 47);
            rbManual.Margin = new Padding(2);
            rbManual.Name = "rbManual";
            rbManual.Size = new Size(84, 21);
            rbManual.TabIndex = 69;
            rbManual.TabStop = true;
            rbManual.Text = "вручную";
            rbManual.UseVisualStyleBackColor = true;
            rbManual.Visible = false;
            // 
            // cbModelSubType
            // 
            cbModelSubType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbModelSubType.FormattingEnabled = true;
            cbModelSubType.Location = new Point(7, 0);
            cbModelSubType.Margin = new Padding(2);
            cbModelSubType.Name = "cbModelSubType";
            cbModelSubType.Size = new Size(640, 24);
            cbModelSubType.TabIndex = 2;
            cbModelSubType.Visible = false;
            cbModelSubType.SelectedIndexChanged += new EventHandler(cbModelSubType_SelectedIndexChanged);
            // 
            // pnlMain
            // 
            pnlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlMain.Controls.Add(pnlModelType);
            pnlMain.Controls.Add(pnlModelProterties);
            pnlMain.Location = new Point(9, 19);
            pnlMain.Margin = new Padding(2);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new Size(1158, 661);
            pnlMain.TabIndex = 37;
            // 
            // pnlModelType
            // 
            pnlModelType.Controls.Add(lvModelTypes);
            pnlModelType.Controls.Add(pnlShowOnlyAvailable);
            pnlModelType.Controls.Add(label7);
            pnlModelType.Dock = DockStyle.Fill;
            pnlModelType.Location = new Point(0, 0);
            pnlModelType.Margin = new Padding(2);
            pnlModelType.Name = "pnlModelType";
            pnlModelType.Size = new Size(486, 661);
            pnlModelType.TabIndex = 37;
            // 
            // lvModelTypes
            // 
            lvModelTypes.Dock = DockStyle.Fill;
            listViewGroup1.Header = "Модели";
            listViewGroup1.Name = "model";
            listViewGroup2.Header = "CAD";
            listViewGroup2.Name = "cad";
            listViewGroup3.Header = "CAE";
            listViewGroup3.Name = "cae";
            listViewGroup4.Header = "Управление";
            listViewGroup4.Name = "control";
            lvModelTypes.Groups.AddRange(new ListViewGroup[] { listViewGroup1, listViewGroup2, listViewGroup3, listViewGroup4 });
            lvModelTypes.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvModelTypes.HideSelection = false;
            listViewItem1.Group = listViewGroup1;
            listViewItem2.Group = listViewGroup1;
            listViewItem3.Group = listViewGroup2;
            listViewItem4.Group = listViewGroup2;
            listViewItem5.Group = listViewGroup2;
            listViewItem6.Group = listViewGroup2;
            listViewItem7.Group = listViewGroup3;
            listViewItem8.Group = listViewGroup3;
            listViewItem9.Group = listViewGroup3;
            listViewItem10.Group = listViewGroup3;
            listViewItem11.Group = listViewGroup3;
            listViewItem12.Group = listViewGroup3;
            listViewItem13.Group = listViewGroup3;
            listViewItem14.Group = listViewGroup4;
            listViewItem15.Group = listViewGroup1;
            listViewItem16.Group = listViewGroup1;
            listViewItem17.Group = listViewGroup1;
            lvModelTypes.Items.AddRange(new ListViewItem[] {
                listViewItem1, listViewItem2, listViewItem3, listViewItem4, listViewItem5, listViewItem6,
                listViewItem7, listViewItem8, listViewItem9, listViewItem10, listViewItem11, listViewItem12,
                listViewItem13, listViewItem14, listViewItem15, listViewItem16, listViewItem17 });
            lvModelTypes.Location = new Point(0, 25);
            lvModelTypes.Margin = new Padding(2);
            lvModelTypes.MultiSelect = false;
            lvModelTypes.Name = "lvModelTypes";
            lvModelTypes.Size = new Size(486, 582);
            lvModelTypes.TabIndex = 0;
            lvModelTypes.UseCompatibleStateImageBehavior = false;
            lvModelTypes.SelectedIndexChanged += new EventHandler(lvModelTypes_SelectedIndexChanged);
            // 
            // pnlShowOnlyAvailable
            // 
            pnlShowOnlyAvailable.Controls.Add(cbShowOnlyAvailable);
            pnlShowOnlyAvailable.Dock = DockStyle.Bottom;
            pnlShowOnlyAvailable.Location = new Point(0, 607);
            pnlShowOnlyAvailable.Margin = new Padding(2);
            pnlShowOnlyAvailable.Name = "pnlShowOnlyAvailable";
            pnlShowOnlyAvailable.Size = new Size(486, 54);
            pnlShowOnlyAvailable.TabIndex = 3;
            // 
            // cbShowOnlyAvailable
            // 
            cbShowOnlyAvailable.Checked = true;
            cbShowOnlyAvailable.CheckState = CheckState.Checked;
            cbShowOnlyAvailable.Dock = DockStyle.Fill;
            cbShowOnlyAvailable.Location = new Point(0, 0);
            cbShowOnlyAvailable.Margin = new Padding(2);
            cbShowOnlyAvailable.Name = "cbShowOnlyAvailable";
            cbShowOnlyAvailable.Size = new Size(486, 54);
            cbShowOnlyAvailable.TabIndex = 2;
            cbShowOnlyAvailable.Text = "Показывать только найденные на узле";
            cbShowOnlyAvailable.UseVisualStyleBackColor = true;
            cbShowOnlyAvailable.CheckedChanged += new EventHandler(cbShowOnlyAvailable_CheckedChanged);
            // 
            // label7
            // 
            label7.BorderStyle = BorderStyle.Fixed3D;
            label7.Dock = DockStyle.Top;
            label7.Location = new Point(0, 0);
            label7.Margin = new Padding(2, 0, 2, 0);
            label7.Name = "label7";
            label7.Size = new Size(486, 25);
            label7.TabIndex = 1;
            label7.Text = "Тип модели:";
            // 
            // timerNetworkDataGet
            // 
            timerNetworkDataGet.Tick += new EventHandler(timerNetworkDataGet_Tick);
            // 
            // ilSSHStatus
            // 
            ilSSHStatus.ImageStream = (ImageListStreamer)resources.GetObject("ilSSHStatus.ImageStream");
            ilSSHStatus.TransparentColor = Color.Magenta;
            ilSSHStatus.Images.SetKeyName(0, "Information.bmp");
            // 
            // lblWarningMessage
            // 
            lblWarningMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblWarningMessage.BackColor = SystemColors.Info;
            lblWarningMessage.Location = new Point(546, 689);
            lblWarningMessage.Margin = new Padding(2, 0, 2, 0);
            lblWarningMessage.Name = "lblWarningMessage";
            lblWarningMessage.Size = new Size(400, 26);
            lblWarningMessage.TabIndex = 67;
            lblWarningMessage.Text = "The model setup is not complete";
            lblWarningMessage.TextAlign = ContentAlignment.MiddleCenter;
            lblWarningMessage.Visible = false;
            // 
            // dlgModelNew
            // 
            this.AcceptButton = pbOk;
            this.AutoScaleDimensions = new SizeF(120f, 120f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = pbCancel;
            this.ClientSize = new Size(1169, 725);
            this.Controls.Add(picHintWarning);
            this.Controls.Add(lblWarningMessage);
            this.Controls.Add(pbSaveProfile);
            this.Controls.Add(pbLoadProfile);
            this.Controls.Add(pnlMain);
            this.Controls.Add(pbCancel);
            this.Controls.Add(pbOk);
            this.Controls.Add(pbBrowseFromNet);
            this.Controls.Add(pbDnotUseLocator);
            this.HelpButton = true;
            helpProvider.SetHelpKeyword(this, "");
            helpProvider.SetHelpString(this, "");
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(952, 652);
            this.Name = "dlgModelNew";
            helpProvider.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Свойства модели";
            this.Closing += new CancelEventHandler(dlgModelNew_Closing);
            this.FormClosed += new FormClosedEventHandler(dlgModelNew_FormClosed);
            this.Load += new EventHandler(dlgModelNew_Load);
            this.VisibleChanged += new EventHandler(dlgModelNew_VisibleChanged);
            ((ISupportInitialize)picLocalFolderHint).EndInit();
            ((ISupportInitialize)picRemoteFolderHint).EndInit();
            ((ISupportInitialize)picBoxTimeHint).EndInit();
            ((ISupportInitialize)picHintWarning).EndInit();
            ((ISupportInitialize)picBoxFixConnectionHint).EndInit();
            ((ISupportInitialize)nudSec).EndInit();
            ((ISupportInitialize)nudMin).EndInit();
            ((ISupportInitialize)nudHour).EndInit();
            ((ISupportInitialize)nudDay).EndInit();
            pnlModelProterties.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            pnlAdditional.ResumeLayout(false);
            pnlAdditional.PerformLayout();
            gbSSHmodeFolders.ResumeLayout(false);
            gbSSHmodeFolders.PerformLayout();
            gbWorkFolders.ResumeLayout(false);
            gbWorkFolders.PerformLayout();
            gbxConnection.ResumeLayout(false);
            gbxConnection.PerformLayout();
            pnlMain.ResumeLayout(false);
            pnlModelType.ResumeLayout(false);
            pnlShowOnlyAvailable.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
