/*
 * Shows a project's models as a grid of boxes joined by transition lines, and turns mouse actions
 * on that grid into selection changes and events for the host. ProjInfoUpdate stores the project
 * and calls InitChart. InitChart rebuilds the element and transition dictionaries, then selection
 * is restored or the chart is redrawn. Every Refresh raises the panel's Paint event, which calls
 * Redraw: it sizes a cached bitmap and calls Draw, and Draw calls RecalcTransitions before drawing
 * elements and lines. The mouse handlers map panel coordinates through draw_settings, hit-test
 * element bounds, keep _focusedModel, _selectedModel and _last_bound in step, and raise the public
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using nmProjInfo;
using ModelsLoops = nmProjSettings;

namespace nmProjSettings
{
    public partial class nmProjectChart : UserControl
    {
        // общ. инф. о проекте
        private nmProjInfoCls m_ProjInfo = null;

        // сдвиг картинки
        private int _transformX = 0;
        /// <summary>
        /// Set by InitChart to the outer margin (nodes_to_outer_boundary times pixel_per_grid_node)
        /// and applied in Draw after the scale, so the grid starts inside the border on both axes.
        /// </summary>
        private int _transformY = 0;
        // координаты курсара мышки для отрисовки трассировки
        private int _x = 0;
        /// <summary>
        /// DrawGrid prints these values as a bracketed label at the same position they name.
        /// </summary>
        private int _y = 0;
        // масштаб изображения
        private float _scale = 1.0f;

        // картинка
        private System.Drawing.Bitmap _image = null;
        // координата курсора
        private Point _cursor = Point.Empty;

        // обозначения моделей и переходов
        private Dictionary<UInt32, IDrawElement> _Models4Draw = new Dictionary<UInt32, IDrawElement>();
        /// <summary>
        /// Keyed by (source model ID, target model ID), so each ordered pair has at most one line
        /// of this kind. InitChart fills it and RecalcTransitions refreshes the end points before
        /// every draw.
        /// </summary>
        private Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, wfTransitionSpline> _file_out_transitions = new Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, wfTransitionSpline>();
        /// <summary>
        /// Same keying as the file lines, but holds lines to parameters whose referenced parameter
        /// is of type Refer.
        /// </summary>
        private Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, wfTransitionSpline> _param_out_transitions = new Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, wfTransitionSpline>();
        /// <summary>
        /// In-to-in lines run from the source model's input connector to the target's input
        /// connector. They are made for transfer files that the source model also lists among its
        /// own inputs.
        /// </summary>
        private Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, nmTransitionFromInToIn> _file_in_transitions = new Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, nmTransitionFromInToIn>();
        /// <summary>
        /// In-to-in lines for Inner parameters whose referenced parameter is not of type Refer.
        /// </summary>
        private Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, nmTransitionFromInToIn> _param_in_transitions = new Dictionary<System.Collections.Generic.KeyValuePair<UInt32, UInt32>, nmTransitionFromInToIn>();

        /// <summary>
        /// Step used by the zoom buttons. At scale 1.0, plus gives 1.1. Minus only steps down while
        /// the result stays at least one step.
        /// </summary>
        private float _scale_facor = 0.1F; // на сколько надо изменить масштаб для увеличения/уменьшения изображения (Zoom)

        // графические представления моделей
        private IDrawElement _selectedModel = null; // объект под курсором, выбранный, но не обязательно в фокусе
        /// <summary>
        /// Element under the mouse, set and cleared by the MouseMove handler.
        /// </summary>
        private IDrawElement _focusedModel = null; // объект с фокусом
        /// <summary>
        /// Bound of the element that MouseMove last focused, or empty when none is focused. Mouse
        /// handlers test this first and only scan all elements when the point lies outside it.
        /// </summary>
        private Rectangle _last_bound = Rectangle.Empty; // для быстрой реакции, проверки без перебора всех

        /// <summary>
        /// Read by InitChart, so a change only takes effect at the next ProjInfoUpdate. In this
        /// mode loop models are drawn as a loop element and a loop line is drawn.
        /// </summary>
        private bool _IsAlgorithmMode = false;
        /// <summary>
        /// The loop element created by InitChart in algorithm mode. If a project has several, the
        /// last one created is kept.
        /// </summary>
        private ModelsLoops.nmDrawLoop _loop = null;
        /// <summary>
        /// Model chosen in InitChart as the end of the loop line. RecalcTransitions builds a line
        /// only while this is set.
        /// </summary>
        private ModelsLoops.nmDrawModel _loop_target = null;
        /// <summary>
        /// Rebuilt by every RecalcTransitions call while a loop target exists. Draw only draws it
        /// in algorithm mode.
        /// </summary>
        private ModelsLoops.nmTransitionLoop _loop_Line = null;

        /// <summary>
        /// The integer values are passed to IsElemClick to test a zone of an element. GetElemType
        /// tries them in the order Model, Settings, Parameters, Files.
        /// </summary>
        public enum ElemTypes : int
        {
            Undefined = -1,
            Model = 0,
            Settings = 1,
            Parameters = 2,
            Files = 3,
        }

        #region Init Control

        /// <summary>
        /// Sets up the designer controls, then the panel's painting styles.
        /// </summary>
        public nmProjectChart()
        {
            InitializeComponent();

            // Replaces the designer's fixed menu captions with the nmMUISupport strings.
            this.InitTextValues();

            // The designer's image list is dropped. Images come only through HeadersImages, and
            // while none is set InitChart passes a null image to every element.
            this.imageList = null;

            // With double buffering and user painting, Redraw's bitmap copy is shown without
            // flicker.
            pnlPicture.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            pnlPicture.SetStyle(ControlStyles.UserPaint, true);
            pnlPicture.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // This property turns on flicker-free resizing for your control.
            pnlPicture.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Menu captions only. OpenMenuForModel later overwrites the Open item's text with fixed
        /// strings.
        /// </summary>
        private void InitTextValues()
        {
            this.tsmiLoadProject.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmiLoadProject_Text;
            this.tsmOpenModel.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmOpenModel_Text;
            this.tsmiUpdateProject.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmiUpdateProject_Text;
            this.tsmCalcModel.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmCalcModel_Text;
            this.tsmSettings.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmSettings_Text;
            this.tsmShowLocation.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmShowLocation_Text;
            this.tsmDelete.Text = nmMUI.nmMUISupport.cs_nmProjSettings_nmProjectChart_tsmDelete_Text;
        }

        /// <summary>
        /// Stores the project and rebuilds the chart. The selected ID is read before InitChart
        /// because _selectedModel still refers to an element from the old chart.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo)
        {
            m_ProjInfo = nmpiProjInfo;

            // With no project there is nothing to restore, so 0 is used and the chart is just
            // redrawn.
            int nSelectedModelID = (m_ProjInfo == null) ? 0 : SelectedModelID;
            InitChart();

            if (nSelectedModelID != 0) // восстановление выделения
            {
                // The setter returns early when the old element already has the same ID. Setting 0
                // first drops the old element, unless some element has ID 0. The second assignment
                // then finds and selects the rebuilt element. Each assignment redraws.
                SelectedID = 0;
                SelectedID = nSelectedModelID;
            }
            else Redraw(null);
        }

        /// <summary>
        /// Images are only read by InitChart, so a new list shows after the next ProjInfoUpdate.
        /// </summary>
        public ImageList HeadersImages
        {
            set
            {
                this.imageList = value;
            }
        }

        /// <summary>
        /// Sizes the cached bitmap and the panel to the scaled grid, draws into the bitmap and
        /// copies it to the screen. The cursor arguments, when both are non-negative, add the
        /// placement preview drawn by Draw.
        /// </summary>
        public void Redraw(Graphics grForm, int cursor_x = -1, int cursor_y = -1)
        {
            // параметры шаблона изображения
            Size size = draw_settings.Instance.GetGridDimensions( _Models4Draw.Values);
            // The margin is added on both sides. For example, a 5x3 grid with a margin of 1 and 20
            // pixels per node gives (5+2)*20 = 140 by (3+2)*20 = 100, and at scale 1.5 the bitmap
            // is 210 by 150.
            int nImageWidth = (size.Width + draw_settings.Instance.nodes_to_outer_boundary * 2) * draw_settings.pixel_per_grid_node; // обяз и L,R, и T,B
            int nImageHeight = (size.Height + draw_settings.Instance.nodes_to_outer_boundary * 2) * draw_settings.pixel_per_grid_node;
            // The cast truncates toward zero, so odd scales can drop a fraction of a pixel.
            nImageWidth = (int)(nImageWidth * _scale);
            nImageHeight = (int)(nImageHeight * _scale);

            // The bitmap is kept while its size still matches and is only replaced when zoom or
            // grid size changes.
            bool bSetBitmap = (_image == null);
            if (_image != null)
            {
                // Locks on the bitmap object itself, the same object other code receives through
                // DoRepaint and Image.
                lock (_image)
                {
                    try
                    {
                        bSetBitmap = (_image.Width != nImageWidth) || (_image.Height != nImageHeight);
                    }
                    catch (Exception except)
                    {
                        // Reading Width or Height fails here when the bitmap was disposed
                        // elsewhere. The catch logs this through AddToLog rather than throwing.
                        string str_msg = "Вызвали-таки где-то using или прямой Dispose для Image (возможно, на возврат метода GetChartImage())?\r\n" +
                            "Или многопоточный доступ без lock?\r\n" +
                                "Проверить, найти и убрать!";
                        nmProjInfoCls.AddToLog("ASSERT! nmProjectChart.Redraw. "
                                + str_msg, except, true);
                    }
                }
            }

            // Allocated at the new scaled size.
            if (bSetBitmap) // пере-выделение
                _image = new Bitmap(nImageWidth, nImageHeight);

            // рисуем
            lock (_image)
            {
                // подгонка размеров
                if ((pnlPicture.Width != nImageWidth) || (pnlPicture.Height != nImageHeight))
                    pnlPicture.Size = new Size(nImageWidth, nImageHeight);

                // Everything is drawn into the bitmap first and then copied in one call.
                using (Graphics grBitmap = Graphics.FromImage(_image))
                {
                    RectangleF rect_image = new RectangleF(0, 0, nImageWidth, nImageHeight);
                    // The clip must be finite, because Draw returns without drawing when the clip
                    // is infinite.
                    grBitmap.SetClip(rect_image);

                    // The cursor values are passed on unchanged. The paint path uses the -1
                    // defaults, so it draws no preview.
                    Draw(grBitmap, rect_image, cursor_x, cursor_y);

                    // Calls from SelectedID or ProjInfoUpdate pass null, so the panel's own
                    // Graphics is created. The Paint handler passes the event's Graphics.
                    if (grForm == null)
                    {
                        using (Graphics gr = pnlPicture.CreateGraphics())
                        {
                            gr.DrawImage(_image, 0, 0);
                        }
                    }
                    else grForm.DrawImage(_image, 0, 0);
                }
                // Raised while the lock is held, so subscribers get the finished bitmap before any
                // other Redraw can change it.
                FireDoRepaint(_image);
            }
        }

        /// <summary>
        /// Only changes the stored scale. Nothing is redrawn until the next Redraw or paint.
        /// </summary>
        public void ZoomMinus(float scale_facor = 0.1f)
        {
            _scale -= scale_facor;
        }
        /// <summary>
        /// Like ZoomMinus: the step is added and the new size is picked up by the next Redraw.
        /// </summary>
        public void ZoomPlus(float scale_facor = 0.1f)
        {
            _scale += scale_facor;
        }

        /// <summary>
        /// Draws a blue frame around the grid area and text labels. Smoothing is turned off
        /// meanwhile and the caller's mode is restored at the end.
        /// </summary>
        private void DrawGrid( Graphics gr)
        {
            GraphicsPath myPath = new GraphicsPath();
            SmoothingMode mySmoothingMode = gr.SmoothingMode;
            gr.SmoothingMode = SmoothingMode.None;
            int Y1 = 0; // верхнее начало
            int X1 = draw_settings.Instance.X_start_placement_coor;
            int Y = draw_settings.Instance.Y_start_placement_coor;

            // выделим всю зону под схему
            using (Pen penFork = new Pen(Color.Blue, 2))
            {
                Size size_grid = draw_settings.Instance.GetGridDimensions(this._Models4Draw.Values);
                // World coordinates from the origin. The translation set in Draw shifts the frame
                // inside the margin.
                Rectangle rect = new Rectangle(0, 0, size_grid.Width * draw_settings.pixel_per_grid_node, size_grid.Height * draw_settings.pixel_per_grid_node);
                gr.DrawRectangle(penFork, rect);
            }

            // сетка
            using (Brush brushGrid = new SolidBrush(Color.LightSlateGray))
            {
                // подписи табуляции
                gr.DrawString("(0, 0)", new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular), brushGrid, draw_settings.Instance.X_start_placement_coor, draw_settings.Instance.Y_start_placement_coor);
                // Places the label at the very coordinates it prints.
                gr.DrawString("[x=" + _x.ToString() + ", y=" + _y.ToString() + "]", new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular), brushGrid, _x, _y);
            }

            // вернем режим сглаживания
            gr.SmoothingMode = mySmoothingMode;
        }


        /// <summary>
        /// Changing this does not rebuild the chart. InitChart reads it, so ProjInfoUpdate must
        /// follow.
        /// </summary>
        public bool IsAlgorithmMode
        {
            get
            {
                return _IsAlgorithmMode;
            }
            set
            {
                _IsAlgorithmMode = value;
            }
        }

        /// <summary>
        /// Sets scale then translation, so offsets are in world units. For example, a margin of 20
        /// at scale 1.5 lands 30 pixels in. Each line's end points are updated before lines are
        /// drawn. Models are drawn twice so boxes cover line ends.
        /// </summary>
        public void Draw(Graphics gr, RectangleF rect_screen, int cursor_x = -1, int cursor_y = -1)
        {
            // не рисуем, если не видно
            if (gr.Clip.IsInfinite(gr)) return;

            // ведение статистики перформанса
            nmShared.SysAndPerfStat sys_and_performance_stat = new nmShared.SysAndPerfStat();

            // Both rectangles are stored on the shared draw_settings instance for other drawing
            // code to read.
            draw_settings.Instance.rect_screen = rect_screen;
            // Anti-aliasing suits the curved transition lines.
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            gr.PageUnit = GraphicsUnit.Pixel;

            // TranslateTransform prepends by default, so translation is applied to points before
            // the scale.
            gr.ScaleTransform(_scale, _scale);
            gr.TranslateTransform(_transformX, _transformY);
            // ClipBounds here is already in transformed world coordinates.
            draw_settings.Instance.rect_world = gr.ClipBounds;

            // Fills the whole visible world area so the previous frame in the reused bitmap is
            // covered.
            using (Brush bgBrush = new SolidBrush(Color.White))
                gr.FillRectangle(bgBrush, gr.ClipBounds);

            // рисуем объекты
            foreach (IDrawElement element in _Models4Draw.Values)
                element.Draw(gr);

            // рисуем траектории
            RecalcTransitions();
            // Drawn in this order: file outputs, parameter outputs, file in-to-in, parameter
            // in-to-in. Parameter lines come last so they lie on top.
            foreach (wfTransitionSpline transion in _file_out_transitions.Values)
                transion.Draw(gr);
            foreach (wfTransitionSpline transion in _param_out_transitions.Values)
                transion.Draw(gr);
            foreach (nmTransitionFromInToIn transion in _file_in_transitions.Values)
                transion.Draw(gr);
            foreach (nmTransitionFromInToIn transion in _param_in_transitions.Values)
                transion.Draw(gr);

            // повторим, чтобы наложить
            foreach (IDrawElement element in _Models4Draw.Values)
                element.Draw(gr);

            // в алгоритме рисуем линию цикла
            if (_IsAlgorithmMode && _loop_Line != null)
                _loop_Line.Draw(gr);


            // Stopped before the trace overlay, so only the schema drawing is measured.
            sys_and_performance_stat.StopLightPerfStat();

            // трассировка
            if ((cursor_x > -1) && (cursor_y > -1))
            {
                using (SolidBrush br = new SolidBrush(Color.White))
                {
                    // The cursor values are treated as screen coordinates and converted to panel
                    // coordinates, then to schema coordinates through draw_settings.
                    System.Drawing.Point ptWnd = pnlPicture.PointToClient(new System.Drawing.Point(cursor_x, cursor_y));
                    System.Drawing.Point pt = new System.Drawing.Point(draw_settings.Instance.WinX2Real(ptWnd.X), draw_settings.Instance.WinY2Real(ptWnd.Y));
                    // A box of one model placement, drawn at alpha 50, previews where a model
                    // would go.
                    Rectangle rctTrace = new Rectangle(pt.X, pt.Y, nmDrawModel.placement_width, nmDrawModel.placement_height);
                    using (SolidBrush brBox = new SolidBrush(Color.FromArgb(50, nmSharedConst.iosoColor.ForeParamIndependent)))
                        gr.FillRectangle(brBox, rctTrace);
                    using (Pen pen = new Pen(new SolidBrush(Color.FromArgb(50, nmSharedConst.iosoColor.TransitionTriangle)), 1.0F))
                        gr.DrawRectangle(pen, rctTrace);
                }
            }
            // Leaves the Graphics without scale or translation for the caller's DrawImage.
            gr.ResetTransform();
        }

        /// <summary>
        /// Runs on every Draw, so moved or newly selected models are reflected at once. Each key's
        /// two IDs are looked up in _Models4Draw and cast to nmDrawModel. A line is marked selected
        /// when either end is selected.
        /// </summary>
        private void RecalcTransitions()
        {
            // уточним прорисовку траектории
            foreach (KeyValuePair<UInt32, UInt32> Key in _file_out_transitions.Keys)
            {
                // The key's first ID is the source model and the second is the target.
                ModelsLoops.nmDrawModel wnd_model_from = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Key];
                ModelsLoops.nmDrawModel wnd_model_to = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Value];
                wfTransitionSpline transion = _file_out_transitions[Key];
                transion.Selected = (wnd_model_from.IsSelected || wnd_model_to.IsSelected);
                // Output lines go from the source's output connector to the target's input
                // connector.
                transion.SourcePoint = wnd_model_from.File_Out_Connector;
                transion.TargetPoint = wnd_model_to.File_In_Connector;
            }
            foreach (KeyValuePair<UInt32, UInt32> Key in _param_out_transitions.Keys)
            {
                ModelsLoops.nmDrawModel wnd_model_from = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Key];
                ModelsLoops.nmDrawModel wnd_model_to = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Value];
                wfTransitionSpline transion = _param_out_transitions[Key];
                transion.Selected = (wnd_model_from.IsSelected || wnd_model_to.IsSelected);
                // Same rule for parameters: the source's parameter output to the target's
                // parameter input.
                transion.SourcePoint = wnd_model_from.Param_Out_Connector;
                transion.TargetPoint = wnd_model_to.Param_In_Connector;
            }

            foreach (KeyValuePair<UInt32, UInt32> Key in _file_in_transitions.Keys)
            {
                ModelsLoops.nmDrawModel wnd_model_from = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Key];
                ModelsLoops.nmDrawModel wnd_model_to = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Value];
                nmTransitionFromInToIn transion = _file_in_transitions[Key];
                transion.Selected = (wnd_model_from.IsSelected || wnd_model_to.IsSelected);
                // In-to-in lines join the input connectors of both models.
                transion.SourcePoint = wnd_model_from.File_In_Connector;
                transion.TargetPoint = wnd_model_to.File_In_Connector;
            }
            foreach (KeyValuePair<UInt32, UInt32> Key in _param_in_transitions.Keys)
            {
                ModelsLoops.nmDrawModel wnd_model_from = (ModelsLoops.nmDrawModel)_Models4Draw[Key.Key];
                ModelsLoops.nmDrawModel wnd_model_to = ( ModelsLoops.nmDrawModel)_Models4Draw[Key.Value];
                nmTransitionFromInToIn transion = _param_in_transitions[Key];
                transion.Selected = (wnd_model_from.IsSelected || wnd_model_to.IsSelected);
                // Parameter in-to-in: both ends on the parameter input connectors.
                transion.SourcePoint = wnd_model_from.Param_In_Connector;
                transion.TargetPoint = wnd_model_to.Param_In_Connector;
            }

            // в алгоритме рисуем линию цикла
            if (_loop_target != null)
            {
                // A new line object is created on each call, from the loop header's output to the
                // target header's input.
                _loop_Line = new ModelsLoops.nmTransitionLoop(Color.DarkOrange, DashStyle.DashDot, 2.0F);
                _loop_Line.SourcePoint = _loop.Header_Out_Connector;
                _loop_Line.TargetPoint = _loop_target.Header_In_Connector;
            }
        }

        /// <summary>
        /// Rebuilds all drawing state from m_ProjInfo. Models are laid out level by level, the loop
        /// target is chosen, and transitions are built from each model's input files. Everything is
        /// cleared first, so nothing from the previous project remains.
        /// </summary>
        protected void InitChart()
        {
            _Models4Draw.Clear();
            _file_out_transitions.Clear();
            _param_out_transitions.Clear();
            _file_in_transitions.Clear();
            _param_in_transitions.Clear();
            _loop = null;
            _loop_target = null;
            _loop_Line = null;

            // сдвиг
            _transformX = draw_settings.Instance.nodes_to_outer_boundary * draw_settings.pixel_per_grid_node;
            // Same margin on both axes. Draw applies it as a translation.
            _transformY = draw_settings.Instance.nodes_to_outer_boundary * draw_settings.pixel_per_grid_node;

            // перебор уровней
            nmModelInfoCln AccumModels = new nmModelInfoCln();
            // Column index. It is raised only for levels that are drawn, so skipped levels leave
            // no empty column.
            int nLevel = -1;
            while (true)
            {
                // Given the models placed so far, returns the next level. A null or empty result
                // ends the layout.
                nmModelInfoCln Models = nmProjInfoCls.NextModelLevelCln(m_ProjInfo, AccumModels);
                if (Models == null) break; // нет моделей, входящих в обработанные уровни
                if (Models.Count <= 0) break;
                AccumModels.AddRange(Models);

                // в алгоритме циклы будут представлены 1й моделью Лупа
                // в Прожекте оставим как есть - рисовать все модели именно в цикле
                bool bLoopRepresentByOneModel = (Models[0].ModelTypeGuid == nmModelTypeGuides.Loop);
                // In project mode a level holding only a loop is skipped. For levels A, Loop, B, A
                // lands in column 0 and B in column 1. In algorithm mode nothing is skipped here.
                if (bLoopRepresentByOneModel && !this._IsAlgorithmMode)
                    // А пропустим Луп, так как в нем нет его прямых выходов
                    // если же это единичный луп, то не пропуск, иначе схема не появится
                    // значит либо Луп хоть с одним выходом, либо он в одиночку.
                    if (Models.Count == 1)
                        continue;

                // Raised only for levels that are not skipped.
                nLevel++; // only for pretty

                // The index within the level becomes the row. A loop skipped in project mode still
                // uses up its row, leaving a gap.
                for (int nNummer = 0; nNummer < Models.Count; nNummer++)
                {
                    IDrawElement element = null;
                   
                    // Image is null when no list is set or the list is empty. Otherwise it comes
                    // from ModelBigImageIndex.
                    if (Models[nNummer].ModelTypeGuid != nmModelTypeGuides.Loop)
                        element = new ModelsLoops.nmDrawModel(Models[nNummer], (imageList == null || imageList.Images.Count == 0) ? null : imageList.Images[Models[nNummer].ModelBigImageIndex], this._IsAlgorithmMode);
                    else {
                        // алгоритмы рисуются в стиле среды разработки, потому что циклов там мб много,
                        // а на прожекте 1 луп -> сложная схема -> плохо.
                        if (!_IsAlgorithmMode)
                            continue;
                        // In algorithm mode a loop model becomes an nmDrawLoop and is also kept in
                        // _loop.
                        element = _loop = new ModelsLoops.nmDrawLoop(Models[nNummer], (imageList == null || imageList.Images.Count == 0) ? null : imageList.Images[Models[nNummer].ModelBigImageIndex]);
                    }

                    // Grid cell: X is the level column and Y is the row within the level.
                    element.Position = new Point(nLevel, nNummer);
                    // Dictionary.Add throws if the same model ID comes in two levels.
                    _Models4Draw.Add(element.ModelID, element);
                }

                // Рекурсия в глубь Уровней
                // === начало. Сравнение с общим числом
                // нужно, если модель несвязана ни с чем, и, возможно,
                // неправильно срабатывание при кольцевых связях.
                if (AccumModels.Count > m_ProjInfo.Models.Count)
                    break;
                // === конец. Сравнение с общим числом

            }

            // уточним координаты для луп
            if (_loop != null)
            {
                // A target is searched only when the loop collects at least one model.
                nmModelInfo loop_model = _loop.HostModel;
                Dictionary<UInt32, nmModelInfo> loop_models = m_ProjInfo.CollectLoopModels(loop_model);
                if (loop_models.Count > 0)
                foreach (IDrawElement element in _Models4Draw.Values)
                    if (element.ModelID != loop_model.ID) {
                        // Every drawn element except the loop is a candidate. A candidate replaces
                        // the current target unless the target is at or before it on both axes.
                        // For example, elements at (1,0) then (0,1) end with (0,1), while (0,0)
                        // first stays the target.
                        if (_loop_target != null) {
                            if (_loop_target.Position.X <= element.Position.X) // для ктах лучше так, то же, но если 2й не ктах
                            if (_loop_target.Position.Y <= element.Position.Y)
                                continue;
                        }
                        _loop_target = (ModelsLoops.nmDrawModel)element;
                    }
            }

            // Transitions are built only for model elements. Loop elements are skipped.
            foreach (IDrawElement element in _Models4Draw.Values)
            {
                if (!(element is ModelsLoops.nmDrawModel))
                    continue;
                nmModelInfo model = element.HostModel;
                // First pass covers transfer files only. IdToModel resolves the model that owns
                // the file ID, and self links are ignored.
                foreach (nmDataFileInfo matr in model.InFiles)
                {
                    // Матрица-трансфер
                    if (matr.nmdfiTransferFile != null)
                    {
                        nmModelInfo model_in = m_ProjInfo.IdToModel(matr.nmdfiTransferFile.ID);
                        if (model_in.ID != model.ID)
                        {
                            System.Collections.Generic.KeyValuePair<UInt32, UInt32> pair = new System.Collections.Generic.KeyValuePair<UInt32, UInt32>(model_in.ID, model.ID);
                            
                            // If the source model also lists the file among its own inputs, the
                            // link is in-to-in. Otherwise it is an output line. ContainsKey keeps
                            // one line per pair when several files join the same pair.
                            if (model_in.InFiles.GetItem(matr.nmdfiTransferFile.ID) != null) {
                                // transition in 2 in
                                if (!_file_in_transitions.ContainsKey(pair))
                                {
                                    nmTransitionFromInToIn transition = new nmTransitionFromInToIn(nmSharedConst.iosoColor.TransitionFileInSrc, nmSharedConst.iosoDashStyle.TransitionFileInSrc, 1.0F);
                                    _file_in_transitions.Add(pair, transition);
                                }
                            }
                            else
                                // тип stroke в статическом представлении
                                if (!_file_out_transitions.ContainsKey(pair))
                            {
                                wfTransitionSpline transition = new wfTransitionSpline(nmSharedConst.iosoColor.TransitionFileOutSrc, nmSharedConst.iosoDashStyle.TransitionFileOutSrc, 1.0F);
                                _file_out_transitions.Add(pair, transition);
                            }
                        }
                    }
                }
                // Параметры разрешим в последнюю очередь, чтобы они писались над.
                foreach (nmDataFileInfo matr in model.InFiles)
                {
                    // Матрицы
                    if (matr.nmdfiTransferFile == null) // не трансфер
                    foreach (nmFileParamInfo parametr in matr.Params)
                    {
                        if (parametr.Type == nmFileParamType.Inner)
                        {
                            nmModelInfo model_in = m_ProjInfo.IdToModel(parametr.RefID);
                            System.Collections.Generic.KeyValuePair<UInt32, UInt32> pair = new System.Collections.Generic.KeyValuePair<UInt32, UInt32>(model_in.ID, model.ID);
                            if (model_in.ID != model.ID)
                            {
                                // A referenced parameter of type Refer gives an output line. Any
                                // other type gives an in-to-in line.
                                if (m_ProjInfo.IdToFileParam(parametr.RefID).Type == nmFileParamType.Refer)
                                {
                                    if (!_param_out_transitions.ContainsKey(pair)) // graph out2out
                                    {
                                        wfTransitionSpline transition = new wfTransitionSpline(nmSharedConst.iosoColor.TransitionOutSrc, DashStyle.Solid, 1.0F);
                                        _param_out_transitions.Add(pair, transition);
                                    }
                                }
                                else
                                {
                                    if (!_param_in_transitions.ContainsKey(pair)) // graph in2in
                                    {
                                        nmTransitionFromInToIn transition = new nmTransitionFromInToIn(nmSharedConst.iosoColor.TransitionInSrc, DashStyle.Solid, 1.0F);
                                        _param_in_transitions.Add(pair, transition);
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when nothing is selected. The UInt32 ID is cast to int.
        /// </summary>
        public int SelectedModelID
        {
            get
            {
                return (_selectedModel == null) ? 0 : (int)_selectedModel.ModelID;
            }
        }

        /// <summary>
        /// Selects the element with the given ID, clears the old selection and redraws. With no
        /// match the chart is still redrawn, with nothing selected.
        /// </summary>
        public int SelectedID
        {
            set
            {
                int nSelectedID = value;
                // Same ID: returns early, with no redraw.
                if (_selectedModel != null)
                    if (_selectedModel.ModelID == nSelectedID) return; // оптимизация: без обновления
                if (_selectedModel != null)
                    _selectedModel.ClearSelect();
                _selectedModel = null;

                foreach (IDrawElement element in _Models4Draw.Values)
                {
                    if (element.ModelID == nSelectedID)
                    {
                        element.Select();
                        _selectedModel = element;
                        break;
                    }
                }

                Redraw(null);
            }
        }

        #endregion Init Control

        /// <summary>
        /// Картинка с активного окна
        /// </summary>
        public Bitmap Image { get { return _image; } set { _image = value; } }

        #region Event Handler region

        /// <summary>
        /// Событие. Уменьшение масштабов представления
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbZoomMinus_Click(object sender, EventArgs e)
        {
            // For example, at 0.3 the result 0.2 is still at least one step, so the scale drops to
            // 0.2. Refresh raises Paint, and Redraw resizes the bitmap.
            if (_scale - _scale_facor >= _scale_facor)
                _scale -= _scale_facor;
            this.Refresh();
        }
        /// <summary>
        /// Событие. Увеличение масштабов представления
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pbZoomPlus_Click(object sender, EventArgs e)
        {
            // No upper bound is checked. The bitmap grows with every step.
            _scale += _scale_facor;
            this.Refresh();
        }

        /// <summary>
        /// Реакция на движение мыши поверх области репрезентации
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nmProjectChart_MouseMove(object sender, MouseEventArgs e)
        {
            // Bound to both the panel and the control, so e.X and e.Y are relative to whichever
            // one raised the event.
            Point ptReal = new Point(draw_settings.Instance.WinX2Real(e.X), draw_settings.Instance.WinY2Real(e.Y));

            // _last_bound and _focusedModel are set together and cleared together, so a non-empty
            // bound means an element is focused.
            if ((!_last_bound.IsEmpty) && (_last_bound.Contains(ptReal)))
            {
                // Still inside the same element: only the focus point moves, with no scan.
                _focusedModel.SetFocus(ptReal.X, ptReal.Y);
                this.Refresh();
                return;
            }

            _last_bound = Rectangle.Empty;

            if (_focusedModel != null)
                _focusedModel.ClearFocus();
            _focusedModel = null;

            // The first element whose Bound contains the point wins, in dictionary order.
            foreach (IDrawElement element in _Models4Draw.Values)
            {
                if (element.Bound.Contains(ptReal))
                {
                    element.SetFocus(ptReal.X, ptReal.Y);
                    _focusedModel = element;
                    _last_bound = element.Bound; // для ускорения поиска
                    break;
                }
            }
            // Refreshes on every move, which repaints the whole bitmap.
            this.Refresh();
        }

        /// <summary>
        /// Реакция на щелчек мыши 
        /// </summary>
        /// <param name="e"></param>
        private void MouseDownHandler(MouseEventArgs e)
        {

                // Selects the element under the cursor and raises ElemModelClick for any button.
                // Left and middle buttons also act on the zone hit. The menu, settings and files
                // checks are independent, so overlapping zones can trigger more than one.
                Point ptReal = new Point(draw_settings.Instance.WinX2Real(e.X), draw_settings.Instance.WinY2Real(e.Y));
                _cursor = ptReal; // координата курсора

                // сначала быстро проверяем предыдущий, вдруг бинго
                if ((!_last_bound.IsEmpty) && (_last_bound.Contains(ptReal)) && (_focusedModel == _selectedModel))
                {
                    _selectedModel.Select(ptReal.X, ptReal.Y);
                    this.Refresh();
                    
                    // GetElemType tests _selectedModel, so it must run after the selection is set.
                    ElemTypes elemType = GetElemType(ptReal);
                    nmModelInfo model = _selectedModel.HostModel;
                    // The subscriber's return value decides whether the Calc menu item is enabled.
                    // It is false when there is no subscriber.
                    bool bShowCalc = FireElemModelClick(model, model.ID, elemType);

                    // A right click only selects and raises the click event.
                    if (MouseButtons.Right != e.Button) { // Левая или Средняя - пришло время действовать
                        // 1. в зоне меню?
                        if (_selectedModel.IsMenuClick(ptReal.X, ptReal.Y))
                        {
                            OpenMenuForModel(bShowCalc, _selectedModel, e); // режимы
                        }

                        // 2. в зоне Свойств?
                        if (_selectedModel.IsElemClick((int)ElemTypes.Settings, ptReal.X, ptReal.Y))
                        {
                            FireDoOpenSettings(_selectedModel.ModelID);
                        }

                        // в файлах
                        if (ElemTypes.Files == elemType)
                        {
                            FireDoOpenFiles(_selectedModel.ModelID);
                        }
                    }
                    return;
                }

                // Slow path: the first element containing the point is selected.
                foreach (IDrawElement element in _Models4Draw.Values)
                {
                    if (element.Bound.Contains(ptReal))
                    {
                        element.Select(ptReal.X, ptReal.Y); // нажатие
                        if (_selectedModel != null) // ранее уже что-то выбирали, и оно выбрано
                            _selectedModel.ClearSelect();
                        _selectedModel = element;

                        nmModelInfo model = _selectedModel.HostModel;
                        ElemTypes elemType = GetElemType(ptReal);
                        bool bShowCalc = FireElemModelClick(model, model.ID, elemType);

                        if (MouseButtons.Right != e.Button) { // Левая или Средняя - пришло время действовать
                            // 1. в зоне меню?
                            if (_selectedModel.IsMenuClick(ptReal.X, ptReal.Y))
                            {
                                OpenMenuForModel(bShowCalc, _selectedModel, e); // режимы
                            }

                            // 2. в зоне Свойств?
                            if (_selectedModel.IsElemClick((int)ElemTypes.Settings, ptReal.X, ptReal.Y))
                            {
                                FireDoOpenSettings(_selectedModel.ModelID);
                            }

                            // в файлах
                            if (ElemTypes.Files == elemType)
                            {
                                FireDoOpenFiles(_selectedModel.ModelID);
                            }

                        }
                        break;
                    }
                }

                // A click on empty space keeps the previous selection.
                this.Refresh();
        }

        /// <summary>
        /// Wired by the designer but empty. All click handling is done on MouseDown.
        /// </summary>
        private void nmProjectChart_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void nmProjectChart_MouseDown(object sender, MouseEventArgs e)
        {
            MouseDownHandler(e);
        }

        /// <summary>
        /// Проверка зоны, определяющей типы события
        /// </summary>
        /// <param name="ptReal">Координаты в схеме</param>
        /// <returns></returns>
        private ElemTypes GetElemType(Point ptReal)
        {
            // The first matching zone wins. Undefined is returned when none matches.
            if ( _selectedModel.IsElemClick((int)ElemTypes.Model, ptReal.X, ptReal.Y) )
                return ElemTypes.Model;
            if ( _selectedModel.IsElemClick((int)ElemTypes.Settings, ptReal.X, ptReal.Y) )
                return ElemTypes.Settings;
            if ( _selectedModel.IsElemClick((int)ElemTypes.Parameters, ptReal.X, ptReal.Y) ) 
                return ElemTypes.Parameters;
            if ( _selectedModel.IsElemClick((int)ElemTypes.Files, ptReal.X, ptReal.Y)) 
                return ElemTypes.Files;
            return ElemTypes.Undefined;
        }
        /// <summary>
        /// The mouse arguments are not read, so the settings menu item passes null.
        /// </summary>
        private void OpenPropertiesForModel(IDrawElement dm, MouseEventArgs e)
        {
                nmModelInfo model = dm.HostModel;
                FireDoOpenProperties(model.ID);
        }

        /// <summary>
        /// The menu items are shared between openings, and later steps overwrite earlier ones. Any
        /// property not set for a model type keeps its value from the previous opening.
        /// </summary>
        private void OpenMenuForModel(bool bShowCalc, IDrawElement dm, MouseEventArgs e)
        {
            nmModelInfo model = dm.HostModel;
            tsmCalcModel.Enabled = bShowCalc;

            // типы моделей, у коих будет кнопка открытия
            if (
                (model.ModelTypeGuid == nmModelTypeGuides.standartModel) ||
                (model.ModelTypeGuid == nmModelTypeGuides.bashModel) ||
                (model.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel) ||
                (model.ModelTypeGuid == nmModelTypeGuides.Loop) ||
                (model.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
                )
            {
                tsmOpenModel.Text = "Открыть";
                // For a standard model this hides Open. A custom open path can show it again
                // further down.
                tsmOpenModel.Visible = tsmOpenModel.Enabled = (model.ModelTypeGuid != nmModelTypeGuides.standartModel && model.CanOpen());
            }
            if (
                (model.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel) ||
                (model.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel) ||
                (model.ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel) ||

                (iosoCAPIModelLibrary.IsCAPIModel(model.ModelTypeGuid)) ||

                (model.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
                )
            {
                // Load and Update are shown only for the listed external or CAPI model types.
                tsmiLoadProject.Visible = tsmiUpdateProject.Visible = true;
            }
            else
            {
                tsmiLoadProject.Visible = tsmiUpdateProject.Visible = false;
            }

            string str_path = model.GetModelProjectPath();
            // exel нету в компе
            if ((model.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel) && string.IsNullOrEmpty(str_path))
                tsmOpenModel.Enabled = false;
            else tsmOpenModel.Enabled = true;

            // компас со своим видом
            if (model.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel || model.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
            {
                // With no project path Open offers to create the project. With a path it offers to
                // open it.
                if (string.IsNullOrEmpty(str_path))
                {
                    tsmOpenModel.Enabled = true;
                    tsmOpenModel.Text = @"Пре-Постпроцессор - создать проект";
                }
            }
            if (model.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel || model.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
            {
                if (!string.IsNullOrEmpty(str_path))
                {
                    tsmOpenModel.Enabled = true;
                    tsmOpenModel.Text = @"Пре-Постпроцессор - открыть проект";
                }
            }

            // исп. кастомного имен. свойства
            nmModelInfo.CustomProperty prop;
            // A standard model with a non-empty open-path custom property gets a visible, enabled
            // Open item.
            if( model.ModelTypeGuid == nmModelTypeGuides.standartModel )
            if( model.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csModelOpenPath, out prop))
                if (!string.IsNullOrEmpty(prop.value))
                    tsmOpenModel.Visible = tsmOpenModel.Enabled = true;

            // e.Location is taken as panel coordinates and converted to screen coordinates for the
            // menu.
            cmsPopupMenu.Show(pnlPicture.PointToScreen(e.Location));
        }

        #endregion EventHandler
        /// <summary>
        /// Opening may call back with a project path. The callback forwards it through
        /// DoUpdateProject.
        /// </summary>
        private void tsmOpenModel_Click(object sender, EventArgs e)
        {
            if (null == _selectedModel)
                return;
            _selectedModel.HostModel.Open(this, (uint id, bool bFull, string project_path) => { FireDoUpdateProject(id, bFull, project_path); });
        }

        /// <summary>
        /// A subscriber returns the flag that enables Calc in the model menu.
        /// </summary>
        public event ModelClick ElemModelClick;
        public event ModelDblClick ElemModelDblClick;

        /// <summary>
        /// Событие. Двойной щелчек выбора компонента
        /// </summary>
        private bool FireElemModelDblClick(object elem, UInt32 index)
        {
            // With no subscriber the result is false.
            if (null != ElemModelDblClick)
                return ElemModelDblClick(this, elem, index);
            else
                return false;
        }
        /// <summary>
        /// Событие. Щелчек выбора компонента
        /// </summary>
        private bool FireElemModelClick(object elem, UInt32 index, ElemTypes elemType)
        {
            // Receives the element's model, its ID and the zone hit.
            if (null != ElemModelClick)
                return ElemModelClick(this, elem, index, elemType);
            else
                return false;
        }


        /// <summary>
        /// Raised by the Calc menu item with the selected model's ID.
        /// </summary>
        public event DoCalcEventHandler DoCalc;
        private void FireDoCalc(UInt32 index)
        {
            if (null != DoCalc)
                DoCalc(index);
        }

        /// <summary>
        /// Raised by the Delete menu item.
        /// </summary>
        public event Remove DoRemove;
        private void FireDoRemove(UInt32 index)
        {
            if (null != DoRemove)
                DoRemove(index);
        }

        /// <summary>
        /// Raised by the Show location menu item.
        /// </summary>
        public event OpenFolder DoOpenFolder;
        private void FireDoOpenFolder(UInt32 index)
        {
            if (null != DoOpenFolder)
                DoOpenFolder(index);
        }

        /// <summary>
        /// Raised through OpenPropertiesForModel by the settings menu item.
        /// </summary>
        public event OpenProperties DoOpenProperties;
        private void FireDoOpenProperties(UInt32 index)
        {
            if (null != DoOpenProperties)
                DoOpenProperties(index);
        }

        // обработчик подготовки к расчету
        public event OpenProperties DoOpenSettings;
        /// <summary>
        /// Raised by a left or middle click in the settings zone of a model.
        /// </summary>
        private void FireDoOpenSettings(UInt32 index)
        {
            DoOpenSettings?.Invoke(index);
        }

        /// <summary>
        /// Carries the ID of the model whose files zone was clicked.
        /// </summary>
        public delegate void OpenFiles(UInt32 id);
        public event OpenFiles DoOpenFiles;
        private void FireDoOpenFiles(UInt32 index)
        {
            DoOpenFiles?.Invoke(index);
        }

        /// <summary>
        /// Subscribers receive the cached bitmap itself, which the next Redraw draws into again or
        /// replaces.
        /// </summary>
        public event Repaint DoRepaint;
        private void FireDoRepaint(System.Drawing.Bitmap image)
        {
            if (null != DoRepaint)
                DoRepaint(image);
        }
        /// <summary>
        /// Does nothing when no model is selected.
        /// </summary>
        private void tsmCalcModel_Click(object sender, EventArgs e)
        {
            if (null == _selectedModel)
                return;

            nmModelInfo model = _selectedModel.HostModel;
            // The ID is the one stored in the selected element's host model.
            FireDoCalc(model.ID);
        }

        private void tsmDelete_Click(object sender, EventArgs e)
        {
            if (null == _selectedModel)
                return;

            nmModelInfo model = _selectedModel.HostModel;
            // Removal is left to the subscriber, and the chart is not rebuilt here.
            FireDoRemove(model.ID);
        }

        private void tsmShowLocation_Click(object sender, EventArgs e)
        {
            if (null == _selectedModel)
                return;

            nmModelInfo model = _selectedModel.HostModel;
            // Passes only the model ID. The subscriber finds the folder.
            FireDoOpenFolder(model.ID);
        }

        private void pnlPicture_Paint(object sender, PaintEventArgs e)
        {
            // Every Refresh ends here, so Draw and the bitmap copy run on each repaint.
            Redraw(e.Graphics);
        }

        private void tsmSettings_Click(object sender, EventArgs e)
        {
            if (null == _selectedModel)
                return;

            // The mouse arguments are not used on this path, so null is passed.
            OpenPropertiesForModel(_selectedModel, null);
        }

        /// <summary>
        /// bFull is true for Load project and false for Update project. The path is empty for both
        /// menu items.
        /// </summary>
        public delegate void UpdateProject(UInt32 id, bool bFull, string project_path);
        public event UpdateProject DoUpdateProject;
        private void FireDoUpdateProject(UInt32 id, bool bFull, string project_path)
        {
            if (null != DoUpdateProject)
                DoUpdateProject(id, bFull, project_path);
        }
        /// <summary>
        /// Overload for callers without a path. It passes an empty string.
        /// </summary>
        private void FireDoUpdateProject(UInt32 id, bool bFull)
        {
            if (null != DoUpdateProject)
                DoUpdateProject(id, bFull, "");
        }

        private void tsmiUpdateProject_Click(object sender, EventArgs e)
        {
            // The menu is only shown after MouseDownHandler has selected a model.
            nmModelInfo model = _selectedModel.HostModel;
            FireDoUpdateProject(model.ID, false, "");
        }

        private void tsmiLoadProject_Click(object sender, EventArgs e)
        {
            nmModelInfo model = _selectedModel.HostModel;
            // Same as Update but with bFull set to true.
            FireDoUpdateProject(model.ID, true, "");
        }

        /// <summary>
        /// Bound to the panel only. It mirrors MouseDownHandler's fast and slow paths but raises
        /// ElemModelDblClick, and the returned value is ignored.
        /// </summary>
        private void pnlPicture_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point ptReal = new Point(draw_settings.Instance.WinX2Real(e.X), draw_settings.Instance.WinY2Real(e.Y));
            _cursor = ptReal; // координата курсора

            // сначала быстро проверяем предыдущий, вдруг бинго
            if ((!_last_bound.IsEmpty) && (_last_bound.Contains(ptReal)) && (_focusedModel == _selectedModel))
            {
                _selectedModel.Select(ptReal.X, ptReal.Y);
                this.Refresh();

                nmModelInfo model = _selectedModel.HostModel;
                FireElemModelDblClick(model, model.ID);
                return;
            }

            // The first element containing the point becomes the selection.
            foreach (IDrawElement element in _Models4Draw.Values)
                if (element.Bound.Contains(ptReal))
                {
                    element.Select(ptReal.X, ptReal.Y); // нажатие
                        if (_selectedModel != null) // ранее уже что-то выбирали, и оно выбрано
                        _selectedModel.ClearSelect();
                    _selectedModel = element;

                    nmModelInfo model = _selectedModel.HostModel;
                    FireElemModelDblClick(model, model.ID);
                    break;
                }

            // Refreshes even when no element was hit.
            this.Refresh();
        }
    }
}
