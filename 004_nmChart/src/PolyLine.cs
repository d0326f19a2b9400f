using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using nmShared;
using nmProjInfo;

namespace nmChart
{
	/// <summary>
	/// Ordered list of points of a connector line; the last point is the tip where the arrowhead is
	/// drawn. Points are stored unscrolled and the scroll offset is added only when drawing.
	/// </summary>
	internal class PolyLine
	{
		Point lastScrollLocation = Point.Empty; // prev scroll value

		ArrayList points;
		int iWidth = 1;
		Color color = Color.Black;
		bool bSelected;
		static private int iSelectedWidth = 2;

		/// <summary>
		/// Shared by every line, so each Draw call sets its color and width just before use.
		/// </summary>
		static private Pen pen = new Pen(Color.Black, 1);
		static private Pen selPen = new Pen(Color.CornflowerBlue, 2);

		public static readonly Color FileTranferLineColor = Color.Red;
		public static int FileTransferLineWidth = 3;

		nmChartElemCtl control;
		nmChartElemCtl fromControl;
		nmChartElemCtl toControl;

		nmCircle node;

		PolyLineType type = PolyLineType.NotSet;

		public PolyLine()
		{
			InitMembers(6);
		}
		public PolyLine(int capacity)
		{
			InitMembers(capacity);
		}
		protected void InitMembers(int listCapacity)
		{
			points = new ArrayList(listCapacity);
			pen.Width = iWidth;
			pen.Color = Color.Black;
		}
		/// <summary>
		/// Remembers the scroll offset it drew with, so the parameterless Erase can wipe the same
		/// pixels after a scroll.
		/// </summary>
		protected void Draw( Graphics g, Pen pen, Point ScrollPos)
		{
			// With fewer than two points no segment is drawn; with one point only the arrowhead
			// appears.
			for( int i = 0, e = points.Count-1; i < e; i ++)
			{
				g.DrawLine( pen,
					((Point)points[i]).X + ScrollPos.X,
					((Point)points[i]).Y + ScrollPos.Y,
					((Point)points[i+1]).X + ScrollPos.X,
					((Point)points[i+1]).Y + ScrollPos.Y);
			}

			// Draw arrow
			if( points.Count > 0)
			{
				Point arrowTop = new Point(((Point)points[points.Count - 1]).X + ScrollPos.X,
					((Point)points[points.Count - 1]).Y + ScrollPos.Y);

				// The helper always fills and outlines in colour, so an erase covers the arrowhead
				// in white itself, the outline with a pen wide enough for its smoothed edge.
				if( pen.Color == Color.White)
				{
					using( System.Drawing.Drawing2D.GraphicsPath arrow = nmGDIPlusHelper.CreateTriangle(arrowTop, 15, 10, 10))
					using( Pen edge = new Pen( Color.White, 3))
					{
						g.FillPath( Brushes.White, arrow);
						g.DrawPath( edge, arrow);
					}
				}
				else
					nmGDIPlusHelper.DrawPointer(g, arrowTop);
			}

			lastScrollLocation = ScrollPos;
		}
		public void AddPoint( Point point)
		{
			points.Add( point);
		}
		public void RemovePoint( Point point)
		{
			points.Remove( point);
		}
		public void RemovePointAt( int Index)
		{
			points.RemoveAt(Index);
		}
		public void Clear()
		{
			points.Clear();
		}
		/// <summary>
		/// Erases by drawing the line again in white, using the width it was last drawn with, so
		/// the old pixels are covered.
		/// </summary>
		public void Erase( Graphics g, Point ScrollPos)
		{
			using( Pen p = new Pen( Color.White))
			{
				p.Width = bSelected ? iSelectedWidth : Width;
				Draw( g, p, ScrollPos);

				// erase node 
				if( node != null)
				{
					node.Erase( g, ScrollPos);
				}
			}
		}
		public void Erase( Graphics g)
		{
			Erase( g, this.lastScrollLocation);
		}
		public void Draw( Graphics g, Point ScrollPos)
		{
			pen.Color = this.color;
			pen.Width = Width;
			Draw( g, bSelected ? selPen: pen, ScrollPos);
		}
		/// <summary>
		/// Make no same chunks for the given point.
		/// The comparison made with the own line and node bindings.
		/// </summary>
		/// <param name="node">
		/// The node object. Can't be null.
		/// See MakeNoSameChunks for information about results of the method.
		/// </param>
		/// <returns>True if at least one parameter has been changed.</returns>
		public static bool MakeNoSameChunks( PolyLine line1, nmCircle node)
		{
			return MakeNoSameChunks( line1, node.line, node);
		}
		/// <summary>
		/// Make no same chunks for the polyline and the given node.
		/// Change the coordinats only of given objects and puts it into the safe location.
		/// Example:
		/// If line1 contains vertical segment with the X = 50 and line2 contains vertical 
		/// segment with also X=50, so in that case the X for line2 will be changed to 52.
		/// Also, the same operation will be produced for horizontal segments.
		/// It's also can be changed the node's X and Y coordinates.
		///		[50,50]	[50, 200]						  [52,50]	[52, 200]
		///		[30,150][50, 150]						  [30, 150] [52, 150]
		///		[50,0] [50, 200]						  [50,0]	[52, 200]
		///		
		///		[20,20] [20,200]						  not changed
		///					|<--node(20, 20)
		///		[0,0]  [100,0]							  [10, 0] [100, 0]
		///					|<--node(10, 0)
		/// </summary>
		/// <param name="node">The object with coordinates equal with the line2</param>
		/// <returns>True if the objects coords was changed</returns>
		public static bool MakeNoSameChunks( PolyLine line1, PolyLine line2, nmCircle node)
		{
			return MakeNoSameChunks( line1, line2, node, false);
		}
		/// <summary>
		/// Shifts segments of line2 that overlap segments of line1, and the node with them when it
		/// lies on the moved segment. Only line2 and the node change. The loops skip the first and
		/// last segment of each line, so lines with fewer than four points are never changed.
		/// </summary>
		public static bool MakeNoSameChunks( PolyLine line1, PolyLine line2, nmCircle node, bool MatchVertical)
		{
			bool bMoved = false;
			if( line1.Count < 2 || line2.Count < 2)
				return bMoved;
			// Distance to move apart, enough to clear the node circle plus a thick transfer line.
			int iShift = nmCircle.Radius + FileTransferLineWidth; // to shift vertical segments

			// compare and adjust the points
			for( int i = 1; i < line1.Count - 2; i ++ )
			{
				for( int j = 1; j < line2.Count - 2; j ++)
				{
					Point FirstBegin = line1[i];
					Point FirstEnd = line1[i+1];
					Point SecondBegin = line2[j];
					Point SecondEnd = line2[j + 1];

					// skip empty segments
					if( FirstBegin == FirstEnd || SecondBegin == SecondEnd)
						continue;

					// Vertical comparison
					if( FirstBegin.X == FirstEnd.X && SecondBegin.X == SecondEnd.X && Math.Abs(FirstEnd.X- SecondEnd.X) < 4 && MatchVertical && j >= 1)
					{
						if( 
							( Math.Min( FirstBegin.Y, FirstEnd.Y) < SecondBegin.Y && SecondBegin.Y < Math.Max( FirstBegin.Y, FirstEnd.Y))
							|| ( Math.Min( FirstBegin.Y, FirstEnd.Y) < SecondEnd.Y && SecondEnd.Y < Math.Max( FirstBegin.Y, FirstEnd.Y))
							|| ( Math.Min( SecondBegin.Y, SecondEnd.Y) < FirstBegin.Y && FirstBegin.Y < Math.Max( SecondBegin.Y, SecondEnd.Y))
							|| ( Math.Min( SecondBegin.Y, SecondEnd.Y) < FirstEnd.Y && FirstEnd.Y < Math.Max( SecondBegin.Y, SecondEnd.Y))
							)
						{
							// check if it's large enough to move
							if( Math.Abs(SecondBegin.Y - SecondEnd.Y) > 10)
							{
								int yMin = Math.Min(SecondBegin.Y, SecondEnd.Y);
								int yMax = Math.Max(SecondBegin.Y, SecondEnd.Y);
								if( node != null && node.Center.X == SecondBegin.X)
								{
									if( yMin < node.Center.Y && node.Center.Y < yMax)
									{
										node.MoveX((j > 2 ? line2.ToControl.ElemIndex.Type == nmProjInfoElemType.Model : line2.Type == PolyLineType.In2In) ? -iShift : iShift);
									} // if node inside
								} // if( node != null)

								// Later segments move left when the line ends at an element and
								// right otherwise; earlier segments move left only for FromFile
								// lines.
								if( j > 2)
								{
									if( line2.ToControl.ElemIndex.Type == nmProjInfoElemType.Model)
									{
										SecondBegin.X -= iShift;
										SecondEnd.X -= iShift;
									}
									else
									{
										SecondBegin.X += iShift;
										SecondEnd.X += iShift;
									}
								} // if( j > 2)
								else
								{
									if( line2.Type == PolyLineType.In2In)
									{
										SecondBegin.X -= iShift;
										SecondEnd.X -= iShift;
									}
									else
									{
										SecondBegin.X += iShift;
										SecondEnd.X += iShift;
									}
								} // else
								// write segment
								line2[j] = SecondBegin;
								line2[j+1] = SecondEnd;
								bMoved = true;
							} // if large enough to move
						} // if()
					} // Vertical

					// Horisontal comparison
					if( FirstBegin.Y == FirstEnd.Y && SecondBegin.Y == SecondEnd.Y && Math.Abs(FirstEnd.Y- SecondEnd.Y) < 2)
					{
						// prepare first range
						int xFirstMin, xFirstMax;
						if(FirstBegin.X > FirstEnd.X)
						{
							xFirstMin = FirstEnd.X;
							xFirstMax = FirstBegin.X;
						}
						else
						{
							xFirstMin = FirstBegin.X;
							xFirstMax = FirstEnd.X;
						}

						// prepare second range
						int xSecondMin, xSecondMax;
						if(SecondBegin.X > SecondEnd.X)
						{
							xSecondMax = SecondBegin.X;
							xSecondMin = SecondEnd.X;
						}
						else
						{
							xSecondMin = SecondBegin.X;
							xSecondMax = SecondEnd.X;
						}

						// intersection comparison
						if( 
							( xFirstMin <= xSecondMin && xSecondMin <= xFirstMax)
							|| ( xFirstMin <= xSecondMax && xSecondMax <= xFirstMax)
							|| ( xSecondMin < xFirstMin && xFirstMin < xSecondMax)
							|| ( xSecondMin < xFirstMax && xFirstMax < xSecondMax)

							)
						{
							if( node != null && node.Center.Y == SecondBegin.Y)
							{
								node.MoveY(line2.TopLevel ? -(nmCircle.Radius + FileTransferLineWidth) : (nmCircle.Radius + FileTransferLineWidth));
							} // if( node != null && node.Center.Y == SecondBegin.Y)
							// Lines where both ends are top level move up, all other lines move
							// down, by the same amount the node moves.
							SecondBegin.Y += line2.TopLevel ? -(nmCircle.Radius + FileTransferLineWidth) : (nmCircle.Radius + FileTransferLineWidth);
							SecondEnd.Y   += line2.TopLevel ? -(nmCircle.Radius + FileTransferLineWidth) : (nmCircle.Radius + FileTransferLineWidth);
							// write segment
							line2[j]    = SecondBegin;
							line2[j+1]  = SecondEnd;
							bMoved = true;
						} // if( intersection)
					} // Horisontal

				} // for j
			} // for i

			return bMoved;
		}

