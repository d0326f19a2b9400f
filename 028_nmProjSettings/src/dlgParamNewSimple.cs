/*
  $Description: Диалоговое окно для создания\редактирования параметров
*/
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using nmProjInfo;
using nmMUI;
using nmTextView;

namespace nmProjSettings
{
    /// <summary>
    /// Диалоговое окно для создания\редактирования параметров
    /// </summary>
    public class dlgParamNewSimple : nmWinControls.nmForm
    {
        /// <summary>
        /// Cancel button. The designer gives it DialogResult.Cancel and makes it the form's
        /// CancelButton, so it closes the dialog without pbCancel_Click doing anything.
        /// </summary>
        private System.Windows.Forms.Button pbCancel;                   // Кнопка отмены
        /// <summary>
        /// Ok button. The designer sets no DialogResult on it, so the dialog closes only when
        /// pbOk_Click assigns DialogResult.OK after validation passes.
        /// </summary>
        private System.Windows.Forms.Button pbOk;                       // Кнопка "Ok"
        private System.Windows.Forms.Label lblParamName;                // Подпись - имя параметра
        private System.Windows.Forms.TextBox dfParamName;               // Поле ввода имени параметра
        private System.Windows.Forms.GroupBox gbxVPos;                  // Панель для задания вертикальной позиции
        private System.Windows.Forms.Label lblVPosRefPoint;             // Подпись - ссылочная позиция
        private System.Windows.Forms.ComboBox cmbVPosRefPoint;          // Список ссылочных позиций
        private System.Windows.Forms.Label lblVPosLineNumber;           // Подпись - номер строки
        /// <summary>
        /// Checking or clearing this box switches m_ParamType between input and transfer through
        /// chbTransfer_CheckedChanged.
        /// </summary>
        private System.Windows.Forms.CheckBox chbTransfer;              // Флажок - трансфер параметра
        private System.Windows.Forms.NumericUpDown nudVPosLineNumber;  // Номер строки
        private System.Windows.Forms.Button pbParamRefID;               // Выбор параметра для трансфер параметра
        /// <summary>
        /// Read-only display of the selected source parameter's name, or csNotSelected.
        /// ResetButtonsEnabled shows it only while pbParamRefID is enabled.
        /// </summary>
        private System.Windows.Forms.TextBox dfParamRefName;            // Имя параметра для трансфер параметра
        private System.Windows.Forms.HelpProvider helpProvider;       // Хелпер
        private System.Windows.Forms.ToolTip toolTip;                 // Подсказки
        /// <summary>
        /// Hidden control that only holds the help keyword for input parameters.
        /// ReInitDialogControls copies that keyword onto the visible controls.
        /// </summary>
        private System.Windows.Forms.TextBox tbDummyParamIn;            // Невидимый компонент - для содержимого контекстной помощи
        private System.Windows.Forms.TextBox tbDummyParamTransfer;      // Невидимый компонент - для содержимого контекстной помощи
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NumericUpDown nudFormatOptionsPrecision;
        private System.Windows.Forms.Label lblFormatOptionsPrecision;
        private System.Windows.Forms.Label lblParamStringID;
        private System.Windows.Forms.TextBox dfParamDesc;
        private System.Windows.Forms.Label lblParamDesc;
        private System.Windows.Forms.Button pbClear2FileValue;
        /// <summary>
        /// Start value entered by the user. Only input parameters show it, and
        /// dfInitValue_Validating checks that it parses as a double before it is stored.
        /// </summary>
        private System.Windows.Forms.TextBox dfInitValue;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Shows the parse error beside dfInitValue when validation fails.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// The string choice maps to nmFileParamFormatType.nmDouble in ParamTypeFormat. The number
        /// choice maps to nmInteger.
        /// </summary>
        private System.Windows.Forms.RadioButton rbStringType;
        private System.Windows.Forms.RadioButton rbNumberType;
        /// <summary>
        /// Оболочка
        /// </summary>
        protected nmTextViewer m_RichTextBox;
        /// <summary>
        /// Тип параметра
        /// </summary>
        protected nmProjInfo.nmFileParamType m_ParamType;
        /// <summary>
        /// Выбранная модель
        /// </summary>
        protected nmProjInfo.nmModelInfo m_nmmiCur;
        /// <summary>
        /// Выбранный файл-шаблон
        /// </summary>
        protected nmProjInfo.nmDataFileInfo m_nmdfiCur;
        /// <summary>
        /// Выбранный параметр
        /// </summary>
        protected nmProjInfo.nmFileParamInfo m_nmfpiCur;
        /// <summary>
        /// Проект
        /// </summary>
        protected nmProjInfo.nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Список картинок
        /// </summary>
        protected System.Windows.Forms.ImageList m_imgListMain;
        /// <summary>
        /// True - разрешает выбор параметра-источника для трансфер параметра
        /// </summary>
        protected bool m_bSelectParamEnabled;
        /// <summary>
        /// True - блокирует обработку событий
        /// </summary>
        protected bool m_bFreezeEvents;

        private nmShared.nmNumericUpDownPatchList m_nudPatchList = new nmShared.nmNumericUpDownPatchList();
        /// <summary>
        /// Passed on to dlgParamTransferSelect when a transfer source is picked. It is set by
        /// ParamsForTransferLinkUpdate.
        /// </summary>
        private bool _showArraysAsTransferSrc;

        protected string m_SeparatorOther = nmSharedConst.nmSeparatorConst.csSeparatorDefault;
        protected bool m_bSelectedIndexChangedEventHandlerEnabled = true;
        /// <summary>
        /// Array index of the reference point last applied, where -1 means the top-of-file entry.
        /// Both the change handler and the recalculation compare against it to detect a real
        /// change.
        /// </summary>
        protected int m_iRefPointIndexOld = -1;
        /// <summary>
        /// Source parameter ID kept as decimal text, or csNotSelected. The starting empty string
        /// also counts as no source in ResetButtonsEnabled, which keeps Ok disabled for a transfer
        /// parameter until a source is chosen.
        /// </summary>
        protected string m_sParamRefID = "";

        #region Инициализация

        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        void Init()
        {
            // The controls must exist before the localized texts and help strings are assigned to
            // them, so this call comes first.
            InitializeComponent();
            InitTextValuesnmProjSettingsdlgParamNew();
            InitHelpTextValuesnmProjSettingsdlgParamNew();

            // Clears the designer placeholder text. Because the suppression flag is still false
            // here, dfParamDesc_TextChanged also resets _paramDesc to empty.
            this.dfParamDesc.Text = "";
        }

        /// <summary>
        /// Стандартный конструктор
        /// </summary>
        public dlgParamNewSimple()
        {
            Init();
        }

        /// <summary>
        /// Дополнительный конструктор - для модели с заполнением ProjInfo
        /// </summary>
        /// <param name="nmpiProjInfo">nmProjInfoCls - данные проекта</param>
        public dlgParamNewSimple(nmProjInfo.nmProjInfoCls nmpiProjInfo)
        {
            // The project must be stored before Init, since later handlers such as
            // ResetButtonsEnabled and the ParamRefID setter query m_ProjInfo.
            m_ProjInfo = nmpiProjInfo;
            Init();
        }


        public dlgParamNewSimple(nmProjInfo.nmProjInfoCls projInfo, bool readOnly) : this(projInfo) {
            // The flag is stored after Init has finished, so controls only reflect it on the next
            // ResetButtonsEnabled call, for example via ReInitDialogControls.
            ReadOnly = readOnly;
        }


