/*
 * Draws a narrow strip beside a protocol grid and marks each visible calculation-point row. A row
 * gets a paperclip image when model safe files exist for that point, or an exclamation image plus
 * crash text when the point ended abnormally. UpdateData stores the project, grid and
 * task/parametric mode, then rebuilds the safe-file state: a bit set of file categories and a map
 * keyed by call index. The panel's Paint handler reads that map and the grid's visible rows to
 * draw. The DoubleClick handler maps the cursor Y back to a row and either opens the safe files
 * for that point or raises DialogShowAbnormalPointInfo for a crashed point.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace nmGridProtocol
{
    public class iosoTableInfoCtl : UserControl
    {
        /// <summary>
        /// Flags.
        /// </summary>
        private enum SafeFileTypeFlags
        {
            /// <summary>
            /// 0
            /// </summary>
            Empty = 0,

            /// <summary>
            /// 1
            /// </summary>
            Inputs = 1,

            /// <summary>
            /// 2
            /// </summary>
            Outputs = 2,

            /// <summary>
            /// 4
            /// </summary>
            Others = 4,

            /// <summary>
            /// 1 | 2 | 4
            /// </summary>
            All = Inputs | Outputs | Others
        };

        /// <summary>
        /// Bitwise OR of SafeFileTypeFlags over every classified safe file; it only grows until
        /// SafeFileFolderExistListClear resets it to Empty, and once it reaches All further
        /// classification is skipped.
        /// </summary>
        private int _safeFileTypeFlags;

        /// <summary>
        /// Карта расчетных точек SafeFiles.
        /// </summary>
        public ConcurrentDictionary<int, string> SafeFileFolderExistsMap { get { return _safeFileFolderExistsMap; } }

        /// <summary>
        /// Карта расчетных точек SafeFiles.
        /// <para>Ключ: Порядковый номер расчетной точки.</para>
        /// </summary>
        private ConcurrentDictionary<int, string> _safeFileFolderExistsMap = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// Список пар моделей и путей SafeFiles.
        /// </summary>
        private HashSet<string> _safeFileFolderExistsList = new HashSet<string>();

        private nmProjInfoCls m_ProjInfo;

        private Image _safeFileFolderExistsImage = global::nmGridProtocol.Properties.Resources.AttachmentHS;

        private Image _abnormalImage = global::nmGridProtocol.Properties.Resources.exclamation12;

        /// <summary>
        /// Source of visible rows, row tops and heights, and of column 0 in each row, which holds
        /// the one-based call index used as the map key.
        /// </summary>
        private nmGrid.nmGridCtl _grid;

        /// <summary>
        /// Chooses between the selected task's CalcProtocol and the current parametric study's
        /// ParamStudioProtocol as the source of protocol points and root paths.
        /// </summary>
        private bool _isTask;

        private bool _showResizeButton = true;

        /// <summary>
        /// X position of crash text and also the collapsed width in pbSize_Click, leaving 20 pixels
        /// for the 16-pixel image column.
        /// </summary>
        private int _leftTextPos = 20;

        public iosoTableInfoCtl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Вызывается из основной формы при изменении проекта или выборе задачи(выселенная задача или параметр.исследование)
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="grd"></param>
        /// <param name="isTask"></param>
        public void UpdateData(nmProjInfoCls projInfo, nmGrid.nmGridCtl grd, bool isTask)
        {
            m_ProjInfo = projInfo;
            _grid = grd; // don't dispose, form in it is used by main
            _isTask = isTask;

            // Rebuilds the flags and map right away; nothing here repaints, so the new state shows
            // on the next Paint.
            SafeFileFolderExistListUpdate();
        }

        public bool ShowResizeButton
        {
            set
            {
                // Chained assignment keeps the field and the button's visibility equal.
                pbSize.Visible = _showResizeButton = value;
            }
            get
            {
                return _showResizeButton;
            }
        }

        private int _topOffset;
        public int TopOffset
        {
            set
            {
                _topOffset = value;
                // The button sits 2 pixels below the offset, the same vertical inset RedrawAll
                // uses for crash text.
                pbSize.Top = _topOffset + 2;
                // Repaints at once so images and text move with the new offset.
                Refresh();
            }
            get
            {
                return _topOffset;
            }
        }

        #region SafeFileFolderExistList

        /// <summary>
        /// Получить путь к корневому каталогу безопасных файлов моделей.
        /// </summary>
        /// <param name="task">Задача.</param>
        /// <param name="callIndex">Порядковый номер расчетной точки.</param>
        /// <returns>Путь к корневому каталогу безопасных файлов моделей.</returns>
        private string GetSafeFilesRootDirectoryPath(nmTaskInfo task, int callIndex)
        {
            // Call indices start at 1 while protocol lists are zero-based, so call index 1 reads
            // element 0; a null point is only logged and the path is still returned.
            SharedLog.AddToLogAssertIf("GetSafeFilesRootDirectoryPath - protocol point is null, call index = "
                + callIndex, m_ProjInfo.Tasks.SelectedTask.CalcProtocol[callIndex - 1] == null);

            return nmModelSafeFileInfo.GetRootDirectoryWorkPath(task, callIndex);
        }

        /// <summary>
        /// Получить путь к корневому каталогу безопасных файлов моделей.
        /// </summary>
        /// <param name="study">Параметрическая задача.</param>
        /// <param name="callIndex">Порядковый номер расчетной точки.</param>
        /// <returns>Путь к корневому каталогу безопасных файлов моделей.</returns>
        private string GetSafeFilesRootDirectoryPath(nmParametricTask study, int callIndex)
        {
            SharedLog.AddToLogAssertIf("GetSafeFilesRootDirectoryPath - protocol point is null, call index = "
                + callIndex, m_ProjInfo.ParamStudioProtocol[callIndex - 1] == null);

          return nmModelSafeFileInfo.GetRootDirectoryWorkPath(study, callIndex);
        }

        /// <summary>
        /// Получить путь к корневому каталогу безопасных файлов моделей.
        /// </summary>
        /// <param name="callIndex">Порядковый номер расчетной точки.</param>
        /// <returns>Путь к корневому каталогу безопасных файлов моделей.</returns>
        private string GetSafeFilesRootDirectoryPath(int callIndex)
        {
            // Dispatches on _isTask so double-click handling does not need to know which kind of
            // protocol is shown.
            return _isTask ? GetSafeFilesRootDirectoryPath(m_ProjInfo.Tasks.SelectedTask, callIndex)
                           : GetSafeFilesRootDirectoryPath(m_ProjInfo.GetCurrentParametricStudy(), callIndex);
        }

        /// <summary>
        /// Создает список пар безопасных файлов моделей и их путей.
        /// </summary>
        /// <param name="rootPath">Путь к корневому каталогу безопасных файлов моделей.</param>
        private void SafeFileFolderExistListUpdate(string rootPath)
        {
            // Clears first, so every early return below leaves empty state instead of entries from
            // a previous project or task.
            SafeFileFolderExistListClear();

            if (m_ProjInfo == null || string.IsNullOrEmpty(rootPath))
            {
                return;
            }

            try
            {
                bool isSafeFiles = false;
                foreach (nmModelInfo mi in (System.Collections.CollectionBase)(m_ProjInfo.Models))
                {
                    if (mi.SafeFiles == null || mi.SafeFiles.Length == 0)
                    {
                        continue;
                    }

                    // Set when at least one model has a nonempty SafeFiles array; without any, the
                    // directory scan below is skipped and the map stays empty.
                    isSafeFiles = true;

                    // When all three bits are already set, classifying more files cannot change
                    // the flags, so the inner loops are skipped.
                    if (_safeFileTypeFlags == (int)SafeFileTypeFlags.All)
                    {
                        continue;
                    }

                    foreach (nmModelSafeFileInfo msfi in mi.SafeFiles)
                    {
                        // Each safe file gets one category: Inputs if its Source matches an input
                        // file's LocalPath, else Outputs if it matches an output, else Others. For
                        // example, an input match gives 1 and a later unmatched file gives 4, so
                        // the field becomes 1 | 4 = 5.
                        int safeFileTypeFlag = (int)SafeFileTypeFlags.Empty;

                        foreach (nmDataFileInfo dfi in (System.Collections.CollectionBase)(mi.InFiles))
                        {
                            // Case-insensitive comparison, so "A.DAT" and "a.dat" count as the
                            // same file.
                            if (0 == string.Compare(dfi.LocalPath, msfi.Source, true))  
                            {
                                safeFileTypeFlag |= (int)SafeFileTypeFlags.Inputs;
                                break;
                            }
                        }
                        if (SafeFileTypeFlags.Empty == (SafeFileTypeFlags)safeFileTypeFlag)
                        {
                            foreach (nmDataFileInfo dfi in (System.Collections.CollectionBase)(mi.OutFiles))
                            {
                                if (0 == string.Compare(dfi.LocalPath, msfi.Source, true))
                                {
                                    safeFileTypeFlag |= (int)SafeFileTypeFlags.Outputs;
                                    break;
                                }
                            }
                        }
                        if (SafeFileTypeFlags.Empty == (SafeFileTypeFlags)safeFileTypeFlag)
                        {
                            safeFileTypeFlag |= (int)SafeFileTypeFlags.Others;
                        }

                        _safeFileTypeFlags |= safeFileTypeFlag;
                    }
                }

                if (!isSafeFiles)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(m_ProjInfo.ProjFilePath))
                {
                    // Both collections are passed to be filled from rootPath; the map they produce
                    // is what RedrawAll and OnDoubleClick test by call index.
                    nmModelSafeFileInfo.FillFileFolderExistsLists(rootPath, _safeFileFolderExistsList, _safeFileFolderExistsMap);
                }
            }

            catch (Exception ex)
            {
                // The false flag is passed here as in the Paint handler, and whatever was filled
                // before the exception is kept.
                SharedLog.AddToLog("iosoTableInfoCtl.SafeFileFolderExistListUpdate", ex, false);
            }
        }

        private void SafeFileFolderExistListUpdate(nmTaskInfo task)
        {
            // Uses the task-level root path, without a call index, because the map covers all
            // points at once.
            SafeFileFolderExistListUpdate(nmModelSafeFileInfo.GetRootDirectoryWorkPath(task));
        }

        private void SafeFileFolderExistListUpdate(nmParametricTask study)
        {
            SafeFileFolderExistListUpdate(nmModelSafeFileInfo.GetRootDirectoryWorkPath(study));
        }

        /// <summary>
        /// Создает список пар безопасных файлов моделей и их путей.
        /// </summary>
        public void SafeFileFolderExistListUpdate()
        {
            // No project, or a project without a file path, clears state instead of scanning.
            if (m_ProjInfo == null || string.IsNullOrEmpty(m_ProjInfo.ProjFilePath))
            {
                SafeFileFolderExistListClear();
                return;
            }

            // Parametric mode always rebuilds; in task mode with no selected task, the existing
            // state is left as it is.
            if (!_isTask)
            {
                SafeFileFolderExistListUpdate(m_ProjInfo.GetCurrentParametricStudy());
            }
            else if (m_ProjInfo.Tasks.SelectedExists)
            {
                SafeFileFolderExistListUpdate(m_ProjInfo.Tasks.SelectedTask);
            }
        }

        /// <summary>
        /// Очищает список пар моделей и путей SafeFiles.
        /// </summary>
        private void SafeFileFolderExistListClear()
        {
            // Must reset to Empty because classification only ORs bits into this field.
            _safeFileTypeFlags = (int)SafeFileTypeFlags.Empty;
            _safeFileFolderExistsList.Clear();
            _safeFileFolderExistsMap.Clear();
        }

        #endregion

        #region Drawing

        #region Painting

        /// <summary>
        /// При рисовании изменим шрифт на обычный(не жирный)
        /// </summary>
        /// <param name="g"></param>
        private void RedrawAll(Graphics g)
        {
            nmGrid.nmGridCtl gridProt = _grid;
            if (gridProt is null)
            {
                return;
            }

            // The loop starts at index 1, so the first entry of the visible-rows list is never
            // drawn.
            System.Collections.ArrayList visRows = gridProt.Grid.UserVisibleRowsArray;
            object val;
            int callIndex;
            for (int i = 1; i < visRows.Count; ++i)
            {
                int visIndex = (int)visRows[i];
                val = gridProt.ValueFromCell(visIndex, 0);
                // Column 0 must hold a boxed int, the one-based call index; any other type throws
                // and Paint logs it.
                callIndex = (int)val;
                // Row top in grid coordinates shifted by TopOffset so the strip lines up with the
                // grid rows.
                int rectTop = TopOffset + gridProt.GridGetRowTop(visIndex);

                Image imageToDraw = null;

                // Safe files take precedence: a point that has them shows only the paperclip, even
                // if it also crashed.
                if (_safeFileFolderExistsMap.ContainsKey(callIndex))
                {
                    //Отображается только присутствие безопасных файлов, отсутствие - не отображается.
                    imageToDraw = _safeFileFolderExistsImage;
                }
                else
                {
                    nmProtocolPoint p = _isTask ?
                        m_ProjInfo.Tasks.SelectedTask.CalcProtocol[callIndex - 1].Protocol
                        : m_ProjInfo.GetCurrentParametricStudy().ParamStudioProtocol[callIndex - 1];

                    if (null != p.Crash)
                    {
                        imageToDraw = _abnormalImage;

                        // Builds "IP/model: elapsed"; e.g. IP "h", model "M1", 75 seconds gives
                        // "h/M1: 00:01:15", the slash appears only when both parts are nonempty,
                        // and a negative elapsed value drops the time.
                        string modelName = $"{p.Crash.Info?.ModelName}";
                        string elapsedStr = (p.Crash.ElapsedSeconds < 0) ? "" : ": " + new TimeSpan(0, 0, p.Crash.ElapsedSeconds).ToString();
                        string slash = (string.IsNullOrEmpty(p.Crash.IP) || string.IsNullOrEmpty(modelName)) ? "" : "/";
                        string str = p.Crash.IP + slash + modelName + elapsedStr;

                        if (p.Crash.Info != null)
                        {
                            // Code -13 wraps the details in parentheses after the timeout text;
                            // code -14 replaces the whole text with the user abnormal-point text,
                            // or an empty string when that is null.
                            if (-13 == p.Crash.Info.Code)
                            {
                                str = nmMUISupport.nmSharedConstcsAbnormalPointTimeout + " (" + str + ")";
                            }
                            else if (-14 == p.Crash.Info.Code)
                            {
                                str = nmMUISupport.nmSharedConstcsUserAbnormalPoint ?? "";
                            }
                        }

                        // A brush is created and disposed for each crashed row.
                        using (Brush brushPaint = new SolidBrush(ForeColor))
                        {
                            // Text starts at _leftTextPos, right of the image column, and 2 pixels
                            // below the row top.
                            g.DrawString(str, Font, brushPaint, new PointF(_leftTextPos, rectTop + 2));
                        }
                    }
                }

                if (imageToDraw != null)
                {
                    int height = gridProt.GridGetRowHeight(visIndex);
                    // Centers the image in a 16-pixel column and vertically in the row; a 12-pixel
                    // image in a 20-pixel row lands at x = 2, y = rectTop + 4.
                    g.DrawImage(imageToDraw, (16 - imageToDraw.Width) / 2, rectTop + (height - imageToDraw.Height) / 2);
                }
            }
        }

        #endregion

        #endregion

        #region Double click

        public delegate void DialogShowAbnormalPointInfoEventHandler(object sender, nmProtocolPoint p);

        /// <summary>
        /// Raised for a double-clicked crashed row; the handler receives that row's protocol point.
        /// </summary>
        public event DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;

        private void RaiseDialogShowAbnormalPointInfo(nmProtocolPoint p)
        {
            // With no subscribers the call does nothing.
            if (DialogShowAbnormalPointInfo != null)
            {
                DialogShowAbnormalPointInfo(this, p);
            }
        }

        /// <summary>
        /// Процедура обработки события двойного нажатия мыши в любом месте формы.
        /// </summary>
        /// <param name="y">Координата Y мыши.</param>
        private void OnDoubleClick(int y)
        {
            nmGrid.nmGridCtl gridProt = _grid;

            // Converts the panel Y into grid coordinates, the inverse of the TopOffset shift in
            // RedrawAll.
            y -= TopOffset;

            System.Collections.ArrayList visRows = gridProt.Grid.UserVisibleRowsArray;
            for (int i = 1; i < visRows.Count; ++i)
            {
                int visIndex = (int)visRows[i];
                int rectTop = gridProt.GridGetRowTop(visIndex);
                int height = gridProt.GridGetRowHeight(visIndex);
                // Hit test includes both the top and the bottom edge of the row.
                if (y < rectTop || y > rectTop + height)
                {
                    continue;
                }

                int callIndex = (int)gridProt.ValueFromCell(visIndex, 0);

                if (_safeFileFolderExistsMap.ContainsKey(callIndex))
                {
                    string protectionPath = GetSafeFilesRootDirectoryPath(callIndex);

                    m_ProjInfo.SafeFilesDetect(out string inFilesStr, out string outFilesStr, out int flagsFilter);

                    // Filter choice: both strings empty gives an empty filter, only inputs gives
                    // inputs, only outputs gives outputs; in every other case, such as both
                    // nonempty, it stays null.
                    string filterStr = null;
                    if (outFilesStr == String.Empty && inFilesStr == String.Empty)
                    {
                        filterStr = String.Empty;
                    }
                    else if (outFilesStr == String.Empty && !string.IsNullOrEmpty(inFilesStr))
                    {
                        filterStr = inFilesStr;
                    }
                    else if (outFilesStr != null && inFilesStr == String.Empty)
                    {
                        filterStr = outFilesStr;
                    }
                    m_ProjInfo.SafeFilesShowAfterDetect(protectionPath, filterStr, flagsFilter);
                    // Returns after the first safe-file row so only one viewer opens per double
                    // click.
                    return;
                }
                else
                {
                    nmProtocolPoint p = _isTask ?
                        m_ProjInfo.Tasks.SelectedTask.CalcProtocol[callIndex - 1].Protocol
                        : m_ProjInfo.GetCurrentParametricStudy().ParamStudioProtocol[callIndex - 1];

                    // Rows with neither safe files nor a crash do nothing.
                    if (null != p.Crash)
                    {
                        RaiseDialogShowAbnormalPointInfo(p);
                    }
                }
            }
        }

        #endregion

        #region Events

        private void pnlGrdHistoryPaperclips_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // An exception on one row stops drawing the rows after it; it is logged, not
                // rethrown.
                RedrawAll(e.Graphics);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("pnlGrdHistoryPaperclips_Paint", ex, false);
            }
        }

        private void pnlGrdHistoryPaperclips_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // DoubleClick gives no location, so the cursor's screen position is converted to
                // panel coordinates.
                var mousePos = Cursor.Position;
                var labelPos = pnlGrdHistoryPaperclips.PointToClient(mousePos);

                OnDoubleClick(labelPos.Y);
            }
            catch (Exception ex)
            {
                // Logged with true here, unlike the false passed by the Paint handler.
                SharedLog.AddToLog("pnlGrdHistoryPaperclips_DoubleClick", ex, true);
            }
        }

        private void pbSize_Click(object sender, EventArgs e)
        {
            // Toggles between the collapsed width of _leftTextPos (20 pixels, image column only)
            // and 300 pixels, which leaves room for crash text.
            if (Width > _leftTextPos)
            {
                Width = _leftTextPos;
                pbSize.Text = "<";
            }
            else
            {
                Width = 300;
                pbSize.Text = ">";
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        /// <summary>
        /// Fills the whole control and hosts the Paint and DoubleClick handlers, so all drawing
        /// happens on this panel.
        /// </summary>
        private System.Windows.Forms.Panel pnlGrdHistoryPaperclips;
        /// <summary>
        /// Collapse/expand button placed inside the panel; TopOffset and ShowResizeButton move and
        /// hide it.
        /// </summary>
        private System.Windows.Forms.Button pbSize;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlGrdHistoryPaperclips = new System.Windows.Forms.Panel();
            this.pbSize = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlGrdHistoryPaperclips.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGrdHistoryPaperclips
            // 
            this.pnlGrdHistoryPaperclips.Controls.Add(this.pbSize);
            this.pnlGrdHistoryPaperclips.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrdHistoryPaperclips.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pnlGrdHistoryPaperclips.Location = new System.Drawing.Point(0, 0);
            this.pnlGrdHistoryPaperclips.MinimumSize = new System.Drawing.Size(18, 0);
            this.pnlGrdHistoryPaperclips.Name = "pnlGrdHistoryPaperclips";
            this.pnlGrdHistoryPaperclips.Size = new System.Drawing.Size(150, 431);
            this.pnlGrdHistoryPaperclips.TabIndex = 0;
            this.pnlGrdHistoryPaperclips.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlGrdHistoryPaperclips_Paint);
            this.pnlGrdHistoryPaperclips.DoubleClick += new System.EventHandler(this.pnlGrdHistoryPaperclips_DoubleClick);
            // 
            // pbSize
            // 
            this.pbSize.FlatAppearance.BorderSize = 0;
            this.pbSize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.MintCream;
            this.pbSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbSize.Location = new System.Drawing.Point(0, 0);
            this.pbSize.Name = "pbSize";
            this.pbSize.Size = new System.Drawing.Size(22, 23);
            this.pbSize.TabIndex = 1;
            this.pbSize.Text = "<";
            this.toolTip.SetToolTip(this.pbSize, "Свернуть/Развернуть");
            this.pbSize.UseVisualStyleBackColor = true;
            this.pbSize.Click += new System.EventHandler(this.pbSize_Click);
            // 
            // iosoTableInfoCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlGrdHistoryPaperclips);
            this.Name = "iosoTableInfoCtl";
            this.Size = new System.Drawing.Size(150, 431);
            this.pnlGrdHistoryPaperclips.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
