/*
 * Fills a details list view with every file of a project, one group per model, and opens the
 * folder of the selected file's path in Explorer. UpdateUI first scans all models' input files to
 * collect the IDs of files that other models take as transfer input, then walks the models batch
 * by batch from nmProjInfoCls.NextModelLevelCln, adding a row per input, executable, project file,
 * output and saved file. That collected set is the only state kept between the scan and the rows,
 * and tsShowFolder_Click later reads back the path column written by those rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using nmProjInfo;
using System.IO;

namespace nmProjSettings
{
    /// <summary>
    /// Summary of the files of a project
    /// </summary>
    public partial class nmFiles : UserControl
    {


        /// <summary>
        /// IDs named by a nonzero RefID of any model's input file; an output file whose ID is here
        /// is marked as a transfer source with "(-&gt;)".
        /// </summary>
        private HashSet<uint> _file_transfer_src = new HashSet<uint>();

        public nmFiles()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since it overwrites the texts of controls that
            // the designer code creates.
            InitTextValuesnmProjSettingsnmFiles();
        }

        private void InitTextValuesnmProjSettingsnmFiles()
        {
            label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_Label_label1_Text;
            chType.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ColumnHeader_chType_Text;
            chFileProjectName.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ColumnHeader_chFileProjectName_Text;
            chFilePath.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ColumnHeader_chFilePath_Text;
            chDesc.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ColumnHeader_chDesc_Text;
            chFileName.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ColumnHeader_chFileName_Text;
            tsShowFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ToolStripMenuItem_tsShowFolder_Text;
            tsProperties.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmFiles_ToolStripMenuItem_tsProperties_Text;
        }

        /// <summary>
        /// Sets the images of the context menu
        /// </summary>
        public ImageList MenuImages
        {
            set
            {
                // Replaces the designer-created list, so the indices below refer to positions in
                // the list supplied by the caller.
                imageList = value;
                contextMenuStrip.ImageList = imageList;

                tsShowFolder.ImageIndex = 25;
                tsProperties.ImageIndex = 37;
            }
        }

        /// <summary>
        /// Refreshes the list of the project's files
        /// </summary>
        public void UpdateUI(nmProjInfoCls projInfo, ImageList imgList)
        {
            try
            {
                // BeginUpdate is paired with EndUpdate in the finally block, so painting resumes
                // even after the early returns below.
                lvFiles.BeginUpdate();
                lvFiles.Items.Clear();
                lvFiles.Groups.Clear();

                // The image list is assigned before the null check, so a null project still leaves
                // the list empty but with its images set.
                lvFiles.SmallImageList = imgList;

                if (projInfo == null) return;

                // Cleared before rescanning so transfer marks from an earlier project do not carry
                // over.
                _file_transfer_src.Clear();

                foreach (nmModelInfo currModel in projInfo.Models)
                {
                    foreach (nmDataFileInfo currInFileInfo in currModel.InFiles)
                    {
                        if (currInFileInfo.RefID != 0 &&
                            !_file_transfer_src.Contains(currInFileInfo.RefID))
                            _file_transfer_src.Add(currInFileInfo.RefID);
                    }
                }

                // Collects every model already shown; each call gets this collection and returns
                // the next batch, which is appended so the following call sees it too.
                nmModelInfoCln param_for_cln = new nmModelInfoCln();
                while (true)
                {
                    nmModelInfoCln mdls_lvl_cln = nmProjInfoCls.NextModelLevelCln(projInfo, param_for_cln);
                    // A null batch ends the loop normally; an empty batch returns at once, still
                    // through the finally block.
                    if (mdls_lvl_cln == null) break;
                    if (mdls_lvl_cln.Count <= 0) return;

                    param_for_cln.AddRange(mdls_lvl_cln);
                    System.Drawing.Font italic_font = new System.Drawing.Font(lvFiles.Font, System.Drawing.FontStyle.Italic);

                    foreach (nmModelInfo currModel in mdls_lvl_cln)
                    {
                        // One group per model, with the model name as both key and header, so
                        // every row of that model is created inside this group.
                        ListViewGroup lv_group = lvFiles.Groups.Add(currModel.Name, currModel.Name);

                        // IronPython and Loop models get one placeholder row with only three
                        // columns: empty type and name, and the localized "no files" text in the
                        // file name column.
                        if (currModel.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel ||
                            currModel.ModelTypeGuid == nmModelTypeGuides.Loop)
                        {
                            ListViewItem item = new ListViewItem(lv_group);
                            item.Text = "";
                            item.SubItems.Add("");
                            item.SubItems.Add(nmMUI.nmMUISupportForm.nmFilesModelWOutFiles);
                            lvFiles.Items.Add(item);
                        }
                        else
                        {
                            foreach (nmDataFileInfo currDataFileInfo in currModel.InFiles)
                            {
                                // A nonzero RefID means this input is fed from a file of another
                                // model, shown by the "(<-)" marker and a comment naming that
                                // model.
                                bool has_input_dependencies = currDataFileInfo.RefID != 0;
                                ListViewItem item = new ListViewItem(lv_group);
                                // Turned off so the italic font set on the file name and path
                                // cells is actually drawn; otherwise the item's own style would
                                // apply to every cell.
                                item.UseItemStyleForSubItems = false;
                                item.Text = has_input_dependencies ? "Входной (<-)" : "Входной";
                                item.SubItems.Add(currDataFileInfo.Name);
                                item.SubItems.Add(Path.GetFileName(currDataFileInfo.LocalPath)).Font = italic_font;
                                item.SubItems.Add(currDataFileInfo.LocalPath).Font = italic_font;
                                if (has_input_dependencies)
                                {
                                    string model_who = projInfo.IdToModel(currDataFileInfo.RefID).Name;
                                    item.SubItems.Add("Трансфер файл " + currDataFileInfo.nmdfiTransferFile.LocalPath + " из модели " + model_who);
                                }
                                else item.SubItems.Add("");
                                // Rows for a model appear in this order: inputs, executable,
                                // optional project file, outputs, then saved files.
                                item.ImageIndex = nmTvMainHelper.GetImageIndexByDataFile(currDataFileInfo, projInfo);
                                lvFiles.Items.Add(item);
                            }

                            {
                                ListViewItem item = new ListViewItem(lv_group);
                                item.UseItemStyleForSubItems = false;
                                item.Text = "Модель";
                                item.SubItems.Add("");
                                item.SubItems.Add(Path.GetFileName(currModel.LocalPath)).Font = italic_font;
                                item.SubItems.Add(currModel.LocalPath).Font = italic_font;
                                // Only the standard model type is labelled as the model's own
                                // executable; every other type is labelled as an integrator
                                // executable.
                                if (currModel.ModelTypeGuid == nmModelTypeGuides.standartModel)
                                {
                                    item.SubItems.Add("Исполняемый файл модели");
                                }
                                else
                                {
                                    item.SubItems.Add("Исполняемый файл интегратора модели");
                                }
                                item.ImageIndex = nmModelInfo.getModelImageIndex(currModel.ModelTypeGuid);
                                lvFiles.Items.Add(item);

                                // A project row is added only when the model reports a non-empty
                                // project path; only Excel, KOMPAS-3D and FlowVision get a
                                // comment, and other types leave that column empty.
                                string model_project_path = currModel.GetModelProjectPath();
                                if (!string.IsNullOrEmpty(model_project_path))
                                {
                                    item = new ListViewItem(lv_group);
                                    item.UseItemStyleForSubItems = false;
                                    item.Text = "Проект";
                                    item.SubItems.Add("");
                                    item.SubItems.Add(Path.GetFileName(model_project_path)).Font = italic_font;
                                    item.SubItems.Add(model_project_path).Font = italic_font;
                                    if (currModel.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
                                    {
                                        item.SubItems.Add("Документ Excel");
                                    }
                                    if (currModel.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
                                    {
                                        item.SubItems.Add("Файл проекта КОМПАС-3D");
                                    }
                                    if (currModel.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
                                    {
                                        item.SubItems.Add("Файл проекта FlowVision");
                                    }
                                    item.ImageIndex = nmModelInfo.getModelImageIndex(currModel.ModelTypeGuid);
                                    lvFiles.Items.Add(item);
                                }

                                foreach (nmDataFileInfo currFile in currModel.OutFiles)
                                {
                                    item = new ListViewItem(lv_group);
                                    item.UseItemStyleForSubItems = false;
                                    // The set was built from all models before any row was added,
                                    // so an output is marked even when the model that reads it
                                    // appears in a later group.
                                    item.Text = _file_transfer_src.Contains(currFile.ID) ? "Выходной (->)" : "Выходной";
                                    item.SubItems.Add(currFile.Name);
                                    item.SubItems.Add(Path.GetFileName(currFile.LocalPath)).Font = italic_font;
                                    item.SubItems.Add(currFile.LocalPath).Font = italic_font;
                                    item.SubItems.Add("");
                                    item.ImageIndex = nmTvMainHelper.GetImageIndexByDataFile(currFile, projInfo);
                                    lvFiles.Items.Add(item);
                                }

                                foreach (nmModelSafeFileInfo currSafeFile in currModel.SafeFiles)
                                {
                                    item = new ListViewItem(lv_group);
                                    item.UseItemStyleForSubItems = false;
                                    item.Text = "Сохраняемый";
                                    item.SubItems.Add("");
                                    // The file name column shows the destination name while the
                                    // path column holds the source, so "Show in folder" opens the
                                    // source's folder.
                                    item.SubItems.Add(Path.GetFileName(currSafeFile.Destination)).Font = italic_font;
                                    item.SubItems.Add(currSafeFile.Source).Font = italic_font;
                                    item.SubItems.Add("Сохраняется как: " + currSafeFile.Destination); item.ForeColor = System.Drawing.Color.FromArgb(33, 90, 112);
                                    item.ImageIndex = 48;
                                    lvFiles.Items.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including the returns for a null project or an empty
                // batch.
                lvFiles.EndUpdate();
            }
        }


        private void tsShowFolder_Click(object sender, EventArgs e)
        {
            if (lvFiles.SelectedItems.Count == 0) return;
            // The path is cell 3, so the row needs at least four cells; the IronPython/Loop
            // placeholder row has three (text plus two cells) and is skipped here.
            if (lvFiles.SelectedItems[0].SubItems.Count <= 3) return;
            string file_path = lvFiles.SelectedItems[0].SubItems[3].Text;
            if (System.IO.File.Exists(file_path)) // a file: open its folder in explorer
            {
                // The directory is wrapped in quotes so a path with spaces reaches Explorer as a
                // single argument.
                System.Diagnostics.Process.Start("explorer.exe", ("\"" + System.IO.Path.GetDirectoryName(file_path) + "\"").Replace("\"\"", "\""));
                return;
            }
            // A file that does not exist yet still opens its folder if that folder exists; the
            // empty-path check comes first.
            if (!string.IsNullOrEmpty(file_path) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(file_path))) // its folder exists: open it in explorer
            {
                System.Diagnostics.Process.Start("explorer.exe", ("\"" + System.IO.Path.GetDirectoryName(file_path) + "\"").Replace("\"\"", "\""));
                return;
            }
            MessageBox.Show(this, "Путь не найден", "Отсутсвет путь", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

    }
}