        /// <summary>
        /// True - только для просмотра
        /// </summary>
        private bool ReadOnly;

        /// <summary>
        /// Инициализация помощи
        /// </summary>
        void InitHelpTextValuesnmProjSettingsdlgParamNew()
        {
            // Replaces the help file name set in the designer with the path for the current
            // interface language.
            this.helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

            // These localized help strings overwrite the literal strings the designer assigned to
            // the same controls.
            helpProvider.SetHelpString(this.pbCancel, nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpString(this.pbOk, nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpString(this.dfParamName, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_dfParamName_helpProvider_HelpString);
            helpProvider.SetHelpString(this.cmbVPosRefPoint, nmMUISupportHelp.nmProjSettings_dlgParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString);
            helpProvider.SetHelpString(this.nudVPosLineNumber, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString);
            helpProvider.SetHelpString(this.pbParamRefID, nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbParamRefID_helpProvider_HelpString);
            helpProvider.SetHelpString(this.dfParamRefName, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_dfParamRefName_helpProvider_HelpString);
            helpProvider.SetHelpString(this.chbTransfer, nmMUISupportHelp.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(this.tbDummyParamIn, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.tbDummyParamIn, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_tbDummyParamIn_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.tbDummyParamTransfer, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.tbDummyParamTransfer, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_tbDummyParamTransfer_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(this.nudFormatOptionsPrecision, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_helpProvider_HelpString);
        }

        /// <summary>
        /// Инициализация интерфейса
        /// </summary>
        void InitTextValuesnmProjSettingsdlgParamNew()
        {
            // Localized captions overwrite the designer's literal texts. Controls not listed here
            // keep their designer text.
            this.pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbCancel_Text;
            this.pbOk.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbOk_Text;
            this.lblParamName.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamName_Text;
            this.gbxVPos.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_GroupBox_gbxVPos_Text;
            this.lblVPosRefPoint.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblVPosRefPoint_Text;
            this.lblVPosLineNumber.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblVPosLineNumber_Text;
            this.chbTransfer.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_Text;
            this.nudVPosLineNumber.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_Text;
            this.pbParamRefID.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbParamRefID_Text;
            this.nudFormatOptionsPrecision.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_Text;
            this.lblFormatOptionsPrecision.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblFormatOptionsPrecision_Text;
        }

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing">True - компоненты освобождены</param>
        protected override void Dispose( bool disposing )
        {
            // Managed components (tool tip and error provider) are owned by the container and
            // released together with it.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        void InitializeComponent()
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
            this.chbTransfer = new System.Windows.Forms.CheckBox();
            this.pbParamRefID = new System.Windows.Forms.Button();
            this.dfParamRefName = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tbDummyParamIn = new System.Windows.Forms.TextBox();
            this.tbDummyParamTransfer = new System.Windows.Forms.TextBox();
            this.nudFormatOptionsPrecision = new System.Windows.Forms.NumericUpDown();
            this.lblFormatOptionsPrecision = new System.Windows.Forms.Label();
            this.lblParamStringID = new System.Windows.Forms.Label();
            this.dfParamDesc = new System.Windows.Forms.TextBox();
            this.lblParamDesc = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbStringType = new System.Windows.Forms.RadioButton();
            this.rbNumberType = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip( this.components );
            this.pbClear2FileValue = new System.Windows.Forms.Button();
            this.dfInitValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider( this.components );
            this.gbxVPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsPrecision)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword( this.pbCancel, "" );
            this.helpProvider.SetHelpNavigator( this.pbCancel, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров." );
            this.pbCancel.Location = new System.Drawing.Point( 296, 294 );
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp( this.pbCancel, true );
            this.pbCancel.Size = new System.Drawing.Size( 90, 28 );
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler( this.pbCancel_Click );
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword( this.pbOk, "" );
            this.helpProvider.SetHelpNavigator( this.pbOk, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений." );
            this.pbOk.Location = new System.Drawing.Point( 200, 294 );
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp( this.pbOk, true );
            this.pbOk.Size = new System.Drawing.Size( 90, 28 );
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler( this.pbOk_Click );
            // 
            // lblParamName
            // 
            this.helpProvider.SetHelpKeyword( this.lblParamName, "" );
            this.helpProvider.SetHelpNavigator( this.lblParamName, System.Windows.Forms.HelpNavigator.Topic );
            this.lblParamName.Location = new System.Drawing.Point( 10, 74 );
            this.lblParamName.Name = "lblParamName";
            this.helpProvider.SetShowHelp( this.lblParamName, false );
            this.lblParamName.Size = new System.Drawing.Size( 158, 22 );
            this.lblParamName.TabIndex = 4;
            this.lblParamName.Text = "Название параметра:";
            // 
            // dfParamName
            // 
            this.helpProvider.SetHelpKeyword( this.dfParamName, "" );
            this.helpProvider.SetHelpNavigator( this.dfParamName, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.dfParamName, "Поле ввода имени параметра." );
            this.dfParamName.Location = new System.Drawing.Point( 170, 74 );
            this.dfParamName.Name = "dfParamName";
            this.helpProvider.SetShowHelp( this.dfParamName, true );
            this.dfParamName.Size = new System.Drawing.Size( 175, 22 );
            this.dfParamName.TabIndex = 5;
            this.dfParamName.Text = "dfParamName";
            this.dfParamName.TextChanged += new System.EventHandler( this.dfParamName_TextChanged );
            // 
            // gbxVPos
            // 
            this.gbxVPos.Controls.Add( this.nudVPosLineNumber );
            this.gbxVPos.Controls.Add( this.lblVPosLineNumber );
            this.gbxVPos.Controls.Add( this.cmbVPosRefPoint );
            this.gbxVPos.Controls.Add( this.lblVPosRefPoint );
            this.gbxVPos.Location = new System.Drawing.Point( 12, 391 );
            this.gbxVPos.Name = "gbxVPos";
            this.helpProvider.SetShowHelp( this.gbxVPos, false );
            this.gbxVPos.Size = new System.Drawing.Size( 374, 92 );
            this.gbxVPos.TabIndex = 6;
            this.gbxVPos.TabStop = false;
            this.gbxVPos.Text = "Вертикальная позиция";
            this.gbxVPos.Visible = false;
            // 
            // nudVPosLineNumber
            // 
            this.helpProvider.SetHelpNavigator( this.nudVPosLineNumber, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.nudVPosLineNumber, "Номер строки записи значения параметра относительно начала файла или выбранной ссылочной строки." );
            this.nudVPosLineNumber.Location = new System.Drawing.Point( 160, 55 );
            this.nudVPosLineNumber.Maximum = new decimal( new int[] {
            100000000,
            0,
            0,
            0} );
            this.nudVPosLineNumber.Minimum = new decimal( new int[] {
            100000000,
            0,
            0,
            -2147483648} );
            this.nudVPosLineNumber.Name = "nudVPosLineNumber";
            this.helpProvider.SetShowHelp( this.nudVPosLineNumber, true );
            this.nudVPosLineNumber.Size = new System.Drawing.Size( 96, 22 );
            this.nudVPosLineNumber.TabIndex = 11;
            this.nudVPosLineNumber.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
            // 
            // lblVPosLineNumber
            // 
            this.lblVPosLineNumber.Location = new System.Drawing.Point( 10, 55 );
            this.lblVPosLineNumber.Name = "lblVPosLineNumber";
            this.helpProvider.SetShowHelp( this.lblVPosLineNumber, false );
            this.lblVPosLineNumber.Size = new System.Drawing.Size( 150, 22 );
            this.lblVPosLineNumber.TabIndex = 8;
            this.lblVPosLineNumber.Text = "Номер строки:";
            // 
            // cmbVPosRefPoint
            // 
            this.cmbVPosRefPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpNavigator( this.cmbVPosRefPoint, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.cmbVPosRefPoint, "Выбор ссылочной строки, относительно которой будет определена строка записи значения параметра." );
            this.cmbVPosRefPoint.Location = new System.Drawing.Point( 160, 28 );
            this.cmbVPosRefPoint.Name = "cmbVPosRefPoint";
            this.helpProvider.SetShowHelp( this.cmbVPosRefPoint, true );
            this.cmbVPosRefPoint.Size = new System.Drawing.Size( 208, 24 );
            this.cmbVPosRefPoint.TabIndex = 7;
            this.cmbVPosRefPoint.SelectedIndexChanged += new System.EventHandler( this.cmbVPosRefPoint_SelectedIndexChanged );
            // 
            // lblVPosRefPoint
            // 
            this.lblVPosRefPoint.Location = new System.Drawing.Point( 10, 28 );
            this.lblVPosRefPoint.Name = "lblVPosRefPoint";
            this.helpProvider.SetShowHelp( this.lblVPosRefPoint, false );
            this.lblVPosRefPoint.Size = new System.Drawing.Size( 150, 24 );
            this.lblVPosRefPoint.TabIndex = 6;
            this.lblVPosRefPoint.Text = "Ссылочная строка:";
            // 
            // chbTransfer
            // 
            this.helpProvider.SetHelpKeyword( this.chbTransfer, "" );
            this.helpProvider.SetHelpNavigator( this.chbTransfer, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.chbTransfer, "Установите флажок, чтобы данный параметр сделать трансфер параметром" );
            this.chbTransfer.Location = new System.Drawing.Point( 13, 102 );
            this.chbTransfer.Name = "chbTransfer";
            this.helpProvider.SetShowHelp( this.chbTransfer, true );
            this.chbTransfer.Size = new System.Drawing.Size( 158, 21 );
            this.chbTransfer.TabIndex = 13;
            this.chbTransfer.Text = "Трансфер";
            this.chbTransfer.CheckedChanged += new System.EventHandler( this.chbTransfer_CheckedChanged );
            // 
            // pbParamRefID
            // 
            this.helpProvider.SetHelpKeyword( this.pbParamRefID, "" );
            this.helpProvider.SetHelpNavigator( this.pbParamRefID, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.pbParamRefID, "Открытие диалогового окна выбора параметра-источника для трансфер параметра. " );
            this.pbParamRefID.Location = new System.Drawing.Point( 355, 102 );
            this.pbParamRefID.Name = "pbParamRefID";
            this.helpProvider.SetShowHelp( this.pbParamRefID, true );
            this.pbParamRefID.Size = new System.Drawing.Size( 29, 23 );
            this.pbParamRefID.TabIndex = 15;
            this.pbParamRefID.Text = "...";
            this.pbParamRefID.Click += new System.EventHandler( this.pbParamRefID_Click );
            // 
            // dfParamRefName
            // 
            this.dfParamRefName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.helpProvider.SetHelpKeyword( this.dfParamRefName, "" );
            this.helpProvider.SetHelpNavigator( this.dfParamRefName, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.dfParamRefName, "Имя параметра источника для трансфер параметра." );
            this.dfParamRefName.Location = new System.Drawing.Point( 170, 102 );
            this.dfParamRefName.Name = "dfParamRefName";
            this.dfParamRefName.ReadOnly = true;
            this.helpProvider.SetShowHelp( this.dfParamRefName, false );
            this.dfParamRefName.Size = new System.Drawing.Size( 175, 22 );
            this.dfParamRefName.TabIndex = 16;
            this.dfParamRefName.Text = "dfParamRefName";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // tbDummyParamIn
            // 
            this.helpProvider.SetHelpKeyword( this.tbDummyParamIn, "Setting_project/Auto/Input_parameter/Setting_input_parameter.htm" );
            this.helpProvider.SetHelpNavigator( this.tbDummyParamIn, System.Windows.Forms.HelpNavigator.Topic );
            this.tbDummyParamIn.Location = new System.Drawing.Point( 13, 332 );
            this.tbDummyParamIn.Name = "tbDummyParamIn";
            this.helpProvider.SetShowHelp( this.tbDummyParamIn, true );
            this.tbDummyParamIn.Size = new System.Drawing.Size( 38, 22 );
            this.tbDummyParamIn.TabIndex = 17;
            this.tbDummyParamIn.Text = "textBox1";
            this.tbDummyParamIn.Visible = false;
            // 
            // tbDummyParamTransfer
            // 
            this.helpProvider.SetHelpKeyword( this.tbDummyParamTransfer, "Setting_project/Auto/Transfer_parameter/Setting_Transfer_Parameter.htm" );
            this.helpProvider.SetHelpNavigator( this.tbDummyParamTransfer, System.Windows.Forms.HelpNavigator.Topic );
            this.tbDummyParamTransfer.Location = new System.Drawing.Point( 61, 332 );
            this.tbDummyParamTransfer.Name = "tbDummyParamTransfer";
            this.helpProvider.SetShowHelp( this.tbDummyParamTransfer, true );
            this.tbDummyParamTransfer.Size = new System.Drawing.Size( 38, 22 );
            this.tbDummyParamTransfer.TabIndex = 18;
            this.tbDummyParamTransfer.Text = "textBox1";
            this.tbDummyParamTransfer.Visible = false;
            // 
            // nudFormatOptionsPrecision
            // 
            this.helpProvider.SetHelpNavigator( this.nudFormatOptionsPrecision, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.nudFormatOptionsPrecision, "Число отображаемых знаков после запятой." );
            this.nudFormatOptionsPrecision.Location = new System.Drawing.Point( 307, 210 );
            this.nudFormatOptionsPrecision.Maximum = new decimal( new int[] {
            1000,
            0,
            0,
            0} );
            this.nudFormatOptionsPrecision.Name = "nudFormatOptionsPrecision";
            this.helpProvider.SetShowHelp( this.nudFormatOptionsPrecision, true );
            this.nudFormatOptionsPrecision.Size = new System.Drawing.Size( 77, 22 );
            this.nudFormatOptionsPrecision.TabIndex = 26;
            // 
            // lblFormatOptionsPrecision
            // 
            this.lblFormatOptionsPrecision.Location = new System.Drawing.Point( 205, 210 );
            this.lblFormatOptionsPrecision.Name = "lblFormatOptionsPrecision";
            this.helpProvider.SetShowHelp( this.lblFormatOptionsPrecision, false );
            this.lblFormatOptionsPrecision.Size = new System.Drawing.Size( 78, 22 );
            this.lblFormatOptionsPrecision.TabIndex = 25;
            this.lblFormatOptionsPrecision.Text = "Точность:";
            this.lblFormatOptionsPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblParamStringID
            // 
            this.lblParamStringID.AutoSize = true;
            this.helpProvider.SetHelpKeyword( this.lblParamStringID, "Индекс параметра (ID)" );
            this.lblParamStringID.Location = new System.Drawing.Point( 352, 77 );
            this.lblParamStringID.Name = "lblParamStringID";
            this.helpProvider.SetShowHelp( this.lblParamStringID, true );
            this.lblParamStringID.Size = new System.Drawing.Size( 113, 17 );
            this.lblParamStringID.TabIndex = 27;
            this.lblParamStringID.Text = "lblParamStringID";
            // 
            // dfParamDesc
            // 
            this.helpProvider.SetHelpKeyword( this.dfParamDesc, "" );
            this.helpProvider.SetHelpNavigator( this.dfParamDesc, System.Windows.Forms.HelpNavigator.Topic );
            this.helpProvider.SetHelpString( this.dfParamDesc, "Поле ввода имени параметра." );
            this.dfParamDesc.Location = new System.Drawing.Point( 170, 131 );
            this.dfParamDesc.Multiline = true;
            this.dfParamDesc.Name = "dfParamDesc";
            this.helpProvider.SetShowHelp( this.dfParamDesc, true );
            this.dfParamDesc.Size = new System.Drawing.Size( 214, 67 );
            this.dfParamDesc.TabIndex = 30;
            this.dfParamDesc.Text = "dfParamDesc";
            this.dfParamDesc.TextChanged += new System.EventHandler( this.dfParamDesc_TextChanged );
            // 
            // lblParamDesc
            // 
            this.helpProvider.SetHelpKeyword( this.lblParamDesc, "" );
            this.helpProvider.SetHelpNavigator( this.lblParamDesc, System.Windows.Forms.HelpNavigator.Topic );
            this.lblParamDesc.Location = new System.Drawing.Point( 10, 131 );
            this.lblParamDesc.Name = "lblParamDesc";
            this.helpProvider.SetShowHelp( this.lblParamDesc, false );
            this.lblParamDesc.Size = new System.Drawing.Size( 158, 22 );
            this.lblParamDesc.TabIndex = 29;
            this.lblParamDesc.Text = "Описание параметра:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.rbStringType );
            this.groupBox1.Controls.Add( this.rbNumberType );
            this.helpProvider.SetHelpKeyword( this.groupBox1, "" );
            this.helpProvider.SetHelpString( this.groupBox1, "" );
            this.groupBox1.Location = new System.Drawing.Point( 13, 12 );
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp( this.groupBox1, false );
            this.groupBox1.Size = new System.Drawing.Size( 374, 53 );
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Тип данных";
            // 
            // rbStringType
            // 
            this.rbStringType.AutoSize = true;
            this.rbStringType.Location = new System.Drawing.Point( 155, 21 );
            this.rbStringType.Name = "rbStringType";
            this.rbStringType.Size = new System.Drawing.Size( 76, 21 );
            this.rbStringType.TabIndex = 34;
            this.rbStringType.Text = "Строка";
            this.rbStringType.UseVisualStyleBackColor = true;
            // 
            // rbNumberType
            // 
            this.rbNumberType.AutoSize = true;
            this.rbNumberType.Checked = true;
            this.rbNumberType.Location = new System.Drawing.Point( 17, 21 );
            this.rbNumberType.Name = "rbNumberType";
            this.rbNumberType.Size = new System.Drawing.Size( 70, 21 );
            this.rbNumberType.TabIndex = 33;
            this.rbNumberType.TabStop = true;
            this.rbNumberType.Text = "Число";
            this.rbNumberType.UseVisualStyleBackColor = true;
            // 
            // pbClear2FileValue
            // 
            this.pbClear2FileValue.Location = new System.Drawing.Point( 276, 242 );
            this.pbClear2FileValue.Name = "pbClear2FileValue";
            this.pbClear2FileValue.Size = new System.Drawing.Size( 110, 43 );
            this.pbClear2FileValue.TabIndex = 33;
            this.pbClear2FileValue.Text = "По умолчанию";
            this.pbClear2FileValue.UseVisualStyleBackColor = true;
            this.pbClear2FileValue.Click += new System.EventHandler( this.pbClear2FileValue_Click );
            // 
            // dfInitValue
            // 
            this.dfInitValue.Location = new System.Drawing.Point( 170, 252 );
            this.dfInitValue.Name = "dfInitValue";
            this.dfInitValue.Size = new System.Drawing.Size( 98, 22 );
            this.dfInitValue.TabIndex = 32;
            this.dfInitValue.Validating += new System.ComponentModel.CancelEventHandler( this.dfInitValue_Validating );
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 12, 258 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 77, 17 );
            this.label1.TabIndex = 31;
            this.label1.Text = "Значение:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // dlgParamNewSimple
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size( 6, 15 );
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size( 395, 327 );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.pbClear2FileValue );
            this.Controls.Add( this.dfInitValue );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.dfParamDesc );
            this.Controls.Add( this.lblParamDesc );
            this.Controls.Add( this.lblParamStringID );
            this.Controls.Add( this.nudFormatOptionsPrecision );
            this.Controls.Add( this.lblFormatOptionsPrecision );
            this.Controls.Add( this.pbCancel );
            this.Controls.Add( this.pbOk );
            this.Controls.Add( this.dfParamRefName );
            this.Controls.Add( this.tbDummyParamTransfer );
            this.Controls.Add( this.tbDummyParamIn );
            this.Controls.Add( this.dfParamName );
            this.Controls.Add( this.pbParamRefID );
            this.Controls.Add( this.chbTransfer );
            this.Controls.Add( this.gbxVPos );
            this.Controls.Add( this.lblParamName );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.helpProvider.SetHelpNavigator( this, System.Windows.Forms.HelpNavigator.Topic );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgParamNewSimple";
            this.helpProvider.SetShowHelp( this, false );
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Param specifications";
            this.gbxVPos.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsPrecision)).EndInit();
            this.groupBox1.ResumeLayout( false );
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }
        #endregion

