/*
 * Runs headless batch jobs for the current project and wires calculation-core events to the status
 * bar, status control, taskbar and detail panel. DoRunGenDesc fills a description template from
 * project info, saves a chart JPEG and the resulting .desc file beside the project, then closes
 * the project and exits. DoRunBatchCalc sends a profile name to Run_SC_Profile or
 * Run_Task_Profile. Those read name=value pairs from <project>.in, start a calculation, poll
 * IsRunning while pumping Windows messages, write results to <project>.out and close the project.
 * CoreInitEvents subscribes the m_Core handlers, and the log helpers forward to m_Log, with lock
 * and clear also passed to the core, project-info and shared logs.
 */
namespace nmMain
{

using nmSharedConst;
using nmProjInfo;
using nmShared;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel;
    using nmThreadCore;
    using System.Drawing;
    using System.Drawing.Imaging;
    using nmCore;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using AxSHDocVw;
    using System.IO;
    //****************************************************************************
    public partial class nmMainCtl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Builds &lt;project&gt;.desc next to the project file: for C:\w\a.prj it writes
        /// C:\w\a.desc and C:\w\a.jpg. Close and Application.Exit run only when the try block
        /// completes; an empty template or any exception returns early and leaves the project open
        /// and the application running.
        /// </summary>
        public void DoRunGenDesc()
        {
            try
            {
                // Both the directory and the base name come from the project path, so the output
                // files always sit beside the project and share its name.
                string dir = Path.GetDirectoryName(m_sProjFileNameCurrent);
                string prjName = Path.GetFileNameWithoutExtension(m_sProjFileNameCurrent);

                string descFilePath = Path.Combine(dir, prjName + ".desc");

                // The old .desc is removed before anything else, so a failed run leaves no stale
                // description behind.
                if (File.Exists(descFilePath))
                    File.Delete(descFilePath);

                // A null or empty template stops the method before any file is written.
                string desc_str_srcPrj = LoadDescTepmplate();
                if (String.IsNullOrEmpty(desc_str_srcPrj))
                    return;

                // When the project has no name, the project file name without extension is used,
                // so the marker is always replaced.
                if (!String.IsNullOrEmpty(this.m_ProjInfo.Name))
                    desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_PRJ_NAME", m_ProjInfo.Name);
                else
                    desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_PRJ_NAME", Path.GetFileNameWithoutExtension(this.m_sProjFileNameCurrent));

                // An empty description still replaces the marker, with an empty string, so the
                // marker text never reaches the output.
                if (!String.IsNullOrEmpty(this.m_ProjInfo.Description))
                    desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_PRJ_DESC", m_ProjInfo.Description);
                else
                    desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_PRJ_DESC", "");
                
                desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_PRJ_FILE_NAME", Path.GetFileName(this.m_sProjFileNameCurrent));

                
                // The software version marker takes the program manifest description.
                desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_SFT_VER", ZalraVio.ProgramManifest.GetDescription());

                string imgName = Path.GetFileNameWithoutExtension(this.m_sProjFileNameCurrent);

                // BuildXml receives the text after the simple marker replacements but before
                // MARKER_REPORTS is filled, so the file tag added below is inserted into the
                // generator's output.
                desc_str_srcPrj = new nmProjInfo.DESCGenerator().BuildXml(m_ProjInfo, desc_str_srcPrj);

                {
                    Image img = this.GetProjChartImage();

                    // The chart is saved under the project's base name. The tag built next refers
                    // to that same relative name, so the .desc and .jpg must stay in one
                    // directory.
                    img.Save(Path.Combine(dir, imgName + ".jpg"), ImageFormat.Jpeg);
                    String stFileImage = "<file name = \"" + imgName + ".jpg\"" + " desc = \"Схема расчетного блока\" id = \"ioso_rpt_prv_3d\" binary=\"true\" preview=\"true\"/>";
                    desc_str_srcPrj = desc_str_srcPrj.Replace("MARKER_REPORTS", stFileImage);
                }

                // Encoding.UTF8 writes a byte-order mark at the start of the file.
                File.WriteAllText(descFilePath, desc_str_srcPrj, Encoding.UTF8);
            }
            catch (Exception)
            {
                // Every exception is swallowed, including those from the image save and template
                // generation. No file is written for that case, and the close and exit steps are
                // skipped.
                return;
            }

            // The project is closed before the application exits.
            DoVerbProjClose(true);
            Application.Exit();
        }


