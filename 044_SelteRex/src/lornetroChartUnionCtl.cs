/*
 * A WinForms user control that lays out six chart controls in two rows of three, separated by
 * splitters, and shows one, two, three, four or all six of them depending on ViewMode. Changing
 * the mode runs UpdateViewMode, which hides or docks charts and splitters and then calls
 * AutoArrangeSplitters to spread them evenly. Resizing the panel and dragging the splitters share
 * three stored fractions, so column widths and the row height scale with the panel. Clicking a
 * chart makes it the selected one, shown by a solid border, and the charts' paint and double-click
 * events are re-raised from this control. It registers itself as an application message filter in
 * the constructor and removes the filter in Dispose.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms.DataVisualization.Charting;
using nmShared;

namespace SelteRex
{
	public class lornetroChartUnionCtl : UserControl, IMessageFilter
	{
		/// <summary>
		/// Modes map to visible charts in ActiveCharts: N1 is graph1_1; N2 and N3 are the first two
		/// or three of the top row; N4 is the left two columns of both rows; N6 is all six. There
		/// is no five-chart mode.
		/// </summary>
		public enum Mode {N1,N2,N3,N4,N6 }

		/// <summary>
		/// The constructor does not call UpdateViewMode, so the first layout is the designer's
		/// six-chart arrangement, which matches this default.
		/// </summary>
		Mode _viewMode = Mode.N6;
		lornetroChartCtl _graphCurrent = null;
		/// <summary>
		/// Row-major order: indices 0 to 2 are the top row and 3 to 5 the bottom row. The indexers,
		/// SelectedIndex and ActiveCharts in N6 depend on this order.
		/// </summary>
		lornetroChartCtl[] _graphs = null;
		nmRedrawDriver _redrawDriver = null;

		public lornetroChartUnionCtl()
		{
			InitializeComponent();

			_redrawDriver = new nmRedrawDriver(this);

			_graphs = new lornetroChartCtl[]
			{
				graph1_1, graph1_2, graph1_3,
				graph2_1, graph2_2, graph2_3
			};

			// Assigning Selected gives graph1_1 its solid border and raises SelectedChanged. It
			// also sets _graphCurrent, which Initialized needs, so resize and splitter handlers do
			// nothing until this line has run.
			Selected = graph1_1;

			Application.AddMessageFilter(this);
		}

		public const int Count = 6;

		/// <summary>
		/// An index outside 0 to 5 throws from the array access.
		/// </summary>
		public lornetroChartCtl this[int index]
		{
			get
			{
				return _graphs[index];
			}
		}

		/// <summary>
		/// Reverse lookup by reference. It returns -1 for null or for a chart that is not one of
		/// the six.
		/// </summary>
		public int this[lornetroChartCtl graph]
		{
			get
			{
				for (int i = 0; i < _graphs.Length; i++)
				{
					if (graph == _graphs[i])
						return i;
				}

				return -1;
			}
		}

		/// <summary>
		/// Returns the internal array itself, so a caller that writes into it changes what the
		/// indexers and Selected see.
		/// </summary>
		public lornetroChartCtl[] Charts
		{
			get
			{
				return _graphs;
			}
		}

		/// <summary>
		/// A new array is built on each call. For example, N4 yields graph1_1, graph1_2, graph2_1
		/// and graph2_2, which are indices 0, 1, 3 and 4 of Charts.
		/// </summary>
		public lornetroChartCtl[] ActiveCharts
		{
			get
			{
				List<lornetroChartCtl> charts = new List<lornetroChartCtl>();

				switch (_viewMode)
				{
					case Mode.N1:
						charts.Add(graph1_1);
						break;
					case Mode.N2:
						charts.Add(graph1_1);
						charts.Add(graph1_2);
						break;
					case Mode.N3:
						charts.Add(graph1_1);
						charts.Add(graph1_2);
						charts.Add(graph1_3);
						break;
					case Mode.N4:
						charts.Add(graph1_1);
						charts.Add(graph1_2);
						charts.Add(graph2_1);
						charts.Add(graph2_2);
						break;
					case Mode.N6:
						charts.AddRange(_graphs);
						break;
				}

				return charts.ToArray();
			}
		}

		bool Initialized
		{
			get
			{
				return _redrawDriver != null && _graphs != null && _graphCurrent != null;
			}
		}

		public void SetRedraw(bool bRedraw)
		{
			if (_graphs == null)
				return;

			if (_redrawDriver == null)
				return;

			_redrawDriver.SetRedraw(bRedraw);
		}
		/// <summary>
		/// Splitter positions are assigned only for the current mode, and N1 has none. For N3 with
		/// pnlMain 1264 wide, the first split is 1264/3 = 421. The second split halves whatever
		/// lies right of the first splitter's right edge.
		/// </summary>
		public void AutoArrangeSplitters()
		{
			SetRedraw(false);

			switch (_viewMode)
			{
				case Mode.N2:
					splitterMainV1_1_2.SplitPosition = pnlMain.Width/2;
					break;
				case Mode.N3:
					splitterMainV1_1_2.SplitPosition = pnlMain.Width/3;
					splitterMainV1_2_3.SplitPosition = (pnlMain.Width-splitterMainV1_1_2.Right)/2;
					break;
				case Mode.N4:
					splitterMainV1_1_2.SplitPosition = pnlMain.Width / 2;
					splitterMainV2_1_2.SplitPosition = pnlMain.Width / 2;
					splitterMainH.SplitPosition = pnlMain.Height / 2;
					break;
				case Mode.N6:
					splitterMainV1_1_2.SplitPosition = pnlMain.Width / 3;
					splitterMainV1_2_3.SplitPosition = (pnlMain.Width - splitterMainV1_1_2.Right) / 2;

					splitterMainV2_1_2.SplitPosition = pnlMain.Width / 3;
					splitterMainV2_2_3.SplitPosition = (pnlMain.Width - splitterMainV2_1_2.Right) / 2;

					splitterMainH.SplitPosition = pnlMain.Height / 2;
					break;
				case Mode.N1:
					break;
			}

			SetRedraw(true);
		}

		/// <summary>
		/// Docking is applied in reverse z-order, so a control brought to front later is docked
		/// after the ones before it. Callers rely on this to dock the left charts, then the
		/// splitters, then the Fill chart last.
		/// </summary>
		void ShowSplittControl(Control ctl, DockStyle dock)
		{
			ctl.Visible = true;
			ctl.Dock = dock;
			ctl.BringToFront();
		}

		void ShowSplittControlLeft(Control ctl)
		{
			ShowSplittControl(ctl, DockStyle.Left);
		}

		void ShowSplittControlFill(Control ctl)
		{
			ShowSplittControl(ctl, DockStyle.Fill);
		}

		/// <summary>
		/// Order matters here. The left chart comes first, then the splitter, and then the Fill
		/// chart, which takes whatever space remains.
		/// </summary>
		void ShowSplittControls2(Control ctl1, Control ctl2, Splitter splitter)
		{
			ShowSplittControlLeft(ctl1);

			splitter.Visible = true;
			splitter.BringToFront();

			ShowSplittControlFill(ctl2);
		}

		void ShowSplittControls3(Control ctl1, Control ctl2, Control ctl3, Splitter splitter1_2, Splitter splitter2_3)
		{
			ShowSplittControlLeft(ctl1);

			splitter1_2.Visible = true;
			splitter1_2.BringToFront();
			ShowSplittControlLeft(ctl2);

			splitter2_3.Visible = true;
			splitter2_3.BringToFront();
			ShowSplittControlFill(ctl3);
		}

		/// <summary>
		/// Each case hides the charts and splitters the mode does not use and shows the rest. Modes
		/// with one row hide pnlMainBottom, which holds the bottom row. Redraw is suspended around
		/// the whole change and restored in finally even if an exception is thrown.
		/// </summary>
		void UpdateViewMode()
		{
			SetRedraw(false);
			try {

				switch(_viewMode)
				{
					case Mode.N1:
					{
						graph1_2.Visible = false;
						graph1_3.Visible = false;

						graph2_1.Visible = false;
						graph2_1.Visible = false;
						graph2_2.Visible = false;

						splitterMainH.Visible = false;
						splitterMainV1_2_3.Visible = false;
						splitterMainV1_1_2.Visible = false;
						splitterMainV2_2_3.Visible = false;
						splitterMainV2_1_2.Visible = false;

						pnlMainBottom.Visible = false;
						ShowSplittControlFill(graph1_1);
						break;
					}

					case Mode.N2:
					{
						graph1_3.Visible = false;

						graph2_1.Visible = false;
						graph2_1.Visible = false;
						graph2_2.Visible = false;

						splitterMainH.Visible = false;
						splitterMainV1_2_3.Visible = false;
						splitterMainV2_2_3.Visible = false;
						splitterMainV2_1_2.Visible = false;
						pnlMainBottom.Visible = false;

						ShowSplittControls2(graph1_1, graph1_2, splitterMainV1_1_2);

						break;
					}

					// Only the bottom row and the horizontal splitter need hiding here, because
					// ShowSplittControls3 makes the three top charts and their splitters visible.
					case Mode.N3:
					{
						graph2_1.Visible = false;
						splitterMainV2_1_2.Visible = false;

						graph2_2.Visible = false;
						splitterMainV2_2_3.Visible = false;
						graph2_3.Visible = false;

						pnlMainBottom.Visible = false;
						splitterMainH.Visible = false;

						ShowSplittControls3(graph1_1, graph1_2, graph1_3, splitterMainV1_1_2, splitterMainV1_2_3);

						break;
					}

					// graph1_3, graph2_3 and the second splitter of each row are hidden. This
					// leaves two columns per row, with the bottom panel and horizontal splitter
					// shown.
					case Mode.N4:
					{
						graph1_3.Visible = false;

						graph2_3.Visible = false;

						splitterMainV1_2_3.Visible = false;
						splitterMainV2_2_3.Visible = false;

						ShowSplittControls2(graph1_1, graph1_2, splitterMainV1_1_2);
						ShowSplittControls2(graph2_1, graph2_2, splitterMainV2_1_2);

						splitterMainH.Visible = true;
						pnlMainBottom.Visible = true;

						break;
					}

					case Mode.N6:
					{
						ShowSplittControls3(graph1_1, graph1_2, graph1_3, splitterMainV1_1_2, splitterMainV1_2_3);
						ShowSplittControls3(graph2_1, graph2_2, graph2_3, splitterMainV2_1_2, splitterMainV2_2_3);

						pnlMainBottom.Visible = true;
						splitterMainH.Visible = true;

						break;
					}
				}

				AutoArrangeSplitters();
				// If the selected chart was hidden by the new mode, selection falls back to index
				// 0, graph1_1, which is visible in every mode.
				if(Selected == null || Selected.Visible == false)
				{
					Selected = _graphs[0];
				}
			}
			catch(Exception exc)
			{
				throw exc;
			}
			finally{
				SetRedraw(true);
			}
		}

		/// <summary>
		/// Passing true only marks the current chart, so _graphCurrent must be non-null. Passing
		/// false clears the border on all six charts.
		/// </summary>
		void SetSelectionVisible(bool visible)
		{
			if (visible)
			{
				_graphCurrent.Chart.BorderlineDashStyle = ChartDashStyle.Solid;
			}
			else
			{
				foreach (lornetroChartCtl graph in _graphs)
					graph.Chart.BorderlineDashStyle = ChartDashStyle.NotSet;
			}
		}

		/// <summary>
		/// Entering N1 removes the selection border, since only one chart is shown. Leaving N1 puts
		/// the border back on the selected chart. Setting the current value again does nothing.
		/// </summary>
		public Mode ViewMode
		{
			get
			{
				return _viewMode;
			}
			set
			{
				if (_viewMode == value)
					return;

				Mode old = _viewMode;
				_viewMode = value;
				if (ViewMode == Mode.N1)
				{
					SetSelectionVisible(false);
				}
				else if (old == Mode.N1 && _graphCurrent != null)
				{
					SetSelectionVisible(true);
				}

				UpdateViewMode();
			}
		}

		/// <summary>
		/// Assigning the same chart does nothing and raises no event. Otherwise every other chart's
		/// border is cleared, the new chart gets a solid border, and SelectedChanged fires. Null is
		/// accepted and leaves no chart marked.
		/// </summary>
		public lornetroChartCtl Selected
		{
			get
			{
				return _graphCurrent;
			}
			set
			{
				if (value == _graphCurrent)
					return;

				SetRedraw(false);
				try
				{
					_graphCurrent = value;
					foreach (lornetroChartCtl graph in _graphs)
					{
						if (graph.Chart.BorderlineDashStyle != ChartDashStyle.NotSet && graph != _graphCurrent)
							graph.Chart.BorderlineDashStyle = ChartDashStyle.NotSet;
					}

					if (_graphCurrent != null)
						_graphCurrent.Chart.BorderlineDashStyle = ChartDashStyle.Solid;

					RaiseSelectedChanged();
				}
				catch(Exception exc)
				{
					throw exc;
				}
				finally{
					SetRedraw(true);
				}
			}
		}

		/// <summary>
		/// The getter returns -1 when nothing is selected. In the setter, any negative value clears
		/// the selection, and a value above 5 throws from the indexer.
		/// </summary>
		public int SelectedIndex
		{
			get 
			{
				if (_graphCurrent != null)
					return this[_graphCurrent];

				return -1;
			}
			set
			{
				if (value < 0)
					Selected = null;
				else
					Selected = this[value];
			}

		}


		/// <summary>
		/// The getter reads graph1_1, which is active in every mode. The setter writes only to the
		/// currently active charts, so hidden charts keep their old value until a later assignment.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentPointByIndex
		{
			get 
			{
				return graph1_1.CurrentPointByIndex;
			}
			set
			{
				lornetroChartCtl[] charts = ActiveCharts;
				foreach (lornetroChartCtl chart in charts)
				{
					chart.CurrentPointByIndex = value;
				}
			}
		}

		/// <summary>
		/// Works like CurrentPointByIndex: it reads from graph1_1 and writes to the active charts
		/// only.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object CurrentTagPoint
		{
			get 
			{
				return graph1_1.CurrentTagPoint;
			}
			set
			{
				lornetroChartCtl[] charts = ActiveCharts;
				foreach (lornetroChartCtl chart in charts)
				{
					chart.CurrentTagPoint = value;
				}
			}
		}

		public event EventHandler SelectedChanged;
		void RaiseSelectedChanged()
		{
			if (SelectedChanged != null)
				SelectedChanged(this, new EventArgs());
		}


		public event lornetroChartCtl.HitTestOnClickEventHandler HitTestOnClick;
		void RaiseHitTestOnClick(HitTestResult hti)
		{
			if (HitTestOnClick != null)
				HitTestOnClick(this, hti);
		}

		public event System.EventHandler DoubleClick;
		void RaiseDoubleClick()
		{
			if (DoubleClick != null)
				DoubleClick(this, new EventArgs());
		}

		public event EventHandler<ChartPaintEventArgs> PostPaint;
		void RaisePostPaint(object sender, ChartPaintEventArgs e)
		{
			if (PostPaint != null)
				PostPaint(sender, e);
		}

		/// <summary>
		/// The handler's result goes back to the chart that failed to paint. With no subscriber,
		/// RaiseOnPaintError reports false.
		/// </summary>
		public event iosoChartBaseCtl.EventHandlerOnPaintError OnPaintError;

		bool RaiseOnPaintError(object sender, PaintEventArgs e, Exception exc)
		{
			if (OnPaintError == null)
				return false;

			return OnPaintError(sender, e, exc);
		 }

		/// <summary>
		/// For mouse messages only, it finds the chart whose window is an ancestor of the target
		/// window, but not the target itself. It sends the message straight to that chart and stops
		/// at the first match. It always returns false, so normal dispatch to the original target
		/// still happens.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if (!this.Visible)
				return false;

			WindowMessages msg = (WindowMessages)m.Msg;
			if (msg == WindowMessages.MOUSEWHEEL || msg >= WindowMessages.MOUSEFIRST && msg <= WindowMessages.MOUSELAST)
			{
				// redirect mouse events to proper child 
				try
				{
					if (_graphs == null)
						return false;

					foreach (lornetroChartCtl child in _graphs)
					{
						if (child.Handle != m.HWnd && nmWin32.IsChild(child.Handle, m.HWnd))
						{
							// WParam is narrowed to int through Int64 without overflow checking,
							// so on 64-bit only the low 32 bits are passed.
							nmWin32.SendMessage(child.Handle, (uint)m.Msg, unchecked((int)m.WParam.ToInt64()), m.LParam);

							break;
						}
					}
				}
				catch (ObjectDisposedException) { }

				return false;
			}

			return false;
		}

		/// <summary>
		/// Changing chart widths here can move the splitters and fire SplitterMoved. The handler
		/// checks this flag so that those moves do not overwrite the stored fractions.
		/// </summary>
		bool _pnlMain_Resize_Running = false;
		private void pnlMain_Resize(object sender, EventArgs e)
		{
			if(!Initialized)
				return;

			_pnlMain_Resize_Running = true;
			// w is the top row panel's width and h is pnlMain's height. With w = 1264 and the
			// default fractions, graph1_1 becomes 421 wide and graph1_2 becomes 632 wide, both
			// measured against the full row.
			int w = graph1_1.Parent.Width;
			int h = graph2_1.Parent.Parent.Height;

			SetRedraw(false);
			try
			{
				switch (ViewMode)
				{
					case Mode.N2:
						graph1_1.Width = (int)(w * _partGraphV_1);
						break;
					case Mode.N3:
						graph1_1.Width = (int)(w * _partGraphV_1);
						graph1_2.Width = (int)(w * _partGraphV_2);
						break;
					case Mode.N4:
						graph1_1.Width = (int)(w * _partGraphV_1);
						// The bottom row copies the top row's widths so the columns stay aligned.
						// The bottom panel's height is a fraction of the whole of pnlMain.
						graph2_1.Width = graph1_1.Width;
						graph2_1.Parent.Height = (int)(h * _partGraphH);
						break;
					case Mode.N6:
						graph1_1.Width = (int)(w * _partGraphV_1);
						graph1_2.Width = (int)(w * _partGraphV_2);

						graph2_1.Width = graph1_1.Width;
						graph2_2.Width = graph1_2.Width;
						graph2_1.Parent.Height = (int)(h * _partGraphH);
						break;
				}
			}
			finally
			{
				SetRedraw(true);
				_pnlMain_Resize_Running = false;
			}
		}

		/// <summary>
		/// Width fractions are relative to the row panel and the height fraction to pnlMain. They
		/// change only when the user moves a splitter, and pnlMain_Resize reapplies them.
		/// </summary>
		double _partGraphV_1=.33333333333;
		double _partGraphV_2=.5;
		double _partGraphH = .5;

		/// <summary>
		/// Setting destGraph.Width moves the matching splitter in the other row, which re-enters
		/// this handler. This flag stops that second pass.
		/// </summary>
		bool splitterMain_Move_running = false;

		/// <summary>
		/// All five splitters share this handler.
		/// </summary>
		private void splitterMainV1_1_2_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (!Initialized)
				return;

			if (_pnlMain_Resize_Running)
				return;

			if (splitterMain_Move_running)
				return;

			splitterMain_Move_running = true;
			SetRedraw(false);
			try
			{
				Splitter splitter = (Splitter)sender;
				// Moving a vertical splitter copies the left chart's width to the chart below or
				// above it, so both rows keep the same column.
				if(splitter != splitterMainH)
				{
					lornetroChartCtl srcGraph = null;
					lornetroChartCtl destGraph = null;

					if (splitter == splitterMainV1_1_2)
					{
						srcGraph = graph1_1;
						destGraph = graph2_1;
					}
					else if (splitter == splitterMainV2_1_2)
					{
						srcGraph = graph2_1;
						destGraph = graph1_1;
					}
					else if (splitter == splitterMainV1_2_3)
					{
						srcGraph = graph1_2;
						destGraph = graph2_2;
					}
					else if (splitter == splitterMainV2_2_3)
					{
						srcGraph = graph2_2;
						destGraph = graph1_2;
					}
					destGraph.Width = srcGraph.Width;
				}

				// A zero-sized parent is divided as 1 to avoid division by zero. For example,
				// graph1_1 at 400 in a 1200-wide row gives a fraction of 0.333.
				if (sender == splitterMainV1_1_2 || sender == splitterMainV2_1_2)
					_partGraphV_1 = (double)graph1_1.Width / (double)(graph1_1.Parent.Width > 0 ? graph1_1.Parent.Width : 1);
				else if (sender == splitterMainV1_2_3 || sender == splitterMainV2_2_3)
					_partGraphV_2 = (double)graph1_2.Width / (double)(graph1_2.Parent.Width > 0 ? graph1_2.Parent.Width : 1);
				else if(sender == splitterMainH)
					_partGraphH = (double)graph2_1.Parent.Height / (double)(graph2_1.Parent.Parent.Height > 0 ? graph2_1.Parent.Parent.Height : 1);
			}
			finally
			{
				splitterMain_Move_running = false;
				SetRedraw(true);
			}
		}

		private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
		lornetroChartCtl _graphDragSource = null;
		lornetroChartCtl _graphMouseDown = null;
		/// <summary>
		/// _graphMouseDown lets MouseUp check that the press and release happened on the same
		/// chart.
		/// </summary>
		private void graph_MouseDown(object sender, MouseEventArgs e)
		{
			// Remember the point where the mouse down occurred. The DragSize indicates
			// the size that the mouse can move before a drag event should be started.
			Size dragSize = SystemInformation.DragSize;

			// Create a rectangle using the DragSize, with the mouse position being
			// at the center of the rectangle.
			dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);

			_graphMouseDown = (lornetroChartCtl)sender;
		}

		/// <summary>
		/// A click selects a chart only when press and release hit the same chart. HitTestOnClick
		/// then carries that chart's own hit-test result.
		/// </summary>
		private void graph_MouseUp(object sender, MouseEventArgs e)
		{
			dragBoxFromMouseDown = Rectangle.Empty;

			if((lornetroChartCtl)sender == _graphMouseDown)
			{
				Selected = (lornetroChartCtl)sender;

				RaiseHitTestOnClick(Selected.HitTest());
			}

			_graphMouseDown = null;
		}
		Point screenOffset;

		/// <summary>
		/// A drag starts only with the left button held, once the pointer leaves the drag box, and
		/// only if the chart allows it. The chart's Name is the drag data. DoDragDrop blocks until
		/// the drag ends, and the MouseUp call afterwards also selects the source chart.
		/// </summary>
		private void graph_MouseMove(object sender, MouseEventArgs e)
		{
      if ((e.Button & MouseButtons.Left) != MouseButtons.Left) 
      {
        return;
      }

			if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
			{
				if (_graphDragSource != null)
					return;

				lornetroChartCtl chart = (lornetroChartCtl)sender;
				if (!chart.CanStartDrag)
					return;

				_graphDragSource = chart;
				// The working-area origin is subtracted from the mouse position in
				// QueryContinueDrag before it is compared with the form bounds.
				screenOffset = SystemInformation.WorkingArea.Location;
				
				DragDropEffects dde = _graphDragSource.DoDragDrop(_graphDragSource.Name, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);

				_graphDragSource = null;
				graph_MouseUp(sender, e);
			}
		}

		private void graph_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// use default cursors
		}

		/// <summary>
		/// Cancels the drag and clears the drag source as soon as the offset mouse position leaves
		/// the form's desktop bounds.
		/// </summary>
		private void graph_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			Control ctl = sender as Control;
			if(ctl != null)
			{
				Form form = ctl.FindForm();

				//If the mouse is out of the control's boundries, then cancel the drop operation
				if(Control.MousePosition.X - screenOffset.X < form.DesktopBounds.Left
					|| Control.MousePosition.X - screenOffset.X > form.DesktopBounds.Right
					|| Control.MousePosition.Y - screenOffset.Y < form.DesktopBounds.Top
					|| Control.MousePosition.Y - screenOffset.Y > form.DesktopBounds.Bottom)
				{
					e.Action = DragAction.Cancel;
					_graphDragSource = null;
				}
			}
		}

		/// <summary>
		/// The charts' own HitTestOnClick is not forwarded. This control raises its HitTestOnClick
		/// from graph_MouseUp instead.
		/// </summary>
		private void charts_HitTestOnClick(object sender, HitTestResult hti)
		{
		}

		private void charts_DoubleClick(object sender, EventArgs e)
		{
			RaiseDoubleClick();
		}

		/// <summary>
		/// The originating chart, not this control, is passed on as sender.
		/// </summary>
		private void charts_PostPaint(object sender, ChartPaintEventArgs e)
		{
			RaisePostPaint(sender, e);
		}

		private bool charts_OnPaintError(object sender, PaintEventArgs e, Exception exc)
		{
			return RaiseOnPaintError(sender, e, exc);
		}

		/// <summary>
		/// The filter must be removed here because Application holds a reference to this control
		/// and would keep calling it otherwise.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Application.RemoveMessageFilter(this);
				
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Panel pnlMainTop;
		private System.Windows.Forms.Panel pnlMainBottom;
		private System.Windows.Forms.Splitter splitterMainH;
		private lornetroChartCtl graph1_1;
		private lornetroChartCtl graph2_3;
		private lornetroChartCtl graph2_2;
		private lornetroChartCtl graph2_1;
		private lornetroChartCtl graph1_3;
		private lornetroChartCtl graph1_2;
		private System.Windows.Forms.Splitter splitterMainV1_1_2;
		private System.Windows.Forms.Splitter splitterMainV2_1_2;
		private System.Windows.Forms.Splitter splitterMainV1_2_3;
		private System.Windows.Forms.Splitter splitterMainV2_2_3;

		/// <summary>
		/// pnlMain holds the top panel (Fill), the horizontal splitter and the bottom panel
		/// (Bottom). Each row docks x_1 and x_2 Left and x_3 Fill, added in reverse so they lay out
		/// left to right. All six charts share the mouse and forwarding handlers.
		/// </summary>
		private void InitializeComponent()
		{
            SelteRex.lornetroChartCtl.ChartSettings chartSettings1 = new SelteRex.lornetroChartCtl.ChartSettings();
            SelteRex.lornetroChartCtl.ChartSettings chartSettings2 = new SelteRex.lornetroChartCtl.ChartSettings();
            SelteRex.lornetroChartCtl.ChartSettings chartSettings3 = new SelteRex.lornetroChartCtl.ChartSettings();
            SelteRex.lornetroChartCtl.ChartSettings chartSettings4 = new SelteRex.lornetroChartCtl.ChartSettings();
            SelteRex.lornetroChartCtl.ChartSettings chartSettings5 = new SelteRex.lornetroChartCtl.ChartSettings();
            SelteRex.lornetroChartCtl.ChartSettings chartSettings6 = new SelteRex.lornetroChartCtl.ChartSettings();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlMainTop = new System.Windows.Forms.Panel();
            this.graph1_3 = new SelteRex.lornetroChartCtl();
            this.splitterMainV1_2_3 = new System.Windows.Forms.Splitter();
            this.graph1_2 = new SelteRex.lornetroChartCtl();
            this.splitterMainV1_1_2 = new System.Windows.Forms.Splitter();
            this.graph1_1 = new SelteRex.lornetroChartCtl();
            this.splitterMainH = new System.Windows.Forms.Splitter();
            this.pnlMainBottom = new System.Windows.Forms.Panel();
            this.graph2_3 = new SelteRex.lornetroChartCtl();
            this.splitterMainV2_2_3 = new System.Windows.Forms.Splitter();
            this.graph2_2 = new SelteRex.lornetroChartCtl();
            this.splitterMainV2_1_2 = new System.Windows.Forms.Splitter();
            this.graph2_1 = new SelteRex.lornetroChartCtl();
            this.pnlMain.SuspendLayout();
            this.pnlMainTop.SuspendLayout();
            this.pnlMainBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlMainTop);
            this.pnlMain.Controls.Add(this.splitterMainH);
            this.pnlMain.Controls.Add(this.pnlMainBottom);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1264, 585);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Resize += new System.EventHandler(this.pnlMain_Resize);
            // 
            // pnlMainTop
            // 
            this.pnlMainTop.Controls.Add(this.graph1_3);
            this.pnlMainTop.Controls.Add(this.splitterMainV1_2_3);
            this.pnlMainTop.Controls.Add(this.graph1_2);
            this.pnlMainTop.Controls.Add(this.splitterMainV1_1_2);
            this.pnlMainTop.Controls.Add(this.graph1_1);
            this.pnlMainTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainTop.Location = new System.Drawing.Point(0, 0);
            this.pnlMainTop.Name = "pnlMainTop";
            this.pnlMainTop.Size = new System.Drawing.Size(1264, 282);
            this.pnlMainTop.TabIndex = 45;
            // 
            // graph1_3
            // 
            this.graph1_3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph1_3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.graph1_3.Location = new System.Drawing.Point(806, 0);
            this.graph1_3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.graph1_3.Name = "graph1_3";
            this.graph1_3.Settings = chartSettings1;
            this.graph1_3.Size = new System.Drawing.Size(458, 282);
            this.graph1_3.TabIndex = 46;
            this.graph1_3.TabStop = false;
            this.graph1_3.HitTestOnClick += new SelteRex.lornetroChartCtl.HitTestOnClickEventHandler(this.charts_HitTestOnClick);
            this.graph1_3.DoubleClick += new System.EventHandler(this.charts_DoubleClick);
            this.graph1_3.PostPaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.charts_PostPaint);
            this.graph1_3.OnPaintError += new SelteRex.iosoChartBaseCtl.EventHandlerOnPaintError(this.charts_OnPaintError);
            this.graph1_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
            this.graph1_3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
            this.graph1_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // splitterMainV1_2_3
            // 
            this.splitterMainV1_2_3.BackColor = System.Drawing.Color.LightGray;
            this.splitterMainV1_2_3.Location = new System.Drawing.Point(799, 0);
            this.splitterMainV1_2_3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitterMainV1_2_3.Name = "splitterMainV1_2_3";
            this.splitterMainV1_2_3.Size = new System.Drawing.Size(7, 282);
            this.splitterMainV1_2_3.TabIndex = 48;
            this.splitterMainV1_2_3.TabStop = false;
            this.splitterMainV1_2_3.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMainV1_1_2_SplitterMoved);
            // 
            // graph1_2
            // 
            this.graph1_2.Dock = System.Windows.Forms.DockStyle.Left;
            this.graph1_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.graph1_2.Location = new System.Drawing.Point(403, 0);
            this.graph1_2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.graph1_2.Name = "graph1_2";
            this.graph1_2.Settings = chartSettings2;
            this.graph1_2.Size = new System.Drawing.Size(396, 282);
            this.graph1_2.TabIndex = 45;
            this.graph1_2.TabStop = false;
            this.graph1_2.HitTestOnClick += new SelteRex.lornetroChartCtl.HitTestOnClickEventHandler(this.charts_HitTestOnClick);
            this.graph1_2.DoubleClick += new System.EventHandler(this.charts_DoubleClick);
            this.graph1_2.PostPaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.charts_PostPaint);
            this.graph1_2.OnPaintError += new SelteRex.iosoChartBaseCtl.EventHandlerOnPaintError(this.charts_OnPaintError);
            this.graph1_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
            this.graph1_2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
            this.graph1_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // splitterMainV1_1_2
            // 
            this.splitterMainV1_1_2.BackColor = System.Drawing.Color.LightGray;
            this.splitterMainV1_1_2.Location = new System.Drawing.Point(396, 0);
            this.splitterMainV1_1_2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitterMainV1_1_2.Name = "splitterMainV1_1_2";
            this.splitterMainV1_1_2.Size = new System.Drawing.Size(7, 282);
            this.splitterMainV1_1_2.TabIndex = 47;
            this.splitterMainV1_1_2.TabStop = false;
            this.splitterMainV1_1_2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMainV1_1_2_SplitterMoved);
            // 
            // graph1_1
            // 
            this.graph1_1.Dock = System.Windows.Forms.DockStyle.Left;
            this.graph1_1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.graph1_1.Location = new System.Drawing.Point(0, 0);
            this.graph1_1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.graph1_1.Name = "graph1_1";
            this.graph1_1.Settings = chartSettings3;
            this.graph1_1.Size = new System.Drawing.Size(396, 282);
            this.graph1_1.TabIndex = 44;
            this.graph1_1.TabStop = false;
            this.graph1_1.HitTestOnClick += new SelteRex.lornetroChartCtl.HitTestOnClickEventHandler(this.charts_HitTestOnClick);
            this.graph1_1.DoubleClick += new System.EventHandler(this.charts_DoubleClick);
            this.graph1_1.PostPaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.charts_PostPaint);
            this.graph1_1.OnPaintError += new SelteRex.iosoChartBaseCtl.EventHandlerOnPaintError(this.charts_OnPaintError);
            this.graph1_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
            this.graph1_1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
            this.graph1_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // splitterMainH
            // 
            this.splitterMainH.BackColor = System.Drawing.Color.LightGray;
            this.splitterMainH.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitterMainH.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterMainH.Location = new System.Drawing.Point(0, 282);
            this.splitterMainH.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitterMainH.Name = "splitterMainH";
            this.splitterMainH.Size = new System.Drawing.Size(1264, 6);
            this.splitterMainH.TabIndex = 47;
            this.splitterMainH.TabStop = false;
            this.splitterMainH.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMainV1_1_2_SplitterMoved);
            // 
            // pnlMainBottom
            // 
            this.pnlMainBottom.Controls.Add(this.graph2_3);
            this.pnlMainBottom.Controls.Add(this.splitterMainV2_2_3);
            this.pnlMainBottom.Controls.Add(this.graph2_2);
            this.pnlMainBottom.Controls.Add(this.splitterMainV2_1_2);
            this.pnlMainBottom.Controls.Add(this.graph2_1);
            this.pnlMainBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMainBottom.Location = new System.Drawing.Point(0, 288);
            this.pnlMainBottom.Name = "pnlMainBottom";
            this.pnlMainBottom.Size = new System.Drawing.Size(1264, 297);
            this.pnlMainBottom.TabIndex = 46;
            // 
            // graph2_3
            // 
            this.graph2_3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph2_3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.graph2_3.Location = new System.Drawing.Point(806, 0);
            this.graph2_3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.graph2_3.Name = "graph2_3";
            this.graph2_3.Settings = chartSettings4;
            this.graph2_3.Size = new System.Drawing.Size(458, 297);
            this.graph2_3.TabIndex = 49;
            this.graph2_3.TabStop = false;
            this.graph2_3.HitTestOnClick += new SelteRex.lornetroChartCtl.HitTestOnClickEventHandler(this.charts_HitTestOnClick);
            this.graph2_3.DoubleClick += new System.EventHandler(this.charts_DoubleClick);
            this.graph2_3.PostPaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.charts_PostPaint);
            this.graph2_3.OnPaintError += new SelteRex.iosoChartBaseCtl.EventHandlerOnPaintError(this.charts_OnPaintError);
            this.graph2_3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
            this.graph2_3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
            this.graph2_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            //
            // splitterMainV2_2_3
            // 
            this.splitterMainV2_2_3.BackColor = System.Drawing.Color.LightGray;
            this.splitterMainV2_2_3.Location = new System.Drawing.Point(799, 0);
            this.splitterMainV2_2_3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitterMainV2_2_3.Name = "splitterMainV2_2_3";
            this.splitterMainV2_2_3.Size = new System.Drawing.Size(7, 297);
            this.splitterMainV2_2_3.TabIndex = 51;
            this.splitterMainV2_2_3.TabStop = false;
            this.splitterMainV2_2_3.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMainV1_1_2_SplitterMoved);
            // 
            // graph2_2
            // 
            this.graph2_2.Dock = System.Windows.Forms.DockStyle.Left;
            this.graph2_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.graph2_2.Location = new System.Drawing.Point(403, 0);
            this.graph2_2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.graph2_2.Name = "graph2_2";
            this.graph2_2.Settings = chartSettings5;
            this.graph2_2.Size = new System.Drawing.Size(396, 297);
            this.graph2_2.TabIndex = 48;
            this.graph2_2.TabStop = false;
            this.graph2_2.HitTestOnClick += new SelteRex.lornetroChartCtl.HitTestOnClickEventHandler(this.charts_HitTestOnClick);
            this.graph2_2.DoubleClick += new System.EventHandler(this.charts_DoubleClick);
            this.graph2_2.PostPaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.charts_PostPaint);
            this.graph2_2.OnPaintError += new SelteRex.iosoChartBaseCtl.EventHandlerOnPaintError(this.charts_OnPaintError);
            this.graph2_2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
            this.graph2_2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
            this.graph2_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // splitterMainV2_1_2
            // 
            this.splitterMainV2_1_2.BackColor = System.Drawing.Color.LightGray;
            this.splitterMainV2_1_2.Location = new System.Drawing.Point(396, 0);
            this.splitterMainV2_1_2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitterMainV2_1_2.Name = "splitterMainV2_1_2";
            this.splitterMainV2_1_2.Size = new System.Drawing.Size(7, 297);
            this.splitterMainV2_1_2.TabIndex = 50;
            this.splitterMainV2_1_2.TabStop = false;
            this.splitterMainV2_1_2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterMainV1_1_2_SplitterMoved);
            // 
            // graph2_1
            // 
            this.graph2_1.Dock = System.Windows.Forms.DockStyle.Left;
            this.graph2_1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.graph2_1.Location = new System.Drawing.Point(0, 0);
            this.graph2_1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.graph2_1.Name = "graph2_1";
            this.graph2_1.Settings = chartSettings6;
            this.graph2_1.Size = new System.Drawing.Size(396, 297);
            this.graph2_1.TabIndex = 47;
            this.graph2_1.TabStop = false;
            this.graph2_1.HitTestOnClick += new SelteRex.lornetroChartCtl.HitTestOnClickEventHandler(this.charts_HitTestOnClick);
            this.graph2_1.DoubleClick += new System.EventHandler(this.charts_DoubleClick);
            this.graph2_1.PostPaint += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ChartPaintEventArgs>(this.charts_PostPaint);
            this.graph2_1.OnPaintError += new SelteRex.iosoChartBaseCtl.EventHandlerOnPaintError(this.charts_OnPaintError);
            this.graph2_1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.graph_MouseDown);
            this.graph2_1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.graph_MouseMove);
            this.graph2_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // lornetroChartUnionCtl
            // 
            this.Controls.Add(this.pnlMain);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.Name = "lornetroChartUnionCtl";
            this.Size = new System.Drawing.Size(1264, 585);
            this.pnlMain.ResumeLayout(false);
            this.pnlMainTop.ResumeLayout(false);
            this.pnlMainBottom.ResumeLayout(false);
            this.ResumeLayout(false);

		}

    }
}
