/*
 * Keeps the main form's menus in step with the state held by nmMainCtl1, and handles form loading,
 * the window caption, closing a project and saving or restoring window placement in the registry.
 * ResetMainMenuItemsEnable asks the control about each menu verb and copies the answers into the
 * items' Enabled, Checked and Visible properties. Several parent menus are then enabled when any
 * of their listed children is. frmMain_Load restores settings, refreshes the menus and caption,
 * and forces a "." decimal separator on the thread culture. Its last step subscribes to the
 * project's dirty-change event, whose handler marks the control dirty, refreshes the menus and
 * caption and saves settings again.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;

using nmShared;
using nmProjInfo;
using nmMUI;
using nmRegMUIConst;

using iosoLog;
using norteNo;
using nmMainCtl = nmMain.nmMainCtl;

using nmWinControls;

namespace soldelin
{
    public partial class frmMain : nmForm
    {
        //-----------------------------------------------------------------------
        protected void ResetMainMenuItemsEnable()
        {
            // Most items take Enabled directly from MainVerbEnabled for their verb, so the rules
            // for when a command is available live in nmMainCtl1 and this method only mirrors
            // them.
            mniFileNew.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjNew);
            mniFileOpen.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjOpen);
            mniFileRestore.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjRestore);  
            mniFileClose.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjClose);
            mniFileDelete.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbDeleteProject);
            mniFilePrint.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbPrintToPrinter);
            mniFileSave.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjSave);  
            // The chained assignment gives all three Save As variants the single mbProjSaveAs
            // answer, so they are always enabled or disabled together.
            mniFileSaveAsContainer.Enabled =
            mniFileSaveAsTemplate.Enabled = 
                mniFileSaveAs.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjSaveAs);
            // Save Report depends only on a project info object being loaded, not on a verb.
            mniFileSaveReport.Enabled = nmMainCtl1.ProjInfo != null;
            mniProjSnapshot.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCreateSnapshot);
            // The whole project menu is disabled while a run is in progress, even when a project
            // exists.
            mniProj.Enabled = nmMainCtl1.ProjExists && !nmMainCtl1.IsRunning;
            mniParametricStudioRun.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbParametricStudioRun);
            mniTaskSelect.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbTaskSelect);
            mniTaskRun.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbTaskRun);                                   
            // Break needs both the verb and a running task calculation; the verb alone does not
            // enable it.
            mniCalculateBreak.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCalcBrake)
                                                                                                && nmMainCtl1.TaskCalcIsRunning;
            // For the views bar the verb answer sets the check mark, not the enabled state.
            mniViewViewsBar.Checked = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewToolBar);
            mniViewAutoRefresh.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewAutoRefreshGridSettings);
            mniRefresh.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewRefresh);
            // _bIsARfrshSet is true only while the check mark is assigned here and false again
            // right after, so code that runs during the assignment can tell the change comes from
            // this refresh.
            _bIsARfrshSet = true;
            mniViewAutoRefresh.Checked = nmMainCtl1.IsAutoRefreshGridSettingsCurTask();
            _bIsARfrshSet = false;
            mniViewProjectSettings.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewProjectSettings);            
            mniViewParametricStudios.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewPSs);
            mniViewTaskSettings.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewTaskSettings);
            mniViewStatus.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewStatus);
            mniViewResults.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewResults);
            mniViewProtocol.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewProtocol);
            // Check marks for the view group come from a separate query, so an item can end up
            // checked while disabled.
            mniViewProjectSettings.Checked = nmMainCtl1.DoVerbEnabledViewGroupChecked(nmSharedConst.nmMainVerbs.mbViewProjectSettings);
            mniViewParametricStudios.Checked = nmMainCtl1.DoVerbEnabledViewGroupChecked(nmSharedConst.nmMainVerbs.mbViewPSs);
            mniViewTaskSettings.Checked = nmMainCtl1.DoVerbEnabledViewGroupChecked(nmSharedConst.nmMainVerbs.mbViewTaskSettings);
            mniViewStatus.Checked = nmMainCtl1.DoVerbEnabledViewGroupChecked(nmSharedConst.nmMainVerbs.mbViewStatus);
            mniViewResults.Checked = nmMainCtl1.DoVerbEnabledViewGroupChecked(nmSharedConst.nmMainVerbs.mbViewResults);
            mniViewProtocol.Checked = nmMainCtl1.DoVerbEnabledViewGroupChecked(nmSharedConst.nmMainVerbs.mbViewProtocol);
            mniViewZoom.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewZoomMenuInit);
            // The project settings items are refreshed by their own method in the middle of this
            // sequence.
            ResetProjSettingsMenuItemsEnable();
            mniTaskAddTask.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbTaskAdd);
            mniTaskModifiTask.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbTaskModify);
            mniTaskProperties.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbTaskProperties);
            mniCalculateMakeAsAbnormal.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCalcMakeAsAbnormal);
            mniCalculateTerminate.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCalcTerminate);
            mniCalculateTryRestart.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCalcTryRestart);
            mniCalculateCrashInform.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCalcCrashInform);
            // Both items are always enabled. Their check marks are updated only when a project is
            // loaded, so with no project they keep whatever state they had before.
            mniUseOldPoints.Enabled = mniCalculateSaveFileModeIsActive.Enabled = true;
            if (nmMainCtl1.ProjInfo != null)
            {
                mniCalculateSaveFileModeIsActive.Checked =
                    nmMainCtl1.ProjInfo.SafeFileModeIsActive;
                mniUseOldPoints.Checked =
                    nmMainCtl1.ProjInfo._bUseAlreadyCountedPoints;
            }
            mniHelpIndex.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbHelpInxexInvoke);
            mniHelpAboutSoldeLin.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbAboutSoldeLin);
            // Column items are set by their own method, and this call must come first because
            // mniFormatColumn.Enabled is read below when the Format menu's state is computed.
            ResetFormatColumnMenuItemsEnable();
            mniFormatRow.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewRows);
            mniFormatRowAutoHeight.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbViewRowsAutoHeightExec);
            mniFormatOrientation.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbOrientationChange);
            mniFormatGraph.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbGraphViewOps);
            mniFormatGraphProperties.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbGraph);            
            mniFormatGraphObjective.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbGraphObjective);            
            // The Format menu is enabled when any of the listed child items is enabled.
            mniFormat.Enabled = mniFormatColumn.Enabled || mniFormatRow.Enabled || mniFormatGraph.Enabled
                || mniFormatOrientation.Enabled || mniFormatOrientation.Enabled || mniFormatGraph.Enabled || mniFormatGraphProperties.Enabled;
            
            // Each graph mode item is checked according to GetCurrentGraphMode for its own mode
            // verb.
            mniFormatGraphXY.Checked = nmMainCtl1.GetCurrentGraphMode(nmSharedConst.nmMainVerbs.mbGraphModeXY);
            mniFormatGraphHistgr.Checked = nmMainCtl1.GetCurrentGraphMode(nmSharedConst.nmMainVerbs.mbGraphModeHistogr);
            mniFormatGraphObjective.Checked = nmMainCtl1.GetCurrentGraphMode(nmSharedConst.nmMainVerbs.mbGraphObjective);
            mniFormatGraphMatrix.Checked = nmMainCtl1.GetCurrentGraphMode(nmSharedConst.nmMainVerbs.mbGraphModeMatrix);
            mniFormatGraphPicture.Checked = nmMainCtl1.GetCurrentGraphMode(nmSharedConst.nmMainVerbs.mbGraphModePicture);

            mniDataSortAsc.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbDataSortAscend);
            mniDataSortDesc.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbDataSortDescend);
            mniDataFilter.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbDataFilter);
            // The Data menu is enabled if any of its three commands is.
            mniData.Enabled = mniDataSortAsc.Enabled || mniDataSortDesc.Enabled || mniDataFilter.Enabled;
           
            mniEditCut.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbEditCutPrev);
            mniEditCopy.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbEditCopyPrev);
            mniEditPaste.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbEditPastePrev);
            mniEditDelete.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbEditDelete);
            // Find is queried through ProjectVerbEnabled with a project-settings verb, unlike the
            // neighbouring edit items.
            mniEditFind.Enabled = nmMainCtl1.ProjectVerbEnabled(nmSharedConst.nmProjSettingsAutoVerbs.mbEditFind);
            mniEditSelectAll.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbEditSelectAll);
            mniEditObjectProperties.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbObjectProperties);
            mniEditSelectRow.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbEditSelectRow);
            // The Edit menu is enabled when any of the listed edit items is enabled.
            mniEdit.Enabled = mniEditCut.Enabled || mniEditCopy.Enabled || mniEditPaste.Enabled
              || mniEditDelete.Enabled || mniEditFind.Enabled || mniEditObjectProperties.Enabled || mniEditSelectRow.Enabled;
 
            // A recent-project entry is shown only outside the unknown project mode, when its slot
            // is non-null, not blank after Trim, and names an existing file. The null test must
            // come first so Trim is never called on null. Example: a slot holding "   " trims to
            // "" and the entry stays hidden.
            mniFileOldPrj1.Visible = !nmMainCtl1.IsUnknownProjMode &&
                             nmMainCtl1.m_strOldOpenPrjcts[0] != null &&
                             nmMainCtl1.m_strOldOpenPrjcts[0].Trim() != "" &&
                             System.IO.File.Exists(nmMainCtl1.m_strOldOpenPrjcts[0]);
            // The text is set even when the entry is hidden. Enabling follows the Open verb. The
            // four slots read here require m_strOldOpenPrjcts to hold at least four elements.
            mniFileOldPrj1.Text = nmMainCtl1.m_strOldOpenPrjcts[0];
            mniFileOldPrj1.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjOpen);
            mniFileOldPrj2.Visible =!nmMainCtl1.IsUnknownProjMode && 
                             nmMainCtl1.m_strOldOpenPrjcts[1] != null &&
                             nmMainCtl1.m_strOldOpenPrjcts[1].Trim() != "" &&
                             System.IO.File.Exists(nmMainCtl1.m_strOldOpenPrjcts[1]);
            mniFileOldPrj2.Text = nmMainCtl1.m_strOldOpenPrjcts[1];
            mniFileOldPrj2.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjOpen);
            mniFileOldPrj3.Visible = !nmMainCtl1.IsUnknownProjMode && 
                             nmMainCtl1.m_strOldOpenPrjcts[2] != null &&
                             nmMainCtl1.m_strOldOpenPrjcts[2].Trim() != "" &&
                             System.IO.File.Exists(nmMainCtl1.m_strOldOpenPrjcts[2]);
            mniFileOldPrj3.Text = nmMainCtl1.m_strOldOpenPrjcts[2];
            mniFileOldPrj3.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjOpen);
            mniFileOldPrj4.Visible = !nmMainCtl1.IsUnknownProjMode && 
                             nmMainCtl1.m_strOldOpenPrjcts[3] != null &&
                             nmMainCtl1.m_strOldOpenPrjcts[3].Trim() != "" &&
                             System.IO.File.Exists(nmMainCtl1.m_strOldOpenPrjcts[3]);
            mniFileOldPrj4.Text = nmMainCtl1.m_strOldOpenPrjcts[3];
            mniFileOldPrj4.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjOpen);
            // The separator before the recent list is visible only when at least one recent entry
            // is visible.
            mniFileSeparator5.Visible = mniFileOldPrj1.Visible || mniFileOldPrj2.Visible ||
                                        mniFileOldPrj3.Visible || mniFileOldPrj4.Visible;
            mniFileExportTable.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileGrid);
            mniFileExportGraph.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileGraph);
            mniFileExportChart.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileChart);
            mniFileExportProjectSetting.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFilePSettings);
            mniFileExportTaskSettings.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileTSettings);
            mniFileExportInitialPoint.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileInitialPoint);
            mniFileExportParametric.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileParametric);
            mniFileExportInitialPointProtocol.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileProtocolOfInitialPoints);
            mniFileExportExternalManagment.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbExportToFileExternalManagment);
            // The Export submenu is enabled when any of the listed export items is.
            mniFileExport.Enabled = mniFileExportTable.Enabled || mniFileExportGraph.Enabled ||
                                    mniFileExportChart.Enabled || mniFileExportProjectSetting.Enabled ||
                                    mniFileExportTaskSettings.Enabled || mniFileExportInitialPointProtocol.Enabled ||
                                    mniFileExportParametric.Enabled || mniFileExportInitialPoint.Enabled;
            // For the import item the verb controls visibility, not Enabled. The base import menu
            // combines that item's Enabled value with the SDS concept item.
            mniFileImport.Visible = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbImportFromFile);
            mniImportFromSDSConcept.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbImportFromSDSConcept);            
            mniFileImportBase.Enabled = mniFileImport.Enabled || mniImportFromSDSConcept.Enabled;
            mniFileConvert.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbConvertFromLastVersion);
            mniProjAutoSave.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjAutoSaveLastModification); 
            // GetEnabledCalculateStatus reads Enabled values assigned above, so it must run after
            // them.
            mniCalculate.Enabled = GetEnabledCalculateStatus();
            mniProjResultViewers.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjResultsViewersWatchList);
            mniProjCalcPostProcess.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjPostProcessExpr);
            // The password item follows the project menu's enabled state; its check mark comes
            // from MainVerbChecked.
            mniProjSettingsPassword.Enabled = mniProj.Enabled;
            mniProjSettingsPassword.Checked = nmMainCtl1.MainVerbChecked(nmSharedConst.nmMainVerbs.mbProjSettingsPassword);
            
            mniHelpUpdateCheck.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbCheckForUpdates);
            mniHelpRegistration.Enabled = nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbRegistrationInvoke);
            // The optimization tasks submenu is enabled when any of the four task items is.
            mniProjOptimizationTasks.Enabled = mniTaskAddTask.Enabled || mniTaskModifiTask.Enabled
                                                || mniTaskProperties.Enabled || mniTaskSelect.Enabled;

            // Samples are shown only when the additional-file path is non-null and non-empty and
            // opening projects is allowed; the null test guards the Length check.
            string dirPath = nmGetAdditionalFilePath.GetAdditionalFilePath();
            mniOpenSamples.Visible = dirPath != null && dirPath.Length > 0 &&
                                     nmMainCtl1.MainVerbEnabled(nmSharedConst.nmMainVerbs.mbProjOpen);

        }
        //-----------------------------------------------------------------------
        private bool GetEnabledCalculateStatus()
        {
            
            // True when any of the seven calculation items is enabled. It relies on those items
            // having been refreshed earlier in ResetMainMenuItemsEnable.
            return 
                mniParametricStudioRun.Enabled || 
                mniTaskRun.Enabled || 
                mniCalculateBreak.Enabled || 
                mniCalculateMakeAsAbnormal.Enabled || 
                mniCalculateTerminate.Enabled || 
                mniCalculateTryRestart.Enabled || 
                mniCalculateCrashInform.Enabled; 
        }
        //-----------------------------------------------------------------------
        protected void ResetFormCaption()
        {             
            // The caption text comes from the control, and Tag is set to the program name
            // constant.
            Text = nmMainCtl1.GetFormCaption(false);
            Tag = nmMUISupportForm.csProgramName;
        }
        //-----------------------------------------------------------------------
        protected bool ProjClose()
        {
            // While a run is in progress the control is first asked to break it. If that fails,
            // false is returned and no close is attempted. With nothing running, the result is
            // simply that of the close verb.
            if (nmMainCtl1.IsRunning &&
                !nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.mbCalcBrake))
            {
                return false;
            }
            return nmMainCtl1.DoMainVerb( nmSharedConst.nmMainVerbs.mbProjCloseExec);
        }

        //-----------------------------------------------------------------------
        public void RegSaveSettings(RegistryKey regKey)
        {
            // A null key is replaced by the application key under the current user; CreateSubKey
            // opens the key or creates it if absent.
            if (regKey == null)
                regKey = Registry.CurrentUser.CreateSubKey(nmMUIConst.csRegKeyAppName);

            // Form values go under a subkey named after the form's Name, and the control's
            // settings go under a nested subkey named after the control.
            RegistryKey formKey = regKey.CreateSubKey(Name);

            // The window state is always saved, but bounds only in the normal state. A maximized
            // or minimized window therefore leaves the last normal bounds in the registry.
            // Example: close while maximized and the previously saved Left, Top, Width and Height
            // remain.
            formKey.SetValue("WindowState", (int)WindowState);
            if (WindowState == FormWindowState.Normal)
            {
                formKey.SetValue("Left", Left);
                formKey.SetValue("Top", Top);
                formKey.SetValue("Width", Width);
                formKey.SetValue("Height", Height);
            }
            nmMainCtl1.RegSaveSettings(formKey.CreateSubKey(nmMainCtl1.Name));
        }

        //-----------------------------------------------------------------------
        public void RegLoadSettings(RegistryKey regKey)
        {
            if (regKey == null)
                regKey = Registry.CurrentUser.CreateSubKey(nmMUIConst.csRegKeyAppName);

            RegistryKey formKey = regKey.CreateSubKey(Name);

            // Current values serve as defaults when a name is absent. The int casts match the int
            // values written by RegSaveSettings. Bounds are applied before WindowState, so a saved
            // maximized state is restored over the normal bounds.
            Left = (int)formKey.GetValue("Left", Left);
            Top = (int)formKey.GetValue("Top", Top);
            Width = (int)formKey.GetValue("Width", Width);
            Height = (int)formKey.GetValue("Height", Height);
            WindowState = (FormWindowState)((int)formKey.GetValue("WindowState", (int)WindowState));
            // The minimum size is fixed after loading, whatever values were stored.
            MinimumSize = new Size(600,530);
             nmMainCtl1.RegLoadSettings(formKey.CreateSubKey(nmMainCtl1.Name));
        }

        //-----------------------------------------------------------------------
        private void frmMain_Load(object sender, EventArgs e)
        { 
            // The form stays disabled during initialization and is re-enabled just before
            // ParentInitFinished.
            Enabled = false;
            RegLoadSettings(null);
            mniHelpAboutSoldeLin.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelpAboutSoldeLin_Text + nmMainCtl1.ProgramName;
            ResetMainMenuItemsEnable();
            ResetFormCaption();
            // Disabled toolbar buttons are hidden when the matching menu item is unchecked, the
            // negation of its check mark.
            nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.mbViewHideDisabledToolBarButtons,
                                !nmiViewDisabledToolbarButtonsVisible.Checked, false);
            // The icon is loaded from this file name in the executable's directory.
            string iconFileName = "App.ico";

              this.Icon = new Icon(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), iconFileName));            

              // Each debug mode item compares the access mode with a different value, so at most
              // one of the three is checked.
              mniDebugModeSoldeLin.Checked = this.RegInfo.RegInfo.ProjectModeUserAccess ==
                                            nmSharedConst.nmProjectModeUserAccess.puaLornetro;
              mniDebugModeParallel.Checked = this.RegInfo.RegInfo.ProjectModeUserAccess ==
                                            nmSharedConst.nmProjectModeUserAccess.puaParallel;
              mniDebugModeFull.Checked = this.RegInfo.RegInfo.ProjectModeUserAccess ==
                                            nmSharedConst.nmProjectModeUserAccess.puaFull;

            //set decimal separator =".", display numbers for lornetro_mn 
            CultureInfo ci = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            // The culture is cloned first because the current culture's number format may be
            // read-only; the clone is writable. Example: under a culture with "," as separator,
            // 3.5 is then shown as "3.5" instead of "3,5".
            ci.NumberFormat.NumberDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = ci;
            if (nmRegInfo.IsActivated())
            {//activated
                // The data expiry check runs only when registration is activated.
                nmMainCtl1.CheckDataExpired();
            }
            Enabled = true;
            nmMainCtl1.ParentInitFinished();
            // When _onlyAct is set, the process is terminated right after initialization, skipping
            // activation, the external-management check and the event subscription.
            if (this._onlyAct)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                return;
            }
            Activate();
            BringToFront();
            // When external management has started but is not visible, the form is hidden and
            // InitializeAfterShown is called directly from here.
            if (lornetroExternalManagement.Started &&
                !lornetroExternalManagement.Visible)
            {
                Visible = false;
                InitializeAfterShown();
            }
            // The subscription comes last, so dirty changes made earlier during loading do not
            // reach the handler.
            nmProjInfoCls.DirtyChanged += nmProjInfoCls_DirtyChanged;
        }

        //-----------------------------------------------------------------------
        void nmProjInfoCls_DirtyChanged()
        {
            // A change back to dfNone is ignored. Any other flag marks the control dirty, where it
            // is set only if not already dirty.
            if (nmProjInfoCls.Dirty == nmProjInfoCls.DirtyFlags.dfNone)
                return;
            if (!nmMainCtl1.IsDirty)
                nmMainCtl1.IsDirty = true;
            // Toolbar, menus and caption are refreshed, then settings are written to the registry
            // on every dirty change.
            nmMainCtl1.ResetToolBarButtonsEnable();
            ResetMainMenuItemsEnable();
            ResetFormCaption();
            RegSaveSettings(null);
        }
        //-----------------------------------------------------------------------
    }
}
