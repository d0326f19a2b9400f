/*
 * Wraps an iosoModelLinksCtl table of model links with a header and a row of buttons, and runs a
 * calculation of the selected model, of that model with the models linked to it, or of every
 * model. Calculate works on a copy of the project: it trims the copy to the chosen models, builds
 * one protocol point from the table's cached values, and hands the copy to ProjParamCalcNeed
 * subscribers, who run it. The results are mapped back to parameter IDs, shown in the table,
 * optionally saved to the protocol, and pushed to the input files of downstream models through a
 * separate one-off core. Readiness stages of the original project's models are lowered before the
 * run and set to Ready or Untrusted after it. The other members forward properties, methods and
 * events of the inner table, re-raising its events with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using nmShared;
using nmThreadCore;
using nmProjInfo;
using nmWinControls;
using nmSharedConst;
using nmNetworkTools;

namespace nmProjSettings
{
    /// @ingroup nm2_Scheme_interface_ProjSettingsComponents_and_ProjSettingsComponents_GUIComponents
    /// @{
    /// @defgroup nmProjSettings_GUIComponents_ModelLinks nmProjSettings GUI
    /// @{
    /// @}
    /// @}
    /// @addtogroup nm2_Scheme_interface_ProjSettingsComponents_and_ProjSettingsComponents_GUIComponents
    /// @{
    public partial class iosoModelLinksWithBtnsCtl : UserControl
    {
        /// <summary>
        /// When true, Calculate adds the computed point, with its crash info, to the protocol of
        /// the project's selective parametric study.
        /// </summary>
        public bool SaveToProtocol = true;
        /// <summary>
        /// When false, Calculate turns off ApproximationModel.Use on every model of the project
        /// copy before the run.
        /// </summary>
        public bool EnableApproximateCalculation = true;
        public iosoModelLinksWithBtnsCtl()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized texts and tooltips replace the ones
            // set in the designer.
            InitTextValues();
        }

        /// <summary>
        /// Sets button captions, tooltips and the two grid headers from the nmMUI resource classes.
        /// </summary>
        private void InitTextValues()
        {
            pbCalculateModel.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_pbCalculate_Text;
            pbCalculateLinked.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_pbCalculateLinks_Text;
            pbCalculateAll.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_pbCalculateAll_Text;
            pbOpenModel.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_pbOpenModel_Text;
            toolTip.SetToolTip(pbCalculateModel, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_pbCalculate_HelpString);
            toolTip.SetToolTip(pbCalculateLinked, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_pbCalculateLinked_HelpString);
            toolTip.SetToolTip(pbCalculateAll, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_pbCalculateAll_HelpString);
            toolTip.SetToolTip(pbOpenModel, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_pbOpenModel_HelpString);

            modelLinks.LeftGridHeader = nmMUI.nmMUISupport.nmStatusCtl_modelLinks_LeftGridHeader;
            modelLinks.RightGridHeader = nmMUI.nmMUISupport.nmStatusCtl_modelLinks_RightGridHeader;
        }

        /// <summary>
        /// Stored only in the inner table; Calculate, UpdateButtonsEnabled and HandleTransfers all
        /// read the project through this property.
        /// </summary>
        public nmProjInfo.nmProjInfoCls ProjInfo
        {
            get { return modelLinks.ProjInfo; }
            set { modelLinks.ProjInfo = value; }
        }


        #region calculate
        /// <summary>
        /// Centres the visible buttons horizontally in the order linked, model, all, open, with a 3
        /// pixel gap between them. Example with all four visible at widths 121, 110, 100 and 100:
        /// total is 431 plus 3 gaps of 3 = 440, so on an 858 wide control left starts at (858 -
        /// 440) / 2 = 209 and the buttons land at 209, 333, 446 and 549. Hidden buttons keep their
        /// old Left.
        /// </summary>
        void UpdateButtonsPosition()
        {
            List<Button> visibleButtons = new List<Button>();

            if (ShowCalculateWithPreviousModelsButton) visibleButtons.Add(pbCalculateLinked);
            if (ShowCalculateModelButton) visibleButtons.Add(pbCalculateModel);
            if (ShowCalculateAllButton) visibleButtons.Add(pbCalculateAll);
            if (ShowOpenButton) visibleButtons.Add(pbOpenModel);
            // With no button shown there is nothing to centre, and the division below is skipped.
            if (visibleButtons.Count == 0) return;

            const int offset = 3;
            int totalWidth = (visibleButtons.Count - 1) * offset;
            foreach (Button control in visibleButtons)
                totalWidth += control.Width;
            // Integer division; a row wider than the control gives a negative start and spills
            // past both edges.
            var left = (Width - totalWidth) / 2;

            foreach (Button control in visibleButtons)
            {
                control.Left = left;
                // Each next button starts after the right edge of the one just placed, so the
                // order of the list is the order on screen.
                left = control.Right + offset;
            }
        }

        /// <summary>
        /// The four Show...Button properties share one pattern: the chained assignment stores the
        /// flag and sets the button's visibility together, then the row is centred again over the
        /// buttons that remain.
        /// </summary>
        public bool ShowCalculateModelButton
        {
            get { return _showCalculateModelButton; }
            set
            {
                pbCalculateModel.Visible = _showCalculateModelButton = value;
                this.UpdateButtonsPosition();
            }
        }
        public bool ShowCalculateWithPreviousModelsButton
        {
            get { return _showCalculateWithPreviousModelsButton; }
            set
            {
                pbCalculateLinked.Visible = _showCalculateWithPreviousModelsButton = value;
                this.UpdateButtonsPosition();
            }
        }
        public bool ShowCalculateAllButton
        {
            get { return _showCalculateAllButton; }
            set
            {
                pbCalculateAll.Visible = _showCalculateAllButton = value;
                this.UpdateButtonsPosition();
            }
        }
        public bool ShowOpenButton
        {
            get { return _showOpenButton; }
            set
            {
                pbOpenModel.Visible = _showOpenButton = value;
                this.UpdateButtonsPosition();
            }
        }
        /// <summary>
        /// Hides or shows the whole bottom panel; the per-button flags are kept and do not change.
        /// </summary>
        public bool ShowButtons
        {
            get { return _showButtons; }
            set
            {
                pnlButtons.Visible = _showButtons = value;
            }
        }

        /// <summary>
        /// Hides or shows the coloured header strip above the table.
        /// </summary>
        public bool ShowHeader
        {
            get { return _showHeader; }
            set
            {
                pnlHeader.Visible = this._showHeader = value;
            }
        }

        public string HeaderText
        {
            get { return lblHeader.Text; }
            set { lblHeader.Text = value; }
        }

        /// <summary>
        /// Mirrors the enabled state that UpdateButtonsEnabled gives the single-model button, so
        /// callers can tell whether Calculate(SelectedModelOnly) is offered.
        /// </summary>
        public bool CalcModelEnabled
        {
            get { return pbCalculateModel.Enabled; }
        }

        public nmModelInfo Model { get { return modelLinks.Model; } }
        public iosoModelDataTableCtl.Modes Mode { get { return modelLinks.Mode; } }
        public uint CurrentItemId { get { return modelLinks.CurrentItemId; } set { modelLinks.CurrentItemId = value; } }
        /// <summary>
        /// Static, so it is shared by every instance: while one control is inside Calculate, every
        /// instance reports true.
        /// </summary>
        public static bool CalculateIsRunning { get { return _calculateIsRunning; } }
        /// <summary>
        /// Returns false at once, without any side effect, if a BeforeProjParamCalc handler
        /// refuses. Otherwise the button flag is raised, the calc buttons are disabled, project
        /// watching is paused, and everything after the copy is made runs inside try blocks whose
        /// finally always raises AfterProjParamCalc, resumes watching, refreshes the buttons and
        /// clears the running flag. For modes other than AllModels the selected model
        /// (modelLinks.Model) must not be null, since its ID is read while trimming the copy.
        /// </summary>
        public bool Calculate(CalculateModes calcMode)
        {
            if (!RaiseBeforeProjParamCalc(calcMode))
                return false;

            _calculateIsRunning = true;
            pbCalculateLinked.Enabled = pbCalculateModel.Enabled = pbCalculateAll.Enabled = false;
            bool success = true;

            // Watching is paused on the original project and only turned back on in the outer
            // finally below.
            ProjInfo.RaiseWatchingEnabled(false);
            // All trimming and changes to modes and links below are made on this copy, which is
            // what the calculation runs on.
            nmProjInfoCls projForParamCalc = ProjInfo.CreateCopy();
            try
            {
                // The copy is switched to the feasibility project mode with autosave off before it
                // is run.
                projForParamCalc.Mode = nmProjectMode.ProjectFeasibility;
                projForParamCalc.bAutoSave = false;
                nmModelInfo m = modelLinks.Model;

                // Picks the models to keep besides the selected one: for SelectedModelWithParents
                // the models tied to it by transfer links, for SelectedModelOnly an empty
                // collection, for AllModels every model of the copy.
                var models = calcMode == CalculateModes.SelectedModelWithParents ? (nmModelInfoCln)projForParamCalc.GetModelListWithTransferLinks(m) :
                       (calcMode == CalculateModes.SelectedModelOnly ? new nmModelInfoCln() : projForParamCalc.Models);

                #region Suppress running models
                // Removes from the copy every model that is neither in the chosen collection nor
                // the selected model. Example: models 1, 2, 3 with model 2 selected in
                // SelectedModelOnly mode leave only model 2 in the copy.
                if (CalculateModes.AllModels != calcMode)
                {
                    //Suppress all models except task core.
                    List<uint> modelsToSuppress = new List<uint>();
                    foreach (nmModelInfo mm in projForParamCalc.Models)
                        if (models.GetItem(mm.ID) == null && mm.ID != m.ID)
                            modelsToSuppress.Add(mm.ID);
                    // IDs are collected first and removed in a second loop so the Models
                    // collection is not changed while it is being enumerated.
                    foreach (uint mmToSuppress in modelsToSuppress)
                        projForParamCalc.Models.RemoveAt(projForParamCalc.Models.IndexOf(mmToSuppress));

                }
                #endregion
                // With only one model left, its inputs can no longer come from other models, so
                // links are cut on the copy: a whole-file transfer is dropped, and each InFileLink
                // parameter becomes a plain variable whose default is the default of the linked
                // parameter in the original project, or NaN when the linked element is not a file
                // parameter.
                if (calcMode == CalculateModes.SelectedModelOnly)
                {
                    foreach (nmModelInfo mm in projForParamCalc.Models)
                    {
                        foreach (nmDataFileInfo f in mm.InFiles)
                        {
                            if (f.nmdfiTransferFile != null)
                                f.nmdfiTransferFile = null;
                            else
                            {
                                foreach (nmFileParamInfo p in f.Params)
                                {
                                    if (nmFileParamType.InFileLink == p.Type)
                                    {
                                        p.Type = nmFileParamType.Variable;
                                        // The reference is resolved in the original project, not
                                        // the copy, because the source model may already have been
                                        // removed from the copy.
                                        if (ProjInfo.ElemFromID(p.RefID) is nmFileParamInfo)
                                            p.defaultValue = ((nmFileParamInfo)ProjInfo.IdToFileParam(p.RefID)).defaultValue;
                                        else p.defaultValue = Double.NaN;
                                        // Clearing RefID completes the change to a plain variable,
                                        // so the parameter no longer points at its former source.
                                        p.RefID = 0;
                                    }
                                }
                            }
                        }
                    }
                }

                if (!EnableApproximateCalculation)
                {
                    foreach (var mi in projForParamCalc.Models)
                    {
                        if (mi.ApproximationModel.Use)
                        {
                            mi.ApproximationModel.Use = false;
                        }
                    }
                }

                // The copy's current study is set to its own selective study, so the point built
                // below belongs to that study.
                projForParamCalc.SetCurrentParametricStudy(projForParamCalc.GetParametricStudy_Selective(true));

                projForParamCalc.SynchronizeModels();

                #region 4. Формируем протокол и запускаем ModelSchemeCore
                //Formation and launch
                Dictionary<uint, int> inParamIndexesByID = new Dictionary<uint, int>();
                // Builds the single point to calculate from the table's CachedValues.
                // inParamIndexesByID starts empty and is handed to this call;
                // CollectCachedValuesForModelLinks later reads input positions in the point from
                // it through SetParamVal.
                nmProtocolPoint curPoint = projForParamCalc.CreateProtocolPoint(CachedValues, true, inParamIndexesByID, true, false, true);

                //добавления созданной точки должно происходить после добавления всех точек из projInfo,
                //что бы номер точки совпадал с номером в списке затем при анализе результатов!
                if(null == curPoint)
                {
                    // A missing point is logged, success is set false and the method returns
                    // false; the outer finally still raises AfterProjParamCalc and restores
                    // watching and the buttons.
                    SharedLog.AddToLogAssertIf("Calculate. CreateProtocolPoint error.", true);
                    success = false;
                    return false;
                }
                // Empty arrays stand in for missing ones so later reads of the point's inputs and
                // outputs do not meet null.
                if(null == curPoint.InParams) curPoint.InParams = new object[0];
                if(null == curPoint.OutParams) curPoint.OutParams = new object[0];
                projForParamCalc.ParamStudioProtocol.Add(curPoint);

                nmParametricTask task = ProjInfo.GetParametricStudy_Selective(true);

                // The call index follows the count of the original project's selective study
                // protocol, not the copy's. Example: a protocol of 5 points gives AltCallIndex 6.
                curPoint.AltCallIndex = task.ParamStudioProtocol.Count + 1;

                #endregion
                try
                {
                    // The table is reloaded with the selected model before the run.
                    modelLinks.SetData(m);
                    // Lowers readiness of original models before the run; models that finish are
                    // raised again further down.
                    DropReadinessStages(projForParamCalc);
                    // The current active project pair is saved and the copy made active, so code
                    // run from ProjParamCalcNeed handlers sees the copy; the inner finally sets
                    // ActiveProject back.
                    var prv = nmProjInfoCls.ActiveProject;
                    var pro = nmProjInfoCls.ActiveProjectOld;
                    nmProjInfoCls.ActiveProject = projForParamCalc;
                    try
                    {
                        List<string> currentPointFilesTmpDirs;
                        // The actual run is done by ProjParamCalcNeed subscribers; they return the
                        // outcome and the temporary folders that hold the point's files. With no
                        // subscriber the result is Unexpected and the folder list stays null.
                        RunCoreResults rvParamCalcNeed = RaiseProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
                        if ((success = RunCoreResults.OK == rvParamCalcNeed))
                        {
                            Cursor cr = this.Cursor;
                            this.Cursor = Cursors.WaitCursor;
                            try
                            {
                                // An incomplete or abnormal point marks the run as failed, but its
                                // values are still collected, shown and saved below.
                                if(!curPoint.bFullCalculatedPoint || curPoint.IsAbnormal(true) != nmProtocolPoint.State.Normal)
                                    success = false;
                                #region 6. Анализ результатов
                                // Maps the point's values back to parameter IDs of the original
                                // project for the table and the protocol.
                                Dictionary<uint, object> curParamVals = CollectCachedValuesForModelLinks(projForParamCalc, curPoint, inParamIndexesByID);

                                #region 6.1 Сохранение результатов в протоколе
                                if (SaveToProtocol)
                                {
                                    // The saved point is built in the original project from the ID
                                    // keyed values, not taken over from the copy.
                                    var SaveVals = ProjInfo.CreateProtocolPoint(curParamVals, false, null, true, true, false);
                                    // A crash recorded on the point refers to an entry in the
                                    // copy's crash info list. The same entry is looked up by its
                                    // fields in the original project's list, added there if
                                    // absent, and InfoIndex is set to its position there so the
                                    // saved point points at the right entry.
                                    if (null != (SaveVals.Crash = curPoint.Crash) && SaveVals.Crash.InfoIndex >= 0)
                                    {
                                        nmCrashInfo refInfo = curPoint.Crash.Info;
                                        nmCrashInfo InfoClone = ProjInfo.CrashInfoSettings.InfoList.Item(refInfo.Code,
                                                                                                        refInfo.Description,
                                                                                                        refInfo.ModelName,
                                                                                                        refInfo.FileName,
                                                                                                        refInfo.ParamName,
                                                                                                        refInfo.RefPoint,
                                                                                                        refInfo.TaskName);
                                        if (null == InfoClone)
                                        {
                                            InfoClone = refInfo;
                                            ProjInfo.CrashInfoSettings.InfoList.Add(InfoClone);
                                        }
                                        SaveVals.Crash.InfoIndex = ProjInfo.CrashInfoSettings.InfoList.IndexOf(InfoClone);
                                    }
                                    // Saved into the original project's selective study, whose
                                    // protocol count also set AltCallIndex above.
                                    task.ParamStudioProtocol.Add(SaveVals);
                                }
                                #endregion
                                #region 6.2 Обновление точек в таблицах
                                // Shows the new values in the table.
                                modelLinks.SetCachedValues(curParamVals);
                                #endregion
                                #region 6.3 Обновление моделей, зажигающихся от другх
                                // Will hold models that take transfers from the calculated models
                                // but were not calculated; they are marked Untrusted at the end.
                                HashSet<nmModelInfo> dstModels = new HashSet<nmModelInfo>();
                                if (CalculateModes.AllModels == calcMode)
                                {
                                    SharedLog.AddToLogAssertIf("CalculateModes.AllModels == calcMode требует исправления, выведено из использования (возможно, временно).", true);
                                    // In this mode the point handed to the dialog is the first one
                                    // in the copy's protocol.
                                    nmProtocolPoint calcCurPoint = projForParamCalc.ParamStudioProtocol[0];
                                    using (dlgModelLinksCalcFinishQuestion dlg = new dlgModelLinksCalcFinishQuestion())
                                    {
                                        // Adding to the selected task's initial points is offered
                                        // only when a task is selected.
                                        dlg.ToCurTaskInitPointsCheckedEnabled = ProjInfo.Tasks.SelectedExists;
                                        dlg.ShowDialog(this);
                                        if (dlg.ToParametricStudio)
                                            ProjInfo.ParamStudioProtocol.Add(calcCurPoint);
                                        if (dlg.ToCurTaskInitPointsChecked)
                                        {
                                            nmTaskInitialPointInfo initPoint = new nmTaskInitialPointInfo();
                                            // The point's inputs and outputs are taken into the
                                            // initial point with ToArray.
                                            initPoint.InParams = calcCurPoint.InParams.ToArray();
                                            initPoint.OutParams = calcCurPoint.OutParams.ToArray();
                                            initPoint.State = nmTaskInitialPointState.Current;
                                            ProjInfo.Tasks.SelectedTask.InitialPoints.Add(initPoint);
                                        }
                                    }
                                }
                                else if (currentPointFilesTmpDirs.Count > 0)
                                {
                                    #region 1. 6.3.1 Получение информации о связях моделей  [int]projForParamCalc.ID | [int]projForParamCalc.Model.ID
                                    // Runs only in the two partial modes and only when the run
                                    // left at least one temporary folder of point files.
                                    HashSet<nmModelInfo> connectedModels = null;
                                    Dictionary<uint, HashSet<uint>> lbCommentingOutExtParams = null;
                                    Dictionary<uint, HashSet<uint>> lbCommentingOutTransParams = null;

                                    dstModels.Clear();
                                    // Collects, from the original project, every model that
                                    // receives transfers from any model calculated in the copy;
                                    // the HashSet keeps each model once.
                                    foreach (nmModelInfo mm in projForParamCalc.Models)
                                    {
                                        ProjInfo.CollectModelTransDestinations(mm, false, out lbCommentingOutExtParams, out lbCommentingOutTransParams, out connectedModels);
                                        foreach (nmModelInfo cm in connectedModels)
                                        {
                                            if (!dstModels.Contains(cm))
                                                dstModels.Add(cm);
                                        }
                                    }
                                    {
                                        // Keeps only destinations that are not in the copy, since
                                        // calculated models already have fresh inputs. Example:
                                        // copy holds models 1 and 2, model 2 feeds model 3, so
                                        // only model 3 stays.
                                        HashSet<nmModelInfo> newDstModels = new HashSet<nmModelInfo>();
                                        foreach (nmModelInfo dst in dstModels)
                                            if (projForParamCalc.Models[dst.ID] == null)
                                                newDstModels.Add(dst);
                                        dstModels = newDstModels;
                                    }
                                    #endregion

                                    {
                                        // Only the first temporary folder is used as the source of
                                        // files for the transfers.
                                        string currentPointFilesTmpDir = currentPointFilesTmpDirs[0];
                                        // Pushes the freshly written files and values into the
                                        // inputs of those downstream models; an exception here
                                        // lands in the catch below and fails the run.
                                        HandleTransfers(dstModels, currentPointFilesTmpDir);
                                    }
                                }

                                // Every model that was calculated in the copy becomes Ready in the
                                // original project, and then every downstream model that was not
                                // calculated becomes Untrusted.
                                foreach (nmModelInfo m1 in projForParamCalc.Models)
                                    ProjInfo.Models[m1.ID].Stage = nmModelInfo.ReadinessStages.Ready;
                                foreach (nmModelInfo m1 in dstModels)
                                    ProjInfo.Models[m1.ID].Stage = nmModelInfo.ReadinessStages.Untrusted;
                                #endregion
                            }
                            catch (Exception ex)
                            {
                                // An error while handling results fails the run, is logged and is
                                // shown to the user; the cursor is still restored.
                                success = false;
                                SharedLog.AddToLog("Calculate 0.", ex, true);
                                nmMessageBox.ShowError(ex.Message);
                            }
                            finally
                            {
                                this.Cursor = cr;
                            }

                            // Temporary point folders are cleared only on this path, after the
                            // results have been used.
                            nmThreadCoreCls.ClearCurrentPointFilesTmpDirs(currentPointFilesTmpDirs, projForParamCalc.ProjFilePath);
                        }
                        else
                        {
                            // Unexpected is logged as an assertion, including the case with no
                            // ProjParamCalcNeed subscriber; Cancel is logged as a user cancel.
                            SharedLog.AddToLogAssertIf("Calculate. Возможно, не подключились к событию ProjParamCalcNeed?", RunCoreResults.Unexpected == rvParamCalcNeed);
                            if (RunCoreResults.Cancel == rvParamCalcNeed)
                                SharedLog.AddToLog("Calculate. Отменено пользователем.");
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // An exception from the run handler fails the run and is logged, and the
                        // finally still resets the active project.
                        success = false;
                        SharedLog.AddToLog("Calculate.RaiseProjParamCalcNeed", ex, true);
                    }
                    finally
                    {
                        nmProjInfoCls.ActiveProject = pro;
                        nmProjInfoCls.ActiveProject = prv;
                    }
                }
                catch (Exception ex)
                {
                    success = false;
                    SharedLog.AddToLog("Calculate 1.", ex, true);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("Calculate 2.", ex, true);
                success = false;
                nmMessageBox.ShowError(ex.Message);
            }
            finally
            {
                try
                {
                    // On success the thread sleeps for 2 seconds before AfterProjParamCalc is
                    // raised, blocking the UI thread meanwhile.
                    if (success)
                        Thread.Sleep(2000);
                    // Raised on every path past the copy, with the copy and the final success
                    // flag.
                    RaiseAfterProjParamCalc(projForParamCalc, success);
                }
                catch (Exception ex)
                {
                    // A failing AfterProjParamCalc handler also turns the result into failure.
                    SharedLog.AddToLog("Calculate. Ошибка в обработчике события AfterProjParamCalc.", ex, true);
                    success = false;
                }
                finally
                {
                    // Each cleanup step has its own try so that a failure in one still lets the
                    // following steps, and the reset of the running flag, happen.
                    try
                    {
                        ProjInfo.RaiseWatchingEnabled(true);
                    }
                    catch (Exception ex)
                    {
                        SharedLog.AddToLog("Calculate. RaiseWatchingEnabled(true).", ex, true);
                    }
                    try
                    {
                        UpdateButtonsEnabled();
                    }
                    catch (Exception ex)
                    {
                        SharedLog.AddToLog("Calculate. UpdateButtonsEnabled.", ex, true);
                    }
                    _calculateIsRunning = false;
                }
            }
            return success;
        }

        /// <summary>
        /// When the copy holds as many models as the original, every model of the project becomes
        /// Suspect. Otherwise, for each model in the copy, every transfer source model found in the
        /// original project is set to Suspect; the set of IDs keeps a model from being handled
        /// twice.
        /// </summary>
        private void DropReadinessStages(nmProjInfoCls projForParamCalc)
        {
            if (projForParamCalc.Models.Count == ProjInfo.Models.Count)
                foreach (nmModelInfo mm in ProjInfo.Models)
                    mm.Stage = nmModelInfo.ReadinessStages.Suspect;
            else
            {
                HashSet<uint> drpModelID = new HashSet<uint>();
                foreach (nmModelInfo pm in projForParamCalc.Models)
                {
                    nmModelInfo m = ProjInfo.Models[pm.ID];
                    foreach (nmModelInfo mm in ProjInfo.CollectFilteredTransferSourceModels(m, nmProjInfoCls.TransfersCollectConditions.All))
                    {
                        uint rm = mm.ID;
                        if (!drpModelID.Contains(rm))
                        {
                            drpModelID.Add(rm);
                            ProjInfo.Models[rm].Stage = nmModelInfo.ReadinessStages.Suspect;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills dsts as model index, then file index, then list of parameter indexes, taken from
        /// the element index of every existing transfer destination. A file level destination adds
        /// the file key with a null list. Parameter level destinations append the parameter index;
        /// InFileLink parameters and those with MessageToPrj format are skipped. Example: a
        /// destination with indexes (2, 0, 5) adds 5 to dsts[2][0].
        /// </summary>
        void CollectTransferDestinations(nmDataFileInfoCln files, Dictionary<int, Dictionary<int, List<int>>> dsts)
        {
            foreach (nmDataFileInfo f in files)
            {
                // Destinations of the whole file; null or empty means the file feeds nothing.
                HashSet<uint> tIDs = ProjInfo.CollectExistsTransferDestinations(f.ID);
                if (null != tIDs && tIDs.Count > 0)
                    foreach (uint tid in tIDs)
                    {
                        nmProjInfoElemIndex idx = ProjInfo.IdToIndex(tid);
                        int rm = idx.Indexes[0];
                        Dictionary<int, List<int>> rfs;
                        if (dsts.ContainsKey(rm))
                            rfs = dsts[rm];
                        else
                        {
                            rfs = new Dictionary<int, List<int>>();
                            dsts.Add(rm, rfs);
                        }
                        if (!rfs.ContainsKey(idx.Indexes[1]))
                            dsts[rm].Add(idx.Indexes[1], null);
                    }
                foreach (nmFileParamInfo p in f.Params)
                    if (nmFileParamType.InFileLink != p.Type && nmFileParamFormatType.MessageToPrj != p.Format.FormatType)
                    {
                        // Destinations of the single parameter, collected the same way as for the
                        // file.
                        tIDs = ProjInfo.CollectExistsTransferDestinations(p.ID);
                        if (null != tIDs && tIDs.Count > 0)
                            foreach (uint tid in tIDs)
                            {
                                nmProjInfoElemIndex idx = ProjInfo.IdToIndex(tid);
                                int rm = idx.Indexes[0];
                                Dictionary<int, List<int>> rfs;
                                if (dsts.ContainsKey(rm))
                                    rfs = dsts[rm];
                                else
                                {
                                    rfs = new Dictionary<int, List<int>>();
                                    dsts.Add(rm, rfs);
                                }
                                List<int> vals;
                                int rf = idx.Indexes[1];
                                if (rfs.ContainsKey(rf))
                                    vals = rfs[rf];
                                else
                                {
                                    vals = new List<int>();
                                    rfs.Add(rf, vals);
                                }
                                vals.Add(idx.Indexes[2]);
                            }
                    }
            }
        }
        /// <summary>
        /// Builds a parameter ID to value map from the calculated point in three passes. First,
        /// each input parameter of each model of the original project gets its own value, or for an
        /// InFileLink parameter the value of its source, stored under its own ID; when such a
        /// source value is found, the outputs of that model are set to null. Second, when the copy
        /// holds a single model out of several, that model's linked inputs are also written back
        /// under their source IDs. Third, outputs are read by position.
        /// </summary>
        Dictionary<uint, object> CollectCachedValuesForModelLinks(nmProjInfoCls calc_proj_Info, nmProtocolPoint calc_point, Dictionary<uint, int> inParamIndexesByID)
        {
            Dictionary<uint, object> vals = new Dictionary<uint, object>();
            //Добавляем пустые входные параметер файлов, связи с которыми 
            //разорваны, для этого проверяем, для всех ли параметров есть
            //интерфейсные элементы в таблице.
            foreach (nmModelInfo m in ProjInfo.Models)
                foreach (nmDataFileInfo f in m.InFiles)
                    foreach (nmFileParamInfo p in f.Params)
                        if (nmFileParamType.InFileLink != p.Type)
                            SetParamVal(calc_point, inParamIndexesByID, vals, p.ID, p.ID);
                        else if (SetParamVal(calc_point, inParamIndexesByID, vals, p.RefID, p.ID))
                        {
                            //Очищаем выходные параметры файлов, запитывающихся моделью, 
                            //рассчитанную в текущем режиме
                            foreach (nmDataFileInfo fs in m.OutFiles)
                                foreach (nmFileParamInfo ps in fs.Params)
                                    if (vals.ContainsKey(ps.ID))
                                        vals[ps.ID] = null;
                                    else vals.Add(ps.ID, null);
                        }
            //Для файлов, которым присваиваются извне значения, выдаем эти
            //значения, так как сейчас не считается модель-источник значения
            if (calc_proj_Info.Models.Count == 1 && ProjInfo.Models.Count > 1)
            {
                // In this single model case the reading is reversed: the value is found by the
                // input's own ID and stored under RefID, so the source parameter in the table
                // shows the value the model was given.
                nmModelInfo m = calc_proj_Info.Models[0];
                foreach (nmDataFileInfo fd in ProjInfo.Models[m.ID].InFiles)
                    foreach (nmFileParamInfo p in fd.Params)
                        if (nmFileParamType.InFileLink == p.Type)
                            SetParamVal(calc_point, inParamIndexesByID, vals, p.ID, p.RefID);
            }
            //Запоминаем выходные параметры последней модели
            int inParamCount = calc_point.InParams == null ? 0 : calc_point.InParams.Length;
            foreach (nmModelInfo m in calc_proj_Info.Models)
                foreach (nmDataFileInfo f in m.OutFiles)
                    foreach (nmFileParamInfo p in f.Params)
                    {
                        // Output values are read by position, assuming they follow the inputs in
                        // the point in this model, file and parameter order. Example: a point with
                        // 4 inputs and outputs p10, p11 reads p10 at index 4 and p11 at index 5.
                        SetParamVal(calc_point, vals, p.ID, inParamCount);
                        inParamCount++;
                    }
            return vals;
        }

        /// <summary>
        /// Returns false and changes nothing when idSrc has no input position in the point;
        /// otherwise stores the value at that position under idDst and returns true.
        /// </summary>
        static bool SetParamVal(nmProtocolPoint calc_point, Dictionary<uint, int> inParamIndexesByID, Dictionary<uint, object> vals, uint idSrc, uint idDst)
        {
            if (!inParamIndexesByID.ContainsKey(idSrc))
                return false;
            int i = inParamIndexesByID[idSrc];
            SetParamVal(calc_point, vals, idDst, i);
            return true;
        }

        /// <summary>
        /// Reads the value at paramIndex from the point and stores it under idDst, overwriting any
        /// earlier value, so later passes win over earlier ones.
        /// </summary>
        static void SetParamVal(nmProtocolPoint calc_point, Dictionary<uint, object> vals, uint idDst, int paramIndex)
        {
            object val = calc_point.GetValByIndex(paramIndex);
            if (vals.ContainsKey(idDst))
                vals[idDst] = val;
            else
                vals.Add(idDst, val);
        }

        /// <summary>
        /// Sends the calculated values and point files to the inputs of the given downstream models
        /// through a separate single-call core on a further copy of the project. Returns at once
        /// when there are no such models. An error while filling the protocol is thrown to the
        /// caller.
        /// </summary>
        void HandleTransfers(HashSet<nmModelInfo> transDstModels, string currentPointFilesTmpDir)
        {
            if (transDstModels.Count == 0)
                return;

            nmProjInfoCls projInfoTmp = this.ProjInfo.CreateCopy();
            // The copy takes its predefined values as temporary project info, which receives the
            // cached values below; core number 0 is set on it.
            projInfoTmp.TmpProjInfo = projInfoTmp.GetPredefinedValues(true);
            projInfoTmp.CoreNumber = 0;

            foreach (nmModelInfo m in projInfoTmp.Models)
            {
                foreach (nmDataFileInfo f in m.InFiles)
                {
                    // Input file paths, and the paths of the transfer source files resolved by
                    // RefID within this copy, are pointed at the point's temporary folder so the
                    // core reads the files the calculation wrote.
                    f.FileDataPath = nmThreadCoreCls.GetPointTmpFileName(currentPointFilesTmpDir, f.LocalPath);
                    if (f.nmdfiTransferFile != null)
                    {
                        f.nmdfiTransferFile = (nmDataFileInfo)projInfoTmp.IdToDataFile(f.RefID);
                        f.nmdfiTransferFile.FileDataPath = nmThreadCoreCls.GetPointTmpFileName(currentPointFilesTmpDir, f.nmdfiTransferFile.LocalPath);
                    }
                }
                foreach (nmDataFileInfo f in m.InFiles)
                {
                    f.FileDataPath = nmThreadCoreCls.GetPointTmpFileName(currentPointFilesTmpDir, f.LocalPath);
                }
            }

            {
                nmParamValueCln inVals = new nmParamValueCln(), outVals = new nmParamValueCln();
                // Splits the table's cached values: arrays and OutFileVar parameters go to the
                // output set, the other parameters to the input set. IDs that are not a parameter
                // or an array, and text parameters, are skipped.
                foreach (KeyValuePair<uint, object> kvp in CachedValues)
                {
                    uint id = kvp.Key;
                    object elm = projInfoTmp.ElemFromID(id);
                    nmFileParamInfo p = elm is nmFileParamInfo ? (nmFileParamInfo)elm : null;
                    nmArrayInfo arr = elm is nmArrayInfo ? (nmArrayInfo)elm : null;
                    if (null == p && null == arr)
                        continue;
                    else if (null != p && p.isText)
                        continue;

                    if (null != arr)
                        outVals.AddNew(id, kvp.Value, nmVarType.ArrayVal);
                    else if (null != p)
                    {
                        if (nmFileParamType.OutFileVar == p.Type)
                        {
                            // String outputs are stored as text; other outputs are converted to
                            // double.
                            if (p.isString)
                                outVals.AddNew(id, kvp.Value.ToString(), nmVarType.VarString);
                            else outVals.AddNew(id, Convert.ToDouble(kvp.Value));
                        }
                        else if (kvp.Value is nmArrayVal)
                            inVals.AddNew(id, kvp.Value, nmVarType.ArrayVal);
                        else
                        {
                            try
                            {
                                // A value that cannot be converted to double is logged and stored
                                // unchanged as an array value instead.
                                inVals.AddNew(id, Convert.ToDouble(kvp.Value));
                            }
                            catch
                            {
                                SharedLog.AddToLogAssert(string.Format("iosoModelLinksWithBtnsCtl.HandleTransfers. Неожиданный объект '{0}' в значении входного параметра '{1}' (id:{2})", kvp.Value, p.Name, p.ID));
                                inVals.AddNew(id, kvp.Value, nmVarType.ArrayVal);
                            }
                        }
                    }
                    else SharedLog.AddToLogAssert(string.Format("iosoModelLinksWithBtnsCtl.HandleTransfers. Это что за '{0}' (id:{1})? Ожидается только массив или параметр!", elm, id));
                }

                // The two value sets are applied to the copy's temporary project info with -1 as
                // the index argument.
                projInfoTmp.TmpProjInfoInParamsSetRange(inVals, -1);
                projInfoTmp.TmpProjInfoOutParamsSetRange(outVals, -1);
            }
            // One protocol point is generated for the task of the current parametric study and
            // then filled from the study; a null fill result is logged and thrown.
            projInfoTmp.ParamStudioProtocol = projInfoTmp.GenerateProtocolPoints(1, true, ProjInfo.GetCurrentParametricStudy().Task);
            if (null == projInfoTmp.ProtocolFillByParametricStudio(0, -1))
            {
                SharedLog.AddToLogAssert("HandleTransfers: projInfoTmp.ProtocolFillByParametricStudio == null");
                throw new Exception("HandleTransfers: error in filling out the protocol!\r\nPlease report this bug to the developer.");
            }

            COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();

            nmCPUDef nmCPUDef = new nmCPUDef();
            // A new session ID is made for this single call, and the core is created on it with a
            // count of 1.
            nmCPUDef.SessionId = nmSessionId.New("SingleCall");
            nmThreadCoreCls core = new nmThreadCoreCls(nmCPUDef.ID, nmCPUDef, "Selective", nmCPUDef.SessionId, 1);

            core.Tag = "Selective";
            core.ProjInfo = projInfoTmp;
            // The core is told to skip the run-enabled check and the calc session mark check.
            core.IgnoreCheckRunModelEnabled = true;
            core.CheckCalcSessionMark = false;
            core.CreateEngines();
            bool result = true;
            // For each non-loop destination model the steps run in order: connect to its model
            // server (0 means success), request its output files, request safe files unless the
            // model uses an approximation, then send its input files. The short-circuit stops at
            // the first failing step and the loop then stops at the first failed model.
            foreach (nmModelInfo dm in transDstModels)
            {
                nmModelInfo im = projInfoTmp.Models[dm.ID];
                if (!im.isLoop && (result = core.ConnectToModelServer(im, false) == 0) && (result = core.RequestOutFiles(im)) && (im.ApproximationModel.Use || (result = core.RequestSafeFiles(im))) && (result = core.SendInFiles(im))) ;
                if (!result)
                    break;
            }
            // The core is terminated after the loop whether or not the transfers succeeded.
            if(null != core) core.Terminate(true, false);
        }
        #endregion

        /// <summary>
        /// The short overloads keep the table's current mode and, by default, keep its cached
        /// values; every overload ends by refreshing the buttons.
        /// </summary>
        public void SetData(nmModelInfo m) { SetData(m, false); }
        public void SetData(nmModelInfo m, bool clearCachedValues) { SetData(modelLinks.Mode, m, clearCachedValues); }
        public void SetData(iosoModelDataTableCtl.Modes mode, nmModelInfo m, bool clearCachedValues)
        {
            modelLinks.SetData(mode, m, clearCachedValues);
            this.UpdateButtonsEnabled();
        }
        public Dictionary<uint, object> CachedValues { get { return modelLinks.CachedValues; } }
        #region Another interface
        public bool SetDefaultValues { get { return modelLinks.SetDefaultValues; } set { modelLinks.SetDefaultValues = value; } }
        public bool ModeButtonVisible { get { return modelLinks.ModeButtonVisible; } set { modelLinks.ModeButtonVisible = value; } }
        public bool ReadOnlyProjSettings { get { return modelLinks.ReadOnlyProjSettings; } set { modelLinks.ReadOnlyProjSettings = value; } }
        public bool ReadOnlyValues { get { return modelLinks.ReadOnlyValues; } set { modelLinks.ReadOnlyValues = value; } }
        public bool ModeButtonIsPressed { get { return modelLinks.ModeButtonIsPressed; } set { modelLinks.ModeButtonIsPressed = value; } }
        public bool ShowTools { get { return modelLinks.ShowTools; } set { modelLinks.ShowTools = value; } }
        public bool ShowAllModels { get { return modelLinks.ShowAllModels; } set { modelLinks.ShowAllModels = value; } }
        public bool ShowCurrentTaskParamInfo { get { return modelLinks.ShowCurrentTaskParamInfo; } set { modelLinks.ShowCurrentTaskParamInfo = value; } }
        /// <summary>
        /// Optional fillTransfers defaults to true and is passed through unchanged.
        /// </summary>
        public void SetCachedValues(Dictionary<uint, object> values, bool fillTransfers = true) { modelLinks.SetCachedValues(values, fillTransfers); }
        public void SetCachedValues(nmTmpProjInfo curParamVals, bool fillTransfers = true) { modelLinks.SetCachedValues(curParamVals, fillTransfers); }
        public void SetCachedValue(uint id, object value, bool fillTransfers = true) { modelLinks.SetCachedValue(id, value, fillTransfers); }
        public void ClearCachedValues() { modelLinks.ClearCachedValues(); }
        /// <summary>
        /// Also refreshes the buttons, because clearing can leave no model selected.
        /// </summary>
        public void Clear(bool clearCachedValues = true) { modelLinks.Clear(clearCachedValues); this.UpdateButtonsEnabled(); }
        public void ClearOutputValues() { modelLinks.ClearOutputValues(); }
        public void ClearOutputValues(UInt32 idModel, bool fillTransfers) { modelLinks.ClearOutputValues(idModel, fillTransfers); }
        public void ClearValues(bool clearCachedValues = false) { modelLinks.ClearValues(clearCachedValues); }
        public void EndEdit() { modelLinks.EndEdit(); }
        #endregion
        /// <summary>
        /// The project button needs at least one model; the linked button needs a selected model
        /// with transfer-linked models; the model button needs a selected model with both input and
        /// output files; the open button needs a selected model that reports CanOpen. Without a
        /// project all four are disabled.
        /// </summary>
        void UpdateButtonsEnabled()
        {
            pbCalculateAll.Enabled = ProjInfo != null && ProjInfo.Models.Count > 0;
            pbCalculateLinked.Enabled = ProjInfo != null && Model != null && ProjInfo.GetModelListWithTransferLinks(Model).Count > 0;
            pbCalculateModel.Enabled =
                ProjInfo != null && Model != null &&
                modelLinks.Model.InFiles.Count > 0 && modelLinks.Model.OutFiles.Count > 0;
            pbOpenModel.Enabled = (ProjInfo != null) && (null != Model) && Model.CanOpen();
        }

        #region events
        public event iosoModelDataTableCtl.EventHandlerCurrentItemChanged CurrentItemChanged;
        void RaiseCurrentElemChanged(int id)
        {
            if (CurrentItemChanged != null)
                CurrentItemChanged(this, id);
        }
        public event iosoModelLinksCtl.EventHandlerFileLinkChoose LinkChoose;
        void RaiseFileLinkChoose(UInt32 idModelDst, UInt32 idFileDst, UInt32 idFileSrc)
        {
            if (LinkChoose != null)
                LinkChoose(this, idModelDst, idFileDst, idFileSrc);
        }
        public event iosoModelLinksCtl.EventHandlerItemClick ItemClick;
        void RaiseFileFileLinkClick(Object item, iosoModelLinksCtl.Grids grid)
        {
            if (ItemClick != null)
                ItemClick(this, item, grid);
        }
        public event iosoModelLinksCtl.EventHandlerLinkCreated LinkCreated;
        /// <summary>
        /// With no subscriber the link is allowed; otherwise the subscriber's answer decides.
        /// </summary>
        bool RaiseFileFileLinkCreated(Int32 idSrc, Int32 idDst)
        {
            return LinkCreated == null || LinkCreated(this, idSrc, idDst);
        }
        public event iosoModelLinksCtl.EventHandlerLinkRemoved LinkRemoved;
        /// <summary>
        /// With no subscriber the removal is allowed; otherwise the subscriber's answer decides.
        /// </summary>
        bool RaiseFileFileLinkRemoved(Int32 idSrc, Int32 idDst)
        {
            return LinkRemoved == null || LinkRemoved(this, idSrc, idDst);
        }
        public event EventHandlerShowSafeFilesButtonPressed ShowSafeFilesButtonPressed;
        void RaiseSafeFilesButtonPressed()
        {
            if (ShowSafeFilesButtonPressed != null)
                ShowSafeFilesButtonPressed(this);
        }
        #endregion
        #region calculate
        public event EventHandlerBeforeProjParamCalc BeforeProjParamCalc;
        bool RaiseBeforeProjParamCalc(CalculateModes calcMode)
        {
            // With no subscriber the calculation goes ahead; a subscriber returning false stops
            // Calculate before anything changes.
            return BeforeProjParamCalc == null || BeforeProjParamCalc(this, calcMode);
        }
        public event EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;
        protected RunCoreResults RaiseProjParamCalcNeed(nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            // The folder list is set to null first so it is defined even when nobody is subscribed
            // and Unexpected is returned.
            currentPointFilesTmpDirs = null;
            return ProjParamCalcNeed == null ? RunCoreResults.Unexpected : ProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
        }
        public event EventHandlerAfterProjParamCalc AfterProjParamCalc;
        void RaiseAfterProjParamCalc(nmProjInfoCls proj, bool success)
        {
            if (AfterProjParamCalc != null)
                AfterProjParamCalc(this, proj, success);
        }
        #endregion
        #region edit events
        public event iosoModelDataTableCtl.EventHandlerValueEndEdit ValueEndEdit;
        void RaiseValueEndEdit(iosoModelDataTableCtl.ItemData item)
        {
            if (ValueEndEdit != null)
                ValueEndEdit(this, item);
        }
        public event iosoModelDataTableCtl.EventHandlerModeChangeRequired ModeChangeRequired;
        bool RaiseModeChangeRequired(iosoModelDataTableCtl.Modes newMode)
        {
            // Unlike the link events, a mode change is refused when nobody is subscribed.
            return ModeChangeRequired != null && ModeChangeRequired(this, newMode);
        }
        #endregion
        public event nmProjectChart.UpdateProject DoUpdateProject;
        void RaiseDoUpdateProject(uint id, bool bFull, string project_path)
        {
            if (DoUpdateProject != null)
                DoUpdateProject(id, bFull, project_path);
        }

        #region Handlers
        /// <summary>
        /// The handlers below re-raise the inner table's events with this control as sender,
        /// passing their arguments unchanged.
        /// </summary>
        private void modelLinks_CurrentItemChanged(object sender, int id)
        {
            RaiseCurrentElemChanged(id);
        }
        private void modelLinks_FileLinkChoose(object sender, uint idModelDst, uint idFileDst, uint idFileSrc)
        {
            RaiseFileLinkChoose(idModelDst, idFileDst, idFileSrc);
        }
        private void modelLinks_ItemClick(object sender, object item, iosoModelLinksCtl.Grids grid)
        {
            RaiseFileFileLinkClick(item, grid);
        }
        private bool modelLinks_LinkCreated(object sender, int idSrc, int idDst)
        {
            return RaiseFileFileLinkCreated(idSrc, idDst);
        }
        private bool modelLinks_LinkRemoved(object sender, int idSrc, int idDst)
        {
            return RaiseFileFileLinkRemoved(idSrc, idDst);
        }
        private void modelLinks_ShowSafeFilesButtonPressed(object sender, EventArgs e)
        {
            RaiseSafeFilesButtonPressed();
        }
        /// <summary>
        /// Each calculate button starts Calculate in its own mode and ignores the returned success
        /// flag.
        /// </summary>
        private void pbCalculateLinked_Click(object sender, EventArgs e)
        {
            Calculate(CalculateModes.SelectedModelWithParents);
        }
        private void pbCalculateModel_Click(object sender, EventArgs e)
        {
            Calculate(CalculateModes.SelectedModelOnly);
        }
        private void pbCalculateAll_Click(object sender, EventArgs e)
        {
            Calculate(CalculateModes.AllModels);
        }
        private void pbOpenModel_Click(object sender, EventArgs e)
        {
            // Model must be non-null here; UpdateButtonsEnabled enables this button only when it
            // is. Update requests from the opened model are forwarded to DoUpdateProject.
            Model.Open(this,
                          delegate(UInt32 id, bool bFull, string project_path)
                          {
                              RaiseDoUpdateProject(id, bFull, project_path);
                          },
                          false
                         );
        }
        private void modelLinks_ValueEndEdit(object sender, iosoModelDataTableCtl.ItemData item)
        {
            RaiseValueEndEdit(item);
        }
        private bool modelLinks_ModeChangeRequired(object sender, iosoModelDataTableCtl.Modes newMode)
        {
            return RaiseModeChangeRequired(newMode);
        }
        #endregion

    }
    /// @}
}
