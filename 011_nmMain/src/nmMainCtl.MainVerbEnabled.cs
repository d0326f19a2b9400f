/*
 * Decides, for each main-menu and toolbar verb, whether it is enabled or checked, and also keeps
 * the reopen-project list and panel layout in the registry. MainVerbEnabled and MainVerbChecked
 * are the entry points: they switch on the verb and hand off to small DoVerbEnabled* checks. Those
 * checks read the loaded project (m_ProjInfo, ProjExists, IsRunning), the navigation panel
 * nmNvgPnlCtl1 and the page the detail panel nmDetailCtl1 is showing. Some of these checks have a
 * side effect: when a view-mode or graph-mode verb turns disabled, they uncheck its toolbar
 * button, so asking for the state can change the UI. On the registry side, RegLoadSettings stores
 * the root key that RegReloadProjectList needs, so it must run first. Both read from a reopen
 * subkey whose name depends on ProjectMode. A few helpers at the end load XML task files and check
 * them against an XSD schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Schema;
using norteNo;
using iosoLog;
using Microsoft.Win32;
using Newtonsoft.Json;
using nmCore;
using nmDetail;
using nmGraphs;
using nmOptimizerLib;
using nmPrintSupport;
using nmProjInfo;
using nmProjSettings;
using nmShared;
using nmSharedConst;
using nmStatus;
using nmTaskSetting;
using nmThreadCore;
using nmWordExportSupport;
using nmGrid;
using nmNvgPnl;
using nmMUISupport = nmMUI.nmMUISupport;
using nmRegMUIConst;
using nmNetworkTools;
using ZalraVio;
using nmProtocol;
using nmGridProtocol;

namespace nmMain
{
    public partial class nmMainCtl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Writes the four slots of m_strOldOpenPrjcts into the reopen subkey for the current
        /// ProjectMode and returns that subkey still open. The array must hold at least four
        /// entries, or indexing throws.
        /// </summary>
        private Microsoft.Win32.RegistryKey RegSaveSettingsReopenFileList(RegistryKey regKey)
        {
            // CreateSubKey opens the subkey if it already exists and creates it if not, so the
            // first save on a fresh machine still succeeds.
            RegistryKey regOpenFile = regKey.CreateSubKey(this.GetRegReopenSubkeyName());

            // Value names OldOpenPrj1..OldOpenPrj4 map to array indices 0..3. They must match the
            // names read back in RegReloadProjectList and RegLoadSettings, or the list comes back
            // empty.
            regOpenFile.SetValue("OldOpenPrj1", m_strOldOpenPrjcts[0]);
            regOpenFile.SetValue("OldOpenPrj2", m_strOldOpenPrjcts[1]);
            regOpenFile.SetValue("OldOpenPrj3", m_strOldOpenPrjcts[2]);
            regOpenFile.SetValue("OldOpenPrj4", m_strOldOpenPrjcts[3]);

            return regOpenFile;
        }

        /// <summary>
        /// Optimizer mode reads the subkey named by cs_sCurrentLornetroModeNM. Every other mode,
        /// Macro and unknown modes included, reads cs_sCurrentLornetroModePM. So Optimizer keeps a
        /// reopen list apart from all other modes.
        /// </summary>
        private string GetRegReopenSubkeyName()
        {
            return ProjectMode == nmProjectMode.Optimizer ? nmMUIConst.cs_sCurrentLornetroModeNM : nmMUIConst.cs_sCurrentLornetroModePM;
        }

        /// <summary>
        /// Rereads the four reopen entries from the key that RegLoadSettings stored. Because the
        /// subkey name follows ProjectMode, calling this after the mode changes swaps in that
        /// mode's list.
        /// </summary>
        public void RegReloadProjectList()
        {
            // Until RegLoadSettings has stored a key, nothing is read and the array keeps its
            // current contents.
            if (this._regKey == null)
            {
                return;
            }
            // A missing value falls back to an empty string. A value stored as a non-string
            // registry type makes the explicit string cast throw InvalidCastException.
            RegistryKey regOpenFile = this._regKey.CreateSubKey(this.GetRegReopenSubkeyName());
            m_strOldOpenPrjcts[0] = (string)regOpenFile.GetValue("OldOpenPrj1", "");
            m_strOldOpenPrjcts[1] = (string)regOpenFile.GetValue("OldOpenPrj2", "");
            m_strOldOpenPrjcts[2] = (string)regOpenFile.GetValue("OldOpenPrj3", "");
            m_strOldOpenPrjcts[3] = (string)regOpenFile.GetValue("OldOpenPrj4", "");
        }

        /// <summary>
        /// Stores regKey in _regKey for later reloads, then restores three things in order: the
        /// reopen list, the navigation panel's width and visibility, and the settings of the
        /// navigation and detail controls. Each control's subkey is named after that control's Name
        /// property.
        /// </summary>
        public void RegLoadSettings(RegistryKey regKey)
        {
            this._regKey = regKey;
            RegistryKey regOpenFile = regKey.CreateSubKey(this.GetRegReopenSubkeyName());
            m_strOldOpenPrjcts[0] = (string)regOpenFile.GetValue("OldOpenPrj1", "");
            m_strOldOpenPrjcts[1] = (string)regOpenFile.GetValue("OldOpenPrj2", "");
            m_strOldOpenPrjcts[2] = (string)regOpenFile.GetValue("OldOpenPrj3", "");
            m_strOldOpenPrjcts[3] = (string)regOpenFile.GetValue("OldOpenPrj4", "");

            RegistryKey regNvg = regKey.CreateSubKey(this.nmNvgPnlCtl1.Name);
            // The current width is the default, so a first run keeps the designer width. A stored
            // value must be a DWORD, or the int cast throws.
            this.nmNvgPnlCtl1.Width = (int)regNvg.GetValue("Width", this.nmNvgPnlCtl1.Width);
            // The value goes through ToString and Convert.ToBoolean. A bool default becomes "True"
            // or "False", and a stored string must read "True" or "False" (case ignored); any
            // other text, including a numeric DWORD such as 1, throws FormatException.
            string sVisible = regNvg.GetValue("Visible", this.nmNvgPnlCtl1.Visible).ToString();
            this.nmNvgPnlCtl1.Visible = Convert.ToBoolean(sVisible);
            // The panel loads its own settings from the same subkey only after width and
            // visibility are set here.
            nmNvgPnlCtl1.RegLoadSettings(regNvg);

            RegistryKey regDtl = regKey.CreateSubKey(this.nmDetailCtl1.Name);
            nmDetailCtl1.RegLoadSettings(regDtl);
            // This runs after the detail control's settings are loaded. Passing m_ProjInfo by ref
            // lets the detail control replace the reference itself, not only change its contents.
            nmDetailCtl1.ProjInfoUpdate(ref m_ProjInfo);
        }

        #region Common Verb Processing
        /// <summary>
        /// Maps each view-navigation verb to the enable state of a navigation-panel page. The
        /// mapping is nmVerbViewNavParams to nmNvgParamStudies, nmVerbViewNavParamStudy to
        /// nmNvgResults and nmVerbViewNavResults to nmNvgReports. Any verb outside the six view
        /// verbs returns false.
        /// </summary>
        public bool DoVerbEnabledViewGroup(nmMainVerbs mnVerb)
        {
            switch (mnVerb)
            {
                case nmMainVerbs.nmVerbViewNavPicture:
                    {
                        return nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgProject);
                    }
                case nmMainVerbs.nmVerbViewNavParams:
                    {
                        return nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgParamStudies);
                    }
                case nmMainVerbs.nmVerbViewNavUI:
                    {
                        return nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgTaskSetting);
                    }
                case nmMainVerbs.nmVerbViewNavTasks:
                    {
                        // The Tasks verb covers three pages and is enabled when any one of them is
                        // enabled. For example, it stays enabled while only the task log page is
                        // enabled.
                        return nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgTasks) || nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgTaskLog) || nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgTaskStatus);
                    }
                case nmMainVerbs.nmVerbViewNavParamStudy:
                    {
                        return nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgResults);
                    }
                case nmMainVerbs.nmVerbViewNavResults:
                    {
                        return nmNvgPnlCtl1.GetEnableState(nmNvgState.nmNvgReports);
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Reports a view verb as checked when the navigation panel's selected page matches. For
        /// nmVerbViewNavParams the page compared is nmNvgDecVars. Verbs outside the six return
        /// false.
        /// </summary>
        public bool DoVerbEnabledViewGroupChecked(nmMainVerbs mnVerb)
        {
            switch (mnVerb)
            {
                case nmMainVerbs.nmVerbViewNavPicture:
                    {
                        return nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgProject;
                    }
                case nmMainVerbs.nmVerbViewNavParams:
                    {
                        return nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgDecVars;
                    }
                case nmMainVerbs.nmVerbViewNavUI:
                    {
                        return nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgTaskSetting;
                    }
                case nmMainVerbs.nmVerbViewNavTasks:
                    {
                        // The Tasks verb is checked while any of the tasks, task status or task
                        // log pages is selected. GetSelectedID may be called up to three times
                        // here.
                        return (nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgTasks || nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgTaskStatus || nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgTaskLog);
                    }
                case nmMainVerbs.nmVerbViewNavParamStudy:
                    {
                        return nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgResults;
                    }
                case nmMainVerbs.nmVerbViewNavResults:
                    {
                        return nmNvgPnlCtl1.GetSelectedID() == nmNvgState.nmNvgReports;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        #endregion
        #region Common Main Verb Logic
        /// <summary>
        /// Closing needs a loaded project, no run in progress and SharedData.IsPlm false.
        /// nmVerbProjClose and DoVerbEnabledFile both use this check.
        /// </summary>
        protected bool DoVerbEnabledProjCloseCheck()
        {
            return (ProjExists && !IsRunning && !nmShared.SharedData.IsPlm);
        }
        /// <summary>
        /// Only the two project-settings verbs can ever report checked; every other verb returns
        /// false.
        /// </summary>
        public bool MainVerbChecked(nmSharedConst.nmMainVerbs mnVerb)
        {
            switch (mnVerb)
            {
                case nmMainVerbs.nmVerbProjSettingsShow:
                    {
                        return MainVerbCheckedProjSettingsShow();
                    }
                case nmMainVerbs.nmVerbProjSettingsPassword:
                    {
                        return MainVerbCheckedProjSettingsPassword();
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        /// <summary>
        /// Checked tracks whether the navigation panel shows the project page, not whether a
        /// project exists.
        /// </summary>
        private bool MainVerbCheckedProjSettingsShow()
        {
            return nmNvgPnlCtl1.GetVisibleState(nmNvgState.nmNvgProject);
        }
        private bool MainVerbCheckedProjSettingsPassword()
        {
            // Checked as soon as a ProjInfo exists and its Password is non-null.
            return ((ProjInfo != null) && (ProjInfo.Password != null));
        }
        /// <summary>
        /// Central enable dispatcher. Several verbs share one check: the open, reopen, samples,
        /// PM-mode open and SDS import verbs all use DoVerbEnabledProjOpen, and the
        /// post-processing, viewer settings, autosave and Rest save/open verbs all use
        /// DoVerbEnabledProjAutoSave. A value with no case of its own shows a not-implemented
        /// message box on every call, so a new nmMainVerbs member needs a case here.
        /// </summary>
        public bool MainVerbEnabled(nmSharedConst.nmMainVerbs mnVerb)
        {
            switch (mnVerb)
            {
                case nmMainVerbs.nmVerbProjNew:
                    {
                        return DoVerbEnabledProjNew();
                    }
                case nmMainVerbs.ProjOpenSamples:
                case nmMainVerbs.nmVerbProjOpen:
                    {
                        return DoVerbEnabledProjOpen();
                    }
                case nmMainVerbs.nmVerbReOpenPrj:
                    {
                        return DoVerbEnabledProjOpen();
                    }
                case nmMainVerbs.FileImportSDSConcept:
                case nmMainVerbs.nmVerbProjOpenPmMode:
                    {
                        return DoVerbEnabledProjOpen();
                    }
                // Close uses the IsPlm-aware check. Close-all goes through DoVerbEnabledProjClose
                // instead.
                case nmMainVerbs.nmVerbProjClose:
                    {
                        return DoVerbEnabledProjCloseCheck();
                    }
                case nmMainVerbs.nmVerbProjCloseAll:
                    {
                        return DoVerbEnabledProjClose();
                    }
                case nmMainVerbs.nmVerbProjDelete:
                    {
                        return DoVerbEnabledProjDelete();
                    }
                case nmMainVerbs.nmVerbProjSave:
                    {
                        return DoVerbEnabledProjSave();
                    }
                case nmMainVerbs.nmVerbProjSaveAs:
                    {
                        return DoVerbEnabledProjSaveAs();
                    }
                case nmMainVerbs.nmVerbProjPrint:
                    {
                        return DoVerbEnabledProjPrint();
                    }
                case nmMainVerbs.nmVerbProjProperties:
                    {
                        return DoVerbEnabledProjProps();
                    }
                case nmMainVerbs.nmVerbProjSettingsShow:
                    {
                        return true; // even exists or not TRUE -
                    }
                case nmMainVerbs.nmVerbProjSettingsPassword:
                    {
                        return true; //for any case
                    }
                case nmMainVerbs.nmVerbFileExportTable:
                    {
                        return DoVerbEnabledFileExportTable();
                    }
                case nmMainVerbs.nmVerbFileExportGraph:
                    {
                        return DoVerbEnabledFileExportGraph();
                    }
                case nmMainVerbs.nmVerbFileExportChart:
                    {
                        return DoVerbEnabledFileExportChart();
                    }
                case nmMainVerbs.nmVerbFileExportProjSettings:
                    {
                        return DoVerbEnabledFileExportProjectSettings();
                    }
                case nmMainVerbs.nmVerbFileExportTaskSettings:
                    {
                        return DoVerbEnabledFileExportTaskSettings();
                    }
                case nmMainVerbs.nmVerbFileExportParametric:
                    {
                        return DoVerbEnabledFileExportParametric();
                    }
                case nmMainVerbs.nmVerbFileExportInitPnt:
                    {
                        return DoVerbEnabledFileExportInitialPoint();
                    }
                case nmMainVerbs.nmVerbFileExportOldInitPnt:
                    {
                        return DoVerbEnabledFileExportInitialPointProtocol();
                    }
                case nmMainVerbs.nmVerbFileExportExternalParam:
                    {
                        return DoVerbEnabledFileExportExternalManagment();
                    }
                case nmMainVerbs.nmVerbFileConvert:
                    {
                        return DoVerbEnabledFileConvert();
                    }
                // These two verbs are enabled only when SharedData.IsPlm is true, which is the
                // opposite condition from the project-close check.
                case nmMainVerbs.FileImport:
                case nmMainVerbs.nmVerbFileClose:
                    {
                        return nmShared.SharedData.IsPlm;
                    }
                case nmMainVerbs.nmVerbFileExit:
                    {
                        return true;
                    }
                // Each view verb forwards its own value, so the enable rules live in
                // DoVerbEnabledViewGroup alone.
                case nmMainVerbs.nmVerbViewNavPicture:
                    {
                        return DoVerbEnabledViewGroup(nmMainVerbs.nmVerbViewNavPicture);
                    }
                case nmMainVerbs.nmVerbViewNavParams:
                    {
                        return DoVerbEnabledViewGroup(nmMainVerbs.nmVerbViewNavParams);
                    }
                case nmMainVerbs.nmVerbViewNavUI:
                    {
                        return DoVerbEnabledViewGroup(nmMainVerbs.nmVerbViewNavUI);
                    }
                case nmMainVerbs.nmVerbViewNavTasks:
                    {
                        return DoVerbEnabledViewGroup(nmMainVerbs.nmVerbViewNavTasks);
                    }
                case nmMainVerbs.nmVerbViewNavParamStudy:
                    {
                        return DoVerbEnabledViewGroup(nmMainVerbs.nmVerbViewNavParamStudy);
                    }
                case nmMainVerbs.nmVerbViewNavResults:
                    {
                        return DoVerbEnabledViewGroup(nmMainVerbs.nmVerbViewNavResults);
                    }
                case nmMainVerbs.nmVerbViewViewsBarShow:
                    {
                        return DoVerbEnabledViewViewsBarShow();
                    }
                case nmMainVerbs.nmVerbViewViewsBarHide:
                    {
                        return DoVerbEnabledViewViewsBarHide();
                    }
                // The three refresh verbs pass the verb on, so one method can tell them apart.
                case nmMainVerbs.nmVerbRefreshTasks:
                case nmMainVerbs.nmVerbRefreshStatus:
                case nmMainVerbs.nmVerbRefreshResults:
                    {
                        return DoVerbEnabledRefresh(mnVerb);
                    }
                case nmMainVerbs.nmVerbTaskSelect:
                    {
                        return DoVerbEnabledTaskSelect();
                    }
                case nmMainVerbs.nmVerbEnforceFinalization:
                    {
                        return DoVerbEnabledMakeAsAbnormal();
                    }
                case nmMainVerbs.nmVerbTerminate:
                    {
                        return DoVerbEnabledTerminate();
                    }
                case nmMainVerbs.nmVerbTryRestart:
                    {
                        return DoVerbEnabledTryRestart();
                    }
                case nmMainVerbs.nmVerbCrashInform:
                    {
                        return DoVerbEnabledCrashInform();
                    }
                case nmMainVerbs.nmVerbObjectProperties:
                    {
                        return DoVerbEnabledObjectProperties();
                    }
                case nmMainVerbs.nmVerbTaskAdd:
                    {
                        return DoVerbEnabledTaskAdd();
                    }
                case nmMainVerbs.nmVerbTaskModify:
                    {
                        return DoVerbEnabledTaskModify();
                    }
                case nmMainVerbs.nmVerbTaskProperties:
                    {
                        return DoVerbEnabledTaskProperties();
                    }
                case nmMainVerbs.nmVerbGridShowFilters:
                    {
                        return DoVerbEnabledGridShowFilters();
                    }
                case nmMainVerbs.nmVerbGridClearProtocol:
                    {
                        return DoVerbEnabledClearAllProtocol();
                    }
                case nmMainVerbs.nmVerbGridClearAllProtocol:
                    {
                        return DoVerbEnabledUseOldPoints();
                    }
                case nmMainVerbs.nmVerbTaskRun:
                    {
                        return DoVerbEnabledTaskRun();
                    }
                case nmMainVerbs.nmVerbParamStudioRun:
                    {
                        return DoVerbEnabledParametricStudioRun();
                    }
                case nmMainVerbs.nmVerbSingleCallRun:
                    {
                        return DoVerbEnabledSingleCallRun();
                    }
                case nmMainVerbs.nmVerbProcessBreak:
                    {
                        return DoVerbEnabledBreak();
                    }
                case nmMainVerbs.nmVerbEditCut:
                    {
                        return DoVerbEnabledEditCut();
                    }
                case nmMainVerbs.nmVerbEditCopy:
                    {
                        return DoVerbEnabledEditCopy();
                    }
                case nmMainVerbs.nmVerbEditInsert:
                    {
                        return DoVerbEnabledEditInsert();
                    }
                case nmMainVerbs.nmVerbEditDelete:
                    {
                        return DoVerbEnabledEditDelete();
                    }
                case nmMainVerbs.nmVerbEditSelectAll:
                    {
                        return DoVerbEnabledEditSelectAll();
                    }
                case nmMainVerbs.nmVerbEditSelectRow:
                    {
                        return DoVerbEnabledEditSelectRow();
                    }
                case nmMainVerbs.nmVerbGridSortAsc:
                    {
                        return DoVerbEnabledGridSortAsc();
                    }
                case nmMainVerbs.nmVerbGridSortDesc:
                    {
                        return DoVerbEnabledGridSortDesc();
                    }
                case nmMainVerbs.nmVerbGridMoveLeft:
                    {
                        return DoVerbEnabledGridMoveLeft();
                    }
                case nmMainVerbs.nmVerbGridMoveRight:
                    {
                        return DoVerbEnabledGridMoveRight();
                    }
                case nmMainVerbs.nmVerbGridWidthLess:
                    {
                        return DoVerbEnabledGridWidthLess();
                    }
                case nmMainVerbs.nmVerbGridWidthMore:
                    {
                        return DoVerbEnabledGridWidthMore();
                    }
                case nmMainVerbs.nmVerbGridHeightLess:
                    {
                        return DoVerbEnabledGridHeightLess();
                    }
                case nmMainVerbs.nmVerbGridHeightMore:
                    {
                        return DoVerbEnabledGridHeightMore();
                    }
                case nmMainVerbs.nmVerbGridPrecisionLess:
                    {
                        return DoVerbEnabledGridRazryadLess();
                    }
                case nmMainVerbs.nmVerbGridPrecisionMore:
                    {
                        return DoVerbEnabledGridRazryadMore();
                    }
                case nmMainVerbs.nmVerbGridInsertRow:
                    {
                        return DoVerbEnabledGridInsertRow();
                    }
                case nmMainVerbs.nmVerbFormatColumnFormat:
                    {
                        return DoVerbEnabledFormatColumnFormat();
                    }
                case nmMainVerbs.nmVerbFormatColumnAutoWidth:
                    {
                        return DoVerbEnabledFormatColumnAutoWidth();
                    }
                case nmMainVerbs.nmVerbFormatColumnHide:
                    {
                        return DoVerbEnabledFormatColumnHide();
                    }
                case nmMainVerbs.nmVerbFormatColumnUnhide:
                    {
                        return DoVerbEnabledFormatColumnUnhide();
                    }
                case nmMainVerbs.nmVerbFormatOrientationSwitch:
                    {
                        return DoVerbEnabledFormatOrientationSwitch();
                    }
                case nmMainVerbs.nmVerbFormatRowAutoHeight:
                    {
                        return DoVerbEnabledFormatRowAutoHeight();
                    }
                case nmMainVerbs.nmVerbGraphZoomLess:
                    {
                        return DoVerbEnabledGraphZoomLess();
                    }
                case nmMainVerbs.nmVerbGraphZoomMore:
                    {
                        return DoVerbEnabledGraphZoomMore();
                    }
                case nmMainVerbs.nmVerbGraphZoomReset:
                    {
                        return DoVerbEnabledGraphZoomReset();
                    }
                case nmMainVerbs.nmVerbGraphProp:
                    {
                        return DoVerbEnabledGraphProp();
                    }
                case nmMainVerbs.nmVerbGraphXY:
                    {
                        return DoVerbEnabledGraphXY();
                    }
                case nmMainVerbs.nmVerbGraphHist:
                    {
                        return DoVerbEnabledGraphHist();
                    }
                case nmMainVerbs.nmVerbGraphCriteria:
                    {
                        return DoVerbEnabledGraphCriteria();
                    }
                case nmMainVerbs.nmVerbGraphMatrix:
                    {
                        return DoVerbEnabledGraphMatrix();
                    }
                case nmMainVerbs.nmVerbGraphPicture:
                    {
                        return DoVerbEnabledGraphPicture();
                    }
                case nmMainVerbs.nmVerbGraphRadar:
                    {
                        return DoVerbEnabledGraphRadar();
                    }
                case nmMainVerbs.nmVerbGraphAddInitPnt:
                    {
                        return DoVerbEnabledAddInitPnt();
                    }
                case nmMainVerbs.nmVerbGraphShowFilters:
                    {
                        return DoVerbEnabledShowFilters();
                    }
                case nmMainVerbs.nmVerbHelpGraph:
                    {
                        return DoVerbEnabledGraphHelp();
                    }
                case nmMainVerbs.nmVerbHelpIndex:
                    {
                        return DoVerbEnabledHelpIndex();
                    }
                case nmMainVerbs.nmVerbHelpCheckUpdate:
                    {
                        return DoVerbEnabledHelpCheckUpdate();
                    }
                case nmMainVerbs.nmVerbHelpAbout:
                    {
                        return DoVerbEnabledAbout();
                    }
                case nmMainVerbs.CalcPostProcessing:
                case nmMainVerbs.ResultViewersSetting:
                case nmMainVerbs.nmVerbProjAutoSave:
                    {
                        return DoVerbEnabledProjAutoSave();
                    }
                case nmMainVerbs.nmVerbSnapshot:
                    {
                        return DoVerbEnabledSnapshot();
                    }
                case nmMainVerbs.CorporativeLicenseManager:
                case nmMainVerbs.nmVerbHelpRegister:
                    {
                        return DoVerbEnabledHelpRegister();
                    }
                // The interface language can be changed whenever no run is in progress.
                case nmMainVerbs.nmVerbSetLornetroMUILanguage:
                    {
                        return !IsRunning;
                    }
                case nmMainVerbs.nmVerbClearUI:
                    {
                        return true; // even exist or not
                    }
                case nmMainVerbs.nmVerbViewSetLO:
                    {
                        return true; // even exist or not
                    }
                // Rest save, save-as and open need a loaded project and no running process.
                case nmMainVerbs.nmVerbRestSave:
                case nmMainVerbs.nmVerbRestSaveAs:
                case nmMainVerbs.nmVerbRestOpen:
                    {
                        return DoVerbEnabledProjAutoSave();
                    }
                case nmMainVerbs.nmVerbRestore:
                    {
                        return true; // even exist or not
                    }
                case nmMainVerbs.nmVerbDataViewModeGrid:
                    {
                        return DoVerbEnabledDataViewModeGrid();
                    }
                case nmMainVerbs.nmVerbDataViewModeGridGraph:
                    {
                        return DoVerbEnabledDataViewModeGridGraph();
                    }
                case nmMainVerbs.nmVerbDataViewModeGraph:
                    {
                        return DoVerbEnabledDataViewModeGraph();
                    }
                case nmMainVerbs.nmVerbDataViewModeTracks:
                    {
                        return DoVerbEnabledDataViewModeTracks();
                    }
                // All five graph union modes share one check, and that check also unchecks
                // graph-mode buttons when it fails.
                case nmMainVerbs.nmVerbGraphUnionModeNone:
                case nmMainVerbs.nmVerbGraphUnionModeUE:
                case nmMainVerbs.nmVerbGraphUnionModePE:
                case nmMainVerbs.nmVerbGraphUnionModeEqui:
                case nmMainVerbs.nmVerbGraphUnionModeExps:
                    {
                        return DoVerbEnabledGraphUnionMode();
                    }
                case nmMainVerbs.ConfigDefaultSettings:
                case nmMainVerbs.nmVerbRestOptions:
                    {
                        return true; // even exist or not
                    }
                // EnumBegin and EnumEnd only bound the enum. Asking about them shows a message box
                // and returns false.
                case nmMainVerbs.EnumBegin:
                case nmMainVerbs.EnumEnd:
                    {
                        nmMsgBoxMethodNotImpl.Show("call the EnumBegin or EnumEnd elem for nmMainVerbs enum");
                        return false;
                    }
                default:
                    {
                        nmMsgBoxMethodNotImpl.Show("call the unknown elem for nmMainVerbs enum");
                        return false;
                    }
            }
        }
        /// <summary>
        /// Registration, and the corporate license manager routed here too, stay available until a
        /// run starts.
        /// </summary>
        protected bool DoVerbEnabledHelpRegister()
        {
            return !IsRunning;
        }
        /// <summary>
        /// A snapshot needs a project and is allowed even while a run is in progress.
        /// </summary>
        protected bool DoVerbEnabledSnapshot()
        {
            return ProjExists;
        }
        /// <summary>
        /// Needs a project and no run in progress.
        /// </summary>
        protected bool DoVerbEnabledProjAutoSave()
        {
            return ProjExists && !IsRunning;
        }
        /// <summary>
        /// Table export needs a current grid with ColCount not negative, at least two rows and
        /// Visible true. The grid object is cast to nmGridCtl, so any other type stored in
        /// oCurrentGrid throws InvalidCastException.
        /// </summary>
        protected bool DoVerbEnabledFileExportTable()
        {
            if (m_ProjInfo == null)
            {
                return false;
            }

            object oGrid = m_ProjInfo.oCurrentGrid;

            if (oGrid == null)
            {
                return false;
            }

            nmGridCtl ctlGrid = (nmGridCtl)oGrid;

            // Only a negative column count fails here, so a grid reporting zero columns passes
            // this step.
            if (ctlGrid.ColCount < 0)
            {
                return false;
            }

            // For example, RowCount 1 disables export and RowCount 2 enables it, provided the grid
            // is visible.
            if (ctlGrid.RowCount <= 1)
            {
                return false;
            }

            if (!ctlGrid.Visible)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Project settings export needs m_ProjInfo and at least one model.
        /// </summary>
        protected bool DoVerbEnabledFileExportProjectSettings()
        {
            if (m_ProjInfo == null || m_ProjInfo.Models.Count <= 0)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Task settings export also needs a task collection with at least one task and a selected
        /// task. The null and count checks come first, so SelectedExists is never read on a null
        /// collection.
        /// </summary>
        protected bool DoVerbEnabledFileExportTaskSettings()
        {
            if (m_ProjInfo == null || m_ProjInfo.Models.Count <= 0)
            {
                return false;
            }

            if (m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only chart, grid and grid-with-chart map to a toolbar button; every other presentation
        /// returns null.
        /// </summary>
        protected ToolStripButton ToolBarButtonByViewType(RestCurVisPresentation viewType)
        {
            switch (viewType)
            {
                case RestCurVisPresentation.PresChart:
                    {
                        return tbbViewModeGraph;
                    }
                case RestCurVisPresentation.PresGrid:
                    {
                        return tbbViewModeGrid;
                    }
                case RestCurVisPresentation.PresGridChart:
                    {
                        return tbbViewModeGridGraph;
                    }
                default:
                    {
                        return null;
                    }
            }
        }
        /// <summary>
        /// View-mode check for the three data view buttons. It is true on the status and
        /// parameter-studies pages, and on the results page unless the selected task's grid tab is
        /// Pareto information. When the check fails while the matching button is checked, the
        /// button is unchecked. For example, on the results page with tab PresParetoInformation a
        /// checked tbbViewModeGraph is cleared and false is returned.
        /// </summary>
        protected bool DoVerbEnabledDataViewModeXXX(RestCurVisPresentation viewType)
        {
            // m_ProjInfo.Tasks is read without a null check, so this step expects the task
            // collection to exist whenever m_ProjInfo does.
            if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }

            ToolStripButton toolBarButton = ToolBarButtonByViewType(viewType);

            bool bProperStatus = false;

            switch (nmDetailCtl1.CurrentNvgStatus)
            {
                case nmNvgState.nmNvgStatus:
                case nmNvgState.nmNvgParamStudies:
                    {
                        bProperStatus = true;
                        break;
                    }
                case nmNvgState.nmNvgResults:
                    {
                        // Same as CurrentTab != PresParetoInformation.
                        bProperStatus = (
                                (ResultCurrentTab.PresParetoInformation ==
                                 m_ProjInfo.Tasks.SelectedTask.GridSettings.CurrentTab) ?
                                false :
                                true);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            // The three wrappers below pass only presentations that ToolBarButtonByViewType maps,
            // so toolBarButton is never null here.
            if (!bProperStatus && toolBarButton.Checked)
            {
                toolBarButton.Checked = false;
            }
            return bProperStatus;
        }
        protected bool DoVerbEnabledDataViewModeGraph()
        {
            return DoVerbEnabledDataViewModeXXX(RestCurVisPresentation.PresChart);
        }
        protected bool DoVerbEnabledDataViewModeGrid()
        {
            return DoVerbEnabledDataViewModeXXX(RestCurVisPresentation.PresGrid);
        }
        protected bool DoVerbEnabledDataViewModeGridGraph()
        {
            return DoVerbEnabledDataViewModeXXX(RestCurVisPresentation.PresGridChart);
        }
        /// <summary>
        /// Tracks mode needs the results page, a selected task whose presentation is not
        /// chart-only, and a tab of all points, no-worse-than-base or nondominated points. It also
        /// needs a current grid that is visible. The Pareto and summary tabs, and any other tab,
        /// disable it.
        /// </summary>
        private bool DoVerbEnabledDataViewModeTracksInternal()
        {
            if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }

            if (nmNvgState.nmNvgResults != nmDetailCtl1.CurrentNvgStatus)
            {
                return false;
            }

            if (RestCurVisPresentation.PresChart ==
                m_ProjInfo.Tasks.SelectedTask.CurrentPresentation)
            {
                return false;
            }

            switch (m_ProjInfo.Tasks.SelectedTask.GridSettings.CurrentTab)
            {
                case ResultCurrentTab.PresAllPnts:
                case ResultCurrentTab.PresNoWorseThenBase:
                case ResultCurrentTab.PresNondominated:
                    {
                        if (m_ProjInfo.oCurrentGrid == null)
                        {
                            return false;
                        }
                        // The grid object is cast to nmGridCtl, the same as in the grid checks
                        // elsewhere in this file.
                        if (!((nmGridCtl)m_ProjInfo.oCurrentGrid).Visible)
                        {
                            return false;
                        }
                        break;
                    }
                case ResultCurrentTab.PresParetoInformation:
                case ResultCurrentTab.PresSummaryInformation:
                default:
                    {
                        return false;
                    }
            }
            return true;
        }
        /// <summary>
        /// Wraps the tracks check and unchecks tbbViewModeTracks whenever the check fails.
        /// </summary>
        protected bool DoVerbEnabledDataViewModeTracks()
        {
            bool bRes = DoVerbEnabledDataViewModeTracksInternal();

            if (!bRes && tbbViewModeTracks.Checked)
            {
                tbbViewModeTracks.Checked = false;
            }
            return bRes;
        }

        /// <summary>
        /// Union modes need the results, parameter-studies or status page, and a presentation that
        /// is not grid-only. The presentation comes from the selected task on the results page and
        /// from the parameter-studio setting on the other two pages. Chart or grid-with-chart
        /// enables the modes. For example, on the status page with ParamStudioCurrentPresentation
        /// equal to PresGrid the result is false.
        /// </summary>
        protected bool DoVerbEnabledGraphUnionModeInternal()
        {
            if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }

            if ((nmNvgState.nmNvgResults != nmDetailCtl1.CurrentNvgStatus &&
                    nmNvgState.nmNvgParamStudies != nmDetailCtl1.CurrentNvgStatus &&
                    nmNvgState.nmNvgStatus != nmDetailCtl1.CurrentNvgStatus))
            {
                return false;
            }

            // This PresGrid start value is always replaced, because the page is one of the three
            // accepted above.
            RestCurVisPresentation curPresentation = RestCurVisPresentation.PresGrid;
            if (nmNvgState.nmNvgResults == nmDetailCtl1.CurrentNvgStatus)
            {
                curPresentation = m_ProjInfo.Tasks.SelectedTask.CurrentPresentation;
            }

            if (nmNvgState.nmNvgStatus == nmDetailCtl1.CurrentNvgStatus ||
                nmNvgState.nmNvgParamStudies == nmDetailCtl1.CurrentNvgStatus)
            {
                curPresentation = m_ProjInfo.ParamStudioCurrentPresentation;
            }

            if ((curPresentation == RestCurVisPresentation.PresGrid))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// When union modes are disabled, the first checked button among modes 1, 2, 3, 4 and 6 is
        /// unchecked, then the method returns. Only one button is cleared per call, so a second
        /// checked button is cleared on a later call.
        /// </summary>
        protected bool DoVerbEnabledGraphUnionMode()
        {
            bool bRes = DoVerbEnabledGraphUnionModeInternal();
            if (false == bRes)
            {
                if (tbbGraphMode1.Checked)
                {
                    tbbGraphMode1.Checked = false;
                    return bRes;
                }

                if (tbbGraphMode2.Checked)
                {
                    tbbGraphMode2.Checked = false;
                    return bRes;
                }

                if (tbbGraphMode3.Checked)
                {
                    tbbGraphMode3.Checked = false;
                    return bRes;
                }

                if (tbbGraphMode4.Checked)
                {
                    tbbGraphMode4.Checked = false;
                    return bRes;
                }

                if (tbbGraphMode6.Checked)
                {
                    tbbGraphMode6.Checked = false;
                    return bRes;
                }
            }
            return bRes;
        }

        //==========================================================
        public bool IsUnknownProjMode => !(ProjectMode == nmProjectMode.Macro || (ProjectMode == nmProjectMode.Optimizer));
        /// <summary>
        /// File verbs need a known project mode plus the same conditions as closing a project.
        /// </summary>
        protected bool DoVerbEnabledFile()
        {
            if (IsUnknownProjMode)
            {
                return false;
            }

            return (DoVerbEnabledProjCloseCheck());
        }
        /// <summary>
        /// Returns false in every state, so nmVerbFileConvert is never enabled.
        /// </summary>
        protected bool DoVerbEnabledFileConvert()
        {
            return false;
        }
        /// <summary>
        /// Chart export needs project info, an existing project-page control in the detail panel
        /// and a non-null image from GetProjChartImage. The image is fetched on every enable query.
        /// </summary>
        protected bool DoVerbEnabledFileExportChart()
        {
            if (m_ProjInfo == null)
            {
                return false;
            }

            if (nmDetailCtl1.ControlByIndex(nmNvgState.nmNvgProject) == null)
            {
                return false;
            }

            return (GetProjChartImage() != null);
        }
        /// <summary>
        /// Graph export needs only project info with a current graph object; running state does not
        /// matter.
        /// </summary>
        protected bool DoVerbEnabledFileExportGraph()
        {
            if (m_ProjInfo == null)
            {
                return false;
            }

            if (m_ProjInfo.oCurrentGraph == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Parametric export needs no running process and the parameter-studies or status page on
        /// screen. The final answer comes from the parameter-studies control, which is consulted
        /// even while the status page is the one shown.
        /// </summary>
        protected bool DoVerbEnabledFileExportParametric()
        {
            if (m_ProjInfo == null)
            {
                return false;
            }

            if (IsRunning)
            {
                return false;
            }

            if ((nmNvgState.nmNvgParamStudies != nmDetailCtl1.CurrentNvgStatus) &&
                 (nmNvgState.nmNvgStatus != nmDetailCtl1.CurrentNvgStatus))
            {
                return false;
            }

            // ControlByIndex may return null for a page not yet created; casting null is allowed
            // and is caught by the check below.
            nmParamStudies.nmParamStudiesCtl pCtl =
                (nmParamStudies.nmParamStudiesCtl)nmDetailCtl1.ControlByIndex(nmNvgState.nmNvgParamStudies);
            if (pCtl == null)
            {
                return false;
            }

            return pCtl.IsParametricExportEnable();

        }
        /// <summary>
        /// Old initial-point protocol export needs models, no run, a selected task and the
        /// task-setting page on screen. The task-setting control then makes the final decision. The
        /// checks run in this order so each one only reads what the earlier ones have confirmed.
        /// </summary>
        protected bool DoVerbEnabledFileExportInitialPointProtocol()
        {
            if (m_ProjInfo == null || m_ProjInfo.Models.Count <= 0)
            {
                return false;
            }

            if (IsRunning)
            {
                return false;
            }

            if (m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }

            if (nmNvgState.nmNvgTaskSetting != nmDetailCtl1.CurrentNvgStatus)

            {
                return false;
            }

            nmTaskSetting.nmTaskSettingCtl pCtl =
                (nmTaskSetting.nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmNvgState.nmNvgTaskSetting);
            if (pCtl == null)
            {
                return false;
            }

            return pCtl.IsInitialPointProtocolExportEnable();
        }
        /// <summary>
        /// Same gate as the protocol export above, but the task-setting control's
        /// IsInitialPointExportEnable makes the final decision.
        /// </summary>
        protected bool DoVerbEnabledFileExportInitialPoint()
        {
            if (m_ProjInfo == null || m_ProjInfo.Models.Count <= 0)
            {
                return false;
            }

            if (IsRunning)
            {
                return false;
            }

            if (m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }

            if (nmNvgState.nmNvgTaskSetting != nmDetailCtl1.CurrentNvgStatus)

            {
                return false;
            }

            nmTaskSetting.nmTaskSettingCtl pCtl =
                (nmTaskSetting.nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmNvgState.nmNvgTaskSetting);
            if (pCtl == null)
            {
                return false;
            }

            return pCtl.IsInitialPointExportEnable();
        }
        /// <summary>
        /// External parameter export needs only models and no running process; no particular page
        /// is required.
        /// </summary>
        protected bool DoVerbEnabledFileExportExternalManagment()
        {
            if (m_ProjInfo == null || m_ProjInfo.Models.Count <= 0)
            {
                return false;
            }

            if (IsRunning)
            {
                return false;
            }

            return true;
        }
        //==========================================================
        protected bool DoVerbEnabledEditSelectAll()
        {
            // Select-all uses the table-export grid checks but skips the visibility check, so a
            // hidden grid with two or more rows still enables it.
            if (m_ProjInfo == null)
            {
                return false;
            }

            object oGrid = m_ProjInfo.oCurrentGrid;

            if (oGrid == null)
            {
                return false;
            }

            nmGridCtl ctlGrid = (nmGridCtl)oGrid;

            if (ctlGrid.ColCount < 0)
            {
                return false;
            }

            if (ctlGrid.RowCount <= 1)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Row auto-height applies the same grid checks as select-all, visibility excluded.
        /// </summary>
        protected bool DoVerbEnabledFormatRowAutoHeight()
        {
            if (m_ProjInfo == null)
            {
                return false;
            }

            object oGrid = m_ProjInfo.oCurrentGrid;

            if (oGrid == null)
            {
                return false;
            }

            nmGridCtl ctlGrid = (nmGridCtl)oGrid;

            if (ctlGrid.ColCount < 0)
            {
                return false;
            }

            if (ctlGrid.RowCount <= 1)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Select-row applies the same grid checks, again without requiring a visible grid.
        /// </summary>
        protected bool DoVerbEnabledEditSelectRow()
        {
            if (m_ProjInfo == null)
            {
                return false;
            }

            object oGrid = m_ProjInfo.oCurrentGrid;

            if (oGrid == null)
            {
                return false;
            }

            nmGridCtl ctlGrid = (nmGridCtl)oGrid;

            if (ctlGrid.ColCount < 0)
            {
                return false;
            }

            if (ctlGrid.RowCount <= 1)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Help index is always available.
        /// </summary>
        protected bool DoVerbEnabledHelpIndex()
        {
            return true;
        }
        /// <summary>
        /// The update check is blocked while a run is in progress.
        /// </summary>
        protected bool DoVerbEnabledHelpCheckUpdate()
        {
            return !IsRunning;
        }
        /// <summary>
        /// About is always available.
        /// </summary>
        protected bool DoVerbEnabledAbout()
        {
            return true;
        }

        /// <summary>
        /// Rejects a task file when any parameter name repeats across the input and output lists
        /// together, ignoring case. For example, an input named "Mass" and an output named "mass"
        /// make it return false. The root must contain both container elements, and each parameter
        /// must have a name attribute. Otherwise the null that Element or Attribute returns makes
        /// the call throw NullReferenceException.
        /// </summary>
        private bool AdditionalValidateXMLTaskFile(XElement root)
        {
            List<XElement> allXmlEl = new List<XElement>();
            allXmlEl.AddRange(root.Element("ProjectInputParameters").Elements("ProjectInputParameter"));
            allXmlEl.AddRange(root.Element("ProjectOutputParameters").Elements("ProjectOutputParameter"));

            HashSet<string> allParameterNames = new HashSet<string>();
            foreach (XElement xEl in allXmlEl)
            {
                // ToLower uses the current culture, so which names count as duplicates can depend
                // on the culture.
                string paramName = xEl.Attribute("name").Value.ToLower();
                if (allParameterNames.Contains(paramName))
                    return false;

                allParameterNames.Add(paramName);
            }

            return true;
        }

        /// <summary>
        /// Loads the XML file and validates it against the XSD, which is registered with an empty
        /// target namespace. Any validation event turns the result into null. A missing file,
        /// malformed XML or an unreadable schema throws instead of returning null.
        /// </summary>
        private XDocument LoadAndValidateXMLFile(string sPathToXml, string sPathToXSD)
        {
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add("", sPathToXSD);
            XDocument xdoc = XDocument.Load(sPathToXml);
            bool bIsBadXML = false;
            // The handler receives warnings as well as errors and does not look at severity, so a
            // warning alone also rejects the document.
            xdoc.Validate(schemas, (o, ext) => bIsBadXML = true);
            if (bIsBadXML)
                return null;
            return xdoc;
        }

        /// <summary>
        /// Convenience overload that discards the other two out values of the full LoadTaskXmlFile.
        /// </summary>
        private bool LoadTaskXmlFile(string sFullPathToTaskXmlFile, out OptDataIn odiTask)
        {
            return LoadTaskXmlFile(sFullPathToTaskXmlFile, out odiTask, out _, out _);
        }
        #endregion
    }
}
