/*
 * Saves the approximation project as a GZip-compressed UTF-8 XML file and builds model output
 * files from the checked parameters and the single checked algorithm. SaveApprProject has the
 * model create the base XML document, then appends parameter columns, grid data and GUI state
 * (algorithm control visibility, six chart setups, toolbar toggles and page settings), and packs
 * and writes it. BuildModel checks the selection, asks for a destination when none is given, and
 * derives the file format and output count. It then hands off to BuildModelInternal, which backs
 * up an existing target in rebuild modes, saves, and restores the backup on failure. The methods
 * share _model, _rebuildModel, _sourcePath and _exportPath, and the algorithm controls carry their
 * algorithm instances in Tag, set up by InitAlgCtls.
 */
namespace SelteRex
{
  using System;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;
  using static SelteRex.Utils;
  using System.Xml;
  using nmProjInfo;
  using iosoLog;
  using System.ComponentModel;
  using nmGraphs;
  using System.Drawing;
  using System.Windows.Forms.DataVisualization.Charting;
  using CalraTo;
  using nmSharedConst;
  using nmProjSettings;
  using nmWinControls;
  using Microsoft.Win32;
  using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
  using License = SelteRex.Utils.License;
  using nmRegMUIConst;

  public partial class frmMain : Form
  {
    #region PageSavingLoading

