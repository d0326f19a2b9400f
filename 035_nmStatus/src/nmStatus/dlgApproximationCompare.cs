/*
 * Shows a grid that places each output value of one or more project models beside the value their
 * approximation models compute from the same inputs, either as the approximated value itself or as
 * an error in percent. Init builds the column layout and the ModelUnion pairs from model indexes.
 * Append, possibly called from another thread, adds protocol row sets keyed by call index and
 * records them in _modelsProtocol and _modelsProtocolMap. RecalculateApprCols then runs Calculate
 * to rebuild _apprProtocol and FillApprCols to write it into the grid. Column 0 holds the call
 * index, each output sits in an odd column and its approximation in the next even one, and the
 * protocol stores must be cleared together because the fill step finds rows through the map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalraTo;
using nmMUI;
using nmProjInfo;
using nmShared;

namespace nmStatus
{
    public partial class dlgApproximationCompare : nmWinControls.nmForm
    {
        /// <summary>
        /// Kind of a generated column, kept in its ColumnInfo; it picks the name prefix and style
        /// and tells IsApproximationCol which columns hold approximations.
        /// </summary>
        internal enum ColumnType
        {
            None,
            Output,
            OutputApproximation,
        }
        /// <summary>
        /// Pairs a project model with the approximator model loaded from it, and caches the
        /// algorithm name used to evaluate that model.
        /// </summary>
        internal class ModelUnion
        {
            private nmModelInfo _projModel;
            private SelteRexModel _apprModel;
            private string _algorithmName;
            public ModelUnion(SelteRexModel apprModel, nmModelInfo projModel)
            {
                _apprModel = apprModel;
                _projModel = projModel;
            }

            public nmModelInfo ProjModel => _projModel;
            public SelteRexModel ApprModel => _apprModel;

            /// <summary>
            /// Takes the key of the first entry in the first output's algorithm list that is both
            /// checked and prepared; if no entry qualifies, the name found earlier is kept.
            /// </summary>
            public void ReloadAlgorithmName()
            {
                var algoritms = _apprModel.AlgorithmList[0];
                foreach (var item in algoritms)
                {
                    if (item.Value.Checked && item.Value.Prepared)
                    {
                        _algorithmName = item.Key;
                        break;
                    }
                }
            }

            /// <summary>
            /// Null without an approximator model; otherwise the name is looked up on first read
            /// and, while no entry qualifies, looked up again on every read.
            /// </summary>
            public string AlgorithmName
            {
                get
                {
                    if (_apprModel == null)
                    {
                        return null;
                    }
                    if (_algorithmName == null)
                    {
                        ReloadAlgorithmName();
                    }
                    return _algorithmName;
                }
            }
        }

        /// <summary>
        /// Metadata stored in a generated column's Tag, linking the column to its model pair and
        /// output parameter.
        /// </summary>
        internal class ColumnInfo
        {
            public ColumnType ColType;
            public ModelUnion ModelUnion;
            public nmFileParamInfo Parameter;
            /// <summary>
            /// Running output number across all models given to Init, shared by an output column
            /// and its approximation column.
            /// </summary>
            public int ParamIndex = -1;

            public ColumnInfo(ColumnType colType, ModelUnion model, nmFileParamInfo parameter, int paramIndex)
            {
                ColType = colType;
                ModelUnion = model;
                Parameter = parameter;
                ParamIndex = paramIndex;
            }
        }

        /// <summary>
        /// Строчка протокола по одной модели из группы моделей (Row). Должна содержать обязательные свойства:
        /// InParams - List(object) - входные параметры, на которых идет счет
        /// OutParams - List(object) - выходные параметры
        /// </summary>
        public class ModelProtocolRow
        {
            internal List<object> InParams = new List<object>();
            internal List<object> OutParams = new List<object>();
        }

        /// <summary>
        /// Строчки протокола по одному номеру обращения из группы моделей (RowSet = список Row). Должна содержать обязательные свойства:
        /// Date - время расчета DateTime
        /// </summary>
        public class ModelsProtocolRow : List<ModelProtocolRow>
        {
            /// <summary>
            /// Key for the grid row, _modelsProtocolMap and the approximation map passed to Append;
            /// it must be unique within one protocol.
            /// </summary>
            internal int CallIndex = 0;
            internal System.DateTime Date = new System.DateTime(0);
        }

        /// <summary>
        /// Approximation text is drawn in this colour when the error exceeds the limit and in the
        /// next one when it does not.
        /// </summary>
        readonly Color ParamOutApproximationForeColor_Value = Color.Brown;
        readonly Color ParamOutApproximationForeColor_ValueNoError = nmSharedConst.iosoColor.Black;
        /// <summary>
        /// Background for cells of calls listed in the approximation map passed to Append.
        /// </summary>
        readonly Color clrBaseCalcAppr = nmSharedConst.iosoDataGridViewCellStyles.ParamOutBaseCalcAppr_BackColor;

        /// <summary>
        /// Prefixes that ColParamName joins with the output number to build column names.
        /// </summary>
        readonly string prefix_colParamOut = "colParamOut";
        readonly string prefix_colParamOutputApproximation = "colParamOutAppr";

        /// <summary>
        /// Assigned as DefaultCellStyle to every generated output column and every approximation
        /// column respectively; the constructor gives both the F17 format.
        /// </summary>
        DataGridViewCellStyle _dataGridViewCellStyle_ParamOut = new DataGridViewCellStyle();
        DataGridViewCellStyle _dataGridViewCellStyle_ParamOutApproximation = new DataGridViewCellStyle();

        /// <summary>
        /// Model pairs keyed by project model ID; Calculate pairs the i-th entry of each row set
        /// with the i-th value here, and the first entry drives the buttons and the events.
        /// </summary>
        Dictionary<uint, ModelUnion> _modelUnions = new Dictionary<uint, ModelUnion>();
        /// <summary>
        /// Appended row sets in arrival order; a set's position here is also its position in
        /// _apprProtocol.
        /// </summary>
        List<ModelsProtocolRow> _modelsProtocol = new List<ModelsProtocolRow>();
        /// <summary>
        /// Maps a call index to its position in _modelsProtocol, so a grid row's data can be found
        /// even after the grid has been sorted.
        /// </summary>
        Dictionary<int, int> _modelsProtocolMap = new Dictionary<int, int>();
        /// <summary>
        /// One array per protocol position, holding one approximated value per output parameter;
        /// rebuilt by Calculate.
        /// </summary>
        List<object[]> _apprProtocol = new List<object[]>();
        /// <summary>
        /// Serializes runs of FillApprCols.
        /// </summary>
        object _objFillApprColsLocker = new object();

        /// <summary>
        /// Builds the designer layout, swaps in localized texts, then configures the shared column
        /// styles; double buffering reduces flicker while many cells are restyled.
        /// </summary>
        public dlgApproximationCompare()
        {
            InitializeComponent();

            InitTextValues();

            _dataGridViewCellStyle_ParamOut.Format = nmVariantHelper.F17;
            _dataGridViewCellStyle_ParamOut.ForeColor = nmSharedConst.iosoColor.ForeParamObjective;

            _dataGridViewCellStyle_ParamOutApproximation.Format = nmVariantHelper.F17;
            _dataGridViewCellStyle_ParamOutApproximation.ForeColor = ParamOutApproximationForeColor_Value;

            DataGridViewExtension.SetDoubleBuffered(dgParams);
        }

        /// <summary>
        /// The display-type list gets two entries: index 0 shows the approximated value and index 1
        /// the error in percent, and the rest of the class only tests SelectedIndex against 0. The
        /// model label stays empty until UpdateApprModelInfoView fills it.
        /// </summary>
        private void InitTextValues()
        {
            Text = nmMUISupportForm.nmStatus_dlgApproximationCompare_Text;

            cmbApprDataShowType.Items.Clear();
            cmbApprDataShowType.Items.AddRange(new string[] {
                nmMUISupport.Approximator.frmMain_cmbApprDataShowType_Item0, // результат аппроксиции
                nmMUISupport.Approximator.frmMain_cmbApprDataShowType_Item1 // ошибка, %
            });
            toolTip.SetToolTip(cmbApprDataShowType, nmMUISupport.Approximator.frmMain_cmbApprDataShowType_ToolTip);
            cmbApprDataShowType.SelectedIndex = 0;

            colNumber.HeaderText = nmMUISupport.Approximator.frmMain_dgParams_colNumber_HeaderText;

            lblApprModelInfo.Text = "";
            pbUpdateApprModel.Text = nmMUISupportForm.nmStatus_dlgApproximationCompare_pbUpdateApprModel_Text;
            pbAutoUpdate.Text = nmMUISupportForm.nmStatus_dlgApproximationCompare_pbAutoUpdate_Text;

            chbxShowLastPoint.Text = nmMUISupportForm.nmResult_nmResultCtl_CheckBox_chbxShowLastPoint_Text;
            lblErrLimit.Text = nmMUISupportForm.nmStatus_dlgApproximationCompare_lblErrLimit_Text;
        }

        /// <summary>
        /// Example: Output and 2 give "colParamOut2"; OutputApproximation, 2 and "x" give
        /// "colParamOutAppr2_x"; any other type gets the "Unknown" prefix.
        /// </summary>
        private string ColParamName(ColumnType colType, int paramIndex, string postfix = null)
        {
            string nameByType;
            switch (colType)
            {
                case ColumnType.Output:
                    nameByType = prefix_colParamOut;
                    break;
                case ColumnType.OutputApproximation:
                    nameByType = prefix_colParamOutputApproximation;
                    break;
                default:
                    nameByType = "Unknown";
                    break;
            }
            return nameByType + paramIndex.ToString() + (string.IsNullOrEmpty(postfix) ? "" : "_" + postfix);
        }

        /// <summary>
        /// Output columns get a 15-pixel left header padding and approximation columns are
        /// read-only. Auto-sizing is switched off after the header text is set, so the width stays
        /// fixed at no less than 100 pixels.
        /// </summary>
        private DataGridViewTextBoxColumn CreateParamColumn(string colHeader, ColumnInfo colInfo, string colNamePostfix = null, bool visible = true)
        {
            var newCol = new DataGridViewTextBoxColumn();
            newCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            newCol.Resizable = DataGridViewTriState.True;

            switch (colInfo.ColType)
            {
                case ColumnType.Output:
                    newCol.DefaultCellStyle = _dataGridViewCellStyle_ParamOut;
                    newCol.Name = ColParamName(ColumnType.Output, colInfo.ParamIndex, colNamePostfix); ;
                    newCol.HeaderCell.Style.Padding = new Padding(15, newCol.HeaderCell.Style.Padding.Top, newCol.HeaderCell.Style.Padding.Right, newCol.HeaderCell.Style.Padding.Bottom);
                    break;
                case ColumnType.OutputApproximation:
                    newCol.DefaultCellStyle = _dataGridViewCellStyle_ParamOutApproximation;
                    newCol.Name = ColParamName(ColumnType.OutputApproximation, colInfo.ParamIndex, colNamePostfix); ;
                    newCol.ReadOnly = true;
                    break;
                default:
                    break;
            }
            // Tag carries the ColumnInfo that AppendInternal and FillApprCols read back per
            // column.
            newCol.Tag = colInfo;
            newCol.HeaderText = colHeader;
            newCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            if (newCol.Width < 100)
            {
                newCol.Width = 100;
            }
            if (newCol.Visible != visible)
            {
                newCol.Visible = visible;
            }
            return newCol;
        }


        public bool Inited => _modelUnions.Count > 0;

        public int RowCount => dgParams.Rows.Count;

        /// <summary>
        /// Перезагружет все модели в списке
        /// </summary>
        public void RelloadApprModels()
        {
            // Each pair is reloaded from the current state of its project model.
            foreach (var item in _modelUnions)
            {
                RelloadApprModel(item.Key);
            }
        }
        
        /// <summary>
        /// Перезагружает модель, принудительно обновляя её на основе текущего состояния проекта.
        /// </summary>
        /// <param name="idModel"></param>
        public void RelloadApprModel(uint idModel)
        {
            // The indexer throws for an ID that Init did not add. The approximator is reloaded
            // from the project model's XML, then the algorithm name is picked again so a changed
            // selection shows.
            var modelUnion = _modelUnions[idModel];
            var xml = modelUnion.ProjModel.ApproximationModel.LoadXml();
            modelUnion.ApprModel.Load(xml);
            modelUnion.ReloadAlgorithmName();
        }

        /// <summary>
        /// Устанавливает наборы моделей на которых производятся прогоны в рамках Чека.
        /// </summary>
        /// <param name="modelIndexes"></param>
        public void Init(int[] modelIndexes)
        {
            // Protocol stores and grid rows are cleared before the column layout changes.
            ClearProtocol();
            // Removes columns from the end down to index 1, so indexes stay valid and the
            // call-index column 0 survives; the designer's sample columns are dropped here.
            for (int col = dgParams.Columns.Count - 1; col > 0; col--)
            {
                dgParams.Columns.RemoveAt(col);
            }
            _modelUnions.Clear();
            // With null only the number column remains and no pairs exist, so Inited is false and
            // the buttons get disabled later.
            if (modelIndexes == null)
            {
                return;
            }
            var project = nmProjInfoCls.ActiveProject;
            int colNumberParamOut = 0;
            foreach (var index in modelIndexes)
            {
                var projModel = project.Models[index];
                // добавляем колонки выходных параметров и их аппроксимаций
                var modelUnion = new ModelUnion(new SelteRexModel(), projModel);
                // A model ID that is already present makes Dictionary.Add throw.
                _modelUnions.Add(projModel.ID, modelUnion);
                foreach (nmDataFileInfo file in projModel.OutFiles)
                {
                    foreach (nmFileParamInfo paramInfo in file.Params)
                    {
                        // Example: one model with outputs P and Q gives column 1 P, 2
                        // approximation of P, 3 Q, 4 approximation of Q, with ParamIndex 0, 0, 1,
                        // 1; a second model continues numbering from 2.
                        dgParams.Columns.Add(CreateParamColumn(paramInfo.Name, new ColumnInfo(ColumnType.Output, modelUnion, paramInfo, colNumberParamOut), null, true));
                        dgParams.Columns.Add(CreateParamColumn(string.Format(nmMUISupport.Approximator.frmMain_dgParams_ApprCol_Caption, "A", paramInfo.Name), new ColumnInfo(ColumnType.OutputApproximation, modelUnion, paramInfo, colNumberParamOut), null, true));
                        colNumberParamOut++;
                    }
                }
            }
            // перезагружаем аппроксимации для моделей
            RelloadApprModels();

            // запоминаем начальный заголовок колонки
            foreach (DataGridViewColumn col in dgParams.Columns)
            {
                // Applies the currently selected display type to the new approximation headers.
                if (IsApproximationCol(col))
                {
                    SetApprColCaption(col, false);
                }
            }

            // инициализируем инфо по моделям
            UpdateApprModelInfoView();
        }

        /// <summary>
        /// Инициализация информации об используемых в модулях моделях
        /// </summary>
        public void UpdateApprModelInfoView()
        {
            // One "Name [algorithm] " piece per model; a model with no algorithm name shows empty
            // brackets.
            var txt = "";
            foreach (var item in _modelUnions)
            {
                txt += item.Value.ProjModel.Name + " [" + item.Value.AlgorithmName + "] ";
            }
            lblApprModelInfo.Text = txt;
            ResetCtlsEnabled();
        }

        /// <summary>
        /// Проставляет доступность кнопок в зависимости от состояния аппроксимационной модели.
        /// </summary>
        public void ResetCtlsEnabled()
        {
            // Only the first model is consulted. With no models pbAutoUpdate is disabled, so the
            // && on the manual button's line stops before Models[0] is read.
            pbAutoUpdate.Enabled = Models.Count > 0 && !Models[0].ApproximationModel.Use;
            // The explanation is put on the panel holding both buttons and is cleared when auto
            // update is available or there are no models.
            toolTip.SetToolTip(pnlButtons, (!pbAutoUpdate.Enabled && Models.Count > 0) ? nmMUISupport.Approximator.frmMain_pbAutoUpdate_Disabled_ToolTip : "");
            // Manual update additionally requires the first model's auto update to be off.
            pbUpdateApprModel.Enabled = pbAutoUpdate.Enabled && !Models[0].ApproximationModel.AutoUpdate.Use;
        }

        /// <summary>
        /// Модели проекта, участвующие в сравнении.
        /// </summary>
        public List<nmModelInfo> Models
        {
            get
            {
                // A new list on each call, in the order of _modelUnions.
                var result = new List<nmModelInfo>();
                foreach (var item in _modelUnions)
                {
                    result.Add(item.Value.ProjModel);
                }
                return result;

            }
        }
        public void ClearProtocol()
        {
            // All three stores and the grid rows are reset together, because FillApprCols looks up
            // every grid row's call index in the map.
            _modelsProtocol.Clear();
            _modelsProtocolMap.Clear();
            _apprProtocol.Clear();
            dgParams.Rows.Clear();
        }

        private ModelsProtocolRow ModelRows(int index)
        {
            // An out-of-range index gives null instead of throwing.
            if (_modelsProtocol == null || index < 0 || index >= _modelsProtocol.Count)
            {
                return null;
            }
            else
            {
                return _modelsProtocol[index];
            }
        }

        private ModelProtocolRow ModelRow(int indexRows, int indexRow)
        {
            if (ModelRows(indexRows) == null)
            {
                return null;
            }
            else
            {
                // indexRow is not range-checked and must lie within the set.
                return ModelRows(indexRows)[indexRow];
            }
        }

        /// <summary>
        /// Both counts come from the first model of the first row set and are 0 while no protocol
        /// exists.
        /// </summary>
        private int InParamsCount => ModelRow(0, 0) == null ? 0 : ModelRow(0, 0).InParams.Count;
        private int OutParamsCount => ModelRow(0, 0) == null ? 0 : ModelRow(0, 0).OutParams.Count;

        /// <summary>
        /// Signature used to marshal AppendInternal onto the UI thread through Invoke.
        /// </summary>
        delegate void AppendDelegate(List<ModelsProtocolRow> modelsProtocol, Dictionary<uint, Dictionary<int, object>> approximationMap, int startIndex);
        private void AppendInternal(List<ModelsProtocolRow> modelsProtocol, Dictionary<uint, Dictionary<int, object>> approximationMap, int startIndex)
        {
            try
            {
                // Nothing happens for an empty protocol or a startIndex past its end.
                if (modelsProtocol == null || modelsProtocol.Count == 0 || startIndex >= modelsProtocol.Count)
                {
                    return;
                }
                // Layout check: the first model's output count times two plus the number column
                // must equal the grid's column count, e.g. 2 outputs need 5 columns; otherwise the
                // call returns without adding rows.
                if (modelsProtocol[0].Count == 0 || modelsProtocol[0][0].OutParams.Count * 2 + 1 != dgParams.Columns.Count)
                {
                    return;
                }
                var firstRowCount = dgParams.Rows.Count;
                var totalCount = modelsProtocol.Count;
                // set rows
                int totalOutParams = 0;
                foreach (var item in modelsProtocol[0])
                {
                    totalOutParams += item.OutParams.Count;
                }
                if (totalOutParams == 0)
                {
                    return;
                }
                // One array is reused for every row: call index at 0, outputs at odd positions,
                // and even positions left null for FillApprCols to fill.
                object[] objRow = new object[totalOutParams * 2 + 1];
                for (int i = startIndex; i < totalCount; i++)
                {
                    var rowProtocolSets = modelsProtocol[i];
                    foreach (var rowParams in rowProtocolSets)
                    {
                        int cellIndexStart = 0;
                        var outParams = rowParams.OutParams;
                        objRow[0] = modelsProtocol[i].CallIndex;
                        for (int j = 0; j < outParams.Count; j++)
                        {
                            objRow[(j + cellIndexStart) * 2 + 1] = outParams[j];
                        }
                        cellIndexStart += outParams.Count;
                    }

                    var rowIndex = dgParams.Rows.Add(objRow);
                    {
                        var row = dgParams.Rows[rowIndex];
                        // The Tag keeps the row set so GridRowFromCallIndex can match grid rows by
                        // call index.
                        row.Tag = rowProtocolSets;
                        // выделяем ячейки обращений, рассчитанных по аппроксимационной модели
                        for (int j = 1; j < dgParams.Columns.Count; j++)
                        {
                            // For each generated column whose model lists this call in the
                            // approximation map, the cell is shaded and emptied; output cells keep
                            // the shading, their empty value later shows "—" as error, and
                            // FillApprCols resets approximation cell backgrounds.
                            var colInfo = dgParams.Columns[j].Info();
                            var approximationModelMap = approximationMap.ContainsKey(colInfo.ModelUnion.ProjModel.ID) ? approximationMap[colInfo.ModelUnion.ProjModel.ID] : null;
                            if (approximationModelMap != null && approximationModelMap.ContainsKey(modelsProtocol[i].CallIndex))
                            {
                                row.Cells[j].Style.BackColor = clrBaseCalcAppr;
                                row.Cells[j].Value = null;
                            }
                        }

                        // A repeated call index makes Dictionary.Add throw; the catch logs it and
                        // skips the remaining sets, the recalculation and the scrolling, while the
                        // grid row is already added.
                        _modelsProtocol.Add(modelsProtocol[i]);
                        {
                            var callIndex = modelsProtocol[i].CallIndex;
                            _modelsProtocolMap.Add(callIndex, _modelsProtocol.Count - 1);
                        }
                    }
                }
                // Starts at the grid row count from before this append and uses it as an index
                // into _modelsProtocol, which matches only while both hold the same rows.
                RecalculateApprCols(firstRowCount);
                ShowLastPointIfNeed();
            }
            catch (Exception exception)
            {
                // Any exception is logged instead of reaching the caller.
                nmProjInfo.nmProjInfoCls.AddToLog("AppendInternal", exception, true);
            }
        }

        private void ShowLastPointIfNeed()
        {
            // Runs only when rows exist and the checkbox is both enabled and checked.
            if (dgParams.Rows.Count > 0 && _modelsProtocol.Count > 0 && chbxShowLastPoint.Enabled && chbxShowLastPoint.Checked)
            {
                // The row is searched by call index because sorting may have moved the last
                // appended row.
                var rowGrid = GridRowFromModelProtocolRow(_modelsProtocol[_modelsProtocol.Count - 1]);

                dgParams.CurrentCell = rowGrid.Cells[0];
                dgParams.FirstDisplayedScrollingRowIndex = rowGrid.Index;
            }
        }

        public void Append(List<ModelsProtocolRow> modelsProtocol, Dictionary<uint, Dictionary<int, object>> approximationMap, int startIndex = 0)
        {
            // Invoke blocks the calling thread until the UI thread has finished the append.
            if (this.InvokeRequired)
            {
                Invoke(new AppendDelegate(AppendInternal), new object[] { modelsProtocol, approximationMap, startIndex });
            }
            else
            {
                AppendInternal(modelsProtocol, approximationMap, startIndex);
            }
        }

        private bool IsApproximationCol(DataGridViewColumn col)
        {
            // Columns whose Info() is null count as not being approximation columns.
            return col.Info() != null && ColumnType.OutputApproximation == col.Info().ColType;
        }

        private List<object[]> Calculate(int rowIndexStart = 0)
        {
            return Calculate(_modelsProtocol, rowIndexStart);
        }

        /// <summary>
        /// Arrays below the current _apprProtocol count are reused, so earlier rows keep their
        /// values and only rows from rowIndexStart are recomputed. For each model i and output j,
        /// the inputs of each row are converted to doubles and evaluated with the algorithm named
        /// by the pair's AlgorithmName.
        /// </summary>
        private List<object[]> Calculate(List<ModelsProtocolRow> modelsProtocol, int rowIndexStart = 0)
        {
            if (modelsProtocol.Count == 0)
            {
                return new List<object[]>();
            }
            // рассчитываем производные столбцы по формуле
            int totalOutParams = 0;
            foreach (var item in modelsProtocol[0])
            {
                totalOutParams += item.OutParams.Count;
            }
            var rowsApproximationResult = new List<object[]>();
            // The loop runs to Count inclusive, so the list ends with one spare array.
            for (int i = 0; i <= modelsProtocol.Count; i++)
            {
                rowsApproximationResult.Add(_apprProtocol != null && i < _apprProtocol.Count ? _apprProtocol[i] : new object[totalOutParams]);
            }
            var outParamsCount = OutParamsCount;
            var inputParams = new double[InParamsCount];
            var models = _modelUnions.Values.ToList();
            var firstModelUnion = FirstModelUnion;
            for (int i = 0; i < modelsProtocol[0].Count; i++)
            {
                var modelUnion = models[i];
                int colIndex = 0;
                for (int j = 0; j < outParamsCount; j++)
                {
                    // The name chosen from the first output's list is used to index every output's
                    // list.
                    var algorithm = modelUnion.ApprModel.AlgorithmList[j][modelUnion.AlgorithmName];
                    for (int k = rowIndexStart; k < modelsProtocol.Count; k++)
                    {
                        var inParams = modelsProtocol[k][i].InParams;
                        // One buffer, sized from the first model's first row, is refilled for each
                        // row.
                        for (int l = 0; l < inParams.Count; l++)
                        {
                            inputParams[l] = Convert.ToDouble(inParams[l]);
                        }
                        // The result passes through the first pair's GetMappingObj with the
                        // position after all inputs, e.g. 3 inputs and output 1 give 4; colIndex
                        // restarts at 0 for each model.
                        rowsApproximationResult[k][colIndex] = firstModelUnion.ApprModel.GetMappingObj(inParams.Count + j, SelteRexModel.Calculate(algorithm, inputParams, colIndex));
                    }
                    colIndex++;
                }
            }
            return rowsApproximationResult;
        }

        /// <summary>
        /// Index 0 strips " (Δ,%)" and any other index appends it, so each change of selection must
        /// call this once per column or the suffix repeats.
        /// </summary>
        private void SetApprColCaption(DataGridViewColumn col, bool autoWidth = false)
        {
            string defaultApprColCaption = " (Δ,%)";
            if (cmbApprDataShowType.SelectedIndex == 0)
            {
                col.HeaderText = col.HeaderText.Replace(defaultApprColCaption, "");
            }
            else
            {
                col.HeaderText += defaultApprColCaption;
            }
            if (autoWidth)
            {
                using (Graphics gr = dgParams.CreateGraphics())
                {
                    SizeF size = gr.MeasureString(col.HeaderText, col.DefaultCellStyle.Font ?? dgParams.Font);
                    // Example: a header measuring 180 pixels on a 150-pixel column exceeds 120, so
                    // the width becomes 210.
                    if (size.Width > col.Width - 30)
                    {
                        col.Width = (int)size.Width + 30;
                    }
                }
            }
        }

        /// <summary>
        /// Non-string values are converted through their displayed text, so the result follows the
        /// column format; null and strings pass through unchanged.
        /// </summary>
        private object GetCellValue(DataGridViewCell cell)
        {
            var value = cell.Value;
            if (value != null && !(value is string))
            {
                return Convert.ToDouble(cell.FormattedValue);
            }
            return value;
        }

        /// <summary>
        /// Reads the call index from column 0, logging assertions for a non-number, NaN, infinity
        /// or fraction; a fraction is truncated, and a null row or non-number gives -1.
        /// </summary>
        private int RowCallIndex(DataGridViewRow row)
        {
            if (row == null)
            {
                return -1;
            }
            var value = GetCellValue(row.Cells[0]);
            if (!(value is double))
            {
                SharedLog.AddToLogAssert("dlgApproximationСompare.RowCallIndex - в ячейке должно быть число. Возможно, не та ячейка.");
            }
            else
            {
                var d = ((double)value);
                if (double.IsNaN(d) || double.IsInfinity(d))
                {
                    SharedLog.AddToLogAssert("dlgApproximationСompare.RowCallIndex - в ячейке должно быть нормальное число, а не бесконечность и не NaN. Возможно, не та ячейка.");
                }
                else
                {
                    SharedLog.AddToLogAssertIf("dlgApproximationСompare.RowCallIndex - в ячейке должно быть целое число. Возможно, не та ячейка.", d - (int)d != 0.0);
                    return (int)d;
                }
            }
            return -1;
        }

        private int RowCallIndex(int rowIndex)
        {
            return RowCallIndex(dgParams.Rows[rowIndex]);
        }

        /// <summary>
        /// 0 while empty; otherwise the call index of the last appended set, which need not be the
        /// largest.
        /// </summary>
        public int LastCallIndex
        {
            get
            {
                if (_modelsProtocol.Count == 0)
                {
                    return 0;
                }
                return _modelsProtocol[_modelsProtocol.Count - 1].CallIndex;
            }
        }

        /// <summary>
        /// Recomputes approximations from rowIndexStart, then rewrites the approximation cells.
        /// </summary>
        public void RecalculateApprCols(int rowIndexStart = 0)
        {
            _apprProtocol = Calculate(rowIndexStart);
            FillApprCols(rowIndexStart);
        }

        private DataGridViewRow GridRowFromCallIndex(int callIndex)
        {
            // Linear scan comparing each row's Tag call index; null when none matches.
            foreach (DataGridViewRow row in dgParams.Rows)
            {
                if (callIndex == ((ModelsProtocolRow)row.Tag).CallIndex)
                {
                    return row;
                }
            }
            return null;
        }

        private DataGridViewRow GridRowFromModelProtocolRow(ModelsProtocolRow protocolRow)
        {
            return GridRowFromCallIndex(protocolRow.CallIndex);
        }

        private void FillApprCols()
        {
            FillApprCols(0);
        }

        /// <summary>
        /// Walks every grid row and reaches its data through the map by call index, so it still
        /// pairs rows correctly after sorting; a call index missing from the map throws.
        /// </summary>
        private void FillApprCols(int rowIndexStart)
        {
            lock (_objFillApprColsLocker)
            {
                var rowsApproximationResult = _apprProtocol;
                var errLimit = (double)nudErrLimit.Value;
                for (int i = 0; i < dgParams.Rows.Count; i++)
                {
                    var row = dgParams.Rows[i];
                    var callIndex = RowCallIndex(i);
                    var rowProtocolIndex = _modelsProtocolMap[callIndex];
                    var apprRow = rowsApproximationResult[rowProtocolIndex];
                    for (int j = 0; j < apprRow.Length; j++)
                    {
                        // Example: j = 0 writes column 2 against output column 1, j = 1 writes
                        // column 4 against column 3.
                        var colIndex = j * 2 + 2;
                        var apprValue = apprRow[j];
                        var apprCell = row.Cells[colIndex];
                        object outValue = row.Cells[colIndex - 1].Value;
                        var colOut = dgParams.Columns[colIndex];
                        // colOut is the approximation column; its ColumnInfo shares model and
                        // parameter with the output column beside it.
                        var strout = colOut.Info().Parameter.isString;
                        // String outputs and empty output cells give delta 0; otherwise apprValue
                        // must be a boxed double for the cast.
                        var delta = (outValue == null || strout) ? 0 : nmMathHelper.CalcError(Convert.ToDouble(outValue), (double)apprValue, false, 3);
                        if (cmbApprDataShowType.SelectedIndex == 0)
                        {
                            apprCell.Value = apprValue;
                        }
                        else
                        {
                            if (outValue == null || strout)
                            {
                                apprCell.Value = "—";
                            }
                            else
                            {
                                apprCell.Value = delta;
                            }
                        }
                        // Calls dated no later than the model's approximation DateExe keep the
                        // column background; later ones get the highlight for new calls.
                        apprCell.Style.BackColor = row.Info().Date <= colOut.Info().ModelUnion.ProjModel.ApproximationModel.DateExe ? colOut.DefaultCellStyle.BackColor : nmSharedConst.iosoDataGridViewCellStyles.ParamOutNewCalcAppr_BackColor;
                        // Example: with limit 3.0 a delta of -4.2 has magnitude 4.2 > 3.0 and
                        // turns brown; delta 0 is always within the limit.
                        var clr = errLimit < Math.Abs(delta) ? ParamOutApproximationForeColor_Value : ParamOutApproximationForeColor_ValueNoError;
                        // The colour is assigned only when it differs, so unchanged cells are not
                        // restyled.
                        if (clr != apprCell.Style.ForeColor)
                        {
                            apprCell.Style.ForeColor = clr;
                        }
                    }
                }

                // Cell values changed, so an active sort is applied again.
                if (dgParams.SortOrder != SortOrder.None && dgParams.SortedColumn != null)
                {
                    dgParams.Sort(dgParams.SortedColumn, dgParams.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending);
                }
            }
        }

        /// <summary>
        /// 0 and null when no pairs exist; otherwise the first entry in the dictionary's
        /// enumeration.
        /// </summary>
        private uint FirstModelID => _modelUnions.Count == 0 ? 0 : _modelUnions.Keys.ToArray()[0];
        private ModelUnion FirstModelUnion => _modelUnions.Count == 0 ? null : _modelUnions.Values.ToArray()[0];

        public delegate void NeedUpdateApprModelEventHandler(object sender, uint modelId);
        public event NeedUpdateApprModelEventHandler NeedUpdateApprModel;

        /// <summary>
        /// Fires only with at least one pair and a subscriber, passing the first model's ID.
        /// </summary>
        private void RaiseNeedUpdateApprModel()
        {
            if (_modelUnions.Count == 0)
                return;
            if (NeedUpdateApprModel != null)
            {
                NeedUpdateApprModel?.Invoke(this, FirstModelID);
            }
        }

        public delegate void NeedAutoUpdateApprModelEventHandler(object sender, uint modelId);
        public event NeedAutoUpdateApprModelEventHandler NeedAutoUpdateApprModel;
        /// <summary>
        /// Same rule as the manual update event: first model's ID, only with pairs and a
        /// subscriber.
        /// </summary>
        private void RaiseNeedAutoUpdateApprModel()
        {
            if (_modelUnions.Count == 0)
                return;
            if (NeedAutoUpdateApprModel != null)
            {
                NeedAutoUpdateApprModel?.Invoke(this, _modelUnions.Keys.ToArray()[0]);
            }
        }

        #region handlers
        /// <summary>
        /// A visible non-modal form is hidden and the close cancelled, so the instance and its rows
        /// survive for later showing; modal or disposed forms close normally.
        /// </summary>
        private void dlgApproximationCompare_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Modal || IsDisposed)
            {
                return;
            }
            if (Visible)
            {
                Hide();
                e.Cancel = true;
            }
        }

        private void cmbApprDataShowType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A full recalculation runs once for each approximation column found.
            foreach (DataGridViewColumn col in dgParams.Columns)
            {
                if (IsApproximationCol(col))
                {
                    SetApprColCaption(col, false);
                    RecalculateApprCols();
                }
            }
        }

        private void pbUpdateApprModel_Click(object sender, EventArgs e)
        {
            RaiseNeedUpdateApprModel();
        }

        private void pbAutoUpdate_Click(object sender, EventArgs e)
        {
            RaiseNeedAutoUpdateApprModel();
        }

        /// <summary>
        /// Only rewrites cells from the existing _apprProtocol with the new limit; exceptions are
        /// logged.
        /// </summary>
        private void nudErrLimit_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                FillApprCols();
            }
            catch (Exception exception)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nudErrLimit_ValueChanged", exception, true);
            }
        }

        /// <summary>
        /// Turning the option on scrolls to the last call at once; turning it off changes nothing.
        /// </summary>
        private void chbxShowLastPoint_CheckedChanged(object sender, EventArgs e)
        {
            ShowLastPointIfNeed();
        }
        #endregion
    }
}
