/*
 * Prints a list of text blocks, grid tables and images across pages, with a header and a
 * page-number footer on every page. The document owns an ArrayList of elements, and the lookup
 * methods either return an existing element by ID or create and append a new one. For each page,
 * OnPrintPage draws the header and footer. Then, starting at the element saved from the previous
 * page, it calls PrintElem once to measure an element and again to draw it, and moves down by the
 * returned height. Tables and images keep their own paging cursors between calls; OnBeginPrint
 * resets these through Init. Each element reports back through PrintedElementRetInfo whether it
 * finished or needs another page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using nmGrid;

namespace nmPrintSupport
{
	public enum PrintedElementType
	{
		petImage,
		petText,
		petSimpleTable
	}
	public enum PaperOutSequence
	{
		posDownRight,
		posRightDown,
		AllInNewPage, // The name that nmMain uses: a table that does not fit goes on to new pages (the branch of neither of the two above).
		PaperOrientation = posDownRight // The names that nmTaskSetting uses.
	}
	
	/// <summary>
	/// OnBeginPrint creates the fonts, brushes and pen that the header and footer use, and
	/// OnEndPrint disposes them. Header and footer drawing therefore works only between those two
	/// calls.
	/// </summary>
	public class nmPrintDocument : PrintDocument
	{
		private System.ComponentModel.Container components;
		private Font headerFont,IOSOFont;
		private Brush HeaderBrush;
		private Pen myPen;
		/// <summary>
		/// Set to 1 by OnBeginPrint and raised by one on every PrintPageFooter call.
		/// </summary>
		private int m_iCurPageNum=1;

		/// <summary>
		/// OnPrintPage uses FooterHeight, in inches, as the height of the footer band at the bottom
		/// of the margins.
		/// </summary>
		float m_dHeaderHeight = 1, m_dFooterHeight = 1;

		private Font FooterFont;
		private Brush FooterBrush;
		/// <summary>
		/// Index of the element that the next page starts with; it carries over from one
		/// OnPrintPage call to the next.
		/// </summary>
		private int iStartPrintElement;
		public nmPrintDocument(System.ComponentModel.IContainer container)
		{
			// Registering with the container means the container disposes this document.
			container.Add(this);
			InitializeComponent();
		}
		public nmPrintDocument()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			// Runs on both dispose paths, so every element's Clear releases its fonts, brushes or
			// bitmaps.
			ClearItems();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Resetting the page index and counter and calling Init on each element lets a second
		/// print run start again from the first element and the first page.
		/// </summary>
		protected override void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e)
		{
			iStartPrintElement = 0;
			m_iCurPageNum = 1;
			if(m_alPrintedElements != null)
				for (int i = 0; i < m_alPrintedElements.Count; i++)
				{
					((IPrintedElement)m_alPrintedElements[i]).Init();
				}
			FooterFont = new Font("Arial",12);
			FooterBrush = new SolidBrush(Color.FromArgb(0, 0, 0));
			headerFont = new Font("Arial",12,FontStyle.Bold, GraphicsUnit.Point);
			IOSOFont = new Font("Arial",15,FontStyle.Bold, GraphicsUnit.Point);
			HeaderBrush = new SolidBrush(Color.FromArgb(192,192,192));
			// A pen width of 0 draws the thinnest line the device supports.
			myPen = new Pen(Color.FromArgb(192, 192, 192), 0);
			base.OnBeginPrint(e);
		}
		protected override void OnEndPrint(System.Drawing.Printing.PrintEventArgs e)
		{
			FooterFont.Dispose();
			FooterBrush.Dispose();
			headerFont.Dispose();
			IOSOFont.Dispose();
			HeaderBrush.Dispose();
			myPen.Dispose();
			base.OnEndPrint(e);
		}
		[Category("Appearance")]
		public float HeaderHeight
		{
			get
			{
				return m_dHeaderHeight;
			}
			set
			{
				m_dHeaderHeight = value;
			}
		}
		[Category("Appearance")]
		public float FooterHeight
		{
			get
			{
				return m_dFooterHeight;
			}
			set
			{
				m_dFooterHeight = value;
			}
		}

		// работа с элементами
		public PrintedText TextItems(String sTextIDName)
		{
			// Only text elements are searched, comparing lowercase IDs. If none matches, an empty
			// PrintedText with this ID is appended and returned, so this one call both finds and
			// adds. A table or image that has the same ID is not matched.
			for (int i = 0; i < m_alPrintedElements.Count; i++)
			{
				if (((IPrintedElement)m_alPrintedElements[i]).GetElementType() == PrintedElementType.petText)
				{
					PrintedText rPrintedText = (PrintedText)m_alPrintedElements[i];
					if (rPrintedText.m_TextID.ToLower() == sTextIDName.ToLower())
						return rPrintedText;
				}
			}
			PrintedText rpPrintedText = new PrintedText();
			rpPrintedText.m_TextID = sTextIDName;
			m_alPrintedElements.Add(rpPrintedText);
			return rpPrintedText;
		}
		/// <summary>
		/// Same find-or-create pattern as TextItems, over tables only. A new table has no grid, and
		/// its PrintElem returns a default result until PrintedGrid is set.
		/// </summary>
		public PrintedTable TableItems(String sTableIDName)
		{
			for (int i = 0; i < m_alPrintedElements.Count; i++)
			{
				if (((IPrintedElement)m_alPrintedElements[i]).GetElementType() == PrintedElementType.petSimpleTable)
				{
					PrintedTable rPrintedTable = (PrintedTable)m_alPrintedElements[i];
					if (rPrintedTable.m_TableID.ToLower() == sTableIDName.ToLower())
						return rPrintedTable;
				}
			}
			PrintedTable rpPrintedTable = new PrintedTable();
			rpPrintedTable.m_TableID = sTableIDName;
			m_alPrintedElements.Add(rpPrintedTable);
			return rpPrintedTable;
		}
		/// <summary>
		/// Same find-or-create pattern for images. The new element has no bitmap, so m_bmpImage
		/// must be assigned before printing starts.
		/// </summary>
		public PrintedImage ImageItems(String sImageIDName)
		{
			for (int i = 0; i < m_alPrintedElements.Count; i++)
			{
				if (((IPrintedElement)m_alPrintedElements[i]).GetElementType() == PrintedElementType.petImage)
				{
					PrintedImage rPrintedImage = (PrintedImage)m_alPrintedElements[i];
					if (rPrintedImage.m_ImageID.ToLower() == sImageIDName.ToLower())
						return rPrintedImage;
				}
			}
			PrintedImage rpPrintedImage = new PrintedImage();
			rpPrintedImage.m_ImageID = sImageIDName;
			m_alPrintedElements.Add(rpPrintedImage);
			return rpPrintedImage;
		}
		/// <summary>
		/// Drawn in bold 15pt in a box to the right of the document name in the header.
		/// </summary>
		public String HeaderText
		{
			get
			{
				return _sHeaderText;
			}
			set
			{
				_sHeaderText = value;
			}
		}
		/// <summary>
		/// Unlike the lookup methods, the comparison here is exact and case-sensitive. Every match
		/// is removed, and i-- keeps the index on the element that moved into the freed slot.
		/// Removed elements are not cleared.
		/// </summary>
		public void RemoveItem(String sID)
		{
			if(m_alPrintedElements != null)
				for(int i=0; i < m_alPrintedElements.Count; i++)
				{
					if (((IPrintedElement)m_alPrintedElements[i]).GetElementIDName() == sID)
					{
						m_alPrintedElements.RemoveAt(i);
						i--;
					}
				}
		}
		/// <summary>
		/// Releases each element's resources through Clear but leaves the elements in the list.
		/// </summary>
		public void ClearItems()
		{
			if(m_alPrintedElements != null)
				for(int i=0; i < m_alPrintedElements.Count; i++)
				{
					((IPrintedElement)m_alPrintedElements[i]).Clear();
				}
		}

		String _sHeaderText = "";

		//Зоголовок страницы
		private float PrintPageHeader(RectangleF bounds, PrintPageEventArgs e, Boolean sizeOnly)
		{
			// Draws the header unless sizeOnly is set, and returns its height in inches. That
			// height is the taller of the name and the header text, plus a 0.03 band, a 0.02 line
			// offset and a 0.05 gap. For example, a text height of 0.20 returns 0.20 + 0.03 + 0.02
			// + 0.05 = 0.30.
			Graphics graphics = e.Graphics;

			String headerName = DocumentName;

			RectangleF layoutRectangle = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);

			float height;

			StringFormat gfStrFormat = new StringFormat();
			gfStrFormat.Alignment = StringAlignment.Far;
			gfStrFormat.Trimming = StringTrimming.EllipsisWord;

			StringFormat gfStrFormat2 = new StringFormat(); // для шрифта IOSO
			gfStrFormat.Alignment = StringAlignment.Near;
			gfStrFormat.Trimming = StringTrimming.EllipsisWord;

			// The header text is measured first and its width taken off the layout, so the
			// document name gets the remaining left part and the header text box sits right after
			// it.
			SizeF ioso = graphics.MeasureString(this._sHeaderText, IOSOFont, layoutRectangle.Size, gfStrFormat2);
			layoutRectangle.Width -= ioso.Width;

			// размер DocumentName
			height = (graphics.MeasureString(headerName, headerFont, layoutRectangle.Size, gfStrFormat)).Height;
			height = Math.Max(height, ioso.Height);

			// The second box starts where the name area ends and is as wide as the measured header
			// text.
			RectangleF layoutRectangle2 = new RectangleF(layoutRectangle.X + layoutRectangle.Width,
				bounds.Y, ioso.Width, ioso.Height);

			float fAppSim = 0.03F;   // высота прослойки с линией
			float fUndSim = 0.02F;    // смещение для линии
			// The underline starts 0.01 left of the margin and spans both boxes.
			float fUndXBeg = layoutRectangle.X - (0.01F);   // начало рисования линии
			float fUndYBeg = layoutRectangle.Y + height +  fAppSim + fUndSim; // начало рисования линии
			float fUndXEnd = fUndXBeg + layoutRectangle.Width + ioso.Width; // конец линии
			float fUndYEnd = fUndYBeg; // конечная точка


			if (!sizeOnly)
			{
				// рисую название текущего журнала
				graphics.DrawString(headerName, headerFont, HeaderBrush, layoutRectangle, gfStrFormat);
				// рисую фразу IOSO
				graphics.DrawString(_sHeaderText, IOSOFont, HeaderBrush, layoutRectangle2, gfStrFormat);
				
				// рамки
				graphics.DrawRectangle(myPen, layoutRectangle.Location.X,
					layoutRectangle.Location.Y, layoutRectangle.Width, height);
				graphics.DrawRectangle(myPen, layoutRectangle.Location.X + layoutRectangle.Width,
					layoutRectangle.Location.Y, ioso.Width, height);
				// разделительная линия
				graphics.FillRectangle(HeaderBrush, layoutRectangle.X - 0.01F, layoutRectangle.Y + height,
					layoutRectangle.Width + ioso.Width + 0.02F, fAppSim);

				graphics.DrawLine(myPen, fUndXBeg, fUndYBeg, fUndXEnd, fUndYEnd);
			}
			// сдвиг для текста снизу линии

			return(height + fAppSim + fUndSim + 0.05F);
		}

		// функция для вычисления высоты footer-a
		private float PrintPageFooter(RectangleF bounds, PrintPageEventArgs e, Boolean sizeOnly)
		{
			// Draws the label followed by the page number, centered in bounds, and returns the
			// bounds height unchanged. The counter rises on every call, even with sizeOnly set, so
			// a measuring call would also use up a page number.
			Graphics graphics = e.Graphics;

			String headerName = nmMUI.nmMUISupport.nmPrintDocumentPage;

			RectangleF layoutRectangle = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);

			// The typographic format adds no padding, so the centered text sits exactly in the
			// footer band.
			StringFormat gfStrFormat = new StringFormat(StringFormat.GenericTypographic);
			gfStrFormat.Alignment = StringAlignment.Center;
			gfStrFormat.LineAlignment = StringAlignment.Center;

			if (!sizeOnly)
				graphics.DrawString(headerName + m_iCurPageNum, FooterFont, FooterBrush, layoutRectangle, gfStrFormat);
			
			m_iCurPageNum++;
			return(bounds.Height);
		}

		/// <summary>
		/// Lays out one page: header, footer, then as many elements as fit, starting at
		/// iStartPrintElement. Each element is first measured and then drawn. When an element does
		/// not fit below another, it becomes the first element of the next page.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			// MarginBounds are in hundredths of an inch, and with the unit switched to inches each
			// value is divided by 100; a Left of 100 becomes 1.0 inch.
			e.Graphics.PageUnit = GraphicsUnit.Inch;

			float left = (float)e.MarginBounds.Left / 100;
			float right = (float)e.MarginBounds.Right / 100;
			float top = (float)e.MarginBounds.Top / 100;
			float bottom = (float)e.MarginBounds.Bottom / 100;
			float width = (float)e.MarginBounds.Width / 100;
			float height = (float)e.MarginBounds.Height / 100;
			float fHeaderHeight;

			// вычисляем высоту header
			RectangleF HeaderBounds = new RectangleF(left, top, width, height );

			fHeaderHeight = PrintPageHeader(HeaderBounds, e, false);

			// вычисляем высоту footer
			RectangleF FooterBounds = new RectangleF(left, top, width, height );
			// The footer takes the last FooterHeight inches inside the bottom margin. With top 1,
			// height 9 and FooterHeight 1, FooterBounds.Y = 9, and that value is passed to every
			// element as its lower limit.
			FooterBounds.Height = FooterHeight;
			FooterBounds.Y = top + height- FooterBounds.Height;

			PrintPageFooter(FooterBounds, e, false);

			RectangleF NewBounds = new RectangleF(left, top, width, height );
			// добавляем к полю страницы header
			
			float curytop = top;
			// Content starts below the measured header. fContentTop keeps that start so the fit
			// test can tell whether anything has already been printed on this page.
			NewBounds.Y += fHeaderHeight;
			curytop = NewBounds.Y;
			float fContentTop = curytop;

			e.HasMorePages = false;

			for (int i = iStartPrintElement; i < m_alPrintedElements.Count; i++)
			{
				// Measuring pass only; nothing is drawn yet.
				PrintedElementRetInfo ret = ((IPrintedElement)m_alPrintedElements[i]).PrintElem(NewBounds, e, true, curytop, FooterBounds.Y);

				// An element that overflows the footer line is deferred only when something is
				// already above it. An element taller than the whole content area is therefore
				// still drawn at the top of a page instead of being pushed to every following
				// page.
				if ((curytop + ret.iHeight > FooterBounds.Y && curytop > fContentTop) || ret.bNextPage)
				{
					e.HasMorePages = true;
					iStartPrintElement = i;
					break;
				}
				else
				{
					// Drawing pass, with the same bounds and limits as the measuring call.
					ret = ((IPrintedElement)m_alPrintedElements[i]).PrintElem(NewBounds, e, false, curytop, FooterBounds.Y);
					// An image returns the Y where it was placed, and the cursor jumps there
					// before its height is added below.
					if (!ret.bNextPage && 0F != ret.fNextPageStartY)
					{
						curytop = ret.fNextPageStartY;
						NewBounds.Y= curytop;
						NewBounds.Height -= curytop;
					}
					// When an element asks for a new page, iStartPrintElement stays on it so the
					// next page resumes it. When it returns unfinished (a table with rows left),
					// i-- calls it again on this page for its next row.
					if (ret.bNextPage)
					{
						e.HasMorePages = true;
						iStartPrintElement = i;
						break;
					}
					else if (!ret.bElemPrintEnd)
					{
						// нужно напечатать элемент еще раз
						i--;
					}
					else
					{
						// After a finished table or image with vertical alignment on, any
						// following element starts on a new page, so a vertically centered element
						// keeps its page to itself.
						IPrintedElement pr = (IPrintedElement)m_alPrintedElements[i];
						if (pr.GetElementType() != PrintedElementType.petText)
						{
							if (pr.GetAlignStatus(true))
							{
								if (i + 1 < m_alPrintedElements.Count)
								{
									e.HasMorePages = true;
									iStartPrintElement = i + 1;
									break;
								}
							}
						}
					}
				}
				// For a table, this height covers one row step, plus the repeated header row where
				// one was printed.
				curytop += ret.iHeight;
				NewBounds.Y = curytop;
			}

			if (!e.HasMorePages)
				e.Graphics.Dispose();

			base.OnPrintPage(e);
		}
		/// <summary>
		/// Returns the live list, so changes made through it change what is printed.
		/// </summary>
		public ArrayList DocumentElements
		{
			get
			{
				return m_alPrintedElements;
			}
		}

		//---- **** работа со списком элементов на странице **** --------
		ArrayList m_alPrintedElements = new ArrayList();

	}

	/// <summary>
	/// Prints a header string with a body string beside it or below it; PrintElem never asks for a
	/// new page.
	/// </summary>
	public class PrintedText : IPrintedElement
	{

		/// <summary>
		/// These brushes and fonts belong to the element and are disposed by Clear.
		/// </summary>
		public Brush m_brHeader;
		public Brush m_brTextBody;
		public Font m_fntHeader = new Font("Arial", 12, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point);
		public Font m_fntTextBody = new Font("Arial", 12, FontStyle.Regular, GraphicsUnit.Point);
		public String m_sHeaderText = "";
		public String m_sTextBody = "";
		public String m_TextID = "";

		public PrintedText()
		{
			m_brHeader = new SolidBrush(Color.FromArgb(0, 0, 0));
			m_brTextBody = new SolidBrush(Color.FromArgb(0, 0, 0));
		}
		#region IPrintedElement Members

		public PrintedElementType GetElementType()
		{
			return(PrintedElementType.petText);
		}
		/// <summary>
		/// Always false, so a text element never forces a page break after itself.
		/// </summary>
		public bool GetAlignStatus(bool bRetValign)
		{
			return false;
		}
		public PrintedElementRetInfo PrintElem(System.Drawing.RectangleF rfPageBounds, System.Drawing.Printing.PrintPageEventArgs e, bool bOnlySize, float fCurPrintedHeight, float fMaxPrintedHeght)
		{
			// The header is measured in the full bounds and the body in the space to its right. If
			// the header is wider than a third of the width, the body moves below it at full width
			// and the height is the sum. With width 6 and a header 2.5 wide, a header 0.2 high and
			// a body 0.6 high give 0.8. Otherwise the height is the larger of the two.
			Graphics graphics = e.Graphics;
			RectangleF bounds = new RectangleF(rfPageBounds.X,rfPageBounds.Y,rfPageBounds.Width,rfPageBounds.Height);
			StringFormat gfStrFormat = new StringFormat();
			gfStrFormat.Alignment = StringAlignment.Near;
			PrintedElementRetInfo rfRet = new PrintedElementRetInfo();

			SizeF cHeaderMaxSize = graphics.MeasureString(m_sHeaderText, m_fntHeader, bounds.Size, gfStrFormat);
			RectangleF TextLayoutBound = new RectangleF(bounds.X, bounds.Y,bounds.Width, bounds.Height);
			TextLayoutBound.X += cHeaderMaxSize.Width;
			TextLayoutBound.Width -= cHeaderMaxSize.Width;
			SizeF cTextMaxSize = graphics.MeasureString(m_sTextBody, m_fntTextBody, TextLayoutBound.Size, gfStrFormat);
			if(!bOnlySize)
			{
				//Печатаем заголовок
				graphics.DrawString(m_sHeaderText, m_fntHeader, m_brHeader, bounds,gfStrFormat);
			}

			if(cHeaderMaxSize.Width > bounds.Width/3)
			{
				bounds.Y+=cHeaderMaxSize.Height;
				TextLayoutBound = bounds;
				cTextMaxSize = graphics.MeasureString(m_sTextBody, m_fntTextBody, TextLayoutBound.Size, gfStrFormat);
				rfRet.iHeight = cHeaderMaxSize.Height + cTextMaxSize.Height;
			}
			else
			{
				rfRet.iHeight = Math.Max(cHeaderMaxSize.Height, cTextMaxSize.Height);
			}
			if(!bOnlySize)
			{
				//Печатаем тело
				graphics.DrawString(m_sTextBody, m_fntTextBody, m_brTextBody, TextLayoutBound, gfStrFormat);
			}

			return rfRet;
		}

		/// <summary>
		/// Text keeps no paging state, so there is nothing to reset.
		/// </summary>
		public void Init()
		{
		}

		public void Clear()
		{
			if(m_brHeader != null)
				m_brHeader.Dispose();
			if(m_brTextBody != null)
				m_brTextBody.Dispose();
			if(m_fntHeader != null)
				m_fntHeader.Dispose();
			if(m_fntTextBody != null)
				m_fntTextBody.Dispose();
			m_sHeaderText = "";
			m_sTextBody = "";
			m_TextID = "";
		}

		public string GetElementIDName()
		{
			return m_TextID;
		}


		#endregion
	}
	/// <summary>
	/// Описывет стандартную простую таблицу
	/// </summary>
	public class PrintedTable : IPrintedElement
	{
		/// <summary>
		/// Для определения ширины таблицы при центрирования по горизонтали
		/// Ширина = сумма ширин колонок = _arrWidth[]
		/// </summary>
		float[] _arrHeights;
		/// <summary>
		/// Row heights and column widths, indexed by grid row and column, filled during the first
		/// measurement and then passed to every PrintRow call.
		/// </summary>
		float[] _arrWidth;

		#region various
		/// <summary>
		/// Paging cursor. iFromRow is the data row to print next, iFromCol the first column of the
		/// current column strip, iFirstRow the first data row of the current block, and
		/// iNextPageCol the column where the next strip begins, as returned by PrintRow. Rows and
		/// columns start at 1 because row 0 is printed as the fixed header row.
		/// </summary>
		private int iNextPageCol=1;
		private int iNextPageRow=1;
		private int iFirstRow=1;
		private int iFromRow=1;
		private int iFromCol=1;
		/// <summary>
		/// Vertical centering offset, computed on the first run and added to the Y of every row.
		/// </summary>
		float fAddOn=0;
		/// <summary>
		/// Bounds of the table's first row. Later column strips restart their rows from this
		/// rectangle.
		/// </summary>
		RectangleF rcFirstRowRect;
		public String m_TableID="";
		public Boolean m_bPrintFixedRow = true;
		public Boolean m_bPrintFixedCol = true;
		public Boolean m_bHAlign = true;
		public Boolean m_bVAlign = true;
		/// <summary>
		/// Width collected by PrintRow through ref and used to center the next strip horizontally.
		/// </summary>
		float m_fTableWidth;
		nmGridCtl m_FromGrid;
		#endregion
		
		public PaperOutSequence m_pos;
		/// <summary>
		/// True after Init; the next PrintElem then measures the whole table before printing.
		/// </summary>
		Boolean bFirstRun=true;

		#region nmGridCtl
		/// <summary>
		/// Optional cell border style per row, indexed by iFromRow; when null a default style is
		/// used.
		/// </summary>
		public nmShared.DrawCellBound[] dcbSecondColDrawCellArray;
		#endregion

		#region IPrintedElement Members
		public PrintedElementType GetElementType()
		{
			return (PrintedElementType.petSimpleTable);
		}

		#region Get values

		/// <summary>
		/// Runs the table in size mode row by row, adding up the heights until the table ends, the
		/// limit is passed or the grid's rows run out. It then resets the cursor so real printing
		/// starts at row 1, column 1. bFirstRun is cleared first so the nested PrintElem calls do
		/// not start this measurement again.
		/// </summary>
		float GetTableHeight(RectangleF rfPageBounds, PrintPageEventArgs e, float fCurPrintedHeight, float fMaxPrintedHeght)
		{
			bFirstRun = false;

			PrintedElementRetInfo ret = new PrintedElementRetInfo();
			ret.bElemPrintEnd = false;

			float fTableHeight = 0F;
			RectangleF OrigPageBounds = new RectangleF(rfPageBounds.X,rfPageBounds.Y,rfPageBounds.Width,rfPageBounds.Height);

			PrintPageEventArgs tempPPEA = new PrintPageEventArgs((Graphics)e.Graphics, e.MarginBounds,e.PageBounds,e.PageSettings);
			while (!ret.bElemPrintEnd)
			{
				ret = this.PrintElem(OrigPageBounds, tempPPEA, true, fTableHeight, fMaxPrintedHeght);
				fTableHeight += ret.iHeight;
				OrigPageBounds.Y = fTableHeight;
				if (fTableHeight > fMaxPrintedHeght)
					break;
				// Size-mode calls do not advance the row, so the loop does it here.
				iFromRow++;
				if (iFromRow >= m_FromGrid.Grid.Rows)
					break;
			}

			// возвращать все эти значения в прежнее состояние

			iNextPageCol=1;
			iNextPageRow=1;
			iFirstRow=1;
			iFromRow=1;
			iFromCol=1;
			m_fTableWidth = 0F;

			return fTableHeight;
		}
		#endregion
			
		public PrintedElementRetInfo PrintElem(System.Drawing.RectangleF rfPageBounds, System.Drawing.Printing.PrintPageEventArgs e, bool bOnlySize, float fCurPrintedHeight, float fMaxPrintedHeght)
		{
			if (null == m_FromGrid) return new PrintedElementRetInfo();
			#region config
			// With a vertical header orientation grid rows print as rows; otherwise the row and
			// column counts swap.
			Boolean cbVertical = (nmShared.nmGridHeaderOrientation.Vertical == m_FromGrid.HeaderOrientation);

			Object cnRowCount = (cbVertical) ? m_FromGrid.RowCount : m_FromGrid.ColCount;
			Object cnCowCount = (cbVertical) ? m_FromGrid.ColCount : m_FromGrid.RowCount;

			int iRowCount = Convert.ToInt32(cnRowCount), iColCount = Convert.ToInt32(cnCowCount);
			// Reallocated only when a count changes, so measured sizes survive between calls.
			if (null == _arrHeights || _arrHeights.Length != iRowCount) _arrHeights = new float[iRowCount];
			if (null == _arrWidth || _arrWidth.Length != iColCount) _arrWidth = new float[iColCount];
			#endregion
			nmShared.DrawCellBound dcbCurDrawCellArray = 
				(nmShared.DrawCellBound)((nmShared.DrawCellBound.dcbSmallCenter | 
				nmShared.DrawCellBound.dcbLeft) | nmShared.DrawCellBound.dcbBottom);
			#region установка  wh сетки
			// Centering uses half of the leftover space. With 7 inches free and a 3-inch table,
			// fAddOn = 3.5 - 1.5 = 2.
			if (bFirstRun)
			{
				float fTableHeight = GetTableHeight(rfPageBounds, e, fCurPrintedHeight, fMaxPrintedHeght);
				if (m_bVAlign && fTableHeight < Math.Abs(fMaxPrintedHeght - fCurPrintedHeight))
				{
					fAddOn = Math.Abs(fMaxPrintedHeght - fCurPrintedHeight) / 2 - fTableHeight / 2;
				}

				// This local shadows the field, so the per-cell measuring below leaves the field
				// unchanged.
				int iNextPageCol = 0;
				for (int row = 0; row < iRowCount; row++)
				{
					for (int col = 0; col < iColCount; col++)
					{
						float prtTableHeight = m_FromGrid.PrintRow(rfPageBounds, e, true, row, col, out iNextPageCol, m_bPrintFixedCol, ref m_fTableWidth, dcbCurDrawCellArray, fCurPrintedHeight, fMaxPrintedHeght, _arrHeights, _arrWidth);
						if (_arrHeights[row] < prtTableHeight) _arrHeights[row] = prtTableHeight;
					}
				}
			}
			#endregion
			// RectangleF is a struct, so shifting this copy does not affect the caller's bounds.
			rfPageBounds.Y += fAddOn;

			float fPrintedHeight = 0;
			float fAddOnForFirstRowRect = 0;

			#region Нужно ли добавлять вывод заголовка страницы
			// On a block's first row, the first strip records its bounds. Later strips reuse that
			// rectangle so their rows line up with the first strip, and the distance moved is
			// added to the reported height.
			if (iFromRow == 1)
				if (iFromCol == 1)
					rcFirstRowRect = rfPageBounds;
				else
				{
					fAddOnForFirstRowRect = Math.Abs(rfPageBounds.Y - rcFirstRowRect.Y);
					rfPageBounds = rcFirstRowRect;
				}
			#endregion

			#region выравнивания
			// Centering happens at the start of a strip, using the width gathered by the previous
			// call.
			if (m_bHAlign && m_fTableWidth != 0 && iFromCol == 1)
			{
				rfPageBounds.X = rfPageBounds.X + rfPageBounds.Width / 2 - m_fTableWidth / 2;
				m_fTableWidth = 0; // это нужное действие!
			}
			#endregion

			nmShared.DrawCellBound dcbCurDrawCell;
			if (dcbSecondColDrawCellArray == null)
				dcbCurDrawCell = (nmShared.DrawCellBound)(((nmShared.DrawCellBound)(((nmShared.DrawCellBound.dcbSmallCenter | nmShared.DrawCellBound.dcbLeft) | nmShared.DrawCellBound.dcbBottom))));
			else
				dcbCurDrawCell = dcbSecondColDrawCellArray[iFromRow];

			// печать фиксированной строки заголовка
			if (m_bPrintFixedRow && iFromRow == iFirstRow)
			{
				// Row 0 repeats above the first row of each block, and its height pushes the data
				// row down.
				fPrintedHeight = m_FromGrid.PrintRow(rfPageBounds, e, bOnlySize, 0, iFromCol, out iNextPageCol, m_bPrintFixedCol, ref m_fTableWidth, dcbCurDrawCellArray, fCurPrintedHeight, fMaxPrintedHeght, _arrHeights, _arrWidth);
				rfPageBounds.Y += fPrintedHeight;
			}
			// фикс.
			fPrintedHeight += fAddOnForFirstRowRect;
			// печать строки

			float f = m_FromGrid.PrintRow(rfPageBounds, e, bOnlySize, iFromRow, iFromCol, out iNextPageCol, m_bPrintFixedCol, ref m_fTableWidth, dcbCurDrawCell, fCurPrintedHeight, fMaxPrintedHeght, _arrHeights, _arrWidth);
			m_fTableWidth -= rfPageBounds.X;
			float fPrintRowHeight = f;
			
			
			fPrintedHeight += fPrintRowHeight;

			// If the row did not fit into one strip, the collected width is dropped and not used
			// for centering.
			if (iNextPageCol != iFromCol)
				m_fTableWidth = 0;

			// Only drawing calls advance the row, so the drawing call after a measuring call
			// prints the same row.
			if (!bOnlySize)
				iFromRow++;
			PrintedElementRetInfo ret = new PrintedElementRetInfo();
			if (bOnlySize)
			{
				// Overflow in size mode sets bNextPage. With posRightDown, a further column strip
				// continues the same rows from iFirstRow; otherwise the next block starts at
				// iNextPageRow + 1, column 1. For example, iFromRow 10 gives iNextPageRow 9, and
				// iFromRow and iFirstRow both become 10. Any other order starts the new block at
				// the current row so the header row repeats.
				if (fCurPrintedHeight + fPrintedHeight > fMaxPrintedHeght) // нужно вывести требуемую строку на следующую страницу
				{
					
					ret.bNextPage = true;
					if (m_pos == PaperOutSequence.posRightDown)
					{
						iFromRow--;
						if (iNextPageCol != iFromCol)
						{
							// выведем всю страницу а след. столбец
							iFromCol = iNextPageCol;
							iNextPageRow = iFromRow;
							iFromRow = iFirstRow;
						}
						else
						{
							iNextPageRow = iFromRow;
							iFromRow = iNextPageRow + 1;
							iFirstRow = iNextPageRow + 1;
							//От последней отданной - так точно не забудем ничего распечатать
							iFromCol = 1;
						}
					}
					else
					{
						//для случая, когда первый столбец широкий, выведем все по столбцам
						iFirstRow = iFromRow;
					}
				}
			}
			ret.iHeight = fPrintedHeight;
			// Past the last grid row, remaining columns open the next strip. posDownRight restarts
			// at row 1; otherwise the strip restarts at the block's iFirstRow. Either way a new
			// page is requested.
			if (iFromRow >= m_FromGrid.Grid.Rows)
			{
				if (iNextPageCol != iFromCol)
				{
					if(m_pos==PaperOutSequence.posDownRight)
					{
						iFromCol = iNextPageCol;
						iFromRow = 1;
						iFirstRow = iFromRow;
					}
					else
					{
						// печатаем заголовок страницы и след ячейки
						iFromCol = iNextPageCol;
						iFromRow = iFirstRow;
					}
					ret.bElemPrintEnd = false;
					ret.bNextPage = true;
				}
				else
					ret.bElemPrintEnd = true;
			}
			else
				ret.bElemPrintEnd = false;
	
			return ret;
		}

		/// <summary>
		/// Called from OnBeginPrint, so each print run re-measures the table and starts again at
		/// row 1, column 1.
		/// </summary>
		public void Init()
		{
			fAddOn = 0;
			// nmGrid
			iNextPageCol=1;
			iNextPageRow=1;
			iFirstRow=1;
			iFromRow=1;
			iFromCol=1;
			m_fTableWidth = 0;
			rcFirstRowRect = new RectangleF();
			bFirstRun = true;
		}

		/// <summary>
		/// The setter calls InitPrinting on the new grid, so assigning null throws.
		/// </summary>
		public nmGrid.nmGridCtl PrintedGrid
		{
			get
			{
				return m_FromGrid;
			}
			set
			{
				m_FromGrid = value;
				m_FromGrid.InitPrinting();
			}
		}

		/// <summary>
		/// Drops the grid and ID; the cursor keeps its values until Init.
		/// </summary>
		public void Clear()
		{
			m_FromGrid = null;
			m_TableID ="";
		}

		#region PrintedTable specific

		public object[,] ValueArr
		{
			get
			{
				if (m_FromGrid == null || m_FromGrid.ValueArr == null)
					return null;
				return m_FromGrid.ValueArr;
			}
		}

	
		
		#endregion

		#endregion

		#region IPrintedElement Members


		public string GetElementIDName()
		{
			return m_TableID;
		}

		/// <summary>
		/// True selects the vertical flag and false the horizontal one.
		/// </summary>
		public bool GetAlignStatus(bool bRetValign)
		{
			if (bRetValign)
				return m_bVAlign;
			else
				return m_bHAlign;
		}

		#endregion
	}

	/// <summary>
	/// Выводит картинку в заданном масштабе если заданы все параметры,
	/// иначе 100-процентное увеличение и распределение по страницам
	/// </summary>
	public class PrintedImage : IPrintedElement  
	{

		/// <summary>
		/// Top-left corner, in inches of the work image, of the next piece to print; Empty means
		/// start at the beginning.
		/// </summary>
		PointF m_pFStartPnt= PointF.Empty;
		/// <summary>
		/// m_fdX is the page Y where the image first printed. While m_bAddm_fdX is set, each piece
		/// is placed at that Y.
		/// </summary>
		float m_fdX;
		Boolean m_bAddm_fdX;
		Boolean bIsFirstRun=true;

		public String m_ImageID="";
		/// <summary>
		/// m_bmpWorkImage is the scaled copy, built on the first call from m_bmpImage.
		/// </summary>
		public Bitmap m_bmpImage;
		public Bitmap m_bmpWorkImage;
		public int m_iMashtab = 100;
		public Boolean m_bMashtabMode = true;
		public int m_iWidthPageNum = 4;
		public int m_iHeightPageNum = 2;
		public Boolean m_bHAlign = true;
		public Boolean m_bVAlign = true;
		public PaperOutSequence m_pos;
		#region IPrintedElement Members

		public PrintedElementType GetElementType()
		{
			return(PrintedElementType.petImage);
		}

		/// <summary>
		/// Each call cuts from the work image, at 100 pixels per inch, the part that fits from
		/// m_pFStartPnt into the remaining page area, draws it, and records where the next piece
		/// begins. Size-only calls report a height of 0, so OnPrintPage never defers an image.
		/// </summary>
		public PrintedElementRetInfo PrintElem(System.Drawing.RectangleF rfPageBounds, System.Drawing.Printing.PrintPageEventArgs e, bool bOnlySize, float fCurPrintedHeight, float fMaxPrintedHeght)
		{
			Graphics graphics = e.Graphics;

			if (bIsFirstRun)
			{
				if (m_bMashtabMode)
				{
					//Создаем картинку в заданном масштабе
					int ddWidth = m_bmpImage.Width*m_iMashtab/100;
					int ddHeight = m_bmpImage.Height*m_iMashtab/100;
					Bitmap tempBitmap = new Bitmap(ddWidth,ddHeight,System.Drawing.Imaging.PixelFormat.Format16bppRgb555);
					tempBitmap.SetResolution(m_bmpImage.HorizontalResolution, m_bmpImage.VerticalResolution);
					using (Graphics gi = Graphics.FromImage(tempBitmap))
					{
						gi.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						gi.DrawImage
							(m_bmpImage, new Rectangle(0, 0, ddWidth, ddHeight),
							new Rectangle(0, 0, m_bmpImage.Width, m_bmpImage.Height), 
							GraphicsUnit.Pixel);
					}
					m_bmpWorkImage = tempBitmap;
				}
				else
				{
					// вычисление максимального квадратика
					float fWidth = rfPageBounds.Width * 100 * m_iWidthPageNum;
					float fHeight = (rfPageBounds.Height - fCurPrintedHeight) * 100 * m_iHeightPageNum;
					float fImgProportion = (float)m_bmpImage.Width/ (float)m_bmpImage.Height;
					float fPageProportion = (float)fWidth / (float)fHeight;

					int iWorkWidth = 0, iWorkHeight=0;
                    // A relatively wider image fills the area's width. For example, a 2000x1000
                    // image in a 2600x1800 area becomes 2600x1300; otherwise the height fills the
                    // area.
                    if (fImgProportion >= fPageProportion)
                    {
						iWorkHeight = (int)((float)fWidth / fImgProportion); // высота
						iWorkWidth = (int)((float)iWorkHeight * fImgProportion); // ширина
                    }
                    else
                    {
						iWorkWidth = (int)((float)fHeight * fImgProportion); // ширина
						iWorkHeight = (int)((float)iWorkWidth / fImgProportion); // высота
					}

					Bitmap tempBitmap = new Bitmap(iWorkWidth,iWorkHeight,System.Drawing.Imaging.PixelFormat.Format16bppRgb555);
					using (Graphics gi = Graphics.FromImage(tempBitmap))
					{
						gi.DrawImage
							(m_bmpImage, new Rectangle(0, 0, iWorkWidth, iWorkHeight),
							0, 0, m_bmpImage.Width, m_bmpImage.Height,
							GraphicsUnit.Pixel);
					}
					m_bmpWorkImage = tempBitmap;
				}
				bIsFirstRun = false;
				// настраиваем режимы смещения
				m_fdX = fCurPrintedHeight;
				m_bAddm_fdX = true;
			}

			if (m_bAddm_fdX)
			{
				rfPageBounds.Y = m_fdX;
				fCurPrintedHeight = m_fdX;
			}


			// rc is the page window over the work image, in inches. The intersection with the
			// whole image is the piece to print.
			RectangleF rc = new RectangleF(m_pFStartPnt.X, m_pFStartPnt.Y, rfPageBounds.Width,Math.Abs(fMaxPrintedHeght-fCurPrintedHeight));

			//Создаем виртуальную страницу с размерами изображения
			RectangleF PrnImg = new RectangleF(0,0,m_bmpWorkImage.Width/100f,m_bmpWorkImage.Height/100f);
			//Получаем обрезанную виртуальную страницу - кусок, который нужно вырезать
			RectangleF Common = RectangleF.Intersect(rc, PrnImg);
			//Этот элемент надо будет перепечатать еще раз
			PrintedElementRetInfo ret = new PrintedElementRetInfo();
			Boolean bIsCommonAdjusted=false;
			if (!bOnlySize)
			{
				// Splitting applies when the image exceeds the window or a piece was already
				// printed. posDownRight moves down a column, then to the next column at Y 0. The
				// other order moves right along a band, then to the next band at X 0. Moving down
				// prints later pieces at the content top instead of m_fdX.
				if (PrnImg.Width > rc.Width || PrnImg.Height > rc.Height || !m_pFStartPnt.IsEmpty)//если размер будет равен то вернется пустое значение
				{
					bIsCommonAdjusted = true;
					ret.bNextPage = true;
					if (m_pos == PaperOutSequence.posDownRight)
					{
						//Часть изображения в нижней части выходит за область печати
						if (PrnImg.Bottom > Common.Bottom)
						{
							m_pFStartPnt.X = Common.Left;
							m_pFStartPnt.Y = Common.Bottom;
							m_bAddm_fdX = false;
						}
							//Если на "размер" области печати выводится не до конца то где-то осталось еще
						else if (PrnImg.Right != Common.Right)
						{
							m_pFStartPnt.X = Common.Right;
							m_pFStartPnt.Y = 0;
							m_bAddm_fdX = true;
						}
						else // все распечаталось выводить еще не нужно
							ret.bNextPage = false;
					}
					else //rightDown
					{
						//Часть изображения в правой части выходит за область печати
						if (PrnImg.Right != Common.Right)
						{
							m_pFStartPnt.X = Common.Right;
							m_pFStartPnt.Y = Common.Top;
						}
						else //нижняя граница проверяется после, когда проверена право граница
							if (PrnImg.Bottom > Common.Bottom)
						{
							m_pFStartPnt.X = 0;
							m_pFStartPnt.Y = Common.Bottom;
							m_bAddm_fdX = false;
						}
						else // все распечаталось выводить еще не нужно
							ret.bNextPage = false;
					}
				}
			}


			// получаем элемент масштабирования
			Common.X *= 100;
			Common.Y *= 100;
			Common.Width *= 100;
			Common.Height *= 100;

			//Печатаем изображение
			if (!bOnlySize)
			{
				// An image that fits in one piece is centered horizontally in the page width and
				// vertically in the remaining space. A 3-inch image on a 6.5-inch page shifts
				// right by 1.75.
				if (!bIsCommonAdjusted)
				{
					RectangleF DrawImgCommonLoc = new RectangleF(rfPageBounds.X, rfPageBounds.Y, Common.Width / 100, Common.Height / 100);
					// модифицируем вывод по выравниваниям


					if (m_bHAlign)
					{
						DrawImgCommonLoc.X = DrawImgCommonLoc.X + rfPageBounds.Width / 2 - DrawImgCommonLoc.Width / 2;

					}
					if (m_bVAlign)
					{
						DrawImgCommonLoc.Y = DrawImgCommonLoc.Y + Math.Abs(fMaxPrintedHeght - fCurPrintedHeight) / 2 - DrawImgCommonLoc.Height / 2;
					}
					graphics.DrawImage(m_bmpWorkImage, DrawImgCommonLoc, Common, GraphicsUnit.Pixel);
				}
				else
					graphics.DrawImage(m_bmpWorkImage, new RectangleF(rfPageBounds.X, rfPageBounds.Y, Common.Width / 100, Common.Height / 100), Common, GraphicsUnit.Pixel);
			}
			// возврат результата
			if (!bOnlySize)
			{
				// fNextPageStartY returns the placement Y, so OnPrintPage moves there before
				// adding the piece's height.
				ret.iHeight = Common.Height / 100;
				ret.fNextPageStartY = fCurPrintedHeight;
			}
			else
			{
				ret.iHeight= 0;
				ret.fNextPageStartY = 0;
			}

			return ret;
		}

		/// <summary>
		/// Resets the piece cursor and disposes the work bitmap, which is rebuilt on the next first
		/// run.
		/// </summary>
		public void Init()
		{
			m_pFStartPnt = PointF.Empty;
			m_fdX= 0;
			m_bAddm_fdX=false;
			bIsFirstRun=true;
			if (m_bmpWorkImage != null)
				m_bmpWorkImage.Dispose();
		}
		/// <summary>
		/// Disposes the source and work bitmaps; the image needs a new m_bmpImage before it can
		/// print again.
		/// </summary>
		public void Clear()
		{
			if (m_bmpImage != null)
				m_bmpImage.Dispose();

			if (m_bmpWorkImage != null)
				m_bmpWorkImage.Dispose();
			m_ImageID = "";
		}

		#endregion

		#region IPrintedElement Members


		/// <summary>
		/// True selects the vertical flag and false the horizontal one; OnPrintPage asks for the
		/// vertical one.
		/// </summary>
		public bool GetAlignStatus(bool bRetValign)
		{
			if (bRetValign)
				return m_bVAlign;
			else
				return m_bHAlign;
		}

		#endregion

		#region IPrintedElement Members


		public string GetElementIDName()
		{
			return m_ImageID;
		}

		#endregion
	}



	/// <summary>
	/// Возвращает параметры сработавшей функции PrintElem
	/// </summary>
	public class PrintedElementRetInfo
	{
		/// <summary>
		/// Конец печати текущего элемента
		/// </summary>
		public Boolean bElemPrintEnd = true;
		/// <summary>
		/// Нужен выход на показ след. страницы
		/// </summary>
		public Boolean bNextPage = false;
		/// <summary>
		/// Старт точки, с которой нужно начинать печатать
		/// </summary>
		public float fNextPageStartY = 0;
		/// <summary>
		/// Реальная высота, занятая изображением
		/// </summary>
		public float iHeight = 0; // высота показанного участка
	}

}
