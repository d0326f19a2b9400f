/*
 * Builds the printable project-settings document and handles the project, view and task verbs of
 * the main control. GetProjSettingsDocument lays out text items, an optional chart image and a
 * parameter table. It first fills a temporary grid with one row per file parameter, then attaches
 * that grid to the document. ProjInfoUpdate refreshes the detail view with redraw and
 * notifications suspended, and keeps the current grid and graph selection across that refresh. The
 * DoVerb methods return whether a verb was handled. The ones that change the project set dirty
 * flags and raise FireProjInfoChanged.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using ZalraVio;
using MSFlexGridLib;
using nmCore;
using nmShared;
using nmSharedConst;
using nmMUI;
using nmProjInfo;
using nmGrid;
using nmDetail;
using nmNvgPnl;
using nmProjSettings;
using nmProjSettings.plm;
using nmTaskSetting;
using nmPrintSupport;

namespace nmMain
{
    public partial class nmMainCtl : UserControl
    {
        /// <summary>
        /// Returns a document that always carries the localized name. Project sections are added
        /// only when m_ProjInfo is set. Items are addressed by string keys, and each key is written
        /// twice (header, then body), so the code relies on one key naming one item. Blank " "
        /// bodies act as spacer lines between sections.
        /// </summary>
        private nmPrintDocument GetProjSettingsDocument()
        {
            nmPrintDocument prdProjParams = new nmPrintDocument();
            prdProjParams.DocumentName = nmMUISupport.nmMainCtlProjSetDocName;
            // With no project, the document holds only its name and no text, image or table items.
            if (m_ProjInfo == null)
                return prdProjParams;
            prdProjParams.TextItems("Project name").m_sHeaderText = nmMUISupport.nmMainCtlPrintProjName;
            prdProjParams.TextItems("Project name").m_sTextBody = m_ProjInfo.Name;

            // Spacer entries need distinct keys ("empty string 1", "2", …), so adding a new spacer
            // means choosing an unused key.
            prdProjParams.TextItems("empty string 1").m_sHeaderText = "";
            prdProjParams.TextItems("empty string 1").m_sTextBody = " ";

            prdProjParams.TextItems("Project description").m_sHeaderText = nmMUISupport.nmMainCtlPringProjDesk;
            prdProjParams.TextItems("Project description").m_sTextBody = m_ProjInfo.Description;

            prdProjParams.TextItems("empty string 2").m_sHeaderText = "";
            prdProjParams.TextItems("empty string 2").m_sTextBody = " ";

            // The body shows the automatic text only for Automatic; every other type value prints
            // the manual text.
            prdProjParams.TextItems("Data Exchange").m_sHeaderText = nmMUISupport.nmMainCtlPringDataExch;
            // DataExcange mode
            prdProjParams.TextItems("Data Exchange").m_sTextBody =
                (m_ProjInfo.Type == nmProjDataExchangeType.Automatic) ? nmMUISupport.nmMainCtlPringAuto : nmMUISupport.nmMainCtlPrintManual;

            prdProjParams.TextItems("empty string 3").m_sHeaderText = "";
            prdProjParams.TextItems("empty string 3").m_sTextBody = " ";

            // The chart section is added only when an image is available. The bitmap is cloned so
            // the document holds its own copy, separate from the one GetProjChartImage returned.
            Bitmap bmpImage = GetProjChartImage();
            if (bmpImage != null)
            {
                prdProjParams.TextItems("Links").m_sHeaderText = nmMUISupport.nmMainCtlPrintLinks;
                prdProjParams.TextItems("empty string 4").m_sHeaderText = "";
                prdProjParams.TextItems("empty string 4").m_sTextBody = " ";

                prdProjParams.ImageItems("Links").m_bHAlign = true;
                prdProjParams.ImageItems("Links").m_bVAlign = false;
                prdProjParams.ImageItems("Links").m_bMashtabMode = true;
                prdProjParams.ImageItems("Links").m_iMashtab = 100;
                prdProjParams.ImageItems("Links").m_bmpImage = (Bitmap)bmpImage.Clone();
            }

            // Counts the table rows up front because the value array and the border array must be
            // sized before they are filled. This total must match what the fill loop below writes:
            // one row per parameter of every in-file and out-file of every model. For example, one
            // model with an in-file of 3 parameters and an out-file of 2 gives 5.
            int iNumRowsInTable = 0;
            // The Manual branch reads Params.Count with no null checks and lists no per-model
            // text. The Automatic branch skips null collections and also prints each model's
            // executable and files.
            if (nmProjDataExchangeType.Manual == m_ProjInfo.Type)
            {
                foreach (nmModelInfo mi in m_ProjInfo.Models)
                {
                    foreach (nmDataFileInfo dfi in mi.InFiles)
                        iNumRowsInTable += dfi.Params.Count;

                    foreach (nmDataFileInfo dfi in mi.OutFiles)
                        iNumRowsInTable += dfi.Params.Count;
                }
            }
            else // Automatic
            {
                prdProjParams.TextItems("UserModels").m_sHeaderText = nmMUISupport.nmMainCtlPringUserModels;
                if (m_ProjInfo.Models != null)
                    for (int i = 0; i < m_ProjInfo.Models.Count; i++)
                    {
                        nmModelInfo mi = m_ProjInfo.Models[i];

                        // Keys are built from the 1-based model number, so the second model's
                        // header key is "Model 2 Name". Its m_TextID then prefixes every sub-item
                        // key of that model, which keeps the keys distinct across models.
                        PrintedText ptHeader = prdProjParams.TextItems(("Model " + (1 + i).ToString()) + " Name");
                        ptHeader.m_fntHeader = new Font("Arial", 12, FontStyle.Underline, GraphicsUnit.Point);
                        ptHeader.m_sHeaderText = (1 + i).ToString() + ". " + mi.Name + ":";
                        ptHeader.m_sTextBody = "";

                        PrintedText ptExecHeader = prdProjParams.TextItems(ptHeader.m_TextID + "exeHeader");
                        ptExecHeader.m_fntHeader = new Font("Arial", 12, FontStyle.Italic, GraphicsUnit.Point);
                        ptExecHeader.m_sHeaderText = "\t\t  " + nmMUISupport.nmMainCtlPrintExecFiles;
                        ptExecHeader.m_sTextBody = "";

                        PrintedText ptExecText = prdProjParams.TextItems(ptHeader.m_TextID + "exeText");
                        ptExecText.m_fntHeader = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Point);
                        ptExecText.m_sHeaderText = "\t\t\t\t\t\t-   ";
                        ptExecText.m_sTextBody = mi.LocalPath + " " + mi.RunKeys;

                        // The input-file heading and its lines are added only when the model has
                        // at least one input file. Each file line is keyed by its index
                        // ("InText0", "InText1", …).
                        if (mi.InFiles != null && mi.InFiles.Count > 0)
                        {
                            PrintedText ptInHeader = prdProjParams.TextItems(ptHeader.m_TextID + "InHeader");
                            ptInHeader.m_fntHeader = new Font("Arial", 12, FontStyle.Italic, GraphicsUnit.Point);
                            ptInHeader.m_sHeaderText = "\t\t  " + nmMUISupport.nmMainCtlInputFiles;
                            ptInHeader.m_sTextBody = "";

                            for (int in_i = 0; in_i < mi.InFiles.Count; in_i++)
                            {
                                nmDataFileInfo dfi = mi.InFiles[in_i];
                                PrintedText ptInText = prdProjParams.TextItems(ptHeader.m_TextID + "InText" + in_i.ToString());
                                ptInText.m_fntHeader = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Point);
                                ptInText.m_sHeaderText = "\t\t\t\t\t\t-   ";
                                // Prints the local path followed by the name in parentheses. When
                                // nmdfiTransferFile is set, the transfer label is placed before
                                // the name.
                                ptInText.m_sTextBody = dfi.LocalPath + ((dfi.nmdfiTransferFile == null) ? (" ( " + dfi.Name + " )") : (" ( " + nmMUISupport.nmMainCtlPrinTransferDataFile + dfi.Name + " )"));

                                iNumRowsInTable += (dfi.Params != null) ? dfi.Params.Count : 0;
                            }
                        }
                        if (mi.OutFiles != null && mi.OutFiles.Count > 0)
                        {
                            PrintedText ptOutHeader = prdProjParams.TextItems(ptHeader.m_TextID + "OutHeader");
                            ptOutHeader.m_fntHeader = new Font("Arial", 12, FontStyle.Italic, GraphicsUnit.Point);
                            ptOutHeader.m_sHeaderText = "\t\t  " + nmMUISupport.nmMainCtlPrintOutFiles;
                            ptOutHeader.m_sTextBody = "";

                            for (int out_i = 0; out_i < mi.OutFiles.Count; out_i++)
                            {
                                nmDataFileInfo dfi = mi.OutFiles[out_i];
                                PrintedText ptOutText = prdProjParams.TextItems(ptHeader.m_TextID + "OutText" + out_i.ToString());
                                ptOutText.m_fntHeader = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Point);
                                ptOutText.m_sHeaderText = "\t\t\t\t\t\t-   ";
                                ptOutText.m_sTextBody = dfi.LocalPath + " ( " + dfi.Name + " )";

                                iNumRowsInTable += (dfi.Params != null) ? dfi.Params.Count : 0;
                            }
                        }
                    }
            }
            // A fresh grid is created and added to pnlMain on every call. It serves as the source
            // the printed table reads from, so it must be populated before being handed to the
            // PrintedTable below.
            grdTmpPojSetting = new nmGridCtl();
            this.pnlMain.Controls.Add(this.grdTmpPojSetting);
            ResourceManager rm = new ResourceManager(typeof(nmMainCtl));

            this.grdTmpPojSetting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdTmpPojSetting.CellAutoWidth = true;
            // Clears the column, format and value arrays before the header row and column
            // definitions are assigned.
            this.grdTmpPojSetting.ColumnArr = null;
            this.grdTmpPojSetting.FlagsOfUserOperationsEnabled = 7679;
            this.grdTmpPojSetting.FormatsArr = null;
            this.grdTmpPojSetting.GridBackColor = System.Drawing.SystemColors.Control;
            this.grdTmpPojSetting.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdTmpPojSetting.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdTmpPojSetting.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdTmpPojSetting.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdTmpPojSetting.GridForeColor = System.Drawing.SystemColors.ControlText;
            this.grdTmpPojSetting.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdTmpPojSetting.HeaderOrientation = nmGridHeaderOrientation.Top;
            this.grdTmpPojSetting.HeaderStyle = nmGridHeaderStyle.Static;
            this.grdTmpPojSetting.Location = new System.Drawing.Point(208, 72);
            this.grdTmpPojSetting.Name = "grdTmpPojSetting";
            this.grdTmpPojSetting.Redraw = true;
            this.grdTmpPojSetting.ScrollPosH = 0;
            this.grdTmpPojSetting.ScrollPosV = 0;
            this.grdTmpPojSetting.Size = new System.Drawing.Size(200, 136);
            this.grdTmpPojSetting.SortColumnIndex = -1;
            this.grdTmpPojSetting.SortDirection = nmGridSortDirection.None;
            this.grdTmpPojSetting.TabIndex = 11;
            this.grdTmpPojSetting.TextCaption = "";
            this.grdTmpPojSetting.TextVisible = false;
            this.grdTmpPojSetting.ValueArr = null;

            // Only the header row is set here, a 1×6 array. In Manual mode the File and
            // Number-in-file captions are blank, and those two columns are hidden below.
            this.grdTmpPojSetting.Clear();
            this.grdTmpPojSetting.ValueArr = new object[1, 6]
                {
                    { 
                        nmMUISupport.nmMainCtlPrintNumCol,
                        (nmProjDataExchangeType.Manual == m_ProjInfo.Type) ? "" : nmMUISupport.nmMainCtlPrintFileCol,
                        (nmProjDataExchangeType.Manual == m_ProjInfo.Type) ? "" : nmMUISupport.nmMainCtlPrintNumInFileCol, 
                        nmMUISupport.nmMainCtlPrintNameCol, 
                        nmMUISupport.nmMainCtlPrintTypeCol, 
                        nmMUISupport.nmMainCtlPrintDescCol 
                    }
                };

            // Six columns: running number, file path, number within file, parameter name,
            // parameter type and description. Columns 0 and 2 hold integers and use F0.
            nmGridColumnInfo[] columnarr = new nmGridColumnInfo[6];
            for (int i = 0; i < 6; i++)
            {
                columnarr[i] = new nmGridColumnInfo(false);
            }
            columnarr[0].Format = "F0";
            columnarr[1].Format = "G";
            columnarr[2].Format = "F0";
            columnarr[3].Format = "G";
            columnarr[4].Format = "G";
            columnarr[4].Format = "G";

            // Manual projects hide the file columns, so each parameter appears without a file
            // grouping.
            if (nmProjDataExchangeType.Manual == m_ProjInfo.Type)
            {
                columnarr[1].Visible = false;
                columnarr[2].Visible = false;
            }

            // InitGrid applies the column definitions before rows are added. Redraw is turned off
            // so the bulk ValueArrAddRange does not repaint row by row.
            grdTmpPojSetting.ColumnArr = columnarr;
            grdTmpPojSetting.InitGrid();
            this.grdTmpPojSetting.Redraw = false;
            // One entry more than the data rows, because index 0 lines up with the header row.
            // Data row r uses entry r + 1, and entry 0 is left unset.
            DrawCellBound[] dcbSecondColumn = new DrawCellBound[iNumRowsInTable + 1];
            try
            {
                // Rows are written in model order, each model's in-files before its out-files,
                // matching the order in which iNumRowsInTable was counted.
                object[,] valuearr = new object[iNumRowsInTable, 6];
                int iRow = 0;
                for (int mi_i = 0; mi_i < m_ProjInfo.Models.Count; mi_i++)
                {
                    nmModelInfo mi = m_ProjInfo.Models[mi_i];
                    if (mi.InFiles != null && mi.InFiles.Count > 0)
                        for (int in_i = 0; in_i < mi.InFiles.Count; in_i++)
                        {
                            nmDataFileInfo dfi = mi.InFiles[in_i];
                            if (dfi.Params != null && dfi.Params.Count > 0)
                                for (int fp_i = 0; fp_i < dfi.Params.Count; fp_i++)
                                {

                                    // Column 0 is the 1-based running number across the whole
                                    // table. Column 2 below is the 1-based position within the
                                    // current file.
                                    valuearr[iRow, 0] = iRow + 1;

                                    // The file path appears only on a file's first parameter row,
                                    // so consecutive rows of one file read as a single group.
                                    valuearr[iRow, 1] = fp_i == 0 ? dfi.LocalPath : "";
                                    // In Manual mode every in-file row is boxed on both sides,
                                    // since file grouping is not shown there. Out-file rows below
                                    // always use the grouping rule, whatever the mode.
                                    if (nmProjDataExchangeType.Manual == m_ProjInfo.Type)
                                    {
                                        dcbSecondColumn[iRow + 1] = DrawCellBound.Above | DrawCellBound.Below;
                                    }
                                    else
                                    {
                                        // Grouping rule for the file column: the first row of a
                                        // file gets Above, the last gets Below, a one-parameter
                                        // file gets both and middle rows get Emply. For a file
                                        // with 3 parameters the entries are Above, Emply, Below.
                                        if (fp_i == 0 && fp_i == dfi.Params.Count - 1)
                                        {
                                            dcbSecondColumn[iRow + 1] = DrawCellBound.Above | DrawCellBound.Below;
                                        }
                                        if (fp_i == 0 && fp_i != dfi.Params.Count - 1)
                                        {
                                            dcbSecondColumn[iRow + 1] = DrawCellBound.Above;
                                        }
                                        if (fp_i != 0 && fp_i == dfi.Params.Count - 1)
                                        {
                                            dcbSecondColumn[iRow + 1] = DrawCellBound.Below;
                                        }
                                        if (fp_i != 0 && fp_i != dfi.Params.Count - 1)
                                        {
                                            dcbSecondColumn[iRow + 1] = DrawCellBound.Emply;
                                        }
                                    }

                                    valuearr[iRow, 2] = fp_i + 1;
                                    valuearr[iRow, 3] = dfi.Params[fp_i].Name;
                                    // Input and Output map to their own captions, and any other
                                    // parameter type is printed as the transfer caption.
                                    valuearr[iRow, 4] = dfi.Params[fp_i].Type == nmFileParamType.Input ? nmMUISupport.nmMainCtlPrintInput : dfi.Params[fp_i].Type == nmFileParamType.Output ? nmMUISupport.nmMainCtlPrintOutput : nmMUISupport.nmMainCtlPrintTransfer;
                                    valuearr[iRow, 5] = dfi.Params[fp_i].Description;
                                    iRow++;
                                }
                        }
                    // Out-file rows use the same column layout and border rule as in-file rows,
                    // continuing the same iRow counter.
                    if (mi.OutFiles != null && mi.OutFiles.Count > 0)
                        for (int out_i = 0; out_i < mi.OutFiles.Count; out_i++)
                        {
                            var dfi = mi.OutFiles[out_i];
                            if (dfi.Params != null && dfi.Params.Count > 0)
                                for (int fp_i = 0; fp_i < dfi.Params.Count; fp_i++)
                                {
                                    valuearr[iRow, 0] = iRow + 1;

                                    valuearr[iRow, 1] = fp_i == 0 ? dfi.LocalPath : "";
                                    if (fp_i == 0 && fp_i == dfi.Params.Count - 1)
                                    {
                                        dcbSecondColumn[iRow + 1] = DrawCellBound.Above | DrawCellBound.Below;
                                    }
                                    if (fp_i == 0 && fp_i != dfi.Params.Count - 1)
                                    {
                                        dcbSecondColumn[iRow + 1] = DrawCellBound.Above;
                                    }
                                    if (fp_i != 0 && fp_i == dfi.Params.Count - 1)
                                    {
                                        dcbSecondColumn[iRow + 1] = DrawCellBound.Below;
                                    }
                                    if (fp_i != 0 && fp_i != dfi.Params.Count - 1)
                                    {
                                        dcbSecondColumn[iRow + 1] = DrawCellBound.Emply;
                                    }

                                    valuearr[iRow, 2] = fp_i + 1;
                                    valuearr[iRow, 3] = dfi.Params[fp_i].Name;
                                    valuearr[iRow, 4] = dfi.Params[fp_i].Type == nmFileParamType.Input ? nmMUISupport.nmMainCtlPrintInput : dfi.Params[fp_i].Type == nmFileParamType.Output ? nmMUISupport.nmMainCtlPrintOutput : nmMUISupport.nmMainCtlPrintTransfer;
                                    valuearr[iRow, 5] = dfi.Params[fp_i].Description;
                                    iRow++;
                                }
                        }
                }
                // All data rows are appended in one call after the array is complete.
                grdTmpPojSetting.ValueArrAddRange(valuearr);
            }
            finally
            {
                // Runs even if filling fails, so the grid is never left with redraw off, and it is
                // re-initialized with whatever rows were added.
                grdTmpPojSetting.Redraw = true;
                grdTmpPojSetting.InitGrid();
            }
            prdProjParams.TextItems("empty string 5").m_sHeaderText = "";
            prdProjParams.TextItems("empty string 5").m_sTextBody = " ";

            prdProjParams.TextItems("Input/Output Parameters header").m_sHeaderText = nmMUISupport.nmMainCtlPrintInOutParams;

            prdProjParams.TextItems("empty string 9").m_sHeaderText = "";
            prdProjParams.TextItems("empty string 9").m_sTextBody = " ";

            grdTmpPojSetting.Visible = true;
            // The table is printed from the temporary grid, including its fixed row and column,
            // and starts on a new page. The border array tells the printer how to draw the
            // file-path column.
            PrintedTable ptProjInfoTable = prdProjParams.TableItems("Input/Output Parameters Table");
            ptProjInfoTable.m_bHAlign = true;
            ptProjInfoTable.m_bVAlign = false;
            ptProjInfoTable.m_bPrintFixedCol = true;
            ptProjInfoTable.m_bPrintFixedRow = true;
            ptProjInfoTable.m_pos = PaperOutSequence.AllInNewPage;
            ptProjInfoTable.PrintedGrid = grdTmpPojSetting;
            ptProjInfoTable.dcbSecondColDrawCellArray = dcbSecondColumn;


            return prdProjParams;
        }

        /// <summary>
        /// Refreshes the detail control from m_ProjInfo. It does nothing when either guard flag is
        /// set. Dirty marking and project notification events are suspended for the duration and
        /// restored in finally, whether or not the refresh throws.
        /// </summary>
        public void ProjInfoUpdate()
        {
            if (_projInfoUpdate_called || _ignoreProjInfoUpdate)
                return;

            SharedLog.AddToLog("nmMainCtl.ProjInfoUpdate begin");

            // The previous IgnoreDirty value is saved and put back in finally, instead of being
            // reset to false, so a caller that had already set it keeps its setting.
            var bNeedToIgnoreDirty = nmProjInfoCls.IgnoreDirty;
            nmProjInfoCls.IgnoreDirty = true;
            bool precallflag = _projInfoUpdate_called;
            nmProjInfoCls.FreezeNotifyEvents(true);
            try
            {
                m_RedrawDriver.SetRedraw(false);
                // The current grid and graph are captured before the detail refresh so they can be
                // restored afterward. If m_ProjInfo is null on entry, both stay null, and a
                // project that appears during the refresh has its current grid and graph reset to
                // null.
                object o_grid = null;
                object o_graph = null;
                if (m_ProjInfo != null)
                {
                    o_grid = m_ProjInfo.oCurrentGrid;
                    o_graph = m_ProjInfo.oCurrentGraph;

                    // The registry access setting can force the project into Transient or
                    // Parametric mode. Any other setting leaves Mode unchanged.
                    var prjmode = RegInfo.RegInfo.ProjectModeUserAccess;
                    if (prjmode == nmSharedConst.nmProjectModeUserAccess.ForceTransientOnly)
                        m_ProjInfo.Mode = nmSharedConst.nmProjectMode.Transient;
                    else if (prjmode == nmSharedConst.nmProjectModeUserAccess.ForceParametric)
                        m_ProjInfo.Mode = nmSharedConst.nmProjectMode.Parametric;
                }
                // An open PLM table dialog is synchronized before the detail control reads the
                // project, so it sees the same linked parameters.
                if (PlmTableDlg.ActiveDialog != null)
                    PlmTableDlg.ActiveDialog.SynchronizeLinkedParameters(m_ProjInfo);

                // Passed by ref, so the detail control may replace m_ProjInfo. The checks below
                // therefore read the field again instead of a local copy.
                nmDetailCtl1.ProjInfoUpdate(ref m_ProjInfo);
                if (m_ProjInfo != null)
                {
                    // The saved grid and graph are always written back. A view-change event fires
                    // only when the refresh had altered either of them.
                    bool bGraphOrGridChanged = (m_ProjInfo.oCurrentGrid != o_grid) || (m_ProjInfo.oCurrentGraph != o_graph);
                    m_ProjInfo.oCurrentGrid = o_grid;
                    m_ProjInfo.oCurrentGraph = o_graph;
                    if (bGraphOrGridChanged)
                        FireProjViewChanged();
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed: the call-guard flag gets back its entry value and
                // the finally block still restores dirty marking, notifications and redraw.
                _projInfoUpdate_called = precallflag;
            }
            finally
            {
                nmProjInfoCls.IgnoreDirty = bNeedToIgnoreDirty;
                nmProjInfoCls.FreezeNotifyEvents(false);
                m_RedrawDriver.SetRedraw(true);

                SharedLog.AddToLog("nmMainCtl.ProjInfoUpdate end");
            }
        }

        /// <summary>
        /// Read from the core object, not from m_ProjInfo. DoVerbProjProps copies this value into
        /// the project after the dialog closes.
        /// </summary>
        public nmProjectMode ProjectMode
        {
            get { return m_Core.ProjectMode; }
        }

        public string ProgramName { get { return nmMUISupportForm.csProgramName; } }
        private string ProgramCaptionTemplate { get { return nmMUISupport.frmMainProgramCaption; } }
        /// <summary>
        /// Formats the caption template with the program version. With a project open and
        /// appVersionNameOnly false, it becomes "file name - caption - project name[task]",
        /// followed by the read-only and snapshot markers when they apply.
        /// </summary>
        public string GetFormCaption(bool appVersionNameOnly)
        {
            string formCaption = string.Format(ProgramCaptionTemplate, ProgramManifest.VersionToString(false));
            if (!appVersionNameOnly && ProjExists)
            {
                string sTask = "[" + ((ProjInfo.Tasks.SelectedExists)
                    ? (nmMUISupport.frmMainActiveTask + ProjInfo.Tasks.SelectedTask.Name)
                    : (nmMUISupport.frmMainNotActiveTask)) + "]";

                // Path.GetFileName drops the directory, so a project file at any path shows only
                // its name, such as demo.prj.
                formCaption =
                    Path.GetFileName(ProjInfo.ProjFilePath) + " - " +
                    formCaption + " - " +
                    ProjInfo.Name + sTask;
                if (nmProjInfoCls.ReadOnlyProj || nmShared.SharedData.ReadOnlyApp)
                    formCaption += (" " + nmMUISupportForm.csProgramSourceReadOnly);

                if (m_ProjInfo.IsSnapshotProject)
                    formCaption += (" " + nmMUISupportForm.csProgramIsSnapshotMode);
            }
            return formCaption;
        }

        #region DoVerb handling
        /// <summary>
        /// Returns false only when no project exists. Cancelling the dialog still returns true, and
        /// the project is left unchanged.
        /// </summary>
        protected bool DoVerbProjProps()
        {
            if (!ProjExists)
                return false;

            using (dlgProjSettings dlg = new dlgProjSettings())
            {
                dlg.IsNew = false;
                dlg.LogIsLocked = this.LogIsLocked;
                dlg.Text = nmMUISupport.nmMainCtlPrjPropsDlgText;
                dlg.ProjName = m_ProjInfo.Name;
                dlg.ProjDescription = m_ProjInfo.Description;

                // Shows the program version stored in the project through the localized format
                // string.
                dlg.AdditionalInfo = string.Format(nmMUISupport.cs_nmMain_dlgProjNew_ProjectVersion, m_ProjInfo.ProgramVersion);

                dlg.ProjType = m_ProjInfo.Type;
                dlg.ProjMode = ProjInfo.Mode;
                dlg.RegInfo = RegInfo;

                // The dialog receives the type but cannot change it here. Its ProjType is still
                // copied back on OK.
                dlg.ProjTypeChangingEnabled = false;

                dlg.GUIRecivePort = m_ProjInfo.iGUIRecivePort;
                dlg.ProjInfo = m_ProjInfo;
                // On OK the edited fields are copied back and Mode is taken from the core.
                // Connections are merged before the project is marked dirty and its processes are
                // rebuilt, then the toolbar and listeners are updated.
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    m_ProjInfo.Name = dlg.ProjName;
                    m_ProjInfo.Description = dlg.ProjDescription;
                    m_ProjInfo.Type = dlg.ProjType;
                    m_ProjInfo.iGUIRecivePort = dlg.GUIRecivePort;
                    m_ProjInfo.Mode = ProjectMode;

                    m_ProjInfo.CheckAndMergeConnectionsIfNeed();

                    nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ProjectData;

                    m_ProjInfo.ReinitProcesses();
                    ResetToolBarButtonsEnable();
                    FireProjInfoChanged();
                }
            }
            return true;
        }
        /// <summary>
        /// Shows or hides the project-settings page. Showing a password-protected page is allowed
        /// only while m_bDoVerbProjOpen is set. In that case a correct password clears the stored
        /// password. Returns false when there is no project, the password check is cancelled or
        /// showing is not allowed.
        /// </summary>
        protected bool DoVerbProjSettingsShow(bool show)
        {
            if (!ProjExists)
                return false;

            if (show && ProjInfo.Password != null)
            {
                // Outside the open-project verb a protected page cannot be shown, and the method
                // returns before any button or protection state changes.
                if (m_bDoVerbProjOpen)
                {
                    using (dlgCheckProjPassword dlg = new dlgCheckProjPassword())
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                            return false;
                    ProjInfo.Password = null; // Убрать пароль
                }
                else
                    return false;
            }

            // When hiding and the protected page is not meant to stay visible: if the page is
            // selected, navigation moves to the default tab; otherwise only the control is hidden.
            if (!show && !ProjInfo.ProtectedProjSettingsVisible)
            {
                if (nmNvgPnlCtl1.GetSelectedID() == nmSharedConst.nmNvgState.Project)
                    nmNvgPnlCtl1.SetSelectedID(nmSharedConst.nmNvgState.Default); // Переключиться на другую закладку
                else
                {
                    nmProjSettingsCtl ctl = (nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.Project);
                    if (ctl != null)
                        ctl.Visible = show;
                }
            }

            // The navigation button is locked exactly when the page is hidden, and the control's
            // PasswordProtected flag follows the same value.
            nmNvgPnlCtl1.setButtonLocked(nmSharedConst.nmNvgState.Project, !show);
            SetProjSettingsPasswordProtected(!show);

            return true;
        }
        /// <summary>
        /// Sets a password (value true) or removes it (value false). Cancelling either dialog
        /// returns false with nothing changed. On success it hides or shows the settings page,
        /// marks the project dirty and notifies listeners.
        /// </summary>
        protected bool DoVerbProjSettingsPassword(bool value)
        {
            if (!ProjExists)
                return false;

            if (value)
            {
                // Показать диалог для установки пароля
                using (dlgChangeProjPassword dlg = new dlgChangeProjPassword())
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return false;
            }
            else
            {
                // The check dialog appears only when a password exists. Without one, removal goes
                // straight to clearing the field.
                if (ProjInfo.Password != null)
                {
                    // Показать диалог для сброса пароля
                    using (dlgCheckProjPassword dlg = new dlgCheckProjPassword())
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                            return false;
                }
                ProjInfo.Password = null; // Убрать пароль
            }

            // On removal the password is already null, so the show path does not prompt a second
            // time. Its return value is not used here.
            DoVerbProjSettingsShow(!value);

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ProjectData;

            FireProjInfoChanged();
            return true;
        }
        /// <summary>
        /// Does nothing when the detail control has no project-settings page.
        /// </summary>
        private void SetProjSettingsPasswordProtected(bool value)
        {
            nmProjSettingsCtl ctl = (nmProjSettingsCtl)nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.Project);
            if (ctl == null)
                return;

            ctl.PasswordProtected = value;
        }
        /// <summary>
        /// Both views-bar verbs raise FireProjViewChanged after toggling the panel, so listeners
        /// can record the new layout.
        /// </summary>
        protected bool DoVerbViewViewsBarShow()
        {
            nmNvgPnlCtl1.Show();
            FireProjViewChanged();

            return true;
        }
        protected bool DoVerbViewViewsBarHide()
        {
            nmNvgPnlCtl1.Hide();
            FireProjViewChanged();

            return true;
        }
        /// <summary>
        /// The detail control is asked to refresh only while a task calculation runs. The project
        /// is marked dirty and listeners are notified in every case.
        /// </summary>
        protected bool DoVerbViewRefresh()
        {
            if (TaskCalcIsRunning)
                nmDetailCtl1.OnRefreshNeed();

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ProjectData;
            FireProjInfoChanged();

            return false; // Всегда будет false, чтобы не переводить кнопку в отжатое положение
        }
        /// <summary>
        /// Changes the task's auto-refresh setting only during a calculation. Otherwise it returns
        /// true without changing anything.
        /// </summary>
        protected bool DoVerbViewAutoRefresh(bool bVal)
        {
            // Если выполняется расчет, изменить режим только для активной задачи
            if (TaskCalcIsRunning)
            {
                // With a calculation running but no selected task, the verb reports false and
                // changes nothing.
                if (m_ProjInfo == null || m_ProjInfo.Tasks == null || (m_ProjInfo.Tasks.Count <= 0) || (!m_ProjInfo.Tasks.SelectedExists))
                    return false;

                m_ProjInfo.Tasks.SelectedTask.GridSettings.bRefreshAuto = bVal;
                nmDetailCtl1.OnAfterAutoRefreshModeSwitch(bVal);

                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ProjectData;
                FireProjInfoChanged();
            }
            return true;
        }
        /// <summary>
        /// Runs the task-settings page's add command, then switches navigation to that page. The
        /// cast assumes ControlByIndex returns an nmTaskSettingCtl for TaskSettings.
        /// </summary>
        protected bool DoVerbTaskAdd()
        {
            ((nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.TaskSettings)).MenuTaskAdd();
            nmNvgPnlButtonPress(nmSharedConst.nmNvgState.TaskSettings);
            return true;
        }
        protected bool DoVerbTaskModify()
        {
            ((nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.TaskSettings)).MenuTaskModify();
            nmNvgPnlButtonPress(nmSharedConst.nmNvgState.TaskSettings);
            return true;
        }
        /// <summary>
        /// Unlike add and modify, this verb leaves the current navigation page unchanged.
        /// </summary>
        protected bool DoVerbTaskProperties()
        {
            ((nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.TaskSettings)).MenuTaskProp();
            return true;
        }
        /// <summary>
        /// Returns true when no project exists, and false only when the dialog is cancelled.
        /// </summary>
        protected bool DoVerbTaskSelect()
        {
            if (!ProjExists)
                return true;
            using (dlgTaskSelect dlg = new dlgTaskSelect(m_ProjInfo.Tasks))
            {
                dlg.TaskSelected = (m_ProjInfo.Tasks).Selected;
                var dlgResult = dlg.ShowDialog(this);
                // OK and Yes both accept the choice. Yes also opens the task-settings page.
                if (dlgResult == DialogResult.OK || dlgResult == DialogResult.Yes)
                {
                    // OnSelectedTaskChanged runs only when the selection actually changed, after
                    // the new value has been assigned.
                    if ((m_ProjInfo.Tasks).Selected != dlg.TaskSelected)
                    {
                        (m_ProjInfo.Tasks).Selected = dlg.TaskSelected; // Вызовит OnSelectedChanged
                        OnSelectedTaskChanged();
                    }
                    if (DialogResult.Yes == dlgResult)
                        nmNvgPnlButtonPress(nmSharedConst.nmNvgState.TaskSettings);
                }
                else
                    return false;

                // The graph, grid and project dirty flags are set even when the same task was
                // confirmed.
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GraphView | nmProjInfoCls.DirtyFlags.GridView | nmProjInfoCls.DirtyFlags.ProjectData;

                // The Status page and its control are enabled only when the selected task has at
                // least one calc-protocol entry.
                bool bInModifyMode = (m_ProjInfo != null) && m_ProjInfo.Tasks.SelectedExists && (m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.Status, bInModifyMode);
                Control ctl = nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.Status);
                if (ctl != null)
                    ctl.Enabled = bInModifyMode;
            }
            return true;
        }
        /// <summary>
        /// Assumes a project with a selected task. Synthetics are recalculated before the detail
        /// control reloads the project, so it displays the new task's values. Redraw is restored
        /// even if a step throws.
        /// </summary>
        private void OnSelectedTaskChanged()
        {
            nmDetailCtl1.SetRedraw(false);
            try
            {
                m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);

                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GraphView | nmProjInfoCls.DirtyFlags.GridView | nmProjInfoCls.DirtyFlags.ProjectData;
                nmDetailCtl1.ProjInfoUpdate(ref m_ProjInfo);
                // If the Status page is showing, it is activated again so it reflects the new
                // task.
                if (nmDetailCtl1.CurrentNvgStatus == nmSharedConst.nmNvgState.Status)
                    nmDetailCtl1.ActivateControl(nmSharedConst.nmNvgState.Status);
                // The status display is refreshed without starting its timer.
                SetStatusValByTask(m_ProjInfo.Tasks.SelectedTask, false);
                FireProjInfoChanged();
                FireProjViewChanged();
            }
            finally
            {
                nmDetailCtl1.SetRedraw(true);
            }
        }
        #endregion

        #region Others
        /// <summary>
        /// Three cases: no project, Automatic, or any other type, which is shown as manual.
        /// _sbrOffset is appended to each.
        /// </summary>
        protected void ProjTypeCaptionUpdate()
        {
            string projType;
            if (m_ProjInfo == null)
                projType = nmMUISupport.nmMainCtlNoProject;
            else if (m_ProjInfo.Type == nmProjDataExchangeType.Automatic)
                projType = nmMUISupport.nmMainCtlProjAuto;
            else
                projType = nmMUISupport.nmMainCtlProjManual;

            sbrPnlProjInfo.Text = projType + _sbrOffset;
        }
        /// <summary>
        /// Forwards to the overload with true.
        /// </summary>
        protected void SwitchEnabledOnTaskStatusChanging()
        {
            SwitchEnabledOnTaskStatusChanging(true);
        }
        /// <summary>
        /// Sets the status total to the task's ExecLimit. The current value is the last finished
        /// iteration plus the number of Pareto indexes collected for it, up to ParetoPointNumber.
        /// </summary>
        protected void SetStatusValByTask(nmTaskInfo nmti, bool bStartTimer)
        {
            StatusCtl.SetTotalVal(nmti.ExecLimit, bStartTimer);

            nmParetoPoint pt = new nmParetoPoint();
            pt.IterationIndex = nmti.iEndedIter;
            pt.PointIndexes = nmti.ParetoDynamicList.CollectParetoDynamicShortList(
                pt.IterationIndex,
                nmti.ParetoPointNumber);
            // A null index list counts as 0. If four indexes come back, the call below becomes
            // SetCurVal(iEndedIter, 4).
            int num = (pt != null) && (pt.PointIndexes != null) ? pt.PointIndexes.Length : 0;

            StatusCtl.SetCurVal(nmti.iEndedIter, num);
        }
        #endregion
    }
}
