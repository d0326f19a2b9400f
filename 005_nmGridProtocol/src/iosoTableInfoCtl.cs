/*
 * Draws a narrow strip beside a protocol grid that marks each visible calculation row. A row gets
 * an attachment icon when saved files exist for its call index, or a warning icon with a short
 * failure summary when its protocol point recorded a crash. UpdateData binds the project, the grid
 * and the mode (task or parametric study) and rebuilds the set of call indices that have saved
 * files. Painting and double-click then walk the grid's visible rows, read the call index from
 * column 0, and line up with the grid through TopOffset. Double-clicking a marked row opens its
 * saved files or raises DialogShowAbnormalPointInfo, and the embedded statistics button's
 * call-index event is forwarded unchanged.
 */
using nmMUI;
using nmProjInfo;
using nmGrid;
using nmShared;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Drawing;

namespace nmGridProtocol {
    public class iosoTableInfoCtl : UserControl {
        public delegate void DialogShowAbnormalPointInfoEventHandler(object sender, nmProtocolPoint p);
        /// <summary>
        /// Holds the call indices that have saved files. Painting and double-click only test its
        /// keys, and it is cleared and refilled on every list update.
        /// </summary>
        public ConcurrentDictionary<int, string> SafeFileFolderExistsMap {
            get {
                return _safeFileFolderExistsMap;
            }
        }
        private ConcurrentDictionary<int, string> _safeFileFolderExistsMap =
            new ConcurrentDictionary<int, string>();
        private HashSet<string> _safeFileFolderExistsList = new HashSet<string>();
        private Image _safeFileFolderExistsImage = Properties.Resources.AttachmentHS;
        private Image _abnormalImage = Properties.Resources.exclamation12;

        /// <summary>
        /// Bit flags for how a saved file relates to the model's data files. All is 1|2|4 = 7,
        /// which lets the classification loop stop early.
        /// </summary>
        private enum SafeFileTypeFlags { Empty = 0, Inputs = 1, Outputs = 2, Others = 4, All = 7 }
        /// <summary>
        /// Union of the flags of every saved file classified in the last update.
        /// </summary>
        private int _safeFileTypeFlags = 0;
        private nmProjInfoCls m_ProjInfo;
        private nmGridCtl _grid = null;
        private bool _isTask;
        private bool _showResizeButton = true;
        private dlgCalcNodesInfo _dlgCalcNodesInfo = null;
        /// <summary>
        /// X position where failure text starts, and also the width the control collapses to.
        /// </summary>
        private int _leftTextPos = 29;
        private int _topOffset = 0;
        private System.ComponentModel.IContainer components;
        private Panel pnlGrdHistoryPaperclips;
        private Button pbSize;
        private ToolTip toolTip;
        private iosoCalcNodesInfoButton pbShowCalcNodesStatInfo;

        public iosoTableInfoCtl() : base() {
            this.InitializeComponent();
        }

        /// <summary>
        /// currentCallIndex defaults to -1. Rebinding here also rebuilds the saved-file lists for
        /// the new project and mode.
        /// </summary>
        public void UpdateData(nmProjInfoCls projInfo, nmGridCtl grd, bool isTask, int currentCallIndex = -1) {
            m_ProjInfo = projInfo;
            _grid = grd;
            _isTask = isTask;
            this.pbShowCalcNodesStatInfo.Init(projInfo, isTask, currentCallIndex);
            SafeFileFolderExistListUpdate();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (null != this.components))
                this.components.Dispose();
            if (null != _dlgCalcNodesInfo) {
                _dlgCalcNodesInfo.Dispose();
                _dlgCalcNodesInfo = null;
            }
            base.Dispose(disposing);
        }

        public bool ShowResizeButton {
            get { return _showResizeButton; }
            set { this.pbSize.Visible = _showResizeButton = value; }
        }

        /// <summary>
        /// Vertical shift between this panel and the grid's rows. Every row position read from the
        /// grid is offset by it, and the resize button moves with it.
        /// </summary>
        public int TopOffset {
            get { return _topOffset; }
            set {
                _topOffset = value;
                this.pbSize.Top = _topOffset + 2;
                this.Refresh();
            }
        }

