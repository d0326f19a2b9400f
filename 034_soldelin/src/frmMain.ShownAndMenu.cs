/*
 * Runs the main form's start-up sequence after the window is shown, handles closing, and routes
 * main-menu clicks and control notifications to nmMainCtl1. frmMain_Shown calls
 * InitializeAfterShown, which picks a loading route for a command-line project by its file
 * extension, shows the form, removes the wait dialog, runs batch or description jobs, starts or
 * waits for externally managed calculations, and then posts start-up and license messages to
 * iosoDiagnostics. Closing sets iosoExternalManagement.ApplicationState to Exiting, restores the
 * saved state if closing is cancelled, and otherwise moves it through Closed to Destoyed. Most
 * menu handlers pass a single verb to DoMainVerb or ProjectVerb.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using nmMain;
using nmWinControls;
using nmSharedConst;
using nmShared;
using nmMUI;
using nmProjInfo;
using nmGridProtocol;
using nmGrid;
using nmGraphs;
using norteNo;
using ZalraVio;
using nmCore;


namespace soldelin
{
	public partial class frmMain : nmForm
	{
		/// <summary>
		/// Called from frmMain_Shown only when the form is not being loaded hidden for external
		/// management and the application is not exiting. The order of steps matters here. The
		/// project is loaded before the IsDisposed check. The form is made visible before any
		/// external run starts. The remote-control timer is stopped and given its interval before
		/// it may be started again further down.
		/// </summary>
		private void InitializeAfterShown()
		{		
			
			//Если есть параметр в командной строке - проект. Вместо загрузки последнего нового проекта загружаем проект из командной строки.
			if (!String.IsNullOrWhiteSpace(m_sCommandLineProjectPath))
			{
				// Checks run in this order: FV, then .xml, then .opmxml, and anything else goes to
				// the generic open. For example, "a.opmxml" fails IsXMLProject because
				// Path.GetExtension returns ".opmxml", so it reaches the third branch. Every
				// branch clears m_sCommandLineProjectPath, so the command-line path is used only
				// once.
				if (IsFVProject(m_sCommandLineProjectPath))
				{
					nmMainCtl1.MakeProjectAndTaskByFVPrj(m_sCommandLineProjectPath, m_sCommandLineFVStartFilePath);
					m_sCommandLineProjectPath = null;
				}
				
				// связка терминала включена вечно
				else if (IsXMLProject(m_sCommandLineProjectPath))
				{
					// startRemoteControl is skipped when _InstanceExists is true; the project is
					// still loaded from the XML file either way.
					if (!_InstanceExists)
						startRemoteControl(50333); //автоматически запускает сервер для приема команд извне

					//работа в режиме Formunat - скрытие менюшки
					Menu = null;

					// The menu is removed before loading, so in this mode the form runs without
					// its main menu.
					nmMainCtl1.MakeProjectAndTaskByOptAPIXmlFiles(m_sCommandLineProjectPath);
					m_sCommandLineProjectPath = null;
				}
				
				// для автозапуска расчетов из командной строки, в связке с OPM
				else if (IsOPMXMLProject(m_sCommandLineProjectPath))
				{
					nmMainCtl1.MakeProjectAndTaskByOPMXmlFiles(m_sCommandLineProjectPath);
					m_sCommandLineProjectPath = null;
				}

                else
				{
					// Every extension not matched above goes to mvProjOpen, including those
					// IsNMPMProject accepts; the path and true are passed through unchanged.
					nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjOpen, m_sCommandLineProjectPath, true);
					m_sCommandLineProjectPath = null;
				}
			}
			
			// Loading the project above can close and dispose the form. Everything after this
			// touches controls and timers, so the method logs and stops here.
			if (IsDisposed)
			{
                SharedLog.AddToLog("InitializeAfterShown.IsDisposed. Процесс выгружается, поскольку запуск программы отменен на начальной стадии.");
				return;
			}

			
			// при автоматическом запуске используем скрытое окно.
			if ((!iosoExternalManagement.Started || iosoExternalManagement.Visible) )			//createmod
			{
				Opacity = 100d; // делается прозрачным при загрузке
				ShowInTaskbar = true;
				// Under Mono, ShowInTaskbar makes the window anew and leaves the form and its controls not Created, so a
				// page made later (a project opened from the menu) got no window: the form is created again.
				CreateControl();
			}

			// The wait dialog is hidden, disposed and the field set to null, so a later call finds
			// nothing to close.
			if (m_waitDlg != null)
			{
				m_waitDlg.Hide();
				m_waitDlg.Dispose();
				m_waitDlg = null;
			}

			// ProjInfoFileParamsExists is called before DoRunBatchCalc, and the profile string is
			// passed exactly as written. When both BatchRun and GenDesc are set, the batch
			// calculation runs first.
			if (_commandLineArgs.BatchRun)
			{
				// присоединить модели и входные файлы
				bool boolProjHasChanged = nmMainCtl1.ProjExists;
				nmMainCtl1.ProjInfoFileParamsExists();
				nmMainCtl1.DoRunBatchCalc("prf_sс"); // no profile is given: the single run, the default profile (028 nmConnectionAPIModel)
			}

			// Uses the same preparation as the batch branch, then generates the description.
			if (_commandLineArgs.GenDesc)
			{
				bool boolProjHasChanged = nmMainCtl1.ProjExists;
				nmMainCtl1.ProjInfoFileParamsExists();
				nmMainCtl1.DoRunGenDesc();
			}


			bool bstarted = false; //createmod

			// The result of PrepareToStart is kept only to decide below whether a calculation that
			// is already running must be broken.
			bstarted = iosoExternalManagement2.PrepareToStart();


			// When external management has started with an active project, the project is marked
			// dirty.
			if (iosoExternalManagement.Started && (nmProjInfoCls.ActiveProject != null) ) //createmod
				nmMainCtl1.IsDirty = true; //createmod

			// A calculation is broken in bmModels mode only if it is running and PrepareToStart
			// returned true.
			if ((nmMainCtl1.IsRunning) & bstarted)
					nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskBreak, (nmMainVerbBreakModes.bmModels), false);//createmod. прерывание без подтверждения

			nmMainCtl1.UpdateView();

            // The timer is stopped unconditionally here. It restarts only on the successful
            // external-management paths below; on every other path it stays stopped with its 200
            // ms interval.
            AddToLog("iosoExternalManagement. remoteControlTimer.Stop");
            if (remoteControlTimer.Enabled)
                remoteControlTimer.Stop();

            remoteControlTimer.Interval = 200;


            if (iosoExternalManagement.Started) //createmod. работа с OPM, startmod
            {
                // ok starts as true, so without Autorun the timer is still started at the end. It
                // becomes false only when autorun finds no project or cannot start a calculation.
                bool ok = true;

                //запуск расчета сразу, если указан автозапуск
                if (iosoExternalManagement.Autorun)
                {
                    // Autorun without a loaded project reports ProjectLoadFail. The !ok block
                    // below then also calls Exit with Error.
                    if (nmMainCtl1.ProjInfo == null)
                    {
                        ok = false; //createmod
                        iosoExternalManagement.ReportCurrentAppend(iosoExternalManagement.MessageCodes.ProjectLoadFail, "Указан автозапуск, но проект не был загружен.");
                    }
                    else
                    {
                        //обработка выбора вычислителя как целевого и автозапуска
                        if (iosoExternalManagement.ComputationMode == iosoExternalManagement.ComputationModes.Batch)
                        {
                            // Batch mode passes uint.MaxValue to SetCurrentParametricStudy and
                            // presses the PStartbtnOpenTaskEnable navigation button before the
                            // parametric run verb.
                            nmMainCtl1.ProjInfo.SetCurrentParametricStudy(uint.MaxValue);
                            nmMainCtl1.nmNvgPnlButtonPress(nmNvgState.PStartbtnOpenTaskEnable);

                            // Waits only if a waiting mode is set and the parametric protocol has
                            // no entries. The timer is started before Wait(WaitForData) is called.
                            if (iosoExternalManagement.WaitingMode != iosoExternalManagement.WaitingModes.None
                                && nmMainCtl1.ProjInfo.ParamStudioProtocol.Count == 0)
                            {
                                if (!remoteControlTimer.Enabled)
                                {
                                    AddToLog("iosoExternalManagement. remoteControlTimer.Start");
                                    remoteControlTimer.Start();
                                }
                                iosoExternalManagement.Wait(iosoExternalManagement.WaitingModes.WaitForData);
                            }

                            // The application may start closing while it waits. In that case Exit
                            // reports Aborted and the method returns, which also skips the license
                            // messages below.
                            if (iosoExternalManagement.IsApplicationExiting)
                            {
                                AddToLog("iosoExternalManagement2.Exit. Ожидание прервано, приложение закрывается, запуска параметрии не будет.");
                                iosoExternalManagement2.Exit(
                                    iosoExternalManagement.MessageCodes.Aborted,
                                    "Ожидание прервано, приложение закрывается, запуска параметрии не будет.");
                                return;
                            }

                            // старт вычисленней
                            ok = nmMainCtl1.DoMainVerb(nmMainVerbs.mvParamStudioRun) && nmMainCtl1.IsRunning;
                        }
                        else
                        {
                            // Every computation mode other than Batch starts a single task with
                            // mvTaskRun.
                            ok = nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskRun) && nmMainCtl1.IsRunning;
                        }
                    }
                    // When autorun fails, Exit is called with Error, and the timer block below is
                    // skipped because ok is false.
                    if (!ok)
                    {
                        AddToLog("iosoExternalManagement2.Exit. Расчет не удалось начать.");
                        iosoExternalManagement2.Exit(
                            iosoExternalManagement.MessageCodes.Error,
                            "Расчет не удалось начать.");
                    }
                }

				// The timer starts after a successful autorun, or when Autorun is off, but never
				// while the application is exiting.
				if (ok) //createmod
				{
					if (!this.remoteControlTimer.Enabled && !iosoExternalManagement.IsApplicationExiting)
					{
                        AddToLog("iosoExternalManagement. remoteControlTimer.Start");
                        remoteControlTimer.Start();
					}
				}
			}
			
			bool isLicense;
			string message;
			string activationCode = null;
		
			// Whether a license file exists in the default place sets isLicense. That flag later
			// decides between the "get a license" message and the other license messages.
			bool isRegInfo = System.IO.File.Exists(nmActivationHelper.GetLicenseFileNameFromDefaultPlace());
			isLicense = isRegInfo;
			bool isActivation = isLicense;
			
			bool activationIsNeed = (isLicense && !isActivation) || nmActivationHelper.ActivationIsInvalid(false);
			
			// When activation is needed, the message is the localized prompt with its line breaks
			// removed, and activationCode is set to "----".
			if (activationIsNeed)
			{
				message = nmMUISupportForm.soldelin_frmAboutInProgDlg_IsActivationNeed_Text.Replace("\r\n","");
				activationCode = "----";
			}
			else
			{
				string sActivationLimit = "";
				
				// A network license uses fixed localized labels for both texts. Any other type
				// shows the owner registration string and the decoded activation code read from
				// the default license file.
				if (nmActivationHelper.GetOptimType() == (int)nmActivationHelper.enOptimType.ltNetworkLicense)
				{
					message = nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_rbNetworkLic + "\r\n";
					activationCode = nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_lblActCode;
				}
				else
				{
					message = RegInfo.GetOwnerRegInfoStr(nmMainCtl1.ProjectMode);
					activationCode = nmActivationHelper.GetUncodedActivationCode(nmActivationHelper.GetLicenseFileNameFromDefaultPlace());
				}
				
				// Runs before the partial-activation and time-limit queries below.
				nmActivationHelper.LoadActivationCodeFromDefaultPlace();
				
				message += (RegInfo.IsPartiallyActivation())? nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblActDonePartially :"";
				
				// The time limit is added only for licenses that are not network licenses. The
				// date is built from Day, Month and Year with no zero padding, so day 5 and month
				// 3 give "5.3." followed by the year.
				if (nmActivationHelper.GetOptimType() != (int)nmActivationHelper.enOptimType.ltNetworkLicense)
				{
					if (!nmActivationHelper.IsActivationTimeLimited())
					{
						sActivationLimit = nmMUISupportForm.soldelin_frmAboutInProgDlg_LicTimeNotConstrMsg;
					}
					else
					{
						DateTime limDt =  nmActivationHelper.GetActivationLimitDate();
						sActivationLimit = nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblActLimit +
								limDt.Day + "." + limDt.Month + "." + limDt.Year;
					}
					message += sActivationLimit;
				}

				// An approximation type of None is raised to Standard when the optimization type
				// is above ltOptimNone. A line is then added whenever the type is not None: the
				// Standard text for Standard, and the Extended text for any other value.
				int APType = nmActivationHelper.GetAproxType();
				if (APType == (int)nmActivationHelper.enAproxType.ltAproxNone)
				{
					if (nmActivationHelper.GetOptimType() > (int)nmActivationHelper.enOptimType.ltOptimNone)
					{
						APType = (int)nmActivationHelper.enAproxType.ltAproxStandard;
					}
				}
				if (APType != (int)nmActivationHelper.enAproxType.ltAproxNone)
				{
					message += "\r\n" + string.Format(nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_Format,
						((APType == (int)nmActivationHelper.enAproxType.ltAproxStandard)?
							nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_Standard:
							nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_Extended)
					);
				}
			}

			// Replacement is done once and does not overlap, so three breaks in a row,
			// "\r\n\r\n\r\n", become two rather than one.
			message = message.Replace("\r\n\r\n", "\r\n");
			
			// BitConverter.ToString writes the ID bytes as hyphen-separated hex, so bytes {0x1A,
			// 0x2B} give "1A-2B". The serial line after it shows activationCode as set above.
			string HWID_Info = ProgramManifest.GetDescription() + "ID: "
							+ (BitConverter.ToString(nmActivationHelper.GenerateProgIDByHWIDUniqCode()))
							+ "\r\nСерийный номер: " + activationCode;
			
			
			// The start-up message is always added first. Then exactly one license message is
			// chosen by testing isLicense, activationIsNeed and isActivation in that order.
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Успешный запуск IOSO", HWID_Info, nmProjInfo.iosoDiagnostics.Message.Types.Message));
			if (!isLicense)
			{
				nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Получите лицензию", message, nmProjInfo.iosoDiagnostics.Message.Types.Warning));
			}
			else if (activationIsNeed)
			{
				nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Обновите лицензию", message, nmProjInfo.iosoDiagnostics.Message.Types.Error));
			}
			else if (!isActivation)
			{
				nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Активируйте лицензию", message, nmProjInfo.iosoDiagnostics.Message.Types.Error));
			}
			else
			{
				nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Лицензия активна", message, nmProjInfo.iosoDiagnostics.Message.Types.Message));
			}
			
			
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Ужасная ошибка!", "Здесь пояснения, чем же ужасна эта ошибка. Можно в несколько строк.\r\nНапример, вторая строка пояснения.", nmProjInfo.iosoDiagnostics.Message.Types.Error));
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Прекрасное известие", "Какая-то информация о нем. Ходят кони вдоль обрыва, ищут кони ящик пива, но, конечно не найдут... Сообщение может быть длинным или очень длинным.", nmProjInfo.iosoDiagnostics.Message.Types.Message));
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Внимание! Падает бомба!", "Но можно спастись, поэтому Warning.", nmProjInfo.iosoDiagnostics.Message.Types.Warning));
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Предупреждение короткое, без детализации", null, nmProjInfo.iosoDiagnostics.Message.Types.Warning));
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Короткое сообщение", null, nmProjInfo.iosoDiagnostics.Message.Types.Message));
			nmProjInfo.iosoDiagnostics.Messages.Add(new nmProjInfo.iosoDiagnostics.Message("Все сломалось (кратко)!", null, nmProjInfo.iosoDiagnostics.Message.Types.Error));

		}

		/// <summary>
		/// Hidden loading for external management and an exiting application both return before
		/// initialization. Once InitializeAfterShown returns, AfterMainFormShown is called even if
		/// that method ended early on a disposed form or an aborted wait.
		/// </summary>
		private void frmMain_Shown(object sender, System.EventArgs e)
		{
			if ((iosoExternalManagement.Prepared && !iosoExternalManagement.Visible))
				return; //скрытая загрузка при работе с OPM

			if (iosoExternalManagement.IsApplicationExiting)
				return;
			
			InitializeAfterShown();
			
			// выполняем необходимые операции после полной загрузки окна
			nmMainCtl1.AfterMainFormShown();
		}

		// отделяет файлы проектов OPM
		private bool IsOPMXMLProject(string sPathToProject)
		{
			// A null path returns false. A path with no extension gets an empty string from
			// Path.GetExtension and does not match. The comparison ignores case, so ".OPMXML"
			// matches.
			if(sPathToProject == null)
			{
				return false;
			}

			string sExtens = Path.GetExtension(sPathToProject);

			// .opmxml
			if (0 == string.Compare(sExtens.Trim(), ".opmxml", true))
			{
				return true;
			}

			return false;
		}

		// отделяет xml-файлы
		private bool IsXMLProject(string sPathToProject)
		{
			// Works like IsOPMXMLProject but for ".xml". Because the whole extension is compared,
			// "a.opmxml" does not match here.
			if (sPathToProject == null)
			{
				return false;
			}

			string sExtens = Path.GetExtension(sPathToProject);
			
			// .xml
			if (0 == string.Compare(sExtens.Trim(), ".xml", true))
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Проверка, является ли проект Проектом (Nm-проектом или Pm-проектом, включая устаревшие XML и PXML)
		/// </summary>
		/// <param name="sPathToProject"></param>
		/// <returns></returns>
		private bool IsNMPMProject(string sPathToProject)
		{
			return nmProjInfoCls.IsProjFileOpmx(sPathToProject)
					|| (0 == string.Compare(Path.GetExtension(sPathToProject), ".pxml", true))
					|| (0 == string.Compare(Path.GetExtension(sPathToProject), nmMUISupport.nmMainCtlExtensNM, true))
					|| (0 == string.Compare(Path.GetExtension(sPathToProject), nmMUISupport.nmMainCtlExtensPM, true));
		}

		private bool IsFVProject(string sPathToProject)
		{
			if (sPathToProject == null)
			{
				return false;
			}

			// This check is an ordinal, case-sensitive equality test, unlike the other extension
			// checks in this file, so an extension that differs only in letter case does not
			// match.
			if (Path.GetExtension(sPathToProject).Trim() == nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectTExt)
			{
				return true;
			}

			return false;
		}
		

		/// <summary>
		/// The previous application state is saved, then Exiting is set before ProjClose runs.
		/// Every cancelled path puts the saved state back.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// обработка закрытия окна приложения
			
			iosoExternalManagement.ApplicationStates SaveAppState = iosoExternalManagement.ApplicationState;
			
			iosoExternalManagement.ApplicationState = iosoExternalManagement.ApplicationStates.Exiting;

			try
			{
				// ProjClose is asked only while the form is visible, so a hidden form is not
				// cancelled here. If ProjClose throws, the exception is logged and closing
				// continues with e.Cancel unchanged.
				e.Cancel = Visible && !ProjClose();
				if (e.Cancel)
				{
					iosoExternalManagement.ApplicationState = SaveAppState;
					return;
				}
			}
			catch (System.Exception oException)
			{
				AddToLog("frmMain_Closing", oException, true);
			}

			// Assigns IsRunning to e.Cancel and tests it in the same step, so a running
			// calculation always keeps the form open.
			if (e.Cancel = nmMainCtl1.IsRunning)
			{
				// если вдруг чудом вычисления есть, то не будем закрываться
				iosoExternalManagement.ApplicationState = SaveAppState;
				return;
			}

			// The state becomes Closed before the settings are saved and the external session is
			// stopped.
			iosoExternalManagement.ApplicationState = iosoExternalManagement.ApplicationStates.Closed;

			RegSaveSettings(null);

			// In external management, waiting is stopped, ExitOnStop is cleared and the task is
			// broken with true and false passed to DoMainVerb.
			if (iosoExternalManagement.Started)
			{
				iosoExternalManagement.StopWaiting();
				nmThreadHlpr.Enable_WaitForPendingFinalizers = false;  //createmod
				iosoExternalManagement.ExitOnStop = false;
				nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskBreak, true, false);//createmod. прерывание без подтверждения
			}

			// The timer is disabled first. Join on the current thread cannot finish, so it returns
			// after the full 200 ms timeout, and only then is the final Destoyed state set.
			remoteControlTimer.Enabled = false;  //createmod
			System.Threading.Thread.CurrentThread.Join(200);  //createmod
			
			iosoExternalManagement.ApplicationState = iosoExternalManagement.ApplicationStates.Destoyed; //createmod
		}

		// события

		private void nmMainCtl1_ProjInfoChanged(object sender, System.EventArgs e)
		{
			// изменился проект (открыли/закрыли)
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}

		/// <summary>
		/// The toolbar image list is passed to whichever current grid, graph or other control
		/// exists, and each check is independent. After that, the Run item's image, the menu enable
		/// state and the caption are refreshed.
		/// </summary>
		private void nmMainCtl1_ProjViewChanged(object sender, System.EventArgs e)
		{
			// изменилась страница

			//  получить ImageList-class для контролов страницы
			System.Windows.Forms.ImageList ilist = nmMainCtl1.ToolBarImageList24;

			// текущий интерфейсный элемент (может быть Nothing)
			if (nmMainCtl1.ProjInfo != null)
			{
				if (nmMainCtl1.ProjInfo.oCurrentGrid != null)
				{
					System.Windows.Forms.Control gridctl = (System.Windows.Forms.Control)nmMainCtl1.ProjInfo.oCurrentGrid;
					// A grid two parents below a protocol control gives the list to that control;
					// otherwise a grid that is itself an nmGridCtl gets it directly.
					if (gridctl.Parent.Parent is nmGridProtocolCtl)
					{
						((nmGridProtocolCtl)gridctl.Parent.Parent).MenuImageList = ilist;
					}
					else if (gridctl is nmGridCtl)
					{
						((nmGridCtl)gridctl).MenuImageList = ilist;
					}
				}



				if (nmMainCtl1.ProjInfo.oCurrentGraph != null)
				{
					System.Windows.Forms.Control graphctl = (System.Windows.Forms.Control)nmMainCtl1.ProjInfo.oCurrentGraph;
					// Graphs follow the same pattern as grids: a union control two parents up
					// takes priority over an nmGraphCtl.
					if (graphctl.Parent.Parent is iosoGraphUnionCtl)
					{
						((iosoGraphUnionCtl)graphctl.Parent.Parent).MenuImageList = ilist;
					}
					else if (graphctl is nmGraphCtl)
					{
						((nmGraphCtl)graphctl).MenuImageList = ilist;
					}
				}
				
				if (nmMainCtl1.ProjInfo.oCurrentOtherCtl != null)
				{
					System.Windows.Forms.Control otherctl =
									(System.Windows.Forms.Control)nmMainCtl1.ProjInfo.oCurrentOtherCtl;
					// The viewer is matched by its type's Name string, and only if it already has
					// a ContextMenuStrip.
					if (otherctl.GetType().Name == "nmTextViewer"
						&& otherctl.ContextMenuStrip != null)
					{
						otherctl.ContextMenuStrip.ImageList = ilist;
					}
				}
			}

			// While a calculation runs, the Run item shows the "continue_optimization" image;
			// otherwise it shows "run_optimization".
			mniTaskRun.Image = (nmMainCtl1.IsRunning)? ilist.Images["continue_optimization"] : ilist.Images["run_optimization"];
			
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}
		
		/// <summary>
		/// Locking disables the whole menu strip, and unlocking re-enables it and recomputes each
		/// item's enable state. Any exception, such as a failed cast of arg, is caught and the
		/// message has no further effect.
		/// </summary>
		private void Controls_OnControlMessage(object sender, iosoControlMessage code, object arg)
		{
			try
			{
				switch (code)
				{
					case iosoControlMessage.iosoSelectItemsLocked:
							mnuFormMain.Enabled = false;
						break;
					
					case iosoControlMessage.iosoSelectItemsUnLocked:
							mnuFormMain.Enabled = true;
							ResetMainMenuItemsEnable();
						break;
					
					case iosoControlMessage.iosoSizeAdjustRequest:
							// arg must be a List<object> holding a bool at index 0 and a Size at
							// index 1.
							System.Collections.Generic.List<object> list = (System.Collections.Generic.List<object>)arg;
							bool isAdjust = (bool)list[0];
							System.Drawing.Size size = (System.Drawing.Size)list[1];
							if (isAdjust)
							{
								_oldMinimumSize = MinimumSize;
								// The form is sized so that nmMainCtl1's client area equals the
								// requested size. For example, a request of 800x600 on a 1000x700
								// form whose control client is 980x650 gives 820x650, which
								// becomes both MinimumSize and Size.
								this.MinimumSize
									= this.Size
									= new System.Drawing.Size(
												size.Width + Width - nmMainCtl1.ClientSize.Width,
												size.Height + Height - nmMainCtl1.ClientSize.Height);
								// The window is restored to Normal so the new Size applies to it.
								WindowState = FormWindowState.Normal;
							}
							else
							{
								// Restores the minimum size saved when adjustment began.
								this.MinimumSize = _oldMinimumSize;
							}
							
							
							// Every top-level menu item is hidden while adjusting and shown again
							// afterwards.
							foreach (System.Windows.Forms.ToolStripItem item in mnuFormMain.Items)
							{
								item.Visible = !isAdjust;
							}
							
							if (!isAdjust)
							{
								ResetMainMenuItemsEnable();
							}
						
						break;
				}
			}
			catch (Exception) //createmod
			{
			}
		}
		
		// события - меню Файл --------------------------------

		private void mniFileNew_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjNew);
		}

		private void mniFileOpen_Click(object sender, System.EventArgs e)
		{
			// The open verb is given an empty argument array, unlike the command-line open, which
			// passes a path.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjOpen, new object[0]);
		}

		private void mniFileRestore_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjRestore);
		}

		private void mniFileClose_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjClose);
		}

		private void mniFileDelete_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjDelete);
		}

		private void mniFileSave_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjSave);
		}

		private void mniFileSaveAs_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjSaveAs);
		}

		private void mniFilePrint_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvEditPrint);
		}

		private void mniFileExit_Click(object sender, System.EventArgs e)
		{
			// Close raises Closing, so frmMain_Closing can still cancel an exit started from the
			// menu.
			Close();
		}
		

		// события - меню Проект
		
		private void mniProjProps_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvProjProps);
		}

		private void mniViewViewsBar_Click(object sender, System.EventArgs e)
		{
			// The item's check mark shows whether the bar is visible, so a checked item sends the
			// hide verb.
			if (mniViewViewsBar.Checked)
			{
				nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewsBarHide);
			}
			else
			{
				nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewsBarShow);
			}
		}
		
		// события - меню Страница
		
		private void mniRefresh_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewsRefresh);
		}

		private void mniViewAutoRefresh_Click(object sender, System.EventArgs e)
		{
			// Does nothing while _bIsARfrshSet is true. Otherwise the check mark is toggled first
			// and the verb is chosen by its new state.
			if (_bIsARfrshSet)
                return;

            mniViewAutoRefresh.Checked = !mniViewAutoRefresh.Checked; //инвертируем          
            if (mniViewAutoRefresh.Checked)
            {
                nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewsARfrshESet);
            }
            else
            {
                nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewsARfrshDSet);
            }
		}

		// события - меню Задача

		private void mniTaskSelect_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskSelect);
		}


		private void mniTaskAddTask_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskAdd);
		}

		private void mniTaskModifiTask_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskModifi);
		}

		private void mniTaskProperties_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskProps);
		}

		// события - меню Расчет

		private void mniTaskRun_Click(object sender, System.EventArgs e)
		{
			// The menu enable state and caption are refreshed after running, because they depend
			// on whether a calculation is running.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskRun);
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}

		private void mniTaskBreak_Click(object sender, System.EventArgs e)
		{
			// Breaking also changes the running state, so the menu and caption are refreshed
			// afterwards.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskBreak);
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}

		// события - меню Параметрические исследования
		private void mniParametricStudioRun_Click(object sender, System.EventArgs e)
		{
			// The parametric run follows the same refresh pattern as a single task run.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvParamStudioRun);
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}

		private void mniParametricStudioBreak_Click(object sender, System.EventArgs e)
		{
			// Breaking a parametric study uses the same mvTaskBreak verb as breaking a task.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskBreak);
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}

		private void mniCalculateBreak_Click(object sender, System.EventArgs e)
		{
			// Sends the same break verb and refresh as the two handlers above.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvTaskBreak);
			ResetMainMenuItemsEnable();
			ResetFormCaption();
		}

		// события - меню Показать
	
		private void mniViewProjectSettings_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewProjSettings);
		}

		private void mniViewParametricStudios_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewParamStudiosSettings);
		}

		private void mniViewTaskSettings_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewTaskSettings);
		}

		private void mniViewStatus_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewStatus);
		}

		private void mniViewResults_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewResult);
		}

		private void mniViewProtocol_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewProtocol);
		}

		private void mniViewZoomIn_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewZoomIn);
		}

		private void mniViewZoomOut_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewZoomOut);
		}

		private void mniViewZoomFitToWindow_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvViewZoomFitToWindow);
		}


		// события - меню Формат

		// Формат - Текст ------------------------------

		private void mniEditCut_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvEditCut);
		}

		private void mniEditCopy_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvEditCopy);
		}

		private void mniEditPaste_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvEditPaste);
		}

		private void mniEditDelete_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvEditDelete);
		}
		

		// Формат - Графика --------------------------------

		private void mniFormatGraphXY_Click(object sender, System.EventArgs e)
		{
			// Each format handler forwards one verb and leaves enabling and acting to nmMainCtl1.
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatGraphXY);
		}

		private void mniFormatGraphHistgr_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatGraphHistogram);
		}

		private void mniFormatGraphMatrix_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatGraphMatrix);
		}

		private void mniFormatGraphPicture_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatGraphPicture);
		}

		private void mniFormatGraphProperties_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatGraphProperties);
		}

		// Формат - Данные --------------------------

		private void mniDataSortAsc_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatDataSortAsc);
		}

		private void mniDataSortDesc_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatDataSortDesc);
		}

		// Формат - Строка --------------------------

		private void mniFormatRowHeightMore_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatRowHeightMore);
		}
		private void mniFormatRowHeightLess_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatRowHeightLess);
		}
		
		
		// Формат - Столбец -------------------------

		private void mniFormatColumnFormat_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnFormat);
		}

		private void mniFormatColumnAutoWidth_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnAutoWidth);
		}

		private void mniFormatColumnWidthMore_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnWidthMore);
		}

		private void mniFormatColumnWidthLess_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnWidthLess);
		}

		private void mniFormatColumnMoveLeft_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnMoveLeft);
		}

		private void mniFormatColumnMoveRight_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnMoveRight);
		}

		private void mniFormatColumnHide_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnHide);
		}

		private void mniFormatColumnUnhide_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatColumnUnhide);
		}

		// Формат - Страница -----------------------

		private void mniFormatOrientation_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatOrientation);
		}



		// СВОЙСТВА ПРОЕКТА

		private void mniProjSettingAddModel_Click(object sender, System.EventArgs e)
		{
			// Project-setting items go through ProjectVerb with nmProjSettingsAutoVerbs, not
			// through DoMainVerb.
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddTargetModel);
		}

		private void mniProjSettingAddInputDataFile_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddInputDataFile);
		}

		private void mniProjSettingAddOutputDataFile_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddOutputDataFile);
		}

		private void mniProjSettingAddTransferDataFile_Click(object sender, System.EventArgs e)
		{
			// The transfer data file item sends mvAutoAddConnector.
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddConnector);
		}

		private void mniProjSettingAddInputParameter_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddInputParameter);
		}

		private void mniProjSettingTransferParameter_Click(object sender, System.EventArgs e)
		{
			// The transfer parameter item sends mvAutoAddOutputParameter.
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddOutputParameter);
		}

		private void mniProjSettingAddResponses_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddResponses);
		}

		private void mniProjSettingAddText_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddText);
		}

		private void mniProjSettingAddReferensPoint_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoAddPoint);
		}


		private void mniEditFind_Click(object sender, System.EventArgs e)
		{
			// Find goes through ProjectVerb, unlike the other Edit items, which use DoMainVerb.
			nmMainCtl1.ProjectVerb(nmProjSettingsAutoVerbs.mvAutoFind);
		}

		
		private void mniDataFilter_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvFormatDataFilter);
		}
		
		private void mniEditObjectProperties_Click(object sender, System.EventArgs e)
		{
			nmMainCtl1.DoMainVerb(nmMainVerbs.mvEditObjectProperties);
		}
	}
}
