/*
 * Edits one file parameter in a modal dialog: its name, description, transfer source, display
 * precision and, for input parameters, an initial numeric value. The parameter's kind is held in
 * m_ParamType. It moves between Input and Link when the transfer box is toggled or a source is
 * picked, and Out disables transfer editing. Context objects must be passed in through
 * ParamsForTransferLinkUpdate, and the reference points through ParamRefPointsUpdate, before
 * ReInitDialogControls, the OK button or the initial-value code run, because those dereference
 * them. On OK the current values go through the project's name check, and the dialog closes only
 * if it passes; callers read the results back through the public properties. The flags
 * m_bFreezeEvents, _ignore_dfParamDesc_TextChanged and _viewInitValue mark programmatic control
 * changes so that event handlers do not treat them as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmTextView;

namespace nmProjSettings
{
    public class dlgParamNewSimple : nmWinControls.nmForm
    {
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Label lblParamName;
        private System.Windows.Forms.TextBox dfParamName;
        private System.Windows.Forms.GroupBox gbxVPos;
        private System.Windows.Forms.Label lblVPosRefPoint;
        private System.Windows.Forms.ComboBox cmbVPosRefPoint;
        private System.Windows.Forms.Label lblVPosLineNumber;
        private System.Windows.Forms.CheckBox chbTransfer;
        private System.Windows.Forms.NumericUpDown nudVPosLineNumber;
        private System.Windows.Forms.Button pbParamRefID;
        private System.Windows.Forms.TextBox dfParamRefName;
        private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TextBox tbDummyParamIn;
		private System.Windows.Forms.TextBox tbDummyParamTransfer;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// When true, ResetButtonsEnabled makes the text fields read-only and disables OK, the
        /// source picker, the transfer box, and the reference-point and precision controls.
        /// </summary>
        private bool ReadOnly;
        protected nmTextViewer m_RichTextBox;
        protected nmProjInfo.nmFileParamType m_ParamType;
        protected nmModelInfo m_nmmiCur;
        protected nmDataFileInfo m_nmdfiCur;
        protected nmFileParamInfo m_nmfpiCur;
        protected nmProjInfoCls m_ProjInfo;
        protected ImageList m_imgListMain;
        protected bool m_bSelectParamEnabled;
        protected bool m_bFreezeEvents;
        private System.Windows.Forms.NumericUpDown nudFormatOptionsPrecision;
        private System.Windows.Forms.Label lblFormatOptionsPrecision;
        private System.Windows.Forms.Label lblParamStringID;
        private TextBox dfParamDesc;
        private Label lblParamDesc;
        protected uint m_ParamID;
        private Button pbClear2FileValue;
        private TextBox dfInitValue;
        private Label label1;
        private ErrorProvider errorProvider1;
        private nmNumericUpDownPatchList m_nudPatchList = new nmShared.nmNumericUpDownPatchList();
        protected string m_SeparatorOther = nmSeparatorConst.csSeparatorDefault;
        protected bool m_bSelectedIndexChangedEventHandlerEnabled = true;
        /// <summary>
        /// Array index of the reference point last applied; -1 stands for the top-of-file entry at
        /// combo position 0.
        /// </summary>
        protected int m_iRefPointIndexOld = -1;
        #region Constructors
        #region Constructors: Private

        /// <summary>
        /// InitializeComponent must run first, because both text initializers dereference the
        /// controls it creates; the localized strings then replace the designer's texts. Clearing
        /// dfParamDesc raises its TextChanged handler, which copies the empty text into _paramDesc.
        /// </summary>
        private void Init()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            // Init text values
            //
            InitTextValuesnmProjSettingsdlgParamNew();
            InitHelpTextValuesnmProjSettingsdlgParamNew();
            //
            dfParamDesc.Text = "";
        }
        #endregion
		#region Constructors: Most common

		/// <summary>
		/// Leaves m_ProjInfo null. ResetButtonsEnabled and UpdateParamStringID tolerate that, but
		/// ReInitDialogControls for Input or Link, and the OK button, call into it.
		/// </summary>
		public dlgParamNewSimple()
			: base()
        {
            //
            // Required for Windows Form Designer support
            //
            Init();
		}

        /// <summary>
        /// m_ProjInfo is set before Init, so anything run during control setup already sees the
        /// project.
        /// </summary>
        public dlgParamNewSimple(nmProjInfoCls nmpiProjInfo)
		{
			m_ProjInfo = nmpiProjInfo;
            Init();
		}
        #endregion
        #region Constructors: Rarely used
        /// <summary>
        /// ReadOnly is assigned after the chained constructor has finished Init, so the locked
        /// state reaches the controls only when ResetButtonsEnabled next runs, for example from
        /// ReInitDialogControls.
        /// </summary>
        public dlgParamNewSimple(nmProjInfoCls projInfo, bool readOnly)
            : this(projInfo)
        {
            ReadOnly = readOnly;
        }
        #endregion
        #endregion

        #region Misc

        /// <summary>
        /// Points the help file at the current language and sets an F1 string for each control. The
        /// two hidden dummy text boxes only carry topic keywords, which ReInitDialogControls later
        /// copies onto the visible controls.
        /// </summary>
        private void   InitHelpTextValuesnmProjSettingsdlgParamNew()
        {        
            helpProvider.HelpNamespace =  nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbCancel_helpProvider_HelpString );
			helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbOk_helpProvider_HelpString );
			helpProvider.SetHelpString(dfParamName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_dfParamName_helpProvider_HelpString );
			helpProvider.SetHelpString(cmbVPosRefPoint, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString );
			helpProvider.SetHelpString(nudVPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString );
			helpProvider.SetHelpString(pbParamRefID, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbParamRefID_helpProvider_HelpString );
			helpProvider.SetHelpString(dfParamRefName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_dfParamRefName_helpProvider_HelpString );
            helpProvider.SetHelpString(chbTransfer, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(tbDummyParamIn, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbDummyParamIn, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_tbDummyParamIn_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbDummyParamTransfer, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbDummyParamTransfer, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_tbDummyParamTransfer_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(nudFormatOptionsPrecision, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_helpProvider_HelpString);
        }
		/// <summary>
		/// Replaces the designer captions with localized strings; it depends on InitializeComponent
		/// having created the controls.
		/// </summary>
		private void   InitTextValuesnmProjSettingsdlgParamNew()
		{
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbCancel_Text;
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbOk_Text;
			lblParamName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamName_Text;
			gbxVPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_GroupBox_gbxVPos_Text;
			lblVPosRefPoint.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblVPosRefPoint_Text;
			lblVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblVPosLineNumber_Text;
			chbTransfer.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_Text;
			nudVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_Text;
			pbParamRefID.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbParamRefID_Text;
            nudFormatOptionsPrecision.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_Text;
            lblFormatOptionsPrecision.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblFormatOptionsPrecision_Text;
        }

        #endregion
        #region Lifetime

        /// <summary>
        /// Disposes the designer container, which owns the tool tip and the error provider created
        /// with it.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Designer

        /// <summary>
        /// Builds the layout. The vertical-position group and the two dummy text boxes start
        /// hidden. pbCancel carries DialogResult.Cancel, so it closes the dialog without handler
        /// code, and OK and Cancel are the form's accept and cancel buttons.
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
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pbClear2FileValue = new System.Windows.Forms.Button();
            this.dfInitValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbxVPos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsPrecision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(296, 226);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 28);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(196, 226);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 28);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lblParamName
            // 
            this.helpProvider.SetHelpKeyword(this.lblParamName, "");
            this.helpProvider.SetHelpNavigator(this.lblParamName, System.Windows.Forms.HelpNavigator.Topic);
            this.lblParamName.Location = new System.Drawing.Point(10, 9);
            this.lblParamName.Name = "lblParamName";
            this.helpProvider.SetShowHelp(this.lblParamName, false);
            this.lblParamName.Size = new System.Drawing.Size(158, 22);
            this.lblParamName.TabIndex = 4;
            this.lblParamName.Text = "Название параметра:";
            // 
            // dfParamName
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamName, "");
            this.helpProvider.SetHelpNavigator(this.dfParamName, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamName, "Поле ввода имени параметра.");
            this.dfParamName.Location = new System.Drawing.Point(170, 9);
            this.dfParamName.Name = "dfParamName";
            this.helpProvider.SetShowHelp(this.dfParamName, true);
            this.dfParamName.Size = new System.Drawing.Size(175, 22);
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
            this.gbxVPos.Location = new System.Drawing.Point(13, 311);
            this.gbxVPos.Name = "gbxVPos";
            this.helpProvider.SetShowHelp(this.gbxVPos, false);
            this.gbxVPos.Size = new System.Drawing.Size(374, 92);
            this.gbxVPos.TabIndex = 6;
            this.gbxVPos.TabStop = false;
            this.gbxVPos.Text = "Вертикальная позиция";
            this.gbxVPos.Visible = false;
            // 
            // nudVPosLineNumber
            // 
            this.helpProvider.SetHelpNavigator(this.nudVPosLineNumber, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.nudVPosLineNumber, "Номер строки записи значения параметра относительно начала файла или выбранной сс" +
        "ылочной строки.");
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
            this.helpProvider.SetHelpNavigator(this.cmbVPosRefPoint, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cmbVPosRefPoint, "Выбор ссылочной строки, относительно которой будет определена строка записи значе" +
        "ния параметра.");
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
            // chbTransfer
            // 
            this.helpProvider.SetHelpKeyword(this.chbTransfer, "");
            this.helpProvider.SetHelpNavigator(this.chbTransfer, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chbTransfer, "Установите флажок, чтобы данный параметр сделать трансфер параметром");
            this.chbTransfer.Location = new System.Drawing.Point(13, 37);
            this.chbTransfer.Name = "chbTransfer";
            this.helpProvider.SetShowHelp(this.chbTransfer, true);
            this.chbTransfer.Size = new System.Drawing.Size(158, 21);
            this.chbTransfer.TabIndex = 13;
            this.chbTransfer.Text = "Трансфер";
            this.chbTransfer.CheckedChanged += new System.EventHandler(this.chbTransfer_CheckedChanged);
            // 
            // pbParamRefID
            // 
            this.helpProvider.SetHelpKeyword(this.pbParamRefID, "");
            this.helpProvider.SetHelpNavigator(this.pbParamRefID, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbParamRefID, "Открытие диалогового окна выбора параметра-источника для трансфер параметра. ");
            this.pbParamRefID.Location = new System.Drawing.Point(355, 37);
            this.pbParamRefID.Name = "pbParamRefID";
            this.helpProvider.SetShowHelp(this.pbParamRefID, true);
            this.pbParamRefID.Size = new System.Drawing.Size(29, 23);
            this.pbParamRefID.TabIndex = 15;
            this.pbParamRefID.Text = "...";
            this.pbParamRefID.Click += new System.EventHandler(this.pbParamRefID_Click);
            // 
            // dfParamRefName
            // 
            this.dfParamRefName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.helpProvider.SetHelpKeyword(this.dfParamRefName, "");
            this.helpProvider.SetHelpNavigator(this.dfParamRefName, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamRefName, "Имя параметра источника для трансфер параметра.");
            this.dfParamRefName.Location = new System.Drawing.Point(170, 37);
            this.dfParamRefName.Name = "dfParamRefName";
            this.dfParamRefName.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.dfParamRefName, false);
            this.dfParamRefName.Size = new System.Drawing.Size(175, 22);
            this.dfParamRefName.TabIndex = 16;
            this.dfParamRefName.Text = "dfParamRefName";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // tbDummyParamIn
            // 
            this.helpProvider.SetHelpKeyword(this.tbDummyParamIn, "Setting_project/Auto/Input_parameter/Setting_input_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.tbDummyParamIn, System.Windows.Forms.HelpNavigator.Topic);
            this.tbDummyParamIn.Location = new System.Drawing.Point(13, 332);
            this.tbDummyParamIn.Name = "tbDummyParamIn";
            this.helpProvider.SetShowHelp(this.tbDummyParamIn, true);
            this.tbDummyParamIn.Size = new System.Drawing.Size(38, 22);
            this.tbDummyParamIn.TabIndex = 17;
            this.tbDummyParamIn.Text = "textBox1";
            this.tbDummyParamIn.Visible = false;
            // 
            // tbDummyParamTransfer
            // 
            this.helpProvider.SetHelpKeyword(this.tbDummyParamTransfer, "Setting_project/Auto/Transfer_parameter/Setting_Transfer_Parameter.htm");
            this.helpProvider.SetHelpNavigator(this.tbDummyParamTransfer, System.Windows.Forms.HelpNavigator.Topic);
            this.tbDummyParamTransfer.Location = new System.Drawing.Point(61, 332);
            this.tbDummyParamTransfer.Name = "tbDummyParamTransfer";
            this.helpProvider.SetShowHelp(this.tbDummyParamTransfer, true);
            this.tbDummyParamTransfer.Size = new System.Drawing.Size(38, 22);
            this.tbDummyParamTransfer.TabIndex = 18;
            this.tbDummyParamTransfer.Text = "textBox1";
            this.tbDummyParamTransfer.Visible = false;
            // 
            // nudFormatOptionsPrecision
            // 
            this.helpProvider.SetHelpNavigator(this.nudFormatOptionsPrecision, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.nudFormatOptionsPrecision, "Число отображаемых знаков после запятой.");
            this.nudFormatOptionsPrecision.Location = new System.Drawing.Point(307, 145);
            this.nudFormatOptionsPrecision.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudFormatOptionsPrecision.Name = "nudFormatOptionsPrecision";
            this.helpProvider.SetShowHelp(this.nudFormatOptionsPrecision, true);
            this.nudFormatOptionsPrecision.Size = new System.Drawing.Size(77, 22);
            this.nudFormatOptionsPrecision.TabIndex = 26;
            // 
            // lblFormatOptionsPrecision
            // 
            this.lblFormatOptionsPrecision.Location = new System.Drawing.Point(205, 145);
            this.lblFormatOptionsPrecision.Name = "lblFormatOptionsPrecision";
            this.helpProvider.SetShowHelp(this.lblFormatOptionsPrecision, false);
            this.lblFormatOptionsPrecision.Size = new System.Drawing.Size(78, 22);
            this.lblFormatOptionsPrecision.TabIndex = 25;
            this.lblFormatOptionsPrecision.Text = "Точность:";
            this.lblFormatOptionsPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblParamStringID
            // 
            this.lblParamStringID.AutoSize = true;
            this.helpProvider.SetHelpKeyword(this.lblParamStringID, "Индекс параметра (ID)");
            this.lblParamStringID.Location = new System.Drawing.Point(352, 12);
            this.lblParamStringID.Name = "lblParamStringID";
            this.helpProvider.SetShowHelp(this.lblParamStringID, true);
            this.lblParamStringID.Size = new System.Drawing.Size(113, 17);
            this.lblParamStringID.TabIndex = 27;
            this.lblParamStringID.Text = "lblParamStringID";
            // 
            // dfParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.dfParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.dfParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfParamDesc, "Поле ввода имени параметра.");
            this.dfParamDesc.Location = new System.Drawing.Point(170, 66);
            this.dfParamDesc.Multiline = true;
            this.dfParamDesc.Name = "dfParamDesc";
            this.helpProvider.SetShowHelp(this.dfParamDesc, true);
            this.dfParamDesc.Size = new System.Drawing.Size(214, 67);
            this.dfParamDesc.TabIndex = 30;
            this.dfParamDesc.Text = "dfParamDesc";
            this.dfParamDesc.TextChanged += new System.EventHandler(this.dfParamDesc_TextChanged);
            // 
            // lblParamDesc
            // 
            this.helpProvider.SetHelpKeyword(this.lblParamDesc, "");
            this.helpProvider.SetHelpNavigator(this.lblParamDesc, System.Windows.Forms.HelpNavigator.Topic);
            this.lblParamDesc.Location = new System.Drawing.Point(10, 66);
            this.lblParamDesc.Name = "lblParamDesc";
            this.helpProvider.SetShowHelp(this.lblParamDesc, false);
            this.lblParamDesc.Size = new System.Drawing.Size(158, 22);
            this.lblParamDesc.TabIndex = 29;
            this.lblParamDesc.Text = "Описание параметра:";
            // 
            // pbClear2FileValue
            // 
            this.pbClear2FileValue.Location = new System.Drawing.Point(276, 177);
            this.pbClear2FileValue.Name = "pbClear2FileValue";
            this.pbClear2FileValue.Size = new System.Drawing.Size(110, 43);
            this.pbClear2FileValue.TabIndex = 33;
            this.pbClear2FileValue.Text = "По умолчанию";
            this.pbClear2FileValue.UseVisualStyleBackColor = true;
            this.pbClear2FileValue.Click += new System.EventHandler(this.pbClear2FileValue_Click);
            // 
            // dfInitValue
            // 
            this.dfInitValue.Location = new System.Drawing.Point(170, 187);
            this.dfInitValue.Name = "dfInitValue";
            this.dfInitValue.Size = new System.Drawing.Size(98, 22);
            this.dfInitValue.TabIndex = 32;
            this.dfInitValue.Validating += new System.ComponentModel.CancelEventHandler(this.dfInitValue_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 193);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 17);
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
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(394, 262);
            this.Controls.Add(this.pbClear2FileValue);
            this.Controls.Add(this.dfInitValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dfParamDesc);
            this.Controls.Add(this.lblParamDesc);
            this.Controls.Add(this.lblParamStringID);
            this.Controls.Add(this.nudFormatOptionsPrecision);
            this.Controls.Add(this.lblFormatOptionsPrecision);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.dfParamRefName);
            this.Controls.Add(this.tbDummyParamTransfer);
            this.Controls.Add(this.tbDummyParamIn);
            this.Controls.Add(this.dfParamName);
            this.Controls.Add(this.pbParamRefID);
            this.Controls.Add(this.chbTransfer);
            this.Controls.Add(this.gbxVPos);
            this.Controls.Add(this.lblParamName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgParamNewSimple";
            this.helpProvider.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Param specifications";
            this.gbxVPos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsPrecision)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region Activation

        /// <summary>
        /// Recomputes enabled and read-only states from ReadOnly, m_ParamType, the name text and
        /// the chosen source. OK needs a name that is not blank after trimming and, for a Link
        /// parameter, a source ID that is neither empty nor csNotSelected.
        /// </summary>
        protected void ResetButtonsEnabled()
        {
            bool bRef = ( m_ParamType == nmFileParamType.Link);
            bool bOkEnabled =  !ReadOnly  && (dfParamName.Text.Trim().Length > 0)
                                          && (!bRef || ( ((m_sParamRefID != null) && (m_sParamRefID.Length > 0)) && (m_sParamRefID != nmSharedConst.nmParamNameConst.csNotSelected) )  );
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbParamRefID, !ReadOnly && bRef);
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, bOkEnabled);
            //
            dfParamName.ReadOnly = ReadOnly;
            dfParamDesc.ReadOnly = ReadOnly;
            dfInitValue.ReadOnly = ReadOnly;
            cmbVPosRefPoint.Enabled = nudFormatOptionsPrecision.Enabled =  !ReadOnly;
            // The transfer box stays off for output parameters and for a parameter whose ID
            // IdExistsRef reports; with no project it depends only on the type and ReadOnly.
            chbTransfer.Enabled = (m_ParamType != nmFileParamType.Out) && !ReadOnly
                                  && ((m_ProjInfo == null) || !m_ProjInfo.IdExistsRef(ParamInfoFillNew().ID));
            // Reads the picker's state as left by the switch call above, so the source name shows
            // only while the picker is usable.
            dfParamRefName.Visible = pbParamRefID.Enabled;
        }
        /// <summary>
        /// Rebuilds the caption, help topics and visibility for the current m_ParamType and always
        /// returns true. The description guard is held throughout and restored in finally, so
        /// nested calls keep the outer value.
        /// </summary>
        public bool ReInitDialogControls()
        {
            bool bOldValue = _ignore_dfParamDesc_TextChanged;
            _ignore_dfParamDesc_TextChanged = true;
            try
            {
                nmFileParamInfo nmpiCur = ParamInfoFillNew();
                //
                switch(m_ParamType)
                {
                    case  nmFileParamType.Input :    this.Text = nmMUI.nmMUISupport.dlgParamInputCaption;
                                                     chbTransfer.Enabled = !ReadOnly && !m_ProjInfo.IdExistsRef(nmpiCur.ID);
                                                     break;
                    case  nmFileParamType.Link :     this.Text = nmMUI.nmMUISupport.dlgParamTransferCaption;
                                                     chbTransfer.Enabled = !ReadOnly && !m_ProjInfo.IdExistsRef(nmpiCur.ID);
                                                     break;
                    case  nmFileParamType.Out :      this.Text = nmMUI.nmMUISupport.dlgParamOutputCaption;
                                                     // ResetButtonsEnabled, called below, recomputes
                                                     // several of these; it sets the precision box from
                                                     // ReadOnly alone.
                                                     chbTransfer.Enabled = pbParamRefID.Enabled = lblFormatOptionsPrecision.Enabled = nudFormatOptionsPrecision.Enabled = false;
                                                     break;
                }
                //
                if (m_ParamType == nmFileParamType.Input)
                {
                    // Help keywords come from the hidden dummy boxes, so the topic follows the
                    // parameter kind; an Out parameter keeps whatever keywords were set before.
                    SetHelpProviderKeyword(helpProvider.GetHelpKeyword(tbDummyParamIn));
                }
                if (m_ParamType == nmFileParamType.Link)
                {
                    SetHelpProviderKeyword(helpProvider.GetHelpKeyword(tbDummyParamTransfer));
                }
                //
                bool bTransfer = ( m_ParamType == nmFileParamType.Link);
                // Setting Checked raises chbTransfer_CheckedChanged, which returns at once because
                // the type it derives already matches m_ParamType.
                chbTransfer.Checked = bTransfer;
                // The initial-value row is shown only for input parameters.
                dfInitValue.Visible = 
                    pbClear2FileValue.Visible = 
                    label1.Visible
                        = m_ParamType == nmFileParamType.Input;

                ResetButtonsEnabled();
                //
                if (!bTransfer)
                {
                    // Leaving Link drops any chosen source, so ParamRefID and the source box read
                    // as not selected.
                    m_sParamRefID = nmParamNameConst.csNotSelected;
                    dfParamRefName.Text = nmParamNameConst.csNotSelected;
                }
                //
                return true;
            }
            finally
            {
                _ignore_dfParamDesc_TextChanged = bOldValue;
            }
        }
        /// <summary>
        /// Shows the string ID of the parameter's base transfer source, if the project has one, and
        /// sizes the name box to fit. With the designer layout, no ID widens dfParamName to 384 -
        /// 170 = 214 pixels, up to the picker's right edge. With an ID it narrows to
        /// dfParamRefName's 175, leaving room for the label at x 352. Does nothing until both the
        /// project and the current parameter are known.
        /// </summary>
        private void UpdateParamStringID()
        {
            if ((m_ProjInfo == null) || (m_nmfpiCur == null))
                return;
            nmFileParamInfo nmfpiRef = m_ProjInfo.getTransferBaseSource(m_nmfpiCur);
            if (!m_ProjInfo.IsPresentStringID(nmfpiRef.ID))
            {
                lblParamStringID.Text = "";
			    dfParamName.Width = pbParamRefID.Right - dfParamRefName.Left;
            }
            else
            {
                lblParamStringID.Text = m_ProjInfo.GetStringID(m_nmfpiCur);
                dfParamName.Width = dfParamRefName.Width;
            }
        }

        /// <summary>
        /// Copies the dialog's values into nmfpi: name, reference point ID, parameter ID, type and
        /// source ID. Leaves nmfpi untouched while m_nmfpiCur is null, that is, before
        /// ParamsForTransferLinkUpdate, and after that it needs m_nmdfiCur to be set.
        /// </summary>
        protected void ParamInfoFill(nmFileParamInfo nmfpi)
            {
            if (m_nmfpiCur == null)
                    return;
            //
            nmfpi.Name = ParamName;
            nmRefPoint nmrp = m_nmdfiCur.RefPoints.Item(ParamRefPointArrIndex);
            // The top-of-file entry maps to array index -1, which yields no reference point here
            // and so an ID of 0.
            nmfpi.RefPointID =  (nmrp == null) ? 0 : nmrp.ID;
                nmfpi.ID = ParamID;
            nmfpi.Type = ParamType;
            // ParamRefID reads 0 for every type except Link.
            nmfpi.RefID = ParamRefID;
                }

        /// <summary>
        /// Returns a fresh parameter object holding the dialog's current values, so callers can
        /// query the project, for example by ID, without touching m_nmfpiCur.
        /// </summary>
        protected nmFileParamInfo  ParamInfoFillNew()
        {
            nmFileParamInfo nmpiNew = new nmFileParamInfo();
            ParamInfoFill(nmpiNew);
            return nmpiNew;
        }

        /// <summary>
        /// Delegates to the project's name check, passing the form itself as the first argument;
        /// false keeps the dialog open.
        /// </summary>
        protected bool BeforeEndDialogOk(nmFileParamInfo nmfpi)
        {
            //
            // Check parameter name
            //
            if (!m_ProjInfo.CheckNewParamName(this, nmfpi))
            {
                return false;
            }
            return true;
            }

        /// <summary>
        /// Writes the edited values into m_nmfpiCur only for the name check, then restores the
        /// snapshot taken first, so the caller's object is unchanged either way. Any exception from
        /// the check counts as failure and leaves the dialog open; on success, DialogResult OK
        /// closes it.
        /// </summary>
        private void pbOk_Click(object sender, System.EventArgs e)
            {
            nmFileParamInfo nmfpiTmp = nmFileParamInfo.CopyToNew(m_nmfpiCur);
            //
            ParamInfoFill(m_nmfpiCur);
            bool bOk = false;
            try
            {
                bOk = BeforeEndDialogOk(m_nmfpiCur);
            }
            catch(System.Exception )
            {
            }
            nmFileParamInfo.CopyTo(nmfpiTmp, m_nmfpiCur);
            if (bOk)
                DialogResult = DialogResult.OK;
            }

        /// <summary>
        /// Closing comes from the button's DialogResult.Cancel set in the designer.
        /// </summary>
        private void pbCancel_Click(object sender, System.EventArgs e)
		{
		}

        #endregion

        #region TransferParam

        /// <summary>
        /// Switches between Input (unchecked) and Link (checked) after asking subscribers for
        /// permission. Returns early when the derived type equals m_ParamType, which also absorbs
        /// the events raised by programmatic Checked changes.
        /// </summary>
        private void chbTransfer_CheckedChanged(object sender, System.EventArgs e)
        {
            bool bOldValue = _ignore_dfParamDesc_TextChanged;
            _ignore_dfParamDesc_TextChanged = true;
            try
            {
                nmProjInfo.nmFileParamType paramType =
                                            (chbTransfer.Checked)
                                            ? nmProjInfo.nmFileParamType.Link
                                            : nmProjInfo.nmFileParamType.Input;
                if (paramType == m_ParamType)
                    return;
                if (!RaiseCheckBeforeChangeProjSettings(true))
                {
                    // Reverting the box re-enters this handler, which then returns at the equality
                    // check above.
                    chbTransfer.Checked = !chbTransfer.Checked;
                    return;
                }

                // Read before m_ParamType changes, because ParamRefID returns 0 as soon as the
                // type is no longer Link.
                uint oldRefID = ParamRefID;
                m_ParamType = paramType;
                // ParamRefID reads 0 for any non-Link type, so this runs on each switch to Input.
                // If the name still equals the old source's name or is blank, it is replaced by
                // this parameter's own file name; if that is blank too, the old source's name is
                // used.
                if (m_ParamType == nmFileParamType.Input && ParamRefID == 0)
                {
                    nmFileParamInfo nmpiTmp = ParamInfoFillNew();

                    string sOldParName = m_ProjInfo.IdToFileParamName(oldRefID);
                    string sNewParName = m_ProjInfo.IdToFileParamName(nmpiTmp.ID);
                    if (sOldParName == dfParamName.Text || string.IsNullOrWhiteSpace(dfParamName.Text))
                        dfParamName.Text = sNewParName;
                    if (string.IsNullOrWhiteSpace(dfParamName.Text))
                        dfParamName.Text = sOldParName;
                }
                UpdateParamStringID();
                    // ReInitDialogControls also clears the stored source when the new type is
                    // Input.
                    ReInitDialogControls();
                }
            finally
            {
                _ignore_dfParamDesc_TextChanged = bOldValue;
            }
            }

        /// <summary>
        /// Keeps OK's enabled state in step with whether the name is blank.
        /// </summary>
        private void dfParamName_TextChanged(object sender, System.EventArgs e)
            {
            ResetButtonsEnabled();
            }

        /// <summary>
        /// Opens the source selector and applies its result: ID 0 returns the parameter to Input
        /// with no source, and any other ID makes it a Link to that parameter.
        /// </summary>
        private void pbParamRefID_Click(object sender, System.EventArgs e)
            {
            bool bOldValue = _ignore_dfParamDesc_TextChanged;
            _ignore_dfParamDesc_TextChanged = true;
            try
            {
                // For IronPython models, the model's own ID and the sources already used by other
                // Link parameters of this file are excluded, so one source cannot be linked twice
                // from the same file.
                var excludeParams = new HashSet<uint>();
                if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                {
                    excludeParams.Add(m_nmmiCur.ID);
                }

                if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                {
                    foreach (nmFileParamInfo nmfpi in m_nmdfiCur.Params)
                    {
                        if (nmfpi.Type == nmFileParamType.Link && m_nmfpiCur.ID != nmfpi.ID)
                            excludeParams.Add(nmfpi.RefID);
                    }
                }
                //
                using (dlgParamTransferSelect dlgPTS = new dlgParamTransferSelect(m_ProjInfo, m_nmmiCur, m_nmdfiCur, m_nmfpiCur,
                    m_imgListMain, m_sParamRefID.Equals(nmParamNameConst.csNotSelected) ? 0 : Convert.ToUInt32(m_sParamRefID, 10), true, false, excludeParams,  true, false))
                {
                    // The current source is passed as 0 when none is chosen; otherwise
                    // Convert.ToUInt32 parses the stored decimal text. Cancelling the selector
                    // leaves everything as it was.
                    if (DialogResult.OK != dlgPTS.ShowDialog(this))
                        return;
                    uint prevRefID = dlgPTS.RefID;
                    //
                    var bNotLink = (prevRefID == 0);
                    m_sParamRefID = (bNotLink) ? nmParamNameConst.csNotSelected : prevRefID.ToString();
                    dfParamRefName.Text = (bNotLink) ? nmParamNameConst.csNotSelected : m_ProjInfo.IdToFileParamName(prevRefID);
                    m_ParamType = (bNotLink) ? nmFileParamType.Input : nmFileParamType.Link;
                    //
                    UpdateParamStringID();
                    // Only a Link result refreshes the button states here.
                    if (!bNotLink)
                        ResetButtonsEnabled();
                    // A blank name is filled from the source box.
                    if (string.IsNullOrEmpty(dfParamName.Text))
                    {
                        dfParamName.Text = dfParamRefName.Text;
                    }
                }
            }
            finally
            {
                _ignore_dfParamDesc_TextChanged = bOldValue;
            }
            }
        #endregion

        #region Interface

        public string ParamName
            {
                get {return dfParamName.Text;}
                set {dfParamName.Text = value;}
            }
        /// <summary>
        /// Cached description. dfParamDesc_TextChanged keeps it in step with user edits, except
        /// while _ignore_dfParamDesc_TextChanged is set.
        /// </summary>
        private string _paramDesc = "";
        public string ParamDesc
        {
            get { return _paramDesc; }
            // The field is assigned before the text box, so the TextChanged event this raises
            // copies back the same value.
            set { dfParamDesc.Text = _paramDesc = value; }
        }
        /// <summary>
        /// Maps between combo positions and the file's reference-point array. Position 0 is the
        /// top-of-file entry, so position 3 is array index 2, and -1 means top of file. The setter
        /// freezes the SelectedIndexChanged handler so no line recalculation runs, then records the
        /// value as the current index. ParamRefPointsUpdate must have filled the combo first, or an
        /// out-of-range SelectedIndex throws.
        /// </summary>
        public int ParamRefPointArrIndex
        {
            get { return cmbVPosRefPoint.SelectedIndex -1; }
            set
            {
                bool bOld = m_bFreezeEvents;
                m_bFreezeEvents = true;
                try
                {
                    cmbVPosRefPoint.SelectedIndex = value + 1;
                    m_iRefPointIndexOld = value;
                }
                finally
                {
                    m_bFreezeEvents = bOld;
                }
            }
        }
        public nmProjInfo.nmFileParamType ParamType
        {
            get { return m_ParamType; }
            set { m_ParamType = value; }
        }
        public uint ParamID
        {
            get { return m_ParamID; }
            // Setting the ID also refreshes the string-ID label and the name-box width.
            set { m_ParamID = value; UpdateParamStringID(); }
        }
        /// <summary>
        /// Holds the source ID as decimal text, or csNotSelected when there is none.
        /// </summary>
        protected string m_sParamRefID = "";
        public uint ParamRefID      // 0 if not referenced to another parameter
        {
            get
            {
                if (nmFileParamType.Link != m_ParamType)
                    return 0;
                string strValue = m_sParamRefID;
                return (nmParamNameConst.csNotSelected == strValue) ? 0 : Convert.ToUInt32(strValue);
            }
            set
            {
                // 0 clears the source; any other value is looked up by name in the project, so
                // m_ProjInfo must be set.
                var isNotLink = (value == 0);
                m_sParamRefID = (isNotLink) ? nmSharedConst.nmParamNameConst.csNotSelected : value.ToString();
                dfParamRefName.Text = (isNotLink) ? nmSharedConst.nmParamNameConst.csNotSelected : m_ProjInfo.IdToFileParamName(value);
            }
        }
        //
        public void ParamRefPointsUpdate(nmRefPointCln nmrpCln)
        {
            // Rebuilds the combo from scratch. The top-of-file entry always takes position 0,
            // which is why ParamRefPointArrIndex offsets by one.
            cmbVPosRefPoint.Items.Clear();
            cmbVPosRefPoint.Items.Add(nmRefPointConst.csRefPointTopOfFile); 
            foreach (nmRefPoint nmrp in nmrpCln)
                {
                    cmbVPosRefPoint.Items.Add(nmrp);
                    }
        }
		#endregion

        #region User methods

        /// <summary>
        /// Stores the model, data file, parameter, image list and text viewer that the other
        /// methods read. Call it before ReInitDialogControls, the value and transfer code, or OK.
        /// </summary>
        public void ParamsForTransferLinkUpdate(nmModelInfo nmmiCur, nmDataFileInfo nmdfiCur, nmFileParamInfo nmfpiCur, ImageList imgListMain, nmTextViewer rtbRichTextBox)
        {
            m_nmmiCur = nmmiCur;
            m_nmdfiCur = nmdfiCur;   
            m_nmfpiCur = nmfpiCur;
            m_imgListMain = imgListMain;
            m_RichTextBox = rtbRichTextBox;
        }

        protected void RecalcParamOnRefPointChanged(int iRefPointIndexNew)
        {
            if (iRefPointIndexNew == m_iRefPointIndexOld)
                return;
            nmFileParamInfo nmpiTmp = nmFileParamInfo.CopyToNew(m_nmfpiCur);
            //
            int iOldYIndex = -1;
            int iNewYIndex = -1;
            //
            nmFileParamInfo nmfpiParamNameFields = new nmFileParamInfo();
            ParamInfoFill(nmfpiParamNameFields);
            //
            if (m_iRefPointIndexOld >= 0)
            {
                var nmrpElPos = nmRichEditHelper.RefPointPosGet(m_RichTextBox, m_iRefPointIndexOld, m_nmdfiCur.RefPoints.Item(m_iRefPointIndexOld));
                Point m_prpP = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmrpElPos.iStart);
                iOldYIndex = m_prpP.Y;
            }
            if (iRefPointIndexNew >= 0)
            {
        		var nmrpElPos = nmProjInfo.nmRichEditHelper.RefPointPosGet(m_RichTextBox, iRefPointIndexNew, m_nmdfiCur.RefPoints.Item(iRefPointIndexNew));
                Point pP = nmProjInfo.nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmrpElPos.iStart);
                iNewYIndex = pP.Y;
            }
            //
            // Set  new position
            //
            int iPosNew = nmfpiParamNameFields.LineNumber + iOldYIndex - iNewYIndex;
            nmfpiParamNameFields.LineNumber = iPosNew;
        }
        #endregion

        #region Events
        #region Events: Private
        /// <summary>
        /// Ignored while the index is being set through ParamRefPointArrIndex. Otherwise it
        /// recalculates, then records the new array index as the old one for the next change.
        /// </summary>
        private void cmbVPosRefPoint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_bFreezeEvents)
                return;
            RecalcParamOnRefPointChanged(cmbVPosRefPoint.SelectedIndex - 1);
            m_iRefPointIndexOld = cmbVPosRefPoint.SelectedIndex - 1;
        }

        /// <summary>
        /// Points F1 help on the main controls at one topic keyword.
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

        #region Check before change proj settings
        public event nmProjInfoEventHandler_CheckBeforeChangeProjSettings CheckBeforeChangeProjSettings;
        /// <summary>
        /// With no subscribers the change is allowed; with several, the multicast delegate returns
        /// the last handler's result.
        /// </summary>
        protected virtual bool RaiseCheckBeforeChangeProjSettings(bool bCritical)
        {
            if (CheckBeforeChangeProjSettings != null)
                return CheckBeforeChangeProjSettings(this, bCritical);
            //
            return true;
        }
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// The getter truncates the decimal value to int, and the setter assigns through Text
        /// rather than Value. The designer range is 0 to 1000.
        /// </summary>
        public int ParamTypeFormatPrecision
        {
            get { return (int)nudFormatOptionsPrecision.Value; }
            set { int val1 = (int)value;
                string str1 = val1.ToString();
                nudFormatOptionsPrecision.Text = str1; }
        }

        /// <summary>
        /// Skipped while the guard is set, so programmatic changes do not overwrite the cached
        /// description.
        /// </summary>
        private void dfParamDesc_TextChanged(object sender, System.EventArgs e)
        {
            if (_ignore_dfParamDesc_TextChanged)
                return;
            _paramDesc = dfParamDesc.Text;
        }

        #region Init value
        /// <summary>
        /// Text of the initial value; null or empty means ViewInitValue derives a default again.
        /// </summary>
        private string _initValue;
        /// <summary>
        /// Set around programmatic updates in ReInitDialogControls, chbTransfer_CheckedChanged and
        /// pbParamRefID_Click.
        /// </summary>
        private bool _ignore_dfParamDesc_TextChanged;

        /// <summary>
        /// The getter returns a boxed double when the stored text parses under the current culture,
        /// and null otherwise. The setter keeps the text form of a double or a string and stores
        /// null for any other value. It then refreshes the text box, which needs the context from
        /// ParamsForTransferLinkUpdate.
        /// </summary>
        public object InitValue // double, float or null
        {
            get
            {
                double val1;
                return (double.TryParse(_initValue, out val1))
                           ? ((object) val1)
                           : null;
            }
            set
            {
                _initValue = value == null || !(value is double || value is string)
                                 ? null
                                 : value.ToString();
                ViewInitValue();
            }
        }

        /// <summary>
        /// Finds a default value for Connection API models in the data file template. The template
        /// is split into non-empty lines, and each line is split at '=' with empty pieces dropped.
        /// When the first piece plus '=' equals the reference point's name, the second piece is
        /// returned: for a reference named speed= and a line speed=12.5, the result is 12.5. A
        /// missing reference point or no matching line gives an empty string.
        /// </summary>
        private string GetConnectionAPIDefValue()
        {
            nmRefPoint curRef = m_nmdfiCur.RefPoints.Item(m_nmfpiCur.RefPointID);
            if (curRef == null) return "";

            String[] lines = m_nmdfiCur.FileTempate.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            List<String> users = new List<String>();

            foreach (var t in lines)
            {
                String[] sections = t.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                if (sections.Length >= 2)
                {
                    string r = sections[0] + "=";

                    if (String.Compare(curRef.Name, r) == 0)
                    {
                        return sections[1];
                    }
                }
            }
            return "";
        }

        private bool _viewInitValue;

        /// <summary>
        /// When no value is stored, derives one by model type: "0" for Python and IronPython, the
        /// template lookup for Connection API models, and otherwise the text selected in the
        /// viewer. The parameter trims it, the box shows it, and the trimmed box text is stored. A
        /// stored value is shown as is. _viewInitValue is held so the Validating handler ignores
        /// these changes.
        /// </summary>
        private void ViewInitValue()
        {
            _viewInitValue = true;
            try
            {
                if (string.IsNullOrEmpty(_initValue))
                {
                    string selText = "";
                    if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.PYTHONModel
                        || m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                    {
                        selText = "0";
                    }
                    else if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel ||
                        iosoCAPIModelLibrary.IsCAPIModel(m_nmmiCur.ModelTypeGuid))
                    {
                        selText = GetConnectionAPIDefValue();
                    }
                    else
                    {
                        selText = m_RichTextBox.SelectedText;
                    }
                    m_nmfpiCur.TrimFieldGetValue(ref selText);
                    dfInitValue.Text = selText;
                    _initValue = dfInitValue.Text.Trim();
                }
                else if (string.IsNullOrEmpty(_initValue))
                {
                    return;
                }
                else
                {
                    dfInitValue.Text = _initValue;
                }
            }
            finally
            {
                _viewInitValue = false;
            }
        }

        /// <summary>
        /// Empties the stored text so that ViewInitValue shows the derived default.
        /// </summary>
        private void ClearInitValue()
        {
            _initValue = "";
            ViewInitValue();
        }

        /// <summary>
        /// Runs when focus leaves the box. Text that does not parse as a double, including an empty
        /// box, cancels the focus change and shows an error. Valid text clears the error and is
        /// stored trimmed.
        /// </summary>
        private void dfInitValue_Validating(object sender, CancelEventArgs e)
        {
            if (_viewInitValue)
                return;
            //
            double val1;
            if (!double.TryParse(dfInitValue.Text, out val1))
            {
                e.Cancel = true;
                errorProvider1.SetError(dfInitValue, "Введите вещественное число");
                return;
            }
            //
            errorProvider1.SetError(dfInitValue, "");
            _initValue = dfInitValue.Text.Trim();
        }

        /// <summary>
        /// Discards the typed value and shows the derived default.
        /// </summary>
        private void pbClear2FileValue_Click(object sender, EventArgs e)
        {
            ClearInitValue();
        }
        #endregion
    }
}
