/*
 * Lays out a project's models as a grid of columns, one column per dependency level, links them
 * with transition lines, and paints the result into a cached bitmap on a scrollable panel.
 * ProjInfoUpdate stores the project and calls InitChart, which rebuilds the element and transition
 * dictionaries, then Redraw sizes the bitmap and panel and calls Draw. Draw renders the Start and
 * Stop boxes, the models and the lines, and calls RecalcTransitions on every pass so each line's
 * end points follow the models' current connectors. Mouse moves set the hover focus, clicks set
 * the selection and raise events, and the context menu items raise events for the selected model.
 * InitChart must run before Draw, because RecalcTransitions looks up every transition end in
 * _Models4Draw.
 */
namespace nmProjSettings {
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using nmShared;
	using nmSharedConst;
	using nmProjInfo;

	/// <summary>
	/// Summary description for nmAlgorithmChart.
	/// </summary>
	public partial class nmAlgorithmChart : UserControl {

		/// <summary>
		/// Project whose models are charted. Only ProjInfoUpdate sets it, and InitChart reads it,
		/// so it must be set before any rebuild.
		/// </summary>
		private nmProjInfoCls m_ProjInfo;

		/// <summary>
		/// World translation that Draw applies after the zoom scale. InitChart sets it from the
		/// margin so that the Start box, which sits at negative world X, lands inside the bitmap.
		/// </summary>
		private int _transformX = 0;
		private int _transformY = 0;
		/// <summary>
		/// Position of the coordinate label drawn by DrawGrid.
		/// </summary>
		private int _x = 0, _y = 0;
		/// <summary>
		/// Zoom factor. It multiplies both the bitmap size in Redraw and the world transform in
		/// Draw.
		/// </summary>
		private float _scale = 1;
		/// <summary>
		/// Bitmap reused between redraws and replaced only when the scaled size changes. The same
		/// instance is handed to DoRepaint subscribers.
		/// </summary>
		private Bitmap _image = null;
		/// <summary>
		/// World location of the last mouse click.
		/// </summary>
		private Point _cursor = Point.Empty;

		/// <summary>
		/// Right-edge midpoint of the Start box and left-edge midpoint of the Stop box, in world
		/// units. Draw recomputes both before RecalcTransitions uses their X values for the
		/// boundary lines.
		/// </summary>
		private Point _start_point = new Point();
		private Point _stop_point = new Point();

		/// <summary>
		/// Drawable elements keyed by model ID. Every ID used as a key in the transition
		/// dictionaries below must be present here, or the indexer in RecalcTransitions throws
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<uint, IDrawElementAlg> _Models4Draw = new Dictionary<uint, IDrawElementAlg>();
		/// <summary>
		/// Lines keyed by (source ID, target ID) that run from the source's Out connector to the
		/// target's In connector.
		/// </summary>
		private Dictionary<KeyValuePair<uint, uint>, wfTransitionLines> _out_transitions = new Dictionary<KeyValuePair<uint, uint>, wfTransitionLines>();
		/// <summary>
		/// Lines keyed by (source ID, target ID) that run from In connector to In connector.
		/// </summary>
		private Dictionary<KeyValuePair<uint, uint>, nmTransitionFromInToInLines> _in_transitions = new Dictionary<KeyValuePair<uint, uint>, nmTransitionFromInToInLines>();
		/// <summary>
		/// Keyed by a single model ID. Right lines run from that model's Out connector to the Stop
		/// box, and left lines run from the Start box to the model's In connector.
		/// </summary>
		private Dictionary<uint, wfTransitionLines> _bound_transitions_right = new Dictionary<uint, wfTransitionLines>();
		private Dictionary<uint, wfTransitionLines> _bound_transitions_left = new Dictionary<uint, wfTransitionLines>();

		/// <summary>
		/// Loop state: the loop element, the model its line points back to, the line itself
		/// (rebuilt on each RecalcTransitions call), and the loop's member models keyed by ID. A
		/// null _loopModels means the project has no loop.
		/// </summary>
		private nmDrawLoop _loop = null;
		private nmDrawModel_Alg _loop_target = null;
		private nmTransitionLoop _loop_Line = null;
		private Dictionary<uint, nmModelInfo> _loopModels = null;

		/// <summary>
		/// The selected element changes on click or through SelectedID. The focused element changes
		/// on mouse hover.
		/// </summary>
		private IDrawElementAlg _selectedModel = null;
		private IDrawElementAlg _focusedModel = null;

		public delegate void OpenFiles(uint id);
		/// <summary>
		/// Step used by the zoom buttons. It is also the smallest scale that pbZoomMinus_Click
		/// allows.
		/// </summary>
		private float _scale_facor = 0.1f;
		/// <summary>
		/// Bound of the focused element. Empty means nothing is focused, and a non-empty value lets
		/// the mouse handlers skip the full hit-test scan.
		/// </summary>
		private Rectangle _last_bound = Rectangle.Empty;