        #region Функции
        /// <summary>
        /// Сброс состояния кнопок
        /// </summary>
        protected void ResetButtonsEnabled()
        {
            // Rules for enabling Ok. The dialog must not be read-only, the name must not be blank
            // after trimming, and a transfer parameter also needs a real source. For example, a
            // transfer parameter named "x" whose m_sParamRefID is csNotSelected gets Ok disabled
            // until a source is picked.
            bool bSelectParamAvailable = nmFileParamType.nmTransfer == m_ParamType;
            bool bOkEnabled = !ReadOnly
                && (!bSelectParamAvailable || (m_sParamRefID.Length > 0 && !m_sParamRefID.Equals(nmSharedConst.nmParamNameConst.csNotSelected)))
                && dfParamName.Text.Trim().Length > 0;
            // The source picker is usable only for transfer parameters in an editable dialog. The
            // help state is switched together with Enabled.
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbParamRefID, !ReadOnly && bSelectParamAvailable);
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, bOkEnabled);

            dfParamName.ReadOnly = ReadOnly;
            dfParamDesc.ReadOnly = ReadOnly;
            dfInitValue.ReadOnly = ReadOnly;
            // Output parameters never get a precision editor, even when the dialog is editable.
            cmbVPosRefPoint.Enabled = nudFormatOptionsPrecision.Enabled = !ReadOnly;
            if (nmFileParamType.nmOutput == m_ParamType)
                nudFormatOptionsPrecision.Enabled = false;
            // Converting to or from transfer is blocked for outputs, in read-only mode, and when
            // the project reports that another parameter already uses ParamID as a transfer
            // source. Without a project, only the first two rules apply.
            chbTransfer.Enabled = nmFileParamType.nmOutput != m_ParamType && !ReadOnly
                && (m_ProjInfo == null || !m_ProjInfo.TransferDestinationExistsForSource(ParamID));

