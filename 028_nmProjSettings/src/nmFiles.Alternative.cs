/*
 * Builds a details-view table of every file a project uses, one group per model, and opens the
 * folder of a selected row's file in Explorer. UpdateUI first gathers the RefID of each model
 * input into _file_transfer_src, then walks the models level by level through NextModelLevelCln,
 * adding rows for inputs, the model executable, an optional project file, outputs and saved files.
 * Output rows are tagged as transfer sources by checking their ID against that set, so the set is
 * filled before any row is built. Column 3 of each row holds the full path that tsShowFolder_Click
 * reads back.
 */
using nmProjInfo;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace nmProjSettings;

/// <summary>
/// Сводная таблица файлов проекта в диалоге настроек проекта: метод set MenuImages - назначает ImageList контекстному меню.
/// </summary>
public partial class nmFiles : UserControl
{
    /// <summary>
    /// Write-only property: assigning it replaces the designer's imageList field, points the
    /// context menu at the new list and picks each menu item's icon by a fixed index into that
    /// list.
    /// </summary>
    public System.Windows.Forms.ImageList MenuImages
    {
        set
        {
            imageList = value;
            contextMenuStrip.ImageList = imageList;
            //открыть папку с файлами из таблицы - иконка это значок папки
            tsShowFolder.ImageIndex = 25;
            // The designer sets the Properties item to hidden, so this icon is shown only if that
            // item is made visible.
            tsProperties.ImageIndex = 37;
        }
    }