		public nmAlgorithmChart() {
			InitializeComponent();

			// Drops the designer's empty list so that InitChart treats icons as absent until
			// HeadersImages supplies a list.
			imageList = null;

			// Double-buffered user painting on the panel. ResizeRedraw makes a size change made in
			// Redraw invalidate the panel, so a Paint pass follows.
			pnlPicture.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			pnlPicture.SetStyle(ControlStyles.UserPaint, true);
			pnlPicture.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			pnlPicture.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Rebuilds the chart from the given project and paints it at once through CreateGraphics.
		/// The ref argument is only read.
		/// </summary>
		public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo) {
			m_ProjInfo = nmpiProjInfo;
			InitChart();
			Redraw(null);
		}

		/// <summary>
		/// Must be set before ProjInfoUpdate, because icons are taken from the list only while
		/// InitChart builds the elements.
		/// </summary>
		public ImageList HeadersImages {
			set {
				imageList = value;
			}
		}

		/// <summary>
		/// The pixel size is the grid size in nodes plus a margin on both sides, times pixels per
		/// node, times the zoom. For example, a 20x8 grid with a 2-node margin, 10 px per node and
		/// a scale of 1.5 gives (20+4)*10*1.5 = 360 by (8+4)*10*1.5 = 180.
		/// </summary>
		public void Redraw(System.Drawing.Graphics grForm, int cursor_x = -1, int cursor_y = -1) {
			Size size = draw_settings.Instance.GetGridDimensionsAlg(_Models4Draw.Values);

			int width = (size.Width + (draw_settings.Instance.nodes_to_outer_boundary * 2)) * draw_settings.pixel_per_grid_node;
			int height = (size.Height + (draw_settings.Instance.nodes_to_outer_boundary * 2)) * draw_settings.pixel_per_grid_node;

			// The int cast truncates, so fractional pixels are dropped.
			width = (int)((float)width * _scale);
			height = (int)((float)height * _scale);

			if (_image == null || _image.Width != width || _image.Height != height) {
				_image = new Bitmap(width, height);
			}

			// Resizing the inner panel is what makes the outer AutoScroll panel show scroll bars
			// for a large or zoomed chart.
			if (pnlPicture.Width != width || pnlPicture.Height != height) {
				pnlPicture.Size = new Size(width, height);
			}

			using (Graphics gr_cache = Graphics.FromImage(_image)) {

				// Draw returns at once when the clip is infinite, so this finite clip is required
				// for anything to be drawn.
				RectangleF screen_rect = new RectangleF(0, 0, width, height);
				gr_cache.SetClip(screen_rect);

				Draw(gr_cache, screen_rect, cursor_x, cursor_y);

				// A null Graphics means a direct call outside Paint, so the bitmap is copied
				// through a temporary Graphics for the panel.
				if (grForm == null) {

					using (Graphics gr_form = pnlPicture.CreateGraphics()) {
						gr_form.DrawImage(_image, 0, 0);
					}

				} else {
					grForm.DrawImage(_image, 0, 0);
				}
			}

			FireDoRepaint(_image);
		}

		/// <summary>
		/// Only changes _scale. Nothing is repainted until Redraw or a Paint pass runs.
		/// </summary>
		public void ZoomMinus(float scale_facor = 0.1f) {
			_scale -= scale_facor;
		}

		public void ZoomPlus(float scale_facor = 0.1f) {
			_scale += scale_facor;
		}

		/// <summary>
		/// Draws an origin label at the placement start and a label showing _x and _y at that
		/// point. The caller's smoothing mode is restored at the end.
		/// </summary>
		private void DrawGrid(Graphics gr) {

			GraphicsPath path = new GraphicsPath();
			SmoothingMode save_mode = gr.SmoothingMode;
			gr.SmoothingMode = SmoothingMode.None;
			int shift = 0;
			int x_start = draw_settings.Instance.X_start_placement_coor;
			int y_start = draw_settings.Instance.Y_start_placement_coor;

			using (Pen p = new Pen(Color.Blue, 2f)) {
			}

			using (Brush b = new SolidBrush(Color.LightSlateGray)) {
				gr.DrawString("(0, 0)", new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular), b, x_start, y_start);
				gr.DrawString("[x=" + _x.ToString() + ", y=" + _y.ToString() + "]", new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular), b, _x, _y);
			}

