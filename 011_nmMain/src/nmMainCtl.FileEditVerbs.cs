/*
 * Implements the main control's verb handlers. Each handler either opens a settings dialog and
 * copies the edited values back into m_ProjInfo, or passes an export, edit, sort or view command
 * to the focused grid or graph, or to a control fetched from nmDetailCtl1 by navigation state.
 * Handlers return a bool: false when a needed object is missing or a precondition fails, though
 * several settings dialogs return true even when cancelled. Settings changes mark
 * nmProjInfoCls.Dirty with the Data flag. The two import verbs set m_bDoVerbProjOpen and turn
 * redraw off around their work, and restore both in finally blocks.
 */
using norteNo;
using iosoLog;
using ZalraVio;
using nmDetail;
using nmGraphs;
using nmGrid;
using nmGridProtocol;
using nmMathParser;
using nmMUI;
using nmNetworkTools;
using nmNvgPnl;
using nmOptimizerLib;
using nmParamStudies;
using nmPrintSupport;
using nmProjInfo;
using nmProjSettings;
using nmProjSettings.plm;
using nmResult;
using nmShared;
using nmShared2;
using nmSharedConst;
using nmStatus;
using nmTaskSetting;
using nmThreadCore;
using nmWinControls;
using nmWordExportSupport;
using Path = System.IO.Path;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;

namespace nmMain
{
  public partial class nmMainCtl : UserControl
  {
    #region Verb methods
    /// <summary>
    /// Do calculations post-processing
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbCalcPostProcessing()
    {
      // The dialog is filled from the three post-processing fields. Cancel writes nothing back but
      // still returns true. Any other result copies all three values back unconditionally, without
      // setting a dirty flag or raising a change event.
      using (var dlg = new dlgCalcPostProcessing())
      {
        dlg.UseCalcPostProcessing = m_ProjInfo._bUseCalcPostProcessing;
        dlg.CalcPostProcessingExeName = m_ProjInfo._sCalcPostProcessingExeName;
        dlg.CalcPostProcessingParamString = m_ProjInfo._sCalcPostProcessingParamString;
        if (DialogResult.Cancel == dlg.ShowDialog(this))
          return true;

        m_ProjInfo._bUseCalcPostProcessing = dlg.UseCalcPostProcessing;
        m_ProjInfo._sCalcPostProcessingExeName = dlg.CalcPostProcessingExeName;
        m_ProjInfo._sCalcPostProcessingParamString = dlg.CalcPostProcessingParamString;
      }

      return true;
    }

    /// <summary>
    /// Setting for flowvision viewers
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbFlowVisionViewersSetting()
    {
      // Shows the viewer settings form modally and ignores its result, so this verb always reports
      // success.
      var frm = new frmFVViewerSettings();
      frm.ShowDialog(this);
      return true;
    }

    /// <summary>
    /// Setting for result viewers
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbResultViewersSetting()
    {
      // The dialog result is ignored and the verb always returns true. The using block disposes
      // the dialog once it closes.
      using (var dlgModelSettings = new dlgModelSafeFileRegApp())
        dlgModelSettings.ShowDialog(this);

      return true;
    }

