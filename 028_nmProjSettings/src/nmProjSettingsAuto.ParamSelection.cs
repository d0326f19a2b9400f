/*
 * Supports a project-settings control by acting on what the user has selected. It adds reference
 * points from text selected in the data-file editor, opens the safe-file list dialog, maps tree
 * nodes to their data-file nodes and records caret and selection state. It also routes the
 * selected tree node to the editor for its model type. Most paths start from trvMain's selected
 * node and resolve it through m_ProjInfo and nmTvMainHelper. Methods that change the project
 * notify listeners and then run an autosave check in a finally block, so early returns still reach
 * it. dfFileText's selection is shared state, guarded by in-process flags against re-entrant
 * selection handling.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, nmShared.IDetailControl
    {
        #region Ref points
        /// <summary>
        /// Creates a reference point from the text currently selected in dfFileText and attaches it
        /// to the data file behind ndFile. Each early return happens before anything is added, so
        /// an aborted call leaves the file's list, lstRefPoint and the text colouring unchanged.
        /// The sRefPointText argument is not read; the name always comes from the live selection.
        /// </summary>
        protected void RefPointAdd(TreeNode ndFile, string sRefPointText)
        {
            try
            {
                // Builds the per-line cache of the template text; its RefPointsCashe turns the
                // selection into a reference point index further down.
                TemplateLinesCash TpltPropsAndText = nmRichEditHelper.GetLinesCash(dfFileText);

                // Captured before any dialog opens, so the index is computed from the selection
                // the user made and not from a later one.
                int iSelStart = dfFileText.SelectedTextStart;

                nmRefPoint pRefPointNew = new nmRefPoint();

                pRefPointNew.Name = dfFileText.SelectedText;

                // An empty selection gives nothing to name, so the method leaves quietly without
                // showing a message.
                if (pRefPointNew.Name == null || pRefPointNew.Name.Length <= 0)
                    return;

                // Computes the index from the full text, the selected text and the selection
                // start. A negative result means the selection could not be matched as a reference
                // point and is reported as an error below.
                pRefPointNew.Index = TpltPropsAndText.RefPointsCashe.GetRefPointIndexByPos(dfFileText.Text,
                                                                                           dfFileText.SelectedText, iSelStart);

                // A new ID is taken from the project before the remaining checks, so it is
                // assigned even if the method later returns without adding the point.
                pRefPointNew.ID = m_ProjInfo.IdNew();

                if (pRefPointNew.Index < 0)
                {
                    nmMessageBox.Show(Form.ActiveForm,
                                      nmMUISupport.dlgRefPointNewRefPntNotFoundText,
                                      nmMUISupport.dlgRefPointNewRefPntNotFoundCaption,
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error);
                    return;
                }

                // The project-change check must pass before the file lookup and the dialog, so a
                // refusal aborts with no dialog shown.
                if (!CheckBeforeChangeProjSettings(false))
                    return;

                // A null ndFile, or a node that does not resolve to a data file, ends the method
                // here.
                nmDataFileInfo pFileInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndFile);
                if (pFileInfo == null)
                    return;

                using (dlgRefPointNew dlg = new dlgRefPointNew())
                {
                    dlg.Text = nmMUISupport.nmProjSettingsAutoRefPointAddDefaultText;

                    // The dialog gets both the editor and the file info so it can work against the
                    // same text and reference point list used here.
                    dlg.Init(dfFileText, pFileInfo);

                    dlg.RefPoint = pRefPointNew;

                    // Continues only if the dialog's RefPoint property returns the very instance
                    // just assigned and it is non-null; otherwise the point is not added.
                    if (dlg.RefPoint != pRefPointNew || null == dlg.RefPoint)
                        return;

                    // Loop flag that becomes true only after a dialog pass finds no duplicate.
                    // Cancel at any pass returns without adding.
                    bool bFindDuplicatList = false;

                    while (!bFindDuplicatList)
                    {
                        if (DialogResult.OK != dlg.ShowDialog(this))
                            return;

                        bFindDuplicatList = true;

                        // A duplicate must match both Name and Index. The same name at a different
                        // occurrence index is allowed. Example: if "X" at index 0 exists, entering
                        // "X" with index 0 shows the error with number 1 (Index + 1, one-based for
                        // display) and reopens the dialog; "X" at index 1 is accepted.
                        foreach (nmRefPoint refptInfo in pFileInfo.RefPoints)
                            if (refptInfo.Name.Equals(dlg.RefPoint.Name) &&
                                refptInfo.Index == dlg.RefPoint.Index)
                            {
                                nmMessageBox.Show(this,
                                                  string.Format(nmMUISupport.nmProjSettingsAutoRefPointAddText,
                                                                dlg.RefPoint.Name, dlg.RefPoint.Index + 1),
                                                                nmMUISupport.nmProjSettingsAutoRefPointAddCaption,
                                                  MessageBoxButtons.OK,
                                                  MessageBoxIcon.Error);
                                bFindDuplicatList = false;
                                break;
                            }
                    }
                    // Takes the edited point back from the dialog, since the user may have changed
                    // its name or index.
                    pRefPointNew = dlg.RefPoint;
                    
                }
                // The file model, the list box and the text colouring are all updated, so the
                // three stay in step with one another.
                pFileInfo.RefPoints.Add(pRefPointNew);
                lstRefPoint.Items.Add(pRefPointNew);

                nmRichEditHelper.ToColorRefPoint(dfFileText, pRefPointNew, true);

                // Raises the project-changed notification only after the point is fully added.
                ProjInfoChangedInternal();
            }
            catch (Exception ex)
            {
                // Logs the failure under this method's name and rethrows it wrapped with the same
                // message, so the caller still sees it.
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.RefPointAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        /// <summary>
        /// Resolves the file node from the current tree selection (a parameter node maps to its
        /// parent file node) and adds a reference point from the selected text.
        /// </summary>
        protected void FtAddRefPoint()
        {
            RefPointAdd(TvNodeChainToFileFromSelectedNode(), dfFileText.SelectedText);
        }
        #endregion
        #region Safe file
        /// <summary>
        /// Entry point for the safe-file command. It first asks the project to run the safe-file
        /// main verb. If the selected tree node is already the safe-files node, the element
        /// properties view opens instead of the dialog. Exceptions are logged and swallowed here,
        /// including the one rethrown by the dialog overload, so they do not reach the caller.
        /// </summary>
        private void ShowModelSafeFiles()
        {
            try
            {
                // A false result from RaiseDoMainVerb shows the save-project warning and stops.
                // When m_ProjInfo is null the check is skipped and the method goes on.
                if (m_ProjInfo != null && !m_ProjInfo.RaiseDoMainVerb(this,
                                                                      nmMainVerbs.nmMainVerbSafeFile))
                {
                    nmMessageBox.Show(this,
                                      nmMUISupportForm.nmParamStudiesCtl_SaveProjectBeforeSafeFileWarning,
                                      nmMUISupportForm.nmParamStudiesCtl_SaveProjectBeforeSafeFileCaption,
                                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (nmTvMainHelper.IsSafeFiles(trvMain.SelectedNode))
                    ShowCurrentProjElemProps();
                else
                    ShowModelSafeFiles(0, null);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.ShowModelSafeFiles", ex, true);
            }
        }

        /// <summary>
        /// Opens the safe-file list dialog with the project and the password state, preselecting
        /// uiSelectedId. addNewSourcePathIfNotFound is passed through to the dialog for the case
        /// where that id is not found. Cancel leaves the controls and tree untouched. OK refreshes
        /// the controls, rebuilds trvMain and raises the project-changed event, in that order, so
        /// listeners see the refreshed UI.
        /// </summary>
        private void ShowModelSafeFiles(uint uiSelectedId, string addNewSourcePathIfNotFound = null)
        {
            try
            {
                using (dlgModelSafeFileList dlg = new dlgModelSafeFileList(m_ProjInfo, PasswordProtected))
                {
                    dlg.SelectNode(uiSelectedId, addNewSourcePathIfNotFound);

                    if (DialogResult.OK == dlg.ShowDialog(this))
                    {
                        ProjInfoUpdateControls(false);
                        UpdateTree(trvMain, false, 0);
                        
                        FireProjInfoChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows wrapped with the same message; the autosave check in finally
                // still runs.
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.ShowModelSafeFiles", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }
        #endregion
        #region Tree
        /// <summary>
        /// Maps a node to the data-file node that owns it. A parameter node maps to its parent, a
        /// data-file node maps to itself and any other node kind maps to null. The first check
        /// looks at trvMain.SelectedNode rather than nd, so with no tree selection the result is
        /// null whatever nd is.
        /// </summary>
        protected TreeNode TvNodeChainToFileFromNode(TreeNode nd)
        {
            if (null == trvMain.SelectedNode)
                return null;

            if (nmTvMainHelper.IsParam(nd))
                nd = nd.Parent;
            else if (!nmTvMainHelper.IsFileDat(nd))
                nd = null;

            return nd;
        }

        /// <summary>
        /// Same mapping applied to the current tree selection.
        /// </summary>
        protected TreeNode TvNodeChainToFileFromSelectedNode()
        {
            return TvNodeChainToFileFromNode(trvMain.SelectedNode);
        }
        #endregion
        #region View info
        /// <summary>
        /// The overloads below fill in defaults: bIsNullElem false and no current grid.
        /// </summary>
        protected nmProjSettingsViewInfo ProjSettingsViewInfoInit()
        {
            return ProjSettingsViewInfoInit(false, null);
        }

        protected nmProjSettingsViewInfo ProjSettingsViewInfoInit(bool bIsNullElem)
        {
            return ProjSettingsViewInfoInit(bIsNullElem, null);
        }

        protected nmProjSettingsViewInfo ProjSettingsViewInfoInit(nmGrid.nmGridCtl grdCurrent)
        {
            return ProjSettingsViewInfoInit(false, grdCurrent);
        }

        protected nmProjSettingsViewInfo ProjSettingsViewInfoInit(bool bIsNullElem, nmGrid.nmGridCtl grdCurrent)
        {
            nmProjSettingsViewInfo vi = new nmProjSettingsViewInfo();

            // The false argument is passed to SelectedElem as is; its meaning is not shown here.
            vi.ElemIndex = SelectedElem(false);

            if ((tabMain.SelectedTab == tbpDataExchangeFile || tabMain.SelectedTab == tbpAllParams) &&
                dfFileText.TextLength > 0)
            {
                Point ptSelStart = dfFileText.SelectionStart;

                vi.Column = ptSelStart.X;
                vi.Line = bIsNullElem ? -1 : ptSelStart.Y;
                vi.SelectionLength = dfFileText.SelectedTextLength;
            }
            else
            {
                vi.Column = -1;
                vi.Line = -1;
                vi.SelectionLength = -1;
            }

            // May be null; it comes from the overloads that do not take a grid.
            vi.objCurrent = grdCurrent;

            return vi;
        }
        #endregion
        #region File text
        /// <summary>
        /// Clears the editor selection with the flag raised, so selection-change handling can tell
        /// the change was made by the program and not by the user. The flag is reset after the call
        /// returns normally.
        /// </summary>
        private void dfFileTextClearSelection()
        {
            _dfFileTextClearSelection_InProcess = true;
            dfFileText.ClearSelection();
            _dfFileTextClearSelection_InProcess = false;
        }

        /// <summary>
        /// Selects in dfFileText the text span of the reference point chosen in lstRefPoint. It
        /// returns at once while a text-selection change is already being handled, which stops the
        /// list and the editor from re-triggering each other.
        /// </summary>
        protected void SelectRefPointCurrent()
        {
            if (dfFileText_SelectionChanged_InProcess)
                return;
           // With nothing chosen in the list, the editor selection is cleared rather than left
           // pointing at an old point.
           if (lstRefPoint.SelectedIndex < 0)
            {
                dfFileTextClearSelection();
                return;
            }
            nmDataFileInfo fi = nmTvMainHelper.ToFileInfo(m_ProjInfo, TvNodeChainToFileFromSelectedNode());
            if (null == fi)
            {
                // No data file behind the selected node, so the selection collapses to the start
                // of the text.
                dfFileText.Select(0, 0);
                return;
            }

            // Positions are computed for all of the file's reference points and one is picked by
            // the chosen item's index in fi.RefPoints. Only the item's identity in the file list
            // matters, not its place in the list box.
            nmElemTextPos poss = nmRichEditHelper.RefPointPosClnGet(dfFileText,fi.RefPoints).Item(fi.RefPoints.IndexOf((nmRefPoint)lstRefPoint.SelectedItem));
            // A missing position means the point could not be located in the current text; the
            // user is told and the selection is left as it is.
            if (null == poss)
                {
                nmWinControls.nmMessageBox.Show(this,
                                                nmMUI.nmMUISupport.nmProjSettingsAutoSelectRefPointCurrentText,
                                                nmMUI.nmMUISupport.nmProjSettingsAutoSelectRefPointCurrentCaption,
                                                MessageBoxButtons.OK,
                                                MessageBoxIcon.Error);

                return;
            }
            dfFileText.Select(poss.iSelStart, poss.iSelLen);
        }
        #endregion
        #region Params
        /// <summary>
        /// Finds the row whose first-column value's string form equals sParamName, starting at row
        /// 1 so row 0 is never compared. Example: with RowCount 4 and the name in row 2, iIndex
        /// stops at 2. If no row matches, iIndex reaches RowCount and nothing is selected.
        /// </summary>
        private void SelectParamInsexToGrid(nmGrid.nmGridCtl grd, string sParamName)
        {
            int iIndex = 1;

            while (iIndex < grd.RowCount &&
                   !sParamName.Equals(((object[,])grd.ValueArr)[iIndex, 0].ToString()))
                iIndex++;

            if (iIndex >= grd.RowCount)
                return;

            // Vertical headers: the parameter is a row, selected across all columns from the last
            // to 0.
            if (nmShared.nmGridHeaderOrientation.nmGridHeaderOrientationVertical == grd.HeaderOrientation)
            {
                grd.Grid.Row = iIndex;
                grd.Grid.RowSel = iIndex;
                grd.Grid.Col = grd.Grid.Cols - 1;
                grd.Grid.ColSel = 0;

                // Scrolls only when the row lies outside the visible window. Example: TopRow 5
                // with 10 visible rows leaves rows 5 to 14 untouched; iIndex 3 or 15 makes that
                // row the top row.
                if (grd.Grid.TopRow > iIndex ||
                    grd.Grid.TopRow + grd.Grid.UserVisibleRowsArray.Count <= iIndex)
                    grd.Grid.TopRow = grd.Grid.Row;
            }
            else
            {
                // Horizontal headers: the same index is used as a column, selected from the last
                // row up to row 0 and scrolled to the left edge.
                grd.Grid.Row = grd.Grid.Rows - 1;
                grd.Grid.Col = iIndex;
                grd.Grid.ColSel = iIndex;
                grd.Grid.RowSel = 0;

                grd.Grid.LeftCol = grd.Grid.Col;
            }
        }

        /// <summary>
        /// Highlights the parameter in the grid for its direction. In and Other parameters go to
        /// grdInput and Out parameters to grdOutput; a null parameter does nothing. The lookup uses
        /// the project's display name for the parameter.
        /// </summary>
        protected void SelectParamCurrentToGrids(nmFileParamInfo p)
        {
            if (null == p)
                return;

            string sParamName = m_ProjInfo.ParamGetName(p);

            if (p.Type == nmFileParamType.nmFileParamTypeIn || nmFileParamType.nmFileParamTypeOther == p.Type)
                SelectParamInsexToGrid(grdInput, sParamName);

            if (nmFileParamType.nmFileParamTypeOut == p.Type)
                SelectParamInsexToGrid(grdOutput, sParamName);
        }

        /// <summary>
        /// Syncs the model editors with the selected tree node by dispatching on the model type
        /// GUID of the node's model. Each branch returns, so only one editor is driven per call. A
        /// GUID that matches no branch leaves every editor unchanged.
        /// </summary>
        protected void SelectParamCurrent()
        {
            TreeNode nd = trvMain.SelectedNode;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            // With no model, or a standard or bash model, only parameter nodes are handled, chosen
            // by the file format: the XML-template editor or the plain text editor. Any other node
            // clears both the text selection and the XML tree selection.
            if (null == mi ||
                nmModelTypeGuides.standartModel == mi.ModelTypeGuid ||
                nmModelTypeGuides.bashModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsParam(nd))
                {
                    nmDataFileInfo fi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);

                    if (nmDataFileFormat.nmDataFileFormatXmlTempl == fi.FileFormat)
                        SelectParamCurrentStandartXMLFile();
                    else if (nmDataFileFormat.nmDataFileFormatStandart == fi.FileFormat)
                        SelectParamCurrentStandartTextFile();
                }
                else
                {
                    dfFileTextClearSelection();
                    XMLTreeEditor.ClearSelect(true);
                }
                return;
            }

            if (nmModelTypeGuides.solidworksModel == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2010Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2012Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2013Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2014Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2015Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2016Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2017Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2018Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2019Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2023Model == mi.ModelTypeGuid ||
                nmModelTypeGuides.solidworks2025Model == mi.ModelTypeGuid)
            {
                // For CAD-style models, a data-file or parameter node first selects the parameter
                // in the plain text view; the model's own editor is then updated for every node
                // kind.
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                SelectParamCurrentSolidWorks();
                return;
            }

            if (nmModelTypeGuides.ANSYSModelW32 == mi.ModelTypeGuid ||
                nmModelTypeGuides.ANSYSModelW64 == mi.ModelTypeGuid ||
                nmModelTypeGuides.ANSYSModelL32 == mi.ModelTypeGuid ||
                nmModelTypeGuides.ANSYSModelL64 == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                SelectParamCurrentANSYS();
                return;
            }

            if (nmModelTypeGuides.flowVisionModel == mi.ModelTypeGuid)
            {
                // FlowVision data-file and parameter nodes branch on file format. Standard-format
                // files switch the data editor to this node before selecting text; FlowVision XML
                // files go to their own editor.
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                {
                    nmDataFileInfo fi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);

                    if (nmDataFileFormat.nmDataFileFormatStandart == fi.FileFormat)
                    {
                        SetCurrentProjectDataEditor(nd);
                        SelectParamCurrentStandartTextFile();
                    }

                    if (nmDataFileFormat.nmDataFileFormatFVXml == fi.FileFormat)
                        SelectParamCurrentFVXMLFile(fi);

                    return;
                }

                // Executable and model nodes open the full FlowVision editor. Any other node kind
                // falls out of this block and, matching no later GUID, does nothing.
                if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                {
                    SelectParamCurrentFVXMLFile(nmTvMainHelper.ToFileInfo(m_ProjInfo, nd));
                    return;
                }
            }

            // Same pattern as FlowVision, using the Flow3D XML format and editor.
            if (nmModelTypeGuides.Flow3DModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                {
                    nmDataFileInfo fi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);

                    if (nmDataFileFormat.nmDataFileFormatStandart == fi.FileFormat)
                    {
                        SetCurrentProjectDataEditor(nd);
                        SelectParamCurrentStandartTextFile();
                    }

                    if (nmDataFileFormat.nmDataFileFormatFlow3DXml == fi.FileFormat)
                        SelectParamCurrentFlow3DXMLFile(fi);

                    return;
                }

                if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                {
                    SelectParamCurrentFlow3DXMLFile(nmTvMainHelper.ToFileInfo(m_ProjInfo, nd));
                    return;
                }
            }

            if (nmModelTypeGuides.mcrsftExcelModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                SelectParamCurrentMicrosoftExcel();
                return;
            }

            if (nmModelTypeGuides.creo2Model == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                SelectParamCurrentCreo();
                return;
            }

            if (nmModelTypeGuides.SiemensNXModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                SelectParamCurrentNX();
                return;
            }

            if (nmModelTypeGuides.KOMPAS3DModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                SelectParamCurrentKOMPAS();
                return;
            }

            // Connection-API models and GUIDs recognised by the CAPI model library share one
            // editor, without the text-view step.
            if (nmModelTypeGuides.ConnectionAPIModel == mi.ModelTypeGuid ||
                iosoCAPIModelLibrary.IsCAPIModel(mi.ModelTypeGuid))
            {
                SelectParamCurrentConnectModelAPI();
                return;
            }

            // Mathcad and MATLAB only sync the plain text view; they have no dedicated editor
            // here.
            if (nmModelTypeGuides.MathcadModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                return;
            }

            if (nmModelTypeGuides.MATLABModel == mi.ModelTypeGuid)
            {
                if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
                    SelectParamCurrentStandartTextFile();

                return;
            }

            if (nmModelTypeGuides.IronPYTHONModel == mi.ModelTypeGuid ||
                nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid)
            {
                // The flag is true for the PYTHON GUID and false for IronPYTHON, so one editor
                // serves both.
                SelectParamCurrentPython(nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid);
                return;
            }
        }

        /// <summary>
        /// Drives the Flow3D editor from the selected node. Executable and model nodes show the
        /// whole UI. Data-file nodes show the in or out list with nothing preselected, and
        /// parameter nodes show their list with that parameter selected. A parameter of type Other
        /// matches neither branch and changes nothing. The dfi argument is not read.
        /// </summary>
        protected void SelectParamCurrentFlow3DXMLFile(nmDataFileInfo dfi)
        {
            TreeNode nd = trvMain.SelectedNode;

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                Flow3DEditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    Flow3DEditor.ShowInParams(null);
                else
                    Flow3DEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    Flow3DEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    Flow3DEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// Same node-to-view mapping as the Flow3D method, applied to the FlowVision XML parameter
        /// list.
        /// </summary>
        protected void SelectParamCurrentFVXMLFile(nmDataFileInfo dfi)
        {
            TreeNode nd = trvMain.SelectedNode;

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                FVXMLParamsList.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    FVXMLParamsList.ShowInParams(null);
                else
                    FVXMLParamsList.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    FVXMLParamsList.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    FVXMLParamsList.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// Same node-to-view mapping, applied to the Excel editor, without filling the editor from
        /// the model first.
        /// </summary>
        protected void SelectParamCurrentMicrosoftExcel()
        {
            TreeNode nd = trvMain.SelectedNode;

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                ExcelEditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    ExcelEditor.ShowInParams(null);
                else
                    ExcelEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    ExcelEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    ExcelEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// Unlike the Excel and XML variants, it resolves the node's model and fills the SolidWorks
        /// editor from it before choosing a view. It returns without changes when there is no
        /// selection or no model.
        /// </summary>
        protected void SelectParamCurrentSolidWorks()
        {
            TreeNode nd = trvMain.SelectedNode;
            if (null == nd) return;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            if (null == mi)
                return;

            SWEditor.FillUIifNeed(mi);

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                SWEditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    SWEditor.ShowInParams(null);
                else
                    SWEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    SWEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    SWEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// Fills the ANSYS editor from the node's model, then applies the usual node-to-view
        /// mapping. There is no separate null check on the node; a node without a model returns at
        /// the model check.
        /// </summary>
        protected void SelectParamCurrentANSYS()
        {
            TreeNode nd = trvMain.SelectedNode;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            if (null == mi)
                return;

            ANSYSeditor.FillUIifNeed(mi);

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                ANSYSeditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    ANSYSeditor.ShowInParams(null);
                else
                    ANSYSeditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    ANSYSeditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    ANSYSeditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// Creo variant: applies the node-to-view mapping directly, with no model lookup or fill
        /// step.
        /// </summary>
        protected void SelectParamCurrentCreo()
        {
            TreeNode nd = trvMain.SelectedNode;

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
            {
                nmCreoModel.ShowAllUI();
            }
            else if (nmTvMainHelper.IsFileDat(nd))
            {
                if (nmTvMainHelper.IsFileDatIn(nd))
                    nmCreoModel.ShowInParams(null);
                else
                    nmCreoModel.ShowOutParams(null);
            }
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                {
                    nmCreoModel.ShowInParams(fpi);
                }
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                {
                    nmCreoModel.ShowOutParams(fpi);
                }
            }
        }

        /// <summary>
        /// NX variant: returns on no selection or no model, fills the editor from the model, then
        /// maps the node to a view.
        /// </summary>
        protected void SelectParamCurrentNX()
        {
            TreeNode nd = trvMain.SelectedNode;
            if (null == nd) return;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            if (null == mi)
                return;

            NXEditor.FillUIifNeed(mi);

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                NXEditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    NXEditor.ShowInParams(null);
                else
                    NXEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    NXEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    NXEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// KOMPAS variant, following the same fill-then-show sequence as the NX method.
        /// </summary>
        protected void SelectParamCurrentKOMPAS()
        {
            TreeNode nd = trvMain.SelectedNode;
            if (null == nd) return;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            if (null == mi)
                return;

            KOMPASEditor.FillUIifNeed(mi);

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                KOMPASEditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    KOMPASEditor.ShowInParams(null);
                else
                    KOMPASEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    KOMPASEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    KOMPASEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// Shared by the Connection-API model and the CAPI library models; fill-then-show like the
        /// CAD variants.
        /// </summary>
        protected void SelectParamCurrentConnectModelAPI()
        {
            TreeNode nd = trvMain.SelectedNode;
            if (null == nd) return;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            if (null == mi)
                return;

            ConnectionAPIEditor.FillUIifNeed(mi);

            if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                ConnectionAPIEditor.ShowAllUI();
            else if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    ConnectionAPIEditor.ShowInParams(null);
                else
                    ConnectionAPIEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn)
                    ConnectionAPIEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    ConnectionAPIEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// The Python editor is filled with the external-interpreter flag. It has no whole-UI case
        /// for executable or model nodes, so those only refresh the fill. Other-type parameters are
        /// shown in the input list, as the grids do.
        /// </summary>
        protected void SelectParamCurrentPython(bool bExternalPython)
        {
            TreeNode nd = trvMain.SelectedNode;
            if (null == nd) return;

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

            if (null == mi)
                return;

            PythonEditor.FillUIifNeed(mi, bExternalPython);

            if (nmTvMainHelper.IsFileDat(nd))
                if (nmTvMainHelper.IsFileDatIn(nd))
                    PythonEditor.ShowInParams(null);
                else
                    PythonEditor.ShowOutParams(null);
            else if (nmTvMainHelper.IsParam(nd))
            {
                nmFileParamInfo fpi = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);

                if (fpi.Type == nmFileParamType.nmFileParamTypeIn || nmFileParamType.nmFileParamTypeOther == fpi.Type)
                    PythonEditor.ShowInParams(fpi);
                else if (nmFileParamType.nmFileParamTypeOut == fpi.Type)
                    PythonEditor.ShowOutParams(fpi);
            }
        }

        /// <summary>
        /// For XML-template files it selects the parameter's element in the XML tree, updates the
        /// element info label and highlights the parameter in the grids. Non-parameter nodes, or a
        /// lookup that yields no file or parameter, clear the label and the tree selection instead.
        /// </summary>
        protected void SelectParamCurrentStandartXMLFile()
        {
            TreeNode ndFile = trvMain.SelectedNode;

            if (!nmTvMainHelper.IsParam(ndFile))
            {
                lblFileTemplateCurElemInfoSetTextForXml(null);
                XMLTreeEditor.ClearSelect(true);

                return;
            }

            nmFileParamInfo pFileParamInfo = (nmFileParamInfo)m_ProjInfo.ElemFromID(ndFile.Tag);
            // The owning file comes from the parameter node's parent, found through
            // TvNodeChainToFileFromNode.
            nmDataFileInfo pFileInfo = (nmDataFileInfo)m_ProjInfo.ElemFromID(TvNodeChainToFileFromNode(ndFile).Tag);

            if (null == pFileInfo || null == pFileParamInfo)
            {
                lblFileTemplateCurElemInfoSetTextForXml(null);
                XMLTreeEditor.ClearSelect(true);

                return;
            }

            // The parameter's Separator value is what identifies its element in the XML tree.
            XMLTreeEditor.Select(pFileParamInfo.Separator);
            lblFileTemplateCurElemInfoSetTextForXml(pFileParamInfo);

            // Grid highlighting comes last, after the tree and label show the same parameter.
            SelectParamCurrentToGrids(pFileParamInfo);
        }
        #endregion
    }
}
