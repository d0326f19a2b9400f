/*
 * Watches the files of certain model types in a project and asks the user whether to update the
 * project when a file's size or write time changes. Three maps are kept in step: model ID to last
 * known file data, model ID to its FileSystemWatcher, and file path to model ID. SetProjInfo must
 * come before Update, which turns watching off, brings the maps in line with the project's models
 * and turns watching back on. Watcher events and Update both go through ShowFileChangedMessage,
 * which persists the new data into the model and raises DoUpdateProject on a Yes answer. Clear
 * drops all state and the project.
 */
namespace nmMain {
    //закрывать перед выполнеием команд программы, чтобы не прерывать выполнение действий пользователя
    public class nmPrjFilesController {
        private nmProjInfo.nmProjInfoCls _proj_info = null;
        /// <summary>
        /// This class always raises it with bFull false and an empty project_path.
        /// </summary>
        public delegate void UpdateProject(uint id, bool bFull, string project_path);
        public event UpdateProject DoUpdateProject;

        private System.Collections.Generic.Dictionary<uint, last_file_data> _last_files_data = new System.Collections.Generic.Dictionary<uint, last_file_data>();
        private System.Collections.Generic.Dictionary<uint, System.IO.FileSystemWatcher> _files_Watcher = new System.Collections.Generic.Dictionary<uint, System.IO.FileSystemWatcher>();
        private System.Collections.Generic.Dictionary<string, uint> _file_to_model = new System.Collections.Generic.Dictionary<string, uint>();
        private bool _watchingEnabled = false;
        /// <summary>
        /// The watchers raise their events on this object's (UI) thread, where Update and Clear run.
        /// </summary>
        public System.ComponentModel.ISynchronizeInvoke SynchronizingObject;
        public bool WatchingEnabled {
            get { return _watchingEnabled; }
            set {
                // The flag is stored so it can be read back, and it is applied to every watcher
                // held at the time of the call.
                _watchingEnabled = value;
                foreach (System.IO.FileSystemWatcher item in _files_Watcher.Values) {
                    item.EnableRaisingEvents = value;
                }
                System.Diagnostics.Trace.WriteLine("wathing: " + value.ToString());
            }
        }
        public void Update() {
            // Watching stays off while the maps are changed, so events cannot run against
            // half-updated state.
            WatchingEnabled = false;
            foreach (nmProjInfo.nmModelInfo nmi in _proj_info.Models) {
                if (nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel ||
                    nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.flowVisionModel ||
                    nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(nmi.ModelTypeGuid) ||
                    nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.ConnectionAPIModel) {
                    string model_path = nmi.GetModelProjectPath();
                    if (!System.IO.File.Exists(model_path)) {
                        continue;
                    }

                    last_file_data last;
                    // TryGetValue leaves last null when the model is not yet tracked, which
                    // selects the add branch below.
                    _last_files_data.TryGetValue(nmi.ID, out last);
                    //0. добавить модель
                    if (last == null && !string.IsNullOrEmpty(model_path)) {
                        //last == null, файл не был открыт на момент открытия проекта
                        last_file_data save = last_file_data.load_from_model(nmi);
                        // A missing record or one saved for another path is replaced by the file's
                        // current state. A record for the same path is kept and compared at once,
                        // so a change made while the program was closed is still reported.
                        if (save == null || save != null && !save.path.Equals(model_path)) {
                            //данных о сохранненном статусе файла нет или путь изменился, то необходимо сохранить данные в модель
                            save = get_current_file_data(model_path);
                            last_file_data.save_to_model(nmi, save);
                            _last_files_data.Add(nmi.ID, save);
                            _file_to_model.Add(model_path, nmi.ID);
                        } else {
                            //данные есть, значит файл был открыт до закрытия nmStudio
                            _last_files_data.Add(nmi.ID, save);
                            _file_to_model.Add(model_path, nmi.ID);
                            ShowFileChangedMessage(model_path, nmi);
                        }
                        // A new watcher does not raise events yet; the WatchingEnabled assignment
                        // at the end of Update turns it on.
                        AddWatcher(model_path, nmi.ID);
                    }
                    //1. проверить изменения файла
                    if (last != null && !string.IsNullOrEmpty(model_path)) {
                        //файл был открыт, но возможно изменился
                        last_file_data now = get_current_file_data(model_path);
                        // The file's existence was checked above, so now is expected to be
                        // non-null here.
                        if (last.path.Equals(now.path)) {
                            //последняя запись имеет тот же путь, можно проверить изменения файла
                            ShowFileChangedMessage(model_path, nmi);
                        } else {
                            //модель изменила путь
                            Remove(last.path, nmi.ID);
                            last_file_data.save_to_model(nmi, now);
                            _last_files_data.Add(nmi.ID, now);
                            _file_to_model.Add(model_path, nmi.ID);
                            AddWatcher(model_path, nmi.ID);
                        }
                    } else
                    if (last != null && string.IsNullOrEmpty(model_path)) {
                        //модель больше не имеет траектории, сброс 
                        Remove(model_path, nmi.ID);
                    }
                }
            }

            //удалить из последнего статуса файлов, если система не содержит моделей
            System.Collections.Generic.List<uint> deleteIDs = new System.Collections.Generic.List<uint>();
            // IDs are collected first because a Dictionary cannot be modified while it is being
            // enumerated.
            foreach (uint id in _last_files_data.Keys) {
                if (_proj_info.Models.GetItem(id) == null) {
                    deleteIDs.Add(id);
                }
            }
            foreach (uint id in deleteIDs) {
                string path = "";
                // Finds the path for the ID by a reverse search of the path map, since that map is
                // keyed by path.
                foreach (System.Collections.Generic.KeyValuePair<string, uint> it in _file_to_model) {
                    if (it.Value == id) {
                        path = it.Key;
                        break;
                    }
                }
                Remove(path, id);
            }

            // Turns on every watcher, including the ones added during this pass.
            WatchingEnabled = true;
        }
        private void AddWatcher(string model_path, uint id) {
            // Watches the file's directory with a filter equal to the file name, so only that file
            // raises events; Changed, Created and Renamed all go to one handler.
            System.IO.FileSystemWatcher watcher = new System.IO.FileSystemWatcher();
            watcher.Path = System.IO.Path.GetDirectoryName(model_path);
            watcher.Filter = System.IO.Path.GetFileName(model_path);
            watcher.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.Attributes | System.IO.NotifyFilters.LastWrite;
            watcher.SynchronizingObject = SynchronizingObject;
            watcher.Changed += Watcher_Changed;
            watcher.Created += Watcher_Changed;
            watcher.Renamed += Watcher_Changed;
            _files_Watcher.Add(id, watcher);
        }
        private void Remove(string model_path, uint id) {
            // Events are turned off before the watcher is dropped, so it raises nothing more for
            // this model.
            _files_Watcher[id].EnableRaisingEvents = false;
            _files_Watcher.Remove(id);
            _last_files_data.Remove(id);
            _file_to_model.Remove(model_path);
        }