    /// <summary>
    /// Apply snapshot settings
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbProjSnapshot()
    {
      // Copies the snapshot fields into the dialog, then writes them back only if the user
      // confirms and something changed.
      var dlgSnapshotSettings = new dlgSnapshotSettings();

      dlgSnapshotSettings.SaveSnapshot2Disk = m_ProjInfo.bSaveSnapshot2Disk;
      dlgSnapshotSettings.SendSnapshot2Email = m_ProjInfo.bSendSnapshot2Email;
      dlgSnapshotSettings.CreateSnapshotEveryMin = m_ProjInfo.iCreateSnapshotEveryMin;

      // Builds a default snapshot name when none is set. It uses the current project file name, or
      // the project Name if no file exists yet, strips the extension, and appends "_snapshot" plus
      // nmMUISupport.nmMainCtlExtens. For example, a current file "wing.x" gives "wing_snapshot"
      // followed by that extension. The default is stored in m_ProjInfo even if the dialog is
      // later cancelled.
      if (m_ProjInfo.sSnapshotName == "")
      {
        string sFileName = m_sProjFileNameCurrent;
        if (sFileName.Length <= 0)
          sFileName = m_ProjInfo.Name;
        m_ProjInfo.sSnapshotName = Path.GetFileNameWithoutExtension(sFileName) + "_snapshot" + nmMUISupport.nmMainCtlExtens;
      }
      dlgSnapshotSettings.SnapshotName = m_ProjInfo.sSnapshotName;
      dlgSnapshotSettings.SnapshotSaveFolder = m_ProjInfo.sSnapshotSaveFolder;

      dlgSnapshotSettings.SnapshotSendToEmail = m_ProjInfo.sSnapshotSendToEmail;
      dlgSnapshotSettings.SnapshotSendFromEmail = m_ProjInfo.sSnapshotSendFromEmail;
      dlgSnapshotSettings.SnapshotSendFromEmailPassword = m_ProjInfo.sSnapshotSendFromEmailPassword;
      dlgSnapshotSettings.SnapshotSMTPServer = m_ProjInfo.sSnapshotSMTPServer;
      dlgSnapshotSettings.SnapshotSMTPServerPort = m_ProjInfo.iSnapshotSMTPServerPort;

      dlgSnapshotSettings.UseSSL = m_ProjInfo.bSnapshotEMailUseSSL;

      dlgSnapshotSettings.SnapshotType = m_ProjInfo.SnapshotType;

      dlgSnapshotSettings.UseExternalXSLTransormForSnapshotXMLData = m_ProjInfo.bUseExternalXSLTransormForSnapshotXMLData;
      dlgSnapshotSettings.ExternalXSLFileName = m_ProjInfo.sExternalXSLFileName;

      // Any result other than OK leaves every setting as it was, returns true, and also skips the
      // StartSnapshotCreation call below.
      if (dlgSnapshotSettings.ShowDialog(this) != DialogResult.OK)
        return true;
      // Compares all fourteen edited values with the stored ones. The project is marked dirty and
      // FireProjInfoChanged is raised only when at least one differs, so OK with no edits leaves
      // Dirty untouched.
      if  (dlgSnapshotSettings.SaveSnapshot2Disk != m_ProjInfo.bSaveSnapshot2Disk ||
        dlgSnapshotSettings.SendSnapshot2Email != m_ProjInfo.bSendSnapshot2Email ||
        dlgSnapshotSettings.CreateSnapshotEveryMin != m_ProjInfo.iCreateSnapshotEveryMin ||
        dlgSnapshotSettings.SnapshotName != m_ProjInfo.sSnapshotName ||
        dlgSnapshotSettings.SnapshotSaveFolder != m_ProjInfo.sSnapshotSaveFolder ||
        dlgSnapshotSettings.SnapshotSendToEmail != m_ProjInfo.sSnapshotSendToEmail ||
        dlgSnapshotSettings.SnapshotSendFromEmail != m_ProjInfo.sSnapshotSendFromEmail ||
        dlgSnapshotSettings.SnapshotSendFromEmailPassword != m_ProjInfo.sSnapshotSendFromEmailPassword ||
        dlgSnapshotSettings.SnapshotSMTPServer != m_ProjInfo.sSnapshotSMTPServer ||
        dlgSnapshotSettings.SnapshotSMTPServerPort != m_ProjInfo.iSnapshotSMTPServerPort ||
        dlgSnapshotSettings.UseSSL != m_ProjInfo.bSnapshotEMailUseSSL ||
        dlgSnapshotSettings.SnapshotType != m_ProjInfo.SnapshotType ||
        dlgSnapshotSettings.UseExternalXSLTransormForSnapshotXMLData != m_ProjInfo.bUseExternalXSLTransormForSnapshotXMLData ||
        dlgSnapshotSettings.ExternalXSLFileName != m_ProjInfo.sExternalXSLFileName)
      {
        m_ProjInfo.bSaveSnapshot2Disk = dlgSnapshotSettings.SaveSnapshot2Disk;
        m_ProjInfo.bSendSnapshot2Email = dlgSnapshotSettings.SendSnapshot2Email;
        m_ProjInfo.iCreateSnapshotEveryMin = dlgSnapshotSettings.CreateSnapshotEveryMin;
        m_ProjInfo.sSnapshotName = dlgSnapshotSettings.SnapshotName;
        m_ProjInfo.sSnapshotSaveFolder = dlgSnapshotSettings.SnapshotSaveFolder;
        m_ProjInfo.sSnapshotSendToEmail = dlgSnapshotSettings.SnapshotSendToEmail;
        m_ProjInfo.sSnapshotSendFromEmail = dlgSnapshotSettings.SnapshotSendFromEmail;
        m_ProjInfo.sSnapshotSendFromEmailPassword = dlgSnapshotSettings.SnapshotSendFromEmailPassword;
        m_ProjInfo.sSnapshotSMTPServer = dlgSnapshotSettings.SnapshotSMTPServer;
        m_ProjInfo.iSnapshotSMTPServerPort = dlgSnapshotSettings.SnapshotSMTPServerPort;
        m_ProjInfo.bSnapshotEMailUseSSL = dlgSnapshotSettings.UseSSL;
        m_ProjInfo.SnapshotType = dlgSnapshotSettings.SnapshotType;
        m_ProjInfo.bUseExternalXSLTransormForSnapshotXMLData = dlgSnapshotSettings.UseExternalXSLTransormForSnapshotXMLData;
        m_ProjInfo.sExternalXSLFileName = dlgSnapshotSettings.ExternalXSLFileName;
        // Dirty is a static flag set on nmProjInfoCls. It is OR-ed so that other dirty bits
        // already set are kept.
        nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Data;
        FireProjInfoChanged();
      }
      // Runs after any OK while IsRunning, even when no value changed.
      if (IsRunning)
        StartSnapshotCreation();
      return true;
    }

