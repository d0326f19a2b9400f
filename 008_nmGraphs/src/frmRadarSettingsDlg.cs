/*
 * Shows a dialog grid in which the user picks which chart parameters are used, edits a requirement
 * for each and sees how far the selected value deviates from it. The caller sets ProjInfo, ForTask
 * and TaskInfo first, then RadarParams and SelectedParams. The last two setters rebuild the grid
 * through FillUI, which reads the project, the task and the flag. Each grid row stores the index
 * of its parameter in _MarkParams as its Tag. That index also selects the matching task-parameter
 * entry and selected value. Edits stay in the grid until the RadarParams getter copies the used
 * tick, requirement and inverse flag back into _MarkParams.
 */
namespace nmGraphs {
    using nmProjInfo;
    using nmShared;
    using nmSharedConst;
    using nmWinControls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Диалог для установки требований на параметры диаграммы
    /// </summary>
    public class frmRadarSettingsDlg : nmForm {
        /// <summary>
        /// Список параметров для построения диаграммы
        /// </summary>
        List<RadarParam> _MarkParams;
        //  Список параметров, по минимуму которых станет нужно высматривать условие Отклонение >.
        List<string> _min_params = new List<string>();
        //  Список параметров, по максимуму которых станет нужно высматривать условие Отклонение <.
        List<string> _max_params = new List<string>();
        //  Флаг, определяющий, изменил ли пользователь значения требований
        bool _isUserValues;
        //  Список выбранных параметров
        List<object> _SelectedParams;
        //  Задача
        nmTaskInfo m_nmtiItem;
        //  Проект
        nmProjInfoCls _curProjInfo;
        //  Удобочитаемый цвет для неиспользуемых параметров диаграммы
        Color _clr_disable_fore = Color.FromArgb(51, 51, 51);

        // Режим проверки параметра на входной
        enum InputIsUsedModes { Base, Current }

        /// <summary>
        /// Builds the controls, then replaces the designer's captions with localized strings from
        /// nmMUI.
        /// </summary>
        public frmRadarSettingsDlg() {
            InitializeComponent();
            dgvMarkParams.SetDoubleBuffered();

            Text = nmMUI.nmMUISupportForm.nmGraphs_frmMarValsDlg_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbCancel_Text;
            // Without a null NullValue the image column paints a placeholder icon in cells that
            // have no arrow; this keeps those cells blank.
            cDirImage.DefaultCellStyle.NullValue = null;
        }

        /// <summary>
        /// Список видимых и невидимых данном диалоге параметров. Не может быть пустым.
        /// </summary>
        public List<RadarParam> RadarParams {
            get {
                // The array is indexed like _MarkParams, so a row's Tag picks both the parameter
                // and its task entry.
                object[] arrTaskParams = nmProjInfoHelper.GetTaskParams(_curProjInfo, true, true, ForTask, false);
                //  Перейдем от порядка параметра на диаграмме к полному списку параметров
                for (int i = 0; i < dgvMarkParams.Rows.Count; i++) {
                    int iParam = (int)dgvMarkParams.Rows[i].Tag;
                    RadarParam RParam = _MarkParams[iParam];

                    //  Входной параметр в задаче единичного выполнения
                    //  получит признак bUsed = false, если была установлена
                    //  опция исключения входных параметров
                    if (arrTaskParams[iParam] != null && arrTaskParams[iParam] is nmInTaskParamInfo && chbExcludeInputs.Checked) {
                        // While exclusion is on, an input row is forced to unused whatever its
                        // tick says. Parameters that have no row are returned unchanged.
                        RParam.bUsed = false;
                        _MarkParams[iParam] = RParam;
                        continue;
                    }

                    DataGridViewRow dgvCurRow = dgvMarkParams.Rows[i];
                    // Columns 0, 2 and 6 hold the used tick, the requirement and the inverse flag.
                    // The requirement is copied as the raw cell object, without conversion.
                    RParam.bUsed = (bool)dgvCurRow.Cells[0].Value;
                    RParam.dRequirement = dgvCurRow.Cells[2].Value;
                    RParam.bInverseRelation = (bool)dgvCurRow.Cells[6].Value;
                    _MarkParams[iParam] = RParam;
                }

                // Returns the same list instance that was assigned, updated in place.
                return _MarkParams;
            }

            set {
                // Rebuilding needs ProjInfo, TaskInfo and ForTask already set, since FillUI reads
                // the project's task parameters and the task's parameter collections.
                _MarkParams = value;
                FillUI(InputIsUsedModes.Base);
            }
        }