        //показать сообщение
        public void ShowFileChangedMessage(string model_path, nmProjInfo.nmModelInfo nmi) {
            // A missing file gives null current data; nothing is asked or stored until it is back.
            last_file_data current_data = get_current_file_data(model_path);
            // The indexer throws if the ID is not tracked; both callers only pass models already
            // present in the map.
            last_file_data saved_data = _last_files_data[nmi.ID];
            // Uses the tolerant equality, so a write time a few seconds off with the same size
            // asks nothing.
            if (current_data == null || saved_data == current_data) {
                return;
            }

            System.Windows.Forms.DialogResult dlg = nmWinControls.nmMessageBox.ShowQuestionYesNo(null, string.Format(nmMUI.nmMUISupport.nmMain_nmPrjFilesController_FileChangedMsg, model_path, nmi.Name, saved_data, current_data), nmMUI.nmMUISupport.nmMain_nmPrjFilesController_FileChangedCaption);
            // The new state is stored before the answer is checked, so a No answer is not asked
            // again for the same change.
            _last_files_data[nmi.ID] = current_data;
            last_file_data.save_to_model(nmi, current_data);
            // Only a Yes answer requests the project update.
            if (dlg != System.Windows.Forms.DialogResult.Yes)
                return;
            //обновить проект
            FireDoUpdateProject(nmi.ID, false, "");
        }

        private void Watcher_Changed(object sender, System.IO.FileSystemEventArgs e) {
            ((System.IO.FileSystemWatcher)sender).EnableRaisingEvents = false;
            uint id = 0;
            // The event path must match the stored key string exactly; for a rename, FullPath is
            // the new name.
            if (_file_to_model.TryGetValue(e.FullPath, out id)) {
                nmProjInfo.nmModelInfo nmi = _proj_info.Models[id];
                ShowFileChangedMessage(e.FullPath, nmi);
            }
            ((System.IO.FileSystemWatcher)sender).EnableRaisingEvents = true;
        }

        private last_file_data get_current_file_data(string file_path) {
            if (string.IsNullOrEmpty(file_path) || !System.IO.File.Exists(file_path)) {
                return null;
            }
            last_file_data last = new last_file_data();
            last.path = file_path;
            System.IO.FileInfo info = new System.IO.FileInfo(file_path);
            // Refresh reloads the file's attributes so length and time reflect the disk now; crc32
            // is left unset.
            info.Refresh();
            last.size = info.Length;
            last.time = info.LastWriteTime;
            info = null;
            return last;
        }
        private void FireDoUpdateProject(uint id, bool bFull, string project_path) {
            // The null check covers the case where no handler is subscribed.
            if (DoUpdateProject != null) {
                DoUpdateProject(id, bFull, project_path);
            }
        }

        public void SetProjInfo(nmProjInfo.nmProjInfoCls proj_info) {
            _proj_info = proj_info;
        }
        public void Clear() {
            // Every watcher is turned off before the maps are emptied; SetProjInfo must run again
            // before the next Update.
            WatchingEnabled = false;
            _files_Watcher.Clear();
            _last_files_data.Clear();
            _file_to_model.Clear();
            _proj_info = null;
        }
    }
}