        /// <summary>
        /// Computes one point with the selective parametric study. Each .in line "stringID=value",
        /// for example "x1=2.5", becomes an entry keyed by the numeric ID of x1. The point is added
        /// to the study and run. If it is fully calculated, every parameter is written to .out as
        /// "stringID=value". A missing .in returns early without closing the project; otherwise the
        /// project is closed at the end whether or not .out was written.
        /// </summary>
        private void Run_SC_Profile()
        {
            Dictionary<uint, object> sc_params = new Dictionary<uint, object>();

            string dir = Path.GetDirectoryName(m_sProjFileNameCurrent);
            string prjName = Path.GetFileNameWithoutExtension(m_sProjFileNameCurrent);

            string inFilePath = Path.Combine(dir, prjName + ".in");
            string outFilePath = Path.Combine(dir, prjName + ".out");//result file

            // The previous .out is deleted first, so a failed or incomplete point leaves no result
            // file from an earlier run.
            if (File.Exists(outFilePath))
                File.Delete(outFilePath);

            if (!File.Exists(inFilePath))
            {
                this.AddToLogAssert("Run_SC_Profile. Нет входного файла: " + inFilePath);
                return;
            }

            foreach (string line in File.ReadAllLines(inFilePath))
            {
                string[] valueset = line.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                // The text identifier is mapped to the project's numeric parameter ID, which keys
                // the value map.
                uint? id = this.m_ProjInfo.GetIDByStringID(valueset[0]);
                if (!id.HasValue)
                {
                    this.AddToLogAssert("Run_SC_Profile. Не найден ID по строке: " + valueset[0]);
                }
                sc_params.Add(id.Value, Convert.ToDouble(valueset[1]));
            }
            nmProtocolPoint rezPoint = m_ProjInfo.CreateProtocolPoint(sc_params, true, null, true, false, true);

            // The point is appended to the selective study's protocol, and that study is made
            // current, so the parametric run below includes it.
            nmParametricTask pt = this.ProjInfo.GetParametricStudy_Selective(true);
            pt.ParamStudioProtocol.Add(rezPoint);

            // The assert fires when this control's project is not the global active project,
            // because setting the current parametric study is meant for that same project.
            this.AddToLogAssertIf("Run_SC_Profile. Должен быть один и тот же проект, иначе неправильно установит текущее задание параметрии."
                    , m_ProjInfo != nmProjInfoCls.ActiveProject);

            m_ProjInfo.SetCurrentParametricStudy(pt);

            // The static suppression flag is set before the run so it applies during it. It is not
            // reset in this method.
            nmCore.nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete = true;

            this.AddToLog("Run_SC_Profile. Run");

            DoVerbParametricStudioRun(false, true);

            // This method holds the UI thread, so waiting 250 ms and calling DoEvents keeps the
            // message loop serviced until IsRunning turns false.
            while (this.IsRunning)
            {
                nmShared.nmThreadHlpr.WaitMSec(250, true);
                Application.DoEvents();
            }
            this.AddToLog("Run_SC_Profile. Calculated");

            // Only a fully calculated point produces a result file. Any other outcome ends with no
            // .out.
            if (rezPoint.IsFullCalculatedPoint())
            {
                this.AddToLog("Run_SC_Profile. Point is OK");

                // Each selected parameter's value is looked up by ID in the cached values of the
                // computed point. It is written with Double.ToString in the current culture, for
                // example "y=3.14".
                nmFileParamInfoCln parameters = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);

                Dictionary<uint, object> values;

                values = this.m_ProjInfo.ProtocolPointToCachedValues(rezPoint, null);

                StringBuilder bdResultFile = new StringBuilder();
                foreach (nmFileParamInfo param in parameters)
                {
                    Double val = Convert.ToDouble(values[param.ID]);
                    bdResultFile.AppendLine(this.m_ProjInfo.GetStringID(param) + "=" + val.ToString());
                }

                this.AddToLog("Run_SC_Profile. Write file: " + outFilePath);
                File.WriteAllText(outFilePath, bdResultFile.ToString());
            }

