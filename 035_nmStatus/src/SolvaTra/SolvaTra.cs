/*
 * Shows a live status table for a set of calculation models. The first row is a bold summary row
 * with model ID 0, and each later row is one model. AddModel creates the rows, and each row's
 * ItemTag carries its nmCalcInfo, an optional viewer LinkLabel and the viewer process. A 200 ms
 * timer adds elapsed seconds to running rows and raises time events, then BuildList redraws every
 * row through FillItem. Status changes arrive through UpdateModelStatus and through the calls from
 * the calculation component. Those calls act on the summary row through CallInfoItem and share the
 * lock on this with the tick.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using nmSharedConst;
using nmProjInfo;
using System.Linq;
using System.Drawing.Drawing2D;
using nmShared;
using System.Xml.Linq;

namespace SolvaTra
{
    public class SolvaTra : UserControl
    {
        /// <summary>
        /// Values are positions in lvModelList.Columns and must stay in the same order as the
        /// designer's AddRange: name, status, current, previous, limit, total, viewer.
        /// </summary>
        private enum ColIndexes
        {
            Name = 0, Status, CurrentDuration, PrevDuration, MaxDuration, SumDuration, Viewer
        }

        /// <summary>
        /// Number of cells each row gets in FillItem. It must equal the member count of ColIndexes,
        /// so that the Viewer index, 6, exists in every row.
        /// </summary>
        private static readonly int ColCount = 7;

        public event OnAbnormalModelEventHandler OnAbnormalModel;
        public event ChartNotifyCurrentTimeDelegate CurrentTimeChanged;
        public event ChartNotifyTimeLimitsDelegate TimeLimitsChanged;

        private ColumnHeader clmName;
        private ColumnHeader clmStatus;
        private ColumnHeader clmMaxDuration;
        private ColumnHeader clmCurDuration;
        private ColumnHeader clmPrevDuration;
        private ColumnHeader clmTotalDuration;

        private System.Windows.Forms.Timer timer1;

        public nmWinControls.nmListView lvModelList;

        private Panel pnlBtns;

        private ToolTip toolTip;

        private HelpProvider helpProvider;
        private Panel panel1;
        private Panel panel4;
        private ColumnHeader clmViewer;
        private ImageList imageList;
        private IContainer components;

        protected nmProjInfoCls m_ProjInfo = null;
        /// <summary>
        /// Read from the FVViewerAutostart registry value in FillItem. It is true only when that
        /// value is the string "1".
        /// </summary>
        private bool _bAutostartFirstFVViver = false;
        /// <summary>
        /// Viewer executable path, refreshed from the registry each time FillItem fills a model
        /// row. UpdateTimeValue checks the file exists, and btn_Click launches it.
        /// </summary>
        private string _sFVViewerPAth = "";
        /// <summary>
        /// Number of viewer processes started by btn_Click and not yet released by ShutDownViewer.
        /// While it is above zero, autostart does not fire again.
        /// </summary>
        private int _iRunCount = 0;

        public SolvaTra()
        {
            InitializeComponent();
            InitTextValuesSolvaTraSolvaTra();
        }

        /// <summary>
        /// Replaces the designer's header texts with localized strings. clmViewer is not set here
        /// and keeps its empty header.
        /// </summary>
        private void InitTextValuesSolvaTraSolvaTra()
        {
            this.clmName.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmModuleName_Text;
            this.clmStatus.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmStatus_Text;
            this.clmMaxDuration.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmHandler_Text;
            this.clmCurDuration.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmCurTime_Text;
            this.clmPrevDuration.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmPrvTime_Text;
            this.clmTotalDuration.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ColumnHeader_clmTtlTime_Text;        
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SolvaTra));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pnlBtns = new Panel();
            this.toolTip = new ToolTip(this.components);
            this.helpProvider = new HelpProvider();
            this.panel1 = new Panel();
            this.panel4 = new Panel();
            this.lvModelList = new nmWinControls.nmListView();
            this.clmName = new ColumnHeader();
            this.clmStatus = new ColumnHeader();
            this.clmMaxDuration = new ColumnHeader();
            this.clmCurDuration = new ColumnHeader();
            this.clmPrevDuration = new ColumnHeader();
            this.clmTotalDuration = new ColumnHeader();
            this.clmViewer = new ColumnHeader();
            this.imageList = new ImageList(this.components);
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // pnlBtns
            // 
            this.pnlBtns.BorderStyle = BorderStyle.Fixed3D;
            this.pnlBtns.Dock = DockStyle.Bottom;
            this.pnlBtns.Location = new Point(0, 184);
            this.pnlBtns.Name = "pnlBtns";
            this.pnlBtns.Size = new Size(496, 24);
            this.pnlBtns.TabIndex = 3;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(1020, 328);
            this.panel1.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lvModelList);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(1020, 328);
            this.panel4.TabIndex = 2;
            // 
            // lvModelList
            // 
            this.lvModelList.BackColor = SystemColors.Window;
            this.lvModelList.Columns.AddRange(new ColumnHeader[] {
            this.clmName,
            this.clmStatus,
            this.clmCurDuration,
            this.clmPrevDuration,
            this.clmMaxDuration,
            this.clmTotalDuration,
            this.clmViewer});
            this.lvModelList.Dock = DockStyle.Fill;
            this.lvModelList.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lvModelList.FullRowSelect = true;
            this.lvModelList.GridLines = true;
            this.lvModelList.HideSelection = false;
            this.lvModelList.Location = new Point(0, 0);
            this.lvModelList.Name = "lvModelList";
            this.lvModelList.OwnerDraw = true;
            this.lvModelList.Size = new Size(1020, 328);
            this.lvModelList.TabIndex = 0;
            this.lvModelList.UseCompatibleStateImageBehavior = false;
            this.lvModelList.View = View.Details;
            this.lvModelList.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(this.lvModelList_DrawColumnHeader);
            this.lvModelList.DrawSubItem += new DrawListViewSubItemEventHandler(this.lvModelList_DrawSubItem);
            // 
            // clmName
            // 
            this.clmName.Text = "Математическая модель";
            this.clmName.Width = 144;
            // 
            // clmStatus
            // 
            this.clmStatus.Text = "Статус";
            this.clmStatus.Width = 130;
            // 
            // clmMaxDuration
            // 
            this.clmMaxDuration.Text = "Предельное время счета";
            this.clmMaxDuration.TextAlign = HorizontalAlignment.Right;
            this.clmMaxDuration.Width = 120;
            // 
            // clmCurDuration
            // 
            this.clmCurDuration.Text = "Текущее время счета";
            this.clmCurDuration.TextAlign = HorizontalAlignment.Right;
            this.clmCurDuration.Width = 120;
            // 
            // clmPrevDuration
            // 
            this.clmPrevDuration.Text = "Предыдущее время счета";
            this.clmPrevDuration.TextAlign = HorizontalAlignment.Right;
            this.clmPrevDuration.Width = 120;
            // 
            // clmTotalDuration
            // 
            this.clmTotalDuration.Text = "Суммарное время счета";
            this.clmTotalDuration.TextAlign = HorizontalAlignment.Right;
            this.clmTotalDuration.Width = 120;
            // 
            // clmViewer
            // 
            this.clmViewer.Text = "";
            this.clmViewer.Width = 90;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Magenta;
            this.imageList.Images.SetKeyName(0, "Control_ColorDialog.bmp");
            // 
            // SolvaTra
            // 
            this.AccessibleRole = AccessibleRole.None;
            this.Controls.Add(this.panel1);
            this.Name = "SolvaTra";
            this.Size = new Size(1020, 328);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public void ProjInfoUpdate(nmProjInfoCls projInfo)
        {
            m_ProjInfo = projInfo;
        }

        /// <summary>
        /// When the list is empty, the summary row with ID 0 is inserted first, so it always sits
        /// at index 0, where CallInfoItem looks for it.
        /// </summary>
        public void AddModel(long modelID, string modelName, long iMaxTimeCalcLimit, nmModelInfo nmi)
        {
            if (lvModelList.Items.Count == 0)
            {//только что создали новый проект
                //занести в модельку данные временного модуля - главного вызова
                //отобразить только строку главного вызова
                nmCalcInfo ii=new nmCalcInfo{ iModelID = 0, sModelName = "Все модели", CalcMode = nmModelModeStatus.mcmWaiting };
                var lvi = new ListViewItem(ii.sModelName) { Tag = new ItemTag { calcInfo = ii } };
                FillItem((lvModelList.Items.Add(lvi)).Index);
            }
            // The model name is reported to the translator before any row exists, keyed by the
            // model ID as a string.
            nmStatus.status.translator.UpdateModelMetric(modelID.ToString(), "name", modelName);

            // The limit goes into both iHandler and iTimeRunLimit. Earlier totals come from nmi,
            // so a reopened model shows its previous and summed times right away.
            nmCalcInfo mdlInfo = new nmCalcInfo
            {
                iModelID = modelID,
                sModelName = modelName,
                iHandler = iMaxTimeCalcLimit,
                CalcMode = nmModelModeStatus.mcmWaiting,
                Tag = 0,
                iTimeRunLimit = iMaxTimeCalcLimit,
                dblTimeCurRun = 0,
                dblTimeFrmFrstRun = nmi.CalculationFullTime,
                dblTimeLastRun = nmi.CalculationLastTime,
                nmi = nmi
            };

            // Limits are passed in milliseconds: a 600 s limit gives the range 0..600000.
            RaiseTimeLimitsChanged(modelID, 0, (int)iMaxTimeCalcLimit * 1000);

            ListViewItem lvItem = new ListViewItem(modelName, 0);
            // Each model row owns a LinkLabel hosted inside the list view. It starts hidden and
            // disabled; UpdateTimeValue decides visibility each tick, and lvModelList_DrawSubItem
            // places it over the Viewer cell.
            LinkLabel previewLabel = new LinkLabel();
            lvModelList.Controls.Add(previewLabel);
            previewLabel.Text = nmMUI.nmMUISupportForm.SolvaTra_SolvaTra_ViewerLabel_Text;
            previewLabel.Click += new EventHandler(this.btn_Click);
            previewLabel.Enabled = false;
            previewLabel.Visible = false;

            // The same ItemTag is shared by the row and the label, so btn_Click can reach the
            // row's model info and process from the clicked label.
            var item = new ItemTag { calcInfo = mdlInfo, PreviewLabel = previewLabel };
            previewLabel.Tag = item;
            lvItem.Tag = item;
            FillItem((lvModelList.Items.Add(lvItem)).Index);
        }

        private void UpdateSubItem(ListViewItem.ListViewSubItem lvsbi, string text,
            Color foreColor, Color backColor, Font font)
        {
            lvsbi.Text = text;
            lvsbi.ForeColor = foreColor;
            lvsbi.BackColor = backColor;
            lvsbi.Font = font;
        }

        /// <summary>
        /// Each cell takes the row's current colors and font, so the summary row's bold font and
        /// background carry into every cell written here.
        /// </summary>
        private void UpdateSubItem(ListViewItem item, ColIndexes colIndex,
            string text)
        {
            UpdateSubItem(item.SubItems[(int)colIndex], text, item.ForeColor, item.BackColor, item.Font);
        }

        /// <summary>Total run time of a model: finished runs, plus the current run while it runs (not for the summary row).</summary>
        private static double SumRunSeconds(nmCalcInfo mdlInfo, bool isAll)
        {
            // For example, a running model with 100 s from earlier runs and 20 s in the current
            // run gives 120 s. The summary row returns only dblTimeFrmFrstRun, which
            // SetFullCalcTime and SetPrevCalcTime set.
            return isAll
                ? mdlInfo.dblTimeFrmFrstRun
                : mdlInfo.dblTimeFrmFrstRun + (mdlInfo.CalcMode == nmModelModeStatus.mcmRunning ? mdlInfo.dblTimeCurRun : 0);
        }

        /// <summary>
        /// Writes every cell of one row from its nmCalcInfo. Rows without an ItemTag are left as
        /// they are.
        /// </summary>
        private void FillItem(ListViewItem item)
        {
            ItemTag itemTag = item.Tag as ItemTag;
            if (itemTag == null)
                return;
            
            var mdlInfo = itemTag.calcInfo;
            var isAll = mdlInfo.iModelID == 0;

            // A new ListViewItem has a single subitem. It is rebuilt here to exactly ColCount
            // empty cells so every ColIndexes position can be indexed.
            if (item.SubItems.Count != ColCount)
            {
                item.SubItems.Clear();
                item.SubItems.AddRange(Enumerable.Repeat(string.Empty, ColCount).ToArray());
            }

            // The summary row is recognized only by model ID 0 and gets bold text on a MintCream
            // background.
            if (isAll)
            {
                item.Font = new Font(item.Font, FontStyle.Bold);
                item.ForeColor = iosoColor.Black;
                item.BackColor = Color.MintCream;
            }

            item.Text = mdlInfo.sModelName;

            UpdateSubItem(item, ColIndexes.Status, CalcStatusHelper.GetStrStatus(mdlInfo.CalcMode));

            TimeSpan tempSpan = new TimeSpan(0);
            if (mdlInfo.CalcMode == nmModelModeStatus.mcmRunning)
            {

                // Seconds are truncated to whole numbers. For example, 3725.8 becomes 3725 and is
                // shown as "01:02:05".
                tempSpan = new TimeSpan(0, 0, (int)mdlInfo.dblTimeCurRun);
                UpdateSubItem(item, ColIndexes.CurrentDuration, tempSpan.ToString());
            }
            else
            {
                // The current-run cell is blank whenever the row is not running, even though
                // dblTimeCurRun keeps its last value.
                UpdateSubItem(item, ColIndexes.CurrentDuration, "");
            }

            tempSpan = new TimeSpan(0, 0, (int)mdlInfo.dblTimeLastRun);
            UpdateSubItem(item, ColIndexes.PrevDuration, tempSpan.ToString());

            // A limit of -1 or below means no limit and leaves the cell blank. The summary row
            // never shows a limit.
            if (!isAll && (int)mdlInfo.iTimeRunLimit > -1)
            {

                tempSpan = new TimeSpan(0, 0, (int)mdlInfo.iTimeRunLimit);
                UpdateSubItem(item, ColIndexes.MaxDuration, tempSpan.ToString());
            }
            else
            {
                UpdateSubItem(item, ColIndexes.MaxDuration, "");
            }

            tempSpan = new TimeSpan(0, 0, (int)SumRunSeconds(mdlInfo, isAll));
            UpdateSubItem(item, ColIndexes.SumDuration, tempSpan.ToString());

            // The status color replaces the row's fore color, including the Black set above for
            // the summary row, on the row and all its cells.
            Color color = CalcStatusHelper.DetectColor(mdlInfo.CalcMode);
            item.ForeColor = color;
            foreach (ListViewItem.ListViewSubItem subitem in item.SubItems)
            {
                subitem.ForeColor = color;
            }

            // Only model rows read the viewer settings, so an empty list or one holding only the
            // summary row never opens the registry key.
            if (isAll)
                return;

            // Opens the application's key under HKEY_CURRENT_USER. If the key or a value is
            // missing, the previous field value is kept.
            using (Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(
               nmRegMUIConst.nmMUIConst.csRegKeyAppName, true))
            {
                if (regKey != null)
                {
                    object regVal = regKey.GetValue("FVViewerPath");
                    if (regVal != null)
                        _sFVViewerPAth = (string)regVal;
                    regVal = regKey.GetValue("FVViewerAutostart");
                    if (regVal != null)
                        _bAutostartFirstFVViver = ((string)regVal == "1" ? true : false);
                }
            }
        }

        private void FillItem(long iIndex)
        {
            FillItem(lvModelList.Items[(int)iIndex]);
        }

        /// <summary>
        /// Returns the summary row, which AddModel always inserts first. It is null only when the
        /// list is empty.
        /// </summary>
        private ListViewItem CallInfoItem
        {
            get { return lvModelList.Items.Count > 0 ? lvModelList.Items[0] : null; }
        }

        /// <summary>
        /// Called from timer1_Tick with the timer interval. With 200 ms each tick adds 0.2 s, so
        /// five ticks add 1.0 s to a running model.
        /// </summary>
        private void UpdateTimeValue(int iIntervalMilliseconds)
        {
            lock (this)
            {
                long iCount = lvModelList.Items.Count;
                for (int i = 0; i < iCount; i++)
                {
                    ListViewItem item = lvModelList.Items[i];

                    ItemTag itemTag = item.Tag as ItemTag;
                    // A row without an ItemTag ends the whole pass here, so BuildList is not
                    // reached on that tick.
                    if (itemTag == null)
                        return;

                    var mdlInfo = itemTag.calcInfo;

                    var isAll = mdlInfo.iModelID == 0;
                    var seconds = iIntervalMilliseconds / 1000.0;
                    // The summary row accumulates time on every tick whatever its mode.
                    // OnStartCall resets it, and FillItem shows it only while the mode is running.
                    if (isAll)
                    {
                        mdlInfo.dblTimeCurRun += seconds;
                    }
                    else
                    {
                        if (mdlInfo.CalcMode == nmModelModeStatus.mcmRunning)
                        {
                            mdlInfo.dblTimeCurRun += seconds;
                            // The event receives whole milliseconds. For example, 12.4 s gives
                            // 12400.
                            RaiseCurrentTimeChanged(mdlInfo.iModelID, (int)(mdlInfo.dblTimeCurRun * 1000));
                        }

                        // The viewer link is shown only for models whose type guid equals
                        // nmModelTypeGuides.flowVisionModel.
                        itemTag.PreviewLabel.Visible = mdlInfo.nmi.ModelTypeGuid ==
                                                       nmModelTypeGuides.flowVisionModel;
                        if (itemTag.PreviewLabel.Visible)
                        {
                            if (mdlInfo.nmi.IP == "127.0.0.1" || string.Compare(mdlInfo.nmi.IP, "localhost", true) == 0)
                            {
                                if (System.IO.File.Exists(
                                    System.IO.Path.GetDirectoryName(mdlInfo.nmi.LocalPath) +
                                    (@"\FvViewerCommandLine.txt")) && System.IO.File.Exists(_sFVViewerPAth))
                                {
                                    itemTag.PreviewLabel.Enabled = true;
                                    // Autostart fires only when no viewer is counted as running.
                                    // btn_Click then raises _iRunCount, so later ticks skip it
                                    // until ShutDownViewer brings the count back to zero.
                                    if (_iRunCount == 0 && _bAutostartFirstFVViver)
                                        btn_Click(itemTag.PreviewLabel, null);
                                }
                                else
                                {
                                    itemTag.PreviewLabel.Enabled = false;
                                }
                            }
                            else
                            {
                                itemTag.PreviewLabel.Enabled = false;
                            }
                        }
                        else
                        {
                            itemTag.PreviewLabel.Enabled = false;
                        }
                    }

                    itemTag.calcInfo = mdlInfo;
                    item.Tag = itemTag;
                }
                // After the time values change, every row is refilled, so the table is redrawn on
                // each tick.
                BuildList();
            }
        }

        private readonly object oBuildListLock = new object();
        /// <summary>
        /// Refills every row by index through FillItem. The separate lock object serializes
        /// concurrent callers of this method only.
        /// </summary>
        private void BuildList()
        {
            lock (oBuildListLock)
            {
                long iCount = lvModelList.Items.Count;
                for (int i = 0; i < iCount; i++)
                {
                    FillItem(i);
                }
            }
        }

        public void Start(bool toContinue)
        {
            // When toContinue is true, the summary row is set to running and its total cleared.
            // Each model's previous and total times are zeroed, both here and in its nmi. The
            // timer starts in both cases.
            if (toContinue)
            {
                //с самого начала расчетов, 
                //поэтому время с прежнего расчета не должно учитываться
                foreach (ListViewItem item in lvModelList.Items)
                {
                    ItemTag itemTag = item.Tag as ItemTag;
                    if (itemTag == null)
                        continue;
                    var mdlInfo = itemTag.calcInfo;
                    if (mdlInfo.iModelID == 0)
                    {
                        mdlInfo.CalcMode = nmModelModeStatus.mcmRunning;
                        mdlInfo.dblTimeFrmFrstRun = 0;
                        FillItem(item);
                    }
                    else
                    {
                        mdlInfo.nmi.CalculationLastTime =
                        mdlInfo.nmi.CalculationFullTime =
                        mdlInfo.dblTimeFrmFrstRun = 0;
                    }
                }
            }
            this.timer1.Start();
        }

        public void Stop(bool calculationFinished)
        {
            this.timer1.Stop();
            var lvi = CallInfoItem;
            if (lvi == null)
                return;
            ((ItemTag)CallInfoItem.Tag).calcInfo.CalcMode = calculationFinished ? nmModelModeStatus.mcmShutdown : nmModelModeStatus.mcmWaiting;
            FillItem(lvi);
        }

        /// <summary>
        /// Linear scan in list order that returns the first row whose model ID matches. Passing 0
        /// finds the summary row, and an unknown ID gives null.
        /// </summary>
        private ListViewItem FindItemByModelID(long iModelID)
        {
            //список должен быть непустой
            long iCount = this.lvModelList.Items.Count;
            for (int i = 0; i < iCount; i++)
            {
                ListViewItem curItem = this.lvModelList.Items[i];

                ItemTag itemTag = curItem.Tag as ItemTag;
                if (itemTag == null)
                    continue;

                if (itemTag.calcInfo.iModelID == iModelID)
                    return curItem;
            }//for
            return null;
        }

        /// <summary>
        /// An unknown model ID is reported as waiting rather than as an error.
        /// </summary>
        public nmModelModeStatus GetModelStatus(long modelId)
        {
            var item = FindItemByModelID(modelId);
            return item == null ? nmModelModeStatus.mcmWaiting : ((ItemTag) item.Tag).calcInfo.CalcMode;
        }

        public void UpdateModelStatus(long iModelID, nmModelModeStatus mmsNewStatus, object additionalInfo = null)
        {
            // The metric is sent before the row lookup, so the translator is updated even for IDs
            // with no row.
            nmStatus.status.translator.UpdateModelMetric(iModelID.ToString(), "status", mmsNewStatus);

            // Holds the same lock as UpdateTimeValue and GetPrcssStatusInXML while the row's state
            // changes.
            lock (this)
            {
                ListViewItem curItem = this.FindItemByModelID(iModelID);
                if (curItem == null) return;

                switch (mmsNewStatus)
                {
                    case nmModelModeStatus.mcmRunning:
                        this.UpdtModelStatusToRun(curItem);
                        break;
                    case nmModelModeStatus.mcmShutdown:
                        this.UpdtModelStatusToStopped(curItem);
                        break;
                    case nmModelModeStatus.mcmWaiting:
                        this.UpdtModelStatusToWait(curItem);
                        break;
                    case nmModelModeStatus.mcmResultsCopy:
                        this.UpdtModelStatusToResultsCopy(curItem);
                        break;
                    case nmModelModeStatus.mcmWaitReconnect:
                        // For this status, additionalInfo must hold a boxed int error code, which
                        // is unboxed here.
                        this.UpdtModelStatusToWaitReconnect(curItem, (int) additionalInfo);
                        break;
                }
            }
        }

        /// <summary>
        /// Kills the row's viewer process if it is still running, then clears the reference so
        /// later calls on the same row do nothing.
        /// </summary>
        private void ShutDownViewer(ItemTag curTag)
        {
            nmCalcInfo mdlInfo = curTag.calcInfo;
            if ((curTag.prc != null) && (!curTag.prc.HasExited)) curTag.prc.Kill();
            // The count never goes below zero. It is decremented only when this row had a viewer.
            if (curTag.prc != null && _iRunCount > 0) _iRunCount--;
            curTag.prc = null;
            return;
        }

        /// <summary>
        /// Stops every viewer first, then removes all hosted labels and rows. The next AddModel
        /// therefore recreates the summary row at index 0.
        /// </summary>
        public void ClearModelList()
        {
            long iCount = this.lvModelList.Items.Count;
            for (int i = 0; i < iCount; i++)
            {
                ListViewItem curItem = this.lvModelList.Items[i];
                ItemTag curTag = curItem.Tag as ItemTag;
                if (curTag == null) continue;
                ShutDownViewer(curTag);
            }
            this.lvModelList.Controls.Clear();
            this.lvModelList.Items.Clear();
        }

        /// <summary>
        /// Returns the first selected row in list order, or null when nothing is selected.
        /// </summary>
        public ListViewItem GetSelectedItem()
        {
            //список должен быть непустой
            long iCount = this.lvModelList.Items.Count;
            for (int i = 0; i < iCount; i++)
            {
                ListViewItem curItem = this.lvModelList.Items[i];
                if (curItem.Selected) return curItem;
            }//for
            return null;
        }

        /// <summary>
        /// For a model row, the current run becomes the last run and is added to the total, for
        /// example 100 s plus 20 s gives 120 s. The viewer is then shut down. The summary row is
        /// left as it is, but the list is still rebuilt.
        /// </summary>
        private void UpdtModelStatusToStopped(ListViewItem item)
        {
            ItemTag itemTag = item.Tag as ItemTag;
            if (itemTag == null)
                return;
            var mdlInfo = itemTag.calcInfo;

            if (mdlInfo.iModelID != 0) //если это не строка главного вызова
            {
                // Returning when already shut down keeps a repeated stop from adding the same run
                // to the total twice, which would turn 120 s into 140 s.
                if (mdlInfo.CalcMode == nmModelModeStatus.mcmShutdown) return;
                mdlInfo.CalcMode = nmModelModeStatus.mcmShutdown;
                mdlInfo.Tag = 0;
                mdlInfo.dblTimeLastRun = mdlInfo.nmi.CalculationLastTime = mdlInfo.dblTimeCurRun;
                mdlInfo.nmi.CalculationFullTime =mdlInfo.dblTimeFrmFrstRun += mdlInfo.dblTimeCurRun;
                itemTag.calcInfo = mdlInfo;
                ShutDownViewer(itemTag);
            }
            item.Tag = itemTag;
            BuildList();
        }

        private void UpdtModelStatusToWait(ListViewItem item)
        {
            ItemTag itemTag = item.Tag as ItemTag;
            if (itemTag == null)
                return;
            var mdlInfo = itemTag.calcInfo;
            
            if (mdlInfo.iModelID != 0) //если это не строка главного вызова
            {
                // Returning when already waiting keeps a repeated status from changing anything.
                // Otherwise only the last-run time is updated; the total is not.
                if (mdlInfo.CalcMode == nmModelModeStatus.mcmWaiting) return;
                mdlInfo.CalcMode = nmModelModeStatus.mcmWaiting;
                mdlInfo.Tag = 0;
                mdlInfo.dblTimeLastRun = mdlInfo.nmi.CalculationLastTime = mdlInfo.dblTimeCurRun;
            }
            itemTag.calcInfo = mdlInfo;
            item.Tag = itemTag;
            BuildList();
        }

        private void UpdtModelStatusToRun(ListViewItem item)
        {
            ItemTag itemTag = item.Tag as ItemTag;
        if (itemTag == null)
                return;
           var mdlInfo = itemTag.calcInfo;

            // The previous current run is saved as the last run, then the counter restarts at 0.
            // There is no already-running check, so a repeated running status restarts the count.
            if (mdlInfo.iModelID != 0) //если это не строка главного вызова
            {
                mdlInfo.CalcMode = nmModelModeStatus.mcmRunning;
                mdlInfo.Tag = 0;
                mdlInfo.dblTimeLastRun = mdlInfo.nmi.CalculationLastTime = mdlInfo.dblTimeCurRun;
                mdlInfo.dblTimeCurRun = 0;
            }
            itemTag.calcInfo = mdlInfo;
            item.Tag = itemTag;

            BuildList();
        }

        /// <summary>
        /// No ID check here, so the summary row can also be put into results-copy mode. Tag is set
        /// to 0 as in the other status changes.
        /// </summary>
        private void UpdtModelStatusToResultsCopy(ListViewItem item)
        {
            ItemTag itemTag = item.Tag as ItemTag;
            if (itemTag == null)
                return;
            var mdlInfo = itemTag.calcInfo;
            
            {
                mdlInfo.CalcMode = nmModelModeStatus.mcmResultsCopy;
                mdlInfo.Tag = 0;
            }
            itemTag.calcInfo = mdlInfo;
            item.Tag = itemTag;

            BuildList();
        }

        private void UpdtModelStatusToWaitReconnect(ListViewItem item, int errCode)
        {
            ItemTag itemTag = item.Tag as ItemTag;
            if (itemTag == null)
                return;
            var mdlInfo = itemTag.calcInfo;

            {
                // A repeated reconnect status with the same error code changes nothing. A
                // different code replaces the one stored in Tag.
                if (mdlInfo.CalcMode == nmModelModeStatus.mcmWaitReconnect && 
                    mdlInfo.Tag != null && (int)mdlInfo.Tag == errCode) 
                        return;
                mdlInfo.CalcMode = nmModelModeStatus.mcmWaitReconnect;
                mdlInfo.Tag = errCode;

            }
            itemTag.calcInfo = mdlInfo;
            item.Tag = itemTag;
            BuildList();
        }

        /// <summary>
        /// Builds one ModelCalcInfo element per row, summary row included, inside a Models root. A
        /// row without an ItemTag yields null, which XElement skips.
        /// </summary>
        public XElement GetPrcssStatusInXML()
        {
            lock (this)
            {
                List<XElement> models = new List<XElement>();
                for (int i = 0; i < lvModelList.Items.Count; i++)
                {
                    var item = lvModelList.Items[i];
                    models.Add(GetMdlStatusInXML(item));
                }
                return new XElement("Models", models);
            }
        }

        private XElement GetMdlStatusInXML(ListViewItem item)
        {
            ItemTag itemTag = item.Tag as ItemTag;
            if (itemTag == null)
                return null;
            var mdlInfo = itemTag.calcInfo;

            // Times use the same whole-second TimeSpan text as the table. Unlike FillItem, the
            // limit attribute is not blanked for the summary row.
            return new XElement("ModelCalcInfo",
                new XAttribute("name", mdlInfo.sModelName),
                new XAttribute("status", CalcStatusHelper.GetStrStatus(mdlInfo.CalcMode)),
                new XAttribute("timeLimit", (int)mdlInfo.iTimeRunLimit > -1
                            ? new TimeSpan(0, 0, (int) mdlInfo.iTimeRunLimit).ToString()
                            : ""),
                new XAttribute("timeCurRun", mdlInfo.CalcMode == nmModelModeStatus.mcmRunning
                            ? new TimeSpan(0, 0, (int) mdlInfo.dblTimeCurRun).ToString()
                            : ""),
                new XAttribute("timeLastRun", new TimeSpan(0, 0, (int)mdlInfo.dblTimeLastRun).ToString()),
                new XAttribute("timeSummaryRun",new TimeSpan(0,0,(int)SumRunSeconds(mdlInfo, mdlInfo.iModelID == 0)).ToString())
                );
        }

        #region Вызов от компонента расчета

        /// <summary>
        /// Restarts the summary row's counter, so the time shown counts from this call.
        /// </summary>
        public void OnStartCall()
        {
            var lvi = CallInfoItem;
            if (lvi == null)
                return;
            var itemTag = (ItemTag) lvi.Tag;
            itemTag.calcInfo.CalcMode = nmModelModeStatus.mcmRunning;
            itemTag.calcInfo.dblTimeCurRun = 0;
            FillItem(lvi);
        }

        /// <summary>
        /// The summary row's current run becomes its previous-run time; for example, 45.6 s is
        /// shown as "00:00:45".
        /// </summary>
        public void OnCompleteCall()
        {
            var lvi = CallInfoItem;
            if (lvi == null)
                return;
            var itemTag = (ItemTag) lvi.Tag;
            itemTag.calcInfo.CalcMode = nmModelModeStatus.mcmWaiting;
            itemTag.calcInfo.dblTimeLastRun = itemTag.calcInfo.dblTimeCurRun;
            FillItem(lvi);
        }

        public void OnBreakCall()
        {
            var lvi = CallInfoItem;
            if (lvi == null)
                return;
            ((ItemTag)lvi.Tag).calcInfo.CalcMode = nmModelModeStatus.mcmShutdown;
            FillItem(lvi);
        }

        /// <summary>
        /// Overwrites the summary row's total, which SumRunSeconds then returns unchanged for that
        /// row.
        /// </summary>
        public void SetFullCalcTime(int seconds)
        {
            var lvi = CallInfoItem;
            if (lvi == null)
                return;
            ((ItemTag)CallInfoItem.Tag).calcInfo.dblTimeFrmFrstRun = seconds;
            FillItem(lvi);
        }

        /// <summary>
        /// Sets both the summary row's total and previous-run time in seconds.
        /// </summary>
        public void SetPrevCalcTime(int totalCalcDuration, int calcPointDuration)
        {
            var lvi = CallInfoItem;
            if (lvi == null)
                return;
            var itemTag = (ItemTag)CallInfoItem.Tag;
            itemTag.calcInfo.dblTimeFrmFrstRun = totalCalcDuration;
            itemTag.calcInfo.dblTimeLastRun = calcPointDuration;
            FillItem(lvi);
        }

        #endregion//Вызов от компонента расчета

        #region Events

        protected virtual void RaiseOnAbnormalModel()
        {
            RaiseOnAbnormalModel(false);
        }

        /// <summary>
        /// The handler gets a null first argument and the force flag, passed through
        /// MTDelegate.Invoke.
        /// </summary>
        protected virtual void RaiseOnAbnormalModel(bool bForceAbnormal)
        {
            if (OnAbnormalModel != null)
                MTDelegate.Invoke(OnAbnormalModel, new object[] { null, bForceAbnormal });
        }

        protected virtual void RaiseCurrentTimeChanged(long iModelID, int CurrentTime)
        {
            if (CurrentTimeChanged != null)
                MTDelegate.Invoke(CurrentTimeChanged, new object[] { iModelID, CurrentTime });
        }

        public virtual void RaiseTimeLimitsChanged(long iModelID, int MinValue, int MaxValue)
        {
            if (TimeLimitsChanged != null)
                MTDelegate.Invoke(TimeLimitsChanged, new object[] { iModelID, MinValue, MaxValue });
        }

        public event nmEventHandler_BeforeTimer BeforeTimer;

        /// <summary>
        /// With no handler the tick proceeds. Otherwise the handler's result is cast to bool and
        /// decides whether it proceeds.
        /// </summary>
        protected virtual bool RaiseBeforeTimer()
        {
            if (BeforeTimer != null)
                return (bool)MTDelegate.Invoke(BeforeTimer, new object[] { this });
            else
                return true;
        }

        public event nmEventHandler_AfterTimer AfterTimer;

        protected virtual void RaiseAfterTimer(double ms)
        {
            if (AfterTimer != null)
                MTDelegate.Invoke(AfterTimer, new object[] { this, ms });
        }

        #endregion

        /// <summary>
        /// A false result from BeforeTimer skips the whole tick, so no time is added for it.
        /// AfterTimer receives the fixed interval, 200, not a measured duration.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!RaiseBeforeTimer())
                return;
            UpdateTimeValue(this.timer1.Interval);
            RaiseAfterTimer(this.timer1.Interval);
        }

        private void lvModelList_DrawSubItem(
            object sender, System.Windows.Forms.DrawListViewSubItemEventArgs e)
        {
            // Default to allow the item to draw.
            e.DrawDefault = true;

            // If not details view, default to allow draw.
            if (lvModelList.View != View.Details) return;
            // Only the Viewer column is custom-drawn. Every other cell keeps the default drawing
            // set above.
            if (e.ColumnIndex != (int)ColIndexes.Viewer) return;

            e.DrawDefault = false;
            Graphics g = e.Graphics;
            using (SolidBrush lvBrush = new SolidBrush(Color.White))
            {
                g.FillRectangle(lvBrush, e.Bounds);
            }
            // Select a unit.
            g.PageUnit = GraphicsUnit.Pixel;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.SmoothingMode = SmoothingMode.HighQuality;

            ItemTag itemTag = e.Item.Tag as ItemTag;
            if (itemTag == null)
                return;

            var previewLabel = itemTag.PreviewLabel;
            if (previewLabel == null)
                return;
            var lblBounds = e.Bounds;
            // The label is inset by 2 px on each side. For example, a 90x17 cell at (x, y) gives
            // an 86x13 label at (x+2, y+2), so the link follows the cell when columns move or
            // resize.
            lblBounds.Inflate(-2, -2);
            previewLabel.Bounds = lblBounds;
        }

        /// <summary>
        /// Launches the viewer through the shell from the application's startup folder. The
        /// arguments are the whole text of FvViewerCommandLine.txt in the model's folder, and the
        /// process is kept on the tag so ShutDownViewer can end it.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            var prcInfo = new ProcessStartInfo();
            prcInfo.UseShellExecute = true;
            prcInfo.WorkingDirectory = Application.StartupPath;
            prcInfo.FileName = _sFVViewerPAth;

            ItemTag itemTag = (ItemTag)((LinkLabel)sender).Tag;

            nmModelInfo mdlInfo = itemTag.calcInfo.nmi;
            if (itemTag == null)
                return;
            prcInfo.Arguments = System.IO.File.ReadAllText(System.IO.Path.GetDirectoryName(mdlInfo.LocalPath) +
                                                           (@"\FvViewerCommandLine.txt"));
            itemTag.prc = System.Diagnostics.Process.Start(prcInfo);
            _iRunCount++;
        }

        /// <summary>
        /// With OwnerDraw on, headers would not be painted unless DrawDefault is set, so the
        /// standard header drawing is requested here.
        /// </summary>
        private void lvModelList_DrawColumnHeader(
            object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Default to allow the item to draw.
            e.DrawDefault = true;
        }
    }
}
