/*
 * Holds the serializable display settings for chart labels, axis tick marks with their numeric
 * captions, and axis bounds, and draws labels and captions onto a GDI+ Graphics. Labels and
 * captions scale their font by cnv.m_fKMash and ask the CoorConverter for a position. They map
 * that position through the current transform to device pixels, reset the transform, draw there,
 * and restore the saved Graphics state. Division classes draw the tick through nmLine and hand the
 * number to their nmAxisDivisionDigital. An init call (bIsInitCall) skips tick lines and, for
 * filtered histograms, only passes caption text to cnv.InitDigits. Fields marked NonSerialized are
 * not saved with the object.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using nmMUI;

namespace nmProjInfo
{
	// LABELS, LINE AND TITLE INFO
	[Serializable] public class nmLabelInfo    // label information
	{
		/// <summary>
		/// Kept in project form; Draw builds a .NET font from it on each call and scales its size.
		/// </summary>
		public nmShared.nmFont nmfnt = new nmShared.nmFont();		// font for rendering
		public Color Color;						// color
		public string strLabelText = nmMUISupport.nmLabelInfoDefaultLabelText;	// text of the label
		public bool bDrawLabel = true;	// draw label or not
		/// <summary>
		/// cstMinCrit draws a bracket left of the text; any value other than cstDontShow and
		/// cstIsNotCrit draws one on the right.
		/// </summary>
		public CriterShowType CriterShow = CriterShowType.cstDontShow;

		// color of lines drawn near label if specified criterion
		[NonSerialized] public Pen pnDrawCrit = new Pen( new SolidBrush( Color.LightSkyBlue ), 2f );

		/// <summary>
		/// Starts pure green, while SetDefaultProp takes its color from nmMUISupport instead.
		/// </summary>
		public nmLabelInfo()
		{
			Color = Color.FromArgb( 0, 255, 0 );
		}

		/// <summary>
		/// Returns the label's on-screen size, or zero when bDrawLabel is false; with bOnlyCalcSize
		/// the size is measured but nothing is drawn.
		/// </summary>
		public SizeF Draw( Graphics g, CoorConverter cnv, GraphAxisType AxisType, int iPixelLen, bool bOnlyCalcSize )
		{ 
			if( !bDrawLabel )
				return new SizeF( 0, 0 );
			Font fnt_orig = nmfnt.GetNetFont();
			// For example a 10 pt font with m_fKMash 1.5 is drawn at 15 pt.
			Font fnt = new Font(fnt_orig.FontFamily,fnt_orig.Size*(float)cnv.m_fKMash,fnt_orig.Style);
			
			// Saved because the transform is reset and rotated below and must come back for the
			// caller.
			GraphicsState gstat = g.Save();

			bool bIsLeft = ( AxisType == GraphAxisType.gatLeft );

			// The returned SizeF is used as the label's origin point in the current world
			// coordinates, not as a size.
			SizeF sz = cnv.GetLabelXY( g, strLabelText, fnt, bIsLeft, iPixelLen);


			PointF[] pf = new PointF[1];
			pf[0] = new PointF( sz.Width,sz.Height);
			// Mapping the origin to device pixels lets the label stay in the same place after
			// ResetTransform.
			g.Transform.TransformPoints( pf );

			g.ResetTransform();


			// Moving the origin here lets the text be drawn at 0,0 and rotated about its own
			// corner.
			g.TranslateTransform( pf[0].X, pf[0].Y );

			if ( AxisType == GraphAxisType.gatLeft )
			{
				// Turns the text so it reads bottom to top along the left axis.
				g.RotateTransform( -90 );
			}

			SolidBrush drawBrush = new SolidBrush(Color);

			// Measured in the text's own rotated frame, so Width runs along the text.
			SizeF sz1 = g.MeasureString( strLabelText, fnt );
			if( !bOnlyCalcSize )
			{
				g.DrawString(strLabelText, fnt, drawBrush, 0,0);

				// draw criter
				if( CriterShow != CriterShowType.cstDontShow  &&  CriterShow != CriterShowType.cstIsNotCrit )
				{
					// draw two line near pLabel
					int iDY = (int)sz1.Height/5;
					
					
					// With a text height of 20, iDY is 4 and the left bracket runs through (-5,8),
					// (-5,12), (-21,12), (-21,16), (-29,10), (-21,4), (-21,8).
					if( CriterShow == CriterShowType.cstMinCrit )
					{
						// draw left curly bracket
						Point p0 = new Point( -5, 2*iDY );
						Point p1 = new Point( -5, (int)sz1.Height-2*iDY );
						Point p2 = new Point( -5-iDY*4, (int)sz1.Height-2*iDY );
						Point p3 = new Point( -5-iDY*4, (int)sz1.Height-iDY );
						Point p4 = new Point( -5-iDY*6, (int)sz1.Height/2 );
						Point p5 = new Point( -5-iDY*4, iDY );
						Point p6 = new Point( -5-iDY*4, 2*iDY );
						Point[] points = new Point[7] {p0,p1,p2,p3,p4,p5,p6};
						g.DrawPolygon( pnDrawCrit, points );
					}
					else
					{
						// draw right curly bracket
						int x = (int)sz1.Width+5;
						// Mirror of the left bracket, starting 5 px after the end of the text.
						Point p0 = new Point( x, 2*iDY );
						Point p1 = new Point( x, (int)sz1.Height-2*iDY );
						Point p2 = new Point( x+iDY*4, (int)sz1.Height-2*iDY );
						Point p3 = new Point( x+iDY*4, (int)sz1.Height-iDY );
						Point p4 = new Point( x+iDY*6, (int)sz1.Height/2 );
						Point p5 = new Point( x+iDY*4, iDY );
						Point p6 = new Point( x+iDY*4, 2*iDY );
						Point[] points = new Point[7] {p0,p1,p2,p3,p4,p5,p6};
						g.DrawPolygon( pnDrawCrit, points );
					}
				}
			}

			// Restored before returning so the caller's transform is unchanged.
			g.Restore(gstat);

			// Rotated text covers its height horizontally and its width vertically on screen, so
			// the two are swapped.
			if ( bIsLeft )
			{
				float t = sz1.Width;
				sz1.Width = sz1.Height;
				sz1.Height = t;
			}
            
			return sz1;
		}

		public  void Draw( Graphics g, CoorConverter cnv, GraphAxisType AxisType, int iPixelLen )
		{
			Draw( g, cnv, AxisType, iPixelLen, false );
		}

		/// <summary>
		/// The pen is not copied, so the copy gets its own default pen; nmFont.Copy keeps the two
		/// from sharing a font object.
		/// </summary>
		public nmLabelInfo CreateCopy()
		{
			return new nmLabelInfo 
			{
				nmfnt         = nmShared.nmFont.Copy( nmfnt ), 
				Color         = Color, 
				strLabelText  = strLabelText,
				bDrawLabel    = bDrawLabel,
				CriterShow    = CriterShow
			};
		}

		public void SetDefaultProp()
		{
			nmfnt.SetFont( nmMUISupport.nmLabelInfoDefFont );
			Color			= nmMUISupport.nmLabelInfoDefColor;
			strLabelText	= nmMUISupport.nmLabelInfoDefaultLabelText;
			bDrawLabel		= true;
			CriterShow		= CriterShowType.cstDontShow;
		}
	}

	// AXIS RELATED CLASSES

	[Serializable] public class nmAxisDivisionDigital    // numbers of grid lines
	{
		/// <summary>
		/// Written by Draw from the measured caption: text width on the left axis, text height on
		/// the bottom axis.
		/// </summary>
		public int	   	m_iPixelLen;
		[NonSerialized] public int	   	m_iPixelHeight;

		public bool		bRenderDig = true;
		public Color 	Color;
		/// <summary>
		/// With 2, only divisions whose iCurNum is a multiple of 2 (0, 2, 4…) get a number.
		/// </summary>
		public int 		Frequance = 1;
		public string 	sFormat = "F3";
		/// <summary>
		/// Takes priority over sFormat when bUseProjectFormat is set and it is non-empty; not
		/// saved, so it is empty after loading until set again.
		/// </summary>
		[NonSerialized] public string 	sFormatProjectLevel = "";
		public bool 	bUseProjectFormat = true;	// условие что использовать sFormatProjectLevel
		public nmShared.nmFont		nmfnt = new nmShared.nmFont();

		public nmAxisDivisionDigital()
		{
			Color = Color.FromArgb( 255, 0, 0 );
		}

		public void SetDefaultProp()
		{
			m_iPixelLen			 = 0;
			m_iPixelHeight		 = 0;

			bRenderDig           = true;
			Frequance            = 1;
		    sFormat              = nmMUISupport.nmAxisDivisionDigitalDefaultFormat;

			nmfnt.SetFont( nmMUISupport.nmAxisDivisionDigitalDefaultFont );

			Color                = nmMUISupport.nmAxisDivisionDigitalDefaultColor;
			bUseProjectFormat    = true;
		}

		/// <summary>
		/// dX and dY are window coordinates of the caption anchor, and dVal is the real value it
		/// shows.
		/// </summary>
		public void Draw( Graphics g, CoorConverter cnv, double dX, double dY, double dVal, bool bIsLeft, int iCurNum, bool bIsInitCall )
		{
			if( iCurNum % Frequance != 0 ) return;

			// Values with more than 7 decimal places, as counted by GetDecimalPlaces, are rounded
			// to 6.
			if( CoorConverter.GetDecimalPlaces( (decimal)dVal ) > 7 ) 
				dVal = Math.Round( dVal, 6 );

			string sFormatToShow = ( bUseProjectFormat && sFormatProjectLevel != null && sFormatProjectLevel.Length > 0  ? sFormatProjectLevel : sFormat );
			
			Font fnt_orig = nmfnt.GetNetFont();
			Font fnt = new Font(fnt_orig.FontFamily,fnt_orig.Size*(float)cnv.m_fKMash,fnt_orig.Style);

			// On a log axis dVal is the exponent, so 2 is shown as 100.
			if( (bIsLeft && cnv.m_bYLogMash) || ( !bIsLeft && cnv.m_bXLogMash ) ) // only in Log mode
			{
				dVal = Math.Pow(10, dVal);
			}

			// On a filtered histogram with linear X, a formatted text longer than 12 characters is
			// switched to three-digit scientific notation.
			if(
				!cnv.m_bXLogMash  &&  
				cnv._bIsFilterHist  &&  
				dVal.ToString( sFormatToShow ).Length > 12 
				
				)
			{
				sFormatToShow = "e3";
			}

			// Init call only for filtered histogram and only axis Y
			if( bIsInitCall  &&   cnv._bIsFilterHist )
			{
				cnv.InitDigits( g, dVal.ToString( sFormatToShow ), fnt, bIsLeft );
				return;
			}

			// Captions whose anchor falls outside the window span of the axis bounds are skipped.
			if( !bIsLeft )
			{
				if( dX < cnv.Real2WinX( cnv.fMinX ) ||  dX > cnv.Real2WinX( cnv.fMaxX ) )
					return;
			}
			if( bIsLeft )
			{
				if( dY < cnv.Real2WinY( cnv.fMinY ) ||  dY > cnv.Real2WinY( cnv.fMaxY ) )
					return;
			}

			// Saved because the transform is reset below.
			GraphicsState gstat = g.Save();


			// Fixed-point formats are cut to the number's actual decimal places, so 2.5 with "F3"
			// becomes "F1" and prints "2.5". Exponent and decimal-integer formats skip this, and
			// so do filtered histograms. A format whose Substring(1) is not an integer, like
			// "N" or "G" with no digits, is left as it is.
			if(   'e' != sFormatToShow[0]   &&   'E' != sFormatToShow[0]    &&  'd' != sFormatToShow[0]    &&   'D' != sFormatToShow[0]   &&  !cnv._bIsFilterHist    )   // если формат е то количество десятичных разрядов не влияет на размер прямоугольника.
			{
				// определить количество десятичных разрядов в числе и сравнить его с iPrec
				int iDecierPlaces = CoorConverter.GetDecimalPlaces( (decimal)dVal );
				int iPrec;
				if( int.TryParse( sFormatToShow.Substring( 1 ), out iPrec ) )
					sFormatToShow = sFormatToShow[0] + (iPrec < iDecierPlaces ? iPrec : iDecierPlaces).ToString();
			}

			string sTODraw = nmShared.nmMathHelper.Format( dVal, sFormatToShow, "ERROR!" );
			SizeF sz = cnv.GetDigitalXY( g, sTODraw, fnt, dX, dY, bIsLeft );
			PointF[] pf = new PointF[1];
			pf[0] = new PointF( sz.Width, sz.Height );
			// Same device-pixel mapping as in nmLabelInfo.Draw, so drawing after ResetTransform
			// lands in the same spot.
			g.Transform.TransformPoints( pf );
			g.ResetTransform();


			SolidBrush drawBrush = new SolidBrush( Color );
			try
			{
				string s = nmShared.nmMathHelper.Format( dVal, sFormatToShow, "ERROR!" );
				SizeF sz1 = cnv.MeasureString( g, s + "XX", fnt, false );	// добавил иксы справа и слева чтобы текст в них не уползал
                // Both extents are rounded to whole pixels and swapped between the axes, so
                // m_iPixelLen holds the extent across the axis.
                if( bIsLeft )
                {
                    m_iPixelLen = (int)Math.Round( sz1.Width );
                    m_iPixelHeight = (int)Math.Round( sz1.Height );
                }
                else
                {
                    m_iPixelLen = (int)sz1.Height;
                    m_iPixelHeight = (int)Math.Round( sz1.Width );
                }
				// Non-histogram init calls reach here only to record the measured sizes.
				if( !bIsInitCall )
				{
			        g.DrawString( s, fnt, drawBrush, (float)pf[0].X, (float)pf[0].Y );
				}
			}
			catch
			{
				// If formatting or measuring throws, the raw value is drawn with default ToString
				// at the same point.
				g.DrawString( dVal.ToString() , fnt, drawBrush, (float)pf[0].X, (float)pf[0].Y );
			}
			g.Restore(gstat);
		}

		/// <summary>
		/// The measured pixel sizes are not copied; the next Draw sets them again.
		/// </summary>
		public nmAxisDivisionDigital CreateCopy()
		{ 
			return new nmAxisDivisionDigital
			{
				bRenderDig			 = bRenderDig,
				Color                = Color,
				nmfnt                = nmShared.nmFont.Copy( nmfnt ),
				Frequance            = Frequance,
				sFormat              = sFormat,
				bUseProjectFormat    = bUseProjectFormat,
				sFormatProjectLevel  = sFormatProjectLevel
			};
		}
	}

	/// <summary>
	/// Tick settings shared by major and minor divisions: tick length in pixels, line style and
	/// caption.
	/// </summary>
	[Serializable] public class nmDivisionBase
	{
		public int pixelLength = 5;					// length in pixels 
		public nmLine  DivisionLine = new nmLine();			// construction to draw lines
		public nmAxisDivisionDigital Digital    = new nmAxisDivisionDigital();			// рисовать ли числа у делений

		public bool bDivRender = true;				// draw ot not division for this axis

		/// <summary>
		/// The line and caption are copied rather than shared; bDivRender is not copied here, and
		/// the subclasses copy it themselves.
		/// </summary>
		public void ApplyTo( nmDivisionBase target )
		{
			target.pixelLength	= pixelLength;
			target.DivisionLine = DivisionLine.CreateCopy();
			target.Digital      = Digital.CreateCopy();
		}

		/// <summary>
		/// Replaces the line and caption with new objects, so references to the old ones held
		/// elsewhere no longer affect this division.
		/// </summary>
		public void SetDefaultProp()
		{
			pixelLength			= nmMUISupport.nmDivisionBaseDefaultpixelLength;
			DivisionLine		= new nmLine();
			Digital				= new nmAxisDivisionDigital();
			Digital.SetDefaultProp();
		}

		public void Draw(Graphics g, CoorConverter cnv, GraphAxisType AxisType, double x1, double y1, int iCurNum, bool bIsInitCall )
		{
			Draw( g, cnv, AxisType, x1, y1, iCurNum, bIsInitCall, true );
		}
		
		/// <summary>
		/// x1 and y1 are real coordinates of the tick. Ticks are skipped on init calls, and only
		/// the left and bottom axes draw numbers.
		/// </summary>
		public void Draw(Graphics g, CoorConverter cnv, GraphAxisType AxisType, double x1, double y1, int iCurNum, bool bIsInitCall, bool bDrawDig )
		{
			switch( AxisType )
			{
				case GraphAxisType.gatLeft:
					// Ticks are drawn only strictly inside fMinY..fMaxY, so none appear exactly on
					// a bound; the caption runs its own range check.
					if( (!bIsInitCall ) &&  ( !bIsInitCall ) && ( cnv.fMinY < y1 && cnv.fMaxY > y1 ) )
					{
						DivisionLine.DrawLinePixel( g, cnv, x1, y1, (-pixelLength), 0 );
					}
					if(  Digital.bRenderDig && bDrawDig )
						Digital.Draw( g, cnv, cnv.Real2WinX( x1 ) - pixelLength - 3 , cnv.Real2WinY( y1 ), y1, true, iCurNum, bIsInitCall  );					
				break;
				case GraphAxisType.gatDown:
					if( (!bIsInitCall)  &&   ( cnv.fMinX < x1 && cnv.fMaxX > x1 ) )
					{
						DivisionLine.DrawLinePixel( g, cnv, x1, y1, 0, (-pixelLength) );
					}
					if( Digital.bRenderDig && bDrawDig )
						Digital.Draw( g, cnv, cnv.Real2WinX( x1 ), cnv.Real2WinY( y1 ) - pixelLength - 3, x1, false, iCurNum, bIsInitCall );
				break;
				// The right axis has no range check and no caption.
				case GraphAxisType.gatRight:
					if( !bIsInitCall )
					{
						DivisionLine.DrawLinePixel( g, cnv, x1, y1, pixelLength, 0 );
					}
				break;
				case GraphAxisType.gatUp:
					if( (!bIsInitCall) &&  ( cnv.fMinX < x1 && cnv.fMaxX > x1 ) )
					{
						DivisionLine.DrawLinePixel( g, cnv, x1, y1, 0, (-pixelLength) );
					}
				break;
				}
			return;
		}

	}

	/// <summary>
	/// Major ticks either use iAutomaticalDivNum when automatic or the fixed dStep otherwise.
	/// </summary>
	[Serializable] public class nmAxisMajorDivision : nmDivisionBase
	{
		public bool bAutomaticalSetting = true;					// if automatically setting chosen divs is moved to the other place
		/// <summary>
		/// Not saved, so it is empty after loading until it is calculated again.
		/// </summary>
		[NonSerialized] public double dAutoMin;							// if this is an automatically calculated major division
		[NonSerialized] public double dAutoMax;							// bounds of axis should be kept in mind here
		
		public int iAutomaticalDivNum = 5;						// automatically drawn
		public double dStep = 1d;									// if manual step setting

		public nmAxisMajorDivision()
		{
			pixelLength = 5;
			bDivRender = true;
		}

		/// <summary>
		/// This is an overload, not an override; it calls the base copy and then adds the
		/// major-only fields. dAutoMin and dAutoMax are not copied.
		/// </summary>
		public void ApplyTo( nmAxisMajorDivision target )
		{
			base.ApplyTo( target );
			target.bDivRender	= bDivRender;
			target.bAutomaticalSetting	= bAutomaticalSetting;
			target.iAutomaticalDivNum	= iAutomaticalDivNum;
			target.dStep = dStep;
		}

		/// <summary>
		/// Declared with new, so a call through a nmDivisionBase reference runs only the base
		/// version and leaves these fields unchanged.
		/// </summary>
		public new void SetDefaultProp()
		{
			base.SetDefaultProp();
			bDivRender					= true;
			bAutomaticalSetting			= true;
			iAutomaticalDivNum			= 5;
			dStep						= 1;
		}
	}

	[Serializable] public class nmAxisMinorDivision : nmDivisionBase
	{
		public int CountByInterval = 3;

		/// <summary>
		/// Minor ticks are shorter than major ones (3 px against 5) and are turned off by default.
		/// </summary>
		public nmAxisMinorDivision()
		{
			pixelLength = 3;
			bDivRender = false;
		}

		public void ApplyTo( nmAxisMinorDivision target )
		{
			base.ApplyTo( target );
			target.bDivRender		= bDivRender;
			target.CountByInterval	= CountByInterval;
		}
		/// <summary>
		/// Hides the base method in the same way as the major division, so the base version alone
		/// leaves bDivRender and CountByInterval untouched.
		/// </summary>
		public new void SetDefaultProp()
		{
			base.SetDefaultProp();
			bDivRender				= false;
			CountByInterval	= 3;
		}
	}

	/// <summary>
	/// Only DrawBound is saved; the bound type and both values have to be set again after loading.
	/// </summary>
	[Serializable] public class  nmAxisBound
	{
		public bool DrawBound = true;

		[NonSerialized] public AxisBoundType BoundType;		// method of setting axis bounds

		[NonSerialized] public double BottomBoundValue;		// there could be two components:
		[NonSerialized] public double TopBoundValue;

		/// <summary>
		/// Copies all four fields, including the ones that are not saved.
		/// </summary>
		public static nmAxisBound CopyAxis( nmAxisBound AxisBoundCopyFrom )
		{
			return new nmAxisBound() 
			{ 
				DrawBound       = AxisBoundCopyFrom.DrawBound,
				BoundType       = AxisBoundCopyFrom.BoundType,
				BottomBoundValue= AxisBoundCopyFrom.BottomBoundValue,
				TopBoundValue   = AxisBoundCopyFrom.TopBoundValue
			};
		}
	};
}