		public bool IsBindedTo(nmChartElemCtl ctl)
		{
			return control == ctl;
		}
		public void BindToControl( nmChartElemCtl ctl)
		{
			control = ctl;
		}
		/// <summary>
		/// Returns 0 when there are no points or every Y is negative.
		/// </summary>
		public int GetMaxY()
		{
			int max = 0;
			foreach( Point point in points)
			{
				if( point.Y > max)
					max = point.Y;
			}
			return max;
		}
		#region Notification Interface
		/// <summary>
		/// Handler for Move on the start control. Erases at the old scroll offset and redraws at
		/// the parent's current one, so the parent must be a ScrollableControl.
		/// </summary>
		public void OnControlMove( object sender, EventArgs args)
		{
			using( Graphics g = fromControl.Parent.CreateGraphics())
			{
				this.Erase( g);
				Point p = (fromControl.Parent as ScrollableControl).AutoScrollPosition;
				if( node != null)
				{
					node.Erase( g, p);
					node.lastScrollLocation = p;
				}
				Draw( g, p);
				if( node != null)
				{
					node.Draw( g,p);
				}
			} // g
		}
		#endregion
		#region IDisposable members
		/// <summary>
		/// Detaches from the start control and breaks the link back from the node. FromControl must
		/// be set before this is called.
		/// </summary>
		public void Cleanup( )
		{
			fromControl.Move -= new EventHandler( OnControlMove);
			fromControl = null;
			toControl = null;
			control = null;
			if( node != null)
				node.line = null;
			node = null;
		}
		#endregion
		#region Object overrides
		/// <summary>
		/// Two lines are equal when their type and both end controls match; the points are not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if( obj == null || obj.GetType() != this.GetType())
				return false;

