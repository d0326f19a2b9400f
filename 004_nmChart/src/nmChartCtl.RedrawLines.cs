/*
 * Lays out small model schemes on the chart panel pnlMain and paints the connector lines between
 * its element controls. The two Draw routines position model, file and parameter controls next to
 * each other. RedrawLines picks a routine by the type of the element being shown (m_nmpieiIndex)
 * and paints with a Graphics from pnlMain; the loopback routine shares the m_bRedrawIsGoing flag
 * with it to prevent re-entry. RecalcLinePoints rebuilds the PolyLine vertices in m_Lines from
 * control positions, and RuleTransferLines separates overlapping lines and then repaints. Vertices
 * are stored without the scroll offset and get pnlMain.AutoScrollPosition added back when drawn.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using nmShared;
using nmSharedConst;
using nmWinControls;

using nmProjInfo;

namespace nmChart
{
	public partial class nmChartCtl : System.Windows.Forms.UserControl
	{
		#region DrawSchemes

		/// <summary>
		/// Places a model control and one of its file controls on a single row. For an output file
		/// the model is on the left and the file is to its right. For an input file the order is
		/// reversed: with _iOffsetLarge 20 and a file width of 100, the model's Left is
		/// 20+40+100=160 and the file's Left is 160-20-100=40.
		/// </summary>
		protected void DrawModelFile(nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
		{
			nmDataFileInfo nmdfiTransferFile = (nmDataFileInfo) m_ProjInfo.ElemFromIndex(nmpieiIndex);

			// bReverse is true only for output files. It swaps the left/right order and removes
			// the model's left arrow.
			bool bReverse = nmProjInfoElemType.ModelFileOut == nmpieiIndex.Type;
			Point pntBasePoint = new Point(_iOffsetLarge, _iOffsetLarge + tbrToolBar.Height);

			int y = pntBasePoint.Y; // not include empty space for lines
			int lWidth = 0;

			// Derives the model's index from the file's index. CopyTo throws if the file index has
			// more than three entries. The -1 values drop the file and parameter levels, so only
			// the model number in entry 0 is kept.
			nmProjInfoElemIndex nmpieiModelIndex = new nmProjInfoElemIndex();
			nmpieiModelIndex.Type = nmProjInfoElemType.Model;
			nmpieiModelIndex.Indexes = new int[3];
			nmpieiIndex.Indexes.CopyTo(nmpieiModelIndex.Indexes, 0);
			nmpieiModelIndex.Indexes[1] = -1;
			nmpieiModelIndex.Indexes[2] = -1;

			nmChartElemCtl leModel = AddElem(m_ProjInfo.IdFromIndex(nmpieiModelIndex), false, 
				bReverse ? nmChartElemArrows.None : nmChartElemArrows.Left, false);

			leModel.SetAproximationChecked(m_ProjInfo.Models[(uint) leModel.ElemID].ApproximationModel.Use, false);
			
			nmChartElemCtl leFile = AddElem(m_ProjInfo.IdFromIndex(nmpieiIndex), false, nmChartElemArrows.Left, false);

			if (bReverse)
				leModel.Left = pntBasePoint.X;
			else
				leModel.Left = pntBasePoint.X + (bReverse ? 0 : lWidth) + 2 * _iOffsetLarge + leFile.Width;

			// Aligns the two centres vertically: with y=100, a model height of 60 and a file
			// height of 40, the model top is 90 and both centres fall at 120.
			leModel.Top = y - (leModel.Height - leFile.Height) / 2;
			if (bReverse)
				leFile.Left = leModel.Right + _iOffsetLarge;
			else
				leFile.Left = leModel.Left - _iOffsetLarge - leFile.Width;
			leFile.Top = y;
			leFile.LeftExpanded = true;

			// Shows every control after placement, including controls that were placed hidden.
			ShowPanelElems(true);
		}

		/// <summary>
		/// Places a file parameter control next to the file that owns it. For a transfer parameter
		/// that points into a different file, it also adds the referenced file at the far left and
		/// shifts the other two controls right to make room.
		/// </summary>
		protected void DrawModelFileParam(nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
		{
			nmFileParamInfo nmfpiFileParam = (nmFileParamInfo) m_ProjInfo.ElemFromIndex(nmpieiIndex);

			uint uiFileParamID = m_ProjInfo.IdFromIndex(nmpieiIndex);
			bool bReverse = nmProjInfoElemType.ModelFileOutParam == nmpieiIndex.Type;

			// Draw a main node
			nmChartElemCtl leFileParam = AddElem(uiFileParamID, false, 
				(nmFileParamType.Transfer == nmfpiFileParam.Type 
				|| nmFileParamType.Out == nmfpiFileParam.Type) 
					? nmChartElemArrows.Left : nmChartElemArrows.None, false);

			// Draw a file node
			nmProjInfoElemIndex nmpieiFileIndex = new nmProjInfoElemIndex();
			// An output parameter pairs with an output file and any other parameter with an input
			// file. Setting entry 2 to -1 then trims the parameter index to the file level.
			nmpieiFileIndex.Type = bReverse ? 
				nmProjInfoElemType.ModelFileOut : 
				nmProjInfoElemType.ModelFileIn;
			nmpieiFileIndex.Indexes = new int[3];
			nmpieiIndex.Indexes.CopyTo(nmpieiFileIndex.Indexes, 0);
			nmpieiFileIndex.Indexes[2] = -1;

			nmChartElemCtl leFile = AddElem(m_ProjInfo.IdFromIndex(nmpieiFileIndex), false, 
				bReverse ? nmChartElemArrows.None : nmChartElemArrows.Left, false);

			// Adds the margin and toolbar height to whatever Top AddElem assigned, so the scheme
			// starts below the toolbar.
			leFileParam.Top += _iOffsetLarge + tbrToolBar.Height;

			if (bReverse)
				leFileParam.Left = 2 * _iOffsetLarge + leFile.Width;
			else
				leFileParam.Left = _iOffsetLarge;

			if (bReverse)
				leFile.Left = _iOffsetLarge;
			else
				leFile.Left = leFileParam.Right + _iOffsetLarge;

			// Centres the file control on the parameter's vertical midline.
			leFile.Top = leFileParam.Top + leFileParam.Height / 2 - leFile.Height / 2;

			// The third control is added only when IsTransferParamOneFile reports that the
			// transfer does not stay within one file.
			if (nmFileParamType.Transfer == nmfpiFileParam.Type 
				&& !IsTransferParamOneFile(nmpieiIndex))
			{
				nmpieiFileIndex = m_ProjInfo.IdToIndex(nmfpiFileParam.RefID);
				// Maps the referenced element to its file index. ModelFileOutParam becomes
				// ModelFileOut, and every other type becomes ModelFileIn.
				nmpieiFileIndex.Type = nmProjInfoElemType.ModelFileOutParam == nmpieiFileIndex.Type ? 
					nmProjInfoElemType.ModelFileOut : nmProjInfoElemType.ModelFileIn;
				nmpieiFileIndex.Indexes[2] = -1;

				nmChartElemCtl leFileFile = AddElem(m_ProjInfo.IdFromIndex(nmpieiFileIndex)
					, false, nmChartElemArrows.None, false);
				leFileFile.Left = leFileParam.Left;
				leFileFile.Top = leFileParam.Top + leFileParam.Height / 2 - leFileFile.Height / 2;
				// Both existing controls move right by the referenced file's width plus one gap.
				// With a width of 120 and a gap of 20, each Left grows by 140.
				leFileParam.Left += leFileFile.Width + _iOffsetLarge;
				leFile.Left += leFileFile.Width + _iOffsetLarge;
			}

			ShowPanelElems(true);
		}

		/// <summary>
		/// Chart element controls are toggled through their Display property and other controls
		/// through Visible. Buttons are never changed.
		/// </summary>
		protected void ShowPanelElems(bool bVisible)
		{
			foreach (Control c in pnlMain.Controls)
			{
				nmChartElemCtl le = null;
				// A failed cast leaves le null, so non-element controls fall through to the
				// Visible branch.
				try	{ le = (nmChartElemCtl) c; }
				catch {};
				if ((le == null) && !(c is Button)) 
					c.Visible = bVisible;
				if (le != null)
					le.Display = bVisible;
			}
		}
		#endregion

		#region Draw lines
		/// <summary>
		/// Redraw loopbacks
		/// </summary>
		protected void RedrawLoopbacks(System.Drawing.Graphics g)
		{
			// The flag blocks re-entry while a redraw is running. The old value is restored at the
			// end, even after an exception, because the catch swallows every exception.
			if (m_bRedrawIsGoing)
				return;
			bool bOldRedraw = m_bRedrawIsGoing;
			m_bRedrawIsGoing = true;
			try
			{
				for (int iCol = 0; iCol < ModelColumns.Count; iCol++)
				{
					nmChartElemCtl[] cols = (nmChartElemCtl[]) ModelColumns[iCol];
					for (int iRow = 0; iRow < cols.Length; iRow++)
					{
						nmChartElemCtl current = cols[iRow];
						if (current.ElemIndex.Type == nmProjInfoElemType.Model)
						{
							nmModelInfo mi = m_ProjInfo.ModelFromIndex(current.ElemIndex);
							// For each model control flagged as a loop, searches the columns left
							// to right for the first one holding any model from its loop set.
							if (mi.isLoop)
							{
								System.Collections.Generic.Dictionary<uint, nmModelInfo> loopModels = m_ProjInfo.CollectLoopModels(mi);
								if (loopModels.Count > 0)
								{
									int iStartCol;
									for (iStartCol = 0; iStartCol < ModelColumns.Count; ++iStartCol)
									{
										nmChartElemCtl[] ctl = (nmChartElemCtl[]) ModelColumns[iStartCol];
										int iRow2 = 0;
										for (; iRow2 < ctl.Length; ++iRow2)
										{
											nmChartElemCtl c = ctl[iRow2];
											if (loopModels.ContainsKey((uint) c.ElemID)) 
												break;
										}
										if (iRow2 < ctl.Length)
											break;
									}
									// If no column holds a loop model, nothing is drawn for that
									// model.
									if (iStartCol != ModelColumns.Count)
									{
										// The line targets the first control of the found column,
										// not the matching model itself.
										nmChartElemCtl target = ((nmChartElemCtl[]) ModelColumns[iStartCol])[0];
										Point[] pts = new Point[4];
										int offset = RectangleOffset;
										// The orange route goes up from the top centre of the loop
										// model to y=RectangleOffset, across to 20 px left of the
										// target, then down to the target's vertical centre.
										pts[0] = new Point(current.Left + current.Width / 2, current.Top);
										pts[1] = new Point(current.Left + current.Width / 2, offset);
										pts[2] = new Point(target.Left - 20, offset);
										pts[3] = new Point(target.Left - 20, target.Top + target.Height / 2);
										using(Pen p = new Pen(Color.Orange, 2))
										{
											using(Brush b = new SolidBrush(Color.Orange))
											{
												g.DrawLines(p, pts);
												// The dot has a diameter of RectangleOffset. Its
												// left edge is 5 px left of the endpoint and its top
												// edge is at the endpoint's y.
												g.FillEllipse(b
													, pts[3].X - 5, pts[3].Y
													, RectangleOffset, RectangleOffset);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch(Exception)	{}
			m_bRedrawIsGoing = bOldRedraw;
		}

		protected void RedrawLoopbacks()
		{
			// The Graphics is disposed after the paint, so this overload draws straight onto the
			// panel outside a Paint event.
			using (System.Drawing.Graphics g = pnlMain.CreateGraphics())
			{
				RedrawLoopbacks(g);
			}
		}

		protected void RedrawLines(System.Drawing.Graphics g)
		{
			if (m_bRedrawIsGoing)
				return;
			bool bOldRedraw = m_bRedrawIsGoing;
			m_bRedrawIsGoing = true;
			// Unknown and unlisted element types draw nothing.
			switch (m_nmpieiIndex.Type)
			{
				case nmProjInfoElemType.Proj:
					RedrawLinesProj(g);
					break;
				case nmProjInfoElemType.Model:
					// A null index makes RedrawLinesModel collect every model and file control on
					// the panel.
					RedrawLinesModel(g, null);
					break;
				case nmProjInfoElemType.ModelFileIn:
				case nmProjInfoElemType.ModelFileOut:
					RedrawLinesModelFile(g);
					break;
				case nmProjInfoElemType.ModelFileInParam:
				case nmProjInfoElemType.ModelFileOutParam:
					RedrawLinesModelFileParam(g);
					break;
				case nmProjInfoElemType.Unknown:
					break;
			}
			m_bRedrawIsGoing = bOldRedraw;
		}
		
		protected void RedrawLines()
		{
			using (Graphics g = pnlMain.CreateGraphics())
			{
				RedrawLines(g);
			}
		}

		/// <summary>
		/// The routines run in this order, so anything RedrawNodes paints is drawn over the lines.
		/// </summary>
		protected void RedrawLinesProj(System.Drawing.Graphics g)
		{
			RedrawLinesForSingleModel(g);
			RedrawLinesBetweenControls(g);
			RedrawNodes(g);
		}

		/// <summary>
		/// For each transfer parameter of a model's input files whose referenced parameter has type
		/// Out, draws one line to the first panel control with the same model number.
		/// </summary>
		protected void RedrawLinesProjOld(System.Drawing.Graphics g)
		{
			foreach (nmChartElemCtl cecCur in pnlMain.Controls)
			{
				foreach (nmDataFileInfo dfiCur in 
					((nmModelInfo) m_ProjInfo.ElemFromIndex(cecCur.ElemIndex)).InFiles)
				{
					foreach (nmFileParamInfo nfpiCur in dfiCur.Params)
					{
						if (nmFileParamType.Transfer == nfpiCur.Type)
						{
							nmFileParamInfo tmp = (nmFileParamInfo) m_ProjInfo.ElemFromID(nfpiCur.RefID);
							if (nmFileParamType.Out == tmp.Type)
							{
								nmProjInfoElemIndex index = m_ProjInfo.IdToIndex(nfpiCur.RefID);
								foreach (nmChartElemCtl cec1Cur in pnlMain.Controls)
								{
									if (index.Indexes[0] == cec1Cur.ElemIndex.Indexes[0])
									{
										DrawLineBetween(g, cecCur, cec1Cur);
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Sorts panel controls into the parent model, its input files (left) and its output files
		/// (right). With a null curModelIndex every control qualifies, and the last model control
		/// found becomes the parent. Otherwise only controls whose entry 0 matches curModelIndex
		/// are used.
		/// </summary>
		protected void RedrawLinesModel(System.Drawing.Graphics g, nmProjInfoElemIndex curModelIndex)
		{
			nmCollection FilesLeft = new nmCollection();
			nmCollection FilesRight = new nmCollection();
			nmChartElemCtl ModelParent = null;
			nmChartElemCtl c;
			foreach (Control c1 in pnlMain.Controls)
			{
				if (c1 is nmChartElemCtl)
				{
					c = (nmChartElemCtl) c1;
					nmProjInfoElemIndex index = c.ElemIndex;
					if (nmProjInfoElemType.Model == index.Type)
					{
						if (curModelIndex != null)
						{
							if (c.ElemIndex.Indexes[0] == curModelIndex.Indexes[0])
								ModelParent = c;
						}
						else
							ModelParent = c;
					}
					else if (nmProjInfoElemType.ModelFileIn == index.Type)
					{
						if (curModelIndex != null)
						{
							if (c.ElemIndex.Indexes[0] == curModelIndex.Indexes[0])
								FilesLeft.Add(c);
						}
						else
							FilesLeft.Add(c);
					}
					else if (nmProjInfoElemType.ModelFileOut == index.Type)
					{
						if (curModelIndex != null)
						{
							if (c.ElemIndex.Indexes[0] == curModelIndex.Indexes[0])
								FilesRight.Add(c);
						}
						else
							FilesRight.Add(c);
					}
				}
			}
			// When the whole chart is visible, a side is connected only if the model is expanded
			// on that side. In any other state both sides are drawn.
			if (state != nmChartState.WholeVisible || ModelParent.LeftExpanded)
				DrawSteppedLineBetween(g, FilesLeft, ModelParent);
			if (state != nmChartState.WholeVisible || ModelParent.RightExpanded)
				DrawSteppedLineBetween(g, FilesRight, ModelParent);
		}
		
		protected void RedrawLinesBetweenControls(System.Drawing.Graphics g)
		{
			using (Brush bWhite = new SolidBrush(Color.White))
			{
				// Each stored line draws itself, using the scroll position to move its stored
				// vertices into client coordinates.
				foreach (PolyLine pl in m_Lines)
				{
					pl.Draw(g, pnlMain.AutoScrollPosition);
				}
			}
		}

		/// <summary>
		/// Rebuilds a line's vertices from the current bounds of its end controls. WinForms reports
		/// AutoScrollPosition as negative when the panel is scrolled, so subtracting it stores
		/// content coordinates: a Left of 50 scrolled by 100 is stored as 150.
		/// </summary>
		internal void RecalcLinePoints(PolyLine line)
		{
			int cnLeftOffset = RectangleOffset;
			int cnTopOffset = RectangleOffset;
			Point tmp;
			// A four-point line runs from the left edge of FromControl to its column edge minus
			// the offset, then down or up to ToControl's centre, then into ToControl's left edge.
			if (line.Count == 4)
			{
				Point pnt;
				// Point is a struct, so each vertex is copied, changed and written back; changing
				// the copy alone would leave the line unchanged.
				pnt = line[0];
				pnt.X = line.FromControl.Left - pnlMain.AutoScrollPosition.X;
				pnt.Y = line.FromControl.Top + line.FromControl.Height / 2 - pnlMain.AutoScrollPosition.Y;
				line[0] = pnt;
				pnt = line[1];
				pnt.X = GetColumnEdge(line.FromControl) - cnLeftOffset - pnlMain.AutoScrollPosition.X;
				tmp = line[0];
				pnt.Y = tmp.Y;
				line[1] = pnt;
				pnt = line[2];
				tmp = line[1];
				pnt.X = tmp.X;
				pnt.Y = line.ToControl.Top + line.ToControl.Height / 2 - pnlMain.AutoScrollPosition.Y;
				line[2] = pnt;
				pnt = line[3];
				tmp = line[2];
				pnt.Y = tmp.Y;
				pnt.X = line.ToControl.Left - pnlMain.AutoScrollPosition.X;
				line[3] = pnt;
			}
			else
			{
				nmChartElemCtl LeftModel, RightModel;
				// The control in the lower column is always treated as the start of the route,
				// whichever way the line points.
				if (line.FromControl.ColumnIndex > line.ToControl.ColumnIndex)
				{
					LeftModel = line.ToControl;
					RightModel = line.FromControl;
				}
				else
				{
					LeftModel = line.FromControl;
					RightModel = line.ToControl;
				}

				Point pnt;
				// The && binds tighter than ||. The route leaves the right side of the left
				// control when the source is a model whose old first segment ran rightward, or
				// when the source is an output file. Otherwise it leaves the left side.
				if (line.FromControl.ElemIndex.Type == nmProjInfoElemType.Model 
					&& line[0].X < line[1].X 
					|| line.FromControl.ElemIndex.Type == nmProjInfoElemType.ModelFileOut)
				{ // draw line steped
					pnt = line[0];
					pnt.X = LeftModel.Right - pnlMain.AutoScrollPosition.X;
					pnt.Y = LeftModel.Top + LeftModel.Height / 2 - pnlMain.AutoScrollPosition.Y;
					line[0] = pnt;
					pnt = line[1];
					tmp = line[0];
					pnt.Y = tmp.Y;
					tmp = line[0];
					pnt.X = tmp.X + cnTopOffset;
					line[1] = pnt;
				}
				else
				{ // draw line steped
					pnt = line[0];
					pnt.X = LeftModel.Left - pnlMain.AutoScrollPosition.X;
					pnt.Y = LeftModel.Top + LeftModel.Height / 2 - pnlMain.AutoScrollPosition.Y;
					line[0] = pnt;
					pnt = line[1];
					tmp = line[0];
					pnt.Y = tmp.Y;
					tmp = line[0];
					pnt.X = tmp.X - cnTopOffset;
					line[1] = pnt;
				}
				pnt = line[2];
				tmp = line[1];
				pnt.X = tmp.X;
				// The horizontal trunk runs above the row when both controls are top level and
				// below it otherwise. With centre 200, height 80 and offset 10, that is y=150
				// above or y=250 below.
				if (LeftModel.TopLevel && RightModel.TopLevel)
					pnt.Y = (int) centers[LeftModel.Level] 
						- (int) heights[LeftModel.Level] / 2 - cnLeftOffset;
				else
					pnt.Y = (int) centers[LeftModel.Level]
						+ (int) heights[LeftModel.Level] / 2 + cnLeftOffset;
				line[2] = pnt;
				pnt = line[3];
				tmp = line[2];
				pnt.Y = tmp.Y;
				// The route then runs to the right control's column edge minus the offset, down to
				// its centre, and into its left edge.
				pnt.X = GetColumnEdge(RightModel) - cnTopOffset - pnlMain.AutoScrollPosition.X;
				line[3] = pnt;
				pnt = line[4];
				tmp = line[3];
				pnt.X = tmp.X;
				pnt.Y = RightModel.Top + RightModel.Height / 2 - pnlMain.AutoScrollPosition.Y;
				line[4] = pnt;
				pnt = line[5];
				pnt.X = RightModel.Left - pnlMain.AutoScrollPosition.X;
				tmp = line[4];
				pnt.Y = tmp.Y;
				line[5] = pnt;

				// if we can place this last 2 lines without intersection with other data panels 
				// then leave last 2 lines at the same position
				bool bIntersectFound = false;
				// Builds a band along the straight path from vertex 1 to vertex 3, padded by
				// RectangleOffset above and below. The scroll position is added back so the band
				// is in client coordinates, like control Bounds.
				tmp = line[1];
				Rectangle rc = Rectangle.FromLTRB(tmp.X + pnlMain.AutoScrollPosition.X
					, tmp.Y + pnlMain.AutoScrollPosition.Y - RectangleOffset
					, line[3].X + pnlMain.AutoScrollPosition.X
					, tmp.Y + 2 + pnlMain.AutoScrollPosition.Y + RectangleOffset);
				foreach (Control c in pnlMain.Controls)
				{
					if (c is nmChartElemCtl)
					{
						nmChartElemCtl ce = (nmChartElemCtl) c;
						if (ce.Display && rc.IntersectsWith(ce.Bounds))
						{
							bIntersectFound = true;
							break;
						}
					}
				}
				// If no displayed control is in the way and the controls are in different columns,
				// vertices 2 and 3 are raised to vertex 1's height so the trunk runs straight.
				if (!bIntersectFound && (LeftModel.ColumnIndex != RightModel.ColumnIndex))
				{
					pnt = line[2];
					tmp = line[1];
					pnt.Y = tmp.Y;
					line[2] = pnt;
					pnt = line[3];
					tmp = line[1];
					pnt.Y = tmp.Y;
					line[3] = pnt;
				}

				// correct node position if fragment is shorten
				// 2-3 or 3-4
				if (line.Node != null)
				{
					double d23 = DistanceBetweenPoints(line[2], line[3]);
					double d34 = DistanceBetweenPoints(line[3], line[4]);
					nmCircle node = line.Node;
					if (d23 > d34)
						PlaceNodeBetweenPoints(ref node, line[2], line[3]);
					else
						PlaceNodeBetweenPoints(ref node, line[3], line[4]);
					line.Node = node;
				}


			}
		}

		/// <summary>
		/// Paints transfer lines directly, without storing them in m_Lines. For each model control
		/// it collects, without duplicates, every control whose entry 0 matches a transfer
		/// parameter's referenced element.
		/// </summary>
		protected void RedrawStatusLines()
		{
			nmCollection FilesInLeft = new nmCollection();
			nmCollection FilesInRight = new nmCollection();
			Point pnt0spec = new Point(0, 0);
			Point pnt0 = new Point(0, 0);
			Point pnt1spec = new Point(0, 0);
			Point pnt1 = new Point(0, 0);
			Point pnt2 = new Point(0, 0);
			Point pnt3 = new Point(0, 0);
			int colDeltaStep = nDeltaStep;
			int colLeftOffset = RectangleOffset;
			int colTopOffset = RectangleOffset;
			int verDeltaSpec = 0, verDeltaSpecLeft = 0;
			// Both offsets start at 6. verDeltaSpec stays fixed, and verDeltaSpecLeft is the step
			// added to colLeftOffset after each right-side line.
			verDeltaSpec = verDeltaSpecLeft = 6;
			using (Graphics g = pnlMain.CreateGraphics())
			{
				foreach (Control c in pnlMain.Controls)
				{
					if (c is nmChartElemCtl)
					{
						nmChartElemCtl leCont = (nmChartElemCtl) c;
						if (leCont.ElemIndex.Type == nmProjInfoElemType.Model)
						{
							FilesInLeft.Clear();
							FilesInRight.Clear();
							foreach (nmDataFileInfo transferFileInfoCur in 
								((nmModelInfo) m_ProjInfo.ElemFromIndex(leCont.ElemIndex)).InFiles)
							{
								foreach (nmFileParamInfo fpi in transferFileInfoCur.Params)
								{
									if (nmFileParamType.Transfer == fpi.Type)
									{
										nmFileParamInfo tmp = (nmFileParamInfo) m_ProjInfo.ElemFromID(fpi.RefID);
										nmProjInfoElemIndex index = m_ProjInfo.IdToIndex(fpi.RefID);
										foreach (Control cfile in pnlMain.Controls)
										{
											if (cfile is nmChartElemCtl)
											{
												nmChartElemCtl cf = (nmChartElemCtl) cfile;
												if (index.Indexes[0] == cf.ElemIndex.Indexes[0])
												{
													if (FilesInRight.IndexOf(cf) < 0)
														FilesInRight.Add(cf);
												}
											}
										}
									}
								}
							}
							int i = 0;
							// The index advances only when nothing is removed, so RemoveAt never
							// skips an element.
							while (i < FilesInRight.Count)
							{
								nmChartElemCtl cur = (nmChartElemCtl) FilesInRight.Item(i);
								// Controls that overlap the model horizontally share its column.
								// These are moved to the left list and get a riser looping round
								// on the left.
								if (cur.Left <= leCont.Right && cur.Right >= leCont.Left)
								{
									FilesInRight.RemoveAt(i);
									FilesInLeft.Add(cur);
								}
								else
									++i;
							}

							foreach (nmChartElemCtl current in FilesInLeft)
							{
								pnt0spec.X = leCont.Left;
								pnt0spec.Y = leCont.Top + leCont.Height / 2;
								pnt1.X = current.Left;
								// The riser sits colDeltaStep left of the leftmost of the two
								// edges.
								pnt0.X = System.Math.Min(pnt0spec.X, pnt1.X) - colDeltaStep;
								pnt0.Y = pnt0spec.Y;
								pnt1.Y = current.Top + current.Height / 2;
								pnt1spec = new Point(pnt0.X, pnt1.Y);
								PolyLine pl = new PolyLine(4);
								pl.AddPoint(pnt0spec);
								pl.AddPoint(pnt0);
								pl.AddPoint(pnt1spec);
								pl.AddPoint(pnt1);
								pl.Draw(g, pnlMain.AutoScrollPosition);
								// Each further left-side line moves its riser out by
								// nmCircle.Radius + 3 so the risers do not overlap.
								colDeltaStep += nmCircle.Radius + 3;
							}

							foreach (nmChartElemCtl fileRight in FilesInRight)
							{
								nmChartElemCtl left = leCont;
								nmChartElemCtl right = fileRight;
								// After the swap, right holds the control with the smaller Left.
								// The line starts at that control's right edge and ends at the
								// other control's left edge.
								if (right.Left > left.Left)
								{
									nmChartElemCtl t = left; left = right; right = t;
								}

								pnt0spec.X = right.Left + right.Width;
								pnt0.X = pnt0spec.X + nDeltaStep / 2;
								pnt0spec.Y = right.Top + right.Height / 2;
								pnt0.Y = pnt0spec.Y;
								Rectangle rc;
								bool bIntersectFound = false;
								if (pnt2.Y < pnt0.Y)
									rc = Rectangle.FromLTRB(pnt0.X, pnt2.Y, pnt2.X, pnt0.Y);
								else
									rc = Rectangle.FromLTRB(pnt0.X, pnt0.Y, pnt2.X, pnt2.Y);
								foreach (Control c1 in pnlMain.Controls)
								{
									if (c1 is nmChartElemCtl)
									{
										nmChartElemCtl cur = (nmChartElemCtl) c1;
										if (cur != right && rc.IntersectsWith(cur.Bounds))
										{
											bIntersectFound = true;
											break;
										}
									}
								}
								pnt3.X = left.Left;
								pnt3.Y = left.Top + left.Height / 2;
								pnt2.Y = pnt3.Y;
								pnt1spec.X = pnt0.X;
								pnt1spec.Y = right.Top + right.Height + colTopOffset;
								pnt1.Y = pnt1spec.Y;
								pnt1.X = pnt2.X = left.Left - colLeftOffset - verDeltaSpec;
								// Between two top-level controls the line passes above the source.
								// Otherwise it passes below it.
								if (right.TopLevel && left.TopLevel)
								{
									pnt1spec.Y = right.Top - colTopOffset;
									pnt1.Y = pnt1spec.Y;
								}
								// If the band is clear, the line drops only 1 px at its first bend
								// and stays almost straight. RuleTransferLines later removes this
								// 1 px step from stored lines.
								if (!bIntersectFound)
								{
									pnt1spec = pnt0;
									pnt1spec.Y = pnt1spec.Y + 1;
									pnt1.Y = pnt1spec.Y;
								}
								PolyLine pl1 = new PolyLine(6);
								pl1.AddPoint(pnt0spec);
								pl1.AddPoint(pnt0);
								pl1.AddPoint(pnt1spec);
								pl1.AddPoint(pnt1);
								pl1.AddPoint(pnt2);
								pl1.AddPoint(pnt3);
								pl1.Draw(g, pnlMain.AutoScrollPosition);
								// Each right-side line moves its final riser 6 px further left of
								// the target.
								colLeftOffset += verDeltaSpecLeft;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the start and stop stubs once, while InOutLines is empty, as consecutive point
		/// pairs in unscrolled coordinates. Each call then draws every pair with the current scroll
		/// offset added.
		/// </summary>
		protected internal void RedrawLinesFromStartAndStop()
		{
			Point pnt0, pnt1;
			Pen p = new Pen(Color.Black, 1);
			try
			{
				using (Graphics g = pnlMain.CreateGraphics())
				{
					if (0 == InOutLines.Count)
					{
						nmModelInfoCln curModels = new nmModelInfoCln();
						nmModelInfoCln topModels = new nmModelInfoCln();
						nmModelInfoCln bottomModels = new nmModelInfoCln();
						// Walks the model levels: the first level becomes topModels and the last
						// non-empty level becomes bottomModels. The loop also stops once the
						// collected models outnumber the project's models, which ends it even if
						// the levels never run out.
						while (true)
						{
							nmModelInfoCln level = nmProjInfo.nmProjInfoCls.NextModelLevelCln(m_ProjInfo, curModels);
							if (0 == curModels.Count)
								topModels = level;
							if (level == null || level.Count <= 0)
								break;
							curModels.AddRange(level);
							if (curModels.Count > m_ProjInfo.Models.Count)
								break;
							bottomModels = level;
						}
						nmCollection TopControls = new nmCollection();
						nmCollection BottomControls = new nmCollection();
						foreach (nmModelInfo topModel in topModels)
						{
							foreach (nmDataFileInfo dfi in topModel.InFiles)
							{
								TopControls.Add(ElemByID((int) dfi.ID));
							}
						}
						foreach (nmModelInfo bottomModel in bottomModels)
						{
							foreach (nmDataFileInfo dfi in bottomModel.OutFiles)
							{
								BottomControls.Add(ElemByID((int) dfi.ID));
							}
						}
						foreach (nmChartElemCtl topCont in TopControls)
						{
							// Each input file of a top model with a non-negative Left gets a stub
							// from x=0 to its left edge.
							if (topCont.Left >= 0)
							{
								pnt0 = new Point(0, topCont.Top + topCont.Height / 2);
								pnt1 = new Point(topCont.Left, pnt0.Y);
								InOutLines.Add(pnt0);
								InOutLines.Add(pnt1);
								int tmp = topCont.Right;
								topCont.Left = tmp - topCont.Width;
							}
						}
						foreach (nmChartElemCtl botCont in BottomControls)
						{
							// An output file of a bottom model that reaches past the client width
							// gets a stub ending _iOffsetLarge beyond its right edge. Otherwise
							// the stub runs to lblStop's left edge.
							if (botCont.Right > pnlMain.ClientRectangle.Width)
								pnt0 = new Point(botCont.Right + _iOffsetLarge, botCont.Top + botCont.Height / 2);
							else
								pnt0 = new Point(lblStop.Left, botCont.Top + botCont.Height / 2);
							pnt1 = new Point(botCont.Right, pnt0.Y);
							InOutLines.Add(pnt0);
							InOutLines.Add(pnt1);
						}
					}

					IEnumerator esEnum = InOutLines.GetEnumerator();
					esEnum.Reset();
					while (esEnum.MoveNext())
					{
						// Points are read two at a time because they were always added in pairs.
						pnt0 = (Point) esEnum.Current;
						esEnum.MoveNext();
						pnt1 = (Point) esEnum.Current;
						pnt0.X += pnlMain.AutoScrollPosition.X;
						pnt0.Y += pnlMain.AutoScrollPosition.Y;
						pnt1.X += pnlMain.AutoScrollPosition.X;
						pnt1.Y += pnlMain.AutoScrollPosition.Y;
						g.DrawLine(p, pnt0, pnt1);
					}
				}
			}
			finally { p.Dispose(); }
		}

		#endregion

		#region Support functions

		/// <summary>
		/// Returns the squared distance without a square root. Callers here only compare the
		/// results, and the order is the same either way.
		/// </summary>
		private double DistanceBetweenPoints(Point p1, Point p2)
		{
			return System.Math.Pow(p1.X - p2.X, 2) + System.Math.Pow(p1.Y - p2.Y, 2);
		}

		/// <summary>
		/// A panel with AutoScroll sizes its scroll area to its child controls. This adds a 2x2
		/// label in the background colour past the lowest and rightmost model, plus margins, and a
		/// hidden 1x1 label used as a scroll target.
		/// </summary>
		private void AddGhostLabel()
		{
			Point pntMaxRight = new Point(0, 0);
			nmChartElemCtl current;
			foreach (Control c in pnlMain.Controls)
			{
				if (c is nmChartElemCtl)
				{
					current = (nmChartElemCtl) c;
					if (current.ElemIndex.Type == nmProjInfoElemType.Model)
					{
						if (pntMaxRight.X < current.Right)
							pntMaxRight.X = current.Right;
						if (pntMaxRight.Y < current.Bottom)
							pntMaxRight.Y = current.Bottom;
					}
				}
			}
			pntMaxRight.X += _iOffsetLarge;
			pntMaxRight.Y += _iOffsetLarge + 2 * nmCircle.Radius;
			bottomScroll = new Label();
			bottomScroll.Location = pntMaxRight;
			bottomScroll.Size = new System.Drawing.Size(2, 2);
			bottomScroll.BackColor = pnlMain.BackColor;
			bottomScroll.BorderStyle = BorderStyle.None;
			pnlMain.Controls.Add(bottomScroll);
			position = new Label();
			position.Size = new System.Drawing.Size(1, 1);
			position.BackColor = pnlMain.BackColor;
			position.BorderStyle = BorderStyle.None;
			position.BringToFront();
			position.Visible = false;
			pnlMain.Controls.Add(position);
		}

		/// <summary>
		/// Scrolls the panel in the direction a model moved by placing the hidden marker just
		/// outside the client area and scrolling it into view. With dx=+5 and a width of 400 the
		/// marker goes to x=405; a negative dx puts it at x=dx. lStop is hidden during the scroll
		/// and shown again afterwards.
		/// </summary>
		private void AdjustModelPosition(nmChartElemCtl model, Point oldPos, Point newPos)
		{
			if (position == null)
				return;
			Size sz = pnlMain.ClientSize;
			if (lStop != null)
				lStop.Visible = false;
			int dx = newPos.X - oldPos.X;
			int dy = newPos.Y - oldPos.Y;
			Point pnt = new Point(0);
			pnt.X = dx > 0 ? sz.Width + dx : dx;
			pnt.Y = dy > 0 ? sz.Height + dy : dy;
			position.Location = pnt;
			position.Visible = true;
			pnlMain.ScrollControlIntoView(position);
			if (lStop != null)
				lStop.Visible = true;
			position.Visible = false;
		}

		private void AdjustScrollArea()
		{
			int maxWidth = 0;
			maxWidth = GetPictureWidth();
			Point pnt = new Point(0);
			// The horizontal extent covers the picture width, both margins, the start and stop
			// label widths, and lStart's left position.
			pnt.X = maxWidth + 2 * _iOffsetLarge + lblStartWidth + lblStopWidth + lStart.Left;
			pnt.Y = GetMaxLinesY(m_Lines) + pnlMain.AutoScrollPosition.Y
				+ nmCircle.Radius;
			bottomScroll.Location = pnt;
		}

		private void AddNodeToCollection(System.Collections.IList collection, nmCircle node
			, nmChartElemCtl control)
		{
			// A node whose To equals its From is skipped. Every other node is bound to the control
			// and added.
			if (node.To.IndexEquals(node.From))
				return;
			node.BindToControl(control);
			collection.Add(node);
		}
		#endregion

		/// <summary>
		/// Repeats pairwise MakeNoSameChunks over all stored lines until a full pass reports no
		/// change. Because of this, the loop ends only when no pair of lines needs separating.
		/// </summary>
		private void RuleTransferLines()
		{
			bool loop = true;
			bool someTrunkMoved = false;

			while (loop)
			{
				loop = false;
				for (int iLine = 0; iLine < m_Lines.Count - 1; ++iLine)
				{
					for (int jLine = iLine + 1; jLine < m_Lines.Count; ++jLine)
					{
						if (PolyLine.MakeNoSameChunks((PolyLine) m_Lines[iLine], (PolyLine) m_Lines[jLine]
							, ((PolyLine) m_Lines[jLine]).Node, true))
							someTrunkMoved = loop = true;
					}
				}
			}

			foreach(PolyLine line in m_Lines)
			{
				if (line.Count >= 4)
				{
					// A line whose vertex 2 sits exactly 1 px below vertex 1 has vertices 2 and 3
					// raised by one, which flattens the small drop made at the first bend.
					if (line[1].Y == line[2].Y - 1)
					{
						line[2] = new Point(line[2].X, line[2].Y - 1);
						line[3] = new Point(line[3].X, line[3].Y - 1);
						someTrunkMoved = true;
					}
				}
			}

			// If any line moved, the whole client area is filled with the background colour first
			// so the old routes do not stay on screen, and then the lines are redrawn.
			if (someTrunkMoved)
			{
				using (SolidBrush b = new SolidBrush(pnlMain.BackColor))
				{
					using (Graphics g = pnlMain.CreateGraphics())
					{
						g.FillRectangle(b, 0, 0, pnlMain.ClientSize.Width, pnlMain.ClientSize.Height);
					}
				}
				RedrawLines();
			}
		}
	}
}
