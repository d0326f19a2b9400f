/*
 * Switches the status control between its automatic and manual optimization, parametric and
 * selective views. It also keeps the model-link editors and the model data table in step with
 * project changes, and starts and stops the status displays of a calculation. SetCurStudyType is
 * the entry point: it fixes the project mode, syncs cpuNodes, then runs one of the Show...UISafe
 * methods on the UI thread. Each of those sets UiType, resets the graph split and calls
 * nmPrcssStatusSetGUIType, which refreshes visibility, mode buttons and the data table. Selective
 * values pass between the control and the project through m_ProjInfo.StatusSelectiveValues: they
 * are saved when leaving selective mode and loaded on a full links rebuild. StartStatus and
 * StopStatus route to either the parallel displays (chartPm, timer_iteration) or the non-parallel
 * ones (calcStatusNm, chartNm), and StopStatus records the elapsed time on the current task or
 * study.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using nmProjInfo;
using nmThreadCore;

using System.Runtime.CompilerServices;
using nmSharedConst;
using nmChart;
using nmCore;
using nmGrid;
using nmShared;
using System.Linq;
using nmProjSettings;
using System.Drawing;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.Net.Sockets;
using nmGridProtocol;
using nmMUI;

using SolvaTra;
using nmStatus.Properties;


namespace nmStatus
{
    public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
    {
        /// <summary>
        /// Stores a cached value for parameter p under p.ID. A transfer parameter copies the value
        /// already cached for its source element (p.RefID). Any other parameter gets its own
        /// default value, or null.
        /// </summary>
        private void modelLinksSetParamDefaultValue(nmProjSettings.iosoModelLinksWithBtnsCtl modelLinks, nmProjInfo.nmFileParamInfo p)
        {
            if (nmProjInfo.nmFileParamType.Transfer == p.Type)
            {
                object cachedVal;
                // When the source is not cached, TryGetValue leaves cachedVal null. An array
                // source then gets the "[]" text. Any other source is logged as an assertion, and
                // null is stored.
                if (!modelLinks.CachedValues.TryGetValue(p.RefID, out cachedVal))
                {
                    var elem = m_ProjInfo.ElemFromID(p.RefID);
                    if (elem is nmArrayInfo)
                    {
                        cachedVal = "[]";
                    }
                    else
                    {
                        SharedLog.AddToLogAssert(String.Format("nmStatusCtl.modelLinksSetParamDefaultValue. В {0} в CachedValues для параметра {1} не найден элемент-источник-трансфера '{2}' с RefID = {3}. Будет установлен null.", modelLinks.Name, p.Name, elem, p.RefID));
                    }
                }
                modelLinks.SetCachedValue(p.ID, cachedVal);
            }
            else
            {
                modelLinks.SetCachedValue(p.ID, (p.defaultValue != null && (!(p.defaultValue is String) || !String.IsNullOrEmpty((String)p.defaultValue)) && (p.defaultValue is String || p.defaultValue is double)) ? ((p.Format.FormatType == nmFileParamFormatType.NotSpecified) ? p.defaultValue : Convert.ToDouble(p.defaultValue)) : null);
            }
        }
        /// <summary>
        /// Refreshes one links editor after a project change. A Partial comparison result, or the
        /// editor's first call, triggers a full rebuild of its cached values. Any other result
        /// applies only the deleted, created and retyped parameters listed in the comparison. When
        /// there is no project, no model, or the chosen model is a loop, the editor gets
        /// SetData(null).
        /// </summary>
        private void UpdateModelLinks(nmProjSettings.iosoModelLinksWithBtnsCtl modelLinks, nmProjInfoCls.ProjectComparisonResult pcResult)
        {
            nmModelInfo modelForParams = null;
            if (m_ProjInfo != null && m_ProjInfo.Models.Count > 0)
            {
                // The model selected in chartNm is used. If IdToModel returns null for that ID,
                // the first model is used instead.
                modelForParams = m_ProjInfo.IdToModel((uint)chartNm.SelectedID);
                if (modelForParams == null)
                {
                    modelForParams = m_ProjInfo.Models[0];
                }
                // Loop models get no parameter links, so modelForParams becomes null and the else
                // branch at the end clears the editor.
                if (modelForParams.isLoop)
                {
                    modelForParams = null;
                }
            }
            if (modelForParams != null)
            {
                if (nmProjInfoCls.ProjectComparisonResult.Differences.Partial != pcResult.Difference)
                {
                    if (modelLinks.ProjInfo == null) //Признак того, что tabDetail_LayoutUpdate вызван первый раз.
                    {
                        pcResult.Difference = nmProjInfoCls.ProjectComparisonResult.Differences.Partial;
                    }
                    else
                    {
                        // On later calls the caller's pcResult is replaced by comparing the
                        // editor's previous ProjInfo with nmProjInfoCls.ActiveProjectOld. The
                        // incremental branch below then works from that result.
                        pcResult = modelLinks.ProjInfo.HasProjectChanged(nmProjInfoCls.ActiveProjectOld);
                    }
                }
                // ProjInfo is assigned after the comparison above, which reads the old value, and
                // before SetData and the cache changes below.
                modelLinks.ProjInfo = m_ProjInfo;
                var forceUpdate = nmProjInfo.nmProjInfoCls.ProjectComparisonResult.Differences.Partial == pcResult.Difference;
                modelLinks.SetData(modelForParams, forceUpdate);
                if (forceUpdate)
                {
                    // A full rebuild discards every cached entry first. Predefined values and, for
                    // the selective editor, the saved selective values are then applied on a clean
                    // cache.
                    modelLinks.CachedValues.Clear();
                    if (modelLinks.SetDefaultValues)
                    {
                        modelLinks.SetCachedValues(m_ProjInfo.GetPredefinedValues(true), true); //Не обновляем тут, на обновление есть ниже
                    }
                    if (modelLinks == modelLinksSelective)
                    {
                        LoadStatusSelectiveValues(); // Обновляет тут
                    }
                }
                else
                {
                    // Cached values are keyed by parameter ID. Deleted IDs are removed and created
                    // parameters get their defaults.
                    foreach (var pairPC in pcResult.ModelParams.Deleted)
                    {
                        modelLinks.CachedValues.Remove(pairPC.Key);
                    }
                    foreach (var pairPC in pcResult.ModelParams.Created)
                    {
                        modelLinksSetParamDefaultValue(modelLinks, pairPC.Value.New);
                    }
                    foreach (var pairPC in pcResult.ModelParams.Changed)
                    {
                        var pair = pairPC.Value;
                        // Among changed parameters, only a type change resets the cached value;
                        // other changes keep it. The two asserts log when an output parameter is
                        // involved or when neither side is a transfer.
                        if (pair.New.Type != pair.Old.Type)
                        {
                            nmProjInfoCls.AddToLogAssertIf("UpdateModelLinks. Изменился тип параметра - и он выходной? Это недопустимо.", nmProjInfo.nmFileParamType.Output == pair.Old.Type || nmProjInfo.nmFileParamType.Output == pair.New.Type);
                            nmProjInfoCls.AddToLogAssertIf("UpdateModelLinks. Изменился тип параметра - и он не трансфер? Это недопустимо.", nmProjInfo.nmFileParamType.Transfer != pair.Old.Type && nmProjInfo.nmFileParamType.Transfer != pair.New.Type);
                            modelLinksSetParamDefaultValue(modelLinks, pair.New);
                        }
                    }
                }
                // After any successful links update, the links source is reset to
                // NoSynchronizeSource with -1.
                SetModelLinksSource(nmSharedConst.ModelLinksSources.NoSynchronizeSource, -1);
            }
            else
            {
                modelLinks.SetData(null);
            }
        }

        private void UpdateAgentLocatorSplitters()
        {
            if (m_ProjInfo == null)
            {
                return;
            }
            bool _shortViewStateNew = _shortView;
        }

        /// <summary>
        /// Calls the two-argument overload with false.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfo.nmProjInfoCls nmpiProj) => ProjInfoUpdate(ref nmpiProj, false);

        void nmPrcssStatusSetGUIType()
        {
            // Re-entry guard. A nested call made while this method runs returns at once, and the
            // finally clears the flag even if a step throws.
            if (_nmPrcssStatusSetGUIType_IsRunnung)
            {
                return;
            }
            _nmPrcssStatusSetGUIType_IsRunnung = true;
            try
            {
                // UiType is read once and pushed to mainStatus first, because the isXxxGUI flags
                // used below are read from mainStatus.
                var uiType = UiType;
                mainStatus.SetGUIType(uiType);
                cpuNodes.SetGUIType(uiType);

                ReinitJumpButtons(false); //Следует выполнять перед зеленым выключателем. :)

                // The mode buttons are synced only outside manual mode, and each is pressed only
                // if it is not pressed already. Optimization mode also sets the button text, and
                // parametric mode enables the selective calc control.
                if (!isManualGUI)
                {
                    if (isOptimGUI)
                    {
                        if (!nvgBtnModeOptim.Pressed)
                        {
                            nvgBtnModeOptim.Pressed = true;
                            nvgBtnModeOptim.Text = nmMUISupport.nmStatusCtlAutomatic;
                        }
                    }
                    else if (isParamGUI)
                    {
                        if (!nvgBtnModeParam.Pressed)
                        {
                            nvgBtnModeParam.Pressed = true;
                        }
                        pbSelectiveCalcControl.Enabled = true;
                    }
                    else if (isSelectiveGUI)
                    {
                        if (!nvgBtnModeSelective.Pressed)
                        {
                            nvgBtnModeSelective.Pressed = true;
                        }
                    }
                }

                modelLinksOptim.Visible = isOptimGUI;
                modelLinksParam.Visible = isParamGUI;
                modelLinksSelective.Visible = isSelectiveGUI;
                // Table values are editable only in selective mode.
                modelDataTable.ReadOnlyValues = !isSelectiveGUI;

                pnlModelDataTableDisplayedParams.Visible = isOptimGUI;
                // These three refreshes read the visibility flags set just above, so they must
                // follow them.
                UpdateModelDataTableDisplayedParams();
                UpdateModelDataTableCachedVals();
                UpdateModelDataTableConditions();

                // The mode button bar is hidden only in OptimManual.
                pnlNvgBtnsMode.Visible = (StatusShowUiType.OptimManual != uiType);

                pnlCalcControlSingleCall.Visible = isSelectiveGUI;
                // Selective mode remembers the current top panel height and shrinks the panel to
                // the mode bar bottom plus 5. Other modes restore the remembered height, raised to
                // at least _pnlTopHeightBase. For example, a stored 40 with a base of 60 restores
                // 60.
                if (isSelectiveGUI)
                {
                    _pnlTopHeight = pnlTop.Height;
                    pnlTop.Height = pnlTopModeBar.Bottom + 5;
                }
                else
                {
                    if (_pnlTopHeight < _pnlTopHeightBase)
                    {
                        _pnlTopHeight = _pnlTopHeightBase;
                    }
                    if (_pnlTopHeight > 0 && pnlTop.Height != _pnlTopHeight)
                    {
                        pnlTop.Height = _pnlTopHeight;
                    }
                }

                // m_ProjInfo must be non-null here. NatureModeling or selective mode refreshes the
                // NM view only in parallel mode. ParameterSearch refreshes the PM view only
                // outside parallel mode.
                if ((nmProjectMode.NatureModeling == m_ProjInfo.Mode) || isSelectiveGUI)
                {
                    if (IsParallelMode())
                    {
                        ProjInfoUpdateGuiNM();
                    }
                }
                if ((nmProjectMode.ParameterSearch == m_ProjInfo.Mode) && !IsParallelMode())
                {
                    ProjInfoUpdateGuiPM();
                }

                UpdateModelStages(true);
                GraphsUpdate(true);
                // Unless the flag suppresses it, the approximation compare protocol is rebuilt
                // when its dialog is visible and cleared otherwise.
                if (!IgnoreApproximationCompareUpdateProtocol)
                {
                    if (_dlgApproximationCompare.Visible)
                    {
                        dlgApproximationCompareUpdateProtocol();
                    }
                    else
                    {
                        _dlgApproximationCompare.ClearProtocol();
                    }
                }
            }
            finally
            {
                _nmPrcssStatusSetGUIType_IsRunnung = false;
            }
        }

        public Boolean IsSelectiveCalcRunning => _isSelectiveCalcRunning;

        /// <summary>
        /// Copies the selective table's values into the project. This is skipped while a project
        /// change is being raised, after ProjInfoUpdate has been called, without a project, or
        /// outside selective mode.
        /// </summary>
        void SaveStatusSelectiveValuesIfNeed()
        {
            if (_projInfoChanged_Raising || _projInfoUpdate_called)
            {
                return;
            }
            if (m_ProjInfo == null)
            {
                return;
            }
            if (isSelectiveGUI)
            {
                // Pending edits in both the table and the selective editor are committed first, so
                // CachedValues holds the edited values.
                modelDataTable.EndEdit();
                modelLinksSelective.EndEdit();
                m_ProjInfo.StatusSelectiveValues = modelDataTable.CachedValues;
            }
        }

        /// <summary>
        /// Applies the selective values saved in the project to modelLinksSelective. m_ProjInfo
        /// must be non-null. A saved key set that differs from the editor's current keys (a
        /// different count or a missing key) only logs a warning and does not stop the copy.
        /// </summary>
        private void LoadStatusSelectiveValues()
        {
            if (m_ProjInfo.StatusSelectiveValues != null && !(m_ProjInfo.StatusSelectiveValues.Count == 0))
            {
                var equal = m_ProjInfo.StatusSelectiveValues.Count == modelLinksSelective.CachedValues.Count;
                if (equal)
                {
                    foreach (var pair in m_ProjInfo.StatusSelectiveValues)
                    {
                        // The assignment inside the condition leaves equal false after the break,
                        // so the warning below is logged.
                        if (!(equal = modelLinksSelective.CachedValues.ContainsKey(pair.Key)))
                        {
                            break;
                        }
                    }
                }
                if (!equal)
                {
                    nmProjInfoCls.AddToLog("WARNING! nmStatusCtl.LoadStatusSelectiveValues. Состав кешированных значений параметров, сохраненный в проекте, не совпадает с аналогичным после инициализации. Новые будут скопированы поверх старых, остальные не изменяются.", false, null);
                }
            }
            // Only while the selective study has no protocol entries, null saved values of array
            // elements are replaced by the array's DefaultVal.
            if (m_ProjInfo.GetParametricStudy_Selective(true).ParamStudioProtocol.Count == 0 && m_ProjInfo.StatusSelectiveValues != null)
            {
                // The keys are copied to an array first, so the loop can assign into the same
                // collection while indexing it.
                var keys = m_ProjInfo.StatusSelectiveValues.Keys.ToArray();
                for (var i = 0; i < m_ProjInfo.StatusSelectiveValues.Count; i++)
                {
                    var id = keys[i];
                    var value = m_ProjInfo.StatusSelectiveValues[id];
                    if (value == null)
                    {
                        var elem = m_ProjInfo.ElemFromID(id);
                        if (elem is nmArrayInfo)
                        {
                            m_ProjInfo.StatusSelectiveValues[id] = ((nmArrayInfo)elem).DefaultVal;
                        }
                    }
                }
            }
            modelLinksSelective.SetCachedValues(m_ProjInfo.StatusSelectiveValues, true);
        }

        /// <summary>
        /// Replaces the table's cached values with those of the current links editor. The table's
        /// ProjInfo is realigned first if it differs. Any exception is logged and not rethrown, and
        /// the finally still restores the current row when restorePosition is set.
        /// </summary>
        void UpdateModelDataTableCachedVals(bool restorePosition)
        {
            uint currentItemId = modelDataTable.CurrentItemId;
            try
            {
                if (modelDataTable.ProjInfo != CurrentModelLinks.ProjInfo)
                {
                    modelDataTable.ProjInfo = CurrentModelLinks.ProjInfo;
                }
                modelDataTable.ClearCachedValues();
                modelDataTable.SetCachedValues(CurrentModelLinks.CachedValues, true);
                // When synthetic parameters exist, the table is rebuilt with its current mode,
                // inputs and outputs plus the synthetics. The selective values are then saved and
                // the selective graph redraw mode is reset.
                var syntethics = ModelDataTableInitSyntethics();
                if (syntethics != null)
                {
                    modelDataTable.SetData(modelDataTable.Mode, modelDataTable.Inputs, modelDataTable.Outputs, syntethics, null);
                    SaveStatusSelectiveValuesIfNeed();
                    ResetSelectiveCalcGraphRedrawMode();
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmStatusCtl.UpdateModelDataTableCachedVals", ex, true);
            }
            finally
            {
                if (restorePosition)
                {
                    modelDataTable.CurrentItemId = currentItemId;
                }
            }
        }

        void UpdateModelDataTableCachedVals()
        {
            UpdateModelDataTableCachedVals(true);
        }

        /// <summary>
        /// Points the current links editor at the model stored under idModel, then refreshes the
        /// table and restores its position.
        /// </summary>
        void UpdateModelDataTableCachedVals(uint idModel)
        {
            (CurrentModelLinks).SetData(m_ProjInfo.Models[idModel]);
            UpdateModelDataTableCachedVals();
        }

        void UpdateModelDataTableConditions()
        {
            // Conditions are shown only in optimization mode, and the condition list is rebuilt
            // each time.
            modelDataTable.ShowConditions = isOptimGUI;
            modelDataTable.SetConditions(ModelDataTableInitConditions());
        }

        #region Контроль UiType

        /// <summary>
        /// These flags come from mainStatus, which nmPrcssStatusSetGUIType feeds with UiType. Right
        /// after UiType is set they still reflect the previous mode until that method runs.
        /// </summary>
        public bool isManualGUI => mainStatus.isManualGUI;
        public bool isParamGUI => mainStatus.isParamGUI;
        public bool isTaskGUI => mainStatus.isTaskGUI;
        public bool isOptimGUI => mainStatus.isOptimGUI;
        public bool isSelectiveGUI => mainStatus.isSelectiveGUI;

        public StatusShowUiType UiType
        {
            get
            {
                return m_enmStatusShowUiType;
            }
            // Besides storing the mode, the setter picks the approximation client's command-line
            // argument: Parametric uses "-" plus the param argument, and every other mode uses "-"
            // plus the task argument.
            protected set
            {
                m_enmStatusShowUiType = value;
                iosoApproximationModelClient.CurrentCommandLineArguments = StatusShowUiType.Parametric == m_enmStatusShowUiType ? "-" + iosoApproximationModelClient.CommandLineArgument_iosoprojparam : "-" + iosoApproximationModelClient.CommandLineArgument_iosoprojtask;
            }
        }

        #endregion

        #region Состояние интерфейса

        /// <summary>
        /// Visible means Panel2 of splcModelLinks is not collapsed. Showing it fixes Panel2's size,
        /// and hiding it lets both panels resize.
        /// </summary>
        bool ModelLinksVisible
        {
            get
            {
                return !splcModelLinks.Panel2Collapsed;
            }
            set
            {
                splcModelLinks.FixedPanel = (value ? FixedPanel.Panel2 : FixedPanel.None);
                splcModelLinks.Panel2Collapsed = !value;
                if (value)
                {
                    // The IndexOf checks make repeated sets harmless. Showing inserts the current
                    // point params page at index 0 and selects it only if it is absent, and hiding
                    // removes it only if it is present.
                    if (tabDetail.TabPages.IndexOf(pageCurPointParams) < 0)
                    {
                        tabDetail.TabPages.Insert(0, pageCurPointParams);
                        tabDetail.SelectedTab = pageCurPointParams;
                    }
                }
                else
                {
                    if (tabDetail.TabPages.IndexOf(pageCurPointParams) >= 0)
                    {
                        tabDetail.TabPages.Remove(pageCurPointParams);
                    }
                }
            }
        }

        void ResetLinkSelectiveGraphImageSrcText()
        {
            var file = graphTop.m_GraphSettings.GraphPicture.PictureFile;
            // A null, empty or whitespace picture path shows the localized empty text instead.
            linkSelectiveGraphImageSrc.Text = String.IsNullOrWhiteSpace(file) ? nmMUISupport.nmStatusCtl_linkSelectiveGraphImageSrc_Empty_Text : graphTop.m_GraphSettings.GraphPicture.PictureFile;
        }

        /// <summary>
        /// Collapses Panel2 of splcGraphs exactly in Selective mode. The parametric study
        /// bookkeeping runs only when the collapse state actually changes, and m_ProjInfo must be
        /// non-null then.
        /// </summary>
        void ResetGraphModeUI(bool graphsUpdate = false)
        {
            var convertSelectiveModeToGraphMode = StatusShowUiType.Selective == UiType;
            if (splcGraphs.Panel2Collapsed != convertSelectiveModeToGraphMode)
            {
                splcGraphs.Panel2Collapsed = convertSelectiveModeToGraphMode;
                if (convertSelectiveModeToGraphMode)
                {
                    // Entering selective mode saves the current parametric study ID, storing
                    // idInvalidParamStudy in place of 0xFFFFFFFDu.
                    m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode = m_ProjInfo.idCurrentParamTask == 0xFFFFFFFDu ? nmProjInfoCls.idInvalidParamStudy : m_ProjInfo.idCurrentParamTask;
                }
                else
                {
                    // Leaving selective mode restores the saved study. A saved ID with no existing
                    // study becomes idInvalidParamStudy, and 0xFFFFFFFDu also becomes
                    // idInvalidParamStudy.
                    if (null == m_ProjInfo.GetParametricStudy(m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode, false))
                    {
                        m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode = nmProjInfoCls.idInvalidParamStudy;//uint.MaxValue;
                    }
                    m_ProjInfo.SetCurrentParametricStudy(m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode == 0xFFFFFFFDu ? nmProjInfoCls.idInvalidParamStudy : m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode);
                    // 0 is the value SetCurStudyType tests to decide that nothing is left to
                    // restore.
                    m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode = 0;
                }
            }
            linkSelectiveGraphImageSrc.Visible = convertSelectiveModeToGraphMode;
            if (graphsUpdate)
            {
                GraphsUpdate(true);
            }
        }

        /// <summary>
        /// Each Show...UISafe method returns without changes when its mode is already active, when
        /// there is no project, or for a snapshot project. Redraw is suspended for the switch and
        /// restored in the finally.
        /// </summary>
        void ShowOptimManualUISafe()
        {
            if (StatusShowUiType.OptimManual == UiType)
            {
                return;
            }
            if (m_ProjInfo == null)
            {
                return;
            }
            if (m_ProjInfo.IsSnapshotProject)
            {
                return;
            }

            SetRedraw(false);
            try
            {
                // UiType is set before ResetGraphModeUI and nmPrcssStatusSetGUIType because both
                // read it.
                UiType = StatusShowUiType.OptimManual;
                ResetGraphModeUI();

                modelsProcessesStatus.Visible = false;
                chartPm.Visible = false;
                ModelLinksVisible = false;
                chartNm.Visible = false;
                calcStatusNm.Visible = false;

                mainStatus.Visible = true;
                nmPrcssStatusSetGUIType();

                // The manual calculator is brought to the front and its splitters are initialized
                // only after it has been made visible.
                calcStatusManual.Visible = true;
                calcStatusManual.BringToFront();
                calcStatusManual.InitSplitters();
            }
            finally
            {
                SetRedraw(true);
            }
        }

        void ShowSelectiveUISafe()
        {
            if (StatusShowUiType.Selective == UiType)
            {
                return;
            }
            if (m_ProjInfo == null)
            {
                return;
            }
            if (m_ProjInfo.IsSnapshotProject)
            {
                return;
            }

            SetRedraw(false);
            try
            {
                // Entering selective mode does not save selective values. Only the parametric and
                // automatic optimization switches save them.
                UiType = StatusShowUiType.Selective;
                ResetGraphModeUI();

                modelDataTable.ShowCurrentTaskParamInfo = false;

                modelsProcessesStatus.Visible = false;
                chartPm.Visible = false;

                calcStatusNm.Visible = true;

                mainStatus.Visible = true;
                nmPrcssStatusSetGUIType();

                calcStatusManual.Visible = false;
            }
            finally
            {
                SetRedraw(true);
            }
        }

        void ShowParametricUISafe()
        {
            if (StatusShowUiType.Parametric == UiType)
            {
                return;
            }
            if (m_ProjInfo == null)
            {
                return;
            }
            if (m_ProjInfo.IsSnapshotProject)
            {
                return;
            }

            SetRedraw(false);
            try
            {
                // The save runs before UiType changes, while mainStatus still reports the old
                // mode, so values are kept only when leaving selective mode.
                SaveStatusSelectiveValuesIfNeed();

                UiType = StatusShowUiType.Parametric;
                ResetGraphModeUI();

                modelDataTable.ShowCurrentTaskParamInfo = false;

                // Parallel mode shows the process status and PM chart, and non-parallel mode shows
                // the NM calc status instead.
                modelsProcessesStatus.Visible = IsParallelMode();
                chartPm.Visible = IsParallelMode();

                calcStatusNm.Visible = !IsParallelMode();

                mainStatus.Visible = true;
                nmPrcssStatusSetGUIType();

                calcStatusManual.Visible = false;

                //Обновляем параметры cpu узлов по умолчанию
                if (IsParallelMode())
                {
                    modelsProcessesStatus.ProjInfoUpdate(m_ProjInfo, m_ProjInfo.idCurrentParamTask);
                }
            }
            finally
            {
                SetRedraw(true);
            }
        }

        void ShowOptimAutoUISafe()
        {
            if (StatusShowUiType.OptimAuto == UiType)
            {
                return;
            }
            if (m_ProjInfo == null)
            {
                return;
            }
            if (m_ProjInfo.IsSnapshotProject)
            {
                return;
            }

            SetRedraw(false);
            try
            {
                // The save happens before the mode changes, as in the parametric switch.
                SaveStatusSelectiveValuesIfNeed();

                UiType = StatusShowUiType.OptimAuto;
                ResetGraphModeUI();

                // Only automatic optimization shows the current task's parameter info in the
                // table.
                modelDataTable.ShowCurrentTaskParamInfo = true;

                calcStatusManual.Visible = false;
                mainStatus.Visible = true;
                nmPrcssStatusSetGUIType();

                modelsProcessesStatus.Visible = IsParallelMode();
                chartPm.Visible = IsParallelMode();

                calcStatusNm.Visible = !IsParallelMode();

                if (IsParallelMode())
                {
                    modelsProcessesStatus.BringToFront();

                    ModelLinksVisible = false;
                    chartNm.Visible = false;
                    // Passes the selected task's ID, or 0 when no task is selected.
                    modelsProcessesStatus.ProjInfoUpdate(m_ProjInfo, m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists ? 0 : m_ProjInfo.Tasks.SelectedTask.ID);
                }
                else
                {
                    // Outside parallel mode the links panel and NM chart are shown in front of the
                    // process status.
                    modelsProcessesStatus.SendToBack();
                    ModelLinksVisible = true;
                    chartNm.Visible = true;
                    chartNm.BringToFront();
                }
            }
            finally
            {
                SetRedraw(true);
            }
        }

        #endregion Состояние интерфейса

        private void UpdateModelDataTableDisplayedParams()
        {
            modelDataTable.ShowConditionedItemsOnly = isOptimGUI && !rbModelDataTableDisplayAllParams.Checked;
        }

        /// <summary>
        /// Регулирует применение оптимизации или оптимизация\параметрические просчеты.
        /// </summary>
        public void SetCurStudyType(nmProjInfo.StatusShowUiType nmstNewType, bool force = false)
        {
            // The same type returns unless force is set. With force, the field is set to None
            // directly, bypassing the UiType setter, so the Show...UISafe guard no longer matches
            // and the view is rebuilt.
            if (nmstNewType == UiType)
            {
                if (!force)
                {
                    return;
                }
                m_enmStatusShowUiType = StatusShowUiType.None;
            }

            if (StatusShowUiType.Selective != nmstNewType && StatusShowUiType.Selective == m_enmStatusShowUiType) //Выходим из выбранного вычисления.
            {
                // A saved study ID of 0 means nothing is left to restore. A restored ID is cleared
                // to 0 after use.
                if (m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode != 0)
                {
                    m_ProjInfo.SetCurrentParametricStudy(m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode);
                    m_ProjInfo.ParametricStudyIdBeforeSwitchingToSelectiveMode = 0;
                }
            }

            if (StatusShowUiType.OptimAuto == nmstNewType || StatusShowUiType.OptimManual == nmstNewType) //Тут не надо присваивать m_ProjInfo.SelTask т.к. это может привести к неприятному эффекту (как-то со сбросом счета).
            {
                if (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
                {
                    // Optimization modes take the project mode from the selected task, if any.
                    m_ProjInfo.Mode = m_ProjInfo.Tasks.SelectedTask.CurrentProjMode;
                }
            }
            else if (StatusShowUiType.Parametric == nmstNewType)
            {
                if (m_ProjInfo != null)
                {
                    // Parametric mode takes the project mode from the current parametric study's
                    // task.
                    m_ProjInfo.Mode = m_ProjInfo.GetCurrentParametricStudy().Task.CurrentProjMode;
                }
            }
            else if (StatusShowUiType.Selective == nmstNewType)
            {
                if (m_ProjInfo != null)
                {
                    m_ProjInfo.Mode = nmProjectMode.NatureModeling;
                }
            }

            // cpuNodes is updated only when its mode differs. Its project-mode events are frozen
            // during the assignment and the previous freeze state is restored afterwards, so an
            // outer freeze survives. A failure is logged and not rethrown.
            if (m_ProjInfo != null && cpuNodes.ProjectMode != m_ProjInfo.Mode)
            {
                bool freezeProjectModeEvents;
                {
                    freezeProjectModeEvents = cpuNodes.FreeseProjectModeEvents;
                    cpuNodes.FreeseProjectModeEvents = true;
                }
                try
                {
                    cpuNodes.ProjectMode = m_ProjInfo.Mode;
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmSatausCtl.SetCurStudyType set cpuNodes.ProjectMode", ex, true);
                }
                finally
                {
                    {
                        cpuNodes.FreeseProjectModeEvents = freezeProjectModeEvents;
                    }
                }
            }

            // Each view builder runs on the UI thread. Invoke waits for it to finish, so the steps
            // below see the new UiType. None and other values switch no view.
            switch (nmstNewType)
            {
                case StatusShowUiType.Parametric:
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(ShowParametricUISafe));
                    }
                    else
                    {
                        ShowParametricUISafe();
                    }
                    break;
                case StatusShowUiType.OptimManual:
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(ShowOptimManualUISafe));
                    }
                    else
                    {
                        ShowOptimManualUISafe();
                    }
                    break;
                case StatusShowUiType.OptimAuto:
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(ShowOptimAutoUISafe));
                    }
                    else
                    {
                        ShowOptimAutoUISafe();
                    }
                    break;
                case StatusShowUiType.Selective:
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(ShowSelectiveUISafe));
                    }
                    else
                    {
                        ShowSelectiveUISafe();
                    }
                    break;
            }
            // NM model sync runs for every mode except OptimManual and None, and only outside
            // parallel mode.
            if (nmstNewType != StatusShowUiType.OptimManual && nmstNewType != StatusShowUiType.None && !IsParallelMode()) {
                SynchronizeCurrentModelsNM(); //Уточняем (актуализируем) модели с которыми работаем - пересчитываем текущие синглтоны.
            }
            // The redraw mode reset and the view-changed event run on every call that gets past
            // the early return, even if the Show method made no changes.
            ResetSelectiveCalcGraphRedrawMode();
            FireProjViewChanged();
        }
        #region Методы, связанные с калькулятором в режиме Manual.

        //Методы, связанные с калькулятором в режиме Manual.
        public void RecommendedPointsUpdate(nmProtocolPoint[] points)
        {
        // Off the UI thread, the points are passed to the manual calculator through its own Invoke
        // with a typed delegate.
        if (this.InvokeRequired)
        {
        calcStatusManual.Invoke(new SolvaTra.RecommendedPointsUpdateDelegate(this.calcStatusManual.RecommendedPointsUpdate), new object[] { points });
        }
        else
        {
        calcStatusManual.RecommendedPointsUpdate(points);
        }
        }

        void calcStatusManual_CurrentPointsComplete(object sender, nmProtocolPoint[] points)
        {
        // Forwards the manual calculator's completed points to this control's subscribers.
        FireCurrentPointComplete(points);
        }
        #endregion Методы, связанные с калькулятором в режиме Manual.

        #region Start/Stop

        public void StartStatus()
        {
        // The start runs synchronously on the UI thread whether or not the caller is on it.
        if (this.InvokeRequired)
        {
        this.Invoke(new MethodInvoker(() => StartStatusInternal()));
        }
        else
        {
        StartStatusInternal();
        }
        }

        void StartStatusInternal()
        {
        // While the static calculate flag of the links editor is set, starting is refused.
        if (iosoModelLinksWithBtnsCtl.CalculateIsRunning)
        {
        /// Вычисления запущены.
        return;
        }

        // Pre-start work runs before the state switches to Running and the terminate button is
        // enabled.
        DoBeforeStartCalculate();

        isRunning = nmStatusRunningState.Running;
        EnableTermBut();

        // Parallel mode starts the chart refresh timer with 100 and the iteration timer.
        // Non-parallel mode starts calcStatusNm on its thread, clears the current model list and
        // starts the NM chart.
        if (IsParallelMode())
        {
        chartPm.StartTimerRefreshing(100);
        timer_iteration.Start();
        }
        else
        {
        calcStatusNm.Invoke(new MethodInvoker(() => calcStatusNm.Start(false)));
        if (currentModels != null)
        {
          currentModels.Clear();
        }
        StartChartNM();
        }
        // Manual mode also starts the manual calculator, and the message log engine starts in
        // every mode.
        if (IsManual)
        {
        calcStatusManual.Invoke(new MethodInvoker(calcStatusManual.StartStatus));
        }
        StartMsgLogEngine();
        }

        public void SetStartIcon()
        {
            // Always goes through Invoke. Selective mode sets the calc icon on the selective
            // control and enables it, and other modes let mainStatus set its own start icon.
            if (isSelectiveGUI)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    pbSelectiveCalcControl.Image = Properties.Resources.CalcProject_48;
                    pbSelectiveCalcControl.Enabled = true;
                });
            }
            else
            {
                this.Invoke(new MethodInvoker(mainStatus.SetStartIcon));
            }
        }


        public void StopStatus() => StopStatus(false);
        /// <summary>
        /// The overload without arguments treats the stop as a pause, not a finish.
        /// </summary>
        public void StopStatus(bool calculationFinished)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => StopStatusInternal(calculationFinished)));
            }
            else
            {
                StopStatusInternal(calculationFinished);
            }
        }

        void StopStatusInternal(bool calculationFinished)
        {
            // Stopping is refused while the links editor calculation flag is set, as with
            // starting.
            if (iosoModelLinksWithBtnsCtl.CalculateIsRunning)
            {
                /// Вычисления запущены.
                return;
            }

            SharedLog.AddToLog("nmStatusCtk.StopStatus(" + calculationFinished.ToString() + ")");
            // A finished calculation becomes NotRunning and an interrupted one becomes Paused, and
            // both values are logged.
            isRunning = calculationFinished ? nmStatusRunningState.NotRunning : nmStatusRunningState.Paused;
            SharedLog.AddToLog("isRunning = " + (isRunning==nmStatusRunningState.NotRunning ? "nmStatusRunningState.NotRunning" : "nmStatusRunningState.Paused"));

            if (IsParallelMode())
            {
                // The iteration timer stops on every parallel stop. The node reset below happens
                // only when the calculation finished.
                timer_iteration.Stop();
            }

            mainStatus.Invoke(new MethodInvoker(mainStatus.StopStatus));

            DisableTermBut();

            if (IsParallelMode())
            {
                if (calculationFinished)
                {
                    DoSetCoreStatus(null, nmMUI.nmMUISupport.IOSO_CalcStationStatus_Completed);

                    TimeSpan dt = new TimeSpan();
                    // A default TimeSpan is zero, so every reset node shows "00:00:00".
                    string sDuration = dt.ToString();

                    for (int i = 0; i < chartPm.Nodes.Count; i++)
                    {
                        CalcNodeModelBase node = chartPm.Nodes.Item(i);

                        // Nodes still marked running keep their state. All others are shown as
                        // waiting, with empty status text, and pushed to the process status view.
                        if (node.Status != nmModelModeStatus.mcmRunning)
                        {
                            node.Status = nmModelModeStatus.mcmWaiting;
                            node.BackGround = iosoColor.clrChartColorWaitingForModel;
                            node.Text = sDuration;
                            node.StatusText = "";

                            modelsProcessesStatus.UpdateStatus(node.ModelID, node.ConnectionSettingsUID, node.CoreID, node.Status, null);
                        }
                    }

                    modelsProcessesStatus.StopStatus();
                    chartPm.StopTimerRefreshing();
                }
            }
            else
            {
                // Non-parallel stop: the NM chart and calcStatusNm stop first, then any model
                // still reported as running is set back to waiting.
                StopChartNM(calculationFinished);

                calcStatusNm.Invoke(new MethodInvoker(() => calcStatusNm.Stop(calculationFinished)));

                foreach (nmModelInfo model in m_ProjInfo.Models)
                {
                    nmModelModeStatus status;
                    // The status is read through Invoke on calcStatusNm's thread, with the model
                    // ID passed as long to match the delegate's arguments.
                    status = (nmModelModeStatus)calcStatusNm.Invoke(new GetModelStatusDelegate(calcStatusNm.GetModelStatus), new object[] { (long)model.ID });
                    if (status == nmModelModeStatus.mcmRunning)
                    {
                        calcStatusNm.Invoke(new UpdateModelStatusDelegate(calcStatusNm.UpdateModelStatus), new object[] { (long)model.ID, nmModelModeStatus.mcmWaiting, null });
                    }
                }
            }

            if (IsManual)
            {
                calcStatusManual.Invoke(new MethodInvoker(calcStatusManual.StopStatus));
            }

            // Вычисления расхода времени.
            if (StatusShowUiType.Parametric == UiType)
            {
                // The elapsed time from mainStatus is stored on the current parametric study, on
                // the selective study, or otherwise on the selected task if one exists.
                m_ProjInfo.GetCurrentParametricStudy().LastCalcTime = mainStatus.GetCalcTime();
            }
            else if (StatusShowUiType.Selective == UiType)
            {
                m_ProjInfo.GetParametricStudy_Selective(true).LastCalcTime = mainStatus.GetCalcTime();
            }
            else
            {
                if (m_ProjInfo.Tasks.SelectedExists)
                {
                    m_ProjInfo.Tasks.SelectedTask.LastCalcTime = mainStatus.GetCalcTime();
                }
            }

            // Only a finished run stops the message log engine, and a paused run keeps it going.
            if (calculationFinished)
            {
                StopMsgLogEngine();
            }
        }
        #endregion Start/Stop

    }
}