    /// <summary>
    /// Writes GUI state under the given root in four nodes (AlgCtls, Charts, Tools, Pages), storing
    /// enums as integer strings and booleans as "true"/"false"; saveGuiSettingsOnly is only passed
    /// on to the two page settings objects.
    /// </summary>
    private void SaveApprProjectGuiSettings(XmlNode xmlNodeRoot, bool saveGuiSettingsOnly)
    {
      var algCtlsAvailable = AvailableAlgCtlsList();
      var xmlNodeAlgCtls = xmlNodeRoot.AppendNode("AlgCtls");
      foreach (var item in algCtlsAvailable)
      {
        // Each entry's key is cast to the check control, and its visibility is read back through
        // the same key, so every AlgCtl node pairs an algorithm ID with its visible flag.
        var algCtl = (iosoCheckCtl)item.Key;
        var xmlNodeAlgCtl = xmlNodeAlgCtls.AppendNode("AlgCtl");
        xmlNodeAlgCtl.AppendAttribute("Name", AlgID(algCtl));
        xmlNodeAlgCtl.AppendAttribute("Visible", algCtlsAvailable[algCtl] ? "true" : "false");
      }
      var xmlNodeCharts = xmlNodeRoot.AppendNode("Charts");
      xmlNodeCharts.AppendAttribute("ViewMode", ((int)chartUnion.ViewMode).ToString());
      xmlNodeCharts.AppendAttribute("SelectedIndex", chartUnion.SelectedIndex.ToString());
      // Chart nodes carry no index attribute, so their order in the document (slots 0 through 5 of
      // chartUnion) is what identifies each chart.
      for (var n = 0; n < 6; n++)
      {
        var chartCtl = chartUnion[n];
        var xmlNodeChart = xmlNodeCharts.AppendNode("Chart");
        var s = chartCtl.Settings;
        xmlNodeChart.AppendAttribute("ParamIndexX", s.ParamIndexX.ToString());
        xmlNodeChart.AppendAttribute("ParamIndexY", s.ParamIndexY.ToString());
        xmlNodeChart.AppendAttribute("XSteps", s.XSteps.ToString());
        xmlNodeChart.AppendAttribute("AutoAxisesMode", ((int)s.AutoAxisesMode).ToString());
        xmlNodeChart.AppendAttribute("InterpolationLineStyle", ((int)s.InterpolationLineStyle).ToString());
        xmlNodeChart.AppendAttribute("HistoryLineAmount", s.HistoryLineAmount.ToString());
        var xmlNodeBasePointsProps = xmlNodeChart.AppendNode("BasePointsProps");
        if (xmlNodeBasePointsProps != null)
        {
          SavePointsProps(xmlNodeBasePointsProps, "General", s.BasePointsProps.General);
          SavePointsProps(xmlNodeBasePointsProps, "Selected", s.BasePointsProps.Selected);
          SavePointsProps(xmlNodeBasePointsProps, "Pareto", s.BasePointsProps.Pareto);
        }
        // Line and point styles are read from the algorithm controls, not from chartCtl, so every
        // Chart node receives the same set of Algorithm entries.
        var algCtls = AlgorithmsControls(false);
        foreach (var algCtl in algCtls)
        {
          var xmlNodeAlgorithm = xmlNodeChart.AppendNode("Algorithm");
          xmlNodeAlgorithm.AppendAttribute("Name", AlgID(algCtl));
          var xmlNodeLine = xmlNodeAlgorithm.AppendNode("Line");
          AppendAttributeColor(xmlNodeLine, "Color", algCtl.LineColor);
          // The attribute name comes from the shared constant that is also used for the parameter
          // Type attribute further down.
          xmlNodeLine.AppendAttribute(csSeriesCustomPropertyName_Type, ((int)algCtl.LineType).ToString());
          xmlNodeLine.AppendAttribute("Width", algCtl.LineWidth.ToString());
          // SavePointsProps2 returns the node it created, and UseOnLine is attached to that node
          // only when it is not null.
          var xmlNodePoints = SavePointsProps2(xmlNodeLine, "Points", algCtl.LinePointProps.Points);
          if (xmlNodePoints != null)
          {
            xmlNodePoints.AppendAttribute("UseOnLine", algCtl.UsePointsOnLine ? "true" : "false");
          }
          SavePointsProps2(xmlNodeAlgorithm, "ExtremaMinCommonPoints", algCtl.LinePointProps.ExtremaMinCommonPoints);
          SavePointsProps2(xmlNodeAlgorithm, "ExtremaMinBestPoint", algCtl.LinePointProps.ExtremaMinBestPoint);
          SavePointsProps2(xmlNodeAlgorithm, "ExtremaMaxCommonPoints", algCtl.LinePointProps.ExtremaMaxCommonPoints);
          SavePointsProps2(xmlNodeAlgorithm, "ExtremaMaxBestPoint", algCtl.LinePointProps.ExtremaMaxBestPoint);
          SavePointsProps2(xmlNodeAlgorithm, "ParetoPoint", algCtl.LinePointProps.ParetoPoint);
        }
      }
      var xmlNodeTools = xmlNodeRoot.AppendNode("Tools");
      xmlNodeTools.AppendAttribute("ShowApprColsInVertexDiagrams", tsGraphTrackApprCols.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowUncheckedParams", tsUncheckedParamsVisible.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("AutoCheckDependencyParams", tsAutoCheckDependencyParams.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowCharts", tsShowGraphics.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowGraphSettings", tsShowGraphSettings.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowAlgorithms", tsShowAlgorithms.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowTracks", tsShowTracks.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowVertexDiagrams", tsShowVertexDiagrams.Checked ? "true" : "false");
      xmlNodeTools.AppendAttribute("ShowGrid", tsShowGrid.Checked ? "true" : "false");
      // This runs before the Pages node is written, so whatever it stores is already in place when
      // the model and parametric page settings serialize.
      SaveCurrentPageSettings();
      var xmlNodePageSettings = xmlNodeRoot.AppendNode("Pages");
      PageSettingsModel.Save(xmlNodePageSettings.AppendNode("Model"), saveGuiSettingsOnly);
      PageSettingsParametric.Save(xmlNodePageSettings.AppendNode("Parametric"), saveGuiSettingsOnly);
    }

    /// <summary>
    /// Saves with the form's current model; if _model is null, only GUI settings are written.
    /// </summary>
    private bool SaveApprProject(string filePath)
    {
      return SaveApprProject(filePath, _model);
    }

