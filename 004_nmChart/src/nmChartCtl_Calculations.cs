/*
 * Computes where the chart's connector lines and file elements sit when models, files and file
 * parameters expand or collapse on the scrolling panel pnlMain. Expand and collapse calls move the
 * chart elements, refresh the per-row height table heights, and then reroute, merge or remove the
 * PolyLine objects held in m_Lines, with _tempLines as a staging list. The Collect methods build
 * six-point routes from control bounds and the centers/heights tables, stored in panel coordinates
 * that do not depend on scrolling. CollapsFile and ExpandFile add, remove and shift parameter
 * controls around a file, and both read the current element index m_nmpieiIndex to decide how
 * transfer parameters are handled.
 */
using System;
using System.Collections;
using System.Drawing;

using nmProjInfo;

namespace nmChart
{
    #region Line Calculations
    public partial class nmChartCtl
    {
        #region NSupport Methods
        /// <summary>
        /// Finds the data file whose parameter list holds a parameter with the same ID as
        /// FileParamInfo, searching models in project order and returning the first match.
        /// </summary>
        private nmDataFileInfo FindFileByParameter(nmFileParamInfo FileParamInfo)
        {
            switch (FileParamInfo.Type)
            {
                // Prefix and Saved parameters are looked up only among the models' input files.
                case nmFileParamType.Prefix:
                case nmFileParamType.Saved:
                    foreach (nmModelInfo model in m_ProjInfo.Models)
                        foreach (nmDataFileInfo file in model.InFiles)
                            foreach (nmFileParamInfo param in file.Params)
                                if (param.ID == FileParamInfo.ID)
                                    return file;
                    break;
                // ReferenceToInput parameters are looked up only among the models' output files.
                case nmFileParamType.ReferenceToInput:
                    foreach (nmModelInfo model in m_ProjInfo.Models)
                        foreach (nmDataFileInfo file in model.OutFiles)
                            foreach (nmFileParamInfo param in file.Params)
                                if (param.ID == FileParamInfo.ID)
                                    return file;
                    break;
                default:
                    break;
            }

            // Reached when no file matches or when the parameter type is none of the three handled
            // above; callers must cope with null.
            return null;
        }
        /// <summary>
        /// Returns a new list of every line in m_Lines whose end control is toControl, compared by
        /// reference; the list is empty when none match. Because it is a separate list, callers can
        /// change m_Lines while they walk it.
        /// </summary>
        private ArrayList FindLineByToControl(nmChartElemCtl toControl)
        {
            ArrayList arlReturn = new ArrayList();
            foreach (PolyLine line in m_Lines)
            {
                if (line.ToControl == toControl)
                    arlReturn.Add(line);
            }
            return arlReturn;
        }
        /// <summary>
        /// Same as FindLineByToControl, but matches on the line's start control.
        /// </summary>
        private ArrayList FindLineByFromControl(nmChartElemCtl fromControl)
        {
            ArrayList arlReturn = new ArrayList();
            foreach (PolyLine line in m_Lines)
            {
                if (line.FromControl == fromControl)
                    arlReturn.Add(line);
            }
            return arlReturn;
        }
        #endregion

        #region Public Members
        //****************************************************************************************
        //--- Recalculate Row Height
        //****************************************************************************************
        int RecalculateRowHeight(int colIndex)
        {
            // Height of one row: the largest value among the element heights at position colIndex
            // in every column, including the in-files rectangle when that element is expanded to
            // the left and the out-files rectangle when it is expanded to the right. Example:
            // element height 40 and an expanded in-files rectangle of 120 give 120.
            int retVal = 0;

            // A negative index has no row, so the height is 0.
            if (colIndex < 0)
                return retVal;

            // Columns shorter than colIndex have no element in this row and are skipped.
            foreach (nmChartElemCtl[] column in ModelColumns)
                if (colIndex < column.Length)
                {
                    if (column[colIndex].LeftExpanded)
                        if (column[colIndex].InFilesRectangle.Height > retVal)
                            retVal = column[colIndex].InFilesRectangle.Height;
                    if (column[colIndex].RightExpanded)
                        if (column[colIndex].OutFilesRectangle.Height > retVal)
                            retVal = column[colIndex].OutFilesRectangle.Height;

                    if (column[colIndex].Height > retVal)
                        retVal = column[colIndex].Height;
                }

            // Stays 0 when no column reaches colIndex.
            return retVal;
        }
        //****************************************************************************************
        //--- Collapse Out Files
        //****************************************************************************************
        protected void CollapseOutFiles(nmChartElemCtl ctlModel)
        {
            // Collapsing the right side: the row height is stored first, the files are hidden and
            // the neighbouring models are moved back with layout suspended, and the lines are
            // rerouted only after layout resumes, from the final control positions.
            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);
            pnlMain.SuspendLayout();

            this.HideFiles(ctlModel, false);

