/*
 * Builds and rearranges a chart of models laid out in columns, each model drawn as a control with
 * its input files stacked on its left and its output files on its right, all as children of
 * pnlMain. DrawProjOld asks the project for successive model levels, calls DrawModelExe once per
 * model to create and place the controls, and stores each column's model controls in ModelColumns.
 * It also records per-row heights and centers, which the expand, collapse and alignment methods
 * later read and shift. CalculateFileAndModelWidths must run before drawing because element text
 * widths come from its results. Element lookups scan pnlMain.Controls one by one.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Linq;
using nmMUISupport;
namespace nmChart {
  public partial class nmChartCtl: UserControl  {
    #region Protected methods
    /// <summary>
    /// Returns the largest number of transfer parameters that point back to the model at row Level
    /// of any one column. The count only looks at in-files of models two or more columns to the
    /// right. The last column is never taken as a source, and columns too short to have that row
    /// are skipped.
    /// </summary>
    protected int GetMaxParameterLinesForLine(int Level)
    {
      int iMax = 0;
      nmChartElemCtl ctlModel;
      nmChartElemCtl ctlInFilesModel;
      nmChartElemCtl[] ModelsInLine;
      nmChartElemCtl[] ModelsInInFilesLine;
      nmProjInfo.nmModelInfo nmmi;
      nmProjInfo.nmDataFileInfo nmdfi;
      nmProjInfo.nmFileType eCurrFileType;
      // Stops before the last column because targets start at i + 2, which would be out of range.
      for(int i = 0; i < ModelColumns.Count - 1; i++)
      {
        ModelsInLine = (nmChartElemCtl[])ModelColumns[i];
        if(Level >= ModelsInLine.Length)
          continue;
        ctlModel = ModelsInLine[Level];
        int iPar = 0;

        for(int iCol = i + 2; iCol < ModelColumns.Count; iCol ++)
        {
          ModelsInInFilesLine = (nmChartElemCtl[])ModelColumns[iCol];
          for(int iInFilesModel = 0; iInFilesModel < ModelsInInFilesLine.Length; iInFilesModel ++)
          {
            ctlInFilesModel = ModelsInInFilesLine[iInFilesModel];
            nmmi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctlInFilesModel.ElemIndex);
            foreach(nmProjInfo.nmDataFileInfo nmdfiInFile in nmmi.InFiles)
            {
              foreach(nmProjInfo.nmFileParamInfo nmfpiPar in nmdfiInFile.Params)
              {
                if(nmProjInfo.nmFileParamType.Transfer == nmfpiPar.Type)
                {
                  // A transfer parameter holds the ID of the source parameter in RefID, so the
                  // chain is source parameter, then its file, then the model that owns that file.
                  nmProjInfo.nmFileParamInfo nmfpi = (nmProjInfo.nmFileParamInfo)m_ProjInfo.ElemFromID(nmfpiPar.RefID);
                  nmdfi = FindFileByParameter(nmfpi);
                  nmProjInfo.nmModelInfo nmmiName = m_ProjInfo.DataFileInfoToModelInfo(nmdfi, out eCurrFileType);
                  // Counts the transfer only when the source model is the control at this row of
                  // column i.
                  if(nmmiName.ID == ctlModel.ElemID)
                  {
                    iPar ++;
                  }
                }
              }
            }
          }
        }
        if(iPar > iMax)
          iMax = iPar;
      }
      return iMax;
    }
    /// <summary>
    /// Like GetMaxParameterLinesForLine, but for every model of one column, counting transfers into
    /// any later column, including the adjacent one. Returns the largest per-model count, or 0 for
    /// an empty column.
    /// </summary>
    protected int GetMaxParameterLinesForColumn(int ColumnIndex)
    {
      int iCol = ColumnIndex + 1;
      nmChartElemCtl[] ctlModels = (nmChartElemCtl[])ModelColumns[ColumnIndex];

      int iMaxAll = 0;
      foreach(nmChartElemCtl ctlModel in ctlModels)
      {
        int iMax = 0;
        for(int iCurCol = iCol; iCurCol < ModelColumns.Count; iCurCol++)
        {
          nmChartElemCtl[] ctlInFilesModels = (nmChartElemCtl[])ModelColumns[iCurCol];
          foreach(nmChartElemCtl ctlInFilesModel in ctlInFilesModels)
          {
            nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctlInFilesModel.ElemIndex);
            foreach(nmProjInfo.nmDataFileInfo nmdfi in nmmi.InFiles)
            {
              foreach(nmProjInfo.nmFileParamInfo nmfpi in nmdfi.Params)
              {
                if(nmProjInfo.nmFileParamType.Transfer == nmfpi.Type)
                {
                  nmProjInfo.nmFileType eFileType;
                  nmProjInfo.nmFileParamInfo nmfpiParam = (nmProjInfo.nmFileParamInfo)m_ProjInfo.ElemFromID(nmfpi.RefID);
                  nmProjInfo.nmDataFileInfo nmdfiParent = FindFileByParameter(nmfpiParam);
                  nmProjInfo.nmModelInfo nmmiInFile = m_ProjInfo.DataFileInfoToModelInfo(nmdfiParent, out eFileType);
                  if(nmmiInFile.ID == ctlModel.ElemID)
                    iMax ++;
                }
              }
            }
          }
        }
        if(iMax > iMaxAll)
          iMaxAll = iMax;
      }
      return iMaxAll;
    }
    /// <summary>
    /// Lays out the whole project, one column per model level, and fills ModelColumns, centers and
    /// heights from scratch. Controls are created by DrawModelExe; this method then lines the
    /// models of a column up and shifts the column start to the right of the widest column so far.
    /// </summary>
    protected void DrawProjOld(nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
    {
      state = nmChartState.WholeVisible;
      InitStartStopLabels();

      EnableButton(btnTransfer, true);
      EnableButton(btnParams, true);
      EnableButton(btnFiles, true);

      // The first column starts right of the start label and below the toolbar, with a double
      // margin on both axes.
      Point pt = new Point(2 * _iOffsetLarge + lblStartWidth + RectangleOffset, 2 * _iOffsetLarge + tbrToolBar.Height);
      int iMaxModelHeight = pt.Y;
      int iThisLevelMaxWidth = 0;
      int iMaxModelY = 0;

      Point ptMaxModel = Point.Empty;
      Rectangle rctModelBounds = new Rectangle(pt, new Size(0,0));

      nmProjInfo.nmModelInfoCln nmmiPassedModels = new nmProjInfo.nmModelInfoCln();
      ArrayList alModelsPassed = new ArrayList(12);
      centers.Clear();
      heights.Clear();

      // Fills _iMaxModelWidth and _iMaxFileWidth, which DrawModelExe and the final loop below
      // apply as text widths.
      CalculateFileAndModelWidths();
      bool bClearClip;
      int iLevel = -1;
      TransferDelta = 0;
      nmProjInfo.nmModelInfoCln nmmiCurrentModels = new nmProjInfo.nmModelInfoCln();
      // Each call returns the models whose level follows the ones already passed, so the loop ends
      // when an empty or null collection comes back.
      nmmiCurrentModels = nmProjInfo.nmProjInfoCls.NextModelLevelCln(m_ProjInfo, nmmiPassedModels);
      while(nmmiCurrentModels != null && nmmiCurrentModels.Count > 0)
      {
        bClearClip = true;
        // Reserves room for the transfer lines leaving this column, plus a fixed margin of 4.
        TransferDelta = GetMaxTransferLinesForColumn(nmmiCurrentModels, true) + 4;

        iMaxModelHeight = pt.Y;
        iThisLevelMaxWidth = 0;
        iMaxModelY = 0;

        alModelsPassed.Clear();
        // One slot per model of this column. Slot index is the model's row, which is what heights
        // and centers are indexed by.
        nmChartElemCtl[] ctlModels = new nmChartElemCtl[nmmiCurrentModels.Count];
        iLevel ++;

        for (int iCurrentModel = 0; iCurrentModel < nmmiCurrentModels.Count; iCurrentModel ++)
        {
          // Arguments go in row, column order: DrawModelExe names these iLevel and ColIndex, so a
          // control's Level ends up as its row and ColumnIndex as this loop's iLevel.
          rctModelBounds = DrawModelExe(m_ProjInfo.IdToIndex(nmmiCurrentModels[iCurrentModel].ID), alModelsPassed,
                                        new Point(pt.X, iMaxModelHeight), iCurrentModel, iLevel, ref ptMaxModel, bClearClip);
          // Only the first model of a column gets bClearClip set to true.
          if(bClearClip)
            bClearClip = false;

          // Next model of this column starts below this one's bounds plus a double margin.
          iMaxModelHeight += rctModelBounds.Height + 2 * _iOffsetLarge;
          // ptMaxModel is the model's center, so iThisLevelMaxWidth tracks the rightmost center X
          // in the column. iMaxModelY, despite its name, tracks the rightmost Right edge.
          if(ptMaxModel.X > iThisLevelMaxWidth)
            iThisLevelMaxWidth = ptMaxModel.X;
          if(rctModelBounds.Right > iMaxModelY)
            iMaxModelY = rctModelBounds.Right;
          // heights keeps, per row, the tallest model found at that row in any column drawn so
          // far.
          if(iCurrentModel >= heights.Count)
            heights.Add(rctModelBounds.Height);
          if((int)heights[iCurrentModel] < rctModelBounds.Height)
            heights[iCurrentModel] = rctModelBounds.Height;
          // centers keeps, per row, the lowest center Y seen so far. When this column pushes a row
          // lower, every later row is pushed down by the same dy, which keeps the rows the same
          // distance apart.
          if(iCurrentModel >= centers.Count)
            centers.Add(ptMaxModel.Y);
          if((int)centers[iCurrentModel] < ptMaxModel.Y)
          {
            int dy = ptMaxModel.Y - (int)centers[iCurrentModel];
            for(int iInner = iCurrentModel + 1; iInner < centers.Count; iInner++)
            {
              centers[iInner] = (int)centers[iInner] + dy;
            }
            centers[iCurrentModel] = ptMaxModel.Y;
          }
          // Keeps the next model below the aligned row. For example, a center of 100, a height of
          // 40 and _iOffsetLarge of 5 give iLevelMin = 100 + 20 + 10 = 130.
          if(iCurrentModel < centers.Count)
          {
            int iLevelMin = (int)centers[iCurrentModel] + (int)heights[iCurrentModel] / 2 + 2 * _iOffsetLarge;
            if(iMaxModelHeight < iLevelMin)
              iMaxModelHeight = iLevelMin;
          }
          ctlModels[iCurrentModel] = ElemByID((int)nmmiCurrentModels[iCurrentModel].ID);
        }
        // alModelsPassed holds this column's in-files, models and out-files. Each model is shifted
        // so its center X matches the rightmost center in the column, and both its expanders are
        // shown.
        foreach(Control ctl in alModelsPassed)
        {
          if(nmProjInfo.nmProjInfoElemType.Model == ((nmChartElemCtl)ctl).ElemIndex.Type)
          {
            ((nmChartElemCtl)ctl).RightExpanderVisible = true;
            ((nmChartElemCtl)ctl).LeftExpanderVisible  = true;
            int iMove = iThisLevelMaxWidth - (((nmChartElemCtl)ctl).Right + ((nmChartElemCtl)ctl).Left) / 2;

            ((nmChartElemCtl)ctl).Left += iMove;

            // Out-files whose first index matches the model's first index are shifted with it.
            // In-files are not moved here.
            foreach(Control ctl1 in alModelsPassed)
            {
              if(((nmChartElemCtl)ctl1).ElemIndex.Indexes != null &&  ((nmChartElemCtl)ctl).ElemIndex.Indexes != null)
                if(((nmChartElemCtl)ctl1).ElemIndex.Indexes[0] == ((nmChartElemCtl)ctl).ElemIndex.Indexes[0] &&
                   ((nmChartElemCtl)ctl1).ElemIndex.Type == nmProjInfo.nmProjInfoElemType.DataFile_Out)
                {
                  ((nmChartElemCtl)ctl1).Left += iMove;
                }
            }

          }
        }
        ModelColumns.Add(ctlModels);
        // Next column starts three margins right of this column's rightmost edge.
        pt.X = iMaxModelY + 3 * _iOffsetLarge;
        nmmiPassedModels.AddRange(nmmiCurrentModels);

        // Stops the loop once more models have been passed than the project holds, so a level
        // sequence that repeats models cannot run forever.
        if(nmmiPassedModels.Count > m_ProjInfo.Models.Count)
          break;
        nmmiCurrentModels = nmProjInfo.nmProjInfoCls.NextModelLevelCln(m_ProjInfo, nmmiPassedModels);
      }
      // Applies the common widths to every element, so all models share one text width and all
      // files share another.
      foreach (Control ctl in pnlMain.Controls)
      {
        if(ctl is nmChartElemCtl)
        {
          nmChartElemCtl ctl1 = (nmChartElemCtl)ctl;
          if (ctl1.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.Model)
            ctl1.TextWidth = _iMaxModelWidth;
          else
            ctl1.TextWidth = _iMaxFileWidth;
        }
      }
      AddGhostLabel();
      btnFiles.Pushed = false;
    }
    /// <summary>
    /// Returns the first chart element with this ID, or null. ID 0 is treated as no element and
    /// returns null without scanning.
    /// </summary>
    private nmChartElemCtl FindElem(uint elemId)
    {
      if(elemId == 0)
        return null;
      foreach (Control ctl in pnlMain.Controls)
      {
        if(ctl is nmChartElemCtl)
        {
          nmChartElemCtl ctl1 = (nmChartElemCtl)ctl;
          if (ctl1.ElemID == elemId)
            return ctl1;
        }
      }
      return null;
    }
    /// <summary>
    /// Selects the visible element with this ID and clears the selection of every other element. If
    /// no visible element matches, it expands the owning model's side so the parameter's or file's
    /// file can be selected instead.
    /// </summary>
    protected void SelectElem(uint uiElemID)
    {
      if(uiElemID == 0)
        return;
      // Every element other than the one found is deselected, so at most the matches of one ID
      // stay selected.
      bool bFound = false;
      foreach (Control ctl in pnlMain.Controls)
      {
        if(ctl is nmChartElemCtl)
        {
          nmChartElemCtl ctl1 = (nmChartElemCtl)ctl;
          if (ctl1.ElemID == uiElemID && ctl1.Visible)
          {
            ctl1.Selected = true;
            bFound = true;
          }
          else
          {
            ctl1.Selected = false;
          }
        }
      }
      if(bFound)
        return;
      // _SelectElem blocks re-entry: the nested SelectElem calls below run with it set, so they
      // only try the plain selection and never expand again.
      if(_SelectElem)
        return;
      _SelectElem = true;
      nmProjInfo.nmProjInfoElemType nmpietType = m_ProjInfo.IdToElemType(uiElemID);
      // For a parameter, output parameters open the model's right side and input parameters its
      // left side. The parameter's file is then selected, since a parameter has no control of its
      // own here.
      if(nmProjInfo.nmProjInfoElemType.ParamOut == nmpietType || nmProjInfo.nmProjInfoElemType.ParamIn == nmpietType)
      {
        nmProjInfo.nmModelInfo nmmi = null;
        nmProjInfo.nmDataFileInfo nmdfi = null;
        nmProjInfo.nmFileParamInfo nmfpi = m_ProjInfo.IdToFileParam(uiElemID, out nmmi, out nmdfi);
        // With no model control on the chart, the flag is reset before returning so later calls
        // can still expand.
        nmChartElemCtl ctlModel = ElemByID((int)nmmi.ID);
        if(ctlModel == null)
        {
          _SelectElem = false;
          return;
        }
        if (nmfpi.Type == nmProjInfo.nmFileParamType.Output && !ctlModel.RightExpanded)
          ctlModel.RightExpanded = true;
        if (nmfpi.Type == nmProjInfo.nmFileParamType.Input && !ctlModel.LeftExpanded)
          ctlModel.LeftExpanded = true;
        m_uiSelectedID = nmdfi.ID;
        // The nested call can only find the file if it is visible after the expansion. Otherwise
        // it returns with nothing selected.
        SelectElem(m_uiSelectedID);
      }
      // A data file opens whichever side of its model lists it, then is selected itself.
      if(nmProjInfo.nmProjInfoElemType.DataFile_In == nmpietType || nmProjInfo.nmProjInfoElemType.DataFile_Out == nmpietType)
      {
        nmProjInfo.nmDataFileInfo nmdfi = (nmProjInfo.nmDataFileInfo)m_ProjInfo.ElemFromID(uiElemID);
        nmProjInfo.nmModelInfo nmmi = m_ProjInfo.DataFileInfoToModelInfo(nmdfi);
        nmChartElemCtl ctlModel = ElemByID((int)nmmi.ID);
        if(ctlModel == null)
        {
          _SelectElem = false;
          return;
        }
        if(nmmi.InFiles.GetItem(nmdfi.ID) != null && !ctlModel.LeftExpanded)
          ctlModel.LeftExpanded = true;
        if(nmmi.OutFiles.GetItem(nmdfi.ID) != null && !ctlModel.RightExpanded)
          ctlModel.RightExpanded = true;
        m_uiSelectedID = nmdfi.ID;
        SelectElem(m_uiSelectedID);
      }
      _SelectElem = false;
    }
    /// <summary>
    /// Measures the widest model name and the widest file name after truncation, using an
    /// auto-sized Label as a ruler. Loop models contribute their name but not their files.
    /// </summary>
    protected void CalculateFileAndModelWidths()
    {
      if(m_ProjInfo == null)
        return;
      try
      {
        // Both widths are reset first. If an exception occurs part-way, it is swallowed and the
        // widths keep whatever maximum was reached so far.
        _iMaxModelWidth = 0;
        _iMaxFileWidth = 0;
        using(Label lbl = new Label())
        {
          lbl.AutoSize = true;
          foreach(nmProjInfo.nmModelInfo nmmi in m_ProjInfo.Models)
          {
            lbl.Text = GetEliminatedText(nmmi.Name, nmChartElemCtl.MAX_MODEL_TEXT_LEN, nmChartElemCtl.FILLER);
            if(_iMaxModelWidth < lbl.Width)
              _iMaxModelWidth = lbl.Width;
            if (!nmmi.isLoop)
            {
              foreach (nmProjInfo.nmDataFileInfo nmdfi in nmmi.InFiles)
              {
                lbl.Text = GetEliminatedText(nmdfi.Name, nmChartElemCtl.MAX_FILE_TEXT_LEN, nmChartElemCtl.FILLER);
                if(_iMaxFileWidth < lbl.Width)
                  _iMaxFileWidth = lbl.Width;
              }
              foreach (nmProjInfo.nmDataFileInfo nmdfi in nmmi.OutFiles)
              {
                lbl.Text = GetEliminatedText(nmdfi.Name, nmChartElemCtl.MAX_FILE_TEXT_LEN, nmChartElemCtl.FILLER);
                if(_iMaxFileWidth < lbl.Width)
                  _iMaxFileWidth = lbl.Width;
              }
            }
          }
        }
      }
      catch (Exception)
      {
        return;
      }
    }
    /// <summary>
    /// Returns the lowest point of the given lines, or 0 for an empty list. Every item must be a
    /// PolyLine, or the cast throws.
    /// </summary>
    protected int GetMaxLinesY(ArrayList lines)
    {
      int iMax = 0;
      foreach(Object o in lines)
      {
        PolyLine pl = (PolyLine)o;
        int iCurr = pl.GetMaxY();
        if(iCurr > iMax)
          iMax = iCurr;
      }
      return iMax;
    }
    /// <summary>
    /// Returns the horizontal span from the leftmost to the rightmost displayed element. iMin
    /// starts at the client width, so with nothing displayed the result is negative, for example
    /// -800 for an 800-pixel panel.
    /// </summary>
    protected int GetPictureWidth()
    {
      int iMin = pnlMain.ClientSize.Width;
      int iMax = 0;

      nmChartElemCtl ctl = null;
      foreach (Control ctl1 in pnlMain.Controls)
      {
        if(ctl1 is nmChartElemCtl)
        {
          ctl = (nmChartElemCtl)ctl1;
          if(ctl.Display)
          {
            if(ctl.Left < iMin)
              iMin = ctl.Left;
            if(ctl.Right > iMax)
              iMax = ctl.Right;
          }
        }
      }

      return iMax - iMin;
    }
    /// <summary>
    /// True when the space left after the start label, the stop label and the picture is more than
    /// two margins. For example, 1000 - 60 - 60 - 800 = 80 is enough when _iOffsetLarge is under
    /// 40.
    /// </summary>
    protected bool IsAlignmentNeeded()
    {
      int iScreenWidth = pnlMain.ClientSize.Width;
      int iPictureWidth = GetPictureWidth();
      return iScreenWidth - lblStartWidth - lblStopWidth - iPictureWidth > 2 * _iOffsetLarge;
    }
    /// <summary>
    /// Width to center within. Outside ShortView, a bottomScroll control that reaches or passes the
    /// client edge widens the area to its Right edge.
    /// </summary>
    private int ScrollAreaWidth
    {
      get
      {
        if(bottomScroll == null)
          return pnlMain.ClientSize.Width;
        else
        {
          if(!ShortView)
            if(pnlMain.ClientSize.Width <= bottomScroll.Right)
              return bottomScroll.Right;
          return pnlMain.ClientSize.Width;
        }
      }
    }
    /// <summary>
    /// Returns the X where the picture should start. If it fits, it is centered, for example (1000
    /// - 600) / 2 = 200. If not, it is placed just after the start label.
    /// </summary>
    protected int GetInitialModelsPosition()
    {
      int iPictureWidth = GetPictureWidth();

      if(ScrollAreaWidth - lblStartWidth - lblStopWidth - 2 * _iOffsetLarge < iPictureWidth)
      {
        // AutoScrollPosition.X is zero or negative when scrolled, so adding it turns the position
        // into client coordinates. ShortView ignores scrolling.
        return lblStartWidth + _iOffsetLarge + (ShortView ? 0 : pnlMain.AutoScrollPosition.X);
      }
      else
      {
        return (ScrollAreaWidth - iPictureWidth) / 2;
      }
    }
    /// <summary>
    /// Shifts every model in ModelColumns, together with whichever of its file stacks MoveModel
    /// moves.
    /// </summary>
    private void MoveModels(int dx, int dy)
    {
      if(ModelColumns.Count <= 0)
        return;
      nmChartElemCtl[] ctlCurModels;
      foreach(Object o in ModelColumns)
      {
        ctlCurModels = (nmChartElemCtl[])o;
        foreach(nmChartElemCtl ctlCurModel in ctlCurModels)
        {
          MoveModel(ctlCurModel, dx, dy);
        }
      }
    }
    /// <summary>
    /// Moves all columns horizontally so the picture's left edge lands at GetInitialModelsPosition.
    /// The first column must hold at least one model, since its first control is read directly.
    /// </summary>
    protected void AlignCenterModels()
    {
      if(ModelColumns.Count <= 0)
        return;
      nmChartElemCtl ctlFirstModel = ((nmChartElemCtl[])ModelColumns[0])[0];
      int iLeftEdge = GetColumnEdge(ctlFirstModel);
      int iCenter = GetInitialModelsPosition();
      int iMax = lblStartWidth + _iOffsetLarge;
      int iMove = iCenter - iLeftEdge;
      // When the target would overlap the start label, ShortView clamps it to just after the
      // label. The other view leaves the layout where it is.
      if(iCenter < iMax)
      {
        if(ShortView)
          iMove = iMax - iLeftEdge;
        else
          return;
      }
      if(iMove == 0)
        return;
      MoveModels(iMove, 0);
    }
    /// <summary>
    /// Returns the X where a model's column visibly begins. An in-file control uses its own Left.
    /// For a model, the edge is its Left minus the widest in-file strip of its column when any
    /// model there has its left side expanded, and its Left otherwise.
    /// </summary>
    protected int GetColumnEdge(nmChartElemCtl ctlModel)
    {
      if(ctlModel.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.DataFile_In)
        return ctlModel.Left;
      int iMaxWidth = ctlModel.InFilesRectangle.Width;
      nmChartElemCtl[] ctlCurModels = (nmChartElemCtl[])ModelColumns[ctlModel.ColumnIndex];
      foreach(nmChartElemCtl ctlCurModel in ctlCurModels)
      {
        if(ctlCurModel.InFilesRectangle.Width > iMaxWidth)
        {
          iMaxWidth = ctlCurModel.InFilesRectangle.Width;
        }
      }
      // Of the four branches below, only bExpandedLeft changes the result. Right expansion never
      // moves the left edge.
      bool bExpandedLeft = false, bExpandedRight = false;
      foreach(nmChartElemCtl ctlCurModel in ctlCurModels)
      {
        if(ctlCurModel.LeftExpanded)
          bExpandedLeft = true;
        if(ctlCurModel.RightExpanded)
          bExpandedRight = true;
      }
      int iOffset;
      if(bExpandedLeft && !bExpandedRight)
        iOffset = ctlModel.Left - iMaxWidth;
      else if(!bExpandedLeft && bExpandedRight)
        iOffset = ctlModel.Left;
      else if(bExpandedLeft && bExpandedRight)
        iOffset = ctlModel.Left - iMaxWidth;
      else
        iOffset = ctlModel.Left;
      return iOffset;
    }
    /// <summary>
    /// Returns the minimum gap between models: enough for the largest number of in-files of one
    /// model that carry a transfer file, each needing a circle radius plus a line width, plus 12.
    /// For example, (4 + 2) * 3 + 12 = 30.
    /// </summary>
    protected int GetMinDistanceBetweenModels()
    {
      int iMaxParallelTransfers = 0;
      int iCurrCount;
      foreach(nmProjInfo.nmModelInfo nmmi in m_ProjInfo.Models)
      {
        iCurrCount = 0;
        foreach(Object o in nmmi.InFiles)
        {
          nmProjInfo.nmDataFileInfo nmdfi = (nmProjInfo.nmDataFileInfo)o;
          if(nmdfi.nmdfiTransferFile != null)
            iCurrCount++;
        }
        if(iCurrCount > iMaxParallelTransfers)
          iMaxParallelTransfers = iCurrCount;
      }
      return (nmCircle.Radius + PolyLine.FileTransferLineWidth) * iMaxParallelTransfers + 12;
    }
    /// <summary>
    /// Shortens text longer than MaxLenth to exactly MaxLenth by keeping the first MaxLenth -
    /// filler.Length characters and appending filler. For example, a 15-character text with
    /// MaxLenth 10 and a 3-character filler keeps 7 characters. Null passes through. MaxLenth must
    /// not be smaller than filler's length.
    /// </summary>
    private string GetEliminatedText(string text, int MaxLenth, string filler)
    {
      if(text != null)
        if(text.Length > MaxLenth)
          text = text.Substring(0, MaxLenth - filler.Length) + filler;
      return text;
    }
    /// <summary>
    /// True when the file has a Transfer parameter or a transfer file of its own. Either one gives
    /// the file an expander in DrawModelExe.
    /// </summary>
    protected bool FileContainsTransfer(nmProjInfo.nmDataFileInfo nmdfi)
    {
      bool bHasTransfer = false;
      foreach(Object o in nmdfi.Params)
      {
        nmProjInfo.nmFileParamInfo nmfpi = (nmProjInfo.nmFileParamInfo)o;
        if(nmfpi.Type == nmProjInfo.nmFileParamType.Transfer)
        {
          bHasTransfer = true;
          break;
        }
      }
      bHasTransfer |= nmdfi.nmdfiTransferFile != null;
      return bHasTransfer;
    }
    /// <summary>
    /// Moves one side's file controls next to the model and displays them. A single dx and dy is
    /// computed from the first file and applied to all, so the stack keeps its own internal
    /// spacing.
    /// </summary>
    protected void ShowFiles(nmChartElemCtl ctlModel, bool IsLeft)
    {
      nmChartElemCtl ctlFile;
      nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctlModel.ElemIndex);
      nmProjInfo.nmDataFileInfoCln nmdfic = IsLeft ? nmmi.InFiles : nmmi.OutFiles;
      // Loop models get no file controls in DrawModelExe, so they, and models with no files on
      // this side, are left alone.
      if(nmdfic.Count == 0 || nmmi.isLoop)
        return;
      ctlFile = ElemByID((int)nmdfic[0].ID);
      if(ctlFile == null)
        return;
      int dx = 0, dy = 0;
      if(IsLeft)
      {
        // Puts the first in-file's Left at the model's Left minus the in-file strip width. Its Top
        // is half the strip height above the row center.
        dx = ctlFile.Left - ctlModel.Left + ctlModel.InFilesRectangle.Width;
        // centers are kept without scrolling, so AutoScrollPosition.Y converts the row center to
        // client coordinates before comparing with Top.
        dy = ctlFile.Top - ((int)centers[ctlModel.Level] - ctlModel.InFilesRectangle.Height / 2 + pnlMain.AutoScrollPosition.Y);
      }
      else
      {
        // Out-files start one margin right of the model's Right edge and are centered on the row
        // the same way.
        dx = ctlFile.Left - ctlModel.Right - _iOffsetLarge;
        dy = ctlFile.Top - ((int)centers[ctlModel.Level] - ctlModel.OutFilesRectangle.Height / 2 + pnlMain.AutoScrollPosition.Y);
      }
      for(int i = 0; i < nmdfic.Count; i ++)
      {
        ctlFile = ElemByID((int)nmdfic[i].ID);
        if(ctlFile != null)
        {
          Point ptLoc = ctlFile.Location;
          ptLoc.Offset(-dx, -dy);
          ctlFile.Location = ptLoc;
          ctlFile.Display = true;
        }
      }
    }
    /// <summary>
    /// Hides one side's file controls. Any file showing an expander first has that side collapsed,
    /// so nested transfer views close with it.
    /// </summary>
    protected void HideFiles(nmChartElemCtl ctlModel, bool IsLeft)
    {
      nmChartElemCtl ctlFile;
      nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctlModel.ElemIndex);
      nmProjInfo.nmDataFileInfoCln nmdfic = IsLeft ? nmmi.InFiles : nmmi.OutFiles;
      if(nmdfic.Count == 0 || nmmi.isLoop)
        return;
      for(int i = 0; i < nmdfic.Count; i ++)
      {
        ctlFile = ElemByID((int)nmdfic[i].ID);
        if(ctlFile != null)
        {
          if(ctlFile.LeftExpanderVisible || ctlFile.RightExpanderVisible)
            ctlFile.SetExpanderState(IsLeft, false);
          ctlFile.Display = false;
        }
      }
    }
    /// <summary>
    /// Offsets each listed file's control. Files with no control on the chart are skipped.
    /// </summary>
    protected void MoveFiles(nmProjInfo.nmDataFileInfoCln files, int dx, int dy)
    {
      nmChartElemCtl ctlFile;
      Point ptLoc;
      foreach(nmProjInfo.nmDataFileInfo nmdfi in files)
      {
        ctlFile = ElemByID((int)nmdfi.ID);
        if(ctlFile != null)
        {
          ptLoc = ctlFile.Location;
          ptLoc.Offset(dx, dy);
          ctlFile.Location = ptLoc;
        }
      }
    }
    /// <summary>
    /// Moves a model and the files that travel with it: both stacks when both sides are expanded,
    /// the in-files when only the left side is, and otherwise the out-files, including when neither
    /// side is expanded. Loop or unknown models move alone.
    /// </summary>
    protected void MoveModel(nmChartElemCtl ctlModel, int dx, int dy)
    {
      Point ptLoc = ctlModel.Location;
      ptLoc.Offset(dx, dy);
      ctlModel.Location = ptLoc;

      nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(ctlModel.ElemIndex);

      if(nmmi == null || nmmi.isLoop)
        return;
      if(ctlModel.LeftExpanded && ctlModel.RightExpanded)
      {
        MoveFiles(nmmi.InFiles, dx, dy);
        MoveFiles(nmmi.OutFiles, dx, dy);
      }
      else if(ctlModel.LeftExpanded)
      {
        MoveFiles(nmmi.InFiles, dx, dy);
      }
      else
      {
        MoveFiles(nmmi.OutFiles, dx, dy);
      }
    }
    /// <summary>
    /// True when any model of the column has either side expanded. A column index out of range
    /// gives false.
    /// </summary>
    protected bool ExistsExpandedModelInColumn(int colIndex)
    {
      if(colIndex < 0 || colIndex >= ModelColumns.Count)
        return false;
      bool bExpanded = false;
      foreach(nmChartElemCtl ctl in (nmChartElemCtl[])ModelColumns[colIndex])
      {
        if(ctl.LeftExpanded || ctl.RightExpanded)
        {
          bExpanded = true;
          break;
        }
      }
      return bExpanded;
    }
    /// <summary>
    /// Finds the column holding this model by checking only slot Level of each column, since Level
    /// is the model's row. Returns -1 if none matches.
    /// </summary>
    protected int GetColumnIndex(nmChartElemCtl ctlModel)
    {
      nmChartElemCtl[] ctlColModels;
      for(int i = 0; i < ModelColumns.Count; i ++)
      {
        ctlColModels = (nmChartElemCtl[])ModelColumns[i];
        if(ctlModel.Level < ctlColModels.Length)
          if(ctlModel == ctlColModels[ctlModel.Level])
            return i;
      }
      return -1;
    }
    /// <summary>
    /// Shifts later columns horizontally when a model's file side opens or closes. For example,
    /// collapsing a 120-pixel in-file strip moves this column and every column right of it by -120.
    /// </summary>
    protected void HorMoveModelsRelative(nmChartElemCtl ctlModel, bool IsExpanding, bool IsLeft)
    {
      bool bCanMove = true;
      int iCol = GetColumnIndex(ctlModel);
      if(iCol < 0)
        return;

      nmChartElemCtl[] ctlColModels = (nmChartElemCtl[])ModelColumns[iCol];
      // If another model in the same column already has this side expanded, the column is already
      // as wide as it needs to be, so nothing moves.
      foreach(nmChartElemCtl ctl in ctlColModels)
      {
        if(ctl == ctlModel)
          continue;
        if(IsLeft)
        {
          if(ctl.LeftExpanded)
          {
            bCanMove = false;
            break;
          }
        }
        else
        {
          if(ctl.RightExpanded)
          {
            bCanMove = false;
            break;
          }
        }
      }
      if(!bCanMove)
        return;

      // Loop models have no files, so they move nothing.
      int iOffset = m_ProjInfo.ModelFromIndex(ctlModel.ElemIndex).isLoop ? 0
                                                                         : IsLeft ? ctlModel.InFilesRectangle.Width
                                                                                  : ctlModel.OutFilesRectangle.Width;
      if(!IsExpanding)
        iOffset = -iOffset;

      // A left side pushes the model's own column, which makes room left of it. A right side only
      // pushes the columns after it.
      for(int iCurrCol = IsLeft ? iCol : iCol + 1; iCurrCol < ModelColumns.Count; iCurrCol ++)
      {
        ctlColModels = (nmChartElemCtl[])ModelColumns[iCurrCol];
        foreach(nmChartElemCtl ctl in ctlColModels)
        {
          MoveModel(ctl, iOffset, 0);
        }
      }
    }
    /// <summary>
    /// When an opened file strip is taller than its row, every column's model at that row moves
    /// down by half the excess and each later row by the full excess, and centers is updated the
    /// same way. For example, a strip 200 pixels tall in an 80-pixel row gives iOffset 60, so the
    /// row moves 60 and the rows below it move 120.
    /// </summary>
    protected void VertMoveModelsRelative(nmChartElemCtl ctlModel, bool IsExpanding, bool IsLeft)
    {
      bool bToBeMoved = false;
      Rectangle rct;
      if(m_ProjInfo.ModelFromIndex(ctlModel.ElemIndex).isLoop)
        rct = Rectangle.Empty;
      else
        rct = IsLeft ? ctlModel.InFilesRectangle : ctlModel.OutFilesRectangle;
      int iOffset;
      // When the opposite side is already open, the strip for the side being toggled is read
      // directly from the control's rectangle.
      if(IsLeft && ctlModel.RightExpanded)
      {
        bToBeMoved = ctlModel.InFilesRectangle.Height > (int)heights[ctlModel.Level];
        iOffset = (ctlModel.InFilesRectangle.Height - (int)heights[ctlModel.Level]) / 2;
      }
      else if(!IsLeft && ctlModel.LeftExpanded)
      {
        bToBeMoved = ctlModel.OutFilesRectangle.Height > (int)heights[ctlModel.Level];
        iOffset = (ctlModel.OutFilesRectangle.Height - (int)heights[ctlModel.Level]) / 2;
      }
      else
      {
        bToBeMoved = rct.Height > (int)heights[ctlModel.Level];
        // Integer division drops an odd excess pixel from both moves.
        iOffset = (rct.Height - (int)heights[ctlModel.Level]) / 2;
      }
      if(!bToBeMoved)
        return;
      if(!IsExpanding)
        iOffset = -iOffset;

      nmChartElemCtl[] ctlColModels;
      foreach(Object o in ModelColumns)
      {
        ctlColModels = (nmChartElemCtl[])o;
        if(ctlModel.Level < ctlColModels.Length)
          MoveModel(ctlColModels[ctlModel.Level], 0, iOffset);
        for(int iCurrLevel = ctlModel.Level + 1; iCurrLevel < ctlColModels.Length; iCurrLevel ++)
        {
          MoveModel(ctlColModels[iCurrLevel], 0, 2 * iOffset);
        }
      }
      centers[ctlModel.Level] = (int)centers[ctlModel.Level] + iOffset;
      for (int iCurrLevel = ctlModel.Level + 1; iCurrLevel < centers.Count; iCurrLevel ++)
      {
        centers[iCurrLevel] = (int)centers[iCurrLevel] + 2 * iOffset;
      }
    }
    /// <summary>
    /// Creates the controls for one model and its files at ptOffset and returns the model's bounds.
    /// The model's center comes back through ModelCenter. iLevel becomes each control's Level (row)
    /// and ColIndex its ColumnIndex.
    /// </summary>
    protected Rectangle DrawModelExe(nmProjInfo.nmProjInfoElemIndex nmpieiIndex, ArrayList alControls,
                                     Point ptOffset, int iLevel, int ColIndex, ref Point ModelCenter, bool bTopLevel)
    {
      nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(nmpieiIndex);
      Rectangle rctBounds = Rectangle.Empty;
      Rectangle rct, rct1;

      Point ptCurr = ptOffset;
      int ySave = ptCurr.Y;
      int iMaxWidth = 0;
      int iFilesHeigth = 0;
      // Loop models skip both file stacks, so InFileElems stays empty and the model starts at
      // ptCurr.X plus one margin.
      nmChartElemCtl[] InFileElems = new nmChartElemCtl[nmmi.InFiles.Count];
      rct = Rectangle.Empty;
      nmChartElemCtl ctlModel;
      if(!nmmi.isLoop)
      {
        for(int i = 0; i < nmmi.InFiles.Count; i ++)
        {
          nmProjInfo.nmDataFileInfo nmdfi = nmmi.InFiles[i];
          InFileElems[i] = AddElem(nmdfi.ID, false, nmChartElemArrows.None, false);
          InFileElems[i].LeftExpanderVisible = false;
          InFileElems[i].Level = iLevel;
          InFileElems[i].ColumnIndex = ColIndex;
          InFileElems[i].TextWidth = _iMaxFileWidth;
          // ElemVerb3State is 1 when the file exists and 0 when it does not.
          switch(nmProjInfo.nmProjInfoCls.SafeFileExists(nmmi, nmdfi))
          {
            case true:
              InFileElems[i].ElemVerb3State = 1;
              break;
            case false:
              InFileElems[i].ElemVerb3State = 0;
              break;
          }
          InFileElems[i].ElemVerb3Visible = true;
          InFileElems[i].FileTransfer = nmdfi.nmdfiTransferFile != null;
          if(FileContainsTransfer(nmdfi))
          {
            if(state == nmChartState.WholeVisible)
              InFileElems[i].LeftExpanderVisible = true;
          }
          if(InFileElems[i].Width > iMaxWidth)
            iMaxWidth = InFileElems[i].Width;
          // Files stack downward from ptOffset.Y with a 2-pixel gap. ySave ends 2 pixels below the
          // last file.
          InFileElems[i].Top = ySave;
          ySave = InFileElems[i].Top + InFileElems[i].Height + 2;
          if(Rectangle.Empty == rct)
            rct = InFileElems[i].Bounds;
          else
            rct = Rectangle.Union(rct, InFileElems[i].Bounds);
        }
        iFilesHeigth = ySave - ptCurr.Y;

        foreach(nmChartElemCtl ctl in InFileElems)
        {
          // In-files are right-aligned against the widest one, so their right edges meet the
          // model's left margin.
          ctl.Left = ptCurr.X + iMaxWidth - ctl.Width;
          if(Rectangle.Empty == rctBounds)
            rctBounds = ctl.Bounds;
          else
            rctBounds = Rectangle.Union(rctBounds, ctl.Bounds);
        }
        if(alControls != null)
          alControls.AddRange(InFileElems);
        rct.Width = iMaxWidth + _iOffsetLarge;
      }

      ctlModel = AddElem(nmmi.ID, false, nmChartElemArrows.Left, false);
      ctlModel.SetAproximationChecked(nmmi.ApproximationModel.Use, false);
      ctlModel.TextWidth = _iMaxModelWidth;
      ctlModel.Left = ptCurr.X + iMaxWidth + _iOffsetLarge;
      // Centers the model on the in-file stack. For example, Y 100, stack height 62 and model
      // height 30 give 100 - (100 - 162 + 30) / 2 - 1 = 115.
      ctlModel.Top = ptCurr.Y - (int)((ptCurr.Y - ySave + ctlModel.Height) / 2) - 1;
      ctlModel.Level = iLevel;
      ctlModel.ColumnIndex = ColIndex;
      ctlModel.Display = true;
      switch(nmProjInfo.nmProjInfoCls.SafeFileExists(nmmi, null))
      {
        case true:
          ctlModel.ElemVerb3State = 1;
          break;
        case false:
          ctlModel.ElemVerb3State = 0;
          break;
      }
      ctlModel.ElemVerb3Visible = true;
      if(alControls != null)
        alControls.Add(ctlModel);
      rctBounds = Rectangle.Union(rctBounds, ctlModel.Bounds);

      if(!nmmi.isLoop)
      {
        ySave = ptCurr.Y;
        iMaxWidth = 0;
        nmChartElemCtl[] OutFileElems = new nmChartElemCtl[nmmi.OutFiles.Count];
        rct1 = Rectangle.Empty;
        for(int i = 0; i < nmmi.OutFiles.Count; i ++)
        {
          nmProjInfo.nmDataFileInfo nmdfi = nmmi.OutFiles[i];
          OutFileElems[i] = AddElem(nmdfi.ID, false, nmChartElemArrows.Left, false);
          OutFileElems[i].LeftExpanderVisible = false;
          switch(nmProjInfo.nmProjInfoCls.SafeFileExists(nmmi, nmdfi))
          {
            case true:
              OutFileElems[i].ElemVerb3State = 1;
              break;
            case false:
              OutFileElems[i].ElemVerb3State = 0;
              break;
          }
          OutFileElems[i].ElemVerb3Visible = true;
          OutFileElems[i].Level = iLevel;
          OutFileElems[i].ColumnIndex = ColIndex;
          OutFileElems[i].TextWidth = _iMaxFileWidth;
          if(FileContainsTransfer(nmdfi))
          {
            if(state == nmChartState.WholeVisible)
              OutFileElems[i].RightExpanderVisible = true;
          }
          if(OutFileElems[i].Width > iMaxWidth)
            iMaxWidth = OutFileElems[i].Width;
          OutFileElems[i].Top = ySave;
          ySave = OutFileElems[i].Top + OutFileElems[i].Height + 2;
          if(Rectangle.Empty == rct1)
            rct1 = OutFileElems[i].Bounds;
          else
            rct1 = Rectangle.Union(rct1, OutFileElems[i].Bounds);
        }
        // iHeight is the out-file stack's height, measured the same way as iFilesHeigth.
        int iHeight = ySave - ptOffset.Y;
        if(ptOffset.Y < ySave)
          ptOffset.Y = ySave;
        rct1.Width = iMaxWidth + _iOffsetLarge;
        // InFilesRect and OutFilesRect are only stored in the WholeVisible state. Their widths
        // include one margin.
        if(nmChartState.WholeVisible == state)
        {
          ctlModel.InFilesRect = rct;
          ctlModel.OutFilesRect = rct1;
        }
        // Centers the shorter stack on the taller one. Taller in-files push the out-files down; a
        // taller out-file stack pushes the in-files and the model down instead.
        int iOffset = (iFilesHeigth - iHeight) / 2;
        foreach(nmChartElemCtl ctl in OutFileElems)
        {
          ctl.Left = ctlModel.Right + _iOffsetLarge;
          if(iOffset > 0)
            ctl.Top += iOffset;
          if(Rectangle.Empty == rctBounds)
            rctBounds = ctl.Bounds;
          else
            rctBounds = Rectangle.Union(rctBounds, ctl.Bounds);
        }
        if(iOffset < 0)
        {
          foreach(nmChartElemCtl ctl in InFileElems)
          {
            ctl.Top -= iOffset;
          }
          ctlModel.Top -= iOffset;
        }
        if(alControls != null)
          alControls.AddRange(OutFileElems);
      }


      // In the WholeVisible state the model is put at the slot's top-left corner, overriding the
      // centering above. ptCurr still holds the original offset because Point is copied by value.
      if(nmChartState.WholeVisible == state)
      {
        ctlModel.Location = ptCurr;
      }
      ModelCenter = new Point((ctlModel.Right + ctlModel.Left) / 2, ctlModel.Top + ctlModel.Height / 2);
      return ctlModel.Bounds;
    }
    /// <summary>
    /// Sets the arrows on one control. Null is ignored.
    /// </summary>
    protected void ArrowsVisibleSet(nmChartElemCtl ctl, nmChartElemArrows nmceaArrows)
    {
      if(ctl == null)
        return;
      ctl.Arrows = nmceaArrows;
    }
    /// <summary>
    /// Applies the same arrows to every control in the array. A null or empty array is ignored.
    /// </summary>
    protected void ArrowsVisibleSet(nmChartElemCtl[] arrCtl, nmChartElemArrows nmceaArrows)
    {
      if(arrCtl == null)
        return;
      if(arrCtl.Length == 0)
        return;
      foreach(nmChartElemCtl ctl in arrCtl)
      {
        ArrowsVisibleSet(ctl, nmceaArrows);
      }
    }
    /// <summary>
    /// Returns the first element whose index entries and element type both match, or null.
    /// </summary>
    protected nmChartElemCtl ElemByIndex(nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
    {
      foreach (Control ctl in pnlMain.Controls)
      {
        if(ctl is nmChartElemCtl)
        {
          nmChartElemCtl ctl1 = (nmChartElemCtl)ctl;
          if (ctl1.ElemIndex.IndexEquals(nmpieiIndex) && ctl1.ElemIndex.Type == nmpieiIndex.Type)
            return ctl1;
        }
      }
      return null;
    }
    /// <summary>
    /// Returns the first element with this ID, or null. Unlike FindElem, ID 0 is searched for like
    /// any other ID.
    /// </summary>
    protected nmChartElemCtl ElemByID(int ID)
    {
      foreach (Control ctl in pnlMain.Controls)
      {
        if(ctl is nmChartElemCtl)
        {
          if(((nmChartElemCtl)ctl).ElemID == ID)
            return (nmChartElemCtl)ctl;
        }
      }
      return null;
    }
    #endregion Protected methods
  }
}
