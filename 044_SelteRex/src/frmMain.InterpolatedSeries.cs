/*
 * Draws, on a chart, the curves that each algorithm in the Y column's collection computes.
 * DrawInterpolatedData checks grid and form state and works out which columns feed X and Y. It
 * then calls DrawInterpolatedDataAlg once per algorithm, and once more for the power-prepared
 * algorithm while that dialog is open. Each algorithm's points come from one of three collectors,
 * chosen by the selected tab and by whether the chart steps one parameter across a range.
 * DrawInterpolatedDataSeries sorts those points, shifts older copies of the series into fading
 * history series, and adds the new ones. The ClearSeriesHistory overloads shrink each history set
 * to a single empty series.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using lornetroUtils = CalraTo.Utils;
using lornetroSortedDataListElem = CalraTo.Utils.SortedDataListElem;

using lornetroAlgorithmsData = CalraTo.SelteRexModel.Algorithms;
using System.IO.Compression;
using lornetroAlgorithm = CalraTo.SelteRexModel.Algorithms.Algorithm;
using lornetroBarycentricAlgorithms = CalraTo.SelteRexModel.Algorithms.BarycentricBase;

using lornetroSortedDataList = System.Collections.Generic.List<CalraTo.Utils.SortedDataListElem>;
using lornetroSortedDataListDictionary =
  System.Collections.Generic.Dictionary<double, System.Collections.Generic.List<CalraTo.Utils.SortedDataListElem>>;

using dsWaitAction = nmWinControls.frmCustomProgress.vbWaitAction;

using nmRegMUIConst;

namespace SelteRex
{
  public partial class frmMain : Form
  {
    /// <summary>
    /// While true, DrawInterpolatedData returns at once and leaves every interpolated series as it
    /// was.
    /// </summary>
    private bool _freezeDrawInterpolatedData = false;

    /// <summary>
    /// Entry point for redrawing all interpolated series of one chart. The guards run in order and
    /// any of them can end the call silently: frozen, no algorithms, reapproximation off, X slave
    /// or Y column unchecked, or error parameters on the parametric tab. Past the guards, it
    /// resolves the X position and the algorithm collections, draws each algorithm, then refreshes
    /// Pareto, axes, the current row and the coefficient of determination.
    /// </summary>
    private void DrawInterpolatedData(lornetroChartCtl chartCtl, int selectedParamColIndexXSlave, int selectedParamColIndexXSMaster, int selectedParamColIndexY, List<int> selectedParamColIndexes,
      List<DataArrayPoint> ndata, bool reverseAxises)
    {
      try
      {
        if (_freezeDrawInterpolatedData) // Для черчения величины отклонения нужно исключить влияние отрисовки текущего столбца и заморозить состояние
          return;

        if (_model.AlgorithmList.Count == 0)
          return;

        if (!cbxReapproximate.Checked && !_manualReapproximate)
          return;

        // A negative column index gives no X slave column; later steps treat a null column as "X
        // is not an output parameter".
        DataGridViewColumn colXSlave = selectedParamColIndexXSlave < 0 ? null : dgModel.Columns[selectedParamColIndexXSlave];

        // Only indexes above zero are tested, so column 0 never stops drawing here.
        if (selectedParamColIndexXSlave > 0 && !IsColChecked(colXSlave)) return;

        DataGridViewColumn colY = dgModel.Columns[selectedParamColIndexY];

        if (!IsColChecked(colY)) return;

        // These flags switch the collectors from plain values to error values computed against the
        // base value.
        bool needCalcXError = IsErrorItemGlobalIndex(chartCtl.Settings.ParamIndexX);
        bool needCalcYError = IsErrorItemGlobalIndex(chartCtl.Settings.ParamIndexY);

        if (tabGrids.SelectedTab == pageParametric && (needCalcXError || needCalcYError))
          return;

        int index = 0;
        // Column 0 maps to index -1, which the parametric collector reads as "use the call index
        // as X".
        if (selectedParamColIndexXSlave == 0)
          index = -1;
        else
        {
          // Linear search for the slave column's position among the selected columns. If it is
          // absent, index ends equal to selectedParamColIndexes.Count.
          while (index < selectedParamColIndexes.Count)
            if (selectedParamColIndexes[index] == selectedParamColIndexXSlave)
              break;
            else ++index;

          if (!needCalcXError && !needCalcYError && index < 0)
          {
            DropCoeffDeterm();
            return;
          }
        }

        // The last element of each row holds the base output, and only positions below it are
        // inputs. With 4 values per row (3 inputs plus output), an index of 3 or more becomes -1.
        if (ndata != null && ndata.Count > 0 && index >= ndata[0].Values.Length - 1) // Проверка, не нужно ли рассчитывать величину ошибки
          index = -1;

        int algIndexY = ParamIndex(colY.Name);
        lornetroAlgorithmsData algsY = _model.AlgorithmList[algIndexY];

        lornetroAlgorithmsData algsXSlave = null;
        int colIndexXSlave = -1;
        // When the X slave column is itself an output parameter, X values are computed by the
        // same-named algorithm from its collection rather than read from inputs.
        if (colXSlave != null && IsOutParamCol(colXSlave.Index, true))
        {
          int algIndexXSlave = ParamIndex(colXSlave.Name);
          colIndexXSlave = colXSlave.Index;
          algsXSlave = _model.AlgorithmList[algIndexXSlave];
        }

        // These are positions within the list of selected output columns, not grid column indexes;
        // -1 means the column is not in that list.
        List<int> selectedParamIndexes = SelectedOutParamColIndexes();
        int selectedParamIndexY = selectedParamIndexes.IndexOf(selectedParamColIndexY);
        int selectedParamIndexXSlave = colIndexXSlave >= 0 ? selectedParamIndexes.IndexOf(colIndexXSlave) : -1;

        // The track controls whose checked values override row inputs in the collectors.
        List<lornetroTrackCtl> tracks = GetTracks(true);

        // Each algorithm of the Y parameter gets its own series, drawn in the collection's
        // enumeration order.
        for (int i = 0; i < algsY.Count; i++)
        {
          KeyValuePair<string, lornetroAlgorithm> pair = algsY.ElementAt(i);
          DrawInterpolatedDataAlg(chartCtl, selectedParamColIndexXSMaster, ndata, reverseAxises,
            needCalcXError, needCalcYError, // Надо ли вычислять величину ошибки
            index, algsXSlave, selectedParamIndexY, selectedParamIndexXSlave, tracks, pair.Value);
        }

        // A second Pareto pass with no algorithm control runs after all per-algorithm series
        // exist.
        DrawParetoSeries(chartCtl, index, selectedParamIndexY, selectedParamIndexXSlave, reverseAxises, null);

        // While the power dialog is open, its selected algorithm is prepared with the dialog's
        // settings and drawn as one extra series. The finally block undoes the preparation even if
        // drawing throws.
        if (_dlgToPow != null)
        {
          lornetroBarycentricAlgorithms algsY_asBarycentric = (lornetroBarycentricAlgorithms)_dlgToPow.SelectedAlgorithm;
          algsY_asBarycentric.PreparePow(_dlgToPow.PowC, _dlgToPow.PowS, _dlgToPow.PowCoeffRounding);
          try
          {

          DrawInterpolatedDataAlg(chartCtl, selectedParamColIndexXSMaster, ndata, reverseAxises,
            needCalcXError, needCalcYError, // Надо ли вычислять величину ошибки
            index, algsXSlave, selectedParamIndexY, selectedParamIndexXSlave, tracks, algsY_asBarycentric,
            additionalFromDlgToPow: true);

          iosoCheckCtl powAlgCtl = FindAlgCtl(algsY_asBarycentric.Name);

          // Нужно раскраситься как исходный алгоритм
          string seriesToPowName = AlgDlgToPowName(algsY_asBarycentric);
          Series seriesToPow = chartCtl.Chart.Series.FindByName(seriesToPowName);

          // Borders and marker borders keep the colours the series was just styled with, so the
          // extra series still matches its source algorithm while its fill turns red.
          seriesToPow.BorderColor = seriesToPow.Color;
          seriesToPow.MarkerBorderColor = seriesToPow.MarkerColor;
          seriesToPow.MarkerColor = seriesToPow.Color = Color.Red;
          }
          finally
          {
          algsY_asBarycentric.UnpreparePow();
          }
        }

        // In manual axis mode the area limits are recomputed from the base series, after all
        // algorithm series were added.
        if (lornetroChartCtl.AutoAxisesModes.Manual == AutoAxisesMode)
          ResetChartAreaMixMax(chartCtl.Chart, BaseSeries(chartCtl));

        // Re-applies the current grid row to the chart after its series were rebuilt.
        onCurrentRowChanged(CurrentGrid, CurrentRowIndex);

        if (chartUnion.Selected == chartCtl)
          ResetCoeffDeterm();

        // Marks the progress dialog as finished when it is showing.
        if (_dlgProgress.Visible) _dlgProgress.Progress(100);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Name of the extra series for a power-prepared algorithm: the algorithm name plus
    /// AdditionalSeriesNamePostfix_Pow.
    /// </summary>
    string AlgDlgToPowName(lornetroBarycentricAlgorithms algBarycentric)
    {
      return algBarycentric.Name + AdditionalSeriesNamePostfix_Pow;
    }

    /// <summary>
    /// Recognises the names built by AlgDlgToPowName by their suffix.
    /// </summary>
    bool IsAdditionalSeriesName(string seriesName)
    {
      return seriesName.EndsWith(AdditionalSeriesNamePostfix_Pow);
    }

    /// <summary>
    /// Draws one algorithm's curve. An unchecked or unprepared algorithm only has its points
    /// cleared and its extrema and Pareto series removed. Otherwise points are collected, passed
    /// through the all-zero workaround, drawn via DrawInterpolatedDataSeries, then extrema (only
    /// without a second parameter) and Pareto are drawn. xIndex, yIndex and yIndex2 receive the X
    /// position, the Y output position and the X slave output position from DrawInterpolatedData.
    /// </summary>
    private void DrawInterpolatedDataAlg(lornetroChartCtl chartCtl, int selectedParamColIndexX, List<DataArrayPoint> ndata, bool reverseAxises, bool isCalcErrrorColumnX, bool isCalcErrrorColumnY, int xIndex, lornetroAlgorithmsData algsY2, int yIndex, int yIndex2,
          List<lornetroTrackCtl> tracks, lornetroAlgorithm algY, bool additionalFromDlgToPow = false)
    {
      //Первый вызов в цикле, второй после:
      string seriesName = additionalFromDlgToPow ? AlgDlgToPowName((lornetroBarycentricAlgorithms)algY) : algY.Name;

      Series seriesY = chartCtl.Chart.Series.FindByName(seriesName);

      // The extrema series is found by the drawn series name, but the Pareto series always by the
      // algorithm name. For the power series, that means the source algorithm's Pareto series is
      // removed.
      if (!algY.Checked || !algY.Prepared)
      {
        if (seriesY != null)
          seriesY.Points.Clear();

        Series seriesExtr = chartCtl.Chart.Series.FindByName(GetAlgExtremaSeriesName(seriesName));
        if (seriesExtr != null)
          chartCtl.Chart.Series.Remove(seriesExtr);

        Series seriesPareto = chartCtl.Chart.Series.FindByName(GetAlgParetoSeriesName(algY.Name));
        if (seriesPareto != null)
          chartCtl.Chart.Series.Remove(seriesPareto);
        return;
      }

      // Same-named algorithm from the X slave collection; null when X is not an output parameter.
      lornetroAlgorithm algX2 = algsY2 == null ? null : algsY2[algY.Name];

      List<double> listX, listY;
      List<int> listCallIndex;

      // The boolean result is not used here; a collector that gives up leaves the lists empty, and
      // the series is then drawn with no points.
      InterpolatedDataAlgCollectPoints(chartCtl, selectedParamColIndexX, ndata, reverseAxises, isCalcErrrorColumnX, isCalcErrrorColumnY, xIndex, algsY2, yIndex, yIndex2, tracks, algY, algX2,
        out listX, out listY, out listCallIndex);

      iosoDebug.WriteNewTimePoint("DrawInterpolatedDataAlg. Before ChartSeriesAllZeroPointsValues_PATCH", 0, false, "   ");
      ChartSeriesAllZeroPointsValues_PATCH(listX, listY); // Костыль: если все Y-координаты серии нулевые, то их непостижимым образом принимают все нулями и для чего-то отнимают Emin от maxYv
      iosoDebug.WriteNewTimePoint("DrawInterpolatedDataAlg. Before DrawInterpolatedDataSeries", 0, false, "   ");

      iosoCheckCtl algCtl = FindAlgCtl(algY.Name);
      // Settings are looked up by algorithm name, while the series itself uses seriesName, so the
      // power series is styled like its source.
      Series seriesYSeries = DrawInterpolatedDataSeries(chartCtl, algY.Name, listX, listY, listCallIndex, reverseAxises, seriesName, xIndex, yIndex);

      iosoDebug.WriteNewTimePoint("DrawInterpolatedDataAlg. Finish iteration", 0, false, "   ");

      if (yIndex2 < 0) // Если доп. параметр не задействован, то рассчитываются локальные экстремумы
        DrawExtremaSeries(chartCtl, seriesYSeries, xIndex, yIndex, reverseAxises, algCtl);

      DrawParetoSeries(chartCtl, xIndex, yIndex, yIndex2, reverseAxises, algCtl);
    }

    /// <summary>
    /// Chooses the point collector. Dependency mode (stepping one parameter) is decided by the
    /// chart settings, and the tab decides between model rows and parametric rows. The three out
    /// lists always come back non-null and of equal length.
    /// </summary>
    private bool InterpolatedDataAlgCollectPoints(lornetroChartCtl chartCtl, int selectedParamColIndexX,
                                                  List<DataArrayPoint> ndata, bool reverseAxises, bool isCalcErrrorColumnX, bool isCalcErrrorColumnY, int selectedParamIndexX, lornetroAlgorithmsData algsY2, int yIndex, int yIndex2,
                                                  List<lornetroTrackCtl> tracks, lornetroAlgorithm algY, lornetroAlgorithm algY2,
                                                  out List<Double> listX, out List<Double> listY, out List<int> listCallIndex)
    {
      iosoDebug.WriteNewTimePoint("DrawInterpolatedDataSeries. Before collect data", 0, false, "   ");

      listX = new List<double>();
      listY = new List<double>();
      listCallIndex = new List<int>();

      bool dipendencyMode = isNudXStepsEnabled(chartCtl.Settings);

      if (dipendencyMode)
      {
        // In dependency mode, an X on column 0 or an X computed by another algorithm has nothing
        // to step, so empty lists are returned as success.
        if (selectedParamColIndexX == 0)
          return true;

        if (null != algsY2) // Параметры от разных моделей попарно не сочетаются
          return true;
      }

      if (tabGrids.SelectedTab == pageModel)
      {
        if (dipendencyMode)
          return InterpolatedDataAlgCollectPointsForDependencyMode(chartCtl, selectedParamColIndexX, ndata, reverseAxises, isCalcErrrorColumnX, isCalcErrrorColumnY, selectedParamIndexX, yIndex, tracks, algY, listX, listY, listCallIndex);

        return InterpolatedDataAlgCollectPointsForModelPointsMode(selectedParamColIndexX, ndata,
          reverseAxises, isCalcErrrorColumnX, isCalcErrrorColumnY, selectedParamIndexX, yIndex, yIndex2,
          tracks, algY, algY2, listX, listY, listCallIndex);
      }

      // The dependency collector ignores ndata, so null is passed on this tab.
      if (dipendencyMode)
        return InterpolatedDataAlgCollectPointsForDependencyMode(chartCtl, selectedParamColIndexX, null, reverseAxises, isCalcErrrorColumnX, isCalcErrrorColumnY, selectedParamIndexX, yIndex, tracks, algY, listX, listY, listCallIndex);

      return InterpolatedDataAlgCollectPointsForParametricPointsMode(ndata, reverseAxises, isCalcErrrorColumnX, isCalcErrrorColumnY, selectedParamIndexX, yIndex, yIndex2,
        tracks, algY, algY2, listX, listY, listCallIndex);
    }

    /// <summary>
    /// One point per parametric row. Inputs are the row's values with every checked track's value
    /// put in its place, and Y is computed by algY. X is the call index, another algorithm's
    /// result, or an input value. The error flags are accepted but do not change the values here.
    /// </summary>
    private bool InterpolatedDataAlgCollectPointsForParametricPointsMode(List<DataArrayPoint> ndata, bool reverseAxises, bool isCalcErrrorColumnX, bool isCalcErrrorColumnY, int selectedParamIndexX, int yIndex, int yIndex2,
                                                                         List<lornetroTrackCtl> tracks, lornetroAlgorithm algY, lornetroAlgorithm algY2,
                                                                         List<double> listX, List<double> listY, List<int> listCallIndex)
    {
      // No rows gives no points and a false result.
      if (null == ndata || 0 == ndata.Count)
        return false;

      for (int i = 0; i < ndata.Count; i++)
      {
        int callIndex = ndata[i].CallIndex;
        listCallIndex.Add(callIndex);

        Double[] row = ndata[i].Values;
        // The row's last value is the base output and is left out of the inputs, so tracks.Count
        // must not exceed row.Length - 1.
        Double[] parVal = new Double[row.Length - 1];

        for (int j = 0; j < tracks.Count; j++)
        {
          lornetroTrackCtl track = tracks[j];
          parVal[j] = track.Checked ? track.Value : row[j];
        }

        double Y_Base = row[row.Length - 1];
        double Y_Y = Calculate(algY, parVal, yIndex);

        double x;
        if (selectedParamIndexX < 0)
          x = callIndex;
        else
        {
          if (null != algY2) // Если используется параметр Х модельного параметра, то X - это результат расчёта параметра Y2
            x = Calculate(algY2, parVal, yIndex2);
          else
            x = parVal[selectedParamIndexX];
        }

        listX.Add(reverseAxises ? Y_Y : x);
        listY.Add(reverseAxises ? x : Y_Y);

        // Pumps the Windows message queue between points, so UI events, including re-entrant ones,
        // can run mid-collection.
        Application.DoEvents();
      }

      return true;
    }

    /// <summary>
    /// One point per model row, like the parametric collector, but a track overrides only when it
    /// is non-null, enabled and checked. In error mode, Y becomes CalcError of the base and
    /// computed values, and X becomes the base value.
    /// </summary>
    private bool InterpolatedDataAlgCollectPointsForModelPointsMode(int selectedParamColIndexX,
                       List<DataArrayPoint> ndata, bool reverseAxises, bool isCalcErrrorColumnX, bool isCalcErrrorColumnY, int selectedParamIndexX, int yIndex, int yIndex2,
                       List<lornetroTrackCtl> tracks, lornetroAlgorithm algY, lornetroAlgorithm algY2,
                       List<double> listX, List<double> listY, List<int> listCallIndex)
    {
      if (null == ndata || 0 == ndata.Count)
        return false;

      // Режим отображения всех расчётных точек
      for (int i = 0; i < ndata.Count; i++)
      {
        int callIndex = ndata[i].CallIndex;

        Double[] row = ndata[i].Values;
        Double[] parVal = new Double[row.Length - 1];

        for (int j = 0; j < tracks.Count; j++)
        {
          lornetroTrackCtl track = tracks[j];
          if (null != track && track.Enabled && track.Checked && !isCalcErrrorColumnX && !isCalcErrrorColumnY)// Не для таблиц ошибок !
            parVal[j] = track.Value;
          else
            parVal[j] = row[j];
        }

        double Y_Base = row[row.Length - 1];
        double Y_Y = Calculate(algY, parVal, yIndex);

        // Both operands are bool, so the non-short-circuit | gives the same result as ||.
        if (isCalcErrrorColumnX | isCalcErrrorColumnY)
          Y_Y = CalcError(Y_Base, Y_Y);

        // The X choice is taken in order: master column 0 gives the call index, error mode gives
        // the base value, a second algorithm gives its result, and otherwise the input at
        // selectedParamIndexX is used.
        double x = selectedParamColIndexX == 0 ? callIndex : // Значения логарифмируются в CalcOutParamStatistic !
                                              isCalcErrrorColumnX | isCalcErrrorColumnY ? Y_Base : // Базовый параметр
                                                null != algY2 ? Calculate(algY2, parVal, yIndex2) : parVal[selectedParamIndexX];

        listX.Add(reverseAxises ? Y_Y : x);
        listY.Add(reverseAxises ? x : Y_Y);

        // The call index is kept beside each point so the chart can link points back to rows.
        listCallIndex.Add(callIndex);

        Application.DoEvents();
      }
      return true;
    }

    //Режим изменения какого-либо одного параметра парамероиного пространства и наблюдения изменения выбранного параметра вывода
    private bool InterpolatedDataAlgCollectPointsForDependencyMode(lornetroChartCtl chartCtl, int selectedParamColIndexX,
                                   List<DataArrayPoint> ndata, bool reverseAxises, bool isCalcErrrorColumnX, bool isCalcErrrorColumnY, int selectedParamIndexX, int yIndex,
                                   List<lornetroTrackCtl> tracks, lornetroAlgorithm algY,
                                   List<double> listX, List<double> listY, List<int> listCallIndex)
    {
      // Fails with empty lists when no range is available for the X column.
      double firstValue, lastValue;
      if (!CalcColWithExtremaInParamMinMax(selectedParamColIndexX, out firstValue, out lastValue))
        return false;

      // Evenly spaced steps including both ends: first 0, last 10 and XSteps 11 give a step of 1
      // and x = 0, 1, ..., 10.
      double stepValue = (lastValue - firstValue) / (chartCtl.Settings.XSteps - 1);
      int xSteps = chartCtl.Settings.XSteps;

      // Имя независимого фактора
      int cntTracks = CountUncheckedTracks();
      // More or fewer than one free parameter is only logged, and the points are still computed.
      if (1 != cntTracks)
      {
        string msg = "InterpolatedDataAlgCollectPointsForDependencyMode. В режиме 'Зависимость' может быть только один независимый параметр, а тут их " + cntTracks.ToString();
        AddToLog("ERROR! " + msg);
      }

      for (int i = 0; i < xSteps; i++)
      {
        double x = firstValue + (stepValue * i);

        AddDependencyPointToLists(reverseAxises, selectedParamIndexX, yIndex, tracks, algY, listX, listY, listCallIndex, i, x);
      }

      return true;
    }

    /// <summary>
    /// Builds one dependency-mode point. Every track that is non-null, enabled and checked keeps
    /// its value, and every other input takes x, so with one free track only that parameter varies.
    /// The X plotted is the input at selectedParamIndexX, which equals x only when that input is
    /// free.
    /// </summary>
    private void AddDependencyPointToLists(bool reverseAxises, int selectedParamIndexX, int yIndex,
                                           List<lornetroTrackCtl> tracks, lornetroAlgorithm algY,
                                           List<double> listX, List<double> listY, List<int> listCallIndex,
                                           int pointIndex, double x)
    {
      double[] parVal = new double[tracks.Count]; // Список из значений параметров
      for (int i = 0; i < tracks.Count; i++)
      {
        lornetroTrackCtl track = tracks[i];
        if (null != track && track.Enabled && track.Checked)
          parVal[i] = track.Value;
        else
          parVal[i] = x;
      }

      double yVal = Calculate(algY, parVal, yIndex);
      double xVal = parVal[selectedParamIndexX];

      // A NaN or infinite coordinate aborts the whole series with an exception instead of plotting
      // a gap.
      if (Double.IsNaN(xVal) || Double.IsInfinity(xVal) || Double.IsNaN(yVal) || Double.IsInfinity(yVal))
      {
        // Ошибка расчёта какой-то точки; например, коэффициенты масштабирования параметров = "0"
        throw new Exception("Invalid value obtained by calculating the value for x = " + xVal.ToString());
      }

      listX.Add(reverseAxises ? yVal : xVal);
      listY.Add(reverseAxises ? xVal : yVal);

      // The step number stands in for a call index in this mode.
      listCallIndex.Add(pointIndex);

      Application.DoEvents();
    }

    /// <summary>
    /// Index 0 or below is the algorithm name itself; a positive index is appended, for example
    /// "Alg" and 2 give "Alg2".
    /// </summary>
    private string AlgSeriesName(string algName, int index)
    {
      if (index <= 0)
        return algName;

      return algName + index.ToString();
    }

    //Предыдущие серии данных сдвигаются. Серия с одним индексом независимоо алгоритма задействуется всегда.
    //  дополнительные серии алгоритмов задействуются по желанию (от 0 до 5).
    //Если возвращаемый список меньше требуемого размера, то нет смысла дальше заниматься отрисовкой (чтобы не было искажений в качестве отдельных серий).
    private List<Series> GetAlgSeriesShadowsList(lornetroChartCtl chartCtl, string algName, int shadows, bool clear)
    {
      // Brings an algorithm's series set to the main series plus shadows history series, numbered
      // 0 to shadows. The result has shadows + 1 entries only with RangeSplit line style, and
      // otherwise only the main series. With clear true and no main series, it returns an empty
      // list and adds nothing.
      List<Series> res = new List<Series>();

      int seriesSetSize = shadows + 1;

      bool seriesSetSizeIsZero = null == chartCtl.Chart.Series.FindByName(AlgSeriesName(algName, 0));

      if (seriesSetSizeIsZero & clear) // Наборы серий в принципе отсутствуют, очищать не надо
        return new List<Series>();


      // Сначала количество серий в chartCtl.Chart.Series нужно привести к одному значению seriesSetSize
      int i = shadows;
      // Removes the series numbered shadows and every higher consecutive one, stopping at the
      // first missing number. With shadows 2, it removes "A2", "A3" and so on, so the highest slot
      // is always rebuilt empty below.
      while (true)
      {
        string seriesName = AlgSeriesName(algName, i);
        Series series = chartCtl.Chart.Series.FindByName(seriesName);
        if (null == series)
          break;

        chartCtl.Chart.Series.Remove(series);
        i++;
      }

      //Теперь всего seriesSetSize серий

      for (i = 0; i < seriesSetSize; i++)
      {
        string seriesName = AlgSeriesName(algName, i);
        Series series = chartCtl.Chart.Series.FindByName(seriesName);

        // History series exist only with RangeSplit style; in any other style every series above 0
        // is removed.
        if (i > 0 && lornetroChartCtl.ChartFillingModes.RangeSplit != chartCtl.Settings.InterpolationLineStyle)
        {
          if (null != series)
            chartCtl.Chart.Series.Remove(series);

          continue;
        }

        // Existing series keep their points unless clear is set; missing ones are created through
        // the chart control.
        if (null != series)
        {
          if (clear)
            series.Points.Clear();
        }
        else
          series = chartCtl.AddSeries(seriesName);

        res.Add(series);
      }

      return res;
    }

    /// <summary>
    /// Styles a series with all colour alphas scaled by seriesColorAlphaPercent. It uses line
    /// charts only with RangeSplit style, and never for extrema or Pareto series. Line width and
    /// border are set only for line charts.
    /// </summary>
    private void SetSeriesDrawStyle(Series series, double seriesColorAlphaPercent, nmProjInfo.nmLine propsLine,
      lornetroChartCtl.PointProperties propsPoints, bool usePointsOnLine, lornetroChartCtl.ChartFillingModes interpolationLineStyle)
    {
      Color clr = propsLine.Type == nmProjInfo.nmLineType.Transparent ? Color.Transparent : propsLine.Color;
      // The alpha is truncated toward zero: alpha 255 at 0.267 gives 68, and at 1.0 the colour
      // keeps its alpha.
      series.Color = Color.FromArgb((int)(clr.A * seriesColorAlphaPercent), (int)clr.R, (int)clr.G, (int)clr.B);

      {
        Color markerClr = propsPoints.BorderColor;
        series.MarkerBorderColor = Color.FromArgb((int)(markerClr.A * seriesColorAlphaPercent), (int)markerClr.R, (int)markerClr.G, (int)markerClr.B);
      }
      {
        Color markerClr = propsPoints.Color;
        series.MarkerColor = Color.FromArgb((int)(markerClr.A * seriesColorAlphaPercent), (int)markerClr.R, (int)markerClr.G, (int)markerClr.B);
      }

      series.ChartType = lornetroChartCtl.ChartFillingModes.RangeSplit == interpolationLineStyle && !IsExtremaSeries(series) && !IsParetoSeries(series) ?
                                                                                                                                           SeriesChartType.Line : SeriesChartType.Point;

      // Markers are drawn on lines only when asked, but always on point charts, since those have
      // nothing else to show.
      series.MarkerStyle = (usePointsOnLine || SeriesChartType.Point == series.ChartType) ? propsPoints.Style : MarkerStyle.None;
      series.MarkerSize = propsPoints.Size;
      series.MarkerBorderWidth = propsPoints.BorderWidth;

      if (SeriesChartType.Line != series.ChartType)
        return;

      series.BorderWidth = propsLine.Size.Width;
      series.BorderColor = series.Color;
      iosoCheckCtl.SetLineBorderStyle(series, propsLine.Type);
    }

    private void SetSeriesDrawStyle(Series series, double seriesColorAlphaPercent, iosoCheckCtl checkCtl, lornetroChartCtl.ChartFillingModes interpolationLineStyle)
    {
      SetSeriesDrawStyle(series, seriesColorAlphaPercent, checkCtl.LinePointProps.Line, checkCtl.LinePointProps.Points, checkCtl.LinePointProps.UsePointsOnLine, interpolationLineStyle);
    }

    /// <summary>
    /// Puts the new points into slot 0 of the algorithm's series set and pushes earlier curves into
    /// paler history slots. The sort writes into dataX, dataY and dataCallIndexes in place, so the
    /// caller's lists end up reordered.
    /// </summary>
    private Series DrawInterpolatedDataSeries(lornetroChartCtl chartCtl, string algName, List<double> dataX, List<double> dataY, List<int> dataCallIndexes, bool reverseAxises, string seriesName, int xParamIndex, int yParamIndex)
    {
      if (String.IsNullOrEmpty(seriesName))
        seriesName = algName;

      iosoCheckCtl algCtl = FindAlgCtl(algName);

      // HistoryLineAmount counts the main curve too, so shadows is one less.
      List<Series> series = GetAlgSeriesShadowsList(chartCtl, seriesName, chartCtl.Settings.HistoryLineAmount - 1, false);

      if ((null == series) || 0 == series.Count)
        return null;

      //Если размер списка равен единице, то серия в точности текущая, в противном случае начинается сдвиг серий
      Series resSer;
      Color clr = algCtl.LineType == nmProjInfo.nmLineType.Transparent ? Color.Transparent : algCtl.LineColor;

      // Shifting: with 3 series, the freshly emptied top slot is dropped, slot 1 becomes slot 2,
      // and slot 0 becomes slot 1. A new series is then inserted where slot 0 stood.
      if (series.Count > 1)
      {
        chartCtl.Chart.Series.Remove(series[series.Count - 1]); // на первом этаже серий всегда одна, последнюю серию удаляем, чтобы заменить её новой на первом этаже

        // Alpha ceilings: fewer than 5 series give 0.4, fewer than 10 give 0.42, more give 0.45.
        double maxColorPow = series.Count < 5 ? 0.4 : series.Count < 10 ? 0.42 : 0.45;// У диаграмм с малым количеством серий цвета будут сильнее, чем у диаграм с большим количеством серий

        for (int i = series.Count - 2; i >= 0; i--)
        {
          // Сдвиг ранее нарисованных серий данных
          Series ser = series[i];
          ser.Name = AlgSeriesName(seriesName, i + 1);// сдвигаем вверх по номерам
          // With 3 series and a ceiling of 0.4, the curve moved to slot 1 gets about 0.267 and the
          // one moved to slot 2 about 0.133.
          double seriesColorAlphaPercent = ((series.Count - i - 1) * (1.0f / series.Count)) * maxColorPow;// у последней серии должен быть самый бледный цвет
          SetSeriesDrawStyle(ser, seriesColorAlphaPercent, algCtl, chartCtl.Settings.InterpolationLineStyle);
        }

        chartCtl.Chart.Series.Insert(chartCtl.Chart.Series.IndexOf(series[0]), resSer = new Series(AlgSeriesName(seriesName, 0)));
      }
      else
        resSer = series[0];

      resSer.Points.Clear();

      // The chart area is fitted to the new curve's range before any points are added.
      if (dataX.Count > 0 && dataY.Count > 0)
      {
        Double firstX, lastX, firstY, lastY;
        Utils.CalcMinMax(dataX, out firstX, out lastX);
        Utils.CalcMinMax(dataY, out firstY, out lastY);
        ResetChartArea(chartCtl.Chart, firstX, lastX, firstY, lastY);
      }

      SetSeriesDrawStyle(resSer, 1.0, algCtl, chartCtl.Settings.InterpolationLineStyle);

      // Сортировка по возрастанию для устранения аномалий отрисовки
      try
      {
        // Sorting is keyed on the parameter values, which sit in dataY when axes are reversed, so
        // the curve is drawn in increasing parameter order. Any exception from it is swallowed,
        // and drawing goes on with the lists as they stand.
        lornetroSortedDataList sortedData = lornetroUtils.PrepareParamDataWithoutAveraging((reverseAxises ? dataY : dataX).ToArray(), (reverseAxises ? dataX : dataY).ToArray(), dataCallIndexes.ToArray());
        int idx = 0;
        foreach (lornetroSortedDataListElem elem in sortedData)
        {
          for (int i = 0; i < elem.Values.Count; i++)
          {
            dataX[idx] = reverseAxises ? elem.Values[i] : elem.KeyValue; // Здесь X всегда parX; Y всегда - parY.
            dataY[idx] = reverseAxises ? elem.KeyValue : elem.Values[i];
            dataCallIndexes[idx] = elem.Indexes[i];
            ++idx;
          }
        }
      }
      catch (Exception)
      {
      }

      for (int i = 0; i < dataX.Count; ++i)
      {
        ChartArea area = chartCtl.Chart.ChartAreas[0];
        // In dependency mode, points are numbered 1, 2, ... by step. Otherwise the collected call
        // index is used.
        int callIndex = isNudXStepsEnabled(chartCtl.Settings) ? i + 1 : // В этом случае ось X - это число шагов по независимому параметру
          (null == dataCallIndexes ? CallIndexFromChartPoint(chartCtl.BaseSeries, i) - 1 : dataCallIndexes[i]);

        ChartAddPoint(resSer, dataX[i], dataY[i], callIndex, area, seriesName);
      }

      return resSer;
    }

    /// <summary>
    /// Matches only the series named exactly "Base".
    /// </summary>
    private static bool IsBaseSeries(Series series)
    {
      return "Base" == series.Name;
    }

    private static bool IsExtremaSeries(Series series)
    {
      // Extrema and Pareto series are recognised by a custom type property, not by their name
      // prefix.
      return csExtremaSeriesKey == series.GetCustomProperty(csSeriesCustomPropertyName_Type);
    }

    private static bool IsParetoSeries(Series series)
    {
      return csParetoSeriesKey == series.GetCustomProperty(csSeriesCustomPropertyName_Type);
    }

    /// <summary>
    /// Name of the local-extrema series tied to an algorithm's series.
    /// </summary>
    private static string GetAlgExtremaSeriesName(string seriesAlgName)
    {
      return "Extrema_" + seriesAlgName;
    }

    private static string GetAlgParetoSeriesName(string seriesAlgName)
    {
      return "Pareto_" + seriesAlgName;
    }

    /// <summary>
    /// Resets the history series of every chart in chartUnion.
    /// </summary>
    void ClearSeriesHistory(iosoCheckCtl ctlOnly = null)
    {
      lornetroChartCtl[] charts = chartUnion.Charts;

      foreach (lornetroChartCtl ctl in charts)
        ClearSeriesHistory(ctl, ctlOnly);
    }

    /// <summary>
    /// Does nothing without a model or algorithms. Otherwise it resets the series of the given
    /// control's algorithm, or of every algorithm control when none is given.
    /// </summary>
    void ClearSeriesHistory(lornetroChartCtl chartCtl, iosoCheckCtl ctlOnly = null)
    {
      if (null == _model || 0 == _model.AlgorithmList.Count)
        return;

      List<iosoCheckCtl> ctls = null != ctlOnly ? new List<iosoCheckCtl>(new iosoCheckCtl[] { ctlOnly }) : AlgorithmsControls(false, false);

      foreach (iosoCheckCtl ctl in ctls)
        ClearSeriesHistory(chartCtl, AlgName(ctl));
    }

    void ClearSeriesHistory(lornetroChartCtl chartCtl, string algName)
    {
      // With zero shadows and no clearing, GetAlgSeriesShadowsList removes the main series and all
      // numbered history series, then adds one empty main series back, even if the algorithm had
      // none.
      GetAlgSeriesShadowsList(chartCtl, algName, 0, false);
    }
  }
}
