/*
 * Holds the Russian-language interface text for the application's dialogs and controls as static
 * string fields: short help sentences, help-topic keys shaped like a page name with an anchor, and
 * a few tooltip captions. No method reads or writes them here, so the class only supplies values.
 * Fields are grouped by form or control, and each name joins the area, the form, the control type,
 * the control name and the kind of value. Static initialisers run once, top to bottom, when the
 * class is first touched. Several keys copy a field declared just above them, so declaration order
 * matters for those entries.
 */
namespace nmMUI
{
	/// <summary>
	/// The class is public and not static, but it declares no instance members, so creating an
	/// instance gives access to nothing new. Every value is reached through the type name. Names
	/// follow a fixed pattern, for example
	/// nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpString. The last segment tells
	/// the kind of value: HelpString holds a sentence for the user, HelpKeyword holds a topic key,
	/// and toolTip or ToolTip holds a caption. Code that looks a value up by name must spell it
	/// exactly as declared, including oddly spelled segments.
	/// </summary>
	public class nmMUISupportHelp
	{
		/// <summary>
		/// Help text for the shared colour, font and number-format controls, with no topic keys in
		/// this group. One set of modifiers covers every name up to the semicolon, so a field added
		/// in the middle needs a trailing comma and becomes static readonly too. Because these are
		/// readonly fields and not const, other assemblies read the value at run time, and a
		/// changed text takes effect without rebuilding them. The escaped quotes in the colour
		/// button's text put quotation marks around the option name inside the string.
		/// </summary>
		public static readonly string
			nmWinControls_nmColorCtrl_Label_lblClrSample_helpProvider_HelpString = "Образец выбранного цвета заливки.",
			nmWinControls_nmColorCtrl_Button_pbMoreColors_helpProvider_HelpString = "Отображение дополнительных цветов для выбора.",
			nmWinControls_nmColorCtrl_Button_pbClr_helpProvider_HelpString = "Выберите нужный цвет или параметр \"Нет цвета\" для удаления цвета заливки.",
			nmWinControls_nmFontCtlr_CheckBox_ckbxUnderline_helpProvider_HelpString = "Подчеркивание выделенного текста.",
			nmWinControls_nmFontCtlr_Label_lblPreview_helpProvider_HelpString = "Отображение образца текста с выбранными параметрами шрифта.",
			nmWinControls_nmFontCtlr_ComboBox_cbSize_helpProvider_HelpString = "Выбор размера шрифта для выделенного текста.",
			nmWinControls_nmFontCtlr_ComboBox_cbFontStyle_helpProvider_HelpString = "Выбор начертания шрифта для выделенного текста.",
			nmWinControls_nmFontCtlr_ComboBox_cbFont_helpProvider_HelpString = "Выбор типа шрифта для выделенного текста.",
			nmWinControls_nmFontCtlr_CheckBox_chbxStrikethrough_helpProvider_HelpString = "Зачеркивание выделенного текста.",
			nmWinControls_nmFontCtlr_Button_pbColorClick_helpProvider_HelpString = "Выбор цвета шрифта выделенного текста.",
			nmWinControls_nmFormatCtrl_RadioButton_rbExponential_helpProvider_HelpString = "Выбор экспоненциального формата пердставления данных.",
			nmWinControls_nmFormatCtrl_RadioButton_rbFixed_helpProvider_HelpString = "Выбор вещественного формата пердставления данных.",
			nmWinControls_nmFormatCtrl_nmUpDownTextBox_nudDecimalPlaces_helpProvider_HelpString = "Выбор количества десятичных знаков после запятой.",
			nmWinControls_nmFormatCtrl_CheckBox_chxDecimalsForColWidth_helpProvider_HelpString = "Автоматически определять количество знаков после запятой по ширине колонки.";



		/// <summary>
		/// Texts and keys for the task-modification and new-task dialogs, the profile-name form and
		/// the task settings control. In the modification dialog every control's key is the same
		/// anchor, and the new-task dialog likewise uses one anchor of its own. The profile-name
		/// entries carry text only. Within the settings control, each grid uses the same anchor as
		/// the tab it belongs to: grdInput matches tbpInput, grdOutput matches tbpResponse,
		/// grdSynthetic matches tbpSynthetic, and the algorithm controls match tbpAlgorithm. The
		/// blank lines are inside one declaration, which ends only at the semicolon.
		/// </summary>
		public static readonly string
			nmTaskSetting_dlgTaskModify_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmTaskSetting_dlgTaskModify_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmTaskSetting_dlgTaskModify_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_TextBox_dfTaskDesc_helpProvider_HelpString = "Поле ввода краткого описания модифицированной задачи. Становится активным, если имя модифицированной задачи отличается от имени исходной.",
			nmTaskSetting_dlgTaskModify_TextBox_dfTaskDesc_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_TextBox_dfTaskName_helpProvider_HelpString = "Поле ввода имени модифицированной задачи. Чтобы восстановить имя исходной задачи нажмите кнопку \"X\".",
			nmTaskSetting_dlgTaskModify_TextBox_dfTaskName_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_helpProvider_HelpString = "В результате модификации, история поиска модифицированной задачи будет пустой.",
			nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_helpProvider_HelpString = "В результате модификации, история поиска модифицированной задачи будет сформирована из точек плана эксперимента исходной задачи.",
			nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_helpProvider_HelpString = "В результате модификации, история поиска модифицированной задачи будет сформирована из наиболее перспективных для ее решения точек истории поиска исходной задачи.",
			nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_helpProvider_HelpKeyword = "start.htm#chmtopic480",
			nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_helpProvider_HelpString = "Восстановление имени исходной задачи.",
			nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_helpProvider_HelpKeyword = "start.htm#chmtopic480",

			nmTaskSetting_dlgTaskNew_TextBox_dfTaskDesc_helpProvider_HelpString = "Поле ввода краткого описания задачи.",
			nmTaskSetting_dlgTaskNew_TextBox_dfTaskDesc_helpProvider_HelpKeyword = "start.htm#node410",
			nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpString = "Поле ввода названия задачи.",
			nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpKeyword = "start.htm#node410",
			nmTaskSetting_dlgTaskNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmTaskSetting_dlgTaskNew_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#node410",
			nmTaskSetting_dlgTaskNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmTaskSetting_dlgTaskNew_Button_pbOk_helpProvider_HelpKeyword = "start.htm#node410",

			nmResult_frmProfileName_TextBox_tbProfileName_helpProvider_HelpString = "Поле ввода названия задачи.",
			nmResult_frmProfileName_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",

			nmTaskSetting_nmTaskSettingCtl_helpProvider_HelpKeyword = "start.htm#chmtopic400",
			nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_helpProvider_HelpKeyword = "start.htm#chmtopic420",
			nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_helpProvider_HelpKeyword = "start.htm#chmtopic430",
			nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_helpProvider_HelpKeyword = "start.htm#chmtopic440",
			nmTaskSetting_nmTaskSettingCtl_TabPage_tbpAlgorithm_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInitialPoints_helpProvider_HelpKeyword = "start.htm#chmtopic450",
			nmTaskSetting_nmTaskSettingCtl_nmTreeView_trvMain_helpProvider_HelpKeyword = "start.htm#chmtopic400",

			nmTaskSetting_nmTaskSettingCtl_Button_pbAlgDefaultTop_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgDesiredParetoNum_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurConstr_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurSln_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxIter_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeMinute_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeHr_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeDay_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_Button_nudAlgDefaultSign_helpProvider_HelpKeyword = "start.htm#chmtopic460",

			nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsProtocol_helpProvider_HelpKeyword = "start.htm#chmtopic450",
			nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsInitialPoints_helpProvider_HelpKeyword = "start.htm#chmtopic450",
			nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgSignValPercent_helpProvider_HelpKeyword = "start.htm#chmtopic460",

			nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpInput_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpSynthetic_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpOutput_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInfo_helpProvider_HelpKeyword = "start.htm#chmtopic470",
			nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdInput_helpProvider_HelpKeyword = "start.htm#chmtopic420",
			nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdOutput_helpProvider_HelpKeyword = "start.htm#chmtopic430",
			nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdSynthetic_helpProvider_HelpKeyword = "start.htm#chmtopic440",
			nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdAlgSignificance_helpProvider_HelpKeyword = "start.htm#chmtopic460",
			nmTaskSetting_nmTaskSettingCtl_GroupBox_gbParameters_helpProvider_HelpKeyword = "start.htm#chmtopic460";


		/// <summary>
		/// Topic keys for the run-status area, covering its process and protocol status parts,
		/// panel, label, splitter and chart. Every key in this group holds the identical string, so
		/// all of these controls point to one help topic. No help sentences are defined for them.
		/// To give one control a different topic, only its own initialiser needs changing; nothing
		/// else here refers to these fields, so no other entry follows along.
		/// </summary>
		public static readonly string
			SolvaTra_nmPrcssStatus_Button_pbTerm_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			SolvaTra_nmPrcssStatus_Button_pbAbnormal_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_Panel_panel1_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_Label_label1_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_SolvaTra_solvaTra_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_nmPrcssStatus_nmPrcssStatus_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_nmPrtclStatus_nmPrtclStatus1_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_Splitter_splitter_helpProvider_HelpKeyword = "start.htm#chmtopic200i",
			nmStatus_nmStatusCtl_nmChartCtl_chart_helpProvider_HelpKeyword = "start.htm#chmtopic200i";
		/// <summary>
		/// Topic keys for the results control. The control itself and its tabMain share one anchor.
		/// The Pareto controls (nudParetoIterIndex, grdPareto, pnlPareto, nmgGraphPareto) share a
		/// second anchor. The objective-improvement controls (grdObjImpr, cmbObjImpr,
		/// nudObjImprIndex) share a third, and the history grid and its index box share a fourth.
		/// tabInfo uses the same anchor as the information tab of the task settings control
		/// declared earlier. As a result, both information tabs open one topic even though their
		/// keys are separate fields.
		/// </summary>
		public static readonly string nmResult_nmResultCtl_helpProvider_HelpKeyword = "start.htm#chmtopic500",
			nmResult_nmResultCtl_NumericUpDown_nudParetoIterIndex_helpProvider_HelpKeyword = "start.htm#chmtopic510",
			nmResult_nmResultCtl_nmGridCtl_grdHistory_helpProvider_HelpKeyword = "start.htm#chmtopic530",
			nmResult_nmResultCtl_nmGridCtl_grdObjImpr_helpProvider_HelpKeyword = "start.htm#chmtopic520",
			nmResult_nmResultCtl_ComboBox_cmbObjImpr_helpProvider_HelpKeyword = "start.htm#chmtopic520",
			nmResult_nmResultCtl_TabControl_tabMain_helpProvider_HelpKeyword = "start.htm#chmtopic500",
			nmResult_nmResultCtl_nmGridCtl_grdPareto_helpProvider_HelpKeyword = "start.htm#chmtopic510",
			nmResult_nmResultCtl_Panel_pnlPareto_helpProvider_HelpKeyword = "start.htm#chmtopic510",
			nmResult_nmResultCtl_nmGraphCtl_nmgGraphPareto_helpProvider_HelpKeyword = "start.htm#chmtopic510",
			nmResult_nmResultCtl_NumericUpDown_nudObjImprIndex_helpProvider_HelpKeyword = "start.htm#chmtopic520",
			nmResult_nmResultCtl_NumericUpDown_nudHistoryIndex_helpProvider_HelpKeyword = "start.htm#chmtopic530",
			nmResult_nmResultCtl_TabPage_tabInfo_helpProvider_HelpKeyword = "start.htm#chmtopic470";
		/// <summary>
		/// The results control's only tooltip entry, a short caption for the picture box that shows
		/// the filter state. It is declared on its own, away from the results keys. The value is a
		/// plain Russian phrase with no escapes or line breaks, so it appears as a single-line
		/// tooltip.
		/// </summary>
		public static readonly string
			nmResult_nmResultCtl_PictureBox_picBoxFilterState_toolTip = "Фильтр активен";
	
