/*
 * Renders a square grid of plots on a worker thread into a cached bitmap, with histograms on the
 * diagonal and XY plots elsewhere, then paints that bitmap and maps mouse input back to grid
 * cells. RedrawMatrixPlot starts the thread, which restyles each cell from shared settings and
 * swaps the finished bitmap in. DoPaintMatrixPlot stretches the bitmap onto the screen box and
 * rebuilds the cell rectangles that DoClick, DoDblClick and DoMouseMove hit-test, so clicks
 * resolve only after a paint. The selected cell in _iSelectedI and _iSelectedJ drives the outline,
 * the coordinate readout and the repaint-need event, and FreezeEvents silences every Raise method.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;

namespace nmGraphs
{
  public class MatrixPlot : nmBasePlot
  {
    /// <summary>
    /// Set by CancelMatrixDraw and read by the render loop before each cell; the render clears it
    /// when it starts, so only a cancel made after that point stops it.
    /// </summary>
    private bool _bCancelMatrixDraw;
    /// <summary>
    /// When true, each Raise method returns at once; RaiseOnChoiceCurrentGraph then reports false.
    /// </summary>
    [NonSerialized]
    public bool FreezeEvents = false;
    /// <summary>
    /// Square grid of plots; both dimensions are read as GetLength(0). Diagonal entries must be
    /// HistPlot and the others XYPlot, because the render and mouse code cast them that way.
    /// </summary>
    public nmBasePlot[,] _arrGraphs;
    /// <summary>
    /// Parallel to _arrGraphs: diagonal entries are boxed ints and off-diagonal entries are
    /// XYGraphIndexs, which are unpacked into the indices sent with the choice and repaint events.
    /// </summary>
    public object[,] _arrIndexGraphs;
    /// <summary>
    /// Holds the zoom state behind the zoom members, and its cnv.m_fKMash scales the label and
    /// marker font sizes of every cell.
    /// </summary>
    public nmGraph2 m_HistPlotSettingsTMP = new nmGraph2();
    /// <summary>
    /// Row of the selected cell, or -1 when nothing is selected; it is always set together with
    /// _iSelectedJ.
    /// </summary>
    public int _iSelectedI = -1;
    public int _iSelectedJ = -1;
    /// <summary>
    /// Screen rectangles of the cells, rebuilt by each DoPaintMatrixPlot; while it is null the
    /// mouse handlers return without acting.
    /// </summary>
    private Rectangle[,] _rctGrphRects;

    public MatrixPlot()
    {
    }

    /// <summary>
    /// Blanks the cached bitmap and drops the grid, index and rectangle arrays, so later paints,
    /// redraws and mouse handlers return early until new arrays are assigned.
    /// </summary>
    public void ClearMatrixPlot(Color clrToClear)
    {
      using (Graphics graphics = Graphics.FromImage((Image) this._bmpCashedGraphImage))
        graphics.Clear(clrToClear);
      this._arrGraphs = (nmBasePlot[,]) null;
      this._arrIndexGraphs = (object[,]) null;
      this._iSelectedI = -1;
      this._iSelectedJ = -1;
      this._rctGrphRects = (Rectangle[,]) null;
    }

    public void DoPaintMatrixPlot(Graphics g, Rectangle rRealBox, Rectangle rClipBox, nmGraph1 gr1, nmGraph2 gr2)
    {
      if (this._arrGraphs == null || this._arrGraphs.GetLength(0) == 0)
        return;
      // Stretches the whole cached bitmap onto rRealBox, so a render done at another size is
      // scaled to fit.
      g.DrawImage((Image) this._bmpCashedGraphImage, rRealBox, new Rectangle(0, 0, this._bmpCashedGraphImage.Width, this._bmpCashedGraphImage.Height), GraphicsUnit.Pixel);
      int length = this._arrGraphs.GetLength(0);
      this._rctGrphRects = new Rectangle[length, length];
      // The margin arithmetic here must match RedrawMatrixPlotInternal, or hit-testing would not
      // line up with what was drawn. For example, a 600x400 box gives margins 18 and 12, leaving
      // 564x376; with 3 cells per side each cell is 188x125, since 376/3 truncates.
      double marginFraction = 0.03;
      int marginX = (int) Math.Round((double) rRealBox.Width * marginFraction);
      int marginY = (int) Math.Round((double) rRealBox.Height * marginFraction);
      rRealBox.X += marginX;
      rRealBox.Width -= 2 * marginX;
      rRealBox.Y += marginY;
      rRealBox.Height -= 2 * marginY;
      int cellWidth = rRealBox.Width / length;
      int cellHeight = rRealBox.Height / length;
      for (int index1 = 0; index1 < length; ++index1)
      {
        for (int index2 = 0; index2 < length; ++index2)
        {
          // The Y value is negated and then negated back, so the stored rectangle has an ordinary
          // positive Y for hit-testing.
          Rectangle rectangle = new Rectangle(rRealBox.X + index1 * cellWidth, -(rRealBox.Y + index2 * cellHeight), cellWidth, cellHeight);
          Rectangle rect = new Rectangle(rectangle.X, -rectangle.Y, rectangle.Width, rectangle.Height);
          this._rctGrphRects[index1, index2] = rect;
        }
      }
      // Outlines the selected cell; with no selection the coordinate readout is cleared by passing
      // -1, -1 and false.
      if (this._iSelectedI != -1 && this._iSelectedJ != -1)
      {
        using (SolidBrush solidBrush = new SolidBrush(nmGraphMatrixConst.clrSelectionLineColor))
        {
          using (Pen pen = new Pen((Brush) solidBrush, nmGraphMatrixConst.cfSelectionLineWidth))
            g.DrawRectangle(pen, this._rctGrphRects[this._iSelectedI, this._iSelectedJ]);
        }
      }
      else
        this.RaiseOnShowCurrentXY(-1.0, -1.0, false);
    }

    /// <summary>
    /// Returns the started thread so the caller can track it, or null when there is no grid and
    /// nothing is started.
    /// </summary>
    public Thread RedrawMatrixPlot(Rectangle rRealBox, Rectangle rClipBox, nmGraph1 gr1, nmGraph2 gr2)
    {
      if (this._arrGraphs == null || this._arrGraphs.GetLength(0) == 0)
        return (Thread) null;
      MatrixPlot.RedrawThreadFuncParams redrawThreadFuncParams;
      redrawThreadFuncParams.rRealBox = rRealBox;
      redrawThreadFuncParams.rClipBox = rClipBox;
      redrawThreadFuncParams.gr1 = gr1;
      redrawThreadFuncParams.gr2 = gr2;
      Thread thread = new Thread((ParameterizedThreadStart) (paramObj => this.RedrawMatrixPlot(paramObj)))
      {
        Name = "MatrixDraw thread"
      };
      // The worker gets a copy of the current culture with "." as the decimal separator, so
      // numbers it formats use a dot whatever the user's locale is.
      CultureInfo cultureInfo = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
      cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
      thread.CurrentCulture = cultureInfo;
      object obj = (object) redrawThreadFuncParams;
      thread.Start(obj);
      return thread;
    }

    /// <summary>
    /// Thread entry point. Any exception from the render is caught and dropped here, and
    /// OnAfterDrawMatrix is raised only when the render returns, including a cancelled return.
    /// </summary>
    public void RedrawMatrixPlot(object oParams)
    {
      try
      {
        this.RedrawMatrixPlotInternal(oParams);
        this.RaiseOnAfterDrawMatrix();
      }
      catch (Exception)
      {
      }
    }

    public void RedrawMatrixPlotInternal(object oParams)
    {
      // The grid is read again here, since ClearMatrixPlot may have run after the thread was
      // started.
      if (oParams == null || this._arrGraphs == null || this._arrGraphs.GetLength(0) == 0)
        return;
      MatrixPlot.RedrawThreadFuncParams threadFuncParams = (MatrixPlot.RedrawThreadFuncParams) oParams;
      Rectangle rRealBox = threadFuncParams.rRealBox;
      nmGraph1 gr1 = threadFuncParams.gr1;
      nmGraph2 gr2 = threadFuncParams.gr2;
      if (rRealBox.Width <= 0 || rRealBox.Height <= 0)
        return;
      // The cells are drawn into a new bitmap that replaces the cached one only when the render
      // finishes, so a paint that happens mid-render shows the previous image.
      Bitmap bmpNew = new Bitmap(rRealBox.Width, rRealBox.Height);
      using (Graphics graphics = Graphics.FromImage((Image) bmpNew))
      {
        this._bCancelMatrixDraw = false;
        int length = this._arrGraphs.GetLength(0);
        double marginFraction = 0.03;
        int marginX = (int) Math.Round((double) rRealBox.Width * marginFraction);
        int marginY = (int) Math.Round((double) rRealBox.Height * marginFraction);
        rRealBox.X += marginX;
        rRealBox.Width -= 2 * marginX;
        rRealBox.Y += marginY;
        rRealBox.Height -= 2 * marginY;
        int cellWidth = rRealBox.Width / length;
        int cellHeight = rRealBox.Height / length;
        int cellNumber = 1;
        int cellCount = length * length;
        for (int index1 = 0; index1 < length; ++index1)
        {
          for (int index2 = 0; index2 < length; ++index2)
          {
            // A cancel leaves the method before the new bitmap is swapped in, so the cached image
            // keeps the previous complete render.
            if (this._bCancelMatrixDraw)
              return;
            this.RaiseOnDrawMatrixProgress(cellNumber, cellCount, nmMUISupportForm.nmGraphs_RedrawMatrix_Text + cellNumber.ToString() + "/" + cellCount.ToString() + ")...");
            // Unlike the rectangles kept for hit-testing, the box handed to the cell painters has
            // its Y negated; DoMouseMove flips Y the same way before it repaints a cell.
            Rectangle box = new Rectangle(rRealBox.X + index1 * cellWidth, -(rRealBox.Y + index2 * cellHeight), cellWidth, cellHeight);
            if (index1 == index2)
            {
              // Each histogram takes a fresh copy of gr2 but keeps its own lower and upper bound
              // flags and values, which are saved before the copy and restored after it.
              HistPlot grph = (HistPlot) this._arrGraphs[index1, index2];
              bool mLower = grph.m_HistPlotSettings.m_bLower;
              bool mUpper = grph.m_HistPlotSettings.m_bUpper;
              double mLowerVal = grph.m_HistPlotSettings.m_dLowerVal;
              double mUpperVal = grph.m_HistPlotSettings.m_dUpperVal;
              grph.m_HistPlotSettings = nmGraph2.CopyGraph2(gr2, false);
              grph.m_HistPlotSettings.m_bLower = mLower;
              grph.m_HistPlotSettings.m_bUpper = mUpper;
              grph.m_HistPlotSettings.m_dLowerVal = mLowerVal;
              grph.m_HistPlotSettings.m_dUpperVal = mUpperVal;
              grph.m_HistPlotSettings.Axises.nmaLeft.DivisionMinor.bDivRender = false;
              grph.m_HistPlotSettings.Axises.nmaLeft.DivisionMinor.Digital.bRenderDig = false;
              grph.m_HistPlotSettings.Axises.nmaLeft.DivisionMajor.Digital.bRenderDig = false;
              grph.m_HistPlotSettings.Axises.nmaLeft.DivisionMajor.bDivRender = false;
              grph.m_HistPlotSettings.Axises.nmaLeft.GridLineMajor.Type = nmLineType.ltNone;
              grph.m_HistPlotSettings.Axises.nmaLeft.GridLineMinor.Type = nmLineType.ltNone;
              grph.m_HistPlotSettings.Axises.nmaLeft.Label.bDrawLabel = false;
              grph.m_HistPlotSettings.Axises.nmaBottom.DivisionMinor.bDivRender = false;
              grph.m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.bDivRender = false;
              grph.m_HistPlotSettings.Axises.nmaBottom.DivisionMinor.Digital.bRenderDig = false;
              grph.m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.Digital.bRenderDig = false;
              grph.m_HistPlotSettings.Axises.nmaBottom.GridLineMajor.Type = nmLineType.ltNone;
              grph.m_HistPlotSettings.Axises.nmaBottom.GridLineMinor.Type = nmLineType.ltNone;
              grph.m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.pixelLength = 1;
              // Label size shrinks with the square root of the grid size and has a floor of 5: 4
              // cells per side gives 16/2 = 8, while 16 per side gives 4, which is raised to 5.
              // The result is then scaled by m_fKMash.
              float fontSize = 16f / (float) Math.Sqrt((double) length);
              if ((double) fontSize <= 5.0)
                fontSize = 5f;
              float scaledFontSize = (float) ((double) fontSize * this.m_HistPlotSettingsTMP.cnv.m_fKMash);
              Font netFont = grph.m_HistPlotSettings.Axises.nmaBottom.Label.nmfnt.GetNetFont();
              Font font = new Font(netFont.Name, scaledFontSize, netFont.Style);
              grph.m_HistPlotSettings.Axises.nmaBottom.Label.nmfnt.SetFont(font);
              grph.DoPaintHistPlot(graphics, box, box);
            }
            else
            {
              XYPlot grph = (XYPlot) this._arrGraphs[index1, index2];
              // Every XY cell starts from a fresh copy of gr1 and divides its m_fKMash by the
              // square root of the grid size, so a 4x4 grid halves it.
              grph.m_XYPlotSettings = nmGraph1.CopyGraph1(gr1);
              grph.m_XYPlotSettings.cnv.m_fKMash /= Math.Sqrt((double) length);
              grph.m_XYPlotSettings.Axises.nmaLeft.DivisionMinor.bDivRender = false;
              grph.m_XYPlotSettings.Axises.nmaLeft.DivisionMajor.bDivRender = false;
              grph.m_XYPlotSettings.Axises.nmaLeft.DivisionMinor.Digital.bRenderDig = false;
              grph.m_XYPlotSettings.Axises.nmaLeft.DivisionMajor.Digital.bRenderDig = false;
              grph.m_XYPlotSettings.Axises.nmaLeft.GridLineMajor.Type = nmLineType.ltNone;
              grph.m_XYPlotSettings.Axises.nmaLeft.GridLineMinor.Type = nmLineType.ltNone;
              grph.m_XYPlotSettings.Axises.nmaLeft.Label.bDrawLabel = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.DivisionMinor.bDivRender = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.DivisionMajor.bDivRender = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.DivisionMinor.Digital.bRenderDig = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.DivisionMajor.Digital.bRenderDig = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.GridLineMajor.Type = nmLineType.ltNone;
              grph.m_XYPlotSettings.Axises.nmaBottom.GridLineMinor.Type = nmLineType.ltNone;
              grph.m_XYPlotSettings.Axises.nmaBottom.Label.bDrawLabel = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.TaskBounds.DrawBound = false;
              grph.m_XYPlotSettings.Axises.nmaLeft.TaskBounds.DrawBound = false;
              grph.m_XYPlotSettings.Axises.nmaBottom.FilterBounds.DrawBound = false;
              grph.m_XYPlotSettings.Axises.nmaLeft.FilterBounds.DrawBound = false;
              Font netFont1 = grph.m_XYPlotSettings.ptMarkerInvalid.MarkerFont.GetNetFont();
              // Marker font size is divided by the grid size and kept at least 5 before it is
              // scaled; a 12-point marker in a 3x3 grid gives 4, which is raised to 5.
              float invalidMarkerSize = netFont1.Size * 1f / (float) length;
              if ((double) invalidMarkerSize < 5.0)
                invalidMarkerSize = 5f;
              float scaledInvalidMarkerSize = (float) ((double) invalidMarkerSize * this.m_HistPlotSettingsTMP.cnv.m_fKMash);
              Font font1 = new Font(netFont1.Name, scaledInvalidMarkerSize, netFont1.Style);
              grph.m_XYPlotSettings.ptMarkerInvalid.MarkerFont.SetFont(font1);
              Font netFont2 = grph.m_XYPlotSettings.ptMarkerValid.MarkerFont.GetNetFont();
              float validMarkerSize = netFont2.Size * 1f / (float) length;
              if ((double) validMarkerSize < 5.0)
                validMarkerSize = 5f;
              float scaledValidMarkerSize = (float) ((double) validMarkerSize * this.m_HistPlotSettingsTMP.cnv.m_fKMash);
              Font font2 = new Font(netFont2.Name, scaledValidMarkerSize, netFont2.Style);
              grph.m_XYPlotSettings.ptMarkerValid.MarkerFont.SetFont(font2);
              grph.DoPaintXYPlot(graphics, box, box);
            }
            ++cellNumber;
          }
        }
      }
      // Swapping in the finished bitmap in one assignment means a paint during the render shows
      // either the old image or the new one, never a partial one.
      this._bmpCashedGraphImage = bmpNew;
    }

    /// <summary>
    /// Only sets the flag; the worker stops at its next cell check, not at once.
    /// </summary>
    public void CancelMatrixDraw() => this._bCancelMatrixDraw = true;

    public bool ZoomOutIsEnabled => this.m_HistPlotSettingsTMP.ZoomOutIsEnabled;

    public bool ZoomInIsEnabled => this.m_HistPlotSettingsTMP.ZoomInIsEnabled;

    public SizeF ZoomIn() => this.m_HistPlotSettingsTMP.ZoomIn();

    public SizeF ZoomOut() => this.m_HistPlotSettingsTMP.ZoomOut();

    public SizeF ZoomReset(double dW, double dH) => this.m_HistPlotSettingsTMP.ZoomReset(dW, dH);

    public SizeF ZoomResetPhysical(double dW, double dH) => this.m_HistPlotSettingsTMP.ZoomResetPhysical(dW, dH);

    /// <summary>
    /// Finds the cell under the point and raises OnChoiceCurrentGraph. Off-diagonal cells pass
    /// their stored X and Y indices with true; a diagonal cell passes its stored index plus one,
    /// with 1 and false, and only when that index is not negative.
    /// </summary>
    public void DoDblClick(int iX, int iY)
    {
      if (this._arrGraphs == null || this._arrGraphs.Length == 0 || (this._arrIndexGraphs == null || this._arrIndexGraphs.Length == 0) || (this._rctGrphRects == null || this._rctGrphRects.Length == 0))
        return;
      int length = this._rctGrphRects.GetLength(0);
      for (int index1 = 0; index1 < length; ++index1)
      {
        for (int index2 = 0; index2 < length; ++index2)
        {
          if (this.IsPntInRect(iX, iY, this._rctGrphRects[index1, index2]))
          {
            bool flag = index1 != index2;
            if (flag)
            {
              XYGraphIndexs arrIndexGraph = (XYGraphIndexs) this._arrIndexGraphs[index1, index2];
              this.RaiseOnChoiceCurrentGraph(arrIndexGraph.iX, arrIndexGraph.iY, flag);
              return;
            }
            int arrIndexGraph1 = (int) this._arrIndexGraphs[index1, index2];
            if (arrIndexGraph1 >= 0)
              this.RaiseOnChoiceCurrentGraph(arrIndexGraph1 + 1, 1, flag);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Raises OnRepaintNeed for the selected cell using the same index unpacking as DoDblClick;
    /// does nothing when there is no selection.
    /// </summary>
    public void RaiseOnRepaintNeedByCurrentSelection()
    {
      int iSelectedI = this._iSelectedI;
      int iSelectedJ = this._iSelectedJ;
      if (iSelectedI < 0 || iSelectedJ < 0)
        return;
      bool flag = iSelectedI != iSelectedJ;
      if (flag)
      {
        XYGraphIndexs arrIndexGraph = (XYGraphIndexs) this._arrIndexGraphs[iSelectedI, iSelectedJ];
        this.RaiseOnRepaintNeed(arrIndexGraph.iX, arrIndexGraph.iY, flag);
      }
      else
        this.RaiseOnRepaintNeed((int) this._arrIndexGraphs[iSelectedI, iSelectedJ], 1, flag);
    }

    /// <summary>
    /// Selects the cell under the point and raises OnRepaintNeed for it; a point in no cell leaves
    /// the selection unchanged.
    /// </summary>
    public void DoClick(int iX, int iY)
    {
      if (this._arrGraphs == null || this._arrGraphs.Length == 0 || (this._arrIndexGraphs == null || this._arrIndexGraphs.Length == 0) || (this._rctGrphRects == null || this._rctGrphRects.Length == 0))
        return;
      int length = this._rctGrphRects.GetLength(0);
      for (int index1 = 0; index1 < length; ++index1)
      {
        for (int index2 = 0; index2 < length; ++index2)
        {
          if (this.IsPntInRect(iX, iY, this._rctGrphRects[index1, index2]))
          {
            this._iSelectedI = index1;
            this._iSelectedJ = index2;
            this.RaiseOnRepaintNeedByCurrentSelection();
            return;
          }
        }
      }
    }

    /// <summary>
    /// For an off-diagonal cell under the point it raises the tooltip event with that plot; over a
    /// diagonal cell it raises the event with no plot and false, which hides the tooltip.
    /// </summary>
    private void StartToolTipTimer(int iX, int iY)
    {
      int length = this._rctGrphRects.GetLength(0);
      for (int index1 = 0; index1 < length; ++index1)
      {
        for (int index2 = 0; index2 < length; ++index2)
        {
          if (this.IsPntInRect(iX, iY, this._rctGrphRects[index1, index2]))
          {
            if (index1 != index2)
            {
              this.RaiseOnShowXYToolTip((object) this, this._arrGraphs[index1, index2], true);
            }
            else
            {
              this.RaiseOnShowXYToolTip((object) this, (nmBasePlot) null, false);
              return;
            }
          }
        }
      }
    }

    public void DoMouseMove(int iX, int iY)
    {
      if (this._arrGraphs == null || this._arrGraphs.Length == 0 || (this._arrIndexGraphs == null || this._arrIndexGraphs.Length == 0) || (this._rctGrphRects == null || this._rctGrphRects.Length == 0))
        return;
      // With no selection or a diagonal selection only the tooltip is updated; when the pointer is
      // outside the selected XY cell the readout is also cleared.
      if (this._iSelectedI == this._iSelectedJ)
      {
        this.StartToolTipTimer(iX, iY);
      }
      else if (!this.IsPntInRect(iX, iY, this._rctGrphRects[this._iSelectedI, this._iSelectedJ]))
      {
        this.StartToolTipTimer(iX, iY);
        this.RaiseOnShowCurrentXY(-1.0, -1.0, false);
      }
      else
      {
        XYPlot selectedPlot = (XYPlot) this._arrGraphs[this._iSelectedI, this._iSelectedJ];
        Rectangle plotRect = this._rctGrphRects[this._iSelectedI, this._iSelectedJ];
        // Puts Y back into the negated form used when the cells were rendered, then repaints the
        // selected cell into the cached bitmap before WinX2Real and WinY2Real convert the pointer
        // position.
        plotRect.Y *= -1;
        using (Graphics graphics = Graphics.FromImage((Image) this._bmpCashedGraphImage))
          selectedPlot.DoPaintXYPlot(graphics, plotRect, plotRect, false, false);
        double xVal = selectedPlot.WinX2Real((double) iX);
        double yVal = selectedPlot.WinY2Real((double) iY);
        // The third argument reports whether the point lies within the plot's bounds, as checked
        // by CheckXYValueToBound.
        this.RaiseOnShowCurrentXY(xVal, yVal, selectedPlot.CheckXYValueToBound(xVal, yVal));
      }
    }

    public event nmEventHandlerOnMatrixShowXYToolTip OnShowXYToolTip;

    protected virtual void RaiseOnShowXYToolTip(object sender, nmBasePlot grpTTip, bool bShowTTip)
    {
      if (this.FreezeEvents)
        return;
      nmEventHandlerOnMatrixShowXYToolTip showXyToolTip = this.OnShowXYToolTip;
      if (showXyToolTip == null)
        return;
      showXyToolTip(this, grpTTip, bShowTTip);
    }

    public event nmEventHandlerOnMatrixShowCurrentXY OnShowCurrentXY;

    protected virtual void RaiseOnShowCurrentXY(double iXVal, double iYVal, bool bShowXY)
    {
      if (this.FreezeEvents)
        return;
      nmEventHandlerOnMatrixShowCurrentXY showCurrentXy = this.OnShowCurrentXY;
      if (showCurrentXy == null)
        return;
      // The readout, progress and after-draw events go through MTDelegate.Invoke rather than a
      // direct call; the progress and after-draw events are raised from the render thread.
      MTDelegate.Invoke((Delegate) showCurrentXy, new object[] { this, iXVal, iYVal, bShowXY });
    }

    public event nmEventHandlerOnMatrixRepaintNeed OnRepaintNeed;

    protected virtual void RaiseOnRepaintNeed(int paramNameIndexX, int paramNameIndexY, bool bIsXYGrph)
    {
      if (this.FreezeEvents)
        return;
      nmEventHandlerOnMatrixRepaintNeed onRepaintNeed = this.OnRepaintNeed;
      if (onRepaintNeed == null)
        return;
      onRepaintNeed(this, paramNameIndexX, paramNameIndexY, bIsXYGrph);
    }

    public event nmEventHandlerOnMatrixChoiceCurrentGraph OnChoiceCurrentGraph;

    protected virtual bool RaiseOnChoiceCurrentGraph(
      int paramNameIndexX,
      int paramNameIndexY,
      bool bIsXYGrph)
    {
      if (this.FreezeEvents)
        return false;
      nmEventHandlerOnMatrixChoiceCurrentGraph choiceCurrentGraph = this.OnChoiceCurrentGraph;
      // Returns the handler's answer, or false when no handler is attached or events are frozen.
      return choiceCurrentGraph != null && choiceCurrentGraph(this, paramNameIndexX, paramNameIndexY, bIsXYGrph);
    }

    public event nmEventHandlerOnDrawMatrixProgress OnDrawMatrixProgress;

    protected virtual void RaiseOnDrawMatrixProgress(int iCurrent, int iMax, string sStadyDesc)
    {
      if (this.FreezeEvents)
        return;
      nmEventHandlerOnDrawMatrixProgress onDrawMatrixProgress = this.OnDrawMatrixProgress;
      if (onDrawMatrixProgress == null)
        return;
      MTDelegate.Invoke((Delegate) onDrawMatrixProgress, new object[] { this, iCurrent, iMax, sStadyDesc });
    }

    public event nmEventHandlerOnAfterDrawMatrix OnAfterDrawMatrix;

    protected virtual void RaiseOnAfterDrawMatrix()
    {
      if (this.FreezeEvents)
        return;
      nmEventHandlerOnAfterDrawMatrix afterDrawMatrix = this.OnAfterDrawMatrix;
      if (afterDrawMatrix == null)
        return;
      MTDelegate.Invoke((Delegate) afterDrawMatrix, new object[] { this });
    }

    /// <summary>
    /// The comparisons are strict, so a point exactly on a cell border matches no cell, and neither
    /// does one on the one-pixel seam between neighbours.
    /// </summary>
    private bool IsPntInRect(int iX, int iY, Rectangle rect) => iX > rect.Left && iX < rect.Right && iY > rect.Top && iY < rect.Bottom;

    private struct RedrawThreadFuncParams
    {
      public Rectangle rRealBox;
      public Rectangle rClipBox;
      public nmGraph1 gr1;
      public nmGraph2 gr2;
    }
  }
}
