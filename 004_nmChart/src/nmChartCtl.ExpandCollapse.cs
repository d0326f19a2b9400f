/*
 * Expands and collapses the file and parameter controls of a chart and keeps the connecting
 * polylines in step with them. Model-level calls (ExpandInFiles, CollapseOutFiles and the like)
 * suspend pnlMain layout, shift neighbouring models, show or hide the file controls, refresh the
 * row height in heights, and then rebuild lines through ProcessExpandedLinesOfModel or
 * ProcessCollapsedLinesOfModel. File-level calls (ExpandFile, CollapsFile) add or dispose
 * parameter controls and place them beside the file, with special placement when m_nmpieiIndex is
 * a transfer parameter. Lines are built as six-point PolyLines and staged in _tempLines before
 * being appended to m_Lines.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using nmShared;
using nmProjInfo;
using nmWinControls;

namespace nmChart
{
    public partial class nmChartCtl : UserControl
	{
        #region private

        /// <summary>
        /// Returns the first element control in pnlMain whose index passes IndexEquals and whose
        /// Type also matches, because IndexEquals alone is not relied on to compare the type;
        /// returns null when no control matches.
        /// </summary>
        protected nmChartElemCtl ElemByIndex(nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
        {
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctl = (nmChartElemCtl)c;
                    if (ctl.ElemIndex.IndexEquals(nmpieiIndex) && ctl.ElemIndex.Type == nmpieiIndex.Type)
                        return ctl;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search over pnlMain for the first element control with the given ElemID; null if
        /// none has it.
        /// </summary>
        protected nmChartElemCtl ElemByID(int ID)
        {
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    if (((nmChartElemCtl)c).ElemID == ID)
                        return (nmChartElemCtl)c;
                }
            }

            return null;
        }

        /// <summary>
        /// In and Transfer parameters are looked for among every model's InFiles, Out parameters
        /// among OutFiles; the first file holding a parameter with the same ID wins, and any other
        /// type or no match yields null.
        /// </summary>
        private nmDataFileInfo FindFileByParameter(nmFileParamInfo FileParamInfo)
        {
            if (FileParamInfo.Type == nmProjInfo.nmFileParamType.In || FileParamInfo.Type == nmProjInfo.nmFileParamType.Transfer)
            {
                foreach (nmModelInfo mi in m_ProjInfo.Models)
                {
                    foreach (nmDataFileInfo dfi in mi.InFiles)
                        foreach (nmFileParamInfo fpi in dfi.Params)
                            if (fpi.ID == FileParamInfo.ID)
                                return dfi;
                }
            }
            else if (nmProjInfo.nmFileParamType.Out == FileParamInfo.Type)
            {
                foreach (nmModelInfo mi in m_ProjInfo.Models)
                {
                    foreach (nmDataFileInfo dfi in mi.OutFiles)
                        foreach (nmFileParamInfo fpi in dfi.Params)
                            if (fpi.ID == FileParamInfo.ID)
                                return dfi;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new list, so callers may change m_Lines while walking the result without
        /// breaking this enumeration.
        /// </summary>
        private ArrayList FindLineByToControl(nmChartElemCtl toControl)
        {
            ArrayList lines = new ArrayList();
            foreach (PolyLine line in m_Lines)
            {
                if (line.ToControl == toControl)
                    lines.Add(line);
            }

            return lines;
        }

        private ArrayList FindLineByFromControl(nmChartElemCtl fromControl)
        {
            ArrayList lines = new ArrayList();
            foreach (PolyLine line in m_Lines)
            {
                if (line.FromControl == fromControl)
                    lines.Add(line);
            }

            return lines;
        }

        /// <summary>
        /// The argument is used as a position inside each ModelColumns array, and callers pass
        /// ctlModel.Level. The result is the tallest of each model's own Height and, when expanded,
        /// its InFilesRectangle or OutFilesRectangle height; for example Height 40 with an expanded
        /// in-files rectangle of 120 gives 120. A negative index gives 0.
        /// </summary>
        private int RecalculateRowHeight(int colIndex)
        {
            int maxHeight = 0;
            if (colIndex < 0)
                return maxHeight;
            for (int nColumn = 0; nColumn < ModelColumns.Count; nColumn++)
            {
                nmChartElemCtl[] ctlModels = (nmChartElemCtl[])ModelColumns[nColumn];
                // Arrays shorter than the index have no model at that position and are skipped.
                if (colIndex < ctlModels.Length)
                {
                    if (ctlModels[colIndex].LeftExpanded)
                    {
                        if (ctlModels[colIndex].InFilesRectangle.Height > maxHeight)
                        {
                            maxHeight = ctlModels[colIndex].InFilesRectangle.Height;
                        }
                    }
                    if (ctlModels[colIndex].RightExpanded)
                    {
                        if (ctlModels[colIndex].OutFilesRectangle.Height > maxHeight)
                        {
                            maxHeight = ctlModels[colIndex].OutFilesRectangle.Height;
                        }
                    }
                    if (ctlModels[colIndex].Height > maxHeight)
                    {
                        maxHeight = ctlModels[colIndex].Height;
                    }
                }
            }

            return maxHeight;
        }

        /// <summary>
        /// The row height is refreshed before the files are hidden and the models moved back, while
        /// ExpandOutFiles refreshes it only after the files are shown.
        /// </summary>
        protected void CollapseOutFiles(nmChartElemCtl ctlModel)
        {
            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);

            // Suspending layout batches the hide and the horizontal and vertical moves into one
            // layout pass.
            pnlMain.SuspendLayout();
            HideFiles(ctlModel, false);
            HorMoveModelsRelative(ctlModel, false, false);
            VertMoveModelsRelative(ctlModel, false, false);
            pnlMain.ResumeLayout();

            // Lines are reworked after the moves so their points are computed from the final
            // control positions.
            ProcessCollapsedLinesOfModel(ctlModel, false);
        }

        /// <summary>
        /// Neighbouring models are moved first to make room, and only then are the files shown.
        /// </summary>
        protected void ExpandOutFiles(nmChartElemCtl ctlModel)
        {
            pnlMain.SuspendLayout();
            HorMoveModelsRelative(ctlModel, true, false);
            VertMoveModelsRelative(ctlModel, true, false);
            ShowFiles(ctlModel, false);
            pnlMain.ResumeLayout();

            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);

            ProcessExpandedLinesOfModel(ctlModel, false);
        }

        /// <summary>
        /// Same sequence as CollapseOutFiles, with true selecting the input-file side.
        /// </summary>
        protected void CollapseInFiles(nmChartElemCtl ctlModel)
        {
            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);

            pnlMain.SuspendLayout();
            HideFiles(ctlModel, true);
            HorMoveModelsRelative(ctlModel, false, true);
            VertMoveModelsRelative(ctlModel, false, true);
            pnlMain.ResumeLayout();

            ProcessCollapsedLinesOfModel(ctlModel, true);
        }

        /// <summary>
        /// Same sequence as ExpandOutFiles, with true selecting the input-file side.
        /// </summary>
        protected void ExpandInFiles(nmChartElemCtl ctlModel)
        {
            pnlMain.SuspendLayout();
            HorMoveModelsRelative(ctlModel, true, true);
            VertMoveModelsRelative(ctlModel, true, true);
            ShowFiles(ctlModel, true);
            pnlMain.ResumeLayout();

            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);

            ProcessExpandedLinesOfModel(ctlModel, true);
        }

        /// <summary>
        /// Recomputes the points of every line in m_Lines, then applies RuleTransferLines once to
        /// the whole set.
        /// </summary>
        private void RepositionLines()
        {
            foreach (PolyLine l in m_Lines)
            {
                RecalcLinePoints(l);
            }
            RuleTransferLines();
        }
        #region used methods
        /// <summary>
        /// Re-anchors lines that start at a model whose files were just expanded so they start at
        /// the matching file control instead. isLeft true handles In2In lines (input side), false
        /// handles Out2In lines (output side).
        /// </summary>
        protected void ProcessExpandedLinesOfModel(nmChartElemCtl model, bool isLeft)
        {
            // Cleared first so only lines staged during this pass are appended to m_Lines at the
            // end; staging is needed because m_Lines is enumerated below and changing an ArrayList
            // inside foreach throws.
            _tempLines.Clear();
            ArrayList linesToDelete = new ArrayList();

            if (isLeft)
            {
                foreach (PolyLine l in m_Lines)
                {
                    if (l.FromControl == model && l.Type == PolyLineType.In2In)
                    {
                        // Lines drawn with the transfer width are re-anchored through the target
                        // file's transfer-file reference rather than through its parameters.
                        if (l.Width == PolyLine.FileTransferLineWidth)
                        {
                            RepositionTransferLineToFile(l);
                        }
                        else
                        {
                            // Walks the target file's parameters for the first Transfer parameter
                            // whose referenced parameter lives in an input file, and moves the
                            // line's start to that file's control; break stops at the first such
                            // file.
                            foreach (nmFileParamInfo fpi in ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(l.ToControl.ElemIndex)).Params)
                            {
                                if (fpi.Type == nmFileParamType.Transfer)
                                {
                                    nmFileParamInfo fileParamInfo = (nmFileParamInfo)m_ProjInfo.ElemFromID(fpi.RefID);
                                    nmDataFileInfo dataFileInfo = FindFileByParameter(fileParamInfo);
                                    nmFileType ft;
                                    m_ProjInfo.DataFileInfoToModelInfo(dataFileInfo, out ft);
                                    if (ft == nmFileType.In)
                                    {
                                        nmChartElemCtl inFile = ElemByID((int)dataFileInfo.ID);
                                        RepositionLineToFile(l, inFile);
                                        break;
                                    }
                                }
                            }
                            // pass through 
                            if (l.FromControl.ColumnIndex > l.ToControl.ColumnIndex)
                            {
                                foreach (nmFileParamInfo fpi in ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(l.ToControl.ElemIndex)).Params)
                                {
                                    if (fpi.Type == nmFileParamType.Transfer)
                                    {
                                        nmFileParamInfo fileParamInfo = (nmFileParamInfo)m_ProjInfo.ElemFromID(fpi.RefID);
                                        nmDataFileInfo dataFileInfo = FindFileByParameter(fileParamInfo);
                                        nmFileType ft;
                                        nmModelInfo MI = m_ProjInfo.DataFileInfoToModelInfo(dataFileInfo, out ft);
                                        // Unlike the first search, the owning model must be this
                                        // model, so the line starts at one of its own input files.
                                        if (ft == nmFileType.In && MI.ID == model.ElemID)
                                        {
                                            nmChartElemCtl outFileCtl = ElemByID((int)dataFileInfo.ID);
                                            l.FromControl = outFileCtl;
                                            RecalcLinePoints(l);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (PolyLine l in m_Lines)
                {
                    if (l.FromControl == model && l.Type == PolyLineType.Out2In)
                    {
                        if (l.Width == PolyLine.FileTransferLineWidth)
                        {
                                RepositionTransferLineToFile(l);
                        }
                        else
                        {
                            // No break in this loop, so every Transfer parameter whose source is
                            // an output file of the current start control's model re-anchors the
                            // line in turn.
                            foreach (nmFileParamInfo fpi in ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(l.ToControl.ElemIndex)).Params)
                            {
                                if (fpi.Type == nmFileParamType.Transfer)
                                {
                                    nmFileParamInfo fileParamInfo = (nmFileParamInfo)m_ProjInfo.ElemFromID(fpi.RefID);
                                    nmDataFileInfo dataFileInfo = FindFileByParameter(fileParamInfo);
                                    nmFileType ft;
                                    nmModelInfo mi = m_ProjInfo.DataFileInfoToModelInfo(dataFileInfo, out ft);
                                    if (ft == nmFileType.Out && (int)mi.ID == l.FromControl.ElemID)
                                    {
                                        nmChartElemCtl outFileCtl = ElemByID((int)dataFileInfo.ID);
                                        RepositionLineToFile(l, outFileCtl);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            m_Lines.AddRange(_tempLines);
            _tempLines.Clear();

            // Removal here mirrors ProcessCollapsedLinesOfModel: the node goes from m_Nodes, the
            // line from m_Lines, and the space reserved by SetSpaceBetweenControls(line, true) is
            // released before Cleanup.
            foreach (PolyLine line in linesToDelete)
            {
                if (line.Node != null)
                    m_Nodes.Remove(line.Node);

                m_Lines.Remove(line);
                SetSpaceBetweenControls(line, false);
                line.Cleanup();
            }
            linesToDelete.Clear();
        }

        /// <summary>
        /// Undoes the file-level lines after a model's files are hidden. Lines that continue to
        /// another file are moved back to start at the model, while lines that end at a model or,
        /// on the input side, end at an input file are deleted.
        /// </summary>
        protected void ProcessCollapsedLinesOfModel(nmChartElemCtl model, bool isLeft)
        {
            _tempLines.Clear();
            ArrayList linesToDelete = new ArrayList();

            // The model info supplies the file list; each file's control is then looked up by ID
            // in pnlMain.
            nmModelInfo m = (nmModelInfo)m_ProjInfo.ElemFromIndex(model.ElemIndex);
            if (isLeft)
            {
                for (int i = 0; i < m.InFiles.Count; i++)
                {
                    nmChartElemCtl inFileCtl = ElemByID((int)m.InFiles[i].ID);
                    // On the input side every line arriving at an input file is dropped, since
                    // that file is about to disappear from view.
                    foreach (PolyLine line1 in FindLineByToControl(inFileCtl))
                    {
                        linesToDelete.Add(line1);
                    }
                    foreach (PolyLine line1 in FindLineByFromControl(inFileCtl))
                    {
                        // A line leaving the file toward a non-model element is kept and
                        // re-anchored at the model; a line toward a model is deleted.
                        if (line1.ToControl.ElemIndex.Type != nmProjInfoElemType.Model)
                            MoveLineBeginToModel(line1, model);
                        else
                            linesToDelete.Add(line1);
                    }
                }
            }
            else
            {
                // On the output side only lines leaving the output files are examined.
                for (int i = 0; i < m.OutFiles.Count; i++)
                {
                    nmChartElemCtl outFileCtl = ElemByID((int)m.OutFiles[i].ID);
                    foreach (PolyLine line1 in FindLineByFromControl(outFileCtl))
                    {
                        if (line1.ToControl.ElemIndex.Type != nmProjInfoElemType.Model)
                            MoveLineBeginToModel(line1, model);
                        else
                            linesToDelete.Add(line1);
                    }
                }
            }
            foreach (PolyLine line in linesToDelete)
            {
                if (line.Node != null)
                    m_Nodes.Remove(line.Node);

                m_Lines.Remove(line);
                SetSpaceBetweenControls(line, false);
                // The toolbar toggle matching the removed line is released: a transfer-width line
                // clears btnTransfer, any other clears btnParams.
                if (line.Width == PolyLine.FileTransferLineWidth)
                    btnTransfer.Pushed = false;
                else
                    btnParams.Pushed = false;
                
                line.Cleanup();
            }
            // Any lines staged in _tempLines by the calls above are appended only after the
            // deletions are done.
            m_Lines.AddRange(_tempLines);
            _tempLines.Clear();
            linesToDelete.Clear();
        }

        /// <summary>
        /// Builds one six-point line per control in files, from ctlModel to each file: start, a
        /// short horizontal step, a vertical drop, a horizontal run, a vertical drop to the
        /// target's centre height, and the end. Lines are staged in _tempLines, not added to
        /// m_Lines.
        /// </summary>
        protected void CollectLinesBetweenModelAndFiles(nmChartElemCtl ctlModel, ArrayList files, PolyLineType type)
        {
            Point start = new Point(0, 0);
            Point deltaHorPoint = new Point(0, 0);
            Point linePoint1 = new Point(0, 0);
            Point linePoint2 = new Point(0, 0);
            Point linePoint3 = new Point(0, 0);
            Point end = new Point(0, 0);

            // deltaStep comes from the instance field, while the horizontal and vertical offsets
            // come from the shared RectangleOffset constant.
            int deltaStep = this.nDeltaStep;
            int deltaVert = nmChartCtl.RectangleOffset;
            const int deltaHor = nmChartCtl.RectangleOffset;
            const int arrowOffset = 6;

            PolyLine line;

            Size scrollOffset = new System.Drawing.Size(pnlMain.AutoScrollPosition);

            foreach (nmChartElemCtl fileCtl in files)
            {
                // leftCtl and rightCtl are only for geometry: the line is always drawn from the
                // lower column to the higher one, while FromControl and ToControl keep the logical
                // direction from ctlModel to fileCtl.
                nmChartElemCtl leftCtl = ctlModel, rightCtl = fileCtl;
                int levelIndex = leftCtl.Level;
                if(leftCtl.ColumnIndex > rightCtl.ColumnIndex)
                {
                    nmChartElemCtl temp = rightCtl;
                    rightCtl = leftCtl;
                    leftCtl = temp;
                }
                line = new PolyLine(arrowOffset);
                line.Type = type;
                line.FromControl = ctlModel;
                line.ToControl = fileCtl;

                // A line equal to one already staged reserves no extra space between controls;
                // Contains relies on PolyLine's Equals.
                if (!_tempLines.Contains(line))
                    SetSpaceBetweenControls(line, true);

                // In2In lines leave the left edge and step left by half of deltaStep; other types
                // leave the right edge and step right. For example Left 100 and deltaStep 20 give
                // start.X 100 and a step point at 90.
                if (type == PolyLineType.In2In)
                {
                    start.X = leftCtl.Left;
                    deltaHorPoint.X = start.X - deltaStep / 2;
                }
                else
                {
                    start.X = leftCtl.Left + leftCtl.Width;
                    deltaHorPoint.X = start.X + deltaStep / 2;
                }

                start.Y = leftCtl.Top + leftCtl.Height / 2;
                deltaHorPoint.Y = start.Y;

                end.X = rightCtl.Left;
                end.Y = rightCtl.Top + rightCtl.Height / 2;
                linePoint3.Y = end.Y;

                linePoint1.X = deltaHorPoint.X;
                // When both ends are top-level the run goes above the row (row centre minus half
                // its height minus deltaVert), otherwise below it. Adding AutoScrollPosition.Y
                // here is cancelled by subtracting scrollOffset later, so centers and heights stay
                // in scrolled-content coordinates: centre 200, height 60, scroll -50 gives 170 -
                // deltaVert.
                if ((leftCtl.TopLevel) && (rightCtl.TopLevel))
                {
                    linePoint1.Y = ((int)centers[levelIndex] - (int)heights[levelIndex] / 2 - deltaVert) + pnlMain.AutoScrollPosition.Y;
                }
                else
                    linePoint1.Y = (deltaVert + (int)centers[leftCtl.Level] + (int)heights[leftCtl.Level] / 2) + pnlMain.AutoScrollPosition.Y;

                linePoint2.Y = linePoint1.Y;
                // The second vertical segment sits just before the target's column edge, leaving
                // deltaHor plus arrowOffset for the arrowhead.
                linePoint2.X = linePoint3.X = GetColumnEdge(rightCtl) - deltaHor - arrowOffset;

                bool bIntersects = false;
                // A 2-pixel strip along the straight horizontal path from the step point toward
                // the target column; the line may run straight only if no displayed element
                // overlaps it.
                Rectangle rcLine = Rectangle.FromLTRB(deltaHorPoint.X, deltaHorPoint.Y, linePoint2.X, deltaHorPoint.Y + 2);

                foreach (Control ctl in pnlMain.Controls)
                {
                    if (ctl is nmChartElemCtl)
                    {
                        nmChartElemCtl ctl1 = (nmChartElemCtl)ctl;
                        if (ctl1.Display && rcLine.IntersectsWith(ctl1.Bounds))
                        {
                            bIntersects = true;
                            break;
                        }
                    }
                }

                // A clear path between different columns flattens the detour so the run stays at
                // the start height; controls in the same column always keep the detour.
                if (!bIntersects && ctlModel.ColumnIndex != fileCtl.ColumnIndex)
                {
                    linePoint2.Y = linePoint1.Y = deltaHorPoint.Y;
                }

                // AutoScrollPosition is negative when scrolled, so subtracting it turns client
                // positions into scrolled-content positions.
                start -= scrollOffset;
                deltaHorPoint -= scrollOffset;
                linePoint1 -= scrollOffset;
                linePoint2 -= scrollOffset;
                linePoint3 -= scrollOffset;
                end -= scrollOffset;

                line.AddPoint(start);
                line.AddPoint(deltaHorPoint);
                line.AddPoint(linePoint1);
                line.AddPoint(linePoint2);
                line.AddPoint(linePoint3);
                line.AddPoint(end);
                
                // A new line that duplicates a staged one is discarded with Cleanup instead of
                // staged twice.
                if (!_tempLines.Contains(line))
                    _tempLines.Add(line);
                else line.Cleanup();
            }
        }

        /// <summary>
        /// Same six-point construction as CollectLinesBetweenModelAndFiles, starting from a file
        /// control instead of a model. The start side depends on whether the left-hand control is
        /// an output file. The horizontal step is deltaHor rather than half of deltaStep, and the
        /// last vertical segment sits at rightCtl.Left - deltaHor rather than at the column edge.
        /// </summary>
        protected void CollectLineBetweenFileAndFiles(nmChartElemCtl ctlFile, ArrayList files, PolyLineType type)
        {
            Point start = new Point(0, 0);
            Point deltaHorPoint = new Point(0, 0);
            Point linePoint1 = new Point(0, 0);
            Point linePoint2 = new Point(0, 0);
            Point linePoint3 = new Point(0, 0);
            Point end = new Point(0, 0);

            int deltaStep = this.nDeltaStep;
            int deltaVert = nmChartCtl.RectangleOffset;
            int deltaHor = nmChartCtl.RectangleOffset;

            PolyLine line;

            Size scrollOffset = new System.Drawing.Size(pnlMain.AutoScrollPosition);

            foreach (nmChartElemCtl fileCtl in files)
            {
                nmChartElemCtl leftCtl = ctlFile, rightCtl = fileCtl;
                int levelIndex = leftCtl.Level;
                if (leftCtl.ColumnIndex > rightCtl.ColumnIndex)
                {
                    nmChartElemCtl temp = rightCtl;
                    rightCtl = leftCtl;
                    leftCtl = temp;
                }
                // The literal 6 is the arrow offset, matching arrowOffset in
                // CollectLinesBetweenModelAndFiles.
                line = new PolyLine(6);
                line.Type = type;
                line.FromControl = ctlFile;
                line.ToControl = fileCtl;

                if (!_tempLines.Contains(line)) 
                    SetSpaceBetweenControls(line, true);

                // An output-file control on the left is left from its right edge; any other type
                // is left from its left edge.
                if (leftCtl.ElemIndex.Type == nmProjInfoElemType.ModelFileOut)
                {
                    start.X = leftCtl.Left + leftCtl.Width;
                    deltaHorPoint.X = start.X + deltaHor;
                }
                else
                {
                    start.X = leftCtl.Left;
                    deltaHorPoint.X = start.X - deltaHor;
                }

                start.Y = leftCtl.Top + leftCtl.Height / 2;
                deltaHorPoint.Y = start.Y;

                end.X = rightCtl.Left;
                end.Y = rightCtl.Top + rightCtl.Height / 2;
                linePoint3.Y = end.Y;

                linePoint1.X = deltaHorPoint.X;
                // deltaHorPoint.Y is added and subtracted again, so y is simply deltaVert below
                // the bottom of the left control's row: centre plus half the row height plus
                // deltaVert.
                int y = deltaHorPoint.Y + deltaVert + (int)centers[leftCtl.Level] - (int)deltaHorPoint.Y + (int)heights[leftCtl.Level] / 2;
                linePoint1.Y = y + pnlMain.AutoScrollPosition.Y;

                // Top-level pairs override the below-row path with the above-row path, as in
                // CollectLinesBetweenModelAndFiles.
                if ((leftCtl.TopLevel) && (rightCtl.TopLevel))
                {
                    linePoint1.Y = ((int)centers[levelIndex] - (int)heights[levelIndex] / 2 - deltaVert) + pnlMain.AutoScrollPosition.Y;
                }
                
                linePoint2.Y = linePoint1.Y;
                linePoint2.X = linePoint3.X = rightCtl.Left - deltaHor;

                bool bIntersects = false;
                Rectangle rcLine = Rectangle.FromLTRB(deltaHorPoint.X, deltaHorPoint.Y, linePoint2.X, deltaHorPoint.Y + 2);

                foreach (Control ctl in pnlMain.Controls)
                {
                    if (ctl is nmChartElemCtl)
                    {
                        nmChartElemCtl ctl1 = (nmChartElemCtl)ctl;
                        if (ctl1.Display && rcLine.IntersectsWith(ctl1.Bounds))
                        {
                            bIntersects = true;
                            break;
                        }
                    }
                }

                if (!bIntersects && ctlFile.ColumnIndex != fileCtl.ColumnIndex)
                {
                    linePoint2.Y = linePoint1.Y = deltaHorPoint.Y;
                }

                start -= scrollOffset;
                deltaHorPoint -= scrollOffset;
                linePoint1 -= scrollOffset;
                linePoint2 -= scrollOffset;
                linePoint3 -= scrollOffset;
                end -= scrollOffset;

                line.AddPoint(start);
                line.AddPoint(deltaHorPoint);
                line.AddPoint(linePoint1);
                line.AddPoint(linePoint2);
                line.AddPoint(linePoint3);
                line.AddPoint(end);

                if (!_tempLines.Contains(line))
                    _tempLines.Add(line);
                else line.Cleanup();
            }
        }

        /// <summary>
        /// The target file's nmdfiTransferFile names the file the transfer comes from; that file's
        /// control becomes the line's start before the points are recomputed.
        /// </summary>
        internal void RepositionTransferLineToFile(PolyLine line)
        {
            nmDataFileInfo targetFileInfo = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(line.ToControl.ElemIndex);
            nmChartElemCtl ctlSrcFile = ElemByID((int)targetFileInfo.nmdfiTransferFile.ID);
            line.FromControl = ctlSrcFile;
            RecalcLinePoints(line);
        }

        /// <summary>
        /// Sets points 0 to 5 in place, matching the six-point shape the Collect methods build:
        /// model right-middle, a step right by deltaHor, a drop to below the start control's row, a
        /// run to just before the target, a drop to the target's centre height, and the target's
        /// left edge. Only Left, Right and Top values are offset by AutoScrollPosition; the
        /// row-based Y in point 2 comes from centers and heights directly.
        /// </summary>
        internal void RepositionTransferLineToModel(nmChartElemCtl model, PolyLine line)
        {
            int deltaVert = nmChartCtl.RectangleOffset;
            int deltaHor = nmChartCtl.RectangleOffset;

            Point p = new Point(0, 0);
            p.X = model.Right - pnlMain.AutoScrollPosition.X;
            p.Y = model.Top + model.Height / 2 - pnlMain.AutoScrollPosition.Y;

            line[0] = p;

            p = new Point(0, 0);
            p.X = line[0].X + deltaHor;
            p.Y = line[0].Y;
            line[1] = p;

            p = new Point(0, 0);
            p.X = line[1].X;
            p.Y = (int)centers[line.FromControl.Level] + (int)heights[line.FromControl.Level] / 2 + deltaVert;
            line[2] = p;

            p = new Point(0, 0);
            p.Y = line[2].Y;
            p.X = line.ToControl.Left - deltaHor - pnlMain.AutoScrollPosition.X;
            line[3] = p;

            p = new Point(0);
            p.X = line.ToControl.Left - deltaHor - pnlMain.AutoScrollPosition.X;
            p.Y = line.ToControl.Top + line.ToControl.Height / 2 - pnlMain.AutoScrollPosition.Y;
            line[4] = p;

            p = new Point(0);
            p.Y = line[4].Y;
            p.X = line.ToControl.Left - pnlMain.AutoScrollPosition.X;
            line[5] = p;
        }

        /// <summary>
        /// Changes only the start control and recomputes the points; the line stays in m_Lines.
        /// </summary>
        internal void RepositionLineToFile(PolyLine line, nmChartElemCtl file)
        {
            line.FromControl = file;
            RecalcLinePoints(line);
        }

        /// <summary>
        /// Re-anchors a line at the model, then removes any further entries in m_Lines that Equals
        /// reports as equal to it, keeping the first match. For example matches at indices 2, 5 and
        /// 7 queue 5 and 7 for removal.
        /// </summary>
        internal void MoveLineBeginToModel(PolyLine line, nmChartElemCtl model)
        {
            line.FromControl = model;
            // The constructor argument is only the initial capacity of the list of indices to
            // delete.
            ArrayList linesToDelete = new ArrayList(nmChartCtl.RectangleOffset);
            bool bFirstTime = false;
            for (int i = 0; i < m_Lines.Count; i++)
            {
                if (line.Equals((PolyLine)m_Lines[i]))
                {
                    if (bFirstTime)
                        linesToDelete.Add(i);

                    if (!bFirstTime)
                    {
                        bFirstTime = true;
                    }
                }
            }
            // With no duplicates the surviving line just has its points recomputed.
            if (linesToDelete.Count == 0)
            {
                RecalcLinePoints(line);
                return;
            }

            // Removing from the highest index down keeps the lower queued indices valid; 7 is
            // removed before 5.
            for (int j = linesToDelete.Count - 1; j >= 0; j--)
            {
                int i = (int)linesToDelete[j];
                PolyLine lineToDelete = (PolyLine)m_Lines[i];
                m_Lines.RemoveAt(i);
                if (lineToDelete.Node != null)
                    m_Nodes.Remove(lineToDelete.Node);

                lineToDelete.Cleanup();
            }
        }

        /// <summary>
        /// Removes the parameter controls of a file and, unless bNoMove is set, tidies the layout.
        /// ExpandFile calls it with bNoMove true to clear old parameter controls without moving
        /// anything.
        /// </summary>
        protected void CollapsFile(nmChartElemCtl ctlFile, bool bNoMove)
        {
            if (ctlFile == null)
                return;

            bool bTransferSrc = false;
            nmProjInfoElemIndex nmpieiFile = ctlFile.ElemIndex;
            // bTransferSrc holds when m_nmpieiIndex is a Transfer input parameter whose source is
            // not in its own file (see IsTransferParamOneFile); the arrows and the selected
            // parameter are then kept.
            if (nmProjInfo.nmProjInfoElemType.ModelFileInParam == m_nmpieiIndex.Type)
            {
                bTransferSrc = nmFileParamType.Transfer == ((nmFileParamInfo)m_ProjInfo.ElemFromIndex(m_nmpieiIndex)).Type &&
                    !IsTransferParamOneFile(m_nmpieiIndex);
            }

            pnlMain.SuspendLayout();
            if (nmChartElemArrows.None != ctlFile.Arrows && !bTransferSrc && m_nmpieiIndex.Type != nmProjInfoElemType.ModelFileOut)
            {
                ArrowsVisibleSet(ctlFile, nmChartElemArrows.None);
            }

            nmCollection nmcElemCtls = new nmCollection();
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctl = (nmChartElemCtl)c;
                    // Collects the controls that IndexEquals matches to the file at depth 2,
                    // excluding the input and output file controls themselves.
                    if (ctl.ElemIndex.IndexEquals(nmpieiFile, 2) && ctl.ElemIndex.Type != nmProjInfoElemType.ModelFileIn && ctl.ElemIndex.Type != nmProjInfoElemType.ModelFileOut)
                    {
                        if (!bTransferSrc || !ctl.ElemIndex.IndexEquals(m_nmpieiIndex)) //не удаляем параметр назначения
                            nmcElemCtls.Add(ctl);
                    }
                }
            }
            if (!bNoMove)
            {
                if (bTransferSrc)
                {
                    // When the collapsed file is not the one holding the selected transfer
                    // parameter, that parameter's group is shifted left by the widest element plus
                    // _iOffsetLarge.
                    if (!nmpieiFile.IndexEquals(m_nmpieiIndex, 2))
                    {
                        int maxWidth = 0;
                        foreach (Control c in pnlMain.Controls)
                        {
                            if (c is nmChartElemCtl)
                            {
                                nmChartElemCtl ctl = (nmChartElemCtl)c;
                                if (ctl.Width > maxWidth)
                                    maxWidth = ctl.Width;
                            }
                        }

                        foreach (Control c in pnlMain.Controls)
                        {
                            if (c is nmChartElemCtl)
                            {
                                nmChartElemCtl ctl = (nmChartElemCtl)c;
                                if (ctl.ElemIndex.IndexEquals(m_nmpieiIndex, 2))
                                    ctl.Left = ctl.Left - maxWidth - _iOffsetLarge;
                            }
                        }
                    }
                }
            }

            // Removal and Dispose happen after the scan, so pnlMain.Controls is not changed while
            // it is enumerated.
            foreach (nmChartElemCtl ctl in nmcElemCtls)
            {
                pnlMain.Controls.Remove(ctl);
                ctl.Dispose();
            }
            
            if (!bNoMove)
            {
                // Scrolling to the origin first makes Left and Top equal to content positions
                // before the normalising shift.
                pnlMain.AutoScrollPosition = new Point(0, 0);

                int minWidth = Int32.MaxValue;
                int minHeight = Int32.MaxValue;
                foreach (Control ctl in pnlMain.Controls)
                {
                    if (ctl is nmChartElemCtl)
                    {
                        nmChartElemCtl nectlTmp = (nmChartElemCtl)ctl;
                        if (nectlTmp.Left < minWidth)
                            minWidth = nectlTmp.Left;
                        if (nectlTmp.Top < minHeight)
                            minHeight = nectlTmp.Top;
                    }
                }
                // If the leftmost element sits more than 2 * _iOffsetLarge from the edge,
                // everything shifts so it lands at exactly that margin; with _iOffsetLarge 10 and
                // a minimum Left of 75 every control moves left by 55. The vertical pass below
                // does the same for Top.
                if (minWidth > 2 * _iOffsetLarge)
                {
                    foreach (Control ctl in pnlMain.Controls)
                    {
                        if (ctl is nmChartElemCtl)
                        {
                            nmChartElemCtl nectlTmp = (nmChartElemCtl)ctl;
                            nectlTmp.Left -= minWidth - 2 * _iOffsetLarge;
                        }
                    }
                }
                if (minHeight > 2 * _iOffsetLarge)
                {
                    foreach (Control ctl in pnlMain.Controls)
                    {
                        if (ctl is nmChartElemCtl)
                        {
                            nmChartElemCtl nectlTmp = (nmChartElemCtl)ctl;
                            nectlTmp.Top -= minHeight - 2 * _iOffsetLarge;
                        }
                    }
                }
            }
            pnlMain.ResumeLayout(true);
        }

        /// <summary>
        /// True only for a Transfer input parameter whose referenced source parameter IndexEquals
        /// the target at depth 2, that is, source and target share one file under that comparison;
        /// any other element type or parameter type gives false.
        /// </summary>
        protected bool IsTransferParamOneFile(nmProjInfoElemIndex nmpieiTransferTarget)
        {
            if (nmProjInfoElemType.ModelFileInParam != nmpieiTransferTarget.Type)
                return false;

            nmFileParamInfo nmfpi = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(nmpieiTransferTarget);
            if (nmFileParamType.Transfer != nmfpi.Type)
                return false;

            return nmpieiTransferTarget.IndexEquals(m_ProjInfo.IdToIndex(nmfpi.RefID), 2);
        }

        /// <summary>
        /// Shows a file's parameters as new controls stacked beside it. Output files normally get
        /// them on the right and input files on the left, with extra moves when the selected
        /// transfer parameter or its source is involved. Files without parameters are left
        /// unchanged.
        /// </summary>
        protected void ExpandFile(nmChartElemCtl ctlFile)
        {
            if (ctlFile == null)
                return;

            nmProjInfoElemIndex nmpieiFile = ctlFile.ElemIndex;
            nmDataFileInfo dfiFile = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(nmpieiFile);
            if (dfiFile.Params.Count <= 0)
                return;

            // The owning model's control is found from a copy of the file index with Type set to
            // Model and Indexes[1] set to -1; it may be null, and is moved along with the file
            // below.
            nmProjInfoElemIndex nmpieiStartOut = ctlFile.ElemIndex.CreateCopy();
            nmpieiStartOut.Type = nmProjInfoElemType.Model;
            nmpieiStartOut.Indexes[1] = -1;
            nmChartElemCtl nectlStartOut = ElemByIndex(nmpieiStartOut);

            // Existing parameter controls are removed first without any layout change, so
            // expanding twice does not add duplicates.
            CollapsFile(ctlFile, true);
            nmFileParamInfo nmfpiTransferTarget = null;
            if (nmProjInfoElemType.ModelFileInParam == m_nmpieiIndex.Type)
            {
                nmfpiTransferTarget = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(m_nmpieiIndex);
            }

            bool bTransferSrc = nmfpiTransferTarget != null && nmFileParamType.Transfer == nmfpiTransferTarget.Type;
            bool bTransferTargetInside = false, bTransferTargetOutside = false;
            nmProjInfoElemIndex nmpieiTransferSrc = nmfpiTransferTarget == null ? new nmProjInfoElemIndex() :
                m_ProjInfo.IdToIndex(nmfpiTransferTarget.RefID);

            bTransferSrc = bTransferSrc && !IsTransferParamOneFile(m_nmpieiIndex);

            if (bTransferSrc)
            {
                // Outside means the expanded file is the one holding the selected transfer
                // parameter; inside means it holds the transfer source.
                if (nmpieiFile.IndexEquals(m_nmpieiIndex, 2))
                {
                    bTransferTargetOutside = true;
                }
                else
                    bTransferTargetInside = nmpieiFile.IndexEquals(nmpieiTransferSrc, 2);
            }

            pnlMain.SuspendLayout();
            // && binds tighter than ||, so this reads (output file and not outside) or inside.
            bool bMoveRight = nmProjInfoElemType.ModelFileOut == nmpieiFile.Type && !bTransferTargetOutside || bTransferTargetInside;

            nmChartElemCtl[] ctlNewElems = new nmChartElemCtl[dfiFile.Params.Count];
            for (int i = 0; i < ctlNewElems.Length; i++)
            {
                nmFileParamInfo fpiTmp = dfiFile.Params[i];
                // The selected transfer parameter was kept by CollapsFile, so its existing control
                // is reused at its own position instead of adding a second one.
                if (bTransferSrc && bTransferTargetOutside && i == m_nmpieiIndex.Indexes[2])
                {
                    nmChartElemCtl tmpCtl = ElemByIndex(m_nmpieiIndex);
                    if (tmpCtl != null)
                    {
                        ctlNewElems[i] = tmpCtl;
                        continue;
                    }
                }
                // Output parameters get right-hand arrows; all others get none.
                ctlNewElems[i] = AddElem(dfiFile.Params[i].ID, false, fpiTmp.Type == nmFileParamType.Out ? nmChartElemArrows.Right : nmChartElemArrows.None, false);
            }
            if (!bTransferTargetInside && m_nmpieiIndex.Type != nmProjInfoElemType.ModelFileOut)
            {
                ArrowsVisibleSet(ctlFile, nmChartElemArrows.Left);
            }

            if (bTransferTargetInside)
                ArrowsVisibleSet(ctlNewElems, nmChartElemArrows.Left);

            // Stacks the controls top to bottom with 2-pixel gaps; three controls 20 high get Tops
            // 0, 22 and 44 and maxHeight 66.
            int maxHeight = 0;
            for (int i = 0; i < ctlNewElems.Length; i++)
            {
                ctlNewElems[i].Top = maxHeight;
                maxHeight = ctlNewElems[i].Top + ctlNewElems[i].Height + 2;
            }
            nmChartElemCtl nectlMaxWidth = ctlNewElems[0];
            for (int i = 0; i < ctlNewElems.Length; i++)
            {
                if (ctlNewElems[i].Width > nectlMaxWidth.Width)
                    nectlMaxWidth = ctlNewElems[i];
            }

            // Right-aligns the stack to the widest control when it goes on the file's left side.
            if (!bMoveRight)
            {
                foreach (nmChartElemCtl ctl in ctlNewElems)
                    ctl.Left = nectlMaxWidth.Width - ctl.Width;
            }
            // ttt centres the stack on the file's middle: Top 100, Height 20 and maxHeight 66 give
            // 77. If that would put it under the toolbar, the file and model move down and the
            // stack starts just below the toolbar plus _iOffsetLarge.
            int ttt = ctlFile.Top + (ctlFile.Height / 2) - maxHeight / 2;
            if (ttt < tbrToolBar.Height)
            {
                ctlFile.Top = (maxHeight - ctlFile.Height) / 2 + _iOffsetLarge + tbrToolBar.Height;
                if (nectlStartOut != null)
                    nectlStartOut.Top = (maxHeight - nectlStartOut.Height) / 2 + _iOffsetLarge + tbrToolBar.Height;

                ttt = _iOffsetLarge + tbrToolBar.Height;
            }
            for (int i = 0; i < ctlNewElems.Length; i++)
            {
                ctlNewElems[i].Top += ttt;
            }
            if (bMoveRight)
            {
                // On the right side every parameter control starts _iOffsetLarge past the file's
                // right edge.
                int x = ctlFile.Right + _iOffsetLarge;
                for (int i = 0; i < ctlNewElems.Length; i++)
                {
                    ctlNewElems[i].Left = x;
                }
            }
            else
            {
                int x = ctlFile.Left - _iOffsetLarge;
                // If the left-hand stack would cross the panel's left edge, the file and model
                // move right by the widest width plus _iOffsetLarge first, and the stack is
                // right-aligned against that new position.
                if ((x - nectlMaxWidth.Width) < 0)
                {
                    ctlFile.Left += nectlMaxWidth.Width + _iOffsetLarge;
                    if (nectlStartOut != null)
                        nectlStartOut.Left += nectlMaxWidth.Width + _iOffsetLarge;
                    x = nectlMaxWidth.Width + _iOffsetLarge;
                }

                for (int i = 0; i < ctlNewElems.Length; i++)
                {
                    ctlNewElems[i].Left = x - ctlNewElems[i].Width;
                }
            }
            // When the expanded file holds the selected transfer parameter, its whole group is
            // moved to the right of the source file's group: parameters right-aligned at rightmost
            // + widest width, and the file one _iOffsetLarge beyond them.
            if (bTransferTargetOutside)
            {
                int rightmost = 0;
                foreach (nmChartElemCtl ctl in pnlMain.Controls)
                {
                    if (ctl.ElemIndex.IndexEquals(nmpieiTransferSrc, 2))
                    {
                        if (rightmost < ctl.Right)
                            rightmost = ctl.Right;
                    }
                }
                if (rightmost > 0)
                {
                    rightmost += _iOffsetLarge;
                    foreach (nmChartElemCtl ctl in pnlMain.Controls)
                    {
                        if (ctl.ElemIndex.IndexEquals(ctlFile.ElemIndex, 2))
                        {
                            ctl.Left = ctl == ctlFile ? rightmost + nectlMaxWidth.Width + _iOffsetLarge : rightmost + nectlMaxWidth.Width - ctl.Width;
                        }
                    }
                }
            }
            // When the expanded file holds the transfer source, its parameters were placed on its
            // right, so every control outside its group shifts right by the widest width plus
            // _iOffsetLarge to make room.
            if (bTransferTargetInside)
            {
                foreach (nmChartElemCtl ctl in pnlMain.Controls)
                {
                    if (!ctl.ElemIndex.IndexEquals(ctlFile.ElemIndex, 2))
                    {
                        ctl.Left += nectlMaxWidth.Width + _iOffsetLarge;
                    }
                }
            }
            ShowPanelElems(true);
            pnlMain.ResumeLayout(true);
        }
        #endregion used methods
        #endregion
    }
}