		/// <summary>
		/// The protocol grid's single topic key. The trailing letter after the number is part of
		/// the key string and, like every other key here, must stay exactly as written for a lookup
		/// to match. No help sentence is paired with it.
		/// </summary>
		public static readonly string nmProtocol_nmProtocolCtl_nmGridCtl_grdMain_helpProvider_HelpKeyword = "start.htm#chmtopic600i";
		/// <summary>
		/// Entries for the dialog that edits one custom filter value. button2 and textBox1 each
		/// have both a sentence and a key, while pbOk has a sentence only. The key string is the
		/// same one used by the other filter dialogs below and by the filter control near the end
		/// of the class. Editing it here changes only these fields, because each group repeats the
		/// literal instead of referring to a shared field.
		/// </summary>
		public static readonly string
			nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_helpProvider_HelpString = "Закрытие диалогового окна без применения изменения значения параметра.",
			nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterCustomValDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением изменения значения параметра.",
			nmProtocol_nmProtocolFilterCustomValDlg_TextBox_textBox1_helpProvider_HelpString = "Поле ввода значения параметра.",
			nmProtocol_nmProtocolFilterCustomValDlg_TextBox_textBox1_helpProvider_HelpKeyword = "start.htm#chmtopic610i";
		
		/// <summary>
		/// OK, Apply and Cancel entries for the main filter dialog, each with a sentence and the
		/// shared filter-dialog key. The Apply text describes applying changed values while keeping
		/// the dialog open. The OK and Cancel texts describe closing with or without applying the
		/// changes.
		/// </summary>
		public static readonly string
			nmProtocol_nmProtocolFilterDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProtocol_nmProtocolFilterDlg_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterDlg_Button_pbApply_helpProvider_HelpString = "Применение всех измененных значений параметров без закрытия диалогового окна.",
			nmProtocol_nmProtocolFilterDlg_Button_pbApply_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProtocol_nmProtocolFilterDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic610i";

		/// <summary>
		/// Entries for the filter dialog that picks a task by name. Unlike groups that copy a
		/// dialog-level field, the control keys here repeat the literal. Changing
		/// nmProtocol_nmProtocolFilterTaskValDlg_helpProvider_HelpKeyword alone therefore leaves
		/// the combo box and button keys as they were. The Cancel and OK texts speak specifically
		/// of the task choice rather than of parameter values.
		/// </summary>
		public static readonly string 
			nmProtocol_nmProtocolFilterTaskValDlg_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTaskValDlg_ComboBox_cbTaskNames_helpProvider_HelpString = "Выпадающий список для выбора имени задачи.",
			nmProtocol_nmProtocolFilterTaskValDlg_ComboBox_cbTaskNames_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в выборе задачи.",
			nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением изменений в выборе задачи.",
			nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic610i";
		
		/// <summary>
		/// Entries for the filter dialog that takes a date and time. The date picker and the
		/// separate hour, minute and second text boxes each have their own sentence. Every control
		/// here, including OK and Cancel, carries the same filter-dialog key, so each time part has
		/// its own text but all of them share one topic.
		/// </summary>
		public static readonly string
			nmProtocol_nmProtocolFilterTimeValDlg_DateTimePicker_dateTimePicker1_helpProvider_HelpString = "Календарь для ввода даты (число, месяц, год).",
			nmProtocol_nmProtocolFilterTimeValDlg_DateTimePicker_dateTimePicker1_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbHr_helpProvider_HelpString = "Поле ввода часов.",
			nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbHr_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbSec_helpProvider_HelpString = "Поле ввода секунд.",
			nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbSec_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbMin_helpProvider_HelpString = "Поле ввода минут.",
			nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbMin_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTimeValDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProtocol_nmProtocolFilterTimeValDlg_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmProtocol_nmProtocolFilterTimeValDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProtocol_nmProtocolFilterTimeValDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic610i";

		/// <summary>
		/// Entries for the three variants of the new-file dialog (In, Out and Transfer) and for the
		/// dialog that picks a transfer file's source. Each variant has one dialog-level key, all
		/// with the same value, and its controls carry sentences only. The source-picking dialog
		/// has no key at all. The path texts refer to the browse button by its caption in square
		/// brackets. The Transfer variant's alias text describes a source file name rather than a
		/// plain file name.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgFileNew_In_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgFileNew_In_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgFileNew_In_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgFileNew_In_TextBox_dfFileAlias_helpProvider_HelpString = "Поле ввода имени файла.",
			nmProjSettings_dlgFileNew_In_TextBox_dfFileLocalPath_helpProvider_HelpString = "Путь к файлу ввода данных. Для выбора файла нажмите кнопку [...].",
			nmProjSettings_dlgFileNew_In_Button_pbFileLocalPath_helpProvider_HelpString = "Вызов стандартного диалогового окна для выбора файла ввода данных.",
			nmProjSettings_dlgFileNew_In_Button_pbTransferFileSelect_helpProvider_HelpString = "",
			nmProjSettings_dlgFileNew_In_ComboBox_cmbEncoding_helpProvider_HelpString = "Выбор типа кодировки файла ввода данных.",
			nmProjSettings_dlgFileNew_Out_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgFileNew_Out_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgFileNew_Out_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgFileNew_Out_TextBox_dfFileAlias_helpProvider_HelpString = "Поле ввода имени файла.",
			nmProjSettings_dlgFileNew_Out_TextBox_dfFileLocalPath_helpProvider_HelpString = "Путь к файлу вывода данных. Для выбора файла нажмите кнопку [...].",
			nmProjSettings_dlgFileNew_Out_Button_pbFileLocalPath_helpProvider_HelpString = "Вызов стандартного диалогового окна для выбора файла вывода данных.",
			nmProjSettings_dlgFileNew_Out_Button_pbTransferFileSelect_helpProvider_HelpString = "",
			nmProjSettings_dlgFileNew_Out_ComboBox_cmbEncoding_helpProvider_HelpString = "Выбор типа кодировки файла вывода данных.",
			nmProjSettings_dlgFileNew_Transfer_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgFileNew_Transfer_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgFileNew_Transfer_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgFileNew_Transfer_TextBox_dfFileAlias_helpProvider_HelpString = "Имя файла-источника данного файла передачи данных.",
			nmProjSettings_dlgFileNew_Transfer_TextBox_dfFileLocalPath_helpProvider_HelpString = "Путь к файлу передачи данных. Для выбора файла нажмите кнопку [...].",
			nmProjSettings_dlgFileNew_Transfer_Button_pbFileLocalPath_helpProvider_HelpString = "Вызов стандартного диалогового окна для выбора файла передачи данных.",
			nmProjSettings_dlgFileNew_Transfer_Button_pbTransferFileSelect_helpProvider_HelpString = "Выбор файла–источника файла передачи данных.",
			nmProjSettings_dlgFileNew_Transfer_ComboBox_cmbEncoding_helpProvider_HelpString = "Выбор типа кодировки файла передачи данных.",
			nmProjSettings_dlgFileTransferSelect_TreeView_trvMain_helpProvider_HelpString = "Список файлов, которые могут быть выбраны в качестве источника для файла передачи данных.",
			nmProjSettings_dlgFileTransferSelect_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменения выбора файла.",
			nmProjSettings_dlgFileTransferSelect_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением изменения выбора файла.";

