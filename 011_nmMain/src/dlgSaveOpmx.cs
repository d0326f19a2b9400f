/*
 * Lets the user pick which of a project's local, non-embedded models go into an opmx container.
 * For each chosen model the user sets the folder to pack and may add file filters, and can also
 * include saved model files and a report comment. Assigning ProjInfo fills a hidden tree, which
 * supplies model icons, and then rebuilds the model grid. Every checkbox, folder or filter change
 * re-runs UpdateControlsState, which recomputes the per-row and total folder sizes. After the
 * dialog closes, callers read the Checked* and comment properties, which are all taken from the
 * grid rows and controls.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Forms;
using Microsoft.Win32;
using nmMUI;
using nmProjInfo;
using nmProjSettings;
using nmShared;
using nmSharedConst;
using nmWinControls;

#endregion

namespace nmMain
{
    /// <summary>
    /// Диалог выбора контента для сохранения при создании opmx-контейнера проекта или модели
    /// </summary>
    public class dlgSaveOpmx : nmForm
    {
        /// <summary>
        /// The tree is rebuilt before the grid because UpdateView looks up each model's node in
        /// trvSource to find its icon.
        /// </summary>
        private nmProjInfo.nmProjInfoCls _projInfo; public nmProjInfo.nmProjInfoCls ProjInfo
        {
            get { return _projInfo; }
            set
            {
                _projInfo = value;
                trvSource.Nodes.Clear();
                if (_projInfo != null)
                {
                    UpdateTree(trvSource);
                    UpdateView();
                }
            }
        }

        // sys
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Label lblModels;
        /// <summary>
        /// This tree is hidden and only supplies node image indexes for the grid's icon column.
        /// </summary>
        private nmWinControls.nmTreeView trvSource;
        private System.Windows.Forms.CheckBox cbxSafeFiles;
        private System.Windows.Forms.Label lblModelFoldersVolume;
        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.RichTextBox rtfComments;
        private System.Windows.Forms.Label lblUserComments;
        /// <summary>
        /// This box is hidden and never edited; its RTF markup is the baseline that CommentExists
        /// compares against.
        /// </summary>
        private RichTextBox rtfEmpty;
        private DataGridView dgModels;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private CheckBox cbxReport;
        private DataGridViewImageColumn colImage;
        private DataGridViewCheckBoxColumn colChecked;
        private DataGridViewTextBoxColumn colModel;
        private DataGridViewTextBoxColumn colFilter;
        private DataGridViewTextBoxColumn colPath;
        private DataGridViewImageColumn colButtons;
        private DataGridViewTextBoxColumn colSize;
        private System.ComponentModel.IContainer components;

        public dlgSaveOpmx()
		{
			InitializeComponent();
            // The handler is called once here so the comment label and box start with the same
            // enabled state as cbxReport (unchecked, so disabled).
            cbxReport_CheckedChanged(cbxReport, EventArgs.Empty);
		}

        /// <summary>
        /// Returns the rows whose check cell holds true, in grid order; UpdateView puts a bool in
        /// every row's check cell, so the cast holds.
        /// </summary>
        private DataGridViewRow[] CheckedRows
        {
            get
            {
                var rows = new List<DataGridViewRow>();
                foreach (DataGridViewRow row in dgModels.Rows)
                {
                    if ((bool)row.Cells[colChecked.Index].Value)
                    {
                        rows.Add(row);
                    }
                }
                return rows.ToArray();
            }
        }
        /// <summary>
        /// Each row's Tag holds the nmModelInfo that UpdateView stored for it.
        /// </summary>
        public nmModelInfo[] CheckedModels
        {
            get
            {
                var models = new List<nmModelInfo>();
                foreach (DataGridViewRow row in CheckedRows)
                {
                    models.Add((nmModelInfo) row.Tag);
                }
                return models.ToArray();
            }
        }
        /// <summary>
        /// Maps model ID to the folder text shown in the row; Dictionary.Add throws if two checked
        /// rows share an ID.
        /// </summary>
        public Dictionary<uint, string> CheckedModelPaths
        {
            get
            {
                var paths = new Dictionary<uint, string>();
                foreach (DataGridViewRow row in CheckedRows)
                {
                    paths.Add(((nmModelInfo) row.Tag).ID, row.Cells[colPath.Index].FormattedValue.ToString());
                }
                return paths;
            }
        }
        /// <summary>
        /// The filter column is hidden in the designer, so its cells are usually empty, and
        /// UpdateControlsState then falls back to "*.*".
        /// </summary>
        public Dictionary<uint, string> CheckedModelFileFilters
        {
            get
            {
                var filters = new Dictionary<uint, string>();
                foreach (DataGridViewRow row in CheckedRows)
                {
                    filters.Add(((nmModelInfo) row.Tag).ID, row.Cells[colFilter.Index].FormattedValue.ToString());
                }
                return filters;
            }
        }
        public bool CheckedSafeFiles
        {
            get { return cbxSafeFiles.Checked; }
            set { cbxSafeFiles.Checked = value; }
        }
        public bool CheckedReport
        {
            get { return cbxReport.Checked; }
            set { cbxReport.Checked = value; }
        }
        /// <summary>
        /// Any typed text makes the RTF markup longer than that of the empty hidden box, so a
        /// longer markup means a comment was entered.
        /// </summary>
        public bool CommentExists
        {
            get
            {
                return rtfComments.Rtf.Length > rtfEmpty.Rtf.Length;
            }
        }
        public FlowDocument CommentsAsFlowDocument
        {
            get { return rtfComments.GetFlowDocument(); }
        }

        /// <summary>
        /// Set this before ProjInfo: UpdateView only fills row icons if an image list is present
        /// while it builds the rows.
        /// </summary>
        public ImageList ImageList // может быть Null
        {
            get { return trvSource.ImageList; }
            set { trvSource.ImageList = value; }
        }

        /// <summary>
        /// Rebuilds the grid from the project's sorted models, keeping only those whose connection
        /// is local and that are not embedded. Each row starts checked and shows the folder of the
        /// model's LocalPath, then sizes are recomputed.
        /// </summary>
        private void UpdateView()
        {
            dgModels.Rows.Clear();
            foreach (var modelInfo in ProjInfo.SortModels().Values.ToArray())
            {
                if (lornetroConnectionInfoHelper.IsLocalConnection(lornetroConnectionInfoHelper.LoadConnection(modelInfo.connectionSettingsUID)) && !modelInfo.isEmbedded)
                {
                    var mdNode = nmTvMainHelper.FindModel(ProjInfo, trvSource, modelInfo.ID);
                    var row = new DataGridViewRow();
                    row.CreateCells(dgModels);
                    row.Cells[colChecked.Index].Value = true;
                    if (ImageList != null)
                    {
                        // mdNode is only read here, so a model with no tree node matters only when
                        // an image list is set.
                        row.Cells[colImage.Index].Value = ImageList.Images[mdNode.ImageIndex];
                    }
                    row.Cells[colModel.Index].Value = modelInfo.Name;
                    // For example, a LocalPath of C:\m\run.exe gives C:\m.
                    row.Cells[colPath.Index].Value = Path.GetDirectoryName(modelInfo.LocalPath);
                    row.Tag = modelInfo;
                    dgModels.Rows.Add(row);
                }
            }
            UpdateControlsState();
        }

        /// <summary>
        /// Init resets the tree and Update fills it from ProjInfo; the ProjInfo setter only calls
        /// this with a non-null project.
        /// </summary>
        private void UpdateTree(nmTreeView trvMain)
        {
            trvMain.BeginUpdate();

            nmTvMainHelper.Init(trvMain);

            if (ProjInfo == null)
                return;

            nmTvMainHelper.Update(trvMain, ProjInfo, true, true, true);

            trvMain.EndUpdate();
        }

        /// <summary>
        /// For each checked row with a non-empty path, this sums the folder size under every filter
        /// and writes that row's size cell. It then adds the saved-files folder if that box is
        /// checked, and shows the total in the label. A FolderSize failure is logged and that part
        /// is left out of the total.
        /// </summary>
        private void UpdateControlsState()
        {
            long fullSize = 0;

            int rowIndex = 0;
            DataGridViewRow[] rows = CheckedRows;
            // rowIndex pairs each path entry with the checked row at the same position in rows.
            foreach (var pathItem in CheckedModelPaths)
            {
                if (!string.IsNullOrEmpty(pathItem.Value))
                {
                    uint modelID = pathItem.Key;
                    string modelFilter = CheckedModelFileFilters[modelID];
                    if (string.IsNullOrWhiteSpace(modelFilter)) modelFilter = "*.*";
                    // Filters are split on ';' and empty parts dropped: "*.exe;;*.dat" gives
                    // "*.exe" and "*.dat". With several filters, the size cell ends up showing the
                    // last filter's size, while the total adds all of them.
                    foreach (string filter in modelFilter.Split(";".ToArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        try
                        {
                            long length = lornetroPath.FolderSize(pathItem.Value, filter);
                            string units;
                            double requiredSize;
                            RoundAndFormatByteSize(length, out units, out requiredSize);
                            rows[rowIndex].Cells[colSize.Index].Value = string.Format("{0} {1}", requiredSize, units);
                            fullSize += length;
                        }
                        catch (Exception ex)
                        {
                            nmProjInfoCls.AddToLog(
                                "WARNING! dlgSaveOpmx.UpdateControlsState. Ошибка в FolderSize при фильтре: " + filter + "\r\n" +
                            ex.Message);
                        }
                    }
                }
                // The index advances for empty paths too, so it stays in step with rows.
                rowIndex++;
            }
            // каталогов не может быть выбрано больше, чем моделей

            if (CheckedSafeFiles)
            {
                try
                {
                    fullSize += lornetroPath.FolderSize(nmModelSafeFileInfo.GetRootDirectoryWorkPath(ProjInfo), "*");
                }
                catch (Exception ex)
                {
                    nmProjInfoCls.AddToLog(
                        "WARNING! dlgSaveOpmx.UpdateControlsState. Ошибка в FolderSize для сохраняемых файлов.\r\n" +
                        ex.Message);
                }
            }

            string units2;
            double requiredSize2;
            RoundAndFormatByteSize(fullSize, out units2, out requiredSize2);
            // Totals above 100 megabytes get a hint to remove extra files.
            if (units2 == "Мб" && requiredSize2 > 100)
            {
                lblModelFoldersVolume.Text = string.Format("Объем (до сжатия): {0} {1}.  Возможно, стоит удалить лишние файлы.", requiredSize2, units2);
                lblModelFoldersVolume.ForeColor = requiredSize2 > 100 ? Color.Brown : lornetroColor.Black;
            }
            else
            {
                lblModelFoldersVolume.Text = string.Format("Объем (до сжатия): {0} {1}", requiredSize2, units2);
                lblModelFoldersVolume.ForeColor = lornetroColor.Black;
            }
        }

        /// <summary>
        /// Picks units and rounding: up to exactly 1 MiB is whole kilobytes (512000 gives 500 Кб,
        /// 1048576 gives 1024 Кб). Above 1 MiB and up to 9 MiB the value has two decimals (1572864
        /// gives 1.5 Мб). Above 9 MiB (9437184) it is whole megabytes (10000000 gives 10 Мб).
        /// </summary>
        private static void RoundAndFormatByteSize(long size, out string units, out double requiredSize)
        {
            int sizeK = 1024;
            int sizeM = sizeK * sizeK;
            units = size > sizeM ? "Мб" : "Кб";
            requiredSize = size > sizeM * 9 ? Math.Round((double)size / sizeM, 0) : // Мб с двумя цифрами
            (size > sizeM ? Math.Round((double)size / sizeM, 2) : Math.Round((double)size / sizeK, 0)); // 10 Kб
        }

        /// <summary>
        /// Recomputes the total so it includes or excludes the saved-files folder.
        /// </summary>
        private void cbxSafeFiles_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        /// <summary>
        /// Handles the checkbox column and the folder-browse column, then recomputes sizes.
        /// </summary>
        private void dgModels_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return; // это заголовки строк и столбцов
            DataGridViewRow row = dgModels.Rows[e.RowIndex];
            if (colChecked.Index == e.ColumnIndex)
            {
                var checkCell = (DataGridViewCheckBoxCell)row.Cells[e.ColumnIndex];
                bool isChecked = (bool)checkCell.FormattedValue;
                // With EditOnEnter the click only changes the edited value, so it is copied to
                // Value here; the Checked* properties read that committed value.
                bool newValue = (bool)checkCell.EditedFormattedValue;
                if (isChecked == newValue) return;
                checkCell.Value = newValue;
                // An unchecked row is left out of the size pass, so its old size text is cleared
                // here.
                if (!newValue) row.Cells[colSize.Index].Value = null;
            }
            else if (colButtons.Index == e.ColumnIndex)
            {
                // Keeps reopening the folder browser until the user cancels or picks an acceptable
                // folder.
                while (true)
                {
                    using (var dlg = new FolderBrowserDialog())
                    {
                        dlg.SelectedPath = Path.GetDirectoryName(row.Cells[colPath.Index].FormattedValue.ToString());
                        if (DialogResult.OK != dlg.ShowDialog(this))
                        {
                            return;
                        }
                        var localModelPath = Path.GetDirectoryName(((nmModelInfo)row.Tag).LocalPath).ToLowerInvariant();
                        var selectedPath = dlg.SelectedPath;
                        var selectedPathToLower = selectedPath.ToLowerInvariant();
                        // The case-insensitive prefix check accepts a folder that contains the
                        // model's folder or lies inside it: for a model in c:\m\bin, c:\m is
                        // accepted and c:\other is rejected.
                        if (!localModelPath.StartsWith(selectedPathToLower) &&
                            !selectedPathToLower.StartsWith(localModelPath))
                        {
                            nmMessageBox.ShowWarning(
                                "Выбранный путь должен быть подкаталогом к пути до исполняемого файла модели или включать в себя путь до исполняемого файла модели.\r\n" +
                                "Если каталог с файлами модели не соответствует этому условию, реорганизуйте каталоги модели.\r\n" +
                                "Иначе исключите модель из контейнеризации, сняв флажок в таблице.");
                            continue;
                        }
                        // The path is stored with its original casing; only the comparison uses
                        // lowercase.
                        row.Cells[colPath.Index].Value = selectedPath;
                    }
                    break;
                }
            }
            UpdateControlsState();
        }

        private void dgModels_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only filter edits change sizes, so other columns are ignored here.
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return; // это заголовки строк и столбцов
            if (colFilter.Index == e.ColumnIndex)
                UpdateControlsState();
        }
        private void cbxReport_CheckedChanged(object sender, EventArgs e)
        {
            // Report comments are editable only while the report is selected.
            lblUserComments.Enabled = rtfComments.Enabled = cbxReport.Checked;
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is only disposed when called from Dispose(), not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgSaveOpmx));
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.lblModels = new System.Windows.Forms.Label();
            this.trvSource = new nmWinControls.nmTreeView();
            this.cbxSafeFiles = new System.Windows.Forms.CheckBox();
            this.lblModelFoldersVolume = new System.Windows.Forms.Label();
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.rtfEmpty = new System.Windows.Forms.RichTextBox();
            this.rtfComments = new System.Windows.Forms.RichTextBox();
            this.lblUserComments = new System.Windows.Forms.Label();
            this.cbxReport = new System.Windows.Forms.CheckBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.dgModels = new nmWinControls.lornetroDataGridView();
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colButtons = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.gbMain.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgModels)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(536, 425);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 27);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(440, 425);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 27);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            // 
            // lblModels
            // 
            this.lblModels.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblModels.Location = new System.Drawing.Point(0, 0);
            this.lblModels.Name = "lblModels";
            this.lblModels.Size = new System.Drawing.Size(616, 22);
            this.lblModels.TabIndex = 25;
            this.lblModels.Text = "Каталоги с локальными моделями:";
            // 
            // trvSource
            // 
            this.trvSource.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.trvSource.Location = new System.Drawing.Point(8, 59);
            this.trvSource.Margin = new System.Windows.Forms.Padding(4);
            this.trvSource.Name = "trvSource";
            this.trvSource.Size = new System.Drawing.Size(68, 35);
            this.trvSource.TabIndex = 26;
            this.trvSource.Visible = false;
            // 
            // cbxSafeFiles
            // 
            this.cbxSafeFiles.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbxSafeFiles.Location = new System.Drawing.Point(0, 161);
            this.cbxSafeFiles.Name = "cbxSafeFiles";
            this.cbxSafeFiles.Size = new System.Drawing.Size(616, 31);
            this.cbxSafeFiles.TabIndex = 27;
            this.cbxSafeFiles.Text = "Сохраняемые файлы моделей";
            this.cbxSafeFiles.UseVisualStyleBackColor = true;
            this.cbxSafeFiles.CheckedChanged += new System.EventHandler(this.cbxSafeFiles_CheckedChanged);
            // 
            // lblModelFoldersVolume
            // 
            this.lblModelFoldersVolume.AutoSize = true;
            this.lblModelFoldersVolume.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblModelFoldersVolume.Location = new System.Drawing.Point(4, 22);
            this.lblModelFoldersVolume.Name = "lblModelFoldersVolume";
            this.lblModelFoldersVolume.Size = new System.Drawing.Size(173, 17);
            this.lblModelFoldersVolume.TabIndex = 28;
            this.lblModelFoldersVolume.Text = "Объем (до сжатия): 0 Мб";
            // 
            // gbMain
            // 
            this.gbMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMain.Controls.Add(this.lblModelFoldersVolume);
            this.gbMain.Controls.Add(this.pnlMain);
            this.gbMain.Location = new System.Drawing.Point(4, 12);
            this.gbMain.Name = "gbMain";
            this.gbMain.Size = new System.Drawing.Size(629, 407);
            this.gbMain.TabIndex = 29;
            this.gbMain.TabStop = false;
            this.gbMain.Text = "Состав opmx-контейнера (выберите нужное):";
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Controls.Add(this.rtfEmpty);
            this.pnlMain.Controls.Add(this.rtfComments);
            this.pnlMain.Controls.Add(this.trvSource);
            this.pnlMain.Controls.Add(this.lblUserComments);
            this.pnlMain.Controls.Add(this.cbxReport);
            this.pnlMain.Controls.Add(this.cbxSafeFiles);
            this.pnlMain.Controls.Add(this.splitter1);
            this.pnlMain.Controls.Add(this.dgModels);
            this.pnlMain.Controls.Add(this.lblModels);
            this.pnlMain.Location = new System.Drawing.Point(6, 44);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(616, 357);
            this.pnlMain.TabIndex = 29;
            // 
            // rtfEmpty
            // 
            this.rtfEmpty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rtfEmpty.Location = new System.Drawing.Point(12, 279);
            this.rtfEmpty.Name = "rtfEmpty";
            this.rtfEmpty.Size = new System.Drawing.Size(64, 34);
            this.rtfEmpty.TabIndex = 57;
            this.rtfEmpty.Text = "";
            this.rtfEmpty.Visible = false;
            // 
            // rtfComments
            // 
            this.rtfComments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtfComments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtfComments.Location = new System.Drawing.Point(0, 249);
            this.rtfComments.Name = "rtfComments";
            this.rtfComments.Size = new System.Drawing.Size(616, 108);
            this.rtfComments.TabIndex = 55;
            this.rtfComments.Text = "";
            // 
            // lblUserComments
            // 
            this.lblUserComments.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUserComments.Location = new System.Drawing.Point(0, 223);
            this.lblUserComments.Name = "lblUserComments";
            this.lblUserComments.Size = new System.Drawing.Size(616, 26);
            this.lblUserComments.TabIndex = 56;
            this.lblUserComments.Text = "Комментарии к отчету:";
            // 
            // cbxReport
            // 
            this.cbxReport.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbxReport.Location = new System.Drawing.Point(0, 192);
            this.cbxReport.Name = "cbxReport";
            this.cbxReport.Size = new System.Drawing.Size(616, 31);
            this.cbxReport.TabIndex = 59;
            this.cbxReport.Text = "Отчет";
            this.cbxReport.UseVisualStyleBackColor = true;
            this.cbxReport.CheckedChanged += new System.EventHandler(this.cbxReport_CheckedChanged);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 158);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(616, 3);
            this.splitter1.TabIndex = 28;
            this.splitter1.TabStop = false;
            // 
            // dgModels
            // 
            this.dgModels.AllowUserToAddRows = false;
            this.dgModels.AllowUserToDeleteRows = false;
            this.dgModels.AllowUserToResizeRows = false;
            this.dgModels.BackgroundColor = System.Drawing.Color.White;
            this.dgModels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgModels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgModels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgModels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colImage,
            this.colChecked,
            this.colModel,
            this.colFilter,
            this.colPath,
            this.colButtons,
            this.colSize});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(120)))), ((int)(((byte)(173)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgModels.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgModels.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgModels.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgModels.EnableHeadersVisualStyles = false;
            this.dgModels.GridColor = System.Drawing.SystemColors.Control;
            this.dgModels.Location = new System.Drawing.Point(0, 22);
            this.dgModels.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dgModels.MultiSelect = false;
            this.dgModels.Name = "dgModels";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgModels.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgModels.RowHeadersVisible = false;
            this.dgModels.RowHeadersWidth = 24;
            this.dgModels.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Blue;
            this.dgModels.RowTemplate.Height = 20;
            this.dgModels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgModels.Size = new System.Drawing.Size(616, 136);
            this.dgModels.TabIndex = 58;
            this.dgModels.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgModels_CellContentClick);
            this.dgModels.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgModels_CellEndEdit);
            // 
            // colImage
            // 
            this.colImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colImage.HeaderText = "";
            this.colImage.MinimumWidth = 6;
            this.colImage.Name = "colImage";
            this.colImage.ReadOnly = true;
            this.colImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colImage.Visible = false;
            this.colImage.Width = 125;
            // 
            // colChecked
            // 
            this.colChecked.DividerWidth = 1;
            this.colChecked.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.colChecked.HeaderText = "+";
            this.colChecked.MinimumWidth = 32;
            this.colChecked.Name = "colChecked";
            this.colChecked.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colChecked.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colChecked.Width = 32;
            // 
            // colModel
            // 
            this.colModel.HeaderText = "Модель";
            this.colModel.MinimumWidth = 12;
            this.colModel.Name = "colModel";
            this.colModel.ReadOnly = true;
            this.colModel.Width = 125;
            // 
            // colFilter
            // 
            this.colFilter.HeaderText = "Фильтры";
            this.colFilter.MinimumWidth = 12;
            this.colFilter.Name = "colFilter";
            this.colFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFilter.ToolTipText = "Сохранятся файлы, прошедшие по фильтрам (например: *.exe;*.dat)";
            this.colFilter.Visible = false;
            this.colFilter.Width = 125;
            // 
            // colPath
            // 
            this.colPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colPath.HeaderText = "Путь к каталогу модели";
            this.colPath.MinimumWidth = 12;
            this.colPath.Name = "colPath";
            this.colPath.ReadOnly = true;
            this.colPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colButtons
            // 
            this.colButtons.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colButtons.HeaderText = "...";
            this.colButtons.Image = ((System.Drawing.Image)(resources.GetObject("colButtons.Image")));
            this.colButtons.MinimumWidth = 32;
            this.colButtons.Name = "colButtons";
            this.colButtons.ReadOnly = true;
            this.colButtons.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colButtons.Width = 32;
            // 
            // colSize
            // 
            this.colSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colSize.HeaderText = "Размер";
            this.colSize.MinimumWidth = 6;
            this.colSize.Name = "colSize";
            this.colSize.ReadOnly = true;
            this.colSize.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colSize.Width = 63;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewImageColumn1.HeaderText = "...";
            this.dataGridViewImageColumn1.Image = ((System.Drawing.Image)(resources.GetObject("dataGridViewImageColumn1.Image")));
            this.dataGridViewImageColumn1.MinimumWidth = 32;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewImageColumn1.Width = 32;
            // 
            // dlgSaveOpmx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(638, 460);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.gbMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgSaveOpmx";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Сохранить как opmx-контейнер";
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgModels)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
