/*
 * Edits how one output parameter, or in multi mode a group of them, is located in a data file
 * shown in a text viewer: a reference point plus a line number give the row, and either a
 * delimited field or a fixed start column and length give the span within that row. The caller
 * constructs the dialog, fills the reference-point list and the model, file, parameter and viewer
 * context, and sets the property values. After that, nearly every control change rebuilds a
 * temporary parameter from the controls through ParamInfoFill and highlights its text span through
 * SelectParam. A failed lookup reverts the control that caused it. On OK the values are checked
 * against the file text; the caller reads the results back through the properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace nmProjSettings
{
	public partial class dlgOutParamNew : nmWinControls.nmForm, IStandardModelParamPropsDlg
	{

		#region Windows Form Designer generated code
		/// <summary>
		/// Init runs the designer setup, captions, help and registration before any of the
		/// overloads below store their own state.
		/// </summary>
		public dlgOutParamNew()
		{
			Init();
		}
		/// <summary>
		/// Stores the project used later for name checks and for resolving parameter IDs.
		/// </summary>
		public dlgOutParamNew(nmProjInfo.nmProjInfoCls nmpiProjInfo)
			: this()
		{
			m_ProjInfo = nmpiProjInfo;
		}
		/// <summary>
		/// Multi and ReadOnly are set here only, after Init, so they take effect when
		/// ReInitDialogControls next runs, for example when ParamType is assigned.
		/// </summary>
		public dlgOutParamNew(nmProjInfo.nmProjInfoCls projInfo, bool readOnly, bool multi)
			: this(projInfo)
		{
			ReadOnly = readOnly;
			Multi = multi;
		}

		/// <summary>
		/// Replaces the designer's help file with the one for the current UI language, then gives
		/// each editable control a localized help string and keyword shown as a topic.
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
			toolTip.SetToolTip(lblParamStringID, @"Индекс параметра (ID)");
		}

		/// <summary>
		/// Applies localized captions and fills the auto-select list. The order of its four items
		/// matters, because ParamsAutoselectMode casts the selected index straight to
		/// ParamsAutoselectModes.
		/// </summary>
		private void InitTextValuesnmProjSettingsdlgOutParamNew()
		{
			this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Button_pbCancel_Text;
			this.pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Button_pbOk_Text;
			this.gbxVPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_GroupBox_gbxVPos_Text;
			this.lblVPosRefPoint.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblVPosRefPoint_Text;
			this.lblVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblVPosLineNumber_Text;
			this.gbxHPos.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_GroupBox_gbxHPos_Text;
			this.lblHPosSeparator.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblHPosSeparator_Text;
			this.lblHPosStartCol.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblHPosStartCol_Text;
			this.rbHPosFree.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_Text;
			this.rbHPosFixed.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_Text;
			this.lblHPosFieldNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblHPosFieldNumber_Text;
			this.nudHPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_Text;
			this.nudHPosStartCol.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_Text;
			this.nudVPosLineNumber.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_Text;
			this.nudFormatOptionsLength.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_Text;
			this.lblFormatOptionsLength.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblFormatOptionsLength_Text;
			this.cbxTrimField.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblTrimField_Text;
			this.lblParamDesc.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamDesc_Text;
			this.lblParamsAutoselect.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_Label_lblParamsAutoselect_Text;
			this.cmbParamsAutoselect.Items.AddRange(new object[] {
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item1,
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item2,
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item3,
            nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item4});
			// Selecting the first item gives index 0, the only multi-mode choice for which
			// ReInitDialogControls enables the name box. The selection change fires before _inited
			// is set, so that handler does nothing yet.
			this.cmbParamsAutoselect.SelectedItem = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_cmbParamsAutodetect_Item1;
			this.pbClear2FileValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamNew_pbClear2FileValue_Text;
			// Must run here, before Init sets _inited, so that the default selections made in both
			// separator lists are ignored by cmbDelimiters_SelectedIndexChanged.
			SeparatorComboInit();
		}
		#endregion

		#region out-params
		#region Form-editors
		public string ParamName { get { return this.dfParamName.Text; } set { this.dfParamName.Text = value; } }
		public string ParamDesc { get { return this.dfParamDesc.Text; } set { this.dfParamDesc.Text = value; } }
		/// <summary>
		/// Combo entry 0 is the top-of-file item added by ParamRefPointsUpdate, so the array index
		/// is one less than the combo index. Combo index 3 gives reference point 2, and the
		/// top-of-file entry gives -1.
		/// </summary>
		public int ParamRefPointArrIndex
		{
			get { return this.cmbVPosRefPoint.SelectedIndex - 1; }
			set
			{
				// Events are frozen so that setting the selection does not run
				// cmbVPosRefPoint_SelectedIndexChanged, which would shift the line number. The
				// previous freeze state is restored in case the caller had already frozen them.
				bool prev = this.m_bFreezeEvents; this.m_bFreezeEvents = true; try
				{
					this.cmbVPosRefPoint.SelectedIndex = value + 1;
					// Records the applied index so that a later user change can compute the line
					// shift from it.
					m_iRefPointIndexOld = value;
				}
				finally { this.m_bFreezeEvents = prev; }
			}
		}
		/// <summary>
		/// The box shows 1-based line numbers while the model stores 0-based ones: a shown 1 is
		/// stored as 0.
		/// </summary>
		public int ParamLineNumber
		{
			get { return (int)this.nudVPosLineNumber.Value - 1; }
			set { this.nudVPosLineNumber.Value = value + 1; }
		}
		public nmProjInfo.nmFileParamPosType ParamPosType
		{
			get { return this.rbHPosFree.Checked ? nmProjInfo.nmFileParamPosType.nmFileParamPosTypeFree : nmProjInfo.nmFileParamPosType.nmFileParamPosTypeFixed; }
			set
			{
				switch (value)
				{
				case nmProjInfo.nmFileParamPosType.nmFileParamPosTypeFree: this.rbHPosFree.Checked = true; break;
				case nmProjInfo.nmFileParamPosType.nmFileParamPosTypeFixed: this.rbHPosFixed.Checked = true; break;
				}
			}
		}
		/// <summary>
		/// Field number is stored 0-based and shown 1-based; despite its name, nudHPosLineNumber is
		/// the field-number box.
		/// </summary>
		public int ParamFieldNumber { get { return (int)this.nudHPosLineNumber.Value - 1; } set { this.nudHPosLineNumber.Value = value + 1; } }
		/// <summary>
		/// The stored string is the real separator value, while the combo shows only its caption.
		/// The selection handler is disabled during the assignment so that choosing the "other"
		/// caption does not open the custom-separator dialog.
		/// </summary>
		public string ParamSeparator { get { return m_SeparatorOther; } set { bool prev = this.m_bSelectedIndexChangedEventHandlerEnabled; this.m_bSelectedIndexChangedEventHandlerEnabled = false; try { m_SeparatorOther = value; this.cmbHPosSeparator.SelectedItem = nmShared.nmSeparator.ToCaption(value); } finally { this.m_bSelectedIndexChangedEventHandlerEnabled = prev; } } }
		public bool ParamTrimField {
			get { return cbxTrimField.Checked; }
			set { cbxTrimField.Checked = value; }
		}
		/// <summary>
		/// Start column is 0-based in the model and 1-based in the box, whose minimum of 1 keeps
		/// the stored value at 0 or more.
		/// </summary>
		public int ParamStartColumn { get { return (int)this.nudHPosStartCol.Value - 1; } set { this.nudHPosStartCol.Value = value + 1; } }
		/// <summary>
		/// The format type, precision, justification, leading-plus, reference-ID and link-type
		/// properties return constants and ignore assignment; ParamInfoFill still copies these
		/// constants into the parameter.
		/// </summary>
		public nmProjInfo.nmFileParamFormatType ParamTypeFormat { get { return nmProjInfo.nmFileParamFormatType.nmFileParamFormatTypeFixed; } set { } }
		public int ParamTypeFormatLength {
			get { return (int)this.nudFormatOptionsLength.Value; }
			set { this.nudFormatOptionsLength.Text = value.ToString(); }
		}
		public int ParamTypeFormatPrecision { get { return 0; } set { } }
		public bool ParamTypeFormatLeftJustify { get { return false; } set { } }
		public bool ParamTypeFormatLeadingPlus { get { return false; } set { } }
		/// <summary>
		/// Changing the type re-lays the dialog out, because captions and the initial-value
		/// controls depend on it.
		/// </summary>
		public nmProjInfo.nmFileParamType ParamType { get { return m_ParamType; } set { m_ParamType = value; ReInitDialogControls(); } }
		/// <summary>
		/// Updating the ID also refreshes the string-ID label and the width of the name box.
		/// </summary>
		public uint ParamID { get { return m_ParamID; } set { m_ParamID = value; UpdateParamStringID(); } }
		public uint ParamRefID { get { return 0; } set { } }
		public nmProjInfo.nmFileParamLinkType ParamLinkType { get { return nmProjInfo.nmFileParamLinkType.nmFileParamLinkTypeTransfer; } set { } }
		public ParamsAutoselectModes ParamsAutoselectMode { get { return (ParamsAutoselectModes)this.cmbParamsAutoselect.SelectedIndex; } }
		/// <summary>
		/// With no selection, or with the "other" caption selected, the value is the stored custom
		/// string; otherwise it is converted back from the selected caption.
		/// </summary>
		public string ParamsAutoselectDelimiter
		{
			get
			{
				if (this.cmbParamsAuthoselectDelimiter.SelectedIndex < 0)
					return _paramsAutoselectDelimiterOther;
				string caption = this.cmbParamsAuthoselectDelimiter.SelectedItem.ToString();
				if (caption == nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther)
					return _paramsAutoselectDelimiterOther;
				return nmShared.nmSeparator.FromCaption(caption);
			}
			set
			{
				bool prev = this.m_bSelectedIndexChangedEventHandlerEnabled; this.m_bSelectedIndexChangedEventHandlerEnabled = false; try
				{
					_paramsAutoselectDelimiterOther = value;
					this.cmbParamsAuthoselectDelimiter.SelectedItem = nmShared.nmSeparator.ToCaption(value);
				}
				finally { this.m_bSelectedIndexChangedEventHandlerEnabled = prev; }
			}
		}
		#endregion Form-editors

		#region Multi-editor
		/// <summary>
		/// Rebuilds the reference-point list with the top-of-file entry at index 0, followed by the
		/// file's points in collection order. Call it before setting ParamRefPointArrIndex so that
		/// index value + 1 exists.
		/// </summary>
		public void ParamRefPointsUpdate(nmProjInfo.nmRefPointCln nmrpCln)
		{
			this.cmbVPosRefPoint.Items.Clear();
			this.cmbVPosRefPoint.Items.Add(nmSharedConst.nmRefPointConst.csRefPointTopOfFile);
			foreach (nmProjInfo.nmRefPoint refPoint in nmrpCln)
				this.cmbVPosRefPoint.Items.Add(refPoint);
		}

		/// <summary>
		/// Supplies the context that selection, validation and highlighting depend on.
		/// SelectParamInternal does nothing while the viewer or file is null, and InitAfterLoad
		/// dereferences the file, so call this before the dialog loads.
		/// </summary>
		public void ParamsForTransferLinkUpdate(nmProjInfo.nmModelInfo nmmiCur, nmProjInfo.nmDataFileInfo nmdfiCur, nmProjInfo.nmFileParamInfo nmfpiCur, ImageList imgListMain, nmTextView.nmTextViewer rtbRichTextBox)
		{
			this.m_nmmiCur = nmmiCur;
			this.m_nmdfiCur = nmdfiCur;
			this.m_nmfpiCur = nmfpiCur;
			this.m_imgListMain = imgListMain;
			this.m_RichTextBox = rtbRichTextBox;
		}
		#endregion Multi-editor
		#endregion out-params

		#region public
		/// <summary>
		/// Turns a failed position lookup into a message box and a false result. Callers use false
		/// to undo the change that caused it, as the free-position radio handler and the separator
		/// handler do.
		/// </summary>
		public bool SelectParam()
		{
			try
			{
				SelectParamInternal();
				return true;
			}
			catch (System.Exception excp)
			{
				nmWinControls.nmMessageBox.Show(excp.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
		}
		#endregion

		#region protected items
		/// <summary>
		/// OK is enabled only when the dialog is editable and the name is non-blank after trimming,
		/// so a name of only spaces keeps it disabled. In multi mode the line-number box stays
		/// disabled even when the dialog is editable.
		/// </summary>
		protected void ResetButtonsEnabled()
		{
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, !ReadOnly && dfParamName.Text.Trim().Length > 0);
			this.dfParamName.ReadOnly = this.dfParamDesc.ReadOnly = ReadOnly;
			this.cmbVPosRefPoint.Enabled = this.nudVPosLineNumber.Enabled = this.rbHPosFixed.Enabled = this.rbHPosFree.Enabled = !ReadOnly;
			this.dfInitValue.ReadOnly = this.ReadOnly;
			if (this.Multi)
				this.nudVPosLineNumber.Enabled = false;
		}
		/// <summary>
		/// Returns false before Init completes, since designer-time events reach this method early.
		/// Otherwise it lays out the controls for single or multi mode, sets captions for output
		/// parameters, toggles controls by position mode, and returns the result of reselecting the
		/// text.
		/// </summary>
		protected bool ReInitDialogControls()
		{
			if (!this._inited)
				return false;

			this.lblParamsAutoselect.Visible = this.cmbParamsAutoselect.Visible = this.Multi;
			if (this.Multi)
			{
				// In multi mode the name row moves below the auto-select combo; in single mode it
				// takes that combo's slot.
				this.lblParamName.Top = this.dfParamName.Top = this.cmbParamsAutoselect.Bottom + 2;
			}
			else
			{
				this.lblParamName.Top = this.dfParamName.Top = this.cmbParamsAutoselect.Top;
			}
			// In multi mode the name is editable only while the first auto-select mode is chosen.
			this.lblParamName.Enabled = this.dfParamName.Enabled = !Multi || this.cmbParamsAutoselect.SelectedIndex == 0;

			if (this.Multi)
			{
				this.lblParamsAuthoselectDelimiter.Visible = this.cmbParamsAuthoselectDelimiter.Visible = true;
				this.lblParamDesc.Top = this.dfParamDesc.Top = this.cmbParamsAuthoselectDelimiter.Bottom + 2;
				// The description box stretches down to 2 pixels above the load-from-file button
				// in both layouts.
				this.dfParamDesc.Height = pbClear2FileValue.Top - dfParamDesc.Top - 2;
			}
			else
			{
				this.lblParamsAuthoselectDelimiter.Visible = this.cmbParamsAuthoselectDelimiter.Visible = false;
				this.lblParamDesc.Top = this.dfParamDesc.Top = this.dfParamName.Bottom + 2;
				this.dfParamDesc.Height = pbClear2FileValue.Top - dfParamDesc.Top - 2;
			}

			switch (this.m_ParamType)
			{

				case nmProjInfo.nmFileParamType.nmFileParamTypeInput:
					break;
				case nmProjInfo.nmFileParamType.nmFileParamTypeOutput:
					this.Text = this.Multi ? nmMUI.nmMUISupport.dlgParamsOutputCaption : nmMUI.nmMUISupport.dlgParamOutputCaption;
					this.lblParamName.Text = this.Multi ? nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblParamsName_Text : nmMUI.nmMUISupportForm.nmProjSettings_dlgOutParamNew_Label_lblParamName_Text;
					break;
				default:
					break;
			}

			// Editing or reloading an initial value is allowed only for a single parameter whose
			// type is not input.
			var autodetectModeAllowed = !this.Multi && (this.m_ParamType != nmProjInfo.nmFileParamType.nmFileParamTypeInput);

			this.dfInitValue.Enabled = !this.Multi && autodetectModeAllowed;
			this.pbClear2FileValue.Enabled = autodetectModeAllowed;

			// Each Tag holds the last accepted value of its box; OnNumericUpDownValueChanged
			// restores it when a new value cannot be located in the text.
			this.nudFormatOptionsLength.Tag = this.nudFormatOptionsLength.Value;
			this.nudHPosLineNumber.Tag = this.nudHPosLineNumber.Value;
			this.nudHPosStartCol.Tag = this.nudHPosStartCol.Value;
			this.nudVPosLineNumber.Tag = this.nudVPosLineNumber.Value;

			ResetButtonsEnabled();
			// Length and start column apply only in fixed mode, and field number, separator and
			// trim only in free mode. Multi mode also disables the numeric boxes, while separator
			// and trim stay available.
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.nudFormatOptionsLength, !ReadOnly && !Multi && this.rbHPosFixed.Checked);
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.nudHPosLineNumber, !ReadOnly && !Multi && this.rbHPosFree.Checked);
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.cmbHPosSeparator, !ReadOnly && this.rbHPosFree.Checked);
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.cbxTrimField, !ReadOnly && this.rbHPosFree.Checked);
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.nudHPosStartCol, !ReadOnly && !Multi && this.rbHPosFixed.Checked);

			return SelectParam();
		}
		protected void SeparatorComboInit()
		{
			// The same caption array fills both separator lists, so both offer the same choices
			// including "other".
			Object[] arrItems = new Object[]{
nmSharedConst.nmSeparatorConst.csSeparatorCaptionComma,
nmSharedConst.nmSeparatorConst.csSeparatorCaptionPoint,
nmSharedConst.nmSeparatorConst.csSeparatorCaptionSemicolon,
nmSharedConst.nmSeparatorConst.csSeparatorCaptionSpace,
nmSharedConst.nmSeparatorConst.csSeparatorCaptionTab,
nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther};
			cmbHPosSeparator.Items.AddRange(arrItems);
			cmbHPosSeparator.SelectedItem = nmSharedConst.nmSeparatorConst.csSeparatorCaptionDefault;
			cmbParamsAuthoselectDelimiter.Items.AddRange(arrItems);
			cmbParamsAuthoselectDelimiter.SelectedItem = nmSharedConst.nmSeparatorConst.csSeparatorCaptionDefault;
		}
		/// <summary>
		/// Copies every control value into the given parameter, converting to 0-based numbers. When
		/// no current parameter has been supplied it returns at once and leaves the target
		/// untouched, so ParamInfoFillNew then returns a default parameter.
		/// </summary>
		protected void ParamInfoFill(nmProjInfo.nmFileParamInfo nmfpi)
		{
			if (this.m_nmfpiCur == null)
				return;

			nmfpi.FieldNumber = ParamFieldNumber;
			nmfpi.LineNumber = ParamLineNumber;
			nmfpi.Name = ParamName;
			nmfpi.PosType = ParamPosType;
			// For the top-of-file entry the index is -1. Whenever Item yields null, RefPointID
			// becomes 0.
			nmProjInfo.nmRefPoint nmprfCur = m_nmdfiCur.RefPoints.Item(ParamRefPointArrIndex);
			nmfpi.RefPointID = (nmprfCur == null) ? 0 : nmprfCur.ID;
			nmfpi.Separator = ParamSeparator;
			nmfpi.TrimField = ParamTrimField;
			nmfpi.StartColumn = ParamStartColumn;
			nmfpi.Format.FormatType = ParamTypeFormat;
			nmfpi.Format.LeadingPlus = ParamTypeFormatLeadingPlus;
			nmfpi.Format.LeftJustify = ParamTypeFormatLeftJustify;
			nmfpi.Format.Length = ParamTypeFormatLength;
			nmfpi.Format.Precision = ParamTypeFormatPrecision;
			nmfpi.ID = ParamID;
			nmfpi.Type = ParamType;
			nmfpi.RefID = ParamRefID;
		}
		protected nmProjInfo.nmFileParamInfo ParamInfoFillNew()
		{
			nmProjInfo.nmFileParamInfo nmfpi = new nmProjInfo.nmFileParamInfo();
			this.ParamInfoFill(nmfpi);
			return nmfpi;
		}
		/// <summary>
		/// Multi mode skips every check. For a single parameter it checks the name, then requires a
		/// located span that does not intersect other parameters and lies on one line. Finally it
		/// highlights the span and confirms that its text parses as a number.
		/// </summary>
		protected bool BeforeEndDialogOk(nmProjInfo.nmFileParamInfo nmfpi)
		{
			if (this.Multi)
				return true;

			if (!m_ProjInfo.CheckNewParamName(this, nmfpi))
				return false;
			nmProjInfo.nmElemTextPos nmetp = null;
			try
			{
				// A lookup failure is reported and keeps the dialog open rather than propagating
				// to pbOk_Click.
				nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(this.m_RichTextBox, this.m_nmdfiCur, nmfpi);
			}
			catch (System.Exception excp)
			{
				nmWinControls.nmMessageBox.Show(excp.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// A negative start or length rejects the value without a message.
			if ((nmetp.iStart < 0) || (nmetp.iLen < 0))
				return false;
			// Passes the edited parameter's own index in the file's list, which is -1 for a
			// parameter not yet added.
			if (nmProjInfo.nmRichEditHelper.ParamPosIntersectCln(this.m_RichTextBox, this.m_nmdfiCur, nmetp, m_nmdfiCur.Params.IndexOf(this.m_nmfpiCur), false))
			{
				nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorText, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			if (!nmProjInfo.nmRichEditHelper.TextIsOneLine(this.m_RichTextBox, nmetp.iStart, nmetp.iLen))
			{
				nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.dlgOutParamNewNotIsOneLineErrorText, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			this.SelectParam();
			if ((nmetp != null) && (nmetp.iStart >= 0) && (nmetp.iLen >= 0))
				nmProjInfo.nmRichEditHelper.ToColorParam(this.m_RichTextBox, nmetp, true, nmfpi);
			// The text read here is what SelectParam has just selected, trimmed according to the
			// parameter's trim setting.
			string strParamPosted = this.m_RichTextBox.SelectedText;
			nmfpi.TrimFieldGetValue(ref strParamPosted);

			double dCheck;
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Only standard models with a non-automatic divider change the parse culture. Point
			// uses the UI culture, and Comma uses a copy of the current culture with "," as the
			// decimal separator. The copy is needed because the current culture's number format
			// can be read-only. Any other case parses with the current culture.
			if (m_nmmiCur.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.standartModel)
			{
				if (m_nmmiCur.DividerType != nmShared.nmModelDividerType.Auto)
				{
					culture = (m_nmmiCur.DividerType == nmShared.nmModelDividerType.Point) ?
						CultureInfo.CurrentUICulture :
						(CultureInfo)CultureInfo.CurrentCulture.Clone();
					if (m_nmmiCur.DividerType == nmShared.nmModelDividerType.Comma)
						culture.NumberFormat.NumberDecimalSeparator = ",";
				}
			}

			// A non-numeric value is only a warning: OK in the prompt accepts it, and Cancel keeps
			// the dialog open.
			if (!double.TryParse(strParamPosted, NumberStyles.Float, culture, out dCheck))
			{
				if (DialogResult.OK != nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.dlgOutParamNewSelectedNotDoubleErrorText, strParamPosted),
					nmMUI.nmMUISupport.dlgOutParamNewSelectedNotDoubleErrorCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
					return false;
			}

			return true;
		}
		/// <summary>
		/// Builds a temporary parameter from the controls and selects its span in the viewer.
		/// Nothing happens before InitAfterLoad enables selection, in multi mode, or while the
		/// viewer or file is missing.
		/// </summary>
		protected void SelectParamInternal()
		{
			if (!this.m_bSelectParamEnabled)
				return;
			if (this.Multi)
				return;
			if ((this.m_RichTextBox == null) || (this.m_nmdfiCur == null))
				return;
			try
			{
				// Clearing the flag for the duration stops nested calls triggered by the selection
				// change. The finally block sets it back to true.
				this.m_bSelectParamEnabled = false;

				nmProjInfo.nmFileParamInfo nmfpi = this.ParamInfoFillNew();

				nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(this.m_RichTextBox, this.m_nmdfiCur, nmfpi);
				if ((nmetp != null) && (nmetp.iStart >= 0) && (nmetp.iLen >= 0))
				{
					// Selects the iSelStart/iSelLen range rather than iStart/iLen; only the latter
					// pair is checked for being negative.
					this.m_RichTextBox.Select(nmetp.iSelStart, nmetp.iSelLen);
				}

				return;
			}
			catch (System.Exception excp)
			{
				// Rethrows with the message reduced by CrashInfoMsgExtract, which SelectParam or
				// OnNumericUpDownValueChanged then shows.
				throw new System.Exception(nmProjInfo.nmProjInfoHelper.CrashInfoMsgExtract(excp.Message));
			}
			finally { this.m_bSelectParamEnabled = true; }
		}
		#endregion
		#region protected data

		/// <summary>
		/// Lists the four numeric boxes registered in Init; it is used to show errors at the box
		/// that caused them.
		/// </summary>
		private nmShared.nmNumericUpDownPatchList m_nudPatchList = new nmShared.nmNumericUpDownPatchList();

		/// <summary>
		/// Holds the real separator string, not its caption; it starts at the shared default.
		/// </summary>
		protected string m_SeparatorOther = nmSharedConst.nmSeparatorConst.csSeparatorDefault;

		protected nmTextView.nmTextViewer m_RichTextBox;

		protected nmProjInfo.nmFileParamType m_ParamType;
		protected nmProjInfo.nmModelInfo m_nmmiCur;
		protected nmProjInfo.nmDataFileInfo m_nmdfiCur;
		protected nmProjInfo.nmFileParamInfo m_nmfpiCur;
		protected nmProjInfo.nmProjInfoCls m_ProjInfo;
		protected ImageList m_imgListMain;
		/// <summary>
		/// Set to false while code assigns separator selections, so that the handler neither reacts
		/// nor opens the custom-separator dialog.
		/// </summary>
		protected bool m_bSelectedIndexChangedEventHandlerEnabled = true;
		/// <summary>
		/// Stays false until InitAfterLoad, so changes made while the caller sets up the dialog do
		/// not move the selection.
		/// </summary>
		protected bool m_bSelectParamEnabled;
		protected bool m_bFreezeEvents;
		protected uint m_ParamID;

		/// <summary>
		/// Array index of the reference point the line number currently refers to; -1 means top of
		/// file.
		/// </summary>
		protected int m_iRefPointIndexOld = -1;
		#endregion protected data
		#region private items
		/// <summary>
		/// Placeholder texts from the designer are cleared after localization. The numeric boxes
		/// are registered before _inited is set, which is what lets ReInitDialogControls and the
		/// separator handler start working.
		/// </summary>
		private void Init()
		{
			InitializeComponent();
			InitTextValuesnmProjSettingsdlgOutParamNew();
			InitHelpTextValuesnmProjSettingsdlgOutParamNew();
			lblParamStringID.Text = "";
			dfParamDesc.Text = "";
			dfInitValue.Text = "";

			m_nudPatchList.Append(nudFormatOptionsLength);
			m_nudPatchList.Append(nudHPosLineNumber);
			m_nudPatchList.Append(nudHPosStartCol);
			m_nudPatchList.Append(nudVPosLineNumber);

			_inited = true;
		}
		/// <summary>
		/// When the ID resolves to a file parameter, the label shows the string ID of the matching
		/// task output parameter. The name box then shrinks to end 1 pixel before the label;
		/// otherwise the label is cleared and the box extends to the group box's right edge.
		/// </summary>
		private void UpdateParamStringID()
		{
			object o = null;
			if (m_ProjInfo != null)
			{
				o = m_ProjInfo.ElemFromID(ParamID);
				if (o != null && o is nmProjInfo.nmFileParamInfo)
				{
					nmProjInfo.nmFileParamInfo pf = (nmProjInfo.nmFileParamInfo)o;
					nmProjInfo.nmOutTaskParamInfo ot = m_ProjInfo.SharedSynchronizedTask.OutParams.Item(pf.ID);
					lblParamStringID.Text = m_ProjInfo.GetStringID(ot);
					dfParamName.Width = lblParamStringID.Left - dfParamName.Left - 1;
					return;
				}
			}

			lblParamStringID.Text = "";
			dfParamName.Width = gbxVPos.Right - dfParamName.Left;
		}

		/// <summary>
		/// Rewrites the line number so that it is measured from the newly chosen reference point
		/// instead of the old one. Each y is the viewer line of a reference point, or -1 for top of
		/// file.
		/// </summary>
		protected void RecalcParamOnRefPointChanged(int iRefPointIndexNew)
		{
			if (iRefPointIndexNew == m_iRefPointIndexOld)
				return;

			nmProjInfo.nmFileParamInfo.CopyToNew(this.m_nmfpiCur);
			nmProjInfo.nmFileParamInfo nmfpiTmp = new nmProjInfo.nmFileParamInfo();
			this.ParamInfoFill(nmfpiTmp);

			int yOld = -1, yNew = -1;
			if (m_iRefPointIndexOld >= 0)
			{
				nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.RefPointPosGet(this.m_RichTextBox, m_iRefPointIndexOld, m_nmdfiCur.RefPoints.Item(m_iRefPointIndexOld));
				Point pnt = nmProjInfo.nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetp.iStart);
				yOld = pnt.Y;
			}

			if (iRefPointIndexNew >= 0)
			{
				nmProjInfo.nmElemTextPos nmetp = nmProjInfo.nmRichEditHelper.RefPointPosGet(this.m_RichTextBox, iRefPointIndexNew, m_nmdfiCur.RefPoints.Item(iRefPointIndexNew));
				yNew = nmProjInfo.nmRichEditHelper.PosToLineAndSymbolIndex(m_RichTextBox, nmetp.iStart).Y;
			}

			int iNewLineNumber = nmfpiTmp.LineNumber + yOld - yNew;
			if (iNewLineNumber >= 0)
			{
				nmfpiTmp.LineNumber = iNewLineNumber;
				this.ParamLineNumber = nmfpiTmp.LineNumber;
			}
			else if ((-1 == iNewLineNumber) && (iRefPointIndexNew >= 0))
			{
				nmfpiTmp.LineNumber = iNewLineNumber;
				this.ParamLineNumber = nmfpiTmp.LineNumber;
			}
			else
			{
				nmfpiTmp.LineNumber = iNewLineNumber;
				this.ParamLineNumber = nmfpiTmp.LineNumber;
			}
		}
		#endregion
		#region private data
		/// <summary>
		/// Set to true only at the end of Init; until then handlers and ReInitDialogControls exit
		/// early.
		/// </summary>
		private bool _inited;
		private bool Multi;
		private bool ReadOnly;
		private string _paramsAutoselectDelimiterOther = nmSharedConst.nmSeparatorConst.csSeparatorDefault;
		private bool m_bOnNumericUpDownValueChangedCalled;
		/// <summary>
		/// Guards the free-position handler against being re-entered when it flips the radio button
		/// back.
		/// </summary>
		private bool _brbHPosFree_CheckedChanged;
		#endregion private data
		#region Handlers
		/// <summary>
		/// Fills the current parameter with the edited values so the checks see them, then always
		/// restores it from the snapshot. On OK only DialogResult changes, and the caller reads the
		/// new values through the properties. If a check throws, the restore still happens and the
		/// dialog stays open.
		/// </summary>
		private void pbOk_Click(object sender, EventArgs e)
		{
			nmProjInfo.nmFileParamInfo nmFPICopy = nmProjInfo.nmFileParamInfo.CopyToNew(this.m_nmfpiCur);
			this.ParamInfoFill(this.m_nmfpiCur);
			bool bCheck = false;
			try
			{
				bCheck = this.BeforeEndDialogOk(this.m_nmfpiCur);
			}
			finally
			{
				nmProjInfo.nmFileParamInfo.CopyTo(nmFPICopy, this.m_nmfpiCur);
				if (bCheck)
					this.DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// For a parameter already in the file's list, re-highlights its original position before
		/// closing. A new parameter returns early, and the button's designer DialogResult still
		/// closes the form.
		/// </summary>
		private void pbCancel_Click(object sender, EventArgs e)
		{
			if (this.m_nmdfiCur.Params.IndexOf(this.m_nmfpiCur) == -1)
				return;
			nmProjInfo.nmElemTextPos nmetp = null;
			try
			{
				nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(this.m_RichTextBox, this.m_nmdfiCur, this.m_nmfpiCur);
			}
			catch (System.Exception excp)
			{
				nmWinControls.nmMessageBox.Show(excp.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.DialogResult = DialogResult.Cancel;
				return;
			}
			if ((nmetp != null) && (nmetp.iStart >= 0) && (nmetp.iLen >= 0))
				nmProjInfo.nmRichEditHelper.ToColorParam(this.m_RichTextBox, nmetp, true, this.m_nmfpiCur);

			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// When relayout reports that the new mode cannot be located, the radio button is reverted.
		/// The guard stops that revert from running this handler a second time.
		/// </summary>
		private void rbHPosFree_CheckedChanged(object sender, EventArgs e)
		{
			if (_brbHPosFree_CheckedChanged)
				return;
			try
			{
				_brbHPosFree_CheckedChanged = true;
				if (!this.ReInitDialogControls())
				{
					this.rbHPosFree.Checked = !rbHPosFree.Checked;
					rbHPosFree.Focus();
				}
			}
			finally
			{
				_brbHPosFree_CheckedChanged = false;
			}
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
		private void rbFormatString_CheckedChanged(object sender, EventArgs e)
		{
			ReInitDialogControls();
		}

		private void dfParamName_TextChanged(object sender, EventArgs e)
		{
			ResetButtonsEnabled();
		}

		/// <summary>
		/// Shared by both separator lists, so the sender decides which stored value is read and
		/// updated. Choosing "other" opens a dialog prefilled with the old value; cancelling it
		/// leaves the stored value unchanged.
		/// </summary>
		private void cmbDelimiters_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_inited)
				return;

			if (!this.m_bSelectedIndexChangedEventHandlerEnabled)
				return;
			ComboBox cmb = (ComboBox)sender;

			var oldValueString = (cmb == cmbHPosSeparator) ? m_SeparatorOther : _paramsAutoselectDelimiterOther;
			var oldValue = oldValueString;
			var newValue = oldValueString;
			{
				if (nmSharedConst.nmSeparatorConst.csSeparatorCaptionOther != cmb.SelectedItem.ToString())
				{
					newValue = nmShared.nmSeparator.FromCaption(cmb.SelectedItem.ToString());
				}
				else
				{
					using (dlgSeparatorOther dlg = new dlgSeparatorOther())
					{
						dlg.Separator = oldValue;
						if (DialogResult.OK != dlg.ShowDialog(this))
							return;

						newValue = dlg.Separator;
					}
				}
			}
			{
				if (cmb == cmbHPosSeparator)
				{
					this.m_SeparatorOther = newValue;
					// For the position separator the new value is tried at once and restored if
					// the span can no longer be found.
					if (!this.SelectParam())
						this.m_SeparatorOther = oldValue;
				}
				else if (cmb == cmbParamsAuthoselectDelimiter)
				{
					this._paramsAutoselectDelimiterOther = newValue;
				}
			}
		}

		/// <summary>
		/// The order matters: the line number is shifted using the old index before it is
		/// overwritten, and the text is reselected in between.
		/// </summary>
		private void cmbVPosRefPoint_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.m_bFreezeEvents)
				return;

			this.RecalcParamOnRefPointChanged(cmbVPosRefPoint.SelectedIndex - 1);
			this.SelectParam();
			this.m_iRefPointIndexOld = this.cmbVPosRefPoint.SelectedIndex - 1;
		}

		private void dlgOutParamNew_Load(object sender, EventArgs e)
		{
			this.InitAfterLoad();
		}
		/// <summary>
		/// Enables selection, selects the span, and then shows the initial value, which
		/// ViewInitValue may read from that selection. An existing parameter is then highlighted
		/// with the flag false, unlike the true used on OK and Cancel.
		/// </summary>
		public void InitAfterLoad()
		{
			this.m_bSelectParamEnabled = true;
			this.SelectParam();
			ViewInitValue();

			if (this.m_nmdfiCur.Params.IndexOf(this.m_nmfpiCur) == -1)
				return;

			nmProjInfo.nmElemTextPos nmetp = null;
			try
			{
				nmetp = nmProjInfo.nmRichEditHelper.ParamPosGet(this.m_RichTextBox, this.m_nmdfiCur, this.m_nmfpiCur);
			}
			catch (System.Exception excp)
			{
				nmWinControls.nmMessageBox.Show(excp.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if ((nmetp != null) && (nmetp.iStart >= 0) && (nmetp.iLen >= 0))
				nmProjInfo.nmRichEditHelper.ToColorParam(this.m_RichTextBox, nmetp, false, this.m_nmfpiCur);
		}
		/// <summary>
		/// Handles both ValueChanged and Leave of the numeric boxes. If the new value cannot be
		/// located, the error is shown and the box returns to its Tag. The Tag then takes the
		/// current value. The flag stops the reset Value from re-entering this method.
		/// </summary>
		protected void OnNumericUpDownValueChanged(object nudCtl)
		{
			if (this.m_bOnNumericUpDownValueChangedCalled)
				return;

			this.m_bOnNumericUpDownValueChangedCalled = true;
			try
			{
				NumericUpDown nud = (NumericUpDown)nudCtl;
				try
				{
					this.SelectParamInternal();
				}
				catch (System.Exception excp)
				{
					m_nudPatchList.ShowError(nud, excp.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxIcon.Exclamation);
					nud.Value = (decimal)nud.Tag;
				}
				nud.Tag = nud.Value;
			}
			finally
			{
				this.m_bOnNumericUpDownValueChangedCalled = false;
			}
		}
		private void ctl_ValueChanged(object sender, EventArgs e)
		{
			this.OnNumericUpDownValueChanged(sender);
		}
		#endregion
		private void cbxTrimField_CheckedChanged(object sender, EventArgs e)
		{
			ReInitDialogControls();
		}
		private void cmbParamsAutodetect_SelectedIndexChanged(object sender, EventArgs e)
		{
			ReInitDialogControls();
		}

		private bool _viewInitValue;
		private string _initValue;
		/// <summary>
		/// Skipped while ViewInitValue writes the box. Otherwise any text that does not parse as a
		/// number under the current culture keeps focus in the box and shows an error; valid text
		/// is stored trimmed.
		/// </summary>
		private void dfInitValue_Validating(object sender, CancelEventArgs e)
		{
			if (this._viewInitValue)
				return;

			double val;
			if (!double.TryParse(this.dfInitValue.Text, out val))
			{
				e.Cancel = true;
				errorProvider1.SetError(this.dfInitValue, "Введите вещественное число");
				return;
			}
			else
			{
				errorProvider1.SetError(this.dfInitValue, "");
			}

			this._initValue = this.dfInitValue.Text.Trim();
		}
		private void pbClear2FileValue_Click(object sender, EventArgs e)
		{
			ClearInitValue();
		}
		/// <summary>
		/// In single mode, clearing makes ViewInitValue reload the value from the selected text in
		/// the viewer.
		/// </summary>
		private void ClearInitValue()
		{
			this._initValue = "";
			this.ViewInitValue();
		}
		/// <summary>
		/// When no value is stored and one parameter is edited, the selected text, trimmed
		/// according to the parameter's trim setting, becomes both the shown and the stored value.
		/// In multi mode an empty value leaves the box unchanged.
		/// </summary>
		private void ViewInitValue()
		{
			this._viewInitValue = true;
			try
			{
				if ((String.IsNullOrEmpty(this._initValue)) && (!this.Multi))
				{
					string recordValue = this.m_RichTextBox.SelectedText;
					this.m_nmfpiCur.TrimFieldGetValue(ref recordValue);
					this.dfInitValue.Text = recordValue;
					this._initValue = dfInitValue.Text.Trim();
				}
				else
				{
					if (String.IsNullOrEmpty(this._initValue))
						return;
					this.dfInitValue.Text = this._initValue; ;
				}
			}
			finally
			{
				this._viewInitValue = false;
			}
		}
		/// <summary>
		/// Returns null when empty. Because ParamTypeFormat is never the string format, text that
		/// parses as a number is returned as a double, so "12" gives 12.0 and "abc" stays a string.
		/// The setter keeps only doubles or strings as text; any other value becomes null.
		/// </summary>
		public object InitValue
		{
			get
			{
				return String.IsNullOrEmpty(this._initValue) ?
					null :
						(this.ParamTypeFormat != nmProjInfo.nmFileParamFormatType.nmFileParamFormatTypeString && double.TryParse(this._initValue, out double dValue) ?
						(object)dValue :
						(object)this._initValue);
			}

			set
			{
				this._initValue = ((value == null) || (!(value is double) && !(value is string))) ? null : value.ToString();
				this.ViewInitValue();
			}
		}
	}
}
