using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using nmMUI;

namespace nmProjInfo
{
#if NMGRAPHBASE_OWN_DATASETTYPE // one copy: nmGraphDataSetType is built from EnumsStructs.cs
	public enum nmGraphDataSetType
	{
		gdset2DCurve = 0,
		gdsetSurface3D = 1,
		gdsetHistogram2D = 2,
		gdsetNone = 3
	}
#endif

	[Serializable()]
	public class nmGraphBase
	{
		//
		// !!! WARNING !!!   2015.01.09
		// ctor is calling BaseW and BaseH properties directly. Because of BaseW and BaseH properties are getters/setters wrappers,
		// than all members of the class should be initialised before call of any both BaseW and BaseH properties.
		//
		// !!! WARNING !!!   2015.02.03
		// ALL non-trivial members MUST be checked at CopyBaseData. All trivial members are checked at CopyBaseData method too.
		//

		protected nmGraphDataSetType _dataSetType;

		/// <summary>
		/// Zoom factor range and step; zooming in and out moves m_fx and m_fy by 0.1 within 0.2 to
		/// 4.
		/// </summary>
		public static readonly float cfKMashMin = 0.2F;
		public static readonly float cfKMashMax = 4;
		public static readonly float cfKMashStep = 0.1F;
		//	Temporary solution.  
		[NonSerialized]
		private const long nOffsetWidth = 150;
		private const long nOffsetHeight = 250;
		public CoorConverter cnv = new CoorConverter();
		public Color BackColor;
		public float m_fx = 1f;
		public float m_fy = 1f;
		[NonSerialized]
		public Matrix m_Mtrx = new Matrix();
		/// <summary>
		/// The default base size is the working area less fixed margins. For example, 1920 by 1040
		/// gives 1770 by 790.
		/// </summary>
		public double dBaseW = SystemInformation.WorkingArea.Width - nOffsetWidth;
		public double dBaseH = SystemInformation.WorkingArea.Height - nOffsetHeight;
		public nmGraphAxis Axises = new nmGraphAxis();

		public nmGraphBase()
		{
			SetDefaultProp();
		}

		#region Interface

		public nmGraphDataSetType DataSetType
		{
			get { return _dataSetType; }
			set { _dataSetType = value; }
		}

		//
		// It is just getter/setter wrappers.
		//
		// Get Increment base for making separate neighbouring dataset
		public double BaseW
		{
			get
			{
				// A zero base is replaced by the screen aspect ratio instead of a pixel size. With
				// the sizes above, width becomes 1770 / 790, about 2.24.
				if (dBaseW == 0)
				{
					dBaseW = (double)(SystemInformation.WorkingArea.Width - nOffsetWidth) / (double)(SystemInformation.WorkingArea.Height - nOffsetHeight);
				}
				return dBaseW;
			}
			set { dBaseW = value; }
		}

		//
		// It is just getter/setter wrappers.
		public double BaseH
		{
			get
			{
				if (dBaseH == 0)
				{
					dBaseH = (double)(SystemInformation.WorkingArea.Height - nOffsetHeight) / (double)(SystemInformation.WorkingArea.Width - nOffsetWidth);
				}
				return dBaseH;
			}
			set { dBaseH = value; }
		}

		public void ApplyTo(nmGraphBase target)
		{
			target.BackColor = this.BackColor;
			this.Axises.ApplyTo(target.Axises);
		}

		public void SetDefaultProp()
		{
			this.BaseW = (double)(SystemInformation.WorkingArea.Width - nOffsetWidth);
			this.BaseH = (double)(SystemInformation.WorkingArea.Height - nOffsetHeight);

			this.m_Mtrx.Reset();

			this.BackColor = nmMUISupport.clrGraphBackColorDefault;
			this.Axises.SetDefaultProp();
		}

		public void FillBackGround(Graphics g, Rectangle rRealBox)
		{
			using (SolidBrush brBackGround = new SolidBrush(this.BackColor))
			{
				g.FillRectangle(brBackGround, rRealBox);
			}
		}

		private PointF TransformPoint(PointF pnt)
		{
			PointF[] aPnt = new PointF[1];
			aPnt[0] = pnt;
			m_Mtrx.TransformPoints(aPnt);
			return aPnt[0];
		}

