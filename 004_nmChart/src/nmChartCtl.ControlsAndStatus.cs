/*
 * Draws the file-transfer polylines and their nodes, rebuilds the chart's element controls, and
 * shows calculation progress on them. Element controls live in pnlMain. Lines go into m_Lines and
 * nodes into m_Nodes; RedrawNodes repaints both lists and RecreateControls empties them before
 * rebuilding. Per-model status calls can come from another thread, so they are passed through
 * Invoke to the matching Safe method, which finds the element by ID and sets its progress mode,
 * colour and bar. Overall progress uses _callStat and _progressCalcTimer: OnStartCall sizes
 * progressBar from the average time of earlier calls, OnCompleteCall and OnBreakCall record the
 * outcome and stop the timer, and StartStatus and StopStatus set and clear IsRunning around a run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmShared;
using nmProjInfo;
using nmShared2;
using nmWinControls;
using nmSharedConst;
using System.Xml.Linq;
using Microsoft.Win32;
using System.Drawing.Imaging;
using nmMUI;

namespace nmChart
{
    public partial class nmChartCtl : UserControl
    {
        #region Перерисовать линии между файлами передачи
        /// <summary>
        /// Перерисовать линии между файлами передачи
        /// </summary>
        /// <param name="from">Управляющий элемент из которого проводится линия</param>
        /// <param name="to">Управляющий элемент в котором проводится линия</param>
        protected void DrawLineBetweenTransferFiles(nmChartElemCtl from, nmChartElemCtl to)
        {
            // The line always has six points: the exit point on the source control, a short
            // horizontal stub, two detour corners on a routing row, a point in front of the
            // target, and the target's left edge.
            PolyLine line = new PolyLine(6);
            line.ToControl = to;
            line.FromControl = from;
            // The type depends only on the original source. A model input file gives In2In, where
            // the line leaves from the left side. Anything else gives Out2In, where it leaves from
            // the right.
            line.Type = from.ElemIndex.Type == nmProjInfoElemType.ModelFileIn ? PolyLineType.In2In : PolyLineType.Out2In;

            nmDataFileInfo nmParam = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(from.ElemIndex);

            nmFileType CurrType;

            // Finds the model that owns the source data file, so the line can start from the model
            // itself when that side of the model is collapsed.
            nmModelInfo mInfo = m_ProjInfo.DataFileInfoToModelInfo(nmParam, out CurrType);
            nmChartElemCtl m = ElemByID((int)mInfo.ID);


            bool bExpanded = false;

            // если это вход и его модель не развернута, то будем отрисовывать линию от модели
            if (from.ElemIndex.Type == nmProjInfoElemType.ModelFileIn)
            {
                // bExpanded is true when the model's input side is not expanded. The source file
                // control is then hidden behind the model, so the model becomes the start of the
                // line.
                bExpanded = !m.LeftExpanded;
            }
            else
                // если это выход и его модель не развернута, то будем отрисовывать линию от модели
                if (from.ElemIndex.Type == nmProjInfoElemType.ModelFileOut)
            {
                bExpanded = !m.RightExpanded;
            }

            // The level is taken before any swap, so the routing row below always belongs to the
            // original source control.
            int fromLevel = from.Level;

            // Если контрол откуда начало соединения находится в столбце правее,
            // чем контрол куда линия проводится, то переставляем их   
            if (from.ColumnIndex > to.ColumnIndex)
            {
                // The swap keeps the drawing left to right. The override from bExpanded further
                // down runs after the swap and still replaces the start with the model control.
                nmChartElemCtl tmp = to;
                to = from;
                from = tmp;
            }

            System.Drawing.Point from_pt = System.Drawing.Point.Empty;
            System.Drawing.Point to_pt = System.Drawing.Point.Empty;

            // дополнительное смещение от контрола (справа)
            int iInFromXOffset = RectangleOffset;
            // дополнительное смещение от контрола (слева)
            int iInToXOffset = RectangleOffset;
            // существует ли управляющий контрол на пути прохождения линий
            bool ctrl_intersected = true;
            Point pt1 = new Point(0, 0);
            Point pt2 = new Point(0, 0);
            Point pt3 = new Point(0, 0);
            Point pt4 = new Point(0, 0);
            // Extra gap, in pixels, between the vertical detour segment and the RectangleOffset
            // margin in front of the target.
            int iDelta = 6;
            if (bExpanded == true)
            {
                line.FromControl = from = m;
            }

            SetSpaceBetweenControls(line, true);

            if (PolyLineType.Out2In == line.Type)
            {
                // если у откуда рисовать линию вывод
                from_pt.X = from.Right; // выводим линию со смещением к концу
                // For Out2In the stub goes right from the right edge. For In2In it goes left from
                // the left edge. Both use the same RectangleOffset length.
                to_pt.X = from_pt.X + iInFromXOffset; // немного значит заранее (от контрола)
            }
            else // le: Вход - вход
            {
                from_pt.X = from.Left;
                to_pt.X = from_pt.X - iInFromXOffset; // немного значит заранее (от контрола)
            }

            // выводим прямую горизонтальную линию по середине
            from_pt.Y = from.Top + from.Height / 2;
            to_pt.Y = from_pt.Y;
            pt1.X = to_pt.X;

            // Both detour corners share one X, just in front of the target. Example: to.Left = 300
            // and RectangleOffset = 10 give X = 300 - 10 - 6 = 284.
            pt2.X = pt3.X = to.Left - iInToXOffset - iDelta;

            if (from.TopLevel && to.TopLevel)
            {
                // When both controls are top level, the routing row runs above the source level's
                // band: its centre, minus half its height, minus the margin.
                pt1.Y = (int)centers[fromLevel] - (int)heights[fromLevel] / 2 - RectangleOffset;
            }
            else
            {
                // Otherwise the routing row first goes below the source level's band. It may be
                // replaced by a straight run at the stub's height further down.
                pt1.Y = RectangleOffset + (int)centers[fromLevel] + (int)heights[fromLevel] / 2;

                // A horizontal band RectangleOffset high on each side of the stub's height,
                // reaching to the detour X. It tests whether a straight run would cross a
                // displayed element.
                Rectangle rect1 = Rectangle.FromLTRB(to_pt.X, to_pt.Y - RectangleOffset, pt2.X, to_pt.Y + RectangleOffset);

                ctrl_intersected = false;

                foreach (Control c in pnlMain.Controls)
                {
                    if (c is nmChartElemCtl)
                    {
                        nmChartElemCtl ctrl = (nmChartElemCtl)c;
                        if (ctrl.Display && rect1.IntersectsWith(ctrl.Bounds))
                        {
                            ctrl_intersected = true;
                            break;
                        }
                    }
                }

                if (!ctrl_intersected)
                {
                    if ((from.ColumnIndex != to.ColumnIndex))
                    {
                        // Nothing displayed lies in the way and the controls are in different
                        // columns, so all corners are placed on the stub's line. pt3 and pt4 are
                        // reset to the target's middle just below, which leaves a single vertical
                        // jog at the detour X.
                        pt1.Y = pt2.Y = pt3.Y = pt4.Y = to_pt.Y;
                    }
                }
            }

            // устанавливаем точку контрола, куда будет рисоваться линия
            pt4.X = to.Left;
            pt4.Y = to.Top + to.Height / 2;
            // The last segment enters the target horizontally at its vertical centre.
            pt3.Y = pt4.Y;

            // аппроксимируем линии соединения
            pt2.Y = pt1.Y;
            System.Drawing.Rectangle rect;
            // The rectangle spans from the stub's height to the routing row, whichever is higher.
            // It tests whether the vertical leg plus the row crosses any element. Unlike the first
            // test, this one does not check Display.
            if (pt2.Y < to_pt.Y)
                rect = Rectangle.FromLTRB(to_pt.X, pt2.Y - RectangleOffset, pt2.X, to_pt.Y + RectangleOffset);
            else
                rect = Rectangle.FromLTRB(to_pt.X, to_pt.Y - RectangleOffset, pt2.X, pt2.Y + RectangleOffset);

            ctrl_intersected = false;
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctrl = (nmChartElemCtl)c;
                    if (rect.IntersectsWith(ctrl.Bounds))
                    {
                        ctrl_intersected = true;
                        break;
                    }
                }
            }

            // AutoScrollPosition is zero or negative when scrolled. Subtracting it turns on-screen
            // positions into positions in the whole scrolled area. Example: scrolled down 100, so
            // the position is (0,-100); a source with middle Y 50 gives from_pt.Y 150.
            Size sz = new Size(pnlMain.AutoScrollPosition);
            from_pt -= sz;
            to_pt -= sz;
            // pt1 and pt2 only have X shifted here. Their Y was computed above and is left
            // unchanged.
            pt1.X -= sz.Width;
            pt2.X -= sz.Width;
            pt3 -= sz;
            pt4 -= sz;

            if (!ctrl_intersected)
            {
                // уменьшаем ненужные линии
                pt1 = to_pt;
                pt1.Y += 1;
                pt2.Y = pt1.Y;
            }

            // рисуем линии
            line.AddPoint(from_pt);
            line.AddPoint(to_pt);
            line.AddPoint(pt1);
            line.AddPoint(pt2);
            line.AddPoint(pt3);
            line.AddPoint(pt4);

            line.Width = PolyLine.FileTransferLineWidth;
            line.Color = PolyLine.FileTranferLineColor;

            // Keeping the line in m_Lines lets RedrawNodes paint it again on later paints. The
            // immediate draw here shows it at once using a temporary Graphics that is disposed
            // straight away.
            m_Lines.Add(line);
            using (Graphics g = pnlMain.CreateGraphics())
                line.Draw(g, pnlMain.AutoScrollPosition);
        }
        #endregion
        #region PlaceNodeBetweenPoints
        /// <summary>
        /// Поместить Node посередине (или приближенно) между двумя точками)
        /// </summary>
        internal void PlaceNodeBetweenPoints(ref nmCircle node, Point pt1, Point pt2)
        {
            // The first try sits 40% of the way from pt1 to pt2, not at the exact midpoint.
            // Example: pt1 (0,0), pt2 (100,50) gives (40,20).
            double rate = 0.5;
            rate -= 0.1;

            Point pt = new Point(pt1.X + Convert.ToInt32(Math.Round((pt2.X - pt1.X) * rate)),
                pt1.Y + Convert.ToInt32(Math.Round((pt2.Y - pt1.Y) * rate)));

            node.Center = pt;
            // If m_Nodes still reports the node as contained after the move, the quarter point is
            // tried next, (25,12) for the example. If it is still contained, the 3/5 point is
            // used, (60,30). Integer division truncates toward zero.
            if (m_Nodes.Contains(node))
            {
                pt.X = pt1.X + (pt2.X - pt1.X) / 4;
                pt.Y = pt1.Y + (pt2.Y - pt1.Y) / 4;
                node.Center = pt;
                if (m_Nodes.Contains(node))
                {
                    pt.X = pt1.X + 3 * (pt2.X - pt1.X) / 5;
                    pt.Y = pt1.Y + 3 * (pt2.Y - pt1.Y) / 5;
                    node.Center = pt;
                }
            }
        }
        #endregion
        #region RedrawNodes
        /// <summary>
        /// Nodes are painted first and lines after them, both shifted by the current scroll
        /// position, so lines end up on top of nodes.
        /// </summary>
        protected void RedrawNodes(Graphics g)
        {
            foreach (nmCircle node in m_Nodes)
            {
                node.Draw(g, pnlMain.AutoScrollPosition);
            }

            foreach (PolyLine line in m_Lines)
            {
                line.Draw(g, pnlMain.AutoScrollPosition);
            }
        }
        #endregion //RedrawNodes

        #region ShowTransfersForNode
        /// <summary>
        /// Fills VarListForm with the variables carried by the node's line and shows it as a modal
        /// dialog. The first branch needs the source to be a model and the second needs it to be a
        /// data file, so at most one dialog opens per call.
        /// </summary>
        internal void ShowTransfersForNode(nmCircle node)
        {
            // Clearing first keeps variables from an earlier node out of this list.
            VarListForm.Clear();

            object obj;

            if (node.line.ToControl.ElemIndex.Type == nmProjInfoElemType.ModelFileIn &&
                node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.Model)
            {
                obj = m_ProjInfo.ElemFromIndex(node.line.ToControl.ElemIndex);
                // A missing target file closes the method quietly and shows no dialog.
                if (obj == null) return;

                nmDataFileInfo DataFile = (nmDataFileInfo)obj;

                //------------------------------------------------------------
                // Определяем обозначение и направление стрелки передачи переменных

                if (node.line.Type == PolyLineType.In2In) // ввод - ввод
                {
                    VarListForm.Title = nmMUISupport.cs_nmChart_VarListForm_Title_In2In;
                    VarListForm.Arrow = ArrowType.DoubleArrow;
                }
                else
                {
                    VarListForm.Title = nmMUISupport.cs_nmChart_VarListForm_Title_Other;
                    VarListForm.Arrow = ArrowType.LeftArrow;
                }
                //----------------------------------------------------------------

                nmModelInfo SourceModel = (nmModelInfo)m_ProjInfo.ElemFromIndex(node.line.FromControl.ElemIndex);

                VarListForm.Source = SourceModel.Name;
                VarListForm.Destination = DataFile.Name;

                PolyLine line = node.line;
                // смотрим параметры файла назначения
                foreach (nmFileParamInfo fpi in DataFile.Params)
                {
                    // Only input parameters of the target file are listed, and only those whose
                    // referenced parameter belongs to the same model as the source, compared
                    // through Indexes[0].
                    if (nmFileParamType.In == fpi.Type) // нашли входной параметр
                        if (node.line.FromControl.ElemIndex.Indexes[0] == m_ProjInfo.IdToIndex(fpi.RefID).Indexes[0])
                        {
                            // если это входной параметр файла, то он должен ссылаться на выходной

                            nmProjInfoElemIndex iindex = m_ProjInfo.IdToIndex(fpi.RefID);

                            if (line.FromControl.ElemIndex.Indexes[0] == iindex.Indexes[0])
                            {
                                // если это вход на вход и искомый параметр
                                // находится в файле ввода или это вывод из выхода и искомый		
                                // параметр находится в файле вывода, то он нам нужен

                                if ((line.Type == PolyLineType.In2In && nmProjInfoElemType.ModelFileInParam == iindex.Type) ||
                                     (PolyLineType.Out2In == line.Type && nmProjInfoElemType.ModelFileOutParam == iindex.Type))
                                {
                                    nmFileParamInfo fpiOut = (nmFileParamInfo)m_ProjInfo.ElemFromID(fpi.RefID);
                                    // The display name comes from the target-side parameter, but
                                    // the description comes from the source parameter it refers
                                    // to.
                                    VarListForm.AddVariable(m_ProjInfo.ParamGetDisplayName(fpi, false), fpiOut.Description);
                                }
                            }
                        }
                }
                VarListForm.ShowDialog(this.ParentForm);
            }

            //==============================================================

            if (node.line.ToControl.ElemIndex.Type == nmProjInfoElemType.ModelFileIn || node.line.ToControl.ElemIndex.Type == nmProjInfoElemType.ModelFileOut)
            {
                // File-to-file links, for example a model's file joined to another file. Here the
                // referenced parameter must lie in the exact source file, so both Indexes[0] and
                // Indexes[1] are compared.
                if (node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.ModelFileIn || node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.ModelFileOut)
                {
                    obj = m_ProjInfo.ElemFromIndex(node.line.ToControl.ElemIndex);
                    if (obj == null)
                        return;

                    // Despite its name, DFromInfo is the target file, and its parameters are
                    // scanned. DataFile is the source.
                    nmDataFileInfo DFromInfo = (nmDataFileInfo)obj;
                    nmDataFileInfo DataFile = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(node.line.FromControl.ElemIndex);

                    VarListForm.Source = DataFile.Name;
                    VarListForm.Destination = DFromInfo.Name;

                    //------------------------------------------------------------
                    // Определяем обозначение и направление стрелки передачи переменных

                    if (node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.ModelFileIn) // ввод - файл
                    {
                        VarListForm.Title = nmMUISupport.cs_nmChart_VarListForm_Title_In2In;
                        VarListForm.Arrow = ArrowType.DoubleArrow;
                    }
                    else
                    {
                        VarListForm.Title = nmMUISupport.cs_nmChart_VarListForm_Title_Other;
                        VarListForm.Arrow = ArrowType.LeftArrow;
                    }
                    //----------------------------------------------------------------
                    // смотрим параметры файла назначения
                    foreach (nmFileParamInfo fpi in DFromInfo.Params)
                    {
                        if (nmFileParamType.In == fpi.Type) // нашли входной параметр
                        {
                            nmProjInfoElemIndex iindex = m_ProjInfo.IdToIndex(fpi.RefID);
                            // если это входной параметр файла, то он должен ссылаться на выходной
                            if (node.line.FromControl.ElemIndex.Indexes[0] == iindex.Indexes[0] &&
                                node.line.FromControl.ElemIndex.Indexes[1] == iindex.Indexes[1])
                            {
                                // если это вход на вход и искомый параметр
                                // находится в файле ввода или это вывод из выхода и искомый		
                                // параметр находится в файле вывода, то он нам нужен

                                if ((node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.ModelFileIn && iindex.Type == nmProjInfoElemType.ModelFileInParam) ||
                                     (node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.ModelFileOut && iindex.Type == nmProjInfoElemType.ModelFileOutParam))
                                {
                                    nmFileParamInfo fpiOut = (nmFileParamInfo)m_ProjInfo.ElemFromID(fpi.RefID);
                                    VarListForm.AddVariable(m_ProjInfo.ParamGetDisplayName(fpi, false), fpiOut.Description);
                                }
                            }
                        }
                    }
                    VarListForm.ShowDialog(this.ParentForm);
                }
            }
        }
        #endregion

        #region WndProc
        /// <summary>
        /// Прокрутка панели диаграммы колесом мыши
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // WM_MOUSEWHEEL
            if (m.Msg == 0x020A)
            {
                // WParam's high 16 bits hold the signed wheel delta. The arithmetic shift keeps
                // the sign, so rolling the wheel away from the user gives a positive value and
                // scrolls the panel up by one line.
                int delta = unchecked((int)m.WParam.ToInt64()) >> 16;
                // WM_VSCROLL: SB_LINEUP при прокрутке вверх, SB_LINEDOWN при прокрутке вниз
                nmWin32.SendMessage(pnlMain.Handle, 0x0115u, delta > 0 ? 0 : 1, IntPtr.Zero);
            }
            // The base handler still runs, so the wheel message is also handled normally after the
            // panel has scrolled.
            base.WndProc(ref m);
        }
        #endregion // WndProc

        #region AddElem
        /// <summary>
        /// Добавить элемент диаграммы на панель
        /// </summary>
        /// <param name="uiElemID">ID элемента проекта</param>
        /// <param name="bVisible">Отображать ли элемент</param>
        /// <param name="nmceaArrows">Стрелки элемента</param>
        /// <param name="bSelected">Выделен ли элемент</param>
        protected nmChartElemCtl AddElem(uint uiElemID, bool bVisible, nmChartElemArrows nmceaArrows, bool bSelected = false)
        {
            // Each new element has its click, expand, collapse, progress, verb and property-change
            // events wired to this chart's handlers. Its inner panel's paint is also wired, so the
            // chart can paint over it.
            nmChartElemCtl elem = new nmChartElemCtl(m_ProjInfo, uiElemID, ImageList, false, nmceaArrows);
            elem.Selected = bSelected;
            elem.BorderStyle = BorderStyle.FixedSingle;
            elem.ElemClick += new ElemClickHandler(Controls_ElemClick);
            elem.ElemDoubleClick += new ElemDoubleClickHandler(Controls_ElemDoubleClick);
            elem.ElemExpand += new ElemExpandHandler(Controls_ElemExpand);
            elem.ElemCollapse += new ElemCollapseHandler(Controls_ElemCollapse);
            elem.Progress += new ProgressEventHandler(Controls_Progress);
            elem.ElemVerb += new ElemVerbEventHandler(Controls_ElemVerb);
            elem.ElemPropertyChanged += new ElemPropertyChangedEventHandler(Controls_ElemPropertyChanged);
            elem.SubscribeInnerPanelPaint(new PaintEventHandler(Controls_Paint));
            // The element is added to pnlMain even when it is not displayed. Loops over
            // pnlMain.Controls therefore see hidden elements as well.
            elem.Display = bVisible;
            pnlMain.Controls.Add(elem);
            return elem;
        }
        #endregion // AddElem

        #region CtrlsStatus
        /// <summary>
        /// Запомнить состояние развернутости элементов диаграммы
        /// </summary>
        private List<CtrlStatus> CreateCtrlsCurrentStatusList()
        {
            // Records each element's left and right expanded state, keyed by ElemID, so a rebuild
            // can restore them.
            List<CtrlStatus> ctrls = new List<CtrlStatus>();
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctrl = (nmChartElemCtl)c;
                    CtrlStatus status = new CtrlStatus();
                    status.uiID = ctrl.ElemID;
                    status.bLeftExp = ctrl.LeftExpanded;
                    status.bRightExp = ctrl.RightExpanded;
                    ctrls.Add(status);
                }
            }
            return ctrls;
        }

        /// <summary>
        /// Восстановить состояние развернутости элементов диаграммы
        /// </summary>
        /// <param name="ctrls">Сохраненные состояния элементов</param>
        private void SetCtrlsStatusFromList(List<CtrlStatus> ctrls)
        {
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctrl = (nmChartElemCtl)c;
                    // Find returns the first saved entry for the ID. Elements new since the
                    // snapshot have no entry and keep their default state.
                    CtrlStatus status = ctrls.Find(cs => cs.uiID == ctrl.ElemID);
                    // Hidden elements, and sides without a visible expander, are skipped, so the
                    // saved flag only goes where the user could have set it.
                    if (status != null && ctrl.Visible)
                    {
                        if (ctrl.LeftExpanderVisible)
                            ctrl.LeftExpanded = status.bLeftExp;
                        if (ctrl.RightExpanderVisible)
                            ctrl.RightExpanded = status.bRightExp;
                    }
                }
            }
        }
        #endregion // CtrlsStatus

        #region RecreateControls
        /// <summary>
        /// Пересоздать элементы диаграммы
        /// </summary>
        protected void RecreateControls()
        {
            // Reentrancy guard. A call made while a rebuild is running, for example from an event
            // during drawing, returns at once.
            if (m_bRedrawIsGoing)
                return;

            // The snapshot must be taken before Clear removes the old controls. It is applied to
            // the new controls in finally.
            List<CtrlStatus> ctrlsStatus = CreateCtrlsCurrentStatusList();

            bool bRedrawIsGoing = m_bRedrawIsGoing;
            m_bRedrawIsGoing = true;

            AllFilesDisplayed = false;
            ModelsPlaced = false;
            m_Nodes.Clear();
            m_Lines.Clear();
            InOutLines.Clear();
            // The scroll is reset to the origin first, so positions set while drawing are not
            // shifted by an old scroll offset.
            pnlMain.AutoScrollPosition = new Point(0, 0);

            // Transfer and parameter buttons are released and disabled along with the files
            // button, because their state belonged to the old elements.
            btnTransfer.Pushed = false;
            EnableButton(btnTransfer, false);
            btnParams.Pushed = false;
            EnableButton(btnParams, false);
            EnableButton(btnFiles, false);

            ModelColumns.Clear();
            try
            {
                pnlMain.SuspendLayout();
                Clear();

                // In the integrated status state only the status layout is drawn. The return still
                // runs finally, so expansion, layout and the guard are restored.
                if (nmChartState.StatusIntegrated == state)
                {
                    DrawProjForStatus();
                    AlignCenterModels();
                    return;
                }

                // With no project or no models the panel stays empty after Clear. Otherwise the
                // state becomes Normal and the whole project is drawn, starting from a root index
                // of type Proj.
                if (m_ProjInfo != null && m_ProjInfo.Models.Count > 0)
                {
                    state = nmChartState.Normal;
                    m_nmpieiIndex = new nmProjInfoElemIndex();
                    m_nmpieiIndex.Type = nmProjInfoElemType.Proj;
                    DrawProj(m_nmpieiIndex);
                    AlignCenterModels();
                    // Transfer lines are placed after AlignCenterModels, so they use the final
                    // positions of the models.
                    RuleTransferLines();
                }
            }
            finally
            {
                SetCtrlsStatusFromList(ctrlsStatus);
                pnlMain.ResumeLayout(true);
                // Restores the flag as it was on entry. Because of the guard at the top, that
                // value is false.
                m_bRedrawIsGoing = bRedrawIsGoing;
            }
        }
        #endregion // RecreateControls

        #region RegSaveSettings
        /// <summary>
        /// Запись настроек в реестр
        /// </summary>
        /// <param name="regKey"></param>
        public void RegSaveSettings(RegistryKey regKey)
        {
        }
        #endregion //RegSaveSettings
        /// <summary>
        /// Регистрация параметров
        /// </summary>
        /// <param name="regKey"></param>
        public void RegLoadSettings(RegistryKey regKey)
        {
        }

        /// <summary>
        /// Обновление проекта
        /// </summary>
        /// <param name="nmpiProjInfo"></param>
        public void ProjInfoUpdate(nmProjInfoCls nmpiProjInfo)
        {
            Cursor.Current = Cursors.WaitCursor;
            SetRedraw(false);
            try
            {
                // The chart works on the result of CreateCopy from here on, not on the passed
                // object. Call statistics are cleared because earlier timings may not fit the new
                // project.
                m_ProjInfo = nmpiProjInfo.CreateCopy();
                _callStat.Clear();

                RecreateControls();

                // When the control is hidden, the controls are still rebuilt but Redraw is
                // skipped. The finally block still restores the cursor and re-enables redraw.
                if (!Visible)
                {
                    return;
                }

                Redraw();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Максимальная продолжительность расчета модели
        /// </summary>
        /// <param name="iModelID">ID модели</param>
        /// <param name="MinValue">0</param>
        /// <param name="MaxValue">Это время с момента запуска до получения ответа об окончании расчета
        /// Округлить и умножить на 2 чтобы было наверняка</param>
        public void SetTimeLimitsForModel(long iModelID, int MinValue, int MaxValue)
        {
            // A nonzero ID sets the full range for that one model and restarts its bar from zero.
            // An unknown ID is ignored.
            if(iModelID != 0)
            {
                /*находим этот элемент блок диаграммы*/
                nmChartElemCtl m = ElemByID((int)iModelID);
				if(m != null)
				{
                    m.ProgressMinimum = MinValue;
                    m.ProgressMaximum = MaxValue;
                    m.ProgressValue = 0;
                }
            }
            else/*magic = 0, дана информация для всех блок диаграмм*/
            {
                /*у всех блок диаграмм, где оно еще не задано, устанавливается Макс. значение времени
                просчета, необходимое для прогрессбаров*/
                foreach (Control c in pnlMain.Controls)
                {
                    if (c is nmChartElemCtl)
                    {
                        nmChartElemCtl ctrl = (nmChartElemCtl)c;

                        // With ID 0, MinValue is unused. Only elements whose maximum is still 0
                        // get MaxValue, so limits set per model earlier are kept.
                        if (ctrl.ProgressMaximum == 0)
                            ctrl.ProgressMaximum = MaxValue;
                    }
                }
            }
        }

        /// <summary>
        /// Установить для элемента модели текущее время.
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="currentTime"></param>
        public void SetTimeValueForModel(long iModelID, int currentTime)
        {
            // Unknown IDs are ignored. The cast to int means IDs must fit in Int32 to be found.
            nmChartElemCtl ctrl = ElemByID((int)iModelID);
            if (ctrl != null)
                ctrl.ExecutionTime = currentTime;
        }

        /// <summary>
        /// Установить количество итераций в расчете
        /// </summary>
        /// <param name="MaxIterationsCount"></param>
        public void SetMaxIterationsCount(int MaxIterationsCount)
        {
            // Every element gets the same count, hidden ones included.
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctrl = (nmChartElemCtl)c;
                    ctrl.MaxIterationsCount = MaxIterationsCount;
                }
            }
        }

        /// <summary>
        /// Делегат, который выполняется в UI-потоке для отображения состояния модели
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo"></param>
        delegate void IterationModelStatusDelegate(Int32 iModelID, Object additionalInfo);

        /// <summary>
        /// Итерация выполняетсяя в модели
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo"></param>
        public void IterationRunningForModel(int iModelID, Object additionalInfo)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the Safe method, so
                // status changes are applied in the order they arrive.
                Invoke(new IterationModelStatusDelegate(IterationRunningForModelSafe), new Object[] { iModelID, additionalInfo });
                return;
            }
            IterationRunningForModelSafe(iModelID, additionalInfo);
        }

        /// <summary>
        /// Итерация выполняетсяя в модели
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo"></param>
        public void IterationRunningForModelSafe(int iModelID, Object additionalInfo)
        {
            // The Safe variants must run on the UI thread because they change control properties
            // directly.
            nmChartElemCtl elemChrt = ElemByID(iModelID);
            if (elemChrt != null)
            {
                if (additionalInfo != null)
                {
                    nmModelInfo modelInfo = m_ProjInfo.IdToModel((uint)iModelID);

                    // Only loop models use additionalInfo. It must be a dictionary with the keys
                    // "formula", "formula_completed" and "count", and count must be an
                    // nmParamValue. Otherwise the cast or key lookup throws.
                    if (nmModelTypeGuides.Loop == modelInfo.ModelTypeGuid)
                    {
                        Dictionary<string, object> infos;

                        infos = (Dictionary<string, object>)additionalInfo;
                        modelInfo.LoopConditionParam.PredefinedValue = infos["formula"].ToString();
                        modelInfo.LoopConditionParam.Separator = infos["formula_completed"].ToString();
                        // The loop values are stored in the model's LoopConditionParam and
                        // LocalPath fields, and UpdateView makes the element show them.
                        modelInfo.LocalPath = ((nmParamValue)infos["count"]).Val.dbl.ToString();
                        elemChrt.UpdateView();
                    }
                }
                // The running mode is set here. IterationFinishedForModelSafe checks for it and
                // ignores finish signals for elements that are not running.
                elemChrt.ProgressMode = CurrentProgressMode.cpmRunning;
                elemChrt.BackColor = lornetroColor.clrChartColorRunningForModel;
                elemChrt.Refresh();
            }
        }

        /// <summary>
        /// Состояние готовности выполнить расчет в модели
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo"></param>
        public void IterationWaitingForModel(int iModelID, Object additionalInfo)
        {
            if (InvokeRequired)
            {
                Invoke(new IterationModelStatusDelegate(IterationWaitingForModelSafe), new Object[] { iModelID, additionalInfo });
                return;
            }
            IterationWaitingForModelSafe(iModelID, additionalInfo);
        }

        /// <summary>
        /// Состояние готовности выполнить расчет в модели
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo"></param>
        public void IterationWaitingForModelSafe(int iModelID, Object additionalInfo)
        {
            nmChartElemCtl elemChrt = ElemByID(iModelID);
            if (elemChrt != null)
            {
                if (additionalInfo != null)
                {
                    nmModelInfo modelInfo = m_ProjInfo.IdToModel((uint)iModelID);

                    if (nmModelTypeGuides.Loop == modelInfo.ModelTypeGuid)
                    {
                        Dictionary<string, object> infos;

                        infos = (Dictionary<string, object>)additionalInfo;
                        modelInfo.LoopConditionParam.PredefinedValue = infos["formula"].ToString();
                        // While waiting, the completed formula is cleared and the count is shown
                        // as "0", so stale values from the previous iteration disappear.
                        modelInfo.LoopConditionParam.Separator = "";
                        modelInfo.LocalPath = "0";
                        elemChrt.UpdateView();
                    }
                }

                elemChrt.ProgressMode = CurrentProgressMode.cpmWaiting;
                // The element's bar restarts from its minimum for the next iteration.
                elemChrt.ProgressValue = elemChrt.ProgressMinimum;
                elemChrt.BackColor = lornetroColor.clrChartColorWaitingForModel;
                elemChrt.Refresh();
            }
        }

        /// <summary>
        /// Выполнение расчета в модели окончено
        /// </summary>
        /// <param name="iModelID"></param>
        public void IterationFinishedForModel(int iModelID)
        {
            if (InvokeRequired)
            {
                Invoke(new IterationModelStatusDelegate(IterationFinishedForModelSafe), new Object[] { iModelID, null });
                return;
            }
            IterationFinishedForModelSafe(iModelID, null);
        }

        /// <summary>
        /// Выполнение расчета в модели окончено
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo"></param>
        private void IterationFinishedForModelSafe(int iModelID, Object additionalInfo)
        {
            nmChartElemCtl elemChrt = ElemByID(iModelID);

            // Finish signals for unknown elements, or for elements not in running mode, are
            // dropped. This keeps a late finish from overwriting a waiting or reconnect state.
            if (elemChrt == null || CurrentProgressMode.cpmRunning != elemChrt.ProgressMode)
                return;
            if (elemChrt != null)
            {
                elemChrt.ProgressMode = CurrentProgressMode.cpmStopped;
                elemChrt.IterationFinished();
                elemChrt.BackColor = lornetroColor.clrChartColorFinishedForModel;
                elemChrt.Refresh();
            }
        }

        /// <summary>
        /// Получен сигнал, что необходимо ожидать переподключения к компоненту из-за того, что произошел разрыв связи
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="errCode"></param>
        public void IterationWaitReconnectForModel(int iModelID, int errCode)
        {
            if (InvokeRequired)
            {
                Invoke(new IterationModelStatusDelegate(IterationWaitReconnectForModelSafe), new Object[] { iModelID, errCode });
                return;
            }
            IterationWaitReconnectForModelSafe(iModelID, (Object)errCode);
        }

        /// <summary>
        /// Получен сигнал, что необходимо ожидать переподключения к компоненту из-за того, что произошел разрыв связи
        /// </summary>
        /// <param name="iModelID"></param>
        /// <param name="additionalInfo">Код ошибки</param>
        private void IterationWaitReconnectForModelSafe(int iModelID, Object additionalInfo)
        {
            // The unboxing cast needs an int. Both callers pass the error code boxed as int.
            int errCode = (int)additionalInfo;

            nmChartElemCtl elemChrt = ElemByID(iModelID);
            if (elemChrt != null)
            {
                elemChrt.ProgressMode = CurrentProgressMode.cpmWaitReconnect;
                // The current iteration is closed just as on a normal finish, but the mode becomes
                // WaitReconnect instead of stopped.
                elemChrt.IterationFinished();
                // Error code 24 selects the schedule variant of the reconnect colour, and any
                // other code selects the plain reconnect colour.
                elemChrt.BackColor = (24 == errCode)
                                            ? lornetroColor.clrChartColorWaitReconnectSchedule
                                            : lornetroColor.clrChartColorWaitReconnect;
                elemChrt.Refresh();
            }
        }

        #region StopCalcTimer
        /// <summary>
        /// Stops the estimated-progress timer and fills the overall bar. The UI thread then sleeps
        /// for one timer interval so the full bar is visible before anything resets it.
        /// </summary>
        private void StopCalcTimer()
        {
            if (_progressCalcTimer.Enabled)
                _progressCalcTimer.Stop();

            if (progressBar.Value != progressBar.Maximum)
            {
                progressBar.Value = progressBar.Maximum;
                progressBar.Refresh();
                System.Threading.Thread.Sleep((int)_progressCalcTimer.Interval);
            }
        }
        #endregion // StopCalcTimer

        #region OnStartCall
        public void OnStartCall()
        {
            // сначала на всех моделях скидываем прогрессбары,
            // а потом запускаем новый счет
            DropAllProgressBars();

            // Starting the statistics marks the beginning of this call. Its duration feeds the
            // average used by later calls.
            _callStat.Start();

            progressBar.Minimum = 0;
            // With completed calls, the bar's maximum is the rounded average call time in ms. With
            // none, it is a nominal 100 per model, for example 300 for three models.
            if (null != m_ProjInfo)
                progressBar.Maximum = _callStat.CompletedCalls > 0
                                        ? (int)Math.Round(_callStat.AverageCompletedMillisecods)
                                        : 100 * m_ProjInfo.Models.Count;

            if (_callStat.CompletedCalls > 0)
            {
                _counter = 0;
                // An average above Int32.MaxValue cannot be used as an integer range. The
                // statistics are reset and restarted, and no timer runs for this call.
                if (_callStat.AverageCompletedMillisecods > Int32.MaxValue)
                {
                    SharedLog.AddToLogAssertIf("nmChartCtl.OnStartCall. _callStat.AverageCompletedMillisecods > int.MaxValue. Недопустимо, будет принудительно инициализировано.", true);
                    _callStat.Clear();
                    _callStat.Start();
                    return;
                }
                // Short calls, under 2 s, get about one step per 20 ms, at least 1: an average of
                // 1500 ms gives 75 steps. Longer calls get one step per pixel of bar width, at
                // least 200.
                int iStepsCount = _callStat.AverageCompletedMillisecods < 2000f
                                    ? Math.Max(1, (int)_callStat.AverageCompletedMillisecods / 20)
                                    : progressBar.Width > 200 ? progressBar.Width : 200;
                // The interval is average time divided by steps, at least 1 ms. Example: a 5000 ms
                // average with a 300 px bar gives about 16.7 ms per tick.
                _progressCalcTimer.Interval = Math.Max(1.0, _callStat.AverageCompletedMillisecods / iStepsCount);
                _progressCalcTimer.Start();
            }
        }
        #endregion // OnStartCall




        public void OnCompleteCall()
        {
            // While running, with known timings and the timer already stopped, a completion is not
            // recorded again.
            if (IsRunning && (0 < _callStat.CompletedCalls) && !_progressCalcTimer.Enabled) 
                    return;

            // Recording the completion updates the average that OnStartCall uses to size the next
            // run's progress.
            _callStat.Complete();

            StopCalcTimer();
        }

        public void OnBreakCall()
        {
            // Same skip rule as OnCompleteCall, but a break is recorded instead of a completion.
            if (IsRunning && ((0 < _callStat.CompletedCalls) && !_progressCalcTimer.Enabled))
                return;

            _callStat.Break();

            StopCalcTimer();
        }

        #region DropAllProgressBars
        public void DropAllProgressBars()
        {
            // bProcessSleep is set when any bar was part-way. Only then does the method pause, so
            // the user briefly sees the bars full.
            bool bProcessSleep = false;
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctrl = (nmChartElemCtl)c;
                    // Only bars strictly between minimum and maximum are filled. Empty and already
                    // full bars are left for the reset loop below.
                    if ((ctrl.ProgressValue < ctrl.ProgressMaximum) && (ctrl.ProgressValue > ctrl.ProgressMinimum))
                    {
                        bProcessSleep = true;
                        ctrl.ProgressValue = ctrl.ProgressMaximum;
                    }
                }
            }

            if ((progressBar.Value > progressBar.Minimum) && (progressBar.Value < progressBar.Maximum))
            {
                progressBar.Value = progressBar.Maximum;
                progressBar.Refresh();
                bProcessSleep = true;
            }

            if (bProcessSleep)
            {
                // Blocks the current thread for about 200 ms, then DoEvents pumps queued messages
                // so the full bars are painted before they are reset.
                System.Threading.Thread.CurrentThread.Join(200);
                Application.DoEvents();
            }

            // All element bars, hidden ones included, end at their minimum whatever state they
            // were in.
            foreach (Control c in pnlMain.Controls)
            {
                if (c is nmChartElemCtl)
                {
                    nmChartElemCtl ctrl = (nmChartElemCtl)c;
                    ctrl.ProgressValue = ctrl.ProgressMinimum;
                }
            }

            // The check avoids setting the overall bar when it is already at its minimum.
            if (progressBar.Value != progressBar.Minimum)
            {
                progressBar.Value = progressBar.Minimum;
            }
        }
        #endregion // DropAllProgressBars

        #region StartStatus
        public void StartStatus()
        {
            // иницилиализируем прогрессбары
            foreach (Control ctrl in pnlMain.Controls)
            {
                if (ctrl is nmChartElemCtl)
                    ((nmChartElemCtl)ctrl).InitProgressBar();
            }
            // IsRunning is also read by OnCompleteCall and OnBreakCall to decide whether to skip
            // recording.
            IsRunning = true;
        }
        #endregion // StartStatus

        #region StopStatus
        public void StopStatus(bool calculationFinished)
        {
            _counter = 0;
            
            // A stop counts as a broken call, unless the skip rule in OnBreakCall applies, and the
            // timer is stopped.
            OnBreakCall();
            
            DropAllProgressBars();

            // Bars are always reset. IsRunning is cleared only when the whole calculation has
            // finished, so a stop with false leaves the chart in running state.
            if (calculationFinished)
            {
                IsRunning = false;
            }
        }
        #endregion // StopStatus


        #region SetReadinessStages
		public void SetReadinessStages(uint idModel, nmModelInfo.ReadinessStages stage)
        {
            nmChartElemCtl element = ElemByID((int)idModel);
            // Unknown IDs return before the project is touched, so the stage is written only for
            // models that have an element on the chart.
            if (element == null)
                return;
            nmModelInfo model = m_ProjInfo.Models[idModel];
            // The stage is stored in the model entry of m_ProjInfo and on the element, and
            // Invalidate repaints this control.
            element.Stage = model.Stage = stage;
            Invalidate();
        }
        #endregion // SetReadinessStages

        #region ExportChart
        /// <summary>
        /// The save dialog belongs to this control, but the bitmap is rendered from the chart
        /// passed in, which may be a different control.
        /// </summary>
        public void ExportChart(nmChartCtl chart)
        {
            saveFileDialog.Filter = nmMUISupport.nmChartCtlExportFormat;
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.FileName = "";
            saveFileDialog.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_SaveFileDialog_Caption);

            if (this.saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The bitmap is rendered before the overwrite prompt, and it is saved as BMP only if
            // that helper returns true.
            Bitmap b = chart.SaveChartToBitmap(true);
            if(nmFileHelper.CheckFileExistsAndPrompOverWrite(
                this, saveFileDialog.FileName) == true)
            {
                b.Save(saveFileDialog.FileName, ImageFormat.Bmp);
            }
        }
        #endregion
        #region IsStartStopLabelsVisible
        /// <summary>
        /// Hidden start and stop labels count as zero width, so exported sizes leave no room for
        /// them.
        /// </summary>
        private int lblStartWidth
        {
            get
            {
                return isStartStopLabelsVisible ? lStart.Width : 0;
            }
        }
        private int lblStopWidth
        {
            get
            {
                return isStartStopLabelsVisible ? lStop.Width : 0;
            }
        }
        /// <summary>
        /// The setter allows for labels that are not yet created and still stores the flag. The
        /// width getters above read that flag, not the labels' Visible property.
        /// </summary>
        private bool isStartStopLabelsVisible
        {
            get
            {
                return _isStartStopLabelsVisible;
            }
            set
            {
                if (lStart != null)
                    lStart.Visible = value;
                if (lStop != null)
                    lStop.Visible = value;
                _isStartStopLabelsVisible = value;
            }
        }
		#endregion IsStartStopLabelsVisible
        /// <summary>
        /// With currentState true, it measures displayed elements in scrolled-area coordinates, for
        /// example Right 400 at scroll X -100 gives 500. Margins of 2 * _iOffsetLarge, the label
        /// widths and the toolbar height are then added.
        /// </summary>
        Size GetChartDimensions(bool currentState)
        {
            Size sizeChart = new Size(0, 0);
            if (currentState)
            {
                foreach (Control c in pnlMain.Controls)
                {
                    if (c is nmChartElemCtl)
                    {
                        nmChartElemCtl ctrl = (nmChartElemCtl)c;
                        if (ctrl.Display)
                        {
                            if ((ctrl.Right - this.pnlMain.AutoScrollPosition.X) > sizeChart.Width)
                            {
                                sizeChart.Width = ctrl.Right - this.pnlMain.AutoScrollPosition.X;
                            }
                            if ((ctrl.Bottom - this.pnlMain.AutoScrollPosition.Y) > sizeChart.Height)
                            {
                                sizeChart.Height = ctrl.Bottom - this.pnlMain.AutoScrollPosition.Y;
                            }
                        }
                    }
                }
                sizeChart.Width += 2 * _iOffsetLarge + lblStartWidth + lblStopWidth;
                sizeChart.Height += 2 * _iOffsetLarge + tbrToolBar.Height;
            }
            else
            {
                // With currentState false, the size is estimated from ModelColumns. The first
                // element of the last column gives the element size, so that column must not be
                // empty. With no columns the result stays 0 by 0.
                if (ModelColumns.Count > 0)
                {
                    nmChartElemCtl[] models = (nmChartElemCtl[])ModelColumns[ModelColumns.Count - 1];
                    // Example: 3 columns, width 120, _iOffsetLarge 10 gives 360 + 3*10*2 + 40 =
                    // 460.
                    sizeChart.Width = models[0].Width * ModelColumns.Count +
                        3 * _iOffsetLarge * (ModelColumns.Count - 1) + 2 * _iOffsetLarge * 2;

                    int maxModels = 0;
                    foreach (nmChartElemCtl[] column in ModelColumns)
                    {
                        if (maxModels < column.Length)
                            maxModels = column.Length;
                    }
                    // Height uses the tallest column. Example: element height 40, 4 elements,
                    // offset 10 gives 160 + 2*10*5 = 260.
                    sizeChart.Height = models[0].Height * maxModels + 2 * _iOffsetLarge * (maxModels + 1);
                }
            }
            return sizeChart;
        }
    }
}