        public int CurrentCallIndex {
            get { return pbShowCalcNodesStatInfo.CurrentCallIndex; }
            set { pbShowCalcNodesStatInfo.CurrentCallIndex = value; }
        }

        /// <summary>
        /// Call indices are 1-based, so index 1 checks protocol element 0. A null point is only
        /// logged, and the path is still built.
        /// </summary>
        private string GetSafeFilesRootDirectoryPath(nmTaskInfo task, int callIndex) {
            SharedLog.AddToLogAssertIf(
                $"GetSafeFilesRootDirectoryPath - protocol point is null, call index = {callIndex}",
                null == (object)m_ProjInfo.Tasks.SelectedTask.CalcProtocol[callIndex - 1]
            );
            return nmModelSafeFileInfo.GetRootDirectoryWorkPath(task, callIndex);
        }

        private string GetSafeFilesRootDirectoryPath(nmParametricTask study, int callIndex) {
            SharedLog.AddToLogAssertIf(
                $"GetSafeFilesRootDirectoryPath - protocol point is null, call index = {callIndex}",
                null == (object)m_ProjInfo.ParamStudioProtocol[callIndex - 1]
            );
            return nmModelSafeFileInfo.GetRootDirectoryWorkPath(study, callIndex);
        }

        private string GetSafeFilesRootDirectoryPath(int callIndex) {
            return _isTask ? 
                GetSafeFilesRootDirectoryPath(m_ProjInfo.Tasks.SelectedTask, callIndex) :
                GetSafeFilesRootDirectoryPath(m_ProjInfo.GetCurrentParametricStudy(), callIndex);
        }

        private void SafeFileFolderExistListClear() {
            _safeFileTypeFlags = (int)SafeFileTypeFlags.Empty;
            _safeFileFolderExistsList.Clear();
            _safeFileFolderExistsMap.Clear();            
        }

        /// <summary>
        /// Everything is cleared first, so an early return leaves the lists empty and an exception
        /// leaves them partly filled.
        /// </summary>
        private void SafeFileFolderExistListUpdate(string rootPath) {
            SafeFileFolderExistListClear();
            if ((null == m_ProjInfo) || string.IsNullOrEmpty(rootPath))
                return;
            try {
                var pathExists = false;
                // Each saved file is classified by its Source path, compared case-insensitively.
                // It is Inputs when it matches an input file, else Outputs when it matches an
                // output file, else Others. For example, one file matching an input and one
                // matching nothing give 1|4 = 5.
                foreach (nmModelInfo modelInfo in m_ProjInfo.Models) {
                    if ((null == modelInfo.SafeFiles) || (0 == modelInfo.SafeFiles.Length))
                        continue;
                    // Set when at least one model has saved files; if none does, the folder lists
                    // stay empty.
                    pathExists = true;
                    // Once all three flags are set, later models cannot change the union, so their
                    // files are not classified.
                    if ((int)SafeFileTypeFlags.All == _safeFileTypeFlags)
                        continue;
                    foreach (nmModelSafeFileInfo safeFile in modelInfo.SafeFiles) {
                        var state = (int)SafeFileTypeFlags.Empty;
                        foreach (nmDataFileInfo inFile in modelInfo.InFiles)
                            if (0 == string.Compare(inFile.LocalPath, safeFile.Source, true)) {
                                state |= (int)SafeFileTypeFlags.Inputs;
                                break;
                            }
                        if ((int)SafeFileTypeFlags.Empty == state)
                            foreach (nmDataFileInfo outFile in modelInfo.OutFiles)
                                if (0 == string.Compare(outFile.LocalPath, safeFile.Source, true)) {
                                    state |= (int)SafeFileTypeFlags.Outputs;
                                    break;
                                }
                        if ((int)SafeFileTypeFlags.Empty == state)
                            state |= (int)SafeFileTypeFlags.Others;
                        _safeFileTypeFlags |= state;
                    }
                } // foreach (nmModelInfo modelInfo in m_ProjInfo.Models)
                if (!pathExists)
                    return;
                // Folder lists are filled only for a project that has a file path.
                if (!string.IsNullOrEmpty(m_ProjInfo.ProjFilePath))
                    nmModelSafeFileInfo.FillFileFolderExistsLists(
                        rootPath,
                        _safeFileFolderExistsList,
                        _safeFileFolderExistsMap
                    );

            } catch (Exception e) {
                SharedLog.AddToLog("iosoTableInfoCtl.SafeFileFolderExistListUpdate", e, false);
            }
        }

