/*
 * Moves project data between the settings control and its modal dialogs and keeps the model tree
 * in step with it. The edit dialogs follow one pattern: a FromInfo method fills the dialog from an
 * existing object, or from defaults when it is null. After the dialog closes, the matching ToInfo
 * method copies its values back. Input parameters are checked with TvNodeFileParamTransferIdCheck,
 * and if the check fails the write stops partway. Other handlers cover browser links, chart
 * element verbs, tree node naming and removal, and dirty tracking. After data changes,
 * ProjInfoChangedInternal refreshes the visible grids, raises change events and marks the run
 * controls dirty.
 */
using ExpandableGridView;
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmThreadCore;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace nmProjSettings
{
  public partial class nmProjSettingsAuto : UserControl, nmShared.IDetailControl
  {
    /// <summary>
    /// Handles the info page's links as commands and never lets the browser navigate to them. Each
    /// known path becomes a main verb request. ProjInfoUpdate then runs only when that request
    /// reports success, or after the "model" case, which leaves the flag true. Any other path turns
    /// off both the cancel and the flag, so the browser navigates normally and nothing is
    /// refreshed.
    /// </summary>
    void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
    {
      bool bRetValue = true;


      // Cancel is set first so every recognised command is suppressed; only the default branch
      // clears it again.
      e.Cancel = true;

      switch (e.Url.AbsolutePath)
      {
        case ("project"):
          bRetValue = RaiseRequestDoMainVerb(nmMainVerbs.nmCntrlRequestProjInfo);
          break;
        case ("password"):
          // The second argument tells the password request whether the project has no password
          // yet.
          bRetValue = RaiseRequestDoMainVerb(nmMainVerbs.nmCntrlRequestPassword, m_ProjInfo.Password == null);
          break;
        case ("autosave"):
          bRetValue = RaiseRequestDoMainVerb(nmMainVerbs.nmCntrlRequestNextAutoSaveInterval);
          break;
        case ("model"):
          ModelProperties(trvMain.SelectedNode);
          break;

        default:
          bRetValue = e.Cancel = false;
          break;
      }

      if (bRetValue)
      {
        ProjInfoUpdate(ref m_ProjInfo);
      }

    }
    /// <summary>
    /// Keeps the templates splitter inside the left panel after a resize. For example, a panel 500
    /// high with a 30 high show/hide strip and a splitter 4 high caps SplitPosition at 466.
    /// </summary>
    void pnlMainLeftBase_Resize(object sender, EventArgs e)
    {
      int max = pnlMainLeftBase.Height - pnlUslovnyeOboznacheniyaShowHide.Height - spltTemplatesBase.Height;

      if (spltTemplatesBase.SplitPosition > max)
      {
        spltTemplatesBase.SplitPosition = max;
      }
    }


    #region Логика перерисовки
    void SetRedraw(bool bRedraw)
    {
      m_RedrawDriver.SetRedraw(bRedraw);
    }
    #endregion // Логика перерисовки



    #region Сигнализация об изменении данных
    /// <summary>
    /// true marks every dirty flag; false passes 0, which clears them all in the overload below.
    /// </summary>
    protected void SetDirty(bool bIsDirty)
    {
      SetDirty(bIsDirty ? nmProjInfoCls.DirtyFlags.All : 0);
    }
    /// <summary>
    /// Dirty flags accumulate by OR until cleared, and clearing always resets every flag at once.
    /// The view-changed event fires only on a clean-to-dirty transition, so repeated marks raise it
    /// once. Clearing never raises it.
    /// </summary>
    protected void SetDirty(nmProjInfoCls.DirtyFlags dirty)
    {
      bool bIsDirty = (uint)dirty != 0;

      // While _projInfoUpdateLoaded is set, marks are ignored but clearing still goes through.
      if (_projInfoUpdateLoaded && bIsDirty)
      {
        return;
      }

      nmProjInfoCls.Dirty = bIsDirty ? (nmProjInfoCls.Dirty | dirty) : 0;

      bool bIsChanged = bIsDirty && m_bIsDirty != bIsDirty ? true : false;

      m_bIsDirty = bIsDirty;

      if (bIsChanged)
      {
        FireProjViewChanged();
      }

    }
    #endregion // Сигнализация об изменении данных


    #region Обработка команд от встраиваемых элементов
    /// <summary>
    /// Only verb 3 is handled. A data file element opens the safe-files view for that file's ID and
    /// local path, a model element opens it with no arguments, and any other element is ignored.
    /// </summary>
    void nmChartCtl1_ElemVerb(object sender, uint elemId, int verb)
    {
      if (3 == verb)
      {
        object obj = m_ProjInfo.ElemFromID(elemId);
        if (obj is nmDataFileInfo)
        {
          nmDataFileInfo nmfi = (nmDataFileInfo)obj;
          if (null == nmfi)
            return;

          ShowModelSafeFiles(nmfi.ID, nmfi.LocalPath);
        }
        else if (obj is nmModelInfo)
        {
          ShowModelSafeFiles();
        }
      }
    }
    #endregion // Обработка команд от встраиваемых элементов


    protected void ProjInfoChangedInternal()
    {
      ProjInfoChangedInternal(true);
    }
    /// <summary>
    /// Models are synchronised first so the grid and tree refills below see consistent data.
    /// </summary>
    protected void ProjInfoChangedInternal(bool bUpdateView)
    {
      m_ProjInfo.SynchronizeModels();

      if (bUpdateView)
      {
        // Keeps each grid's previous Redraw value so that turning redraw off here does not
        // override an outer caller that had already disabled it.
        var old = new
        {
          grdInput = grdInput.Redraw,
          grdOutput = grdOutput.Redraw,
        };

        // Only views whose tab is selected are refilled. Any exception thrown while refilling is
        // swallowed, so the Redraw values below are still restored.
        try
        {
          grdInput.Redraw = grdOutput.Redraw =  false;

          FillInputListGridIfSelected();
          FillOutputListGridIfSelected();
          FillAllParamsListIfSelected();
          FillTransferLinksIfSelected();
          FillCpuListIfSelected();

          SelectParamCurrent();

          if (tabMain.SelectedTab == tbpDeployment) nmModelDeployment.FillGUI();
        }
        catch (Exception)
        {
        }

        grdInput.Redraw = old.grdInput;
        grdOutput.Redraw = old.grdOutput;

        nmTvMainHelper.SortModels(this.trvMain, this.m_ProjInfo);

        var model = nmTvMainHelper.ToModelInfo(m_ProjInfo, trvMain.SelectedNode);

        // The model links panel is rebound only when this refresh is not already running inside
        // its own current-item handler. It is also skipped when the selected model is the same
        // object with the same ID. Loop models and non-model nodes bind it to null.
        if (!_modelLinks_CurrentItemChanged_called)
        {
          if (null == model ||
            null == modelLinks.Model ||
            !ReferenceEquals(model, modelLinks.Model) ||
            model.ID != modelLinks.Model.ID)
          {
            modelLinksSetData(null == model || model.isLoop ? null : model);
          }
        }




      }

      // These two calls run even when bUpdateView is false, so callers always get the change event
      // and the run controls are always marked dirty.
      SetDirty(nmProjInfoCls.DirtyFlags.RunControls);
      FireProjInfoChanged();
    }


    /// <summary>
    /// Adds a tree node named by appending the smallest free number, starting at 1, to
    /// sTextTemplate. The name therefore always ends in a number. Tag holds uiID, and the image
    /// applies to both the normal and the selected state. A negative insertIndex appends, and any
    /// other value inserts at that position.
    /// </summary>
    protected TreeNode TvNodeAddChild(nmProjInfoCls nmpi, TreeView tv, TreeNode ndParent, string sTextTemplate, nmProjInfo.nmProjInfoElemType nmpietElemType, int iImageIndex, uint uiID, int insertIndex = -1)
    {
      int iUniqueSuffix = 1;
      string strAutoGeneratedName;

      // Input and output file names are checked for uniqueness across the whole project, not just
      // among siblings.
      if (((
        nmProjInfo.nmProjInfoElemType.nmetInputFile == nmpietElemType)
        ||
        (nmProjInfo.nmProjInfoElemType.nmetOutputFile == nmpietElemType)
        ))
      {
        while (true)
        {
          string strCheck = sTextTemplate + iUniqueSuffix;
          if (!(m_ProjInfo.DataFileInfoCheckNameUnique(strCheck, null)))
            iUniqueSuffix++;
          else
            break;
        }
      }
      else
      {
        // Other elements are compared without regard to case, and only with siblings of the same
        // element type. A pass that hits a clash bumps the suffix and starts over. The loop ends
        // after a full pass with no clash. Example: with siblings "Model1" and "MODEL2", passes
        // try 1, then 2, then 3, and the result is "Model3".
        int prevSuffix = 0;
        string templateUpcase = sTextTemplate.ToUpper();
        while (prevSuffix != iUniqueSuffix)
        {
          prevSuffix = iUniqueSuffix;
          string strCheck = templateUpcase + iUniqueSuffix;
          foreach (TreeNode rootChildNode in ndParent.Nodes)
          {
            if (nmpi.IdToIndex(rootChildNode.Tag).Type == nmpietElemType && strCheck.Equals(rootChildNode.Text.ToUpper()))
            {
              iUniqueSuffix++;
              break;
            }
          }
        }
      }

      tv.BeginUpdate();

      strAutoGeneratedName = sTextTemplate + iUniqueSuffix;

      var nd = insertIndex < 0 ? ndParent.Nodes.Add(strAutoGeneratedName) : ndParent.Nodes.Insert(insertIndex, strAutoGeneratedName);
      nd.ImageIndex = iImageIndex;
      nd.SelectedImageIndex = nd.ImageIndex;
      nd.Tag = uiID;
      ndParent.Expand();

      tv.EndUpdate();

      return nd;
    }




    /// <summary>
    /// Removes a node and by default selects its neighbour.
    /// </summary>
    protected void TvNodeRemove(TreeView tv, TreeNode nd)
    {
      TvNodeRemove(tv, nd, true);
    }
    protected void TvNodeRemove(TreeView tv, TreeNode nd, bool bDoSelectNode)
    {
      // Root nodes are never removed.
      if (nmTvMainHelper.IsRoot(nd))
        return;

      // The next selection is worked out before removal, while sibling and parent links are still
      // valid. It prefers the next sibling, then the previous one, then the parent.
      TreeNode ndNext = (null != nd.NextNode) ? nd.NextNode : (null != nd.PrevNode) ? nd.PrevNode : nd.Parent;


      tv.Nodes.Remove(nd);


      if (bDoSelectNode)
        tv.SelectedNode = ndNext;

    }

    /// <summary>
    /// Gives a new loop model its iterator input file and condition output file, but only when the
    /// model has no input files. One GUID, in "N" format as 32 hex digits, is shared by both file
    /// names. The loop index is also stored in Port, so for index 2 the names are
    /// "LoopInFile2_&lt;guid&gt;", "Iterator2" and "LoopCondition2".
    /// </summary>
    private void InitLoopElem(nmProjInfo.nmModelInfo nmmi)
    {
      if (nmmi.InFiles.Count == 0)
      {
        string uniqueSuffix = Guid.NewGuid().ToString("N");

        int idx = nmmi.Port = m_ProjInfo.NewLoopIndex(nmmi);
        if (nmmi.InFiles.Count == 0)
        {
          var infile = new nmDataFileInfo
          {
            ID = m_ProjInfo.IdNew(),
            LocalPath = "LoopInFile" + idx + "_" + uniqueSuffix,
            Name = "LoopInFile" + idx + "_" + uniqueSuffix,
          };
          var ipi = new nmFileParamInfo()
          {
            ID = m_ProjInfo.IdNew(),
            Name = "Iterator" + idx,
            PredefinedValue = "0",
            Separator = "",
            Type = nmProjInfo.nmFileParamType.nmfptParamSimple,
            Description = nmMUISupport.csLoopModelIteratorDescriptionDefault,

            Format =
            {
              FormatType = nmProjInfo.nmFileParamFormatType.nmfptCustomStr,
            },


          };
          m_ProjInfo.AddFileParam(infile, ipi, -1);
          nmmi.InFiles.Add(infile);
        }
        // The output file is added only if none exists. Its condition parameter defaults to "i <
        // 3".
        if (nmmi.OutFiles.Count == 0)
        {
          var infile = new nmDataFileInfo
          {
            ID = m_ProjInfo.IdNew(),

            LocalPath = "LoopOutFile" + idx + "_" + uniqueSuffix,
            Name = "LoopOutFile" + idx + "_" + uniqueSuffix,
          };
          var ipi = new nmFileParamInfo()
          {
            ID = m_ProjInfo.IdNew(),
            Name = "LoopCondition" + idx,
            PredefinedValue = "i < 3",
            Separator = "",
            Type = nmProjInfo.nmFileParamType.nmfptCondition,
            Description = nmMUISupport.csLoopModelConditionDescriptionDefault,

            Format =
            {
              FormatType = nmProjInfo.nmFileParamFormatType.nmfptCustomStr,
            },


          };
          m_ProjInfo.AddFileParam(infile, ipi, -1);
          nmmi.OutFiles.Add(infile);
        }

      }
    }

    /// <summary>
    /// Copies the approximation settings from the dialog. Files are generated from the
    /// approximation model only when its exe matches the model's local path, ignoring case, and the
    /// model has no input or output files yet.
    /// </summary>
    private void dlgModelApproximationPropsToInfo(dlgModelNew dlg, nmModelInfo nmmi, TreeNode ndModel)
    {
      nmmi.ApproximationModel.Use = dlg.UseApproximationModel;
      nmmi.ApproximationModel.ModelPath = dlg.ApproximationModelPath;
      nmmi.ApproximationModel.CalcMode = dlg.ApproximationModelMode;


      if
        (
          string.Compare(nmmi.ApproximationModel.ExeFile, nmmi.LocalPath, true) == 0 &&
          nmmi.InFiles.Count == 0 &&
          nmmi.OutFiles.Count == 0
        )
      {
        try
        {
          // If loading fails, a warning is shown, Use is turned off and the method returns before
          // the compatibility check.
          nmmi.ApproximationModel.LoadModel(false);
        }
        catch (Exception e)
        {
          nmWinControls.nmMessageBox.ShowWarning(
            string.Format("Ошибка при попытке загрузить файл аппроксимирующей модели:\r\n{0}\r\n{1}\r\n",
              nmmi.ApproximationModel.ModelPath, e.Message));
          nmmi.ApproximationModel.Use = false;
          return;
        }
        string[] sa = nmmi.ApproximationModel.Parameters;
        var sb = new StringBuilder();

        nmDataFileInfo inFileTemp = new nmDataFileInfo();
        {
          inFileTemp.ID = m_ProjInfo.IdNew();
          inFileTemp.LocalPath = nmmi.ApproximationModel.InFile;
          inFileTemp.Name = System.IO.Path.GetFileNameWithoutExtension(inFileTemp.LocalPath);
          for (int i = 0; i < nmmi.ApproximationModel.InParamsCount; i++)
          {
            nmFileParamInfo info =
              new nmFileParamInfo
              {
                ID = m_ProjInfo.IdNew(),
                PredefinedValue = nmmi.ApproximationModel.Data[0][i].ToString(),

                Separator = " \t",
                Type = nmFileParamType.nmfptParamSimple,
                Description = "Approximation model input parameter",
                FieldNumber = 0,
                LineNumber = i,
                LinkType = nmFileParamLinkType.nmfpltVar,
                PosType = nmFileParamPosType.nmfpstByDelimiter,
                Format = { FormatType = nmFileParamFormatType.nmfptDecDouble, },
              };

            // Names that clash are replaced by a generated name. The template line still shows the
            // model's original name in parentheses after the value.
            info.Name = sa[i];

            if (m_ProjInfo.CheckNewParamName(info.Name, info.Type, info.ID) != CheckNewParamNameResult.Success)
            {
              info.Name = m_ProjInfo.ParamNameNew(info.Type, info.Format.FormatType, sa[i]);
            }

            sb.AppendLine(string.Format("{0}\t({1})", info.PredefinedValue, sa[i]));
            m_ProjInfo.AddFileParam(inFileTemp, info, -1);

          }
          inFileTemp.FileTempate = sb.ToString();
          nmmi.InFiles.Add(inFileTemp);
          var tn = nmTvMainHelper.AddFileElems(m_ProjInfo, ndModel, inFileTemp, nmProjInfoElemType.nmetInputFile, true, lornetroProjTemplateType.nmProjTemplateTypeNormal, false, true, true, false);

          // Moves the new input file node to position InFiles.Count - 1, to match its place in the
          // model's input list. The output node added below is not moved.
          nmTvMainHelper.MoveNodeOnly(trvMain, tn.Parent.Nodes, tn, nmmi.InFiles.Count - 1, false);//move to the end

          sb.Clear();
          inFileTemp = new nmDataFileInfo();
          inFileTemp.ID = m_ProjInfo.IdNew();
          inFileTemp.LocalPath = nmmi.ApproximationModel.OutFile;
          inFileTemp.Name = System.IO.Path.GetFileNameWithoutExtension(inFileTemp.LocalPath);
          for (int i = nmmi.ApproximationModel.InParamsCount; i < sa.Length; i++)
          {
            nmFileParamInfo info = new nmFileParamInfo()
            {
              ID = m_ProjInfo.IdNew(),
              PredefinedValue = nmmi.ApproximationModel.Data[0][i].ToString(),

              Separator = " \t",
              Type = nmFileParamType.nmfptParamOut,
              Description = "Approximation model output parameter",
              FieldNumber = 0,
              LineNumber = i - nmmi.ApproximationModel.InParamsCount,
              LinkType = nmFileParamLinkType.nmfpltVar,
              PosType = nmFileParamPosType.nmfpstByDelimiter,
              Format = { FormatType = nmFileParamFormatType.nmfptDecDouble, },
            };
            info.Name = sa[i];

            if (m_ProjInfo.CheckNewParamName(info.Name, info.Type, info.ID) != CheckNewParamNameResult.Success)
            {
              info.Name = m_ProjInfo.ParamNameNew(info.Type, info.Format.FormatType, sa[i]);
            }

            sb.AppendLine(string.Format("{0}\t({1})", info.PredefinedValue, sa[i]));
            m_ProjInfo.AddFileParam(inFileTemp, info, -1);

          }
          inFileTemp.FileTempate = sb.ToString();
          nmmi.OutFiles.Add(inFileTemp);
          tn = nmTvMainHelper.AddFileElems(m_ProjInfo, ndModel, inFileTemp, nmProjInfoElemType.nmetOutputFile, true, lornetroProjTemplateType.nmProjTemplateTypeNormal, false, true, true, false);

        }
      }

      // Runs whether or not files were generated above, and turns Use off when the model and the
      // approximation model do not match.
      if (nmmi.ApproximationModel.Use && !nmmi.ApproximationModel.CheckCompatible(nmmi, true))
      {
        nmmi.ApproximationModel.Use = false;
      }
    }

    /// <summary>
    /// Writes the dialog's values into the model; a null dialog changes nothing.
    /// </summary>
    protected void dlgModelPropsToInfo(dlgModelNew dlg, nmModelInfo nmmi)
    {
      if (null != dlg)
      {
        nmmi.Name = dlg.ModelName;
        nmmi.Description = dlg.ModelDescription;

        nmmi.IP = dlg.ModelIP;
        // Port is set before InitLoopElem, which overwrites it with the loop index when it creates
        // the loop files.
        nmmi.Port = dlg.ModelPort;
        nmmi.LocalPath = dlg.ModelLocalPath;
        nmmi.RunKeys = dlg.ModelRunKeys;
        nmmi.ExeRunType = dlg.ModelExeRunType;
        nmmi.ShowGUI = dlg.ModelShowGUI;
        nmmi.bTimeCalcTopLimit = dlg.TimeCalcTopLimit;
        nmmi.Days = dlg.TimeCalcTopLimitValueDays;
        nmmi.Hours = dlg.TimeCalcTopLimitValueHours;
        nmmi.Minutes = dlg.TimeCalcTopLimitValueMinutes;
        nmmi.Secunds = dlg.TimeCalcTopLimitValueSec;

        nmmi.Completion = dlg.Completion;


        nmmi.DividerType = dlg.DividerType;


        // The model type is taken only when the dialog showed the type selector; otherwise the
        // model keeps its current type.
        if (dlg.ShowModelTypeSelectUI)
        {
          nmmi.ModelTypeGuid = dlg.ModelType;
          if (nmProjInfo.nmModelTypeGuides.Loop == nmmi.ModelTypeGuid)
          {
            InitLoopElem(nmmi);
          }
        }
        nmmi.ModelManager = dlg.ModelManager;
        // The model stores only the connection key. The connection itself is added to the project
        // below only if the key is new, and an existing entry with the same key is kept as it is.
        nmmi.connectionSettingsUID = dlg.ModelConnectionInfo.GetUniqID();
        ModelCustomPropertiesExtension.Merge(nmmi.CustomProperties, dlg.CustomProperties);
      }

      if (null == dlg)
        return;
      var uniqID = dlg.ModelConnectionInfo.GetUniqID();
      if (!m_ProjInfo.Connections.ContainsKey(uniqID))
      {
        m_ProjInfo.Connections.Add(uniqID, dlg.ModelConnectionInfo);
      }
    }
    /// <summary>
    /// Fills the dialog either from the model or, when nmmi is null, with new-model defaults. The
    /// default time limit is turned off and set to 1 hour 10 minutes.
    /// </summary>
    protected void dlgModelPropsFromInfo(nmProjInfo.nmModelInfo nmmi, dlgModelNew dlg)
    {
      if (m_ProjInfo != null)
      {
        dlg.DefaultModelPortVal = m_ProjInfo.CPUMasterNodeDefPortVal;
        dlg.GuiRecivePort = m_ProjInfo.iGUIRecivePort;
      }
      dlg.ProjMode = m_ProjInfo.Mode;
      if (null == nmmi)
      {
        dlg.ModelID = 0;
        dlg.ModelType = nmModelTypeGuides.standartModel;
        dlg.ModelName = nmMUISupport.nmProjSettingsAutoDefaultModelName;
        dlg.ModelDescription = "";
        dlg.ModelConnectionInfo = lornetroTCPConnectionInfo.CreateDefault();
        dlg.ModelPort = m_ProjInfo.CPUMasterNodeDefPortVal;
        dlg.ModelIP = nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP;
        dlg.ModelLocalPath = "";
        dlg.ModelRunKeys = "";
        dlg.ModelExeRunType = nmFileExeRunType.nmfertInner;
        dlg.DividerType = nmModelDividerType.Euler;
        dlg.ModelShowGUI = false;
        dlg.TimeCalcTopLimit = false;
        dlg.TimeCalcTopLimitValueDays = 0;
        dlg.TimeCalcTopLimitValueHours = 1;
        dlg.TimeCalcTopLimitValueMinutes = 10;
        dlg.TimeCalcTopLimitValueSec = 0;
        dlg.UseApproximationModel = false;
        dlg.ApproximationModelPath = "";
        dlg.ApproximationModelMode = lornetroApproximationModelClient.CalcModes.FromBeginning;
        dlg.Completion = new nmModelCompletion();

        dlg.ModelManager = lornetroAgentModelManagerInfo.CreateGeneral();

        dlg.CustomProperties = new Dictionary<string, nmModelInfo.CustomProperty>();
      }
      else
      {
        dlg.ModelID = nmmi.ID;
        dlg.ModelType = nmmi.ModelTypeGuid;
        dlg.ModelName = nmmi.Name;
        dlg.ModelDescription = nmmi.Description;
        // Looks up the connection by the model's stored key, which dlgModelPropsToInfo adds to the
        // project.
        dlg.ModelConnectionInfo = m_ProjInfo.Connections[nmmi.connectionSettingsUID];
        dlg.ModelPort = nmmi.Port;
        dlg.ModelIP = nmmi.IP;
        dlg.ModelLocalPath = nmmi.LocalPath;
        dlg.ModelRunKeys = nmmi.RunKeys;
        dlg.ModelExeRunType = nmmi.ExeRunType;
        dlg.ModelShowGUI = nmmi.ShowGUI;
        dlg.TimeCalcTopLimit = nmmi.bTimeCalcTopLimit;
        dlg.TimeCalcTopLimitValueDays = nmmi.Days;
        dlg.TimeCalcTopLimitValueHours = nmmi.Hours;
        dlg.TimeCalcTopLimitValueMinutes = nmmi.Minutes;
        dlg.TimeCalcTopLimitValueSec = nmmi.Secunds;
        dlg.Completion = nmmi.Completion;
        dlg.UseApproximationModel = nmmi.ApproximationModel.Use;
        dlg.ApproximationModelPath = nmmi.ApproximationModel.ModelPath;
        dlg.ApproximationModelMode = nmmi.ApproximationModel.CalcMode;

        dlg.ModelManager = nmmi.ModelManager;

        // The dialog gets its own dictionary, so edits to custom properties reach the model only
        // through the Merge in dlgModelPropsToInfo.
        dlg.CustomProperties = ModelCustomPropertiesExtension.CloneFrom(new Dictionary<string, nmModelInfo.CustomProperty>(), nmmi.CustomProperties);
        dlg.DividerType = nmmi.DividerType;
      }
    }

    /// <summary>
    /// Decides whether uiRefID may be the source of an input parameter in the data file's model.
    /// The ID must be in bounds, and chains of input parameters are followed through RefID to their
    /// real source. An array source, or an output parameter source, is allowed only if the project
    /// allows transfer from the source model to this model. A simple parameter is always allowed. A
    /// missing ID, or any other parameter type, fails.
    /// </summary>
    protected bool TvNodeFileParamTransferIdCheck(TreeNode ndDataFile, uint uiRefID)
    {
      if (!m_ProjInfo.IdCheckBounds(uiRefID))
        return false;

      nmModelInfo nmmiTo = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndDataFile.Parent);
      nmModelInfo nmmiFrom;
      nmProjInfo.nmFileParamInfo nmfi;

      nmArrayInfo nmai = null;

      // The loop stops at an array, at an unresolved ID or at any non-input parameter. nmmiFrom
      // ends up as the model that owns the element where the chain stops.
      while (true)
      {
        nmDataFileInfo nmdfi;
        nmfi = m_ProjInfo.IdToFileParam(uiRefID, out nmmiFrom, out nmdfi);
        if (null == nmfi)
        {
          nmai = m_ProjInfo.IdToArray(uiRefID, out nmmiFrom, out nmdfi);
          if (null != nmai)
            break;
        }
        if (null == nmfi || nmProjInfo.nmFileParamType.nmfptParamIn != nmfi.Type)
          break;
        uiRefID = nmfi.RefID;
      }


      return
        (null != nmai && m_ProjInfo.CheckTransfer(nmmiTo, nmmiFrom))
        ||
        (null != nmfi && (nmfi.Type == nmFileParamType.nmfptParamSimple || nmFileParamType.nmfptParamOut == nmfi.Type && m_ProjInfo.CheckTransfer(nmmiTo, nmmiFrom)))
        ;
    }


    /// <summary>
    /// Writes a simple-parameter dialog back into nmfpi. If an input parameter's reference fails
    /// the transfer check, the method returns early. At that point name, description, reference
    /// point and ID are already written, but type, RefID, format and default value keep their old
    /// values.
    /// </summary>
    protected void dlgParamPropsToInfoFVXML(TreeNode ndDataFile, nmProjInfo.nmFileParamType mnfpType, dlgParamNewSimple dlg, nmProjInfo.nmFileParamInfo nmfpi)
    {
      if (null != dlg)
      {
        nmfpi.Name = dlg.ParamName;
        nmfpi.Description = dlg.ParamDesc;
        var di = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile);
        nmRefPoint rp = null;
        // A reference point is looked up only when the data file has reference points.
        if (di != null && di.RefPoints != null && di.RefPoints.Count > 0)
        {
          //ParamRefPointArrIndex == -1 means user wants null point
          rp = di.RefPoints.Item(dlg.ParamRefPointArrIndex);
        }
        nmfpi.RefPointID = rp == null ? 0 : rp.ID;

        nmfpi.ID = dlg.ParamID;

        if (nmProjInfo.nmFileParamType.nmfptParamIn == dlg.ParamType)
        {
          if (!TvNodeFileParamTransferIdCheck(ndDataFile, dlg.ParamRefID))
            return;
        }

        nmfpi.Type = dlg.ParamType;
        nmfpi.RefID = dlg.ParamRefID;

        nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
        // Length is always fixed at 6 here, whatever the dialog shows.
        nmfpi.Format.Length = 6;
        nmfpi.Format.FormatType = dlg.ParamTypeFormat;

        nmfpi.defaultValue = dlg.InitValue;

      }
    }
    /// <summary>
    /// For a new parameter, this sets a fresh ID, no reference, no reference point, the given type
    /// and a double format with precision 4. Name and description are left as the dialog already
    /// has them.
    /// </summary>
    protected void dlgParamPropsFromInfoFVXML(nmProjInfo.nmFileParamType mnfpType, nmProjInfo.nmFileParamInfo nmfpi, dlgParamNewSimple dlg)
    {
      if (null == nmfpi)
      {
        dlg.ParamID = m_ProjInfo.IdNew();
        dlg.ParamRefID = 0;

        dlg.ParamRefPointArrIndex = -1;
        dlg.ParamType = mnfpType;

        dlg.ParamTypeFormatPrecision = 4;

        dlg.ParamTypeFormat = nmProjInfo.nmFileParamFormatType.nmfptDecDouble;
      }
      else
      {
        dlg.ParamType = nmfpi.Type;
        dlg.ParamID = nmfpi.ID;
        dlg.ParamRefID = nmfpi.RefID;

        dlg.ParamName = nmfpi.Name;
        dlg.ParamDesc = nmfpi.Description;

        dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;

        dlg.ParamTypeFormat = nmfpi.Format.FormatType;

      }
    }

    /// <summary>
    /// Writes the text-file parameter dialog back into nmfpi. Position and format fields are
    /// written before the input reference check. A failed check therefore leaves those fields
    /// updated, but type, RefID and LinkType keep their old values.
    /// </summary>
    protected void dlgParamPropsToInfo(TreeNode ndDataFile, nmProjInfo.nmFileParamType mnfpType, dlgParamNew dlg, nmProjInfo.nmFileParamInfo nmfpi)
    {
      if (null != dlg)
      {
        nmfpi.FieldNumber = dlg.ParamFieldNumber;
        nmfpi.LineNumber = dlg.ParamLineNumber;
        nmfpi.Name = dlg.ParamName;
        nmfpi.Description = dlg.ParamDesc;
        nmfpi.defaultValue = dlg.InitValue;
        nmfpi.PosType = dlg.ParamPosType;
        // A negative reference point index means no reference point, which is stored as ID 0.
        nmRefPoint rp =
          dlg.ParamRefPointArrIndex >= 0 ?
            nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile).RefPoints.Item(dlg.ParamRefPointArrIndex) : null;
        nmfpi.RefPointID = rp == null ? 0 : rp.ID;
        nmfpi.Separator = dlg.ParamSeparator;
        nmfpi.TrimField = dlg.ParamTrimField;
        nmfpi.StartColumn = dlg.ParamStartColumn;
        nmfpi.Format.FormatType = dlg.ParamTypeFormat;
        nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
        nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
        nmfpi.Format.Length = dlg.ParamTypeFormatLength;
        nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
        nmfpi.ID = dlg.ParamID;


        if (nmProjInfo.nmFileParamType.nmfptParamIn == dlg.ParamType)
        {
          if (!TvNodeFileParamTransferIdCheck(ndDataFile, dlg.ParamRefID))
            return;
        }

        nmfpi.Type = dlg.ParamType;
        nmfpi.RefID = dlg.ParamRefID;

        nmfpi.LinkType = dlg.ParamLinkType;

        // Any link type other than Var resets the predefined value to "0".
        if (nmfpi.LinkType != nmFileParamLinkType.nmfpltVar)
        {
          nmfpi.PredefinedValue = "0";
        }




      }
    }
    /// <summary>
    /// For a new parameter, this sets a fresh ID and default position and format values.
    /// ParamTypeFormat is set before the name because the generated name depends on the format
    /// type.
    /// </summary>
    public void dlgParamPropsFromInfo(nmProjInfo.nmFileParamType mnfpType, nmProjInfo.nmFileParamInfo nmfpi, dlgParamNew dlg)
    {
      if (null == nmfpi)
      {
        dlg.ParamFieldNumber = 0;
        dlg.ParamID = m_ProjInfo.IdNew();
        dlg.ParamRefID = 0;
        dlg.ParamLineNumber = 0;
        dlg.ParamTypeFormat = nmFileParamFormatType.nmfptCustomStr;

        dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
        dlg.ParamDesc = "";
        dlg.InitValue = "";
        dlg.ParamPosType = nmFileParamPosType.nmfpstByDelimiter;
        dlg.ParamRefPointArrIndex = -1;
        dlg.ParamSeparator = "";
        dlg.ParamTrimField = true;
        dlg.ParamStartColumn = 0;
        dlg.ParamType = mnfpType;

        dlg.ParamTypeFormatLeadingPlus = false;
        dlg.ParamTypeFormatLeftJustify = false;
        dlg.ParamTypeFormatLength = 4;
        dlg.ParamTypeFormatPrecision = 0;
      }
      else
      {
        dlg.ParamType = nmfpi.Type;
        dlg.ParamFieldNumber = nmfpi.FieldNumber;
        dlg.ParamID = nmfpi.ID;
        dlg.ParamRefID = nmfpi.RefID;
        dlg.ParamLineNumber = nmfpi.LineNumber;

        dlg.ParamName = nmfpi.Name;
        dlg.ParamDesc = nmfpi.Description;
        dlg.ParamPosType = nmfpi.PosType;
        dlg.ParamSeparator = nmfpi.Separator;
        dlg.ParamTrimField = nmfpi.TrimField;
        dlg.ParamStartColumn = nmfpi.StartColumn;
        dlg.ParamTypeFormat = nmfpi.Format.FormatType;
        dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
        dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
        dlg.ParamTypeFormatLength = nmfpi.Format.Length;
        dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;

        dlg.ParamLinkType = nmfpi.LinkType;

        // The dialog's InitValue is replaced only by a double or string default; any other value
        // leaves the dialog's current value in place.
        if (nmfpi.defaultValue != null && (nmfpi.defaultValue is Double || nmfpi.defaultValue is string))
        {
          dlg.InitValue = (nmfpi.defaultValue);
        }
      }
    }

    /// <summary>
    /// Writes the XML parameter dialog back into nmfpi. The XPath is stored in Separator. A failed
    /// input reference check leaves type and RefID unchanged, after the other fields have been
    /// written.
    /// </summary>
    protected void dlgParamPropsToInfo(TreeNode ndDataFile, nmProjInfo.nmFileParamType mnfpType, dlgParamXML dlg, nmProjInfo.nmFileParamInfo nmfpi)
    {
      if (null != dlg)
      {
        nmfpi.Name = dlg.ParamName;
        nmfpi.Description = dlg.ParamDesc;
        nmfpi.Separator = dlg.XPath;

        nmfpi.Format.FormatType = dlg.ParamTypeFormat;
        nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
        nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
        nmfpi.Format.Length = dlg.ParamTypeFormatLength;
        nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
        nmfpi.ID = dlg.ParamID;

        if (nmProjInfo.nmFileParamType.nmfptParamIn == dlg.ParamType)
        {
          if (!TvNodeFileParamTransferIdCheck(ndDataFile, dlg.ParamRefID))
            return;
        }

        nmfpi.Type = dlg.ParamType;
        nmfpi.RefID = dlg.ParamRefID;
      }
    }
    /// <summary>
    /// Fills the XML parameter dialog. A new parameter gets a fresh ID, a generated name and an
    /// empty XPath; otherwise the XPath is read back from Separator.
    /// </summary>
    protected void dlgParamPropsFromInfo(nmProjInfo.nmFileParamType mnfpType, nmProjInfo.nmFileParamInfo nmfpi, dlgParamXML dlg)
    {
      if (null == nmfpi)
      {
        dlg.ParamID = m_ProjInfo.IdNew();
        dlg.ParamRefID = 0;

        dlg.ParamTypeFormat = nmFileParamFormatType.nmfptCustomStr;

        dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");

        dlg.ParamDesc = "";
        dlg.ParamType = mnfpType;

        dlg.ParamTypeFormatLeadingPlus = false;
        dlg.ParamTypeFormatLeftJustify = false;
        dlg.ParamTypeFormatLength = 4;
        dlg.ParamTypeFormatPrecision = 0;
        dlg.XPath = "";
      }
      else
      {
        dlg.ParamType = nmfpi.Type;
        dlg.ParamID = nmfpi.ID;
        dlg.ParamRefID = nmfpi.RefID;

        dlg.ParamName = nmfpi.Name;
        dlg.ParamDesc = nmfpi.Description;
        dlg.XPath = nmfpi.Separator;
        dlg.ParamTypeFormat = nmfpi.Format.FormatType;
        dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
        dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
        dlg.ParamTypeFormatLength = nmfpi.Format.Length;
        dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;

      }
    }

  }
}
