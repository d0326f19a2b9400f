namespace nmChart
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Printing;
	using System.Threading;
	using System.Timers;
	using nmShared;
	using nmShared2;
	using Microsoft.Win32;
	using nmProjInfo;
	using System.Xml.Linq;
	using nmWinControls;
	using System.Drawing.Imaging;

	public partial class nmChartCtl : System.Windows.Forms.UserControl
	{
#if false // Repeats of nmChartCtl.ControlsAndStatus.cs, which is built; only SaveChartToBitmap (below) is built from this file.
		//--------------------------------------------------------------------------
		protected void DrawLineBetweenTransferFiles(nmChartElemCtl from, nmChartElemCtl to)
		{
			PolyLine line = new PolyLine(6);
			line.ToControl = to;
			line.FromControl = from;
			line.Type = (from.ElemIndex.Type == nmProjInfoElemType.etInputFile) ? PolyLineType.In2In : PolyLineType.Out2In;

			nmDataFileInfo FromFile = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(from.ElemIndex);
			nmFileType nmfType;
			nmModelInfo ModelInfo = m_ProjInfo.DataFileInfoToModelInfo(FromFile, out nmfType);
			nmChartElemCtl ModelCtrl = ElemByID((int)ModelInfo.ID);
			bool bRedirectOnModelCtrl = false;
			if (from.ElemIndex.Type == nmProjInfoElemType.etInputFile) bRedirectOnModelCtrl = !ModelCtrl.LeftExpanded;
			else if (from.ElemIndex.Type == nmProjInfoElemType.etOutputFile) bRedirectOnModelCtrl = !ModelCtrl.RightExpanded;

			int from_level = from.Level;

			// Lines are always routed left to right, so the endpoints are swapped when the source
			// sits in a later column; the original source's level is captured first because the
			// swap changes which control is "from".
			if (from.ColumnIndex > to.ColumnIndex)
			{
				nmChartElemCtl tmp = to;
				to = from;
				from = tmp;
            }

			Point from_p = Point.Empty;
			Point from_offset = Point.Empty;
			int from_OffsetX = RectangleOffset;
			int from_OffsetY = RectangleOffset;

			bool correct = true;
			Point under_p1 = new Point(0, 0);
			Point under_p2 = new Point(0, 0);
			Point to_p1 = new Point(0, 0);
			Point to_p2 = new Point(0, 0);

			int minimal_space = 6;

			// When the model's file list on that side is collapsed, the file control is hidden, so
			// the line starts from the model control instead.
			if (bRedirectOnModelCtrl)
			{
				// line from last file
				line.FromControl = from = ModelCtrl;
			}
			SetSpaceBetweenControls(line, true);

			// Out2In lines leave from the right edge of the source, while In2In lines leave from
			// its left edge and step outward to the left.
			if (line.Type == PolyLineType.Out2In)
			{
				from_p.X = from.Right;
				from_offset.X = from_p.X + from_OffsetX;
			}
			else
			{
				from_p.X = from.Left;
				from_offset.X = from_p.X - from_OffsetX;
			}

			from_p.Y = from.Top + from.Height / 2;

			from_offset.Y = from_p.Y;
			under_p1.X = from_offset.X;

			// The vertical drop into the target column sits a fixed offset plus minimal_space to
			// the left of the target, so lines entering the same column do not run along its
			// border.
			under_p2.X = to_p1.X = to.Left - from_OffsetX - minimal_space;
			// When both ends are top-level the horizontal run passes above the source level;
			// otherwise it passes below it, using centers and heights indexed by the source level.
			if (from.TopLevel && to.TopLevel)
			{
				under_p1.Y = (int)centers[from_level] - (int)heights[from_level] / 2 - from_OffsetY;
			}
			else
			{
				under_p1.Y = from_OffsetY + (int)centers[from_level] + (int)heights[from_level] / 2;
				// проверяем возможность провести линию из под пересечения
				Rectangle r = Rectangle.FromLTRB(from_offset.X, from_offset.Y - RectangleOffset, under_p2.X, from_offset.Y + RectangleOffset);
				// If no displayed element lies on the straight path at the source's own height,
				// the line can stay at that height instead of dipping below the level.
				correct = false;
				foreach (Control ctrl in pnlMain.Controls)
				{
					if (ctrl is nmChartElemCtl)
					{
						nmChartElemCtl el = (nmChartElemCtl)ctrl;
						if (el.Display && r.IntersectsWith(el.Bounds))
						{
							correct = true;
							break;
						}
					}
				}
				if (!correct && from.ColumnIndex != to.ColumnIndex)
				{
					under_p1.Y = under_p2.Y = from_offset.Y;
				}
			}


			to_p2.X = to.Left;
			to_p2.Y = to.Top + to.Height / 2;

			to_p1.Y = to_p2.Y;

			under_p2.Y = under_p1.Y;

			// var 1
			Rectangle r2;
			// The rectangle spans the vertical segment from the offset point to the run height,
			// widened by RectangleOffset, so it works whichever way the segment goes.
			if (under_p2.Y < from_offset.Y)
				r2 = Rectangle.FromLTRB(from_offset.X, under_p2.Y - RectangleOffset, under_p2.X, from_offset.Y + RectangleOffset);
			else
				r2 = Rectangle.FromLTRB(from_offset.X, from_offset.Y - RectangleOffset, under_p2.X, under_p2.Y + RectangleOffset);
			// This second test also counts hidden elements, unlike the first, so the detour is
			// kept whenever any control lies in the way.
			correct = false;
			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
				{
					nmChartElemCtl el = (nmChartElemCtl)ctrl;
					if (r2.IntersectsWith(el.Bounds))
					{
						correct = true;
						break;
					}
				}
			}
			// Points were computed from control bounds, which already include the scroll offset;
			// subtracting AutoScrollPosition (zero or negative) turns them into unscrolled chart
			// coordinates, which is what line.Draw expects along with the scroll position.
			Size pt = new System.Drawing.Size(pnlMain.AutoScrollPosition);
			from_p -= pt;
			from_offset -= pt;
			under_p1.X -= pt.Width;
			under_p2.X -= pt.Width;
			to_p1 -= pt;
			to_p2 -= pt;
			// With nothing in the way, the run is moved one pixel below the source height, which
			// keeps the polyline's segments distinct while it stays practically straight.
			if (!correct)
			{
				under_p1 = from_offset;
				under_p1.Y += 1;
				under_p2.Y = under_p1.Y;
			}

			// жестко задаем 5 точек внутрь линии, так как они не
			// требуют для построения знания ситуации на соседних столбцах моделей.
			line.AddPoint(from_p); // точка выхода из исходного файла
			line.AddPoint(from_offset); // точка, отступ на фиксированное расстояние от конца исходного файла
			line.AddPoint(under_p1); // точка пересечения снизу, заглубление на расстояние в пол высоты столбца моделей в под слоя 

			// Справедливо, только когда мы принудительно подводим линию к точке under_p2;

			line.AddPoint(under_p2); // левый отступ (обязательно выравнивается на обязательный отступ)
			line.AddPoint(to_p1); //нулевая точка входа в столбец прием по X, сам Y не изменяется
			line.AddPoint(to_p2); // входной файл

			line.Width = PolyLine.FileTransferLineWidth;
			line.Color = PolyLine.FileTranferLineColor;

			// The line is kept in m_Lines so that RedrawNodes and image export can draw it again,
			// and it is also painted once immediately.
			m_Lines.Add(line);

			using (Graphics g = pnlMain.CreateGraphics())
			{
				line.Draw(g, pnlMain.AutoScrollPosition);
			}
		}

		//---------------------------------------------------------------
		internal void PlaceNodeBetweenPoints(ref nmCircle node, System.Drawing.Point pt1, System.Drawing.Point pt2)
		{
			// The node is placed at 40% of the way from pt1 to pt2; for example, between X=0 and
			// X=100 it lands at X=40.
			double fScale = 0.5;
			fScale -= 0.1;

			System.Drawing.Point ptCenter = new System.Drawing.Point(
				pt1.X + Convert.ToInt32(Math.Round((pt2.X - pt1.X) * fScale)),
				pt1.Y + Convert.ToInt32(Math.Round((pt2.Y - pt1.Y) * fScale)));
			Size sz = new System.Drawing.Size(pnlMain.AutoScrollPosition);

			node.Center = ptCenter;
			// If an equal node is already in m_Nodes, the node is moved to 1/4 of the segment and
			// then to 3/5, so nodes on shared segments do not cover each other. After the third
			// try it stays where it is.
			if (m_Nodes.Contains(node))
			{
				ptCenter.X = pt1.X + (pt2.X - pt1.X) / 4;
				ptCenter.Y = pt1.Y + (pt2.Y - pt1.Y) / 4;
				node.Center = ptCenter;

				if (m_Nodes.Contains(node))
				{
					ptCenter.X = pt1.X + 3 * (pt2.X - pt1.X) / 5;
					ptCenter.Y = pt1.Y + 3 * (pt2.Y - pt1.Y) / 5;
					node.Center = ptCenter;
				}
			}
		}

		/// <summary>
		/// Nodes are painted before lines, so the lines are drawn over the nodes.
		/// </summary>
		protected void RedrawNodes(Graphics g)
		{
			foreach (nmCircle node in m_Nodes)
				node.Draw(g, pnlMain.AutoScrollPosition);

			foreach (PolyLine line in m_Lines)
				line.Draw(g, pnlMain.AutoScrollPosition);
		}

		internal void ShowTransfersForNode(nmCircle node)
		{
			VarList VarListForm = this.VarListForm;
			VarListForm.Clear();

			object o;
			// A link from a model to an input file lists the model parameters bound to that file,
			// matching by the model's first index component.
			if (node.line.ToControl.ElemIndex.Type == nmProjInfoElemType.etInputFile &&
				node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.etModel)
			{
				o = m_ProjInfo.ElemFromIndex(node.line.ToControl.ElemIndex);
				if (o == null)
					return;

				nmDataFileInfo DFIEnd = (nmDataFileInfo)o;
				if (node.line.Type == PolyLineType.In2In)
				{
					VarListForm.Title = nmMUI.nmMUISupport.cs_nmChart_VarListForm_Title_In2In;
					VarListForm.Arrow = ArrowType.DoubleArrow;
				}
				else
				{
					VarListForm.Title = nmMUI.nmMUISupport.cs_nmChart_VarListForm_Title_Other;
					VarListForm.Arrow = ArrowType.LeftArrow;
				}

				nmModelInfo ModelForm = (nmModelInfo)m_ProjInfo.ElemFromIndex(node.line.FromControl.ElemIndex);
				VarListForm.Source = ModelForm.Name;
				VarListForm.Destination = DFIEnd.Name;

				PolyLine line = node.line;
				foreach (nmFileParamInfo FPI in DFIEnd.Params)
				{
					if (nmFileParamType.OutLinkage == FPI.Type && node.line.FromControl.ElemIndex.Indexes[0] == m_ProjInfo.IdToIndex(FPI.RefID).Indexes[0])
					{
						nmProjInfoElemIndex index = m_ProjInfo.IdToIndex(FPI.RefID);
						if (line.FromControl.ElemIndex.Indexes[0] == index.Indexes[0])
						{
							// In2In lines list model input parameters, and other lines list model
							// output parameters.
							if (line.Type == PolyLineType.In2In && nmProjInfoElemType.etModelInputParam == index.Type ||
								line.Type == PolyLineType.Out2In && nmProjInfoElemType.etModelOutputParam == index.Type)
							{
								nmFileParamInfo FP = (nmFileParamInfo)m_ProjInfo.ElemFromID(FPI.RefID);
								VarListForm.AddVariable(m_ProjInfo.ParamGetDisplayName(FPI, false), FP.Description);
							}
						}

					}
				}
				VarListForm.ShowDialog((Control)this.ParentForm);
			}

			// A file-to-file link needs both index components to match, so only parameters of the
			// source file's own model slot are listed.
			if (node.line.ToControl.ElemIndex.Type == nmProjInfoElemType.etInputFile ||
				node.line.ToControl.ElemIndex.Type == nmProjInfoElemType.etOutputFile)
				if (node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.etInputFile ||
					node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.etOutputFile)
				{
					o = m_ProjInfo.ElemFromIndex(node.line.ToControl.ElemIndex);
					if (o == null)
						return;
					nmDataFileInfo DFIEnd = (nmDataFileInfo)o;

					nmDataFileInfo DFISource = (nmDataFileInfo)m_ProjInfo.ElemFromIndex(node.line.FromControl.ElemIndex);
					VarListForm.Source = DFISource.Name;
					VarListForm.Destination = DFIEnd.Name;
					if (node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.etInputFile)
					{
						VarListForm.Title = nmMUI.nmMUISupport.cs_nmChart_VarListForm_Title_In2In;
						VarListForm.Arrow = ArrowType.DoubleArrow;
					}
					else
					{
						VarListForm.Title = nmMUI.nmMUISupport.cs_nmChart_VarListForm_Title_Other;
						VarListForm.Arrow = ArrowType.LeftArrow;
					}

					foreach (nmFileParamInfo FPI in DFIEnd.Params)
					{
						if (nmFileParamType.OutLinkage == FPI.Type)
						{
							nmProjInfoElemIndex index = m_ProjInfo.IdToIndex(FPI.RefID);
							if (node.line.FromControl.ElemIndex.Indexes[0] == index.Indexes[0] &&
								node.line.FromControl.ElemIndex.Indexes[1] == index.Indexes[1])
							{
								if ((node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.etInputFile && index.Type == nmProjInfoElemType.etModelInputParam) ||
									(node.line.FromControl.ElemIndex.Type == nmProjInfoElemType.etOutputFile && index.Type == nmProjInfoElemType.etModelOutputParam))
								{
									nmFileParamInfo FP = (nmFileParamInfo)m_ProjInfo.ElemFromID(FPI.RefID);
									VarListForm.AddVariable(m_ProjInfo.ParamGetDisplayName(FPI, false), FP.Description);
								}
							}
						}
					}
					VarListForm.ShowDialog((Control)this.ParentForm);
				}
		}

		/// <summary>
		/// The wheel is turned into a single line scroll of pnlMain. The sign bit of the high word
		/// of WParam gives the direction, and the message still goes on to the base handler.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			const int WM_MOUSEWHEEL = 0x020A;
			const uint WM_VSCROLL = 0x0115;
			const int SB_LINEUP = 0;
			const int SB_LINEDOWN = 1;

			if (m.Msg == WM_MOUSEWHEEL)
			{
				int delta = (short)((m.WParam.ToInt64() >> 16) & 0xFFFF);
				nmWin32.SendMessage(pnlMain.Handle, WM_VSCROLL, delta > 0 ? SB_LINEUP : SB_LINEDOWN, IntPtr.Zero);
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Every element control is wired to the chart's handlers and added to pnlMain, which the
		/// rest of this class scans for nmChartElemCtl instances.
		/// </summary>
		protected nmChartElemCtl AddElem(uint uiElemID, bool bVisible, nmChartElemArrows nmceaArrows, bool bSelected = false)
		{
			nmChartElemCtl el = new nmChartElemCtl(m_ProjInfo, uiElemID, ImageList, false, nmceaArrows);
			el.Selected = bSelected;
			el.BorderStyle = BorderStyle.FixedSingle;
			el.ElemClick += new ElemClickHandler(Controls_ElemClick);
			el.ElemDoubleClick += new ElemDoubleClickHandler(Controls_ElemDoubleClick);
			el.ElemExpand += new ElemExpandHandler(Controls_ElemExpand);
			el.ElemCollapse += new ElemCollapseHandler(Controls_ElemCollapse);
			el.Progress += new ProgressEventHandler(Controls_Progress);
			el.ElemVerb += new ElemVerbEventHandler(Controls_ElemVerb);
			el.ElemPropertyChanged += new ElemPropertyChangedEventHandler(Controls_ElemPropertyChanged);
			el.Display = bVisible;
			pnlMain.Controls.Add(el);
			return el;
		}

		/// <summary>
		/// The expand state is saved by element ID so it survives the controls being rebuilt.
		/// </summary>
		private List<CtrlStatus> CreateCtrlsCurrentStatusList()
		{
			List<CtrlStatus> statuses = new List<CtrlStatus>();
			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
				{
					nmChartElemCtl el = (nmChartElemCtl)ctrl;
					CtrlStatus status = new CtrlStatus();
					status.uiID = el.ElemID;
					status.bLeftExp = el.LeftExpanded;
					status.bRightExp = el.RightExpanded;
					statuses.Add(status);
				}
			}
			return statuses;
		}

		private void SetCtrlsStatusFromList(List<CtrlStatus> ctrls)
		{
			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
				{
					nmChartElemCtl el = (nmChartElemCtl)ctrl;
					CtrlStatus status = ctrls.Find(cs => cs.uiID == el.ElemID);
					// Saved state is applied only to visible controls whose expander is shown, and
					// IDs that no longer exist are ignored.
					if (status != null && el.Visible)
					{
						if (el.LeftExpanderVisible)
							el.LeftExpanded = status.bLeftExp;
						if (el.RightExpanderVisible)
							el.RightExpanded = status.bRightExp;
					}
				}
			}
		}

		/// <summary>
		/// This re-entry guard stops nested rebuilds that could be triggered by expand or collapse
		/// handlers while controls are recreated.
		/// </summary>
		protected void RecreateControls()
		{
			if (m_bRedrawIsGoing)
				return;

			List<CtrlStatus> ctrlsStatus = CreateCtrlsCurrentStatusList();
			bool bRedrawWasGoing = m_bRedrawIsGoing;
			m_bRedrawIsGoing = true;

			AllFilesDisplayed = false;
			ModelsPlaced = false;
			m_Nodes.Clear();
			m_Lines.Clear();
			InOutLines.Clear();
			// The scroll position is reset before layout because line points are computed from
			// control bounds relative to it.
			pnlMain.AutoScrollPosition = new Point(0, 0);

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

				// In status mode only the status view is drawn; transfer lines are not routed
				// there.
				if (state == nmChartState.StatusIntegrated)
				{
					DrawProjForStatus();
					AlignCenterModels();
					return;
				}

				if (m_ProjInfo != null && m_ProjInfo.Models.Count > 0)
				{
					state = nmChartState.Normal;
					m_nmpieiIndex = new nmProjInfoElemIndex();
					m_nmpieiIndex.Type = nmProjInfoElemType.etProject;
					DrawProj(m_nmpieiIndex);
					AlignCenterModels();
					RuleTransferLines();
				}
			}
			finally
			{
				SetCtrlsStatusFromList(ctrlsStatus);
				pnlMain.ResumeLayout(true);
				m_bRedrawIsGoing = bRedrawWasGoing;
			}
		}

		public void RegSaveSettings(RegistryKey regKey)
		{
		}

		public void RegLoadSettings(RegistryKey regKey)
		{
		}

		public void ProjInfoUpdate(nmProjInfoCls nmpiProjInfo)
		{
			Cursor.Current = Cursors.WaitCursor;
			SetRedraw(false);
			try
			{
				// A copy of the project is kept so later changes to the caller's object do not
				// change the chart until the next update.
				m_ProjInfo = nmpiProjInfo.CreateCopy();
				_callStat.Clear();
				RecreateControls();
				if (this.Visible)
					Redraw();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				SetRedraw(true);
			}
		}

		public void SetTimeLimitsForModel(long iModelID, int MinValue, int MaxValue)
		{
			// ID 0 means all models; it only fills in a maximum for elements that still have none,
			// and leaves their minimum and value alone.
			if (iModelID != 0)
			{
				nmChartElemCtl el = ElemByID((int)iModelID);
				if (el != null)
				{
					el.ProgressMinimum = MinValue;
					el.ProgressMaximum = MaxValue;
					el.ProgressValue = 0;
				}
			}
			else
			{
				foreach (Control ctrl in pnlMain.Controls)
				{
					if (ctrl is nmChartElemCtl)
					{
						nmChartElemCtl el = (nmChartElemCtl)ctrl;
						if (el.ProgressMaximum == 0)
							el.ProgressMaximum = MaxValue;
					}
				}
			}
		}

		public void SetTimeValueForModel(long iModelID, int currentTime)
		{
			nmChartElemCtl el = ElemByID((int)iModelID);
			if (el != null)
				el.ExecutionTime = currentTime;
		}

		public void SetMaxIterationsCount(int MaxIterationsCount)
		{
			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
					((nmChartElemCtl)ctrl).MaxIterationsCount = MaxIterationsCount;
			}
		}

		/// <summary>
		/// These public entry points may be called from the calculation thread, so they marshal
		/// onto the UI thread through Invoke.
		/// </summary>
		public void IterationRunningForModel(int iModelID, object additionalInfo)
		{
			this.Invoke(new IterationModelStatusDelegate(IterationRunningForModelSafe), new object[] { iModelID, additionalInfo });
		}

		public void IterationRunningForModelSafe(int iModelID, object additionalInfo)
		{
			nmChartElemCtl el = ElemByID(iModelID);
			if (el == null)
				return;

			if (additionalInfo != null)
			{
				nmModelInfo model = m_ProjInfo.IdToModel((uint)iModelID);
				if (nmModelTypeGuides.Loop == model.ModelTypeGuid)
				{
					Dictionary<string, object> info = (Dictionary<string, object>)additionalInfo;
					// For loop models the loop state is shown through existing model fields: the
					// formula, its evaluated text and the iteration count.
					model.LoopConditionParam.PredefinedValue = info["formula"].ToString();
					model.LoopConditionParam.Separator = info["formula_completed"].ToString();
					model.LocalPath = ((nmParamValue)info["count"]).Val.dbl.ToString();
					el.UpdateView();
				}
			}
			el.ProgressMode = CurrentProgressMode.cpmRunning;
			el.BackColor = nmMUI.nmMUISupport.clrChartColorRunningForModel;
			el.Refresh();
		}

		public void IterationWaitingForModel(int iModelID, object additionalInfo)
		{
			this.Invoke(new IterationModelStatusDelegate(IterationWaitingForModelSafe), new object[] { iModelID, additionalInfo });
		}

		public void IterationWaitingForModelSafe(int iModelID, object additionalInfo)
		{
			nmChartElemCtl el = ElemByID(iModelID);
			if (el == null)
				return;

			if (additionalInfo != null)
			{
				nmModelInfo model = m_ProjInfo.IdToModel((uint)iModelID);
				if (nmModelTypeGuides.Loop == model.ModelTypeGuid)
				{
					Dictionary<string, object> info = (Dictionary<string, object>)additionalInfo;
					model.LoopConditionParam.PredefinedValue = info["formula"].ToString();
					model.LoopConditionParam.Separator = "";
					model.LocalPath = "0";
					el.UpdateView();
				}
			}
			el.ProgressMode = CurrentProgressMode.cpmWaiting;
			el.ProgressValue = el.ProgressMinimum;
			el.BackColor = nmMUI.nmMUISupport.clrChartColorWaitingForModel;
			el.Refresh();
		}

		private void IterationFinishedForModelSafe(int iModelID, object additionalInfo)
		{
			nmChartElemCtl el = ElemByID(iModelID);
			// A model already stopped is skipped, so repeated finish calls do not finish its
			// iteration twice.
			if (el == null || el.ProgressMode == CurrentProgressMode.cpmStopped)
				return;

			m_ProjInfo.IdToModel((uint)iModelID);
			el.ProgressMode = CurrentProgressMode.cpmStopped;
			el.IterationFinished();
			el.BackColor = nmMUI.nmMUISupport.clrChartColorFinishedForModel;
			el.Refresh();
		}

		public void IterationFinishedForModel(int iModelID)
		{
			this.Invoke(new IterationModelStatusDelegate(IterationFinishedForModelSafe), new object[] { iModelID, null });
		}

		private void StopCalcTimer()
		{
			if (_progressCalcTimer.Enabled)
				_progressCalcTimer.Stop();

			if (progressBar.Value != progressBar.Maximum)
			{
				progressBar.Value = progressBar.Maximum;
				progressBar.Refresh();
				// The calling thread sleeps for one timer tick so the full bar can be seen before
				// it is reset.
				Thread.Sleep((int)_progressCalcTimer.Interval);
			}
		}

		public void OnStartCall()
		{
			DropAllProgressBars();
			_callStat.Start();
			progressBar.Minimum = 0;
			if (m_ProjInfo != null)
			{
				// With call history the overall bar is measured in the average milliseconds per
				// call; without it, the bar is 100 units per model.
				progressBar.Maximum = _callStat.CompletedCalls > 0
					? (int)Math.Round(_callStat.AverageCompletedMillisecods)
					: 100 * m_ProjInfo.Models.Count;
			}

			if (_callStat.CompletedCalls > 0)
			{
				_counter = 0;
				// An average beyond int range cannot be a bar maximum, so the statistics are reset
				// and no timer is started.
				if (_callStat.AverageCompletedMillisecods > int.MaxValue)
				{
					SharedLog.AddToLogAssertIf("nmChartCtl.OnStartCall. _callStat.AverageCompletedMillisecods > int.MaxValue. Недопустимо, будет принудительно инициализировано.", true);
					_callStat.Clear();
					_callStat.Start();
					return;
				}

				int steps;
				// Short calls tick every 20 ms; for example, an average of 1000 ms gives 50 steps.
				// Longer calls use one step per pixel of bar width, with at least 200 steps.
				if (_callStat.AverageCompletedMillisecods < 2000d)
					steps = (int)_callStat.AverageCompletedMillisecods / 20;
				else
					steps = progressBar.Width > 200 ? progressBar.Width : 200;
				if (steps < 1)
					steps = 1;

				_progressCalcTimer.Interval = Math.Max(1d, _callStat.AverageCompletedMillisecods / steps);
				_progressCalcTimer.Start();
			}
		}

		public void OnCompleteCall()
		{
			// While running with known statistics, a timer that has already stopped means this
			// call was already closed, so it is not counted again.
			if (IsRunning && _callStat.CompletedCalls > 0 && !_progressCalcTimer.Enabled)
				return;

			_callStat.Complete();
			StopCalcTimer();
		}

		public void OnBreakCall()
		{
			if (IsRunning && _callStat.CompletedCalls > 0 && !_progressCalcTimer.Enabled)
				return;

			_callStat.Break();
			StopCalcTimer();
		}

		public void DropAllProgressBars()
		{
			bool bWasInProgress = false;
			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
				{
					nmChartElemCtl el = (nmChartElemCtl)ctrl;
					if (el.ProgressValue < el.ProgressMaximum && el.ProgressValue > el.ProgressMinimum)
					{
						bWasInProgress = true;
						el.ProgressValue = el.ProgressMaximum;
					}
				}
			}

			if (progressBar.Value > progressBar.Minimum && progressBar.Value < progressBar.Maximum)
			{
				progressBar.Value = progressBar.Maximum;
				progressBar.Refresh();
				bWasInProgress = true;
			}

			// Bars forced to full are left visible for about 200 ms, with messages pumped so they
			// repaint, before they go back to the minimum.
			if (bWasInProgress)
			{
				Thread.CurrentThread.Join(200);
				Application.DoEvents();
			}

			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
				{
					nmChartElemCtl el = (nmChartElemCtl)ctrl;
					el.ProgressValue = el.ProgressMinimum;
				}
			}

			if (progressBar.Value != progressBar.Minimum)
				progressBar.Value = progressBar.Minimum;
		}

		public void StartStatus()
		{
			foreach (Control ctrl in pnlMain.Controls)
			{
				if (ctrl is nmChartElemCtl)
					((nmChartElemCtl)ctrl).InitProgressBar();
			}
			IsRunning = true;
		}

		public void StopStatus(bool calculationFinished)
		{
			_counter = 0;
			OnBreakCall();
			DropAllProgressBars();
			if (calculationFinished)
				IsRunning = false;
		}

		int lblStartWidth
		{
			get
			{
				if (!isStartStopLabelsVisible)
					return 0;
				else
					return lStart.Width;
			}
		}

		int lblStopWidth
		{
			get
			{
				if (!isStartStopLabelsVisible)
					return 0;
				else
					return lStop.Width;
			}
		}

		bool isStartStopLabelsVisible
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

		private Size GetChartDimensions(bool currentState)
		{
			Size size = new Size(0, 0);
			if (currentState)
			{
				//ищем самую дальнюю контрольную точку
				foreach (Control ctrl in pnlMain.Controls)
				{
					if (ctrl is nmChartElemCtl)
					{
						nmChartElemCtl ectrl = (nmChartElemCtl)ctrl;
						if (ectrl.Display)
						{
							if (ectrl.Right - pnlMain.AutoScrollPosition.X > size.Width)
							{
								size.Width = ectrl.Right - pnlMain.AutoScrollPosition.X;
							}
							if (ectrl.Bottom - pnlMain.AutoScrollPosition.Y > size.Height)
							{
								size.Height = ectrl.Bottom - pnlMain.AutoScrollPosition.Y;
							}
						}
					}
				}

				//прибавляем отступы
				size.Width += 2 * _iOffsetLarge + lblStartWidth + lblStopWidth;
				size.Height += 2 * _iOffsetLarge + tbrToolBar.Height;
			}
			else if (ModelColumns.Count > 0)
			{
				nmChartElemCtl[] lastColumn = (nmChartElemCtl[])ModelColumns[ModelColumns.Count - 1];

				//ширина - ширина колонки*количество колонок + ширина полей между колоннами + ширина полей по краям
				size.Width = lastColumn[0].Width * ModelColumns.Count + 3 * _iOffsetLarge * (ModelColumns.Count - 1) + 2 * _iOffsetLarge * 2;

				//высота - максимальная высота колонки + ширина полей между моделями + ширина полей по краям
				int maxColumnHeight = 0;
				foreach (nmChartElemCtl[] column in ModelColumns)
				{
					if (maxColumnHeight < column.Length)
					{
						maxColumnHeight = column.Length;
					}
				}

				// Rows use the tallest column, with a 2-offset gap above, between and below its
				// elements.
				size.Height = lastColumn[0].Height * maxColumnHeight + 2 * _iOffsetLarge * (maxColumnHeight + 1);
			}
			return size;
		}

		public void ExportChart(nmChartCtl chart)
		{
			saveFileDialog.Filter = nmMUI.nmMUISupport.nmChartCtlExportFormat;
			saveFileDialog.FilterIndex = 0;
			saveFileDialog.FileName = "";
			saveFileDialog.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_SaveFileDialog_Caption);

			if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
				return;

			Bitmap bmp = chart.SaveChartToBitmap(true);
			if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
				bmp.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
		}

