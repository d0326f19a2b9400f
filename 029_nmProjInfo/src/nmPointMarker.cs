/*
 * Draws a text symbol as a point marker at data coordinates, using a font scaled by the
 * converter's zoom factor. Init must run before Draw or DrawCoor, because it creates the brush,
 * the scaled font and the measured symbol size those methods read. Serialization goes through
 * nmSerializeHelper with this object as its site.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Reflection;

using nmShared;

namespace nmProjInfo
{
	#region === nmPointMarker class ===

	[Serializable()]
	public class nmPointMarker : ISerializable, InmSerializeHelperSite
	{
		public Color Color;
		/// <summary>
		/// The constructor runs SetDefaultProp after field initializers, so a new marker gets "0".
		/// A deserialized one keeps this value only if the helper does not restore the field.
		/// </summary>
		public string sMarkSymbol = "*";
		public nmFont MarkerFont = new nmFont();
		public bool Used = true;

		[NonSerialized]
		private SolidBrush sb;
		[NonSerialized]
		private SizeF szStr = new SizeF(0, 0);
		[NonSerialized]
		private Font fnt;
		[NonSerialized]
		private IntPtr oldFont = IntPtr.Zero;
		[NonSerialized]
		private IntPtr dc = IntPtr.Zero;
		[NonSerialized]
		private Font WorkFnt;

		// Constructor
		public nmPointMarker()
		{
			SetDefaultProp();
		}

		//
		// Deserialization support.
		//
		protected nmPointMarker(SerializationInfo info, StreamingContext context)
		{
			// SetDefaultProp is not called here, so fields the helper does not set keep their
			// initializer values.
			nmSerializeHelper.Deserialize(this, info, context, this);
		}

		//
		// Serialization support.
		//
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			nmSerializeHelper.Serialize(this, info, context, this);
		}

		bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi)
		{
			return false;
		}

		bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
		{
			//
			// Check for expcetion.
			//
			if (nmSerializeDirection.Deserialize != enuDirection || null == e)
			{
				return false;
			}

			//
			// Handle known names of field.
			//
			if ("Used" == fi.Name)
			{
				// A failure while reading Used sets it to true, and the method still returns
				// false.
				Used = true; // Set default.
			}

			//
			//  Return false to throw exception.
			//
			return false;
		}

		public void Init(Graphics g, CoorConverter cnv)
		{
			sb = new SolidBrush(Color);
			fnt = MarkerFont.GetNetFont();

			// The font size is multiplied by the zoom, so 10 pt at an m_fKMash of 1.5 becomes 15
			// pt.
			WorkFnt = new Font(fnt.FontFamily, fnt.Size * (float)cnv.m_fKMash, fnt.Style);

			szStr = cnv.MeasureString(g, sMarkSymbol, WorkFnt, false);
		}

		public void SetDefaultProp()
		{
			Color = Color.Black;
			sMarkSymbol = "0";
			MarkerFont.SetFont(new Font("FixedSys", 10));
		}

		public void Draw(Graphics g, CoorConverter cnv, double dX, double dY)
		{
			// Subtracting half the measured size centers the symbol on the point.
			dX = cnv.Real2WinX(dX) - szStr.Width / 2;
			dY = cnv.Real2WinY(dY) - szStr.Height / 2;

			g.DrawString(sMarkSymbol, WorkFnt, sb, (float)dX, (float)dY);
		}

		public void DrawCoor(Graphics g, CoorConverter cnv, double dX, double dY, int iIndex)
		{
			GraphicsState gs = g.Save();
			// Unlike Draw, half the height is added here, so the text origin sits half a symbol
			// below the point.
			PointF pnt = new PointF(
				(float)(cnv.Real2WinX(dX) - szStr.Width / 2),
				(float)(cnv.Real2WinY(dY) + szStr.Height / 2));
			PointF[] aPnt = new PointF[1];
			aPnt[0] = pnt;

			// The point is mapped through the current transform, then the transform is reset and
			// replaced by a translation, so the text is drawn at that spot free of earlier
			// scaling. Restore brings back the saved state.
			g.Transform.TransformPoints(aPnt);
			g.ResetTransform();
			g.TranslateTransform(aPnt[0].X, aPnt[0].Y);

			g.DrawString(sMarkSymbol, WorkFnt, sb, 0, 0);
			using (Font fntCoor = new Font("FixedSys", 10))
			{
				// The index and coordinates share the symbol's origin at (0, 0).
				g.DrawString(
					iIndex.ToString() + ":(" + dX.ToString() + ", " + dY.ToString() + ")",
					fntCoor, sb, 0, 0);
			}

			g.Restore(gs);
		}

		public nmPointMarker CreateCopy()
		{
			// MarkerFont is copied with nmFont.Copy, and the cached brush and fonts are not
			// carried over, so the copy needs Init before it can draw.
			return new nmPointMarker
			{
				Color = Color,
				MarkerFont = nmFont.Copy(MarkerFont),
				sMarkSymbol = sMarkSymbol,
				Used = Used,
			};
		}
	}
	#endregion // nmPointMarker class
}
