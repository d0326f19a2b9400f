/*
 * Shows two read-only grids, sources on the left and destinations on the right, each listing every
 * model followed by its input and output items, with a panel between them where links are drawn as
 * Bezier curves. UpdateData loads models and links, and UpdateView rebuilds both grids and turns
 * each link into a pair of row indices in _transition. RedrawLines repaints the panel on paint,
 * scroll and mouse move, placing each curve at the middle of its rows even when a row is scrolled
 * out of view. Mouse clicks on the panel start, finish or remove links. The host can veto each
 * change through LinkCreated and LinkRemoved, and supplies the allowed destinations through
 * NeedPossibleTransferDestinations.
 */
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace nmProjSettings
{
	public partial class nmTransferLinkEditor : UserControl
	{
		/// <summary>
		/// Marker colour: when DrawLink receives it as the link colour, it uses the green or blue
		/// fill picked by the item's direction instead.
		/// </summary>
		private static readonly Color DefaultColorLinkArgument = Color.Transparent;

		/// <summary>
		/// Picks the icon, the text colour and the bold font of a row in AddRow.
		/// </summary>
		private enum RowType { Model, InFile, OutFile, InParam, OutParam }

		#region Property

		/// <summary>
		/// The getter reads only the source column, but the setter sets both ID columns.
		/// </summary>
		public bool ColIdVisible
		{
			get
			{
				return colSrcID.Visible;
			}
			set
			{
				colSrcID.Visible = colDstID.Visible = value;
			}
		}

		/// <summary>
		/// Must be set before UpdateData, because AddRow looks up every row icon in it by key.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}

			set
			{
				_imageList = value;
			}
		}

		#endregion Property

		#region Public

		public nmTransferLinkEditor()
		{
			InitializeComponent();
			InitTextValues();

			dgvSrc.SetDoubleBuffered();
			dgvDst.SetDoubleBuffered();
		}

		/// <summary>
		/// Replaces the designer header texts with localized strings.
		/// </summary>
		private void InitTextValues()
		{
			colSrcID.HeaderText = nmMUI.nmMUISupportForm.nmProjSettings_colSrcID_HeaderText;
			colSrcModel.HeaderText = nmMUI.nmMUISupportForm.nmProjSettings_colSrcModel_HeaderText;
			colSrcItem.HeaderText = nmMUI.nmMUISupportForm.nmProjSettings_colSrcItem_HeaderText;
			colDstID.HeaderText = nmMUI.nmMUISupportForm.nmProjSettings_colDstID_HeaderText;
			colDstModel.HeaderText = nmMUI.nmMUISupportForm.nmProjSettings_colDstModel_HeaderText; // Модель;
			colDstItem.HeaderText = nmMUI.nmMUISupportForm.nmProjSettings_colDstItem_HeaderText; // Приемник;
		}

		/// <summary>
		/// Вызывать как только все зависимые обработчики подключены
		/// </summary>
		public void UpdateData(List<Model> models, List<Link> links)
		{
			// Rebuilding the rows moves the current cell and would raise SelectedSrcChanged for
			// each one, so CellEnter is muted until the end. The previous flag value is restored
			// in finally, so a nested call leaves it as it was.
			var b = _dgvSrc_CellEnter_ignore;
			_dgvSrc_CellEnter_ignore = true;
			try
			{
				_models.Clear();
				_links.Clear();

				if (models != null)
				{
					foreach (var m in models)
					{
						// Dictionary.Add throws if two models share an Id.
						_models.Add(m.Id, m);
					}
				}

				if (links != null)
					_links.AddRange(links);

				UpdateView();
			}
			finally
			{
				_dgvSrc_CellEnter_ignore = b;
			}
		}

		/// <summary>
		/// Returns -1 when no row is current, otherwise the ID cell of the current source row.
		/// </summary>
		public int SelectedItemId
		{
			get
			{
				if (dgvSrc.CurrentCell == null || dgvSrc.CurrentCell.RowIndex < 0) return -1;
				return IdSrc(dgvSrc.CurrentCell.RowIndex);
			}
			set
			{
				// Model rows and item rows share one ID column, so the first row with a matching
				// value wins. Setting CurrentCell raises CellEnter and therefore
				// SelectedSrcChanged.
				foreach (DataGridViewRow r in dgvSrc.Rows)
				{
					if (value == IdSrc(r.Index))
					{
						dgvSrc.CurrentCell = r.Cells[colSrcModel.Index];
						return;
					}
				}

				// An unknown id clears the selection.
				dgvSrc.CurrentCell = null;
			}
		}

		#endregion Public

		#region Private

		/// <summary>
		/// Model names go in the Model column and item names in the Item column, and SrcIsParam
		/// relies on this split. The id goes both into the ID cell and into Tag.
		/// </summary>
		private DataGridViewRow AddRow(DataGridView grid, string strID, string name, RowType rowType, int id)
		{
			string nameSrc = (rowType == RowType.Model) ? name : "";
			string nameDst = (rowType == RowType.Model) ? "" : name; ;
			Image img = (rowType == RowType.InFile) ? ImageList.Images["FileIn"] :
						(rowType == RowType.OutFile) ? ImageList.Images["FileOut"] :
						(rowType == RowType.InParam) ? ImageList.Images["ParamIn"] :
						(rowType == RowType.OutParam) ? ImageList.Images["ParamOut"] :
						ImageList.Images["Model"];

			// The values are placed by column index because the two grids order their columns in
			// opposite directions.
			object[] v = new object[grid.Columns.Count];
			v[(grid == dgvSrc) ? colSrcModel.Index : colDstModel.Index] = nameSrc;
			v[(grid == dgvSrc) ? colSrcImage.Index : colDstImage.Index] = img;
			v[(grid == dgvSrc) ? colSrcItem.Index : colDstItem.Index] = nameDst;
			v[(grid == dgvSrc) ? colSrcID.Index : colDstID.Index] = id;

			// Input rows get dark green text, output rows dark blue, and model rows keep the grid
			// colour. File rows are also bold.
			var clr = grid.ForeColor;
			bool isFile = (rowType == RowType.InFile || rowType == RowType.OutFile);
			switch (rowType)
			{
				case RowType.InFile:
				case RowType.InParam:
					clr = Color.FromArgb(55, 86, 35);
					break;

				case RowType.OutFile:
				case RowType.OutParam:
					clr = Color.FromArgb(30, 78, 121);
					break;
			}

			var i = grid.Rows.Add(v);
			var row = grid.Rows[i];
			row.Tag = id;
			row.DefaultCellStyle.ForeColor = clr;
			row.DefaultCellStyle.Font = new Font(row.DataGridView.DefaultCellStyle.Font, isFile ? FontStyle.Bold : FontStyle.Regular);

			return row;
		}

		/// <summary>
		/// Clears and refills both grids in the same order, so a model or item has the same row
		/// index on both sides. The saved links are then mapped to row-index pairs.
		/// </summary>
		private void UpdateView()
		{
			_gridParametersSrc.Clear();
			_gridParametersDst.Clear();
			_transition.Clear();

			dgvSrc.Rows.Clear();
			dgvDst.Rows.Clear();

			var projInfo = nmProjInfoCls.ActiveProject;

			foreach (var m in _models)
			{
				var model = m.Value;
				AddRow(dgvSrc, null, model.Name, RowType.Model, model.Id);
				AddRow(dgvDst, null, model.Name, RowType.Model, model.Id);

				foreach (var i in model.Inputs)
				{
					var p = i.Value;
					var rowType = (p.DataType == Model.Item.DataTypes.File) ? RowType.InFile : RowType.InParam;
					string strID = (rowType == RowType.InFile) ? "" : projInfo.GetStringID((uint)p.Id);
					// Item ids must be unique across all models and both directions, or the
					// dictionary Add throws.
					_gridParametersSrc.Add(p.Id, new GridParameter(p, AddRow(dgvSrc, strID, p.Name, rowType, p.Id)));
					_gridParametersDst.Add(p.Id, new GridParameter(p, AddRow(dgvDst, strID, p.Name, rowType, p.Id)));
				}

				foreach (var i in model.Outputs)
				{
					var p = i.Value;
					var rowType = (p.DataType == Model.Item.DataTypes.File) ? RowType.OutFile : RowType.OutParam;
					string strID = (rowType == RowType.OutFile) ? "" : projInfo.GetStringID((uint)p.Id);
					_gridParametersSrc.Add(p.Id, new GridParameter(p, AddRow(dgvSrc, strID, p.Name, rowType, p.Id)));
					_gridParametersDst.Add(p.Id, new GridParameter(p, AddRow(dgvDst, strID, p.Name, rowType, p.Id)));
				}
			}

			foreach (var link in _links)
			{
				// A link whose SrcParamId or DstParamId is not an item of the loaded models throws
				// KeyNotFoundException. Links drawn by the user live only in _transition, so a
				// rebuild keeps them only if the host passes them back in links.
				_transition.Add(new KeyValuePair<int, int>(_gridParametersSrc[link.SrcParamId].Row.Index, _gridParametersDst[link.DstParamId].Row.Index));
			}

			Refresh();
		}

		/// <summary>
		/// Draws into an off-screen bitmap and copies it onto the panel in one step, instead of
		/// using the PaintEventArgs graphics. X and Y give the mouse position of a link being
		/// drawn; -1 means there is none.
		/// </summary>
		private void RedrawLines(int X = -1, int Y = -1)
		{
			using (Graphics gr = pnlDraw.CreateGraphics())
			{
				using (var bitmap = new Bitmap(pnlDraw.Width, pnlDraw.Height))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.SmoothingMode = SmoothingMode.AntiAlias;
						g.Clear(Color.White);

						// Every item row, file or parameter, gets an empty start circle at x = 7.
						for (int i = 0; i < dgvSrc.RowCount; i++)
						{
							if (!SrcIsParam(i)) continue;
							int Y_left = MiddleRowYPosition(dgvSrc, i);
							DrawCircleEx(g, Color.White, iosoColor.Black, 7, Y_left, 10);
						}

						// Destination circles appear only while a link is being drawn, and only on
						// rows whose id the host listed as allowed.
						for (int i = 0; i < dgvDst.RowCount; i++)
						{
							int Y_right = MiddleRowYPosition(dgvDst, i);
							if (_createLineMode && _dstIds.Contains(IdDst(i)))
							{
								DrawCircleEx(g, Color.White, iosoColor.Black, pnlDraw.Width - 7, Y_right, 10);
							}
						}

						DrawTransitions(g);

						if (X != -1 && Y != -1)
						{
							DrawNewTransition(g, _leftY, X, Y);
						}
					}

					gr.DrawImage(bitmap, 0, 0);
				}
			}
		}

		/// <summary>
		/// The radius argument is really the diameter. For example, 15 gives a 15-pixel circle
		/// whose corner is at x - 7, y - 7. The shared pen and brush are recoloured on every call.
		/// </summary>
		private void DrawCircleEx(Graphics gr, Color clrInner, Color clBorder, int x, int y, int radius)
		{
			_crcleBorder.Color = clBorder;
			_brsh.Color = clrInner;

			var radiusHalf = radius / 2;
			gr.FillEllipse(_brsh, x - radiusHalf, y - radiusHalf, radius, radius);
			gr.DrawEllipse(_crcleBorder, x - radiusHalf, y - radiusHalf, radius, radius);
		}

		private void DrawCircleEx(Graphics gr, Color clrInner, Color clBorder, Point pt, int radius)
		{
			DrawCircleEx(gr, clrInner, clBorder, pt.X, pt.Y, radius);
		}

		/// <summary>
		/// Unlike DrawCircleEx, here the radius is a true radius, so the box is 2 * radius wide.
		/// </summary>
		private void DrawCircle(Graphics gr, Pen pn, int x, int y, int radius)
		{
			gr.DrawEllipse(pn, x - radius, y - radius, radius * 2, radius * 2);
		}

		private void DrawCircle(Graphics gr, Pen pn, Point pt, int radius)
		{
			gr.DrawEllipse(pn, pt.X - radius, pt.Y - radius, radius * 2, radius * 2);
		}

		/// <summary>
		/// Gives the panel y coordinate of a row's middle, so link ends follow the grid as it
		/// scrolls.
		/// </summary>
		private int MiddleRowYPosition(DataGridView dgv, int rowIndex)
		{
			Rectangle r = dgv.GetRowDisplayRectangle(rowIndex, false);
			// A row that is not displayed gets an empty rectangle, so its position is extrapolated
			// from the displayed rows using the first displayed row's height plus divider as the
			// step.
			if (r.Top <= 0)
			{
				int firstRowIndex = dgv.FirstDisplayedScrollingRowIndex;
				int lasttRowIndex = firstRowIndex + (dgv.DisplayedRowCount(false) - 1);

				int y_min = dgv.GetRowDisplayRectangle(firstRowIndex, false).Top;
				int y_max = dgv.GetRowDisplayRectangle(lasttRowIndex, false).Bottom;
				int dy = dgv.Rows[firstRowIndex].Height + dgv.Rows[firstRowIndex].DividerHeight;

				// For example, with rows 10 to 29 shown, y_min 0 and a step of 24, row 7 gives 0 -
				// 3 * 24 = -72, so its curve runs off the top edge.
				if (rowIndex < firstRowIndex) return y_min - (firstRowIndex - rowIndex) * dy;
				else return y_max + (rowIndex - lasttRowIndex) * dy;
			}

			return r.Top + (r.Height / 2);
		}

		private void DrawTransitions(Graphics gr)
		{
			// Key and Value are row indices in dgvSrc and dgvDst, not y coordinates.
			foreach (var i in _transition)
			{
				int Y_left = i.Key, Y_right = i.Value;
				int top = MiddleRowYPosition(dgvSrc, Y_left);
				int height = MiddleRowYPosition(dgvDst, Y_right);
				var ptStart = new Point(7, top);
				var ptEnd = new Point(pnlDraw.Width - 7, height);
				// Both control points sit at the horizontal middle, at the start and end heights,
				// which gives an S-shaped curve.
				var ptctrl1 = new Point(pnlDraw.Width / 2, top);
				var ptctrl2 = new Point(pnlDraw.Width - pnlDraw.Width / 2, height);
				DrawLink(gr, Y_left, ptStart, ptEnd, ptctrl1, ptctrl2, clrInputFilling, DefaultColorLinkArgument);
			}
		}

		/// <summary>
		/// Draws the link still being created, from the start circle at its stored height to just
		/// left of the mouse. Yellow differs from the marker colour, so DrawLink keeps it.
		/// </summary>
		private void DrawNewTransition(Graphics gr, int LeftY, int x, int y)
		{
			//отмечает точку начала с соединением
			int top1 = LeftY;
			int height1 = y;
			var ptStart = new Point(7, top1);
			var ptEnd = new Point(x - 2, height1);
			var ptctrl1 = new Point(x / 2, top1);
			var ptctrl2 = new Point(x - x / 2, height1);
			DrawLink(gr, _startRowIndex, ptStart, ptEnd, ptctrl1, ptctrl2, Color.White, Color.Yellow);
		}

		private void DrawLink(Graphics gr, int rowIndexSrc, Point ptStart, Point ptEnd, Point ptctrl1, Point ptctrl2, Color clrDst, Color clrLink)
		{
			// The ID cell holds a boxed int written by AddRow, which is why the direct cast works.
			var idSrc = (int)dgvSrc.Rows[rowIndexSrc].Cells[colSrcID.Index].Value;

			bool isInput = _gridParametersSrc[idSrc].Parameter.DataDirection == Model.Item.DataDirections.Input;
			bool isFile = Model.Item.DataTypes.File == _gridParametersSrc[idSrc].Parameter.DataType;
			var clrInputOutput = isInput ? clrInputFilling : clrOutputFilling;

			// File links get a 15-pixel end circle and a 4-pixel pen; parameter links get 10 and
			// 2.
			var circleRadius = isFile ? 15 : 10;
			var penWidth = isFile ? 4 : 2;

			var linkColor = (DefaultColorLinkArgument == clrLink) ? clrInputOutput : clrLink;

			using (var pen = new Pen(linkColor))
			{
				pen.Width = penWidth;
				gr.DrawBezier(pen, ptStart, ptctrl1, ptctrl2, ptEnd);
			}
			DrawCircleEx(gr, clrInputOutput, iosoColor.Black, ptStart, circleRadius);
			DrawCircleEx(gr, clrDst, iosoColor.Black, ptEnd, circleRadius);
		}

		/// <summary>
		/// Returns the first source row whose start circle at x = 7 lies within 10 pixels of the
		/// point, otherwise -1.
		/// </summary>
		private int GetIndexAtPointLeft(int x, int y)
		{
			for (int i = 0; i < dgvSrc.RowCount; i++)
			{
				int Y_coordinate = MiddleRowYPosition(dgvSrc, i);

				if (Math.Pow(x - 7, 2) + Math.Pow(y - Y_coordinate, 2) <= Math.Pow(10, 2))
				{
					return i;
				}
			}
			return -1;
		}

		private int GetIndexAtPointRight(int x, int y)
		{
			for (int i = 0; i < dgvDst.RowCount; i++)
			{
				int Y_coordinate = MiddleRowYPosition(dgvDst, i);

				// Same test as on the left, against circles at 7 pixels from the panel's right
				// edge.
				if (Math.Pow(x - (pnlDraw.Width - 7), 2) + Math.Pow(y - Y_coordinate, 2) <= Math.Pow(10, 2))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Возвращает id по индексу. -1 если индекс не в границах
		/// </summary>
		private int IdSrc(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= dgvSrc.Rows.Count) return -1;
			return Convert.ToInt32(dgvSrc.Rows[rowIndex].Cells[colSrcID.Index].Value);
		}

		/// <summary>
		/// Возвращает id по индексу. -1 если индекс не в границах
		/// </summary>
		private int IdDst(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= dgvDst.Rows.Count) return -1;
			return Convert.ToInt32(dgvDst.Rows[rowIndex].Cells[colDstID.Index].Value);
		}

		/// <summary>
		/// Возвращает true если элемент по строке (индексу) является параметром
		/// </summary>
		private bool SrcIsParam(int rowIndex)
		{
			// Only model rows have an empty Item column, so this is true for file rows as well as
			// parameter rows.
			return !string.IsNullOrEmpty(dgvSrc.Rows[rowIndex].Cells[colSrcItem.Index].Value.ToString());
		}

		#endregion Private

		#region Events

		public delegate HashSet<int> EventHandlerNeedPossibleTransferDestinations(object sender, int idSrc);
		public event EventHandlerNeedPossibleTransferDestinations NeedPossibleTransferDestinations;
		private HashSet<int> RaiseNeedPossibleTransferDestinations(int idSrc)
		{
			// With no handler the set is empty, so no destination accepts the link being drawn.
			return (NeedPossibleTransferDestinations == null) ? new HashSet<int>() : NeedPossibleTransferDestinations(this, idSrc);
		}

		public delegate bool EventHandlerLinkCreated(object sender, int idSrc, int idDst);
		public event EventHandlerLinkCreated LinkCreated;
		private bool RaiseLinkCreated(int idSrc, int idDst)
		{
			// With no handler the link is accepted. A handler that returns false vetoes it. With
			// several handlers, C# uses the return value of the last one.
			return LinkCreated == null || LinkCreated(this, idSrc, idDst);
		}

		public delegate bool EventHandlerLinkRemoved(object sender, int idSrc, int idDst);
		public event EventHandlerLinkRemoved LinkRemoved;
		private bool RaiseLinkRemoved(int idSrc, int idDst)
		{
			return LinkRemoved == null || LinkRemoved(this, idSrc, idDst);
		}

		public delegate void EventHandlerSelectedSrcChanged(object sender, int idSrc);
		public event EventHandlerSelectedSrcChanged SelectedSrcChanged;
		private void RaiseSelectedSrcChanged(int idSrc)
		{
			if (SelectedSrcChanged != null)
				SelectedSrcChanged(this, idSrc);
		}

		private void dgvSrc_Scroll(object sender, ScrollEventArgs e)
		{
			RedrawLines();
		}

		private void dgvSrc_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (_dgvSrc_CellEnter_ignore)
				return;
			RaiseSelectedSrcChanged(IdSrc(e.RowIndex));
		}

		private void dgvDst_Scroll(object sender, ScrollEventArgs e)
		{
			RedrawLines();
		}

		private void pnlDraw_Paint(object sender, PaintEventArgs e)
		{
			RedrawLines();
		}

		/// <summary>
		/// Outside create mode a mouse move needs no repaint.
		/// </summary>
		private void pnlDraw_MouseMove(object sender, MouseEventArgs e)
		{
			if (!_createLineMode)
				return;

			RedrawLines(e.X, e.Y);
		}

		/// <summary>
		/// A click goes through up to three steps in order: remove a link, start a link, then
		/// finish or cancel a link.
		/// </summary>
		private void pnlDraw_MouseDown(object sender, MouseEventArgs e)
		{
			int leftrowIndex = GetIndexAtPointLeft(e.X, e.Y);
			int rightrowIndex = GetIndexAtPointRight(e.X, e.Y);

			//удаление линка
			if (!_createLineMode && -1 == leftrowIndex && rightrowIndex != -1)
			{
				// Searches from the newest link and removes the first one that ends at the clicked
				// destination row.
				for (int i = _transition.Count - 1; i >= 0; i--)
				{
					var current = _transition[i];
					if (rightrowIndex == current.Value)
					{
						leftrowIndex = current.Key;
						_transition.RemoveAt(i);
						if (RaiseLinkRemoved(IdSrc(leftrowIndex), IdDst(rightrowIndex)))
						{
							break;
						}
						else
						{
							// On a veto the link is restored, but now at the end of the list.
							_transition.Add(current);
							return;
						}
					}
				}
			}

			//старт создание бинда
			if (!_createLineMode && leftrowIndex != -1 && SrcIsParam(leftrowIndex))
			{
				// After a removal, leftrowIndex holds the removed link's source, so this block
				// immediately starts a new link from there. The user can then re-attach the loose
				// end.
				_startRowIndex = leftrowIndex;
				// The start height is taken once here and is not updated if the source grid
				// scrolls while drawing.
				_leftY = MiddleRowYPosition(dgvSrc, _startRowIndex);
				_createLineMode = true;

				_dstIds = RaiseNeedPossibleTransferDestinations(IdSrc(leftrowIndex));
				RedrawLines();
				return;
			}

			//окончание создания линка
			if (_createLineMode && _startRowIndex != -1 && rightrowIndex != -1)
			{
				// A destination that is not allowed adds nothing, and create mode ends below
				// anyway.
				if (_dstIds.Contains(IdDst(rightrowIndex)))
				{
					_endRowIndex = rightrowIndex;
					var val = new KeyValuePair<int, int>(_startRowIndex, _endRowIndex);
					_transition.Add(val);
					// The pair is added before the event so handlers see it. A veto takes it out
					// again and returns while still in create mode.
					if (RaiseLinkCreated(IdSrc(_startRowIndex), IdDst(_endRowIndex)))
					{
					}
					else
					{
						_endRowIndex = -1;
						_transition.Remove(val);
						return;
					}
				}
			}
			else
			{
				// Any click that does not complete a link clears the start row.
				_leftY = -1;
				_startRowIndex = -1;
			}

			//заканчивает режим рисованя линий в любых случаях, не только удачного окончания рисования
			_createLineMode = false;
			RedrawLines();
		}

		private void pnlDraw_SizeChanged(object sender, EventArgs e)
		{
			Refresh();
		}

		#endregion Events

		#region Fields

		private bool _createLineMode = false;
		/// <summary>
		/// Pairs of source and destination row indices. They stay valid only until UpdateView
		/// rebuilds the rows.
		/// </summary>
		private List<KeyValuePair<int, int>> _transition = new List<KeyValuePair<int, int>>();
		private Pen _crcleBorder = new Pen(iosoColor.Black);
		private SolidBrush _brsh = new SolidBrush(iosoColor.Black);
		private int _startRowIndex = -1;
		private int _endRowIndex = -1;
		/// <summary>
		/// Read only while a link is being drawn; it is set again when each new link starts.
		/// </summary>
		private int _leftY = -10000;

		/// <summary>
		/// id моделей с которыми можно работать в данный момент
		/// </summary>
		private HashSet<int> _dstIds = new HashSet<int>();

		/// <summary>
		/// Ties an item to the grid row that shows it, so links can be mapped from item ids to row
		/// indices.
		/// </summary>
		private class GridParameter
		{
			public Model.Item Parameter;
			public DataGridViewRow Row;

			public GridParameter() { }

			public GridParameter(Model.Item p, DataGridViewRow row) : this()
			{
				Parameter = p;
				Row = row;
			}
		}

		public class Model
		{
			public int Id;
			public string Name;

			/// <summary>
			/// UpdateView uses only the Values and their own Id; the keys are not read.
			/// </summary>
			public Dictionary<int, Item> Inputs = new Dictionary<int, Item>();
			public Dictionary<int, Item> Outputs = new Dictionary<int, Item>();

			public class Item
			{
				public int IdModel;
				public int Id;
				public string Name;
				public DataDirections DataDirection;
				public DataTypes DataType;

				public Item() { }

				public Item(int idModel, int id, string name, DataDirections dataDirection, DataTypes dataType) : this()
				{
					IdModel = idModel;
					Id = id;
					Name = name;
					DataDirection = dataDirection;
					DataType = dataType;
				}

				public enum DataDirections { Input, Output }

				public enum DataTypes { Parameter, File }
			}
		}

		/// <summary>
		/// Refers to items by item id, with the source item in the left grid and the destination
		/// item in the right one.
		/// </summary>
		public class Link
		{
			public int SrcParamId;
			public int DstParamId;

			public Link() { }

			public Link(int srcParamId, int dstParamId) : this()
			{
				SrcParamId = srcParamId;
				DstParamId = dstParamId;
			}
		}

		/// <summary>
		/// Keyed by item id, filled only for item rows; model ids are never added.
		/// </summary>
		private Dictionary<int, GridParameter> _gridParametersSrc = new Dictionary<int, GridParameter>();///<paramID, GridParam>
		private Dictionary<int, GridParameter> _gridParametersDst = new Dictionary<int, GridParameter>();///<paramID, GridParam>

		private Dictionary<int, Model> _models = new Dictionary<int, Model>();
		private List<Link> _links = new List<Link>();

		private Color clrInputFilling = Color.Green;
		private Color clrOutputFilling = Color.Blue;
		private bool _dgvSrc_CellEnter_ignore = false;
		private ImageList _imageList;

		#endregion Fields
	}
}