    /// <summary>
    /// A null model means a GUI-only save: a throwaway SelteRexModel serves only to produce the
    /// base document, and the parameters, grid data, form title update, reopen entry and
    /// confirmation are skipped. Otherwise Data and Params are refreshed from dgModel first. The
    /// method returns false after logging and showing an error when building the XML fails.
    /// </summary>
    private bool SaveApprProject(string filePath, SelteRexModel model)
    {
      var saveGuiSettingsOnly = model == null;
      if (model == null)
      {
        model = new SelteRexModel();
      }
      else
      {
        model.Data = GetParamsData(dgModel, false, -1);
        model.Params = GetParamsNames(false, true, true);
      }
      XmlDocument xmlDocument;
      string xml;
      byte[] data;
      try
      {
        // The project file is saved as format 2, while model builds below use 1 or 3.
        model.FileFormat = 2;
        xmlDocument = model.Save(-1);
        // A null document signals failure. The license error text is preferred when set, otherwise
        // a generic message is used, and the thrown exception is turned into the dialog below.
        if (xmlDocument == null)
        {
          if (string.IsNullOrEmpty(License.LastErrorMessage))
          {
            throw new Exception(nmMUI.nmMUISupport.Approximator.SaveAmldFile_Unexpected_Err_Msg);
          }
          else
          {
            throw new Exception(License.LastErrorMessage);
          }
        }
        // Everything appended below goes under the document element named Root that model.Save
        // produced.
        var xmlNodeRoot = xmlDocument.SelectSingleNode("Root");
        if (!saveGuiSettingsOnly)
        {
          //  params grid
          foreach (DataGridViewColumn paramCol in dgModel.Columns)
          {
            var xmlNodeParameter = xmlNodeRoot.AppendNode("Parameter");
            xmlNodeParameter.AppendAttribute("Name", paramCol.HeaderText);
            // Only input, output-only and synthetic columns get Checked and Type attributes; any
            // other column is written with its Name alone. When more than one test matches, the
            // else-if order gives Input precedence.
            if (IsInParamCol(paramCol) || IsOutOnlyParamCol(paramCol) || IsSynParamCol(paramCol))
            {
              xmlNodeParameter.AppendAttribute("Checked", IsColChecked(paramCol) ? "true" : "false");
              if (IsInParamCol(paramCol))
              {
                xmlNodeParameter.AppendAttribute(csSeriesCustomPropertyName_Type, "Input");
              }
              else if (IsOutOnlyParamCol(paramCol))
              {
                xmlNodeParameter.AppendAttribute(csSeriesCustomPropertyName_Type, "Output");
              }
              else if (IsSynParamCol(paramCol))
              {
                xmlNodeParameter.AppendAttribute(csSeriesCustomPropertyName_Type, "Synthetic");
              }
            }
          }
          //  model data grid & parametric data grid
          var xmlNodeData = xmlNodeRoot.AppendNode("Data");
          DataGridToXml(dgModel, xmlNodeData.AppendNode("Model"));
          DataGridToXml(dgParametric, xmlNodeData.AppendNode("Parametric"));
        }
        SaveApprProjectGuiSettings(xmlNodeRoot, saveGuiSettingsOnly);
      }
      catch (Exception e)
      {
        model.WriteLogFile(string.Format(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_ModelNotCreated, e.Message));
        MessageBox.Show(this, string.Format(nmMUI.nmMUISupport.Approximator.BuildModel_Err_Msg, e.Message), nmMUI.nmMUISupport.Approximator.BuildModel_Err_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      // Serializing, compressing and writing are outside the try, so exceptions from them reach
      // the caller rather than the error dialog.
      xml = xmlDocument.OuterXml;
      data = CalraTo.Utils.Compressor.Pack(Encoding.UTF8.GetBytes(xml), CalraTo.Utils.Compressor.Type.GZip);
      File.WriteAllBytes(filePath, data);
      // Only a full project save becomes the current source path and appears in the reopen list.
      if (!saveGuiSettingsOnly)
      {
        _sourcePath = filePath;
        UpdateMainFormText();
        AppendReopens(filePath);
        MessageBox.Show(this, nmMUI.nmMUISupport.Approximator.ApprProjFileSaved_Msg, nmMUI.nmMUISupport.Approximator.frmMain_Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      return true;
    }

    /// <summary>
    /// Interactive save: the dialog starts in the directory of _sourcePath and proposes its name
    /// without extension.
    /// </summary>
    private bool SaveApprProject()
    {
      var fileName = string.Empty;
      using (var dlg = new SaveFileDialog())
      {
        dlg.Title = nmMUI.nmMUISupport.Approximator.SaveProjFile_Dlg_Caption;
        dlg.DefaultExt = "*.apr";
        dlg.CheckFileExists = false;
        dlg.CheckPathExists = true;
        dlg.RestoreDirectory = true;
        if (!string.IsNullOrEmpty(_sourcePath))
        {
          dlg.InitialDirectory = Path.GetDirectoryName(_sourcePath);
        }
        dlg.Filter = nmMUI.nmMUISupport.Approximator.SaveProjFile_Dlg_Filter;
        dlg.FilterIndex = 1;
        if (!string.IsNullOrEmpty(_sourcePath))
        {
          dlg.FileName = Path.GetFileNameWithoutExtension(_sourcePath);
        }
        // Cancelling returns true, so callers can tell a user cancel apart from a failed save
        // (false).
        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
          return true;
        }
        fileName = dlg.FileName;
      }
      return SaveApprProject(fileName);
    }

    /// <summary>
    /// Requires exactly one checked algorithm; for example, zero or two checked both show the
    /// warning and return false. The checked data and names are written into the shared _model. An
    /// empty fileName is allowed only in New mode and leads to a save dialog. Cancelling either
    /// prompt returns true, and failures return false.
    /// </summary>
    private bool BuildModel(string fileName)
    {
      if (CheckedAlgorithmsCount() != 1)
      {
        nmMessageBox.Show(this, nmMUI.nmMUISupport.Approximator.CreateModel_Warn_Msg);
        return false;
      }
      SelteRexModel model = _model;
      model.Data = GetCheckedParamsData(dgModel, -1);
      model.Params = GetCheckedParamsNames();
      // With no checked data rows, the method returns false without any message.
      var data_is_null = model.Data.Count == 0;
      if (data_is_null)
      {
        return false;
      }
      var isExport = false;
      if (string.IsNullOrEmpty(fileName))
      {
        //  direct rebuild
        if (_rebuildModel != RebuildModelModes.New)
        {
          model.WriteLogFile(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_EmptyModelPath);
          return false;
        }
        // When synthetic output columns are counted, the user decides: Yes sets isExport (which
        // changes the output count passed to the build), No continues without it, and Cancel stops
        // with true.
        if (CountParamCols(iosoDataGridViewColumnType.OutputSynthetic, true, true, true) > 0)
        {
          DialogResult res = MessageBox.Show(this, nmMUI.nmMUISupport.Approximator.SaveProjFile_Synthetic_Quest, nmMUI.nmMUISupport.Approximator.frmMain_Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
          if (res == DialogResult.Cancel)
          {
            return true;
          }
          else if (res == DialogResult.Yes)
          {
            isExport = true;
          }
        }
        using (var dlg = new SaveFileDialog())
        {
          dlg.Title = nmMUI.nmMUISupport.Approximator.SaveAmldFile_Dlg_Caption;
          dlg.DefaultExt = "*.exe";
          dlg.CheckFileExists = false;
          dlg.CheckPathExists = true;
          dlg.RestoreDirectory = true;
          if (!string.IsNullOrEmpty(_sourcePath))
          {
            dlg.InitialDirectory = Path.GetDirectoryName(_sourcePath);
          }
          dlg.Filter = nmMUI.nmMUISupport.Approximator.SaveAmldFile_Dlg_Filter;
          dlg.FilterIndex = 1;
          if (!string.IsNullOrEmpty(_sourcePath))
          {
            // Any exception from the stored path is swallowed, leaving the file name box empty
            // instead of aborting the build.
            try
            {
              dlg.FileName = Path.GetFileNameWithoutExtension(_sourcePath);
            }
            catch
            {
            }
          }
          if (dlg.ShowDialog(this) != DialogResult.OK)
          {
            return true;
          }
          fileName = dlg.FileName;
        }
      }
      // Rebuild modes rerun Interpolate before the destination is derived and the model is saved.
      if (_rebuildModel != RebuildModelModes.New)
      {
        Interpolate(false);
      }
      // New mode uses the chosen name as is; other modes swap the extension, with Exe giving .exe
      // and any other mode giving .amdl. For example, "C:\m\proj.acfg" in Exe mode becomes
      // "C:\m\proj.exe".
      var dstFileName = _rebuildModel == RebuildModelModes.New ? fileName : Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + (_rebuildModel == RebuildModelModes.Exe ? ".exe" : ".amdl"));
      model.Version = 28;
      model.InFileName = CalraTo.SelteRexModel.InFileNameDefault;
      model.OutFileName = CalraTo.SelteRexModel.OutFileNameDefault;
      // The model's own log file name is kept unless it is blank or whitespace, in which case the
      // default is used.
      model.LogFileName = string.IsNullOrWhiteSpace(_model.LogFileName) ? CalraTo.SelteRexModel.LogFileNameDefault : _model.LogFileName;
      // Format 3 applies only to a ".acfg" name in New mode, and everything else gets 1. The
      // comparison is case-sensitive, so "model.ACFG" gives 1.
      model.FileFormat = Path.GetExtension(fileName) == ".acfg" && _rebuildModel == RebuildModelModes.New ? 3 : 1;
      var isSpecification = 2 == model.FileFormat;
      // isExport, set by a Yes to the synthetic question, is passed as the last flag of the output
      // count.
      var outParametersNumber = CountParamCols(iosoDataGridViewColumnType.Output, isSpecification, isSpecification, isExport);
      var ok = true;
      // In New mode the build runs from the waiting dialog's Start handler; ShowDialog returns
      // when that dialog closes, and ok is captured by the lambda so its result is read
      // afterwards.
      if (_rebuildModel == RebuildModelModes.New)
      {
        using (var dlg = new dlgWaiting())
        {
          dlg.Start += (sender, e) =>
          {
            ok = BuildModelInternal(fileName, model, dstFileName, outParametersNumber);
          };
          dlg.ShowDialog(this);
        }
      }
      else
      {
        ok = BuildModelInternal(fileName, model, dstFileName, outParametersNumber);
      }
      // Errors were already logged, and in New mode shown, inside BuildModelInternal.
      if (!ok)
      {
        return false;
      }
      if (_rebuildModel == RebuildModelModes.New)
      {
        nmMessageBox.Show(this, nmMUI.nmMUISupport.Approximator.frmMain_ModelSavedSuccessMsg);
      }
      // _exportPath keeps the name the user chose or passed in, not dstFileName, and in rebuild
      // modes the two can differ by extension.
      _exportPath = fileName;
      UpdateMainFormText();
      return true;
    }

    /// <summary>
    /// Builds dstFileName, then for an ".exe" chosen in New mode also builds a companion .acfg
    /// beside it. For example, "C:\m\model.exe" adds "C:\m\model.acfg" plus, through format 3,
    /// "C:\m\model.csv". The second build switches model.FileFormat to 3, and the model keeps that
    /// value afterwards.
    /// </summary>
    private bool BuildModelInternal(string fileName, SelteRexModel model, string dstFileName, int outParametersNumber)
    {
      if (!BuildModelInternal(dstFileName, model, outParametersNumber))
      {
        return false;
      }
      //  for SelteRex*.exe create and build SelteRex*.acfg
      if (Path.GetExtension(fileName) == ".exe" && _rebuildModel == RebuildModelModes.New)
      {
        model.FileFormat = 3;
        if (!BuildModelInternal(Path.Combine(Path.GetDirectoryName(dstFileName), Path.GetFileNameWithoutExtension(dstFileName) + ".acfg"), model, outParametersNumber))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Saves one target file. In rebuild modes an existing target is first renamed to a .bak
    /// backup, which is deleted on success or moved back on failure. In New mode it also writes
    /// sample data files on success and shows errors to the user. Returns false on any failure
    /// after logging it.
    /// </summary>
    private bool BuildModelInternal(string dstFileName, SelteRexModel model, int outParametersNumber)
    {
      // CalcCore.DT is refreshed through the activation helper before every save, using its
      // current value as input.
      CalraTo.CalcCore.DT = norteNo.nmActivationHelper.GetActivationLimitDate(CalraTo.CalcCore.DT);
      // The backup name appends to the full name, so "model.amdl" is backed up as
      // "model.amdl.bak".
      var dstFileName_old = dstFileName + ".bak";
      try
      {
        if ((this._rebuildModel != RebuildModelModes.New) && File.Exists(dstFileName))
        {
          // Any earlier backup is deleted first because File.Move fails when the destination
          // already exists.
          if (File.Exists(dstFileName_old))
          {
            File.Delete(dstFileName_old);
          }
          File.Move(dstFileName, dstFileName_old);
        }
        var optimType = norteNo.nmActivationHelper.GetOptimType();
        var aproxType = norteNo.nmActivationHelper.GetAproxType();
        var isRebuild = true;
        // The message is cleared so that text left over from an earlier call is not reported as
        // this save's error.
        License.LastErrorMessage = null;
        if (model.Save(dstFileName, outParametersNumber, isRebuild) == null)
        {
          if (string.IsNullOrEmpty(License.LastErrorMessage))
          {
            // With no license message, LastErrorCode -1 selects the beta parameter-limit message,
            // and any other code gives the generic error.
            if (model.LastErrorCode == -1)
            {
              throw new Exception(nmMUI.nmMUISupport.Approximator.SaveAmldFile_BetaVersionInParamsLimit_Err_Msg);
            }
            else
            {
              throw new Exception(nmMUI.nmMUISupport.Approximator.SaveAmldFile_Unexpected_Err_Msg);
            }
          }
          else
          {
            throw new Exception(License.LastErrorMessage);
          }
        }
        if (3 == model.FileFormat)
        {
          // Format 3 also writes the data as CSV next to the target; for example,
          // "C:\m\model.acfg" gets "C:\m\model.csv".
          model.SaveData(Path.Combine(Path.GetDirectoryName(dstFileName), Path.GetFileNameWithoutExtension(dstFileName) + ".csv"));
        }
        if (File.Exists(dstFileName_old))
        {
          File.Delete(dstFileName_old);
        }
        if (_rebuildModel == RebuildModelModes.New)
        {
          model.SaveSampleDataFiles();
        }
        model.WriteLogFile(nmMUI.nmMUISupport.Approximator.Log_Msg_ModelCreated + "\r\n" + dstFileName);
      }
      catch (Exception ex)
      {
        model.WriteLogFile(string.Format(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_ModelNotCreated, ex.Message));
        // Rebuild modes only log the error, and only New mode shows a dialog.
        if (_rebuildModel == RebuildModelModes.New)
        {
          nmMessageBox.ShowError(string.Format(nmMUI.nmMUISupport.Approximator.BuildModel_Err_Msg, ex.Message), nmMUI.nmMUISupport.Approximator.BuildModel_Err_Caption);
        }
        // Restoring the backup is best effort: any exception from the move is ignored, and the
        // method still returns false.
        try
        {
          if (File.Exists(dstFileName_old))
          {
            File.Move(dstFileName_old, dstFileName);
          }
        }
        catch (Exception)
        {
        }
        return false;
      }
      return true;
    }

    #endregion PageSavingLoading

    #region Localization

    #region EN-RU

    /// <summary>
    /// Only Russian maps to "russian"; every other UI language gives "english".
    /// </summary>
    private string CurrentLocale { get { return nmMUI.nmMuiSettings.Language == nmMUI.nmMUILanguage.Russian ? "russian" : "english"; } }

    #endregion EN-RU

    #endregion Localization

    #region AlgCtls

    /// <summary>
    /// Stores the algorithm instance in Tag so that the control and its algorithm travel together.
    /// Tooltips are attached to child controls found by name ("cbxElem", "lblInfo" inside
    /// "pnlInfo"/"pnlInfoLabel", and "pbFunc" inside "pnlFunc"), so each control must contain those
    /// children. The optional toolTip applies only to the checkbox.
    /// </summary>
    private void InitAlgCtl(iosoCheckCtl ctl, string displayName, SelteRexModel.Algorithms.Algorithm alg, string toolTip = null)
    {
      ctl.Text = displayName;
      ctl.Tag = alg;
      this.toolTip.SetToolTip(ctl.Controls["cbxElem"], toolTip);
      this.toolTip.SetToolTip(ctl.Controls["pnlInfo"].Controls["pnlInfoLabel"].Controls["lblInfo"], nmMUI.nmMUISupport.Approximator.frmMain_iosoCheckCtl_lblInfo_Text);
      this.toolTip.SetToolTip(ctl.Controls["pnlFunc"].Controls["pbFunc"], nmMUI.nmMUISupport.Approximator.frmMain_iosoCheckCtl_pbFunc_Text);
    }

    /// <summary>
    /// Each control gets its own new algorithm instance; only the seven Rbf-family controls receive
    /// a checkbox tooltip.
    /// </summary>
    private void InitAlgCtls()
    {
      InitAlgCtl(ctlAlgUserDefined, nmMUI.nmMUISupport.Approximator.Algorithm_UserDefined_Name, new CalraTo.SelteRexModel.Algorithms.UserDefined());
      InitAlgCtl(ctlAlgPolynomial, nmMUI.nmMUISupport.Approximator.Algorithm_Polynomial_Name, new CalraTo.SelteRexModel.Algorithms.Polynomial());
      InitAlgCtl(ctlAlgPolynomialFit, nmMUI.nmMUISupport.Approximator.Algorithm_PolynomialFit_Name, new CalraTo.SelteRexModel.Algorithms.PolynomialFit());
      InitAlgCtl(ctlAlgRational, nmMUI.nmMUISupport.Approximator.Algorithm_Rational_Name, new CalraTo.SelteRexModel.Algorithms.Rational());
      InitAlgCtl(ctlAlgRationalFit, nmMUI.nmMUISupport.Approximator.Algorithm_RationalFit_Name, new CalraTo.SelteRexModel.Algorithms.RationalFit());
      InitAlgCtl(ctlAlgLinearSpline, nmMUI.nmMUISupport.Approximator.Algorithm_LinearSpline_Name, new CalraTo.SelteRexModel.Algorithms.SplineLinear());
      InitAlgCtl(ctlAlgCubicSpline, nmMUI.nmMUISupport.Approximator.Algorithm_CubicSpline_Name, new CalraTo.SelteRexModel.Algorithms.SplineCubic());
      InitAlgCtl(ctlAlgCatmullRomSpline, nmMUI.nmMUISupport.Approximator.Algorithm_CatmullRomSpline, new CalraTo.SelteRexModel.Algorithms.SplineCatmullRom());
      InitAlgCtl(ctlAlgAkimaSpline, nmMUI.nmMUISupport.Approximator.Algorithm_AkimaSpline_Name, new CalraTo.SelteRexModel.Algorithms.SplineAkima());
      InitAlgCtl(ctlAlgCubicSplineFit, nmMUI.nmMUISupport.Approximator.Algorithm_CubicSplineFit_Name, new CalraTo.SelteRexModel.Algorithms.SplineCubicFit());
      InitAlgCtl(ctlAlgHermiteSplineFit, nmMUI.nmMUISupport.Approximator.Algorithm_HermiteSplineFit_Name, new CalraTo.SelteRexModel.Algorithms.SplineHermiteFit());
      InitAlgCtl(ctlAlgPenalizedSplineFit, nmMUI.nmMUISupport.Approximator.Algorithm_PenalizedSplineFit_Name, new CalraTo.SelteRexModel.Algorithms.SplinePenalizedFit());
      InitAlgCtl(ctlAlgIDW, nmMUI.nmMUISupport.Approximator.Algorithm_IDW_Name, new CalraTo.SelteRexModel.Algorithms.IDW());
      InitAlgCtl(ctlAlgLinearNoise, nmMUI.nmMUISupport.Approximator.Algorithm_LinearNoise_Name, new CalraTo.SelteRexModel.Algorithms.NoiseLinear());
      InitAlgCtl(ctlAlgQuadraticNoise, nmMUI.nmMUISupport.Approximator.Algorithm_QuadraticNoise_Name, new CalraTo.SelteRexModel.Algorithms.NoiseQuadratic());
      InitAlgCtl(ctlAlgLinearShepard, nmMUI.nmMUISupport.Approximator.Algorithm_LinearShepard_Name, new CalraTo.SelteRexModel.Algorithms.ShepardLinear());
      InitAlgCtl(ctlAlgQuadraticShepard, nmMUI.nmMUISupport.Approximator.Algorithm_QuadraticShepard_Name, new CalraTo.SelteRexModel.Algorithms.ShepardQuadratic());
      // The four Rbf controls share one algorithm class and differ only in Mode. alg is reassigned
      // to a fresh instance each time, so no two controls hold the same Tag object.
      var alg = new CalraTo.SelteRexModel.Algorithms.Rbf();
      alg.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Zero;
      InitAlgCtl(ctlAlgRbfZero, nmMUI.nmMUISupport.Approximator.Algorithm_RbfZero_Name, alg, nmMUI.nmMUISupport.Approximator.Algorithm_RbfZero_Tooltip);
      alg = new CalraTo.SelteRexModel.Algorithms.Rbf();
      alg.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Constant;
      InitAlgCtl(ctlAlgRbfConstant, nmMUI.nmMUISupport.Approximator.Algorithm_RbfConstant_Name, alg, nmMUI.nmMUISupport.Approximator.Algorithm_RbfConstant_Tooltip);
      alg = new CalraTo.SelteRexModel.Algorithms.Rbf();
      alg.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Linear;
      InitAlgCtl(ctlAlgRbfLinear, nmMUI.nmMUISupport.Approximator.Algorithm_RbfLinear_Name, alg, nmMUI.nmMUISupport.Approximator.Algorithm_RbfLinear_Tooltip);
      alg = new CalraTo.SelteRexModel.Algorithms.Rbf();
      alg.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Vector;
      InitAlgCtl(ctlAlgRbfVector, nmMUI.nmMUISupport.Approximator.Algorithm_RbfVector_Name, alg, nmMUI.nmMUISupport.Approximator.Algorithm_RbfVector_Tooltip);
      InitAlgCtl(ctlAlgRbfPlateSpline, nmMUI.nmMUISupport.Approximator.Algorithm_RbfPlateSpline_Name, new CalraTo.SelteRexModel.Algorithms.RbfPlateSpline(), nmMUI.nmMUISupport.Approximator.Algorithm_RbfPlateSpline_Tooltip);
      InitAlgCtl(ctlAlgRbfHarmonic, nmMUI.nmMUISupport.Approximator.Algorithm_RbfHarmonic_Name, new CalraTo.SelteRexModel.Algorithms.RbfHarmonic(), nmMUI.nmMUISupport.Approximator.Algorithm_RbfHarmonic_Tooltip);
      InitAlgCtl(ctlAlgRbfQuadraticAuto, nmMUI.nmMUISupport.Approximator.Algorithm_RbfQuadraticAuto_Name, new CalraTo.SelteRexModel.Algorithms.RbfQuadraticAuto(), nmMUI.nmMUISupport.Approximator.Algorithm_RbfQuadraticAuto_Tooltip);
    }

    #endregion AlgCtls
  }
}