        private void SafeFileFolderExistListUpdate(nmTaskInfo task) {
            // The null is cast so that the overload taking a project object is chosen.
            SafeFileFolderExistListUpdate(nmModelSafeFileInfo.GetRootDirectoryWorkPath((nmProjInfoCls)null, task));
        }

        private void SafeFileFolderExistListUpdate(nmParametricTask study) {
            SafeFileFolderExistListUpdate(nmModelSafeFileInfo.GetRootDirectoryWorkPath((nmProjInfoCls)null, study));
        }

        public void SafeFileFolderExistListUpdate() {
            // No project or no project file path clears the lists. In task mode with no selected
            // task, the previous lists are kept.
            if ((null == m_ProjInfo) || string.IsNullOrEmpty(m_ProjInfo.ProjFilePath)) {
                SafeFileFolderExistListClear();                 
                return;
            }
            if (!_isTask) {
                SafeFileFolderExistListUpdate(m_ProjInfo.GetCurrentParametricStudy());
                return;
            }
            if (m_ProjInfo.Tasks.SelectedExists)
                SafeFileFolderExistListUpdate(m_ProjInfo.Tasks.SelectedTask);      
        }

        private void RedrawAll(Graphics g) {
            var grd = _grid;
            if (null == grd)
                return;
            var visibleRows = grd.Grid.UserVisibleRowsArray;
            // The loop starts at 1, so the entry at index 0 of the visible-row list is never
            // drawn.
            for (var i = 1; i < visibleRows.Count; ++i) {
                var row = (int)visibleRows[i];
                var callIndex = (int)grd.ValueFromCell(row, 0);
                var rowTop = TopOffset + grd.GridGetRowTop(row);

                Image image = null;
                // A saved-files row shows only the attachment icon. Crash text is drawn only for
                // rows without saved files.
                if (_safeFileFolderExistsMap.ContainsKey(callIndex)) {
                    image = _safeFileFolderExistsImage;
                } else {
                    var protocol =
                        _isTask ?
                        m_ProjInfo.Tasks.SelectedTask.CalcProtocol[callIndex - 1].Protocol :
                        m_ProjInfo.GetCurrentParametricStudy().ParamStudioProtocol[callIndex - 1];
                    if (null != protocol.Crash) {
                        image = _abnormalImage;
                        var modelName = protocol.Crash.Info?.ModelName ?? "";
                        // The text is the IP, then a slash only when both IP and model name are
                        // present, then the model name, then the elapsed time unless it is
                        // negative. For example, IP "node", model "M" and 75 seconds give "node/M:
                        // 00:01:15".
                        var workTime = (protocol.Crash.ElapsedSeconds < 0) ? "" :
                            ": " + new TimeSpan(0, 0, protocol.Crash.ElapsedSeconds).ToString();
                        var separator = (string.IsNullOrEmpty(protocol.Crash.IP) ||
                            string.IsNullOrEmpty(modelName)) ? "" : "/";
                        var resultText = protocol.Crash.IP + separator + modelName + workTime;
                        if (null != protocol.Crash.Info) {
                            // A timeout puts a localized timeout label before the summary in
                            // parentheses. A cancellation replaces the summary with the user-abort
                            // text, or "" when that text is null.
                            if ((int)ESharedErrCode.scTimeout == protocol.Crash.Info.Code)
                                resultText =
                                    $"{nmMUISupport.nmSharedConstcsAbnormalPointTimeout} ({resultText})";
                            else if ((int)ESharedErrCode.scCanceled == protocol.Crash.Info.Code)
                                resultText = nmMUISupport.nmSharedConstcsUserAbnormalPoint ?? "";
                        }

                        // The brush is created for each row and disposed right after drawing.
                        using (var brush = new SolidBrush(ForeColor))
                            g.DrawString(
                                resultText,
                                Font,
                                brush,
                                new PointF(_leftTextPos, rowTop + 2)
                            );
                    }
                }
                if (null != image) {
                    var rowHeight = grd.GridGetRowHeight(row);
                    // Icons are centred in a 16-pixel column starting at x = 2 and centred
                    // vertically in the row. For example, a 12x12 image in a 20-pixel row lands at
                    // x = 4, rowTop + 4.
                    g.DrawImage(
                        image,
                        (16 - image.Width) / 2 + 2,
                        rowTop + (rowHeight - image.Height) / 2
                    );
                }
            }
        }

