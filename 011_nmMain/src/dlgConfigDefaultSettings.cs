/*
 * Edits the application defaults held in nmProjInfoCls.Default and can push display settings into
 * the active project. The constructor builds the controls and sets their localized texts and help,
 * then Init copies the stored defaults into the controls. A column of navigation buttons picks
 * which of five panels is visible. Graph settings are edited per diagram slot, chosen by the
 * pressed index button, whose name gives both the group (task results or parametric studies) and a
 * one-based slot digit. OK calls Apply, which writes each page back through the SavePage_*
 * methods; BackToPreset reloads the preset ini files and runs Init again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using nmSharedConst;
using nmMUI;
using nmShared;
using nmProjInfo;
using nmWinControls;
using nmGraphs;
using nmCore;

using System.IO;
using Microsoft.Win32;
using nmRegMUIConst;

namespace nmMain
{
    /// <summary>
    /// Modal dialog over nmProjInfoCls.Default; Init and the SavePage_* methods must stay
    /// symmetric, each control loaded in Init being written back by the matching save step.
    /// </summary>
    public class dlgConfigDefaultSettings : nmForm
    {

        /// <summary>
        /// Order matters: InitTextValues clears and refills cmbView_DataType, so it must run before
        /// Init sets SelectedIndex, otherwise the chosen presentation would be lost.
        /// </summary>
        public dlgConfigDefaultSettings()
        {

            // Creates every control; all later steps dereference these fields.
            InitializeComponent();
            InitTextValues();
            InitHelpTextValues();
            Init();

        }

        /// <summary>
        /// Loads the stored defaults into the controls; it runs from the constructor and again from
        /// BackToPreset after the preset files are reloaded.
        /// </summary>
        private void Init()
        {
            // Init runs again from BackToPreset, so this subscription is added once per call; the
            // handler keeps pbOk enabled only while the snapshot settings pass CheckSettings.
            this.nmSnapshotCtl.AfterChangedUIControlsState += new nmEventHandlerAfterChangedUIControlsState(nmSnapshotCtl_AfterChangedUIControlsState);


            // Four of the five content panels are docked to fill pnlDetail; pnlStorage keeps its
            // designer position and size.
            pnlSnapshot.Dock = pnlAdditional.Dock = pnlDecor.Dock = pnlGeneral.Dock = DockStyle.Fill;

            // Reads the default project settings, not the active project; every value shown on the
            // pages comes from this object or nmProjInfoCls.Default.Task.
            nmProjInfoCls projInfo = nmProjInfoCls.Default.Project;

            //
            // Заполняем в соответствии с текущими настройками
            //

            //
            // Вкладка 'Вид'
            //
            // 'Цвета таблиц'
            pbView_GridColorDisabled.BackColor = nmGridConst.BackColorDisabled;
            // Grid colours come from the static nmGridConst values that ApplyColorsSetings writes
            // back on save.
            pbView_GridColorEnabled.BackColor = nmGridConst.BackColorEnabled;
            pbView_GridColorNull.BackColor = nmGridConst.BackColorValueNull;
            pbView_GridColorAbnormal.BackColor = nmGridConst.BackColorValueAbnormal;
            pbView_GridColorPareto.BackColor = nmGridConst.BackColorValuePareto;
            // The text-changed swatch has no back colour of its own; it always mirrors the
            // enabled-cell back colour, and pbView_GridColor_Click keeps the two in step.
            pbView_GridColorTextChanged.BackColor = pbView_GridColorEnabled.BackColor;
            // Only the back colour of the not-in-filter swatch is loaded here and stored by
            // ApplyColorsSetings.
            pbView_GridColorNotInFilter.BackColor = nmGridConst.BackColorNotIncludedInFilter;
            //
            pbView_GridColorDisabled.ForeColor = nmGridConst.ForeColorDisabled;
            pbView_GridColorEnabled.ForeColor = nmGridConst.ForeColorEnabled;
            pbView_GridColorNull.ForeColor = nmGridConst.ForeColorValueNull;
            pbView_GridColorAbnormal.ForeColor = nmGridConst.ForeColorValueAbnormal;
            pbView_GridColorPareto.ForeColor = nmGridConst.ForeColorValuePareto;
            pbView_GridColorTextChanged.ForeColor = nmGridConst.ForeColorValueTextChanged;
            //

            //
            // Вкладка 'Общие'
            //
            FillLangCombo();
            // Indexes 0, 1 and 2 match the item order added in InitTextValues and the reverse
            // mapping in SavePage_View; any other presentation value leaves the selection as it
            // was.
            switch (nmProjInfoCls.Default.Task.CurrentPresentation)
            {
                case RestCurVisPresentation.eTable:
                    cmbView_DataType.SelectedIndex = 0;
                    break;
                case RestCurVisPresentation.eGraph:
                    cmbView_DataType.SelectedIndex = 1;
                    break;
                case RestCurVisPresentation.eTableGraph:
                    cmbView_DataType.SelectedIndex = 2;
                    break;
            }

            // Called directly with a null EventArgs to set the gbView_Tasks caption for task slot
            // 1 before the user presses anything.
            nvgBtnViewGraphs_OnPress(nvgBtnViewGraph_Task1, null);


            // Auto-save settings go straight into the auto-save control; SavePage_Save reads the
            // same three properties back.
            ctlView_AutoSaveCtl.AutoSave = projInfo.bAutoSave;
            ctlView_AutoSaveCtl.Delay = projInfo.AutoSaveDelay;
            ctlView_AutoSaveCtl.EveryNum = projInfo.iAutoSaveEveryNum;


            // Marks the snapshot control as editing defaults before its values are set, so
            // EnableControls below sees the final mode and values.
            this.nmSnapshotCtl.IsDefaultSetting = true;
            this.nmSnapshotCtl.SaveSnapshot2Disk =    projInfo.bSaveSnapshot2Disk;
            this.nmSnapshotCtl.SendSnapshot2Email =   projInfo.bSendSnapshot2Email;
            this.nmSnapshotCtl.CreateSnapshotEveryMin = projInfo.iCreateSnapshotEveryMin;
            this.nmSnapshotCtl.SnapshotSaveFolder =   projInfo.sSnapshotSaveFolder;
            this.nmSnapshotCtl.SnapshotSendToEmail =  projInfo.sSnapshotSendToEmail;
            this.nmSnapshotCtl.SnapshotSendFromEmail = projInfo.sSnapshotSendFromEmail;
            this.nmSnapshotCtl.SnapshotSendFromEmailPassword  = projInfo.sSnapshotSendFromEmailPassword;
            this.nmSnapshotCtl.SnapshotSMTPServer =   projInfo.sSnapshotSMTPServer;
            this.nmSnapshotCtl.SnapshotSMTPServerPort = projInfo.iSnapshotSMTPServerPort;
            this.nmSnapshotCtl.UseSSL =    projInfo.bSnapshotEMailUseSSL;
            this.nmSnapshotCtl.SnapshotType  = projInfo.SnapshotType;
            this.nmSnapshotCtl.UseExternalXSLTransormForSnapshotXMLData = projInfo.bUseExternalXSLTransormForSnapshotXMLData;
            this.nmSnapshotCtl.ExternalXSLFileName  =projInfo.sExternalXSLFileName;

            // Called after every snapshot property is set, so the enabled state reflects the
            // loaded combination rather than the designer defaults.
            this.nmSnapshotCtl.EnableControls();




            // Storage paths are plain text; Apply writes them back without checking that the
            // folders exist.
            tbLocalPath.Text = projInfo.StoragePrivatePath;
            tbPublicPath.Text = projInfo.StoragePublicPath;
            //
            RadioButton rb = null;
            // Maps the stored crash display mode to one of three radio buttons.
            switch (projInfo.CrashInfoSettings.ShowType)
            {
                case nmCrashInfoShowType.eShowAll:
                    rb = rbErrors_ShowAll;
                    break;
                case nmCrashInfoShowType.eHideAll:
                    rb = rbErrors_HideAll;
                    break;
                case nmCrashInfoShowType.eShowListed:
                    rb = rbErrors_ShowList;
                    break;
            }
            // Checking the radio raises CheckedChanged only if its state actually changes.
            rb.Checked = true;
            // Called explicitly because the designer already checks rbErrors_ShowAll, so setting
            // it again raises no event and gbErrors_Unknown would keep a stale enabled state.
            rbsErrors_CheckedChanged(rb, null);
            //
            switch (projInfo.CrashInfoSettings.UnknownShowType)
            {
                // Unknown-error handling is loaded even when the group box is disabled, so
                // switching to ShowList later shows the stored choice.
                case nmCrashInfoUnknownShowType.eHideAll:
                    rbErrors_UnknownHide.Checked = true;
                    break;
                case nmCrashInfoUnknownShowType.eShowAll:
                    rbErrors_UnknownShow.Checked = true;
                    break;
            }

            //
            // 'Вкладка 'Дополнительно'
            //
            ctlAdditional_ExternalViewerSettings.SetResultViewers(projInfo.ResultViewers);
            // Post-processing settings are copied field by field; SavePage_Additional writes the
            // same three fields back.
            ctlAdditional_CalcPostProcessing.UseCalcPostProcessing = projInfo._bUseCalcPostProcessing;
            ctlAdditional_CalcPostProcessing.CalcPostProcessingExeName = projInfo._sCalcPostProcessingExeName;
            ctlAdditional_CalcPostProcessing.CalcPostProcessingParamString = projInfo._sCalcPostProcessingParamString;
            
            //
            // Кнопки
            //
            nvgBtns_OnPress(nvgBtnGeneral, null);
            // The caption was set for task slot 1 above; this presses the matching button so
            // IsTaskGraphUnion and GraphUnionIndexFromButtonName find it.
            nvgBtnViewGraph_Task1.Pressed = true;

        }

        /// <summary>
        /// Replaces the designer texts with strings from nmMUISupportForm, so each visible label
        /// follows the current interface language.
        /// </summary>
        private void InitTextValues()
        {
            // самое форма
            this.Text =  nmMUISupportForm.nmMain_dlgConfigDefaultSettings_Text;

            // кнопки внизу
            pbCancel.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbCancel_Text;
            // The bottom buttons share one panel; pbApplyToProject stays hidden until
            // nvgBtns_OnPress shows it on the Decor page.
            pbOk.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbOk_Text;
            pbApplyToProject.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbApplyToProject_Text;
            pbBackToPreset.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbBackToPreset_Text;

            // левая часть управления
            rbErrors_ShowList.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_rbErrors_ShowList_Text;
            rbErrors_HideAll.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_rbErrors_HideAll_Text;
            rbErrors_ShowAll.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_rbErrors_ShowAll_Text;
            gbErrors_Unknown.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbErrors_Unknown_Text;
            rbErrors_UnknownHide.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_rbErrors_UnknownHide_Text;
            rbErrors_UnknownShow.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_rbErrors_UnknownShow_Text;
            lblnDecor_Graphs.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbView_Graphs_Text;
            label2.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_label2_Text;
            label1.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_label1_Text;
            pbView_GraphTypePlot.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GraphTypePlot_Text;
            pbView_GraphTypeCriteria.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GraphTypeCriteria_Text;
            pbView_GraphTypeHistogram.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GraphTypeHistogram_Text;
            chbxView_UseFilter.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_chbxView_UseFilter_Text;
            lblnDecor_Grids.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbView_Grids_Text;
            pbView_GridColorTextChanged.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GridColorTextChanged_Text;
            pbView_GridColorPareto.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GridColorPareto_Text;
            pbView_GridColorAbnormal.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GridColorAbnormal_Text;
            pbView_GridColorNull.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GridColorNull_Text;
            pbView_GridColorDisabled.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GridColorDisabled_Text;
            pbView_GridColorEnabled.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_pbView_GridColorEnabled_Text;
            lblnDecor_Data.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbView_Data_Text;
            nvgBtnAdditional.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_nvgBtnAdditional_Text;
            nvgBtnDecor.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_nvgBtnDecor_Text;
            nvgBtnGeneral.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_nvgBtnGeneral_Text;
            // The snapshot navigation button takes its caption from a snapshot control string
            // rather than a dialog string.
            nvgBtnSnapshot.Text = nmMUISupportForm.nmMain_nmSnapshotCtl_Label_label2_Text;
            lblAdditionalCaption.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_nvgBtnAdditional_Text;
            //
            // Правая часть управления
            //
            lblGeneral_Language.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_lblGeneral_Language_Text;
            // Right-hand labels of the General and Decor pages.
            lblDecor_DataView_Initial.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_lblDecor_DataView_Initial_Text;
            chbxView_Graphs_ApplyToAll.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_chbxView_Graphs_ApplyToAll_Text;
            lblnGeneral_ErrorDiagnostics.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbGeneral_ErrorDiagnostics_Text;
            lblnGeneral_Filter.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbGeneral_Filter_Text;
            lblnGeneral_Save.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbGeneral_Save_Text;
            lblGeneral_Interface.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_gbView_Lang_Text;
            tpAdditionalViewer.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_tpAdditionalViewer_Text;
            tpAdditionalHandler.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_tpAdditionalHandler_Text;
            //

            cmbView_DataType.Items.Clear();
            // Item order is a contract with Init and SavePage_View: 0 table, 1 graph, 2 table plus
            // graph. Reordering here changes which presentation gets saved.
            cmbView_DataType.Items.AddRange(new object[] { 
                nmMUISupportForm.nmMain_dlgConfigDefaultSettings_cmbView_DataType_Item_Table,
                nmMUISupportForm.nmMain_dlgConfigDefaultSettings_cmbView_DataType_Item_Graph,
                nmMUISupportForm.nmMain_dlgConfigDefaultSettings_cmbView_DataType_Item_TableGraph,
            });

            //
            // Хранилище
            //
            nvgBtnStorage.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_nvgBtnStorage_Text;
            // label4 and label5 both get the same string, one for each path row on the storage
            // page.
            label6.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_label6_Text;
            label3.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_label3_Text;
            label4.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_label45_Text;
            label5.Text = nmMUISupportForm.nmMain_dlgConfigDefaultSettings_label45_Text;
        }

        /// <summary>
        /// Overrides the designer's built-in help strings and tooltips with localized ones from
        /// nmMUISupportHelp.
        /// </summary>
        private void InitHelpTextValues()
        {
            toolTip.SetToolTip(pbApplyToProject, nmMUISupportHelp.nmMain_dlgConfigDefaultSettings_pbApplyToProject_HelpString);
            toolTip.SetToolTip(pbBackToPreset, nmMUISupportHelp.nmMain_dlgConfigDefaultSettings_pbBackToPreset_HelpString);
            helpProvider.SetHelpString(rbErrors_ShowList, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpString);
            helpProvider.SetHelpString(rbErrors_HideAll, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpString);
            helpProvider.SetHelpString(rbErrors_ShowAll, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpString);
            helpProvider.SetHelpString(rbErrors_UnknownHide, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbUnknownHide_helpProvider_HelpString);
            helpProvider.SetHelpString(rbErrors_UnknownShow, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbUnknownShow_helpProvider_HelpString);
        }

        // Заполнить список установленных языков и выбрать в нем текущий язык.
        private void FillLangCombo()
        {
            // Очистка списка
            cmbView_Lang.Items.Clear();

            // Построить список для выбора языка
            string[] ss = null;
            // Directory listing can throw (missing folder, access denied); the catch leaves ss
            // null, which takes the no-languages branch below.
            try
            {
                // Each subfolder of the startup path plus cs_MUIDirName is a candidate language;
                // its folder name becomes the combo item.
                ss = System.IO.Directory.GetDirectories( System.Windows.Forms.Application.StartupPath + 
                    nmMUIConst.cs_MUIDirName);    // Пдкаталоги с установленными языками
            }
            catch
            {
                // Если произошла ошибка, то просто не заполняем список языков
            }

            // Ничего не найдено
            if (ss == null || ss.Length == 0)
            {
                // With no candidate folders the combo holds only a message string and the
                // interface heading is hidden.
                cmbView_Lang.Items.Add(nmMUI.nmMUISupport.cs_soldelin_frmMain_NoLangFilesFound);
                lblGeneral_Interface.Visible = false;
                return;
            }

            // Текущий язык из реестра
            string currLang = nmLangHelper.GetCurrentLangFromRegistry();

            // Язык вообще можно менять - значит компонент для отображения списка языков может быть разумно задействован
            lblGeneral_Interface.Visible = true;

            // Просматриваем все каталоги на предмет наличия библиотек локализации
            for (int i = 0; i < ss.Length; i++)
            {
                // A folder counts as a language only if it holds the localization library named
                // cs_MUIUseLibName with a .dll extension; other folders are skipped.
                string sz = ss[i];
                // Only di.Name is used, giving the bare folder name as the language key.
                DirectoryInfo di = nmPath.DirectoryInfoNew(sz);
                string sDll = sz + "\\" + nmMUIConst.cs_MUIUseLibName + ".dll";
                // For example, a folder whose library is found and whose name equals the registry
                // value becomes both an item and the selection.
                if (File.Exists(sDll))
                {
                    string langName = di.Name;
                    cmbView_Lang.Items.Add(langName);
                    // Отмечаем, если это текущий язык
                    if (currLang == langName)
                    {
                        // Selection by value works because langName was just added as the same
                        // string.
                        cmbView_Lang.SelectedItem = langName;
                    }
                }
            }

            // Reached when no listed folder matches the registry language; the code logs, then
            // tries the default language value and finally the first item.
            if (cmbView_Lang.SelectedIndex < 0)
            {
                // Странная ситуация, если сюда попали: dll загружена, но при этом не находится...
                SharedLog.AddToLogAssert("dlgConfigDefaultSettings.GenerateLangMenu - Странная ситуация, если сюда попали: dll загружена, но при этом не находится... Текущий язык: "
                    + nmRegMUIConst.nmMUIConst.cs_sCurrentLanguage);

                // Falls back to the language value from nmMUIConst, which selects only if such a
                // folder was listed.
                cmbView_Lang.SelectedItem = nmMUIConst.cs_DefLangRegKeyVal;
                if (cmbView_Lang.SelectedIndex < 0)
                    cmbView_Lang.SelectedIndex = 0;
            }

            //
            // Если язык один (или нет вообще), то и выбирать не надо
            //
            if (ss.Length == 1)
            {
                // The test counts folders found, not languages added, so one folder disables the
                // combo even if its library was absent.
                cmbView_Lang.Enabled = false;
                return;
            }
        }


        /// <summary>
        /// Task-result slot buttons are told from parametric-study buttons only by this name
        /// prefix; renaming a button changes which settings group it edits.
        /// </summary>
        private bool IsTaskGraphUnion(lornetroNvgButton2 nvgBtn)
        {
            // For example nvgBtnViewGraph_Task4 gives true and nvgBtnViewGraph_Param4 gives false.
            return nvgBtn.Name.StartsWith("nvgBtnViewGraph_Task");
        }

        /// <summary>
        /// Uses the first pressed slot button in pnlDecor_Diagrams_Indexes.Controls order to decide
        /// which settings group is active.
        /// </summary>
        private bool IsTaskGraphUnion()
        {
            // Only lornetroNvgButton2 children are considered; other controls in the panel are
            // ignored.
            foreach (Control ct in pnlDecor_Diagrams_Indexes.Controls)
            {
                if (ct is lornetroNvgButton2)
                {
                    var nvgBtn = (lornetroNvgButton2)ct;
                    if (nvgBtn.Pressed)
                    {
                        return IsTaskGraphUnion(nvgBtn);
                    }
                }
            }
            // With no pressed slot button the method logs an assertion and treats the selection as
            // a parametric study.
            SharedLog.AddToLogAssert("dlgConfigDefaultSettings.GraphUnionIndexFromButtonName - не должны сюда попасть! Изменены имена кнопок?");
            return false;
        }

        /// <summary>
        /// Relies on the button name ending in a single digit from 1 to 6; a two-digit suffix would
        /// yield a wrong index.
        /// </summary>
        private int GraphUnionIndexFromButtonName(lornetroNvgButton2 nvgBtn)
        {
            // Индекс есть последний символ в имени кнопки. Имена кнопок: nvgBtnViewGraph_Param1.
            // Например, буква "1" - она кодируется, как System.Text.Encoding.ASCII.GetBytes("1")[0] == 49 
            return (int)(nvgBtn.Name[nvgBtn.Name.Length - 1] - '1');
        }

        /// <summary>
        /// Copies the settings of the pressed slot into every other slot of both groups, so a task
        /// slot can overwrite parametric-study slots and the reverse.
        /// </summary>
        private void SelectedGraphSettingsApplyToAll()
        {
            // Returns -1 when nothing is pressed, so the Graps lookup below would then fail with
            // an index error.
            var numSelectedGrpu = GraphUnionIndexFromButtonName();
            bool isTaskGraphUnion = IsTaskGraphUnion(); 
            // Скопировать текущие настройки всем остальным
            var gsSrc = isTaskGraphUnion ? nmProjInfoCls.Default.Task.GraphSettings.Graps[numSelectedGrpu] :
                                           nmProjInfoCls.Default.Project.ParamStudioGraphSettings.Graps[numSelectedGrpu];
            // Walks all slot buttons; only the pressed ones are skipped, so the source slot itself
            // is not overwritten.
            foreach (Control ct in pnlDecor_Diagrams_Indexes.Controls)
            {
                if (ct is lornetroNvgButton2)
                {
                    var nvgBtn = (lornetroNvgButton2)ct;
                    if (!nvgBtn.Pressed)
                    {
                        // The loop variable is reused to hold each target's index, computed from
                        // that button's own name.
                        numSelectedGrpu = GraphUnionIndexFromButtonName(nvgBtn);
                        if (IsTaskGraphUnion(nvgBtn))
                        {
                            // Each target gets its own GetCopy, so later edits to one slot do not
                            // leak into the others through a shared object.
                            nmProjInfoCls.Default.Task.GraphSettings.Graps[numSelectedGrpu] = gsSrc.GetCopy();
                        }
                        else
                        {
                            nmProjInfoCls.Default.Project.ParamStudioGraphSettings.Graps[numSelectedGrpu] = gsSrc.GetCopy();
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Returns the zero-based slot index of the first pressed slot button, or -1 after logging
        /// when none is pressed.
        /// </summary>
        private int GraphUnionIndexFromButtonName()
        {
            foreach (Control ct in pnlDecor_Diagrams_Indexes.Controls)
            {
                if (ct is lornetroNvgButton2)
                {
                    var nvgBtn = (lornetroNvgButton2)ct;
                    if (nvgBtn.Pressed)
                    {
                        return GraphUnionIndexFromButtonName(nvgBtn);
                    }
                }
            }
            SharedLog.AddToLogAssert("dlgConfigDefaultSettings.GraphUnionIndexFromButtonName - не должны сюда попасть! Изменены имена кнопок?");
            return -1;
        }

        //
        // Применить диалог настройки к графикам / диаграммам
        //
        private void ApplyGraphSettings(nmGraphSettings graphSettings, frmBaseGrphPropDlg dlg, GraphType graphType)
        {
            //
            // Настройки для отображения графика
            //
            switch (graphType)
            {
                // Only the part matching the edited graph type is taken from the dialog; the other
                // two parts of the slot keep their values.
                case GraphType.eXYData:
                    graphSettings.Graph1 = dlg.m_gbXYData;
                    break;
                case GraphType.eHistData:
                    graphSettings.Graph2 = dlg.m_gbHistData;
                    break;
                case GraphType.eCritData:
                    graphSettings.GraphCriteriaZoom = dlg.m_gbCritData;
                    break;
                default:
                    SharedLog.AddToLogAssert("dlgConfigDefaultSettings.pbView_GraphTypePlot_Click - сюда в switch(graphType) попадать не должно! Это страшная, ужасная ошибка. Проверять код.");
                    break;
            }

            // With "apply to all" checked, the freshly stored slot settings are copied to every
            // other slot.
            if (chbxView_Graphs_ApplyToAll.Checked)
            {
                SelectedGraphSettingsApplyToAll();
            }
        }

        /// <summary>
        /// Static helper that calls ApplyToGraphSettingsOnly on the source settings with the target
        /// as the argument.
        /// </summary>
        private static void ApplyToGraphSettingsOnly(nmGraphSettings gsSrc, nmGraphSettings gsDst)
        {
            gsSrc.ApplyToGraphSettingsOnly(gsDst);
        }



        //
        //
        // ---------------------Обработчики сообтиий формы диалога------------------
        //
        //

        // 
        // Применить настройки к проекту: кнопка
        //
        private void ApplyToProject()
        {
            //
            // Сообщить об ошбке или нет?
            // 
            if (System.Windows.Forms.DialogResult.OK != nmWinControls.nmMessageBox.ShowWarningOkCancel(this, nmMUI.nmMUISupport.dlgConfigDefaultSettings_ApplyToProject_Warning_Msg,
                nmMUI.nmMUISupport.dlgConfigDefaultSettings_ApplyToProject_Warning_Caption, System.Windows.Forms.MessageBoxDefaultButton.Button2))
                return;
            
            //
            // Текущие настройки цветов - применить к проекту.
            //
            nmProjInfoCls projInfo = nmProjInfoCls.ActiveProject;
            // The assertion only logs; execution continues and uses projInfo below.
            SharedLog.AddToLogAssertIf("dlgConfigDefaultSettings.OnApplyToProject: нет текущего проекта.", projInfo == null);
                        
            // Writes the dialog's grid colours into nmGridConst first, so projects display them
            // once the diagrams are rebuilt.
            ApplyColorsSetings();

            //
            // Применить к задачам
            // 
            for (int j = 0; j < projInfo.Tasks.Count; j++)
            {
                // For every task, each slot i receives default task slot i, so slot counts are
                // assumed to line up between the defaults and each task.
                nmTaskInfo t = projInfo.Tasks[j];
                for (int i = 0; i < t.GraphSettings.Graps.Length; i++)
                {
                    ApplyToGraphSettingsOnly(nmProjInfoCls.Default.Task.GraphSettings.Graps[i], t.GraphSettings.Graps[i]);
                        
                    //
                    // Настройки для ВСЕХ профайлов
                    //
                    for (int k = 0; k < t._arrResultGUIProfiles.Count; k++)
                    {
                        // Every stored result profile of the task gets the same default slot
                        // settings as the task itself.
                        var resulGuiProfile = (ResultGUIProfile)(t._arrResultGUIProfiles[k]);
                        ApplyToGraphSettingsOnly(nmProjInfoCls.Default.Task.GraphSettings.Graps[i],
                                                 resulGuiProfile.GraphSettings.Graps[i]);
                    }
                }
            }

            //
            // Параметрические исследования к проекту
            //
            for (int j = 0; j < projInfo.ParamStudioTasks.Count; j++)
            {
                // Parametric-study tasks take their slots from the default project's
                // ParamStudioGraphSettings, not from the task defaults.
                nmParametricTask t = projInfo.ParamStudioTasks[j];
                for (int i = 0; i < t.ParamStudioGraphSettings.Graps.Length; i++)
                {
                    ApplyToGraphSettingsOnly( nmProjInfoCls.Default.Project.ParamStudioGraphSettings.Graps[i],
                        t.ParamStudioGraphSettings.Graps[i]);
                }
            }

            //
            // Команда - диаграммы перестроить - дочерние веременно на синхронизацию графиков- те, что в отдельном окне отображены
            //
            nmProjInfoCls.ActiveProject.RaiseDoMainVerb(this, nmMainVerbs.eDiagramsRecreate2UpdateSync);

        }

        //
        // Вернуться к предустановленным
        //
        private void BackToPreset()
        {

            //
            // Сообщить об ошбке или нет?
            // 
            if (System.Windows.Forms.DialogResult.OK != nmWinControls.nmMessageBox.ShowWarningOkCancel(this, nmMUI.nmMUISupport.dlgConfigDefaultSettings_BackToPreset_Warning_Msg,
                nmMUI.nmMUISupport.dlgConfigDefaultSettings_BackToPreset_Warning_Caption, System.Windows.Forms.MessageBoxDefaultButton.Button2))
                return;



            //
            // Файлы настроек settings  ioso.ini, ioso2.ini
            //
            var sFileNameSample = System.Windows.Forms.Application.LocalUserAppDataPath + "\\ioso.ini";
            var sFileName2Sample = System.Windows.Forms.Application.LocalUserAppDataPath + "\\ioso2.ini";
            //
            // Вернуться к предустановленным
            //
            // ioso.ini
            string szFileSrc = System.IO.Path.Combine(nmGetAdditionalFilePath.GetLocalGUIPresetsFolder(), "ioso.ini");
            // A missing preset file is only logged; the existing user file at the destination is
            // left and is loaded instead.
            if (!System.IO.File.Exists(szFileSrc))
            {
                SharedLog.AddToLogAssert("dlgConfigDefaultSettings.BackToPreset. Отсутствует файл: " + szFileSrc);
            }
            else
            {
                // Overwrite is true, so the user's current settings file is replaced by the preset
                // copy.
                System.IO.File.Copy(szFileSrc, sFileNameSample, true);
            }
            // ioso2.ini
            szFileSrc = System.IO.Path.Combine(nmGetAdditionalFilePath.GetLocalGUIPresetsFolder(), "ioso2.ini");
            if (!System.IO.File.Exists(szFileSrc))
            {
                SharedLog.AddToLogAssert("dlgConfigDefaultSettings.BackToPreset. Отсутствует файл: " + szFileSrc);
            }
            else
            {
                System.IO.File.Copy(szFileSrc, sFileName2Sample, true);
            }

            //
            // Загрузили
            //
            nmProjInfoCls.Default.Load(sFileNameSample, sFileName2Sample);

            //
            // Для визуальной реализации чтобы сохранилось автоматическое
            //
            nmProjInfoCls.Default.Save();

            //
            // Проинитить визуально
            //
            Init();

        }


        
        #region  Кнопки установки цвета таблиц
        //
        // Цвета таблиц На закладке 'Вид' - тыкалка для установки цвета
        //
        private void pbView_GridColor_Click(object sender, EventArgs e)
        {
            // Shared by every grid colour swatch; the sender decides which colours are edited.
            Button btnSender = (Button)sender;

            // Может выбриать цветг фона - задний и передний
            using (dlgForeBackgroundColor dlg = new dlgForeBackgroundColor())
            {
                dlg.ForeColorValue = btnSender.ForeColor;
                // The text-changed swatch edits only the fore colour, because its back colour
                // follows the enabled-cell swatch.
                if (btnSender == pbView_GridColorTextChanged)
                {
                    dlg.BackColorValueVisible = false;
                }
                else
                {
                    dlg.BackColorValue = btnSender.BackColor;
                }
                
                // Colours change only on OK; nmGridConst is not touched until ApplyColorsSetings
                // runs on save or apply-to-project.
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    // Установить цвета
                    btnSender.ForeColor = dlg.ForeColorValue;
                    if(btnSender != pbView_GridColorTextChanged)
                        btnSender.BackColor = dlg.BackColorValue;

                    // Keeps the text-changed swatch's back colour equal to the enabled one,
                    // matching the rule set up in Init.
                    if (btnSender == pbView_GridColorEnabled)
                    {
                        pbView_GridColorTextChanged.BackColor = pbView_GridColorEnabled.BackColor;
                    }

                }
            }
        }
        #endregion

        //
        // Для передачи изменений в основную программу
        //
        private void pbOk_Click(object sender, EventArgs e)
        {
            // Apply writes the pages into nmProjInfoCls.Default; the dialog then closes with OK.
            Apply();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Also called from Init with a null EventArgs; the sender must be a slot button, since it
        /// is cast without a check.
        /// </summary>
        private void nvgBtnViewGraphs_OnPress(object sender, EventArgs e)
        {
            string sCaption;
            if (IsTaskGraphUnion((lornetroNvgButton2)sender))
            {
                sCaption = nmMUISupport.csConfigDefaultSettings_gbView_Tasks_Text_TaskResult;
            }
            else
            {
                sCaption = gbView_Tasks.Text = nmMUISupport.csConfigDefaultSettings_gbView_Tasks_Text_ParamStudies;
            }

            int i = GraphUnionIndexFromButtonName((lornetroNvgButton2)sender);

            // The caption is a format string filled with the one-based slot number, e.g. Task3
            // gives i = 2 and shows 3.
            gbView_Tasks.Text = String.Format(sCaption, i + 1);

        }

        //
        // Применение настроек из диалога графиков / диаграмм
        //
        private void frmBaseGrphPropDlg_Apply(object sender, nmGraph1 gbXYData, nmGraph2 gbHistData, nmGraph3 gbCritData, GraphType gtNewMode, bool applyToAll)
        {
            // Raised by the graph properties dialog; the target slot is taken from the currently
            // pressed button, not from the event arguments.
            iosoGraphUnionStoredSettings graphUnionSettings = IsTaskGraphUnion() ? nmProjInfoCls.Default.Task.GraphSettings :
                                                                                  nmProjInfoCls.Default.Project.ParamStudioGraphSettings;
            int numSelectedGrpu = GraphUnionIndexFromButtonName();
            // The dialog itself is passed on, and ApplyGraphSettings reads the edited graph back
            // from its public fields.
            ApplyGraphSettings(graphUnionSettings.Graps[numSelectedGrpu], (frmBaseGrphPropDlg)sender, gtNewMode);
        }

        //
        // Вызвать диалог для установки графиков / диаграмм
        //
        private void pbView_GraphTypePlot_Click(object sender, EventArgs e)
        {
            // Chooses the graph type and the stored graph object from which button was clicked.
            GraphType gt;
            nmGraphBase gb;

            var isTaskGraphUnion = IsTaskGraphUnion();
            var numSelectedGrpu = GraphUnionIndexFromButtonName();
 
            nmGraphSettings graphSettings = isTaskGraphUnion ? nmProjInfoCls.Default.Task.GraphSettings.Graps[numSelectedGrpu] : 
                                                               nmProjInfoCls.Default.Project.ParamStudioGraphSettings.Graps[numSelectedGrpu];

            if (sender == pbView_GraphTypePlot)
            {
                gt = nmProjInfo.GraphType.eXYData;
                gb = graphSettings.Graph1;
                // Принудительно - Тип данных графика - по порядку
                gb.DataSetType = nmGraphDataSetType.eByOrder;
            }
            else if (sender == pbView_GraphTypeHistogram)
            {
                gt = nmProjInfo.GraphType.eHistData;
                gb = graphSettings.Graph2;
            }
            else if (sender == pbView_GraphTypeCriteria)
            {
                gt = nmProjInfo.GraphType.eCritData;
                gb = graphSettings.GraphCriteriaZoom;
            }
            else
            {
                SharedLog.AddToLogAssert("dlgConfigDefaultSettings.pbView_GraphTypePlot_Click - сюда попадать не должно! Это страшная, ужасная ошибка. Проверять код.");
                return;
            }

            //
            // Сюда попали, когда были нажаты...
            //
            using (frmBaseGrphPropDlg dlg = new frmBaseGrphPropDlg())
            {
                // Limits the graph dialog to default-project settings.
                dlg.SettingType = frmBaseGrphPropDlg.ProjectSettingType.eOnlyDefaultProjectSettings;
                // Settings applied through this event while the dialog is open are stored at once,
                // so a later cancel does not undo them.
                dlg.ApplyGraphProp += new nmEventHandlerApplyGraphProp(frmBaseGrphPropDlg_Apply);
                dlg.SetGraphData(gb, gt, numSelectedGrpu, isTaskGraphUnion);
                if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this))
                    return;
                // On OK the final dialog state is written to the same slot again.
                ApplyGraphSettings(graphSettings, dlg, gt);
            }
        }

        /// <summary>
        /// One handler for every navigation button; it shows the panel of the first pressed button
        /// in the order General, Decor, Additional, Snapshot, Storage.
        /// </summary>
        private void nvgBtns_OnPress(object sender, EventArgs e)
        {
            // Apply-to-project is offered only on the Decor page and only while an active project
            // exists.
            pbApplyToProject.Visible = nvgBtnDecor.Pressed;
            pbApplyToProject.Enabled = nmProjInfoCls.ActiveProject != null;

            if (nvgBtnGeneral.Pressed)
            {
                pnlGeneral.Visible = true;
                pnlStorage.Visible = pnlSnapshot.Visible = pnlDecor.Visible = pnlAdditional.Visible = false;
            }
            else if (nvgBtnDecor.Pressed)
            {
                pnlDecor.Visible = true;
                pnlStorage.Visible = pnlSnapshot.Visible = pnlGeneral.Visible = pnlAdditional.Visible = false;
            }
            else if (nvgBtnAdditional.Pressed)
            {
                pnlAdditional.Visible = true;
                pnlStorage.Visible = pnlSnapshot.Visible = pnlDecor.Visible = pnlGeneral.Visible = false;
            }
            else if (nvgBtnSnapshot.Pressed)
            {
                pnlSnapshot.Visible = true;
                pnlStorage.Visible = pnlAdditional.Visible = pnlDecor.Visible = pnlGeneral.Visible = false;
            }
            else if (nvgBtnStorage.Pressed)
            {
                pnlStorage.Visible = true;
                pnlSnapshot.Visible = pnlAdditional.Visible = pnlDecor.Visible = pnlGeneral.Visible = false;
            }
        }

        /// <summary>
        /// Unknown-error options only matter when listed errors are diagnosed, so the group is
        /// enabled just in ShowList mode.
        /// </summary>
        private void rbsErrors_CheckedChanged(object sender, EventArgs e)
        {
            // The comparison avoids setting Enabled when it already matches.
            if (gbErrors_Unknown.Enabled != rbErrors_ShowList.Checked)
                gbErrors_Unknown.Enabled = rbErrors_ShowList.Checked;
        }
        //
        // расограть изменения в зависимости от того, что стоит в :'Применить ко всем'
        //
        private void ApplyToAllDefaultGraphs()
        {
            bool b = chbxView_Graphs_ApplyToAll.Checked;
            if (b)
            {
                // Refusing reverts the checkbox; the resulting CheckedChanged is ignored through
                // the guard flag in the calling handler.
                if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(nmMUISupport.dlgConfigDefaultSettings_ApplyToAllDefaultGraphs_Question,
                    MessageBoxDefaultButton.Button1))
                {
                    // Если не хотим делать с другими таскми
                    chbxView_Graphs_ApplyToAll.Checked = !chbxView_Graphs_ApplyToAll.Checked;
                    return;
                }
            }

            // 
            // Кнопки выбора диаграмм
            // 
            lornetroNvgButton2 b01 = nvgBtnViewGraph_Param1;
            lornetroNvgButton2 b02 = nvgBtnViewGraph_Param2;
            lornetroNvgButton2 b03 = nvgBtnViewGraph_Param3;
            lornetroNvgButton2 b04 = nvgBtnViewGraph_Param4;
            lornetroNvgButton2 b05 = nvgBtnViewGraph_Param5;
            lornetroNvgButton2 b06 = nvgBtnViewGraph_Param6;
            //
            lornetroNvgButton2 b11 = nvgBtnViewGraph_Task1;
            lornetroNvgButton2 b12 = nvgBtnViewGraph_Task2;
            lornetroNvgButton2 b13 = nvgBtnViewGraph_Task3;
            lornetroNvgButton2 b14 = nvgBtnViewGraph_Task4;
            lornetroNvgButton2 b15 = nvgBtnViewGraph_Task5;
            lornetroNvgButton2 b16 = nvgBtnViewGraph_Task6;

            // 
            // Выбор диаграммы доступен, только если настройки не применяются ко всем
            // 
            b06.Enabled = b05.Enabled = b04.Enabled = b03.Enabled = b02.Enabled = b01.Enabled =
                b16.Enabled = b15.Enabled = b14.Enabled = b13.Enabled = b12.Enabled = b11.Enabled = !b;

            // 
            // Применить текущее
            // 
            if (!b) 
                return;

            // Copies the current slot to the others right away, not only at the next edit.
            SelectedGraphSettingsApplyToAll();
        }

        /// <summary>
        /// Re-entrancy guard: the checkbox is changed from inside its own handler, and this flag
        /// stops that nested event from running the logic again.
        /// </summary>
        bool chbxView_Graphs_ApplyToAll_CheckedChanged_Proceeded = false;
        private void chbxView_Graphs_ApplyToAll_CheckedChanged(object sender, EventArgs e)
        {
            // Для параллельных вызовов
            if (chbxView_Graphs_ApplyToAll_CheckedChanged_Proceeded)
                return;
            chbxView_Graphs_ApplyToAll_CheckedChanged_Proceeded = true;

            try
            {
                // Exceptions are logged so the flag below is still reset afterwards.
                ApplyToAllDefaultGraphs();
            }
            catch (Exception exc)
            {
                SharedLog.AddToLog("dlgConfigDefaultSettings.chbxView_Graphs_ApplyToAll_CheckedChanged", exc, true);

            }

            chbxView_Graphs_ApplyToAll_CheckedChanged_Proceeded = false;
        }


        /// <summary>
        /// Opens a folder picker at the current text; any result other than Cancel replaces the
        /// text with the chosen folder.
        /// </summary>
        private void pbSetLocalPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = tbLocalPath.Text;
            dlg.Description = nmMUI.nmMUISupport.dlgConfigDefaultSettings_SetLocalPath_Description;
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }

            tbLocalPath.Text = dlg.SelectedPath;
        }

        /// <summary>
        /// Same pattern as the local path picker, for the public storage path.
        /// </summary>
        private void pbSetPublicPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = tbPublicPath.Text;
            dlg.Description = nmMUI.nmMUISupport.dlgConfigDefaultSettings_SetPublicPath_Description;
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }

            tbPublicPath.Text = dlg.SelectedPath;
        }

        /// <summary>
        /// The warning prompt, the copying and the redraw all run inside ApplyToProject; exceptions
        /// are logged, not shown as crashes.
        /// </summary>
        private void pbApplyToProject_Click(object sender, EventArgs e)
        {
            try
            {
                ApplyToProject();
            }
            catch (Exception exc)
            {
                SharedLog.AddToLog("dlgConfigDefaultSettings.pbApplyToProject_Click", exc, true);
            }

        }
        #region Хранилище

        /// <summary>
        /// Raised by the snapshot control whenever its controls change; OK stays enabled only while
        /// its settings pass CheckSettings.
        /// </summary>
        private void nmSnapshotCtl_AfterChangedUIControlsState(object sender) 
        {
            try
            {
                // If CheckSettings throws, the exception is logged and pbOk keeps its previous
                // state.
                pbOk.Enabled = this.nmSnapshotCtl.CheckSettings();
            }
            catch (Exception exc)
            {
                SharedLog.AddToLog("dlgConfigDefaultSettings.nmSnapshotCtl_AfterChangedUIControlsState", exc, true);
            }
        }

 
        /// <summary>
        /// File copy or load errors raised by BackToPreset are logged here.
        /// </summary>
        private void pbBackToPreset_Click(object sender, EventArgs e)
        {
            try
            {
                BackToPreset();
            }
            catch (Exception exc)
            {
                SharedLog.AddToLog("dlgConfigDefaultSettings.pbBackToPreset_Click", exc, true);
            }

        }
        #endregion

        #region Sharedm Приватные
        
        /// <summary>
        /// Writes the swatch colours into the static nmGridConst values read by the grids; used
        /// both on save and on apply-to-project.
        /// </summary>
        private void ApplyColorsSetings()
        {
            // Цвета таблиц

            // colordata
            nmGridConst.BackColorDisabled = pbView_GridColorDisabled.BackColor;
            nmGridConst.BackColorEnabled = pbView_GridColorEnabled.BackColor;
            nmGridConst.BackColorValueNull = pbView_GridColorNull.BackColor;
            nmGridConst.BackColorValueAbnormal = pbView_GridColorAbnormal.BackColor;
            nmGridConst.BackColorValuePareto = pbView_GridColorPareto.BackColor;
            // The not-in-filter swatch stores only its back colour, and the text-changed swatch
            // only its fore colour.
            nmGridConst.BackColorNotIncludedInFilter = pbView_GridColorNotInFilter.BackColor;
            //
            nmGridConst.ForeColorDisabled = pbView_GridColorDisabled.ForeColor;
            nmGridConst.ForeColorEnabled = pbView_GridColorEnabled.ForeColor;
            nmGridConst.ForeColorValueNull = pbView_GridColorNull.ForeColor;
            nmGridConst.ForeColorValueAbnormal = pbView_GridColorAbnormal.ForeColor;
            nmGridConst.ForeColorValuePareto = pbView_GridColorPareto.ForeColor;
            nmGridConst.ForeColorValueTextChanged = pbView_GridColorTextChanged.ForeColor;
        }

        /// <summary>
        /// Saves the start-up presentation, the grid colours and the interface language.
        /// </summary>
        private void SavePage_View()
        {
            //Условный порядок выбора типов отображения из конфигуариционного файла - таблица/графики/таблица+графики
            nmProjInfo.RestCurVisPresentation curVisPres = nmProjInfo.RestCurVisPresentation.eTableGraph;
            var ind = cmbView_DataType.SelectedIndex;
            switch (ind)
            {
                case 0:
                    curVisPres = RestCurVisPresentation.eTable;
                    break;
                case 1:
                    curVisPres = RestCurVisPresentation.eGraph;
                    break;
                case 2:
                    curVisPres = RestCurVisPresentation.eTableGraph;
                    break;
            }
            // The same presentation is stored for parametric studies and for tasks, though Init
            // reads back only the task value.
            nmProjInfoCls.Default.Project.ParamStudioCurrentPresentation = curVisPres;
            nmProjInfoCls.Default.Task.CurrentPresentation = curVisPres;

            //
            // Текущие настройки цветов - в конфигурацию и в визуальные
            //
            ApplyColorsSetings();
            

            // Сохраняем информацию о языке
            try
            {
                var lang = (string)cmbView_Lang.SelectedItem;
                string sz = nmLangHelper.GetCurrentLangFromRegistry();
                // The registry is written only when the chosen language differs, and the user is
                // then warned, since the message implies the change takes effect later.
                if (lang != sz)
                {
                    // CreateSubKey opens the key under HKEY_CURRENT_USER or creates it; any
                    // failure here is swallowed by the empty catch.
                    Registry.CurrentUser.CreateSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName).SetValue(nmRegMUIConst.nmMUIConst.cs_sCurrentLanguage, lang);
                    nmMessageBox.ShowWarning(this, nmMUISupport.cs_soldelin_frmMain_LangItemClick_Message);
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Copies the auto-save flag, delay and count back into the default project.
        /// </summary>
        private void SavePage_Save()
        {
            //
            // Автоматическоое сохранение
            //
            nmProjInfoCls.Default.Project.bAutoSave = ctlView_AutoSaveCtl.AutoSave;
            nmProjInfoCls.Default.Project.AutoSaveDelay = ctlView_AutoSaveCtl.Delay;
            nmProjInfoCls.Default.Project.iAutoSaveEveryNum = ctlView_AutoSaveCtl.EveryNum;
        }

        /// <summary>
        /// Copies every snapshot property loaded in Init back into the default project, in the same
        /// order.
        /// </summary>
        private void SavePage_Snapshot()
        {
            //            
            // Хранилище
            //  
            nmProjInfoCls.Default.Project.bSaveSnapshot2Disk        = this.nmSnapshotCtl.SaveSnapshot2Disk;
            nmProjInfoCls.Default.Project.bSendSnapshot2Email       = this.nmSnapshotCtl.SendSnapshot2Email;
            nmProjInfoCls.Default.Project.iCreateSnapshotEveryMin   = this.nmSnapshotCtl.CreateSnapshotEveryMin;
            nmProjInfoCls.Default.Project.sSnapshotSaveFolder       = this.nmSnapshotCtl.SnapshotSaveFolder;
            nmProjInfoCls.Default.Project.sSnapshotSendToEmail      = this.nmSnapshotCtl.SnapshotSendToEmail;
            nmProjInfoCls.Default.Project.sSnapshotSendFromEmail    = this.nmSnapshotCtl.SnapshotSendFromEmail;
            nmProjInfoCls.Default.Project.sSnapshotSendFromEmailPassword =this.nmSnapshotCtl.SnapshotSendFromEmailPassword;
            nmProjInfoCls.Default.Project.sSnapshotSMTPServer       = this.nmSnapshotCtl.SnapshotSMTPServer;
            nmProjInfoCls.Default.Project.iSnapshotSMTPServerPort   = this.nmSnapshotCtl.SnapshotSMTPServerPort;
            nmProjInfoCls.Default.Project.bSnapshotEMailUseSSL      = this.nmSnapshotCtl.UseSSL;
            nmProjInfoCls.Default.Project.SnapshotType              = this.nmSnapshotCtl.SnapshotType;
            nmProjInfoCls.Default.Project.bUseExternalXSLTransormForSnapshotXMLData = this.nmSnapshotCtl.UseExternalXSLTransormForSnapshotXMLData;
            nmProjInfoCls.Default.Project.sExternalXSLFileName      = this.nmSnapshotCtl.ExternalXSLFileName;
        }

        /// <summary>
        /// Each group keeps its stored value if none of its radios is checked.
        /// </summary>
        private void SavePage_Errors()
        {
            //
            // Ошибки в расчетах
            // 
            if (rbErrors_ShowAll.Checked)
            {
                nmProjInfoCls.Default.Project.CrashInfoSettings.ShowType = nmCrashInfoShowType.eShowAll;
            }
            else if (rbErrors_HideAll.Checked)
            {
                nmProjInfoCls.Default.Project.CrashInfoSettings.ShowType = nmCrashInfoShowType.eHideAll;
            }
            else if (rbErrors_ShowList.Checked)
            {
                nmProjInfoCls.Default.Project.CrashInfoSettings.ShowType = nmCrashInfoShowType.eShowListed;
            }
            
            if (rbErrors_UnknownHide.Checked)
            {
                nmProjInfoCls.Default.Project.CrashInfoSettings.UnknownShowType = nmCrashInfoUnknownShowType.eHideAll;
            }
            else if (rbErrors_UnknownShow.Checked)
            {
                nmProjInfoCls.Default.Project.CrashInfoSettings.UnknownShowType = nmCrashInfoUnknownShowType.eShowAll;
            }


        }

        /// <summary>
        /// Returns false without saving anything when the external-viewer control reports it is not
        /// ready; the caller stops on that result.
        /// </summary>
        private bool SavePage_Additional()
        {
            if (!ctlAdditional_ExternalViewerSettings.IsReady)
            {
                nmMessageBox.ShowWarning(nmMUI.nmMUISupport.csExternalViewerSettings_NotIsReady_Msg);
                return false;
            }

            // Запомнить
            var projInfo = nmProjInfoCls.Default.Project;

            // Viewer settings are replaced as a whole with what the control returns.
            projInfo.ResultViewers = ctlAdditional_ExternalViewerSettings.GetResultViewers();

            projInfo._bUseCalcPostProcessing = ctlAdditional_CalcPostProcessing.UseCalcPostProcessing;
            projInfo._sCalcPostProcessingExeName = ctlAdditional_CalcPostProcessing.CalcPostProcessingExeName;
            projInfo._sCalcPostProcessingParamString = ctlAdditional_CalcPostProcessing.CalcPostProcessingParamString;

            return true;
        }

        /// <summary>
        /// Saves the pages in a fixed order; if the Additional page is not ready, the snapshot and
        /// storage settings are skipped while the earlier pages are already stored.
        /// </summary>
        private void Apply()
        {
            SavePage_View();
            SavePage_Save();
            SavePage_Errors();
            if(!SavePage_Additional())
              return;
            SavePage_Snapshot();
            nmProjInfoCls.Default.Project.StoragePrivatePath = tbLocalPath.Text;
            nmProjInfoCls.Default.Project.StoragePublicPath = tbPublicPath.Text;

        }

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Код, созданный конструктором Windows Form

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.rbErrors_ShowList = new System.Windows.Forms.RadioButton();
            this.rbErrors_HideAll = new System.Windows.Forms.RadioButton();
            this.rbErrors_ShowAll = new System.Windows.Forms.RadioButton();
            this.gbErrors_Unknown = new System.Windows.Forms.GroupBox();
            this.rbErrors_UnknownHide = new System.Windows.Forms.RadioButton();
            this.rbErrors_UnknownShow = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pbApplyToProject = new System.Windows.Forms.Button();
            this.pbBackToPreset = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlDetail = new System.Windows.Forms.Panel();
            this.pnlDecor = new System.Windows.Forms.Panel();
            this.pbView_GridColorNotInFilter = new System.Windows.Forms.Button();
            this.lblnDecor_Grids = new System.Windows.Forms.Label();
            this.lblnDecor_Graphs = new System.Windows.Forms.Label();
            this.lblnDecor_Data = new System.Windows.Forms.Label();
            this.cmbView_DataType = new System.Windows.Forms.ComboBox();
            this.lblDecor_DataView_Initial = new System.Windows.Forms.Label();
            this.pbView_GridColorTextChanged = new System.Windows.Forms.Button();
            this.pbView_GridColorPareto = new System.Windows.Forms.Button();
            this.pbView_GridColorAbnormal = new System.Windows.Forms.Button();
            this.pbView_GridColorNull = new System.Windows.Forms.Button();
            this.pbView_GridColorDisabled = new System.Windows.Forms.Button();
            this.pbView_GridColorEnabled = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlDecor_Diagrams_Indexes = new System.Windows.Forms.Panel();
            this.nvgBtnViewGraph_Task1 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Param4 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Param1 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Param5 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Param2 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Task3 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Task4 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Param3 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Task2 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Task5 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Task6 = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnViewGraph_Param6 = new nmWinControls.lornetroNvgButton2();
            this.chbxView_Graphs_ApplyToAll = new System.Windows.Forms.CheckBox();
            this.gbView_Tasks = new System.Windows.Forms.Label();
            this.pbView_GraphTypeCriteria = new System.Windows.Forms.Button();
            this.pbView_GraphTypePlot = new System.Windows.Forms.Button();
            this.pbView_GraphTypeHistogram = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.lblGeneral_Interface = new System.Windows.Forms.Label();
            this.lblnGeneral_ErrorDiagnostics = new System.Windows.Forms.Label();
            this.lblnGeneral_Filter = new System.Windows.Forms.Label();
            this.lblnGeneral_Save = new System.Windows.Forms.Label();
            this.lblGeneral_Language = new System.Windows.Forms.Label();
            this.cmbView_Lang = new System.Windows.Forms.ComboBox();
            this.chbxView_UseFilter = new System.Windows.Forms.CheckBox();
            this.ctlView_AutoSaveCtl = new nmMain.nmAutoSaveCtl();
            this.pnlGeneral_ErrorDiagnostics = new System.Windows.Forms.Panel();
            this.pnlSnapshot = new System.Windows.Forms.Panel();
            this.nmSnapshotCtl = new nmMain.nmSnapshotCtl();
            this.pnlAdditional = new System.Windows.Forms.Panel();
            this.tabAdditional = new System.Windows.Forms.TabControl();
            this.tpAdditionalViewer = new System.Windows.Forms.TabPage();
            this.ctlAdditional_ExternalViewerSettings = new nmMain.nmModelSafeFileRegAppCtl();
            this.tpAdditionalHandler = new System.Windows.Forms.TabPage();
            this.ctlAdditional_CalcPostProcessing = new nmMain.nmCalcPostProcessingCtl();
            this.lblAdditionalCaption = new System.Windows.Forms.Label();
            this.pnlStorage = new System.Windows.Forms.Panel();
            this.pbSetPublicPath = new System.Windows.Forms.Button();
            this.tbPublicPath = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.pbSetLocalPath = new System.Windows.Forms.Button();
            this.tbLocalPath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.splitterMain = new System.Windows.Forms.Splitter();
            this.pnlNavigation = new System.Windows.Forms.Panel();
            this.nvgBtnStorage = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnSnapshot = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnAdditional = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnDecor = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnGeneral = new nmWinControls.lornetroNvgButton2();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.gbErrors_Unknown.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlDetail.SuspendLayout();
            this.pnlDecor.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlDecor_Diagrams_Indexes.SuspendLayout();
            this.pnlGeneral.SuspendLayout();
            this.pnlGeneral_ErrorDiagnostics.SuspendLayout();
            this.pnlSnapshot.SuspendLayout();
            this.pnlAdditional.SuspendLayout();
            this.tabAdditional.SuspendLayout();
            this.tpAdditionalViewer.SuspendLayout();
            this.tpAdditionalHandler.SuspendLayout();
            this.pnlStorage.SuspendLayout();
            this.pnlNavigation.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(875, 13);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(123, 31);
            this.pbCancel.TabIndex = 15;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.Location = new System.Drawing.Point(746, 13);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(123, 31);
            this.pbOk.TabIndex = 14;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            //
            // rbErrors_ShowList
            //
            this.rbErrors_ShowList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.helpProvider.SetHelpKeyword(this.rbErrors_ShowList, "Run_process/Crash_inform.htm");
            this.helpProvider.SetHelpNavigator(this.rbErrors_ShowList, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbErrors_ShowList, "Выдавать сообщения только о выбранных ошибках. Для выбора требуемых ошибок устан" +
                    "овите перед ними флажки в списке диагностируемых ошибок.");
            this.rbErrors_ShowList.Location = new System.Drawing.Point(3, 53);
            this.rbErrors_ShowList.Name = "rbErrors_ShowList";
            this.helpProvider.SetShowHelp(this.rbErrors_ShowList, true);
            this.rbErrors_ShowList.Size = new System.Drawing.Size(666, 44);
            this.rbErrors_ShowList.TabIndex = 5;
            this.rbErrors_ShowList.Text = "Диагностировать только ошибки, отмеченные в Списке диагностируемых";
            this.rbErrors_ShowList.CheckedChanged += new System.EventHandler(this.rbsErrors_CheckedChanged);
            //
            // rbErrors_HideAll
            //
            this.rbErrors_HideAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.helpProvider.SetHelpKeyword(this.rbErrors_HideAll, "Run_process/Crash_inform.htm");
            this.helpProvider.SetHelpNavigator(this.rbErrors_HideAll, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbErrors_HideAll, "Не выдавать сообщения об ошибках, возникающих при расчете. ");
            this.rbErrors_HideAll.Location = new System.Drawing.Point(3, 35);
            this.rbErrors_HideAll.Name = "rbErrors_HideAll";
            this.helpProvider.SetShowHelp(this.rbErrors_HideAll, true);
            this.rbErrors_HideAll.Size = new System.Drawing.Size(525, 24);
            this.rbErrors_HideAll.TabIndex = 4;
            this.rbErrors_HideAll.Text = "Не диагностировать";
            this.rbErrors_HideAll.CheckedChanged += new System.EventHandler(this.rbsErrors_CheckedChanged);
            //
            // rbErrors_ShowAll
            //
            this.rbErrors_ShowAll.Checked = true;
            this.rbErrors_ShowAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.helpProvider.SetHelpKeyword(this.rbErrors_ShowAll, "Run_process/Crash_inform.htm");
            this.helpProvider.SetHelpNavigator(this.rbErrors_ShowAll, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbErrors_ShowAll, "Выдавать сообщения обо всех ошибках возникающих при расчете.");
            this.rbErrors_ShowAll.Location = new System.Drawing.Point(3, 10);
            this.rbErrors_ShowAll.Name = "rbErrors_ShowAll";
            this.helpProvider.SetShowHelp(this.rbErrors_ShowAll, true);
            this.rbErrors_ShowAll.Size = new System.Drawing.Size(538, 24);
            this.rbErrors_ShowAll.TabIndex = 3;
            this.rbErrors_ShowAll.TabStop = true;
            this.rbErrors_ShowAll.Text = "Диагностировать все";
            this.rbErrors_ShowAll.CheckedChanged += new System.EventHandler(this.rbsErrors_CheckedChanged);
            //
            // gbErrors_Unknown
            //
            this.gbErrors_Unknown.Controls.Add(this.rbErrors_UnknownHide);
            this.gbErrors_Unknown.Controls.Add(this.rbErrors_UnknownShow);
            this.gbErrors_Unknown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.gbErrors_Unknown.Location = new System.Drawing.Point(19, 101);
            this.gbErrors_Unknown.Name = "gbErrors_Unknown";
            this.helpProvider.SetShowHelp(this.gbErrors_Unknown, false);
            this.gbErrors_Unknown.Size = new System.Drawing.Size(408, 80);
            this.gbErrors_Unknown.TabIndex = 10;
            this.gbErrors_Unknown.TabStop = false;
            this.gbErrors_Unknown.Text = "Диагностика ошибок, не вошедших в Список:";
            //
            // rbErrors_UnknownHide
            //
            this.helpProvider.SetHelpKeyword(this.rbErrors_UnknownHide, "Run_process/Crash_inform.htm");
            this.helpProvider.SetHelpNavigator(this.rbErrors_UnknownHide, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbErrors_UnknownHide, "Не выдавать сообщения об ошибках, не попавших в список.");
            this.rbErrors_UnknownHide.Location = new System.Drawing.Point(8, 49);
            this.rbErrors_UnknownHide.Name = "rbErrors_UnknownHide";
            this.helpProvider.SetShowHelp(this.rbErrors_UnknownHide, true);
            this.rbErrors_UnknownHide.Size = new System.Drawing.Size(366, 24);
            this.rbErrors_UnknownHide.TabIndex = 10;
            this.rbErrors_UnknownHide.Text = "Не диагностировать";
            // 
            // rbErrors_UnknownShow
            // 
            this.rbErrors_UnknownShow.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbErrors_UnknownShow, "Run_process/Crash_inform.htm");
            this.helpProvider.SetHelpNavigator(this.rbErrors_UnknownShow, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.rbErrors_UnknownShow, "Выдавать сообщения об ошибках, не попавших в список.");
            this.rbErrors_UnknownShow.Location = new System.Drawing.Point(8, 18);
            this.rbErrors_UnknownShow.Name = "rbErrors_UnknownShow";
            this.helpProvider.SetShowHelp(this.rbErrors_UnknownShow, true);
            this.rbErrors_UnknownShow.Size = new System.Drawing.Size(366, 25);
            this.rbErrors_UnknownShow.TabIndex = 9;
            this.rbErrors_UnknownShow.TabStop = true;
            this.rbErrors_UnknownShow.Text = "Диагностировать";
            //
            // pbApplyToProject
            //
            this.pbApplyToProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbApplyToProject.Enabled = false;
            this.pbApplyToProject.Location = new System.Drawing.Point(547, 13);
            this.pbApplyToProject.Name = "pbApplyToProject";
            this.pbApplyToProject.Size = new System.Drawing.Size(193, 31);
            this.pbApplyToProject.TabIndex = 16;
            this.pbApplyToProject.Text = "Применить к проекту";
            this.toolTip.SetToolTip(this.pbApplyToProject, "Применить настройки отображения данных к текущему проекту.");
            this.pbApplyToProject.Visible = false;
            this.pbApplyToProject.Click += new System.EventHandler(this.pbApplyToProject_Click);
            //
            // pbBackToPreset
            //
            this.pbBackToPreset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbBackToPreset.Location = new System.Drawing.Point(8, 13);
            this.pbBackToPreset.Name = "pbReturnToPresets";
            this.pbBackToPreset.Size = new System.Drawing.Size(249, 31);
            this.pbBackToPreset.TabIndex = 17;
            this.pbBackToPreset.Text = "Вернуться к предустановленным";
            this.toolTip.SetToolTip(this.pbBackToPreset, "Вернуться к исходным настройкам по умолчанию.\r\nЭто \"заводские настройки\", которые" +
                    " были установлены с IOSO.");
            this.pbBackToPreset.Click += new System.EventHandler(this.pbBackToPreset_Click);
            //
            // pnlButtons
            //
            this.pnlButtons.BackColor = System.Drawing.SystemColors.Control;
            this.pnlButtons.Controls.Add(this.pbBackToPreset);
            this.pnlButtons.Controls.Add(this.pbApplyToProject);
            this.pnlButtons.Controls.Add(this.pbOk);
            this.pnlButtons.Controls.Add(this.pbCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 648);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(1005, 54);
            this.pnlButtons.TabIndex = 17;
            //
            // pnlDetail
            //
            this.pnlDetail.AutoSize = true;
            this.pnlDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDetail.Controls.Add(this.pnlDecor);
            this.pnlDetail.Controls.Add(this.pnlGeneral);
            this.pnlDetail.Controls.Add(this.pnlSnapshot);
            this.pnlDetail.Controls.Add(this.pnlAdditional);
            this.pnlDetail.Controls.Add(this.pnlStorage);
            this.pnlDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetail.Location = new System.Drawing.Point(190, 0);
            this.pnlDetail.Name = "pnlDetail";
            this.pnlDetail.Size = new System.Drawing.Size(801, 654);
            this.pnlDetail.TabIndex = 18;
            //
            // pnlDecor
            //
            this.pnlDecor.AutoScroll = true;
            this.pnlDecor.Controls.Add(this.pbView_GridColorNotInFilter);
            this.pnlDecor.Controls.Add(this.lblnDecor_Grids);
            this.pnlDecor.Controls.Add(this.lblnDecor_Graphs);
            this.pnlDecor.Controls.Add(this.lblnDecor_Data);
            this.pnlDecor.Controls.Add(this.cmbView_DataType);
            this.pnlDecor.Controls.Add(this.lblDecor_DataView_Initial);
            this.pnlDecor.Controls.Add(this.pbView_GridColorTextChanged);
            this.pnlDecor.Controls.Add(this.pbView_GridColorPareto);
            this.pnlDecor.Controls.Add(this.pbView_GridColorAbnormal);
            this.pnlDecor.Controls.Add(this.pbView_GridColorNull);
            this.pnlDecor.Controls.Add(this.pbView_GridColorDisabled);
            this.pnlDecor.Controls.Add(this.pbView_GridColorEnabled);
            this.pnlDecor.Controls.Add(this.panel1);
            this.pnlDecor.Location = new System.Drawing.Point(479, 2);
            this.pnlDecor.Name = "pnlDecor";
            this.pnlDecor.Size = new System.Drawing.Size(656, 662);
            this.pnlDecor.TabIndex = 1;
            //
            // pbView_GridColorNotInFilter
            //
            this.pbView_GridColorNotInFilter.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorNotInFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorNotInFilter.Location = new System.Drawing.Point(27, 567);
            this.pbView_GridColorNotInFilter.Name = "pbView_GridColorNotInFilter";
            this.pbView_GridColorNotInFilter.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorNotInFilter.TabIndex = 56;
            this.pbView_GridColorNotInFilter.Text = "Не попавшие в фильтр";
            this.pbView_GridColorNotInFilter.UseVisualStyleBackColor = false;
            this.pbView_GridColorNotInFilter.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // lblnDecor_Grids
            //
            this.lblnDecor_Grids.AutoSize = true;
            this.lblnDecor_Grids.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblnDecor_Grids.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblnDecor_Grids.Location = new System.Drawing.Point(11, 350);
            this.lblnDecor_Grids.Name = "lblnDecor_Grids";
            this.lblnDecor_Grids.Size = new System.Drawing.Size(94, 25);
            this.lblnDecor_Grids.TabIndex = 55;
            this.lblnDecor_Grids.Text = "Таблицы";
            //
            // lblnDecor_Graphs
            //
            this.lblnDecor_Graphs.AutoSize = true;
            this.lblnDecor_Graphs.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblnDecor_Graphs.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblnDecor_Graphs.Location = new System.Drawing.Point(11, 80);
            this.lblnDecor_Graphs.Name = "lblnDecor_Graphs";
            this.lblnDecor_Graphs.Size = new System.Drawing.Size(127, 25);
            this.lblnDecor_Graphs.TabIndex = 54;
            this.lblnDecor_Graphs.Text = "Диаграммы";
            //
            // lblnDecor_Data
            //
            this.lblnDecor_Data.AutoSize = true;
            this.lblnDecor_Data.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblnDecor_Data.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblnDecor_Data.Location = new System.Drawing.Point(11, 17);
            this.lblnDecor_Data.Name = "lblnDecor_Data";
            this.lblnDecor_Data.Size = new System.Drawing.Size(216, 25);
            this.lblnDecor_Data.TabIndex = 53;
            this.lblnDecor_Data.Text = "Отображение данных";
            //
            // cmbView_DataType
            //
            this.cmbView_DataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbView_DataType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.cmbView_DataType.FormattingEnabled = true;
            this.cmbView_DataType.Items.AddRange(new object[] {
                    "Таблица",
                    "Диаграмма",
                    "Таблица+Диаграмма"});
            this.cmbView_DataType.Location = new System.Drawing.Point(170, 50);
            this.cmbView_DataType.Name = "cmbView_DataType";
            this.cmbView_DataType.Size = new System.Drawing.Size(204, 25);
            this.cmbView_DataType.TabIndex = 0;
            //
            // lblDecor_DataView_Initial
            //
            this.lblDecor_DataView_Initial.AutoSize = true;
            this.lblDecor_DataView_Initial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblDecor_DataView_Initial.Location = new System.Drawing.Point(19, 53);
            this.lblDecor_DataView_Initial.Name = "lblDecor_DataView_Initial";
            this.lblDecor_DataView_Initial.Size = new System.Drawing.Size(114, 17);
            this.lblDecor_DataView_Initial.TabIndex = 1;
            this.lblDecor_DataView_Initial.Text = "Начальный вид:";
            //
            // pbView_GridColorTextChanged
            //
            this.pbView_GridColorTextChanged.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorTextChanged.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorTextChanged.Location = new System.Drawing.Point(26, 476);
            this.pbView_GridColorTextChanged.Name = "pbView_GridColorTextChanged";
            this.pbView_GridColorTextChanged.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorTextChanged.TabIndex = 40;
            this.pbView_GridColorTextChanged.Text = "Значение изменено пользователем";
            this.pbView_GridColorTextChanged.UseVisualStyleBackColor = false;
            this.pbView_GridColorTextChanged.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // pbView_GridColorPareto
            //
            this.pbView_GridColorPareto.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorPareto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorPareto.Location = new System.Drawing.Point(26, 506);
            this.pbView_GridColorPareto.Name = "pbView_GridColorPareto";
            this.pbView_GridColorPareto.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorPareto.TabIndex = 39;
            this.pbView_GridColorPareto.Text = "Точка принадлежит множеству Парето";
            this.pbView_GridColorPareto.UseVisualStyleBackColor = false;
            this.pbView_GridColorPareto.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // pbView_GridColorAbnormal
            //
            this.pbView_GridColorAbnormal.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorAbnormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorAbnormal.Location = new System.Drawing.Point(26, 536);
            this.pbView_GridColorAbnormal.Name = "pbView_GridColorAbnormal";
            this.pbView_GridColorAbnormal.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorAbnormal.TabIndex = 38;
            this.pbView_GridColorAbnormal.Text = "Невычисляемое значение";
            this.pbView_GridColorAbnormal.UseVisualStyleBackColor = false;
            this.pbView_GridColorAbnormal.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // pbView_GridColorNull
            //
            this.pbView_GridColorNull.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorNull.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorNull.Location = new System.Drawing.Point(26, 446);
            this.pbView_GridColorNull.Name = "pbView_GridColorNull";
            this.pbView_GridColorNull.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorNull.TabIndex = 37;
            this.pbView_GridColorNull.Text = "Значение отсутствует";
            this.pbView_GridColorNull.UseVisualStyleBackColor = false;
            this.pbView_GridColorNull.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // pbView_GridColorDisabled
            //
            this.pbView_GridColorDisabled.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorDisabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorDisabled.Location = new System.Drawing.Point(26, 416);
            this.pbView_GridColorDisabled.Name = "pbView_GridColorDisabled";
            this.pbView_GridColorDisabled.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorDisabled.TabIndex = 36;
            this.pbView_GridColorDisabled.Text = "Неактивное поле";
            this.pbView_GridColorDisabled.UseVisualStyleBackColor = false;
            this.pbView_GridColorDisabled.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // pbView_GridColorEnabled
            //
            this.pbView_GridColorEnabled.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GridColorEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.pbView_GridColorEnabled.Location = new System.Drawing.Point(26, 385);
            this.pbView_GridColorEnabled.Name = "pbView_GridColorEnabled";
            this.pbView_GridColorEnabled.Size = new System.Drawing.Size(313, 25);
            this.pbView_GridColorEnabled.TabIndex = 35;
            this.pbView_GridColorEnabled.Text = "Активное поле";
            this.pbView_GridColorEnabled.UseVisualStyleBackColor = false;
            this.pbView_GridColorEnabled.Click += new System.EventHandler(this.pbView_GridColor_Click);
            //
            // panel1
            //
            this.panel1.Controls.Add(this.pnlDecor_Diagrams_Indexes);
            this.panel1.Controls.Add(this.chbxView_Graphs_ApplyToAll);
            this.panel1.Controls.Add(this.gbView_Tasks);
            this.panel1.Controls.Add(this.pbView_GraphTypeCriteria);
            this.panel1.Controls.Add(this.pbView_GraphTypePlot);
            this.panel1.Controls.Add(this.pbView_GraphTypeHistogram);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new System.Drawing.Point(21, 118);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(455, 224);
            this.panel1.TabIndex = 16;
            //
            // pnlDecor_Diagrams_Indexes
            //
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Task1);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Param4);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Param1);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Param5);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Param2);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Task3);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Task4);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Param3);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Task2);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Task5);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Task6);
            this.pnlDecor_Diagrams_Indexes.Controls.Add(this.nvgBtnViewGraph_Param6);
            this.pnlDecor_Diagrams_Indexes.Location = new System.Drawing.Point(5, 22);
            this.pnlDecor_Diagrams_Indexes.Name = "pnlDecor_Diagrams_Indexes";
            this.pnlDecor_Diagrams_Indexes.Size = new System.Drawing.Size(404, 50);
            this.pnlDecor_Diagrams_Indexes.TabIndex = 65;
            //
            // nvgBtnViewGraph_Task1
            //
            this.nvgBtnViewGraph_Task1.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Task1.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Task1.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Task1.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Task1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Task1.BorderWidth = 0;
            this.nvgBtnViewGraph_Task1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Task1.LeftIndent = 0;
            this.nvgBtnViewGraph_Task1.Location = new System.Drawing.Point(303, 4);
            this.nvgBtnViewGraph_Task1.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Task1.Name = "nvgBtnViewGraph_Task1";
            this.nvgBtnViewGraph_Task1.Pressed = false;
            this.nvgBtnViewGraph_Task1.ShowUnderline = false;
            this.nvgBtnViewGraph_Task1.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Task1.TabIndex = 58;
            this.nvgBtnViewGraph_Task1.Text = "1";
            this.nvgBtnViewGraph_Task1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Task1.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Param4
            //
            this.nvgBtnViewGraph_Param4.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Param4.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Param4.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Param4.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Param4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Param4.BorderWidth = 0;
            this.nvgBtnViewGraph_Param4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Param4.LeftIndent = 0;
            this.nvgBtnViewGraph_Param4.Location = new System.Drawing.Point(3, 23);
            this.nvgBtnViewGraph_Param4.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Param4.Name = "nvgBtnViewGraph_Param4";
            this.nvgBtnViewGraph_Param4.Pressed = false;
            this.nvgBtnViewGraph_Param4.ShowUnderline = false;
            this.nvgBtnViewGraph_Param4.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Param4.TabIndex = 8;
            this.nvgBtnViewGraph_Param4.Text = "4";
            this.nvgBtnViewGraph_Param4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Param4.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Param1
            //
            this.nvgBtnViewGraph_Param1.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Param1.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Param1.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Param1.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Param1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Param1.BorderWidth = 0;
            this.nvgBtnViewGraph_Param1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Param1.LeftIndent = 0;
            this.nvgBtnViewGraph_Param1.Location = new System.Drawing.Point(3, 4);
            this.nvgBtnViewGraph_Param1.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Param1.Name = "nvgBtnViewGraph_Param1";
            this.nvgBtnViewGraph_Param1.Pressed = true;
            this.nvgBtnViewGraph_Param1.ShowUnderline = false;
            this.nvgBtnViewGraph_Param1.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Param1.TabIndex = 5;
            this.nvgBtnViewGraph_Param1.Text = "1";
            this.nvgBtnViewGraph_Param1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Param1.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Param5
            //
            this.nvgBtnViewGraph_Param5.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Param5.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Param5.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Param5.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Param5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Param5.BorderWidth = 0;
            this.nvgBtnViewGraph_Param5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Param5.LeftIndent = 0;
            this.nvgBtnViewGraph_Param5.Location = new System.Drawing.Point(22, 23);
            this.nvgBtnViewGraph_Param5.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Param5.Name = "nvgBtnViewGraph_Param5";
            this.nvgBtnViewGraph_Param5.Pressed = false;
            this.nvgBtnViewGraph_Param5.ShowUnderline = false;
            this.nvgBtnViewGraph_Param5.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Param5.TabIndex = 9;
            this.nvgBtnViewGraph_Param5.Text = "5";
            this.nvgBtnViewGraph_Param5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Param5.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Param2
            //
            this.nvgBtnViewGraph_Param2.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Param2.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Param2.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Param2.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Param2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Param2.BorderWidth = 0;
            this.nvgBtnViewGraph_Param2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Param2.LeftIndent = 0;
            this.nvgBtnViewGraph_Param2.Location = new System.Drawing.Point(22, 4);
            this.nvgBtnViewGraph_Param2.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Param2.Name = "nvgBtnViewGraph_Param2";
            this.nvgBtnViewGraph_Param2.Pressed = false;
            this.nvgBtnViewGraph_Param2.ShowUnderline = false;
            this.nvgBtnViewGraph_Param2.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Param2.TabIndex = 6;
            this.nvgBtnViewGraph_Param2.Text = "2";
            this.nvgBtnViewGraph_Param2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Param2.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Task3
            //
            this.nvgBtnViewGraph_Task3.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Task3.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Task3.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Task3.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Task3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Task3.BorderWidth = 0;
            this.nvgBtnViewGraph_Task3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Task3.LeftIndent = 0;
            this.nvgBtnViewGraph_Task3.Location = new System.Drawing.Point(341, 4);
            this.nvgBtnViewGraph_Task3.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Task3.Name = "nvgBtnViewGraph_Task3";
            this.nvgBtnViewGraph_Task3.Pressed = false;
            this.nvgBtnViewGraph_Task3.ShowUnderline = false;
            this.nvgBtnViewGraph_Task3.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Task3.TabIndex = 60;
            this.nvgBtnViewGraph_Task3.Text = "3";
            this.nvgBtnViewGraph_Task3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Task3.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Task4
            //
            this.nvgBtnViewGraph_Task4.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Task4.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Task4.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Task4.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Task4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Task4.BorderWidth = 0;
            this.nvgBtnViewGraph_Task4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Task4.LeftIndent = 0;
            this.nvgBtnViewGraph_Task4.Location = new System.Drawing.Point(303, 23);
            this.nvgBtnViewGraph_Task4.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Task4.Name = "nvgBtnViewGraph_Task4";
            this.nvgBtnViewGraph_Task4.Pressed = false;
            this.nvgBtnViewGraph_Task4.ShowUnderline = false;
            this.nvgBtnViewGraph_Task4.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Task4.TabIndex = 61;
            this.nvgBtnViewGraph_Task4.Text = "4";
            this.nvgBtnViewGraph_Task4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Task4.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Param3
            //
            this.nvgBtnViewGraph_Param3.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Param3.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Param3.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Param3.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Param3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Param3.BorderWidth = 0;
            this.nvgBtnViewGraph_Param3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Param3.LeftIndent = 0;
            this.nvgBtnViewGraph_Param3.Location = new System.Drawing.Point(41, 4);
            this.nvgBtnViewGraph_Param3.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Param3.Name = "nvgBtnViewGraph_Param3";
            this.nvgBtnViewGraph_Param3.Pressed = false;
            this.nvgBtnViewGraph_Param3.ShowUnderline = false;
            this.nvgBtnViewGraph_Param3.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Param3.TabIndex = 7;
            this.nvgBtnViewGraph_Param3.Text = "3";
            this.nvgBtnViewGraph_Param3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Param3.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Task2
            //
            this.nvgBtnViewGraph_Task2.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Task2.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Task2.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Task2.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Task2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Task2.BorderWidth = 0;
            this.nvgBtnViewGraph_Task2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Task2.LeftIndent = 0;
            this.nvgBtnViewGraph_Task2.Location = new System.Drawing.Point(322, 4);
            this.nvgBtnViewGraph_Task2.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Task2.Name = "nvgBtnViewGraph_Task2";
            this.nvgBtnViewGraph_Task2.Pressed = false;
            this.nvgBtnViewGraph_Task2.ShowUnderline = false;
            this.nvgBtnViewGraph_Task2.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Task2.TabIndex = 59;
            this.nvgBtnViewGraph_Task2.Text = "2";
            this.nvgBtnViewGraph_Task2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Task2.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Task5
            //
            this.nvgBtnViewGraph_Task5.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Task5.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Task5.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Task5.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Task5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Task5.BorderWidth = 0;
            this.nvgBtnViewGraph_Task5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Task5.LeftIndent = 0;
            this.nvgBtnViewGraph_Task5.Location = new System.Drawing.Point(322, 23);
            this.nvgBtnViewGraph_Task5.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Task5.Name = "nvgBtnViewGraph_Task5";
            this.nvgBtnViewGraph_Task5.Pressed = false;
            this.nvgBtnViewGraph_Task5.ShowUnderline = false;
            this.nvgBtnViewGraph_Task5.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Task5.TabIndex = 62;
            this.nvgBtnViewGraph_Task5.Text = "5";
            this.nvgBtnViewGraph_Task5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Task5.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Task6
            //
            this.nvgBtnViewGraph_Task6.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Task6.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Task6.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Task6.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Task6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Task6.BorderWidth = 0;
            this.nvgBtnViewGraph_Task6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Task6.LeftIndent = 0;
            this.nvgBtnViewGraph_Task6.Location = new System.Drawing.Point(341, 23);
            this.nvgBtnViewGraph_Task6.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Task6.Name = "nvgBtnViewGraph_Task6";
            this.nvgBtnViewGraph_Task6.Pressed = false;
            this.nvgBtnViewGraph_Task6.ShowUnderline = false;
            this.nvgBtnViewGraph_Task6.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Task6.TabIndex = 63;
            this.nvgBtnViewGraph_Task6.Text = "6";
            this.nvgBtnViewGraph_Task6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Task6.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // nvgBtnViewGraph_Param6
            //
            this.nvgBtnViewGraph_Param6.BackColorGeneral = System.Drawing.SystemColors.ButtonFace;
            this.nvgBtnViewGraph_Param6.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnViewGraph_Param6.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnViewGraph_Param6.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnViewGraph_Param6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nvgBtnViewGraph_Param6.BorderWidth = 0;
            this.nvgBtnViewGraph_Param6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnViewGraph_Param6.LeftIndent = 0;
            this.nvgBtnViewGraph_Param6.Location = new System.Drawing.Point(41, 23);
            this.nvgBtnViewGraph_Param6.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnViewGraph_Param6.Name = "nvgBtnViewGraph_Param6";
            this.nvgBtnViewGraph_Param6.Pressed = false;
            this.nvgBtnViewGraph_Param6.ShowUnderline = false;
            this.nvgBtnViewGraph_Param6.Size = new System.Drawing.Size(20, 20);
            this.nvgBtnViewGraph_Param6.TabIndex = 10;
            this.nvgBtnViewGraph_Param6.Text = "6";
            this.nvgBtnViewGraph_Param6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnViewGraph_Param6.OnPress += new System.EventHandler(this.nvgBtnViewGraphs_OnPress);
            //
            // chbxView_Graphs_ApplyToAll
            //
            this.chbxView_Graphs_ApplyToAll.AutoSize = true;
            this.chbxView_Graphs_ApplyToAll.Location = new System.Drawing.Point(6, 191);
            this.chbxView_Graphs_ApplyToAll.Name = "chbxView_Graphs_ApplyToAll";
            this.chbxView_Graphs_ApplyToAll.Size = new System.Drawing.Size(157, 21);
            this.chbxView_Graphs_ApplyToAll.TabIndex = 46;
            this.chbxView_Graphs_ApplyToAll.Text = "Применить ко всем";
            this.chbxView_Graphs_ApplyToAll.UseVisualStyleBackColor = true;
            this.chbxView_Graphs_ApplyToAll.CheckedChanged += new System.EventHandler(this.chbxView_Graphs_ApplyToAll_CheckedChanged);
            //
            // gbView_Tasks
            //
            this.gbView_Tasks.AutoSize = true;
            this.gbView_Tasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.gbView_Tasks.Location = new System.Drawing.Point(3, 75);
            this.gbView_Tasks.Name = "gbView_Tasks";
            this.gbView_Tasks.Size = new System.Drawing.Size(269, 17);
            this.gbView_Tasks.TabIndex = 64;
            this.gbView_Tasks.Text = "Настройка: 1-я диаграмма.Результаты:";
            //
            // pbView_GraphTypeCriteria
            //
            this.pbView_GraphTypeCriteria.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GraphTypeCriteria.Location = new System.Drawing.Point(5, 160);
            this.pbView_GraphTypeCriteria.Name = "pbView_GraphTypeCriteria";
            this.pbView_GraphTypeCriteria.Size = new System.Drawing.Size(120, 25);
            this.pbView_GraphTypeCriteria.TabIndex = 45;
            this.pbView_GraphTypeCriteria.Text = "Критерии";
            this.pbView_GraphTypeCriteria.UseVisualStyleBackColor = false;
            this.pbView_GraphTypeCriteria.Click += new System.EventHandler(this.pbView_GraphTypePlot_Click);
            //
            // pbView_GraphTypePlot
            //
            this.pbView_GraphTypePlot.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GraphTypePlot.Location = new System.Drawing.Point(5, 100);
            this.pbView_GraphTypePlot.Name = "pbView_GraphTypePlot";
            this.pbView_GraphTypePlot.Size = new System.Drawing.Size(120, 25);
            this.pbView_GraphTypePlot.TabIndex = 43;
            this.pbView_GraphTypePlot.Text = "График";
            this.pbView_GraphTypePlot.UseVisualStyleBackColor = false;
            this.pbView_GraphTypePlot.Click += new System.EventHandler(this.pbView_GraphTypePlot_Click);
            //
            // pbView_GraphTypeHistogram
            //
            this.pbView_GraphTypeHistogram.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.pbView_GraphTypeHistogram.Location = new System.Drawing.Point(5, 130);
            this.pbView_GraphTypeHistogram.Name = "pbView_GraphTypeHistogram";
            this.pbView_GraphTypeHistogram.Size = new System.Drawing.Size(120, 25);
            this.pbView_GraphTypeHistogram.TabIndex = 42;
            this.pbView_GraphTypeHistogram.Text = "Гистограмма";
            this.pbView_GraphTypeHistogram.UseVisualStyleBackColor = false;
            this.pbView_GraphTypeHistogram.Click += new System.EventHandler(this.pbView_GraphTypePlot_Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.label1.Location = new System.Drawing.Point(3, -1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(229, 17);
            this.label1.TabIndex = 54;
            this.label1.Text = "Параметрические исследования:";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.label2.Location = new System.Drawing.Point(302, -1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 17);
            this.label2.TabIndex = 55;
            this.label2.Text = "Результаты:";
            //
            // pnlGeneral
            //
            this.pnlGeneral.Controls.Add(this.lblGeneral_Interface);
            this.pnlGeneral.Controls.Add(this.lblnGeneral_ErrorDiagnostics);
            this.pnlGeneral.Controls.Add(this.lblnGeneral_Filter);
            this.pnlGeneral.Controls.Add(this.lblnGeneral_Save);
            this.pnlGeneral.Controls.Add(this.lblGeneral_Language);
            this.pnlGeneral.Controls.Add(this.cmbView_Lang);
            this.pnlGeneral.Controls.Add(this.chbxView_UseFilter);
            this.pnlGeneral.Controls.Add(this.ctlView_AutoSaveCtl);
            this.pnlGeneral.Controls.Add(this.pnlGeneral_ErrorDiagnostics);
            this.pnlGeneral.Location = new System.Drawing.Point(6, 3);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(729, 545);
            this.pnlGeneral.TabIndex = 2;
            //
            // lblGeneral_Interface
            //
            this.lblGeneral_Interface.AutoSize = true;
            this.lblGeneral_Interface.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblGeneral_Interface.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblGeneral_Interface.Location = new System.Drawing.Point(17, 466);
            this.lblGeneral_Interface.Name = "lblGeneral_Interface";
            this.lblGeneral_Interface.Size = new System.Drawing.Size(122, 25);
            this.lblGeneral_Interface.TabIndex = 55;
            this.lblGeneral_Interface.Text = "Интерфейс";
            //
            // lblnGeneral_ErrorDiagnostics
            //
            this.lblnGeneral_ErrorDiagnostics.AutoSize = true;
            this.lblnGeneral_ErrorDiagnostics.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblnGeneral_ErrorDiagnostics.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblnGeneral_ErrorDiagnostics.Location = new System.Drawing.Point(20, 242);
            this.lblnGeneral_ErrorDiagnostics.Name = "lblnGeneral_ErrorDiagnostics";
            this.lblnGeneral_ErrorDiagnostics.Size = new System.Drawing.Size(208, 25);
            this.lblnGeneral_ErrorDiagnostics.TabIndex = 54;
            this.lblnGeneral_ErrorDiagnostics.Text = "Диагностика ошибок";
            //
            // lblnGeneral_Filter
            //
            this.lblnGeneral_Filter.AutoSize = true;
            this.lblnGeneral_Filter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblnGeneral_Filter.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblnGeneral_Filter.Location = new System.Drawing.Point(14, 173);
            this.lblnGeneral_Filter.Name = "lblnGeneral_Filter";
            this.lblnGeneral_Filter.Size = new System.Drawing.Size(291, 25);
            this.lblnGeneral_Filter.TabIndex = 53;
            this.lblnGeneral_Filter.Text = "Фильтр результатов расчета";
            //
            // lblnGeneral_Save
            //
            this.lblnGeneral_Save.AutoSize = true;
            this.lblnGeneral_Save.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblnGeneral_Save.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblnGeneral_Save.Location = new System.Drawing.Point(14, 21);
            this.lblnGeneral_Save.Name = "lblnGeneral_Save";
            this.lblnGeneral_Save.Size = new System.Drawing.Size(122, 25);
            this.lblnGeneral_Save.TabIndex = 52;
            this.lblnGeneral_Save.Text = "Сохранение";
            //
            // lblGeneral_Language
            //
            this.lblGeneral_Language.AutoSize = true;
            this.lblGeneral_Language.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblGeneral_Language.Location = new System.Drawing.Point(36, 506);
            this.lblGeneral_Language.Name = "lblGeneral_Language";
            this.lblGeneral_Language.Size = new System.Drawing.Size(119, 17);
            this.lblGeneral_Language.TabIndex = 2;
            this.lblGeneral_Language.Text = "Язык (language):";
            //
            // cmbView_Lang
            //
            this.cmbView_Lang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbView_Lang.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.cmbView_Lang.FormattingEnabled = true;
            this.cmbView_Lang.Items.AddRange(new object[] {
                    "Загружается, исходя из списка библиотек локализации."});
            this.cmbView_Lang.Location = new System.Drawing.Point(178, 503);
            this.cmbView_Lang.Name = "cmbView_Lang";
            this.cmbView_Lang.Size = new System.Drawing.Size(242, 25);
            this.cmbView_Lang.TabIndex = 1;
            //
            // chbxView_UseFilter
            //
            this.chbxView_UseFilter.AutoSize = true;
            this.chbxView_UseFilter.Checked = true;
            this.chbxView_UseFilter.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxView_UseFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.chbxView_UseFilter.Location = new System.Drawing.Point(25, 207);
            this.chbxView_UseFilter.Name = "chbxView_UseFilter";
            this.chbxView_UseFilter.Size = new System.Drawing.Size(335, 21);
            this.chbxView_UseFilter.TabIndex = 15;
            this.chbxView_UseFilter.Text = "Включить фильтр при создании новой задачи";
            this.chbxView_UseFilter.UseVisualStyleBackColor = true;
            //
            // ctlView_AutoSaveCtl
            //
            this.ctlView_AutoSaveCtl.AutoSave = false;
            this.ctlView_AutoSaveCtl.Delay = 0;
            this.ctlView_AutoSaveCtl.EveryNum = 1;
            this.ctlView_AutoSaveCtl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.ctlView_AutoSaveCtl.Location = new System.Drawing.Point(25, 56);
            this.ctlView_AutoSaveCtl.Margin = new System.Windows.Forms.Padding(4);
            this.ctlView_AutoSaveCtl.Name = "ctlView_AutoSaveCtl";
            this.ctlView_AutoSaveCtl.Size = new System.Drawing.Size(546, 116);
            this.ctlView_AutoSaveCtl.TabIndex = 0;
            //
            // pnlGeneral_ErrorDiagnostics
            //
            this.pnlGeneral_ErrorDiagnostics.Controls.Add(this.rbErrors_ShowAll);
            this.pnlGeneral_ErrorDiagnostics.Controls.Add(this.gbErrors_Unknown);
            this.pnlGeneral_ErrorDiagnostics.Controls.Add(this.rbErrors_HideAll);
            this.pnlGeneral_ErrorDiagnostics.Controls.Add(this.rbErrors_ShowList);
            this.pnlGeneral_ErrorDiagnostics.Location = new System.Drawing.Point(29, 265);
            this.pnlGeneral_ErrorDiagnostics.Name = "pnlGeneral_ErrorDiagnostics";
            this.pnlGeneral_ErrorDiagnostics.Size = new System.Drawing.Size(679, 188);
            this.pnlGeneral_ErrorDiagnostics.TabIndex = 19;
            //
            // pnlSnapshot
            //
            this.pnlSnapshot.Controls.Add(this.nmSnapshotCtl);
            this.pnlSnapshot.Location = new System.Drawing.Point(3, 2);
            this.pnlSnapshot.Name = "pnlSnapshot";
            this.pnlSnapshot.Size = new System.Drawing.Size(791, 631);
            this.pnlSnapshot.TabIndex = 21;
            //
            // nmSnapshotCtl
            //
            this.nmSnapshotCtl.CreateSnapshotEveryMin = 1;
            this.nmSnapshotCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmSnapshotCtl.ExternalXSLFileName = "";
            this.nmSnapshotCtl.Location = new System.Drawing.Point(0, 0);
            this.nmSnapshotCtl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.nmSnapshotCtl.Name = "nmSnapshotCtl";
            this.nmSnapshotCtl.SaveSnapshot2Disk = false;
            this.nmSnapshotCtl.SendSnapshot2Email = false;
            this.nmSnapshotCtl.Size = new System.Drawing.Size(791, 631);
            this.nmSnapshotCtl.SnapshotName = "Snapshot";
            this.nmSnapshotCtl.SnapshotSaveFolder = "";
            this.nmSnapshotCtl.SnapshotSendFromEmail = "";
            this.nmSnapshotCtl.SnapshotSendFromEmailPassword = "";
            this.nmSnapshotCtl.SnapshotSendToEmail = "";
            this.nmSnapshotCtl.SnapshotSMTPServer = "";
            this.nmSnapshotCtl.SnapshotSMTPServerPort = 465;
            this.nmSnapshotCtl.SnapshotType = nmProjInfo.nmSnapshotType.eRawXML;
            this.nmSnapshotCtl.TabIndex = 0;
            this.nmSnapshotCtl.UseExternalXSLTransormForSnapshotXMLData = false;
            this.nmSnapshotCtl.UseSSL = false;
            //
            // pnlAdditional
            //
            this.pnlAdditional.AutoScroll = true;
            this.pnlAdditional.Controls.Add(this.tabAdditional);
            this.pnlAdditional.Controls.Add(this.lblAdditionalCaption);
            this.pnlAdditional.Location = new System.Drawing.Point(5, 13);
            this.pnlAdditional.Name = "pnlAdditional";
            this.pnlAdditional.Size = new System.Drawing.Size(701, 575);
            this.pnlAdditional.TabIndex = 3;
            //
            // tabAdditional
            //
            this.tabAdditional.Controls.Add(this.tpAdditionalViewer);
            this.tabAdditional.Controls.Add(this.tpAdditionalHandler);
            this.tabAdditional.Location = new System.Drawing.Point(11, 45);
            this.tabAdditional.Name = "tabAdditional";
            this.tabAdditional.SelectedIndex = 0;
            this.tabAdditional.Size = new System.Drawing.Size(687, 444);
            this.tabAdditional.TabIndex = 16;
            //
            // tpAdditionalViewer
            //
            this.tpAdditionalViewer.Controls.Add(this.ctlAdditional_ExternalViewerSettings);
            this.tpAdditionalViewer.Location = new System.Drawing.Point(4, 25);
            this.tpAdditionalViewer.Name = "tpAdditionalViewer";
            this.tpAdditionalViewer.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdditionalViewer.Size = new System.Drawing.Size(679, 415);
            this.tpAdditionalViewer.TabIndex = 0;
            this.tpAdditionalViewer.Text = "Внешние визуализаторы";
            this.tpAdditionalViewer.UseVisualStyleBackColor = true;
            //
            // ctlAdditional_ExternalViewerSettings
            //
            this.ctlAdditional_ExternalViewerSettings.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ctlAdditional_ExternalViewerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlAdditional_ExternalViewerSettings.Location = new System.Drawing.Point(3, 3);
            this.ctlAdditional_ExternalViewerSettings.Margin = new System.Windows.Forms.Padding(4);
            this.ctlAdditional_ExternalViewerSettings.Name = "ctlAdditional_ExternalViewerSettings";
            this.ctlAdditional_ExternalViewerSettings.Size = new System.Drawing.Size(673, 409);
            this.ctlAdditional_ExternalViewerSettings.TabIndex = 0;
            //
            // tpAdditionalHandler
            //
            this.tpAdditionalHandler.Controls.Add(this.ctlAdditional_CalcPostProcessing);
            this.tpAdditionalHandler.Location = new System.Drawing.Point(4, 25);
            this.tpAdditionalHandler.Name = "tpAdditionalHandler";
            this.tpAdditionalHandler.Padding = new System.Windows.Forms.Padding(3);
            this.tpAdditionalHandler.Size = new System.Drawing.Size(679, 415);
            this.tpAdditionalHandler.TabIndex = 1;
            this.tpAdditionalHandler.Text = "Внешний обработчик";
            this.tpAdditionalHandler.UseVisualStyleBackColor = true;
            //
            // ctlAdditional_CalcPostProcessing
            //
            this.ctlAdditional_CalcPostProcessing.CalcPostProcessingExeName = "dfExePath";
            this.ctlAdditional_CalcPostProcessing.CalcPostProcessingParamString = "{0}";
            this.ctlAdditional_CalcPostProcessing.Location = new System.Drawing.Point(7, 7);
            this.ctlAdditional_CalcPostProcessing.Margin = new System.Windows.Forms.Padding(4);
            this.ctlAdditional_CalcPostProcessing.Name = "ctlAdditional_CalcPostProcessing";
            this.ctlAdditional_CalcPostProcessing.Size = new System.Drawing.Size(516, 293);
            this.ctlAdditional_CalcPostProcessing.TabIndex = 1;
            this.ctlAdditional_CalcPostProcessing.UseCalcPostProcessing = false;
            //
            // lblAdditionalCaption
            //
            this.lblAdditionalCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.lblAdditionalCaption.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblAdditionalCaption.Location = new System.Drawing.Point(14, 10);
            this.lblAdditionalCaption.Name = "lblAdditionalCaption";
            this.lblAdditionalCaption.Size = new System.Drawing.Size(230, 32);
            this.lblAdditionalCaption.TabIndex = 15;
            this.lblAdditionalCaption.Text = "Дополнительно";
            this.lblAdditionalCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // pnlStorage
            //
            this.pnlStorage.Controls.Add(this.pbSetPublicPath);
            this.pnlStorage.Controls.Add(this.tbPublicPath);
            this.pnlStorage.Controls.Add(this.label5);
            this.pnlStorage.Controls.Add(this.pbSetLocalPath);
            this.pnlStorage.Controls.Add(this.tbLocalPath);
            this.pnlStorage.Controls.Add(this.label4);
            this.pnlStorage.Controls.Add(this.label3);
            this.pnlStorage.Controls.Add(this.label6);
            this.pnlStorage.Location = new System.Drawing.Point(3, 8);
            this.pnlStorage.Name = "pnlStorage";
            this.pnlStorage.Size = new System.Drawing.Size(729, 547);
            this.pnlStorage.TabIndex = 3;
            //
            // pbSetPublicPath
            //
            this.pbSetPublicPath.Location = new System.Drawing.Point(487, 133);
            this.pbSetPublicPath.Name = "pbSetPublicPath";
            this.pbSetPublicPath.Size = new System.Drawing.Size(43, 23);
            this.pbSetPublicPath.TabIndex = 59;
            this.pbSetPublicPath.Text = "...";
            this.pbSetPublicPath.UseVisualStyleBackColor = true;
            this.pbSetPublicPath.Click += new System.EventHandler(this.pbSetPublicPath_Click);
            //
            // tbPublicPath
            //
            this.tbPublicPath.Location = new System.Drawing.Point(77, 134);
            this.tbPublicPath.Name = "tbPublicPath";
            this.tbPublicPath.Size = new System.Drawing.Size(395, 22);
            this.tbPublicPath.TabIndex = 58;
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.label5.Location = new System.Drawing.Point(28, 136);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 17);
            this.label5.TabIndex = 57;
            this.label5.Text = "Путь:";
            //
            // pbSetLocalPath
            //
            this.pbSetLocalPath.Location = new System.Drawing.Point(487, 52);
            this.pbSetLocalPath.Name = "pbSetLocalPath";
            this.pbSetLocalPath.Size = new System.Drawing.Size(43, 24);
            this.pbSetLocalPath.TabIndex = 56;
            this.pbSetLocalPath.Text = "...";
            this.pbSetLocalPath.UseVisualStyleBackColor = true;
            this.pbSetLocalPath.Click += new System.EventHandler(this.pbSetLocalPath_Click);
            //
            // tbLocalPath
            //
            this.tbLocalPath.Location = new System.Drawing.Point(77, 53);
            this.tbLocalPath.Name = "tbLocalPath";
            this.tbLocalPath.Size = new System.Drawing.Size(395, 22);
            this.tbLocalPath.TabIndex = 55;
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.label4.Location = new System.Drawing.Point(28, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 17);
            this.label4.TabIndex = 54;
            this.label4.Text = "Путь:";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.label3.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label3.Location = new System.Drawing.Point(14, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(185, 25);
            this.label3.TabIndex = 53;
            this.label3.Text = "Общее, публичное";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.label6.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label6.Location = new System.Drawing.Point(17, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(221, 25);
            this.label6.TabIndex = 52;
            this.label6.Text = "Локальное, приватное";
            //
            // splitterMain
            //
            this.splitterMain.BackColor = System.Drawing.SystemColors.Control;
            this.splitterMain.Enabled = false;
            this.splitterMain.Location = new System.Drawing.Point(180, 0);
            this.splitterMain.Name = "splitterMain";
            this.splitterMain.Size = new System.Drawing.Size(10, 654);
            this.splitterMain.TabIndex = 20;
            this.splitterMain.TabStop = false;
            //
            // pnlNavigation
            //
            this.pnlNavigation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNavigation.Controls.Add(this.nvgBtnStorage);
            this.pnlNavigation.Controls.Add(this.nvgBtnSnapshot);
            this.pnlNavigation.Controls.Add(this.nvgBtnAdditional);
            this.pnlNavigation.Controls.Add(this.nvgBtnDecor);
            this.pnlNavigation.Controls.Add(this.nvgBtnGeneral);
            this.pnlNavigation.Controls.Add(this.pnlTop);
            this.pnlNavigation.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlNavigation.Location = new System.Drawing.Point(0, 0);
            this.pnlNavigation.Name = "pnlNavigation";
            this.pnlNavigation.Size = new System.Drawing.Size(180, 654);
            this.pnlNavigation.TabIndex = 19;
            //
            // nvgBtnStorage
            //
            this.nvgBtnStorage.BackColorGeneral = System.Drawing.SystemColors.Window;
            this.nvgBtnStorage.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnStorage.BorderColor = System.Drawing.SystemColors.Window;
            this.nvgBtnStorage.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnStorage.BorderWidth = 1;
            this.nvgBtnStorage.Dock = System.Windows.Forms.DockStyle.Top;
            this.nvgBtnStorage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnStorage.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.nvgBtnStorage.LeftIndent = 5;
            this.nvgBtnStorage.Location = new System.Drawing.Point(0, 138);
            this.nvgBtnStorage.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnStorage.Name = "nvgBtnStorage";
            this.nvgBtnStorage.Pressed = false;
            this.nvgBtnStorage.ShowUnderline = false;
            this.nvgBtnStorage.Size = new System.Drawing.Size(178, 32);
            this.nvgBtnStorage.TabIndex = 6;
            this.nvgBtnStorage.Text = "Хранилище";
            this.nvgBtnStorage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnStorage.OnPress += new System.EventHandler(this.nvgBtns_OnPress);
            //
            // nvgBtnSnapshot
            //
            this.nvgBtnSnapshot.BackColorGeneral = System.Drawing.SystemColors.Window;
            this.nvgBtnSnapshot.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnSnapshot.BorderColor = System.Drawing.SystemColors.Window;
            this.nvgBtnSnapshot.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnSnapshot.BorderWidth = 1;
            this.nvgBtnSnapshot.Dock = System.Windows.Forms.DockStyle.Top;
            this.nvgBtnSnapshot.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnSnapshot.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.nvgBtnSnapshot.LeftIndent = 5;
            this.nvgBtnSnapshot.Location = new System.Drawing.Point(0, 106);
            this.nvgBtnSnapshot.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnSnapshot.Name = "nvgBtnSnapshot";
            this.nvgBtnSnapshot.Pressed = false;
            this.nvgBtnSnapshot.ShowUnderline = false;
            this.nvgBtnSnapshot.Size = new System.Drawing.Size(178, 32);
            this.nvgBtnSnapshot.TabIndex = 5;
            this.nvgBtnSnapshot.Text = "Общий доступ";
            this.nvgBtnSnapshot.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnSnapshot.OnPress += new System.EventHandler(this.nvgBtns_OnPress);
            //
            // nvgBtnAdditional
            //
            this.nvgBtnAdditional.BackColorGeneral = System.Drawing.SystemColors.Window;
            this.nvgBtnAdditional.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnAdditional.BorderColor = System.Drawing.SystemColors.Window;
            this.nvgBtnAdditional.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnAdditional.BorderWidth = 1;
            this.nvgBtnAdditional.Dock = System.Windows.Forms.DockStyle.Top;
            this.nvgBtnAdditional.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnAdditional.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.nvgBtnAdditional.LeftIndent = 5;
            this.nvgBtnAdditional.Location = new System.Drawing.Point(0, 74);
            this.nvgBtnAdditional.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnAdditional.Name = "nvgBtnAdditional";
            this.nvgBtnAdditional.Pressed = false;
            this.nvgBtnAdditional.ShowUnderline = false;
            this.nvgBtnAdditional.Size = new System.Drawing.Size(178, 32);
            this.nvgBtnAdditional.TabIndex = 4;
            this.nvgBtnAdditional.Text = "Дополнительно";
            this.nvgBtnAdditional.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnAdditional.OnPress += new System.EventHandler(this.nvgBtns_OnPress);
            //
            // nvgBtnDecor
            //
            this.nvgBtnDecor.BackColorGeneral = System.Drawing.SystemColors.Window;
            this.nvgBtnDecor.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnDecor.BorderColor = System.Drawing.SystemColors.Window;
            this.nvgBtnDecor.BorderColorPressed = System.Drawing.Color.Red;
            this.nvgBtnDecor.BorderWidth = 1;
            this.nvgBtnDecor.Dock = System.Windows.Forms.DockStyle.Top;
            this.nvgBtnDecor.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnDecor.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.nvgBtnDecor.LeftIndent = 5;
            this.nvgBtnDecor.Location = new System.Drawing.Point(0, 42);
            this.nvgBtnDecor.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnDecor.Name = "nvgBtnDecor";
            this.nvgBtnDecor.Pressed = false;
            this.nvgBtnDecor.ShowUnderline = false;
            this.nvgBtnDecor.Size = new System.Drawing.Size(178, 32);
            this.nvgBtnDecor.TabIndex = 3;
            this.nvgBtnDecor.Text = "Оформление";
            this.nvgBtnDecor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnDecor.OnPress += new System.EventHandler(this.nvgBtns_OnPress);
            //
            // nvgBtnGeneral
            //
            this.nvgBtnGeneral.BackColorGeneral = System.Drawing.SystemColors.Window;
            this.nvgBtnGeneral.BackColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(218)))), ((int)(((byte)(142)))));
            this.nvgBtnGeneral.BorderColor = System.Drawing.SystemColors.Window;
            this.nvgBtnGeneral.BorderColorPressed = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(150)))), ((int)(((byte)(66)))));
            this.nvgBtnGeneral.BorderWidth = 1;
            this.nvgBtnGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.nvgBtnGeneral.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (204)));
            this.nvgBtnGeneral.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.nvgBtnGeneral.LeftIndent = 5;
            this.nvgBtnGeneral.Location = new System.Drawing.Point(0, 10);
            this.nvgBtnGeneral.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnGeneral.Name = "nvgBtnGeneral";
            this.nvgBtnGeneral.Pressed = true;
            this.nvgBtnGeneral.ShowUnderline = false;
            this.nvgBtnGeneral.Size = new System.Drawing.Size(178, 32);
            this.nvgBtnGeneral.TabIndex = 1;
            this.nvgBtnGeneral.Text = "Общие";
            this.nvgBtnGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.nvgBtnGeneral.OnPress += new System.EventHandler(this.nvgBtns_OnPress);
            //
            // pnlTop
            //
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(178, 10);
            this.pnlTop.TabIndex = 0;
            //
            // pnlMain
            //
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.BackColor = System.Drawing.SystemColors.Window;
            this.pnlMain.Controls.Add(this.pnlDetail);
            this.pnlMain.Controls.Add(this.splitterMain);
            this.pnlMain.Controls.Add(this.pnlNavigation);
            this.pnlMain.Location = new System.Drawing.Point(8, 8);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(991, 654);
            this.pnlMain.TabIndex = 41;
            //
            // dlgConfigDefaultSettings
            //
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(1005, 702);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgConfigDefaultSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки по умолчанию";
            this.gbErrors_Unknown.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlDetail.ResumeLayout(false);
            this.pnlDecor.ResumeLayout(false);
            this.pnlDecor.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlDecor_Diagrams_Indexes.ResumeLayout(false);
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            this.pnlGeneral_ErrorDiagnostics.ResumeLayout(false);
            this.pnlSnapshot.ResumeLayout(false);
            this.pnlAdditional.ResumeLayout(false);
            this.tabAdditional.ResumeLayout(false);
            this.tpAdditionalViewer.ResumeLayout(false);
            this.tpAdditionalHandler.ResumeLayout(false);
            this.pnlStorage.ResumeLayout(false);
            this.pnlStorage.PerformLayout();
            this.pnlNavigation.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Designer container that owns non-control components such as toolTip and is released in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlDetail;
        private System.Windows.Forms.Panel pnlAdditional;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.Panel pnlDecor;
        private System.Windows.Forms.ComboBox cmbView_DataType;
        /// <summary>
        /// The enabled-cell swatch also drives the text-changed swatch's back colour.
        /// </summary>
        private System.Windows.Forms.Button pbView_GridColorEnabled;
        private System.Windows.Forms.Button pbView_GridColorPareto;
        private System.Windows.Forms.Button pbView_GridColorAbnormal;
        private System.Windows.Forms.Button pbView_GridColorNull;
        private System.Windows.Forms.Button pbView_GridColorDisabled;
        /// <summary>
        /// Only its fore colour is edited and saved; its back colour mirrors
        /// pbView_GridColorEnabled.
        /// </summary>
        private System.Windows.Forms.Button pbView_GridColorTextChanged;
        /// <summary>
        /// The three graph-type buttons share pbView_GraphTypePlot_Click, which tells them apart by
        /// reference.
        /// </summary>
        private System.Windows.Forms.Button pbView_GraphTypeCriteria;
        private System.Windows.Forms.Button pbView_GraphTypePlot;
        private System.Windows.Forms.Button pbView_GraphTypeHistogram;
        private System.Windows.Forms.Splitter splitterMain;
        private System.Windows.Forms.Panel pnlNavigation;
        /// <summary>
        /// Checked state of this radio decides whether gbErrors_Unknown is enabled.
        /// </summary>
        private System.Windows.Forms.RadioButton rbErrors_ShowList;
        private System.Windows.Forms.RadioButton rbErrors_HideAll;
        private System.Windows.Forms.RadioButton rbErrors_ShowAll;
        private System.Windows.Forms.GroupBox gbErrors_Unknown;
        private System.Windows.Forms.RadioButton rbErrors_UnknownHide;
        private System.Windows.Forms.RadioButton rbErrors_UnknownShow;
        private nmCalcPostProcessingCtl ctlAdditional_CalcPostProcessing;
        private nmWinControls.lornetroNvgButton2 nvgBtnAdditional;
        private nmWinControls.lornetroNvgButton2 nvgBtnDecor;
        private nmWinControls.lornetroNvgButton2 nvgBtnGeneral;
        private nmModelSafeFileRegAppCtl ctlAdditional_ExternalViewerSettings;
        /// <summary>
        /// Parametric-study slot buttons; the trailing digit of each name is parsed as the slot
        /// number, so names must stay in the form ..._ParamN.
        /// </summary>
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Param2;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Param6;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Param3;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Param1;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Param4;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Param5;
        /// <summary>
        /// Task-result slot buttons; the _Task prefix and the trailing digit select the group and
        /// slot.
        /// </summary>
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Task2;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Task6;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Task3;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Task1;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Task4;
        private nmWinControls.lornetroNvgButton2 nvgBtnViewGraph_Task5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Turning this on copies the current slot to all slots and disables slot selection.
        /// </summary>
        private System.Windows.Forms.CheckBox chbxView_Graphs_ApplyToAll;
        private nmAutoSaveCtl ctlView_AutoSaveCtl;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblGeneral_Language;
        /// <summary>
        /// Items are language folder names filled by FillLangCombo; the selection is written to the
        /// registry on save.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbView_Lang;
        private System.Windows.Forms.CheckBox chbxView_UseFilter;
        private System.Windows.Forms.Label lblDecor_DataView_Initial;
        private System.Windows.Forms.Label lblAdditionalCaption;
        private System.Windows.Forms.TabControl tabAdditional;
        private System.Windows.Forms.TabPage tpAdditionalViewer;
        private System.Windows.Forms.TabPage tpAdditionalHandler;
        private System.Windows.Forms.Panel pnlGeneral_ErrorDiagnostics;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Label that shows the caption for the selected slot, formatted in
        /// nvgBtnViewGraphs_OnPress.
        /// </summary>
        private System.Windows.Forms.Label gbView_Tasks;
        private System.Windows.Forms.Panel pnlMain;
        /// <summary>
        /// Container searched for pressed slot buttons; only lornetroNvgButton2 children take part
        /// in slot lookup.
        /// </summary>
        private System.Windows.Forms.Panel pnlDecor_Diagrams_Indexes;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Panel pnlSnapshot;
        private nmWinControls.lornetroNvgButton2 nvgBtnSnapshot;
        /// <summary>
        /// Snapshot settings control; its state change event gates pbOk.
        /// </summary>
        private nmSnapshotCtl nmSnapshotCtl;
        private System.Windows.Forms.Label lblnGeneral_Save;
        private System.Windows.Forms.Label lblGeneral_Interface;
        private System.Windows.Forms.Label lblnGeneral_ErrorDiagnostics;
        private System.Windows.Forms.Label lblnGeneral_Filter;
        private System.Windows.Forms.Label lblnDecor_Grids;
        private System.Windows.Forms.Label lblnDecor_Graphs;
        private System.Windows.Forms.Label lblnDecor_Data;
        private nmWinControls.lornetroNvgButton2 nvgBtnStorage;
        private System.Windows.Forms.Panel pnlStorage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button pbSetPublicPath;
        private System.Windows.Forms.TextBox tbPublicPath;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button pbSetLocalPath;
        private System.Windows.Forms.TextBox tbLocalPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button pbView_GridColorNotInFilter;
        /// <summary>
        /// Hidden unless the Decor page is shown and disabled without an active project.
        /// </summary>
        private System.Windows.Forms.Button pbApplyToProject;
        private System.Windows.Forms.Button pbBackToPreset;
        #endregion
        #endregion

    }
}
