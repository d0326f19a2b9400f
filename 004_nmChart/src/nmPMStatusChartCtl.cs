/*
 * Draws a status chart of calculation nodes (one per model and used host) into a bitmap shown in a
 * scrolling picture box, and tracks a selected host row and a progress bar. ProjInfoUpdate stores
 * the project and calls Init, which rebuilds the host list and node collection, and then Refresh.
 * Refresh runs InitDrawArea to measure and lay out, then RedrawControl to paint. Layout and resize
 * events, property setters and a timer all lead into Refresh, so sizes are recomputed from the
 * project before every paint. Clicks are mapped by HitTest to a host row and passed to
 * SelectedHost, which updates the project's selected CPU and raises OnCalcStationChange when that
 * CPU changes. IncCoreCalcNum moves progress updates onto the UI thread, and GetCalcStationInXML
 * exports node states as XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmMUI;
using nmWinControls;

namespace nmChart
{
    public class nmPMStatusChartCtl : UserControl
    {
        /// <summary>
        /// Static, so every instance of the control shares it. It is the base spacing unit for
        /// margins, gaps and padding, and Init resets it to the process font size (10) when there
        /// is no project.
        /// </summary>
        public static int Offset = 10;
        /// <summary>
        /// Result of HitTest; a field left at -1 means the point hit nothing in that dimension.
        /// </summary>
        private class HitTestInfo
        {
            public int Row = -1;
            public int Column = -1;

            public HitTestInfo()
            {
            }
        }
        private System.ComponentModel.IContainer components;
        System.Windows.Forms.Timer timerRefresh;
        //------------------------------------------------------------
        // private данные
        //------------------------------------------------------------
        private int _internalCalcCount;
        /// <summary>
        /// Tallest measured model caption; InitDrawArea only raises it, and Init zeroes it when
        /// there is no project.
        /// </summary>
        private int _iColumnHeaderHeight;
        /// <summary>
        /// Caption height plus one Offset above and below; used to place column headers above the
        /// node cells.
        /// </summary>
        private int _iColumnHeaderFullHeight;
        private int _iHostNameWidth;
        private int _iColumnWidth;
        /// <summary>
        /// Height of each host row, indexed like Hosts; InitDrawArea rebuilds it from node
        /// measurements plus padding.
        /// </summary>
        private int[] _iArrRowHeight;
        private int _iDrawAreaWidth;
        private int _iDrawAreaHeight;
        /// <summary>
        /// Largest number of models in any column; RedrawControl stacks this many blocks
        /// vertically, one per model position.
        /// </summary>
        private int _iRowCount;
        private int _iColumnCount;
        private const string _fontName = "Arial";
        private const int _fontSize = 8;
        private const string _processesFontName = "Arial";
        private const int _processesFontSize = 10;
        private PictureBox picBox;
 
        private nmProjInfoCls m_ProjInfo;
        private nmModelInfoCln _Models;
        /// <summary>
        /// Holds one nmModelInfoCln per column, in the order NextModelLevelCln returned them.
        /// </summary>
        private System.Collections.ArrayList _ModelColumns = new System.Collections.ArrayList();
        private CalcNodes _Nodes;
        /// <summary>
        /// Index into Hosts of the highlighted row, or -1; InitDrawArea clamps it into the row
        /// range.
        /// </summary>
        private int _selectedHost = -1;
        private bool _showSelectedHost = true;
        public Color RowBackColor = iosoColor.BackPmStatusChart;
        private Color _selectedRowBackColor = iosoColor.BackHighlightPmStatusChart;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.CheckBox cbZoomToDrawAreaSize;
        private System.Windows.Forms.Panel panel1;
        private ArrayList _alHosts = new ArrayList();
        private Font _fntHeaderFont;
        /// <summary>
        /// Reentry guard: set while the Resize handler runs FullRedraw, so a nested Resize during
        /// it returns at once.
        /// </summary>
        private bool _nmPMStatusChartCtl_Resize_Running;
        private System.Windows.Forms.ProgressBar pbCountBar;
        /// <summary>
        /// Set by InvalidateTimerRefreshing and consumed by the timer tick; a tick does nothing
        /// while it is false.
        /// </summary>
        bool _invalidateTimerRefreshing;
        bool timerRefresh_Tick_runing;
        /// <summary>
        /// Target point count for the progress bar; it is 0 after NewIteration until a nonnegative
        /// count arrives.
        /// </summary>
        private int _optimRetPointCount;

        /// <summary>
        /// _Nodes must exist before any Init, because Init calls _Nodes.ClearAll.
        /// </summary>
        public nmPMStatusChartCtl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            BackColor = Color.FromArgb(242, 242, 242);
            _Nodes = new CalcNodes();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmPMStatusChartCtl));
            this.picBox = new System.Windows.Forms.PictureBox();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pbCountBar = new System.Windows.Forms.ProgressBar();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cbZoomToDrawAreaSize = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.picBox.Location = new System.Drawing.Point(0, 0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(387, 203);
            this.picBox.TabIndex = 0;
            this.picBox.TabStop = false;
            this.picBox.Click += new System.EventHandler(this.picBox_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "Control_ColorDialog.bmp");
            // 
            // pbCountBar
            // 
            this.pbCountBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbCountBar.Location = new System.Drawing.Point(0, 0);
            this.pbCountBar.Name = "pbCountBar";
            this.pbCountBar.Size = new System.Drawing.Size(387, 4);
            this.pbCountBar.Step = 1;
            this.pbCountBar.TabIndex = 12;
            this.pbCountBar.Visible = false;
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Controls.Add(this.picBox);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 4);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(387, 203);
            this.pnlMain.TabIndex = 13;
            // 
            // cbZoomToDrawAreaSize
            // 
            this.cbZoomToDrawAreaSize.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cbZoomToDrawAreaSize.Location = new System.Drawing.Point(0, 8);
            this.cbZoomToDrawAreaSize.Name = "cbZoomToDrawAreaSize";
            this.cbZoomToDrawAreaSize.Size = new System.Drawing.Size(387, 24);
            this.cbZoomToDrawAreaSize.TabIndex = 1;
            this.cbZoomToDrawAreaSize.Text = "Масштабировать по размеру области вывода";
            this.cbZoomToDrawAreaSize.Visible = false;
            this.cbZoomToDrawAreaSize.CheckedChanged += new System.EventHandler(this.cbZoomToDrawAreaSize_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbZoomToDrawAreaSize);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 207);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(387, 32);
            this.panel1.TabIndex = 2;
            this.panel1.Visible = false;
            // 
            // nmPMStatusChartCtl
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbCountBar);
            this.Name = "nmPMStatusChartCtl";
            this.Size = new System.Drawing.Size(387, 239);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.nmPMStatusChartCtl_Layout);
            this.Resize += new System.EventHandler(this.nmPMStatusChartCtl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        //------------------------------------------------------------
        public void ProjInfoUpdate(nmProjInfoCls nmpiProjInfo)
        {
            // Order matters: Init rebuilds Hosts, Models and Nodes from the new project, and
            // Refresh then measures and paints from those collections.
            m_ProjInfo = nmpiProjInfo;
            Init();
            Refresh();
        }
        //------------------------------------------------------------
        private void Init()
        {
            // Resets the progress bar to an empty 0..1 range; IncCoreCalcNumSafe widens Maximum
            // later.
            this.pbCountBar.Minimum = 0;
            this.pbCountBar.Maximum = 1;
            this.pbCountBar.Value = 0;

            _alHosts.Clear();
            _Models = null;
            //-------------------------------------
            // Clear all
            //-------------------------------------
            foreach (Control c in picBox.Controls)
            {
                // Buttons are hidden first and then removed by Clear, which detaches them from
                // picBox without disposing them.
                if (c is Button) c.Visible = false;
            }
            picBox.Controls.Clear();
            _Nodes.ClearAll();
            //-------------------------------------
            if (m_ProjInfo == null) 
            {
                // With no project, all layout sizes are zeroed, and the null row-height array
                // makes HitTest report no hit.
                _iColumnHeaderHeight = 0;
                _iColumnHeaderFullHeight = 0;
                _iHostNameWidth = 0;
                Offset = _processesFontSize;
                _iColumnWidth = 0;
                _iArrRowHeight = null;
                _iDrawAreaWidth = 0;
                _iDrawAreaHeight = 0;
                return;
            }
            //-------------------------------------
            // Init
            //-------------------------------------
            Models = m_ProjInfo.Models;
            // hosts
            //-------------------------------------
            foreach (nmCPUDef arrElem in m_ProjInfo._alCPUArr)
            {
                // Only hosts flagged as used get a row. Their index in Hosts becomes the row index
                // used by SelectedHost, HitTest and GenerateCoreDisplayName.
                if (arrElem.bUsed)
                    Hosts.Add(arrElem);
            }
            // nodes
            //-------------------------------------
            Font headerFont = new Font(_fontName, _fontSize);
            // HeaderFont is a separate copy used for captions, while each node receives headerFont
            // itself.
            HeaderFont = new Font(headerFont, headerFont.Style);
            // Adds one node per model and used host, so 3 models and 2 used hosts give 6 nodes.
            // Each node starts with the waiting colour, black text and time 00:00:00, and carries
            // the 1-based host number k+1.
            for (int i = 0; i < Models.Count; i++)
            {
                nmModelInfo mi = Models[i];
                for (int k = 0; k < Hosts.Count; k++)
                {
                    nmCPUDef hi = (nmCPUDef)Hosts[k];
                    // подготовка кнопки
                    Button btn = null;
                    // Only flow-vision models get a button on picBox, showing the first imageList
                    // image; every other node receives null.
                    if (mi.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
                    {
                        btn = new Button();
                        picBox.Controls.Add(btn);
                        btn.Image = imageList.Images[0];
                        btn.ImageAlign = ContentAlignment.MiddleCenter;
                    }
                    //------ Find Process Name Max Lenght
                    string maxName = "";
                    // Picks the longest name among checked connections in the model's process
                    // list, which is indexed by model ID. It stays empty when nothing is checked,
                    // and a later name of equal length does not replace an earlier one.
                    foreach (lornetroModelProcesses.ConnectionInfo ci in m_ProjInfo.ModelsProcesses.List[(int)mi.ID].Connections.Values)
                    {
                        if (ci.Checked && ci.Connection.Name.Length > maxName.Length)
                        {
                            maxName = ci.Connection.Name;
                        }
                    }
                    // добавление ноды
                    Nodes.AddNew(mi.ID
                        , (uint)(k + 1)
                        , hi.GenerateCoreDisplayName(m_ProjInfo.Mode, k)
                        , iosoColor.clrChartColorWaitingForModel
                        , iosoColor.Black
                        , headerFont
                        , "00:00:00"
                        , hi
                        , mi.ModelTypeGuid
                        , btn
                        , maxName
                    );
                }
            }
            //----------------------------
            // Init Size Values
            //----------------------------
            _iColumnWidth = 0;
        }
        //------------------------------------------------------------
        private string GetModelCaption(nmModelInfo nmi)
        {
            // The same caption is used both to measure column width in InitDrawArea and to draw
            // the column header, so the two stay consistent.
            return nmi.Name;
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedHost
        {
            get { return _selectedHost; }
            set
            {
                // The value is stored before the range check, so an out-of-range value is kept
                // here while the project's selected CPU becomes null. m_ProjInfo must be set
                // before this setter runs.
                _selectedHost = value;
                nmCPUDef prevSelectedCPU = m_ProjInfo.SelectedCPU;
                if (value >= 0 && value < Hosts.Count)
                {
                    m_ProjInfo.SelectedCPU = (nmCPUDef)Hosts[_selectedHost];
                }
                else
                {
                    m_ProjInfo.SelectedCPU = null;
                }
                if (Visible)
                {
                    FullRedraw();
                }
                // Compares object references, so the event fires only when the selected CPU object
                // actually changes, not when the same row is clicked again.
                if (m_ProjInfo.SelectedCPU != prevSelectedCPU)
                {
                    RaiseOnCalcStationChange();
                }
            }
        }
        //------------------------------------------------------------
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowSelectedHost
        {
            get { return _showSelectedHost; }
            set
            {
                // When false, RedrawControl paints no row in the selected colour.
                _showSelectedHost = value;
                if (Visible)
                {
                    FullRedraw();
                }
            }
        }
        //------------------------------------------------------------
        private void InitDrawArea()
        {
            if (m_ProjInfo == null) return;
            try
            {
                //-------------------------------
                // подсчет размеров
                //-------------------------------
                using (Graphics g = picBox.CreateGraphics())
                {
                    // size init part 1
                    // calc column width
                    int tmpColumnWidth = _iColumnWidth;
                    // Row heights restart from zero on every pass, while _iHostNameWidth,
                    // _iColumnWidth and _iColumnHeaderHeight keep their previous maxima.
                    _iArrRowHeight = new int[Hosts.Count];
                    for (int k = 0; k < _iArrRowHeight.Length; k++)
                        _iArrRowHeight[k] = 0;
                    //---- calc _iHostNameWidth and _iArrRowHeight
                    for (int k = 0; k < Hosts.Count; k++)
                    {
                        nmCPUDef item1 = (nmCPUDef)Hosts[k];
                        SizeF sz1 = g.MeasureString(item1.GenerateCoreDisplayName(m_ProjInfo.Mode, k), HeaderFont);
                        if (sz1.Width > _iHostNameWidth)
                            _iHostNameWidth = (int)sz1.Width;
                        //
                        for (int i1 = 0; i1 < Nodes.Count; i1++)
                        {
                            // Nodes are matched to a host by display-name string, so each row
                            // height is the tallest node measured for that host.
                            if (Nodes.Item(i1).HostName == item1.GenerateCoreDisplayName(m_ProjInfo.Mode, k))
                            {
                                sz1 = Nodes.Item(i1).MeasureNode(g);
                                if (sz1.Height > _iArrRowHeight[k])
                                    _iArrRowHeight[k] = (int)sz1.Height;
                            }
                        }
                    }
                    // calc _iColumnWidth
                    using (Font fntProcessesFont = new Font(_processesFontName, _processesFontSize))
                    {
                        // The width of "64" reserves room for the process count drawn beside each
                        // column caption.
                        SizeF szPFWidth = g.MeasureString("64", fntProcessesFont);
                        for (int k = 0; k < Models.Count; k++)
                        {
                            nmModelInfo item1 = Models[k];
                            SizeF szModelCaption = g.MeasureString(GetModelCaption(item1), HeaderFont);
                            szModelCaption.Width += szPFWidth.Width;

                            // Column width becomes the maximum, over all models, of
                            // caption-plus-count width and every node width in that model.
                            if (szModelCaption.Width > _iColumnWidth)
                                _iColumnWidth = (int)szModelCaption.Width;
                            // column height
                            if (szModelCaption.Height > _iColumnHeaderHeight)
                                _iColumnHeaderHeight = (int)szModelCaption.Height;

                            for (int i1 = 0; i1 < Nodes.Count; i1++)
                            {
                                if (Nodes.Item(i1).ModelID == item1.ID)
                                {
                                    szModelCaption = Nodes.Item(i1).MeasureNode(g);
                                    if (szModelCaption.Width > _iColumnWidth)
                                        _iColumnWidth = (int)szModelCaption.Width;
                                }
                            }
                        }
                    }
                    // Example: a first pass from 0 that measures 90 gives 90+20 = 110. The next
                    // pass measures 90 again, the maximum stays 110 and nothing grows, so padding
                    // is not added twice.
                    if (tmpColumnWidth < _iColumnWidth)
                    {
                        _iColumnWidth += Offset * 2;
                    }
                    // Integer arithmetic: with Offset 10, 10/5*2 adds 4 pixels to each row.
                    for (int k = 0; k < Hosts.Count; k++)
                        _iArrRowHeight[k] += Offset / 5 * 2;

                    // size init part 2
                    // calc _iDrawAreaWidth == subColumnArrangement
                    _ModelColumns.Clear();
                    _iRowCount = 0;
                    _iColumnCount = 0;
                    // Collects columns level by level: each NextModelLevelCln call receives all
                    // models gathered so far, and its result becomes the next column.
                    nmModelInfoCln sourceModels = new nmModelInfoCln();
                    do
                    {
                        nmModelInfoCln nextModels = nmProjInfoCls.NextModelLevelCln(m_ProjInfo, sourceModels);
                        // Stops when no further group is returned; the while condition also stops
                        // once the collected count exceeds the project's model count.
                        if (nextModels == null || nextModels.Count <= 0)
                        {
                            break;
                        }
                        if (nextModels.Count > _iRowCount)
                            _iRowCount = nextModels.Count;
                        _iColumnCount++;
                        _ModelColumns.Add(nextModels);
                        sourceModels.AddRange(nextModels);

                    } while (sourceModels.Count <= m_ProjInfo.Models.Count) ;

                    // Example: Offset 10, host-name width 60 and 3 columns of 100 give
                    // 10+60+10+30+300 = 410. The result is then raised to the control Width if
                    // that is larger.
                    _iDrawAreaWidth = Offset + _iHostNameWidth + Offset + _iColumnCount * Offset;
                    _iDrawAreaWidth += _iColumnWidth * _iColumnCount;
                    if (_iDrawAreaWidth < Width) _iDrawAreaWidth = Width;
                    // calc _iDrawAreaHeight
                    _iDrawAreaHeight = Offset + Offset + _iColumnHeaderHeight + Offset + Offset ;
                    for (int k = 0; k < Hosts.Count; k++)
                    {
                        _iDrawAreaHeight += _iArrRowHeight[k];
                    }

                    _iColumnHeaderFullHeight = Offset + _iColumnHeaderHeight + Offset;
                    //
                    picBox.Width = _iDrawAreaWidth;
                    // picBox holds _iRowCount blocks stacked vertically, plus one Offset.
                    picBox.Height = (_iDrawAreaHeight)*_iRowCount + Offset;
                    LocationInit();
                }

                int row_count = _iArrRowHeight.Length;
                // Keeps the selection inside the host rows: with 3 rows, 5 becomes 2 and -1
                // becomes 0; with no rows, any non-negative selection becomes -1.
                if (row_count <= _selectedHost)
                {
                    _selectedHost = row_count - 1;
                }
                else if ((_selectedHost < 0) && (row_count > 0))
                {
                    _selectedHost = 0;
                }
            }
            catch (Exception exc) { nmMessageBox.Show(exc.Message); }
        }
        //------------------------------------------------------------
        private void LocationInit()
        {
            // Moves picBox back to the top-left of the scrolling panel.
            picBox.Left = 0;
            picBox.Top = 0;
        }
        //------------------------------------------------------------
        private void DrawRow(Graphics g, Rectangle rcDrawRect,
            Color clrBackGround, Color clrForeGround,
            string sHeaderText, bool bDrawRect)
        {
            Pen blackPen = new Pen(iosoColor.Black, 1.0f);
            // Only filled rows get a background; unfilled rows show the colour the bitmap was
            // cleared with.
            if (bDrawRect)
            {
                SolidBrush sb = new SolidBrush(clrBackGround);
                g.FillRectangle(sb, rcDrawRect);
            }

            // заголовок
            //----------------------
            SizeF szHeader = g.MeasureString(sHeaderText, HeaderFont);
            // The text sits one Offset in from the left edge and is centred vertically in the row
            // rectangle.
            PointF ptText = new PointF(rcDrawRect.X + Offset, rcDrawRect.Y + (float)(rcDrawRect.Height / 2 - szHeader.Height / 2));
            g.DrawString(sHeaderText, HeaderFont, new SolidBrush(clrForeGround), ptText);
        }
        //------------------------------------------------------------
        private void DrawColumn(Graphics g, Rectangle rcDrawRect, Color clrBackGround, Color clrForeGround, string sHeaderText, int processes)
        {
            // Fills and outlines the same rectangle in light grey. The caption is drawn at
            // top-left, 2 pixels in and one Offset down; the process count is drawn right-aligned
            // 2 pixels from the right edge, in dark blue and a larger font, at the same top.
            Rectangle r = new System.Drawing.Rectangle(rcDrawRect.Location, rcDrawRect.Size);
            Rectangle r2 = new System.Drawing.Rectangle(rcDrawRect.Location, rcDrawRect.Size);
            SolidBrush sb = new SolidBrush(clrBackGround);
            //
            nmShared.nmGDIPlusHelper.CreateRoundRect(r, 15.0f);
            nmShared.nmGDIPlusHelper.CreateRoundRect(r2, 15.0f);
            g.FillRectangle(sb, r2);

            using (Pen blackPen = new Pen(Color.LightGray, 1.0f))
            {
                g.DrawRectangle(blackPen, r);
            }

            // заголовок
            //----------------------
            using (Font fntProcessesFont = new Font(_processesFontName, _processesFontSize))
            {
                SizeF szHeader = g.MeasureString(sHeaderText, HeaderFont);
                PointF ptText = new PointF(r2.X + 2f, r2.Y + Offset);
                g.DrawString(sHeaderText, HeaderFont, new SolidBrush(clrForeGround), ptText);

                string equalsProcessesValue = processes.ToString();
                SizeF szProcessValue = g.MeasureString(equalsProcessesValue, fntProcessesFont);
                ptText = new PointF(r.Right - szProcessValue.Width - 2f, ptText.Y);
                g.DrawString(equalsProcessesValue, fntProcessesFont, new SolidBrush(Color.DarkBlue), ptText);
            }
        }
        //------------------------------------------------------------
        public Color SelectedRowBackColor
        {
            get { return _selectedRowBackColor; }
            set
            {
                _selectedRowBackColor = value;
                if (Visible)
                {
                    FullRedraw();
                }
            }
        }
        //------------------------------------------------------------
        private int RedrawAreaHeight
        {
            get
            {
                // Bitmap height is each block plus two Offsets, times the block count; with block
                // height 200, Offset 10 and 2 blocks, (20+200)*2 = 440.
                return ((Offset * 2 + _iDrawAreaHeight) * _iRowCount);
            }
        }
        //------------------------------------------------------------
        private int RedrawStartHeight
        {
            // Y of the first host row: three Offsets plus the header height, which leaves room for
            // the column headers drawn above the rows.
            get { return Offset + _iColumnHeaderHeight + Offset + Offset; }
        }
        //------------------------------------------------------------
        private void RedrawControl()
        {
            if (m_ProjInfo == null) return;
            try
            {
                // Nothing is painted when no columns were laid out or the width is zero, and the
                // current picBox image stays.
                if (_iRowCount <= 0 || _iDrawAreaWidth <= 0) return;
                // Paints into an offscreen bitmap that replaces the picture box image at the end.
                Bitmap bitmap = new Bitmap(_iDrawAreaWidth, RedrawAreaHeight);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(BackColor);
                    g.PageUnit = GraphicsUnit.Pixel;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // заготовка координат
                    int top = RedrawStartHeight;
                    int left = Offset + _iHostNameWidth + Offset;
                    // >>> выравнивание - начало
                    int prop = (picBox.Width - (_iColumnWidth + Offset) * _iColumnCount) / 2 - left;
                    if (prop > 0)
                    {
                        left += prop;
                    }

                    // таблица моделей
                    for (int i = 0; i < _iRowCount; i++)
                    {
                        // Remembers this block's first host row, where each column's node cells
                        // start.
                        int topMax = top;
                        // столбец хостов
                        for (int k = 0; k < Hosts.Count; k++)
                        {
                            bool bSelected = (k == _selectedHost && ShowSelectedHost);
                            nmCPUDef item1 = (nmCPUDef)Hosts[k];
                            Rectangle rc = new Rectangle(0, top, _iDrawAreaWidth - 2, _iArrRowHeight[k]);

                            Color clr = _Nodes.getCpuState(item1);
                            // The host name colour follows the CPU state reported by the nodes. It
                            // uses the running list-view colour when that state equals the running
                            // chart colour, and the waiting colour otherwise.
                            Color clr2 = iosoColor.clrChartColorRunningForModel == clr ? iosoColor.clrStatusListViewColorRunningForModel : iosoColor.clrStatusListViewColorWaitingForModel;
                            // (k+1)%2 > 0 holds for even k, so rows 0, 2, 4 are filled and odd
                            // rows only when selected, giving alternate striping.
                            DrawRow(g, rc,
                                bSelected ? SelectedRowBackColor : RowBackColor,
                                clr2,
                                item1.GenerateCoreDisplayName(m_ProjInfo.Mode, k),
                                (bSelected || (k + 1) % 2 > 0));

                            top += _iArrRowHeight[k];
                        }
                        // распечатка столбцов
                        top += Offset * 2 + _iColumnHeaderFullHeight;
                        // top has been moved past this block's host rows plus a gap and a header
                        // height, so the next block starts lower; every column starts at the
                        // shared left edge.
                        int leftColumn = left;

                        for(int k = 0; k < _iColumnCount; k++)
                        {
                            nmModelInfoCln curModels = _ModelColumns[k] as nmModelInfoCln;
                            // A column with fewer models than i leaves its slot empty but still
                            // moves leftColumn on.
                            if (curModels != null && curModels.Count > i)
                            {
                                nmModelInfo item1 = curModels[i] as nmModelInfo;
                                if (item1 == null) continue;
                                // распечатать модель
                                Rectangle rc = new Rectangle(leftColumn, topMax - _iColumnHeaderFullHeight, _iColumnWidth, _iDrawAreaHeight - Offset);

                                // The column rectangle starts one full header height above the
                                // first host row and spans the block height less one Offset, so
                                // the header sits above the node cells.
                                string mdlCaption = GetModelCaption(item1);
                                // Process count of the model's process list, computed against the
                                // shared MaxProcesses value.
                                int procVal = m_ProjInfo.ModelsProcesses.List[(int)item1.ID].ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses);

                                DrawColumn(g, rc, RowBackColor, iosoColor.Black, mdlCaption, procVal);
                                int topIn = topMax;
                                for (int m = 0; m < Hosts.Count; m++)
                                {
                                    nmCPUDef nmHost = (nmCPUDef)Hosts[m];
                                    // Looks the node up by model ID and host display name, the
                                    // same key Init built with GenerateCoreDisplayName.
                                    CalcNodeModelBase item2 = _Nodes.FindNode(item1.ID, nmHost.GenerateCoreDisplayName(m_ProjInfo.Mode, m));
                                    if (item2 == null) continue;
                                    rc = new Rectangle(leftColumn, topIn, _iColumnWidth, _iArrRowHeight[m]);
                                    item2.DrawNode(g, rc);
                                    topIn += _iArrRowHeight[m];
                                }
                            }
                            // разрыв между столбцами
                            leftColumn += _iColumnWidth + Offset;
                        }
                    }
                }
                // The image is swapped before the old one is disposed, so picBox never holds a
                // disposed bitmap. If painting throws, the exception is swallowed and the previous
                // image stays.
                Image oldImage = picBox.Image;
                picBox.Image = bitmap;
                if (oldImage != null) oldImage.Dispose();
                picBox.Refresh();
            }
            catch (Exception)
            {
            }
        }
        //------------------------------------------------------------
        public XElement GetCalcStationInXML()
        {
            // Locks on the control instance and builds CalcThreads with one CalcThread per used
            // host. Each holds a Model element for every model that has a node on that host.
            lock (this)
            {
                List<XElement> xElems = new List<XElement>();
                for (int i = 0; i < Hosts.Count; i++)
                {
                    nmCPUDef hi = (nmCPUDef)Hosts[i];
                    List<XElement> mdls = new List<XElement>();
                    // заполнение коллекции моделей
                    string sHostName = hi.GenerateCoreDisplayName(m_ProjInfo.Mode, i);
                    foreach (nmModelInfo mi in _Models)
                    {
                        CalcNodeModelBase item1 = Nodes.FindNode(mi.ID, sHostName);
                        if (item1 == null) continue;
                        mdls.Add(GetModelInXMLForm(item1));
                    }
                    xElems.Add(
                        new XElement("CalcThread",
                            new XAttribute("name", sHostName),
                            mdls
                    ));
                }
                return new XElement("CalcThreads", xElems);
            }
        }
        //------------------------------------------------------------
        private XElement GetModelInXMLForm(CalcNodeModelBase cnmb)
        {
            // Status comes from the node's background colour: the running colour maps to the
            // running string, the waiting colour to the waiting string, and any other colour to
            // shutdown. The time attribute is the node's text.
            nmModelInfo mi = m_ProjInfo.Models.GetItem(cnmb.ModelID);
            return new XElement("Model",
                new XAttribute("name", mi.Name),
                new XAttribute("status",
                    (cnmb.BackGround == iosoColor.clrChartColorRunningForModel) ? nmMUISupport.SolvaTraGetStrStatusRunning :
                    (cnmb.BackGround == iosoColor.clrChartColorWaitingForModel) ? nmMUISupport.SolvaTraGetStrStatusWaiting : nmMUISupport.SolvaTraGetStrStatusShutdown
                ),
                new XAttribute("time", cnmb.Text)
            );
        }
        //------------------------------------------------------------
        public CalcNodes Nodes
        {
            get { return _Nodes; }
        }
        //------------------------------------------------------------
        public nmModelInfoCln Models
        {
            get
            {
                return _Models;
            }
            set
            {
                _Models = value;
            }
        }
        //------------------------------------------------------------
        public ArrayList Hosts
        {
            get
            {
                return _alHosts;
            }
            set
            {
                _alHosts = value;
            }
        }
        //------------------------------------------------------------
        public Font HeaderFont
        {
            get
            {
                return _fntHeaderFont;
            }
            set
            {
                _fntHeaderFont = value;
            }
        }
        //------------------------------------------------------------
        // base overrides
        //------------------------------------------------------------
        public override void Refresh()
        {
            // Every refresh re-measures and lays out again before painting, so changes in nodes,
            // hosts or control width appear; base.Refresh then repaints the control itself.
            InitDrawArea();
            RedrawControl();
            base.Refresh();
        }
        //------------------------------------------------------------
        private void FullRedraw()
        {
            // Resets picBox to the origin before the relayout and repaint.
            LocationInit();
            Refresh();
        }
        //------------------------------------------------------------
        private void nmPMStatusChartCtl_Resize(object sender, EventArgs e)
        {
            // Returns at once when a Resize arrives while the previous one is still redrawing.
            if (_nmPMStatusChartCtl_Resize_Running) return;
            _nmPMStatusChartCtl_Resize_Running = true;
            try
            {
                FullRedraw();
            }
            finally
            {
                _nmPMStatusChartCtl_Resize_Running = false;
            }
        }
        //------------------------------------------------------------
        private void cbZoomToDrawAreaSize_CheckedChanged(object sender, EventArgs e)
        {
            Refresh();
        }
        //------------------------------------------------------------
        public void InvalidateTimerRefreshing()
        {
            // Only marks that a refresh is wanted; the next timer tick performs it, so many calls
            // between ticks cost a single Refresh.
            _invalidateTimerRefreshing = true;
        }
        //------------------------------------------------------------
        public void StartTimerRefreshing(int interval)
        {
            // Stops a running timer, refreshes at once, then restarts with the new interval in
            // milliseconds.
            if (timerRefresh.Enabled)
            {
                timerRefresh.Enabled = false;
            }
            Refresh();
          
            timerRefresh.Interval = interval;
            timerRefresh.Start();
        }
        //------------------------------------------------------------
        public void StopTimerRefreshing()
        {
            // Stops the timer and refreshes once more so the latest state is shown.
            timerRefresh.Stop();
            Refresh();
        }
        //------------------------------------------------------------
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (timerRefresh_Tick_runing) return;
            if (!_invalidateTimerRefreshing) return;
            // The flag is cleared before Refresh, so an InvalidateTimerRefreshing call made during
            // the refresh schedules another one on a later tick.
            _invalidateTimerRefreshing = false;
            timerRefresh_Tick_runing = true;
            Refresh();
            timerRefresh_Tick_runing = false;
        }
        //------------------------------------------------------------
        delegate void IncCoreCalcNumDelegate(nmCPUDef cpuDef, int optimRetPointCount);

        public void IncCoreCalcNum(nmProjInfo.nmCPUDef cpuDef, int optimRetPointCount)
        {
            Object[] objs = new Object[] { cpuDef, optimRetPointCount };
            // Invoke blocks the calling thread until IncCoreCalcNumSafe has run on the control's
            // UI thread.
            this.Invoke(new IncCoreCalcNumDelegate(IncCoreCalcNumSafe), objs);
        }
        //------------------------------------------------------------
        void IncCoreCalcNumSafe(nmCPUDef cpuDef, int optimRetPointCount)
        {
            if (cpuDef == null) return;
            
            // A negative count means one more point has finished; a nonnegative count sets the
            // target.
            if (optimRetPointCount < 0)
            {
                _internalCalcCount++;
            }
            else
            {
                _optimRetPointCount = optimRetPointCount;
            }

            // When the count has reached the target, the bar is shown full. Because the target is
            // 0 after NewIteration, any step taken before a target arrives also fills it.
            if (_internalCalcCount >= _optimRetPointCount)
            {
                this.pbCountBar.Value = this.pbCountBar.Maximum;
                return;
            }
            else
            {
                // Value is lowered before Maximum so it never exceeds the new range; for example,
                // target 8 with count 3 gives Maximum 8 and Value 3.
                if (this.pbCountBar.Maximum != _optimRetPointCount)
                {
                    if (this.pbCountBar.Value > _optimRetPointCount)
                        this.pbCountBar.Value = _optimRetPointCount;
                    this.pbCountBar.Maximum = _optimRetPointCount;
                }

                if (_internalCalcCount <= (this.pbCountBar.Maximum))
                    this.pbCountBar.Value = _internalCalcCount;
                else
                    this.pbCountBar.Maximum = _internalCalcCount;
            }
        }
        //------------------------------------------------------------
        public void NewIteration(int iCurIter)
        {
            // Resets both the count and the target, and empties the bar.
            _internalCalcCount = _optimRetPointCount = 0;
            this.pbCountBar.Value = this.pbCountBar.Minimum;
        }
        //
        public event OnCalcStationChangeHandler OnCalcStationChange;
        protected virtual void RaiseOnCalcStationChange()
        {
            if (OnCalcStationChange != null)
            {
                // Passes the newly selected CPU, which is null when the selection is out of range,
                // through nmShared.MTDelegate.Invoke.
                nmShared.MTDelegate.Invoke(OnCalcStationChange, new object[] { m_ProjInfo.SelectedCPU });
            }
        }

        private void nmPMStatusChartCtl_Layout(object sender, LayoutEventArgs e)
        {
            // Every layout pass triggers a full relayout and repaint of the chart.
            FullRedraw();
        }

        private HitTestInfo HitTest(Point pt)
        {
            HitTestInfo hti = new HitTestInfo();
            // Without a layout there are no rows, so the result stays at -1.
            if (_iArrRowHeight == null) return hti;
            int top = RedrawStartHeight;
            for (int i = 0; i < _iArrRowHeight.Length; i++)
            {
                Rectangle rc = new Rectangle(0, top, _iDrawAreaWidth - 2, _iArrRowHeight[i]);
                // Edges are inclusive, so a Y on the border between two rows matches the upper
                // row, which is checked first.
                if (pt.Y >= rc.Top
                    && pt.Y <= rc.Bottom
                    && pt.X >= rc.Left
                    && pt.X <= rc.Right)
                {
                    hti.Row = i;
                    break;
                }
                // Rows are walked down from RedrawStartHeight, the same start RedrawControl uses
                // for the first block of host rows.
                top += rc.Height;
            }
            return hti;
        }

        private void picBox_Click(object sender, EventArgs e)
        {
            Point screenPoint = Control.MousePosition;
            // Uses the mouse location from the event args when present; otherwise converts the
            // current cursor position to picBox coordinates.
            Point pt = e is MouseEventArgs ? ((MouseEventArgs)e).Location : picBox.PointToClient(screenPoint);
            HitTestInfo hti = HitTest(pt);
            // A click outside every host row leaves the selection unchanged.
            if (hti.Row < 0) return;
            SelectedHost = hti.Row;
        }
    }
}
