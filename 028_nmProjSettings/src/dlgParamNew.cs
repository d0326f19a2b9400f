using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using nmSharedConst;
using nmMUI;

using nmShared;
using nmWinControls;

using nmProjInfo;
using static nmProjInfo.nmProjInfoHelper;

using nmTextView;

namespace nmProjSettings
{
	/// <summary>
	/// Each Param* getter reads its control directly, so it always reports what is on screen; the
	/// setters write the controls, and some of them hold a flag while doing so to keep their own
	/// change events quiet.
	/// </summary>
	public class dlgParamNew : nmForm, IStandardModelParamPropsDlg, IStandardModelParamPropsDlgBase, IStandardModelParamPropsDlgVerticalPosition, IStandardModelParamPropsDlgHorisontalPosition
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Label lblParamName;
		private System.Windows.Forms.TextBox dfParamName;
		private System.Windows.Forms.GroupBox gbxTypeFormat;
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
		private System.Windows.Forms.RadioButton rbFormatInteger;
		private System.Windows.Forms.RadioButton rbFormatExp;
		private System.Windows.Forms.GroupBox gbxFormatOptions;
		private System.Windows.Forms.Label lblFormatOptionsLength;
		private System.Windows.Forms.Label lblFormatOptionsPrecision;
		private System.Windows.Forms.CheckBox chbFormatOptionsLeadingPlus;
		private System.Windows.Forms.Label lblHPosFieldNumber;
		private System.Windows.Forms.RadioButton rbFormatFloat;
		private System.Windows.Forms.CheckBox chbFormatOptionsLeftJustify;
		private System.Windows.Forms.CheckBox chbTransfer;
		private System.Windows.Forms.NumericUpDown nudHPosLineNumber;
		private System.Windows.Forms.NumericUpDown nudHPosStartCol;
		private System.Windows.Forms.NumericUpDown nudFormatOptionsLength;
		private System.Windows.Forms.NumericUpDown nudFormatOptionsPrecision;
		private System.Windows.Forms.NumericUpDown nudVPosLineNumber;
		private System.Windows.Forms.Button pbParamRefID;
		private System.Windows.Forms.TextBox dfParamRefName;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.TextBox tbDummyParamIn;
		private System.Windows.Forms.TextBox tbDummyParamTransfer;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only at the end of Init. ReInitDialogControls and the separator handler return early
		/// while it is false, because designer setup and SeparatorComboInit already raise control
		/// events.
		/// </summary>
		private bool _inited;
		/// <summary>
		/// Holds the five numeric boxes registered in Init; OnNumericUpDownValueChanged uses it to
		/// report a failed position next to the box that caused it.
		/// </summary>
		private nmNumericUpDownPatchList m_nudPatchList = new nmNumericUpDownPatchList();
		private System.Windows.Forms.CheckBox cbxTrimField;
		private System.Windows.Forms.CheckBox chbLinkedToFile;
		private System.Windows.Forms.Label lblParamStringID;
		private System.Windows.Forms.TextBox dfParamDesc;
		private System.Windows.Forms.Label lblParamDesc;
		private System.Windows.Forms.Label lblParamsAutoselect;
		private System.Windows.Forms.ComboBox cmbParamsAutoselect;
		private System.Windows.Forms.ComboBox cmbParamsAuthoselectDelimiter;
		private System.Windows.Forms.Label lblParamsAuthoselectDelimiter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox dfInitValue;
		private System.Windows.Forms.Button pbClear2FileValue;
		private System.Windows.Forms.ErrorProvider errorProvider1;

		/// <summary>
		/// True when several parameters are edited together: transfer controls are hidden,
		/// autoselect controls are shown and the per-parameter position and format fields are
		/// disabled.
		/// </summary>
		private bool Multi;
		/// <summary>
		/// When true, every input is locked and OK stays disabled; applied by ResetButtonsEnabled
		/// and ReInitDialogControls.
		/// </summary>
		private bool ReadOnly;

		protected nmTextViewer m_RichTextBox;
		protected nmFileParamType m_ParamType;
		protected nmModelInfo m_nmmiCur;
		protected nmDataFileInfo m_nmdfiCur;
		protected nmFileParamInfo m_nmfpiCur;
		protected nmProjInfoCls m_ProjInfo;
		protected ImageList m_imgListMain;
		/// <summary>
		/// Gate for SelectParamInternal: false until InitAfterLoad, and cleared during a selection
		/// so events raised by selecting text cannot start another one.
		/// </summary>
		protected bool m_bSelectParamEnabled;
		/// <summary>
		/// Raised while the ParamRefPointArrIndex setter changes the combo, so
		/// cmbVPosRefPoint_SelectedIndexChanged does not shift the line number for a value set by
		/// code.
		/// </summary>
		protected bool m_bFreezeEvents;
		protected uint m_ParamID;
		/// <summary>
		/// The transfer source ID as a decimal string, or the csNotSelected sentinel; ParamRefID
		/// converts it to a number and maps the sentinel to 0.
		/// </summary>
		protected string m_sParamRefID = nmParamNameConst.csNotSelected;
		/// <summary>
		/// False only while the ParamTypeFormatLength and ParamTypeFormatPrecision setters write
		/// their boxes, which lets LenAndPrecsCtls_ValueChanged tell code-driven changes from user
		/// edits.
		/// </summary>
		private bool _IsManualLenPrecSet = true;

		/// <summary>
		/// Order matters: InitializeComponent creates the controls before localized texts are
		/// applied, and _inited is raised last so the event handlers triggered along the way return
		/// early.
		/// </summary>
		private void Init()
		{
			InitializeComponent();

			InitTextValuesnmProjSettingsdlgParamNew();
			InitHelpTextValuesnmProjSettingsdlgParamNew();
			// Clears the designer placeholder texts, so an unbound dialog shows empty fields.
			lblParamStringID.Text = "";
			dfParamDesc.Text = "";
			dfInitValue.Text = "";

			// Registers the boxes whose errors m_nudPatchList reports.
			m_nudPatchList.Append(nudFormatOptionsLength);
			m_nudPatchList.Append(nudFormatOptionsPrecision);
			m_nudPatchList.Append(nudHPosLineNumber);
			m_nudPatchList.Append(nudHPosStartCol);
			m_nudPatchList.Append(nudVPosLineNumber);

			_inited = true;
		}

		/// <summary>
		/// Builds an unbound dialog; the project, model and file must be supplied before it is
		/// shown.
		/// </summary>
		public dlgParamNew()
		{
			Init();
		}

		/// <summary>
		/// Chains to the default constructor first, so the controls exist before the project is
		/// stored.
		/// </summary>
		public dlgParamNew(
			nmProjInfoCls nmpiProjInfo
		)
		: this()
		{
			m_ProjInfo = nmpiProjInfo;
		}

		/// <summary>
		/// ReadOnly and Multi are assigned after Init has already run with both false, so their
		/// effect appears only at the next ReInitDialogControls call.
		/// </summary>
		public dlgParamNew(nmProjInfoCls projInfo, bool readOnly, bool multi, bool forceManualLenPrecSet = false) : this(projInfo)
		{
			ReadOnly = readOnly;
			Multi = multi;
			this._forceManualLenPrecSet = forceManualLenPrecSet;
		}