		/// <summary>
		/// Entries for the new-model dialog. Every control here has a sentence plus the same topic
		/// key. The host text refers to two buttons by their bracketed captions, and those buttons
		/// appear in this group as pbBrowseFromNet and pbLocalReset. The run-time limit has a
		/// checkbox plus separate day, hour, minute and second spinners, each with its own
		/// sentence. The port text describes a TCP port of the computing module that controls the
		/// model.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgModelNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgModelNew_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgModelNew_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_TextBox_dfModelName_helpProvider_HelpString = "Поле ввода имени математической модели.",
			nmProjSettings_dlgModelNew_TextBox_dfModelName_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_TextBox_dfModelDesc_helpProvider_HelpString = "Поле ввода краткого описания математической модели.",
			nmProjSettings_dlgModelNew_TextBox_dfModelDesc_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_TextBox_dfModelIP_helpProvider_HelpString = "Имя или IP-адрес компьютера, на котором находится исполняемый файл математической модели. Для выбора компьютера нажмите кнопку [...]. Если исполняемый файл расположен на одном компьютере с главным модулем, нажмите кнопку [ X ] .",
			nmProjSettings_dlgModelNew_TextBox_dfModelIP_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_TextBox_dfModelPort_helpProvider_HelpString = "TCP-порт расчетного модуля, через который осуществляется управление данной математической моделью.",
			nmProjSettings_dlgModelNew_TextBox_dfModelPort_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_TextBox_dfModelLocalPath_helpProvider_HelpString = "Путь к исполняемому файлу математической модели в рамках того компьютера, на котором она находится. Для выбора файла нажмите кнопку [...].",
			nmProjSettings_dlgModelNew_TextBox_dfModelLocalPath_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_Button_pbLocalPath_helpProvider_HelpString = "Вызов стандартного диалогового окна для выбора исполняемого файла математической модели.",
			nmProjSettings_dlgModelNew_Button_pbLocalPath_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_Button_pbLocalReset_helpProvider_HelpString = "Нажать если исполняемый файл математической модели расположен на одном  компьютере с главным модулем.",
			nmProjSettings_dlgModelNew_Button_pbLocalReset_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_TextBox_dfModelRunKeys_helpProvider_HelpString = "Опции командной строки исполняемого файла.",
			nmProjSettings_dlgModelNew_TextBox_dfModelRunKeys_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_ComboBox_cmbModelExeRunType_helpProvider_HelpString = "Выпадающий список для выбора варианта запуска исполняемого файла.",
			nmProjSettings_dlgModelNew_ComboBox_cmbModelExeRunType_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpString = "Отображение графического интерфейса модели.",
			nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_helpProvider_HelpString = "Ограничение максимального времени счета модели.",
			nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_NumericUpDown_nudDay_helpProvider_HelpString = "Количество суток.",
			nmProjSettings_dlgModelNew_NumericUpDown_nudDay_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_NumericUpDown_nudHour_helpProvider_HelpString = "Количество часов.",
			nmProjSettings_dlgModelNew_NumericUpDown_nudHour_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_NumericUpDown_nudMin_helpProvider_HelpString = "Количество минут.",
			nmProjSettings_dlgModelNew_NumericUpDown_nudMin_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_NumericUpDown_nudSec_helpProvider_HelpString = "Количество секунд.",
			nmProjSettings_dlgModelNew_NumericUpDown_nudSec_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_helpProvider_HelpString = "Открытие диалогового окна для выбора компьютера, на котором находится исполняемый файл математической модели.",
			nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_CheckBox_cbCopyAllFiles_helpProvider_HelpString = "Копировать все файлы при использовании на многопроцессорном узле",
			nmProjSettings_dlgModelNew_CheckBox_cbCopyAllFiles_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_dlgModelNew_CheckBox_cbxUnmovableModel_helpProvider_HelpString = "Модель привязана к одному компьютеру, нельзя размещать на других",
			nmProjSettings_dlgModelNew_CheckBox_cbxUnmovableModel_helpProvider_HelpKeyword = "start.htm#chmtopic160i";

		/// <summary>
		/// Tooltip and help sentences for the safe-file dialog and its list dialog, with no topic
		/// keys in this group. Most toolTip entries are initialised to empty strings, while a few
		/// carry a caption: the destination-folder label and the list dialog's source and
		/// destination boxes. The destination box's help text warns that the file extension decides
		/// which program opens the stored file.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgModelSafeFile_toolTip = "",
			nmProjSettings_dlgModelSafeFile_Button_pbCancel_toolTip = "",
			nmProjSettings_dlgModelSafeFile_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без сохранения изменений в значениях параметров.",
			nmProjSettings_dlgModelSafeFile_Button_pbOk_toolTip = "",
			nmProjSettings_dlgModelSafeFile_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.",
			nmProjSettings_dlgModelSafeFile_TextBox_dfSource_toolTip = "",
			nmProjSettings_dlgModelSafeFile_TextBox_dfSource_helpProvider_HelpString = "Путь к источнику сохраняемого файла. Для поиска файла нажмите кнопку [...] .",
			nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_toolTip = "",
			nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_helpProvider_HelpString = "Поле для ввода относительного пути и имени  файла в хранилище.  Будьте внимательны с расширением - по нему определяется программа для просмотра файла.",
			nmProjSettings_dlgModelSafeFile_Label_lblSource_toolTip = "",
			nmProjSettings_dlgModelSafeFile_Label_lblDestinationFolder_toolTip = "Общий каталог для хранения файлов (относительно корневого каталога хранилища)",
			nmProjSettings_dlgModelSafeFile_Label_lblDestination_toolTip = "",
			nmProjSettings_dlgModelSafeFile_Button_pbSource_toolTip = "",
			nmProjSettings_dlgModelSafeFile_Button_pbSource_helpProvider_HelpString = "Открытие диалогового окна для поиска файла для выбора файла.",
			nmProjSettings_dlgModelSafeFileList_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_TreeView_tvMain_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_Panel_panel1_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_Button_pbAdd_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_Button_pbRemove_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_Button_pbChange_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_Button_pbOk_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_Button_pbCancel_toolTip = "",
			nmProjSettings_dlgModelSafeFileList_TextBox_dfSource_toolTip = "Файл, подлежащий сохранению.",
			nmProjSettings_dlgModelSafeFileList_TextBox_dfDestination_toolTip = "Имя каталога, соответствующее номеру обращения. На последующих обращениях этот номер будет возрастать.";
		
		/// <summary>
		/// Entries for the new output-parameter dialog, each control with a sentence and the same
		/// topic key. The horizontal position is chosen one of two ways. rbHPosFree pairs with
		/// nudHPosLineNumber to pick a field between separators, and rbHPosFixed pairs with
		/// nudHPosStartCol to count columns from the line start. The vertical position is a line
		/// number counted from the file start or from the reference line chosen in cmbVPosRefPoint.
		/// These texts speak of reading a value.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpString = "Поле ввода имени параметра.",
			nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString = "Выбор ссылочной строки, относительно которой будет задана строка считывания значения параметра.",
			nmProjSettings_dlgOutParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString = "Список выбора символов-разделителей.",
			nmProjSettings_dlgOutParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_helpProvider_HelpString = "Позиции чтения параметра задаются номером поля окруженного разделителями.",
			nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString = "Позиции чтения параметра задаются относительно начала строки файла.",
			nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString = "Номер поля окруженного разделителями, из которого читается значение параметра.",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString = "Номер позиции первого символа параметра относительно начала строки.",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString = "Номер строки считывания значения параметра относительно начала файла или выбранной ссылочной строки.",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpString = "Число позиций, отводимых под значение параметра в строке файла вывода данных.",
			nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpKeyword = "start.htm#chmtopic100i";

		/// <summary>
		/// Entries for the new input-parameter dialog, laid out like the output dialog above but
		/// worded for writing a value. Here the controls carry sentences only, and the two topic
		/// keys sit on the dummy text boxes tbDummyParamIn and tbDummyParamTransfer. Extra entries
		/// cover the integer, exponential and float format choices, the forced plus sign, left
		/// justification and precision. The transfer checkbox ties in with pbParamRefID and
		/// dfParamRefName, which pick and show the source parameter.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgParamNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgParamNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgParamNew_TextBox_dfParamName_helpProvider_HelpString = "Поле ввода имени параметра.",
			nmProjSettings_dlgParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString = "Выбор ссылочной строки, относительно которой будет задана строка записи значения параметра.",
			nmProjSettings_dlgParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString = "Список выбора символов-разделителей.",
			nmProjSettings_dlgParamNew_RadioButton_rbHPosFree_helpProvider_HelpString = "Позиции записи параметра задаются номером поля окруженного разделителями.",
			nmProjSettings_dlgParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString = "Позиции записи параметра задаются относительно начала строки файла.",
			nmProjSettings_dlgParamNew_RadioButton_rbFormatInteger_helpProvider_HelpString = "Выбор целочисленного формата записи параметра.",
			nmProjSettings_dlgParamNew_RadioButton_rbFormatExp_helpProvider_HelpString = "Выбор экспоненциального формата записи параметра.",
			nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeadingPlus_helpProvider_HelpString = "Принудительная расстановка знака \"+\" перед положительными значениями параметра.",
			nmProjSettings_dlgParamNew_RadioButton_rbFormatFloat_helpProvider_HelpString = "Выбор вещественного формата записи параметра.",
			nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeftJustify_helpProvider_HelpString = "Выравнивание значения параметра в отведенных для его записи позициях по левому краю.",
			nmProjSettings_dlgParamNew_CheckBox_chbTransfer_helpProvider_HelpString = "Установите флажок, чтобы данный параметр сделать передаваемым параметром.",
			nmProjSettings_dlgParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString = "Номер поля окруженного разделителями, в которое записывается значение параметра.",
			nmProjSettings_dlgParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString = "Номер позиции первого символа параметра относительно начала строки.",
			nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpString = "Число позиций, отводимых под запись значения параметра в строке файла ввода данных.",
			nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_helpProvider_HelpString = "Число отображаемых десятичных знаков после запятой.",
			nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString = "Номер строки записи значения параметра относительно начала файла или выбранной ссылочной строки.",
			nmProjSettings_dlgParamNew_Button_pbParamRefID_helpProvider_HelpString = "Выбор параметра–источника для данного передаваемого параметра.",
			nmProjSettings_dlgParamNew_TextBox_dfParamRefName_helpProvider_HelpString = "Имя параметра-источника данного передаваемого параметра.",
			nmProjSettings_dlgParamNew_TextBox_tbDummyParamIn_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgParamNew_TextBox_tbDummyParamTransfer_helpProvider_HelpKeyword = "start.htm#chmtopic100i";

		/// <summary>
		/// Sentences for the dialog that chooses a source for a transferred parameter: its tree of
		/// candidate parameters and its OK and Cancel buttons. No topic keys are declared for this
		/// dialog.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgParamTransferSelect_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgParamTransferSelect_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgParamTransferSelect_TreeView_trvMain_helpProvider_HelpString = "Список параметров, которые могут быть выбраны в качестве источника для передаваемого параметра.";

