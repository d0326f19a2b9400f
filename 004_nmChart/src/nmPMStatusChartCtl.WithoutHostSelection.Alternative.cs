/*
 * Shows a run-status chart for a project: for every model it lays out one cell per used host,
 * paints the whole grid into a bitmap and displays that bitmap in a picture box inside a scrolling
 * panel. ProjInfoUpdate stores the project and calls Init, which rebuilds the host list and one
 * status node per model and host; the Refresh override then runs InitDrawArea, which measures
 * text, groups models into levels and sizes the picture, and RedrawControl, which paints it. A
 * timer repaints only after InvalidateTimerRefreshing has flagged a change. IncCoreCalcNum, which
 * marshals to the UI thread, and NewIteration drive a thin progress bar, and GetCalcStationInXML
 * exports the node states as XML.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Linq;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmWinControls;
using nmSharedConst;

namespace nmChart
{
    /// <summary>
    /// Control state is split between measured layout fields, filled by InitDrawArea and read by
    /// RedrawControl, and project data (hosts, models, nodes), filled by Init; Init must run before
    /// the layout fields mean anything.
    /// </summary>
    public class nmPMStatusChartCtl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Container owning the timer and image list, so Dispose releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Repaint timer; its ticks only redraw when the invalidation flag is set.
        /// </summary>
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Progress bar docked at the top and hidden by the designer; its range follows the point
        /// counters kept by IncCoreCalcNumSafe.
        /// </summary>
        private System.Windows.Forms.ProgressBar pbCountBar;
        /// <summary>
        /// Scrolling host for picBox, so a picture larger than the control can be scrolled.
        /// </summary>
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.CheckBox cbZoomToDrawAreaSize;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Displays the painted bitmap and also hosts the status buttons that Init creates.
        /// </summary>
        private System.Windows.Forms.PictureBox picBox;

        /// <summary>
        /// Height of the tallest model caption; it keeps the largest value measured and is reset to
        /// zero only when the project is null.
        /// </summary>
        private int _iColumnHeaderHeight;
        /// <summary>
        /// Caption height plus one Offset above and one below; RedrawControl uses it to place
        /// column tops above the host rows.
        /// </summary>
        private int _iColumnHeaderFullHeight;
        /// <summary>
        /// Width of the widest host display name, measured with HeaderFont; like the header height
        /// it only grows until a null project resets it.
        /// </summary>
        private int _iHostNameWidth;
        /// <summary>
        /// Common width of every model column, including the padding InitDrawArea adds; Init sets
        /// it to zero so the next measurement adds the padding again.
        /// </summary>
        private int _iColumnWidth;
        /// <summary>
        /// Row height per host, indexed in the same order as Hosts; rebuilt on each InitDrawArea.
        /// </summary>
        private int[] _iArrRowHeight;
        /// <summary>
        /// Width of the painted area in pixels, never less than the control width.
        /// </summary>
        private int _iDrawAreaWidth;
        /// <summary>
        /// Height of one block of host rows with its header margins; the picture stacks _iRowCount
        /// such blocks.
        /// </summary>
        private int _iDrawAreaHeight;
        /// <summary>
        /// Largest number of models found in a single model level; RedrawControl draws one block of
        /// host rows per index up to this count.
        /// </summary>
        private int _iRowCount;
        /// <summary>
        /// Number of model levels, which is the number of model columns drawn.
        /// </summary>
        private int _iColumnCount;

        private const string _fontName = "Arial";
        private const int _fontSize = 8;
        private const string _processesFontName = "Arial";
        private const int _processesFontSize = 10;

        private nmProjInfoCls m_ProjInfo;
        private nmModelInfoCln _Models;
        private CalcNodes _Nodes;
        private System.Drawing.Font _fntHeaderFont;

        /// <summary>
        /// Set while the Resize handler runs so that the resizing done by a redraw cannot start
        /// another redraw.
        /// </summary>
        private bool _nmPMStatusChartCtl_Resize_Running;
        /// <summary>
        /// Set by InvalidateTimerRefreshing and cleared by the timer tick that repaints.
        /// </summary>
        private bool _invalidateTimerRefreshing;
        /// <summary>
        /// Set during a timer repaint so that a tick arriving meanwhile is skipped.
        /// </summary>
        private bool timerRefresh_Tick_runing;

        /// <summary>
        /// One nmModelInfoCln per model level; the list index is the column index in the chart.
        /// </summary>
        private ArrayList _ModelColumns = new ArrayList();
        /// <summary>
        /// Used hosts (nmCPUDef) in project order; their positions are the row indexes used by
        /// _iArrRowHeight and by the display names.
        /// </summary>
        private ArrayList _alHosts = new ArrayList();

        /// <summary>
        /// Base spacing unit for all margins; being static it is shared by every instance, and Init
        /// sets it to the processes font size when no project is loaded.
        /// </summary>
        public static int Offset = 10;
        /// <summary>
        /// Fill colour for striped host rows and for model column backgrounds.
        /// </summary>
        public static Color RowBackColor = Color.FromArgb(230, 233, 240);

        public nmPMStatusChartCtl()
        {
            InitializeComponent();
            this.BackColor = Color.FromArgb(242, 242, 242);
            // The node collection is created once and only cleared later, so a reference obtained
            // from Nodes stays valid across project updates.
            this._Nodes = new CalcNodes();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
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

        #region Init container

        /// <summary>
        /// Public entry point for a new or removed project: a null argument clears the chart;
        /// otherwise the hosts and nodes are rebuilt, and the Refresh override measures and
        /// repaints them.
        /// </summary>
        public void ProjInfoUpdate(nmProjInfoCls nmpiProjInfo)
        {
            m_ProjInfo = nmpiProjInfo;
            Init();
            this.Refresh();

        }

        /// <summary>
        /// Rebuilds hosts, models and nodes from m_ProjInfo; it does not measure or paint anything.
        /// </summary>
        private void Init()
        {
            //посчитаем место для вывода всей информации
            this.pbCountBar.Minimum = 0;
            // A range of 0 to 1 keeps the bar valid until IncCoreCalcNumSafe sets the real point
            // total.
            this.pbCountBar.Maximum = 1;
            this.pbCountBar.Value = 0;

            // Hosts and models are dropped first so that the null-project branch below leaves
            // nothing to draw or export.
            this._alHosts.Clear();
            this._Models = null;

            // Buttons from the previous project are hidden before the control list is cleared so
            // none stays visible on the picture box.
            foreach (Control cur in this.picBox.Controls)
            {
                if (cur is Button)
                    cur.Visible = false;
            }

            this.picBox.Controls.Clear();

            // Clears the existing node collection rather than replacing it, which keeps the Nodes
            // reference held by callers.
            this._Nodes.ClearAll();

            // With no project every layout value is zeroed, so InitDrawArea and RedrawControl
            // return early and the chart stays blank.
            if (m_ProjInfo == null)
            {
                _iColumnHeaderHeight = 0;
                _iColumnHeaderFullHeight = 0;
                _iHostNameWidth = 0;
                // Changes the static Offset for all instances, setting it to the processes font
                // size.
                nmPMStatusChartCtl.Offset = _processesFontSize; // button.height
                _iColumnWidth = 0;
                _iArrRowHeight = null;
                _iDrawAreaWidth = 0;
                _iDrawAreaHeight = 0;
                return;
            }

            //перепишем ссылки на панели моделей
            this.Models = m_ProjInfo.Models;

            // перепишем ссылки на хосты
            // заполняем список хостами
            foreach (nmCPUDef d in m_ProjInfo._alCPUArr)
            {
                if (d.bUsed)
                    Hosts.Add(d);
            }

            // HeaderFont is a separate copy of this font, and the nodes receive this instance.
            Font font = new Font(_fontName, 8);
            this.HeaderFont = new Font(font, font.Style);

            //Заполняем статусы процессов
            for (int columns = 0; columns < this.Models.Count; columns++)
            {
                nmModelInfo model = this.Models[columns];

                // For each model and each host one node is added, starting in the waiting colour
                // with the time text "00:00:00" and a 1-based host index; the node carries the
                // host's display name, which later code uses to match nodes to rows.
                for (int current = 0; current < this.Hosts.Count; current++)
                {
                    nmCPUDef hostName = (nmCPUDef)this.Hosts[current];

                    Button statusButton = null;
                    // Only flow-vision models get a status button; nodes of other models are
                    // created with a null button.
                    if (model.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
                    {
                        //Кнопка со статусом запуска программы
                        statusButton = new Button();
                        // The button is parented to the picture box, so the next Init hides and
                        // removes it.
                        picBox.Controls.Add(statusButton);
                        statusButton.Image = imageList.Images[0];
                        statusButton.ImageAlign = ContentAlignment.MiddleCenter;
                    }

                    // The processes entry is looked up using the model ID as a list index, and the
                    // longest name among the checked connections is kept; it stays empty when none
                    // is checked.
                    string processesNames = "";
                    foreach (nmProjInfo.iosoModelProcesses.ConnectionInfo v in this.m_ProjInfo.ModelsProcesses.List[(int)model.ID].Connections.Values)
                        if (v.Checked)
                            if (v.Connection.Name.Length > processesNames.Length)
                                processesNames = v.Connection.Name;

                    //добавляем в массив
                    this.Nodes.AddNew(model.ID, (uint)(current + 1), hostName.GenerateCoreDisplayName(m_ProjInfo.Mode, current)
                        , nmMUISupport.clrChartColorWaitingForModel, System.Drawing.Color.Black, font, "00:00:00", hostName, model.ModelTypeGuid, statusButton, processesNames);
                }

            }

            // Zeroing the width makes the next InitDrawArea treat any measured width as larger
            // than before, so the column padding is added once.
            this._iColumnWidth = 0;
        }

        private string GetModelCaption(nmModelInfo nmi)
        {
            return nmi.Name;
        }

        // **** InitDrawArea
        // Подгоняет внутреннюю картинку и контрол под размер выводимой информации

        private void InitDrawArea()
        {
            // Measures hosts, model captions and nodes, groups models into levels and sizes picBox
            // accordingly; it must run before RedrawControl, which reads every value set here.
            if (m_ProjInfo == null)
                return;

            try
            {
                using (Graphics g = this.picBox.CreateGraphics())
                {
                    // The old width decides whether padding of two Offsets is added: with Offset
                    // 10, a first measure of 80 over a previous 0 gives 100; a later call starts
                    // from 100, measures 80, keeps 100 and adds nothing; a node growing to 110
                    // gives 130.
                    int prevColumnWidth = this._iColumnWidth;

                    this._iArrRowHeight = new int[Hosts.Count];
                    for (int i = 0; i < _iArrRowHeight.Length; i++)
                        this._iArrRowHeight[i] = 0;

                    // A row is as tall as the tallest node whose host name equals this host's
                    // display name; the host label width is tracked at the same time.
                    for (int i = 0; i < this.Hosts.Count; i++)
                    {
                        nmCPUDef hostName = (nmCPUDef)this.Hosts[i];
                        SizeF hostNameSize = g.MeasureString(hostName.GenerateCoreDisplayName(m_ProjInfo.Mode, i), this.HeaderFont);

                        if (hostNameSize.Width > this._iHostNameWidth)
                            this._iHostNameWidth = (int)hostNameSize.Width;

                        for (int j = 0; j < Nodes.Count; j++)
                        {
                            if (this.Nodes.Item(j).HostName == hostName.GenerateCoreDisplayName(m_ProjInfo.Mode, i))
                            {
                                hostNameSize = Nodes.Item(j).MeasureNode(g);
                                if (hostNameSize.Height > this._iArrRowHeight[i])
                                    this._iArrRowHeight[i] = (int)hostNameSize.Height;
                            }
                        }
                    }

                    // The column must also fit the process count that DrawColumn prints in this
                    // font beside the caption, so the width of a two-digit sample is added to each
                    // caption width.
                    using (System.Drawing.Font pidFont = new Font(_processesFontName, _processesFontSize))
                    {
                        // sizeMaxPID - размер для цифр в имени колонки (с пидами)
                        SizeF sizeMaxPID = g.MeasureString("64", pidFont);

                        for (int i = 0; i < Models.Count; i++)
                        {
                            nmModelInfo model = Models[i];
                            SizeF modelNameSize = g.MeasureString(this.GetModelCaption(model), this.HeaderFont);

                            modelNameSize.Width += sizeMaxPID.Width;

                            if (modelNameSize.Width > this._iColumnWidth)
                                this._iColumnWidth = (int)modelNameSize.Width;

                            if (modelNameSize.Height > this._iColumnHeaderHeight)
                                this._iColumnHeaderHeight = (int)modelNameSize.Height;

                            // A column is widened to the widest node of that model as well as to
                            // its caption.
                            for (int j = 0; j < Nodes.Count; j++)
                            {
                                if (this.Nodes.Item(j).ModelID == model.ID)
                                {
                                    modelNameSize = Nodes.Item(j).MeasureNode(g);
                                    if (modelNameSize.Width > this._iColumnWidth)
                                        this._iColumnWidth = (int)modelNameSize.Width;
                                }
                            }
                        }
                    }


                    // Если размер колонки по предыдущим данным и по факту не совпали, то добавить оффсет к факту
                    if (prevColumnWidth < this._iColumnWidth)
                        this._iColumnWidth += nmPMStatusChartCtl.Offset * 2;

                    // Integer arithmetic: with Offset 10 each row gains 10 / 5 * 2 = 4 pixels.
                    for (int hostCount = 0; hostCount < this.Hosts.Count; hostCount++)
                        this._iArrRowHeight[hostCount] += nmPMStatusChartCtl.Offset / 5 * 2;

                    this._ModelColumns.Clear();

                    this._iRowCount = 0;
                    this._iColumnCount = 0;

                    nmModelInfoCln mainModels = new nmModelInfoCln();

                    // Levels are taken one at a time, each one computed from the models already
                    // placed; an empty or null level ends the loop, and _iRowCount keeps the size
                    // of the largest level.
                    while (true)
                    {
                        //ВНИМАНИЕ! nmModelInfoCln не содержит ссылок на настоящие модели!
                        nmModelInfoCln models = nmProjInfoCls.NextModelLevelCln(m_ProjInfo, mainModels);

                        if ((models == null) || (models.Count <= 0))
                            break;

                        //сохраняем максимальную высоту массива
                        if (models.Count > this._iRowCount)
                            this._iRowCount = models.Count;

                        this._iColumnCount++;
                        this._ModelColumns.Add(models);

                        mainModels.AddRange(models);

                        // Stops the loop once more models have been placed than the project has,
                        // so it cannot run forever.
                        if (mainModels.Count > this.m_ProjInfo.Models.Count)
                            break;
                    }


                    // Расчет ширины, с учетом номера колонки, а не только этим слоем модели
                    this._iDrawAreaWidth = nmPMStatusChartCtl.Offset + this._iHostNameWidth + nmPMStatusChartCtl.Offset + this._iColumnCount * nmPMStatusChartCtl.Offset;
                    // Example with Offset 10, host names 60 wide and 3 columns of 100: 10 + 60 +
                    // 10 + 3 * 10 + 3 * 100 = 410, raised to the control width if that is larger.
                    this._iDrawAreaWidth += (this._iColumnWidth * this._iColumnCount);
                    if (this._iDrawAreaWidth < this.Width)
                        this._iDrawAreaWidth = this.Width;

                    // One block is four Offsets plus the caption height plus all row heights; with
                    // Offset 10, a caption of 14 and two rows of 20 it is 94.
                    this._iDrawAreaHeight = nmPMStatusChartCtl.Offset
                        + nmPMStatusChartCtl.Offset
                        + this._iColumnHeaderHeight
                        + nmPMStatusChartCtl.Offset
                        + nmPMStatusChartCtl.Offset;

                    for (int i = 0; i < Hosts.Count; i++)
                        this._iDrawAreaHeight += this._iArrRowHeight[i];

                    this._iColumnHeaderFullHeight = nmPMStatusChartCtl.Offset
                        + this._iColumnHeaderHeight
                        + nmPMStatusChartCtl.Offset;

                    // корректируем размер контрола и картинки
                    this.picBox.Width = this._iDrawAreaWidth;
                    // Picture height holds _iRowCount blocks plus one Offset, so three levels'
                    // worth of rows at 94 give 292.
                    this.picBox.Height = this._iDrawAreaHeight * this._iRowCount + nmPMStatusChartCtl.Offset;

                    this.LocationInit();
                }
            }
            catch (Exception exc)
            {
                // Any measuring failure is reported to the user in a message box rather than
                // thrown.
                nmMessageBox.Show(exc.Message);
            }
        }

        #endregion

        private void LocationInit()
        {
            this.picBox.Left = this.picBox.Top = 0;
        }

        #region Drawing

        /// <summary>
        /// Paints one host label, vertically centred and indented by Offset; the background is
        /// filled only when bDrawRect is set, which RedrawControl uses for striping.
        /// </summary>
        private void DrawRow(Graphics g, Rectangle rcDrawRect
                            , Color clrBackGround, Color clrForeGround
                            , string sHeaderText, bool bDrawRect)
        {
            Pen pen = new Pen(nmSharedConst.iosoColor.Black, 1);

            if (bDrawRect)
            {
                SolidBrush brush = new SolidBrush(clrBackGround);
                g.FillRectangle(brush, rcDrawRect);
            }

            // Half the text height is subtracted from the row's midpoint so the label is
            // vertically centred.
            SizeF size = g.MeasureString(sHeaderText, this.HeaderFont);
            PointF location = new PointF(rcDrawRect.X + nmPMStatusChartCtl.Offset
                , rcDrawRect.Y + (rcDrawRect.Height / 2 - size.Height / 2));

            g.DrawString(sHeaderText, this.HeaderFont
                , new System.Drawing.SolidBrush(clrForeGround), location);
        }

        /// <summary>
        /// Paints a model column as a filled rectangle with a light grey border, the caption at its
        /// top left and the process count right-aligned in dark blue on the same line.
        /// </summary>
        private void DrawColumn(Graphics g, Rectangle rcDrawRect
                            , Color clrBackGround, Color clrForeGround
                            , string sHeaderText, int processes)
        {
            Rectangle rectBackGroundLine = new Rectangle(rcDrawRect.Location, rcDrawRect.Size);
            Rectangle rectBackGroundColumn = new Rectangle(rcDrawRect.Location, rcDrawRect.Size);
            SolidBrush brush = new SolidBrush(clrBackGround);

            nmGDIPlusHelper.CreateRoundRect(rectBackGroundLine, 15);
            nmGDIPlusHelper.CreateRoundRect(rectBackGroundColumn, 15);

            g.FillRectangle(brush, rectBackGroundColumn);

            SizeF size;
            using (Pen pen = new Pen(Color.LightGray, 1))
                g.DrawRectangle(pen, rectBackGroundLine);

            using (Font pidFont = new Font(_processesFontName, _processesFontSize))
            {
                size = g.MeasureString(sHeaderText, this.HeaderFont);

                PointF location = new PointF(rectBackGroundColumn.X + 2
                    , rectBackGroundColumn.Y + nmPMStatusChartCtl.Offset);

                g.DrawString(sHeaderText, this.HeaderFont
                    , new System.Drawing.SolidBrush(clrForeGround), location);

                // The count sits 2 pixels from the right edge; InitDrawArea reserved the width of
                // a two-digit sample for it.
                string pid = processes.ToString();
                SizeF pidSize = g.MeasureString(pid, pidFont);
                location = new PointF(rectBackGroundLine.Right - pidSize.Width - 2, location.Y);
                g.DrawString(pid, pidFont, new SolidBrush(Color.DarkBlue), location);
            }
        }

        #endregion

        /// <summary>
        /// Paints the whole chart into a new bitmap and hands it to picBox; it relies on the layout
        /// fields set by InitDrawArea.
        /// </summary>
        private void RedrawControl()
        {
            if (m_ProjInfo == null)
                return;

            // Drawing errors are swallowed, so a failed paint keeps the previous picture without
            // any message.
            try
            {
                // Nothing is painted when there are no model levels or no measured width.
                if ((this._iRowCount <= 0) || (this._iDrawAreaWidth <= 0))
                    return;

                // Each stacked block gets two extra Offsets here, so the bitmap is taller than the
                // picBox height computed in InitDrawArea.
                Bitmap bitmap = new Bitmap(this._iDrawAreaWidth
                    , (nmPMStatusChartCtl.Offset * 2 + this._iDrawAreaHeight) * this._iRowCount);

                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(this.BackColor);
                    g.PageUnit = GraphicsUnit.Pixel;
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    Color rowBackColor = nmPMStatusChartCtl.RowBackColor;
                    // Изначальное смещение вниз
                    int y_Position = nmPMStatusChartCtl.Offset // Первоначальный отступ для картинки
                        + this._iColumnHeaderHeight // площадь под подпись
                        + nmPMStatusChartCtl.Offset // отступ между подписью и контентом
                        + nmPMStatusChartCtl.Offset; // отступ под контентом

                    // Изначальное смещение вправо
                    int x_Position = nmPMStatusChartCtl.Offset + this._iHostNameWidth + nmPMStatusChartCtl.Offset;

                    // When the picture is wider than the columns need, the columns are centred:
                    // picBox 800 wide, 3 columns of 100 and Offset 10 give (800 - 330) / 2 = 235;
                    // with a start of 80 the shift is 155, so columns begin at 235.
                    int halfMiddleCenter = (picBox.Width - (this._iColumnWidth + nmPMStatusChartCtl.Offset) * this._iColumnCount) / 2 - x_Position;

                    if (halfMiddleCenter > 0)
                        x_Position += halfMiddleCenter;

                    // Each pass draws one block: all host labels on the left, then the model found
                    // at this index in every level, so level sizes decide how many blocks a column
                    // appears in.
                    for (int modelCount = 0; modelCount < _iRowCount; modelCount++)
                    {
                        // Для левого вывода хоста
                        int leftHost = y_Position;

                        // Отрисовка строки с левой информацией, со списком Хостов
                        for (int currentHost = 0; currentHost < this.Hosts.Count; currentHost++)
                        {
                            var host = (nmCPUDef)Hosts[currentHost];

                            // Host rows span the full picture width; the labels of even-indexed
                            // hosts (0, 2, …) get the striped background.
                            Rectangle rowRect = new Rectangle(
                                0
                                , y_Position
                                , _iDrawAreaWidth - 2
                                , _iArrRowHeight[currentHost]);

                            // The label turns to the running colour only when the nodes report the
                            // running chart colour for this host; every other state uses the
                            // waiting colour.
                            Color color = nmMUISupport.clrStatusListViewColorWaitingForModel;
                            Color state = this._Nodes.getCpuState(host);
                            if (nmMUISupport.clrChartColorRunningForModel == state)
                                color = nmMUISupport.clrStatusListViewColorRunningForModel;

                            // Отрисовка левого столбика
                            this.DrawRow(g, rowRect
                                , rowBackColor
                                , color
                                , host.GenerateCoreDisplayName(m_ProjInfo.Mode, currentHost)
                                , (currentHost + 1) % 2 > 0);

                            y_Position += this._iArrRowHeight[currentHost];
                        }

                        // Skips past this block and leaves room above the next block for its
                        // column captions.
                        y_Position += nmPMStatusChartCtl.Offset * 2 + this._iColumnHeaderFullHeight;

                        // Отрисовка колонки, со списком моделей
                        int rightX = x_Position;
                        for (int columnsIndex = 0; columnsIndex < this._iColumnCount; columnsIndex++)
                        {
                            nmModelInfoCln modelLayer = (nmModelInfoCln)_ModelColumns[columnsIndex];

                            // A level with fewer models than the current block index leaves its
                            // slot empty.
                            if ((modelLayer != null) && (modelLayer.Count > modelCount))
                            {
                                nmModelInfo model = modelLayer[modelCount];
                                if (model == null)
                                    continue;

                                // The column starts one full header height above the first host
                                // row so its caption sits above the nodes.
                                Rectangle modelRect = new Rectangle(
                                    rightX
                                    , leftHost - this._iColumnHeaderFullHeight
                                    , _iColumnWidth
                                    , _iDrawAreaHeight - nmPMStatusChartCtl.Offset);

                                string caption = GetModelCaption(model);
                                // The process count is looked up using the model ID as a list
                                // index and bounded by the project's maximum process setting.
                                int processCount = this.m_ProjInfo.ModelsProcesses.List[(int)model.ID].ProcessesCount(this.m_ProjInfo.ModelsProcesses.MaxProcesses);
                                this.DrawColumn(g, modelRect
                                    , rowBackColor
                                    , Color.Black
                                    , caption, processCount);


                                // The node position moves down by a row height only when a node is
                                // found, so hosts without a node for this model close up.
                                int leftHostPos = leftHost;
                                // Отрисовка позиций
                                for (int currentHost = 0; currentHost < Hosts.Count; currentHost++)
                                {
                                    var host = (nmCPUDef)Hosts[currentHost];
                                    CalcNodeModelBase node = this._Nodes.FindNode(model.ID, host.GenerateCoreDisplayName(m_ProjInfo.Mode, currentHost));

                                    if (node != null)
                                    {

                                        Rectangle nodeRect = new Rectangle(
                                                rightX
                                                , leftHostPos
                                                , _iColumnWidth
                                                , _iArrRowHeight[currentHost]);

                                        node.DrawNode(g, nodeRect);

                                        leftHostPos += _iArrRowHeight[currentHost];
                                    }
                                }
                            }

                            // отрисовываем колонку, если данной модели нет, то рисуем пустое место
                            rightX += this._iColumnWidth + nmPMStatusChartCtl.Offset;
                        }
                    }
                }

                // The bitmap becomes the picture box image, and the following Refresh shows it at
                // once.
                this.picBox.Image = bitmap;

                this.picBox.Refresh();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Формирует XML для контроля расчетных станций
        /// </summary>
        /// <returns></returns>
        public XElement GetCalcStationInXML()
        {
            // Locks on the control itself; each host becomes a CalcThread element containing one
            // Model element per model that has a node on that host, under a CalcThreads root.
            lock (this)
            {
                List<XElement> result = new List<XElement>();

                // After Init with a null project Hosts is empty, so only an empty CalcThreads root
                // is returned.
                for (int currentHost = 0; currentHost < this.Hosts.Count; currentHost++)
                {
                    var host = (nmCPUDef)Hosts[currentHost];

                    List<XElement> modelsInXmlForm = new List<XElement>();
                    string hostName = host.GenerateCoreDisplayName(m_ProjInfo.Mode, currentHost);

                    foreach (nmModelInfo model in this._Models)
                    {
                        CalcNodeModelBase node = this._Nodes.FindNode(model.ID, hostName);

                        if (node == null)
                            continue;
                        modelsInXmlForm.Add(GetModelInXMLForm(node));
                    }

                    result.Add(new XElement("CalcThread"
                        , new XAttribute("name", hostName)
                        , modelsInXmlForm));
                }

                return new XElement("CalcThreads", result);
            }
        }

        /// <summary>
        /// Builds one Model element with the model's name, the node's time text and a status
        /// decoded from the node's background colour: the running colour gives the running string,
        /// the waiting colour the waiting string, any other colour the shutdown string.
        /// </summary>
        private XElement GetModelInXMLForm(CalcNodeModelBase cnmb)
        {
            nmModelInfo mod = this.m_ProjInfo.Models.GetItem(cnmb.ModelID);

            return new XElement("Model", new XAttribute("name", mod.Name)
                , new XAttribute("status", cnmb.BackGround == nmMUISupport.clrChartColorRunningForModel ? nmMUISupport.SolvaTraGetStrStatusRunning
                    : (cnmb.BackGround == nmMUISupport.clrChartColorWaitingForModel ? nmMUISupport.SolvaTraGetStrStatusWaiting : nmMUISupport.SolvaTraGetStrStatusShutdown))
                , new XAttribute("time", cnmb.Text));
        }

        #region accessors
        public CalcNodes Nodes
        {
            get
            {
                return this._Nodes;
            }
        }

        public nmModelInfoCln Models
        {
            get
            {
                return this._Models;
            }

            set
            {
                this._Models = value;
            }
        }

        public ArrayList Hosts
        {
            get
            {
                return this._alHosts;
            }

            set
            {
                this._alHosts = value;
            }
        }

        public System.Drawing.Font HeaderFont
        {
            get
            {
                return this._fntHeaderFont;
            }

            set
            {
                this._fntHeaderFont = value;
            }
        }

        #endregion

        /// <summary>
        /// Every refresh re-measures before painting, so layout always follows the current nodes
        /// and control width.
        /// </summary>
        public override void Refresh()
        {
            this.InitDrawArea();
            this.RedrawControl();

            base.Refresh();
        }

        /// <summary>
        /// Resets the picture box to the top-left corner of the panel before a full re-measure and
        /// repaint.
        /// </summary>
        private void FullRedraw()
        {
            this.LocationInit();
            this.Refresh();
        }

        /// <summary>
        /// The guard flag stops a nested Resize, raised by the resizing done during the redraw,
        /// from starting a second redraw; the finally block clears the flag even if the redraw
        /// throws.
        /// </summary>
        private void nmPMStatusChartCtl_Resize(object sender, System.EventArgs e)
        {
            if (this._nmPMStatusChartCtl_Resize_Running)
                return;

            this._nmPMStatusChartCtl_Resize_Running = true;
            try
            {
                FullRedraw();
            }
            finally
            {
                this._nmPMStatusChartCtl_Resize_Running = false;
            }
        }

        private void cbZoomToDrawAreaSize_CheckedChanged(object sender, System.EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Помечает, что требуется обновление
        /// </summary>
        public void InvalidateTimerRefreshing()
        {
            // Only sets the flag; the repaint happens on the next timer tick, and only while the
            // timer is running.
            this._invalidateTimerRefreshing = true;
        }

        /// <summary>
        /// A running timer is stopped, the chart is repainted once straight away, and the timer is
        /// restarted with the new interval in milliseconds.
        /// </summary>
        public void StartTimerRefreshing(int interval)
        {
            if (this.timerRefresh.Enabled)
                this.timerRefresh.Enabled = false;

            this.Refresh();

            this.timerRefresh.Interval = interval;
            this.timerRefresh.Start();
        }

        /// <summary>
        /// A last repaint after stopping shows the final state even if no tick handled the latest
        /// invalidation.
        /// </summary>
        public void StopTimerRefreshing()
        {
            this.timerRefresh.Stop();

            this.Refresh();

        }

        /// <summary>
        /// Repaints only when something was invalidated and no tick repaint is already under way.
        /// </summary>
        private void timerRefresh_Tick(object sender, System.EventArgs e)
        {
            if (this.timerRefresh_Tick_runing)
                return;

            if (!this._invalidateTimerRefreshing)
                return;

            // The flag is cleared before repainting, so an invalidation that arrives during the
            // repaint is handled by the next tick.
            this._invalidateTimerRefreshing = false;

            this.timerRefresh_Tick_runing = true;

            this.Refresh();

            this.timerRefresh_Tick_runing = false;
            return;
        }

        /// <summary>
        /// _internalCalcCount counts finished points in the current iteration and
        /// _optimRetPointCount holds the expected total; NewIteration resets both.
        /// </summary>
        private int _internalCalcCount = 0, _optimRetPointCount = 0;

        private delegate void IncCoreCalcNumDelegate(nmCPUDef cpuDef, int optimRetPointCount);
        /// <summary>
        /// Can be called from a worker thread: Invoke runs the update on the UI thread and waits
        /// for it to finish.
        /// </summary>
        public void IncCoreCalcNum(nmCPUDef cpuDef, int optimRetPointCount)
        {
            IncCoreCalcNumDelegate incCoreCalcNumDelegate = IncCoreCalcNumSafe;
            this.Invoke(incCoreCalcNumDelegate, new object[] { cpuDef, optimRetPointCount });
        }
        /// <summary>
        /// A negative optimRetPointCount reports one finished point, while a non-negative one sets
        /// the expected total; the bar shows finished points against that total.
        /// </summary>
        private void IncCoreCalcNumSafe(nmCPUDef cpuDef, int optimRetPointCount)
        {
            if (cpuDef == null)
                return;

            if (optimRetPointCount < 0)
                this._internalCalcCount++; // Рассчиталась очередная точка
            else
                this._optimRetPointCount = optimRetPointCount;

            // Once the points reach the total the bar is filled: with a total of 50 it reaches
            // Maximum at the 50th point; with no total yet (0) the first finished point already
            // fills it.
            if (this._internalCalcCount >= this._optimRetPointCount)
            {
                this.pbCountBar.Value = this.pbCountBar.Maximum;
                return;
            }

            // Подгоняем значение бара
            if (this.pbCountBar.Maximum != this._optimRetPointCount)
            {
                // The value is clamped to the new total before Maximum changes, so it never lies
                // above the range.
                if (this.pbCountBar.Value > this._optimRetPointCount)
                    this.pbCountBar.Value = this._optimRetPointCount;
                this.pbCountBar.Maximum = this._optimRetPointCount;
            }

            // With a total of 50 and 12 points done, the value becomes 12.
            if (this._internalCalcCount <= this.pbCountBar.Maximum)
                this.pbCountBar.Value = this._internalCalcCount;
            else
                this.pbCountBar.Maximum = this._internalCalcCount;
        }

        /// <summary>
        /// Called at the start of an iteration so counting restarts from zero.
        /// </summary>
        public void NewIteration(int iCurIter)
        {
            //обновляем бар итераций
            #region Бар

            this._internalCalcCount = this._optimRetPointCount = 0;
            // The Maximum is left unchanged; the next call that sets a total adjusts it.
            this.pbCountBar.Value = this.pbCountBar.Minimum;
            #endregion
        }

        /// <summary>
        /// Every layout pass triggers a full re-measure and repaint, unlike Resize, which has a
        /// reentry guard.
        /// </summary>
        private void nmPMStatusChartCtl_Layout(object sender, LayoutEventArgs e)
        {
            this.FullRedraw();
        }

    }
}
