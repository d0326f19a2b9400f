/*
 * Lays out the model flowchart of the chart control and keeps it consistent when parts are
 * expanded, collapsed or re-centred. DrawProjOld builds the picture column by column. Each group
 * of models returned by NextModelLevelCln becomes one array in ModelColumns, and DrawModelExe
 * draws each model with its in files on the left and its out files on the right. The shared
 * centers and heights lists record each row's centre line and tallest height across all columns.
 * ShowFiles, HorMoveModelsRelative, VertMoveModelsRelative and AlignCenterModels read
 * ModelColumns, centers and heights, so they rely on DrawProjOld having filled them, and they
 * shift controls through MoveModel, which carries a model's file controls along. SelectElem and
 * FindElem search the element controls on pnlMain by ID, and the counting helpers measure how many
 * transfer or parameter links from later columns end at a given model.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using nmChart.Properties;
using nmProjInfo;
using System.Runtime.Serialization.Formatters;
using System.Drawing.Drawing2D;

namespace nmChart
{
	/// <summary>
	/// Summary description for nmChartCtl.
	/// </summary>
	public partial class nmChartCtl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Returns, over every column but the last, the largest number of in files in later columns
        /// whose transfer file belongs to the model at row Level of that column. Every in file of
        /// every model in columns j &gt; i is checked. A column shorter than Level is skipped, and
        /// with fewer than two columns the result is 0.
        /// </summary>
        protected int GetMaxTransferLinesForLine(int Level)
		{
            int iMax = 0;
            ArrayList al = new ArrayList(20);
            
            // The loop stops one short of the end because the last column has no later columns to
            // link from.
            for (int i = 0; i < ModelColumns.Count - 1; ++i)
			{
				nmChartElemCtl[] arr = (nmChartElemCtl[]) ModelColumns[i];

                // Columns hold different numbers of models, so row Level may not exist in this
                // one.
                if (Level >= arr.Length)
                    continue;

                nmChartElemCtl CtlModel = arr[Level];
				int iCount = 0;

				for (int j = i + 1; j < ModelColumns.Count; ++j)
				{
					nmChartElemCtl[] arr2 = (nmChartElemCtl[]) ModelColumns[j];

					foreach(nmChartElemCtl elem in arr2)
					{
						// Each column entry is taken to be a model; the cast reads the project
						// element behind the control.
						nmProjInfo.nmModelInfo m = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(elem.ElemIndex);

                        foreach (nmProjInfo.nmDataFileInfo dfi in m.InFiles)
						{
							nmProjInfo.nmFileType nmftFileType;

                            // DataFileInfoToModelInfo maps the transfer source file to its owning
                            // model and reports through nmftFileType whether it is an in or out
                            // file of that model; a matching ID means the link ends at CtlModel.
                            if (dfi.nmdfiTransferFile != null &&
                                m_ProjInfo.DataFileInfoToModelInfo(dfi.nmdfiTransferFile, out nmftFileType).ID == CtlModel.ElemID)
                            {
                                if ((i != j + 1) || (nmProjInfo.nmFileType.In == nmftFileType))
                                {
                                    ++iCount;

                                    TransferLink tl = new TransferLink(i, j);
                                    al.Add(tl);
                                }
                            }
						}
					}
                }
                // Only the busiest model in the row counts; e.g. counts of 2, 0 and 3 for three
                // columns give 3.
                if (iCount > iMax)
                    iMax = iCount;
			}
			return iMax;
		}

		/// <summary>
		/// Counts parameter links rather than file links: Transfer-type parameters of in files in
		/// columns at least two to the right whose referenced parameter sits in a file of the model
		/// at row Level. Returns the largest count over the columns.
		/// </summary>
		protected int GetMaxParameterLinesForLine(int Level)
		{
            int iMax = 0;

			for (int i = 0; i < ModelColumns.Count - 1; ++i)
			{
                nmChartElemCtl[] arr = (nmChartElemCtl[])ModelColumns[i];

                if (Level >= arr.Length)
                    continue;
                    
                nmChartElemCtl CtlModel = arr[Level];
				int iCount = 0;

                // Starting at i + 2 leaves out the neighbouring column, so only links that jump
                // over at least one column are counted.
                for (int j = i + 2; j < ModelColumns.Count; ++j)
                {
                    nmChartElemCtl[] arr2 = (nmChartElemCtl[])ModelColumns[j];

                    foreach (nmChartElemCtl elem in arr2)
                    {
                        nmProjInfo.nmModelInfo m = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(elem.ElemIndex);

                        foreach (nmProjInfo.nmDataFileInfo dfi in m.InFiles)
                        {

                            foreach (nmProjInfo.nmFileParamInfo nmfpi in dfi.Params)
                            {
								nmProjInfo.nmFileType nmftFileType;

                                if (nmProjInfo.nmFileParamType.Transfer == nmfpi.Type)
                                {
                                    // The parameter's RefID names the source parameter,
                                    // FindFileByParameter finds the file that holds it, and that
                                    // file's owning model is compared with CtlModel.
                                    nmProjInfo.nmFileParamInfo offset = (nmProjInfo.nmFileParamInfo)m_ProjInfo.ElemFromID(nmfpi.RefID);
									nmProjInfo.nmDataFileInfo dfi2 = FindFileByParameter(offset);

                                    if (m_ProjInfo.DataFileInfoToModelInfo(dfi2, out nmftFileType).ID == CtlModel.ElemID)
                                        ++iCount;
                                }

                            }
                        }
                    }
                }
                if (iCount > iMax)
                    iMax = iCount;
			}
			return iMax;
		}

		/// <summary>
		/// For one column, returns the largest number of Transfer parameters in later columns that
		/// point back into any single model of that column. Unlike the row version it starts at the
		/// neighbouring column, so adjacent links are included. ColumnIndex must be a valid index
		/// into ModelColumns.
		/// </summary>
		protected int GetMaxParameterLinesForColumn(int ColumnIndex)
		{
            int iMax = 0;
            nmChartElemCtl[] arr1 = (nmChartElemCtl[])ModelColumns[ColumnIndex];
            foreach (nmChartElemCtl CtlModel in arr1)
			{
				int iCount = 0;

                for (int j = ColumnIndex + 1; j < ModelColumns.Count; ++j)
                {
                    nmChartElemCtl[] arr2 = (nmChartElemCtl[])ModelColumns[j];

                    foreach (nmChartElemCtl elem in arr2)
                    {
                        nmProjInfo.nmModelInfo m = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(elem.ElemIndex);

                        foreach (nmProjInfo.nmDataFileInfo dfi in m.InFiles)
                        {
                            foreach (nmProjInfo.nmFileParamInfo nmfpi in dfi.Params)
                            {
                                if (nmProjInfo.nmFileParamType.Transfer == nmfpi.Type)
                                {
									nmProjInfo.nmFileType nmftFileType;

									nmProjInfo.nmFileParamInfo offset = (nmProjInfo.nmFileParamInfo)m_ProjInfo.ElemFromID(nmfpi.RefID);
									nmProjInfo.nmDataFileInfo dfi2 = FindFileByParameter(offset);
                                    
									if ((int)m_ProjInfo.DataFileInfoToModelInfo(dfi2, out nmftFileType).ID == CtlModel.ElemID)
                                        ++iCount;
                                }
                            }
                        }
                    }
                }
                if (iCount > iMax)
                    iMax = iCount;
			}
			return iMax;
		}

		protected void DrawProjOld(nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
		{

			// WholeVisible must be set before DrawModelExe runs, because that method shows file
			// expanders, stores the file rectangles and places the model only in this state.
			// ModelColumns is appended to below, not cleared here.
			state = nmChartState.WholeVisible;

            InitStartStopLabels();

            EnableButton(btnTransfer, true);
            EnableButton(btnParams, true);
            EnableButton(btnFiles, true);

            // The first column starts right of the start label and below the toolbar, with a
            // double margin on each side.
            System.Drawing.Point ptOffset = new Point(2 * _iOffsetLarge + lblStartWidth + RectangleOffset, 2 * _iOffsetLarge + tbrToolBar.Height);
            int iTempOffsetY = ptOffset.Y;

			int iColWidth = 0;
            int iMaxWidth = 0;

            System.Drawing.Point ModelCenter = System.Drawing.Point.Empty;
            Rectangle rc = new Rectangle(ptOffset, new System.Drawing.Size(0, 0));

            // mlCln collects every model placed so far; it is handed to NextModelLevelCln to get
            // the next group and also feeds the loop's exit test.
            nmProjInfo.nmModelInfoCln mlCln = new nmProjInfo.nmModelInfoCln();

            ArrayList arrModelControls    = new ArrayList(12);
		        
            // centers and heights are shared row data: index i holds the row's centre Y and
            // tallest height across all columns, so they must start empty for a new layout.
            centers.Clear();
            heights.Clear();

            #region Calculating Models and Files Maximal Width

            // Collecting all the file elements belonging to each model
            CalculateFileAndModelWidths();

            #endregion

            bool isTopLevel;
            // level counts columns; it starts at -1 so the first pass makes it 0.
            int level = -1;
            TransferDelta = 0;

            nmProjInfo.nmModelInfoCln modelCln = new nmProjInfo.nmModelInfoCln();

            do
            {

                // A null or empty result means no models are left to place, and that break is how
                // the loop normally ends.
                modelCln = nmProjInfo.nmProjInfoCls.NextModelLevelCln(this.m_ProjInfo, mlCln);

                if ((null == modelCln) || (modelCln.Count <= 0))
                    break;

                isTopLevel = true;
                // TransferDelta is recomputed for each column from GetMaxTransferLinesForColumn on
                // the new group, plus 4.
                this.TransferDelta = this.GetMaxTransferLinesForColumn(modelCln, true) + 4;
                iTempOffsetY = ptOffset.Y;

                iColWidth = 0;
                iMaxWidth = 0;
                arrModelControls.Clear();

                nmChartElemCtl[] ModelsArray = new nmChartElemCtl[modelCln.Count]; // Array for ModelColumns AL

                ++level;

                #region Adding level elements
                for (int i = 0; i < modelCln.Count; ++i)
                {

                    // The row index i is passed as DrawModelExe's iLevel and the column number
                    // level as its ColIndex.
                    rc = DrawModelExe(m_ProjInfo.IdToIndex(modelCln[i].ID),
                                            arrModelControls,
                                            new Point(ptOffset.X, iTempOffsetY), i, level, ref ModelCenter, isTopLevel);
                    
                    if (isTopLevel)
					{
                        isTopLevel = false;
					}
					
					// The next model starts below this one's bounds plus a double margin; the
					// centre alignment below can push it lower still.
					iTempOffsetY = iTempOffsetY + (int)rc.Height + 2 * _iOffsetLarge;

                    // iColWidth ends up as the largest model centre X in the column, the line
                    // every model is centred on afterwards; iMaxWidth is the column's rightmost
                    // edge.
                    if (ModelCenter.X > iColWidth) iColWidth = ModelCenter.X;
                    if (rc.Right > iMaxWidth) iMaxWidth = rc.Right;

                    // Saving CHART height for future alignment calcs
                    if (i >= heights.Count)
                    {
                        // heights[i] grows to the tallest model seen at row i in any column; a row
                        // is appended the first time any column reaches it.
                        heights.Add(rc.Height);
                    }
                    else if ((int)heights[i] < rc.Height)
                    {
                        heights[i] = rc.Height;
                    }

                    // Saving Model CENTER for  future alignment calceds
                    // Calculating Y increment
                    if (i >= centers.Count)
                    {
                        // The first model to reach row i sets that row's centre line.
                        centers.Add(ModelCenter.Y);
                    }
                    else if ((int)centers[i] < ModelCenter.Y)
                    {
                        // When this column's model sits lower than the stored centre, the row
                        // centre moves down to it and every later row moves by the same amount,
                        // keeping their spacing; e.g. stored 100 and new 130 give d = 30, and
                        // every row below shifts 30. A model sitting higher leaves the stored
                        // centre as it is.
                        int d = ModelCenter.Y - (int)centers[i];
                        // Refreshing all Centers and Positions
                        for (int j = i + 1; j < centers.Count; ++j)
                        {
                            centers[j] = (int)centers[j] + d;
                        }
                        centers[i] = ModelCenter.Y;

                    }

                    // Calculating Y increment for the Next Model
                    if (i < centers.Count)
                    {
                        // The next model's top is at least half a row height below the row centre
                        // plus a double margin, so rows line up across columns; e.g. centre 130,
                        // height 60 and _iOffsetLarge 10 give 180.
                        int nextTop = (int)centers[i] + (int)heights[i] / 2 + 2 * _iOffsetLarge;
                        if (iTempOffsetY < nextTop)
                            iTempOffsetY = nextTop;
                    }                   
                    // ElemByID looks up the model control just created, so ModelsArray[i] is the
                    // model at row i of this column.
                    ModelsArray[i] = this.ElemByID((int)modelCln[i].ID);
                }
                #endregion
                

                #region  Correct setting Last transers links for Loops

                // Each model is shifted sideways so its centre lies on iColWidth, and the out-file
                // controls of the same model, matched on the first entry of ElemIndex.Indexes,
                // move with it; in-file controls stay where DrawModelExe put them. e.g. a model
                // spanning 200..300 with iColWidth 280 gives d = 30.
                foreach (nmChartElemCtl contr in arrModelControls)
                {
                    if (nmProjInfo.nmProjInfoElemType.Model == contr.ElemIndex.Type)
                    {
                        // Both expanders are shown on every model, whatever its file counts.
                        contr.RightExpanderVisible = true;
                        contr.LeftExpanderVisible = true;
                        int d = iColWidth - (contr.Right + contr.Left) / 2;
                        contr.Left += d;

                        foreach (nmChartElemCtl innerContr in arrModelControls)
                        {
                            if ((innerContr.ElemIndex.Indexes != null) && (contr.ElemIndex.Indexes != null) &&
                                innerContr.ElemIndex.Indexes[0] == contr.ElemIndex.Indexes[0] &&
                                innerContr.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.ModelFileOut)
                            {
                                innerContr.Left += d;
                            }
                        }
                    }
                }

                #endregion

                // The array is stored in row order, which GetColumnIndex, VertMoveModelsRelative
                // and the counters rely on when they index a column by row.
                this.ModelColumns.Add(ModelsArray);
                // The next column begins three margins right of this column's rightmost edge.
                ptOffset.X = iMaxWidth + 3 * _iOffsetLarge;
                // Adding the group marks its models as placed for the next NextModelLevelCln call.
                // The while test still holds when exactly all models are placed, so the loop
                // actually ends through the empty-result break.
                mlCln.AddRange(modelCln);

            } while (mlCln.Count <= this.m_ProjInfo.Models.Count);

            #region Sets Text Width to Each Control

            // Every element control on pnlMain gets a shared width measured earlier: models use
            // the model width, and every other element type uses the file width.
            foreach (Control ctl in this.pnlMain.Controls)
            {
                if (ctl as nmChartElemCtl != null)
                {
                    nmChartElemCtl nmctl = (nmChartElemCtl)ctl;

                    if(nmctl.ElemIndex.Type == nmProjInfo.nmProjInfoElemType.Model)
                    {
                        nmctl.TextWidth = _iMaxModelWidth;
                    }
                    else
                    {
                        nmctl.TextWidth = _iMaxFileWidth;
                    }
                }
            }
            #endregion

            this.AddGhostLabel();

			// Reset flags on Chart redraw
			btnFiles.Pushed = false;

        }

        /// <summary>
        /// Returns the first element control on pnlMain whose ElemID equals elemId, hidden ones
        /// included, or null for ID 0 or when none matches.
        /// </summary>
        private nmChartElemCtl FindElem(uint elemId)
        {
            if (0 == elemId)
                return null;

            foreach (Control contr in this.pnlMain.Controls)
            {
                if (contr as nmChartElemCtl != null)
                {
                    nmChartElemCtl ec = (nmChartElemCtl)contr;

                    if (ec.ElemID == (int)elemId)
                        return ec;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the visible element with the given ID and clears every other selection. If no
        /// visible match exists and the ID names a file or file parameter, the owning model is
        /// expanded on the side that holds the file, and the call repeats with the file's ID so the
        /// file, now shown, gets selected. ID 0 returns at once and leaves selections unchanged.
        /// </summary>
        protected void SelectElem(uint uiElemID)
        {
			if(0 == uiElemID)
				return;
            
            bool bFound = false;

            foreach (Control contr in this.pnlMain.Controls)
            {
                if (contr as nmChartElemCtl != null)
                {
                    nmChartElemCtl ec = (nmChartElemCtl)contr;

                    // Hidden controls with the ID are deselected like the rest, so a hidden match
                    // falls through to the expansion steps. This loop deselects every control even
                    // when no match turns up.
                    if ((((nmChartElemCtl)contr).ElemID == uiElemID) && contr.Visible)
                    {
                        ec.Selected = true;
                        bFound = true;
                    }
                    else
                    {
                        ec.Selected = false;
                    }
                }
            }
            
            if (true == bFound)
            {
                return;
            }
                    
            // _SelectElem is true only during the expansion below; the nested call made there
            // stops here if its element still isn't visible, so recursion goes at most one level
            // deep.
            if (_SelectElem)
            {
                // Preventing re-entrant
                return;
            }

            _SelectElem = true;

            nmProjInfo.nmProjInfoElemType elType = this.m_ProjInfo.IdToElemType(uiElemID);

            if ((nmProjInfo.nmProjInfoElemType.ModelFileInParam == elType) || (nmProjInfo.nmProjInfoElemType.ModelFileOutParam == elType))
            {
                nmProjInfo.nmModelInfo nmmi;
                nmProjInfo.nmDataFileInfo nmfi;
                // IdToFileParam returns the parameter and, through out arguments, the model and
                // the file that own it.
                nmProjInfo.nmFileParamInfo nmfpi = this.m_ProjInfo.IdToFileParam(uiElemID, out nmmi, out nmfi);

                nmChartElemCtl ctlModel = this.ElemByID((int)nmmi.ID);
                
                // Without a model control nothing can be expanded; the flag must be cleared on
                // this early exit, or every later call would stop at the re-entrance check.
                if (null == ctlModel)
                {
                    _SelectElem = false;
                    return;
                }
                
                
                // An In parameter lives in a left-side file and an Out parameter in a right-side
                // file, so only that side is expanded.
                if ((nmProjInfo.nmFileParamType.In == nmfpi.Type) &&
                    (false == ctlModel.LeftExpanded))
                    ctlModel.LeftExpanded = true;

                if ((nmProjInfo.nmFileParamType.Out == nmfpi.Type) &&
                    (false == ctlModel.RightExpanded))
                    ctlModel.RightExpanded = true;

				// A parameter has no control of its own, so the file holding it is selected
				// instead, and m_uiSelectedID records the file's ID.
				this.m_uiSelectedID = nmfi.ID;
                this.SelectElem(this.m_uiSelectedID);
                
            }

			// This test also runs after the parameter branch, but a parameter type never matches
			// it, so at most one branch runs.
			if ((nmProjInfo.nmProjInfoElemType.ModelFileIn == elType) ||
                (nmProjInfo.nmProjInfoElemType.ModelFileOut == elType))
            {
				nmProjInfo.nmDataFileInfo nmdfi = (nmProjInfo.nmDataFileInfo)m_ProjInfo.ElemFromID(uiElemID);
				nmProjInfo.nmModelInfo nmmi = this.m_ProjInfo.DataFileInfoToModelInfo(nmdfi);

                nmChartElemCtl ctlModel = this.ElemByID((int)nmmi.ID);

                if (null == ctlModel)
                {
                    _SelectElem = false;
                    return;
                }

                // Finding the file through GetItem among the in files or the out files tells which
                // side to expand; a file found in both lists expands both sides.
                if ((null != nmmi.InFiles.GetItem(nmdfi.ID)) && (false == ctlModel.LeftExpanded))
                    ctlModel.LeftExpanded = true;

                if ((null != nmmi.OutFiles.GetItem(nmdfi.ID)) && (false == ctlModel.RightExpanded))
                    ctlModel.RightExpanded = true;

                this.m_uiSelectedID = nmdfi.ID;
                // The nested call passes the same ID, now with the file shown, and stops at the
                // guard if it still isn't visible.
                this.SelectElem(this.m_uiSelectedID);
            }
			_SelectElem = false;
        }

        #region Auxilary Methods
        /// <summary>
        /// Measures the widest model name and the widest file name, each as shortened by
        /// GetEliminatedText, with an auto-sized Label that is disposed afterwards. Loop models
        /// contribute only their names, since DrawModelExe draws no files for them. With no project
        /// the stored widths stay as they were; an exception stops the measuring and keeps the
        /// widths found so far.
        /// </summary>
        protected void CalculateFileAndModelWidths()
        {
            if (null == m_ProjInfo)
            {
                return;
            }

            try
            {

                // Both maxima restart at zero so widths from an earlier project don't carry over.
                _iMaxModelWidth = 0;
                _iMaxFileWidth = 0;

                using (Label lbl = new Label())
                {
                    lbl.AutoSize = true;

                    foreach (nmProjInfo.nmModelInfo m in m_ProjInfo.Models)
                    {
                        lbl.Text = GetEliminatedText(m.Name, nmChartElemCtl.MAX_MODEL_TEXT_LEN, nmChartElemCtl.FILLER);
                        if (_iMaxModelWidth < lbl.Width)
                            _iMaxModelWidth = lbl.Width;

                        if (false == m.isLoop)
                        {
                            foreach (nmProjInfo.nmDataFileInfo dfi in m.InFiles)
                            {
                                lbl.Text = GetEliminatedText(dfi.Name, nmChartElemCtl.MAX_FILE_TEXT_LEN, nmChartElemCtl.FILLER);


                                if (_iMaxFileWidth < lbl.Width)
                                    _iMaxFileWidth = lbl.Width;
                            }

                            foreach (nmProjInfo.nmDataFileInfo dfi in m.OutFiles)
                            {
                                lbl.Text = GetEliminatedText(dfi.Name, nmChartElemCtl.MAX_FILE_TEXT_LEN, nmChartElemCtl.FILLER);
                                
                                if (_iMaxFileWidth < lbl.Width)
                                    _iMaxFileWidth = lbl.Width;
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Returns the lowest point (largest Y) of all PolyLine objects in lines, or 0 for an empty
		/// list; every entry must be a PolyLine or the cast throws.
		/// </summary>
		protected int GetMaxLinesY(System.Collections.ArrayList lines)
		{
			int iMaxY = 0;

			foreach (object obj in lines)
			{
				int iCurrMaxY = ((PolyLine)obj).GetMaxY();
				if (iCurrMaxY > iMaxY)
					iMaxY = iCurrMaxY;
			}
			return iMaxY;
		}

        /// <summary>
        /// Width spanned by displayed element controls, from the leftmost Left to the rightmost
        /// Right; e.g. controls at 40..300 and 120..560 give 520. Hidden controls are ignored.
        /// iLeft starts at the client width and iRight at 0, so with nothing displayed the result
        /// is the negative client width.
        /// </summary>
        protected int GetPictureWidth()
        {
            int iLeft           = this.pnlMain.ClientSize.Width;
            int iRight          = 0;
            nmChartElemCtl ctlT = null;            

            foreach (Control ctl in pnlMain.Controls)
            {
            
                if (ctl as nmChartElemCtl != null)
                {
                    ctlT = (nmChartElemCtl)ctl;
                    if( !ctlT.Display )
                        continue;


                    if (ctlT.Left < iLeft)
                        iLeft = ctlT.Left;
                    if (ctlT.Right > iRight)
                        iRight = ctlT.Right;
                }
            }

            return iRight - iLeft;
        }

        /// <summary>
        /// True when the space left after both labels and the picture exceeds a double margin; e.g.
        /// client 1000, labels of 80 each and a 600 picture leave 240.
        /// </summary>
        protected bool IsAlignmentNeeded()
        {
            // Left Label + Right Label + Space
            return pnlMain.ClientSize.Width  - lblStartWidth - lblStopWidth - GetPictureWidth() > 2 * _iOffsetLarge;
        }

        /// <summary>
        /// Width used for centring. Without bottomScroll it is the client width. In full view, when
        /// bottomScroll's right edge reaches the client edge or beyond, that edge is used instead.
        /// </summary>
        private int ScrollAreaWidth
        {
            get
            {
                if (null == bottomScroll)
                {
                    return pnlMain.ClientSize.Width;
                }

                if( false == ShortView )
                {
                    if (pnlMain.ClientSize.Width <= bottomScroll.Right)
                    {
                        return bottomScroll.Right;
                    }
                }
                return pnlMain.ClientSize.Width;
            }
        }

        /// <summary>
        /// Returns the X where the chart's left edge should go: just right of the start label when
        /// the picture is wider than the room between the labels, otherwise centred in the scroll
        /// area, e.g. an area of 1000 and a picture of 600 give 200.
        /// </summary>
        protected int GetInitialModelsPosition()
        {
            int iCtlMaxX      = GetPictureWidth();
            int PresentOffset = ScrollAreaWidth - this.lblStartWidth - this.lblStopWidth - 2 * this._iOffsetLarge;

            // In full view AutoScrollPosition.X, which WinForms reports as zero or negative when
            // scrolled, turns the left start into current client coordinates.
            if (PresentOffset < iCtlMaxX)
            {
                // Fit the Chart, Start at left
                return lblStartWidth + _iOffsetLarge + (ShortView ? 0 : pnlMain.AutoScrollPosition.X);
            }
            else
            {   // Start at center
                return (this.ScrollAreaWidth - iCtlMaxX) / 2;
            }
        }

        /// <summary>
        /// Shifts every model control in ModelColumns by (dx, dy); MoveModel carries each model's
        /// file controls along, and nothing happens when there are no columns.
        /// </summary>
        private void MoveModels(int dx, int dy)
        {
            if( ModelColumns.Count <= 0 )
                return;


            foreach (object obj in this.ModelColumns)
            {
                nmChartElemCtl[] arr = (nmChartElemCtl[])obj;

                foreach (nmChartElemCtl ctl in arr)
                    this.MoveModel(ctl, dx, dy);
            }
        }

        /// <summary>
        /// Moves the whole chart sideways so its left edge, taken from the first model of the first
        /// column, lands at GetInitialModelsPosition. If that target falls left of the start label,
        /// short view clamps it to just right of the label and full view leaves the chart in place;
        /// e.g. edge 150, target 90 and limit 120 give a shift of -30 in short view.
        /// </summary>
        protected void AlignCenterModels()
        {
            if (ModelColumns.Count <= 0)
            {
                return;
            }

            nmChartElemCtl ctlModel = ((nmChartElemCtl[])ModelColumns[0])[0];

            int curr_x = GetColumnEdge(ctlModel);
            int new_x  = GetInitialModelsPosition();

            // resultStart is the leftmost allowed edge: one margin right of the start label.
            int resultStart        = lblStartWidth + _iOffsetLarge;

            
            int delta_x     = new_x - curr_x;
            

            if (new_x < resultStart)
            {
                if (ShortView)
                {
                    delta_x = resultStart - curr_x;
                }
                else
                {
                    return;
                }
            }
            
            if (0 == delta_x)
                return;

            MoveModels(delta_x, 0);
        }

        /// <summary>
        /// Left edge of a column, seen from one of its controls. An in-file control gives its own
        /// Left. For a model, the widest in-file rectangle in its column is found, and the edge
        /// lies that far left of the model when any model in the column is expanded on the left,
        /// otherwise at the model's Left. Right expansion does not change the result, since both
        /// branches with bLeft give the same value.
        /// </summary>
        protected int GetColumnEdge(nmChartElemCtl ctlModel)
        {
            if (nmProjInfo.nmProjInfoElemType.ModelFileIn == ctlModel.ElemIndex.Type )
            {
                return ctlModel.Left;
            }

            int iWidth = ctlModel.InFilesRectangle.Width;
            // ColumnIndex must already be set, as DrawModelExe does, and be valid for
            // ModelColumns.
            nmChartElemCtl[] arr_ctlModel = (nmChartElemCtl[])ModelColumns[ctlModel.ColumnIndex];                     

            foreach (nmChartElemCtl ctl in arr_ctlModel)
            {
                if (ctl.InFilesRectangle.Width > iWidth)
                    iWidth = ctl.InFilesRectangle.Width;
            }

            bool bLeft = false;
            bool bRight = false;
            
            foreach (nmChartElemCtl ctl in arr_ctlModel)
            {
                if (ctl.LeftExpanded) bLeft = true;
                if (ctl.RightExpanded) bRight = true;
            }

            int x;
            if (bLeft && !bRight)
                x = ctlModel.Left - iWidth;
            else
                if (!bLeft && bRight)
                    x = ctlModel.Left;
                else
                    if (bLeft && bRight)
                        x = ctlModel.Left - iWidth;
                    else
                        x = ctlModel.Left;

            return x;
        }

        /// <summary>
        /// Spacing needed between models for transfer circles: the largest number of in files with
        /// a transfer file held by any one model, times circle radius plus line width, plus 12.
        /// With 3 such files the result is 3 * (Radius + FileTransferLineWidth) + 12; with none it
        /// is 12.
        /// </summary>
        protected int GetMinDistanceBetweenModels()
        {
            int iIntersections = 0;
            int iCurr         = 0;

            foreach (nmModelInfo m in m_ProjInfo.Models)
            {
                iCurr = 0;
                foreach (nmDataFileInfo dfi in m.InFiles)
                {
                    if (dfi.nmdfiTransferFile != null)
                        ++iCurr;
                }
                if (iCurr > iIntersections)
                    iIntersections = iCurr;
            }

            return (nmCircle.Radius + PolyLine.FileTransferLineWidth) * iIntersections + 12;// Space between two circles + 2 x radius + safe net
        }
        #endregion

        #region New Parameter Linkage Shows


        #region Utility methods

        /// <summary>
        /// Shortens text longer than MaxLenth to exactly MaxLenth characters ending in filler; e.g.
        /// 30 characters, MaxLenth 20 and a 3-character filler keep the first 17 and append the
        /// filler. Null and short text come back unchanged. MaxLenth must be at least the filler
        /// length or Substring throws.
        /// </summary>
        string GetEliminatedText(string text, int MaxLenth, string filler)
        {
            if (text != null && text.Length > MaxLenth)
            {
                text = text.Substring(0, MaxLenth - filler.Length) + filler;
            }
            return text;
        }

        /// <summary>
        /// True when the file has any Transfer parameter or is itself fed by a transfer file; the
        /// parameter scan stops at the first hit.
        /// </summary>
        protected bool FileContainsTransfer(nmProjInfo.nmDataFileInfo nmdfi)
        {
            bool retVal = false;
            foreach (nmProjInfo.nmFileParamInfo nmfpi in nmdfi.Params)
			{
				if (nmProjInfo.nmFileParamType.Transfer == nmfpi.Type)
				{
					retVal = true;
					break;
				}
			}
			retVal = retVal || (null != nmdfi.nmdfiTransferFile);
			return retVal;
		}
		#endregion

        #region  Expanding files

        #region Show Hide Files

        /// <summary>
        /// Shows a model's in files (IsLeft) or out files beside it. The offset that brings the
        /// first file to its target spot is applied to every file, so the stack keeps its inner
        /// layout; e.g. first file Left 10, model Left 300 and in-file width 120 give dx = -170,
        /// and every file moves 170 right. Loop models, empty sides and a first file without a
        /// control change nothing.
        /// </summary>
        protected void ShowFiles(nmChartElemCtl ctlModel, bool IsLeft)
        {
            nmChartElemCtl ctl;
            nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)this.m_ProjInfo.ElemFromIndex(ctlModel.ElemIndex);
            nmProjInfo.nmDataFileInfoCln nmdfic = IsLeft ? nmmi.InFiles : nmmi.OutFiles;

            if ((nmdfic.Count == 0) || nmmi.isLoop)
                return;

            ctl = ElemByID((int)nmdfic[0].ID);
            if (ctl == null) return;

            int dx, dy;

            if (IsLeft)
            {
                dx = ctl.Left - ctlModel.Left + ctlModel.InFilesRectangle.Width;
                // The stored row centre is in layout coordinates; adding AutoScrollPosition.Y
                // converts it to the scrolled client position, and subtracting half the file
                // rectangle's height centres the stack on the row. centers must already hold an
                // entry for the model's Level.
                dy = ctl.Top - ((int)centers[ctlModel.Level] - ctlModel.InFilesRectangle.Height / 2 + pnlMain.AutoScrollPosition.Y);
            }
            else
            {
                // Out files go one margin right of the model.
                dx = ctl.Left - ctlModel.Right - _iOffsetLarge;
                dy = ctl.Top - ((int)centers[ctlModel.Level] - ctlModel.OutFilesRectangle.Height / 2 + pnlMain.AutoScrollPosition.Y);
            }

            for (int i = 0; i < nmdfic.Count; i++)
            {
                ctl = ElemByID((int)nmdfic[i].ID);
                if (ctl != null)
                {
                    Point pt = ctl.Location;
                    pt.Offset(-dx, -dy);
                    ctl.Location = pt;
                    ctl.Display = true;
                }
            }
        }

        /// <summary>
        /// Hides a model's in files or out files without moving them; a file that shows an expander
        /// has the expander on the same side set to collapsed first. Loop models and empty sides
        /// are skipped.
        /// </summary>
        protected void HideFiles(nmChartElemCtl ctlModel, bool IsLeft)
        {
            nmChartElemCtl ctl;
            nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)this.m_ProjInfo.ElemFromIndex(ctlModel.ElemIndex);
            nmProjInfo.nmDataFileInfoCln nmdfic = IsLeft ? nmmi.InFiles : nmmi.OutFiles;

            if ((nmdfic.Count == 0) || nmmi.isLoop)
                return;

            for (int i = 0; i < nmdfic.Count; i++)
            {
                ctl = ElemByID((int)nmdfic[i].ID);
                if (ctl != null)
                {
                    if (ctl.LeftExpanderVisible || ctl.RightExpanderVisible)
                    {
                        ctl.SetExpanderState(IsLeft, false);
                    }
                    ctl.Display = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Offsets the control of each file in files by (dx, dy); files without a control are
        /// skipped.
        /// </summary>
        protected void MoveFiles(nmProjInfo.nmDataFileInfoCln files, int dx, int dy)
        {
            System.Drawing.Point pt;

            foreach (nmProjInfo.nmDataFileInfo nmdfi in files)
            {
                nmChartElemCtl ctlFile = this.ElemByID((int)nmdfi.ID);

                if (null != ctlFile)
                {
                    pt = ctlFile.Location;
                    pt.Offset(dx, dy);
                    ctlFile.Location = pt;
                }
            }
        }
        #endregion

        #region Moving Models and Stuff
        /// <summary>
        /// Moves a model control and the file controls that go with it; loop models and models
        /// without a project entry move alone. Both sides move when both are expanded and only in
        /// files when just the left is, otherwise out files, even when neither side is expanded.
        /// Collapsed in files stay behind; ShowFiles places them relative to the model when they
        /// are shown again.
        /// </summary>
        protected void MoveModel(nmChartElemCtl ctlModel, int dx, int dy)
        {
            System.Drawing.Point pt = ctlModel.Location;
            pt.Offset(dx, dy);
            ctlModel.Location = pt;

			nmProjInfo.nmModelInfo nmmi = (nmProjInfo.nmModelInfo)this.m_ProjInfo.ElemFromIndex(ctlModel.ElemIndex);

            if (null == nmmi)
            {
                return;
            }
            if (nmmi.isLoop) 
            {
                return;
            }

            if (ctlModel.LeftExpanded && ctlModel.RightExpanded)
            {
                MoveFiles(nmmi.InFiles, dx, dy);
                MoveFiles(nmmi.OutFiles, dx, dy);
            }
            else if (ctlModel.LeftExpanded)
            {
                MoveFiles(nmmi.InFiles, dx, dy);
            }
            else
            {
                MoveFiles(nmmi.OutFiles, dx, dy);
            }
        }

        /// <summary>
        /// True when any model in the column is expanded on either side; an out-of-range index
        /// gives false.
        /// </summary>
        protected bool ExistsExpandedModelInColumn(int colIndex)
        {
            if (colIndex < 0 || colIndex >= ModelColumns.Count)
                return false;

            bool retVal = false;

            foreach (nmChartElemCtl nmctl in (nmChartElemCtl[])ModelColumns[colIndex])
            {
                if (nmctl.LeftExpanded || nmctl.RightExpanded)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds the column whose entry at the model's row is this exact control, comparing
        /// references; returns -1 when no column holds it.
        /// </summary>
        protected int GetColumnIndex(nmChartElemCtl ctlModel)
        {
            for (int i = 0; i < ModelColumns.Count; i++)
            {
                nmChartElemCtl[] arr = (nmChartElemCtl[])ModelColumns[i];
                if (ctlModel.Level < arr.Length && ctlModel == arr[ctlModel.Level])
                {
                    return i;
                }
            }
            return -1;
        }

        #region Obsolete MoveModelsRelative
        /// <summary>
        /// Shifts columns sideways to make or remove room for a model's file stack; if another
        /// model in the same column is already expanded on that side, the room exists and nothing
        /// moves. Expanding left moves the model's own column and every later one, expanding right
        /// only the later ones. e.g. in files 140 wide on a model in column 2 of 4 move columns 2
        /// and 3 by +140, and collapsing moves them by -140.
        /// </summary>
        protected void HorMoveModelsRelative(nmChartElemCtl ctlModel, bool IsExpanding, bool IsLeft)
        {
            bool Mover = true;
            int maxColumnIndex = GetColumnIndex(ctlModel);

            if (maxColumnIndex < 0)
            {
                return;
            }

            foreach (nmChartElemCtl nmctl in (nmChartElemCtl[])ModelColumns[maxColumnIndex])
            {
                if (nmctl != ctlModel)
                {
                    if ((IsLeft && nmctl.LeftExpanded) || (IsLeft == false && nmctl.RightExpanded))
                    {
                        Mover = false;

                        break;
                    }
                }
            }

            if (Mover == false)
                return;

            // Loop models have no files on the chart, so their offset is 0 and the columns stay
            // put.
            int iOffset = m_ProjInfo.ModelFromIndex(ctlModel.ElemIndex).isLoop ? 0 :
                IsLeft ? ctlModel.InFilesRectangle.Width : ctlModel.OutFilesRectangle.Width;
            
            // Applying MoveOffset
            if (false == IsExpanding)
            {
                iOffset = -iOffset;
            }

            
            // Now move
            for (int i = IsLeft ? maxColumnIndex : maxColumnIndex + 1; i < ModelColumns.Count; ++i)
            {
                foreach (nmChartElemCtl nmctl in (nmChartElemCtl[])ModelColumns[i])
                {
                    MoveModel(nmctl, iOffset, 0);
                }
            }
        }

        /// <summary>
        /// Moves rows when a model's file stack is taller than its row. For a non-loop model every
        /// branch compares the rectangle of the side being changed; they differ only for loop
        /// models, where the last branch uses an empty rectangle. MoveOffset is half the excess:
        /// the model's row moves by it in every column, lower rows by twice it. e.g. a 200-high
        /// stack in a 120 row gives 40 and 80; an odd excess loses a pixel to integer division.
        /// </summary>
        protected void VertMoveModelsRelative(nmChartElemCtl ctlModel, bool IsExpanding, bool IsLeft)
        {
            bool bCheck = false;
            Rectangle rcFilesRect = m_ProjInfo.ModelFromIndex(ctlModel.ElemIndex).isLoop ? Rectangle.Empty: (IsLeft ? ctlModel.InFilesRectangle : ctlModel.OutFilesRectangle);
            
            int MoveOffset;
            if (IsLeft && ctlModel.RightExpanded)
            {
                bCheck = ctlModel.InFilesRectangle.Height > Convert.ToInt32(heights[ctlModel.Level]);
                MoveOffset = (ctlModel.InFilesRectangle.Height - Convert.ToInt32(heights[ctlModel.Level])) / 2;
            }
            else
                if (!IsLeft && ctlModel.LeftExpanded)
                {
                    bCheck = ctlModel.OutFilesRectangle.Height > Convert.ToInt32(heights[ctlModel.Level]);
                    MoveOffset = (ctlModel.OutFilesRectangle.Height - Convert.ToInt32(heights[ctlModel.Level])) / 2;
                }
                else
                {
                    bCheck = rcFilesRect.Height > Convert.ToInt32(heights[ctlModel.Level]);
                    MoveOffset = (rcFilesRect.Height - Convert.ToInt32(heights[ctlModel.Level])) / 2;
                }
            
            // A stack no taller than the row fits, so nothing moves.
            if (!bCheck)
                return;

            // Applying MoveOffset
            if (false == IsExpanding)
            {
                MoveOffset = -MoveOffset;
            }


            // Each column is indexed by row, so the same index picks the matching model in every
            // column; columns too short for the row are skipped.
            foreach (nmChartElemCtl[] nmctls in ModelColumns)
            {
                // Moving The Head Of Each Column
                if (ctlModel.Level < nmctls.Length)
                {
                    MoveModel(nmctls[ctlModel.Level], 0, MoveOffset);
                }

                // Double Moving That Piece of Columns that Follow after ExpandedModel.
                for (int i = ctlModel.Level + 1; i < nmctls.Length; ++i)
                {
                    MoveModel(nmctls[i], 0, MoveOffset * 2);
                }
            }

            // Update Centers and Heights
            centers[ctlModel.Level] = Convert.ToInt32(centers[ctlModel.Level]) + MoveOffset;

            // centers follows the controls: this row's centre moved by MoveOffset above, and every
            // lower row moves by twice it.
            for (int i = ctlModel.Level + 1; i < centers.Count; ++i)
            {
                centers[i] = (int)centers[i] + MoveOffset * 2;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Draws Model
        /// </summary>
        /// <param name="nmpieiIndex">ProjInfoElemIndex</param>
        /// <param name="alControls">Optional, control list to store drawing results</param>
        /// <param name="ptOffset">Point to draw</param>
        /// <param name="iLevel">Row number of a flowchart</param>
        /// <param name="ModelCenter">Out modelDraw center</param>
        /// <returns>modelDraw bounding rectangle</returns>
        protected System.Drawing.Rectangle DrawModelExe(nmProjInfo.nmProjInfoElemIndex nmpieiIndex, ArrayList alControls, System.Drawing.Point ptOffset, int iLevel, int ColIndex, ref System.Drawing.Point ModelCenter, bool bTopLevel)
        {
            // nmpieiIndex must name a model; the cast assumes it.
            nmProjInfo.nmModelInfo nmmiDrawing = (nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(nmpieiIndex);
            System.Drawing.Rectangle rc = System.Drawing.Rectangle.Empty;

            System.Drawing.Rectangle rcInFilesInner;
            System.Drawing.Rectangle rcOutFilesInner;


            System.Drawing.Point ptOffsetTemp = ptOffset;
			
            // iOffsetY is the running top for the next file in a stack, starting at the cell's
            // top.
            int iOffsetY = ptOffsetTemp.Y;
            int iColumnWidth = 0, iInFilesHeight = 0;
            
            // Creating Left (In) Files
            nmChartElemCtl[] arr_CtlModelInFiles = new nmChartElemCtl[nmmiDrawing.InFiles.Count];
            rcInFilesInner = System.Drawing.Rectangle.Empty;


            // Loop models get no file controls, so their file rectangles stay empty.
            if (false == nmmiDrawing.isLoop)
            {
                for (int i = 0; i < nmmiDrawing.InFiles.Count; ++i)
                {
                    nmProjInfo.nmDataFileInfo proj_info = nmmiDrawing.InFiles[i];
                    nmChartElemCtl ctlFileIn = this.AddElem(proj_info.ID, false, nmChartElemArrows.None, false);

                    // All Left files hides Left Expander
                    ctlFileIn.LeftExpanderVisible = false;

                    ctlFileIn.Level = iLevel;
                    ctlFileIn.ColumnIndex = ColIndex;
                    ctlFileIn.TextWidth = _iMaxFileWidth;
                    // The file is marked Deleted when SafeFileExists reports it missing for this
                    // model.
                    ctlFileIn.ElemVerb3State = nmProjInfoCls.SafeFileExists(nmmiDrawing, proj_info) ? FileAvailability.Available : FileAvailability.Deleted;
                    ctlFileIn.ElemVerb3Visible = true;
                    ctlFileIn.FileTransfer = (null != proj_info.nmdfiTransferFile);

                    // A file that takes part in any transfer shows its left expander, but only in
                    // WholeVisible state.
                    if (FileContainsTransfer(proj_info) && this.state == nmChartState.WholeVisible)
                    {
                        ctlFileIn.LeftExpanderVisible = true;
                    }

                    if (ctlFileIn.Width > iColumnWidth)
                    {
                        iColumnWidth = ctlFileIn.Width;
                    }

                    // Files stack top to bottom with a 2-pixel gap; e.g. a 20-high file at 50 puts
                    // the next at 72.
                    ctlFileIn.Top = iOffsetY;
                    // Increasing Offset Y
                    iOffsetY = ctlFileIn.Top + ctlFileIn.Height + 2;
                    // Rectangle.Empty marks that no file has been added yet; the first file's
                    // bounds start the union.
                    if (System.Drawing.Rectangle.Empty == rcInFilesInner)
                    {
                        rcInFilesInner = ctlFileIn.Bounds;
                    }
                    else
                    {
                        rcInFilesInner = System.Drawing.Rectangle.Union(rcInFilesInner, ctlFileIn.Bounds);
                    }

                    arr_CtlModelInFiles[i] = ctlFileIn;
                }

                // iInFilesHeight covers the whole stack including the trailing gap; e.g. three
                // 20-high files give 66.
                iInFilesHeight = iOffsetY - ptOffsetTemp.Y;

                // Adjusting Left Margin
                foreach (nmChartElemCtl ctl in arr_CtlModelInFiles)
                {
                    // In files are right-aligned to the widest one, so their right edges line up
                    // against the model.
                    ctl.Left = ptOffsetTemp.X + iColumnWidth - ctl.Width;
                    if (System.Drawing.Rectangle.Empty == rc)
                    {
                        rc = ctl.Bounds;
                    }
                    else
                    {
                        rc = System.Drawing.Rectangle.Union(rc, ctl.Bounds);
                    }
                }
                if (null != alControls)
                {
                    alControls.AddRange(arr_CtlModelInFiles);
                }

                // The rectangle's width becomes the column width plus one margin, the span from
                // the column's left edge to the model; this is what gets stored as the model's
                // InFilesRect.
                rcInFilesInner.Width = iColumnWidth + this._iOffsetLarge;
            }


            #region MODEL Adding

            nmChartElemCtl ctlModel = this.AddElem(nmmiDrawing.ID, false, nmChartElemArrows.Left, false);

            ctlModel.SetAproximationChecked(nmmiDrawing.ApproximationModel.Use, false);
            ctlModel.TextWidth = this._iMaxModelWidth;
            // The model sits one margin right of the in-file column; with no in files iColumnWidth
            // is 0.
            ctlModel.Left = ptOffsetTemp.X + iColumnWidth + this._iOffsetLarge;

            // Centres the model on the in-file stack: Top = Y + (stack height - model height) / 2
            // - 1; e.g. Y 50, stack 90 and model 30 give 79.
            ctlModel.Top = ptOffsetTemp.Y - (ptOffsetTemp.Y - iOffsetY + ctlModel.Height) / 2  - 1;
            
            ctlModel.Level = iLevel;
            ctlModel.ColumnIndex = ColIndex;
            ctlModel.Display = true;

            ctlModel.ElemVerb3State = nmProjInfoCls.SafeFileExists(nmmiDrawing, null) ? FileAvailability.Available : FileAvailability.Deleted;
            ctlModel.ElemVerb3Visible = true;

            if (null != alControls)
            {
                alControls.Add(ctlModel);
            }

            rc = Rectangle.Union(rc, ctlModel.Bounds);
            #endregion

            if (false == nmmiDrawing.isLoop)
            {
                // Creating Right (Out) Files
                iOffsetY            = ptOffsetTemp.Y;
                // Out files restart at the cell's top with a fresh column width.
                iColumnWidth        = 0;
                nmChartElemCtl[] arr_CtlModelOutFiles = new nmChartElemCtl[nmmiDrawing.OutFiles.Count];
                rcOutFilesInner = Rectangle.Empty;

                for (int i = 0; i < nmmiDrawing.OutFiles.Count; ++i)
                {
                    // Creating Right Files
                    
                    nmProjInfo.nmDataFileInfo proj_info = nmmiDrawing.OutFiles[i];
                    nmChartElemCtl ctlFileOut = this.AddElem(proj_info.ID, false, nmChartElemArrows.Left, false);

                    ctlFileOut.LeftExpanderVisible    = false; // All Left files hides Left Expander
                    ctlFileOut.ElemVerb3State         = nmProjInfoCls.SafeFileExists(nmmiDrawing, proj_info) ? FileAvailability.Available : FileAvailability.Deleted;
                    ctlFileOut.ElemVerb3Visible       = true;
                    ctlFileOut.Level                  = iLevel;
                    ctlFileOut.ColumnIndex            = ColIndex;
                    ctlFileOut.TextWidth              = _iMaxFileWidth;           
                    
                    if( FileContainsTransfer(proj_info) && this.state == nmChartState.WholeVisible )
                    {
                        ctlFileOut.RightExpanderVisible = true;
                    }

                    if (ctlFileOut.Width > iColumnWidth )
                    {
                        iColumnWidth = ctlFileOut.Width;
                    }

                    ctlFileOut.Top = iOffsetY;
                    // Increasing Offset Y
                    iOffsetY = ctlFileOut.Top + ctlFileOut.Height + 2;
                    if (Rectangle.Empty == rcOutFilesInner)
                    {
                        rcOutFilesInner = ctlFileOut.Bounds;
                    }
                    else
                    {
                        rcOutFilesInner = Rectangle.Union(rcOutFilesInner, ctlFileOut.Bounds);
                    }

                    arr_CtlModelOutFiles[i] = ctlFileOut;
                }

                // iOutFilesHeight is measured like iInFilesHeight, gap included, so the two stacks
                // can be compared directly.
                int iOutFilesHeight = iOffsetY - ptOffset.Y;
                if (ptOffset.Y < iOffsetY)
                    ptOffset.Y = iOffsetY;
                rcOutFilesInner.Width = iColumnWidth + this._iOffsetLarge;

                // The file rectangles are stored on the model only in WholeVisible state and only
                // for non-loop models.
                if (nmChartState.WholeVisible == state)
                {
                    ctlModel.InFilesRect = rcInFilesInner;
                    ctlModel.OutFilesRect = rcOutFilesInner;
                }

                // Half the height difference centres the shorter stack on the taller one: a
                // positive value lowers the out files, a negative one lowers the in files and the
                // model; e.g. stacks of 90 and 40 lower the out files by 25.
                int iMoveOffsetY = (iInFilesHeight - iOutFilesHeight) / 2;

                // Adjusting Left Margin
                foreach (nmChartElemCtl ctl in arr_CtlModelOutFiles)
                {
                    // Out files line up on their left edges, one margin right of the model.
                    ctl.Left = ctlModel.Right + _iOffsetLarge;
                    if (iMoveOffsetY > 0)
                    {
                        ctl.Top = ctl.Top + iMoveOffsetY;
                    }
                    if (Rectangle.Empty == rc)
                    {
                        rc = ctl.Bounds;
                    }
                    else
                    {
                        rc = Rectangle.Union(rc, ctl.Bounds);
                    }
                }

                if (iMoveOffsetY < 0)
                {
                    foreach (nmChartElemCtl ctl in arr_CtlModelInFiles)
                    {
                        ctl.Top = ctl.Top - iMoveOffsetY;
                    }
                    ctlModel.Top = ctlModel.Top - iMoveOffsetY;
                }

                if (null != alControls)
                {
                    alControls.AddRange(arr_CtlModelOutFiles);
                }
            }

            // In WholeVisible state the model is finally placed at the cell origin ptOffsetTemp,
            // replacing the centred position found above; the file controls keep theirs.
            if (nmChartState.WholeVisible == state)
            {
                ctlModel.Location = ptOffsetTemp;
            }

                // ModelCenter and the returned rectangle both come from the model control's final
                // position, so the caller spaces rows by the model's bounds and not by the file
                // stacks.
                ModelCenter = new System.Drawing.Point((ctlModel.Right + ctlModel.Left) / 2, ctlModel.Top + ctlModel.Height / 2);
            return ctlModel.Bounds;
        }

        #endregion

        #region Array Arrows Methods
        /// <summary>
        /// Sets which arrows a control shows; a null control is ignored.
        /// </summary>
        protected void ArrowsVisibleSet(nmChartElemCtl ctl, nmChartElemArrows nmceaArrows)
        {
            if (ctl == null) return; 
            ctl.Arrows = nmceaArrows;
        }

        /// <summary>
        /// Applies the same arrow setting to every control in the array; a null or empty array does
        /// nothing, and null entries are skipped by the single-control overload.
        /// </summary>
        protected void ArrowsVisibleSet(nmChartElemCtl[] arrCtl, nmChartElemArrows nmceaArrows)
        {
            if ((arrCtl == null) || (arrCtl.Length == 0))
                return;

            foreach (nmChartElemCtl ctlModel in arrCtl)
            {
                ArrowsVisibleSet(ctlModel, nmceaArrows);
            }
        }
        #endregion
	}
}