		/// <summary>
		/// Entries for the new reference-point dialog, each with a sentence and the shared topic
		/// key. dfRefPointName is the character sequence used as the reference line.
		/// dfRefPointTimesBefore counts the copies of that sequence from the template start up to
		/// the current selection. pbBack and pbNext step to the previous or next copy, so the count
		/// shown changes as the user moves between copies.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgRefPointNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgRefPointNew_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgRefPointNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgRefPointNew_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgRefPointNew_TextBox_dfRefPointName_helpProvider_HelpString = "Последовательность символов, назначенная ссылочной строкой.",
			nmProjSettings_dlgRefPointNew_TextBox_dfRefPointName_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgRefPointNew_TextBox_dfRefPointTimesBefore_helpProvider_HelpString = "Количество копий выделенной последовательности символов в шаблоне файла от его начала до текущего выделения.",
			nmProjSettings_dlgRefPointNew_TextBox_dfRefPointTimesBefore_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgRefPointNew_Button_pbBack_helpProvider_HelpString = "Переход к копии, выделенной последовательности символов расположенной в шаблоне файла до текущей копии.",
			nmProjSettings_dlgRefPointNew_Button_pbBack_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgRefPointNew_Button_pbNext_helpProvider_HelpString = "Переход к копии, выделенной последовательности символов расположенной в шаблоне файла после текущей копии.",
			nmProjSettings_dlgRefPointNew_Button_pbNext_helpProvider_HelpKeyword = "start.htm#chmtopic100i";
		/// <summary>
		/// Entries for the dialog that takes a custom separator. The three control keys copy
		/// nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword instead of repeating a
		/// literal, so editing that one initialiser changes all three. C# runs static initialisers
		/// in textual order, so the copied field must stay declared above the fields that copy it.
		/// Moved below them, it would still hold null when they read it, and they would keep null.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword = "",
			nmProjSettings_dlgSeparatorOther_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применеия изменений в значениях параметров.",
			nmProjSettings_dlgSeparatorOther_Button_pbCancel_helpProvider_HelpKeyword = nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword,
			nmProjSettings_dlgSeparatorOther_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgSeparatorOther_Button_pbOk_helpProvider_HelpKeyword = nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword,
			nmProjSettings_dlgSeparatorOther_TextBox_dfSeparator_helpProvider_HelpString = "Поле ввода символа или набора символов которые будут использованы в качестве разделителей.",
			nmProjSettings_dlgSeparatorOther_TextBox_dfSeparator_helpProvider_HelpKeyword = nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword;
		/// <summary>
		/// Entries for the new text-parameter dialog. Every control has a sentence and the same
		/// topic key. The position controls mirror the input-parameter dialog: separator field or
		/// fixed column, and a line number from the file start or from a reference line. Instead of
		/// number-format options there is dfParamPredefinedValue, described as the value of the
		/// text parameter.
		/// </summary>
		public static readonly string
			nmProjSettings_dlgTextParamNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmProjSettings_dlgTextParamNew_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmProjSettings_dlgTextParamNew_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_TextBox_dfParamName_helpProvider_HelpString = "Поле ввода имени параметра.",
			nmProjSettings_dlgTextParamNew_TextBox_dfParamName_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString = "Выбор ссылочной строки, относительно которой будет задана строка записи значения параметра.",
			nmProjSettings_dlgTextParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString = "Список выбора символов-разделителей.",
			nmProjSettings_dlgTextParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_helpProvider_HelpString = "Позиции записи параметра задаются номером поля окруженного разделителями.",
			nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString = "Позиции записи параметра задаются относительно начала строки файла.",
			nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString = "Номер поля окруженного разделителями, в которое записывается значение параметра.",
			nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString = "Номер позиции первого символа параметра относительно начала строки.",
			nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString = "Номер строки записи значения параметра относительно начала файла или выбранной ссылочной строки.",
			nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_dlgTextParamNew_TextBox_dfParamPredefinedValue_helpProvider_HelpString = "Поле ввода значения текстового параметра.",
			nmProjSettings_dlgTextParamNew_TextBox_dfParamPredefinedValue_helpProvider_HelpKeyword = "start.htm#chmtopic100i";

		/// <summary>
		/// Entries for the dialog that searches the file template, each with a sentence and a key.
		/// The texts of tbFindText and pbCancel end with a space, and that space is part of the
		/// stored value, so any code comparing or measuring these strings sees it.
		/// </summary>
		public static readonly string
			nmProjSettings_frmFindTextDlg_TextBox_tbFindText_helpProvider_HelpString = "Поле ввода последовательности символов для поиска в шаблоне файла. ",
			nmProjSettings_frmFindTextDlg_TextBox_tbFindText_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_frmFindTextDlg_Button_pbFindNext_helpProvider_HelpString = "Поиск заданной последовательности символов.",
			nmProjSettings_frmFindTextDlg_Button_pbFindNext_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_frmFindTextDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна. ",
			nmProjSettings_frmFindTextDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic100i";

		/// <summary>
		/// Topic keys for the automatic project settings control. Most keys hold one shared value.
		/// tbpLinks uses an anchor written in Cyrillic letters, and trvMain uses the same anchor as
		/// the new-model dialog. nmProjSettings_deploy_HelpKeyword is a bare word with no page name
		/// or anchor separator, so it does not follow the page-and-anchor shape of the others.
		/// </summary>
		public static readonly string
			nmProjSettings_nmProjSettingsAuto_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsAuto_TabControl_tabMain_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsAuto_RichTextBox_dfFileText_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsAuto_ListBox_lstRefPoint_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsAuto_TabPage_tbpLinks_helpProvider_HelpKeyword = "start.htm#_Схема",
			nmProjSettings_nmProjSettingsAuto_nmChartCtl_nmChartCtl1_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsAuto_nmTreeView_trvMain_helpProvider_HelpKeyword = "start.htm#chmtopic160i",
			nmProjSettings_nmProjSettingsAuto_Panel_panel1_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_deploy_HelpKeyword = "Transfer";
		/// <summary>
		/// Sentences for the buttons that add, edit and delete a computing node in the list on the
		/// automatic project settings control. No keys are declared for them.
		/// </summary>
		public static readonly string
			nmProjSettings_nmProjSettingsAuto_Button_pbAddCPU_helpProvider_HelpString = "Добавить новый расчетный узел.",
			nmProjSettings_nmProjSettingsAuto_Button_pbEditCPU_helpProvider_HelpString = "Отредактировать выделенный в списке расчетный узел.",
			nmProjSettings_nmProjSettingsAuto_Button_pbDeleteCPU_helpProvider_HelpString = "Удалить выделенный в списке расчетный узел.";
		/// <summary>
		/// Captions for the calculation buttons of the automatic settings control: calculate the
		/// current model, the chain of linked models up to it, all models, or open the model's own
		/// interface. These names end in HelpString without the helpProvider segment. The
		/// linked-calculation text holds a carriage return and line feed, so it is shown on two
		/// lines.
		/// </summary>
		public static readonly string
			nmProjSettings_nmProjSettingsAuto_pbCalculate_HelpString = "Рассчитать модель с текущими значениями параметров",
			nmProjSettings_nmProjSettingsAuto_pbCalculateLinked_HelpString = "Рассчитать последовательность связанных моделей\r\nот начала расчета до текущей модели.",
			nmProjSettings_nmProjSettingsAuto_pbCalculateAll_HelpString = "Рассчитать все модели.",
			nmProjSettings_nmProjSettingsAuto_pbOpenModel_HelpString = "Открыть пользовательский интерфейс модели.";

		/// <summary>
		/// Entries for the manual project settings grids. The _String fields hold short titles,
		/// input parameters and output parameters, rather than full sentences, and each grid also
		/// has the shared topic key.
		/// </summary>
		public static readonly string
			nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_helpProvider_String = "Входные параметры",
			nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_helpProvider_HelpKeyword = "start.htm#chmtopic100i",
			nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_helpProvider_String = "Выходные параметры",
			nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_helpProvider_HelpKeyword = "start.htm#chmtopic100i";

		
		
		
		/// <summary>
		/// Sentences for the new computing-node dialog. These fields are declared static but not
		/// readonly, so any code can assign them at run time, and every later reader gets whatever
		/// was stored last. The host text refers to the browse and local buttons by their bracketed
		/// captions, and those buttons have entries of their own here.
		/// </summary>
		public static string
			nmProjSettings_dlgCpuNew_Button_pbBrowseFromNet_helpProvider_HelpString = "Открытие диалогового окна для выбора компьютера, на котором находится исполняемый файл математической модели.",
			nmProjSettings_dlgCpuNew_TextBox_dfGuiPort_helpProvider_HelpString = "Порт расчетного модуля пакета, через который осуществляется управление данной математической моделью.",
			nmProjSettings_dlgCpuNew_TextBox_dfCpuIP_helpProvider_HelpString = "Имя или IP адрес компьютера, на котором находится исполняемый файл математической модели. Чтобы выбрать другой компьютер, нажмите кнопку  [...]. Если исполняемый файл расположен на одном компьютере с главным модулем, нажмите кнопку [ X ] .",
			nmProjSettings_dlgCpuNew_Button_pbLocalReset_helpProvider_HelpString = "Исполняемый файл математической модели расположен на одном  компьютере с модулем настройки расчетного блока.";

		/// <summary>
		/// Texts for the model-links control: two sort modes, two tracking modes (follow the model
		/// that starts calculating, or stay put) and a copy-to-clipboard button. Like the group
		/// above, these fields are not readonly and can be replaced at run time. The default sort
		/// text contains a carriage return and line feed, so it shows on two lines.
		/// </summary>
		public static string
			nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Default_HelpString = "Отсортировано по умолчанию.\r\nВ том же порядке, как в дереве проекта.",
			nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Links_HelpString = "Отсортировано по порядку связей.",
			nmProjSettings_iosoModelLinksCtl_pbMode_Track_Links_HelpString = "Автоматически переходить на модель, которая начала расчет.",
			nmProjSettings_iosoModelLinksCtl_pbMode_NoTrack_Links_HelpString = "Не переходить автоматически на модель, которая начала расчет.",
			nmProjSettings_iosoModelLinksCtl_pbCopy_HelpString = "Копировать данные в буфер обмена.";



		/// <summary>
		/// A help sentence for the array output-parameter dialog. It is declared static but not
		/// readonly, and it pairs with the key on the next line through the matching 1 suffix on
		/// both names.
		/// </summary>
		public static string nmProjSettings_dlgOutParamArrayNew_helpProvider_HelpString1 = "";
		/// <summary>
		/// The topic key for the same dialog. Its anchor is a word rather than a numbered topic.
		/// Because the field is not readonly, other code could replace it at run time.
		/// </summary>
		public static string nmProjSettings_dlgOutParamArrayNew_helpProvider_HelpKeyword1 = "start.htm#Massive";