#endif
		public Bitmap SaveChartToBitmap(bool currentState)
		{
			IntPtr hBitmap;

			Size size;

			// The estimated layout is drawn with no selection; the selection is restored on every
			// return path.
			int nSelectedID = SelectedID;
			if (!currentState)
				SelectedID = 0;

			size = GetChartDimensions(currentState);
			if (size.Height == 0 || size.Width == 0)
			{
				if (!currentState)
					SelectedID = nSelectedID;
				return new Bitmap(1, 1);
			}

			Bitmap bmpMain = null;

			Graphics gr = pnlMain.CreateGraphics();
			IntPtr hdc;

			try
			{
				hdc = gr.GetHdc();
				// An image built from a device-compatible bitmap is a GDI+ copy, so the GDI handle
				// can be deleted afterwards.
				hBitmap = nmWin32.CreateCompatibleBitmap(hdc, size.Width, size.Height);
				gr.ReleaseHdc(hdc);
				//создаем изображение
				bmpMain = Image.FromHbitmap(hBitmap);

				//нужно для того, чтобы получить Graphics канву
				using (Graphics grBmp = Graphics.FromImage(bmpMain))
				{
					//закраска фона белым
					using (SolidBrush whiteBrush = new SolidBrush(Color.White))
					{
						grBmp.FillRectangle(whiteBrush, 0, 0, size.Width, size.Height);
					}

					hdc = gr.GetHdc();

					Point pos = new Point(0);

					//выводим весь график, нарисовав его сначала по каждому элементу управления
					if (currentState)
					{
						nmChartElemCtl elementCtrl;

						foreach (Control ctrl in pnlMain.Controls)
						{
							if (ctrl is nmChartElemCtl)
							{
								elementCtrl = (nmChartElemCtl)ctrl;
								if (elementCtrl.Display)
								{
									IntPtr hBitmapPart = nmWin32.CreateCompatibleBitmap(hdc, elementCtrl.Width, elementCtrl.Height);
									Bitmap bmpPart = Image.FromHbitmap(hBitmapPart);
									elementCtrl.DrawControlOnImage(bmpPart, false);

									//определяем положение картинки и совмещаем ее с уже выведенными
									pos = elementCtrl.Location;
									// Control locations include the scroll offset; removing it
									// places each part at its unscrolled chart position.
									pos.Offset(-pnlMain.AutoScrollPosition.X, -pnlMain.AutoScrollPosition.Y);
									grBmp.DrawImageUnscaled(bmpPart, pos.X, pos.Y);


									nmWin32.DeleteObject(hBitmapPart);
								}
							}
						}

						gr.ReleaseHdc(hdc);
						Point PosSave = pnlMain.AutoScrollPosition;
						pnlMain.SuspendLayout();

						Point withoutScrolling = new Point(0);
						// Scrolling is reset to zero while lines are drawn on the bitmap, because
						// lines are drawn relative to the scroll position; it is then restored.
						pnlMain.AutoScrollPosition = withoutScrolling;

						//перерисовываем линии
						RedrawLines(grBmp);

						//восстанавливаем положение линий
						pnlMain.AutoScrollPosition = PosSave;
						pnlMain.ResumeLayout();
					}
					else if (ModelColumns.Count == 0)
					{
						if (!currentState)
							SelectedID = nSelectedID;
						return new Bitmap(1, 1);
					}
					else
					{
						//формирование графика по колонкам моделей
						pos.X = 2 * _iOffsetLarge;

						// One scratch bitmap is reused for every element, so all elements are
						// assumed to have the size of the first one.
						nmChartElemCtl elementCtrl = ((nmChartElemCtl[])ModelColumns[0])[0];
						IntPtr hBitmapPart = nmWin32.CreateCompatibleBitmap(hdc, elementCtrl.Width, elementCtrl.Height);

						Bitmap bmpPart = Image.FromHbitmap(hBitmapPart);
						foreach (nmChartElemCtl[] column in ModelColumns)
						{
							pos.Y = 2 * _iOffsetLarge;

							foreach (nmChartElemCtl ctrl in column)
							{
								ctrl.DrawControlOnImage(bmpPart, true);

								grBmp.DrawImageUnscaled(bmpPart, pos.X, pos.Y);

								pos.Y += ctrl.Height + 2 * _iOffsetLarge;
							}

							pos.X += 3 * _iOffsetLarge + elementCtrl.Width;
						}
						nmWin32.DeleteObject(hBitmapPart);

						gr.ReleaseHdc(hdc);
					}
				}

				nmWin32.DeleteObject(hBitmap);
			}
			finally
			{
				if (gr != null)
				{
					gr.Dispose();
				}
			}

			if (!currentState)
				SelectedID = nSelectedID;

			return bmpMain;
		}
	}
}
