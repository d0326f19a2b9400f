/*
 * Runs a modal WinForms dialog that edits a text parameter's name, value, description and position
 * inside a data file shown in an nmTextView viewer. The caller creates it, hands over the data
 * file, the parameter and the viewer through ParamsForTransferLinkUpdate, fills the
 * reference-point list with ParamRefPointsUpdate and sets the Param* properties. On Load,
 * InitAfterLoad turns on live selection. From then on, each change to a position control builds a
 * temporary parameter from the controls and selects its span in the viewer, and a failure rolls
 * the control back. OK validates a filled copy, colours the span and closes the dialog. Several
 * boolean flags stop handlers from re-entering while the code changes controls itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmShared;

namespace nmProjSettings
{
    /// <summary>
    /// Реализация диалогового окна "Параметры текстового параметра проекта".
    /// Данный диалог может быть использован только в модальном варианте.
    /// </summary>
    public class dlgTextParamNew : nmWinControls.nmForm, IStandardModelParamPropsDlg, IStandardModelParamPropsDlgBase, IStandardModelParamPropsDlgVerticalPosition, IStandardModelParamPropsDlgHorisontalPosition
    {
        /// <summary>
        /// Designer-created controls. They stay null until InitializeComponent runs inside Init, so
        /// no member may touch them before that.
        /// </summary>
        private Button pbCancel;
        private Button pbOk;
        private Label lblParamName;
        private TextBox dfParamName;
        private GroupBox gbxVPos;
        private Label lblVPosRefPoint;
        private ComboBox cmbVPosRefPoint;
        private Label lblVPosLineNumber;
        private GroupBox gbxHPos;
        private ComboBox cmbHPosSeparator;
        private Label lblHPosSeparator;
        private Label lblHPosStartCol;
        private RadioButton rbHPosFree;
        private RadioButton rbHPosFixed;
        private Label lblHPosFieldNumber;
        private NumericUpDown nudHPosLineNumber;
        private NumericUpDown nudHPosStartCol;
        private NumericUpDown nudVPosLineNumber;
        private TextBox dfParamPredefinedValue;
        private Label lblParamPredefinedValue;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        /// <summary>
        /// Holds the three up-downs appended in Init. OnNumericUpDownValueChanged uses it to show
        /// an error anchored to the control whose value was rejected.
        /// </summary>
        private nmShared.nmNumericUpDownPatchList m_nudPatchList = new nmShared.nmNumericUpDownPatchList();

        /// <summary>
        /// Container that owns the tooltip component and is disposed in Dispose.
        /// </summary>
        private IContainer components;

        ///ДиалогРедактированияПараметровТекстовогоПараметра(УправлениеПанелядиалога);
        //=============================================================================

        private bool ReadOnly;

        /// <summary>
        /// Viewer that shows the data file text. Selection and colouring act on it. It is set only
        /// by ParamsForTransferLinkUpdate, and SelectParamInternal silently does nothing while it
        /// is null.
        /// </summary>
        protected nmTextView.nmTextViewer m_RichTextBox = null;
        /// <summary>
        /// Set through the ParamType property, which also reinitialises the controls. Only OutParam
        /// changes the window caption.
        /// </summary>
        protected nmProjInfo.nmFileParamType m_ParamType;

        /// <summary>
        /// Context supplied by ParamsForTransferLinkUpdate. m_nmdfiCur provides the reference
        /// points and the parameter list. m_nmfpiCur is the parameter being edited, and it may not
        /// be in that list yet, which InitAfterLoad and pbCancel_Click check.
        /// </summary>
        protected nmProjInfo.nmModelInfo m_nmmiCur = null;
        protected nmProjInfo.nmDataFileInfo m_nmdfiCur = null;
        protected nmProjInfo.nmFileParamInfo m_nmfpiCur = null;
        /// <summary>
        /// Assigned only by the constructors that take project info. BeforeEndDialogOk dereferences
        /// it for the name check.
        /// </summary>
        protected nmProjInfo.nmProjInfoCls m_ProjInfo = null;

        protected ImageList m_imgListMain;

        /// <summary>
        /// The actual separator string, not its combo caption. ParamSeparator returns it, the
        /// separator combo handler updates it, and it is restored when selecting with the new
        /// separator fails.
        /// </summary>
        protected string m_SeparatorOther = nmSharedConst.nmSeparatorConst.csSeparatorDefault;
        /// <summary>
        /// Cleared by the ParamSeparator setter so that choosing the matching caption in code does
        /// not run the combo handler.
        /// </summary>
        protected bool m_bSelectedIndexChangedEventHandlerEnabled = true;
        /// <summary>
        /// Stays false until InitAfterLoad, so nothing is selected during construction.
        /// SelectParamInternal also clears it while it runs, to block re-entry.
        /// </summary>
        protected bool m_bSelectParamEnabled = false;
        /// <summary>
        /// Index into the data file's RefPoints (-1 means the top-of-file entry) that the shown
        /// line number is currently relative to. It is needed to convert the line number when the
        /// user picks another reference.
        /// </summary>
        protected int m_iRefPointIndexOld = -1;

        /// <summary>
        /// Set while ParamRefPointArrIndex changes the combo, so that
        /// cmbVPosRefPoint_SelectedIndexChanged does not recalculate the line number.
        /// </summary>
        protected bool m_bFreezeEvents = false;

        private TextBox dfParamDesc;
        private Label lblParamDesc;

        protected uint m_ParamID = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="dlgTextParamNew"/> class.
        /// </summary>
        public dlgTextParamNew()
        {
            // All setup lives in Init so that every constructor shares it.
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="dlgTextParamNew"/> class.
        /// </summary>
        /// <param name="nmpiProjInfo">Информация о проекте</param>
        public dlgTextParamNew(nmProjInfo.nmProjInfoCls nmpiProjInfo)
        {
            // Init does not read m_ProjInfo, so assigning it before or after Init makes no
            // difference.
            m_ProjInfo = nmpiProjInfo;
            Init();
        }

        /// <summary>
        /// ReadOnly is assigned after the chained constructor, so Init has already run with
        /// ReadOnly false. The flag takes effect on the next ResetButtonsEnabled or
        /// ReInitDialogControls call, for example from the ParamType setter or a name change.
        /// </summary>
        public dlgTextParamNew(nmProjInfo.nmProjInfoCls projInfo, bool readOnly) : this(projInfo)
        {
            ReadOnly = readOnly;
        }

        /// <summary>
        /// Инициализация компонентов.
        /// </summary>
        private void Init()
        {
            // Must come first, because every following step reads or writes controls created here.
            InitializeComponent();

            // Replaces the designer's literal captions with strings for the current program
            // language.
            InitTextValuesnmProjSettingsdlgTextParamNew();
            InitHelpTextValuesnmProjSettingsdlgTextParamNew();

            // Selecting the default caption can fire the separator handler. Any selection it
            // attempts does nothing yet, because m_bSelectParamEnabled is still false.
            SeparatorComboInit();

            // Clears the designer placeholder in the description box. The name and value boxes
            // keep their placeholders until the caller sets them.
            dfParamDesc.Text = "";

            // Registers the up-downs whose errors are later shown through m_nudPatchList.
            m_nudPatchList.Append(nudHPosLineNumber);
            m_nudPatchList.Append(nudHPosStartCol);
            m_nudPatchList.Append(nudVPosLineNumber);
        }

        /// <summary>
        /// Инициализация текстов справки для соответствия текущему языку программы
        /// в компонентах интерфейса для страницы nmProjSettings\nmProjSettingsdlgTextParamNew.
        /// </summary>
        private void InitHelpTextValuesnmProjSettingsdlgTextParamNew()
        {
            // Points help at the file for the current language instead of the designer default,
            // then attaches localized help to each control.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_Button_pbCancel_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_Button_pbOk_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(dfParamName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_TextBox_dfParamName_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(dfParamName, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(dfParamName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_TextBox_dfParamName_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(cmbVPosRefPoint, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(cmbVPosRefPoint, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(cmbVPosRefPoint, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(cmbHPosSeparator, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(cmbHPosSeparator, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(cmbHPosSeparator, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbHPosFree, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbHPosFree, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbHPosFree, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbHPosFixed, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbHPosFixed, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbHPosFixed, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(nudHPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(nudHPosLineNumber, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudHPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(nudHPosStartCol, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(nudHPosStartCol, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudHPosStartCol, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(nudVPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(nudVPosLineNumber, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudVPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(dfParamPredefinedValue, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_TextBox_dfParamPredefinedValue_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(dfParamPredefinedValue, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(dfParamPredefinedValue, nmMUI.nmMUISupportHelp.nmProjSettings_dlgTextParamNew_TextBox_dfParamPredefinedValue_helpProvider_HelpKeyword);
        }

        /// <summary>
        /// Инициализация текстовых значений для соответствия текущему языку программы
        /// в компонентах интерфейса для страницы nmProjSettings\nmProjSettingsdlgTextParamNew.
        /// 
        /// Назначение: 
        /// Диалоговое окно управления свойствами текстового параметра проекта.
        /// </summary>
        private void InitTextValuesnmProjSettingsdlgTextParamNew()
        {
            // Localized captions. Setting Text on the up-downs only changes the displayed text,
            // not Value.
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Button_pbCancel_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Button_pbOk_Text;
            lblParamName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblParamName_Text;
            gbxVPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_GroupBox_gbxVPos_Text;
            lblVPosRefPoint.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblVPosRefPoint_Text;
            lblVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblVPosLineNumber_Text;
            gbxHPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_GroupBox_gbxHPos_Text;
            lblHPosSeparator.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblHPosSeparator_Text;
            lblHPosStartCol.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblHPosStartCol_Text;
            rbHPosFree.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_Text;
            rbHPosFixed.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_Text;
            lblHPosFieldNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblHPosFieldNumber_Text;
            nudHPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_Text;
            nudHPosStartCol.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_Text;
            nudVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_Text;
            lblParamPredefinedValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgTextParamNew_Label_lblParamPredefinedValue_Text;
            lblParamDesc.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamDesc_Text; ;

        }

        /// <summary>
        /// Освобождение занятых ресурсов.
        /// </summary>
        /// <param name="disposing">Если равно <see langword="true"/>, то нужно освободить управляемые ресурсы; если <see langword="false"/>, 
        /// то освободить только неуправляемые ресурсы.</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer dispose: owned components go only on managed disposal, then the
            // base form is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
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
            this.nudHPosStartCol = new System.Windows.Forms.NumericUpDown();
            this.nudHPosLineNumber = new System.Windows.Forms.NumericUpDown();
            this.rbHPosFixed = new System.Windows.Forms.RadioButton();
            this.rbHPosFree = new System.Windows.Forms.RadioButton();
            this.lblHPosStartCol = new System.Windows.Forms.Label();
            this.cmbHPosSeparator = new System.Windows.Forms.ComboBox();
            this.lblHPosSeparator = new System.Windows.Forms.Label();
            this.lblHPosFieldNumber = new System.Windows.Forms.Label();
            this.dfParamPredefinedValue = new System.Windows.Forms.TextBox();
            this.lblParamPredefinedValue = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.dfParamDesc = new System.Windows.Forms.TextBox();
            this.lblParamDesc = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbxVPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).BeginInit();
            this.gbxHPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosStartCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosLineNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(289, 397);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 28);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(185, 397);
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
            this.lblParamName.Size = new System.Drawing.Size(158, 22);
            this.lblParamName.TabIndex = 4;
            this.lblParamName.Text = "Название параметра:";
            // 
            // dfParamName
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamName, "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.dfParamName, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamName, "Поле ввода имени параметра.");
            this.dfParamName.Location = new System.Drawing.Point(170, 9);
            this.dfParamName.Name = "dfParamName";
            this.helpProvider.SetShowHelp(this.dfParamName, true);
            this.dfParamName.Size = new System.Drawing.Size(214, 22);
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
            this.gbxVPos.Location = new System.Drawing.Point(7, 138);
            this.gbxVPos.Name = "gbxVPos";
            this.helpProvider.SetShowHelp(this.gbxVPos, false);
            this.gbxVPos.Size = new System.Drawing.Size(374, 92);
            this.gbxVPos.TabIndex = 6;
            this.gbxVPos.TabStop = false;
            this.gbxVPos.Text = "Вертикальная позиция";
            // 
            // nudVPosLineNumber
            // 
            this.helpProvider.SetHelpString(this.nudVPosLineNumber, "Номер строки записи значения параметра относительно начала файла или выбранной ссылочной строки.");
            this.nudVPosLineNumber.Location = new System.Drawing.Point(160, 55);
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
            this.nudVPosLineNumber.Size = new System.Drawing.Size(96, 22);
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
            this.lblVPosLineNumber.Size = new System.Drawing.Size(150, 22);
            this.lblVPosLineNumber.TabIndex = 8;
            this.lblVPosLineNumber.Text = "Номер строки:";
            // 
            // cmbVPosRefPoint
            // 
            this.cmbVPosRefPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpString(this.cmbVPosRefPoint, "Выбор ссылочной строки, относительно которой будет определена строка записи знач" +
        "ения параметра.");
            this.cmbVPosRefPoint.Location = new System.Drawing.Point(160, 28);
            this.cmbVPosRefPoint.Name = "cmbVPosRefPoint";
            this.helpProvider.SetShowHelp(this.cmbVPosRefPoint, true);
            this.cmbVPosRefPoint.Size = new System.Drawing.Size(208, 24);
            this.cmbVPosRefPoint.TabIndex = 7;
            this.cmbVPosRefPoint.SelectedIndexChanged += new System.EventHandler(this.cmbVPosRefPoint_SelectedIndexChanged);
            // 
            // lblVPosRefPoint
            // 
            this.lblVPosRefPoint.Location = new System.Drawing.Point(10, 28);
            this.lblVPosRefPoint.Name = "lblVPosRefPoint";
            this.helpProvider.SetShowHelp(this.lblVPosRefPoint, false);
            this.lblVPosRefPoint.Size = new System.Drawing.Size(150, 24);
            this.lblVPosRefPoint.TabIndex = 6;
            this.lblVPosRefPoint.Text = "Ссылочная строка:";
            // 
            // gbxHPos
            // 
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
            this.gbxHPos.Location = new System.Drawing.Point(7, 239);
            this.gbxHPos.Name = "gbxHPos";
            this.helpProvider.SetShowHelp(this.gbxHPos, false);
            this.gbxHPos.Size = new System.Drawing.Size(374, 148);
            this.gbxHPos.TabIndex = 7;
            this.gbxHPos.TabStop = false;
            this.gbxHPos.Text = "Горизонтальная позиция";
            // 
            // nudHPosStartCol
            // 
            this.helpProvider.SetHelpString(this.nudHPosStartCol, "Номер поля окруженного разделителями, в которое записывается значение параметра.");
            this.nudHPosStartCol.Location = new System.Drawing.Point(260, 83);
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
            this.nudHPosStartCol.Size = new System.Drawing.Size(106, 22);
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
            this.nudHPosLineNumber.Location = new System.Drawing.Point(260, 28);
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
            this.nudHPosLineNumber.Size = new System.Drawing.Size(106, 22);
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
            this.helpProvider.SetHelpString(this.rbHPosFixed, "Определение позиций записи значения параметра указанием номера поля, окруженного " +
        "разделителями, в которое записывается значение параметра.");
            this.rbHPosFixed.Location = new System.Drawing.Point(10, 83);
            this.rbHPosFixed.Name = "rbHPosFixed";
            this.helpProvider.SetShowHelp(this.rbHPosFixed, true);
            this.rbHPosFixed.Size = new System.Drawing.Size(126, 22);
            this.rbHPosFixed.TabIndex = 15;
            this.rbHPosFixed.Text = "Фиксированная";
            // 
            // rbHPosFree
            // 
            this.rbHPosFree.Checked = true;
            this.helpProvider.SetHelpString(this.rbHPosFree, "Определение позиций записи значения параметра относительно начала выбранной строк" +
        "и файла.");
            this.rbHPosFree.Location = new System.Drawing.Point(10, 28);
            this.rbHPosFree.Name = "rbHPosFree";
            this.helpProvider.SetShowHelp(this.rbHPosFree, true);
            this.rbHPosFree.Size = new System.Drawing.Size(126, 22);
            this.rbHPosFree.TabIndex = 14;
            this.rbHPosFree.TabStop = true;
            this.rbHPosFree.Text = "Свободная";
            this.rbHPosFree.CheckedChanged += new System.EventHandler(this.rbHPosFree_CheckedChanged);
            // 
            // lblHPosStartCol
            // 
            this.lblHPosStartCol.Location = new System.Drawing.Point(144, 83);
            this.lblHPosStartCol.Name = "lblHPosStartCol";
            this.helpProvider.SetShowHelp(this.lblHPosStartCol, false);
            this.lblHPosStartCol.Size = new System.Drawing.Size(112, 22);
            this.lblHPosStartCol.TabIndex = 12;
            this.lblHPosStartCol.Text = "Первая позиция:";
            this.lblHPosStartCol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbHPosSeparator
            // 
            this.cmbHPosSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpString(this.cmbHPosSeparator, "Выбор символов разделителей");
            this.cmbHPosSeparator.Location = new System.Drawing.Point(260, 55);
            this.cmbHPosSeparator.Name = "cmbHPosSeparator";
            this.helpProvider.SetShowHelp(this.cmbHPosSeparator, true);
            this.cmbHPosSeparator.Size = new System.Drawing.Size(106, 24);
            this.cmbHPosSeparator.TabIndex = 11;
            this.cmbHPosSeparator.SelectedIndexChanged += new System.EventHandler(this.cmbHPosSeparator_SelectedIndexChanged);
            // 
            // lblHPosSeparator
            // 
            this.lblHPosSeparator.Location = new System.Drawing.Point(144, 55);
            this.lblHPosSeparator.Name = "lblHPosSeparator";
            this.helpProvider.SetShowHelp(this.lblHPosSeparator, false);
            this.lblHPosSeparator.Size = new System.Drawing.Size(112, 23);
            this.lblHPosSeparator.TabIndex = 10;
            this.lblHPosSeparator.Text = "Разделитель:";
            this.lblHPosSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHPosFieldNumber
            // 
            this.lblHPosFieldNumber.Location = new System.Drawing.Point(144, 28);
            this.lblHPosFieldNumber.Name = "lblHPosFieldNumber";
            this.helpProvider.SetShowHelp(this.lblHPosFieldNumber, false);
            this.lblHPosFieldNumber.Size = new System.Drawing.Size(112, 22);
            this.lblHPosFieldNumber.TabIndex = 8;
            this.lblHPosFieldNumber.Text = "Номер поля:";
            this.lblHPosFieldNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dfParamPredefinedValue
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamPredefinedValue, "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.dfParamPredefinedValue, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamPredefinedValue, "Поле ввода значения текстового параметра");
            this.dfParamPredefinedValue.Location = new System.Drawing.Point(170, 37);
            this.dfParamPredefinedValue.Name = "dfParamPredefinedValue";
            this.helpProvider.SetShowHelp(this.dfParamPredefinedValue, true);
            this.dfParamPredefinedValue.Size = new System.Drawing.Size(214, 22);
            this.dfParamPredefinedValue.TabIndex = 13;
            this.dfParamPredefinedValue.Text = "dfParamPredefinedValue";
            // 
            // lblParamPredefinedValue
            // 
            this.lblParamPredefinedValue.Location = new System.Drawing.Point(10, 37);
            this.lblParamPredefinedValue.Name = "lblParamPredefinedValue";
            this.helpProvider.SetShowHelp(this.lblParamPredefinedValue, false);
            this.lblParamPredefinedValue.Size = new System.Drawing.Size(158, 22);
            this.lblParamPredefinedValue.TabIndex = 12;
            this.lblParamPredefinedValue.Text = "Значение:";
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
            this.dfParamDesc.Location = new System.Drawing.Point(170, 65);
            this.dfParamDesc.Multiline = true;
            this.dfParamDesc.Name = "dfParamDesc";
            this.helpProvider.SetShowHelp(this.dfParamDesc, true);
            this.dfParamDesc.Size = new System.Drawing.Size(214, 67);
            this.dfParamDesc.TabIndex = 26;
            this.dfParamDesc.Text = "dfParamDesc";
            // 
            // lblParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.lblParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.lblParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.lblParamDesc.Location = new System.Drawing.Point(10, 65);
            this.lblParamDesc.Name = "lblParamDesc";
            this.helpProvider.SetShowHelp(this.lblParamDesc, false);
            this.lblParamDesc.Size = new System.Drawing.Size(158, 22);
            this.lblParamDesc.TabIndex = 25;
            this.lblParamDesc.Text = "Описание параметра:";
            // 
            // dlgTextParamNew
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(393, 435);
            this.Controls.Add(this.dfParamDesc);
            this.Controls.Add(this.lblParamDesc);
            this.Controls.Add(this.dfParamPredefinedValue);
            this.Controls.Add(this.dfParamName);
            this.Controls.Add(this.lblParamPredefinedValue);
            this.Controls.Add(this.gbxHPos);
            this.Controls.Add(this.gbxVPos);
            this.Controls.Add(this.lblParamName);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgTextParamNew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Param specifications";
            this.Load += new System.EventHandler(this.dlgTextParamNew_Load);
            this.gbxVPos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).EndInit();
            this.gbxHPos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosStartCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHPosLineNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        ///Дополнительные public Методы
        ///=============================

        protected void ResetButtonsEnabled()
        {
            // OK is enabled only when the dialog is editable and the name has at least one
            // non-whitespace character; for example "  " keeps it disabled. The change goes
            // through nmHelpDriver together with the help provider.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, !ReadOnly && dfParamName.Text.Trim().Length > 0);

            // Controls are grouped by kind because the read-only switch is applied differently to
            // each kind below.
            TextBox[] aModelDataFiles = new TextBox[]
            {
                dfParamName, dfParamPredefinedValue, dfParamDesc
            };

            RadioButton[] arModelEditType = new RadioButton[]
            {
                rbHPosFree,
                rbHPosFixed
            };


            ComboBox[] acbModelIOViews = new ComboBox[]
            {
                cmbVPosRefPoint,
                cmbHPosSeparator
            };

            NumericUpDown[] anudModelIOViewsProp = new NumericUpDown[]
            {

                nudVPosLineNumber,
                nudHPosStartCol, nudHPosLineNumber
            };


            //ReadOnlyMode

            foreach (TextBox txctl in aModelDataFiles)
                txctl.ReadOnly = ReadOnly;

            // Radio buttons, combos and up-downs have no ReadOnly property, so they are disabled
            // instead, while the text boxes above stay selectable. This loop enables all up-downs
            // regardless of position mode.
            foreach (RadioButton rbctl in arModelEditType)
                rbctl.Enabled = !ReadOnly;

            foreach (ComboBox cmbctl in acbModelIOViews)
                cmbctl.Enabled = !ReadOnly;

            foreach (NumericUpDown nudctl in anudModelIOViewsProp)
                nudctl.Enabled = !ReadOnly;
        }

        protected bool ReInitDialogControls()
        {
            // Only OutParam sets a caption. SensParam and TransferParam keep the caption the form
            // already has.
            switch (m_ParamType)
            {
                case nmProjInfo.nmFileParamType.OutParam:
                    Text = nmMUI.nmMUISupport.dlgParamTextCaption;
                    break;
                case nmProjInfo.nmFileParamType.SensParam:
                    break;
                case nmProjInfo.nmFileParamType.TransferParam:
                    break;
            }

            // Must run before the mode-specific lines below, because it enables all up-downs and
            // those lines then narrow them to the active mode.
            ResetButtonsEnabled();
            // Free mode uses the field number and the separator. Fixed mode uses only the start
            // column.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudHPosLineNumber, !ReadOnly && rbHPosFree.Checked);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, cmbHPosSeparator, !ReadOnly && rbHPosFree.Checked);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudHPosStartCol, !ReadOnly && rbHPosFixed.Checked);
            // The result tells the caller whether the current control values could be selected in
            // the viewer. rbHPosFree_CheckedChanged reverts the radio choice when it is false.
            return SelectParam();
        }

        /// <summary>
        /// Заполняет ComboBox со списком разделителей.
        /// Этот список будет общим для формирования 
        ///	параметров вывода и датчиков в файле. 
        /// </summary>
        protected void SeparatorComboInit()
        {
            // Only captions are stored. ParamSeparator and the combo handler convert between
            // captions and separator strings through nmSeparator.
            cmbHPosSeparator.Items.Add(nmSharedConst.nmSeparatorConst.csSeparatorCaptionComma);
            cmbHPosSeparator.Items.Add(nmSharedConst.nmSeparatorConst.csSeparatorCaptionPoint);
            cmbHPosSeparator.Items.Add(nmSharedConst.nmSeparatorConst.csSeparatorCaptionSemicolon);
            cmbHPosSeparator.Items.Add(nmSharedConst.nmSeparatorConst.csSeparatorCaptionSpace);
            cmbHPosSeparator.Items.Add(nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther);
            // Selects by caption, so the default caption must match one of the items added above.
            cmbHPosSeparator.SelectedItem = nmSharedConst.nmSeparatorConst.csSeparatorCaptionDefault;
        }

        /// <summary>
        /// Copies the control values into nmfpi. If no current parameter has been supplied it
        /// returns without touching nmfpi, so ParamInfoFillNew then yields an unfilled object.
        /// </summary>
        protected void ParamInfoFill(nmProjInfo.nmFileParamInfo nmfpi)
        {
            if (m_nmfpiCur == null)
                return;

            nmfpi.FieldNumber = ParamFieldNumber;
            nmfpi.LineNumber = ParamLineNumber;
            nmfpi.Name = ParamName;
            nmfpi.PosType = ParamPosType;
            // ParamRefPointArrIndex is the combo index minus one. For example, the top-of-file
            // entry at combo index 0 gives -1, and when Item returns null the stored RefPointID
            // becomes 0.
            nmProjInfo.nmRefPoint nmrp = m_nmdfiCur.RefPoints.Item(ParamRefPointArrIndex);
            nmfpi.RefPointID = nmrp == null ? 0 : nmrp.ID;
            nmfpi.Separator = ParamSeparator;
            nmfpi.StartColumn = ParamStartColumn;
            // These values come from fixed getters: Text format, no plus sign, no left justify,
            // precision 0. Length is the predefined value's text length, so "abc" gives 3.
            nmfpi.Format.FormatType = ParamTypeFormat;
            nmfpi.Format.LeadingPlus = ParamTypeFormatLeadingPlus;
            nmfpi.Format.LeftJustify = ParamTypeFormatLeftJustify;
            nmfpi.Format.Length = ParamTypeFormatLength;
            nmfpi.Format.Precision = ParamTypeFormatPrecision;
            // ParamID is whatever the caller assigned. ParamRefID is always 0.
            nmfpi.ID = ParamID;
            nmfpi.Type = ParamType;
            nmfpi.RefID = ParamRefID;
        }

        /// <summary>
        /// Builds a separate object so that previewing a position never modifies the parameter
        /// being edited.
        /// </summary>
        protected nmProjInfo.nmFileParamInfo ParamInfoFillNew()
        {
            nmProjInfo.nmFileParamInfo nmfpiRes = new nmProjInfo.nmFileParamInfo();
            ParamInfoFill(nmfpiRes);
            return nmfpiRes;
        }

        /// <summary>
        /// Validates nmfpi in order: name, computable position, non-negative span, no overlap with
        /// other parameters. On success it colours and saves the span. Each failure returns false,
        /// so the dialog stays open.
        /// </summary>
        protected bool BeforeEndDialogOk(nmProjInfo.nmFileParamInfo nmfpi)
        {
            // The name check runs first and receives this dialog as the owner of any message it
            // shows.
            if (!m_ProjInfo.CheckNewParamName(this, nmfpi))
                return false;

            nmProjInfo.nmElemTextPos nmetpParamPos = null;
            try
            {
                // ParamPosGet may throw for coordinates that cannot be resolved. The exception
                // message is shown and the dialog stays open.
                nmetpParamPos = nmProjInfo.nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, nmfpi);
            }
            catch (Exception exc)
            {
                nmWinControls.nmMessageBox.Show(
                    exc.Message,
                    nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return false;
            }


            // A negative start or length fails without any message.
            if (nmetpParamPos.iStart < 0 || nmetpParamPos.iLen < 0)
                return false;

            // The index of the edited parameter is passed so that the parameter's own stored span
            // is not counted as an overlap. For a parameter not yet in the list, IndexOf gives -1.
            if (nmProjInfo.nmRichEditHelper.ParamPosIntersectCln(
                m_RichTextBox,
                m_nmdfiCur,
                nmetpParamPos,
                m_nmdfiCur.Params.IndexOf(m_nmfpiCur),
                false) != null)
            {
                nmWinControls.nmMessageBox.Show(
                    this,
                    nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorText,
                    nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return false;
            }

            if (nmProjInfo.nmFileParamFormatType.Text != nmfpi.Format.FormatType)
            {
                if (!nmProjInfo.nmRichEditHelper.TextIsOneLine(m_RichTextBox, nmetpParamPos.iStart, nmetpParamPos.iLen))
                {
                    nmWinControls.nmMessageBox.Show(
                        this,
                        nmMUI.nmMUISupport.dlgOutParamNewNotIsOneLineErrorText,
                        nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);

                    return false;
                }
            }

            // Passing true as the third argument asks the helper to save the colouring together
            // with nmfpi as its data source.
            if (nmetpParamPos != null && nmetpParamPos.iStart >= 0 && nmetpParamPos.iLen >= 0)
            {
                nmProjInfo.nmRichEditHelper.ToColorParam(
                    m_RichTextBox,
                    nmetpParamPos,
                    true,
                    nmfpi
                    );
            }

            // Reselects the span after colouring. The result is not used.
            SelectParam();

            return true;
        }

        protected void RecalcParamOnRefPointChanged(int iRefPointIndexNew)
        {
            if (iRefPointIndexNew == m_iRefPointIndexOld)
                return;

            nmProjInfo.nmFileParamInfo.CopyToNew(m_nmfpiCur);
            nmProjInfo.nmFileParamInfo nmfpi = new nmProjInfo.nmFileParamInfo();
            // Reads the current controls, so LineNumber is still relative to the old reference.
            ParamInfoFill(nmfpi);

            int iOldLineOfRefPointIndexOld = -1;
            int iNewLineOfRefPointIndexNew = -1;

            if (m_iRefPointIndexOld >= 0)
            {
                nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.RefPointPosGet(
                    m_RichTextBox,
                    m_iRefPointIndexOld,
                    m_nmdfiCur.RefPoints.Item(m_iRefPointIndexOld));

                System.Drawing.Point pnt = nmProjInfo.nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetp.iStart);
                iOldLineOfRefPointIndexOld = pnt.Y;
            }

            if (iRefPointIndexNew >= 0)
            {
                nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.RefPointPosGet(
                    m_RichTextBox,
                    iRefPointIndexNew,
                    m_nmdfiCur.RefPoints.Item(iRefPointIndexNew));
                System.Drawing.Point pnt = nmProjInfo.nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetp.iStart);
                iNewLineOfRefPointIndexNew = pnt.Y;
            }

            int iLine = nmfpi.LineNumber + iOldLineOfRefPointIndexOld - iNewLineOfRefPointIndexNew;
            // The result can be negative when the new reference lies below the parameter. Every
            // branch below stores iLine unchanged through ParamLineNumber, which displays it as
            // iLine + 1.
            if (iLine >= 0)
            {
                nmfpi.LineNumber = iLine;
                ParamLineNumber = nmfpi.LineNumber;
            }
            else
            {
                if (-1 == iLine && iRefPointIndexNew >= 0)
                {
                    nmfpi.LineNumber = iLine;
                    ParamLineNumber = nmfpi.LineNumber;
                }
                else
                {
                    nmfpi.LineNumber = iLine;
                    ParamLineNumber = nmfpi.LineNumber;
                }
            }
        }

        /// <summary>
        /// Previews the parameter described by the controls by selecting its span in the viewer.
        /// Errors are rethrown with an extracted message for SelectParam or
        /// OnNumericUpDownValueChanged to show.
        /// </summary>
        protected void SelectParamInternal()
        {
            if (!m_bSelectParamEnabled)
                return;

            if (null == m_RichTextBox || null == m_nmdfiCur)
                return;

            try
            {
                // Cleared during the work so that any event raised by the selection cannot start a
                // nested pass. The finally block restores it even after an exception.
                m_bSelectParamEnabled = false;

                nmProjInfo.nmFileParamInfo nmfpi = ParamInfoFillNew();
                nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, nmfpi);

                if (nmetp != null && nmetp.iStart >= 0 && nmetp.iLen >= 0)
                {
                    // Validity is judged on iStart and iLen, but the selection uses iSelStart and
                    // iSelLen, which the helper computes separately.
                    m_RichTextBox.Select(nmetp.iSelStart, nmetp.iSelLen);
                }
            }
            catch (Exception exc)
            {
                throw new Exception(nmProjInfo.nmProjInfoHelper.CrashInfoMsgExtract(exc.Message));
            }
            finally
            {
                m_bSelectParamEnabled = true;
            }
        }

        ///ДоступИсвойствам
        ///================

        public string ParamPredefinedValue
        {
            // The text properties read and write the boxes directly, with no trimming.
            get { return dfParamPredefinedValue.Text; }
            set { dfParamPredefinedValue.Text = value; }
        }

        public string ParamName
        {
            get { return dfParamName.Text; }
            set { dfParamName.Text = value; }
        }

        public string ParamDesc
        {
            get { return dfParamDesc.Text; }
            set { dfParamDesc.Text = value; }
        }


        public int ParamRefPointArrIndex
        {
            // The combo's first entry is the top-of-file item added by ParamRefPointsUpdate, so
            // index 0 maps to -1 and index n maps to RefPoints item n - 1.
            get { return cmbVPosRefPoint.SelectedIndex - 1; }
            set
            {
                // The previous freeze state is restored rather than cleared, so nested freezes
                // keep working. m_iRefPointIndexOld is recorded so that later user changes rebase
                // the line from this reference.
                bool bOldFreezeEv = m_bFreezeEvents;
                m_bFreezeEvents = true;
                try
                {
                    // value + 1 must be a valid combo index, so ParamRefPointsUpdate has to run
                    // before this setter.
                    cmbVPosRefPoint.SelectedIndex = value + 1;
                    m_iRefPointIndexOld = value;
                }
                finally
                {
                    m_bFreezeEvents = bOldFreezeEv;
                }
            }
        }

        public int ParamLineNumber
        {
            // The stored line number is zero-based and the displayed one is one-based; stored 0
            // shows as 1.
            get { return (int)(nudVPosLineNumber.Value - 1); }
            set { nudVPosLineNumber.Value = (decimal)(value + 1); }
        }

        public nmProjInfo.nmFileParamPosType ParamPosType
        {
            get
            {
                return rbHPosFree.Checked ?
                    nmProjInfo.nmFileParamPosType.Free : 
                    nmProjInfo.nmFileParamPosType.Fixed;
            }
            set
            {
                // Values other than Free and Fixed leave the radio buttons as they are.
                switch (value)
                {
                    case nmProjInfo.nmFileParamPosType.Free: 
                        rbHPosFree.Checked = true; break;
                    case nmProjInfo.nmFileParamPosType.Fixed: 
                        rbHPosFixed.Checked = true; break;
                }
            }
        }

        /// <summary>
        /// Zero-based field number taken from nudHPosLineNumber. That up-down's minimum is 1, so
        /// the result is at least 0.
        /// </summary>
        public int ParamFieldNumber
        {
            get { return (int)nudHPosLineNumber.Value - 1; }
            set { nudHPosLineNumber.Value = (decimal)(value + 1); }
        }

        /// <summary>
        /// Fixed value; the setter ignores its argument.
        /// </summary>
        public bool ParamTrimField
        {
            get { return false; }
            set { return; }
        }

        public string ParamSeparator
        {
            // Returns the separator string itself, so a custom separator entered via
            // dlgSeparatorOther survives even though the combo shows only its caption.
            get { return m_SeparatorOther; }
            set
            {
                // Suppresses the combo handler so that choosing the caption in code does not open
                // the custom-separator dialog or trigger a reselect. The finally block re-enables
                // it even on failure.
                m_bSelectedIndexChangedEventHandlerEnabled = false;

                try
                {
                    m_SeparatorOther = value;
                    cmbHPosSeparator.SelectedItem = nmShared.nmSeparator.ToCaption(value);
                }
                finally
                {
                    m_bSelectedIndexChangedEventHandlerEnabled = true;
                }
            }
        }

        public int ParamStartColumn
        {
            // Zero-based start column. The displayed minimum of 1 maps to 0.
            get { return (int)nudHPosStartCol.Value - 1; }
            set { nudHPosStartCol.Value = (decimal)(value + 1); }
        }

        public nmProjInfo.nmFileParamFormatType ParamTypeFormat
        {
            // Format properties report constants, and their setters ignore input, so every
            // parameter saved by this dialog is a text-format one.
            get { return nmProjInfo.nmFileParamFormatType.Text; }
            set { return; }
        }

        public int ParamTypeFormatLength
        {
            // Equals the current length of the predefined value text; for example "12.5" gives 4.
            get { return dfParamPredefinedValue.TextLength; }
            set { return; }
        }

        public int ParamTypeFormatPrecision
        {
            get { return 0; }
            set { return; }
        }

        public bool ParamTypeFormatLeftJustify
        {
            get { return false; }
            set { return; }
        }

        public bool ParamTypeFormatLeadingPlus
        {
            get { return false; }
            set { return; }
        }

        public nmProjInfo.nmFileParamType ParamType
        {
            get { return m_ParamType; }
            set
            {
                // Changing the type refreshes the caption and enabled states and runs a selection,
                // which reports errors in a message box.
                m_ParamType = value;
                ReInitDialogControls();
            }
        }

        public nmProjInfo.nmFileParamLinkType ParamLinkType
        {
            // Link type is always Value and cannot be changed here.
            get { return nmProjInfo.nmFileParamLinkType.Value; }
            set { return; }
        }

        public uint ParamID
        {
            // Caller-owned identifier copied into the parameter by ParamInfoFill.
            get { return m_ParamID; }
            set { m_ParamID = value; }
        }

        public uint ParamRefID
        {
            // Always 0; the setter ignores input.
            get {return 0; }
            set { return; }
        }

        /// <summary>
        /// Заполнить список выбора ссылочных точек.
        /// </summary>
        /// <param name="nmrpCln">Коллекция ссылочных точек.</param>
        public void ParamRefPointsUpdate(nmProjInfo.nmRefPointCln nmrpCln)
        {
            // Rebuilds the list with the top-of-file string first, then each reference point
            // object in enumeration order. ParamRefPointArrIndex and ParamInfoFill rely on
            // position i + 1 matching RefPoints item i.
            cmbVPosRefPoint.Items.Clear();
            cmbVPosRefPoint.Items.Add(nmSharedConst.nmRefPointConst.csRefPointTopOfFile);

            foreach (nmProjInfo.nmRefPoint nmrpCur in nmrpCln)
            {
                cmbVPosRefPoint.Items.Add(nmrpCur);
            }
        }

        ///ДоступМетодам
        ///=============

        public void ParamsForTransferLinkUpdate(
            nmProjInfo.nmModelInfo nmmiCur,
            nmProjInfo.nmDataFileInfo nmdfiCur,
            nmProjInfo.nmFileParamInfo nmfpiCur,
            System.Windows.Forms.ImageList imgListMain,
            nmTextView.nmTextViewer rtbRichTextBox)
        {
            // Only stores references. It must be called before the form loads, because
            // InitAfterLoad and the handlers dereference m_nmdfiCur.
            m_nmmiCur = nmmiCur;
            m_nmdfiCur = nmdfiCur;
            m_nmfpiCur = nmfpiCur;
            m_imgListMain = imgListMain;
            m_RichTextBox = rtbRichTextBox;
        }

        /// <summary>
        /// Wraps SelectParamInternal for UI handlers: any error is shown in a message box and
        /// reported as false instead of being thrown.
        /// </summary>
        public bool SelectParam()
        {
            try
            {
                SelectParamInternal();
                return true;
            }
            catch (Exception exc)
            {
                nmWinControls.nmMessageBox.Show(
                    exc.Message,
                    nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            return false;
        }

        /// <summary>
        /// Runs on Load. It enables live selection and, for a parameter already in the data file,
        /// colours its stored span without saving, using the parameter as the data source.
        /// </summary>
        public void InitAfterLoad()
        {
            m_bSelectParamEnabled = true;

            if (m_nmdfiCur.Params.IndexOf(m_nmfpiCur) == -1)
                return;

            nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, m_nmfpiCur);
            if (nmetp != null && nmetp.iStart >= 0 && nmetp.iLen >= 0)
            {
                nmProjInfo.nmRichEditHelper.ToColorParam(
                    m_RichTextBox,
                    nmetp,
                    false/*bSave*/,
                    m_nmfpiCur/*oDataSource*/
                    );
            }
        }

        ///Обработчики
        ///===========

        ///ReadDataFromControls
        private void pbOk_Click(object sender, EventArgs e)
        {
            // Takes a snapshot, fills the current parameter from the controls, validates it, and
            // then copies the snapshot back onto it in the finally block. The caller therefore
            // sees its object unchanged and reads the edited values from the dialog's properties.
            nmProjInfo.nmFileParamInfo nmfpiSave = nmProjInfo.nmFileParamInfo.CopyToNew(m_nmfpiCur);

            ParamInfoFill(m_nmfpiCur);

            bool bBeforeEndDialog = false;

            try
            {
                bBeforeEndDialog = BeforeEndDialogOk(m_nmfpiCur);
            }
            finally
            {
                nmProjInfo.nmFileParamInfo.CopyTo(nmfpiSave, m_nmfpiCur);

                // DialogResult is set only after validation succeeds; otherwise the dialog stays
                // open, and an exception from validation propagates after the restore.
                if (bBeforeEndDialog)
                    DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Recolours the parameter's stored span without saving, replacing any preview colouring.
        /// The designer sets DialogResult Cancel on this button, so the form closes even when the
        /// early return is taken for a new parameter.
        /// </summary>
        private void pbCancel_Click(object sender, EventArgs e)
        {
            if (m_nmdfiCur.Params.IndexOf(m_nmfpiCur) == -1)
                return;

            nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, m_nmfpiCur);
            if (nmetp != null && nmetp.iStart >= 0 && nmetp.iLen >= 0)
            {
                nmProjInfo.nmRichEditHelper.ToColorParam(
                    m_RichTextBox,
                    nmetp,
                    false/*bSave*/,
                    m_nmfpiCur/*oDataSource*/
                    );
            }

            DialogResult = DialogResult.Cancel;
        }

        private void rbHPosFree_CheckedChanged(object sender, EventArgs e)
        {
            // If the new mode cannot be selected, toggling the radio back fires this handler again
            // and reinitialises the controls for the restored mode.
            if (ReInitDialogControls()) return;

            rbHPosFree.Checked = !rbHPosFree.Checked;
            rbHPosFree.Focus();
        }

        private void rbHPosFixed_CheckedChanged(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }

        private void rbFormatInteger_CheckedChanged(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }

        private void rbFormatFloat_CheckedChanged(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }

        private void rbFormatExp_CheckedChanged(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }

        private void dfParamName_TextChanged(object sender, EventArgs e)
        {
            // Re-evaluates OK availability on every keystroke in the name box.
            ResetButtonsEnabled();
        }

        private void cmbHPosSeparator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips changes made by the ParamSeparator setter.
            if (!m_bSelectedIndexChangedEventHandlerEnabled)
                return;

            //запомнить предыдущий разделитель
            string sPreviosSeparatorOther = m_SeparatorOther;

            //реагировать на список со стандартными разделителями
            if (nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther != cmbHPosSeparator.SelectedItem.ToString())
            {
                // A standard caption is converted straight to its separator string.
                m_SeparatorOther = nmShared.nmSeparator.FromCaption(cmbHPosSeparator.SelectedItem.ToString());
            }
            else //показать диалоговое окно для введения другого разделителя
            {
                // The "other" caption opens a dialog seeded with the current separator. Cancelling
                // it returns, leaving m_SeparatorOther unchanged while the combo shows the "other"
                // caption.
                using (dlgSeparatorOther diaSeparatorOther = new dlgSeparatorOther())
                {
                    diaSeparatorOther.Separator = m_SeparatorOther;
                    if (DialogResult.OK != diaSeparatorOther.ShowDialog(this))
                        return;
                    m_SeparatorOther = diaSeparatorOther.Separator;
                }
            }
            // When the new separator cannot be selected, only the string is restored to its
            // previous value; the combo selection is left as chosen.
            if (!SelectParam())
                m_SeparatorOther = sPreviosSeparatorOther;
        }

        private void cmbVPosRefPoint_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes made by the ParamRefPointArrIndex setter.
            if (m_bFreezeEvents)
                return;

            // The line number is rebased before selecting, then the new index is stored as the
            // base for the next change.
            RecalcParamOnRefPointChanged(cmbVPosRefPoint.SelectedIndex - 1);
            SelectParam();
            m_iRefPointIndexOld = cmbVPosRefPoint.SelectedIndex - 1;
        }

		private void dlgTextParamNew_Load(object sender, EventArgs e)
		{
            // Deferred to Load so that the caller has supplied the data file and viewer by then.
            InitAfterLoad();
        }

        /// <summary>
        /// Re-entry guard: restoring nudSrc.Value after an error raises ValueChanged again, and
        /// that nested call must be ignored.
        /// </summary>
        private bool m_bOnNumericUpDownValueChangedCalled = false;
		protected void OnNumericUpDownValueChanged(object nudCtl)
        {
            if (m_bOnNumericUpDownValueChangedCalled)
                return;

            m_bOnNumericUpDownValueChangedCalled = true;
            try
            {
                NumericUpDown nudSrc = (NumericUpDown)nudCtl;
                // Tag holds the last accepted value. Before any value is accepted it falls back to
                // Minimum; with Minimum 1, a first rejected value rolls back to 1.
                Decimal dOldVal = Convert.ToDecimal(nudSrc.Tag == null ?
                    nudSrc.Minimum : nudSrc.Tag);
                try
                {
                    SelectParamInternal();
                }
                catch (Exception exc)
                {
                    // Uses the exception from SelectParamInternal directly, so the error appears
                    // next to the up-down instead of in a generic message box.
                    m_nudPatchList.ShowError(
                        nudSrc, 
                        exc.Message,
                        nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
                        MessageBoxIcon.Exclamation);
                    nudSrc.Value = dOldVal;
                }
                // Records the accepted value, or the restored one after a rollback, as the
                // baseline for the next change.
                nudSrc.Tag = nudSrc.Value;
            }
            finally
            {
                m_bOnNumericUpDownValueChangedCalled = false;
            }            
        }

		/// <summary>
		/// Wired to both ValueChanged and Leave, so the value is also validated when focus leaves
		/// the up-down.
		/// </summary>
		private void ctl_ValueChanged(object sender, EventArgs e)
		{
            OnNumericUpDownValueChanged(sender);
		}
    }
}