		/// <summary>
		/// Entries for the dialog that sets printing of graphs and tables. Sentences cover the
		/// default, OK and Cancel buttons, centring, page order (right then down, or down then
		/// right), page counts, fit-to-pages scaling and percent scaling. The only keys sit on two
		/// dummy text boxes and are relative paths into a Print folder, not page-and-anchor keys.
		/// The default button's text begins with a space that is kept in the value.
		/// </summary>
		public static readonly string 
			nmPrintSupport_frmGraphTableDlg_Button_pbByDefault_helpProvider_HelpString = " Восстановление встроенных настроек печати.",
			nmPrintSupport_frmGraphTableDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmPrintSupport_frmGraphTableDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmPrintSupport_frmGraphTableDlg_CheckBox_chkbVerticalAlign_helpProvider_HelpString = "Выравнивание изображения по центру страницы вертикально.",
			nmPrintSupport_frmGraphTableDlg_CheckBox_chkbHrzntAlign_helpProvider_HelpString = "Выравнивание изображения по центру страницы горизонтально.",
			nmPrintSupport_frmGraphTableDlg_RadioButton_rbRightDown_helpProvider_HelpString = "Печать изображения вправо, затем вниз.",
			nmPrintSupport_frmGraphTableDlg_RadioButton_rbDownRight_helpProvider_HelpString = "Печать изображения вниз, затем вправо.",
			nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageHeightCol_helpProvider_HelpString = "Число страниц в высоту.",
			nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageWidthCol_helpProvider_HelpString = "Число страниц в ширину.",
			nmPrintSupport_frmGraphTableDlg_RadioButton_rbPageMash_helpProvider_HelpString = "Автоматическое масштабирование распечатываемого изображения в зависимости от указанного количества страниц.",
			nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPercentMashVal_helpProvider_HelpString = "Значение коэффициента масштабирования в %. Задает масштаб увеличения или уменьшения изображения диаграммы в процентах по отношению к нормальному размеру. Под нормальным размером понимается её размер на экране.",
			nmPrintSupport_frmGraphTableDlg_RadioButton_rbPercentMash_helpProvider_HelpString = "Масштабирование распечатываемого изображения в процентах по отношению к нормальному размеру.",
			nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintLeftHeader_helpProvider_HelpString = "Установите флажок чтобы печатать названия строк на каждой странице документа.",
			nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintUpHeader_helpProvider_HelpString = "Установите флажок чтобы печатать названия столбцов на каждой странице документа.",
			nmPrintSupport_frmGraphTableDlg_TextBox_tbDummyGraph_helpProvider_HelpKeyword = "Print/Print_diagram.htm",
			nmPrintSupport_frmGraphTableDlg_TextBox_tbDummyGrid_helpProvider_HelpKeyword = "Print/Print_table.htm";

		/// <summary>
		/// Topic keys for the parameter-study control. The input and output grids have different
		/// anchors, and both keys are attached to text-box names rather than to the grids.
		/// </summary>
		public static readonly string
			nmParamStudies_nmParamStudiesCtl_TextBox_tbParamStudioInGrid_helpProvider_HelpKeyword = "start.htm#chmtopic310i",
			nmParamStudies_nmParamStudiesCtl_TextBox_tbParamStudioOutGrid_helpProvider_HelpKeyword = "start.htm#chmtopic330i";

		/// <summary>
		/// Topic keys for the formula and bounds editor. Every entry in this group has the same
		/// anchor that the task settings control gives to its three formula editors, so help from
		/// any of these panels, labels and boxes leads to one topic.
		/// </summary>
		public static readonly string
			nmMathParser_nmMathParserUI_Panel_pnlFrmlParser_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Panel_pnlBoundsUI_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Label_label1_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Label_label2_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Panel_pnlFrmlsUI_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Label_label4_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_TextBox_tbLowerBound_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_TextBox_tbUpperBound_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_TextBox_tbFormula_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Panel_pnlSwithMode_helpProvider_HelpKeyword = "start.htm#chmtopic490",
			nmMathParser_nmMathParserUI_Panel_panel1_helpProvider_HelpKeyword = "start.htm#chmtopic490";

		/// <summary>
		/// Entries for the auto-save dialog, all keyed to one anchor. The sentences for the save
		/// interval and the enable checkbox sit on NumericUpDown and CheckBox names, while their
		/// keys sit on names that say GroupBox, so a lookup by name must use those spellings as
		/// written. The interval text counts calls to the computing block between saves, not time.
		/// </summary>
		public static readonly string
			nmMain_dlgAutoSave_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmMain_dlgAutoSave_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic150i",
			nmMain_dlgAutoSave_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmMain_dlgAutoSave_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic150i",
			nmMain_dlgAutoSave_NumericUpDown_nudEveryVal_helpProvider_HelpString = "Количество обращений к расчетному блоку, через которые будет производиться автоматическое сохранение проекта.",
			nmMain_dlgAutoSave_GroupBox_nudEveryVal_helpProvider_HelpKeyword = "start.htm#chmtopic150i",
			nmMain_dlgAutoSave_CheckBox_chbAutoSave_helpProvider_HelpString = "Установите флажок, для включения режима автоматического сохранения проекта в процессе расчета",
			nmMain_dlgAutoSave_GroupBox_chbAutoSave_helpProvider_HelpKeyword = "start.htm#chmtopic150i";
		/// <summary>
		/// Entries for the dialog shown when a calculated point fails. pbYes continues the study
		/// without handling the error, and pbNo stops it. The other three keys copy pbYes's key, so
		/// that field must stay declared first and changing it moves all four. The checkbox
		/// suppresses reports of the same error again, and wbMsg holds the error description.
		/// </summary>
		public static readonly string
			nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpString = "Продолжение процесса параметрических или оптимизационных исследований без устранения ошибки.",
			nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword = "start.htm#chmtopic270i",
			nmMain_dlgConfirmAbnormalPoint_Button_pbNo_helpProvider_HelpKeyword = nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword,
			nmMain_dlgConfirmAbnormalPoint_Button_pbNo_helpProvider_HelpString = "Останов процесса параметрических или оптимизационных исследований для устранения ошибки.",
			nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_helpProvider_HelpKeyword = nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword,
			nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_helpProvider_HelpString = "Запретить диагностику повторного возникновения данной ошибки.",
			nmMain_dlgConfirmAbnormalPoint_AxWebBrowser_wbMsg_helpProvider_HelpKeyword = nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword,
			nmMain_dlgConfirmAbnormalPoint_AxWebBrowser_wbMsg_helpProvider_HelpString = "Описание ошибки возникшей в процессе параметрических или оптимизационных исследований.";
		/// <summary>
		/// Entries for the dialog that configures error reporting. The group-box key is a literal,
		/// and the button and radio keys copy it, so it must stay declared first. The modes are
		/// show all, hide all, or show only the checked errors, plus separate choices for errors
		/// not in the list. Several controls, such as select all, deselect all, remove and clear,
		/// carry text only, while pbApply carries only a key.
		/// </summary>
		public static readonly string
			nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword = "start.htm#chmtopic270i",
			nmMain_dlgCrashInform_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmMain_dlgCrashInform_Button_pbCancel_helpProvider_HelpKeyword = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword,
			nmMain_dlgCrashInform_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmMain_dlgCrashInform_Button_pbOk_helpProvider_HelpKeyword = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword,
			nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpString = "Выдавать сообщения обо всех ошибках возникающих при расчете.",
			nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpKeyword = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword,
			nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpString = "Не выдавать сообщения об ошибках, возникающих при расчете.",
			nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpKeyword = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword,
			nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpString = "Выдавать сообщения только о выбранных ошибках. Для выбора ошибок установите перед ними флажки в списке диагностируемых ошибок.",
			nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpKeyword = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword,
			nmMain_dlgCrashInform_Button_pbSelectAll_helpProvider_HelpString = "Включение всех ошибок списка в диагностируемые.",
			nmMain_dlgCrashInform_Button_pbDeselectAll_helpProvider_HelpString = "Исключение всех ошибок списка из числа диагностируемых.",
			nmMain_dlgCrashInform_TextBox_txtInfo_helpProvider_HelpString = "Краткое описание ошибки с указанием места возникновения ошибки, и рекомендациями по её устранению.",
			nmMain_dlgCrashInform_ListView_lvInfo_helpProvider_HelpString = "Список диагностируемых ошибок. В списке отображены все ошибки, которые возникали в процессе оптимизационных или параметрических исследований данного проекта.",
			nmMain_dlgCrashInform_RadioButton_rbUnknownHide_helpProvider_HelpString = "Не выдавать сообщения об ошибках, не попавших в список.",
			nmMain_dlgCrashInform_RadioButton_rbUnknownShow_helpProvider_HelpString = "Выдавать сообщения об ошибках, не попавших в список.",
			nmMain_dlgCrashInform_Button_pbRemove_helpProvider_HelpString = "Удаление выбранной ошибки из списка.",
			nmMain_dlgCrashInform_Button_pbClear_helpProvider_HelpString = "Удаление из списка всех ошибок.",
			nmMain_dlgCrashInform_Button_pbApply_helpProvider_HelpKeyword = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword;
		/// <summary>
		/// Entries for the new-project dialog, each with a sentence and the same key. The choices
		/// shown are automatic exchange through input and output text files versus manual exchange,
		/// and two run modes. In the first, models may sit on different hosts and vectors run one
		/// after another. In the second, vectors run in parallel with each vector's models on one
		/// host and the same local path. The last entry describes the main module's receiving TCP
		/// port.
		/// </summary>
		public static readonly string
			nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpString = "Поле ввода названия проекта.",
			nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpString = "Поле ввода краткого описания проекта.",
			nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpString = "Автоматический обмен данными между пакетом и исполняемым файлом математической модели через текстовые файлы ввода и вывода данных.",
			nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpString = "Ручной обмен данными между пакетом и исполняемым файлом математической модели. В этом случае ввод и считывание данных осуществляется пользователем.",
			nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpString = "Модели могут быть на разных IP, вектора расчитываются последовательно.",
			nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpString = "Вектора расчитываются параллельно, все модели вектора на одном IP с совпадающим локальным путем.",
			nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpKeyword = "start.htm#chmtopic120i",
			nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpString = "TCP-порт главного модуля пакета, через который осуществляется обмен данными с расчетными модулями.",
			nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpKeyword = "start.htm#chmtopic120i";
		/// <summary>
		/// Entries for the task selection dialog. The dialog-level key uses the same anchor as the
		/// task settings control, and each control key copies that field. This keeps the list,
		/// description, edit, OK and Cancel entries on one topic, and the field they copy must
		/// remain declared above them.
		/// </summary>
		public static readonly string
			nmMain_dlgTaskSelect_helpProvider_HelpKeyword = "start.htm#chmtopic400",
			nmMain_dlgTaskSelect_ListBox_lstTasks_helpProvider_HelpString = "Список задач проекта.",
			nmMain_dlgTaskSelect_ListBox_lstTasks_helpProvider_HelpKeyword = nmMain_dlgTaskSelect_helpProvider_HelpKeyword,
			nmMain_dlgTaskSelect_TextBox_dfTaskDesc_helpProvider_HelpString = "Описание выбранной задачи.",
			nmMain_dlgTaskSelect_TextBox_dfTaskDesc_helpProvider_HelpKeyword = nmMain_dlgTaskSelect_helpProvider_HelpKeyword,
			nmMain_dlgTaskSelect_Button_pbEdit_helpProvider_HelpString = "Переход к редактированию настроек выбранной в списке задачи.",
			nmMain_dlgTaskSelect_Button_pbEdit_helpProvider_HelpKeyword = nmMain_dlgTaskSelect_helpProvider_HelpKeyword,
			nmMain_dlgTaskSelect_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmMain_dlgTaskSelect_Button_pbOk_helpProvider_HelpKeyword = nmMain_dlgTaskSelect_helpProvider_HelpKeyword,
			nmMain_dlgTaskSelect_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения внесенных изменений.",
			nmMain_dlgTaskSelect_Button_pbCancel_helpProvider_HelpKeyword = nmMain_dlgTaskSelect_helpProvider_HelpKeyword;