            // Reads the Enabled state left by the SwitchEnabledWithHelp call above, so the source
            // name is hidden whenever the picker is disabled.
            dfParamRefName.Visible = pbParamRefID.Enabled;
        }

        /// <summary>
        /// Set while the dialog changes controls itself, so that programmatic changes to
        /// dfParamDesc do not overwrite _paramDesc. Callers save and restore the previous value,
        /// which keeps nested calls from clearing it too early.
        /// </summary>
        bool _ignore_dfParamDesc_TextChanged;
        
        /// <summary>
        /// Переинициализизация элементов управления диалога
        /// </summary>
        /// <returns>True</returns>
        public bool ReInitDialogControls()
        {
            // Saves the outer flag value instead of resetting to false, because
            // chbTransfer_CheckedChanged and pbParamRefID_Click call this while already
            // suppressing.
            bool _old_ignore_dfParamDesc_TextChanged = _ignore_dfParamDesc_TextChanged;
            _ignore_dfParamDesc_TextChanged = true;
            try
            {
                // Заголовок
                switch (m_ParamType)
                {
                    case nmFileParamType.nmInput:
                    case nmFileParamType.nmTransfer:
                        {
                            this.Text = m_ParamType == nmFileParamType.nmInput ? nmMUISupport.dlgParamInputCaption : nmMUISupport.dlgParamTransferCaption;
                            // The data type cannot be changed for input and transfer parameters.
                            // The enclosing group is disabled, which also disables both radio
                            // buttons.
                            groupBox1.Enabled = false; 
                            break;
                        }
                    case nmFileParamType.nmOutput:
                        {
                            this.Text = nmMUISupport.dlgParamOutputCaption;
                            // Outputs cannot become transfer parameters, cannot pick a source and
                            // have no precision setting.
                            chbTransfer.Enabled = lblFormatOptionsPrecision.Enabled = nudFormatOptionsPrecision.Enabled = pbParamRefID.Enabled = false;
                            break;
                        }
                }
                // Points F1 help on the visible controls at the topic stored on the matching
                // hidden text box.
                if (m_ParamType == nmFileParamType.nmInput)
                    SetHelpProviderKeyword(helpProvider.GetHelpKeyword(this.tbDummyParamIn));

                if (m_ParamType == nmFileParamType.nmTransfer)
                    SetHelpProviderKeyword(helpProvider.GetHelpKeyword(this.tbDummyParamTransfer));

                // Состояние кнопок выбора
                bool bTransferEnabled = nmFileParamType.nmTransfer == m_ParamType;
                // Setting Checked raises chbTransfer_CheckedChanged again. There the new type
                // equals m_ParamType, so it returns at once and does not loop.
                chbTransfer.Checked = bTransferEnabled;

                // Only input parameters have an editable start value and a reset-to-default
                // button.
                label1.Visible = 
                    dfInitValue.Visible = m_ParamType == nmFileParamType.nmInput;
                pbClear2FileValue.Visible =
                    m_ParamType == nmFileParamType.nmInput;

                // In property mode the type choice is fixed. For input and transfer the disabled
                // group already blocks it, so this matters mainly for outputs.
                rbStringType.Enabled =!_bIsPropDlg;
                rbNumberType.Enabled = !_bIsPropDlg;

                // Runs after the type-dependent captions and visibility are set, so the enabled
                // states reflect the final m_ParamType.
                ResetButtonsEnabled();

                // Any non-transfer parameter loses its source reference, so a later read of
                // ParamRefID, or a switch back to transfer, starts from "not selected".
                if (!bTransferEnabled)
                {
                    m_sParamRefID = nmSharedConst.nmParamNameConst.csNotSelected;
                    dfParamRefName.Text = nmSharedConst.nmParamNameConst.csNotSelected;
                }

                return true;
            }
            finally
            {
                _ignore_dfParamDesc_TextChanged = _old_ignore_dfParamDesc_TextChanged;
            }
        }

        /// <summary>
        /// Shows the string ID of the parameter's base transfer source and resizes the name box to
        /// match. It does nothing until both the project and the current parameter are known, so
        /// setting ParamID before ParamsForTransferLinkUpdate leaves the label unchanged.
        /// </summary>
        private void UpdateParamStringID()
        {
            if (m_ProjInfo == null || m_nmfpiCur == null)
            { 
                return;
            }

            uint tmpParamRefID = m_ProjInfo.getTransferBaseSourceID(m_nmfpiCur);

            if (m_ProjInfo.IsPresentStringID(tmpParamRefID))
            {
                // File indexes enabled
                lblParamStringID.Text = m_ProjInfo.GetStringID(m_nmfpiCur);
                // The name box shrinks to the source-name width so the ID label at its right stays
                // visible.
                dfParamName.Width = dfParamRefName.Width;
            }
            else
            {
                lblParamStringID.Text = "";
                // Without a string ID, the name box spans from the source name's left edge to the
                // picker's right edge. With the designer layout that is 384 - 170 = 214 pixels,
                // covering the empty label's area.
                dfParamName.Width = pbParamRefID.Right - dfParamRefName.Left;   
            }
        }

        /// <summary>
        /// Copies the dialog values into nmfpi: name, reference point, ID, type and source ID. It
        /// returns without touching nmfpi unless a current parameter was supplied by
        /// ParamsForTransferLinkUpdate. It needs m_nmdfiCur for the reference-point lookup.
        /// </summary>
        protected void ParamInfoFill(nmProjInfo.nmFileParamInfo nmfpi)
        {
            if (m_nmfpiCur == null)
                return;

            // Основные данные
            nmfpi.Name = ParamName;

            nmProjInfo.nmRefPoint nmrpCur = m_nmdfiCur.RefPoints.Item(ParamRefPointArrIndex);
            // A null lookup result is stored as reference point ID 0.
            nmfpi.RefPointID = nmrpCur == null ? 0 : nmrpCur.ID;

            nmfpi.ID = ParamID;
            nmfpi.Type = ParamType;
            // ParamRefID yields 0 for every non-transfer type, so input and output parameters are
            // stored without a source.
            nmfpi.RefID = ParamRefID;
        }

        /// <summary>
        /// Builds a fresh parameter object from the dialog. If no current parameter is set, the
        /// object is returned as freshly constructed.
        /// </summary>
        protected nmFileParamInfo ParamInfoFillNew()
        {
            nmFileParamInfo i = new nmFileParamInfo();
            ParamInfoFill(i);
            return i;
        }


        /// <summary>
        /// Вызывается перед закрытием диалога по кнопке Ok для проверки введенного значения
        /// </summary>
        /// <param name="nmfpi"></param>
        /// <returns></returns>
        protected bool BeforeEndDialogOk(nmProjInfo.nmFileParamInfo nmfpi)
        {
            // The project checks the filled-in parameter and receives this dialog as the owner for
            // any message it shows. A false result keeps the dialog open. It requires m_ProjInfo
            // to be non-null, and pbOk_Click absorbs any exception.
            if (! m_ProjInfo.CheckNewParamName(this, nmfpi))
                return false;

            return true;
        }
        #endregion

        #region Обработчики событий
        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // Информация о параметре
            nmFileParamInfo nmfpiBackup = nmFileParamInfo.CopyToNew(m_nmfpiCur);
            // The current parameter object is filled with the edited values only so the project
            // check can inspect it.
            ParamInfoFill(m_nmfpiCur);
            bool bOk = false;
            try
            {
                //
                // Проверка совместимости типа нового\обновленного параметра с типом параметра в проекте
                // 
                bOk = BeforeEndDialogOk(m_nmfpiCur);
            }
            catch (Exception) { }

            // Restores the backup whatever the outcome, so m_nmfpiCur leaves this handler
            // unchanged. The caller must read the edited values through the dialog's properties.
            nmFileParamInfo.CopyTo(nmfpiBackup, m_nmfpiCur);

            if (bOk == true)
            {
                // Assigning DialogResult closes the modal dialog with OK. On failure nothing is
                // assigned and the dialog remains open.
                DialogResult = DialogResult.OK;
                return;
            }
        }

        /// <summary>
        /// Действия при отмене
        /// </summary>
        private void pbCancel_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Установлен флажок - трансфер
        /// </summary>
        private void chbTransfer_CheckedChanged(object sender, System.EventArgs e)
        {
            bool _old_ignore_dfParamDesc_TextChanged = _ignore_dfParamDesc_TextChanged;
            _ignore_dfParamDesc_TextChanged = true;
            try
            {
                // The checkbox only toggles between input and transfer. A change that leaves the
                // type as it is (for example, when ReInitDialogControls sets Checked) is ignored.
                nmFileParamType newType = (chbTransfer.Checked ? nmFileParamType.nmTransfer : nmFileParamType.nmInput);
                if (newType == m_ParamType)
                    return;

                // Subscribers may veto the change. The box is reverted, and the re-raised event
                // returns at the type check because m_ParamType was not changed.
                if (!RaiseCheckBeforeChangeProjSettings(true))
                {
                    chbTransfer.Checked = !chbTransfer.Checked;
                    return;
                }

                // Read before the type changes, because the ParamRefID getter returns 0 as soon as
                // the type is no longer transfer.
                uint old_refId = ParamRefID;
                m_ParamType = newType;

                // After switching to input, ParamRefID is always 0, so this block runs on every
                // transfer-to-input switch.
                if (m_ParamType == nmFileParamType.nmInput && ParamRefID == 0)
                {
                    nmFileParamInfo nmfpi = ParamInfoFillNew();
                    string oldName = m_ProjInfo.IdToFileParamName(old_refId);
                    string newName = m_ProjInfo.IdToFileParamName(nmfpi.ID);

                    // A name that still equals the former source's name, or is blank, is replaced
                    // by the name derived from the parameter's own ID. For example, with source
                    // "Speed" and name "Speed", the name becomes the own-ID name.
                    if (oldName == dfParamName.Text || String.IsNullOrWhiteSpace(dfParamName.Text))
                        dfParamName.Text = newName;

                    // Fallback when the own-ID name is empty as well: the former source's name is
                    // used instead.
                    if (String.IsNullOrWhiteSpace(dfParamName.Text))
                        dfParamName.Text = oldName;
                }

                // The base source may have changed, so the ID label and name width are recomputed
                // before the controls are reinitialized.
                UpdateParamStringID();
                ReInitDialogControls();
            }
            finally
            {
                _ignore_dfParamDesc_TextChanged = _old_ignore_dfParamDesc_TextChanged;
            }
        }

        /// <summary>
        /// Изменяник имени параметра
        /// </summary>
        private void dfParamName_TextChanged(object sender, System.EventArgs e)
        {
            ResetButtonsEnabled();
        }

        /// <summary>
        /// Обработчик события клика по кнопке выбора параметра для трансфера
        /// </summary>
        private void pbParamRefID_Click(object sender, System.EventArgs e)
        {
            bool _old_ignore_dfParamDesc_TextChanged = _ignore_dfParamDesc_TextChanged;
            _ignore_dfParamDesc_TextChanged = true;
            try
            {
                // IDs the selection dialog must not offer as a source.
                System.Collections.Generic.HashSet<uint> exceptParams = new System.Collections.Generic.HashSet<uint>();

                // For IronPython models the current model's ID is excluded as well.
                if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                    exceptParams.Add(m_nmmiCur.ID); 

                //
                // Для параметров IronPython
                // Запретить использовать как источники параметры, имеющие в качестве источника текущий параметр
                // (это ограничение сделано, чтобы исключить появление циклических ссылок)
                //
                if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                {
                    // Excludes every source already used by another transfer parameter of this
                    // file. The current parameter is skipped so that its own source stays
                    // selectable.
                    foreach (nmProjInfo.nmFileParamInfo item in m_nmdfiCur.Params)
                        if (item.Type == nmFileParamType.nmTransfer
                            && m_nmfpiCur.ID != item.ID)
                            exceptParams.Add(item.RefID);
                }

                //
                // Диалоговое окно, которое предоставляет пользователю проекта выбор параметра-источника
                // для трансфер параметра)
                //
                using (dlgParamTransferSelect dlg = new dlgParamTransferSelect(m_ProjInfo, m_nmmiCur,
                    m_nmdfiCur, m_nmfpiCur, m_imgListMain,
                    m_sParamRefID.Equals(nmSharedConst.nmParamNameConst.csNotSelected) ? uint.MinValue : Convert.ToUInt32(m_sParamRefID), true, false,
                    exceptParams, true,  false, _showArraysAsTransferSrc))
                {
                    // Cancelling the selection leaves the source, type and name as they were.
                    if (DialogResult.OK != dlg.ShowDialog(this))
                        return;

                    uint refId = dlg.RefID;
                    // A returned ID of 0 means no source, which turns the parameter back into an
                    // input. Any other ID makes it a transfer parameter that refers to that
                    // source.
                    bool r = refId == 0;
                    m_sParamRefID = r ? nmSharedConst.nmParamNameConst.csNotSelected : refId.ToString();
                    dfParamRefName.Text = r ? nmSharedConst.nmParamNameConst.csNotSelected : m_ProjInfo.IdToFileParamName(refId);
                    m_ParamType = r ? nmFileParamType.nmInput : nmFileParamType.nmTransfer;
                    UpdateParamStringID();

                    // Only a real selection refreshes the buttons here. The name assignment below
                    // can also trigger it through dfParamName_TextChanged.
                    if (!r)
                        ResetButtonsEnabled();

                    // An empty name defaults to the chosen source's name, or to csNotSelected when
                    // none was chosen.
                    if (String.IsNullOrEmpty(dfParamName.Text))
                        dfParamName.Text = dfParamRefName.Text;
                }
            }
            finally
            {
                _ignore_dfParamDesc_TextChanged = _old_ignore_dfParamDesc_TextChanged;
            }
        }


        #endregion

        #region Методы
        /// <summary>
        ///  Имя параметра
        /// </summary>
        public string ParamName
        {
            // Reads and writes the text box directly, so the value is whatever the user last
            // typed, untrimmed.
            set { dfParamName.Text = value; }
            get { return dfParamName.Text; }
        }

        private string _paramDesc = "";

        /// <summary>
        ///  Описание параметра
        /// </summary>
        public string ParamDesc
        {
            // Sets the backing field and the text box together. The TextChanged handler then
            // copies the same text back unless suppression is active.
            set { dfParamDesc.Text = _paramDesc = value; }
            // Returns the backing field, not the text box, so text typed while suppression was
            // active is not reported.
            get { return _paramDesc; }
        }
        
        /// <summary>
        ///  Ссылочная позиция
        /// </summary>
        public int ParamRefPointArrIndex
        {
            // Combo index 0 is the top-of-file entry, so array index -1 maps to item 0 and, for
            // example, array index 2 maps to item 3. Freezing events keeps this programmatic
            // selection from triggering a recalculation.
            set 
            {
                    bool bFreezeEvents = m_bFreezeEvents;
                    m_bFreezeEvents = true;
                    try
                    {
                        cmbVPosRefPoint.SelectedIndex = value + 1;
                        // Records the applied index so a later user change is measured against it.
                        m_iRefPointIndexOld = value;
                    }
                    finally
                    {
                        m_bFreezeEvents = bFreezeEvents;
                    }
            }
            // The reverse mapping: item 0 gives -1 (top of file), and item 3 gives 2.
            get { return cmbVPosRefPoint.SelectedIndex - 1; }
        }

        /// <summary>
        /// Тип параметра
        /// </summary>
        public nmFileParamType ParamType
        {
            set { m_ParamType = value; }
            get { return m_ParamType; }
        }

		protected uint m_ParamID;

		/// <summary>
		/// Индекс параметра
		/// </summary>
		public uint ParamID {
			get { return m_ParamID; }
			set {
				m_ParamID = value;
                // A new ID may have a different base source, so the string ID label is refreshed
                // immediately.
                UpdateParamStringID();
			}
		}

		/// <summary>
		/// Индекс параметра-источника для трансфер параметра
		/// </summary>
		public uint ParamRefID
		{
			set
			{
				// Stores the ID as text and shows the source name. A value of 0 stores
				// csNotSelected instead. A non-zero value needs m_ProjInfo for the name lookup.
				// The type is left unchanged.
				bool bResult = (value == 0);

				m_sParamRefID = bResult
                    ? nmSharedConst.nmParamNameConst.csNotSelected
                    : value.ToString();
                dfParamRefName.Text = bResult
                    ? nmSharedConst.nmParamNameConst.csNotSelected
                    : m_ProjInfo.IdToFileParamName(value);
            }
            get
            {
            	// Only transfer parameters report a source. For others the stored text is ignored
            	// and 0 is returned.
            	if (nmFileParamType.nmTransfer != m_ParamType)
            		return 0;

                String s = m_sParamRefID;
                // The stored text is either csNotSelected or a number written by this class.
                return (nmSharedConst.nmParamNameConst.csNotSelected == s) ? 0 : Convert.ToUInt32(s);
            }
		}
		#endregion

		#region Методы
		/// <summary>
		/// Обновление списка ссылочных позиций
		/// </summary>
		/// <param name="nmrpCln">Ссылочная позиция</param>
		public void ParamRefPointsUpdate(nmProjInfo.nmRefPointCln nmrpCln)
		{
			// Rebuilds the list so combo positions line up with reference-point array indexes
			// shifted by one. The top-of-file entry is always first.
			cmbVPosRefPoint.Items.Clear();
			cmbVPosRefPoint.Items.Add(nmSharedConst.nmRefPointConst.csRefPointTopOfFile);
			foreach (nmProjInfo.nmRefPoint nmrpCur in nmrpCln)
			{
				cmbVPosRefPoint.Items.Add(nmrpCur);
			}
		}

		/// <summary>
		/// Обновление списка параметров для трансфера
		/// </summary>
		/// <param name="nmmiCur">Модель</param>
		/// <param name="nmdfiCur">Файл-шаблон</param>
		/// <param name="nmfpiCur">Параметр</param>
		/// <param name="imgListMain">Список иконок</param>
		/// <param name="rtbRichTextBox">Текст файла</param>
		public void ParamsForTransferLinkUpdate(
			nmProjInfo.nmModelInfo nmmiCur,
			nmProjInfo.nmDataFileInfo nmdfiCur,
			nmProjInfo.nmFileParamInfo nmfpiCur,
			ImageList imgListMain,
			nmTextViewer rtbRichTextBox, bool showArraysAsTransferSrc = false
			)
		{
			// Stores the context that later handlers rely on: the model type for defaults and
			// exclusions, the file's reference points and parameters, the text viewer for line
			// positions and default text, and the current parameter. It must be called before the
			// dialog is used.
			m_nmmiCur = nmmiCur;
			m_nmdfiCur = nmdfiCur;
			m_nmfpiCur = nmfpiCur;
		    _showArraysAsTransferSrc = showArraysAsTransferSrc;
			m_imgListMain = imgListMain;
			m_RichTextBox = rtbRichTextBox;
		}

        /// <summary>
        /// Converts the parameter's line number from the old reference point to the new one by
        /// shifting it through absolute file lines. The result is written into a fresh copy that
        /// this method holds locally.
        /// </summary>
        protected void RecalcParamOnRefPointChanged(int iRefPointIndexNew)
        {
            if (iRefPointIndexNew == m_iRefPointIndexOld)
                return;

            // Сохраняем информацию о параметре, нужна на случай, если возникнут ошибки во время закрытия диалога
            nmFileParamInfo nmfpiSave = nmFileParamInfo.CopyToNew(m_nmfpiCur);

            // Новая информация о параметре
            nmFileParamInfo nmfpiNew = new nmFileParamInfo();
            ParamInfoFill(nmfpiNew);

            int iOldLineInFile = -1;

            // Top of file (index -1) is treated as file line -1 rather than being looked up.
            if (m_iRefPointIndexOld >= 0)
            {
                nmElemTextPos p = nmRichEditHelper.RefPointPosGet(m_RichTextBox, m_iRefPointIndexOld,  m_nmdfiCur.RefPoints.Item(m_iRefPointIndexOld));
                Point point = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, p.iStart);
                iOldLineInFile = point.Y;
            }

            int iNewLineInFile = -1;
            if (iRefPointIndexNew >= 0)
            {
                nmElemTextPos p = nmRichEditHelper.RefPointPosGet(m_RichTextBox, iRefPointIndexNew,  m_nmdfiCur.RefPoints.Item(iRefPointIndexNew));
                iNewLineInFile = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, p.iStart).Y;
            }

            int iLineCalc = nmfpiNew.LineNumber + iOldLineInFile - iNewLineInFile;

            // The computed value is assigned in every branch, including negative results.
            if (iLineCalc >= 0)
            {
                nmfpiNew.LineNumber = iLineCalc;
            }
            else
                if (-1 == iLineCalc && iRefPointIndexNew >= 0)
                {
                    nmfpiNew.LineNumber = iLineCalc;
                }
                else
                {
                    nmfpiNew.LineNumber = iLineCalc;
                }

        }

        private void cmbVPosRefPoint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignores selections made through the ParamRefPointArrIndex setter, which has already
            // updated m_iRefPointIndexOld itself.
            if (m_bFreezeEvents)
                return;

            // The recalculation runs before the old index is replaced, since it needs both
            // positions.
            RecalcParamOnRefPointChanged(cmbVPosRefPoint.SelectedIndex - 1);
            m_iRefPointIndexOld = cmbVPosRefPoint.SelectedIndex - 1;
        }

        /// <summary>
        /// Applies one help keyword to every control that has F1 help, so each of them opens the
        /// topic for the current parameter type.
        /// </summary>
        private void SetHelpProviderKeyword(string strValue)
        {
            helpProvider.SetHelpKeyword(this.dfParamName, strValue);
            helpProvider.SetHelpKeyword(this.dfParamRefName, strValue);
            helpProvider.SetHelpKeyword(this.chbTransfer, strValue);
            helpProvider.SetHelpKeyword(this.pbParamRefID, strValue);
            helpProvider.SetHelpKeyword(this.cmbVPosRefPoint, strValue);
            helpProvider.SetHelpKeyword(this.nudVPosLineNumber, strValue);
            helpProvider.SetHelpKeyword(this.pbOk, strValue);
            helpProvider.SetHelpKeyword(this.pbCancel, strValue);
        }

        //
        // Событие RaiseCheckBeforeChangeProjSettings
        //
        public event nmProjInfoEventHandler_CheckBeforeChangeProjSettings CheckBeforeChangeProjSettings;
        /// <summary>
        /// With no subscriber the change is always allowed. Otherwise the handler's answer decides,
        /// and bCritical is passed through unchanged.
        /// </summary>
        protected virtual bool RaiseCheckBeforeChangeProjSettings(bool bCritical)
        {
            if (CheckBeforeChangeProjSettings == null)
                return true;
            return CheckBeforeChangeProjSettings(this, bCritical);
        }

        #region ParamTypeFormat
        /// <summary>
        /// Designer range 0 to 1000. The getter truncates the decimal Value to int.
        /// </summary>
        public int ParamTypeFormatPrecision
        {
            set
            {
                int i = value;
                string s = i.ToString();
                // Assigned through Text as a string rather than through Value, so the control
                // parses the number itself.
                nudFormatOptionsPrecision.Text = s;
            }
            get
            {
                int i = (int)nudFormatOptionsPrecision.Value;
                return i;
            }
        }

        public nmFileParamFormatType ParamTypeFormat
        {
            set
            {
                // nmDouble selects the string radio button. Every other format selects the number
                // button, so reading back after setting a format other than nmDouble yields
                // nmInteger.
                if (value == nmFileParamFormatType.nmDouble)
                    rbStringType.Checked = true;
                else
                    rbNumberType.Checked = true;
            }
            get
            {
                return (rbStringType.Checked) ? nmFileParamFormatType.nmDouble : nmFileParamFormatType.nmInteger;
            }
        }
     #endregion

        #endregion

        private void dfParamDesc_TextChanged(object sender, EventArgs e)
        {
            // Skips updates made while the dialog is changing the description itself, so
            // _paramDesc only follows edits made by the user or through ParamDesc.
            if (_ignore_dfParamDesc_TextChanged)
                return;
            _paramDesc = dfParamDesc.Text;
        }

        #region Начальное значение

        /// <summary>
        /// Text form of the start value. Null or empty makes ViewInitValue compute a default.
        /// </summary>
        string _initValue;
        public object InitValue{
             get{
                 // Empty or null reads as null; anything else is parsed as a double, and text that
                 // does not parse is returned as it stands (a string start value, as the setter takes).
                 double d;
                 if (String.IsNullOrEmpty(_initValue))
                     return null;
                 if (double.TryParse(_initValue, out d)
                     || double.TryParse(_initValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                     return d;
                 return _initValue;
             }
             set{
                 // Only doubles and strings are kept, as their ToString text. Any other type, or
                 // null, clears the value. The text box is refreshed immediately, which requires
                 // the model and text viewer to be set.
                 _initValue = value == null || !(value is double) && !(value is string) ? null : value.ToString();
                 ViewInitValue();
             } 
        }

        private bool _bIsPropDlg;

        /// <summary>
        /// Write-only switch read by ReInitDialogControls to lock the data type radio buttons, so
        /// it must be set before that call.
        /// </summary>
        public bool IsPropDlg
        {
            set
            {
                _bIsPropDlg = value;
            }
        }

        /// <summary>
        /// Finds the default value in the file template: on the first line where the text before
        /// the first '=' plus '=' equals the reference point's name, it returns the text between
        /// the first and second '='. For example, name "Speed=" and line "Speed=12" give "12", and
        /// "a=b=c" gives "b". It returns empty when nothing matches or the reference point is
        /// missing.
        /// </summary>
        string GetConnectionAPIDefValue()
        {
            nmProjInfo.nmRefPoint nmrpCur = m_nmdfiCur.RefPoints.Item(m_nmfpiCur.RefPointID);
            if (nmrpCur == null)
            {
                return "";
            }
            string[] resultStrings = m_nmdfiCur.FileTempate.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < resultStrings.Length; i++)
            {
                string resultString = resultStrings[i];
                string[] parameters = resultString.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (parameters.Length >= 2)
                {
                    String api_Parameter = parameters[0] + "=";
                    if (String.Compare(nmrpCur.Name, api_Parameter) == 0)
                    {
                        return parameters[1];
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// True while ViewInitValue fills the text box, so validation does not reject or store the
        /// value the dialog produced itself.
        /// </summary>
        bool _viewInitValue;

        /// <summary>
        /// Shows the start value. When none is stored, a default is chosen by model type: "0" for
        /// Python models, the template value for connection API models, and otherwise the text
        /// selected in the viewer. The trimmed result is then stored as the new value.
        /// </summary>
        void ViewInitValue()
        {
            _viewInitValue = true;
            try
            {
                if (String.IsNullOrEmpty(_initValue))
                {
                    string default_value = "";

                    if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.PYTHONModel
                        || m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                    {
                        default_value = "0";
                    }
                    else if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel
                        || nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(m_nmmiCur.ModelTypeGuid)
                        )
                    {
                        default_value = GetConnectionAPIDefValue();
                    }
                    else
                        default_value = m_RichTextBox.SelectedText;
                    // The chosen default is passed through the current parameter's
                    // TrimFieldGetValue before it is shown.
                    m_nmfpiCur.TrimFieldGetValue(ref default_value);
                    dfInitValue.Text = default_value;

                    _initValue = dfInitValue.Text.Trim();
                }
                else
                {
                    if (String.IsNullOrEmpty(_initValue))
                        return;

                    dfInitValue.Text = _initValue;
                }
            }
            finally
            {
                _viewInitValue = false;
            }
        }

        /// <summary>
        /// Emptying the value makes ViewInitValue recompute and store the default for this model
        /// type. This is what the "По умолчанию" button does.
        /// </summary>
        void ClearInitValue()
        {
            _initValue = "";
            ViewInitValue();
        }

        void dfInitValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Validation is skipped while the dialog fills the box itself.
            if (_viewInitValue)
                return;
            double test_d;
            // Parsing uses the current culture, so for example "1.5" fails where the culture's
            // decimal separator is a comma.
            if (double.TryParse(dfInitValue.Text, out test_d))
            {
                errorProvider1.SetError(dfInitValue, "");
                _initValue = dfInitValue.Text.Trim();
            }
            else
            {
                // Cancelling keeps focus in the box until a number is entered, and the previously
                // stored value stays as it was.
                e.Cancel = true;
                errorProvider1.SetError(dfInitValue, "Введите вещественное число");
            }
        }


        private void pbClear2FileValue_Click(object sender, EventArgs e)
        {
            ClearInitValue();
        }

        #endregion


    }
}
