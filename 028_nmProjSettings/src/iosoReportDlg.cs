/*
 * Shows a dialog where the user picks which files attached to the project's models go with a
 * report and types rich-text comments for it. The constructor that takes a project makes sure a
 * current data point exists, shows its definition, and moves the file filter to its last entry,
 * which fills the tree through the filter's change handler. The tree holds model nodes with file
 * nodes beneath them, and a check on one node is passed to its parent and children. After the
 * dialog closes, SaveFiles reads back the checked files. OK closes the dialog only once the
 * current point is usable or the user agrees to export defaults.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmShared2;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Documents;
using System.IO;
using System.Windows.Forms;

namespace nmProjSettings
{
    public class iosoReportDlg : nmWinControls.nmForm
    {
        #region projection

        /// <summary>
        /// Defaults to the active project, so the parameterless constructor still has a project;
        /// the other constructor replaces it.
        /// </summary>
        nmProjInfoCls _projInfo = nmProjInfoCls.ActiveProject;
        public iosoReportDlg()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because it overwrites the designer texts and
            // replaces the designer's filter items.
            InitTextValues();

            tvMain.Nodes.Clear(); // по умолчанию нет файлов. См. cmnFilesFilter_SelectedIndexChanged
        }

        // projInfo не должно быть null
        public iosoReportDlg(nmProjInfoCls projInfo, bool checkAll = false)
            : this() // чтобы открывалась заготовка диалога
        {
            nmShared.SharedLog.AddToLogAssertIf("iosoReportDlg. Нужно указать проект.", projInfo == null);

            nmShared.SharedLog.AddToLogAssertIf("iosoReportDlg. Нужно выбрать текущую точку или инициализировать значениями по умолчанию.",
                                                     projInfo.CurrentPoint == null);

            _projInfo = projInfo;
            _checkAll = checkAll;

            // Replaces a missing or never-chosen point with the project's default, so the label
            // below and the checks in pbOk_Click see a usable point.
            if (_projInfo.CurrentPoint == null || _projInfo.CurrentPoint.SrcType == iosoProjectDataPoint.SrcTypes.Unknown ||
                _projInfo.CurrentPoint.SrcType == iosoProjectDataPoint.SrcTypes.NotSelected)
            { // Нет точки или ее не выбирали (вероятно flow пошел не туда)
                _projInfo.CurrentPoint = _projInfo.GenerateDefaultDataPoint();
            }
            lblCurrentPointInfo.Text = _projInfo.CurrentPoint.GetDefinition(projInfo);

            // Assigning an index equal to the current one raises no SelectedIndexChanged and would
            // leave the tree empty, so in that case the handler is called directly.
            if (cmnFilesFilter.SelectedIndex ==
                cmnFilesFilter.Items.Count - 1) // если фильтр "все файлы" был выбран при инициализации, то filter не сработает на изменение фильтра...
                cmnFilesFilter_SelectedIndexChanged(cmnFilesFilter, new EventArgs()); // ..., поэтому, принудительно "меняем" фильтр, чтобы дополнить весь список найденных файлов
            else
                cmnFilesFilter.SelectedIndex = cmnFilesFilter.Items.Count - 1; // "Все файлы"
        }
        #endregion projection

        #region internals

        void InitTextValues()
        {
            pbOk.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbOk_Text;
            lblSafeFiles.Text = nmMUISupportForm.iosoReportDlg_lblSafeFiles_Text;
            lblUserComments.Text = nmMUISupportForm.iosoReportDlg_lblUserComments_Text;

            toolTip.SetToolTip(lblSafeFiles, nmMUISupportForm.iosoReportDlg_lblSafeFiles_Tooltip_Text);
            toolTip.SetToolTip(lblUserComments, nmMUISupportForm.iosoReportDlg_lblUserComments_Tooltip_Text);

            // Получение локализованного списка фильтров через "|" => описание + расширения
            cmnFilesFilter.Items.Clear();

            // The localized string alternates descriptions and patterns, e.g.
            // "Images|*.png|All|*.*" gives four parts, of which the loop adds parts 0 and 2.
            string[] itms = nmMUISupport.cs_nmProjSettings_ModelSafeFileFilter.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int ixFilter = 0; ixFilter < itms.Length; ixFilter++) // del++
            {
                cmnFilesFilter.Items.Add(itms[ixFilter]);
                // This second increment skips the pattern half of each pair, so only descriptions
                // reach the combo box.
                ixFilter++;
                nmShared.SharedLog.AddToLogAssertIf("iosoReportDlg.InitTextValues. Должно быть четное кол-во элементов в описании фильтра.",
                                                         itms.Length < ixFilter);
            }
        }

        public string CommentsAsText
        {
            get { return rtfComments.Text; }
            // Replaces the whole box content with plain text, so any earlier formatting or pasted
            // pictures are dropped.
            set { rtfComments.Text = value; }
        }

        public string CommentsAsRtf
        {
            get
            {   
                return rtfComments.Rtf;
            }
        }

        public FlowDocument CommentsAsFlowDocument
        {
            get
            {

                return rtfComments.GetFlowDocument();
            }
        }

        /// <summary>
        /// Collects only checked file nodes under checked model nodes; a checked file under an
        /// unchecked model is not returned. The list is built anew on each read.
        /// </summary>
        public List<nmModelSafeFileInfo> SaveFiles
        {
            get
            {
                List<nmModelSafeFileInfo> lst = new List<nmModelSafeFileInfo>();
                foreach (TreeNode nd in tvMain.Nodes)
                {                                                             // нет галки на модель => модель не экспортируется
                    if (nd.Checked)
                        foreach (TreeNode ndFile in nd.Nodes)
                            if (ndFile.Checked && ndFile.Tag is nmModelSafeFileInfo)
                                lst.Add((nmModelSafeFileInfo) ndFile.Tag);
                }
                return lst;
            }
        }

        public int FilterIndex
        {
            get { return cmnFilesFilter.SelectedIndex; }
            set
            {
                // An out-of-range value is logged and the selection stays as it was; a valid,
                // different value refills the tree through SelectedIndexChanged.
                if (value >= cmnFilesFilter.Items.Count || value < 0)
                {
                    nmShared.SharedLog.AddToLogAssert("iosoReportDlg.FilterIndex. Invalid filter index.");
                    return;
                }
                cmnFilesFilter.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Получает фильтр из комбобокса, подставляет в HashSet<string>
        /// </summary>
        /// <returns>null, если данные в @projInfo не заданы, иначе - актуальный фильтр</returns>
        HashSet<string> GetCurrentFilter()
        {
            // На первоначальной инициализации компонентов просмотра файлов не было?
            if (_projInfo == null || cmnFilesFilter.SelectedIndex < 0)
                return null;

            // The selected item's text is turned into the pattern set that AddSafeFileInfoNode
            // tests for "*.*" or "*" plus an extension.
            return nmFileHelper.SplitDlgFilesFilter(cmnFilesFilter.SelectedItem.ToString());
        }

        /// <summary>
        /// Создается список файлов на основании данных @nmProjInfoCls и filter
        /// </summary>
        /// <param name="filter">Фильтр по типу файлов</param>
        void FillTree(HashSet<string> filter)
        {
            // Clearing comes first, so a null filter (no project or no selection) leaves an empty
            // tree.
            tvMain.Nodes.Clear();
            if (filter == null)  return;

            try
            {
                foreach (nmModelInfo m in _projInfo.Models)
                {
                    // Models without files get no node at all.
                    if (m.SafeFiles == null || m.SafeFiles.Length == 0) continue;

                    TreeNode nd = new TreeNode();
                    nd.Tag = m;
                    nd.Text = m.Name;
                    // The model node is added before its files are filtered, so it stays in the
                    // tree even when the filter hides every one of its files.
                    tvMain.Nodes.Add(nd); // при добавлении дерево рисуется

                    foreach (nmModelSafeFileInfo sfi in m.SafeFiles)
                        AddSafeFileInfoNode(nd, sfi, filter, false);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and the tree keeps the nodes added before the failure.
                SharedLog.AddToLog("iosoReportDlg.FillTree", ex, true);
            }
        }

        private void AddSafeFileInfoNode(TreeNode ndModel, nmModelSafeFileInfo sfi, HashSet<string> filter, bool addToModelInfo)
        {
            // Это компонентная модель. Может содержать кучу файлов
            string[] dst = sfi.Destination.Split("\"".ToCharArray()); // кавычки удаляются
            string[] src = sfi.Source.Split("\"".ToCharArray());
            // Splitting on quotes yields separators and empty parts, e.g. "\"a.jpg\" \"b.png\""
            // gives "", "a.jpg", " ", "b.png", "", and only the two names pass the length check.
            // Source is indexed in step with Destination.
            for (int ixFile = 0; ixFile < dst.Length; ixFile++) // !++
                if (dst[ixFile].Length > 1 && src[ixFile].Length > 1) // попадает пустой элемент из-за залипшей кавычки
                {
                    nmModelSafeFileInfo fileInfo;
                    // A value without quotes splits into one part, so the original object is
                    // reused; several files each get a new object with a fresh id.
                    if (dst.Length == 1)
                        fileInfo = sfi;
                    else
                        fileInfo = new nmModelSafeFileInfo( // придется создавать несколько объектов
                            nmProjInfoCls.ActiveProject.IdNew(), // поэтому нужен уникальный id
                            src[ixFile], dst[ixFile]);

                    // FillTree passes false here, so filling the tree never changes the model's
                    // SafeFiles.
                    if (addToModelInfo)
                    {
                        nmModelInfo m = (nmModelInfo)ndModel.Tag;
                        SharedLog.AddToLogAssertIf("iosoReportDlg.FileAdd. Нет модели в теге узла дерева.", m == null);

                        List<nmModelSafeFileInfo> files = new List<nmModelSafeFileInfo>(m.SafeFiles);
                        files.Add(fileInfo);
                        m.SafeFiles = files.ToArray(); // обновили в модели
                    }

                    // проверка типа
                    if (filter.Contains("*.*") || 
                        filter.Contains("*" + Path.GetExtension(fileInfo.Source)))
                    {
                        // Reached only when the filter holds "*.*" or the source's extension, e.g.
                        // a Source ending in "pic.png" gives ".png" and matches "*.png". The
                        // node's caption is the Destination.
                        TreeNode nd = new TreeNode(NodeCaption(fileInfo));
                        nd.Tag = fileInfo;
                        // A regular font against the tree's bold designer font makes files look
                        // lighter than model nodes.
                        nd.NodeFont = new Font("Segoe UI", tvMain.Font.Size, FontStyle.Regular);
                        ndModel.Nodes.Add(nd);
                        // A model's check state is set from _checkAll only when at least one of
                        // its files passes the filter.
                        ndModel.Checked = _checkAll;
                        ndModel.Expand();
                    }
                }
        }

        string NodeCaption(nmModelSafeFileInfo sfi)
        {
            return sfi.Destination; // в дв системах
        }
        #endregion internals


        #region events

        /// <summary>
        /// Set by the constructor; decides whether model nodes start checked.
        /// </summary>
        bool _checkAll = false;

        private void cmnFilesFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillTree(GetCurrentFilter());
        }

        /// <summary>
        /// Setting Checked on a parent or child inside the handler raises AfterCheck again. The
        /// flag drops those nested calls, so one click updates only the clicked node, its direct
        /// parent and its direct children.
        /// </summary>
        bool _tvMain_AfterCheck_Called = false;
        private void tvMain_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null) // <<09. Случилась ошибка при выбора галки с файла?
            {
                nmShared.SharedLog.AddToLogAssert("iosoReportDlg.tvMain_AfterCheck. Как это: узел чекнули, но узла нет?");
                return;
            }

            if (_tvMain_AfterCheck_Called)
                return;
            _tvMain_AfterCheck_Called = true;

            try
            {
                TreeNode nd = e.Node;
                // Checking a file also checks its model, while unchecking a file leaves the model
                // checked. Checking or unchecking a model sets all of its files to match.
                if ((nd.Parent != null) && // родитель есть и он включен => включить по цепочке sub=>parent
                    (nd.Checked == true))
                    nd.Parent.Checked = true;
                // тоже само с дочерними
                foreach (TreeNode ndChild in nd.Nodes)
                    if (ndChild.Checked != nd.Checked)
                        ndChild.Checked = nd.Checked;
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("iosoReportDlg.tvMain_AfterCheck", ex, true);
            }

            _tvMain_AfterCheck_Called = false;
        }

        private void pbOk_Click(object sender, EventArgs e)
        {
            // Without a project the button does nothing and the dialog stays open.
            if (_projInfo == null)
                return;

            if (_projInfo.CurrentPoint == null)
            {
                nmShared.SharedLog.AddToLogAssert("iosoReportDlg. В CurrentPoint не должен быть null. Точка должна быть инициализирована " +
                                                       "хотя бы значениями по умолчанию - или не должен открываться этот диалог.");
                return;
            }

            if (_projInfo.CurrentPoint.SrcType == iosoProjectDataPoint.SrcTypes.Unknown)
            {
                nmShared.SharedLog.AddToLogAssert("iosoReportDlg. В CurrentPoint не должен быть тип Unknown. Точка должна быть инициализирована " +
                                                       "хотя бы значениями по умолчанию - или не должен открываться этот диалог.");
                return;
            }

            // If the user cancels the question, DialogResult is left unset and the dialog stays
            // open.
            if (_projInfo.CurrentPoint.SrcType == iosoProjectDataPoint.SrcTypes.NotSelected)
            {
                // Это не ошибка. Точка была не выбрана, и будут выгружаться значения по у молчанию.
                if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel
                        ("Точка не выбрана. Если нажать OK, выгрузятся значения параметров по умолчанию. Сохраняемых файлов не будет.", MessageBoxDefaultButton.Button1))
                    return; // не заменять DialogResult
            }

            // Setting DialogResult closes the modal dialog with OK, after which the caller reads
            // SaveFiles and the comment properties.
            base.DialogResult = DialogResult.OK;
        }

        #endregion events

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Docked controls are laid out in reverse order of adding, so the point panel, filter
        /// panel, tree and splitter stack from the top, the buttons sit at the bottom, and the
        /// comment box fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pbOk = new Button();
            rtfComments = new RichTextBox();
            pnlButtons = new Panel();
            pbCancel = new Button();
            splitter = new Splitter();
            lblSafeFiles = new Label();
            lblUserComments = new Label();
            tvMain = new nmTreeView();
            cmnFilesFilter = new ComboBox();
            toolTip = new ToolTip(components);
            pnlCurrentPoint = new Panel();
            pnlSafeFiles = new Panel();
            lblCurrentPointTitle = new Label();
            lblCurrentPointInfo = new Label();
            pnlButtons.SuspendLayout();
            pnlCurrentPoint.SuspendLayout();
            pnlSafeFiles.SuspendLayout();
            SuspendLayout();
            //
            // pbOk
            //
            pbOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbOk.Location = new Point(349, 6);
            pbOk.Name = "pbOk";
            pbOk.Size = new Size(90, 32);
            pbOk.TabIndex = 25;
            pbOk.Text = "OK";
            pbOk.Click += new EventHandler(pbOk_Click);
            //
            // rtfComments
            //
            rtfComments.BorderStyle = BorderStyle.None;
            rtfComments.Dock = DockStyle.Fill;
            rtfComments.Location = new Point(0, 258);
            rtfComments.Name = "rtfComments";
            rtfComments.Size = new Size(547, 254);
            rtfComments.TabIndex = 49;
            rtfComments.Text = "";
            //
            // pnlButtons
            //
            pnlButtons.Controls.Add(pbCancel);
            pnlButtons.Controls.Add(pbOk);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(0, 512);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(547, 43);
            pnlButtons.TabIndex = 51;
            //
            // pbCancel
            //
            pbCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            pbCancel.DialogResult = DialogResult.Cancel;
            pbCancel.Location = new Point(445, 6);
            pbCancel.Name = "pbCancel";
            pbCancel.Size = new Size(90, 32);
            pbCancel.TabIndex = 26;
            pbCancel.Text = "Отмена";
            //
            // splitter
            //
            splitter.Cursor = Cursors.HSplit;
            splitter.Dock = DockStyle.Top;
            splitter.Location = new Point(0, 232);
            splitter.Name = "splitter";
            splitter.Size = new Size(547, 3);
            splitter.TabIndex = 52;
            splitter.TabStop = false;
            //
            // lblSafeFiles
            //
            lblSafeFiles.Dock = DockStyle.Fill;
            lblSafeFiles.Location = new Point(0, 0);
            lblSafeFiles.Name = "lblSafeFiles";
            lblSafeFiles.Size = new Size(547, 28);
            lblSafeFiles.TabIndex = 53;
            lblSafeFiles.Text = "Сохраняемые файлы:";
            lblSafeFiles.TextAlign = ContentAlignment.MiddleLeft;
            toolTip.SetToolTip(lblSafeFiles, "Будут записаны в zip-архив для этого файла отчета");
            //
            // lblUserComments
            //
            lblUserComments.Dock = DockStyle.Top;
            lblUserComments.Location = new Point(0, 235);
            lblUserComments.Name = "lblUserComments";
            lblUserComments.Size = new Size(547, 23);
            lblUserComments.TabIndex = 54;
            lblUserComments.Text = "Комментарии к отчету:";
            toolTip.SetToolTip(lblUserComments, "Комментарии пользователя будут присоединены к отчету.\r\nЗдесь можно печатать текст и вставлять картинки через буфер обмена.");
            //
            // tvMain
            //
            tvMain.CheckBoxes = true;
            tvMain.Dock = DockStyle.Top;
            tvMain.DrawMode = TreeViewDrawMode.OwnerDrawText;
            tvMain.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold);
            tvMain.HideSelection = false;
            tvMain.Location = new Point(0, 78);
            tvMain.Name = "tvMain";
            tvMain.Size = new Size(547, 154);
            tvMain.TabIndex = 55;
            tvMain.AfterCheck += new TreeViewEventHandler(tvMain_AfterCheck);
            //
            // cmnFilesFilter
            //
            cmnFilesFilter.Anchor =  AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmnFilesFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmnFilesFilter.FormattingEnabled = true;
            cmnFilesFilter.Items.AddRange(new object[]{"Файлы изображений (*.jpg; *.png; *.gif; *.bmp; *.ico)", "Все файлы (*.*)"});
            cmnFilesFilter.Location = new Point(331, 1);
            cmnFilesFilter.Name = "cmnFilesFilter";
            cmnFilesFilter.Size = new Size(216, 24);
            cmnFilesFilter.TabIndex = 56;
            cmnFilesFilter.SelectedIndexChanged += new EventHandler(cmnFilesFilter_SelectedIndexChanged);
            //
            // pnlCurrentPoint
            //
            pnlCurrentPoint.Controls.Add(lblCurrentPointInfo);
            pnlCurrentPoint.Controls.Add(lblCurrentPointTitle);
            pnlCurrentPoint.Dock = DockStyle.Top;
            pnlCurrentPoint.Location = new Point(0, 0);
            pnlCurrentPoint.Name = "pnlCurrentPoint";
            pnlCurrentPoint.Size = new Size(547, 50);
            pnlCurrentPoint.TabIndex = 57;
            //
            // pnlSafeFiles
            //
            pnlSafeFiles.Controls.Add(cmnFilesFilter);
            pnlSafeFiles.Controls.Add(lblSafeFiles);
            pnlSafeFiles.Dock = DockStyle.Top;
            pnlSafeFiles.Location = new Point(0, 50);
            pnlSafeFiles.Name = "pnlSafeFiles";
            pnlSafeFiles.Size = new Size(547, 28);
            pnlSafeFiles.TabIndex = 58;
            //
            // lblCurrentPointTitle
            //
            lblCurrentPointTitle.AutoSize = true;
            lblCurrentPointTitle.Location = new Point(3, 9);
            lblCurrentPointTitle.Name = "lblCurrentPointTitle";
            lblCurrentPointTitle.Size = new Size(117, 17);
            lblCurrentPointTitle.TabIndex = 0;
            lblCurrentPointTitle.Text = "Выбрана точка: ";
            //
            // lblCurrentPointInfo
            //
            lblCurrentPointInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblCurrentPointInfo.Location = new Point(126, 9);
            lblCurrentPointInfo.Name = "lblCurrentPointInfo";
            lblCurrentPointInfo.Size = new Size(418, 38);
            lblCurrentPointInfo.TabIndex = 1;
            lblCurrentPointInfo.Text = "Не выбрана";
            //
            // iosoReportDlg
            //
            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(547, 555);
            Controls.Add(rtfComments);
            Controls.Add(lblUserComments);
            Controls.Add(pnlButtons);
            Controls.Add(splitter);
            Controls.Add(tvMain);
            Controls.Add(pnlSafeFiles);
            Controls.Add(pnlCurrentPoint);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "iosoReportDlg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Выгрузка данных для PLM";
            pnlButtons.ResumeLayout(false);
            pnlCurrentPoint.ResumeLayout(false);
            pnlCurrentPoint.PerformLayout();
            pnlSafeFiles.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Windows Form Designer generated code

        private IContainer components = null;
        private Button pbOk;
        private RichTextBox rtfComments;
        private Panel pnlButtons;
        private Splitter splitter;
        private Label lblSafeFiles;
        private Label lblUserComments;
        private ComboBox cmnFilesFilter;
        private Button pbCancel;
        /// <summary>
        /// Root nodes carry an nmModelInfo in Tag and their children carry an nmModelSafeFileInfo;
        /// SaveFiles and AddSafeFileInfoNode rely on this.
        /// </summary>
        private nmTreeView tvMain;
        private ToolTip toolTip;
        private Panel pnlCurrentPoint;
        private Label lblCurrentPointInfo;
        private Label lblCurrentPointTitle;
        private Panel pnlSafeFiles;

        #endregion Windows Form Designer generated code
    }
}