		/// <summary>
		/// Entries for the print dialog: the document list, printing of filter settings, document
		/// properties, preview, page setup, print and close. Every key here holds the same anchor,
		/// including the key for the preview dialog, which has no sentence.
		/// </summary>
		public static readonly string
			nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpString = "Список доступных для печати документов.",
			nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_helpProvider_HelpString = "Печать в выбранном документе настроек фильтра.",
			nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_Button_pbDocProp_helpProvider_HelpString = "Вызов диалогового окна изменения свойств выводимых на печать диаграмм и таблиц.",
			nmMain_nmPrintDlg_Button_pbDocProp_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_Button_pbDocPreview_helpProvider_HelpString = "Предварительный просмотр выбранного для печати документа.",
			nmMain_nmPrintDlg_Button_pbDocPreview_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_PrintPreviewDialog_printPreviewDialog_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_Button_pbPageSettings_helpProvider_HelpString = "Вызов диалогового окна для выбора размера используемой бумаги, размещения документа на странице и границ области печати.",
			nmMain_nmPrintDlg_Button_pbPageSettings_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_Button_pbPrint_helpProvider_HelpString = "Вызов диалогового окна для настройки печати.",
			nmMain_nmPrintDlg_Button_pbPrint_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_Button_pbClose_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmMain_nmPrintDlg_Button_pbClose_helpProvider_HelpKeyword = "start.htm#chmtopic12f";

		/// <summary>
		/// Keys for each item of the print dialog's document list: project settings, task settings,
		/// current table and current graph. Each is a literal equal to the print dialog's own key,
		/// so all items currently lead to the same topic, and changing one item's key affects only
		/// that item.
		/// </summary>
		public static readonly string
			nmMain_nmPrintDlg_ListBox_lstDocType_Item_ProjSettings_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_ListBox_lstDocType_Item_TaskSettings_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_ListBox_lstDocType_Item_CurrentTable_helpProvider_HelpKeyword = "start.htm#chmtopic12f",
			nmMain_nmPrintDlg_ListBox_lstDocType_Item_CurrentGraph_helpProvider_HelpKeyword = "start.htm#chmtopic12f";

		/// <summary>
		/// Entries for the dialog that reports version mismatches between the main and computing
		/// modules. The OK and Cancel texts mean continue or stop the calculation. The control keys
		/// copy the dialog-level key, so changing that one initialiser updates all three, and it
		/// must remain declared first.
		/// </summary>
		public static readonly string 
			nmMain_dlgVersionCheck_helpProvider_HelpKeyword = "",
			nmMain_dlgVersionCheck_TextBox_dfInfo_helpProvider_HelpString = "Описание несоответствий, обнаруженных при сверке версий главного и расчетного модулей. Для устранения проблем выполните указанные здесь рекомендованные действия.",
			nmMain_dlgVersionCheck_TextBox_dfInfo_helpProvider_HelpKeyword = nmMain_dlgVersionCheck_helpProvider_HelpKeyword,
			nmMain_dlgVersionCheck_Button_pbOk_helpProvider_HelpString = "Продолжить расчет.",
			nmMain_dlgVersionCheck_Button_pbOk_helpProvider_HelpKeyword = nmMain_dlgVersionCheck_helpProvider_HelpKeyword,
			nmMain_dlgVersionCheck_Button_pbCancel_helpProvider_HelpString = "Остановить расчет.",
			nmMain_dlgVersionCheck_Button_pbCancel_helpProvider_HelpKeyword = nmMain_dlgVersionCheck_helpProvider_HelpKeyword;

		/// <summary>
		/// Texts for the dialog of default display settings: apply them to the current project, or
		/// return to the preset defaults. The second text contains escaped quotes and a carriage
		/// return with line feed, so it shows on two lines with a quoted phrase.
		/// </summary>
		public static readonly string 
			nmMain_dlgConfigDefaultSettings_pbApplyToProject_HelpString = "Применить настройки отображения к текущему проекту.",
			nmMain_dlgConfigDefaultSettings_pbBackToPreset_HelpString = "Вернуться к предустановленным настройкам по умолчанию.\r\nЭто \"заводские настройки\", которые были изначально установлены с IOSO.";

		/// <summary>
		/// Entries for the dialog that moves a table column. The control keys copy the dialog-level
		/// key. Left and right move the column one place, dfIndex takes a target position, and
		/// pbSetNewIndex applies the change without closing the dialog.
		/// </summary>
		public static readonly string 
			nmGrid_dlgMoveColumn_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_dlgMoveColumn_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGrid_dlgMoveColumn_Button_pbOk_helpProvider_HelpKeyword = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword,
			nmGrid_dlgMoveColumn_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения внесенных изменений.",
			nmGrid_dlgMoveColumn_Button_pbCancel_helpProvider_HelpKeyword = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword,
			nmGrid_dlgMoveColumn_TextBox_dfIndex_helpProvider_HelpString = "Поле ввода порядкового номера столбца в таблице.",
			nmGrid_dlgMoveColumn_TextBox_dfIndex_helpProvider_HelpKeyword = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword,
			nmGrid_dlgMoveColumn_Button_pbMoveLeft_helpProvider_HelpString = "Перемещение столбца на один столбец левее.",
			nmGrid_dlgMoveColumn_Button_pbMoveLeft_helpProvider_HelpKeyword = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword,
			nmGrid_dlgMoveColumn_Button_pbMoveRight_helpProvider_HelpString = "Перемещение столбца на один столбец правее.",
			nmGrid_dlgMoveColumn_Button_pbMoveRight_helpProvider_HelpKeyword = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword,
			nmGrid_dlgMoveColumn_Button_pbSetNewIndex_helpProvider_HelpString = "Применить все внесеные изменения без закрытия диалогового окна.",
			nmGrid_dlgMoveColumn_Button_pbSetNewIndex_helpProvider_HelpKeyword = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;
		/// <summary>
		/// Entries for the dialog that shows hidden columns. Here the copied key is pbOk's own key
		/// rather than a dialog-level one, so Cancel, unhide-all and the checked list follow pbOk's
		/// value, and pbOk must stay declared first. The list text says a checked column is shown
		/// and an unchecked one is hidden.
		/// </summary>
		public static readonly string
			nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpString = "Выделение всех скрытых столбцов таблицы представленных в списке.",
			nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_dlgUnhideColumn_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без сохранения изменений в значениях параметров.",
			nmGrid_dlgUnhideColumn_Button_pbCancel_helpProvider_HelpKeyword = nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword,
			nmGrid_dlgUnhideColumn_Button_pbUnhideAll_helpProvider_HelpString = "Выделение всех столбцов таблицы представленных в списке.",
			nmGrid_dlgUnhideColumn_Button_pbUnhideAll_helpProvider_HelpKeyword = nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword,
			nmGrid_dlgUnhideColumn_CheckedListBox_clbColumns_helpProvider_HelpString = "Список состояния столбцов таблицы. Для отображения столбца установите флажок перед его названием, а для скрытия - уберите.",
			nmGrid_dlgUnhideColumn_CheckedListBox_clbColumns_helpProvider_HelpKeyword = nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword;
		/// <summary>
		/// Entries for the column properties page of tables. Every key here holds the same literal
		/// anchor, used by the move and unhide dialogs as well. Texts cover vertical and horizontal
		/// alignment, apply, cancel, OK, defaults, auto width, column width and the sample label.
		/// The embedded format, font and colour controls carry keys only.
		/// </summary>
		public static readonly string
			nmGrid_nmGridColumnsPP2_TabControl_tabControl1_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpString = "Выбор вертикального выравнивания текста в ячейках таблицы: по верхней границе, по середине или по нижней границе.",
			nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpString = "Выбор горизонтального выравнивания текста в ячейках таблицы: по левому краю, по центру или по правому краю.",
			nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpString = "Применить все внесеные изменения без закрытия диалогового окна.",
			nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpString = "Восстановление встроенных настроек формата ячеек.",
			nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpString = "Включение режима автоподбора ширины выделенного столбца.",
			nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpString = "Отображение образца числа с выбранными параметрами числового формата.",
			nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_nmFormatCtrl_nmFormat_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_nmColorCtrl_nmColorCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic310d",
			nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpString = "Поле ввода ширина выделенного столбца.",
			nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpKeyword = "start.htm#chmtopic310d";