        /// <summary>
        /// y arrives in panel coordinates. Subtracting TopOffset puts it in the grid's row
        /// coordinates, matching the offset added when painting.
        /// </summary>
        private void OnDoubleClick(int y) {
            var grd = _grid;
            y -= TopOffset;                        
            var visibleRows = grd.Grid.UserVisibleRowsArray;
            for (var i = 1; i < visibleRows.Count; ++i) {
                var row = (int)visibleRows[i];
                var rowTop = grd.GridGetRowTop(row);
                var rowHeight = grd.GridGetRowHeight(row);
                // Both row edges are inclusive, so a y on a shared edge matches two rows. Only the
                // saved-files branch returns, so otherwise the loop goes on to later rows.
                if ((y >= rowTop) && (y <= (rowTop + rowHeight))) {
                    var callIndex = (int)grd.ValueFromCell(row, 0);
                    if (_safeFileFolderExistsMap.ContainsKey(callIndex)) {
                        var path = GetSafeFilesRootDirectoryPath(callIndex);
                        // SafeFilesDetect supplies two candidate file names and a model ID. The
                        // names are reduced to one text below.
                        m_ProjInfo.SafeFilesDetect(out string safeOutFile, out string safeFile, out int safeModelID);
                        string commonText = null;
                        // Both texts empty gives "". If only safeFile is empty, safeOutFile is used
                        // when not null. If only safeOutFile is empty, safeFile is used. Every other
                        // case passes null.
                        if (("" == safeFile) && ("" == safeOutFile))
                            commonText = "";
                        else if ("" == safeFile) {
                            if (!string.IsNullOrEmpty(safeOutFile))
                                commonText = safeOutFile;
                        } else if ((null != safeFile) && ("" == safeOutFile))
                            commonText = safeFile;
                        m_ProjInfo.SafeFilesShowAfterDetect(path, commonText, safeModelID);
                        return;
                    } else {
                        var protocol =
                            _isTask ?
                            m_ProjInfo.Tasks.SelectedTask.CalcProtocol[callIndex - 1].Protocol :
                            m_ProjInfo.GetCurrentParametricStudy().ParamStudioProtocol[callIndex - 1];
                        // A row without saved files and without a crash does nothing.
                        if (null != protocol.Crash)
                            RaiseDialogShowAbnormalPointInfo(protocol);
                    }
                }
            }
        }

        public event DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;
        private void RaiseDialogShowAbnormalPointInfo(nmProtocolPoint p) {
            if (null != DialogShowAbnormalPointInfo)
                DialogShowAbnormalPointInfo(this, p);
        }

        public event CurrentCallIndexChangedEventHandler CurrentCallIndexChanged;
        private void RaiseCurrentCallIndexChanged(int callIndex) {
            if (null != CurrentCallIndexChanged)
                CurrentCallIndexChanged(this, callIndex);
        }

        private void pnlGrdHistoryPaperclips_Paint(object sender, PaintEventArgs e) {
            try {
                this.RedrawAll(e.Graphics);
            } catch (Exception exc) {
                // Paint exceptions are logged and not rethrown, so rows after the failing one are
                // simply not drawn.
                SharedLog.AddToLog("pnlGrdHistoryPaperclips_Paint", exc, false);
            }
        }

        private void pnlGrdHistoryPaperclips_DoubleClick(object sender, EventArgs e) {
            try {
                // The click event carries no coordinates, so the current cursor position is
                // converted to panel coordinates.
                var cursorPoint = Cursor.Position;
                var panelPoint = pnlGrdHistoryPaperclips.PointToClient(cursorPoint);
                this.OnDoubleClick(panelPoint.Y);
            } catch (Exception exc) {
                SharedLog.AddToLog("pnlGrdHistoryPaperclips_DoubleClick", exc, true);
            }
        }