            this.AddToLog("Run_SC_Profile. Close project");
            DoVerbProjClose(true);
        }

        private void Run_DOE_Profile(string profile_name)
        {

        }

        /// <summary>
        /// Runs the optimization task linked to a profile name. Lines of &lt;project&gt;.in become
        /// string pairs, and the task found for the profile is selected, given those inputs and
        /// run. For a single-criterion task, the first Pareto point of the last ended iteration is
        /// written as "stringID::opt=value". Early returns for a missing .in or an unknown profile
        /// leave the project open.
        /// </summary>
        private void Run_Task_Profile(string profile_name)
        {
            string dir = Path.GetDirectoryName(m_sProjFileNameCurrent);
            string prjName = Path.GetFileNameWithoutExtension(m_sProjFileNameCurrent);

            string inFilePath = Path.Combine(dir, prjName + ".in");
            string outFilePath = Path.Combine(dir, prjName + ".out");//result file

            if (File.Exists(outFilePath))
                File.Delete(outFilePath);

            if (!File.Exists(inFilePath))
            {
                this.AddToLogAssert("Run_Task_Profile. Нет входного файла: " + inFilePath);
                return;
            }

            Dictionary<string, string> parameters_in_file = new Dictionary<string,string>();

            foreach (string line in File.ReadAllLines(inFilePath))
            {
                string[] valueset = line.Split(new Char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                // Only lines that split into exactly two pieces are used. A blank line, "a" or
                // "a=1=2" is skipped.
                if (valueset.Length != 2)
                    continue;

                parameters_in_file.Add(valueset[0], valueset[1]);
            }

            // The lookup receives the whole profile string, including its "prf_task_" prefix.
            nmTaskInfo task = BCalcProfileInitializator.GetTaskByProfileName(this.ProjInfo, profile_name);
            if (task == null)
            {
                this.AddToLogAssert("Run_Task_Profile. Не найдена задача для профиля : " + profile_name);
                return;
            }
            // The task is made the selected one before its inputs are set and the run starts.
            this.ProjInfo.Tasks.SelectedTask = task;

            MessageBox.Show("efw");

            BCalcProfileInitializator.SetupTaskInputParams(this.ProjInfo, task, parameters_in_file);

            this.AddToLog("Run_Task_Profile. Run");

            SwitchEnabledOnTaskStatusChanging(true);
            DoVerbTaskRun();

            // This uses the same 250 ms polling loop with DoEvents as the SC profile, so core
            // callbacks keep arriving on the UI thread.
            while (this.IsRunning)
            {
                nmShared.nmThreadHlpr.WaitMSec(250, true);
                Application.DoEvents();
            }
            this.AddToLog("Run_Task_Profile. Calculated");
            {
                // Multi-criteria tasks skip result writing and go straight to closing the project.
                if (!task.IsMultiCriterTask())
                {
                    // PointIndexes are read as 1-based into CalcProtocol: an index of 5 fetches
                    // protocol item 4.
                    nmParetoPoint pp = task.ParetoPoints.ItemByIterationIndex(task.iEndedIter);
                    if (pp != null)
                    {
                        if (pp.PointIndexes != null)
                        {
                            // At most one point is written. The loop breaks after the first index,
                            // either because that point is not fully calculated (no .out) or after
                            // writing the file.
                            foreach (int resulting_point_index in pp.PointIndexes)
                            {
                                nmCalcProtocolPoint item = task.CalcProtocol.GetItem(resulting_point_index -1);

                                if (!item.Protocol.IsFullCalculatedPoint())
                                    break;

                                this.AddToLog("Run_Task_Profile. Point is OK");

                                nmFileParamInfoCln parameters = nmProjInfoHelper.GetParams(m_ProjInfo, true, false, true, false, null, false);

                                Dictionary<uint, object> values;

                                values = this.m_ProjInfo.ProtocolPointToCachedValues(item.Protocol, null);

                                StringBuilder bdResultFile = new StringBuilder();
                                foreach (nmFileParamInfo param in parameters)
                                {
                                    Double val = Convert.ToDouble(values[param.ID]);
                                    // Each line carries the "::opt" suffix after the string ID,
                                    // for example "x1::opt=2.5".
                                    bdResultFile.AppendLine(this.m_ProjInfo.GetStringID(param) + "::opt=" + val.ToString());
                                }

                                this.AddToLog("Run_Task_Profile. Write file: " + outFilePath);
                                File.WriteAllText(outFilePath, bdResultFile.ToString());
                                break;
                            }
                        }
                    }
                }

                // The project is closed for both single- and multi-criteria tasks once the run has
                // finished.
                this.AddToLog("Run_Task_Profile. Close project");
                DoVerbProjClose(true);
            }
            
        }

        /// <summary>
        /// Запуск без GUI
        /// </summary>
        public void DoRunBatchCalc(string batch_profile)
        {
            // The three profile checks are independent ifs. A name that matches none of them still
            // logs start and finish and exits the application.
            this.AddToLog("DoRunBatchCalc start");

            if (String.Equals(batch_profile, "prf_sс"))
            {
                Run_SC_Profile();
            }

            if (batch_profile.StartsWith("prf_doe_"))
            {
                Run_DOE_Profile(batch_profile);
            }

            if (batch_profile.StartsWith("prf_task_"))
            {
                Run_Task_Profile(batch_profile);
            }


            this.AddToLog("DoRunBatchCalc finish");

            // The application exits whatever the profile did, including when no result file was
            // written.
            Application.Exit();
        }

        private void nmDetailCtl1_CalculatedTaskModified(object sender, nmTaskModifyType e)
        {
            // The modification kind is passed to the core as its integer value.
            m_Core.CalculatedTaskModified(this, (int)e);

        }

        private void nmDetailCtl1_CalculatedTaskCopied(object sender)
        {
            // A copied task is handled by the same handler the core's OnTaskModify event uses.
            m_Core_OnTaskModify(sender);
        }


        private void SwitchAllModelsToWaitStatus(nmCPUDef cpuDef)
        {
            // Does nothing without a project or a selected task. Otherwise each model's status is
            // set to wait for the given CPU definition.
            if (m_ProjInfo == null || this.m_ProjInfo.Tasks.SelectedTask == null)
                return;

            // The model count is read once into i before the loop starts.
            for (int i = m_ProjInfo.Models.Count, j = 0; j < i; j++)
            {
                nmModelInfo nmModel = m_ProjInfo.Models[j];
                StatusCtl.SwitchStatusToWait((int)nmModel.ID, cpuDef);
            }
        }

        /// <summary>
        /// Stops the status display, then asks the core to terminate models on the thread core for
        /// cpuDef. When termination was requested and succeeded, parallel mode marks that core as
        /// terminating; otherwise the chart is stopped and every model is set to wait. When
        /// termination was not requested or the core refused it, the term button is re-enabled and
        /// the status resumes. Exceptions are logged and reported as false.
        /// </summary>
        private bool m_scStatus_OnTermModels(nmCPUDef cpuDef, bool bIsTerm)
        {
            AddToLog("m_scStatus_OnTermModels: begin");
            try
            {
                StatusCtl.StopStatus();

                bool ret = m_Core.TermModels(m_Core.ThreadCoreByDef(cpuDef), bIsTerm);
                if (bIsTerm && ret)
                {
                    if (IsParallelMode())
                    {//останавливаем контрол статуса для ядра
                        StatusCtl.DoSetCoreStatus(this.CpuDefFromObject(m_Core.ThreadCoreByDef(cpuDef)), nmMUI.nmMUISupport.IOSO_CalcStationStatus_Terminating);
                    }
                    else 
                    {
                        if (bIsTerm)
                        {
                            StatusCtl.StopChartNM(true);
                            this.SwitchAllModelsToWaitStatus(null);
                        }
                        else
                            StatusCtl.StartChartNM();
                    }

                }
                this.ResetToolBarButtonsEnable();
                this.FireProjViewChanged();

                // The status display stopped at the start resumes only when nothing was
                // terminated.
                if ((!bIsTerm) || (!ret))
                {
                    StatusCtl.EnableTermBut();
                    StatusCtl.ContinueStatus();
                }
                AddToLog("m_scStatus_OnTermModels: end");
                return ret;
            }
            catch (Exception ex)
            {
                AddToLog("m_scStatus_OnTermModels", ex);
                return false;
            }
        }

        /// <summary>
        /// Stops the status display and lets the core decide on the abnormal model. When the core
        /// accepts and the run is parallel, the selected core is shown as terminating. When the
        /// core declines, the status resumes.
        /// </summary>
        private void m_scStatus_OnAbnormalModel(nmCPUDef cpuDef, bool bDontConfirm)
        {
            AddToLog("m_scStatus_OnAbnormalModel: begin");

            try
            {
                StatusCtl.StopStatus();
                if (m_Core.AbnormalModel(cpuDef, bDontConfirm))
                {
                    if (IsParallelMode())
                    {//останавливаем контрол статуса для ядра
                        StatusCtl.DoSetCoreStatus(this.CpuDefFromObject(this.m_Core.SelectedCore), nmMUI.nmMUISupport.IOSO_CalcStationStatus_Terminating);
                    }
                }
                else
                {
                    StatusCtl.ContinueStatus();
                }
            }
            catch (Exception ex)
            {
                AddToLog("m_scStatus_OnAbnormalModel", ex);
            }
            AddToLog("m_scStatus_OnAbnormalModel: end");
        }

        private void nmMainCtl_Load(object sender, EventArgs e)
        {
        }

		private void splMain_SplitterMoved(object sender, SplitterEventArgs e){
			// The navigation panel is repainted after the splitter changes its size.
			nmNvgPnlCtl1.Refresh();
        }

        #region sbrStatusBar

        /// <summary>
        /// Вывод в статусбар прогрессбара в контейнере (с передачей его размеров в DrawItem статусбара)
        /// </summary>
        private void sbrStatusBar_DrawItem(object sender, System.Windows.Forms.StatusBarDrawItemEventArgs sbdevent)
        {
            // Each time the status bar draws a panel, the progress bar control is moved onto the
            // bounds of its panel, so it follows resizes of the bar. A null event or negative
            // index is ignored.
            if (sbdevent == null)
                return;

            if (sbdevent.Index < 0)
                return;

            if (sbrStatusBar.Panels[sbdevent.Index] == this.sbrPnlPrgrssBar)
            {       // панель прогрессбара
                _prgrsBar.Bounds = sbdevent.Bounds;
            }
        }

        #endregion

        #region m events
        private void m_scStatus_CurrentPointsComplete(object sender, nmProtocolPoint[] points)
        {
            // Points completed in the status control are forwarded to the shared completion
            // handler.
            OnCurrentPointsComplete(points);
        }
        #endregion

        private void m_scStatus_OnCurProgressChanged(int iMin, int iMax, int iCurVal)
        {
            // Minimum, Maximum and Value are copied straight from the caller's range.
            _prgrsBar.Minimum = iMin;
            _prgrsBar.Maximum = iMax;
            _prgrsBar.Value = iCurVal;

            // The task counter is 0 without a project or selected task; otherwise it is the
            // selected task's calculation-protocol count.
            int iTaskProgressVal = (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists) ? 0 : this.ProjInfo.Tasks.SelectedTask.CalcProtocol.Count;

            // Both maxima are shown with _sbrOffset added twice. If _sbrOffset were 1, iMax 10
            // would be shown as 12.
            sbrPnlMisc.Text = String.Format(nmMUI.nmMUISupport.nmMainCtlStatusBarCalcStateInfoFormat, iCurVal, iMax + _sbrOffset + _sbrOffset, iTaskProgressVal + _sbrOffset + _sbrOffset);

            string sPareto = null;
            // Pareto text appears only in CP status mode with a selected task. Otherwise null
            // clears the panel.
            if (StatusShowUiType.SHOW_CP_STATUS == this.StatusCtl.UiType && m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
            {
                nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
                int[] arParetoCount = task.ParetoDynamicList.CollectParetoDynamicShortList(task.iEndedIter, task.ParetoPointNumber);
                sPareto = String.Format(nmMUI.nmMUISupport.nmMainCtlStatusBarParetoFormat, arParetoCount.Length, task.ParetoPointNumber + _sbrOffset);
            }
            sbrPnlPareto.Text = sPareto;
            // In CASE mode, the panel shows whether adaptive core loading is on. In any other mode
            // it is emptied.
            if (m_ProjInfo.Mode == nmProjectMode.CASE)
            {
                this.sbrDinamicMinimizeMode.Text = nmMUI.nmMUISupport.nmMainCtlStatusBarDinMinimizationMode +
                    (m_ProjInfo.CoresLoadMode == nmProjInfo.CoresLoadModes.ADAPTIVE ? nmMUI.nmMUISupport.nmMainCtlStatusBarDinMinimizationModeOn : nmMUI.nmMUISupport.nmMainCtlStatusBarDinMinimizationModeOff);
                this.sbrDinamicMinimizeMode.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbxCoreLoadModeAdaptive_helpProvider_HelpString;
            }
            else
                this.sbrDinamicMinimizeMode.Text = string.Empty;
            sbrStatusBar.Refresh();
        }

        private void m_scStatus_OnStartStopCalcProcessInvited()
        {
            // A start/stop request from the status control is passed on with its UI type.
            this.OnStartStopCalcProcessInvited(this.StatusCtl, this.StatusCtl.UiType, true, true);
        }

        private void m_scStatus_BreakCalculation(object Sender)
        {
            // A break from the status control is treated as a user-key break.
            DoVerbBreakInternal(nmMainVerbBreakModes.MI_BREAK_USER_KEY);
        }

        #region Controls events
        /// <summary>
        /// Redraw is turned off for the whole handling and turned back on in finally. This also
        /// happens on the early return for a selected-task change, and when an exception is
        /// swallowed.
        /// </summary>
        void Controls_OnControlMessage(object sender, iosoControlMessage code, object arg)
        {
            m_RedrawDriver.SetRedraw(false);
            try{
                AddToLog("nmMainCtl.Controls_OnControlMessage: " + code.ToString());
                switch (code)
                {
                    case iosoControlMessage.COD_TABSWITCH:
                        {
                            // For a tab switch, arg must be a List<object> whose first element is
                            // a bool. True hides the toolbar, splitter, navigation panel and label
                            // and removes the detail border. False restores them and resets the
                            // toolbar buttons.
                            bool bCopyProtocolPanelString = (bool)(((List<Object>)arg)[0]);
                            bool bVisible = !bCopyProtocolPanelString;
                            this.tbrToolBar.Visible = bVisible;
                            this.splMain.Visible = bVisible;
                            this.nmNvgPnlCtl1.Visible = bVisible;
                            this.nmDetailCtl1.BorderStyle = bCopyProtocolPanelString ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
                            this.lblUnderToolbars.Visible = !bCopyProtocolPanelString;
                            if (bVisible)
                                this.ResetToolBarButtonsEnable();
                            // Only tab switches are re-raised to this control's listeners. A
                            // selected-task change returns before reaching any re-raise.
                            RaiseOnControlMessage(code, arg);
                        }
                        break;
                    case iosoControlMessage.COD_SELECTED_TASK_CHANGED:
                        {
                            OnSelectedTaskChanged();
                            return;
                        }
                    default:
                        // Unknown codes are logged as an assert and otherwise ignored.
                        this.AddToLogAssert(string.Format("nmMainCtl1_OnControlMessage - неизвестный код: {0}. Не обрабатывать дальше.", code));
                        break;
                }
            }
            catch (Exception)
            {
            }
            finally{
                m_RedrawDriver.SetRedraw(true);
            }
        }
        #endregion

        #region LogProperties Methods
        /// <summary>
        /// The getter reads only this control's log. The setter also pushes the lock to the core,
        /// the static project-info log and the shared log.
        /// </summary>
        public bool LogIsLocked
        {
            get
            {
                return m_Log.Locked;
            }
            set
            {
                m_Log.Locked = value;
					
                m_Core.LogIsLocked = value;
                nmProjInfoCls.LogIsLocked  = value;
                nmShared.SharedLog.LogIsLocked  = value;
            }
        }
        /// <summary>
        /// Clears this control's log and the core, project-info and shared logs in the same call.
        /// </summary>
        public void ClearLog()
        {
            m_Log.Clear();

            m_Core.ClearLog();
            nmProjInfoCls.ClearLog();
            nmShared.SharedLog.ClearLog();
        }

        private void AddToLog(string sStr)
        {
            // A plain message is logged with no extra detail and no assert.
            m_Log.Add(sStr, (string)null);
        }

        private void AddToLogAssertIf(string sStr, bool assert)
        {
            m_Log.Add(sStr, assert);
        }

        private void AddToLogAssert(string sStr)
        {
            this.AddToLogAssertIf(sStr, true);
        }

        private void AddToLog(string sStr, Exception e, bool assert)
        {
            m_Log.Add(sStr, e, assert);
        }

        /// <summary>
        /// This exception overload always logs as an assert.
        /// </summary>
        private void AddToLog(string sStr, Exception e)
        {
            m_Log.Add(sStr, e, true);
        }
        #endregion

        /// <summary>
        /// Each call adds another subscription to every event, so it must run once per core; a
        /// second call would invoke every handler twice. test_Core shares the abnormal-point
        /// confirmation handler with m_Core.
        /// </summary>
        protected void CoreInitEvents()
        {
            m_Core.BeforeCreateOptimizerInFile += new nmCoreEventHandler_BeforeCreateOptimizerInFile(m_Core_BeforeCreateOptimizerInFile);
            m_Core.AfterCreateOptimizerInFile += new nmCoreEventHandler_AfterCreateOptimizerInFile (m_Core_AfterCreateOptimizerInFile );
            m_Core.OnLoadOptimizerOutFile += new nmCoreEventHandler_OnLoadOptimizerOutFile(m_Core_OnLoadOptimizerOutFile);
            m_Core.BeforeBreakCalculation += new nmCoreEventHandler_BeforeBreakCalculation(m_Core_BeforeBreakCalculation);
            m_Core.AfterBreakCalculation += new nmCoreEventHandler_AfterBreakCalculation(m_Core_AfterBreakCalculation);
            m_Core.OnContinueCalculation += new nmCoreEventHandler_OnContinueCalculation(m_Core_OnContinueCalculation);
            m_Core.OnTerminateAllModels += new nmCoreEventHandler_OnTerminateAllModels(m_Core_OnTerminateAllModels);
            m_Core.OnTaskProtocolUpdate += new nmCoreEventHandler_OnTaskProtocolUpdate(m_Core_OnTaskProtocolUpdate);
            m_Core.BeforeRunModels += new nmCoreEventHandler_BeforeRunModels(m_Core_BeforeRunModels);
            m_Core.AfterRunModels += new nmCoreEventHandler_AfterRunModels(m_Core_AfterRunModels);
            m_Core.RecommendedPointsUpdate += new nmCoreEventHandler_RecommendedPointsUpdate(m_Core_RecommendedPointsUpdate);
            m_Core.ConfirmAbnormalPoint += new nmCoreEventHandler_ConfirmAbnormalPoint(m_Core_ConfirmAbnormalPoint);
            m_Core.OnInitModel += new nmCoreEventHandler_OnInitModel(m_Core_OnInitModel);
            m_Core.OnRunModel += new nmCoreEventHandler_OnRunModel(m_Core_OnRunModel);
            m_Core.OnCalcModel += new nmCoreEventHandler_OnCalcModel(m_Core_OnCalcModel);
            m_Core.CanDoAction += new nmNetworkTools.CanDoActionHandler(m_Core_CanDoAction);
            m_Core.OnNetworkErrorBreak += new nmCoreEventHandler_OnNetworkErrorBreak(m_Core_OnNetworkErrorBreak);
            m_Core.BeforeParamCalculation += new nmCoreEventHandler_BeforeParamCalculation(m_Core_BeforeParamCalculation);
            m_Core.OnParamProtocolUpdate += new nmCoreEventHandler_OnParamProtocolUpdate(m_Core_OnParamProtocolUpdate);
            m_Core.OnTaskModify += new nmCoreEventHandler_OnTaskModify(m_Core_OnTaskModify);
            m_Core.BeforeLoadRevorgRezFile +=new nmCoreEventHandler_BeforeLoadRevorgRezFile( m_Core_BeforeLoadRevorgRezFile);
            m_Core.AfterLoadRevorgRezFile +=new nmCoreEventHandler_AfterLoadRevorgRezFile (m_Core_AfterLoadRevorgRezFile );
            m_Core.OnStartRevorg += new nmCoreEventHandler_OnStartRevorg(m_Core_OnStartRevorg);
            m_Core.OnServerTimeout += new nmCoreEventHandler_OnServerTimeout(m_Core_OnServerTimeout);
            m_Core.OnCheckCalcModuleVersions += new nmCoreEventHandler_OnCheckCalcModuleVersions(m_Core_OnCheckCalcModuleVersions);
            m_Core.BeforeCheckPing += new nmCoreEventHandler_BeforeCheckPing(m_Core_BeforeCheckPing);
            m_Core.AfterCheckPing += new nmCoreEventHandler_AfterCheckPing(m_Core_AfterCheckPing);
            m_Core.OnCoresStartStopStatusChange += new nmCoreEventHandler_OnCoresStartStopStatusChange(m_Core_OnCoresStartStopStatusChange);

            this.test_Core.ConfirmAbnormalPoint += new nmCoreEventHandler_ConfirmAbnormalPoint(m_Core_ConfirmAbnormalPoint);
        }

        void m_Core_AfterCheckPing(object sender)
        {
            // The detail panel leaves its ping-check state after the core's ping.
            this.nmDetailCtl1.OnCheckPing(false);
        }

        void m_Core_BeforeCheckPing(object sender)
        {
            // The detail panel enters its ping-check state before the core's ping.
            this.nmDetailCtl1.OnCheckPing(true);
        }

        /// <summary>
        /// Runs before the optimizer input file is created. Direct projects get the CP status view
        /// and others the parametric-task view. The current task is rendered as HTML to a temp file
        /// whose path is stored on the selected task. The detail panel is then told a calculation
        /// is starting.
        /// </summary>
        void m_Core_BeforeCreateOptimizerInFile(object sender)
        {
            AddToLog("m_Core_BeforeCreateOptimizerInFile: begin");
            this.StatusCtl.SetCurStudyType(m_ProjInfo.Type == nmProjDataExchangeType.Direct ? StatusShowUiType.SHOW_CP_STATUS : StatusShowUiType.SHOW_PARAMETRIC_TASK_STATUS, false);

            string htmlFromManager = nmProjInfo.nmInfo.GetCurrentTaskAsHTMLText(this.m_ProjInfo);
            this.m_ProjInfo.Tasks.SelectedTask.sTmpPathToHTMLTaskFile = nmProjInfo.nmInfo.SaveHTMLToTMPPath("tmpTaskInfoTest.htm", htmlFromManager);

            this.nmDetailCtl1.RaiseBeforeStartCalculate();
            SwitchEnabledOnTaskStatusChanging();

            AddToLog("m_Core_BeforeCreateOptimizerInFile: end");
        }
        /// <summary>
        /// Runs after the optimizer input file exists. Direct projects add their models to the
        /// status control, then the status is filled from the selected task and started.
        /// </summary>
        void m_Core_AfterCreateOptimizerInFile(object sender)
        {
            AddToLog("m_Core_AfterCreateOptimizerInFile: begin");
            if (m_ProjInfo.Type == nmProjDataExchangeType.Direct)
                this.AddModelToStatus();
  
            this.SetStatusValByTask(this.ProjInfo.Tasks.SelectedTask, true);
            this.StatusCtl.StartStatus();
            AddToLog("m_Core_AfterCreateOptimizerInFile: end");
        }

        /// <summary>
        /// A nonzero optimizer status stops the status display; zero advances it to the ended
        /// iteration and the current Pareto count. Safe-file cleanup follows, and the project is
        /// then marked dirty as calculated in every case.
        /// </summary>
        void m_Core_OnLoadOptimizerOutFile(object sender, int iOptimizerStatus, int iEndedIter, int iParetoCurCount)
        {
            this.AddToLog("m_Core_OnLoadOptimizerOutFile: begin");
            if (iOptimizerStatus != 0)//Это не расчет, а только перезагрузка бланка расчета
            {
                AddToLog("m_Core_OnLoadOptimizerOutFile: останавливаем контрол статуса");
                StatusCtl.StopStatus();
            }
            else
            {
                this.AddToLog("m_Core_OnLoadOptimizerOutFile Before m_scStatus.SetCurVal");
                StatusCtl.SetCurVal(iEndedIter, iParetoCurCount);
                this.AddToLog("m_Core_OnLoadOptimizerOutFile After m_scStatus.SetCurVal");
            }

            // delete snapshot
            if (!(sender is nmThreadCoreCls)                    // индивидуальный создаватель графика для поочередного запуска оболочек
                && this.IsRunning
                && this.ProjInfo.SafeFileModeIsActive
                && this.ProjInfo.SafeFileDeleteForNonPareto)
            {
                nmTaskInfo taskInfo = m_ProjInfo.Tasks.SelectedTask;
                // The protocol is walked from the end, and the walk stops at the first point from
                // an earlier iteration. For protocol iterations [3,4,4,4] with iEndedIter 4, only
                // the last three points are checked.
                for (int iCalcIndex = taskInfo.CalcProtocol.Count - 1; iCalcIndex >= 0; iCalcIndex--)
                {
                    nmCalcProtocolPoint item = taskInfo.CalcProtocol[iCalcIndex];
                    if (item.IterationIndex != iEndedIter)
                        break;
                    // A point missing from this iteration's dynamic Pareto list loses its safe
                    // files unless the final Pareto entry for the iteration lists its call index.
                    if (!taskInfo.ParetoDynamicList.Find(iEndedIter, item.CallIndex))
                    {
                        // если точки нет, но она есть в финальном Парето, то тоже не удаляем
                        nmParetoPoint paretoPoint = taskInfo.ParetoPoints.ItemByIterationIndex(iEndedIter);
                        if (paretoPoint != null && paretoPoint.PointIndexes != null)
                        {
                            bool alreadyInParetoFinal = false;
                            foreach (int callIndex in paretoPoint.PointIndexes)
                            {
                                // The flag takes the result of each comparison, so it ends true
                                // only when the loop breaks on a matching call index.
                                if (alreadyInParetoFinal = callIndex == item.CallIndex)
                                    break;
                            }
                            if (alreadyInParetoFinal)
                                continue;
                        }
                        m_ProjInfo.DeleteSafeFiles(taskInfo, item.CallIndex);
                    }
                }
            }

            // The calculated flag is added with |=, so other dirty flags already set are kept.
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Calcuated;

            this.AddToLog("m_Core_OnLoadOptimizerOutFile: end");
        }

        /// <summary>
        /// The status window is closed when this control is hidden, or when external management has
        /// started without a visible UI. Otherwise it is created on first use, owned by the parent
        /// form, and updated with the message and percentage. DoEvents lets it paint during long
        /// core operations.
        /// </summary>
        void m_Core_OnCoresStartStopStatusChange(object sender, int iPercent, string sMessage, string sCaption, bool bSetEndLine)
        {
            if (!this.Visible || (iosoExternalManagement.Started && !iosoExternalManagement.Visible))
            {
                this.HideStatusWnd();
                return;
            }
            if (frmStatus == null)
            {
                this.frmStatus = new frmMCPUStatus();
                this.frmStatus.Owner = this.ParentForm;
                this.frmStatus.Show(this);
            }
            if (frmStatus != null)
            {
                if (bSetEndLine)
                    this.frmStatus.SetText(sMessage, iPercent, sCaption);
                else
                    this.frmStatus.SetTextNoEndLine(sMessage, iPercent, sCaption);

                Application.DoEvents();
            }
        }

        /// <summary>
        /// The window is hidden, disposed and set to null, so the next status change creates a new
        /// one.
        /// </summary>
        private void HideStatusWnd()
        {
            if (this.frmStatus != null)
            {
                this.frmStatus.Hide();
                this.frmStatus.Dispose();
                this.frmStatus = null;
            }
        }


        void m_Core_BeforeBreakCalculation(object sender, bool bSilent, ref bool bCancel)
        {//при прямом опросе, sender = nmThreadCoreCls, поэтому каждый порожденный поток собирается сюда и делает остановку задачи

            // In parallel mode, breaks raised by thread cores are ignored here, so only the main
            // core's break changes the UI state.
            if (this.IsParallelMode()
                && (sender is nmThreadCoreCls)
                )
            {
                AddToLog("m_Core_BeforeBreakCalculation: sender is nmThreadCoreCls (не обрабатывается)");
                return;
            }
            AddToLog("m_Core_BeforeBreakCalculation: begin");

            // The cancel flag is always reset to false, so this handler never vetoes the break.
            bCancel = false;

            // A non-silent break shows a warning overlay, a paused taskbar progress and an error
            // status message.
            if (!bSilent)
            {
                //считаю, что BreakCalculation инициируется юзером
                this.ParentForm.SetTaskbarOverlayIcon(System.Drawing.SystemIcons.Warning, string.Empty);
                this.ParentForm.SetTaskbarProgressState(Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState.Paused);
                nmWindowsFormsExtensions.Status = nmMUI.nmMUISupport.IOSO_CalcStationStatus_Error;
                nmWindowsFormsExtensions.CalcStatusMessage = nmMUI.nmMUISupport.nmMainCtlStopRunConfirm;
            }
            AddToLog("m_Core_BeforeBreakCalculation: end");
        }

        void m_Core_AfterBreakCalculation(object sender, bool bSilent)
        {
            // The start icon and parameter run button are reset before the thread-core filter, so
            // this also happens for each thread core in parallel mode.
            this.StatusCtl.SetStartIcon();
            if (null != nmDetailCtl1.GetParamStudiesCtl)
                this.nmDetailCtl1.GetParamStudiesCtl.EnableRunPrmButton();//ResetToolBarButtonsEnable при этом вызывать нельзя

            if (this.IsParallelMode() && (sender is nmThreadCoreCls))
            {
                AddToLog("m_Core_AfterBreakCalculation: sender is nmThreadCoreCls при параллельном расчете (не обрабатывается)");
                return;
            }

            // The temporary calculation directory is removed only when the main core itself sent
            // the event and its flag is set. A failed delete is logged and does not stop the rest.
            if (sender == this.m_Core && this.m_Core.NoClearCurrentPointFilesTmpDir)
            {
                string dirToDel = iosoPath.GetCalcTmpRootDir(this.m_ProjInfo.ProjFilePath);
                if (System.IO.Directory.Exists(dirToDel))
                {
                    try
                    {
                        nmPath.DirectoryDelete(dirToDel, true);
                    }
                    catch (Exception ex)
                    {
                        this.AddToLog("m_Core_AfterBreakCalculation. Unable to delete temporary compute directory:\r\n" + dirToDel, ex);
                    }
                }
            }
            this.HideStatusWnd();
            try
            {
                AddToLog("m_Core_AfterBreakCalculation: begin");
                AddToLog("DoVerbBreakInternal: останавливаем контрол статуса");
                // The status is stopped and the project info refreshed before the protocol is
                // synchronized and the project auto-saved.
                StatusCtl.StopStatus(true);
                StatusCtl.ProjInfoUpdate(ref m_ProjInfo, false);

                this.SwitchEnabledOnTaskStatusChanging();
                this.ResetToolBarButtonsEnable();
                this.FireProjViewChanged();
                
                m_ProjInfo.SynchronizeProtocol();
                this.DoProjAutoSave(true);

                // The detail panel is told whether the stopped calculation was non-parallel, based
                // on the type recorded for this break.
                this.nmDetailCtl1.RaiseAfterStopCalculate(nmCalcType.CT_NON_PARALLEL == this.m_CalcTypeByAfterBreakCalculation);
                AddToLog("m_Core_AfterBreakCalculation: end");

                _priFilesController.WatchingEnabled = true;

                this.nmNvgPnlCtl1.Invalidate();
                this.nmNvgPnlCtl1.Redraw();
            }
            catch (Exception ex)
            {
                AddToLog("m_Core_AfterBreakCalculation", ex);
            }
            finally
            {
                // The recorded calculation type is reset in finally, so a later break never reuses
                // it, even after an exception.
                this.m_CalcTypeByAfterBreakCalculation = nmCalcType.CT_NONE;
            }

            // Snapshot creation is stopped outside the try block, so it runs even when the steps
            // above threw.
            this.StopSnapshotCreation();

        }

        void m_Core_OnContinueCalculation(object sender)
        {
            AddToLog("m_Core_OnContinueCalculation: begin");
            // The status display resumes when the core continues the calculation.
            StatusCtl.ContinueStatus();
            AddToLog("m_Core_OnContinueCalculation: end");
        }
    }

}
