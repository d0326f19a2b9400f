/*
 * Connects the main form's menu items to the main control nmMainCtl1. Most handlers pass one
 * nmMainVerbs value to DoMainVerb, or an nmProjSettingsAutoVerbs value to ProjectVerb, and leave
 * the work to the control. A few handlers keep check marks or dialogs on the form themselves.
 * ProcessCmdKey lets clipboard and delete keys reach a focused text box instead of menu shortcuts.
 * Two static handlers load the language (MUI) assembly from the path mLangHelper reports.
 * remoteControlTimer_Tick polls for external management: a mutex watchdog, an export-only run,
 * then a batch of commands, and finally UDP packets from _remoteControlReciver, with the timer
 * stopped while long work or modal boxes run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using nmMainCtl = nmMain.nmMainCtl;
using nmSharedConst;
using nmMUI;
using norteNo;
using nmWinControls;
using nmMUISupport = nmMUI.nmMUISupport;
using nmMUISupportForm = nmMUI.nmMUISupportForm;
using nmShared;
using nmRegMUIConst;
using nmProjInfo;
using nmMUIConst = nmRegMUIConst.nmMUIConst;
using mLangHelper = nmShared.nmLangHelper;
using nmNetworkTools;
using nmCore;
using lornetroProjTemplate = nmProjInfo.iosoProjTemplate;
using lornetroApproximationModelClient = nmProjInfo.iosoApproximationModelClient;
using System.Reflection.Emit;

namespace soldelin
{
	public partial class frmMain : nmWinControls.nmForm
	{
        /// <summary>
        /// Passes a single verb to nmMainCtl1.DoMainVerb, like most handlers in this part. Any
        /// checks or dialogs belong to the control, not to the form.
        /// </summary>
        private void mniCalculateMakeAsAbnormal_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbMakeAsAbnormal);
		}

		private void mniCalculateTerminate_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbTerminate);
		}

		private void mniCalculateTryRestart_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbTryRestart);
		}

		private void mniCalculateCrashInform_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbCrashInform);
		}

		private void mniCalculateSaveFileModeIsActive_Click(object sender, EventArgs e)
		{
			// Flips the check mark first and then copies the new state into the project, so the
			// menu and SafeFileModeIsActive always agree. ProjInfo is used without a null test, so
			// a project must be loaded.
			mniCalculateSaveFileModeIsActive.Checked = !mniCalculateSaveFileModeIsActive.Checked;

			nmMainCtl1.ProjInfo.SafeFileModeIsActive = mniCalculateSaveFileModeIsActive.Checked;
		}

		private void mniHelpContent_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbContent);
		}

		private void mniHelpIndex_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbIndex);
		}

		private void mniHelpAboutSoldeLin_Click(object sender, EventArgs e)
		{
			// Runs the About verb on the control first, then also shows frmAboutInProgDlg modally
			// with RegInfo and the current ProjectMode. The using block disposes the dialog once
			// it closes.
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbAbout);
            using (var dlg = new frmAboutInProgDlg(RegInfo, nmMainCtl1.ProjectMode))
                dlg.ShowDialog(this);
		}

		private void mniFileOldPrj1_Click(object sender, EventArgs e)
		{
			// The menu item's caption is used directly as the project file path. Casting sender
			// means the handler must be wired only to ToolStripMenuItem entries.
			string strFile = ((ToolStripMenuItem)sender).Text;

			// A path that no longer exists gets a localized error box and an early return, so the
			// open verb is never given a missing file.
			if (!File.Exists(strFile))
			{
				nmMessageBox.ShowError(this,nmMUI.nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileOldPrj1_Click_Err, nmMUI.nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileOldPrj1_Click_ErrCaption);
				return;
			}

			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbOpenProject, strFile);
		}

		private void mniEditSelectAll_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbSelectAll);
		}

		private void mniEditSelectRow_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbSelectRow);
		}

		private void mniFormatRowAutoHeight_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbRowHeightAuto);
		}

		private void mniFileExportTable_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportTable);
		}

		private void mniFileExportGraph_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportGraph);
		}

		private void mniProjAutoSave_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbAutoSave);
		}

		private void mniHelpRegistration_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbRegistration);
		}

		private void mniProjSettingMoveUp_Click(object sender, EventArgs e)
		{
			// Goes through ProjectVerb with a project-settings verb rather than through
			// DoMainVerb, as the move-down, connection-editor and safe-files handlers do.
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.nmProjMoveUp);
		}

		private void mniProjSettingMoveDown_Click(object sender, EventArgs e)
		{
            nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.nmProjMoveDown);
		}

		private void mniFileExportChart_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportChart);
		}

		private void mniFileExportProjectSetting_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportProject);
		}

		private void mniFileExportTaskSettings_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportTask);
		}

		private void mniFileExportExternalManagment_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportExternalManagment);
		}

		private void mniFileConvert_Click(object sender, EventArgs e)
		{
			this.nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbConvertFile);
		}

		private void mniHelpUpdateCheck_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbUpdateCheck);
		}

		private void mniDebugModeSoldeLin_Click(object sender, EventArgs e)
		{
			// The three debug-mode items act as one group: the clicked item flips, and the other
			// two take the opposite state. For example, with SoldeLin unchecked, a click gives
			// checkAfterChange = true, so SoldeLin becomes checked and Parallel and Full become
			// unchecked. Clicking SoldeLin while it is checked unchecks it and checks both others.
			var checkAfterChange = !mniDebugModeSoldeLin.Checked;

            mniDebugModeSoldeLin.Checked = checkAfterChange;
            mniDebugModeParallel.Checked = !checkAfterChange;
            mniDebugModeFull.Checked = !checkAfterChange;

            // The access mode is written only when this item ends up checked. RegInfo then gets
            // SoldeLin, and the control hears about it through nmMainVerbAccessModeChanged.
            // Unchecking writes nothing.
            if (mniDebugModeSoldeLin.Checked)
            {
                RegInfo.RegInfo.ProjectModeUserAccess = nmProjectModeUserAccess.SoldeLin;
                nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbAccessModeChanged);
            }
        }

		private void mniDebugModeParallel_Click(object sender, EventArgs e)
		{
			// Uses the same group toggle as the SoldeLin item, but may refuse the switch below.
			var checkAfterChange = !mniDebugModeParallel.Checked;

			mniDebugModeSoldeLin.Checked = !checkAfterChange;
			mniDebugModeParallel.Checked = checkAfterChange;
			mniDebugModeFull.Checked = !checkAfterChange;

            if (mniDebugModeParallel.Checked)
            {
				// Parallel mode is refused while the open project uses client (manual) data
				// exchange. At this point the other two items are already unchecked. When Parallel
				// is then cleared, no mode item is left checked, and RegInfo keeps its old value
				// because the return comes before the write.
				if (nmMainCtl1.ProjInfo != null && nmProjDataExchangeType.nmProjDataExchangeClient == nmMainCtl1.ProjInfo.Type)
				{
					nmMessageBox.Show(this, "Ручной обмен данными не поддерживается в режиме \"Параллель\".\r\nОткройте или создайте проект с автоматическим обменом данными или продолжайте работу в режиме \"LORNETRO NM\".",
						"Отказ в переключении режима", MessageBoxButtons.OK, MessageBoxIcon.Error);
					mniDebugModeParallel.Checked = false;
					return;
				}

				// Parallel maps to the SoldeLinLocal access value. The control is told of the
				// change just as for the other modes.
				RegInfo.RegInfo.ProjectModeUserAccess = nmProjectModeUserAccess.SoldeLinLocal;
				nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbAccessModeChanged);
            }
		}

		private void mniDebugModeFull_Click(object sender, EventArgs e)
		{
			// Same group toggle. When checked, this item stores nmProjectModeUserAccess.Full.
			var checkAfterChange = !mniDebugModeFull.Checked;

			mniDebugModeSoldeLin.Checked = !checkAfterChange;
			mniDebugModeParallel.Checked = !checkAfterChange;
			mniDebugModeFull.Checked = checkAfterChange;

            if (mniDebugModeFull.Checked)
            {
                RegInfo.RegInfo.ProjectModeUserAccess = nmProjectModeUserAccess.Full;
                nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbAccessModeChanged);
            }
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Starts at the form's own focused control and walks down through nested containers to
			// the innermost focused control.
			Control curControl = this.ActiveControl;

			while (true)
			{
                try
                {
                    // The cast throws as soon as curControl is not a ContainerControl. The catch
                    // below is how the loop detects that it has reached a leaf control. A null
                    // ActiveControl on a container ends the walk and leaves the key to the base
                    // handling.
                    curControl = ((ContainerControl)curControl).ActiveControl;

                    if (curControl == null)
                        break;
                }
                catch
                {
                    // At the leaf, only a TextBox or a class derived from it passes the cast. For
                    // any other control the InvalidCastException is swallowed and the key goes to
                    // base.ProcessCmdKey. Returning false for the keys below keeps them from being
                    // handled as form command keys, such as menu shortcuts, so the text box
                    // receives them as ordinary editing keys.
                    if(curControl!=null)
                        try
                        {
                            TextBox txt = (TextBox)curControl;
                            // Masking with KeyCode strips the modifier bits. For example,
                            // Control|C becomes Keys.C, so the tests below compare only the key
                            // itself.
                            Keys keyCode = keyData & Keys.KeyCode;

                            if ((keyData & Keys.Control) != 0)
                            {
                                if (keyCode == Keys.X || keyCode == Keys.C || keyCode == Keys.V || keyCode == Keys.Insert)
                                    return false;
                            }

                            // Shift+Insert (paste) is passed to the text box in the same way as
                            // the Control combinations above.
                            if ((keyData & Keys.Shift) != 0 && keyCode == Keys.Insert)
                                return false;

                            // This compares the whole keyData, so only Delete with no modifiers is
                            // passed through. Shift+Delete and Control+Delete still go to the base
                            // handling.
                            if (keyData == Keys.Delete)
                                return false;
                        }
                        catch
                        {
                        }

                    break;
                }
			}

            return base.ProcessCmdKey(ref msg, keyData);
		}

		private void menuItem4_Click(object sender, EventArgs e)
		{

		}

		private void mniFileImport_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbImport);
		}

		static bool CheckMUIModulePresent()
		{
			// Checks that the language module file exists at the current MUI module path. The
			// resolver below uses this check before it tries to load that file.
			return (File.Exists(mLangHelper.GetCurrentMUIModulePath()));
		}

        /// <summary>
        /// Runs when the runtime cannot find an assembly by itself. Only requests whose name
        /// contains cs_MUIUseLibName (IndexOf returns -1 when the text is absent) are answered, and
        /// only when the module file exists. Every other request returns null, so the runtime
        /// carries on with its normal failure. Each call is logged at its start and its end.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			AddToLog("CurrentDomain_AssemblyResolve begin: " + args.Name);

			Assembly assembly = null;

			if (-1 != args.Name.IndexOf(nmMUIConst.cs_MUIUseLibName) && CheckMUIModulePresent())
			{
				var csLocalMUIModulePath = mLangHelper.GetCurrentMUIModulePath();

				AddToLog("Current MUI model path: " + csLocalMUIModulePath);

				// Loads the module from the path mLangHelper reports. The returned assembly is
				// what the runtime then uses to satisfy the request named in args.Name.
				assembly = Assembly.LoadFrom(csLocalMUIModulePath);

				if (null != assembly)
				{
					AddToLog("Assembly resolve succesfilly: " + assembly.FullName);
				}
				else
				{
					AddToLog("Assembly resolve FAILED by name: '" + args.Name + "' with path: '" + csLocalMUIModulePath + "'");
				}
			}

			AddToLog("CurrentDomain_AssemblyLoad end: " + args.Name);

			return (assembly);
		}

        /// <summary>
        /// Runs for every assembly loaded into the domain and logs its full name. When that name
        /// contains the MUI library name, the current MUI folder is stored in
        /// nmMuiSettings.sPathToCurrentLang. An assembly loaded through the resolver above also
        /// raises this event when this handler is attached.
        /// </summary>
        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
		{
			AddToLog("CurrentDomain_AssemblyLoad begin: \r\n" + args.LoadedAssembly.FullName);

			if (-1 != args.LoadedAssembly.FullName.IndexOf(nmMUIConst.cs_MUIUseLibName))
			{
				var csMUIAssemblyPath = mLangHelper.GetCurrentMUIPath();

				AddToLog("Current MUI path: " + csMUIAssemblyPath);

				nmMuiSettings.sPathToCurrentLang = csMUIAssemblyPath;
			}

			AddToLog("CurrentDomain_AssemblyLoad end");
		}

		private void mniOpenSamples_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbOpenSamples);
		}

		private void mniProjResultViewers_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbResultsViewers);
		}

		private void mniProjCalcPostProcess_Click(object sender, EventArgs e)
		{
            nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbOpenCalcProcessorsDlg);
		}

		private void mniFormatGraphObjective_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbGraphObjective);
		}

		private void mniHelpCorporativeLicenseManager_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbCorporativeLicenseManager);
		}

		private void mniFileExportParametric_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportParametricTable);
		}

		private void mniFileExportInitialPoint_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportInitialPoint);
		}

		private void mniFileExportInitialPointProtocol_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbExportInitialPointProtocol);
		}

		private void mniImportFromSDSConcept_Click(object sender, EventArgs e)
		{
            nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbImportFromSDSConcept);
        }

		private void mniProjSettingsPassword_Click(object sender, EventArgs e)
		{
			// Works out the wanted state from the current check mark but does not set Checked
			// here. The verb receives the new state, and the menu is refreshed through
			// ResetMainMenuItemsEnable only when the verb returns true.
			bool check = !this.mniProjSettingsPassword.Checked;

			if (nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbResultPasswordProtected, check))
			{
				ResetMainMenuItemsEnable();
			}
		}

		private void nmiConfigDefaultSettings_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbDefaultSettings);
		}

		private void nmiViewDisabledToolbarButtonsVisiblee_Click(object sender, EventArgs e)
		{
			this.nmiViewDisabledToolbarButtonsVisible.Checked = !nmiViewDisabledToolbarButtonsVisible.Checked;
			// The verb receives the inverse of the new check state. For example, unchecked becomes
			// checked, and the verb is then called with false.
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbDisabledButtonsVisible, !nmiViewDisabledToolbarButtonsVisible.Checked);
		}

		private void mniFVViewer_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbFvViewer);
		}

		private void mniProjTemplateSelect_Click(object sender, EventArgs e)
		{

		}

		private void mniProjTemplateImport_Click(object sender, EventArgs e)
		{
			lornetroProjTemplate.Export();
		}

		private void mniProjTemplateExport_Click(object sender, EventArgs e)
		{
			lornetroProjTemplate.Import();
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbAccessModeChanged);
		}

		private void mniProjTemplateProperties_Click(object sender, EventArgs e)
		{

		}

		private void mniProjSnapshot_Click(object sender, EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbSaveSnapshot);
		}

        /// <summary>
        /// Runs on each timer tick. When external management has started, it first checks the
        /// controlling process's mutex, then an export-only run, then one batch of external
        /// commands. Afterwards, on every tick, it drains UDP packets from the remote-control
        /// receiver. Any exception that reaches the end of the method is caught and discarded, so
        /// the tick simply ends.
        /// </summary>
        private void remoteControlTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (lornetroExternalManagement.Started)
                {
                    if (!string.IsNullOrEmpty(lornetroExternalManagement.MutexName))
                    {
                        bool bIsNewMutex = false;
                        // Opens the named mutex without taking ownership. bIsNewMutex is true only
                        // when this call created it, that is, when no mutex of that name already
                        // existed, and that is treated as the controlling side being gone.
                        var mutex = new System.Threading.Mutex(false, lornetroExternalManagement.MutexName, out bIsNewMutex);
                        if (bIsNewMutex)
                        {
                            // The timer is stopped for good before shutting down. A running
                            // calculation is broken silently with ExitOnStop set, while an idle
                            // program exits at once through iosoExternalManagement2.Exit.
                            remoteControlTimer.Stop();
                            lornetroExternalManagement.StopWaiting();
                            nmShared.nmThreadHlpr.Enable_WaitForPendingFinalizers = false;
                            lornetroExternalManagement.ExitOnStop = true;
                            if (nmMainCtl1.IsRunning)
                            {
                                lornetroExternalManagement.ReportCurrentAppend(lornetroExternalManagement.MessageCodes.ProgramTermination, "Мьютекс \"" + lornetroExternalManagement.MutexName + "\" не обнаружен. Остановка расчета для последующей автовыгрузки LORNETRO.");
                                nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbBreakOnlyAwait, nmMainVerbBreakModes.nmMainVerbBreakModeSilent);
                                return;
                            }
                            else
                            {
                                nmCore.iosoExternalManagement2.Exit(lornetroExternalManagement.MessageCodes.ProgramTermination, "Мьютекс \"" + lornetroExternalManagement.MutexName + "\" не обнаружен. Автовыгрузка LORNETRO.");
                                return;
                            }
                        }
                    }
                    // When the application is already exiting, the timer is stopped and not
                    // restarted, because this return comes before the finally block that restarts
                    // it.
                    if (lornetroExternalManagement.IsApplicationExiting)
                    {
                        AddToLog("remoteControlTimer_Tick stop on isApplicationExiting");
                        remoteControlTimer.Stop();
                        return;
                    }

                    // Export-only start: save the project, report a save error (the timer is
                    // stopped while its box is shown), then exit without reading commands.
                    if (_commandLineArgs.ExportPath != null)
                    {
                        // Тут только выгружаем проект и выходим
                        try
                        {
                            nmCore.iosoExternalManagement2.Save(_commandLineArgs.ExportPath, true, true);
                        }
                        catch (Exception ex)
                        {
                            remoteControlTimer.Stop();
                            AddToLog("ERROR! External management export error:\r\n" + _commandLineArgs.ExportPath, ex);
                            nmWinControls.nmMessageBox.ShowError(this, _commandLineArgs.ExportPath + ":\r\n" + ex.Message, "LORNETRO External Management Task File Error");
                        }

                        // Stops the timer again for the case where Save succeeded. Exit is reached
                        // whether Save worked or threw, so an export-only run makes one save
                        // attempt and then ends.
                        remoteControlTimer.Stop();
                        nmCore.iosoExternalManagement2.Exit(lornetroExternalManagement.MessageCodes.ProgramTermination, "Расчет не планировался. Загрузка только для экспорта проекта.");
                        return;
                    }

                    string sError;
                    // GetCommands returns null together with an error text when reading fails. The
                    // box is shown with the timer stopped so no tick runs while it is open, and
                    // the timer is then restarted. Execution then carries on: a null commands
                    // skips the batch, and UDP polling still runs.
                    var commands = lornetroExternalManagement.GetCommands(out sError);
                    if(commands == null && sError != null)
                    {
                        remoteControlTimer.Stop();
                        nmWinControls.nmMessageBox.ShowError(this, sError, "LORNETRO External Command Error");
                        remoteControlTimer.Start();
                    }

                    var project = nmProjInfoCls.ActiveProject;
                    // Commands are handled only while there is an active project, since the Data
                    // command writes into its protocol.
                    if (project != null && commands != null && commands.Length > 0)
                    {
                        // The timer stays stopped for the whole batch and the finally block
                        // restarts it. If a command throws, the remaining commands in the batch
                        // are skipped and the outer catch ends the tick without polling UDP.
                        remoteControlTimer.Stop();

                        try
                        {
                        foreach (var command in commands)
                        {
                            object oValue;
                            switch (command.Command)
                            {
                                case lornetroExternalManagement.Commands.Shutdown:
                                    // Shutdown stops any waiting and turns off finalizer waits.
                                    // The optional "value" is matched after ToLower: "general"
                                    // gives General, "silent" gives Silent, "silentwaiting" gives
                                    // SilentAnyStep, and any other text, or a null value (taken as
                                    // ""), gives General.
                                    lornetroExternalManagement.StopWaiting();
                                    nmShared.nmThreadHlpr.Enable_WaitForPendingFinalizers = false;
                                    nmSharedConst.nmMainVerbBreakModes breakMode = nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeGeneral;
                                    if (command.Parameters.TryGetValue("value", out oValue))
                                    {
                                        string sValue = (oValue == null ? "" : (string)oValue).ToLower();
                                        switch (sValue)
                                        {
                                            case "general":
                                                breakMode = nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeGeneral;
                                                break;
                                            case "silent":
                                                breakMode = nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeSilent;
                                                break;
                                            case "silentwaiting":
                                                breakMode = nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeSilentAnyStep;
                                                break;
                                            default:
                                                breakMode = nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeGeneral;
                                                break;
                                        }
                                    }
                                    // With the window marked hidden, General is downgraded to
                                    // Silent. For example, value "general" with Visible false ends
                                    // as a Silent break.
                                    if (!lornetroExternalManagement.Visible && breakMode == nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeGeneral)
                                        breakMode = nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeSilent;
                                    nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbBreakOnlyAwait, breakMode);
                                    break;

                                case lornetroExternalManagement.Commands.Visibility:
                                    object oValue2;
                                    if (command.Parameters.TryGetValue("value", out oValue2))
                                    {
                                        bool bValue;
                                        // bool.TryParse accepts "true" or "false" in any letter
                                        // case. Any other value leaves the window as it is.
                                        if (bool.TryParse((string)oValue2, out bValue))
                                        {
                                            ShowInTaskbar = bValue;
                                            Visible = bValue;
                                            Opacity = (bValue ? 100 : 0);
                                            BringToFront();
                                            nmShared.lornetroExternalManagement.Visible = true;
                                        }
                                    }
                                    break;

                                case lornetroExternalManagement.Commands.CancelWaiting:
                                    // CancelWaiting only stops the wait and does not break a
                                    // running calculation.
                                    lornetroExternalManagement.StopWaiting();
                                    break;

                                case lornetroExternalManagement.Commands.Data:
                                    // Data rows are taken only in Parametric computation mode. In
                                    // any other mode the command is ignored.
                                    if (lornetroExternalManagement.ComputationMode != lornetroExternalManagement.ComputationModes.Parametric)
                                        break;

                                    // Defaults to treating "data" as inline text. A
                                    // "datasourcetype" of "File", compared without regard to case,
                                    // makes "data" a file path instead.
                                    lornetroExternalManagement.CommandInfo.DataSourceTypes paramSourceType = lornetroExternalManagement.CommandInfo.DataSourceTypes.Text;

                                    if (command.Parameters.TryGetValue("datasourcetype", out oValue))
                                    {
                                        string sSourceType = (string)oValue;
                                        if (String.Compare(sSourceType, "File", true) == 0)
                                            paramSourceType = lornetroExternalManagement.CommandInfo.DataSourceTypes.File;
                                    }

                                    lornetroExternalManagement.CommandInfo.DataFormats paramDataFormat = lornetroExternalManagement.CommandInfo.DataFormats.Tsv;
                                    command.Parameters.TryGetValue("dataformat", out oValue);

                                    string sData;
                                    // A command without a "data" parameter ends here. A null value
                                    // becomes empty and is dropped at the whitespace test below.
                                    if (command.Parameters.TryGetValue("data", out oValue))
                                    {
                                        sData = (oValue == null ? "" : (string)oValue);
                                    }
                                    else
                                        break;

                                    if (!string.IsNullOrWhiteSpace(sData))
                                    {
                                        switch (paramSourceType)
                                        {
                                            case lornetroExternalManagement.CommandInfo.DataSourceTypes.File:
                                                // A relative path is resolved against WorkPath when
                                                // one is set. A rooted path, or a missing WorkPath,
                                                // is passed to File.ReadAllText as it stands. A read
                                                // failure throws out of the batch.
                                                sData = File.ReadAllText(Path.IsPathRooted(sData) || lornetroExternalManagement.WorkPath == null
                                                    ? sData : Path.Combine(lornetroExternalManagement.WorkPath, sData) );
                                                break;
                                        }
                                    }

                                    if (string.IsNullOrWhiteSpace(sData) || paramDataFormat != lornetroExternalManagement.CommandInfo.DataFormats.Tsv)
                                        break;

                                    // Removing carriage returns lets CRLF and LF input split the
                                    // same way, and empty lines are dropped. For example,
                                    // "1\t2\r\n\r\n3\t4" gives two cases.
                                    sData = sData.Replace("\r", "");
                                    string[] cases = sData.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                    if (cases.Length == 0)
                                        break;

                                    // Creates one protocol point for each remaining line up front.
                                    // A non-empty paramIndexes map sends column j to the parameter
                                    // index paramIndexes[j]; otherwise column j goes to parameter
                                    // j.
                                    var newProtVariants = project.GenerateProtocolPoints(cases.Length);
                                    var paramIndexes = iosoExternalManagement2.CreateParamIndexesMap();
                                    for (int i = 0; i < cases.Length; i++)
                                    {
                                        // Empty cells are removed by RemoveEmptyEntries, so later
                                        // values move left. For example, "1\t\t3" yields ["1","3"]
                                        // for columns 0 and 1. A line holding only tabs gives no
                                        // data, but its point is still added unchanged.
                                        var data = cases[i].Split("\t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                        if (data.Length == 0)
                                            continue;

                                        var variant = newProtVariants[i];
                                        // Each point filled from a row is marked as not fully
                                        // calculated.
                                        variant.bFullCalculatedPoint = false;

                                        for (int j = 0; j < data.Length; j++)
                                        {
                                            int index;
                                            if (paramIndexes != null && paramIndexes.Count > 0)
                                            {
                                                index = paramIndexes[j];
                                            }
                                            else
                                            {
                                                index = j;
                                            }
                                            string sVal = data[j];
                                            // Indexes below InParams.Length fill inputs. Values
                                            // are parsed with double.TryParse in the current
                                            // culture, and a value that fails to parse is skipped.
                                            if (index < variant.InParams.Length)
                                            {
                                                double val;
                                                if (double.TryParse(sVal, out val))
                                                    variant.InParams[index] = val;
                                            }
                                            else
                                            {
                                                // Outputs are filled only when the row has at least
                                                // as many columns as there are inputs and outputs
                                                // together. A shorter row stops at its first output
                                                // column. With 3 inputs and 2 outputs, index 4
                                                // writes OutParams[1], and indexes of 5 or more are
                                                // ignored.
                                                if (data.Length < variant.InParams.Length + variant.OutParams.Length)
                                                    break;
                                                if (index < (variant.InParams.Length + variant.OutParams.Length))
                                                {
                                                    double val;
                                                    if (double.TryParse(sVal, out val))
                                                        variant.OutParams[index - variant.InParams.Length] = val;
                                                }
                                            }
                                        }
                                    }

                                    // The new points are appended while both the project's
                                    // AllLocks and the monitor on ParamStudioProtocol are held.
                                    // After that, ProjInfoUpdate refreshes the control.
                                    project.LockObject.Lock(nmProjInfoLockType.AllLocks);
                                    lock (project.ParamStudioProtocol)
                                    {
                                        for (var j = 0; j < newProtVariants.Count; j++)
                                            project.ParamStudioProtocol.Add(newProtVariants[j]);
                                    }
                                    project.LockObject.Unlock(nmProjInfoLockType.AllLocks);

                                    nmMainCtl1.ProjInfoUpdate();
                                    break;

                                case lornetroExternalManagement.Commands.Stop:
                                    // Stop is passed to the control as an external stop with the
                                    // flag set to true.
                                    nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbExternalStop, true);
                                    break;

                                case lornetroExternalManagement.Commands.Load:
                                    // Prepared stays false while the task file loads. The path
                                    // comes from "data", falls back to SourceFile, and a relative
                                    // path is resolved against CurrentDirectory.
                                    lornetroExternalManagement.Prepared = false;

                                    string csTaskPath = (command.Parameters.TryGetValue("data", out oValue) ? (string)oValue : null);
                                    if (string.IsNullOrWhiteSpace(csTaskPath))
                                        csTaskPath = lornetroExternalManagement.SourceFile;
                                    else if (!Path.IsPathRooted(csTaskPath))
                                        csTaskPath = Path.Combine(lornetroExternalManagement.CurrentDirectory, csTaskPath);
                                    // If the load fails, Prepared is restored and the timer
                                    // restarted before the ownerless error box is shown and
                                    // logged. The return skips the rest of the batch.
                                    if (!iosoExternalManagement2.Load(csTaskPath, out sError))
                                    {
                                        lornetroExternalManagement.Prepared = true;
                                        remoteControlTimer.Start();
                                        nmWinControls.nmMessageBox.ShowError(null, sError, "LORNETRO External Management Task File Error");
                                        AddToLog("ERROR! External management iosotask-file error:\r\n" + sError);
                                        return;
                                    }

                                    // Since && binds tighter than ||, a running calculation is
                                    // broken silently in three cases: no start mode is selected, a
                                    // task calculation runs outside Validator mode, or a
                                    // parametric calculation runs outside Parametric mode. For
                                    // example, ParamCalcIsRunning in Parametric mode does not
                                    // trigger a break here.
                                    if (lornetroExternalManagement.SelectedStartMode == lornetroExternalManagement.StartModes.None
                                        || (nmMainCtl1.TaskCalcIsRunning && lornetroExternalManagement.ComputationModes.Validator != lornetroExternalManagement.ComputationMode
                                        || nmMainCtl1.ParamCalcIsRunning && lornetroExternalManagement.ComputationMode != lornetroExternalManagement.ComputationModes.Parametric)
                                    )
                                    {
                                        nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbBreakOnlyAwait, nmMainVerbBreakModes.nmMainVerbBreakModeSilent);
                                    }

                                    // When the task names a project, any running calculation is
                                    // stopped and the current project is saved. The named path,
                                    // rooted or combined with CurrentDirectory, is then stored in
                                    // both m_sCommandLineProjectPath and
                                    // _commandLineArgs.ProjectPath before InitializeAfterShown
                                    // runs.
                                    if (!string.IsNullOrWhiteSpace(lornetroExternalManagement.Project))
                                    {
                                        if (nmMainCtl1.IsRunning)
                                        {
                                            nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbBreakOnlyAwait, nmMainVerbBreakModes.nmMainVerbBreakModeSilent);
                                        }
                                        nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbSaveProject, true);
                                        m_sCommandLineProjectPath 
                                            = this._commandLineArgs.ProjectPath
                                            = Path.IsPathRooted(lornetroExternalManagement.Project) ? lornetroExternalManagement.Project
                                                : Path.Combine(lornetroExternalManagement.CurrentDirectory, lornetroExternalManagement.Project);
                                    }

                                    lornetroExternalManagement.ReportCurrentAppend(lornetroExternalManagement.MessageCodes.ProgramTermination, "Запуск под внешним управлением.");
                                    // Window visibility follows the external-management setting
                                    // before the form runs InitializeAfterShown.
                                    Visible = lornetroExternalManagement.Visible;
                                    InitializeAfterShown();
                                    break;
                            }
                        }

                        }
                        finally
                        {
                            remoteControlTimer.Start();
                        }
                    }
                }
                // The UDP part runs on each tick that reaches this point, whether or not external
                // management has started, and stops early when no receiver exists or it was not
                // created.
                if (_remoteControlReciver == null || !_remoteControlReciver.IsCreated())
                    return;

                // Drains every pending packet. Only packet type 201 is acted on, and other packets
                // are read and ignored.
                while (_remoteControlReciver.GetDataPacketAvailableCount() > 0)
                {
                    string sReceivedData = "";
                    int packetVersion = 0;
                    int packetType = IUDPAgentPacketFactory.GetPacketType(_remoteControlReciver.GetData(out sReceivedData), out packetVersion);

                    switch (packetType)
                    {
                        case 201:
                            // Ожидаем загрузку проекта XMLApi
                            for (int i = 0; i < 40 && !nmMainCtl1.XMLApiProjectLoaded; i++)
                            {
                                nmThreadHlpr.WaitMSec(250, true);
                            }
                            nmMainCtl1.DoMainVerb(nmSharedConst.nmMainVerbs.nmMainVerbSaveProject, true);
                            Close();
                            return;
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void mniConnectionEditor_Click(object sender, EventArgs e)
		{
            nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.nmProjSettingsConnectionEditor);
        }

        private void mniProjSettingSafeFiles_Click(object sender, EventArgs e)
        {
            nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.nmProjSettingsSafeFiles);
        }

        private void mniUseOldPoints_Click(object sender, EventArgs e)
        {
            mniUseOldPoints.Checked = !mniUseOldPoints.Checked;
            // Flips the check mark, but the verb is always sent true, whatever the new state.
            nmMainCtl1.DoMainVerb(nmMainVerbs.nmMainVerbParallelApiUseOldPoints, true);
        }

        private void mniProjApproximize_Click(object sender, EventArgs e)
        {
            // The approximation client's command-line arguments are cleared for this run and
            // restored in finally, even when RunApproximizer throws. An exception is logged and
            // not rethrown.
            var csOldCommandLineArguments = lornetroApproximationModelClient.CurrentCommandLineArguments;
            try
            {
                lornetroApproximationModelClient.CurrentCommandLineArguments = "";
                nmMainCtl1.RunApproximizer(null, false, null);
                return;
            }
            catch (Exception exc)
            {
                AddToLog("mniProjApproximize_Click", exc, true);
                return;
            }
            finally
            {
                lornetroApproximationModelClient.CurrentCommandLineArguments = csOldCommandLineArguments;
            }
        }

        private void mniFile_Popup(object sender, EventArgs e)
        {
            // Each time the File menu opens, the recent-project list is reloaded before the
            // enabled states of the menu items are reset.
            nmMainCtl1.RegReloadProjectList();
            ResetMainMenuItemsEnable();
        }

        private void mniFileSaveAsTemplate_Click(object sender, EventArgs e)
        {
            // Saves the current project as a template. Nothing happens without a loaded project,
            // and cancelling either dialog saves nothing.
            if (this.nmMainCtl1.ProjInfo == null)
            {
                return;
            }

            nmTypeTemplateDlg oTypeDlg = new nmTypeTemplateDlg();

            if (DialogResult.Cancel == oTypeDlg.ShowDialog(this))
            {
                return;
            }

            string sPath = "";

            // The type dialog picks the public or private template storage folder as the starting
            // folder for the save dialog.
            if (oTypeDlg.IsPublic)
            {
                sPath = nmProjInfoCls.Default.Project.StoragePublicPath;
            }
            else
            {
                sPath = nmProjInfoCls.Default.Project.StoragePrivatePath;
            }


            // Protocols are later cleared on the object returned by CreateCopy, not on
            // nmMainCtl1.ProjInfo.
            nmProjInfoCls oProjInfoSaveAs = this.nmMainCtl1.ProjInfo.CreateCopy();


            SaveFileDialog oSaveAsDlg = new SaveFileDialog();

            oSaveAsDlg.InitialDirectory = sPath;

            if (!String.IsNullOrEmpty(oProjInfoSaveAs.ProjFilePath))
            {
                // Suggests the project's file name without its extension, so the .opmt default
                // extension is added.
                oSaveAsDlg.FileName = Path.GetFileNameWithoutExtension(oProjInfoSaveAs.ProjFilePath);
            }

            oSaveAsDlg.DefaultExt = "opmt";
            oSaveAsDlg.Filter = "LORNETRO opm template (*.opmt)|*.opmt";

            if (DialogResult.Cancel == oSaveAsDlg.ShowDialog(this))
            {
                return;
            }

            oProjInfoSaveAs.ClearProtocols();
            oProjInfoSaveAs.SaveToOpmxFile(this,oSaveAsDlg.FileName, nmProjInfoCls.XmlStorageFlags.Template);
        }

        private void mniFileSaveAsContainer_Click(object sender, EventArgs e)
        {
            // ProjInfo is used without a null test, so a project must be loaded. The dialog starts
            // in the project's folder and suggests its name when a path is known.
            nmProjInfoCls nmProject = nmMainCtl1.ProjInfo;
            string csPath = nmProject.ProjFilePath;

            using (var saveAsDlg = new SaveFileDialog())
            {
                saveAsDlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_SaveFileAsDialog_Caption);

                if (!String.IsNullOrWhiteSpace(csPath))
                {
                    saveAsDlg.InitialDirectory = Path.GetDirectoryName(csPath);
                    saveAsDlg.FileName = Path.GetFileNameWithoutExtension(csPath);
                }
                saveAsDlg.AddExtension = true;
                saveAsDlg.DefaultExt = ".opmx";
                saveAsDlg.Filter = nmMUI.nmMUISupport.nmMainCtlExtensFormatSaveAsContainer;
                saveAsDlg.FilterIndex = 1;

                if (DialogResult.OK != saveAsDlg.ShowDialog(this))
                    return;

                csPath = saveAsDlg.FileName;

                // A project that has never been saved is marked dirty and named after the chosen
                // file with an .opm extension. For example, "D:\\w\\Wing.opmx" gives ProjFilePath
                // "Wing.opm", with no folder.
                if (String.IsNullOrWhiteSpace(nmProject.ProjFilePath))
                {
                    nmMainCtl1.IsDirty = true;
                    nmProject.ProjFilePath = Path.GetFileNameWithoutExtension(csPath) + ".opm";
                }
                try
                {
                    // A failed save is logged and shown with the target path. It is not rethrown,
                    // so the dialog still closes normally.
                    nmMainCtl1.SaveAsOpmx(csPath);
                }
                catch (Exception exc)
                {
                    AddToLog("mniFileSaveAsContainer_Click", exc, true);
                    nmMessageBox.ShowError("Не удалось сохранить opmx-контейнер:\r\n" + csPath + "\r\n" + exc.Message);
                }
            }
        }
    }
}
