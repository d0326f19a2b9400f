/*
 * Edits one output parameter of a data file, or several at once when Multi is set, and marks its
 * position in a shared text viewer. The caller constructs the dialog, hands over the model, file,
 * parameter and viewer through ParamsForTransferLinkUpdate, fills the reference points with
 * ParamRefPointsUpdate, and sets the Param* properties; on Load the parameter is selected and
 * coloured in the viewer. Every control change goes through ReInitDialogControls or
 * OnNumericUpDownValueChanged, which rebuild a temporary nmFileParamInfo from the controls through
 * ParamInfoFill and reselect its text, rolling numeric edits back on failure. Numeric controls
 * show 1-based positions while the properties expose 0-based ones. On OK the values are validated
 * against the current parameter, whose original contents are restored afterwards, so the caller
 * reads the results from the dialog's properties.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using nmSharedConst;
using nmProjInfo;
using nmShared;
using nmTextView;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgParam.
	/// </summary>
	public class dlgOutParamNew : nmWinControls.nmForm,
        IStandardModelParamPropsDlg, IStandardModelParamPropsDlgBase, IStandardModelParamPropsDlgVerticalPosition, IStandardModelParamPropsDlgHorisontalPosition
	{
		#region Переменные и контролы диалога
		#region Кнопки
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		#endregion
        private System.Windows.Forms.Label lblParamName;
        private System.Windows.Forms.TextBox dfParamName;
        private System.Windows.Forms.GroupBox gbxVPos;
        private System.Windows.Forms.Label lblVPosRefPoint;
        private System.Windows.Forms.ComboBox cmbVPosRefPoint;
        private System.Windows.Forms.Label lblVPosLineNumber;
		private System.Windows.Forms.GroupBox gbxHPos;
        /// <summary>
        /// Shows separator captions; the separator string itself lives in m_SeparatorOther, so the
        /// "Other" caption can stand for any custom string.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbHPosSeparator;
        private System.Windows.Forms.Label lblHPosSeparator;
        private System.Windows.Forms.Label lblHPosStartCol;
        private RadioButton rbHPosFree;
        private RadioButton rbHPosFixed;
        private System.Windows.Forms.Label lblHPosFieldNumber;
        private NumericUpDown nudHPosLineNumber;
        private NumericUpDown nudHPosStartCol;
        private System.Windows.Forms.NumericUpDown nudVPosLineNumber;
        private NumericUpDown nudFormatOptionsLength;
        private System.Windows.Forms.Label lblFormatOptionsLength;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;
		#endregion
        private System.Windows.Forms.CheckBox cbxTrimField;
        private System.Windows.Forms.Label lblParamStringID;
        private System.Windows.Forms.TextBox dfParamDesc;
        private System.Windows.Forms.Label lblParamDesc;
        /// <summary>
        /// Visible only in Multi mode; its SelectedIndex is cast straight to ParamsAutoselectModes,
        /// so the item order added in InitTextValuesnmProjSettingsdlgOutParamNew must follow that
        /// enum.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbParamsAutoselect;
        private System.Windows.Forms.Label lblParamsAutoselect;
        /// <summary>
        /// Delimiter for auto-selection in Multi mode; its chosen string is kept in
        /// _paramsAutoselectDelimiterOther.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbParamsAuthoselectDelimiter;
        private System.Windows.Forms.Label lblParamsAuthoselectDelimiter;
        /// <summary>
        /// Clears the stored initial value so that ViewInitValue reloads it from the text selected
        /// in the viewer.
        /// </summary>
        private System.Windows.Forms.Button pbClear2FileValue;
        /// <summary>
        /// Holds the initial value; dfInitValue_Validating copies it into _initValue only when it
        /// passes the number check.
        /// </summary>
        private System.Windows.Forms.TextBox dfInitValue;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Shows the number-format error next to dfInitValue while validation keeps focus there.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Paired with rbNumberType; ParamTypeFormat reads string type from this button and treats
        /// every other state as a number.
        /// </summary>
        private System.Windows.Forms.RadioButton rbStringType;
        private System.Windows.Forms.RadioButton rbNumberType;

        /// <summary>
        /// Set only at the end of Init, so the selection-change events raised while controls are
        /// built and filled return early.
        /// </summary>
        private bool _inited;
        /// <summary>
        /// Set by the three-argument constructor after Init has run; true hides position editing
        /// and skips selection and validation of a single text position.
        /// </summary>
        private bool Multi;
        /// <summary>
        /// When true, the OK button and the editing controls are disabled by ResetButtonsEnabled
        /// and ReInitDialogControls.
        /// </summary>
        private bool ReadOnly;
        /// <summary>
        /// Viewer holding the data file's text; used to read, select and colour the parameter's
        /// position.
        /// </summary>
        protected nmTextViewer m_RichTextBox;
        protected nmFileParamType m_ParamType;
        protected nmModelInfo m_nmmiCur;
        protected nmDataFileInfo m_nmdfiCur;
        protected nmFileParamInfo m_nmfpiCur;
        /// <summary>
        /// May be null; IsDataSourceLinkedParam then falls back to nmProjInfoCls.ActiveProject and
        /// UpdateParamStringID shows no ID, but BeforeEndDialogOk uses it directly in single mode.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        protected ImageList m_imgListMain;
        /// <summary>
        /// False until InitAfterLoad, so no selection is attempted before the dialog is shown;
        /// SelectParamInternal also clears it while running to block re-entry.
        /// </summary>
        protected bool m_bSelectParamEnabled;
        /// <summary>
        /// Raised by the ParamRefPointArrIndex setter so the programmatic combo change does not run
        /// the reference-point recalculation.
        /// </summary>
        protected bool m_bFreezeEvents;
        /// <summary>
        /// Zero means the parameter has no ID yet, in which case it is never treated as linked to a
        /// data source.
        /// </summary>
        protected uint m_ParamID;
        /// <summary>
        /// Cleared by the separator setters so that selecting a caption in code neither opens
        /// dlgSeparatorOther nor reselects the parameter.
        /// </summary>
        protected bool m_bSelectedIndexChangedEventHandlerEnabled = true;
        /// <summary>
        /// Reference-point index the line number currently refers to; -1 stands for the top of the
        /// file, matching combo index 0.
        /// </summary>
        protected int m_iRefPointIndexOld = -1;
        /// <summary>
        /// Re-entry guard: restoring a numeric value inside OnNumericUpDownValueChanged raises
        /// ValueChanged again.
        /// </summary>
        private bool m_bOnNumericUpDownValueChangedCalled;
        /// <summary>
        /// True while ViewInitValue writes into dfInitValue, so dfInitValue_Validating does not
        /// check or store that text.
        /// </summary>
        private bool _viewInitValue;

        /// <summary>
        /// Receives the four numeric controls in Init and displays the per-control error when a
        /// value cannot be applied.
        /// </summary>
        nmShared.nmNumericUpDownPatchList m_nudPatchList = new nmShared.nmNumericUpDownPatchList();

        /// <summary>
        /// Shared by all constructors; InitializeComponent must come first because every later step
        /// touches the controls it creates.
        /// </summary>
        private void Init()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            InitTextValuesnmProjSettingsdlgOutParamNew();
            // Replaces the designer's help strings and keywords with the localized ones for the
            // current language.
            InitHelpTextValuesnmProjSettingsdlgOutParamNew();
            //
            lblParamStringID.Text = "";
            dfParamDesc.Text = "";
            dfInitValue.Text = "";
            //
            m_nudPatchList.Append(nudFormatOptionsLength);
            m_nudPatchList.Append(nudHPosLineNumber);
            m_nudPatchList.Append(nudHPosStartCol);
            m_nudPatchList.Append(nudVPosLineNumber);
            //
            _inited = true;
        }

        /// <summary>
        /// Builds the controls only; the project, read-only and multi flags stay at their defaults.
        /// </summary>
        public dlgOutParamNew()
		{
            Init();
		}

        /// <summary>
        /// The project is used for name checks on OK and for looking up the parameter by its ID.
        /// </summary>
        public dlgOutParamNew(nmProjInfoCls nmpiProjInfo)
            : this()
        {
            m_ProjInfo = nmpiProjInfo;
        }

        /// <summary>
        /// The flags are stored after Init, so the layout reflects them once ReInitDialogControls
        /// next runs, for example when ParamType is set.
        /// </summary>
        public dlgOutParamNew(nmProjInfoCls projInfo, bool readOnly, bool isMultiselected)
            : this(projInfo)
        {
            ReadOnly = readOnly;
            Multi = isMultiselected;
        }

        /// <summary>
        /// Overrides the help set in InitializeComponent; the help file location comes from the
        /// current language settings.
        /// </summary>
        private void InitHelpTextValuesnmProjSettingsdlgOutParamNew()
        {
            this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            this.helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.dfParamName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.dfParamName, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.dfParamName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.cmbVPosRefPoint, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.cmbVPosRefPoint, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.cmbVPosRefPoint, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.cmbHPosSeparator, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.cmbHPosSeparator, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.cmbHPosSeparator, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.rbHPosFree, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.rbHPosFree, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.rbHPosFree, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.rbHPosFixed, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.rbHPosFixed, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.rbHPosFixed, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.nudHPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.nudHPosLineNumber, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.nudHPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.nudHPosStartCol, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.nudHPosStartCol, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.nudHPosStartCol, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.nudVPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.nudVPosLineNumber, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.nudVPosLineNumber, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.nudFormatOptionsLength, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.nudFormatOptionsLength, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.nudFormatOptionsLength, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpKeyword);
            // The ID label gets a fixed tooltip; its text is filled later by UpdateParamStringID.
            toolTip.SetToolTip(this.lblParamStringID, "Индекс параметра (ID)");
        }

        /// <summary>
        /// Replaces the designer captions with localized strings, fills the auto-select combo and
        /// both separator combos, and runs before _inited is set.
        /// </summary>
        private void InitTextValuesnmProjSettingsdlgOutParamNew()
		{
			// 
			// pbCancel
			//
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Button_pbCancel_Text;
			//
			// pbOk
			//
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Button_pbOk_Text;
			//
			// gbxVPos
			//
            this.gbxVPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_GroupBox_gbxVPos_Text;
			//
			// lblVPosRefPoint
			//
            this.lblVPosRefPoint.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblVPosRefPoint_Text;
			//
			// lblVPosLineNumber
			//
            this.lblVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblVPosLineNumber_Text;
			//
			// gbxHPos
			//
            this.gbxHPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_GroupBox_gbxHPos_Text;
			//
			// lblHPosSeparator
			//
            this.lblHPosSeparator.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblHPosSeparator_Text;
			//
			// lblHPosStartCol
			//
            this.lblHPosStartCol.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblHPosStartCol_Text;
			//
			// rbHPosFree
			//
            this.rbHPosFree.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_Text;
			//
			// rbHPosFixed
			//
            this.rbHPosFixed.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_Text;
			//
			// lblHPosFieldNumber
			//
            this.lblHPosFieldNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblHPosFieldNumber_Text;

            // NumericUpDown captions are assigned through Text, which the control parses as a
            // value.
            this.nudHPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_Text;
            this.nudHPosStartCol.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_Text;
            this.nudVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_Text;
            this.nudFormatOptionsLength.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_Text;

            this.lblFormatOptionsLength.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblFormatOptionsLength_Text;

            // Several captions are taken from the keys of the input-parameter dialog's resources.
            cbxTrimField.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblTrimField_Text;
            lblParamDesc.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamDesc_Text;
            lblParamsAutoselect.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamsAutoselect_Text;
            this.cmbParamsAutoselect.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item1,
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item2,
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item3,
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item4});
            // Selecting the first mode raises SelectedIndexChanged, but ReInitDialogControls
            // returns at once because _inited is still false.
            this.cmbParamsAutoselect.SelectedItem = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item1;
            pbClear2FileValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_pbClear2FileValue_Text;
            //
            SeparatorComboInit();
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip and the error provider.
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

        #region Windows Form Designer generated code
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbStringType = new System.Windows.Forms.RadioButton();
            this.rbNumberType = new System.Windows.Forms.RadioButton();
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
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Auto/Output_parameter/Setting_output_parameter.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(313, 538);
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
            this.pbOk.Location = new System.Drawing.Point(217, 538);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 28);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lblParamName
            // 
            this.lblParamName.Location = new System.Drawing.Point(10, 65);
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
            this.dfParamName.Location = new System.Drawing.Point(185, 65);
            this.dfParamName.Name = "dfParamName";
            this.helpProvider.SetShowHelp(this.dfParamName, true);
            this.dfParamName.Size = new System.Drawing.Size(171, 22);
            this.dfParamName.TabIndex = 5;
            this.dfParamName.Text = "dfParamName";
            this.dfParamName.TextChanged += new System.EventHandler(this.dfParamName_TextChanged);
            // 
            // gbxVPos
            // 
            this.gbxVPos.Controls.Add(nudVPosLineNumber);
            this.gbxVPos.Controls.Add(lblVPosLineNumber);
            this.gbxVPos.Controls.Add(cmbVPosRefPoint);
            this.gbxVPos.Controls.Add(lblVPosRefPoint);
            this.helpProvider.SetHelpKeyword(this.gbxVPos, "");
            this.helpProvider.SetHelpString(this.gbxVPos, "");
            this.gbxVPos.Location = new System.Drawing.Point(13, 242);
            this.gbxVPos.Name = "gbxVPos";
            this.helpProvider.SetShowHelp(this.gbxVPos, false);
            this.gbxVPos.Size = new System.Drawing.Size(390, 92);
            this.gbxVPos.TabIndex = 6;
            this.gbxVPos.TabStop = false;
            this.gbxVPos.Text = "Вертикальное позиция";
            // 
            // nudVPosLineNumber
            // 
            this.helpProvider.SetHelpString(this.nudVPosLineNumber, "Номер строки считывания значения параметра относительно начала файла или выбранно" +
        "й ссылочной строки.");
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
            this.helpProvider.SetHelpString(this.cmbVPosRefPoint, "Выбор ссылочной строки, относительно которой будет определена строка считывания з" +
        "начения параметра.");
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
            this.gbxHPos.Location = new System.Drawing.Point(13, 343);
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
            this.helpProvider.SetHelpString(this.rbHPosFixed, "Определение позиций записи значения параметра указанием номера поля, окруженного " +
        "разделителями, в которое записывается значение параметра.");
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
            this.helpProvider.SetHelpString(this.rbHPosFree, "Определение позиций считывания значения параметра относительно начала выбранной с" +
        "троки файла.");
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
            this.dfParamDesc.Location = new System.Drawing.Point(185, 93);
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
            this.lblParamDesc.Location = new System.Drawing.Point(10, 93);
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
            this.helpProvider.SetHelpString(this.cmbParamsAutoselect, "Выбор ссылочной строки, относительно которой будет определена строка записи знач" +
        "ения параметра.");
            this.cmbParamsAutoselect.Location = new System.Drawing.Point(185, 63);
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
            this.lblParamsAutoselect.Location = new System.Drawing.Point(10, 65);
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
            this.cmbParamsAuthoselectDelimiter.Location = new System.Drawing.Point(185, 115);
            this.cmbParamsAuthoselectDelimiter.Name = "cmbParamsAuthoselectDelimiter";
            this.helpProvider.SetShowHelp(this.cmbParamsAuthoselectDelimiter, true);
            this.cmbParamsAuthoselectDelimiter.Size = new System.Drawing.Size(106, 24);
            this.cmbParamsAuthoselectDelimiter.TabIndex = 28;
            this.cmbParamsAuthoselectDelimiter.SelectedIndexChanged += new System.EventHandler(this.cmbDelimiters_SelectedIndexChanged);
            // 
            // lblParamsAuthoselectDelimiter
            // 
            this.lblParamsAuthoselectDelimiter.Location = new System.Drawing.Point(10, 115);
            this.lblParamsAuthoselectDelimiter.Name = "lblParamsAuthoselectDelimiter";
            this.helpProvider.SetShowHelp(this.lblParamsAuthoselectDelimiter, false);
            this.lblParamsAuthoselectDelimiter.Size = new System.Drawing.Size(112, 23);
            this.lblParamsAuthoselectDelimiter.TabIndex = 27;
            this.lblParamsAuthoselectDelimiter.Text = "Разделитель:";
            this.lblParamsAuthoselectDelimiter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbStringType);
            this.groupBox1.Controls.Add(this.rbNumberType);
            this.helpProvider.SetHelpKeyword(this.groupBox1, "");
            this.helpProvider.SetHelpString(this.groupBox1, "");
            this.groupBox1.Location = new System.Drawing.Point(13, 4);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, false);
            this.groupBox1.Size = new System.Drawing.Size(390, 53);
            this.groupBox1.TabIndex = 33;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Тип данных";
            // 
            // rbStringType
            // 
            this.rbStringType.AutoSize = true;
            this.rbStringType.Location = new System.Drawing.Point(155, 21);
            this.rbStringType.Name = "rbStringType";
            this.rbStringType.Size = new System.Drawing.Size(76, 21);
            this.rbStringType.TabIndex = 34;
            this.rbStringType.Text = "Строка";
            this.rbStringType.UseVisualStyleBackColor = true;
            // 
            // rbNumberType
            // 
            this.rbNumberType.AutoSize = true;
            this.rbNumberType.Checked = true;
            this.rbNumberType.Location = new System.Drawing.Point(17, 21);
            this.rbNumberType.Name = "rbNumberType";
            this.rbNumberType.Size = new System.Drawing.Size(70, 21);
            this.rbNumberType.TabIndex = 33;
            this.rbNumberType.TabStop = true;
            this.rbNumberType.Text = "Число";
            this.rbNumberType.UseVisualStyleBackColor = true;
            // 
            // lblParamStringID
            // 
            this.lblParamStringID.AutoSize = true;
            this.lblParamStringID.Location = new System.Drawing.Point(362, 68);
            this.lblParamStringID.Name = "lblParamStringID";
            this.lblParamStringID.Size = new System.Drawing.Size(113, 17);
            this.lblParamStringID.TabIndex = 21;
            this.lblParamStringID.Text = "lblParamStringID";
            // 
            // pbClear2FileValue
            // 
            this.pbClear2FileValue.Location = new System.Drawing.Point(291, 195);
            this.pbClear2FileValue.Name = "pbClear2FileValue";
            this.pbClear2FileValue.Size = new System.Drawing.Size(110, 43);
            this.pbClear2FileValue.TabIndex = 31;
            this.pbClear2FileValue.Text = "Загрузить\r\nиз файла";
            this.pbClear2FileValue.UseVisualStyleBackColor = true;
            this.pbClear2FileValue.Click += new System.EventHandler(this.pbClear2FileValue_Click);
            // 
            // dfInitValue
            // 
            this.dfInitValue.Location = new System.Drawing.Point(187, 208);
            this.dfInitValue.Name = "dfInitValue";
            this.dfInitValue.Size = new System.Drawing.Size(98, 22);
            this.dfInitValue.TabIndex = 30;
            this.dfInitValue.Validating += new System.ComponentModel.CancelEventHandler(this.dfInitValue_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 211);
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
            this.ClientSize = new System.Drawing.Size(413, 578);
            this.Controls.Add(this.groupBox1);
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
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        /////////////////////////////////////////////////////////////////////////
		#region Публичные свойства
        /// <remarks>
        /// Позволяет определить тип автопоиска параметров при создании параметров
        /// </remarks>
        public ParamsAutoselectModes ParamsAutoselectMode
        {
            // Returns -1 cast to the enum when nothing is selected.
            get
            {
                return (ParamsAutoselectModes)cmbParamsAutoselect.SelectedIndex;
            }
        }

        /// <summary>
        /// Actual delimiter for auto-selection; it is what the getter returns for "Other" or for no
        /// selection.
        /// </summary>
        private string _paramsAutoselectDelimiterOther = nmSeparatorConst.csSeparatorDefault;

        /// <remarks>
        /// Позволяет определить разделитель параметров при создании параметров
        /// </remarks>
		public string ParamsAutoselectDelimiter
		{
			// Maps the selected caption back to a separator string; for example a tab caption
			// yields the tab character through nmSeparator.FromCaption.
			get
			{
                if (cmbParamsAuthoselectDelimiter.SelectedIndex < 0)
                {
                    return _paramsAutoselectDelimiterOther;
                }

                string sCaption = cmbParamsAuthoselectDelimiter.SelectedItem.ToString();
                if (sCaption == nmSeparatorConst.csSeparatorCaptionOther)
                {
                    return _paramsAutoselectDelimiterOther;
                }

                return nmShared.nmSeparator.FromCaption(sCaption);
			}
			// Stores the string first and then selects its caption with the change handler
			// switched off; the previous handler state is restored in finally so nested setters
			// keep it.
			set
			{
                bool iOldState2 = m_bSelectedIndexChangedEventHandlerEnabled;
                m_bSelectedIndexChangedEventHandlerEnabled = false;
                try
                {
                    _paramsAutoselectDelimiterOther = value;
                    cmbParamsAuthoselectDelimiter.SelectedItem = nmShared.nmSeparator.ToCaption(value);
                }
                finally
                {
                    m_bSelectedIndexChangedEventHandlerEnabled = iOldState2;
                }
			}
		}
		#endregion
		/////////////////////////////////////////////////////////////////////////

		#region Internal Функции

        #region Функции реализующие инициализацию диалога
        /// <summary>
        /// Функция определяет активность кнопок OK в зависимости от значения поля ввода имени модели
        /// </summary>
        protected void ResetButtonsEnabled()
        {
            // OK is enabled only when the dialog is editable and the name is not blank, so a name
            // of "  " disables it.
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, !ReadOnly && dfParamName.Text.Trim().Length > 0);

            // A parameter whose stored copy has a data source cannot have its position edited or
            // its value reloaded from the file.
            bool bIsDataSourceLinkedParam = IsDataSourceLinkedParam();

            gbxVPos.Enabled = !bIsDataSourceLinkedParam;
            gbxHPos.Enabled = !bIsDataSourceLinkedParam;
            pbClear2FileValue.Enabled = !bIsDataSourceLinkedParam;
            //
            dfParamName.ReadOnly = dfParamDesc.ReadOnly = ReadOnly;
            //
            ComboBox cmb1 = cmbVPosRefPoint;
            // The reference-point combo and line number depend only on ReadOnly here; Multi
            // disables the line number further down.
            NumericUpDown nud1 = nudVPosLineNumber;
            rbHPosFixed.Enabled = rbHPosFree.Enabled = !ReadOnly;
            cmb1.Enabled = nud1.Enabled = !ReadOnly;

            // The initial value is read-only both for read-only dialogs and for data-source-linked
            // parameters.
            dfInitValue.ReadOnly = ReadOnly || bIsDataSourceLinkedParam;

            // Several parameters cannot share one line number, so it is never editable in Multi
            // mode.
            if (Multi)
            {
                nudVPosLineNumber.Enabled = false;
            }
        }

        /// <summary>
        /// Функция обновляет расположение и состояние контролов диалога
        /// </summary>
        protected bool ReInitDialogControls()
        {
            // Returns false until Init is done; otherwise the result of SelectParam, which
            // rbHPosFree_CheckedChanged uses to undo a failed switch.
            if (!_inited)
            {
                return false;
            }

            // In Multi mode the auto-select combo is shown and the name row moves below it; the
            // name is editable only for the first auto-select mode.
            lblParamsAutoselect.Visible = cmbParamsAutoselect.Visible = Multi;
            if (Multi)
            {
                lblParamName.Top = dfParamName.Top = cmbParamsAutoselect.Bottom + 2;
            }
            else
            {
                lblParamName.Top = dfParamName.Top = cmbParamsAutoselect.Top;
            }
            lblParamName.Enabled = dfParamName.Enabled = !Multi || cmbParamsAutoselect.SelectedIndex == 0;

            // The description box is placed under the delimiter combo in Multi mode or under the
            // name otherwise, and stretched down to just above the reload button.
            if (Multi)
            {
                this.lblParamsAuthoselectDelimiter.Visible = this.cmbParamsAuthoselectDelimiter.Visible = true;
                lblParamDesc.Top = dfParamDesc.Top = cmbParamsAuthoselectDelimiter.Bottom + 2;
                dfParamDesc.Height = pbClear2FileValue.Top - dfParamDesc.Top - 2;
            }
            else
            {
                this.lblParamsAuthoselectDelimiter.Visible = this.cmbParamsAuthoselectDelimiter.Visible = false;
                lblParamDesc.Top = dfParamDesc.Top = dfParamName.Bottom + 2;
                dfParamDesc.Height = pbClear2FileValue.Top - dfParamDesc.Top - 2;
            }

            // Only the output type changes the window caption and the name label, choosing
            // singular or plural texts by Multi.
            switch (m_ParamType)
            {
                case nmFileParamType.nmFileParamTypeDef:
                    break;
                //метка
                case nmFileParamType.nmFileParamTypeLabel:
                    break;
                //в рамках описания выходного параметра (используется только в дилоге параметров выхода) 
                case nmFileParamType.nmFileParamTypeOutput:
                    //
                    Text = !Multi ? nmMUI.nmMUISupport.dlgParamOutputCaption : nmMUI.nmMUISupport.dlgParamsOutputCaption;
                    //
                    this.lblParamName.Text = !Multi
                        ? nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblParamName_Text
                        : nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblParamsName_Text;
                    break;
                default:
                    break;
            }


            // The initial value belongs to one concrete parameter, so it is disabled in Multi mode
            // and for labels.
            pbClear2FileValue.Enabled = dfInitValue.Enabled = !Multi && m_ParamType != nmFileParamType.nmFileParamTypeLabel;

            //информация о параметре в контролах

            nudFormatOptionsLength.Tag = nudFormatOptionsLength.Value;
            // Each numeric control's Tag is set to its current value, the last good value
            // OnNumericUpDownValueChanged falls back to when a new one fails.
            nudHPosLineNumber.Tag = nudHPosLineNumber.Value;
            nudHPosStartCol.Tag = nudHPosStartCol.Value;
            nudVPosLineNumber.Tag = nudVPosLineNumber.Value;

            //
            ResetButtonsEnabled();
            // Free position uses field number, separator and digit trimming; fixed position uses
            // start column and length; Multi disables the per-parameter numbers but keeps
            // separator and trimming.
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudFormatOptionsLength, !ReadOnly && !Multi && rbHPosFixed.Checked);
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudHPosLineNumber, !ReadOnly && !Multi && rbHPosFree.Checked);
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, cmbHPosSeparator, !ReadOnly && rbHPosFree.Checked);
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, cbxTrimField, !ReadOnly && rbHPosFree.Checked);
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudHPosStartCol, !ReadOnly && !Multi && rbHPosFixed.Checked);



            // Reselects the parameter with the new settings and reports whether that succeeded.
            return SelectParam();
        }

        #region ФУНКЦИИ ПРИ ОТКРЫВАНИИ ДИАЛОГА
        /// <summary>
        /// Функция инициализации после открывания диалога
        /// </summary>
        public void InitAfterLoad()
        {
            //
            m_bSelectParamEnabled = true;

            // The flag is raised first because SelectParamInternal does nothing while it is false.
            SelectParam();

            // Runs after the selection so that an empty initial value is taken from the
            // parameter's text just selected.
            ViewInitValue();

            //
            if (m_nmdfiCur.Params.IndexOf(m_nmfpiCur) == -1)
            {
                // A parameter not yet in the file's list has no stored position to colour.
                return;
            }
            //
            nmElemTextPos nmetpTmp = null;
            try
            {
                // Position of the parameter as stored, not as edited in the controls.
                nmetpTmp = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, m_nmfpiCur);
            }
            catch (Exception ex)
            {
                // A position error is only reported; the dialog stays open and nothing is
                // coloured.
                nmWinControls.nmMessageBox.Show(ex.Message
                    , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                    , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Colours only a valid range; the false flag differs from the true passed on OK and
            // Cancel.
            if (nmetpTmp != null && nmetpTmp.iStart >= 0 && nmetpTmp.iLen >= 0)
            {
                nmRichEditHelper.ToColorParam(m_RichTextBox, nmetpTmp, false, m_nmfpiCur);
            }
        }
        #endregion

        /// <summary>
        /// Функция заполняет список ссылочных строк
        /// </summary>
        public void ParamRefPointsUpdate(nmRefPointCln nmrpCln)
        {
            // Index 0 is always the top of the file, so combo index equals reference-point index
            // plus one, as ParamRefPointArrIndex relies on.
            cmbVPosRefPoint.Items.Clear();
            //Ссылочная строка: начало файла
            cmbVPosRefPoint.Items.Add(nmSharedConst.nmRefPointConst.csRefPointTopOfFile);
            //Ссылочная строка: остальные из кластера
            foreach (nmRefPoint nmrpTmp in nmrpCln)
            {
                cmbVPosRefPoint.Items.Add(nmrpTmp);
            }
        }
        #endregion

        #region ФУНКЦИИ ПРИ РАБОТЕ В ДИАЛОГЕ

        /// <summary>
        /// Функция создает новый параметр по значения контролов диалога
        /// </summary>
        protected void ParamInfoFill(nmFileParamInfo nmfpi)
        {
            // Without a current parameter the target is left untouched, so ParamInfoFillNew then
            // returns a default object.
            if (m_nmfpiCur == null)
            {
                return;
            }
            //

            #region Изменение параметра
            nmfpi.FieldNumber = ParamFieldNumber;
            nmfpi.LineNumber = ParamLineNumber;
            nmfpi.Name = ParamName;
            nmfpi.PosType = ParamPosType;
            // Item receives -1 for the top of the file; a null result is stored as RefPointID 0.
            nmRefPoint nmrpCur = m_nmdfiCur.RefPoints.Item(this.ParamRefPointArrIndex);
            nmfpi.RefPointID = nmrpCur == null ? 0 : nmrpCur.ID;
            nmfpi.Separator = this.ParamSeparator;
            nmfpi.TrimField = ParamTrimField;
            nmfpi.StartColumn = ParamStartColumn;
            // Precision, left justification and leading plus come from properties that always
            // return constants; ParamDesc and InitValue are not written into the parameter here.
            nmfpi.Format.FormatType = ParamTypeFormat;
            nmfpi.Format.LeadingPlus = ParamTypeFormatLeadingPlus;
            nmfpi.Format.LeftJustify = ParamTypeFormatLeftJustify;
            nmfpi.Format.Length = ParamTypeFormatLength;
            nmfpi.Format.Precision = ParamTypeFormatPrecision;
            // The ID travels with the copy so that name checks and lookups see the same parameter.
            nmfpi.ID = ParamID;
            nmfpi.Type = ParamType;
            nmfpi.RefID = ParamRefID;
            #endregion
        }
        /// <summary>
        /// Fresh copy built from the controls, used to compute a position without changing the
        /// current parameter.
        /// </summary>
        protected nmFileParamInfo ParamInfoFillNew()
        {
            nmFileParamInfo nmfpiResult = new nmFileParamInfo();
            //
            ParamInfoFill(nmfpiResult);

            return nmfpiResult;
        }

        /// <summary>
        /// Zero ID returns false without any lookup; otherwise the project, or the active one when
        /// none was given, is asked for the parameter and its DataSource is tested.
        /// </summary>
        private bool IsDataSourceLinkedParam()
        {
            bool result = m_ParamID != 0;
            if (result)
            {
                nmFileParamInfo nmfpiTmp = (m_ProjInfo == null ? nmProjInfoCls.ActiveProject : m_ProjInfo).IdToFileParam(m_ParamID);
                result = nmfpiTmp != null && nmfpiTmp.DataSource != 0;
            }
            return result;
        }

        /// <summary>
        /// Функция производит обработки перед закрытием диалога при нажатии "ОК"
        /// </summary>
        protected bool BeforeEndDialogOk(nmFileParamInfo nmfpi)
		{
            // Multi mode skips every check, since no single position or name is edited.
            if (Multi)
            {
                return true;
            }

			// The project may reject the name, for example as a duplicate, and then the dialog
			// stays open.
			if (!this.m_ProjInfo.CheckNewParamName(this, nmfpi))
			{
				return false;
			}
			
            // Position checks apply only when the position is edited in this dialog.
            if (!IsDataSourceLinkedParam())
            {
                //
                nmElemTextPos nmetpResult = null;
                //
                try
                {
                    // Throws when the settings cannot be mapped to text; the message is shown and
                    // OK is refused.
                    nmetpResult = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, nmfpi);
                }
                catch (Exception ex)
                {
                    nmWinControls.nmMessageBox.Show(ex.Message
                        , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }

                //
                if (nmetpResult.iStart < 0 || nmetpResult.iLen < 0)
                {
                    // A negative start or length means no usable position, so OK is refused
                    // without a message.
                    return false;
                }


                //проверяем пересечения по координатам с существующими переменными
                object ttt = nmRichEditHelper.ParamPosIntersectCln(m_RichTextBox
                    , m_nmdfiCur
                    , nmetpResult
                    , m_nmdfiCur.Params.IndexOf(m_nmfpiCur)
                    , false);
                // The current parameter's index in the file's list is passed along; a non-null
                // result means the new position overlaps another parameter.
                if (ttt != null)
                {
                    nmWinControls.nmMessageBox.Show(this
                        , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorText
                        , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                //проверяем. должно быть = 1 строке
                if (!nmRichEditHelper.TextIsOneLine(m_RichTextBox, nmetpResult.iStart, nmetpResult.iLen))
                {
                    // A value written to the output file must lie on one text line.
                    nmWinControls.nmMessageBox.Show(this
                        , nmMUI.nmMUISupport.dlgOutParamNewNotIsOneLineErrorText
                        , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                        , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                //
                SelectParam();
                // After reselecting, the range is coloured with the final flag set to true.
                if (nmetpResult != null
                    && nmetpResult.iStart >= 0 && nmetpResult.iLen >= 0)
                {
                    nmRichEditHelper.ToColorParam(m_RichTextBox, nmetpResult, true, nmfpi);
                }

                //
                //Проверяем, выделено ли может быть преобразовано в число, если формат не строка
                double dTmp;
                // The selected text is trimmed according to the edited parameter before the number
                // test.
                string sTmp = m_RichTextBox.SelectedText;
                nmfpi.TrimFieldGetValue(ref sTmp);
                {
                    //
                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
                    // The decimal separator follows the model: system setting uses
                    // CurrentUICulture, comma uses a clone of CurrentCulture with ",", other
                    // values use an unchanged clone, and non-standard models keep CurrentCulture.
                    if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.standartModel &&
                        m_nmmiCur.DividerType != nmModelDividerType.ACD_DEFAULT)
                    {
                        if (m_nmmiCur.DividerType == nmModelDividerType.ACD_SYSTEM)
                        {
                            ci = System.Globalization.CultureInfo.CurrentUICulture;
                        }
                        else
                        {
                            ci = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
                            if (m_nmmiCur.DividerType == nmModelDividerType.ACD_COMMA)
                            {
                                ci.NumberFormat.NumberDecimalSeparator = ",";
                            }
                        }
                    }

                    // With the comma culture, "3,5" parses as 3.5; a text that does not parse asks
                    // the user, and only OK lets the dialog close.
                    if (ParamTypeFormat != nmFileParamFormatType.nmFileParamFormatTypeStr
                        && !double.TryParse(sTmp
                            , System.Globalization.NumberStyles.Float
                            , ci, out dTmp))
                    {
                        if (nmWinControls.nmMessageBox.Show(this
                            , String.Format(nmMUI.nmMUISupport.dlgOutParamNewSelectedNotDoubleErrorText, sTmp)
                            , nmMUI.nmMUISupport.dlgOutParamNewSelectedNotDoubleErrorCaption
                            , MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)
                            != DialogResult.OK)
                        {
                            return false;
                        }
                    }
                }
            }
			return true;
		}
		#endregion

		#region ФУНКЦИИ РАБОТЫ С ТЕКСТОВЫМ ПОЛЕМ
        //Функция производит выделения параметра на текстовом поле
        protected void SelectParamInternal()
        {
            // Returns quietly before InitAfterLoad, during its own run, in Multi mode, without a
            // viewer or file, and for data-source-linked parameters.
            if (!m_bSelectParamEnabled)
            {
                return;
            }

            if (Multi)
            {
                return;
            }
            if (m_RichTextBox == null || m_nmdfiCur == null)
            {
                return;
            }

            if (IsDataSourceLinkedParam())
            {
                return;
            }

            //
            try
            {
                // Cleared during the work because selecting text in the viewer can raise events
                // that would call back here.
                m_bSelectParamEnabled = false;
                // Built from the controls, so the selection reflects the edits, not the stored
                // parameter.
                nmFileParamInfo nmfpi = this.ParamInfoFillNew();
                //
                nmElemTextPos nmetpTmp = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, nmfpi);
                //

                if (nmetpTmp != null && nmetpTmp.iStart >= 0 && nmetpTmp.iLen >= 0)
                {
                    // Selects the iSelStart/iSelLen range, which is kept separately from the
                    // iStart/iLen range that is checked.
                    m_RichTextBox.Select(nmetpTmp.iSelStart, nmetpTmp.iSelLen);
                }
            }
            catch (Exception ex)
            {
                // The original exception is replaced by one carrying only the message extracted by
                // CrashInfoMsgExtract.
                throw new Exception(nmProjInfoHelper.CrashInfoMsgExtract(ex.Message));
            }
            finally
            {
                // Restored in finally so one failure does not disable later selections.
                m_bSelectParamEnabled = true;
            }
            return;
        }

        /// <summary>
        /// Non-throwing wrapper: a failure is shown to the user and returned as false.
        /// </summary>
        public bool SelectParam()
        {
            try
            {
                SelectParamInternal();
                return true;
            }
            catch (Exception ex)
            {
                nmWinControls.nmMessageBox.Show(ex.Message
                    , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }
		#endregion

        #region ФУНКЦИИ РАБОТЫ СО СПИСКОМ РАЗДЕЛИТЕЛЕЙ
        //Инициализации комбобокса разделителей
        protected void SeparatorComboInit()
        {
            //
            this.cmbHPosSeparator.Items.AddRange(new object[] {
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionComma,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionPoint,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionSemicolon,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionSpace,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionTab,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther});
            //выбор разделителя по умолчаниюж
            this.cmbHPosSeparator.SelectedItem = nmSharedConst.nmSeparatorConst.csSeparatorCaptionDefault;
            //-------
            this.cmbParamsAuthoselectDelimiter.Items.AddRange(new object[] {
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionComma,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionPoint,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionSemicolon,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionSpace,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionTab,
                nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther});
            //выбор разделителя по умолчаниюж
            this.cmbParamsAuthoselectDelimiter.SelectedItem = nmSharedConst.nmSeparatorConst.csSeparatorCaptionDefault;
        }
		#endregion

		#region FUNCTION - вспомогательные функции
        /// <summary>
        /// Функция возвращает имя параметра модели
        /// </summary>
        public string ParamName
        {
            // Raw text of the name box; ResetButtonsEnabled trims it only for the OK check.
            get
            {
                return dfParamName.Text;
            }
            set
            {
                dfParamName.Text = value;
            }
        }

        public string ParamDesc
        {
            get
            {
                return dfParamDesc.Text;
            }
            set
            {
                dfParamDesc.Text = value;
            }
        }

        /// <summary>
        /// Функция возвращает индекс элемента ссылочной строки в массиве кластера ссылочных строк
        /// </summary>
        public int ParamRefPointArrIndex
        {
            // Combo index 0 (top of file) gives -1; no selection gives -2.
            get
            {
                return cmbVPosRefPoint.SelectedIndex - 1;
            }
            // Events are frozen so setting the index does not recalculate the line number, and the
            // index is recorded as the base for the next user change.
            set
            {
                //
                bool bOldState1 = m_bFreezeEvents;
                m_bFreezeEvents = true;
                //
                try
                {
                    cmbVPosRefPoint.SelectedIndex = value + 1;
                    //
                    m_iRefPointIndexOld = value;
                }
                finally
                {
                    m_bFreezeEvents = bOldState1;
                }
            }
        }

        /// <summary>
        /// Функция возвращает номер строки файла с данными, которая считается ссылочной при чтении параметра
        /// </summary>
        public int ParamLineNumber
        {
            // The control is 1-based and allows down to -100000000, so a shown 1 reads as 0 and a
            // shown 0 as -1, the line before the file body.
            get
            {
                return (int)nudVPosLineNumber.Value - 1;
            }
            // A value outside the control's range makes NumericUpDown throw
            // ArgumentOutOfRangeException.
            set
            {
                nudVPosLineNumber.Value = value + 1;
            }
        }

        /// <summary>
        /// Функция возвращает тип позиции параметра по вертикали(тип считывания параметра)
        /// </summary>
        public nmFileParamPosType ParamPosType
        {
            // Any state other than free reads as fixed.
            get
            {
                return rbHPosFree.Checked
                    ? nmFileParamPosType.nmFileParamPosTypeFree
                    : nmFileParamPosType.nmFileParamPosTypeFixed;
            }
            // Values other than free and fixed leave both radio buttons as they are.
            set
            {
                switch (value)
                {
                    case nmFileParamPosType.nmFileParamPosTypeFree:
                        rbHPosFree.Checked = true;
                        break;

                    case nmFileParamPosType.nmFileParamPosTypeFixed:
                        rbHPosFixed.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Функция возвращает номер поля, содержащего параметр - тип считывания параметра по горизонтали - свободная
        /// </summary>
        public int ParamFieldNumber
        {
            // Read from nudHPosLineNumber, which has minimum 1, so the result is never below 0;
            // shown 3 reads as 2.
            get
            {
                return (int)nudHPosLineNumber.Value - 1;
            }
            set
            {
                nudHPosLineNumber.Value = value + 1;
            }
        }

        /// <summary>
        /// Separator for free positioning; the getter returns it regardless of which caption is
        /// selected.
        /// </summary>
        protected string m_SeparatorOther = nmSharedConst.nmSeparatorConst.csSeparatorDefault;
        /// <summary>
        /// Функция возвращает разделитель
        /// </summary>
        public string ParamSeparator
        {
            get
            {
                return m_SeparatorOther;
            }
            // Same pattern as ParamsAutoselectDelimiter: store first, then select the caption with
            // the change handler switched off.
            set
            {
                bool iOldState2 = m_bSelectedIndexChangedEventHandlerEnabled;
                m_bSelectedIndexChangedEventHandlerEnabled = false;
                try
                {
                    m_SeparatorOther = value;
                    this.cmbHPosSeparator.SelectedItem = nmShared.nmSeparator.ToCaption(value);
                }
                finally
                {
                    m_bSelectedIndexChangedEventHandlerEnabled = iOldState2;
                }
            }
        }

        /// <summary>
        /// Функция возвращает состояние параметров
        /// </summary>
        public bool ParamTrimField
        {
            get
            {
                return cbxTrimField.Checked;
            }
            set
            {
                cbxTrimField.Checked = value;
            }
        }

        /// <summary>
        /// Функция возвращает индекс позиции вхождения параметра в строку - тип считывания параметра по горизонтали - фиксированная
        /// </summary>
        public int ParamStartColumn
        {
            // Start column is 1-based on screen and 0-based here; shown 5 reads as 4.
            get
            {
                return (int)nudHPosStartCol.Value - 1;
            }
            set
            {
                nudHPosStartCol.Value = value + 1;
            }
        }

        /// <summary>
        /// Функция возвращает тип формата параметра
        /// </summary>
        public nmFileParamFormatType ParamTypeFormat
        {
            // Only two states exist, so any non-string format read back becomes the integer type.
            get
            {
                return rbStringType.Checked
                    ? nmFileParamFormatType.nmFileParamFormatTypeStr
                    : nmFileParamFormatType.nmFileParamFormatTypeInt;
            }
            set
            {
                switch (value)
                {
                    case nmFileParamFormatType.nmFileParamFormatTypeStr:
                        rbStringType.Checked = true;
                        break;
                    default:
                        rbNumberType.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Функция возвращает длину поля для хранения значения параметра
        /// </summary>
        public int ParamTypeFormatLength
        {
            // Unlike the positions, the length is not shifted, and its control's minimum is 1.
            get
            {
                return (int)nudFormatOptionsLength.Value;
            }
            set
            {
                nudFormatOptionsLength.Text = value.ToString();
            }
        }

        /// <summary>
        /// Функция возвращает precision формата
        /// </summary>
        public int ParamTypeFormatPrecision
        {
            // Not editable here; the read value is fixed and assignments are ignored.
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Функция возвращает является ли форматирование выхода параметра по левой границе поля
        /// </summary>
        public bool ParamTypeFormatLeftJustify
        {
            // Always false; assignments are ignored.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Функция возвращает печатать ли + .  если число не отрицательное
        /// </summary>
        public bool ParamTypeFormatLeadingPlus
        {
            // Always false; assignments are ignored.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Функция возвращает тип параметра по входу
        /// </summary>
        public nmFileParamType ParamType
        {
            get
            {
                return m_ParamType;
            }
            // Changing the type relayouts the dialog and reselects the parameter.
            set
            {
                m_ParamType = value;
                ReInitDialogControls();
            }
        }

        /// <summary>
        /// Функция возвращает ID параметра
        /// </summary>
        public uint ParamID
        {
            get
            {
                return m_ParamID;
            }
            // A new ID refreshes the ID label and the enabled states, which depend on the
            // data-source check.
            set
            {
                m_ParamID = value;
                UpdateParamStringID();
                ResetButtonsEnabled();
            }
        }

        /// <summary>
        /// Always 0, so ParamInfoFill clears RefID of the filled parameter.
        /// </summary>
        public uint ParamRefID
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        
        /// <summary>
        /// Параметр не является синтетическим параметром
        /// </summary>
        public nmFileParamLinkType ParamLinkType
        {
            // Always none; assignments are ignored.
            get
            {
                return nmFileParamLinkType.nmFileParamLinkTypeNone;
            }
            set
            {
            }
        }


        /// <summary>
        /// Параметр ПАРАМЕТРЫ ДЛЯ ПЕРЕДАЧИ "ЗАДАЧА-МОДЕЛЬ"
        /// </summary>
        public void ParamsForTransferLinkUpdate(nmModelInfo nmmiCur, nmDataFileInfo nmdfiCur, nmFileParamInfo nmfpiCur, ImageList imgListMain, nmTextViewer rtbRichTextBox)
        {
            // Must be called before the dialog loads, since InitAfterLoad and the button handlers
            // use these references without null checks.
            m_nmmiCur = nmmiCur;
            m_nmdfiCur = nmdfiCur;
            m_nmfpiCur = nmfpiCur;
            m_imgListMain = imgListMain;
            m_RichTextBox = rtbRichTextBox;
        }
        #endregion

        //
        //Функция обновляет подпись параметра, соответствующего заданному ID
        private void UpdateParamStringID()
        {
            // For a file parameter, the output task parameter with the same ID supplies the label
            // text and the name box shrinks to end just before it; otherwise the label is cleared
            // and the box extends to the group's right edge.
            object nmelemidiParam = m_ProjInfo == null ? null : m_ProjInfo.ElemFromID(ParamID);
            object obj = nmelemidiParam;
            if (nmelemidiParam != null && obj is nmFileParamInfo)
            {
                nmFileParamInfo nmfpi = (nmFileParamInfo)obj;
                nmOutTaskParamInfo nmotpiTmp = this.m_ProjInfo.SharedSynchronizedTask.OutParams.Item(nmfpi.ID);
                lblParamStringID.Text = m_ProjInfo.GetStringID(nmotpiTmp);
                this.dfParamName.Width = this.lblParamStringID.Left - this.dfParamName.Left - 1 ;
            }
            else
            {
                lblParamStringID.Text = "";
                this.dfParamName.Width = this.gbxVPos.Right - this.dfParamName.Left;
            }
        }

        //Функция, синхронизирующая сктроку записи параметра при смене ссылочного элемента
        protected void RecalcParamOnRefPointChanged(int iRefPointIndexNew)
        {
            // Selecting the same reference point again changes nothing.
            if (iRefPointIndexNew == m_iRefPointIndexOld)
            {
                return;
            }

            nmFileParamInfo.CopyToNew(m_nmfpiCur);
            // The copy holds the line number still measured from the old reference point.
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            this.ParamInfoFill(nmfpi);

            int iOld = -1;
            int iNew = -1;
            //для параметра "Привязанного к кластеру" (позиция которого относительно кластера выбирается пользователем)
            //определяется расстояние ho его позиции от начала соответствующего кластера
            if (m_iRefPointIndexOld >= 0)
            {
                // Text line of the old reference point; it stays -1 when the old one was the top
                // of the file.
                nmElemTextPos nmetpTmp = nmRichEditHelper.RefPointPosGet(m_RichTextBox, m_iRefPointIndexOld, m_nmdfiCur.RefPoints.Item(m_iRefPointIndexOld));
                Point pTmp = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetpTmp.iStart);
                iOld = pTmp.Y;
            }
            if (iRefPointIndexNew >= 0)
            {
                // Text line of the new reference point, or -1 for the top of the file.
                nmElemTextPos nmetpTmp = nmRichEditHelper.RefPointPosGet(m_RichTextBox, iRefPointIndexNew, m_nmdfiCur.RefPoints.Item(iRefPointIndexNew));
                Point pTmp = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetpTmp.iStart);
                iNew = pTmp.Y;
            }
            //для привязанных к кластерам параметров, если расстояние до кластера не изменяется, позиция считывания так-
            //же остается неизменной(в том числе и для кластера, добавленного до начала файла движником), если после смены
            //кластера ориентации расстояние до кластера параметра положительное его позиция считается привязанной к данной
            //кластера, если отрицательное - к началу файла
            int iLine = nmfpi.LineNumber + iOld - iNew;
            // The line keeps its absolute place: LineNumber 3 with iOld 10 and iNew 5 becomes 3 +
            // 10 - 5 = 8; each branch writes the result to the copy and to the control, covering
            // non-negative, -1 with a reference point, and the rest.
            if (iLine >= 0)
            {
                nmfpi.LineNumber = iLine;
                ParamLineNumber = nmfpi.LineNumber;
            }// -1 - позиция параметра перед телом файла
            else if (-1 == iLine && iRefPointIndexNew >= 0)
            //к предыдущей ссылке имел положительный отступ от некоторого кластера, при смене ориентации отступ 
            //становится отрицательным, следовательно строка считывания становится равной -1, считывание становится привязанным к 
            //выбранному кластеру
            {
                nmfpi.LineNumber = iLine;
                ParamLineNumber = nmfpi.LineNumber;
            }
            else
            //привязка к файлу
            {
                nmfpi.LineNumber = iLine;
                ParamLineNumber = nmfpi.LineNumber;
            }
        }
        #endregion  

        #region ФУНКЦИИ СОБЫТИЙ КОНТРОЛОВ ДИАЛОГА
        //--- события кнопок
        private void pbOk_Click(object sender, System.EventArgs e)
        {
            //
            nmFileParamInfo nmfpiOld = nmFileParamInfo.CopyToNew(m_nmfpiCur);
            //
            ParamInfoFill(m_nmfpiCur);
            //
            bool b = false;
            // The current parameter is filled from the controls only so validation can see the new
            // values.
            try
            {
                b = BeforeEndDialogOk(m_nmfpiCur);
            }
            finally
            {
                // Its original contents are always put back, even if validation throws, and OK is
                // set only when validation passed.
                nmFileParamInfo.CopyTo(nmfpiOld, m_nmfpiCur);
                if (b)
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }
        
        /// <summary>
        /// события кнопок
        /// </summary>
        private void pbCancel_Click(object sender, System.EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so the dialog closes even when a
            // new parameter returns here early.
            if (m_nmdfiCur.Params.IndexOf(m_nmfpiCur) == -1)
            {
                return;
            }
            //
            nmElemTextPos nmetpTmp = null;
            try
            {
                // Recomputes the stored position so the original parameter is coloured again after
                // the edits.
                nmetpTmp = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, m_nmfpiCur);
            }
            catch (Exception ex)
            {
                nmWinControls.nmMessageBox.Show(ex.Message
                    , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                    , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                DialogResult = DialogResult.Cancel;
                return;
            }
            
            if (nmetpTmp != null
                && nmetpTmp.iStart >= 0 && nmetpTmp.iLen >= 0)
            {
                nmRichEditHelper.ToColorParam(m_RichTextBox, nmetpTmp, true, m_nmfpiCur);
            }

            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Guards against recursion when the handler toggles the radio button back.
        /// </summary>
        private bool _brbHPosFree_CheckedChanged = false;
        private void rbHPosFree_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_brbHPosFree_CheckedChanged)
            {
                return;
            }
            try
            {
                _brbHPosFree_CheckedChanged = true;
                // A failed reselection restores the previous choice and returns focus so the user
                // sees the change was refused.
                if (!ReInitDialogControls())
                {
                    rbHPosFree.Checked = !rbHPosFree.Checked;
                    rbHPosFree.Focus();
                }
            }
            finally
            {
                _brbHPosFree_CheckedChanged = false;
            }
        }
        

        private void rbHPosFixed_CheckedChanged(object sender, System.EventArgs e)
        {
            ReInitDialogControls();
        }
        
        //Функции вызываемые при изменении типа форматаы(не отображается зарезервировано на будующее)
        private void rbFormatInteger_CheckedChanged(object sender, System.EventArgs e)
        {
            ReInitDialogControls();
        }

        private void rbFormatFloat_CheckedChanged(object sender, System.EventArgs e)
        {
            ReInitDialogControls();
        }

        private void rbFormatExp_CheckedChanged(object sender, System.EventArgs e)
        {
            ReInitDialogControls();
        }

        private void rbFormatString_CheckedChanged(object sender, System.EventArgs e)
        {
            ReInitDialogControls();
        }

        /// <summary>
        /// Keeps the OK button in step with the name.
        /// </summary>
        private void dfParamName_TextChanged(object sender, System.EventArgs e)
        {
            ResetButtonsEnabled();
        }

        /// <summary>
        /// Shared by both separator combos; the sender decides which stored string is read and
        /// updated.
        /// </summary>
        private void cmbDelimiters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (!_inited)
            {
                return;
            }

            if (!m_bSelectedIndexChangedEventHandlerEnabled)
            {
                return;
            }

            ComboBox cmbTmp = (ComboBox)sender;

            // Current string for this combo, used to seed the custom dialog and to roll back.
            string sSeparatorCurValue = ReferenceEquals(cmbTmp, cmbHPosSeparator)
                ? m_SeparatorOther
                : _paramsAutoselectDelimiterOther;

            string OldSeporatorValue;
            string val;
            OldSeporatorValue = val = sSeparatorCurValue;
            // A normal caption converts straight to its separator string.
            if (nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther != cmbTmp.SelectedItem.ToString())
            {
                val = nmShared.nmSeparator.FromCaption(cmbTmp.SelectedItem.ToString());
            }
            else
            {
                // "Other" asks for a custom separator, starting from the current one.
                using (dlgSeparatorOther dlg = new dlgSeparatorOther())
                {
                    dlg.Separator = sSeparatorCurValue;
                    //
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        // Cancel leaves the stored separator unchanged even though the combo now
                        // shows "Other".
                        return;
                    }
                    //
                    val = dlg.Separator;
                }
            }

            if (ReferenceEquals(cmbTmp, cmbHPosSeparator))
            {
                m_SeparatorOther = val;

                // The new separator is kept only if the parameter can still be selected with it.
                if (!SelectParam())
                {
                    m_SeparatorOther = OldSeporatorValue;
                }
            }
            else if (ReferenceEquals(cmbTmp, cmbParamsAuthoselectDelimiter))
            {
                _paramsAutoselectDelimiterOther = val;
            }

            return;
 
		}

        /// <summary>
        /// Ignored while ParamRefPointArrIndex sets the index in code.
        /// </summary>
        private void cmbVPosRefPoint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_bFreezeEvents)
            {
                return;
            }
            // Moves the line number to the new reference point, then selects the result and
            // records the new point as the base for the next change.
            RecalcParamOnRefPointChanged(this.cmbVPosRefPoint.SelectedIndex - 1);
            //
            SelectParam();
            //
            m_iRefPointIndexOld = this.cmbVPosRefPoint.SelectedIndex - 1;
        }

        /// <summary>
        /// The parameter is selected and coloured once the form is loaded.
        /// </summary>
        private void dlgOutParamNew_Load(object sender, System.EventArgs e)
        {
            InitAfterLoad();
        }

        /// <summary>
        /// Wired to ValueChanged and Leave of all four numeric controls; the Tag must already hold
        /// a decimal, as stored by ReInitDialogControls.
        /// </summary>
        protected void OnNumericUpDownValueChanged(object nudCtl)
        {
            if (m_bOnNumericUpDownValueChangedCalled)
            {
                return;
            }
            m_bOnNumericUpDownValueChangedCalled = true;
            //
            try
            {
                NumericUpDown nud = (NumericUpDown)nudCtl;
                //
                try
                {
                    // The throwing variant is used so a failure can be reported against the
                    // control that caused it.
                    SelectParamInternal();
                }
                catch (Exception ex)
                {
                    // The error is shown at that control and its value goes back to the last good
                    // one, which raises ValueChanged again and is stopped by the guard.
                    m_nudPatchList.ShowError(nud, ex.Message
                        , nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption
                        , MessageBoxIcon.Exclamation);
                    //
                    nud.Value = (decimal)nud.Tag;
                }
                //
                nud.Tag = nud.Value;
            }
            finally
            {
                // Released in finally so later edits are processed.
                m_bOnNumericUpDownValueChangedCalled = false;
            }
        }
        #endregion

        #region --- События таблицы

        private void ctl_ValueChanged(object sender, System.EventArgs e)
        {
            OnNumericUpDownValueChanged(sender);
        }
        #endregion

        #region --- Поток

        /// <summary>
        /// Trimming changes the selected text, so the dialog is reinitialised and the parameter
        /// reselected.
        /// </summary>
        private void cbxTrimField_CheckedChanged(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }

        #endregion

        #region --- Модели
        /// <summary>
        /// The mode decides whether the name can be edited.
        /// </summary>
        private void cmbParamsAutodetect_SelectedIndexChanged(object sender, EventArgs e)
        {
            ReInitDialogControls();
        }
        #endregion

        /// <summary>
        /// Skipped while ViewInitValue fills the box; for numbers the text must parse with the
        /// current culture, otherwise focus stays and an error is shown.
        /// </summary>
        private void dfInitValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_viewInitValue)
            {
                return;
            }

            double dTmp;
            if (ParamTypeFormat != nmFileParamFormatType.nmFileParamFormatTypeStr
                    && !double.TryParse(dfInitValue.Text, out dTmp))
            {
                e.Cancel = true;
                errorProvider1.SetError(dfInitValue, "Введите вещественное число");
                return;
            }

            // Valid input clears the error and is stored trimmed.
            errorProvider1.SetError(dfInitValue, "");
            _initValue = dfInitValue.Text.Trim();
        }

        private void pbClear2FileValue_Click(object sender, EventArgs e)
        {
            ClearInitValue();
        }

        //Сбрасывает значения инициализации параметра значениями, считанными с
        //выделенного фрагмента
        private void ClearInitValue()
        {
            // Emptying the stored value makes ViewInitValue reload it from the viewer selection in
            // single mode.
            _initValue = "";
            ViewInitValue();
        }

        private string _initValue = "";
        /// <summary>
        /// Empty value in single mode: read the viewer selection, trim it with the stored
        /// parameter's rules for number types, and store it; non-empty value: just display it;
        /// empty in Multi mode: the box is left as it is.
        /// </summary>
        private void ViewInitValue()
        {
            //
            _viewInitValue = true;
            try
            {
                if (string.IsNullOrEmpty(_initValue) && !Multi)
                {
                    string sTmp = this.m_RichTextBox.SelectedText;
                    if (ParamTypeFormat != nmFileParamFormatType.nmFileParamFormatTypeStr)
                    {
                        m_nmfpiCur.TrimFieldGetValue(ref sTmp);
                    }
                    dfInitValue.Text = sTmp;
                    _initValue = dfInitValue.Text.Trim();
                }
                else if (!string.IsNullOrEmpty(_initValue))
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
        /// Инициализация флага добавления значения инициализации в файл
        /// </summary>
        public object InitValue
        {
            // Empty gives null; a number type that parses gives a double, so "12.5" under a
            // culture with a point gives 12.5; anything else gives the text.
            get
            {
                if (!string.IsNullOrEmpty(_initValue))
                {
                    double dValue;
                    if (this.ParamTypeFormat != nmFileParamFormatType.nmFileParamFormatTypeStr
                        && double.TryParse(_initValue, out dValue))
                    {
                        return dValue;
                    }
                    return _initValue;
                }
                return null;
            }
            // Only a double or a string is kept, anything else becomes null; ViewInitValue then
            // shows it, or reloads from the selection when null in single mode.
            set
            {
                _initValue = value == null
                    || !(value is double) && !(value is string)
                    ? null
                    : value.ToString();
                ViewInitValue();
            }
        }
    }
}