			gr.SmoothingMode = save_mode;
		}

		/// <summary>
		/// Works in world units once the transforms are set. Because TranslateTransform prepends to
		/// the scale, a world point maps to (world + translate) * scale.
		/// </summary>
		public void Draw(System.Drawing.Graphics gr, RectangleF rect_screen, int cursor_x = -1, int cursor_y = -1) {
			if (gr.Clip.IsInfinite(gr)) {
				return;
			}

			// The screen and world rectangles are stored in the shared draw_settings instance for
			// other code that reads them.
			draw_settings.Instance.rect_screen = rect_screen;

			gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.PageUnit = GraphicsUnit.Pixel;
			gr.ScaleTransform(_scale, _scale);
			gr.TranslateTransform(_transformX, _transformY);

			// After the transforms, ClipBounds is in world units. With a 360x180 clip, a scale of
			// 1.5 and a translation of (70, 20), it becomes X = 0/1.5 - 70 = -70, Y = -20, with a
			// size of 240x120.
			draw_settings.Instance.rect_world = gr.ClipBounds;

			using (Brush br_white = new SolidBrush(Color.White)) {
				gr.FillRectangle(br_white, gr.ClipBounds);
			}

			Size size = draw_settings.Instance.GetGridDimensionsAlg(_Models4Draw.Values);

			// The Start box sits left of world X = 0 by the margin plus its own width. With a
			// 2-node margin, a 3-node width and 10 px per node, X = -(2+3)*10 = -50, the width is
			// 30 and Right = -20, which becomes _start_point.X.
			Rectangle start_rect_start = new Rectangle(-(draw_settings.Instance.nodes_to_outer_boundary + draw_settings.start_stop_max__node_width) * draw_settings.pixel_per_grid_node, 
							0, draw_settings.start_stop_max__node_width * draw_settings.pixel_per_grid_node, size.Height * draw_settings.pixel_per_grid_node);
			_start_point = new Point(start_rect_start.Right, start_rect_start.Height / 2);

			using (Pen pen_header = new Pen(iosoColor.BackModelGridHeaderInactive)) {
				gr.DrawRectangle(pen_header, start_rect_start);
			}

			StringFormat format = new StringFormat();
			format.Alignment   = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			format.FormatFlags = StringFormatFlags.DirectionVertical;

			using (SolidBrush br_black = new SolidBrush(iosoColor.Black)) {
				gr.DrawString("Старт", iosoFonts.ModelGridHeader, br_black, start_rect_start, format);
			}


			// The Stop box ends one node short of the grid width. Its left edge becomes
			// _stop_point.X.
			Rectangle stop_rect_start = new Rectangle((size.Width - draw_settings.start_stop_max__node_width - 1) * draw_settings.pixel_per_grid_node, 
							0, draw_settings.start_stop_max__node_width * draw_settings.pixel_per_grid_node, size.Height * draw_settings.pixel_per_grid_node);

			using (Pen pen_header = new Pen(iosoColor.BackModelGridHeaderInactive)) {
				gr.DrawRectangle(pen_header, stop_rect_start);
			}

			using (SolidBrush br_black = new SolidBrush(iosoColor.Black)) {
				gr.DrawString("Стоп", iosoFonts.ModelGridHeader, br_black, stop_rect_start, format);
			}
			_stop_point = new Point(stop_rect_start.Left, start_rect_start.Height / 2);

			// The models are drawn once before RecalcTransitions reads their connectors, and again
			// after the lines are drawn.
			foreach (IDrawElementAlg el in _Models4Draw.Values) {
				el.Draw(gr);
			}

			// Recomputed on every draw so the line ends match the models' current connectors.
			RecalcTransitions();
			foreach (wfTransitionLines el in _out_transitions.Values) {
				el.Draw(gr);
			}

			foreach (wfTransitionLines el in _bound_transitions_left.Values) {
				el.Draw(gr);
			}

			using (SolidBrush br = new SolidBrush(Color.White)) {
				using (Pen pen =  new Pen(new SolidBrush(iosoColor.TransitionTriangle))) {
					foreach (wfTransitionLines el in _bound_transitions_right.Values) {
						el.Draw(gr);

						// Each line into Stop gets a white-filled, outlined triangle placed 10
						// units left of its end point.
						GraphicsPath pth = nmGDIPlusHelper.CreateTriangle(new Point(el.TargetPoint.X - 10, el.TargetPoint.Y), 0, -10, 10);
						gr.FillPath(br, pth);
						gr.DrawPath(pen, pth);

					}
				}
			}

			foreach (nmTransitionFromInToInLines el in _in_transitions.Values) {
				el.Draw(gr);
			}

			// Models are drawn after transitions to be on top
			foreach (IDrawElementAlg el in _Models4Draw.Values) {
				el.Draw(gr);
			}

			// Loop
			if (_loop_Line != null) {
				_loop_Line.Draw(gr);
			}


			// Cursor coordinates are in screen space. PointToClient converts them to panel space,
			// and WinX2Real and WinY2Real map that to world units. A translucent box of the
			// placement size (alpha 50 of 255) is then drawn there.
			if (cursor_x > -1 && cursor_y > -1) {
				using (Brush brush = new SolidBrush(Color.White)) {
					Point form_coor = pnlPicture.PointToClient(new Point(cursor_x, cursor_y));
					Point mouse_location = new Point(draw_settings.Instance.WinX2Real(form_coor.X), draw_settings.Instance.WinY2Real(form_coor.Y));
					Rectangle placement = new Rectangle(mouse_location.X, mouse_location.Y, nmDrawModel_Alg.placement_width, nmDrawModel_Alg.placement_height);

					using (Brush br = new SolidBrush(Color.FromArgb(50, iosoColor.ForeParamIndependent))) {
						gr.FillRectangle(br, placement);
					}

					using (Pen pen = new Pen(new SolidBrush(Color.FromArgb(50, iosoColor.TransitionTriangle)), 1f)) {
						gr.DrawRectangle(pen, placement);
					}
				}
			}

			// Clears the scale and translation so the caller's Graphics is left untransformed.
			gr.ResetTransform();
		}

		/// <summary>
		/// Sets each line's end points from the model connectors. The keys never change here; only
		/// the stored line objects are updated.
		/// </summary>
		private void RecalcTransitions() {
			foreach (KeyValuePair<uint, uint> id_pair in _out_transitions.Keys) {
				IDrawElementAlg src = _Models4Draw[id_pair.Key];
				IDrawElementAlg tgt = _Models4Draw[id_pair.Value];

				wfTransitionLines wtl = _out_transitions[id_pair];
				wtl.SourcePoint = src.Out_Connector;
				wtl.TargetPoint = tgt.In_Connector;
			}

			// from in to in
			foreach (KeyValuePair<uint, uint> id_pair in _in_transitions.Keys) {
				IDrawElementAlg src = _Models4Draw[id_pair.Key];
				IDrawElementAlg tgt = _Models4Draw[id_pair.Value];

				nmTransitionFromInToInLines wtl = _in_transitions[id_pair];
				// These lines run from the source's In connector to the target's In connector.
				wtl.SourcePoint = src.In_Connector;
				wtl.TargetPoint = tgt.In_Connector;
			}

			// Start lines are horizontal: they begin at the Start box's X and at the target
			// connector's Y.
			foreach (uint id in _bound_transitions_left.Keys) {
				IDrawElementAlg tgt = _Models4Draw[id];

				wfTransitionLines ting = _bound_transitions_left[id];
				ting.TargetPoint = tgt.In_Connector;
				ting.SourcePoint = new Point(_start_point.X, ting.TargetPoint.Y);
			}

			// Stop lines are horizontal: they run from the source's Out connector to the Stop
			// box's X at the same Y.
			foreach (uint id in _bound_transitions_right.Keys) {
				IDrawElementAlg src = _Models4Draw[id];

				wfTransitionLines ting = _bound_transitions_right[id];
				ting.SourcePoint = src.Out_Connector;
				ting.TargetPoint = new Point(_stop_point.X, ting.SourcePoint.Y);
			}

			// A new dash-dot loop line is created on each call. It runs from the loop header's Out
			// connector back to the loop target's header In connector.
			if (_loop_target != null && _loop != null) {
				_loop_Line = new nmTransitionLoop(iosoColor.TransitionOutSrc, DashStyle.DashDot, 2f);

				_loop_Line.SourcePoint = _loop.Header_Out_Connector;
				_loop_Line.TargetPoint = _loop_target.Header_In_Connector;
			}
		}

		/// <summary>
		/// Discards all elements and lines, then rebuilds them from m_ProjInfo in order: grid
		/// placement, loop target, Start and Stop lines, then model-to-model lines.
		/// </summary>
		protected void InitChart() {
			_Models4Draw.Clear();
			_in_transitions.Clear();
			_out_transitions.Clear();
			_bound_transitions_right.Clear();
			_bound_transitions_left.Clear();
			_loop = null;
			_loopModels = null;

			// The X translation adds 5 extra nodes to the margin, leaving room for the Start box
			// that lies at negative X.
			_transformX = (draw_settings.Instance.nodes_to_outer_boundary + 5) * draw_settings.pixel_per_grid_node;
			_transformY = draw_settings.Instance.nodes_to_outer_boundary * draw_settings.pixel_per_grid_node;

			_loop_target = null;
			_loop_Line = null;

			nmModelInfoCln models_list_iterated = new nmModelInfoCln();

			int col_net = -1; // level
			nmModelInfoCln level_models = null;

			// Each pass asks for the next level of models given the ones already placed. Each
			// level becomes a column, and each model's index in the level becomes its row. For
			// example, level 0 = {A, B} gives (0,0) and (0,1), and level 1 = {C} gives (1,0). An
			// empty level ends the loop.
			do {
				level_models = nmProjInfoCls.NextModelLevelCln(m_ProjInfo, models_list_iterated);
				if (level_models == null || level_models.Count <= 0) {
					break;
				}

				models_list_iterated.AddRange(level_models);

				col_net++;
				for (int i = 0; i < level_models.Count; i++) {
					IDrawElementAlg el = null;

					if (level_models[i].ModelTypeGuid != nmModelTypeGuides.Loop) {
						// Icons are looked up by ModelImageIndex only when an image list with at
						// least one image is present. Otherwise the element gets null.
						el = new nmDrawModel_Alg(level_models[i], ((imageList == null || imageList.Images.Count == 0) ? null : imageList.Images[level_models[i].ModelImageIndex]));
					} else {
						// Loop-type models become nmDrawLoop elements. When there are several,
						// _loop keeps the last one placed.
						_loop = new nmDrawLoop(level_models[i], ((imageList == null || imageList.Images.Count == 0) ? null : imageList.Images[level_models[i].ModelImageIndex]));
						el = _loop;
					}
					el.Position = new Point(col_net, i);

					// Dictionary.Add throws if two models share an ID.
					_Models4Draw.Add(el.ModelID, el);
				}

			} while (models_list_iterated.Count <= m_ProjInfo.Models.Count);

			// - Loop
			if (_loop != null) {
				nmModelInfo loop_info_model = _loop.HostModel;
				_loopModels = m_ProjInfo.CollectLoopModels(loop_info_model);

				// Picks as loop target a loop member other than the loop model itself. A later
				// candidate replaces the current one unless it is at or beyond it in both X and Y.
				// With the current target at (2,1), a candidate at (3,0) replaces it, but one at
				// (3,2) is skipped.
				if (_loopModels.Count != 0) {
					
					foreach (IDrawElementAlg el in _Models4Draw.Values) {
						if (_loopModels.ContainsKey(el.ModelID) && el.ModelID != loop_info_model.ID) {

							if (_loop_target != null && el.Position.X >= _loop_target.Position.X && el.Position.Y >= _loop_target.Position.Y) {
								continue;
							}
							_loop_target = (nmDrawModel_Alg)el;
						}
					}
				}
			}// - Loop



			// Collects models whose outputs feed another model's input, as tested by
			// IsOutTransferSource. Models in this set get no line to Stop.
			Dictionary<uint, nmModelInfo> target_models = new Dictionary<uint, nmModelInfo>();

			foreach (IDrawElementAlg dmi in _Models4Draw.Values) {
				nmModelInfo mi = dmi.HostModel;
				if (mi.ModelTypeGuid == nmModelTypeGuides.Loop) {
					continue;
				}

				nmModelInfoCln mircln = m_ProjInfo.GetModelListWithTransferLinks(mi);
				// Models with no incoming transfer links get a line from Start. Loop members other
				// than the loop target get none, because they are reached through the loop.
				if (mircln.Count == 0 && !_bound_transitions_left.ContainsKey(mi.ID)) {

					// -Loop
					if(_loopModels != null && _loopModels.Count > 0 && _loopModels.ContainsKey(mi.ID)  && (_loop_target == null || mi.ID != _loop_target.ModelID)) {
						// do nothing - no start link
					}
					else {// -Loop
						wfTransitionLines td_line = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
						_bound_transitions_left.Add(mi.ID, td_line);
					}
				}

				foreach (nmModelInfo mi_target in mircln) {
					if (target_models.ContainsKey(mi_target.ID)) {
						continue;
					}
					if (IsOutTransferSource(mi_target)) {
						target_models.Add(mi_target.ID, mi_target);
					}
				}
			}

			// Each non-loop model that feeds nothing ends at Stop. A loop member instead gets a
			// line to the loop element, and the loop element gets one shared line to Stop.
			foreach (IDrawElementAlg dmi in _Models4Draw.Values) {
				nmModelInfo mi_src = dmi.HostModel;
				if (mi_src.ModelTypeGuid == nmModelTypeGuides.Loop) {
					continue;
				}

				if (target_models.ContainsKey(mi_src.ID)) {
					continue;
				}

				if(_loopModels != null && _loopModels.Count > 0 && _loopModels.ContainsKey(mi_src.ID) && _loop != null) {
					KeyValuePair<uint, uint> sourceID_targetID = new KeyValuePair<uint, uint>(mi_src.ID, _loop.ModelID);
					if (!_out_transitions.ContainsKey(sourceID_targetID)) {
						wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
						_out_transitions.Add(sourceID_targetID, wtl);
					}
					if (!_bound_transitions_right.ContainsKey(_loop.ModelID)) {// -S
						wfTransitionLines td_line = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
						_bound_transitions_right.Add(_loop.ModelID, td_line);
					}
				} else if (!_bound_transitions_right.ContainsKey(mi_src.ID)) {
					wfTransitionLines td_line = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
					_bound_transitions_right.Add(mi_src.ID, td_line);
				}
			}

			// Model - Model transitions
			foreach (IDrawElementAlg dmi in _Models4Draw.Values) {
				// Only nmDrawModel_Alg elements act as targets here, so the loop element receives
				// no model-to-model lines.
				if (dmi is nmDrawModel_Alg) {
					nmModelInfo mi_target = dmi.HostModel;

					// In transfers
					foreach (nmDataFileInfo dfi in mi_target.InFiles) {
						if (dfi.nmdfiTransferFile != null) {
							// The source is the model that owns the transfer file. Self-links are
							// skipped.
							nmModelInfo mi_src = m_ProjInfo.IdToModel(dfi.nmdfiTransferFile.ID);

							if (mi_src.ID == mi_target.ID) { // skip loop
								continue;
							}

							KeyValuePair<uint, uint> sourceID_targetID = new KeyValuePair<uint, uint>(mi_src.ID, mi_target.ID);
							// If the file is among the source's input files, the link runs In to
							// In. Otherwise it runs from the source's Out connector, and
							// AddLoopTranstitions reroutes it when a loop exists.
							if (mi_src.InFiles.GetItem(dfi.nmdfiTransferFile.ID) != null) {
								// From In of source model to In of target model
								if (!_in_transitions.ContainsKey(sourceID_targetID)) {
									nmTransitionFromInToInLines wtl = new nmTransitionFromInToInLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
									_in_transitions.Add(sourceID_targetID, wtl);
								}
							} else {
								// From Out of source model to In of target model
								if(_loopModels != null && _loopModels.Count > 0) {
									AddLoopTranstitions(mi_src.ID, mi_target.ID, sourceID_targetID);
								} else {
									wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
									if (!_out_transitions.ContainsKey(sourceID_targetID)) {
										_out_transitions.Add(sourceID_targetID, wtl);
									} else {
										// A duplicate (source, target) pair keeps the first line
										// and is only logged.
										nmShared.SharedLog.AddToLogAssertIf("nmAlgotirhmChart.InitChart. Key already exists: " + sourceID_targetID + ". Ignored.", true);
									}
								}
							}
						}
					}

					// Default Transfers
					foreach (nmDataFileInfo dfi in mi_target.InFiles) {
						if (dfi.nmdfiTransferFile == null) {
							// Without a transfer file, FILEPARAM parameters point by RefID to
							// items owned by other models. Each one yields at most one line per
							// (source, target) pair.
							for (int iFP = 0; iFP < dfi.Params.Count; iFP++) {
								if (dfi.Params[iFP].Type != nmFileParamType.FILEPARAM) {
									continue;
								}

								nmModelInfo mi_src = m_ProjInfo.IdToModel(dfi.Params[iFP].RefID);

								KeyValuePair<uint, uint> sourceID_targetID = new KeyValuePair<uint, uint>(mi_src.ID, mi_target.ID);
								if (mi_src.ID == mi_target.ID || _out_transitions.ContainsKey(sourceID_targetID)) {
									continue;
								}
								

								object file_param = m_ProjInfo.IdToFileParam(dfi.Params[iFP].RefID);
								// An array, or a file parameter of type INPUTPARAM, gives an
								// Out-to-In line. Any other referenced item gives an In-to-In
								// line.
								if (file_param is nmArrayInfo || (file_param is nmFileParamInfo && nmFileParamType.INPUTPARAM == (file_param as nmFileParamInfo).Type)) {
									if (!_out_transitions.ContainsKey(sourceID_targetID)) {
										if(_loopModels != null && _loopModels.Count > 0) {
											AddLoopTranstitions(mi_src.ID, mi_target.ID, sourceID_targetID);
										} else {
											wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
											_out_transitions.Add(sourceID_targetID, wtl);
										}
									}
								} else {
									if (!_in_transitions.ContainsKey(sourceID_targetID)) {
										nmTransitionFromInToInLines wtl = new nmTransitionFromInToInLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
										_in_transitions.Add(sourceID_targetID, wtl);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true when any output file of the model is consumed by any input file in the
		/// project, either as the same transfer file ID or through a FILEPARAM whose RefID is among
		/// that output file's params. It scans every model for each output file and stops at the
		/// first match.
		/// </summary>
		private bool IsOutTransferSource(nmModelInfo mi_src) {
			// OUT ---> In
			foreach (nmDataFileInfo df in mi_src.OutFiles) {
				foreach (nmModelInfo mi_target in m_ProjInfo.Models) {
					foreach (nmDataFileInfo dfIn in mi_target.InFiles) {
						if (dfIn.nmdfiTransferFile != null && dfIn.nmdfiTransferFile.ID == df.ID) { // ищем Transfer связи
							return true;
						}

						if (dfIn.nmdfiTransferFile == null) { // ищем связки с дефолтными параметрами
							for (int iFP = 0; iFP < dfIn.Params.Count; iFP++) {
								if (dfIn.Params[iFP].Type != nmFileParamType.FILEPARAM) {
									continue;
								}
								if (df.Params.GetItem(dfIn.Params[iFP].RefID) != null) {
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Routes a link with respect to the loop. If both ends are outside the loop or both are
		/// inside, it adds a direct line. If only the source is inside, it adds source→loop and
		/// loop→target. If only the target is inside, it adds source→loop target and loop
		/// target→target. For example, with members {5, 6}, loop ID 9 and target 5, the link 6→7
		/// becomes 6→9 and 9→7.
		/// </summary>
		private void AddLoopTranstitions(uint source_id, uint target_id, KeyValuePair<uint, uint> base_key) {
			if(!_loopModels.ContainsKey(source_id) && !_loopModels.ContainsKey(target_id) && !_out_transitions.ContainsKey(base_key)) {
				wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
				_out_transitions.Add(base_key, wtl);
			} else if(_loopModels.ContainsKey(source_id) && _loopModels.ContainsKey(target_id) && !_out_transitions.ContainsKey(base_key)) {
				wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
				_out_transitions.Add(base_key, wtl);
			} else if (_loopModels.ContainsKey(source_id) && !_loopModels.ContainsKey(target_id) && _loop != null) {
				KeyValuePair<uint, uint> sourceID_targetID = new KeyValuePair<uint, uint>(source_id, _loop.ModelID);
				if (!_out_transitions.ContainsKey(sourceID_targetID)) {
					wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
					_out_transitions.Add(sourceID_targetID, wtl);
				}
				KeyValuePair<uint, uint> sid_tid = new KeyValuePair<uint, uint>(_loop.ModelID, target_id);
				if (!_out_transitions.ContainsKey(sid_tid)) {
					wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
					_out_transitions.Add(sid_tid, wtl);
				}
			}else if (!_loopModels.ContainsKey(source_id) && _loopModels.ContainsKey(target_id)) {
				KeyValuePair<uint, uint> sourceID_targetID = new KeyValuePair<uint, uint>(source_id, _loop_target.ModelID);
				if (!_out_transitions.ContainsKey(sourceID_targetID)) {
					wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
					_out_transitions.Add(sourceID_targetID, wtl);
				}
				KeyValuePair<uint, uint> sid_tid = new KeyValuePair<uint, uint>(_loop_target.ModelID, target_id);
				// Skips the second line when the target already is the loop target, which would
				// otherwise create a self-line.
				if (_loop_target.ModelID != target_id && !_out_transitions.ContainsKey(sid_tid)) {
					wfTransitionLines wtl = new wfTransitionLines(iosoColor.TransitionOutSrc, DashStyle.Solid, 2f);
					_out_transitions.Add(sid_tid, wtl);
				}
			}
		}

		/// <summary>
		/// The int value is compared with the uint IDs after widening, so a negative value matches
		/// nothing. An ID that matches no element clears the selection. A repaint always follows
		/// unless the model is already selected.
		/// </summary>
		public int SelectedID {
			set {
				int modelID_to_select = value;

				if (_selectedModel != null && _selectedModel.ModelID == modelID_to_select) {
					return;
				}

				if (_selectedModel != null) {
					_selectedModel.ClearSelect();
				}

				_selectedModel = null;

				foreach (IDrawElementAlg el in _Models4Draw.Values) {
					if (el.ModelID == modelID_to_select) {
						el.Select();
						_selectedModel = el;
						break;
					}
				}

				Redraw(null);// Force
			}
		}

		#region Events
		public event ModelClick ElemModelClick;
		/// <summary>
		/// Indicates that user clicked a model in chart
		/// </summary>
		/// <param name="elem">element of chart</param>
		/// <param name="value">index of model in project</param>
		/// <param name="e">arguments</param>
		private bool FireElemModelClick(object elem, uint index, object e) {
			// Returns the subscriber's answer, or false when there is none. The click handler
			// passes this value on as the menu's show-calc flag.
			if (ElemModelClick != null) {
				return ElemModelClick(this, elem, index, e);
			}
			return false;
		}

		public event DoCalcEventHandler DoCalc;
		/// <summary>
		/// Called when user indicated that calculation required
		/// </summary>
		/// <param name="idModel"></param>
		private void FireDoCalc(uint idModel) {
			if (DoCalc != null) {
				DoCalc(idModel);
			}
		}

		public event Remove DoRemove;
		private void FireDoRemove(uint index) {
			if (DoRemove != null) {
				DoRemove(index);
			}
		}
		public event OpenFolder DoOpenFolder;
		private void FireDoOpenFolder(uint index) {
			if (DoOpenFolder != null) {
				DoOpenFolder(index);
			}
		}
		public event OpenProperties DoOpenProperties;
		private void FireDoOpenProperties(uint index) {
			if (DoOpenProperties != null) {
				DoOpenProperties(index);
			}
		}
		public event OpenFiles DoOpenFiles;
		private void FireDoOpenFiles(uint index) {
			if (DoOpenFiles != null) {
				DoOpenFiles(index);
			}
		}
		public event Repaint DoRepaint;
		private void FireDoRepaint(Bitmap image) {
			if (DoRepaint != null) {
				DoRepaint(image);
			}
		}
		#endregion

		#region Zoom
		/// <summary>
		/// Shrinks only while the result stays at or above one step. With a step of 0.1, a scale of
		/// 0.2 goes down to 0.1 and then stays there.
		/// </summary>
		private void pbZoomMinus_Click(object sender, System.EventArgs e) {
			if (_scale - _scale_facor >= _scale_facor) {
				_scale -= _scale_facor;
			}

			Refresh();// Will call Redraw()
		}
		private void pbZoomPlus_Click(object sender, System.EventArgs e) {
			_scale += _scale_facor;

			Refresh();// Will call Redraw()
		}
		/// <summary>
		/// The handler is attached to both the control and the inner panel, so e is relative to
		/// whichever control raised it. While the pointer stays inside the last focused bound, only
		/// that element is updated. Otherwise focus is cleared and the first element containing the
		/// point takes it. Every move ends in a full repaint.
		/// </summary>
		private void nmProjectChart_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			Point win_Location = new Point(draw_settings.Instance.WinX2Real(e.X), draw_settings.Instance.WinY2Real(e.Y));

			if (!_last_bound.IsEmpty && _last_bound.Contains(win_Location)) {
				_focusedModel.SetFocus(win_Location.X, win_Location.Y);
			} else {
				_last_bound = Rectangle.Empty;

				if (_focusedModel != null) {
					_focusedModel.ClearFocus();
				}

				_focusedModel = null;
				foreach (IDrawElementAlg el in _Models4Draw.Values) {
					if (el.Bound.Contains(win_Location)) {
						el.SetFocus(win_Location.X, win_Location.Y);
						_focusedModel = el;
						_last_bound = el.Bound;
						break;
					}
				}
			}
			
			Refresh();
		}
		#endregion

		#region Focus stuff
		/// <summary>
		/// A click inside the focused bound, when the focused element is also the selected one,
		/// goes to that element. Any other click hit-tests all elements and selects the first one
		/// that contains the point. Clicking empty space leaves the selection unchanged. In both
		/// cases ElemModelClick fires first, and then the menu, property and calc areas are tested
		/// separately, so one click can trigger more than one action.
		/// </summary>
		private void nmProjectChart_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			Point win_Location = new Point(draw_settings.Instance.WinX2Real(e.X), draw_settings.Instance.WinY2Real(e.Y));
			_cursor = win_Location;

			// if mouse button clicked and there was a focus
			if (!_last_bound.IsEmpty && _last_bound.Contains(win_Location) && _focusedModel == _selectedModel) {//  clicked again in bounds
				_selectedModel.Select(win_Location.X, win_Location.Y);

				Refresh();

				nmModelInfo model_info = _selectedModel.HostModel;
				bool hasCalc = FireElemModelClick(model_info, model_info.ID, null);

				// Check if click at menu
				if (_selectedModel.IsMenuClick(win_Location.X, win_Location.Y)) {
					OpenMenuForModel(hasCalc, _selectedModel, e);
				}

				// Check if click at properties
				if (_selectedModel.IsElemClick(nmDrawModelElementType.Property, win_Location.X, win_Location.Y)) {
					OpenPropertiesForModel(_selectedModel, e);
				}

				// Check if click at calc
				if (_selectedModel.IsElemClick(nmDrawModelElementType.Calc, win_Location.X, win_Location.Y)) {
					// The calc area raises DoOpenFiles. DoCalc is raised only from the context
					// menu item.
					FireDoOpenFiles((_selectedModel as IDrawElementAlg).ModelID);
				}
				return;
			} else {
				foreach (IDrawElementAlg el in _Models4Draw.Values) {
					if (el.Bound.Contains(win_Location)) {
						el.Select(win_Location.X, win_Location.Y);

						if (_selectedModel != null) {
							_selectedModel.ClearSelect();
						}

						_selectedModel = el;

						nmModelInfo model_info = _selectedModel.HostModel;
						bool hasCalc = FireElemModelClick(model_info, model_info.ID, null);

						// Check if click at menu
						if (_selectedModel.IsMenuClick(win_Location.X, win_Location.Y)) {
							OpenMenuForModel(hasCalc, _selectedModel, e);
						}
						// Check if click at properties
						if (_selectedModel.IsElemClick(nmDrawModelElementType.Property, win_Location.X, win_Location.Y)) {
							OpenPropertiesForModel(_selectedModel, e);
						}

						// Check if click at Calc
						if (_selectedModel.IsElemClick(nmDrawModelElementType.Calc, win_Location.X, win_Location.Y)) {
							FireDoOpenFiles((_selectedModel as IDrawElementAlg).ModelID);
						}

						break;
					}
				}
			}
			Refresh();
		}

		private void OpenPropertiesForModel(IDrawElementAlg dm, MouseEventArgs e) {
			nmModelInfo model_info = dm.HostModel;
			FireDoOpenProperties(model_info.ID);
		}

		/// <summary>
		/// Only enables or disables the show-location item, which is disabled for embedded models.
		/// The menu is not opened here.
		/// </summary>
		private void OpenMenuForModel(Boolean bShowCalc, IDrawElementAlg dm, MouseEventArgs e) {
			nmModelInfo model_info = dm.HostModel;
			tsmShowLocation.Enabled = !model_info.isEmbedded;
		}

		private void tsmOpenModel_Click(object sender, EventArgs e) {
			if(_selectedModel == null) {
				return;
			}

			nmModelInfo.CustomProperty path_prop;
			// Does nothing when the model lacks the open-path custom property or its value is
			// empty. Otherwise the value is passed to Process.Start.
			if (!_selectedModel.HostModel.CustomProperties.TryGetValue(nmCustomPropertiesNames.csModelOpenPath, out path_prop) || string.IsNullOrEmpty(path_prop.value)) {
				return;
			}
			System.Diagnostics.Process.Start(path_prop.value);
		}

		private void tsmCalcModel_Click(object sender, EventArgs e) {
			if (_selectedModel == null) {
				return;
			}

			nmModelInfo model_info = _selectedModel.HostModel;
			FireDoCalc(model_info.ID);
		}

		private void tsmDelete_Click(object sender, EventArgs e) {
			if (_selectedModel == null) {
				return;
			}

			nmModelInfo model_info = _selectedModel.HostModel;
			FireDoRemove(model_info.ID);
		}
		#endregion

		private void pnlPicture_Paint(object sender, PaintEventArgs e) {
			// Paint passes its own Graphics, so Redraw draws the bitmap onto it without calling
			// CreateGraphics.
			Redraw(e.Graphics);
		}

		private void tsmShowLocation_Click(object sender, EventArgs e) {
			if (_selectedModel == null) {
				return;
			}

			nmModelInfo model_info = _selectedModel.HostModel;
			FireDoOpenFolder(model_info.ID);
		}
	}
}
