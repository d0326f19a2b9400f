/*
 * Runs the dialog for creating or editing one output array that is found in the text of a data
 * file. The constructor copies an nmArrayInfo into the controls with _freezeEvents raised. After
 * that, each control handler writes one setting into _ai, calls SelectArray to analyse the viewer
 * text, highlight the array and recompute its statistics, and rolls the setting back if the
 * analysis fails. The result of the last analysis is kept in _lastSelectRet, so the statistics
 * checkboxes can re-parse without analysing again. OK validates the name, the position and
 * overlaps with other elements before it assigns an ID. Any other close copies the snapshot taken
 * at construction back into _ai.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;
using nmTextView;
using nmSharedConst;
using nmGrid;
using nmWinControls;

namespace nmProjSettings
{
    public partial class dlgOutParamArrayNew : Form
    {
        /// <summary>
        /// Viewer whose Text and Lines are analysed, highlighted and scrolled for the array.
        /// </summary>
        private nmTextViewer _textViewer;
        private nmProjInfoCls _projInfo;
        /// <summary>
        /// Data file description that supplies the reference points and the existing arrays used in
        /// the overlap check.
        /// </summary>
        private nmDataFileInfo _dfi;
        /// <summary>
        /// Starts as an empty instance so the parameterless constructor has an object, and is
        /// replaced by the caller's array in the full constructor.
        /// </summary>
        private nmArrayInfo _ai = new nmArrayInfo();
        /// <summary>
        /// Snapshot taken in the constructor and copied back into _ai when the dialog closes
        /// without OK.
        /// </summary>
        private nmArrayInfo _aiOld;
        /// <summary>
        /// ID of the reference point the start line is currently counted from.
        /// RecalcPositionOnRefPointChanged compares against it, and it is updated only after that
        /// recalculation.
        /// </summary>
        private uint _idStartingRefPointOld;

        // Состояние
        private bool _freezeEvents;

        // Неперемнные флаги и переменные
        private bool _nudArrayCols_ValueChanged_called = false;
        /// <summary>
        /// Each of these flags is set while its own handler runs, so a value the handler writes
        /// back during a rollback does not start the same handler again.
        /// </summary>
        private bool _nudLineNumberBegin_ValueChanged_called = false;
        private bool _nudArrayFirstCal_ValueChanged_called = false;
        private bool _cbxArrayMultiDelimiters_CheckedChanged_called = false;
        private bool _dfArrayColDelimiters_TextChanged_called = false;
        private bool _nudArrayRows_ValueChanged_called = false;

        /// <summary>
        /// Result of the most recent SelectArrayInternal call. The failure value has ok false and
        /// start index -1, and ok is false until an analysis succeeds.
        /// </summary>
        private (bool ok, int freeCols, List<ArrayRowRange> rows, int startLineCharIndex) _lastSelectRet = (false, 0, new List<ArrayRowRange>(), -1);

        public dlgOutParamArrayNew()
        {
            // The designer leaves placeholder text in the name and description boxes, so they are
            // cleared after the controls are built.
            InitializeComponent();
            // Help setup has to run after InitializeComponent, because it overwrites the help
            // namespace that the designer assigned.
            InitHelpTextValuesnmProjSettingsdlgModelNew();

            dfArrName.Text = "";
            dfArrDesc.Text = "";
        }

        private void InitHelpTextValuesnmProjSettingsdlgModelNew()
        {
            // Help file path comes from the current interface language. The page is then chosen by
            // topic keyword.
            this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            this.helpProvider.SetHelpString(this, "");
            this.helpProvider.SetHelpNavigator((Control)this, HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword((Control)this, nmMUI.nmMUISupportHelp.nmProjSettings_dlgOutParamArrayNew_helpProvider_HelpKeyword1);
        }

        /// <summary>
        /// The caller passes row and column counts and their autodetect flags separately, because
        /// _ai does not hold the counts shown in the up-downs.
        /// </summary>
        public dlgOutParamArrayNew(nmTextViewer textView, nmProjInfoCls projInfo, nmDataFileInfo dfi, nmArrayInfo ai, int rows, int cols, bool autoRows, bool autoCols) : this()
        {
            // Assigning control values below would fire their handlers, which call SelectArray on
            // a half-filled dialog. The finally block lowers the flag even when setup throws.
            _freezeEvents = true;
            try
            {
                _textViewer = textView;
                _projInfo = projInfo;
                _dfi = dfi;

                _ai = ai;
                // Taken before any handler can change _ai, so cancelling restores exactly what the
                // caller passed in.
                _aiOld = ai.CreateCopy();
                _idStartingRefPointOld = _ai.StartingRefPointID;

                dfArrName.Text = ai.Name;
                dfArrDesc.Text = ai.Description;

                RefPointsUpdate(dfi.RefPoints);

                // Index 0 of the combo is the synthetic top-of-file entry, so the ref point at
                // collection position 2 appears at combo index 3.
                cmbRefPointBegin.SelectedIndex = (ai.StartingRefPointID == 0) ? 0 : dfi.RefPoints.IndexOf(ai.StartingRefPointID) + 1;
                // _ai stores the line as zero-based and the up-down shows it one-based, so a
                // stored 0 is displayed as 1. Every handler converts the same way.
                nudLineNumberBegin.Value = ai.StartingLineNumber + 1;

                nudArrayFirstCol.Value = ai.StartingColumn + 1;

                cbxArrayColsAutodetect.Checked = autoCols;
                nudArrayCols.Value = cols;
                // The manual count can be edited only when autodetect is off. The autodetect
                // handlers keep this pairing.
                nudArrayCols.Enabled = !autoCols;

                cbxArrayRowAutodetect.Checked = autoRows;
                nudArrayRows.Value = rows;
                nudArrayRows.Enabled = !autoRows;

                // The delimiter characters are shown as one string, and
                // dfArrayColDelimiters_TextChanged turns the text back into a char array.
                dfArrayColDelimiters.Text = new string(ai.ColDelimiters);
                cbxArrayMultiDelimiters.Checked = ai.MultiDelimiters;

                cbxSD.Checked = ai.StandardDeviationChecked != 0;
                cbxSDFullSample.Checked = ai.StandardDeviationFullSample;
                cbxAverage.Checked = ai.AverageChecked != 0;
                cbxMin.Checked = ai.MinChecked != 0;
                cbxMax.Checked = ai.MaxChecked != 0;

                // Blank labels make the Array* value properties return NaN until statistics have
                // been computed.
                lblSdVal.Text = lblAverageVal.Text = lblMinVal.Text = lblMaxVal.Text = "";

                // На случай, если пользователь уже выбирал массив, с предыдущим диалогом Довыбора массива
                // и настройками и координатами массива
                if (_lastSelectRet.ok)
                {
                    // Re-parses from the character index saved by the last successful analysis and
                    // refreshes the statistics labels.
                    ReloadArray(_lastSelectRet.startLineCharIndex);
                }
            }
            catch (Exception ex)
            {
                // Setup errors are logged and do not propagate, so the dialog can still open with
                // whatever fields were filled.
                SharedLog.AddToLog("Конструктор dlgOutParamArrayNew", ex);
            }
            finally
            {
                _freezeEvents = false;
            }            
        }

        /// <summary>
        /// The same object that the handlers edit in place, with the ID assigned by OK.
        /// </summary>
        public nmArrayInfo ArrayInfo => _ai;

        public Boolean ArrayStandardDeviationChecked => cbxSD.Checked;
        public Boolean ArrayAverageChecked => cbxAverage.Checked;
        public Boolean ArrayMinChecked => cbxMin.Checked;
        public Boolean ArrayMaxChecked => cbxMax.Checked;

        /// <summary>
        /// Each of these properties parses the text written by RecalcArrStatistics back into a
        /// double. Empty text gives NaN, so a caller can tell "not computed" from zero.
        /// </summary>
        public double ArrayStandardDeviation => !string.IsNullOrEmpty(lblSdVal.Text) ? double.Parse(lblSdVal.Text) : double.NaN;
        public double ArrayAverage => !string.IsNullOrEmpty(lblAverageVal.Text) ? double.Parse(lblAverageVal.Text) : double.NaN;
        public double ArrayMin => !string.IsNullOrEmpty(lblMinVal.Text) ? double.Parse(lblMinVal.Text) : double.NaN;
        public double ArrayMax => !string.IsNullOrEmpty(lblMaxVal.Text) ? double.Parse(lblMaxVal.Text) : double.NaN;

        //----------------------------------

        private void RefPointsUpdate(nmRefPointCln refPoints)
        {
            // The first item is a synthetic ref point with ID 0 that stands for the top of the
            // file. Every real ref point therefore sits one index higher than in the collection.
            cmbRefPointBegin.Items.Clear();
            var rpTopRef = new nmRefPoint
            {
                Name = nmRefPointConst.csRefPointTopOfFile,
                ID = 0,
            };
            cmbRefPointBegin.Items.Add(rpTopRef);

            foreach (nmRefPoint rp in refPoints)
            {
                cmbRefPointBegin.Items.Add(rp);
            }
        }

        /// <summary>
        /// Keeps the start line pointing at the same text line when the reference point changes, by
        /// re-expressing the relative offset against the new reference line.
        /// </summary>
        private void RecalcPositionOnRefPointChanged()
        {
            uint idStartingRefPoint_WasOrNow = _ai.StartingRefPointID;
            if (idStartingRefPoint_WasOrNow == _idStartingRefPointOld)
            {
                // Nothing to shift when the reference point did not actually change.
                return;
            }

            // The top of the file (ID 0) counts as line -1, so a line number relative to it equals
            // the absolute line index.
            int posRefPointNameOld = -1;
            int posRefPointName = -1;
            if (_idStartingRefPointOld != 0)
            {
                posRefPointNameOld = PosRefPointLine(_idStartingRefPointOld);
            }

            if (idStartingRefPoint_WasOrNow != 0)
            {
                posRefPointName = PosRefPointLine(idStartingRefPoint_WasOrNow);
            }


            _ai.StartingLineNumber = (int)nudLineNumberBegin.Value + posRefPointNameOld - posRefPointName - 1;
            // This assignment is not frozen, so nudLineNumberBegin_ValueChanged runs whenever the
            // displayed number changes and reselects the array with the new offset.
            nudLineNumberBegin.Value = _ai.StartingLineNumber + 1;
        }

        private int PosRefPointLine(uint idRefPoint)
        {
            // Line index of the given ref point in the viewer text, as found by the rich-edit
            // helper.
            return nmRichEditHelper.GetLineIndexFromRefPoint(_textViewer, _dfi, idRefPoint);
        }

        private nmArrayVal ParseArray(int startLineCharIndex)
        {

            // Parses the values from the whole viewer text, starting at the given character index.
            // It uses the current delimiters, multi-delimiter flag, fixed row count, start column
            // and column count from _ai, and discards both out values.
            return new nmArrayVal(_textViewer.Text,
                startLineCharIndex,
                out _, out _,
                _ai.ColDelimiters, _ai.MultiDelimiters,
                _ai.FixedRows, _ai.StartingColumn, _ai.Columns.Count);
        }

        /// <summary>
        /// Считать значения выбранного массива и рассчитать статистику
        /// </summary>
        private void ReloadArray(int startLineCharIndex)
        {
            // Считать значения выбранного массива
            _ai.DefaultVal = ParseArray(startLineCharIndex);

            // Рассчитать статистику
            RecalcArrStatistics();
        }

        /// <summary>
        /// All four statistics are always requested, whichever checkboxes are ticked. Errors are
        /// logged and leave the labels unchanged.
        /// </summary>
        private void RecalcArrStatistics(nmArrayVal arrVal)
        {
            try
            {
                nmArrayInfoStatistics.StatFlags statFlags = nmArrayInfoStatistics.StatFlags.StandardDeviationStdOrVar | 
                    nmArrayInfoStatistics.StatFlags.Average | nmArrayInfoStatistics.StatFlags.Min | nmArrayInfoStatistics.StatFlags.Max;
                // The full-sample flag in _ai selects the divisor for the deviation: n when set,
                // n-1 otherwise (as the checkbox tooltip says).
                var stat = nmArrayInfoStatistics.ComputeStatistics(arrVal, statFlags, _ai.StandardDeviationFullSample);
                lblSdVal.Text = nmMathHelper.SmartRound(stat.StdDev, 999).ToString();
                lblAverageVal.Text = nmMathHelper.SmartRound(stat.Average, 999).ToString();
                lblMinVal.Text = nmMathHelper.SmartRound(stat.Min, 999).ToString();
                lblMaxVal.Text = nmMathHelper.SmartRound(stat.Max, 999).ToString();
                // The symbol follows the checkbox: σ for the full-sample deviation and s for the
                // sample one.
                lblSdEqualSign.Text = cbxSDFullSample.Checked ? "σ =" : "s =";
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("dlgOutParamArrayNew.RecalcArrStatistics", ex);
            }
        }

        private void RecalcArrStatistics()
        {
            // Relies on ReloadArray or the constructor having stored an nmArrayVal in DefaultVal,
            // because the cast fails otherwise and the error is logged.
            RecalcArrStatistics((nmArrayVal)_ai.DefaultVal);
        }

        /// <summary>
        /// Обрабатывает весь текст в TextView по нахождению массивов и их колонок и строк. 
        /// </summary>
        /// <returns></returns>
        public (bool ok, int freeCols, List<ArrayRowRange> rows, int startLineCharIndex) SelectArrayInternal(bool silence)
        {
            // Every exit assigns _lastSelectRet inside its return expression, so the cache always
            // matches the last answer given.
            try
            {
                // Lines are counted from the start reference point. ID 0 is the top of the file.
                int posRefPointLine = PosRefPointLine(_ai.StartingRefPointID);
                (int arrColCount, List<ArrayRowRange> rows, int startLineCharIndex, int endLineCharIndex) = _ai.AnalyzeArray(_textViewer.Lines, posRefPointLine);

                // Three checks run in order: no array found, start column beyond the columns
                // found, and start column plus requested columns beyond them. For example, 5
                // columns found with start column 3 and 3 requested columns fails the third check,
                // because 3 + 3 > 5.
                if (arrColCount <= 0)
                {
                    // The log entry is always written. The message box appears only when silence
                    // is false, and SelectArray calls with silence true by default.
                    SharedLog.AddToLogAssertIf("dlgOutParamArrayNew.SelectArrayInternal. Массив (по переданным описаниям) не найден.", !silence);
                    if (!silence)
                        nmMessageBox.ShowError(this, string.Format(nmMUI.nmMUISupport.csFileTemplateArrayNotFound, _ai.Name).Replace('\t', ' '), nmMUI.nmMUISupport.csFileTemplateArrayNotFoundCaption);
                    return _lastSelectRet = (false, 0, new List<ArrayRowRange>(), -1);
                }
                else if (_ai.StartingColumn >= arrColCount)
                {
                    // Недостаточно колонок. Первая ожидается колонка с порядковым номером {0}
                    SharedLog.AddToLogAssertIf($"dlgOutParamArrayNew.SelectArrayInternal. Слишком большой отступ, т.е. начальный номер колонки ({_ai.StartingColumn}). Для этого недостаточно колонок ({arrColCount}) обнаружено в строке.", !silence);
                    if (!silence)
                        nmMessageBox.ShowError(this, $"Недостаточно колонок: {arrColCount}. Первой ожидается колонка с порядковым номером {_ai.StartingColumn + 1}.", nmMUI.nmMUISupport.csFileTemplateArrayNotFoundCaption);
                    return _lastSelectRet = (false, 0, new List<ArrayRowRange>(), -1);
                }
                else if (_ai.StartingColumn + _ai.Columns.Count > arrColCount)
                {
                    SharedLog.AddToLogAssertIf($"dlgOutParamArrayNew.SelectArrayInternal. Заказанно слишком много колонок ({_ai.Columns.Count}) или слишком большой отступ, т.е. начальный номер колонки ({_ai.StartingColumn}). Для этого недостаточно колонок ({arrColCount}) обнаружено в строке.", !silence);
                    if (!silence)
                        nmMessageBox.ShowError(this, string.Format(nmMUI.nmMUISupport.csFileTemplateArrayMaxColumnsErr, arrColCount, _ai.StartingColumn + 1, _ai.Columns.Count), nmMUI.nmMUISupport.csFileTemplateArrayNotFoundCaption);
                    return _lastSelectRet = (false, 0, new List<ArrayRowRange>(), -1);
                }


                // Only the column count of the reference line is used here.
                int colCount = _ai.AnalyzeColumnsInLine(_textViewer.Lines, posRefPointLine).Item1;
                // Both values are character indexes, so this is positive when the array spans
                // text. Highlighting runs only in that case.
                int rowCount = endLineCharIndex - startLineCharIndex;

                if (colCount >= 0 && rowCount > 0)
                {
                    var vpos = ArrayPosGet(silence);
                    if (vpos == null)
                    {
                        // A position that cannot be computed fails the whole selection, even
                        // though the array itself was found.
                        return _lastSelectRet = (false, 0, new List<ArrayRowRange>(), -1);
                    }

                    // Colours the array span in the viewer and then scrolls it into view.
                    nmRichEditHelper.ToColorArray(_textViewer, vpos, true, _ai);

                    // Разместить выбранный массив в области видимости (по возможности)
                    _textViewer.Select(_ai);
                }

                // Считать значения выбранного массива
                ReloadArray(startLineCharIndex);


                // freeCols holds the total column count found, and UpdateAutodetectedVals
                // subtracts the start column from it.
                return _lastSelectRet = (true, arrColCount, rows, startLineCharIndex);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("dlgOutParamArrayNew.SelectArray", ex);
                nmMessageBox.ShowError(this, nmProjInfoHelper.CrashInfoMsgExtract(ex.Message), nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption);

                return _lastSelectRet = (false, 0, new List<ArrayRowRange>(), -1);
            }
        }

        /// <summary>
        /// Обрабатывает весь текст в TextView по нахождению массивов и их колонок и строк. 
        /// </summary>
        /// <returns></returns>
        public (bool ok, int freeCols, List<ArrayRowRange> rows, int startLineCharIndex) SelectArray(bool silence = true)
        {
            // When selection fails, the viewer is still moved to the array's stored position, so
            // the user sees where the analysis looked.
            var retVal = SelectArrayInternal(silence);
            if (!retVal.ok)
            {
                _textViewer.Select(_ai);
            }

            return retVal;
        }

        /// <summary>
        /// Turns _ai into a text span, using cached viewer lines and the ref point positions.
        /// Exceptions become null and are shown as a warning only when silence is false.
        /// </summary>
        private nmElemTextPos ArrayPosGet(bool silence = false)
        {
            try
            {
                var defaultColumnPos = nmRichEditHelper.ArrayPosGet(nmRichEditHelper.GetLinesCash(_textViewer), nmRichEditHelper.RefPointPosClnGet(_textViewer, _dfi.RefPoints), _dfi.RefPoints, _ai);
                return defaultColumnPos;
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("dlgOutParamArrayNew.ArrayPosGet", ex, !silence);
                if (!silence)
                    nmMessageBox.ShowWarning(this, ex.Message.Replace('\t', ' '), nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption);
                return null;
            }
        }

        /// <summary>
        /// Validates in order: name is unique in the project, position is computable and
        /// non-negative, no overlap with another element. The first failure stops the OK.
        /// </summary>
        protected bool BeforeEndDialogOk()
        {
            bool retVal = _projInfo.CheckNewArrayName(_ai);
            if (!retVal)
            {
                // В контейнере элементов проекта уже есть элемент {_arrInfo.Name}  Укажите другое название массива.
                nmMessageBox.ShowError(this, nmMUI.nmMUISupport.dlgArrayNewNameAlreadyPresentErrorText, nmMUI.nmMUISupport.dlgArrayNewNameAlreadyPresentErrorCaption);
                return false;
            }



            var vpos = ArrayPosGet();
            // Null comes from ArrayPosGet, which has already shown its own warning. Negative start
            // or length is rejected without a message.
            if (vpos == null || vpos.iStart < 0 || vpos.iLen < 0)
                return false;

            try
            {
                // The position of this array's ID among the file's array keys is passed to the
                // intersection check. For an array not yet in the collection, List.IndexOf gives
                // -1.
                var existElem = nmRichEditHelper.ArrayPosIntersectCln(_textViewer, _dfi, vpos, _dfi.Arrays.Keys.ToList().IndexOf(_ai.ID), false);
                if (existElem != null)
                {
                    // The message names the kind of element that overlaps: array, ref point or an
                    // unknown-element marker.
                    nmMessageBox.ShowWarning(this,
                        string.Format(nmMUI.nmMUISupport.dlgArrayNewCoorIntersectErrorText, (existElem is nmArrayInfo ? nmMUI.nmMUISupport.dlgArrayNewCoorIntersectErrorElemArrText : ((existElem is nmRefPoint) ? nmMUI.nmMUISupport.dlgArrayNewCoorIntersectErrorElemRefPointText : "[UNKNOWN ELEMENT]")), existElem),
                        nmMUI.nmMUISupport.dlgArrayNewCoorIntersectErrorCaption);
                    return false;
                }
            }
            catch (Exception ex)
            {
                nmMessageBox.ShowWarning(this, ex.Message.Replace("\t", " "));
                return false;
            }


            // Ставим выделение на массив и вычисляем базовые параметры массива
            this.SelectArray();

            return true;
        }

        /// <summary>
        /// Copies autodetected counts into the up-downs under _freezeEvents. The previous freeze
        /// value is restored afterwards, not simply cleared, so a caller that is already frozen
        /// stays frozen.
        /// </summary>
        private bool UpdateAutodetectedVals((bool ok, int freeCols, List<ArrayRowRange> rows, int startLineCharIndex) val)
        {
            if (!val.ok)
                return false;

            var freezeCache = _freezeEvents;
            _freezeEvents = true;
            try
            {
                if (cbxArrayColsAutodetect.Checked)
                {
                    // Example: 6 columns found with start column 2 shows 4. A result below the
                    // up-down Minimum of 1 throws ArgumentOutOfRangeException, and the catch turns
                    // that into false, which makes callers roll back.
                    nudArrayCols.Value = val.freeCols - _ai.StartingColumn;
                }

                if (cbxArrayRowAutodetect.Checked)
                {
                    // Number of row ranges found, subject to the same Minimum of 1.
                    nudArrayRows.Value = val.rows.Count;
                }

                return true;
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.UpdateAutodetectedVals", ex);
                return false;
            }
            finally
            {
                _freezeEvents = freezeCache;
            }
        }

        //----------------------------------

        private void dfArrName_TextChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // Name and description are written straight into _ai with no analysis, and OK checks
            // the name for uniqueness.
            _ai.Name = dfArrName.Text;
        }

        private void dfArrDesc_TextChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            _ai.Description = dfArrDesc.Text;
        }

        private void cbxArrayColsAutodetect_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // The column up-down is editable only while autodetect is off.
            nudArrayCols.Enabled = !cbxArrayColsAutodetect.Checked;

            // Kept so the previous list can be put back if the new setting cannot be applied.
            var cachedAiColumns = _ai.Columns;

            if (cbxArrayColsAutodetect.Checked)
            {
                // An empty column list means "autodetect": ParseArray then receives 0 columns.
                _ai.Columns = new List<string>();
            }
            else
            {
                int val = (int)nudArrayCols.Value;
                var newAiColumns = new List<string>();
                // Manual mode builds one column name per column, "1" to "N", so Columns.Count
                // becomes the count shown in the up-down.
                for (int indexCol = 1; indexCol <= val; indexCol++)
                {
                    newAiColumns.Add(indexCol.ToString());
                }

                _ai.Columns = newAiColumns;
            }


            (bool ok, int freeCols, List<ArrayRowRange> rows, int startLineCharIndex) = SelectArray();
            // The up-down value is not reverted here, only _ai.Columns.
            if (!ok || !UpdateAutodetectedVals((ok, freeCols, rows, startLineCharIndex)))
            {
                _ai.Columns = cachedAiColumns;
            }
        }

        private void nudArrayCols_ValueChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            if (_nudArrayCols_ValueChanged_called)
                return;

            _nudArrayCols_ValueChanged_called = true;

            try
            {
                int colCountOld = _ai.Columns.Count;
                // With autodetect on, the target is 0 columns, which matches the empty list used
                // for autodetect.
                int colCount = cbxArrayColsAutodetect.Checked ? 0 : (int)nudArrayCols.Value;
                if (colCountOld == colCount)
                {
                    // Returning here still runs the finally, which clears the re-entry flag.
                    return;
                }

                var aiColumnsOld = _ai.Columns;

                if (cbxArrayColsAutodetect.Checked)
                {
                    _ai.Columns = new List<string>();
                }
                else
                {
                    List<string> newAiColumns = new List<string>(aiColumnsOld);
                    if (colCount > colCountOld)
                    {
                        // New names continue from the old count. Going from 2 to 4 columns appends
                        // "2" and "3".
                        for (int i = colCountOld; i < colCount; i++)
                        {
                            newAiColumns.Add(i.ToString());
                        }
                    }
                    else if (colCount < colCountOld)
                    {
                        // Shrinking keeps the first colCount names.
                        newAiColumns = newAiColumns.GetRange(0, colCount);
                    }
                    _ai.Columns = newAiColumns;
                }

                var ret = SelectArray();


                // Writes to the up-down below must not re-enter this handler through the events.
                var freezeCache = _freezeEvents;
                _freezeEvents = true;
                try
                {
                    if (ret.ok)
                    {
                        if (cbxArrayColsAutodetect.Checked)
                        {
                            nudArrayCols.Value = ret.freeCols - _ai.StartingColumn;
                        }
                    }
                    else
                    {
                        _ai.Columns = aiColumnsOld;
                        // The up-down cannot show 0, so an empty (autodetect) list is displayed as
                        // 1.
                        nudArrayCols.Value = aiColumnsOld.Count == 0 ? 1 : aiColumnsOld.Count;
                    }
                }
                catch (Exception ex)
                {
                    nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.nudArrayCols_ValueChanged after SelectArray", ex);
                }
                finally
                {
                    _freezeEvents = freezeCache;
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.nudArrayCols_ValueChanged", ex);
            }
            finally
            {
                _nudArrayCols_ValueChanged_called = false;
            }
        }

        private void nudLineNumberBegin_ValueChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            if (_nudLineNumberBegin_ValueChanged_called)
                return;

            _nudLineNumberBegin_ValueChanged_called = true;

            try
            {
                var rowStartOld = _ai.StartingLineNumber;
                _ai.StartingLineNumber = (int)nudLineNumberBegin.Value - 1;

                var ret = SelectArray();
                if (!ret.ok || !UpdateAutodetectedVals(ret))
                {
                    _ai.StartingLineNumber = rowStartOld;
                    // Rolls back both the stored line and the display. The re-entry flag stops
                    // this assignment from running the handler again.
                    nudLineNumberBegin.Value = rowStartOld + 1;
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.cbxColsAutodetect_CheckedChanged", ex);
            }
            finally
            {
                _nudLineNumberBegin_ValueChanged_called = false;
            }
        }

        private void cmbVPosRefPointBegin_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // Items are nmRefPoint objects, including the synthetic top-of-file entry with ID 0.
            _ai.StartingRefPointID = ((nmRefPoint)cmbRefPointBegin.SelectedItem).ID;
            RecalcPositionOnRefPointChanged();

            // Must follow the recalculation, because RecalcPositionOnRefPointChanged compares the
            // new ID against this field.
            _idStartingRefPointOld = _ai.StartingRefPointID;
        }

        private void nudArrayFirstCol_ValueChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            if (_nudArrayFirstCal_ValueChanged_called)
                return;

            _nudArrayFirstCal_ValueChanged_called = true;

            try
            {
                var colFirstOld = _ai.StartingColumn;
                // The one-based displayed column becomes the zero-based StartingColumn that
                // SelectArrayInternal checks against the columns found.
                _ai.StartingColumn = (int)nudArrayFirstCol.Value - 1;

                var ret = SelectArray();
                if (!ret.ok || !UpdateAutodetectedVals(ret))
                {
                    _ai.StartingColumn = colFirstOld;
                    nudArrayFirstCol.Value = colFirstOld + 1;
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.nudArrayFirstCal_ValueChanged", ex);
            }
            finally
            {
                _nudArrayFirstCal_ValueChanged_called = false;
            }
        }

        private void cbxArrayMultiDelimiters_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            if (_cbxArrayMultiDelimiters_CheckedChanged_called)
                return;

            _cbxArrayMultiDelimiters_CheckedChanged_called = true;

            try
            {
                bool _multiDelimitersOld = _ai.MultiDelimiters;
                bool _multiDelimiters = cbxArrayMultiDelimiters.Checked;
                if (_multiDelimitersOld == _multiDelimiters)
                {
                    return;
                }

                _ai.MultiDelimiters = _multiDelimiters;
                var ret = SelectArray();
                if (!ret.ok || !UpdateAutodetectedVals(ret))
                {
                    // Restores _ai and the checkbox in one chained assignment. The re-entry flag
                    // ignores the resulting CheckedChanged.
                    cbxArrayMultiDelimiters.Checked = _ai.MultiDelimiters = _multiDelimitersOld;
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.cbxArrayMultiDelimiters_CheckedChanged", ex);
            }
            finally
            {
                _cbxArrayMultiDelimiters_CheckedChanged_called = false;
            }
        }

        private void dfArrayColDelimiters_TextChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            if (_dfArrayColDelimiters_TextChanged_called)
                return;

            _dfArrayColDelimiters_TextChanged_called = true;

            try
            {
                // The old delimiters are kept as a string so they can be compared with the box
                // text and written back to it.
                var arrayColDelimitersOld = new string(_ai.ColDelimiters);

                var arrayColDelimiters = dfArrayColDelimiters.Text;
                if (arrayColDelimitersOld == arrayColDelimiters)
                {
                    return;
                }

                // Each character in the box is a separate delimiter, and an empty box gives an
                // empty array.
                _ai.ColDelimiters = arrayColDelimiters.ToCharArray();

                var ret = SelectArray();
                if (!ret.ok || !UpdateAutodetectedVals(ret))
                {
                    _ai.ColDelimiters = arrayColDelimitersOld.ToCharArray();
                    dfArrayColDelimiters.Text = arrayColDelimitersOld;
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.dfArrayColDelimiters_TextChanged", ex);
            }
            finally
            {
                _dfArrayColDelimiters_TextChanged_called = false;
            }
        }

        private void nudArrayRows_ValueChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            if (_nudArrayRows_ValueChanged_called)
                return;

            _nudArrayRows_ValueChanged_called = true;

            try
            {
                var fixedRowOld = _ai.FixedRows;
                // -1 marks autodetected rows, and ParseArray receives it through FixedRows.
                int fixedRow = cbxArrayRowAutodetect.Checked ? -1 : (int)nudArrayRows.Value;
                if (fixedRowOld == fixedRow)
                {
                    return;
                }

                _ai.FixedRows = fixedRow;
                var ret = SelectArray();
                if (!ret.ok || !UpdateAutodetectedVals(ret))
                {
                    // Restores _ai and the up-down together. If the old value was -1, the
                    // assignment is below the Minimum of 1 and throws, and the catch below logs
                    // the error.
                    nudArrayRows.Value = _ai.FixedRows = fixedRowOld;
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("dlgOutParamArrayNew.nudArrayRows_ValueChanged", ex);
            }
            finally
            {
                _nudArrayRows_ValueChanged_called = false;
            }
        }

        private void cbxArrayRowAutodetect_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // The row up-down is editable only while autodetect is off.
            nudArrayRows.Enabled = !cbxArrayRowAutodetect.Checked;

            if (cbxArrayRowAutodetect.Checked)
            {
                _ai.FixedRows = -1;
            }
            else
            {
                _ai.FixedRows = (int)nudArrayRows.Value;
            }

            // Unlike the other handlers, a failed selection keeps the new FixedRows.
            var ret = SelectArray();
            if (ret.ok)
            {
                UpdateAutodetectedVals(ret);
            }
        }

        /// <summary>
        /// Has no freeze check. Comparing with _ai makes the assignment in the constructor a no-op,
        /// because it writes the same value _ai already holds.
        /// </summary>
        private void cbxSDFullSample_CheckedChanged(object sender, EventArgs e)
        {
            if (_ai.StandardDeviationFullSample == cbxSDFullSample.Checked)
                return;
            _ai.StandardDeviationFullSample = cbxSDFullSample.Checked;
            // Only recomputes from the already parsed values, because the divisor is the only
            // thing that changes.
            RecalcArrStatistics();
        }

        private void cbxSD_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // Re-parses from the last successful start index. Nothing happens until an analysis
            // has succeeded.
            if (_lastSelectRet.ok)
            {
                // Обновить статистику
                ReloadArray(_lastSelectRet.startLineCharIndex);
            }
        }

        private void cbxAverage_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // Same refresh as the deviation checkbox. The statistics always include all four
            // values.
            if (_lastSelectRet.ok)
            {
                // Обновить статистику
                ReloadArray(_lastSelectRet.startLineCharIndex);
            }
        }

        private void cbxMin_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // Same refresh from the cached start index.
            if (_lastSelectRet.ok)
            {
                // Обновить статистику
                ReloadArray(_lastSelectRet.startLineCharIndex);
            }
        }

        private void cbxMax_CheckedChanged(object sender, EventArgs e)
        {
            if (_freezeEvents) return;

            // Same refresh from the cached start index.
            if (_lastSelectRet.ok)
            {
                // Обновить статистику
                ReloadArray(_lastSelectRet.startLineCharIndex);
            }
        }

        /// <summary>
        /// pbOk has no DialogResult in the designer, so the dialog closes only when validation
        /// passes and OK is set here. If validation throws, the finally skips this and the
        /// exception propagates.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            bool retOk = false;
            try
            {
                retOk = BeforeEndDialogOk();
            }
            finally
            {
                if (retOk)
                {
                    // Only a new array (ID 0) receives a project ID, and an existing array keeps
                    // its own.
                    if (_ai.ID == 0)
                    {
                        _ai.ID = _projInfo.IdNew();
                    }

                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// The handlers write straight into _ai, the object handed to the constructor, so on any
        /// close but OK the snapshot from CreateCopy is copied back into it.
        /// </summary>
        private void dlgOutParamArrayNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                _aiOld.CopyTo(_ai);
            }
        }
    }
}