            // The last argument false selects the output (right) side in both move calls; the
            // collapse passes false as the direction flag.
            this.HorMoveModelsRelative(ctlModel, false, false);
            this.VertMoveModelsRelative(ctlModel, false, false);
            pnlMain.ResumeLayout();
            ProcessCollapsedLinesOfModel(ctlModel, false);
        }
        /// <summary>
        /// Reverse order of CollapseOutFiles: models are moved apart and the files shown first,
        /// then the row height is recalculated from the expanded rectangles before the lines are
        /// rerouted.
        /// </summary>
        protected void ExpandOutFiles(nmChartElemCtl ctlModel)
        {
            pnlMain.SuspendLayout();

            this.HorMoveModelsRelative(ctlModel, true, false);
            this.VertMoveModelsRelative(ctlModel, true, false);
            this.ShowFiles(ctlModel, false);
            pnlMain.ResumeLayout();
            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);
            ProcessExpandedLinesOfModel(ctlModel, false);
        }
        //****************************************************************************************
        //--- Collapse Left Files
        //****************************************************************************************
        protected void CollapseInFiles(nmChartElemCtl ctlModel)
        {
            // Same steps as CollapseOutFiles, with true selecting the input (left) side.
            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);
            pnlMain.SuspendLayout();

            this.HideFiles(ctlModel, true);

            this.HorMoveModelsRelative(ctlModel, false, true);
            this.VertMoveModelsRelative(ctlModel, false, true);
            pnlMain.ResumeLayout();
            ProcessCollapsedLinesOfModel(ctlModel, true);
        }
        /// <summary>
        /// Same steps as ExpandOutFiles, for the input (left) side.
        /// </summary>
        protected void ExpandInFiles(nmChartElemCtl ctlModel)
        {
            pnlMain.SuspendLayout();

            this.HorMoveModelsRelative(ctlModel, true, true);
            this.VertMoveModelsRelative(ctlModel, true, true);
            this.ShowFiles(ctlModel, true);
            pnlMain.ResumeLayout();
            heights[ctlModel.Level] = RecalculateRowHeight(ctlModel.Level);
            ProcessExpandedLinesOfModel(ctlModel, true);
        }
        /// <summary>
        /// Recomputes the points of every line from the current control positions, then applies
        /// RuleTransferLines to the whole set.
        /// </summary>
        private void RepositionLines()
        {
            foreach (PolyLine line in m_Lines)
                RecalcLinePoints(line);

            RuleTransferLines();
        }

        /// <summary>
        /// After a model side expands, lines that start at the model are moved so they start at the
        /// matching file control. isLeft handles FileInputLine lines, otherwise Out2In lines are
        /// handled.
        /// </summary>
        protected void ProcessExpandedLinesOfModel(nmChartElemCtl model, bool isLeft)
        {
            // _tempLines starts empty so that only lines staged during this pass are merged into
            // m_Lines at the end.
            _tempLines.Clear();
            ArrayList arlForRemoving = new System.Collections.ArrayList();
            if (isLeft)
            {
                foreach (PolyLine line in m_Lines)
                {
                    // Only input lines that start at the expanded model are considered.
                    if (line.FromControl == model && PolyLineType.FileInputLine == line.Type)
                    {
                        // If the line is transfer line - reposition it to its transfer file
                        if (PolyLine.FileTransferLineWidth == line.Width)
                            this.RepositionTransferLineToFile(line);
                        else
                        {
                            // otherwise - search for input file of Model, for parameter of file when we pointing
                            foreach (nmFileParamInfo fileParamInfo in ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(line.ToControl.ElemIndex)).Params)
                            {
                                // Each Saved parameter of the end file refers by RefID to another
                                // parameter; FindFileByParameter gives the file that owns it, and
                                // the first such file that is an input file becomes the line's
                                // start.
                                if (nmFileParamType.Saved == fileParamInfo.Type)
                                {
                                    nmFileParamInfo p = (nmFileParamInfo)m_ProjInfo.ElemFromID(fileParamInfo.RefID);
                                    nmDataFileInfo file = FindFileByParameter(p);
                                    nmFileType modelType;
                                    m_ProjInfo.DataFileInfoToModelInfo(file, out modelType);
                                    if (nmFileType.InputFile == modelType)
                                    {
                                        nmChartElemCtl neFrom = ElemByID((int)file.ID);
                                        this.RepositionLineToFile(line, neFrom);
                                        break;
                                    }
                                }
                            }

                            // if source is to the right of destination - move the line start to the model's input file
                            if (line.FromControl.ColumnIndex > line.ToControl.ColumnIndex)
                            {
                                // The start control may already be a file at this point, so this
                                // column test uses the start chosen above; when it lies to the
                                // right of the end, the start is moved to an input file that
                                // belongs to this model, checked by model ID.
                                foreach (nmFileParamInfo fileParamInfo in ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(line.ToControl.ElemIndex)).Params)
                                {
                                    if (nmFileParamType.Saved == fileParamInfo.Type)
                                    {
                                        nmFileParamInfo p = (nmFileParamInfo)m_ProjInfo.ElemFromID(fileParamInfo.RefID);
                                        nmDataFileInfo file = FindFileByParameter(p);
                                        nmFileType modelType;
                                        nmModelInfo modelInfo = m_ProjInfo.DataFileInfoToModelInfo(file, out modelType);
                                        // if parameter belongs to this model
                                        if (nmFileType.InputFile == modelType &&
                                            modelInfo.ID == model.ElemID)
                                        {
                                            nmChartElemCtl neFrom = ElemByID((int)file.ID);
                                            line.FromControl = neFrom;
                                            this.RecalcLinePoints(line);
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
                foreach (PolyLine line in m_Lines)
                {
                    // Only Out2In lines that start at the expanded model are considered.
                    if (line.FromControl == model && PolyLineType.Out2In == line.Type)
                    {
                        // If the line is transfer line - reposition it to its transfer file
                        if (PolyLine.FileTransferLineWidth == line.Width)
                            this.RepositionTransferLineToFile(line);
                        else
                        {
                            // search out file for parameter of file when ew pointing
                            foreach (nmFileParamInfo fileParamInfo in ((nmDataFileInfo)m_ProjInfo.ElemFromIndex(line.ToControl.ElemIndex)).Params)
                            {
                                // There is no break here, so every matching Saved parameter
                                // repositions the line, each tested against the start control
                                // current at that moment.
                                if (nmFileParamType.Saved == fileParamInfo.Type)
                                {
                                    nmFileParamInfo p = (nmFileParamInfo)m_ProjInfo.ElemFromID(fileParamInfo.RefID);
                                    nmDataFileInfo file = FindFileByParameter(p);
                                    nmFileType modelType;
                                    nmModelInfo modelInfo = m_ProjInfo.DataFileInfoToModelInfo(file, out modelType);
                                    // The referenced file must be an output file of the model that
                                    // the line starts from.
                                    if (nmFileType.OutputFile == modelType &&
                                        (int)modelInfo.ID == line.FromControl.ElemID)
                                    {
                                        nmChartElemCtl neFrom = ElemByID((int)file.ID);
                                        this.RepositionLineToFile(line, neFrom);
                                    }
                                }
                            }
                        }
                    }
                }
            // Operations in the projects loading - I'm using _tempLines as an intermediate container
            // Here first we should move from this container to the lines container other lines
            // and then clear it

            // Actual removing from array lines must be delayed since we
            // go in foreach loop on containing this arryas 
            // We cannot remove items of the collection in the loop body, because of exception...
            m_Lines.AddRange(_tempLines);
            // Lines staged in _tempLines during the pass are moved into m_Lines, and the staging
            // list is emptied so later callers start clean.
            _tempLines.Clear();

            foreach (PolyLine line1 in arlForRemoving)
            {
                if (line1.Node != null)
                    m_Nodes.Remove(line1.Node);
                m_Lines.Remove(line1);
                this.SetSpaceBetweenControls(line1, false);
                line1.Cleanup();
            }
            arlForRemoving.Clear();
        }
        //****************************************************************************************
        //--- Process Collapsed Lines Of Model
        //****************************************************************************************
        protected void ProcessCollapsedLinesOfModel(nmChartElemCtl model, bool isLeft)
        {
            // After a model side collapses, lines that touch its now hidden file controls are
            // either restarted at the model or removed.
            _tempLines.Clear();
            ArrayList arlForRemoving = new System.Collections.ArrayList();
            // The model's project data gives the file lists; each file's control is found by the
            // file ID.
            nmModelInfo modelInfo = (nmModelInfo)m_ProjInfo.ElemFromIndex(model.ElemIndex);
            if (isLeft)
            {
                for (int i = 0; i < modelInfo.InFiles.Count; i++)
                {
                    nmChartElemCtl cntrlCollapsedObj = this.ElemByID((int)modelInfo.InFiles[i].ID);
                    // Lines ending at a hidden input file have no visible target, so they are
                    // queued for removal. Removal waits until the loops end because m_Lines cannot
                    // change while it is enumerated.
                    foreach (PolyLine line in FindLineByToControl(cntrlCollapsedObj))
                        arlForRemoving.Add(line);
                    // FindLineByFromControl returns a copy, so MoveLineBeginToModel may delete
                    // duplicates from m_Lines during this loop.
                    foreach (PolyLine line in FindLineByFromControl(cntrlCollapsedObj))
                    {
                        // в случае налчия сторонней проги на выходе - ничего не делаем
                        if (line.ToControl.ElemIndex.Type != nmProjInfoElemType.Model)
                        {
                            // иначе - меняем точку начала линии на модель
                            MoveLineBeginToModel(line, model);
                        }
                        else
                            arlForRemoving.Add(line);
                    }

                }
            }
            else
                // объект - модель
                for (int i = 0; i < modelInfo.OutFiles.Count; i++)
                {
                    // For the output side only lines that start at a hidden output file are
                    // handled; lines ending at these files are left as they are.
                    nmChartElemCtl cntrlCollapsedObj = ElemByID((int)modelInfo.OutFiles[i].ID);
                    foreach (PolyLine line in FindLineByFromControl(cntrlCollapsedObj))
                    {
                        // в случае наличия сторонней проги на выходе - ничего не делаем
                        if (line.ToControl.ElemIndex.Type != nmProjInfoElemType.Model)
                        {
                            // иначе - меняем точку начала линии на модель
                            MoveLineBeginToModel(line, model);
                        }
                        else
                            arlForRemoving.Add(line);
                    }
                }

            // Each removed line gives up its node, its entry in m_Lines and the space reserved
            // between its controls before Cleanup.
            foreach (PolyLine line1 in arlForRemoving)
            {
                if (line1.Node != null)
                    m_Nodes.Remove(line1.Node);
                m_Lines.Remove(line1);
                this.SetSpaceBetweenControls(line1, false);
                // The toolbar button matching the removed line's kind is released: the transfer
                // button for transfer-width lines, the parameters button otherwise.
                if (line1.Width == PolyLine.FileTransferLineWidth)
                    this.btnTransfer.Pushed = false;
                else
                    this.btnParams.Pushed = false;
                line1.Cleanup();
            }
            // Staged lines are merged only after the removals, so a staged line is not removed by
            // this pass.
            m_Lines.AddRange(_tempLines);
            _tempLines.Clear();
            arlForRemoving.Clear();
        }

        //****************************************************************************************
        //--- Lines Are Helper
        //****************************************************************************************
        protected void CollectLinesBetweenModelAndFiles(nmChartElemCtl ctlModel, ArrayList files, PolyLineType type)
        {
            // Builds one six-point line from ctlModel to each file control in files and stages it
            // in _tempLines: out from the side of the left element, along a routing level above or
            // below the row, and into the left edge of the right element.
            Point startPoint = new Point(0, 0);
            Point p0t = new Point(0, 0);
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            Point p3 = new Point(0, 0);
            Point endPoint = new Point(0, 0);

            // Half of nDeltaStep is the length of the first horizontal stub out of the start
            // element.
            int editedDeltaStep = this.nDeltaStep;

            int topOffset = RectangleOffset; //10;
            int leftOffset = RectangleOffset; //10;
            // Minimum gap kept between the vertical segment and the column edge.
            int lineOffset = 6 + 0; // 6 - is minimal value of the distance between 2 lines

            PolyLine line;

            // без sParent.PanelScrollPoint - на малых экранах линии будут чертиться неправильно
            Size panelScrollOffset = new Size(pnlMain.AutoScrollPosition);

            // Holds the panel scroll offset. WinForms reports AutoScrollPosition as negative
            // values, so with the panel scrolled down 100 pixels a control drawn at Top 50 is at
            // 50 - (-100) = 150 on the unscrolled panel.
            foreach (nmChartElemCtl ctlFile in files)
            {
                nmChartElemCtl from = ctlModel;
                nmChartElemCtl to = ctlFile;
                int nFileLevel = from.Level;

                // from/to are swapped so the route always runs from the left column to the right
                // one, while the line itself keeps the model as start and the file as end.
                if (from.ColumnIndex > to.ColumnIndex)
                {
                    nmChartElemCtl e = to;
                    to = from;
                    from = e;
                }
                // Six points: start, stub end, the two ends of the routing level, the vertical
                // drop point and the target.
                line = new PolyLine(6);
                line.Type = type;
                line.FromControl = ctlModel;
                line.ToControl = ctlFile;

                // An equal line that is already staged has its space reserved already, so the
                // space is reserved only for the first copy.
                if (!_tempLines.Contains(line))
                    this.SetSpaceBetweenControls(line, true);

                // Input lines leave the left edge and go left, other lines leave the right edge
                // and go right. Example: Left 100, Width 80, nDeltaStep 20 gives an input stub
                // from 100 to 90 and any other stub from 180 to 190.
                if (PolyLineType.FileInputLine == type)
                {
                    startPoint.X = from.Left;
                    endPoint.X = startPoint.X - editedDeltaStep / 2; // since polyline is 1 pixel only
                }
                else
                {
                    startPoint.X = from.Left + from.Width;
                    endPoint.X = startPoint.X + editedDeltaStep / 2;
                }
                // The stub runs level at the vertical centre of the start element.
                startPoint.Y = from.Top + from.Height / 2;
                endPoint.Y = startPoint.Y;

                // The end point is the left edge of the right element at its vertical centre.
                p0t.X = to.Left;
                p0t.Y = to.Top + to.Height / 2;

                p3.Y = p0t.Y;
                p1.X = endPoint.X;

                // centers and heights are unscrolled, so the scroll offset is added to put them in
                // control coordinates. When both elements are top level the route runs topOffset
                // above the row, otherwise topOffset below the start element's row.
                if (from.TopLevel && to.TopLevel)
                    p1.Y = ((int)centers[nFileLevel] - (int)heights[nFileLevel] / 2 - topOffset) + panelScrollOffset.Y;
                else
                    p1.Y = (topOffset + (int)centers[from.Level] + (int)heights[from.Level] / 2) + panelScrollOffset.Y;

                p2.Y = p1.Y;

                // The vertical segment sits just left of the target's column edge, RectangleOffset
                // plus 6 pixels away.
                p2.X = p3.X = GetColumnEdge(to) - leftOffset - lineOffset;

                // Collect intersecting nmChart Controls
                bool isIntersected = false;
                // A strip two pixels high along the stub's height, from the stub end to the
                // vertical segment, is tested against every visible chart element.
                Rectangle rec1 = Rectangle.FromLTRB(endPoint.X, endPoint.Y, p2.X, endPoint.Y + 2);
                foreach (System.Windows.Forms.Control c in pnlMain.Controls)
                {
                    if (c is nmChartElemCtl)
                    {
                        nmChartElemCtl c1 = (nmChartElemCtl)c;
                        if (c1.Display && rec1.IntersectsWith(c1.Bounds))
                            isIntersected = true;
                    }
                }

                // With nothing in the way and the elements in different columns, the detour is
                // flattened so the line runs straight across at the start's centre height.
                if (false == isIntersected && ctlModel.ColumnIndex != ctlFile.ColumnIndex)
                {
                    p1.Y = p2.Y = endPoint.Y;
                }

                // Subtracting the scroll offset stores every point in unscrolled panel
                // coordinates, the same space as centers and heights.
                startPoint -= panelScrollOffset;
                endPoint -= panelScrollOffset;
                p1 -= panelScrollOffset;
                p2 -= panelScrollOffset;
                p3 -= panelScrollOffset;
                p0t -= panelScrollOffset;

                line.AddPoint(startPoint);
                line.AddPoint(endPoint);
                line.AddPoint(p1);
                line.AddPoint(p2);
                line.AddPoint(p3);
                line.AddPoint(p0t);
                // An equal line already staged is kept, and the new copy is released.
                if (!_tempLines.Contains(line))
                    _tempLines.Add(line);
                else
                    line.Cleanup();
            }
        }
        /// <summary>
        /// Same routing as CollectLinesBetweenModelAndFiles, for lines from a file control to other
        /// elements; the stub length is RectangleOffset and the vertical segment is placed from the
        /// target's left edge instead of its column edge.
        /// </summary>
        protected void CollectLineBetweenFileAndFiles(nmChartElemCtl ctlFile, ArrayList files, PolyLineType type)
        {
            Point startPoint = new Point(0, 0);
            Point p0t = new Point(0, 0);
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            Point p3 = new Point(0, 0);
            Point endPoint = new Point(0, 0);

            int topOffset = RectangleOffset; //10;
            int leftOffset = RectangleOffset; //10;

            PolyLine line;

            // без sParent.PanelScrollPoint - на малых экранах линии будут чертиться неправильно
            Size panelScrollOffset = new Size(pnlMain.AutoScrollPosition);

            foreach (nmChartElemCtl ctlTarget in files)
            {
                nmChartElemCtl from = ctlFile;
                nmChartElemCtl to = ctlTarget;
                int nFileLevel = from.Level;

                if (from.ColumnIndex > to.ColumnIndex)
                {
                    nmChartElemCtl e = to;
                    to = from;
                    from = e;
                }
                line = new PolyLine(6);
                line.Type = type;
                line.FromControl = ctlFile;
                line.ToControl = ctlTarget;
                if (!_tempLines.Contains(line))
                    this.SetSpaceBetweenControls(line, true);
                // An output file's line leaves its right edge; any other element's line leaves its
                // left edge.
                if (from.ElemIndex.Type == nmProjInfoElemType.OutFile)
                {
                    startPoint.X = from.Left + from.Width;
                    endPoint.X = startPoint.X + leftOffset;

                }
                else
                {
                    startPoint.X = from.Left;
                    endPoint.X = startPoint.X - leftOffset;
                }
                startPoint.Y = from.Top + from.Height / 2;
                endPoint.Y = startPoint.Y;

                p0t.X = to.Left;
                p0t.Y = to.Top + to.Height / 2;

                p3.Y = p0t.Y;

                p1.X = endPoint.X;
                // The endPoint.Y terms cancel, so this is topOffset below the start element's row
                // in control coordinates; the next test replaces it with a level above the row
                // when both elements are top level.
                p1.Y = endPoint.Y + topOffset + (int)centers[from.Level] - endPoint.Y + (int)heights[from.Level] / 2 + panelScrollOffset.Y;
                if (from.TopLevel && to.TopLevel)
                    p1.Y = ((int)centers[nFileLevel] - (int)heights[nFileLevel] / 2 - topOffset) + panelScrollOffset.Y;
                p2.Y = p1.Y;

                // The vertical segment runs RectangleOffset to the left of the target.
                p2.X = p3.X = to.Left - leftOffset;

                // Collect intersecting nmChart Controls
                bool isIntersected = false;
                // Same flattening test as in the model version: a clear straight path between
                // different columns removes the detour.
                Rectangle rec1 = Rectangle.FromLTRB(endPoint.X, endPoint.Y, p2.X, endPoint.Y + 2);
                foreach (System.Windows.Forms.Control c in pnlMain.Controls)
                {
                    if (c is nmChartElemCtl)
                    {
                        nmChartElemCtl c1 = (nmChartElemCtl)c;
                        if (c1.Display && rec1.IntersectsWith(c1.Bounds))
                            isIntersected = true;
                    }
                }

                if (false == isIntersected && ctlFile.ColumnIndex != ctlTarget.ColumnIndex)
                {
                    p1.Y = p2.Y = endPoint.Y;
                }

                startPoint -= panelScrollOffset;
                endPoint -= panelScrollOffset;
                p1 -= panelScrollOffset;
                p2 -= panelScrollOffset;
                p3 -= panelScrollOffset;
                p0t -= panelScrollOffset;

                line.AddPoint(startPoint);
                line.AddPoint(endPoint);
                line.AddPoint(p1);
                line.AddPoint(p2);
                line.AddPoint(p3);
                line.AddPoint(p0t);
                if (!_tempLines.Contains(line))
                    _tempLines.Add(line);
                else
                    line.Cleanup();
            }
        }

        #endregion
        #region RepositionLinesHelper
        /// <summary>
        /// Restarts a transfer line at the transfer file of its end file, found through the end
        /// file's nmdfiTransferFile, and recomputes its points.
        /// </summary>
        internal void RepositionTransferLineToFile(PolyLine line)
        {
            nmDataFileInfo fileInfo = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(line.ToControl.ElemIndex);
            nmChartElemCtl nceFrom = this.ElemByID((int)fileInfo.nmdfiTransferFile.ID);
            line.FromControl = nceFrom;
            this.RecalcLinePoints(line);
        }

        /// <summary>
        /// Writes the six points of a transfer line starting at model directly, in unscrolled
        /// coordinates; the line must already hold at least six points.
        /// </summary>
        internal void RepositionTransferLineToModel(nmChartElemCtl model, PolyLine line)
        {
            int topOffset = RectangleOffset; //10;
            int leftOffset = RectangleOffset; //10;

            Point p;
            p = new Point(0, 0); // 0
            // Control positions are scrolled, so the scroll offset is subtracted; point 0 is the
            // middle of the model's right edge.
            p.X = model.Right - this.pnlMain.AutoScrollPosition.X;
            p.Y = model.Top + model.Height / 2 - this.pnlMain.AutoScrollPosition.Y;
            line[0] = p;

            p = new Point(0, 0); // 1
            p.X = line[0].X + leftOffset;
            p.Y = line[0].Y;
            line[1] = p;

            p = new Point(0, 0); // 2
            p.X = line[1].X;
            // Routing level topOffset below the row of the line's current start control; centers
            // and heights are already unscrolled, so no scroll correction is applied.
            p.Y = (int)centers[line.FromControl.Level] + (int)heights[line.FromControl.Level] / 2 + topOffset;
            line[2] = p;

            p = new Point(0, 0); // 3
            p.Y = line[2].Y;
            // Points 3 and 4 make the vertical drop RectangleOffset left of the target, and point
            // 5 ends on its left edge.
            p.X = line.ToControl.Left - leftOffset - this.pnlMain.AutoScrollPosition.X;
            line[3] = p;

            p = new Point(0); // 4
            p.X = line.ToControl.Left - leftOffset - this.pnlMain.AutoScrollPosition.X;
            p.Y = line.ToControl.Top + line.ToControl.Height / 2 - this.pnlMain.AutoScrollPosition.Y;
            line[4] = p;

            p = new Point(0); // 5
            p.Y = line[4].Y;
            p.X = line.ToControl.Left - this.pnlMain.AutoScrollPosition.X;
            line[5] = p;


        }


        /// <summary>
        /// Reattaches the line's start to the given file control and recomputes its points.
        /// </summary>
        internal void RepositionLineToFile(PolyLine line, nmChartElemCtl file)
        {
            line.FromControl = file;
            RecalcLinePoints(line);
        }

        /// <summary>
        /// Moves the line's start to model; if that makes several lines in m_Lines equal by Equals,
        /// only the first is kept and the later ones are removed.
        /// </summary>
        internal void MoveLineBeginToModel(PolyLine line, nmChartElemCtl model)
        {
            line.FromControl = model;
            // The argument is only the starting capacity of the index list.
            ArrayList arlRemove = new System.Collections.ArrayList(RectangleOffset);// 10

            bool isDuplicate = false;
            // The first equal entry is kept and each later one is recorded. Example: equal entries
            // at 2, 5 and 7 record 5 and 7 and keep 2.
            for (int i = 0; i < m_Lines.Count; i++)
            {
                if (line.Equals(((PolyLine)m_Lines[i])))
                {
                    if (isDuplicate)
                        arlRemove.Add(i);

                    if (!isDuplicate)
                        isDuplicate = true;
                }
            }
            // With no duplicates only the points need recalculating.
            if (arlRemove.Count == 0)
            {
                RecalcLinePoints(line);
                return;
            }
            // remove from the highest index so that the remaining indexes stay valid
            for (int i = arlRemove.Count - 1; i >= 0; i--)
            {
                // Removing from the highest recorded index down keeps the lower recorded indexes
                // valid, so 7 goes before 5.
                int nIndex = (int)arlRemove[i];
                PolyLine plLine = (PolyLine)m_Lines[nIndex];
                m_Lines.RemoveAt(nIndex);
                if (plLine.Node != null)
                    m_Nodes.Remove(plLine.Node);
                plLine.Cleanup();

            }
            // IndexOf also compares with Equals, so it finds the first equal entry, the one that
            // was kept, which may be a different object from line.
            RecalcLinePoints((PolyLine)m_Lines[m_Lines.IndexOf(line)]);
        }
        #endregion



        //****************************************************************************************
        //--- Collapse Files
        //****************************************************************************************
        protected void CollapsFile(nmChartElemCtl ctlFile, bool bNoMove)
        {
            // Removes the parameter controls shown for a file and, unless bNoMove is set, moves
            // the remaining elements back toward the top left of the panel.
            if (ctlFile == null)
                return;

            // update isTransfer
            bool isTransfer = false;
            nmProjInfoElemIndex nmpieiCollapsTarget = ctlFile.ElemIndex;
            // Transfer mode holds when the current element index points at a Saved parameter whose
            // reference leads outside its own file.
            if (nmProjInfoElemType.FileParam == this.m_nmpieiIndex.Type)
            {
                isTransfer = nmFileParamType.Saved == ((nmFileParamInfo)m_ProjInfo.ElemFromIndex(this.m_nmpieiIndex)).Type
                    && !this.IsTransferParamOneFile(m_nmpieiIndex);
            }

            pnlMain.SuspendLayout();

            // hide ctlFile arrows
            if (ctlFile.Arrows != nmChartElemArrows.None &&
                !isTransfer &&
                nmProjInfoElemType.OutFile != m_nmpieiIndex.Type)
                ArrowsVisibleSet(ctlFile, nmChartElemArrows.None);

            // collaps file and expanded params
            nmShared.nmCollection collFilesAndParams = new nmShared.nmCollection();
            // Collects the controls that IndexEquals at depth 2 pairs with the collapsed file,
            // except input and output files themselves; in transfer mode the current parameter's
            // control stays on screen.
            foreach (System.Windows.Forms.Control ctrl in pnlMain.Controls)
            {
                if (ctrl is nmChartElemCtl)
                {
                    nmChartElemCtl neTarget = (nmChartElemCtl)ctrl;
                    if (neTarget.ElemIndex.IndexEquals(nmpieiCollapsTarget, 2) &&
                        nmProjInfoElemType.InFile != neTarget.ElemIndex.Type &&
                        nmProjInfoElemType.OutFile != neTarget.ElemIndex.Type)
                    {
                        if (!isTransfer || !neTarget.ElemIndex.IndexEquals(m_nmpieiIndex))
                        {
                            collFilesAndParams.Add(neTarget);
                        }
                    }
                }
            }

            // move the File
            if (!bNoMove && isTransfer &&
                !nmpieiCollapsTarget.IndexEquals(m_nmpieiIndex, 2))
            {
                // find the max Width of params
                int maxWidth = 0;
                // In transfer mode the current element's group is moved left by the widest chart
                // element plus _iOffsetLarge, unless the collapsed file belongs to that group.
                nmChartElemCtl ctrlControl;
                foreach (System.Windows.Forms.Control ctrl in pnlMain.Controls)
                {
                    if (ctrl is nmChartElemCtl)
                    {
                        ctrlControl = (nmChartElemCtl)ctrl;
                        if (ctrlControl.Width > maxWidth)
                            maxWidth = ctrlControl.Width;
                    }
                }

                foreach (System.Windows.Forms.Control ctrl in pnlMain.Controls)
                {
                    if (ctrl is nmChartElemCtl)
                    {
                        ctrlControl = (nmChartElemCtl)ctrl;
                        if (ctrlControl.ElemIndex.IndexEquals(this.m_nmpieiIndex, 2))
                            ctrlControl.Left = ctrlControl.Left - maxWidth - this._iOffsetLarge;
                    }
                }
            }

            // Removal is done from a separate collection, since removing from pnlMain.Controls
            // while enumerating it would break the enumeration.
            foreach (nmChartElemCtl ctrlRem in collFilesAndParams)
                this.pnlMain.Controls.Remove(ctrlRem);

            // Scrolling is reset to the origin first, so the positions read below are unscrolled
            // panel positions.
            if (!bNoMove)
            {
                // set pnlMain scroll point to (0, 0)
                pnlMain.AutoScrollPosition = new Point(0, 0);


                // find the top lefmost object
                int nTopLeftMost = Int32.MaxValue;
                // Both minima stay at Int32.MaxValue when the panel holds no chart elements, and
                // then the shift loops below have nothing to move.
                int nTopTopMost = Int32.MaxValue;

                nmChartElemCtl ctrlControl;
                foreach (System.Windows.Forms.Control ctrl in this.pnlMain.Controls)
                {
                    if (ctrl is nmChartElemCtl)
                    {
                        ctrlControl = (nmChartElemCtl)ctrl;
                        if (ctrlControl.Left < nTopLeftMost)
                            nTopLeftMost = ctrlControl.Left;
                        if (ctrlControl.Top < nTopTopMost)
                            nTopTopMost = ctrlControl.Top;
                    }
                }

                // move the file beside the left and top borders
                if (nTopLeftMost > 2 * _iOffsetLarge)
                {
                    // Everything is shifted so the leftmost element sits at 2 * _iOffsetLarge.
                    // Example: offset 10 and leftmost Left 75 move every element 55 to the left.
                    foreach (System.Windows.Forms.Control ctrl in pnlMain.Controls)
                    {
                        if (ctrl is nmChartElemCtl)
                        {
                            ctrlControl = (nmChartElemCtl)ctrl;
                            ctrlControl.Left -= (nTopLeftMost - 2 * _iOffsetLarge);
                        }
                    }
                }

                // Same alignment for the top border; elements already closer than 2 *
                // _iOffsetLarge to a border are not moved toward it.
                if (nTopTopMost > 2 * _iOffsetLarge)
                {
                    foreach (System.Windows.Forms.Control ctrl in this.pnlMain.Controls)
                    {
                        if (ctrl is nmChartElemCtl)
                        {
                            ctrlControl = (nmChartElemCtl)ctrl;
                            ctrlControl.Top -= (nTopTopMost - 2 * _iOffsetLarge);
                        }
                    }
                }
            }
            // Layout resumes with an immediate layout pass once every move is done.
            pnlMain.ResumeLayout(true);
        }

        /// <summary>
        /// True only for a Saved file parameter whose referenced parameter is paired with it by
        /// IndexEquals at depth 2; any other element type or parameter type gives false.
        /// </summary>
        protected bool IsTransferParamOneFile(nmProjInfoElemIndex nmpieiTransferTarget)
        {
            if (nmProjInfoElemType.FileParam != nmpieiTransferTarget.Type)
                return false;

            nmFileParamInfo param = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(nmpieiTransferTarget);
            if (nmFileParamType.Saved != param.Type)
                return false;

            return nmpieiTransferTarget.IndexEquals(this.m_ProjInfo.IdToIndex(param.RefID), 2);
        }

        //****************************************************************************************
        //--- Expand Files
        //****************************************************************************************
        protected void ExpandFile(nmChartElemCtl ctlFile)
        {
            // Shows a file's parameters as a vertical stack beside it, choosing the side and the
            // moves from how the file relates to the current transfer parameter.
            if (ctlFile == null)
                return;

            nmProjInfoElemIndex nmpieiExpandTarget = ctlFile.ElemIndex;
            nmDataFileInfo dataFileInfo = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(nmpieiExpandTarget);
            // A file with no parameters has nothing to show; the checks below also rely on at
            // least one parameter, since the width scan starts from the first.
            if (dataFileInfo.Params.Count <= 0)
                return;

            // A copy of the file's index with type Model and second level -1 locates the model
            // element that moves along with the file; it can be null.
            nmProjInfoElemIndex nmpieiFile = ctlFile.ElemIndex.CreateCopy();
            nmpieiFile.Type = nmProjInfoElemType.Model;
            nmpieiFile.Indexes[1] = -1;

            nmChartElemCtl nceAfterFile = this.ElemByIndex(nmpieiFile);

            // Parameters already on screen are removed first, without moving anything, so the
            // stack is rebuilt from scratch.
            CollapsFile(ctlFile, true);

            // by m_nmpieiIndex
            nmFileParamInfo fileParamInfo = null;
            if (nmProjInfoElemType.FileParam == this.m_nmpieiIndex.Type)
                fileParamInfo = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(this.m_nmpieiIndex);
            bool isTransferParam = null != fileParamInfo && nmFileParamType.Saved == fileParamInfo.Type;
            bool isTransferFile = false;
            bool isNotTransferFile = false;
            nmProjInfoElemIndex transferTarget = null == fileParamInfo ?
                new nmProjInfoElemIndex() : m_ProjInfo.IdToIndex(fileParamInfo.RefID);

            // isTransferFile: the expanded file holds the current transfer parameter.
            // isNotTransferFile: the expanded file holds the parameter it refers to.
            isTransferParam = isTransferParam && !this.IsTransferParamOneFile(this.m_nmpieiIndex);
            if (isTransferParam)
            {
                if (nmpieiExpandTarget.IndexEquals(this.m_nmpieiIndex, 2))
                    isTransferFile = true;
                else
                    isNotTransferFile = nmpieiExpandTarget.IndexEquals(transferTarget, 2);
            }

            // expand
            this.pnlMain.SuspendLayout();

            // The parameters go to the file's right for output files and for the referenced file,
            // except when the file holds the transfer parameter itself.
            bool isLeft = (nmProjInfoElemType.OutFile == nmpieiExpandTarget.Type &&
                !isTransferFile) || isNotTransferFile;

            // create params
            nmChartElemCtl[] nceParam = new nmChartElemCtl[dataFileInfo.Params.Count];
            for (int i = 0; i < nceParam.Length; i++)
            {
                nmFileParamInfo param = dataFileInfo.Params[i];

                // If param is a transfer parameter pointing to this file
                if (isTransferParam && isTransferFile && i == this.m_nmpieiIndex.Indexes[2])
                {
                    // The control already shown for the current transfer parameter is reused
                    // instead of creating another one; the third index level gives its position in
                    // the list.
                    nmChartElemCtl nceTransfer = this.ElemByIndex(this.m_nmpieiIndex);
                    if (null != nceTransfer)
                    {
                        nceParam[i] = nceTransfer;
                        continue;
                    }
                }
                // otherwise
                nceParam[i] = AddElem(dataFileInfo.Params[i].ID, false,
                    (nmFileParamType.ReferenceToInput == param.Type) ? nmChartElemArrows.Right : nmChartElemArrows.None,
                    false);
            }

            if (!isNotTransferFile &&
                this.m_nmpieiIndex.Type != nmProjInfoElemType.Resion)
                ArrowsVisibleSet(ctlFile, nmChartElemArrows.Left);
            if (isNotTransferFile)
                ArrowsVisibleSet(nceParam, nmChartElemArrows.Left);


            // Resize As (from left): the max width | param aligned to right

            // set top
            int nTop = 0;
            // Stacks the parameters with a 2-pixel gap; afterwards nTop is the stack height plus
            // 2. Example: three parameters 20 high get tops 0, 22 and 44, and nTop is 66.
            for (int i = 0; i < nceParam.Length; i++)
            {
                // set top of the param
                nceParam[i].Top = nTop;

                //calculate the next param top position
                nTop = nceParam[i].Top + nceParam[i].Height + 2;
            }

            // Width of the widest parameter, used for alignment and for how far the elements are
            // shifted.
            int maxWidth = nceParam[0].Width;
            for (int i = 0; i < nceParam.Length; i++)
            {
                if (nceParam[i].Width > maxWidth)
                    maxWidth = nceParam[i].Width;
            }

            // We set left lower width - if it is not transfer file
            if (!isLeft)
                foreach (nmChartElemCtl param in nceParam)
                    param.Left = maxWidth - param.Width;

            // set top of all the params
            int paramTop = ctlFile.Top + ctlFile.Height / 2 - nTop / 2;
            // The stack is centred on the file; if it would start above the toolbar's bottom, the
            // file and its model are moved down. Example: toolbar 25, _iOffsetLarge 10, nTop 66,
            // file 20 high: the stack starts at 35 and the file top becomes 58, centred at 68.
            if (paramTop < this.tbrToolBar.Height)
            {
                // The file's new top centres it on the stack, which now begins at _iOffsetLarge
                // below the toolbar.
                ctlFile.Top = (nTop - ctlFile.Height) / 2 + this._iOffsetLarge + this.tbrToolBar.Height;
                if (nceAfterFile != null)
                    nceAfterFile.Top = (nTop - nceAfterFile.Height) / 2 + this._iOffsetLarge + this.tbrToolBar.Height;

                paramTop = this._iOffsetLarge + this.tbrToolBar.Height;
            }

            // Shift the params by paramTop
            for (int i = 0; i < nceParam.Length; i++)
                nceParam[i].Top += paramTop;

            // Place the params to the right of the file
            if (isLeft)
            {
                // find the max right border
                int nMaxRight = ctlFile.Right + this._iOffsetLarge;
                // All parameters share one left edge, _iOffsetLarge right of the file.
                for (int i = 0; i < nceParam.Length; i++)
                    nceParam[i].Left = nMaxRight;
            }
            else
            {
                // Parameters are right-aligned to a border _iOffsetLarge left of the file; if the
                // widest would pass the panel's left edge, the file and model move right. Example:
                // file Left 50, offset 10, width 80: 40 - 80 < 0, so the file moves to 140 and the
                // border becomes 90.
                int maxBeginBorder = ctlFile.Left - this._iOffsetLarge;
                if (maxBeginBorder - maxWidth < 0)
                {
                    ctlFile.Left += maxWidth + this._iOffsetLarge;
                    if (nceAfterFile != null)
                        nceAfterFile.Left += maxWidth + this._iOffsetLarge;

                    maxBeginBorder = maxWidth + this._iOffsetLarge;
                }

                // Align the input file and the parameters to  the maxBeginBorder
                for (int i = 0; i < nceParam.Length; i++)
                    nceParam[i].Left = maxBeginBorder - nceParam[i].Width;
            }

            // If transfer file - then We should move some files
            if (isTransferParam && isTransferFile)
            {
                // Find the widest file
                int widestFileRightBorder = 0;
                // Every panel control is cast to nmChartElemCtl here, so the panel is expected to
                // hold only chart elements. Finds the right edge of the widest element in the
                // referenced file's group.
                foreach (nmChartElemCtl control in pnlMain.Controls)
                    if (control.ElemIndex.IndexEquals(transferTarget, 2) && widestFileRightBorder < control.Right)
                        widestFileRightBorder = control.Right;

                // Zero means no element of the referenced group is shown, and then nothing is
                // moved.
                if (widestFileRightBorder > 0)
                {
                    widestFileRightBorder += this._iOffsetLarge;
                    foreach (nmChartElemCtl control in pnlMain.Controls)
                    {
                        if (control.ElemIndex.IndexEquals(ctlFile.ElemIndex, 2))
                        {
                            // The file is placed right of the referenced group and its parameters
                            // end _iOffsetLarge left of it. Example: widest right 300, offset 10,
                            // width 80: the file goes to 400 and the parameters end at 390.
                            control.Left = control == ctlFile ?
                                widestFileRightBorder + maxWidth + this._iOffsetLarge :
                                widestFileRightBorder + maxWidth - control.Width;
                        }
                    }
                }
            }

            // We need to shift non-file elements to "right" when file is going to the "left"
            if (isNotTransferFile)
            {
                // Every element outside the expanded file's group moves right by the stack width
                // plus _iOffsetLarge, making room for the parameters.
                foreach (nmChartElemCtl control in pnlMain.Controls)
                {
                    if (!control.ElemIndex.IndexEquals(ctlFile.ElemIndex, 2))
                        control.Left += maxWidth + this._iOffsetLarge;
                }
            }

            // The elements are shown before layout resumes so the final positions are laid out in
            // one pass.
            ShowPanelElems(true);
            this.pnlMain.ResumeLayout(true);
        }
    }
    #endregion
}