    /// <summary>
    /// Конструктор по умолчанию инициализирует компоненты UI.
    /// </summary>
    public nmFiles()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Заполнить список файлов по проекту.
    /// </summary>
    /// <param name="projInfo">Информация о проекту</param>
    /// <param name="imgList">Ссылка для списке картинок</param>
    public void UpdateUI(nmProjInfo.nmProjInfoCls projInfo, ImageList imgList)
    {
        // BeginUpdate sits inside the try so that the finally block's EndUpdate runs on every
        // exit, including the early returns below.
        try
        {
            lvFiles.BeginUpdate();

            // Both items and groups are cleared, so each call rebuilds the table instead of
            // appending to it.
            lvFiles.Items.Clear();
            lvFiles.Groups.Clear();

            lvFiles.SmallImageList = imgList;

            // A null project leaves an empty table, but the image list has already been assigned.
            if (projInfo == null)
                return;
            //список для хранения id файла, причастных к трансферу данных
            _file_transfer_src.Clear();
            //обрабатываем моу, чтобы проставить признак "Входной для модели (<-)" - уточняем, является ли этот вход результатом трансфера отностельно другой модели
            foreach (nmModelInfo modelInfo in projInfo.Models)
            {
                // A nonzero RefID marks an input fed by another model's output file; that
                // referenced file ID is stored so the output loop can tag its source.
                foreach (nmDataFileInfo df in modelInfo.InFiles)
                {
                    if (df.RefID != 0 && !_file_transfer_src.Contains(df.RefID))
                        _file_transfer_src.Add(df.RefID);//запомнить
                }
            }

            //Ищем модели уровнями, начиная с детей корневого
            nmModelInfoCln last = new nmModelInfoCln();
            // last accumulates every model seen so far, and each call returns the next deeper
            // level relative to it; null ends the walk normally. For example, the root's children
            // A and B come first, then a child C of A on the next pass.
            while (true)
            {
                //Ищем дочерние на единицу глубже
                nmModelInfoCln mc = nmProjInfoCls.NextModelLevelCln(projInfo, last);
                if (mc == null)//достигли последнего уровня
                    break;
                // An empty level ends UpdateUI at once, skipping any deeper levels.
                if (mc.Count <= 0)
                    return;
                last.AddRange(mc);//запомним для поиска следующего уровня

                // One italic font per level is shared by the file-name and path cells of all rows
                // built on that level.
                Font f = new Font(lvFiles.Font, System.Drawing.FontStyle.Italic);

                foreach (nmModelInfo modelInfo in mc)
                {
                    // The model name serves as both the group key and the group header.
                    ListViewGroup lvg = lvFiles.Groups.Add(modelInfo.Name, modelInfo.Name);

                    // For these two model types only a placeholder row is added and no files are
                    // listed; that row has three cells, so tsShowFolder_Click finds no path column
                    // there.
                    if (modelInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel || modelInfo.ModelTypeGuid == nmModelTypeGuides.Loop)
                    {
                        //модель прямого подключения - не обрабатывать
                        ListViewItem lvi = new ListViewItem(lvg);
                        lvi.Text = "";
                        lvi.SubItems.Add("");
                        lvi.SubItems.Add("Модель прямого подключения, файлы данных отсутсвуют");
                        lvFiles.Items.Add(lvi);
                    }
                    else
                    {
                        //обрабатываем входные файлы
                        foreach (nmDataFileInfo df in modelInfo.InFiles)
                        {
                            bool isTransfer = df.RefID != 0;
                            ListViewItem lvi = new ListViewItem(lvg);
                            // Without this, the row style would override the italic font set on
                            // individual cells.
                            lvi.UseItemStyleForSubItems = false;
                            // Every file row uses the same column order: type, name in project,
                            // file name, full path, comment.
                            lvi.Text = isTransfer ? "Входной (<-)" : "Входной";
                            lvi.SubItems.Add(df.Name);
                            lvi.SubItems.Add(Path.GetFileName(df.LocalPath)).Font = f;
                            lvi.SubItems.Add(df.LocalPath).Font = f;
                            //попытаемся проставить признак входной для и в комментарие
                            if (isTransfer)
                            {
                                // Looks up the model that owns the referenced output so that its
                                // name can appear in the comment cell.
                                var _m = projInfo.IdToModel(df.RefID);
                                string s = _m.Name;
                                lvi.SubItems.Add($"Трансфер файл {df.nmdfiTransferFile.LocalPath} из модели {s}");
                            }
                            else
                                lvi.SubItems.Add("");
                            lvi.ImageIndex = nmTvMainHelper.GetImageIndexByDataFile(df, projInfo);
                            lvFiles.Items.Add(lvi);
                        }
                        //обаработать исполняемый файл - добавить свойстве с типом файлов 
                        ListViewItem lvi_exe = new ListViewItem(lvg);
                        lvi_exe.UseItemStyleForSubItems = false;
                        lvi_exe.Text = "Модель";
                        lvi_exe.SubItems.Add("");
                        lvi_exe.SubItems.Add(Path.GetFileName(modelInfo.LocalPath)).Font = f;
                        lvi_exe.SubItems.Add(modelInfo.LocalPath).Font = f;
                        // Only the standard model type is labelled as a model executable; every
                        // other type reaching this branch is labelled as an integrator executable.
                        if (modelInfo.ModelTypeGuid == nmModelTypeGuides.standartModel)
                            lvi_exe.SubItems.Add("Исполняемый файл модели");
                        else
                            lvi_exe.SubItems.Add("Исполняемый файл интегратора модели");//конкретно для Excel ли flowvision
                        lvi_exe.ImageIndex = nmModelInfo.getModelImageIndex(modelInfo.ModelTypeGuid);
                        lvFiles.Items.Add(lvi_exe);

                        //обаботать файл проекта, если есть
                        string prjFile = modelInfo.GetModelProjectPath();
                        // A project row is added only when the model reports a non-empty project
                        // path. The comment cell is chosen per model type, and a type matching
                        // none of the three checks gets no comment cell.
                        if (!string.IsNullOrEmpty(prjFile))
                        {
                            ListViewItem lvi_prj = new ListViewItem(lvg);
                            lvi_prj.UseItemStyleForSubItems = false;
                            lvi_prj.Text = "Проект";
                            lvi_prj.SubItems.Add("");
                            lvi_prj.SubItems.Add(Path.GetFileName(prjFile)).Font = f;
                            lvi_prj.SubItems.Add(prjFile).Font = f;
                            if (modelInfo.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
                                lvi_prj.SubItems.Add("Документ Excel");
                            if (modelInfo.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
                                lvi_prj.SubItems.Add("Файл проекта КОМПАС-3D");
                            if (modelInfo.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
                                lvi_prj.SubItems.Add("Файл проекта FlowVision");
                            lvi_prj.ImageIndex = nmModelInfo.getModelImageIndex(modelInfo.ModelTypeGuid);
                            lvFiles.Items.Add(lvi_prj);
                        }

                        //обработаем выходные файлы
                        foreach (nmDataFileInfo df in modelInfo.OutFiles)
                        {
                            ListViewItem lvi = new ListViewItem(lvg);
                            lvi.UseItemStyleForSubItems = false;
                            // The arrow is added when some model's input refers to this file's ID.
                            // For example, an input in model B with RefID 7 makes model A's output
                            // with ID 7 show "Выходной (->)".
                            lvi.Text = _file_transfer_src.Contains(df.ID) ? "Выходной (->)" : "Выходной";

                            lvi.SubItems.Add(df.Name);
                            lvi.SubItems.Add(Path.GetFileName(df.LocalPath)).Font = f;
                            lvi.SubItems.Add(df.LocalPath).Font = f;
                            lvi.SubItems.Add("");

                            lvi.ImageIndex = nmTvMainHelper.GetImageIndexByDataFile(df, projInfo); ;
                            lvFiles.Items.Add(lvi);
                        }

                        //обработаем сохраняемые файлы для восстановления - свойства
                        foreach (nmModelSafeFileInfo sfile in modelInfo.SafeFiles)
                        {
                            // Saved-file rows show the destination's file name but put the source
                            // path in the path column, so "show in folder" opens the source's
                            // folder.
                            ListViewItem lvi = new ListViewItem(lvg);
                            lvi.UseItemStyleForSubItems = false;
                            lvi.Text = "Сохраняемый";
                            lvi.SubItems.Add("");
                            lvi.SubItems.Add(Path.GetFileName(sfile.Destination)).Font = f;
                            lvi.SubItems.Add(sfile.Source).Font = f;
                            lvi.SubItems.Add("Сохраняется как: " + sfile.Destination);
                            lvi.ForeColor = System.Drawing.Color.FromArgb(33, 90, 112);//темноватый cyan
                            lvi.ImageIndex = 39;//save disk
                            lvFiles.Items.Add(lvi);
                        }


                    }
                }
            }
        }
        finally
        {
            lvFiles.EndUpdate();
        }

    }

    /// <summary>
    /// Открыть в проводнике папку файла из выбранной строки.
    /// </summary>
    private void tsShowFolder_Click(object sender, EventArgs e)
    {
        // With multi-selection, only the first selected row is used.
        if (lvFiles.SelectedItems.Count == 0)
            return;

        // Reads the full-path cell at index 3; a row with fewer cells gives an empty path, which
        // falls through to the message.
        string path = lvFiles.SelectedItems[0].SubItems.Count > 3 ? lvFiles.SelectedItems[0].SubItems[3].Text : "";
        // An existing file opens its folder; otherwise the folder is still opened if the path's
        // directory exists, and only when neither holds is the "not found" message shown.
        // Replacing a doubled quote with a single one collapses the pair produced when the
        // directory part is empty.
        if (File.Exists(path))
        {
            System.Diagnostics.Process.Start("explorer.exe", ("\"" + Path.GetDirectoryName(path) + "\"").Replace("\"\"", "\""));
        }
        else if (!string.IsNullOrEmpty(path) && Directory.Exists(Path.GetDirectoryName(path)))
        {
            System.Diagnostics.Process.Start("explorer.exe", ("\"" + Path.GetDirectoryName(path) + "\"").Replace("\"\"", "\""));
        }
        else
            MessageBox.Show(this, "Путь не найден", "Отсутсвет путь", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
}
