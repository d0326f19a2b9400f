/*
 * Holds English help texts and help-topic keywords for Windows Forms dialogs and controls as
 * public static fields of nmMUISupportHelp, one field per control and purpose. Each field name
 * joins segments with underscores: module, form or control class, control type, control name, then
 * a suffix such as helpProvider_HelpString, helpProvider_HelpKeyword or toolTip. HelpString values
 * are user-facing sentences, and most HelpKeyword values are slash-separated relative page paths
 * ending in .htm. The class has no logic and its only method is an empty constructor, so callers
 * read the fields directly by name. Some keyword fields copy another field of this class instead
 * of a literal, which works only because C# runs static initializers in textual order, so the
 * source must stay declared above them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

// Предоставляет вспомогательные тексты для случаев, не поддерживающих средства автоматической многоязыковой поддержки,
// такие как анонимные классы
namespace nmMUI
{
    public partial class nmMUISupportHelp
    {
    /// <summary>
    /// Empty public constructor; every member of the class is static, so an instance carries no
    /// state and the fields are reached through the type name whether or not an instance exists.
    /// </summary>
    public nmMUISupportHelp()
    {
    }
        #region Support for Windows controls localization

        #region Color control

        // Color sample label hint
        public static readonly string nmWinControls_nmColorCtrl_Label_lblClrSample_helpProvider_HelpString
            = "Sample of the selected highlight color.";

        // More color button hint
        public static readonly string nmWinControls_nmColorCtrl_Button_pbMoreColors_helpProvider_HelpString
            = "More colors.";

        // Color selection button hint
        public static readonly string nmWinControls_nmColorCtrl_Button_pbClr_helpProvider_HelpString
            = "Select the desired color or a parameter \"No color\" to remove highlight color.";

        #endregion

        #region Font control

        // Underline check box hint
        public static readonly string nmWinControls_nmFontCtlr_CheckBox_ckbxUnderline_helpProvider_HelpString
            = "Underline the highlighted text.";

        // Text preview label hint
        public static readonly string nmWinControls_nmFontCtlr_Label_lblPreview_helpProvider_HelpString
            = "Text sample with the selected font parameters.";


        // Font size combo box hint
        public static readonly string nmWinControls_nmFontCtlr_ComboBox_cbSize_helpProvider_HelpString
            = "Font size for the highlighted text.";

        // Font style combo box hint
        public static readonly string nmWinControls_nmFontCtlr_ComboBox_cbFontStyle_helpProvider_HelpString
            = "Font style for the highlighted text.";

        // Fonts combo box hint
        public static readonly string nmWinControls_nmFontCtlr_ComboBox_cbFont_helpProvider_HelpString
            = "Font type for the highlighted text.";

        // Strikeout check box hint
        public static readonly string nmWinControls_nmFontCtlr_CheckBox_chbxStrikethrough_helpProvider_HelpString
            = "Strikethrough the highlighted text.";

        // Font color selection button hint
        public static readonly string nmWinControls_nmFontCtlr_Button_pbColorClick_helpProvider_HelpString
            = "Font color for the highlighted text.";

        #endregion

        #region Format control

        // Exponential data format
        public static readonly string nmWinControls_nmFormatCtrl_RadioButton_rbExponential_helpProvider_HelpString
            = "Exponential data format.";

        // Floating point data format
        public static readonly string nmWinControls_nmFormatCtrl_RadioButton_rbFixed_helpProvider_HelpString
            = "Floating point data format.";

        // Decimal places count for floating point data format
        public static readonly string nmWinControls_nmFormatCtrl_nmUpDownTextBox_nudDecimalPlaces_helpProvider_HelpString
            = "Select the number of digits after the decimal point.";

        // Auto determine decimal places depending on the column width
        public static readonly string nmWinControls_nmFormatCtrl_CheckBox_chxDecimalsForColWidth_helpProvider_HelpString
            = "Automatically determine the number of decimal places to the column width.";
        #endregion

        #region Task setting

        #region Task setting / TaskModifyControl

        // Cancellation by a button [Cancel]
        public static readonly string nmTaskSetting_dlgTaskModify_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the task-modification dialog. It repeats the literal
        /// used by the description, name, radio-button and restore-button keywords of this dialog,
        /// and each of those holds its own copy, so editing one leaves the others unchanged.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_Button_pbCancel_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";

        // The button [OK]
        public static readonly string nmTaskSetting_dlgTaskModify_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save the changes.";
        /// <summary>
        /// The OK button of the task-modification dialog is the only keyword in this region written
        /// as a folder path to a page; the other keywords here share a different literal, so the OK
        /// button can open another topic than its neighbours.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_task/modification_task.htm";

        // The field [User description]
        public static readonly string nmTaskSetting_dlgTaskModify_TextBox_dfTaskDesc_helpProvider_HelpString
            = "After entering the short description of the modified problem.  It becomes active if the name of the modified problem differs from the name of the original problem.";
        /// <summary>
        /// Keyword for the user-description text box of the task-modification dialog; same literal
        /// as the Cancel button above, kept as a separate literal rather than a reference to that
        /// field.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_TextBox_dfTaskDesc_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";

        // The field [Problem name]
        public static readonly string nmTaskSetting_dlgTaskModify_TextBox_dfTaskName_helpProvider_HelpString
            = "After entering the name of the modified problem.  To restore the name of the original problem press the button \"X\".";
        /// <summary>
        /// Keyword for the task-name text box of the same dialog; its help string above mentions
        /// the restore button, whose keyword further down holds the same literal, so both controls
        /// lead to one topic.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_TextBox_dfTaskName_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";


        // The option [Remove all points]
        public static readonly string nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_helpProvider_HelpString
            = "As a result of the modification the search history of the modified problem will become empty.";
        /// <summary>
        /// Keyword for the option that empties the search history of the modified task; it shares
        /// its literal with the two other history options below, so all three radio buttons open
        /// the same topic.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";

        // The option [Keep initial point]
        public static readonly string nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_helpProvider_HelpString
            = "As a result of the modification the search history of the modified problem will be composed of the design of experiments points of the original problem.";
        /// <summary>
        /// Keyword for the option that keeps the design-of-experiments points of the original task;
        /// identical literal to the neighbouring radio-button keywords of this dialog.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";

        // The option [Refine the best found points]
        public static readonly string nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_helpProvider_HelpString
            = "As a result of the modification the search history of the modified problem will be composed of the most promising points from the search history of the original problem.";
        /// <summary>
        /// Keyword for the option that keeps the most promising points of the original history; the
        /// third of three radio buttons that share one topic literal.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";

        // The button [X]
        public static readonly string nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_helpProvider_HelpString
            = "Restore the name of the original problem.";
        /// <summary>
        /// Keyword for the button that restores the original task name; pairs with the name text
        /// box keyword above, which has the same value.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_helpProvider_HelpKeyword
            = "31_1..htm#chmtopic27";

        #endregion

        #region Task setting / TaskNewControl

        // The field [User description]
        public static readonly string nmTaskSetting_dlgTaskNew_TextBox_dfTaskDesc_helpProvider_HelpString
            = "The field for entering the short description of the problem.";
        /// <summary>
        /// Keyword for the description text box of the new-task dialog; all four keywords in this
        /// region hold the same page path, each as its own literal.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskNew_TextBox_dfTaskDesc_helpProvider_HelpKeyword
            = "Setting_task/Add_task.htm";

        // The field[Problem name]
        public static readonly string nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpString
            = "The field for entering the name of the problem.";
        /// <summary>
        /// Task-name text box of the new-task dialog; same add-task page as the description field
        /// above, so both fields open one topic.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpKeyword
            = "Setting_task/Add_task.htm";

        // The button [Cancel]
        public static readonly string nmTaskSetting_dlgTaskNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the new-task dialog; its help string matches the Cancel text of the
        /// modification dialog word for word, but its keyword points at the add-task page instead.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskNew_Button_pbCancel_helpProvider_HelpKeyword
            = "Setting_task/Add_task.htm";

        // The button [OK]
        public static readonly string nmTaskSetting_dlgTaskNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save the changes.";
        /// <summary>
        /// OK button of the new-task dialog; last of the four identical add-task keywords, so
        /// renaming that page means editing all four literals.
        /// </summary>
        public static readonly string nmTaskSetting_dlgTaskNew_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_task/Add_task.htm";

        #endregion

        #region Result / ProfileName

        // The field [Profile name]
        public static readonly string nmResult_frmProfileName_TextBox_tbProfileName_helpProvider_HelpString
            = "The field for a task name.";

        // The button [OK]
        public static readonly string nmResult_frmProfileName_Button_pbOk_helpProvider_HelpString
            = "Apply all changes and close of dialog window.";

        #endregion

        #region Task setting / TaskSettingControl

        // Tree + TabControl
        public static readonly string nmTaskSetting_nmTaskSettingCtl_helpProvider_HelpKeyword
            = "Setting_task/Setting_task.htm";

        // tabParameter
        public static readonly string nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Analysis_Input.htm";

        // tabPoint
        public static readonly string nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Analysis_Output.htm";

        // pageUserFormultor
        public static readonly string nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Synthetic_setting.htm";

        // pageAlgSigns
        public static readonly string nmTaskSetting_nmTaskSettingCtl_TabPage_tbpAlgorithm_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // pageProtocol
        public static readonly string nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInitialPoints_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Add_Initial_Points.htm";

        // trvParams
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmTreeView_trvMain_helpProvider_HelpKeyword
            = "Setting_task/Setting_task.htm";

        // btnDefault
        public static readonly string nmTaskSetting_nmTaskSettingCtl_Button_pbAlgDefaultTop_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtCalcCount
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgDesiredParetoNum_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtEps
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurConstr_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtEpsX
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurSln_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtEmpty
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxIter_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtMinutes
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeMinute_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtHours
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeHr_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // edtDays
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeDay_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // btnDefSignificance
        public static readonly string nmTaskSetting_nmTaskSettingCtl_Button_nudAlgDefaultSign_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // cpAddPoint - в группе "Оценивание"
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsProtocol_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Add_Initial_Points.htm";

        // cpInitialPoints - таблица инициализации задачи
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsInitialPoints_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Add_Initial_Points.htm";

        // valueSignificance
        public static readonly string nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgSignValPercent_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // Input Pars Grid
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpInput_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // Synthetic Grid
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpSynthetic_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // Output Grid
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpOutput_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // infoGrid - основная панель инструментов
        public static readonly string nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInfo_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Info.htm";

        // entryGrid - размещение предпросмотра входных параметров и редактирования их ограничений
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdInput_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Analysis_Input.htm";

        // resultGrid - размещение предпросмотра выходных параметров и редактирования их требований
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdOutput_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Analysis_Output.htm";

        /// <summary>
        /// Keyword for the synthetic-parameters grid of the task-settings control; it holds the
        /// same page path as the synthetic tab page keyword above, so the tab and its grid share
        /// one topic.
        /// </summary>
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdSynthetic_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Synthetic_setting.htm";

        /// <summary>
        /// Keyword for the significance grid on the algorithm tab; same algorithm-settings page as
        /// the algorithm tab, its default buttons and its numeric fields declared above.
        /// </summary>
        public static readonly string nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdAlgSignificance_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        // box - Group box настроек параметров оптимизации
        public static readonly string nmTaskSetting_nmTaskSettingCtl_GroupBox_gbParameters_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Algorithm_setting.htm";

        #endregion

        #endregion

        #region Status

        #region Status / Symbols

        // Забой
        public static readonly string SolvaTra_nmPrcssStatus_Button_pbTerm_helpProvider_HelpKeyword
            = "Status/Control_modules.htm";
        // Аварийный отказ
        public static readonly string SolvaTra_nmPrcssStatus_Button_pbAbnormal_helpProvider_HelpKeyword
            = "Status/Control_modules.htm";

        #endregion

        #region Status / StatusControl

        // panControlModules - basic toolbar
        public static readonly string nmStatus_nmStatusCtl_Panel_panel1_helpProvider_HelpKeyword
            = "Status/Status.htm";

        // label1
        public static readonly string nmStatus_nmStatusCtl_Label_label1_helpProvider_HelpKeyword
            = "Status/Status.htm";

        // rsymRemote
        public static readonly string nmStatus_nmStatusCtl_SolvaTra_solvaTra_helpProvider_HelpKeyword
            = "Status/Status.htm";

        // ctrlControlProcess
        public static readonly string nmStatus_nmStatusCtl_nmPrcssStatus_nmPrcssStatus_helpProvider_HelpKeyword
            = "Status/Status.htm";

        // ctrlProtocolTask
        public static readonly string nmStatus_nmStatusCtl_nmPrtclStatus_nmPrtclStatus1_helpProvider_HelpKeyword
            = "Status/Status.htm";

        // Splitter between boxes
        public static readonly string nmStatus_nmStatusCtl_Splitter_splitter_helpProvider_HelpKeyword
            = "Status/Status.htm";

        // Chart
        public static readonly string nmStatus_nmStatusCtl_nmChartCtl_chart_helpProvider_HelpKeyword
            = "Status/Status.htm";
        #endregion

        #endregion

        #region Result

        #region Result / ResultControl

        // Pareto panel
        public static readonly string nmResult_nmResultCtl_helpProvider_HelpKeyword
            = "Results/Results.htm";

        // nudIterushkiPareto
        public static readonly string nmResult_nmResultCtl_NumericUpDown_nudParetoIterIndex_helpProvider_HelpKeyword
            ="Results/Pareto_set.htm";

        // history grid
        public static readonly string nmResult_nmResultCtl_nmGridCtl_grdHistory_helpProvider_HelpKeyword
            ="Results/History.htm";

        // grid objectiont
        public static readonly string nmResult_nmResultCtl_nmGridCtl_grdObjImpr_helpProvider_HelpKeyword
            ="Results/Objective_improvement.htm";

        // cbSelectTypeConvergents
        public static readonly string nmResult_nmResultCtl_ComboBox_cmbObjImpr_helpProvider_HelpKeyword
            ="Results/Objective_improvement.htm";

        // TabControl
        public static readonly string nmResult_nmResultCtl_TabControl_tabMain_helpProvider_HelpKeyword
            ="Results/Results.htm";

        // grid Pareto
        public static readonly string nmResult_nmResultCtl_nmGridCtl_grdPareto_helpProvider_HelpKeyword
            ="Results/Pareto_set.htm";

        // panel with grid and graph
        public static readonly string nmResult_nmResultCtl_Panel_pnlPareto_helpProvider_HelpKeyword
            ="Results/Pareto_set.htm";

        // Graph on Pareto
        public static readonly string nmResult_nmResultCtl_nmGraphCtl_nmgGraphPareto_helpProvider_HelpKeyword
            ="Results/Pareto_set.htm";

        // Objective improvement iteration number
        public static readonly string nmResult_nmResultCtl_NumericUpDown_nudObjImprIndex_helpProvider_HelpKeyword
            ="Results/Objective_improvement.htm";

        // History iter number
        public static readonly string nmResult_nmResultCtl_NumericUpDown_nudHistoryIndex_helpProvider_HelpKeyword
            ="Results/History.htm";

        // tabInfo
        public static readonly string nmResult_nmResultCtl_TabPage_tabInfo_helpProvider_HelpKeyword
            = "Setting_task/Task_setting/Info.htm";
        #endregion

        #region Result / Other

        // Filter state indicator tooltip
        public static readonly string nmResult_nmResultCtl_PictureBox_picBoxFilterState_toolTip
                                                 = "Filter is aсtive";
        #endregion

        #endregion

        #region Protocol

        #region Protocol / ProtocolControl

        // Grid
        public static readonly string nmProtocol_nmProtocolCtl_nmGridCtl_grdMain_helpProvider_HelpKeyword
            = "Minutes/Minutes.htm";

        #endregion

        #region Protocol / FilterRequisiteDlg

        // The button [Cancel]
        public static readonly string nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter value.";
        /// <summary>
        /// Keyword for the Cancel button of the custom-value filter dialog; in this dialog the OK
        /// button has a help string only, so this Cancel button and the text box below are its only
        /// controls with a keyword.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterCustomValDlg_Button_button2_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [OK]
        public static readonly string nmProtocol_nmProtocolFilterCustomValDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save the changes in parameter value.";

        // The field for entering parameter values
        public static readonly string nmProtocol_nmProtocolFilterCustomValDlg_TextBox_textBox1_helpProvider_HelpString
            = "The field for entering the parameter value.";
        /// <summary>
        /// Keyword for the value text box of the custom-value filter dialog; same filter page
        /// literal as the Cancel button above.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterCustomValDlg_TextBox_textBox1_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        #endregion

        #region Protocol / FilterRequisitesControl

       // The button  [OK]
        public static readonly string nmProtocol_nmProtocolFilterDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Keyword for the OK button of the filter dialog; this region gives OK, Apply and Cancel
        /// the same filter page, each written as its own literal.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterDlg_Button_pbOk_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [Apply]
        public static readonly string nmProtocol_nmProtocolFilterDlg_Button_pbApply_helpProvider_HelpString
            ="Save all the changes without closing the dialog window.";
        /// <summary>
        /// Apply button of the filter dialog; its help string says it saves without closing, and
        /// its keyword matches the OK and Cancel buttons.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterDlg_Button_pbApply_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [Cancel]
        public static readonly string nmProtocol_nmProtocolFilterDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the filter dialog; third copy of the filter page literal in this
        /// region.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterDlg_Button_pbCancel_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";
        #endregion

        #region Protocol / FilterTaskValDlg

        // Filtering problem dialog form
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The drop-down menu for selecting task name
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_ComboBox_cbTaskNames_helpProvider_HelpString
            = "Drop-down menu for selecting the name of the problem.";
        /// <summary>
        /// Keyword for the task-name combo box of the task filter dialog; equal to the form-level
        /// keyword above but written as a literal, so a change to that form-level field is not
        /// followed here.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_ComboBox_cbTaskNames_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [Cancel]
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in selecting the problem.";
        /// <summary>
        /// Cancel button of the task filter dialog; same filter page literal, independent of the
        /// form-level keyword of this dialog.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_Button_pbCancel_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [OK]
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save the changes in selecting the problem.";
        /// <summary>
        /// OK button of the task filter dialog; like its siblings it repeats the filter page
        /// literal instead of referencing the dialog keyword.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTaskValDlg_Button_pbOk_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";
        #endregion

        #region Protocol / FilterTimeValDlg

        // Calendar
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_DateTimePicker_dateTimePicker1_helpProvider_HelpString
            = "Calendar for entering the date (date, month, year).";
        /// <summary>
        /// Keyword for the date picker of the time filter dialog; every keyword in this region
        /// holds the same filter page literal.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_DateTimePicker_dateTimePicker1_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The field [Hours]
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbHr_helpProvider_HelpString
            = "The field for entering hours.";
        /// <summary>
        /// Hours text box of the time filter dialog; same topic as the date picker, so all the date
        /// and time parts open one page.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbHr_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The field [Seconds]
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbSec_helpProvider_HelpString
            = "The field for entering seconds.";
        /// <summary>
        /// Seconds text box of the time filter dialog; declared before the minutes box, which has
        /// no effect because the fields are independent literals.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbSec_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The field [Minutes]
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbMin_helpProvider_HelpString
            = "The field for entering minutes.";
        /// <summary>
        /// Minutes text box of the time filter dialog; same filter page as the hours and seconds
        /// fields around it.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_TextBox_tbMin_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [OK]
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the time filter dialog; shares the filter page with the rest of this
        /// dialog.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_Button_pbOk_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // The button [Cancel]
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the time filter dialog; last of this dialog's seven identical filter
        /// page literals.
        /// </summary>
        public static readonly string nmProtocol_nmProtocolFilterTimeValDlg_Button_pbCancel_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";
        #endregion

        #endregion

        #region Project setting

        #region Project setting / FileNewInm

        // Form of adding new file for mathematical model input data file
        public static readonly string nmProjSettings_dlgFileNew_In_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_input_file.htm";

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgFileNew_In_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";

        // The button [OK]
        public static readonly string nmProjSettings_dlgFileNew_In_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";

        // The field [FileName]  modern model (input)
        public static readonly string nmProjSettings_dlgFileNew_In_TextBox_dfFileAlias_helpProvider_HelpString
            = "The field for entering a file name.";

        // The field [File path]  modern model (input)
        public static readonly string nmProjSettings_dlgFileNew_In_TextBox_dfFileLocalPath_helpProvider_HelpString
            = "Path to the file for data entry.  To select the file press the button [...].";

        // The button [...] model (input)
        public static readonly string nmProjSettings_dlgFileNew_In_Button_pbFileLocalPath_helpProvider_HelpString
            = "Opens the standard dialog window to select the file for data entry.";

        // The button "Get file name"
        public static readonly string nmProjSettings_dlgFileNew_In_Button_pbTransferFileSelect_helpProvider_HelpString
            = "";

        // The drop-down menu for selecting encoding of the file  modern model (input)
        public static readonly string nmProjSettings_dlgFileNew_In_ComboBox_cmbEncoding_helpProvider_HelpString
            = "Select the coding type of the file for data entry.";
        #endregion

        #region Project setting / FileNewOut

        // Form to add new file
        public static readonly string nmProjSettings_dlgFileNew_Out_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_file.htm";

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgFileNew_Out_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";

        // The button [OK]
        public static readonly string nmProjSettings_dlgFileNew_Out_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";

        // The field for entering the file name
        public static readonly string nmProjSettings_dlgFileNew_Out_TextBox_dfFileAlias_helpProvider_HelpString
            = "The field for entering a file name.";

        // The field for entering the path to the file
        public static readonly string nmProjSettings_dlgFileNew_Out_TextBox_dfFileLocalPath_helpProvider_HelpString
            ="Path to the file for data entry.  To select the file press the button [...].";

        // The button [...]
        public static readonly string nmProjSettings_dlgFileNew_Out_Button_pbFileLocalPath_helpProvider_HelpString
            = "Opens the standard dialog window to select the file for data entry.";

        // The button "Get file name"
        public static readonly string nmProjSettings_dlgFileNew_Out_Button_pbTransferFileSelect_helpProvider_HelpString
            = "";

        // The drop-down menu for selecting encoding of the file
        public static readonly string nmProjSettings_dlgFileNew_Out_ComboBox_cmbEncoding_helpProvider_HelpString
            = "Select the coding type of the file for data entry.";
        #endregion

        #region Project setting / FileNewTransfer

        // Form of adding a file with data for  transferred input data file
        public static readonly string nmProjSettings_dlgFileNew_Transfer_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Transfer_Data_file.htm";

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgFileNew_Transfer_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";

        // The button [OK]
        public static readonly string nmProjSettings_dlgFileNew_Transfer_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";

        // The field for entering the file name
        public static readonly string nmProjSettings_dlgFileNew_Transfer_TextBox_dfFileAlias_helpProvider_HelpString
            = "The source file name of this file for transferring data.";

        // The field for entering the path to the file
        public static readonly string nmProjSettings_dlgFileNew_Transfer_TextBox_dfFileLocalPath_helpProvider_HelpString
            = "The path to the file for transferring data.  To select the file press the button [...].";

        // The button [...]
        public static readonly string nmProjSettings_dlgFileNew_Transfer_Button_pbFileLocalPath_helpProvider_HelpString
            = "Opens the standard dialog window to select the file for transferring data.";

        // The button "Get file name"
        public static readonly string nmProjSettings_dlgFileNew_Transfer_Button_pbTransferFileSelect_helpProvider_HelpString
            = "Select the source file of the file for transferring data.";

        // The drop-down menu for selecting encoding of the file for transferring data
        public static readonly string nmProjSettings_dlgFileNew_Transfer_ComboBox_cmbEncoding_helpProvider_HelpString
            = "Select the coding type of the file for transferring data.";
        #endregion

        #region Project setting / FileTransferSelectControl

        // List of nearby files
        public static readonly string nmProjSettings_dlgFileTransferSelect_TreeView_trvMain_helpProvider_HelpString
            = "The list of files that could be selected as a source file for the file for transferring data.";

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgFileTransferSelect_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in selecting the file.";

        // The button [OK]
        public static readonly string nmProjSettings_dlgFileTransferSelect_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save the changes in selecting the file.";

        #endregion

        #region Project setting / ModelNewControl

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgModelNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the new-model dialog; every keyword in this region
        /// points at the model-properties page, each as a separate literal, so renaming the page
        /// means editing all of them.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_Button_pbCancel_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The button [OK]
        public static readonly string nmProjSettings_dlgModelNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the new-model dialog; same model-properties page as Cancel.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field for entering the mathematical model name
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelName_helpProvider_HelpString
            = "The field for entering the mathematical model name.";
        /// <summary>
        /// Model-name text box of the new-model dialog; its topic matches the buttons above.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelName_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field for entering the short description of the mathematical model
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelDesc_helpProvider_HelpString
            = "The field for entering the brief description of the mathematical model.";
        /// <summary>
        /// Model-description text box; the help string above calls it brief while the comment calls
        /// it short, and both go with the same model-properties page.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelDesc_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field for entering the IP-address or the name of the computer where the mathematical model is
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelIP_helpProvider_HelpString
            = "The name or the IP-address of the computer where the executable file for the mathematical model resides.  To select the computer, press the button [...].  If the executable file is located on the same computer as the main module, press the button [ X ].";
        /// <summary>
        /// Keyword for the computer name or IP text box; its help string refers to the [...] and [
        /// X ] buttons, whose keywords below hold the same page path.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelIP_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field for entering IP-address port of the model
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelPort_helpProvider_HelpString
            = "TCP-port of the executable module, through which the given mathematical model is controlled.";
        /// <summary>
        /// TCP-port text box of the new-model dialog; same model-properties topic as the address
        /// field above.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelPort_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field for entering the local path to the executable file of the mathematical model
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelLocalPath_helpProvider_HelpString
            = "Path to the executable file for the mathematical model on the computer where the model is located.  To select the file, press the button [...].";
        /// <summary>
        /// Local executable path text box; its help string points the user at the [...] button,
        /// whose keyword two fields down is identical.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelLocalPath_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The button [...]
        public static readonly string nmProjSettings_dlgModelNew_Button_pbLocalPath_helpProvider_HelpString
            = "Opens the standard dialog window to select the executable file for the mathematical model.";
        /// <summary>
        /// The [...] button that browses for the model executable; same topic as the path text box
        /// it fills.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_Button_pbLocalPath_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The button [X]
        public static readonly string nmProjSettings_dlgModelNew_Button_pbLocalReset_helpProvider_HelpString
            = "Press it if the executable file for the mathematical model is located on the same computer as the main module.";
        /// <summary>
        /// The [X] button for a model on the main module's computer; same page as the address field
        /// whose help string mentions it.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_Button_pbLocalReset_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field for entering the executable file command line parameters
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelRunKeys_helpProvider_HelpString
            = "Command line arguments of the executable file.";
        /// <summary>
        /// Command-line arguments text box of the new-model dialog; model-properties page as for
        /// all fields here.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_TextBox_dfModelRunKeys_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The drop-down menu for selecting the way of running the model
        public static readonly string nmProjSettings_dlgModelNew_ComboBox_cmbModelExeRunType_helpProvider_HelpString
            = "Drop-down menu for selecting the way of running the executable file.";
        /// <summary>
        /// Combo box choosing how the executable is run; shares the model-properties topic.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_ComboBox_cmbModelExeRunType_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // Flag "Show user interface of the mathematical model"
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpString
            = "Representation of the model graphical interface.";
        /// <summary>
        /// Check box for showing the model's own interface; same page as the other options of this
        /// dialog.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // Flag "Constrain running time using timeout value"
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_helpProvider_HelpString
            = "Restricting the maximum time of executing the model run.";
        /// <summary>
        /// Check box that limits the run time; the four day, hour, minute and second fields below
        /// share its topic.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field "dd"
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudDay_helpProvider_HelpString
            = "Number of days.";
        /// <summary>
        /// Days field of the run-time limit; same page as the limit check box above.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudDay_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field "hh"
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudHour_helpProvider_HelpString
            = "Number of hours.";
        /// <summary>
        /// Hours field of the run-time limit; same model-properties literal.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudHour_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field "mm"
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudMin_helpProvider_HelpString
            = "Number of minutes.";
        /// <summary>
        /// Minutes field of the run-time limit; same model-properties literal.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudMin_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The field "ss"
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudSec_helpProvider_HelpString
            = "Number of seconds.";
        /// <summary>
        /// Seconds field of the run-time limit; last of the four time parts, all pointing at one
        /// topic.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_NumericUpDown_nudSec_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // The button [...]
        public static readonly string nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_helpProvider_HelpString
            = "Opens the dialog window to select the computer with the executable file for the mathematical model.";
        /// <summary>
        /// Button that browses the network for the model's computer; same page as the address text
        /// box it serves.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // Flag "Copy all files for multiprocessor nodes"
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbCopyAllFiles_helpProvider_HelpString
            = "Copy all files for multiprocessor nodes";
        /// <summary>
        /// Check box for copying all files to multiprocessor nodes; its help string repeats the
        /// label text and its keyword is the shared model-properties page.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbCopyAllFiles_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        // Flag "Unmovable model"
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbxUnmovableModel_helpProvider_HelpString
            = "Single computer model: it must be used for one computer only.";
        /// <summary>
        /// Check box for a model bound to one computer; last model-properties keyword in this
        /// region.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelNew_CheckBox_cbxUnmovableModel_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_properties_model.htm";

        #endregion

        #region Project setting / ModelSafeFileControl
        // <Storage> 
        public static readonly string nmProjSettings_dlgModelSafeFile_toolTip = "";
        // <Button [Cancel]>
        public static readonly string nmProjSettings_dlgModelSafeFile_Button_pbCancel_toolTip = "";
        /// <summary>
        /// Help string for the Cancel button of the model file-saving dialog, declared on one line
        /// next to that button's tooltip field; this dialog's entries carry help strings and
        /// tooltips but no keywords.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelSafeFile_Button_pbCancel_helpProvider_HelpString = "Closing the dialog window without the saving of the alterations in parameter values.";
        // <Button [OK]> 
        public static readonly string nmProjSettings_dlgModelSafeFile_Button_pbOk_toolTip = "";
        /// <summary>
        /// Help string for the OK button of the same dialog, paired with the tooltip field declared
        /// just above it.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelSafeFile_Button_pbOk_helpProvider_HelpString = "Closing the dialog window with applying and saving of all alterations.";
        // <TextBox [Source] 
        public static readonly string nmProjSettings_dlgModelSafeFile_TextBox_dfSource_toolTip = "";
        /// <summary>
        /// Help string for the source path text box; the text begins with a space and refers to the
        /// [...] button whose help string follows below.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelSafeFile_TextBox_dfSource_helpProvider_HelpString = " The path to the file being saved. To find the file press button [...] .";
        // <TextBox [Destination] 
        public static readonly string nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_toolTip = "";
        /// <summary>
        /// Help string for the destination text box; it tells the user that the file extension
        /// chosen here picks the viewer program, so the value says something about behaviour and
        /// not only about layout.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_helpProvider_HelpString = "Input field for the relative path and file name inside the storage. Pay attention to the file extension; it is used for identify the program of file viewing.";

        // <Label "Source:"> 
        public static readonly string nmProjSettings_dlgModelSafeFile_Label_lblSource_toolTip = "";

        // <Label "Folder call N:"> 
        public static readonly string nmProjSettings_dlgModelSafeFile_Label_lblDestinationFolder_toolTip = "";

        // <Label "File N):"> 
        public static readonly string nmProjSettings_dlgModelSafeFile_Label_lblDestination_toolTip = "";

        // <Button [...]> 
        public static readonly string nmProjSettings_dlgModelSafeFile_Button_pbSource_toolTip = "";
        /// <summary>
        /// Help string for the [...] button that picks the source file; it begins with a space,
        /// like the source text box string above.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelSafeFile_Button_pbSource_helpProvider_HelpString = " Opening of the dialog window for finding a file for choosing a file.";

        #endregion
        #region Project setting / ModelSafeFileListControl

        /// <summary>
        /// Tooltip entry for the file-list dialog form itself; its name has no control-type or
        /// control-name segment, unlike the control entries that follow.
        /// </summary>
        public static readonly string nmProjSettings_dlgModelSafeFileList_toolTip = "";
        // <Tree of targets for saving> 
        public static readonly string nmProjSettings_dlgModelSafeFileList_TreeView_tvMain_toolTip = "";
        // <Panel of settings> 
        public static readonly string nmProjSettings_dlgModelSafeFileList_Panel_panel1_toolTip = "";
        // <Button "Add">
        public static readonly string nmProjSettings_dlgModelSafeFileList_Button_pbAdd_toolTip = "";
        // <Button "Remove">
        public static readonly string nmProjSettings_dlgModelSafeFileList_Button_pbRemove_toolTip = "";
        // <Button "Change">
        public static readonly string nmProjSettings_dlgModelSafeFileList_Button_pbChange_toolTip = "";
        // <Button [OK]> 
        public static readonly string nmProjSettings_dlgModelSafeFileList_Button_pbOk_toolTip = "";
        // <Button [Cancel]> 
        public static readonly string nmProjSettings_dlgModelSafeFileList_Button_pbCancel_toolTip = "";
        // <TextBox [Source] - the file you want to save>  
        public static readonly string nmProjSettings_dlgModelSafeFileList_TextBox_dfSource_toolTip = "The file you want to save.";
        // <TextBox [Destination] - the folder name which corresponds to N of call. This N will increase for next calls>  
        public static readonly string nmProjSettings_dlgModelSafeFileList_TextBox_dfDestination_toolTip = "The folder name which corresponds to the number of a call. This number will increase for the next calls.";

        #endregion
        #region Project setting / OutParamNewControl

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the new output-parameter dialog; every keyword in this
        /// region holds the output-parameter page as a separate literal.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_Button_pbCancel_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The button [OK]
        public static readonly string nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the new output-parameter dialog; same output-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The field for entering the parameter name
        public static readonly string nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpString
            = "The field for entering the parameter name.";
        /// <summary>
        /// Parameter-name text box; same topic as the dialog buttons.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_TextBox_dfParamName_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The drop-down menu for selecting reference line for the parameter
        public static readonly string nmProjSettings_dlgOutParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString
            = "Select the reference line with respect to which the line for reading the parameter values will be assigned.";
        /// <summary>
        /// Reference-line combo box; its help string speaks of reading values, which separates this
        /// dialog from the input-parameter dialog, whose strings speak of writing them out.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The drop-down menu for selecting separator symbols
        public static readonly string nmProjSettings_dlgOutParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString
            = "The list of separator symbols.";
        /// <summary>
        /// Separator combo box of the output-parameter dialog; same page as the positioning options
        /// that use the separators.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The option [Free positioning ████:CCCC]
        public static readonly string nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_helpProvider_HelpString
            = "The position for reading the parameter is defined by the sequence number of the field surrounded by separators.";
        /// <summary>
        /// Free-positioning option, where the value is found by its field number between
        /// separators; the field-number control below shares this topic.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFree_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The option [Fixed positioning NN]
        public static readonly string nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString
            = "The position for reading the parameter is defined with respect to the beginning of the line in the file.";
        /// <summary>
        /// Fixed-positioning option, where the value is found by its column in the line; the
        /// start-column control below shares this topic.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_RadioButton_rbHPosFixed_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The field for entering the value of the field number, where the line containing the parameter value is located
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString
            = "The sequence number of the field surrounded by separators, from which the parameter value is read.";
        /// <summary>
        /// Keyword for the field-number control used by free positioning; same output-parameter
        /// page.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The field for entering the position of the first symbol of the parameter value
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString
            = "The position number of the first symbol with respect to the beginning of the line.";
        /// <summary>
        /// Keyword for the start-column control used by fixed positioning; same output-parameter
        /// page.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The field for entering the number of the line, where the parameter values
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString
            = "The line number for reading the parameter value with respect to the beginning of the file or with respect to the reference line.";
        /// <summary>
        /// Keyword for the line-number control, counted from the file start or from the reference
        /// line chosen in the combo box above.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        // The field for entering the parameter value (total length)
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpString
            = "The number of positions for parameter value in the line of the output data file.";
        /// <summary>
        /// Keyword for the value-length control; last output-parameter keyword here.
        /// </summary>
        public static readonly string nmProjSettings_dlgOutParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_output_parameter.htm";

        #endregion

        #region Project setting / ParamNewControl

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgParamNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";

        // The button  [OK]
        public static readonly string nmProjSettings_dlgParamNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";

        // The field for entering the parameter name
        public static readonly string nmProjSettings_dlgParamNew_TextBox_dfParamName_helpProvider_HelpString
            = "The field for entering the parameter name.";

        // The drop-down menu for reference line for the parameter
        public static readonly string nmProjSettings_dlgParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString
            = "Select the reference line with respect to which the line for writing out the parameter values will be assigned.";

        // The drop-down menu for separator symbols
        public static readonly string nmProjSettings_dlgParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString
            = "The list of separator symbols.";

        // The option [The value of free positioning ████:CCCC]
        public static readonly string nmProjSettings_dlgParamNew_RadioButton_rbHPosFree_helpProvider_HelpString
            = "The position for writing out the parameter is defined by the sequence number of the field surrounded by separators.";

        // The option [Fixed location value NNN]
        public static readonly string nmProjSettings_dlgParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString
            = "The position for writing out the parameter is defined with respect to the beginning of the line in the file.";

        // The option [Integer format]
        public static readonly string nmProjSettings_dlgParamNew_RadioButton_rbFormatInteger_helpProvider_HelpString
            = "Select the integer format for writing out the parameter.";

        // The option [Exponential format]
        public static readonly string nmProjSettings_dlgParamNew_RadioButton_rbFormatExp_helpProvider_HelpString
            = "Select the exponential format for writing out the parameter.";

        // The flag [Force the "+" sign]
        public static readonly string nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeadingPlus_helpProvider_HelpString
            = "Force the \"+\" sign in front of the positive parameter values.";

        // The option [Floating point format]
        public static readonly string nmProjSettings_dlgParamNew_RadioButton_rbFormatFloat_helpProvider_HelpString
            = "Select the floating point format for writing out the parameter.";

        // The flag [Left justify]
        public static readonly string nmProjSettings_dlgParamNew_CheckBox_chbFormatOptionsLeftJustify_helpProvider_HelpString
            = "Left alignment of the parameter value within the assigned positions.";

        // The flag [Transferred parameter]
        public static readonly string nmProjSettings_dlgParamNew_CheckBox_chbTransfer_helpProvider_HelpString
            = "Set the flag to make this parameter a transferred parameter.";

        // The field for entering the value of the field number, where the line with the parameter value is recorded
        public static readonly string nmProjSettings_dlgParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString
            = "The sequence number of the field surrounded by separators for writing out the parameter value.";

        // The field for entering the position of the first symbol of the parameter
        public static readonly string nmProjSettings_dlgParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString
            = "The position number of the first symbol of the parameter with respect to the beginning of the line.";

        // The field for entering the total length of parameter
        public static readonly string nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsLength_helpProvider_HelpString
            = "The number of position for writing out the parameter value in the line of output data.";

        // The field for entering the number of digits after the decimal point
        public static readonly string nmProjSettings_dlgParamNew_NumericUpDown_nudFormatOptionsPrecision_helpProvider_HelpString
            = "The number of digits after the decimal point.";

        // The field for entering the line number of the line, where the parameter value should be recorded
        public static readonly string nmProjSettings_dlgParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString
            = "The line number for writing out the parameter value with respect to the beginning of the file or with respect to the reference line.";

        // The button [...]
        public static readonly string nmProjSettings_dlgParamNew_Button_pbParamRefID_helpProvider_HelpString
            = "Select the source parameter for this transferred parameter.";

        // The field for entering the name of the transferred parameter
        public static readonly string nmProjSettings_dlgParamNew_TextBox_dfParamRefName_helpProvider_HelpString
            = "The source parameter name for this transferred parameter.";

        // Field for segregation
        // AddParam
        public static readonly string nmProjSettings_dlgParamNew_TextBox_tbDummyParamIn_helpProvider_HelpKeyword
            ="Setting_project/Auto/SettingObjects/Setting_input_parameter.htm";

        // AddParam
        public static readonly string nmProjSettings_dlgParamNew_TextBox_tbDummyParamTransfer_helpProvider_HelpKeyword
            ="Setting_project/Auto/SettingObjects/Setting_Transfer_Parameter.htm";

        #endregion

        #region Project setting / ParamTransferSelectControl

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgParamTransferSelect_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";

        // The button [OK]
        public static readonly string nmProjSettings_dlgParamTransferSelect_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";

        /// <summary>
        /// Help string for the tree of candidate source parameters in the transfer-parameter
        /// selection dialog; like its two buttons above, this control has a help string and no
        /// keyword.
        /// </summary>
        public static readonly string nmProjSettings_dlgParamTransferSelect_TreeView_trvMain_helpProvider_HelpString
            = "List of the parameters that could be selected as the source parameters for this transferred parameter.";
        #endregion

        #region Project setting / RefPointNewControl

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the new reference-point dialog; each keyword in this
        /// region holds the reference-point page as its own literal.
        /// </summary>
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbCancel_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm";

        // The button [OK]
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the new reference-point dialog; same reference-point page.
        /// </summary>
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm";

        // The field [Reference line]
        public static readonly string nmProjSettings_dlgRefPointNew_TextBox_dfRefPointName_helpProvider_HelpString
            = "The sequence of symbols defined by the referred line.";
        /// <summary>
        /// Reference-line text box; same topic as the minus and plus buttons that step through
        /// copies of its text.
        /// </summary>
        public static readonly string nmProjSettings_dlgRefPointNew_TextBox_dfRefPointName_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm";

        // The field [Displacement from the beginning of file]
        public static readonly string nmProjSettings_dlgRefPointNew_TextBox_dfRefPointTimesBefore_helpProvider_HelpString
            = "The number of copies of the highlighted sequence of symbols in the file template from the beginning of the file till the current highlight.";
        /// <summary>
        /// Text box holding the count of earlier copies of the highlighted text; the minus and plus
        /// buttons below change which copy is current.
        /// </summary>
        public static readonly string nmProjSettings_dlgRefPointNew_TextBox_dfRefPointTimesBefore_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm";

        // The button -
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbBack_helpProvider_HelpString
            = "Go to the copy of the highlighted sequence of symbols located in the file template before the current copy.";
        /// <summary>
        /// Minus button that steps to the previous copy of the highlighted text; same
        /// reference-point page as the count field.
        /// </summary>
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbBack_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm";

        // The button +
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbNext_helpProvider_HelpString
            = "Go to the copy of the highlighted sequence of symbols located in the file template after the current copy.";
        /// <summary>
        /// Plus button that steps to the next copy; last reference-point keyword.
        /// </summary>
        public static readonly string nmProjSettings_dlgRefPointNew_Button_pbNext_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_Reference_Point.htm";

        #endregion

        #region Project setting / SeparatorOtherControl

        // Segregation
        //Set HelpKeyword
        public static readonly string nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword = "";

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgSeparatorOther_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Copies the dialog-level separator keyword declared above instead of holding a literal.
        /// Static initializers run in textual order, so that field must stay above this one; if it
        /// were moved below, this field would be read before it was set and would stay null.
        /// </summary>
        public static readonly string nmProjSettings_dlgSeparatorOther_Button_pbCancel_helpProvider_HelpKeyword
            = nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword;

        // The button [OK]
        public static readonly string nmProjSettings_dlgSeparatorOther_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Also copies the dialog-level separator keyword; the same declaration-order rule applies,
        /// and one edit to the dialog-level field changes all three separator keywords.
        /// </summary>
        public static readonly string nmProjSettings_dlgSeparatorOther_Button_pbOk_helpProvider_HelpKeyword
            = nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword;

        // The field  [Separator symbols]
        public static readonly string nmProjSettings_dlgSeparatorOther_TextBox_dfSeparator_helpProvider_HelpString
            = "The field for entering the symbol(s) that will be used as separators.";
        /// <summary>
        /// Separator-symbols text box keyword, copied from the dialog-level field at
        /// initialization; a later change to that field has no effect here, because both are
        /// readonly and are set only once.
        /// </summary>
        public static readonly string nmProjSettings_dlgSeparatorOther_TextBox_dfSeparator_helpProvider_HelpKeyword
            = nmProjSettings_dlgSeparatorOther_helpProvider_HelpKeyword;

        #endregion
        
        #region Project setting / TextParamNewControl

        // The button [Cancel]
        public static readonly string nmProjSettings_dlgTextParamNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the new text-parameter dialog; each keyword in this
        /// region holds the text-parameter page as a separate literal.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_Button_pbCancel_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The button [OK]
        public static readonly string nmProjSettings_dlgTextParamNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the new text-parameter dialog; same text-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The field for entering the parameter name
        public static readonly string nmProjSettings_dlgTextParamNew_TextBox_dfParamName_helpProvider_HelpString
            = "The field for entering the parameter name.";
        /// <summary>
        /// Parameter-name text box; same topic as the buttons of this dialog.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_TextBox_dfParamName_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The drop-down menu for the reference line for the parameter
        public static readonly string nmProjSettings_dlgTextParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpString
            = "Select the reference line with respect to which the line for writing out the parameter values will be assigned.";
        /// <summary>
        /// Reference-line combo box; its help string matches the input-parameter dialog word for
        /// word, while this keyword points at the text-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_ComboBox_cmbVPosRefPoint_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The drop-down menu for separator symbols
        public static readonly string nmProjSettings_dlgTextParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpString
            = "The list of available separator symbols.";
        /// <summary>
        /// Separator combo box; same text-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_ComboBox_cmbHPosSeparator_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The option [Free positioning ████:CCCC]
        public static readonly string nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_helpProvider_HelpString
            = "The position for writing out the parameter is defined by the sequence number of the field surrounded by separators.";
        /// <summary>
        /// Free-positioning option, keyed to the same page as the field-number control it enables.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFree_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The option [Fixed positioning NN]
        public static readonly string nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_helpProvider_HelpString
            = "The position for writing out the parameter is defined with respect to the beginning of the line in the file.";
        /// <summary>
        /// Fixed-positioning option, keyed to the same page as the start-column control it enables.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_RadioButton_rbHPosFixed_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The field for entering the value of the field number, where the line with the parameter value is recorded
        public static readonly string nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpString
            = "The sequence number of the field surrounded by separators for writing out the parameter value.";
        /// <summary>
        /// Field-number control used with free positioning; text-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosLineNumber_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The field for entering the position of the first symbol of the parameter
        public static readonly string nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpString
            = "The position number of the first symbol of the parameter with respect to the beginning of the line.";
        /// <summary>
        /// Start-column control used with fixed positioning; text-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_NumericUpDown_nudHPosStartCol_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The field for entering the line number of the line, where the parameter values
        public static readonly string nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpString
            = "The line number for writing out the parameter value with respect to the beginning of the file or with respect to the reference line.";
        /// <summary>
        /// Line-number control, counted from the file start or from the chosen reference line;
        /// text-parameter page.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_NumericUpDown_nudVPosLineNumber_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        // The field for entering the parameter value (total length)
        public static readonly string nmProjSettings_dlgTextParamNew_TextBox_dfParamPredefinedValue_helpProvider_HelpString
            = "The field for entering the value of the text parameter.";
        /// <summary>
        /// Keyword for the predefined-value text box; its help string describes the field as the
        /// text parameter's value, and the keyword matches the rest of this dialog.
        /// </summary>
        public static readonly string nmProjSettings_dlgTextParamNew_TextBox_dfParamPredefinedValue_helpProvider_HelpKeyword
            = "Setting_project/Auto/SettingObjects/Setting_text_parameter.htm";

        #endregion

        #region Project setting / FindTextDlg

        // The field for the sequence of symbols to search
        public static readonly string nmProjSettings_frmFindTextDlg_TextBox_tbFindText_helpProvider_HelpString
            = "The field for entering the sequence of symbols for searching in the file template.";
        /// <summary>
        /// Keyword for the search-text box of the find dialog; all three keywords of this region
        /// hold the find-text page as separate literals.
        /// </summary>
        public static readonly string nmProjSettings_frmFindTextDlg_TextBox_tbFindText_helpProvider_HelpKeyword
            = "Setting_project/Auto/find_text.htm";

        // The button [Search further]
        public static readonly string nmProjSettings_frmFindTextDlg_Button_pbFindNext_helpProvider_HelpString
            = "Search for the required sequence of symbols.";
        /// <summary>
        /// Find-next button; same find-text page as the search box.
        /// </summary>
        public static readonly string nmProjSettings_frmFindTextDlg_Button_pbFindNext_helpProvider_HelpKeyword
            = "Setting_project/Auto/find_text.htm";

        // The button [Cancel]
        public static readonly string nmProjSettings_frmFindTextDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window. ";
        /// <summary>
        /// Cancel button of the find dialog; its help string ends with a trailing space, and its
        /// keyword matches the other two.
        /// </summary>
        public static readonly string nmProjSettings_frmFindTextDlg_Button_pbCancel_helpProvider_HelpKeyword
            = "Setting_project/Auto/find_text.htm";

        #endregion

        #region Project setting / ProjSettingsControl

        // TextControl with LinkedControl (both tabs)
        public static readonly string nmProjSettings_nmProjSettingsAuto_helpProvider_HelpKeyword
            = "Setting_project/Auto/Setting_projekt_1.htm";

        // TabControl
        public static readonly string nmProjSettings_nmProjSettingsAuto_TabControl_tabMain_helpProvider_HelpKeyword
            = "Setting_project/Auto/Setting_projekt_1.htm";

        // TabPage [*.in]
        public static readonly string nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_helpProvider_HelpKeyword
            = "Setting_project/Auto/Examples.htm";

        // Text area in tabPage [*.in]
        public static readonly string nmProjSettings_nmProjSettingsAuto_RichTextBox_dfFileText_helpProvider_HelpKeyword
            = "Setting_project/Auto/Examples.htm";

        // Control for reference points in tabPage [*.in]
        public static readonly string nmProjSettings_nmProjSettingsAuto_ListBox_lstRefPoint_helpProvider_HelpKeyword
            = "Setting_project/Auto/Reference_points/Add_Reference_points.htm";

        // TreeView "Объекты" - mathematical model diagram ([Links] tabPage)
        public static readonly string nmProjSettings_nmProjSettingsAuto_TabPage_tbpLinks_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";

        // Graph canvas ([Links] tabPage)
        public static readonly string nmProjSettings_nmProjSettingsAuto_nmChartCtl_nmChartCtl1_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";

        // trvObjects
        public static readonly string nmProjSettings_nmProjSettingsAuto_nmTreeView_trvMain_helpProvider_HelpKeyword
            = "Setting_project/Auto/Models_tree.htm";

        // panel [Task functions]
        public static readonly string nmProjSettings_nmProjSettingsAuto_Panel_panel1_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";

        // Panel [Evaluation Nodes List] and [Model Settings]
        public static readonly string nmProjSettings_deploy_HelpKeyword
            = "Transfer";

        // Button [Add CPU]
        public static readonly string nmProjSettings_nmProjSettingsAuto_Button_pbAddCPU_helpProvider_HelpString
            = "Add new computation Node.";

        // Button [Edit CPU]
        public static readonly string nmProjSettings_nmProjSettingsAuto_Button_pbEditCPU_helpProvider_HelpString
            = "Change selected computation Node.";

        // Button [Delete CPU]
        public static readonly string nmProjSettings_nmProjSettingsAuto_Button_pbDeleteCPU_helpProvider_HelpString
            = "Delete selected computation Node.";

        // [pbCalculate]
        public static readonly string nmProjSettings_nmProjSettingsAuto_pbCalculate_HelpString
            = "Compute model with current parameter values";

        // [pbCalculateLinked]
        public static readonly string nmProjSettings_nmProjSettingsAuto_pbCalculateLinked_HelpString
            = "Compute the sequence of related models from the calculation start to the current model.";

        // [pbCalculateAll]
        public static readonly string nmProjSettings_nmProjSettingsAuto_pbCalculateAll_HelpString
            = "Compute all models.";

        // [pbOpenModel]
        public static readonly string nmProjSettings_nmProjSettingsAuto_pbOpenModel_HelpString
            = "Open model user interface.";
        #endregion

        #region Project setting / ProjSettingsManualControl

        // Grid input parameters
        public static readonly string nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_helpProvider_String
            = "Input parameters";
        /// <summary>
        /// Keyword for the input-parameter grid of the manual project settings; the output grid
        /// below has the same manual-settings page.
        /// </summary>
        public static readonly string nmProjSettings_nmProjSettingsManual_nmGridCtl_grdInput_helpProvider_HelpKeyword
            = "Setting_project/Manual/Manual_setting.htm";

        // Grid output input parameters
        public static readonly string nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_helpProvider_String
            = "Output parameters";
        /// <summary>
        /// Keyword for the output-parameter grid; same manual-settings page literal as the input
        /// grid.
        /// </summary>
        public static readonly string nmProjSettings_nmProjSettingsManual_nmGridCtl_grdOutput_helpProvider_HelpKeyword
            = "Setting_project/Manual/Manual_setting.htm";
        #endregion

        #region Project setting / CpuNewControl
		/// <summary>
		/// Declared without readonly, like the other three fields of this region, so any code can
		/// reassign it at run time and, being static, the new text is what every later reader of
		/// the field gets.
		/// </summary>
		public static string nmProjSettings_dlgCpuNew_Button_pbBrowseFromNet_helpProvider_HelpString
            = "Select the computer where the executable file of the mathematical model or application is locate.";
        /// <summary>
        /// Help string for the GUI-side port text box of the node dialog; writable static field
        /// like its neighbours.
        /// </summary>
        public static string nmProjSettings_dlgCpuNew_TextBox_dfGuiPort_helpProvider_HelpString
            = "The port that opens on the GUI side for the feedback with the remote Computational Node can be ensured.";
        /// <summary>
        /// Help string for the node address text box; it mentions the [...] and [ X ] buttons,
        /// whose strings are the browse field above and the reset field below.
        /// </summary>
        public static string nmProjSettings_dlgCpuNew_TextBox_dfCpuIP_helpProvider_HelpString
            = "The Name or IP of the computer where the executable file of the mathematical model or application is located. To choose other computer, press button  [...]. If the executable file is located on the same computer where the main module is located, press button [ X ].";
        /// <summary>
        /// Help string for the reset button that points the node at the local computer; the last
        /// writable field of this region.
        /// </summary>
        public static string nmProjSettings_dlgCpuNew_Button_pbLocalReset_helpProvider_HelpString
            = "Locate the Path to Local Computer (which has GUI)";
		#endregion

        #region Project setting / iosoModelLinksCtl

        // comboBox_Sorted
        // -- General
        public static string nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Default_HelpString 
            = "Sorted by default.\r\nIn the same order as in the project tree.";
        // -- Links
        public static string nmProjSettings_iosoModelLinksCtl_pbSort_SortModes_Links_HelpString 
            = "Sorted in order of links.";

        // toggleTracking
        // "Track Selected Model" state
        public static string nmProjSettings_iosoModelLinksCtl_pbMode_Track_Links_HelpString 
            = "Automatically switch to the model that started the calculation.";
        // "Don't track the models" state
        public static string nmProjSettings_iosoModelLinksCtl_pbMode_NoTrack_Links_HelpString 
            = "Do not automatically switch to the model that started the calculation.";
        // autoCopy
        public static string nmProjSettings_iosoModelLinksCtl_pbCopy_HelpString 
            = "Copy data to Clipboard.";
        #endregion
        #endregion

        #region Print
        #region Print support / frmGraphTableDlg
        
        // To initial value
        public static readonly string nmPrintSupport_frmGraphTableDlg_Button_pbByDefault_helpProvider_HelpString
            = "Recover the default print setting.";
        
        // The button [Cancel]
        public static readonly string nmPrintSupport_frmGraphTableDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        
        // The button [OK]
        public static readonly string nmPrintSupport_frmGraphTableDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        
        // The flag [Vertical alignment]
        public static readonly string nmPrintSupport_frmGraphTableDlg_CheckBox_chkbVerticalAlign_helpProvider_HelpString
            = "Vertical alignment of the image along the center of the page.";
        
        // The flag  [Horizontal alignment]
        public static readonly string nmPrintSupport_frmGraphTableDlg_CheckBox_chkbHrzntAlign_helpProvider_HelpString
            = "Horizontal alignment of the image along the center of the page.";
        
        // The option [To the right, then down]
        public static readonly string nmPrintSupport_frmGraphTableDlg_RadioButton_rbRightDown_helpProvider_HelpString
            = "The sequence of image printing is: to the right then down.";
        
        // The option [Down, then to the right]
        public static readonly string nmPrintSupport_frmGraphTableDlg_RadioButton_rbDownRight_helpProvider_HelpString
            = "The sequence of image printing is: down then to the right.";
        
        // The list on the page height
        public static readonly string nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageHeightCol_helpProvider_HelpString
            = "Number of pages along the height.";
        
        // The list on the page width
        public static readonly string nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPageWidthCol_helpProvider_HelpString
            = "Number of pages along the width.";
        
        // The option [Automatic scale based on the number of pages]
        public static readonly string nmPrintSupport_frmGraphTableDlg_RadioButton_rbPageMash_helpProvider_HelpString
            = "Automatic scaling of the printing image based on the specified number of pages.";
        
        // The field [Percent]
        public static readonly string nmPrintSupport_frmGraphTableDlg_NumericUpDown_nudPercentMashVal_helpProvider_HelpString
            ="Scaling coefficient in %.  It specifies the increase or decrease of the image size in percents with respect to the nominal size.  The nominal size is the image size on the screen.";
        
        // The option [Percent]
        public static readonly string nmPrintSupport_frmGraphTableDlg_RadioButton_rbPercentMash_helpProvider_HelpString
            ="Scaling of the printing image in percents with respect to the nominal size.";
        
        // The flag [Print the left header on each page]
        public static readonly string nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintLeftHeader_helpProvider_HelpString
            = "Set the flag to print the line names on each page of the document.";
        
        // The flag [Print the upper header on each page]
        public static readonly string nmPrintSupport_frmGraphTableDlg_CheckBox_chkbPrintUpHeader_helpProvider_HelpString
            = "Set the flag to print the column names on each page of the document.";

        // Segragation
        public static readonly string nmPrintSupport_frmGraphTableDlg_TextBox_tbDummyGraph_helpProvider_HelpKeyword
            ="Print/Print_diagram.htm";

        // Segragation
        public static readonly string nmPrintSupport_frmGraphTableDlg_TextBox_tbDummyGrid_helpProvider_HelpKeyword
            ="Print/Print_table.htm";
        #endregion

        #region Print support / PrintTableControl
        #endregion
        #endregion

        #region Parametric Studies
        #region Parametric Studies / ParamStudiesControl

        // Grid of original's parameters (for diagram)
        public static readonly string nmParamStudies_nmParamStudiesCtl_TextBox_tbParamStudioInGrid_helpProvider_HelpKeyword
            = "Parametric_Studies/Setting_parametric_studies.htm";

        // Grid of choosen parameter or grid of discrete combination
        public static readonly string nmParamStudies_nmParamStudiesCtl_TextBox_tbParamStudioOutGrid_helpProvider_HelpKeyword
            = "Parametric_Studies/Analyzer_results.htm";
        #endregion
        #endregion

        #region  Mathematical parser

        #region MathParser / MathParserControl

        // pnlBoundsUI - panel of the Function UI
        public static readonly string nmMathParser_nmMathParserUI_Panel_pnlFrmlParser_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // pnlBoundsUI - panel of the Bound UI
        public static readonly string nmMathParser_nmMathParserUI_Panel_pnlBoundsUI_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // label1
        public static readonly string nmMathParser_nmMathParserUI_Label_label1_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // label2
        public static readonly string nmMathParser_nmMathParserUI_Label_label2_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // pnlFormulasUI - panel of the Formulars UI
        public static readonly string nmMathParser_nmMathParserUI_Panel_pnlFrmlsUI_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // label4 - lable of the Formulars UI
        public static readonly string nmMathParser_nmMathParserUI_Label_label4_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // tbLowerBound
        public static readonly string nmMathParser_nmMathParserUI_TextBox_tbLowerBound_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // tbUpperBound
        public static readonly string nmMathParser_nmMathParserUI_TextBox_tbUpperBound_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // tbFormula
        public static readonly string nmMathParser_nmMathParserUI_TextBox_tbFormula_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // pbOk
        public static readonly string nmMathParser_nmMathParserUI_Button_pbOk_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // pnlSwithMode - panel for "Remove the dynamical ranges function"
        public static readonly string nmMathParser_nmMathParserUI_Panel_pnlSwithMode_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";

        // panel1 - panel of the Swich to formulas / bounds
        public static readonly string nmMathParser_nmMathParserUI_Panel_panel1_helpProvider_HelpKeyword
            = "Setting_task/rul_insert_formules.htm";


        #endregion

        #endregion
        #region nmMain / AutoSave
        // The button [OK]
        public static readonly string nmMain_dlgAutoSave_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Keyword for the OK button of the autosave dialog; every keyword in this region holds the
        /// autosave page.
        /// </summary>
        public static readonly string nmMain_dlgAutoSave_Button_pbOk_helpProvider_HelpKeyword
            = "Project/Autosave_projekt.htm";

        // The button [Cancel]
        public static readonly string nmMain_dlgAutoSave_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the autosave dialog; same autosave page as OK.
        /// </summary>
        public static readonly string nmMain_dlgAutoSave_Button_pbCancel_helpProvider_HelpKeyword
            = "Project/Autosave_projekt.htm";

        // The field for entering values of the flag
        public static readonly string nmMain_dlgAutoSave_NumericUpDown_nudEveryVal_helpProvider_HelpString
            = "The number of times the executable module is called, defining the interval between the automatic project savings.";
        /// <summary>
        /// Its control-type segment is GroupBox while the help string above uses NumericUpDown, so
        /// the two names differ by more than their suffix; its value is the same autosave page.
        /// </summary>
        public static readonly string nmMain_dlgAutoSave_GroupBox_nudEveryVal_helpProvider_HelpKeyword
            = "Project/Autosave_projekt.htm";

        // The flag  [Save project each]
        public static readonly string nmMain_dlgAutoSave_CheckBox_chbAutoSave_helpProvider_HelpString
            = "Set the flag for enabling automatic project saving during calculations.";
        /// <summary>
        /// Also named with the GroupBox segment, unlike the CheckBox help string above; same
        /// autosave page as the rest of this dialog.
        /// </summary>
        public static readonly string nmMain_dlgAutoSave_GroupBox_chbAutoSave_helpProvider_HelpKeyword
            = "Project/Autosave_projekt.htm";
        #endregion

        #region nmMain / Confirm Abnormal Point

        // dialog
        // 
        // The button [Yes]
        public static readonly string nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpString
            = "Continue parametric or optimization studies discarding errors.";
        /// <summary>
        /// Base keyword of the abnormal-point dialog: the No button, the do-not-ask check box and
        /// the browser field below copy this field, so it must stay declared above them for them to
        /// get its value during static initialization.
        /// </summary>
        public static readonly string nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword
            = "Run_process/Crash_inform.htm";

        // The button [No]
        public static readonly string nmMain_dlgConfirmAbnormalPoint_Button_pbNo_helpProvider_HelpKeyword
            = nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword;
        /// <summary>
        /// Help string for the No button; its keyword is declared just above as a copy of the Yes
        /// keyword.
        /// </summary>
        public static readonly string nmMain_dlgConfirmAbnormalPoint_Button_pbNo_helpProvider_HelpString
            = "Stop parametric or optimization studies to correct errors.";

        // The flag  [Do not offer to do it any more]
        public static readonly string nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_helpProvider_HelpKeyword
            = nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword;
        /// <summary>
        /// Help string for the do-not-ask check box; its keyword above copies the Yes keyword and
        /// so follows any edit made to that literal.
        /// </summary>
        public static readonly string nmMain_dlgConfirmAbnormalPoint_CheckBox_cbxDontConfirmAgain_helpProvider_HelpString
            = "Disable diagnostics of this error further activization.";

		// Web-browser to display info about abnormal point evaluating
		public static readonly string nmMain_dlgConfirmAbnormalPoint_AxWebBrowser_wbMsg_helpProvider_HelpKeyword
            = nmMain_dlgConfirmAbnormalPoint_Button_pbYes_helpProvider_HelpKeyword;
		/// <summary>
		/// Help string for the browser that shows the error description; its keyword just above is
		/// the last copy of the Yes button keyword.
		/// </summary>
		public static readonly string nmMain_dlgConfirmAbnormalPoint_AxWebBrowser_wbMsg_helpProvider_HelpString
			= "Description of error which had place during parametric or optimization studies.";
        #endregion

        #region nmMain / Crash Inform

        // The group  [Choose a way of diagnose]
        public static readonly string nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword
            ="Run_process/Crash_inform.htm";

        // The button [Cancel]
        public static readonly string nmMain_dlgCrashInform_Button_pbCancel_helpProvider_HelpString
            ="Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the crash-report dialog; same literal as the group-box
        /// keyword above, written out again rather than copied from it.
        /// </summary>
        public static readonly string nmMain_dlgCrashInform_Button_pbCancel_helpProvider_HelpKeyword
            ="Run_process/Crash_inform.htm";

        // The button [OK]
        public static readonly string nmMain_dlgCrashInform_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the crash-report dialog; repeats the crash-report page literal.
        /// </summary>
        public static readonly string nmMain_dlgCrashInform_Button_pbOk_helpProvider_HelpKeyword
            = "Run_process/Crash_inform.htm";

        // The option [Show all the messages that have a flag]
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpString
            = "Display all the error messages during calculations.";
        /// <summary>
        /// Show-all option; same crash-report page.
        /// </summary>
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpKeyword
            = "Run_process/Crash_inform.htm";

        // The option [Hide all messages that have a flag]
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpString
            = "Do not display any error messages during calculations.";
        /// <summary>
        /// Hide-all option; same crash-report page.
        /// </summary>
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpKeyword
            = "Run_process/Crash_inform.htm";

        // The option [Show description of errors from the list]
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpString
            = "Display only selected error messages.  To select the type of errors to display, set the flags in front of the corresponding errors in the list of all diagnosed errors.";
        /// <summary>
        /// Show-from-list option, the one that makes the check boxes in the error list matter; same
        /// crash-report page. The Apply button keyword further down copies the group-box field, not
        /// this literal.
        /// </summary>
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpKeyword
            = "Run_process/Crash_inform.htm";

        // The button [Check all the messages]
        public static readonly string nmMain_dlgCrashInform_Button_pbSelectAll_helpProvider_HelpString
            = "Include all the errors in the list into the diagnosed errors.";

        // The button [Remove flags from all the messages]
        public static readonly string nmMain_dlgCrashInform_Button_pbDeselectAll_helpProvider_HelpString
            = "Exclude all the errors in the list from the diagnosed errors.";

        // The area with description of the error
        public static readonly string nmMain_dlgCrashInform_TextBox_txtInfo_helpProvider_HelpString
            = "Brief description of an error, including the place where the error occurred and recommendation on how to correct the error.";

        // The list of diagnosed errors
        public static readonly string nmMain_dlgCrashInform_ListView_lvInfo_helpProvider_HelpString
            = "The list of all the diagnosed errors.  The list includes all the errors that could be encountered in the optimization process or in the process of parametric studies in the given project.";

        // The option [Don’t show the messages that don't have a flag]
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbUnknownHide_helpProvider_HelpString
            = "Do not display the error messages that were not included in the list.";

        // The option [Show the messages that don't have a flag]
        public static readonly string nmMain_dlgCrashInform_RadioButton_rbUnknownShow_helpProvider_HelpString
            = "Display the error messages that were not included in the list.";

        // The button [Delete]
        public static readonly string nmMain_dlgCrashInform_Button_pbRemove_helpProvider_HelpString
            = "Remove the selected error message from the list.";

        // The button [Clear All]
        public static readonly string nmMain_dlgCrashInform_Button_pbClear_helpProvider_HelpString
            = "Remove all the error messages from the list.";

        // The button [Apply]
        public static readonly string nmMain_dlgCrashInform_Button_pbApply_helpProvider_HelpKeyword
            = nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword;
        #endregion

        #region nmMain / ProjNew
        // The button [OK]
        public static readonly string nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Keyword for the OK button of the new-project dialog; every keyword in this region holds
        /// the new-project page as a separate literal.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The button [Cancel]
        public static readonly string nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the new-project dialog; same new-project page.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The field for entering project name
        public static readonly string nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpString
            = "The field for entering a project name.";
        /// <summary>
        /// Project-name text box; same new-project page.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The field for entering the short description of the project
        public static readonly string nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpString
            = "The field for entering a brief description of the project.";
        /// <summary>
        /// Project-description text box; same new-project page.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The option [Auto]
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpString
            = "Automatic data exchange between the optimizer and the executable file of the mathematical model through the input and output text files.";
        /// <summary>
        /// Keyword for the automatic exchange mode, in which data passes through input and output
        /// text files; the manual option below shares the page.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The option [Manual]
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpString
            = "Manual data exchange between the optimizer and the executable file of the mathematical model.  In this case data input and reading of the data should be done by the user.";
        /// <summary>
        /// Keyword for the manual exchange mode, in which the user moves the data; same page as the
        /// automatic option.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The option [Mode IOSO-NM]
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpString
            = "[NEED THE TRANSLATION]Модели могут быть на разных IP, вектора расчитываются последовательно.";
        /// <summary>
        /// Keyword for the first project mode option; same new-project page as the exchange
        /// options.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The option [Parallel mode]
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpString
            = "[NEED THE TRANSLATION]Вектора расчитываются параллельно, все модели вектора на одном IP с совпадающим локальным путем.";
        /// <summary>
        /// Keyword for the parallel mode option; same new-project page.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpKeyword
            = "Project/New_project.htm";

        // The field for entering port of the main module
        public static readonly string nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpString
            = "TCP-port of the main optimization module, through which the data exchange with the executable modules is performed.";
        /// <summary>
        /// Keyword for the main module's receiving TCP port; the last new-project keyword here.
        /// </summary>
        public static readonly string nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpKeyword
            = "Project/New_project.htm";


        #endregion

        #region nmMain / TaskSelect

        // The title for the form of problem selection
        public static readonly string nmMain_dlgTaskSelect_helpProvider_HelpKeyword
            ="Setting_task/Choice_task.htm";

        // The list of problems
        public static readonly string nmMain_dlgTaskSelect_ListBox_lstTasks_helpProvider_HelpString
            ="The list of tasks in the project.";
        /// <summary>
        /// Copies the dialog-level task-selection keyword declared at the top of this region; that
        /// field must stay above every copy, or the copies would be initialized to null.
        /// </summary>
        public static readonly string nmMain_dlgTaskSelect_ListBox_lstTasks_helpProvider_HelpKeyword
           = nmMain_dlgTaskSelect_helpProvider_HelpKeyword;

        // The description of the task
        public static readonly string nmMain_dlgTaskSelect_TextBox_dfTaskDesc_helpProvider_HelpString    
            ="The description of the selected task.";
        /// <summary>
        /// Description text box keyword, copied from the dialog-level field like the list box above
        /// it.
        /// </summary>
        public static readonly string nmMain_dlgTaskSelect_TextBox_dfTaskDesc_helpProvider_HelpKeyword
           = nmMain_dlgTaskSelect_helpProvider_HelpKeyword;

        // The button [Edit]
        public static readonly string nmMain_dlgTaskSelect_Button_pbEdit_helpProvider_HelpString
            = "Switch to editing the settings of the task selected from the list.";
        /// <summary>
        /// Edit button keyword; the same copy, so all five controls of the dialog show the
        /// task-selection page.
        /// </summary>
        public static readonly string nmMain_dlgTaskSelect_Button_pbEdit_helpProvider_HelpKeyword
           = nmMain_dlgTaskSelect_helpProvider_HelpKeyword;

        // The button [OK]
        public static readonly string nmMain_dlgTaskSelect_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button keyword copied from the dialog-level field.
        /// </summary>
        public static readonly string nmMain_dlgTaskSelect_Button_pbOk_helpProvider_HelpKeyword
           = nmMain_dlgTaskSelect_helpProvider_HelpKeyword;

        // The button [Cancel]
        public static readonly string nmMain_dlgTaskSelect_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving any changes.";
        /// <summary>
        /// Cancel button keyword, last copy of the dialog-level field; changing that one literal
        /// retargets the whole dialog.
        /// </summary>
        public static readonly string nmMain_dlgTaskSelect_Button_pbCancel_helpProvider_HelpKeyword
           = nmMain_dlgTaskSelect_helpProvider_HelpKeyword;
        #endregion

        #region nmMain / PrintDlg

        // The list of the available to print
        // segregation
        public static readonly string nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpString
            = "The list of documents available for printing.";
        /// <summary>
        /// Keyword for the document-type list of the print dialog; the separate entries for the
        /// list items further down each point at a page of their own.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpKeyword
            ="Print/Print_setting.htm";

        // The flag for filter enabling
        public static readonly string nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_helpProvider_HelpString
            ="Print the filter setting in the selected document.";
        /// <summary>
        /// Filter-printing check box; same print-settings page.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_helpProvider_HelpKeyword
            = "Print/Print_setting.htm";

        // The button [Diagram properties]
        public static readonly string nmMain_nmPrintDlg_Button_pbDocProp_helpProvider_HelpString
            ="Opens the dialog window for changing the properties of the diagrams and tables to be printed.";
        /// <summary>
        /// Diagram-properties button; same print-settings page, although it opens another dialog.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_Button_pbDocProp_helpProvider_HelpKeyword
            = "Print/Print_setting.htm";

        // The button [Preview]
        public static readonly string nmMain_nmPrintDlg_Button_pbDocPreview_helpProvider_HelpString
            ="Print preview of the selected document.";
        /// <summary>
        /// Preview button; the preview dialog it opens has its own keyword below with a different
        /// page.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_Button_pbDocPreview_helpProvider_HelpKeyword
            = "Print/Print_setting.htm";

        // Print preview form
        public static readonly string nmMain_nmPrintDlg_PrintPreviewDialog_printPreviewDialog_helpProvider_HelpKeyword
            = "Print/See_print.htm";

        // The button [Page settings...]
        public static readonly string nmMain_nmPrintDlg_Button_pbPageSettings_helpProvider_HelpString
            ="Opens the dialog window for changing the paper size, layout of the document on the page, and print margins.";
        /// <summary>
        /// Page-settings button; same print-settings page.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_Button_pbPageSettings_helpProvider_HelpKeyword
            = "Print/Print_setting.htm";

        // The button [Print]
        public static readonly string nmMain_nmPrintDlg_Button_pbPrint_helpProvider_HelpString
            = "Opens the dialog window for print settings.";
        /// <summary>
        /// Print button; same print-settings page.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_Button_pbPrint_helpProvider_HelpKeyword
            = "Print/Print_setting.htm";

        // The button [Close]
        public static readonly string nmMain_nmPrintDlg_Button_pbClose_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Close button; its help string matches other Cancel texts, and its keyword is the last
        /// print-settings literal.
        /// </summary>
        public static readonly string nmMain_nmPrintDlg_Button_pbClose_helpProvider_HelpKeyword
            = "Print/Print_setting.htm";

        // The subject "Project setting"
        public static readonly string nmMain_nmPrintDlg_ListBox_lstDocType_Item_ProjSettings_helpProvider_HelpKeyword
            = "Project/Print_progect_setting.htm";

        // The subject "Task"
        public static readonly string nmMain_nmPrintDlg_ListBox_lstDocType_Item_TaskSettings_helpProvider_HelpKeyword
            = "Setting_task/Print_task_setting.htm";

        // The subject "Result table"
        public static readonly string nmMain_nmPrintDlg_ListBox_lstDocType_Item_CurrentTable_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Print_table.htm";

        // The subject "Diagram"
        public static readonly string nmMain_nmPrintDlg_ListBox_lstDocType_Item_CurrentGraph_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Print_diagram.htm";
        #endregion

        #region Version check dialog

        // Description of differences is found between version of ExeModule and version of  SOLDELIN
        public static readonly string nmMain_dlgVersionCheck_helpProvider_HelpKeyword
            = "";
        /// <summary>
        /// Help string for the text box that lists the mismatches between the main and the
        /// executable modules; its keyword follows as a copy of the dialog-level field just above.
        /// </summary>
        public static readonly string nmMain_dlgVersionCheck_TextBox_dfInfo_helpProvider_HelpString
            = "Description of the inconsistencies detected when comparing the main and the excitable modules.  To correct the problem follow the presented instructions.";
        /// <summary>
        /// Copies the dialog-level version-check keyword, which therefore has to stay declared
        /// first; all three keywords here follow that one field.
        /// </summary>
        public static readonly string nmMain_dlgVersionCheck_TextBox_dfInfo_helpProvider_HelpKeyword
            = nmMain_dlgVersionCheck_helpProvider_HelpKeyword;

        // The button [OK]
        public static readonly string nmMain_dlgVersionCheck_Button_pbOk_helpProvider_HelpString
            = "Continue calculations.";
        /// <summary>
        /// OK button keyword, copied from the version-check dialog field; its help string says OK
        /// continues the calculations.
        /// </summary>
        public static readonly string nmMain_dlgVersionCheck_Button_pbOk_helpProvider_HelpKeyword
            = nmMain_dlgVersionCheck_helpProvider_HelpKeyword;

        // The button [Cancel]
        public static readonly string nmMain_dlgVersionCheck_Button_pbCancel_helpProvider_HelpString
            = "Stop the calculations.";
        /// <summary>
        /// Cancel button keyword, copied from the same field; its help string says Cancel stops the
        /// calculations.
        /// </summary>
        public static readonly string nmMain_dlgVersionCheck_Button_pbCancel_helpProvider_HelpKeyword
            = nmMain_dlgVersionCheck_helpProvider_HelpKeyword;
        #endregion

        #region nmMain / ConfigUI

        /// <summary>
        /// Apply to project display settings
        /// </summary>
        public static readonly string nmMain_dlgConfigDefaultSettings_pbApplyToProject_HelpString
            = "Apply display settings to the current project.";

        /// <summary>
        /// Clear default settigns.
        /// </summary>
        public static readonly string nmMain_dlgConfigDefaultSettings_pbBackToPreset_HelpString
            = "Reset to default presets.\r\nThese are the \"factory settings\" that were originally installed with IOSO.";
        #endregion

        #region nmGrid / nmGridColumnsPP2

        #region dlgMoveColumn

        // Segregation
        public static readonly string nmGrid_dlgMoveColumn_helpProvider_HelpKeyword = "Tabl_and_graphics/Table/work_with_table_.htm";

        // The button [OK]
        public static readonly string nmGrid_dlgMoveColumn_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Copies the move-column dialog keyword declared at the top of this region, which must
        /// stay above all six copies so they are set when initialized.
        /// </summary>
        public static readonly string nmGrid_dlgMoveColumn_Button_pbOk_helpProvider_HelpKeyword
            = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;

        // The button [Cancel]
        public static readonly string nmGrid_dlgMoveColumn_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving any changes.";
        /// <summary>
        /// Cancel button of the move-column dialog; same copied keyword.
        /// </summary>
        public static readonly string nmGrid_dlgMoveColumn_Button_pbCancel_helpProvider_HelpKeyword
            = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;

        // The field for entering the sequence number of the column
        public static readonly string nmGrid_dlgMoveColumn_TextBox_dfIndex_helpProvider_HelpString
            = "The field for entering a column sequence number in the table.";
        /// <summary>
        /// Column-index text box; same copied keyword.
        /// </summary>
        public static readonly string nmGrid_dlgMoveColumn_TextBox_dfIndex_helpProvider_HelpKeyword
            = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;

        // The button <-
        public static readonly string nmGrid_dlgMoveColumn_Button_pbMoveLeft_helpProvider_HelpString
            = "Move the column one column to the left.";
        /// <summary>
        /// Move-left button; same copied keyword.
        /// </summary>
        public static readonly string nmGrid_dlgMoveColumn_Button_pbMoveLeft_helpProvider_HelpKeyword
            = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;

        // The button ->
        public static readonly string nmGrid_dlgMoveColumn_Button_pbMoveRight_helpProvider_HelpString
            = "Move the column one column to the right.";
        /// <summary>
        /// Move-right button; same copied keyword.
        /// </summary>
        public static readonly string nmGrid_dlgMoveColumn_Button_pbMoveRight_helpProvider_HelpKeyword
            = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;

        // The button [Apply]
        public static readonly string nmGrid_dlgMoveColumn_Button_pbSetNewIndex_helpProvider_HelpString
            = "Apply all the changes without closing the dialog window.";
        /// <summary>
        /// Apply button that sets the new index; the last copy, so one edit to the base field moves
        /// the whole dialog to another topic.
        /// </summary>
        public static readonly string nmGrid_dlgMoveColumn_Button_pbSetNewIndex_helpProvider_HelpKeyword
            = nmGrid_dlgMoveColumn_helpProvider_HelpKeyword;
        #endregion

        #region dlgUnhideColumn

        // The button [OK]
        public static readonly string nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpString
            = "In the table highlight all the hidden columns from the list.";
        /// <summary>
        /// OK button of the unhide-column dialog; unlike the move-column dialog, the base literal
        /// sits on a button field, and the three fields below copy this one.
        /// </summary>
        public static readonly string nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/work_with_table_.htm";

        // The button [Cancel]
        public static readonly string nmGrid_dlgUnhideColumn_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Copies the OK button keyword above; the order rule holds, so the OK field must stay
        /// declared before this one.
        /// </summary>
        public static readonly string nmGrid_dlgUnhideColumn_Button_pbCancel_helpProvider_HelpKeyword
            = nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword;

        // The button [Open all]
        public static readonly string nmGrid_dlgUnhideColumn_Button_pbUnhideAll_helpProvider_HelpString
            = "In the table highlight all the columns from the list.";
        /// <summary>
        /// Open-all button keyword, copied from the OK button field.
        /// </summary>
        public static readonly string nmGrid_dlgUnhideColumn_Button_pbUnhideAll_helpProvider_HelpKeyword
            = nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword;

        // The list of hidden columns
        public static readonly string nmGrid_dlgUnhideColumn_CheckedListBox_clbColumns_helpProvider_HelpString
            = "The list of column status in the table.  To make the column visible, set the flag in front of the column’s name.  To hide the column – remove the flag.";
        /// <summary>
        /// Checked list keyword, copied from the OK button field; its help string explains that
        /// checked columns are shown and unchecked ones hidden.
        /// </summary>
        public static readonly string nmGrid_dlgUnhideColumn_CheckedListBox_clbColumns_helpProvider_HelpKeyword
            = nmGrid_dlgUnhideColumn_Button_pbOk_helpProvider_HelpKeyword;
        #endregion
        
        #region nmGridColumnsPP2

        // The title of the dialog window
        public static readonly string nmGrid_nmGridColumnsPP2_TabControl_tabControl1_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The drop-down menu of the vertical alignment
        public static readonly string nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpString
            = "Select the vertical alignment of the text in table cells: along the upper border, along the center, or along the lower border.";
        /// <summary>
        /// Keyword for the vertical-alignment combo box of the cell-format dialog; every keyword in
        /// this region holds the format-cells page as a separate literal.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_ComboBox_cbVertical_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The drop-down menu of the horizontal alignment
        public static readonly string nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpString
            = "Select the horizontal alignment of the text in table cells: along the left border, along the center, or along the right border.";
        /// <summary>
        /// Horizontal-alignment combo box; same format-cells page.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_ComboBox_cbHorizontal_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The button [Apply]
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpString
            = "Apply all the changes without closing the dialog window.";
        /// <summary>
        /// Apply button; same format-cells page.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbApply_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The button [Cancel]
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button; same format-cells page.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbCancel_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The button [OK]
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button; same format-cells page.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbOk_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The button [Default]        
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpString
            = "Restore the default settings of the cell formatting.";
        /// <summary>
        /// Default button that restores cell formatting; same format-cells page.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_Button_pbDefault_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The flag  [Automatically adjust action value]
        public static readonly string nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpString
            = "Enable the automatic width adjustment of the highlighted column.";
        /// <summary>
        /// Auto-width check box; its help string speaks of the highlighted column, and the width
        /// field below shares the topic.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_CheckBox_chbxAutoWidth_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The field [Example] in the group [Number format]
        public static readonly string nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpString
            = "Sample of the number representation according to the selected settings of the number format.";
        /// <summary>
        /// Number-format sample label; same page as the number-format user control declared next.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_Label_lblSample_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // UserControl "Number Format"
        public static readonly string nmGrid_nmGridColumnsPP2_nmFormatCtrl_nmFormat_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // UserControl "Font Format"
        public static readonly string nmGrid_nmGridColumnsPP2_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // UserControl "Image Format"
        public static readonly string nmGrid_nmGridColumnsPP2_nmColorCtrl_nmColorCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";

        // The edit field of the "Width" cell
        public static readonly string nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpString
            = "The field for entering the width of the highlighted column.";
        /// <summary>
        /// Column-width field; the last format-cells keyword.
        /// </summary>
        public static readonly string nmGrid_nmGridColumnsPP2_NumericUpDown_nudWidthColumns_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Table/Format_cells.htm";
        #endregion
        #endregion

        #region nmGraphs / forms

        #region frmBaseGrphPropDlg
        
        // The button [Cancel]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_helpProvider_HelpString 
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Keyword for the Cancel button of the graph-properties dialog; the four button keywords
        /// in this region share the format-diagram page, while the group and tab keywords point at
        /// narrower pages.
        /// </summary>
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_helpProvider_HelpKeyword 
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm";

        // The button [OK]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbOk_helpProvider_HelpString 
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button of the graph-properties dialog; same format-diagram page.
        /// </summary>
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbOk_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm";

        // The button [Default settings]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_helpProvider_HelpString 
            = "Restore the default settings of the diagram formatting.";
        /// <summary>
        /// Default-settings button of the graph-properties dialog; same format-diagram page.
        /// </summary>
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbGraphSetDefault_helpProvider_HelpKeyword 
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm";

        // The group [<?> axis] - линия графика "Top-Axis"
        public static readonly string nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpTopAxis_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Borders.htm";

        // The group [<?> axis] - линия графика "Right-Axis"
        public static readonly string nmGraphs_frmBaseGrphPropDlg_nmGraphLinePropCtrl_glpRightAxis_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Borders.htm";
        
        // Group [Pattern]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_nmColorCtrl_nmColorCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Patterns.htm";

        // Tab [<?> axis]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_nmAxisPropCtrl_nmAxisPropCtrlY_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Page [Format Histogram]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_frmHistPlotPropDlg_frmHistPlotPropDlg_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";

        // Page [Diagram format]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_frmXYPlotPropDlg_frmXYPlotPropDlg_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The button [Apply]
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbApply_helpProvider_HelpString
            = "Apply all the changes without closing the dialog window.";
        /// <summary>
        /// Apply button of the graph-properties dialog; same format-diagram page as the other three
        /// buttons.
        /// </summary>
        public static readonly string nmGraphs_frmBaseGrphPropDlg_Button_pbApply_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_diagram.htm";
        #endregion

        #region frmDigitProp

        // The button [OK]
        public static readonly string nmGraphs_frmDigitProp_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Keyword for the OK button of the digit-properties dialog; every keyword here points at
        /// the axis-format page.
        /// </summary>
        public static readonly string nmGraphs_frmDigitProp_Button_pbOk_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
        
        // The button [Cancel]
        public static readonly string nmGraphs_frmDigitProp_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the digit-properties dialog; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_frmDigitProp_Button_pbCancel_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The button [Default settings]
        public static readonly string nmGraphs_frmDigitProp_Button_pbDigitSetDefault_helpProvider_HelpString
            = "Restore the default settings of the digitizing format.";
        /// <summary>
        /// Default-settings button that restores the digitizing format; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_frmDigitProp_Button_pbDigitSetDefault_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Group [Digitizing number formatting]
        public static readonly string nmGraphs_frmDigitProp_nmFormatCtrl_nmFormatCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
            
        // Group [Digitizing font formatting]
        public static readonly string nmGraphs_frmDigitProp_nmFontCtlr_nmFontCtlr_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field [Preview]
        public static readonly string nmGraphs_frmDigitProp_Label_lblPreview_helpProvider_HelpString
            ="Text sample with the selected font parameters.";

        // The field [Digitizing rate]
        public static readonly string nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_helpProvider_HelpString
            = "The field \"Digitizing step\" defines the interval between the numerical values put against the tick marks on the axis.  Enter in the field: 1 – for putting the numerical values against every mark, 2 – for putting the numerical values against every other mark, 3 – for putting the numerical values against every third mark, etc.";
        /// <summary>
        /// Digitizing-step field; its help string explains the step as a count of tick marks, and
        /// its keyword is the axis-format page.
        /// </summary>
        public static readonly string nmGraphs_frmDigitProp_NumericUpDown_tbDigFreq_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
        #endregion

        #region frmGridLinePropDlg

        // The button [OK]
        public static readonly string nmGraphs_frmGridLinePropDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Keyword for the OK button of the grid-line dialog; axis-format page, like the
        /// digit-properties dialog.
        /// </summary>
        public static readonly string nmGraphs_frmGridLinePropDlg_Button_pbOk_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The button [Cancel]
        public static readonly string nmGraphs_frmGridLinePropDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the grid-line dialog; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_frmGridLinePropDlg_Button_pbCancel_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The button [Default settings]
        public static readonly string nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_helpProvider_HelpString
            = "Restore the default settings of the line formatting.";
        /// <summary>
        /// Default-settings button of the grid-line dialog; axis-format page, the same topic as the
        /// major and minor line controls below.
        /// </summary>
        public static readonly string nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Formatting of the major grid lines
        public static readonly string nmGraphs_frmGridLinePropDlg_nmGraphLinePropCtrl_MajorLinePropCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
        
        // Formatting of the minor grid lines 
        public static readonly string nmGraphs_frmGridLinePropDlg_nmGraphLinePropCtrl_MinorLinePropCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
        #endregion

        #region frmHistPlotFilterDlg

        // Title of the form of Graph filtering setting
        public static readonly string nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword
            = "Results/Graf_filter.htm";

        // The button [OK]
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// Copies the graph-filter dialog keyword declared at the top of this region; every keyword
        /// of this dialog is such a copy, so that field must stay declared first.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbOk_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The button [Cancel]
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the graph-filter dialog; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbCancel_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // box to control the filtered limits
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_helpProvider_HelpString
            = "Remove the flag if it is required to define the lower bound of the filtering range.";
        /// <summary>
        /// Help string for the upper-bound check box, placed between the two check box help strings
        /// and their two keywords.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_helpProvider_HelpString
            = "Remove the flag if it is required to define the upper bound of the filtering range.";
        /// <summary>
        /// Lower-bound check box keyword, copied from the dialog-level field.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbLower_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;
        /// <summary>
        /// Upper-bound check box keyword, copied from the dialog-level field.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_chkbUpper_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The text box containing the lower limit of the value
        public static readonly string nmGraphs_frmHistPlotFilterDlg_TextBox_tbLowerVal_helpProvider_HelpString
            = "The field for entering the lower bound of the filtering range.";
        /// <summary>
        /// Lower-bound text box; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_TextBox_tbLowerVal_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The text box containing the upper limit of the value
        public static readonly string nmGraphs_frmHistPlotFilterDlg_TextBox_tbUpperVal_helpProvider_HelpString
            = "The field for entering the upper bound of the filtering range.";
        /// <summary>
        /// Upper-bound text box; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_TextBox_tbUpperVal_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // Textbox for the number of the project points that are filtered
        public static readonly string nmGraphs_frmHistPlotFilterDlg_TextBox_tbFilterCount_helpProvider_HelpString
            = "The number of points satisfying the current filtering settings.";
        /// <summary>
        /// Filtered-point count box; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_TextBox_tbFilterCount_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The button [Reset all]
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_helpProvider_HelpString
            = "Removes the filtering settings for all the parameters in the project.";
        /// <summary>
        /// Reset-all button, which clears the filters of every parameter; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbClearAll_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The button [Reset]
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbClear_helpProvider_HelpString
            = "Removes the filtering settings for the highlighted parameter.";
        /// <summary>
        /// Reset button, which clears the filter of the highlighted parameter only; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbClear_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The button [Apply]
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbApply_helpProvider_HelpString
            = "Apply all the changes without closing the dialog window.";
        /// <summary>
        /// Apply button; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbApply_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The button [Get from task]
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_helpProvider_HelpString
            = "Get the values for the lower and upper bounds of the filtering range from the problem settings.";
        /// <summary>
        /// Get-from-task button, which fills both bounds from the task settings; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_Button_pbGetSetsFromTask_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // the list of the filters
        public static readonly string nmGraphs_frmHistPlotFilterDlg_ListView_lwParamList_helpProvider_HelpString
            = "The list of parameters, which values could be filtered.  The bounds of the filtering range of values are presented in the columns \"Lower bound\" and \"Upper bound\".";
        /// <summary>
        /// Parameter list view; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_ListView_lwParamList_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // The form for representing the restriction
        public static readonly string nmGraphs_frmHistPlotFilterDlg_nmGraphPainterCtl_nmGraphPainterCtl1_helpProvider_HelpString
            ="Displaying and changing bounds of filtered range. To change the bounds place mouse pointer to the bound (the pointer will be changed), click left button and drug the bound until its required value is set.";
        /// <summary>
        /// Graph painter that lets the user drag the bounds; copied keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_nmGraphPainterCtl_nmGraphPainterCtl1_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // usageLimitAccuracyCheckBox
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_helpProvider_HelpString
            = "Choose whether the constraint precision is applied.";
        /// <summary>
        /// Limit-accuracy check box; the last copied keyword, as the show-filtered-only entry below
        /// has a help string only.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxUseLimitAccuracy_helpProvider_HelpKeyword
            = nmGraphs_frmHistPlotFilterDlg_helpProvider_HelpKeyword;

        // chbShowFilteredOnly
        public static readonly string nmGraphs_frmHistPlotFilterDlg_CheckBox_cbxShowFilteredOnly_helpProvider_HelpString
            = "Only points that have successfully passed the filter will be shown in the grid.\r\nOtherwise all points will be shown. Not passed points will be colored.";

        #endregion

        #region frmHistPlotPropDlg

        #region Report histogram settings

        #region Histogramm

        // radioButton [Invalid point marker]
        public static readonly string nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString
            = "Format the columns for the points that do not satisfy the filtering settings.";
        /// <summary>
        /// Keyword for the invalid-point marker option of the histogram properties; every keyword
        /// here points at the histogram-format page.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";

        // radioButton [Valid point marker]
        public static readonly string nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString
            = "Format the columns for the points satisfying the filtering settings.";
        /// <summary>
        /// Valid-point marker option; histogram-format page.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";

        // The field [Column Preview]
        public static readonly string nmGraphs_frmHistPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpString
            = "Column sample with the selected formatting settings.";
        /// <summary>
        /// Column preview label; histogram-format page.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";

        // The group [Fill style]
        public static readonly string nmGraphs_frmHistPlotPropDlg_nmFillTypeCtrl_nmFillTypeCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";

        // The group [Outline style]
        public static readonly string nmGraphs_frmHistPlotPropDlg_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";

        // The field [Number of columns in the histogram]
        public static readonly string nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpString
            = "The maximum number of columns in the histogram at the same time.";
        /// <summary>
        /// Column-count field, whose help string gives it as the maximum number of columns;
        /// histogram-format page.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Histogramms.htm";
        #endregion
        #endregion

        #region Report critical settings

        // RadioButton [Invalid point marker]
        public static readonly string nmGraphs_frmCritPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString = "";

        // radioButton [Valid point marker]
        public static readonly string nmGraphs_frmCritPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString = "";

        // RadioButton [Abnormal behaviour point marker]
        public static readonly string nmGraphs_frmCritPlotPropDlg_RadioButton_rbAbnormalMarker_helpProvider_HelpString = "";

        // The field [Column Preview] of Crit Plot
        public static readonly string nmGraphs_frmCritPlotPropDlg_Label_lblColumnPreview_helpProvider_HelpString = "";

        // The field [Number of columns in the histogram] of Crit Plot
        public static readonly string nmGraphs_frmCritPlotPropDlg_NumericUpDown_tbColNum_helpProvider_HelpString = "";

        // The button [Select color] of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColor_helpProvider_HelpString = "";
        // The button [Font value] of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontValue_helpProvider_HelpString = "";

        // Sample of point  of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewValue_helpProvider_HelpString = "";

        // The button [Select color] of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColorLabel_helpProvider_HelpString = "";
        // The button [Font Label] of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontLabel_helpProvider_HelpString = "";

        // Sample of point  of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewLabel_helpProvider_HelpString = "";

        // The button [Select color] of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelColorGraphLabel_helpProvider_HelpString = "";
        // The button [Font GraphLabel] of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Button_pbLabelFontGraphLabel_helpProvider_HelpString = "";

        // Sample of point  of Crit Plot Label
        public static readonly string nmGraphs_GraphsDlgs_frmCritPlotPropDlg_Label_lbLabelPreviewGraphLabel_helpProvider_HelpString = "";
        #endregion

        #region frmMatrPlotPropDlg

        // list of the parameter for the histogram
        public static readonly string nmGraphs_frmHistPlotPropDlg_CheckedListBox_clbParamList_helpProvider_HelpString
            = "The list of parameters shown in the matrix.";
        /// <summary>
        /// The field names here say frmHistPlotPropDlg while the region names the matrix-plot
        /// dialog; the value is the matrix-plot page, as for every keyword in this region.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_CheckedListBox_clbParamList_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";
        
        // The button [Set up all]
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbSelectAll_helpProvider_HelpString
            = "Select all the parameters to be shown in the matrix.";
        /// <summary>
        /// Select-all button; matrix-plot page.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbSelectAll_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";
        
        // The button [Erase all]
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbUnselectAll_helpProvider_HelpString
            = "Reject the selection of all the parameters in the list.";
        /// <summary>
        /// Unselect-all button; matrix-plot page.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbUnselectAll_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        // The button [OK]
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbOk_helpProvider_HelpString
            = "Close the dialog window and save all the changes.";
        /// <summary>
        /// OK button; matrix-plot page. These names match the histogram dialog prefix, so they must
        /// stay distinct from the histogram fields above.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbOk_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        // Button [Cancel]
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes.";
        /// <summary>
        /// Cancel button; the last matrix-plot keyword.
        /// </summary>
        public static readonly string nmGraphs_frmHistPlotPropDlg_Button_pbCancel_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";
        #endregion

        #region frmXYPlotPropDlg

        // The group [Marker types]
        public static readonly string nmGraphs_frmXYPlotPropDlg_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The field [Color]
        public static readonly string nmGraphs_frmXYPlotPropDlg_Button_pbColorClick_helpProvider_HelpString
            = "Opens the dialog window to change the marker color.";
        /// <summary>
        /// Keyword for the marker-color button of the XY plot properties; all keywords in this
        /// region except the non-calculated marker point at the graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_Button_pbColorClick_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";
        // The field [Size]
        public static readonly string nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_helpProvider_HelpString
            = "The field for entering the marker size.";
        /// <summary>
        /// Marker-size field; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_NumericUpDown_nudFontSize_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // Drop-down menu for selection the font for the marker
        public static readonly string nmGraphs_frmXYPlotPropDlg_ComboBox_cbFonts_helpProvider_HelpString
            = "Unfolding list \"Font\", where you may change the font settings for the marker.";
        /// <summary>
        /// Marker-font combo box; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_ComboBox_cbFonts_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // Button for showing the form for changing the marker type
        public static readonly string nmGraphs_frmXYPlotPropDlg_Button_pbMarkerSet_helpProvider_HelpString
            = "Opens the dialog window to change the marker style.";
        /// <summary>
        /// Marker-style button; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_Button_pbMarkerSet_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";
       
        // The option [Selected point marker]
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_helpProvider_HelpString
            = "Format the marker for any selected point.";
        /// <summary>
        /// Selected-point marker option; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbSelectedMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The option [The invalid point marker]
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpString
            = "Format the marker for the points that do not satisfy the filtering settings.";
        /// <summary>
        /// Invalid-point marker option; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbInValidMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The option [The valid point marker]
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpString
            = "Format the marker for the points satisfying the filtering settings.";
        /// <summary>
        /// Valid-point marker option; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbValidMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The option [Pareto point marker]
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_helpProvider_HelpString
            = "Format the marker for the Pareto points.";
        /// <summary>
        /// Pareto-point marker option; graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The option [Non-calculated point marker]
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_NonCalculatedMarker_helpProvider_HelpString
            = "Format the marker for the non-calculated points.";
        /// <summary>
        /// The only keyword in this region not pointing at the graph-format page; it is a page name
        /// followed by a fragment after the hash sign.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_NonCalculatedMarker_helpProvider_HelpKeyword
            = "start.htm#chmtopic370d";

        // The option [Pareto invalid point marker]
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_helpProvider_HelpString
            = "Format the marker for the Pareto points do not satisfy the filtering settings.";
        /// <summary>
        /// Invalid Pareto-point marker option; back to the graph-format page.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_RadioButton_rbParetoInvalidMarker_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";

        // The field [Marker Preview]
        public static readonly string nmGraphs_frmXYPlotPropDlg_Label_lblMarkerPreview_helpProvider_HelpString
            = "Marker sample with selected formatting settings.";
        /// <summary>
        /// Marker preview label; the last graph-format keyword.
        /// </summary>
        public static readonly string nmGraphs_frmXYPlotPropDlg_Label_lblMarkerPreview_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_grafics.htm";
        #endregion

        #region nmAxisPropCtrl

        // The button [Select color]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_helpProvider_HelpString
            = "Opens the dialog window to select the font color.";
        /// <summary>
        /// Keyword for the label-color button of the axis-properties control; every keyword in this
        /// region holds the axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelColor_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
      
        // The button [Font]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_helpProvider_HelpString
            = "Opens the dialog window to set the font for the label.";
        /// <summary>
        /// Label-font button; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbLabelFont_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Flag [Show major tick marks]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_helpProvider_HelpString
            = "Set the flag to show the major tick marks on the axis.";
        /// <summary>
        /// Show-major-ticks check box; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMajDiv_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Flag [Show numbers at the tick marks]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_helpProvider_HelpString
            = "Set the flag to show the numerical values for major tick marks.";
        /// <summary>
        /// Check box for numbers at the major ticks; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMajDiv_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Button to call the form "Numbering Format"
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_helpProvider_HelpString
            = "Opens the dialog window to set the properties of numerical values for major tick marks.";
        /// <summary>
        /// Button that opens the number format for major ticks; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMajDigProp_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Flag [Show minor tick marks]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_helpProvider_HelpString
            = "Set the flag to show the minor tick marks on the axis.";
        /// <summary>
        /// Show-minor-ticks check box; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRenderMinDiv_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Flag "Show numerical values for minor tick marks"
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_helpProvider_HelpString
            = "Set the flag to show the numerical values for minor tick marks.";
        /// <summary>
        /// Check box for numbers at the minor ticks; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbRednerMinDiv_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
        
        // The button [Number Format] for format of minor tick marks
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_helpProvider_HelpString
            = "Opens the dialog window to set the properties of numerical values for minor tick marks.";
        /// <summary>
        /// Button that opens the number format for minor ticks; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbMinDigProp_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // Formatting parameters for the axis
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_nmGraphLinePropCtrl_nmGraphLinePropCtrl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field [Label Preview]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Label_lbLabelPreview_helpProvider_HelpString
            ="Text sample with the selected font parameters.";

        // The option [Automatic]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_helpProvider_HelpString
            = "Automatic axis scaling based on the data range of values.";
        /// <summary>
        /// Automatic scale option, which sets the axis from the data range; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbAutoScaleMode_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The option [Manual]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_helpProvider_HelpString
            = "Activate for entering minimum and maximum values on the axis.";
        /// <summary>
        /// Manual scale option, which enables the minimum and maximum fields below; axis-format
        /// page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_RadioButton_rbManualScaleMode_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The flag [Auto]
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_helpProvider_HelpString
            = "The flag \"Auto\" is used for automatically setting the interval between the major tick marks.";
        /// <summary>
        /// Auto check box for the major tick interval; with it set the manual step field below is
        /// not used, by its help text; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_ckbMajDivAutoMode_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The button for calling the dialog window "LinePropCtrl" for the major tick marks
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_helpProvider_HelpString
            = "Opens the dialog window to set the properties of the major grid lines.";
        /// <summary>
        /// Button for the major grid-line properties; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLineProp_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The button [Line Style] for format of minor grid lines
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_helpProvider_HelpString
            = "Opens the dialog window to set the properties of the minor grid lines.";
        /// <summary>
        /// Button for the minor grid-line properties; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_Button_pbGridLinePropMin_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The flag for outputting the minor grid lines
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_helpProvider_HelpString
            = "Set the flag to show the minor grid lines.";
        /// <summary>
        /// Show-minor-grid-lines check box; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMin_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The flag for outputting the major grid lines
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_helpProvider_HelpString
            = "Set the flag to show the major grid lines.";
        /// <summary>
        /// Show-major-grid-lines check box; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_CheckBox_chkbGridLinePropMaj_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field for entering the minimum value
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_helpProvider_HelpString
            = "The field for entering the minimum value on the axis.";
        /// <summary>
        /// Axis minimum field used in manual scale mode; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleLowerBound_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field for entering the maximum value
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_helpProvider_HelpString
            = "The field for entering the maximum value on the axis.";
        /// <summary>
        /// Axis maximum field used in manual scale mode; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbScaleUpperBound_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field for entering the distance between tick marks (interval)
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_helpProvider_HelpString
            = "The field for entering the interval between the major tick marks.";
        /// <summary>
        /// Manual major tick interval field; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajDivManualStep_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field for entering the length of the major tick mark
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_helpProvider_HelpString
            = "The field for entering the height of the major tick marks.";
        /// <summary>
        /// Major tick length field; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMajLen_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field for entering the number of ticks minor lines among two major ticks
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_helpProvider_HelpString
            = "The field for entering the number of minor tick marks between two major tick marks.";
        /// <summary>
        /// Count of minor ticks between two major ticks; axis-format page.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinDivCol_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";

        // The field for entering the length of ticks minor lines
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_helpProvider_HelpString
            = "The field for entering the height of the minor tick marks.";
        /// <summary>
        /// Minor tick length field; the last axis-format keyword.
        /// </summary>
        public static readonly string nmGraphs_GraphsDlgs_nmAxisPropCtrl_NumericUpDown_tbMinLen_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm";
        #endregion

        #region fillTypeCtrl

        // The button [Select color]
        public static readonly string nmGraphs_GraphsDlgs_nmFillTypeCtrl_Button_pbColorClick_helpProvider_HelpString
            = "Opens the dialog window to select the column highlight color.";

        // Button for selection the fill type
        public static readonly string nmGraphs_GraphsDlgs_nmFillTypeCtrl_nmComboBox_cbFillType_helpProvider_HelpString
            = "Drop-down menu to select the type of column highlighting.";
        #endregion

        #region GraphLinePropCtrl
         
        // The field to input the line width
        public static readonly string nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_NumericUpDown_tbSize_helpProvider_HelpString
            = "Select the line thickness.";

        // The button [Select color]
        public static readonly string nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Button_pbColorClick_helpProvider_HelpString
            = "Opens the dialog window to select the line color.";

        // Button for selection the line type
        public static readonly string nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_ComboBox_cbLineType_helpProvider_HelpString
            = "Select the line type.";

        // Sample of the line  [Preview]
        public static readonly string nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_Label_lblPreview_helpProvider_HelpString
            = "Sample of the line with selected formatting parameters.";
        #endregion
        #endregion
        #endregion

        #region nmGraphs / nmGraphCtl

        #region GraphControl

        // mathPlotPanel
        public static readonly string nmGraphs_nmGraphCtl_Panel_panel11_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        // histPanel
        public static readonly string nmGraphs_nmGraphCtl_Panel_panel10_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";
        // histLimitsPanel
        public static readonly string nmGraphs_nmGraphCtl_Panel_panel9_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";
        /// <summary>
        /// Keyword for one more panel of the graph control; same histogram page as the two panels
        /// just above.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_Panel_panel7_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";        

        // The drop-down menu for selecting the parameter to place on the chart axis Y
        public static readonly string nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/x-y_plot.htm";
        
        // The drop-down menu for selecting the parameter to place on the chart axis X
        public static readonly string nmGraphs_nmGraphCtl_ComboBox_cbXParams_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        
        // The button [make]
        public static readonly string nmGraphs_nmGraphCtl_Button_pbXYPlotApl_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        
        // The flag for automatic graph rebuilding
        public static readonly string nmGraphs_nmGraphCtl_CheckBox_chbXYAutoRedraw_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;

        /// <summary>
        /// Show-filtered option, copied from the Y parameter combo box keyword declared above,
        /// which must stay first for this copy to be set.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbShowFiltered_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        /// <summary>
        /// Show-all option; also a copy of the Y parameter keyword, so both display options follow
        /// one edit of that field.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbShowAll_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        
        // The option [Logarithmic]
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbLogY_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        
        // The option [Linear]
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbLinY_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;

        // The option [Logarithmic]
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbLogX_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        
        // The option [Linear]
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbLinX_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;

        // The button [Display]
        public static readonly string nmGraphs_nmGraphCtl_Button_pbHistrApl_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";
        
        // The flag for auto setup the histograms
        public static readonly string nmGraphs_nmGraphCtl_CheckBox_chbHistrAutoRedraw_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";

        // The option [Percentage of points]
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbPercent_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";
        
        // The option [Number of points]
        public static readonly string nmGraphs_nmGraphCtl_RadioButton_rbNumberPnt_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";
        
        // The drop-down menu for selecting the parameter to place on the chart axis Y
        public static readonly string nmGraphs_nmGraphCtl_ComboBox_cbHistXPar_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/frequency_histogram.htm";
       
        // Button to call the dialog "Select parameters
        public static readonly string nmGraphs_nmGraphCtl_Button_pbSelectParam_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        // The field to display the parameters of the matrix
        public static readonly string nmGraphs_nmGraphCtl_TextBox_tbParameters_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";


        /// <summary>
        /// X axis text box of the matrix plot; matrix-plot page, like the parameters text box
        /// above.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_TextBox_tbAxisX_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        /// <summary>
        /// Y axis text box; matrix-plot page.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_TextBox_tbAxisY_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        /// <summary>
        /// Y axis value text box; matrix-plot page.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_TextBox_tbAxisYVal_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        /// <summary>
        /// X axis value text box; matrix-plot page.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_TextBox_tbAxisXVal_helpProvider_HelpKeyword
            = "Tabl_and_graphics/Graphics/matrix_plot.htm";

        // Buttons to construct derivatives graphs
        public static readonly string nmGraphs_nmGraphCtl_Button_pbPrev_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;
        /// <summary>
        /// Next button for the derivative graphs, copied from the Y parameter keyword like the
        /// previous button above it.
        /// </summary>
        public static readonly string nmGraphs_nmGraphCtl_Button_pbNext_helpProvider_HelpKeyword
            = nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword;

        // Pannel FilterManage
        public static readonly string nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnFilterManage_ToolTip = "Use Filters";

        // Pannel FilterCLearAll
        public static readonly string nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnFilterCLearAll_ToolTip = "Clear All";

        // Pannel Gradient
        public static readonly string nmGraphs_nmGraphTracks_nmPnlButton_pnlBtnGradient_ToolTip = "Gradient";
        #endregion
        #endregion

        #region nmFilters / nmFilterCtrl

        // Grid of range of the filter for the X-Y plot
        public static readonly string nmFilters_nmFilterCtrl_nmGridCtl_nmGridCtl1_helpProvider_HelpString
            = "The list of parameters, which values could be filtered.  The bounds of the filtering range of values are presented in the columns \"Lower bound\" and \"Upper bound\".  To change the required value, select the desired cell. Then activate the drop-down menu by double mouse clicking on the cell.  Select the item \"Enter the value\" from the drop-down menu.";
        public static readonly string nmFilters_nmFilterCtrl_nmGridCtl_nmGridCtl1_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";
        
        // The panel display the number of points filtered
        public static readonly string nmFilters_nmFilterCtrl_TextBox_ebFilteredPntNum_helpProvider_HelpString
            = "The number of points satisfying filtering settings.";
        public static readonly string nmFilters_nmFilterCtrl_TextBox_ebFilteredPntNum_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // Button [Erase all]
        public static readonly string nmFilters_nmFilterCtrl_Button_pbClearAll_helpProvider_HelpString
            = "Removes the filtering settings for all the parameters in the project.";
        public static readonly string nmFilters_nmFilterCtrl_Button_pbClearAll_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // Button [Clear]
        public static readonly string nmFilters_nmFilterCtrl_Button_pbNone_helpProvider_HelpString
            = "Removes the filtering settings for the selected cell in the table.";
        public static readonly string nmFilters_nmFilterCtrl_Button_pbNone_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";

        // Button for invoke a filter requisite enter
        public static readonly string nmFilters_nmFilterCtrl_Button_pbCustomVal_helpProvider_HelpString
            = "Opens the dialog window to change the value of the lower/upper bound of the selected parameter.";
        public static readonly string nmFilters_nmFilterCtrl_Button_pbCustomVal_helpProvider_HelpKeyword
            = "Minutes/Filter_minutes.htm";
        #endregion

        #region nmChart / ChartControl

        // Segregation
        public static readonly string nmChart_nmChartCtl_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";

        // panel
        public static readonly string nmChart_nmChartCtl_Panel_pnlMain_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";

        // toolbar
        public static readonly string nmChart_nmChartCtl_ToolBar_tbrToolBar_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";

        // List of contains in space names of objects
        public static readonly string nmChart_VarList_ListView_list_helpProvider_HelpKeyword
            = "Setting_project/Auto/Links.htm";
        #endregion

        #region ZalraVio

        #region UpdateCheckControl

        // Control for software renewing
        public static readonly string ZalraVio_nmUpdateCheckCtrl_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // The button [Before]
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_helpProvider_HelpString
            = "Allows to come back to the previous action.";
        /// <summary>
        /// Every updater control points to "Setup_and_unistall_SOLDELIN/Update.htm".
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // The button [Next]
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbNext_helpProvider_HelpString
            = "Allows to perform the next action.";
        /// <summary>
        /// Keyword for the Next button of the update control; same literal as the previous button
        /// and every other keyword of this region.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbNext_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // The button [Cancel]
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_helpProvider_HelpString
            = "Close the dialog window without saving the changes in parameter values.";
        /// <summary>
        /// Cancel button of the update control; same update page literal.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // The button [Help]
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_helpProvider_HelpString
            = "Obtain the help documents to resolve the questions arising when getting the renewal of the software.";
        /// <summary>
        /// Help button of the update control; same update page as the rest.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // rbUseDefFtpAddress
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_helpProvider_HelpString
            ="Allows to use by default the address of the FTP server specified in the fields FTP Server Name and Directory on the FTP Server. ";
        /// <summary>
        /// Option for the default server address; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // rbUseUserFtpAddress
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_helpProvider_HelpString
            ="Allows to use the address of the FTP server that will be specified in the fields FTP Server Name and Directory on the FTP Server. ";
        /// <summary>
        /// Option for a user-entered server address; same update page as the name and directory
        /// fields it enables.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // tbUserFtpAdress [FTP Server Name]
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_helpProvider_HelpString
            ="The field for entering the name of the FTP server, where the renewed version of the software is located. ";
        /// <summary>
        /// Server-name text box; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // rbUseUserFtpLoginSet
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_helpProvider_HelpString
            ="Allows to specify the login name and password on your own. ";
        /// <summary>
        /// Option for a user-entered login; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // rbUseDefFtpLoginSet
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_helpProvider_HelpString
            ="Allows to use by default the login name and password, specified in corresponding fields. ";
        /// <summary>
        /// Option for the default login; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // tbUserFtpLogin - The field for entering the login
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_helpProvider_HelpString
            ="The field for entering the login name. ";
        /// <summary>
        /// Login text box; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // tbUserFtpPassword - The field for entering the password
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_helpProvider_HelpString
            ="The field for entering the individual password for the user. ";
        /// <summary>
        /// Password text box; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // tbDbgInfo
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbDebug_helpProvider_HelpString
            = "The window for displaying the information about the status of the renewing process.";
        /// <summary>
        /// Status log text box; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbDebug_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // pbrTotalStatus
        public static readonly string ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrUploadComplite_helpProvider_HelpString
            = "The line displaying the status of the renewing process.";
        /// <summary>
        /// Overall progress bar; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrUploadComplite_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // tbUserFtpDirName
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_helpProvider_HelpString
            ="The field for entering the Directory on the FTP Server, where the renewed version of the software is located. ";
        /// <summary>
        /// Server directory text box; same update page.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";

        // pbrCurrentStatus
        public static readonly string ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrFileUpload_helpProvider_HelpString
            = "The line displaying the status of the current action.";
        /// <summary>
        /// Current-action progress bar; the last update keyword.
        /// </summary>
        public static readonly string ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrFileUpload_helpProvider_HelpKeyword
            = "Setup_and_unistall_SOLDELIN/Update.htm";
        #endregion

        #endregion

        #endregion
    }
}
