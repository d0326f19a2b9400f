/*
 * Builds the tables and views of the project settings control from the loaded project info and
 * keeps them in step with the tree selection. The input and output list grids merge every
 * parameter that shares a name into one row. The all-parameters grid and the transfer link editor
 * are refreshed only while their tab is showing. ProjInfoUpdateInternal takes in a new or
 * refreshed project, rebuilds the tree, restores the selection and triggers these refreshes. The
 * shared state includes m_ProjInfo, the m_bRecreateGridColumns flags (raised on a project change
 * and cleared after the grid columns are reloaded) and the ignore-updating flags that block
 * re-entrant refreshes.
 */
using iosoLog;
using Microsoft.Win32;
using nmGrid;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmShared;
using static nmProjSettings.nmTransferLinkEditor;
using nmWinControls;
using ScintillaNET;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Xml.Linq;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto: UserControl, nmShared.IDetailControl
    {
        #region Selecting param

        // If param is selected then select it's text in standart text file editor
        protected void SelectParamCurrentStandartTextFile()
        {
            // Only a parameter node can be shown in the text. For any other node the text
            // selection is cleared so that no old highlight stays visible.
            TreeNode nd = trvMain.SelectedNode;
            if (!nmTvMainHelper.IsParam(nd))
            {
                dfFileTextClearSelection();
                return;
            }
            nmFileParamInfo pinf = (nmFileParamInfo)m_ProjInfo.ElemFromID(nd.Tag);
            // Only parameters of link type nmpfltLinksTo are located in the text. Other parameters
            // return at once, leaving both the text selection and the grids as they are.
            if (pinf.LinkType != nmFileParamLinkType.nmpfltLinksTo)
                return;
            // The file info comes from the Tag ID of the node that TvNodeChainToFileFromNode
            // returns for the parameter node.
            nmDataFileInfo finf = (nmDataFileInfo)m_ProjInfo.ElemFromID(TvNodeChainToFileFromNode(nd).Tag);
            if (finf == null || pinf == null)
            {
                dfFileTextClearSelection();
                return;
            }

            // While the editor's own selection-change handling is in progress, the text selection
            // is not touched. Only the grids below are synced.
            if (!dfFileText_SelectionChanged_InProcess)
            {
                nmElemTextPos pos = new nmElemTextPos();
                // Any exception thrown while locating the parameter is ignored, and pos keeps its
                // freshly constructed value.
                try
                {
                    pos = nmRichEditHelper.ParamPosGet(dfFileText, finf, pinf);
                }
                catch (Exception) { }
                // A negative start or length means no usable position, and the current text
                // selection is then kept.
                if (pos != null &&
                    pos.iSelStart >= 0 && pos.iSelLen >= 0)
                {
                    dfFileText.Select(pos.iSelStart, pos.iSelLen);
                }
            }
            // The grids are synced even when the text selection was skipped.
            SelectParamCurrentToGrids(pinf);
        }

        #endregion

        #region Filling tables

        // Filling input list grid
        protected void FillInputListGrid()
        {
            // The first pass collects the distinct parameter names of all input files in
            // first-seen order, using a linear search. These names fix the row count and the row
            // order of the grid.
            nmCollection onms = new nmCollection();
            foreach (nmModelInfo mdli in m_ProjInfo.Models)
            {
                foreach (nmDataFileInfo infi in mdli.InFiles)
                {
                    foreach (nmFileParamInfo pinf in infi.Params)
                    {
                        // A linked-from parameter is listed only when the parameter it refers to
                        // exists and is external. Both passes apply the same filter, so the second
                        // pass finds every name the first pass added.
                        if (nmFileParamType.nmptLinkedFrom == pinf.Type)
                        {
                            nmFileParamInfo poutf = (nmFileParamInfo)m_ProjInfo.ElemFromID(pinf.RefID);
                            if (poutf == null || poutf.Type != nmFileParamType.nmptExternal)
                                continue;
                        }
                        int iPos = 0;
                        string sName = m_ProjInfo.ParamGetName(pinf);
                        while (iPos < onms.Count && !sName.Equals(onms.Item(iPos).ToString()))
                            iPos++;
                        if (iPos == onms.Count)
                            onms.Add(sName);
                    }
                }
            }

            // Row 0 holds the headers. For example, three parameters that use only the names "a"
            // and "b" give 2 + 1 = 3 rows.
            int iRows = onms.Count + 1;
            object[,] gridDat = new object[iRows, 6];
            gridDat[0, 0] = "ID";
            gridDat[0, 1] = nmMUI.nmMUISupport.nmProjSettingsAutoFillInputListGridName;
            gridDat[0, 2] = nmMUI.nmMUISupport.nmProjSettingsAutoFillInputListGridModule;
            gridDat[0, 3] = nmMUI.nmMUISupport.nmProjSettingsAutoFillInputListGridInputFile;
            gridDat[0, 4] = nmMUI.nmMUISupport.nmProjSettingsAutoFillInputListGridDescriprion;
            gridDat[0, 5] = nmMUI.nmMUISupport.nmProjSettingsAutoFillInputListGridInitValue;
            // Column 1 holds the names and is the key used by the second pass to find each
            // parameter's row.
            for (int i = 1; i < iRows; i++)
                gridDat[i, 1] = onms.Item(i - 1);
            // The second pass merges each parameter into the row with its name. Model, file and
            // description add one CRLF-separated line per occurrence. For example, "x" in model A
            // file f1 and in model B file f2 gives "A\r\nB" and "f1\r\nf2". ID and initial value
            // are overwritten, so the last occurrence wins.
            foreach (nmModelInfo mdli in m_ProjInfo.Models)
            {
                string sModelName = mdli.Name;
                foreach (nmDataFileInfo infi in mdli.InFiles)
                {
                    string sFileName = infi.Name;
                    foreach (nmFileParamInfo pinf in infi.Params)
                    {
                        if (nmFileParamType.nmptLinkedFrom == pinf.Type)
                        {
                            nmFileParamInfo poutf = (nmFileParamInfo)m_ProjInfo.ElemFromID(pinf.RefID);
                            if (poutf == null || poutf.Type != nmFileParamType.nmptExternal)
                                continue;
                        }
                        // The search starts at 1 to skip the header row.
                        int iPos = 1;
                        string sName = m_ProjInfo.ParamGetName(pinf);
                        while (iPos < iRows && !sName.Equals(gridDat[iPos, 1]))
                            iPos++;
                        // A matrix-format parameter gets "\0" in the ID column instead of its
                        // string ID.
                        gridDat[iPos, 0] = nmFileParamFormatType.nmfpftMatrix == pinf.Format.FormatType ? "\0" : m_ProjInfo.GetStringID(pinf);
                        gridDat[iPos, 2] = gridDat[iPos, 2] == null ? sModelName : gridDat[iPos, 2].ToString() + "\r\n" + sModelName;
                        gridDat[iPos, 3] = gridDat[iPos, 3] == null ? sFileName : gridDat[iPos, 3].ToString() + "\r\n" + sFileName;
                        gridDat[iPos, 4] = gridDat[iPos, 4] == null ? pinf.Description : gridDat[iPos, 4].ToString() + "\r\n" + pinf.Description;
                        gridDat[iPos, 5] = nmConverter.DefaultToCellValue(pinf.defaultValue);
                    }
                }
            }

            // Redraw is switched off during the bulk update. The finally block restores the
            // earlier state even if an exception is thrown.
            bool bRedraw = grdInput.Redraw;
            grdInput.Redraw = false;
            try
            {
                grdInput.Grid.WordWrap = true;
                grdInput.ValueArr = gridDat;
                SelectParamCurrentToGrids(nmTvMainHelper.ToParamInfo(m_ProjInfo, trvMain.SelectedNode));
                // The stored grid settings are created on first use.
                if (m_ProjInfo.GridSettings == null)
                {
                    m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();
                }
                // On first use six column descriptors are built. Because ReadOnly is
                // PasswordProtected || !bReadOnly, only column 4 (description) is editable. For
                // example, with no password every column except 4 is read-only, and with a
                // password all six are.
                if ((m_ProjInfo.GridSettings.InList.ColumnArr == null))
                {
                    nmGridColumnInfo[] gcis = new nmGridColumnInfo[6];
                    for (int iCol = 0; iCol < 6; iCol++)
                    {
                        gcis[iCol] = new nmGridColumnInfo(false);
                        bool bReadOnly = 4 == iCol;
                        gcis[iCol].ReadOnly = PasswordProtected || !bReadOnly;
                        gcis[iCol].Default = false;
                        gcis[iCol].Format = "G";
                        gcis[iCol].TextAlign = nmGridAlingnment.nmgaCenterMiddle;
                    }
                    m_ProjInfo.GridSettings.InList.ColumnArr = CorrectSaveColumnArr(gcis, 6);
                }
                else if (m_ProjInfo.GridSettings.InList.ColumnArr.Length < 5)
                {
                    List<nmGridColumnInfo> cis = new List<nmGridColumnInfo>(m_ProjInfo.GridSettings.InList.ColumnArr);
                    for (int iCol = m_ProjInfo.GridSettings.InList.ColumnArr.Length; iCol <= 5; iCol++)
                    {
                        nmGridColumnInfo gcii = m_ProjInfo.GridSettings.InList.ColumnArr[m_ProjInfo.GridSettings.InList.ColumnArr.Length - 1].CreateCopy();
                        gcii.TextAlign = nmGridAlingnment.nmgaCenterMiddle;
                        gcii.ReadOnly = PasswordProtected;
                        cis.Add(gcii);
                    }
                    m_ProjInfo.GridSettings.InList.ColumnArr = cis.ToArray();
                }
                // The format is forced to "G" on every fill, including for column arrays loaded
                // from settings.
                foreach (nmGridColumnInfo i in m_ProjInfo.GridSettings.InList.ColumnArr)
                    i.Format = "G";
                // The stored columns are pushed to the grid only after a project change. The flag
                // is then cleared, so later refills keep the grid's current column layout.
                if (m_bRecreateGridColumns_InParam)
                {
                    grdInput.ColumnArr = CorrectLoadColumnArr(m_ProjInfo.GridSettings.InList.ColumnArr, 6);
                }
                m_bRecreateGridColumns_InParam = false;
                // The editability of the description column follows password protection on every
                // fill, whether or not the columns were reloaded.
                grdInput.ColumnArr[4].ReadOnly = PasswordProtected; // description control
            }
            finally
            {
                grdInput.Redraw = bRedraw;
            }
        }

        protected void FillInputListGridIfSelected()
        {
        }

        // Filling output list grid
        protected void FillOutputListGrid()
        {
            // The output grid follows the same two-pass, merge-by-name scheme as the input grid.
            // It has no linked-parameter filter and uses eight columns, including the transfer
            // module and transfer file.
            int i;
            bool bFound;
            nmCollection onms = new nmCollection();
            foreach (nmModelInfo mdli in m_ProjInfo.Models)
            {
                foreach (nmDataFileInfo infi in mdli.OutFiles)
                {
                    foreach (nmFileParamInfo pinf in infi.Params)
                    {
                        i = 0;
                        string szName = m_ProjInfo.ParamGetName(pinf);
                        while (i < onms.Count && !szName.Equals(onms.Item(i).ToString()))
                            i++;
                        if (i == onms.Count)
                            onms.Add(szName);
                    }
                }
            }

            // Row 0 holds the headers, so the row count is the number of distinct output parameter
            // names plus one.
            int iRows = onms.Count + 1;
            object[,] gridDat = new object[iRows, 8];
            gridDat[0, 0] = "ID";
            gridDat[0, 1] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridName;
            gridDat[0, 2] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridModule;
            gridDat[0, 3] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridOutputFile;
            gridDat[0, 4] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridTransferModule;
            gridDat[0, 5] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridTransferFile;
            gridDat[0, 6] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridDescriprion;
            gridDat[0, 7] = nmMUI.nmMUISupport.nmProjSettingsAutoFillOutputListGridInitValue;

            for (i = 1; i < iRows; i++)
                gridDat[i, 1] = onms.Item(i - 1);
            foreach (nmModelInfo mdli in m_ProjInfo.Models)
            {
                string sModelName = mdli.Name;
                foreach (nmDataFileInfo infi in mdli.OutFiles)
                {
                    string sFileName = infi.Name;
                    foreach (nmFileParamInfo pinf in infi.Params)
                    {
                        string szName = m_ProjInfo.ParamGetName(pinf);
                        // The search starts at 1 to skip the header. Every name is found because
                        // the first pass collected all output parameters without a filter.
                        i = 1;
                        while (i < iRows && !szName.Equals(gridDat[i, 1]))
                            i++;
                        gridDat[i, 0] = m_ProjInfo.GetStringID(pinf);
                        gridDat[i, 2] = gridDat[i, 2] == null ? sModelName : gridDat[i, 2].ToString() + "\r\n" + sModelName;
                        gridDat[i, 3] = gridDat[i, 3] == null ? sFileName : gridDat[i, 3].ToString() + "\r\n" + sFileName;
                        gridDat[i, 6] = gridDat[i, 6] == null ? pinf.Description : gridDat[i, 6].ToString() + "\r\n" + pinf.Description;
                        gridDat[i, 7] = nmConverter.DefaultToCellValue(pinf.defaultValue);
                        // Every input parameter of every model is scanned for each output
                        // parameter. Each linked-from input that refers to this output adds its
                        // model and file to the transfer columns. For example, 50 outputs and 200
                        // inputs give 10,000 checks.
                        foreach (nmModelInfo mdli2 in m_ProjInfo.Models)
                        {
                            string sModelName2 = mdli2.Name;
                            foreach (nmDataFileInfo infi2 in mdli2.InFiles)
                            {
                                string sFileName2 = infi2.Name;
                                foreach (nmFileParamInfo pinf2 in infi2.Params)
                                {
                                    if (nmFileParamType.nmptLinkedFrom == pinf2.Type && pinf.ID == pinf2.RefID)
                                    {
                                        gridDat[i, 4] = gridDat[i, 4] == null ? sModelName2 : gridDat[i, 4].ToString() + "\r\n" + sModelName2;
                                        gridDat[i, 5] = gridDat[i, 5] == null ? sFileName2 : gridDat[i, 5].ToString() + "\r\n" + sFileName2;
                                    }
                                }
                            }
                        }
                        gridDat[i, 6] = pinf.Description;
                    }
                }
            }
            bool bRedraw = grdOutput.Redraw;
            grdOutput.Redraw = false;
            try
            {
                grdOutput.Grid.WordWrap = true;
                grdOutput.ValueArr = gridDat;
                SelectParamCurrentToGrids(nmTvMainHelper.ToParamInfo(m_ProjInfo, trvMain.SelectedNode));
                if (m_ProjInfo.GridSettings == null)
                {
                    m_ProjInfo.GridSettings = new nmProjInfoGridStoredSettings();
                }
                // On first use eight columns are built, and only column 6 (description) is
                // editable unless the project is password-protected.
                if ((m_ProjInfo.GridSettings.OutList.ColumnArr == null))
                {
                    nmGridColumnInfo[] gcis = new nmGridColumnInfo[8];
                    for (i = 0; i < 8; i++)
                    {
                        gcis[i] = new nmGridColumnInfo(false);
                        bool bReadOnly = 6 == i;
                        gcis[i].ReadOnly = PasswordProtected || !bReadOnly;
                        gcis[i].Default = false;
                        gcis[i].Format = "G";
                        gcis[i].TextAlign = nmGridAlingnment.nmgaCenterMiddle;
                    }
                    m_ProjInfo.GridSettings.OutList.ColumnArr = CorrectSaveColumnArr(gcis, 8);
                }
                else if (m_ProjInfo.GridSettings.OutList.ColumnArr.Length < 7)
                {
                    List<nmGridColumnInfo> cis = new List<nmGridColumnInfo>(m_ProjInfo.GridSettings.OutList.ColumnArr);
                    for (i = m_ProjInfo.GridSettings.OutList.ColumnArr.Length; i <= 7; i++)
                    {
                        nmGridColumnInfo gcii = m_ProjInfo.GridSettings.OutList.ColumnArr[m_ProjInfo.GridSettings.OutList.ColumnArr.Length - 1].CreateCopy();
                        gcii.TextAlign = nmGridAlingnment.nmgaCenterMiddle;
                        gcii.ReadOnly = PasswordProtected;
                        cis.Add(gcii);
                    }
                    m_ProjInfo.GridSettings.OutList.ColumnArr = cis.ToArray();
                }
                foreach (nmGridColumnInfo i2 in m_ProjInfo.GridSettings.OutList.ColumnArr)
                    i2.Format = "G";
                // The columns are reloaded only after a project change, and the flag is then
                // cleared, as in the input grid.
                if (m_bRecreateGridColumns_OutParam)
                {
                    grdOutput.ColumnArr = CorrectLoadColumnArr(m_ProjInfo.GridSettings.OutList.ColumnArr, 8);
                }
                m_bRecreateGridColumns_OutParam = false;
                // The description column's editability follows password protection on every fill.
                grdOutput.ColumnArr[6].ReadOnly = PasswordProtected; // description control
            }
            finally
            {
                grdOutput.Redraw = bRedraw;
            }
        }

        private void FillOutputListGridIfSelected()
        {
        }

        #endregion

        #region Filling all parameters list

        private void FillAllParamsListIfSelected()
        {
            // This flag suppresses the refresh entirely.
            if (_grdAllParams_IgnoreUpdating)
                return;
            // Nothing happens unless the all-parameters tab is active.
            if (tabMain.SelectedTab == tbpAllParams)
            {
                TreeNode nd = trvMain.SelectedNode;
                // A model node or data file node is itself the filter. For an executable file node
                // or a parameter node the parent is used. Any other node clears the filter, and 0
                // is then passed to SetProjInfo.
                if (nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileDat(nd))
                    _ndAllParamsCurFilter = nd;
                else if (nmTvMainHelper.IsFileExe(nd))
                    _ndAllParamsCurFilter = nd.Parent;
                else if (nmTvMainHelper.IsParam(nd))
                    _ndAllParamsCurFilter = nd.Parent;
                else
                    _ndAllParamsCurFilter = null;
                // Redraw is re-enabled after the catch, so it is restored even when an exception
                // is swallowed.
                m_RedrawDriver.SetRedraw(false);
                try
                {
                    // The node Tag is unboxed as uint. For an executable file node, the model is
                    // taken from the parent's Tag instead.
                    nmModelInfo modelInfo = nd == null || nd.Tag == null ? null : nmTvMainHelper.IsFileExe(nd)
                            ? m_ProjInfo.IdToModel((uint)nd.Parent.Tag)
                            : m_ProjInfo.IdToModel((uint)nd.Tag);

                    // The left panel, and the button that switches panels, are available only for
                    // standard and Mathcad model types. With no model, the panel is collapsed.
                    splitContainerAllParams.Panel1Collapsed = modelInfo == null || (nmModelTypeGuides.standartModel != modelInfo.ModelTypeGuid && nmModelTypeGuides.MathcadModel != modelInfo.ModelTypeGuid);
                    pbSplitContainerAllParamsPanelsChange.Enabled = !splitContainerAllParams.Panel1Collapsed;
                    grdAllParams.SetProjInfo(m_ProjInfo, _ndAllParamsCurFilter == null ? 0 : Convert.ToUInt32(_ndAllParamsCurFilter.Tag));
                    if (nmTvMainHelper.IsParam(nd))
                    {
                        grdAllParams.SelectParam(nmTvMainHelper.ToParamInfo(m_ProjInfo, nd));
                    }
                }
                catch (Exception) { }
                m_RedrawDriver.SetRedraw(true);
            }
        }

        #endregion

        #region Filling transfer links

        private void FillTransferLinksIfSelected()
        {
            // A refresh that is already in progress or suppressed returns here. Nested calls
            // triggered by UpdateData below also return here.
            if (_transLinkEditor_IgnoreUpdating)
                return;

            if (tabMain.SelectedTab != tbpTransferLinks) return;

            SetRedraw(false);

            // The previous flag value is kept and restored at the end, so an outer suppression is
            // not cleared by this call.
            var transLinkEditor_IgnoreUpdating = _transLinkEditor_IgnoreUpdating;

            _transLinkEditor_IgnoreUpdating = true;
            try
            {
                var models = new List<nmTransferLinkEditor.Model>();
                var links = new List<nmTransferLinkEditor.Link>();

                if (m_ProjInfo != null)
                {
                    // The models are rebuilt in SortModels order. Each model lists its input and
                    // output items with the model ID attached.
                    foreach (var pair in m_ProjInfo.SortModels())
                    {
                        var modelInfo = pair.Value;
                        var model = new nmTransferLinkEditor.Model();
                        model.Id = (int)modelInfo.ID;
                        model.Name = modelInfo.Name;
                        foreach (nmDataFileInfo infi in (CollectionBase)modelInfo.InFiles)
                        {
                            // File items and file-level transfer links, from the transfer file's
                            // ID to the input file's ID, exist only for standard models.
                            if (nmModelTypeGuides.standartModel == modelInfo.ModelTypeGuid)
                            {
                                var item = new Model.Item(model.Id, (int)infi.ID, infi.Name, Model.Item.DataDirections.Input, Model.Item.DataTypes.File);
                                model.Inputs.Add(item.Id, item);
                                if (infi.nmdfiTransferFile != null)
                                    links.Add(new nmTransferLinkEditor.Link((int)infi.nmdfiTransferFile.ID, (int)infi.ID));
                            }
                            foreach (nmFileParamInfo pinf in (CollectionBase)infi.Params)
                            {
                                // Matrix-format input parameters are left out. A linked-from
                                // parameter adds a link from its RefID source to its own ID.
                                if (pinf.Format.FormatType != nmFileParamFormatType.nmfpftMatrix)
                                {
                                    var item = new Model.Item(model.Id, (int)pinf.ID, m_ProjInfo.IdToFileParamName(pinf.ID), Model.Item.DataDirections.Input, Model.Item.DataTypes.Parameter);
                                    model.Inputs.Add(item.Id, item);

                                    if (pinf.Type == nmFileParamType.nmptLinkedFrom)
                                        links.Add(new nmTransferLinkEditor.Link((int)pinf.RefID, (int)pinf.ID));
                                }
                            }
                        }
                        foreach (nmDataFileInfo infi in (CollectionBase)modelInfo.OutFiles)
                        {
                            if (nmModelTypeGuides.standartModel == modelInfo.ModelTypeGuid)
                            {
                                var item = new Model.Item(model.Id, (int)infi.ID, infi.Name, Model.Item.DataDirections.Output, Model.Item.DataTypes.File);
                                model.Outputs.Add(item.Id, item);
                            }
                            // Output parameters are all listed, including matrix-format ones.
                            foreach (nmFileParamInfo pinf in (CollectionBase)infi.Params)
                            {
                                var item = new Model.Item(model.Id, (int)pinf.ID, m_ProjInfo.IdToFileParamName(pinf.ID), Model.Item.DataDirections.Output, Model.Item.DataTypes.Parameter);
                                model.Outputs.Add(item.Id, item);
                            }
                        }
                        models.Add(model);
                    }
                }

                transLinkEditor.UpdateData(models, links);

                // -1 means nothing is selected. A parameter node selects its own ID. Any other
                // node selects the model that contains the selected element, if there is one.
                var selectedItemId = -1;
                TreeNode tnSelectedModel = trvMain.SelectedNode;
                if ((m_ProjInfo != null) && (tnSelectedModel != null))
                {
                    nmProjInfoElemIndex elemIndex = SelectedElem(true);
                    if (nmTvMainHelper.IsParam(tnSelectedModel))
                    {
                        selectedItemId = (int)m_ProjInfo.IdFromIndex(elemIndex);
                    }
                    else
                    {
                        nmProjInfo.nmModelInfo infoSelectedModel = m_ProjInfo.ModelFromIndex(elemIndex);
                        if (infoSelectedModel != null)
                            selectedItemId = (int)infoSelectedModel.ID;
                    }
                }

                transLinkEditor.SelectedItemId = selectedItemId;
            }
            catch (Exception) { }

            _transLinkEditor_IgnoreUpdating = transLinkEditor_IgnoreUpdating;

            SetRedraw(true);
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Only the input list and output list tabs have a current grid. Other tabs give null,
        /// which the helpers below treat as a no-op.
        /// </summary>
        protected nmGridCtl CurrentGrid
        {
            get
            {
                if (tabMain.SelectedTab == tbpInputList)
                    return grdInput;
                else if (tabMain.SelectedTab == tbpOutputList)
                    return grdOutput;
                return null;
            }
        }

        protected void CurrentGridSort(nmGridSortDirection nmgsDirection)
        {
            nmGridCtl currGrid = CurrentGrid;
            if (currGrid == null)
                return;
            // The grid is sorted by the column that holds the cursor.
            currGrid.Resort(currGrid.Grid.Col, nmgsDirection);
        }

        protected void CurrentGridChangeColWidth(int iColWidthDelta)
        {
            nmGridCtl currGrid = CurrentGrid;
            if (currGrid == null)
                return;
            int i = currGrid.Grid.Col;
            if (i < 0 || i >= currGrid.Grid.Cols)
                return;
            // Auto width is switched off before resizing, even when the new width is then
            // rejected.
            currGrid.CellAutoWidth = false;
            // Each delta unit adds 14.4, truncated toward zero, and results of 144 or less are
            // ignored. For example, width 200 with delta -5 gives 200 - 72 = 128, which is
            // rejected.
            int iW = currGrid.Grid.get_ColWidth(i) + (int)(iColWidthDelta * 14.4);
            if (iW > 144)
                currGrid.Grid.set_ColWidth(i, iW);
        }

        protected void CurrentGridChangeRowHeight(int iRowHeightDelta)
        {
            nmGridCtl currGrid = CurrentGrid;
            if (currGrid == null)
                return;
            int i = currGrid.Grid.Row;
            if (i < 0 || i >= currGrid.Grid.Rows)
                return;
            // The row height uses the same scaling and the same 144 lower bound as the column
            // width.
            int iH = currGrid.Grid.get_RowHeight(i) + (int)(iRowHeightDelta * 14.4);
            if (iH > 144)
                currGrid.Grid.set_RowHeight(i, iH);
        }

        // Saving look-and-feel settings
        public void RegSaveSettings(Microsoft.Win32.RegistryKey regKey)
        {
            // Each control gets a subkey named after its Name property. Loading opens subkeys by
            // literal names instead.
            _regKey = regKey;
            RegistryKey regK = regKey.CreateSubKey(trvMain.Name);
            regK.SetValue("Width", trvMain.Width);
            regK.SetValue("Height", trvMain.Height);

            regK = regKey.CreateSubKey(trvTemplates.Name);
            // A hidden element stores its cached height instead of its current control height.
            regK.SetValue("Visible", _visibleTemplates ? 1 : 0);
            regK.SetValue("Height", _visibleTemplates ? trvTemplates.Height : _elemHeight2);

            regK = regKey.CreateSubKey(lvModelTypes.Name);
            regK.SetValue("Visible", _visibleModelTypes ? 1 : 0);
            regK.SetValue("Height", _visibleModelTypes ? lvModelTypes.Height : _elemHeight1);

            regK = regKey.CreateSubKey(pnlRefPoints.Name);
            regK.SetValue("Height", pnlRefPoints.Height);

            regKey.CreateSubKey("spltTemplatesBase")
                .SetValue("SplitPosition", spltTemplatesBase.SplitPosition);
        }

        // Loading look-and-feel settings
        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
            // CreateSubKey opens a missing key as well, so GetValue falls back to the given
            // defaults. The stored values are unboxed as int.
            _regKey = regKey;
            RegistryKey regK = regKey.CreateSubKey("trvMain");
            trvMain.Width = (int)regK.GetValue("Width", trvMain.Width);
            trvMain.Height = (int)regK.GetValue("Height", trvMain.Height);

            regK = regKey.CreateSubKey("trvTemplates");
            // Visibility and heights are loaded into cached fields rather than applied to the
            // controls here.
            _visibleTemplates = (int)regK.GetValue("Visible", 1) != 0;
            _elemHeight2 = (int)regK.GetValue("Height", 40);

            regK = regKey.CreateSubKey("lvModelTypes");
            _visibleModelTypes = (int)regK.GetValue("Visible", 1) != 0;
            _elemHeight1 = (int)regK.GetValue("Height", 160);

            regK = regKey.CreateSubKey("spltTemplatesBase");
            // The splitter position is cached and not applied directly to spltTemplatesBase.
            _spltTemplatesBase_SplitPosition_cached = (int)regK.GetValue("SplitPosition", 100);

            regK = regKey.CreateSubKey(pnlRefPoints.Name);
            pnlRefPoints.Height = (int)regK.GetValue("Height", pnlRefPoints.Height);
        }

        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            // The flag stays set for the whole update, and any exception from the update is
            // swallowed before it is cleared.
            _projInfoUpdateLoaded = true;
            try
            {
                iosoCAPIModelLibrary.UpdateImageListsFromMdlLib(ref imageListBig, ref imgListMain);
                ProjInfoUpdateInternal(ref nmpiProj);
            }
            catch (Exception) { }
            _projInfoUpdateLoaded = false;
        }

        /// <summary>
        /// Compares the new project with the current one before replacing it. A new or null project
        /// raises the column-reload flags and clears modelLinks. For the same project, the selected
        /// node name and its owning model are remembered so the selection can be restored after the
        /// tree is rebuilt.
        /// </summary>
        public void ProjInfoUpdateInternal(ref nmProjInfoCls nmpiProj)
        {
            // Need to recreate input and output columns
            if ((m_ProjInfo != nmpiProj) || (nmpiProj == null))
            {
                m_bRecreateGridColumns_InParam = m_bRecreateGridColumns_OutParam = true;
            }

            TreeNode tnCurrTvSelection = trvMain.SelectedNode;
            string selectedNodeName = ((m_ProjInfo != nmpiProj) || (tnCurrTvSelection == null)) ? null : tnCurrTvSelection.Name;
            nmProjInfo.nmModelInfo infoSelectedModel = null;
            if (m_ProjInfo == nmpiProj)
            {
                // The tree is climbed from the selected node up to its model node to remember
                // which model it belongs to.
                while ((tnCurrTvSelection != null) && (!nmTvMainHelper.IsModel(tnCurrTvSelection)))
                    tnCurrTvSelection = tnCurrTvSelection.Parent;
                infoSelectedModel = tnCurrTvSelection == null ? null : nmTvMainHelper.ToModelInfo(m_ProjInfo, tnCurrTvSelection);
            }

            if (m_ProjInfo != nmpiProj)
            {
                modelLinks.Clear(true);
            }
            // Whether the same project is refreshed, read before m_ProjInfo takes the new one.
            bool bSameProj = (m_ProjInfo == nmpiProj);
            m_ProjInfo = nmpiProj;

            // The embedded editors receive the new project before the tree is rebuilt.
            SWEditor.ProjInfoUpdate(ref nmpiProj);
            ExcelEditor.ProjInfoUpdate(ref nmpiProj);
            FVXMLParamsList.ProjInfoUpdate(ref nmpiProj);
            Flow3DEditor.ProjInfoUpdate(ref nmpiProj);
            ANSYSeditor.ProjInfoUpdate(ref nmpiProj);
            nmCreoModel.ProjInfoUpdate(ref nmpiProj);
            NXEditor.ProjInfoUpdate(ref nmpiProj);
            KOMPASEditor.ProjInfoUpdate(ref nmpiProj);
            ConnectionAPIEditor.ProjInfoUpdate(ref nmpiProj);
            PythonEditor.ProjInfoUpdate(ref nmpiProj);
            this.nmModelDeployment.UpdateProjInfo(ref nmpiProj);
            nmMathcadParamsCtl.ProjInfoUpdate(ref nmpiProj);
            nmMATLABctl.ProjInfoUpdate(ref nmpiProj);
            nmSSHCommandsEditor.ProjInfoUpdate(ref nmpiProj);
            LoopEditor.ProjInfoUpdate(ref nmpiProj);

            // The selected element code is kept only when the same project is refreshed and the
            // node Tag is a uint. 0 means there is nothing to restore.
            uint uiSelectedElemCode = (uint)((nmpiProj != null) && bSameProj &&
                (trvMain.SelectedNode != null) && (trvMain.SelectedNode.Tag is uint) ? (uint)trvMain.SelectedNode.Tag : 0);

            // The tree helper is initialised even for a null project, after which the method
            // returns.
            nmTvMainHelper.Init(trvMain);
            if (nmpiProj == null)
                return;
            cbxCoreLoadModeAdaptive.Checked = (CoresLoadModes.adaptive == m_ProjInfo.CoresLoadMode);
            m_ProjInfo.SynchronizeModels();
            ProjInfoUpdateControls(false);
            nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true,
                true, null, iosoProjTemplateType.All, false, true, false, true, true, true, false);
            // If the stored code is not found again, the root node is selected.
            if (uiSelectedElemCode != 0)
            {
                trvMain.SelectedNode = nmTvMainHelper.Find(trvMain.Nodes, uiSelectedElemCode);
            }
            if (trvMain.SelectedNode == null)
            {
                trvMain.SelectedNode = nmTvMainHelper.GetRoot(trvMain);
            }

            // The template source combo is rebuilt: Private if a private path is set, Public if a
            // public path is set. The first entry is selected and its path becomes RegTemplateDir.
            // With no entries, RegTemplateDir stays empty.
            cbTemplateType.Items.Clear();
            iosoProjTemplateHelper.RegTemplateDir = "";
            if (!string.IsNullOrEmpty(nmProjInfoCls.Default.Project.StoragePrivatePath))
            {
                cbTemplateType.Items.Add(nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Private);
            }
            if (!string.IsNullOrEmpty(nmProjInfoCls.Default.Project.StoragePublicPath))
            {
                cbTemplateType.Items.Add(nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Public);
            }
            if (cbTemplateType.Items.Count > 0)
            {
                cbTemplateType.SelectedIndex = 0;
                if (string.Equals((string)cbTemplateType.SelectedItem, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Private))
                {
                    iosoProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePrivatePath;
                }
                if (string.Equals((string)cbTemplateType.SelectedItem, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Public))
                {
                    iosoProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePublicPath;
                }
            }

            // Templates are loaded only after RegTemplateDir has been set.
            LoadTemplates();

            TreeNode[] tnsR;
            TreeNode tnR = null;
            // The final selection overrides the earlier one. It is found by node name first, then
            // by the remembered model's ID, then falls back to the root.
            if (!string.IsNullOrEmpty(selectedNodeName))
            {
                tnsR = trvMain.Nodes.Find(selectedNodeName, true);
                if (tnsR != null && 0 < tnsR.Length)
                {
                    tnR = tnsR[0];
                }
            }
            if ((tnR == null) && (infoSelectedModel != null))
            {
                tnR = nmTvMainHelper.FindModel(m_ProjInfo, trvMain, infoSelectedModel.ID);
            }
            if (tnR == null)
            {
                tnR = nmTvMainHelper.GetRoot(trvMain);
            }
            trvMain.SelectedNode = tnR;

            FillInputListGridIfSelected();
            FillOutputListGridIfSelected();
            // These refresh only when their tab is active.
            FillAllParamsListIfSelected();
            FillTransferLinksIfSelected();

            FillCpuListIfSelected();
        }

        public bool IsDirty
        {
            get
            {
                return m_bIsDirty;
            }
            set
            {
                // Writes go through SetDirty instead of assigning m_bIsDirty directly.
                SetDirty(value);
            }
        }

        #endregion

    }
}
