using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using nmShared;
using nmProjInfo;
using nmWinControls;

namespace nmChart
{
    public partial class nmChartCtl : UserControl
    {
        /// <summary>
        /// переехало сюда, т.к. nmChartCtl доступен во время runtime и
        /// таким образом можно наладить диалог GUI <-> backend models
        /// </summary>
        public event NeedOpenModelEventHandler NeedOpenModel;
        private void RaiseNeedOpenModel(uint modelId)
        {
            if (NeedOpenModel == null)
                return;
            NeedOpenModel(this, modelId);
        }

        /// <summary>
        /// переехало сюда, т.к. nmChartCtl доступен во время runtime и
        /// таким образом можно наладить диалог GUI <-> backend models;
        /// </summary>
        public event DoCalcEventHandler DoCalc;
        private void RaiseDoCalc(uint modelId)
        {
            if (DoCalc == null)
                return;
            DoCalc(this, modelId);
        }

        public event ApproximationModelUpdatedEventHandler ApproximationModelUpdated;

        protected void RaiseApproximationModelUpdated(int modelId)
        {
            if (ApproximationModelUpdated == null)
                return;
            // Unlike the handlers above, this event is raised through MTDelegate.Invoke and not
            // called directly.
            MTDelegate.Invoke(ApproximationModelUpdated, this, modelId);
        }

        public event NeedUpdateApproximationModelEventHandler NeedUpdateApproximationModel;
        protected void RaiseNeedUpdateApproximationModel(int modelId)
        {
            if (NeedUpdateApproximationModel == null)
                return;
            MTDelegate.Invoke(NeedUpdateApproximationModel, this, modelId);
        }

        /// <summary>
        /// переехало сюда, т.к. nmChartCtl доступен во время runtime и
        /// таким образом можно наладить диалог GUI <-> backend models;
        /// </summary>
        public event EventHandler ProjInfoChanged;
        protected void RaiseProjInfoChanged()
        {
            if (ProjInfoChanged == null)
                return;
            MTDelegate.Invoke(ProjInfoChanged, this, new EventArgs());
        }

        /// <summary>
        /// переехало сюда, т.к. nmChartCtl доступен во время runtime и
        /// таким образом можно наладить диалог GUI <-> backend models;
        /// </summary>
        public event ElemVerbEventHandler ElemVerb;
        protected void RaiseElemVerb(uint elemId, int verb)
        {
            if (ElemVerb == null)
                return;
            MTDelegate.Invoke(ElemVerb, this, elemId, verb);
        }

        /// <summary>
        /// переехало сюда, т.к. nmChartCtl доступен во время runtime и
        /// таким образом можно наладить диалог GUI <-> backend models;
        /// </summary>
        public event ElemPropertyChangedEventHandler ElemPropertyChanged;
        protected void RaiseElemPropertyChanged(uint elemId, int prop)
        {
            if (ElemPropertyChanged == null)
                return;
            MTDelegate.Invoke(ElemPropertyChanged, this, elemId, prop);
        }

        public event ShowWholeChartEventHandler ShowWholeChart;
        private void FireShowWholeChart()
        {
            if (ShowWholeChart != null)
                ShowWholeChart();
        }

        public int SelectedID
        {
            get { return (int)m_uiSelectedID; }
            set
            {
                // Redraw stays suspended and the wait cursor stays on until the chart is rebuilt;
                // the finally block turns both back even if rebuilding throws.
                Cursor.Current = Cursors.WaitCursor;
                SetRedraw(false);
                try
                {
                    // Reset the stored index to the Null type before rebuilding, so no element
                    // index from the previous chart is carried over.
                    m_nmpieiIndex = new nmProjInfoElemIndex();
                    m_nmpieiIndex.Type = nmProjInfoElemType.Unknown;

                    m_uiSelectedID = (uint)value;
                    // Controls are recreated before SelectElem, because selection looks up
                    // controls that only exist after the rebuild.
                    RecreateControls();
                    SelectElem((uint)value);
                    Redraw();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                    SetRedraw(true);
                }
            }
        }

        public event ElemClickHandler ElemClick;
        private void RaiseElemClick(object elem)
        {
            if (ElemClick == null)
                return;
            ElemClick(this, elem);
        }

        public event ElemDoubleClickHandler ElemDoubleClick;
        private void FireElemDoubleClick(object elem, uint id, EventArgs e)
        {
            if (ElemDoubleClick != null)
                ElemDoubleClick(this, elem, id, e);
        }