		/// <summary>
		/// The screen point goes through m_Mtrx before the converter maps it to data units.
		/// </summary>
		public double WinX2Real(double x)
		{
			PointF pnt = new PointF((float)(x), 0);
			pnt = this.TransformPoint(pnt);
			return cnv.WinX2Real(pnt.X);
		}

		public double WinY2Real(double y)
		{
			PointF pnt = new PointF(0, (float)(y));
			pnt = this.TransformPoint(pnt);
			return cnv.WinY2Real(pnt.Y);
		}

		/// <summary>
		/// This is the reverse order of WinX2Real: the value goes to window units first, then
		/// through m_Mtrx.
		/// </summary>
		public double Real2WinX(double x)
		{
			x = cnv.Real2WinX(x);
			PointF pnt = new PointF((float)x, 0);
			pnt = this.TransformPoint(pnt);
			return pnt.X;
		}

		public double Real2WinY(double y)
		{
			y = cnv.Real2WinY(y);
			PointF pnt = new PointF(0.0F, (float)y);
			pnt = this.TransformPoint(pnt);
			return pnt.Y;
		}

		private SizeF GetZoomedRect()
		{
			Matrix mtrx = new Matrix();	// Matrix multiply coordinates by the 2D transformation matrix
			mtrx.Reset();
			mtrx.Scale(m_fx, m_fy);

			return cnv.GetPixelTransformedDrawArea(mtrx, this.BaseW, this.BaseH);
		}

		protected float GetKMashStepNextForZoomOut()
		{
			return cfKMashStep;
		}

		protected float GetKMashStepNextForZoomIn()
		{
			return cfKMashStep;
		}

		public bool ZoomOutIsEnabled
		{
			get
			{
				return (m_fx > cfKMashMin && m_fy > cfKMashMin);
			}
		}

		public bool ZoomInIsEnabled
		{
			get
			{
				return (m_fx < cfKMashMax && m_fy < cfKMashMax);
			}
		}

		public SizeF ZoomOut()
		{
			if (this.ZoomOutIsEnabled)
			{
				float CurrentStep = GetKMashStepNextForZoomOut();
				// The step is skipped when a factor equals the step exactly, so zooming out never
				// reaches zero.
				if (m_fx != CurrentStep && m_fy != CurrentStep)
				{
					m_fx -= CurrentStep;
					m_fy -= CurrentStep;
					// The converter zoom takes only m_fx; m_fx and m_fy always change together
					// here.
					cnv.m_fKMash = m_fx;
				}
			}
			return GetZoomedRect();
		}

		public SizeF ZoomIn()
		{
			if (this.ZoomInIsEnabled)
			{
				float CurrentStep = GetKMashStepNextForZoomIn();
				m_fx += CurrentStep;
				m_fy += CurrentStep;
				cnv.m_fKMash = m_fx;
			}
			return GetZoomedRect();
		}

		// Quick solution. Something wrong with resizing of paper.
		public SizeF ZoomResetPhysicalPic(double dW, double dH)
		{
			this.BaseW = dW;
			this.BaseH = dH;
			this.m_fx = 1f;
			this.m_fy = 1f;
			this.cnv.m_fKMash = 1;

			return this.GetZoomedRect();
		}

		/// <summary>
		/// The base is fitted to the screen aspect ratio. A base wider than the screen keeps its
		/// width and gets its height recomputed; otherwise it keeps its height and gets its width
		/// recomputed. For example, with a screen ratio of 2.24 and 1000 by 1000, the width becomes
		/// 2240.
		/// </summary>
		public SizeF ZoomResetPhysical(double dW, double dH)
		{
			double dReql = dW / dH;
			double dResMonitor = (double)(SystemInformation.WorkingArea.Width - nOffsetWidth) / (double)(SystemInformation.WorkingArea.Height - nOffsetHeight);

			this.BaseW = dW;
			this.BaseH = dH;
			if (dReql > dResMonitor)
			{
				this.BaseH = dW / dResMonitor;
			}
			else
			{
				this.BaseW = dH * dResMonitor;
			}
			this.m_fx = 1f;
			this.m_fy = 1f;
			this.cnv.m_fKMash = 1;

			return this.GetZoomedRect();
		}