    /// <summary>
    /// Set the project auto save
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbProjAutoSave()
    {
      // Диалог на использование автосохранения проекта
      var autoSaveDlg = new dlgAutoSave();
      // The dialog starts from the current auto-save flag, interval count and delay.
      autoSaveDlg.AutoSave = m_ProjInfo.bAutoSave;
      autoSaveDlg.EveryNum = m_ProjInfo.iAutoSaveEveryNum;
      autoSaveDlg.Delay = m_ProjInfo.AutoSaveDelay;
      DialogResult dlgRes = autoSaveDlg.ShowDialog(this);
      // Only Cancel aborts here; every other dialog result goes on to the comparison.
      if (dlgRes == DialogResult.Cancel)
      {
        return true;
      }
      // The three values are written back, the project marked dirty and the change event raised
      // only when at least one of them differs.
      if (m_ProjInfo.bAutoSave != autoSaveDlg.AutoSave ||
        m_ProjInfo.iAutoSaveEveryNum != autoSaveDlg.EveryNum ||
        m_ProjInfo.AutoSaveDelay != autoSaveDlg.Delay)
      {
        m_ProjInfo.bAutoSave = autoSaveDlg.AutoSave;
        m_ProjInfo.iAutoSaveEveryNum = autoSaveDlg.EveryNum;
        m_ProjInfo.AutoSaveDelay = autoSaveDlg.Delay;
        nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Data;
        FireProjInfoChanged();
      }
      return true;
    }

    /// <summary>
    /// Export table to a file
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbFileExportTable()
    {
      // Returns false if there is no project or no focused grid. The cast assumes the current grid
      // is an nmGridCtl and throws InvalidCastException for any other type.
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;
      ((nmGridCtl)oGridCtl).MenuGridExportToFile();
      return true;
    }

    /// <summary>
    /// Export chart
    /// </summary>
    /// <param name="obj"></param>
    public void ExportChart(Bitmap obj)
    {
      // A null bitmap returns silently with no dialog. saveFileDialog is shared with
      // ExportDocumentToWord, so the filter, index, name and title are all reset here; clearing
      // FileName stops the previous export's name from being offered.
      if (obj == null)
        return;

      saveFileDialog.Filter = nmMUISupport.nmChartCtlExportFormat;
      saveFileDialog.FilterIndex = 0;
      saveFileDialog.FileName = "";
      saveFileDialog.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_SaveFileDialog_Caption);

      if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
        return;

      // If the file exists and the user declines to overwrite it, nothing is written.
      if (!nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
        return;

      // The image is written in BMP format whatever filter entry was selected, under the chosen
      // file name as given.
      obj.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
    }

    /// <summary>
    /// Asks for a target file through the shared saveFileDialog and builds a Word document from
    /// nmpd with nmWordExportSupCls. Cancelling the dialog returns before the cursor changes or any
    /// exporter is created.
    /// </summary>
    public void ExportDocumentToWord(nmPrintDocument nmpd)
    {
      saveFileDialog.Filter = nmMUISupport.nmExportToWordFormat;
      saveFileDialog.FilterIndex = 0;
      saveFileDialog.FileName = "";
      saveFileDialog.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_SaveFileDialog_Caption);

      if (saveFileDialog.ShowDialog(this) != DialogResult.OK) return;

      // The previous cursor is restored after generation. Generation errors are caught and shown
      // in a message box, so the restore line is still reached in that case.
      var saveCursor = this.Cursor;
      // Waiting
      this.Cursor = Cursors.WaitCursor;

