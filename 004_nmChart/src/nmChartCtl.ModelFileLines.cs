/*
 * Draws the connector lines between model, model-file and file-parameter element controls on
 * pnlMain, and moves those controls to make room for the lines. The redraw methods scan
 * pnlMain.Controls for nmChartElemCtl instances by element type and index, then pass the matches
 * to DrawLineBetween (straight or vertical) or DrawSteppedLineBetween (a fan of stepped lines
 * ending in pointers). The toggle methods first show all model files, then expand or collapse
 * element sides and call RepositionLines. ArrangeModelsForLinesRedraw and SetSpaceBetweenControls
 * share ModelColumns, centers and heights, and shift rows and columns by multiples of
 * nmCircle.Radius + PolyLine.FileTransferLineWidth; the arrange method records its shifts in
 * VertSpaces and HorSpaces so a later call can subtract the same amounts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using nmProjInfo;


namespace nmChart
{ 
  public partial class nmChartCtl : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Builds the start and stop labels at runtime, docks them to the left and right of pnlMain,
    /// and stores them in lStart and lStop; the AliceBlue BackColor assigned last is the colour
    /// that takes effect.
    /// </summary>
    private void InitStartStopLabels()
    {
      // Layout is suspended so both labels are added before docking is applied;
      // ResumeLayout(false) at the end resumes layout without forcing an immediate layout pass.
      this.pnlMain.SuspendLayout();
      // The resources are looked up by the nmChartCtl type, so the "lblStart.Image" and
      // "lblStop.Image" keys must exist in that control's resource set.
      System.Resources.ResourceManager oResMan = new System.Resources.ResourceManager(typeof(nmChartCtl));
      Label _lStart = new System.Windows.Forms.Label();
      _lStart.BackColor = this.BackColor;
      _lStart.BorderStyle = BorderStyle.None;
      _lStart.Dock = System.Windows.Forms.DockStyle.Left;
      _lStart.Image = (System.Drawing.Image)(oResMan.GetObject("lblStart.Image"));
      _lStart.Location = new System.Drawing.Point(0, 0);
      _lStart.Name = "lblStart";
      // Left docking stretches the label to the panel height, so only the ciOffsetLarge width set
      // here keeps its meaning.
      _lStart.Size = new System.Drawing.Size(ciOffsetLarge, 216);
      _lStart.TabIndex = 0;
      _lStart.Paint += new System.Windows.Forms.PaintEventHandler(this.startLabel_Paint);
      _lStart.BackColor = System.Drawing.Color.AliceBlue;

      Label _lStop = new System.Windows.Forms.Label();
      _lStop.BackColor = this.BackColor;
      _lStop.BorderStyle = BorderStyle.None;
      _lStop.Dock = System.Windows.Forms.DockStyle.Right;
      _lStop.Image = (System.Drawing.Image)(oResMan.GetObject("lblStop.Image"));
      // With DockStyle.Right, docking places the label at the panel's right edge whatever this
      // Location is.
      _lStop.Location = new System.Drawing.Point(pnlMain.ClientRectangle.Left-ciOffsetLarge, 0);
      _lStop.Name = "lblStop";
      _lStop.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      _lStop.Size = new System.Drawing.Size(ciOffsetLarge, 216);
      _lStop.TabIndex = 1;
      _lStop.Paint += new System.Windows.Forms.PaintEventHandler(this.stopLabel_Paint);
      _lStop.BackColor = System.Drawing.Color.AliceBlue;

      this.pnlMain.Controls.Add(_lStart);
      this.pnlMain.Controls.Add(_lStop);
      this.pnlMain.ResumeLayout(false);

      this.lStart = _lStart;
      this.lStop = _lStop;
      this.isStartStopLabelsVisible = true;
    }

    /// <summary>
    /// For lines of connection.
    /// </summary>
    /// <param name="g"></param>
    protected void RedrawLinesModelFile(System.Drawing.Graphics g)
    {
      // The stepped-line target is the last ModelFileIn or ModelFileOut control met in the scan,
      // and the straight line runs from it to the last Model control met; every In or Out
      // parameter control found is collected as a line source.
      nmShared.nmCollection ctlsIn = new nmShared.nmCollection();
      Control ctlModelTransfer = null;
      Control ctlModel = null;
      
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          nmProjInfo.nmProjInfoElemIndex nmpiei = nmce.ElemIndex;
          if (nmProjInfo.nmProjInfoElemType.Model == nmpiei.Type)
          {
            ctlModel = nmce;
          }
          else if ((nmProjInfo.nmProjInfoElemType.ModelFileIn == nmpiei.Type) ||
            (nmProjInfo.nmProjInfoElemType.ModelFileOut == nmpiei.Type)
            )
          {
            ctlModelTransfer = nmce;
          }
          else if ((nmProjInfo.nmProjInfoElemType.ModelFileInParam == nmpiei.Type) ||
            (nmProjInfo.nmProjInfoElemType.ModelFileOutParam == nmpiei.Type))
          {
            ctlsIn.Add(nmce);
          }
        }
      }

      // Both draw calls return without drawing when a needed control was not found, so an empty
      // panel draws nothing.
      DrawSteppedLineBetween(g,ctlsIn,ctlModelTransfer);
      DrawLineBetween(g,ctlModelTransfer,ctlModel);
    }

    protected void RedrawLinesModelFileParam(System.Drawing.Graphics g)
    {
      // The explicit cast throws if the element at m_nmpieiIndex is not an nmFileParamInfo; the
      // null check below covers only a null lookup result.
      nmProjInfo.nmFileParamInfo nmfpi = (nmProjInfo.nmFileParamInfo)m_ProjInfo.ElemFromIndex(m_nmpieiIndex);
      if (nmfpi == null)
      {
        return;
      }

      // In parameters, and Transfer parameters that IsTransferParamOneFile accepts, are drawn as
      // In; other Transfer parameters get the two-sided transfer drawing; anything else is drawn
      // as Out.
      if ((nmProjInfo.nmFileParamType.In == nmfpi.Type) ||
        ((nmProjInfo.nmFileParamType.Transfer == nmfpi.Type) && (this.IsTransferParamOneFile(m_nmpieiIndex))))
      {
        this.RedrawLinesModelFileParamIn(g, m_nmpieiIndex);
      }
      else if (nmProjInfo.nmFileParamType.Transfer == nmfpi.Type)
      {
        this.RedrawLinesModelFileParamTransfer(g, m_nmpieiIndex);
      }
      else
      {
        this.RedrawLinesModelFileParamOut(g, m_nmpieiIndex);
      }
    }


    /// <summary>
    /// Draws the fan from the In parameter controls of one model file to that file's control;
    /// nmpieiIndex may point at either the file or one of its parameters.
    /// </summary>
    protected void RedrawLinesModelFileParamIn(System.Drawing.Graphics g, nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
    {
      if ((nmProjInfo.nmProjInfoElemType.ModelFileIn != nmpieiIndex.Type) && (nmProjInfo.nmProjInfoElemType.ModelFileInParam != nmpieiIndex.Type))
      {
        return;
      }

      System.Windows.Forms.Control ctlModelParam = null;
      // Finds the first ModelFileIn control that IndexEquals pairs with nmpieiIndex when given the
      // Model type, and stops there; without such a control nothing is drawn.
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          nmProjInfo.nmProjInfoElemIndex nmpiei = nmce.ElemIndex;
          if ((nmProjInfo.nmProjInfoElemType.ModelFileIn == nmpiei.Type) && (nmpieiIndex.IndexEquals(nmpiei,(int)nmProjInfo.nmProjInfoElemType.Model)))
          {
            ctlModelParam = nmce;
            break;
          }
        }
      }
      if (ctlModelParam == null)
      {
        return;
      }


      nmShared.nmCollection ctlsInFileParam = new nmShared.nmCollection();
      // A second pass over the panel gathers every ModelFileInParam control paired with the same
      // index in the same way; an empty result makes DrawSteppedLineBetween return without
      // drawing.
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          nmProjInfo.nmProjInfoElemIndex nmpiei = nmce.ElemIndex;
          if ((nmProjInfo.nmProjInfoElemType.ModelFileInParam == nmpiei.Type) && (nmpieiIndex.IndexEquals(nmpiei, (int)nmProjInfo.nmProjInfoElemType.Model)))
          {
            ctlsInFileParam.Add(nmce);
          }
        }
      }

      this.DrawSteppedLineBetween(g,ctlsInFileParam,ctlModelParam);
    }

    /// <summary>
    /// Links a transfer parameter (the To side, nmpieiIndex) with the parameter its RefID names
    /// (the From side), then redraws the In or Out fan on each side.
    /// </summary>
    protected void RedrawLinesModelFileParamTransfer(System.Drawing.Graphics g, nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
    {
      nmChartElemCtl nmceModelParam = null;
      nmChartElemCtl nmceModelInParam = null;
      nmChartElemCtl nmceFileParamFrom = null;
      nmChartElemCtl nmceFileParamTo = null;

      nmProjInfo.nmProjInfoElemIndex nmpieiModelParamTo = nmpieiIndex;
      // RefID is resolved to an element index through IdToIndex, so the From side is found by ID,
      // not by position.
      nmProjInfo.nmProjInfoElemIndex nmpieiModelInParamFrom = this.m_ProjInfo.IdToIndex(((nmProjInfo.nmFileParamInfo)this.m_ProjInfo.ElemFromIndex(nmpieiIndex)).RefID);

      // The first pass matches whole indexes exactly, finding the controls of the two parameters
      // themselves.
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          if (nmpieiModelParamTo.IndexEquals(nmce.ElemIndex))
          {
            nmceModelParam = nmce;
          }
          else if (nmpieiModelInParamFrom.IndexEquals(nmce.ElemIndex))
          {
            nmceModelInParam = nmce;
          }
        }
      }

      // The second pass matches at the Model level, finding file controls that belong to each
      // side's model; each variable is overwritten on every match until both are set, and the loop
      // then stops.
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          nmProjInfo.nmProjInfoElemIndex nmpiei = nmce.ElemIndex;
          if (nmpiei.IndexEquals(nmpieiModelParamTo,(int)nmProjInfo.nmProjInfoElemType.Model))
          {
            nmceFileParamTo = nmce;
          }
          else if (nmpiei.IndexEquals(nmpieiModelInParamFrom, (int)nmProjInfo.nmProjInfoElemType.Model))
          {
            nmceFileParamFrom = nmce;
          }

          if ((nmceFileParamTo != null) && (nmceFileParamFrom != null))
          {
            break;
          }
        }
      }

      // DrawLineBetween returns when either end is null, so this call draws only when both
      // parameter controls are present.
      DrawLineBetween(g, nmceModelParam, nmceModelInParam);

      // When the From parameter has no control of its own, the line goes from the To parameter to
      // the From side's file control.
      if (nmceModelInParam == null)
      {
        DrawLineBetween(g, nmceModelParam, nmceFileParamFrom);
      }

      // The In and Out redraw methods check the element type themselves, so picking the wrong one
      // here draws nothing instead of drawing wrong lines.
      if (nmProjInfo.nmProjInfoElemType.ModelFileIn == nmceFileParamFrom.ElemIndex.Type)
      {
        this.RedrawLinesModelFileParamIn(g, nmceFileParamFrom.ElemIndex);
      }
      else
      {
        this.RedrawLinesModelFileParamOut(g, nmceFileParamFrom.ElemIndex);
      }

      if (nmProjInfo.nmProjInfoElemType.ModelFileIn == nmceFileParamTo.ElemIndex.Type)
      {
        this.RedrawLinesModelFileParamIn(g, nmceFileParamTo.ElemIndex);
      }
      else
      {
        this.RedrawLinesModelFileParamOut(g, nmceFileParamTo.ElemIndex);
      }
    }

    /// <summary>
    /// Mirrors RedrawLinesModelFileParamIn for output files: it finds the first ModelFileOut
    /// control paired with the index, collects its ModelFileOutParam controls and draws the fan
    /// into it.
    /// </summary>
    protected void RedrawLinesModelFileParamOut(System.Drawing.Graphics g, nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
    {
      if ((nmProjInfo.nmProjInfoElemType.ModelFileOut != nmpieiIndex.Type) && (nmProjInfo.nmProjInfoElemType.ModelFileOutParam != nmpieiIndex.Type))
      {
        return;
      }

      System.Windows.Forms.Control ctlModelParam = null;
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          nmProjInfo.nmProjInfoElemIndex nmpiei = nmce.ElemIndex;
          if ((nmProjInfo.nmProjInfoElemType.ModelFileOut == nmpiei.Type) && (nmpieiIndex.IndexEquals(nmpiei,(int)nmProjInfo.nmProjInfoElemType.Model)))
          {
            ctlModelParam = nmce;
            break;
          }
        }
      }
      if (ctlModelParam == null)
      {
        return;
      }


      nmShared.nmCollection ctlsOutFileParam = new nmShared.nmCollection();
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          nmProjInfo.nmProjInfoElemIndex nmpiei = nmce.ElemIndex;
          if ((nmProjInfo.nmProjInfoElemType.ModelFileOutParam == nmpiei.Type) && (nmpieiIndex.IndexEquals(nmpiei, (int)nmProjInfo.nmProjInfoElemType.Model)))
          {
            ctlsOutFileParam.Add(nmce);
          }
        }
      }

      this.DrawSteppedLineBetween(g,ctlsOutFileParam,ctlModelParam);
    }

    /// <summary>
    /// Draws one plain connector between two controls, or returns when either is null; the result
    /// does not depend on argument order.
    /// </summary>
    protected void DrawLineBetween(System.Drawing.Graphics g, System.Windows.Forms.Control ctl1, System.Windows.Forms.Control ctl2)
    {
      if ((ctl1 == null) || (ctl2 == null))
      {
        return;
      }

      // Swapping so ctl1 is the left-hand control lets the rest of the method treat ctl1 as the
      // left end.
      if (ctl1.Left > ctl2.Left)
      {
        System.Windows.Forms.Control t = ctl2;
        ctl2 = ctl1;
        ctl1 = t;
      }

      // Overlapping horizontal extents mean the controls are stacked. Example: ctl1 Left 10 and
      // Right 60 with ctl2 Left 40 overlap, so a vertical line is drawn; with ctl2 Left 100 they
      // do not.
      if ((ctl1.Left <= ctl2.Right) && (ctl1.Right >= ctl2.Left))
      {
        // Vertical line
        DrawVertLineBetween(ctl1,ctl2);
        return;
      }

      // Horizontal line
      Pen p = new Pen(Color.Black);
      p.Width = 1;
      Point from = new Point(ctl1.Right,ctl1.Top+ctl1.Height/2);
      Point to = new Point(ctl2.Left,ctl2.Top+ctl2.Height/2);
      g.DrawLine(p,from,to);
      p.Dispose();
    }

    /// <summary>
    /// Calls RedrawLinesModel once for each Model control on the panel, in the panel's control
    /// order.
    /// </summary>
    protected void RedrawLinesForSingleModel(System.Drawing.Graphics g)
    {
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmChartElemCtl nmce = (nmChartElemCtl)oControl;
          if (nmce.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.Model)
          {
            this.RedrawLinesModel(g, nmce.ElemIndex);
          }
        }
      }
    }

    /// <summary>
    /// Collapses both sides of every element in ModelColumns, then raises the whole-chart event.
    /// </summary>
    protected void SetWholeProjectVisible()
    {
      foreach (nmChartElemCtl[] ctls in ModelColumns)
      {
        foreach (nmChartElemCtl nmctl in ctls)
        {
          // Each flag is written only when it is set, so controls already collapsed are not
          // touched.
          if (nmctl.LeftExpanded)
          {
            nmctl.LeftExpanded = false;
          }
          if (nmctl.RightExpanded)
          {
            nmctl.RightExpanded = false;
          }
        }
      }
      FireShowWholeChart();
    }

    /// <summary>
    /// Transfer lines belong to input files whose data file has a transfer file; expanding the left
    /// side of such a file shows them.
    /// </summary>
    protected void ToggleTransferLines(bool bShow)
    {
      // Model files are shown first so the file controls exist and are placed before their
      // expanders are changed.
      ToggleModelFiles(true);

      nmChartElemCtl nmce = null;
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmce = (nmChartElemCtl)oControl;
          // Thanks to short-circuit &&, the cast to nmDataFileInfo runs only after the type is
          // known to be ModelFileIn; hidden controls and controls without a visible left expander
          // are skipped.
          if (nmce.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.ModelFileIn
            && ((nmProjInfo.nmDataFileInfo)m_ProjInfo.ElemFromIndex(nmce.ElemIndex)).nmdfiTransferFile != null
            && nmce.LeftExpanderVisible && nmce.Display && nmce.LeftExpanded != bShow) nmce.LeftExpanded = bShow;
        }
      }
      RepositionLines();
      // Scrolls to the first control of the first model column, so ModelColumns[0] must hold at
      // least one control when this runs.
      this.pnlMain.ScrollControlIntoView((Control)((nmChartElemCtl[])this.ModelColumns[0])[0]);
    }

    /// <summary>
    /// Expands or collapses both sides of every model and, when showing, lines up input file
    /// controls with their column edge.
    /// </summary>
    internal void ToggleModelFiles(bool Show)
    {
      // Showing is skipped when all files are already shown; hiding always runs. The
      // non-short-circuit & gives the same result as && for these bools.
      if (AllFilesDisplayed & Show) return;
      foreach (nmChartElemCtl[] ctls in ModelColumns)
      {
        foreach (nmChartElemCtl nmctl in ctls)
        {
          if (nmctl.LeftExpanded != Show)
          {
            nmctl.LeftExpanded = Show;
          }
          if (nmctl.RightExpanded != Show)
          {
            nmctl.RightExpanded = Show;
          }
        }
      }
      if (Show)
      {
        int iColumnIndex = -1;
        foreach (nmChartElemCtl[] ctlModels in ModelColumns)
        {
          iColumnIndex++;
          // The edge comes from the first model of the column and is used for every model in that
          // column.
          int ColumnEdge = GetColumnEdge(ctlModels[0]);
          foreach (nmChartElemCtl ctlOnModel in ctlModels)
          {
            nmProjInfo.nmModelInfo model = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctlOnModel.ElemIndex);
            //if model not Loop
            if (model.ModelTypeGuid != nmProjInfo.nmModelTypeGuides.Loop)
            {
              foreach (nmProjInfo.nmDataFileInfo nmdfi in model.InFiles)
              {
                // ElemByID has to find a control for every input file of a non-loop model, because
                // ctlFile is used without a null check.
                nmChartElemCtl ctlFile = ElemByID((int)nmdfi.ID);
                int deltaLeft = ColumnEdge - ctlFile.Left;
                // Only offsets above 5 pixels move a file. Example: ColumnEdge 200 and file Left
                // 192 give deltaLeft 8, so the file moves to 200; Left 197 gives 3 and it stays.
                if (Math.Abs(deltaLeft) > 5)
                {
                  Point filePos = ctlFile.Location;
                  filePos.X += deltaLeft;
                  ctlFile.Location = filePos;
                }
              }
            }
          }
        }
      }
      // The toolbar button state and the AllFilesDisplayed flag are both set from Show, keeping
      // the two in step for the early return above.
      btnFiles.Pushed = AllFilesDisplayed = Show;
    }

    /// <summary>
    /// Adds space between model rows and columns so lines can pass, or removes the recorded space
    /// again; ModelsPlaced keeps it from being added twice.
    /// </summary>
    protected void ArrangeModelsForLinesRedraw(bool Show)
    {
      if (!ModelsPlaced & Show)
      {
        ToggleModelFiles(true);
        // The space lists are cleared so they hold only the shifts of this pass, which the removal
        // branch later subtracts.
        HorSpaces.Clear();
        VertSpaces.Clear();
        int height = 0;
        // height ends up as the longest column length minus one, which is the number of gaps
        // between levels.
        for (int i = 0; i < ModelColumns.Count; i++)
        {
          nmChartElemCtl[] ctls = (nmChartElemCtl[])ModelColumns[i];
          if ((ctls.Length - 1) > height)
          {
            height = ctls.Length - 1;
          }
        }
        int iNumLinesBetweenLevels;
        for (int iLevel = 0; iLevel < height; iLevel++)
        {
          //Space between levels
          iNumLinesBetweenLevels = GetMaxTransferLinesForLine(iLevel) + GetMaxParameterLinesForLine(iLevel);
          // dist is the free space from the bottom of level iLevel to the top of level iLevel + 1,
          // using centre minus half height.
          int dist = (int)centers[iLevel + 1] - (int)heights[iLevel + 1] / 2 - ((int)centers[iLevel] + (int)heights[iLevel] / 2);
          // Example with unit = Radius + FileTransferLineWidth = 10, 2 lines and dist 30: 30 is
          // under (2 + 3) * 10 = 50, so n = (2 + 5) * 10 - 30 = 40 and the gap grows to 70.
          if (dist < (iNumLinesBetweenLevels + 3) * (nmCircle.Radius + PolyLine.FileTransferLineWidth))
          {
            int n = (iNumLinesBetweenLevels + 5) * (nmCircle.Radius + PolyLine.FileTransferLineWidth) - dist;
            VertSpaces.Add(n);
            // Every later level's centre and every model below this level in every column move
            // down by n, so the gaps after it keep their size.
            for (int i = iLevel + 1; i <= height; i++)
            {
              centers[i] = (int)centers[i] + n;
            }
            foreach (nmChartElemCtl[] ctls in ModelColumns)
            {
              for (int j = iLevel + 1; j < ctls.Length; j++)
              {
                MoveModel(ctls[j], 0, n);
              }
            }
          }
          else
          {
            // A zero is recorded for gaps that are already wide enough, so VertSpaces stays
            // indexed by level for the removal loop.
            VertSpaces.Add(0);
          }
        }
        // Every column gap except the one after the last column is widened by unit * (lines + 3),
        // with no check of the existing distance, and that amount is recorded in HorSpaces.
        for (int currentModelColumn = 0; currentModelColumn < ModelColumns.Count - 1; currentModelColumn++)
        {
          nmProjInfo.nmModelInfoCln mc = new nmProjInfo.nmModelInfoCln();
          foreach (nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[currentModelColumn])
          {
            nmProjInfo.nmModelInfo mi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctl.ElemIndex);
            mc.Add(mi);
          }
          // Space between Model Columns
          iNumLinesBetweenLevels = GetMaxParameterLinesForColumn(currentModelColumn) + GetMaxTransferLinesForColumn(mc, false);
          int dist = (nmCircle.Radius + PolyLine.FileTransferLineWidth) * (iNumLinesBetweenLevels + 3);
          HorSpaces.Add(dist);
          // All columns to the right shift together, so spaces added for earlier gaps pile up for
          // columns further right.
          for (int j = currentModelColumn + 1; j < ModelColumns.Count; j++)
          {
            foreach (nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[j])
            {
              MoveModel(ctl, dist, 0);
            }
          }
        }
        ModelsPlaced = true;
      }
      else if (ModelsPlaced && !btnTransfer.Pushed && !btnParams.Pushed)
      {
        for (int i = 0; i < VertSpaces.Count; i++)
        {
          // The recorded amounts are subtracted again for the same levels and columns they were
          // added to, which returns the controls to where the adding pass found them.
          int n = -(int)VertSpaces[i];
          // VertSpaces.Count equals the height used when adding, so j runs over the same centre
          // entries that were shifted.
          for (int j = i + 1; j <= VertSpaces.Count; j++)
          {
            centers[j] = (int)centers[j] + n;
          }
          foreach (nmChartElemCtl[] ctls in ModelColumns)
          {
            for (int j = i + 1; j < ctls.Length; j++)
            {
              MoveModel(ctls[j], 0, n);
            }
          }
        }
        for (int i = 0; i < HorSpaces.Count; i++)
        {
          int dist = -(int)HorSpaces[i];
          for (int j = i + 1; j < ModelColumns.Count; j++)
          {
            foreach (nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[j])
            {
              MoveModel(ctl, dist, 0);
            }
          }
        }
        ModelsPlaced = false;
      }

    }

    /// <summary>
    /// Parameter lines belong to input files without a transfer file; for loop models they are
    /// shown through TransferTargetExpand, for others by expanding the file's left side.
    /// </summary>
    protected void ToggleParameterLines(bool Show)
    {
      ToggleModelFiles(true);

      nmChartElemCtl nmce = null;
      foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
      {
        if (oControl is nmChartElemCtl)
        {
          nmce = (nmChartElemCtl)oControl;
          // ModelFromIndex is called only for Model controls; other controls get null and fall
          // through to the file check.
          nmProjInfo.nmModelInfo nmmi = (nmce.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.Model) ? m_ProjInfo.ModelFromIndex(nmce.ElemIndex) : null;
          if ((nmmi != null) && (nmProjInfo.nmModelTypeGuides.Loop == nmmi.ModelTypeGuid))
          {
            foreach (nmProjInfo.nmDataFileInfo nmdfi in nmmi.InFiles)
            {
              if ((nmdfi.nmdfiTransferFile == null) && nmce.Display)
              {
                // Hiding does nothing for loop models; only showing calls TransferTargetExpand.
                if (Show) TransferTargetExpand(nmce, nmdfi);
              }
            }
          }
          else if (nmce.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.ModelFileIn
            && ((nmProjInfo.nmDataFileInfo)m_ProjInfo.ElemFromIndex(nmce.ElemIndex)).nmdfiTransferFile == null
            && nmce.LeftExpanderVisible && nmce.Display && nmce.LeftExpanded != Show) nmce.LeftExpanded = Show;
        }
      }
      RepositionLines();
      pnlMain.ScrollControlIntoView((Control)((nmChartElemCtl[])this.ModelColumns[0])[0]);
    }

    /// <summary>
    /// Moves rows and columns by one line slot for the given line: Draw true opens the space, false
    /// closes it by the same amount.
    /// </summary>
    internal void SetSpaceBetweenControls(PolyLine line, bool Draw)
    {
      int iGap = nmCircle.Radius + PolyLine.FileTransferLineWidth;
      if (!Draw)
        iGap = -iGap;
      int height = 0;
      for (int i = 0; i < ModelColumns.Count; i++)
      {
        nmChartElemCtl[] ctls = (nmChartElemCtl[])ModelColumns[i];
        if ((ctls.Length - 1) > height)
        {
          height = ctls.Length - 1;
        }
      }
      // The row shift starts at the upper of the line's two levels, or one level below it when
      // either end is not a top-level control.
      int iLevel = Math.Min(line.FromControl.Level, line.ToControl.Level);
      // A line from Out to In between neighbouring columns gets no row shift and only the To-side
      // column shift.
      bool Separate = ((Math.Abs(line.FromControl.ColumnIndex - line.ToControl.ColumnIndex) == 1) && (line.Type == PolyLineType.Out2In));
      if (!Separate)
      {
        int j = (line.FromControl.TopLevel && line.ToControl.TopLevel) ? iLevel : iLevel + 1;
        for (int i = j; i <= height; i++)
        {
          centers[i] = (int)centers[i] + iGap;
        }
        foreach (nmChartElemCtl[] ctls in ModelColumns)
        {
          for (int i = j; i < ctls.Length; i++)
          {
            MoveModel(ctls[i], 0, iGap);
          }
        }
      }
      // A line within one column widens space from that column rightward.
      if (line.FromControl.ColumnIndex == line.ToControl.ColumnIndex)
      {
        for (int j = line.FromControl.ColumnIndex; j < ModelColumns.Count; j++)
        {

          foreach (nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[j])
          {
            MoveModel(ctl, iGap, 0);
          }
        }
      }
      else
      {
        // Example with From column 1, To column 3, a non-default type and no Separate: the first
        // loop shifts columns 2 onward and the second shifts 3 onward, so columns 3 and beyond
        // move two slots. With the default type the first loop starts at column 1.
        for (int j = (line.Type == default(PolyLineType)) ? line.FromControl.ColumnIndex : line.FromControl.ColumnIndex + 1; j < ModelColumns.Count && !Separate; j++)
        {

          foreach (nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[j])
          {
            MoveModel(ctl, iGap, 0);
          }
        }
        for (int j = line.ToControl.ColumnIndex; j < ModelColumns.Count; j++)
        {

          foreach (nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[j])
          {
            MoveModel(ctl, iGap, 0);
          }
        }
      }
    }



    private void EnableButton(ToolBarButton button, bool bEnabled)
    {
      button.Enabled = bEnabled;
    }

    /// <summary>
    /// Draws a vertical connector from the bottom centre of the upper control's frame to the top
    /// centre of the lower one; both controls must be nmChartElemCtl or the casts throw.
    /// </summary>
    protected void DrawVertLineBetween(System.Windows.Forms.Control ctl1, System.Windows.Forms.Control ctl2)
    {
      if ((ctl1 == null) || (ctl2 == null))
      {
        return;
      }

      if (ctl1.Top > ctl2.Top)
      {
        System.Windows.Forms.Control t = ctl2;
        ctl2 = ctl1;
        ctl1 = t;
      }
      System.Drawing.Rectangle r1 = ((nmChartElemCtl)ctl1).FrameRect;
      System.Drawing.Rectangle r2 = ((nmChartElemCtl)ctl2).FrameRect;
      System.Drawing.Point from = new System.Drawing.Point(r1.Left + r1.Width / 2, r1.Top + r1.Height);
      System.Drawing.Point to = new System.Drawing.Point(r2.Left + r2.Width / 2, r2.Top);

      Pen p = new Pen(System.Drawing.Color.Black);
      // This method draws on a new Graphics created for pnlMain rather than on the caller's
      // Graphics, and disposes it afterwards.
      Graphics g = pnlMain.CreateGraphics();
      p.Width = 1;
      g.DrawLine(p, from, to);
      g.Dispose();
      p.Dispose();
    }

    /// <summary>
    /// Draws a fan of stepped lines from each control in ctls to ctl, pairing the top and bottom
    /// sources so the vertical runs nest, and joins a leftover middle source with a straight line.
    /// </summary>
    protected void DrawSteppedLineBetween(System.Drawing.Graphics g, nmShared.nmCollection ctls, System.Windows.Forms.Control ctl)
    {
      if ((ctl == null) || (ctls == null))
      {
        return;
      }
      if (ctls.Count == 0)
      {
        return;
      }
      Pen p = new Pen(System.Drawing.Color.Black);
      // dD is the vertical pitch between arrival points on ctl: the pen width plus one pixel.
      int dD = nWidth + 1;
      int iNum = ctls.Count / 2;
      // iTop centres the stack of arrival points. Example: nWidth 2 gives dD 3; 5 sources and
      // ctl.Height 40 give iTop = (40 - 15) / 2 + 1 = 13.
      int iTop = (ctl.Height - ctls.Count * dD) / 2 + 1;

      p.Width = nWidth;
      int w = 0;

      Point opoint = new Point(0, 0);
      Point kpoint = new Point(0, 0);
      Point lpoint = new Point(0, 0);
      Point mpoint = new Point(0, 0);

      int dx = 0;
      // The side is decided by the first source only: a source left of ctl makes lines leave the
      // sources' right edges and end at ctl.Left, otherwise they leave left edges and end at
      // ctl.Right.
      bool toRightSide = ((Control)ctls.Item(0)).Left < ctl.Left;
      mpoint.X = toRightSide ? ctl.Left : ctl.Right;
      // When the pairs' stack would reach half of ctl's height, all lines end at ctl's mid height
      // instead of being spread out.
      bool SmallSpace = (dD * iNum >= ctl.Height / 2);

      // More than four sources need horizontal room for nested runs; space is the width the
      // outermost run needs.
      if (ctls.Count > 4)
      {
        int space = 2 * nStartWidth + nWidthOffset * iNum;
        int dist;
        if (toRightSide)
        {//out parameters
          dist = ctl.Left - ((Control)ctls.Item(0)).Right;
          // When the first source is too close, every element control right of the bound moves
          // right by space - _iOffsetLarge, so controls on both sides of the gap keep their order.
          if (dist < space)
          {
            Point t = ctl.Location;
            dist = space - _iOffsetLarge;
            int l = ((Control)ctls.Item(0)).Right;//left bound of movement
            foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
            {
              if (oControl is nmChartElemCtl && oControl.Left > l) oControl.Left += dist;
            }
            Point tt = ctl.Location;
            nmChartElemCtl nmc = (nmChartElemCtl)ctl;
            // ctl's location before and after the shift is passed on so the model's position can
            // be adjusted for the move.
            AdjustModelPosition(nmc, t, tt);
            if (state == nmChartState.WholeVisible)
            {
              nmChartElemCtl[] ctlsModel = (nmChartElemCtl[])ModelColumns[(int)((nmChartElemCtl)ctl).ColumnIndex];
              Size sOffset = new System.Drawing.Size(dist, 0);
              foreach (nmChartElemCtl item in ctlsModel)
              {
                System.Drawing.Rectangle r = item.InFilesRectangle;
                // Rectangle.Inflate with a Size widens the rectangle by dist on each side, so each
                // model's file area grows by twice dist.
                r.Inflate(sOffset);
                item.InFilesRect = r;
              }
            }

          }
        }
        else
        {// in parameters
          dist = ((Control)ctls.Item(0)).Left - ctl.Right;
          if (dist < space)
          {
            dist = space - _iOffsetLarge;
            int l = ctl.Right;
            foreach (System.Windows.Forms.Control oControl in pnlMain.Controls)
            {
              if (oControl is nmChartElemCtl && oControl.Left > l) oControl.Left += dist;
            }
            if (state == nmChartState.WholeVisible)
            {
              nmChartElemCtl[] ctlsModel = (nmChartElemCtl[])ModelColumns[(int)((nmChartElemCtl)ctl).ColumnIndex];
              Size sOffset = new System.Drawing.Size(dist, 0);
              foreach (nmChartElemCtl item in ctlsModel)
              {
                System.Drawing.Rectangle r = item.OutFilesRect;
                r.Inflate(sOffset);
                item.OutFilesRect = r;
              }
            }
          }
        }
      }


      Control ai = null;
      // Selection sort by Top puts the sources in top-to-bottom order in the caller's collection,
      // which the pairing below relies on.
      for (int i = 0; i < ctls.Count - 1; i++)
      {
        w = i;
        for (int j = i; j < ctls.Count; j++)
        {
          if (((Control)ctls.Item(j)).Top < ((Control)ctls.Item(w)).Top)
          {
            w = j;
          }
        }
        object t = ctls.Item(w);
        ctls.Set(w, ctls.Item(i));
        ctls.Set(i, t);
      }
      // Pair i joins the i-th source from the top with the i-th from the bottom; with 5 sources,
      // pairs are (0,4) and (1,3) and source 2 is the middle.
      for (int i = 0; i < iNum; i++)
      {
        ai = (Control)ctls.Item(i);
        opoint.X = toRightSide ? ai.Right : ai.Left;
        opoint.Y = ai.Top + ai.Height / 2;
        // Outer pairs get longer horizontal steps. Example: nStartWidth 10 and nWidthOffset 5 with
        // iNum 2 give dx 15 for i = 0 and 10 for i = 1, so inner runs sit inside outer ones.
        dx = nStartWidth + nWidthOffset * (iNum - i - 1);
        kpoint.X = toRightSide ? opoint.X + dx : opoint.X - dx;
        kpoint.Y = opoint.Y;
        lpoint.X = kpoint.X;
        if (!SmallSpace)
        {
          // With the example numbers, pair 0's top source ends at ctl.Top + 13 and pair 1's at
          // ctl.Top + 16.
          lpoint.Y = ctl.Top + iTop + dD * i;
        }
        else
        {
          lpoint.Y = ctl.Top + ctl.Height / 2;
        }
        mpoint.Y = lpoint.Y;

        // Each leg is three segments: out from the source edge, vertically to the arrival height,
        // then across to ctl's edge, where a pointer is drawn.
        g.DrawLine(p, opoint, kpoint);
        g.DrawLine(p, kpoint, lpoint);
        g.DrawLine(p, lpoint, mpoint);
        nmShared.nmGDIPlusHelper.DrawPointer(g, mpoint);

        // Only the Y values are recomputed for the bottom source of the pair; the X values carry
        // over from the top source.
        ai = (Control)ctls.Item(ctls.Count - 1 - i);
        opoint.Y = ai.Top + ai.Height / 2;
        kpoint.Y = opoint.Y;

        if (!SmallSpace)
        {
          // Bottom arrivals mirror the top ones about ctl's middle: with the example numbers,
          // ctl.Top + 27 for pair 0 and + 24 for pair 1.
          lpoint.Y = ctl.Top + ctl.Height - iTop - dD * i;
        }
        else
        {
          lpoint.Y = ctl.Top + ctl.Height / 2;
        }
        mpoint.Y = lpoint.Y;
        g.DrawLine(p, opoint, kpoint);
        g.DrawLine(p, kpoint, lpoint);
        g.DrawLine(p, lpoint, mpoint);
        nmShared.nmGDIPlusHelper.DrawPointer(g, mpoint);
      }
      // An odd count leaves one middle source, which gets a single straight line to the target's
      // mid height.
      if ((ctls.Count & 1) == 1)
      {
        int l = (int)Math.Floor(((double)ctls.Count) / 2);
        ai = (Control)ctls.Item(l);
        // For sources right of ctl the two ends are swapped, so the line always runs from the left
        // control's right edge to the right control's left edge, with the pointer at the right
        // end.
        if (!toRightSide)
        {
          Control c = ai;
          ai = ctl;
          ctl = c;
        }
        opoint.X = ai.Right;
        opoint.Y = ai.Top + ai.Height / 2;
        kpoint.X = ctl.Left;
        kpoint.Y = ctl.Top + ctl.Height / 2;
        g.DrawLine(p, opoint, kpoint);
        nmShared.nmGDIPlusHelper.DrawPointer(g, kpoint);
      }
      // The pen is created only after the early returns, so it is disposed on every path that
      // creates it.
      p.Dispose();

    }

  }

}