		/// <summary>
		/// A uniform zoom is chosen that fits dW by dH against the current base. The width sets it
		/// when the target is narrower than the screen ratio; otherwise the height sets it.
		/// </summary>
		public SizeF ZoomReset(double dW, double dH)
		{
			double dReql = dW / dH;
			double dResMonitor = (double)(SystemInformation.WorkingArea.Width - nOffsetWidth) / (double)(SystemInformation.WorkingArea.Height - nOffsetHeight);

			if (dResMonitor >= dReql)
			{
				m_fy = (float)(dW / this.BaseW);
				m_fx = m_fy;
				this.cnv.m_fKMash = m_fy;
			}
			else
			{
				m_fx = (float)(dH / this.BaseH);
				m_fy = m_fx;
				this.cnv.m_fKMash = m_fx;
			}

			return this.GetZoomedRect();
		}

		// Set m_Mtrx from the graphics transform
		public void SetMatrix(ref Graphics g)
		{
			m_Mtrx = g.Transform;
		}
		#endregion

		#region AfterDraw event

		public event AfterDrawEventHandler AfterDraw;

		protected virtual void RaiseAfterDraw(int iMinX, int iMaxX, int iLowerVal, int iUpperVal)
		{
			if (AfterDraw != null)
			{
				AfterDraw(iMinX, iMaxX, iLowerVal, iUpperVal);
			}
		}

		#endregion

		#region Statics

		public static void CopyBaseData(ref nmGraphBase gbGraphDataNew, nmGraphBase gbGraphData)
		{
			CopyBaseData(ref gbGraphDataNew, gbGraphData, true);
		}

		/// <summary>
		/// The target's axes are replaced by copies. The matrix reference is shared between both
		/// objects, not cloned.
		/// </summary>
		public static void CopyBaseData(ref nmGraphBase gbGraphDataNew, nmGraphBase gbGraphData, bool bCopyZoomData)
		{
			gbGraphDataNew.Axises.nmaBottom = nmAxis.CopyAxis(gbGraphData.Axises.nmaBottom);
			gbGraphDataNew.Axises.nmaLeft = nmAxis.CopyAxis(gbGraphData.Axises.nmaLeft);
			gbGraphDataNew.Axises.nmaRight = nmAxis.CopyAxis(gbGraphData.Axises.nmaRight);
			gbGraphDataNew.Axises.nmaTop = nmAxis.CopyAxis(gbGraphData.Axises.nmaTop);

			gbGraphDataNew.BackColor = gbGraphData.BackColor;

			gbGraphDataNew.cnv.fMinY = gbGraphData.cnv.fMinY;
			gbGraphDataNew.cnv.fMaxY = gbGraphData.cnv.fMaxY;
			gbGraphDataNew.cnv.fMinX = gbGraphData.cnv.fMinX;
			gbGraphDataNew.cnv.fMaxX = gbGraphData.cnv.fMaxX;
			gbGraphDataNew.cnv.x1 = gbGraphData.cnv.x1;
			gbGraphDataNew.cnv.x2 = gbGraphData.cnv.x2;
			gbGraphDataNew.cnv.y1 = gbGraphData.cnv.y1;
			gbGraphDataNew.cnv.y2 = gbGraphData.cnv.y2;

			gbGraphDataNew.cnv.m_bXLogMash = gbGraphData.cnv.m_bXLogMash;
			gbGraphDataNew.cnv.m_bYLogMash = gbGraphData.cnv.m_bYLogMash;
			if (bCopyZoomData)
			{
				gbGraphDataNew.cnv.m_fKMash = gbGraphData.cnv.m_fKMash;
			}

			// Assigning through the properties means a zero source base is first turned into the
			// screen-ratio default.
			gbGraphDataNew.BaseH = gbGraphData.BaseH;
			gbGraphDataNew.BaseW = gbGraphData.BaseW;
			gbGraphDataNew.m_fx = gbGraphData.m_fx;
			gbGraphDataNew.m_fy = gbGraphData.m_fy;
			gbGraphDataNew.m_Mtrx = gbGraphData.m_Mtrx;

			gbGraphDataNew.DataSetType = gbGraphData.DataSetType;
		}
		#endregion
	}
}