      nmWordExportSupCls wc = new nmWordExportSupCls();
      // The exporter gets this control's LogIsLocked value before generating.
      wc.LogIsLocked = LogIsLocked;
      try
      {
        wc.GenerateProjectSettingDocument(ref nmpd, saveFileDialog.FileName);
      }
      catch (Exception ex)
      {
        nmMessageBox.Show(this, ex.Message, nmMUISupport.csErrCaption_WordExport, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      this.Cursor = saveCursor;
    }

    protected bool DoVerbFileExportTaskSettings()
    {
      // Gets the task-settings control by the eTaskSetting index and asks it for a print document.
      // The using block disposes that document after export, including when the user cancels the
      // save dialog.
      using (nmPrintDocument nmpdtmp = ((nmTaskSettingCtl)this.nmDetailCtl1.ControlByIndex(nmNvgState.eTaskSetting)).GetTaskSettingInPrintForm())
      {
        ExportDocumentToWord(nmpdtmp);
      }
      return true;
    }

    protected bool DoVerbFileExportProjectSettings()
    {

      // Same flow as the task-settings export, but the document comes from
      // GetProjSettingsDocument.
      using (nmPrintDocument nmpdtmp = this.GetProjSettingsDocument())
      {
        ExportDocumentToWord(nmpdtmp);
      }
      return true;
    }

    /// <summary>
    /// Export current chart
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbFileExportChart()
    {
      // Fails when there is no project or GetProjChartImage returns null.
      if (m_ProjInfo == null)
        return false;
      Bitmap oCurBmp = GetProjChartImage();
      if (oCurBmp == null)
        return false;
      // Any exception from ExportChart, such as a failed file write, is turned into a false result
      // instead of propagating.
      try
      {
        ExportChart(oCurBmp);
      }
      catch
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Export graph
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbFileExportGraph()
    {
      // Delegates to the focused graph's own export. The cast throws if the current graph is not
      // an nmGraphCtl.
      if (m_ProjInfo == null)
        return false;
      var oCurGraph = m_ProjInfo.oCurrentGraph;
      if (oCurGraph == null)
        return false;
      ((nmGraphCtl)oCurGraph).ExportGraph();
      return true;
    }

    /// <summary>
    /// Export parametrics study to a file
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbFileExportParametric()
    {
      if (m_ProjInfo == null)
        return false;
      // The cast of a null control yields null, so the check below catches a missing control; a
      // control of another type would throw here instead.
      var oPSCtl = (nmParamStudiesCtl)nmDetailCtl1.ControlByIndex(nmNvgState.eParametric);
      if (oPSCtl == null)
        return false;
      oPSCtl.DoParametricExport();

      return true;
    }

    /// <summary>
    /// Export initial point to a file
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbFileExportInitialPoint()
    {
      if (m_ProjInfo == null)
        return false;
      // Delegates the initial-point export to the task-settings control found by the eTaskSetting
      // index.
      var oTSCtl = (nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmNvgState.eTaskSetting);
      if (oTSCtl == null)
        return false;
      oTSCtl.DoInitialPointExport();

      return true;
    }

    protected bool DoVerbFileExportInitialPointProtocol()
    {
      if (m_ProjInfo == null)
        return false;
      // Same lookup as the initial-point export, but calls the protocol variant.
      var oTSCtl = (nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmNvgState.eTaskSetting);
      if (oTSCtl == null)
        return false;
      oTSCtl.DoInitialPointProtocolExport();

      return true;
    }

    protected bool DoVerbFileExportExternalManagment()
    {
      if (m_ProjInfo == null)
        return false;

      // Export is refused with an error message while iosoExternalManagement.Started is true.
      if (iosoExternalManagement.Started)
      {
        nmMessageBox.ShowError(nmMUISupport.nmMainCtlExternalManagementExportTaskErr);
        return false;
      }

      // The dialog is an instance kept in a field and reused, and it is not disposed here. The
      // verb succeeds only when the dialog closes with OK.
      return _dlgExternalManagementExportSettings.ShowDialog(this) == DialogResult.OK;
    }

    protected bool DoVerbFileImport()
    {
      // Outside PLM mode the verb only writes an assert entry to the log and fails.
      if (!SharedData.IsPlm)
      {
        AddToLogAssert("DoVerbFileImport теперь работает только под управлением PLM!");
        return false;
      }
      AddToLog("DoVerbFileImport");

      // The flag stays set through the close, open and save steps and is cleared in the inner
      // finally. Redraw stays off until the outermost finally.
      m_bDoVerbProjOpen = true;
      m_RedrawDriver.SetRedraw(false);
      bool bRes;
      try
      {
        // The PLM table dialog's visibility is recorded before the project is closed, so it can be
        // shown again afterwards with the current point.
        bool bLoadDlg = PlmTableDlg.ActiveDialog.Visible;

        // Begin is paired with the End message in the outermost finally, so End is sent even when
        // an exception escapes.
        RaiseOnControlMessage(iosoControlMessage.Begin, null);
        try
        {
          // The file path is read before the close, so the save below targets the file that was
          // open before the import. Each step runs only if the previous one returned true: close,
          // then open with an empty path, then save to that old path.
          string sProjPath = m_ProjInfo.ProjFilePath;
          try
          {
            bRes = ProjCloseInternal(nmMUISupport.nmMainCtlOpenPrj, true);  // С избавлением от PIW
            if (bRes)
            {
              bRes = DoVerbProjOpenInternal("", false);
              if (bRes)
              {
                bRes = ProjSaveInternal(sProjPath, false, false);
              }
              else
              {
                AddToLog("DoVerbProjOpenInternal отменен.");
              }
            }
            else
            {
              AddToLog("ProjCloseInternal отменен.");
            }
          }
          catch (Exception ex)
          {
            AddToLog("DoVerbFileImport", ex, true);
            bRes = false;
          }
          if (!bRes)
          {
            AddToLog("DoVerbFileImport отменен или произошла ошибка.");
          }
          // Project info is refreshed whether the steps succeeded, were cancelled or threw.
          ProjInfoUpdate();
        }
        catch (Exception ex)
        {
          AddToLog("DoVerbFileImport 2", ex, true);
          bRes = false;
        }
        finally
        {
          // Конец загрузки проекта
          m_bDoVerbProjOpen = false;
        }

        // This refresh block runs even after a failure. It reloads the PLM table, updates the
        // detail control's copy of it, and re-shows the dialog modelessly, owned by this control,
        // if it was visible before.
        try
        {
          OnDetailCtlProjInfoChanged();

          PlmTableDlg.ActiveDialog.LoadPlm(true);

          nmDetailCtl1.PlmTableDlgUpdate(false);

          if (bLoadDlg)
          {
            PlmTableDlg.ActiveDialog.CurrentPoint = m_ProjInfo.CurrentPoint;
            ((nmForm)PlmTableDlg.ActiveDialog).Show(this);
          }
        }
        catch (Exception ex)
        {
          AddToLog("DoVerbFileImport 3", ex, true);
          bRes = false;
        }
        // A failure in either block clears the project info. This means a failed import leaves no
        // project loaded.
        if (!bRes)
        {
          ProjInfoClear();
        }
      }
      catch (Exception ex)
      {
        AddToLog("DoVerbFileImport 3", ex, true);
        bRes = false;
      }
      finally
      {
        RaiseOnControlMessage(iosoControlMessage.End, null);
        m_RedrawDriver.SetRedraw(true);
        // Runs after redraw has been turned back on, on every path out of the method.
        nmThreadHlpr.GCCollect();
      }

      return bRes;
    }

    protected bool DoVerbFileImportSDSConcept()
    {
      // Uses the same flag and redraw bracket as DoVerbFileImport. The early returns below still
      // pass through both finally blocks, so the flag is cleared and redraw restored.
      m_bDoVerbProjOpen = true;
      m_RedrawDriver.SetRedraw(false);
      bool bRes = true;
      try
      {
        try
        {
          // Запрос на закрытие проекта
          if (!ProjClose(nmMUISupport.nmMainCtlOpenPrj, false))
            return false;

          using (OpenFileDialog OFD = new OpenFileDialog())
          {
            // Reset returns the dialog to defaults before the title and filter are set.
            // FilterIndex is 1-based in WinForms, so 1 selects the first filter entry.
            OFD.Reset();
            OFD.Title = nmMessageBox.WrapCaption(nmMUISupport.nmMainCtlOpenSDSConcepts);
            OFD.CheckPathExists = true;
            OFD.Filter = nmMUISupport.nmMainCtlConceptFilter;
            OFD.FilterIndex = 1;
            if (OFD.ShowDialog(this) != DialogResult.OK)
              return false;

            string sSDSConceptPath = "";

            try
            {
              welbeVia.lornetroSdsLoader Converter = new welbeVia.lornetroSdsLoader();
              // Convert takes the chosen file and returns the path that is then opened as a
              // project. Any exception is shown to the user and the verb returns false.
              sSDSConceptPath = Converter.Convert(OFD.FileName);
            }
            catch (Exception ex)
            {
              nmMessageBox.Show(this, ex.Message, nmMUISupport.nmMainCtlSDSConceptsLoadingError,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
              return false;
            }

            // Загрузка проекта из sSDSConceptPath
            bRes = DoVerbProjOpenInternal(sSDSConceptPath, false);
          }
          bRes = true;
        }
        catch
        {
          bRes = false;
        }
        finally
        {
          // Конец загрузки проекта
          m_bDoVerbProjOpen = false;
        }

        try
        {
          // An exception while propagating the new project info to the detail control turns the
          // result into false.
          OnDetailCtlProjInfoChanged();
        }
        catch
        {
          bRes = false;
        }
      }
      catch (Exception ex)
      {
        nmMessageBox.Show(this, ex.Message, nmMUISupport.nmMainCtlSDSConceptsLoadingError,
                  MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        m_RedrawDriver.SetRedraw(true);
        nmThreadHlpr.GCCollect();
      }
      return bRes;
    }

    /// <summary>
    /// Saves the project in the opposite mode and then restores the in-memory mode. The switch
    /// reads ProjectMode, while the value restored afterwards is m_ProjInfo.Mode.
    /// </summary>
    protected bool DoVerbFileConvert()
    {
      if (m_ProjInfo == null)
        return false;
      var oOldMode = m_ProjInfo.Mode;
      switch (ProjectMode)
      {
        case nmProjectMode.CardEditor:
          // The two values are compared as integers because they are of different types. A Manual
          // exchange type blocks the CardEditor-to-Run conversion with an error message.
          if ((int)nmProjDataExchangeType.Manual == (int)m_ProjInfo.Type)
          {
            nmMessageBox.Show(this, nmMUISupport.nmMainCtlCannotConvertManualNmToPmProjectText, nmMUISupport.nmMainCtlCannotConvertManualNmToPmProjectCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
          }
          m_ProjInfo.Mode = nmProjectMode.Run;
          // Replaces the CPU list with a single used Windows CPU on a default TCP connection, then
          // renumbers the ids and selects the default CPU. Only Mode is restored after the save;
          // this new CPU list stays in m_ProjInfo.
          m_ProjInfo._alCPUArr = new ArrayList();
          var cd = new nmCPUDef();
          cd.connection = lornetroTCPConnectionInfo.CreateDefault();
          cd.bUsed = true;
          cd.CPUType = nmCPUType.eWin;
          m_ProjInfo._alCPUArr.Add(cd);
          m_ProjInfo.ResetCPUDefIds();
          m_ProjInfo.SetDefaultSelectedCPU();
          break;
        case nmProjectMode.Run:
          m_ProjInfo.Mode = nmProjectMode.CardEditor;
          break;
        default:
          return false;
      }
      // The save runs while the project is temporarily in the target mode. Modes other than
      // CardEditor and Run returned false before reaching it.
      ProjSave(true, false, false);
      m_ProjInfo.Mode = oOldMode;

      return true;
    }

    /// <summary>
    /// Select all in current grid
    /// </summary>
    /// <returns>internal_description</returns>
    protected bool DoVerbEditSelectAll()
    {
      // Forwards select-all to the focused grid; the cast assumes it is an nmGridCtl.
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;
      ((nmGridCtl)oGridCtl).MenuGridSelectAll();
      return true;
    }

    /// <summary>
    /// Select current row in a grid
    /// </summary>
    /// <returns>internal_description</returns>
    protected bool DoVerbEditSelectRow()
    {
      // Forwards row selection to the focused grid.
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;
      ((nmGridCtl)oGridCtl).MenuGridSelectRows();
      return true;
    }

    /// <summary>
    /// Apply auto height to current grid
    /// </summary>
    /// <returns>internal_description</returns>
    protected bool DoVerbFormatRowAutoHeight()
    {
      // Applies auto height to the focused grid, then syncs the containing protocol control if
      // there is one.
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;
      nmGridCtl oGridTmp = (nmGridCtl)oGridCtl;
      oGridTmp.MenuGridAutoHeight();

      // синхронизация со списком
      nmGridProtocolCtl oGridProtocolCtl = null;
      // The grid is expected two levels inside an nmGridProtocolCtl. A null Parent throws
      // NullReferenceException and a container of another type throws InvalidCastException. Both
      // are caught and leave oGridProtocolCtl null, so the column sync is skipped.
      try
      {
        oGridProtocolCtl = (nmGridProtocolCtl)oGridTmp.Parent.Parent;
      }
      catch { }
      if (oGridProtocolCtl != null)
        oGridProtocolCtl.ColumnHeightSynchronize(oGridTmp);

      return true;
    }

    /// <summary>
    /// The default design options setup
    /// </summary>
    /// <returns></returns>
    private bool DoVerbConfigDefaultSettings()
    {
      // Redraw is switched on while the modal dialog is shown and switched off again in finally.
      // The verb therefore returns with redraw disabled.
      using (var dlgDefSet = new dlgConfigDefaultSettings())
      {
        m_RedrawDriver.SetRedraw(true);

        DialogResult dr = DialogResult.Cancel;
        try
        {
          dr = dlgDefSet.ShowDialog(this);
        }
        finally
        {
          m_RedrawDriver.SetRedraw(false);
        }
        // OK saves the shared default project settings and refreshes the current project info.
        // Cancel changes nothing, and the verb returns true either way.
        if (DialogResult.OK == dr)
        {
          nmProjInfoCls.Default.Save();
          ProjInfoUpdate();
        }
      }
      return true;
    }

    private bool DoVerbViewDisabledToolbarButtonsVisible(bool show)
    {
      // Only stores the flag; nothing here redraws the toolbar.
      this._disabledToolbarButtonsVisible = show;
      return true;
    }

    /// <summary>
    /// For parametric and DOE protocol views, the presentation is stored in the project-level
    /// ParamStudioCurrentPresentation. For result viewers, it goes into the selected task's
    /// CurrentPresentation. In both cases the current detail control's ViewType is then set. Any
    /// other navigation state returns false and changes nothing.
    /// </summary>
    private bool DoVerbDataViewModeXXX(RestCurVisPresentation viewType)
    {
      var dataViewType = nmDetailCtl1.CurrentNvgStatus;
      var ctl = nmDetailCtl1.ControlByIndex(dataViewType);
      switch (dataViewType)
      {
        case nmNvgState.eParametric:
        case nmNvgState.eDOEProtocol:
          m_ProjInfo.ParamStudioCurrentPresentation = viewType;
          ((IiosoDataViewSupport)(nmDetailCtl1.ControlByIndex(nmDetailCtl1.CurrentNvgStatus))).ViewType = viewType;
          break;
        case nmNvgState.eResultViewers:
          m_ProjInfo.Tasks.SelectedTask.CurrentPresentation = viewType;
          ((IiosoDataViewSupport)(nmDetailCtl1.ControlByIndex(nmDetailCtl1.CurrentNvgStatus))).ViewType = viewType;
          break;
        default:
          return false;
      }
      return true;
    }

    /// <summary>
    /// Each view-mode wrapper checks its matching enabled predicate first, then passes its
    /// presentation value to DoVerbDataViewModeXXX.
    /// </summary>
    private bool DoVerbDataViewModeGraph()
    {
      if (!DoVerbEnabledDataViewModeGraph())
        return false;

      return DoVerbDataViewModeXXX(RestCurVisPresentation.Graph);
    }

    private bool DoVerbDataViewModeGrid()
    {
      if (!DoVerbEnabledDataViewModeGrid())
        return false;

      return DoVerbDataViewModeXXX(RestCurVisPresentation.Grid);
    }

    private bool DoVerbDataViewModeGridGraph()
    {
      if (!DoVerbEnabledDataViewModeGridGraph())
        return false;

      return DoVerbDataViewModeXXX(RestCurVisPresentation.GridAndGraph);
    }

    private bool DoVerbDataViewModeTracks()
    {
      if (!DoVerbEnabledDataViewModeTracks())
        return false;

      // Track visibility comes from the toolbar button's Checked state and is applied straight to
      // the current detail control. No project field is assigned.
      var enabled = tbbViewModeTracks.Checked;
      var tt = ProjInfo.Tasks.SelectedTask;
      var tts = tt.GridSettings;
      ((IiosoDataViewSupport)(nmDetailCtl1.ControlByIndex(nmDetailCtl1.CurrentNvgStatus))).IsTracksVisible = enabled;

      return true;
    }

    private bool DoVerbGraphUnionMode(iosoGraphUnionCtl.Mode mode)
    {
      if (!DoVerbEnabledGraphUnionMode())
        return false;

      // Returns false when no change is made, even if the verb was enabled, and also for
      // navigation states not listed here.
      switch (nmDetailCtl1.CurrentNvgStatus)
      {
        case nmNvgState.eParametric:
        case nmNvgState.eDOEProtocol:
          {
            var ctl = (IiosoDataViewSupport)(nmDetailCtl1.ControlByIndex(nmDetailCtl1.CurrentNvgStatus));
            // Resyncs the stored mode to the control's own mode when the two differ and the
            // control is not already in the requested mode. Example: stored 0, control 1,
            // requested 2 sets stored to 1, and then both are set to 2. With stored 0, control 1
            // and requested 1, the resync is skipped and stored becomes 1.
            if ((int)ctl.GraphUnionMode != ProjInfo.ParamStudioGraphSettings.ViewMode && ctl.GraphUnionMode != mode)
              ProjInfo.ParamStudioGraphSettings.ViewMode = (int)ctl.GraphUnionMode;

            if (ProjInfo.ParamStudioGraphSettings.ViewMode == (int)mode) return false;

            ProjInfo.ParamStudioGraphSettings.ViewMode = (int)mode;
            ctl.GraphUnionMode = mode;
            return true;
          }
        case nmNvgState.eResultViewers:
          // For result viewers, the comparison and update use the selected task's
          // GraphSettings.ViewMode instead of the project-wide setting.
          if (ProjInfo.Tasks.SelectedTask.GraphSettings.ViewMode == (int)mode) return false;
          ProjInfo.Tasks.SelectedTask.GraphSettings.ViewMode = (int)mode;
          ((IiosoDataViewSupport)(nmDetailCtl1.ControlByIndex(nmDetailCtl1.CurrentNvgStatus))).GraphUnionMode = mode;
          return true;
      }
      return false;
    }

    private void m_ProjInfo_OnCurrentFocusCtrlSwitchSafe()
    {
      // Does nothing while _nmNvgPnlCtl1_ButtonClick is set.
      if (_nmNvgPnlCtl1_ButtonClick) return;

      // Toolbar redraw is suspended while button enables are reset and the view-changed event
      // fires. Exceptions from either are swallowed, so redraw is always switched back on and the
      // toolbar refreshed.
      nmWin32.SetRedraw(tbrToolBar, false);
      try
      {
        ResetToolBarButtonsEnable();
        FireProjViewChanged();
      }
      catch (Exception e)
      {
      }
      nmWin32.SetRedraw(tbrToolBar, true);
      tbrToolBar.Refresh();
    }

    /// <summary>
    /// These three handlers adapt project-info events to MainVerbEnabled, DoMainVerb and
    /// RunApproximizer, ignoring the sender.
    /// </summary>
    private bool m_ProjInfo_IsMainVerbEnabledSafe(object sender, nmSharedConst.nmMainVerbs nmVerb)
    {
      return MainVerbEnabled(nmVerb);
    }

    private bool m_ProjInfo_DoMainVerbSafe(object sender, nmSharedConst.nmMainVerbs nmVerb)
    {
      return DoMainVerb(nmVerb);
    }

    private void m_ProjInfo_NeedRunApproximizerSafe(object sender, nmProjInfo.nmProjInfoCls.NeedRunApproximizerEventArgs e)
    {
      RunApproximizer(e.CommandLineArguments, e.Wait, e.Callback);
    }

    /// <summary>
    /// Установить задачу в аварийное состояние
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbMakeAsAbnormal()
    {
      AddToLog("DoVerbMakeAsAbnormal: begin");

      // Calls the status control's abnormal-model handler directly, with a null sender and false,
      // between begin and end log entries.
      m_scStatus_OnAbnormalModel(null, false);

      AddToLog("DoVerbMakeAsAbnormal: end");
      return true;
    }

    /// <summary>
    /// Terminate program execution
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbTerminate()
    {
      // The true argument selects termination. Only when the handler returns true is the status
      // text switched by SwitchTermTextToTryRest.
      if (!m_scStatus_OnTermModels(null, true))
        return false;

      StatusCtl.SwitchTermTextToTryRest();
      return true;
    }

    /// <summary>
    /// Перезапуск моделей
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbTryRestart()
    {
      // The same handler with false serves the restart verb, and its result is returned unchanged.
      return this.m_scStatus_OnTermModels(null, false);
    }

    /// <summary>
    /// Собщить о крахе
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbCrashInform()
    {
      if (m_ProjInfo == null)
        return false;

      // The dialog receives the project info. OK alone marks project data dirty, without raising a
      // change event; any other result returns false.
      using (var dlgCrashInform = new dlgCrashInform(m_ProjInfo))
      {
        if (DialogResult.OK != dlgCrashInform.ShowDialog(this))
        {
          return false;
        }
        nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.Data;
      }

      return true;
    }

    /// <summary>
    /// Run a dialog for setting the object attribited
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbObjectProperties()
    {
      // Forwards the m_nmVerbDraw verb to the project settings control found by the
      // eProjectSetting index.
      var oPropCtl = (nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(nmNvgState.eProjectSetting);
      if (oPropCtl == null)
        return false;
      oPropCtl.DoMainVerb(nmSharedConst.nmProjSettingsAutoVerbs.m_nmVerbDraw);

      return true;
    }

    protected bool DoVerbEditCut()
    {
      // Cuts through the focused grid's menu handler with true, with no protocol-control lookup.
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;

      ((nmGridCtl)oGridCtl).MenuGridCut(true);

      return true;
    }

    protected bool DoVerbEditCopy()
    {
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null) return false;

      // The copy goes through the containing protocol control when the grid sits two levels inside
      // one; otherwise the grid copies itself. The lookup uses the same exception-swallowing cast
      // as DoVerbFormatRowAutoHeight.
      nmGridCtl oGridTmp = (nmGridCtl)oGridCtl;
      nmGridProtocolCtl oGridProtocolCtl = null;
      try
      {
        oGridProtocolCtl = (nmGridProtocolCtl)oGridTmp.Parent.Parent;
      }
      catch
      { }
      if (oGridProtocolCtl != null)
        oGridProtocolCtl.Copy(oGridTmp);
      else
        oGridTmp.MenuGridCopy(true);

      return true;
    }

    protected bool DoVerbEditInsert()
    {
      if (m_ProjInfo == null)
        return false;
      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null) return false;

      // Uses the same container lookup as copy: the protocol control pastes into the grid if
      // present, otherwise the grid pastes itself.
      nmGridCtl oGridTmp = (nmGridCtl)oGridCtl;
      nmGridProtocolCtl oGridProtocolCtl = null;
      try
      {
        oGridProtocolCtl = (nmGridProtocolCtl)oGridTmp.Parent.Parent;
      }
      catch
      { }
      if (oGridProtocolCtl != null)
        oGridProtocolCtl.Paste(oGridTmp);
      else
        oGridTmp.MenuGridPaste(true);

      return true;
    }

    /// <summary>
    /// Remove object or grid rows
    /// </summary>
    /// <returns>internal_description</returns>
    protected bool DoVerbEditDelete()
    {
      // Removing a selected object takes precedence when it is enabled; grid row deletion is the
      // fallback.
      if (DoEnabledRemoveObj())
        return DoRemoveObj();
      return DoVerbEditDeleteGrid();
    }

    /// <summary>
    /// Remove grid rows with confirm
    /// </summary>
    /// <returns></returns>
    protected bool DoVerbEditDeleteGrid()
    {
      if (m_ProjInfo == null)
        return false;

      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;

      nmGridCtl oGridTmp = (nmGridCtl)oGridCtl;
      // Refuses when ColCount is negative or RowCount is 1 or less. For example, a grid reporting
      // one row returns false without calling the delete.
      if (oGridTmp.ColCount < 0)
        return false;
      if (oGridTmp.RowCount <= 1)
        return false;
      oGridTmp.MenuGridRowsDelete(true);
      return true;
    }

    protected bool DoVerbGridSortAsc()
    {
      if (m_ProjInfo == null)
        return false;

      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;

      nmGridCtl oGridTmp = (nmGridCtl)oGridCtl;
      if (oGridTmp.ColCount < 0)
        return false;
      if (oGridTmp.RowCount <= 1)
        return false;
      // Here the container is tested with null checks and an is-test instead of try/catch. A
      // protocol control sorts the whole view; otherwise the grid sorts itself.
      if (oGridTmp.Parent != null && oGridTmp.Parent.Parent != null && oGridTmp.Parent.Parent is nmGridProtocolCtl)
        ((nmGridProtocolCtl)oGridTmp.Parent.Parent).MenuGridSort(nmGridSortDirection.nmGridSortDirAsc);
      else
        oGridTmp.MenuGridSort(nmGridSortDirection.nmGridSortDirAsc);

      return true;
    }

    protected bool DoVerbGridSortDesc()
    {
      if (m_ProjInfo == null)
        return false;

      var oGridCtl = m_ProjInfo.oCurrentGrid;
      if (oGridCtl == null)
        return false;

      // Mirrors DoVerbGridSortAsc, with the same guards and container test, but sorts descending.
      nmGridCtl oGridTmp = (nmGridCtl)oGridCtl;
      if (oGridTmp.ColCount < 0)
        return false;
      if (oGridTmp.RowCount <= 1)
        return false;
      if (oGridTmp.Parent != null && oGridTmp.Parent.Parent != null && oGridTmp.Parent.Parent is nmGridProtocolCtl)
        ((nmGridProtocolCtl)oGridTmp.Parent.Parent).MenuGridSort(nmGridSortDirection.nmGridSortDirDesc);
      else
        oGridTmp.MenuGridSort(nmGridSortDirection.nmGridSortDirDesc);

      return true;
    }
    #endregion
  }
}