			PolyLine arg = (PolyLine) obj;
			if( this.type != arg.Type)
				return false;
			return arg.FromControl == this.FromControl && arg.ToControl == this.ToControl;
		}

		/// <summary>
		/// Reference hash, so lines that are equal may still hash differently in hashed
		/// collections.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
		#region Accessor methods
		public Point this[int Index]
		{
			get
			{
				return (Point) points[Index];
			}
			set
			{
				points[Index] = value;
			}
		}
		public bool Selected
		{
			get
			{
				return bSelected;
			}
			set
			{
				bSelected = value;
			}
		}
		public int Count
		{
			get 
			{
				return points.Count;
			}
		}
		public bool TopLevel
		{
			get 
			{
				return fromControl.TopLevel && toControl.TopLevel;
			}
		}
		public int Width
		{
			get
			{
				return iWidth;
			}
			// Values of zero or less are ignored and the old width is kept.
			set
			{
				if( value > 0)
					iWidth = value;
			}
		}
		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}
		public nmChartElemCtl FromControl
		{
			get
			{
				return fromControl;
			}
			set
			{
				// A null value is ignored. Setting a new control moves the Move subscription from
				// the old one to it.
				if( value != null)
				{
					if( fromControl != null)
						fromControl.Move -= new EventHandler( OnControlMove);
					fromControl = value;
					fromControl.Move += new EventHandler( OnControlMove);
				} // if
			}
		}
		public nmChartElemCtl ToControl
		{
			get
			{
				return toControl;
			}
			set
			{
				if( value != null)
				{
					toControl = value;
				} // if
			}
		}
		/// <summary>
		/// Sets the node of transfer line. The coords of the node changed too
		/// </summary>
		public nmCircle Node
		{
			get
			{
				return node;
			}
			// FromControl must be set before a non-null node is assigned.
			set
			{
				node = value;
				if( node != null)
					node.Origin = fromControl.Location;
			}
		}
		public PolyLineType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		#endregion
	} // class PolyLine
}