        public event ShowModelGUIChandedEventHandler ShowModelGUIChanded;
        public void RaiseShowModelGUIChanded(uint idModel, bool value)
        {
            if (ShowModelGUIChanded != null)
                ShowModelGUIChanded(this, idModel, value);
        }

        public void Clear()
        {
            // Copy the child list first, because disposing a control removes it from
            // pnlMain.Controls, and that would break a direct enumeration.
            foreach (Control ctl in new ArrayList(pnlMain.Controls))
            {
                if (ctl != null)
                {
                    ctl.Dispose();
                }
            }
            pnlMain.Controls.Clear();
            // Once these are null, the ShortView setter does nothing until the start and stop
            // labels are created again.
            lStart = lStop = null;
            pnlMain.Refresh();
        }
        #region variables

        public ImageList ImageList
        {
            get { return m_ImageList; }
            set { m_ImageList = value; }
        }

        public nmChartState State
        {
            get { return state; }
            set { state = value; }
        }

        #endregion variables
        #region Private functions
        private void Controls_ElemDoubleClick(object sender, object elem, uint id, EventArgs e)
        {
            FireElemDoubleClick(elem, id, e);
        }

        private void Controls_ElemExpand(object sender, object elem, nmProjInfoElemIndex index, ExpandEventArgs e)
        {
            SetRedraw(false);
            try
            {
                // Outside the whole-project view, a source or target file expands on its own;
                // inside that view, only models expand their file columns here.
                if (state != nmChartState.WholeVisible && (nmProjInfoElemType.ModelFileIn == index.Type || nmProjInfoElemType.ModelFileOut == index.Type))
                    ExpandFile((nmChartElemCtl)elem);
                if (nmProjInfoElemType.Model == index.Type && state == nmChartState.WholeVisible)
                {
                    // The model may move while its files expand; comparing its location before and
                    // after lets AdjustModelPosition shift the rest of the chart by the same
                    // amount.
                    Point prevPoint = ((nmChartElemCtl)elem).Location;
                    if (e.Left)
                        ExpandInFiles((nmChartElemCtl)elem);
                    else
                        ExpandOutFiles((nmChartElemCtl)elem);
                    Point curPoint = ((nmChartElemCtl)elem).Location;
                    AdjustModelPosition((nmChartElemCtl)elem, prevPoint, curPoint);
                    // Order matters: models are re-centred first, then lines follow the new
                    // positions, then the scroll area is sized to fit.
                    AlignCenterModels();
                    RepositionLines();
                    AdjustScrollArea();
                }
                if ((nmProjInfoElemType.ModelFileIn == index.Type || nmProjInfoElemType.ModelFileOut == index.Type) &&
                    state == nmChartState.WholeVisible)
                    TransferTargetExpand((nmChartElemCtl)elem);
                // Expanding recreates or moves controls, so the stored selection is applied again.
                SelectElem(m_uiSelectedID);
                pnlMain.Refresh();
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void TransferTargetExpand(nmChartElemCtl ctlTo)
        {
            TransferTargetExpand(ctlTo,
                (nmDataFileInfo)m_ProjInfo.ElemFromIndex(ctlTo.ElemIndex));
        }

        private void TransferTargetExpand(nmChartElemCtl ctlTo, nmDataFileInfo dfi)
        {
            // The target is recorded before lines are added, since placing them can move it;
            // AdjustModelPosition then uses the difference.
            Point PreviousPosOfTargetModel = ctlTo.Location;
            // A transfer file draws one direct line; otherwise one line is drawn for each input
            // parameter.
            if (dfi.nmdfiTransferFile != null)
            {
                nmChartElemCtl ctlFrom = ElemByID((int)dfi.nmdfiTransferFile.ID);
                DrawLineBetweenTransferFiles(ctlFrom, ctlTo);
            }
            else
            {
                // _tempLines holds only the lines built by this call, so nodes are placed on new
                // lines and not on lines that already exist.
                _tempLines.Clear();

                nmFileParamInfoCln fpic = dfi.Params;
                CollectTransferLines(ctlTo, fpic, null); // collecting temporary lines collection

                // Nodes must be placed before the lines join m_Lines, because each node and its
                // line refer to each other.
                PlaceNodesBetweenPoints();

                m_Lines.AddRange(_tempLines); // constant part of the lines will be painting next time autmatically 
                _tempLines.Clear();

                RedrawLines(); // temporary lines will be painted now (might be temporary)
            }
            Point curPositionOfTargetModel = ctlTo.Location;
            AdjustModelPosition(ctlTo, PreviousPosOfTargetModel, curPositionOfTargetModel);
            RepositionLines();
            AdjustScrollArea();
        }

        private void CollectTransferLines(nmChartElemCtl ctlTo, nmFileParamInfoCln paramClnDst, nmFileParamInfoCln paramClnLoopbackSrc)
        {
            for (int index = 0; index < paramClnDst.Count; index++)
            {
                nmFileParamInfo i = paramClnDst[index];
                // Output parameters are never a transfer target, so they draw no line.
                if (i.Type == nmFileParamType.Out) //пропускаем выходные параметры
                    continue;
                // For a loopback, the destination and source collections are paired by position,
                // so the source collection must have at least as many items as the destination
                // one.
                if (paramClnLoopbackSrc != null || i.Type == nmFileParamType.In)
                    CollectTransferLines(ctlTo, i, paramClnLoopbackSrc != null ? paramClnLoopbackSrc[index] : null);
            }
        }

        private void PlaceNodesBetweenPoints()
        {
            foreach (PolyLine i in _tempLines)
            {
                nmCircle c = new nmCircle();

                // A line with 4 points gets its node in the middle segment; any other line is read
                // as 5 points and the node goes on the longest of the three inner segments.
                if (i.Count == 4)  // simple lines have 4 point
                {
                    PlaceNodeBetweenPoints(ref c, i[1], i[2]);
                }
                else //curved line 5 points
                {
                    double l1, l2, l3;
                    l1 = DistanceBetweenPoints(i[1], i[2]);
                    l2 = DistanceBetweenPoints(i[2], i[3]);
                    l3 = DistanceBetweenPoints(i[3], i[4]);

                    // Comparisons are strict, so on a tie the node falls to the last segment; for
                    // lengths 30, 30 and 10 it is placed between i[3] and i[4].
                    if (l1 > l2 && l1 > l3)
                        PlaceNodeBetweenPoints(ref c, i[1], i[2]);
                    else if (l2 > l1 && l2 > l3)
                        PlaceNodeBetweenPoints(ref c, i[2], i[3]);
                    else
                        PlaceNodeBetweenPoints(ref c, i[3], i[4]);
                }
                // Node and line point at each other; collapsing clears both links before the node
                // is thrown away.
                i.Node = c;
                c.line = i;
                m_Nodes.Add(c);
            }
        }

        private void CollectTransferLines(nmChartElemCtl ctlTo, nmFileParamInfo fpiDst, nmFileParamInfo fpiLoopbackSrc)
        {
            // For a loopback the source parameter is used; otherwise the parameter this one refers
            // to through RefID is used.
            nmFileParamInfo fpi = (nmFileParamInfo)(m_ProjInfo.ElemFromID(fpiLoopbackSrc == null ? fpiDst.RefID : fpiLoopbackSrc.ID));
            nmDataFileInfo dfi = FindFileByParameter(fpi);
            nmFileType enFileType;
            nmModelInfo mi = m_ProjInfo.DataFileInfoToModelInfo(dfi, out enFileType);
            nmChartElemCtl ctlFrom = ElemByID((int)mi.ID);
            nmChartElemCtl ctlTarget = ElemByID((int)dfi.ID);

            // An output source draws an Out2In line, and any other source draws In2In.
            PolyLineType plt = fpi.Type == nmFileParamType.Out ? PolyLineType.Out2In : PolyLineType.In2In;
            ArrayList al = new ArrayList(1);
            al.Add(ctlTo);
            if (fpiLoopbackSrc != null) //выходной файл зацикленной модели
                ArrowsVisibleSet(ctlTo, nmChartElemArrows.Left);

            // If the source model shows files on the side the parameter belongs to, and is not a
            // loop, the line starts at the file; otherwise it starts at the model box.
            if (mi.ModelTypeGuid != nmModelTypeGuides.Loop &&
                ((fpi.Type != nmFileParamType.Out && ctlFrom.LeftExpanded) ||
                    (fpi.Type == nmFileParamType.Out && ctlFrom.RightExpanded)))
                CollectLineBetweenFileAndFiles(ctlTarget, al, plt);
            else
                CollectLinesBetweenModelAndFiles(ctlFrom, al, plt);
        }
        private void Controls_ElemCollapse(object sender, object elem, nmProjInfoElemIndex index, ExpandEventArgs e)
        {
            SetRedraw(false);
            try
            {
                if (state != nmChartState.WholeVisible && (nmProjInfoElemType.ModelFileIn == index.Type || nmProjInfoElemType.ModelFileOut == index.Type))
                {
                    CollapsFile((nmChartElemCtl)elem, false);
                }
                if (nmProjInfoElemType.Model == index.Type && state == nmChartState.WholeVisible)
                {
                    // Collapsing any model means not all files are shown any more, so the files
                    // button is released to match.
                    AllFilesDisplayed = btnFiles.Pushed = false;
                    Point prevPoint = ((nmChartElemCtl)elem).Location;
                    if (e.Left)
                        CollapseInFiles((nmChartElemCtl)elem);
                    else
                        CollapseOutFiles((nmChartElemCtl)elem);
                    Point curPoint = ((nmChartElemCtl)elem).Location;
                    AdjustModelPosition((nmChartElemCtl)elem, prevPoint, curPoint);
                    AlignCenterModels();
                    RepositionLines();
                    AdjustScrollArea();
                }
                if ((nmProjInfoElemType.ModelFileIn == index.Type || nmProjInfoElemType.ModelFileOut == index.Type) &&
                    state == nmChartState.WholeVisible)
                {
                    Point prevPoint = ((nmChartElemCtl)elem).Location;
                    nmChartElemCtl ctlTo = (nmChartElemCtl)elem;
                    nmDataFileInfo dfi = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(ctlTo.ElemIndex);
                    ArrayList al = new ArrayList();
                    // Matching lines are gathered first, because m_Lines is changed inside the
                    // next loop and cannot be changed while it is being enumerated.
                    foreach (PolyLine i in m_Lines)
                    {
                        if (i.ToControl == ctlTo && !al.Contains(i))
                            al.Add(i);
                    }
                    foreach (PolyLine i in al)
                    {
                        // Free the space that was kept for this line before it is removed.
                        SetSpaceBetweenControls(i, false);
                        if (dfi.nmdfiTransferFile != null)
                        {
                            m_Lines.Remove(i);
                            using (Graphics g = pnlMain.CreateGraphics())
                            {
                                i.Erase(g, pnlMain.AutoScrollPosition);
                                i.Cleanup();
                            }
                            // Erasing can wipe pixels of lines that cross it, so the remaining
                            // lines are painted again.
                            RedrawLines();
                            btnTransfer.Pushed = false;
                        }
                        else
                        {
                            if (btnParams.Pushed)
                                btnParams.Pushed = false;
                            m_Lines.Remove(i);
                            nmCircle c = i.Node;
                            // The line reference is cleared so that mouse handlers skip this node;
                            // pnlMain_MouseMove ignores nodes whose line is null.
                            c.line = null; //удаляем ссылку на линию
                            m_Nodes.Remove(c);
                            using (Graphics g = pnlMain.CreateGraphics())
                            {
                                c.Erase(g, pnlMain.AutoScrollPosition);
                                i.Erase(g, pnlMain.AutoScrollPosition);
                                i.Node = null;
                                i.Cleanup();
                            }
                        }
                    }
                    Point curPoint = ((nmChartElemCtl)elem).Location;
                    AdjustModelPosition((nmChartElemCtl)elem, prevPoint, curPoint);
                    RepositionLines();
                    AdjustScrollArea();
                }
                pnlMain.Refresh();
            }
            finally
            {
                SetRedraw(true);
            }
        }

        public void RestoreSelection()
        {
            foreach (Control ctl in pnlMain.Controls)
            {
                if (ctl is nmChartElemCtl)
                {
                    nmChartElemCtl ctlE = (nmChartElemCtl)ctl;
                    if (ctlE.Selected)
                    {
                        // Focus goes only to the first selected element found.
                        ctlE.Select();
                        break;
                    }
                }
            }
        }

        private void Controls_ElemClick(object sender, object elem)
        {
            RaiseElemClick(elem);
            foreach (Control ctl in pnlMain.Controls)
            {
                if (ctl is nmChartElemCtl)
                {
                    nmChartElemCtl ctlElem = (nmChartElemCtl)ctl;
                    // Equals is used so that the clicked element keeps its selection while all
                    // others lose theirs.
                    if (ctlElem.Selected && !elem.Equals(ctlElem))
                        ctlElem.Selected = false;
                }
            }

            if (elem is nmChartElemCtl)
                m_uiSelectedID = (uint)((nmChartElemCtl)elem).ElemID;
        }

        private void Controls_Progress(object sender, int percent, int addition)
        {
            // Progress is ignored once any call has completed, so only the first run moves the
            // bar.
            if (_callStat.CompletedCalls > 0)
                return;

            // The bar grows by addition, not by percent, and is clamped to its range; with Value
            // 95, addition 10 and Maximum 100 it becomes 100.
            int iNewValue = progressBar.Value + addition;

            if (progressBar.Value == iNewValue)
                return;

            if (iNewValue > progressBar.Maximum)
                progressBar.Value = progressBar.Maximum;
            else if (iNewValue < progressBar.Minimum)
                progressBar.Value = progressBar.Minimum;
            else
                progressBar.Value = iNewValue;
        }



        private void Controls_ElemVerb(object sender, uint elemId, int verb)
        {
            nmModelInfo mi = m_ProjInfo.ModelFromIndex(((nmChartElemCtl)sender).ElemIndex);
            // Verb 4 opens the context menu at the cursor, and verb 2 flips the model's ShowGUI;
            // every other verb is passed on to subscribers.
            if (4 == verb) //OperMenu = 4
            {
                cmsMenu.Show(this, this.PointToClient(Cursor.Position));
                return;
            }
            else if (verb == 2 /* Show GUI - второй вариант на события мыши*/ && mi != null)
            {
                nmChartElemCtl ctlElem = ((nmChartElemCtl)sender);

                // The model is read from the active project to get its current ShowGUI before the
                // value is flipped.
                nmModelInfo mi2 = (nmModelInfo)nmProjInfoCls.ActiveProject.ElemFromIndex(ctlElem.ElemIndex);
                ChangeModelShowGui(ctlElem, !mi2.ShowGUI);
            }
            else
            {
                RaiseElemVerb(elemId, verb);
            }

        }

        private void Controls_ElemPropertyChanged(object sender, uint elemId, int prop)
        {
            RaiseElemPropertyChanged(elemId, prop);
        }

        private void pnlMain_Paint(object sender, PaintEventArgs e)
        {
            Redraw();
        }

        public void Redraw()
        {
            // A hidden control paints nothing; column backgrounds, lines and loopbacks are only
            // drawn while it is visible.
            if (!Visible)
                return;
            DrawCalcLevels();
            RedrawLines();
            RedrawLoopbacks();
        }

        private void DrawCalcLevels()
        {
            int iNumColumns = ModelColumns.Count;
            // With no columns nothing is drawn; the code below also expects every column to have
            // at least one control and lStart to be set.
            if (iNumColumns <= 0)
                return;

            Rectangle[] rcs = new Rectangle[iNumColumns];
            for (int i = 0; i < ModelColumns.Count; i++)
            {
                nmChartElemCtl[] ctlsCol = (nmChartElemCtl[])ModelColumns[i];
                rcs[i] = ctlsCol[0].FrameRect;
                for (int j = 0; j < ctlsCol.Length; j++)
                {
                    rcs[i] = Rectangle.Union(rcs[i], ctlsCol[j].FrameRect);
                    nmModelInfo mi = (nmModelInfo)m_ProjInfo.ElemFromIndex(ctlsCol[j].ElemIndex);
                    // files bound to loop element is not imbedded,
                    // so skip it because its rectangle will be removed
                    // from following union operation
                    if (mi != null && !mi.isLoop)
                    {
                        foreach (nmDataFileInfo i1 in mi.InFiles)
                        {
                            nmChartElemCtl ctlFile = ElemByID((int)i1.ID);
                            if (ctlFile != null && ctlFile.Display)
                                rcs[i] = Rectangle.Union(rcs[i], ctlFile.FrameRect);
                        }
                        foreach (nmDataFileInfo i2 in mi.OutFiles)
                        {
                            nmChartElemCtl ctlFile = ElemByID((int)i2.ID);
                            if (ctlFile != null && ctlFile.Display)
                                rcs[i] = Rectangle.Union(rcs[i], ctlFile.FrameRect);
                        }
                    }
                }
            }
            for (int i = 0; i < iNumColumns; i++)
            {
                // Every column box gets the start label's full height, less 10 pixels at the top
                // and 10 at the bottom.
                rcs[i].Height = lStart.Size.Height - 20;
                rcs[i].Y = lStart.Location.Y + 10;
                if (i + 1 >= iNumColumns)
                    continue;
                int iRight = rcs[i].X + rcs[i].Width;
                // Each gap is split between two neighbouring columns, leaving 20 pixels: with
                // column i ending at 100 and the next starting at 140, the distance is 20, column
                // i ends at 110, and the next starts at 130 with its right edge unchanged.
                int iDistance = (rcs[i + 1].X - iRight) / 2;
                rcs[i].Width += iDistance - 10;
                rcs[i + 1].Width += iDistance - 10;
                rcs[i + 1].X = iRight + iDistance + 10;
            }
            // Only the outer columns reach further out, by RectangleOffset, toward the start and
            // stop labels.
            rcs[0].X -= RectangleOffset;
            rcs[0].Width += RectangleOffset;
            rcs[iNumColumns - 1].Width += RectangleOffset;
            using (SolidBrush brush = new SolidBrush(Color.AliceBlue))
            {
                using (Graphics g = pnlMain.CreateGraphics())
                {
                    for (int i = 0; i < iNumColumns; i++)
                    {
                        g.FillRectangle(brush, rcs[i]);
                    }
                }
            }
        }

        private void DrawShadows(Graphics g, nmChartElemCtl ctl)
        {
            // The shadow is a rounded box offset by 5 pixels and then moved to the control's
            // position on the panel.
            GraphicsPath p = nmGDIPlusHelper.CreateRoundRect(new Rectangle(5, 5, ctl.Width, ctl.Height), 10F);
            Color c = Color.FromArgb(200, Color.LightGray);
            using (Matrix mat = new Matrix())
            {
                mat.Translate(ctl.Left, ctl.Top);
                p.Transform(mat);
            }
            using (SolidBrush b = new SolidBrush(c))
                g.FillPath(b, p);
        }

        private void RedrawShadows()
        {
            using (Graphics g = pnlMain.CreateGraphics())
            {
                foreach (Control ctl in pnlMain.Controls)
                {
                    if (ctl is nmChartElemCtl)
                    {
                        nmChartElemCtl ctlElem = (nmChartElemCtl)ctl;
                        if (ctlElem.Visible)
                            DrawShadows(g, ctlElem);
                    }
                }
            }
        }
        #endregion Private functions
        #region Public properties
        /// <summary>
        /// Ссылка на проект-объект
        /// </summary>
        public nmProjInfoCls ProjInfo
        {
            get { return m_ProjInfo; }
        }
        #endregion Public properties
        #region SetRedraw wrapper

        protected void SetRedraw(bool bRedraw)
        {
            m_RedrawDriver.SetRedraw(bRedraw);
        }

        #endregion SetRedraw wrapper
        #region Context menu support

        private void RunCurrentModel()
        {
            RunModel(m_ProjInfo.ModelFromIndex(_currentChartElemForMenu.ElemIndex));
        }

        private void RunModel(nmModelInfo m)
        {
            if (m == null)
                return;
            RaiseDoCalc(m.ID);
        }
        #endregion Context menu support

        private void pnlMain_MouseUp(object sender, MouseEventArgs e)
        {
            using (Graphics g = pnlMain.CreateGraphics())
            {
                foreach (nmCircle nc in m_Nodes)
                {
                    // Only the first node under the cursor is selected.
                    if (nc.PointOverNode(new Point(e.X, e.Y), pnlMain.AutoScrollPosition))
                    {
                        nc.Selected = true;
                        nc.Draw(g, pnlMain.AutoScrollPosition);
                        ShowTransfersForNode(nc);
                        break;
                    }
                }
            }
        }

        private void pnlMain_MouseMove(object sender, MouseEventArgs e)
        {
            bool bMove = false;
            using (Graphics g = pnlMain.CreateGraphics())
            {
                foreach (nmCircle nc in m_Nodes)
                {
                    // Nodes without a line belong to collapsed files and are skipped.
                    if (nc.line == null)
                        continue;
                    if (nc.PointOverNode(new Point(e.X, e.Y), pnlMain.AutoScrollPosition))
                    {
                        // A line that is already highlighted is not drawn again while the mouse
                        // moves over it.
                        if (nc.line.Selected)
                            continue;
                        nc.line.Selected = nc.Selected = true;
                        nc.line.Draw(g, pnlMain.AutoScrollPosition);
                        nc.Draw(g, pnlMain.AutoScrollPosition);
                    }
                    else
                    {
                        if (nc.line.Selected)
                        {
                            nc.line.Erase(g, pnlMain.AutoScrollPosition);
                            nc.line.Selected = nc.Selected = false;
                            bMove = true;
                        }
                    }
                }
                // Erasing a line can wipe nodes drawn over it, so all nodes are painted again
                // after any line is erased.
                if (bMove)
                    RedrawNodes(g);
            }
        }

        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Setting Default first and then WaitCursor makes sure the wait cursor is applied
            // again.
            Cursor.Current = Cursors.Default;//чтобы убрать песочные часики
            Cursor.Current = Cursors.WaitCursor;
            SetRedraw(false);
            try
            {
                // Actions are chosen by button position, so the order of toolbar buttons must stay
                // as these cases expect.
                switch (tbrToolBar.Buttons.IndexOf(e.Button))
                {
                    case 0:
                        // Showing the whole project starts without transfer lines, so the transfer
                        // button is released first.
                        if (btnTransfer.Pushed)
                            btnTransfer.Pushed = false;
                        SetWholeProjectVisible();
                        break;
                    case 1:
                        ToggleModelFiles(e.Button.Pushed);
                        break;
                    case 2:
                        ToggleTransferLines(e.Button.Pushed);
                        break;
                    case 3:
                        ToggleParameterLines(e.Button.Pushed);
                        break;
                    case 4:
                        ExportChart(this);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                SetRedraw(true);
                Cursor.Current = Cursors.Default;//чтобы убрать песочные часики
            }
        }

        private void InitToolBarAdditionalImages()
        {
            nmWin32.InitToolBarAdditionalImages(tbrToolBar, imgListToolBarHot, imgListToolBarDisabled);
        }
        private void nmChartCtl_Resize(object sender, EventArgs e)
        {
            SetRedraw(false);
            // Models are re-centred with redraw off, so the chart does not paint several times
            // during a resize.
            AlignCenterModels();
            SetRedraw(true);
        }


        protected void DrawLabelVerticalText(Label lbl, string sText, Graphics gr)
        {
            using (FontFamily fm = new FontFamily("Arial"))
            {
                using (Font fn = new Font(fm, 11, FontStyle.Regular, GraphicsUnit.Point))
                {
                    // Text starts 40 pixels above the label's middle so that the vertical word
                    // looks roughly centred.
                    PointF pointF = new PointF(0, lbl.Height / 2 - 40);
                    StringFormat sf = new StringFormat();
                    using (SolidBrush sb = new SolidBrush(Color.Gray))
                    {
                        sf.FormatFlags = StringFormatFlags.DirectionVertical;
                        gr.DrawString(sText, fn, sb, pointF, sf);
                    }
                }
            }
        }

        private void startLabel_Paint(object sender, PaintEventArgs e)
        {
            DrawLabelVerticalText((Label)sender, nmMUI.nmMUISupport.cs_nmChart_LabelVerticalText_Start, e.Graphics);
        }

        private void stopLabel_Paint(object sender, PaintEventArgs e)
        {
            DrawLabelVerticalText((Label)sender, nmMUI.nmMUISupport.cs_nmChart_LabelVerticalText_Stop, e.Graphics);
        }
        public Color ChartBackColor
        {
            get
            {
                return pnlMain.BackColor;
            }
            set
            {
                pnlMain.BackColor = value;
            }
        }

        public bool ProgressBarVisible
        {
            get
            {
                return progressBar.Visible;
            }
            set
            {
                progressBar.Visible = value;
            }
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportChart(this);
        }

        private void mniOpenModel_Click(object sender, EventArgs e)
        {
            nmModelInfo m = m_ProjInfo.ModelFromIndex(_currentChartElemForMenu.ElemIndex);
            if (null == m)
                return;

            RaiseNeedOpenModel(m.ID);
        }

        private void mniCalcModel_Click(object sender, EventArgs e)
        {
            RunCurrentModel();
        }

        private void mniShowLocation_Click(object sender, EventArgs e)
        {
            nmModelInfo m = m_ProjInfo.ModelFromIndex(_currentChartElemForMenu.ElemIndex);
            if (null == m)
                return;
            string sLocalPath = m.LocalPath;
            if (lornetroConnectionInfoHelper.IsLocalConnection(lornetroConnectionInfoHelper.LoadConnection(m.connectionSettingsUID)))
                System.Diagnostics.Process.Start("explorer.exe", ("\"" + System.IO.Path.GetDirectoryName(sLocalPath) + "\"").Replace("\"\"", "\""));
            else
                nmMessageBox.Show("Remote location.\r\nNot supported.");

        }

        public bool ShortView
        {
            get
            {
                return _shortView;
            }
            set
            {
                // Does nothing until the start and stop labels exist; Clear sets lStart and lStop
                // to null.
                if (lblStart == null || lblStop == null || lStart == null || lStop == null)
                    return;
                bool tmp;
                _shortView = value;
                lblStart.Visible = lblStop.Visible = isStartStopLabelsVisible = tmp = !value;
                pnlMain.AutoScroll = !value;
                // Models are moved by the difference between the old and new left offsets, so
                // switching views back and forth ends where it started.
                int offset = _iOffsetLarge;
                _iOffsetLarge = value ? ciOffsetLargeForShortView : ciOffsetLarge;
                if (ModelColumns.Count > 0)
                {
                    int diff = _iOffsetLarge - offset;
                    SetRedraw(false);
                    MoveModels(diff, 0);
                    SetRedraw(true);
                }
            }
        }

        public Size PictureSize
        {
            get
            {
                // The picture width is the scroll bar's left edge less 50 pixels, and the height
                // is its top edge plus 10.
                int left = bottomScroll.Bounds.Left - 50;//absolute
                int top = bottomScroll.Bounds.Top + 10;//relative
                return new Size(left, top);
            }
        }

        public static string ChooseApproximationModel(nmModelInfo m)
        {
            if (null == m)
                return null;

            return m.ApproximationModel.ChooseModel();
        }

#if false // Repeated in nmChart.cs, which is built.
        public void UpdateApproximationView(uint idModel)
        {
            // The element for idModel is expected to exist on the chart.
            ElemByID((int)idModel).UpdateApproximationViewFromBaseModel();
        }


#endif
        private bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                // Every chart element gets the new running state, so their menus and views match
                // the project.
                _isRunning = value;//уведомим функлку о запущенном/остановленном состоянии проекта
                foreach (Control ctl in pnlMain.Controls)//уведомим контролы о классе проекта
                    if (ctl is nmChartElemCtl)
                        ((nmChartElemCtl)ctl).IsRunningProject = value;
            }
        }


#if false // Repeated in nmChart.cs, which is built.
        private void ChangeModelShowGui(nmChartElemCtl currentChartElem, bool newVal)
        {
            nmModelInfo mi = (nmModelInfo)nmProjInfoCls.ActiveProject.ElemFromIndex(currentChartElem.ElemIndex);
            nmShared.SharedLog.AddToLogAssertIf("nmChareCtl.mniShowModelGUI_CheckedChanged. Не удалось получить базовую модель для текущего элемента: " + currentChartElem.ElemID.ToString(), mi == null);
            nmShared.SharedLog.AddToLogAssertIf("nmChareCtl.mniShowModelGUI_CheckedChanged. Не должно сюда попадать для встроенных моделей, они не имеют GUI: " + currentChartElem.ElemID.ToString(), mi.isEmbedded == true);
            // The comparison uses the requested value before models without UI are forced to
            // false.
            if (mi.ShowGUI == newVal)
                return;

            // A model whose UiMode is NoUi always ends up with ShowGUI false.
            newVal = newVal && mi.UiMode != nmModelUiMode.NoUi;//прячем GUI для моделей без GUI
            object o = m_ProjInfo.ElemFromIndex(currentChartElem.ElemIndex);
            nmShared.SharedLog.AddToLogAssertIf("nmChareCtl.mniShowModelGUI_CheckedChanged. Не удалось получить объект для текущего элемента: " + currentChartElem.ElemID.ToString(), o == null);
            nmShared.SharedLog.AddToLogAssertIf("nmChareCtl.mniShowModelGUI_CheckedChanged. Ожидался объект модели для текущего элемента: " + currentChartElem.ElemID.ToString(), !(o is nmModelInfo));
            nmModelInfo miBaseModel = (nmModelInfo)o;

            //Чтение этого флага будет включаться второй CMenu. Чтобы этого не происходило мы включаем спец-флаг
            bool tmpval = _mniShowModelGUI_CheckedChanged_called;
            try
            {
                mi.ShowGUI = //выставим вначале "случайное" свойство
                     miBaseModel.ShowGUI = //сохраним в соответствующие модели
                            mniShowModelGUI.Checked = newVal;
            }
            finally
            {
                _mniShowModelGUI_CheckedChanged_called = tmpval;
            }
            // Only models that do not run independently need a restart, and only while the project
            // is running.
            if (mi.ExeRunType != nmFileExeRunType.enIndependent && IsRunning)
                nmMessageBox.ShowWarning(String.Format(nmMUI.nmMUISupport.cs_nmChart_NeedRestartOnChangeShowGuiMode, mi.ExeTypeName));
            currentChartElem.UpdateView();

            // Marks the project as changed so that the ShowGUI setting is saved.
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.miscModelDescription;
            RaiseShowModelGUIChanded(mi.ID, mi.ShowGUI);
        }
#endif
    }
}
