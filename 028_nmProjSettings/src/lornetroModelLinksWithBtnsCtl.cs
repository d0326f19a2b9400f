/*
 * Wraps an embedded links grid (modelLinks) in a user control with a header strip above it and a
 * row of calculate/open buttons below it. Most properties and methods forward to that grid, and
 * its events are raised again with this control as sender. The three calculate buttons call
 * Calculate with different modes. Calculate asks BeforeProjParamCalc for permission, prunes a copy
 * of the project, builds one protocol point from the cached values and lets a ProjParamCalcNeed
 * subscriber run it. It then merges the results back into the grid and, when the run reported
 * temporary file folders, pushes transfer files through a temporary thread core. A static flag is
 * set while Calculate runs, and AfterProjParamCalc is raised once at the end of every run that got
 * past BeforeProjParamCalc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using nmProjInfo;
using nmOptimizerLib;
using nmProjSettings.Properties;
using nmMUI;
using nmSharedConst;


namespace nmProjSettings
{
    /// <summary>
    /// Layout: the header panel is docked to the top, the button panel to the bottom, and
    /// modelLinks fills the space between them.
    /// </summary>
    public class lornetroModelLinksWithBtnsCtl : UserControl
    {
        #region ImageList
        public ImageList ImageList;
        #endregion

        #region Constructors
        public lornetroModelLinksWithBtnsCtl()
            : base()
        {
            // The designer must create the buttons, tooltip and grid before InitTextValues can
            // write to them.
            InitializeComponent();

            // Replaces the designer's literal captions, tooltips and grid headers with strings
            // from nmMUI, so text set in the designer never reaches the screen.
            InitTextValues();
        }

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
        #endregion

        #region Properties
        /// <summary>
        /// The project lives only in modelLinks; this control keeps no copy. Setting it does not
        /// refresh the buttons' enabled state, which changes only through SetData, Clear or the end
        /// of Calculate.
        /// </summary>
        public nmProjInfoCls ProjInfo
        {
            get
            {
                return modelLinks.ProjInfo;
            }
            set
            {
                modelLinks.ProjInfo = value;
            }
        }

        /// <summary>
        /// Centres the visible buttons across the control's width with a 3-pixel gap, always in the
        /// order linked, model, all, open, whatever the designer locations were. Example: only the
        /// linked (121 px) and model (110 px) buttons are shown in an 858-px control, so the total
        /// is 121+110+3 = 234 and pos = (858-234)/2 = 312. The linked button then sits at 312..433
        /// and the model button starts at 436. If the buttons are wider than the control, pos goes
        /// negative and the row starts left of the edge.
        /// </summary>
        void UpdateButtonsPosition()
        {
            List<Button> buttons = new List<Button>();
            if (ShowCalculateWithPreviousModelsButton) buttons.Add(pbCalculateLinked);
            if (ShowCalculateModelButton) buttons.Add(pbCalculateModel);
            if (ShowCalculateAllButton) buttons.Add(pbCalculateAll);
            if (ShowOpenButton) buttons.Add(pbOpenModel);
            // With no visible buttons the existing positions are left untouched.
            if (buttons.Count == 0) return;

            // The gap appears once between each pair of neighbours, hence (Count - 1) gaps in the
            // total.
            const int spc = 3;
            int ttl_width = (buttons.Count - 1) * spc;
            foreach (Button button in buttons)
            {
                ttl_width += button.Width;
            }
            int pos = (this.Width - ttl_width) / 2;
            foreach (Button button in buttons)
            {
                button.Left = pos;
                pos = button.Right + spc;
            }
        }

        /// <summary>
        /// The backing flags start as true to match the designer, where every button, the button
        /// panel and the header are visible.
        /// </summary>
        private bool _showCalculateModelButton = true;
        private bool _showCalculateWithPreviousModelsButton = true;
        private bool _showCalculateAllButton = true;
        private bool _showOpenButton = true;
        private bool _showButtons = true;
        private bool _showHeader = true;

        public bool ShowCalculateModelButton
        {
            get
            {
                return _showCalculateModelButton;
            }
            set
            {
                // The chained assignment stores the flag and sets the button's visibility to the
                // same value, then the remaining visible buttons are re-centred.
                pbCalculateModel.Visible = _showCalculateModelButton = value;
                UpdateButtonsPosition();
            }
        }

        public bool ShowCalculateWithPreviousModelsButton
        {
            get
            {
                return _showCalculateWithPreviousModelsButton;
            }
            set
            {
                pbCalculateLinked.Visible = _showCalculateWithPreviousModelsButton = value;
                UpdateButtonsPosition();
            }
        }

        public bool ShowCalculateAllButton
        {
            get
            {
                return _showCalculateAllButton;
            }
            set
            {
                pbCalculateAll.Visible = _showCalculateAllButton = value;
                UpdateButtonsPosition();
            }
        }

        public bool ShowOpenButton
        {
            get
            {
                return _showOpenButton;
            }
            set
            {
                pbOpenModel.Visible = _showOpenButton = value;
                UpdateButtonsPosition();
            }
        }

        public bool ShowButtons
        {
            get
            {
                return _showButtons;
            }
            set
            {
                // Hides the whole button panel without touching the per-button flags, so the
                // earlier button selection returns when the panel is shown again; no repositioning
                // is needed.
                pnlButtons.Visible = _showButtons = value;
            }
        }

        public bool ShowHeader
        {
            get
            {
                return _showHeader;
            }
            set
            {
                // Hides the header strip; the docked grid then grows upward into its space.
                pnlHeader.Visible = _showHeader = value;
            }
        }

        public string HeaderText
        {
            get
            {
                return lblHeader.Text;
            }
            set
            {
                lblHeader.Text = value;
            }
        }

        /// <summary>
        /// Reflects the model button's state as last set by UpdateButtonsEnabled, and reads false
        /// while Calculate has the buttons disabled.
        /// </summary>
        public bool CalcModelEnabled
        {
            get
            {
                return pbCalculateModel.Enabled;
            }
        }
        /// <summary>
        /// The model currently selected in the grid; Calculate treats it as the selected model and
        /// matches it against the project copy by ID.
        /// </summary>
        public nmModelInfo Model
        {
            get
            {
                return modelLinks.Model;
            }
        }
        public lornetroModelDataTableCtl.Modes Mode
        {
            get
            {
                return this.modelLinks.Mode;
            }
        }
        #endregion

        #region current item
        /// <summary>
        /// Forwards to the grid's current item ID; the designer initialises it to 0.
        /// </summary>
        public uint CurrentItemId
        {
            get
            {
                return modelLinks.CurrentItemId;
            }
            set
            {
                modelLinks.CurrentItemId = value;
            }
        }
        #endregion

        #region Calculate
        /// <summary>
        /// Static, so it is shared by every instance of this control. It is true from just after
        /// BeforeProjParamCalc allows a run until the last finally block of Calculate.
        /// </summary>
        private static bool _calculateIsRunning = false;
        public static bool CalculateIsRunning
        {
            get
            {
                return _calculateIsRunning;
            }
        }

        // calcModel, calcLinfedModels, calcAll
        public enum CalculateModes
        {
            /// <summary>
            /// The copy keeps only the selected model, and its inputs that were fed by other models
            /// are turned into plain values.
            /// </summary>
            SelectedModelOnly,
            /// <summary>
            /// The copy keeps the selected model plus the models returned by
            /// GetModelListWithTransferLinks for it.
            /// </summary>
            SelectedModelWithParents,
            /// <summary>
            /// The copy keeps every model with its links intact, and the pruning step is skipped.
            /// </summary>
            AllModels
        }
        /// <summary>
        /// When false, Calculate clears ApproximationModel.Use on every model of the project copy
        /// only; ProjInfo itself keeps its settings.
        /// </summary>
        public bool EnableApproximateCalculation = true;
        /// <summary>
        /// Runs one calculation for calcMode and returns whether it succeeded. It returns false
        /// when BeforeProjParamCalc vetoes, when no protocol point can be built, when the run or
        /// result handling throws, or when an AfterProjParamCalc handler throws. A cancelled or
        /// unexpected run result leaves success true. The run itself is performed by the
        /// ProjParamCalcNeed subscriber on a pruned copy of ProjInfo.
        /// </summary>
        public bool Calculate(CalculateModes calcMode)
        {
            // A veto returns before anything changes: the buttons stay enabled, the running flag
            // stays false and AfterProjParamCalc is not raised.
            if (!RaiseBeforeProjParamCalc(calcMode)) return false;

            _calculateIsRunning = true;
            // The project's safe-file mode is remembered here and written back once the
            // calculation steps are done.
            bool projFileModePrev = ProjInfo.SafeFileModeIsActive;
            // The three calculate buttons are disabled to block a second click during the run; the
            // open button is not touched. UpdateButtonsEnabled in the final finally block
            // recomputes their states.
            pbCalculateLinked.Enabled = pbCalculateModel.Enabled = pbCalculateAll.Enabled = false;
            bool success = true;
            try
            {
                try
                {
                    // создаем копию проекта
                    // заменяем данные из таблиц
                    // вызываем расчет
                    // прочитываем результат
                    // сохраняем нужные результаты
                    nmProjInfoCls calc_proj_Info = ProjInfo.CreateCopy();
                    // Only the copy is switched to model mode and has auto-save turned off;
                    // ProjInfo keeps its own mode and flag.
                    calc_proj_Info.Mode = nmSharedConst.nmProjectMode.Model;
                    calc_proj_Info.bAutoSave = false;
                    nmProjInfo.nmModelInfo selectedModelInCopy = modelLinks.Model;
                    // Picks which models survive pruning. With parents, that is the linked models
                    // from GetModelListWithTransferLinks. Selected-only uses an empty collection,
                    // so the selected model is kept only by the ID check below. All uses the
                    // copy's full list.
                    nmModelInfoCln models = (CalculateModes.SelectedModelWithParents == calcMode ?
                        calc_proj_Info.GetModelListWithTransferLinks(selectedModelInCopy) :
                        (calcMode == CalculateModes.SelectedModelOnly ? new nmProjInfo.nmModelInfoCln() : calc_proj_Info.Models));

                    if (CalculateModes.AllModels != calcMode)
                    {
                        // IDs are collected first and removed in a second loop, because removing
                        // from Models while enumerating it would break the enumeration. Example:
                        // models 1, 2, 3 with model 2 selected in selected-only mode give del_ids
                        // = [1, 3].
                        List<uint> del_ids = new List<uint>();
                        foreach (nmProjInfo.nmModelInfo model in calc_proj_Info.Models)
                        {
                            if (null == models.GetItem(model.ID) && model.ID != selectedModelInCopy.ID) del_ids.Add(model.ID);
                        }
                        foreach (uint del_id in del_ids)
                        {
                            calc_proj_Info.Models.RemoveAt(calc_proj_Info.Models.IndexOf(del_id));
                        }
                    }
                    if (calcMode == CalculateModes.SelectedModelOnly)
                    {
                        foreach (nmProjInfo.nmModelInfo model in calc_proj_Info.Models)
                        {
                            foreach (nmProjInfo.nmDataFileInfo file_info in model.InFiles)
                            {
                                // A whole-file transfer input is simply detached; its parameters
                                // are left unchanged.
                                if (null != file_info.nmdfiTransferFile)
                                {
                                    file_info.nmdfiTransferFile = null;
                                }
                                else
                                {
                                    foreach (nmProjInfo.nmFileParamInfo param in file_info.Params)
                                    {
                                        // A transfer parameter becomes a plain value. Its default
                                        // comes from the source parameter looked up by RefID in
                                        // the original ProjInfo, because the source model may
                                        // already have been removed from the copy. RefID is then
                                        // reset to 0.
                                        if (nmProjInfo.nmFileParamType.Transfer == param.Type)
                                        {
                                            param.Type = nmProjInfo.nmFileParamType.Val;
                                            param.defaultValue =  ProjInfo.IdToFileParam(param.RefID).defaultValue;
                                            param.RefID = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!EnableApproximateCalculation) {
                        foreach (nmProjInfo.nmModelInfo model in calc_proj_Info.Models) {
                            // Only models that use approximation are touched, and only in the
                            // copy.
                            if (model.ApproximationModel.Use) model.ApproximationModel.Use = false;
                        }
                    }

                    // The copy's selective parametric study becomes its current study, and the
                    // copy is synchronised before the protocol point is built from it.
                    calc_proj_Info.SetCurrentParametricStudy(calc_proj_Info.GetParametricStudy_Selective(true));
                    calc_proj_Info.Synchronize();

                    // Starts empty. After CreateProtocolPoint, CollectCachedValuesForModelLinks
                    // uses it to look up an input parameter's position in calc_point by parameter
                    // ID.
                    Dictionary<uint, int> inParamIndexesByID = new Dictionary<uint, int>();
                    nmProtocolPoint calc_point = calc_proj_Info.CreateProtocolPoint(CachedValues, true, inParamIndexesByID, true, false);
                    // A failed point returns false; the finally blocks still raise
                    // AfterProjParamCalc(false) and re-enable the buttons.
                    if (null == calc_point)
                    {
                        nmShared.SharedLog.AddToLogAssertIf("Calculate. CreateProtocolPoint error.", true);
                        success = false;
                        return false;
                    }
                    // Empty arrays replace null so later code that reads Length or calls ToArray
                    // on them does not fail.
                    if (null == calc_point.InParams) calc_point.InParams = new object[] { };
                    if (null == calc_point.OutParams) calc_point.OutParams = new object[] { };
                    calc_proj_Info.ParamStudioProtocol.Add(calc_point);

                    // The selective study of the original ProjInfo, not the copy; the merged
                    // result point is appended to it later.
                    nmParametricTask mdls_optima_task2 = ProjInfo.GetParametricStudy_Selective(true);
                    // Example: if the original selective study already holds 4 points, this point
                    // gets AltCallIndex 5.
                    calc_point.AltCallIndex = mdls_optima_task2.ParamStudioProtocol.Count + 1; // воспринимаем как альтернативные расчеты

                    try
                    {
                        // The grid shows the selected model before the run starts.
                        modelLinks.SetData(selectedModelInCopy);
                        System.Collections.Generic.List<string> currentPointFilesTmpDirs;
                        // With no ProjParamCalcNeed subscriber this returns Unexpected and leaves
                        // the folder list null.
                        var calcProjParamResult = RaiseProjParamCalcNeed(calc_proj_Info, out currentPointFilesTmpDirs);
                        // Results are read only on Success; Cancel and other results are logged in
                        // the else branch.
                        if (RunCoreResults.Success == calcProjParamResult)
                        {
                            Cursor cursor_prev = this.Cursor;
                            this.Cursor = Cursors.WaitCursor;
                            try
                            {
                                // проитываем результат и сохраняем промежуточные результаты в состоянии модели
                                if (!calc_point.bFullCalculatedPoint || calc_point.IsAbnormal() != nmProtocolPoint.State.NoInExceptions)
                                {
                                    // An incomplete or abnormal point shows an error and leaves
                                    // the grid's cached values unchanged.
                                    nmWinControls.nmMessageBox.ShowError(nmMUI.nmMUISupport.csErrMsg_ModelTestRun4);
                                }
                                else
                                {
                                    // The merge starts from the grid's current values, and
                                    // calculated values overwrite them key by key. Example:
                                    // existing {7: 1.0} merged with results {7: 2.5, 9: null}
                                    // gives {7: 2.5, 9: null}.
                                    Dictionary<uint, object> cachedValues = new Dictionary<uint, object>();
                                    foreach (KeyValuePair<uint, object> value in modelLinks.CachedValues)
                                    {
                                        cachedValues.Add(value.Key, value.Value);
                                    }
                                    foreach (var value in CollectCachedValuesForModelLinks(calc_proj_Info, calc_point, inParamIndexesByID))
                                    {
                                        if (cachedValues.ContainsKey(value.Key))
                                        {
                                            cachedValues[value.Key] = value.Value;
                                        }
                                        else
                                        {
                                            cachedValues.Add(value.Key, value.Value);
                                        }
                                    }

                                    // A point is built on the original project from the merged
                                    // values and appended to its selective study. The same values
                                    // are then pushed into the grid with transfer filling on.
                                    nmProtocolPoint curPoint = ProjInfo.CreateProtocolPoint(cachedValues, true, null, true, true);
                                    mdls_optima_task2.ParamStudioProtocol.Add(curPoint);
                                    modelLinks.SetCachedValues(cachedValues, true);
                                    if (CalculateModes.AllModels == calcMode)
                                    {
                                        nmShared.SharedLog.AddToLogAssertIf("CalculateModes.AllModels == calcMode требует исправления, выведено из использования (возможно, временно).", true);
                                        // In all-models mode the copy's first protocol point is
                                        // offered through the dialog. It can be added to
                                        // ProjInfo's parametric protocol and/or stored as a manual
                                        // initial point of the selected task.
                                        calc_point = calc_proj_Info.ParamStudioProtocol[0];
                                        using (var dlg = new dlgModelLinksCalcFinishQuestion())
                                        {
                                            // The initial-point option can be enabled only when
                                            // the project has a selected task.
                                            dlg.ToCurTaskInitPointsCheckedEnabled = ProjInfo.Tasks.SelectedExists;
                                            dlg.ShowDialog(this);
                                            if (dlg.ToParametricStudio) ProjInfo.ParamStudioProtocol.Add(calc_point);
                                            if (dlg.ToCurTaskInitPointsChecked)
                                            {
                                                nmTaskInitialPointInfo initialPoint = new nmTaskInitialPointInfo();
                                                // ToArray gives the initial point its own arrays
                                                // instead of sharing them with the protocol point.
                                                initialPoint.InParams = calc_point.InParams.ToArray();
                                                initialPoint.OutParams = calc_point.OutParams.ToArray();
                                                initialPoint.State = nmTaskInitialPointState.Manual;
                                                ProjInfo.Tasks.SelectedTask.InitialPoints.Add(initialPoint);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Transfer handling runs only when the run reported at
                                        // least one temporary folder, and only the first folder is
                                        // used.
                                        if (currentPointFilesTmpDirs.Count > 0)
                                        {
                                            Dictionary<int, Dictionary<int, List<int>>> dsts = new Dictionary<int, Dictionary<int, List<int>>>(); // [model_idx][file_idx][param_idx]
                                            // Both inputs and outputs of the selected model can
                                            // feed other files, so both lists are scanned into the
                                            // same map.
                                            CollectTransferDestinations(selectedModelInCopy.InFiles, dsts);
                                            CollectTransferDestinations(selectedModelInCopy.OutFiles, dsts);
                                            string currentPointFilesTmpDir = currentPointFilesTmpDirs[0]; // пока решаем только для ОДНОГО потока расчетов

                                            HandleTransfers(dsts,
                                                currentPointFilesTmpDir
                                            );
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                success = false;
                                nmShared.SharedLog.AddToLog("Calculate 0.", e, true);
                                nmWinControls.nmMessageBox.ShowError(e.Message);
                            }
                            finally
                            {
                                this.Cursor = cursor_prev;
                            }

                            // The run's temporary folders are cleared after the results are
                            // handled, including when the block above caught an exception, because
                            // that catch does not rethrow.
                            nmThreadCore.nmThreadCoreCls.ClearCurrentPointFilesTmpDirs(currentPointFilesTmpDirs, calc_proj_Info.ProjFilePath);
                        }
                        else
                        {
                            // Unexpected is what RaiseProjParamCalcNeed returns when nothing is
                            // subscribed, so that case is logged as an assertion.
                            nmShared.SharedLog.AddToLogAssertIf("Calculate. Возможно, не подключились к событию ProjParamCalcNeed?", RunCoreResults.Unexpected == calcProjParamResult);
                            if (RunCoreResults.Cancel == calcProjParamResult) nmShared.SharedLog.AddToLog("Calculate. Отменено пользователем.");
                        }
                    }
                    catch (Exception e)
                    {
                        // This level only logs; the outer catch below also shows the message to
                        // the user.
                        success = false;
                        nmShared.SharedLog.AddToLog("Calculate 1.", e, true);
                    }
                }
                catch (Exception e)
                {
                    nmShared.SharedLog.AddToLog("Calculate 2.", e, true);
                    success = false;
                    nmWinControls.nmMessageBox.ShowError(e.Message);
                }
                // Restores the safe-file mode saved before the run.
                ProjInfo.SafeFileModeIsActive = projFileModePrev;
            }
            catch (Exception e)
            {
                nmShared.SharedLog.AddToLog("Calculate. Ошибка в обработчике события AfterProjParamCalc.", e, true);
                success = false;
            }
            finally
            {
                try
                {
                    if (success) System.Threading.Thread.Sleep(2000); // чтобы пользователь увидел результат работы алгоритма совместимости входных и выходных параметров ф-и
                    // AfterProjParamCalc receives the final success value; if a handler throws,
                    // the method returns false.
                    RaiseAfterProjParamCalc(success);
                }
                catch (Exception e)
                {
                    nmShared.SharedLog.AddToLog("Calculate. Ошибка в обработчике события AfterProjParamCalc.", e, true);
                    success = false;
                }
                finally
                {
                    try
                    {
                        // Button states are recomputed from the current project and model, whether
                        // or not the run succeeded.
                        UpdateButtonsEnabled();
                    }
                    catch (Exception e)
                    {
                        nmShared.SharedLog.AddToLog("Calculate. UpdateButtonsEnabled.", e, true);
                    }
                    // The running flag is cleared last, after the After handlers and button
                    // updates.
                    _calculateIsRunning = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Fills dsts as model index -&gt; file index -&gt; list of parameter indexes, using the
        /// Indexes that IdToIndex returns for each destination in the original ProjInfo. A file
        /// that other files use as a whole transfer file records each destination file with a null
        /// parameter list. Each non-transfer, non-JSON parameter records every destination
        /// parameter. Example: a destination at indexes [2, 1, 4] gives dsts[2][1] containing 4.
        /// </summary>
        private void CollectTransferDestinations(
            nmDataFileInfoCln files,
            Dictionary<int, Dictionary<int, List<int>>> dsts)
        {
            foreach (nmDataFileInfo file in files)
            {
                HashSet<uint> exist_transfer_files_ids = ProjInfo.CollectExistsTransferDestinations(file.ID);
                if (null != exist_transfer_files_ids && 0 < exist_transfer_files_ids.Count) // существует файл-передатчик на который указывают файлы другие файлы
                {
                    foreach (uint exist_transfer_file_id in exist_transfer_files_ids)
                    {
                        nmProjInfoElemIndex transfer_file_indexes = ProjInfo.IdToIndex(exist_transfer_file_id);
                        int model_idx = transfer_file_indexes.Indexes[0];
                        Dictionary<int, List<int>> files_idxs; // file_idx - params_idx
                        if (dsts.ContainsKey(model_idx))
                        {
                            files_idxs = dsts[model_idx];
                        }
                        else
                        {
                            files_idxs = new Dictionary<int, List<int>>();
                            dsts.Add(model_idx, files_idxs);
                        }
                        // The null entry is added only when that destination file has no entry
                        // yet, so parameter lists already collected are kept.
                        if (!files_idxs.ContainsKey(transfer_file_indexes.Indexes[1])) dsts[model_idx].Add(transfer_file_indexes.Indexes[1], null); // trnasfer file copy
                    }
                }

                // Transfer parameters are skipped because they receive values rather than feed
                // them.
                foreach (nmFileParamInfo param in file.Params)
                {
                    if (
                        nmFileParamType.Transfer != param.Type &&
                        nmFileParamFormatType.Json != param.Format.FormatType // JSON can't be transfered to other inputs
                        )
                    {
                        exist_transfer_files_ids = ProjInfo.CollectExistsTransferDestinations(param.ID);
                        if (null != exist_transfer_files_ids && 0 < exist_transfer_files_ids.Count) // существует файл-передатчик на вход которого указывают параметр файла
                        {
                            foreach (uint exist_transfer_file_id in exist_transfer_files_ids)
                            {
                                nmProjInfoElemIndex transfer_file_indexes = ProjInfo.IdToIndex(exist_transfer_file_id);
                                int model_idx = transfer_file_indexes.Indexes[0];
                                Dictionary<int, List<int>> files_idxs; // file_idx - params_idx
                                if (dsts.ContainsKey(model_idx))
                                {
                                    files_idxs = dsts[model_idx];
                                }
                                else
                                {
                                    files_idxs = new Dictionary<int, List<int>>();
                                    dsts.Add(model_idx, files_idxs);
                                }
                                List<int> params_idxs;
                                // Indexes[1] is the file position within the model and Indexes[2]
                                // the parameter position within that file.
                                int file_idx = transfer_file_indexes.Indexes[1];
                                if (files_idxs.ContainsKey(file_idx))
                                {
                                    params_idxs = files_idxs[file_idx];
                                }
                                else
                                {
                                    params_idxs = new List<int>();
                                    files_idxs.Add(file_idx, params_idxs);
                                }
                                params_idxs.Add(transfer_file_indexes.Indexes[2]);
                            }
                        }
                    }
                }
            }
        }

        // также передаем на входы состояние - чтобы для отсутствующих значений по умолчанию нужные начальные были
        private Dictionary<uint, object> CollectCachedValuesForModelLinks(
            nmProjInfoCls calc_proj_Info,
            nmProtocolPoint calc_point,
            Dictionary<uint, int> inParamIndexesByID)
        {
            // Builds the values to push into the grid in two passes. The first pass handles every
            // transfer input of every model in the original ProjInfo whose source parameter was an
            // input of the run: it stores the run value under the input's own ID and sets every
            // output of that model to null. The second pass stores the run's output values, which
            // overwrite those nulls for models that stayed in the copy.
            Dictionary<uint, object> cachedValues = new Dictionary<uint, object>();

            foreach (var srcModel in ProjInfo.Models)
            {
                foreach (nmProjInfo.nmDataFileInfo file in srcModel.InFiles)
                {
                    foreach (var inParam in file.Params)
                    {
                        if (nmProjInfo.nmFileParamType.Transfer == inParam.Type)
                        {
                            if (inParamIndexesByID.ContainsKey(inParam.RefID))
                            {
                                // The value is read at the index of the source parameter (RefID),
                                // but stored under the receiving parameter's ID.
                                object value = calc_point.GetValByIndex(inParamIndexesByID[inParam.RefID]);
                                if (cachedValues.ContainsKey(inParam.ID))
                                    cachedValues[inParam.ID] = value;
                                else
                                    cachedValues.Add(inParam.ID, value);
                                foreach (var outFile in srcModel.OutFiles)
                                {
                                    foreach (var outParam in outFile.Params)
                                    {
                                        if (cachedValues.ContainsKey(outParam.ID))
                                            cachedValues[outParam.ID] = null;
                                        else
                                            cachedValues.Add(outParam.ID, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // calc_point's values form one sequence with inputs first, so the outputs start at
            // InParams.Length and follow the copy's models, files and parameters in order.
            // Example: 3 inputs and a copy with outputs a1, a2 in model A and b1 in model B give
            // a1 = index 3, a2 = 4 and b1 = 5.
            int input_params_num = null == calc_point.InParams ? 0 : calc_point.InParams.Length;
            foreach (nmProjInfo.nmModelInfo fileSlot in calc_proj_Info.Models)
            {
                foreach (var outFile in fileSlot.OutFiles)
                {
                    foreach (var outParam in outFile.Params)
                    {
                        object value = calc_point.GetValByIndex(input_params_num);
                        if (cachedValues.ContainsKey(outParam.ID))
                            cachedValues[outParam.ID] = value;
                        else
                            cachedValues.Add(outParam.ID, value);
                        ++input_params_num;
                    }
                }
            }

            return cachedValues;
        }

        /// <summary>
        /// Runs a second, single-core pass on a fresh full copy of ProjInfo. File paths point into
        /// the first run's temporary folder, the current values come from CachedValues, and each
        /// destination model then exchanges files with its model server. Only the model-index keys
        /// of dsts are read here. Because the copy is unpruned, indexes taken from the original
        /// ProjInfo address the same models.
        /// </summary>
        private void HandleTransfers(
            Dictionary<int, Dictionary<int, List<int>>> dsts,
            string currentPointFilesTmpDir)
        {
            // An empty map returns before any copy or core is created.
            if (0 == dsts.Count) return;
            // запускаем расчет с необходимыми коннекциями

            nmProjInfoCls calc_proj_Info = ProjInfo.CreateCopy();
            // create TmpProjInfo to send it in queue
            calc_proj_Info.TmpProjInfo = calc_proj_Info.GetPredefinedValues(true);
            // set 1 core
            calc_proj_Info.CoreNumber = 0;

            foreach (nmProjInfo.nmModelInfo modelInfo in calc_proj_Info.Models)
            {
                foreach (nmProjInfo.nmDataFileInfo file_info in modelInfo.InFiles)
                {
                    // Every input and output file is pointed at its file inside the temporary
                    // folder, named from its LocalPath.
                    file_info.FileDataPath = nmThreadCore.nmThreadCoreCls.GetPointTmpFileName(currentPointFilesTmpDir, file_info.LocalPath);
                    if (null != file_info.nmdfiTransferFile)
                    {
                        // The transfer reference is looked up again by RefID in this copy, so it
                        // points at the copy's own data file, and that file is redirected to the
                        // temporary folder too.
                        file_info.nmdfiTransferFile = calc_proj_Info.IdToDataFile(file_info.RefID);
                        file_info.nmdfiTransferFile.FileDataPath = nmThreadCore.nmThreadCoreCls.GetPointTmpFileName(currentPointFilesTmpDir, file_info.nmdfiTransferFile.LocalPath);
                    }
                }
                foreach (nmProjInfo.nmDataFileInfo file_info in modelInfo.OutFiles)
                {
                    file_info.FileDataPath = nmThreadCore.nmThreadCoreCls.GetPointTmpFileName(currentPointFilesTmpDir, file_info.LocalPath);
                }
            }

            // выставляем состояние модели в точке calc_proj_Info.ParamStudioProtocol[0].InParams и calc_proj_Info.ParamStudioProtocol[0].OutParams
            // и transfer in-файлы в соответствующий файл
            // set current state
            nmParamValueCln pvcInputs = new nmParamValueCln();
            nmParamValueCln pvcICs = new nmParamValueCln();
            // Each cached ID that is a non-JSON file parameter in the copy is converted to double.
            // IC-type parameters go into pvcICs and all others into pvcInputs. IDs that are not
            // file parameters are skipped.
            foreach (var item in CachedValues)
            {
                uint key = item.Key;
                nmFileParamInfo param_info = calc_proj_Info.IdToFileParam(key);
                if (null != param_info && param_info.Format.FormatType != nmProjInfo.nmFileParamFormatType.Json) // don't transfer JSON values
                {
                    double val = Convert.ToDouble(item.Value);
                    if (nmFileParamType.IC == param_info.Type)
                    {
                        pvcICs.AddNew(key, val);
                    }                       
                    else
                    {
                        pvcInputs.AddNew(key, val);
                    }                       
                }
            }
            // Both value sets are written with index -1, then exactly one protocol point is
            // generated and filled from parametric-study row 0.
            calc_proj_Info.TmpProjInfoInParamsSetRange(pvcInputs, -1);
            calc_proj_Info.TmpProjInfoInParamsSetRange(pvcICs, -1);
            calc_proj_Info.ParamStudioProtocol = calc_proj_Info.GenerateProtocolPoints(1, false, null);
            calc_proj_Info.ProtocolFillByParametricStudio(0, -1);

            nmNetworkTools.COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();

            nmThreadCore.nmThreadCoreCls curCore2 = null;

            // A temporary core with a fresh "SingleCall" session runs this pass. It skips the
            // run-enabled and calc-session-mark checks, and CreateEngines must run before any
            // model connects.
            nmProjInfo.nmCPUDef core2 = new nmCPUDef();
            core2.SessionId = nmShared.nmSessionId.New("SingleCall");
            curCore2 = new nmThreadCore.nmThreadCoreCls(core2.ID, core2, "Tmp", core2.SessionId, 1);
            curCore2.Tag = "Selective";

            curCore2.ProjInfo = calc_proj_Info;
            curCore2.IgnoreCheckRunModelEnabled = true;
            curCore2.CheckCalcSessionMark = false;

            curCore2.CreateEngines();

            bool success = true;
            foreach (KeyValuePair<int, Dictionary<int, List<int>>> values in dsts) // model_idx[file_idx]
            {
                nmProjInfo.nmModelInfo modelInfo = calc_proj_Info.Models[values.Key];
                // Loop models are skipped. For the others, the first failing step stops the whole
                // loop.
                if (!modelInfo.isLoop)
                {
                    // ConnectToModelServer signals success by returning 0.
                    if (!(success = curCore2.ConnectToModelServer(modelInfo, false) == 0))
                    {
                        break;
                    }

                    if (!(success = curCore2.RequestOutFiles(modelInfo)))
                    {
                        break;
                    }

                    // Safe files are requested only from models that are not using their
                    // approximation model.
                    if (!modelInfo.ApproximationModel.Use)
                    {
                        if (!(success = curCore2.RequestSafeFiles(modelInfo)))
                        {
                            break;
                        }
                    }

                    if (!(success = curCore2.SendInFiles(modelInfo)))
                    {
                        break;
                    }
                }
            }

            // The temporary core is terminated after the loop, including when a step broke out
            // early.
            if (null != curCore2) curCore2.Terminate(true, false);
        }
        #endregion

        /// <summary>
        /// All three overloads end in the three-argument one: this overload keeps cached values,
        /// the next keeps the grid's current mode. Button states are refreshed after the grid is
        /// updated.
        /// </summary>
        public void SetData(nmModelInfo m)
        {
            SetData(m, false);
        }
        public void SetData(nmModelInfo m, bool clearCachedValues)
        {
            SetData(this.modelLinks.Mode, m, clearCachedValues);
        }
        public void SetData(lornetroModelDataTableCtl.Modes mode, nmModelInfo m, bool clearCachedValues)
        {
            this.modelLinks.SetData(mode, m, clearCachedValues);
            UpdateButtonsEnabled();
        }

        /// <summary>
        /// The grid's cached values by parameter ID; Calculate copies their entries into a new
        /// dictionary before merging results.
        /// </summary>
        public Dictionary<uint, object> CachedValues
        {
            get
            {
                return modelLinks.CachedValues;
            }
        }

        public bool LoadDefaultValues
        {
            get
            {
                return modelLinks.LoadDefaultValues;
            }
            set
            {
                modelLinks.LoadDefaultValues = value;
            }
        }

        public bool ModeButtonVisible
        {
            get
            {
                return modelLinks.ModeButtonVisible;
            }
            set
            {
                modelLinks.ModeButtonVisible = value;
            }
        }

        public bool ReadOnlyProjSettings
        {
            get
            {
                return modelLinks.ReadOnlyProjSettings;
            }
            set
            {
                modelLinks.ReadOnlyProjSettings = value;
            }
        }

        public bool ReadOnlyValues
        {
            get
            {
                return modelLinks.ReadOnlyValues;
            }
            set
            {
                modelLinks.ReadOnlyValues = value;
            }
        }

        public bool ModeButtonIsPressed
        {
            get
            {
                return modelLinks.ModeButtonIsPressed;
            }
            set
            {
                modelLinks.ModeButtonIsPressed = value;
            }
        }

        public bool ShowTools
        {
            get
            {
                return modelLinks.ShowTools;
            }
            set
            {
                modelLinks.ShowTools = value;
            }
        }

        public bool ShowAllModels
        {
            get
            {
                return modelLinks.ShowAllModels;
            }
            set
            {
                modelLinks.ShowAllModels = value;
            }
        }

        public bool ShowCurrentTaskParamInfo // для редактирования только ПС
        {
            get
            {
                return modelLinks.ShowCurrentTaskParamInfo;
            }
            set
            {
                modelLinks.ShowCurrentTaskParamInfo = value;
            }
        }

        /// <summary>
        /// These forwarders fill transfer-linked values by default unless fillTransfers is false.
        /// </summary>
        public void SetCachedValues(Dictionary<uint, object> values, bool fillTransfers = true)
        {
            modelLinks.SetCachedValues(values, fillTransfers);
        }
        public void SetCachedValues(nmProjInfo.nmTmpProjInfo curParamVals, bool fillTransfers = true)
        {
            modelLinks.SetCachedValues(curParamVals, fillTransfers);
        }
        public void SetCachedValue(uint id, object value, bool fillTransfers = true)
        {
            modelLinks.SetCachedValue(id, value, fillTransfers);
        }
        public void ClearCachedValues()
        {
            modelLinks.ClearCachedValues();
        }
        /// <summary>
        /// Also refreshes button states, because clearing the grid can leave it without a model.
        /// </summary>
        public void Clear(bool clearCachedValues = true)
        {
            this.modelLinks.Clear(clearCachedValues);
            UpdateButtonsEnabled();
        }
        public void ClearOutputValues()
        {
            this.modelLinks.ClearOutputValues();
        }
        public void ClearValues(bool clearCachedValues = false)
        {
            this.modelLinks.ClearValues(clearCachedValues);
        }
        public void EndEdit()
        {
            this.modelLinks.EndEdit();
        }
        /// <summary>
        /// All buttons end up disabled when no project is set. Calculate-all needs at least one
        /// model, calculate-linked needs at least one linked model for the selection,
        /// calculate-model needs the selection to have both input and output files, and open needs
        /// the model's CanOpen to return true.
        /// </summary>
        private void UpdateButtonsEnabled()
        {
            pbCalculateAll.Enabled = null != ProjInfo && 0 < ProjInfo.Models.Count;
            pbCalculateLinked.Enabled = null != ProjInfo && null != Model && 0 < ProjInfo.GetModelListWithTransferLinks(Model).Count;
            pbCalculateModel.Enabled = null != ProjInfo && null != Model && 0 < modelLinks.Model.InFiles.Count && 0 < modelLinks.Model.OutFiles.Count;
            pbOpenModel.Enabled = null != ProjInfo && null != Model && Model.CanOpen();
        }

        #region Events
        public event lornetroModelDataTableCtl.EventHandlerCurrentItemChanged CurrentItemChanged;

        /// <summary>
        /// Each Raise method forwards a grid event to this control's subscribers with this control
        /// as sender, and does nothing when no one is subscribed.
        /// </summary>
        private void RaiseCurrentElemChanged(int id)
        {
            if (CurrentItemChanged == null)
            {
                return;
            }

            CurrentItemChanged(this, id);
        }

        public event lornetroModelLinksCtl.EventHandlerFileLinkChoose LinkChoose;

        private void RaiseFileLinkChoose(uint idModelDst, uint idFileDst, uint idFileSrc)
        {
            if (LinkChoose == null)
            {
                return;
            }

            LinkChoose(this, idModelDst, idFileDst, idFileSrc);
        }

        public event lornetroModelLinksCtl.EventHandlerItemClick ItemClick;

        private void RaiseFileFileLinkClick(object item, lornetroModelLinksCtl.Grids grid)
        {
            if (ItemClick == null)
            {
                return;
            }

            ItemClick(this, item, grid);
        }

        public event lornetroModelLinksCtl.EventHandlerLinkCreated LinkCreated;

        /// <summary>
        /// With no subscriber, link creation is allowed (true).
        /// </summary>
        private bool RaiseFileFileLinkCreated(int idSrc, int idDst)
        {
            if (LinkCreated == null)
            {
                return true;
            }

            return LinkCreated(this, idSrc, idDst);
        }

        public event lornetroModelLinksCtl.EventHandlerLinkRemoved LinkRemoved;

        /// <summary>
        /// With no subscriber, link removal is allowed (true).
        /// </summary>
        private bool RaiseFileFileLinkRemoved(int idSrc, int idDst)
        {
            if (LinkRemoved == null)
            {
                return true;
            }

            return LinkRemoved(this, idSrc, idDst);
        }

        public event EventHandlerShowSafeFilesButtonPressed ShowSafeFilesButtonPressed;

        private void RaiseSafeFilesButtonPressed()
        {
            if (ShowSafeFilesButtonPressed == null)
            {
                return;
            }

            ShowSafeFilesButtonPressed(this);
        }

        public delegate bool EventHandlerBeforeProjParamCalc(object sender, CalculateModes calcMode);
        public event EventHandlerBeforeProjParamCalc BeforeProjParamCalc;

        private bool RaiseBeforeProjParamCalc(CalculateModes calcMode)
        {
            // With no subscriber the calculation proceeds; otherwise the handler's result decides.
            return null == BeforeProjParamCalc || BeforeProjParamCalc(this, calcMode);
        }

        public event EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;
        protected RunCoreResults RaiseProjParamCalcNeed(nmProjInfoCls projForParamCalc, out System.Collections.Generic.List<string> currentPointFilesTmpDirs)
        {
            currentPointFilesTmpDirs = null;
            // The subscriber performs the run and supplies the temporary folders of the calculated
            // point.
            if (ProjParamCalcNeed != null) return ProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
            return RunCoreResults.Unexpected;
        }

        public delegate void EventHandlerAfterProjParamCalc(
            object sender,
            bool success);
        public event EventHandlerAfterProjParamCalc AfterProjParamCalc;

        private void RaiseAfterProjParamCalc(bool success)
        {
            if (AfterProjParamCalc != null)
            {
                AfterProjParamCalc(this, success);
            }
        }

        public event lornetroModelDataTableCtl.EventHandlerValueEndEdit ValueEndEdit;

        private void RaiseValueEndEdit(lornetroModelDataTableCtl.ItemData item)
        {
            if (ValueEndEdit == null)
            {
                return;
            }

            ValueEndEdit(this, item);
        }

        public event lornetroModelDataTableCtl.EventHandlerModeChangeRequired ModeChangeRequired;
        private bool RaiseModeChangeRequired(lornetroModelDataTableCtl.Modes newMode)
        {
            // With no subscriber, a mode change is refused (false).
            if (null == ModeChangeRequired) return false;
            return ModeChangeRequired(this, newMode);
        }

        public event nmProjectChart.UpdateProject DoUpdateProject;
        /// <summary>
        /// Passed as a callback to Model.Open, so a model opened from here can ask for the project
        /// to be updated.
        /// </summary>
        private void RaiseDoUpdateProject(uint id, bool bFull, string project_path)
        {
            if (DoUpdateProject == null)
            {
                return;
            }

            DoUpdateProject(id, bFull, project_path);
        }

        #endregion

        #region Event Handlers
        private void modelLinks_CurrentItemChanged(object sender, int id)
        {
            RaiseCurrentElemChanged(id);
        }

        private void modelLinks_FileLinkChoose(object sender, uint idModelDst, uint idFileDst, uint idFileSrc)
        {
            RaiseFileLinkChoose(idModelDst, idFileDst, idFileSrc);
        }

        private void modelLinks_ItemClick(object sender, object item, lornetroModelLinksCtl.Grids grid)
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
        /// Each calculate button runs Calculate synchronously in its own mode and ignores the
        /// returned result.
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
            // Model is not null here only because UpdateButtonsEnabled enables this button just
            // when a model exists and CanOpen allows it.
            Model.Open(this, RaiseDoUpdateProject);
        }
        #endregion

        private void modelLinks_ValueEndEdit(object sender, lornetroModelDataTableCtl.ItemData item)
        {
            RaiseValueEndEdit(item);
        }

        private bool modelLinks_ModeChangeRequired(object sender, lornetroModelDataTableCtl.Modes newMode)
        {
            return RaiseModeChangeRequired(newMode);
        }

        // не закоментиливать! нужно для дизайнера!
        public delegate void EventHandlerShowSafeFilesButtonPressed(object sender);

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private Button pbCalculateAll;
        private Button pbCalculateLinked;
        private Button pbCalculateModel;
        private lornetroModelLinksCtl modelLinks;
        private ToolTip toolTip;
        private Panel pnlButtons;
        private Panel pnlHeader;
        private Label lblHeader;
        private Button pbOpenModel;

        /// <summary>
        /// Disposes the designer container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the child controls. modelLinks is added to Controls first, so the
        /// docked header and button panels claim their edges before it fills what remains. The
        /// grid's events are subscribed here to the handlers that raise them again.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pbOpenModel = new System.Windows.Forms.Button();
            this.pbCalculateAll = new System.Windows.Forms.Button();
            this.pbCalculateModel = new System.Windows.Forms.Button();
            this.pbCalculateLinked = new System.Windows.Forms.Button();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.modelLinks = new lornetroModelLinksCtl();
            this.pnlButtons.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pbOpenModel);
            this.pnlButtons.Controls.Add(this.pbCalculateAll);
            this.pnlButtons.Controls.Add(this.pbCalculateModel);
            this.pnlButtons.Controls.Add(this.pbCalculateLinked);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 241);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(858, 30);
            this.pnlButtons.TabIndex = 10;
            // 
            // pbOpenModel
            // 
            this.pbOpenModel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbOpenModel.Location = new System.Drawing.Point(556, 2);
            this.pbOpenModel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbOpenModel.Name = "pbOpenModel";
            this.pbOpenModel.Size = new System.Drawing.Size(100, 26);
            this.pbOpenModel.TabIndex = 10;
            this.pbOpenModel.Text = "Открыть";
            this.pbOpenModel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbOpenModel.UseVisualStyleBackColor = true;
            this.pbOpenModel.Click += new System.EventHandler(this.pbOpenModel_Click);
            // 
            // pbCalculateAll
            // 
            this.pbCalculateAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbCalculateAll.Image = global::nmProjSettings.Properties.Resources.run_all;
            this.pbCalculateAll.Location = new System.Drawing.Point(450, 2);
            this.pbCalculateAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbCalculateAll.Name = "pbCalculateAll";
            this.pbCalculateAll.Size = new System.Drawing.Size(100, 26);
            this.pbCalculateAll.TabIndex = 9;
            this.pbCalculateAll.Text = " Проект";
            this.pbCalculateAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbCalculateAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCalculateAll.UseVisualStyleBackColor = true;
            this.pbCalculateAll.Click += new System.EventHandler(this.pbCalculateAll_Click);
            // 
            // pbCalculateModel
            // 
            this.pbCalculateModel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbCalculateModel.Image = global::nmProjSettings.Properties.Resources.CalcSingleModel_16;
            this.pbCalculateModel.Location = new System.Drawing.Point(334, 2);
            this.pbCalculateModel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbCalculateModel.Name = "pbCalculateModel";
            this.pbCalculateModel.Size = new System.Drawing.Size(110, 26);
            this.pbCalculateModel.TabIndex = 7;
            this.pbCalculateModel.Text = " Модель";
            this.pbCalculateModel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCalculateModel.UseVisualStyleBackColor = true;
            this.pbCalculateModel.Click += new System.EventHandler(this.pbCalculateModel_Click);
            // 
            // pbCalculateLinked
            // 
            this.pbCalculateLinked.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pbCalculateLinked.Image = global::nmProjSettings.Properties.Resources.CalcBeforeModel_16;
            this.pbCalculateLinked.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbCalculateLinked.Location = new System.Drawing.Point(208, 2);
            this.pbCalculateLinked.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbCalculateLinked.Name = "pbCalculateLinked";
            this.pbCalculateLinked.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.pbCalculateLinked.Size = new System.Drawing.Size(121, 26);
            this.pbCalculateLinked.TabIndex = 8;
            this.pbCalculateLinked.Text = " До + модель";
            this.pbCalculateLinked.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbCalculateLinked.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCalculateLinked.UseVisualStyleBackColor = true;
            this.pbCalculateLinked.Click += new System.EventHandler(this.pbCalculateLinked_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(858, 20);
            this.pnlHeader.TabIndex = 11;
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(858, 20);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Заголовок для таблицы с текущими данными";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // modelLinks
            // 
            this.modelLinks.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinks.CurrentItemId = ((uint)(0u));
            this.modelLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinks.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.modelLinks.ImageList = null;
            this.modelLinks.LeftGridHeader = "Источник";
            this.modelLinks.LoadDefaultValues = true;
            this.modelLinks.Location = new System.Drawing.Point(0, 20);
            this.modelLinks.ModeButtonIsPressed = true;
            this.modelLinks.ModeButtonPressedImage = global::nmProjSettings.Properties.Resources.fix_on;
            this.modelLinks.ModeButtonPressedToolTip = "Автоматически переходить на модель, которая начала расчет.";
            this.modelLinks.ModeButtonReleasedImage = global::nmProjSettings.Properties.Resources.fix_off;
            this.modelLinks.ModeButtonReleasedToolTip = "Не переходить автоматически на модель, которая начала расчет.";
            this.modelLinks.ModeButtonVisible = false;
            this.modelLinks.Name = "modelLinks";
            this.modelLinks.ProjInfo = null;
            this.modelLinks.ReadOnlyProjSettings = false;
            this.modelLinks.ReadOnlyValues = false;
            this.modelLinks.RightGridHeader = "Получатель";
            this.modelLinks.ShowAllModels = false;
            this.modelLinks.Size = new System.Drawing.Size(858, 221);
            this.modelLinks.TabIndex = 6;
            this.modelLinks.LinkCreated += new lornetroModelLinksCtl.EventHandlerLinkCreated(this.modelLinks_LinkCreated);
            this.modelLinks.LinkRemoved += new lornetroModelLinksCtl.EventHandlerLinkRemoved(this.modelLinks_LinkRemoved);
            this.modelLinks.FileLinkChoose += new lornetroModelLinksCtl.EventHandlerFileLinkChoose(this.modelLinks_FileLinkChoose);
            this.modelLinks.ItemClick += new lornetroModelLinksCtl.EventHandlerItemClick(this.modelLinks_ItemClick);
            this.modelLinks.CurrentItemChanged += new lornetroModelDataTableCtl.EventHandlerCurrentItemChanged(this.modelLinks_CurrentItemChanged);
            this.modelLinks.ShowSafeFilesButtonPressed += new System.EventHandler(this.modelLinks_ShowSafeFilesButtonPressed);
            this.modelLinks.ValueEndEdit += new lornetroModelDataTableCtl.EventHandlerValueEndEdit(this.modelLinks_ValueEndEdit);
            this.modelLinks.ModeChangeRequired += new lornetroModelDataTableCtl.EventHandlerModeChangeRequired(this.modelLinks_ModeChangeRequired);
            // 
            // lornetroModelLinksWithBtnsCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.modelLinks);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.pnlButtons);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "lornetroModelLinksWithBtnsCtl";
            this.Size = new System.Drawing.Size(858, 271);
            this.pnlButtons.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