		/// <summary>
		/// Assigns localized F1 help strings to the interactive controls.
		/// </summary>
		private void InitHelpTextValuesnmProjSettingsdlgParamNew()
		{
			// Replaces the designer's help file with the one for the current UI language.
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpString(dfParamName, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_dfParamName_helpProvider_HelpString);
			helpProvider.SetHelpString(cmbVPosRefPoint, nmMUISupportHelp.nmProjSettings_dlgParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString);
			helpProvider.SetHelpString(cmbHPosSeparator, nmMUISupportHelp.nmProjSettings_dlgParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString);
			helpProvider.SetHelpString(rbHPosFree, nmMUISupportHelp.nmProjSettings_dlgParamNew_RadioButton_rbHPosFree_helpProvider_HelpString);
			helpProvider.SetHelpString(rbHPosFixed, nmMUISupportHelp.nmProjSettings_dlgParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString);
			helpProvider.SetHelpString(rbFormatInteger, nmMUISupportHelp.nmProjSettings_dlgParamNew_RadioButton_rbFormatInteger_helpProvider_HelpString);
			helpProvider.SetHelpString(rbFormatExp, nmMUISupportHelp.nmProjSettings_dlgParamNew_RadioButton_rbFormatExp_helpProvider_HelpString);
			helpProvider.SetHelpString(chbFormatOptionsLeadingPlus, nmMUISupportHelp.nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeadingPlus_helpProvider_HelpString);
			helpProvider.SetHelpString(rbFormatFloat, nmMUISupportHelp.nmProjSettings_dlgParamNew_RadioButton_rbFormatFloat_helpProvider_HelpString);
			helpProvider.SetHelpString(chbFormatOptionsLeftJustify, nmMUISupportHelp.nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeftJustify_helpProvider_HelpString);
			helpProvider.SetHelpString(chbTransfer, nmMUISupportHelp.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_helpProvider_HelpString);
			helpProvider.SetHelpString(nudHPosLineNumber, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString);
			helpProvider.SetHelpString(nudHPosStartCol, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString);
			helpProvider.SetHelpString(nudFormatOptionsLength, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpString);
			helpProvider.SetHelpString(nudFormatOptionsPrecision, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_helpProvider_HelpString);
			helpProvider.SetHelpString(nudVPosLineNumber, nmMUISupportHelp.nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString);
			helpProvider.SetHelpString(pbParamRefID, nmMUISupportHelp.nmProjSettings_dlgParamNew_Button_pbParamRefID_helpProvider_HelpString);
			helpProvider.SetHelpString(dfParamRefName, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_dfParamRefName_helpProvider_HelpString);
			// The two hidden text boxes only carry the help topics for input and transfer
			// parameters; ReInitDialogControls copies one of them onto all the main controls
			// through SetHelpProviderKeyword.
			helpProvider.SetHelpNavigator(tbDummyParamIn, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(tbDummyParamIn, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_tbDummyParamIn_helpProvider_HelpKeyword);
			helpProvider.SetHelpNavigator(tbDummyParamTransfer, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(tbDummyParamTransfer, nmMUISupportHelp.nmProjSettings_dlgParamNew_TextBox_tbDummyParamTransfer_helpProvider_HelpKeyword);
			// Tooltip on the string-ID label that UpdateParamStringID fills in.
			toolTip.SetToolTip(this.lblParamStringID, "Индекс параметра (ID)");
		}

		/// <summary>
		/// Overwrites the designer texts with localized strings.
		/// </summary>
		private void InitTextValuesnmProjSettingsdlgParamNew()
		{
			this.pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbCancel_Text;
			this.pbOk.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbOk_Text;
			this.gbxTypeFormat.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_GroupBox_gbxTypeFormat_Text;
			this.gbxVPos.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_GroupBox_gbxVPos_Text;
			this.lblVPosRefPoint.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblVPosRefPoint_Text;
			this.lblVPosLineNumber.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblVPosLineNumber_Text;
			this.gbxHPos.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_GroupBox_gbxHPos_Text;
			this.lblHPosSeparator.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblHPosSeparator_Text;
			this.lblHPosStartCol.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblHPosStartCol_Text;
			this.rbHPosFree.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_RadioButton_rbHPosFree_Text;
			this.rbHPosFixed.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_RadioButton_rbHPosFixed_Text;
			this.rbFormatInteger.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_RadioButton_rbFormatInteger_Text;
			this.rbFormatExp.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_RadioButton_rbFormatExp_Text;
			this.gbxFormatOptions.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_GroupBox_gbxFormatOptions_Text;
			this.lblFormatOptionsLength.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblFormatOptionsLength_Text;
			this.lblFormatOptionsPrecision.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblFormatOptionsPrecision_Text;
			this.chbFormatOptionsLeadingPlus.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeadingPlus_Text;
			this.lblHPosFieldNumber.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblHPosFieldNumber_Text;
			this.rbFormatFloat.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_RadioButton_rbFormatFloat_Text;
			this.chbFormatOptionsLeftJustify.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeftJustify_Text;
			this.chbTransfer.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_Text;
			this.chbLinkedToFile.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbLinkedToFile_Text;
			this.nudHPosLineNumber.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudHPosLineNumber_Text;
			this.nudHPosStartCol.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudHPosStartCol_Text;
			this.nudFormatOptionsLength.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsLength_Text;
			this.nudFormatOptionsPrecision.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_Text;
			this.nudVPosLineNumber.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_Text;
			this.pbParamRefID.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Button_pbParamRefID_Text;
			this.cbxTrimField.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblTrimField_Text;
			this.lblParamDesc.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamDesc_Text;
			// 
			// pbClear2FileValue
			// 
			this.pbClear2FileValue.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_pbClear2FileValue_Text;


			// 
			// lblParamsAutoselect
			// 
			this.lblParamsAutoselect.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamsAutoselect_Text;
			// 
			// cmbParamsAutoselect
			// 
			this.cmbParamsAutoselect.Items.AddRange(new object[] {
				nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item1,
				nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item2,
				nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item3,
				nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item4
			});
			// Starts the autoselect combo on its first mode.
			this.cmbParamsAutoselect.SelectedItem = nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item1;
			// Fills both separator combos; their SelectedIndexChanged events still meet _inited ==
			// false and return early.
			SeparatorComboInit();

		}

		/// <summary>
		/// Disposes the components container, which owns the tooltip and the error provider.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout. The position boxes allow 1..100000000, except the vertical line box,
		/// which also allows negative values down to -100000000 for lines above a reference point.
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
			this.nudHPosStartCol = new System.Windows.Forms.NumericUpDown();
			this.nudHPosLineNumber = new System.Windows.Forms.NumericUpDown();
			this.lblHPosStartCol = new System.Windows.Forms.Label();
			this.cmbHPosSeparator = new System.Windows.Forms.ComboBox();
			this.lblHPosSeparator = new System.Windows.Forms.Label();
			this.lblHPosFieldNumber = new System.Windows.Forms.Label();
			this.rbHPosFixed = new System.Windows.Forms.RadioButton();
			this.rbHPosFree = new System.Windows.Forms.RadioButton();
			this.gbxTypeFormat = new System.Windows.Forms.GroupBox();
			this.rbFormatExp = new System.Windows.Forms.RadioButton();
			this.rbFormatFloat = new System.Windows.Forms.RadioButton();
			this.rbFormatInteger = new System.Windows.Forms.RadioButton();
			this.gbxFormatOptions = new System.Windows.Forms.GroupBox();
			this.nudFormatOptionsPrecision = new System.Windows.Forms.NumericUpDown();
			this.nudFormatOptionsLength = new System.Windows.Forms.NumericUpDown();
			this.chbFormatOptionsLeadingPlus = new System.Windows.Forms.CheckBox();
			this.chbFormatOptionsLeftJustify = new System.Windows.Forms.CheckBox();
			this.lblFormatOptionsPrecision = new System.Windows.Forms.Label();
			this.lblFormatOptionsLength = new System.Windows.Forms.Label();
			this.chbTransfer = new System.Windows.Forms.CheckBox();
			this.pbParamRefID = new System.Windows.Forms.Button();
			this.dfParamRefName = new System.Windows.Forms.TextBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.tbDummyParamIn = new System.Windows.Forms.TextBox();
			this.tbDummyParamTransfer = new System.Windows.Forms.TextBox();
			this.chbLinkedToFile = new System.Windows.Forms.CheckBox();
			this.lblParamStringID = new System.Windows.Forms.Label();
			this.dfParamDesc = new System.Windows.Forms.TextBox();
			this.lblParamDesc = new System.Windows.Forms.Label();
			this.lblParamsAutoselect = new System.Windows.Forms.Label();
			this.cmbParamsAutoselect = new System.Windows.Forms.ComboBox();
			this.cmbParamsAuthoselectDelimiter = new System.Windows.Forms.ComboBox();
			this.lblParamsAuthoselectDelimiter = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.dfInitValue = new System.Windows.Forms.TextBox();
			this.pbClear2FileValue = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.gbxVPos.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).BeginInit();
			this.gbxHPos.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHPosStartCol)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHPosLineNumber)).BeginInit();
			this.gbxTypeFormat.SuspendLayout();
			this.gbxFormatOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsPrecision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(295, 577);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(90, 27);
			this.pbCancel.TabIndex = 3;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// pbOk
			// 
			this.helpProvider.SetHelpKeyword(this.pbOk, "");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(195, 577);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(90, 27);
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
			this.dfParamName.Size = new System.Drawing.Size(213, 22);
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
			this.gbxVPos.Location = new System.Drawing.Point(12, 177);
			this.gbxVPos.Name = "gbxVPos";
			this.helpProvider.SetShowHelp(this.gbxVPos, false);
			this.gbxVPos.Size = new System.Drawing.Size(374, 93);
			this.gbxVPos.TabIndex = 6;
			this.gbxVPos.TabStop = false;
			this.gbxVPos.Text = "Вертикальная позиция";
			// 
			// nudVPosLineNumber
			// 
			this.helpProvider.SetHelpNavigator(this.nudVPosLineNumber, System.Windows.Forms.HelpNavigator.Topic);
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
			this.helpProvider.SetHelpNavigator(this.cmbVPosRefPoint, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cmbVPosRefPoint, "Выбор ссылочной строки, относительно которой будет определена строка записи значения параметра.");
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
			this.gbxHPos.Controls.Add(this.cbxTrimField);
			this.gbxHPos.Controls.Add(this.nudHPosStartCol);
			this.gbxHPos.Controls.Add(this.nudHPosLineNumber);
			this.gbxHPos.Controls.Add(this.lblHPosStartCol);
			this.gbxHPos.Controls.Add(this.cmbHPosSeparator);
			this.gbxHPos.Controls.Add(this.lblHPosSeparator);
			this.gbxHPos.Controls.Add(this.lblHPosFieldNumber);
			this.gbxHPos.Controls.Add(this.rbHPosFixed);
			this.gbxHPos.Controls.Add(this.rbHPosFree);
			this.gbxHPos.Location = new System.Drawing.Point(12, 279);
			this.gbxHPos.Name = "gbxHPos";
			this.helpProvider.SetShowHelp(this.gbxHPos, false);
			this.gbxHPos.Size = new System.Drawing.Size(374, 145);
			this.gbxHPos.TabIndex = 7;
			this.gbxHPos.TabStop = false;
			this.gbxHPos.Text = "Горизонтальная позиция";
			// 
			// cbxTrimField
			// 
			this.cbxTrimField.AutoSize = true;
			this.cbxTrimField.Location = new System.Drawing.Point(148, 89);
			this.cbxTrimField.Name = "cbxTrimField";
			this.cbxTrimField.Size = new System.Drawing.Size(124, 21);
			this.cbxTrimField.TabIndex = 19;
			this.cbxTrimField.Text = "только цифры";
			this.cbxTrimField.UseVisualStyleBackColor = true;
			this.cbxTrimField.CheckedChanged += new System.EventHandler(this.cbxTrimField_CheckedChanged);
			// 
			// nudHPosStartCol
			// 
			this.helpProvider.SetHelpNavigator(this.nudHPosStartCol, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudHPosStartCol, "Номер поля окруженного разделителями, в которое записывается значение параметра.");
			this.nudHPosStartCol.Location = new System.Drawing.Point(260, 115);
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
			this.helpProvider.SetHelpNavigator(this.nudHPosLineNumber, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudHPosLineNumber, "Номер позиции первого символа параметра относительно начала строки.");
			this.nudHPosLineNumber.Location = new System.Drawing.Point(260, 29);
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
			// lblHPosStartCol
			// 
			this.lblHPosStartCol.Location = new System.Drawing.Point(144, 115);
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
			this.helpProvider.SetHelpNavigator(this.cmbHPosSeparator, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cmbHPosSeparator, "Выбор символов-разделителей.");
			this.cmbHPosSeparator.Location = new System.Drawing.Point(260, 58);
			this.cmbHPosSeparator.Name = "cmbHPosSeparator";
			this.helpProvider.SetShowHelp(this.cmbHPosSeparator, true);
			this.cmbHPosSeparator.Size = new System.Drawing.Size(106, 24);
			this.cmbHPosSeparator.TabIndex = 11;
			this.cmbHPosSeparator.SelectedIndexChanged += new System.EventHandler(this.cmbDelimiters_SelectedIndexChanged);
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
			// rbHPosFixed
			// 
			this.helpProvider.SetHelpNavigator(this.rbHPosFixed, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbHPosFixed, "Определение позиций записи значения параметра указанием номера поля, окруженного " +
        "разделителями, в которое записывается значение параметра.");
			this.rbHPosFixed.Location = new System.Drawing.Point(10, 115);
			this.rbHPosFixed.Name = "rbHPosFixed";
			this.helpProvider.SetShowHelp(this.rbHPosFixed, true);
			this.rbHPosFixed.Size = new System.Drawing.Size(148, 22);
			this.rbHPosFixed.TabIndex = 15;
			this.rbHPosFixed.Text = "Фиксированная";
			// 
			// rbHPosFree
			// 
			this.rbHPosFree.Checked = true;
			this.helpProvider.SetHelpNavigator(this.rbHPosFree, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbHPosFree, "Определение позиций записи значения параметра относительно начала выбранной строки " +
        "файла.");
			this.rbHPosFree.Location = new System.Drawing.Point(10, 28);
			this.rbHPosFree.Name = "rbHPosFree";
			this.helpProvider.SetShowHelp(this.rbHPosFree, true);
			this.rbHPosFree.Size = new System.Drawing.Size(150, 22);
			this.rbHPosFree.TabIndex = 14;
			this.rbHPosFree.TabStop = true;
			this.rbHPosFree.Text = "Свободная";
			this.rbHPosFree.CheckedChanged += new System.EventHandler(this.rbHPosFree_CheckedChanged);
			// 
			// gbxTypeFormat
			// 
			this.gbxTypeFormat.Controls.Add(this.rbFormatExp);
			this.gbxTypeFormat.Controls.Add(this.rbFormatFloat);
			this.gbxTypeFormat.Controls.Add(this.rbFormatInteger);
			this.gbxTypeFormat.Location = new System.Drawing.Point(12, 431);
			this.gbxTypeFormat.Name = "gbxTypeFormat";
			this.helpProvider.SetShowHelp(this.gbxTypeFormat, false);
			this.gbxTypeFormat.Size = new System.Drawing.Size(166, 139);
			this.gbxTypeFormat.TabIndex = 8;
			this.gbxTypeFormat.TabStop = false;
			this.gbxTypeFormat.Text = "Тип формата";
			// 
			// rbFormatExp
			// 
			this.helpProvider.SetHelpNavigator(this.rbFormatExp, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbFormatExp, "Выбор экспоненциального формата данных.");
			this.rbFormatExp.Location = new System.Drawing.Point(10, 83);
			this.rbFormatExp.Name = "rbFormatExp";
			this.helpProvider.SetShowHelp(this.rbFormatExp, true);
			this.rbFormatExp.Size = new System.Drawing.Size(150, 19);
			this.rbFormatExp.TabIndex = 16;
			this.rbFormatExp.Text = "Экспоненциальный";
			this.rbFormatExp.CheckedChanged += new System.EventHandler(this.rbFormatExp_CheckedChanged);
			// 
			// rbFormatFloat
			// 
			this.helpProvider.SetHelpNavigator(this.rbFormatFloat, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbFormatFloat, "Выбор вещественного формата данных.");
			this.rbFormatFloat.Location = new System.Drawing.Point(10, 55);
			this.rbFormatFloat.Name = "rbFormatFloat";
			this.helpProvider.SetShowHelp(this.rbFormatFloat, true);
			this.rbFormatFloat.Size = new System.Drawing.Size(150, 19);
			this.rbFormatFloat.TabIndex = 15;
			this.rbFormatFloat.Text = "Вещественный";
			this.rbFormatFloat.CheckedChanged += new System.EventHandler(this.rbFormatFloat_CheckedChanged);
			// 
			// rbFormatInteger
			// 
			this.rbFormatInteger.Checked = true;
			this.helpProvider.SetHelpNavigator(this.rbFormatInteger, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbFormatInteger, "Выбор целочисленного формата данных.");
			this.rbFormatInteger.Location = new System.Drawing.Point(10, 28);
			this.rbFormatInteger.Name = "rbFormatInteger";
			this.helpProvider.SetShowHelp(this.rbFormatInteger, true);
			this.rbFormatInteger.Size = new System.Drawing.Size(150, 19);
			this.rbFormatInteger.TabIndex = 14;
			this.rbFormatInteger.TabStop = true;
			this.rbFormatInteger.Text = "Целый";
			this.rbFormatInteger.CheckedChanged += new System.EventHandler(this.rbFormatInteger_CheckedChanged);
			// 
			// gbxFormatOptions
			// 
			this.gbxFormatOptions.Controls.Add(this.nudFormatOptionsPrecision);
			this.gbxFormatOptions.Controls.Add(this.nudFormatOptionsLength);
			this.gbxFormatOptions.Controls.Add(this.chbFormatOptionsLeadingPlus);
			this.gbxFormatOptions.Controls.Add(this.chbFormatOptionsLeftJustify);
			this.gbxFormatOptions.Controls.Add(this.lblFormatOptionsPrecision);
			this.gbxFormatOptions.Controls.Add(this.lblFormatOptionsLength);
			this.gbxFormatOptions.Location = new System.Drawing.Point(180, 431);
			this.gbxFormatOptions.Name = "gbxFormatOptions";
			this.helpProvider.SetShowHelp(this.gbxFormatOptions, false);
			this.gbxFormatOptions.Size = new System.Drawing.Size(200, 139);
			this.gbxFormatOptions.TabIndex = 9;
			this.gbxFormatOptions.TabStop = false;
			this.gbxFormatOptions.Text = "Настройки формата";
			// 
			// nudFormatOptionsPrecision
			// 
			this.helpProvider.SetHelpNavigator(this.nudFormatOptionsPrecision, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudFormatOptionsPrecision, "Число отображаемых знаков после запятой.");
			this.nudFormatOptionsPrecision.Location = new System.Drawing.Point(112, 55);
			this.nudFormatOptionsPrecision.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudFormatOptionsPrecision.Name = "nudFormatOptionsPrecision";
			this.helpProvider.SetShowHelp(this.nudFormatOptionsPrecision, true);
			this.nudFormatOptionsPrecision.Size = new System.Drawing.Size(76, 22);
			this.nudFormatOptionsPrecision.TabIndex = 24;
			this.nudFormatOptionsPrecision.ValueChanged += new System.EventHandler(this.LenAndPrecsCtls_ValueChanged);
			this.nudFormatOptionsPrecision.Leave += new System.EventHandler(this.LenAndPrecsCtls_ValueChanged);
			// 
			// nudFormatOptionsLength
			// 
			this.helpProvider.SetHelpNavigator(this.nudFormatOptionsLength, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudFormatOptionsLength, "Число позиций, отводимых под запись значения параметра в строке файла ввода данных" +
        ".");
			this.nudFormatOptionsLength.Location = new System.Drawing.Point(112, 28);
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
			this.nudFormatOptionsLength.Size = new System.Drawing.Size(76, 22);
			this.nudFormatOptionsLength.TabIndex = 23;
			this.nudFormatOptionsLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudFormatOptionsLength.ValueChanged += new System.EventHandler(this.LenAndPrecsCtls_ValueChanged);
			this.nudFormatOptionsLength.Leave += new System.EventHandler(this.LenAndPrecsCtls_ValueChanged);
			// 
			// chbFormatOptionsLeadingPlus
			// 
			this.helpProvider.SetHelpNavigator(this.chbFormatOptionsLeadingPlus, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.chbFormatOptionsLeadingPlus, "Принудительная расстановка знака (+) перед положительными значениями параметра.");
			this.chbFormatOptionsLeadingPlus.Location = new System.Drawing.Point(10, 111);
			this.chbFormatOptionsLeadingPlus.Name = "chbFormatOptionsLeadingPlus";
			this.helpProvider.SetShowHelp(this.chbFormatOptionsLeadingPlus, true);
			this.chbFormatOptionsLeadingPlus.Size = new System.Drawing.Size(182, 22);
			this.chbFormatOptionsLeadingPlus.TabIndex = 22;
			this.chbFormatOptionsLeadingPlus.Text = "знак полож. числа";
			// 
			// chbFormatOptionsLeftJustify
			// 
			this.helpProvider.SetHelpNavigator(this.chbFormatOptionsLeftJustify, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.chbFormatOptionsLeftJustify, "Выравнивание значения параметра в отведенных для его записи позициях по левому кр" +
        "аю.");
			this.chbFormatOptionsLeftJustify.Location = new System.Drawing.Point(10, 83);
			this.chbFormatOptionsLeftJustify.Name = "chbFormatOptionsLeftJustify";
			this.helpProvider.SetShowHelp(this.chbFormatOptionsLeftJustify, true);
			this.chbFormatOptionsLeftJustify.Size = new System.Drawing.Size(182, 22);
			this.chbFormatOptionsLeftJustify.TabIndex = 21;
			this.chbFormatOptionsLeftJustify.Text = "по левому краю";
			this.chbFormatOptionsLeftJustify.CheckedChanged += new System.EventHandler(this.chbFormatOptionsLeftJustify_CheckedChanged);
			// 
			// lblFormatOptionsPrecision
			// 
			this.lblFormatOptionsPrecision.Location = new System.Drawing.Point(10, 55);
			this.lblFormatOptionsPrecision.Name = "lblFormatOptionsPrecision";
			this.helpProvider.SetShowHelp(this.lblFormatOptionsPrecision, false);
			this.lblFormatOptionsPrecision.Size = new System.Drawing.Size(78, 22);
			this.lblFormatOptionsPrecision.TabIndex = 19;
			this.lblFormatOptionsPrecision.Text = "Точность:";
			this.lblFormatOptionsPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFormatOptionsLength
			// 
			this.lblFormatOptionsLength.Location = new System.Drawing.Point(10, 28);
			this.lblFormatOptionsLength.Name = "lblFormatOptionsLength";
			this.helpProvider.SetShowHelp(this.lblFormatOptionsLength, false);
			this.lblFormatOptionsLength.Size = new System.Drawing.Size(78, 22);
			this.lblFormatOptionsLength.TabIndex = 17;
			this.lblFormatOptionsLength.Text = "Длина:";
			this.lblFormatOptionsLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chbTransfer
			// 
			this.helpProvider.SetHelpKeyword(this.chbTransfer, "");
			this.helpProvider.SetHelpNavigator(this.chbTransfer, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.chbTransfer, "Установите флажок, чтобы данный параметр сделать трансфер параметром");
			this.chbTransfer.Location = new System.Drawing.Point(10, 37);
			this.chbTransfer.Name = "chbTransfer";
			this.chbTransfer.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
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
			this.pbParamRefID.Location = new System.Drawing.Point(357, 36);
			this.pbParamRefID.Name = "pbParamRefID";
			this.helpProvider.SetShowHelp(this.pbParamRefID, true);
			this.pbParamRefID.Size = new System.Drawing.Size(29, 25);
			this.pbParamRefID.TabIndex = 15;
			this.pbParamRefID.Text = "...";
			this.pbParamRefID.Click += new System.EventHandler(this.pbParamRefID_Click);
			// 
			// dfParamRefName
			// 
			this.dfParamRefName.Enabled = false;
			this.helpProvider.SetHelpKeyword(this.dfParamRefName, "");
			this.helpProvider.SetHelpNavigator(this.dfParamRefName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfParamRefName, "Имя параметра источника для трансфер параметра.");
			this.dfParamRefName.Location = new System.Drawing.Point(170, 37);
			this.dfParamRefName.Name = "dfParamRefName";
			this.helpProvider.SetShowHelp(this.dfParamRefName, false);
			this.dfParamRefName.Size = new System.Drawing.Size(179, 22);
			this.dfParamRefName.TabIndex = 16;
			this.dfParamRefName.Text = "dfParamRefName";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// tbDummyParamIn
			// 
			this.helpProvider.SetHelpKeyword(this.tbDummyParamIn, "Setting_project/Auto/Input_parameter/Setting_input_parameter.htm");
			this.helpProvider.SetHelpNavigator(this.tbDummyParamIn, System.Windows.Forms.HelpNavigator.Topic);
			this.tbDummyParamIn.Location = new System.Drawing.Point(13, 577);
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
			this.tbDummyParamTransfer.Location = new System.Drawing.Point(61, 577);
			this.tbDummyParamTransfer.Name = "tbDummyParamTransfer";
			this.helpProvider.SetShowHelp(this.tbDummyParamTransfer, true);
			this.tbDummyParamTransfer.Size = new System.Drawing.Size(38, 22);
			this.tbDummyParamTransfer.TabIndex = 18;
			this.tbDummyParamTransfer.Text = "textBox1";
			this.tbDummyParamTransfer.Visible = false;
			// 
			// chbLinkedToFile
			// 
			this.chbLinkedToFile.AutoSize = true;
			this.chbLinkedToFile.Checked = true;
			this.chbLinkedToFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.helpProvider.SetHelpKeyword(this.chbLinkedToFile, "");
			this.helpProvider.SetHelpNavigator(this.chbLinkedToFile, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.chbLinkedToFile, "");
			this.chbLinkedToFile.Location = new System.Drawing.Point(10, 114);
			this.chbLinkedToFile.Name = "chbLinkedToFile";
			this.chbLinkedToFile.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.helpProvider.SetShowHelp(this.chbLinkedToFile, true);
			this.chbLinkedToFile.Size = new System.Drawing.Size(147, 21);
			this.chbLinkedToFile.TabIndex = 19;
			this.chbLinkedToFile.Text = "Связан с файлом";
			this.chbLinkedToFile.CheckedChanged += new System.EventHandler(this.chbLinkedToFile_CheckedChanged);
			// 
			// lblParamStringID
			// 
			this.lblParamStringID.AutoSize = true;
			this.helpProvider.SetHelpKeyword(this.lblParamStringID, "Индекс параметра (ID)");
			this.lblParamStringID.Location = new System.Drawing.Point(353, 13);
			this.lblParamStringID.Name = "lblParamStringID";
			this.helpProvider.SetShowHelp(this.lblParamStringID, true);
			this.lblParamStringID.Size = new System.Drawing.Size(113, 17);
			this.lblParamStringID.TabIndex = 20;
			this.lblParamStringID.Text = "lblParamStringID";
			// 
			// dfParamDesc
			// 
			this.helpProvider.SetHelpKeyword(this.dfParamDesc, "");
			this.helpProvider.SetHelpNavigator(this.dfParamDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfParamDesc, "Поле ввода имени параметра.");
			this.dfParamDesc.Location = new System.Drawing.Point(170, 67);
			this.dfParamDesc.Multiline = true;
			this.dfParamDesc.Name = "dfParamDesc";
			this.helpProvider.SetShowHelp(this.dfParamDesc, true);
			this.dfParamDesc.Size = new System.Drawing.Size(216, 68);
			this.dfParamDesc.TabIndex = 22;
			this.dfParamDesc.Text = "dfParamDesc";
			this.dfParamDesc.TextChanged += new System.EventHandler(this.dfParamDesc_TextChanged);
			// 
			// lblParamDesc
			// 
			this.helpProvider.SetHelpKeyword(this.lblParamDesc, "");
			this.helpProvider.SetHelpNavigator(this.lblParamDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.lblParamDesc.Location = new System.Drawing.Point(12, 67);
			this.lblParamDesc.Name = "lblParamDesc";
			this.helpProvider.SetShowHelp(this.lblParamDesc, false);
			this.lblParamDesc.Size = new System.Drawing.Size(158, 22);
			this.lblParamDesc.TabIndex = 21;
			this.lblParamDesc.Text = "Описание параметра:";
			// 
			// lblParamsAutoselect
			// 
			this.helpProvider.SetHelpKeyword(this.lblParamsAutoselect, "");
			this.helpProvider.SetHelpNavigator(this.lblParamsAutoselect, System.Windows.Forms.HelpNavigator.Topic);
			this.lblParamsAutoselect.Location = new System.Drawing.Point(10, 9);
			this.lblParamsAutoselect.Name = "lblParamsAutoselect";
			this.helpProvider.SetShowHelp(this.lblParamsAutoselect, false);
			this.lblParamsAutoselect.Size = new System.Drawing.Size(158, 22);
			this.lblParamsAutoselect.TabIndex = 23;
			this.lblParamsAutoselect.Text = "Способ автопоиска:";
			// 
			// cmbParamsAutoselect
			// 
			this.cmbParamsAutoselect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider.SetHelpNavigator(this.cmbParamsAutoselect, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cmbParamsAutoselect, "Выбор ссылочной строки, относительно которой будет определена строка записи значе" +
        "ния параметра.");
			this.cmbParamsAutoselect.Location = new System.Drawing.Point(170, 9);
			this.cmbParamsAutoselect.Name = "cmbParamsAutoselect";
			this.helpProvider.SetShowHelp(this.cmbParamsAutoselect, true);
			this.cmbParamsAutoselect.Size = new System.Drawing.Size(215, 24);
			this.cmbParamsAutoselect.TabIndex = 12;
			this.cmbParamsAutoselect.SelectedIndexChanged += new System.EventHandler(this.cmbParamsAutodetect_SelectedIndexChanged);
			// 
			// cmbParamsAuthoselectDelimiter
			// 
			this.cmbParamsAuthoselectDelimiter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.helpProvider.SetHelpNavigator(this.cmbParamsAuthoselectDelimiter, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.cmbParamsAuthoselectDelimiter, "Выбор символов-разделителей.");
			this.cmbParamsAuthoselectDelimiter.Location = new System.Drawing.Point(170, 67);
			this.cmbParamsAuthoselectDelimiter.Name = "cmbParamsAuthoselectDelimiter";
			this.helpProvider.SetShowHelp(this.cmbParamsAuthoselectDelimiter, true);
			this.cmbParamsAuthoselectDelimiter.Size = new System.Drawing.Size(106, 24);
			this.cmbParamsAuthoselectDelimiter.TabIndex = 21;
			this.cmbParamsAuthoselectDelimiter.SelectedIndexChanged += new System.EventHandler(this.cmbDelimiters_SelectedIndexChanged);
			// 
			// lblParamsAuthoselectDelimiter
			// 
			this.lblParamsAuthoselectDelimiter.Location = new System.Drawing.Point(10, 64);
			this.lblParamsAuthoselectDelimiter.Name = "lblParamsAuthoselectDelimiter";
			this.helpProvider.SetShowHelp(this.lblParamsAuthoselectDelimiter, false);
			this.lblParamsAuthoselectDelimiter.Size = new System.Drawing.Size(112, 23);
			this.lblParamsAuthoselectDelimiter.TabIndex = 20;
			this.lblParamsAuthoselectDelimiter.Text = "Разделитель:";
			this.lblParamsAuthoselectDelimiter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 154);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(77, 17);
			this.label1.TabIndex = 24;
			this.label1.Text = "Значение:";
			// 
			// dfInitValue
			// 
			this.dfInitValue.Location = new System.Drawing.Point(172, 151);
			this.dfInitValue.Name = "dfInitValue";
			this.dfInitValue.Size = new System.Drawing.Size(98, 22);
			this.dfInitValue.TabIndex = 25;
			this.dfInitValue.Validating += new System.ComponentModel.CancelEventHandler(this.dfInitValue_Validating);
			// 
			// pbClear2FileValue
			// 
			this.pbClear2FileValue.Location = new System.Drawing.Point(276, 138);
			this.pbClear2FileValue.Name = "pbClear2FileValue";
			this.pbClear2FileValue.Size = new System.Drawing.Size(110, 43);
			this.pbClear2FileValue.TabIndex = 26;
			this.pbClear2FileValue.Text = "Загрузить\r\nиз файла";
			this.pbClear2FileValue.UseVisualStyleBackColor = true;
			this.pbClear2FileValue.Click += new System.EventHandler(this.pbClear2FileValue_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// dlgParamNew
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(392, 624);
			this.Controls.Add(this.pbClear2FileValue);
			this.Controls.Add(this.dfInitValue);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmbParamsAuthoselectDelimiter);
			this.Controls.Add(this.lblParamsAuthoselectDelimiter);
			this.Controls.Add(this.cmbParamsAutoselect);
			this.Controls.Add(this.dfParamDesc);
			this.Controls.Add(this.lblParamDesc);
			this.Controls.Add(this.chbLinkedToFile);
			this.Controls.Add(this.dfParamRefName);
			this.Controls.Add(this.tbDummyParamTransfer);
			this.Controls.Add(this.tbDummyParamIn);
			this.Controls.Add(this.dfParamName);
			this.Controls.Add(this.pbParamRefID);
			this.Controls.Add(this.chbTransfer);
			this.Controls.Add(this.gbxFormatOptions);
			this.Controls.Add(this.gbxTypeFormat);
			this.Controls.Add(this.gbxHPos);
			this.Controls.Add(this.gbxVPos);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.lblParamStringID);
			this.Controls.Add(this.lblParamsAutoselect);
			this.Controls.Add(this.lblParamName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgParamNew";
			this.helpProvider.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Param specifications";
			this.Load += new System.EventHandler(this.dlgParamNew_Load);
			this.Shown += new System.EventHandler(this.dlgParamNew_Shown);
			this.gbxVPos.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudVPosLineNumber)).EndInit();
			this.gbxHPos.ResumeLayout(false);
			this.gbxHPos.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudHPosStartCol)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHPosLineNumber)).EndInit();
			this.gbxTypeFormat.ResumeLayout(false);
			this.gbxFormatOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsPrecision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudFormatOptionsLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Recomputes OK and the source button from the current type and name. A transfer parameter
		/// needs a chosen source; any other parameter needs a non-blank name. Example: a transfer
		/// parameter with m_sParamRefID "12" enables OK, and an input parameter named "  " disables
		/// it.
		/// </summary>
		protected void ResetButtonsEnabled()
		{
			bool isParam = nmFileParamType.Parameter == (m_ParamType);
			bool okEnabled = !ReadOnly && (isParam
                ? m_sParamRefID.Length > 0 && !m_sParamRefID.Equals(nmParamNameConst.csNotSelected)
                : !string.IsNullOrWhiteSpace(dfParamName.Text));

			// SwitchEnabledWithHelp is used for these controls, so help availability follows the
			// enabled state.
			nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbParamRefID, !ReadOnly & isParam);
			nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.pbOk, okEnabled);
			
			// Name fields become read-only rather than disabled, so their text can still be
			// selected.
			dfParamName.ReadOnly 
				= dfParamRefName.ReadOnly 
				= ReadOnly;

			dfParamDesc.ReadOnly = ReadOnly;
            dfInitValue.ReadOnly = ReadOnly;

			// Position and format inputs are tied to ReadOnly only; the Multi block below can
			// switch them off again.
			cmbVPosRefPoint.Enabled
				= nudVPosLineNumber.Enabled
				= nudFormatOptionsLength.Enabled
				= rbHPosFree.Enabled
				= rbHPosFixed.Enabled
				= rbFormatExp.Enabled
				= rbFormatFloat.Enabled
				= rbFormatInteger.Enabled
				= !ReadOnly;

			// The final enabled state of the source button also depends on the transfer box being
			// enabled and checked.
			pbParamRefID.Enabled = !ReadOnly && chbTransfer.Enabled && chbTransfer.Checked;


			// Runs last so multi mode disables the per-parameter fields whatever the lines above
			// set.
			if (this.Multi)
            {
				pbParamRefID.Enabled
					= nudVPosLineNumber.Enabled
					= nudHPosLineNumber.Enabled
					= nudHPosStartCol.Enabled
					= nudFormatOptionsLength.Enabled
					= nudFormatOptionsPrecision.Enabled
					= chbFormatOptionsLeftJustify.Enabled
					= chbFormatOptionsLeadingPlus.Enabled
					= rbFormatExp.Enabled
					= rbFormatFloat.Enabled
					= rbFormatInteger.Enabled
					= false;
			}


		}

        /// <summary>
        /// Casts the combo index straight to the enum, so the item order added in
        /// InitTextValuesnmProjSettingsdlgParamNew must match the enum order; no selection yields
        /// -1.
        /// </summary>
        public ParamsAutoselectModes ParamsAutoselectMode => (ParamsAutoselectModes)this.cmbParamsAutoselect.SelectedIndex;

        /// <summary>
        /// The actual autoselect delimiter string, including a custom one entered through the
        /// "Other" item.
        /// </summary>
        private string _paramsAutoselectDelimiterOther = nmSeparatorConst.csSeparatorDefault;

		/// <summary>
		/// Example of the getter: with no selection or with the "Other" caption selected it returns
		/// the stored string; for any other caption it returns nmSeparator.FromCaption of that
		/// caption.
		/// </summary>
		public string ParamsAutoselectDelimiter
        {
			get
            {
				if (this.cmbParamsAuthoselectDelimiter.SelectedIndex < 0)
					return this._paramsAutoselectDelimiterOther;

				string selValue
					= this.cmbParamsAuthoselectDelimiter.SelectedItem.ToString();

				if (selValue == nmSeparatorConst.csSeparatorCaptionOther)
					return _paramsAutoselectDelimiterOther;

				return nmSeparator.FromCaption(selValue);
			}
			// Switches the handler flag off while selecting the caption, so setting SelectedItem
			// cannot open the custom-separator dialog; the old flag value is restored in finally.
			set
            {
				bool bSelectedIndexChangedEventHandlerEnabled = m_bSelectedIndexChangedEventHandlerEnabled;
				m_bSelectedIndexChangedEventHandlerEnabled = false;
				try
                {
					this._paramsAutoselectDelimiterOther = value;
					this.cmbParamsAuthoselectDelimiter.SelectedItem 
						= nmSeparator.ToCaption(value);
				}
				finally
                {
					m_bSelectedIndexChangedEventHandlerEnabled 
						= bSelectedIndexChangedEventHandlerEnabled;
				}
			}
		}

		/// <summary>
		/// Raised while controls are rebuilt, so programmatic changes to the description box do not
		/// overwrite _paramDesc.
		/// </summary>
		private bool _ignore_dfParamDesc_TextChanged;

		/// <summary>
		/// Re-applies layout, captions, enabled states and help keywords from Multi, ReadOnly, type
		/// and check boxes, then re-highlights. Returns false before Init completes or when the
		/// highlight fails; rbHPosFree_CheckedChanged uses that to undo the change.
		/// </summary>
		public bool ReInitDialogControls()
        {
			if (!_inited)
				return false;

			bool ignore_dfParamDesc_TextChanged = this._ignore_dfParamDesc_TextChanged;
			this._ignore_dfParamDesc_TextChanged = true;
			try
			{
				this.chbTransfer.Visible
					= this.dfParamRefName.Visible
					= this.pbParamRefID.Visible
					= !this.Multi;

				this.lblParamsAutoselect.Visible
					= this.cmbParamsAutoselect.Visible
					= this.Multi;

				// In multi mode the name row moves below the autoselect combo; otherwise it takes
				// the combo's hidden place.
				if (this.Multi)
				{
					this.lblParamName.Top = this.dfParamName.Top
						= this.cmbParamsAutoselect.Bottom + 4;
				}
				else
				{
					this.lblParamName.Top = this.dfParamName.Top
						= this.cmbParamsAutoselect.Top;
				}

				// In multi mode the name is only editable when the autoselect mode is
				// ByNameAndGroup.
				this.lblParamName.Enabled = this.dfParamName.Enabled
					= !this.Multi ||
						this.cmbParamsAutoselect.SelectedIndex == (int)ParamsAutoselectModes.ByNameAndGroup
						;
				// The description box is placed below the delimiter combo or in its place, and in
				// both cases stretched down to 2 pixels above pbClear2FileValue.
				if (this.Multi)
				{
					this.lblParamsAuthoselectDelimiter.Visible = this.cmbParamsAuthoselectDelimiter.Visible = true;
					this.lblParamDesc.Top = this.dfParamDesc.Top
						= this.cmbParamsAuthoselectDelimiter.Bottom + 2;
					this.dfParamDesc.Height = pbClear2FileValue.Top - dfParamDesc.Top - 2;
				}
				else
				{
					this.lblParamsAuthoselectDelimiter.Visible
						= this.cmbParamsAuthoselectDelimiter.Visible
						= false;

					this.lblParamDesc.Top = this.dfParamDesc.Top
						= this.cmbParamsAuthoselectDelimiter.Top;

					this.dfParamDesc.Height = pbClear2FileValue.Top - dfParamDesc.Top - 2;


				}



				// Snapshot of the current inputs, used here only for its ID; it stays blank while
				// m_nmfpiCur is unbound.
				nmFileParamInfo nmfpiNew = ParamInfoFillNew();

				switch (m_ParamType)
                {
					case nmFileParamType.In:
					case nmFileParamType.Parameter:
						
							this.Text = m_ParamType == nmFileParamType.In
								? (this.Multi ? nmMUISupport.dlgParamsInputCaption : nmMUISupport.dlgParamInputCaption)
								: nmMUISupport.dlgParamTransferCaption;

							this.lblParamName.Text = this.Multi ? nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamsName_Text : nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamName_Text;
							// Turning a parameter into a transfer is only offered when m_ProjInfo
							// reports no reference to its ID, and never in multi or read-only
							// mode.
							this.chbTransfer.Enabled = !this.ReadOnly && !this.Multi && m_ProjInfo != null && !m_ProjInfo.IdExistsRef(nmfpiNew.ID);
                        break;

					default:
						break;
				}

				// The initial value can be edited only for a single parameter that is not a
				// transfer.
				this.pbClear2FileValue.Enabled
					= this.dfInitValue.Enabled
					= !this.Multi && !(m_ParamType == nmFileParamType.Parameter );

				if (m_ParamType == nmFileParamType.In)
					SetHelpProviderKeyword(helpProvider.GetHelpKeyword(tbDummyParamIn));

				if (m_ParamType == nmFileParamType.Parameter)
					SetHelpProviderKeyword(helpProvider.GetHelpKeyword(tbDummyParamTransfer));

				bool isParam = (nmFileParamType.Parameter == m_ParamType);
				// If this changes the box, chbTransfer_CheckedChanged runs, finds the type already
				// matching and calls this method again; the nested run assigns the same value, so
				// no further event fires.
				this.chbTransfer.Checked = isParam;

				ResetButtonsEnabled();

                // A non-transfer parameter keeps no source, so both the stored ID and its
                // displayed name return to the sentinel.
                if (!isParam)
                {
                    m_sParamRefID = nmParamNameConst.csNotSelected;
                    dfParamRefName.Text = nmParamNameConst.csNotSelected;
                }

				// Free positioning uses the field number, separator and trim box; fixed
				// positioning uses only the start column. The number boxes also stay off in multi
				// mode.
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudHPosLineNumber, !ReadOnly && !Multi && rbHPosFree.Checked);
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, cmbHPosSeparator, !ReadOnly && rbHPosFree.Checked);
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, cbxTrimField, !ReadOnly && rbHPosFree.Checked);
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudHPosStartCol, !ReadOnly && !Multi && rbHPosFixed.Checked);

				// Precision is meaningless for integers, so it is enabled only for float and
				// exponential formats.
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, nudFormatOptionsPrecision, !ReadOnly && !Multi && !rbFormatInteger.Checked);
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chbFormatOptionsLeadingPlus, !ReadOnly && !Multi);
				nmHelpDriver.SwitchEnabledWithHelp(helpProvider, chbFormatOptionsLeftJustify, !ReadOnly && !Multi);

				this.chbLinkedToFile.Enabled = !this.ReadOnly && !this.Multi;
				// All position and format groups depend on file linking; an SQL-linked parameter
				// has no place in the file.
				this.gbxVPos.Enabled = this.gbxTypeFormat.Enabled = this.gbxHPos.Enabled = this.gbxFormatOptions.Enabled
					= chbLinkedToFile.Enabled && chbLinkedToFile.Checked;

				// Exponential output needs at least the six characters of "0E+000", so the minimum
				// length is 6; other formats allow 1. Raising Minimum above the current Value also
				// raises Value, which fires the length box's ValueChanged.
				nudFormatOptionsLength.Minimum = rbFormatExp.Checked ? new decimal("0E+000".Length) : 1;
				return SelectParam();
			}
			finally
			{
				// Restores the caller's flag rather than clearing it, because
				// chbTransfer_CheckedChanged and pbParamRefID_Click call this method while already
				// holding the flag.
				this._ignore_dfParamDesc_TextChanged = ignore_dfParamDesc_TextChanged;
			}

		}

		/// <summary>
		/// Both separator combos share one caption array, so their items are caption strings;
		/// nmSeparator.FromCaption and ToCaption convert between captions and separator strings.
		/// </summary>
		protected void SeparatorComboInit()
		{
			var initItems = new object[]
				{
					nmSeparatorConst.csSeparatorCaptionComma,
					nmSeparatorConst.csSeparatorCaptionPoint,
					nmSeparatorConst.csSeparatorCaptionSemicolon,
					nmSeparatorConst.csSeparatorCaptionSpace,
					nmSeparatorConst.csSeparatorCaptionTab,
					nmSeparatorConst.csSeparatorCaptionOther
				};
            cmbHPosSeparator.Items.AddRange(initItems);
			this.cmbHPosSeparator.SelectedItem = nmSeparatorConst.csSeparatorCaptionDefault;

			cmbParamsAuthoselectDelimiter.Items.AddRange(initItems);
			this.cmbParamsAuthoselectDelimiter.SelectedItem = nmSeparatorConst.csSeparatorCaptionDefault;
		}

		/// <summary>
		/// The horizontal separator string actually in use, including a custom one; ParamSeparator
		/// returns this rather than the combo caption.
		/// </summary>
		protected string m_SeparatorOther 
			= nmSeparatorConst.csSeparatorDefault;

		/// <summary>
		/// Cleared while code sets a separator caption, so cmbDelimiters_SelectedIndexChanged
		/// ignores that change.
		/// </summary>
		protected bool m_bSelectedIndexChangedEventHandlerEnabled 
			= true;

		/// <summary>
		/// RefPoints index of the last applied reference point, with -1 meaning top of file;
		/// RecalcParamOnRefPointChanged measures the line shift from it.
		/// </summary>
		protected int m_iRefPointIndexOld = -1;

		/// <summary>
		/// Copies every Param* property into the given object; nothing is written while m_nmfpiCur
		/// is unbound, so the target keeps its defaults.
		/// </summary>
		protected void ParamInfoFill(nmFileParamInfo nmfpi)
		{
			if (null == m_nmfpiCur)
				return ;
			nmfpi.FieldNumber 
				= ParamFieldNumber;

			nmfpi.LineNumber
				= ParamLineNumber;

			nmfpi.Name
				= ParamName;

			nmfpi.PosType
				= ParamPosType;

			// The combo index is converted to a RefPoints index; when Item yields no reference
			// point, RefPointID is stored as 0.
			nmRefPoint nmrpCur 
				= m_nmdfiCur.RefPoints.Item(ParamRefPointArrIndex);
			nmfpi.RefPointID
				= null != nmrpCur 
					? nmrpCur.ID
					: 0;

			nmfpi.Separator
				= ParamSeparator;


			nmfpi.TrimField = ParamTrimField;

			nmfpi.StartColumn
				= ParamStartColumn;

			nmfpi.Format.FormatType
				= ParamTypeFormat;

			nmfpi.Format.LeadingPlus
				= ParamTypeFormatLeadingPlus;

			nmfpi.Format.LeftJustify
				= ParamTypeFormatLeftJustify;

			nmfpi.Format.Length
				= ParamTypeFormatLength;

			nmfpi.Format.Precision
				= ParamTypeFormatPrecision;

			nmfpi.ID
				= ParamID;

			nmfpi.Type
				= ParamType;

			// RefID reads 0 unless the type is Parameter, so a non-transfer parameter never keeps
			// a stale source.
			nmfpi.RefID
				= ParamRefID;

			nmfpi.LinkType 
				= ParamLinkType;

		}

		/// <summary>
		/// A fresh object lets SelectParam and the type checks compute positions without touching
		/// the bound parameter.
		/// </summary>
		protected nmFileParamInfo ParamInfoFillNew()
		{
			nmFileParamInfo nmfpiNew = new nmFileParamInfo();
			ParamInfoFill(nmfpiNew);

			return nmfpiNew;
		}

		/// <summary>
		/// Checks the current settings against the file text: the position must be computable, must
		/// not overlap another parameter, must lie on one line, must meet length and precision
		/// minimums, and the selected text must read as a number. Every failure shows a warning and
		/// returns false; only the last check can be overridden by answering OK.
		/// </summary>
		private bool FileLinkedParamCheckCorrect(nmFileParamInfo nmfpi)
        {
			nmElemTextPos paramPos = null;
			try
            {
				// A position that cannot be computed raises an exception here; it becomes a
				// warning and a false result.
				paramPos = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, nmfpi);
			}
			catch (System.Exception exc)
			{
				nmMessageBox.Show(
					exc.Message,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				return false;
			}
            if (paramPos.iStart < 0 || paramPos.iLen < 0)
                return false;
			// The bound parameter's own index is passed so it is not reported as overlapping
			// itself; a new parameter has index -1.
			if (nmRichEditHelper.ParamPosIntersectCln(
				m_RichTextBox, m_nmdfiCur,
				paramPos,
				m_nmdfiCur.Params.IndexOf(m_nmfpiCur),
				false
			) != null)
			{
				nmMessageBox.Show(this,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorText,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				return false;
			}


			if (!nmRichEditHelper.TextIsOneLine(m_RichTextBox, paramPos.iStart, paramPos.iLen))
			{
				nmMessageBox.Show(this,
					nmMUISupport.dlgOutParamNewNotIsOneLineErrorText,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				return false;
			}

			// Re-highlights the new position before recolouring it in the viewer.
			SelectParam();
			if (null != paramPos && paramPos.iStart >= 0 && paramPos.iLen >= 0)
			{
				nmRichEditHelper.ToColorParam(m_RichTextBox, paramPos, true, nmfpi);
			}

			#region Проверка введённых длины и точности
			// A forced plus sign takes one character, so the length must be at least 2 when it is
			// on and at least 1 otherwise.
			if ((nudFormatOptionsLength.Value < 2) && chbFormatOptionsLeadingPlus.Checked)
			{
				nmMessageBox.Show(this,
					string.Format(nmMUISupport.dlgOutParamNewLengthMinErrorText, "2"),
					nmMUISupport.dlgOutParamNewLengthLessPrecisiontErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				return false;
			}
			else if ((nudFormatOptionsLength.Value < 1) && (false == chbFormatOptionsLeadingPlus.Checked))
			{
				nmMessageBox.Show(this,
					string.Format(nmMUISupport.dlgOutParamNewLengthMinErrorText, "1"),
					nmMUISupport.dlgOutParamNewLengthLessPrecisiontErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				return false;
			}

			// For floats, length minus precision must leave room for the integer part and the
			// point. Example: length 8 and precision 6 leave 2, enough even with a plus sign;
			// length 8 and precision 8 leave 0 and fail.
			if (rbFormatFloat.Checked)
			{
				decimal iTmp = nudFormatOptionsLength.Value - nudFormatOptionsPrecision.Value;
				if (chbFormatOptionsLeadingPlus.Checked)
				{
					if (iTmp < 2)
					{
						nmMessageBox.Show(this,
							string.Format(nmMUISupport.dlgOutParamNewLengthLessPrecisionMinErrorText, "2"),
							nmMUISupport.dlgOutParamNewLengthLessPrecisiontErrorCaption,
							MessageBoxButtons.OK, MessageBoxIcon.Warning
						);
						return false;
					}
				}
				else if (iTmp <= 0)
				{
					nmMessageBox.Show(this,
						nmMUISupport.dlgOutParamNewLengthLessPrecisionErrorText,
						nmMUISupport.dlgOutParamNewLengthLessPrecisiontErrorCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning
					);
					return false;
				}
			}
			else if (rbFormatExp.Checked)
			{
				decimal iTmp = nudFormatOptionsLength.Value - nudFormatOptionsPrecision.Value;
				if (chbFormatOptionsLeadingPlus.Checked)
				{
					if (iTmp < 7)
					{
						nmMessageBox.Show(this,
							string.Format(nmMUISupport.dlgOutParamNewLengthLessPrecisionMinErrorText, "7"),
							nmMUISupport.dlgOutParamNewLengthLessPrecisiontErrorCaption,
							MessageBoxButtons.OK, MessageBoxIcon.Warning
						);
						return false;
					}
				}
				else if (iTmp < 6)
				{
					nmMessageBox.Show(this,
						string.Format(nmMUISupport.dlgOutParamNewLengthLessPrecisionMinErrorText, "6"),
						nmMUISupport.dlgOutParamNewLengthLessPrecisiontErrorCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning
					);
					return false;
				}
			}
			#endregion

			#region Выбранное значение должно быть вещественным
			// Выбранное значение должно быть вещественным
			string sValue = m_RichTextBox.SelectedText;
			// Applies the trim setting, so the check sees the same text the parameter will read.
			nmfpi.TrimFieldGetValue(ref sValue);

			// Standard models not using the web editor choose their own number culture: the
			// official editor uses the UI culture, and the others use a copy of the current
			// culture, so changing the separator leaves the thread culture untouched. The
			// other-editor type forces a comma.
			System.Globalization.CultureInfo cultureInfo 
				= System.Globalization.CultureInfo.CurrentCulture;
			if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.standartModel &&
				m_nmmiCur.DividerType != nmModelDividerType.WebFormEditor
				)
			{
				cultureInfo
					= nmModelDividerType.OfficialFormEditor == m_nmmiCur.DividerType
					? System.Globalization.CultureInfo.CurrentUICulture
					: (System.Globalization.CultureInfo) 
						System.Globalization.CultureInfo.CurrentCulture.Clone();
				if (m_nmmiCur.DividerType == nmModelDividerType.OtherFormEditor)
				{
					cultureInfo.NumberFormat.NumberDecimalSeparator = ",";
				}
			}

			// NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
			// spaces, but no thousands separators. Example: under the comma culture "1,5" and
			// "-2,5E+03" pass, while "1 000" fails.
			if(
				!double.TryParse(sValue, System.Globalization.NumberStyles.Float, cultureInfo, out double res)
			)
			{
				// Only Cancel rejects; OK accepts the non-numeric text.
				if (DialogResult.OK != nmMessageBox.Show(this,
					string.Format(
						nmMUISupport.dlgOutParamNewSelectedNotDoubleErrorText,
						sValue
					),
					nmMUISupport.dlgOutParamNewSelectedNotDoubleErrorCaption,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning
				)) return false;
			}
			#endregion

			return true;
		}

		/// <summary>
		/// Multi mode skips every check; otherwise the project validates the name, and only
		/// file-linked parameters go on to the file checks.
		/// </summary>
		protected bool BeforeEndDialogOk(nmFileParamInfo nmfpi)
        {
			if (this.Multi) return true;

			if (!m_ProjInfo.CheckNewParamName(this, nmfpi))
				return false;

            if (nmFileParamLinkType.File != ParamLinkType)
				return true;

			return FileLinkedParamCheckCorrect(nmfpi);
		}

		/// <summary>
		/// Highlights in the viewer where the current inputs point. It returns silently before
		/// InitAfterLoad, in multi mode, while unbound, or during another selection. Failures are
		/// rethrown with only the extracted crash message, for SelectParam or the numeric handler
		/// to show.
		/// </summary>
		protected void SelectParamInternal()
		{
			if (!m_bSelectParamEnabled)
				return;

			if (this.Multi) return;

			if (null == m_RichTextBox || null == m_nmdfiCur)
				return;
			try
			{
				m_bSelectParamEnabled = false;
				nmFileParamInfo nmfpiNew = ParamInfoFillNew();

				nmElemTextPos paramPos 
					= nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, nmfpiNew);
				if (null != paramPos && paramPos.iStart >= 0 && paramPos.iLen >= 0)
				{
					// Selects iSelStart/iSelLen, the selection range reported by ParamPosGet,
					// rather than the value range iStart/iLen.
					m_RichTextBox.Select(paramPos.iSelStart, paramPos.iSelLen);
				}
				else
				{
					m_RichTextBox.ClearSelection();
				}
			}
			catch(Exception exc)
			{
				throw new Exception(nmProjInfoHelper.CrashInfoMsgExtract(exc.Message));
			}
			finally
			{
				m_bSelectParamEnabled = true;
			}
		}


		/// <summary>
		/// Shows the string ID of the parameter this one ultimately reads from: a transfer with a
		/// source uses the source ID, and getTransferBaseSource follows the chain to its base. An
		/// ID of 0 leaves the label and width unchanged.
		/// </summary>
		private void UpdateParamStringID()
        {
			object ee = null;

			uint finalID = 
				nmFileParamType.Parameter == m_ParamType
				&& ParamRefID != 0
                    ? ParamRefID
                    : ParamID;
            if (finalID == 0) return;

			if (null != m_ProjInfo &&
				(ee = m_ProjInfo.ElemFromID(finalID)) != null &&
				ee is nmFileParamInfo
				)
			{
				nmFileParamInfo nmfpi 
					= m_ProjInfo.getTransferBaseSource((nmFileParamInfo)ee);
				lblParamStringID.Text
					= m_ProjInfo.GetStringID(nmfpi);
				// With an ID shown, the name box is narrowed to the source-name width to leave
				// room for the label; otherwise it stretches to the right edge of the "..."
				// button.
				dfParamName.Width = dfParamRefName.Width;
			}
			else
			{
				lblParamStringID.Text = "";
				dfParamName.Width = (pbParamRefID.Right - dfParamRefName.Left);
			}

			return;

		}

		/// <summary>
		/// Keeps the parameter on the same file line when its reference point changes, converting
		/// the line number from the old reference to the new one.
		/// </summary>
		protected void RecalcParamOnRefPointChanged(int iRefPointIndexNew)
		{
			if (iRefPointIndexNew == m_iRefPointIndexOld)
				return ;
			// ==> Вычислить относительное смещение старой и новой точек отсчёта
			nmFileParamInfo.CopyToNew(m_nmfpiCur);

			nmFileParamInfo nmfpiNew = new nmFileParamInfo();
			ParamInfoFill(nmfpiNew);

			int iLineNewOldOfs = -1;
			int iLineNewOfs = -1;
			if (m_iRefPointIndexOld >= 0)
			{
				// ==> Есть старая точка
				nmElemTextPos nmetpOld = nmRichEditHelper.RefPointPosGet(
					m_RichTextBox, m_iRefPointIndexOld,
					m_nmdfiCur.RefPoints.Item(m_iRefPointIndexOld)
				);
				// Y of the returned point is the line index of the reference point's start.
				Point pp = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetpOld.iStart);
				iLineNewOldOfs = pp.Y;
			}
			if (iRefPointIndexNew >= 0)
			{
				// ==> Есть новая точка
				nmElemTextPos nmetpOld = nmRichEditHelper.RefPointPosGet(
					m_RichTextBox, iRefPointIndexNew,
					m_nmdfiCur.RefPoints.Item(iRefPointIndexNew)
				);
				Point pp = nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetpOld.iStart);
				iLineNewOfs = pp.Y;
			}
			int iLineRefResult = nmfpiNew.LineNumber + iLineNewOldOfs - iLineNewOfs;
			if (iLineRefResult >= 0)
			{
				nmfpiNew.LineNumber = iLineRefResult;
				ParamLineNumber = nmfpiNew.LineNumber;
			}
			else if (-1 == iLineRefResult && iRefPointIndexNew >= 0)
			{
				nmfpiNew.LineNumber = iLineRefResult;
				ParamLineNumber = nmfpiNew.LineNumber;
			}
			else
			{
				nmfpiNew.LineNumber = iLineRefResult;
				ParamLineNumber = nmfpiNew.LineNumber;
			}
		}



		#region Реализация интерфейса IStandardModelParamPropsDlg
		/// <summary>
		/// Points every main control at the same help topic, so F1 opens the input or the transfer
		/// page depending on the parameter type.
		/// </summary>
		private void SetHelpProviderKeyword(string strValue)
        {
			helpProvider.SetHelpKeyword(dfParamName, strValue);
			helpProvider.SetHelpKeyword(dfParamRefName, strValue);
			helpProvider.SetHelpKeyword(chbTransfer, strValue);
			helpProvider.SetHelpKeyword(pbParamRefID, strValue);

			helpProvider.SetHelpKeyword(cmbVPosRefPoint, strValue);
			helpProvider.SetHelpKeyword(nudVPosLineNumber, strValue);
			helpProvider.SetHelpKeyword(rbHPosFree, strValue);
			helpProvider.SetHelpKeyword(nudHPosLineNumber, strValue);
			helpProvider.SetHelpKeyword(cmbHPosSeparator, strValue);
			helpProvider.SetHelpKeyword(rbHPosFixed, strValue);
			helpProvider.SetHelpKeyword(nudHPosStartCol, strValue);

			helpProvider.SetHelpKeyword(rbFormatInteger, strValue);
			helpProvider.SetHelpKeyword(rbFormatFloat, strValue);
			helpProvider.SetHelpKeyword(rbFormatExp, strValue);
			helpProvider.SetHelpKeyword(nudFormatOptionsLength, strValue);
			helpProvider.SetHelpKeyword(nudFormatOptionsPrecision, strValue);
			helpProvider.SetHelpKeyword(chbFormatOptionsLeftJustify, strValue);
			helpProvider.SetHelpKeyword(chbFormatOptionsLeadingPlus, strValue);

			helpProvider.SetHelpKeyword(pbOk, strValue);

			helpProvider.SetHelpKeyword(pbCancel, strValue);
        }
        public event nmProjInfoEventHandler_CheckBeforeChangeProjSettings CheckBeforeChangeProjSettings;

		/// <summary>
		/// With no subscriber the change is allowed; otherwise the subscriber decides, and
		/// bCritical is passed through unchanged.
		/// </summary>
		protected virtual bool RaiseCheckBeforeChangeProjSettings(bool bCritical)
        {
			return (null == CheckBeforeChangeProjSettings) || CheckBeforeChangeProjSettings(this, bCritical);
		}

		/// <summary>
		/// Derives length and precision from the text currently selected in the viewer, after
		/// trimming. Example: a selected "12,345" sets the length to 6. The precision is detected
		/// using the first character of the decimal separator of the culture chosen below.
		/// </summary>
		private void UpdateLenAndPrecsInfo()
        {
			if (this.SuspendUpdateLenAndPrecs) return;

			string sValue = m_RichTextBox.SelectedText;
			m_nmfpiCur.TrimFieldGetValue(ref sValue);

			int iLength = m_RichTextBox.SelectedTextLength;
			ParamTypeFormatLength = sValue.Length;

			System.Globalization.CultureInfo cultureInfo
				= System.Globalization.CultureInfo.CurrentCulture;
			if (m_nmmiCur.ModelTypeGuid == nmModelTypeGuides.standartModel &&
				m_nmmiCur.DividerType != nmModelDividerType.WebFormEditor
				)
			{
				cultureInfo
					= nmModelDividerType.OfficialFormEditor == m_nmmiCur.DividerType
					? System.Globalization.CultureInfo.CurrentUICulture
					: (System.Globalization.CultureInfo)
						System.Globalization.CultureInfo.CurrentCulture.Clone();
				if (m_nmmiCur.DividerType == nmModelDividerType.OtherFormEditor)
				{
					cultureInfo.NumberFormat.NumberDecimalSeparator = ",";
				}
			}

			ParamTypeFormatPrecision
				= nmRichEditHelper.PrecisionLenAutoDetect(
					ParamTypeFormat,
					sValue,
					cultureInfo.NumberFormat.NumberDecimalSeparator[0]
				);
		}


		/// <summary>
		/// While true, UpdateLenAndPrecsInfo and chbLinkedToFile_CheckedChanged do nothing; the
		/// Shown handler clears it, so a caller can set it before showing the dialog to keep loaded
		/// values intact.
		/// </summary>
		public bool SuspendUpdateLenAndPrecs
		{
			get => _bSuspendUpdateLenAndPrecs;
			set => _bSuspendUpdateLenAndPrecs = value;
		}
		private bool _bSuspendUpdateLenAndPrecs = false;



		/// <summary>
		/// For a transfer parameter, a blank name is replaced by the source's name. ParamRefID
		/// reads 0 unless ParamType is already Parameter, so set ParamType and ParamRefID before
		/// ParamName.
		/// </summary>
		public string ParamName
		{
			get => dfParamName.Text;
			set
            {
				uint finalID = ParamRefID;
				dfParamName.Text = (ParamRefID != 0 && string.IsNullOrWhiteSpace(value)
						? m_ProjInfo.IdToFileParamName(finalID)
						: value)
					;
			}
        }



		private string _paramDesc = "";



		/// <summary>
		/// The getter returns the stored field, which follows the box through
		/// dfParamDesc_TextChanged except while controls are being rebuilt.
		/// </summary>
		public string ParamDesc
        {
			get => _paramDesc;
			set => dfParamDesc.Text = _paramDesc = value;
		}


		/// <summary>
		/// Null or empty means that the value is taken from the file; otherwise it holds the
		/// trimmed text accepted by dfInitValue_Validating.
		/// </summary>
		private string _initValue;

		/// <summary>
		/// Stored as text. The getter converts it to double for every format except String; text
		/// that does not parse (a value taken from the file) reads back as text. An empty value
		/// reads back as null.
		/// </summary>
		public object InitValue
        {
			get
            {
				if (!string.IsNullOrEmpty(_initValue))
                {
					// This parse uses the current culture, as dfInitValue_Validating does, so text
					// accepted there reads back as a double.
					return (ParamTypeFormat != nmFileParamFormatType.String && double.TryParse(_initValue, out double dValue))
						? (object) dValue
						: (object) _initValue
						;
                }
				else
                {
					return null;
                }
            }
			set
            {
				// Only doubles and strings are kept; any other type, like null, clears the value.
				// A double is stored through ToString in the current culture, matching the parse
				// in the getter.
				_initValue = (value == null || (!(value is double) && !(value is string))) 
					? null 
					: value.ToString();

				ViewInitValue();
            }
        }


		private bool _viewInitValue = false;

		/// <summary>
		/// Fills the value box. An empty value in single mode takes the trimmed selected text from
		/// the viewer and stores it; an empty value in multi mode leaves the box as it is.
		/// _viewInitValue keeps dfInitValue_Validating from treating this fill as user input.
		/// </summary>
		private void ViewInitValue()
        {
			this._viewInitValue = true;
			try
			{
				if (string.IsNullOrEmpty(_initValue) && !this.Multi)
				{
					string sValue = m_RichTextBox.SelectedText;
					m_nmfpiCur.TrimFieldGetValue(ref sValue);
					this.dfInitValue.Text = sValue;
					this._initValue = this.dfInitValue.Text.Trim();
					return;
				}

				if (string.IsNullOrEmpty(_initValue))
					return;

				this.dfInitValue.Text = this._initValue;
			}
			finally
            {
				this._viewInitValue = false;
            }

		}

	/// <summary>
	/// Backs the "load from file" button: emptying the value makes ViewInitValue reload it from the
	/// current selection.
	/// </summary>
	private void ClearInitValue()
        {
			this._initValue = "";
			ViewInitValue();
		}




		/// <summary>
		/// Combo item 0 is the top-of-file entry added by ParamRefPointsUpdate, so RefPoints index
		/// = combo index - 1, and the top of file is -1. ParamRefPointsUpdate must run before the
		/// setter is used.
		/// </summary>
		public int ParamRefPointArrIndex
        {
			get
            {
				return cmbVPosRefPoint.SelectedIndex - 1;
            }
			set
            {
				bool bFreezeEvents = m_bFreezeEvents;
				m_bFreezeEvents = true;
				try
				{
					// Also records the index as the old reference, so a later user change measures
					// its shift from here.
					cmbVPosRefPoint.SelectedIndex = value + 1;
					m_iRefPointIndexOld = value;
				}
				finally
				{
					m_bFreezeEvents = bFreezeEvents;
				}

			}
        }


        public int ParamLineNumber
        {
			get
            {
				return Convert.ToInt32(nudVPosLineNumber.Value) - 1;
            }
			set
            {
				nudVPosLineNumber.Value = value + 1;
			}
		}


		/// <summary>
		/// Any value other than Free or Fixed leaves the radio buttons unchanged.
		/// </summary>
		public nmFileParamPosType ParamPosType
        {
			get
            {
				return rbHPosFree.Checked ? nmFileParamPosType.Free : nmFileParamPosType.Fixed;
			}
			set
            {
				switch (value)
                {
					case nmFileParamPosType.Free:
						rbHPosFree.Checked = true;
						break;
					case nmFileParamPosType.Fixed:
						rbHPosFixed.Checked = true;
						break;
					default:
						break;
				}
            }
		}


		/// <summary>
		/// Zero-based over a box whose minimum is 1, so the setter accepts values from 0; a lower
		/// value falls below Minimum, and NumericUpDown rejects it with an exception.
		/// </summary>
		public int ParamFieldNumber
		{
			get 
			{
				return Convert.ToInt32(nudHPosLineNumber.Value) - 1;
			}
			set 
			{
				nudHPosLineNumber.Value = value + 1;
			}
		}


		/// <summary>
		/// Returns the stored separator string, not the caption; the setter silences the combo
		/// handler so choosing the caption cannot open the custom-separator dialog.
		/// </summary>
		public string ParamSeparator
		{
			get 
			{
				return m_SeparatorOther;
			}
			set
            {
				bool bSelectedIndexChangedEventHandlerEnabled = m_bSelectedIndexChangedEventHandlerEnabled;
				m_bSelectedIndexChangedEventHandlerEnabled = false;
				try
                {
					m_SeparatorOther = value;
					cmbHPosSeparator.SelectedItem
						= nmSeparator.ToCaption(value);
				}
				finally
				{
					m_bSelectedIndexChangedEventHandlerEnabled
						= bSelectedIndexChangedEventHandlerEnabled;
				}
			}
		}

		public bool ParamTrimField
        {
			get 
			{
				return this.cbxTrimField.Checked;
			}
			set
            {
				this.cbxTrimField.Checked = value;
            }
        }


		/// <summary>
		/// Zero-based like ParamFieldNumber: a start column of 0 shows as 1, and values below 0
		/// fall outside the box range.
		/// </summary>
		public int ParamStartColumn
		{
			get 
			{
				return Convert.ToInt32(nudHPosStartCol.Value) - 1;
			}
			set 
			{
				nudHPosStartCol.Value = value + 1;
			}
		}


		/// <summary>
		/// String is reported when none of the three format buttons is checked; setting String
		/// changes no button.
		/// </summary>
		public nmFileParamFormatType ParamTypeFormat
		{
			get 
			{
				return rbFormatInteger.Checked
					? nmFileParamFormatType.Integer
					: (
					rbFormatFloat.Checked
					? nmFileParamFormatType.Float
					: (
					rbFormatExp.Checked
					? nmFileParamFormatType.Exponential
					: nmFileParamFormatType.String
					));
				
			}
			set 
			{
				switch (value)
                {
					case nmFileParamFormatType.Integer:
						rbFormatInteger.Checked = true;
						break;
					case nmFileParamFormatType.Float:
						rbFormatFloat.Checked = true;
						break;
					case nmFileParamFormatType.Exponential:
						rbFormatExp.Checked = true;
						break;
					case nmFileParamFormatType.String:
						break;
				}
			}
		}


		/// <summary>
		/// Writes through Text with _IsManualLenPrecSet cleared; LenAndPrecsCtls_ValueChanged
		/// re-derives length and precision only while that flag is false, meaning for changes made
		/// by these setters, unless _forceManualLenPrecSet is set.
		/// </summary>
		public int ParamTypeFormatLength
		{
			get 
			{
				return Convert.ToInt32 (nudFormatOptionsLength.Value);
			}
			set
            {
                try
                {
					this._IsManualLenPrecSet = false;
					this.nudFormatOptionsLength.Text = value.ToString();
				}
                finally
                {
					this._IsManualLenPrecSet = true;
				}					
			}
        }



		/// <summary>
		/// Uses the same flag handling as ParamTypeFormatLength.
		/// </summary>
		public int ParamTypeFormatPrecision
		{
			get 
			{
				return Convert.ToInt32 (nudFormatOptionsPrecision.Value);
			}
			set
			{
                try
                {
					_IsManualLenPrecSet = false;
					nudFormatOptionsPrecision.Text = value.ToString();
				}
                finally
                {
					_IsManualLenPrecSet = true;
				}
			}
		}

		public bool ParamTypeFormatLeftJustify
		{
			get 
			{
				return chbFormatOptionsLeftJustify.Checked;
			}
			set
            {
				chbFormatOptionsLeftJustify.Checked = value;
            }
		}


		public bool ParamTypeFormatLeadingPlus
		{
			get 
			{
				return chbFormatOptionsLeadingPlus.Checked;
			}
			set
            {
				chbFormatOptionsLeadingPlus.Checked = value;
            }
		}


		/// <summary>
		/// Setting the type refreshes nothing; call ReInitDialogControls afterwards to update the
		/// controls.
		/// </summary>
		public nmFileParamType ParamType
		{
			get 
			{
				return m_ParamType;
			}

			set
            {
				m_ParamType = value;
            }
		}


		/// <summary>
		/// Setting the ID also refreshes the string-ID label and the name width.
		/// </summary>
		public uint ParamID
		{
			get 
			{
				return m_ParamID;
			}
			set 
			{
				m_ParamID = value;
				UpdateParamStringID();
			}
		}


		/// <summary>
		/// Reads 0 for any type other than Parameter or when no source is chosen; otherwise
		/// converts the stored decimal string. A non-zero value in the setter needs m_ProjInfo to
		/// look up the displayed name.
		/// </summary>
		public uint ParamRefID
		{
			get 
			{
				if (nmFileParamType.Parameter != m_ParamType) return 0;

				string strTmp = m_sParamRefID;
				return (nmParamNameConst.csNotSelected == strTmp) 
					? 0
					: Convert.ToUInt32(strTmp);
			}
			set 
			{
				bool isZero = (0 == value);
				m_sParamRefID
					= isZero
					? nmParamNameConst.csNotSelected
					: value.ToString();

				dfParamRefName.Text
					= isZero
					? nmParamNameConst.csNotSelected
					: m_ProjInfo.IdToFileParamName(value);
			}
		}


		/// <summary>
		/// Checked means file-linked and unchecked means SQL. Setting the box fires
		/// chbLinkedToFile_CheckedChanged unless SuspendUpdateLenAndPrecs is set.
		/// </summary>
		public nmFileParamLinkType ParamLinkType
		{
			get
			{
				return chbLinkedToFile.Checked ? nmFileParamLinkType.File : nmFileParamLinkType.Sql;
			}
			set
			{
				this.chbLinkedToFile.Checked = nmFileParamLinkType.File == value;
			}
		}

		/// <summary>
		/// Rebuilds the list with the top-of-file entry first and then each reference point in
		/// collection order; ParamRefPointArrIndex depends on this order.
		/// </summary>
		public void ParamRefPointsUpdate(nmRefPointCln nmrpCln)
		{
			cmbVPosRefPoint.Items.Clear();
			cmbVPosRefPoint.Items.Add(nmRefPointConst.csRefPointTopOfFile);
			foreach (nmRefPoint nmrp in nmrpCln)
			{
				cmbVPosRefPoint.Items.Add(nmrp);
			}
			
		}

		/// <summary>
		/// Binds the objects that nearly every handler dereferences; call it before the dialog
		/// loads, since InitAfterLoad uses m_nmdfiCur and m_nmfpiCur directly.
		/// </summary>
		public void ParamsForTransferLinkUpdate(
			nmModelInfo nmmiCur,
			nmDataFileInfo nmdfiCur,
			nmFileParamInfo nmfpiCur, 
			ImageList imgListMain,
			nmTextViewer rtbRichTextBox
		)
		{
			m_nmmiCur = nmmiCur;
			m_nmdfiCur = nmdfiCur;
			m_nmfpiCur = nmfpiCur;
			m_imgListMain = imgListMain;
			m_RichTextBox = rtbRichTextBox;
		}

		/// <summary>
		/// Turns a failed highlight into a warning box and a false result, for callers that need a
		/// success flag.
		/// </summary>
		public bool SelectParam()
		{
			try
			{
				SelectParamInternal();
				return true;
			}
			catch(Exception exc)
			{
				nmMessageBox.Show(exc.Message,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				return false;
			}
		}

		/// <summary>
		/// Runs on Load: enables highlighting, highlights and fills the initial value. A parameter
		/// not yet in the file's list gets its length and precision from the selection; an existing
		/// one is recoloured at its stored position.
		/// </summary>
		public void InitAfterLoad()
		{
			m_bSelectParamEnabled = true;
			SelectParam();

			ViewInitValue();

			if(-1 == m_nmdfiCur.Params.IndexOf(m_nmfpiCur))
			{
				UpdateLenAndPrecsInfo();
				return ;
			}

			nmElemTextPos paramPos = null;
			try
			{
				paramPos = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, m_nmfpiCur);
			}
			catch(Exception exc)
			{
				nmMessageBox.Show(exc.Message,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
                return;
            }
            
			if (null != paramPos && paramPos.iStart >= 0 && paramPos.iLen >= 0)
			{
				nmRichEditHelper.ToColorParam(m_RichTextBox, paramPos, false, m_nmfpiCur);
			}
		}
		#endregion

		/// <summary>
		/// The inputs are written into the bound parameter because the overlap test finds the
		/// parameter by its place in the file's list. The snapshot is copied back whether
		/// validation passed, failed or threw, and a throw counts as failure. OK has no
		/// DialogResult of its own, so the dialog stays open unless validation succeeds.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			var anyway = nmFileParamInfo.CopyToNew(m_nmfpiCur);

			ParamInfoFill(m_nmfpiCur);
			bool bRes = false;
			try
			{
				bRes = BeforeEndDialogOk(m_nmfpiCur);
			}
			catch(Exception)
            {
				
            }

			nmFileParamInfo.CopyTo(anyway, m_nmfpiCur);


			if (bRes)
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// For a parameter already in the file, recolours it at its stored position. The button's
		/// DialogResult closes the dialog; the explicit assignment covers the error path.
		/// </summary>
		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			if (-1 == m_nmdfiCur.Params.IndexOf(m_nmfpiCur))
			{
				return ;
			}

			nmElemTextPos paramPos = null;
			try
			{
				paramPos = nmRichEditHelper.ParamPosGet(m_RichTextBox, m_nmdfiCur, m_nmfpiCur);
			}
			catch(Exception exc)
			{
				nmMessageBox.Show(exc.Message,
					nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Warning
				);
				DialogResult = DialogResult.Cancel;
				return ;
			}
			if (null != paramPos && paramPos.iStart >= 0 && paramPos.iLen >= 0)
			{
				nmRichEditHelper.ToColorParam(m_RichTextBox, paramPos, true, m_nmfpiCur);
			}
		}

		/// <summary>
		/// Toggles between input and transfer type. When the box already matches the type, only the
		/// controls are refreshed. A subscriber veto flips the box back, which re-enters this
		/// handler with a matching type and just refreshes.
		/// </summary>
		private void chbTransfer_CheckedChanged(object sender, System.EventArgs e)
		{
			bool ignore_dfParamDesc_TextChanged = this._ignore_dfParamDesc_TextChanged;
			this._ignore_dfParamDesc_TextChanged = true;
			try
			{
				nmFileParamType nmfptNew =
				(chbTransfer.Checked)
					? nmFileParamType.Parameter
					: nmFileParamType.In;
				if (nmfptNew == m_ParamType)
				{
					ReInitDialogControls();
					return;
				}

				if (!this.RaiseCheckBeforeChangeProjSettings(true))
				{
					chbTransfer.Checked = !chbTransfer.Checked;
					return;
				}

				// Read before the type changes, because ParamRefID returns 0 once the type is no
				// longer Parameter.
				uint iRefID = ParamRefID;

				m_ParamType = nmfptNew;

				// Если это параметр и если с файлом не связан, то подставить нужное имя, при этом старое имя может быть пустым
				if (
					m_ParamType == nmFileParamType.In &&
					ParamRefID == 0
				)
				{
					// Example: a transfer named after its source reverts to the name belonging to
					// its own ID when unchecked; if that name is blank, the source's name is kept.
					nmFileParamInfo nmfpiNew = ParamInfoFillNew();

					string strOldName = m_ProjInfo.IdToFileParamName(iRefID);
					string strNewName = m_ProjInfo.IdToFileParamName(nmfpiNew.ID);
					if (strOldName == dfParamName.Text ||
						string.IsNullOrWhiteSpace(dfParamName.Text)
					)
						dfParamName.Text = strNewName;
					if (string.IsNullOrWhiteSpace(dfParamName.Text))
						dfParamName.Text = strOldName;
				}

				UpdateParamStringID();
				ReInitDialogControls();
			}
			finally
			{
				_ignore_dfParamDesc_TextChanged = ignore_dfParamDesc_TextChanged;
			}


		}

		private void rbHPosFree_CheckedChanged(object sender, System.EventArgs e)
		{
			// A highlight failure reverts the radio choice and returns focus to it; the revert
			// re-enters this handler.
			if (!ReInitDialogControls())
			{
				rbHPosFree.Checked = !(rbHPosFree.Checked);
				rbHPosFree.Focus();
				return;
			}
			UpdateLenAndPrecsInfo();
		}

		private void rbHPosFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			// Refreshes the controls and re-derives length and precision for the new positioning
			// mode.
			ReInitDialogControls();
			UpdateLenAndPrecsInfo();
		}

		private void rbFormatInteger_CheckedChanged(object sender, System.EventArgs e)
		{
			// Refreshing updates whether precision is enabled and the minimum length for the
			// format.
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

		private void dfParamName_TextChanged(object sender, System.EventArgs e)
		{
			// OK depends on the name being non-blank, so button states follow each edit.
			ResetButtonsEnabled();
		}

		/// <summary>
		/// Opens the source picker, preselecting the current source, or 0 when there is none.
		/// Choosing 0 makes the parameter an input parameter again; choosing any other ID makes it
		/// a transfer.
		/// </summary>
		private void pbParamRefID_Click(object sender, System.EventArgs e)
		{
			bool ignore_dfParamDesc_TextChanged = this._ignore_dfParamDesc_TextChanged;
			this._ignore_dfParamDesc_TextChanged = true;
			try
			{	// Выбор параметра источника для трансфер параметра
				using (dlgParamTransferSelect dlg = new dlgParamTransferSelect(
					m_ProjInfo,
					m_nmmiCur,
					m_nmdfiCur,
					m_nmfpiCur,
					m_imgListMain,
					(m_sParamRefID.Equals(nmParamNameConst.csNotSelected))
						? 0
						: Convert.ToUInt32(m_sParamRefID),
					true, false, (HashSet<uint>)null, false, false
				))
				{
					if (DialogResult.OK != dlg.ShowDialog(this))
						return;

					uint iRefID = dlg.RefID;
					bool bZero = (0 == iRefID);
					m_sParamRefID
						= bZero
						? nmParamNameConst.csNotSelected
						: iRefID.ToString();

					dfParamRefName.Text
						= bZero
	                    ? nmParamNameConst.csNotSelected
	                    : m_ProjInfo.IdToFileParamName(iRefID)
						;

					m_ParamType
						= (0 == iRefID)
						? nmFileParamType.In
						: nmFileParamType.Parameter;


					UpdateParamStringID();

					if (!bZero)
					{
						ResetButtonsEnabled();
					}
				}
			}
			finally
			{
				_ignore_dfParamDesc_TextChanged = ignore_dfParamDesc_TextChanged;
			}
        }

		private void cmbDelimiters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Serves both separator combos; the sender decides which stored separator is read and
			// updated.
			if (!_inited) return;
			if (!m_bSelectedIndexChangedEventHandlerEnabled)
				return;
			ComboBox cmbTmp = (ComboBox)sender;

			string SepCurOther 
				= (object)cmbTmp== (object)cmbHPosSeparator 
				? m_SeparatorOther 
				: _paramsAutoselectDelimiterOther
				;

			string SepCur, SepOtherCur;
			SepCur  = SepOtherCur = SepCurOther;

			// The "Other" caption opens a dialog prefilled with the stored custom value;
			// cancelling leaves the stored separator unchanged.
			if (nmSeparatorConst.csSeparatorCaptionOther != cmbTmp.SelectedItem.ToString())
			{
				SepCur = nmSeparator.FromCaption(cmbTmp.SelectedItem.ToString());
			}
			else
			{
				using (dlgSeparatorOther dlg = new dlgSeparatorOther())
				{
					dlg.Separator = SepOtherCur;
					if (DialogResult.OK != dlg.ShowDialog(this))
						return;
					SepCur = dlg.Separator;
				}
			}

			// A horizontal separator that cannot be highlighted reverts to its previous value; the
			// length and precision are then re-derived from the resulting selection.
			if (null != cmbTmp && cmbTmp == this.cmbHPosSeparator)
			{
				this.m_SeparatorOther = SepCur;
				if (!SelectParam())
					this.m_SeparatorOther = SepOtherCur;

				UpdateLenAndPrecsInfo();
			}
			else if(null != cmbTmp && cmbTmp == this.cmbParamsAuthoselectDelimiter)
            {
				_paramsAutoselectDelimiterOther = SepCur;
            }

		}

		private void cmbVPosRefPoint_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skipped when the ParamRefPointArrIndex setter changed the index; otherwise the line
			// number is shifted, the location re-highlighted, and the new index kept for the next
			// change.
			if (m_bFreezeEvents)
				return;
			RecalcParamOnRefPointChanged(cmbVPosRefPoint.SelectedIndex - 1);
			SelectParam();
			m_iRefPointIndexOld = cmbVPosRefPoint.SelectedIndex - 1;
		}

		private void dlgParamNew_Load(object sender, System.EventArgs e)
		{
			InitAfterLoad();
		}

		private void chbFormatOptionsLeftJustify_CheckedChanged(object sender, System.EventArgs e)
		{
			// Alignment changes the selected range, so the highlight is redone.
			SelectParam();
		}

		/// <summary>
		/// Guards against re-entry, since the handler below changes Value on the same and related
		/// boxes.
		/// </summary>
		private bool m_bOnNumericUpDownValueChangedCalled = false;

		/// <summary>
		/// Keeps length and precision consistent, re-highlights, and rolls back a value that makes
		/// the position fail. Tag holds the last accepted value, and the box Minimum stands in
		/// before the first change.
		/// </summary>
		protected void OnNumericUpDownValueChanged(object nudCtl)
		{
			if (m_bOnNumericUpDownValueChangedCalled)
				return ;

			m_bOnNumericUpDownValueChangedCalled = true;
			try
			{
				NumericUpDown nud = (NumericUpDown)nudCtl;
				decimal decTagOld 
					= nud.Tag == null
					? nud.Minimum
					: (decimal)nud.Tag;

				// Контроль длины и точности
				if (rbFormatFloat.Checked || rbFormatExp.Checked)
				{
					if (nudCtl == nudFormatOptionsPrecision)
					{
						// Example: with length 5, precision 4 reaches length - 1 and is rolled
						// back to its previous value.
						if (nudFormatOptionsPrecision.Value >= nudFormatOptionsLength.Value - 1)
						{
							nud.Value = decTagOld;
						}
					}
					else if (nudCtl == nudFormatOptionsLength)
					{ // При уменьшении длины тронуть вязанный компонент
						// Example: shrinking the length from 6 to 4 with precision 2 lowers the
						// precision to 1, because the length is now below 5. Growing the length
						// raises a precision below 3 by one. The ValueChanged raised by these
						// changes meets the guard and returns.
						if (nudFormatOptionsLength.Value < decTagOld)
						{	// значение длины уменьшается
							if (
								nudFormatOptionsPrecision.Value > 0 &&
								(
									nudFormatOptionsLength.Value < 5 ||
									(
										nudFormatOptionsLength.Value - nudFormatOptionsPrecision.Value < 3
									)
								)
							)
								nudFormatOptionsPrecision.Value--;
						}
						else if (nudFormatOptionsPrecision.Value < 3)
						{
							nudFormatOptionsPrecision.Value++;
						}
					}
				}

				try
				{
					SelectParamInternal();
				}
				catch (Exception exc)
				{
					// The error appears next to the box, and the value returns to the last
					// accepted one.
					m_nudPatchList.ShowError(nud, exc.Message, nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxIcon.Hand);
					nud.Value = decTagOld;
				}

				nud.Tag = nud.Value; // Запомнить новое значение
			}
			finally
			{
				m_bOnNumericUpDownValueChangedCalled = false;
			}
		}

		/// <summary>
		/// Handles the position boxes: checks and highlights, then re-derives length and precision
		/// from the new selection.
		/// </summary>
		private void ctl_ValueChanged(object sender, System.EventArgs e)
		{
			OnNumericUpDownValueChanged(sender);
			UpdateLenAndPrecsInfo();
		}

		/// <summary>
		/// When true, edits to the length and precision boxes never trigger automatic
		/// re-derivation.
		/// </summary>
		private bool _forceManualLenPrecSet = false;
		private void LenAndPrecsCtls_ValueChanged(object sender, System.EventArgs e)
		{
			// Runs the shared checks before deciding whether to re-derive.
			OnNumericUpDownValueChanged(sender);

			if (!this._IsManualLenPrecSet && !this._forceManualLenPrecSet)
			    UpdateLenAndPrecsInfo();
		}

		private void dlgParamNew_Shown(object sender, System.EventArgs e)
        {
			// Re-enables automatic length and precision updates once the dialog is on screen.
			this.SuspendUpdateLenAndPrecs = false;
        }

        private void cbxTrimField_CheckedChanged(object sender, System.EventArgs e)
        {
			// Trimming changes the extracted text, so length and precision are derived again.
			this.ReInitDialogControls();
			this.UpdateLenAndPrecsInfo();
		}


        private void chbLinkedToFile_CheckedChanged(object sender, System.EventArgs e)
		{
            // Ignored while loading, so setting ParamLinkType from code runs no validation.
            if (this.SuspendUpdateLenAndPrecs) return;

			// Before leaving file linking, the current settings are validated against the file. If
			// they are invalid, the box is checked again, which rebuilds the controls through this
			// handler. If they are valid, the controls are rebuilt.
			if (!chbLinkedToFile.Checked)
			{
				// Uses the same write, validate and copy-back sequence as pbOk_Click; an exception
				// from the check leaves the new setting accepted.
				var anyway = nmFileParamInfo.CopyToNew(m_nmfpiCur);

				ParamInfoFill(m_nmfpiCur);
				bool bNotValid = false;
				try
				{
					bNotValid = !FileLinkedParamCheckCorrect(m_nmfpiCur);
				}
				catch (System.Exception)
				{
					
				}

				nmFileParamInfo.CopyTo(anyway, m_nmfpiCur);


				if (bNotValid)
				{
					chbLinkedToFile.Checked = true;
					return;
				}
            }

            this.ReInitDialogControls();
		}

        private void dfParamDesc_TextChanged(object sender, System.EventArgs e)
        {
            // Programmatic fills of the box do not change the stored description.
            if (this._ignore_dfParamDesc_TextChanged) return;
			_paramDesc = dfParamDesc.Text;
		}

        private void cmbParamsAutodetect_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			// The mode decides whether the name field is enabled in multi mode.
			this.ReInitDialogControls();
        }

        private void pbClear2FileValue_Click(object sender, System.EventArgs e)
        {
			// Drops the typed value so it is taken from the file selection again.
			this.ClearInitValue();
		}

        private void dfInitValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
			// Programmatic fills by ViewInitValue are not validated.
			if (this._viewInitValue) return;

			// Parses with the current culture; text that fails, including an empty box, keeps
			// focus here and shows the error, so the clear button is the way back to the file
			// value.
			if (!double.TryParse(dfInitValue.Text, out double testInitValue))
            {
				e.Cancel = true;
				errorProvider1.SetError(dfInitValue, "Введите вещественное число");
				return;
            }

			// Clears the error and stores the trimmed text as the new initial value.
			errorProvider1.SetError(dfInitValue, "");
			this._initValue = this.dfInitValue.Text.Trim();
		}
    }
}