        /// <summary>
        /// Признак того, что пользователь вносил какие-нибудь значения, требования
        /// </summary>
        public bool IsUserValues {
            get {
                return _isUserValues;
            }
        }

        /// <summary>
        /// Выбранные значения параметров
        /// </summary>
        public List<object> SelectedParams { set { _SelectedParams = value; FillUI(InputIsUsedModes.Base); } }

        /// <summary>
        /// Для задачи выдавать диалог или нет
        /// </summary>
        public bool ForTask { get; set; }

        /// <summary>
        /// Группа для работы с параметрами значений и требований
        /// </summary>
        public nmTaskInfo TaskInfo {
            set {
                SharedLog.AddToLogAssertIf("frmRadarSettingsDlg. Не предполагается null в TaskInfo.", value == null);
                m_nmtiItem = value;
                // Both lists are rebuilt from scratch, so assigning a new task drops the previous
                // task's names.
                _min_params.Clear();
                _max_params.Clear();
                // Only visible outputs that refer to a Double file parameter are classified: Max
                // goes to _max_params and every other visible type to _min_params. _curProjInfo
                // must be set first, because each RefID is resolved through it.
                foreach (nmOutTaskParamInfo oInfo in m_nmtiItem.OutParams) {
                    if (oInfo.Type == nmOutTaskParamType.Hide) {
                        continue;
                    }
                    // The cast requires the element found for the RefID to be an nmFileParamInfo
                    // or null.
                    nmFileParamInfo fpInfo = (nmFileParamInfo)_curProjInfo.ElemFromID(oInfo.RefID);
                    if (fpInfo != null) {
                        if (nmFileParamType.Double == fpInfo.Type) {
                            if (oInfo.Type == nmOutTaskParamType.Max) {
                                _max_params.Add(fpInfo.Name);
                            } else {
                                _min_params.Add(fpInfo.Name);
                            }
                        }
                    }
                }
                // Synthetic parameters count only in task mode, so ForTask has to be assigned
                // before TaskInfo. Their data type is not checked.
                if (ForTask) {
                    foreach (nmSyntheticTaskParamInfo synInfo in m_nmtiItem.SyntheticParams) {
                        if (synInfo.Type == nmSyntheticTaskParamType.Hide) {
                            continue;
                        }
                        if (synInfo.Type == nmSyntheticTaskParamType.Max) {
                            _max_params.Add(synInfo.Name);
                        } else {
                            _min_params.Add(synInfo.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Проект
        /// </summary>
        public nmProjInfoCls ProjInfo {
            get { return _curProjInfo; }
            set { _curProjInfo = value; }
        }

        /// <summary>
        /// Расчет отклонения в процентах, ограниченного пределами ±50%
        /// </summary>
        /// <param name="dReq">Требование</param>
        /// <param name="dVal">Значение</param>
        /// <returns>Строка отклонения и признак того, что оно в пределах ±50%</returns>
        private (string, bool) RecalcDeviation(double dReq, double dVal) {
            // The helper's result is clamped to ±50 and given a sign prefix. For example, 72.3
            // becomes " > 50.0%" with false, and -12.34 becomes "-12.3%" with true. Callers paint
            // a true result green, and F1 uses the current culture's decimal separator.
            double pd = nmGraphPainterCtl.CalculatePercentageDifference(dReq, dVal);
            string strSign = "";
            bool result = true;

            if (pd > 50.0) {
                pd = 50.0;
                strSign = " > ";
                result = false;
            }

            if (pd < -50.0) {
                pd = -50;
                strSign = " < ";
                result = false;
            }
            return (strSign + pd.ToString("F1") + "%", result);
        }

        /// <summary>
        /// Проверка параметра проекта на наличие ограничения.
        /// </summary>
        /// <param name="ID">ID параметра в SyntheticParams или OutParams</param>
        /// <returns>Ограничивающий или нет</returns>
        private bool IsConstr(uint ID) {
            // A parameter counts as a constraint only when it is hidden and still has a limit
            // type; visible parameters with limits return false.
            nmOutTaskParamInfo OutInfo = m_nmtiItem.OutParams.Item(ID);
            if (OutInfo != null && OutInfo.LimitType != nmOutTaskParamLimitType.LimNone && OutInfo.Type == nmOutTaskParamType.Hide) {
                return true;
            }

            // Synthetic parameters are looked up only in task mode.
            if (ForTask) {
                nmSyntheticTaskParamInfo SynInfo = m_nmtiItem.SyntheticParams.Item(ID);
                if (SynInfo != null && SynInfo.LimitType != nmSyntheticTaskParamLimitType.LimNone && SynInfo.Type == nmSyntheticTaskParamType.Hide) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the row text color from the role the parameter plays in the task, checking inputs
        /// first. In task mode, inputs get the independent color, visible outputs the objective
        /// color, and all else, including every synthetic parameter, the muted gray. Otherwise only
        /// enum or caption-only inputs get the independent color. Hidden outputs or synthetic
        /// parameters with a limit get the constraint color, visible ones the objective color, and
        /// the rest gray.
        /// </summary>
        private Color GetColorByID(uint ID) {
            if (ForTask) {
                nmInTaskParamInfo TaskParInfo = m_nmtiItem.InParams.Item(ID);
                if (TaskParInfo != null) {
                    return lornetroColor.ForeParamIndependent;
                }

                nmOutTaskParamInfo OutParInfo = m_nmtiItem.OutParams.Item(ID);
                if (OutParInfo != null && OutParInfo.Type != nmOutTaskParamType.Hide) {
                    return lornetroColor.ForeParamObjective;
                }

                return _clr_disable_fore;
            } else {
                nmInTaskParamInfo TaskParInfo = m_nmtiItem.InParams.Item(ID);
                if (TaskParInfo != null) {
                    if (TaskParInfo.IsEnum || TaskParInfo.Type == nmInTaskParamType.CaptionOnly) {
                        return lornetroColor.ForeParamIndependent;
                    } else {
                        return _clr_disable_fore;
                    }
                }

                nmOutTaskParamInfo OutParInfo = m_nmtiItem.OutParams.Item(ID);
                if (OutParInfo != null) {
                    if (OutParInfo.LimitType != nmOutTaskParamLimitType.LimNone &&
                            OutParInfo.Type == nmOutTaskParamType.Hide) {
                        return lornetroColor.ForeParamConstraint;
                    }
                    if (OutParInfo.Type != nmOutTaskParamType.Hide) {
                        return lornetroColor.ForeParamObjective;
                    }
                }

                nmSyntheticTaskParamInfo SynParInfo = m_nmtiItem.SyntheticParams.Item(ID);
                if (SynParInfo != null) {
                    if (SynParInfo.LimitType != nmSyntheticTaskParamLimitType.LimNone &&
                            SynParInfo.Type == nmSyntheticTaskParamType.Hide) {
                        return lornetroColor.ForeParamConstraint;
                    }
                    if (SynParInfo.Type != nmSyntheticTaskParamType.Hide) {
                        return lornetroColor.ForeParamObjective;
                    }
                }

                return _clr_disable_fore;
            }
        }

        /// <summary>
        /// Checks the stored bUsed flags of _MarkParams, which FillUI uses after new data is
        /// assigned or defaults are loaded.
        /// </summary>
        private bool InputIsUsedBase() {
            object[] arrTaskParams = nmProjInfoHelper.GetTaskParams(_curProjInfo, true, true, ForTask, false);

            for (int i = 0; i < _MarkParams.Count; i++) {

                if (arrTaskParams[i] != null && arrTaskParams[i] is nmInTaskParamInfo && _MarkParams[i].bUsed) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the ticks now in the grid, so edits not yet copied back by RadarParams also
        /// count. Every row's column 0 must hold a bool for the cast.
        /// </summary>
        private bool InputIsUsedCurrent() {
            object[] arrTaskParams = nmProjInfoHelper.GetTaskParams(_curProjInfo, true, true, ForTask, false);

            for (int i = 0; i < dgvMarkParams.Rows.Count; i++) {

                DataGridViewRow dgvCurRow = dgvMarkParams.Rows[i];

                int iParam = (int)dgvCurRow.Tag;
                if (arrTaskParams[iParam] != null && arrTaskParams[iParam] is nmInTaskParamInfo && (bool)dgvCurRow.Cells[0].Value) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Перерисовать таблицу заного с сохранением введенных пользователем значений
        /// </summary>
        /// <param name="mode"></param>
        private void FillUI(InputIsUsedModes mode) {
            //  Невзирая на выбранные пользовтелем требования
            //  переназначим требования таблицы из базовых
            if (chbExcludeInputs.Checked) {
                // Exclusion and used inputs cannot coexist: if any input is marked used, the
                // option is switched off, with a warning only once the dialog is visible. Setting
                // Checked raises chbExcludeInputs_CheckedChanged, which rebuilds the grid once
                // before this call continues and rebuilds it again.
                if ((mode == InputIsUsedModes.Base ? InputIsUsedBase() : InputIsUsedCurrent()) == true) {
                    if (Visible) {
                        nmMessageBox.ShowWarning(nmMUI.nmMUISupport.frmRadarSettingsDlgTurnOffUsedInputs);
                    }
                    chbExcludeInputs.Checked = false;
                }
            }
            // Ticks are saved by parameter index so that a rebuild keeps what the user toggled;
            // Convert.ToBoolean turns a null cell into false.
            Dictionary<int, bool> CurUsed = new Dictionary<int, bool>();
            foreach (DataGridViewRow dgvCurRow in dgvMarkParams.Rows) {
                CurUsed.Add((int)dgvCurRow.Tag, Convert.ToBoolean(dgvCurRow.Cells[0].Value));
            }

            object[] arrTaskParams = nmProjInfoHelper.GetTaskParams(_curProjInfo, true, true, ForTask, false);
            // Rows are cleared only after the ticks have been saved.
            dgvMarkParams.Rows.Clear();

            // The first pass lists every non-input entry, including indices whose task entry is
            // null.
            for (int i = 0; i < _MarkParams.Count; i++) {
                //  Входные параметры записываются ниже.
                if (arrTaskParams[i] != null && arrTaskParams[i] is nmInTaskParamInfo) {
                    continue;
                }
                RadarParam MarkParam = _MarkParams[i];
                // Selected values line up with _MarkParams by index. A null or empty list means no
                // values, and a non-empty list must be at least as long. Each value must be a
                // boxed double for the unboxing cast below.
                object selectedParam = _SelectedParams == null || _SelectedParams.Count < 1 ? null : _SelectedParams[i];
                (string strDev, bool bDev) d = ("", false);
                if (MarkParam.dRequirement != null && selectedParam != null) {
                    d = RecalcDeviation(Convert.ToDouble(MarkParam.dRequirement), (double)selectedParam);
                }

                Image imgDir = null;
                // A minimized name gets the down arrow and a maximized name the up arrow; a name
                // in both lists ends with the up arrow, and a constraint replaces either with the
                // limit image.
                if (_min_params.IndexOf(MarkParam.Name) != -1) {
                    imgDir = Properties.Resources.down_6282;
                }
                if (_max_params.IndexOf(MarkParam.Name) != -1) {
                    imgDir = Properties.Resources.up_6282;
                }
                // Outputs are identified by their RefID and synthetic parameters by their own ID.
                // Anything else keeps id 0 for the constraint and color lookups.
                uint id = 0;
                if (arrTaskParams[i] is nmOutTaskParamInfo) {
                    id = ((nmOutTaskParamInfo)arrTaskParams[i]).RefID;
                }

                if (arrTaskParams[i] is nmSyntheticTaskParamInfo) {
                    id = ((nmSyntheticTaskParamInfo)arrTaskParams[i]).ID;
                }

                if (IsConstr(id)) {
                    imgDir = Properties.Resources.lim;
                }

                // A saved tick wins over the stored flag.
                bool curUsed = MarkParam.bUsed;
                if (CurUsed.Count > 0 && CurUsed.Keys.Contains(i)) {
                    curUsed = CurUsed[i];
                }

                object[] row = new object[] {
                    curUsed,
                    MarkParam.Name,
                    MarkParam.dRequirement,
                    imgDir,
                    selectedParam,
                    d.strDev,
                    MarkParam.bInverseRelation  //  "Обратное отношение"
                };

                // Add returns the display index, while the Tag keeps the parameter index; the two
                // differ once inputs are listed after the other rows.
                int _i = dgvMarkParams.Rows.Add(row);
                dgvMarkParams.Rows[_i].Tag = i;
                dgvMarkParams.Rows[_i].DefaultCellStyle.ForeColor = GetColorByID(id);

                // Green marks a deviation within ±50%, and SetParamMeetsReq then decides whether
                // the cell is bold.
                if (d.bDev) {
                    dgvMarkParams.Rows[_i].Cells[5].Style.ForeColor = Color.Green;
                }
                SetParamMeetsReq(dgvMarkParams.Rows[_i]);
            }

            // With exclusion on, input rows are left out of the grid entirely.
            if (chbExcludeInputs.Checked) {
                return;
            }
            //  Записываются входные параметры.
            for (int i = 0; i < _MarkParams.Count; i++) {
                // This pass takes inputs only from the leading run of the task-parameter array and
                // stops at the first non-input entry.
                if (arrTaskParams[i] != null && !(arrTaskParams[i] is nmInTaskParamInfo)) {
                    break;
                }
                RadarParam MarkParam = _MarkParams[i];
                object selectedParam = _SelectedParams == null || _SelectedParams.Count < 1 ? null : _SelectedParams[i];
                (string strDev, bool bDev) d = ("", false);
                if (MarkParam.dRequirement != null && selectedParam != null) {
                    d = RecalcDeviation(Convert.ToDouble(MarkParam.dRequirement), (double)selectedParam);
                }

                Image imgDir = null;
                if (_min_params.IndexOf(MarkParam.Name) != -1) {
                    imgDir = Properties.Resources.down_6282;
                }
                if (_max_params.IndexOf(MarkParam.Name) != -1) {
                    imgDir = Properties.Resources.up_6282;
                }

                uint id = 0;
                // Inputs use their RefID for the color lookup; no constraint image is checked for
                // them.
                id = ((nmInTaskParamInfo)arrTaskParams[i]).RefID;

                bool curUsed = MarkParam.bUsed;
                if (CurUsed.Count > 0 && CurUsed.Keys.Contains(i)) {
                    curUsed = CurUsed[i];
                }

                object[] row = new object[] {
                    curUsed,
                    MarkParam.Name,
                    MarkParam.dRequirement,
                    imgDir,
                    selectedParam,
                    d.strDev,
                    MarkParam.bInverseRelation  //  "Обратное отношение"
                };

                int _i = dgvMarkParams.Rows.Add(row);
                dgvMarkParams.Rows[_i].Tag = i;
                dgvMarkParams.Rows[_i].DefaultCellStyle.ForeColor = GetColorByID(id);

                // Unlike the first pass, input rows are made bold whenever the deviation is within
                // range, without calling SetParamMeetsReq.
                if (d.bDev) {
                    dgvMarkParams.Rows[_i].Cells[5].Style.ForeColor = Color.Green;
                    dgvMarkParams.Rows[_i].Cells[5].Style.Font = new Font(dgvMarkParams.DefaultCellStyle.Font, FontStyle.Bold);
                }
            }
        }

        /// <summary>
        /// Записать новые требования, скорректировать
        /// наличие стрелки, если оно необходимо
        /// </summary>
        /// <param name="sender">отправитель</param>
        /// <param name="e">аргументы</param>
        private void dgvMarkParams_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            // Only the requirement column, index 2, is handled; any other column returns before
            // validation.
            int i = (int)dgvMarkParams.Rows[e.RowIndex].Tag;
            RadarParam MarkParam = _MarkParams[i];
            DataGridViewRow dgvCurRow = dgvMarkParams.Rows[e.RowIndex];

            object val = dgvCurRow.Cells[e.ColumnIndex].Value;
            switch (e.ColumnIndex) {
                //  Изменились требования
                //  Нам необходимо пометить параметр диаграммы
                //  как отредактированный
                case 2: {
                        // The flag is set even if the typed value then fails to parse.
                        _isUserValues = true;
                        break;
                    }
                default:
                    return;
            }

            //  Проверим введенное значение требования
            double dRq;
            try {
                dRq = Convert.ToDouble(val);
                dgvCurRow.Cells[e.ColumnIndex].ErrorText = "";
            } catch (Exception exc) {
                dgvCurRow.Cells[e.ColumnIndex].ErrorText = exc.Message;
                pbOk.Enabled = false;
                return;
            }
            pbOk.Enabled = true;
            // The old deviation is cleared first, so a row without a value or a stored requirement
            // shows none.
            dgvCurRow.Cells[5].Value = null;
            // This tests the requirement stored in _MarkParams, not the value just typed, which
            // RadarParams copies back later. A row whose stored requirement is null gets no
            // deviation here.
            if (MarkParam.dRequirement == null || dgvCurRow.Cells[4].Value == null) {
                return;
            }

            //  Пересчитаем отклонения, если возможно
            (string strDev, bool bDev) d = RecalcDeviation(dRq, Convert.ToDouble(dgvCurRow.Cells[4].Value));
            // Outside ±50% the text color returns to the row color set from GetColorByID.
            dgvCurRow.Cells[5].Value = d.strDev;
            if (d.bDev) {
                dgvCurRow.Cells[5].Style.ForeColor = Color.Green;
            } else {
                dgvCurRow.Cells[5].Style.ForeColor = dgvCurRow.DefaultCellStyle.ForeColor;
            }
            SetParamMeetsReq(dgvCurRow);
        }

        /// <summary>
        /// Makes the deviation cell bold when the value meets the stored requirement: at or below
        /// it for minimized names, at or above it for maximized ones. For example, with requirement
        /// 10 a minimized value of 8 is bold and 12 is regular. Names in neither list stay regular.
        /// </summary>
        private void SetParamMeetsReq(DataGridViewRow dgCurRow) {
            int i = (int)dgCurRow.Tag;
            RadarParam MarkParam = _MarkParams[i];
            bool isTrue = false;
            //  Пересчитаем отклонения, если возможно
            if (MarkParam.dRequirement != null && dgCurRow.Cells[4].Value != null) {
                double rq = Convert.ToDouble(MarkParam.dRequirement);
                double val = Convert.ToDouble(dgCurRow.Cells[4].Value);
                if (_min_params.IndexOf(MarkParam.Name) != -1 && val <= rq) {
                    isTrue = true;
                }
                if (_max_params.IndexOf(MarkParam.Name) != -1 && val >= rq) {
                    isTrue = true;
                }
            }
            if (isTrue) {
                dgCurRow.Cells[5].Style.Font = new Font(dgvMarkParams.DefaultCellStyle.Font, FontStyle.Bold);
            } else {
                dgCurRow.Cells[5].Style.Font = new Font(dgvMarkParams.DefaultCellStyle.Font, FontStyle.Regular);
            }
        }

        private void pbFromDefaultVal_Click(object sender, EventArgs e) {
            // Hands the list to nmGraphSettings with the project and task, then rebuilds the grid
            // from it. Ticks already in the grid still override stored flags, because FillUI saves
            // them before clearing the rows.
            nmGraphSettings.SetRadarDefaultParams(_curProjInfo, _MarkParams, m_nmtiItem);
            FillUI(InputIsUsedModes.Base);
        }

        private void chbExcludeInputs_CheckedChanged(object sender, EventArgs e) {
            // Current mode checks grid ticks, because an input that was just ticked may not be in
            // _MarkParams yet.
            FillUI(InputIsUsedModes.Current);
        }

        /// <summary>
        /// Обработка события, сопровождающего изменения чекбокса
        /// в ячейке
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void dgvMarkParams_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Ticking a maximized parameter also ticks its inverse-relation cell when the stored
            // flag is false. Only the cell changes, since the local copy is not written back;
            // RadarParams later reads the cell.
            if (e.ColumnIndex == 0) {
                //  Изменились используемость
                int i = (int)dgvMarkParams.Rows[e.RowIndex].Tag;
                RadarParam MarkParam = _MarkParams[i];

                DataGridViewRow dgvCurRow = dgvMarkParams.Rows[e.RowIndex];

                object val = dgvCurRow.Cells[e.ColumnIndex].Value;
                if ((val is bool) && Convert.ToBoolean(val)) {
                    if (_max_params.IndexOf(MarkParam.Name) != -1 && !MarkParam.bInverseRelation) {
                        MarkParam.bInverseRelation = true;
                        dgvCurRow.Cells[6].Value = true;
                    }
                }
            }
        }

        /// <summary>
        /// Обработка изменения чекбокса при клике по нему
        /// </summary>
        /// <param name="sender">Отправитель</param>
        /// <param name="e">Аргументы</param>
        private void dgvMarkParams_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            // Committing at once makes a checkbox click raise CellValueChanged right away instead
            // of when the cell loses focus. This runs for any dirty cell.
            if (dgvMarkParams.IsCurrentCellDirty) {
                dgvMarkParams.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Disposes the designer's component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button pbOk;
        private Button pbCancel;
        /// <summary>
        /// The grid's column order fixes the indices the code uses: 0 used tick, 1 name, 2
        /// requirement, 3 arrow image, 4 selected value, 5 deviation, 6 inverse relation.
        /// </summary>
        private lornetroDataGridView dgvMarkParams;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private CheckBox chbExcludeInputs;
        private DataGridViewCheckBoxColumn cUsed;
        private DataGridViewTextBoxColumn cParamName;
        private DataGridViewTextBoxColumn clValues;
        private DataGridViewImageColumn cDirImage;
        private DataGridViewTextBoxColumn cRequirement;
        private DataGridViewTextBoxColumn cDeviation;
        private DataGridViewCheckBoxColumn сInverseRelation;

        /// <summary>
        /// The exclusion box starts checked, and its CheckedChanged handler is attached only after
        /// that, so no rebuild happens during construction. OK and Cancel close the dialog with
        /// their DialogResult.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.dgvMarkParams = new nmWinControls.lornetroDataGridView();
            this.cUsed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cParamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clValues = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cDirImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.cRequirement = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cDeviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.сInverseRelation = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chbExcludeInputs = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarkParams)).BeginInit();
            this.SuspendLayout();
            //
            //pbOk
            //
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(515, 581);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(100, 28);
            this.pbOk.TabIndex = 1;
            this.pbOk.Text = "Ok";
            this.pbOk.UseVisualStyleBackColor = true;
            //
            //pbCancel
            //
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(623, 581);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(100, 28);
            this.pbCancel.TabIndex = 2;
            this.pbCancel.Text = "Cancel";
            this.pbCancel.UseVisualStyleBackColor = true;
            //
            //dgvMarkParams
            //
            this.dgvMarkParams.AllowUserToAddRows = false;
            this.dgvMarkParams.AllowUserToDeleteRows = false;
            this.dgvMarkParams.AllowUserToResizeRows = false;
            this.dgvMarkParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMarkParams.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMarkParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMarkParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cUsed,
            this.cParamName,
            this.clValues,
            this.cDirImage,
            this.cRequirement,
            this.cDeviation,
            this.сInverseRelation});
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMarkParams.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgvMarkParams.Location = new System.Drawing.Point(16, 15);
            this.dgvMarkParams.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dgvMarkParams.MultiSelect = false;
            this.dgvMarkParams.Name = "dgvMarkParams";
            this.dgvMarkParams.RowHeadersVisible = false;
            this.dgvMarkParams.RowHeadersWidth = 51;
            this.dgvMarkParams.RowTemplate.Height = 28;
            this.dgvMarkParams.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvMarkParams.Size = new System.Drawing.Size(705, 559);
            this.dgvMarkParams.TabIndex = 3;
            this.dgvMarkParams.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMarkParams_CellEndEdit);
            this.dgvMarkParams.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMarkParams_CellValueChanged);
            this.dgvMarkParams.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvMarkParams_CurrentCellDirtyStateChanged);
            //
            //cUsed
            //
            this.cUsed.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.cUsed.Frozen = true;
            this.cUsed.HeaderText = "";
            this.cUsed.MinimumWidth = 6;
            this.cUsed.Name = "cUsed";
            this.cUsed.Width = 30;
            //
            //cParamName
            //
            this.cParamName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.cParamName.DefaultCellStyle = dataGridViewCellStyle9;
            this.cParamName.Frozen = true;
            this.cParamName.HeaderText = "Параметр";
            this.cParamName.MinimumWidth = 6;
            this.cParamName.Name = "cParamName";
            this.cParamName.ReadOnly = true;
            this.cParamName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cParamName.Width = 160;
            //
            //clValues
            //
            this.clValues.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.Black;
            this.clValues.DefaultCellStyle = dataGridViewCellStyle10;
            this.clValues.Frozen = true;
            this.clValues.HeaderText = "Требование";
            this.clValues.MinimumWidth = 6;
            this.clValues.Name = "clValues";
            this.clValues.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clValues.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clValues.Width = 125;
            //
            //cDirImage
            //
            this.cDirImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.cDirImage.DefaultCellStyle = dataGridViewCellStyle11;
            this.cDirImage.Frozen = true;
            this.cDirImage.HeaderText = "";
            this.cDirImage.MinimumWidth = 6;
            this.cDirImage.Name = "cDirImage";
            this.cDirImage.ReadOnly = true;
            this.cDirImage.Width = 35;
            //
            //cRequirement
            //
            this.cRequirement.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.cRequirement.Frozen = true;
            this.cRequirement.HeaderText = "Значение";
            this.cRequirement.MinimumWidth = 6;
            this.cRequirement.Name = "cRequirement";
            this.cRequirement.ReadOnly = true;
            this.cRequirement.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.cRequirement.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cRequirement.Width = 125;
            //
            //cDeviation
            //
            this.cDeviation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.cDeviation.Frozen = true;
            this.cDeviation.HeaderText = "Отклонение";
            this.cDeviation.MinimumWidth = 6;
            this.cDeviation.Name = "cDeviation";
            this.cDeviation.ReadOnly = true;
            this.cDeviation.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.cDeviation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cDeviation.Width = 125;
            //
            //сInverseRelation
            //
            this.сInverseRelation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.сInverseRelation.Frozen = true;
            this.сInverseRelation.HeaderText = "Обратное отношение";
            this.сInverseRelation.MinimumWidth = 6;
            this.сInverseRelation.Name = "сInverseRelation";
            this.сInverseRelation.Width = 120;
            //
            //dataGridViewTextBoxColumn1
            //
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "Параметр";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 125;
            //
            //dataGridViewTextBoxColumn2
            //
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle13.ForeColor = System.Drawing.Color.Black;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewTextBoxColumn2.Frozen = true;
            this.dataGridViewTextBoxColumn2.HeaderText = "Значение";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.Width = 500;
            //
            //dataGridViewTextBoxColumn3
            //
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn3.Frozen = true;
            this.dataGridViewTextBoxColumn3.HeaderText = "Требование";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 125;
            //
            //dataGridViewTextBoxColumn4
            //
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn4.Frozen = true;
            this.dataGridViewTextBoxColumn4.HeaderText = "Отклонение";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn4.Width = 125;
            //
            //chbExcludeInputs
            //
            this.chbExcludeInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbExcludeInputs.AutoSize = true;
            this.chbExcludeInputs.Checked = true;
            this.chbExcludeInputs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbExcludeInputs.Location = new System.Drawing.Point(16, 585);
            this.chbExcludeInputs.Name = "chbExcludeInputs";
            this.chbExcludeInputs.Size = new System.Drawing.Size(239, 21);
            this.chbExcludeInputs.TabIndex = 6;
            this.chbExcludeInputs.Text = "Исключить входные параметры";
            this.chbExcludeInputs.UseVisualStyleBackColor = true;
            this.chbExcludeInputs.CheckedChanged += new System.EventHandler(this.chbExcludeInputs_CheckedChanged);
            //
            //frmRadarSettingsDlg
            //
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(740, 618);
            this.Controls.Add(this.chbExcludeInputs);
            this.Controls.Add(this.dgvMarkParams);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRadarSettingsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Настройка параметров диаграммы";
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarkParams)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