		/// <summary>
		/// Entries for the base graph properties dialog: OK, Cancel, Apply and restore-defaults
		/// buttons with sentences, and the embedded axis, line, colour and plot-property controls
		/// with keys only. Every key in this group holds the same anchor.
		/// </summary>
		public static readonly string
			nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGraphs_frmBaseGrphPropDlg_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_helpProvider_HelpString = "Восстановление встроенных настроек формата диаграммы.",
			nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpTopAxis_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpRightAxis_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_nmColorCtrl_nmColorCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_nmAxisPropCtrl_nmAxisPropCtrlY_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_frmHistPlotPropDlg_frmHistPlotPropDlg_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_frmXYPlotPropDlg_frmXYPlotPropDlg_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmBaseGrphPropDlg_Button_pbApply_helpProvider_HelpString = "Применение всех измененных значений параметров без закрытия диалогового окна.",
			nmGraphs_frmBaseGrphPropDlg_Button_pbApply_helpProvider_HelpKeyword = "start.htm#chmtopic370d";
		/// <summary>
		/// Entries for the dialog that sets the axis number labels. The tbDigFreq text defines the
		/// label step. A step of 1 labels every tick mark, 2 labels every second mark, 3 every
		/// third, and so on. The preview label has text but no key, while the embedded format and
		/// font controls have keys only.
		/// </summary>
		public static readonly string
			nmGraphs_frmDigitProp_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGraphs_frmDigitProp_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmDigitProp_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmGraphs_frmDigitProp_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmDigitProp_Button_pbDigitSetDefault_helpProvider_HelpString = "Восстановление встроенных настроек формата оцифровки.",
			nmGraphs_frmDigitProp_Button_pbDigitSetDefault_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmDigitProp_nmFormatCtrl_nmFormatCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmDigitProp_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmDigitProp_Label_lblPreview_helpProvider_HelpString = "Отображение образца текста с выбранными параметрами шрифта.",
			nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_helpProvider_HelpString = "Поле \"Шаг оцифровки\" определяет интервал, через который напротив маркера делений выставляется соответствующее числовое значение на оси. Введите в окно 1 для того чтобы пометить каждый маркер, 2 – каждый второй, 3 – каждый третий, и т.д.",
			nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_helpProvider_HelpKeyword = "start.htm#chmtopic370d";
		/// <summary>
		/// Entries for the grid-line properties dialog: OK, Cancel and restore-defaults, plus major
		/// and minor line editors that carry keys only. Every key here holds the same graph anchor.
		/// </summary>
		public static readonly string
			nmGraphs_frmGridLinePropDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGraphs_frmGridLinePropDlg_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmGridLinePropDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmGraphs_frmGridLinePropDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_helpProvider_HelpString = "Восстановление встроенных настроек формата линии.",
			nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmGridLinePropDlg_nmGraphLinePropCtrl_MajorLinePropCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmGridLinePropDlg_nmGraphLinePropCtrl_MinorLinePropCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d";
		/// <summary>
		/// Entries for the histogram filter dialog. Its dialog-level key is copied by each control
		/// key, so it must stay declared first. Texts cover lower and upper bounds, the count of
		/// points that pass, clearing one or all filters, taking bounds from the task, and dragging
		/// bounds on the chart. cbxShowFilteredOnly has text but no key, and its text holds a line
		/// break.
		/// </summary>
		public static readonly string
			nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword = "start.htm#chmtopic540i",
			nmGraphs_frmHistPlotFilterDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGraphs_frmHistPlotFilterDlg_Button_pbOk_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			nmGraphs_frmHistPlotFilterDlg_Button_pbCancel_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_helpProvider_HelpString = "Снимите флажок, если требуется задать нижнюю границу фильтруемого диапазона.",
			nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_helpProvider_HelpString = "Снимите флажок, если требуется задать верхнюю границу фильтруемого диапазона.",
			nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_TextBox_tbLowerVal_helpProvider_HelpString = "Поле ввода значения нижней границы фильтруемого диапазона.",
			nmGraphs_frmHistPlotFilterDlg_TextBox_tbLowerVal_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_TextBox_tbUpperVal_helpProvider_HelpString = "Поле ввода значения верхней границы фильтруемого диапазона.",
			nmGraphs_frmHistPlotFilterDlg_TextBox_tbUpperVal_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_TextBox_tbFilterCount_helpProvider_HelpString = "Количество точек удовлетворяющих текущим настройкам фильтра.",
			nmGraphs_frmHistPlotFilterDlg_TextBox_tbFilterCount_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_helpProvider_HelpString = "Удаление настроек фильтра для всех параметров проекта.",
			nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_Button_pbClear_helpProvider_HelpString = "Удаление настроек фильтра для выделенного параметра.",
			nmGraphs_frmHistPlotFilterDlg_Button_pbClear_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_Button_pbApply_helpProvider_HelpString = "Применить все выполненные изменения значений параметров без закрытия диалогового окна.",
			nmGraphs_frmHistPlotFilterDlg_Button_pbApply_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_helpProvider_HelpString = "Вставка значений нижней и верхней границ фильтруемого диапазона из настроек задачи.",
			nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_ListView_lwParamList_helpProvider_HelpString = "Список параметров, значения которых можно фильтровать. Границы фильтруемого диапазона значений отображены в столбцах \"Нижняя граница\" и \"Верхняя граница\".",
			nmGraphs_frmHistPlotFilterDlg_ListView_lwParamList_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_nmGraphPainterCtl_nmGraphPainterCtl1_helpProvider_HelpString = "Наглядное отображение и изменение границ фильтруемого диапазона. Для изменения границ подведите указатель мыши к нужной границе (указатель должен изменить свою форму) и, захватив границу, передвигайте её до тех пор, пока не будет достигнуто требуемое значение.",
			nmGraphs_frmHistPlotFilterDlg_nmGraphPainterCtl_nmGraphPainterCtl1_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_helpProvider_HelpString = "Учитывать ли точность соблюдения ограничений, настроенную в задаче.",
			nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_helpProvider_HelpKeyword = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword,
			nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxShowFilteredOnly_helpProvider_HelpString = "В таблице будут показываться только точки, успешно прошедшие фильтрацию.\r\nИначе будут показываться все точки. Не прошедшие фильтрацию будут выделены цветом.";
		/// <summary>
		/// Entries for histogram column formatting. One radio button picks points that pass the
		/// filter and another picks those that fail, followed by the preview label, fill and line
		/// editors, and the maximum number of columns shown at once. All keys in this group hold
		/// the graph anchor.
		/// </summary>
		public static readonly string
			nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString = "Форматирование столбцов для точек, не удовлетворяющих настройке фильтра.",
			nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString = "Форматирование столбцов для точек, удовлетворяющих настройке фильтра.",
			nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpString = "Отображение образца столбца с выбранными параметрами форматирования.",
			nmGraphs_frmHistPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_nmFillTypeCtrl_nmFillTypeCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpString = "Максимальное количество столбцов одновременно отображаемых на гистограмме.",
			nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpKeyword = "start.htm#chmtopic370d";
		/// <summary>
		/// Sentences for the criteria plot properties dialog. No keys are declared here. The names
		/// beginning nmGraphs_GraphsDlgs_frmCritPlotPropDlg cover label colour, font and preview
		/// for values, labels and graph labels.
		/// </summary>
		public static readonly string 
			nmGraphs_frmCritPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString = "Форматирование столбцов для точек, не удовлетворяющих настройке фильтра.",
			nmGraphs_frmCritPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString = "Форматирование столбцов для точек, удовлетворяющих настройке фильтра.",
			nmGraphs_frmCritPlotPropDlg_RadioButton_rbAbnormalMarker_helpProvider_HelpString = "Форматирование столбцов для точек, удовлетворяющих настройке фильтра.",
			nmGraphs_frmCritPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpString = "Отображение образца столбца с выбранными параметрами форматирования.",
			nmGraphs_frmCritPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpString = "Максимальное количество столбцов одновременно отображаемых на гистограмме.",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColor_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontValue_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewValue_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColorLabel_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontLabel_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewLabel_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColorGraphLabel_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontGraphLabel_helpProvider_HelpString = "",
			nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewGraphLabel_helpProvider_HelpString = "";
		/// <summary>
		/// Entries for choosing which parameters appear on the matrix, with select all, unselect
		/// all, OK and Cancel, each with a sentence and the graph anchor. These names share the
		/// histogram-properties prefix with the group above, but this is a separate declaration.
		/// </summary>
		public static readonly string
			nmGraphs_frmHistPlotPropDlg_CheckedListBox_clbParamList_helpProvider_HelpString = "Список параметров, отображаемых на матрице.",
			nmGraphs_frmHistPlotPropDlg_CheckedListBox_clbParamList_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_Button_pbSelectAll_helpProvider_HelpString = "Выбор всех параметров для отображения на матрице.",
			nmGraphs_frmHistPlotPropDlg_Button_pbSelectAll_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_Button_pbUnselectAll_helpProvider_HelpString = "Отказ от выбора всех параметров, представленных в списке.",
			nmGraphs_frmHistPlotPropDlg_Button_pbUnselectAll_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_Button_pbOk_helpProvider_HelpString = "Закрытие диалогового окна с применением всех внесенных изменений.",
			nmGraphs_frmHistPlotPropDlg_Button_pbOk_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmHistPlotPropDlg_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений.",
			nmGraphs_frmHistPlotPropDlg_Button_pbCancel_helpProvider_HelpKeyword = "start.htm#chmtopic370d";
		/// <summary>
		/// Entries for XY plot marker formatting. Marker colour, size, font and symbol each have a
		/// button or box. The radio buttons choose which category is being formatted: the selected
		/// point, points that fail or pass the filter, Pareto points, non-calculated points, or
		/// Pareto points that fail the filter. All keys here hold the graph anchor.
		/// </summary>
		public static readonly string
			nmGraphs_frmXYPlotPropDlg_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_Button_pbColorClick_helpProvider_HelpString = "Вызов диалогового окна для изменения цвета маркера.",
			nmGraphs_frmXYPlotPropDlg_Button_pbColorClick_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_helpProvider_HelpString = "Поле ввода размера маркера.",
			nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_ComboBox_cbFonts_helpProvider_HelpString = "Раскрывающийся список \"Шрифт\", в котором можно изменить шрифтовое оформление маркера.",
			nmGraphs_frmXYPlotPropDlg_ComboBox_cbFonts_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_Button_pbMarkerSet_helpProvider_HelpString = "Вызов диалогового окна для изменения знака маркера.",
			nmGraphs_frmXYPlotPropDlg_Button_pbMarkerSet_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_helpProvider_HelpString = "Форматирование маркера для произвольно выбранной пользователем точки.",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString = "Форматирование маркера для точек, не удовлетворяющих настройке фильтра.",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString = "Форматирование маркера для точек, удовлетворяющих настройке фильтра.",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_helpProvider_HelpString = "Форматирование маркера для Парето точек.",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_RadioButton_NonCalculatedMarker_helpProvider_HelpString = "Форматирование для нерассчитанных точек.",
			nmGraphs_frmXYPlotPropDlg_RadioButton_NonCalculatedMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_helpProvider_HelpString = "Форматирование маркера для Парето точек, не удовлетворяющих настройке фильтра.",
			nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_frmXYPlotPropDlg_Label_lblMarkerPreview_helpProvider_HelpString = "Отображение образца маркера с выбранными параметрами форматирования.",
			nmGraphs_frmXYPlotPropDlg_Label_lblMarkerPreview_helpProvider_HelpKeyword = "start.htm#chmtopic370d";

