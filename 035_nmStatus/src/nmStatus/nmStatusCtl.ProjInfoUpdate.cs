/*
 * Keeps the status control in step with the active project and its layout. ProjInfoUpdate takes in
 * a project object, resets or refreshes the approximation comparison dialog, passes the project to
 * the child views, picks the parallel or the non-parallel layout, and refreshes the model link
 * panels and the model data table by how far the project differs. Splitter positions are stored
 * per GUI mode in the project layout as a percentage of the control height, and a guard flag keeps
 * a load from writing back. RespondOnResetModelProject clears outputs downstream of one model and
 * runs a one-off calculation core on a project copy to produce transfer files, which it copies
 * into local destination models. It then records a protocol point and copies the model's saved
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using nmShared;
using nmSharedConst;
using nmProjInfo;
using nmThreadCore;

namespace nmStatus
{
    public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
    {
        /// <summary>
        /// Splitter position as a whole percentage of the splitter control height, so the stored
        /// layout does not depend on the control's pixel size.
        /// </summary>
        private int SplitterDistancePercentage
        {
            get
            {
                // Example: distance 120 in a height of 400 gives 30. Math.Round with no mode
                // argument rounds halves to even, so 12.5 becomes 12.
                return (int)Math.Round(100.0 * splcModelLinks.SplitterDistance / splcModelLinks.Height);
            }
            set 
            {
                // The height times the percentage is an integer product, divided as a double and
                // rounded. Example: height 333 and 30 give 99.9, so 100 pixels. A load and a save
                // can therefore shift the value by a pixel.
                splcModelLinks.SplitterDistance = (int)(Math.Round((splcModelLinks.Height * value) / 100.0));
            }
        }

        /// <summary>
        /// Applies the percentage stored for the current GUI mode: selective, parametric or
        /// optimisation. If none of the three flags is set, the splitter is left unchanged.
        /// </summary>
        private void LoadSplitterLayout()
        {
            if (m_ProjInfo == null)
                return;
            bool save_ignore_SaveSplitterLayout = _ignore_SaveSplitterLayout;
            // While the distance is being set, any SaveSplitterLayout call returns early, so the
            // value just read is not written back into the layout.
            _ignore_SaveSplitterLayout = true;
            try
            {
                if (isSelectiveGUI)
                {
                    SplitterDistancePercentage = m_ProjInfo.Layout.Status.NM.Selective.SplitterDistance;
                }
                else if (isParamGUI)
                {
                    SplitterDistancePercentage = m_ProjInfo.Layout.Status.NM.Param.SplitterDistance;
                }
                else if (isTaskGUI)
                {
                    SplitterDistancePercentage = m_ProjInfo.Layout.Status.NM.Optim.SplitterDistance;
                }
            }
            finally
            {
                // Restores the previous flag value rather than false, so a nested caller that had
                // already set the flag keeps it set.
                _ignore_SaveSplitterLayout = save_ignore_SaveSplitterLayout;
            }
        }

        /// <summary>
        /// Writes the current percentage back into the layout slot for the active GUI mode, which
        /// mirrors LoadSplitterLayout.
        /// </summary>
        void SaveSplitterLayout()
        {
            // Nothing is saved before the control has loaded, while the GUI type is being
            // switched, or while a load holds the ignore flag.
            if (!_loaded || _nmPrcssStatusSetGUIType_IsRunnung || _ignore_SaveSplitterLayout)
                return;

            bool save_ignore_SaveSplitterLayout = _ignore_SaveSplitterLayout;
            // The flag is raised for the duration of the write so a re-entrant call from the same
            // path returns at the guard above.
            _ignore_SaveSplitterLayout = true;
            try
            {
                if (m_ProjInfo == null)
                    return;

                if (isSelectiveGUI)
                {
                    m_ProjInfo.Layout.Status.NM.Selective.SplitterDistance = this.SplitterDistancePercentage;
                }
                else if (isParamGUI)
                {
                    m_ProjInfo.Layout.Status.NM.Param.SplitterDistance = this.SplitterDistancePercentage;
                }
                else if (isTaskGUI)
                {
                    m_ProjInfo.Layout.Status.NM.Optim.SplitterDistance = this.SplitterDistancePercentage;
                }
            }
            finally
            {
                _ignore_SaveSplitterLayout = save_ignore_SaveSplitterLayout;
            }
        }

        /// <summary>
        /// Both registry methods only store the given key in _regKey. No registry access happens
        /// here.
        /// </summary>
        public void RegSaveSettings(Microsoft.Win32.RegistryKey regKey)
        {
            _regKey = regKey;
        }
        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
            _regKey = regKey;
        }

        /// <summary>
        /// Clears the cached parameter values and loads them again from defaults for every project
        /// model. The model data table is refreshed only in selective mode.
        /// </summary>
        public void ResetParamsFromDefault()
        {
            modelLinksSelective.ClearCachedValues();

            if (isSelectiveGUI)
            {
                modelDataTable.ClearCachedValues();
            }
            // Logs an assertion when SetDefaultValues is off on the selective links control,
            // because the reload below depends on it.
            nmShared.SharedLog.AddToLogAssertIf( "nmStatusCtl.ResetParamsFromDefault: предполагается, что включено свойство LoadDefaultValues. Иначе дефолтные значения не установятся.", !modelLinksSelective.SetDefaultValues);
            this.SetRedraw(false);
            try
            {
                // The model shown before the reload is captured so that it can be passed to
                // SetData last.
                nmProjInfo.nmModelInfo modeAdded = modelLinksSelective.Model;
                foreach (nmProjInfo.nmModelInfo m in m_ProjInfo.Models)
                {
                    modelLinksSelective.SetData(m);
                }
                // Passing the captured model again returns the control to the model it showed
                // before the loop went through every project model.
                modelLinksSelective.SetData(modeAdded);
                if (isSelectiveGUI)
                {
                    UpdateModelDataTableCachedVals();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so a caller always gets control back.
                nmShared.SharedLog.AddToLog("nmStatusCtl.ResetParamsFromDefault", ex, true);
            }
            finally
            {
                // Redraw is switched back on in finally, so an exception cannot leave the control
                // frozen.
                this.SetRedraw(true);
            }
        }


        
        /// <summary>
        /// Handles a reset of one model. It marks the model Ready, clears outputs of downstream
        /// models, regenerates or reuses transfer files for local destination files, copies them
        /// into place, appends a protocol point to the selective study and copies the model's saved
        /// files into that point's work directory. Each failed file copy is logged and the loop
        /// moves on, while any other exception ends the method through the outer catch.
        /// </summary>
        public void RespondOnResetModelProject(nmProjInfo.nmModelInfo m)
        {
            this.SetRedraw(false);
            try
            {
                nmShared.SharedLog.AddToLogAssertIf("nmStatusCtl.RespondOnResetModelProject: предполагается, что включено свойство LoadDefaultValues. Иначе дефолтные значения не установятся.", !modelLinksSelective.SetDefaultValues);
                // Model Links Visual
                modelLinksSelective.SetData(m, true);
                // The model is marked Ready before the downstream search. Downstream models get
                // their stage later through UpdateModelStages.
                m.Stage = nmProjInfo.nmModelInfo.ReadinessStages.Ready;

                // No Clean (только выяснить из-за каких моделей необходимо почистить выхода и какие параметры этих моделей чекнуть.
                nmProjInfo.nmModelInfo modeCurrent = m;
                Dictionary<uint, HashSet<uint>> transDstParamIds;
                Dictionary<uint, HashSet<uint>> transDstFilIds;
                HashSet<nmModelInfo> transDstModels;
                // Fills the three out collections with the transfer destinations of this model's
                // outputs and pushes the cleared output values into the selective links cache.
                RespondOnModelReset(modeCurrent, true, out transDstParamIds, out transDstFilIds, out transDstModels);

                // Transfer & Tech
                Dictionary<string, nmProjInfoElemIndex> dicDstFiles = m_ProjInfo.CollectTransParamsDstFiles(transDstParamIds, null);
                // Destination files reached through whole-file transfers are added to the same
                // path-to-index map built from parameter transfers, so both kinds go through one
                // loop.
                m_ProjInfo.CollectTransDstFiles(transDstFilIds, dicDstFiles);

                nmTmpProjInfo tmpProjInfo = new nmTmpProjInfo(m_ProjInfo, modelLinksSelective.CachedValues);
                nmProjInfoCls projTmp = m_ProjInfo.CreateCopy();//NOTE: не включает Resources!
                nmCPUDef localCpu = new nmCPUDef();
                localCpu.SessionId = nmShared.nmSessionId.New("SingleCall");

                // A single-use core bound to a fresh local CPU definition and session. Run-enabled
                // checks and calculation session marks are turned off, so it can generate files
                // outside a normal run.
                nmThreadCoreCls core = new nmThreadCoreCls(0, localCpu, "RespondOnResetModelProject", localCpu.SessionId, 1);
                core.Tag = "Selective";
                // The core works on the copy, so the file and model objects looked up through
                // core.ProjInfo below belong to that copy and not to m_ProjInfo.
                core.ProjInfo = projTmp;
                core.IgnoreCheckRunModelEnabled = true;
                core.CheckCalcSessionMark = false;
                core.CreateEngines();

                // A scratch directory under the project's calculation temp root, created if it is
                // missing and deleted recursively after the copies.
                string calcRootDir = System.IO.Path.Combine(nmShared.lornetroPath.GetCalcTmpRootDir(m_ProjInfo.ProjFilePath), "RespondOnResetModelProject");
                if (!System.IO.Directory.Exists(calcRootDir))
                {
                    nmShared.nmPath.DirectoryCreate(calcRootDir);
                }
                Dictionary<nmDataFileInfo, (nmDataFileInfo, string)> dicModelToTransfer = new Dictionary<nmDataFileInfo, (nmDataFileInfo, string)>();
                foreach (var elem in dicDstFiles)
                {
                    string tmpPath = elem.Key;
                    nmProjInfoElemIndex index = elem.Value;

                    // The map key is a path relative to the scratch directory, and the value
                    // indexes the destination file inside the project.
                    nmDataFileInfo dstDataFileInfo = (nmDataFileInfo)core.ProjInfo.ElemFromIndex(index);
                    nmProjInfoElemIndex indexModel = index.CreateCopy();
                    // Setting the second index slot to -1 and retyping the copy as Model turns the
                    // file's index into the index of the model that holds it.
                    indexModel.Indexes[1] = -1;
                    indexModel.Type = nmProjInfoElemType.Model;
                    nmModelInfo dstModelInfo = (nmModelInfo)core.ProjInfo.ElemFromIndex(indexModel);

                    // Only models on a local connection can receive files by a direct copy. Others
                    // are logged and skipped.
                    if (!nmShared.lornetroConnectionInfoHelper.IsLocalConnection(dstModelInfo.IP))
                    {
                        nmShared.SharedLog.AddToLog("nmStatusCtl.RespondOnResetModelProject. Модель " + dstModelInfo.Name + " размещена не локально, игнорируется.");
                        continue;
                    }

                    string tmpDirPath;

                    // No ready transfer file exists, so the core writes one into the scratch
                    // directory. The approximation output path or the model's local path is only
                    // logged.
                    if (dstDataFileInfo.nmdfiTransferFile == null)
                    {
                        var real_localPath = dstModelInfo.ApproximationModel.Use ? dstModelInfo.ApproximationModel.OutFile : dstModelInfo.LocalPath;
                        tmpDirPath = System.IO.Path.Combine(calcRootDir, tmpPath);
                        nmShared.SharedLog.AddToLog("nmStatusCtl.RespondOnResetModelProject.\r\n   TmpPath: " + tmpDirPath + ".\r\n   LocalPath: '" + real_localPath);
                        core.GenerateTmpToSendInFile(dstModelInfo, dstDataFileInfo, tmpDirPath);
                    }
                    else
                    {
                        // A transfer file that already exists is used as the copy source in place
                        // of a generated one.
                        tmpDirPath = dstDataFileInfo.nmdfiTransferFile.LocalPath;
                        nmShared.SharedLog.AddToLog("nmStatusCtl.RespondOnResetModelProject.\r\n   Готовый трансфер. LocalPath: '" + tmpDirPath + "'");
                    }
                    // Keyed by destination file, so a model can receive several transfer files
                    // here.
                    dicModelToTransfer[dstDataFileInfo] = ( dstDataFileInfo, tmpDirPath);
                }
                // Second pass: each source, either generated or ready, is copied over the
                // destination file's LocalPath with overwrite on.
                foreach (var item in dicModelToTransfer)
                {
                    string tmpDirPath = item.Value.Item2;
                    string localPath = item.Value.Item1.LocalPath;

                    // Copy De Facto
                    try
                    {
                        nmShared.nmPath.FileCopy(tmpDirPath, localPath, true);
                    }
                    catch (Exception ex)
                    {

                        // A failed copy is logged with both paths and the loop goes on with the
                        // other destinations.
                        nmShared.SharedLog.AddToLog("nmStatusCtl.RespondOnResetModelProject.FileCopy:\r\n   Src: '" + tmpDirPath + "'\r\n   Dst: '" + localPath + "'",ex, true);
                    }
                }

                // Deletion runs after all copies, because the generated sources live inside this
                // directory.
                nmShared.nmPath.DirectoryDelete(calcRootDir,true);

                // Cache
                nmProjInfo.nmParametricTask ppSelective = m_ProjInfo.GetParametricStudy_Selective(true);
                // The protocol point is built from the selective cache, which already holds the
                // values cleared above.
                nmProjInfo.nmProtocolPoint castedProtocolPoint = m_ProjInfo.CreateProtocolPoint(modelLinksSelective.CachedValues, true, null, true, true, true);
                ppSelective.ParamStudioProtocol.Add(castedProtocolPoint);

                // Save Files
                foreach (nmModelSafeFileInfo safeInfo in modeCurrent.SafeFiles)
                {
                    string src = safeInfo.Source;
                    // The work path uses the protocol count after the Add, so the files belong to
                    // the new point. Example: 4 existing points become 5, so the folder for point
                    // 5 is used.
                    string dstRelative = nmModelSafeFileInfo.GetSafeFileDestinationFullPath(nmModelSafeFileInfo.GetRootDirectoryWorkPath(ppSelective, ppSelective.ParamStudioProtocol.Count), safeInfo.Destination);
                    try
                    {
                        string d = Path.GetDirectoryName(dstRelative);
                        if (!System.IO.Directory.Exists(d))
                        {
                            nmShared.nmPath.DirectoryCreate(d);
                        }
                        // Missing parent folders are created first. Each file that fails is logged
                        // and skipped without stopping the others.
                        nmShared.nmPath.FileCopy(src, dstRelative, true);
                    }
                    catch (Exception ex)
                    {
                        nmShared.SharedLog.AddToLog("nmStatusCtl.RespondOnResetModelProject. Не удалось скопировать сохраняемый файл '" + src + "' по пути '" + dstRelative + "'.", ex, true);
                    }
                }

                // The graphs, the table (in selective mode only) and the model stages are
                // refreshed after the cache and the protocol have changed.
                GraphsUpdate(true);

                if (isSelectiveGUI)
                {
                    UpdateModelDataTableCachedVals();
                }
                UpdateModelStages(true);
            }
            catch (Exception ex)
            {
                // The log entry names the model and its ID, so a failure can be traced to the
                // reset that caused it.
                nmShared.SharedLog.AddToLog(string.Format("nmStatusCtl.RespondOnResetModelProject(Модель: '{0}', id: {1})", m.Name, m.ID), ex, true);
            }
            finally
            {
                this.SetRedraw(true);
            }
        }

        /// <summary>
        /// Looks up, for outputs, where this model's results are transferred. It collects the
        /// outputs and unchecks to clear for the destination models into a new map and loads that
        /// map into the selective links cache.
        /// </summary>
        private void RespondOnModelReset(nmModelInfo m, bool success, out Dictionary<uint, HashSet<uint>> transDstParamIds, out Dictionary<uint, HashSet<uint>> transDstFilIds, out HashSet<nmModelInfo> transDstModels)
        {
            bool outputs = true;
            m_ProjInfo.CollectModelTransDestinations(m, outputs, out transDstParamIds, out transDstFilIds, out transDstModels);
            Dictionary<uint, object> cachedValues = new Dictionary<uint, object>();
            // cachedValues starts empty and is filled by the call. Only the entries it adds reach
            // SetCachedValues.
            m_ProjInfo.CollectOutputsToClearAndUnchecks(success, null, transDstModels, cachedValues, outputs);
            modelLinksSelective.SetCachedValues(cachedValues, true);
        }

        /// <summary>
        /// Runs the single-model reset for each given model and merges the destination maps and
        /// model sets.
        /// </summary>
        private void RespondOnModelReset(nmModelInfo[] models, bool success)
        {
            Dictionary<uint, HashSet<uint>> transDstParamIds = new Dictionary<uint, HashSet<uint>>();
            Dictionary<uint, HashSet<uint>> transDstFilIds = new Dictionary<uint, HashSet<uint>>();
            HashSet<nmModelInfo> transDstModels = new HashSet<nmModelInfo>();
            foreach (var mdl in models)
            {
                Dictionary<uint, HashSet<uint>> transDstParamIds_m;
                Dictionary<uint, HashSet<uint>> transDstFilIds_m;
                HashSet<nmModelInfo> transDstModels_m;
                RespondOnModelReset(mdl, success, out transDstParamIds_m, out transDstFilIds_m, out transDstModels_m);
                foreach (var paramIdPair_m in transDstParamIds_m)
                {
                    foreach (var paramId in paramIdPair_m.Value)
                    {
                        // SetDetailValue adds each id under its key in the combined map, so ids
                        // from several models meet under one key.
                        transDstParamIds.SetDetailValue(paramIdPair_m.Key, paramId);
                    }
                }
                foreach (var paramIdPair_m in transDstFilIds_m)
                {
                    foreach (var paramId in paramIdPair_m.Value)
                    {
                        transDstFilIds.SetDetailValue(paramIdPair_m.Key, paramId);
                    }
                }
                foreach (var model in transDstModels_m)
                {
                    if (!transDstModels.Contains(model))
                    {
                        transDstModels.Add(model);
                    }
                }
            }
            // Destination models and the reset models all get Ready on success and
            // CalculationRequired otherwise. Each is looked up in m_ProjInfo.Models by its ID.
            foreach (var model in transDstModels)
            {
                m_ProjInfo.Models[model.ID].Stage = success ? nmModelInfo.ReadinessStages.Ready : nmModelInfo.ReadinessStages.CalculationRequired;
            }
            foreach (var model in models)
            {
                m_ProjInfo.Models[model.ID].Stage = success ? nmModelInfo.ReadinessStages.Ready : nmModelInfo.ReadinessStages.CalculationRequired;
            }
        }

       /// <summary>
       /// Refreshes the active PLM table dialog with the current project and no data point.
       /// onlyIfVisible is passed on unchanged.
       /// </summary>
       public void PlmTableDlgUpdate(bool onlyIfVisible)
       {
            nmProjInfo.iosoProjectDataPoint dataPoint = null;
           nmProjSettings.plm.PlmTableDlg.ActiveDialog.UpdateData(m_ProjInfo, nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmLornetroVals, nmProjInfo.PlmTableModes.PlmIosoVals, dataPoint, onlyIfVisible);
        }


        /// <summary>
        /// Runs an XSLT stylesheet, given as a string, over an XML string and returns the text
        /// result. An error parsing the XML or the stylesheet is thrown to the caller.
        /// </summary>
        string Transform(string xml, string xsl)
        {
            System.Text.StringBuilder strSBuilder;

            // Load the XSLT
            System.Xml.Xsl.XslCompiledTransform xtExecutor = new System.Xml.Xsl.XslCompiledTransform();
            using (System.Xml.XmlReader reader2 = System.Xml.XmlReader.Create(new System.IO.StringReader(xsl)))
            {
                xtExecutor.Load(reader2);

                // Execute the transform and output the results to the string reader
                strSBuilder = new System.Text.StringBuilder();
                // The writer uses the stylesheet's own output settings, so its xsl:output element
                // decides the format of the result.
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(strSBuilder, xtExecutor.OutputSettings))
                {
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml)))
                    {
                        xtExecutor.Transform(reader, writer);
                    }
                }
            }

            // The builder is read only after the writer's using block has ended, so the writer has
            // been flushed and the output is complete.
            return strSBuilder.ToString();
        }

        /// <summary>
        /// False when no project is loaded, so callers can test it before using m_ProjInfo.
        /// </summary>
        private bool IsParallelMode()
        {
            return m_ProjInfo != null && nmProjectMode.Parallel == m_ProjInfo.Mode;
        }

        /// <summary>
        /// Central refresh when the project changes or is reloaded. Re-entry is blocked, m_ProjInfo
        /// is replaced partway through so the earlier steps can still compare against the previous
        /// project, and the comparison result decides how much of the links and table state is
        /// rebuilt.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj, bool bIsRuning)
        {
            // Returns at once while this control is raising its own project-changed notification,
            // or while an update is already running.
            if (_projInfoChanged_Raising)
                return;

            if (_projInfoUpdate_called)
                return;
            nmShared.SharedLog.AddToLog("nmStatusCtl.Reload");

            // Cleared in finally, so the early return on snapshot projects also releases it.
            _projInfoUpdate_called = true;
            try
            {
                if (m_ProjInfo != nmpiProj)
                {
                    // A different project object resets the display type, so the manual check
                    // below sets it again for the new project.
                    m_enmStatusShowUiType = nmProjInfo.StatusShowUiType.NotSet;
                }
                bool projectNotChanged = m_ProjInfo == nmpiProj;
                // Equality is by reference. projectClose is true whenever a project was loaded and
                // another object arrives, null included, and the log is then closed.
                bool projectClose = m_ProjInfo != null && !projectNotChanged;
                if (projectClose)
                {
                    this.CloseLog();
                }
                if (nmpiProj != null)
                {
                    // Manual projects force the manual view. A non-manual project leaves the
                    // manual view for the task view, and otherwise the type is kept.
                    if (m_enmStatusShowUiType != nmProjInfo.StatusShowUiType.OnManual && nmpiProj.Type == nmProjInfo.nmProjDataExchangeType.Manual)
                    {
                        SetCurStudyType(StatusShowUiType.OnManual, true);
                    }
                    else if (m_enmStatusShowUiType == nmProjInfo.StatusShowUiType.OnManual && nmpiProj.Type != nmProjInfo.nmProjDataExchangeType.Manual)
                    {
                        SetCurStudyType(StatusShowUiType.OnTask, true);
                    }

                }

                // Zero stands for no project, or for no selected task or study. Comparing these
                // ids with the stored ones detects a switch of task or study.
                uint currentTaskId = (nmpiProj == null || !nmpiProj.Tasks.SelectedExists) ? 0 : nmpiProj.Tasks.SelectedTask.ID;
                uint currentStudyId = (nmpiProj == null) ? 0 : nmpiProj.idCurrentParamTask;
                // Коррекция окна сравнения аппроксимаций
                nmProjInfo.nmProjInfoCls.ProjectComparisonResult comparisonResult;
                if (projectClose)
                {
                    // On close the comparison dialog is emptied and hidden.
                    _dlgApproximationCompare.Init(null);
                    _dlgApproximationCompare.Hide();
                }
                else if (currentTaskId != this._oldTaskId || currentStudyId != this._oldStudyId)
                {
                    // эмуляция пересчета
                    dlgApproximationCompareUpdateProtocol();
                    // The optimisation GUI is set again to the task view after a task or study
                    // switch.
                    if (this.isOptimGUI)
                    {
                        SetCurStudyType(StatusShowUiType.OnTask, true);
                    }
                }
                else
                {
                    // Same project, task and study: each model in the dialog is checked against
                    // its counterpart in the new project.
                    bool removedOrUpdatedOne = false;
                    foreach (nmProjInfo.nmModelInfo old_mdl in _dlgApproximationCompare.Models)
                    {
                        var new_mdl = nmpiProj.Models[old_mdl.ID];
                        // A model that is gone, looped or without an approximation model empties
                        // and hides the dialog. A changed approximation reloads only that model.
                        if (new_mdl == null || new_mdl.isLoop || !new_mdl.ApproximationModel.Exists())
                        {
                            _dlgApproximationCompare.Init(null);
                            _dlgApproximationCompare.Hide();
                        }
                        else if (!new_mdl.ApproximationModel.isEqual(old_mdl.ApproximationModel, false))
                        {
                            _dlgApproximationCompare.RelloadApprModel(old_mdl.ID);
                            removedOrUpdatedOne = true;
                        }
                    }

                    // The view and the columns are refreshed once after the loop, starting from
                    // column 0, not after each reload.
                    if (removedOrUpdatedOne)
                    {
                        _dlgApproximationCompare.UpdateApprModelInfoView();
                        _dlgApproximationCompare.RecalculateApprCols(0);
                    }
                }
                this._oldTaskId = currentTaskId;
                this._oldStudyId = currentStudyId;
                // From here on m_ProjInfo is the new project. Everything above compared against
                // the old one.
                this.m_ProjInfo = nmpiProj;
                this.calcStatusNm.ProjInfoUpdate(nmpiProj);
                this.mainStatus.ProjInfoUpdate(nmpiProj);
                this.cpuNodes.ProjInfoUpdate(nmpiProj);

                if (m_ProjInfo != null && m_ProjInfo.IsSnapshotProject)
                {
                    this.pnlTopModeBar.Visible = false;
                    this.mainStatus.Visible = false;
                    this.pnlHTMLStatus.Parent = panelMain;
                    this.pnlHTMLStatus.BringToFront();
                    this.pnlHTMLStatus.Dock = DockStyle.Fill;
                    this.pnlHTMLStatus.Visible = true;

                    // Snapshot projects show their stored status XML turned to HTML by
                    // transform.xslt in the application start directory. A missing file ends in
                    // the catch below.
                    this.webBrowser.DocumentText = Transform(m_ProjInfo.sSnapshotStatusXML, System.IO.File.ReadAllText(Application.StartupPath + "\\transform.xslt"));
                    // The rest of the update is skipped for snapshots.
                    return;
                }
                else
                {
                    this.pnlHTMLStatus.Visible = false;
                    this.pnlTopModeBar.Visible = true;
                    this.mainStatus.Visible = true;
                }

                if (isRunning == nmStatusRunningState.NotRunning)
                {
                    uint idTask = 0;
                    var uiType = this.UiType;
                    // Only these three view types refresh the parallel chart and the process
                    // status. OnPath passes task id 0.
                    if (uiType == StatusShowUiType.OnParam || uiType == StatusShowUiType.OnTask || StatusShowUiType.OnPath == uiType)
                    {
                        this.calcStatusNm.Visible = !IsParallelMode();

                        chartPm.ProjInfoUpdate(nmpiProj);
                        if (uiType == StatusShowUiType.OnParam)
                        {
                            idTask = nmpiProj.idCurrentParamTask;
                        }
                        if (uiType == StatusShowUiType.OnTask)
                        {
                            idTask = currentTaskId;
                        }

                        modelsProcessesStatus.ProjInfoUpdate(nmpiProj, idTask);
                    }
                }

                // Parallel layout unless the selective GUI is active, which always uses the
                // non-parallel one.
                if (IsParallelMode() && !isSelectiveGUI)
                {
                    ProjInfoUpdateGuiPM();
                }
                else
                {
                    ProjInfoUpdateGuiNM();
                }

                if (m_ProjInfo != null)
                {
                    // Adds the project's agent IPs to the locator before refreshing it.
                    System.Collections.Generic.List<string> ips = m_ProjInfo.FillAgentLocatorFromProjInfo();
                    agentLocator.AddRawIP(ips);
                    this.agentLocator.Refresh();
                }


                GraphsUpdate(true);

                comparisonResult = new nmProjInfo.nmProjInfoCls.ProjectComparisonResult();
                if (projectNotChanged)
                {
                    comparisonResult.Difference = nmProjInfo.nmProjInfoCls.ProjectComparisonResult.Differences.None;
                }
                else
                {
                    comparisonResult.Difference = nmProjInfo.nmProjInfoCls.ProjectComparisonResult.Differences.Full;
                }
                if (comparisonResult.Difference == nmProjInfo.nmProjInfoCls.ProjectComparisonResult.Differences.None && m_ProjInfo != null)
                {

                    // A new project object counts as fully different. The same object asks
                    // HasProjectChanged against ActiveProjectOld to find what changed inside it.
                    comparisonResult = m_ProjInfo.HasProjectChanged(nmProjInfo.nmProjInfoCls.ActiveProjectOld);
                }

                // All three links panels get the same comparison result.
                UpdateModelLinks(modelLinksOptim, comparisonResult);
                UpdateModelLinks(modelLinksParam, comparisonResult);
                UpdateModelLinks(modelLinksSelective, comparisonResult);

                // The data table is rebuilt only when something differs: a comparison table of the
                // sorted models when there are any, otherwise cleared.
                if (comparisonResult.Difference != nmProjInfo.nmProjInfoCls.ProjectComparisonResult.Differences.None)
                {
                    modelDataTable.ProjInfo = m_ProjInfo;


                    if (m_ProjInfo != null && m_ProjInfo.Models.Count > 0)
                    {
                        modelDataTable.SetData(nmProjSettings.iosoModelDataTableCtl.Modes.ComparisonTable, m_ProjInfo.SortModels().Values.ToArray(), true, ModelDataTableInitSyntethics(), ModelDataTableInitConditions());

                        UpdateModelDataTableCachedVals();
                    }
                    else
                    {
                        modelDataTable.ClearData();
                    }
                }

                if (!IsParallelMode() && comparisonResult.Difference != nmProjInfo.nmProjInfoCls.ProjectComparisonResult.Differences.None
                    && m_ProjInfo != null  && m_ProjInfo.Models.Count > 0)
                {
                    // If the chart has a project but its selection is 0 or no longer exists, it
                    // falls back to the ID of Models[0].
                    if (null != chartNm.ProjInfo 
                        && (chartNm.SelectedID == 0 || null == m_ProjInfo.Models[chartNm.SelectedID]))
                    {
                        chartNm.SelectedID = (int)m_ProjInfo.Models[0].ID;
                    }
                    // The table cache is reloaded for the chart's model when the links control
                    // shows no model or another one.
                    if (CurrentModelLinks.Model == null || chartNm.SelectedID != (int)CurrentModelLinks.Model.ID)
                    {
                        UpdateModelDataTableCachedVals((uint)chartNm.SelectedID);
                    }
                }

                UpdateModelStages(true);

                // The splitter is loaded last, once the GUI mode for this project is settled.
                LoadSplitterLayout();
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown. The finally block still clears the re-entry
                // flag.
                nmProjInfo.nmProjInfoCls.AddToLog("nmStatusCtl.ProjInfoUpdate", ex, true);
            }
            finally
            { 
                _projInfoUpdate_called = false;
            }
        }

        /// <summary>
        /// Builds the synthetic parameter rows for the data table, with values from the current
        /// task's protocol point. It returns null when the task has no synthetic parameters.
        /// </summary>
        private List<nmProjSettings.iosoModelDataTableCtl.ItemData> ModelDataTableInitSyntethics()
        {
            List<nmProjSettings.iosoModelDataTableCtl.ItemData> items = null;

            bool isShowSynthetics=true;
            modelDataTable.ShowSynthetics = isShowSynthetics;

            // The optimisation GUI uses the selected task. Other modes use the task of the current
            // parametric study.
            nmTaskInfo curTask = isOptimGUI ? m_ProjInfo.Tasks.SelectedTask : m_ProjInfo.GetCurrentParametricStudy().Task;

            if (isShowSynthetics && curTask != null && curTask.SyntheticParams != null && curTask.SyntheticParams.Count > 0)
            {
                // The table cache is filled before the rows are built, so the lookups below find
                // the values.
                modelDataTable.SetCachedValues(m_ProjInfo.ProtocolPointToCachedValues(modelDataTable.GetProtocolPoint(m_ProjInfo, curTask, false, false), curTask), true);

                items = new List<nmProjSettings.iosoModelDataTableCtl.ItemData>();
                foreach (nmProjInfo.nmSyntheticTaskParamInfo syntParam in curTask.SyntheticParams)
                {
                    // A parameter with no cached value gets a null value rather than being left
                    // out.
                    items.Add(new nmProjSettings.iosoModelDataTableCtl.ItemData(syntParam.ID, syntParam.StringID, syntParam.Name, syntParam.Formula, modelDataTable.CachedValues.ContainsKey(syntParam.ID) ? modelDataTable.CachedValues[syntParam.ID] : null, syntParam));
                }
            }

            return items;
        }

        /// <summary>
        /// Builds one condition text from an objective type and a limit type and adds it under id.
        /// A parameter with neither gets no entry.
        /// </summary>
        static void AppendCondition(Dictionary<uint, string> conditions, uint id, string sID, int type, int limitType, double limitBottom, double limitTop)
        {
            string content = null;
            if ((int)nmProjInfo.nmOutTaskParamType.Minimized == type)
            {
                // content starts as null. Concatenating onto null in C# gives just the appended
                // text.
                content += "minimize";
            }
            else if ((int)nmOutTaskParamType.Max == type)
            {
                content += "maximize";
            }
            if ((int)nmOutTaskParamLimitType.MinLimited ==limitType)
            {
                content += nmShared.nmMathHelper.SmartRound(limitBottom, 999, 4).ToString() + " < " + sID;
            }
            else if ((int)nmOutTaskParamLimitType.MaxLimited == limitType)
            {
                content += sID + " < " + nmShared.nmMathHelper.SmartRound(limitTop, 999, 4).ToString();
            }
            else if ((int)nmOutTaskParamLimitType.MinMaxLimited == limitType)
            {
                // Example: MinMaxLimited with bottom 1, top 5 and sID "T" gives "1 < T < 5", with
                // each bound passed through SmartRound.
                content += nmShared.nmMathHelper.SmartRound(limitBottom, 999, 4).ToString() + " < "
                        + sID + " < " + nmShared.nmMathHelper.SmartRound(limitTop, 999, 4).ToString();

            }
            if (!String.IsNullOrEmpty(content))
            {
                // Dictionary.Add throws if the id already has a condition.
                conditions.Add(id, content);
            }
        }
        
        /// <summary>
        /// Output parameters are keyed by RefID and named through the project's string ID lookup.
        /// </summary>
        private void AppendConditions(Dictionary<uint, string> conditions, nmProjInfo.nmOutTaskParamInfoCln clnParam)
        {
            foreach (nmProjInfo.nmOutTaskParamInfo param in clnParam)
            {
                string sID = m_ProjInfo.GetStringID(param);
                AppendCondition(conditions, param.RefID, sID, (int)param.Type, (int)param.LimitType, param.LimitBottom, param.LimitTop);
            }
        }
        /// <summary>
        /// Synthetic parameters are keyed by their own ID and use their own StringID.
        /// </summary>
        private void AppendConditions(Dictionary<uint, string> conditions, nmProjInfo.nmSyntheticTaskParamInfoCln clnParam)
        {
            foreach (nmProjInfo.nmSyntheticTaskParamInfo param in clnParam)
            {
                string sID = param.StringID;
                AppendCondition(conditions, param.ID, sID, (int)param.Type, (int)param.LimitType, param.LimitBottom, param.LimitTop);
            }
        }
        /// <summary>
        /// Condition texts for the optimisation table. Null outside the optimisation GUI or when no
        /// task is selected.
        /// </summary>
        private Dictionary<uint, string> ModelDataTableInitConditions()
        {
            nmProjInfo.nmTaskInfo taskInfo = m_ProjInfo.Tasks.SelectedTask;
            if (!isOptimGUI || taskInfo == null)
                return null;
            Dictionary<uint, string> conditions = new Dictionary<uint, string>();

            foreach (nmProjInfo.nmInTaskParamInfo param in m_ProjInfo.Tasks.SelectedTask.InParams)
            {
                if (nmInTaskParamType.Independent == param.Type)
                {
                    // Only independent inputs get a range text. Example: bounds 0 and 10 give "[0
                    // ... 10]".
                    conditions.Add(param.RefID, string.Format("[{0} ... {1}]", nmShared.nmMathHelper.SmartRound(param.LimitBottom, 999, 4), nmShared.nmMathHelper.SmartRound(param.LimitTop, 999, 4)));
                }
            }

            AppendConditions(conditions, m_ProjInfo.Tasks.SelectedTask.OutParams);
            AppendConditions(conditions, m_ProjInfo.Tasks.SelectedTask.SyntheticParams);


            return conditions;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||: true for a loaded Manual project, or with no project
        /// when the manual GUI is active.
        /// </summary>
        private bool IsManual
        {
            get
            {
                return m_ProjInfo != null && nmProjDataExchangeType.Manual == m_ProjInfo.Type ||
                         m_ProjInfo == null && this.isManualGUI;
            }
        }
        /// <summary>
        /// Non-parallel layout. The chart and model links are shown only for parametric study
        /// projects, and the process status panel is hidden.
        /// </summary>
        private void ProjInfoUpdateGuiNM()
        {
            nmProjInfo.nmProjInfoCls projInfo = this.m_ProjInfo;
            if (IsManual)
            {
                // Control.Invoke runs the update on the manual status control's thread and waits
                // for it.
                this.calcStatusManual.Invoke(new SolvaTra.ProjInfoUpdateDelegate(this.calcStatusManual.ProjInfoUpdate), projInfo);
            }
            if (projInfo != null && (isRunning != nmStatusRunningState.Running))
            {
                chartNm.ProjInfoUpdate(projInfo);
                this.mainStatus.ProjectMode = nmSharedConst.nmProjectMode.NM;
            }
            // The chart's progress bar appears only when the project has more than one model.
            chartNm.ProgressBarVisible = (projInfo != null && projInfo.Models.Count > 1);
            modelsProcessesStatus.Visible = false;
            if (m_ProjInfo != null && nmProjDataExchangeType.ParametricStudy == m_ProjInfo.Type)
            {
                this.ModelLinksVisible = true;
                picShortViewShowHide.Visible = true;

                chartNm.Visible = true;
                chartNm.BringToFront();
            }
            else
            {
                this.ModelLinksVisible = false;
                picShortViewShowHide.Visible = false;

                chartNm.Visible = false;
            }
        }



        /// <summary>
        /// Parallel layout. This is reached only when IsParallelMode is true, so m_ProjInfo is not
        /// null here.
        /// </summary>
        private void ProjInfoUpdateGuiPM()
        {

            if (isRunning == nmStatusRunningState.NotRunning)
            {
                this.mainStatus.ProjectMode = nmSharedConst.nmProjectMode.Parallel;
                calcStatusPmUpdate();

                if (IsManual)
                    calcStatusManual.Invoke(new SolvaTra.ProjInfoUpdateDelegate(this.calcStatusManual.ProjInfoUpdate), m_ProjInfo);
            }
            modelsProcessesStatus.Visible = true;
            modelsProcessesStatus.BringToFront();
            splcCharts.BringToFront();
            chartNm.Visible = false;
            this.ModelLinksVisible = false;
            // The short-view toggle stays visible for parametric study projects even though the
            // links are hidden.
            picShortViewShowHide.Visible = m_ProjInfo != null && m_ProjInfo.Type == nmProjDataExchangeType.ParametricStudy;
        }

        

        /// <summary>
        /// Rebuilds the parallel calculation status list from the project's CPU definitions.
        /// </summary>
        private void calcStatusPmUpdate()
        {
            calcStatusPm.Clear();
            // Called only from the parallel layout, where m_ProjInfo is known to be set. Only the
            // CPU list itself is checked.
            if (m_ProjInfo._alCPUArr != null)
            {
                int iCPUcount = 0;
                for (int c = 0; c < m_ProjInfo._alCPUArr.Count; c++)
                {
                    nmProjInfo.nmCPUDef cpu = (nmProjInfo.nmCPUDef)m_ProjInfo._alCPUArr[c];
                    if (cpu.bUsed)
                    {
                        // iCPUcount counts used CPUs only, so display indexes have no gaps.
                        // Example: used, unused, used gives 0 and 1.
                        string calcStationPrefix = cpu.GenerateCoreDisplayName(m_ProjInfo.Mode, iCPUcount);
                        this.calcStatusPm.AddCore(calcStationPrefix, cpu);
                        iCPUcount++;
                    }
                }
            }
        }
    }

}
