/*
 * Backs part of a WinForms project-settings control. It turns link clicks in an embedded browser
 * into main-verb requests and keeps a splitter inside its panel. It tracks a dirty state and
 * refreshes the grids and model tree after project changes. It adds and removes tree nodes with
 * unique names, and copies values between the model and parameter dialogs and the project's model,
 * file and parameter objects. Each FromInfo method fills a dialog from an existing object, or from
 * defaults when that object is null, and the matching ToInfo method writes the dialog back.
 * Everything reads and changes the shared m_ProjInfo. Transfer parameters are checked by following
 * their reference chain before their type and reference are stored.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Resources;
using iosoLog;
using nmShared;
using nmProjInfo;
using nmSharedConst;
using nmWinControls;
using nmProjSettings;
using nmOptimizerLib;
using nmGrid;
using nmMUI;
using nmNetworkTools;
using System.IO.Compression;


namespace nmProjSettings
{
    #region Internal classes nmProjSettingsAuto

    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        #region CommandControlls

        /// <summary>
        /// Treats the browser's links as commands and chooses by the URL's AbsolutePath. The
        /// project, password and autosave paths ask for a main verb, and the verb's return value
        /// decides whether the project info is refreshed. The model path opens the selected node's
        /// model properties and always refreshes. Any other path lets the browser navigate normally
        /// and skips the refresh.
        /// </summary>
        private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            bool updateProjInfo = true;
            // Cancelled up front so that a handled link never replaces the page; only the default
            // branch turns the cancel off again.
            e.Cancel = true;

            switch (e.Url.AbsolutePath)
            {
                case "project":
                    updateProjInfo = RaiseRequestDoMainVerb(nmMainVerbs.ProjOptions);
                    break;
                case "password":
                    // The verb argument is true when the project currently has no password, so one
                    // verb serves both setting and clearing it.
                    updateProjInfo = RaiseRequestDoMainVerb(nmMainVerbs.PassSetClr, (object)(m_ProjInfo.Password == null));
                    break;
                case "autosave":
                    updateProjInfo = RaiseRequestDoMainVerb(nmMainVerbs.AutoSavingOptions);
                    break;
                case "model":
                    ModelProperties(trvMain.SelectedNode);
                    break;
                default:
                    // Unknown paths: navigation proceeds and ProjInfoUpdate is not called.
                    e.Cancel = updateProjInfo = false;
                    break;
            }

            if (updateProjInfo)
            {
                // Passed by ref, so the update may replace m_ProjInfo with another instance.
                ProjInfoUpdate(ref m_ProjInfo);
            }
        }
        /// <summary>
        /// Caps the template splitter so it cannot exceed the space left after the legend show/hide
        /// panel and the splitter control's own height. Example: panel height 500, show/hide 30,
        /// splitter 4 gives a cap of 466, so a position of 480 is clamped to 466 and a position of
        /// 300 is left alone.
        /// </summary>
        private void pnlMainLeftBase_Resize(object sender, EventArgs e)
        {
            int maxSplitPos = pnlMainLeftBase.Height 
                - pnlUslovnyeOboznacheniyaShowHide.Height
                - spltTemplatesBase.Height;

            if (spltTemplatesBase.SplitPosition > maxSplitPos) spltTemplatesBase.SplitPosition = maxSplitPos;
        }
        #endregion CommandControlls

        #region Member functions

        #region Redraw

        /// <summary>
        /// Redraw suspension is delegated entirely to m_RedrawDriver.
        /// </summary>
        private void SetRedraw(bool bRedraw)
        {
            m_RedrawDriver.SetRedraw(bRedraw);
        }

        #endregion

        #region IsDirty

        /// <summary>
        /// Maps the boolean to flags: true marks the Common flag, false clears everything.
        /// </summary>
        protected void SetDirty(bool bIsDirty)
        {
            SetDirty(bIsDirty
                ? nmProjInfoCls.DirtyFlags.Common
                : nmProjInfoCls.DirtyFlags.None);
        }

        /// <summary>
        /// Marking dirty ORs the new flags into nmProjInfoCls.Dirty, which is reached through the
        /// class, so every instance sees it. Clearing resets all flags at once. FireProjViewChanged
        /// fires only on the clean-to-dirty edge, so a repeated mark or a clear raises no event.
        /// </summary>
        protected void SetDirty(nmProjInfoCls.DirtyFlags dirty)
        {
            bool bIsDirty = (uint)dirty != 0u;

            // While _projInfoUpdateLoaded is set, requests to mark dirty are dropped, but a
            // request to clear still goes through.
            if (_projInfoUpdateLoaded && bIsDirty)
                return;

            nmProjInfoCls.Dirty = bIsDirty
                ? nmProjInfoCls.Dirty | dirty
                : nmProjInfoCls.DirtyFlags.None;

            // True only when this call moves m_bIsDirty from false to true.
            bool bEdaged = (bIsDirty) && (!(m_bIsDirty == bIsDirty));

            m_bIsDirty = bIsDirty;

            if (bEdaged)
                FireProjViewChanged();
        }

        #endregion

        #region Fill model ots

        /// <summary>
        /// Only Verb2 on a chart element is handled. A data-file element opens the model-safe files
        /// for that file's ID and local path, a model element opens them with no arguments, and any
        /// other element is ignored.
        /// </summary>
        private void nmChartCtl1_ElemVerb(object sender, uint elemId, int verb)
        {
            if (verb == (int)nmChart.nmChartElemCtl.Verbs.Verb2)
            {
                object pie = m_ProjInfo.ElemFromID(elemId);
                if (pie is nmDataFileInfo)
                {
                    nmDataFileInfo dataFileInfo = (nmDataFileInfo)pie;
                    if (dataFileInfo == null)
                        return;

                    ShowModelSafeFiles(dataFileInfo.ID, dataFileInfo.LocalPath);
                }
                else if (pie is nmModelInfo)
                {
                    ShowModelSafeFiles();
                }
            }
        }

        #endregion Fill model ots

        #region Specific

        /// <summary>
        /// Convenience overload that always refreshes the view.
        /// </summary>
        protected void ProjInfoChangedInternal()
        {
            ProjInfoChangedInternal(true);
        }

        /// <summary>
        /// After the models are synchronized, a refresh of the visible tabs runs with both grids'
        /// redraw off. Their earlier redraw states are then restored, the tree's models are
        /// re-sorted, and modelLinks is re-bound if needed. Marking dirty and firing the change
        /// event happen whether or not the view was refreshed.
        /// </summary>
        protected void ProjInfoChangedInternal(bool bUpdateView)
        {
            m_ProjInfo.SynchronizeModels();

            if (bUpdateView)
            {
                // Earlier states are saved so that a caller that already turned redraw off keeps
                // it off afterwards.
                bool bRedrawInput = grdInput.Redraw;
                bool bRedrawOutput = grdOutput.Redraw;
                try
                {
                    // Each Fill*IfSelected call rebuilds only when its tab is the selected one, so
                    // hidden tabs are not refreshed here.
                    grdInput.Redraw = grdOutput.Redraw = false;

                    FillInputListGridIfSelected();
                    FillOutputListGridIfSelected();
                    FillAllParamsListIfSelected();
                    FillTransferLinksIfSelected();
                    FillCpuListIfSelected();
                    SelectParamCurrent();

                    if (this.tabMain.SelectedTab == this.tbpDeployment)
                        this.nmModelDeployment.FillGUI();
                }
                catch (Exception) { }
                // Any exception from the fills is caught and ignored, so these restores always
                // run.
                grdInput.Redraw = bRedrawInput;
                grdOutput.Redraw = bRedrawOutput;

                nmTvMainHelper.SortModels(this.trvMain, m_ProjInfo);

                nmModelInfo selectedModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, this.trvMain.SelectedNode);

                // While _modelLinks_CurrentItemChanged_called is set, the links view is left as it
                // is.
                if (!_modelLinks_CurrentItemChanged_called)
                {
                    // Re-binds when either side is null, or when the selected model differs from
                    // the bound one by reference or by ID. Loop models and an empty selection bind
                    // null.
                    if (selectedModelInfo == null
                        || modelLinks.Model == null
                        || selectedModelInfo != modelLinks.Model
                        || selectedModelInfo.ID != modelLinks.Model.ID)
                    {
                        modelLinksSetData(selectedModelInfo == null
                            || selectedModelInfo.isLoop
                            ? null
                            : selectedModelInfo);
                    }
                }
            }

            SetDirty(nmProjInfoCls.DirtyFlags.Common);
            FireProjInfoChanged();
        }



        /// <summary>
        /// Appends the first free sequence number to sTextTemplate. Data files must be unique
        /// across the whole project. Other elements must be unique only among ndParent's children
        /// of the same element type, compared without regard to case. The node keeps the template's
        /// own casing, takes uiID as its Tag and the given image for both states, and its parent is
        /// expanded.
        /// </summary>
        protected TreeNode TvNodeAddChild(nmProjInfoCls nmpi, TreeView tv, TreeNode ndParent, string sTextTemplate, nmProjInfoElemType nmpietElemType, int iImageIndex, uint uiID = 0)
        {
            int iSeq = 1;

            // Files - special case.  Only check for unique names.
            if (nmProjInfoElemType.DataIn == nmpietElemType ||
                nmProjInfoElemType.DataOut == nmpietElemType)
            {
                // Loop till we find a file that has no duplicate in the whole project.
                while (true)
                {
                    // Example: template "File" with "File1" already in the project gives "File2",
                    // provided DataFileInfoCheckNameUnique accepts it.
                    string sNameNew = sTextTemplate + iSeq.ToString();
                    if (m_ProjInfo.DataFileInfoCheckNameUnique(sNameNew, null))
                        break;
                    iSeq++;
                }
            }
            else
            {
                // The outer loop ends only after a full pass over the siblings leaves iSeq
                // unchanged. Bumping the number can collide with a sibling that was already
                // checked, so the siblings are rescanned after each bump.
                int iSeqPrev = 0;
                string sTextTemplateU = sTextTemplate.ToUpper();

                // Loop till we read model without nodes with duplicate names and same type.
                while (iSeqPrev != iSeq) // Если при очередной проверке ничего не изменилось - выходим
                {
                    iSeqPrev = iSeq;

                    // Example: template "Model" with same-type siblings "MODEL1" and "model2". The
                    // first pass moves 1 to 2, the second moves 2 to 3, and the third finds no
                    // match, so the new node is "Model3".
                    string sNameNew = sTextTemplateU + iSeq.ToString();

                    // Loop through child nodes to search any nodes with the same name and type.
                    foreach (TreeNode ndSib in ndParent.Nodes)
                    {
                        // Each sibling's Tag must resolve through nmpi.IdToIndex, since its
                        // element type is read from the result.
                        if (nmpi.IdToIndex(ndSib.Tag).Type == nmpietElemType &&
                            sNameNew.Equals(ndSib.Text.ToUpper()))
                        {
                            iSeq++;
                            break;
                        }
                    }
                }
            }

            // BeginUpdate/EndUpdate stop the tree repainting between adding, setting up and
            // expanding the node.
            tv.BeginUpdate();
            TreeNode ndNew = ndParent.Nodes.Add(sTextTemplate + iSeq.ToString());
            ndNew.ImageIndex = iImageIndex;
            ndNew.SelectedImageIndex = ndNew.ImageIndex;
            // Boxed as uint, the form in which the other tree helpers read node tags back.
            ndNew.Tag = (object)uiID;
            ndParent.Expand();
            tv.EndUpdate();
            return ndNew;
        }

        /// <summary>
        /// Convenience overload that also moves the selection.
        /// </summary>
        protected void TvNodeRemove(TreeView tv, TreeNode nd)
        {
            TvNodeRemove(tv, nd, true);
        }

        // Remove single node, updating TreeView.SelectedNode beforehand if needed.
        protected void TvNodeRemove(TreeView tv, TreeNode nd, bool bDoSelectNode)
        {
            // Root nodes are never removed.
            if (nmTvMainHelper.IsRoot(nd))
                return;

            // Select another node if current one will be removed.
            TreeNode ndSelectNew = nd.NextNode != null ? nd.NextNode :
                nd.PrevNode != null ? nd.PrevNode : nd.Parent;

            // The replacement node is picked before this call, because a detached node has no
            // siblings or parent to pick from. The order of preference is the next sibling, then
            // the previous one, then the parent.
            nd.Remove();

            if (bDoSelectNode)
                tv.SelectedNode = ndSelectNew;
        }

        /// <summary>
        /// Создаёт необходимые потоки для компонента типа Loop при открытии проекта без них.
        /// </summary>
        /// <param name="nmmi">Модель-цикл</param>
        private void InitLoopElem(nmModelInfo nmmi)
        {
            // Runs only when the loop model has no input files. It assigns a fresh loop index to
            // Port and creates an input file holding an "Iterator<n>" INVAR preset to "0". If no
            // output file exists, it also creates one holding a "LoopCondition<n>" OUTVAR preset
            // to "i < 3". Example: index 2 gives "Iterator2" and "LoopCondition2".
            if (nmmi.InFiles.Count == 0)
            {
                // One GUID suffix is shared by both files so their names and paths are distinct
                // from other loops' files.
                string sGuid = Guid.NewGuid().ToString("N");
                // The same index is stored as the model's Port and used in the generated names.
                int iLoopIndex = nmmi.Port = m_ProjInfo.NewLoopIndex(nmmi);
                if (nmmi.InFiles.Count == 0)
                {
                    nmDataFileInfo nmdfiIn = new nmDataFileInfo();
                    nmdfiIn.ID = m_ProjInfo.IdNew();
                    nmdfiIn.LocalPath = "LoopInFile_" + sGuid;
                    nmdfiIn.Name = "LoopInFile" + iLoopIndex.ToString() + "_" + sGuid;

                    nmFileParamInfo nmfpiIt = new nmFileParamInfo();
                    nmfpiIt.ID = m_ProjInfo.IdNew();
                    nmfpiIt.Name = "Iterator" + iLoopIndex.ToString();
                    nmfpiIt.PredefinedValue = "0";
                    nmfpiIt.Separator = null;
                    nmfpiIt.Type = nmFileParamType.INVAR;
                    nmfpiIt.Description = nmMUISupport.csLoopModelIteratorDescriptionDefault;
                    nmfpiIt.Format.FormatType = nmFileParamFormatType.VALUE;
                    m_ProjInfo.AddFileParam(nmdfiIn, nmfpiIt);

                    nmmi.InFiles.Add(nmdfiIn);
                }

                if (nmmi.OutFiles.Count == 0)
                {
                    nmDataFileInfo nmdfiOut = new nmDataFileInfo();
                    nmdfiOut.ID = m_ProjInfo.IdNew();
                    nmdfiOut.LocalPath = "LoopOutFile" + iLoopIndex.ToString() + "_" + sGuid;
                    nmdfiOut.Name = "LoopOutFile" + iLoopIndex.ToString() + "_" + sGuid;

                    nmFileParamInfo nmfpiCond = new nmFileParamInfo();
                    nmfpiCond.ID = m_ProjInfo.IdNew();
                    nmfpiCond.Name = "LoopCondition" + iLoopIndex.ToString();
                    nmfpiCond.PredefinedValue = "i < 3";
                    nmfpiCond.Separator = null;
                    nmfpiCond.Type = nmFileParamType.OUTVAR;
                    nmfpiCond.Description = nmMUISupport.csLoopModelConditionDescriptionDefault;
                    nmfpiCond.Format.FormatType = nmFileParamFormatType.VALUE;
                    m_ProjInfo.AddFileParam(nmdfiOut, nmfpiCond);

                    nmmi.OutFiles.Add(nmdfiOut);
                }
            }
        }

        #endregion

        #region Models

        /// <summary>
        /// Copies the dialog's approximation settings into the model. If the approximation exe
        /// matches the model's LocalPath (ignoring case) and the model has no files yet, the
        /// approximation model is loaded and generates one input and one output data file with
        /// their tree nodes. Use is switched off when loading fails or when the final compatibility
        /// check fails.
        /// </summary>
        private void dlgModelApproximationPropsToInfo(dlgModelNew dlg, nmModelInfo nmmi, TreeNode ndModel)
        {
            nmmi.ApproximationModel.Use = dlg.UseApproximationModel;
            nmmi.ApproximationModel.ModelPath = dlg.ApproximationModelPath;
            nmmi.ApproximationModel.CalcMode = dlg.ApproximationModelMode;

            if (String.Compare(nmmi.ApproximationModel.ExeFile, nmmi.LocalPath, true) == 0
                   && nmmi.InFiles.Count == 0
                   && nmmi.OutFiles.Count == 0)
            {
                try
                {
                    nmmi.ApproximationModel.LoadModel(false);
                }
                catch (Exception ex)
                {
                    nmMessageBox.ShowWarning(String.Format(
                        "Ошибка при попытке загрузить файл аппроксимирующей модели:\r\n{0}\r\n{1}\r\n",
                        nmmi.ApproximationModel.ModelPath,
                        ex.Message));

                    // Loading failed: the warning is shown, approximation is disabled and no files
                    // are generated.
                    nmmi.ApproximationModel.Use = false;
                    return;
                }

                string[] paramNames = nmmi.ApproximationModel.Parameters;
                StringBuilder sbFileTemplate;
                nmDataFileInfo nmdfi;

                //in file
                sbFileTemplate = new StringBuilder();
                nmdfi = new nmDataFileInfo();
                nmdfi.ID = m_ProjInfo.IdNew();
                nmdfi.LocalPath = nmmi.ApproximationModel.InFile;
                nmdfi.Name = Path.GetFileNameWithoutExtension(nmdfi.LocalPath);

                for (int i = 0; i < nmmi.ApproximationModel.InParamsCount; i++)
                {
                    nmFileParamInfo nmfpi = new nmFileParamInfo();
                    nmfpi.ID = m_ProjInfo.IdNew();
                    // The first data row supplies each parameter's predefined value.
                    nmfpi.PredefinedValue = nmmi.ApproximationModel.Data[0][i].ToString();
                    nmfpi.Separator = " \t";
                    nmfpi.Type = nmFileParamType.INVAR;
                    nmfpi.Description = "Approximation model input parameter";
                    nmfpi.FieldNumber = 0;
                    nmfpi.LineNumber = i;
                    nmfpi.LinkType = nmFileParamLinkType.LINK_CONSTANT;
                    nmfpi.PosType = nmFileParamPosType.DELIMITER;
                    nmfpi.Format.FormatType = nmFileParamFormatType.VALUE;

                    nmfpi.Name = paramNames[i];

                    // A name that clashes is replaced by ParamNameNew, seeded with the original
                    // name.
                    if (m_ProjInfo.CheckNewParamName(nmfpi.Name, nmfpi.Type, nmfpi.ID)
                        != CheckNewParamNameResult.COMMON)
                        nmfpi.Name = m_ProjInfo.ParamNameNew(nmfpi.Type, nmfpi.Format.FormatType, paramNames[i]);

                    // Each template line is the value, a tab, then the name in parentheses, e.g.
                    // "1.5\t(x)".
                    sbFileTemplate.AppendLine(String.Format("{0}\t({1})", nmfpi.PredefinedValue, paramNames[i]));

                    m_ProjInfo.AddFileParam(nmdfi, nmfpi);
                }
                nmdfi.FileTempate = sbFileTemplate.ToString();
                nmmi.InFiles.Add(nmdfi);

                var ndInFile = nmTvMainHelper.AddFileParams(
                        m_ProjInfo,
                        ndModel,
                        nmdfi,
                        nmProjInfoElemType.DataIn,
                        true,
                        iosoProjTemplateType.Default,
                        false,
                        true,
                        true);

                // InFiles was empty before this file was added, so the target index is 0 and the
                // input-file node moves to the first position under its parent.
                nmTvMainHelper.MoveNodeOnly(
                    this.trvMain,
                    ndInFile.Parent.Nodes,
                    ndInFile,
                    nmmi.InFiles.Count - 1,
                    false);

                // The builder is reused for the output file's template.
                sbFileTemplate.Clear();

                //out file
                nmdfi = new nmDataFileInfo();
                nmdfi.ID = m_ProjInfo.IdNew();
                nmdfi.LocalPath = nmmi.ApproximationModel.OutFile;
                nmdfi.Name = Path.GetFileNameWithoutExtension(nmdfi.LocalPath);

                // Output parameters take the remaining names; their line numbers restart at 0.
                for (int i = nmmi.ApproximationModel.InParamsCount; i< paramNames.Length; i++)
                {
                    nmFileParamInfo nmfpi = new nmFileParamInfo();
                    nmfpi.ID = m_ProjInfo.IdNew();
                    nmfpi.PredefinedValue = nmmi.ApproximationModel.Data[0][i].ToString();
                    nmfpi.Separator = " \t";
                    nmfpi.Type = nmFileParamType.OUTVAR;
                    nmfpi.Description = "Approximation model output parameter";
                    nmfpi.FieldNumber = 0;
                    nmfpi.LineNumber = i - nmmi.ApproximationModel.InParamsCount;
                    nmfpi.LinkType = nmFileParamLinkType.LINK_CONSTANT;
                    nmfpi.PosType = nmFileParamPosType.DELIMITER;
                    nmfpi.Format.FormatType = nmFileParamFormatType.VALUE;

                    nmfpi.Name = paramNames[i];

                    if (m_ProjInfo.CheckNewParamName(nmfpi.Name, nmfpi.Type, nmfpi.ID)
                        != CheckNewParamNameResult.COMMON)
                        nmfpi.Name = m_ProjInfo.ParamNameNew(nmfpi.Type, nmfpi.Format.FormatType, paramNames[i]);

                    sbFileTemplate.AppendLine(String.Format("{0}\t({1})",nmfpi.PredefinedValue, paramNames[i]));

                    m_ProjInfo.AddFileParam(nmdfi, nmfpi);
                }
                nmdfi.FileTempate = sbFileTemplate.ToString();
                nmmi.OutFiles.Add(nmdfi);

                nmTvMainHelper.AddFileParams(
                    m_ProjInfo,
                    ndModel,
                    nmdfi,
                    nmProjInfoElemType.DataOut,
                    true,
                    iosoProjTemplateType.Default,
                    false,
                    true,
                    true);        
            }

            // Runs on every path that got past the load, including when the model already had
            // files and nothing was generated.
            if (nmmi.ApproximationModel.Use && !nmmi.ApproximationModel.CheckCompatible(nmmi, true))
            {
                nmmi.ApproximationModel.Use = false;
            }
        }

        /// <summary>
        /// Copies the dialog into the model. The model type changes only when the dialog showed its
        /// type selector, and choosing Loop there creates the loop's default files. Custom
        /// properties are merged into the model's own rather than replaced. A null dialog changes
        /// nothing.
        /// </summary>
        protected void dlgModelPropsToInfo(dlgModelNew dlg, nmModelInfo nmmi)
        {
            if (dlg != null)
            {
                nmmi.Name = dlg.ModelName;
                nmmi.Description = dlg.ModelDescription;
                nmmi.IP = dlg.ModelIP;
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

                if (dlg.ShowModelTypeSelectUI)
                {
                    nmmi.ModelTypeGuid = dlg.ModelType;

                    if (nmModelTypeGuides.Loop == nmmi.ModelTypeGuid)
                    {
                        InitLoopElem(nmmi);
                    }
                }

                nmmi.ModelManager = dlg.ModelManager;

                // The model stores only the connection key; the connection object itself lives in
                // m_ProjInfo.Connections.
                nmmi.connectionSettingsUID = dlg.ModelConnectionInfo.GetUniqID();

                ModelCustomPropertiesExtension.Merge(nmmi.CustomProperties, dlg.CustomProperties);
            }

            if (dlg == null)
                return;

            string connectionKey = dlg.ModelConnectionInfo.GetUniqID();

            // A connection whose key is already present is kept as it is and is not replaced by
            // the dialog's object.
            if(!m_ProjInfo.Connections.ContainsKey(connectionKey))
            {
                m_ProjInfo.Connections.Add(connectionKey, dlg.ModelConnectionInfo);
            }

        }

        /// <summary>
        /// Fills the dialog from the project and the model. With no model, it loads defaults: the
        /// project's default CPU master port, the local machine IP, a disabled time limit preset to
        /// 1 h 10 min, approximation off, and an empty custom-property set.
        /// </summary>
        protected void dlgModelPropsFromInfo(nmModelInfo nmmi, dlgModelNew dlg)
        {
            if (m_ProjInfo != null)
            {
                dlg.DefaultModelPortVal = m_ProjInfo.CPUMasterNodeDefPortVal;
                dlg.GuiRecivePort = m_ProjInfo.iGUIRecivePort;
            }
            dlg.ProjMode = m_ProjInfo.Mode;
            if (nmmi == null)
            {
                dlg.ModelID = 0;
                dlg.ModelType = nmModelTypeGuides.standartModel;
                dlg.ModelName = nmMUISupport.nmProjSettingsAutoDefaultModelName;
                dlg.ModelDescription = "";
                dlg.ModelConnectionInfo = lornetroTCPConnectionInfo.CreateDefault();
                dlg.ModelPort = m_ProjInfo.CPUMasterNodeDefPortVal;
                dlg.ModelIP = nmLocalServerNetMachineInfo.csLocalMachineIP;
                dlg.ModelLocalPath = "";
                dlg.ModelRunKeys = "";
                dlg.ModelExeRunType = nmFileExeRunType.OnFiles;
                dlg.DividerType = nmModelDividerType.Disabled;
                dlg.ModelShowGUI = false;
                dlg.TimeCalcTopLimit = false;
                dlg.TimeCalcTopLimitValueDays = 0;
                dlg.TimeCalcTopLimitValueHours = 1;
                dlg.TimeCalcTopLimitValueMinutes = 10;
                dlg.TimeCalcTopLimitValueSec = 0;
                dlg.UseApproximationModel = false;
                dlg.ApproximationModelPath = "";
                dlg.ApproximationModelMode = iosoApproximationModelClient.CalcModes.DoNothing;
                dlg.Completion = new nmModelCompletion();
                dlg.ModelManager = iosoAgentModelManagerInfo.CreateGeneral();
                dlg.CustomProperties = new Dictionary<string, nmModelInfo.CustomProperty>();
            }
            else
            {
                dlg.ModelID = nmmi.ID;
                dlg.ModelType = nmmi.ModelTypeGuid;
                dlg.ModelName = nmmi.Name;
                dlg.ModelDescription = nmmi.Description;
                // Expects the model's connectionSettingsUID to be a key in Connections, which
                // dlgModelPropsToInfo adds when it stores the key.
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
                // The dialog is given a fresh dictionary filled by CloneFrom instead of the
                // model's own dictionary.
                dlg.CustomProperties = ModelCustomPropertiesExtension.CloneFrom(new Dictionary<string, nmModelInfo.CustomProperty>(), nmmi.CustomProperties);

                dlg.DividerType = nmmi.DividerType;
            }
        }

        #endregion

        #region model params

        /// <summary>
        /// Проверка того, корректно ли идентификатор параметра, указанный в перелинковке
        /// referentiality
        /// На модели, ссылающейся на параметры, должны быть ссылки на другие модели
        /// Или на входной(выходной) параметр, ссылающийся на настоящий входной(выходной) файл
        /// </summary>
        /// <param name="ndDataFile"></param>
        /// <param name="uiRefID"></param>
        /// <returns></returns>
        protected bool TvNodeFileParamTransferIdCheck(TreeNode ndDataFile, uint uiRefID)
        {
            // index bounds check
            if (!m_ProjInfo.IdCheckBounds(uiRefID))
                return false;

            // The data file's parent node is taken as its owning model, which the final transfer
            // check compares against.
            nmModelInfo nmmiPar = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndDataFile.Parent);

            nmModelInfo nmmiRef;
            nmDataFileInfo nmdfiRef;
            nmFileParamInfo nmfpiRef;

            //ищем конечные перелинковки по цепочку
            HashSet<uint> visitedIds = new HashSet<uint>();
            visitedIds.Add(uiRefID);
            // Follows TRANSFER references until it reaches a parameter of another type. An
            // out-of-bounds ID or a revisited ID ends with false, which stops cycles. Example: A
            // refers to B and B refers back to A, so adding A a second time fails and the result
            // is false. The chain's end is valid if it is INVAR, or if it is OUTVAR and
            // CheckTransfer accepts the pair of models; any other type gives false.
            while (true)
            {
                nmfpiRef = m_ProjInfo.IdToFileParam(uiRefID, out nmmiRef, out nmdfiRef);

                if (nmFileParamType.TRANSFER != nmfpiRef.Type)
                    break;

                uiRefID = nmfpiRef.RefID;

                if (!visitedIds.Add(uiRefID) || !m_ProjInfo.IdCheckBounds(uiRefID))
                    return false;
            }

            //как бы основное условие проверки
            return nmFileParamType.INVAR == nmfpiRef.Type ||
                nmFileParamType.OUTVAR == nmfpiRef.Type && m_ProjInfo.CheckTransfer(nmmiPar, nmmiRef);
        }

        /// <summary>
        /// Writes a simple parameter dialog back. The ref point is looked up only when the data
        /// file has ref points and the dialog's index is 0 or more; otherwise RefPointID is 0.
        /// </summary>
        protected void dlgParamPropsToInfoFVXML(TreeNode ndDataFile, nmFileParamType mnfpType, dlgParamNewSimple dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;

                nmDataFileInfo ndfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile);
                nmRefPoint nrp = null;
                if (ndfi != null && ndfi.RefPoints != null && ndfi.RefPoints.Count > 0 && dlg.ParamRefPointArrIndex >= 0)
                    nrp = ndfi.RefPoints.Item(dlg.ParamRefPointArrIndex);

                nmfpi.RefPointID = null == nrp ? 0 : nrp.ID;

                nmfpi.ID = dlg.ParamID;

                // On a failed transfer check, Name, Description, RefPointID and ID are already
                // written, while Type, RefID, precision, length and default value keep their old
                // values.
                if (nmFileParamType.TRANSFER == dlg.ParamType &&
                    !TvNodeFileParamTransferIdCheck(ndDataFile, dlg.ParamRefID))
                    return;

                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                // Length is always 6 here, whatever the existing format held.
                nmfpi.Format.Length = 6;
                nmfpi.defaultValue = dlg.InitValue;
            }
        }

        protected void dlgParamPropsFromInfoFVXML(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgParamNewSimple dlg)
        {
            // A new parameter gets a fresh project ID, no reference, no ref point (-1), the
            // requested type and precision 4.
            if (nmfpi == null)
            {
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamRefPointArrIndex = -1;
                dlg.ParamType = mnfpType;
                dlg.ParamTypeFormatPrecision = 4;
            }
            else
            {
                dlg.ParamType = nmfpi.Type;
                dlg.ParamID = nmfpi.ID;
                dlg.ParamRefID = nmfpi.RefID;
                dlg.ParamName = nmfpi.Name;
                dlg.ParamDesc = nmfpi.Description;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
            }
        }

        /// <summary>
        /// Writes the positional parameter dialog back. A ref point index of 0 or more requires
        /// ndDataFile to resolve to a data file whose RefPoints contain that index.
        /// </summary>
        protected void dlgParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgParamNew dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.FieldNumber = dlg.ParamFieldNumber;
                nmfpi.LineNumber = dlg.ParamLineNumber;
                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
                nmfpi.defaultValue = dlg.InitValue;
                nmfpi.PosType = dlg.ParamPosType;

                nmRefPoint nrp = dlg.ParamRefPointArrIndex < 0 ? null :
                    nmTvMainHelper.ToFileInfo(m_ProjInfo, ndDataFile).RefPoints.Item(dlg.ParamRefPointArrIndex);

                nmfpi.RefPointID = null == nrp ? (uint)0 : nrp.ID;

                nmfpi.Separator = dlg.ParamSeparator;
                nmfpi.TrimField = dlg.ParamTrimField;
                nmfpi.StartColumn = dlg.ParamStartColumn;

                // VALUE, INTEGER, STRING
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;
                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Length = dlg.ParamTypeFormatLength;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                nmfpi.ID = dlg.ParamID;

                // On a failed transfer check, the position and format fields and ID are already
                // written, but Type, RefID and LinkType keep their old values.
                if (nmFileParamType.TRANSFER == dlg.ParamType &&
                    !TvNodeFileParamTransferIdCheck(ndDataFile, dlg.ParamRefID))
                    return;

                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
                nmfpi.LinkType = dlg.ParamLinkType;
                // For any link type other than constant, the predefined value is reset to "0".
                if (nmfpi.LinkType != nmFileParamLinkType.LINK_CONSTANT)
                    nmfpi.PredefinedValue = "0";
            }
        }

        public void dlgParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgParamNew dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamFieldNumber = 0;
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamLineNumber = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.VALUE;
                // Comes after ParamTypeFormat is set, because the generated name depends on both
                // the parameter type and the format.
                dlg.ParamName = m_ProjInfo.ParamNameNew(mnfpType, dlg.ParamTypeFormat, "");
                dlg.ParamDesc = "";
                dlg.InitValue = "";
                dlg.ParamPosType = nmFileParamPosType.DELIMITER; // set PosType default to delimited
                dlg.ParamRefPointArrIndex = -1;// init to none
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

                // VALUE, INTEGER, STRING
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;
                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatLength = nmfpi.Format.Length;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
                dlg.ParamLinkType = nmfpi.LinkType;
                
                // The initial value is copied only when it is a double or a string; any other
                // value leaves the dialog's InitValue as it was.
                if(nmfpi.defaultValue != null)
                    if((nmfpi.defaultValue is double) || (nmfpi.defaultValue is string))
                        dlg.InitValue = nmfpi.defaultValue;
            }
        }

        /// <summary>
        /// The XML dialog keeps its XPath in the parameter's Separator field. A failed transfer
        /// check leaves Type and RefID unchanged.
        /// </summary>
        protected void dlgParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgParamXML dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
                nmfpi.Separator = dlg.XPath;

                // VALUE, INTEGER, STRING
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;
                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Length = dlg.ParamTypeFormatLength;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                nmfpi.ID = dlg.ParamID;

                if (nmFileParamType.TRANSFER == dlg.ParamType &&
                    !TvNodeFileParamTransferIdCheck(ndDataFile, dlg.ParamRefID))
                    return;

                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
            }
        }

        /// <summary>
        /// Separator is read back as the XPath, mirroring the ToInfo method above.
        /// </summary>
        protected void dlgParamPropsFromInfo(nmFileParamType mnfpType, nmFileParamInfo nmfpi, dlgParamXML dlg)
        {
            if (nmfpi == null)
            {
                dlg.ParamID = m_ProjInfo.IdNew();
                dlg.ParamRefID = 0;
                dlg.ParamTypeFormat = nmFileParamFormatType.VALUE;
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

                // VALUE, INTEGER, STRING
                dlg.ParamTypeFormat = nmfpi.Format.FormatType;
                dlg.ParamTypeFormatLeadingPlus = nmfpi.Format.LeadingPlus;
                dlg.ParamTypeFormatLeftJustify = nmfpi.Format.LeftJustify;
                dlg.ParamTypeFormatLength = nmfpi.Format.Length;
                dlg.ParamTypeFormatPrecision = nmfpi.Format.Precision;
            }
        }

        /// <summary>
        /// Type and RefID are copied without the reference-chain check the other ToInfo methods
        /// run, and Format.Length keeps its old value.
        /// </summary>
        protected void dlgOutXMLParamPropsToInfo(TreeNode ndDataFile, nmFileParamType mnfpType, dlgOutParamXML dlg, nmFileParamInfo nmfpi)
        {
            if (dlg != null)
            {
                nmfpi.Name = dlg.ParamName;
                nmfpi.Description = dlg.ParamDesc;
                nmfpi.Separator = dlg.XPath;

                // VALUE, INTEGER, STRING
                nmfpi.Format.FormatType = dlg.ParamTypeFormat;
                nmfpi.Format.LeadingPlus = dlg.ParamTypeFormatLeadingPlus;
                nmfpi.Format.LeftJustify = dlg.ParamTypeFormatLeftJustify;
                nmfpi.Format.Precision = dlg.ParamTypeFormatPrecision;
                nmfpi.ID = dlg.ParamID;
                nmfpi.Type = dlg.ParamType;
                nmfpi.RefID = dlg.ParamRefID;
            }
        }
        #endregion

        #endregion Member functions
    }
    #endregion Internal classes nmProjSettingsAuto
}