		#region graphctl nAxisPropCtrl
		/// <summary>
		/// Entries for the axis properties control, all keyed to the graph anchor except the
		/// text-only preview label and the key-only line editor. chkbRenderMajDiv and
		/// chkbRednerMajDiv are two distinct fields: the first is about tick marks and the second
		/// about their number labels. The minor pair works the same way, so lookups must use each
		/// spelling exactly.
		/// </summary>
		public static readonly string
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_helpProvider_HelpString = "Вызов диалогового окна выбора цвета шрифта.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_helpProvider_HelpString = "Вызов диалогового окна настройки шрифта подписи.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_helpProvider_HelpString = "Установите флажок для отображения на оси маркеров основных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_helpProvider_HelpString = "Установите флажок для отображения оцифровки маркеров основных делений",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_helpProvider_HelpString = "Вызов диалогового окна настройки свойств оцифровки маркеров основных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_helpProvider_HelpString = "Установите флажок для отображения на оси маркеров дополнительных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_helpProvider_HelpString = "Установите флажок для отображения оцифровки маркеров дополнительных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_helpProvider_HelpString = "Вызов диалогового окна настройки свойств оцифровки маркеров дополнительных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lbLabelPreview_helpProvider_HelpString = "Отображение образца текста с выбранными параметрами шрифта.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_helpProvider_HelpString = "Автоматическое определение масштаба оси на основании диапазона значений данных.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_helpProvider_HelpString = "Включите для ввода минимального и максимального значений данных отображаемых на оси.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_helpProvider_HelpString = "Флажок \"Авто\" используется для автоматического выбора интервала, через который будут установлены маркеры основные делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_helpProvider_HelpString = "Вызов диалогового окна настройки свойств основной сетки.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_helpProvider_HelpString = "Вызов диалогового окна настройки свойств дополнительной сетки.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_helpProvider_HelpString = "Установите флажок для отображения дополнительной сетки.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_helpProvider_HelpString = "Установите флажок для отображения основной сетки.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_helpProvider_HelpString = "Поле ввода наименьшего значения, отображаемого на оси.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_helpProvider_HelpString = "Поле ввода наибольшего значения, отображаемого на оси.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_helpProvider_HelpString = "Поле ввода интервала, через который будут установлены маркеры основных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_helpProvider_HelpString = "Поле ввода длины маркера основных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_helpProvider_HelpString = "Поле ввода количества маркеров дополнительных делений между двумя соседними маркерами основных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_helpProvider_HelpString = "Поле ввода длины маркера дополнительных делений.",
			nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_helpProvider_HelpKeyword = "start.htm#chmtopic370d";
		#endregion

		#region nmFillTypeCtrl
		/// <summary>
		/// Sentences for the fill-type control: a button that opens the colour choice for column
		/// fill, and a drop-down for the fill type. No keys are declared.
		/// </summary>
		public static readonly string
			nmGraphs_GraphsDlgs_nmFillTypeCtrl_Button_pbColorClick_helpProvider_HelpString = "Вызов диалогового окна выбора цвета заливки столбцов.",
			nmGraphs_GraphsDlgs_nmFillTypeCtrl_nmComboBox_cbFillType_helpProvider_HelpString = "Выпадающий список выбора типа заливки столбцов.";
		#endregion

		#region nmGraphLinePropCtrl
		/// <summary>
		/// Sentences for the line-properties control: line width, colour, type and a preview label.
		/// No keys are declared.
		/// </summary>
		public static readonly string
			nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_NumericUpDown_tbSize_helpProvider_HelpString = "Выбор толщины линии.",
			nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Button_pbColorClick_helpProvider_HelpString = "Вызов диалогового окна выбора цвета линии.",
			nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_ComboBox_cbLineType_helpProvider_HelpString = "Выбор типа линии.",
			nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Label_lblPreview_helpProvider_HelpString = "Отображение образца линии с выбранными параметрами форматирования.";
		#endregion

		#region nmGraphs_nmGraphCtl
		/// <summary>
		/// Topic keys for the graph control. The XY-plot controls (X parameter, apply, auto-redraw,
		/// filtered or all, log or linear axes, previous and next) copy cbYParams's key, so it must
		/// stay declared above them. The histogram and axis-value controls repeat the same anchor
		/// as literals, so changing cbYParams alone would move only the XY group.
		/// </summary>
		public static readonly string 
			nmGraphs_nmGraphCtl_Panel_panel11_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_Panel_panel10_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_Panel_panel9_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_Panel_panel7_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_ComboBox_cbXParams_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_Button_pbXYPlotApl_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_CheckBox_chbXYAutoRedraw_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_RadioButton_rbShowFiltered_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_RadioButton_rbShowAll_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_RadioButton_rbLogY_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_RadioButton_rbLinY_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_RadioButton_rbLogX_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_RadioButton_rbLinX_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_Button_pbHistrApl_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_CheckBox_chbHistrAutoRedraw_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_RadioButton_rbPercent_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_RadioButton_rbNumberPnt_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_ComboBox_cbHistXPar_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_Button_pbSelectParam_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_TextBox_tbParameters_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_TextBox_tbAxisX_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_TextBox_tbAxisY_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_TextBox_tbAxisYVal_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_TextBox_tbAxisXVal_helpProvider_HelpKeyword = "start.htm#chmtopic370d",
			nmGraphs_nmGraphCtl_Button_pbPrev_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword,
			nmGraphs_nmGraphCtl_Button_pbNext_helpProvider_HelpKeyword = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
		#endregion

		#region GraphTracks
		/// <summary>
		/// Tooltip captions for three panel buttons of the graph tracks: manage the filter, clear
		/// all, and gradient. These names end in ToolTip with a capital T, unlike the toolTip
		/// entries of the safe-file dialogs.
		/// </summary>
		public static readonly string 
			nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnFilterManage_ToolTip = "Управлять фильтром",
			nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnFilterCLearAll_ToolTip = "Очистить все",
			nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnGradient_ToolTip = "Градиент";
		#endregion

		#region Filters
		#region nmFilterCtrl
		/// <summary>
		/// Entries for the filter control, each with a sentence and the filter-dialog key. The grid
		/// text says bounds are shown in lower and upper bound columns and are edited by
		/// double-clicking a cell and choosing a command from the list. Other texts cover the count
		/// of passing points, clearing all or one cell, and opening the custom value dialog.
		/// </summary>
		public static readonly string 
			nmFilters_nmFilterCtrl_nmGridCtl_nmGridCtl1_helpProvider_HelpString = "Список параметров, значения которых можно фильтровать. Границы фильтруемого диапазона значений отображены в столбцах \"Нижняя граница\" и \"Верхняя граница\". Для изменения требуемого значения выделите нужную ячейку, двойным щелчком мыши вызовите выпадающий список и выберите команду \"Задать\".",
			nmFilters_nmFilterCtrl_nmGridCtl_nmGridCtl1_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmFilters_nmFilterCtrl_TextBox_ebFilteredPntNum_helpProvider_HelpString = "Количество точек удовлетворяющих настройкам фильтра.",
			nmFilters_nmFilterCtrl_TextBox_ebFilteredPntNum_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmFilters_nmFilterCtrl_Button_pbClearAll_helpProvider_HelpString = "Удаление настроек фильтра для всех параметров проекта.",
			nmFilters_nmFilterCtrl_Button_pbClearAll_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmFilters_nmFilterCtrl_Button_pbNone_helpProvider_HelpString = "Удаление настроек фильтра для выделенной ячейки таблицы.",
			nmFilters_nmFilterCtrl_Button_pbNone_helpProvider_HelpKeyword = "start.htm#chmtopic610i",
			nmFilters_nmFilterCtrl_Button_pbCustomVal_helpProvider_HelpString = "Вызов диалогового окна, в котором можно изменить значение верхней/нижней границы выделенного параметра.",
			nmFilters_nmFilterCtrl_Button_pbCustomVal_helpProvider_HelpKeyword = "start.htm#chmtopic610i";
		#endregion
		#endregion

		#region nmChart
		/// <summary>
		/// Topic keys for the chart control, its main panel, its tool bar and the variable list.
		/// Every key here holds the same anchor.
		/// </summary>
		public static readonly string 
			nmChart_nmChartCtl_helpProvider_HelpKeyword = "start.htm#chmtopic170i",
			nmChart_nmChartCtl_Panel_pnlMain_helpProvider_HelpKeyword = "start.htm#chmtopic170i",
			nmChart_nmChartCtl_ToolBar_tbrToolBar_helpProvider_HelpKeyword = "start.htm#chmtopic170i",
			nmChart_VarList_ListView_list_helpProvider_HelpKeyword = "start.htm#chmtopic170i";
		#endregion

		#region ZalraVio
		/// <summary>
		/// Entries for the update-check control. Each key is the same relative page path under a
		/// setup folder rather than an anchor inside the start page, and the control-level key
		/// matches it. Texts cover stepping back and forward, cancel, help, choosing the default or
		/// a user FTP address and directory, choosing default or user login details, the debug log,
		/// and two progress bars for the overall update and the current operation.
		/// </summary>
		public static readonly string
			ZalraVio_nmUpdateCheckCtrl_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_helpProvider_HelpString = "Позволяет вернуться к предыдущему действию.",
			ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_Button_pbNext_helpProvider_HelpString = "Позволяет выполнить следующее действие.",
			ZalraVio_nmUpdateCheckCtrl_Button_pbNext_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_helpProvider_HelpString = "Закрытие диалогового окна без применения изменений в значениях параметров.",
			ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_helpProvider_HelpString = "Получение справочного материала для разрешения вопросов, возникших при получении обновлениия версии программы.",
			ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_helpProvider_HelpString = "Позволяет использовать адрес FTP сервера указанный в полях Имя FTP сервера и Директория FTP сервера по умолчанию. ",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_helpProvider_HelpString = "Позволяет использовать адрес FTP сервера, который Вы укажите в полях Имя FTP сервера и Директория FTP сервера",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_helpProvider_HelpString = "Поле ввода имени FTP сервера, на котором находится обновленная версия программы.",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_helpProvider_HelpString = "Позволяет указать логин и пароль самостоятельно.",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_helpProvider_HelpString = "Позволяет использовать логин и пароль пользователя, указанные в соответствующих полях по умолчанию.",
			ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_helpProvider_HelpString = "Поле для ввода логина.",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_helpProvider_HelpString = "Поле ввода индивидуального пароля пользователя .",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbDebug_helpProvider_HelpString = "Окно отображения информации о состоянии процесса обновления.",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbDebug_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrUploadComplite_helpProvider_HelpString = "Строка состояния процесса обновления.",
			ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrUploadComplite_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_helpProvider_HelpString = "Поле ввода директории FTP сервера, в которой находится обновленная версия программы.",
			ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm",
			ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrFileUpload_helpProvider_HelpString = "Строка состояния процесса текущей операции.",
			ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrFileUpload_helpProvider_HelpKeyword = "Setup_and_unistall_SOLDELIN/Update.htm";
		#endregion
	}
}
