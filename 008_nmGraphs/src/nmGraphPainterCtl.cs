/*
 * Hosts one user control that shows a point plot, a histogram, a criteria chart, a matrix of
 * plots, a picture or document, or a radar chart, switching between a scrolling panel with a
 * picture box, a chart control and a web browser according to CurDrawType. Callers hand in the
 * project with SetPrjInfo and then call one of the Set...ParamDraw or PrepareRadar... methods,
 * which walk protocol rows, split points into those inside and outside the active filter, and pass
 * arrays to the plot objects; painting then runs through picBox_Paint and the DoPaint... helpers.
 * Matrix data is built on a worker thread that fills m_MatrixPlot._arrGraphs cell by cell, reports
 * progress through events and can be cancelled through a shared flag. Zooming keeps a separate
 * stored size per graph type and recenters the picture box in the panel. Nearly all UI event
 * handlers bracket their work with the project's LockObject Lock/Unlock pair.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using nmProjInfo;
using System.Diagnostics;
using nmMUI;
using nmShared;
using nmWinControls;
using nmSharedConst;
using nmShared2;

#pragma warning disable CA1805
#pragma warning disable CA1861
#pragma warning disable CA1416
#pragma warning disable CA1819

namespace nmGraphs {

    /// <summary>
    /// Отрисовщик графиков.
    /// </summary>
    public class nmGraphPainterCtl : System.Windows.Forms.UserControl {
        /// <summary>
        /// Пункт меню "Экспорт".
        /// </summary>
        private ToolStripMenuItem mniExport;

        /// <summary>
        /// Диалог сохранения файла.
        /// </summary>
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// Separator placed just before the Filter item in the context menu built by
        /// InitializeComponent.
        /// </summary>
        private ToolStripSeparator miSeparator2;
        
        /// <summary>
        /// Context menu item whose click raises OnShowFilter; the control itself opens no filter
        /// dialog, the subscriber does.
        /// </summary>
        private ToolStripMenuItem miFilters;

        /// <summary>
        /// Провайдер помощи.
        /// </summary>
        private HelpProvider helpProvider;

        /// <summary>
        /// Необходимый конструктору дизайнера.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Подсказки.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Левая граница.
        /// </summary>
        private System.Windows.Forms.Panel pnlLeft;
        /// <summary>
        /// Верхняя граница.
        /// </summary>
        private System.Windows.Forms.Panel pnlTop;
        /// <summary>
        /// Правая граница.
        /// </summary>
        private System.Windows.Forms.Panel pnlRight;
        /// <summary>
        /// Нижняя граница.
        /// </summary>
        private System.Windows.Forms.Panel pnlBottom;

        /// <summary>
        /// Контейнер графика.
        /// </summary>
        private System.Windows.Forms.Panel pnlMain;

        /// <summary>
        /// Проект.
        /// </summary>
        private nmProjInfo.nmProjInfoCls m_ProjInfo;

        /// <summary>
        /// Использовать фильтры.
        /// </summary>
        private bool m_bUseFilters;

        /// <summary>
        /// Пункт меню "Матрица графиков".
        /// </summary>
        private ToolStripMenuItem miMatrixPlot;

        /// <summary>
        /// Пункт меню "Картинка".
        /// </summary>
        private ToolStripMenuItem miPicture;
        
        /// <summary>
        /// Разделитель.
        /// </summary>
        private ToolStripSeparator miSeparator1;

        /// <summary>
        /// Лепестковая диаграмма.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Chart chartRadar;
        /// <summary>
        /// Пункт меню "Лепестковая диаграмма".
        /// </summary>
        private ToolStripMenuItem miRadar;

        /// <summary>
        /// Просмотр документов в режиме изображения.
        /// </summary>
        private WebBrowser webBrowser;

        /// <summary>
        /// Размеры точечного графика.
        /// </summary>
        public int m_iXYGraphHeight;
        /// <summary>
        /// Width partner of m_iXYGraphHeight. SetPicBox writes both while CurDrawType is XY, and
        /// DoPaintXYPlot uses them as its drawing rectangle, so the painted area follows the last
        /// zoom or reset rather than the current panel size.
        /// </summary>
        public int m_iXYGraphWidth;
        /// <summary>
        /// Размеры гистограммы.
        /// </summary>
        public int m_iHistGraphHeight;
        /// <summary>
        /// Width partner of m_iHistGraphHeight; written by SetPicBox in Histogram mode and used as
        /// the histogram drawing rectangle.
        /// </summary>
        public int m_iHistGraphWidth;
        /// <summary>
        /// Размеры матрицы графиков.
        /// </summary>
        public int m_iGraphHeight;
        /// <summary>
        /// Width partner of m_iGraphHeight; written by SetPicBox in Matrix mode and used both by
        /// DoPaintMatrixPlot and by RedrawMatrixPlot.
        /// </summary>
        public int m_iGraphWidth;
        /// <summary>
        /// Размеры графика критериев.
        /// </summary>
        public int m_iCritHeight;
        /// <summary>
        /// Width partner of m_iCritHeight; written by SetPicBox in Criteria mode and used by
        /// DoPaintCritPlot.
        /// </summary>
        public int m_iCritWidth;
        /// <summary>
        /// Размеры изображения.
        /// </summary>
        public int m_iPictureHeight;
        /// <summary>
        /// Width partner of m_iPictureHeight; besides SetPicBox, ZoomResetInternal sets both
        /// straight to the panel size in Picture mode.
        /// </summary>
        public int m_iPictureWidth;

        /// <summary>
        /// Passed to m_HistPlot.DoPaintHistPlot on each histogram paint; read and written through
        /// ShowOnlyBoundDigValue.
        /// </summary>
        private bool m_bShowOnlyBoundDigValue;

        /// <summary>
        /// Created in the constructor around this control. SetRedraw forwards to it unless
        /// SetRedrawLocked is true, and zoom and mode-switch paths call SetRedraw(false) and then
        /// SetRedraw(true) in finally blocks so drawing resumes after an exception too.
        /// </summary>
        protected nmRedrawDriver m_RedrawDriver;

        private nmTaskInfo m_nmtiItem;

        /// <summary>
        /// Форматы отображения параметров.
        /// </summary>
        private string[] m_sFormats;

        /// <summary>
        /// Index of this graph among the caller's graphs, handed to the properties dialog by
        /// ViewGraphProp; stays -1 until a caller sets it.
        /// </summary>
        public int GraphIndex = -1;

        /// <summary>
        /// The plot objects are created once and reused for the life of the control; the Set...Prop
        /// methods swap their settings, and the Prepare... methods refill their data.
        /// </summary>
        private XYPlot m_xypPlot = new XYPlot();
        private HistPlot m_HistPlot = new HistPlot();
        /// <summary>
        /// Internal so other types in the assembly can reach the matrix. Its _arrGraphs grid is
        /// replaced as a whole by the matrix builders and read by Indexs, IndexsFiltered and
        /// GetBackColor, which all handle a null grid.
        /// </summary>
        internal MatrixPlot m_MatrixPlot = new MatrixPlot();
        internal CriteriaPlot _crtPlot = new CriteriaPlot();
        private PicturePlot _picPlot = new PicturePlot();

        /// <summary>
        /// Starts true, so a new control fits its graph to the panel; the AutoSize property toggles
        /// it and sets AutoScroll to the opposite value.
        /// </summary>
        private bool m_bAutoSize = true;
        /// <summary>
        /// Point index passed to _crtPlot on each criteria paint; -1 until SetDrawCritIndex sets
        /// it.
        /// </summary>
        private int _iDrawCrtPntIndex = -1;
        /// <summary>
        /// When false, picBox_Paint and RedrawBackGround draw nothing; RefreshOff and RefreshOn
        /// toggle it.
        /// </summary>
        private bool m_bDrawPic = true;
        /// <summary>
        /// Cleared while SetPicBox moves and resizes controls, and the Resize handler returns at
        /// once while it is false.
        /// </summary>
        private bool m_bCanHandleSizeEvent = true;
        /// <summary>
        /// Last tooltip text shown for a matrix cell. It is compared before a new text is set, so
        /// moving inside the same cell does not restart the tooltip; mouse leave and hiding clear
        /// it.
        /// </summary>
        private string m_sGrpToolTipText = "";

        /// <summary>
        /// Current mode, set to XY in the constructor and changed through the CurDrawType setter,
        /// which also updates menu marks, sizes and visibility.
        /// </summary>
        private GraphType m_gtCurType;

        /// <summary>
        /// Order matters here: InitializeComponent must create the menu items and tooltip before
        /// the localization and tooltip setup touch them, and the redraw driver must exist before
        /// any SetRedraw call. The four style flags make the control paint itself, double-buffered,
        /// only in WM_PAINT, and repaint on resize.
        /// </summary>
        public nmGraphPainterCtl() {
            InitializeComponent();
            InitTextValuesnmGraphsnmGraphPainterCtl();
            ReInitToolTip();
            m_RedrawDriver = new nmRedrawDriver(this);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // Assigned to the field directly, not through CurDrawType; InitializeComponent already
            // checks miXyPlot, so menu and field agree without raising OnGraphModeChange.
            m_gtCurType = GraphType.XY;
            // m_HistPlot reports its coordinates relative to the picture box; the handler
            // re-raises them through RaiseAfterDraw shifted into control coordinates.
            m_HistPlot.AfterDraw += new AfterDrawEventHandler(m_HistPlot_AfterDraw);
            // Each matrix plot event is forwarded through a handler that takes the project lock
            // and raises this control's own event of the same kind.
            m_MatrixPlot.OnChoiceCurrentGraph += new nmEventHandlerOnMatrixChoiceCurrentGraph(m_MatrixPlot_OnChoiceCurrentGraph);
            m_MatrixPlot.OnRepaintNeed += new nmEventHandlerOnMatrixRepaintNeed(m_MatrixPlot_OnRepaintNeed);
            m_MatrixPlot.OnShowCurrentXY += new nmEventHandlerOnMatrixShowCurrentXY(m_MatrixPlot_OnShowCurrentXY);
            m_MatrixPlot.OnShowXYToolTip += new nmEventHandlerOnMatrixShowXYToolTip(m_MatrixPlot_OnShowXYToolTip);
            m_MatrixPlot.OnDrawMatrixProgress += new nmEventHandlerOnDrawMatrixProgress(m_MatrixPlot_OnDrawMatrixProgress);
            m_MatrixPlot.OnAfterDrawMatrix += new nmEventHandlerOnAfterDrawMatrix(m_MatrixPlot_OnAfterDrawMatrix);
            nmGraphSettings gs = null;
            if (!nmShared.ControlDesignModeExtensions.DesignModeLORNETRO(this)) {
                try {
                    // Settings are taken from entry 0 of GetCopy() of the default task's graph
                    // settings. This is skipped when DesignModeLORNETRO(this) is true. Failures
                    // are logged, and the plots keep the settings they were constructed with.
                    gs = nmProjInfoCls.Default.Task.GraphSettings.GetCopy().Graps[0];
                    // Graph1 goes to the point plot, Graph2 to the histogram and GraphCriteriaZoom
                    // to the criteria plot; the matrix and picture plots keep their own defaults
                    // here.
                    m_xypPlot.m_XYPlotSettings = gs.Graph1;
                    m_HistPlot.m_HistPlotSettings = gs.Graph2;
                    m_HistPlot.ReInitEvent();
                    _crtPlot._CritGraph = gs.GraphCriteriaZoom;
                } catch (Exception eX) {
                    nmShared.SharedLog.AddToLog("nmGraphPainterCtl()", eX, true);
                }
            }
            // Runs after InitTextValuesnmGraphsnmGraphPainterCtl, so the literal mniExport.Text
            // assigned inside InitMenuImageKeys is the text the menu finally shows.
            InitMenuImageKeys();
            // This sets only the control's own context menu; PropMenuEnable sets or clears the one
            // on pnlMain and picBox separately.
            this.ContextMenuStrip = cmGraphMenu;
        }

        /// <summary>
        /// Установка ключей картинок для пунктов меню.
        /// </summary>
        private void InitMenuImageKeys() {
            // Keys are resolved in the ImageList assigned through MenuImageList; until one is
            // assigned the items show no image.
            miXyPlot.ImageKey = "GraphXY";
            miFrequencyHistogram.ImageKey = "GraphHistogram";
            miCritGraph.ImageKey = "GraphCriteria";
            miMatrixPlot.ImageKey = "GraphMatrix";
            miPicture.ImageKey = "GraphPicture";
            miRadar.ImageKey = "Radar";
            miPreferences.ImageKey = "Properties";
            mniCopy.ImageKey = "Copy";
            mniExport.ImageKey = "Export";
            mniExport.Text = "Экспорт";
            miZoomIn.ImageKey = "ZoomIn";
            miZoomOut.ImageKey = "ZoomOut";
            miZoomReset.ImageKey = "ZoomReset";
            miFilters.ImageKey = "Filter";
        }

        /// <summary>
        /// Установка локализованных текстов пунктов меню.
        /// </summary>
        private void InitTextValuesnmGraphsnmGraphPainterCtl() {
            // Texts come from nmMUISupportForm resources and replace the Text values typed in
            // InitializeComponent.
            mniExport.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_mniExport_Text;
            miFilters.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miFilters_Text;
            miXyPlot.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miXyPlot_Text;
            miFrequencyHistogram.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miFrequencyHistogram_Text;
            miCritGraph.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miCritGraph_Text;
            miMatrixPlot.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miMatrixPlot_Text;
            miPicture.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miPicture_Text;
            miPreferences.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miPreferences_Text;
            miZoomIn.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miZoomIn_Text;
            miZoomOut.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miZoomOut_Text;
            miZoomReset.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_miZoomReset_Text;
            mniCopy.Text = nmMUISupportForm.nmGraphs_nmGraphPainterCtl_MenuItem_mniCopy_Text;
        }

        /// <summary>
        /// Начальная настройка подсказок.
        /// </summary>
        private void ReInitToolTip() {
            // The tooltip stays inactive until the matrix hover handler switches it on for a cell.
            // Delays are in milliseconds: it appears 100 ms after hovering and hides after 5 s.
            toolTip.Active = false;
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 100;
            toolTip.ReshowDelay = 100;
        }

        /// <summary>
        /// Окончание отрисовки гистограммы.
        /// </summary>
        public event AfterDrawEventHandler AfterDraw;

        /// <summary>
        /// Adds picBox.Left to all four histogram coordinates so subscribers get values relative to
        /// this control rather than to the picture box; WinX2Real does the reverse subtraction.
        /// Example: picBox.Left 50 and iMinX 10 are reported as 60.
        /// </summary>
        protected virtual void RaiseAfterDraw(int iMinX, int iMaxX, int iLowerVal, int iUpperVal) {
            if (AfterDraw != null) {
                AfterDraw(picBox.Left + iMinX, picBox.Left + iMaxX, picBox.Left + iLowerVal, picBox.Left + iUpperVal);
            }
        }

        public void SetXYPlotProp(nmGraph1 gr1) {
            m_xypPlot.m_XYPlotSettings = gr1;
        }

        public void SetHistPlotProp(nmGraph2 gr2) {
            SetHistPlotProp(gr2, false);
        }

        /// <summary>
        /// With bReintEvent true m_HistPlot.ReInitEvent is also called, as the constructor does
        /// after loading settings; the one-argument overload passes false.
        /// </summary>
        public void SetHistPlotProp(nmGraph2 gr2, bool bReintEvent) {
            m_HistPlot.m_HistPlotSettings = gr2;
            if (bReintEvent) {
                m_HistPlot.ReInitEvent();
            }
        }

        public void SetCritPlotProp(nmGraph3 gr3) {
            _crtPlot._CritGraph = gr3;
        }

        public void SetPicturePlotProp(nmGraph4 gr4) {
            _picPlot._plotSettings = gr4;
        }

        public nmGraph1 GetXYPlotProp() {
            return m_xypPlot.m_XYPlotSettings;
        }

        public nmGraph2 GetHistPlotProp() {
            return m_HistPlot.m_HistPlotSettings;
        }

        /// <summary>
        /// The matrix keeps its histogram settings in m_HistPlotSettingsTMP; GetMatrixPlotProp
        /// reads the same field and PATCH_ForceSetLog changes its axes.
        /// </summary>
        public void SetMatrixPlotProp(nmGraph2 gr2) {
            m_MatrixPlot.m_HistPlotSettingsTMP = gr2;
        }

        public nmGraph3 GetCritPlotProp() {
            return _crtPlot._CritGraph;
        }

        public nmGraph2 GetMatrixPlotProp() {
            return m_MatrixPlot.m_HistPlotSettingsTMP;
        }

        public nmGraph4 GetPicturePlotProp() {
            return _picPlot._plotSettings;
        }

        /// <summary>
        /// Является ли файл режима изображения картинкой.
        /// </summary>
        /// <returns>True - файл картинки, False - документ</returns>
        private bool IsDocumentGraphInPicMode() {
            // GetExtension returns the extension with its dot, so the checks compare against
            // values like ".jpg", ignoring case. A null or extensionless name matches nothing and
            // is treated as a document.
            string sExt = System.IO.Path.GetExtension(GetPicturePlotProp().PictureFile);
            if (string.Equals(sExt, ".jpg", StringComparison.OrdinalIgnoreCase)
                || string.Equals(sExt, ".png", StringComparison.OrdinalIgnoreCase)
                || string.Equals(sExt, ".gif", StringComparison.OrdinalIgnoreCase)
                || string.Equals(sExt, ".bmp", StringComparison.OrdinalIgnoreCase)
                || string.Equals(sExt, ".ico", StringComparison.OrdinalIgnoreCase)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Public entry for redoing the picture-or-document choice after PictureFile changes;
        /// outside Picture mode it only resets panel and browser visibility.
        /// </summary>
        public void RefreshPictureDocType() {
            UpdatePicGraphRenderType();
        }

        /// <summary>
        /// Обновление доступности пункта меню "Свойства".
        /// </summary>
        private void ResetPreferencesMenuItemEnabled() {
            // Matrix and Picture have no dialog branch in ViewGraphProp, so Preferences is
            // disabled for them; Radar stays enabled even though ViewGraphProp does nothing for
            // it.
            miPreferences.Enabled = !(m_gtCurType == GraphType.Matrix || m_gtCurType == GraphType.Picture);
        }

        /// <summary>
        /// Текущий тип графика.
        /// </summary>
        public GraphType CurDrawType {
            get {
                return m_gtCurType;
            }
            set {
                // Setting the current mode again returns at once, with no resize and no
                // OnGraphModeChange event.
                if (m_gtCurType == value) {
                    return;
                }
                // Leaving Radar brings back pnlMain, which the Radar branch hid; the new mode's
                // branch below can still hide it again, as Picture does for documents.
                if (m_gtCurType == GraphType.Radar && value != GraphType.Radar) {
                    pnlMain.Visible = true;
                    chartRadar.Visible = false;
                    webBrowser.Visible = false;
                }
                m_gtCurType = value;
                // Menu marks and the Preferences item are updated before the layout branch runs.
                ResetPreferencesMenuItemEnabled();
                mniGraphTypeCheck(m_gtCurType);
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        webBrowser.Visible = false;
                        pnlMain.Visible = true;
                        // Each branch restores the size last stored for that mode, so switching
                        // away and back keeps the zoom the user had.
                        SetPicBox(m_iXYGraphWidth, m_iXYGraphHeight);
                        break;
                    }
                    case GraphType.Histogram: {
                        webBrowser.Visible = false;
                        pnlMain.Visible = true;
                        SetPicBox(m_iHistGraphWidth, m_iHistGraphHeight);
                        break;
                    }
                    case GraphType.Criteria: {
                        webBrowser.Visible = false;
                        pnlMain.Visible = true;
                        SetPicBox(m_iCritWidth, m_iCritHeight);
                        break;
                    }
                    case GraphType.Matrix: {
                        SetPicBox(m_iGraphWidth, m_iGraphHeight);
                        webBrowser.Visible = false;
                        pnlMain.Visible = true;
                        m_MatrixPlot.RaiseOnRepaintNeedByCurrentSelection();
                        break;
                    }
                    case GraphType.Picture: {
                        SetPicBox(m_iPictureWidth, m_iPictureHeight);
                        // This branch does not set visibility itself; UpdatePicGraphRenderType
                        // picks the picture box or the browser from the file extension.
                        UpdatePicGraphRenderType();
                        break;
                    }
                    case GraphType.Radar: {
                        // Radar shows only the chart control, which draws itself; picBox_Paint has
                        // no Radar branch.
                        webBrowser.Visible = pnlMain.Visible = false;
                        chartRadar.Visible = true;
                        break;
                    }
                }
                // Raised after all visibility and size changes, so handlers see the final layout.
                RaiseOnGraphModeChange(m_gtCurType);
            }
        }

        /// <summary>
        /// Выбор способа отображения в режиме изображения: картинка или документ.
        /// </summary>
        private void UpdatePicGraphRenderType() {
            // Outside Picture mode this only normalizes visibility: the panel is shown except in
            // Radar, and the browser is hidden.
            if (m_gtCurType != GraphType.Picture) {
                pnlMain.Visible = !(GraphType.Radar == m_gtCurType);
                webBrowser.Visible = false;
                return;
            }
            bool bIsPicture = IsDocumentGraphInPicMode();
            // True only when the panel was hidden, meaning the browser was showing, and the new
            // file is an image; the non-short-circuit & evaluates both sides but gives the same
            // result as &&. In that case the picture is zoom-reset and repainted at the end.
            bool bNeedReset = !pnlMain.Visible & bIsPicture;
            pnlMain.Visible = bIsPicture;
            // In Picture mode exactly one of the panel and the browser is visible.
            webBrowser.Visible = !pnlMain.Visible;
            nmGraph4 gr4 = GetPicturePlotProp();
            string sPictureFile = gr4.PictureFile;
            if (webBrowser.Visible && !string.IsNullOrEmpty(sPictureFile)) {
                // The stored name is resolved through nmModelSafeFileInfo with the settings'
                // CurrentIdentifier; an empty result leaves the browser showing what it had.
                string sFullPath = nmModelSafeFileInfo.GetSafeFileDestinationFullPath(gr4.CurrentIdentifier, sPictureFile);
                if (!string.IsNullOrEmpty(sFullPath)) {
                    LoadFileInBrowser(sFullPath);
                }
            }
            if (bNeedReset) {
                ZoomReset();
                picBox.Refresh();
            }
        }

        /// <summary>
        /// Загрузка файла в окно просмотра документов.
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        public void LoadFileInBrowser(string filePath) {
            // Each refusal writes a short message into the browser page instead of throwing, so
            // the document area shows the reason.
            if (!System.IO.File.Exists(filePath)) {
                ShowErrorMessage("Файл не найден");
                return;
            }
            System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
            // 256 * 1024L is 262144 bytes; a 262145-byte file is refused before any content is
            // read.
            if (fi.Length > 256 * 1024L) {
                ShowErrorMessage("Файл слишком большой (максимум 256 КБ)");
                return;
            }
            try {
                // IsTextFile looks only at the first 1024 bytes. HTML files are then navigated to,
                // other text is escaped into a pre block, and binary content gets a message.
                if (IsTextFile(filePath)) {
                    LoadTextFile(filePath);
                } else {
                    ShowErrorMessage("Файлы такого формата не поддерживаются");
                }
            } catch (Exception eX) {
                ShowErrorMessage("Ошибка загрузки файла: " + eX.Message);
            }
        }

        /// <summary>
        /// Only .html and .htm are opened by navigating to the file itself; every other text file
        /// is read into memory and shown as escaped plain text.
        /// </summary>
        private void LoadTextFile(string filePath) {
            string sExt = System.IO.Path.GetExtension(filePath).ToLower();
            if (sExt == ".html" || sExt == ".htm") {
                webBrowser.Navigate(filePath);
                return;
            }
            LoadOtherTextFile(filePath);
        }

        private void LoadOtherTextFile(string filePath) {
            System.Text.Encoding enc = DetectFileEncoding(filePath);
            string sContent;
            try {
                // If the detected encoding fails to read the file, UTF-8 is tried once more before
                // giving up with a message.
                sContent = System.IO.File.ReadAllText(filePath, enc);
            } catch {
                try {
                    sContent = System.IO.File.ReadAllText(filePath, System.Text.Encoding.UTF8);
                } catch {
                    ShowErrorMessage("Не удалось прочитать файл");
                    return;
                }
            }
            // Escaping keeps any markup in a plain text file visible as characters instead of
            // being rendered.
            string sEncoded = SimpleHtmlEncode(sContent);
            webBrowser.DocumentText = "<html><head><meta charset=\"utf-8\"></head><body><pre>" + sEncoded + "</pre></body></html>";
        }

        /// <summary>
        /// Определение кодировки файла по BOM, иначе по содержимому.
        /// </summary>
        private System.Text.Encoding DetectFileEncoding(string filePath) {
            // Checks up to four leading bytes: EF BB BF selects UTF-8, FF FE UTF-16 little-endian
            // and FE FF UTF-16 big-endian, and FF FE is tested before the four-byte pattern.
            // Without a recognized mark the file goes to DetectEncodingByContent. Any exception,
            // including one from a missing code page there, falls back to UTF-8.
            try {
                byte[] bom = new byte[4];
                using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                    int iRead = fs.Read(bom, 0, 4);
                    if (iRead >= 3 && bom[0] == 0xEF && bom[1] == 0xBB && bom[2] == 0xBF) {
                        return System.Text.Encoding.UTF8;
                    }
                    if (iRead >= 2 && bom[0] == 0xFF && bom[1] == 0xFE) {
                        return System.Text.Encoding.Unicode;
                    }
                    if (iRead >= 2 && bom[0] == 0xFE && bom[1] == 0xFF) {
                        return System.Text.Encoding.BigEndianUnicode;
                    }
                    if (iRead >= 4 && bom[0] == 0 && bom[1] == 0 && bom[2] == 0xFE && bom[3] == 0xFF) {
                        return System.Text.Encoding.UTF32;
                    }
                }
                return DetectEncodingByContent(filePath);
            } catch {
                return System.Text.Encoding.UTF8;
            }
        }

        /// <summary>
        /// Order decides the result: the first encoding whose decoded text passes
        /// IsValidTextContent is returned. UTF-8 comes first and turns invalid sequences into
        /// U+FFFD, which IsValidTextContent counts, so a file with many invalid UTF-8 sequences
        /// fails there and moves on to code page 1251. The GetEncoding calls run before the loop,
        /// outside its try.
        /// </summary>
        private System.Text.Encoding DetectEncodingByContent(string filePath) {
            System.Text.Encoding[] encodings = new System.Text.Encoding[] {
                System.Text.Encoding.UTF8,
                System.Text.Encoding.GetEncoding(1251),
                System.Text.Encoding.GetEncoding(1252),
                System.Text.Encoding.GetEncoding(866),
                System.Text.Encoding.GetEncoding("koi8-r"),
                System.Text.Encoding.Unicode,
                System.Text.Encoding.BigEndianUnicode,
                System.Text.Encoding.GetEncoding(28595),
                System.Text.Encoding.Default
            };
            // The whole file is read, which LoadFileInBrowser has already limited to 256 KB,
            // although only the first 1000 decoded characters are judged.
            byte[] bytes = System.IO.File.ReadAllBytes(filePath);
            foreach (System.Text.Encoding enc in encodings) {
                try {
                    string sText = enc.GetString(bytes);
                    if (IsValidTextContent(sText)) {
                        return enc;
                    }
                } catch {
                }
            }
            // Reached when no candidate passes, for example when every decoding is mostly control
            // characters.
            return System.Text.Encoding.UTF8;
        }

        /// <summary>
        /// Judges whether decoded text looks like readable text by sampling its first 1000
        /// characters, so content after that does not count.
        /// </summary>
        private bool IsValidTextContent(string content) {
            if (string.IsNullOrEmpty(content)) {
                return false;
            }
            int iLen = Math.Min(content.Length, 1000);
            if (iLen == 0) {
                return false;
            }
            int iPrintable = 0;
            int iReplacement = 0;
            for (int i = 0; i < iLen; i++) {
                char c = content[i];
                if (c == '\uFFFD') {
                    iReplacement++;
                    // The limit is one twentieth of the sample: with 1000 characters the 51st
                    // U+FFFD rejects it, while with 19 characters the first one does, since 19 /
                    // 20 is 0 in integer arithmetic.
                    if (iReplacement > iLen / 20) {
                        return false;
                    }
                }
                // Tab, line feed, carriage return and form feed count as printable; every other
                // control character does not.
                if (!char.IsControl(c) || c == '\t' || c == '\n' || c == '\r' || c == '\f') {
                    iPrintable++;
                }
            }
            // The integer percentage must exceed 90: 910 printable out of 1000 gives 91 and
            // passes, 905 gives 90 and fails.
            return iPrintable * 100 / iLen > 90;
        }

        /// <summary>
        /// &amp; is replaced first; replacing it later would turn the &amp; of &amp;lt; and the
        /// other entities into &amp;amp;lt;. Null or empty input comes back unchanged.
        /// </summary>
        private string SimpleHtmlEncode(string text) {
            if (string.IsNullOrEmpty(text)) {
                return text;
            }
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        /// <summary>
        /// Reads at most 1024 bytes and calls the file binary if any byte is zero, except a zero at
        /// position 0 when the second byte is FF or FE. UTF-16 text in the ASCII range, whose high
        /// bytes are zero, therefore counts as binary. A read error also returns false.
        /// </summary>
        private bool IsTextFile(string filePath) {
            try {
                byte[] buffer = new byte[1024];
                using (System.IO.FileStream fs = System.IO.File.OpenRead(filePath)) {
                    int iRead = fs.Read(buffer, 0, buffer.Length);
                    for (int i = 0; i < iRead; i++) {
                        if (buffer[i] == 0) {
                            if (i != 0 || iRead <= 1 || buffer[1] != 0xFF && buffer[1] != 0xFE) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Uses the same pre page template as LoadOtherTextFile, with the message escaped first.
        /// </summary>
        private void ShowErrorMessage(string message) {
            webBrowser.DocumentText = "<html><head><meta charset=\"utf-8\"></head><body><pre>" + SimpleHtmlEncode(message) + "</pre></body></html>";
        }

        /// <summary>
        /// False while the browser is still loading and for pages set through DocumentText, whose
        /// URL is not a file; otherwise compares the document's local path with the full path of
        /// filePath, ignoring case.
        /// </summary>
        private bool IsFileLoaded(string filePath) {
            if (webBrowser.ReadyState != WebBrowserReadyState.Complete) {
                return false;
            }
            string sFullPath = System.IO.Path.GetFullPath(filePath);
            if (webBrowser.Document != null && webBrowser.Document.Url != null) {
                Uri uri = webBrowser.Document.Url;
                if (uri.IsFile) {
                    return string.Equals(uri.LocalPath, sFullPath, StringComparison.OrdinalIgnoreCase);
                }
            }
            return false;
        }

        /// <summary>
        /// Установка проекта.
        /// </summary>
        /// <param name="pi">Проект</param>
        public void SetPrjInfo(nmProjInfoCls pi) {
            // Must be called before any Set...ParamDraw method or zoom reset does real work; those
            // return early while m_ProjInfo is null, and all lock brackets are skipped until then.
            m_ProjInfo = pi;
        }

        /// <summary>
        /// Добавление элементов в arrArrey.
        /// </summary>
        /// <param name="arrArrey"></param>
        /// <param name="oVal"></param>
        /// <returns></returns>
        private int[] AddElemToArr(int[] arrArrey, object oVal) {
            // Grows the array by one by copying into a new one, so each call costs O(n); null is
            // treated as empty. Example: {3, 5} with 7 gives {3, 5, 7}. Convert.ToInt32 throws for
            // values it cannot convert.
            int iLen = arrArrey == null ? 0 : arrArrey.Length;
            int[] arrTmp = new int[iLen + 1];
            if (arrArrey != null) {
                arrArrey.CopyTo(arrTmp, 0);
            }
            arrTmp[arrArrey == null ? 0 : arrArrey.Length] = Convert.ToInt32(oVal);
            return arrTmp;
        }

        /// <summary>
        /// Добавление элементов в arrArrey.
        /// </summary>
        /// <param name="arrArrey"></param>
        /// <param name="dVal"></param>
        /// <returns></returns>
        private double[] AddElemToArr(double[] arrArrey, double dVal) {
            // Same one-element growth for doubles; the input array is left unchanged and a new one
            // is returned.
            int iLen = arrArrey == null ? 0 : arrArrey.Length;
            double[] arrTmp = new double[iLen + 1];
            if (arrArrey != null) {
                arrArrey.CopyTo(arrTmp, 0);
            }
            arrTmp[arrArrey == null ? 0 : arrArrey.Length] = dVal;
            return arrTmp;
        }

        /// <summary>
        /// Добавление элементов в arrArrey.
        /// </summary>
        /// <param name="arrArrey"></param>
        /// <param name="oXVal"></param>
        /// <param name="oYVal"></param>
        /// <returns></returns>
        private double[,] AddElemToArr(double[,] arrArrey, double oXVal, double oYVal) {
            // Rows are (x, y) pairs in an [n, 2] array; they are copied row by row because
            // Array.CopyTo only works on one-dimensional arrays.
            int iLenFirstDim = arrArrey == null ? 0 : arrArrey.GetLength(0);
            double[,] arrTmp = new double[iLenFirstDim + 1, 2];
            if (arrArrey != null) {
                for (int j = 0; j < iLenFirstDim; j++) {
                    arrTmp[j, 0] = arrArrey[j, 0];
                    arrTmp[j, 1] = arrArrey[j, 1];
                }
            }
            arrTmp[iLenFirstDim, 0] = oXVal;
            arrTmp[iLenFirstDim, 1] = oYVal;
            return arrTmp;
        }

        /// <summary>
        /// Проверка значения oVal на "нормальность".
        /// </summary>
        /// <param name="oVal"></param>
        /// <returns>True - если с параметром все в порядке, иначе - False</returns>
        private bool CheckValueToAbnormal(object oVal) {
            double tmpDbl = 0;
            try {
                tmpDbl = Convert.ToDouble(oVal);
            } catch {
                return false;
            }
            return !nmMathHelper.ValueIsAbnormal(tmpDbl);
        }

        /// <summary>
        /// Если режим масштабирования не автоматический - ничего не делаем, иначе пересчитываем значение
        /// </summary>
        /// <param name="dblVal"></param>
        /// <param name="bLog"></param>
        /// <param name="grm"></param>
        /// <returns></returns>
        private double AxisScaleReset(double dblVal, bool bLog, nmGraphResizingMode grm) {
            // Only axes in Auto resizing mode have their manual limits converted; other modes
            // return the value as is.
            if (nmGraphResizingMode.Auto != grm) {
                return dblVal;
            }
            // Log of zero or a negative number is refused with a localized exception, which the
            // caller catches to keep the axis linear.
            if (dblVal <= 0.0 && bLog && nmGraphResizingMode.Auto == grm) {
                throw new Exception(nmMUI.nmMUISupport.csGraphCtlAxisLogScaleEnablingError);
            }
            // bLog true turns a linear limit into its exponent and false turns an exponent back:
            // 1000 becomes 3 and 3 becomes 1000. The pass through decimal keeps about 15
            // significant digits, trimming values like 2.9999999999999996 to 3, and throws
            // OverflowException beyond decimal's range, for example Math.Pow(10, 40).
            return (double)(decimal)(bLog ? Math.Log10(dblVal) : Math.Pow(10.0, dblVal));
        }

        /// <summary>
        /// Если режим log меняется, то пересчитываем min и max оси, если возникает ошибка, включаем lin
        /// </summary>
        /// <param name="nma"></param>
        /// <param name="bLog"></param>
        private void AxisScaleReset(nmAxis nma, bool bLog) {
            // Nothing happens when the axis already has the requested scale, so repeated calls
            // leave limits as they are.
            if (nma.bLog == bLog)
                return;
            //Включаем режим
            try {
                // Min and max are converted one after the other; if the max throws, the min has
                // already been converted when bLog is set back to false.
                nma.dManualMinValue = AxisScaleReset(nma.dManualMinValue, bLog, nma.ResizingMode);
                nma.dManualMaxValue = AxisScaleReset(nma.dManualMaxValue, bLog, nma.ResizingMode);
            } catch (System.Exception) {
                bLog = false; //Режим или тормозим, или проблемы с вычислениями
            }
            // The flag is written last, after any fallback, so a failed switch to log leaves the
            // axis marked linear.
            nma.bLog = bLog;
        }

        /// <summary>
        /// Пересчет логарифмических шкал точечного графика.
        /// </summary>
        /// <param name="xypPlot"></param>
        /// <param name="bXLog"></param>
        /// <param name="bYLog"></param>
        private void xypPlotScaleReset(XYPlot xypPlot, bool bXLog, bool bYLog) {
            // Top and bottom follow the X flag, left and right the Y flag, so paired axes share
            // one scale.
            AxisScaleReset(xypPlot.m_XYPlotSettings.Axises.nmaTop, bXLog);
            AxisScaleReset(xypPlot.m_XYPlotSettings.Axises.nmaBottom, bXLog);
            AxisScaleReset(xypPlot.m_XYPlotSettings.Axises.nmaRight, bYLog);
            AxisScaleReset(xypPlot.m_XYPlotSettings.Axises.nmaLeft, bYLog);
            //Это позволяет отображать в правильных координатах указательфы заверешения графиков
            xypPlot.m_bXLogMash = bXLog;
            xypPlot.m_bYLogMash = bYLog;
        }

        /// <summary>
        /// Builds the radar chart for a row of the parametric study protocol rather than a task's
        /// calculation protocol. It clears the chart, checks that at least three parameters are
        /// used and a row is selected, gets per-parameter ranges from
        /// nmProjInfoHelper.CalcMinMaxSetNoRowNumber over the rows in indBounded, normalizes each
        /// used parameter against its requirement with Normalize, and adds a value series and a
        /// requirement series. Problems are shown as a red title on the chart rather than thrown.
        /// </summary>
        public void PrepareRadarPlotDataParametric(List<RadarParam> RadarParams,
        bool use_abs_value,
        bool use_area_draw,
        bool use_radar_circle_mode,
        bool show_values,
        bool use_inversion,
        bool show_pareto,
        int iSelIndex,
        int iDrawIterNum,
        bool use_manual_scale,
        double manual_min,
        double manual_max) {
            chartRadar.Series.Clear();
            chartRadar.Titles.Clear();
            chartRadar.Legends.Clear();
            // Minimum 2 and Maximum 0 are crossed start values, matching dMinY = 2 and dMaxY = 0
            // below, so the collected parameter bounds replace them; ResetChartArea later sets the
            // real range.
            chartRadar.ChartAreas[0].AxisY.Minimum = 2;
            chartRadar.ChartAreas[0].AxisY.Maximum = 0;
            double dMinY = 2;
            double dMaxY = 0;
            if ((RadarParams == null) || (RadarParams.Count == 0)) {
                AddRadarError("Не проиницилизирован график");
                return;
            }
            int iUsedParamsCnt = 0;
            foreach (RadarParam rrData in RadarParams) {
                // Only parameters with bUsed count toward the minimum of three; unused ones stay
                // in the list and are skipped in the main loop.
                if (rrData.bUsed) iUsedParamsCnt += 1;
            }
            if (iUsedParamsCnt < 3) {
                AddRadarError("Нажмите «Настроить...» и задайте три или более параметра графика");
                return;
            }
            // -1 means no row is selected in the caller's table.
            if (-1 == iSelIndex) {
                AddRadarError("Выберете в таблице точку для сравнения с требованиями");
                return;
            }
            List<int> list_of_params = new List<int>();
            Dictionary<int, double> min_params = new Dictionary<int, double>();
            Dictionary<int, double> max_params = new Dictionary<int, double>();
            for (int i = 0; i < RadarParams.Count; i++) {
                list_of_params.Add(RadarParams[i].index + 1);
            }
            nmProtocolPointCln prptc = m_ProjInfo.ParamStudioProtocol;
            //корректируем размер с учетом дополнительного столбца
            int len = RadarParams.Count;
            double[] param_min = new double[len];
            double[] param_max = new double[len];
            uint[] param_cnt = new uint[len];
            List<int> indBounded = new List<int>();
            List<int> indAbsent = new List<int>();

            // A false return means there are no rows to plot, and the chart shows a message
            // instead.
            if (!nmProjInfo.nmProjInfoHelper.FillRowIndexListsParametric(m_ProjInfo, indBounded, indAbsent)) {
                AddRadarError("Нет доступных данных для графика");
                return;
            }

            nmProjInfoHelper.CalcMinMaxSetNoRowNumber(prptc, m_ProjInfo.ParamStudioProtocolFilter, len, indBounded, ref param_min, ref param_max, ref param_cnt);

            // The dictionaries are keyed by position 0 to len-1 and later read back with
            // prm.index.
            for (int i = 0; i < len; i++) {
                min_params.Add(i, param_min[i]);
                max_params.Add(i, param_max[i]);
            }
            if ((min_params.Count == 0) || (max_params.Count == 0)) {
                AddRadarError("Нет достаточного количества данных для отображения");
                return;
            }

            try {
                // The selected protocol row; a null row returns silently, leaving the cleared
                // chart.
                nmProtocolPoint prpt = prptc[iSelIndex];
                if (prpt == null)
                    return;

                List<string> parameters = new List<string>();
                List<double> values_absolute = new List<double>();
                List<double> requirements_absolute = new List<double>();
                List<double> values_relative = new List<double>();
                List<double> requirements_relative = new List<double>();
                List<Color> parameters_color = new List<Color>();
                Dictionary<string, object> dictParams = new Dictionary<string, object>();
                List<bool> not_in_range_marker = new List<bool>();
                // arrProjParams is indexed by prm.index and here decides only the label color of
                // each parameter.
                object[] arrProjParams = nmProjInfoHelper.GetTaskParams(m_ProjInfo, m_ProjInfo.GetCurrentParametricStudy().Task, true, true, true, false);

                for (int i = 0; i < RadarParams.Count; i++) {
                    RadarParam prm = RadarParams[i];
                    if (prm.bUsed == false || Convert.ToBoolean(prm.bUsed) == false)
                        continue;
                    string name = prm.Name;
                    parameters.Add(name);
                    try {
                        if (prm.dRequirement == null || double.IsNaN(Convert.ToDouble(prm.dRequirement))) {
                            AddRadarError("Не задано значение требования для параметра " + name + ".");
                            return;
                        }
                    } catch {
                        AddRadarError("Не задано значение требования для параметра " + name + ".");
                        return;
                    }
                    double dRequirement = Convert.ToDouble(prm.dRequirement);
                    requirements_absolute.Add(dRequirement);
                    object objVal = prpt.GetValByIndex(prm.index);
                    if (objVal == null) {
                        AddRadarError("Не вычислено значение параметра " + name + ".");
                        return;
                    }
                    // The value is unboxed with a direct (double) cast, so a value stored as
                    // another numeric type throws and ends in the outer catch, which only logs.
                    double dbVal = (double)objVal;
                    values_absolute.Add(dbVal);
                    double dbMin = min_params[prm.index];
                    double dbMax = max_params[prm.index];
                    var normalized_data = Normalize(dRequirement, dbMin, dbMax, dbVal);
                    if (!use_manual_scale) {
                        // Without a manual scale a point is marked when it differs from its
                        // requirement by more than 50 percent either way; requirement 10 and value
                        // 16 gives +60 and a marker.
                        double percentage = CalculatePercentageDifference(dRequirement, dbVal);
                        not_in_range_marker.Add(percentage > 50 || percentage < -50);
                    }
                    // The requirement series sits at 1 on the relative scale, because Normalize
                    // maps a value equal to its requirement to 1.
                    requirements_relative.Add(1);
                    bool bInverse = prm.bInverseRelation;
                    if (use_inversion)
                        bInverse = !bInverse;
                    // Inversion mirrors the relative value around 1, so 1.2 becomes 0.8;
                    // use_inversion flips each parameter's own bInverseRelation rather than
                    // forcing it on.
                    if (bInverse)
                        dbVal = 1 - (normalized_data.Value - 1);
                    else
                        dbVal = normalized_data.Value;
                    values_relative.Add(dbVal);
                    // With inversion the mirrored bounds are 2 - NewLower and 2 - NewHigher, so
                    // for bounds 0.5 and 1.5 dNewLower is 1.5 and dNewHigher is 0.5 when they are
                    // compared with dMaxY and dMinY.
                    if (bInverse) {
                        double dNewLower = 1 - (normalized_data.NewLower - 1);
                        double dNewHigher = 1 - (normalized_data.NewHigher - 1);

                        if (dMaxY < dNewHigher) {
                            dMaxY = dNewHigher;
                        }
                        if (dMinY > dNewLower) {
                            dMinY = dNewLower;
                        }
                    } else {
                        if (dMaxY < normalized_data.NewHigher) {
                            dMaxY = normalized_data.NewHigher;
                        }
                        if (dMinY > normalized_data.NewLower) {
                            dMinY = normalized_data.NewLower;
                        }
                    }
                    // With a manual scale the marker test uses the relative value, after
                    // inversion, against manual_min and manual_max instead of the percentage rule.
                    if (use_manual_scale) {
                        not_in_range_marker.Add(dbVal > manual_max || dbVal < manual_min);
                    }
                    Color color = Color.Black;

                    // Input parameters and output parameters get the two nmSharedConst colors; any
                    // other kind stays black.
                    if (arrProjParams[prm.index] is nmProjInfo.nmInTaskParamInfo) {
                        color = nmSharedConst.lornetroColor.ForeParamIndependent;
                    } else if (arrProjParams[prm.index] is nmProjInfo.nmOutTaskParamInfo) {
                        color = nmSharedConst.lornetroColor.ForeParamObjective;
                    }
                    parameters_color.Add(color);
                }
                // ResetChartArea must run before the series are added, because AddRadarSeries
                // clamps points to the axis limits it finds at that moment.
                if (use_manual_scale) {
                    ResetChartArea(chartRadar.ChartAreas[0].AxisY, manual_min, manual_max);
                } else {
                    ResetChartArea(chartRadar.ChartAreas[0].AxisY, dMinY, dMaxY);
                }
                // The value series is added before the requirement series. Both receive the same
                // not_in_range_marker list, but the requirement series passes is_req_series true,
                // so it never shows markers.
                AddRadarSeries("Значение", false, show_values, false, 2, Color.Blue, use_abs_value, use_area_draw, parameters, values_relative, values_absolute, parameters_color, not_in_range_marker);
                AddRadarSeries("Требование", false, false, true, 3, Color.FromArgb(128, 0, 64), use_abs_value, use_area_draw, parameters, requirements_relative, requirements_absolute, parameters_color, not_in_range_marker);
                foreach (var series in chartRadar.Series) {
                    // AreaDrawingStyle is a custom chart property: Circle draws round grid lines,
                    // Polygon straight ones between spokes.
                    series["AreaDrawingStyle"] = use_radar_circle_mode ? "Circle" : "Polygon";
                }
            } catch (Exception ex) {
                nmShared.SharedLog.AddToLog("Radar.PrepareRadarPlotData", ex, true);
            }
        }

        private double GetValFromMarkParams(string sParamName) {
            List<MarkParam> mps = GetXYPlotProp()._MarkParams;
            for (int i = 0; i < mps.Count; i++) {
                if ((mps[i].Name == sParamName) && (mps[i].dValue != null)) {
                    return Convert.ToDouble(mps[i].dValue);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Returns the first GraphParam whose ArrIndex equals paramIndex, skipping elements of
        /// other types; null when none matches.
        /// </summary>
        private object GetGraphParamFromParamNamesArray(object[] arrRadarParamNames, int paramIndex) {
            for (int i = 0; i < arrRadarParamNames.Length; i++) {
                if (arrRadarParamNames[i] is GraphParam) {
                    GraphParam grpPar = (GraphParam)arrRadarParamNames[i];
                    if (paramIndex == grpPar.ArrIndex) {
                        return grpPar;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each call adds one more title named Error; the builders clear Titles at their start, so
        /// a build shows only the titles it added. Titles are 16-point italic red and docked inside
        /// the chart area.
        /// </summary>
        private void AddRadarError(string errText) {
            System.Windows.Forms.DataVisualization.Charting.Title titl = chartRadar.Titles.Add("Error");
            titl.Text = errText;
            titl.Font = new Font(titl.Font.Name, 16, FontStyle.Italic);
            titl.ForeColor = Color.Red;
            titl.IsDockedInsideChartArea = true;
        }

        /// <summary>
        /// Finds a band around the requirement T that fits inside the data range [min, max]. It
        /// starts at T ± 50 percent of |T|, treating T = 0 as 1, and shrinks each side by 10
        /// percent per step until it lies inside the data or becomes tiny. A side where all data
        /// lie beyond T gets a fixed 10 percent margin instead. The last two results are the side
        /// widths relative to T.
        /// </summary>
        private static (double NewLower, double NewHigher, double t2, double t3) AdjustBounds(double T, double min, double max) {
            double newT = T == 0 ? 1 : T;
            double t2 = 0.5 * Math.Abs(newT);
            double t3 = 0.5 * Math.Abs(newT);
            double newLower = newT - t2;
            double newHigher = newT + t3;

            // When all data share one value the range is replaced by the starting band, so no
            // shrinking happens.
            if (min == max) {
                min = newLower;
                max = newHigher;
            }
            // Worked example: T = 10, min = 8, max = 20. The lower side starts at 5, below min,
            // and t2 shrinks 5, 4.5, 4.05 and so on until after nine steps t2 ≈ 1.94 and newLower
            // ≈ 8.06. The upper side starts at 15, already below max, and stays. Result: about
            // (8.06, 15, 0.194, 0.5).
            if (min >= newT) {
                newLower = newT - Math.Abs(newT * 0.1);
            } else {
                // Each pass multiplies t2 by 0.9, so the loop ends once the lower edge reaches the
                // data minimum or t2 drops to 0.0001·|T|.
                while (newLower < min && t2 > 0.0001 * Math.Abs(T)) {
                    t2 *= 0.9;
                    newLower = newT - t2;
                }
            }
            if (max <= newT) {
                newHigher = newT + Math.Abs(newT * 0.1);
            } else {
                while (newHigher > max && t3 > 0.0001 * Math.Abs(newT)) {
                    t3 *= 0.9;
                    newHigher = newT + t3;
                }
            }
            // Dividing by newT gives signed relative widths; the Abs calls and the Min/Max on
            // return keep them positive and ordered when T is negative.
            double epsilonPlus = (newHigher - newT) / newT;
            double epsilonMinus = (newT - newLower) / newT;
            return (Math.Min(newLower, newHigher),Math.Max(newLower, newHigher), Math.Abs(epsilonMinus), Math.Abs(epsilonPlus));
        }

        /// <summary>
        /// Maps a value V onto the radar's relative scale where the requirement TValue sits at 1.
        /// Inside the band from AdjustBounds V goes to 1 + P/100, P being the signed percentage
        /// difference, capped at 1.5; outside it V is pinned to 1 - epsilon_minus or 1 +
        /// epsilon_plus and NotInRange is true. NewLower and NewHigher are those pinned positions,
        /// not data values. Example: T = 10, data 5..20, V = 12 gives band 5..15, P = 20 and (1.2,
        /// 0.5, 1.5, false).
        /// </summary>
        public static (double Value, double NewLower, double NewHigher, bool NotInRange) Normalize(double TValue, double min, double max, double V) {
            double epsilon_plus = 0.5;
            double epsilon_minus = 0.5;
            double newT = TValue == 0 ? 1 : TValue;
            double newLower = TValue - epsilon_minus * newT;
            double newHigher = TValue + epsilon_plus * newT;
            if (newLower > newHigher) {
                double temp = newLower;
                newLower = newHigher;
                newHigher = temp;
            }
            // A single-valued data range becomes the full double range, so AdjustBounds keeps the
            // full ±50 percent band.
            if (min == max) {
                min = double.MinValue;
                max = double.MaxValue;
            }
            // With requirement and value both zero there is no usable percentage, so the point is
            // placed at 1 with a fixed 0.7 to 1.3 band and flagged as out of range.
            if (TValue == 0 && V == 0) {
                return (1.0, 0.7, 1.3, true);
            }
            var tuple = AdjustBounds(TValue, min, max);
            newLower = tuple.NewLower;
            newHigher = tuple.NewHigher;
            epsilon_minus = tuple.t2;
            epsilon_plus = tuple.t3;

            double P = CalculatePercentageDifference(TValue, V);
            double val;
            double new_lower;
            double new_higher;
            bool notInRange = true;

            new_lower = 1 - epsilon_minus;
            new_higher = 1 + epsilon_plus;
            if (V < newLower) {
                val = new_lower;
            } else if (V > newHigher) {
                val = new_higher;
            } else {
                // P/100 turns the percentage into an offset from 1: 20 percent gives 1.2, and
                // anything above 1.5 is cut to 1.5.
                val = 1 + P / 100;
                if (val > 1.5)
                    val = 1.5;
                notInRange = false;
            }
            return (val, new_lower, new_higher, notInRange);
        }

        /// <summary>
        /// Signed percentage distance of V from T relative to |T|, positive above T and negative
        /// below. T = 10, V = 16 gives 60; T = -10, V = -15 gives -50. For T = 0 the result is 0
        /// when V is 0 and 100 otherwise, even for negative V.
        /// </summary>
        public static double CalculatePercentageDifference(double T, double V) {
            if (T == 0) {
                return V == 0 ? 0 : 100;
            }
            double percentage = Math.Abs((V - T) / Math.Abs(T)) * 100;
            return V > T ? percentage : -percentage;
        }

        /// <summary>
        /// Chooses rounded axis limits around [minDataValue, maxDataValue]. The range is scaled by
        /// a power of ten, then each step 0.1, 0.2, 0.5, 1, 2 and 5 times that power is tried: the
        /// lower limit is the step multiple at or below the minimum, the upper limit grows by steps
        /// until it covers the maximum, and the candidate with the least total slack relative to
        /// the range wins, provided its tick count stays under 10.
        /// </summary>
        private void AxisMinMaxCalculateAutoMajorStep3(double minDataValue, double maxDataValue, out double AxisMinData, out double AxisMaxData, out double StepMajorTiks, out int NumberMajorTiks) {
            AxisMinData = minDataValue;
            AxisMaxData = maxDataValue;
            NumberMajorTiks = 5;           // Здесь будет задано общее количество штрихов (включая и начальный, для итогового массива возвращаемого методом)

            double deltaDataRange = maxDataValue - minDataValue;

            double[] tikCoefficArr = new double[] { 0.1, 0.2, 0.5, 1.0, 2.0, 5.0 };
            double normalizeDelta;
            int deltaExponent;

            // A zero range gets an artificial one: 0 becomes -1..1, a positive value v becomes
            // 0.5v..1.5v (4 gives 2..6), and a negative value is mirrored, so -4 gives -6..-2.
            if (deltaDataRange == 0) {
                if (maxDataValue == 0) {
                    maxDataValue = 1;
                    minDataValue = -1;
                }
                else if (maxDataValue < 0) {
                    deltaExponent = (int)Math.Floor(Math.Log10(-maxDataValue));
                    normalizeDelta = -maxDataValue / Math.Pow(10, deltaExponent);
                    maxDataValue = -(normalizeDelta - normalizeDelta / 2) * Math.Pow(10, deltaExponent);
                    minDataValue = -(normalizeDelta + normalizeDelta / 2) * Math.Pow(10, deltaExponent);
                }
                else if (maxDataValue > 0) {
                    deltaExponent = (int)Math.Floor(Math.Log10(maxDataValue));
                    normalizeDelta = maxDataValue / Math.Pow(10, deltaExponent);
                    maxDataValue = (normalizeDelta + normalizeDelta / 2) * Math.Pow(10, deltaExponent);
                    minDataValue = (normalizeDelta - normalizeDelta / 2) * Math.Pow(10, deltaExponent);
                }
                deltaDataRange = maxDataValue - minDataValue;
            }

            // Example with data 0.5 to 1.5: the range is 1, so the exponent is 0 and the
            // normalized minimum is 0.5.
            deltaExponent = (int)Math.Floor(Math.Log10(deltaDataRange));
            normalizeDelta = deltaDataRange / Math.Pow(10, deltaExponent);

            double normalizeMin = minDataValue / Math.Pow(10, deltaExponent);
            double normalizeMax = maxDataValue / Math.Pow(10, deltaExponent);

            // Starting value larger than any slack ratio the loop computes, so the first
            // acceptable candidate always replaces it.
            var minDeviationDataValue = 1e255;

            foreach (double tikCoefficDig in tikCoefficArr) {
                long tikStartIndex = (long)Math.Floor(normalizeMin / tikCoefficDig);
                long tikNumCalculate = (long)Math.Round(normalizeDelta / tikCoefficDig, 0);
                double dltMin = tikStartIndex * Math.Pow(10, deltaExponent) * tikCoefficDig;
                double deltaMaxMinTik = tikNumCalculate * tikCoefficDig;
                double dltMax = dltMin + deltaMaxMinTik * Math.Pow(10, deltaExponent);
                long counter = 1;
                while (dltMax < maxDataValue) {
                    dltMax += tikCoefficDig * Math.Pow(10, deltaExponent);
                    counter += 1;
                }
                double deviationMin = minDataValue - dltMin;
                double deviationMax = dltMax - maxDataValue + deviationMin;
                double minDataValueDeviation = (deviationMax) / (maxDataValue - minDataValue);
                // Continuing the example: step 0.1 needs 11 ticks and fails the under-10 rule;
                // step 0.2 gives 0.4..1.6 with slack 0.2; step 0.5 gives 0.5..1.5 with slack 0 and
                // 3 ticks and wins; steps 1, 2 and 5 leave slack 1 or more.
                if (minDeviationDataValue > minDataValueDeviation && tikNumCalculate + counter < 10) {
                    minDeviationDataValue = minDataValueDeviation;
                    AxisMinData = dltMin;
                    AxisMaxData = dltMax;
                    NumberMajorTiks = (int)(tikNumCalculate + counter);
                }
            }

            // The count includes both ends, so one is removed before the step is derived: in the
            // example 3 becomes 2 and the step is (1.5 - 0.5) / (2 - 1) = 1.
            NumberMajorTiks -= 1;
            StepMajorTiks = (AxisMaxData - AxisMinData) / (NumberMajorTiks - 1);
        }

        /// <summary>
        /// Пересчет границ и шага оси лепестковой диаграммы.
        /// </summary>
        /// <param name="axis">Ось</param>
        /// <param name="min">Минимальное значение данных</param>
        /// <param name="max">Максимальное значение данных</param>
        private void ResetChartArea (System.Windows.Forms.DataVisualization.Charting.Axis axis, double min, double max) {

            // Only the rounded limits and tick count are used; in the 0.5..1.5 example the axis
            // gets 0.5..1.5 and Interval (1.5 - 0.5) / 2 = 0.5.
            AxisMinMaxCalculateAutoMajorStep3(min, max, out min, out max, out _, out int NumberMajorTiks);

            // A limit is assigned only when it differs or the axis limit is NaN, so equal values
            // are not written again.
            if (double.IsNaN(axis.Minimum) || min != axis.Minimum) {
                axis.Minimum = min;
            }
            if (double.IsNaN(axis.Maximum) || max != axis.Maximum) {
                axis.Maximum = max;
            }
            // A collapsed or crossed range is widened by the current Interval, which at this point
            // still holds the value from the previous call.
            if (axis.Minimum >= axis.Maximum) {
                axis.Maximum += axis.Interval;
            }

            axis.Interval = (axis.Maximum - axis.Minimum) / (int)NumberMajorTiks;
        }

        /// <summary>
        /// Отобразить "лепестковую диаграмму" 
        /// </summary>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="iSelIndex">Выбранное значение</param>
        /// <param name="iDrawIterNum">Выбранная итерация</param>
        public void PrepareRadarPlotData(List<RadarParam> RadarParams,
            bool use_abs_value,
            bool use_area_draw,
            bool use_radar_circle_mode,
            bool show_constraints,
            bool show_values,
            bool use_inversion,
            bool show_pareto,
            nmTaskInfo nmtiItem,
            int iSelIndex,
            int iDrawIterNum,
            bool use_manual_scale,
            double manual_min,
            double manual_max) {
            // Task version of the radar build: same checks and normalization as
            // PrepareRadarPlotDataParametric, but ranges come from the Pareto points of
            // iDrawIterNum through FindParetoMinMax, maximized and minimized outputs get ↑ or ↓ in
            // their names, and with show_pareto each Pareto row is drawn as its own dotted series.
            // A null task returns before the chart is cleared, so the previous chart stays.
            if (nmtiItem == null)
                return;
            chartRadar.Series.Clear();
            chartRadar.Titles.Clear();
            chartRadar.Legends.Clear();
            chartRadar.ChartAreas[0].AxisY.Minimum = 2;
            chartRadar.ChartAreas[0].AxisY.Maximum = 0;
            double dMinY = 2;
            double dMaxY = 0;
            if ((RadarParams == null) || (RadarParams.Count == 0)) {
                AddRadarError("Не проиницилизирован график");
                return;
            }
            int iUsedParamsCnt = 0;
            foreach (RadarParam rrData in RadarParams) {
                if (rrData.bUsed) iUsedParamsCnt += 1;
            }
            if (iUsedParamsCnt < 3) {
                AddRadarError("Нажмите «Настроить...» и задайте три или более параметра графика");
                return;
            }
            if (-1 == iSelIndex) {
                AddRadarError("Выберете в таблице точку для сравнения с требованиями");
                return;
            }
            List<int> list_of_params = new List<int>();
            Dictionary<int, double> min_params = new Dictionary<int, double>();
            Dictionary<int, double> max_params = new Dictionary<int, double>();
            for (int i = 0; i < RadarParams.Count; i++) {
                // Keys are index + 1 because FindParetoMinMax treats 0 as the row-number column
                // and reads parameter key - 1; the lookups below use prm.index + 1 to match.
                list_of_params.Add(RadarParams[i].index + 1);
            }
            // Only Pareto points feed the ranges; when there are none nothing is added and the
            // Count check below shows the not-enough-data message.
            FindParetoMinMax(list_of_params, nmtiItem, iDrawIterNum, min_params, max_params);

            if ((min_params.Count == 0) || (max_params.Count == 0)) {
                AddRadarError("Нет достаточного количества данных для отображения");
                return;
            }

            try {
                // CalcProtocol is indexed by zero-based row, as are the Pareto rows in iFiltered,
                // while FindParetoMinMax works with one-based point numbers.
                nmCalcProtocolPoint prpt = nmtiItem.CalcProtocol[iSelIndex];
                if (prpt == null)
                    return;
                //Расчет параметров графика

                List<string> parameters = new List<string>();
                List<double> values_absolute = new List<double>();
                List<double> requirements_absolute = new List<double>();
                List<double> values_relative = new List<double>();
                List<double> requirements_relative = new List<double>();
                List<Color> parameters_color = new List<Color>();
                Dictionary<string, object> dictParams = new Dictionary<string, object>();
                List<bool> not_in_range_marker = new List<bool>();
                nmCollection nmInd = null;
                nmCollection nmDep = null;
                nmCollection nmObj = null;
                nmCollection nmCnst = null;
                // The four sorted collections are used only for label colors at the end of each
                // loop pass.
                nmProjInfoCls.GetSortedParams(m_ProjInfo, out nmInd, out nmDep, out nmObj, out nmCnst);

                List<List<double>> list_of_pareto_set = new List<List<double>>();
                List<List<double>> list_of_pareto_norm_set = new List<List<double>>();

                List<int> iFiltered = new List<int>();
                // iFiltered receives the rows to draw as Pareto series; one raw list and one
                // normalized list are prepared per row so the parameter loop can append to them
                // column by column.
                nmtiItem.FillRowIndexLists_Pareto(iDrawIterNum, iFiltered, null);
                for (int i = 0; i < iFiltered.Count; i++) {
                    list_of_pareto_set.Add(new List<double>());
                    list_of_pareto_norm_set.Add(new List<double>());
                }

                object[] arrProjParams = nmProjInfoHelper.GetTaskParams(m_ProjInfo, true, true, true, false);

                for (int i = 0; i < RadarParams.Count; i++) {
                    RadarParam prm = RadarParams[i];
                    if (prm.bUsed == false || Convert.ToBoolean(prm.bUsed) == false)
                        continue;
                    string name = prm.Name;
                    // Arrows mark direction in the label: ↑ for maximin and ↓ for minimax, for
                    // output and synthetic parameters alike. The prefixed name goes into labels
                    // and messages, while the color lookup below uses the plain prm.Name.
                    if (arrProjParams[prm.index] is nmProjInfo.nmOutTaskParamInfo) {
                        nmProjInfo.nmOutTaskParamInfo nmOutPI = (nmProjInfo.nmOutTaskParamInfo)arrProjParams[prm.index];
                        if (nmOutPI.Type == nmProjInfo.nmOutTaskParamType.nmOTPTMaximin) {
                            name = "↑ " + name;
                        }
                        if (nmOutPI.Type == nmProjInfo.nmOutTaskParamType.nmOTPTMinimax) {
                            name = "↓ " + name;
                        }
                    }
                    if (arrProjParams[prm.index] is nmProjInfo.nmSyntheticTaskParamInfo) {
                        nmProjInfo.nmSyntheticTaskParamInfo nmOutPI = (nmProjInfo.nmSyntheticTaskParamInfo)arrProjParams[prm.index];
                        if (nmOutPI.Type == nmProjInfo.nmSyntheticTaskParamType.nmSTPTMaximin) {
                            name = "↑ " + name;
                        }
                        if (nmOutPI.Type == nmProjInfo.nmSyntheticTaskParamType.nmSTPTMinimax) {
                            name = "↓ " + name;
                        }
                    }
                    parameters.Add(name);
                    try {
                        if (prm.dRequirement == null || double.IsNaN(Convert.ToDouble(prm.dRequirement))) {
                            AddRadarError("Не задано значение требования для параметра " + name + ".");
                            return;
                        }
                    } catch {
                        AddRadarError("Не задано значение требования для параметра " + name + ".");
                        return;
                    }
                    double dRequirement = Convert.ToDouble(prm.dRequirement);
                    requirements_absolute.Add(dRequirement);
                    // A null or non-double value throws on this cast and ends in the outer catch,
                    // which logs without a message on the chart.
                    double objVal = (double)prpt.Protocol.GetValByIndex(prm.index);
                    values_absolute.Add(objVal);
                    // A parameter for which no Pareto point had a numeric value has NaN in both
                    // dictionaries.
                    double dbMin = min_params[prm.index + 1];
                    double dbMax = max_params[prm.index + 1];
                    var normalized_data = Normalize(dRequirement, dbMin, dbMax, objVal);
                    if (!use_manual_scale) {
                        double percentage = CalculatePercentageDifference(dRequirement, objVal);
                        not_in_range_marker.Add(percentage > 50 || percentage < -50);
                    }
                    requirements_relative.Add(1);
                    bool bInverse = prm.bInverseRelation;
                    if (use_inversion)
                        bInverse = !bInverse;
                    if (bInverse)
                        objVal = 1 - (normalized_data.Value - 1);
                    else
                        objVal = normalized_data.Value;
                    values_relative.Add(objVal);
                    if (bInverse) {
                        double dNewLower = 1 - (normalized_data.NewLower - 1);
                        double dNewHigher = 1 - (normalized_data.NewHigher - 1);

                        if (dMaxY < dNewHigher) {
                            dMaxY = dNewHigher;
                        }
                        if (dMinY > dNewLower) {
                            dMinY = dNewLower;
                        }
                    }
                    else {
                        if (dMaxY < normalized_data.NewHigher) {
                            dMaxY = normalized_data.NewHigher;
                        }
                        if (dMinY > normalized_data.NewLower) {
                            dMinY = normalized_data.NewLower;
                        }
                    }
                    if (use_manual_scale) {
                        not_in_range_marker.Add(objVal > manual_max || objVal < manual_min);
                    }
                    // Each Pareto row is normalized against the same requirement and ranges as the
                    // selected point and gets the same inversion, so all series share one relative
                    // scale.
                    if (show_pareto) {
                        for (int j = 0; j < iFiltered.Count; j++) {
                            List<double> cur_lst_p = list_of_pareto_set[j];
                            List<double> cur_lst_p_n = list_of_pareto_norm_set[j];
                            double cur_pareto_val = (double)nmtiItem.CalcProtocol[iFiltered[j]].Protocol.GetValByIndex(prm.index);
                            cur_lst_p.Add(cur_pareto_val);
                            var paretoNormalized_data = Normalize(dRequirement, dbMin, dbMax, cur_pareto_val);
                            if (bInverse) {
                                cur_pareto_val = 1 - (paretoNormalized_data.Value - 1);
                            } else {
                                cur_pareto_val = paretoNormalized_data.Value;
                            }
                            cur_lst_p_n.Add(cur_pareto_val);
                        }
                    }
                    // The first collection whose list contains the parameter name decides the
                    // color; a name found in none stays black.
                    Color color = Color.Black;
                    if (nmDep.IndexOf(prm.Name) >= 0) {
                        color = nmSharedConst.lornetroColor.ForeParamIndependent;
                    } else if (nmInd.IndexOf(prm.Name) >= 0) {
                        color = nmSharedConst.lornetroColor.ForeParamDependent;
                    } else if (nmObj.IndexOf(prm.Name) >= 0) {
                        color = nmSharedConst.lornetroColor.ForeParamObjective;
                    } else if (nmCnst.IndexOf(prm.Name) >= 0) {
                        color = nmSharedConst.lornetroColor.ForeParamConstraint;
                    }
                    parameters_color.Add(color);
                }
                if (use_manual_scale) {
                    ResetChartArea(chartRadar.ChartAreas[0].AxisY, manual_min, manual_max);
                } else {
                    ResetChartArea(chartRadar.ChartAreas[0].AxisY, dMinY, dMaxY);
                }
                // Pareto series are added before the value and requirement series, so they are
                // drawn first.
                if (show_pareto) {
                    for (int i = 0; i < iFiltered.Count; i++) {
                        List<double> cur_lst_p = list_of_pareto_set[i];
                        List<double> cur_lst_p_n = list_of_pareto_norm_set[i];
                        // Pareto series pass false for usePolygon, so they are lines, dotted and 1
                        // pixel wide, and is_req_series true, so they never show out-of-range
                        // crosses.
                        AddRadarSeries("Парето_" + i.ToString(), true, false, true, 1, Color.FromArgb(34, 177, 76), use_abs_value, false, parameters, cur_lst_p_n, cur_lst_p, parameters_color, not_in_range_marker);
                    }
                }

                AddRadarSeries("Значение", false, show_values, false, 2, Color.Blue, use_abs_value, use_area_draw, parameters, values_relative, values_absolute, parameters_color, not_in_range_marker);
                AddRadarSeries("Требование", false, false, true, 3, Color.FromArgb(128, 0, 64), use_abs_value, use_area_draw, parameters, requirements_relative, requirements_absolute, parameters_color, not_in_range_marker);
                foreach (var series in chartRadar.Series) {
                    series["AreaDrawingStyle"] = use_radar_circle_mode ? "Circle" : "Polygon";
                }
            } catch (Exception ex) {
                nmShared.SharedLog.AddToLog("Radar.PrepareRadarPlotData", ex, true);
            }
        }

        /// <summary>
        /// Adds one radar series with a point per parameter, in parameter order. Relative values
        /// are clamped to the Y axis limits already set, while labels show the relative value with
        /// two decimals or the absolute value through GetFormatedValue. Non-requirement series get
        /// a red cross where not_in_range_marker is set. The X axis custom labels are cleared and
        /// rebuilt on each call, so names and colors from the last call remain.
        /// </summary>
        private void AddRadarSeries(string seriesName, bool border_as_dot, bool show_values, bool is_req_series, int BorderWidth, Color color, bool use_abs_value, bool usePolygon, List<string> parameters, List<double> values_relative, List<double> values_absolute, List<Color> parameters_color, List<bool> not_in_range_marker) {
            System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName) {
                ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Radar,
                Color = color,
                BorderWidth = BorderWidth,
                BorderColor = color,
                IsValueShownAsLabel = show_values,
                IsVisibleInLegend = false,
                BorderDashStyle = border_as_dot ? System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot : System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid
            };
            if (usePolygon) {
                series["RadarDrawingStyle"] = "Area";
                // The area style fills with the series color at alpha 16 of 255, so overlapping
                // areas stay visible while the border keeps the full color.
                series.Color = Color.FromArgb(16, color);
            }
            else {
                series["RadarDrawingStyle"] = "Line";
            }
            System.Windows.Forms.DataVisualization.Charting.Axis container = chartRadar.ChartAreas[0].AxisX;
            System.Windows.Forms.DataVisualization.Charting.Axis axis = chartRadar.ChartAreas[0].AxisY;
            axis.LabelStyle.Font = new Font(axis.LabelStyle.Font.Name, 7, FontStyle.Regular);
            container.CustomLabels.Clear();
            for (int j = 0; j < parameters.Count; j++) {
                // Clamping example: with axis 0.5..1.5 a relative value of 1.8 is plotted at 1.5,
                // while its label still shows 1.80.
                if (values_relative[j] > axis.Maximum) {
                    series.Points.AddXY(parameters[j], axis.Maximum);
                }
                else if (values_relative[j] < axis.Minimum) {
                    series.Points.AddXY(parameters[j], axis.Minimum);
                }
                else {
                    series.Points.AddXY(parameters[j], values_relative[j]);
                }
                if (show_values) {
                    // Points[j] is the point just added, since the series starts empty and gains
                    // one point per pass.
                    series.Points[j].Label = !use_abs_value ? values_relative[j].ToString("F2") : values_absolute[j].GetFormatedValue("");
                }
                series.Points[j].LabelForeColor = color;
                if (!is_req_series && not_in_range_marker[j]) {
                    series.Points[j].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Cross;
                    series.Points[j].MarkerColor = Color.Red;
                    series.Points[j].MarkerSize = 10;
                }
                else {
                    series.Points[j].MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
                }

                // Each custom label spans j - 0.5 to j + 0.5, centering the parameter name on the
                // j-th spoke.
                System.Windows.Forms.DataVisualization.Charting.CustomLabel lbl = new System.Windows.Forms.DataVisualization.Charting.CustomLabel() {
                    FromPosition = j - 0.5,
                    ToPosition = j + 0.5,
                    Text = parameters[j],
                    ForeColor = parameters_color[j]
                };
                container.CustomLabels.Add(lbl);
            }
            chartRadar.Series.Add(series);
        }
        /// <summary>
        /// Подготовка данных для точечного графика.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="iParYIndex">Индекс параметра по оси "Y"</param>
        /// <param name="arrUseIndexs">Индексы записей</param>
        /// <param name="bXLog">Логарифмическая шкала по оси "X"</param>
        /// <param name="bYLog">Логарифмическая шкала по оси "Y"</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        /// <param name="xypPlot">параметры отображения точечного графика</param>
        private void PrepareXYPlotData(
                string sParamNameX, string sParamNameY
            , int iParXIndex, int iParYIndex
            , int[] arrUseIndexs
            , bool bXLog, bool bYLog
            , int iSelIndex
            , bool bShowFiltered
            , ref XYPlot xypPlot
        ) {
            // Collects x and y values for each row of the parametric study protocol. Axis index 0
            // means the row number i + 1 is used instead of a parameter; otherwise
            // GetValByIndex(index - 1) is read. Rows outside arrUseIndexs, with a null value or
            // failing CheckValueToAbnormal are dropped, and the rest are split by the protocol
            // filter into shown and filtered arrays. Rows not fully calculated are listed
            // separately whatever the filter or index list says.
            int[] arrNoFiltersIndexs = null;
            double[] arrNoFiltersXVals = null;
            double[] arrNoFiltersYVals = null;
            int[] arrFiltersIndexs = null;
            double[] arrFiltersXVals = null;
            double[] arrFiltersYVals = null;

            ArrayList arrNoFiltersIndexsCln = new ArrayList();
            ArrayList arrNoFiltersXValsCln = new ArrayList();
            ArrayList arrNoFiltersYValsCln = new ArrayList();
            ArrayList arrFiltersIndexsCln = new ArrayList();
            ArrayList arrFiltersXValsCln = new ArrayList();
            ArrayList arrFiltersYValsCln = new ArrayList();

            List<int> arrNoFullSetIndexsCln = new List<int>();

            int i = 0;

            // Cast to CollectionBase for Count; with an empty protocol all arrays stay null.
            if (((CollectionBase)m_ProjInfo.ParamStudioProtocol).Count > 0) {
                foreach (nmProtocolPoint pProtPoint in m_ProjInfo.ParamStudioProtocol as IEnumerable) {
                    if (!pProtPoint.bFullCalculatedPoint) {
                        arrNoFullSetIndexsCln.Add(i);
                    }

                    object oXVal = (iParXIndex == 0 ? (object)(i + 1) : pProtPoint.GetValByIndex(iParXIndex - 1));
                    object oYVal = (iParYIndex == 0 ? (object)(i + 1) : pProtPoint.GetValByIndex(iParYIndex - 1));
                    if (
                        (oXVal != null && oYVal != null)
                        && CheckIndex(i, ref arrUseIndexs)
                        && CheckValueToAbnormal(oXVal) && CheckValueToAbnormal(oYVal)
                        ) {
                        // Filtered-out rows go to the Filters arrays; this overload passes 0 as
                        // the second argument of IsPntInFilterBound, while the task overloads pass
                        // the task's AccuracyOfConstraintsObjective.
                        if (
                            m_ProjInfo.ParamStudioProtocolFilter != null
                            && !m_ProjInfo.ParamStudioProtocolFilter.IsPntInFilterBound(pProtPoint, 0)
                            ) {
                            arrFiltersIndexsCln.Add(i);
                            arrFiltersXValsCln.Add(oXVal);
                            arrFiltersYValsCln.Add(oYVal);
                        } else {
                            arrNoFiltersIndexsCln.Add(i);
                            arrNoFiltersXValsCln.Add(oXVal);
                            arrNoFiltersYValsCln.Add(oYVal);
                        }

                    }

                    i++;
                }
            }

            if (arrNoFiltersIndexsCln.Count > 0) {
                arrNoFiltersIndexs = new int[arrNoFiltersIndexsCln.Count];
                arrNoFiltersXVals = new double[arrNoFiltersXValsCln.Count];
                arrNoFiltersYVals = new double[arrNoFiltersYValsCln.Count];
                for (i = 0; i < arrNoFiltersIndexsCln.Count; i++) {
                    try {
                        double oXVal = Convert.ToDouble(arrNoFiltersXValsCln[i]);
                        double oYVal = Convert.ToDouble(arrNoFiltersYValsCln[i]);
                        arrNoFiltersIndexs[i] = (int)arrNoFiltersIndexsCln[i];
                        arrNoFiltersXVals[i] = oXVal;
                        arrNoFiltersYVals[i] = oYVal;
                    } catch { }
                }
            }

            if (arrFiltersIndexsCln.Count > 0) {
                arrFiltersIndexs = new int[arrFiltersIndexsCln.Count];
                arrFiltersXVals = new double[arrFiltersXValsCln.Count];
                arrFiltersYVals = new double[arrFiltersYValsCln.Count];
                for (i = 0; i < arrFiltersIndexsCln.Count; i++) {
                    try {
                        double oXVal = Convert.ToDouble(arrFiltersXValsCln[i]);
                        double oYVal = Convert.ToDouble(arrFiltersYValsCln[i]);
                        arrFiltersIndexs[i] = (int)arrFiltersIndexsCln[i];
                        arrFiltersXVals[i] = oXVal;
                        arrFiltersYVals[i] = oYVal;
                    } catch { }
                }
            }

            // The scale reset runs after collection and before SetXYPlotParamDraw, so the plot
            // receives axis limits already in the requested log or linear form.
            xypPlotScaleReset(xypPlot, bXLog, bYLog);
            xypPlot.m_bShowFiltered = bShowFiltered;

            int index = iParXIndex;
            // Formats are looked up with the same index as the axis, where 0 is the row-number
            // column; a missing or null entry gives an empty format.
            string sXFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");
            index = iParYIndex;
            string sYFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");

            // This overload passes no Pareto points and the list of incompletely calculated rows;
            // the task overloads pass Pareto points and no such list.
            xypPlot.SetXYPlotParamDraw(sParamNameX, sParamNameY, arrNoFiltersIndexs, arrNoFiltersXVals, arrNoFiltersYVals, arrFiltersIndexs, arrFiltersXVals, arrFiltersYVals, iSelIndex, null, arrNoFullSetIndexsCln.ToArray(), sXFormat, sYFormat);
        }

        /// <summary>
        /// Индекс записей, попавших в результат фильтрации.
        /// </summary>
        public int[] Indexs {
            get {
                // Returns the current plot's array of shown row indexes; in Matrix mode it reads
                // the top-left diagonal cell, which is a histogram. Criteria, Picture and Radar
                // return null.
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        if (m_xypPlot == null) {
                            return null;
                        }
                        return m_xypPlot.m_arrIndexs;
                    }
                    case GraphType.Histogram: {
                        if (m_HistPlot == null) {
                            return null;
                        }
                        return m_HistPlot.m_arrIndexs;
                    }
                    case GraphType.Matrix: {
                        if (m_MatrixPlot == null || m_MatrixPlot._arrGraphs == null || m_MatrixPlot._arrGraphs.Length <= 0) {
                            return null;
                        }
                        return ((HistPlot)(m_MatrixPlot._arrGraphs[0, 0])).m_arrIndexs;
                    }
                    case GraphType.Criteria: {
                        return null;
                    }
                    case GraphType.Picture: {
                        return null;
                    }
                    default: {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Индекс записей, отсеенных при фильтрации.
        /// </summary>
        public int[] IndexsFiltered {
            get {
                // Same dispatch as Indexs, returning the rows moved aside by filtering instead of
                // the shown ones.
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        if (m_xypPlot == null) {
                            return null;
                        }
                        return m_xypPlot.m_arrIndexsFiltered;
                    }
                    case GraphType.Histogram: {
                        if (m_HistPlot == null) {
                            return null;
                        }
                        return m_HistPlot.m_arrIndexsFiltered;
                    }
                    case GraphType.Matrix: {
                        if (m_MatrixPlot == null || m_MatrixPlot._arrGraphs == null || m_MatrixPlot._arrGraphs.Length <= 0) {
                            return null;
                        }
                        return ((HistPlot)(m_MatrixPlot._arrGraphs[0, 0])).m_arrIndexsFiltered;
                    }
                    case GraphType.Criteria: {
                        return null;
                    }
                    case GraphType.Picture: {
                        return null;
                    }
                    default: {
                        return null;
                    }
                }
            }
        }
        /// <summary>
        /// Подготовка данных для гистограммы.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="arrUseIndexs">Индексы записей</param>
        /// <param name="bPercent">В долях или абсолютное значение</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        /// <param name="HistPlot">Параметры отображения гистограммы</param>
        private void PrepareHistPlotData(
                string sParamNameX, string sParamNameY
            , int iParXIndex
            , int[] arrUseIndexs
            , bool bPercent
            , int iSelIndex
            , bool bShowFiltered
            , ref HistPlot HistPlot
        ) {
            // Collects one parameter's values over the parametric protocol rows allowed by
            // arrUseIndexs without splitting by filter; the filtered arrays passed on stay null.
            // iParXIndex is a zero-based parameter index, unlike the XY methods where 0 means row
            // number, so the format lookup adds one to line up with the format table. The filter's
            // limits for the parameter are then handed to the plot as bounds.
            int[] res_idx = null;
            double[] res_val = null;
            int[] res_idxFlt = null;
            double[] res_valFlt = null;

            ArrayList arrCurIndexs = new ArrayList();
            ArrayList arrCurVals = new ArrayList();
            int i = 0;

            if (((CollectionBase)m_ProjInfo.ParamStudioProtocol).Count > 0) {
                foreach (nmProtocolPoint mpp in m_ProjInfo.ParamStudioProtocol as IEnumerable) {
                    object objVal = mpp.GetValByIndex(iParXIndex);
                    if (objVal != null && CheckIndex(i, ref arrUseIndexs) && CheckValueToAbnormal(objVal)) {
                        arrCurIndexs.Add(i);
                        arrCurVals.Add(objVal);
                    }
                    i++;
                }
            }
            if (arrCurIndexs.Count > 0) {
                res_idx = new int[arrCurIndexs.Count];
                res_val = new double[arrCurIndexs.Count];
                for (i = 0; i < arrCurIndexs.Count; i++) {
                    try {
                        double val = Convert.ToDouble(arrCurVals[i]);
                        res_idx[i] = (int)arrCurIndexs[i];
                        res_val[i] = val;
                    } catch { }
                }
            }
            HistPlot.m_bPercent = bPercent;
            HistPlot.m_bShowFiltered = bShowFiltered;
            int index = iParXIndex + 1;
            string sFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");
            HistPlot.SetHistPlotParamDraw(sParamNameX, sParamNameY, res_idx, res_val, res_idxFlt, res_valFlt, iSelIndex, sFormat);
            // Bounds are set only when the filter has a setting at this parameter index; with
            // iParXIndex >= 0, Count > iParXIndex already implies Count > 0.
            if (
                iParXIndex >= 0
                && m_ProjInfo.ParamStudioProtocolFilter != null
                && m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings != null
                && ((CollectionBase)m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings).Count > iParXIndex
                && ((CollectionBase)m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings).Count > 0
            ) {
                HistPlot.SetFilterBounds(
                    false, m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings[iParXIndex].bLimitLower, m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings[iParXIndex].dLimitLower,
                    false, m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings[iParXIndex].bLimitUpper, m_ProjInfo.ParamStudioProtocolFilter.m_FilterSettings[iParXIndex].dLimitUpper
                );
            }
        }

        /// <summary>
        /// Проверка того, что iIndex попадает в диапазон индексов записей arrIndexs. Если НЕ попадает, то итерируемую запись нужно исключить из
        /// списка отображаемых.
        /// </summary>
        /// <param name="iIndex">Проверяемый индекс</param>
        /// <param name="arrIndexs">Ссылка на массив индексов</param>
        /// <returns>True - проверка успешно, False - индекс не найден в массиве</returns>
        private bool CheckIndex(int iIndex, ref int[] arrIndexs) {
            // A null array means no restriction. Otherwise a linear search, so a caller looping
            // over n rows with m indexes makes n × m comparisons.
            if (arrIndexs == null) {
                return true;
            }
            int iLen = arrIndexs.Length;
            for (int i = 0; i < iLen; i++) {
                if (arrIndexs[i] == iIndex) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Подготовка данных для точечного графика.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="iParYIndex">Индекс параметра по оси "Y"</param>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="arrUseIndexs">Индексы записей</param>
        /// <param name="bXLog">Логарифмическая шкала по оси "X"</param>
        /// <param name="bYLog">Логарифмическая шкала по оси "Y"</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        /// <param name="xypPlot">Параметры отображения точечного графика</param>
        /// <param name="iDrawIterNum">Номер выбранной итерации для 219 таблиц</param>
        private void PrepareXYPlotDataFixedPareto(
                string sParamNameX, string sParamNameY
            , int iParXIndex, int iParYIndex
            , nmTaskInfo nmtiItem
            , int[] arrUseIndexs
            , bool bXLog, bool bYLog
            , int iSelIndex
            , bool bShowFiltered
            , ref XYPlot xypPlot
            , int iDrawIterNum
        ) {
            // Task version of the XY collection that reads exactly the rows listed in
            // arrUseIndexs, zero-based CalcProtocol indexes, instead of scanning all rows, and
            // asks the task's Pareto dynamic list for a short list when iDrawIterNum is positive.
            // arrUseIndexs must not be null when nmtiItem is set, since its Length is read
            // directly.
            int[] arrNoFiltersIndexs = null;
            double[] arrNoFiltersXVals = null;
            double[] arrNoFiltersYVals = null;
            int[] arrFiltersIndexs = null;
            double[] arrFiltersXVals = null;
            double[] arrFiltersYVals = null;

            ArrayList arrNoFiltersIndexsCln = new ArrayList();
            ArrayList arrNoFiltersXValsCln = new ArrayList();
            ArrayList arrNoFiltersYValsCln = new ArrayList();
            ArrayList arrFiltersIndexsCln = new ArrayList();
            ArrayList arrFiltersXValsCln = new ArrayList();
            ArrayList arrFiltersYValsCln = new ArrayList();
            
            int i = 0;
            if (nmtiItem != null) {
                for (int iIndex = 0; iIndex < arrUseIndexs.Length; iIndex++) {
                    i = arrUseIndexs[iIndex];
                    nmCalcProtocolPoint cpntI = nmtiItem.CalcProtocol[i];
                    object oXVal = (iParXIndex == 0 ? (object)(i + 1) : cpntI.GetValByIndex(iParXIndex - 1));
                    object oYVal = (iParYIndex == 0 ? (object)(i + 1) : cpntI.GetValByIndex(iParYIndex - 1));
                    if (
                        (oXVal != null && oYVal != null)
                        && CheckValueToAbnormal(oXVal) && CheckValueToAbnormal(oYVal)
                        ) {
                        if (
                            nmtiItem.Filter != null
                            && !nmtiItem.Filter.IsPntInFilterBound(cpntI.Protocol, nmtiItem.AccuracyOfConstraintsObjective)
                            ) {
                            arrFiltersIndexsCln.Add(i);
                            arrFiltersXValsCln.Add(oXVal);
                            arrFiltersYValsCln.Add(oYVal);
                        } else {
                            arrNoFiltersIndexsCln.Add(i);
                            arrNoFiltersXValsCln.Add(oXVal);
                            arrNoFiltersYValsCln.Add(oYVal);
                        }
                    }
                }
            }

            if (arrNoFiltersIndexsCln.Count > 0) {
                arrNoFiltersIndexs = new int[arrNoFiltersIndexsCln.Count];
                arrNoFiltersXVals = new double[arrNoFiltersXValsCln.Count];
                arrNoFiltersYVals = new double[arrNoFiltersYValsCln.Count];
                for (i = 0; i < arrNoFiltersIndexsCln.Count; i++) {
                    try {
                        double oXVal = Convert.ToDouble(arrNoFiltersXValsCln[i]);
                        double oYVal = Convert.ToDouble(arrNoFiltersYValsCln[i]);
                        arrNoFiltersIndexs[i] = (int)arrNoFiltersIndexsCln[i];
                        arrNoFiltersXVals[i] = oXVal;
                        arrNoFiltersYVals[i] = oYVal;
                    } catch { }
                }
            }

            if (arrFiltersIndexsCln.Count > 0) {
                arrFiltersIndexs = new int[arrFiltersIndexsCln.Count];
                arrFiltersXVals = new double[arrFiltersXValsCln.Count];
                arrFiltersYVals = new double[arrFiltersYValsCln.Count];
                for (i = 0; i < arrFiltersIndexsCln.Count; i++) {
                    try {
                        double oXVal = Convert.ToDouble(arrFiltersXValsCln[i]);
                        double oYVal = Convert.ToDouble(arrFiltersYValsCln[i]);
                        arrFiltersIndexs[i] = (int)arrFiltersIndexsCln[i];
                        arrFiltersXVals[i] = oXVal;
                        arrFiltersYVals[i] = oYVal;
                    } catch { }
                }
            }

            xypPlotScaleReset(xypPlot, bXLog, bYLog);
            xypPlot.m_bShowFiltered = bShowFiltered;

            int[] arrParetoPoints = null;

            if (nmtiItem != null && iDrawIterNum > 0) {
                // The short list is taken for iDrawIterNum and the task's ParetoPointNumber;
                // iteration 0 or below leaves arrParetoPoints null.
                arrParetoPoints = nmtiItem.ParetoDynamicList.CollectParetoDynamicShortList(iDrawIterNum, nmtiItem.ParetoPointNumber);
            }
            int index = iParXIndex;
            string sXFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");
            index = iParYIndex;
            string sYFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");

            xypPlot.SetXYPlotParamDraw(sParamNameX, sParamNameY, arrNoFiltersIndexs, arrNoFiltersXVals, arrNoFiltersYVals, arrFiltersIndexs, arrFiltersXVals, arrFiltersYVals, iSelIndex, arrParetoPoints, null, sXFormat, sYFormat);
        }

        /// <summary>
        /// Находит максимальные и минимальные значения обеих целевых функций
        /// </summary>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="iParYIndex">Индекс параметра по оси "Y"</param>
        /// <param name="bShowParetoRangeOnly">Показывать только данные в области не хуже Парето</param>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="arrParetoIndexs">Индексы Паретовских решений</param>
        /// <param name="dblParetoXMax">Возвращаемое значение максимальной X - координаты</param>
        /// <param name="dblParetoXMin">Возвращаемое значение минимальной X - координаты</param>
        /// <param name="dblParetoYMax">Возвращаемое значение максимальной Y - координаты</param>
        /// <param name="dblParetoYMin">Возвращаемое значение минимальной Y - координаты</param>
        /// <returns>Признак успешного вычисления</returns>
        private bool FindParetoMinMax(int iParXIndex, int iParYIndex, bool bShowParetoRangeOnly
                                    , nmTaskInfo nmtiItem, int[] arrParetoIndexs
                                    , out double dblParetoXMax, out double dblParetoXMin
                                    , out double dblParetoYMax, out double dblParetoYMin
                                    ) {
            // Computes the bounding box of the Pareto points on the X and Y parameters. All four
            // outputs start NaN and stay NaN when the method returns false: no task, range
            // limiting off, or no Pareto points. arrParetoIndexs holds one-based point numbers,
            // hence CalcProtocol[iIndex - 1]. An axis index of 0 is not measured, and a string
            // value skips the rest of that point, its Y included.
            dblParetoXMax = dblParetoXMin = dblParetoYMax = dblParetoYMin = double.NaN;
            if (nmtiItem == null) {
                return false;
            }
            if (!bShowParetoRangeOnly) {
                return false;
            }
            if (arrParetoIndexs == null || arrParetoIndexs.Length == 0) {
                return false;
            }
            foreach (int iIndex in arrParetoIndexs) {
                nmCalcProtocolPoint cpntI = nmtiItem.CalcProtocol[iIndex - 1];
                if (iParXIndex > 0) {
                    object oXVal = cpntI.GetValByIndex(iParXIndex - 1);
                    if (oXVal is string) {
                        continue;
                    }
                    double dblXVal = (double)oXVal;
                    // A NaN max marks that no value has been seen, so the first number sets both
                    // min and max; after that else-if is enough because a value above the max
                    // cannot also be below the min.
                    if (double.IsNaN(dblParetoXMax)) {
                        dblParetoXMin = dblParetoXMax = dblXVal;
                    } else {
                        if (dblParetoXMax < dblXVal) {
                            dblParetoXMax = dblXVal;
                        } else if (dblParetoXMin > dblXVal) {
                            dblParetoXMin = dblXVal;
                        }
                    }
                }
                if (iParYIndex > 0) {
                    object oYVal = cpntI.GetValByIndex(iParYIndex - 1);
                    if (oYVal is string) {
                        continue;
                    }
                    double dblYVal = (double)oYVal;
                    if (double.IsNaN(dblParetoYMax)) {
                        dblParetoYMin = dblParetoYMax = dblYVal;
                    } else {
                        if (dblParetoYMax < dblYVal) {
                            dblParetoYMax = dblYVal;
                        } else if (dblParetoYMin > dblYVal) {
                            dblParetoYMin = dblYVal;
                        }
                    }
                }
            }
            return true;
        }

        private bool FindParetoMinMax(List<int> param_index, bool bShowParetoRangeOnly
                                    , nmTaskInfo nmtiItem, int[] arrParetoIndexs
                                    , Dictionary<int, double> min
                                    , Dictionary<int, double> max
                                    ) {
            // Adds per-parameter min and max over the Pareto points under each key from
            // param_index, which are one-based; key 0 gets NaN because row numbers are not
            // measured. Returns false and adds nothing when there is no task, the flag is off or
            // there are no Pareto points. A key appearing twice in param_index makes
            // Dictionary.Add throw.
            if (nmtiItem == null) {
                return false;
            }
            if (!bShowParetoRangeOnly) {
                return false;
            }
            if (arrParetoIndexs == null || arrParetoIndexs.Length == 0) {
                return false;
            }
            foreach (int cur_index in param_index) {
                double dblXVal = double.NaN;
                double dblXVal_min = double.NaN;
                foreach (int iIndex in arrParetoIndexs) {
                    nmCalcProtocolPoint cpntI = nmtiItem.CalcProtocol[iIndex - 1];
                    if (cur_index > 0) {
                        object oXVal = cpntI.GetValByIndex(cur_index - 1);
                        if (oXVal is string) {
                            continue;
                        }
                        double dblCurVal = (double)oXVal;
                        if (double.IsNaN(dblXVal)) {
                            dblXVal_min = dblXVal = dblCurVal;
                        } else {
                            if (dblXVal < dblCurVal) {
                                dblXVal = dblCurVal;
                            } else if (dblXVal_min > dblCurVal) {
                                dblXVal_min = dblCurVal;
                            }
                        }
                    }
                }
                min.Add(cur_index, dblXVal_min);
                max.Add(cur_index, dblXVal);
            }
            return true;
        }

        /// <summary>
        /// Picks the Pareto point numbers for iDrawIterNum and then measures them. With a single
        /// objective the set is just the last row of that objective's improvement list, as a point
        /// number. Otherwise iteration 0 counts as 1, an iteration within range is read from the
        /// dynamic list, which is collected first if the iteration is missing, unless the task has
        /// fewer than two objectives, in which case the set stays empty.
        /// </summary>
        private void FindParetoMinMax(List<int> param_index, nmTaskInfo nmtiItem, int iDrawIterNum, Dictionary<int, double> min, Dictionary<int, double> max) {
            int[] arrParetoIndexs;
            arrParetoIndexs = new int[] { };
            nmCollection nmObj = nmProjInfoCls.GetTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask);
            if (nmObj.Count == 1) {
                List<int> iFiltered = new List<int>();
                m_ProjInfo.FillRowIndexLists_ObjImpr(nmObj.Item(0), iDrawIterNum, iFiltered, null);
                if (iFiltered.Count > 0) {
                    arrParetoIndexs = new int[] { iFiltered[iFiltered.Count - 1] + 1 }; //Преобразуем в номер точки а не индекс
                }
            } else {
                if (nmtiItem != null) {
                    if (iDrawIterNum == 0) {
                        iDrawIterNum = 1;
                    }

                    if (iDrawIterNum > 0 && iDrawIterNum <= nmtiItem.CurrentLastIterationIndex) {
                        bool bTwoDimension = false;
                        if (!nmtiItem.ParetoDynamicList.IterationExists(iDrawIterNum)) {
                            bTwoDimension = nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask) < 2;
                            if (!bTwoDimension) {
                                nmtiItem.ParetoDynamicList.Collect();
                            }
                        }
                        if (!bTwoDimension) {
                            arrParetoIndexs = nmtiItem.ParetoDynamicList[iDrawIterNum - 1].Data.ToArray();
                        }
                    }
                }
            }
            FindParetoMinMax(param_index, true, nmtiItem, arrParetoIndexs, min, max);
        }


        /// <summary>
        /// Подготовка данных для точечного графика.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="iParYIndex">Индекс параметра по оси "Y"</param>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="arrUseIndexs">Индексы записей</param>
        /// <param name="bXLog">Логарифмическая шкала по оси "X"</param>
        /// <param name="bYLog">Логарифмическая шкала по оси "Y"</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        /// <param name="xypPlot">Параметры отображения точечного графика</param>
        /// <param name="iDrawIterNum">Номер выбранной итерации для 219 таблиц</param>
        /// <param name="bShowParetoRangeOnly">Показывать только данные в области не хуже Парето</param>
        private void PrepareXYPlotData(
                string sParamNameX, string sParamNameY
            , int iParXIndex, int iParYIndex
            , nmTaskInfo nmtiItem
            , int[] arrUseIndexs
            , bool bXLog, bool bYLog
            , int iSelIndex
            , bool bShowFiltered
            , ref XYPlot xypPlot
            , int iDrawIterNum
            , bool bShowParetoRangeOnly
        ) {
            // Task version used for single XY plots and matrix cells. It chooses Pareto point
            // numbers as FindParetoMinMax(List...) does, except that DataSetType All takes every
            // row in arrUseIndexs shifted to one-based. With bShowParetoRangeOnly, rows whose X or
            // Y falls outside the Pareto bounding box are left out entirely instead of moving to
            // the filtered arrays. Afterwards the bottom and left axes get task bounds, filter
            // bounds and criteria label style for the chosen parameters.
            int[] arrNoFiltersIndexs = null;
            double[] arrNoFiltersXVals = null;
            double[] arrNoFiltersYVals = null;
            int[] arrFiltersIndexs = null;
            double[] arrFiltersXVals = null;
            double[] arrFiltersYVals = null;

            ArrayList arrNoFiltersIndexsCln = new ArrayList();
            ArrayList arrNoFiltersXValsCln = new ArrayList();
            ArrayList arrNoFiltersYValsCln = new ArrayList();
            ArrayList arrFiltersIndexsCln = new ArrayList();
            ArrayList arrFiltersXValsCln = new ArrayList();
            ArrayList arrFiltersYValsCln = new ArrayList();

            int[] arrParetoIndexs = new int[] { };
            nmCollection nmObj = nmProjInfoCls.GetTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask);
            if (nmObj.Count == 1) {
                List<int> iFiltered = new List<int>();
                m_ProjInfo.FillRowIndexLists_ObjImpr(nmObj.Item(0), iDrawIterNum, iFiltered, null);
                if (iFiltered.Count > 0) {
                    arrParetoIndexs = new int[] { iFiltered[iFiltered.Count - 1] + 1 }; //Преобразуем в номер точки а не индекс
                }
            } else {
                if (nmtiItem != null) {
                    if (iDrawIterNum == 0) {
                        iDrawIterNum = 1;
                    }

                    if (iDrawIterNum > 0 && iDrawIterNum <= nmtiItem.CurrentLastIterationIndex) {
                        if (nmGraphDataSetType.All == m_xypPlot.m_XYPlotSettings.DataSetType) {
                            // Copied through a List so the increment below does not change the
                            // caller's arrUseIndexs.
                            arrParetoIndexs = arrUseIndexs == null ? new List<int>().ToArray() : new List<int>(arrUseIndexs).ToArray();
                            for (int iarrParetoIndex = 0; iarrParetoIndex < arrParetoIndexs.Length; iarrParetoIndex++) {
                                arrParetoIndexs[iarrParetoIndex]++;
                            }
                        } else {
                            bool bTwoDimension = false;
                            if (!nmtiItem.ParetoDynamicList.IterationExists(iDrawIterNum)) {
                                bTwoDimension = nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask) < 2;
                                if (!bTwoDimension) {
                                    nmtiItem.ParetoDynamicList.Collect();
                                }
                            }
                            if (!bTwoDimension) {
                                arrParetoIndexs = nmtiItem.ParetoDynamicList[iDrawIterNum - 1].Data.ToArray();
                            }
                        }
                    }
                }
            }
            double dblParetoXMax, dblParetoXMin, dblParetoYMax, dblParetoYMin;
            FindParetoMinMax(iParXIndex, iParYIndex, bShowParetoRangeOnly
                            , nmtiItem, arrParetoIndexs
                            , out dblParetoXMax, out dblParetoXMin
                            , out dblParetoYMax, out dblParetoYMin
            );

            int i = 0;
            if (nmtiItem != null && arrUseIndexs != null) {
                for (int iIndex = 0; iIndex < arrUseIndexs.Length; iIndex++) {
                    i = arrUseIndexs[iIndex];
                    nmCalcProtocolPoint cpntI = nmtiItem.CalcProtocol[i];
                    object oXVal = (iParXIndex == 0 ? (object)(i + 1) : cpntI.GetValByIndex(iParXIndex - 1));
                    object oYVal = (iParYIndex == 0 ? (object)(i + 1) : cpntI.GetValByIndex(iParYIndex - 1));
                    if (
                        (oXVal != null && oYVal != null)
                        && CheckValueToAbnormal(oXVal) && CheckValueToAbnormal(oYVal)
                    ) {
                        // Bounds are tested as !(v > max) and !(v < min), so a NaN bound, meaning
                        // no Pareto value on that axis, lets the point through. The index > 0
                        // tests come first, so the boxed int row number of axis 0 is never unboxed
                        // as double. Example: Pareto X range 2..5 drops a row with x = 6.
                        if (!bShowParetoRangeOnly || arrParetoIndexs.Length <= 0 || ((iParXIndex <= 0 || (!((double)oXVal > dblParetoXMax) && !((double)oXVal < dblParetoXMin)))
                            && (iParYIndex <= 0 || (!((double)oYVal > dblParetoYMax) && !((double)oYVal < dblParetoYMin))))
                            ) {
                            // A row whose cpntI or Protocol is null skips the filter test and is
                            // kept among the shown points.
                            if (
                                nmtiItem.Filter != null && cpntI != null && cpntI.Protocol != null
                                && !nmtiItem.Filter.IsPntInFilterBound(cpntI.Protocol, nmtiItem.AccuracyOfConstraintsObjective)
                            ) {
                                arrFiltersIndexsCln.Add(i);
                                arrFiltersXValsCln.Add(oXVal);
                                arrFiltersYValsCln.Add(oYVal);
                            } else {
                                arrNoFiltersIndexsCln.Add(i);
                                arrNoFiltersXValsCln.Add(oXVal);
                                arrNoFiltersYValsCln.Add(oYVal);
                            }
                        }
                    }
                }
            }

            if (arrNoFiltersIndexsCln.Count > 0) {
                arrNoFiltersIndexs = new int[arrNoFiltersIndexsCln.Count];
                arrNoFiltersXVals = new double[arrNoFiltersXValsCln.Count];
                arrNoFiltersYVals = new double[arrNoFiltersYValsCln.Count];
                for (i = 0; i < arrNoFiltersIndexsCln.Count; i++) {
                    try {
                        double oXVal = Convert.ToDouble(arrNoFiltersXValsCln[i]);
                        double oYVal = Convert.ToDouble(arrNoFiltersYValsCln[i]);
                        arrNoFiltersIndexs[i] = (int)arrNoFiltersIndexsCln[i];
                        arrNoFiltersXVals[i] = oXVal;
                        arrNoFiltersYVals[i] = oYVal;
                    } catch { }
                }
            }

            if (arrFiltersIndexsCln.Count > 0) {
                arrFiltersIndexs = new int[arrFiltersIndexsCln.Count];
                arrFiltersXVals = new double[arrFiltersXValsCln.Count];
                arrFiltersYVals = new double[arrFiltersYValsCln.Count];
                for (i = 0; i < arrFiltersIndexsCln.Count; i++) {
                    try {
                        double oXVal = Convert.ToDouble(arrFiltersXValsCln[i]);
                        double oYVal = Convert.ToDouble(arrFiltersYValsCln[i]);
                        arrFiltersIndexs[i] = (int)arrFiltersIndexsCln[i];
                        arrFiltersXVals[i] = oXVal;
                        arrFiltersYVals[i] = oYVal;
                    } catch { }
                }
            }

            xypPlotScaleReset(xypPlot, bXLog, bYLog);
            xypPlot.m_bShowFiltered = bShowFiltered;

            int index = iParXIndex;
            string sXFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");
            index = iParYIndex;
            string sYFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");

            nmAxis nmaX = xypPlot.m_XYPlotSettings.Axises.nmaBottom;
            nmAxis nmaY = xypPlot.m_XYPlotSettings.Axises.nmaLeft;
            // Bounds are filled only for axes whose settings ask to draw them, using the
            // zero-based parameter index, the axis index minus one.
            if (nmtiItem != null && nmaX.TaskBounds.DrawBound) {
                nmtiItem.InitAxisTaskBoundByParamIndex(iParXIndex - 1, ref nmaX.TaskBounds);
            }
            if (nmtiItem != null && nmaY.TaskBounds.DrawBound) {
                nmtiItem.InitAxisTaskBoundByParamIndex(iParYIndex - 1, ref nmaY.TaskBounds);
            }
            if (nmtiItem != null && nmaX.FilterBounds.DrawBound) {
                nmtiItem.InitAxisFilterBoundByParamIndex(iParXIndex - 1, ref nmaX.FilterBounds);
            }
            if (nmtiItem != null && nmaY.FilterBounds.DrawBound) {
                nmtiItem.InitAxisFilterBoundByParamIndex(iParYIndex - 1, ref nmaY.FilterBounds);
            }

            // A label set to anything other than the default criteria style is replaced by the
            // task's own choice for that parameter; a default setting is left alone.
            if (nmaX.Label.CriterShow != CriterShowType.по_умолчанию && nmtiItem != null) {
                nmaX.Label.CriterShow = nmtiItem.GetCriterShowTypeByParamIndex(iParXIndex - 1);
            }
            if (nmaY.Label.CriterShow != CriterShowType.по_умолчанию && nmtiItem != null) {
                nmaY.Label.CriterShow = nmtiItem.GetCriterShowTypeByParamIndex(iParYIndex - 1);
            }

            // An empty Pareto set is passed on as null.
            xypPlot.SetXYPlotParamDraw(sParamNameX, sParamNameY, arrNoFiltersIndexs, arrNoFiltersXVals, arrNoFiltersYVals, arrFiltersIndexs, arrFiltersXVals, arrFiltersYVals, iSelIndex, arrParetoIndexs.Length > 0 ? arrParetoIndexs : null, null, sXFormat, sYFormat);
        }

        /// <summary>
        /// Подготовка данных для гистограммы.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="arrUseIndexs">Индексы записей</param>
        /// <param name="bPercent">В долях или абсолютное значение</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        /// <param name="HistPlot">Параметры отображения гистограммы</param>
        private void PrepareHistPlotData(
                string sParamNameX, string sParamNameY
            , int iParXIndex
            , nmTaskInfo nmtiItem
            , int[] arrUseIndexs
            , bool bPercent
            , int iSelIndex
            , bool bShowFiltered
            , ref HistPlot HistPlot
        ) {
            // Task version of the histogram collection: reads zero-based parameter iParXIndex from
            // the CalcProtocol rows in arrUseIndexs only and takes limits from the task's filter.
            // A null arrUseIndexs gives an empty histogram here, whereas the protocol version
            // treats null as all rows.
            int[] res_idx = null;
            double[] res_val = null;
            int[] res_idxFlt = null;
            double[] res_valFlt = null;

            ArrayList arrCurIndexs = new ArrayList();
            ArrayList arrCurVals = new ArrayList();
            int i = 0;
            if (nmtiItem != null && arrUseIndexs != null) {
                for (int iIndex = 0; iIndex < arrUseIndexs.Length; iIndex++) {
                    i = arrUseIndexs[iIndex];
                    object objVal = nmtiItem.CalcProtocol[i].GetValByIndex(iParXIndex);
                    if (objVal != null && CheckValueToAbnormal(objVal)) {
                        arrCurIndexs.Add(i);
                        arrCurVals.Add(objVal);
                    }
                }
            }
            if (arrCurIndexs.Count > 0) {
                res_idx = new int[arrCurIndexs.Count];
                res_val = new double[arrCurIndexs.Count];
                for (i = 0; i < arrCurIndexs.Count; i++) {
                    try {
                        double val = Convert.ToDouble(arrCurVals[i]);
                        res_idx[i] = (int)arrCurIndexs[i];
                        res_val[i] = val;
                    } catch { }
                }
            }
            HistPlot.m_bPercent = bPercent;
            HistPlot.m_bShowFiltered = bShowFiltered;
            int index = iParXIndex + 1;
            string sFormat = (m_sFormats != null && m_sFormats.Length > index && index >= 0 && m_sFormats[index] != null ? m_sFormats[index] : "");
            HistPlot.SetHistPlotParamDraw(sParamNameX, sParamNameY, res_idx, res_val, res_idxFlt, res_valFlt, iSelIndex, sFormat);
            // Only Count > 0 is checked before m_FilterSettings[iParXIndex] is read, so the task
            // filter must hold an entry for each parameter index used here.
            if (
                iParXIndex >= 0 && nmtiItem != null
                && nmtiItem.Filter != null
                && nmtiItem.Filter.m_FilterSettings != null
                && ((CollectionBase)nmtiItem.Filter.m_FilterSettings).Count > 0
            ) {
                HistPlot.SetFilterBounds(
                    false, nmtiItem.Filter.m_FilterSettings[iParXIndex].bLimitLower, nmtiItem.Filter.m_FilterSettings[iParXIndex].dLimitLower,
                    false, nmtiItem.Filter.m_FilterSettings[iParXIndex].bLimitUpper, nmtiItem.Filter.m_FilterSettings[iParXIndex].dLimitUpper
                );
            }
        }

        /// <summary>
        /// Установка задачи, для которой будет строиться график критериальных параметров.
        /// </summary>
        /// <param name="nmtiItem">Структура задачи</param>
        /// <param name="arrIndexs">Индексы точек в задаче nmtiItem работающие в данном графике</param>
        /// <param name="iDrawIterNum">Номер выбранной итерации для 219 таблиц</param>
        public void SetCriterParamDraw(nmTaskInfo nmtiItem, int[] arrIndexs, int iDrawIterNum) {
            // Gathers per-criterion min and max for the criteria plot from
            // m_ProjInfo.Tasks.SelectedTask. Criteria are the output and synthetic parameters that
            // are not observable, outputs first, then synthetics, and AddCrtArr receives both
            // index lists in that order so positions in arrMaxMinData line up. Values come from
            // the rows in arrIndexs, or from all rows when it is null; abnormal values are
            // skipped.
            nmTaskInfo nmtiItemLoc = m_ProjInfo.Tasks.SelectedTask;
            if (nmtiItemLoc == null) {
                return;
            }

            ArrayList arrInd = new ArrayList();
            //Выбор индексов Max- и Min- параметров
            foreach (nmProjInfo.nmOutTaskParamInfo tpi in nmtiItemLoc.OutParams) {
                if (tpi.Type != nmProjInfo.nmOutTaskParamType.nmOTPTObservable) {
                    arrInd.Add(nmtiItemLoc.OutParams.IndexOf(tpi));
                }
            }
            ArrayList arrSinthInd = new ArrayList();
            foreach (nmProjInfo.nmSyntheticTaskParamInfo tpi in nmtiItemLoc.SyntheticParams) {
                if (tpi.Type != nmProjInfo.nmSyntheticTaskParamType.nmSTPTObservable) {
                    arrSinthInd.Add(nmtiItemLoc.SyntheticParams.IndexOf(tpi));
                }
            }
            //Если нет Max- и Min- параметров - выходим
            int arrIndLen = arrInd.Count + arrSinthInd.Count;
            // With no criteria the method returns before AddCrtArr, so the criteria plot keeps its
            // previous data.
            if (arrIndLen <= 0) {
                return;
            }
            Crtiteria[] arrMaxMinData = new Crtiteria[arrIndLen];

            int iArr = 0;
            //Протокол расчета
            nmCalcProtocolPointCln cpt = new nmCalcProtocolPointCln();
            if (nmtiItemLoc != null) {
                cpt = nmtiItemLoc.CalcProtocol;
                for (int i = 0; i < arrInd.Count; i++) {
                    int iParIndex = (int)arrInd[i];
                    nmOutTaskParamInfo tpiLoc = nmtiItemLoc.OutParams.Item(iParIndex);
                    nmFileParamInfo fpi = m_ProjInfo.IdToFileParam(tpiLoc.RefID);
                    // Every 'f' in the grid column format becomes 'g', so a format like f3 would
                    // become g3.
                    arrMaxMinData[iArr].sFormat = nmProjGridHelper.GetGridFormatColumn(fpi, false).Replace('f', 'g');
                    arrMaxMinData[iArr].sName = m_ProjInfo.IdToFileParamName(tpiLoc.RefID);
                    // Starting max at double.MinValue, the most negative double, and min at
                    // double.MaxValue lets the first valid value replace both; a criterion with no
                    // valid value keeps these extremes.
                    arrMaxMinData[iArr].dMaxVal = double.MinValue;
                    arrMaxMinData[iArr].dMinVal = double.MaxValue;
                    // Minimax parameters are marked Min and all others Max.
                    arrMaxMinData[iArr].cmmType = (tpiLoc.Type == nmOutTaskParamType.nmOTPTMinimax ? CrtiteriaMinMax.Min : CrtiteriaMinMax.Max);
                    if (arrIndexs == null) {
                        for (int j = 0; j < ((CollectionBase)cpt).Count; j++) {
                            nmCalcProtocolPoint cProtPoint = cpt[j];
                            // The value passes CheckValueToAbnormal and is then unboxed with
                            // (double), so it must be stored as a double.
                            if (CheckValueToAbnormal(cProtPoint.Protocol.OutParams[iParIndex])) {
                                if ((double)cProtPoint.Protocol.OutParams[iParIndex] < arrMaxMinData[iArr].dMinVal) {
                                    arrMaxMinData[iArr].dMinVal = (double)cProtPoint.Protocol.OutParams[iParIndex];
                                }
                                if ((double)cProtPoint.Protocol.OutParams[iParIndex] > arrMaxMinData[iArr].dMaxVal) {
                                    arrMaxMinData[iArr].dMaxVal = (double)cProtPoint.Protocol.OutParams[iParIndex];
                                }
                            }
                        }
                    } else {
                        for (int j = 0; j < arrIndexs.Length; j++) {
                            nmCalcProtocolPoint cpntI = nmtiItemLoc.CalcProtocol[arrIndexs[j]];
                            if (CheckValueToAbnormal(cpntI.Protocol.OutParams[iParIndex])) {
                                if ((double)cpntI.Protocol.OutParams[iParIndex] < arrMaxMinData[iArr].dMinVal) {
                                    arrMaxMinData[iArr].dMinVal = (double)cpntI.Protocol.OutParams[iParIndex];
                                }
                                if ((double)cpntI.Protocol.OutParams[iParIndex] > arrMaxMinData[iArr].dMaxVal) {
                                    arrMaxMinData[iArr].dMaxVal = (double)cpntI.Protocol.OutParams[iParIndex];
                                }
                            }
                        }
                    }

                    iArr++;
                }

                for (int i = 0; i < arrSinthInd.Count; i++) {
                    int iParIndex = (int)arrSinthInd[i];
                    nmSyntheticTaskParamInfo tpiLoc = nmtiItemLoc.SyntheticParams.Item(iParIndex);
                    // Synthetic parameters have no file parameter, so their format is empty and
                    // their name is the synthetic parameter's own.
                    arrMaxMinData[iArr].sFormat = "";
                    arrMaxMinData[iArr].sName = tpiLoc.Name;
                    arrMaxMinData[iArr].dMaxVal = double.MinValue;
                    arrMaxMinData[iArr].dMinVal = double.MaxValue;
                    arrMaxMinData[iArr].cmmType = (tpiLoc.Type == nmSyntheticTaskParamType.nmSTPTMinimax ? CrtiteriaMinMax.Min : CrtiteriaMinMax.Max);
                    if (arrIndexs == null) {
                        for (int j = 0; j < ((CollectionBase)cpt).Count; j++) {
                            nmCalcProtocolPoint cProtPoint = cpt[j];
                            if (CheckValueToAbnormal(cProtPoint.Protocol.SyntheticParams[iParIndex])) {
                                if ((double)cProtPoint.Protocol.SyntheticParams[iParIndex] < arrMaxMinData[iArr].dMinVal) {
                                    arrMaxMinData[iArr].dMinVal = (double)cProtPoint.Protocol.SyntheticParams[iParIndex];
                                }
                                if ((double)cProtPoint.Protocol.SyntheticParams[iParIndex] > arrMaxMinData[iArr].dMaxVal) {
                                    arrMaxMinData[iArr].dMaxVal = (double)cProtPoint.Protocol.SyntheticParams[iParIndex];
                                }
                            }
                        }
                    } else {
                        for (int j = 0; j < arrIndexs.Length; j++) {
                            nmCalcProtocolPoint cpntI = nmtiItemLoc.CalcProtocol[arrIndexs[j]];
                            if (CheckValueToAbnormal(cpntI.Protocol.SyntheticParams[iParIndex])) {
                                if ((double)cpntI.Protocol.SyntheticParams[iParIndex] < arrMaxMinData[iArr].dMinVal) {
                                    arrMaxMinData[iArr].dMinVal = (double)cpntI.Protocol.SyntheticParams[iParIndex];
                                }
                                if ((double)cpntI.Protocol.SyntheticParams[iParIndex] > arrMaxMinData[iArr].dMaxVal) {
                                    arrMaxMinData[iArr].dMaxVal = (double)cpntI.Protocol.SyntheticParams[iParIndex];
                                }
                            }
                        }
                    }

                    iArr++;
                }
            }
            _crtPlot.AddCrtArr(arrMaxMinData, nmtiItemLoc, arrInd, arrSinthInd);
        }

        /// <summary>
        /// Установка параметров для точечного графика (без привязкой к протоколу).
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="iParYIndex">Индекс параметра по оси "Y"</param>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="arrIndexs">Индексы записей</param>
        /// <param name="bXLog">Логарифмическая шкала по оси "X"</param>
        /// <param name="bYLog">Логарифмическая шкала по оси "Y"</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        /// <param name="iDrawIterNum">Номер выбранной итерации для 219 таблиц</param>
        /// <param name="bShowParetoRangeOnly">Показывать только данные в области не хуже Парето</param>
        public void SetXYPlotParamDraw(string sParamNameX, string sParamNameY, int iParXIndex, int iParYIndex, nmTaskInfo nmtiItem, int[] arrIndexs, bool bXLog, bool bYLog, int iSelIndex, bool bShowFiltered, int iDrawIterNum, bool bShowParetoRangeOnly) {
            // Returns without touching the plot until SetPrjInfo has been called; the data goes
            // into m_xypPlot, the single-plot instance, not a matrix cell.
            if (m_ProjInfo == null) {
                return;
            }
            PrepareXYPlotData(sParamNameX, sParamNameY, iParXIndex, iParYIndex, nmtiItem, arrIndexs, bXLog, bYLog, iSelIndex, bShowFiltered, ref m_xypPlot, iDrawIterNum, bShowParetoRangeOnly);
        }

        /// <summary>
        /// Установка параметров для гистограммы.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="nmtiItem">Проект</param>
        /// <param name="arrIndexs">Индексы записей</param>
        /// <param name="bPercent">В долях или абсолютное значение</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        public void SetHistPlotParamDraw(string sParamNameX, string sParamNameY, int iParXIndex, nmTaskInfo nmtiItem, int[] arrIndexs, bool bPercent, int iSelIndex, bool bShowFiltered) {
            // Same guard as the XY setter; the data goes into m_HistPlot.
            if (m_ProjInfo == null) {
                return;
            }
            PrepareHistPlotData(sParamNameX, sParamNameY, iParXIndex, nmtiItem, arrIndexs, bPercent, iSelIndex, bShowFiltered, ref m_HistPlot);
        }

        /// <summary>
        /// Starts the matrix build on a new thread and returns it so the caller can wait for or
        /// cancel it. The grid is cleared first, so an early return also leaves no old matrix. At
        /// least two named GraphParam entries are required. The thread's culture is a copy of the
        /// caller's with '.' as decimal separator, which affects number parsing and formatting on
        /// it.
        /// </summary>
        public System.Threading.Thread SetMatrixPlotParamDraw(object[] arrMatrixParamNames, int[] arriMatrixParamIndexes, nmTaskInfo nmtiItem, int[] arrIndexs, bool bPercent, bool bXLog, bool bYLog, bool bShowFiltered, int iDrawIterNum, bool bShowParetoRangeOnly) {
            m_MatrixPlot._arrGraphs = null;
            if (m_ProjInfo == null) {
                return null;
            }

            if (arrMatrixParamNames == null || arrMatrixParamNames.GetLength(0) == 0) {
                return null;
            }

            if (arriMatrixParamIndexes == null || arriMatrixParamIndexes.GetLength(0) == 0) {
                return null;
            }

            if (CalcMatrixNameCount(arrMatrixParamNames) < 2) {
                return null;
            }

            // The parameters travel as a struct boxed into the ParameterizedThreadStart argument.
            SetMatrixPlotThreadFuncParams sm;
            sm.m_arrMatrixParamNames = arrMatrixParamNames;
            sm.m_arriMatrixParamIndexes = arriMatrixParamIndexes;
            sm.nmtiItem = nmtiItem;
            sm.arrIndexs = arrIndexs;
            sm.bPercent = bPercent;
            sm.bXLog = bXLog;
            sm.bYLog = bYLog;
            sm.bShowFiltered = bShowFiltered;
            sm.iDrawIterNum = iDrawIterNum;
            sm.bShowParetoRangeOnly = bShowParetoRangeOnly;
            System.Threading.Thread setMatrixPlotThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SetMatrixPlotParamDrawThreadedFunc)) {
                Name = "SetMatrixPlotParamDraw thread"
            };
            System.Globalization.CultureInfo ci = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            ci.NumberFormat.NumberDecimalSeparator = ".";
            setMatrixPlotThread.CurrentCulture = ci;
            setMatrixPlotThread.Start(sm);
            return setMatrixPlotThread;
        }

        /// <summary>
        /// Boxed once when passed to Thread.Start; the worker unboxes its own copy, so the arrays
        /// are shared with the caller by reference while the flags are not.
        /// </summary>
        private struct SetMatrixPlotThreadFuncParams {
            public object[] m_arrMatrixParamNames;
            public int[] m_arriMatrixParamIndexes;
            public nmTaskInfo nmtiItem;
            public int[] arrIndexs;
            public bool bPercent;
            public bool bXLog;
            public bool bYLog;
            public bool bShowFiltered;
            public int iDrawIterNum;
            public bool bShowParetoRangeOnly;
        }

        /// <summary>
        /// Worker entry point. A null task selects the protocol overload of
        /// SetMatrixPlotParamDrawInternal. Any exception is swallowed, and RaiseOnAfterDrawMatrix
        /// runs either way, so listeners get the completion event after a failure or a cancel too.
        /// </summary>
        public void SetMatrixPlotParamDrawThreadedFunc(object oParams) {
            if (oParams == null) {
                return;
            }
            try {
                SetMatrixPlotThreadFuncParams sm = (SetMatrixPlotThreadFuncParams)oParams;
                if (sm.nmtiItem == null) {
                    SetMatrixPlotParamDrawInternal(sm.m_arrMatrixParamNames, sm.m_arriMatrixParamIndexes, sm.arrIndexs, sm.bPercent, sm.bXLog, sm.bYLog, sm.bShowFiltered);
                } else {
                    SetMatrixPlotParamDrawInternal(sm.m_arrMatrixParamNames, sm.m_arriMatrixParamIndexes, sm.nmtiItem, sm.arrIndexs, sm.bPercent, sm.bXLog, sm.bYLog, sm.bShowFiltered, sm.iDrawIterNum, sm.bShowParetoRangeOnly);
                }
            } catch (Exception) { }
            RaiseOnAfterDrawMatrix();
        }

        /// <summary>
        /// Sets the flag the builder checks before each cell and cancels drawing in the matrix plot
        /// at once; the build itself stops at its next cell, not in the middle of one.
        /// </summary>
        public void CancelMatrixDataSet() {
            _bCancelMatrixDataSet = true;
            CancelMatrixDraw();
        }

        /// <summary>
        /// Copies of the last build request, written at the start of each build.
        /// </summary>
        private object[] _m_arrMatrixParamNames;
        private int[] _m_arriMatrixParamIndexes;
        private nmTaskInfo _m_nmtiItem;
        private int[] _arrIndexs;
        private bool _bPercent;
        private bool _bXLog;
        private bool _bYLog;
        private bool _bShowFiltered;
        /// <summary>
        /// Written by CancelMatrixDataSet, possibly from another thread, and read by the builder
        /// loop; each build resets it to false when it starts.
        /// </summary>
        private bool _bCancelMatrixDataSet;

        /// <summary>
        /// Fills an iDim × iDim grid: diagonal cells are histograms of parameter iX - 1, the others
        /// are XY plots of row parameter against column parameter with no selected point.
        /// _arrIndexGraphs records per cell either the histogram's parameter index or an
        /// XYGraphIndexs pair. Progress is raised before each cell, so 3 parameters give 9 cells
        /// reported as 0/9 up to 8/9. When all cells are done the matrix is asked to repaint its
        /// selection.
        /// </summary>
        private void SetMatrixPlotParamDrawInternal(object[] arrMatrixParamNames, int[] arriMatrixParamIndexes, nmTaskInfo nmtiItem, int[] arrIndexs, bool bPercent, bool bXLog, bool bYLog, bool bShowFiltered, int iDrawIterNum, bool bShowParetoRangeOnly) {

            _bCancelMatrixDataSet = false;
            _m_arrMatrixParamNames = arrMatrixParamNames;
            _m_arriMatrixParamIndexes = arriMatrixParamIndexes;
            _m_nmtiItem = nmtiItem;
            _arrIndexs = arrIndexs;
            _bPercent = bPercent;
            _bXLog = bXLog;
            _bYLog = bYLog;
            _bShowFiltered = bShowFiltered;
            int iDim = arriMatrixParamIndexes.Length;
            //Устанавливаем размерность матрицы
            m_MatrixPlot._arrGraphs = new nmBasePlot[iDim, iDim];
            //Устанавливаем размерность матрицы объектов для хранения индексов графиков
            m_MatrixPlot._arrIndexGraphs = new object[iDim, iDim];
            int iPos = 0;
            int iTop = iDim * iDim;
            for (int i = 0; i < iDim; i++) {
                for (int j = 0; j < iDim; j++) {
                    try {
                        // i and j select entries of arriMatrixParamIndexes; those values index
                        // arrMatrixParamNames and also serve as the XY axis indexes, where 0 means
                        // row number.
                        int iX = arriMatrixParamIndexes[i];
                        int iY = arriMatrixParamIndexes[j];
                        // On cancel both grids become null, and Indexs, IndexsFiltered and
                        // GetBackColor fall back to their null handling.
                        if (_bCancelMatrixDataSet) {
                            m_MatrixPlot._arrGraphs = null;
                            m_MatrixPlot._arrIndexGraphs = null;
                            CancelMatrixDraw();
                            return;
                        }
                        RaiseOnDrawMatrixProgress(iPos, iTop, nmMUISupportForm.nmGraphs_PrepareMatrixData_Text + iPos.ToString() + "/" + iTop.ToString() + ")...");
                        if (i == j) {
                            HistPlot hpLoc = new HistPlot();
                            PrepareHistPlotData(arrMatrixParamNames[iX] == null ? "" : arrMatrixParamNames[iX].ToString() //Параметр X. Т.к. Y=N/A
                                                , "" //Параметр Y
                                                , iX - 1 //Индекс параметра X
                                                , nmtiItem
                                                , arrIndexs //Индексы записей
                                                , bPercent //В долях или нет
                                                , -1 //Выбранная точка нет
                                                , bShowFiltered //Показывать фильтрованные точки
                                                , ref hpLoc
                                                );
                            //Заполняем матрицу отрисованных объектов
                            m_MatrixPlot._arrGraphs[i, j] = hpLoc;
                            //Заполянем матрицу индексов объектов на графиках
                            m_MatrixPlot._arrIndexGraphs[i, j] = iX - 1;
                        } else {
                            XYPlot xypLoc = new XYPlot();
                            PrepareXYPlotData(arrMatrixParamNames[iX] == null ? "" : arrMatrixParamNames[iX].ToString() //Параметр X
                                                , arrMatrixParamNames[iY] == null ? "" : arrMatrixParamNames[iY].ToString() //Параметр Y
                                                , iX //Индекс параметра X
                                                , iY //Индекс параметра Y
                                                , nmtiItem //Проект
                                                , arrIndexs //Индексы записей
                                                , bXLog //Логарифмическая шкала по X
                                                , bYLog //Логарифмическая шкала по Y
                                                , -1 //Выбранная точка - нет
                                                , bShowFiltered //Отфильтрованные точки
                                                , ref xypLoc
                                                , iDrawIterNum
                                                , bShowParetoRangeOnly//Показывать только данные в области не хуже Парето
                                                );
                            //Заполняем матрицу отрисованных объектов
                            m_MatrixPlot._arrGraphs[i, j] = xypLoc;
                            XYGraphIndexs tmpGI;
                            tmpGI.iX = iX;
                            tmpGI.iY = iY;
                            //Заполянем матрицу индексов объектов на графиках
                            m_MatrixPlot._arrIndexGraphs[i, j] = tmpGI;
                        }
                    } catch (Exception eX) {
                        // Any cell failure is wrapped with the method name and rethrown, ending
                        // the whole build after the finally counts the cell; the worker function
                        // swallows it.
                        throw new Exception("SetMatrixPlotParamDrawInternal: " + eX.Message, eX);
                    } finally {
                        iPos++;
                    }
                }
            }
            m_MatrixPlot.RaiseOnRepaintNeedByCurrentSelection();
        }

        /// <summary>
        /// Установка параметров для точечного графика (без привязкой к протоколу).
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="iParYIndex">Индекс параметра по оси "Y"</param>
        /// <param name="arrIndexs">Индексы записей</param>
        /// <param name="bXLog">Логарифмическая шкала по оси "X"</param>
        /// <param name="bYLog">Логарифмическая шкала по оси "Y"</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        public void SetXYPlotParamDraw(string sParamNameX, string sParamNameY, int iParXIndex, int iParYIndex, int[] arrIndexs, bool bXLog, bool bYLog, int iSelIndex, bool bShowFiltered) {
            if (m_ProjInfo == null) {
                return;
            }
            PrepareXYPlotData(sParamNameX, sParamNameY, iParXIndex, iParYIndex, arrIndexs, bXLog, bYLog, iSelIndex, bShowFiltered, ref m_xypPlot);
            nmThreadHlpr.GCCollect();
        }

        /// <summary>
        /// Установка параметров для гистограммы.
        /// </summary>
        /// <param name="sParamNameX">Наименование параметра по оси "X"</param>
        /// <param name="sParamNameY">Наименование параметра по оси "Y"</param>
        /// <param name="iParXIndex">Индекс параметра по оси "X"</param>
        /// <param name="arrIndexs">Индексы записей</param>
        /// <param name="bPercent">В долях или абсолютное значение</param>
        /// <param name="iSelIndex">Индекс записи для выделения точки</param>
        /// <param name="bShowFiltered">Отображать отфильтрованные точки</param>
        public void SetHistPlotParamDraw(string sParamNameX, string sParamNameY, int iParXIndex, int[] arrIndexs, bool bPercent, int iSelIndex, bool bShowFiltered) {
            if (m_ProjInfo == null) {
                return;
            }
            PrepareHistPlotData(sParamNameX, sParamNameY, iParXIndex, arrIndexs, bPercent, iSelIndex, bShowFiltered, ref m_HistPlot);
            nmThreadHlpr.GCCollect();
        }

        /// <summary>
        /// Protocol counterpart of the task overload: the struct carries a null task, which routes
        /// the worker to the protocol builder, with no iteration and no Pareto range limiting.
        /// </summary>
        public System.Threading.Thread SetMatrixPlotParamDraw(object[] arrMatrixParamNames, int[] arriMatrixParamIndexes, int[] arrIndexs, bool bPercent, bool bXLog, bool bYLog, bool bShowFiltered) {
            m_MatrixPlot._arrGraphs = null;
            if (m_ProjInfo == null) {
                return null;
            }

            if (arrMatrixParamNames == null || arrMatrixParamNames.GetLength(0) == 0) {
                return null;
            }

            if (arriMatrixParamIndexes == null || arriMatrixParamIndexes.GetLength(0) == 0) {
                return null;
            }

            if (CalcMatrixNameCount(arrMatrixParamNames) < 2) {
                return null;
            }

            SetMatrixPlotThreadFuncParams sm;
            sm.m_arrMatrixParamNames = arrMatrixParamNames;
            sm.m_arriMatrixParamIndexes = arriMatrixParamIndexes;
            sm.nmtiItem = null;
            sm.arrIndexs = arrIndexs;
            sm.bPercent = bPercent;
            sm.bXLog = bXLog;
            sm.bYLog = bYLog;
            sm.bShowFiltered = bShowFiltered;
            sm.iDrawIterNum = -1;
            sm.bShowParetoRangeOnly = false;
            System.Threading.Thread setMatrixPlotThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(SetMatrixPlotParamDrawThreadedFunc)) {
                Name = "SetMatrixPlotParamDraw thread"
            };
            System.Globalization.CultureInfo ci = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            ci.NumberFormat.NumberDecimalSeparator = ".";
            setMatrixPlotThread.CurrentCulture = ci;
            setMatrixPlotThread.Start(sm);
            return setMatrixPlotThread;
        }

        /// <summary>
        /// Protocol version of the builder. Here the cancel check and progress event sit outside
        /// the try, and the XY cells use the protocol PrepareXYPlotData, so there is no Pareto
        /// handling.
        /// </summary>
        public void SetMatrixPlotParamDrawInternal(object[] arrMatrixParamNames, int[] arriMatrixParamIndexes, int[] arrIndexs, bool bPercent, bool bXLog, bool bYLog, bool bShowFiltered) {

            _bCancelMatrixDataSet = false;
            _m_arrMatrixParamNames = arrMatrixParamNames;
            _m_arriMatrixParamIndexes = arriMatrixParamIndexes;
            _m_nmtiItem = null;
            _arrIndexs = arrIndexs;
            _bPercent = bPercent;
            _bXLog = bXLog;
            _bYLog = bYLog;
            _bShowFiltered = bShowFiltered;
            int iDim = arriMatrixParamIndexes.Length;
            //Устанавливаем размерность матрицы
            m_MatrixPlot._arrGraphs = new nmBasePlot[iDim, iDim];
            //Устанавливаем размерность матрицы объектов для хранения индексов графиков
            m_MatrixPlot._arrIndexGraphs = new object[iDim, iDim];
            int iPos = 0;
            int iTop = iDim * iDim;
            for (int i = 0; i < iDim; i++) {
                for (int j = 0; j < iDim; j++) {
                    int iX = arriMatrixParamIndexes[i];
                    int iY = arriMatrixParamIndexes[j];
                    if (_bCancelMatrixDataSet) {
                        m_MatrixPlot._arrGraphs = null;
                        m_MatrixPlot._arrIndexGraphs = null;
                        CancelMatrixDraw();
                        return;
                    }
                    RaiseOnDrawMatrixProgress(iPos, iTop, nmMUISupportForm.nmGraphs_PrepareMatrixData_Text + iPos.ToString() + "/" + iTop.ToString() + ")...");

                    try {
                        if (i == j) {
                            HistPlot hpLoc = new HistPlot();
                            PrepareHistPlotData(arrMatrixParamNames[iX] == null ? "" : arrMatrixParamNames[iX].ToString() //Параметр X. Т.к. Y=N/A
                                                , "" //Параметр Y
                                                , iX - 1 //Индекс параметра X
                                                , arrIndexs //Индексы записей
                                                , bPercent //В долях или нет
                                                , -1 //Выбранная точка нет
                                                , bShowFiltered //Показывать фильтрованные точки
                                                , ref hpLoc
                                                );
                            //Заполняем матрицу отрисованных объектов
                            m_MatrixPlot._arrGraphs[i, j] = hpLoc;
                            //Заполянем матрицу индексов объектов на графиках
                            m_MatrixPlot._arrIndexGraphs[i, j] = (iX - 1);
                        } else {
                            XYPlot xypLoc = new XYPlot();
                            PrepareXYPlotData(arrMatrixParamNames[iX] == null ? "" : arrMatrixParamNames[iX].ToString() //Параметр X
                                                , arrMatrixParamNames[iY] == null ? "" : arrMatrixParamNames[iY].ToString() //Параметр Y
                                                , iX //Индекс параметра X
                                                , iY //Индекс параметра Y
                                                , arrIndexs //Индексы записей
                                                , bXLog //Логарифмическая шкала по X
                                                , bYLog //Логарифмическая шкала по Y
                                                , -1 //Выбранная точка - нет
                                                , bShowFiltered //Отфильтрованные точки
                                                , ref xypLoc
                                                );
                            //Заполняем матрицу отрисованных объектов
                            m_MatrixPlot._arrGraphs[i, j] = xypLoc;
                            XYGraphIndexs tmpGI;
                            tmpGI.iX = iX;
                            tmpGI.iY = iY;
                            //Заполянем матрицу индексов объектов на графиках
                            m_MatrixPlot._arrIndexGraphs[i, j] = tmpGI;
                        }
                    } catch (Exception eX) {
                        throw new Exception("SetMatrixPlotParamDrawInternal: " + eX.Message, eX);
                    } finally {
                        iPos++;
                    }
                }
            }
            m_MatrixPlot.RaiseOnRepaintNeedByCurrentSelection();
        }

        /// <summary>
        /// События отображаемые как не требующие обработки на данный момент
        /// </summary>
        public bool MatrixFreeseEvents {
            // While frozen, RaiseOnAfterDrawMatrix and RaiseOnDrawMatrixProgress return without
            // raising.
            get {
                return m_MatrixPlot.FreezeEvents;
            }
            set {
                m_MatrixPlot.FreezeEvents = value;
            }
        }

        /// <summary>
        /// GDI raster operation code for a plain source copy in BitBlt.
        /// </summary>
        public static int SRCCOPY = 0x00CC0020;

        /// <summary>
        /// Win32 GDI imports. Handles from CreateCompatibleDC and CreateCompatibleBitmap are native
        /// resources outside the garbage collector, so whoever creates them must release them.
        /// </summary>
        [DllImport("Gdi32.dll")]
        public static extern int BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        [DllImport("Gdi32.dll")]
        public static extern int DeleteObject(IntPtr hObject);

        [DllImport("Gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hGdiObj);

        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int nWidth, int nHeight);

        /// <summary>
        /// Подсчет параметров
        /// </summary>
        /// <param name="arrMatrixParamNames"></param>
        /// <returns></returns>
        private int CalcMatrixNameCount(object[] arrMatrixParamNames) {
            // Counts entries with a non-empty Name. The foreach casts each element to GraphParam,
            // so a null or different element throws, and the catch returns the count reached so
            // far.
            int iCnt = 0;
            try {
                foreach (GraphParam gp in arrMatrixParamNames) {
                    if ((gp.Name != null) && (gp.Name.Length > 0)) {
                        iCnt++;
                    }
                }
            } catch (Exception) { }
            return iCnt;
        }

        public void CancelMatrixDraw() {
            m_MatrixPlot.CancelMatrixDraw();
        }

        /// <summary>
        /// Параметры размера окна в фактическом масштабе возможно еще ожидается масштабирование
        /// </summary>
        /// <param name="dGraphWidth">Ширина</param>
        /// <param name="dGraphHeight">Высота</param>
        public void SetPicBox(double dGraphWidth, double dGraphHeight) {
            // Stores the size under the current mode, then centers the picture box when it is
            // smaller than the panel and keeps the visible center when it scrolls. Example: panel
            // 400 × 300 and graph 200 × 100 put the box 100 px right and 100 px down, plus the
            // panel's own Left and Top; a graph larger than the panel starts at offset 1. Radar
            // stores nothing, and exceptions are swallowed.
            m_bCanHandleSizeEvent = false;
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        m_iXYGraphHeight = (int)dGraphHeight;
                        m_iXYGraphWidth = (int)dGraphWidth;
                        break;
                    }
                    case GraphType.Histogram: {
                        m_iHistGraphHeight = (int)dGraphHeight;
                        m_iHistGraphWidth = (int)dGraphWidth;
                        break;
                    }
                    case GraphType.Matrix: {
                        m_iGraphHeight = (int)dGraphHeight;
                        m_iGraphWidth = (int)dGraphWidth;
                        break;
                    }
                    case GraphType.Criteria: {
                        m_iCritHeight = (int)dGraphHeight;
                        m_iCritWidth = (int)dGraphWidth;
                        break;
                    }
                    case GraphType.Picture: {
                        m_iPictureHeight = (int)dGraphHeight;
                        m_iPictureWidth = (int)dGraphWidth;
                        break;
                    }
                    case GraphType.Radar: {
                        break;
                    }
                }
                // centerRelPart is the fraction of the scrollable area at the middle of the view
                // before resizing; it is applied to the DisplayRectangle afterwards so the same
                // part of the graph stays centered.
                Point center = pnlMain.AutoScrollPosition;
                int width = pnlMain.Width / 2;
                int height = pnlMain.Height / 2;
                double centerRelPartX = Math.Abs((double)(width + Math.Abs(pnlMain.DisplayRectangle.X)) / pnlMain.DisplayRectangle.Width);
                double centerRelPartY = Math.Abs((double)(height + Math.Abs(pnlMain.DisplayRectangle.Y)) / pnlMain.DisplayRectangle.Height);
                Point pLocation = new Point((dGraphWidth < pnlMain.Width ? (int)(pnlMain.Width - dGraphWidth) / 2 : 1)
                                            , (dGraphHeight < pnlMain.Height ? (int)(pnlMain.Height - dGraphHeight) / 2 : 1));
                picBox.Location = new Point(pnlMain.Left + pLocation.X, pnlMain.Top + pLocation.Y);
                picBox.Size = new Size((int)dGraphWidth, (int)dGraphHeight);
                pnlMain.AutoScrollPosition = new Point((int)(centerRelPartX * pnlMain.DisplayRectangle.Width) - width, (int)(centerRelPartY * pnlMain.DisplayRectangle.Height) - height);
            } catch { }
            m_bCanHandleSizeEvent = true;
        }

        private System.Windows.Forms.PictureBox picBox;

        /// <summary>
        /// Доступен ли уменьшение масштаба.
        /// </summary>
        public bool ZoomOutIsEnabled {
            // Each mode asks its plot object; Radar and other modes report false, so ZoomIn and
            // ZoomOut do nothing there.
            get {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        return m_xypPlot.ZoomOutIsEnabled;
                    }
                    case GraphType.Histogram: {
                        return m_HistPlot.ZoomOutIsEnabled;
                    }
                    case GraphType.Matrix: {
                        return m_MatrixPlot.ZoomOutIsEnabled;
                    }
                    case GraphType.Criteria: {
                        return _crtPlot.ZoomOutIsEnabled;
                    }
                    case GraphType.Picture: {
                        return _picPlot.ZoomOutIsEnabled;
                    }
                    default: {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Доступен ли увеличение масштаба.
        /// </summary>
        public bool ZoomInIsEnabled {
            get {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        return m_xypPlot.ZoomInIsEnabled;
                    }
                    case GraphType.Histogram: {
                        return m_HistPlot.ZoomInIsEnabled;
                    }
                    case GraphType.Matrix: {
                        return m_MatrixPlot.ZoomInIsEnabled;
                    }
                    case GraphType.Criteria: {
                        return _crtPlot.ZoomInIsEnabled;
                    }
                    case GraphType.Picture: {
                        return _picPlot.ZoomInIsEnabled;
                    }
                    default: {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Увеличение масштаба.
        /// </summary>
        public void ZoomIn() {
            // AutoSize is switched off before zooming: its setter enables scrolling and resets the
            // graph to the stored default size, and the zoom step then starts from that size.
            if (!ZoomInIsEnabled) {
                return;
            }
            this.AutoSize = false;
            ZoomInInternal();
        }

        private void ZoomInInternal() {
            // Redraw is suspended during the resize and restored in finally; errors are only
            // traced.
            SetRedraw(false);
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        // Each plot returns its new size, which SetPicBox stores for the mode and
                        // applies to the picture box.
                        SizeF sz = m_xypPlot.ZoomIn();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Histogram: {
                        SizeF sz = m_HistPlot.ZoomIn();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Matrix: {
                        SizeF sz = m_MatrixPlot.ZoomIn();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Criteria: {
                        SizeF sz = _crtPlot.ZoomIn();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Picture: {
                        SizeF sz = _picPlot.ZoomIn();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                }
                RaiseNeedUpdatePlot();
            } catch (Exception eX) {
                System.Diagnostics.Trace.WriteLine("ERROR! nmGraphPainterCtl.ZoomIn - " + eX.Message);
            } finally {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Уменьшение масштаба.
        /// </summary>
        public void ZoomOut() {
            if (!ZoomOutIsEnabled) {
                return;
            }
            this.AutoSize = false;
            ZoomOutInternal();
        }
        /// <summary>
        /// Mirror of ZoomInInternal using each plot's ZoomOut.
        /// </summary>
        private void ZoomOutInternal() {
            SetRedraw(false);
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        SizeF sz = m_xypPlot.ZoomOut();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Histogram: {
                        SizeF sz = m_HistPlot.ZoomOut();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Matrix: {
                        SizeF sz = m_MatrixPlot.ZoomOut();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Criteria: {
                        SizeF sz = _crtPlot.ZoomOut();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                    case GraphType.Picture: {
                        SizeF sz = _picPlot.ZoomOut();
                        SetPicBox(sz.Width, sz.Height);
                        break;
                    }
                }
                RaiseNeedUpdatePlot();
            } catch (Exception eX) {
                System.Diagnostics.Trace.WriteLine("ERROR! nmGraphPainterCtl.ZoomOut - " + eX.Message);
            } finally {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Сброс масштаба.
        /// </summary>
        public void ZoomReset() {
            // Uses the size stored by the last ZoomResetInternal, initially
            // nmGraphMatrixDefaultSize.Standart.
            ZoomReset(m_GraphMatrixDefaultSize.Width, m_GraphMatrixDefaultSize.Height);
        }

        public void ZoomReset(long nWidth, long nHeight) {
            // With AutoSize already on, the given size is applied directly. Otherwise AutoSize is
            // switched on, and its setter calls ZoomReset() with the stored
            // m_GraphMatrixDefaultSize, so nWidth and nHeight are not used on that path.
            if (AutoSize) {
                ZoomResetInternal(nWidth, nHeight);
            } else {
                this.AutoSize = true;
            }
        }
        private void ZoomResetInternal(long nWidth, long nHeight) {
            // Skipped while the panel has no area, before SetPrjInfo, or while
            // IgnoreVisibleChangedEvent is set; the requested size is stored only after these
            // checks pass.
            if (0 >= pnlMain.Width || 0 >= pnlMain.Height) {
                return;
            }
            if (m_ProjInfo == null) {
                return;
            }

            if (IgnoreVisibleChangedEvent) {
                return;
            }
            m_GraphMatrixDefaultSize.Width = (int)nWidth;
            m_GraphMatrixDefaultSize.Height = (int)nHeight;
            SetRedraw(false);
            try {
                // Starts from an empty size so the box is collapsed first; each branch then sets
                // the physical size, lets the plot fit itself to the panel and paints once at that
                // size.
                SizeF sz = new SizeF();

                SetPicBox(sz.Width, sz.Height);
                using (Graphics g = picBox.CreateGraphics()) {
                    switch (m_gtCurType) {
                        case GraphType.XY: {
                            // Two steps per plot: ZoomResetPhysical gives the size for nWidth ×
                            // nHeight, then ZoomReset gives the size for the panel, which is the
                            // one painted and applied at the end.
                            sz = m_xypPlot.ZoomResetPhysical(nWidth, nHeight);
                            SetPicBox(sz.Width, sz.Height);

                            sz = m_xypPlot.ZoomReset(pnlMain.Width, pnlMain.Height);
                            DoPaintXYPlot(g, new Rectangle(0, 0, (int)sz.Width, (int)sz.Height));
                            break;
                        }
                        case GraphType.Histogram: {
                            sz = m_HistPlot.ZoomResetPhysical(nWidth, nHeight);
                            SetPicBox(sz.Width, sz.Height);

                            sz = m_HistPlot.ZoomReset(pnlMain.Width, pnlMain.Height);
                            DoPaintHistPlot(g, new Rectangle(0, 0, (int)sz.Width, (int)sz.Height));
                            break;
                        }
                        case GraphType.Matrix: {
                            sz = m_MatrixPlot.ZoomResetPhysical(nWidth, nHeight);
                            SetPicBox(sz.Width, sz.Height);

                            sz = m_MatrixPlot.ZoomReset(pnlMain.Width, pnlMain.Height);
                            DoPaintMatrixPlot(g, new Rectangle(0, 0, (int)sz.Width, (int)sz.Height));
                            break;
                        }
                        case GraphType.Criteria: {
                            sz = _crtPlot.ZoomResetPhysical(nWidth, nHeight);
                            SetPicBox(sz.Width, sz.Height);

                            sz = _crtPlot.ZoomReset(pnlMain.Width, pnlMain.Height);
                            DoPaintCritPlot(g, new Rectangle(0, 0, (int)sz.Width, (int)sz.Height));
                            break;
                        }
                        case GraphType.Picture: {
                            // Picture mode skips the physical step and stores the panel size
                            // directly as its graph size.
                            m_iPictureWidth = pnlMain.Width;
                            m_iPictureHeight = pnlMain.Height;

                            sz = _picPlot.ZoomResetPhysicalPic(pnlMain.Width, pnlMain.Height);
                            DoPaintPicturePlot(g);
                            break;
                        }
                    }
                    // Applied after the switch for all modes; Radar has no branch, so sz stays
                    // empty and the box gets zero size.
                    SetPicBox(sz.Width, sz.Height);
                    RaiseNeedUpdatePlot();
                }
            } catch (Exception eX) {
                // Errors go to the project log, and redraw is re-enabled in finally.
                nmProjInfoCls.AddToLog("nmGraphPainterCtl.ZoomReset", eX, true);
            } finally {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Установка установка фильтров.
        /// </summary>
        /// <param name="bLowerVisible"></param>
        /// <param name="bLower"></param>
        /// <param name="dLowerVal"></param>
        /// <param name="bUpperVisible"></param>
        /// <param name="bUpper"></param>
        /// <param name="dUpperVal"></param>
        public void SetFilterBounds(bool bLowerVisible, bool bLower, double dLowerVal, bool bUpperVisible, bool bUpper, double dUpperVal) {
            // Only the histogram receives the bounds, whatever the current mode; the whole control
            // is then refreshed.
            m_HistPlot.SetFilterBounds(bLowerVisible, bLower, dLowerVal, bUpperVisible, bUpper, dUpperVal);
            this.Refresh();
        }

        /// <summary>
        /// Т.к. в реальности 0 мб не 0, то нужно выполнять перевод.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double WinX2Real(double x) {
            // Histogram coordinates are moved from control to picture-box space by subtracting
            // picBox.Left, the reverse of RaiseAfterDraw; other modes return the value unchanged.
            switch (m_gtCurType) {
                case GraphType.XY: {
                    return x;
                }
                case GraphType.Histogram: {
                    return m_HistPlot.WinX2Real(x - picBox.Left);
                }
                default: {
                    return x;
                }
            }
        }

        /// <summary>
        /// Т.к. в реальности 0 мб не 0, то нужно выполнять перевод.
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public double WinY2Real(double y) {
            switch (m_gtCurType) {
                case GraphType.XY: {
                    return y;
                }
                case GraphType.Histogram: {
                    // Same conversion for Y using picBox.Top.
                    return m_HistPlot.WinY2Real(y - picBox.Top);
                }
                default: {
                    return y;
                }
            }
        }

        /// <summary>
        /// Renders the current graph into a new bitmap the size of the picture box by filling the
        /// background and running picBox_Paint on the bitmap's Graphics, so copy and export match
        /// the screen. In Radar and document modes picBox_Paint draws nothing, leaving only the
        /// background, and with m_bDrawPic false the bitmap stays blank. The caller owns the
        /// returned bitmap.
        /// </summary>
        public Bitmap GetGraphBitmap() {
            Bitmap bmp = new Bitmap(picBox.Width, picBox.Height);
            using (Graphics g = Graphics.FromImage(bmp)) {
                Rectangle r = new Rectangle(0, 0, picBox.Width, picBox.Height);
                PaintEventArgs e = new PaintEventArgs(g, r);
                RedrawBackGround(g, r);
                picBox_Paint(this, e);
                g.Flush();
            }
            return bmp;
        }

        public Point PictureBoxLocation {
            get {
                return picBox.Location;
            }
        }

        
        /// <summary>
        /// Экспорт графиком.
        /// </summary>
        public void ExportGraph() {
            // FilterIndex is 1-based in SaveFileDialog; index 1 saves as BMP and any other index
            // as WMF. The dialog's own overwrite prompt is off, and nmFileHelper asks instead.
            saveFileDialog.Filter = nmMUI.nmMUISupport.nmGraphPainterCtlExportFormat;
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.FileName = "";
            saveFileDialog.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_SaveFileDialog_Caption);
            if (saveFileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
                return;
            }
            // The bitmap is rendered before the overwrite question, so it is built even when the
            // user declines.
            Bitmap bmp = GetGraphBitmap();
            if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
            {
                bmp.Save(saveFileDialog.FileName, (saveFileDialog.FilterIndex == 1 ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Wmf));
            }
        }

        public bool ShowFiltered {
            get {
                // The getter re-reads the XY plot's flag, so m_bUseFilters follows changes made by
                // the Prepare methods; the setter affects only the XY plot.
                m_bUseFilters = m_xypPlot.m_bShowFiltered;
                return m_bUseFilters;
            }
            set {
                m_bUseFilters = value;
                m_xypPlot.m_bShowFiltered = m_bUseFilters;
                this.Refresh();
            }
        }

        /// <summary>
        /// Возможность отображения диалога для выбора типа графика при нажатии правой кнопки мыши.
        /// </summary>
        public bool PropMenuEnable {
            get {
                // Reports only the picture box's menu; the setter keeps panel and picture box in
                // step.
                if (picBox.ContextMenuStrip == null) {
                    return false;
                } else {
                    return true;
                }
            }
            set {
                if (value) {
                    pnlMain.ContextMenuStrip = picBox.ContextMenuStrip = cmGraphMenu;
                } else {
                    pnlMain.ContextMenuStrip = picBox.ContextMenuStrip = null;
                }
            }
        }

        /// <summary>
        /// Выключение очередной перерисовки контрола (временно).
        /// </summary>
        public void RefreshOff() {
            m_bDrawPic = false;
        }

        /// <summary>
        /// Включение очередной перерисовки контрола (временно).
        /// </summary>
        public void RefreshOn(bool refreshNow) {
            // The refresh happens only when requested; callers batching several changes can pass
            // false and refresh once later.
            m_bDrawPic = true;
            if (refreshNow) {
                this.Refresh();
            }
        }

        /// <summary>
        /// Перерисовывать только задний фон
        /// </summary>
        public bool RedrawBackGroundOnly {
            get {
                return m_bRedrawBackGroundOnly;
            }
            set {
                // Turning it on paints the background immediately; while it stays on, picBox_Paint
                // paints only the background.
                m_bRedrawBackGroundOnly = value;
                if (value) {
                    RedrawBackGround();
                }
            }
        }

        /// <summary>
        /// Изменился текущий график матрицы для отображения текущей области
        /// </summary>
        public event nmEventHandlerOnMatrixChoiceCurrentGraph OnChoiceCurrentGraph;

        /// <summary>
        /// Вызывает событие OnChoiceCurrentGraph.
        /// </summary>
        /// <param name="paramIndexX">Индекс параметра по X</param>
        /// <param name="paramIndexY">Индекс параметра по Y</param>
        /// <param name="bIsXYGrph">Это матрица диаграмм XY?</param>
        /// <returns>True - спец. отрисовка была кем-то указана, иначе - False и CurrentGraph нужно рисовать в штатном режиме самому</returns>
        protected virtual bool RaiseOnChoiceCurrentGraph(Object sender, int paramIndexX, int paramIndexY, bool bIsXYGrph) {
            // Returns the subscriber's answer; with no subscriber, false tells the matrix to draw
            // the cell in its usual way.
            if (OnChoiceCurrentGraph != null) {
                return OnChoiceCurrentGraph(this, paramIndexX, paramIndexY, bIsXYGrph);
            }
            return false;
        }
        /// <summary>
        /// Изменен размер отображайемой области
        /// </summary>
        public event nmEventHandlerOnMatrixRepaintNeed OnRepaintNeed;

        /// <summary>
        /// Вызывает событие OnRepaintNeed.
        /// </summary>
        /// <param name="paramIndexX">Индекс параметра по X</param>
        /// <param name="paramIndexY">Индекс параметра по Y</param>
        /// <param name="bIsXYGrph">Это матрица диаграмм XY?</param>
        protected virtual void RaiseOnRepaintNeed(int paramIndexX, int paramIndexY, bool bIsXYGrph) {
            if (OnRepaintNeed != null) {
                OnRepaintNeed(this, paramIndexX, paramIndexY, bIsXYGrph);
            }
        }

        /// <summary>
        /// Осью мыши выбрана координата
        /// </summary>
        public event nmEventHandlerOnMatrixShowCurrentXY OnShowCurrentXY;

        /// <summary>
        /// Вызывает событие OnShowCurrentXY.
        /// </summary>
        /// <param name="iXVal">Значение по X</param>
        /// <param name="iYVal">Значение по Y</param>
        /// <param name="bIsXYGrph">Это матрица диаграмм XY?</param>
        protected virtual void RaiseOnShowCurrentXY(double iXVal, double iYVal, bool bIsXYGrph) {
            if (OnShowCurrentXY != null) {
                OnShowCurrentXY(this, iXVal, iYVal, bIsXYGrph);
            }
        }

        /// <summary>
        /// Показывать или нет данные выродившихся в точку гистограмм
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        public bool ShowOnlyBoundDigValue {
            get {
                return m_bShowOnlyBoundDigValue;
            }
            set {
                m_bShowOnlyBoundDigValue = value;
            }
        }

        /// <summary>
        /// Перерисовка графика.
        /// </summary>
        public bool AutoSize {
            get {
                return m_bAutoSize;
            }
            set {
                // m_bAutoSize is updated before AutoScroll is set, because the AutoScroll setter
                // refuses to enable scrolling while AutoSize reads true. Switching on then refits
                // to the panel; switching off applies the stored default size.
                if (m_bAutoSize == value) {
                    return;
                }
                m_bAutoSize = value;
                AutoScroll = !value;
                if (value) {
                    ZoomReset();
                } else {
                    ZoomResetInternal(m_GraphMatrixDefaultSize.Width, m_GraphMatrixDefaultSize.Height);
                    //мелкий фикс поведения нового окна при переходе из AutoSize == true в AutoSize == false
                    //ни на что не влияет, но иначе полосы прокрутки не появляются
                    picBox.Width -= 1;
                }
                // Remembers the last setting; the AutoScroll setter uses it to decide whether to
                // move the picture box when scrolling is enabled.
                m_bAutoSizeOld = m_bAutoSize;
            }
        }

        /// <summary>
        /// Состояние полос прокрутки панели основного графика.
        /// </summary>
        public bool AutoScroll {
            get {
                return pnlMain.AutoScroll;
            }
            set {
                if (AutoSize && value) { //автоскрол не может быть включён при включённом автосайзе
                    return;
                }
                if (pnlMain.AutoScroll && !value) { //выключить автоскрол, перенести картинку на текущее место
                    // AutoScrollPosition reads back as negative offsets, so placing the box at
                    // that point keeps the graph where it was on screen once scrolling is off.
                    Point p = pnlMain.AutoScrollPosition;
                    pnlMain.AutoScroll = false;
                    picBox.Location = p;
                } else if ((!pnlMain.AutoScroll) && value) { //включить автоскрол 
                    Point p2 = picBox.Location;
                    Size s = picBox.Size;
                    if (AutoSize || (!m_bAutoSizeOld)) { //Двигать бокс с картинкой, только если есть автосайз на данный момент или картинка ранее показывалась без автосайза
                        // The box is parked at the origin with the client size while scrolling is
                        // enabled, then its size is restored and the view scrolled by the negated
                        // old location, since the AutoScrollPosition setter takes positive values.
                        picBox.Location = new Point(0, 0);
                        picBox.Size = pnlMain.ClientSize;
                    }
                    pnlMain.AutoScroll = true;
                    if (AutoSize || (!m_bAutoSizeOld)) {
                        picBox.Size = s;
                        pnlMain.AutoScrollPosition = new Point(-p2.X, -p2.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Форматы отображения.
        /// </summary>
        public string[] FormatsArr {
            get {
                return m_sFormats;
            }
            set {
                m_sFormats = value;
            }
        }

        /// <summary>
        /// Отображать или нет границу.
        /// </summary>
        public bool BorderIsVisible {
            get {
                return pnlLeft.Visible;
            }
            set {
                // The four border panels are docked edges, hidden and transparent at start;
                // visibility and color are set on all four together and read back from the left
                // one.
                pnlTop.Visible = pnlBottom.Visible = pnlRight.Visible = pnlLeft.Visible = value;
            }
        }

        /// <summary>
        /// Цвет границы.
        /// </summary>
        public System.Drawing.Color BorderColor {
            get {
                return pnlLeft.BackColor;
            }
            set {
                pnlTop.BackColor = pnlBottom.BackColor = pnlRight.BackColor = pnlLeft.BackColor = value;
            }
        }
        #region Методы
        /// <summary>
        /// Отрисовка контрола.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void picBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            // Paints the current graph under the project lock; the early returns inside the try
            // still release the lock through finally. Radar has no branch because its chart draws
            // itself, and exceptions are traced, not rethrown.
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try { 
                if (!m_bDrawPic) {
                    return;
                }
                if (m_bRedrawBackGroundOnly) {
                    RedrawBackGround();
                    return;
                }
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        DoPaintXYPlot(e.Graphics, e.ClipRectangle, true, RedrawBackGroundOnly);
                        break;
                    }
                    case GraphType.Histogram: {
                        DoPaintHistPlot(e.Graphics, e.ClipRectangle, true, RedrawBackGroundOnly);
                        break;
                    }
                    case GraphType.Matrix: {
                        DoPaintMatrixPlot(e.Graphics, e.ClipRectangle);
                        break;
                    }
                    case GraphType.Criteria: {
                        DoPaintCritPlot(e.Graphics, e.ClipRectangle);
                        break;
                    }
                    case GraphType.Picture: {
                        DoPaintPicturePlot(e.Graphics);
                        break;
                    }
                }
            } catch (Exception eX) {
                System.Diagnostics.Trace.WriteLine("ERROR! nmGraphPainterCtl.picBox_Paint - " + eX.Message);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }
        /// <summary>
        /// Виент по окончании отрисовки гистограммы, ввдаем события выше вызвавшему.
        /// </summary>
        /// <param name="iMinX"></param>
        /// <param name="iMaxX"></param>
        /// <param name="iLowerVal"></param>
        /// <param name="iUpperVal"></param>
        private void m_HistPlot_AfterDraw(int iMinX, int iMaxX, int iLowerVal, int iUpperVal) {
            // Forwards the histogram's event, shifted into control coordinates by RaiseAfterDraw,
            // under the project lock.
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                this.RaiseAfterDraw(iMinX, iMaxX, iLowerVal, iUpperVal);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Пользователь надумал выбрать текущую диаграмму рассеивания в области матрицы.
        /// </summary>
        /// <param name="arrParamIndexX">Индекс параметра по X</param>
        /// <param name="arrParamIndexY">Индекс параметра по Y</param>
        /// <param name="bIsXYGrph">Это матрица диаграмм XY?</param>
        private bool m_MatrixPlot_OnChoiceCurrentGraph(Object sender, int arrParamIndexX, int arrParamIndexY, bool bIsXYGrph) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                // Any exception from a subscriber counts as no special drawing, so the matrix
                // falls back to drawing the cell itself.
                return RaiseOnChoiceCurrentGraph(this, arrParamIndexX, arrParamIndexY, bIsXYGrph);
            } catch (Exception) {
                return false;
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Пользователь заинтерисовался текущим графиком в области матрицы, изменены границы графика и пр.
        /// </summary>
        /// <param name="iXAxis">Индекс текущей X - координаты</param>
        /// <param name="iYAxis">Индекс текущей Y - координаты</param>
        /// <param name="bIsXYGrph">Это матрица диаграмм XY?</param>
        private void m_MatrixPlot_OnRepaintNeed(Object sender, int iXAxis, int iYAxis, bool bIsXYGrph) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                // Listeners hear about the change first, and then the control is refreshed.
                RaiseOnRepaintNeed(iXAxis, iYAxis, bIsXYGrph);
                this.Refresh();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Интересные события
        /// </summary>
        /// <param name="iXVal">Текущий X - индекс</param>
        /// <param name="iYVal">Текущий Y - индекс</param>
        /// <param name="bIsXYGrph">Это матрица диаграмм XY?</param>
        private void m_MatrixPlot_OnShowCurrentXY(Object sender, double iXVal, double iYVal, bool bIsXYGrph) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                RaiseOnShowCurrentXY(iXVal, iYVal, bIsXYGrph);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Выбранный график для отображения подсказки.
        /// </summary>
        /// <param name="grpTTip">Выбранный график для отображения подсказки</param>
        /// <param name="bShowTTip">Нужно ли отображать подсказку</param>
        private void m_MatrixPlot_OnShowXYToolTip(Object sender, nmBasePlot grpTTip, bool bShowTTip) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                // Hiding clears the text and the cached text, so the next hover sets the tooltip
                // again.
                if (!bShowTTip || grpTTip == null) {
                    toolTip.Active = false;
                    toolTip.SetToolTip(this.picBox, "");
                    m_sGrpToolTipText = "";
                    return;
                }
                XYPlot xyplot = (XYPlot)grpTTip;
                if (xyplot == null) {
                    return;
                }
                // The text has the form "Y =f(X)" built from the plot's axis labels; an unchanged
                // text returns early so the tooltip is not restarted.
                string sCurTtText = xyplot.m_sYLabelText + " =f(" + xyplot.m_sXLabelText + ")";
                if (m_sGrpToolTipText == sCurTtText) {
                    return;
                }
                // The tooltip is deactivated while texts change and reactivated afterwards;
                // picture box and panel both get the text so hovering over either shows it.
                this.toolTip.Active = false;
                this.toolTip.SetToolTip(this.picBox, sCurTtText);
                this.toolTip.SetToolTip(this.pnlMain, sCurTtText);
                m_sGrpToolTipText = sCurTtText;
                toolTip.Active = true;
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Progress from the matrix plot's drawing goes through the same raiser as the builder's
        /// progress, so MatrixFreeseEvents blocks both.
        /// </summary>
        private void m_MatrixPlot_OnDrawMatrixProgress(object sender, int iCurrent, int iMax, string sStadyDesc) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                RaiseOnDrawMatrixProgress(iCurrent, iMax, sStadyDesc);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void m_MatrixPlot_OnAfterDrawMatrix(object sender) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                RaiseOnAfterDrawMatrix();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        #endregion
        #region События на меню

        /// <summary>
        /// Нужно ли перерисовывать только задний фон.
        /// </summary>
        private bool m_bRedrawBackGroundOnly = false;

        /// <summary>
        /// Изменился режим работы.
        /// </summary>
        public event nmEventHandlerOnGraphModeChange OnGraphModeChange;

        protected virtual void RaiseOnGraphModeChange(GraphType gtNewMode) {
            if (OnGraphModeChange != null) {
                OnGraphModeChange(this, gtNewMode);
            }
        }

        /// <summary>
        /// Выбрана точка в точечном графике.
        /// </summary>
        public event nmEventHandlerOnGraphXYSelPoint OnGraphXYSelPoint;

        protected virtual void RaiseOnGraphXYSelPoint(int iIndex) {
            if (OnGraphXYSelPoint != null) {
                OnGraphXYSelPoint(this, iIndex);
            }
        }

        public event nmEventHandlerOnShowFilter OnShowFilter;

        protected virtual void RaiseOnShowFilter() {
            if (OnShowFilter != null) {
                OnShowFilter(this);
            }
        }

        public event nmEventHandlerOnGraphPropChanged OnGraphPropChanged;

        protected virtual void RaiseOnGraphPropChanged(bool applyToAll) {
            if (OnGraphPropChanged != null) {
                OnGraphPropChanged(this, applyToAll);
            }
        }
        /// <summary>
        /// На графике матрицы нарисованы все графики.
        /// </summary>
        public event nmEventHandlerOnAfterDrawMatrix OnAfterDrawMatrix;
        /// <summary>
        /// Both matrix raisers dispatch through nmShared.MTDelegate.Invoke and are called from the
        /// matrix worker thread among others; the other raisers here call the delegate directly.
        /// </summary>
        protected virtual void RaiseOnAfterDrawMatrix() {
            if (this.MatrixFreeseEvents) {
                return;
            }
            if (OnAfterDrawMatrix != null) {
                nmShared.MTDelegate.Invoke(OnAfterDrawMatrix, new object[] { this });
            }
        }
        /// <summary>
        /// Ход подготовки и отрисовки матрицы графиков.
        /// </summary>
        public event nmEventHandlerOnDrawMatrixProgress OnDrawMatrixProgress;
        protected virtual void RaiseOnDrawMatrixProgress(int iCurrent, int iMax, string sStadyDesc) {
            if (this.MatrixFreeseEvents) {
                return;
            }
            if (OnDrawMatrixProgress != null) {
                nmShared.MTDelegate.Invoke(OnDrawMatrixProgress, new object[] { this, iCurrent, iMax, sStadyDesc });
            }
        }

        /// <summary>
        /// Изменился граф, нужно применить изменения.
        /// </summary>
        public event nmEventHandlerNeedUpdatePlot NeedUpdatePlot;
        protected virtual void RaiseNeedUpdatePlot() {
            if (NeedUpdatePlot != null) {
                NeedUpdatePlot(this);
            }

        }

        /// <summary>
        /// Declared with the same name as Control.MouseDown, so it hides the base event;
        /// FireMouseDown raises it with arguments passed through the shared CorrectMouseEventArgs
        /// helper, for presses on the picture box, the panel and the radar chart.
        /// </summary>
        public event MouseEventHandler MouseDown;

        private void FireMouseDown(MouseEventArgs e) {
            if (MouseDown != null) {
                MouseDown(this, nmShared.lornetroWinControlHelper.CorrectMouseEventArgs(this, e));
            }
        }

        /// <summary>
        /// Raised for mouse-up on the picture box and the panel, and with synthetic right-button
        /// arguments at (-1, -1) when the context menu opens.
        /// </summary>
        public event MouseEventHandler MouseUp;

        private void FireMouseUp(MouseEventArgs e) {
            if (MouseUp != null) {
                MouseUp(this, nmShared.lornetroWinControlHelper.CorrectMouseEventArgs(this, e));
            }
        }

        /// <summary>
        /// Установка точечного графика.
        /// </summary>
        public void SetToXYMode() {
            // The Set...Mode methods switch through CurDrawType with redraw suspended and refit
            // the graph when AutoSize is on; SetToRadarMode skips the refit because its chart
            // fills the control by docking.
            try {
                SetRedraw(false);

                // установка режима графика
                SwitchGrMode(GraphType.XY);
                if (AutoSize) {
                    ZoomReset();
                }
            } finally {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Установка гистограммы.
        /// </summary>
        public void SetToHistMode() {
            try {
                SetRedraw(false);

                // установка режима графика
                SwitchGrMode(GraphType.Histogram);
                if (AutoSize) {
                    ZoomReset();
                }
            } finally {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Установка матрицы.
        /// </summary>
        public void SetToMatrixMode() {
            try {
                SetRedraw(false);

                // установка режима графика
                SwitchGrMode(GraphType.Matrix);
                if (AutoSize) {
                    ZoomReset();
                }
            } finally {
                SetRedraw(true);
            }
        }

        public void SetToCritMode() {
            try {
                SetRedraw(false);

                // установка режима графика
                miCritGraph.Checked = true;
                // Criteria mode sets the marks by hand before switching; if the mode was already
                // Criteria, CurDrawType returns early and these marks are the ones that remain.
                miRadar.Checked = miPicture.Checked = miFrequencyHistogram.Checked = miMatrixPlot.Checked = miXyPlot.Checked = false;
                SwitchGrMode(GraphType.Criteria);
                if (AutoSize) {
                    ZoomReset();
                }
            } finally {
                SetRedraw(true);
            }
        }

        public void SetToPictureMode() {
            try {
                SetRedraw(false);

                // установка режима графика
                SwitchGrMode(GraphType.Picture);
                if (AutoSize) {
                    ZoomReset();
                }
            } finally {
                SetRedraw(true);
            }
        }

        public void SetToRadarMode() {
            try {
                SetRedraw(false);

                // установка режима графика
                SwitchGrMode(GraphType.Radar);
            } finally {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Изменяет состояние галочек в менюшке
        /// </summary>
        /// <param name="graphType">Состояние к которому нужно привести менюшку</param>
        private void mniGraphTypeCheck(GraphType graphType) {
            // All marks are cleared first and then the mode's item is checked, so exactly one item
            // is checked for each of the six modes.
            miXyPlot.Checked = miFrequencyHistogram.Checked
                             = miCritGraph.Checked
                             = miPicture.Checked
                             = miRadar.Checked
                             = miMatrixPlot.Checked = false;
            switch (graphType) {
                case GraphType.XY: {
                    miXyPlot.Checked = true;
                    break;
                }
                case GraphType.Histogram: {
                    miFrequencyHistogram.Checked = true;
                    break;
                }
                case GraphType.Matrix: {
                    miMatrixPlot.Checked = true;
                    break;
                }
                case GraphType.Criteria: {
                    miCritGraph.Checked = true;
                    break;
                }
                case GraphType.Picture: {
                    miPicture.Checked = true;
                    break;
                }
                case GraphType.Radar: {
                    miRadar.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Вызов диалога свойств данного графика
        /// </summary>
        public void ViewGraphProp() {
            // Opens the properties dialog for the XY, histogram or criteria settings. Changes
            // reach the control through the ApplyGraphProp and TestRecalcAxis handlers attached
            // before ShowDialog; the dialog result itself only matters for returning early on
            // cancel. Matrix, Picture and Radar open nothing.
            GraphType grType = m_gtCurType;
            switch (grType) {
                //XY
                case GraphType.XY: {
                    using (frmBaseGrphPropDlg dlg = new frmBaseGrphPropDlg()) {
                        dlg.SettingType = frmBaseGrphPropDlg.ProjectSettingType.Active;
                        dlg.ApplyGraphProp += new nmEventHandlerApplyGraphProp(frmProp_ApplyGraphProp);
                        dlg.TestRecalcAxis += new nmEventHandlerTestRecalcAxis(frmProp_TestRecalcAxis);
                        // The live settings object, GraphIndex and the m_bUseTask flag are handed
                        // to the dialog.
                        dlg.SetGraphData(m_xypPlot.m_XYPlotSettings, GraphType.XY, GraphIndex, m_bUseTask);
                        if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this)) {
                            return;
                        }
                    }
                    break;
                }
                //Histogramm
                case GraphType.Histogram: {
                    using (frmBaseGrphPropDlg dlg = new frmBaseGrphPropDlg()) {
                        dlg.SettingType = frmBaseGrphPropDlg.ProjectSettingType.Active;
                        dlg.ApplyGraphProp += new nmEventHandlerApplyGraphProp(frmProp_ApplyGraphProp);
                        dlg.TestRecalcAxis += new nmEventHandlerTestRecalcAxis(frmProp_TestRecalcAxis);
                        dlg.SetGraphData(m_HistPlot.m_HistPlotSettings, GraphType.Histogram, GraphIndex, m_bUseTask);
                        if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this)) {
                            return;
                        }
                    }
                    break;
                }
                //Критерии
                case GraphType.Criteria: {
                    using (frmBaseGrphPropDlg dlg = new frmBaseGrphPropDlg()) {
                        dlg.SettingType = frmBaseGrphPropDlg.ProjectSettingType.Active;
                        dlg.ApplyGraphProp += new nmEventHandlerApplyGraphProp(frmProp_ApplyGraphProp);
                        dlg.TestRecalcAxis += new nmEventHandlerTestRecalcAxis(frmProp_TestRecalcAxis);
                        dlg.SetGraphData(_crtPlot._CritGraph, GraphType.Criteria, GraphIndex, m_bUseTask);
                        if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this)) {
                            return;
                        }
                    }
                    break;
                }
                //Матрица
                case GraphType.Matrix: {
                    break;
                }
                //Картинка
                case GraphType.Picture: {
                    break;
                }
                //Radar
                case GraphType.Radar: {
                    break;
                }
            }
        }

        /// <summary>
        /// Any mode other than XY recalculates through the histogram, Criteria included.
        /// </summary>
        private void RecalcMinMax() {
            if (m_gtCurType == GraphType.XY) {
                RecalcMinMaxXYPlot();
            } else {
                RecalcMinMaxHistPlot();
            }
        }

        private void SwitchGrMode(GraphType gtNewMode) {
            CurDrawType = gtNewMode;
        }

        /// <summary>
        /// Last value of AutoSize, written by its setter and read by the AutoScroll setter.
        /// </summary>
        private bool m_bAutoSizeOld;

        /// <summary>
        /// Runs when the menu opens: a synthetic right-button MouseUp at (-1, -1) is raised first,
        /// then the criteria item is enabled only when m_bUseTask is set.
        /// </summary>
        private void cmGraphMenu_Popup(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                FireMouseUp(new MouseEventArgs(MouseButtons.Right, 1, -1, -1, 0));
                miCritGraph.Enabled = m_bUseTask;
                ResetPreferencesMenuItemEnabled();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Menu handlers hold the project lock for the whole action, including any dialog opened
        /// from it.
        /// </summary>
        private void miXyPlot_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetToXYMode();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miCritGraph_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetToCritMode();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miFrequencyHistogram_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetToHistMode();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miMatrixPlot_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetToMatrixMode();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miPicture_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetToPictureMode();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miRadar_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetToRadarMode();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miPreferences_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                ViewGraphProp();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void mniCopy_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                DataObject dataObject = new DataObject();
                dataObject.SetData(GetGraphBitmap());
                nmClipboardPatch.SetDataObject(dataObject);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void mniExport_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                ExportGraph();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miZoomIn_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                ZoomIn();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miZoomOut_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                ZoomOut();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miZoomReset_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                // The menu reset passes the standard size, not the last stored size that
                // ZoomReset() uses.
                ZoomReset(nmGraphMatrixDefaultSize.Standart.Width, nmGraphMatrixDefaultSize.Standart.Height);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void miFilters_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                RaiseOnShowFilter();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        #endregion
        #region Перерисовка
        /// <summary>
        /// Отрисовка точечного графика.
        /// </summary>
        /// <param name="g">Графическая поверхность</param>
        /// <param name="rClipBox">Область</param>
        /// <param name="bDraw">Рисовать или нет</param>
        /// <param name="bDrawBackgroundOnly">Рисовать только задник</param>
        private void DoPaintXYPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rClipBox, bool bDraw, bool bDrawBackgroundOnly) {
            // Skips when the control or the picture box is hidden. The rectangle is the stored XY
            // size rather than rClipBox, so the whole graph is drawn on each paint. Setting the
            // picture box back color afterwards raises picBox_BackColorChanged when it changes,
            // which copies the color to the control and panel.
            if ((!this.Visible) || (!picBox.Visible)) {
                return;
            }
            Rectangle r = new System.Drawing.Rectangle(0, 0, m_iXYGraphWidth, m_iXYGraphHeight);
            m_xypPlot.DoPaintXYPlot(g, r, r, bDraw, bDrawBackgroundOnly);
            this.picBox.BackColor = GetBackColor(GraphType.XY);
        }

        private void DoPaintXYPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rClipBox) {
            DoPaintXYPlot(g, rClipBox, true, false);
        }

        /// <summary>
        /// Calls the painter with bDraw false on a Graphics of the control, so the plot runs
        /// without drawing; frmProp_TestRecalcAxis uses this through RecalcMinMax.
        /// </summary>
        private void RecalcMinMaxXYPlot() {
            using (Graphics g = this.CreateGraphics()) {
                DoPaintXYPlot(g, new Rectangle(0, 0, 0, 0), false, false);
            }
        }


        /// <summary>
        /// Отрисовка матрицы критериев.
        /// </summary>
        /// <param name="g">Графическая поверхность</param>
        /// <param name="rClipBox">Область</param>
        private void DoPaintCritPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rClipBox) {
            if ((!this.Visible) || (!picBox.Visible)) {
                return;
            }
            Rectangle r = new Rectangle(0, 0, m_iCritWidth, m_iCritHeight);
            // The criteria plot is drawn with the histogram settings besides its own, and with the
            // point index set through SetDrawCritIndex.
            _crtPlot.DoPaintCriterPlot(g, r, r, m_HistPlot.m_HistPlotSettings, _iDrawCrtPntIndex);
            this.picBox.BackColor = GetBackColor(GraphType.Criteria);
        }
        /// <summary>
        /// Отрисовка изображения.
        /// </summary>
        /// <param name="g">Графическая поверхность</param>
        private void DoPaintPicturePlot(System.Drawing.Graphics g) {
            if ((!this.Visible) || (!picBox.Visible)) {
                return;
            }
            // Picture mode draws into the picture box's current size rather than a stored one.
            Rectangle r = new Rectangle(0, 0, picBox.Width, picBox.Height);
            _picPlot.Draw(g, r, null);
            this.picBox.BackColor = GetBackColor(GraphType.Picture);
        }

        /// <summary>
        /// Only stored here; it takes effect on the next criteria paint.
        /// </summary>
        public void SetDrawCritIndex(int iDrawCrtPntIndex) {
            _iDrawCrtPntIndex = iDrawCrtPntIndex;
        }

        /// <summary>
        /// Отрисовка гистограммы.
        /// </summary>
        /// <param name="g">Графическая поверхность</param>
        /// <param name="rClipBox">Область</param>
        /// <param name="bDraw">Рисовать или нет</param>
        /// <param name="bDrawBackgroundOnly">Рисовать только задник</param>
        private void DoPaintHistPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rClipBox, bool bDraw, bool bDrawBackgroundOnly) {
            if ((!this.Visible) || (!picBox.Visible)) {
                return;
            }
            Rectangle r = new System.Drawing.Rectangle(0, 0, m_iHistGraphWidth, m_iHistGraphHeight);
            m_HistPlot.DoPaintHistPlot(g, r, r, m_bShowOnlyBoundDigValue, bDraw, bDrawBackgroundOnly);
            this.picBox.BackColor = GetBackColor(GraphType.Histogram);
        }

        private void DoPaintHistPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rClipBox) {
            DoPaintHistPlot(g, rClipBox, true, false);
        }

        private void RecalcMinMaxHistPlot() {
            using (Graphics g = this.CreateGraphics()) {
                DoPaintHistPlot(g, new Rectangle(0, 0, 0, 0), false, false);
            }
        }

        /// <summary>
        /// Отрисовка матрицы диаграмм.
        /// </summary>
        /// <param name="g">Графическая поверхность</param>
        /// <param name="rClipBox">Область</param>
        private void DoPaintMatrixPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rClipBox) {
            if ((!this.Visible) || (!picBox.Visible)) {
                return;
            }
            Rectangle r = new System.Drawing.Rectangle(0, 0, m_iGraphWidth, m_iGraphHeight);
            // The matrix paints with the single XY and histogram settings as templates for its
            // cells.
            m_MatrixPlot.DoPaintMatrixPlot(g, r, r, m_xypPlot.m_XYPlotSettings, m_HistPlot.m_HistPlotSettings);
            this.picBox.BackColor = GetBackColor(GraphType.Matrix);
        }

        public void ClearMatrixPlot() {
            // Clears the matrix with its background color and repaints the control.
            m_MatrixPlot.ClearMatrixPlot(GetBackColor(GraphType.Matrix));
            this.Refresh();
        }

        public System.Threading.Thread RedrawMatrixPlot() {
            // Starts a redraw of the matrix at the stored matrix size and returns the thread from
            // m_MatrixPlot so callers can track it.
            Rectangle r = new System.Drawing.Rectangle(0, 0, m_iGraphWidth, m_iGraphHeight);
            this.picBox.BackColor = GetBackColor(GraphType.Matrix);
            return m_MatrixPlot.RedrawMatrixPlot(r, r, m_xypPlot.m_XYPlotSettings, m_HistPlot.m_HistPlotSettings);
        }

        /// <summary>
        /// Получение цвета фона в зависимости от типа графика.
        /// </summary>
        /// <param name="gtCurType">Тип графика</param>
        /// <returns></returns>
        private Color GetBackColor(GraphType gtCurType) {
            // Matrix takes the back color of its top-left histogram cell, or the default while no
            // grid exists; Radar and unknown modes use the default.
            switch (gtCurType) {
                case GraphType.XY: {
                    return m_xypPlot.m_XYPlotSettings.BackColor;
                }
                case GraphType.Histogram: {
                    return m_HistPlot.m_HistPlotSettings.BackColor;
                }
                case GraphType.Matrix: {
                    if (m_MatrixPlot._arrGraphs != null) {
                        return ((HistPlot)m_MatrixPlot._arrGraphs[0, 0]).m_HistPlotSettings.BackColor;
                    } else {
                        return nmMUI.nmMUISupport.clrGraphBackColorDefault;
                    }
                }
                case GraphType.Criteria: {
                    return _crtPlot._CritGraph.BackColor;
                }
                case GraphType.Picture: {
                    return _picPlot._plotSettings.BackColor;
                }
                case GraphType.Radar: {
                    return nmMUI.nmMUISupport.clrGraphBackColorDefault;
                }
                default: {
                    return nmMUI.nmMUISupport.clrGraphBackColorDefault;
                }
            }
        }

        /// <summary>
        /// Получение цвета фона в зависимости от текущего типа графика.
        /// </summary>
        /// <returns></returns>
        private Color GetBackColor() {
            return GetBackColor(m_gtCurType);
        }

        private void RedrawBackGround(Graphics g, Rectangle r) {
            if (m_bDrawPic) {
                // Gated by m_bDrawPic like painting, and fills with the current mode's back color.
                g.FillRectangle(new System.Drawing.SolidBrush(GetBackColor()), r);
            }
        }

        private void RedrawBackGround() {
            // Paints straight onto the picture box outside a paint event, so the next normal paint
            // can draw over it.
            using (Graphics g = picBox.CreateGraphics()) {
                RedrawBackGround(g, picBox.ClientRectangle);
            }
        }


        #endregion
        #region Листенеры
        /// <summary>
        /// Opens the properties dialog without taking the project lock, unlike the menu handler.
        /// </summary>
        private void linkProperties_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            ViewGraphProp();
        }

        /// <summary>
        /// Зум графика.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picBox_Click(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        break;
                    }
                    case GraphType.Histogram: {
                        break;
                    }
                    case GraphType.Matrix: {
                        // Matrix clicks are passed in picture-box coordinates taken from the
                        // current cursor position.
                        m_MatrixPlot.DoClick(picBox.PointToClient(Control.MousePosition).X, picBox.PointToClient(Control.MousePosition).Y);
                        break;
                    }
                    case GraphType.Criteria: {
                        break;
                    }
                    case GraphType.Picture: {
                        break;
                    }
                    default: {
                        break;
                    }
                }
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Срабатывает при изменении цвета фона графика.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picBox_BackColorChanged(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                // Keeps control, panel and picture box the same color, so the area around a
                // centered graph matches its background.
                this.BackColor = this.pnlMain.BackColor = picBox.BackColor;
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Двойной клик для графика.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picBox_DoubleClick(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        break;
                    }
                    case GraphType.Histogram: {
                        break;
                    }
                    case GraphType.Matrix: {
                        System.Drawing.Point p = Control.MousePosition;
                        int iX = picBox.PointToClient(p).X;
                        int iY = picBox.PointToClient(p).Y;
                        System.Diagnostics.Trace.WriteLine(string.Format("iX = {0}, iY = {1}", iX, iY));
                        // A double click is handed to the matrix in picture-box coordinates, and
                        // the control is repainted afterwards.
                        m_MatrixPlot.DoDblClick(iX, iY);
                        this.Refresh();
                        break;
                    }
                    case GraphType.Criteria: {
                        break;
                    }
                    case GraphType.Picture: {
                        break;
                    }
                    default: {
                        break;
                    }
                }
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void picBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        break;
                    }
                    case GraphType.Histogram: {
                        break;
                    }
                    case GraphType.Matrix: {
                        m_MatrixPlot.DoMouseMove(picBox.PointToClient(Control.MousePosition).X, picBox.PointToClient(Control.MousePosition).Y);
                        break;
                    }
                    case GraphType.Criteria: {
                        break;
                    }
                    case GraphType.Picture: {
                        break;
                    }
                    default: {
                        // Modes without a case return here; the finally still releases the lock.
                        return;
                    }
                }
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Nажатие кнопки мыши.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                            // Left click in XY mode converts the click into data coordinates, asks
                            // the plot for a point index there, passing
                            // InvalidPointsAvalableForSelection, and raises OnGraphXYSelPoint with
                            // the result.
                            RaiseOnGraphXYSelPoint(m_xypPlot.GetIndex(m_xypPlot.WinX2Real(e.X), m_xypPlot.WinY2Real(e.Y), this.InvalidPointsAvalableForSelection));
                        }
                        break;
                    }
                    case GraphType.Matrix: {
                        m_MatrixPlot.DoClick(picBox.PointToClient(Control.MousePosition).X, picBox.PointToClient(Control.MousePosition).Y);
                        break;
                    }
                }
                // Raised for every button and every mode, including Radar, whose chart MouseDown
                // is wired to this handler.
                FireMouseDown(e);
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void pnlMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            FireMouseDown(e);
        }

        private void pnlMain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            FireMouseUp(e);
        }

        private void picBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            FireMouseUp(e);
        }

        /// <summary>
        /// While true, SetRedraw calls are ignored, so an outer caller can keep drawing suspended
        /// across nested SetRedraw(false)/SetRedraw(true) pairs.
        /// </summary>
        public bool SetRedrawLocked { get; set; } = false;
        public void SetRedraw(bool bRedraw) {
            if (SetRedrawLocked) {
                return;
            }
            m_RedrawDriver.SetRedraw(bRedraw);
        }

        private void nmGraphPainterCtl_SizeChanged(object sender, System.EventArgs e) {
            // Ignored while SetPicBox is running.
            if (!m_bCanHandleSizeEvent)
                return;
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                SetRedraw(false);
                // With AutoSize the graph is refit, and the return still runs the finally that
                // re-enables redraw and unlocks; otherwise the stored size for the mode is
                // re-centered in the resized panel.
                if (this.AutoSize) {
                    ZoomReset();
                    return;
                }
                switch (m_gtCurType) {
                    case GraphType.XY: {
                        SetPicBox(m_iXYGraphWidth, m_iXYGraphHeight);
                        break;
                    }
                    case GraphType.Histogram: {
                        SetPicBox(m_iHistGraphWidth, m_iHistGraphHeight);
                        break;
                    }
                    case GraphType.Matrix: {
                        SetPicBox(m_iGraphWidth, m_iGraphHeight);
                        break;
                    }
                    case GraphType.Criteria: {
                        SetPicBox(m_iCritWidth, m_iCritHeight);
                        break;
                    }
                    case GraphType.Picture: {
                        SetPicBox(m_iPictureWidth, m_iPictureHeight);
                        break;
                    }
                    default: {
                        return;
                    }
                }
            } finally {
                SetRedraw(true);
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Потеря фокуса.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nmGraphPainterCtl_MouseLeave(object sender, System.EventArgs e) {
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                // Leaving the control hides the matrix tooltip and clears the cached text so it is
                // set again on the next hover.
                toolTip.Active = false;
                toolTip.SetToolTip(this.picBox, "");
                m_sGrpToolTipText = "";
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Нажатие кнопки мыши на контроле.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nmGraphPainterCtl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {

        }

        /// <summary>
        /// Обновление данных графиков.
        /// </summary>
        /// <param name="gbXYData">Настройки точечного графика</param>
        /// <param name="gbHistData">Настройки гистограммы</param>
        /// <param name="gbCritData">Настройки графика критериев</param>
        /// <param name="gtNewMode">Тип графика</param>
        /// <param name="applyToAll">Применить ко всем графикам</param>
        private void frmProp_ApplyGraphProp(object sender, nmGraph1 gbXYData, nmGraph2 gbHistData, nmGraph3 gbCritData, GraphType gtNewMode, bool applyToAll) {
            // Replaces the current plot's settings with the dialog's object for the mode the
            // dialog reports, raises OnGraphPropChanged with applyToAll and repaints. Modes other
            // than XY, histogram and criteria are ignored.
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                switch (gtNewMode) {
                    case GraphType.XY: {
                        m_xypPlot.m_XYPlotSettings = gbXYData;
                        RaiseOnGraphPropChanged(applyToAll);
                        this.Refresh();
                        nmThreadHlpr.GCCollect();
                        break;
                    }
                    case GraphType.Histogram: {
                        m_HistPlot.m_HistPlotSettings = gbHistData;
                        RaiseOnGraphPropChanged(applyToAll);
                        //If only picBox.Refresh() is called , histogram background not repainted.
                        this.picBox.Invalidate();
                        this.picBox.Update();
                        this.Refresh();
                        nmThreadHlpr.GCCollect();
                        break;
                    }
                    case GraphType.Criteria: {
                        _crtPlot._CritGraph = gbCritData;
                        RaiseOnGraphPropChanged(applyToAll);
                        this.Refresh();
                        nmThreadHlpr.GCCollect();
                        picBox.Invalidate();
                        picBox.Update();
                        break;
                    }
                }
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        /// <summary>
        /// Для формы свойств графика
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="nmaoAxisOrientation"></param>
        /// <param name="nmaAxis"></param>
        private void frmProp_TestRecalcAxis(Object sender, nmAxisOrientation nmaoAxisOrientation, ref nmAxis nmaAxis) {
            // Previews an axis from the properties dialog without keeping it. The current axis set
            // is saved, a copy of the settings' axes takes its place with the candidate as bottom
            // or left axis, ranges are recalculated, then the saved set is restored and
            // recalculated again. The candidate object itself sits in the copy, so anything the
            // recalculation writes to it is visible to the dialog through the ref parameter.
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                //Сохраняем
                nmGraphAxis nmaxBackup = null;
                nmGraphAxis nmaxRecalc = null;
                // Any mode other than XY uses the histogram settings, matching RecalcMinMax.
                if (m_gtCurType == GraphType.XY) {
                    nmaxBackup = m_xypPlot.m_XYPlotSettings.Axises;
                    //Клонируем чтобы не испортить
                    m_xypPlot.m_XYPlotSettings.Axises = nmGraph1.CopyGraph1(m_xypPlot.m_XYPlotSettings).Axises;
                    nmaxRecalc = m_xypPlot.m_XYPlotSettings.Axises;
                } else {
                    nmaxBackup = m_HistPlot.m_HistPlotSettings.Axises;
                    //Клонируем чтобы не испортить
                    m_HistPlot.m_HistPlotSettings.Axises = nmGraph2.CopyGraph2(m_HistPlot.m_HistPlotSettings).Axises;
                    nmaxRecalc = m_HistPlot.m_HistPlotSettings.Axises;
                }
                //Задаем
                if (nmaoAxisOrientation == nmAxisOrientation.Horizontal) {
                    nmaxRecalc.nmaBottom = nmaAxis;
                } else {
                    nmaxRecalc.nmaLeft = nmaAxis;
                }
                //Пересчитываем
                RecalcMinMax();
                //Возвращаем
                if (m_gtCurType == GraphType.XY) {
                    m_xypPlot.m_XYPlotSettings.Axises = nmaxBackup;
                } else {
                    m_HistPlot.m_HistPlotSettings.Axises = nmaxBackup;
                }
                //Пересчитываем
                RecalcMinMax();
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        private void nmGraphPainterCtl_VisibleChanged(object sender, System.EventArgs e) {
            // Nothing is done while the project is closing, not even locking; errors during the
            // refit are swallowed.
            if (nmProjInfoCls.ProjClosing) {
                return;
            }
            if (m_ProjInfo != null) {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Lock_CanUse);
            }
            try {
                if (this.Visible && this.AutoSize && m_ProjInfo != null) {
                    ZoomReset();
                }
            } catch (Exception) {
            } finally {
                if (m_ProjInfo != null) {
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Lock_CanUse);
                }
            }
        }

        #endregion
        #region Event raiser handlers
        /// <summary>
        /// Size used by ZoomReset() and the AutoSize setter; ZoomResetInternal overwrites it with
        /// each size it accepts.
        /// </summary>
        private Size m_GraphMatrixDefaultSize = nmGraphMatrixDefaultSize.Standart;

        /// <summary>
        /// Passed to the XY point lookup on left click.
        /// </summary>
        public bool InvalidPointsAvalableForSelection = false;

        /// <summary>
        /// Использовать как показатели качества параметры выдаваемые задачей
        /// </summary>
        public bool m_bUseTask = false;

        /// <summary>
        /// While true, ZoomResetInternal returns without doing anything, whatever path calls it.
        /// </summary>
        private bool _ignoreVisibleChangedEvent = false;

        public bool IgnoreVisibleChangedEvent {
            get {
                return _ignoreVisibleChangedEvent;
            }
            set {
                _ignoreVisibleChangedEvent = value;
            }
        }
        #endregion

        #region nmGraphPainterCtl_Designer
        private System.Windows.Forms.ContextMenuStrip cmGraphMenu;
        private System.Windows.Forms.ToolStripMenuItem miXyPlot;
        private System.Windows.Forms.ToolStripMenuItem miFrequencyHistogram;
        private System.Windows.Forms.ToolStripMenuItem miCritGraph;
        private System.Windows.Forms.ToolStripMenuItem miPreferences;
        private System.Windows.Forms.ToolStripSeparator menuItem8;
        private System.Windows.Forms.ToolStripMenuItem miZoomIn;
        private System.Windows.Forms.ToolStripMenuItem miZoomOut;
        private System.Windows.Forms.ToolStripMenuItem miZoomReset;
        private System.Windows.Forms.ToolStripMenuItem mniCopy;

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Disposes the designer container, which owns the context menu and tooltip created
            // with it; child controls are disposed by base.Dispose through the Controls
            // collection.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Сброс выбранного графика матрицы.
        /// </summary>
        public void ResetMatrixSelect() {
            // -1 in both means no matrix cell is selected.
            m_MatrixPlot._iSelectedI = -1;
            m_MatrixPlot._iSelectedJ = -1;
        }

        /// <summary>
        /// Инициализация компонентов формы.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.cmGraphMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miXyPlot = new System.Windows.Forms.ToolStripMenuItem();
            this.miFrequencyHistogram = new System.Windows.Forms.ToolStripMenuItem();
            this.miCritGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.miMatrixPlot = new System.Windows.Forms.ToolStripMenuItem();
            this.miPicture = new System.Windows.Forms.ToolStripMenuItem();
            this.miRadar = new System.Windows.Forms.ToolStripMenuItem();
            this.miSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.miZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.miZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.miZoomReset = new System.Windows.Forms.ToolStripMenuItem();
            this.miSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.miFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.picBox = new System.Windows.Forms.PictureBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.chartRadar = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.cmGraphMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartRadar)).BeginInit();
            this.SuspendLayout();
            // 
            // cmGraphMenu
            // 
            this.cmGraphMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmGraphMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miXyPlot,
            this.miFrequencyHistogram,
            this.miCritGraph,
            this.miMatrixPlot,
            this.miPicture,
            this.miRadar,
            this.miSeparator1,
            this.miPreferences,
            this.mniCopy,
            this.mniExport,
            this.menuItem8,
            this.miZoomIn,
            this.miZoomOut,
            this.miZoomReset,
            this.miSeparator2,
            this.miFilters});
            this.cmGraphMenu.Name = "cmGraphMenu";
            this.cmGraphMenu.Size = new System.Drawing.Size(249, 360);
            this.cmGraphMenu.Opened += new System.EventHandler(this.cmGraphMenu_Popup);
            // 
            // miXyPlot
            // 
            this.miXyPlot.Checked = true;
            this.miXyPlot.CheckOnClick = true;
            this.miXyPlot.CheckState = System.Windows.Forms.CheckState.Checked;
            this.miXyPlot.Name = "miXyPlot";
            this.miXyPlot.Size = new System.Drawing.Size(248, 26);
            this.miXyPlot.Text = "График";
            this.miXyPlot.Click += new System.EventHandler(this.miXyPlot_Click);
            // 
            // miFrequencyHistogram
            // 
            this.miFrequencyHistogram.CheckOnClick = true;
            this.miFrequencyHistogram.Name = "miFrequencyHistogram";
            this.miFrequencyHistogram.Size = new System.Drawing.Size(248, 26);
            this.miFrequencyHistogram.Text = "Гистограмма";
            this.miFrequencyHistogram.Click += new System.EventHandler(this.miFrequencyHistogram_Click);
            // 
            // miCritGraph
            // 
            this.miCritGraph.CheckOnClick = true;
            this.miCritGraph.Name = "miCritGraph";
            this.miCritGraph.Size = new System.Drawing.Size(248, 26);
            this.miCritGraph.Text = "Критерии";
            this.miCritGraph.Click += new System.EventHandler(this.miCritGraph_Click);
            // 
            // miMatrixPlot
            // 
            this.miMatrixPlot.CheckOnClick = true;
            this.miMatrixPlot.Name = "miMatrixPlot";
            this.miMatrixPlot.Size = new System.Drawing.Size(248, 26);
            this.miMatrixPlot.Text = "Матрица";
            this.miMatrixPlot.Click += new System.EventHandler(this.miMatrixPlot_Click);
            // 
            // miPicture
            // 
            this.miPicture.CheckOnClick = true;
            this.miPicture.Name = "miPicture";
            this.miPicture.Size = new System.Drawing.Size(248, 26);
            this.miPicture.Text = "Изображение";
            this.miPicture.Click += new System.EventHandler(this.miPicture_Click);
            // 
            // miRadar
            // 
            this.miRadar.Name = "miRadar";
            this.miRadar.Size = new System.Drawing.Size(248, 26);
            this.miRadar.Text = "Лепестковая диаграмма";
            this.miRadar.Click += new System.EventHandler(this.miRadar_Click);
            // 
            // miSeparator1
            // 
            this.miSeparator1.Name = "miSeparator1";
            this.miSeparator1.Size = new System.Drawing.Size(245, 6);
            // 
            // miPreferences
            // 
            this.miPreferences.Name = "miPreferences";
            this.miPreferences.Size = new System.Drawing.Size(248, 26);
            this.miPreferences.Text = "Свойства...";
            this.miPreferences.Click += new System.EventHandler(this.miPreferences_Click);
            // 
            // mniCopy
            // 
            this.mniCopy.Name = "mniCopy";
            this.mniCopy.Size = new System.Drawing.Size(248, 26);
            this.mniCopy.Text = "Копировать";
            this.mniCopy.Click += new System.EventHandler(this.mniCopy_Click);
            // 
            // mniExport
            // 
            this.mniExport.Name = "mniExport";
            this.mniExport.Size = new System.Drawing.Size(248, 26);
            this.mniExport.Text = "Экспорт";
            this.mniExport.Click += new System.EventHandler(this.mniExport_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Name = "menuItem8";
            this.menuItem8.Size = new System.Drawing.Size(245, 6);
            // 
            // miZoomIn
            // 
            this.miZoomIn.Name = "miZoomIn";
            this.miZoomIn.Size = new System.Drawing.Size(248, 26);
            this.miZoomIn.Text = "Увеличить";
            this.miZoomIn.Click += new System.EventHandler(this.miZoomIn_Click);
            // 
            // miZoomOut
            // 
            this.miZoomOut.Name = "miZoomOut";
            this.miZoomOut.Size = new System.Drawing.Size(248, 26);
            this.miZoomOut.Text = "Уменьшить";
            this.miZoomOut.Click += new System.EventHandler(this.miZoomOut_Click);
            // 
            // miZoomReset
            // 
            this.miZoomReset.Name = "miZoomReset";
            this.miZoomReset.Size = new System.Drawing.Size(248, 26);
            this.miZoomReset.Text = "По размеру окна";
            this.miZoomReset.Click += new System.EventHandler(this.miZoomReset_Click);
            // 
            // miSeparator2
            // 
            this.miSeparator2.Name = "miSeparator2";
            this.miSeparator2.Size = new System.Drawing.Size(245, 6);
            // 
            // miFilters
            // 
            this.miFilters.Name = "miFilters";
            this.miFilters.Size = new System.Drawing.Size(248, 26);
            this.miFilters.Text = "Фильтр...";
            this.miFilters.Click += new System.EventHandler(this.miFilters_Click);
            // 
            // picBox
            // 
            this.picBox.Location = new System.Drawing.Point(111, 33);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(322, 275);
            this.picBox.TabIndex = 1;
            this.picBox.TabStop = false;
            this.picBox.BackColorChanged += new System.EventHandler(this.picBox_BackColorChanged);
            this.picBox.Paint += new System.Windows.Forms.PaintEventHandler(this.picBox_Paint);
            this.picBox.DoubleClick += new System.EventHandler(this.picBox_DoubleClick);
            this.picBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBox_MouseDown);
            this.picBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picBox_MouseMove);
            this.picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBox_MouseUp);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.AddExtension = false;
            this.saveFileDialog.FileName = "doc1";
            this.saveFileDialog.OverwritePrompt = false;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // pnlLeft
            // 
            this.pnlLeft.BackColor = System.Drawing.Color.Transparent;
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(4, 752);
            this.pnlLeft.TabIndex = 2;
            this.pnlLeft.Visible = false;
            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = System.Drawing.Color.Transparent;
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(4, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1207, 4);
            this.pnlTop.TabIndex = 3;
            this.pnlTop.Visible = false;
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.Color.Transparent;
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Location = new System.Drawing.Point(1207, 4);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(4, 748);
            this.pnlRight.TabIndex = 4;
            this.pnlRight.Visible = false;
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(4, 748);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1203, 4);
            this.pnlBottom.TabIndex = 5;
            this.pnlBottom.Visible = false;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.picBox);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(4, 4);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1203, 744);
            this.pnlMain.TabIndex = 6;
            this.pnlMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseDown);
            this.pnlMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseUp);
            // 
            // chartRadar
            // 
            chartArea1.AxisX.TitleForeColor = System.Drawing.Color.DarkOrange;
            chartArea1.AxisY.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            chartArea1.AxisY.MajorTickMark.Enabled = false;
            chartArea1.Name = "ChartArea1";
            this.chartRadar.ChartAreas.Add(chartArea1);
            this.chartRadar.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.chartRadar.Legends.Add(legend1);
            this.chartRadar.Location = new System.Drawing.Point(0, 0);
            this.chartRadar.Name = "chartRadar";
            this.chartRadar.Size = new System.Drawing.Size(1211, 752);
            this.chartRadar.TabIndex = 7;
            this.chartRadar.Text = "chart1";
            this.chartRadar.Visible = false;
            this.chartRadar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picBox_MouseDown);
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1211, 752);
            this.webBrowser.TabIndex = 8;
            this.webBrowser.Visible = false;
            // 
            // nmGraphPainterCtl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.chartRadar);
            this.Controls.Add(this.webBrowser);
            this.DoubleBuffered = true;
            this.Name = "nmGraphPainterCtl";
            this.Size = new System.Drawing.Size(1211, 752);
            this.VisibleChanged += new System.EventHandler(this.nmGraphPainterCtl_VisibleChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nmGraphPainterCtl_MouseDown);
            this.MouseLeave += new System.EventHandler(this.nmGraphPainterCtl_MouseLeave);
            this.Resize += new System.EventHandler(this.nmGraphPainterCtl_SizeChanged);
            this.cmGraphMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartRadar)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        /// <summary>
        /// Image list for the context menu; the keys set in InitMenuImageKeys are resolved in it.
        /// </summary>
        public ImageList MenuImageList {
            get {
                return cmGraphMenu.ImageList;
            }
            set {
                cmGraphMenu.ImageList = value;
            }
        }

        /// <summary>
        /// Возможно ли будет дальнейшее включение опции принудительной логарифмизации по данной оси.
        /// </summary>
        /// <param name="nma">Проверяемая ось</param>
        /// <returns>
        /// True - если включение возможно, false - в противном случае.
        /// </returns>
        public bool CheckBeforeAxisLogScaleEnabling(nmAxis nma) {
            // Log scale needs positive limits: an Auto axis qualifies only when its manual minimum
            // is above 0, while other modes qualify because AxisScaleReset leaves their limits
            // unchanged. Example: Auto with minimum 0 gives false, Auto with 0.1 gives true.
            return ((nmGraphResizingMode.Auto != nma.ResizingMode) || (nma.dManualMinValue > 0));
        }

        /// <summary>
        /// Возможно ли будет дальнейшее включение опции принудительной логарифмизации по оси "X".
        /// </summary>
        /// <returns>
        /// True - если включение возможно, false - в противном случае.
        /// </returns>
        public bool CheckBeforeAxisLogScaleEnabling_X() {
            return CheckBeforeAxisLogScaleEnabling(m_xypPlot.m_XYPlotSettings.Axises.nmaBottom);
        }

        /// <summary>
        /// Возможно ли будет дальнейшее включение опции принудительной логарифмизации по оси "Y".
        /// </summary>
        /// <returns>
        /// True - если включение возможно, false - в противном случае.
        /// </returns>
        public bool CheckBeforeAxisLogScaleEnabling_Y() {
            return CheckBeforeAxisLogScaleEnabling(m_xypPlot.m_XYPlotSettings.Axises.nmaLeft);
        }

        /// <summary>
        /// Принудительное обновление X/Y top и Bottom графиков
        /// </summary>
        /// <param name="nmaxs"></param>
        /// <param name="bLogX"></param>
        /// <param name="bLogY"></param>
        private void PATCH_ForceSetLog(nmGraphAxis nmaxs, bool bLogX, bool bLogY) {
            // Sets the log flags directly, without converting manual limits as AxisScaleReset
            // does; top and bottom follow X, left and right follow Y.
            nmaxs.nmaTop.bLog = bLogX;
            nmaxs.nmaBottom.bLog = bLogX;
            nmaxs.nmaLeft.bLog = bLogY;
            nmaxs.nmaRight.bLog = bLogY;
        }

        /// <summary>
        /// Принудительная установка логарифьмических осей
        /// </summary>
        /// <param name="bLogX"></param>
        /// <param name="bLogY"></param>
        public void PATCH_ForceSetLog(bool bLogX, bool bLogY) {
            // Applies the flags to the XY plot's axes and its log mapping flags, then to the
            // histogram and to the matrix's histogram template.
            PATCH_ForceSetLog(m_xypPlot.m_XYPlotSettings.Axises, bLogX, bLogY);
            //Это позволяет отображать в правильных координатах указательфы заверешения графиков
            m_xypPlot.m_bXLogMash = bLogX;
            m_xypPlot.m_bYLogMash = bLogY;

            PATCH_ForceSetLog(m_HistPlot.m_HistPlotSettings.Axises, bLogX, bLogY);
            PATCH_ForceSetLog(m_MatrixPlot.m_HistPlotSettingsTMP.Axises, bLogX, bLogY);
        }
    }
}
