using System;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;

namespace nmGraphs
{
    /// <summary>
    /// Объединение графиков: шесть графиков (по числу настроек в iosoGraphUnionStoredSettings), из
    /// которых режим ViewMode показывает 1, 2, 3, 4 или 6. Один из показанных графиков выбран
    /// (Selected, рамка); события графиков передаются наружу от имени объединения.
    /// </summary>
    public class iosoGraphUnionCtl : UserControl
    {
        /// <summary>
        /// The number of charts shown. The other names are the same modes under the names that
        /// other callers use.
        /// </summary>
        public enum Mode
        {
            Mode1 = 0,
            Mode2 = 1,
            Mode3 = 2,
            Mode4 = 3,
            Mode6 = 4,
            one = Mode1,
            gm1x1 = Mode1,
            Default = Mode1,
            GridGraph = Mode2,
            Peeled = Mode2,
            fourCell = Mode4,
            all = Mode6,
            nineCell = Mode6,
            auto = Mode6,
        }

        public const int ChartCount = 6;
        static readonly Color SelectedBorderColor = Color.RoyalBlue;

        readonly Panel[] _panels = new Panel[ChartCount];
        readonly nmGraphCtl[] _charts = new nmGraphCtl[ChartCount];
        Mode _viewMode = Mode.Mode1;
        int _selectedIndex;
        int _selectedCallIndex = -1;
        bool _raisePropChanged = true;
        ImageList _menuImageList;
        bool _invalidPointsAvalableForSelection;

        public bool IgnoreVisibleChangedEvent;
        public bool IsTask;

        public event nmEventHandlerSelectedChanged SelectedChanged;
        public event iosoEventHandlerGraphUnionViewModeChanged ViewModeChanged;
        public event nmEventHandlerSettingChanged SettingChanged;
        public event nmEventHandlerOnShowFilter OnShowFilter;
        public event nmEventHandlerOnRequestGraphString OnRequestGraphString;
        public event nmEventHandlerOnRequestFilterGrid OnRequestFilterGrid;
        public event nmEventHandlerOnGraphXYSelPoint OnGraphXYSelPoint;
        public event nmEventHandlerOnGraphPropChanged OnGraphPropChanged;
        public event nmEventHandlerOnPrevPress OnPrevPress;
        public event nmEventHandlerOnPrevPress OnNextPress;
        public event nmEventHandlerOnChangeDataSetType OnChangeDataSetType;

        public iosoGraphUnionCtl()
        {
            SuspendLayout();
            for (int i = 0; i < ChartCount; i++)
            {
                nmGraphCtl chart = new nmGraphCtl();
                chart.Name = "graph" + (i + 1);
                chart.Dock = DockStyle.Fill;
                chart.GraphIndex = i;
                Panel panel = new Panel();
                panel.Name = "pnlGraph" + (i + 1);
                panel.Padding = new Padding(2);
                panel.Controls.Add(chart);
                Controls.Add(panel);
                _panels[i] = panel;
                _charts[i] = chart;

                int index = i;
                panel.Paint += (s, e) => PaintBorder(e.Graphics, index);
                chart.Click += (s, e) => SelectedIndex = index;
                chart.Enter += (s, e) => SelectedIndex = index;
                chart.OnShowFilter += s => { if (OnShowFilter != null) OnShowFilter(this); };
                chart.OnRequestGraphString += s => OnRequestGraphString != null ? OnRequestGraphString(s) : null;
                chart.OnRequestFilterGrid += s => OnRequestFilterGrid != null ? OnRequestFilterGrid(s) : null;
                chart.OnGraphXYSelPoint += (s, iSelIndex) => { if (OnGraphXYSelPoint != null) OnGraphXYSelPoint(s, iSelIndex); };
                chart.OnGraphPropChanged += (s, applyToAll) => { if (_raisePropChanged && OnGraphPropChanged != null) OnGraphPropChanged(s, applyToAll); };
                chart.OnPrevPress += () => OnPrevPress != null && OnPrevPress();
                chart.OnNextPress += () => OnNextPress != null && OnNextPress();
            }
            ResumeLayout(false);
            ArrangeCharts();
        }

        #region Charts and selection

        /// <summary>Все шесть графиков.</summary>
        public nmGraphCtl[] Charts
        {
            get { return (nmGraphCtl[])_charts.Clone(); }
        }

        int ActiveChartCount
        {
            get
            {
                switch (_viewMode)
                {
                    case Mode.Mode2: return 2;
                    case Mode.Mode3: return 3;
                    case Mode.Mode4: return 4;
                    case Mode.Mode6: return 6;
                    default: return 1;
                }
            }
        }

        /// <summary>Графики, показанные в текущем режиме, по порядку.</summary>
        public nmGraphCtl[] ActiveCharts
        {
            get
            {
                nmGraphCtl[] active = new nmGraphCtl[ActiveChartCount];
                Array.Copy(_charts, active, active.Length);
                return active;
            }
        }

        /// <summary>The slot of the chart among the six: its index in the stored graph settings (nmParamStudies, nmResult).</summary>
        public int this[nmGraphCtl chart]
        {
            get { return Array.IndexOf(_charts, chart); }
        }

        public bool IsActiveChart(nmGraphCtl chart)
        {
            return Array.IndexOf(ActiveCharts, chart) >= 0;
        }

        public nmGraphCtl Selected
        {
            get { return _charts[_selectedIndex]; }
        }

