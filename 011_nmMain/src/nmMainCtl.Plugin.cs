/*
 * Brings PLM data into the loaded project and handles a few main-control UI events. CAD geometry
 * files come either from a PLM description file (PlmCollectCadFilesKompas) or from a plain file
 * list (PlmCollectCadFiles). FilterCadFiles and DetectCadFileModelType narrow them to formats that
 * match a model type, PlmDeleteOldModelCadFiles clears stale geometry from a model directory, and
 * ExistsFiles and SelectCadProjFile ask the user when a choice or confirmation is needed.
 * PlmAutoAddSafeFiles attaches missing project and report files to CAD models, and
 * PlmTableDlg_NeedApplyParamValues copies PLM bounds into the selected task. All of these work on
 * the shared m_ProjInfo and the static nmProjInfoCls.Dirty flags, and two event handlers use
 * instance flags to ignore nested calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Drawing;

using nmSharedConst;
using nmShared;

using nmMUI;

using nmProjInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace nmMain
{
  partial class nmMainCtl
  {
    private static readonly String _sbrOffset = "   ";

    /// <summary>
    /// Plain holder of project-level settings; the field initializers are the defaults a new
    /// instance starts with, for example Mode "nm", Version "1" and the standard model type.
    /// </summary>
    private class ProjectData
    {
      public Guid ModelTypeGuid = nmModelTypeGuides.standartModel;
      public String IntegrProjPath = "";
      public String Mode = "nm";
      public String FileName = "";
      public String Desc = "";
      public String Version = "1";
      public String WorkPath = "";
      public String Name = "";
      public CoresLoadModes CoresLoadMode = CoresLoadModes.RemoteOrLocalHostIfError;
    }

    /// <summary>
    /// Plain holder of algorithm settings with default accuracies of 0.001, 20 for ParetoCount and
    /// a single CPU.
    /// </summary>
    private class AlgSettings
    {
      public nmTaskExecuteInfo ExecLimit = new nmTaskExecuteInfo();

      public double AccuracyOfSolution = 0.001;
      public double AccuracyOfConstraintsObjective = 0.001;
      public int ParetoCount = 20;
      public int CPUCount = 1;
    }

    /// <summary>
    /// Pairs a host name with the text to post to it.
    /// </summary>
    struct UpdateData
    {
      public String sHostName;
      public String postData;
    }

    #region PLM menu, PLM form with acceptable content, PLM description import

    /// <summary>
    /// Если среда PLM, то добавляет отсутствующим в файлах моделей файлам a3d и grb (только из PLM) оболочки LORNETRO.
    /// </summary>
    private bool PlmAutoAddSafeFiles()
    {
      // Outside a PLM environment there is nothing to attach, so the method reports success
      // without touching the project.
      if (nmShared.SharedData.IsPlm == false)
      {
        return true;
      }

      // Collects (model, path) pairs for every expected file that no safe file of that model
      // already points to.
      var filesA3dGrv = new List<(nmModelInfo modelInfo, String fileName)>();

      // Ищем файлы a3d и grb, и подцепляем к модели для каждого отсутствующий из них
      foreach (nmModelInfo modelInfo in m_ProjInfo.Models)
      {
        if (modelInfo.isCAD == true)
        {
          var neededFiles = new List<(bool mr, String path)>();

          // Порядок записи важен! Первым надо добавлять файл проекта.
          var commonApiDesc = modelInfo.GetCommonAPIDesc();
          // Without a common API description a CAD model expects no files, so it adds nothing to
          // the list.
          if (commonApiDesc != null)
          {
            // Файл проекта
            neededFiles.Add((false, Path.Combine(Path.GetDirectoryName(modelInfo.LocalPath), Path.GetFileName(commonApiDesc.ProjectFile))));
            // Файлы отчетов
            foreach (DescFile reportFile in commonApiDesc.GetReportFiles(false))
            {
              // Rooted report paths are kept as they are; relative ones are resolved against the
              // directory of the model's local file, for example "rep.txt" next to "C:\m\part.a3d"
              // becomes "C:\m\rep.txt".
              neededFiles.Add((false, Path.IsPathRooted(reportFile.name) ? reportFile.name : Path.Combine(Path.GetDirectoryName(modelInfo.LocalPath), reportFile.name)));
            }
          }

          foreach ((bool mrw, String path) item in neededFiles)
          {
            bool found = false;
            foreach (nmModelSafeFileInfo fileInfo in modelInfo.SafeFiles)
            {
              // The assignment inside the condition leaves found true exactly when a safe file's
              // Source equals the expected path, ignoring case, so "C:\M\A.A3D" matches
              // "c:\m\a.a3d".
              if (found = fileInfo.Source.Equals(item.path, StringComparison.InvariantCultureIgnoreCase))
              {
                break;
              }
            }
            if (found == false)
            {
              filesA3dGrv.Add((modelInfo, item.path));
            }
          }
        }
      }

      if (filesA3dGrv.Count == 0)
      {
        return true;
      }

      // Builds one log line per added file, in the form "ModelName: 'path'".
      String txtMR = String.Join(Environment.NewLine,
        filesA3dGrv.Select(item => item.modelInfo.Name + @": '" + item.fileName + @"'"));

      foreach ((nmModelInfo modelInfo, String fileName) item in filesA3dGrv)
      {
        // SafeFiles is replaced with a new, longer array rather than changed in place, so each new
        // entry goes after the existing ones and entries keep the order in which they were
        // collected.
        List<nmModelSafeFileInfo> files = new List<nmModelSafeFileInfo>(item.modelInfo.SafeFiles);
        files.Add(new nmModelSafeFileInfo(
          m_ProjInfo.IdNew()
          , item.fileName 
          , Path.GetFileName(item.fileName)
          ));
        item.modelInfo.SafeFiles = files.ToArray();
      }

      // Marks model info as changed so that later save checks see the project as modified, then
      // refreshes the views through ProjInfoUpdate.
      nmProjInfo.nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ModelInfo;

      ProjInfoUpdate();

      AddToLog("PlmAutoAddSafeFiles. Файлы:\r\n" + txtMR);

      return true;
    }

    /// <summary>
    /// Удаление всех старых моделей типа modelType из каталога modelDirPath.
    /// </summary>
    private void PlmDeleteOldModelCadFiles(Guid modelType, String modelDirPath)
    {
      AddToLog("Delete old files.");
      List<String> oldCads = new List<String>();
      try
      {
        // Only the KOMPAS3DModel type and the T-FLEX types have extensions to clear; for any other
        // model type the list stays empty and nothing is deleted.
        if (nmModelTypeGuides.KOMPAS3DModel == modelType)
        {
          oldCads.AddRange(Directory.GetFiles(modelDirPath, @"*.a3d"));
          oldCads.AddRange(Directory.GetFiles(modelDirPath, @"*.m3d"));
          oldCads.AddRange(Directory.GetFiles(modelDirPath, @"*.c3d"));
          oldCads.AddRange(Directory.GetFiles(modelDirPath, @"*.wrl"));
        }
        else if (nmModelInfo.isTFlexType(modelType))
        {
          oldCads.AddRange(Directory.GetFiles(modelDirPath, @"*.grb"));
        }
      }
      catch (System.Exception ex)
      {
        // If one GetFiles call fails, the files already collected from earlier patterns are still
        // deleted below.
        AddToLog(String.Format("PlmpAfterProjectLoading. Error Directory.GetFiles \"{0}\"", modelDirPath), ex, true);
      }

      foreach (String oldCad in oldCads)
      {
        // Each delete is tried on its own, so a locked or missing file is logged and the remaining
        // files are still deleted.
        try
        {
          File.Delete(oldCad);
        }
        catch (System.Exception ex)
        {
          AddToLog(String.Format("PlmpAfterProjectLoading. Error while deleting \"{0}\"", oldCad), ex, true);
        }
      }
    }

    ///<summary>
    /// Фильтрация форматов файлов геометрии:
    ///   1. Оставляем для дальнейшей работы только те форматы, с которыми знает работать LORNETRO,
    ///   2. Не нейтральные форматы.
    /// Остальные - пропускаются.
    ///</summary>
    private static List<String> FilterCadFiles(List<String> cadFiles, Guid modelType)
    {
      List<String> res = new List<String>();
      foreach (String cadFile in cadFiles)
      {
        // The extension is compared in lower case, so ".A3D" counts as ".a3d"; extensions not
        // listed here match no case and are dropped without a log entry.
        switch (Path.GetExtension(cadFile).ToLowerInvariant())
        {
          case @".a3d":
          case @".c3d":
          case @".m3d":
            // Inside the switch, continue moves the foreach on to the next file, so a file that
            // does not fit the model type is skipped without being added.
            if (nmModelTypeGuides.KOMPAS3DModel != modelType) continue;
            res.Add(cadFile); break;
          case @".grb":
            if (!(nmModelInfo.isTFlexType(modelType))) continue;
            res.Add(cadFile); break;

          case @".wrl":
          case @".igs":
          case @".x_t":
          case @".stp":
          case @".stl":
            // Neutral formats are logged as an assertion and left out of the result.
            SharedLog.AddToLogAssert("Пока нейтральные форматы файлов геометрии не поддерживаются. Интегратор LORNETRO для Компас-3D пока не работает с форматом wrl. C T-FLEX надо разбираться.\r\n" +
              @"Файл будет пропущен: '" + cadFile + @"'");
            continue;
        }
      }
      return res;
    }

    /// <summary>
    /// Пытается определить тип файла геометрии.
    /// </summary>
    private static Guid DetectCadFileModelType(PlmTypes plmType, List<String> cadFiles)
    {
      Guid res;
      // A Kompas PLM fixes the type without looking at the files.
      if (nmProjInfo.PlmTypes.Kompas == plmType)
      {
        res = nmModelTypeGuides.KOMPAS3DModel;
      }
      else
      {
        res = Guid.Empty;
        // The first file with a native CAD extension decides the type and neutral formats are
        // passed over; for example, [x.stp, y.a3d, z.grb] gives KOMPAS3DModel at y.a3d and the
        // loop stops.
        foreach (String file in cadFiles)
        {
          switch (Path.GetExtension(file).ToLowerInvariant())
          {
            case @".a3d":
            case @".c3d":
            case @".m3d":
              res = nmModelTypeGuides.KOMPAS3DModel;
              break;
            case @".grb": res = iosoCAPIModelLibrary.CadTFlexModelType18; break;

            case @".wrl":
            case @".igs":
            case @".x_t":
            case @".stp":
            case @".stl":
              break;
          }
          if (!(res.Equals(Guid.Empty))) break;
        }

        // When no file has a native extension (an empty list or only neutral formats), the T-FLEX
        // version 18 type is used.
        if (res.Equals(Guid.Empty))
        {
          res = iosoCAPIModelLibrary.CadTFlexModelType18;
        }
      }
      return res;
    }

    private bool ExistsFiles(String plmPath, List<String> files)
    {
      StringBuilder res = new StringBuilder();
      foreach (String file in files)
      {
        if (!File.Exists(file))
        {
          // Each missing file goes on its own line, indented by three spaces and quoted, and the
          // whole block is inserted into the warning text.
          res.AppendLine(@"   """ + file + @"""");
        }
      }
      // Returns true when every file exists. On OK the decision to continue is logged and the
      // result is true.
      if (res.Length > 0)
      {
        String text = String.Format(nmMUISupport.nmMainCtlPlmSrcFilesNotFoundContinueQuest, plmPath, res.ToString());
        AddToLogAssert(@"PlmpAfterProjectLoading. " + text);
        // Any answer other than OK, including closing the box, stops the caller's work by
        // returning false.
        if (DialogResult.OK != nmWinControls.nmMessageBox.ShowWarningOkCancel(this, text, nmMUISupport.nmMainCtlPlmSrcFilesCopyErrCaption))
        {
          return false;
        }
        AddToLog(@"WARNING! PlmpAfterProjectLoading. The user decided to continue working.");
      }
      return true;
    } // ExistsFiles

    private bool PlmCollectCadFilesKompas(String plmPath, out List<String> cadFiles, out List<String> otherFiles)
    {
      cadFiles = new List<string>();
      otherFiles = new List<String>();
      // Reads the PLM layout from plmPath, then sorts the files of both project documents and
      // ordinary documents by extension.
      PlmLout plmLout2 = nmProjInfo.PlmLout.FromFile(plmPath);

      // The HashSets drop repeated paths within a category, but otherFiles is a List and keeps
      // duplicates.
      HashSet<String> a3dgrvFiles = new HashSet<String>();
      HashSet<String> c3dgrvFiles = new HashSet<String>();
      HashSet<String> m3dgrvFiles = new HashSet<String>();
      HashSet<String> slgrvFiles = new HashSet<String>();
      foreach (PlmLout.ProjectDocument projectDocument in plmLout2.ProjectDocuments)
      {
        if (null != projectDocument.Files)
        {
          foreach (PlmLout.Document.File file in projectDocument.Files)
          {
            // The extension is compared with case, unlike the other methods here, so "PART.A3D"
            // ends up in otherFiles.
            if (Path.GetExtension(file.GetFullPathAnyway()) == @".a3d")
            {
              a3dgrvFiles.Add(file.GetFullPathAnyway());
            }
            else if(Path.GetExtension(file.GetFullPathAnyway()) == @".m3d")
            {
               m3dgrvFiles.Add(file.GetFullPathAnyway());
            }
            else if (Path.GetExtension(file.GetFullPathAnyway()) == @".c3d")
            {
              c3dgrvFiles.Add(file.GetFullPathAnyway());
            }
            else if (Path.GetExtension(file.GetFullPathAnyway()) == @".wrl")
            {
              slgrvFiles.Add(file.GetFullPathAnyway());
            }
            else
            {
              otherFiles.Add(file.GetFullPathAnyway());
            }
          }
        }
      }

      foreach (PlmLout.Document projectDocument in plmLout2.Documents)
      {
        if (null != projectDocument.Files)
        {
          foreach (PlmLout.Document.File file in projectDocument.Files)
          {
            if (Path.GetExtension(file.GetFullPathAnyway()) == @".a3d")
            {
              a3dgrvFiles.Add(file.GetFullPathAnyway());
            }
            else if(Path.GetExtension(file.GetFullPathAnyway()) == @".m3d")
            {
                m3dgrvFiles.Add(file.GetFullPathAnyway());
            }
            else if (Path.GetExtension(file.GetFullPathAnyway()) == @".c3d")
            {
                c3dgrvFiles.Add(file.GetFullPathAnyway());
            }
            else if (Path.GetExtension(file.GetFullPathAnyway()) == @".wrl")
            {
              slgrvFiles.Add(file.GetFullPathAnyway());
            }
            else
            {
              otherFiles.Add(file.GetFullPathAnyway());
            }
          }
        }
      }

      // Вывод в лог
      AddToLog(String.Format("files_a3d: {0}; files_c3d: {1}; files_m3d: {2}; files_wrl: {3}; ; files_other: {4}",
        a3dgrvFiles.Count, c3dgrvFiles.Count, m3dgrvFiles.Count, slgrvFiles.Count, otherFiles.Count));

      // Выбор нужных файлов
      if (a3dgrvFiles.Count + c3dgrvFiles.Count + m3dgrvFiles.Count + slgrvFiles.Count > 0)
      {
        AddToLogAssertIf("PlmpAfterProjectLoading. Передано более одного файла проекта a3d, надо давать пользователю выбор, с чем связывать. Дальше пока будет браться только первый.",
            1 != a3dgrvFiles.Count);
        if (null != a3dgrvFiles)
        {
            if (a3dgrvFiles.Count > 0)
            {
                // The order in cadFiles is a3d, then wrl, then m3d, then c3d; code that takes the
                // first entry therefore prefers a3d files.
                cadFiles.AddRange(a3dgrvFiles);
            }
        }
        if (null != slgrvFiles)
        {
            if (slgrvFiles.Count > 0)
            {
                cadFiles.AddRange(slgrvFiles);
            }
        }
        if (null != m3dgrvFiles)
        {
            if (m3dgrvFiles.Count > 0)
            {
                cadFiles.AddRange(m3dgrvFiles);
            }
        }
        if (null != c3dgrvFiles)
        {
          if (c3dgrvFiles.Count > 0)
          {
            cadFiles.AddRange(c3dgrvFiles);
          }
        }
      }
      // Reports true on every path, including when no CAD files were found and cadFiles is empty.
      return true;
    } // PlmCollectCadFilesKompas

    private void PlmCollectCadFiles(List<String> files, out List<String> cadFiles, out List<String> otherFiles)
    {
      cadFiles = new List<String>();
      otherFiles = new List<String>();
      foreach (String file in files)
      {
        // Sorts files by lower-cased extension while keeping their input order and any duplicates;
        // neutral formats count as CAD files here and are separated out later by FilterCadFiles.
        switch (Path.GetExtension(file).ToLowerInvariant())
        {
          case @".a3d":
          case @".c3d":
          case @".m3d":
          case @".igs": 
          case @".x_t": 
          case @".stp":
          case @".stl":
          case @".grb":
          case @".wrl":
            cadFiles.Add(file);
            break;
          default:
            otherFiles.Add(file);
            break;
        }
      }
    }

    private static String FindCadModel(nmProjInfoCls projInfo, Guid modelType, ref nmModelInfo mCad)
    {
      // Takes the first model of the requested type in project order.
      foreach (nmModelInfo item in projInfo.Models)
      {
        if (modelType == item.ModelTypeGuid)
        {
          mCad = item;
          break;
        }
      }

      // mCad is only overwritten when a match is found, so when nothing matches, a non-null model
      // passed in by the caller is kept and its project path is returned.
      if (null == mCad) return null;

      return mCad.GetModelProjectPath();
    }

    private String SelectCadProjFile(String projModePathExisted, List<String> files)
    {
      String cadProjFile;
      // The dialog offers the candidate files together with the path already used by the project,
      // and the using block disposes it once the choice has been read.
      using (nmProjSettings.plm.PlmCadProjFileSelectDlg selKompasProj = new nmProjSettings.plm.PlmCadProjFileSelectDlg(files, projModePathExisted))
      {
        if (DialogResult.OK != selKompasProj.ShowDialog(this))
        {
          // Null means the user cancelled, so the caller has no project file to use.
          return null;
        }
        cadProjFile = selKompasProj.CadProjFile;
        // Shows the parent form in the taskbar again after the modal dialog closes.
        this.ParentForm.ShowInTaskbar = true;
      }
      return cadProjFile;
    } // SelectCadProjFile

    #endregion PLM menu, PLM form with acceptable content, PLM description import

    #region PLM exchange support

    private Bitmap PlmTableDlg_ActiveDialog_QueryProjChartImage(object sender)
    {
      return GetProjChartImage();
    }

    private bool PlmTableDlg_ActiveDialog_NeedSaveProject(object sender, String message)
    {
      // A project counts as clean when IsDirty is false or no dirty flag is set, and then no save
      // is needed.
      if (((!IsDirty) || (nmProjInfoCls.DirtyFlags.Undefined == nmProjInfoCls.Dirty)))
      {
        return true; // Не грязный
      }
      if (DialogResult.OK != nmWinControls.nmMessageBox.ShowQuestionOkCancel(this, message))
      {
        return false; // Отказался от сохранения
      }
      // After the user agrees, the result of ProjSave decides whether the PLM dialog may go on.
      return ProjSave(false, false);
    }

    #endregion PLM exchange support

    #region already have
    private void cmbSelectTask_SelectedIndexChanged(object sender, EventArgs e)
    {
      if ((m_ProjInfo == null) || (0 == m_ProjInfo.Tasks.Count))
      {
        return;
      }

      // Setting SelectedIndex further down raises this event again; the flag makes that nested
      // call return at once.
      if(_cmbSelectTask_SelectedIndexChanged_called)
      {
        return;
      }
      _cmbSelectTask_SelectedIndexChanged_called = true;

      try
      {
        if (m_ProjInfo.Tasks.Selected != cmbSelectTask.SelectedIndex)
        {
          Int32 selIndx = cmbSelectTask.SelectedIndex;
          // While the protocol view is shown, switching to a task with an empty calculation
          // protocol is refused and the combo box goes back to the current task; the finally block
          // clears the guard even on this early return.
          if ((0 == m_ProjInfo.Tasks[selIndx].CalcProtocol.Count) && (nmNvgState.Protocol == nmDetailCtl1.CurrentNvgStatus))
          {
            nmWinControls.nmMessageBox.ShowWarning(nmMUISupport.nmMainCtlTaskProtocolIsEmptyCancel);
            cmbSelectTask.SelectedIndex = m_ProjInfo.Tasks.Selected;
            return;
          }
          // The project's selection changes first, so OnSelectedTaskChanged sees the new task.
          m_ProjInfo.Tasks.Selected = cmbSelectTask.SelectedIndex;
          OnSelectedTaskChanged();
        }
      }
      catch (Exception exc)
      {
        AddToLog("cmbSelectTask_SelectedIndexChanged", exc, true);
      }
      finally
      {
        _cmbSelectTask_SelectedIndexChanged_called = false;
      }
    }

    private void tbrToolBar_Resize(object sender, EventArgs e)
    {
      // Guards against the handler running again while the panel height is being changed.
      if(_tbrToolBar_Resize_called)
      {
        return;
      }

      _tbrToolBar_Resize_called = true;
      try
      {
        // Keeps the panel that holds the toolbar exactly as tall as the toolbar.
        if (pnlMainToolBar.Height != tbrToolBar.Height)
        {
          pnlMainToolBar.Height = tbrToolBar.Height;
        }
      }
      finally
      {
        _tbrToolBar_Resize_called = false;
      }
    }
    #endregion already have

    #region cmbSelectTask take into account nmBlack,nmWhite appearance setting
    private void cmbSelectTask_DrawItem(object sender, DrawItemEventArgs e)
    {
      ComboBox cmb = (ComboBox)sender;
      // DrawItem can arrive with an index of -1 or an index outside the item list, and such calls
      // draw nothing.
      if (e.Index < 0 || e.Index >= cmb.Items.Count) return;

      Boolean isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

      // Unselected items use the default background and the control's text color; the selected
      // item gets the highlight background and white text.
      if (!isSelected)
      {
        e.DrawBackground();
      }
      else
      {
        using (Brush brush = new SolidBrush(nmSharedConst.lornetroColor.BackHighlight))
        {
          e.Graphics.FillRectangle(brush, e.Bounds);
        }
      }

      using(SolidBrush brush = new SolidBrush(isSelected? Color.White: e.ForeColor))
      {
        e.Graphics.DrawString(cmb.Items[e.Index].ToString(), e.Font, brush, e.Bounds);
      }
      e.DrawFocusRectangle();
    }
    #endregion cmbSelectTask take into account nmBlack,nmWhite appearance setting

    private void PlmTableDlg_NeedApplyParamValues(object sender)
    {
      // Bounds are copied only in the Projectant view, with a selected task, and only when
      // CheckTaskModified returns true.
      if ((nmNvgState.Projectant == nmDetailCtl1.CurrentNvgStatus) && (null != m_ProjInfo) && (m_ProjInfo.Tasks.SelectedExists))
      {
        nmTaskInfo taskInfo = m_ProjInfo.Tasks.SelectedTask;
        if (nmDetailCtl1.GetTaskSettingsCtl.CheckTaskModified())
        {
          foreach (PlmParamLink paramLink in nmProjSettings.plm.PlmTableDlg.ActiveDialog.PlmParamLinks)
          {
            // Links without a task parameter are skipped.
            if (null != paramLink.IosoParam)
            {
              PlmParameter plmParam = paramLink.PlmParam;
              if (nmFileParamType.Output == paramLink.IosoParam.Type)
              {
                nmOutTaskParamInfo lornetroParam = taskInfo.OutParams.Item(paramLink.IosoParam.ID);
                if (null == lornetroParam)
                {
                  AddToLogAssert(String.Format("PlmTableDlg_NeedApplyParamValues. Output LORNETRO parameter '{0}' linked to PLM parameter '{1}' not found in the task. LORNETRO param ID = {2}",
                    paramLink.IosoParam.Name, paramLink.PlmParam.Name, paramLink.IosoParam.ID));
                }
                else
                {
                  Double minVals = plmParam.MinValExists ? plmParam.MinValWithDeviation : Double.NaN;
                  Double maxVals = plmParam.MaxValExists ? plmParam.MaxValWithDeviation : Double.NaN;
                  // The limit type is reset before the bits are OR-ed back in, so a PLM parameter
                  // with only a minimum of 2 ends up with BottomLimit alone and LimitTop keeps its
                  // old value.
                  lornetroParam.LimitType = nmOutTaskParamLimitType.Undefined;
                  if (!Double.IsNaN(minVals))
                  {
                    lornetroParam.LimitBottom = minVals;
                    lornetroParam.LimitType |= nmOutTaskParamLimitType.BottomLimit;
                  }
                  if (!Double.IsNaN(maxVals))
                  {
                    lornetroParam.LimitTop = maxVals;
                    lornetroParam.LimitType |= nmOutTaskParamLimitType.TopLimit;
                  }
                }
              }
              else if (nmFileParamType.Input == paramLink.IosoParam.Type)
              {
                nmInTaskParamInfo lornetroParam = taskInfo.InParams.Item(paramLink.IosoParam.ID);
                if (null == lornetroParam)
                {
                  nmShared.SharedLog.AddToLogAssert(String.Format("nmTaskCtl.PlmTableDlg_NeedApplyParamValues. Input LORNETRO parameter '{0}' linked to PLM parameter '{1}' not found in the task. LORNETRO param ID = {2}",
                    paramLink.IosoParam.Name, paramLink.PlmParam.Name, paramLink.IosoParam.ID));
                }
                else
                {
                  Double minVals = plmParam.MinValExists ? plmParam.MinValWithDeviation : Double.NaN;
                  Double maxVals = plmParam.MaxValExists ? plmParam.MaxValWithDeviation : Double.NaN;
                  nmShared.SharedLog.AddToLogAssertIf(String.Format(
                    "PlmTableDlg_NeedApplyParamValues. Нет ни верхней, ни нижней границы! Что это за требование PLM? LORNETRO parameter '{0}' ID = {1} linked to PLM parameter '{2}'.",
                    paramLink.IosoParam.Name, paramLink.IosoParam.ID, paramLink.PlmParam.Name),
                    Double.IsNaN(minVals) && Double.IsNaN(maxVals));
                  // NaN never equals anything, so Value is chosen only when both bounds exist and
                  // are equal; min 5 and max 5 gives Value with Formula "5", min NaN and max 7
                  // gives Range with only the top set, and no bounds at all gives Range with both
                  // limits unchanged.
                  lornetroParam.Type = (minVals != maxVals) ? nmInTaskParamType.Range : nmInTaskParamType.Value;
                  if (nmInTaskParamType.Range == lornetroParam.Type)
                  {
                    if (!Double.IsNaN(minVals)) lornetroParam.LimitBottom = minVals;
                    if (!Double.IsNaN(maxVals)) lornetroParam.LimitTop = maxVals;
                  }
                  else
                  {
                    // In the Value case both bounds are present and equal, so the minimum is what
                    // gets written; the NaN fallbacks and 0.0 are not reached.
                    lornetroParam.Formula = ((!Double.IsNaN(minVals)) ? minVals : ((!Double.IsNaN(maxVals)) ? maxVals : 0.0)).ToString();
                  }
                }
              }
              else
              {
                // A linked parameter that is neither input nor output is only logged and otherwise
                // left alone.
                nmShared.SharedLog.AddToLogAssert(String.Format("PlmTableDlg_NeedApplyParamValues. Как сюда попал трансфер? LORNETRO parameter '{0}' ID = {1} linked to PLM parameter '{2}'.",
                  paramLink.IosoParam.Name, paramLink.IosoParam.ID, paramLink.PlmParam.Name));
              }
            }
          }
        }
      }
      else if ((nmNvgState.Status == nmDetailCtl1.CurrentNvgStatus) && (null != m_ProjInfo))
      {
        // In the status view the PLM dialog's request resets the status parameters to their
        // defaults instead.
        nmDetailCtl1.GetStatusCtl.ResetParamsFromDefault();
      }

      // Runs for every state, even when nothing changed, so the detail control is refreshed and
      // listeners are notified either way.
      nmDetailCtl1.ProjInfoUpdateCtl(ref m_ProjInfo);
      FireProjInfoChanged();
    } // PlmTableDlg_NeedApplyParamValues
  }
}