        private void pbSize_Click(object sender, EventArgs e) {
            // Toggles between the collapsed width, which shows only the icon column, and a fixed
            // 300-pixel width that shows the failure texts.
            if (this.Width > _leftTextPos) {
                this.Width = _leftTextPos;
                pbSize.Text = "<";
            } else {
                this.Width = 300;
                pbSize.Text = ">";
            }
        }

        private void pbShowCalcNodesStatInfo_CurrentCallIndexChanged(object sender, int callIndex) {
            // Forwards the embedded button's event so that owners subscribe only to this control.
            RaiseCurrentCallIndexChanged(callIndex);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pnlGrdHistoryPaperclips = new Panel();
            this.pbSize = new Button();
            this.toolTip = new ToolTip(this.components);
            this.pbShowCalcNodesStatInfo = new iosoCalcNodesInfoButton();
            this.pnlGrdHistoryPaperclips.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGrdHistoryPaperclips
            // 
            this.pnlGrdHistoryPaperclips.Controls.Add(this.pbShowCalcNodesStatInfo);
            this.pnlGrdHistoryPaperclips.Controls.Add(this.pbSize);
            this.pnlGrdHistoryPaperclips.Dock = DockStyle.Fill;
            this.pnlGrdHistoryPaperclips.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.pnlGrdHistoryPaperclips.Location = new Point(0, 0);
            this.pnlGrdHistoryPaperclips.MinimumSize = new Size(18, 0);
            this.pnlGrdHistoryPaperclips.Name = "pnlGrdHistoryPaperclips";
            this.pnlGrdHistoryPaperclips.Size = new Size(150, 431);
            this.pnlGrdHistoryPaperclips.TabIndex = 0;
            this.pnlGrdHistoryPaperclips.Paint += new PaintEventHandler(this.pnlGrdHistoryPaperclips_Paint);
            this.pnlGrdHistoryPaperclips.DoubleClick += new EventHandler(this.pnlGrdHistoryPaperclips_DoubleClick);
            // 
            // pbSize
            // 
            this.pbSize.FlatAppearance.BorderSize = 0;
            this.pbSize.FlatAppearance.MouseOverBackColor = Color.MintCream;
            this.pbSize.FlatStyle = FlatStyle.Flat;
            this.pbSize.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.pbSize.Location = new Point(0, 0);
            this.pbSize.Name = "pbSize";
            this.pbSize.Size = new Size(25, 25);
            this.pbSize.TabIndex = 1;
            this.pbSize.Text = "<";
            this.toolTip.SetToolTip(this.pbSize, "Свернуть/Развернуть");
            this.pbSize.UseVisualStyleBackColor = true;
            this.pbSize.Click += new EventHandler(this.pbSize_Click);
            // 
            // pbShowCalcNodesStatInfo
            // 
            this.pbShowCalcNodesStatInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pbShowCalcNodesStatInfo.CurrentCallIndex = -1;
            this.pbShowCalcNodesStatInfo.Location = new Point(0, 404);
            this.pbShowCalcNodesStatInfo.MaximumSize = new Size(24, 24);
            this.pbShowCalcNodesStatInfo.MinimumSize = new Size(25, 25);
            this.pbShowCalcNodesStatInfo.Name = "pbShowCalcNodesStatInfo";
            this.pbShowCalcNodesStatInfo.Size = new Size(25, 25);
            this.pbShowCalcNodesStatInfo.TabIndex = 2;
            this.pbShowCalcNodesStatInfo.CurrentCallIndexChanged += new CurrentCallIndexChangedEventHandler(this.pbShowCalcNodesStatInfo_CurrentCallIndexChanged);
            // 
            // iosoTableInfoCtl
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlGrdHistoryPaperclips);
            this.MinimumSize = new Size(26, 26);
            this.Name = "iosoTableInfoCtl";
            this.Size = new Size(150, 431);
            this.pnlGrdHistoryPaperclips.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