        /// <summary>
        /// An index beyond the charts shown is taken as the last chart shown.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                int index = Math.Max(0, Math.Min(value, ActiveChartCount - 1));
                if (index == _selectedIndex)
                    return;
                _selectedIndex = index;
                UpdateBorders();
                if (SelectedChanged != null)
                    SelectedChanged(this);
            }
        }

        public Mode ViewMode
        {
            get { return _viewMode; }
            set
            {
                if (value == _viewMode)
                    return;
                Mode old = _viewMode;
                _viewMode = value;
                ArrangeCharts();
                bool selectedMoved = _selectedIndex >= ActiveChartCount;
                if (selectedMoved)
                    _selectedIndex = ActiveChartCount - 1;
                UpdateBorders();
                if (ViewModeChanged != null)
                    ViewModeChanged(this, old, value);
                if (selectedMoved && SelectedChanged != null)
                    SelectedChanged(this);
            }
        }

        /// <summary>
        /// Lays the charts shown out in equal cells: 1, 2 and 3 in a row, 4 in 2x2, 6 in 3x2.
        /// </summary>
        public void AutoArrangeSplitters()
        {
            ArrangeCharts();
        }

        void ArrangeCharts()
        {
            int count = ActiveChartCount;
            int cols = count <= 3 ? count : (count == 4 ? 2 : 3);
            int rows = (count + cols - 1) / cols;
            Rectangle area = DisplayRectangle;
            for (int i = 0; i < ChartCount; i++)
            {
                if (i >= count)
                {
                    _panels[i].Visible = false;
                    continue;
                }
                int r = i / cols, c = i % cols;
                int x0 = area.Left + area.Width * c / cols, x1 = area.Left + area.Width * (c + 1) / cols;
                int y0 = area.Top + area.Height * r / rows, y1 = area.Top + area.Height * (r + 1) / rows;
                _panels[i].Bounds = new Rectangle(x0, y0, x1 - x0, y1 - y0);
                _panels[i].Visible = true;
            }
        }

        void UpdateBorders()
        {
            foreach (Panel panel in _panels)
                panel.Invalidate();
        }

        /// <summary>The selected chart is framed when more than one is shown.</summary>
        void PaintBorder(Graphics g, int index)
        {
            if (index != _selectedIndex || ActiveChartCount <= 1)
                return;
            Rectangle r = _panels[index].ClientRectangle;
            using (Pen pen = new Pen(SelectedBorderColor, 2))
                g.DrawRectangle(pen, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ArrangeCharts();
        }

        #endregion

        #region All charts

        /// <summary>Индекс вызова выбранной точки; передаётся всем графикам.</summary>
        public int SelectedCallIndex
        {
            get { return _selectedCallIndex; }
            set
            {
                _selectedCallIndex = value;
                foreach (nmGraphCtl chart in _charts)
                    chart.SelIndex = value;
            }
        }

        public ImageList MenuImageList
        {
            get { return _menuImageList; }
            set
            {
                _menuImageList = value;
                foreach (nmGraphCtl chart in _charts)
                    chart.MenuImageList = value;
            }
        }

        public bool InvalidPointsAvalableForSelection
        {
            get { return _invalidPointsAvalableForSelection; }
            set
            {
                _invalidPointsAvalableForSelection = value;
                foreach (nmGraphCtl chart in _charts)
                    chart.InvalidPointsAvalableForSelection = value;
            }
        }

        /// <summary>Очищает данные графиков с данным типом набора данных.</summary>
        public void ClearDrawData(nmGraphDataSetType dataSetType)
        {
            foreach (nmGraphCtl chart in _charts)
                if (chart.DataSetType == dataSetType)
                    chart.ClearDrawData();
        }

        public void SetNotUpdatePlot(bool b)
        {
            foreach (nmGraphCtl chart in _charts)
                chart.SetNotUpdatePlot(b);
        }

        public void SetRedraw(bool redraw)
        {
            foreach (nmGraphCtl chart in _charts)
                chart.SetRedraw(redraw);
        }

        /// <summary>
        /// Hands each chart from startIndex on its settings from the stored settings of the union.
        /// </summary>
        public void SetGraphSettings(iosoGraphUnionStoredSettings settings, int startIndex)
        {
            if (settings == null)
                return;
            for (int i = startIndex; i < ChartCount && i < settings.Graps.Length; i++)
                if (settings.Graps[i] != null)
                    _charts[i].SetGraphSettings(settings.Graps[i]);
        }

        /// <summary>
        /// Every chart writes its current settings back; OnGraphPropChanged is passed on only when
        /// raisePropChangedEvent is set.
        /// </summary>
        public void SaveGraphSettings(bool raisePropChangedEvent)
        {
            _raisePropChanged = raisePropChangedEvent;
            try
            {
                foreach (nmGraphCtl chart in _charts)
                    chart.SaveGraphSettings(false);
            }
            finally
            {
                _raisePropChanged = true;
            }
        }

        /// <summary>Reloads the selected chart from its own stored settings.</summary>
        public void UpdateCurrentSettings()
        {
            if (Selected.m_GraphSettings != null)
                Selected.SetGraphSettings(Selected.m_GraphSettings);
        }

        #endregion

        #region Selected chart

        public GraphType SelectedCurDrawType
        {
            get { return Selected.CurDrawType; }
            set { Selected.CurDrawType = value; }
        }

        public void SelectedUpdatePlot()
        {
            Selected.UpdatePlot();
        }

        public void SelectedSetRowNumber(string sRowNumberText)
        {
            Selected.SetRowNumber(sRowNumberText);
        }

        public void SelectedSetSortingColName(string sName)
        {
            Selected.SetSortingColName(sName);
        }

        public void SelectedSetSortDirection(string sDirection)
        {
            Selected.SetSortDirection(sDirection);
        }

        public void SelectedSetEnabledPrev(bool bEnabled)
        {
            Selected.SetEnabledPrev(bEnabled);
        }

        public void SelectedSetEnabledNext(bool bEnabled)
        {
            Selected.SetEnabledNext(bEnabled);
        }

        #endregion
    }
}
